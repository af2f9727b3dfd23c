namespace SolreTor.PublicCommons.OfficeUnit;

/// <summary>
/// 格式模板导入时格式合并模式
/// </summary>
public enum SheetStyleMergeModeEnum
{
    /// <summary>
    /// 模板格式全部覆盖当前格式
    /// </summary>
    覆盖,
    /// <summary>
    /// 当前格式和模板格式合并
    /// </summary>
    合并
}
