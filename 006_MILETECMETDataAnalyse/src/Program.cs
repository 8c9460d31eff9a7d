/*
 * Runs FrmMain as the main window of a WinForms message loop; closing it ends the program.
 */
using System;
using System.Windows.Forms;

namespace MILETEC.MET.DataAnalyse
{
    static class Program
    {
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new FrmMain());
        }
    }
}
