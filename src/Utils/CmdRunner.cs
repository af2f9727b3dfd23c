using System;
using System.Diagnostics;

namespace SolreTor.PublicCommons.Utils;

/// <summary>
/// CMD命令模式运行器
/// </summary>
public class CmdRunner
{
    /// <summary>
    /// 执行 CMD 命令
    /// </summary>
    /// <param name="dosCommand">dos 命令</param>
    /// <param name="outtime">超时时间 单位（毫秒）</param>
    /// <param name="isShowCmd">是否显示命令黑窗</param>
    /// <returns>命令执行后 控制台输出的日志文本</returns>
    public string Execute(string dosCommand, int outtime = 0, bool isShowCmd = false)
    {
        string str = "";
        if (!string.IsNullOrEmpty(dosCommand))
        {
            using Process p = new Process();
            ProcessStartInfo info = new ProcessStartInfo();
            info.FileName = "cmd.exe";
            // /c makes cmd exit once the command ends, so ReadToEnd returns instead of blocking.
            info.Arguments ="/c" + dosCommand;
            info.UseShellExecute = false;
            info.RedirectStandardInput = false;
             info.RedirectStandardOutput = true;
            info.CreateNoWindow = !isShowCmd;
            p.StartInfo = info;
            if (p.Start())
            {
                     // Only stdout is read; stderr is not redirected. With outtime above 0 a command
                     // still running after outtime milliseconds is ended and "" is returned.
                     var output = p.StandardOutput.ReadToEndAsync();
                     if (outtime > 0 && !output.Wait(outtime))
                     {
                         if (!p.HasExited) p.Kill();
                         return str;
                     }
                     str = output.Result;
                     p.StandardOutput.Close();
                     p.Close();
                     p.Dispose();
            }
            // Returns an empty string if the process did not start.
            return str;
        }else{ throw new Exception("命令参数无效，必须传入一个控制台能被cmd.exe可执行程序;\n如：ping 127.0.0.1");}
    } 
}
