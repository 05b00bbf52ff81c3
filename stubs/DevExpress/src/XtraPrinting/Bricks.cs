// Stand-in for DevExpress.XtraPrinting bricks and brick graphics: what a printable draws, placed in areas that the
// links lay out into pages. Bricks keep document units (1/300 inch); BrickGraphics converts from its PageUnit.
using System;
using System.Collections.Generic;
using System.Drawing;
using DevExpress.Drawing;
using DevExpress.XtraPrinting.Native;

namespace DevExpress.XtraPrinting
{
    public partial class Brick : IBrick
    {
        public void SetProperties(object[,] properties)
        {
            for (int i = 0; i < properties.GetLength(0); i++)
                GetType().GetProperty((string)properties[i, 0]).SetValue(this, properties[i, 1], null);
        }

        public virtual void Draw(IBrickCanvas canvas, RectangleF rect) { }
    }

    public partial class VisualBrick : Brick
    {
        public Color BackColor { get; set; } = Color.Transparent;
        public Color BorderColor { get; set; } = Color.Black;
        public float BorderWidth { get; set; } = 1f;
        public BorderSide Sides { get; set; } = BorderSide.None;

        public override void Draw(IBrickCanvas canvas, RectangleF rect)
        {
            if (BackColor.A != 0)
                canvas.FillRectangle(BackColor, rect);
            DrawContent(canvas, rect);
            // Border widths are pixels; the canvas works in document units.
            float w = BorderWidth * BrickGraphics.UnitToDocument(DXGraphicsUnit.Pixel);
            if ((Sides & BorderSide.Left) != 0) canvas.DrawLine(BorderColor, w, new PointF(rect.Left, rect.Top), new PointF(rect.Left, rect.Bottom));
            if ((Sides & BorderSide.Top) != 0) canvas.DrawLine(BorderColor, w, new PointF(rect.Left, rect.Top), new PointF(rect.Right, rect.Top));
            if ((Sides & BorderSide.Right) != 0) canvas.DrawLine(BorderColor, w, new PointF(rect.Right, rect.Top), new PointF(rect.Right, rect.Bottom));
            if ((Sides & BorderSide.Bottom) != 0) canvas.DrawLine(BorderColor, w, new PointF(rect.Left, rect.Bottom), new PointF(rect.Right, rect.Bottom));
        }

        protected virtual void DrawContent(IBrickCanvas canvas, RectangleF rect) { }
    }

    public partial class TextBrick : VisualBrick
    {
        public string Text { get; set; } = "";
        public Font Font { get; set; } = new Font("Tahoma", 9f);
        public Color ForeColor { get; set; } = Color.Black;
        public BrickAlignment HorzAlignment { get; set; } = BrickAlignment.Near;
        public BrickAlignment VertAlignment { get; set; } = BrickAlignment.Near;

        protected override void DrawContent(IBrickCanvas canvas, RectangleF rect)
        {
            if (!string.IsNullOrEmpty(Text))
                canvas.DrawString(Text, Font, ForeColor, rect, HorzAlignment, VertAlignment);
        }
    }

    public partial class ImageBrick : VisualBrick
    {
        public Image Image { get; set; }

        protected override void DrawContent(IBrickCanvas canvas, RectangleF rect)
        {
            if (Image != null)
                canvas.DrawImage(Image, rect);
        }
    }

    /// <summary>
    /// Places bricks in the area being created. Coordinates are in PageUnit, from the top left of the area;
    /// ClientPageSize is the area's width and height in that unit.
    /// </summary>
    public partial class BrickGraphics : IBrickGraphics
    {
        private List<PlacedBrick> _Area = new List<PlacedBrick>();
        private SizeF _ClientSize;

        public DXGraphicsUnit PageUnit { get; set; } = DXGraphicsUnit.Pixel;

        public SizeF ClientPageSize
        {
            get { float k = UnitToDocument(PageUnit); return new SizeF(_ClientSize.Width / k, _ClientSize.Height / k); }
        }

        public IBrick DrawBrick(IBrick brick, RectangleF rect)
        {
            float k = UnitToDocument(PageUnit);
            _Area.Add(new PlacedBrick((Brick)brick, new RectangleF(rect.X * k, rect.Y * k, rect.Width * k, rect.Height * k)));
            return brick;
        }

        public ImageBrick DrawImage(Image image, RectangleF rect, BorderSide sides, Color backColor)
        {
            var brick = new ImageBrick { Image = image, Sides = sides, BackColor = backColor };
            DrawBrick(brick, rect);
            return brick;
        }

        /// <summary>Document units (1/300 inch) in one unit of the given kind.</summary>
        public static float UnitToDocument(DXGraphicsUnit unit)
        {
            switch (unit)
            {
                case DXGraphicsUnit.Display: return 3f;
                case DXGraphicsUnit.Point: return 300f / 72f;
                case DXGraphicsUnit.Inch: return 300f;
                case DXGraphicsUnit.Document: return 1f;
                case DXGraphicsUnit.Millimeter: return 300f / 25.4f;
                default: return 300f / 96f;
            }
        }

        internal void BeginArea(SizeF clientSizeInDocuments)
        {
            _Area = new List<PlacedBrick>();
            _ClientSize = clientSizeInDocuments;
        }

        internal List<PlacedBrick> EndArea()
        {
            var area = _Area;
            _Area = new List<PlacedBrick>();
            return area;
        }
    }
}
