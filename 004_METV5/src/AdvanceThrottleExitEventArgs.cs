/*
 * Routed event arguments with no extra data. The constructor only forwards the event and source to
 * RoutedEventArgs.
 */
using System.Windows;

namespace METV5
{
    /// <summary>
    /// 高级油门退出事件
    /// </summary>
    class AdvanceThrottleExitEventArgs : RoutedEventArgs
    {
        public AdvanceThrottleExitEventArgs(RoutedEvent routedEvent, object source) : base(routedEvent, source)
        {
        }
    }
}
