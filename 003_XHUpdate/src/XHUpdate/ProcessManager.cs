/*
 * Stops and starts the processes and Windows services that an update touches, logging each step
 * through Tools.log. StopService asks the service to stop and then always kills its executable by
 * name, so its result reports only whether that process is gone. Failures are logged and returned
 * as false rather than thrown, and empty names count as success.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.ServiceProcess;

namespace XHUpdate
{
    /// <summary>
    /// 进程和服务的停止、启动
    /// </summary>
    public static class ProcessManager
    {
        /// <summary>
        /// 结束指定名称的所有进程
        /// </summary>
        /// <param name="AsName">进程名（可带 .exe）</param>
        /// <returns>该名称的进程已全部结束返回 true</returns>
        public static bool KillProcess(string AsName)
        {
            string name = AsName.Trim();
            // GetProcessesByName expects names without an extension, so "App.exe" becomes "App".
            if (name.EndsWith(".exe", StringComparison.OrdinalIgnoreCase)) name = name.Substring(0, name.Length - 4);
            if (name == "") return true;
            foreach (Process p in Process.GetProcessesByName(name))
            {
                try
                {
                    Tools.log("结束进程：" + name + "(" + p.Id + ")");
                    p.Kill();
                    // Each kill waits up to 10 seconds. A failure is logged, and the loop moves on
                    // to the next process.
                    p.WaitForExit(10000);
                }
                catch (Exception ex)
                {
                    Tools.log("结束进程[" + name + "]出错：" + ex.Message);
                }
            }
            // A fresh lookup decides the result, so a process that survived, or a new one with the
            // same name, makes it false.
            return Process.GetProcessesByName(name).Length == 0;
        }

        /// <summary>
        /// 停止服务，并结束服务的进程
        /// </summary>
        /// <param name="AsServiceName">服务名</param>
        /// <param name="AsExeName">服务的进程文件名</param>
        /// <returns>服务已停止（或不存在）返回 true</returns>
        public static bool StopService(string AsServiceName, string AsExeName)
        {
            string name = AsServiceName.Trim();
            if (name == "") return true;
            try
            {
                // Reading Status throws when the service does not exist, and WaitForStatus throws
                // after 30 seconds. Both land in the catch below.
                using (ServiceController sc = new ServiceController(name))
                {
                    if (sc.Status != ServiceControllerStatus.Stopped)
                    {
                        Tools.log("停止服务：" + name);
                        sc.Stop();
                        sc.WaitForStatus(ServiceControllerStatus.Stopped, TimeSpan.FromSeconds(30));
                    }
                }
            }
            catch (Exception ex)
            {
                //服务不存在或无法控制时，只结束其进程
                Tools.log("停止服务[" + name + "]：" + ex.Message);
            }
            // Runs even after a failed stop. An empty AsExeName returns true.
            return KillProcess(AsExeName);
        }

        /// <summary>
        /// 启动服务
        /// </summary>
        public static bool StartService(string AsServiceName)
        {
            string name = AsServiceName.Trim();
            if (name == "") return true;
            try
            {
                using (ServiceController sc = new ServiceController(name))
                {
                    if (sc.Status != ServiceControllerStatus.Running)
                    {
                        Tools.log("启动服务：" + name);
                        sc.Start();
                        // A start that does not reach Running within 30 seconds throws and is
                        // reported as false. A service that is already running returns true at
                        // once.
                        sc.WaitForStatus(ServiceControllerStatus.Running, TimeSpan.FromSeconds(30));
                    }
                }
                return true;
            }
            catch (Exception ex)
            {
                Tools.log("启动服务[" + name + "]出错：" + ex.Message);
                return false;
            }
        }

        /// <summary>
        /// 启动进程
        /// </summary>
        /// <param name="AsExeFile">程序文件全路径</param>
        /// <param name="AsArgs">参数</param>
        public static bool StartProcess(string AsExeFile, string AsArgs = "")
        {
            try
            {
                Tools.log("启动进程：" + AsExeFile + " " + AsArgs);
                ProcessStartInfo psi = new ProcessStartInfo(AsExeFile, AsArgs);
                // Without the shell, AsExeFile must be an executable rather than a document.
                psi.UseShellExecute = false;
                // The working directory is the executable's own folder, so its relative paths
                // resolve there. The started process is not waited for.
                psi.WorkingDirectory = Path.GetDirectoryName(Path.GetFullPath(AsExeFile));
                Process.Start(psi);
                return true;
            }
            catch (Exception ex)
            {
                Tools.log("启动进程[" + AsExeFile + "]出错：" + ex.Message);
                return false;
            }
        }
    }
}
