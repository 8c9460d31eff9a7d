/*
 * Tests the updater at two levels. UpdaterJobTests runs whole jobs against an UpdaterSite, either
 * driving FrmMain's private methods in its own AppDomain or running LansaNo.exe under mono with
 * -check or -upgrade. It judges each job by the files, label text and log lines left behind.
 * UpdaterRuleTests calls single private rules on FrmMain objects made without running a
 * constructor.
 */
using System.IO;
using System.Reflection;
using System.Runtime.Serialization;
using XHUpdate;
using Xunit;

namespace MILETEC.Tests.Updater
{
    public class UpdaterJobTests
    {
        // Job 1: the Check button's work (CheckOnThread) against a newer, an equal and a down centre.
        [Theory]
        [InlineData("4.1.0", true, "发现新版本：V4.1.0", true)]
        [InlineData("4.0.11", true, "当前已是最新版本！（4.0.11）", false)]
        [InlineData("4.1.0", false, "未成功连接到中心服务器！", false)]
        public void ManualCheckReportsCentreVersion(string centreVersion, bool up, string info, bool upgradeEnabled)
        {
            // Each case pairs the centre version and reachability with the expected label prefix
            // and Upgrade button state.
            using (UpdaterSite site = new UpdaterSite(centreVersion, centreUp: up))
            {
                FrmMainDriver frm = site.NewDriver();
                frm.Create();
                // CheckOnThread runs synchronously on the test thread, so the label and button are
                // settled when it returns.
                frm.Call("CheckOnThread");
                // StartsWith, not Equal, because for a newer version the label also carries the
                // memo from the centre's AppVersion.xml.
                Assert.StartsWith(info, frm.Info);
                if (upgradeEnabled) Assert.Contains("测试说明", frm.Info);
                Assert.Equal(upgradeEnabled, frm.UpgradeEnabled);
            }
        }

        // Job 2: after a check finds a newer version, the Upgrade button's work (AQMDownloadAndUpgrade).
        [Fact]
        public void UpgradeBacksUpCopiesNewFilesAndStartsProcesses()
        {
            using (UpdaterSite site = new UpdaterSite())
            {
                FrmMainDriver frm = site.NewDriver();
                frm.Create();
                // The upgrade is invoked only after a check on the same form instance.
                frm.Call("CheckOnThread");
                frm.Call("AQMDownloadAndUpgrade");

                // The version comes from Pkg.zip, New.txt is added, and Setting.ini stays "old"
                // because the package holds no such file.
                Assert.Contains("4.1.0", site.Read("AppVersion.xml"));
                Assert.Equal("new", site.Read("Config", "New.txt"));
                Assert.Equal("old", site.Read("Config", "Setting.ini"));
                // The backup folder is named after the pre-upgrade version 4.0.11 and must hold
                // exactly one zip.
                string[] zips = Directory.GetFiles(Path.Combine(site.Update, "backup", "4.0.11"), "*.zip");
                Assert.Single(zips);
                string unzipped = Path.Combine(site.Root, "bak");
                Tools.UnZip(zips[0], unzipped);
                Assert.Contains("4.0.11", File.ReadAllText(Path.Combine(unzipped, "AppVersion.xml")));
                // update\ is absent from the backup, as the local ZipBakExclude.list ("update\n")
                // lists it.
                Assert.False(Directory.Exists(Path.Combine(unzipped, "update")));
                Assert.True(site.WaitLog("系统升级成功!", 5));
                // Polls up to 50 times, 100 ms apart, about 5 s, for the file start.sh writes.
                for (int i = 0; i < 50 && !File.Exists(Path.Combine(site.App, "started.txt")); i++) System.Threading.Thread.Sleep(100);
                Assert.True(File.Exists(Path.Combine(site.App, "started.txt")));
            }
        }

        // Job 3: LansaNo.exe -check saves the centre version beside the updater and exits without a window.
        [Fact]
        public void BackgroundCheckSavesCentreVersion()
        {
            // Centre version 4.2.3 differs from the local 4.0.11, so the saved file proves it came
            // from the centre.
            using (UpdaterSite site = new UpdaterSite("4.2.3"))
            {
                var p = site.Run("-check");
                // A false return means the process was still running after 60 s.
                Assert.True(p.WaitForExit(60000));
                Assert.Contains("<version>4.2.3</version>", site.Read("update", "AppCenterVersion.xml"));
            }
        }

        // Job 4: a newer AutoUpdate version swaps in the updater's new files, keeps the old ones, restarts.
        [Fact]
        public void SelfUpgradeSwapsUpdaterFilesAndRestarts()
        {
            // Centre updater version 1.0.1 against the local 1.0.0 makes the -check run upgrade
            // the updater itself.
            using (UpdaterSite site = new UpdaterSite(xhuCentreVersion: "1.0.1"))
            {
                var p = site.Run("-check");
                Assert.True(p.WaitForExit(60000));
                // The new AppVersion_XHU.xml comes from the centre's AutoUpdate folder, and the
                // list containing "log" comes from XHUpdate.zip.
                Assert.Contains("1.0.1", site.Read("update", "AppVersion_XHU.xml"));
                Assert.Contains("log", site.Read("update", "ZipBakExclude.list"));
                // The replaced files are kept unchanged under update\backup\XHUpdate.
                Assert.Contains("1.0.0", site.Read("update", "backup", "XHUpdate", "AppVersion_XHU.xml"));
                Assert.Equal("update\n", site.Read("update", "backup", "XHUpdate", "ZipBakExclude.list"));
                // the restarted updater runs -check again and finds its own version current
                Assert.True(site.WaitLog("LansaNo.exe -check"));
                // Pauses 4 s before Dispose kills nothing and deletes Root, since the restarted
                // updater is not tracked here.
                System.Threading.Thread.Sleep(4000);
            }
        }

        // A self-check error met before any window exists (the updater's zip is missing) is shown, not a crash.
        [Fact]
        public void BackgroundCheckShowsSelfCheckError()
        {
            using (UpdaterSite site = new UpdaterSite(xhuCentreVersion: "1.0.1"))
            {
                // Removing the zip leaves the version file advertising 1.0.1 but makes its
                // download fail.
                File.Delete(Path.Combine(site.Centre, "AutoUpdate", "XHUpdate.zip"));
                var p = site.Run("-check");
                try
                {
                    Assert.True(site.WaitLog("下载更新程序发生错误"));
                    // the message box holds the process open
                    Assert.False(p.WaitForExit(3000));
                }
                finally
                {
                    // The child is killed in finally so a failed assertion does not leave it
                    // holding files under Root.
                    if (!p.HasExited) p.Kill();
                }
            }
        }

        // Job 5: LansaNo.exe -upgrade keeps its window open and checks.
        [Fact]
        public void UpgradeArgumentOpensWindow()
        {
            using (UpdaterSite site = new UpdaterSite())
            {
                var p = site.Run("-upgrade");
                try
                {
                    Assert.True(site.WaitLog("发现新版本：V4.1.0"));
                    // -upgrade leaves the window open after the check has logged its result.
                    Assert.False(p.HasExited);
                }
                finally
                {
                    if (!p.HasExited) p.Kill();
                }
            }
        }
    }

    public class UpdaterRuleTests
    {
        /// <summary>
        /// Same reflection as FrmMainDriver.Call but on a local object, with no AppDomain involved.
        /// </summary>
        private static object Call(object frm, string method, params object[] args) =>
            typeof(FrmMain).GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(frm, args);

        [Theory]
        [InlineData("4.0.11", "4.1.0", true)]
        [InlineData("1.2.9", "1.10.0", true)]
        [InlineData("2.0.0", "1.9.9", false)]
        [InlineData("4.1.0", "4.1.0", false)]
        public void CenterVersionIsNewer(string local, string centre, bool newer)
        {
            // No constructor runs, so no window or config is loaded; CompareVersion is called on
            // bare fields.
            object frm = FormatterServices.GetUninitializedObject(typeof(FrmMain));
            Assert.Equal(newer, Call(frm, "CompareVersion", local, centre));
        }

        // A [FULL] package is fetched only when its folder holds fewer files than its count.
        [Theory]
        [InlineData("Config[FULL].zip", "1", false)]
        [InlineData("Config[FULL].zip", "2", true)]
        [InlineData("Other[FULL].zip", "1", true)]
        [InlineData("Pkg.zip", "1", true)]
        public void FullPackageDownloadedOnlyWhenFolderIncomplete(string file, string count, bool download)
        {
            // Only the application folder is needed, so no server is started.
            using (UpdaterSite site = new UpdaterSite(centreUp: false))
            {
                object frm = FormatterServices.GetUninitializedObject(typeof(FrmMain));
                // Only AQMAppPath is set, with a trailing separator, as the base under which the
                // package's folder is counted.
                typeof(FrmMain).GetField("_Cfg", BindingFlags.NonPublic | BindingFlags.Instance)
                    .SetValue(frm, new CfgConst { AQMAppPath = site.App + Path.DirectorySeparatorChar });
                Assert.Equal(download, Call(frm, "CheckFullOrPatch", file, count));
            }
        }

        // On an upgrade error the backup taken first is restored over the application folder.
        [Fact]
        public void RestoreBringsBackBackedUpFiles()
        {
            using (UpdaterSite site = new UpdaterSite(centreUp: false))
            {
                FrmMainDriver frm = site.NewDriver();
                frm.Create();
                // The backup is filed under this version, as in the upgrade test's backup\4.0.11
                // folder.
                frm.SetCfg("AppVersion_Local", "4.0.11");
                frm.Call("AQMBackupFiles");
                // Both files are overwritten after the backup, so only a real restore returns
                // their old contents.
                UpdaterSite.Write(site.App, "AppVersion.xml", "broken");
                UpdaterSite.Write(Path.Combine(site.App, "Config"), "Setting.ini", "broken");
                frm.Call("RestoreAppFiles");
                Assert.Contains("4.0.11", site.Read("AppVersion.xml"));
                Assert.Equal("old", site.Read("Config", "Setting.ini"));
            }
        }
    }
}
