/*
 * Draws live line series on a canvas. AddSerise registers a Polyline and a legend entry under an
 * index, AddPoint appends a value to that index's list, and Redraw rebuilds every Polyline from
 * the lists. The two dictionaries share keys, so a series must be added before its points are
 * accepted. Redraw also runs on each canvas resize, because positions depend on the canvas size.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Shapes;

namespace METV5.ChartView
{
    /// <summary>
    /// 实时曲线：每条曲线保留最近 PointCount 个点，按到达顺序从左向右画在 Canvas 上，
    /// 纵轴按当前所有点的最小/最大值自动缩放。x 序号只决定先后，回绕（119 到 0）不影响画法。
    /// </summary>
    public partial class RTChart : UserControl
    {
        private const int PointCount = 120;
        /// <summary>
        /// Colors cycle by index: idx 5 uses 5 % 4 = 1, which is blue.
        /// </summary>
        private static readonly Brush[] SeriesBrushes = { Brushes.Red, Brushes.Blue, Brushes.Green, Brushes.Orange };

        private Dictionary<int, List<double>> seriesData = new Dictionary<int, List<double>>();
        private Dictionary<int, Polyline> seriesLines = new Dictionary<int, Polyline>();

        public RTChart()
        {
            InitializeComponent();
        }

        /// <summary>
        /// 图表标题
        /// </summary>
        public string Title
        {
            get { return text_Title.Text; }
            set { text_Title.Text = value; }
        }

        /// <summary>
        /// 设置坐标轴标题
        /// </summary>
        public void SetTitle(string xtitle, string ytitle)
        {
            text_XTitle.Text = xtitle;
            text_YTitle.Text = ytitle;
        }

        /// <summary>
        /// 添加一条曲线，idx 为 AddPoint 使用的序号
        /// </summary>
        public void AddSerise(string name, int idx)
        {
            // A repeated idx is ignored, keeping the first name and color.
            if (seriesLines.ContainsKey(idx))
            {
                return;
            }
            Brush brush = SeriesBrushes[idx % SeriesBrushes.Length];
            Polyline line = new Polyline();
            line.Stroke = brush;
            line.StrokeThickness = 1.5;
            canvas_Chart.Children.Add(line);
            seriesLines[idx] = line;
            seriesData[idx] = new List<double>();

            TextBlock legend = new TextBlock();
            legend.Text = name;
            legend.Foreground = brush;
            legend.Margin = new Thickness(5, 0, 5, 0);
            panel_Legend.Children.Add(legend);
        }

        /// <summary>
        /// 给第 idx 条曲线加一个点
        /// </summary>
        public void AddPoint(int x, double y, int idx)
        {
            List<double> data;
            // Points for an unregistered idx are dropped. The x argument plays no part in
            // placement.
            if (!seriesData.TryGetValue(idx, out data))
            {
                return;
            }
            data.Add(y);
            if (data.Count > PointCount)
            {
                // Dropping the oldest value caps each list at PointCount, so the curve scrolls
                // left.
                data.RemoveAt(0);
            }
            Redraw();
        }

        private void canvas_Chart_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            Redraw();
        }

        private void Redraw()
        {
            // Min and max span all series, so every curve shares one vertical scale.
            double min = double.MaxValue;
            double max = double.MinValue;
            foreach (List<double> data in seriesData.Values)
            {
                foreach (double v in data)
                {
                    min = Math.Min(min, v);
                    max = Math.Max(max, v);
                }
            }
            // With no points at all, min stays above max, and the chart is left as it is.
            if (min > max)
            {
                return;
            }
            // A flat range is widened to one unit to avoid dividing by zero. If every value is 5,
            // min is 5 and max is 6, and the line sits at the bottom.
            if (max - min < 1e-6)
            {
                max = min + 1;
            }
            text_YMax.Text = max.ToString("0.##");
            text_YMin.Text = min.ToString("0.##");

            double width = canvas_Chart.ActualWidth;
            double height = canvas_Chart.ActualHeight;
            foreach (KeyValuePair<int, List<double>> item in seriesData)
            {
                PointCollection points = new PointCollection();
                for (int i = 0; i < item.Value.Count; i++)
                {
                    // Spacing is set by PointCount, so a full list spans the whole width: on a
                    // canvas 238 wide, point 119 lands at x = 238. Shorter lists fill only the
                    // left part.
                    double px = width * i / (PointCount - 1);
                    // Canvas y grows downward, so the maximum maps to 0 and the minimum maps to
                    // height.
                    double py = height - (item.Value[i] - min) / (max - min) * height;
                    points.Add(new Point(px, py));
                }
                seriesLines[item.Key].Points = points;
            }
        }
    }
}
