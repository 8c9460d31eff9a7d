/*
 * Routed-event arguments that add nothing beyond the routed event and source passed to the base
 * class.
 */
using System;
using System.Windows;

namespace METV5
{
    internal class ThrottleLockEventArgs : RoutedEventArgs
    {
        public ThrottleLockEventArgs(RoutedEvent routedEvent, Object source) : base(routedEvent, source)
        {
        }
    }
}
