/*
 * Produces a throttle percentage over time for three work modes, driven by a DispatcherTimer that
 * ticks about every millisecond while the run is enabled. Each tick acts only once dtrunEndTime
 * has passed, then schedules the next step. Increase ramps from 0 to 100 by AutoThIncrease per
 * step. Cycle ramps up to 100 and back down to 0. Costum walks through CardList by card Index,
 * taking two throttle values and a hold time from each card. AutoThrottleStart resets the state
 * and starts a fresh timer; either AutoThrottleEnd stops the timer and zeroes the throttle.
 */
using MILETEC.Model;
using MILETEC.TOOL;
using METV5.view;
using System;
using System.Collections.Generic;
using System.Windows.Threading;

namespace METV5
{
    class AutoThrottle
    {
        /// <summary>
        /// Set when a run reaches its end in any mode, and by the parameterless AutoThrottleEnd;
        /// cleared by AutoThrottleStart.
        /// </summary>
        private bool process_Completed = false;
        public bool ProcessCompleted
        {
            get { return process_Completed; }
            set { process_Completed = value; }
        }

        /// <summary>
        /// autoThIncrease is the amount added or removed per step in Increase and Cycle.
        /// autoThHoldTime is the number of milliseconds between steps. With 1 and 10, the ramp to
        /// 100 takes about 100 steps, or roughly 1 s after the start wait.
        /// </summary>
        private int autoThIncrease = 1;
        private int autoThHoldTime = 10;
        /// <summary>
        /// 车形图方式
        /// </summary>
        private AutoThWorkMode mode = AutoThWorkMode.Increase;
        private int current_Throttle = 0;// 油门变量
        private int current_Throttle2 = 0;
        public int CurrentThrottle
        {
            get
            {
                return current_Throttle;
            }
            // Setting this ends the run through AutoThrottleEnd, which also sets current_Throttle
            // back to 0 and marks the process completed.
            set
            {
                current_Throttle = value;
                AutoThrottleEnd();
            }
        }
        public int CurrentThrottle2
        {
            get
            {
                return current_Throttle2;
            }
            set
            {
                current_Throttle2 = value;
            }
        }
        /// <summary>
        /// The DispatcherTimer raises Tick on the dispatcher thread that created it, so ticks run
        /// one at a time on that thread.
        /// </summary>
        DispatcherTimer taskTimer = new DispatcherTimer();

        /// <summary>
        ///车型图模式 
        /// </summary>
        private List<AutoThrottleCard> cardList = new List<AutoThrottleCard>();


        public List<AutoThrottleCard> CardList
        {
            get { return cardList; }
            set { cardList = value; }
        }

        /// <summary>
        /// 指示Cycle 变换方向
        /// </summary>
        private bool cyclehalf = true;
        /// <summary>
        /// Costum模式时预留到达硬限位的状态
        /// </summary>
        private int costumCount = 0;

        /// <summary>
        /// 指示Card当前索引号
        /// </summary>
        private int currentCard = 1;

        public AutoThrottle()
        {
            // 10000 ticks of 100 ns make 1 ms. The actual step rate comes from the hold times
            // checked against dtrunEndTime, not from this interval.
            taskTimer.Interval = new System.TimeSpan(10000);
            taskTimer.Tick += new EventHandler(TaskTimer_Tick);
        }

        /// <summary>
        /// 指示运行是否停止
        /// </summary>
        private bool isRuning = false;
        /// <summary>
        /// 指示下步执行时间
        /// </summary>
        private DateTime dtrunEndTime = DateTime.Now;

        private void TaskTimer_Tick(object sender, EventArgs e)
        {
            // Setting EnableState to false pauses stepping without stopping the timer or resetting
            // any value.
            if (!enabled) return;
            isRuning = true;
            switch (Mode)
            {
                case AutoThWorkMode.Increase:
                    if (DateTime.Now > dtrunEndTime)
                    {
                        dtrunEndTime = DateTime.Now.AddMilliseconds(autoThHoldTime);
                        // The limit is checked before adding, so 100 is held for one more step
                        // before the run completes. With a step of 3 the value goes 99, then 102
                        // clamped to 100, and the next step ends the run.
                        if (current_Throttle >= 100)
                        {
                            process_Completed = true;
                            AutoThrottleEnd();
                            break;
                        }
                        current_Throttle += this.autoThIncrease;
                    }
                    break;
                case AutoThWorkMode.Cycle:
                    if (DateTime.Now > dtrunEndTime)
                    {
                        dtrunEndTime = DateTime.Now.AddMilliseconds(autoThHoldTime);
                        // Once 100 is reached the direction turns downward and stays so until the
                        // next AutoThrottleStart.
                        if (current_Throttle >= 100)
                        {
                            cyclehalf = false;
                        }
                        if (cyclehalf)
                        {
                            current_Throttle += this.autoThIncrease;
                            if (current_Throttle >= 100)
                            {
                                current_Throttle = 100;
                            }
                        }
                        else
                        {
                            current_Throttle -= this.autoThIncrease;
                            // The run ends when the value reaches 0 or lower, and AutoThrottleEnd
                            // resets it to exactly 0.
                            if (current_Throttle <= 0)
                            {
                                process_Completed = true;
                                AutoThrottleEnd();
                            }
                        }
                    }
                    break;
                case AutoThWorkMode.Costum:
                    if (DateTime.Now > dtrunEndTime)
                    {
                        // With N cards, the step after card N moves to index N+1. That index
                        // matches no card, so it gets throttle 0 and hold 0, and the next tick
                        // finds N+1 > N and ends the run. Gaps in Index numbering likewise give a
                        // zero-throttle step with no hold.
                        if (currentCard > cardList.Count)
                        {
                            process_Completed = true;
                            AutoThrottleEnd();
                        }
                        currentCard++;
                        // TimeHold counts tenths of a second: a value of 5 holds the card for 500
                        // ms.
                        dtrunEndTime = DateTime.Now.AddMilliseconds(this.GetCardHoldTime(currentCard) * 100);
                        current_Throttle = this.GetCardThPercent(currentCard);
                        current_Throttle2 = this.GetCardThPercent2(currentCard);
                    }
                    break;
            }
            // Only current_Throttle is clamped to 0..100. current_Throttle2 keeps whatever the
            // card supplies.
            if (current_Throttle > 100)
            {
                current_Throttle = 100;
            }
            if (current_Throttle < 0)
            {
                current_Throttle = 0;
            }
        }

        /// <summary>
        /// 获取卡片功率百分比
        /// </summary>
        /// <param name="index"></param>
        /// <returns></returns>
        private int GetCardThPercent(int index)
        {
            // This is a linear search by card.Index rather than by list position, and the first
            // match wins. It returns 0 when the list is empty or no card has that index; the other
            // two lookups follow the same rule.
            if (cardList.Count > 0)
            {
                foreach (AutoThrottleCard card in cardList)
                {
                    if (card.Index == index)
                    {
                        return card.ThPercent;
                    }
                }
            }
            return 0;
        }
        /// <summary>
        /// 获取卡片功率百分比2
        /// </summary>
        /// <param name="index"></param>
        /// <returns></returns>
        private int GetCardThPercent2(int index)
        {
            if (cardList.Count > 0)
            {
                foreach (AutoThrottleCard card in cardList)
                {
                    if (card.Index == index)
                    {
                        return card.ThPercent2;
                    }
                }
            }
            return 0;
        }

        /// <summary>
        /// The result is multiplied by 100 by its callers to get milliseconds.
        /// </summary>
        private int GetCardHoldTime(int index)
        {
            if (cardList.Count > 0)
            {
                foreach (AutoThrottleCard card in cardList)
                {
                    if (card.Index == index)
                    {
                        return card.TimeHold;
                    }
                }
            }
            return 0;
        }


        public int AutoThIncrease
        {
            get { return autoThIncrease; }
            set { autoThIncrease = value; }
        }

        public int AutoThHoldTime
        {
            get { return autoThHoldTime; }
            set { autoThHoldTime = value; }
        }

        private bool enabled;
        public bool EnableState
        {
            get { return enabled; }
            set { enabled = value; }
        }

        public AutoThWorkMode Mode
        {
            get { return mode; }
            set { mode = value; }
        }
        /// <summary>
        /// Completion and direction flags are cleared first, so a previous run's state does not end
        /// or reverse the new one.
        /// </summary>
        public void AutoThrottleStart()
        {
            enabled = true;
            process_Completed = false;
            this.cyclehalf = true;
            if (mode == AutoThWorkMode.Costum)
            {
                currentCard = 1;
                current_Throttle = this.GetCardThPercent(1);
                current_Throttle2 = this.GetCardThPercent2(1);
                int holdtime = this.GetCardHoldTime(1);

                // Card 1 takes effect immediately and is held for its TimeHold × 100 ms before the
                // first tick advances to card 2.
                dtrunEndTime = DateTime.Now.AddMilliseconds(holdtime * 100);
            }
            else
            {
                current_Throttle = 0;
                // Increase and Cycle drive one throttle; a negative D2 value makes D2 follow D1.
                current_Throttle2 = -1;
                // Increase and Cycle wait 3000 ms at throttle 0 before taking their first step.
                this.dtrunEndTime = DateTime.Now.AddMilliseconds(3000);
            }
            // A new timer is created on every start, after the one of a run still going is
            // stopped, so AutoThrottleEnd always stops the only timer that ticks.
            taskTimer.Stop();
            taskTimer = new DispatcherTimer();
            taskTimer.Interval = new System.TimeSpan(10000);
            taskTimer.Tick += new EventHandler(TaskTimer_Tick);
            taskTimer.Start();
        }

        /// <summary>
        /// This stops the timer, zeroes the main throttle and always marks the process completed.
        /// current_Throttle2 is left as it was.
        /// </summary>
        public void AutoThrottleEnd()
        {
            enabled = false;
            current_Throttle = 0;
            taskTimer.Stop();
            isRuning = false;
            ProcessCompleted = true;
        }

        /// <summary>
        /// Completion is marked only when isRunComplted is true, so a stop that is not a completion
        /// leaves ProcessCompleted unchanged, including a true value set earlier.
        /// </summary>
        public void AutoThrottleEnd( bool isRunComplted)
        {
            enabled = false;
            current_Throttle = 0;
            taskTimer.Stop();
            isRuning = false;
            if (isRunComplted)
            {
                ProcessCompleted = true;
            }
        }
    }
}
