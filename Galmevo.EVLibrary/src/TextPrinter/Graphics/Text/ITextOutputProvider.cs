using System;
using System.Drawing;

namespace Galmevo.EVLibrary.TextPrinter.Graphics.Text
{
    /// <summary>
    /// Defines the contract for a text output provider.
    /// </summary>
    internal interface ITextOutputProvider : IDisposable
    {
        /// <summary>
        /// Prints the specified <see cref="TextBlock"/> using the specified color provider and glyph rasterizer.
        /// </summary>
        /// <param name="block">The <see cref="TextBlock"/> to print.</param>
        /// <param name="color">The text color.</param>
        /// <param name="rasterizer">The glyph rasterizer to use.</param>
        void Print(ref TextBlock block, Color color, IGlyphRasterizer rasterizer);
        /// <summary>
        /// Clears all state and releases resources.
        /// </summary>
        void Clear();

        /// <summary>
        /// Begins a transaction.
        /// </summary>
        void Begin();
        /// <summary>
        /// Finishes a transaction.
        /// </summary>
        void End();
    }
}
