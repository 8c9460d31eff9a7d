/*
 * One editable step of an automatic throttle program, placed in a row of a parent Grid: it holds
 * an index, a throttle percent, an optional second-device percent and a hold time, each mirrored
 * in a text box. Property setters write the field and its box; going the other way, textLostFocus
 * parses and range-checks one box when it loses focus, and ApplyValue checks the hold time, the
 * percent and, when shown, the D2 percent in one call. Clicking the remove label raises a bubbling
 * CardRemove event carrying the card's grid row, then takes the card out of its Grid.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

using METV5.Lang;

namespace METV5.view
{
    /// <summary>
    /// AutoThrottleCard.xaml 的交互逻辑
    /// </summary>
    public partial class AutoThrottleCard : UserControl
    {
        /// <summary>
        /// Registered as CardRemoveEvent with this class as owner; it bubbles, so a handler on any
        /// ancestor receives it from every card.
        /// </summary>
        public static readonly RoutedEvent CardRemove =
            EventManager.RegisterRoutedEvent("CardRemoveEvent", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(AutoThrottleCard));

        public event RoutedEventHandler CardRemoveEventHandler
        {
            add { this.AddHandler(CardRemove, value); }
            remove { this.RemoveHandler(CardRemove, value); }
        }

        /// <summary>
        /// index numbers the card; thPercent, thPercent2 and timeHold hold the last parsed box
        /// values; throSizeTitle is the caption shown in labThroSizeTitle.
        /// </summary>
        int index;
        int thPercent;
        int thPercent2;
        int timeHold;
        string throSizeTitle;

        public AutoThrottleCard()
        {
            InitializeComponent();
            // Without a title argument the caption comes from the localized resource table and
            // throSizeTitle stays null.
            labThroSizeTitle.Content = Lang.StringResource.Throttle2;
        }

        public AutoThrottleCard(string throSizeTitle)
        {
            InitializeComponent();
            ThroSizeTitle = throSizeTitle;
        }

        /// <summary>
        /// mode is TestBench.Mode (-1 for the speed mode); with two devices (2) the card also
        /// shows the D2 throttle box.
        /// </summary>
        public AutoThrottleCard(string throSizeTitle, int mode) : this(throSizeTitle)
        {
            if (mode == (int)Const.DeviceMode.FourSyncDoubleMachine)
            {
                text_ThPercent2.Visibility = Visibility.Visible;
            }
        }

        public int Index
        {
            get { return index; }
            set 
            { 
                index = value;                  
                // The label reads the localized period prefix, the number and a colon.
                label_Index.Content = METV5.Lang.StringResource.periods+index.ToString()+":";
            }
        }
        public int ThPercent
        {
            get { return thPercent; }
            set
            { 
                thPercent = value;
                text_ThPercent.Text = value.ToString();
            }
        }
        //D2油门百分比
        public int ThPercent2
        {
            get { return thPercent2; }
            set
            {
                thPercent2 = value;
                text_ThPercent2.Text = value.ToString();
            }
        }
        public int TimeHold
        {
            get { return timeHold; }
            set 
            { 
                timeHold = value;
                text_TimeHole.Text = value.ToString();
            }
        }

        public string ThroSizeTitle 
        {
            get { return throSizeTitle; } 
            set 
            { 
                throSizeTitle = value;
                // A null title throws here from ToString.
                labThroSizeTitle.Content = value.ToString();
            } 
        }


        /// <summary>
        /// Event args for CardRemove; index is filled with the card's Grid row at removal.
        /// </summary>
        public class MyEventArge : RoutedEventArgs
        {
            public int  index;
                
            public MyEventArge(RoutedEvent routedEvent, object source) :base(routedEvent, source)
            {
                
            }
        }

        private void Label_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // The Grid row, not the Index property, goes into the event args.
            int Ind = (int)GetValue(Grid.RowProperty);
            MyEventArge Myevent = new MyEventArge(CardRemove, this);
            Myevent.index = Ind;
            // Raised before the card leaves the Grid: once removed it has no parent, and the
            // bubbling event would not reach the Grid or its ancestors.
            RaiseEvent(Myevent);

            // Throws if the card's direct parent is not a Grid.
            Grid grid = (Grid)Parent;
            grid.Children.Remove(this);
        }

        private void Label_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            // Blocks typed text containing anything but digits.
            System.Text.RegularExpressions.Regex re = new System.Text.RegularExpressions.Regex("[^0-9]+");
            e.Handled = re.IsMatch(e.Text);
        }

        /// <summary>
        /// Hold time must be 1..2000; otherwise it is reset to 200. Percent must be 1..100;
        /// otherwise it is reset to index*10, so card 3 gets 30. Empty text or a value beyond
        /// Int16 throws. Such a failure shows a notice naming the box that failed and resets that
        /// box to 10.
        /// </summary>
        public void ApplyValue()
        {
            // textBox follows the box being parsed, so the catch reports and resets the one that
            // failed: bad percent text resets text_ThPercent, not the hold time.
            TextBox textBox = text_TimeHole;
            try
            {
                timeHold = System.Convert.ToInt16(text_TimeHole.Text);
                // An out-of-range hold time is reset to 200, and the percent boxes are still
                // checked after it.
                if (timeHold < 1 || timeHold > 2000)
                {
                    ToolFunction.ShowMessage("输入数值：   " + text_TimeHole.Text + "   超出范围，请重新输入");
                    TimeHold = 200;
                }
                if (text_ThPercent.Name=="text_ThPercent")
                {
                    textBox = text_ThPercent;
                    thPercent = System.Convert.ToInt16(text_ThPercent.Text);
                    if (thPercent < 1 || thPercent > 100)
                    {
                        ToolFunction.ShowMessage("输入数值：    " + text_ThPercent.Text + "   超出范围，请重新输入");
                        // Setting through the property also rewrites the box, so card 4 shows 40.
                        ThPercent = this.index * 10;
                    }
                }
                // The D2 percent is checked only when its box is shown, that is in the two-device
                // mode.
                if (text_ThPercent2.Visibility == Visibility.Visible)
                {
                    textBox = text_ThPercent2;
                    thPercent2 = System.Convert.ToInt16(text_ThPercent2.Text);
                    if (thPercent2 < 1 || thPercent2 > 100)
                    {
                        ToolFunction.ShowMessage("输入数值：    " + text_ThPercent2.Text + "   超出范围，请重新输入");
                        ThPercent2 = this.index * 10;
                    }
                }
            }
            catch
            {
                ToolFunction.ShowMessage("输入数值：" + textBox.Text + "不能识别为数字，请重新输入");
                textBox.Text = "10";
            }
        }

        private void textLostFocus(object sender, RoutedEventArgs e)
        {
            // Shared focus-lost handler: the sender's Name picks which of the three values to
            // parse, with the same ranges and resets as ApplyValue; a box with any other name is
            // ignored.
            TextBox textBox = (TextBox)sender;
            try
            {
                if (textBox.Name == "text_TimeHole")
                {
                    timeHold = System.Convert.ToInt16(textBox.Text);
                    if (timeHold < 1 || timeHold > 2000)
                    {
                        ToolFunction.ShowMessage("输入数值：   " + textBox.Text + "   超出范围，请重新输入");
                        TimeHold = 200;
                    }
                }
                if (textBox.Name == "text_ThPercent")
                {
                    thPercent = System.Convert.ToInt16(textBox.Text);
                    if (thPercent < 1 || thPercent > 100)
                    {
                        ToolFunction.ShowMessage("输入数值：    " + textBox.Text + "   超出范围，请重新输入");
                        ThPercent = this.index * 10;
                    }
                }
                if (textBox.Name == "text_ThPercent2")
                {
                    thPercent2 = System.Convert.ToInt16(textBox.Text);
                    if (thPercent2 < 1 || thPercent2 > 100)
                    {
                        ToolFunction.ShowMessage("输入数值：    " + textBox.Text + "   超出范围，请重新输入");
                        ThPercent2 = this.index * 10;
                    }
                }
            }
            catch
            {
                ToolFunction.ShowMessage("输入数值：" + textBox.Text + "不能识别为数字，请重新输入");
                textBox.Text = "10";
            }
        }
    }
}
