/*
 * Checks the text printer's measuring against its drawing. Measured boxes grow with the text and
 * follow the requested alignment inside a rectangle. Text printed into a live GL control must
 * light pixels only within the box that measuring reported. The second test shows a window and
 * makes its GL context current before any GL call.
 */
using System.Drawing;
using System.Windows.Forms;
using Galmevo.EVLibrary.TextPrinter.Graphics;
using OpenTK;
using OpenTK.Graphics.OpenGL;
using Xunit;

namespace Tests.EVLibrary
{
    [Collection("WinForms")]
    public class TextPrinterTests
    {
        static readonly Font _Font = new Font(FontFamily.GenericSansSerif, 10);

        [Fact]
        public void MeasuredExtentsFollowTheTextAndItsAlignment()
        {
            using (var printer = new TextPrinter())
            {
                RectangleF one = printer.Measure("W", _Font).BoundingBox;
                RectangleF two = printer.Measure("WW", _Font).BoundingBox;
                Assert.Equal(PointF.Empty, one.Location);
                Assert.True(one.Width > 0 && one.Height > 0);
                // Two of the same glyph measure twice one glyph to one decimal place, while a line
                // break doubles the height instead.
                Assert.Equal(2 * one.Width, two.Width, 1);
                Assert.Equal(2 * one.Height, printer.Measure("W\nW", _Font).BoundingBox.Height, 1);

                var rect = new RectangleF(10, 20, 100, 30);
                // Far alignment puts the box against the rectangle's right edge but keeps it at
                // the rectangle's top.
                RectangleF far = printer.Measure("W", _Font, rect, TextPrinterOptions.Default, TextAlignment.Far).BoundingBox;
                Assert.Equal(rect.Right, far.Right, 1);
                Assert.Equal(rect.Top, far.Top);
                RectangleF centre = printer.Measure("W", _Font, rect, TextPrinterOptions.Default, TextAlignment.Center).BoundingBox;
                // Centre alignment puts the box's middle on the rectangle's middle, 10 + 100 / 2 =
                // 60.
                Assert.Equal(rect.Left + rect.Width / 2, centre.Left + centre.Width / 2, 1);
            }
        }

        [Fact]
        public void PrintedTextLandsInTheMeasuredBoxOfTheFrame()
        {
            using (var form = new Form { ClientSize = new Size(200, 100) })
            using (var gl = new GLControl { Dock = DockStyle.Fill })
            using (var printer = new TextPrinter())
            {
                form.Controls.Add(gl);
                form.Show();
                // Handles the messages queued by Show before the GL context is made current.
                Application.DoEvents();
                gl.MakeCurrent();
                GL.Viewport(0, 0, 200, 100);
                GL.ClearColor(Color.Black);
                GL.Clear(ClearBufferMask.ColorBufferBit);
                RectangleF box = printer.Measure("Hello", _Font).BoundingBox;
                printer.Begin();
                GL.Translate(50, 30, 0); // the text's top left, 30 pixels down from the top
                printer.Print("Hello", _Font, Color.White);
                printer.End();
                GL.Finish();

                var pixels = new byte[200 * 100 * 4];
                GL.ReadPixels(0, 0, 200, 100, OpenTK.Graphics.OpenGL.PixelFormat.Rgba, PixelType.UnsignedByte, pixels);
                int inside = 0, outside = 0;
                for (int row = 0; row < 100; row++)
                    for (int x = 0; x < 200; x++)
                    {
                        // Only the red channel is tested: the background is black and the text
                        // white, so any value of 128 or more marks a lit pixel.
                        if (pixels[(row * 200 + x) * 4] < 128)
                            continue;
                        int y = 99 - row; // ReadPixels rows run bottom up
                        // Columns get two pixels of slack on either side, and rows must fall
                        // within the measured box. For a box from 0 to 40 wide, lit columns 48
                        // through 92 count as inside.
                        if (x >= 50 + box.Left - 2 && x <= 50 + box.Right + 2 && y >= 30 + box.Top && y <= 30 + box.Bottom)
                            inside++;
                        else
                            outside++;
                    }
                // More than 20 lit pixels inside shows the text was drawn at all, and none outside
                // shows it landed where it was measured.
                Assert.True(inside > 20, "lit pixels inside the box: " + inside);
                Assert.Equal(0, outside);
            }
        }
    }
}
