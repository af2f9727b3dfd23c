/*
 * Describes how one DataTable column maps to a sheet column: which source column it binds to, its
 * caption, format, width, alignment and whether it is exported. IsMatch binds by source index when
 * one is set and otherwise by column name.
 */
using SolreTor.PublicCommons.Extensions;
using SolreTor.PublicCommons.OfficeUnit.UnitV2;
using System.Data;

namespace SolreTor.PublicCommons.OfficeUnit
{
    public class SheetColumnInfo
    {
        public SheetColumnInfo()
        {
        }
        /// <summary>
        /// Picks the first non-blank of the given caption, the column's Caption and its ColumnName;
        /// if all are blank it builds one from the column's position, so column 3 gives 列COL_3.
        /// </summary>
        public static string CalcCaption(DataColumn col, string caption = null)
        {
            return !string.IsNullOrWhiteSpace(caption) ? caption : !string.IsNullOrWhiteSpace(col.Caption) ? col.Caption : !string.IsNullOrWhiteSpace(col.ColumnName) ? col.ColumnName : $"列COL_{col.Table.Columns.IndexOf(col)}";
        }
        public SheetColumnInfo(DataColumn col, bool isEmptyCaption = false, string caption = null, bool isExport = true, bool isUseSrcIndex = false) : this()
        {
            if (isUseSrcIndex)
                this.SrcColIndex = col.Table.Columns.IndexOf(col);
            this.SrcName = col.ColumnName;
            // isEmptyCaption takes col.Caption as it is and skips the fallbacks in CalcCaption.
            this.Caption = isEmptyCaption ? col.Caption : CalcCaption(col, caption);
            this.IsExport = isExport;
        }



        public int? SrcColIndex { get; set; } = null;
        public string SrcName { get; set; } = null;
        public string Caption { get; set; } = null;

        public SheetCellFormat CellFormat { get; set; } = null;

        public bool IsExport { get; set; } = true;

        public int? ColumnWidth = null;
        public AlignmentTypeDtoEnum Alignment = AlignmentTypeDtoEnum.Left;

        public bool IsMatch(DataColumn col)
        {

            return IsMatch(this, col);
        }
        public static bool IsMatch(SheetColumnInfo column, DataColumn col)
        {

            // A set SrcColIndex wins even when SrcName is also set, and a null column or one with
            // neither set matches nothing.
            if (column?.SrcColIndex != null)
                return col.Table.Columns.IndexOf(col) == column.SrcColIndex;
            else if (!string.IsNullOrWhiteSpace(column?.SrcName))
                return col.ColumnName == column.SrcName;
            return false;
        }
    }
}
