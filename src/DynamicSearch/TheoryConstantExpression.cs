/*
 * Builds the expression for one operand of a comparison. TheoryParamType picks the kind. It can be
 * a column read through the indexer of parameters[ParaIndex], a member of that parameter, or a
 * nested TheoryExpression converted recursively. Otherwise it is a constant of a fixed CLR type,
 * and Value is converted to that type where it is not already of it. A TheoryParamType with no
 * case, such as Default, yields null.
 */
using SolreTor.PublicCommons.Extensions;
using SolreTor.PublicCommons.ExtensionsToValue;
using System;
using System.ComponentModel;
using System.Linq;
using System.Linq.Expressions;
using System.Runtime.CompilerServices;
using System.Text;

namespace SolreTor.PublicCommons.DynamicSearch
{
    /// <summary>
    /// 数学表达式常量类, 值的类型为TheoryParamTypeEnum
    /// </summary>
    public class TheoryConstantExpression : TheoryExpression
    {
        [DefaultValue(TheoryExpressionTypeEnum.Default)]
        public override TheoryExpressionTypeEnum TheoryExpressionType { get; set; } = TheoryExpressionTypeEnum.Default;

        /// <summary>
        /// 按列名取值时的转换类型
        /// </summary>
        public TheoryParamTypeEnum InnerType { get; set; } = TheoryParamTypeEnum.Default;

        /// <summary>
        /// 传参索引
        /// </summary>
        public int ParaIndex { get; set; } = -1;

        /// <summary>
        /// Value转换为表达式时的转换类型
        /// </summary>
        public TheoryParamTypeEnum TheoryParamType { get; set; }

        /// <summary>
        /// 常量数据
        /// </summary>
        public object Value { get; set; }

        /// <summary>
        /// 数学表达式的参数部分, Value本身的对对象, ignoreNullOrEmptyString: 忽略字段值为空的参数
        /// </summary>
        /// <returns></returns>
        public override Expression ToExpression(bool ignoreNullOrEmptyString, params ParameterExpression[] parameters)
        {
            Expression returnExpression = null;
            switch (TheoryParamType)
            {
                case TheoryParamTypeEnum.ColonmName:
                    // The ColonmName and MemberName cases need ParaIndex set to a valid index into
                    // parameters. Its default of -1 throws IndexOutOfRangeException. Value must be
                    // non-null, because its ToString() is the indexer key or member name.
                    IndexExpression indexExpr = parameters[ParaIndex].Property("Item", Value.ToString());
                    // The indexer result is converted through the Extensions Convert helper.
                    // InnerType is the target type, and the helper also receives the parameter and
                    // the column name.
                    returnExpression = indexExpr.Convert(InnerType, parameters[ParaIndex], Value.ToString());
                    break;
                case TheoryParamTypeEnum.MemberName:
                    returnExpression = parameters[ParaIndex].Property(Value.ToString());
                    break;

                case TheoryParamTypeEnum.Expression:
                    // If Value is not a TheoryExpression, exp is null and this case returns null
                    // to the caller.
                    TheoryExpression exp = Value as TheoryExpression;
                    returnExpression = exp?.ToExpression(ignoreNullOrEmptyString, parameters);
                    break;

                case TheoryParamTypeEnum.Empty:
                    returnExpression = Value.Constant(typeof(Nullable));
                    break;

                case TheoryParamTypeEnum.Object:
                    returnExpression = Value.Constant(typeof(object));
                    break;

                case TheoryParamTypeEnum.DBNull:
                    returnExpression = Value.Constant(typeof(DBNull));
                    break;

                case TheoryParamTypeEnum.Boolean:
                    // A bool Value is used as is. Anything else goes through its string form and
                    // the ToBoolean extension.
                    returnExpression = (Value is bool ? Value : Value.ToString().ToBoolean()).Constant(typeof(bool));
                    break;

                case TheoryParamTypeEnum.Char:
                    // A non-char Value contributes the first character of its string. An empty
                    // string gives '\0' through FirstOrDefault. For example, "abc" becomes 'a'.
                    returnExpression = (Value is char ? Value : Value.ToString().FirstOrDefault()).Constant(typeof(char));
                    break;

                //number 
                case TheoryParamTypeEnum.SByte:
                    // sbyte.Parse throws FormatException on non-numeric text. It throws
                    // OverflowException outside -128..127, so "200" fails here.
                    returnExpression = (Value is sbyte ? Value : sbyte.Parse(Value.ToString())).Constant(typeof(sbyte));
                    break;
                case TheoryParamTypeEnum.Byte:
                    returnExpression = Value.Constant(typeof(byte));
                    break;
                case TheoryParamTypeEnum.Int16:
                    returnExpression = (Value is short ? Value : Value.ToString().ToShort()).Constant(typeof(short));
                    break;
                case TheoryParamTypeEnum.UInt16:
                    returnExpression = (Value is ushort ? Value : Value.ToString().ToUShort()).Constant(typeof(ushort));
                    break;
                case TheoryParamTypeEnum.Int32:
                    // For example, Value "42" is not an int, so it becomes "42".ToInt(), which
                    // gives the int constant 42.
                    returnExpression = (Value is int ? Value : Value.ToString().ToInt()).Constant(typeof(int));
                    break;
                case TheoryParamTypeEnum.UInt32:
                    returnExpression = (Value is uint ? Value : Value.ToString().ToUInt()).Constant(typeof(uint));
                    break;
                case TheoryParamTypeEnum.Int64:
                    returnExpression = (Value is long ? Value : Value.ToString()).Constant(typeof(long));
                    break;
                case TheoryParamTypeEnum.UInt64:
                    returnExpression = (Value is ulong ? Value : Value.ToString()).Constant(typeof(ulong));
                    break;
                case TheoryParamTypeEnum.Single:
                    returnExpression = (Value is float ? Value : Value.ToString().ToFloat()).Constant(typeof(Single));
                    break;
                case TheoryParamTypeEnum.Double:
                    returnExpression = (Value is double ? Value : Value.ToString().ToDouble()).Constant(typeof(double));
                    break;
                case TheoryParamTypeEnum.Decimal:
                    returnExpression = (Value is decimal ? Value : Value.ToString().ToDecimal()).Constant(typeof(decimal));
                    break;
                case TheoryParamTypeEnum.DateTime:
                    // Date text is turned into a DateTime by the ToDateTime extension before the
                    // constant is built.
                    returnExpression = (Value is DateTime ? Value : Value.ToString().ToDateTime()).Constant(typeof(DateTime));
                    break;
                case TheoryParamTypeEnum.String:
                    returnExpression = Value.Constant(typeof(string));
                    break;
            }
            // Stays null when TheoryParamType matched no case.
            return returnExpression;
        }
    }
}
