/*
 * Options read by ExcelUtil.ExportByTable; with a null config it falls back to the same values as
 * these defaults.
 */
namespace SolreTor.PublicCommons.OfficeUnit
{
    public class ExportByTableConfig
    {
        /// <summary>
        /// When true, the captions take sheet row 0, and every data row, row style and cell style
        /// moves down one row.
        /// </summary>
        public bool IsAutoCreateCaptionRow { get; set; } = true;
        /// <summary>
        /// Null makes ExportByTable use ExcelUtil's default caption style.
        /// </summary>
        public StyleModel CaptionStyle { get; set; } = null;
        public SheetColumnInfo[] SrcColumnInfos { get; set; } = null;
        public double MaxColumnWidth { get; set; } = -1;
        public SheetCellFormat CellFormat { get; set; } = new SheetCellFormat();
        public bool IsFreezeFirstRow { get; set; } = false;
        public bool IsFilterFirstRow { get; set; } = false;
        public SheetRowStyle[] RowStyles { get; set; } = null;
        public SheetCellStyle[] CellStyles { get; set; } = null;
        public SheetImageInfo[] ImageInfos { get; set; } = null;
        public SheetCellRangeInfo[] MergeCellInfos { get; set; } = null;
        public SheetGroupInfo[] GroupInfos { get; set; } = null;
        public SheetSparkLinesInfo[] SparkLinesInfos { get; set; } = null;
        /// <summary>
        /// -1 keeps the free freeze off, since ExportByTable applies it only when this and
        /// FreezeColumnIndex are both above zero.
        /// </summary>
        public int FreezeRowIndex { get; set; } = -1;
        public int FreezeColumnIndex { get; set; } = -1;

    }
}
