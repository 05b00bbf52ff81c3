/*
 * Draws a triangulated surface in an OpenGL view as a filled boundary, contour lines with depth
 * labels, lit or wireframe triangles, or a textured photo mesh, depending on the surface's display
 * mode. The constructor checks the reported OpenGL version and, if it is new enough, uploads the
 * triangles into vertex buffers and the textured mesh and its images into buffers and textures.
 * Each triangle-drawing path first tries the buffers and falls back to a lazily compiled display
 * list when they are missing. Draw and DrawForPicking are the entry points, and FreeGlResources
 * releases every buffer, texture and list.
 */
using Calnoza.Utils;
using Calnoza.WinForms;
using OpenTK;
using OpenTK.Graphics.OpenGL;
using Galmevo.EVLibrary;
using Galmevo.EVLibrary.Classes;
using Galmevo.SPUground.Entities;
using QuateLio;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;
using PixelFormat = System.Drawing.Imaging.PixelFormat;


namespace Galmevo.SPUground.ViewObjects
{
    public class SPSurfaceViewObject : EVBaseViewObject
    {
        /// <summary>
        /// Display list names, where -1 means not yet compiled; MakeDisplayList and
        /// MakeSelectDisplayList fill them on the first draw that needs them.
        /// </summary>
        private int _DisplayList = -1;
        private int _SelectDisplayList = -1;

        /// <summary>
        /// When true, the boundary and selection fills use alpha blending at alpha 32 instead of
        /// polygon stipple.
        /// </summary>
        private readonly bool USE_BLENDING = false;
        /// <summary>
        /// Set at the start of each Draw call and read by DrawContours to decide whether labels are
        /// drawn.
        /// </summary>
        private Set<ViewObjectMode> _Mode;
        /// <summary>
        /// Each visible triangle gets three vertices of its own, so all three can carry that
        /// triangle's flat normal; _Triangles indexes into this array.
        /// </summary>
        private ObjSimpleVertex[] _Vertices;
        private ObjTriangle[] _Triangles;
        /// <summary>
        /// Buffer ids, where 0 means no buffer; DrawTrianglesNew only uses the buffers when both
        /// triangle ids are non-zero.
        /// </summary>
        private int _VerticesBufferId;
        private int _TrianglesBufferId;
        private int _MeshVerticesBufferId;
        private int _MeshTrianglesBufferId;
        private int _MeshQuadsBufferId;
        /// <summary>
        /// One texture name per mesh texture image, with index i used for both TextureImages[i] and
        /// the triangle run starting at TextureOffsets[i].
        /// </summary>
        private int[] _ImageTextureId;

        /// <summary>
        /// True only when the machine data reports OpenGL 1.2 or later for an OpenGL view; every
        /// buffer and texture path is gated on it.
        /// </summary>
        private readonly bool _SupportsTextures;
        /// <summary>
        /// Cleared when any texture upload fails, which makes DrawImage fall back to lit triangles.
        /// </summary>
        private bool _MeshImageOk;

        private SPSurfaceClass _Surface { get { return (SPSurfaceClass)this.Entity; } }
        /// <summary>
        /// Null whenever the entity is not a textured surface, which is how the constructor and
        /// DrawImage tell the two kinds apart.
        /// </summary>
        private EVObjectMesh _Mesh { get { return (this.Entity as SPTexturedSurfaceClass)?.ObjectMesh; } }

       
        public SPSurfaceViewObject(SPSurfaceClass surface, IDataView viewer)
        {
            this.Entity = surface;
            this.Viewer = viewer;
            if (this.Viewer is EVOpenGLControl)
            {
                // A missing version entry defaults to 1.0, so an unknown machine is treated as
                // having no texture support; for example 1.1 fails the test below and 2.1 passes.
                Version glver = new Version(AppUtils.MachineData.NavigatePath("OpenGL").asInteger("MajorVersion", 1), AppUtils.MachineData.NavigatePath("OpenGL").asInteger("MinorVersion", 0));
                _SupportsTextures = glver.CompareTo(new Version(1, 2)) >= 0;
                // Without these buffers, every triangle draw uses display lists instead.
                if (_SupportsTextures) { this.PrepareArrays(); }
            }

            if (_SupportsTextures && _Mesh != null)
            {
                // PrepareImage must run first, because InitialiseTexture binds the texture names
                // it generates.
                this.PrepareImage();
                this.InitialiseTexture();
            }
        }

        public override void DrawForPicking()
        {
            // Frozen layers are not drawn into the pick pass, so they cannot be selected.
            if (!_Surface.Layer.Frozen)
            {
                glControl.AddSelectName(this, null);
                // The buffer path is tried first; the select list, compiled without normals, is
                // only built when the buffers are unavailable.
                if (!DrawTrianglesNew())
                {
                    if (this._SelectDisplayList == -1) { this.MakeSelectDisplayList(); }
                    GL.CallList(this._SelectDisplayList);
                }
            }
        }

        public override void Draw(Set<ViewObjectMode> mode)
        {
            // Kept for DrawContours, which suppresses labels in Advanced mode.
            _Mode = mode;
            GL.Color3(glControl.GetColor(_Surface.Layer.LayerColor));
            GL.LineWidth(1.0f);
            glControl.SetLineStyle(BaseLayer.LayerLineStyle.Solid);

            switch (_Surface.DisplayMode)
            {
                case SPSurfaceDisplayMode.Boundary:
                    DrawBoundary();
                    break;
                case SPSurfaceDisplayMode.Contours:
                    DrawContours();
                    break;
                case SPSurfaceDisplayMode.Rendered:
                    DrawLightedTriangles();
                    break;
                case SPSurfaceDisplayMode.Triangles:
                    DrawTriangles();
                    break;
                case SPSurfaceDisplayMode.PhotoRealistic:
                    this.DrawImage();
                    break;
            }
            // The selection outline is drawn over the normal rendering, after it.
            if (_Surface.Selected) { this.ShowSelection3D(); }
            EVOpenGLControl.CheckError("after SPSurfaceViewObject.Draw");
        }

        private void MakeDisplayList()
        {
            // Triangles are compiled with one flat normal per face taken from the triangle's plane
            // equation, which lighting needs.
            this._DisplayList = GL.GenLists(1);
            GL.NewList(this._DisplayList, ListMode.Compile);

            GL.Begin(PrimitiveType.Triangles);
            double nx = 0, ny = 0, nz = 0, np = 0;
            foreach (DelTriangle tri in _Surface.Delaunay.Triangles)
            {
                if (tri.IsValid() && tri.IsVisible())
                {
                    tri.GetWorldPlaneEq(ref nx, ref ny, ref nz, ref np);
                    GL.Normal3(nx, ny, nz);
                    // Vertex slots are numbered 1 to 3; a negative index is skipped, so such a
                    // triangle emits fewer than three vertices.
                    for (int j = 1; j < 4; j++)
                    {
                        if (tri.GetV(j) >= 0)
                        {
                            GL.Vertex3(glControl.WorldToVector3(_Surface.Delaunay.GetWorldPoint(tri.GetV(j))));
                        }
                    }
                }
            }

            GL.End();

            GL.EndList();
        }

        private void MakeSelectDisplayList()
        {
            // Same triangle walk as MakeDisplayList but without normals, since the pick pass only
            // needs positions.
            this._SelectDisplayList = GL.GenLists(1);
            GL.NewList(this._SelectDisplayList, ListMode.Compile);

            GL.Begin(PrimitiveType.Triangles);

            foreach (DelTriangle tri in _Surface.Delaunay.Triangles)
            {
                if (tri.IsValid() && tri.IsVisible())
                {
                    for (int j = 1; j < 4; j++)
                    {
                        if (tri.GetV(j) >= 0)
                        {
                            GL.Vertex3(glControl.WorldToVector3(_Surface.Delaunay.GetWorldPoint(tri.GetV(j))));
                        }
                    }
                }
            }

            GL.End();

            GL.EndList();
        }

        /// <summary>
        /// Linear blend per channel; for example val 5 in the range 0 to 10, with red running from
        /// 0 to 200, gives 0 + round(5 * 200 / 10) = 100. Values at or beyond either end return
        /// that end's colour unchanged.
        /// </summary>
        private Color GetColorInRange(double val, double minVal, double maxVal, Color minColor, Color maxColor)
        {
            if (val <= minVal) { return minColor; }
            else if (val >= maxVal) { return maxColor; }
            else
            {
                int R = minColor.R + Convert.ToInt16(Math.Round((val - minVal) * (maxColor.R - minColor.R) / (maxVal - minVal)));
                int G = minColor.G + Convert.ToInt16(Math.Round((val - minVal) * (maxColor.G - minColor.G) / (maxVal - minVal)));
                int B = minColor.B + Convert.ToInt16(Math.Round((val - minVal) * (maxColor.B - minColor.B) / (maxVal - minVal)));

                return Color.FromArgb(R, G, B);
            }
        }
        /// <summary>
        /// Folds an angle in radians into the range -pi/2 to pi/2: 3pi/4 gives pi/4, -3pi/4 gives
        /// -pi/4, and anything inside the range is simply negated.
        /// </summary>
        private double ConvertAngle(double angle)
        {
            if (Math.Abs(angle) <= (Math.PI / 2)) { return -angle; }
            else
            {
                if (angle > 0) { return Math.PI - angle; }
                else { return -(Math.PI + angle); }
            }
        }

        private void DrawContours()
        {
            // Contours are recalculated on every draw, before the levels are read.
            this._Surface.Delaunay.CalcDefaultContours(false);
            List<ContourLevel> levels = this._Surface.Delaunay.GetDefaultContours();
            foreach (ContourLevel level in levels)
            {
                foreach (ContourPolyline cline in level._Lines)
                {
                    GL.Color3(glControl.GetColor(_Surface.Layer.LayerColor));
                    GL.Begin(PrimitiveType.LineStrip);
                    foreach (T3DVector v in cline.Line)
                    {
                        // Points are shifted by the control's origin, like every other vertex in
                        // this class, so that coordinates sent to OpenGL stay small.
                        GL.Vertex3(v.X - glControl.Origin.X, v.Y - glControl.Origin.Y, v.Z - glControl.Origin.Z);
                    }
                    GL.End();

                    // Labels appear only when the layer asks for them and the view is not in
                    // Advanced mode.
                    if (!_Mode.Contains(ViewObjectMode.Advanced) && _Surface.Layer.ShowLabels)
                    {
                        EVPolyline cl = new EVPolyline(false, cline.Line);
                        // Line length times pixels per metre gives its on-screen length, so label
                        // spacing is in pixels whatever the zoom.
                        double ppm = glControl.PixelsPerMetre();

                        double len = cl.LineLength();
                        double pix_len = len * ppm;

                        // Lines shorter than 100 pixels get no label; lines from 100 to under 400
                        // pixels get one whole-number label at the midpoint.
                        if (pix_len >= 100) // Minimum length for a label
                        {
                            double ang = 0;
                            if (pix_len < 400)
                            {
                                T3DVector mid = cl.MidPoint(out ang);
                                glControl.DrawStringCentred(UnitsMgr.Convert(level._Level, UnitType.Depth).ToString("f0"), mid.X, mid.Y, mid.Z, glControl.GetColor(_Surface.Layer.LayerColor), glControl.BackColor);
                            }
                            else
                            {
                                T3DVector pos;
                                // Longer lines get one-decimal labels every 400 pixels starting
                                // 100 pixels in, so a 1000-pixel line is labelled at 100, 500 and
                                // 900; d / ppm turns the pixel distance back into a length along
                                // the line, and the loop stops at the first null position.
                                double d = 100;
                                do
                                {
                                    pos = cl.FindPointAlong(d / ppm, out ang);
                                    if (pos != null) { glControl.DrawStringCentred(UnitsMgr.Convert(level._Level, UnitType.Depth).ToString("f1"), pos.X, pos.Y, pos.Z, glControl.GetColor(_Surface.Layer.LayerColor), glControl.BackColor); }
                                    d += 400;
                                } while (pos != null);
                            }
                        }
                    }
                }
            }
        }
        private void DrawBoundary()
        {
            // Layer opacity from 20 up to 79 draws the fill stippled; below 20 the fill is solid.
            bool doStipple = (_Surface.Layer as BaseLayer).Opacity >= 20 && (_Surface.Layer as BaseLayer).Opacity < 80;
            bool doOpacity = (_Surface.Layer as BaseLayer).Opacity >= 20;
            if (USE_BLENDING)
            {
                Color c = Color.FromArgb(32, _Surface.Layer.LayerColor);
                GL.Color4(c);
                GL.Enable(EnableCap.Blend);
                GL.BlendFunc(BlendingFactor.SrcAlpha, BlendingFactor.OneMinusSrcAlpha);
            }
            else if (doStipple) { glControl.SetStipple((_Surface.Layer as BaseLayer).Opacity); }

            GL.PolygonMode(MaterialFace.FrontAndBack, (PolygonMode)All.Fill);

            // The fill is pushed back in depth and the outline below pulled forward, so the
            // outline stays visible on top of its own fill without depth fighting.
            GL.Enable(EnableCap.PolygonOffsetFill);
            GL.PolygonOffset(1.0f, 1.0f);
            GL.Begin(PrimitiveType.Polygon);
            // The same boundary points are used for both the fill and the outline passes.
            List<T3DVector> boundaryPoints = _Surface.Delaunay.GetBoundaryPoints();
            foreach (T3DVector pt in boundaryPoints)
            {
                GL.Vertex3(pt.X - glControl.Origin.X, pt.Y - glControl.Origin.Y, pt.Z - glControl.Origin.Z);
            }
            GL.End();
            GL.Disable(EnableCap.PolygonOffsetFill);

            // Only the stipple that was switched on above is switched off again.
            if (USE_BLENDING) { GL.Disable(EnableCap.Blend); }
            else if (doStipple) { GL.Disable(EnableCap.PolygonStipple); }

            GL.PolygonMode(MaterialFace.FrontAndBack, (PolygonMode)All.Line);
            GL.Enable(EnableCap.PolygonOffsetLine);
            GL.PolygonOffset(-1.0f, -1.0f);
            GL.Begin(PrimitiveType.Polygon);
            foreach (T3DVector pt in boundaryPoints)
            {
                GL.Vertex3(pt.X - glControl.Origin.X, pt.Y - glControl.Origin.Y, pt.Z - glControl.Origin.Z);
            }
            GL.End();
            GL.Disable(EnableCap.PolygonOffsetLine);
            // Polygon mode is returned to fill, which the other drawing methods expect.
            GL.PolygonMode(MaterialFace.FrontAndBack, (PolygonMode)All.Fill);
        }

        public override void ShowSelection()
        {
        }
        /// <summary>
        /// Draws a dashed overlay for a selected surface: in Triangles mode a stippled filled copy
        /// of the triangles, and in every other mode the boundary. The line style is set back to
        /// solid afterwards.
        /// </summary>
        public void ShowSelection3D()
        {
            GL.Color3(glControl.GetColor(_Surface.Layer.LayerColor));
            GL.LineWidth(1f);
            glControl.SetLineStyle(BaseLayer.LayerLineStyle.Dash);

            switch (_Surface.DisplayMode)
            {
                case SPSurfaceDisplayMode.Boundary:
                    DrawBoundary();
                    break;
                case SPSurfaceDisplayMode.Contours:
                    DrawBoundary();
                    break;
                case SPSurfaceDisplayMode.Rendered:
                    DrawBoundary();
                    break;
                case SPSurfaceDisplayMode.Triangles:
                    DrawFilledTriangles();
                    break;
                case SPSurfaceDisplayMode.PhotoRealistic:
                    DrawBoundary();
                    break;
            }

            glControl.SetLineStyle(BaseLayer.LayerLineStyle.Solid);
        }
        public override void DrawStretchOutline(int gripIndex, T3DVector offset)
        {
        }

        public override void DrawDragOutline(T3DVector offset)
        {
        }

        public override void GetExtents(T3DRectPrism rect)
        {
            _Surface.Delaunay.GetExtents(rect);
        }
        public override bool Join(int mouseX, int mouseY, int targetGrip, ref T3DVector coords)
        {
            return false;
        }

        public override bool CanJoin(int grip, EVBaseViewObject movingObject)
        {
            return false;
        }

        private void DrawTriangles()
        {
            GL.Color3(glControl.GetColor(_Surface.Layer.LayerColor));
            // Line polygon mode turns the same triangle data into a wireframe.
            GL.PolygonMode(MaterialFace.FrontAndBack, (PolygonMode)All.Line);

            if (!DrawTrianglesNew())
            {
                if (this._DisplayList == -1) { this.MakeDisplayList(); }
                GL.CallList(this._DisplayList);
            }

            GL.PolygonMode(MaterialFace.FrontAndBack, (PolygonMode)All.Fill);
        }
        private void DrawFilledTriangles()
        {
            // The filled copy is stippled at 25 percent so the triangles under it stay visible.
            glControl.EnableLighting(_Surface.Layer.LayerColor);
            if (USE_BLENDING)
            {
                Color c = Color.FromArgb(32, _Surface.Layer.LayerColor);
                GL.Color4(c);
                GL.Enable(EnableCap.Blend);
                GL.BlendFunc(BlendingFactor.SrcAlpha, BlendingFactor.OneMinusSrcAlpha);
            }
            else
            {
                GL.Enable(EnableCap.PolygonStipple);
                GL.PolygonStipple(OpenGLPolygonStipple.Stipple25);
            }

            GL.PolygonMode(MaterialFace.FrontAndBack, (PolygonMode)All.Fill);

            if (!DrawTrianglesNew())
            {
                if (this._DisplayList == -1) { this.MakeDisplayList(); }
                GL.CallList(this._DisplayList);
            }
            if (USE_BLENDING) { GL.Disable(EnableCap.Blend); }
            else { GL.Disable(EnableCap.PolygonStipple); }
            glControl.DisableLighting();
        }

        private void DrawImage()
        {
            GL.Color3(glControl.GetColor(_Surface.Layer.LayerColor));
            // The texture path needs texture support, a textured surface, at least one valid image
            // and every image uploaded; otherwise the surface is drawn as lit triangles.
            if (_SupportsTextures && _Surface is SPTexturedSurfaceClass surf && _Mesh.ValidImageCount > 0 && _MeshImageOk) { this.DrawTexture(); }
            else { this.DrawLightedTriangles(); }
        }

        /// <summary>
        /// Returns false without drawing when either triangle buffer is missing, and each caller
        /// then falls back to its display list.
        /// </summary>
        private bool DrawTrianglesNew()
        {
            if (_VerticesBufferId == 0 || _TrianglesBufferId == 0) { return false; }

            glControl.EnableLighting(_Surface.Layer.LayerColor);

            // Pushing the client attributes restores the vertex array state afterwards, so other
            // drawing code is not left with these arrays enabled.
            GL.PushClientAttrib(ClientAttribMask.ClientVertexArrayBit);
            GL.EnableClientState(ArrayCap.VertexArray);

            GL.BindBuffer(BufferTarget.ArrayBuffer, _VerticesBufferId);
            // N3fV3f expects each element to hold three float normal components followed by three
            // float positions, so ObjSimpleVertex's layout and size must match it.
            GL.InterleavedArrays(InterleavedArrayFormat.N3fV3f, System.Runtime.InteropServices.Marshal.SizeOf(typeof(ObjSimpleVertex)), IntPtr.Zero);
            GL.BindBuffer(BufferTarget.ElementArrayBuffer, _TrianglesBufferId);
            // Each ObjTriangle supplies three unsigned 32-bit indices, hence the element count of
            // three per triangle.
            GL.DrawElements(PrimitiveType.Triangles, _Triangles.Length * 3, DrawElementsType.UnsignedInt, IntPtr.Zero);

            GL.PopClientAttrib();

            glControl.DisableLighting();
            return true;
        }

        private void DrawLightedTriangles()
        {
            glControl.EnableLighting(_Surface.Layer.LayerColor);
            // Opacity below 20 draws the triangles as lines; from 20 up the triangles are filled,
            // stippled at 25, 50 or 75 percent for opacities 20 to 39, 40 to 59 and 60 to 79, and
            // solid from 80.
            bool doStipple = (_Surface.Layer as BaseLayer).Opacity >= 20 && (_Surface.Layer as BaseLayer).Opacity < 80;
            bool hasAlpha = (_Surface.Layer as BaseLayer).Opacity >= 20;

            if (hasAlpha) { GL.PolygonMode(MaterialFace.FrontAndBack, (PolygonMode)All.Fill); }
            else { GL.PolygonMode(MaterialFace.FrontAndBack, (PolygonMode)All.Line); }

            if (doStipple)
            {
                GL.Enable(EnableCap.PolygonStipple);

                if ((_Surface.Layer as BaseLayer).Opacity < 40) { GL.PolygonStipple(OpenGLPolygonStipple.Stipple25); }
                else if ((_Surface.Layer as BaseLayer).Opacity < 60) { GL.PolygonStipple(OpenGLPolygonStipple.Stipple50); }
                else if ((_Surface.Layer as BaseLayer).Opacity < 80) { GL.PolygonStipple(OpenGLPolygonStipple.Stipple75); }
            }

            GL.Color3(glControl.GetColor(_Surface.Layer.LayerColor));
            if (!DrawTrianglesNew())
            {
                if (this._DisplayList == -1) { this.MakeDisplayList(); }
                GL.CallList(this._DisplayList);
            }

            if (doStipple) { GL.Disable(EnableCap.PolygonStipple); }

            glControl.DisableLighting();
        }

        public void DrawTexture()
        {
            glControl.EnableLighting(_Surface.Layer.LayerColor);

            // White leaves the texels unchanged under OpenGL's default modulate texture
            // environment; with no images the layer colour is used.
            if (_Mesh.TextureImages.Count == 0) { GL.Color3(glControl.GetColor(_Surface.Layer.LayerColor)); }
            else { GL.Color3(Color.White); }

            GL.Enable(EnableCap.Texture2D);
            
            GL.PushClientAttrib(ClientAttribMask.ClientVertexArrayBit);
            GL.EnableClientState(ArrayCap.VertexArray);
            GL.BindBuffer(BufferTarget.ArrayBuffer, this._MeshVerticesBufferId);
            // T2fN3fV3f expects each ObjVertex to hold a texture coordinate pair, then a normal,
            // then a position, all as floats.
            GL.InterleavedArrays(InterleavedArrayFormat.T2fN3fV3f, System.Runtime.InteropServices.Marshal.SizeOf(typeof(ObjVertex)), IntPtr.Zero);
            GL.BindBuffer(BufferTarget.ElementArrayBuffer, _MeshTrianglesBufferId);

            GL.MatrixMode(MatrixMode.Modelview);
            GL.PushMatrix();
            // The surface's manual placement is applied as a translation, then a rotation about Z;
            // ManualAngle is in radians and is negated and turned into degrees, so pi/2 becomes
            // -90 degrees.
            GL.Translate(glControl.WorldToVector3((_Surface as SPTexturedSurfaceClass).ManualTranslate));
            GL.Rotate(-1 * (_Surface as SPTexturedSurfaceClass).ManualAngle * 180 / Math.PI, Vector3d.UnitZ);

            // TextureOffsets holds the first triangle of each texture's run. With offsets 0, 120
            // and 300 and 500 triangles the runs are 120, 180 and 200 triangles long, the last
            // running to the end; the byte offset into the element buffer is the run start times
            // the size of ObjTriangle.
            for (int i = 0; i < _Mesh.TextureOffsets.Count; i++)
            {
                GL.BindTexture(TextureTarget.Texture2D, _ImageTextureId[i]);
                int texTriangles = i == _Mesh.TextureOffsets.Count - 1 ? _Mesh.Triangles.Length - _Mesh.TextureOffsets[i] : _Mesh.TextureOffsets[i + 1] - _Mesh.TextureOffsets[i];
                GL.DrawElements(PrimitiveType.Triangles, texTriangles * 3, DrawElementsType.UnsignedInt, _Mesh.TextureOffsets[i] * System.Runtime.InteropServices.Marshal.SizeOf(typeof(ObjTriangle)));
            }
            GL.MatrixMode(MatrixMode.Modelview);
            // Popping restores the modelview matrix, so the manual placement does not leak into
            // later drawing.
            GL.PopMatrix();

            GL.PopClientAttrib();

            GL.Disable(EnableCap.Texture2D);
            glControl.DisableLighting();
        }

        private void PrepareArrays()
        {
            try
            {
                // The arrays are sized from the surface's count of valid triangles, while the loop
                // below fills one entry per triangle that is both valid and visible.
                int i = this._Surface.Delaunay.NumValidTri;
                this._Triangles = new ObjTriangle[i];
                this._Vertices = new ObjSimpleVertex[i * 3];
                i = 0;
                int j = 0;
                double nx = 0, ny = 0, nz = 0, np = 0;
                foreach (BaseTriangle tri in _Surface.Delaunay.Triangles)
                {
                    if (tri.IsValid() && tri.IsVisible())
                    {
                        (tri as DelTriangle).GetWorldPlaneEq(ref nx, ref ny, ref nz, ref np);
                        for (int k = 0; k < 3; k++)
                        {
                            this._Vertices[j] = new ObjSimpleVertex
                            {
                                Vertex = glControl.WorldToVector3(_Surface.Delaunay.GetWorldPoint(tri.GetV(k + 1))),
                                Normal = new Vector3((float)nx, (float)ny, (float)nz)
                            };
                            j++;
                        }
                        // Triangle i points at the three vertices just written; the second
                        // triangle, for example, uses vertices 3, 4 and 5.
                        this._Triangles[i] = new ObjTriangle(j - 3, j - 2, j - 1);
                        i++;
                    }
                }
                // A buffer is only created and filled while its id is still 0.
                if (this._VerticesBufferId == 0)
                {
                    GL.GenBuffers(1, out this._VerticesBufferId);
                    GL.BindBuffer(BufferTarget.ArrayBuffer, this._VerticesBufferId);
                    GL.BufferData<ObjSimpleVertex>(BufferTarget.ArrayBuffer, (IntPtr)(this._Vertices.Length * System.Runtime.InteropServices.Marshal.SizeOf(typeof(ObjSimpleVertex))), this._Vertices, BufferUsageHint.StaticDraw);
                }
                if (this._TrianglesBufferId == 0)
                {
                    GL.GenBuffers(1, out this._TrianglesBufferId);
                    GL.BindBuffer(BufferTarget.ElementArrayBuffer, _TrianglesBufferId);
                    GL.BufferData<ObjTriangle>(BufferTarget.ElementArrayBuffer, (IntPtr)(this._Triangles.Length * System.Runtime.InteropServices.Marshal.SizeOf(typeof(ObjTriangle))), this._Triangles, BufferUsageHint.StaticDraw);
                }
            }
            catch
            {
                // On any failure both buffers are deleted and their ids reset to 0, so
                // DrawTrianglesNew reports no buffers and drawing falls back to display lists.
                if (this._VerticesBufferId != 0)
                {
                    GL.DeleteBuffers(1, ref this._VerticesBufferId);
                    this._VerticesBufferId = 0;
                }
                if (this._TrianglesBufferId != 0)
                {
                    GL.DeleteBuffers(1, ref this._TrianglesBufferId);
                    this._TrianglesBufferId = 0;
                }
                AppUtils.LogDebug("Failed to PrepareArrays");
            }
        }
        private void PrepareImage()
        {
            // Each mesh buffer is created at most once while its id is 0, and the data is uploaded
            // as it stands at that moment.
            if (this._MeshVerticesBufferId == 0)
            {
                GL.GenBuffers(1, out this._MeshVerticesBufferId);
                GL.BindBuffer(BufferTarget.ArrayBuffer, this._MeshVerticesBufferId);
                GL.BufferData<ObjVertex>(BufferTarget.ArrayBuffer, (IntPtr)(this._Mesh.Vertices.Length * System.Runtime.InteropServices.Marshal.SizeOf(typeof(ObjVertex))), this._Mesh.Vertices, BufferUsageHint.StaticDraw);
            }
            if (this._MeshTrianglesBufferId == 0)
            {
                GL.GenBuffers(1, out this._MeshTrianglesBufferId);
                GL.BindBuffer(BufferTarget.ElementArrayBuffer, this._MeshTrianglesBufferId);
                GL.BufferData<ObjTriangle>(BufferTarget.ElementArrayBuffer, (IntPtr)(this._Mesh.Triangles.Length * System.Runtime.InteropServices.Marshal.SizeOf(typeof(ObjTriangle))), this._Mesh.Triangles, BufferUsageHint.StaticDraw);
            }
            if (this._MeshQuadsBufferId == 0)
            {
                GL.GenBuffers(1, out this._MeshQuadsBufferId);
                GL.BindBuffer(BufferTarget.ElementArrayBuffer, this._MeshQuadsBufferId);
                GL.BufferData<ObjQuad>(BufferTarget.ElementArrayBuffer, (IntPtr)(this._Mesh.Quads.Length * System.Runtime.InteropServices.Marshal.SizeOf(typeof(ObjQuad))), this._Mesh.Quads, BufferUsageHint.StaticDraw);
            }

            // Texture names are generated once, one per texture image; a mesh with no images gets
            // none.
            if (_ImageTextureId == null && _Mesh.TextureImages.Count > 0)
            {
                _ImageTextureId = new int[_Mesh.TextureImages.Count];
                GL.GenTextures(_Mesh.TextureImages.Count, _ImageTextureId);
            }
        }
        private void InitialiseTexture()
        {
            // Starts out true, and any failed upload below clears it for good.
            this._MeshImageOk = true;

            for (int i = 0; i < _Mesh.TextureImages.Count; i++)
            {
                Bitmap img;
                Bitmap orig = _Mesh.TextureImages[i];

                // A missing image is replaced with a 32 by 32 tile in the layer colour, so its
                // triangle run still has a texture to bind.
                if (orig == null)
                {
                    img = new Bitmap(32, 32, PixelFormat.Format32bppArgb);
                    using (Graphics gr = Graphics.FromImage(img))
                    {
                        using (Brush b = new SolidBrush(glControl.GetColor(_Surface.Layer)))
                        {
                            gr.FillRectangle(b, 0, 0, img.Width, img.Height);
                        }
                    }
                }
                else
                {
                    int w, h;
                    if (glControl.SupportsNonPowerOfTwo)
                    {
                        w = Math.Min(glControl.MaxTextureSize, orig.Width);
                        h = Math.Min(glControl.MaxTextureSize, orig.Height);
                    }
                    else
                    {
                        // Without non-power-of-two support each side is rounded up to a power of
                        // two, then capped at the largest texture size; a 600 by 300 image becomes
                        // 1024 by 512, and with a limit of 1024 a 1500-pixel width also becomes
                        // 1024.
                        w = Math.Min(glControl.MaxTextureSize, MathHelper.NextPowerOfTwo(orig.Width));
                        h = Math.Min(glControl.MaxTextureSize, MathHelper.NextPowerOfTwo(orig.Height));
                    }


                    img = new Bitmap(w, h, PixelFormat.Format32bppArgb);
                    using (Graphics gr = Graphics.FromImage(img))
                    {
                        // The original is stretched to fill the new bitmap, so the texture keeps
                        // covering the full texture coordinate range.
                        gr.DrawImage(orig, 0, 0, img.Width, img.Height);
                    }
                    // Rotating 180 degrees and then flipping in X amounts to a vertical flip,
                    // which turns the bitmap's top-down rows into OpenGL's bottom-up row order.
                    img.RotateFlip(RotateFlipType.Rotate180FlipX);
                }


                GL.BindTexture(TextureTarget.Texture2D, _ImageTextureId[i]);

                GL.TexParameter(TextureTarget.Texture2D, TextureParameterName.TextureMagFilter, (int)TextureMagFilter.Linear);
                // The minification filter must not use mipmaps, since none are uploaded; Linear
                // from the magnification enum carries the same OpenGL value.
                GL.TexParameter(TextureTarget.Texture2D, TextureParameterName.TextureMinFilter, (int)TextureMagFilter.Linear);

                try
                {
                    // Format32bppArgb keeps its bytes in blue, green, red, alpha order in memory,
                    // which is why the upload below declares Bgra.
                    BitmapData data = img.LockBits(new Rectangle(0, 0, img.Width, img.Height), ImageLockMode.ReadOnly, PixelFormat.Format32bppArgb);
                    GL.TexImage2D(TextureTarget.Texture2D, 0, PixelInternalFormat.Rgba, img.Width, img.Height, 0, OpenTK.Graphics.OpenGL.PixelFormat.Bgra, PixelType.UnsignedByte, data.Scan0);
                    img.UnlockBits(data);
                }
                catch (OutOfMemoryException)
                {
                    // Only these two exception types are caught; a failed image marks the mesh as
                    // unusable, and the remaining images are still processed.
                    _MeshImageOk = false;
                    AppUtils.LogDebug(string.Format("OutOfMemoryException: Failed to InitialiseTexture {0:d}", i));
                }
                catch (ArgumentException)
                {
                    _MeshImageOk = false;
                    AppUtils.LogDebug(string.Format("ArgumentException: Failed to InitialiseTexture {0:d}", i));
                }

                // The scratch bitmap is disposed, while the images owned by the mesh are left to
                // their owner.
                if (img != _Mesh.TextureImages[i]) { img.Dispose(); }
            }
        }

        /// <summary>
        /// Each release is wrapped separately so one failure does not stop the others from being
        /// freed. The ids are then reset, so that a later draw makes them again.
        /// </summary>
        public override void FreeGlResources()
        {
            try
            {
                if (this._VerticesBufferId != 0) { GL.DeleteBuffers(1, ref this._VerticesBufferId); }
            }
            catch { }
            try
            {
                if (this._TrianglesBufferId != 0) { GL.DeleteBuffers(1, ref this._TrianglesBufferId); }
            }
            catch { }
            try
            {
                if (this._MeshVerticesBufferId != 0) { GL.DeleteBuffers(1, ref this._MeshVerticesBufferId); }
            }
            catch { }
            try
            {
                if (this._MeshTrianglesBufferId != 0) { GL.DeleteBuffers(1, ref this._MeshTrianglesBufferId); }
            }
            catch { }
            try
            {
                if (this._MeshQuadsBufferId != 0) { GL.DeleteBuffers(1, ref this._MeshQuadsBufferId); }
            }
            catch { }
            try
            {
                // All texture names are released in one call, as they were generated together.
                if (_ImageTextureId != null && _ImageTextureId.Length > 0) GL.DeleteTextures(_ImageTextureId.Length, _ImageTextureId);
            }
            catch { }
            try
            {
                // Display lists use -1 rather than 0 as their not-present value, matching the
                // checks in the drawing methods.
                if (this._DisplayList != -1) { GL.DeleteLists(this._DisplayList, 1); }
            }
            catch { }
            try
            {
                if (this._SelectDisplayList != -1) { GL.DeleteLists(this._SelectDisplayList, 1); }
            }
            catch { }
            _VerticesBufferId = _TrianglesBufferId = _MeshVerticesBufferId = _MeshTrianglesBufferId = _MeshQuadsBufferId = 0;
            _ImageTextureId = null;
            _DisplayList = _SelectDisplayList = -1;
        }
    }
}
