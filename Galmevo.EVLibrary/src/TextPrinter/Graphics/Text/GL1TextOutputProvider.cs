/*
 * Text drawing works as a bracket: Begin, then any number of Print calls, then End. Begin and End
 * save and restore the caller's matrices and enable flags, and each Print saves and restores its
 * own blending and texture state. Glyph textures live in one cache shared by all Print calls on
 * this instance, and stay there until Clear or Dispose.
 */
using System.Drawing;
using OpenTK.Graphics.OpenGL;

namespace Galmevo.EVLibrary.TextPrinter.Graphics.Text
{
    /// <summary>
    /// Prints text blocks with the fixed-function pipeline: Begin sets a pixel projection over the
    /// viewport (origin top left, y down) with an identity model view, so that the caller's
    /// translations between Begin and Print place the text; End restores what Begin changed.
    /// </summary>
    internal class GL1TextOutputProvider : ITextOutputProvider
    {
        readonly IGlyphCache _Cache = new GlyphCache();
        readonly TextQuality _Quality;

        public GL1TextOutputProvider(TextQuality quality)
        {
            _Quality = quality;
        }

        public void Begin()
        {
            int[] viewport = new int[4];
            GL.GetInteger(GetPName.Viewport, viewport);
            GL.MatrixMode(MatrixMode.Projection);
            GL.PushMatrix();
            GL.LoadIdentity();
            // Bottom is the viewport height and top is 0, so y runs downward. In an 800 x 600
            // viewport, (0, 0) is the top-left pixel and (800, 600) is the bottom-right.
            GL.Ortho(0, viewport[2], viewport[3], 0, -1, 1);
            GL.MatrixMode(MatrixMode.Modelview);
            GL.PushMatrix();
            GL.LoadIdentity();
            // The attributes are pushed after both matrices, and End pops them before the
            // matrices, so the two stacks unwind in reverse order.
            GL.PushAttrib(AttribMask.EnableBit | AttribMask.DepthBufferBit);
            GL.Disable(EnableCap.DepthTest);
            GL.Disable(EnableCap.Lighting);
            GL.Disable(EnableCap.CullFace);
        }

        public void Print(ref TextBlock block, Color color, IGlyphRasterizer rasterizer)
        {
            TextExtents extents = rasterizer.MeasureText(ref block, _Quality);
            GL.PushAttrib(AttribMask.EnableBit | AttribMask.ColorBufferBit | AttribMask.TextureBit | AttribMask.CurrentBit | AttribMask.PolygonBit);
            GL.Enable(EnableCap.Texture2D);
            GL.Enable(EnableCap.Blend);
            // Without this, a stipple mask left on by transparent drawing would punch holes in the
            // glyphs.
            GL.Disable(EnableCap.PolygonStipple);
            GL.BlendFunc(BlendingFactorSrc.SrcAlpha, BlendingFactorDest.OneMinusSrcAlpha);
            // Modulate multiplies each texel by the current colour, so the glyph's alpha shapes
            // the text and the colour tints it.
            GL.TexEnv(TextureEnvTarget.TextureEnv, TextureEnvParameter.TextureEnvMode, (int)TextureEnvMode.Modulate);
            GL.PolygonMode(MaterialFace.FrontAndBack, PolygonMode.Fill);
            GL.Color4(color);
            foreach (var item in extents.Glyphs)
            {
                var glyph = new Glyph(item.Key, block.Font);
                _Cache.Add(glyph, rasterizer, _Quality);
                GL.BindTexture(TextureTarget.Texture2D, _Cache[glyph].Texture);
                RectangleF r = item.Value;
                GL.Begin(PrimitiveType.Quads);
                // Texture v = 0 sits at the rectangle's top, which matches the y-down projection
                // and keeps glyphs upright.
                GL.TexCoord2(0f, 0f); GL.Vertex2(r.Left, r.Top);
                GL.TexCoord2(0f, 1f); GL.Vertex2(r.Left, r.Bottom);
                GL.TexCoord2(1f, 1f); GL.Vertex2(r.Right, r.Bottom);
                GL.TexCoord2(1f, 0f); GL.Vertex2(r.Right, r.Top);
                GL.End();
            }
            GL.PopAttrib();
        }

        public void End()
        {
            // Restores the depth test, lighting and culling that Begin disabled.
            GL.PopAttrib();
            GL.MatrixMode(MatrixMode.Projection);
            GL.PopMatrix();
            GL.MatrixMode(MatrixMode.Modelview);
            GL.PopMatrix();
        }

        public void Clear() => _Cache.Clear();

        public void Dispose() => _Cache.Dispose();
    }
}
