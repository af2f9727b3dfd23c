/*
 * Ways of combining two row sets; Custom is 0 and is the default TableTheoyConfig uses.
 */
namespace SolreTor.PublicCommons.DynamicSearch;

public enum SetsOperationEnum
{
    /// <summary>
    /// 自定义
    /// </summary>
    Custom=0,
    /// <summary>
    /// 并集
    /// </summary>
    Union = 1,
    /// <summary>
    /// 交集
    /// </summary>
    Intersection = 2,
    /// <summary>
    /// A~B 差集
    /// </summary>
    ASubB = 3,
    /// <summary>
    /// B~A 差集
    /// </summary>
    BSubA = 4
}
