namespace SolreTor.PublicCommons.OfficeUnit;

/// <summary>
/// 图像位置
/// </summary>
public enum ImagePostionEnum
{
    /// <summary>
    /// 嵌入
    /// 用于人工调整
    /// </summary>
    Inline,

    /// <summary>
    /// 悬浮
    /// </summary>
    WrapText
}
