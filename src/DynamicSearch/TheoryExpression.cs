/*
 * Abstract base for every search node: a settable node kind, plus ToExpression, which builds a
 * LINQ expression over the given lambda parameters.
 */
using System.Linq.Expressions;

namespace SolreTor.PublicCommons.DynamicSearch
{
    /// <summary>
    /// 数学表达式, 含有的字符有常量,<,<=,>,>=,=,!=,IN,Like
    /// </summary>
    public abstract class TheoryExpression
    {
        public virtual TheoryExpressionTypeEnum TheoryExpressionType { get; set; } = TheoryExpressionTypeEnum.Default;

        public abstract Expression ToExpression(bool ignoreNullOrEmptyString, params ParameterExpression[] parameters);
    }
}
