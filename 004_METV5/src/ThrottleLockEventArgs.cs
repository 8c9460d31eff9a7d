/*
 * Routed event arguments without extra data; the constructor forwards event and source to
 * RoutedEventArgs.
 */
using System.Windows;

namespace METV5
{
    /// <summary>
    /// 油门锁定事件参数
    /// </summary>
    class ThrottleLockEventArgs : RoutedEventArgs
    {
        public ThrottleLockEventArgs(RoutedEvent routedEvent, object source) : base(routedEvent, source)
        {
        }
    }
}
