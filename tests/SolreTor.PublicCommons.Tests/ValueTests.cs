/*
 * Pins down the string and object conversion extensions by checking exact results. Most of them
 * fall back to a default or null instead of throwing. The cases cover text to scalar, enum, date
 * and array values, dispatch through CustomTypeEnum, object to text, tab-separated text to
 * DataTable, and summary rows and sums over DataTable data. Each assertion is one case: blank
 * input, overflow, out-of-range dates, full-width separators, unknown keys or an unsupported type.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using SolreTor.PublicCommons.ExtensionsToValue;
using Xunit;

namespace SolreTor.PublicCommons.Tests;

using CustomTypeEnum = SolreTor.PublicCommons.Extensions.CustomTypeEnum;

public class ValueTests
{
    /// <summary>
    /// Gives ToStringEx, ToCsvEx and the JSON checks a plain object with one property, so the
    /// expected output is exactly {"X":3}.
    /// </summary>
    public class Point
    {
        public int X { get; set; }
    }

    [Fact]
    public void Text_ToTypedValues_WithDefaultsAndBlanks()
    {
        // Surrounding spaces are trimmed before parsing. Unparsable text returns the supplied
        // default. Blank text returns 0 rather than the default unless the second argument is
        // false. Then " " with (5, false) gives 5.
        Assert.Equal(42, " 42 ".ToInt());
        Assert.Equal(5, "x".ToInt(5));
        Assert.Equal(0, "  ".ToInt(5));
        Assert.Equal(5, "  ".ToInt(5, false));
        Assert.True("TRUE".ToBoolean());
        Assert.True("1".ToBoolean());
        // Only "true" in any case and "1" count as true. "yes" is false.
        Assert.False("yes".ToBoolean());
        Assert.Equal(1000m, "1E3".ToDecimal());
        Assert.Equal(2.5f, "2.5".ToFloat());
        Assert.Equal(-7L, "-7".ToLong());
        Assert.Equal((ushort)7, "7".ToUShort());
        // 70000 is above short.MaxValue (32767), so the conversion fails and yields 0 instead of
        // wrapping or throwing.
        Assert.Equal(0, "70000".ToShort());
        Assert.Null(((string)null).ToIntNullable());
        // Null stays null, but blank text becomes 0, not null.
        Assert.Equal(0, "  ".ToIntNullable());
        Assert.Equal(3, "3".ToIntNullable());
        Assert.Equal(DayOfWeek.Friday, "5".ToTypeValue(DayOfWeek.Monday, DayOfWeek.Sunday, true));
        Assert.Equal(DayOfWeek.Friday, "Friday".ToTypeValue(DayOfWeek.Monday, DayOfWeek.Sunday, true));
        // An enum target accepts either the number or the name. A target type with no conversion,
        // here object, throws NotSupportedException instead of returning the default.
        Assert.Throws<NotSupportedException>(() => "1".ToTypeValue(new object(), null, true));
    }

    [Fact]
    public void Text_ToDateTime_ByLayoutsRangeAndExactFormat()
    {
        // Compact digit strings parse by length: 14 digits as yyyyMMddHHmmss and 8 as yyyyMMdd.
        // Unpadded month and day with a time also parse.
        Assert.Equal(new DateTime(2020, 5, 10, 8, 8, 8), "20200510080808".ToDateTime());
        Assert.Equal(new DateTime(2018, 8, 1), "20180801".ToDateTime());
        Assert.Equal(new DateTime(2021, 3, 4, 5, 6, 0), "2021-3-4 05:06".ToDateTime());
        // Dates before 1900 or in 9998 and later come back as DateTime.MinValue, even though they
        // are valid DateTime values.
        Assert.Equal(DateTime.MinValue, "1899-12-31".ToDateTime());
        Assert.Equal(DateTime.MinValue, "9998-12-31 08:00:00".ToDateTime());
        Assert.Equal(new DateTime(2000, 1, 1), "nonsense".ToDateTime(new DateTime(2000, 1, 1)));
        Assert.Equal(new DateTime(2024, 2, 1), "01/02/2024".ToDateTime(format: "dd/MM/yyyy"));
        // A text that fails the exact format still parses through the general layouts. Only wholly
        // unparsable text falls back to the default.
        Assert.Equal(new DateTime(2024, 2, 1), "2024-02-01".ToDateTime(format: "dd/MM/yyyy"));
        Assert.Equal(new DateTime(2000, 1, 1), "nonsense".ToDateTime(new DateTime(2000, 1, 1), "dd/MM/yyyy"));
    }

    [Fact]
    public void Text_ToTypedArrays_WithFullWidthSeparators()
    {
        // The full-width comma splits like ','. A whitespace-only element is kept in string
        // arrays, while empty or non-numeric parts are dropped from typed arrays: "1,x,,3" gives
        // [1, 3].
        Assert.Equal(new[] { "a", " ", "b" }, "a， ,b".ToStrArray());
        Assert.Equal(new[] { 1, 3 }, "1,x,,3".ToIntArray());
        // A full-width semicolon in the text matches the ';' separator argument.
        Assert.Equal(new[] { 1L, 2L }, "1；2".ToLongArray(';'));
        Assert.Equal(new[] { 1.5f }, "1.5".ToFloatArray());
        Assert.Equal(new[] { 0.5, 2 }, "0.5，2".ToDoubleArray());
        Assert.Equal(new[] { 1.25m }, "1.25".ToDecimalArray());
        Assert.Equal(new[] { true, false }, "1,false".ToBooleanArray());
        // An array left with no valid element, or blank input, gives null rather than an empty
        // array.
        Assert.Null("x,y".ToIntArray());
        Assert.Null(" ".ToStrArray());
    }

    [Fact]
    public void Text_ToValueByCustomType_AndToEnum()
    {
        Assert.Equal(12, "12".ToValue(CustomTypeEnum.Int));
        Assert.Equal(new[] { 1, 2 }, "1,2".ToValue(CustomTypeEnum.IntArray));
        Assert.Equal(DayOfWeek.Tuesday, "Tuesday".ToValue(CustomTypeEnum.Enums, typeof(DayOfWeek)));
        // In EnumsArray an element that is not a member of the enum becomes null in place, so
        // positions are kept: "1,nope" gives [Monday, null].
        Assert.Equal(new object[] { DayOfWeek.Monday, null }, ((IEnumerable<object>)"1,nope".ToValue(CustomTypeEnum.EnumsArray, typeof(DayOfWeek))).ToArray());
        Assert.Null(((string)null).ToValue(CustomTypeEnum.IntNullable));
        Assert.Throws<NotSupportedException>(() => "x".ToValue(CustomTypeEnum.Object));
        // A number is cast to the enum even when no member has that value. An unknown name gives
        // null, and with no enum type the result is null.
        Assert.Equal((DayOfWeek)42, "42".ToEnum(typeof(DayOfWeek)));
        Assert.Null("Nope".ToEnum(typeof(DayOfWeek)));
        Assert.Null("Monday".ToEnum());
        Assert.Equal(CustomTypeEnum.DecimalNullable, typeof(decimal?).ToCustomTypeEnum());
    }

    [Fact]
    public void Objects_ToText()
    {
        // A collection joins with ',', other objects become JSON, and null becomes an empty
        // string.
        Assert.Equal("1,2", new List<int> { 1, 2 }.ToStringEx());
        Assert.Equal("{\"X\":3}", new Point { X = 3 }.ToStringEx());
        Assert.Equal("", ((object)null).ToStringEx());
        // ToCsvEx wraps collections and objects in 【】, with 、 between items, and returns a plain
        // string unchanged.
        Assert.Equal("【1、2】", new[] { 1, 2 }.ToCsvEx());
        Assert.Equal("【{\"X\":3}】", new Point { X = 3 }.ToCsvEx());
        Assert.Equal("x", "x".ToCsvEx());
        // DateTime values in ToJson output use the "yyyy-MM-dd HH:mm:ss" layout.
        Assert.Equal("{\"When\":\"2024-01-02 03:04:05\"}", new { When = new DateTime(2024, 1, 2, 3, 4, 5) }.ToJson());
    }

    [Fact]
    public void TabText_ToDataTable_AndNames_ToEmptyTable()
    {
        // Rows split on CRLF and cells on tabs. The empty line and the whitespace-only " \t " line
        // are dropped, leaving rows "a b" and "c". Columns get generated names 列1, 列2, and a
        // missing cell is DBNull.
        var table = "a\tb\r\n\r\nc\r\n \t ".ToDataTable();
        Assert.Equal(new[] { "列1", "列2" }, table.Columns.Cast<DataColumn>().Select(c => c.ColumnName));
        Assert.Equal(2, table.Rows.Count);
        Assert.Equal(new object[] { "c", DBNull.Value }, table.Rows[1].ItemArray);
        Assert.Null(" ".ToDataTable());

        // Builds an empty table with one string column per name. A repeated name throws the
        // DataColumnCollection's DuplicateNameException.
        var clone = new[] { "Id", "Name" }.ToDataTableClone();
        Assert.Equal(0, clone.Rows.Count);
        Assert.All(clone.Columns.Cast<DataColumn>(), c => Assert.Equal(typeof(string), c.DataType));
        Assert.Throws<DuplicateNameException>(() => new[] { "a", "a" }.ToDataTableClone());
    }

    /// <summary>
    /// The Qty caption lets the summary address that column by caption. The third row's null Qty
    /// checks that sums skip nulls.
    /// </summary>
    private static DataTable Sales()
    {
        var table = new DataTable();
        table.Columns.Add("Name", typeof(string));
        table.Columns.Add("Qty", typeof(int)).Caption = "数量";
        table.Columns.Add("Price", typeof(decimal));
        table.Rows.Add("a", 2, 1.5m);
        table.Rows.Add("b", 3, 2.5m);
        table.Rows.Add("a", null, 1.5m);
        return table;
    }

    [Fact]
    public void SummaryRow_ByNameOrIndex()
    {
        var byName = Sales().ToAddSummaryRow(new Dictionary<string, DataSumFuncEnum>
        {
            ["Name"] = DataSumFuncEnum.Caption,
            ["数量"] = DataSumFuncEnum.Sum,
            ["Price"] = DataSumFuncEnum.DistinctCount,
        });
        // Name takes the fixed caption label, Qty is 2+3 with the null skipped = 5, and Price
        // counts the distinct values 1.5, 2.5 and 1.5 = 2.
        Assert.Equal(new object[] { "总计", 5, 2m }, byName.Rows[3].ItemArray);

        var byIndex = Sales().ToAddSummaryRow(new Dictionary<string, DataSumFuncEnum>
        {
            ["0"] = DataSumFuncEnum.DistinctCount,
            ["1"] = DataSumFuncEnum.Count,
            ["2"] = DataSumFuncEnum.Sum,
        }, isIndexValue: true);
        // Keys are column indexes. Column 0 counts distinct a, b, a = 2, stored as "2" because the
        // column is string. Count counts all 3 rows, including the null Qty. Sum adds 1.5+2.5+1.5
        // = 5.5.
        Assert.Equal(new object[] { "2", 3, 5.5m }, byIndex.Rows[3].ItemArray);

        // No column matches the key, so no summary row is added and the count stays 3. A
        // non-numeric key in index mode throws ArgumentException.
        Assert.Equal(3, Sales().ToAddSummaryRow(new Dictionary<string, DataSumFuncEnum> { ["Nope"] = DataSumFuncEnum.Sum }).Rows.Count);
        Assert.Throws<ArgumentException>(() => Sales().ToAddSummaryRow(new Dictionary<string, DataSumFuncEnum> { ["x"] = DataSumFuncEnum.Sum }, isIndexValue: true));
    }

    [Fact]
    public void Sum_AndCopyIfNull()
    {
        // "bool" counts true values ("1", "true") = 2, "long" skips DBNull (3+4 = 7), and an
        // unsupported kind gives string.Empty.
        Assert.Equal(2, new object[] { "1", "true", "no" }.Sum("bool"));
        Assert.Equal(7L, new object[] { "3", DBNull.Value, 4L }.Sum("long"));
        Assert.Equal(5UL, new object[] { "2", "3" }.Sum("ulong"));
        Assert.Equal(string.Empty, new object[] { "2" }.Sum("datetime"));

        var row = Sales().Rows[2];
        row.Table.Columns.Add("Note", typeof(string));
        // Copies only while the target cell is null. After Note holds "a", changing Name to "z"
        // leaves Note as "a".
        row.CopyIfNull("Name", "Note");
        Assert.Equal("a", row["Note"]);
        row["Name"] = "z";
        row.CopyIfNull("Name", "Note");
        Assert.Equal("a", row["Note"]);
    }
}
