/*
 * Turns one stored comparison (left operand, operator, right operand) into a
 * System.Linq.Expressions node. TheoryExpressionArrayItem pairs such a comparison with an and/or
 * connective. ToExpression first has each TheoryConstantExpression operand build its own
 * expression, passing the same flag and parameters. It then joins the two with the chosen
 * operator. For Equal and NotEqual with ignoreNullOrEmptyString set, it also adds a guard on the
 * left operand. Like and In are not built.
 */
using SolreTor.PublicCommons.Extensions;
using System;
using System.ComponentModel;
using System.Linq;
using System.Linq.Expressions;
using System.Runtime.CompilerServices;

namespace SolreTor.PublicCommons.DynamicSearch
{
    /// <summary>
    /// 查询, 比较结构体
    /// </summary>
    public class TheoryExpressionArrayItem
    {
        /// <summary>
        /// 与,或运算
        /// </summary>
        public AndOrTypeEnum AndOrType { get; set; }

        /// <summary>
        /// 表达式两边对比看左右参数类型而定
        /// </summary>
        public TheoryBinaryExpression Expression { get; set; }
    }

    /// <summary>
    /// 数学表达式比较结构体, 表达式两边对比看左右参数类型而定
    /// </summary>
    public class TheoryBinaryExpression : TheoryExpression
    {
        /// <summary>
        /// 左参数类型
        /// </summary>
        public TheoryConstantExpression LeftParam;

        /// <summary>
        /// 右参数类型
        /// </summary>
        public TheoryConstantExpression RightParam;

        /// <summary>
        /// 运算符
        /// </summary>
        public TableTheoryOperatorEnum Operator;

        /// <summary>
        /// Both operands are built before the switch, so an operand error surfaces even for
        /// operators that then throw. An operator value with no case leaves the result null.
        /// </summary>
        public override Expression ToExpression(bool ignoreNullOrEmptyString, params ParameterExpression[] parameters)
        {
            Expression expression = null;
            Expression leftExpression = LeftParam.ToExpression(ignoreNullOrEmptyString, parameters);
            Expression rightExpression = RightParam.ToExpression(ignoreNullOrEmptyString, parameters);
            switch (Operator)
            {
                case TableTheoryOperatorEnum.Equal:
                    // Expression.Equal needs the two operand types to have an equality operator
                    // between them. For example, an int column compared with a string constant
                    // throws InvalidOperationException here, so the operand types must match.
                    expression = Expression.Equal(leftExpression, rightExpression);
                    if (ignoreNullOrEmptyString)
                    {
                        // The guard is added only when the left node is a Conditional, Index or
                        // Parameter node. A left operand built from a member name (a
                        // MemberExpression) gets no guard.
                        if (leftExpression.NodeType == ExpressionType.Conditional || leftExpression.NodeType == ExpressionType.Index || leftExpression.NodeType == ExpressionType.Parameter)
                        {
                            // The comparison is joined by AndAlso to the negated
                            // IsNullOrWhiteSpace test of the left value, both from the Extensions
                            // namespace. With the flag set, Equal can then be true only where the
                            // left side is not blank.
                            expression = expression.AndAlso(Expression.Not(leftExpression.IsNullOrWhiteSpace()));
                        }
                    }
                    break;

                case TableTheoryOperatorEnum.NotEqual:
                    expression = Expression.NotEqual(leftExpression, rightExpression);
                    if (ignoreNullOrEmptyString)
                    {
                        // As with Equal, the guard tests the left operand.
                        if (leftExpression.NodeType == ExpressionType.Conditional || leftExpression.NodeType == ExpressionType.Index || leftExpression.NodeType == ExpressionType.Parameter)
                        {
                            expression = expression.AndAlso(Expression.Not(leftExpression.IsNullOrWhiteSpace()));
                        }
                    }
                    break;

                case TableTheoryOperatorEnum.LessThan:
                    // The ordering operators have no blank-value guard, whatever
                    // ignoreNullOrEmptyString says. Expression.LessThan and the three cases after
                    // it need operand types that define the operator, such as numbers or DateTime.
                    expression = Expression.LessThan(leftExpression, rightExpression);
                    break;

                case TableTheoryOperatorEnum.LessThanOrEqual:
                    expression = Expression.LessThanOrEqual(leftExpression, rightExpression);
                    break;

                case TableTheoryOperatorEnum.GreaterThan:
                    expression = Expression.GreaterThan(leftExpression, rightExpression);
                    break;

                case TableTheoryOperatorEnum.GreaterThanOrEqual:
                    expression = Expression.GreaterThanOrEqual(leftExpression, rightExpression);
                    break;

                case TableTheoryOperatorEnum.Like:
                    // Like and In throw NotSupportedException after both operands have already
                    // been converted.
                    throw new NotSupportedException();

                case TableTheoryOperatorEnum.In:
                    throw new NotSupportedException();
            }
            return expression;
        }

        /// <summary>
        /// DefaultValue only tells serializers and designers what the default is. The property
        /// initializer is what actually sets it.
        /// </summary>
        [DefaultValue(TheoryExpressionTypeEnum.TheoryBinary)]
        public override TheoryExpressionTypeEnum TheoryExpressionType { get; set; } = TheoryExpressionTypeEnum.TheoryBinary;
    }
}
