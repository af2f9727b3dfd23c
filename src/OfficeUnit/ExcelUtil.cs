/*
 * Turns a DataTable into one worksheet of a workbook and saves that workbook, logging a failed
 * save instead of throwing. ExportByTable reads its options from an optional ExportByTableConfig
 * and pairs each table column with a matching SheetColumnInfo. It drops columns that are not
 * exported and can write a caption row at sheet row 0, with the data below it. It then applies row
 * and cell styles, images, merges, groups, freezes, filter and sparklines, and finally sets each
 * column's format, alignment and width. Row positions given against the table move down by one
 * when the caption row is written. Callers in this document call Init, then ExportByTable once per
 * sheet, then Save.
 */
using SolreTor.PublicCommons.Extensions;
using SolreTor.PublicCommons.LogUnit;
using SolreTor.PublicCommons.Utils;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.IO;

using SolreTor.PublicCommons.OfficeUnit.UnitV2;
using System.Text.RegularExpressions;

namespace SolreTor.PublicCommons.OfficeUnit
{
    public static class ExcelUtil
    {
        private static readonly StyleModel DefaultStyle = new StyleModel
        {
            BackColor = default,
            FontColor = System.Drawing.Color.Black,
            FontSize = 11,
            FontName = "Calibri",
            IsBold = false,
            IsItalic = false
        };

        private static readonly string Author = "report-author";

        private static readonly StyleModel DefaultCaptionStyle = new StyleModel
        {
            BackColor = ColorUtil.Convert2Color("#9CC2E5", "#000000"),
            IsBold = true
        };

        /// <summary>
        /// Returns a ClosedXmlWorkbookDto; the checks in ExcelUtilExtsions cast InnerSheet to
        /// IXLWorksheet and only work on sheets of that kind.
        /// </summary>
        public static IWorkbookDto Init()
        {
            IWorkbookDto workbook = new ClosedXmlWorkbookDto();
            return workbook;
        }

        /// <summary>
        /// Any exception from saving is logged as a warning and turned into false, so callers must
        /// test the result; true only means Save returned without throwing.
        /// </summary>
        public static bool Save(this IWorkbookDto workbook, string path)
        {
            try
            {
                workbook.Save(path);
            }
            catch (Exception ex)
            {
                PublicCodeLogFactory.Create().Warn(true, "【生成表格失败】", ex);
                return false;
            }
            return true;
        }

        /// <summary>
        /// 将DataTable转换成Execl
        /// </summary>
        /// <param name="workbook">workbook</param>
        /// <param name="sheetName">assetSheetName</param>
        /// <param name="table">DataTable数据对象</param>
        public static ISheetDto ExportByTable(
            this IWorkbookDto workbook,
            string sheetName,
            DataTable table,
            ExportByTableConfig config = null,
            string author = "",
            bool isEmptyCaption = false)
        {
            // With a null config every option takes the fallback written on its line: no freeze,
            // no filter, a caption row, and DefaultCaptionStyle.Copy() as the caption style.
            bool isFreezeFirstRow = config?.IsFreezeFirstRow ?? false;
            bool isFilterFirstRow = config?.IsFilterFirstRow ?? false;
            bool isAutoCreateCaptionRow = config?.IsAutoCreateCaptionRow ?? true;
            SheetColumnInfo[] srcColumnInfos = config?.SrcColumnInfos;
            SheetRowStyle[] rowStyles = config?.RowStyles;
            SheetCellStyle[] cellStyles = config?.CellStyles;
            SheetImageInfo[] imageInfos = config?.ImageInfos;
            SheetCellRangeInfo[] mergeCellInfos = config?.MergeCellInfos;
            SheetGroupInfo[] groupInfos = config?.GroupInfos;
            SheetCellFormat cellFormat = config?.CellFormat;
            StyleModel captionStyle = config?.CaptionStyle ?? DefaultCaptionStyle.Copy();
            SheetSparkLinesInfo[] sparkLinesInfos = config?.SparkLinesInfos ?? null;
            int freezeRowIndex = config?.FreezeRowIndex ?? -1;
            int freezeColumnIndex = config?.FreezeColumnIndex ?? -1;

            // A blank name is built from the sheet count: two existing names give "Sheet3", and a
            // null SheetNames gives "Sheet1", because the right side of ?? is 0 + 1.
            if (string.IsNullOrWhiteSpace(sheetName))
                sheetName = $"Sheet{workbook.SheetNames?.Length + 1 ?? 0 + 1}";

            var sheet = workbook.AddSheet(sheetName);

            List<SheetColumnInfo> infos = new List<SheetColumnInfo>();
            foreach (DataColumn col in table.Columns)
            {
                // The first configured info that IsMatch accepts is used, and a column with no
                // match gets a generated SheetColumnInfo, so infos keeps the table's column order.
                var info = srcColumnInfos?.Where(t => t.IsMatch(col)).FirstOrDefault();
                if (info != null)
                {
                    if (string.IsNullOrWhiteSpace(info.Caption))
                    {

                        // This writes the computed caption into the caller's config object, so the
                        // filled caption stays there if the same config is used again.
                        info.Caption = SheetColumnInfo.CalcCaption(col, null);

                    }
                    infos.Add(info);
                }
                else infos.Add(new SheetColumnInfo(col, isEmptyCaption));
            }

            // This query runs lazily. Each info is mapped back to a DataColumn, by SrcColIndex
            // first and then by SrcName. An info that has neither throws ArgumentException the
            // first time the query runs, which is the Any call below.
            var exportInfo = infos.Select(t =>
            {
                DataColumn column;
                if (t.SrcColIndex.HasValue)
                    column = table.Columns[t.SrcColIndex.Value];
                else if (!string.IsNullOrWhiteSpace(t.SrcName))
                    column = table.Columns[t.SrcName];
                else
                    throw new ArgumentException($"无法通过SrcIndex[{t.SrcColIndex}]和SrcName[{t.SrcName}] 获取 DataColumn");
                return (col: column, s: t);
            });

            // Holds only the exported column infos, so the width and format loop below follows the
            // sheet's columns.
            var exportInfoArrLs = exportInfo != null && exportInfo.Any() ? exportInfo.Where(t => t.s.IsExport).ToArray() : Array.Empty<(DataColumn col, SheetColumnInfo s)>();
            // A column with IsExport false is left out of the sheet altogether; the table is copied
            // only when there is such a column, since RemoveColumns changes the table it is given.
            var hiddenNames = exportInfo.Where(t => !t.s.IsExport).Select(t => t.col.ColumnName).ToArray();
            var exportTable = hiddenNames.Length == 0 ? table : table.Copy().RemoveColumns(hiddenNames);

            //第几行开始载入数据
            var dataRowStartIndex = 0;
            //是否增加行
            var rowAdded = 1;

            // The caption style is set while dataRowStartIndex is still 0, so it lands on the
            // caption row; only after that does the data start move to row 1.
            if (isAutoCreateCaptionRow)
            {//判断是否需要自动生成表头
                // Only exported captions are written, like the data below.
                sheet.InsertData(0, 0, infos.Where(t => t.IsExport).Select(t => t.Caption), true);
                //设置表头样式
                sheet.SetCellStyle(dataRowStartIndex, -1, captionStyle);
                sheet.SetAlignment(0, -1, AlignmentTypeDtoEnum.Center | AlignmentTypeDtoEnum.Middle);

                //重新设置数据载入行
                dataRowStartIndex = 1;
                // rowAdded 0 marks that a caption row exists, and each later row index adds one in
                // that case: table row 0 is written to sheet row 1.
                rowAdded = 0;
            }

            //写入数据
            sheet.InsertData(dataRowStartIndex, 0, exportTable);



            if (rowStyles.IfNotEmpty())
            {
                // The copy made for hidden columns has the same rows as table, so a table row
                // index plus the caption offset gives the sheet row.
                for (var rowIndex = 0; rowIndex < table.Rows.Count; rowIndex++)
                {
                    // Each table row takes the last row style that matches it, by SrcRowIndex or by value.
                    var rowStyle = CalcRowStyleInfo(rowStyles, table.Rows[rowIndex]);
                    if (rowStyle == null) continue;
                    if (rowStyle.SrcColName.IsNullOrEmpty())
                        sheet.SetCellStyle(rowIndex + ((rowAdded == 0) ? 1 : 0), -1, rowStyle);
                    else
                    {
                        // The position is looked up in exportTable, the table that is actually
                        // written, so it counts only exported columns.
                        var colIndex = exportTable.Columns.IndexOf(exportTable.Columns[rowStyle.SrcColName]);
                        sheet.SetCellStyle(rowIndex + ((rowAdded == 0) ? 1 : 0), colIndex, rowStyle);
                    }
                }
            }

            if (cellStyles.IfNotEmpty())
            {
                foreach (var cellStyle in cellStyles)
                {
                    // RowIndex and ColumnIndex are one-based: RowIndex 3 and ColumnIndex 2 with a
                    // caption row give sheet row 3, column 1 (zero-based). A zero-based
                    // SrcRowIndex replaces the row and is still shifted for the caption;
                    // SrcColIndex is used as the column unchanged.
                    var rowIndex = cellStyle.RowIndex - 1 + ((rowAdded == 0) ? 1 : 0);
                    var columnIndex = cellStyle.ColumnIndex - 1;

                    if (cellStyle.SrcRowIndex.HasValue)
                        rowIndex = cellStyle.SrcRowIndex.Value + ((rowAdded == 0) ? 1 : 0);

                    if (cellStyle.SrcColIndex.HasValue)
                        columnIndex = cellStyle.SrcColIndex.Value;

                    sheet.SetCellStyle(rowIndex, columnIndex, cellStyle);

                    // The Contents lines are joined with Environment.NewLine and passed as one
                    // text to SetCommit for the same cell.
                    if (cellStyle.Contents.IfNotEmpty())
                        sheet.SetCommit(rowIndex, columnIndex, cellStyle.Contents?.Join(Environment.NewLine), false);
                }
            }

            if (imageInfos != null && imageInfos.Length > 0)
            {
                foreach (var pict in imageInfos)
                {
                    // Null entries are skipped, and every picture is added as JPEG with the
                    // MoveAndResize anchor.
                    if (pict == null) continue;

                    var picture = sheet.AddPicture(pict.ImageContent, pict.FormRow, pict.FormColumn, pict.Width, pict.Height
                        , anchorTypeDto: AnchorTypeDtoEnum.MoveAndResize
                        , pictTypeDto: PictTypeDtoEnum.JPEG);
                }
            }

            if (mergeCellInfos != null && mergeCellInfos.Length > 0)
            {
                foreach (var cell in mergeCellInfos)
                {
                    // Alignment is set on the range's top-left cell before merging, because a
                    // merged range shows that cell's content.
                    sheet.SetAlignment(cell.FromRow, cell.FromCol, AlignmentTypeDtoEnum.Center | AlignmentTypeDtoEnum.Middle);
                    sheet.MergeCells(cell);
                }

            }

            if (groupInfos != null && groupInfos.Length > 0)
            {
                sheet.Group(groupInfos);

            }

            if (isFreezeFirstRow) //首行 冻结
            {
                sheet.SetTopRowFreeze();
            }
            // The free freeze needs both indexes above zero: FreezeRowIndex 2 with
            // FreezeColumnIndex 0 freezes nothing here. It runs after the first-row freeze when
            // both are configured.
            if (freezeRowIndex > 0 && freezeColumnIndex > 0) //设置任意位置行列冻结
            {
                sheet.SetFreeze(freezeRowIndex, freezeColumnIndex);
            }

            if (isFilterFirstRow)//首行 过滤
            {
                sheet.SetTopRowAutoFilter();
            }

            if (sparkLinesInfos.IfNotEmpty())
            {
                foreach (var item in sparkLinesInfos)
                {
                    sheet.AddSparkLines(item.PointRnage, item.DataRange, item.SparkLinesType);
                }
            }



            // i is the sheet column. exportInfoArrLs lists the exported columns in table order,
            // which is also the column order of exportTable, so i matches the column written.
            var i = 0;
            foreach (var item in exportInfoArrLs)
            {
                var info = item.Item2;
                var cellFormat2 = (SheetCellFormat)null;

                // A column's own CellFormat is copied into a new SheetCellFormat and applied with
                // row -1 and StyleMergeMode 合并.
                if (info.CellFormat != null)
                {
                    if (cellFormat2 == null) cellFormat2 = new SheetCellFormat();
                    cellFormat2.CopyFrom(info.CellFormat);
                    sheet.SetCellStyle(-1, i, new SheetCellStyle()
                    {
                        StyleMergeMode = SheetStyleMergeModeEnum.合并,
                        CellFormat = cellFormat2,
                    });
                }
                // Left is skipped, so only other alignments are written.
                if (info.Alignment != AlignmentTypeDtoEnum.Left)
                {
                    sheet.SetAlignment(-1, i, info.Alignment);
                }

                // A missing, zero or negative width auto-fits column i; any other width is set on
                // the range from i to i.
                if (info is null || !info.ColumnWidth.HasValue || info.ColumnWidth <= 0)
                {
                    sheet.SetAutoFitColumnWidth(i);
                }
                else
                {
                    sheet.SetColumnWidth(info.ColumnWidth.Value, i, i);
                }

                i++;
            }
            return sheet;

        }

        /// <summary>
        /// The last row style that IsMatch accepts wins over earlier ones. The result is null when
        /// the array is null or empty, or when nothing matches.
        /// </summary>
        private static SheetRowStyle CalcRowStyleInfo(SheetRowStyle[] rowStyles, DataRow dRow)
        {
            SheetRowStyle rs = null;
            if (rowStyles != null && rowStyles.Length > 0)
            {
                rs = rowStyles.Where(t => t.IsMatch(dRow)).LastOrDefault();
            }
            return rs;
        }

        private static SheetCellStyle CalcCellStyleInfo(SheetCellStyle[] cellStyles, int rowIndex, int cellIndex, int rowAdded)
        {
            SheetCellStyle cs = null;
            if (cellStyles != null && cellStyles.Length > 0)
            {

                cs = cellStyles.Where(style =>
                 {
                     var match = false;
                     if (style.RowIndex != default && style.SrcRowIndex != 0)
                     {
                         match = match || ((style.RowIndex) == (rowIndex + rowAdded) && style.ColumnIndex == (cellIndex + 1));
                     }
                     if (match) return match;
                     if (style.SrcRowIndex.HasValue && style.SrcColIndex.HasValue)
                     {
                         match = match || (!match && style.SrcRowIndex == rowIndex - (1 - rowAdded) && style.SrcColIndex == cellIndex);
                     }

                     return match;
                 }).LastOrDefault();
            }




            return cs;
        }
    }
}
