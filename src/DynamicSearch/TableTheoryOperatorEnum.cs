/*
 * Filter comparison operators; In has no explicit value and takes 7 from the Like = 6 before it.
 */
namespace SolreTor.PublicCommons.DynamicSearch;

public enum TableTheoryOperatorEnum
{
    /// <summary>
    /// 等于
    /// </summary>
    Equal = 0,
    /// <summary>
    /// 不等于
    /// </summary>
    NotEqual = 1,
    /// <summary>
    /// 小于
    /// </summary>
    LessThan = 2,
    /// <summary>
    /// 小于等于
    /// </summary>
    LessThanOrEqual = 3,
    /// <summary>
    /// 大于
    /// </summary>
    GreaterThan = 4,
    /// <summary>
    /// 大于等于
    /// </summary>
    GreaterThanOrEqual = 5,
    Like = 6,
    /// <summary>
    /// ... in ...
    /// </summary>
    In
}
