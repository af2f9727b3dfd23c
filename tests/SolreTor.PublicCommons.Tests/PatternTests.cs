/*
 * Checks three helpers: a chain-of-responsibility handler, a list that merges or drops duplicates,
 * and TupleResult conversions to and from tuples.
 */
using System;
using SolreTor.PublicCommons.PatternOrCalculate;
using SolreTor.PublicCommons.PulibcModels;
using Xunit;

namespace SolreTor.PublicCommons.Tests;

public class PatternTests
{
    /// <summary>
    /// The handler always succeeds and returns its name, but it reports Handled only when canHandle
    /// accepts the number.
    /// </summary>
    private static SingleCommonCoR<int, string> Link(string name, Func<int, bool> canHandle) =>
        new SingleCommonCoR<int, string>(n => new ResultInfoCoR<string> { Handled = canHandle(n), Succeeded = true, Value = name });

    [Fact]
    public void ChainOfResponsibility_PassesUnhandledRequestsOn()
    {
        var chain = Link("small", n => n < 10);
        // Builds the chain small, then medium, then large, so each request goes to the first
        // handler that accepts it.
        chain.SetNextHandle(Link("medium", n => n < 100)).SetNextHandle(Link("large", n => true));

        Assert.Equal("small", chain.Handle(5).Value);
        Assert.Equal("medium", chain.Handle(50).Value);
        Assert.Equal("large", chain.Handle(500).Value);

        chain.SetNextHandle(Link("other", n => false), passWhenNextHandleExites: false);
        var last = chain.Handle(500);
        // After this call, a request of 500 ends at other, and its unhandled result is returned as
        // it is.
        Assert.Equal("other", last.Value);
        Assert.False(last.Handled);
    }

    [Fact]
    public void DeduplicationList_MergesOrDropsDuplicates()
    {
        var merged = new DeduplicationList<(string Key, int Count)>((a, b) => a.Key == b.Key, (a, b) => (a.Key, a.Count + b.Count));
        merged.Add(("a", 1));
        merged.AddRange(new[] { ("b", 2), ("a", 3), ("b", 4) });
        // Duplicates are merged by adding counts, giving a:1+3=4 and b:2+4=6, and first-seen order
        // is kept.
        Assert.Equal(new[] { ("a", 4), ("b", 6) }, merged);

        var dropped = new DeduplicationList<int>((a, b) => a % 10 == b % 10, null);
        dropped.AddRange(new[] { 1, 11, 2 });
        // With no merge function a later duplicate is dropped: 11 has the same last digit as 1.
        Assert.Equal(new[] { 1, 2 }, dropped);

        var plain = new DeduplicationList<int>((a, b) => a == b, null) { IsDeduplication = false };
        plain.AddRange(new[] { 1, 1 });
        plain.Add(1);
        // Switching deduplication off appends every item.
        Assert.Equal(new[] { 1, 1, 1 }, plain);
    }

    [Fact]
    public void TupleResult_ConvertsToAndFromTuples()
    {
        TupleResult<int> typed = (true, "ok", 7);
        var (success, message, tag) = typed;
        Assert.Equal((true, "ok", 7), (success, message, tag));
        (bool, string, int) back = typed;
        Assert.Equal((true, "ok", 7), back);
        TupleResult<int> brief = (false, "no");
        // The two-item form leaves Tag at its default, 0 for int.
        Assert.Equal((false, "no", 0), (brief.Success, brief.Message, brief.Tag));

        TupleResult untyped = (true, "x", "tag");
        var (s2, m2, t2) = untyped;
        Assert.Equal((true, "x", "tag"), (s2, m2, t2));
        TupleResult untypedBrief = (false, "y");
        Assert.Null(untypedBrief.Tag);
    }
}
