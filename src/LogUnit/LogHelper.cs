/*
 * Writes leveled log lines to the console and, when the caller asks, to a file through
 * LogUtil.WriteLogFile. Each public logging method follows the same path: it checks the level's
 * enabled flag and builds one text, prefixed with a timestamp by GetDataTimeLog. It prints that
 * text with the name-level template when console output is on, then passes the same text to the
 * file writer when isWriteFile is true. The logger name and optional path are fixed at
 * construction; the six flags start as true and can be changed at any time through the properties.
 */
using System;

namespace SolreTor.PublicCommons.LogUnit
{
    /// <summary>
    /// 日志工具类,遵循log4net日志静态接口的操作
    /// </summary>
    public class LogHelper
    {
        /// <summary>
        /// Debug级别
        /// </summary>
        private const string m_Debug = "DEBUG";
        /// <summary>
        /// Error级别
        /// </summary>
        private const string m_Error = "ERROR";
        /// <summary>
        /// Fatal级别
        /// </summary>
        private const string m_Fatal = "FATAL";
        /// <summary>
        /// Inof级别
        /// </summary>
        private const string m_Info = "INFO";
        /// <summary>
        /// Warn级别
        /// </summary>
        private const string m_Warn = "WARN";
        /// <summary>
        /// 日志名称
        /// </summary>
        private string m_Name;
        /// <summary>
        /// 日志文件存储路径
        /// </summary>
        private string m_Path;
        /// <summary>
        /// 消息输出模板
        /// </summary>
        private const string m_MessageTemplate = "{0}-{1}:{2}";
        /// <summary>
        /// 控制台是否输出标识
        /// </summary>
        private bool writeConsole = true;
        /// <summary>
        /// Debug级别输出标识
        /// </summary>
        private bool debugEnabled = true;
        /// <summary>
        /// Error级别输出标识
        /// </summary>
        private bool errorEnabled = true;
        /// <summary>
        /// Fatal级别输出标识
        /// </summary>
        private bool fatalEnabled = true;
        /// <summary>
        /// Info级别输出标识
        /// </summary>
        private bool infoEnabled = true;
        /// <summary>
        /// Warn级别输出标识
        /// </summary>
        private bool warnEnabled = true;

        /// <summary>
        /// 构造方法
        /// </summary>
        /// <param name="name"></param>
        public LogHelper(string name)
        {
            // Leaves m_Path null, and that null is passed as is to every LogUtil.WriteLogFile call
            // this instance makes.
            m_Name = name;
        }

        /// <summary>
        /// 构造方法(指定日志输出文件路径)
        /// </summary>
        /// <param name="name"></param>
        /// <param name="path"></param>
        public LogHelper(string name, string path)
        {
            m_Name = name;
            // The path is stored once and forwarded unchanged with each file write; nothing here
            // checks that it exists.
            m_Path = path;
        }

        /// <summary>
        /// 控制台输出标识
        /// </summary>
        public bool IsWriteConsole
        {
            // Read on every call after the level check, so switching it off stops console output
            // at once, while file writes still follow each call's isWriteFile argument.
            get { return writeConsole; }
            set { writeConsole = value; }
        }

        /// <summary>
        /// Debug级别输出标识
        /// </summary>
        public bool IsDebugEnabled
        {
            // When a level flag is false, that level's methods return before building any text, so
            // a null message or a bad format string raises no exception while the level is off.
            get { return debugEnabled; }
            set { debugEnabled = value; }
        }

        /// <summary>
        /// Error级别输出标识
        /// </summary>
        public bool IsErrorEnabled
        {
            // Gates the three Error overloads and the three ErrorFormat overloads.
            get { return errorEnabled; }
            set { errorEnabled = value; }
        }

        /// <summary>
        /// Fatal级别输出标识
        /// </summary>
        public bool IsFatalEnabled
        {
            // Gates the two Fatal overloads and the three FatalFormat overloads.
            get { return fatalEnabled; }
            set { fatalEnabled = value; }
        }

        /// <summary>
        /// Info级别输出标识
        /// </summary>
        public bool IsInfoEnabled
        {
            // Gates the two Info overloads and the three InfoFormat overloads.
            get { return infoEnabled; }
            set { infoEnabled = value; }
        }

        /// <summary>
        /// Warn级别输出标识
        /// </summary>
        public bool IsWarnEnabled
        {
            // Gates the two Warn overloads and the three WarnFormat overloads; the GitLab login
            // failure path in GitLabUtil logs through Warn with an exception.
            get { return warnEnabled; }
            set { warnEnabled = value; }
        }
        /// <summary>
        /// 返回加上日志日期以后的字符串
        /// </summary>
        public string GetDataTimeLog(string log)
        {
            // Uses local time from DateTime.Now with a two-digit year and a 24-hour clock, so
            // "disk low" becomes "[yy-MM-dd HH:mm:ss]>>disk low" with the real values filled in;
            // the ':' in the pattern is the current culture's time separator.
            return string.Format("[{0}]>>{1}", DateTime.Now.ToString("yy-MM-dd HH:mm:ss"), log);
        }

        /// <summary>
        /// Debug级别日志
        /// </summary>
        /// <param name="isWriteFile">是否写文件</param>
        /// <param name="message">日志信息</param>
        public void Debug(bool isWriteFile, object message)
        {
            // The flag is checked before anything else, so a disabled Debug level costs one
            // property read and produces no console or file output.
            if (IsDebugEnabled)
            {
                // ToString is called directly on the message, so a null message throws
                // NullReferenceException here, unlike the exception overload, which uses ?.
                // instead.
                string log = this.GetDataTimeLog(message.ToString());
                // With name "Public" and message "start", the console line reads
                // "Public-DEBUG:[time]>>start"; the text is passed as a format argument, so braces
                // inside it print literally.
                if (IsWriteConsole)
                    Console.WriteLine(m_MessageTemplate, m_Name, m_Debug, log);
                // File output does not depend on IsWriteConsole, so both, either or neither may
                // happen; when both happen, the console line is written before the file call.
                if (isWriteFile)
                    LogUtil.WriteLogFile(m_Name, m_Debug, log, m_Path);
            }
        }

        /// <summary>
        /// Debug级别日志
        /// </summary>
        /// <param name="isWriteFile">是否写文件</param>
        /// <param name="message">日志信息</param>
        /// <param name="exception">捕获的异常</param>
        public void Debug(bool isWriteFile, object message, Exception exception)
        {
            // Uses the same gating as the plain Debug overload, but the text also carries details
            // taken from the exception.
            if (IsDebugEnabled)
            {
                // A null message becomes empty through ?. and string concatenation, but exception
                // is used without a check, so a null exception throws. StackTrace is null for an
                // exception that was never thrown, and it concatenates as nothing, leaving the
                // "堆栈调用:" label with no text after it.
                string log = GetDataTimeLog(message?.ToString() + Environment.NewLine +
                    "异常类型:" + exception.GetType().Name + Environment.NewLine +
                    "异常信息:" + exception.Message + Environment.NewLine +
                    "堆栈调用:" + exception.StackTrace + Environment.NewLine +
                    "异常方法:" + exception.TargetSite);
                // The multi-line text goes out as one console write, so the name-level prefix
                // appears only before its first line.
                if (IsWriteConsole)
                    Console.WriteLine(m_MessageTemplate, m_Name, m_Debug, log);
                // The file writer receives the full multi-line text, with name and level passed as
                // separate arguments rather than joined into the text.
                if (isWriteFile)
                    LogUtil.WriteLogFile(m_Name, m_Debug, log, m_Path);
            }
        }

        /// <summary>
        /// Debug级别日志
        /// </summary>
        /// <param name="isWriteFile">是否写文件</param>
        /// <param name="format">格式化字符串</param>
        /// <param name="arg0">替代参数</param>
        public void DebugFormat(bool isWriteFile, string format, object arg0)
        {
            // The format and its arguments are combined only when Debug is enabled, so argument
            // ToString calls inside string.Format do not run while the level is off.
            if (IsDebugEnabled)
            {
                // string.Format throws FormatException when the format names a position with no
                // argument, for example "{1}" with only arg0, and ArgumentNullException when
                // format is null.
                string log = GetDataTimeLog(string.Format(format, arg0));
                if (IsWriteConsole)
                    Console.WriteLine(m_MessageTemplate, m_Name, m_Debug, log);
                if (isWriteFile)
                    LogUtil.WriteLogFile(m_Name, m_Debug, log, m_Path);
            }
        }

        /// <summary>
        /// Debug级别日志
        /// </summary>
        /// <param name="isWriteFile">是否写文件</param>
        /// <param name="format">格式化字符串</param>
        /// <param name="arg0">替代参数</param>
        /// <param name="arg1">替代参数</param>
        public void DebugFormat(bool isWriteFile, string format, object arg0, object arg1)
        {
            if (IsDebugEnabled)
            {
                // Example: the format "{0} of {1}" with 3 and 10 gives "3 of 10" before the
                // timestamp is added; a null argument prints as empty.
                string log = GetDataTimeLog(string.Format(format, arg0, arg1));
                if (IsWriteConsole)
                    Console.WriteLine(m_MessageTemplate, m_Name, m_Debug, log);
                if (isWriteFile)
                    LogUtil.WriteLogFile(m_Name, m_Debug, log, m_Path);
            }
        }

        /// <summary>
        /// Debug级别日志
        /// </summary>
        /// <param name="isWriteFile">是否写文件</param>
        /// <param name="format">格式化字符串</param>
        /// <param name="arg0">替代参数</param>
        /// <param name="arg1">替代参数</param>
        /// <param name="arg2">替代参数</param>
        public void DebugFormat(bool isWriteFile, string format, object arg0, object arg1, object arg2)
        {
            if (IsDebugEnabled)
            {
                // Only one, two or three format arguments are accepted; this class has no params
                // overload.
                string log = GetDataTimeLog(string.Format(format, arg0, arg1, arg2));
                if (IsWriteConsole)
                    Console.WriteLine(m_MessageTemplate, m_Name, m_Debug, log);
                if (isWriteFile)
                    LogUtil.WriteLogFile(m_Name, m_Debug, log, m_Path);
            }
        }

        /// <summary>
        /// Error级别日志
        /// </summary>
        /// <param name="isWriteFile">是否写文件</param>
        /// <param name="message">日志信息</param>
        public void Error(bool isWriteFile, object message)
        {
            // Error uses the same structure as Debug, with the ERROR level text and the
            // IsErrorEnabled gate.
            if (IsErrorEnabled)
            {
                // As in every plain message overload, a null message throws here because ToString
                // is called without ?. .
                string log = this.GetDataTimeLog(message.ToString());
                if (IsWriteConsole)
                    Console.WriteLine(m_MessageTemplate, m_Name, m_Error, log);
                if (isWriteFile)
                    LogUtil.WriteLogFile(m_Name, m_Error, log, m_Path);
            }
        }

        /// <summary>
        /// Error级别日志
        /// </summary>
        /// <param name="isWriteFile">是否写文件</param>
        /// <param name="message">日志信息</param>
        /// <param name="exception">捕获的异常</param>
        public void Error(bool isWriteFile, object message, Exception exception)
        {
            if (IsErrorEnabled)
            {
                // Produces five lines: the message, then the exception's type name, its Message,
                // its StackTrace and its TargetSite; an exception with no TargetSite leaves the
                // last label empty.
                string log = GetDataTimeLog(message?.ToString() + Environment.NewLine +
                    "异常类型:" + exception.GetType().Name + Environment.NewLine +
                    "异常信息:" + exception.Message + Environment.NewLine +
                    "堆栈调用:" + exception.StackTrace + Environment.NewLine +
                    "异常方法:" + exception.TargetSite);
                if (IsWriteConsole)
                    Console.WriteLine(m_MessageTemplate, m_Name, m_Error, log);
                if (isWriteFile)
                    LogUtil.WriteLogFile(m_Name, m_Error, log, m_Path);
            }
        }

        /// <summary>
        /// Error级别日志 增加系统日志
        /// </summary>
        /// <param name="isWriteFile">是否写文件</param>
        /// <param name="OperationModule">操作模块</param>
        /// <param name="OperationFunction">操作功能</param>
        /// <param name="BugWindow">bug窗体</param>
        /// <param name="BugContent">bug内容</param>
        /// <param name="clientIP">客户端IP</param>
        public void Error(bool isWriteFile, string OperationModule, string OperationFunction, string BugWindow, string BugContent, string clientIP)
        {
            // This overload takes no exception object and builds its text from labeled string
            // fields; it is gated by IsErrorEnabled, not by a flag of its own.
            if (IsErrorEnabled)
            {
                // BugContent comes first with no label, followed by the module, function, window
                // and client IP on labeled lines; a null string argument concatenates as empty, so
                // building the text throws for no null argument.
                string log = GetDataTimeLog(BugContent + Environment.NewLine +
                    "操作模块:" + OperationModule + Environment.NewLine +
                    "操作功能:" + OperationFunction + Environment.NewLine +
                    "BUG窗体:" + BugWindow + Environment.NewLine +
                    "IP地址:" + clientIP);
                // Because all fields end up in one string, the console shows a single Name-ERROR
                // prefix ahead of the five lines.
                if (IsWriteConsole)
                    Console.WriteLine(m_MessageTemplate, m_Name, m_Error, log);
                if (isWriteFile)
                    LogUtil.WriteLogFile(m_Name, m_Error, log, m_Path);
            }
        }

        /// <summary>
        /// Error级别日志
        /// </summary>
        /// <param name="isWriteFile">是否写文件</param>
        /// <param name="format">格式化字符串</param>
        /// <param name="arg0">替代参数</param>
        public void ErrorFormat(bool isWriteFile, string format, object arg0)
        {
            if (IsErrorEnabled)
            {
                // Mirrors DebugFormat at the ERROR level; literal braces in format must be written
                // as "{{" and "}}", or string.Format treats them as placeholders and may throw.
                string log = GetDataTimeLog(string.Format(format, arg0));
                if (IsWriteConsole)
                    Console.WriteLine(m_MessageTemplate, m_Name, m_Error, log);
                if (isWriteFile)
                    LogUtil.WriteLogFile(m_Name, m_Error, log, m_Path);
            }
        }

        /// <summary>
        /// Error级别日志
        /// </summary>
        /// <param name="isWriteFile">是否写文件</param>
        /// <param name="format">格式化字符串</param>
        /// <param name="arg0">替代参数</param>
        /// <param name="arg1">替代参数</param>
        public void ErrorFormat(bool isWriteFile, string format, object arg0, object arg1)
        {
            if (IsErrorEnabled)
            {
                // Arguments are matched by position, so "{1} before {0}" with "a" and "b" gives "b
                // before a".
                string log = GetDataTimeLog(string.Format(format, arg0, arg1));
                if (IsWriteConsole)
                    Console.WriteLine(m_MessageTemplate, m_Name, m_Error, log);
                if (isWriteFile)
                    LogUtil.WriteLogFile(m_Name, m_Error, log, m_Path);
            }
        }

        /// <summary>
        /// Error级别日志
        /// </summary>
        /// <param name="isWriteFile">是否写文件</param>
        /// <param name="format">格式化字符串</param>
        /// <param name="arg0">替代参数</param>
        /// <param name="arg1">替代参数</param>
        /// <param name="arg2">替代参数</param>
        public void ErrorFormat(bool isWriteFile, string format, object arg0, object arg1, object arg2)
        {
            if (IsErrorEnabled)
            {
                // A format may use fewer placeholders than there are arguments; string.Format
                // ignores the unused ones, such as arg2.
                string log = GetDataTimeLog(string.Format(format, arg0, arg1, arg2));
                if (IsWriteConsole)
                    Console.WriteLine(m_MessageTemplate, m_Name, m_Error, log);
                if (isWriteFile)
                    LogUtil.WriteLogFile(m_Name, m_Error, log, m_Path);
            }
        }

        /// <summary>
        /// Fatal级别日志
        /// </summary>
        /// <param name="isWriteFile">是否写文件</param>
        /// <param name="message">日志信息</param>
        public void Fatal(bool isWriteFile, object message)
        {
            // Fatal adds no behavior beyond the other levels; only the FATAL text and its own
            // enable flag differ.
            if (IsFatalEnabled)
            {
                // The message object is turned into text through its own ToString, so a type with
                // no override prints its type name.
                string log = this.GetDataTimeLog(message.ToString());
                if (IsWriteConsole)
                    Console.WriteLine(m_MessageTemplate, m_Name, m_Fatal, log);
                if (isWriteFile)
                    LogUtil.WriteLogFile(m_Name, m_Fatal, log, m_Path);
            }
        }

        /// <summary>
        /// Fatal级别日志
        /// </summary>
        /// <param name="isWriteFile">是否写文件</param>
        /// <param name="message">日志信息</param>
        /// <param name="exception">捕获的异常</param>
        public void Fatal(bool isWriteFile, object message, Exception exception)
        {
            if (IsFatalEnabled)
            {
                // The exception's Message is written, but its InnerException is not, so details of
                // a wrapped cause do not appear in this text.
                string log = GetDataTimeLog(message?.ToString() + Environment.NewLine +
                    "异常类型:" + exception.GetType().Name + Environment.NewLine +
                    "异常信息:" + exception.Message + Environment.NewLine +
                    "堆栈调用:" + exception.StackTrace + Environment.NewLine +
                    "异常方法:" + exception.TargetSite);
                if (IsWriteConsole)
                    Console.WriteLine(m_MessageTemplate, m_Name, m_Fatal, log);
                if (isWriteFile)
                    LogUtil.WriteLogFile(m_Name, m_Fatal, log, m_Path);
            }
        }

        /// <summary>
        /// Fatal级别日志
        /// </summary>
        /// <param name="isWriteFile">是否写文件</param>
        /// <param name="format">格式化字符串</param>
        /// <param name="arg0">替代参数</param>
        public void FatalFormat(bool isWriteFile, string format, object arg0)
        {
            if (IsFatalEnabled)
            {
                // Turning off IsFatalEnabled silences this overload for both console and file,
                // whatever isWriteFile says.
                string log = GetDataTimeLog(string.Format(format, arg0));
                if (IsWriteConsole)
                    Console.WriteLine(m_MessageTemplate, m_Name, m_Fatal, log);
                if (isWriteFile)
                    LogUtil.WriteLogFile(m_Name, m_Fatal, log, m_Path);
            }
        }

        /// <summary>
        /// Fatal级别日志
        /// </summary>
        /// <param name="isWriteFile">是否写文件</param>
        /// <param name="format">格式化字符串</param>
        /// <param name="arg0">替代参数</param>
        /// <param name="arg1">替代参数</param>
        public void FatalFormat(bool isWriteFile, string format, object arg0, object arg1)
        {
            if (IsFatalEnabled)
            {
                string log = GetDataTimeLog(string.Format(format, arg0, arg1));
                if (IsWriteConsole)
                    Console.WriteLine(m_MessageTemplate, m_Name, m_Fatal, log);
                if (isWriteFile)
                    LogUtil.WriteLogFile(m_Name, m_Fatal, log, m_Path);
            }
        }

        /// <summary>
        /// Fatal级别日志
        /// </summary>
        /// <param name="isWriteFile">是否写文件</param>
        /// <param name="format">格式化字符串</param>
        /// <param name="arg0">替代参数</param>
        /// <param name="arg1">替代参数</param>
        /// <param name="arg2">替代参数</param>
        public void FatalFormat(bool isWriteFile, string format, object arg0, object arg1, object arg2)
        {
            if (IsFatalEnabled)
            {
                // With three placeholders, "{0}:{1}:{2}" and 1, 2, 3 gives "1:2:3".
                string log = GetDataTimeLog(string.Format(format, arg0, arg1, arg2));
                if (IsWriteConsole)
                    Console.WriteLine(m_MessageTemplate, m_Name, m_Fatal, log);
                if (isWriteFile)
                    LogUtil.WriteLogFile(m_Name, m_Fatal, log, m_Path);
            }
        }

        /// <summary>
        /// Info级别日志
        /// </summary>
        /// <param name="isWriteFile">是否写文件</param>
        /// <param name="message">日志信息</param>
        public void Info(bool isWriteFile, object message)
        {
            if (IsInfoEnabled)
            {
                // Info follows the Debug pattern with the INFO level text; a file write happens
                // only when isWriteFile is true, whatever the level.
                string log = this.GetDataTimeLog(message.ToString());
                if (IsWriteConsole)
                    Console.WriteLine(m_MessageTemplate, m_Name, m_Info, log);
                if (isWriteFile)
                    LogUtil.WriteLogFile(m_Name, m_Info, log, m_Path);
            }
        }

        /// <summary>
        /// Info级别日志
        /// </summary>
        /// <param name="isWriteFile">是否写文件</param>
        /// <param name="message">日志信息</param>
        /// <param name="exception">捕获的异常</param>
        public void Info(bool isWriteFile, object message, Exception exception)
        {
            if (IsInfoEnabled)
            {
                // TargetSite is the method that threw, printed through its ToString, for example
                // "Void Run()" for a parameterless void method.
                string log = GetDataTimeLog(message?.ToString() + Environment.NewLine +
                    "异常类型:" + exception.GetType().Name + Environment.NewLine +
                    "异常信息:" + exception.Message + Environment.NewLine +
                    "堆栈调用:" + exception.StackTrace + Environment.NewLine +
                    "异常方法:" + exception.TargetSite);
                if (IsWriteConsole)
                    Console.WriteLine(m_MessageTemplate, m_Name, m_Info, log);
                if (isWriteFile)
                    LogUtil.WriteLogFile(m_Name, m_Info, log, m_Path);
            }
        }

        /// <summary>
        /// Info级别日志
        /// </summary>
        /// <param name="isWriteFile">是否写文件</param>
        /// <param name="format">格式化字符串</param>
        /// <param name="arg0">替代参数</param>
        public void InfoFormat(bool isWriteFile, string format, object arg0)
        {
            if (IsInfoEnabled)
            {
                // For the format "loaded {0}" with 5, the console line is
                // "Name-INFO:[time]>>loaded 5".
                string log = GetDataTimeLog(string.Format(format, arg0));
                if (IsWriteConsole)
                    Console.WriteLine(m_MessageTemplate, m_Name, m_Info, log);
                if (isWriteFile)
                    LogUtil.WriteLogFile(m_Name, m_Info, log, m_Path);
            }
        }

        /// <summary>
        /// Info级别日志
        /// </summary>
        /// <param name="isWriteFile">是否写文件</param>
        /// <param name="format">格式化字符串</param>
        /// <param name="arg0">替代参数</param>
        /// <param name="arg1">替代参数</param>
        public void InfoFormat(bool isWriteFile, string format, object arg0, object arg1)
        {
            if (IsInfoEnabled)
            {
                string log = GetDataTimeLog(string.Format(format, arg0, arg1));
                if (IsWriteConsole)
                    Console.WriteLine(m_MessageTemplate, m_Name, m_Info, log);
                if (isWriteFile)
                    LogUtil.WriteLogFile(m_Name, m_Info, log, m_Path);
            }
        }

        /// <summary>
        /// Info级别日志
        /// </summary>
        /// <param name="isWriteFile">是否写文件</param>
        /// <param name="format">格式化字符串</param>
        /// <param name="arg0">替代参数</param>
        /// <param name="arg1">替代参数</param>
        /// <param name="arg2">替代参数</param>
        public void InfoFormat(bool isWriteFile, string format, object arg0, object arg1, object arg2)
        {
            if (IsInfoEnabled)
            {
                string log = GetDataTimeLog(string.Format(format, arg0, arg1, arg2));
                if (IsWriteConsole)
                    Console.WriteLine(m_MessageTemplate, m_Name, m_Info, log);
                if (isWriteFile)
                    LogUtil.WriteLogFile(m_Name, m_Info, log, m_Path);
            }
        }

        /// <summary>
        /// Warn级别日志
        /// </summary>
        /// <param name="isWriteFile">是否写文件</param>
        /// <param name="message">日志信息</param>
        public void Warn(bool isWriteFile, object message)
        {
            if (IsWarnEnabled)
            {
                // Warn checks IsWarnEnabled first; the Create().Warn calls in GitLabUtil reach a
                // new instance whose flags are all true.
                string log = this.GetDataTimeLog(message.ToString());
                if (IsWriteConsole)
                    Console.WriteLine(m_MessageTemplate, m_Name, m_Warn, log);
                if (isWriteFile)
                    LogUtil.WriteLogFile(m_Name, m_Warn, log, m_Path);
            }
        }

        /// <summary>
        /// Warn级别日志
        /// </summary>
        /// <param name="isWriteFile">是否写文件</param>
        /// <param name="message">日志信息</param>
        /// <param name="exception">捕获的异常</param>
        public void Warn(bool isWriteFile, object message, Exception exception)
        {
            if (IsWarnEnabled)
            {
                // isWriteFile is a per-call argument, so the GitLab login failure, which passes
                // true, reaches both the console and the file while console output is on.
                string log = GetDataTimeLog(message?.ToString() + Environment.NewLine +
                    "异常类型:" + exception.GetType().Name + Environment.NewLine +
                    "异常信息:" + exception.Message + Environment.NewLine +
                    "堆栈调用:" + exception.StackTrace + Environment.NewLine +
                    "异常方法:" + exception.TargetSite);
                if (IsWriteConsole)
                    Console.WriteLine(m_MessageTemplate, m_Name, m_Warn, log);
                if (isWriteFile)
                    LogUtil.WriteLogFile(m_Name, m_Warn, log, m_Path);
            }
        }

        /// <summary>
        /// Warn级别日志
        /// </summary>
        /// <param name="isWriteFile">是否写文件</param>
        /// <param name="format">格式化字符串</param>
        /// <param name="arg0">替代参数</param>
        public void WarnFormat(bool isWriteFile, string format, object arg0)
        {
            if (IsWarnEnabled)
            {
                // The timestamp is added after formatting, so a format string cannot move or
                // remove it.
                string log = GetDataTimeLog(string.Format(format, arg0));
                if (IsWriteConsole)
                    Console.WriteLine(m_MessageTemplate, m_Name, m_Warn, log);
                if (isWriteFile)
                    LogUtil.WriteLogFile(m_Name, m_Warn, log, m_Path);
            }
        }

        /// <summary>
        /// Warn级别日志
        /// </summary>
        /// <param name="isWriteFile">是否写文件</param>
        /// <param name="format">格式化字符串</param>
        /// <param name="arg0">替代参数</param>
        /// <param name="arg1">替代参数</param>
        public void WarnFormat(bool isWriteFile, string format, object arg0, object arg1)
        {
            if (IsWarnEnabled)
            {
                // Two-argument form; "{0}/{1}" with 4 and 8 gives "4/8".
                string log = GetDataTimeLog(string.Format(format, arg0, arg1));
                if (IsWriteConsole)
                    Console.WriteLine(m_MessageTemplate, m_Name, m_Warn, log);
                if (isWriteFile)
                    LogUtil.WriteLogFile(m_Name, m_Warn, log, m_Path);
            }
        }

        /// <summary>
        /// Warn级别日志
        /// </summary>
        /// <param name="isWriteFile">是否写文件</param>
        /// <param name="format">格式化字符串</param>
        /// <param name="arg0">替代参数</param>
        /// <param name="arg1">替代参数</param>
        /// <param name="arg2">替代参数</param>
        public void WarnFormat(bool isWriteFile, string format, object arg0, object arg1, object arg2)
        {
            if (IsWarnEnabled)
            {
                // Last of the Warn methods, with the same gate, text building and output order as
                // the other logging methods in this class.
                string log = GetDataTimeLog(string.Format(format, arg0, arg1, arg2));
                if (IsWriteConsole)
                    Console.WriteLine(m_MessageTemplate, m_Name, m_Warn, log);
                if (isWriteFile)
                    LogUtil.WriteLogFile(m_Name, m_Warn, log, m_Path);
            }
        }
    }
}
