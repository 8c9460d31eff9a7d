// A stand-in for the Iocomp plotting component (not to be had here), drawing through ZedGraph.
// Plot holds its axes, channels and their points as the caller sets them and mirrors them into
// a ZedGraphControl it hosts. A click on a point raises the channel's DataPointClick (with the
// point's index) and Click.
using System;
using System.Drawing;
using System.Windows.Forms;
using Iocomp.Classes;
using Iocomp.Types;
using ZedGraph;

namespace Iocomp.Instrumentation.Plotting
{
    public class Plot : Control
    {
        private static readonly Color[] traceColors =
        {
            Color.Red, Color.Blue, Color.Green, Color.DarkOrange, Color.Purple,
            Color.Brown, Color.Magenta, Color.Teal, Color.Olive, Color.Navy
        };

        private readonly ZedGraphControl graph = new ZedGraphControl();
        private bool loading;
        private bool syncPending;

        public Plot()
        {
            SetStyle(ControlStyles.SupportsTransparentBackColor, true);
            Border = new PlotBorder();
            DataCursors = new PlotCollection<PlotDataCursorXY>(this);
            DataViews = new PlotCollection<PlotDataView>(this);
            Labels = new PlotCollection<PlotLabelBasic>(this);
            Legends = new PlotCollection<PlotLegendBasic>(this);
            XAxes = new PlotCollection<PlotXAxis>(this);
            YAxes = new PlotCollection<PlotYAxis>(this);
            Channels = new PlotChannelCollection(this);

            graph.Dock = DockStyle.Fill;
            graph.GraphPane.IsFontsScaled = false;
            graph.MouseClick += Graph_MouseClick;
            graph.MouseMove += Graph_MouseMove;
            Controls.Add(graph);
        }

        public PlotBorder Border { get; }
        public PlotCollection<PlotDataCursorXY> DataCursors { get; }
        public PlotCollection<PlotDataView> DataViews { get; }
        public PlotCollection<PlotLabelBasic> Labels { get; }
        public PlotCollection<PlotLegendBasic> Legends { get; }
        public PlotCollection<PlotXAxis> XAxes { get; }
        public PlotCollection<PlotYAxis> YAxes { get; }
        public PlotChannelCollection Channels { get; }

        public void LoadingBegin()
        {
            loading = true;
        }

        public void LoadingEnd()
        {
            loading = false;
            RequestSync();
        }

        /// <summary>Removes every channel's points, keeping the channels.</summary>
        public void ClearAllData()
        {
            foreach (PlotChannelTrace channel in Channels)
            {
                channel.Clear();
            }
        }

        /// <summary>Redraws once, after the caller's current run of changes.</summary>
        internal void RequestSync()
        {
            if (loading || syncPending || !IsHandleCreated)
            {
                return;
            }
            syncPending = true;
            BeginInvoke((MethodInvoker)Sync);
        }

        protected override void OnHandleCreated(EventArgs e)
        {
            base.OnHandleCreated(e);
            RequestSync();
        }

        private void Sync()
        {
            syncPending = false;
            GraphPane pane = graph.GraphPane;
            pane.CurveList.Clear();
            pane.YAxisList.Clear();
            pane.Y2Axis.IsVisible = false;
            pane.Border.Color = Border.Color;

            string title = Labels.Count > 0 ? Labels[0].Text : "";
            pane.Title.Text = title;
            pane.Title.IsVisible = !string.IsNullOrEmpty(title);
            if (Labels.Count > 0 && Labels[0].Font != null)
            {
                pane.Title.FontSpec.Family = Labels[0].Font.Name;
                pane.Title.FontSpec.Size = Labels[0].Font.SizeInPoints;
            }
            pane.Legend.IsVisible = Legends.Count > 0;
            pane.Legend.FontSpec.Size = 9;

            if (XAxes.Count > 0)
            {
                PlotXAxis xAxis = XAxes[0];
                XAxis zx = pane.XAxis;
                zx.IsVisible = xAxis.Visible;
                zx.Title.Text = xAxis.Title.Text;
                zx.Title.FontSpec.Size = 10;
                zx.Scale.FontSpec.Size = 9;
                zx.MajorGrid.IsVisible = xAxis.GridLines.Visible;
                PlotTextFormatting format = xAxis.ScaleDisplay.TextFormatting;
                bool isDate = format.Style == TextFormatDoubleStyle.DateTimePrecise;
                zx.Type = isDate ? AxisType.Date : AxisType.Linear;
                zx.Scale.Format = isDate ? format.DateTimeFormat : "F" + format.Precision;
                double span = xAxis.Span > 0 ? xAxis.Span : 1;
                double min = xAxis.Min;
                if (xAxis.Tracking.Enabled)
                {
                    bool any = false;
                    double newest = 0;
                    foreach (PlotChannelTrace channel in Channels)
                    {
                        foreach (PointPair p in channel.Points)
                        {
                            if (!any || p.X > newest)
                            {
                                newest = p.X;
                                any = true;
                            }
                        }
                    }
                    if (any)
                    {
                        min = newest - span;
                    }
                }
                zx.Scale.Min = min;
                zx.Scale.Max = min + span;
            }

            foreach (PlotYAxis yAxis in YAxes)
            {
                ZedGraph.YAxis zy = new ZedGraph.YAxis(yAxis.Title.Text);
                zy.IsVisible = yAxis.Visible;
                zy.Color = yAxis.Color;
                zy.MajorTic.Color = yAxis.Color;
                zy.MinorTic.Color = yAxis.Color;
                zy.Title.FontSpec.FontColor = yAxis.Color;
                zy.Title.FontSpec.Size = 10;
                zy.Scale.FontSpec.FontColor = yAxis.Color;
                zy.Scale.FontSpec.Size = 9;
                zy.MajorTic.IsOpposite = false;
                zy.MinorTic.IsOpposite = false;
                zy.MajorGrid.IsVisible = yAxis.GridLines.Visible;
                zy.Scale.Format = "F" + yAxis.ScaleDisplay.TextFormatting.Precision;
                zy.Scale.MagAuto = false;
                zy.Scale.Min = yAxis.Min;
                zy.Scale.Max = yAxis.Min + (yAxis.Span > 0 ? yAxis.Span : 1);
                pane.YAxisList.Add(zy);
            }
            if (pane.YAxisList.Count == 0)
            {
                pane.YAxisList.Add(new ZedGraph.YAxis());
            }

            int n = 0;
            foreach (PlotChannelTrace channel in Channels)
            {
                Color color = channel.Color.IsEmpty ? traceColors[n % traceColors.Length] : channel.Color;
                LineItem line = new LineItem(channel.TitleText, channel.Points, color,
                    channel.Markers.Visible ? SymbolType.Circle : SymbolType.None);
                line.Line.Width = (float)channel.Trace.Thickness;
                line.Line.IsAntiAlias = channel.DrawAntiAlias;
                line.Symbol.Size = channel.Markers.Size;
                line.Symbol.Fill = new Fill(color);
                int yIndex = 0;
                for (int i = 0; i < YAxes.Count; i++)
                {
                    if (YAxes[i].Name == channel.YAxisName)
                    {
                        yIndex = i;
                        break;
                    }
                }
                line.YAxisIndex = yIndex;
                line.Tag = channel;
                pane.CurveList.Add(line);
                n++;
            }

            graph.AxisChange();
            graph.Invalidate();
        }

        /// <summary>The channel and point index under a place on the plot, if any.</summary>
        private bool FindPoint(Point location, out PlotChannelTrace channel, out int index)
        {
            CurveItem curve;
            if (graph.GraphPane.FindNearestPoint(location, out curve, out index) && curve != null && curve.Tag is PlotChannelTrace)
            {
                channel = (PlotChannelTrace)curve.Tag;
                return true;
            }
            channel = null;
            index = -1;
            return false;
        }

        private void Graph_MouseClick(object sender, MouseEventArgs e)
        {
            OnClick(e);
            PlotChannelTrace channel;
            int index;
            if (FindPoint(e.Location, out channel, out index))
            {
                channel.OnDataPointClick(index);
                channel.OnClick(e);
            }
        }

        private void Graph_MouseMove(object sender, MouseEventArgs e)
        {
            PlotChannelTrace channel;
            int index;
            if (FindPoint(e.Location, out channel, out index))
            {
                channel.OnMouseMove(e);
            }
        }

        /// <summary>Does a toolbar command on the drawn view; ResetView redraws from the set ranges.</summary>
        internal void DoCommand(PlotToolBarCommandStyle command)
        {
            GraphPane pane = graph.GraphPane;
            switch (command)
            {
                case PlotToolBarCommandStyle.ZoomInX:
                case PlotToolBarCommandStyle.AutoZoomInX:
                    Zoom(pane.XAxis.Scale, 0.5);
                    break;
                case PlotToolBarCommandStyle.ZoomOutX:
                case PlotToolBarCommandStyle.AutoZoomOutX:
                    Zoom(pane.XAxis.Scale, 2);
                    break;
                case PlotToolBarCommandStyle.ZoomInY:
                case PlotToolBarCommandStyle.AutoZoomInY:
                    foreach (ZedGraph.YAxis y in pane.YAxisList)
                    {
                        Zoom(y.Scale, 0.5);
                    }
                    break;
                case PlotToolBarCommandStyle.AutoZoomOutY:
                    foreach (ZedGraph.YAxis y in pane.YAxisList)
                    {
                        Zoom(y.Scale, 2);
                    }
                    break;
                case PlotToolBarCommandStyle.ResetView:
                    Sync();
                    return;
                case PlotToolBarCommandStyle.CaptureImageFile:
                    graph.SaveAs();
                    return;
                case PlotToolBarCommandStyle.PrintPage:
                    graph.DoPrint();
                    return;
                case PlotToolBarCommandStyle.PreviewPage:
                    graph.DoPrintPreview();
                    return;
                default:
                    return;
            }
            graph.AxisChange();
            graph.Invalidate();
        }

        private static void Zoom(Scale scale, double factor)
        {
            double center = (scale.Min + scale.Max) / 2;
            double half = (scale.Max - scale.Min) / 2 * factor;
            scale.Min = center - half;
            scale.Max = center + half;
        }
    }

    /// <summary>A ToolBar of PlotToolBarButtons; a click does the button's command on Plot.</summary>
    public class PlotToolBarStandard : ToolBar
    {
        public Plot Plot { get; set; }

        public void LoadingBegin()
        {
        }

        public void LoadingEnd()
        {
        }

        protected override void OnButtonClick(ToolBarButtonClickEventArgs e)
        {
            base.OnButtonClick(e);
            PlotToolBarButton button = e.Button as PlotToolBarButton;
            if (Plot != null && button != null)
            {
                Plot.DoCommand(button.Command);
            }
        }
    }
}
