using System.Diagnostics;
using PritaVia.Monitor.Common;
using PritaVia.Monitor.Core;
using System.Windows.Forms;
using System;
using System.Collections;

namespace PritaVia.MonitorApp
{
    class MonitorStarter
    {
        [STAThread]
        private static void Main(string[] args)
        {
            MonitorLogger.Log("Main Function", MonitorLogger.Level.NOTICE);

            if (args != null && args.Length > 0 && args[0] != null &&
                args[0].ToLowerInvariant() == "-unregister")
            {
                try
                {
                    // Kill Suspected Process/es
                    var suspectedProcessList = new ArrayList();
                    var currentProcess = Process.GetCurrentProcess();
                    var processList = Process.GetProcesses();
                    if (processList.Length > 0)
                    {
                        foreach (var process in processList)
                        {
                            if (process.ProcessName == currentProcess.ProcessName)
                            {
                                suspectedProcessList.Add(process);
                            }
                        }
                        // Kill process other than current process, if any found
                        foreach (Process process in suspectedProcessList)
                        {
                            if (currentProcess.Id != process.Id)
                            {
                                process.Kill();
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    MonitorLogger.Log("Exception:", MonitorLogger.Level.ERROR);
                    MonitorLogger.Log(ex.ToString(), MonitorLogger.Level.ERROR);
                }
            }
            else
            {
                try
                {
                    if (MonitorManager.Instance.Start(args))
                    {
                        // "WinForms" Async Windows Message Loop - Blocking
                        Application.Run();
                        MonitorManager.Instance.Stop();
                    }
                }
                catch (Exception ex)
                {
                    MonitorLogger.Log("Exception: => " + ex.Message, MonitorLogger.Level.ERROR);
                    MonitorLogger.Log("Stack: => " + ex.StackTrace, MonitorLogger.Level.ERROR);
                    MonitorLogger.Log(ex.ToString(), MonitorLogger.Level.ERROR);

                    MonitorLogger.Log("Main Function exited With Exception", MonitorLogger.Level.CRITICAL);
                    throw ex;
                }
            }

            MonitorLogger.Log("Main Function", MonitorLogger.Level.CRITICAL);
        }
    }
}
