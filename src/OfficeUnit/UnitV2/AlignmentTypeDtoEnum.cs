using System;

namespace SolreTor.PublicCommons.OfficeUnit.UnitV2;

/// <summary>
/// 文本对齐类型
/// </summary>
[Flags]
public enum AlignmentTypeDtoEnum
{
    #region 上下
    /// <summary>
    /// 顶部对齐
    /// </summary>
    Top = 0x1,
    /// <summary>
    /// 中部对齐
    /// </summary>
    Middle = 0x2,
    /// <summary>
    /// 底部对齐
    /// </summary>
    Bottom = 0x4,
    #endregion
    #region 左右
    /// <summary>
    /// 左对齐
    /// </summary>
    Left = 0x8,
    /// <summary>
    /// 中心对齐
    /// </summary>
    Center = 0x10,
    /// <summary>
    /// 右对齐
    /// </summary>
    Right = 0x20
    #endregion
}
