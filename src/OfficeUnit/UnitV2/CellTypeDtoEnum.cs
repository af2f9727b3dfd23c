using System;

namespace SolreTor.PublicCommons.OfficeUnit.UnitV2;

/// <summary>
/// 单元格类型
/// </summary>
public enum CellTypeDtoEnum
{
    /// <summary>
    /// 默认
    /// </summary>
    Default,
    /// <summary>
    /// 文本
    /// </summary>
    String,
    /// <summary>
    /// 数值
    /// </summary>
    Double,
    /// <summary>
    /// 日期时间
    /// </summary>
    DateTime,
    /// <summary>
    /// 布尔
    /// </summary>
    Boolean,
    /// <summary>
    /// Rich文本
    /// </summary>
    RichTextString
}
