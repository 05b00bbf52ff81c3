/*
 * Rasterizes each glyph once, uploads it into a new texture of the current OpenGL context and
 * keeps the texture and the bitmap's size under the glyph. The indexer hands that record back for
 * drawing. Every GL call here, including the deletes in Clear and Dispose, needs the context that
 * made the textures to be current.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using OpenTK.Graphics.OpenGL;

namespace Galmevo.EVLibrary.TextPrinter.Graphics.Text
{
    /// <summary>
    /// Keeps each rasterized glyph as an OpenGL texture of the current context (white, the
    /// glyph's coverage in alpha), so printing only draws textured quads.
    /// </summary>
    internal class GlyphCache : IGlyphCache
    {
        readonly Dictionary<Glyph, CachedGlyphInfo> _Glyphs = new Dictionary<Glyph, CachedGlyphInfo>();

        public void Add(Glyph glyph, IGlyphRasterizer rasterizer, TextQuality quality)
        {
            // Equal glyphs (same character and an equal font) are uploaded only once; a later Add
            // with another quality keeps the first texture.
            if (_Glyphs.ContainsKey(glyph))
                return;
            using (Bitmap bitmap = rasterizer.Rasterize(glyph, quality))
            {
                int texture = GL.GenTexture();
                GL.BindTexture(TextureTarget.Texture2D, texture);
                GL.TexParameter(TextureTarget.Texture2D, TextureParameterName.TextureMinFilter, (int)TextureMinFilter.Linear);
                GL.TexParameter(TextureTarget.Texture2D, TextureParameterName.TextureMagFilter, (int)TextureMagFilter.Linear);
                GL.TexParameter(TextureTarget.Texture2D, TextureParameterName.TextureWrapS, (int)TextureWrapMode.ClampToEdge);
                GL.TexParameter(TextureTarget.Texture2D, TextureParameterName.TextureWrapT, (int)TextureWrapMode.ClampToEdge);
                var rect = new Rectangle(Point.Empty, bitmap.Size);
                // Locking as 32bpp ARGB lays each pixel out in memory as blue, green, red and
                // alpha bytes, which is why the upload below says Bgra.
                BitmapData data = bitmap.LockBits(rect, ImageLockMode.ReadOnly, System.Drawing.Imaging.PixelFormat.Format32bppArgb);
                // A row of 4-byte pixels is always a multiple of 4 bytes long, so an alignment of
                // 4 reads the rows with no padding between them.
                GL.PixelStore(PixelStoreParameter.UnpackAlignment, 4);
                GL.TexImage2D(TextureTarget.Texture2D, 0, PixelInternalFormat.Rgba, rect.Width, rect.Height, 0,
                    OpenTK.Graphics.OpenGL.PixelFormat.Bgra, PixelType.UnsignedByte, data.Scan0);
                bitmap.UnlockBits(data);
                _Glyphs.Add(glyph, new CachedGlyphInfo(texture, rect));
            }
        }

        public bool Contains(Glyph glyph) => _Glyphs.ContainsKey(glyph);

        /// <summary>
        /// Throws KeyNotFoundException for a glyph that was never added; check with Contains or
        /// call Add first.
        /// </summary>
        public CachedGlyphInfo this[Glyph glyph] => _Glyphs[glyph];

        public void Clear()
        {
            foreach (var info in _Glyphs.Values)
                GL.DeleteTexture(info.Texture);
            _Glyphs.Clear();
        }

        public void Dispose() => Clear();
    }
}
