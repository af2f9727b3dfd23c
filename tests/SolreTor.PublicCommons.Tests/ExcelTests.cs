/*
 * Exercises the ClosedXML-backed export layer through three entry points. ExcelUtil.Init with
 * ExportByTable writes a DataTable to a sheet under an ExportByTableConfig. write2File does the
 * same straight to a file. ClosedXmlWorkbookDto and its sheets offer lower-level editing. Most
 * tests check the sheet through the library's own readers such as IsMatchCellStyle and GetComment,
 * then save it and reopen the file with ClosedXML to see what actually landed in the xlsx. Indexes
 * passed to the library are zero-based while ClosedXML's Row, Column and Cell are one-based, which
 * explains the off-by-one pairs throughout. The last test pins how StyleModel and SheetCellFormat
 * values merge.
 */
using System;
using System.Data;
using System.Drawing;
using System.IO;
using System.Linq;
using ClosedXML.Excel;
using SolreTor.PublicCommons.OfficeUnit;
using SolreTor.PublicCommons.OfficeUnit.UnitV2;
using Xunit;

namespace SolreTor.PublicCommons.Tests;

public class ExcelTests
{
    /// <summary>
    /// Scores are i times 1.5, so Numbers(3) holds 1.5, 3 and 4.5.
    /// </summary>
    private static DataTable Numbers(int count = 3)
    {
        var table = new DataTable("Numbers");
        table.Columns.Add("Id", typeof(int));
        table.Columns.Add("Name", typeof(string));
        table.Columns.Add("Score", typeof(double));
        for (int i = 1; i <= count; i++)
            table.Rows.Add(i, "n" + i, i * 1.5);
        return table;
    }

    /// <summary>
    /// A small filled bitmap gives the picture tests real image data to embed.
    /// </summary>
    private static Bitmap Picture(Color color)
    {
        var bitmap = new Bitmap(20, 10);
        using (var g = Graphics.FromImage(bitmap))
            g.Clear(color);
        return bitmap;
    }

    /// <summary>
    /// Opens the saved file with ClosedXML itself, so checks see what was written rather than the
    /// library's in-memory sheet.
    /// </summary>
    private static IXLWorksheet Reopen(string path, string sheet) => new XLWorkbook(path).Worksheet(sheet);

    [Fact]
    public void ExportByTable_WritesCaptionsDataStylesAndLayout()
    {
        var path = Path.Combine(TestFiles.NewDir(), "report.xlsx");
        var workbook = ExcelUtil.Init();
        // Src indexes count data rows, so SrcRowIndex 0 is sheet row 1 below the captions, and the
        // cell style at data row 1, column 2 lands on sheet cell (2,2). Picture, merge and
        // sparkline ranges are in sheet coordinates: the picture at row 1 is Excel row 2, and the
        // merge (5,0) to (5,2) is A6:C6.
        var sheet = workbook.ExportByTable("Data", Numbers(), new ExportByTableConfig
        {
            SrcColumnInfos = new[] { new SheetColumnInfo { SrcName = "Name", Caption = "名称", ColumnWidth = 30 } },
            RowStyles = new[] { new SheetRowStyle { SrcRowIndex = 0, IsBold = true } },
            CellStyles = new[] { new SheetCellStyle { SrcRowIndex = 1, SrcColIndex = 2, BackColor = Color.Yellow, Contents = new[] { "check", "me" } } },
            ImageInfos = new[] { new SheetImageInfo(Picture(Color.Red), 1, 4, "red") },
            MergeCellInfos = new[] { new SheetCellRangeInfo(5, 0, 5, 2) },
            SparkLinesInfos = new[] { new SheetSparkLinesInfo { PointRnage = new SheetCellRangeInfo(1, 3, 3, 3), DataRange = new SheetCellRangeInfo(1, 0, 3, 2), SparkLinesType = SparkLinesTypeDtoEnum.折线图 } },
            IsFreezeFirstRow = true,
            IsFilterFirstRow = true,
        });

        Assert.True(sheet.IsHasFreezeFirstRow());
        Assert.True(sheet.IsHasFilterFirstRow());
        // The Contents lines are joined with Environment.NewLine into one comment.
        Assert.Equal("check" + Environment.NewLine + "me", sheet.GetComment(2, 2));
        Assert.Null(sheet.GetComment(1, 1));
        Assert.True(sheet.IsMatchCellStyle(1, 0, new StyleModel { IsBold = true }));
        // The caption row gets bold text on #9CC2E5 even though the config sets no caption style.
        Assert.True(sheet.IsMatchCellStyle(0, 0, new StyleModel { IsBold = true, BackColor = ColorTranslator.FromHtml("#9CC2E5") }));
        Assert.True(sheet.IsMatchCellStyle(2, 2, new StyleModel { BackColor = Color.Yellow }));
        // The cell style stays on its own cell; its neighbour (2,1) is not yellow.
        Assert.False(sheet.IsMatchCellStyle(2, 1, new StyleModel { BackColor = Color.Yellow }));
        Assert.True(ExcelUtil.Save(workbook, path));

        var xl = Reopen(path, "Data");
        // Only Name's caption is renamed to 名称 and given width 30; the other columns keep their
        // source names.
        Assert.Equal(new[] { "Id", "名称", "Score" }, xl.Row(1).Cells(1, 3).Select(c => c.GetString()));
        Assert.Equal(new[] { "2", "n2", "3" }, xl.Row(3).Cells(1, 3).Select(c => c.GetString()));
        Assert.Equal(30, xl.Column(2).Width);
        Assert.Single(xl.Pictures);
        Assert.Equal(2, xl.Pictures.First().TopLeftCell.Address.RowNumber);
        Assert.Contains(xl.MergedRanges, r => r.RangeAddress.ToString() == "A6:C6");
        Assert.Single(xl.SparklineGroups);
        // Save reports a missing folder by returning false rather than throwing.
        Assert.False(ExcelUtil.Save(workbook, Path.Combine(TestFiles.NewDir(), "missing", "x.xlsx")));
    }

    [Fact]
    public void ExportByTable_CellStyleRowIndexShiftsOnlyWithCaptionRow()
    {
        var workbook = ExcelUtil.Init();
        // RowIndex 2 and ColumnIndex 2 land on zero-based cell (2,1) with the caption row and on
        // (1,1) without it. The row moves with the caption row, while the column is one less
        // either way.
        var withCaption = workbook.ExportByTable("A", Numbers(), new ExportByTableConfig
        {
            CellStyles = new[] { new SheetCellStyle { RowIndex = 2, ColumnIndex = 2, IsItalic = true } },
        });
        var without = workbook.ExportByTable("B", Numbers(), new ExportByTableConfig
        {
            IsAutoCreateCaptionRow = false,
            CellStyles = new[] { new SheetCellStyle { RowIndex = 2, ColumnIndex = 2, IsItalic = true } },
            RowStyles = new[] { new SheetRowStyle { SrcRowIndex = 2, SrcColName = "Name", IsBold = true } },
        });

        Assert.True(withCaption.IsMatchCellStyle(2, 1, new StyleModel { IsItalic = true }));
        Assert.True(without.IsMatchCellStyle(1, 1, new StyleModel { IsItalic = true }));
        // Without the caption row the first data value, Id 1, sits in A1.
        Assert.Equal("1", ((IXLWorksheet)without.InnerSheet).Cell(1, 1).GetString());
        // SrcRowIndex 2 with SrcColName Name styles only that one cell, (2,1), not the whole row.
        Assert.True(without.IsMatchCellStyle(2, 1, new StyleModel { IsBold = true }));
        Assert.False(without.IsMatchCellStyle(2, 0, new StyleModel { IsBold = true }));
    }

    [Fact]
    public void ExportByTable_LeavesOutAColumnThatIsNotExported()
    {
        var table = Numbers(1);
        // SetOrdinal(1) places Region between Id and Name.
        table.Columns.Add("Region").SetOrdinal(1);
        table.Rows[0]["Region"] = "East";
        var workbook = ExcelUtil.Init();

        // An unexported column is dropped rather than left blank, so later columns shift left:
        // Score and its width land on Excel column 3, and column 4 stays empty.
        var sheet = workbook.ExportByTable("H", table, new ExportByTableConfig
        {
            SrcColumnInfos = new[] { new SheetColumnInfo { SrcName = "Region", IsExport = false }, new SheetColumnInfo { SrcName = "Score", ColumnWidth = 30 } },
        });

        var xl = (IXLWorksheet)sheet.InnerSheet;
        Assert.Equal(new[] { "Id", "Name", "Score", "" }, xl.Row(1).Cells(1, 4).Select(c => c.GetString()));
        Assert.Equal(new[] { "1", "n1", "1.5", "" }, xl.Row(2).Cells(1, 4).Select(c => c.GetString()));
        Assert.Equal(30, xl.Column(3).Width);
    }

    [Fact]
    public void ExportByTable_RowStylesMatchedByValue()
    {
        var workbook = ExcelUtil.Init();

        // A style with SrcColName and SrcColNameInValues picks the rows whose Name is n2 or n4 and
        // bolds only the Name cell there. A style with only SrcRowIndex covers the whole row,
        // Score included.
        var sheet = workbook.ExportByTable("V", Numbers(4), new ExportByTableConfig
        {
            RowStyles = new[]
            {
                new SheetRowStyle { SrcColName = "Name", SrcColNameInValues = new object[] { "n2", "n4" }, IsBold = true },
                new SheetRowStyle { SrcRowIndex = 0, IsItalic = true },
            },
        });

        Assert.Equal(new[] { false, true, false, true }, Enumerable.Range(1, 4).Select(r => sheet.IsMatchCellStyle(r, 1, new StyleModel { IsBold = true })));
        Assert.False(sheet.IsMatchCellStyle(2, 0, new StyleModel { IsBold = true }));
        Assert.True(sheet.IsMatchCellStyle(1, 2, new StyleModel { IsItalic = true }));
    }

    [Fact]
    public void ExportByTable_GroupLabelGoesIntoItsOwnRow()
    {
        var path = Path.Combine(TestFiles.NewDir(), "group.xlsx");
        var workbook = ExcelUtil.Init();
        // SheetGroupInfo(1, 2, "grp") groups zero-based sheet rows 1 and 2, which are Excel rows 2
        // and 3 holding Ids 1 and 2. It writes grp into a new row after them, which pushes Id 3
        // down to Excel row 5.
        workbook.ExportByTable("G", Numbers(), new ExportByTableConfig { GroupInfos = new[] { new SheetGroupInfo(1, 2, "grp") } });
        workbook.Save(path);

        var xl = Reopen(path, "G");
        Assert.Equal(new[] { "Id", "1", "2", "grp", "3" }, Enumerable.Range(1, 5).Select(r => xl.Cell(r, 1).GetString()));
        Assert.Equal(1, xl.Row(2).OutlineLevel);
        Assert.Equal(1, xl.Row(3).OutlineLevel);
    }

    [Fact]
    public void Write2File_ForTableConfigAndDataSet()
    {
        var dir = TestFiles.NewDir();
        // The overloads take a freeze flag, a config, or a DataSet that becomes one sheet per
        // table, each named after its table.
        Assert.True(ExcelUtilForEPPlusExcelUtil.write2File(Path.Combine(dir, "a.xlsx"), Numbers(), isFreezeFirstRow: true));
        Assert.True(ExcelUtilForEPPlusExcelUtil.write2File(Path.Combine(dir, "b.xlsx"), Numbers(), new ExportByTableConfig { IsFilterFirstRow = true }));
        var set = new DataSet();
        set.Tables.Add(Numbers(1));
        var other = Numbers(2);
        other.TableName = "Other";
        set.Tables.Add(other);
        Assert.True(ExcelUtilForEPPlusExcelUtil.write2File(Path.Combine(dir, "c.xlsx"), set));
        // Every overload returns false when the target folder does not exist.
        Assert.False(ExcelUtilForEPPlusExcelUtil.write2File(Path.Combine(dir, "missing", "a.xlsx"), Numbers()));
        Assert.False(ExcelUtilForEPPlusExcelUtil.write2File(Path.Combine(dir, "missing", "b.xlsx"), Numbers(), new ExportByTableConfig()));
        Assert.False(ExcelUtilForEPPlusExcelUtil.write2File(Path.Combine(dir, "missing", "c.xlsx"), set));

        // A frozen first row reads back as SplitRow 1.
        Assert.Equal(1, Reopen(Path.Combine(dir, "a.xlsx"), "Numbers").SheetView.SplitRow);
        Assert.NotNull(Reopen(Path.Combine(dir, "b.xlsx"), "Numbers").AutoFilter.Range);
        var book = new XLWorkbook(Path.Combine(dir, "c.xlsx"));
        Assert.Equal(new[] { "Numbers", "Other" }, book.Worksheets.Select(w => w.Name));
        // Cell(3, 2) is the second data row's Name, below the caption row.
        Assert.Equal("n2", book.Worksheet("Other").Cell(3, 2).GetString());
    }

    [Fact]
    public void Workbook_AddsIndexesRenamesRemovesAndReopensSheets()
    {
        var path = Path.Combine(TestFiles.NewDir(), "book.xlsx");
        var workbook = new ClosedXmlWorkbookDto();
        workbook.AddSheet("one");
        workbook.AddSheet("two").SetDataSource(Numbers(2), true);
        workbook.AddSheet("three");
        // A duplicate sheet name throws InvalidKeyException from the BouncyCastle namespace, and
        // removing an unknown name throws KeyNotFoundException rather than returning false.
        Assert.Throws<Org.BouncyCastle.Security.InvalidKeyException>(() => workbook.AddSheet("one"));
        Assert.Equal("two", workbook.IndexSheet(1).SheetName);

        workbook.RenameSheet("two", "data");
        Assert.True(workbook.RemoveSheet("one"));
        Assert.Throws<System.Collections.Generic.KeyNotFoundException>(() => workbook.RemoveSheet("one"));
        workbook.AddSheet("four");
        // Renaming keeps a sheet's position, removal leaves no gap, and a new sheet goes to the
        // end at index 2.
        Assert.Equal(new[] { "data", "three", "four" }, workbook.SheetNames);
        Assert.Equal("four", workbook.IndexSheet(2).SheetName);
        // An .xls path makes Save throw ArgumentException rather than return false.
        Assert.Throws<ArgumentException>(() => workbook.Save(Path.ChangeExtension(path, ".xls")));
        Assert.True(workbook.Save(path));

        // CreateFrom loads the saved file: names and order survive, and SetDataSource(..., true)
        // wrote a caption row, so n2 sits in Excel row 3.
        var reopened = new ClosedXmlWorkbookDto().CreateFrom(path);
        Assert.Equal(new[] { "data", "three", "four" }, reopened.SheetNames);
        Assert.Equal("n2", ((IXLWorksheet)reopened.IndexSheet("data").InnerSheet).Cell(3, 2).GetString());
    }

    [Fact]
    public void Workbook_SavesUnderABareFileNameInTheCurrentFolder()
    {
        var workbook = new ClosedXmlWorkbookDto();
        workbook.AddSheet("one");
        var name = $"bare-{Guid.NewGuid():N}.xlsx";

        try
        {
            // A bare name with no folder saves into the current directory; the finally deletes it
            // even when an assertion fails.
            Assert.True(workbook.Save(name));
            Assert.Equal("one", new XLWorkbook(name).Worksheets.Single().Name);
        }
        finally { File.Delete(name); }
    }

    [Fact]
    public void Sheet_StylesLayoutPicturesAndComments()
    {
        var path = Path.Combine(TestFiles.NewDir(), "sheet.xlsx");
        var workbook = new ClosedXmlWorkbookDto();
        var sheet = workbook.AddSheet("S");
        sheet.InsertData(0, 0, Numbers(4));
        // Each call returns the sheet, so calls chain. Colours are accepted as #RRGGBB or as R,G,B
        // text, and 0,128,0 paints zero-based row 1. SetRowHeight and SetColumnWidth take the size
        // first, then indexes, so columns 0 to 1 get width 12. SetFreeze(1, 1) freezes through
        // zero-based row and column 1. Group(1, 2, true) outlines zero-based rows 1 and 2, and the
        // 直方图 sparklines read back as the Column type.
        sheet.SetColor(0, 0, "#FF0000")
            .SetBackgroundColor(new SheetCellRangeInfo(1, 0, 1, 2), "0,128,0")
            .SetFont(0, 1, 15, "Arial")
            .SetAlignment(0, 2, AlignmentTypeDtoEnum.Right | AlignmentTypeDtoEnum.Bottom)
            .SetRowHeight(25, 0)
            .SetColumnWidth(12, 0, 1)
            .SetFreeze(1, 1)
            .SetCommit(0, 0, "note", false)
            .AddPicture(Picture(Color.Blue), 5, 5, 20, 10, AnchorTypeDtoEnum.MoveAndResize, PictTypeDtoEnum.PNG)
            .AddSparkLines(new SheetCellRangeInfo(0, 4, 3, 4), new SheetCellRangeInfo(0, 0, 3, 2), SparkLinesTypeDtoEnum.直方图)
            .Group(1, 2, true);

        // ToStyleModel reads a cell's style back into a StyleModel, so SetFont's size and name can
        // be checked without saving.
        var style = sheet.ToStyleModel(0, 1);
        Assert.Equal((15, "Arial"), (style.FontSize, style.FontName));
        Assert.Equal(Color.Red.ToArgb(), sheet.ToStyleModel(0, 0).FontColor.Value.ToArgb());
        Assert.Equal("note", sheet.GetComment(0, 0));
        // DeleteCommit removes the comment, after which GetComment gives null.
        sheet.DeleteCommit(0, 0);
        Assert.Null(sheet.GetComment(0, 0));
        // Freezing two rows and columns does not count as a frozen first row.
        Assert.False(sheet.IsHasFreezeFirstRow());
        workbook.Save(path);

        var xl = Reopen(path, "S");
        Assert.Equal(XLColor.FromArgb(0, 128, 0), xl.Cell(2, 3).Style.Fill.BackgroundColor);
        Assert.Equal(XLAlignmentHorizontalValues.Right, xl.Cell(1, 3).Style.Alignment.Horizontal);
        Assert.Equal(25, xl.Row(1).Height);
        Assert.Equal(12, xl.Column(2).Width);
        // SetFreeze(1, 1) reads back as a split of 2 and 2, one past the zero-based indexes passed
        // in.
        Assert.Equal((2, 2), (xl.SheetView.SplitRow, xl.SheetView.SplitColumn));
        Assert.Single(xl.Pictures);
        Assert.Equal(XLSparklineType.Column, xl.SparklineGroups.First().Type);
        // Group(1, 2) reaches Excel row 3, zero-based row 2.
        Assert.Equal(1, xl.Row(3).OutlineLevel);
    }

    [Fact]
    public void HtmlFontTags_BecomeColouredRichText()
    {
        var sheet = new ClosedXmlWorkbookDto().AddSheet("R");
        sheet.InsertData(0, 0, new[] { "<font color=\"#f00\">ab</font>-<font color=\"#0f0\">cd</font>-<font color=\"#00f\">ef</font>" }, true);

        // UseHtmlFormart2RichText turns each font tag into a coloured rich-text run and strips the
        // tags, so the text reads ab-cd-ef and the ef run is blue from #00f.
        sheet.SetCellStyle(0, 0, new StyleModel { UseHtmlFormart2RichText = true });

        var cell = ((IXLWorksheet)sheet.InnerSheet).Cell(1, 1);
        Assert.Equal("ab-cd-ef", cell.GetString());
        Assert.Equal(XLColor.FromArgb(0, 0, 255), cell.GetRichText().Last(r => r.Text == "ef").FontColor);
    }

    [Fact]
    public void StyleModels_MergeAndCompare()
    {
        var baseStyle = new StyleModel { FontSize = 10, FontName = "Arial", IsBold = true };
        // The argument is laid over a copy of the base. Its set values win, as with FontSize 14,
        // but a blank string like " " does not replace Arial. Values it leaves unset, such as
        // IsBold, keep the base, and its own fields RowIndex and CellFormat come across.
        var merged = baseStyle.CopyMergeFrom<SheetCellStyle>(new SheetCellStyle { FontSize = 14, FontName = " ", RowIndex = 3, CellFormat = new SheetCellFormat { DateTimeFormat = "yyyy" } });
        Assert.Equal((14, "Arial", true, 3, "yyyy"), (merged.FontSize, merged.FontName, merged.IsBold, merged.RowIndex, merged.CellFormat.DateTimeFormat));
        // Format fields the argument left unset stay null.
        Assert.Null(merged.CellFormat.IsHideWhenValueIsZero);

        // Merging into a SheetCellStyle keeps its indexes, contents and format when the argument
        // leaves them unset, and takes only FontSize from it.
        var cell = new SheetCellStyle { RowIndex = 3, ColumnIndex = 2, Contents = new[] { "c" }, CellFormat = new SheetCellFormat { DateTimeFormat = "yyyy-MM" }, IsBold = true }
            .CopyMergeFrom<SheetCellStyle>(new SheetCellStyle { FontSize = 9 });
        Assert.Equal((9, true, 3, 2, "c", "yyyy-MM"), (cell.FontSize, cell.IsBold, cell.RowIndex, cell.ColumnIndex, cell.Contents.Single(), cell.CellFormat.DateTimeFormat));
        var row = new SheetRowStyle { SrcRowIndex = 2, SrcColName = "Name" }.CopyMergeFrom<SheetRowStyle>(new SheetRowStyle { IsBold = true });
        Assert.Equal((2, "Name", true), (row.SrcRowIndex, row.SrcColName, row.IsBold));

        var partial = new StyleModel { IsItalic = true };
        // MergeIfSelfNULL fills, in place, only the properties still null on the target.
        partial.MergeIfSelfNULL(baseStyle);
        Assert.Equal((10, "Arial", true, true), (partial.FontSize, partial.FontName, partial.IsBold, partial.IsItalic));

        // An empty StyleModel counts as equal to black text on white, so those colours act as
        // defaults in the comparison.
        Assert.True(new StyleModel().IsSameModel(new StyleModel { FontColor = Color.Black, BackColor = Color.White }));
        Assert.False(new StyleModel { FontSize = 1 }.IsSameModel(new StyleModel()));

        // The first format wins where it sets a value, so hide-zero true beats false, and later
        // formats fill the gaps, giving HH:mm. The leading true sets IsShortIntLongToString, false
        // leaves it null, and with no formats given DefaultDateTimeFormat is used.
        var format = SheetCellFormat.MergeOrDefault(true, new SheetCellFormat { IsHideWhenValueIsZero = true }, new SheetCellFormat { IsHideWhenValueIsZero = false, DateTimeFormat = "HH:mm" });
        Assert.Equal((true, "HH:mm", true), (format.IsHideWhenValueIsZero, format.DateTimeFormat, format.IsShortIntLongToString));
        Assert.Null(SheetCellFormat.MergeOrDefault(false, new SheetCellFormat()).IsShortIntLongToString);
        Assert.Equal(SheetCellFormat.DefaultDateTimeFormat, SheetCellFormat.MergeOrDefault(false).DateTimeFormat);
    }
}
