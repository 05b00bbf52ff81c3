/*
 * Draws a connected triangle mesh entity in an OpenGL view. Depending on the mesh's display mode,
 * it draws the mesh as lit filled triangles, as a wireframe, or as textured triangles. Geometry is
 * compiled into OpenGL display lists the first time it is needed and replayed after that. Picking
 * uses its own list that has only positions. A mesh with no triangles is drawn as a cloud of
 * points. A texture object is created in the constructor only for textured meshes shown in an
 * EVOpenGLControl, and FreeGlResources deletes the lists so the next draw builds them again.
 */
using Calnoza.Utils;
using Galmevo.EVLibrary.Entities;
using OpenTK;
using OpenTK.Graphics.OpenGL;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;

namespace Galmevo.EVLibrary.ViewObjects
{
    public class EVConnectedMeshViewObj : EVBaseViewObject, IViewObject
    {
        /// <summary>
        /// Direct cast of the base Entity, so it throws if Entity holds any other type.
        /// </summary>
        private EVConnectedMesh _Mesh
        {
            get
            {
                return (EVConnectedMesh)Entity;
            }
        }
        /// <summary>
        /// A value of -1 means the list is not built yet; each draw path checks this and compiles
        /// on demand.
        /// </summary>
        private int _DisplayList = -1;
        private int _SelectDisplayList = -1;
        private int _TextureDisplayList = -1;
        /// <summary>
        /// Being readonly, only the constructor can set this, so it stays -1 unless that
        /// constructor creates a texture.
        /// </summary>
        private readonly int _TextTexture = -1;

        /// <summary>
        /// Leaves Entity and Viewer unset; they must be assigned before any draw, since every draw
        /// path reads _Mesh.
        /// </summary>
        public EVConnectedMeshViewObj()
        {}
        public EVConnectedMeshViewObj(EVConnectedMesh mesh, IDataView viewer)
        {
            Entity = mesh;
            Viewer = viewer;
            // The display mode is checked only here, and GL calls are made, so a GL context must
            // be current during construction.
            if (viewer is EVOpenGLControl && mesh.DisplayMode == EVConnectedMesh.MeshDisplayMode.Texture)
            {
                _TextTexture = GL.GenTexture();
                InitialiseTexture();
            }
        }

        public override void DrawForPicking()
        {
            // Meshes on frozen layers register no select name and draw nothing, so they cannot be
            // picked.
            if (!_Mesh.Layer.Frozen)
            {
                glControl.AddSelectName(this, null);
                if (_SelectDisplayList == -1)
                    MakeSelectDisplayList();
                GL.CallList(_SelectDisplayList);
            }
        }

        public override void Draw(Set<ViewObjectMode> mode)
        {
            GL.Color3(glControl.GetColor(_Mesh.Layer.LayerColor));
            GL.LineWidth(1.0F);
            glControl.SetLineStyle(BaseLayer.LayerLineStyle.Solid);
            switch (_Mesh.DisplayMode)
            {
                case EVConnectedMesh.MeshDisplayMode.Rendered:
                    DrawLightedTriangles();
                    break;
                case EVConnectedMesh.MeshDisplayMode.Triangles:
                    DrawTriangles();
                    break;
                case EVConnectedMesh.MeshDisplayMode.Texture:
                    // Without a texture function there are no texture coordinates, so the mesh
                    // falls back to wireframe.
                    if (_Mesh.GetTextureFunction != null)
                    {
                        // Texture coordinates are fixed when the list compiles; changes to the
                        // function or vertices show only after FreeGlResources clears the list.
                        if (_TextureDisplayList == -1)
                            MakeTextureDisplayList();
                        GL.CallList(_TextureDisplayList);
                    }
                    else
                        DrawTriangles();
                    break;
            }

            // The selection highlight is drawn after the mesh in every mode, on top of whatever
            // was drawn.
            if (_Mesh.Selected)
                ShowSelection3D();
        }

        /// <summary>
        /// Left empty; the selection is drawn in 3D from Draw through ShowSelection3D.
        /// </summary>
        public override void ShowSelection()
        {}

        /// <summary>
        /// Draws a 3-pixel dotted hull outline, then restores the solid style so later objects are
        /// not dotted.
        /// </summary>
        private void ShowSelection3D()
        {
            GL.Color3(glControl.GetColor(_Mesh.Layer.LayerColor));
            GL.LineWidth(3.0F);
            glControl.SetLineStyle(BaseLayer.LayerLineStyle.Dotted);
            DrawBoundary();
            glControl.SetLineStyle(BaseLayer.LayerLineStyle.Solid);
        }

        public override void GetExtents(T3DRectPrism rect)
        {
            _Mesh.GetExtents(rect);
        }

        public override void DrawStretchOutline(int gripIndex, T3DVector offset)
        {}

        public override void DrawDragOutline(T3DVector offset)
        {}

        /// <summary>
        /// Join and CanJoin always return false, so no grip can connect to this mesh.
        /// </summary>
        public override bool Join(int mouseX, int mouseY, int targetGrip, ref T3DVector coords)
        {
            return false;
        }

        public override bool CanJoin(int grip, EVBaseViewObject movingObject)
        {
            return false;
        }

        /// <summary>
        /// One list serves both wireframe and lit drawing; each caller sets the polygon mode before
        /// calling it.
        /// </summary>
        private void MakeDisplayList()
        {
            _DisplayList = GL.GenLists(1);
            GL.NewList(_DisplayList, ListMode.Compile);

            if (_Mesh.TriCount == 0) // Points
            {
                GL.Begin(PrimitiveType.Points);
                foreach (T3DVector coord in _Mesh.CoordsList)
                    GL.Vertex3(glControl.WorldToVector3(coord));
                GL.End();
            }
            else
            {
                GL.Begin(PrimitiveType.Triangles);
                for (int i = 0; i < _Mesh.TriCount; i ++)
                {
                    T3DVector p1, p2, p3;
                    _Mesh.GetVertices(i, out p1, out p2, out p3);
                    // The normal is (p2-p1)×(p3-p1). For p1=(0,0,0), p2=(1,0,0), p3=(0,1,0):
                    // v1=(1,0,0), v2=(0,1,0), so the normal is (0,0,1). Counter-clockwise order
                    // therefore faces +Z.
                    T3DVector v1 = p2.Sub(p1);
                    T3DVector v2 = p3.Sub( p1);
                    T3DVector normal = T3DVector.CrossProduct(v1, v2);
                    normal.Normalize();

                    // One normal per triangle, set before its three vertices, gives flat shading.
                    GL.Normal3(normal.X, normal.Y, normal.Z);
                    GL.Vertex3(glControl.WorldToVector3(p1));
                    GL.Vertex3(glControl.WorldToVector3(p2));
                    GL.Vertex3(glControl.WorldToVector3(p3));
                }
                GL.End();
            }
            GL.EndList();
        }

        /// <summary>
        /// Texture binding and per-vertex coordinates are recorded into the list, so Draw only
        /// replays it.
        /// </summary>
        private void MakeTextureDisplayList()
        {
            _TextureDisplayList = GL.GenLists(1);
            GL.NewList(_TextureDisplayList, ListMode.Compile);
            DrawTexture();
            GL.EndList();
        }

        /// <summary>
        /// Draws a red line from each face midpoint to the midpoint of each adjacent face. An
        /// adjacency index of -1 means no neighbour on that edge, so a triangle with two neighbours
        /// emits two segments.
        /// </summary>
        private void DrawAdjacencyLines()
        {
            GL.Color3(Color.Red);
            GL.Begin(PrimitiveType.Lines);
            for (int i = 0; i < _Mesh.TriCount; i ++)
            {
                T3DVector midPoint = _Mesh.GetFaceMidPoint(i);
                _Mesh.GetEdges(i, out int ad1, out int ad2, out int ad3);
                if (ad1 != -1)
                {
                    GL.Vertex3(glControl.WorldToVector3(midPoint));
                    GL.Vertex3(glControl.WorldToVector3(_Mesh.GetFaceMidPoint(ad1)));
                }
                if (ad2 != -1)
                {
                    GL.Vertex3(glControl.WorldToVector3(midPoint));
                    GL.Vertex3(glControl.WorldToVector3(_Mesh.GetFaceMidPoint(ad2)));
                }
                if (ad3 != -1)
                {
                    GL.Vertex3(glControl.WorldToVector3(midPoint));
                    GL.Vertex3(glControl.WorldToVector3(_Mesh.GetFaceMidPoint(ad3)));
                }
            }
            GL.End();
        }

        /// <summary>
        /// Picking needs only positions, so no normals are emitted.
        /// </summary>
        private void MakeSelectDisplayList()
        {
            _SelectDisplayList = GL.GenLists(1);
            GL.NewList(_SelectDisplayList, ListMode.Compile);

            if (_Mesh.TriCount == 0) // Points
            {
                GL.Begin(PrimitiveType.Points);
                foreach (T3DVector coord in _Mesh.CoordsList)
                    GL.Vertex3(glControl.WorldToVector3(coord));
                GL.End();
            }
            else
            {
                GL.Begin(PrimitiveType.Triangles);
                for (int i = 0; i < _Mesh.TriCount; i ++)
                {
                    _Mesh.GetVertices(i, out T3DVector p1, out T3DVector p2, out T3DVector p3);
                    // A triangle with any null vertex is left out of the picking geometry.
                    if (p1 != null && p2 != null && p3 != null) {
                        GL.Vertex3(glControl.WorldToVector3(p1));
                        GL.Vertex3(glControl.WorldToVector3(p2));
                        GL.Vertex3(glControl.WorldToVector3(p3));
                    }
                }
                GL.End();
            }
            GL.EndList();
        }

        /// <summary>
        /// Draws the shared fill list in line mode. It then restores fill mode and turns off
        /// polygon stipple, so the next object starts from that state.
        /// </summary>
        private void DrawTriangles()
        {
            GL.PolygonMode(MaterialFace.FrontAndBack, PolygonMode.Line);
            if (_DisplayList == -1)
                MakeDisplayList();
            GL.CallList(_DisplayList);
            GL.PolygonMode(MaterialFace.FrontAndBack, PolygonMode.Fill);
            GL.Disable(EnableCap.PolygonStipple);
        }

        /// <summary>
        /// Runs only while the texture list compiles. If the texture function returns false for a
        /// vertex, no TexCoord is issued, and that vertex takes the last texture coordinate set.
        /// </summary>
        private void DrawTexture()
        {
            GL.Enable(EnableCap.Texture2D);
            GL.BindTexture(TextureTarget.Texture2D, _TextTexture);
            GL.Begin(PrimitiveType.Triangles);
            for (int i = 0; i < _Mesh.TriCount; ++i)
            {
                _Mesh.GetVertices(i, out T3DVector p1, out T3DVector p2, out T3DVector p3);
                if (_Mesh.GetTextureFunction(p1, out float tu, out float tv))
                    GL.TexCoord2(tu, tv);
                GL.Vertex3(glControl.WorldToVector3(p1));
                if (_Mesh.GetTextureFunction(p2, out tu, out tv))
                    GL.TexCoord2(tu, tv);
                GL.Vertex3(glControl.WorldToVector3(p2));
                if (_Mesh.GetTextureFunction(p3, out tu, out tv))
                    GL.TexCoord2(tu, tv);
                GL.Vertex3(glControl.WorldToVector3(p3));
            }
            GL.End();
            GL.Disable(EnableCap.Texture2D);
        }

        /// <summary>
        /// Traces the mesh's own boundary rather than its hull. The negative offset pulls the red
        /// lines toward the viewer so they sit over the filled surface.
        /// </summary>
        private void DrawMeshBoundary()
        {
            IList<T3DVector> points = _Mesh.GetBoundary();
            GL.Color3(Color.Red);
            GL.LineWidth(3.0F);
            GL.PolygonMode(MaterialFace.FrontAndBack, PolygonMode.Line);
            GL.Enable(EnableCap.PolygonOffsetLine);
            GL.PolygonOffset(-1.0F, -1.0F);
            GL.Begin(PrimitiveType.Polygon);
            foreach (T3DVector pt in points)
            {
                GL.Vertex3(glControl.WorldToVector3(pt));
            }
            GL.End();
            GL.Disable(EnableCap.PolygonOffsetLine);
            GL.PolygonMode(MaterialFace.FrontAndBack, PolygonMode.Fill);
            GL.LineWidth(1.0F);
        }
        /// <summary>
        /// Makes two passes over the hull. First a 25% stippled fill is pushed back by a positive
        /// offset, then an outline is pulled forward by a negative offset, so the outline wins the
        /// depth test over both the fill and the mesh.
        /// </summary>
        private void DrawBoundary()
        {
            GL.Enable(EnableCap.PolygonStipple);
            GL.PolygonStipple(OpenGLPolygonStipple.Stipple25);
            GL.PolygonMode(MaterialFace.FrontAndBack, PolygonMode.Fill);
            GL.Enable(EnableCap.PolygonOffsetFill);
            GL.PolygonOffset(1.0F, 1.0F);
            GL.Begin(PrimitiveType.Polygon);
            // The hull is fetched once and used for both passes.
            IList<T3DVector> points = _Mesh.GetConvexHull();
            foreach (T3DVector pt in points)
            {
                GL.Vertex3(glControl.WorldToVector3(pt));
            }
            GL.End();
            GL.Disable(EnableCap.PolygonOffsetFill);
            GL.Disable(EnableCap.PolygonStipple);
            GL.PolygonMode(MaterialFace.FrontAndBack, PolygonMode.Line);

            GL.Enable(EnableCap.PolygonOffsetLine);
            GL.PolygonOffset(-1.0F, -1.0F);
            GL.Begin(PrimitiveType.Polygon);
            foreach (T3DVector pt in points)
            {
                GL.Vertex3(glControl.WorldToVector3(pt));
            }
            GL.End();
            GL.Disable(EnableCap.PolygonOffsetLine);
            GL.PolygonMode(MaterialFace.FrontAndBack, PolygonMode.Fill);
        }

        /// <summary>
        /// Each delete has its own try, so a failure in one does not skip the others. List ids are
        /// reset to -1 so the next draw compiles them again.
        /// </summary>
        public override void FreeGlResources()
        {
            base.FreeGlResources();
            try
            {
                if (_DisplayList != -1)
                    OpenTK.Graphics.OpenGL.GL.DeleteLists(_DisplayList, 1);
            }
            catch
            {}
            _DisplayList = -1;

            try
            {
                if (_SelectDisplayList != -1)
                    OpenTK.Graphics.OpenGL.GL.DeleteLists(_SelectDisplayList, 1);
            }
            catch
            {}
            _SelectDisplayList = -1;

            try
            {
                if (_TextureDisplayList != -1)
                    OpenTK.Graphics.OpenGL.GL.DeleteLists(_TextureDisplayList, 1);
            }
            catch
            {}
            _TextureDisplayList = -1;

            try
            {
                if (_TextTexture != -1)
                    OpenTK.Graphics.OpenGL.GL.DeleteTexture(_TextTexture);
            }
            catch
            {}
        }

        /// <summary>
        /// Opacity picks the style: below 20 the mesh is drawn as lines; 20 up to below 80 it is
        /// filled with a stipple; 80 and above it is solid fill. Examples: 50 gives stipple and
        /// fill, 10 gives lines only. Despite its name, blend only switches between fill and line
        /// mode.
        /// </summary>
        private void DrawLightedTriangles()
        {
            glControl.EnableLighting(_Mesh.Layer.LayerColor);
            double opacity = (_Mesh.Layer as BaseLayer).Opacity;
            bool stipple = opacity >= 20 && opacity < 80;
            bool blend = opacity >= 20;
            if (blend)
            {
                GL.PolygonMode(MaterialFace.FrontAndBack, PolygonMode.Fill);
            }
            else
                GL.PolygonMode(MaterialFace.FrontAndBack, PolygonMode.Line);
            if (stipple)
                glControl.SetStipple(opacity);
            if (_DisplayList == -1)
                MakeDisplayList();
            GL.CallList(_DisplayList);
            if (stipple)
                GL.Disable(EnableCap.PolygonStipple);
            glControl.DisableLighting();
        }

        /// <summary>
        /// Needs _TextTexture already generated and TextureImage non-null; it is called only from
        /// the constructor.
        /// </summary>
        private void InitialiseTexture()
        {
            GL.BindTexture(TextureTarget.Texture2D, _TextTexture);
            GL.TexParameter(TextureTarget.Texture2D, TextureParameterName.TextureMagFilter, (int)TextureMagFilter.Linear);
            // Linear minification with no mipmaps, so only level 0 is sampled.
            GL.TexParameter(TextureTarget.Texture2D, TextureParameterName.TextureMinFilter, (int)All.Linear);
            GL.TexParameter(TextureTarget.Texture2D, TextureParameterName.TextureWrapS, (int)All.Clamp);
            GL.TexParameter(TextureTarget.Texture2D, TextureParameterName.TextureWrapT, (int)All.Clamp);
            // Modulate multiplies each texel by the current color, which Draw sets from the layer
            // color.
            GL.TexEnv(TextureEnvTarget.TextureEnv, TextureEnvParameter.TextureEnvMode, (int)OpenTK.Graphics.OpenGL.TextureEnvMode.Modulate);
            // A 32bpp ARGB bitmap is stored in memory as B,G,R,A bytes on little-endian machines,
            // which matches the Bgra upload format below.
            System.Drawing.Imaging.BitmapData data = _Mesh.TextureImage.LockBits(new Rectangle(0, 0, _Mesh.TextureImage.Width, _Mesh.TextureImage.Height), ImageLockMode.ReadOnly, System.Drawing.Imaging.PixelFormat.Format32bppArgb);
            OpenTK.Graphics.OpenGL.GL.TexImage2D(TextureTarget.Texture2D, 0, PixelInternalFormat.Rgba, _Mesh.TextureImage.Width, _Mesh.TextureImage.Height, 0, OpenTK.Graphics.OpenGL.PixelFormat.Bgra, PixelType.UnsignedByte, data.Scan0);
            // TexImage2D has already copied the pixels, so the bitmap can be unlocked right away.
            _Mesh.TextureImage.UnlockBits(data);
        }
    }
}
