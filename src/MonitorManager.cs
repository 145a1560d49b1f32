using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Windows.Forms;
using PritaVia.Monitor.Common;

namespace PritaVia.Monitor.Core
{
    public class MonitorManager
    {
        public static readonly MonitorManager Instance = new MonitorManager();

        private readonly Dictionary<string, bool> running = new Dictionary<string, bool>();
        private readonly Timer timer = new Timer { Interval = 1000 };

        public bool Start(string[] args)
        {
            if (args == null || args.Length == 0)
            {
                MonitorLogger.Log("No process to monitor", MonitorLogger.Level.ERROR);
                return false;
            }
            MonitorLogger.Log("Monitoring " + string.Join(", ", args), MonitorLogger.Level.NOTICE);
            foreach (var name in args)
            {
                // Every name starts as not running, so the first check logs "started" for
                // processes already up; duplicate names share one entry.
                running[name] = false;
            }
            // Runs once immediately so the current state is logged without waiting for the first
            // one-second tick.
            Check(null, null);
            timer.Tick += Check;
            timer.Start();
            return true;
        }

        public void Stop()
        {
            timer.Stop();
            MonitorLogger.Log("Monitor stopped", MonitorLogger.Level.NOTICE);
        }

        private void Check(object sender, EventArgs e)
        {
            // Keys are copied because changing a value while enumerating the dictionary
            // invalidates the enumerator.
            foreach (var name in new List<string>(running.Keys))
            {
                var isRunning = Process.GetProcessesByName(name).Length > 0;
                if (isRunning != running[name])
                {
                    running[name] = isRunning;
                    MonitorLogger.Log(name + (isRunning ? " started" : " exited"), MonitorLogger.Level.NOTICE);
                }
            }
        }
    }
}
