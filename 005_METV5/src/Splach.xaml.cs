using System;
using System.Windows;
using System.Windows.Threading;

namespace METV5
{
    /// <summary>
    /// Splach.xaml 的交互逻辑
    /// </summary>
    public partial class Splach : Window
    {
        /// <summary>
        /// 定义SplachProcessDone事件的Handler
        /// </summary>
        public event RoutedEventHandler SplachProcessDoneEventHandler
        {
            // AddHandler and RemoveHandler route subscriptions through the routed event system, so
            // a handler on this window or an ancestor receives the event as it bubbles.
            add { AddHandler(SplachProcessDone, value); }
            remove { RemoveHandler(SplachProcessDone, value); }
        }

        /// <summary>
        /// 定义要传递的参数
        /// </summary>
        public static readonly RoutedEvent SplachProcessDone =
            EventManager.RegisterRoutedEvent("SplachProcessDone", RoutingStrategy.Bubble,
            typeof(EventHandler<SplachProcessDoneEventArgs>), typeof(Window));


        double fadeExtra = 0.002;
        public Splach()
        {
            InitializeComponent();

            image.Opacity = 1;
            DispatcherTimer timerJuHua = new DispatcherTimer();
            // One tick is 100 ns, so 200000 ticks gives a 20 ms interval, about 50 opacity steps
            // per second.
            timerJuHua.Interval = new TimeSpan(200000);
            timerJuHua.Tick += new EventHandler(Timer_Tick);
            timerJuHua.Start();
        }

        void Timer_Tick(object sender, EventArgs e)
        {
            // The fade speeds up: the first step removes 0.012, the next 0.0124, then 0.01288,
            // because the extra part grows by 1.2 each tick.
            image.Opacity = image.Opacity - 0.01 - fadeExtra;
            fadeExtra = fadeExtra * 1.2;
            if (image.Opacity <= 0)
            {
                // The window is closed before the event is raised, so handlers run after the
                // splash is already gone. The timer stops, so the event is raised once.
                ((DispatcherTimer)sender).Stop();
                this.Close();
                //触发加载窗口事件
                SplachProcessDoneEventArgs args = new SplachProcessDoneEventArgs(SplachProcessDone, this);
                RaiseEvent(args);
            }
        }
    }
}
