using SolreTor.PublicCommons.Extensions;
using SolreTor.PublicCommons.Utils;
using System;
using System.IO;

namespace SolreTor.PublicCommons.LogUnit
{
    /// <summary>
    /// 日志文件输出
    /// </summary>
    public static class LogUtil
    {
        /// <summary>
        /// 以新行追加日志到 path 目录下该日志名称当天的日志文件中(如 Public-2024-01-31.log)
        /// </summary>
        /// <param name="name">日志名称</param>
        /// <param name="level">日志级别</param>
        /// <param name="log">加上日期的日志信息</param>
        /// <param name="path">日志目录,为空时使用程序目录下的 Log 目录</param>
        public static void WriteLogFile(string name, string level, string log, string path)
        {
            string folder = path.IfNotEmpty() ? path : AppDomain.CurrentDomain.BaseDirectory.Combine("Log");
            Directory.CreateDirectory(folder);
            TxtFileUtil.WriteAppendByNewLine(folder.Combine($"{name}-{DateTime.Now:yyyy-MM-dd}.log"), $"{level}:{log}");
        }
    }
}
