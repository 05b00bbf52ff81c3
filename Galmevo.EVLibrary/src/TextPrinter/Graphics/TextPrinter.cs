/*
 * Every Print and Measure overload fills in defaults, packs its arguments into a TextBlock and
 * passes it on. Print hands the block to the GL1 output provider along with the GDI+ rasterizer.
 * Measure goes straight to the same rasterizer instance. Begin and End only forward to the
 * provider.
 */
using System.Drawing;

namespace Galmevo.EVLibrary.TextPrinter.Graphics
{
    // Inside the namespace, so that its TextBlock is found before Galmevo.EVLibrary.TextBlock.
    using Galmevo.EVLibrary.TextPrinter.Graphics.Text;

    /// <summary>
    /// Measures text with GDI+ and prints it into the current OpenGL context from cached glyph
    /// textures. Print calls go between Begin and End; measuring needs no context.
    /// </summary>
    public sealed class TextPrinter : ITextPrinter
    {
        /// <summary>
        /// One rasterizer per printer: its measurement cache lives as long as the printer and is
        /// emptied only by Clear.
        /// </summary>
        readonly IGlyphRasterizer _Rasterizer = new GdiPlusGlyphRasterizer();
        readonly ITextOutputProvider _Printer;
        readonly TextQuality _Quality;

        public TextPrinter() : this(TextQuality.Default) { }

        public TextPrinter(TextQuality quality)
        {
            _Quality = quality;
            // The same quality goes to the provider here and to the rasterizer in each Measure
            // call.
            _Printer = new GL1TextOutputProvider(quality);
        }

        /// <summary>
        /// Defaults: an empty rectangle, default options, near alignment and left to right. The
        /// rectangle's zero width means the layout applies no alignment shift, so the text starts
        /// at the origin.
        /// </summary>
        public void Print(string text, Font font, Color color) =>
            Print(text, font, color, RectangleF.Empty, TextPrinterOptions.Default, TextAlignment.Near, TextDirection.LeftToRight);

        public void Print(string text, Font font, Color color, RectangleF rect) =>
            Print(text, font, color, rect, TextPrinterOptions.Default, TextAlignment.Near, TextDirection.LeftToRight);

        public void Print(string text, Font font, Color color, RectangleF rect, TextPrinterOptions options) =>
            Print(text, font, color, rect, options, TextAlignment.Near, TextDirection.LeftToRight);

        public void Print(string text, Font font, Color color, RectangleF rect, TextPrinterOptions options, TextAlignment alignment) =>
            Print(text, font, color, rect, options, alignment, TextDirection.LeftToRight);

        public void Print(string text, Font font, Color color, RectangleF rect, TextPrinterOptions options, TextAlignment alignment,
            TextDirection direction)
        {
            // The TextBlock constructor throws ArgumentNullException for null text or font, before
            // anything reaches the provider.
            var block = new TextBlock(text, font, rect, options, alignment, direction);
            _Printer.Print(ref block, color, _Rasterizer);
        }

        public TextExtents Measure(string text, Font font) =>
            Measure(text, font, RectangleF.Empty, TextPrinterOptions.Default, TextAlignment.Near, TextDirection.LeftToRight);

        public TextExtents Measure(string text, Font font, RectangleF rect) =>
            Measure(text, font, rect, TextPrinterOptions.Default, TextAlignment.Near, TextDirection.LeftToRight);

        public TextExtents Measure(string text, Font font, RectangleF rect, TextPrinterOptions options) =>
            Measure(text, font, rect, options, TextAlignment.Near, TextDirection.LeftToRight);

        public TextExtents Measure(string text, Font font, RectangleF rect, TextPrinterOptions options, TextAlignment alignment) =>
            Measure(text, font, rect, options, alignment, TextDirection.LeftToRight);

        public TextExtents Measure(string text, Font font, RectangleF rect, TextPrinterOptions options, TextAlignment alignment,
            TextDirection direction)
        {
            var block = new TextBlock(text, font, rect, options, alignment, direction);
            // Unless the options include NoCache, the extents returned are the cached instance.
            // Clear hands that instance back to the pool, where it is emptied and reused, so
            // callers should not keep it across Clear.
            return _Rasterizer.MeasureText(ref block, _Quality);
        }

        public void Begin() => _Printer.Begin();

        public void End() => _Printer.End();

        /// <summary>Drops the cached measurements and glyph textures.</summary>
        public void Clear()
        {
            // Cached measurements go first, then the provider's own data.
            _Rasterizer.Clear();
            _Printer.Clear();
        }

        public void Dispose() => _Printer.Dispose();
    }
}
