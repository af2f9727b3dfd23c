/*
 * Applies a StyleModel to DataTable rows picked by IsMatch, either one row by its index or every
 * row whose named column holds one of a set of values.
 */
using SolreTor.PublicCommons.Extensions;
using System.Data;
using System.Linq;
namespace SolreTor.PublicCommons.OfficeUnit
{
    public class SheetRowStyle : StyleModel
    {
        public int? SrcRowIndex { get; set; } = null;
        public string SrcColName { get; set; } = null;
        public object[] SrcColNameInValues { get; set; } = null;
        public bool IsMatch(DataRow dRow)
        {

            return IsMatch(this, dRow);
        }

        public static bool IsMatch(SheetRowStyle style, DataRow row)
        {


            // Index selection has priority over column selection; when SrcColName is set and
            // SrcColNameInValues is null, every row matches.
            if (style.SrcRowIndex != null)
                return style.SrcRowIndex == row.Table.Rows.IndexOf(row);
            else if (!string.IsNullOrWhiteSpace(style.SrcColName))
            {
                if (style.SrcColNameInValues == null)
                    return true;
                else
                    return style.SrcColNameInValues.Any(tt => object.Equals(tt, row[style.SrcColName]));
            }
            return false;
        }
    }

}
