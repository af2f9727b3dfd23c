/*
 * Extends StyleModel with a target cell's position, text lines, merge mode and number format,
 * which StyleModel.CopyMergeFrom combines member by member.
 */
namespace SolreTor.PublicCommons.OfficeUnit
{
    public class SheetCellStyle : StyleModel
    {
        public int? SrcRowIndex { get; set; } = null;
        public int? SrcColIndex { get; set; } = null;
        public int RowIndex { get; set; } = 0;
        public int ColumnIndex { get; set; } = 0;
        public string[] Contents { get; set; } = null;
        public SheetStyleMergeModeEnum StyleMergeMode { get; set; } = SheetStyleMergeModeEnum.合并;

        public SheetCellFormat CellFormat { get; set; } = null;
    }
}
