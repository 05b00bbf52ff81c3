// Stand-in for DevExpress.Drawing (pens, fonts, units, paper kinds of the printing graphics), mapped onto
// System.Drawing.
using System.Drawing;
using System.Drawing.Drawing2D;

namespace DevExpress.Drawing
{
    public enum DXDashStyle { Solid, Dash, Dot, DashDot, DashDotDot, Custom }

    /// <summary>Same values as System.Drawing.GraphicsUnit.</summary>
    public enum DXGraphicsUnit { World, Display, Pixel, Point, Inch, Document, Millimeter }

    public partial class DXPen
    {
        public DXPen(Color color, float width) { Color = color; Width = width; }
        public Color Color { get; set; }
        public float Width { get; set; }
        public DXDashStyle DashStyle { get; set; }
        public float[] DashPattern { get; set; }

        public static implicit operator Pen(DXPen pen)
        {
            var p = new Pen(pen.Color, pen.Width) { DashStyle = (DashStyle)pen.DashStyle };
            if (pen.DashStyle == DXDashStyle.Custom && pen.DashPattern != null) p.DashPattern = pen.DashPattern;
            return p;
        }
    }

    /// <summary>A font; converts to and from System.Drawing.Font.</summary>
    public partial class DXFont
    {
        public DXFont(Font font) { Font = font; }
        public Font Font { get; }
        public static implicit operator Font(DXFont font) => font?.Font;
        public static implicit operator DXFont(Font font) => font == null ? null : new DXFont(font);
    }
}
