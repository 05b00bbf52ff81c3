using System.Collections.Generic;
using System.Drawing;

namespace Galmevo.EVLibrary.TextPrinter.Graphics
{
    /// <summary>
    /// The measured layout of a text block in pixels: its bounding box and, for each glyph drawn,
    /// the rectangle its rasterized bitmap covers (y grows downward from the block's top).
    /// </summary>
    public class TextExtents : IPoolable<TextExtents>
    {
        internal readonly List<KeyValuePair<char, RectangleF>> Glyphs = new List<KeyValuePair<char, RectangleF>>();

        public RectangleF BoundingBox { get; internal set; }

        ObjectPool<TextExtents> IPoolable<TextExtents>.Owner { get; set; }

        void IPoolable.OnAcquire() { }

        void IPoolable.OnRelease()
        {
            Glyphs.Clear();
            BoundingBox = RectangleF.Empty;
        }

        /// <summary>Gives pooled extents back to their pool.</summary>
        public void Dispose()
        {
            ((IPoolable<TextExtents>)this).Owner?.Release(this);
        }
    }
}
