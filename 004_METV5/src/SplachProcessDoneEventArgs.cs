/*
 * Routed event arguments with no extra fields. The constructor passes the routed event and source
 * straight to RoutedEventArgs.
 */
using System.Windows;

namespace METV5
{
    /// <summary>
    /// 闪屏完成事件参数，用于定义闪屏窗口任务完成后传出的事件所用到的参数
    /// </summary>
    class SplachProcessDoneEventArgs : RoutedEventArgs
    {
        public SplachProcessDoneEventArgs(RoutedEvent routedEvent, object source) : base(routedEvent, source)
        {
        }
    }
}
