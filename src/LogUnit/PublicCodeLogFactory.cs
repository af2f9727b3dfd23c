/*
 * Creates a new LogHelper on every call, choosing its name and, on Win32NT platforms only, a log
 * folder under the user's application-data directory.
 */
using SolreTor.PublicCommons.Extensions;
using System;

namespace SolreTor.PublicCommons.LogUnit
{
    public class PublicCodeLogFactory
    {
        /// <summary>
        ///  日志名称
        /// </summary>
        public static string _logName = "Public";

        /// <summary>
        /// 创建日志记录器
        /// </summary>
        /// <returns></returns>
        public static LogHelper Create(string logName=null)
        {
            // An explicit logName is used when it passes IfNotEmpty; otherwise the public static
            // _logName is used, so reassigning that field changes the name for later default
            // calls.
            string targetLogName=logName.IfNotEmpty()?logName:_logName;
            var path=Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData).Combine("PriroLio","ObviriaPublicProject","Log");

            switch (Environment.OSVersion.Platform)
            {
                // Each call returns a fresh instance with all flags at their defaults, so flag
                // changes on one logger never carry over to the next.
                case PlatformID.Win32NT:return  new LogHelper(targetLogName,path);
                // Other platforms get no path, so their file writes receive null as the path.
                default: return  new LogHelper(targetLogName);
            }
        }
    }
}
