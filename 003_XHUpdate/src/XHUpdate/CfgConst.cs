/*
 * Computes the updater's folder layout from the running executable's base directory and carries
 * version and backup values between update steps. The three file names are shared static fields.
 * The path properties are fixed in the constructor, while the backup and version properties start
 * empty until other steps assign them.
 */
using System;
using System.IO;

namespace XHUpdate
{
    /// <summary>
    /// 在线更新程序的路径和版本配置。
    /// 更新程序位于应用程序目录下的 update 目录中（update\LansaNo.exe）。
    /// </summary>
    public class CfgConst
    {
        /// <summary>
        /// 版本文件名：中心服务器根目录及应用程序目录中的版本文件（version、BuildDate、memo）
        /// </summary>
        public static string AppVersionFilename = "AppVersion.xml";

        /// <summary>
        /// 更新程序自身的版本文件名：位于更新程序目录及中心服务器的 AutoUpdate 目录（version、DownloadZipFile）
        /// </summary>
        public static string AppVersionFilename_XHU = "AppVersion_XHU.xml";

        /// <summary>
        /// 保存中心服务器版本的文件名，位于更新程序目录
        /// </summary>
        public static string AppCenterVersionFilename = "AppCenterVersion.xml";

        /// <summary>
        /// 更新程序所在目录（以目录分隔符结尾）
        /// </summary>
        public string AUpdateAppPath { get; set; }

        /// <summary>
        /// 应用程序目录，即更新程序目录的上一级（以目录分隔符结尾）
        /// </summary>
        public string AQMAppPath { get; set; }

        /// <summary>
        /// 更新程序自升级时的下载目录
        /// </summary>
        public string AUpdateDownloadPath { get; set; }

        /// <summary>
        /// 更新程序自升级时旧文件的备份目录
        /// </summary>
        public string AUpdateBackupPath { get; set; }

        /// <summary>
        /// 应用程序备份目录（backup\版本号\），备份时设置
        /// </summary>
        public string AQMBackupPath { get; set; } = "";

        /// <summary>
        /// 应用程序备份文件名（*.zip），备份时设置
        /// </summary>
        public string AQMBackupZip { get; set; } = "";

        /// <summary>
        /// 本地应用程序版本，检查更新时设置
        /// </summary>
        public string AppVersion_Local { get; set; } = "";

        /// <summary>
        /// 中心服务器版本，检查更新时设置
        /// </summary>
        public string AppVersion_Center { get; set; } = "";

        public CfgConst()
        {
            string sep = Path.DirectorySeparatorChar.ToString();
            AUpdateAppPath = AppDomain.CurrentDomain.BaseDirectory.TrimEnd(Path.DirectorySeparatorChar) + sep;
            AQMAppPath = Path.GetDirectoryName(AUpdateAppPath.TrimEnd(Path.DirectorySeparatorChar)) + sep;
            AUpdateDownloadPath = AUpdateAppPath + "download" + sep + "XHUpdate" + sep;
            AUpdateBackupPath = AUpdateAppPath + "backup" + sep + "XHUpdate" + sep;
        }
    }
}
