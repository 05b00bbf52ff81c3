using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Text;

namespace Galmevo.EVLibrary.TextPrinter.Graphics.Text
{
    /// <summary>
    /// Measures text blocks and draws single glyphs with GDI+. A block is laid out glyph by glyph
    /// from the typographic widths of its prefixes, so the glyphs drawn one by one line up as the
    /// whole string would; measurements are cached per block unless the block asks for NoCache.
    /// </summary>
    internal class GdiPlusGlyphRasterizer : IGlyphRasterizer
    {
        /// <summary>Pixels left free on either side of a glyph for overhangs (italics, antialiasing).</summary>
        const int Padding = 2;

        static readonly StringFormat _Format = MakeFormat();
        readonly Bitmap _ScratchBitmap = new Bitmap(1, 1);
        readonly System.Drawing.Graphics _Scratch;
        readonly Dictionary<TextBlock, TextExtents> _BlockCache = new Dictionary<TextBlock, TextExtents>();
        readonly ObjectPool<TextExtents> _ExtentsPool = new ObjectPool<TextExtents>();

        public GdiPlusGlyphRasterizer()
        {
            _Scratch = System.Drawing.Graphics.FromImage(_ScratchBitmap);
        }

        static StringFormat MakeFormat()
        {
            var format = (StringFormat)StringFormat.GenericTypographic.Clone();
            format.FormatFlags |= StringFormatFlags.MeasureTrailingSpaces | StringFormatFlags.NoWrap;
            return format;
        }

        static TextRenderingHint Hint(TextQuality quality)
        {
            switch (quality)
            {
                case TextQuality.Low: return TextRenderingHint.SingleBitPerPixelGridFit;
                case TextQuality.Medium: return TextRenderingHint.AntiAliasGridFit;
                default: return TextRenderingHint.AntiAlias;
            }
        }

        public Bitmap Rasterize(Glyph glyph) => Rasterize(glyph, TextQuality.Default);

        public Bitmap Rasterize(Glyph glyph, TextQuality quality)
        {
            var size = GlyphSize(glyph.Character, glyph.Font);
            var bitmap = new Bitmap(size.Width, size.Height, PixelFormat.Format32bppArgb);
            using (var g = System.Drawing.Graphics.FromImage(bitmap))
            {
                g.Clear(Color.Transparent);
                g.TextRenderingHint = Hint(quality);
                g.DrawString(glyph.Character.ToString(), glyph.Font, Brushes.White, Padding, 0, _Format);
            }
            return bitmap;
        }

        Size GlyphSize(char c, Font font)
        {
            float width = _Scratch.MeasureString(c.ToString(), font, PointF.Empty, _Format).Width;
            return new Size((int)Math.Ceiling(width) + 2 * Padding, (int)Math.Ceiling(font.GetHeight(_Scratch)));
        }

        public TextExtents MeasureText(ref TextBlock block) => MeasureText(ref block, TextQuality.Default);

        public TextExtents MeasureText(ref TextBlock block, TextQuality quality)
        {
            bool cache = (block.Options & TextPrinterOptions.NoCache) == 0;
            if (cache && _BlockCache.TryGetValue(block, out TextExtents cached))
                return cached;

            var extents = cache ? _ExtentsPool.Acquire() : new TextExtents();
            Layout(block, extents);
            if (cache)
                _BlockCache.Add(block, extents);
            return extents;
        }

        /// <summary>
        /// Lines run down from the block's top; each is aligned across the bounds' width when the
        /// bounds have one. Right to left text mirrors the alignment; vertical text puts each
        /// character on its own line.
        /// </summary>
        void Layout(TextBlock block, TextExtents extents)
        {
            float lineHeight = block.Font.GetHeight(_Scratch);
            var lines = block.Direction == TextDirection.Vertical
                ? Array.ConvertAll(block.Text.Replace("\n", "").ToCharArray(), c => c.ToString())
                : block.Text.Replace("\r", "").Split('\n');
            var alignment = block.Alignment;
            if (block.Direction == TextDirection.RightToLeft)
                alignment = (TextAlignment)(2 - (int)alignment);

            RectangleF? box = null;
            float y = block.Bounds.Y;
            foreach (string line in lines)
            {
                float width = _Scratch.MeasureString(line, block.Font, PointF.Empty, _Format).Width;
                float x = block.Bounds.X;
                if (block.Bounds.Width > 0)
                    x += (block.Bounds.Width - width) * (int)alignment / 2f;
                for (int i = 0; i < line.Length; i++)
                {
                    if (char.IsWhiteSpace(line[i]))
                        continue;
                    float left = i == 0 ? 0 : _Scratch.MeasureString(line.Substring(0, i), block.Font, PointF.Empty, _Format).Width;
                    var size = GlyphSize(line[i], block.Font);
                    extents.Glyphs.Add(new KeyValuePair<char, RectangleF>(line[i],
                        new RectangleF(x + left - Padding, y, size.Width, size.Height)));
                }
                var lineBox = new RectangleF(x, y, width, lineHeight);
                box = box.HasValue ? RectangleF.Union(box.Value, lineBox) : lineBox;
                y += lineHeight;
            }
            extents.BoundingBox = box ?? new RectangleF(block.Bounds.Location, SizeF.Empty);
        }

        /// <summary>Forgets the cached measurements, handing their extents back to the pool.</summary>
        public void Clear()
        {
            foreach (var extents in _BlockCache.Values)
                extents.Dispose();
            _BlockCache.Clear();
        }
    }
}
