/*
 * A manual throttle panel that keeps a 0 to 100 slider and a PWM number box in step, mapping one
 * onto the other linearly between the start PWM (pwmL) and the maximum PWM (pwmH). Each slider
 * change, whether from dragging, the step buttons or ThrottleValue, recomputes the PWM label and
 * pushes the PWM into the number box. Number box changes go back to the slider only when
 * numberClick marks them as coming from its spinner or the PWM step buttons, or when Enter is
 * pressed, so values the slider writes are not mapped back. The lock and exit buttons raise
 * bubbling routed events for the host, and ActionEnable switches all throttle inputs on or off.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace METV5.view
{
    /// <summary>
    /// AdvanceThrottle.xaml 的交互逻辑
    /// </summary>
    public partial class AdvanceThrottle : UserControl
    {
        //油门解锁事件
        public static readonly RoutedEvent ThrottleLock =
            EventManager.RegisterRoutedEvent("ThrottleLock", RoutingStrategy.Bubble,typeof(EventHandler<ThrottleLockEventArgs>),typeof(UserControl));
       //退出事件
        public static readonly RoutedEvent AdvanceExit =
            EventManager.RegisterRoutedEvent("AdvanceExit", RoutingStrategy.Bubble, typeof(EventHandler<AdvanceThrottleExitEventArgs>), typeof(UserControl));
        
        /// <summary>
        /// The wrapper attaches the handler through AddHandler, so a listener can subscribe here or
        /// on any ancestor the bubbling event passes.
        /// </summary>
        public event RoutedEventHandler ThrottleLockEventHandler
        {
            add { this.AddHandler(ThrottleLock, value); }
            remove { this.RemoveHandler(ThrottleLock, value); }
        }

        public event RoutedEventHandler AdvanceExitEventHandler
        {
            add { this.AddHandler(AdvanceExit, value); }
            remove { this.RemoveHandler(AdvanceExit, value); }
        }

        //油门值
        private float throttleValue;
            
        /// <summary>
        /// pwmL and pwmH are the PWM values at slider 0 and 100; throttleChange is how many slider
        /// points the up and down buttons move.
        /// </summary>
        private int pwmL, pwmH,throttleChange;

        private bool actionEnable;

        /// <summary>
        /// Set by the PWM spinner arrows and the PWM step buttons before they change the number
        /// box, and cleared after its ValueChanged handler runs.
        /// </summary>
        private bool numberClick = false;

        //油门值
        public float ThrottleValue
        {
            get { return throttleValue; }
            set 
            { 
                throttleValue = value;
                // Setting the slider raises its ValueChanged handler, which writes throttleValue
                // again and refreshes the value and PWM labels.
                this.slider_Throttle2.Value = value;
            }
        }
        //油门起始PWM
        public int PwmL
        {
            get { return pwmL; }
            set 
            {
                // Values outside 700 to 1300 are ignored without notice, leaving the old start
                // PWM, box minimum and labels.
                if (value <= 1300 && value >= 700)
                {
                    pwmL = value;
                    number_PwmChange.Minimum = value;
                    label_PwmL.Content = value;
                    label_CurrentPwm.Content = value;
                }
            }
        }
        //油门最大PWM
        public int PwmH
        {
            get { return pwmH; }
            set 
            {
                // Values outside 1800 to 2200 are ignored without notice; the box maximum follows
                // pwmH so its range matches the slider's PWM span.
                if (value >= 1800 && value <= 2200)
                {
                    pwmH = value;
                    number_PwmChange.Maximum = value;
                    label_PwmH.Content = value;
                }
                
            }
        }

        //面板标题
        public string DisplayText
        {
            get { return group_Advance.Header as string; }
            set { group_Advance.Header = value; }
        }

        /// <summary>
        /// Hides the unlock and exit buttons (the D1 panel in two-device mode, where the D2 panel's
        /// buttons act for both).
        /// </summary>
        public bool HidButton
        {
            get { return button_ThrottleLock.Visibility != Visibility.Visible; }
            set
            {
                Visibility v = value ? Visibility.Collapsed : Visibility.Visible;
                button_ThrottleLock.Visibility = v;
                button_exit.Visibility = v;
            }
        }

        public bool ActionEnable
        {
            get { return actionEnable; }
            set 
            { 
                actionEnable = value;
                slider_Throttle2.IsEnabled = value;
                number_PwmChange.IsEnabled = value;
                number_throttleChange.IsEnabled = value;
                text_pwmChange.IsEnabled = value;
                button_ThrottleUp.IsEnabled = value;
                button_ThrottleDown.IsEnabled = value;
                btnPWM_Up.IsEnabled = value;
                btnPWM_Down.IsEnabled = value;
                // Locking drops the slider to 0, which through its ValueChanged handler brings the
                // PWM back to pwmL.
                if (!value)
                {
                    slider_Throttle2.Value = 0;
                    button_ThrottleLock.Content = Lang.StringResource.btn_ThroUnlock;
                }
                else
                {
                    button_ThrottleLock.Content = Lang.StringResource.btn_ThroLock;
                }
            }
        }

        public AdvanceThrottle()
        {
            InitializeComponent();
            // Defaults: a PWM step of 100, a 1100 to 1900 PWM span and a throttle step of 10
            // slider points.
            text_pwmChange.Text = "100";
            PwmL = 1100;
            PwmH = 1900;
            throttleChange = 10;
            number_throttleChange.Value = 10;
            
        }

        private void button_ThrottleLock_Click(object sender, RoutedEventArgs e)
        {
            // This method changes no lock state itself; it only raises ThrottleLock with this
            // panel as source.
            ThrottleLockEventArgs lockEventArgs = new ThrottleLockEventArgs(ThrottleLock, this);

            this.RaiseEvent(lockEventArgs);
        }

        private void button_exit_Click(object sender, RoutedEventArgs e)
        {
            AdvanceThrottleExitEventArgs exitEventArgs = new AdvanceThrottleExitEventArgs(AdvanceExit, this);
            this.RaiseEvent(exitEventArgs);
        }

        private void slider_Throttle2_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            // Maps the slider linearly onto the PWM span and truncates: with 1100 to 1900, slider
            // 50 gives 50/100*800+1100 = 1500, and 33.33 gives 1366.64, shown as 1366.
            label_throttleValue.Content = slider_Throttle2.Value.ToString("f2");
            throttleValue = (float)slider_Throttle2.Value;
            label_CurrentPwm.Content = (int)(slider_Throttle2.Value / 100 * (pwmH - pwmL) + pwmL);
            // Writing the box raises its ValueChanged handler, which maps it back onto the slider
            // only while numberClick is set.
            number_PwmChange.Value = (int)(slider_Throttle2.Value / 100 * (pwmH - pwmL) + pwmL);
            
        }

        private void text_pwmChange_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            // Blocks typed text containing anything but digits, dots or minus signs; where those
            // characters fall is not checked.
            System.Text.RegularExpressions.Regex re = new System.Text.RegularExpressions.Regex("[^0-9.-]+");
            e.Handled = re.IsMatch(e.Text);
        }

        private void text_pwmChange_LostFocus(object sender, RoutedEventArgs e)
        {
            
        }

        private void number_PwmChange_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double?> e)
        {
            if (numberClick)
            {
                // The fraction is taken over the box's Minimum and Maximum, which the PwmL and
                // PwmH setters keep equal to pwmL and pwmH: 1300 in 1100..1900 gives 200/800 =
                // 0.25, so the slider goes to 25. A null result of the nullable arithmetic becomes
                // 0.
                if (number_PwmChange.Value != null && number_PwmChange.Value >= pwmL && number_PwmChange.Value <= pwmH)
                {
                    double fraction = (number_PwmChange.Value - number_PwmChange.Minimum) / (number_PwmChange.Maximum - number_PwmChange.Minimum) ?? 0;
                    if (fraction >= 0 && fraction <= 1)
                        this.slider_Throttle2.Value = fraction * 100;
                }
                // Cleared whether or not the value was accepted.
                numberClick = false;
            }
            
        }

        private void numer_throttleChange_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double?> e)
        {
            try
            {
                // An empty box makes the cast of null throw, which falls back to a step of 10;
                // fractional values are truncated.
                throttleChange = (int)number_throttleChange.Value;
            }
            catch
            {
                throttleChange = 10;
            }
            
        }

        private void button_ThrottleUp_Click(object sender, RoutedEventArgs e)
        {
            // Adds the step and then clamps, so 95 with a step of 10 ends at 100; 5 going down
            // ends at 0 the same way.
            slider_Throttle2.Value += throttleChange;
            if (slider_Throttle2.Value > 100)
            {
                slider_Throttle2.Value = 100;
            }
        }

        private void button_ThrottleDown_Click(object sender, RoutedEventArgs e)
        {
            slider_Throttle2.Value -= throttleChange;
            if (slider_Throttle2.Value <= 0)
            {
                slider_Throttle2.Value = 0;
            }
        }

        private void number_throttleChange_KeyDown(object sender, KeyEventArgs e)
        {
            
        }

        private void number_PwmChange_KeyDown(object sender, KeyEventArgs e)
        {
            // Enter applies the box's value directly, without numberClick; an out-of-range value
            // leaves the slider alone and shows a notice in Chinese or English according to
            // GlobalClass.IsChinese.
            if (e.Key == Key.Return)
            {
                if (number_PwmChange.Value != null && number_PwmChange.Value >= pwmL && number_PwmChange.Value <= pwmH)
                {
                    double fraction = (number_PwmChange.Value - number_PwmChange.Minimum) / (number_PwmChange.Maximum - number_PwmChange.Minimum) ?? 0;
                    if (fraction >= 0 && fraction <= 1)
                        this.slider_Throttle2.Value = fraction * 100;
                }
                else
                {
                    string info = "PWM值设定不在范围";
                    if(!Lang.GlobalClass.IsChinese )
                    {
                        info = "PWM value setting out of range";
                    }
                    ToolFunction.ShowMessage(info);
                }
            }
        }

        private void number_PwmChange_ValueDecremented(object sender, MahApps.Metro.Controls.NumericUpDownChangedRoutedEventArgs args)
        {
            numberClick = true;
        }

        private void number_PwmChange_ValueIncremented(object sender, MahApps.Metro.Controls.NumericUpDownChangedRoutedEventArgs args)
        {
            numberClick = true;
        }

        private void btnPWM_Up_Click(object sender, RoutedEventArgs e)
        {
            numberClick = true;
            // With 1500 in the box and step text 100 the box becomes 1600. An empty box throws
            // before the step is read, so the box is set to 0; step text that does not parse gives
            // a step of 0.
            double tempinEdit=0,tempinStep=0;
            try
            {
                tempinEdit = (double)number_PwmChange.Value;
                tempinStep = Convert.ToDouble(text_pwmChange.Text);
            }
            catch
            {
                tempinStep = 0;
            }
            tempinEdit += tempinStep;
            number_PwmChange.Value = tempinEdit;
            // Cleared here too, for a value that did not change and so raised no ValueChanged.
            numberClick = false;
        }

        private void btnPWM_Down_Click(object sender, RoutedEventArgs e)
        {
            // Subtracts the step instead; a result below pwmL fails the ValueChanged range check
            // and leaves the slider as it is.
            numberClick = true;
            double tempinEdit = 0, tempinStep = 0;
            try
            {
                tempinEdit = (double)number_PwmChange.Value;
                tempinStep = Convert.ToDouble(text_pwmChange.Text);
            }
            catch
            {
                tempinStep = 0;
            }
            tempinEdit -= tempinStep;
            number_PwmChange.Value = tempinEdit;
            numberClick = false;
        }
    
    }
}
