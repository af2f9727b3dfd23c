/*
 * Merge-aware helpers over an NPOI sheet, used by GetDataTable to turn a block of caption rows
 * into one caption per column. GetSplitSingleFullRowOrColumnRange splits the block's columns into
 * groups. A group is either one column or the column span of a merged region lying wholly inside
 * the block. GetCellRangeValueArray turns each group into text by joining cell values across its
 * rows. The merged-region predicates test a block for three cases: equal to one region, inside one
 * region, or containing regions. Each sheet overload copies all regions into a list and defers to
 * the overload that takes a sequence, and negative coordinates make these predicates return false.
 */
using NPOI.HSSF.Util;
using NPOI.SS.UserModel;
using NPOI.SS.Util;
using NPOI.XSSF.UserModel;
using System;
using System.Collections.Generic;
using System.Linq;

namespace SolreTor.PublicCommons.OfficeUnit
{
    public static class NpoiExcelReaderExtensions
    {
        /// <summary>
        /// Every returned group spans all rows from startRow to endRow. Only regions wholly inside
        /// the block can join columns, so a region reaching past endRow leaves its columns as
        /// single groups. Example: rows 0-1 and columns 0-3, with a region over row 0 columns 1-2,
        /// give the groups [0], [1-2] and [3].
        /// </summary>
        public static SheetCellRangeInfo[] GetSplitSingleFullRowOrColumnRange(this ISheet sheet, int startRow, int endRow, int startCol, int endCol)
        {
            var checkResult = sheet.IsHasFullMergeCell(startRow, endRow, startCol, endCol, out var ranges);

            var cellRanges = new List<SheetCellRangeInfo>();

            if (checkResult && ranges?.Count > 0)
            {
                // Sorting by first column means that when several regions contain the same cell,
                // the one starting furthest left is found first.
                var ranges1 = ranges.OrderBy(t => t.FirstColumn).ToArray();
                for (var i = startCol; i <= endCol; i++)
                {
                    CellRangeAddress rstRange = null;
                    // Rows are scanned from the top, stopping at the first row whose cell in
                    // column i lies inside a region.
                    for (var r = startRow; r <= endRow; r++)
                    {
                        if (ranges1.IsParOfMergeCell(r, r, i, i, out rstRange))
                        {
                            break;
                        }
                    }
                    if (rstRange == null)
                    {
                        cellRanges.Add(new SheetCellRangeInfo(startRow, i, endRow, i));
                    }
                    else
                    {
                        cellRanges.Add(new SheetCellRangeInfo(startRow, rstRange.FirstColumn, endRow, rstRange.LastColumn));
                        // Jumping to the region's last column lets the loop increment resume just
                        // after the region. Since the region covers column i, this always moves
                        // forward.
                        i = rstRange.LastColumn;
                    }
                }
            }
            else
            {
                for (var i = startCol; i <= endCol; i++)
                {
                    cellRanges.Add(new SheetCellRangeInfo(startRow, i, endRow, i));
                }
            }

            return cellRanges.ToArray();
        }



        /// <summary>
        /// Returns either one string for the whole group or one string per column (or per row)
        /// around a single merged band. The caller repeats a lone string across the group's
        /// columns.
        /// </summary>
        public static string[] GetCellRangeValueArray(this ISheet sheet, int startRow, int endRow, int startCol, int endCol)
        {

            // A block that is exactly one merged region reads only its top-left cell, where the
            // merged value is stored.
            if (IsFullMergeCell(sheet, startRow, endRow, startCol, endCol, out var fullMergedRange))
            {
                var fullMergecellValue = sheet.CellText(startRow, startCol);
                return new string[] { fullMergecellValue };
            }

            if (!IsHasFullMergeCell(sheet, startRow, endRow, startCol, endCol, out var mergedRanges))
            {
                // With no merge inside, all cells are concatenated row by row, left to right. For
                // example, "Year" above "Total" gives "YearTotal". Missing rows and cells add
                // nothing.
                var result = new System.Text.StringBuilder();
                for (var i = startRow; i <= endRow; i++)
                {
                    for (var j = startCol; j <= endCol; j++)
                    {
                        result.Append(sheet.CellText(i, j));
                    }
                }
                var resultText = result.ToString();
                return new string[] { resultText };
            }

            // Two or more regions inside the block throw NotImplementedException, so callers must
            // pass blocks holding at most one region.
            if (mergedRanges != null && mergedRanges.Count > 1) throw new NotImplementedException("无法处理范围内有多个单元格的情况");
            var mergedRange = mergedRanges?.FirstOrDefault();
            if (mergedRange == null) throw new NotImplementedException("无法获取合并单元格信息");

            // A region spanning the block's full width gives one string per column, and each
            // string combines the region value with that column's own cells.
            if (IsFullRowRange(mergedRange, startCol, endCol))
            {
                var result = new List<string>();
                var cell = sheet.GetRow(startRow)?.GetCell(startCol);
                string prefix = cell?.ToString() ?? string.Empty;
                string postfix = "";
                var setPreIsCurrentCell = true;
                // Whether the top-left cell is merged decides the order. If it is merged, the
                // region sits above and its value is the prefix. Otherwise the region sits lower
                // and its value becomes the postfix after the cells above it. For example, "Date"
                // merged over "Start" and "End" gives "DateStart" and "DateEnd". A missing top-left
                // cell is merged when the region starts on the first row. Missing cells read as
                // empty text.
                if (!(cell?.IsMergedCell ?? mergedRange.FirstRow == startRow))
                {
                    postfix = sheet.CellText(mergedRange.FirstRow, mergedRange.FirstColumn);
                    prefix = "";
                    setPreIsCurrentCell = false;
                }
                for (var i = startCol; i <= endCol; i++)
                {

                    var stringBuilder = new System.Text.StringBuilder();
                    stringBuilder.Append(prefix);

                    if (setPreIsCurrentCell)
                    {
                        // Only rows below the region's last row contribute, appended top to
                        // bottom.
                        for (var j = mergedRange.LastRow + 1; j <= endRow; j++)
                        {
                            stringBuilder.Append(sheet.CellText(j, i));
                        }
                    }
                    else
                    {
                        // Only rows above the region contribute. Rows below it are ignored, so a
                        // region in the middle of a three-row block drops the bottom row.
                        for (var j = startRow; j < mergedRange.FirstRow; j++)
                        {
                            stringBuilder.Append(sheet.CellText(j, i));
                        }
                    }

                    stringBuilder.Append(postfix);

                    result.Add(stringBuilder.ToString());
                }
                return result.ToArray();
            }
            else if (IsFullColumnRange(mergedRange, startRow, endRow))
            {
                var result = new List<string>();
                var cell = sheet.GetRow(startRow)?.GetCell(startCol);
                string prefix = cell?.ToString() ?? string.Empty;
                string postfix = "";

                var setPreIsCurrentCell = true;
                // A missing top-left cell counts as merged when the region starts in the block's
                // first column.
                if (!(cell?.IsMergedCell ?? mergedRange.FirstColumn == startCol))
                {
                    postfix = sheet.CellText(mergedRange.FirstRow, mergedRange.FirstColumn);
                    prefix = "";
                    setPreIsCurrentCell = false;
                }
                for (var i = startRow; i <= endRow; i++)
                {

                    var stringBuilder = new System.Text.StringBuilder();
                    stringBuilder.Append(prefix);
                    if (setPreIsCurrentCell)
                    {
                        for (var j = mergedRange.LastColumn + 1; j <= endCol; j++)
                        {
                            stringBuilder.Append(sheet.CellText(i, j));
                        }
                    }
                    else
                    {
                        for (var j = startCol; j < mergedRange.FirstColumn; j++)
                        {
                            stringBuilder.Append(sheet.CellText(i, j));
                        }
                    }

                    stringBuilder.Append(postfix);

                    result.Add(stringBuilder.ToString());
                }
                return result.ToArray();
            }
            else
            {
                // A single inner region that spans neither the full width nor the full height
                // yields null.
                return null;
            }
        }

        /// <summary>
        /// 单元格文本，行或单元格不存在时为空串
        /// </summary>
        private static string CellText(this ISheet sheet, int rowIndex, int columnIndex)
        {
            return sheet.GetRow(rowIndex)?.GetCell(columnIndex)?.ToString() ?? string.Empty;
        }

        /// <summary>
        /// Compares only columns; the region's rows are not checked.
        /// </summary>
        public static bool IsFullRowRange(CellRangeAddress range, int startCol, int endCol)
        {
            return startCol == range.FirstColumn && endCol == range.LastColumn;
        }

        /// <summary>
        /// Compares only rows; the region's columns are not checked.
        /// </summary>
        public static bool IsFullColumnRange(CellRangeAddress range, int startRow, int endRow)
        {
            return startRow == range.FirstRow && endRow == range.LastRow;
        }

        /// <summary>
        /// True only when the block coincides exactly with one merged region, which is returned
        /// through rstRange. A sheet with no merged regions gives false with a null range.
        /// </summary>
        public static bool IsFullMergeCell(this ISheet sheet, int startRow, int endRow, int startCol, int endCol, out CellRangeAddress rstRange)
        {
            bool result = false;
            rstRange = null;
            if (startRow < 0 || startCol < 0 || endRow < 0 || endCol < 0) return result;
            var numMerged = sheet.NumMergedRegions;
            var regions = new List<CellRangeAddress>();
            for (var i = 0; i < numMerged; i++)
            {
                var region = sheet.GetMergedRegion(i);
                regions.Add(region);
            }
            if (regions.Count == 0) return false;

            return regions.AsEnumerable().IsFullMergeCell(startRow, endRow, startCol, endCol, out rstRange);
        }
        /// <summary>
        /// Returns the first range whose four bounds all equal the block's; a larger or smaller
        /// range does not count.
        /// </summary>
        public static bool IsFullMergeCell(this IEnumerable<CellRangeAddress> ranges, int startRow, int endRow, int startCol, int endCol, out CellRangeAddress rstRange)
        {
            bool result = false;
            rstRange = null;
            if (startRow < 0 || startCol < 0 || endRow < 0 || endCol < 0) return result;
            if (ranges == null || ranges.Count() == 0) return result;
            foreach (CellRangeAddress range in ranges)
            {
                if (startRow == range.FirstRow && endRow == range.LastRow && startCol == range.FirstColumn && endCol == range.LastColumn)
                {
                    rstRange = range;
                    result = true;
                    break;
                }
            }
            return result;
        }

        /// <summary>
        /// True when the whole block lies inside a single region, which is returned through
        /// rstRange.
        /// </summary>
        public static bool IsParOfMergeCell(this ISheet sheet, int startRow, int endRow, int startCol, int endCol, out CellRangeAddress rstRange)
        {
            bool result = false;
            rstRange = null;
            if (startRow < 0 || startCol < 0 || endRow < 0 || endCol < 0) return result;
            var numMerged = sheet.NumMergedRegions;
            var regions = new List<CellRangeAddress>();
            for (var i = 0; i < numMerged; i++)
            {
                regions.Add(sheet.GetMergedRegion(i));
            }
            if (regions.Count == 0) return false;
            return regions.AsEnumerable().IsParOfMergeCell(startRow, endRow, startCol, endCol, out rstRange);
        }

        /// <summary>
        /// With several containing regions, the first in sequence order wins. Example: a region
        /// over rows 0-1 and columns 2-4 contains the block (1,1,3,3) but not (1,1,1,3), whose
        /// start column 1 lies outside it.
        /// </summary>
        public static bool IsParOfMergeCell(this IEnumerable<CellRangeAddress> ranges, int startRow, int endRow, int startCol, int endCol, out CellRangeAddress rstRange)
        {
            bool result = false;
            rstRange = null;
            if (startRow < 0 || startCol < 0 || endRow < 0 || endCol < 0) return result;
            if (ranges == null || ranges.Count() == 0) return result;
            foreach (CellRangeAddress range in ranges)
            {
                if ((range.FirstRow <= startRow && startRow <= range.LastRow)
                    && (range.FirstRow <= endRow && endRow <= range.LastRow)
                    && (range.FirstColumn <= startCol && startCol <= range.LastColumn)
                    && (range.FirstColumn <= endCol && endCol <= range.LastColumn)
                )
                {
                    rstRange = range;
                    result = true;
                    break;
                }
            }
            return result;
        }

        /// <summary>
        /// rstRange is null rather than empty when coordinates are negative or the sheet has no
        /// merged regions. That is why callers test it with a null check before reading Count.
        /// </summary>
        public static bool IsHasFullMergeCell(this ISheet sheet, int startRow, int endRow, int startCol, int endCol, out List<CellRangeAddress> rstRange)
        {
            bool result = false;
            rstRange = null;
            if (startRow < 0 || startCol < 0 || endRow < 0 || endCol < 0) return result;
            var numMerged = sheet.NumMergedRegions;
            var regions = new List<CellRangeAddress>();
            for (var i = 0; i < numMerged; i++)
            {
                regions.Add(sheet.GetMergedRegion(i));
            }
            if (regions.Count == 0) return false;
            return regions.AsEnumerable().IsHasFullMergeCell(startRow, endRow, startCol, endCol, out rstRange);
        }

        /// <summary>
        /// Collects every range lying wholly inside the block instead of stopping at the first
        /// match.
        /// </summary>
        public static bool IsHasFullMergeCell(this IEnumerable<CellRangeAddress> ranges, int startRow, int endRow, int startCol, int endCol, out List<CellRangeAddress> rstRange)
        {
            bool result = false;
            rstRange = new List<CellRangeAddress>();
            if (startRow < 0 || startCol < 0 || endRow < 0 || endCol < 0) return result;
            foreach (CellRangeAddress range in ranges)
            {
                // A region counts when all four of its bounds fall within the block, shared edges
                // included. For rows 0-2 and columns 0-5, a region over row 0 columns 1-3 is kept,
                // while one over rows 0-3 is not.
                if (false
                    || (startRow <= range.FirstRow && endRow >= range.LastRow && startCol <= range.FirstColumn && endCol >= range.LastColumn)
                )
                {

                    rstRange.Add(range);
                    result = true;
                }
            }
            return result;
        }

    }
}
