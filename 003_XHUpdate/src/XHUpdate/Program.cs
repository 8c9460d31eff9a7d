/*
 * Chooses the start mode from the first argument: with no argument or with UPGRADE it opens the
 * main form interactively, with CHECK it runs a check without a message loop, and with any other
 * argument it exits.
 */
using System;
using System.Windows.Forms;

namespace XHUpdate
{
    static class Program
    {
        [STAThread]
        static void Main(string[] Args)
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            if (Args.Length == 0)
            {
                //正常手动运行        
                Application.Run(new FrmMain(true, false, ""));
            }
            else 
            {
                // Every dash is stripped and case is ignored, so "-check" and "--Check" both give
                // "CHECK".
                string command = Args[0].Replace("-", "").Trim().ToUpper();
                if (command.Equals("CHECK"))
                {
                    //启动后台检测
                    FrmMain main = new FrmMain(false, true, Args[0]);
                    // Application.Run is not called here, so Main returns as soon as this call
                    // does.
                    main.TryGetCenterURLAndVersion(false, true);
                }
                else if (command.Equals("UPGRADE"))
                {
                    //升级
                    FrmMain main = new FrmMain(true, false, "");
                    Application.Run(main);
                }
            }
        }   
    }
}
