/*
 * Enforces a single running instance: at startup the app tries to create and own a system-wide
 * named mutex, and if that name is already taken it shows a localized message and ends the
 * process.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace METV5
{
    /// <summary>
    /// App.xaml 的交互逻辑
    /// </summary>
    public partial class App : Application
    {
        /// <summary>
        /// Held as a field so the owned mutex stays referenced for as long as the app runs.
        /// </summary>
        System.Threading.Mutex mutex;
        public App()
        {
            this.Startup += new StartupEventHandler(App_Startup);//处理窗口启动事件
        }

        private void App_Startup(object sender, StartupEventArgs e)
        {
            //出处事件将创建一个boolean变量，并在函数中将其作为引用参数传递进去
            Boolean mutexCreated;

            //Mutex类型的变量，需要提供三个参数，第一个为是否需要拥有该互斥体，第二个为互斥体名字，第三个用于返回的参数
            mutex = new System.Threading.Mutex(true, "ElectricTestBenchSystem", out mutexCreated);

            //如果互斥体被创建则返回true表示可以开启这个程序，否则程序不能运行，内存中已有一个实例在运行
            if (!mutexCreated)
            {
                //向用户弹出一个提示对话框
                MessageBox.Show(Lang.StringResource.onlyOneAppRun);
                //退出当前应用程序
                Environment.Exit(0);
            }
        }
    }
}
