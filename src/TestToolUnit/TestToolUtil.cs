using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using SolreTor.PublicCommons.Extensions;
using SolreTor.PublicCommons.LogUnit;

namespace SolreTor.PublicCommons.TestToolUnit
{
    /// <summary>
    /// 测试工具类，方便统计运行时间
    /// </summary>
    public static class TestToolUtil
    {
        /// <summary>
        /// 计时器字典
        /// </summary>
        static Dictionary<string, StopwatchDto> timePools = new Dictionary<string, StopwatchDto>();

        /// <summary>
        /// 启动一个 详细的统计代码运行时间
        /// </summary>
        /// <param name="key">流程标记 </param>
        /// <param name="info">信息内容</param>
        /// <param name="isWrite">是否启用日志记录</param>
        /// <param name="isNewStart">是否是新起始位置</param>
        public static StopwatchDto StartCodeRunTime(this string key, string info = "", bool isWrite=true,bool isNewStart=true)
        {
            // The dictionary is shared and unsynchronised, so concurrent timers from different
            // threads are not supported.
            var hasKey = timePools.Keys.Contains(key);
            if(isNewStart && hasKey)
            {
                // 移除旧的，创建新的
                timePools.Remove(key);
                hasKey = false;
            }
            // With isNewStart false an existing timer is resumed, so its Elapsed keeps
            // accumulating across starts.
            var w = hasKey ? timePools[key] : new StopwatchDto();
            w.Key = key;
            w.Info = info;
            w.IsWrite = isWrite;
            // 全局字典只保存一次
            if (!hasKey)
            {
                timePools.Add(key, w);
            }
            // Start on an already running Stopwatch does nothing, so repeated starts do not reset
            // the time.
            w.Start();
            return w;
        }

        /// <summary>
        /// 按指定的 key 获取计时器
        /// </summary>
        /// <param name="key">KEY</param>
        /// <returns>计数器对象</returns>
        public static StopwatchDto? GetStopwatchDto(this string key)
        {
            var hasThis = timePools.TryGetValue(key,out var watchDto);
            if(!hasThis)
            {
                return null;
            }
            return watchDto;
        }

        /// <summary>
        /// 停止流程标记功能，并转换为 json 写入到日志文件中(若不存在则不做任何事)
        /// </summary>
        /// <param name="key">流程标记 </param>
        /// <param name="info">标记的信息</param>
        /// <param name="level">排序等级 （影响">"符号量 减去 1 的数量）</param>
        /// <param name="remove">是否需要移除 KEY</param>
        public static StopwatchDto? StopAndShowCodeRunTime(this string key,string info,int level=0,bool remove=false)
        {
            var hasThis = timePools.TryGetValue(key, out var watchDto);
            if (!hasThis)
            {
                return null;
            }
            watchDto.Stop();
            // Info is appended, not replaced, so repeated stops grow it: "a" then "b" gives
            // "a::b".
            watchDto.Info = watchDto.Info.IfNotEmpty()?watchDto.Info +"::"+info:info;
            // Level 2 prefixes the shown text with the ">" pattern from ToDuplicateFormat and a
            // space, for nesting in the log; Info keeps no prefix for later stops.
            var infoNoLevel = watchDto.Info;
            if (level > 0) watchDto.Info = StringFormartExtensions.ToDuplicateFormat(">", level) + " " + watchDto.Info;
            watchDto.ShowCodeRunTime();
            watchDto.Info = infoNoLevel;
            // Without remove the timer stays in the pool and a later StartCodeRunTime with
            // isNewStart=false resumes it.
            if (remove)
            {
                // 移除此计时器
                timePools.Remove(key);
            }
            return watchDto;
        }

        /// <summary>
        /// 只关闭计时器，不显示不移除
        /// </summary>
        /// <param name="key">KEY</param>
        /// <returns></returns>
        public static StopwatchDto? StopCodeRunTime(this string key)
        {
            var hasThis = timePools.TryGetValue(key, out var watchDto);
            if (!hasThis)
            {
                return null;
            }
            watchDto.Stop();
            return watchDto;
        }

        /// <summary>
        /// 只做显示
        /// </summary>
        /// <param name="key">KEY</param>
        /// <param name="level">排序等级 （影响">"符号量 减去 1 的数量）</param>
        /// <param name="info">信息</param>
        /// <param name="remove">是否需要移除</param>
        public static StopwatchDto? ShowAndRemove(this string key, int level = 0, string info = "", bool remove = false)
        {
            var hasThis = timePools.TryGetValue(key, out var watchDto);
            if (!hasThis)
            {
                return null;
            }
            // Unlike StopAndShowCodeRunTime this only stops a running timer, so it can be called
            // on a stopped one.
            if (watchDto.IsRunning) watchDto.Stop();
            watchDto.Info = watchDto.Info.IfNotEmpty() ? watchDto.Info + "::" + info : info;
            var infoNoLevel = watchDto.Info;
            if (level > 0) watchDto.Info = StringFormartExtensions.ToDuplicateFormat(">", level) + " " + watchDto.Info;
            watchDto.ShowCodeRunTime();
            watchDto.Info = infoNoLevel;
            if (remove)
            {
                timePools.Remove(key);
            }
            return watchDto;
        }

        /// <summary>
        /// 启动一个 详细的统计代码运行时间 （使用默认的 特性形式自动获取此函数名称并和特性绑定好的 KEY 作为 参数，若未绑定 KEY 则使用函数名称作为 KEY）
        /// </summary>
        /// <param name="info">信息内容</param>
        /// <param name="isWrite">是否启用日志记录</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static StopwatchDto StartCodeRunTimeDefault(string info = "", bool isWrite = true)
        {
            (string key,string info2) = ClacRunTimeAttribute(info);
            return StartCodeRunTime(key, info2, isWrite);
        }

        /// <summary>
        /// 停止 默认的流程标记功能，并转换为 json 写入到日志文件中（使用默认的 特性形式自动获取此函数名称并和特性绑定好的 KEY 作为 参数，若未绑定 KEY 则使用函数名称作为 KEY）
        /// </summary>
        /// <param name="info">标记的信息</param>
        /// <param name="level">排序等级</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static StopwatchDto? StopAndShowCodeRunTimeDefault(string info, int level = 0, bool remove = false)
        {
            (string key, string info2) = ClacRunTimeAttribute("");
            // info2 from the attribute is ignored here; only the key is taken, and the info passed
            // in is appended on stop.
            return StopAndShowCodeRunTime(key, info, level, remove);
        }

        /// <summary>
        /// 按指定的 key 获取计时器（使用默认的 特性形式自动获取此函数名称并和特性绑定好的 KEY 作为 参数，若未绑定 KEY 则使用函数名称作为 KEY）
        /// </summary>
        /// <returns>计数器对象</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static StopwatchDto? GetStopwatchDtoDefault()
        {
            (string key, string info) = ClacRunTimeAttribute("");
            return GetStopwatchDto(key);
        }

        /// <summary>
        /// 获取当前调用此工具的函数的特性绑定的信息
        /// </summary>
        /// <param name="info">附带的信息</param>
        /// <returns>特性绑定的 key 和给定的 info</returns>
        /// <exception cref="ArgumentException">无法由 StackFrame 取得堆栈信息抛出异常</exception>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static (string key,string info) ClacRunTimeAttribute(string info)
        {
            // Frame 0 is this method and frame 1 the public *Default wrapper, so frame 2 is the
            // user method whose attribute is read. Both are kept from inlining, so the JIT does not
            // shift the frame; calling this from anywhere but those wrappers does.
            var trace = new StackTrace();
            var frames = trace.GetFrames();
            if (frames == null || frames.Length < 3)
            {
                throw new ArgumentException("StartCodeRunTime 不支持仅有调用堆栈深度小于 3 的情况");
            }
            var method = frames[2].GetMethod();
            var attr = method.GetCustomAttributes(typeof(ClacRunTimeAttribute)).FirstOrDefault() as ClacRunTimeAttribute;
            string key = method.Name;

            string info2 = info;
            // 绑定了特性
            if (attr != null)
            {
                // 取得特性中设置的名称，若没设置则用函数名称
                if (attr.Key.IfNotEmpty())
                {
                    key = attr.Key;
                }
                // With attribute info "A" and argument "b" the result is "A::b"; an empty argument
                // gives "A::".
                info2 = attr.Info.IsNullOrEmpty() ? info : attr.Info + "::" + info;
            }
            else
            {
                // 未绑定特性，提醒开发者绑定特性
                PublicCodeLogFactory.Create("CODE_RUN_TIME").Info(true, "警告: " + method.Name + " 没用绑定特性，使用函数名称作为 KEY 键");
            }

            return (key, info2);
        }

        // ------------------------------------------------------------------------------------------

        /// <summary>
        /// 从包含的函数开始到函数结束的时间，单位为毫秒
        /// </summary>
        /// <param name="info">描述信息，若为空则不做显示（当然可以通过最外面的函数返回值取得运行时间）</param>
        /// <returns>毫秒</returns>
        public static double CalcCodeRunTime(this Action action,string? info = null,bool isWrite=false)
        {
            Stopwatch stopwatch = new Stopwatch();
            stopwatch.Start();
            //
            action?.Invoke();
            //
            stopwatch.Stop();
            TimeSpan timespan = stopwatch.Elapsed;
            // Null or empty info skips logging; the time is still returned.
            if(info.IfNotEmpty())
                ShowCodeRunTime(timespan.TotalMilliseconds, info, isWrite);
            return timespan.TotalMilliseconds;
        }

        /// <summary>
        /// 以毫秒单位显示代码时间
        /// </summary>
        /// <param name="msTime"></param>
        /// <param name="info"></param>
        /// <param name="isWrite"></param>
        public static void ShowCodeRunTime(this double msTime, string? info = null, bool isWrite = false)
        {
            PublicCodeLogFactory.Create("CODE_RUN_TIME").Info(isWrite, $"{info}:{msTime} 毫秒，即 {msTime / 1000d} 秒");
        }
    }
}
