/*
 * Runs a two-stage online updater in one form: it first checks the updater's own version against a
 * central server and, when the server's is newer, replaces its own files and restarts, then
 * compares the AQM application's local version with the server's and upgrades it on request.
 * Server discovery tries the configured default center and then the settings CenterURL1 to
 * CenterURL5, caching the first URL that returns a version. An upgrade downloads and unzips, stops
 * the configured processes and services, zips a backup, copies the new files over the application
 * directory and restarts them; an exception during backup, copy or restart triggers a restore from
 * that zip. Steps share state through _Cfg, which CheckUpdate and AQMBackupFiles must fill before
 * the download and restore steps read it. Long steps run on background threads that touch controls
 * directly, and status goes to the label, the log and, for errors, a message box.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Threading;
using System.Xml;
using System.Configuration;
using System.IO;
using System.ServiceProcess;

namespace XHUpdate
{
    public class FrmMain : Form
    {
        /// <summary>
        /// Reader for XML version and file-list documents; CheckUpdate and AQMDownloadZip replace
        /// it with fresh instances and TryConnect repoints it at each candidate server, so its
        /// XmlPath reflects whichever call ran last.
        /// </summary>
        private XmlCommon _xmlCommon;
        /// <summary>
        /// Carries paths and state between steps: CheckUpdate sets both versions, AQMDownloadZip
        /// uses the center version in its download folder, and AQMBackupFiles records the backup
        /// folder and zip name that RestoreAppFiles later reads.
        /// </summary>
        CfgConst _Cfg;

        private System.Windows.Forms.Panel pnl_Bottom;
        private System.Windows.Forms.Button btn_Close;
        private System.Windows.Forms.Button btn_Check;
        private System.Windows.Forms.Button btn_Upgrade;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.Label lbl_Info;
        private System.Windows.Forms.PictureBox pic_Working;
        private System.Windows.Forms.Panel pnl_main;

        /// <summary>
        /// 中心服务器URL
        /// </summary>
        string CenterURL
        {
            get
            {
                // Resolves the server on first read with no UI messages and no saved version file;
                // an empty result is not remembered as a failure, so every later read repeats the
                // whole search.
                if (_sCenterURL == "") _sCenterURL = TryGetCenterURLAndVersion(false, false);
                return _sCenterURL;
            }
        }
       

        /// <summary>
        /// Command-line text passed back unchanged when the updater restarts itself after a
        /// self-upgrade.
        /// </summary>
        string _RunAgrs = "";
        /// <summary>
        /// Cache behind CenterURL; SelfUpgradeThread appends a trailing '/' to it in place, and the
        /// AutoUpdate/ URLs built later rely on that slash.
        /// </summary>
        string _sCenterURL = "";

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// AblCheckAQM decides whether the application check follows the self-check; AblRunHide
        /// runs the self-check synchronously inside the constructor instead of on a worker thread.
        /// </summary>
        public FrmMain(bool AblCheckAQM = true, bool AblRunHide =false,string AsAgrs="")
        {
            InitializeComponent();

            _Cfg = new CfgConst();
            _RunAgrs = AsAgrs;

            ShowWaiting("正在连接中心服务器...请稍候", false);
            // Upgrading stays disabled until CheckUpdate finds a newer version, because the
            // upgrade needs the versions CheckUpdate stores in _Cfg.
            btn_Upgrade.Enabled = false;
            pic_Working.Visible = false;
            if (AblRunHide)
            {
                // Blocks construction until the self-check, including any self-upgrade and its
                // restart request, has finished.
                SelfUpgradeThread(AblCheckAQM);
            }
            else
            {
                // Lets this worker thread and later ones set label text, buttons and the spinner
                // directly, without the cross-thread exception WinForms raises when that check is
                // on.
                Control.CheckForIllegalCrossThreadCalls = false;
                Thread thread = new Thread(SelfUpgradeThread);
                // A background thread does not keep the process alive once the form has closed.
                thread.IsBackground = true;
                thread.Start(AblCheckAQM);
            }

        }

        /// <summary>
        /// Empty handler; all startup work begins in the constructor.
        /// </summary>
        private void FrmMain_Load(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// 备份当前AQM系统文件
        /// </summary>
        private void AQMBackupFiles()
        {
            //创建备份文件名、文件路径
           string backFilename = DateTime.Now.ToString("yyyyMMdd_HHmmss")+ ".zip";
           // Backups are grouped by the local version under the updater folder, e.g. local 1.2.3
           // gives ...\backup\1.2.3\ holding a zip named from the current time as
           // yyyyMMdd_HHmmss.zip.
           string backFilePath =  _Cfg.AUpdateAppPath.TrimEnd('\\') + "\\backup\\" + _Cfg.AppVersion_Local +"\\";
            if (!Directory.Exists(backFilePath)) Directory.CreateDirectory(backFilePath);

            // Recorded in _Cfg so RestoreAppFiles can find this exact zip if a later step throws.
            _Cfg.AQMBackupPath = backFilePath;
            _Cfg.AQMBackupZip = backFilename;
            // Exclusion list read from ZipBakExclude.list in the updater folder and passed to the
            // zip step.
            string excludeList = _Cfg.AUpdateAppPath + "ZipBakExclude.list";

            // Zips the whole AQM application directory into the backup zip.
            Tools.Zip(_Cfg.AQMBackupPath + _Cfg.AQMBackupZip, _Cfg.AQMAppPath, excludeList); 
        }

        /// <summary>
        /// 将源文件拷贝或覆盖到目标目录
        /// </summary>
        /// <param name="AsSourceFilePath">源文件目录</param>
        /// <param name="AsDestinationPath">目标文件目录</param>
        /// <param name="AsLogKey">日志关键字，用来实现分类日志</param>
        private void FileCopyOrReplace(string AsSourceFilePath, string AsDestinationPath, string AsLogKey = "")
        {
            //文件拷贝
            string[] Files = Directory.GetFiles(AsSourceFilePath);
            // Normalises to one trailing backslash so file and folder names can be appended
            // directly.
            AsDestinationPath = AsDestinationPath.TrimEnd('\\') + "\\";
            // Every file is copied with overwrite on; if File.Copy throws, for a locked or
            // read-only target for example, the exception propagates and the copy stops partway.
            foreach (string srcFile in Files)
            {
                Tools.log(AsLogKey + "文件：" + srcFile);
                Thread.Sleep(1);
                string dstFile = AsDestinationPath + Path.GetFileName(srcFile);
                try
                {
                    System.IO.File.Copy(srcFile, dstFile, true);
                }
                catch (Exception ex)
                {
                    throw ex;
                }
            }

            //递归子文件夹
            string[] dirs = Directory.GetDirectories(AsSourceFilePath);
            foreach (string dir in dirs)
            {
                DirectoryInfo dirInfo = new DirectoryInfo(dir);
                string dirName = dirInfo.Name;
                // Folders named backup, download or update, in any case and at any depth, are
                // skipped; e.g. source\bin\x.dll goes to dest\bin\x.dll, while anything under
                // source\download\ is ignored.
                if ( dirName.ToLower() ==  "backup" || dirName.ToLower() ==  "download" || dirName.ToLower() == "update") continue;

                // Creates the mirrored subfolder before recursing, because File.Copy does not
                // create directories.
                if (!Directory.Exists(AsDestinationPath + dirName))
                {
                    Directory.CreateDirectory(AsDestinationPath + dirName);
                }
                FileCopyOrReplace(dir, AsDestinationPath + dirName, AsLogKey);
            }
        }

        /// <summary>
        /// 获取配置文件中要备份和删除的配置内容
        /// </summary>
        /// <param name="key"></param>
        /// <returns></returns>
        private string[] GetConfig(string key)
        {
            // Values are comma-separated; a missing key makes the indexer return null and Split
            // throw, and an empty value yields a single empty-string element.
            return ConfigurationSettings.AppSettings[key].Split(',');
        }


        /// <summary>
        /// 停止应用程序
        /// </summary>
        /// <returns></returns>
        private bool AllAppStop()
        {
            // Starts false so that an exception leaves the method reporting failure.
            bool rtVal = false;
            string err = "";

            string[] killProcessArr = GetConfig("KillProcess");
            string[] serviceArr = GetConfig("KillService"); 
            try
            {
                // Processes are stopped before services. Every entry is tried even after a
                // failure, and each failure is appended to the label without clearing it and also
                // shown in a message box.
                foreach (string st in killProcessArr) //先关闭进程
                {
                    ShowWaiting("正在停止进程[" + st + "]........");
                    bool ret = ProcessManager.KillProcess(st);
                    if (!ret)
                    {
                        err = " 无法停止，系统升级失败，请重启更新程序并重试！";
                        ShowInfo(st + err, true, false);
                    }
                }
 
                foreach (string sv in serviceArr)// 再停服务
                {
                    ShowWaiting("正在停止服务[" + sv + "]........");
                    bool ret = ProcessManager.StopService(sv, sv+".exe");
                    if (!ret)
                    {
                        err = " 无法停止，系统升级失败，请重启更新程序并重试！";
                        ShowInfo(sv + err, true, false);
                    }
                }
                // Succeeds only when no stop failed; err is never reset, so one stuck process
                // among several still makes the result false.
                rtVal = (err == "");
            }
            catch (Exception ex)
            {
                ShowInfo(ex.Message, true, false);
                rtVal = false;
            }

            return rtVal;
        }

        /// <summary>
        /// 启动应用程序
        /// </summary>
        private void AllAppStart()
        {
            /* 应用的启动有两种情况：
                      1. 服务，配置项 StartService，多个服务用逗号来分割。
                      2. 进程exe，配置项 StartProcess，exe路径相对于程序目录，后面用？符号跟参数，例如：
                       mcService/ComWEB.exe?1
                       多个文件用逗号来分割。
            启动的时候，先启动服务，之后再启动进程。
             */

            string[] serviceArr = GetConfig("StartService");
            string[] processArr = GetConfig("StartProcess");

            // Services start before processes; StartService results are not checked, so a service
            // that fails to start does not interrupt the upgrade.
            foreach (string st in serviceArr)
            {
                ShowWaiting("正在启动服务 [" + st + "]........");
                ProcessManager.StartService(st);
            }

            foreach (string st in serviceArr)
            {
                ShowWaiting("正在启动服务 [" + st + "]........");
                ProcessManager.StartService(st);
            }

            foreach (string pt in processArr)
            {
                if (pt == "") continue;
                // The text before the first '?' is a path relative to the AQM directory, and the
                // piece after it is the argument string; in a\b.exe?x?y only x is passed.
                string[] pro = pt.Split('?');
                string exeFilename = _Cfg.AQMAppPath+pro[0] ; 
                ShowWaiting("正在启动进程 [" + exeFilename + "]........");
                if (pro.Length > 1)
                {
                    ProcessManager.StartProcess(exeFilename, pro[1]);
                }
                else
                {
                    ProcessManager.StartProcess(exeFilename);
                }
            }



        }

 
        /// <summary>
        /// AQM升级文件
        /// </summary>
        /// <param name="AsUpdatePath"></param>
        private void AQMUpgradeFiles(string AsUpdatePath)
        {
            ShowWaiting("正在升级程序........");
            //更新所有文件，包括dll和exe
            FileCopyOrReplace(AsUpdatePath, _Cfg.AQMAppPath, "升级" );
            ShowWaiting("程序升级完成........");
        }

        /// <summary>
        /// 升级数据库
        /// </summary>
        private void Update_DB()
        {
            ShowWaiting("正在升级数据库........");

            // Each entry is split on '-' into executable and argument; only the first two pieces
            // are used, so anything after a second '-' is dropped.
            string[] dbupdateArr = GetConfig("DBUpDateProcess");

            try
            {
                foreach (string db in dbupdateArr)
                {
                    string[] pro = db.Split('-');
                    string exeFilename = _Cfg.AQMAppPath+pro[0];
                    Tools.log("正在升级数据库。启动进程["+exeFilename+"]");
                    if (pro.Length > 1)
                    {
                        ProcessManager.StartProcess(exeFilename, pro[1]);
                    }
                    else
                    {
                        ProcessManager.StartProcess(exeFilename); 
                    }
                }
            }
            catch (Exception ex)
            {
                // A failure raises an error message box but is not rethrown, so the closing status
                // line below still runs.
                ShowWaiting("升级数据库未成功："+ex.Message, false, true);
            }

            ShowWaiting("升级数据库完毕........");
        }

        /// <summary>
        /// 系统升级
        /// </summary>
        private void btn_Upgrade_Click(object sender, EventArgs e)
        {
            // Runs download and upgrade on a background thread so the form stays responsive; the
            // worker disables the buttons itself.
            Thread upgradeThread = new Thread(AQMDownloadAndUpgrade);
            upgradeThread.IsBackground = true;
            upgradeThread.Start();
        }

        /// <summary>
        /// Matches ShowWaiting's signature; AQMDownloadZip calls it directly, so it runs on the
        /// caller's thread and is not marshalled.
        /// </summary>
        private delegate void DeletgateSetProgess(string AsText, bool AblFinished = false, bool AblError = false);
        /// <summary>
        /// Used with Invoke by ShowInfo to show error boxes on the UI thread.
        /// </summary>
        private delegate void dlgMessageBoxShow(string AsText);

        private void AQMDownloadAndUpgrade()
        {
             ShowInfo("开始升级.......");
             btn_Check.Enabled = false;
             btn_Upgrade.Enabled = false;
             // TopMost is turned off for the upgrade and turned back on in the outer finally.
             TopMost = false;

             try
             {
                 string newFilePath = "";
                 pic_Working.Visible = true;
                 // The download runs before anything is stopped, so a download error reaches the
                 // outer catch with the running application untouched.
                 newFilePath = AQMDownloadZip();
                 // Close stays disabled until the inner finally, across the stop, backup, copy and
                 // restart steps.
                 btn_Close.Enabled = false;
                 try
                 {
                     //1. 停止必要的进程 
                     {
                         bool sRet = AllAppStop();
                         // If any process or service cannot be stopped, nothing is backed up or
                         // copied; the finally blocks re-enable the buttons, and the closing
                         // status line after them is skipped.
                         if (!sRet) return;
                     }

                     //2. 开始备份当前版本
                     {
                         ShowWaiting("开始备份文件........");
                         // Must come before the copy, because RestoreAppFiles reads the backup
                         // path and zip name this step stores.
                         AQMBackupFiles();
                     }

                     //3.升级文件
                     {
                         AQMUpgradeFiles(newFilePath); 
                     }

                     //4. 重新启动进程 
                     AllAppStart(); 

                     ShowWaiting("系统升级成功!", true);

                     // Leaves the success message on screen for two seconds before the updater
                     // exits.
                     Thread.Sleep(2000);
                     Application.Exit();
                 }
                 catch (Exception ex)
                 {
                     ShowWaiting("系统升级发生错误，详细信息："+ex.Message, false,true);
                     Thread.Sleep(100); 
                     // Recovery stops the applications again, restores from the backup zip and
                     // restarts them; an exception here escapes to the outer catch.
                     AllAppStop();
                     RestoreAppFiles();
                     AllAppStart(); 
                     ShowWaiting("系统未成功升级，已还原!", true);
                 }
                 finally
                 {
                     btn_Close.Enabled = true;
                 }
             }
             catch(Exception ex)
             {
                 // Reached on download errors and on failures inside recovery; it stops the
                 // spinner and shows an error box.
                 ShowWaiting("升级过程中发生错误。详细信息："+ex.Message, true, true);
             }
             finally
             {

                 btn_Check.Enabled = true;
                 btn_Upgrade.Enabled = true;
                 this.TopMost = true;
             }
             ShowInfo("升级完毕。\r\n");
        }

        /// <summary>
        /// 还原系统中的文件
        /// </summary>
        private void RestoreAppFiles()
        {
            ShowWaiting("开始还原文件........");
            // Extracts the backup zip into a Files folder beside it, then copies that tree over
            // the application directory; this depends on AQMBackupFiles having run in this
            // session.
            string backFilePath = _Cfg.AQMBackupPath + "Files";
            Tools.UnZip(_Cfg.AQMBackupPath + _Cfg.AQMBackupZip, backFilePath);
            Thread.Sleep(50);
            FileCopyOrReplace(backFilePath, _Cfg.AQMAppPath, "还原"); 
        }

        /// <summary>
        /// 提示信息
        /// </summary>
        /// <param name="AsText"></param>
        private void MessageBoxShow(string AsText)
        {
            MessageBox.Show(AsText, "提示", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
        }

        /// <summary>
        /// 在标签上显示信息
        /// </summary>
        /// <param name="AsText"></param>
        private void ShowInfo(string AsText, bool AblClear = true, bool AblError = false)
        {
            // AblClear replaces the label text; otherwise the line is appended, which is how
            // AllAppStop lists several failures together.
            if (AblClear)
            {
                lbl_Info.Text = AsText + "\r\n";
            }
            else
            {
                lbl_Info.Text += AsText + "\r\n";
            }
            // Every status line is also written to the log.
            Tools.log(AsText);
            if (AblError)
            {
                // Before the window handle exists (the hidden self-check runs in the constructor)
                // Invoke would throw, so the message is shown directly.
                if (this.InvokeRequired)
                    this.Invoke(new dlgMessageBoxShow(MessageBoxShow), new object[] { AsText });
                else
                    MessageBoxShow(AsText);
            }
        }

       
        /// <summary>
        /// 显示当前正在等待信息
        /// </summary>
        /// <param name="AsInfo"></param>
        private void ShowWaiting(string AsInfo, bool AblFinished = false,bool AblError=false)
        {
            // The spinner is visible while work is pending and hidden when AblFinished is set.
            if (AblFinished)
            {
                pic_Working.Visible = false;
            }
            else
            {
                pic_Working.Visible = true;
            }
            // Empty text only toggles the spinner and leaves the label unchanged; CheckOnThread
            // relies on this to stop the spinner.
            if (AsInfo != "") ShowInfo(AsInfo, true, AblError);
        }



        /// <summary>
        /// 判断要下载的文件是不是补丁包
        /// </summary>
        /// <param name="AsFilename"></param>
        /// <param name="AsFilesCount"></param>
        /// <returns>要下载的文件,ture:下载源文件,False:下载FULL</returns>
        private bool CheckFullOrPatch(string AsFilename,string AsFilesCount)
        {
            
            bool rtVal = true;
            string fullTag = "[FULL]";
            //根据全包文件标签是否存在来判断 
            if (!AsFilename.Contains(fullTag) || Path.GetExtension(AsFilename).ToUpper() != ".ZIP") return true;
            // The text before the tag names a folder under the AQM directory; e.g. bin[FULL].zip
            // with count 12 checks <AQM path>bin and skips the download when that folder already
            // holds 12 or more top-level files.
            string strFile = AsFilename.Substring(0, AsFilename.IndexOf(fullTag));
            string strPath = _Cfg.AQMAppPath + strFile;
            if (Directory.Exists(strPath))
            {
                // A count that is not an integer makes int.Parse throw, and the exception
                // propagates out of AQMDownloadZip.
                int intCount = int.Parse(AsFilesCount);
                if (Directory.GetFiles(strPath).Length >= intCount)
                    rtVal = false;
            }
            
            return rtVal;
        }


        /// <summary>
        /// 下载中心服务器文件
        /// </summary>
        private string AQMDownloadZip()
        {
            DeletgateSetProgess dsg = new DeletgateSetProgess(ShowWaiting);

            // Maps each downloaded list name to its local path, for zip files only; extraction
            // waits until every download has finished.
            Dictionary<string,string> dicZip = new Dictionary<string,string>();
            string downPath = ""; 
            _xmlCommon = new XmlCommon(); 
            

            string centerURL = this.CenterURL;
            // The file list is read from the URL formed by the center URL plus the xmlFile_List
            // setting.
            _xmlCommon.XmlPath = centerURL + System.Configuration.ConfigurationManager.AppSettings["xmlFile_List"].ToString();
            // Downloads go to download\<center version>\ under the updater folder; zip contents
            // are extracted into its UpdateFiles subfolder, which becomes the upgrade source.
            string curVersionPath = _Cfg.AUpdateAppPath.TrimEnd(Path.DirectorySeparatorChar) + "\\download\\" + _Cfg.AppVersion_Center + Path.DirectorySeparatorChar;
            downPath = curVersionPath + "UpdateFiles\\";
 
            if (!Directory.Exists(downPath)) Directory.CreateDirectory(downPath);

            string TempFilePath;
            string TempDownLoadFileURL;


            XmlNodeList xmlNodeList = _xmlCommon.GetNodeList("//filelist");

            // Comma-prefixed names already queued, with [FULL] removed; e.g. once bin[FULL].zip is
            // taken, a later entry bin.zip with count NULL is skipped. The test is a substring
            // match.
            string downloadedFiles = "";
            foreach (XmlNode xmlNode in xmlNodeList)
            {
                 
                string filename = xmlNode.InnerText;
                string filescount = xmlNode.Attributes["count"].Value;
                filescount = filescount.ToUpper().Trim();
                // Entries with count NULL bypass the full-package check, are only compared against
                // earlier entries, and are never added to the list themselves.
                if (filescount == "NULL")  //扫描工程的时候，可能是空的。
                {
                    if (downloadedFiles.Contains("," + filename)) continue;
                }
                else
                {
                    // A non-NULL entry is downloaded only when CheckFullOrPatch allows it, and is
                    // then recorded for later NULL entries.
                    if (CheckFullOrPatch(filename, filescount))
                        downloadedFiles += "," + filename.Replace("[FULL]", "");
                    else
                        continue;
                }
                // Appending the current tick count as a query string gives every request a
                // distinct URL.
                TempDownLoadFileURL = centerURL + "/" + filename +"?"+DateTime.Now.Ticks.ToString();

                TempFilePath = curVersionPath + filename;

                dsg("正在下载文件 [" + filename + "].....");

                try
                {
                    // Rejects list names that resolve outside the version download folder, such as
                    // ones containing ..\ segments, before any file is deleted or written.
                    if (!IsInsideFolder(curVersionPath, TempFilePath))
                        throw new Exception("文件名无效：" + filename);
                    if (File.Exists(TempFilePath)) File.Delete(TempFilePath);
                    Tools.DownloadFile(TempDownLoadFileURL, TempFilePath);
                     
                    // A zip name listed twice makes Dictionary.Add throw, and the catch below
                    // reports that as a download error.
                    if (Path.GetExtension(TempFilePath).ToUpper().Equals(".ZIP")) dicZip.Add(filename, TempFilePath);
                }
                catch (Exception exp)
                {
                    // Any failure aborts the whole download, and the message is wrapped with the
                    // request URL.
                    throw new Exception("下载文件出错（" + TempDownLoadFileURL + "），详细信息：" + exp.Message);
                }
            
            
            }

            if (dicZip != null && dicZip.Count > 0)
            {
                foreach (KeyValuePair<string, string> kv in dicZip)
                {
                    dsg("正在解压文件 [" + kv.Key + "].....");

                    // All zips extract into the same UpdateFiles folder, in list order.
                    Tools.UnZip(kv.Value, downPath);
                    Thread.Sleep(10); 
                }
            }

            // Returns the extraction folder, not the download folder, so files downloaded without
            // a .zip extension stay in the version folder and are not part of what the upgrade
            // copies.
            return downPath;
        }

        /// <summary>
        /// 判断路径是否位于指定目录之内
        /// </summary>
        private static bool IsInsideFolder(string AsBasePath, string AsPath)
        {
            // Exactly one trailing separator stops a sibling such as ...\1.2.3x\a.zip from passing
            // as inside ...\1.2.3; GetFullPath resolves ..\ segments on both sides before
            // comparing.
            string basePath = Path.GetFullPath(AsBasePath).TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar;
            string fullPath = Path.GetFullPath(AsPath);
            // Windows paths are case-insensitive, so the prefix test ignores case.
            return fullPath.StartsWith(basePath, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// 保存中心服务器的版本
        /// </summary>
        /// <param name="SavePath"></param>
        /// <param name="Version"></param>
        private void SaveCenterVersion (string SavePath, string Version)
        {
            try
            {
                // Writes a root element holding one version element, with a UTF-8 declaration;
                // errors are swallowed, so a failed save goes unnoticed.
                XmlDocument doc = new XmlDocument();// 创建xml文档 

                XmlDeclaration xmldecl;
                xmldecl = doc.CreateXmlDeclaration("1.0", "utf-8", null);
                XmlNode root = doc.CreateElement("root");
                XmlElement node = doc.CreateElement("version");
                node.InnerText = Version;
                root.AppendChild(node);
                doc.AppendChild(root);

                //插入xml声明
                doc.InsertBefore(xmldecl, doc.DocumentElement);
                doc.Save(SavePath);
            }
            catch
            {
            }
 
        }

        private void btn_Check_Click(object sender, EventArgs e)
        {
             ShowWaiting("准备检查更新");
 
            {
                try
                {
                    this.btn_Check.Enabled = false;
                    // Lets the worker thread update controls directly, as in the constructor.
                    Control.CheckForIllegalCrossThreadCalls = false;
                    Thread checkThread = new Thread(CheckOnThread);
                    checkThread.IsBackground = true;
                    checkThread.Start();
                }
                catch
                {

                }
            }
       }
        private void CheckOnThread()
        {
            // Runs on a worker thread and sets controls directly, relying on the cross-thread
            // check being off.
            pic_Working.Visible = true;
            this.btn_Check.Enabled = false;
            {
                try
                {
                    CheckUpdate();
                }
                catch (Exception ex)
                {
                    // The exception is caught here, so the lines below still re-enable Check and
                    // stop the spinner.
                    ShowWaiting("检查更新发生错误，详细信息：" + ex.Message, true, true);
                }
            }

            this.btn_Check.Enabled = true; 
            ShowWaiting("", true); 
    
        }

        /// <summary>
        /// 检查是否有新版本发布
        /// </summary>
        /// <returns>成功获取中心服务器版本号返回 true,否则返回 false</returns>
        private bool CheckUpdate(bool AblShow = true)
        {
            // A fresh reader, repointed by TryGetCenterURLAndVersion at each candidate server and
            // then at the chosen server's version file.
            _xmlCommon = new XmlCommon();

            string localVersion, downVersion, sMemo;
            string currVerPath = _Cfg.AQMAppPath + CfgConst.AppVersionFilename;
            if (File.Exists(currVerPath))
            {
                _xmlCommon.XmlPath = currVerPath;
                localVersion = _xmlCommon.GetNodeValue("//version");
            }
            else
            {
                // A missing local version file counts as version 1.0.0.
                localVersion = "1.0.0";
            }
 
            if (AblShow) ShowWaiting("正在连接中心服务器...请稍候。");
            Thread.Sleep(500);

            // Searches for a reachable server and saves its version to the center-version file in
            // the updater folder.
            string sCenterURL = TryGetCenterURLAndVersion(AblShow,true);
            if (sCenterURL == "") {
                if (AblShow) ShowWaiting("未成功连接到中心服务器！", true);
                return false;
            }

            // Reads the version, and later the memo, from the chosen server's version file.
            _xmlCommon.XmlPath = sCenterURL + CfgConst.AppVersionFilename; 
            downVersion = _xmlCommon.GetNodeValue("//version");
            if (downVersion != "")
            {
                
                // Both versions are stored only when the server version was read; AQMBackupFiles
                // and AQMDownloadZip build their folder names from them.
                _Cfg.AppVersion_Local = localVersion;
                _Cfg.AppVersion_Center = downVersion;
                if (CompareVersion(localVersion, downVersion))
                {
                   
                    if (AblShow)
                    {
                        btn_Upgrade.Enabled = true;
                        sMemo = _xmlCommon.GetNodeValue("//memo");
                        sMemo = "发现新版本：V" + downVersion + "\r\n请点击立即升级按钮可升级到本最新版本。\r\n\r\n" + sMemo;
                        ShowWaiting(sMemo, true);
                    }
                    // Returns true whether or not an upgrade is available; false only means the
                    // server version could not be obtained.
                    return true;
                }
                else
                {
                   
                    if (AblShow)
                    {
                        btn_Upgrade.Enabled = false;
                        ShowWaiting("当前已是最新版本！（" + downVersion + "）", true);
                    }
                    return true;
                }

            }
            else
            {
                if (AblShow)
                {
                    ShowWaiting("未能正确获取中心服务器上最新版本号，请重新尝试！", true);
                }
                return false;
            }
        }

        /// <summary>
        /// 退出系统
        /// </summary>
        private void btn_Close_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// 判断是否可升级新版本
        /// </summary>
        /// <param name="localVersion"></param>
        /// <param name="centerVersion"></param>
        /// <returns></returns>
        private bool CompareVersion(string localVersion, string centerVersion)
        {
            // Compares the first three dot-separated parts numerically, most significant first;
            // e.g. local 1.9.0 against center 1.10.0 gives true because 10 > 9, while 1.2.3
            // against 1.2.3 gives false.
            bool rtvalue = false;
            string[] localArr = localVersion.Split('.');
            string[] centerArr = centerVersion.Split('.');

            try
            {
                // Either version with fewer than three parts gives false, parts after the third
                // are ignored, and a non-numeric part makes Convert throw, which the catch turns
                // into false.
                if (localArr.Length >= 3 && centerArr.Length >= 3)
                {
                    if (Convert.ToDecimal(centerArr[0]) > Convert.ToDecimal(localArr[0]))
                    {
                        rtvalue = true;
                    }
                    else if (Convert.ToDecimal(centerArr[0]) == Convert.ToDecimal(localArr[0]))
                    {
                        if (Convert.ToDecimal(centerArr[1]) > Convert.ToDecimal(localArr[1]))
                        {
                            rtvalue = true;
                        }
                        else if (Convert.ToDecimal(centerArr[1]) == Convert.ToDecimal(localArr[1]))
                        {
                            if (Convert.ToDecimal(centerArr[2]) > Convert.ToDecimal(localArr[2]))
                            {
                                rtvalue = true;
                            }
                            else if (Convert.ToDecimal(centerArr[2]) == Convert.ToDecimal(localArr[2]))
                            {
                                rtvalue = false;
                            }
                            else if (Convert.ToDecimal(centerArr[2]) < Convert.ToDecimal(localArr[2]))
                            {
                                rtvalue = false;
                            }
                        }
                        else if (Convert.ToDecimal(centerArr[1]) < Convert.ToDecimal(localArr[1]))
                        {
                            rtvalue = false;
                        }
                    }
                    else if (Convert.ToDecimal(centerArr[0]) < Convert.ToDecimal(localArr[0]))
                    {
                        rtvalue = false;
                    }
                }
            }
            catch {
            }
            return rtvalue;
        }

        /// <summary>
        /// 在线更新程序自身自检
        /// </summary>
        private void SelfUpgradeThread(object Aobj)   //在线更新 自升级启动步骤。
        {
            // Check and Close stay disabled while the updater checks itself.
            btn_Check.Enabled = false;
            btn_Close.Enabled = false;
            bool ablCheckAQM = (bool) Aobj;
            bool ablReCheck = false;

            // A missing local updater version file counts as 0.0.0, so any server version above
            // that triggers a self-upgrade.
            string LocalVersion = "0.0.0";
            string ServerVersion, info;
            string localFile = _Cfg.AUpdateAppPath + "\\" + CfgConst.AppVersionFilename_XHU;
            string serverFile = "";

  
            XmlCommon localXmlCommon = new XmlCommon(); 
            XmlCommon serverXmlCommon=new XmlCommon(); 

            try
            {
                if (File.Exists(localFile))
                {
                    localXmlCommon.XmlPath = localFile;
                    LocalVersion = localXmlCommon.GetNodeValue("//version");
                }
               
                Tools.log("正在连接中心服务器检查更新.");
                // Reading CenterURL runs the server search when no URL is cached and fills
                // _sCenterURL.
                if (CenterURL == "")
                {
                    ShowWaiting("未成功连接中心服务器，请确认网络是否正常！", true);
                    return ;
                }

                // Makes sure the cached URL ends in '/' before the AutoUpdate/ paths are appended.
                if (!(_sCenterURL[_sCenterURL.Length - 1] == '/')) _sCenterURL += "/";
                serverFile = _sCenterURL + "AutoUpdate/" + CfgConst.AppVersionFilename_XHU;

                serverXmlCommon.XmlPath = serverFile;
                ServerVersion = serverXmlCommon.GetNodeValue("//version");
                if (ServerVersion != "")
                {
                    if (CompareVersion(LocalVersion, ServerVersion))
                    {
                        
                        info = "正在升级更新程序(" + LocalVersion + ")到新版本（" + ServerVersion + "）...请稍候 ";
                        ShowWaiting(info,false);

                        string Center_ZipFile = serverXmlCommon.GetNodeValue("//DownloadZipFile");
                        // ablReCheck takes the result of the download and installation.
                        ablReCheck = SelfDownLoadZipAndUpgrade(Center_ZipFile);
                    }
                    else
                    {
                        // The updater is already current, so the application check can follow.
                        ablReCheck = true;
                    }
                }
                else
                {
                     
                    ShowWaiting("获取更新程序服务器版本信息失败，请确认网络正常并重启更新程序！", true);
                    // The application check still runs after a failed server version read.
                    ablReCheck = true;
                }
            }
            catch (Exception ex)
            {
                // An exception leaves ablReCheck false, so no application check follows.
                ShowWaiting("在线更新程序自检发生错误，详细信息："+ex.Message, true,true);
            }
            finally
            {
                btn_Close.Enabled = true;

            }

            // Both flags must be set; PerformClick runs btn_Check_Click, which starts the
            // application check on its own worker thread.
            if (ablReCheck & ablCheckAQM)
            {
                btn_Check.Enabled = true;
                btn_Check.PerformClick();
            }
        }

        /// <summary>
        /// 升级新的更新程序版本
        /// </summary>
        /// <param name="AsDownloadZipFilename"></param>
        /// <returns></returns>
        private bool SelfDownLoadZipAndUpgrade(string AsDownloadZipFilename)
        {
            bool rtVal = false;
            //下载
            string downPath = _Cfg.AUpdateDownloadPath ;
            string zipFile = downPath.TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar.ToString() + "XHUpdate.zip";
            try
            {
                // The download folder is deleted and recreated, so each self-upgrade starts from
                // an empty folder.
                if (Directory.Exists(downPath)) Directory.Delete(downPath, true);
                Thread.Sleep(50);
                if (!Directory.Exists(downPath)) Directory.CreateDirectory(downPath);

                string TempDownLoadFileURL = _sCenterURL + "AutoUpdate/" + AsDownloadZipFilename + "?" + DateTime.Now.Ticks.ToString();

                string localFileURL = _sCenterURL + "AutoUpdate/"+CfgConst.AppVersionFilename_XHU + "?" + DateTime.Now.Ticks.ToString();
               
                Tools.log("下载文件："+TempDownLoadFileURL);
                // The updater zip and then the updater version file are downloaded into the same
                // folder before installation.
                Tools.DownloadFile(TempDownLoadFileURL, zipFile);
                Tools.DownloadFile(localFileURL, _Cfg.AUpdateDownloadPath + CfgConst.AppVersionFilename_XHU);

                rtVal = true;

            }
            catch(Exception ex){
                ShowWaiting("下载更新程序发生错误，详细信息："+ex.Message, true,true);
            }

            if (rtVal)
            {
                // Installation runs only after a complete download.
                rtVal = SelfStartUpgrade(zipFile);
            }
            return rtVal;
        }

        /// <summary>
        /// 启动升级
        /// </summary>
        /// <param name="AsFullZipFile"></param>
        private bool SelfStartUpgrade(string AsFullZipFile)
        { 
            bool rtVal = true;
            // Extraction goes into the same folder that already holds the downloaded zip and
            // version file.
            string unzipPath = _Cfg.AUpdateDownloadPath; 
            string sourceFile, targetFile;

            string zipBackupPath = _Cfg.AUpdateBackupPath;
            try
            {
                Tools.log("准备升级更新程序。移动和备份更新程序。");
                //如果备份目录存在 则删除
                if (Directory.Exists(zipBackupPath)) Directory.Delete(zipBackupPath, true);
                Thread.Sleep(50); 
                if (!Directory.Exists(zipBackupPath)) Directory.CreateDirectory(zipBackupPath);

                Tools.log("正在解压文件: " + AsFullZipFile);
                Tools.UnZip(AsFullZipFile, unzipPath); 
                List<string> newFiles = Tools.GetFileList(unzipPath, SearchOption.AllDirectories); 
               
                if (newFiles != null && newFiles.Count==0)
                {
                    ShowWaiting("下载后文件解压未成功（没有发现解压后的文件），请重新启动更新程序并重试！", true, true);
                    return false;
                }
                string localFileURL = _sCenterURL + "AutoUpdate/" + CfgConst.AppVersionFilename_XHU + "?" + DateTime.Now.Ticks.ToString();
               
                Tools.log("下载文件：" + localFileURL);
                // The version file already sits in this folder from the earlier download, so the
                // loop below copies it into the updater folder with the rest, and the next
                // self-check reads the new version.
                Tools.DownloadFile(localFileURL, _Cfg.AUpdateDownloadPath + CfgConst.AppVersionFilename_XHU);

                foreach (string s in newFiles)
                {
                    // The downloaded zip lies in the same folder, so .zip files are skipped.
                    if (Path.GetExtension(s).ToLower() == ".zip") continue; 
                     
                    // Only the file name is kept, so files from subfolders of the zip land
                    // directly in the updater folder.
                    string fn = Path.GetFileName(s); 
                    //当前的程序文件=》更新文件
                    sourceFile = _Cfg.AUpdateAppPath + fn;
                    targetFile = zipBackupPath + fn; 
 
                    //备份旧版本
                    if (File.Exists(sourceFile))
                    {
                        Tools.log("备份旧版本文件：" + sourceFile + " 到 " + targetFile);
                        // Moving the current file away frees its name for the new copy and keeps
                        // the original for restoring.
                        File.Move(sourceFile, targetFile);
                    }
                    //更新文件=》当前文件
                    Tools.log("正在升级文件：" + s); 
                    File.Copy(s, sourceFile, true); 
                }
                ShowWaiting("升级更新程序完成，程序将自动重启...", true);
            }
            catch (Exception ex)
            {
                rtVal = false;
                ShowWaiting("升级更新程序失败，开始还原更新程序。详细信息："+ex.Message, false, true);
                //还原
                string dt = DateTime.Now.ToString("yyyyMMdd_hhmmss");

                List<string> backupFiles = Tools.GetFileList(zipBackupPath, SearchOption.AllDirectories);
                foreach (string s in backupFiles)
                {
                    targetFile = s; 
                    string fn = Path.GetFileName(targetFile);
                    sourceFile = _Cfg.AUpdateAppPath + fn; 
                    // A file already at the target is renamed with a .Del suffix first, because
                    // File.Move fails when its destination exists.
                    if (File.Exists(sourceFile))
                    {
                        FileInfo fi = new FileInfo(sourceFile); 
                        fi.MoveTo(sourceFile+".Del"+dt); 
                    }
                    File.Move(targetFile, sourceFile);  
                }
                Tools.log("更新程序的所有文件已还原。");
                ShowWaiting("更新程序的所有文件已还原，程序将自动重启...", true);
            }
            // Both success and completed restore reach this restart: wait two seconds, start the
            // updater executable from its folder with the original arguments, then exit this
            // instance.
            Thread.Sleep(2000);
            ProcessManager.StartProcess(_Cfg.AUpdateAppPath + "LansaNo.exe", _RunAgrs);
            Thread.Sleep(100);
            
            Application.Exit();
            return rtVal;
 
        }
         

        /// <summary>
        /// 获取最新版本号及提供升级包的中心服务器地址
        /// </summary>
        /// <param name="AblShow">显示信息</param>
        /// <param name="AblSaveVersionToFile">版本号是否保存到文件</param>
        /// <returns>中心服务器地址</returns>
        public string TryGetCenterURLAndVersion(bool AblShow = true, bool AblSaveVersionToFile = false)
        {
            if (_xmlCommon == null) _xmlCommon = new XmlCommon();
            string strURL, defaultCenter;
            string rtURL = "";
            string rtVersion="";

            Tools.log("在线检查更新...");

            defaultCenter = "";
            // Tries the DefaultCenter setting first; TryConnect writes the key it used back into
            // defaultCenter.
            rtVersion = TryConnect(ref rtURL,  ref defaultCenter); 

            if (rtVersion == "")
            {
                // Falls back to CenterURL1 through CenterURL5 in order, skipping the key already
                // tried, and stops at the first that returns a version; e.g. if DefaultCenter
                // names CenterURL2 and it fails, keys 1, 3, 4 and 5 are tried.
                for (int i = 1; i <= 5; i++)
                {
                    strURL = "CenterURL" + Convert.ToString(i);
                    if (strURL == defaultCenter) continue;
                    try
                    {
                        Tools.log("正在连接第" + Convert.ToString(i) + "个中心:" + strURL);
                        rtVersion = TryConnect(ref rtURL, ref strURL);
                        if (rtVersion != "") break;
                    }
                    catch (Exception exp)
                    {
                        Tools.log("连接第" + Convert.ToString(i) + "个中心（"+strURL+"）时出错。详细信息："+exp.Message);
                    }
                }

            }

            if (rtVersion != "")
            {
                if (AblSaveVersionToFile)
                {
                    string saveFile = _Cfg.AUpdateAppPath + CfgConst.AppCenterVersionFilename;
                    SaveCenterVersion(saveFile, rtVersion);
                }
 
            }
            else
            {
                // No version means no usable server, so the URL is blanked even when a key was
                // resolved.
                rtURL = "";  
                if (AblShow)
                {
                    ShowWaiting("未成功连接中心服务器，请检查网络！", true);
                    // Re-enables Check so the user can retry, but only when AblShow is set.
                    btn_Check.Enabled = true;
                }
            }
            // Placeholder used only in the log line; the method returns the URL, not the version.
            if (rtVersion=="") rtVersion = "未检测到。";
           Tools.log("最新版本号：" + rtVersion);

            return rtURL;
        }

        /// <summary>
        /// 连接中心
        /// </summary>
        /// <param name="AsCenterURL"></param>
        /// <param name="AsCenter"></param>
        /// <returns></returns>
        private string TryConnect(ref string AsCenterURL, ref string AsCenter)
        {
            string version = "";
            try
            {
                //获取默认中心值
                if (AsCenter == "") 
                {
                    // An empty key means starting from the key named in the DefaultCenter setting.
                    AsCenter = System.Configuration.ConfigurationManager.AppSettings["DefaultCenter"].Trim();
                }
                //获取对应的地址
                AsCenterURL = System.Configuration.ConfigurationManager.AppSettings[AsCenter].Trim();
            }
            catch
            {
                // A missing setting makes Trim throw on null, which is reported here as no
                // version, without logging.
                return "";
            }
            
            try
            {
                if (_xmlCommon == null) _xmlCommon = new XmlCommon();
                // The version file is read from the center URL plus a backslash and the version
                // file name.
                _xmlCommon.XmlPath = AsCenterURL + "\\" + CfgConst.AppVersionFilename;

                // Every caller treats an empty result as an unreachable server.
                version = _xmlCommon.GetNodeValue("//version");
                //如果成功则将默认的中心服务器保存
                if (version != "")
                {

                    // On success the chosen key is written back as DefaultCenter in the
                    // executable's config file and the cached section is refreshed, so later reads
                    // and the next run try this server first.
                    System.Configuration.Configuration cfg = System.Configuration.ConfigurationManager.OpenExeConfiguration(System.Configuration.ConfigurationUserLevel.None);
                    System.Configuration.AppSettingsSection appSection = (System.Configuration.AppSettingsSection)cfg.GetSection("appSettings");
                    // Throws when the config has no DefaultCenter entry; the catch below only logs
                    // it, and the version read above is still returned.
                    appSection.Settings["DefaultCenter"].Value = AsCenter;
                    cfg.Save();
                    ConfigurationManager.RefreshSection("appSettings");
                }

            }
            catch (Exception exp) { Tools.log("连接中心出错。详细信息：中心= "+AsCenter +"\r\n"+ exp.Message); }

            return version;
        }

        private void pnl_Bottom_DoubleClick(object sender, EventArgs e)
        {
            // Double-clicking the bottom panel creates a nested aa\xx\zz folder under the recorded
            // backup path.
            string testDir = _Cfg.AQMBackupPath + "aa\\xx\\zz";
            if (!Directory.Exists(testDir)) Directory.CreateDirectory(testDir);
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // Disposes the designer container only on explicit disposal, then lets the base form
            // release its own resources.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.pnl_Bottom = new System.Windows.Forms.Panel();
            this.btn_Close = new System.Windows.Forms.Button();
            this.btn_Check = new System.Windows.Forms.Button();
            this.btn_Upgrade = new System.Windows.Forms.Button();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.pic_Working = new System.Windows.Forms.PictureBox();
            this.pnl_main = new System.Windows.Forms.Panel();
            this.lbl_Info = new System.Windows.Forms.Label();
            this.pnl_Bottom.SuspendLayout();
            this.groupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pic_Working)).BeginInit();
            this.pnl_main.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnl_Bottom
            // 
            this.pnl_Bottom.Controls.Add(this.btn_Close);
            this.pnl_Bottom.Controls.Add(this.btn_Check);
            this.pnl_Bottom.Controls.Add(this.btn_Upgrade);
            this.pnl_Bottom.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.pnl_Bottom.Location = new System.Drawing.Point(8, 248);
            this.pnl_Bottom.Name = "pnl_Bottom";
            this.pnl_Bottom.Size = new System.Drawing.Size(486, 40);
            this.pnl_Bottom.TabIndex = 10;
            this.pnl_Bottom.DoubleClick += new System.EventHandler(this.pnl_Bottom_DoubleClick);
            // 
            // btn_Close
            // 
            this.btn_Close.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btn_Close.FlatAppearance.BorderColor = System.Drawing.Color.Gray;
            this.btn_Close.Location = new System.Drawing.Point(391, 6);
            this.btn_Close.Name = "btn_Close";
            this.btn_Close.Size = new System.Drawing.Size(92, 29);
            this.btn_Close.TabIndex = 10;
            this.btn_Close.Text = "关闭(&X)";
            this.btn_Close.UseVisualStyleBackColor = true;
            this.btn_Close.Click += new System.EventHandler(this.btn_Close_Click);
            // 
            // btn_Check
            // 
            this.btn_Check.FlatAppearance.BorderColor = System.Drawing.Color.Gray;
            this.btn_Check.Location = new System.Drawing.Point(3, 6);
            this.btn_Check.Name = "btn_Check";
            this.btn_Check.Size = new System.Drawing.Size(92, 29);
            this.btn_Check.TabIndex = 9;
            this.btn_Check.Text = "检查更新(&C)";
            this.btn_Check.UseVisualStyleBackColor = true;
            this.btn_Check.Click += new System.EventHandler(this.btn_Check_Click);
            // 
            // btn_Upgrade
            // 
            this.btn_Upgrade.FlatAppearance.BorderColor = System.Drawing.Color.Gray;
            this.btn_Upgrade.Location = new System.Drawing.Point(113, 6);
            this.btn_Upgrade.Name = "btn_Upgrade";
            this.btn_Upgrade.Size = new System.Drawing.Size(92, 29);
            this.btn_Upgrade.TabIndex = 8;
            this.btn_Upgrade.Text = "立即升级(&U)";
            this.btn_Upgrade.UseVisualStyleBackColor = true;
            this.btn_Upgrade.Click += new System.EventHandler(this.btn_Upgrade_Click);
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.pic_Working);
            this.groupBox1.Controls.Add(this.pnl_main);
            this.groupBox1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.groupBox1.Location = new System.Drawing.Point(8, 12);
            this.groupBox1.Margin = new System.Windows.Forms.Padding(0);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Padding = new System.Windows.Forms.Padding(3, 3, 3, 5);
            this.groupBox1.Size = new System.Drawing.Size(486, 236);
            this.groupBox1.TabIndex = 11;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "提示信息";
            // 
            // pic_Working
            // 
            this.pic_Working.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Zoom;
            this.pic_Working.ErrorImage = null;
            this.pic_Working.Image = global::LansaNo.Properties.Resources.loading;
            this.pic_Working.InitialImage = null;
            this.pic_Working.Location = new System.Drawing.Point(225, 90);
            this.pic_Working.Name = "pic_Working";
            this.pic_Working.Size = new System.Drawing.Size(58, 59);
            this.pic_Working.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.pic_Working.TabIndex = 9;
            this.pic_Working.TabStop = false;
            this.pic_Working.Visible = false;
            // 
            // pnl_main
            // 
            this.pnl_main.AutoScroll = true;
            this.pnl_main.Controls.Add(this.lbl_Info);
            this.pnl_main.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnl_main.Location = new System.Drawing.Point(3, 17);
            this.pnl_main.Name = "pnl_main";
            this.pnl_main.Size = new System.Drawing.Size(480, 214);
            this.pnl_main.TabIndex = 11;
            // 
            // lbl_Info
            // 
            this.lbl_Info.Font = new System.Drawing.Font("微软雅黑", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.lbl_Info.Location = new System.Drawing.Point(24, 17);
            this.lbl_Info.Name = "lbl_Info";
            this.lbl_Info.Size = new System.Drawing.Size(441, 188);
            this.lbl_Info.TabIndex = 10;
            this.lbl_Info.Text = "更新提示（版本1.0.0）";
            // 
            // FrmMain
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.ClientSize = new System.Drawing.Size(502, 291);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.pnl_Bottom);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FrmMain";
            this.Padding = new System.Windows.Forms.Padding(8, 12, 8, 3);
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "在线更新系统";
            this.TopMost = true;
            this.Load += new System.EventHandler(this.FrmMain_Load);
            this.pnl_Bottom.ResumeLayout(false);
            this.groupBox1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pic_Working)).EndInit();
            this.pnl_main.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion


    }
}
