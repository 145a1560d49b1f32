using System;
using System.IO;

namespace PritaVia.Monitor.Common
{
    public static class MonitorLogger
    {
        public enum Level
        {
            NOTICE,
            ERROR,
            CRITICAL
        }

        public static void Log(string message, Level level)
        {
            // Each call appends one line to Monitor.log beside the executable, stamped with local
            // time.
            File.AppendAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Monitor.log"),
                DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + " " + level + " " + message + Environment.NewLine);
        }
    }
}
