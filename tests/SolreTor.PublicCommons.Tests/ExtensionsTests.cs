/*
 * Exercises the PublicCommons extension methods through xUnit facts: sequence checks and set-style
 * combining, grouping by a predicate, dictionary helpers, model-to-DataTable conversion and column
 * shaping, JSON to DataTable, word splitting, string and date formatting, reflection-based type
 * classification and expression-tree row filters. The nested Person, Team and Chain classes are
 * fixtures for the reflection and DataTable helpers. Each fact builds its own inputs, except the
 * DataTable shaping fact, where later steps reuse the same table after earlier steps have changed
 * it, so the order of its steps matters.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Linq.Expressions;
using SolreTor.PublicCommons.Extensions;
using Xunit;

namespace SolreTor.PublicCommons.Tests;

using CustomTypeEnum = SolreTor.PublicCommons.Extensions.CustomTypeEnum;

public class ExtensionsTests
{
    /// <summary>
    /// Has one string, int, bool and string-array property, so ToDataTable and the reflection
    /// helpers each meet one of those kinds.
    /// </summary>
    public class Person
    {
        public string Name { get; set; }
        public int Age { get; set; }
        public bool Vip { get; set; }
        public string[] Tags { get; set; }
    }

    public class Team
    {
        public string Title { get; set; }
        public Person Leader { get; set; }
        public List<int> Scores { get; set; }
    }

    /// <summary>
    /// Its only property has its own type, which lets CalcPropertiesDictionary show that the
    /// property walk stops on a cycle.
    /// </summary>
    public class Chain
    {
        public Chain Next { get; set; }
    }

    [Fact]
    public void Sequences_CheckAndCombine()
    {
        Assert.True(new[] { 1 }.IfNotEmpty());
        Assert.True(((int[])null).IsNullOrEmpty());
        Assert.True(new[] { 1, 2 }.IsSameValueInOrder(new[] { 1, 2 }));
        Assert.False(new[] { 1, 2 }.IsSameValueInOrder(new[] { 2, 1 }));
        // The overload that takes a comparer compares position by position with it, so the
        // case-insensitive check makes "a" and "A" match.
        Assert.True(new[] { "a" }.IsSameValueInOrder(new[] { "A" }, (x, y) => string.Equals(x, y, StringComparison.OrdinalIgnoreCase)));
        Assert.Equal(new[] { 2 }, new[] { 1, 2 }.And(new[] { 2, 3 }));
        // An empty intersection comes back as null rather than as an empty sequence.
        Assert.Null(new[] { 1 }.And(new[] { 2 }));
        Assert.Equal(new[] { 1, 2, 3 }, new[] { 1, 2 }.Or(new[] { 2, 3 }));
        Assert.Equal(new[] { 1 }, new[] { 1, 2 }.Not(new[] { 2, 3 }));
        // Not also gives null when every item is removed.
        Assert.Null(new[] { 2 }.Not(new[] { 2 }));
    }

    [Fact]
    public void GroupBy_NumbersGroupsByPredicateInOrderOfFirstAppearance()
    {
        // GroupBy returns both the groups and a map from each item to its group index; indexes
        // follow first appearance, so "a" opens group 0, "B" opens group 1 and "c" opens group 2.
        var (groups, keys) = new[] { "a", "B", "A", "b", "c" }.GroupBy((x, y) => string.Equals(x, y, StringComparison.OrdinalIgnoreCase));

        // "A" is matched to "a" by the predicate, so its key is 0 even though it is a different
        // string.
        Assert.Equal(new[] { 0, 1, 0, 1, 2 }, new[] { "a", "B", "A", "b", "c" }.Select(t => keys[t]));
        Assert.Equal(new[] { "a,A", "B,b", "c" }, groups.Select(g => string.Join(",", g)));
        // The last argument sets the first group number, so "x", the first distinct item, gets 5.
        Assert.Equal(5, new[] { "x", "y" }.ToObj2IntKeyPair((x, y) => x == y, 5)["x"]);
        Assert.Throws<ArgumentNullException>(() => new[] { "x" }.GroupBy((Func<string, string, bool>)null));
        // Equal items need not be adjacent: in a, b, a the second "a" joins the first group, so
        // the groups are "a,a" and then "b".
        Assert.Equal(new[] { "a,a", "b" }, new[] { "a", "b", "a" }.GroupBy((x, y) => x == y).Item1.Select(g => string.Join(",", g)));
    }

    [Fact]
    public void GroupBy_ValueTypes_GiveAnUnmatchedItemANewGroup()
    {
        // 0 opens the even group, 3 matches nothing and so opens a new group, and 4 joins the
        // group of 0.
        var (groups, _) = new[] { 0, 3, 4 }.GroupBy((a, b) => a % 2 == b % 2);
        Assert.Equal(new[] { "0,4", "3" }, groups.Select(g => string.Join(",", g)));
        // 2 and 0 share parity and both get key 0, while 5 gets key 1; with no start number given,
        // counting begins at 0.
        Assert.Equal(new[] { 0, 0, 1 }, new[] { 2, 0, 5 }.ToObj2IntKeyPair((a, b) => a % 2 == b % 2).Values);
    }

    [Fact]
    public void Dictionaries_ReadAddAndSwap()
    {
        var map = new Dictionary<string, string> { ["a"] = "A" };
        Assert.Equal("A", map.ValueOrKey("a"));
        // A missing key returns the key itself, whereas ValueOrDefault returns the supplied
        // fallback.
        Assert.Equal("z", map.ValueOrKey("z"));
        Assert.Equal("-", map.ValueOrDefault("z", "-"));

        var counts = new Dictionary<string, int>();
        counts.NewOrUpdateAdd("k", 2);
        counts.NewOrUpdateAdd("k", 3);
        // A key that already exists has the new value added to the old one: 2 + 3 = 5.
        Assert.Equal(5, counts["k"]);

        counts.AddRange(new Dictionary<string, int> { ["m"] = 1 });
        Assert.Equal(new[] { "k", "m" }, counts.Keys);
        // After swapping, k→5 and m→1 become 5→k and 1→m, and insertion order is kept.
        Assert.Equal(new[] { 5, 1 }, counts.SwapKeyAndValue().Select(t => t.Key));
    }

    [Fact]
    public void Models_ToDataTable_AndShaping()
    {
        var people = new[]
        {
            new Person { Name = "Ann", Age = 30, Vip = true, Tags = new[] { "x", "y" } },
            new Person { Name = "Bob", Age = 40 },
        };

        // The map sets column captions only; column names stay the property names.
        var table = people.ToDataTable(new Dictionary<string, string> { ["Name"] = "姓名" });

        Assert.Equal(new[] { "Name", "Age", "Vip", "Tags" }, table.Columns.Cast<DataColumn>().Select(c => c.ColumnName));
        Assert.Equal("姓名", table.Columns["Name"].Caption);
        // The bool is written as the text 是 and the string array is joined with commas.
        Assert.Equal(new object[] { "Ann", 30, "是", "x,y" }, table.Rows[0].ItemArray);
        Assert.Equal("否", table.Rows[1]["Vip"]);
        // A sequence of a primitive type gives a single column named after the type plus a
        // counter.
        Assert.Equal(new object[] { 3, 5 }, new[] { 3, 5 }.ToDataTable().Rows.Cast<DataRow>().Select(r => r["int1"]));
        // SetSorts also resolves a caption, here 姓名 to the Name column, and moves the listed
        // columns to the front in the given order; Copy keeps the shared table out of this step.
        Assert.Equal("Name", table.Copy().SetSorts(new[] { "Age", "姓名" }).Columns[1].ColumnName);

        var clone = new DataTable().CloneColumnFrom(typeof(int));
        clone.CloneColumnFrom(typeof(int));
        // Each call adds another column for the type, and the counter goes up from int1 to int2.
        Assert.Equal(new[] { "int1", "int2" }, clone.Columns.Cast<DataColumn>().Select(c => c.ColumnName));

        var empty = new DataTable().CloneColumnFrom(typeof(Person));
        empty.AddRowFrom(people[1]);
        Assert.Equal("Bob", empty.Rows[0]["Name"]);

        // This call acts on table itself, so from here on its columns run Age, Name, Vip, Tags;
        // the RemoveColumns result below depends on that order.
        var sorted = table.SetSorts(new[] { "Age", "Name" });
        Assert.Equal("Age", sorted.Columns[0].ColumnName);
        Assert.Equal(40, sorted.Rows[1]["Age"]);

        var only = table.Copy().OnlyShowColumns(new[] { "Name" });
        Assert.Equal(new[] { "Name" }, only.Columns.Cast<DataColumn>().Select(c => c.ColumnName));
        var removed = table.Copy().RemoveColumns(new[] { "Tags", "Vip" });
        // Age comes before Name because of the earlier SetSorts call on table.
        Assert.Equal(new[] { "Age", "Name" }, removed.Columns.Cast<DataColumn>().Select(c => c.ColumnName));

        // The serial-number column is placed first, and with a start of 10 the second row holds
        // 11.
        var numbered = removed.SetTableName("P").SetCaption(new Dictionary<string, string> { ["Age"] = "年龄" }).AddSerialNumberColumns(10);
        Assert.Equal("P", numbered.TableName);
        Assert.Equal(new object[] { 11, 40, "Bob" }, numbered.Rows[1].ItemArray);
        // The columns take their captions as names; the 姓名 caption set at conversion time survived
        // the copies and the column removals.
        Assert.Equal(new[] { "序号", "年龄", "姓名" }, numbered.Copy().SwapNameCaption().Columns.Cast<DataColumn>().Select(c => c.ColumnName));

        Assert.Equal(1, numbered.TopRows(1).Rows.Count);
        // Asking for more rows than exist returns every row.
        Assert.Equal(2, numbered.TopRows(5).Rows.Count);
        var rows = numbered.ToDictionary();
        // ToDictionary keys each row by column caption, not by name, because numbered itself was
        // never swapped.
        Assert.Equal(40, rows[1]["年龄"]);
        var search = numbered.ToDynamicSearchTable("people");
        Assert.Equal(new[] { "序号", "年龄", "姓名" }, search.ColumnName);
        Assert.Equal(2, search.Table.Count);
    }

    /// <summary>
    /// Used only by the next fact, so AddRowFrom meets this type for the first time there.
    /// </summary>
    private class Pet
    {
        public string Nick { get; set; }
        public int Age { get; set; }
    }

    [Fact]
    public void AddRowFrom_ATypeNotSeenBefore_FillsTheMatchingColumns()
    {
        var table = new DataTable();
        table.Columns.Add("Nick");
        table.Columns.Add("Age", typeof(int));

        // Properties are matched to existing columns by name, and Age goes into the int column.
        table.AddRowFrom(new Pet { Nick = "Rex", Age = 4 });

        Assert.Equal(new object[] { "Rex", 4 }, table.Rows[0].ItemArray);
        var flags = new DataTable();
        flags.Columns.Add("Vip", typeof(bool));
        // Only Vip has a matching column and Person's other properties are ignored; unlike in
        // ToDataTable, the bool stays a bool here instead of becoming text.
        flags.AddRowFrom(new Person { Vip = true });
        Assert.Equal(true, flags.Rows[0]["Vip"]);
    }

    [Fact]
    public void Json_OneOrSeveralTexts_ToDataTable()
    {
        var one = "{\"Id\":1,\"Name\":\"a\"}".ToDataTableByJson();
        Assert.Equal("a", Assert.Single(one.Rows.Cast<DataRow>())["Name"]);

        // Array texts and single-object texts can be mixed and a trailing comma is accepted; the
        // repeated object with Id 2 gives only one row, and JSON integers arrive as long.
        var merged = new[] { "[{\"Id\":1},{\"Id\":2}]", "{\"Id\":2}", "{\"Id\":3}," }.ToDataTableByJson();
        Assert.Equal(new long[] { 1, 2, 3 }, merged.Rows.Cast<DataRow>().Select(r => (long)r["Id"]));
        // Text that is not JSON gives null, not an empty table.
        Assert.Null("plain text".ToDataTableByJson());
    }

    [Fact]
    public void RunTogetherWords_AreSplitAndCamelCased()
    {
        Assert.Equal(new[] { "hello", "world" }, "helloworld".ToSplitByStopWords());
        Assert.Equal("TheQuickBrownFox", "thequickbrownfox".ToCamleStyleByStopWordSplit());
        // Letters that fall into no known word stay as one-letter segments.
        Assert.Equal(new[] { "data", "x", "q" }, StopWordsHelper.WordSegmentation("dataxq"));
    }

    [Fact]
    public void Strings_FormatAndSplit()
    {
        Assert.True("https://example.org/a?b=1".IsUrl());
        // A scheme other than http or https is rejected.
        Assert.False("ftp://example.org".IsUrl());
        Assert.Equal("10.1.2.3", "host at 10.1.2.3:80".GetIPv4());
        // With no address in the text the default fallback is returned, and passing null as the
        // fallback gives null.
        Assert.Equal("127.0.0.1", "no address".GetIPv4());
        Assert.Null("no address".GetIPv4(null));
        // The separator goes between every two characters, with none after the last group.
        Assert.Equal("ab-cd-ef", "abcdef".ToInsertFormat(2, "-"));
        Assert.Equal("ababab", "ab".ToDuplicateFormat(3));
        // A count of 0 returns the input unchanged rather than an empty string.
        Assert.Equal("ab", "ab".ToDuplicateFormat(0));
        Assert.Equal("abc", " a b\tc\n".ClearSplace());
        Assert.Equal("hello", "Hello".FirstCharToLower());
        Assert.Equal("Hello", "hello".FirstCharToUpper());
        Assert.Equal("x-b-a", "a-b-a".ReplaceFirst("a", "x"));
        Assert.Equal("aXYd", "abcd".ReplaceSubstring(1, 2, "XY"));
        // Line breaks and full-width commas both become commas, runs of them collapse into one,
        // and trailing space is trimmed.
        Assert.Equal("a,b,c", "a\r\nb，，c ".ToQuocommaStringByLine());
        // Unlike the line-based variant, two ASCII commas in a row keep an empty entry between
        // them.
        Assert.Equal(new[] { "a", "b", "", "c" }, "a，b,, c".ToQuocommaString());
        // A null input gives one empty string, not an empty array or null.
        Assert.Equal(new[] { "" }, ((string)null).ToQuocommaString());
        // A null item adds nothing between its separators.
        Assert.Equal("1;;3", new object[] { 1, null, 3 }.Join(';'));
        Assert.Equal("a/b", "a".Join("b", "/"));
        Assert.Equal("a", "a".Join("a", "/"));
        // Equal parts are joined only once unless the last argument is true.
        Assert.Equal("a/a", "a".Join("a", "/", true));
        Assert.Equal(new[] { 2, 4 }, new System.Collections.ArrayList { 1, 2 }.Cast(o => (int)o * 2));
        // The midpoint goes to the even digit, so 2.345 becomes 2.34 and not 2.35.
        Assert.Equal(2.34m, 2.345m.Round());
        Assert.Equal(Path("a", "b", "c"), "a".Combine("b", "c"));
        var time = new DateTime(2024, 1, 2, 3, 4, 5, 6);
        Assert.Equal("2024-01-02 03:04:05", time.ToStandardStr());
        Assert.Equal("20240102030405", time.ToFileAllowStr());
        // The milliseconds, 6, are padded to three digits.
        Assert.Equal("20240102030405006", time.ToFileAllowStrFFF());
    }

    /// <summary>
    /// Builds the expected path with the platform separator, so the assertion holds on any OS.
    /// </summary>
    private static string Path(params string[] parts) => System.IO.Path.Combine(parts);

    [Fact]
    public void Types_AreClassifiedByReflection()
    {
        Assert.Equal(CustomTypeEnum.IntNullable, typeof(int?).CalcCustomTypeEnum());
        Assert.Equal(CustomTypeEnum.IntArray, typeof(List<int>).CalcCustomTypeEnum());
        // A list of nullable ints combines the IntArray and Nullable flags.
        Assert.Equal(CustomTypeEnum.IntArray | CustomTypeEnum.Nullable, typeof(List<int?>).CalcCustomTypeEnum());
        Assert.Equal(CustomTypeEnum.StrArray, typeof(string[]).CalcCustomTypeEnum());
        Assert.Equal(CustomTypeEnum.Enums, typeof(DayOfWeek).CalcCustomTypeEnum());
        Assert.Equal(CustomTypeEnum.Unknow, typeof(Person).CalcCustomTypeEnum());
        Assert.Equal("datetime", typeof(DateTime).GetCustomTypeName());
        // A nullable type is reported as "nullable" and not by its underlying type.
        Assert.Equal("nullable", typeof(long?).GetCustomTypeName());
        // A Dictionary counts as an array or list, while string does not, even though it is
        // enumerable.
        Assert.True(typeof(Dictionary<string, int>).IsArrayOrList());
        Assert.False(typeof(string).IsArrayOrList());
        Assert.True(typeof(Person).IsCustomType());
        Assert.False(typeof(List<Person>).IsCustomType());
        Assert.Equal(0, CustomTypeEnum.Int.CalcDefualtValue());
        Assert.Equal(DateTime.MinValue, CustomTypeEnum.DateTime.CalcDefualtValue());
        // Array kinds have a null default.
        Assert.Null(CustomTypeEnum.IntArray.CalcDefualtValue());

        var props = typeof(Team).CalcPropertiesDictionary();
        // Keys are bracketed type names in discovery order; String appears once even though both
        // Team and Person have string properties, and Person's int, bool and array properties add
        // no keys.
        Assert.Equal(new[] { "[Team]", "[String]", "[Person]", "[List`1]" }, props.Keys);
        Assert.Equal(new[] { "Name", "Age", "Vip", "Tags" }, props["[Person]"].Select(p => p.Name));
        // The self-reference adds no second key, so the walk ends.
        Assert.Equal(new[] { "[Chain]" }, typeof(Chain).CalcPropertiesDictionary().Keys);
    }

    [Fact]
    public void ExpressionTree_BuildsRowFilters()
    {
        var table = new DataTable();
        table.Columns.Add("Age", typeof(string));
        table.Rows.Add("42");
        table.Rows.Add(" ");
        var row = Expression.Parameter(typeof(DataRow), "row");
        // Property("Item", "Age") reads the row's Age cell, and Convert turns it into an Int32
        // value.
        var age = row.Property("Item", "Age").Convert(DynamicSearch.TheoryParamTypeEnum.Int32, row, "Age");
        // The filter keeps rows whose Age is above 40 and is not null or whitespace.
        var filter = Expression.Lambda<Func<DataRow, bool>>(
            Expression.GreaterThan(age, 40.Constant(typeof(int))).AndAlso(Expression.Not(age.IsNullOrWhiteSpace())), row).Compile();

        Assert.True(filter(table.Rows[0]));
        // A whitespace-only cell fails the filter instead of throwing.
        Assert.False(filter(table.Rows[1]));
        var typed = new DataTable();
        typed.Columns.Add("Age", typeof(int));
        typed.Rows.Add(42);
        typed.Rows.Add(DBNull.Value);
        Assert.True(filter(typed.Rows[0]));
        // The same compiled filter also works on an int column, and DBNull makes it return false.
        Assert.False(filter(typed.Rows[1]));
        Assert.Equal(typeof(decimal), DynamicSearch.TheoryParamTypeEnum.Decimal.ToSystemType());
    }
}
