/*
 * Builds the application's folder layout under the user's Documents folder and offers small dialog
 * and array helpers. Every path helper starts from GetUserDataDirectory. The chart, report,
 * settings and log-file getters create their folders on demand, while GetLogDataFullPath only
 * returns its path. CheckSettingFile relies on GetSettingFullPath creating Settings before it
 * copies templates in. Output folders are stamped to the minute, so chart and report paths
 * requested in the same minute share one OutPut subfolder.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace MILETEC.TOOL
{
    public class ToolFunction
    {
        //保存图像文件文件夹
        private static string saveChartFolder;

        /// <summary>
        /// 检查设置信息文件夹是否存在
        /// </summary>
        public static void CheckSettingFile()
        {
            // Separators are hard-coded backslashes, so these paths assume Windows. Templates come
            // from Environment.CurrentDirectory, the working directory, which can differ from the
            // executable's folder.
            string totalCfgPath = GetSettingFullPath() + "\\mainCfg.xml";
            string config = GetSettingFullPath() + "\\config.xml";

            //如果配置文件不存在
            if (!CheckFile(totalCfgPath))
            {
                //如果配置文件模板存在
                if (CheckFile(Environment.CurrentDirectory + "\\mainCfg.xml"))
                {
                    // Copies only when the target is absent, so an existing settings file is never
                    // replaced.
                    File.Copy(Environment.CurrentDirectory + "\\mainCfg.xml", totalCfgPath);
                }
            }
            //如果配置文件不存在
            if (!CheckFile(config))
            {
                //如果配置文件模板存在
                if (CheckFile(Environment.CurrentDirectory + "\\config.xml"))
                {
                    File.Copy(Environment.CurrentDirectory + "\\config.xml", config);
                }
            }
        }
        /// <summary>
        /// 检查文件是否存在
        /// </summary>
        /// <param name="path">文件路径</param>
        /// <returns></returns>
        public static bool CheckFile(string path)
        {
            if (File.Exists(path))
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// 获取用户数据目录
        /// </summary>
        /// <returns>PC:C:\Users\Administrator\Documents\MTE Chart</returns>
        public static string GetUserDataDirectory()
        {
            // Personal is the My Documents folder. INIHelper and LogHelper also keep their files
            // under this folder.
            return Environment.GetFolderPath(Environment.SpecialFolder.Personal) + Path.DirectorySeparatorChar + "MTE Chart";
        }
        /// <summary>
        /// 获取AutoTestSet用户目录
        /// </summary>
        /// <returns>PC:C:\Users\Administrator\Documents\AutoTestSet</returns>
        public static string GetAutoTestSetDirectory()
        {
            // Unlike the settings and output getters, this one does not create its folder.
            return Environment.GetFolderPath(Environment.SpecialFolder.Personal) + Path.DirectorySeparatorChar + "AutoTestSet";
        }
        /// <summary>
        /// 获取图片存储路径
        /// </summary>
        /// <returns></returns>
        public static string GetChartFullPath()
        {
            //测试时间+测试图像
            string datatime = DateTime.Now.ToString("yy-MM-dd-HH-mm");

            //文件夹
            string ChartFullPath = GetUserDataDirectory() + Path.DirectorySeparatorChar + "OutPut" + Path.DirectorySeparatorChar + datatime + Path.DirectorySeparatorChar + "Image";

            // The stamp has minute resolution, so every call within the same minute returns the
            // same Image folder. CreateDirectory also builds the missing OutPut and stamp parents.
            if (!Directory.Exists(ChartFullPath))
            {
                Directory.CreateDirectory(ChartFullPath);
            }

            //记录一次测试数据完整文件夹
            saveChartFolder = ChartFullPath;

            return ChartFullPath;
        }
        /// <summary>
        /// 获取报告存储路径
        /// </summary>
        /// <returns></returns>
        public static string GetReportFullPath()
        {
            //测试时间+测试图像
            string datatime = DateTime.Now.ToString("yy-MM-dd-HH-mm");

            //文件夹
            string ReportFullPath = GetUserDataDirectory() + Path.DirectorySeparatorChar + "OutPut" + Path.DirectorySeparatorChar + datatime + Path.DirectorySeparatorChar + "Report";

            // Uses the same minute stamp as GetChartFullPath, so Report sits beside Image under
            // one OutPut folder when both run in the same minute.
            if (!Directory.Exists(ReportFullPath))
            {
                Directory.CreateDirectory(ReportFullPath);
            }
            return ReportFullPath;
        }

        /// <summary>
        /// 获取log文件存储(文件路径+名称)
        /// </summary>
        /// <param name="types">文件类型(Serial,Series)</param>
        /// <returns></returns>
        public static string GetLogDataAndNameFullPath(string types = "")
        {
            //测试时间+测试图像
            string datatime = DateTime.Now.ToString("yy-MM-dd-HH-mm");

            //文件夹
            string LogDataFullPath = GetUserDataDirectory() + Path.DirectorySeparatorChar + "Log";

            if (!Directory.Exists(LogDataFullPath))
            {
                Directory.CreateDirectory(LogDataFullPath);
            }

            //文件名检查
            String nameNoType = types + datatime;
            // Suffixes start after the plain name. With types "Serial", an existing
            // Serial<stamp>.csv leads to Serial<stamp>-1.csv, then -2, and so on.
            int suffix = 0;
            String fileName = nameNoType;
            while (File.Exists(LogDataFullPath + Path.DirectorySeparatorChar + fileName + ".csv"))
            {
                suffix++;
                fileName = nameNoType + "-" + suffix;
            }

            // Nothing is created here, so a second call made before the first file is written
            // returns the same path.
            return LogDataFullPath + Path.DirectorySeparatorChar + fileName + ".csv";
        }
        /// <summary>
        /// 获取log文件存储的文件夹
        /// </summary>
        /// <returns>文件夹路径</returns>
        public static string GetLogDataFullPath()
        {
            //文件夹
            string LogDataFullPath = GetUserDataDirectory() + Path.DirectorySeparatorChar + "Log";


            // Returns the folder without creating it. The folder exists only after
            // GetLogDataAndNameFullPath has run.
            return LogDataFullPath;
        }
        /// <summary>
        /// 获取设置信息存储路径
        /// </summary>
        /// <returns></returns>
        public static string GetSettingFullPath()
        {
            //文件夹
            string SettingFullPath = GetUserDataDirectory() + Path.DirectorySeparatorChar + "Settings";


            // Created on demand, so CheckSettingFile and other callers can write into it directly.
            if (!Directory.Exists(SettingFullPath))
            {
                Directory.CreateDirectory(SettingFullPath);
            }

            return SettingFullPath;
        }

        /// <summary>
        /// 显示确认取消信息框
        /// </summary>
        /// <param name="message"></param>
        /// <returns></returns>
        public static bool ShowMessageOkCancel(string message)
        {
            // A modal WinForms box. Only OK returns true; Cancel or closing the box returns false.
            if (System.Windows.Forms.MessageBox.Show(message, "Alarm", System.Windows.Forms.MessageBoxButtons.OKCancel) == System.Windows.Forms.DialogResult.OK)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        //数列排序
        /// <summary>
        /// 数列用冒泡法排序
        /// </summary>
        /// <param name="doubleArry"></param>
        public static void NumberListSort(ref double[] doubleArry)
        {
            double temp = 0;
            int flag = 0;
            // Arrays of zero or one element are left untouched.
            if (doubleArry.Length > 1)
            {
                for (int i = 0; i < doubleArry.Length - 1; i++)
                {
                    flag = 0;
                    // Each pass bubbles the largest remaining value up to position Length - i - 1,
                    // so the inner bound shrinks by one each pass.
                    for (int j = 0; j < doubleArry.Length - i - 1; j++)
                    {
                        if (doubleArry[j] > doubleArry[j + 1])
                        {
                            temp = doubleArry[j];
                            doubleArry[j] = doubleArry[j + 1];
                            doubleArry[j + 1] = temp;
                            flag = 1;
                        }
                    }
                    // A pass without swaps means the array is sorted. For [3,1,2], the first pass
                    // gives [1,2,3]; the second pass finds no swap and stops.
                    if (flag == 0)
                    {
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// 获取list数组中个子项的最大值
        /// </summary>
        /// <param name="dat"></param>
        /// <returns></returns>
        public static double[] GetMaxNumber(List<double[]> dat)
        {
            // The result always has 100 slots, and slots beyond the column count stay 0.
            double[] tempArry = new double[100];

            double max = 0;

            // The column count comes from the first row, so dat needs at least one row, and every
            // row needs at least that many values. Rows {1,5} and {4,2} give 4 and 5.
            for (int j = 0; j < dat[0].Length; j++)
            {
                for (int i = 0; i < dat.Count; i++)
                {
                    if (dat[i][j] > max)
                        max = dat[i][j];
                }
                tempArry[j] = max;
                max = 0;
            }

            return tempArry;
        }
        /// <summary>
        /// 获取list数组中个子项的最小值
        /// </summary>
        /// <param name="dat"></param>
        /// <returns></returns>
        public static double[] GetMinNumber(List<double[]> dat)
        {
            double[] tempArry = new double[100];

            double min = 0;

            for (int j = 0; j < dat[0].Length; j++)
            {
                // Seeding from the first row lets negative values come through. Rows {1,5} and
                // {4,2} give 1 and 2.
                min = dat[0][j];
                for (int i = 0; i < dat.Count; i++)
                {
                    if (dat[i][j] < min)
                        min = dat[i][j];
                }
                tempArry[j] = min;
            }

            return tempArry;
        }

        /// <summary>
        /// 显示提示消息框
        /// </summary>
        /// <param name="message"></param>
        public static void ShowMessage(string message)
        {
            System.Windows.Forms.MessageBox.Show(message);
        }
    }
}
