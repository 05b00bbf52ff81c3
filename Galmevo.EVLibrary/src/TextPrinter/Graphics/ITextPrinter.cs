using System;
using System.Drawing;
using OpenTK;
using OpenTK.Graphics.ES30;

namespace Galmevo.EVLibrary.TextPrinter.Graphics
{
    /// <summary>
    /// Provides measuring and printing methods for 2D text.
    /// Measured text is cached for reuse. Call TextPrinter.Clear() to clear the cached data.
    /// </summary>
    public interface ITextPrinter : IDisposable
    {
        /// <summary>
        /// Prints the specified text using the specified alignment and options;
        /// </summary>
        /// <param name="text">The text to print. Must not be null.</param>
        /// <param name="font">The font used to print the text. Must not be null.</param>
        /// <param name="color">The text color.</param>
        void Print(string text, Font font, Color color);
        /// <summary>
        /// Prints the specified text using the specified alignment and options;
        /// </summary>
        /// <param name="text">The text to print. Must not be null.</param>
        /// <param name="font">The font used to print the text. Must not be null.</param>
        /// <param name="color">The text color.</param>
        /// <param name="rect">The RectangleF in which to inscribe the text.</param>
        void Print(string text, Font font, Color color, RectangleF rect);
        /// <summary>
        /// Prints the specified text using the specified alignment and options;
        /// </summary>
        /// <param name="text">The text to print. Must not be null.</param>
        /// <param name="font">The font used to print the text. Must not be null.</param>
        /// <param name="color">The text color.</param>
        /// <param name="rect">The RectangleF in which to inscribe the text.</param>
        /// <param name="options">The <see cref="TextPrinterOptions"/> to use.</param>
        void Print(string text, Font font, Color color, RectangleF rect, TextPrinterOptions options);
        /// <summary>
        /// Prints the specified text using the specified alignment and options;
        /// </summary>
        /// <param name="text">The text to print. Must not be null.</param>
        /// <param name="font">The font used to print the text. Must not be null.</param>
        /// <param name="color">The text color.</param>
        /// <param name="rect">The RectangleF in which to inscribe the text.</param>
        /// <param name="options">The <see cref="TextPrinterOptions"/> to use.</param>
        /// <param name="alignment">The <see cref="TextAlignment"/> to use.</param>
        void Print(string text, Font font, Color color, RectangleF rect, TextPrinterOptions options, TextAlignment alignment);
        /// <summary>
        /// Prints the specified text using the specified alignment and options;
        /// </summary>
        /// <param name="text">The text to print. Must not be null.</param>
        /// <param name="font">The font used to print the text. Must not be null.</param>
        /// <param name="color">The text color.</param>
        /// <param name="rect">The RectangleF in which to inscribe the text.</param>
        /// <param name="options">The <see cref="TextPrinterOptions"/> to use.</param>
        /// <param name="alignment">The <see cref="TextAlignment"/> to use.</param>
        /// <param name="direction">The <see cref="TextDirection"/> to use.</param>
        void Print(string text, Font font, Color color, RectangleF rect, TextPrinterOptions options, TextAlignment alignment,
            TextDirection direction);
        /// <summary>
        /// Measures the specified text.
        /// </summary>
        /// <param name="text">The text to measure. Must not be null.</param>
        /// <param name="font">The font to use for measuring. Must not be null.</param>
        /// <returns>The string's alignment extents rectangle.</returns>
        TextExtents Measure(string text, Font font);
        /// <summary>
        /// Measures the specified text.
        /// </summary>
        /// <param name="text">The text to measure. Must not be null.</param>
        /// <param name="font">The font to use for measuring. Must not be null.</param>
        /// <param name="rect">The RectangleF in which to inscribe the text.</param>
        /// <returns>The string's alignment extents rectangle.</returns>

        TextExtents Measure(string text, Font font, RectangleF rect);
        /// <summary>
        /// Measures the specified text.
        /// </summary>
        /// <param name="text">The text to measure. Must not be null.</param>
        /// <param name="font">The font to use for measuring. Must not be null.</param>
        /// <param name="rect">The RectangleF in which to inscribe the text.</param>
        /// <param name="options">The <see cref="TextPrinterOptions"/> to use.</param>
        /// <returns>The string's alignment extents rectangle.</returns>
        TextExtents Measure(string text, Font font, RectangleF rect, TextPrinterOptions options);
        /// <summary>
        /// Measures the specified text.
        /// </summary>
        /// <param name="text">The text to measure. Must not be null.</param>
        /// <param name="font">The font to use for measuring. Must not be null.</param>
        /// <param name="rect">The RectangleF in which to inscribe the text.</param>
        /// <param name="options">The <see cref="TextPrinterOptions"/> to use.</param>
        /// <param name="alignment">The <see cref="TextAlignment"/> to use.</param>
        /// <returns>The string's alignment extents rectangle.</returns>
        TextExtents Measure(string text, Font font, RectangleF rect, TextPrinterOptions options,
            TextAlignment alignment);
        /// <summary>
        /// Measures the specified text.
        /// </summary>
        /// <param name="text">The text to measure. Must not be null.</param>
        /// <param name="font">The font to use for measuring. Must not be null.</param>
        /// <param name="rect">The RectangleF in which to inscribe the text.</param>
        /// <param name="options">The <see cref="TextPrinterOptions"/> to use.</param>
        /// <param name="alignment">The <see cref="TextAlignment"/> to use.</param>
        /// <param name="direction">The <see cref="TextDirection"/> to use.</param>
        /// <returns>The string's alignment extents rectangle.</returns>
        TextExtents Measure(string text, Font font, RectangleF rect, TextPrinterOptions options,
            TextAlignment alignment, TextDirection direction);
        /// <summary>
        /// Must be called before issuing any Print commands.
        /// </summary>
        void Begin();
        /// <summary>
        /// Must be called after Print commands have been issued.
        /// This method flushes the rendering buffers to the device.
        /// </summary>
        void End();
    }
}
