using System;
using System.Diagnostics;
using System.Text.RegularExpressions;

namespace SolreTor.PublicCommons.Utils
{
    /// <summary>
    /// 针对 Linux 操作的工具类
    /// </summary>
    public class LinuxUtil
    {
        /// <summary>
        /// 运行Bash脚本
        /// </summary>
        /// <param name="cmd">Bash 脚本</param>
        /// <returns></returns>
        public static string RunBash(string cmd)
        {
            Process? process = new Process();
            //设置要启动的进程
            process.StartInfo.FileName = "bash";
            //不显示窗口
            process.StartInfo.CreateNoWindow = true;//不启动进程，不创建这个窗口
            //不使用操作系统的外壳程序启动线程
            process.StartInfo.UseShellExecute = false;
            //允许应用程序写入该进程的输入流
            process.StartInfo.RedirectStandardInput = true;
            //允许应用程序从该进程的输出流读取
            process.StartInfo.RedirectStandardOutput = true;
            //允许应用程序从该进程的错误输出流读取
            process.StartInfo.RedirectStandardError = true;
            //读取流编码
            process.StartInfo.StandardErrorEncoding = System.Text.Encoding.UTF8;
            // Standard error is read and dropped, so only standard output is returned.
            process.StartInfo.StandardOutputEncoding = System.Text.Encoding.UTF8;
            //启动进程
            process.Start();
            // 读走错误输出, 以免其缓冲区写满后 bash 阻塞
            process.BeginErrorReadLine();
            //向进程输入流中写入要执行的命令
            process.StandardInput.WriteLine(cmd);
            //相当于输入一个 回车（用于结束输入命令中的 runbash命令）
            process.StandardInput.WriteLine("exit");
            //自动刷新缓存区
            process.StandardInput.AutoFlush = true;
            //获取该进程的输出流信息（中断信息）
            string? msg = process.StandardOutput.ReadToEnd();

            //等待进程结束
            process.WaitForExit();
            //必须 释放非托管的资源
            //比如启动 进程的文件路径会锁住 启动的程序，结束后资源释放，但启动程序锁会在垃圾回收处理时才去掉
            process.Close();

            return msg;
        }

        /// <summary>
        /// 将参数转义为 Bash 单引号字符串
        /// </summary>
        /// <param name="value">参数值</param>
        /// <returns>转义后的参数</returns>
        private static string QuoteBashArgument(string value)
        {
            // Inside single quotes bash treats everything literally; each embedded quote becomes
            // '\'' (close, escaped quote, reopen). Null is treated as empty.
            return "'" + (value ?? string.Empty).Replace("'", "'\\''") + "'";
        }

        #region Linux Service 相关

        /// <summary>
        /// 检查 Linux 服务是否活动
        /// </summary>
        /// <param name="serviceName">服务名称</param>
        /// <returns>运行状况，正常信息</returns>
        public static (bool? Status, string Msg) CheckLinuxServiceIsActive(string serviceName)
        {
            var result = RunBash($"systemctl is-active {QuoteBashArgument(serviceName)}")?.Trim() ?? string.Empty;
            // "inactive" must be tested first because it also contains "active" and would
            // otherwise match the next branch.
            if (Regex.IsMatch(result, "inactive"))
            {
                // 没启动
                return (false, result);
            }
            else if (Regex.IsMatch(result, "active"))
            {
                // 已启动
                return (true, result);
            }
            else
            {
                // 查询失败
                return (null, result);
            }
        }

        /// <summary>
        /// 启动 Linux 服务
        /// </summary>
        /// <param name="serviceName">服务名称</param>
        /// <returns>服务反馈信息</returns>
        public static string StartLinuxService(string serviceName)
        {
            // These use the "service" command, unlike the status check which calls systemctl.
            var result = RunBash($"service {QuoteBashArgument(serviceName)} start")?.Trim() ?? string.Empty;
            return result;
        }

        /// <summary>
        /// 停止 Linux 服务
        /// </summary>
        /// <param name="serviceName">服务名称</param>
        /// <returns>服务反馈信息</returns>
        public static string StopLinuxService(string serviceName)
        {
            var result = RunBash($"service {QuoteBashArgument(serviceName)} stop")?.Trim() ?? string.Empty;
            return result;
        }

        #endregion


    }
}
