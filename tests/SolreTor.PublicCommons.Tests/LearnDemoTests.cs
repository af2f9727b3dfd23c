/*
 * Checks two learning demos: TextLeftJoin, whose only visible result is console output, and the
 * members of XUnitLearn and its subclass.
 */
using System;
using System.IO;
using System.Linq;
using SolreTor.PublicCommons.LearnDemo;
using Xunit;

namespace SolreTor.PublicCommons.Tests;

public class LearnDemoTests
{
    [Fact]
    public void TextLeftJoin_PrintsTheNamesFoundInBothTables()
    {
        var output = new StringWriter();
        var original = Console.Out;
        // Console output is captured in a StringWriter; finally restores the original writer even
        // if the demo throws.
        Console.SetOut(output);
        try
        {
            LambdaExpressionLearn.TextLeftJoin();
        }
        finally
        {
            Console.SetOut(original);
        }

        var names = output.ToString().Split(new[] { Environment.NewLine }, StringSplitOptions.None);
        // Only the candidate names are kept from the output: John must come before Jane, and Alex
        // must not appear.
        Assert.Equal(new[] { "John", "Jane" }, names.Where(n => n == "John" || n == "Jane" || n == "Alex"));
    }

    [Fact]
    public void XUnitLearn_Members()
    {
        var learn = new XUnitLearnSub();
        Assert.Equal(4, XUnitLearn.Single.Rentru4());
        Assert.Equal("4", learn.RentruStr4());
        Assert.False(learn.BigThan4(4));
        Assert.True(learn.BigThan4(5));
        Assert.Empty(learn.EmptyArray());
        Assert.NotEmpty(learn.NotEmptyArray());
        Assert.NotNull(learn.RentuNotNull());
        Assert.Null(learn.RentuNull());
        Assert.Throws<IndexOutOfRangeException>(() => learn.ThrowIndexOutOfRangeException());
    }
}
