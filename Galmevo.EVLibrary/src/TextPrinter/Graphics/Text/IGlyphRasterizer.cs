using System.Drawing;

namespace Galmevo.EVLibrary.TextPrinter.Graphics.Text
{
    /// <summary>
    /// Defines the contract for a system that can rendered and measure <see cref="Glyph"/> instances.
    /// </summary>
    internal interface IGlyphRasterizer
    {
        /// <summary>
        /// Rasterizes the specified glyph at <see cref="TextQuality.Default"/>.
        /// </summary>
        /// <param name="glyph">The <see cref="Glyph"/> to rasterize.</param>
        /// <returns>A <see cref="PixelFormat.Format32bppPArgb"/> rasterized bitmap containing the glyph.</returns>
        Bitmap Rasterize(Glyph glyph);
        /// <summary>
        /// Rasterizes the specified glyph at the specified <see cref="TextQuality"/>.
        /// </summary>
        /// <param name="glyph">The <see cref="Glyph"/> to rasterize.</param>
        /// <param name="quality">The <see cref="TextQuality"/> to use.</param>
        /// <returns>A <see cref="PixelFormat.Format32bppPArgb"/> rasterized bitmap containing the glyph.</returns>
        Bitmap Rasterize(Glyph glyph, TextQuality quality);
        /// <summary>
        /// Measures the specified text.
        /// </summary>
        /// <param name="block">The <see cref="TextBlock"/> to measure.</param>
        TextExtents MeasureText(ref TextBlock block);
        /// <summary>
        /// Measures the specified text.
        /// </summary>
        /// <param name="block">The <see cref="TextBlock"/> to measure.</param>
        /// <param name="quality">The <see cref="TextQuality"/> to use.</param>
        TextExtents MeasureText(ref TextBlock block, TextQuality quality);
        /// <summary>
        /// Clears the rasterizer's state.
        /// </summary>
        void Clear();
    }
}
