/*
 * Pins the behaviour of the Join extension from DynamicSearch. Join combines two DataTables in one
 * of two ways: a set operation on one key column from each table, or a list of filter expressions
 * over columns of both tables. Small fixed tables with keys 1 to 3 and 2 to 4 make every result
 * row predictable. The helpers turn results into string arrays so that rows and key columns can be
 * compared as text. The tests cover column order, numbered versus source-named columns, the
 * blank-value rule for NotEqual, duplicate keys, and the errors raised when keys or filters are
 * missing.
 */
using System;
using System.Data;
using System.Linq;
using SolreTor.PublicCommons.DynamicSearch;
using Xunit;

namespace SolreTor.PublicCommons.Tests;

public class DynamicSearchTests
{
    /// <summary>
    /// Row 2 has an empty Name, which the NotEqual test relies on.
    /// </summary>
    private static DataTable TableA()
    {
        var a = new DataTable("A");
        a.Columns.Add("Id", typeof(int));
        a.Columns.Add("Name");
        a.Rows.Add(1, "a");
        a.Rows.Add(2, "");
        a.Rows.Add(3, "c");
        return a;
    }

    private static DataTable TableB()
    {
        var b = new DataTable("B");
        b.Columns.Add("Id", typeof(int));
        b.Columns.Add("Score");
        b.Rows.Add(2, "x");
        b.Rows.Add(3, "y");
        b.Rows.Add(4, "z");
        return b;
    }

    /// <summary>
    /// A column operand: Value is the column name, and ParaIndex picks the table, 0 for the outer
    /// table A and 1 for the inner table B.
    /// </summary>
    private static TheoryConstantExpression Column(string name, TheoryParamTypeEnum type, int table) =>
        new TheoryConstantExpression { TheoryParamType = TheoryParamTypeEnum.ColonmName, InnerType = type, Value = name, ParaIndex = table };

    private static TheoryConstantExpression Text(string value) =>
        new TheoryConstantExpression { TheoryParamType = TheoryParamTypeEnum.String, Value = value };

    /// <summary>
    /// Reads column 0 of each row, which in a key join is the generated key column.
    /// </summary>
    private static string[] Keys(DataTable table) => table.Rows.Cast<DataRow>().Select(r => r[0].ToString()).ToArray();

    private static string[] Texts(DataRow row) => row.ItemArray.Select(v => v.ToString()).ToArray();

    [Fact]
    public void Join_OnKeyColumns_GivesEachSetOperation()
    {
        TableTheoyConfig Config(SetsOperationEnum op) => new TableTheoyConfig { SetsOperation = op, OutTableKeyColName = "Id", InTableKeyColName = "Id" };

        var union = TableA().Join(TableB(), Config(SetsOperationEnum.Union));
        Assert.Equal(new[] { "1", "2", "3", "4" }, Keys(union));
        // The union row for key 2 holds the key, then B's Id and Score, then A's Id and Name: the
        // inner table's columns come before the outer table's.
        Assert.Equal(new[] { "2", "2", "x", "2", "" }, Texts(union.Rows[1]));
        Assert.Equal(new[] { "2", "3" }, Keys(TableA().Join(TableB(), Config(SetsOperationEnum.Intersection))));
        var aSubB = TableA().Join(TableB(), Config(SetsOperationEnum.ASubB));
        Assert.Equal(new[] { "1" }, Keys(aSubB));
        // ASubB keeps only the key column plus A's two columns; B's columns are dropped.
        Assert.Equal(3, aSubB.Columns.Count);
        Assert.Equal(new[] { "4" }, Keys(TableA().Join(TableB(), Config(SetsOperationEnum.BSubA))));
    }

    [Fact]
    public void Join_WithoutKeysOrFilters_Throws()
    {
        // A config with neither both key names nor a filter list throws ArgumentNullException,
        // even when a set operation is given.
        Assert.Throws<ArgumentNullException>(() => TableA().Join(TableB(), new TableTheoyConfig()));
        Assert.Throws<ArgumentNullException>(() => TableA().Join(TableB(),
            new TableTheoyConfig { SetsOperation = SetsOperationEnum.Union, OutTableKeyColName = "Id" }));
    }

    [Fact]
    public void Join_Custom_ChainsTwoFiltersWithAnd()
    {
        var config = new TableTheoyConfig
        {
            FilterExpression = new[]
            {
                new TheoryExpressionArrayItem { Expression = new TheoryBinaryExpression
                    { LeftParam = Column("Id", TheoryParamTypeEnum.Int32, 0), RightParam = Column("Id", TheoryParamTypeEnum.Int32, 1), Operator = TableTheoryOperatorEnum.Equal } },
                new TheoryExpressionArrayItem { AndOrType = AndOrTypeEnum.And, Expression = new TheoryBinaryExpression
                    { LeftParam = Column("Score", TheoryParamTypeEnum.String, 1), RightParam = Text("y"), Operator = TableTheoryOperatorEnum.NotEqual } },
            }
        };

        // The first filter pairs rows with equal Id (ids 2 and 3), and the And-ed second drops B's
        // Score y. That leaves only the id 2 pair, whose row lists B's columns before A's and has
        // no key column.
        var result = TableA().Join(TableB(), config);

        Assert.Equal(new[] { "2", "x", "2", "" }, Texts(Assert.Single(result.Rows.Cast<DataRow>())));
    }

    [Fact]
    public void Join_Custom_NotEqualLeavesOutBlankValues()
    {
        var config = new TableTheoyConfig
        {
            FilterExpression = new[] { new TheoryExpressionArrayItem { Expression = new TheoryBinaryExpression
                { LeftParam = Column("Name", TheoryParamTypeEnum.String, 0), RightParam = Text("a"), Operator = TableTheoryOperatorEnum.NotEqual } } },
        };

        // With no pairing filter every A row meets every B row. The only A row whose Name is
        // neither a nor blank is c, which gives its three pairings with B. Result columns get
        // generated names, so A's Name appears as 列3_Name.
        var result = TableA().Join(TableB(), config);

        Assert.All(result.Rows.Cast<DataRow>(), r => Assert.Equal("c", r["列3_Name"]));
        Assert.Equal(3, result.Rows.Count);
    }

    [Fact]
    public void Join_WithNamedColumns_CaptionsTheKeyAndEachSourceColumn()
    {
        var stock = new DataTable();
        stock.Columns.Add("Key");
        stock.Columns.Add("Qty", typeof(int));
        stock.Rows.Add("k1", 10);
        stock.Rows.Add("k2", 20);
        stock.Rows.Add("k2", 21);
        stock.Rows.Add("k3", 30);
        var notes = new DataTable();
        notes.Columns.Add("Code");
        notes.Columns.Add("Note");
        notes.Rows.Add("k2", "b2");
        notes.Rows.Add("k3", "b3");
        notes.Rows.Add("k4", "b4");
        notes.Rows.Add("k4", "b4x");
        // With UseNumberReplaceColNameOnCreated false the source column names are kept, and the
        // key column's caption is 关键列_ plus a word for the operation.
        TableTheoyConfig Config(SetsOperationEnum op) => new TableTheoyConfig
            { SetsOperation = op, OutTableKeyColName = "Key", InTableKeyColName = "Code", UseNumberReplaceColNameOnCreated = false };
        string[] Captions(DataTable t) => t.Columns.Cast<DataColumn>().Select(c => c.Caption).ToArray();

        var aSubB = stock.Join(notes, Config(SetsOperationEnum.ASubB));
        Assert.Equal(new[] { "关键列_差集", "Key", "Qty" }, Captions(aSubB));
        Assert.Equal(new[] { "k1", "k1", "10" }, Texts(aSubB.Rows[0]));
        var union = stock.Join(notes, Config(SetsOperationEnum.Union));
        Assert.Equal(new[] { "关键列_并集", "Code", "Note", "Key", "Qty" }, Captions(union));
        // Duplicate keys are folded in a union: k4 appears twice in notes, so its row joins both
        // values with commas, and the stock columns stay empty because stock has no k4.
        Assert.Equal(new[] { "k4", "k4,k4", "b4,b4x", "", "" }, Texts(union.Rows[3]));
        var both = stock.Join(notes, Config(SetsOperationEnum.Intersection));
        // Intersection does not fold: k2 appears twice in stock and gives two rows, and the second
        // pairs note b2 with Qty 21.
        Assert.Equal(new[] { "k2", "k2", "k3" }, Keys(both));
        Assert.Equal(new[] { "k2", "k2", "b2", "k2", "21" }, Texts(both.Rows[1]));
    }
}
