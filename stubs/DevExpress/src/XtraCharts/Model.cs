// Stand-in for DevExpress.XtraCharts: the chart model (series, points, views, diagram, axes, titles) that
// ChartControl draws with GDI+.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using DevExpress.Utils;

namespace DevExpress.XtraCharts.Printing
{
    public enum PrintSizeMode { None, Stretch, Zoom }
}

namespace DevExpress.XtraCharts
{
    /// <summary>
    /// Holds only five view types, fewer than DevExpress, whose ViewType also has pie, point,
    /// spline and many other kinds.
    /// </summary>
    public enum ViewType { Bar, StackedBar, Line, Area, SwiftPlot }
    /// <summary>
    /// Lacks the Auto and DateTime members that the DevExpress ScaleType has.
    /// </summary>
    public enum ScaleType { Qualitative, Numerical }
    /// <summary>
    /// Lacks the Gradient member that the DevExpress FillMode has.
    /// </summary>
    public enum FillMode { Empty, Solid, Hatch }

    public partial class FillOptionsBase { }

    public partial class HatchFillOptions : FillOptionsBase
    {
        public Color Color2 { get; set; } = Color.White;
        public HatchStyle HatchStyle { get; set; } = HatchStyle.BackwardDiagonal;
    }

    public partial class FillStyle
    {
        private FillMode _FillMode = FillMode.Solid;
        public FillMode FillMode
        {
            get { return _FillMode; }
            set { _FillMode = value; if (value == FillMode.Hatch && !(Options is HatchFillOptions)) Options = new HatchFillOptions(); }
        }
        public FillOptionsBase Options { get; set; }
    }

    public partial class BorderOptions
    {
        public Color Color { get; set; } = Color.Empty;
    }

    public partial class LineStyle
    {
        public int Thickness { get; set; } = 1;
    }

    public partial class SeriesViewBase : ISupportInitialize
    {
        public Color Color { get; set; } = Color.Empty;
        public bool ColorEach { get; set; }

        internal virtual SeriesViewBase Clone() => (SeriesViewBase)MemberwiseClone();
        public void BeginInit() { }
        public void EndInit() { }
    }

    public partial class StackedBarSeriesView : SeriesViewBase
    {
        /// <summary>Part of the space of one argument that a bar takes.</summary>
        public double BarWidth { get; set; } = 0.6;
        public BorderOptions Border { get; private set; } = new BorderOptions();
        public FillStyle FillStyle { get; private set; } = new FillStyle();

        internal override SeriesViewBase Clone()
        {
            var v = (StackedBarSeriesView)base.Clone();
            v.Border = new BorderOptions { Color = Border.Color };
            v.FillStyle = new FillStyle { FillMode = FillStyle.FillMode, Options = FillStyle.Options };
            return v;
        }
    }

    public partial class AreaSeriesView : SeriesViewBase
    {
        public DefaultBoolean MarkerVisibility { get; set; } = DefaultBoolean.Default;
    }

    public partial class SwiftPlotSeriesView : SeriesViewBase
    {
        public LineStyle LineStyle { get; private set; } = new LineStyle();

        internal override SeriesViewBase Clone()
        {
            var v = (SwiftPlotSeriesView)base.Clone();
            v.LineStyle = new LineStyle { Thickness = LineStyle.Thickness };
            return v;
        }
    }

    public partial class SeriesLabelBase : ISupportInitialize
    {
        public void BeginInit() { }
        public void EndInit() { }
    }

    public partial class PointSeriesLabel : SeriesLabelBase
    {
        public DefaultBoolean LineVisibility { get; set; }
    }

    public partial class SeriesPoint
    {
        public SeriesPoint(string argument, double value) { Argument = argument; Value = value; }
        public SeriesPoint(double argument, double value) { Argument = argument; NumericalArgument = argument; Value = value; }

        public object Argument { get; }
        public double NumericalArgument { get; }
        public double Value { get; }
    }

    /// <summary>The points of a series; a change (outside BeginUpdate/EndUpdate) redraws the chart.</summary>
    public partial class SeriesPointCollection : Collection<SeriesPoint>
    {
        private readonly Series _Owner;
        private int _UpdateCount;
        internal SeriesPointCollection(Series owner) { _Owner = owner; }

        public void BeginUpdate() { _UpdateCount++; }
        public void EndUpdate() { if (--_UpdateCount <= 0) { _UpdateCount = 0; _Owner.OnChanged(); } }

        protected override void InsertItem(int index, SeriesPoint item) { base.InsertItem(index, item); Changed(); }
        protected override void ClearItems() { base.ClearItems(); Changed(); }
        protected override void RemoveItem(int index) { base.RemoveItem(index); Changed(); }
        private void Changed() { if (_UpdateCount == 0) _Owner.OnChanged(); }
    }

    public partial class Series : ISupportInitialize
    {
        public Series() : this("", ViewType.Bar) { }

        public Series(string name, ViewType viewType)
        {
            Name = name;
            Points = new SeriesPointCollection(this);
            // Bar gives a stacked bar view and Line gives a swift plot view in this stub.
            // DevExpress makes a side-by-side bar view and a line view for them.
            View = viewType == ViewType.StackedBar || viewType == ViewType.Bar ? new StackedBarSeriesView()
                 : viewType == ViewType.SwiftPlot || viewType == ViewType.Line ? new SwiftPlotSeriesView()
                 : (SeriesViewBase)new AreaSeriesView();
            // The argument scale type is fixed by the view type in this stub: Qualitative for bars
            // and Numerical otherwise. DevExpress starts every series at Auto.
            ArgumentScaleType = viewType == ViewType.StackedBar || viewType == ViewType.Bar ? ScaleType.Qualitative : ScaleType.Numerical;
        }

        public string Name { get; set; }
        public SeriesViewBase View { get; set; }
        public SeriesPointCollection Points { get; }
        public DefaultBoolean LabelsVisibility { get; set; } = DefaultBoolean.Default;
        public ScaleType ArgumentScaleType { get; set; }
        public SeriesLabelBase Label { get; set; } = new PointSeriesLabel();
        public bool ShowInLegend { get; set; } = true;
        public bool Visible { get; set; } = true;

        internal ChartControl Chart { get; set; }
        internal void OnChanged() => Chart?.OnDataChanged();

        internal Series Clone()
        {
            var s = new Series { Name = Name, View = View?.Clone(), LabelsVisibility = LabelsVisibility, ArgumentScaleType = ArgumentScaleType,
                                 Label = Label, ShowInLegend = ShowInLegend, Visible = Visible };
            foreach (var p in Points) s.Points.Add(p);
            return s;
        }

        // A designer begins and ends its initialisation.
        public void BeginInit() { }
        public void EndInit() { }
    }

    public partial class SeriesCollection : Collection<Series>
    {
        private readonly ChartControl _Owner;
        internal SeriesCollection(ChartControl owner) { _Owner = owner; }

        protected override void InsertItem(int index, Series item) { base.InsertItem(index, item); item.Chart = _Owner; _Owner.OnDataChanged(); }
        protected override void ClearItems() { base.ClearItems(); _Owner.OnDataChanged(); }
        protected override void RemoveItem(int index) { base.RemoveItem(index); _Owner.OnDataChanged(); }
    }

    public partial class ChartTitle
    {
        public string Text { get; set; } = "";
        public DefaultBoolean Visibility { get; set; } = DefaultBoolean.Default;
        public Font Font { get; set; } = new Font("Tahoma", 12f);
    }

    public partial class ChartTitleCollection : Collection<ChartTitle>
    {
        public void AddRange(ChartTitle[] titles) { foreach (var t in titles) Add(t); }
    }

    public partial class Legend
    {
        public DefaultBoolean Visibility { get; set; } = DefaultBoolean.Default;
        public string Name { get; set; }
    }

    public partial class ToolTipRelativePosition { }

    public partial class ToolTipOptions
    {
        public ToolTipRelativePosition ToolTipPosition { get; set; }
    }

    public partial class ChartOptionsPrint
    {
        public Printing.PrintSizeMode SizeMode { get; set; } = Printing.PrintSizeMode.None;
    }

    public partial class AxisTitle
    {
        public string Text { get; set; } = "";
        /// <summary>Default hides the title.</summary>
        public DefaultBoolean Visibility { get; set; } = DefaultBoolean.Default;
    }

    public partial class NumericScaleOptions
    {
        public bool AutoGrid { get; set; } = true;
        public double GridSpacing { get; set; } = 1;
    }

    /// <summary>
    /// A range of axis values. Unless set, it follows its automatic range: the data with side margins for the whole
    /// range, the whole range for the visual range.
    /// </summary>
    public partial class AxisRange
    {
        private double? _Min, _Max;
        internal Func<double[]> Auto = () => new[] { 0.0, 1.0 };
        internal Action Changed = () => { };

        public bool AutoSideMargins { get; set; } = true;
        public double SideMarginsValue { get; set; }

        public object MinValue { get { return MinValueInternal; } set { _Min = Convert.ToDouble(value); Changed(); } }
        public object MaxValue { get { return MaxValueInternal; } set { _Max = Convert.ToDouble(value); Changed(); } }
        public double MinValueInternal => _Min ?? Auto()[0];
        public double MaxValueInternal => _Max ?? Auto()[1];

        public void SetMinMaxValues(object minValue, object maxValue)
        {
            _Min = Convert.ToDouble(minValue);
            _Max = Convert.ToDouble(maxValue);
            Changed();
        }

        internal void Reset() { _Min = _Max = null; }

        internal void CopyTo(AxisRange r)
        {
            r._Min = _Min; r._Max = _Max; r.AutoSideMargins = AutoSideMargins; r.SideMarginsValue = SideMarginsValue;
        }
    }

    public partial class Axis
    {
        internal Axis()
        {
            VisualRange.Auto = () => new[] { WholeRange.MinValueInternal, WholeRange.MaxValueInternal };
        }

        public AxisTitle Title { get; } = new AxisTitle();
        public AxisRange WholeRange { get; } = new AxisRange();
        public AxisRange VisualRange { get; } = new AxisRange();
        public NumericScaleOptions NumericScaleOptions { get; } = new NumericScaleOptions();
        public string VisibleInPanesSerializable { get; set; }

        /// <summary>Tick values over the visual range: the grid spacing, or a step of 1, 2 or 5 times a power of ten.</summary>
        internal IEnumerable<double> Ticks(double approxCount)
        {
            double min = VisualRange.MinValueInternal, max = VisualRange.MaxValueInternal;
            double step = NumericScaleOptions.AutoGrid ? NiceStep((max - min) / Math.Max(1, approxCount)) : NumericScaleOptions.GridSpacing;
            if (step <= 0 || double.IsNaN(step) || (max - min) / step > 1000)
                yield break;
            for (double v = Math.Ceiling(min / step) * step; v <= max + step * 1e-9; v += step)
                yield return Math.Abs(v) < step * 1e-9 ? 0 : v;
        }

        internal static double NiceStep(double raw)
        {
            if (raw <= 0 || double.IsNaN(raw) || double.IsInfinity(raw)) return 1;
            double p = Math.Pow(10, Math.Floor(Math.Log10(raw))), f = raw / p;
            return (f <= 1 ? 1 : f <= 2 ? 2 : f <= 5 ? 5 : 10) * p;
        }

        internal void CopyTo(Axis a)
        {
            a.Title.Text = Title.Text; a.Title.Visibility = Title.Visibility;
            WholeRange.CopyTo(a.WholeRange); VisualRange.CopyTo(a.VisualRange);
            a.NumericScaleOptions.AutoGrid = NumericScaleOptions.AutoGrid; a.NumericScaleOptions.GridSpacing = NumericScaleOptions.GridSpacing;
            a.VisibleInPanesSerializable = VisibleInPanesSerializable;
        }
    }

    public partial class AxisX : Axis { }
    public partial class AxisY : Axis { }

    public partial class ControlCoordinates
    {
        internal ControlCoordinates(Point point) { Point = point; }
        public Point Point { get; }
    }

    public partial class DiagramCoordinates
    {
        internal DiagramCoordinates(double argument, double value) { NumericalArgument = argument; NumericalValue = value; }
        public double NumericalArgument { get; }
        public double NumericalValue { get; }
    }

    public partial class Diagram : ISupportInitialize
    {
        internal ChartControl Chart { get; set; }
        public void BeginInit() { }
        public void EndInit() { }
    }

    /// <summary>Arguments run along X, values up Y, inside the plot rectangle the chart lays out.</summary>
    public partial class XYDiagram : Diagram
    {
        public XYDiagram()
        {
            AxisX.VisualRange.Changed = AxisY.VisualRange.Changed = () => Chart?.Invalidate();
        }

        public AxisX AxisX { get; } = new AxisX();
        public AxisY AxisY { get; } = new AxisY();

        public ControlCoordinates DiagramToPoint(double argument, double value) => new ControlCoordinates(ToPoint(Plot, argument, value));

        /// <summary>
        /// Every point maps to diagram values in this stub, even one outside the plot. DevExpress
        /// marks the result as empty (IsEmpty) for a point outside the diagram.
        /// </summary>
        public DiagramCoordinates PointToDiagram(Point p)
        {
            var r = Plot;
            double x0 = AxisX.VisualRange.MinValueInternal, x1 = AxisX.VisualRange.MaxValueInternal;
            double y0 = AxisY.VisualRange.MinValueInternal, y1 = AxisY.VisualRange.MaxValueInternal;
            return new DiagramCoordinates(x0 + (p.X - r.Left) * (x1 - x0) / Math.Max(1, r.Width), y0 + (r.Bottom - p.Y) * (y1 - y0) / Math.Max(1, r.Height));
        }

        internal Rectangle Plot => Chart == null ? Rectangle.Empty : Chart.PlotRectangle(Chart.ClientRectangle);

        internal PointF ToPointF(Rectangle plot, double argument, double value)
        {
            double x0 = AxisX.VisualRange.MinValueInternal, x1 = AxisX.VisualRange.MaxValueInternal;
            double y0 = AxisY.VisualRange.MinValueInternal, y1 = AxisY.VisualRange.MaxValueInternal;
            return new PointF((float)(plot.Left + (argument - x0) * plot.Width / (x1 == x0 ? 1 : x1 - x0)),
                              (float)(plot.Bottom - (value - y0) * plot.Height / (y1 == y0 ? 1 : y1 - y0)));
        }

        internal Point ToPoint(Rectangle plot, double argument, double value) => Point.Round(ToPointF(plot, argument, value));

        internal XYDiagram Clone()
        {
            var d = new XYDiagram();
            AxisX.CopyTo(d.AxisX);
            AxisY.CopyTo(d.AxisY);
            return d;
        }
    }

    public partial class ChartHitInfo
    {
        internal ChartHitInfo(Diagram diagram) { Diagram = diagram; }
        /// <summary>The diagram when the point is inside its plot area, else null.</summary>
        public Diagram Diagram { get; }
    }

    public partial class ChartZoomEventArgs : EventArgs { }
    public delegate void ChartZoomEventHandler(object sender, ChartZoomEventArgs e);
    public partial class ChartScrollEventArgs : EventArgs { }
    public delegate void ChartScrollEventHandler(object sender, ChartScrollEventArgs e);
}
