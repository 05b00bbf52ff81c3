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

        /// <summary>
        /// Sets up pixel coordinates (origin top left) for printing, keeping the view's matrices.
        /// </summary>
        public void Begin()
        {
            int[] viewport = new int[4];
            OpenTK.Graphics.OpenGL.GL.GetInteger(OpenTK.Graphics.OpenGL.GetPName.Viewport, viewport);
            OpenTK.Graphics.OpenGL.GL.MatrixMode(OpenTK.Graphics.OpenGL.MatrixMode.Projection);
            OpenTK.Graphics.OpenGL.GL.PushMatrix();
            OpenTK.Graphics.OpenGL.GL.LoadIdentity();
            OpenTK.Graphics.OpenGL.GL.Ortho(viewport[0], viewport[2], viewport[3], viewport[1], -1, 1);
            OpenTK.Graphics.OpenGL.GL.MatrixMode(OpenTK.Graphics.OpenGL.MatrixMode.Modelview);
            OpenTK.Graphics.OpenGL.GL.PushMatrix();
            OpenTK.Graphics.OpenGL.GL.LoadIdentity();
        }

        public void End()
        {
            OpenTK.Graphics.OpenGL.GL.MatrixMode(OpenTK.Graphics.OpenGL.MatrixMode.Projection);
            OpenTK.Graphics.OpenGL.GL.PopMatrix();
            OpenTK.Graphics.OpenGL.GL.MatrixMode(OpenTK.Graphics.OpenGL.MatrixMode.Modelview);
            OpenTK.Graphics.OpenGL.GL.PopMatrix();
        }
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
