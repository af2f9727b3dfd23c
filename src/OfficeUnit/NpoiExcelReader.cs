/*
 * Loads an Excel workbook from disk with NPOI, picking the .xlsx or .xls reader by file name, and
 * turns one sheet into a DataTable of strings. GetDataTable first measures the column span from
 * the caption rows. It then builds one caption per column, through the merge-aware helpers in
 * NpoiExcelReaderExtensions when merged captions are enabled and cell by cell otherwise. Last, it
 * copies each existing data row, and it can repeat a merged region's top-left value into every
 * cell that region covers. Columns get generated names, and the map from caption text to column
 * name comes back through an out parameter.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using NPOI.HSSF.UserModel;
using NPOI.SS.UserModel;
using NPOI.SS.Util;
using NPOI.XSSF.UserModel;

namespace SolreTor.PublicCommons.OfficeUnit
{
    public class NpoiExcelReader
    {
        private readonly int _sheetCount;
        private IWorkbook workbook = null;
        /// <summary>
        /// Sheet names in workbook order, captured once at construction, so later changes made
        /// through Workbook are not reflected here.
        /// </summary>
        private readonly string[] _sheets = null;

        public NpoiExcelReader(string fileName)
        {
            // The workbook is read whole, so the file is closed when the constructor ends.
            using var fileStream = new FileStream(fileName, FileMode.Open, FileAccess.Read);
            // ".xlsx" is tested before ".xls" because ".xls" is also a substring of ".xlsx". The
            // case of the extension is ignored. With "> 0", a name that starts with the extension
            // (position 0) matches neither branch.
            if (fileName.IndexOf(".xlsx", StringComparison.OrdinalIgnoreCase) > 0)
                workbook = new XSSFWorkbook(fileStream);
            else if (fileName.IndexOf(".xls", StringComparison.OrdinalIgnoreCase) > 0)
                workbook = new HSSFWorkbook(fileStream);

            // Names are read by index from 0 up to NumberOfSheets - 1, which keeps Sheets in the
            // workbook's tab order.
            _sheetCount = workbook.NumberOfSheets;
            var mSheets = new List<string>();
            for (var index = 0; index < _sheetCount; index++) {
                mSheets.Add(workbook.GetSheetName(index));
            }
            _sheets = mSheets.ToArray();
        }

        public IWorkbook Workbook => workbook;

        /// <summary>
        /// Returns the stored array itself rather than a copy, so a caller that writes into it
        /// changes what later callers see.
        /// </summary>
        public string[] Sheets => _sheets;

        public int SheetCount => _sheetCount;

        /// <summary>
        /// Row indices of -1 mean "choose automatically". startColumnIndex shifts both the caption
        /// columns and the data columns, so DataTable column 0 holds sheet column startColumnIndex.
        /// The result is null only when no sheet could be resolved.
        /// </summary>
        public DataTable GetDataTable(string sheetName,
            out Dictionary<string, string> caption2Colname,
            int startCaptionRowIndex = -1,
            int endCaptionRowIndex = -1,
            int startDataRowIndex = -1,
            int startColumnIndex = 0,
            bool isMergeRangeCaption = true,
            bool isMergeRangeAutoFill = true)
        {

            ISheet sheet = null;
            caption2Colname = new Dictionary<string, string>();
            var result = new DataTable();
            // A sheet name that is not found falls back to the first sheet instead of failing, the
            // same as passing null.
            if (sheetName != null)
            {
                sheet = workbook.GetSheet(sheetName);
                if (sheet == null)
                {
                    sheet = workbook.GetSheetAt(0);
                }
            }
            else
            {
                sheet = workbook.GetSheetAt(0);
            }
            if (sheet == null) return null;

            // Caption rows are clamped: any start at or below zero becomes row 0, and an end that
            // is negative or below the start collapses to the start. For example, start 2 and end
            // -1 read captions from row 2 only.
            var startCaptionRow = startCaptionRowIndex <= 0 ? 0 : startCaptionRowIndex ;
            var captionRow = sheet.GetRow(startCaptionRow);
            var endCaptionRow = endCaptionRowIndex < 0 || endCaptionRowIndex < startCaptionRow ? startCaptionRow : endCaptionRowIndex;

            var endColumnIndex = 0;
            if (isMergeRangeCaption)
            {
                for (var i = startCaptionRow; i <= endCaptionRow; i++)
                {
                    var tmprow = sheet.GetRow(i);
                    // LastCellNum is one past the last cell's index and is -1 for a row without
                    // cells. Missing rows count as 0, so only rows that hold cells can widen the
                    // table.
                    var tmpendColumnIndex = tmprow?.LastCellNum ?? 0;
                    if (tmpendColumnIndex > endColumnIndex)
                    {
                        endColumnIndex = tmpendColumnIndex;
                    }
                }
            }
            else
            {
                var rowCount = sheet.LastRowNum;
                // Without merged captions, width is the widest of up to the first 100 rows from
                // the caption row, the last row included.
                for (var i = startCaptionRow; i <= rowCount && i < 100; i++)
                {
                    var tmprow = sheet.GetRow(i);
                    var tmpendColumnIndex = tmprow?.LastCellNum ?? 0;
                    if (tmpendColumnIndex > endColumnIndex)
                    {
                        endColumnIndex = tmpendColumnIndex;
                    }
                }
            }
            // Turns the one-past-the-end count into the last column index to read, inclusive: a
            // widest row ending at column E (count 5) gives 4.
            if (endColumnIndex > 0) endColumnIndex--;

            // With no explicit data row, data follows the last caption row, or starts at row 0
            // when startCaptionRowIndex is negative. For example, captions in rows 0..1 put data
            // at row 2.
            if (startDataRowIndex < 0) startDataRowIndex = startCaptionRowIndex < 0 ? 0 : endCaptionRow + 1;
            // In merged mode, captions come from every row between the first caption row and the
            // row before the data, so an explicit startDataRowIndex can widen or shorten the
            // caption block. Data starting at row 0 leaves a one-row block at row 0.
            var realStartCaptionRowIndex = startDataRowIndex > 0 ? startDataRowIndex - 1 : startDataRowIndex;

            var captionInfo = new List<(string colname, string caption)>();

            if (isMergeRangeCaption)
            {
                var captionCellRanges = sheet.GetSplitSingleFullRowOrColumnRange(startCaptionRow, realStartCaptionRowIndex, startColumnIndex, endColumnIndex);
                var captions = new List<string>();
                foreach (var cellRange in captionCellRanges)
                {
                    var cells = sheet.GetCellRangeValueArray(cellRange.FromRow, cellRange.ToRow, cellRange.FromCol, cellRange.ToCol);
                    // One caption merged over several columns is given to each of them, so there
                    // is a caption for every data column.
                    captions.AddRange(cells.Length == 1 ? Enumerable.Repeat(cells[0], cellRange.ToCol - cellRange.FromCol + 1) : cells);

                }
                // Generated names number captions by their position in this list, so they start at
                // [列COL1] even when startColumnIndex is above zero. The unmerged branch numbers by
                // sheet column instead.
                var captionCount = captions.Count;
                for (var i = 0; i < captionCount; i++)
                {
                    var newCaption = $"[列COL{i + 1}]";
                    var captionTmp = captions[i];
                    // A negative startCaptionRowIndex means the sheet has no caption row, so the
                    // generated name is also used as the caption. Blank caption text falls back to
                    // it as well.
                    var fieldText = startCaptionRowIndex < 0 ? newCaption : (captionTmp?.ToString() ?? string.Empty);
                    if (string.IsNullOrWhiteSpace(fieldText)) fieldText = newCaption;
                    // Duplicate caption texts keep only the last column in the map. Two columns
                    // both captioned "Amount" map it to the later column's name, while both still
                    // appear in the table.
                    if (caption2Colname.ContainsKey(fieldText))
                    {
                        caption2Colname[fieldText] = newCaption;
                    }
                    else
                    {
                        caption2Colname.Add(fieldText, newCaption);
                    }
                    captionInfo.Add((colname: newCaption, caption: fieldText));
                }
            }
            else
            {
                for (var columnIndex = startColumnIndex; columnIndex <= endColumnIndex; columnIndex++)
                {
                    // The caption is read by sheet column, so a gap in the caption row stays a gap.
                    var captionCell = captionRow?.GetCell(columnIndex);

                    // Numbering follows the sheet column, so with startColumnIndex 2 the first
                    // column is [列COL3].
                    var newCaption = $"[列COL{columnIndex + 1}]";
                    var fieldText = startCaptionRowIndex < 0 ? newCaption : (captionCell?.ToString() ?? string.Empty);
                    if (string.IsNullOrWhiteSpace(fieldText)) fieldText = newCaption;
                    if (caption2Colname.ContainsKey(fieldText))
                    {
                        caption2Colname[fieldText] = newCaption;
                    }
                    else
                    {
                        caption2Colname.Add(fieldText, newCaption);
                    }
                    captionInfo.Add((colname: newCaption, caption: fieldText));
                }
            }

            // Every column is a string column that defaults to empty text. The generated name is
            // the unique key, and the sheet text is kept only as Caption.
            foreach (var (colname, caption) in captionInfo)
            {
                result.Columns.Add(new DataColumn()
                {
                    ColumnName = colname,
                    Caption = caption,
                    DataType = typeof(string),
                    DefaultValue = string.Empty,
                });
            }

            // Each cell inside any merged region is keyed by "(row,col)" text and mapped to its
            // region, so the data loop finds a cell's region with one lookup.
            var rangeDic = new Dictionary<string, CellRangeAddress>();
            var rangeList = new List<CellRangeAddress>();
            var mergedRegionCount = sheet.NumMergedRegions;
            // When the sheet has no merged regions, the fill step is skipped entirely and no map
            // is built.
            bool isNextCellValueFill = isMergeRangeAutoFill && mergedRegionCount > 0;

            if (isNextCellValueFill)
            {
                for (var i = 0; i < mergedRegionCount; i++)
                {
                    rangeList.Add(sheet.GetMergedRegion(i));
                }
                foreach (var mergedRegion in rangeList)
                {
                    var firstRow = mergedRegion.FirstRow;
                    var lastRow = mergedRegion.LastRow;
                    var firstColumn = mergedRegion.FirstColumn;
                    var lastColumn = mergedRegion.LastColumn;
                    for (var i = firstRow; i <= lastRow; i++)
                    {
                        for (var j = firstColumn; j <= lastColumn; j++)
                        {
                            rangeDic.Add($"({i},{j})", mergedRegion);
                        }
                    }
                }
            }

            var rowCount1 = sheet.LastRowNum;
            // Data runs to LastRowNum inclusive. Rows that do not exist in the file produce no
            // DataTable row, while an existing row of blank cells still produces one.
            for (var i = startDataRowIndex; i <= rowCount1; i++)
            {
                var rowData = sheet.GetRow(i);
                if (rowData == null) continue;
                var newRow = result.NewRow();
                for (var j = startColumnIndex; j <= endColumnIndex; j++)
                {
                    var tmpCell = rowData?.GetCell(j);
                    // A missing cell keeps the column default of empty text. Because this check
                    // comes first, a covered cell that has no cell object in the file is not
                    // filled from its merged region.
                    if (tmpCell == null)
                    {
                        continue;
                    }
                    if (isNextCellValueFill)
                    {
                        // A cell covered by a merged region shows the region's top-left value, so
                        // a value merged over three rows appears in each of those rows. The
                        // top-left cell itself takes the same path.
                        if (rangeDic.TryGetValue($"({i},{j})", out var firstCellRange))
                        {
                            var firstCell = sheet.GetRow(firstCellRange.FirstRow)?.GetCell(firstCellRange.FirstColumn);
                            // The DataTable column is offset by startColumnIndex; for example,
                            // sheet column 5 with startColumnIndex 2 lands in column 3.
                            newRow[j - startColumnIndex] = firstCell?.ToString() ?? string.Empty;
                        }
                        else
                        {
                            newRow[j - startColumnIndex] = tmpCell?.ToString() ?? string.Empty;
                        }
                    }
                    else
                    {
                        newRow[j - startColumnIndex] = tmpCell?.ToString() ?? string.Empty;
                    }
                }
                result.Rows.Add(newRow);
            }
            return result;

        }


    }

}
