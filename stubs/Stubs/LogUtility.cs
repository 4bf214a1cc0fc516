// Stand-in for the maker's logging library CYSYS.CommonComponent, which can't be had here: only what
// src/Common.cs calls. Each entry is one time-stamped line on standard output.
using System;

namespace CYSYS.CommonComponent
{
    public class LogUtility
    {
        public enum LogLevel { Debug, Info, Error, Fatal }

        public static void LogMessage(string prefix, string message, LogLevel level)
        {
            Console.WriteLine("{0:yyyy-MM-dd HH:mm:ss} {1,-5} {2}{3}", DateTime.Now, level, prefix, message);
        }

        public static void LogException(string prefix, string message, LogLevel level, Exception exception, object extra)
        {
            LogMessage(prefix, message + " " + exception, level);
        }
    }
}
