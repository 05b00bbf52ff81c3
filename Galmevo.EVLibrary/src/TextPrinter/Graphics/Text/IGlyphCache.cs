using System;
using System.Drawing;

namespace Galmevo.EVLibrary.TextPrinter.Graphics.Text
{
    /// <summary>
    /// Defines the contract for a glyph cache.
    /// </summary>
    internal interface IGlyphCache : IDisposable
    {
        /// <summary>
        /// Adds the specified <see cref="Glyph"/> to the cache.<BR></BR>If the specified
        /// <see cref="Glyph"/> is already cached, the operation is ignored.
        /// </summary>
        /// <param name="glyph">The glyph to rasterize and cache. Must not be null.</param>
        /// <param name="rasterizer">The <see cref="IGlyphRasterizer"/> to use.</param>
        /// <param name="quality">The <see cref="TextQuality"/> to cache.</param>
        void Add(Glyph glyph, IGlyphRasterizer rasterizer, TextQuality quality);
        /// <summary>
        /// Determines whether or not the specified glyph is cached.
        /// </summary>
        /// <param name="glyph">The <see cref="Glyph"/> to lookup. Must not be null.</param>
        /// <returns>True if the <see cref="Glyph"/> is cached; false otherwise.</returns>
        bool Contains(Glyph glyph);
        /// <summary>
        /// Gets the <see cref="CachedGlyphInfo"/> corresponding to the specified glyph.
        /// </summary>
        /// <param name="glyph">The <see cref="Glyph"/> to lookup. Must not be null.</param>
        CachedGlyphInfo this[Glyph glyph] { get; }
        /// <summary>
        /// Clears the cache and releases the memory bitmaps.
        /// </summary>
        void Clear();
    }
}
