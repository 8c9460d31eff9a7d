/*
 * Drives a simulated throttle value from a 1 ms DispatcherTimer in one of three modes: a ramp up
 * to 100, a ramp up and back down, or a list of user cards that each hold a percentage for a time.
 * AutoThrottleStart resets the state, sets the first value and deadline, and starts a fresh timer.
 * Each tick then advances the value only once the deadline in dtrunEndTime has passed. Callers
 * read CurrentThrottle while a run goes on and watch ProcessCompleted. Both AutoThrottleEnd
 * overloads stop the timer and drop the value to 0.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Threading;
using METV5.view;
namespace METV5
{
    class AutoThrottle
    {
        public enum AutoThWorkMode
        {
            /// <summary>
            /// 油门按比例上升到100%
            /// </summary>
            Increase,
            /// <summary>
            /// 油门以循环方式进行
            /// </summary>
            Cycle,
            /// <summary>
            /// 用户自定义过程，自动开始无需启动
            /// </summary>
            Costum
        }
        /// <summary>
        /// 是否启动自动油门
        /// </summary>
        private bool enabled;
        /// <summary>
        /// Reads and writes the same flag the tick handler checks. Setting it to false stops the
        /// stepping while the timer keeps ticking; setting it does not start or stop the timer.
        /// </summary>
        public bool EnableState
        {
            get { return enabled; }
            set { enabled = value; }
        }

        /// <summary>
        /// 自动油门过程完成标志
        /// </summary>
        private bool process_Completed = false;
        /// <summary>
        /// 自动油门的工作模式，包括用户自定义模式
        /// </summary>
        public AutoThWorkMode Mode { get => mode; set => mode = value; }

        /// <summary>
        /// 自动油门增加量，仅市在增加和循环工作模式下有效
        /// </summary>
        public int AutoThIncrease { get => autoThIncrease; set => autoThIncrease = value; }

        /// <summary>
        /// 自动油门保持的时间，仅市在增加和循环工作模式下有效
        /// </summary>
        public int AutoThHoldTime { get => autoThHoldTime; set => autoThHoldTime = value; }

        /// <summary>
        /// 当前油门值
        /// </summary>
        public int CurrentThrottle
        {
            get { return current_Throttle; }
            // Assigning a value stores it and then calls AutoThrottleEnd. That stops the timer,
            // resets the stored value to 0 and sets ProcessCompleted, so a read right after a
            // write returns 0.
            set
            {
                current_Throttle = value;
                AutoThrottleEnd();
            }
        }

        /// <summary>
        /// 返回自动油门当前执行是否完成
        /// </summary>
        public bool ProcessCompleted { get => process_Completed; set => process_Completed = value; }

        /// <summary>
        /// 自动油门定时器
        /// </summary>
        private DispatcherTimer taskTimer = new DispatcherTimer();
        /// <summary>
        /// 本地缓存的用户自定义慢帧列表
        /// </summary>
        private List<AutoThrottleCard> cardList = new List<AutoThrottleCard>();
        /// <summary>
        /// 用户自定义慢帧列表对外属性
        /// </summary>
        public List<AutoThrottleCard> CardList { get => cardList; set => cardList = value; }
        /// <summary>
        /// True while the Cycle ramp climbs. It turns false on the first step that finds the value
        /// at 100, and AutoThrottleStart sets it back to true.
        /// </summary>
        private bool cyclehalf = true;
        private int costumCount = 0;
        /// <summary>
        /// Index of the card now in use in Costum mode, starting at 1. Cards are matched by their
        /// Index property, not by their position in the list.
        /// </summary>
        private int currentCard = 1;

        /// <summary>
        /// Step added or subtracted once per hold period in the Increase and Cycle modes.
        /// </summary>
        private int autoThIncrease = 1;

        /// <summary>
        /// 油门保持1个自动油门单位的时间，单位为100ms
        /// </summary>
        private int autoThHoldTime = 10;
        private AutoThWorkMode mode = AutoThWorkMode.Increase; //自动油门工作模式
        private int current_Throttle = 0; //自动油门控制期间，模拟输出的油门值
        private bool isRuning = false;
        /// <summary>
        /// 定时器运行结束的预定时间
        /// </summary>
        private DateTime dtrunEndTime = System.DateTime.Now;
        /// <summary>
        /// Sets up the timer but does not start it; AutoThrottleStart replaces it with a new timer
        /// before starting.
        /// </summary>
        public AutoThrottle()
        {
            // TimeSpan ticks are 100 ns, so 10 * 1000 ticks is a 1 ms tick interval.
            taskTimer.Interval = new TimeSpan(10 * 1000); //1毫秒
            taskTimer.Tick += TaskTimer_Tick;
        }

        /// <summary>
        /// Runs on every tick but does nothing unless enabled. Mode is read on each tick, so
        /// changing it in the middle of a run switches the stepping rule.
        /// </summary>
        private void TaskTimer_Tick(object sender, EventArgs e)
        {
            if (enabled)
            {
                isRuning = true;
                switch (Mode)
                {
                    case AutoThWorkMode.Increase:
                        // Steps happen only when the hold deadline has passed, so the 1 ms tick
                        // just polls; autoThHoldTime is added as plain milliseconds here, e.g. 10
                        // gives a step about every 10 to 20 ms.
                        if (System.DateTime.Now > dtrunEndTime) //当前时间已经大于预期时间
                        {
                            dtrunEndTime = System.DateTime.Now.AddMilliseconds(autoThHoldTime);
                            // Example with an increase of 5: after the 3 s start delay the value
                            // goes 5, 10 … 100 over 20 steps. The next step sees 100 and ends the
                            // run, which sets the value back to 0.
                            if (current_Throttle < 100)
                                current_Throttle += autoThIncrease;
                            else
                            {
                                process_Completed = true;
                                AutoThrottleEnd();
                            }
                        }
                        break;
                    case AutoThWorkMode.Cycle:
                        if (System.DateTime.Now > dtrunEndTime) //当前时间已经大于预期时间
                        {
                            dtrunEndTime = System.DateTime.Now.AddMilliseconds(autoThHoldTime);
                            // Example with an increase of 30: 30, 60, 90, then 100 after clamping.
                            // The value then falls to 70, 40 and 10, and the next step reaches
                            // -20, which ends the run and sets 0.
                            if (current_Throttle >= 100)
                                cyclehalf = false;
                            if (cyclehalf)
                            {
                                current_Throttle += autoThIncrease;
                                if (current_Throttle >= 100)
                                    current_Throttle = 100;
                            }
                            else
                            {
                                current_Throttle -= autoThIncrease;
                                if (current_Throttle <= 0)
                                {
                                    process_Completed = true;
                                    AutoThrottleEnd();
                                }
                            }
                        }
                        break;
                    case AutoThWorkMode.Costum:
                        if (System.DateTime.Now > dtrunEndTime)
                        {
                            // Example with 2 cards: card 1 is set by AutoThrottleStart and card 2
                            // at the first expired deadline. At the second expiry the value
                            // becomes 0 with no hold, since no card 3 exists. The tick after that
                            // finds 3 > 2 and ends the run.
                            if (currentCard > CardList.Count) //当前慢帧大于慢帧总数，代表已经有油门动作
                            {
                                process_Completed = true;
                                AutoThrottleEnd();
                            }
                            currentCard += 1;
                            // Card hold times are counted in 100 ms units, so a TimeHold of 5
                            // lasts 0.5 s. A card that is not found gives 0, and the next tick
                            // moves on.
                            dtrunEndTime = System.DateTime.Now.AddMilliseconds(this.GetCardHoldTime(currentCard) * 100);
                            current_Throttle = this.GetCardThPercent(currentCard);
                        }
                        break;
                    default:
                        break;
                }
                // Keeps the value within 0..100 after every enabled tick. For example, an Increase
                // step from 98 by 5 gives 103, which is stored as 100, and a card with ThPercent
                // 120 is held at 100.
                if (current_Throttle > 100)
                    current_Throttle = 100;
                if (current_Throttle < 0)
                    current_Throttle = 0;
            }
        }
        /// <summary>
        /// 获取用户定义模式下，慢帧对应的油门数量
        /// </summary>
        /// <param name="index"></param>
        /// <returns></returns>
        private int GetCardThPercent(int index)
        {
            // Linear search by card Index. If Indexes repeat, the first match wins, and 0 is
            // returned when nothing matches or the list is empty.
            if (CardList.Count > 0)
            {
                foreach (var item in CardList)
                {
                    if (item.Index == index)
                        return item.ThPercent;
                }
            }
            return 0;
        }
        /// <summary>
        /// 获取用户定义模式下，慢帧对应的油门保持时间
        /// </summary>
        /// <param name="index"></param>
        /// <returns></returns>
        private int GetCardHoldTime(int index)
        {
            // Same lookup as GetCardThPercent but returns TimeHold, which the callers multiply by
            // 100 ms. Returns 0 when no card matches.
            if (CardList.Count > 0)
            {
                foreach (var item in CardList)
                {
                    if (item.Index == index)
                        return item.TimeHold;
                }
            }
            return 0;
        }
        /// <summary>
        /// 执行自动油门
        /// </summary>
        public void AutoThrottleStart()
        {
            // The run flags are reset first, so the completion of an earlier run is not taken as
            // this run's result.
            enabled = true;
            process_Completed = false;
            cyclehalf = true;
            // Costum mode sets card 1's value at once and holds it for that card's time, with no
            // start delay.
            if (mode == AutoThWorkMode.Costum)
            {
                this.currentCard = 1;
                current_Throttle = this.GetCardThPercent(1);
                int time = this.GetCardHoldTime(1);
                dtrunEndTime = System.DateTime.Now.AddMilliseconds(time * 100);
            }
            else
            {
                current_Throttle = 0;
                // 之前启动增加延时
                dtrunEndTime = System.DateTime.Now.AddMilliseconds(3000);
            }
            // A run still going is stopped first, so only one timer drives the throttle.
            taskTimer.Stop();
            // A new timer is built instead of restarting the old one, with the same 1 ms interval
            // and handler the constructor used.
            taskTimer = new DispatcherTimer();
            taskTimer.Interval = new TimeSpan(10 * 1000); //1毫秒
            taskTimer.Tick += TaskTimer_Tick;
            taskTimer.Start();
        }
        /// <summary>
        /// 结束自动油门
        /// </summary>
        public void AutoThrottleEnd()
        {
            // Called by the tick handler when a run finishes normally and also by property writes.
            // It always marks the process completed.
            enabled = false;
            // 自动油门结束油门设置为0
            current_Throttle = 0;
            taskTimer.Stop();
            isRuning = false;
            ProcessCompleted = true;
        }
        /// <summary>
        /// 结束自动油门
        /// </summary>
        public void AutoThrottleEnd(bool isRunComplted)
        {
            // Unlike the overload with no parameters, a false argument leaves ProcessCompleted as
            // it is, which after AutoThrottleStart is false. This lets an aborted run be told
            // apart from a finished one.
            enabled = false;
            // 自动油门结束油门设置为0
            current_Throttle = 0;
            taskTimer.Stop();
            isRuning = false;
            if (isRunComplted)
            {
                // 只有正常完成后，才增加此判断标志
                ProcessCompleted = true;
            }
        }
    }
}
