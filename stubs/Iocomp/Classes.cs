// A stand-in for the Iocomp plotting component (not to be had here), drawing through ZedGraph.
// The parts of a plot (axes, channels, labels, legends, cursors, views) hold what the caller
// sets; Iocomp.Instrumentation.Plotting.Plot draws them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Iocomp.Instrumentation.Plotting;
using Iocomp.Types;
using ZedGraph;

namespace Iocomp.Classes
{
    /// <summary>Something a plot holds: named, with a title, redrawn when changed.</summary>
    public class PlotObject
    {
        internal Plot Owner;
        public string Name { get; set; }
        public string TitleText { get; set; }

        protected void Changed()
        {
            Owner?.RequestSync();
        }
    }

    /// <summary>The plot's parts of one kind, in the order added.</summary>
    public class PlotCollection<T> : IEnumerable<T> where T : PlotObject
    {
        private readonly Plot owner;
        protected readonly List<T> items = new List<T>();

        internal PlotCollection(Plot owner)
        {
            this.owner = owner;
        }

        public int Count => items.Count;

        public T this[int index] => items[index];

        public T this[string name] => items.Find(x => x.Name == name);

        public void Add(T item)
        {
            item.Owner = owner;
            items.Add(item);
            owner.RequestSync();
        }

        public void Clear()
        {
            foreach (T item in items)
            {
                item.Owner = null;
            }
            items.Clear();
            owner.RequestSync();
        }

        public IEnumerator<T> GetEnumerator() => items.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => items.GetEnumerator();
    }

    public class PlotChannelCollection : PlotCollection<PlotChannelTrace>
    {
        internal PlotChannelCollection(Plot owner) : base(owner)
        {
            Trace = new PlotChannelTraceList(this);
        }

        /// <summary>The trace channels, by position or by name.</summary>
        public PlotChannelTraceList Trace { get; }
    }

    public class PlotChannelTraceList
    {
        private readonly PlotChannelCollection channels;

        internal PlotChannelTraceList(PlotChannelCollection channels)
        {
            this.channels = channels;
        }

        public PlotChannelTrace this[int index] => channels[index];

        public PlotChannelTrace this[string name] => channels[name];
    }

    public class PlotBorder
    {
        public Color Color { get; set; }
        public int Margin { get; set; }
        public BorderStyleControl Style { get; set; }
        public int ThicknessDesired { get; set; }
    }

    public class PlotPen
    {
        public Color Color { get; set; }
        public double Thickness { get; set; } = 1;
    }

    public class PlotFill
    {
        public PlotPen Pen { get; } = new PlotPen();
    }

    public class PlotAlignment
    {
        public StringAlignment Style { get; set; }
        public double Margin { get; set; }
    }

    public class PlotTextLayout
    {
        public PlotAlignment AlignmentVertical { get; } = new PlotAlignment();
        public PlotAlignment AlignmentHorizontal { get; } = new PlotAlignment();
    }

    public class PlotAxisTitle
    {
        public string Text { get; set; } = "";
        public PlotFill Fill { get; } = new PlotFill();
        public PlotAutoRotation TextRotation { get; set; }
        public PlotTextLayout TextLayout { get; } = new PlotTextLayout();
        public double MarginSpacing { get; set; }
    }

    public class PlotTextFormatting
    {
        public string DateTimeFormat { get; set; } = "";
        public int Precision { get; set; } = 1;
        public TextFormatDoubleStyle Style { get; set; }
    }

    public class PlotTick
    {
        public double TextMargin { get; set; }
        public double Thickness { get; set; }
    }

    public class PlotScaleDisplay
    {
        public PlotTextFormatting TextFormatting { get; } = new PlotTextFormatting();
        public PlotTick TickMajor { get; } = new PlotTick();
        public PlotTick TickMinor { get; } = new PlotTick();
    }

    public class PlotScaleRange
    {
        public double Min { get; set; }
        public double Span { get; set; } = 100;
        public double SplitPercent { get; set; }
        public double SplitStart { get; set; }
    }

    public class PlotEnabled
    {
        public bool Enabled { get; set; }
    }

    public class PlotVisible
    {
        public bool Visible { get; set; } = true;
    }

    /// <summary>An axis: Min to Min + Span, with its title and number format.</summary>
    public class PlotAxis : PlotObject
    {
        private bool visible = true;
        private Color color = Color.Black;

        public int DockOrder { get; set; }
        public PlotAxisTitle Title { get; } = new PlotAxisTitle();
        public PlotScaleDisplay ScaleDisplay { get; } = new PlotScaleDisplay();
        public PlotScaleRange ScaleRange { get; } = new PlotScaleRange();
        /// <summary>When enabled, the axis ends at the newest point and starts Span before it.</summary>
        public PlotEnabled Tracking { get; } = new PlotEnabled();
        public PlotVisible GridLines { get; } = new PlotVisible();

        public double Min
        {
            get { return ScaleRange.Min; }
            set { ScaleRange.Min = value; Changed(); }
        }

        public double Span
        {
            get { return ScaleRange.Span; }
            set { ScaleRange.Span = value; Changed(); }
        }

        public bool Visible
        {
            get { return visible; }
            set { visible = value; Changed(); }
        }

        public Color Color
        {
            get { return color; }
            set { color = value; Changed(); }
        }
    }

    public class PlotXAxis : PlotAxis
    {
    }

    public class PlotYAxis : PlotAxis
    {
        public bool MasterUI { get; set; }
    }

    public class PlotMarkers
    {
        public bool Visible { get; set; }
        public int Size { get; set; } = 3;
    }

    public delegate void PlotChannelDataPointClickEventHandler(object sender, PlotChannelDataPointClickEventArgs e);

    public class PlotChannelDataPointClickEventArgs : EventArgs
    {
        public PlotChannelDataPointClickEventArgs(int index)
        {
            Index = index;
        }

        /// <summary>Index of the clicked point in the channel, -1 when none was hit.</summary>
        public int Index { get; }
    }

    /// <summary>A curve: its points (x a date as OLE days, or a number), drawn against the Y axis named YAxisName.</summary>
    public class PlotChannelTrace : PlotObject
    {
        private Color color = Color.Empty;
        internal readonly PointPairList Points = new PointPairList();

        public PlotPen Trace { get; } = new PlotPen();
        public string YAxisName { get; set; }
        public PlotMarkers Markers { get; } = new PlotMarkers();
        public bool DrawAntiAlias { get; set; }

        public Color Color
        {
            get { return color; }
            set { color = value; Changed(); }
        }

        public event MouseEventHandler Click;
        public event MouseEventHandler MouseMove;
        public event PlotChannelDataPointClickEventHandler DataPointClick;

        public void AddXY(DateTime x, double y)
        {
            Points.Add(x.ToOADate(), y);
            Changed();
        }

        public double GetY(int index)
        {
            return Points[index].Y;
        }

        internal void Clear()
        {
            Points.Clear();
            Changed();
        }

        internal void OnDataPointClick(int index)
        {
            DataPointClick?.Invoke(this, new PlotChannelDataPointClickEventArgs(index));
        }

        internal void OnClick(MouseEventArgs e)
        {
            Click?.Invoke(this, e);
        }

        internal void OnMouseMove(MouseEventArgs e)
        {
            MouseMove?.Invoke(this, e);
        }
    }

    /// <summary>A text over the plot; the first label is drawn as the plot's title.</summary>
    public class PlotLabelBasic : PlotObject
    {
        private string text = "";

        public int DockMargin { get; set; }
        public int DockOrder { get; set; }
        public Font Font { get; set; }
        public int Layer { get; set; }
        public double MarginOuter { get; set; }

        public string Text
        {
            get { return text; }
            set { text = value; Changed(); }
        }
    }

    /// <summary>With one of these the plot shows a legend of its channels.</summary>
    public class PlotLegendBasic : PlotObject
    {
        public int DockOrder { get; set; }
    }

    public class PlotHint
    {
        public PlotFill Fill { get; } = new PlotFill();
    }

    public class PlotDataCursorXY : PlotObject
    {
        public PlotHint Hint { get; } = new PlotHint();
    }

    public class PlotDataView : PlotObject
    {
    }

    /// <summary>A button of a PlotToolBarStandard; its Command is done on the toolbar's plot.</summary>
    public class PlotToolBarButton : ToolBarButton
    {
        public PlotToolBarCommandStyle Command { get; set; }

        public void LoadingBegin()
        {
        }

        public void LoadingEnd()
        {
        }
    }
}
