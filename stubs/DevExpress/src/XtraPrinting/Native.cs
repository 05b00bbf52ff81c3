// Stand-in for DevExpress.XtraPrinting.Native: the page layout of link areas and the GDI+ drawing of bricks
// (preview, printer, bitmaps). Everything here works in document units (1/300 inch).
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Printing;
using System.Linq;

namespace DevExpress.XtraPrinting.Native
{
    public interface IBrickCanvas
    {
        void FillRectangle(Color color, RectangleF rect);
        void DrawLine(Color color, float width, PointF from, PointF to);
        void DrawImage(Image image, RectangleF rect);
        void DrawString(string text, Font font, Color color, RectangleF rect, BrickAlignment horz, BrickAlignment vert);
    }

    public partial struct PlacedBrick
    {
        public PlacedBrick(Brick brick, RectangleF rect) { Brick = brick; Rect = rect; }
        public Brick Brick { get; }
        public RectangleF Rect { get; }
    }

    /// <summary>Draws on a Graphics whose PageUnit is Document (set by the caller, with any scale).</summary>
    public partial class GdiBrickCanvas : IBrickCanvas
    {
        private readonly Graphics _Graphics;
        public GdiBrickCanvas(Graphics graphics) { _Graphics = graphics; }

        public void FillRectangle(Color color, RectangleF rect)
        {
            using (var b = new SolidBrush(color)) _Graphics.FillRectangle(b, rect);
        }

        public void DrawLine(Color color, float width, PointF from, PointF to)
        {
            using (var p = new Pen(color, width)) _Graphics.DrawLine(p, from, to);
        }

        public void DrawImage(Image image, RectangleF rect)
        {
            var mode = _Graphics.InterpolationMode;
            _Graphics.InterpolationMode = InterpolationMode.HighQualityBicubic;
            _Graphics.DrawImage(image, rect);
            _Graphics.InterpolationMode = mode;
        }

        /// <summary>
        /// Text goes through device pixels: Mono's GDI+ places text in a layout rectangle wrongly under other page
        /// units (and leaves the page unit out of TransformPoints, so the mapping is worked out here). The font is
        /// scaled by the graphics' zoom (device pixels against pixels at its resolution).
        /// </summary>
        public void DrawString(string text, Font font, Color color, RectangleF rect, BrickAlignment horz, BrickAlignment vert)
        {
            var g = _Graphics;
            var pts = new[] { rect.Location, new PointF(rect.Right, rect.Bottom), PointF.Empty, new PointF(300, 0) };
            using (var world = g.Transform)
                world.TransformPoints(pts);
            float unit = g.PageScale * (g.PageUnit == GraphicsUnit.Document ? g.DpiX / 300f : g.PageUnit == GraphicsUnit.Point ? g.DpiX / 72f
                       : g.PageUnit == GraphicsUnit.Inch ? g.DpiX : g.PageUnit == GraphicsUnit.Millimeter ? g.DpiX / 25.4f : 1f);
            for (int i = 0; i < pts.Length; i++)
                pts[i] = new PointF(pts[i].X * unit, pts[i].Y * unit);
            float zoom = (pts[3].X - pts[2].X) / g.DpiX;
            var state = g.Save();
            g.ResetTransform();
            g.PageUnit = GraphicsUnit.Pixel;
            g.PageScale = 1;
            // In pixels of this graphics: Mono turns points into pixels at 96 dpi, whatever a bitmap's resolution.
            using (var f = new Font(font.FontFamily, font.SizeInPoints * zoom * g.DpiY / 72f, font.Style, GraphicsUnit.Pixel))
            using (var b = new SolidBrush(color))
            using (var format = new StringFormat { Alignment = ToStringAlignment(horz), LineAlignment = ToStringAlignment(vert) })
                g.DrawString(text, f, b, RectangleF.FromLTRB(pts[0].X, pts[0].Y, pts[1].X, pts[1].Y), format);
            g.Restore(state);
        }

        public static StringAlignment ToStringAlignment(BrickAlignment a)
            => a == BrickAlignment.Center ? StringAlignment.Center : a == BrickAlignment.Far ? StringAlignment.Far : StringAlignment.Near;
    }

    /// <summary>
    /// Lays link areas out into pages: the report header, detail and report footer flow down the space inside the
    /// margins, a brick that would cross the bottom starting the next page; marginal areas repeat on every page.
    /// </summary>
    public partial class PageBuilder
    {
        private readonly SizeF _PageSize;
        private readonly RectangleF _Content;
        private readonly Margins _Margins;
        private readonly List<Page> _Pages = new List<Page>();
        private readonly List<PlacedBrick> _Header = new List<PlacedBrick>(), _Footer = new List<PlacedBrick>();
        private float _FlowY, _PageStart;

        public PageBuilder(SizeF pageSize, Margins margins)
        {
            _PageSize = pageSize;
            _Margins = margins;
            _Content = RectangleF.FromLTRB(margins.Left * 3f, margins.Top * 3f, pageSize.Width - margins.Right * 3f, pageSize.Height - margins.Bottom * 3f);
        }

        public SizeF ContentSize => _Content.Size;
        public SizeF HeaderSize => new SizeF(_Content.Width, _Margins.Top * 3f);
        public SizeF FooterSize => new SizeF(_Content.Width, _Margins.Bottom * 3f);

        public void AddFlowArea(IEnumerable<PlacedBrick> bricks)
        {
            float areaHeight = 0;
            foreach (var b in bricks.OrderBy(b => b.Rect.Top))
            {
                float y = _FlowY + b.Rect.Top;
                if (_Pages.Count == 0 || (y + b.Rect.Height > _PageStart + _Content.Height && y > _PageStart))
                    StartPage(_Pages.Count == 0 ? _FlowY : y);
                _Pages[_Pages.Count - 1].Bricks.Add(new PlacedBrick(b.Brick,
                    new RectangleF(_Content.Left + b.Rect.Left, _Content.Top + y - _PageStart, b.Rect.Width, b.Rect.Height)));
                areaHeight = Math.Max(areaHeight, b.Rect.Bottom);
            }
            _FlowY += areaHeight;
        }

        /// <summary>What follows starts on a new page (a page already begun and still empty is kept).</summary>
        public void BreakPage()
        {
            if (_Pages.Count > 0 && _Pages[_Pages.Count - 1].Bricks.Count > 0)
                StartPage(_FlowY);
        }

        public void AddMarginalArea(bool header, IEnumerable<PlacedBrick> bricks) => (header ? _Header : _Footer).AddRange(bricks);

        public List<Page> Finish()
        {
            if (_Pages.Count == 0)
                StartPage(0);
            foreach (var page in _Pages)
            {
                foreach (var b in _Header)
                    page.Bricks.Add(new PlacedBrick(b.Brick, new RectangleF(_Content.Left + b.Rect.Left, b.Rect.Top, b.Rect.Width, b.Rect.Height)));
                foreach (var b in _Footer)
                    page.Bricks.Add(new PlacedBrick(b.Brick, new RectangleF(_Content.Left + b.Rect.Left, _Content.Bottom + b.Rect.Top, b.Rect.Width, b.Rect.Height)));
            }
            return _Pages;
        }

        private void StartPage(float flowStart)
        {
            _PageStart = flowStart;
            _Pages.Add(new Page(_PageSize));
        }
    }
}
