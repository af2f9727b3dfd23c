namespace SolreTor.PublicCommons.ExtensionsToValue;

/// <summary>
/// 数据概要
/// </summary>
public enum DataSumFuncEnum
{
    /// <summary>
    /// 标题
    /// </summary>
    Caption = 0,
    /// <summary>
    /// 合计
    /// </summary>
    Sum = 1,
    /// <summary>
    /// 计数
    /// </summary>
    Count = 2,
    /// <summary>
    /// 去重计数
    /// </summary>
    DistinctCount = 4
}
