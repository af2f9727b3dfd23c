/*
 * Builds Word (.docx) files with NPOI through extension methods on XWPFDocument. Init must run
 * first: it creates the document, registers six heading paragraph styles, sets page size and side
 * margins, and stores a shared static Graphics that every later indent calculation measures with.
 * Callers then append content in reading order: headings, text, tables, images, page breaks,
 * headers and footers, and a table of contents. Each call adds to the end of the body. Save writes
 * the package to disk and then rewrites document.xml in place. Style defaults come from the
 * class's HeadingStylePair and heading2sytleName tables and its font-size and indent constants.
 */
using System.Drawing;
using System.Linq;
using System.Collections.Generic;
using NPOI.OpenXmlFormats.Wordprocessing;
using NPOI.OpenXmlFormats.Dml.WordProcessing;

namespace SolreTor.PublicCommons.OfficeUnit;
using NPOI.XWPF.UserModel;
using NPOI.XWPF.Model;
using SolreTor.PublicCommons.Utils;
using SolreTor.PublicCommons.Extensions;

public static partial class WordUtil
{
    /// <summary>
    /// 初始化文档
    /// </summary>
    /// <returns></returns>
    public static XWPFDocument Init(Graphics g= null)
    {
        // The Graphics object is kept in a static field and shared by every document, and
        // Indentation depends on it; passing null makes every indented first line a fixed 600 twips.
        _g = g;
        // Creates the document and the heading styles, then applies page setup. Later methods rely
        // on the style ids "1" to "6" made here.
        var document = new XWPFDocument(); //创建空白文档

        //定义标题样式
        var styles = document.CreateStyles();
        // The array index decides each heading's style id and outline level: index i becomes level
        // i + 1.
        var headingArrs = new HeadingEnum[] {
           HeadingEnum.一级标题,
           HeadingEnum.二级标题,
           HeadingEnum.三级标题,
           HeadingEnum.四级标题,
           HeadingEnum.五级标题,
           HeadingEnum.六级标题};
        // Runs from the sixth heading down to the first, so the styles go into styles.xml in
        // reverse order. Each still gets its own id; for example, 三级标题 at index 2 gets id "3" and
        // outline level 3.
        for (var i = headingArrs.Length - 1; i >= 0; i--)
        {
            // A heading with no font size in HeadingStylePair falls back to simpleTextFontSize,
            // and one with no colour falls back to black.
            var headingValue = HeadingStylePair[headingArrs[i]];
            AddCustomHeadingStyle(styles, (i + 1).ToString(), i + 1,
                headingValue.FontSize ?? simpleTextFontSize,
                (headingValue.FontColor ?? Color.Black).Convert2ColorStr());
        }

        // Assigns a new section property object, replacing any section settings the blank document
        // had.
        document.Document.body.sectPr = new CT_SectPr();//页面设置
        var ctsect = document.Document.body.sectPr;
        // Page size is in twentieths of a point; the height is greater than the width, so pages
        // are portrait.
        ctsect.pgSz.h = 16838;
        ctsect.pgSz.w = 11906;
        //调整页边距
        ctsect.pgMar.left=1000;
        ctsect.pgMar.right=1000;
        return document;
    }

    /// <summary>
    /// 保存文件
    /// </summary>
    /// <param name="path">路径</param>
    public static bool Save(this XWPFDocument server,string path)
    {
        // Any exception, from writing or from the patch step, is logged as a warning and turned
        // into a false result. The file on disk may then be incomplete.
        try
        {
            // File.Create truncates an existing file at the path before NPOI writes the whole
            // package.
            using (System.IO.FileStream fs = System.IO.File.Create(path))
            {
                server.Write(fs);//往文件中写入，并保存内存
            }
            // NPOI 2.7.2 writes an anchor's simplePos under the undeclared "a:" prefix; it belongs to wp:.
            using (var zip = new System.IO.Compression.ZipArchive(System.IO.File.Open(path, System.IO.FileMode.Open), System.IO.Compression.ZipArchiveMode.Update))
            using (var part = zip.GetEntry("word/document.xml").Open())
            {
                // The whole document part is read into one string, and every "<a:simplePos "
                // opening tag is renamed. This covers each anchor that InsertWrapTextImage added.
                var xml = new System.IO.StreamReader(part).ReadToEnd().Replace("<a:simplePos ", "<wp:simplePos ");
                // Truncating the entry first means a rewritten text shorter than the old one
                // leaves no stale bytes at its end.
                part.SetLength(0);
                var writer = new System.IO.StreamWriter(part);
                writer.Write(xml);
                // The writer is never disposed, so this Flush is what pushes the text into the zip
                // entry before the entry and archive are closed.
                writer.Flush();
            }
        }
        catch (System.Exception ex)
        {
            LogUnit.PublicCodeLogFactory.Create().Warn(true,"【生成报告失败】", ex);
            return false;
        }
        return true;
    }

    /// <summary>
    /// 换页
    /// </summary>
    public static void PageCreate(this XWPFDocument server)
    {
        //单独创建一个新段落用以分页
        var para = server.CreateParagraph();
        //添加分页符
        var paraRun = para.CreateRun();
        // The break sits in its own new paragraph, so whatever is appended next starts on the
        // following page.
        paraRun.AddBreak(BreakType.PAGE);
    }

    #region 清单分页面
    /// <summary>
    /// 插入页眉页脚
    /// </summary>
    /// <param name="headerStr"></param>
    public static void InsertFooterHeader(this XWPFDocument server,string headerStr)
    {
        // Init always sets section properties; this guard covers documents that did not come from
        // Init.
        if (server.Document.body.sectPr == null) {
            server.Document.body.sectPr = new CT_SectPr();
        }

        // The policy is created from the section properties, so they must exist before this call.
        XWPFHeaderFooterPolicy headerFooterPolicy = server.CreateHeaderFooterPolicy();
        var ct = server.Document.body.sectPr;
        // titlePg switches on a separate first-page header and footer. Without it, page one would
        // show the DEFAULT ones and the FIRST parts built below would not appear.
        if (ct.titlePg == null)
        {
            ct.titlePg = new CT_OnOff()
            {
                val = true
            };
        }
        //开始首页的页眉
        XWPFHeader headerFirst = headerFooterPolicy.CreateHeader(XWPFHeaderFooterPolicy.FIRST);
        // The header reads as text, then a PAGE field, then a NUMPAGES field; for example,
        // headerStr "Report" shows as "Report     - 3 / 10 - ".
        XWPFParagraph firstParagraphHeader = headerFirst.CreateParagraph();
        // This run stays empty; all the content is added in runs after it.
        XWPFRun FirstRunHeader = firstParagraphHeader.CreateRun();
        // The caption and separators are text runs; only the runs between a begin and an end
        // fldChar form the PAGE and NUMPAGES fields.
        firstParagraphHeader.CreateRun().SetText(headerStr);
        firstParagraphHeader.CreateRun().SetText("     - ");
        // Each field is four runs: begin, instruction, separate, end. No cached result run sits
        // between separate and end, so the number shown comes from the viewer evaluating the
        // field.
        firstParagraphHeader.GetCTP().AddNewR().AddNewFldChar().fldCharType = ST_FldCharType.begin;
        firstParagraphHeader.GetCTP().AddNewR().AddNewInstrText().Value = " PAGE ";
        firstParagraphHeader.GetCTP().AddNewR().AddNewFldChar().fldCharType = ST_FldCharType.separate;
        firstParagraphHeader.GetCTP().AddNewR().AddNewFldChar().fldCharType = ST_FldCharType.end;
        firstParagraphHeader.CreateRun().SetText(" / ");
        firstParagraphHeader.GetCTP().AddNewR().AddNewFldChar().fldCharType = ST_FldCharType.begin;
        // The switches ask for Arabic numerals and keep the field's formatting when it is updated.
        firstParagraphHeader.GetCTP().AddNewR().AddNewInstrText().Value = " NUMPAGES  \\* Arabic  \\* MERGEFORMAT ";
        firstParagraphHeader.GetCTP().AddNewR().AddNewFldChar().fldCharType = ST_FldCharType.separate;
        firstParagraphHeader.GetCTP().AddNewR().AddNewFldChar().fldCharType = ST_FldCharType.end;
        firstParagraphHeader.CreateRun().SetText(" - ");
       
        //创建奇数页眉
        XWPFHeader headerDefault = headerFooterPolicy.CreateHeader(XWPFHeaderFooterPolicy.DEFAULT);
        XWPFParagraph paragraphHeader = headerDefault.CreateParagraph();
        XWPFRun runHeader = paragraphHeader.CreateRun();
        paragraphHeader.CreateRun().SetText(headerStr);
        paragraphHeader.CreateRun().SetText("     - ");
        paragraphHeader.GetCTP().AddNewR().AddNewFldChar().fldCharType = ST_FldCharType.begin;
        paragraphHeader.GetCTP().AddNewR().AddNewInstrText().Value = " PAGE ";
        paragraphHeader.GetCTP().AddNewR().AddNewFldChar().fldCharType = ST_FldCharType.separate;
        paragraphHeader.GetCTP().AddNewR().AddNewFldChar().fldCharType = ST_FldCharType.end;
        paragraphHeader.CreateRun().SetText(" / ");
        paragraphHeader.GetCTP().AddNewR().AddNewFldChar().fldCharType = ST_FldCharType.begin;
        paragraphHeader.GetCTP().AddNewR().AddNewInstrText().Value = " NUMPAGES  \\* Arabic  \\* MERGEFORMAT ";
        paragraphHeader.GetCTP().AddNewR().AddNewFldChar().fldCharType = ST_FldCharType.separate;
        paragraphHeader.GetCTP().AddNewR().AddNewFldChar().fldCharType = ST_FldCharType.end;
        paragraphHeader.CreateRun().SetText(" - ");
        
        //开始首页的页脚
        XWPFFooter footerFirst = headerFooterPolicy.CreateFooter(XWPFHeaderFooterPolicy.FIRST);
        XWPFParagraph firstParagraphFooter = footerFirst.CreateParagraph();
        XWPFRun FirstRunFooter = firstParagraphFooter.CreateRun() ;
        // Footers are right-aligned and read " 第 3 页 共 10 页" on page 3 of 10, again built from
        // text runs around two fields.
        firstParagraphFooter.Alignment = ParagraphAlignment.RIGHT;
        firstParagraphFooter.CreateRun().SetText(" 第 ");
        firstParagraphFooter.GetCTP().AddNewR().AddNewFldChar().fldCharType = ST_FldCharType.begin;
        firstParagraphFooter.GetCTP().AddNewR().AddNewInstrText().Value = " PAGE   \\* Arabic  \\* MERGEFORMAT ";
        firstParagraphFooter.GetCTP().AddNewR().AddNewFldChar().fldCharType = ST_FldCharType.separate;
        firstParagraphFooter.GetCTP().AddNewR().AddNewFldChar().fldCharType = ST_FldCharType.end;
        firstParagraphFooter.CreateRun().SetText(" 页 共 ");
        firstParagraphFooter.GetCTP().AddNewR().AddNewFldChar().fldCharType = ST_FldCharType.begin;
        firstParagraphFooter.GetCTP().AddNewR().AddNewInstrText().Value = " NUMPAGES  \\* Arabic  \\* MERGEFORMAT ";
        firstParagraphFooter.GetCTP().AddNewR().AddNewFldChar().fldCharType = ST_FldCharType.separate;
        firstParagraphFooter.GetCTP().AddNewR().AddNewFldChar().fldCharType = ST_FldCharType.end;
        firstParagraphFooter.CreateRun().SetText(" 页");

        //创建奇数页脚
        XWPFFooter footerDefault = headerFooterPolicy.CreateFooter(XWPFHeaderFooterPolicy.DEFAULT);
        XWPFParagraph paragraphFooter = footerDefault.CreateParagraph();
        XWPFRun runFooter = paragraphFooter.CreateRun() ;
        paragraphFooter.Alignment = ParagraphAlignment.RIGHT;
        paragraphFooter.CreateRun().SetText(" 第 ");
        paragraphFooter.GetCTP().AddNewR().AddNewFldChar().fldCharType = ST_FldCharType.begin;
        paragraphFooter.GetCTP().AddNewR().AddNewInstrText().Value = " PAGE   \\* Arabic  \\* MERGEFORMAT ";
        paragraphFooter.GetCTP().AddNewR().AddNewFldChar().fldCharType = ST_FldCharType.separate;
        paragraphFooter.GetCTP().AddNewR().AddNewFldChar().fldCharType = ST_FldCharType.end;
        paragraphFooter.CreateRun().SetText(" 页 共 ");
        paragraphFooter.GetCTP().AddNewR().AddNewFldChar().fldCharType = ST_FldCharType.begin;
        paragraphFooter.GetCTP().AddNewR().AddNewInstrText().Value = " NUMPAGES  \\* Arabic  \\* MERGEFORMAT ";
        paragraphFooter.GetCTP().AddNewR().AddNewFldChar().fldCharType = ST_FldCharType.separate;
        paragraphFooter.GetCTP().AddNewR().AddNewFldChar().fldCharType = ST_FldCharType.end;
        paragraphFooter.CreateRun().SetText(" 页");
    }

    /// <summary>
    /// 创建目录
    /// </summary>
    public static void CreateTableOfContext(this XWPFDocument server)
    {
        // HeaderList holds the document's header parts, not heading paragraphs. A table of
        // contents is therefore produced only once a header exists, for example after
        // InsertFooterHeader.
        if (server.HeaderList != null && server.HeaderList.Count > 0)
            server.CreateTOC();
    }

    #endregion 清单分页面

    #region 标题段落
    /// <summary>
    /// 插入标题
    /// </summary>
    /// <param name="text">文本值</param>
    /// <param name="alignment">对齐方式</param>
    public static bool InsertHeading(this XWPFDocument server,string text,HeadingEnum heading= HeadingEnum.正文, StyleModel style=null,
        ParagraphAlignment? alignment = null,bool addNewParagh = true)
    {
        // Each call adds a new paragraph, so a heading never shares a paragraph with earlier text.
        var para = server.CreateParagraph();
        // Only body text (正文) gets a first-line indent of defaultFontnum characters; every heading
        // level is indented by zero.
        var fontnum = heading == HeadingEnum.正文 ? defaultFontnum : 0;
        // A caller-supplied style replaces the mapped style entirely; its unset fields fall back
        // to the defaults in SetXwpfRunByStyle.
        if(style == null){
            style = HeadingStylePair[heading];
        }
        // 正文 and 大标题 map to an empty style id; a HeadingEnum with no entry here throws
        // KeyNotFoundException even when a style is passed in.
        var sytleName = heading2sytleName[heading];
        // The style id ties the paragraph to a style registered in Init. For headings that style
        // carries the outline level, which is what marks the paragraph as a heading.
        para.Style = sytleName;

        ParagraphInstanceSetting(para, text,style, alignment ?? ParagraphAlignment.LEFT, fontnum);
        
        // The trailing empty body-text paragraph gives InsertText, which writes into the last
        // paragraph, somewhere below the heading to put its text.
        if(addNewParagh){
            NPOI.XWPF.UserModel.XWPFParagraph paragraph = server.CreateParagraph();
            // Passing zero as fontnum keeps this blank paragraph unindented.
            ParagraphInstanceSetting(paragraph, "",  HeadingStylePair[HeadingEnum.正文], alignment ?? ParagraphAlignment.LEFT, 0);
        }
        return true;
    }

    /// <summary>
    /// 插入段落
    /// </summary>
    /// <param name="text">文本值</param>
    /// <param name="style">文本样式</param>
    public static bool InsertText(this XWPFDocument server,string text,StyleModel style=null)
    {
        // With no style given, text is formatted as body text.
        if (style == null)
            style = HeadingStylePair[HeadingEnum.正文];
        // Text is appended as a new run in the last body paragraph instead of a new paragraph.
        // Several calls in a row therefore join into one line, for example after the blank
        // paragraph InsertHeading or InsertTable leaves.
        var para = server.Paragraphs.LastOrDefault();
        if (para == null)
            para = server.CreateParagraph();
        // Only the new run gets the style; earlier runs in the same paragraph keep their
        // formatting.
        var paraRun = para.CreateRun();
        paraRun.SetText(text);
        paraRun.SetXwpfRunByStyle(style);
        return true;
    }
    /// <summary>
    /// 插入带缩进的内容
    /// </summary>
    /// <param name="text">文本值</param>
    /// <param name="fontnum">缩进个数</param>
    /// <param name="style">文本样式</param>
    public static bool InsertTextOnNewLine(this XWPFDocument server,string text, int? fontnum = null, StyleModel style = null)
    {
        // Unlike InsertText, this always starts a new paragraph.
        if (style == null)
            style = HeadingStylePair[HeadingEnum.正文];
        if (fontnum == null)
            fontnum = defaultFontnum;
        var paragraph = server.CreateParagraph();
        // A fontnum of 0 skips the indent. The indent is always measured with a regular font face,
        // even when the style is bold or italic.
        if (fontnum.Value != 0)
        {
            // The indent is the measured width of one character times fontnum, in twips.
            paragraph.IndentationFirstLine = Indentation(style.FontName, style.FontSize ?? simpleTextFontSize, fontnum.Value,FontStyle.Regular);
        }
        var paraRun = paragraph.CreateRun();
        paraRun.SetText(text);
        paraRun.SetXwpfRunByStyle(style);
        return true;
    }
    #endregion 

    #region 表格
    /// <summary>
    /// 创建表格
    /// </summary>
    /// <param name="scrtable">数据表</param>
    /// <param name="isCreateCaption">是否创建表头字段</param>
    /// <returns></returns>
    public static bool InsertTable(this XWPFDocument server, System.Data.DataTable scrtable,
         bool isCreateCaption = true, Dictionary<string, int?> name2col = null,bool isCaptionOnName2Col=true,string[] ignoreCols = null,bool addNumberCol=true,bool hasLastRowSummary= false)
    {
        // Works on a copy, so removing ignored columns never changes the caller's table. A null or
        // row-less table returns false and writes nothing.
        System.Data.DataTable table = scrtable?.Copy();
        if (table == null || table.Rows.Count == 0)
            return false;

        var rowCount = table.Rows.Count;
        var colCount = table.Columns.Count;
        // When isCreateCaption is true, one extra Word row is reserved at index 0 for the column
        // captions.
        int rowTotal = isCreateCaption ? rowCount + 1 : rowCount;
        var ignoreCol = 0;
        if (ignoreCols == null)
            ignoreCols = System.Array.Empty<string>();
        if (ignoreCols.Length != 0)
        {
            var removeCol = new List<System.Data.DataColumn>();
            foreach (System.Data.DataColumn column in table.Columns)
            {
                // A column is dropped if either its ColumnName or its Caption appears in
                // ignoreCols.
                var isContains = ignoreCols.Contains(column.ColumnName);
                
                if (!isContains)
                {
                    isContains = ignoreCols.Contains(column.Caption);

                }

                if (isContains)
                {
                    ignoreCol++;
                    removeCol.Add(column);
                }
            }
            // Columns are collected first and removed after the loop, because removing them inside
            // the foreach would break the enumeration of Columns.
            if(removeCol.Count > 0)
                removeCol.ForEach(t => { table.Columns.Remove(t); });
        }
        // Example: 5 source columns, 1 ignored, and a number column added gives 4 data columns
        // plus 1, so 5 Word columns.
        colCount -= ignoreCol;
        
        //在word中创建表格
        if (addNumberCol)
            colCount++;//增加一列序号

        // The table is created with all rows and columns up front, and later code fills existing
        // cells through GetRow and GetCell.
        var WordTable = server.CreateTable(rowTotal, colCount);
        
        //表格默认宽度
        WordTable.Width = 4990;

        int colWidth = 0;
        var numberColWidth = addNumberCol ? 70 : 0;
        // Even column widths are worked out only when name2col has entries. Fixed layout makes
        // Word use the widths set below instead of fitting columns to their content.
        if (name2col?.Count > 0) {
            CT_TblPrBase tblpro = WordTable.GetCTTbl().AddNewTblPr();
            tblpro.tblLayout = new CT_TblLayoutType
            {
                type = ST_TblLayoutType.@fixed
            };
            // Example: Width 4990, number column 70, 5 Word columns including the number column: 4
            // data columns, so (4990 - 70) / 4 = 1230 per column.
            var dataColCount = colCount <= 0 ? 1 : colCount;
            if (addNumberCol)
                dataColCount--;
            // The divisor is forced to at least 1, so a table whose only column is the number
            // column does not divide by zero.
            colWidth = (WordTable.Width - numberColWidth) / (dataColCount == 0 ? 1 : dataColCount);
        }
        
        // Word column j holds data column j - firstDataCol, because the number column, when
        // present, takes Word column 0.
        var firstDataCol = addNumberCol?1:0;

        // Header cells are bold with a background colour and use the table font. stdStyle has no
        // background colour, so data cells get no shading unless a row uses thStyle.
        var thStyle = new StyleModel() {IsBold = true,
            BackColor=ColorUtil.Convert2Color("#9CC2E5", "#000000"),
           FontSize= tableTextFontSize,
           FontName= tableTextFontName
        };
        var stdStyle = new StyleModel() { 
            FontSize = tableTextFontSize,
            FontName = tableTextFontName
        };

        // Always true here, so each cell whose style has a BackColor is shaded both on its run and
        // on the cell itself.
        bool styleBackAlsoCellColor = true;
        //创建表头
        if (isCreateCaption)
        {
            // Column widths are set only inside this caption block; without a caption row, no
            // per-column width is applied.
            if (addNumberCol) {
                XWPFTableRow headRow = WordTable.GetRow(0);
                XWPFTableCell headCell = (headRow.GetCell(0) ?? headRow.CreateCell());
                // The number column gets a fixed width of numberColWidth, outside the even split.
                WordTable.SetColumnWidth(0, (ulong)numberColWidth);
                //垂直居中
                var cell1 = headCell.GetCTTc();
                var pr1 = cell1.AddNewTcPr();
                pr1.AddNewVAlign().val = ST_VerticalJc.center;
                //水平居中
                cell1.GetPList()[0].AddNewPPr().AddNewJc().val = ST_Jc.center;

                // Writing the paragraph replaces the cell's first paragraph with a new one built
                // in the cell overload of ParagraphInstanceSetting.
                headCell.ParagraphInstanceSetting(WordTable, "序号", thStyle,
                    ParagraphAlignment.CENTER,styleBackAlsoCellColor);
                if(styleBackAlsoCellColor)
                    headCell.SetColor("#9CC2E5");
            }
            for (int j = firstDataCol; j < colCount; j++)
            {
                XWPFTableRow headRow = WordTable.GetRow(0);

                XWPFTableCell headCell = (headRow.GetCell(j) ?? headRow.CreateCell());
                // A blank Caption falls back to ColumnName for both the visible header text and
                // the name2col lookup.
                var caption = string.IsNullOrWhiteSpace(table.Columns[j- firstDataCol].Caption)? table.Columns[j- firstDataCol].ColumnName: table.Columns[j- firstDataCol].Caption;
                //垂直居中
                var cell = headCell.GetCTTc();
                var pr = cell.AddNewTcPr();
                pr.AddNewVAlign().val = ST_VerticalJc.center;
                //水平居中
                cell.GetPList()[0].AddNewPPr().AddNewJc().val = ST_Jc.center;
                headCell.ParagraphInstanceSetting(WordTable, caption, thStyle, ParagraphAlignment.CENTER, styleBackAlsoCellColor);
                // An explicit width from name2col wins; otherwise the even split is used when one
                // was computed; otherwise the column keeps its default width.
                var width = GetColumnWidth(j - firstDataCol, caption, name2col, isCaptionOnName2Col);
                if (width != 0)
                    WordTable.SetColumnWidth(j, width);
                else if(colWidth > 0)
                    WordTable.SetColumnWidth(j, (ulong)colWidth);
            }
        }

        // Data rows start below the caption row when there is one.
        var startIndex = isCreateCaption ? 1:0;//从1开始即去掉表头

        // This equals the source row count whether or not a caption row exists.
        var rowTotalOnlyHasData = rowTotal- startIndex;
        //创建表格
        for (int i = 0; i < rowTotalOnlyHasData; i++)
        {
            // With hasLastRowSummary, only the final data row gets the bold, shaded header style,
            // marking it as a total row.
            var style= hasLastRowSummary && i == rowTotalOnlyHasData-1?thStyle:stdStyle;
            if (addNumberCol)
            {
                XWPFTableRow headRow = WordTable.GetRow(i + startIndex);
                XWPFTableCell headCell = (headRow.GetCell(0) ?? headRow.CreateCell());
                // Row numbers count data rows from 1, whatever offset the caption row adds.
                headCell.ParagraphInstanceSetting(WordTable, $"{i + 1}", style,
                    ParagraphAlignment.CENTER, styleBackAlsoCellColor);
            }
            for (int j = firstDataCol; j < colCount; j++)
            {
                // Values are formatted through FormatCellValue, so decimals, dates and nulls all
                // show as text in the form that method chooses.
                var value = FormatCellValue(table.Rows[i][j- firstDataCol]);
                XWPFTableRow headRow = WordTable.GetRow(i + startIndex);
                XWPFTableCell headCell = (headRow.GetCell(j) ?? headRow.CreateCell());
                headCell.ParagraphInstanceSetting(WordTable, value, style,
                    ParagraphAlignment.CENTER, styleBackAlsoCellColor);
            }
        }
        // Appends an empty body paragraph plus the blank one InsertHeading adds by default. This
        // separates the table from what follows and gives InsertText a paragraph below the table.
        InsertHeading(server,"");
        return true;
    }

    /// <summary>
    /// 行列转换插入表格
    /// </summary>
    /// <param name="table">表格数据</param>
    /// <param name="isCreateCaption">是否增加列名(首列)</param>
    /// <returns></returns>
    public static bool InsertTransTable(this XWPFDocument server,System.Data.DataTable table, bool isCreateCaption = true
         ,Dictionary<string, int?> name2col = null)
    {
        // Transposes the table: each source column becomes a row and each source row becomes a
        // column. For example, 3 columns by 2 rows with a caption gives columns ColumnName,
        // Column1 and Column2, and 3 rows.
        System.Data.DataTable dt = new System.Data.DataTable();
        if (isCreateCaption)
            dt.Columns.Add("ColumnName", typeof(string));
        for (int i = 0; i < table.Rows.Count; i++)
        {
            dt.Columns.Add("Column" + (i + 1).ToString(), typeof(string));
        }
        // Source values are shifted one column right when the first column holds the caption.
        var curN = isCreateCaption ? 1 : 0;
        for (int i = 0; i < table.Columns.Count; i++)
        {
            System.Data.DataRow row = dt.NewRow();

            if (isCreateCaption)
            {
                // The first cell of each row holds the source column's Caption as its label.
                row[0] = table.Columns[i].Caption;
            }
            for (int j = 0; j < table.Rows.Count; j++)
            {
                // Source row j fills target column j + curN of the current row.
                row[j+ curN] = table.Rows[j][i];
            }
            dt.Rows.Add(row);
        }

        // The transposed table is written without a caption row, since its labels already sit in
        // its first column. The number column stays on by default, and name2col keys become column
        // indexes.
        return InsertTable(server,dt,false, name2col, false);
    }
    #endregion

    #region 工具类
    /// <summary>
    /// Returns 0 to mean "no explicit width", which the caller reads as "use the even split or
    /// leave it".
    /// </summary>
    private static ulong GetColumnWidth(int j,string colName, Dictionary<string, int?> name2col = null, bool isCaptionOnName2Col=true) {
        int? width = null;
        // With isCaptionOnName2Col the key is the caption; otherwise it is the data column index
        // as a string, such as "0". A null name2col leaves width null.
        name2col?.TryGetValue(isCaptionOnName2Col?colName:j.ToString(), out width);
        // A key that is missing, or present with a null value, yields 0.
        if (!width.HasValue)
            return 0;
        // Zero or negative widths are raised to 50; for example, {"Name": -1} gives 50.
        return (ulong)(width <= 0 ? 50 : width.Value);
    }
    /// <summary>
    /// Turns a cell value into display text.
    /// </summary>
    public static string FormatCellValue(object value)
    {
        // DBNull is not null, so it falls through to ToString, which gives an empty string.
        if (value == null)
            return string.Empty;
        if (value is decimal)
        {
            var decimalValue = (decimal)value;
            // Decimals get two decimals and group separators under the current culture, such as
            // 1234.5 becoming "1,234.50" under en-US. Doubles and other numbers are not formatted
            // this way.
            return decimalValue.ToString("N2");
        }else if (value is System.DateTime)
        {
            var timeValue = (System.DateTime)value;
            // Dates on the MinValue or MaxValue day are treated as empty, whatever their time
            // part.
            if (timeValue.Date == System.DateTime.MinValue.Date || timeValue.Date == System.DateTime.MaxValue.Date)
                return string.Empty;
            return timeValue.ToStandardStr();
        }
        return value.ToString();
    }
    #endregion

    #region 上传图片
    /// <summary>
    /// 插入覆盖式图片
    /// </summary>
    /// <param name="imagePath"></param>
    /// <param name="imagePostion">内嵌式or浮动式</param>
    public static bool InsertImage(this XWPFDocument server, string imagePath, System.Drawing.Imaging.ImageFormat format, ImagePostionEnum imagePostion = ImagePostionEnum.Inline,double precentage= 1)
    {
        // The picture's bytes are copied into the document, so the image is released afterwards.
        using (var image = System.Drawing.Image.FromFile(imagePath))
            return InsertImage(server, image, format,imagePostion,precentage);
    }

    /// <summary>
    /// A null image or an unhandled position value returns false and adds nothing.
    /// </summary>
    public static bool InsertImage(this XWPFDocument server, System.Drawing.Image image, System.Drawing.Imaging.ImageFormat format, ImagePostionEnum imagePostion = ImagePostionEnum.Inline, double precentage = 1)
    {
        if (image == null)
            return false;
        switch (imagePostion)
        {
            case ImagePostionEnum.Inline:
                // Inline pictures sit centered in their own new paragraph.
                return server.InsertInlineImage(image, format,precentage);
            case ImagePostionEnum.WrapText:
               // Floating pictures are first inserted inline, then converted to an anchor.
               return InsertWrapTextImage(server, image, format, precentage);
        }
        return false;
    }

    private static bool InsertInlineImage(this XWPFDocument server, Image image, System.Drawing.Imaging.ImageFormat format, double precentage = 1)
    {
        // The paragraph is added straight to the body XML and wrapped in an XWPFParagraph to get a
        // run for the picture.
        CT_P p = server.Document.body.AddNewP();
        //对齐方式
        p.AddNewPPr().AddNewJc().val = ST_Jc.center;
        XWPFParagraph xw = new XWPFParagraph(p, server as IBody);
        var paraRun = xw.CreateRun();
        //创建图片
        var picData = new System.IO.MemoryStream(image.ImageToBytes());
        // The picture type passed to NPOI comes from the format argument, not from the image
        // itself.
        int pType = ImageFormat2PictureType(format);
        // Pixel dimensions times the scale factor are passed to ToEMU as points (12700 EMU per
        // point); for example, 400 pixels at 0.5 becomes 200 points.
        double width = image.Width * precentage;
        double height = image.Height * precentage;
        //添加图片
        paraRun.AddPicture(picData, pType, "图片" + System.DateTime.Now.ToString("yyyyMMddHHmmssfff"), NPOI.Util.Units.ToEMU(width), NPOI.Util.Units.ToEMU(height));
        return true;
    }

    /// <summary>
    /// 插入浮动式(四周型环绕)图片:先按内嵌式插入,再把该图片改为浮动式
    /// </summary>
    private static bool InsertWrapTextImage(this XWPFDocument server, Image image, System.Drawing.Imaging.ImageFormat format, double precentage = 1)
    {
        // Must run first: the code below expects the picture in the first run of the last body
        // paragraph.
        server.InsertInlineImage(image, format, precentage);
        var body = server.Document.body;
        // Takes the drawing just created by InsertInlineImage; it works only while that paragraph
        // is still the last one in the body.
        var drawing = body.GetPArray(body.SizeOfPArray() - 1).GetRArray(0).GetDrawingArray(0);
        // The inline element's extent, properties and graphic are reused, so the size and image
        // relationship carry over to the anchor.
        var inline = drawing.inline[0];
        // Clearing the inline list leaves the anchor as the drawing's only placement.
        drawing.inline.Clear();
        // Save moves simplePos from the "a:" prefix NPOI writes it under to wp:.
        drawing.anchor = new List<CT_Anchor> { new CT_Anchor
        {
            // Offsets of zero put the picture at the column's left edge and the paragraph's top.
            // With square wrapping on both sides, text flows around all four sides.
            simplePos = new NPOI.OpenXmlFormats.Dml.CT_Point2D(),
            relativeHeight = 1,
            positionH = new CT_PosH { relativeFrom = ST_RelFromH.column, posOffset = 0 },
            positionV = new CT_PosV { relativeFrom = ST_RelFromV.paragraph, posOffset = 0 },
            extent = inline.extent,
            effectExtent = inline.effectExtent ?? new CT_EffectExtent(),
            wrapSquare = new CT_WrapSquare { wrapText = ST_WrapText.bothSides },
            docPr = inline.docPr,
            cNvGraphicFramePr = inline.cNvGraphicFramePr,
            graphic = inline.graphic,
            layoutInCell = true,
            allowOverlap = true,
        } };
        return true;
    }

    #region 段落
    /// <summary>
    /// 段落设置
    /// </summary>
    /// <param name="paragraph"></param>
    /// <param name="fillContent">内容</param>
    /// <param name="alignment"></param>
    private static XWPFParagraph ParagraphInstanceSetting(XWPFParagraph paragraph, string fillContent,
        StyleModel style, ParagraphAlignment alignment, int fontnum)
    {
        // Builds the first-line indent and a single styled run for a body paragraph.
        paragraph.Alignment = alignment;
        //首行空格距离
        FontStyle fontStyle = FontStyle.Regular;
        // Unset bold and italic count as false, and an unset size uses simpleTextFontSize.
        var isBold = style.IsBold ?? false;
        var isItalic = style.IsItalic ?? false;
        var fontsize = style.FontSize ?? simpleTextFontSize;
        if (isBold)
        {
            // Starting from Regular (0), XOR adds each flag, so bold plus italic gives Bold |
            // Italic for measuring.
            fontStyle ^= FontStyle.Bold;
        }
        if (isItalic)
        {
            fontStyle ^= FontStyle.Italic;
        }
        // The indent is always written, and it is zero whenever fontnum is zero.
        paragraph.IndentationFirstLine = Indentation(style.FontName, fontsize, fontnum, fontStyle);
        var paraRun = paragraph.CreateRun();
        paraRun.SetText(fillContent);
        paraRun.SetXwpfRunByStyle(style);
        return paragraph;
    }

    /// <summary>
    /// 表格的段落
    /// </summary>
    /// <param name="cell"></param>
    /// <param name="table"></param>
    /// <param name="fillContent"></param>
    /// <param name="alignment"></param>
    private static XWPFParagraph ParagraphInstanceSetting(this XWPFTableCell cell,XWPFTable table,string fillContent,
        StyleModel style,ParagraphAlignment alignment,bool styleBackAlsoCellColor)
    {
        // Builds a standalone paragraph with its own text-alignment element, then places it in the
        // cell with SetParagraph.
        CT_P newParaP = new CT_P();
        newParaP.AddNewPPr().AddNewTextAlignment();
        XWPFParagraph paragraph = new XWPFParagraph(newParaP, table.Body);
        paragraph.Alignment = alignment;
        var paraRun = paragraph.CreateRun();
        // A null text leaves the run empty but still styled.
        if(fillContent!=null)
            paraRun.SetText(fillContent);
        paraRun.SetXwpfRunByStyle(style);
        cell.SetParagraph(paragraph);
        // Cell shading repeats the colour the run already gets from SetXwpfRunByStyle, so the
        // whole cell is filled, not just behind the text.
        if (styleBackAlsoCellColor
            && style.BackColor.HasValue)
        {
            cell.SetColor(style.BackColor.Value.Convert2ColorStr());
        }
        return paragraph;
    }
    #endregion
    #region 一些工具方法
    /// <summary>
    /// 计算文本size
    /// </summary>
    /// <param name="fontname"></param>
    /// <param name="fontsize"></param>
    /// <returns></returns>
    private static int Indentation(string fontname, int fontsize, int fontnum, FontStyle fontstyle)
    {
        // Converts the width of fontnum copies of one measured character into twips.
        if (_g == null)
            return fontnum == 0 ? 0 : 600;
        // Changes the unit on the shared Graphics that the caller passed to Init.
        _g.PageUnit = GraphicsUnit.Point;
        // The measured width is cast to int before multiplying: 12.3 points at fontnum 2 gives 12
        // × 2 × 20 = 480 twips.
        using (var font = new Font(fontname, fontsize * 0.75f, fontstyle))
            return (int)_g.MeasureString("字", font).Width * fontnum * 20;
    }

    /// <summary>
    /// Writes every run property on each call: unset fields become not bold, not italic,
    /// simpleTextFontSize and black.
    /// </summary>
    private static void SetXwpfRunByStyle(this XWPFRun run,StyleModel style) {
        run.IsBold = style.IsBold ?? false;
        run.IsItalic = style.IsItalic ?? false;
        run.SetFontFamily(style.FontName, FontCharRange.None);
        run.FontSize = style.FontSize ?? simpleTextFontSize;
        run.SetColor((style.FontColor ?? Color.Black).Convert2ColorStr());
        // Run shading is added only when BackColor is set; otherwise the run has no background.
        if (style.BackColor.HasValue)
        {
            var rPr = run.GetCTR().AddNewRPr();
            rPr.shd = new CT_Shd();
            rPr.shd.fill = style.BackColor.Value.Convert2ColorStr();
        }
    }

    /// <summary>
    /// 单元格格式转换
    /// </summary>
    /// <param name="cell"></param>
    private static void FormatCell(this XWPFTableCell cell,ulong width=0,int perW=0)
    {
        // Centers the cell's first paragraph, which must already exist.
        cell.GetCTTc().GetPList()[0].AddNewPPr().AddNewJc().val = ST_Jc.center;
    }

    private static void setFixedWidth(this XWPFTableCell cell, long width)
    {
        // Sets the cell width in dxa units, that is twentieths of a point.
        CT_TcPr tcpr1 = cell.GetCTTc().AddNewTcPr();
        CT_TblWidth w1 = tcpr1.AddNewTcW();
        w1.type = ST_TblWidth.dxa;
        w1.w = NPOI.Util.BigInteger.ValueOf(width).ToString();
    }
    #endregion

    /// <summary>
    /// docx没有pictureType
    /// </summary>
    /// <param name="format"></param>
    private static int ImageFormat2PictureType(System.Drawing.Imaging.ImageFormat format)
    {
        // Unmatched formats, and also Icon, fall back to BMP.
        int result= (int)NPOI.XWPF.UserModel.PictureType.BMP;
        if (format == System.Drawing.Imaging.ImageFormat.Bmp)
        {
            result = (int)NPOI.XWPF.UserModel.PictureType.BMP;
        }
        else if (format == System.Drawing.Imaging.ImageFormat.Jpeg)
        {
            result = (int)NPOI.XWPF.UserModel.PictureType.JPEG;
        }
        else if (format == System.Drawing.Imaging.ImageFormat.Png)
        {
            result = (int)NPOI.XWPF.UserModel.PictureType.PNG;
        }
        else if (format == System.Drawing.Imaging.ImageFormat.Icon)
        {
            result = (int)NPOI.XWPF.UserModel.PictureType.BMP;
        }
        else if (format == System.Drawing.Imaging.ImageFormat.Emf) {
            result = (int)NPOI.XWPF.UserModel.PictureType.EMF;
        }
        else if (format == System.Drawing.Imaging.ImageFormat.Gif)
        {
            result = (int)NPOI.XWPF.UserModel.PictureType.GIF;
        }
        // The int returned here is used as AddPicture's picture type.
        return result;
    }
    #endregion

    #region 样式设置
    /// <summary>
    /// 给标题设置样式
    /// </summary>
    /// <param name="headingStyle"></param>
    /// <param name="fontstyle"></param>
    /// <param name="styleName"></param>
    /// <returns></returns>
    /// <remarks>
    /// 订阅号会议纪要Version1.7.docx'就具有"标题1，标题2...标题6"一系列标题段落样式
    /// 创建word文档，要先拿到XWPFStyles对象，通过XWPFStyles.addStyle(style);
    /// 把“word/styles.xml”文件中所需要的段落样式补充进来，最后使用
    /// createParagraph().setStyle(styleId) 方法把段落样式一起应用到对应段落上。
    /// </remarks>
    private static void AddCustomHeadingStyle(XWPFStyles styles, string strStyleId, int
                              headingLevel, int pointSize, string hexColor)
    {
        //定义段落样式
        CT_Style ctStyle = new CT_Style();
        // The style id and display name are both the level string, such as "3", which is the value
        // InsertHeading assigns through para.Style.
        ctStyle.styleId = strStyleId;

        CT_String styleName = new CT_String();
        styleName.val = strStyleId;
        ctStyle.name = styleName;

        // One number object serves as both the outline level and the UI priority, so level 3 also
        // gets priority 3.
        CT_DecimalNumber indentNumber = new CT_DecimalNumber();
        indentNumber.val = headingLevel.ToString();

        //不再隐藏
        ctStyle.unhideWhenUsed = new CT_OnOff();
        //在快速样式中显示
        ctStyle.qFormat = new CT_OnOff();

        //样式
        CT_PPr ppr = new CT_PPr();
        // The outline level in the paragraph properties makes paragraphs using this style headings
        // in navigation and outline views.
        ppr.outlineLvl = indentNumber;
        ctStyle.pPr = ppr;

        //使用该样式的 UI 优先级
        ctStyle.uiPriority = indentNumber;

        XWPFStyle style = new XWPFStyle(ctStyle);

        //段落字体
        CT_HpsMeasure size = new CT_HpsMeasure();
        // sz is measured in half-points, so the point size is doubled.
        size.val = (ulong)(pointSize * 2);
        CT_HpsMeasure sizeCs = new CT_HpsMeasure();
        // The complex-script size stays at 24 half-points, whatever pointSize is.
        sizeCs.val = 24;
        CT_Fonts fonts = new CT_Fonts();
        // Only the ASCII font slot is set; the other script slots are left unset.
        fonts.ascii = "Loma";
        CT_RPr rpr = new CT_RPr();
        rpr.rFonts = fonts;
        rpr.sz = size;
        rpr.szCs = sizeCs;
        CT_Color color = new CT_Color();
        color.val = hexColor;
        rpr.color = color;
        //设置XWPFStyle 中的字体
        CT_Style temp = style.GetCTStyle();
        temp.rPr = rpr;
        //设置为段落样式
        style.StyleType = ST_StyleType.paragraph;

        //添加到文档中
        styles.AddStyle(style);
    }
    #endregion
}
