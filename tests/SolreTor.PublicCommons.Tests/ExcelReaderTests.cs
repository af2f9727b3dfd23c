/*
 * Checks NpoiExcelReader against small workbooks written on the fly with NPOI, in both xlsx and
 * xls form. Every xlsx file gets the same merged caption layout from Write. The tests read
 * captions from one or two caption rows and give blank captions generated [列COLn] names. They also
 * check how merged data cells are filled and how the sheet helpers locate merged regions.
 */
using System.Data;
using System.IO;
using System.Linq;
using NPOI.HSSF.UserModel;
using NPOI.SS.UserModel;
using NPOI.SS.Util;
using NPOI.XSSF.UserModel;
using SolreTor.PublicCommons.OfficeUnit;
using Xunit;

namespace SolreTor.PublicCommons.Tests;

public class ExcelReaderTests
{
    /// <summary>
    /// The sheet was just created and has no merges yet, so every .xlsx file gets the three regions
    /// below and no .xls file gets any.
    /// </summary>
    private static string Write(IWorkbook workbook, string name, params string[][] rows)
    {
        var sheet = workbook.CreateSheet("S");
        for (int r = 0; r < rows.Length; r++)
        {
            // A null row is never created and a null cell is never created, unlike an empty
            // string, which writes an empty cell; the caption tests use this to cover missing rows
            // and cells.
            if (rows[r] == null) continue;
            var row = sheet.CreateRow(r);
            for (int c = 0; c < rows[r].Length; c++)
                if (rows[r][c] != null) row.CreateCell(c).SetCellValue(rows[r][c]);
        }
        var path = Path.Combine(TestFiles.NewDir(), name);
        if (sheet.NumMergedRegions == 0 && name.EndsWith(".xlsx"))
        {
            // CellRangeAddress takes first row, last row, first column and last column, so these
            // are A1:B1, C1:C2 and A4:A5.
            sheet.AddMergedRegion(new CellRangeAddress(0, 0, 0, 1));
            sheet.AddMergedRegion(new CellRangeAddress(0, 1, 2, 2));
            sheet.AddMergedRegion(new CellRangeAddress(3, 4, 0, 0));
        }
        using (var stream = File.Create(path))
            workbook.Write(stream);
        return path;
    }

    private static string[][] Rows(DataTable table) =>
        table.Rows.Cast<DataRow>().Select(r => r.ItemArray.Select(v => v.ToString()).ToArray()).ToArray();

    [Fact]
    public void Xlsx_MergedCaptionBandAndMergedCellsAreFilled()
    {
        var path = Write(new XSSFWorkbook(), "merged.xlsx",
            new[] { "Info", "", "Score" },
            new[] { "Name", "Age", "" },
            new[] { "Ann", "30", "90" },
            new[] { "Bob", "40", "80" },
            new[] { "", "41", "81" });
        var reader = new NpoiExcelReader(path);

        // Rows 0 and 1 form the caption band. The merged top caption is prefixed to each caption
        // below it, giving InfoName, and the tall C1:C2 gives Score once. The blank A5 is filled
        // with Bob from the merged A4:A5.
        var table = reader.GetDataTable("S", out var caption2Colname, 0, 1);

        Assert.Equal(new[] { "S" }, reader.Sheets);
        Assert.Equal(new[] { "InfoName", "InfoAge", "Score" }, table.Columns.Cast<DataColumn>().Select(c => c.Caption));
        // Captions map to generated column names, so Score's column is [列COL3].
        Assert.Equal("[列COL3]", caption2Colname["Score"]);
        Assert.Equal(new[] { new[] { "Ann", "30", "90" }, new[] { "Bob", "40", "80" }, new[] { "Bob", "41", "81" } }, Rows(table));

        // With filling off, the merged data cell keeps its own empty text.
        var unfilled = reader.GetDataTable("S", out _, 0, 1, isMergeRangeAutoFill: false);
        Assert.Equal("", unfilled.Rows[2][0]);
        // A one-row band takes captions from row 0 only, spreading Info over both merged columns,
        // and row 1 becomes the first data row.
        var oneRowBand = reader.GetDataTable("S", out _, 0, 0);
        Assert.Equal(new[] { "Info", "Info", "Score" }, oneRowBand.Columns.Cast<DataColumn>().Select(c => c.Caption));
        Assert.Equal(new[] { "Name", "Age", "Score" }, Rows(oneRowBand)[0]);
    }

    [Fact]
    public void Xls_WithoutCaptionRow_GetsGeneratedNames()
    {
        var path = Write(new HSSFWorkbook(), "plain.XLS",
            new[] { "a", "b" },
            new[] { "c", "d" });

        // The upper-case .XLS name checks extension matching. With a null sheet name the file's
        // only sheet S is read, and with merged captions off and no caption row given, every row
        // is data and columns get [列COLn] names.
        var table = new NpoiExcelReader(path).GetDataTable(null, out var caption2Colname, isMergeRangeCaption: false);

        Assert.Equal(new[] { "[列COL1]", "[列COL2]" }, table.Columns.Cast<DataColumn>().Select(c => c.ColumnName));
        Assert.Equal(new[] { new[] { "a", "b" }, new[] { "c", "d" } }, Rows(table));
        Assert.Equal(2, caption2Colname.Count);
    }

    [Fact]
    public void Captions_WithMissingCellsAndRows()
    {
        // In gaps.xlsx the merged band A1:B1 is empty, so column 1 takes Name from row 2, and
        // column 2, blank in both rows, gets a generated name like the absent cell in gaps.xls.
        var gaps = new NpoiExcelReader(Write(new HSSFWorkbook(), "gaps.xls", new[] { "Name", null, "Score" }, null, new[] { "Ann", "x", "90" }));
        var merged = Write(new XSSFWorkbook(), "gaps.xlsx", new[] { null, "", "Score" }, new[] { "Name", null, "" }, new[] { "Ann", "30", "90" });

        var captions = new[]
        {
            gaps.GetDataTable(null, out _, 0, 1),
            gaps.GetDataTable(null, out _, 0, isMergeRangeCaption: false),
            new NpoiExcelReader(merged).GetDataTable(null, out _, 0, 1),
        }.Select(t => t.Columns.Cast<DataColumn>().Select(c => c.Caption));

        Assert.All(captions, c => Assert.Equal(new[] { "Name", "[列COL2]", "Score" }, c));
        // With no top row, A1:B1 holds nothing, so Name and Age come from row 2, while C1:C2 is
        // blank throughout and the third column gets a generated name.
        var noTopRow = Write(new XSSFWorkbook(), "notop.xlsx", null, new[] { "Name", "Age", "" }, new[] { "Ann", "30", "90" });
        Assert.Equal(new[] { "Name", "Age", "[列COL3]" }, new NpoiExcelReader(noTopRow).GetDataTable(null, out _, 0, 1).Columns.Cast<DataColumn>().Select(c => c.Caption));
    }

    [Fact]
    public void WithoutMergedCaptions_AWiderLastRowKeepsItsCells()
    {
        // The last row has a third cell beyond the two captioned columns; the table still keeps
        // it.
        var path = Write(new HSSFWorkbook(), "wide.xls",
            new[] { "k", "v" },
            new[] { "a", "1" },
            new[] { "Total", "1", "note" });

        var table = new NpoiExcelReader(path).GetDataTable(null, out _, isMergeRangeCaption: false);

        Assert.Equal(new[] { "Total", "1", "note" }, Rows(table).Last());
    }

    [Fact]
    public void MergeHelpers_FindRegionsInARectangle()
    {
        var path = Write(new XSSFWorkbook(), "helpers.xlsx", new[] { "Info", "", "Score" }, new[] { "Name", "Age", "" });
        var sheet = new NpoiExcelReader(path).Workbook.GetSheetAt(0);

        // Arguments run first row, last row, first column, last column, as in CellRangeAddress;
        // rows 0 to 1 over columns 0 to 2 split into the strips A1:B1 and C1:C2.
        var strips = sheet.GetSplitSingleFullRowOrColumnRange(0, 1, 0, 2);
        Assert.Equal(new[] { (0, 1), (2, 2) }, strips.Select(s => (s.FromCol, s.ToCol)));
        Assert.True(sheet.IsFullMergeCell(0, 1, 2, 2, out _));
        // B1 alone is only part of A1:B1, and that region comes back through the out parameter.
        Assert.True(sheet.IsParOfMergeCell(0, 0, 1, 1, out var region));
        Assert.Equal("A1:B1", region.FormatAsString());
        // Reading C1:C2 gives one value, the merged cell's Score, rather than a second blank for
        // C2.
        Assert.Equal(new[] { "Score" }, sheet.GetCellRangeValueArray(0, 1, 2, 2));
    }
}
