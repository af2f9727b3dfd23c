/*
 * Builds Word documents with WordUtil, saves them, and checks the result two ways: by reopening
 * with NPOI's XWPFDocument, and by reading the raw XML parts from the .docx zip. The checks cover
 * headers, heading styles, body text, tables, page breaks, and inline versus wrap-text pictures
 * with their extents, plus heading font settings and first-line indents.
 */
using System.Data;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.IO.Compression;
using System.Linq;
using NPOI.XWPF.UserModel;
using SolreTor.PublicCommons.OfficeUnit;
using Xunit;

namespace SolreTor.PublicCommons.Tests;

public class WordTests
{
    /// <summary>
    /// The MemoryStream is not disposed, because GDI+ needs the stream from Image.FromStream to
    /// stay open for the image's lifetime.
    /// </summary>
    private static Image Picture()
    {
        var stream = new MemoryStream();
        using (var bitmap = new Bitmap(40, 20))
            bitmap.Save(stream, ImageFormat.Png);
        return Image.FromStream(stream);
    }

    /// <summary>
    /// Reads one package part as raw XML, for markup that the NPOI object model does not expose
    /// directly.
    /// </summary>
    private static string PartXml(string path, string part)
    {
        using (var zip = ZipFile.OpenRead(path))
        using (var reader = new StreamReader(zip.GetEntry(part).Open()))
            return reader.ReadToEnd();
    }

    [Fact]
    public void Report_WithHeadingsTextTablesAndPictures()
    {
        var table = new DataTable();
        table.Columns.Add("Name");
        table.Columns.Add("Qty", typeof(int));
        table.Rows.Add("pen", 2);
        table.Rows.Add("ink", 5);
        var path = Path.Combine(TestFiles.NewDir(), "report.docx");

        var document = WordUtil.Init();
        document.InsertFooterHeader("页眉");
        document.CreateTableOfContext();
        document.InsertHeading("第一章", HeadingEnum.一级标题);
        document.InsertText("正文内容");
        document.InsertTextOnNewLine("新的一段");
        // The column-width map applies to the Name column only. The table width checked later is
        // 4990.
        document.InsertTable(table, name2col: new System.Collections.Generic.Dictionary<string, int?> { ["Name"] = 1000 });
        document.InsertTransTable(table);
        document.PageCreate();
        // A null image returns false instead of throwing, while both valid insertions return true.
        Assert.True(document.InsertImage(Picture(), ImageFormat.Png));
        Assert.True(document.InsertImage(Picture(), ImageFormat.Png, ImagePostionEnum.WrapText, 0.5));
        Assert.False(document.InsertImage((Image)null, ImageFormat.Png));
        Assert.True(document.Save(path));

        XWPFDocument reopened;
        using (var stream = File.OpenRead(path))
            reopened = new XWPFDocument(stream);
        var texts = reopened.Paragraphs.Select(p => p.Text).ToList();
        Assert.Contains("第一章", texts);
        // A 一级标题 heading is saved with paragraph style "1".
        Assert.Equal("1", reopened.Paragraphs.First(p => p.Text == "第一章").Style);
        Assert.Contains("正文内容", texts);
        Assert.Contains("新的一段", texts);
        // InsertFooterHeader produces two header parts, and header1.xml holds the text.
        Assert.Equal(2, reopened.HeaderList.Count);
        Assert.Contains("页眉</w:t>", PartXml(path, "word/header1.xml"));
        Assert.Equal(2, reopened.Tables.Count);
        Assert.Equal(4990, reopened.Tables[0].Width);
        // The header row of the first table is bold, and its data rows hold the cell values.
        Assert.True(reopened.Tables[0].Rows[0].GetCell(1).Paragraphs[0].Runs[0].IsBold);
        Assert.Contains("pen", reopened.Tables[0].Rows[1].GetTableCells().Select(c => c.GetText()));
        // Two identical bitmaps were inserted, yet one picture part is stored. It is checked as
        // PNG by its first four signature bytes.
        var picture = Assert.Single(reopened.AllPictures);
        Assert.Equal(PictureType.PNG, (PictureType)picture.GetPictureType());
        Assert.Equal(new byte[] { 0x89, (byte)'P', (byte)'N', (byte)'G' }, picture.Data.Take(4));

        var xml = PartXml(path, "word/document.xml");
        // One picture is inline and the other is an anchor with square wrapping. Both extents keep
        // the 40×20 bitmap's 2:1 ratio.
        Assert.Contains("<w:br w:type=\"page\"", xml);
        Assert.Single(System.Text.RegularExpressions.Regex.Matches(xml, "<wp:inline"));
        Assert.Contains("<wp:anchor", xml);
        Assert.Contains("<wp:wrapSquare", xml);
        Assert.Contains("<wp:extent cx=\"254000\" cy=\"127000\"", xml);
        Assert.Contains("<wp:extent cx=\"508000\" cy=\"254000\"", xml);
    }

    [Fact]
    public void WrapTextPicture_AnchorStartsWithSimplePosAndHasARelativeHeight()
    {
        var path = Path.Combine(TestFiles.NewDir(), "wrap.docx");
        var document = WordUtil.Init();
        document.InsertImage(Picture(), ImageFormat.Png, ImagePostionEnum.WrapText, 0.5);

        Assert.True(document.Save(path));

        // The anchor must carry a numeric relativeHeight, and its first child must be simplePos at
        // 0,0. The file must still reopen with exactly one picture.
        Assert.Matches("<wp:anchor [^>]*relativeHeight=\"\\d+\"[^>]*><wp:simplePos x=\"0\" y=\"0\"/>", PartXml(path, "word/document.xml"));
        using (var stream = File.OpenRead(path))
            Assert.Single(new XWPFDocument(stream).AllPictures);
    }

    [Fact]
    public void Heading_大标题_IsWrittenWithItsOwnStyle()
    {
        var document = WordUtil.Init();

        Assert.True(document.InsertHeading("总览", HeadingEnum.大标题));

        var run = document.Paragraphs[0].Runs[0];
        // 大标题 is written as direct run formatting, 24 pt and bold, not through a paragraph style.
        Assert.Equal(("总览", 24.0, true), (run.Text, run.FontSize, run.IsBold));
    }

    [Fact]
    public void Headings_WithoutGraphics_GetNoFirstLineIndent()
    {
        var document = WordUtil.Init();

        document.InsertHeading("概述", HeadingEnum.一级标题);
        document.InsertTextOnNewLine("正文");

        // Math.Max folds negative values to 0, so only a positive first-line indent counts. Only
        // the paragraph from InsertTextOnNewLine gets 600.
        Assert.Equal(new[] { 0, 0, 600 }, document.Paragraphs.Select(p => System.Math.Max(p.IndentationFirstLine, 0)));
    }
}
