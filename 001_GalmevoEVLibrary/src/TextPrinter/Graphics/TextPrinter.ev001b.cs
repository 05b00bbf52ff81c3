using System.Drawing;

namespace Galmevo.EVLibrary.TextPrinter.Graphics
{
    // Piece of ev001c's TextPrinter and TextExtents (text drawn into the GL view) that ev001b's files
    // need before those classes land; drop this file once they have. It measures with GDI+ and
    // draws nothing.
    public sealed partial class TextPrinter
    {
        static readonly Bitmap _MeasureBitmap = new Bitmap(1, 1);

        public TextPrinter(TextQuality quality)
        {
        }

        public void Begin() { }
        public void End() { }
        public void Print(string text, Font font, Color color) { }
        public void Print(string text, Font font, Color color, RectangleF rect, TextPrinterOptions options) { }
        public void Print(string text, Font font, Color color, RectangleF rect, TextPrinterOptions options, TextAlignment alignment) { }

        public TextExtents Measure(string text, Font font)
        {
            using (System.Drawing.Graphics g = System.Drawing.Graphics.FromImage(_MeasureBitmap))
                return new TextExtents { BoundingBox = new RectangleF(PointF.Empty, g.MeasureString(text, font)) };
        }
    }

    public partial class TextExtents
    {
        public RectangleF BoundingBox { get; set; }
    }
}
