/*
 * Holds the updater's shared helpers: a daily log under its own folder, zip and unzip of a folder
 * with an exclusion list, a blocking download, and a recursive file list. Zip writes forward-slash
 * entry names relative to the folder, so UnZip restores the same layout under a target folder.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Net;

namespace XHUpdate
{
    /// <summary>
    /// 更新程序的工具方法：日志、压缩/解压、下载、文件列表
    /// </summary>
    public static class Tools
    {
        private static readonly object _logLock = new object();

        /// <summary>
        /// 写日志，日志文件位于更新程序目录下的 log 目录，每天一个文件
        /// </summary>
        public static void log(string AsText)
        {
            try
            {
                // Every failure, including a locked file, is swallowed, so logging never breaks an
                // update step. The lock serializes appends only within this process.
                lock (_logLock)
                {
                    string logPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "log");
                    if (!Directory.Exists(logPath)) Directory.CreateDirectory(logPath);
                    string logFile = Path.Combine(logPath, DateTime.Now.ToString("yyyyMMdd") + ".log");
                    File.AppendAllText(logFile, DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss ") + AsText + Environment.NewLine);
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// 将目录压缩为zip文件
        /// </summary>
        /// <param name="AsZipFile">zip文件</param>
        /// <param name="AsFolder">要压缩的目录</param>
        /// <param name="AsExcludeListFile">排除清单文件，每行一个相对于压缩目录的文件或目录</param>
        public static void Zip(string AsZipFile, string AsFolder, string AsExcludeListFile)
        {
            string folder = Path.GetFullPath(AsFolder).TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar;
            string zipFile = Path.GetFullPath(AsZipFile);
            List<string> excludes = new List<string>();
            if (File.Exists(AsExcludeListFile))
            {
                foreach (string line in File.ReadAllLines(AsExcludeListFile))
                {
                    // Exclusions are normalized to lower-case, forward-slash paths without outer
                    // slashes, so "\Log\" becomes "log".
                    string s = line.Trim().Replace('\\', '/').Trim('/');
                    if (s != "") excludes.Add(s.ToLower());
                }
            }

            // ZipArchiveMode.Create needs a new file, so an older archive is deleted first.
            if (File.Exists(zipFile)) File.Delete(zipFile);
            using (ZipArchive zip = ZipFile.Open(zipFile, ZipArchiveMode.Create))
            {
                // Only files are enumerated, so empty directories are not archived.
                foreach (string file in Directory.GetFiles(folder, "*", SearchOption.AllDirectories))
                {
                    // Skips the archive itself when it is written inside the folder being zipped.
                    if (string.Equals(Path.GetFullPath(file), zipFile, StringComparison.OrdinalIgnoreCase)) continue;
                    string entryName = file.Substring(folder.Length).Replace('\\', '/');
                    string name = entryName.ToLower();
                    // An entry is excluded when it equals a rule or lies beneath it: "log" drops
                    // log/a.txt but keeps logger.txt.
                    if (excludes.Exists(ex => name == ex || name.StartsWith(ex + "/"))) continue;
                    zip.CreateEntryFromFile(file, entryName);
                }
            }
        }

        /// <summary>
        /// 将zip文件解压到目录，已存在的文件被覆盖
        /// </summary>
        public static void UnZip(string AsZipFile, string AsFolder)
        {
            string folder = Path.GetFullPath(AsFolder).TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar;
            using (ZipArchive zip = ZipFile.OpenRead(AsZipFile))
            {
                foreach (ZipArchiveEntry entry in zip.Entries)
                {
                    string target = Path.Combine(folder, entry.FullName.Replace('\\', '/'));
                    // Entries with an empty Name are directory entries, and they only create their
                    // folder.
                    if (entry.Name == "")
                    {
                        Directory.CreateDirectory(target);
                        continue;
                    }
                    Directory.CreateDirectory(Path.GetDirectoryName(target));
                    // Parent folders are created first, and overwrite is true, so existing files
                    // are replaced.
                    entry.ExtractToFile(target, true);
                }
            }
        }

        /// <summary>
        /// 下载文件
        /// </summary>
        public static void DownloadFile(string AsURL, string AsFile)
        {
            string dir = Path.GetDirectoryName(Path.GetFullPath(AsFile));
            if (!Directory.Exists(dir)) Directory.CreateDirectory(dir);
            using (WebClient client = new WebClient())
            {
                // Blocks until the download finishes and throws on network or HTTP errors. The
                // target folder is created beforehand.
                client.DownloadFile(AsURL, AsFile);
            }
        }

        /// <summary>
        /// 获取目录中的文件列表
        /// </summary>
        public static List<string> GetFileList(string AsFolder, SearchOption AsOption)
        {
            return new List<string>(Directory.GetFiles(AsFolder, "*", AsOption));
        }
    }
}
