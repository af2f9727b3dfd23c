using SolreTor.PublicCommons.OfficeUnit.UnitV2;

namespace SolreTor.PublicCommons.OfficeUnit.UnitV2
{
    /// <summary>
    /// Holds one cell's row index, column index and value. CellType starts as
    /// CellTypeDtoEnum.Default unless it is set.
    /// </summary>
    public class FormatCellEventArgs
    {
        /// <summary>
        /// 当前单元格索引
        /// </summary>
        public int CellInex { get; set; }

        /// <summary>
        /// 当前行索引
        /// </summary>
        public int RowInex { get; set; }

        /// <summary>
        /// 当前单元格值
        /// </summary>
        public object CellValue { get; set; }

        /// <summary>
        /// 单元格类型
        /// </summary>
        public CellTypeDtoEnum CellType { get; set; } = CellTypeDtoEnum.Default;
    }
}
