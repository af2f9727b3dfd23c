/*
 * Checks the named stopwatch helpers of TestToolUnit. A string key starts, stops, shows and
 * removes a StopwatchDto that is kept by that key, and reports go to a daily log named by
 * CODE_RUN_TIME in the Log folder under the base directory. The Default variants take their key
 * and info from a ClacRunTime attribute on the calling method.
 */
using System;
using System.IO;
using System.Runtime.CompilerServices;
using System.Threading;
using SolreTor.PublicCommons.TestToolUnit;
using Xunit;

namespace SolreTor.PublicCommons.Tests;

public class TimerTests
{
    private static string TimerLog() =>
        TestFiles.ReadShared(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Log", $"{StopwatchDto.CODE_RUN_TIME}-{DateTime.Now:yyyy-MM-dd}.log"));

    [Fact]
    public void NamedTimers_StartStopShowAndRemove()
    {
        // A fresh key keeps this test's stopwatch apart from any other stopwatch still stored.
        var key = "timer-" + Guid.NewGuid().ToString("N");
        var started = key.StartCodeRunTime("first");
        Thread.Sleep(20);

        var stopped = key.StopAndShowCodeRunTime("second", level: 2);

        Assert.Same(started, stopped);
        Assert.False(stopped.IsRunning);
        Assert.True(stopped.ElapsedMilliseconds >= 15);
        // Info texts from the start and stop calls are joined with ::.
        Assert.Equal("first::second", stopped.Info);
        Assert.Contains($"{key}::>> first::second:", TimerLog());

        // isNewStart false resumes the same stopwatch without resetting it, so its elapsed time
        // keeps the earlier 20 ms wait.
        var resumed = key.StartCodeRunTime("again", isWrite: false, isNewStart: false);
        Assert.Same(started, resumed);
        Assert.True(resumed.ElapsedMilliseconds >= 15);
        Assert.Same(resumed, key.StopCodeRunTime());
        Assert.Same(resumed, key.ShowAndRemove(info: "done", remove: true));
        Assert.Null(key.GetStopwatchDto());
        // Once removed, a lookup and a stop both give null.
        Assert.Null(key.StopCodeRunTime());
    }

    [Fact]
    [ClacRunTime("attribute info", "attribute-key")]
    [MethodImpl(MethodImplOptions.NoInlining)]
    public void DefaultTimers_TakeTheirKeyFromTheAttribute()
    {
        var watch = TestToolUtil.StartCodeRunTimeDefault("start");

        Assert.Equal("attribute-key", watch.Key);
        Assert.Equal("attribute info::start", watch.Info);
        Assert.Same(watch, TestToolUtil.GetStopwatchDtoDefault());
        Assert.Same(watch, TestToolUtil.StopAndShowCodeRunTimeDefault("end", remove: true));
        // The stop text is appended to the attribute info and the start text.
        Assert.Equal("attribute info::start::end", watch.Info);
        Assert.Null("attribute-key".GetStopwatchDto());
    }

    [Fact]
    public void CalcCodeRunTime_TimesAnAction()
    {
        var ran = false;
        Action action = () => { ran = true; Thread.Sleep(10); };

        // Returns the elapsed milliseconds, and isWrite adds the given name to the timer log.
        var ms = action.CalcCodeRunTime("timed action", isWrite: true);

        Assert.True(ran);
        Assert.True(ms >= 5);
        Assert.Contains("timed action:", TimerLog());
    }
}
