/*
 * Extends the shared tool class with brush lookup in a control's or window's resources, and with a
 * message display that tries the app's own dialog first.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace METV5
{
    public class ToolFunction : MILETEC.TOOL.ToolFunction
    {
        /// <summary>
        /// 获取资源字典中的颜色画刷
        /// </summary>
        /// <param name="control">当前绑定资源字典的控件</param>
        /// <param name="key">画刷名称</param>
        /// <returns></returns>
        public static SolidColorBrush GetBrush(UserControl control, string key)
        {
            // FindResource searches up the element tree and then the application resources, and
            // throws if the key is not found; the cast throws if the resource is some other kind
            // of brush.
            object brush = control.FindResource(key);
            return (SolidColorBrush)brush;
        }
        /// <summary>
        /// 获取资源字典中的颜色画刷
        /// </summary>
        /// <param name="control">当前绑定资源字典的控件</param>
        /// <param name="key">画刷名称</param>
        /// <returns></returns>
        public static SolidColorBrush GetBrush(Window control, string key)
        {
            object brush = control.FindResource(key);
            return (SolidColorBrush)brush;
        }

        /// <summary>
        /// 显示提示消息框
        /// </summary>
        /// <param name="message"></param>
        public static new void ShowMessage(string message)
        {
            // This hides the base ShowMessage, so calls made through this class, such as from
            // TestInfoSet, come here; if the custom dialog can't be built or shown, the Windows
            // Forms box still shows the text.
            try
            {
                Tools.MyMessageBox myMessageBox = new Tools.MyMessageBox(message);
                myMessageBox.ShowDialog();
            }
            catch
            {
                System.Windows.Forms.MessageBox.Show(message);
            }
        }
    }
}
