using System;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace Galmevo.WinForms
{
    /// <summary>
    /// Draws a grid of values (Data[ix, iy], cells spread evenly over the X and Y ranges, at one scale on both axes) as
    /// coloured cells, each value times ScaleFactor falling into one of BIN_COUNT colour bins between the smallest and
    /// the largest value; a legend of the bins in Units on the right. While BinsLocked the bins stay as they were, so
    /// grids can be compared. AfterRender lets the owner draw over the map in world coordinates (GetScreenCoordinates).
    /// </summary>
    public class HeatmapControl : Control, ISupportInitialize
    {
        public const int BIN_COUNT = 10;
        const int MARGIN = 10;
        const int LEGEND_WIDTH = 150;

        double[,] _Data;
        double _MinX, _MaxX = 1, _MinY, _MaxY = 1;
        double[] _Bins; // the colour bins' lower bounds and the last one's upper bound

        public HeatmapControl()
        {
            SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw | ControlStyles.UserPaint, true);
            BackColor = Color.White;
        }

        /// <summary>Raised after the map and legend are painted.</summary>
        public event PaintEventHandler AfterRender;

        public Font AxisFont { get; set; } = new Font("Tahoma", 8F);
        public bool ShowAxes { get; set; }
        public bool ShowLegend { get; set; } = true;
        public string Units { get; set; } = "";

        /// <summary>Each value is multiplied by this before it is binned and shown.</summary>
        public double ScaleFactor { get; set; } = 1.0;

        public bool BinsLocked { get; set; }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public double[,] Data
        {
            get { return _Data; }
            set { _Data = value; }
        }

        public void Clear()
        {
            _Data = null;
        }

        public void SetXRange(double min, double max)
        {
            _MinX = min;
            _MaxX = max;
        }

        public void SetYRange(double min, double max)
        {
            _MinY = min;
            _MaxY = max;
        }

        /// <summary>The area the map fills: the client area less the margins and the legend.</summary>
        Rectangle MapArea => new Rectangle(MARGIN, MARGIN, Math.Max(1, ClientSize.Width - 2 * MARGIN - (ShowLegend ? LEGEND_WIDTH : 0)), Math.Max(1, ClientSize.Height - 2 * MARGIN));

        double PixelsPerUnit
        {
            get
            {
                Rectangle area = MapArea;
                double w = Math.Max(_MaxX - _MinX, 1e-9), h = Math.Max(_MaxY - _MinY, 1e-9);
                return Math.Min(area.Width / w, area.Height / h);
            }
        }

        /// <summary>The screen point of a world point (Y up), the ranges centred in the map area.</summary>
        public PointF GetScreenCoordinates(double x, double y)
        {
            Rectangle area = MapArea;
            double scale = PixelsPerUnit;
            double cx = area.Left + area.Width / 2.0, cy = area.Top + area.Height / 2.0;
            return new PointF((float)(cx + (x - (_MinX + _MaxX) / 2) * scale), (float)(cy - (y - (_MinY + _MaxY) / 2) * scale));
        }

        /// <summary>The lower right corner of the map area.</summary>
        public PointF LowerRightHandCorner
        {
            get
            {
                Rectangle area = MapArea;
                return new PointF(area.Right, area.Bottom);
            }
        }

        /// <summary>The colour bins from the smallest to the largest scaled value of the grid, unless locked.</summary>
        void UpdateBins()
        {
            if (_Data == null || (BinsLocked && _Bins != null))
                return;
            var values = _Data.Cast<double>().Select(v => v * ScaleFactor).ToList();
            double min = values.Min(), max = values.Max();
            if (max <= min)
                max = min + 1;
            _Bins = Enumerable.Range(0, BIN_COUNT + 1).Select(i => min + (max - min) * i / BIN_COUNT).ToArray();
        }

        /// <summary>The bin of a scaled value, clamped to the first and last.</summary>
        int BinOf(double value)
        {
            int bin = 0;
            while (bin < BIN_COUNT - 1 && value >= _Bins[bin + 1])
                bin++;
            return bin;
        }

        /// <summary>Blue for the lowest bin through green and yellow to red for the highest.</summary>
        static Color BinColor(int bin)
        {
            double t = bin / (double)(BIN_COUNT - 1);
            return t < 0.5 ? Color.FromArgb(0, (int)(255 * t * 2), (int)(255 * (1 - t * 2))) : Color.FromArgb((int)(255 * (t - 0.5) * 2), (int)(255 * (1 - (t - 0.5) * 2)), 0);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            Graphics gr = e.Graphics;
            if (_Data != null && _Data.Length > 0)
            {
                UpdateBins();
                int nx = _Data.GetLength(0), ny = _Data.GetLength(1);
                double dx = (_MaxX - _MinX) / nx, dy = (_MaxY - _MinY) / ny;
                for (int ix = 0; ix < nx; ix++)
                    for (int iy = 0; iy < ny; iy++)
                    {
                        PointF p1 = GetScreenCoordinates(_MinX + ix * dx, _MinY + (iy + 1) * dy);
                        PointF p2 = GetScreenCoordinates(_MinX + (ix + 1) * dx, _MinY + iy * dy);
                        using (Brush brush = new SolidBrush(BinColor(BinOf(_Data[ix, iy] * ScaleFactor))))
                            gr.FillRectangle(brush, p1.X, p1.Y, p2.X - p1.X + 1, p2.Y - p1.Y + 1);
                    }
                if (ShowAxes)
                    DrawAxes(gr);
                if (ShowLegend)
                    DrawLegend(gr);
            }
            AfterRender?.Invoke(this, e);
        }

        void DrawAxes(Graphics gr)
        {
            PointF origin = GetScreenCoordinates(_MinX, _MinY), xEnd = GetScreenCoordinates(_MaxX, _MinY), yEnd = GetScreenCoordinates(_MinX, _MaxY);
            gr.DrawLine(Pens.Black, origin, xEnd);
            gr.DrawLine(Pens.Black, origin, yEnd);
            gr.DrawString(_MinX.ToString("F1"), AxisFont, Brushes.Black, origin);
            gr.DrawString(_MaxX.ToString("F1"), AxisFont, Brushes.Black, xEnd);
            gr.DrawString(_MaxY.ToString("F1"), AxisFont, Brushes.Black, yEnd);
        }

        void DrawLegend(Graphics gr)
        {
            int left = ClientSize.Width - LEGEND_WIDTH, top = MARGIN, row = AxisFont.Height + 4;
            gr.DrawString(Units, AxisFont, Brushes.Black, left, top);
            for (int bin = BIN_COUNT - 1; bin >= 0; bin--)
            {
                top += row;
                using (Brush brush = new SolidBrush(BinColor(bin)))
                    gr.FillRectangle(brush, left, top, 20, row - 2);
                gr.DrawString($"{_Bins[bin]:F2} - {_Bins[bin + 1]:F2}", AxisFont, Brushes.Black, left + 24, top);
            }
        }

        public void BeginInit() { }

        public void EndInit() { }
    }
}
