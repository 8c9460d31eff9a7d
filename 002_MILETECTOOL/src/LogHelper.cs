/*
 * Appends timestamped INFO or ERROR lines to one file per day in the SysLog folder under the user
 * data folder. Both public methods go through Write, which swallows every exception, so logging
 * never throws to callers.
 */
using System;
using System.IO;

namespace MILETEC.TOOL
{
    /// <summary>
    /// 程序运行日志：按天写入用户数据目录下 SysLog 文件夹的文本文件。
    /// </summary>
    public class LogHelper
    {
        private static readonly object fileLock = new object();

        public void WriteLogInfo(string info)
        {
            Write("INFO", info);
        }

        public void WriteErrorInfo(string info)
        {
            Write("ERROR", info);
        }

        private void Write(string level, string info)
        {
            try
            {
                string folder = ToolFunction.GetUserDataDirectory() + Path.DirectorySeparatorChar + "SysLog";
                Directory.CreateDirectory(folder);
                string file = folder + Path.DirectorySeparatorChar + DateTime.Now.ToString("yyyy-MM-dd") + ".log";
                // The lock is static, so all instances in the process serialize their appends. The
                // folder and file name are computed outside the lock.
                lock (fileLock)
                {
                    File.AppendAllText(file, DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff") + " [" + level + "] " + info + Environment.NewLine);
                }
            }
            catch
            {
            }
        }
    }
}
