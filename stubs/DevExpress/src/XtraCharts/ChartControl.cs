// Stand-in for DevExpress.XtraCharts.ChartControl: draws its XY diagram (axes, grid, titles, legend) and series
// (stacked bars, areas, lines) with GDI+, and prints as a picture through the printing system.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraPrinting;

namespace DevExpress.XtraCharts
{
    public partial class ChartControl : Control, ISupportInitialize, IBasePrintable
    {
        /// <summary>
        /// Only these two palettes exist in this stub. SeriesColor falls back to Aspect for any
        /// other name, so other palette names that DevExpress accepts also draw with the Aspect
        /// colours here.
        /// </summary>
        private static readonly Dictionary<string, Color[]> Palettes = new Dictionary<string, Color[]>
        {
            { "Aspect", new[] { Color.FromArgb(79, 129, 189), Color.FromArgb(192, 80, 77), Color.FromArgb(155, 187, 89), Color.FromArgb(128, 100, 162), Color.FromArgb(75, 172, 198), Color.FromArgb(247, 150, 70) } },
            { "Northern Lights", new[] { Color.FromArgb(44, 111, 160), Color.FromArgb(54, 166, 120), Color.FromArgb(141, 198, 63), Color.FromArgb(255, 194, 14), Color.FromArgb(239, 111, 33), Color.FromArgb(214, 40, 57) } },
        };
        private static readonly Font LabelFont = new Font("Tahoma", 8.25f);
        private Diagram _Diagram;

        public ChartControl()
        {
            SetStyle(ControlStyles.OptimizedDoubleBuffer | ControlStyles.AllPaintingInWmPaint | ControlStyles.UserPaint | ControlStyles.ResizeRedraw, true);
            BackColor = Color.White;
            Series = new SeriesCollection(this);
            Diagram = new XYDiagram();
        }

        public SeriesCollection Series { get; }
        public Series SeriesTemplate { get; } = new Series();
        public ChartTitleCollection Titles { get; } = new ChartTitleCollection();
        public Legend Legend { get; } = new Legend();
        public ToolTipOptions ToolTipOptions { get; } = new ToolTipOptions();
        public ChartOptionsPrint OptionsPrint { get; } = new ChartOptionsPrint();
        /// <summary>
        /// Stored only: no crosshair is ever drawn in this stub, whatever the value, while
        /// DevExpress shows one over XY diagrams when it is enabled.
        /// </summary>
        public DefaultBoolean CrosshairEnabled { get; set; } = DefaultBoolean.Default;
        public bool RuntimeHitTesting { get; set; }
        public string PaletteName { get; set; } = "";
        /// <summary>1-based index of the palette colour the first series takes.</summary>
        public int PaletteBaseColorNumber { get; set; }

        public Series[] SeriesSerializable
        {
            get { return Series.ToArray(); }
            set { Series.Clear(); foreach (var s in value) Series.Add(s); }
        }

        public Diagram Diagram
        {
            get { return _Diagram; }
            set
            {
                _Diagram = value;
                value.Chart = this;
                if (value is XYDiagram d)
                {
                    d.AxisX.WholeRange.Auto = () => ArgumentRange(d.AxisX.WholeRange);
                    d.AxisY.WholeRange.Auto = () => ValueRange(d.AxisY);
                }
                Invalidate();
            }
        }

        /// <summary>Never raised: the chart has no zooming or scrolling of its own; its callers zoom and pan the axes.</summary>
        public event ChartZoomEventHandler Zoom { add { } remove { } }
        /// <summary>Never raised, see Zoom.</summary>
        public event ChartScrollEventHandler Scroll { add { } remove { } }

        /// <summary>
        /// The useCache argument is ignored, and the result only tells whether the point falls in
        /// the plot rectangle. DevExpress also reports the series, point, axis, legend or title
        /// under the point.
        /// </summary>
        public ChartHitInfo CalcHitInfo(Point point, bool useCache)
            => new ChartHitInfo(PlotRectangle(ClientRectangle).Contains(point) ? _Diagram : null);

        public object Clone()
        {
            var c = new ChartControl { Size = Size, PaletteName = PaletteName, PaletteBaseColorNumber = PaletteBaseColorNumber, BackColor = BackColor };
            c.Legend.Visibility = Legend.Visibility;
            c.OptionsPrint.SizeMode = OptionsPrint.SizeMode;
            foreach (var t in Titles)
                c.Titles.Add(new ChartTitle { Text = t.Text, Visibility = t.Visibility, Font = t.Font });
            foreach (var s in Series)
                c.Series.Add(s.Clone());
            // The diagram goes last: adding series resets the visual ranges.
            if (_Diagram is XYDiagram d)
                c.Diagram = d.Clone();
            return c;
        }

        /// <summary>Data changed: the axes go back to showing all of it.</summary>
        internal void OnDataChanged()
        {
            if (_Diagram is XYDiagram d)
            {
                d.AxisX.VisualRange.Reset();
                d.AxisY.VisualRange.Reset();
            }
            Invalidate();
        }

        private IEnumerable<Series> Shown => Series.Where(s => s.Visible);
        private bool Qualitative => Shown.Any(s => s.ArgumentScaleType == ScaleType.Qualitative);
        private List<string> Categories => Shown.SelectMany(s => s.Points).Select(p => Convert.ToString(p.Argument)).Distinct().ToList();

        private double ArgumentOf(SeriesPoint p, List<string> categories)
            => categories != null ? categories.IndexOf(Convert.ToString(p.Argument)) : p.NumericalArgument;

        private double[] ArgumentRange(AxisRange range)
        {
            if (Qualitative)
                return new[] { -0.5, Math.Max(1, Categories.Count) - 0.5 };
            var args = Shown.SelectMany(s => s.Points).Select(p => p.NumericalArgument).ToList();
            if (args.Count == 0)
                return new[] { 0.0, 1.0 };
            double min = args.Min(), max = args.Max();
            if (max == min) { min -= 0.5; max += 0.5; }
            double margin = range.AutoSideMargins ? (max - min) * 0.05 : range.SideMarginsValue;
            return new[] { min - margin, max + margin };
        }

        /// <summary>From zero (or the lowest value) to the highest value or stack, rounded out to the grid.</summary>
        private double[] ValueRange(Axis axis)
        {
            var values = new List<double> { 0 };
            foreach (var s in Shown.Where(s => !(s.View is StackedBarSeriesView)))
                values.AddRange(s.Points.Select(p => p.Value));
            var stacked = Shown.Where(s => s.View is StackedBarSeriesView).SelectMany(s => s.Points)
                               .GroupBy(p => Convert.ToString(p.Argument)).Select(g => g.Where(p => p.Value > 0).Sum(p => p.Value));
            values.AddRange(stacked);
            double min = values.Min(), max = values.Max();
            if (max == min) max = min + 1;
            double step = axis.NumericScaleOptions.AutoGrid ? Axis.NiceStep((max - min) / 5) : axis.NumericScaleOptions.GridSpacing;
            return new[] { Math.Floor(min / step) * step, Math.Ceiling(max / step) * step };
        }

        private Color SeriesColor(Series s, int index)
        {
            if (s.View != null && !s.View.Color.IsEmpty)
                return s.View.Color;
            Color[] palette;
            if (!Palettes.TryGetValue(PaletteName ?? "", out palette))
                palette = Palettes["Aspect"];
            return palette[(Math.Max(0, PaletteBaseColorNumber - 1) + index) % palette.Length];
        }

        private IEnumerable<ChartTitle> ShownTitles => Titles.Where(t => t.Visibility != DefaultBoolean.False && !string.IsNullOrEmpty(t.Text));
        private IEnumerable<Series> LegendSeries => Legend.Visibility == DefaultBoolean.False ? Enumerable.Empty<Series>() : Shown.Where(s => s.ShowInLegend && !string.IsNullOrEmpty(s.Name));
        private static bool TitleShown(Axis a) => a.Title.Visibility == DefaultBoolean.True && !string.IsNullOrEmpty(a.Title.Text);

        private string Label(double v, List<string> categories)
        {
            if (categories == null)
                return v.ToString("G6");
            int i = (int)Math.Round(v);
            return Math.Abs(v - i) < 1e-9 && i >= 0 && i < categories.Count ? categories[i] : null;
        }

        /// <summary>The plot area inside bounds, after titles, axis labels, axis titles and legend.</summary>
        internal Rectangle PlotRectangle(Rectangle bounds)
        {
            int top = bounds.Top + 8 + ShownTitles.Sum(t => TextRenderer.MeasureText(t.Text, t.Font).Height + 4);
            int right = bounds.Right - 16, bottom = bounds.Bottom - 8, left = bounds.Left + 8;
            int labelHeight = TextRenderer.MeasureText("0", LabelFont).Height;
            if (_Diagram is XYDiagram d)
            {
                bottom -= labelHeight + 6 + (TitleShown(d.AxisX) ? labelHeight + 4 : 0);
                left += (TitleShown(d.AxisY) ? labelHeight + 4 : 0) + 6 +
                        d.AxisY.Ticks(5).Select(v => TextRenderer.MeasureText(v.ToString("G6"), LabelFont).Width).DefaultIfEmpty(0).Max();
            }
            var legend = LegendSeries.ToList();
            if (legend.Count > 0)
                right -= legend.Max(s => TextRenderer.MeasureText(s.Name, LabelFont).Width) + 28;
            return Rectangle.FromLTRB(left, top, Math.Max(left + 1, right), Math.Max(top + 1, bottom));
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            Draw(e.Graphics, ClientRectangle);
            // Paint handlers draw over the chart.
            base.OnPaint(e);
        }

        /// <summary>Draws the whole chart into bounds.</summary>
        public void Draw(Graphics g, Rectangle bounds)
        {
            using (var back = new SolidBrush(BackColor)) g.FillRectangle(back, bounds);
            g.SmoothingMode = SmoothingMode.AntiAlias;
            var plot = PlotRectangle(bounds);
            int y = bounds.Top + 8;
            foreach (var t in ShownTitles)
            {
                var size = TextRenderer.MeasureText(t.Text, t.Font);
                TextRenderer.DrawText(g, t.Text, t.Font, new Rectangle(bounds.Left, y, bounds.Width, size.Height), ForeColor, TextFormatFlags.HorizontalCenter);
                y += size.Height + 4;
            }
            var d = _Diagram as XYDiagram;
            if (d == null)
                return;
            var categories = Qualitative ? Categories : null;
            int labelHeight = TextRenderer.MeasureText("0", LabelFont).Height;
            foreach (double v in d.AxisY.Ticks(Math.Max(2, plot.Height / 40)))
            {
                var p = d.ToPoint(plot, d.AxisX.VisualRange.MinValueInternal, v);
                g.DrawLine(Pens.Gainsboro, plot.Left, p.Y, plot.Right, p.Y);
                string text = v.ToString("G6");
                var size = TextRenderer.MeasureText(text, LabelFont);
                TextRenderer.DrawText(g, text, LabelFont, new Point(plot.Left - 4 - size.Width, p.Y - size.Height / 2), ForeColor);
            }
            var xTicks = categories != null ? Enumerable.Range(0, categories.Count).Select(i => (double)i)
                                            : d.AxisX.Ticks(Math.Max(2, plot.Width / 80));
            foreach (double v in xTicks)
            {
                var p = d.ToPoint(plot, v, d.AxisY.VisualRange.MinValueInternal);
                string text = Label(v, categories);
                if (p.X < plot.Left - 1 || p.X > plot.Right + 1 || text == null)
                    continue;
                g.DrawLine(Pens.Gray, p.X, plot.Bottom, p.X, plot.Bottom + 4);
                var size = TextRenderer.MeasureText(text, LabelFont);
                TextRenderer.DrawText(g, text, LabelFont, new Point(p.X - size.Width / 2, plot.Bottom + 5), ForeColor);
            }
            var clip = g.Clip;
            g.SetClip(plot);
            DrawSeries(g, plot, d, categories);
            g.Clip = clip;
            g.DrawRectangle(Pens.Gray, plot);
            if (TitleShown(d.AxisX))
                TextRenderer.DrawText(g, d.AxisX.Title.Text, LabelFont, new Rectangle(plot.Left, plot.Bottom + labelHeight + 8, plot.Width, labelHeight), ForeColor, TextFormatFlags.HorizontalCenter);
            if (TitleShown(d.AxisY))
            {
                var state = g.Save();
                g.TranslateTransform(bounds.Left + 8, plot.Top + plot.Height / 2f);
                g.RotateTransform(-90);
                using (var brush = new SolidBrush(ForeColor))
                using (var format = new StringFormat { Alignment = StringAlignment.Center })
                    g.DrawString(d.AxisY.Title.Text, LabelFont, brush, 0, 0, format);
                g.Restore(state);
            }
            int ly = plot.Top, index = 0;
            foreach (var s in Shown)
            {
                var color = SeriesColor(s, index++);
                if (!LegendSeries.Contains(s))
                    continue;
                using (var brush = new SolidBrush(color)) g.FillRectangle(brush, plot.Right + 8, ly + 3, 10, 10);
                TextRenderer.DrawText(g, s.Name, LabelFont, new Point(plot.Right + 22, ly), ForeColor);
                ly += labelHeight + 4;
            }
        }

        /// <summary>
        /// Only three kinds of view are told apart here: stacked bars, areas, and everything else.
        /// Everything else, including bar and point views, is drawn as a plain polyline through the
        /// points sorted by argument, unlike the distinct rendering DevExpress gives each view
        /// type.
        /// </summary>
        private void DrawSeries(Graphics g, Rectangle plot, XYDiagram d, List<string> categories)
        {
            var stacks = new Dictionary<double, double>();
            int index = 0;
            foreach (var s in Shown)
            {
                var color = SeriesColor(s, index++);
                if (s.View is StackedBarSeriesView bar)
                {
                    var fill = bar.FillStyle;
                    using (Brush brush = fill.FillMode == FillMode.Hatch
                                ? new HatchBrush(((HatchFillOptions)fill.Options).HatchStyle, color, ((HatchFillOptions)fill.Options).Color2)
                                : (Brush)new SolidBrush(color))
                    using (var pen = new Pen(bar.Border.Color.IsEmpty ? ControlPaint.Dark(color) : bar.Border.Color))
                        foreach (var p in s.Points)
                        {
                            double x = ArgumentOf(p, categories), bottom;
                            stacks.TryGetValue(x, out bottom);
                            // Every value, including a negative one, is added to a single running
                            // stack per argument, so a negative value draws downward from the top
                            // of the stack. DevExpress instead stacks negative values in their own
                            // column below zero.
                            stacks[x] = bottom + p.Value;
                            var a = d.ToPointF(plot, x - bar.BarWidth / 2, bottom + p.Value);
                            var b = d.ToPointF(plot, x + bar.BarWidth / 2, bottom);
                            var r = RectangleF.FromLTRB(Math.Min(a.X, b.X), Math.Min(a.Y, b.Y), Math.Max(a.X, b.X), Math.Max(a.Y, b.Y));
                            g.FillRectangle(brush, r);
                            g.DrawRectangle(pen, r.X, r.Y, r.Width, r.Height);
                        }
                    continue;
                }
                var points = s.Points.OrderBy(p => ArgumentOf(p, categories)).Select(p => d.ToPointF(plot, ArgumentOf(p, categories), p.Value)).ToList();
                if (points.Count < 2)
                    continue;
                if (s.View is AreaSeriesView)
                {
                    float baseY = d.ToPointF(plot, 0, Math.Max(0, d.AxisY.VisualRange.MinValueInternal)).Y;
                    var polygon = new List<PointF> { new PointF(points[0].X, baseY) };
                    polygon.AddRange(points);
                    polygon.Add(new PointF(points[points.Count - 1].X, baseY));
                    using (var brush = new SolidBrush(Color.FromArgb(135, color))) g.FillPolygon(brush, polygon.ToArray());
                    using (var pen = new Pen(color)) g.DrawLines(pen, points.ToArray());
                }
                else
                    using (var pen = new Pen(color, (s.View as SwiftPlotSeriesView)?.LineStyle.Thickness ?? 1)) g.DrawLines(pen, points.ToArray());
            }
        }

        public void BeginInit() { }
        public void EndInit() { }

        #region IBasePrintable: the chart is printed as a picture in the detail area, sized by OptionsPrint.SizeMode
        public bool CreatesIntersectedBricks => false;
        public void Initialize(PrintingSystemBase ps, LinkBase link) { }
        public void Finalize(PrintingSystemBase ps, LinkBase link) { }

        public void CreateArea(string areaName, BrickGraphics graph)
        {
            if (areaName != "Detail")
                return;
            var unit = graph.PageUnit;
            graph.PageUnit = DevExpress.Drawing.DXGraphicsUnit.Pixel;
            SizeF client = graph.ClientPageSize;
            Size size = Width > 0 && Height > 0 ? Size : new Size(800, 500);
            SizeF target = size;
            if (OptionsPrint.SizeMode == Printing.PrintSizeMode.Stretch)
                target = client;
            else if (OptionsPrint.SizeMode == Printing.PrintSizeMode.Zoom || size.Width > client.Width)
            {
                float k = Math.Min(client.Width / size.Width, client.Height / size.Height);
                target = new SizeF(size.Width * k, size.Height * k);
            }
            // Drawn at twice the printed size in pixels, so the picture stays sharp on paper.
            var bitmap = new Bitmap(Math.Max(1, (int)(target.Width * 2)), Math.Max(1, (int)(target.Height * 2)));
            using (var g = Graphics.FromImage(bitmap))
            {
                g.ScaleTransform(bitmap.Width / (float)size.Width, bitmap.Height / (float)size.Height);
                Draw(g, new Rectangle(Point.Empty, size));
            }
            graph.DrawImage(bitmap, new RectangleF(PointF.Empty, target), BorderSide.None, Color.White);
            graph.PageUnit = unit;
        }
        #endregion
    }
}
