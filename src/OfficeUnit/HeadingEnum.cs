/*
 * Heading levels one to six equal their numbers, body text is 0 and the large title is 99.
 */
namespace SolreTor.PublicCommons.OfficeUnit;

public enum HeadingEnum
{
    一级标题 = 1,
    二级标题 = 2,
    三级标题 = 3,
    四级标题 = 4,
    五级标题 = 5,
    六级标题 = 6,
    /// <summary>
    /// 大标题
    /// </summary>
    大标题 = 99,
    /// <summary>
    /// 正文
    /// </summary>
    正文 = 0,
}
