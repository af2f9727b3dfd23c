using SolreTor.PublicCommons.LogUnit;
using System;
using System.Diagnostics;

namespace SolreTor.PublicCommons.TestToolUnit
{
    /// <summary>
    /// 结合流程 名称 记录用时的功能
    /// </summary>
    public class StopwatchDto : Stopwatch
    {
        /// <summary>
        /// 代码运行时间
        /// </summary>
        public const string CODE_RUN_TIME = "CODE_RUN_TIME";

        /// <summary>
        /// 计时器名称
        /// </summary>
        public string Key { get; set; } = string.Empty;

        /// <summary>
        /// 信息内容（具体监控项）
        /// </summary>
        public string Info { get; set; }

        /// <summary>
        /// 是否同步写入到日志中
        /// </summary>
        public bool IsWrite { get; set; } = true;

        /// <summary>
        /// 显示具体的监控信息
        /// </summary>
        public void ShowCodeRunTime()
        {
            TimeSpan  span= this.Elapsed;
            // The log line reads "Key::Info:ms 毫秒，即 s 秒" and is written only when IsWrite is true.
            PublicCodeLogFactory.Create(CODE_RUN_TIME).Info(IsWrite, $"{Key}::{Info}:{span.TotalMilliseconds} 毫秒，即 {span.TotalSeconds} 秒");
        }

        /// <summary>
        /// 显示具体的监控信息
        /// </summary>
        /// <param name="ms">指定的毫秒数</param>
        public void ShowCodeRunTime(double ms)
        {
            // The given ms is logged instead of the measured time.
            PublicCodeLogFactory.Create(CODE_RUN_TIME).Info(IsWrite, $"{Key}::{Info}:{ms} 毫秒，即 {ms / 1000d} 秒");
        }

    }
}
