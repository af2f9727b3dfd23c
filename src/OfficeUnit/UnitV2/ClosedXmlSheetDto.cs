/*
 * Wraps one ClosedXML worksheet behind ISheetDto and translates the interface's zero-based row and
 * column indexes into ClosedXML's one-based ones by adding 1. An instance either wraps an existing
 * worksheet given to the three-argument constructor, or is built with the workbook-only
 * constructor and then given a new worksheet by Init. Every other method works on _sheet, so one
 * of those two paths must run first. Cell-addressed overloads treat a negative row or column as
 * the whole used extent through GetRange(int, int), while SheetCellRangeInfo overloads go through
 * GetRange(SheetCellRangeInfo), which rejects negatives. Pictures are re-encoded into a
 * MemoryStream by ToStream before ClosedXML receives them, and most setters return this so calls
 * can be chained.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using ClosedXML.Excel;
using ClosedXML.Excel.Drawings;
using SixLabors.ImageSharp;
using SolreTor.PublicCommons.Extensions;
using SolreTor.PublicCommons.Utils;

namespace SolreTor.PublicCommons.OfficeUnit.UnitV2
{
    public class ClosedXmlSheetDto : ISheetDto
    {
        private string _sheetName = null;
        private int _sheetIndex = -1;
        private object _dataSource = null;

        /// <summary>
        /// Taken from the wrapper's InnerWorkbook with an "as" cast, so it is null when that object
        /// is not an XLWorkbook or when no wrapper was passed; Init and SetSheetName dereference
        /// it.
        /// </summary>
        private IXLWorkbook _workbook = null;
        /// <summary>
        /// The worksheet that every cell, row, column, picture and outline operation targets; it
        /// stays null until the three-argument constructor or Init assigns it.
        /// </summary>
        private IXLWorksheet _sheet = null;

        /// <summary>
        /// Leaves _sheet unset, so Init must run before any method that touches cells.
        /// </summary>
        public ClosedXmlSheetDto(IWorkbookDto workbook)
        {
            Workbook = workbook;
            // The null-conditional access keeps a null workbook from throwing here; both Workbook
            // and _workbook then stay null.
            _workbook = workbook?.InnerWorkbook as XLWorkbook;
        }

        /// <summary>
        /// 初始化封装，不会对底层的 sheets 产生任何 Cell数据操作
        /// </summary>
        /// <param name="sheet"></param>
        /// <param name="sheetIndex"></param>
        public ClosedXmlSheetDto(IWorkbookDto workbook, IXLWorksheet sheet, int sheetIndex)
        {
            // sheet must not be null, because its Name is read on the next line to fill SheetName;
            // no cell data is touched.
            _sheet = sheet;

            SheetName = sheet.Name;
            SheetIndex = sheetIndex;
            // In this path DataSource is the worksheet itself, whereas the SetDataSource overloads
            // store the table or list they were given.
            DataSource = _sheet;
            Workbook = workbook;
            _workbook = workbook?.InnerWorkbook as XLWorkbook;
        }

        /// <summary>
        /// 获取sheet名称
        /// </summary>
        /// <returns></returns>
        public string SheetName { get; protected set; }

        /// <summary>
        /// 获取 Sheet[?] 的序列值
        /// </summary>
        public int SheetIndex { get; protected set; }

        /// <summary>
        /// 获取初始化时的数据源
        /// </summary>
        public object DataSource { get; protected set; }

        /// <summary>
        ///  获取 具体的组件 Sheet 对象
        /// </summary>
        public object InnerSheet { get => _sheet; }

        /// <summary>
        ///  获取 其所属的 WorkbooksDto 对象
        /// </summary>
        public IWorkbookDto Workbook { get; set; }

        /// <summary>
        /// 初始化 SheetDto工具类,
        /// </summary>
        /// <param name="sheetName"></param>
        /// <param name="sheetIndex"></param>
        /// <returns></returns>
        public ISheetDto Init(string sheetName, int sheetIndex)
        {
            SheetIndex = sheetIndex;
            SheetName = sheetName;

            // A freshly added worksheet has no source, so any value left from an earlier use of
            // this wrapper is cleared.
            DataSource = null;

            // The new worksheet is added to the workbook under sheetName; SheetIndex is stored
            // exactly as given and is not compared with the sheet's real position here, which is
            // why SetSheetName checks them against each other.
            _sheet = _workbook.Worksheets.Add(sheetName);
            if (_sheet == null) throw new Exception($" 初始化 {sheetName} 失败");

            return this;
        }

        /// <summary>
        /// Cell 的格式化事件
        /// </summary>
        public event FormatCellEventHandler FormatCell;
        /// <summary>
        /// Raises FormatCell with this wrapper as the sender; when no handler is attached the
        /// null-conditional call does nothing.
        /// </summary>
        public void OnFormatCell(FormatCellEventArgs args)
        {
            FormatCell?.Invoke(this, args);
        }
        /// <summary>
        /// 向Sheets合并Cell
        /// </summary>
        /// <param name="startRow">参照Excel索引，不是Npoi的索引</param>
        /// <param name="startColumn"></param>
        /// <param name="endRow"></param>
        /// <param name="endColumn"></param>
        public ISheetDto MergeCells(SheetCellRangeInfo cellRange)
        {
            // The range overload converts the zero-based, inclusive bounds to one-based ones and
            // throws ArgumentException if any bound is below 0, before anything is merged.
            var range = GetRange(cellRange);
            range.Merge();
            return this;
        }
        /// <summary>
        /// 取消合并Cell
        /// </summary>
        /// <param name="startRow">参照Excel索引，不是Npoi的索引</param>
        /// <param name="startColumn"></param>
        /// <param name="endRow"></param>
        /// <param name="endColumn"></param>
        public ISheetDto UnMergeCells(SheetCellRangeInfo cellRange)
        {
            // Uses the same validated range as MergeCells, so the same bounds unmerge what
            // MergeCells merged.
            var range = GetRange(cellRange);
            range.Unmerge();
            return this;
        }
        /// <summary>
        /// 设置指定单元格批注
        /// </summary>
        /// <param name="rowIndex"></param>
        /// <param name="columnIndex"></param>
        /// <param name="string"></param> 
        public ISheetDto SetCommit(int rowIndex, int columnIndex, string text, bool isVisble)
        {
            // Both indexes are zero-based; a negative one is rejected here rather than being
            // passed to ClosedXML as row or column 0.
            if (columnIndex < 0 || rowIndex < 0)
            {
                throw new ArgumentException("设置备注时行号或者列号不能小于0");
            }
            // Converts to one-based addressing: rowIndex 0 and columnIndex 0 address cell A1,
            // rowIndex 4 and columnIndex 2 address C5.
            var cell = _sheet.Cell(rowIndex + 1, columnIndex + 1);

            IXLComment comment = null;
            //也许Cell已创建了,或者没有创建Cell
            if (cell.HasComment)
            {
                comment = cell.GetComment();
            }
            else
            {
                comment = cell.CreateComment();
            }
            // The text is cleared before being added, so calling this twice on the same cell
            // replaces the note instead of appending to it.
            comment.ClearText().AddText(text);
            comment.Visible = isVisble;

            return this;
        }
        /// <summary>
        /// 设置指定单元格的样式
        /// </summary>
        /// <typeparam name="TStyle">继承自StyleModel的样式</typeparam>
        /// <param name="rowIndex"></param>
        /// <param name="columnIndex"></param>
        /// <param name="style"></param>
        public ISheetDto SetCellStyle<TStyle>(int rowIndex, int columnIndex, TStyle style) where TStyle : StyleModel
        {
            // A negative row or column widens the range to the used extent, for example rowIndex
            // -1 with columnIndex 2 styles C1 down to the last used row.
            var range = GetRange(rowIndex, columnIndex);

            // Every setting below is applied to this range style, so it reaches every cell the
            // range covers.
            var styleImp = range.Style;

            // Each property is applied only when it is non-empty or has a value; unset properties
            // leave the cell's current look alone, and the merge-mode SetCellStyle overload relies
            // on this.
            if (SolreTor.PublicCommons.Extensions.StringFormartExtensions.IfNotEmpty(style.FontName)) styleImp.Font.FontName = style.FontName;
            if (style.FontColor.HasValue) styleImp.Font.SetFontColor(XLColor.FromColor(style.FontColor.Value));
            if (style.BackColor.HasValue) styleImp.Fill.SetBackgroundColor(XLColor.FromColor(style.BackColor.Value));
            if (style.FontSize.HasValue) styleImp.Font.SetFontSize(style.FontSize.Value);
            if (style.IsBold != null) styleImp.Font.SetBold(style.IsBold.Value);
            if (style.IsItalic != null) styleImp.Font.SetItalic(style.IsItalic.Value);

            //将 Html格式的文本中 font 标签包裹的片段替换为连贯的、不分段的字符串，再按标签中的颜色做富文本格式化
            if (style.UseHtmlFormart2RichText == true)
            {
                // Group 1 captures a 3- or 6-digit hex color and group 2 the enclosed text; the
                // lazy (.+?) stops at the first closing tag, so adjacent tags match separately.
                var patten = @"<font color=\""(#[0-9a-fA-f]{3}|#[0-9a-fA-f]{6})\"">(.+?)</font>";

                foreach (var cell in range.Cells())
                {
                    // The value is read as a string, so the tag scan runs on the cell's text form
                    // whatever type the cell holds.
                    var cellValue = cell.GetValue<string>();

                    // Matches are found once against the original text; their indexes are
                    // therefore shifted by sumLengthDiffPre as the text shrinks with each
                    // replacement.
                    var matchs = Regex.Matches(cellValue, patten);

                    // Match indices refer to the string as it was before any replacement. This
                    // holds how much the earlier replacements together changed the string's
                    // length, so the next index can be shifted by that amount. Example: replacing
                    // <font color="#f00">ab</font> (28 characters) with "ab" (2 characters) adds -26.
                    int sumLengthDiffPre = 0;
                    foreach (System.Text.RegularExpressions.Match m in matchs)
                    {
                        // A Match's Captures collection holds just the match itself, so this inner
                        // loop runs once per font tag, and the groups read below belong to that
                        // match.
                        foreach (Capture c in m.Captures)
                        {
                            var colorCode = m.Groups[1].Value;
                            var htmlText = m.Groups[2].Value;

                            // Example with two tags back to back, "#f00"-tagged "ab" then
                            // "#0f0"-tagged "cd": the first match sits at 0, length 28, and
                            // becomes "ab", so the shift is -26; the second match sits at 28 in
                            // the original, so it is replaced at 28 - 26 = 2.
                            var newValue = cellValue.ReplaceSubstring(c.Index + sumLengthDiffPre, c.Length, htmlText);

                            // The cell gets the replaced text first, so the rich-text substring on
                            // the next line uses offsets into the text as it now stands.
                            cell.SetValue(newValue);
                            // Colors just the stretch that replaced the tag, starting at the
                            // shifted index and spanning the plain text's length; Convert2Color
                            // receives a fallback color string for codes it cannot convert.
                            cell.CreateRichText().Substring(c.Index + sumLengthDiffPre, htmlText.Length)
                                .SetFontColor(XLColor.FromColor(ColorUtil.Convert2Color(colorCode, "#FFFF00")));

                            // Adds the change of this replacement to the earlier ones. A null value
                            // counts as length 0.
                            sumLengthDiffPre += (newValue?.Length ?? 0) - (cellValue?.Length ?? 0);
                            // Later matches are replaced in the already-shortened text, which is
                            // why the running difference above is kept.
                            cellValue = newValue;
                        }
                    }
                }
            }

            //以下是Excel单元格格式化模式
            if (style is SheetCellStyle sheetCellStyle)
            {
                // Number formats are applied only when the style is a SheetCellStyle; a plain
                // StyleModel carries no CellFormat.
                if (sheetCellStyle.CellFormat.IsFormatDoubleFloatToN2 == true)
                {//设置 Cell 内容为   0.00 的格式化模型
                    styleImp.NumberFormat.Format = "0.00";
                }

                // Assigned after the 0.00 format, so when both flags are true the
                // thousands-separator format wins.
                if (sheetCellStyle.CellFormat.IsFormatDecimalToCommaThousandth == true)
                {//设置 Cell 内容为   千分位 #,##0.00 的格式化模型
                    styleImp.NumberFormat.Format = "#,##0.00";
                }

                // The date format is set independently of the two number formats above, so it
                // applies whatever those flags say.
                if (sheetCellStyle.CellFormat.DateTimeFormat.IsNotEmpty())
                {
                    styleImp.DateFormat.Format = sheetCellStyle.CellFormat.DateTimeFormat;
                }
            }

            return this;
        }

        /// <summary>
        /// 向 Sheet内插入 Collection类型的结构
        /// </summary>
        /// <typeparam name="TItem"></typeparam>
        /// <param name="rowIndex">插入的起始位置（角标0开始）<**不在乎是否有数据覆盖**></param>
        /// <param name="columnIndex"></param>
        /// <param name="models">集合类对象</param>
        /// <param name="transpose">是否转置</param>
        public ISheetDto InsertData(int rowIndex, int columnIndex, IEnumerable models, bool transpose)
        {
            // Writes from the converted top-left cell and overwrites whatever lies there; the
            // transpose flag is passed to ClosedXML unchanged.
            _sheet.Cell(rowIndex + 1, columnIndex + 1).InsertData(models, transpose);
            return this;
        }
        public ISheetDto InsertData(int rowIndex, int columnIndex, DataTable table)
        {
            // FillSheet makes this same call at row 2, placing its own heading row in row 1.
            _sheet.Cell(rowIndex + 1, columnIndex + 1).InsertData(table);
            return this;
        }

        /// <summary>
        /// 删除指定单元格的批注
        /// </summary>
        /// <param name="rowIndex"></param>
        /// <param name="columnIndex"></param>
        public ISheetDto DeleteCommit(int rowIndex, int columnIndex)
        {
            // Uses the same zero-based validation as SetCommit before converting to one-based
            // addressing.
            if (columnIndex < 0 || rowIndex < 0)
            {
                throw new ArgumentException("设置备注时行号或者列号不能小于0");
            }
            var cell = _sheet.Cell(rowIndex + 1, columnIndex + 1);

            //也许Cell已创建了,或者没有创建Cell
            if (cell.HasComment)
            {
                // The comment is deleted only when the cell has one, so calling this on a cell
                // without a note changes nothing.
                cell.GetComment().Delete();
            }
            return this;
        }

        /// <summary>
        /// 设置 SheetName 的名字, 调用之前务必让 Sheet创建好
        /// </summary>
        /// <param name="sheetName"></param>
        public ISheetDto SetSheetName(string sheetName)
        {
            // The sheet's one-based Position must equal SheetIndex + 1; for example a wrapper with
            // SheetIndex 0 must wrap the first worksheet, otherwise the rename is refused.
            if (SheetIndex + 1 != _sheet.Position) throw new Exception("SheetIndex 和 Position 位置不匹配");
            // Renames through the workbook by position; the check above guarantees this is the
            // same worksheet as _sheet.
            _workbook.Worksheet(SheetIndex + 1).Name = sheetName;
            // SheetName is updated only after the rename succeeded, so the property stays in step
            // with the workbook.
            SheetName = sheetName;
            return this;
        }

        /// <summary>
        /// 向 Sheet中填充 DataTable 类型的 数据源
        /// <para>注意: 如果是 addHeading=true 则需要 DataTable.Columns 是定义了描述信息的
        ///         即： DataTable.Columns[x].Caption 有值,如果没有值则用 ColumnName值或者自编描述
        /// </para>
        /// </summary>
        /// <param name="table">为防止格式化时引起异常,Cell 类型全调为Type=Text</param>
        /// <param name="addHeading">是否添加标题描述行</param>
        public ISheetDto SetDataSource(DataTable table, bool addHeading)
        {
            // The table reference is kept as DataSource, then FillSheet writes it starting at A1.
            DataSource = table;
            FillSheet(table, addHeading);
            return this;
        }

        /// <summary>
        /// 向 Sheet中填充 数据集合对象
        /// <para>注意:如果是 addHeading=true,则需要 集合对象 T 类型可以使用 PropertyDescriptor.DisplayName 
        ///           特性来获取描述，否则描述为对象名称
        /// </para>
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="models">集合对象</param>
        /// <param name="addHeading">是否添加标题描述行</param>
        public ISheetDto SetDataSource<T>(List<T> models, bool addHeading)
        {
            // FillSheet<T> chooses between a direct insert and a conversion to a DataTable
            // depending on addHeading.
            DataSource = models;
            this.FillSheet(models, addHeading);
            return this;
        }

        public ISheetDto SetDataSourceSmart(DataTable table)
        {
            // Unlike SetDataSource, this inserts an Excel table object at A1 through InsertTable
            // and leaves DataSource unchanged.
            _sheet.Cell(1, 1).InsertTable(table);
            return this;
        }

        public ISheetDto SetDataSourceSmart<T>(IEnumerable<T> models)
        {
            // The collection overload does the same: a table object at A1, with DataSource left
            // untouched.
            _sheet.Cell(1, 1).InsertTable(models);
            return this;
        }

        /// <summary>
        /// 设置指定Cell的字体颜色
        /// </summary>
        /// <param name="startRow">参照Excel索引，不是Npoi的索引</param>
        /// <param name="startColumn"></param>
        /// <param name="endRow"></param>
        /// <param name="endColumn"></param>
        public ISheetDto SetColor(int rowIndex, int columnIndex, string color)
        {
            // The color string is converted first, with a fallback string passed to Convert2Color
            // for input it cannot convert.
            var xlColor = XLColor.FromColor(ColorUtil.Convert2Color(color, "#000000"));
            // When both indexes are zero or more a single cell is colored; otherwise GetRange
            // expands the negative side, so row -1 with column 0 colors column A down to the last
            // used row.
            if (columnIndex >= 0 && !(rowIndex < 0))
            {
                _sheet.Cell(rowIndex + 1, columnIndex + 1).Style.Font.SetFontColor(xlColor);
                return this;
            }

            var range = GetRange(rowIndex, columnIndex);
            range.Style.Font.SetFontColor(xlColor);

            return this;
        }
        /// <summary>
        /// 设置指定Cell的字体颜色
        /// </summary>
        /// <param name="startRow">参照Excel索引，不是Npoi的索引</param>
        /// <param name="startColumn"></param>
        /// <param name="endRow"></param>
        /// <param name="endColumn"></param>
        public ISheetDto SetColor(SheetCellRangeInfo cellRange, string color)
        {
            var xlColor = XLColor.FromColor(ColorUtil.Convert2Color(color, "#000000"));

            GetRange(cellRange);
            // This GetRange call throws ArgumentException for any negative bound, so the color is
            // never applied to a partly invalid range.
            var range = GetRange(cellRange);
            range.Style.Font.SetFontColor(xlColor);

            return this;
        }



        /// <summary>
        /// 设置指定Cell的背景颜色
        /// </summary>
        /// <param name="startRow">参照Excel索引，不是Npoi的索引</param>
        /// <param name="startColumn"></param>
        /// <param name="endRow"></param>
        /// <param name="endColumn"></param>
        public ISheetDto SetBackgroundColor(int rowIndex, int columnIndex, string bgcolor)
        {
            var color = XLColor.FromColor(ColorUtil.Convert2Color(bgcolor, "#000000"));

            // Same single-cell-or-used-extent rule as SetColor: row -1 with column 1 fills column
            // B from row 1 to the last used row.
            if (columnIndex >= 0 && !(rowIndex < 0))
            {
                _sheet.Cell(rowIndex + 1, columnIndex + 1).Style.Fill.SetBackgroundColor(color);
                return this;
            }

            var range = GetRange(rowIndex, columnIndex);
            range.Style.Fill.SetBackgroundColor(color);

            return this;
        }
        /// <summary>
        /// 设置指定Cell的背景颜色
        /// </summary>
        /// <param name="cellRange">参照Excel索引，不是Npoi的索引{开始行,开始列，结束行，结束列}</param>
        /// <param name="colorStr">#ffdb5800</param>
        public ISheetDto SetBackgroundColor(SheetCellRangeInfo cellRange, string bgcolor)
        {
            var color = XLColor.FromColor(ColorUtil.Convert2Color(bgcolor, "#000000"));

            GetRange(cellRange);
            // The range overload validates its bounds in GetRange and fills every cell of the
            // inclusive range.
            var range = GetRange(cellRange);
            range.Style.Fill.SetBackgroundColor(color);

            return this;
        }
        /// <summary>
        /// 设置指定Cell的字体
        /// </summary>
        /// <param name="startRow">参照Excel索引，不是Npoi的索引</param>
        /// <param name="startColumn"></param>
        /// <param name="endRow"></param>
        /// <param name="endColumn"></param>
        public ISheetDto SetFont(int rowIndex, int columnIndex, double? fontSize, string fontName = null)
        {
            // With a null fontSize and an empty fontName nothing is changed, in both the
            // single-cell and the range branch.
            if (columnIndex >= 0 && !(rowIndex < 0))
            {
                var fontStype = _sheet.Cell(rowIndex + 1, columnIndex + 1).Style.Font;

                if (fontSize.HasValue) fontStype.SetFontSize(fontSize.Value);
                if (fontName.IfNotEmpty()) fontStype.SetFontName(fontName);
                return this;
            }

            // Reached only when an index is negative; the range then spans the used rows or
            // columns on that side.
            var range = GetRange(rowIndex, columnIndex);
            var fontStypeRange = range.Style.Font;

            if (fontSize.HasValue) fontStypeRange.SetFontSize(fontSize.Value);
            if (fontName.IfNotEmpty()) fontStypeRange.SetFontName(fontName);

            return this;
        }

        /// <summary>
        /// 设置指定Cell的字体
        /// </summary>
        /// <param name="startRow">参照Excel索引，不是Npoi的索引</param>
        /// <param name="startColumn"></param>
        /// <param name="endRow"></param>
        /// <param name="endColumn"></param>
        public ISheetDto SetFont(SheetCellRangeInfo cellRange, double? fontSize, string fontName = null)
        {
            // The bounds are validated by GetRange, and only the settings that were supplied are
            // applied.
            var range = GetRange(cellRange);

            var fontStype = range.Style.Font;
            if (fontSize.HasValue) fontStype.SetFontSize(fontSize.Value);
            if (fontName.IfNotEmpty()) fontStype.SetFontName(fontName);

            return this;
        }



        /// <summary>
        /// 设置指定 Cell 的 对齐风格
        /// </summary>
        /// <param name="startRow">参照Excel索引，不是Npoi的索引</param>
        /// <param name="startColumn"></param>
        /// <param name="endRow"></param>
        /// <param name="endColumn"></param>
        public ISheetDto SetAlignment(int rowIndex, int columnIndex, AlignmentTypeDtoEnum alignmentTypeDto)
        {
            // Both branches hand the style to the private SetAlignment, which maps the flag
            // combination to horizontal and vertical values.
            if (columnIndex >= 0 && !(rowIndex < 0))
            {
                SetAlignment(_sheet.Cell(rowIndex + 1, columnIndex + 1).Style, alignmentTypeDto);
                return this;
            }

            var range = GetRange(rowIndex, columnIndex);
            SetAlignment(range.Style, alignmentTypeDto);

            return this;
        }

        /// <summary>
        /// 设置指定 Cell 的 对齐风格
        /// </summary>
        /// <param name="startRow">参照Excel索引，不是Npoi的索引</param>
        /// <param name="startColumn"></param>
        /// <param name="endRow"></param>
        /// <param name="endColumn"></param>
        public ISheetDto SetAlignment(SheetCellRangeInfo cellRange, AlignmentTypeDtoEnum alignmentTypeDto)
        {
            // Invalid bounds throw in GetRange before any alignment is changed.
            var range = GetRange(cellRange);
            SetAlignment(range.Style, alignmentTypeDto);
            return this;
        }

        /// <summary>
        /// 设置行高
        /// </summary>
        /// <param name="startRow"></param>
        /// <param name="endRow"></param>
        /// <param name="rowHeight">数值是HSSFRow.GetHeightInPoints()的20倍</param>
        public ISheetDto SetRowHeight(double rowHeight, int startRow, int endRow = -1)
        {
            // An endRow of -1 means a single row; for example startRow 2 sets Excel row 3.
            if (endRow == -1)
            {
                _sheet.Row(startRow + 1).Height = rowHeight;
                return this;
            }

            // The range is inclusive; startRow 2 with endRow 4 sets Excel rows 3, 4 and 5, and any
            // endRow below startRow other than -1 throws.
            if (endRow < startRow) throw new ArgumentOutOfRangeException("ClosedXmlSheetDto.SetRowHeight: 开始行不能大于结束行");
            for (int i = startRow; i <= endRow; i++)
            {
                _sheet.Row(i + 1).Height = rowHeight;
            }

            return this;
        }
        /// <summary>
        /// 设置列宽
        /// </summary>
        /// <param name="startColumn"></param>
        /// <param name="endColumn"></param>
        /// <param name="columnWidth">数值是像素的256倍</param>
        public ISheetDto SetColumnWidth(double columnWidth, int startColumn, int endColumn = -1)
        {
            // An endColumn of -1 means a single column; startColumn 0 sets column A.
            if (endColumn == -1)
            {
                _sheet.Column(startColumn + 1).Width = columnWidth;
                return this;
            }

            // Inclusive as well: startColumn 1 with endColumn 3 sets columns B, C and D, and an
            // end below the start throws.
            if (endColumn < startColumn) throw new ArgumentOutOfRangeException("ClosedXmlSheetDto.SetColumnWidth: 开始列不能大于结束列");
            for (int i = startColumn; i <= endColumn; i++)
            {
                _sheet.Column(i + 1).Width = columnWidth;
            }

            return this;
        }


        /// <summary>
        /// 根据Cell的格式内容来自动适应指定行高
        /// </summary>
        /// <param name="startRow"></param>
        /// <param name="endRow"></param>
        public ISheetDto SetAutoFitRowHeight(int startRow)
        {
            // startRow is zero-based, so 0 fits the first row's height to its content.
            _sheet.Row(startRow + 1).AdjustToContents();
            return this;
        }
        /// <summary>
        /// 自适应指定列宽
        /// </summary>
        /// <param name="startColumn"></param>
        /// <param name="endColumn"></param>
        public ISheetDto SetAutoFitColumnWidth(int startColumn)
        {
            // startColumn 0 fits column A's width to its content.
            _sheet.Column(startColumn + 1).AdjustToContents();
            return this;
        }

        /// <summary>
        /// 自适应行高
        /// </summary>
        public ISheetDto SetAutoFitRowHeight()
        {
            // Fits every row ClosedXML returns from Rows() in one call.
            _sheet.Rows().AdjustToContents();
            return this;
        }
        /// <summary>
        /// 自适应列宽
        /// </summary>
        /// <returns></returns>
        public ISheetDto SetAutoFitColumnWidth()
        {
            // Fits every column ClosedXML returns from Columns() in one call.
            _sheet.Columns().AdjustToContents();
            return this;
        }


        /// <summary>
        /// 顶部置顶
        /// </summary>
        public ISheetDto SetTopRowFreeze()
        {
            // Freezes exactly one row, so the first row stays visible while scrolling.
            _sheet.SheetView.FreezeRows(1);
            return this;
        }
        /// <summary>
        /// 第一列置顶
        /// </summary>
        public ISheetDto SetFirstColumnFreeze()
        {
            // Freezes exactly one column, column A.
            _sheet.SheetView.FreezeColumns(1);
            return this;
        }
        /// <summary>
        /// 冻结行列
        /// </summary>
        /// <param name="rowIndex">行截止，为0时则禁用行冻结</param>
        /// <param name="columnIndex">列截止，为0时则禁用列冻结</param>
        public ISheetDto SetFreeze(int rowIndex, int columnIndex)
        {
            // Both indexes are zero-based counts of the last frozen row and column; SetFreeze(0,
            // 0) freezes row 1 and column A, SetFreeze(2, 1) freezes rows 1 to 3 and columns A to
            // B.
            _sheet.SheetView.Freeze(rowIndex + 1, columnIndex + 1);
            return this;
        }
        /// <summary>
        /// 解除行列冻结
        /// </summary>
        public ISheetDto SetUnFreese()
        {
            // Sets both split positions to 0, undoing what the freeze methods set.
            _sheet.SheetView.SplitRow = 0;
            _sheet.SheetView.SplitColumn = 0;
            return this;
        }

        /// <summary>
        /// 添加图片
        /// </summary>
        /// <param name="imageName">图片名称</param>
        /// <param name="rowIndex">行索引(Excel角标)</param>
        /// <param name="columnIndex">列索引(Excel角标)</param>
        /// <param name="width">宽度(像素)</param>
        /// <param name="height">高度(像素)</param>
        /// <param name="anchorTypeDto">锚点类型</param>
        /// <param name="pictTypeDto">图片类型</param>
        /// <returns></returns>
        public ISheetDto AddPicture(SixLabors.ImageSharp.Image image, string imageName, int rowIndex, int columnIndex, double width, double height, AnchorTypeDtoEnum anchorTypeDto, PictTypeDtoEnum pictTypeDto)
        {
            // The image is encoded in the requested format, anchored by its top-left corner at the
            // converted cell, and its pixel size is truncated to int, so a width of 100.7 becomes
            // 100.
            _sheet.AddPicture(ToStream(image, pictTypeDto), imageName)
            .MoveTo(_sheet.Cell(rowIndex + 1, columnIndex + 1))
            .WithSize((int)width, (int)height)
            .WithPlacement(ConvertAnchorType2XLPicturePlacement(anchorTypeDto));

            return this;
        }

        /// <summary>
        /// 添加图片
        /// </summary>
        /// <param name="imgInfo">图片信息</param>
        /// <param name="anchorTypeDto">锚点类型</param>
        /// <param name="pictTypeDto">图片类型</param>
        /// <returns></returns>
        public ISheetDto AddPicture(SheetImageInfo imgInfo, AnchorTypeDtoEnum anchorTypeDto, PictTypeDtoEnum pictTypeDto)
        {
            // The content is first encoded to a stream in pictTypeDto and decoded back into an
            // ImageSharp image; "using" disposes that image when the method returns, after it has
            // been re-encoded below.
            using var image = SixLabors.ImageSharp.Image.Load(ToStream(imgInfo.ImageContent, pictTypeDto));
            var imageName = imgInfo.ImageName;
            int rowIndex = imgInfo.FormRow;
            int columnIndex = imgInfo.FormColumn;
            int width = imgInfo.Width;
            int height = imgInfo.Height;

            // FormRow and FormColumn are zero-based like the other indexes and are shifted by 1
            // for the anchor cell.
            _sheet.AddPicture(ToStream(image, pictTypeDto), imageName)
            .MoveTo(_sheet.Cell(rowIndex + 1, columnIndex + 1))
            .WithSize(width, height)
            .WithPlacement(ConvertAnchorType2XLPicturePlacement(anchorTypeDto));

            return this;
        }



        /// <summary>
        /// 添加图片
        /// </summary>
        /// <param name="imageName">图片名称</param>
        /// <param name="rowIndex">行索引(Excel角标)</param>
        /// <param name="columnIndex">列索引(Excel角标)</param>
        /// <param name="width">宽度(像素)</param>
        /// <param name="height">高度(像素)</param>
        /// <param name="anchorTypeDto">锚点类型</param>
        /// <param name="pictTypeDto">图片类型</param>
        /// <returns></returns>
        public ISheetDto AddPicture(SixLabors.ImageSharp.Image image, string imageName, SheetCellRangeInfo cellRangeDto, AnchorTypeDtoEnum anchorTypeDto, PictTypeDtoEnum pictTypeDto)
        {
            // Anchored at two cells with no explicit size, so the picture stretches over the
            // range: FromRow 0, FromCol 0, ToRow 4, ToCol 2 spans A1 to C5.
            _sheet.AddPicture(ToStream(image, pictTypeDto), imageName)
                .MoveTo(_sheet.Cell(cellRangeDto.FromRow + 1, cellRangeDto.FromCol + 1)
                            ,_sheet.Cell(cellRangeDto.ToRow + 1, cellRangeDto.ToCol + 1))
                .WithPlacement(ConvertAnchorType2XLPicturePlacement(anchorTypeDto));

            return this;
        }


        /// <summary>
        /// 给指定行范围设置组合，不会插入替代行
        /// </summary>
        /// <param name="startRow">开始行索引</param>
        /// <param name="endRow">结束行索引</param>
        /// <param name="isMergeGroup">是否合并无效分组组</param>
        /// <returns></returns>
        public ISheetDto Group(int startRow, int endRow, bool isMergeGroup)
        {
            // Outline summary rows are placed below their detail rows, matching
            // Group(SheetGroupInfo[]), which writes its label row beneath each group.
            _sheet.Outline.SummaryVLocation = XLOutlineSummaryVLocation.Bottom;
            // Both bounds are zero-based and inclusive, so startRow 1 with endRow 3 groups Excel
            // rows 2 to 4; the flag is passed straight to ClosedXML's Group.
            _sheet.Rows(startRow + 1, endRow + 1).Group(isMergeGroup);
            return this;
        }

        /// <summary>
        /// 设置分组组信息集，允许跨行组合
        /// </summary>
        /// <param name="groupInfos">组合信息集</param>
        /// <returns></returns>
        public ISheetDto Group(SheetGroupInfo[] groupInfos)
        {
            _sheet.Outline.SummaryVLocation = XLOutlineSummaryVLocation.Bottom;
            if (groupInfos.IfNotEmpty())
            {
                // Groups are handled from the top down, so each inserted label row pushes only the
                // groups that follow it.
                var groupInfoList = groupInfos.OrderBy(t => t.FromRow);
                // offset counts the label rows inserted so far.
                int offset = 0;
                foreach (var groupInfo in groupInfoList)
                {
                    if (groupInfo == null) continue;
                    //+1 表示是 Excel角标中的正确值
                    int fromRow = groupInfo.FromRow + offset + 1;
                    int toRow = groupInfo.ToRow + offset + 1;
                    bool isMergeGroupRow = groupInfo.IsMergeGroupRow;

                    // Grouping runs before any row is inserted for this group, so the label row
                    // lies outside the grouped range.
                    _sheet.Rows(fromRow, toRow).Group(isMergeGroupRow);
                    if (groupInfo.GroupText.IfNotEmpty())
                    {
                        //在行分组的末尾插入分组名称，
                        //向下插入1行
                        _sheet.Row(groupInfo.ToRow + offset + 1).InsertRowsBelow(1);
                        // Writes the group text into column A of the inserted row, ToRow + offset + 2.
                        _sheet.Row(groupInfo.ToRow + 2 + offset).Cell(1).SetValue(groupInfo.GroupText);
                        //组合行 + 替换行,所以行数要 +1
                        offset++;
                    }
                }
            }
            return this;
        }

        /// <summary>
        /// 新建在线表格，必须指定数据的范围Cell。因为默认最后一行的下方、结合操作等是有意义的
        /// </summary>
        /// <param name="pointRnageDto">SheetCellRangeDto 折线起止始点的单元格范围</param>
        /// <param name="dataRangeDto">SheetCellRangeDto 被折线依赖的数据源单元格范围</param>
        /// <param name="sparkLinesTypeDto">SparkLinesTypeDtoEnum 折线图驱动类型</param>
        public ISheetDto AddSparkLines(SheetCellRangeInfo pointRnageDto, SheetCellRangeInfo dataRangeDto, SparkLinesTypeDtoEnum sparkLinesTypeDto)
        {
            // Both ranges go through the validating GetRange, so a negative bound in either throws
            // before the sparkline group is added.
            var pointRange = GetRange(pointRnageDto);
            var dataRange = GetRange(dataRangeDto);
            var sparklineTypeEnum = ToSparkLinesTypeDtoEnum(sparkLinesTypeDto);

            // pointRange holds the cells that show the sparklines and dataRange the values they
            // plot; the enum value is mapped to a ClosedXML type first.
            _sheet.SparklineGroups.Add(pointRange, dataRange).SetType(sparklineTypeEnum);

            return this;
        }



        /// <summary>
        /// 添加图片
        /// </summary>
        /// <param name="image">图片二进制</param>
        /// <param name="imageName">图片名称</param>
        /// <param name="rowIndex">行索引(Excel角标)</param>
        /// <param name="columnIndex">列索引(Excel角标)</param>
        /// <param name="width">宽度</param>
        /// <param name="height">高度</param>
        /// <param name="anchorTypeDto">图片类型</param>
        /// <returns></returns>
        public ISheetDto AddPicture(System.Drawing.Image image, int rowIndex, int columnIndex, int width, int height, AnchorTypeDtoEnum anchorTypeDto, PictTypeDtoEnum pictTypeDto = PictTypeDtoEnum.JPEG)
        {
            // The System.Drawing overload defaults to JPEG and passes no picture name to
            // ClosedXML; placement and size work as in the ImageSharp overload.
            _sheet.AddPicture(ToStream(image, pictTypeDto)).MoveTo(_sheet.Cell(rowIndex + 1, columnIndex + 1)).WithSize(width, height).WithPlacement(ConvertAnchorType2XLPicturePlacement(anchorTypeDto));

            return this;
        }


        /// <summary>
        /// 在顶部行添加自动过滤器
        /// </summary>
        /// <returns></returns>
        public ISheetDto SetTopRowAutoFilter()
        {
            // Row index 0 with column -1 selects row 1 from column A to the last used column, so
            // the filter covers the whole header row.
            var range = GetRange(0, -1);
            range.SetAutoFilter();

            //将列宽增加3位, 只加到过滤器所在的列
            var colCount = range.ColumnCount();
            // The filter range starts at column A, so its column count is also the last filtered
            // column; with 4 columns, A to D each grow by 3 to make room for the filter buttons.
            for (int i = 1; i <= colCount; i++)
            {
                var columnWidth = _sheet.Column(i);
                columnWidth.Width += 3;
            }
            return this;
        }



        /// <summary>
        /// 二级类型的工具类专属 Style 模式，替换一级类型的样式工具类
        /// </summary>
        /// <param name="rowIndex"></param>
        /// <param name="columnIndex"></param>
        /// <param name="style"></param>
        public ISheetDto SetCellStyle(int rowIndex, int columnIndex, SheetCellStyle sheetCellStyle)
        {
            // In merge mode the cell's current style is read and the incoming style is laid over
            // it; any other mode passes the incoming style straight on.
            if (sheetCellStyle.StyleMergeMode == SheetStyleMergeModeEnum.合并)
            {
                // ToStyleModel reads the current font, size, bold, italic and fill colors of the
                // target cell.
                var style = ToStyleModel(rowIndex, columnIndex);
                var styleInit = new SheetCellStyle();
                //先复制 children属性中的值到默认的 defaultValue 类型的对象上去
                styleInit.CopyMergeFrom<SheetCellStyle>(style);
                //再复制 defaultValue类型的对象上去到目标对象是上去，形成了一个取差集的操作，
                //如果目标对象是有未null的参数的话，该参数会取 defaultValue 对象中的值
                var sheetCellStyleMerge = styleInit.CopyMergeFrom<SheetCellStyle>(sheetCellStyle);

                // Calls the generic overload, which applies only properties that have values, so
                // the merged result writes all read-back values plus the incoming overrides.
                return this.SetCellStyle<SheetCellStyle>(rowIndex, columnIndex, sheetCellStyleMerge);
            }
            else
            {
                // Because the generic overload skips unset properties, the cell's current values
                // for those properties remain here as well.
                return SetCellStyle<SheetCellStyle>(rowIndex, columnIndex, sheetCellStyle);
            }
        }

        /// <summary>
        /// 返回样式格式，在样式不存在时返回初始化的默认样式
        /// </summary>
        /// <param name="eRow"></param>
        /// <param name="eCol"></param>
        /// <returns></returns>
        public StyleModel ToStyleModel(int eRow, int eCol)
        {
            // eRow is zero-based; a negative value is clamped so the style is read from row 1.
            int excelRowIndex = eRow + 1;
            if (excelRowIndex <= 0) excelRowIndex = 1;

            IXLStyle cellStyle = _sheet.Cell(excelRowIndex, eCol + 1)?.Style;
            StyleModel style = new StyleModel();

            style.FontColor = cellStyle.Font.FontColor.Color;
            style.FontName = cellStyle.Font.FontName;
            // The font size is truncated to int, so a size of 10.5 is reported as 10.
            style.FontSize = (int)cellStyle.Font.FontSize;
            style.IsBold = cellStyle.Font.Bold;
            style.IsItalic = cellStyle.Font.Italic;

            // Only font and fill settings are copied; number and date formats are not read back
            // into the model.
            style.BackColor = cellStyle.Fill.BackgroundColor.Color;

            return style;
        }



        /// <summary>
        /// 向 Sheet中填入 IRow 和 ICell
        /// </summary>
        /// <param name="table"></param>
        /// <param name="addHeading">是否添加 标题描述头</param>
        private void FillSheet(System.Data.DataTable table, bool addHeading)
        {
            // Without a heading the table's rows start at A1.
            if (!addHeading)
            {
                _sheet.Cell(1, 1).InsertData(table);
            }
            else
            {
                ////写入描述
                var heads = new List<string>();
                int index = 0;
                foreach (DataColumn item in table.Columns)
                {
                    // Each heading falls back from Caption to ColumnName to a generated label when
                    // the earlier one is null or empty.
                    heads.Add(item.Caption.IsNullOrEmptyReplaceReturn(item.ColumnName.IsNullOrEmptyReplaceReturn($"列{index + 1}")));
                }
                // With transpose true the heading list runs across row 1, one heading per column,
                // so it lines up with the data written below.
                _sheet.Cell(1, 1).InsertData(heads, true);

                //写入数据
                _sheet.Cell(2, 1).InsertData(table);
            }
        }
        /// <summary>
        ///  向 Sheet中填入 集合对象转换的DataTable，填入 IRow 和 ICell
        /// </summary>
        /// <param name="table"></param>
        /// <param name="addHeading">是否添加 标题描述头</param>
        private void FillSheet<T>(IEnumerable<T> models, bool addHeading)
        {
            if (addHeading)
            {
                // With a heading the models go through a DataTable so the heading is built by the
                // DataTable path above.
                var dt = models.ToDataTable();
                FillSheet(dt, addHeading);
            }
            else
            {
                // Without a heading the objects are written directly from A1, no conversion
                // needed.
                _sheet.Cell(1, 1).InsertData(models);
            }
        }

        /// <summary>
        /// 获取指定行，要返回 角标0开始的值
        /// </summary>
        /// <param name="rowIndex"></param>
        /// <param name="columnIndex"></param>
        /// <returns></returns>
        private IXLRange GetRange(int rowIndex, int columnIndex)
        {
            // Non-negative indexes give a one-cell range; for example (2, 3) becomes D3:D3.
            int row1 = rowIndex + 1;
            int row2 = rowIndex + 1;
            int col1 = columnIndex + 1;
            int col2 = columnIndex + 1;

            // A negative row widens the range to rows 1 through the last used row, for example
            // (-1, 0) covers column A down to that row.
            if (rowIndex < 0)
            {
                row1 = 1;
                row2 = _sheet.LastRowUsed().RangeAddress.LastAddress.RowNumber;
            }
            // A negative column widens to columns 1 through the last used column, for example (2,
            // -1) covers row 3 from A onward; with both negative the range runs from A1 to the
            // used corner.
            if (columnIndex < 0)
            {
                col1 = 1;
                col2 = _sheet.LastColumnUsed().RangeAddress.LastAddress.ColumnNumber;
            }

            return _sheet.Range(row1, col1, row2, col2);
        }
        /// <summary>
        /// 获取指定行，要返回 角标0开始的值
        /// </summary>
        /// <param name="startRow"></param>
        /// <param name="startColumn"></param>
        /// <param name="endRow"></param>
        /// <param name="endColumn"></param>
        /// <returns></returns>
        private IXLRange GetRange(SheetCellRangeInfo cellRange)
        {
            // The bounds are zero-based and inclusive, so FromRow 0, FromCol 0, ToRow 2, ToCol 1
            // becomes A1:B3.
            int row1 = cellRange.FromRow + 1;
            int row2 = cellRange.ToRow + 1;
            int col1 = cellRange.FromCol + 1;
            int col2 = cellRange.ToCol + 1;

            // Checked after adding 1, so any bound below 0 fails; bounds of 0 are accepted.
            if (!(row1 > 0 && row2 > 0 && col1 > 0 && col2 > 0)) //不允许0、负数
            {
                throw new ArgumentException("ClosedXmlSheetDto.GetRange: 设置的区域范围不能小于 0 ");
            }

            return _sheet.Range(row1, col1, row2, col2);
        }


        /// <summary>
        /// 设置 Cell 的样式风格
        /// </summary>
        /// <param name="style"></param>
        /// <param name="alignmentTypeNpoi"></param>
        private IXLStyle SetAlignment(IXLStyle style, AlignmentTypeDtoEnum alignmentTypeDto)
        {
            // Both stay null unless a flag sets them, so alignments that are not requested keep
            // their current values.
            XLAlignmentHorizontalValues? horizontalValues = null;
            XLAlignmentVerticalValues? verticalValues = null;

            if (alignmentTypeDto.HasFlag(AlignmentTypeDtoEnum.Left))
            {
                horizontalValues = XLAlignmentHorizontalValues.Left;
            }
            if (alignmentTypeDto.HasFlag(AlignmentTypeDtoEnum.Right))
            {
                horizontalValues = XLAlignmentHorizontalValues.Right;
            }
            // Center is tested after Left and Right, so a value with Center and Left set ends up
            // centered horizontally.
            if (alignmentTypeDto.HasFlag(AlignmentTypeDtoEnum.Center))
            {
                horizontalValues = XLAlignmentHorizontalValues.Center;
            }
            if (alignmentTypeDto.HasFlag(AlignmentTypeDtoEnum.Top))
            {
                verticalValues = XLAlignmentVerticalValues.Top;
            }
            if (alignmentTypeDto.HasFlag(AlignmentTypeDtoEnum.Bottom))
            {
                verticalValues = XLAlignmentVerticalValues.Bottom;
            }
            // The same Center flag also sets vertical centering, so Center alone centers both
            // ways, and Center with Top ends up vertically centered.
            if (alignmentTypeDto.HasFlag(AlignmentTypeDtoEnum.Center))
            {
                verticalValues = XLAlignmentVerticalValues.Center;
            }

            if (horizontalValues.HasValue) style.Alignment.SetHorizontal(horizontalValues.Value);
            if (verticalValues.HasValue) style.Alignment.SetVertical(verticalValues.Value);

            return style;
        }

        /// <summary>
        /// 图片格式转流格式
        /// </summary>
        /// <param name="image"></param>
        /// <param name="pictTypeDto"></param>
        private Stream ToStream(SixLabors.ImageSharp.Image image, PictTypeDtoEnum pictTypeDto)
        {
            // The stream is returned to ClosedXML still open; each format listed here is encoded
            // with the matching ImageSharp SaveAs call.
            var ms = new MemoryStream();
            switch (pictTypeDto)
            {
                case PictTypeDtoEnum.JPEG: image.SaveAsJpeg(ms); break;
                case PictTypeDtoEnum.PNG: image.SaveAsPng(ms); break;
                case PictTypeDtoEnum.GIF: image.SaveAsGif(ms); break;
                case PictTypeDtoEnum.TIFF: image.SaveAsTiff(ms); break;
                case PictTypeDtoEnum.BMP: image.SaveAsBmp(ms); break;
                case PictTypeDtoEnum.WPG: image.SaveAsWebp(ms); break;
                case PictTypeDtoEnum.Unknown: throw new NotImplementedException("Unknown 没有合适的 SaaveAsXXX 函数");
                case PictTypeDtoEnum.None: throw new NotImplementedException("None 没有合适的 SaaveAsXXX 函数");
                case PictTypeDtoEnum.EPS: throw new NotImplementedException("EPS 没有合适的 SaaveAsXXX 函数");
                case PictTypeDtoEnum.DIB: throw new NotImplementedException("DIB 没有合适的 SaaveAsXXX 函数");
                case PictTypeDtoEnum.EMF: throw new NotImplementedException("EMF 没有合适的 SaaveAsXXX 函数");
                case PictTypeDtoEnum.WMF: throw new NotImplementedException("WMF 没有合适的 SaaveAsXXX 函数");
                case PictTypeDtoEnum.PICT: throw new NotImplementedException("PICT 没有合适的 SaaveAsXXX 函数");
                default: break;
            }
            // Rewinds to the start so the reader receives the whole encoded image rather than an
            // empty tail.
            ms.Position = 0;
            return ms;
        }
        private Stream ToStream(System.Drawing.Image image, PictTypeDtoEnum pictTypeDto)
        {
            var ms = new MemoryStream();
            // Bmp is the format used for any enum value that no case below matches.
            var imgFormat = System.Drawing.Imaging.ImageFormat.Bmp;
            switch (pictTypeDto)
            {
                case PictTypeDtoEnum.JPEG: imgFormat = System.Drawing.Imaging.ImageFormat.Jpeg; break;
                case PictTypeDtoEnum.PNG: imgFormat = System.Drawing.Imaging.ImageFormat.Png; break;
                case PictTypeDtoEnum.GIF: imgFormat = System.Drawing.Imaging.ImageFormat.Gif; break;
                case PictTypeDtoEnum.TIFF: imgFormat = System.Drawing.Imaging.ImageFormat.Tiff; break;
                case PictTypeDtoEnum.EMF: imgFormat = System.Drawing.Imaging.ImageFormat.Emf; break;
                case PictTypeDtoEnum.WMF: imgFormat = System.Drawing.Imaging.ImageFormat.Wmf; break;
                case PictTypeDtoEnum.BMP: imgFormat = System.Drawing.Imaging.ImageFormat.Bmp; break;
                case PictTypeDtoEnum.Unknown: throw new NotImplementedException("Unknown 不能转换未合适的 ImageFormat 类型");
                case PictTypeDtoEnum.None: throw new NotImplementedException("None 不能转换未合适的 ImageFormat 类型");
                case PictTypeDtoEnum.EPS: throw new NotImplementedException("EPS 不能转换未合适的 ImageFormat 类型");
                case PictTypeDtoEnum.DIB: throw new NotImplementedException("DIB 不能转换未合适的 ImageFormat 类型");
                case PictTypeDtoEnum.WPG: throw new NotImplementedException("WPG 不能转换未合适的 ImageFormat 类型");
                case PictTypeDtoEnum.PICT: throw new NotImplementedException("PICT 不能转换未合适的 ImageFormat 类型");
                default: break;
            }

            // The image is saved in the chosen format, and the stream is rewound before being
            // returned, as in the ImageSharp overload.
            image.Save(ms, imgFormat);
            ms.Position = 0;
            return ms;
        }

        /// <summary>
        /// 将自定义类型转换为 ClosedXML 包的类型
        /// </summary>
        /// <param name="anchorTypeDto"></param>
        /// <returns></returns>
        private XLPicturePlacement ConvertAnchorType2XLPicturePlacement(AnchorTypeDtoEnum anchorTypeDto)
        {
            // FreeFloating is also the result for any anchor value that no case lists.
            var xlPicturePlacement = XLPicturePlacement.FreeFloating;
            switch (anchorTypeDto)
            {
                case AnchorTypeDtoEnum.DontMoveAndResize: xlPicturePlacement = XLPicturePlacement.FreeFloating; break;
                case AnchorTypeDtoEnum.MoveAndResize: xlPicturePlacement = XLPicturePlacement.MoveAndSize; break;
                case AnchorTypeDtoEnum.MoveDontResize: xlPicturePlacement = XLPicturePlacement.Move; break;
            }

            return xlPicturePlacement;
        }

        /// <summary>
        /// 将自定义类型转换为 ClosedXML 包的类型
        /// </summary>
        /// <param name="sparkLinesTypeDto"></param>
        /// <returns></returns>
        private XLSparklineType ToSparkLinesTypeDtoEnum(SparkLinesTypeDtoEnum sparkLinesTypeDto)
        {
            // Line is the result for any sparkline value that no case lists.
            var xlSparkLines = XLSparklineType.Line;
            switch (sparkLinesTypeDto)
            {
                case SparkLinesTypeDtoEnum.折线图: xlSparkLines = XLSparklineType.Line; break;
                case SparkLinesTypeDtoEnum.直方图: xlSparkLines = XLSparklineType.Column; break;
                case SparkLinesTypeDtoEnum.偏差直方图: xlSparkLines = XLSparklineType.Stacked; break;
            }

            return xlSparkLines;
        }
    }
}
