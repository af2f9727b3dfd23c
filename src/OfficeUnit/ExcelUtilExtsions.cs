/*
 * Reads a sheet's state back after export: it compares a cell's fill, font colour, bold, italic,
 * font name and size with a StyleModel, tells whether the top row is frozen or filtered, and reads
 * a cell's comment text. Each method unwraps InnerSheet as a ClosedXML IXLWorksheet and turns the
 * zero-based row and column into ClosedXML's one-based cell. A sheet of another kind makes
 * IsMatchCellStyle throw ArgumentException, while the other methods return false or null.
 */
using SolreTor.PublicCommons.Extensions;
using SolreTor.PublicCommons.LogUnit;
using System;
using System.Linq;

using SolreTor.PublicCommons.OfficeUnit.UnitV2;

namespace SolreTor.PublicCommons.OfficeUnit
{
    public static class ExcelUtilExtsions
    {
        static readonly StyleModel DefaultStyle = new StyleModel
        {
            BackColor = default,
            FontColor = System.Drawing.Color.Black,
            FontSize = 11,
            FontName = "Calibri",
            IsBold = false,
            IsItalic = false
        };
        /// <summary>
        /// A null style is compared against DefaultStyle: not bold, not italic, Calibri at size 11.
        /// Colours compare only R, G and B, so alpha is ignored, and font names are trimmed on both
        /// sides. Once one check fails, the checks after it are skipped.
        /// </summary>
        public static bool IsMatchCellStyle(this ISheetDto sheet1, int eRow, int eCol, StyleModel style)
        {
            var sh = sheet1.InnerSheet as ClosedXML.Excel.IXLWorksheet;
            if (sh is not null)
            {
                ClosedXML.Excel.IXLStyle xlStyle = sh.Cell(eRow + 1, eCol + 1)?.Style;
                if (xlStyle == null)
                {
                    if (style == null) return true;
                    else return false;
                }

                var xlFont = xlStyle.Font;
                bool isMatch = true;

                isMatch = isMatch && IsMatchColorRGB(xlStyle.Fill.BackgroundColor.Color, style?.BackColor, DefaultStyle.BackColor);

                isMatch = isMatch && IsMatchColorRGB(xlFont?.FontColor.Color, style?.FontColor, DefaultStyle.FontColor);

                isMatch = isMatch && (xlFont?.Bold ?? false) == (style?.IsBold ?? false);

                isMatch = isMatch && (xlFont?.Italic ?? false) == (style?.IsItalic ?? false);

                isMatch = isMatch && (xlFont?.FontName?.Trim()) == (style?.FontName?.Trim() ?? DefaultStyle.FontName);

                isMatch = isMatch && xlFont?.FontSize == (style?.FontSize ?? DefaultStyle.FontSize);

                return isMatch;
            }
            else throw new ArgumentException("IsMatchCellStyle: 无法转换为 IXLWorksheet 对象");
        }
        public static bool IsHasFreezeFirstRow(this ISheetDto sheet1)
        {
            if (sheet1 is null) return false;
            else
            {
                var sheet = sheet1.InnerSheet as ClosedXML.Excel.IXLWorksheet;
                if (sheet is not null)
                {
                    //表格是否设置首行冻结
                    // First-row freeze is detected only as a split at exactly row 1; a freeze
                    // below row 1 returns false.
                    return sheet.SheetView.SplitRow == 1;
                }
                else return false;
            }
        }
        public static bool IsHasFilterFirstRow(this ISheetDto sheet1)
        {
            var sheet = sheet1.InnerSheet as ClosedXML.Excel.IXLWorksheet;
            if (sheet is not null)
            {
                if (sheet.AutoFilter == null) return false;
                if (sheet.AutoFilter.Range == null) return false;
                // True only when the filter range includes cell A1; a filter that starts further
                // down or to the right returns false.
                return sheet.AutoFilter.Range.Contains(sheet.Cell(1, 1));
            }
            else
                return false;



        }
        public static string GetComment(this ISheetDto sheet1, int rowIndex, int colIndex)
        {
            var sheet = sheet1.InnerSheet as ClosedXML.Excel.IXLWorksheet;
            if (sheet is not null)
            {

                // The indexes are zero-based, so (0, 0) reads A1. A null result means either that
                // the cell has no comment or that the sheet is not a ClosedXML one.
                var cell = sheet.Cell(rowIndex + 1, colIndex + 1);
                if (!cell.HasComment) return null;
                return cell.GetComment().Text;
            }
            else return null;

        }

        private static bool IsMatchColorRGB(byte[] RGB, System.Drawing.Color? color1, System.Drawing.Color? defualtColor)
        {
            if (RGB == null && !color1.HasValue) return true;
            if (RGB != null && RGB.Length < 3) return false;
            if (RGB == null) return false;
            var (rValue, gValue, bValue) = (RGB[0], RGB[1], RGB[2]);

            var defColor = color1 ?? defualtColor ?? System.Drawing.Color.White;

            return rValue == defColor.R && gValue == defColor.G && bValue == defColor.B;
        }
        /// <summary>
        /// When both colours are missing they count as a match, and a missing actual colour against
        /// an expected one does not. The expected colour falls back to defualtColor and then to
        /// White: with both of those null, an actual fill of (255, 255, 255) matches.
        /// </summary>
        private static bool IsMatchColorRGB(System.Drawing.Color? RGB, System.Drawing.Color? color1, System.Drawing.Color? defualtColor)
        {
            if (!RGB.HasValue && !color1.HasValue) return true;
            if (!RGB.HasValue) return false;
            var defColor = color1 ?? defualtColor ?? System.Drawing.Color.White;


            return RGB.Value.R == defColor.R && RGB.Value.G == defColor.G && RGB.Value.B == defColor.B;
        }
    }


}
