/*
 * Draws one mesh in an OpenGL view, placed by the entity's manual translation and turned clockwise
 * about Z by its manual angle. On the first Draw, MakeTextures uploads one texture per mesh image,
 * and the lit, textured triangles and quads are compiled into a display list that later draws
 * replay. Picking and the selection outline draw the same geometry untextured through
 * DrawTriangles, each inside a PushPlacement/PopMatrix pair. FreeGlResources deletes the list and
 * textures and resets both fields, so the next Draw rebuilds them.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using Calnoza.Utils;
using Galmevo.EVLibrary.Classes;
using OpenTK;
using OpenTK.Graphics.OpenGL;

namespace Galmevo.EVLibrary.ViewObjects
{
    /// <summary>
    /// Draws an EVObjectMeshClass: its triangles lit and textured with the mesh's images (the
    /// layer colour where a group has no image), placed by the manual translation and turned
    /// clockwise about Z by the manual angle. The textures and the display list are made on the
    /// first draw in the view's context.
    /// </summary>
    public class EVMeshViewObject : EVBaseViewObject
    {
        /// <summary>
        /// -1 means no display list exists yet; Draw tests it to decide whether to build one.
        /// </summary>
        private int _DisplayList = -1;
        /// <summary>
        /// Index i matches TextureImages[i]; 0 marks an image that is missing.
        /// </summary>
        private int[] _Textures;

        private EVObjectMeshClass _MeshEntity => (EVObjectMeshClass)Entity;
        private EVObjectMesh _Mesh => _MeshEntity.ObjectMesh;

        public EVMeshViewObject(EVObjectMeshClass mesh, IDataView viewer)
        {
            Entity = mesh;
            Viewer = viewer;
        }

        public override void Draw(Set<ViewObjectMode> mode)
        {
            if (_Mesh == null)
                return;
            // The textures are made before compiling because the list records BindTexture calls
            // with their ids.
            if (_DisplayList == -1)
            {
                MakeTextures();
                _DisplayList = GL.GenLists(1);
                GL.NewList(_DisplayList, ListMode.Compile);
                DrawTriangles(true);
                GL.EndList();
            }
            // White light lets the textures show their own colours.
            glControl.EnableLighting(_Mesh.ValidImageCount > 0 ? Color.White : Layer.LayerColor);
            // Each PushPlacement pushes the modelview matrix, so every call here and below is
            // followed by GL.PopMatrix to keep the stack balanced.
            PushPlacement();
            GL.CallList(_DisplayList);
            GL.PopMatrix();
            glControl.DisableLighting();
            if (Entity.Selected)
                ShowSelection3D();
        }

        public override void DrawForPicking()
        {
            if (_Mesh == null || Layer.Frozen)
                return;
            // Registers this object as the pick target, then draws untextured geometry so the hit
            // area matches the visible mesh. Objects on frozen layers are skipped above, so they
            // cannot be picked.
            glControl.AddSelectName(this, null);
            PushPlacement();
            DrawTriangles(false);
            GL.PopMatrix();
        }

        private void ShowSelection3D()
        {
            GL.Color3(glControl.GetColor(Layer.LayerColor));
            GL.LineWidth(1.0F);
            glControl.SetLineStyle(BaseLayer.LayerLineStyle.Dotted);
            // Redraws the same triangles as dotted wireframe over the filled mesh. Fill mode and
            // the solid line style are restored afterwards, so later objects draw normally.
            GL.PolygonMode(MaterialFace.FrontAndBack, PolygonMode.Line);
            PushPlacement();
            DrawTriangles(false);
            GL.PopMatrix();
            GL.PolygonMode(MaterialFace.FrontAndBack, PolygonMode.Fill);
            glControl.SetLineStyle(BaseLayer.LayerLineStyle.Solid);
        }

        private void PushPlacement()
        {
            GL.MatrixMode(MatrixMode.Modelview);
            GL.PushMatrix();
            GL.Translate(glControl.WorldToVector3(_MeshEntity.ManualTranslate));
            // GL.Rotate takes degrees and turns counterclockwise for a positive angle, so the
            // radians are converted and negated. For example, a ManualAngle of π/2 becomes -90, a
            // quarter turn clockwise.
            GL.Rotate(-_MeshEntity.ManualAngle * 180 / Math.PI, Vector3d.UnitZ);
        }

        /// <summary>
        /// The triangles, each texture group with its image bound (textured), then the quads.
        /// </summary>
        private void DrawTriangles(bool textured)
        {
            EVObjectMesh mesh = _Mesh;
            // TextureOffsets holds the first triangle index of each texture group, and each group
            // runs to the next offset or to the end. With offsets {0, 40} and 100 triangles, group
            // 0 draws 0–39 and group 1 draws 40–99. With no offsets, one group covers all the
            // triangles.
            int groups = Math.Max(1, mesh.TextureOffsets.Count);
            for (int g = 0; g < groups; g++)
            {
                int first = g < mesh.TextureOffsets.Count ? mesh.TextureOffsets[g] : 0;
                int last = g + 1 < mesh.TextureOffsets.Count ? mesh.TextureOffsets[g + 1] : mesh.Triangles.Length;
                // The short-circuit keeps _Textures unread when untextured, so picking never
                // touches it. When untextured, no colour is set here, and the caller's current
                // colour is used.
                bool hasImage = textured && g < _Textures.Length && _Textures[g] != 0;
                if (textured)
                {
                    if (hasImage)
                    {
                        GL.Enable(EnableCap.Texture2D);
                        GL.BindTexture(TextureTarget.Texture2D, _Textures[g]);
                        GL.Color3(Color.White);
                    }
                    else
                        GL.Color3(glControl.GetColor(Layer.LayerColor));
                }
                GL.Begin(PrimitiveType.Triangles);
                for (int i = first; i < last; i++)
                {
                    ObjTriangle t = mesh.Triangles[i];
                    Vertex(mesh.Vertices[t.Vertex0], hasImage);
                    Vertex(mesh.Vertices[t.Vertex1], hasImage);
                    Vertex(mesh.Vertices[t.Vertex2], hasImage);
                }
                GL.End();
                if (hasImage)
                    GL.Disable(EnableCap.Texture2D);
            }
            // Quads are never textured; in a textured draw they take the layer colour.
            if (textured)
                GL.Color3(glControl.GetColor(Layer.LayerColor));
            GL.Begin(PrimitiveType.Quads);
            foreach (ObjQuad q in mesh.Quads)
            {
                Vertex(mesh.Vertices[q.Index0], false);
                Vertex(mesh.Vertices[q.Index1], false);
                Vertex(mesh.Vertices[q.Index2], false);
                Vertex(mesh.Vertices[q.Index3], false);
            }
            GL.End();
        }

        /// <summary>
        /// The texture's first row is the image's top, so a texture coordinate that counts up from
        /// the image's foot is turned (InvertImages takes it as it is).
        /// </summary>
        private void Vertex(ObjVertex v, bool textured)
        {
            if (textured)
                GL.TexCoord2(v.TexCoord.X, _MeshEntity.InvertImages ? v.TexCoord.Y : 1 - v.TexCoord.Y);
            GL.Normal3(v.Normal);
            GL.Vertex3(v.Vertex);
        }

        /// <summary>
        /// One texture per image (0 for a missing one), no larger than the view allows.
        /// </summary>
        private void MakeTextures()
        {
            _Textures = new int[_Mesh.TextureImages.Count];
            for (int i = 0; i < _Textures.Length; i++)
            {
                Bitmap orig = _Mesh.TextureImages[i];
                if (orig == null)
                    continue;
                // Each side is capped at MaxTextureSize. Without non-power-of-two support, each
                // side is first rounded up to a power of two. For example, a 300×200 image with a
                // limit of 1024 becomes 512×256; with that support it stays 300×200.
                int w = Math.Min(glControl.MaxTextureSize, orig.Width), h = Math.Min(glControl.MaxTextureSize, orig.Height);
                if (!glControl.SupportsNonPowerOfTwo)
                {
                    w = Math.Min(glControl.MaxTextureSize, MathHelper.NextPowerOfTwo(orig.Width));
                    h = Math.Min(glControl.MaxTextureSize, MathHelper.NextPowerOfTwo(orig.Height));
                }
                using (Bitmap img = new Bitmap(w, h, System.Drawing.Imaging.PixelFormat.Format32bppArgb))
                {
                    using (Graphics gr = Graphics.FromImage(img))
                        gr.DrawImage(orig, 0, 0, w, h);
                    _Textures[i] = GL.GenTexture();
                    GL.BindTexture(TextureTarget.Texture2D, _Textures[i]);
                    GL.TexParameter(TextureTarget.Texture2D, TextureParameterName.TextureMagFilter, (int)TextureMagFilter.Linear);
                    GL.TexParameter(TextureTarget.Texture2D, TextureParameterName.TextureMinFilter, (int)TextureMinFilter.Linear);
                    BitmapData data = img.LockBits(new Rectangle(0, 0, w, h), ImageLockMode.ReadOnly, System.Drawing.Imaging.PixelFormat.Format32bppArgb);
                    // A 32bppArgb bitmap lies in memory as B,G,R,A bytes, which is why it is
                    // uploaded with the Bgra format.
                    GL.TexImage2D(TextureTarget.Texture2D, 0, PixelInternalFormat.Rgba, w, h, 0, OpenTK.Graphics.OpenGL.PixelFormat.Bgra, PixelType.UnsignedByte, data.Scan0);
                    img.UnlockBits(data);
                }
            }
        }

        public override void FreeGlResources()
        {
            // Resetting both fields lets the next Draw rebuild the list and textures; ids of 0
            // were never created and are skipped.
            if (_DisplayList != -1)
                GL.DeleteLists(_DisplayList, 1);
            _DisplayList = -1;
            if (_Textures != null)
                foreach (int texture in _Textures)
                    if (texture != 0)
                        GL.DeleteTexture(texture);
            _Textures = null;
        }
    }
}
