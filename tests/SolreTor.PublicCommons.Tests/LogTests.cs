/*
 * Checks LogHelper file logging. Each logger writes to a file named from its name and the current
 * date inside its directory, and both a per-call flag and per-level switches decide whether a line
 * reaches that file. The factory logger is named Public and writes to the Log folder under the
 * base directory.
 */
using System;
using System.IO;
using System.Linq;
using SolreTor.PublicCommons.LogUnit;
using Xunit;

namespace SolreTor.PublicCommons.Tests;

public class LogTests
{
    /// <summary>
    /// Builds the same daily file name the logger uses, so the test reads the file written today.
    /// </summary>
    private static string ReadLog(string dir, string name) =>
        TestFiles.ReadShared(Path.Combine(dir, $"{name}-{DateTime.Now:yyyy-MM-dd}.log"));

    [Fact]
    public void LogHelper_WritesLevelsToTheDailyFile()
    {
        var dir = TestFiles.NewDir();
        var log = new LogHelper("x", dir) { IsWriteConsole = false };

        log.Info(true, "hello");
        log.DebugFormat(true, "{0}+{1}", 1, 2);
        log.Error(true, "failed", new InvalidOperationException("boom"));
        log.Error(true, "module", "function", "window", "content", "ip");
        log.Fatal(true, "fatal");
        // false as the first argument keeps this message out of the file.
        log.Warn(false, "not written");

        var text = ReadLog(dir, "x");
        // Each entry starts with the level, a bracketed timestamp and then >> before the message.
        Assert.Matches(@"^INFO:\[\d\d-\d\d-\d\d \d\d:\d\d:\d\d\]>>hello", text);
        Assert.Contains("DEBUG:", text);
        Assert.Contains(">>1+2", text);
        Assert.Contains("异常类型:InvalidOperationException", text);
        Assert.Contains("异常信息:boom", text);
        Assert.Contains("FATAL:", text);
        Assert.Contains("操作模块:module", text);
        Assert.DoesNotContain("not written", text);
        // All levels write into one shared daily file.
        Assert.Single(Directory.GetFiles(dir));
    }

    [Fact]
    public void LogHelper_DisabledLevelOrNoFileFlag_WritesNoFile()
    {
        var dir = TestFiles.NewDir();
        var log = new LogHelper("quiet", dir) { IsInfoEnabled = false, IsWarnEnabled = false };

        log.Info(true, "hello");
        log.WarnFormat(true, "{0}", "w");
        // A disabled level writes nothing even when the flag is true, and a false flag writes
        // nothing even when the level is enabled.
        new LogHelper("loud", dir).Info(false, "console only");

        Assert.Empty(Directory.GetFiles(dir));
    }

    [Fact]
    public void Factory_OnLinuxWritesIntoTheBaseDirectorysLogFolder()
    {
        var mark = Guid.NewGuid().ToString("N");

        PublicCodeLogFactory.Create().Warn(true, mark);

        var text = ReadLog(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Log"), "Public");
        Assert.Contains("WARN:", text);
        // A unique mark tells this run's line apart from earlier lines in the shared daily file.
        Assert.Contains(mark, text);
    }
}
