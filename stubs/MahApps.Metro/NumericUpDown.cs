// Stand-in for MahApps.Metro's NumericUpDown (the package is not served here): a text box with
// up and down buttons, with the members and events METV5 uses (Value, Minimum, Maximum,
// Interval, ValueChanged, ValueIncremented, ValueDecremented).
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;

namespace MahApps.Metro.Controls
{
    public delegate void NumericUpDownChangedRoutedEventHandler(object sender, NumericUpDownChangedRoutedEventArgs args);

    public class NumericUpDownChangedRoutedEventArgs : RoutedEventArgs
    {
        public NumericUpDownChangedRoutedEventArgs(double interval)
        {
            Interval = interval;
        }

        public double Interval { get; set; }
    }

    public class NumericUpDown : UserControl
    {
        private readonly TextBox textBox = new TextBox();
        private double? value;
        private double minimum = double.MinValue;
        private double maximum = double.MaxValue;

        /// <summary>
        /// These are plain CLR events in this stub, unlike MahApps.Metro, where ValueChanged,
        /// ValueIncremented and ValueDecremented are routed events, so here they reach only
        /// handlers attached to this control and never bubble to parent elements.
        /// </summary>
        public event RoutedPropertyChangedEventHandler<double?> ValueChanged;
        public event NumericUpDownChangedRoutedEventHandler ValueIncremented;
        public event NumericUpDownChangedRoutedEventHandler ValueDecremented;

        public NumericUpDown()
        {
            RepeatButton up = new RepeatButton { Content = "+", Width = 22 };
            RepeatButton down = new RepeatButton { Content = "-", Width = 22 };
            up.Click += (s, e) => Step(+1);
            down.Click += (s, e) => Step(-1);
            DockPanel.SetDock(up, Dock.Right);
            DockPanel.SetDock(down, Dock.Right);
            DockPanel panel = new DockPanel();
            panel.Children.Add(up);
            panel.Children.Add(down);
            panel.Children.Add(textBox);
            Content = panel;

            textBox.LostFocus += (s, e) => CommitText();
            textBox.KeyDown += (s, e) => { if (e.Key == Key.Enter) CommitText(); };
        }

        public double Interval { get; set; } = 1;

        public double Minimum
        {
            get { return minimum; }
            set { minimum = value; Value = this.value; }
        }

        public double Maximum
        {
            get { return maximum; }
            set { maximum = value; Value = this.value; }
        }

        public double? Value
        {
            get { return value; }
            set
            {
                double? newValue = value;
                if (newValue.HasValue)
                {
                    newValue = Math.Max(minimum, Math.Min(maximum, newValue.Value));
                }
                double? oldValue = this.value;
                this.value = newValue;
                textBox.Text = newValue.HasValue ? newValue.Value.ToString(CultureInfo.CurrentCulture) : "";
                if (oldValue != newValue)
                {
                    ValueChanged?.Invoke(this, new RoutedPropertyChangedEventArgs<double?>(oldValue, newValue));
                }
            }
        }

        private void Step(int direction)
        {
            NumericUpDownChangedRoutedEventArgs args = new NumericUpDownChangedRoutedEventArgs(Interval);
            if (direction > 0)
            {
                ValueIncremented?.Invoke(this, args);
            }
            else
            {
                ValueDecremented?.Invoke(this, args);
            }
            Value = (value ?? 0) + direction * args.Interval;
        }

        private void CommitText()
        {
            double parsed;
            if (string.IsNullOrWhiteSpace(textBox.Text))
            {
                Value = null;
            }
            else if (double.TryParse(textBox.Text, NumberStyles.Float, CultureInfo.CurrentCulture, out parsed))
            {
                Value = parsed;
            }
            else
            {
                Value = value;
            }
        }
    }
}
