/*
 * Builds a throwaway update centre and application folder under the temp directory so the updater
 * can be run against them. The constructor writes the centre's version files and zips, an old
 * application, and an update\ folder holding LansaNo.exe and its config. It then points every
 * centre URL at a free loopback port and, unless told otherwise, serves the centre there with
 * python3. Tests then run the updater through NewDriver (in-process, in a separate AppDomain) or
 * Run (as a mono child process), and read results through Read and WaitLog. Dispose stops the
 * server and deletes everything under Root.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using XHUpdate;

namespace MILETEC.Tests.Updater
{
    /// <summary>
    /// A temp update centre (served by python3 -m http.server on a free 127.0.0.1 port, or left down)
    /// and a temp application folder with the updater in its update\ folder.
    /// </summary>
    internal sealed class UpdaterSite : IDisposable
    {
        public readonly string Root, Centre, App, Update;
        public readonly int Port;
        private readonly Process _http;

        public UpdaterSite(string centreVersion = "4.1.0", string xhuCentreVersion = "1.0.0", bool centreUp = true)
        {
            // A fresh GUID per site keeps parallel or leftover sites from sharing a folder; every
            // other path hangs off Root, so one recursive delete in Dispose removes all of it.
            Root = Path.Combine(Path.GetTempPath(), "xhu_" + Guid.NewGuid().ToString("N"));
            Centre = Path.Combine(Root, "centre");
            App = Path.Combine(Root, "app");
            Update = Path.Combine(App, "update");

            Write(Centre, "AppVersion.xml", "<root><version>" + centreVersion + "</version><memo>测试说明</memo></root>");
            Write(Centre, "FileList.xml", "<root><filelist><file count=\"NULL\">Pkg.zip</file></filelist></root>");
            // The package contents are staged in Root\pkg and zipped into the centre as Pkg.zip,
            // so an upgrade brings version centreVersion plus Config\New.txt but no Setting.ini.
            Write(Path.Combine(Root, "pkg"), "AppVersion.xml", "<root><version>" + centreVersion + "</version></root>");
            Write(Path.Combine(Root, "pkg", "Config"), "New.txt", "new");
            Tools.Zip(Path.Combine(Centre, "Pkg.zip"), Path.Combine(Root, "pkg"), "");
            Write(Path.Combine(Centre, "AutoUpdate"), "AppVersion_XHU.xml",
                "<root><version>" + xhuCentreVersion + "</version><DownloadZipFile>XHUpdate.zip</DownloadZipFile></root>");
            // The updater's own zip holds only this exclusion list, whose extra "log" line lets
            // the self-upgrade test tell the new list from the local "update\n" one.
            Write(Path.Combine(Root, "xhu"), "ZipBakExclude.list", "update\nlog\n");
            Tools.Zip(Path.Combine(Centre, "AutoUpdate", "XHUpdate.zip"), Path.Combine(Root, "xhu"), "");

            // The installed version 4.0.11 is below the default centre version 4.1.0, so a default
            // site always has an upgrade waiting.
            Write(App, "AppVersion.xml", "<root><version>4.0.11</version><BuildDate>2026</BuildDate></root>");
            Write(App, "METV5.exe", "old");
            Write(Path.Combine(App, "Config"), "Setting.ini", "old");
            // The script writes started.txt beside itself, which the upgrade test polls for to see
            // that StartProcess ran.
            Write(App, "start.sh", "#!/bin/sh\necho started > \"$(dirname \"$0\")/started.txt\"\n");
            // The script must be executable before the updater can launch it as StartProcess.
            Process.Start("chmod", "+x \"" + Path.Combine(App, "start.sh") + "\"").WaitForExit();

            Write(Update, "AppVersion_XHU.xml", "<root><version>1.0.0</version></root>");
            // The assembly that defines FrmMain is copied in as the updater executable, so mono
            // runs that same code.
            File.Copy(typeof(FrmMain).Assembly.Location, Path.Combine(Update, "LansaNo.exe"));
            Write(Update, "ZipBakExclude.list", "update\n");

            // Binding port 0 lets the OS pick a free port, which is read back and released so
            // python3 can bind it and the config URLs can name it.
            TcpListener l = new TcpListener(IPAddress.Loopback, 0);
            l.Start();
            Port = ((IPEndPoint)l.LocalEndpoint).Port;
            l.Stop();
            string url = "http://127.0.0.1:" + Port + "/";
            Write(Update, "LansaNo.exe.config", "<?xml version=\"1.0\" encoding=\"utf-8\"?><configuration><appSettings>" +
                "<add key=\"DefaultCenter\" value=\"CenterURL1\" />" +
                "<add key=\"CenterURL1\" value=\"" + url + "\" /><add key=\"CenterURL2\" value=\"" + url + "\" />" +
                "<add key=\"CenterURL3\" value=\"" + url + "\" /><add key=\"CenterURL4\" value=\"" + url + "\" />" +
                "<add key=\"CenterURL5\" value=\"" + url + "\" /><add key=\"xmlFile_List\" value=\"FileList.xml\" />" +
                "<add key=\"KillProcess\" value=\"\" /><add key=\"KillService\" value=\"\" />" +
                "<add key=\"StartProcess\" value=\"start.sh\" /><add key=\"StartService\" value=\"\" />" +
                "<add key=\"DBUpDateProcess\" value=\"\" /></appSettings></configuration>");

            // With the centre down, _http stays null and nothing listens on Port, so connections
            // to every configured URL fail.
            if (!centreUp) return;
            _http = Process.Start(new ProcessStartInfo("python3",
                "-m http.server " + Port + " --bind 127.0.0.1 --directory \"" + Centre + "\"")
            { UseShellExecute = false, RedirectStandardOutput = true, RedirectStandardError = true });
            // Polls up to 100 times, 100 ms apart, about 10 s, returning at the first successful
            // connect; if the server never answers, the constructor still returns normally.
            for (int i = 0; i < 100; i++)
            {
                try { using (new TcpClient("127.0.0.1", Port)) return; }
                catch (SocketException) { Thread.Sleep(100); }
            }
        }

        public static void Write(string dir, string name, string text)
        {
            Directory.CreateDirectory(dir);
            File.WriteAllText(Path.Combine(dir, name), text);
        }

        public string Read(params string[] path) => File.ReadAllText(Path.Combine(App, Path.Combine(path)));

        /// <summary>Starts update\LansaNo.exe under mono with the given arguments.</summary>
        public Process Run(string args)
        {
            // Working directory is Root, not App or Update, so the updater has to locate its files
            // from its own location.
            ProcessStartInfo psi = new ProcessStartInfo("mono", "\"" + Path.Combine(Update, "LansaNo.exe") + "\" " + args)
            { UseShellExecute = false, WorkingDirectory = Root };
            // MONO_IOMAP=all has Mono map Windows-style backslash paths and case-insensitive names
            // onto the Unix file system.
            psi.EnvironmentVariables["MONO_IOMAP"] = "all";
            return Process.Start(psi);
        }

        /// <summary>Waits until the updater's log holds the text.</summary>
        public bool WaitLog(string text, int seconds = 60)
        {
            // Each pass sleeps 100 ms, so seconds * 10 passes; the default 60 gives 600 polls.
            // Every log file is re-read in full each pass, and the log folder may not exist yet.
            for (int i = 0; i < seconds * 10; i++)
            {
                string dir = Path.Combine(Update, "log");
                if (Directory.Exists(dir))
                    foreach (string f in Directory.GetFiles(dir))
                        if (File.ReadAllText(f).Contains(text)) return true;
                Thread.Sleep(100);
            }
            return false;
        }

        /// <summary>A FrmMain in its own AppDomain, based in update\ with LansaNo.exe.config, as the program runs.</summary>
        public FrmMainDriver NewDriver()
        {
            // The new domain's base and config file match how LansaNo.exe runs from update\, so
            // app settings there resolve from LansaNo.exe.config.
            AppDomainSetup setup = new AppDomainSetup
            {
                ApplicationBase = Update + Path.DirectorySeparatorChar,
                ConfigurationFile = Path.Combine(Update, "LansaNo.exe.config")
            };
            AppDomain domain = AppDomain.CreateDomain("xhu" + Port, null, setup);
            // Because FrmMainDriver derives from MarshalByRefObject, the caller gets a proxy and
            // each call runs inside the new domain.
            return (FrmMainDriver)domain.CreateInstanceFromAndUnwrap(typeof(FrmMainDriver).Assembly.Location, typeof(FrmMainDriver).FullName);
        }

        public void Dispose()
        {
            // Waits up to 5 s for the killed server to exit before the folder it serves is
            // deleted.
            if (_http != null && !_http.HasExited) { _http.Kill(); _http.WaitForExit(5000); }
            // Delete errors are swallowed so a file still held open cannot fail the test.
            try { Directory.Delete(Root, true); } catch { }
        }
    }

    /// <summary>Drives FrmMain's own (private) methods inside the updater's AppDomain.</summary>
    public class FrmMainDriver : MarshalByRefObject
    {
        /// <summary>
        /// Lives in the driver's domain; every member below reaches it by reflection because its
        /// methods and fields are private.
        /// </summary>
        private FrmMain _frm;

        /// <summary>As -check builds it: the self-upgrade check runs on this thread, no window.</summary>
        public void Create() => _frm = new FrmMain(false, true, "");

        /// <summary>
        /// Looks up a private instance method by name and returns its boxed result; an exception
        /// thrown inside arrives wrapped in TargetInvocationException.
        /// </summary>
        public object Call(string method, params object[] args) =>
            typeof(FrmMain).GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(_frm, args);

        private T Field<T>(string name) =>
            (T)typeof(FrmMain).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(_frm);

        /// <summary>
        /// Returns only strings and bools so values cross the domain boundary by value.
        /// </summary>
        public string Info => Field<Label>("lbl_Info").Text;
        public bool UpgradeEnabled => Field<Button>("btn_Upgrade").Enabled;

        /// <summary>
        /// Sets a public string property on the form's private _Cfg object inside the form's
        /// domain, so the form sees the change.
        /// </summary>
        public void SetCfg(string property, string value) =>
            typeof(CfgConst).GetProperty(property).SetValue(Field<CfgConst>("_Cfg"), value);
    }
}
