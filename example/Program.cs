/*
 * Runs the library end to end in a temp folder. A two-row DataTable is exported to an xlsx sheet
 * and read back with NpoiExcelReader. The same table then goes into a Word document as a heading,
 * a line of text and a table, and NPOI reopens the file to list its paragraphs and table rows.
 * Finally a number parsed from padded text is sent through ToMD5Encrypt and ToMD5Decrypt with the
 * same eight-character key.
 */
using System;
using System.Data;
using System.IO;
using System.Linq;
using NPOI.XWPF.UserModel;
using SolreTor.PublicCommons.CryptoUnit;
using SolreTor.PublicCommons.ExtensionsToValue;
using SolreTor.PublicCommons.OfficeUnit;

// 示例:导出 Excel 再读回、生成 Word 文档、字符串转换与 DES 加解密
var dir = Path.Combine(Path.GetTempPath(), "SolreTor.PublicCommons.Example");
Directory.CreateDirectory(dir);

var table = new DataTable("Fruit");
table.Columns.Add("Id", typeof(int));
table.Columns.Add("Name", typeof(string));
table.Rows.Add(1, "Apple");
table.Rows.Add(2, "Pear");

var xlsx = Path.Combine(dir, "fruit.xlsx");
var workbook = ExcelUtil.Init();
workbook.ExportByTable("Fruit", table);
Console.WriteLine($"Excel saved: {workbook.Save(xlsx)} -> {xlsx}");
// The out dictionary, which maps captions to generated column names, is discarded here.
var back = new NpoiExcelReader(xlsx).GetDataTable("Fruit", out _, 0);
foreach (DataRow row in back.Rows)
    Console.WriteLine("  read back: " + string.Join(" | ", row.ItemArray));

var docx = Path.Combine(dir, "report.docx");
var document = WordUtil.Init();
document.InsertHeading("水果报表", HeadingEnum.一级标题);
document.InsertText("共 " + table.Rows.Count + " 种水果。");
document.InsertTable(table);
Console.WriteLine($"Word saved: {document.Save(docx)} -> {docx}");
using (var stream = File.OpenRead(docx))
{
    var reopened = new XWPFDocument(stream);
    Console.WriteLine("  paragraphs: " + string.Join(" / ", reopened.Paragraphs.Select(p => p.Text).Where(t => t.Length > 0)));
    Console.WriteLine("  table rows: " + reopened.Tables[0].Rows.Count);
}

// The padded text exercises ToInt on surrounding spaces; if it parses to 42, the text "84" is what
// gets encrypted.
var number = "  42 ".ToInt();
var secret = (number * 2).ToString().ToMD5Encrypt("12345678");
Console.WriteLine($"\"  42 \".ToInt() = {number}; DES of {number * 2}: {secret}; decrypted: {secret.ToMD5Decrypt("12345678")}");
