/*
 * Exposes the settings of an OpenGL 3D view control as properties, provides small immediate-mode
 * drawing, clipping and lighting helpers, and handles painting, screen capture and selection
 * rendering. Most properties only forward to private fields, to the grid object or to the viewport
 * state object. Changes to the viewport go through SetupViewport, which rebuilds the cached
 * projection matrix and viewport rectangle. The painting routines then load those cached matrices,
 * together with the cached modelview matrix, into OpenGL instead of reading them back from GL.
 * Capture methods paint first and then read pixels from the current GL context, so a context must
 * be made current before any pixel read.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Imaging;
using Calnoza;
using Calnoza.Utils;
using Calnoza.WinForms;
using Clipper2Lib;
using DevExpress.Printing.Native;
using DevExpress.XtraPrinting;
using DevExpress.XtraPrinting.Drawing;
using DevExpress.XtraPrinting.Native;
using OpenTK;
using OpenTK.Graphics;
using OpenTK.Graphics.OpenGL;

namespace Galmevo.EVLibrary
{
    // Provide a convenient wrapper around OpenTK's GLControl that provides more
    // simpler high-level access to 3D view functions like zooming and pan-capabilities
    public partial class EVOpenGLControl :
        GLControl,
        IEditView,
        IDataView,
        IScalePrintViewport,
        IPrintable
    {
        /// <summary>
        /// Grid settings live on _GridObject, not on the control. These properties only forward to
        /// it, so _GridObject must be non-null before any of them is read or written.
        /// </summary>
        [Browsable(false), DefaultValue(false)]
        public bool SnapToGrid
        {
            get { return _GridObject.SnapToGrid; }
            set { _GridObject.SnapToGrid = value; }
        }

        [Browsable(false)]
        public EVGridMode GridMode
        {
            get { return _GridObject.GridMode; }
            set { _GridObject.GridMode = value; }
        }

        [Browsable(false)]
        public EVGridObject GridObject { get { return _GridObject; } }

        /// <summary>
        /// DefaultValue only tells the designer what counts as unchanged; the real starting spacing
        /// is whatever _GridObject holds.
        /// </summary>
        [Browsable(false), DefaultValue(2.0)]
        public double SimpleGridSpacing
        {
            get { return _GridObject.SimpleGridSpacing; }
            set { _GridObject.SimpleGridSpacing = value; }
        }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public T3DRectPrism DataExtents
        {
            get { return _DataExtents; }
        }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), DefaultValue(false)]
        public bool NoDataToDisplay
        {
            get { return _NoDataToDisplay; }
            set { _NoDataToDisplay = value; }
        }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public EVGradeLineObject GradeLineObject
        {
            get
            {
                return _GradeLineObject;
            }
            set
            {
                _GradeLineObject = value;
            }
        }

        /// <summary>
        /// True when the vertical span of the data is strictly greater than DATA_EXCEEDANCE. For
        /// example, MinZ 100 and MaxZ 250 give a span of 150, which is compared against the
        /// constant; a span exactly equal to it returns false.
        /// </summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), DefaultValue(false)]
        public bool DataExceedance { get { return _DataExtents.MaxZ - _DataExtents.MinZ > DATA_EXCEEDANCE; } }

        /// <summary>
        /// The getter is just a null test, so assigning GradeLineObject directly also switches this
        /// flag. Setting true always creates a fresh EVGradeLineObject, replacing any existing one
        /// even if it was already active. Setting false drops it.
        /// </summary>
        [Browsable(false), DefaultValue(false)]
        public bool GradeLineActive
        {
            get
            {
                return _GradeLineObject != null;
            }
            set
            {
                if (value)
                {
                    _GradeLineObject = new EVGradeLineObject();
                }
                else
                {
                    _GradeLineObject = null;
                }
            }
        }

        [Browsable(false), DefaultValue(ZoomMode.Full)]
        public ZoomMode Zoomable
        {
            get { return _Zoomable; }
            set { _Zoomable = value; }
        }

        [Browsable(false), DefaultValue(false)]
        public bool ReverseDrawOrder
        {
            get { return _RevDrawOrder; }
            set { _RevDrawOrder = value; }
        }

        [Browsable(false), DefaultValue(false)]
        public bool BlackAndWhite
        {
            get { return _BlackAndWhite; }
            set { _BlackAndWhite = value; }
        }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Set<ViewObjectMode> ViewMode
        {
            get { return _ViewMode; }
            set { _ViewMode = value; }
        }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), DefaultValue(10.0f)]
        public float MinimumZoomSize
        {
            get { return _MinimumZoomSize; }
            set { _MinimumZoomSize = value; }
        }

        /// <summary>
        /// Returns the control height in pixels, not a value from the viewport state.
        /// </summary>
        [Browsable(false)]
        public int ScreenHeight
        {
            get
            {
                return Height;
            }
        }

        // coordinate system offset
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public T3DVector Origin
        {
            get { return _CoordinateOrigin; }
            set { _CoordinateOrigin = value; }
        }

        /// <summary>
        /// Gives the vector from the centre of view to the eye, pointing toward the viewer. It is
        /// not normalised, so its length equals the eye-to-centre distance.
        /// </summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public T3DVector ScreenNormal
        {
            get
            {
                var vec = Vector3.Subtract(_Viewport.EyePoint, _Viewport.CentreView);
                return new T3DVector(vec.X, vec.Y, vec.Z);
            }
        }

        /// <summary>
        /// The getter copies the components into a new T3DVector, so changing the returned object
        /// does not move the camera. The setter stores the new up vector and then calls
        /// ProjectionChanged so that dependent state is refreshed.
        /// </summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public T3DVector UpVector
        {
            get
            {
                return new T3DVector(_Viewport.EyeUpVector.X, _Viewport.EyeUpVector.Y, _Viewport.EyeUpVector.Z);
            }
            set
            {
                _Viewport.EyeUpVector = value.ToVector3();
                ProjectionChanged();
            }
        }

        /// <summary>
        /// EyeVector and CentreView return the raw viewport coordinates, whereas WorldCentre and
        /// WorldViewer pass the same two points through Viewport.ConvertFromLocal.
        /// </summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public T3DVector EyeVector
        {
            get
            {
                return T3DVector.FromVector3(_Viewport.EyePoint);
            }
        }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public T3DVector CentreView
        {
            get
            {
                return new T3DVector(_Viewport.CentreView.X, _Viewport.CentreView.Y, _Viewport.CentreView.Z);
            }
        }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public T3DVector WorldCentre
        {
            get
            {
                return Viewport.ConvertFromLocal(Viewport.CentreView);
            }
        }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public T3DVector WorldViewer
        {
            get
            {
                return Viewport.ConvertFromLocal(Viewport.EyePoint);
            }
        }

        /// <summary>
        /// Uses integer division, so a width of 801 gives an x of 400.
        /// </summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Point ScreenCentre
        {
            get
            {
                return new Point(Width / 2, Height / 2);
            }
        }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public EVOpenGLControlState Viewport
        {
            get { return _Viewport; }
        }

        /// <summary>
        /// When no viewport state exists, the getter reports false and the setter does nothing.
        /// Otherwise the setter rebuilds the projection through SetupViewport, but no repaint is
        /// requested here.
        /// </summary>
        [Browsable(false)]
        public bool Perspective
        {
            get
            {
                return _Viewport != null && _Viewport.Perspective;
            }
            set
            {
                if (_Viewport != null)
                {
                    _Viewport.Perspective = value;
                    SetupViewport();
                }
            }
        }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public List<EVBaseViewObject> ViewObjects { get { return _ViewObjects; } }

        /// <summary>
        /// BeforeRender uses the same delegate type as AfterRender.
        /// </summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public AfterRenderDelegate BeforeRender { get { return _BeforeRender; } set { _BeforeRender = value; } }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public AfterRenderDelegate AfterRender { get { return _AfterRender; } set { _AfterRender = value; } }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public GetViewObjectsDelegate GetViewObjectsDelegate { get {return _GetViewObjects; } set { _GetViewObjects = value; } }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public UpdateExtentsDelegate UpdateExtentsDelegate { get {return _UpdateExtents; } set { _UpdateExtents = value; } }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public CoordinateOriginDelegate CoordinateOriginDelegate { get {return _GetCoordinateOrigin; } set { _GetCoordinateOrigin = value; } }

        /// <summary>
        /// The equality test avoids creating a new Font when the size is unchanged. The replacement
        /// is built from the family name and size alone, so it carries the default style rather
        /// than the current one.
        /// </summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public float PrintFontSize
        {
            get { return _TextPrintFont.Size; }
            set
            {
                if (_TextPrintFont.Size != value)
                {
                    _TextPrintFont = new Font(_TextPrintFont.FontFamily.Name, value);
                }
            }
        }
        /// <summary>
        /// new Font(prototype, style) keeps the family and size of the current font and changes
        /// only the style.
        /// </summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public FontStyle PrintFontStyle
        {
            get { return _TextPrintFont.Style; }
            set
            {
                if (_TextPrintFont.Style != value)
                {
                    _TextPrintFont = new Font(_TextPrintFont, value);
                }
            }
        }
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool SupportsNonPowerOfTwo
        {
            get { return _SupportsNonPowerOfTwo; }
        }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public int MaxTextureSize
        {
            get { return _MaxTextureSize; }
        }


        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public ITextureProvider TextureProvider
        {
            get { return _TextureProvider; }
            set { _TextureProvider = value; }
        }

        /// <summary>
        /// NearClip and FarClip return the orthographic planes as stored, which SetClipPlanes has
        /// already multiplied by Z_COMPRESSION. They are therefore not the values that were passed
        /// in.
        /// </summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public double NearClip
        {
            get { return _Viewport.NearClipOrtho; }
        }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public double FarClip
        {
            get { return _Viewport.FarClipOrtho; }
        }

        #region utility functions

        // Set the stipple to the correct mask
        public void SetStipple(double opacity)
        {
            // Below 80 stippling is left enabled on return; the caller must disable it after drawing.
            GL.Enable(EnableCap.PolygonStipple);
            // Opacity is taken on a 0 to 100 scale: below 40 gives 25% fill, 40 to 59 gives 50%,
            // 60 to 79 gives 75%. At 80 or more stippling is turned off and polygons are drawn
            // solid.
            if (opacity < 40)
                GL.PolygonStipple(OpenGLPolygonStipple.Stipple25);   // 25%
            else if (opacity < 60)
                GL.PolygonStipple(OpenGLPolygonStipple.Stipple50);   // 50%
            else if (opacity < 80)
                GL.PolygonStipple(OpenGLPolygonStipple.Stipple75);   // 75%
            else
                GL.Disable(EnableCap.PolygonStipple);
        }

        // draw a filled polygon with the given optional stipple
        public void DrawPolygon(IEnumerable<T3DVector> points, Color color, OpenGLPolygonStipple.StippleType stipple = OpenGLPolygonStipple.StippleType.None)
        {
            // The current colour is set before Begin, so every vertex of the polygon takes this
            // colour.
            GL.Color3(color);
            // Stippling is switched on only when a pattern is requested, and it is switched off
            // again after End. With StippleType.None, any stipple state left enabled by SetStipple
            // stays in effect for this polygon.
            if (stipple != OpenGLPolygonStipple.StippleType.None)
            {
                GL.Enable(EnableCap.PolygonStipple);
                GL.PolygonStipple(OpenGLPolygonStipple.Stipple(stipple));
            }

            // Immediate-mode GL_POLYGON renders correctly only for convex, planar outlines. Each
            // point is mapped through WorldToVector3 first. An empty sequence emits no vertices
            // and draws nothing.
            GL.Begin(PrimitiveType.Polygon);
            foreach (var pt in points)
            {
                GL.Vertex3(WorldToVector3(pt));
            }

            GL.End();

            if (stipple != OpenGLPolygonStipple.StippleType.None)
                GL.Disable(EnableCap.PolygonStipple);
        }

        /// <summary>
        /// Creates a temporary Graphics for the control just to read its horizontal DPI; the using
        /// block disposes it straight away.
        /// </summary>
        public float Dpi()
        {
            using (var graphics = CreateGraphics())
            {
                return graphics.DpiX;
            }
        }
        // Snap a point to the orthographic grid. This assumes that the camera is perfectly orthographic looking down
        // the -z axis.
        public void SnapPointToGrid(T3DVector point)
        {
            // Passes the control itself so the grid object can use its view state while snapping.
            _GridObject.SnapPointToGrid(this, point);
        }

        /// <summary>
        /// There is one save slot only, so a second save overwrites the first, and nested
        /// save/restore pairs do not stack.
        /// </summary>
        public void SaveTextPrintFont()
        {
            _SaveTextPrintFont = _TextPrintFont;
        }

        public void RestoreTextPrintFont()
        {
            _TextPrintFont = _SaveTextPrintFont;
        }

        /// <summary>
        /// Keeps the current family but replaces both size and style.
        /// </summary>
        public void SetTextPrintFont(float size, FontStyle style)
        {
            _TextPrintFont = new Font(_TextPrintFont.FontFamily, size, style);
        }

        public void ResetClipPlanes()
        {
            // Resets to a near plane of 1 and a far plane of 9999 in unscaled depth units;
            // SetClipPlanes applies the compression.
            SetClipPlanes(1, 9999);
        }

        /// <summary>
        /// Both planes are multiplied by Z_COMPRESSION, the same factor that SetupViewport applies
        /// to eye-space z in the orthographic projection and that CheckPointInClipBox applies to
        /// depths. All clip comparisons therefore happen in one scaled space. Only the orthographic
        /// planes are set; the perspective NearClip and FarClip are untouched.
        /// </summary>
        public void SetClipPlanes(double nearClip, double farClip)
        {
            _Viewport.NearClipOrtho = nearClip * Z_COMPRESSION;
            _Viewport.FarClipOrtho = farClip * Z_COMPRESSION;
            SetupViewport();
            // Listeners are notified after the matrices are rebuilt, so they see the new planes.
            // No repaint is requested here.
            _ViewportChanged?.Invoke(this);
        }

        public bool CheckPointInClipBox(T3DVector pt)
        {
            // with no focussed object, every point counts as inside the clip box
            if (FocussedObject == null)
                return true;
            // A null point counts as outside once a focused object exists.
            if (pt == null)
                return false;
            // Worked example: a point 5 units in front of the eye gives WorldToClipZ 5, scaled to
            // 5*Z_COMPRESSION. After ResetClipPlanes the stored range is 1*Z_COMPRESSION to
            // 9999*Z_COMPRESSION, so the point is inside. Both ends of the range are inclusive.
            var z = WorldToClipZ(pt) * Z_COMPRESSION;
            return z >= _Viewport.NearClipOrtho && z <= _Viewport.FarClipOrtho;
        }

        public bool HasFocusedView()
        {
            return FocussedObject != null;
        }

        /// <summary>
        /// Transforms only by the cached _ModelViewMatrix, not by the projection, so the result is
        /// a depth in eye space. It is negated because the camera looks down negative z, which
        /// makes points in front of the eye positive. The result is only as current as
        /// _ModelViewMatrix.
        /// </summary>
        public double WorldToClipZ(T3DVector pt)
        {
            var vec = WorldToVector3(pt);
            var pt3 = new Vector4(vec, 1);
            var pt4 = Vector4.Transform(pt3, _ModelViewMatrix);
            return pt4.Z *= -1 ;
        }

        public T3DTransform GetTransform()
        {
            return _Viewport.GetTransform();
        }

        #endregion

        #region exports

        /// <summary>
        /// Passed as the abort callback to Image.GetThumbnailImage in GetThumbnail.
        /// </summary>
        public bool ThumbnailCallback()
        {
            return true;
        }

        /// <summary>
        /// Paints, captures the full view and scales it to exactly 128 by 128 pixels, whatever the
        /// control's aspect ratio. Any exception, including a missing GL context, makes this return
        /// null, so callers must handle null.
        /// </summary>
        public System.Drawing.Image GetThumbnail()
        {
            try
            {
                var image = GetScreenBitmap().GetThumbnailImage(128, 128,new System.Drawing.Image.GetThumbnailImageAbort(ThumbnailCallback), IntPtr.Zero);
                return image;
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Copy the current view to the windows clipboard
        /// </summary>
        public void CopyToClipboard()
        {
            DoPaint();
            System.Windows.Forms.Clipboard.SetImage(GetScreenBitmap());
        }

        /// <summary>
        /// Draw(entity) renders only the view objects belonging to this entity, so the bitmap shows
        /// that single entity on the background colour.
        /// </summary>
        public System.Drawing.Bitmap GetScreenBitmap(BaseEntity entity)
        {
            DoPaint(entity);
            return GetScreenBitmapNoPaint();
        }

        public System.Drawing.Bitmap GetScreenBitmap()
        {
            DoPaint();

            return GetScreenBitmapNoPaint();
        }

        /// <summary>
        /// Reads whatever the current GL context holds, without painting. It throws
        /// GraphicsContextMissingException when no context is current.
        /// </summary>
        private System.Drawing.Bitmap GetScreenBitmapNoPaint()
        {
            if (OpenTK.Graphics.GraphicsContext.CurrentContext == null)
            {
                throw new OpenTK.Graphics.GraphicsContextMissingException();
            }

            var bmp = new System.Drawing.Bitmap(Width, Height);
            // A 24-bit GDI+ bitmap stores each pixel in blue, green, red byte order, which is why
            // ReadPixels below asks for Bgr. Rows line up only while GL's pack alignment keeps its
            // default of 4, which matches the 4-byte padding of bitmap rows.
            var data = bmp.LockBits(this.ClientRectangle, System.Drawing.Imaging.ImageLockMode.WriteOnly, System.Drawing.Imaging.PixelFormat.Format24bppRgb);
            GL.ReadPixels(0, 0, Width, Height, global::OpenTK.Graphics.OpenGL.PixelFormat.Bgr, PixelType.UnsignedByte, data.Scan0);
            bmp.UnlockBits(data);
            // OpenGL returns rows bottom-up and the bitmap is top-down. Rotate180FlipX amounts to
            // a vertical flip, which puts the image the right way up.
            bmp.RotateFlip(System.Drawing.RotateFlipType.Rotate180FlipX);

            return bmp;
        }

        #endregion

        #region public internal functions

        /// <summary>
        /// Setup the modelview and projection matrices based on
        /// the current viewport state.
        /// </summary>
        public void SetupViewport()
        {
            // The perspective aspect ratio uses a float division, so a Height of 0, as for a
            // minimised control, gives an infinite aspect.
            if (_Viewport.Perspective)
            {
                _ProjectionMatrix = Matrix4.CreatePerspectiveFieldOfView((float)_Viewport.ViewAngle,
                    (float)Width / Height, (float)_Viewport.NearClip, (float)_Viewport.FarClip);
            }
            else
            {
                // z compression
                _ProjectionMatrix = Matrix4.CreateOrthographic((float)ViewportXScale(), (float)ViewportYScale(), (float)_Viewport.NearClipOrtho,
                    (float)_Viewport.FarClipOrtho);
                // With OpenTK's row-vector order, the scale applies to eye-space z before the
                // orthographic mapping. Eye depth d is therefore compared as d*Z_COMPRESSION
                // against planes that SetClipPlanes stored already multiplied by the same factor.
                // For example, after SetClipPlanes(1, 9999), a depth d is visible exactly when 1
                // <= d <= 9999.
                _ProjectionMatrix = Matrix4.Mult(OpenTK.Matrix4.CreateScale(1, 1, Z_COMPRESSION), _ProjectionMatrix);
            }
            // Caches the same rectangle that the painting routines pass to GL.Viewport, so code
            // that reads it needs no GL query. Only the projection and viewport are rebuilt here;
            // _ModelViewMatrix is left as it is.
            _ViewportMatrix[0] = 0;
            _ViewportMatrix[1] = 0;
            _ViewportMatrix[2] = Width;
            _ViewportMatrix[3] = Height;
        }

        /// <summary>
        /// This function responds to window resize events and should be called from the window resize event.
        /// </summary>
        public void ResizeWindow()
        {
            // Rebuilds the projection for the new aspect ratio, then notifies viewport listeners.
            SetupViewport();
            _ViewportChanged?.Invoke(this);
        }

        [Obsolete]
        private void CacheMatrices()
        {
            // Reads the live GL projection, modelview and viewport state back into the cached
            // fields, narrowing each double to a float. A GL context must be current.
            double[]  dbPojectionMatrix=new double[16];
            GL.GetDouble(GetPName.ProjectionMatrix,  dbPojectionMatrix);
            _ProjectionMatrix = new Matrix4(new Vector4((float)dbPojectionMatrix[0], (float)dbPojectionMatrix[1], (float)dbPojectionMatrix[2], (float)dbPojectionMatrix[3]), 
                                            new Vector4((float)dbPojectionMatrix[4], (float)dbPojectionMatrix[5], (float)dbPojectionMatrix[6], (float)dbPojectionMatrix[7]), 
                                            new Vector4((float)dbPojectionMatrix[8], (float)dbPojectionMatrix[9], (float)dbPojectionMatrix[10], (float)dbPojectionMatrix[11]), 
                                            new Vector4((float)dbPojectionMatrix[12], (float)dbPojectionMatrix[13], (float)dbPojectionMatrix[14], (float)dbPojectionMatrix[15]));

            double[] dbModelViewMatrix = new double[16];
            GL.GetDouble(GetPName.ModelviewMatrix, dbModelViewMatrix);
            _ModelViewMatrix = new Matrix4(new Vector4((float)dbModelViewMatrix[0], (float)dbModelViewMatrix[1], (float)dbModelViewMatrix[2], (float)dbModelViewMatrix[3]),
                                           new Vector4((float)dbModelViewMatrix[4], (float)dbModelViewMatrix[5], (float)dbModelViewMatrix[6], (float)dbModelViewMatrix[7]),
                                           new Vector4((float)dbModelViewMatrix[8], (float)dbModelViewMatrix[9], (float)dbModelViewMatrix[10], (float)dbModelViewMatrix[11]),
                                           new Vector4((float)dbModelViewMatrix[12], (float)dbModelViewMatrix[13], (float)dbModelViewMatrix[14], (float)dbModelViewMatrix[15]));

            GL.GetInteger(GetPName.Viewport, _ViewportMatrix);
        }

        public void SetViewportFromOther(EVOpenGLControl parentGlControl)
        {
            // Unlike SetViewportState, this neither invalidates the control nor raises
            // _ViewportChanged, so the caller must repaint if needed.
            _Viewport.SetFromOtherViewport(parentGlControl.Viewport);
            SetupViewport();
            ProjectionChanged();
        }

        public void SetViewportState(EVOpenGLControlState state)
        {
            _Viewport.SetFromOtherViewport(state);
            SetupViewport();
            ProjectionChanged();
            // Invalidate queues a repaint with the new state, and listeners are notified last so
            // they observe the fully updated viewport.
            Invalidate();
            _ViewportChanged?.Invoke(this);
        }

        #endregion

        #region lighting functions

        // setup lighting vectors for the current viewpoint.
        public void SetupLighting()
        {
            // Places the light one EyeDistance above and one EyeDistance to the side of the eye.
            // For example, an eye at the origin with distance 10, up (0,1,0) and a side vector of
            // (1,0,0) gives a light at (10,10,0). Only _LightPosition is computed here;
            // EnableLighting applies it, so this must run first.
            var upVector = new Vector3(_Viewport.EyeUpVector);
            upVector.Normalize();
            // If EyeLine is parallel to the up vector the cross product is zero, and normalising
            // it gives no usable direction.
            Vector3 sideVector = Vector3.Cross(_Viewport.EyeLine, _Viewport.EyeUpVector);
            sideVector.Normalize();

            _LightPosition = Vector3.Add(Vector3.Add(new Vector3(_Viewport.EyePoint),
                Vector3.Multiply(upVector, (float)_Viewport.EyeDistance)), Vector3.Multiply(sideVector, (float)_Viewport.EyeDistance));
        }

        public void EnableLighting(Color color)
        {
            // OpenGL lighting setup
            GL.Enable(EnableCap.Lighting);

            // STANDARD
            var intensity = new float[] { 0.2f, 0.2f, 0.2f, 1.0f };
            GL.LightModel(LightModelParameter.LightModelAmbient, intensity);
            GL.LightModel(LightModelParameter.LightModelLocalViewer, 0); // local view ie. position doesn't matter
            GL.LightModel(LightModelParameter.LightModelTwoSide, 1);   // both sides to be lit same

            GL.Enable(EnableCap.Light0);
            // The Vector4 built from a Vector3 has W 0, so OpenGL treats Light0 as a directional
            // light coming from that direction. GL transforms the position by whatever modelview
            // matrix is loaded at this call.
            GL.Light(LightName.Light0, LightParameter.Position, new Vector4(_LightPosition));
            // The same colour is used for diffuse and ambient, on top of the 0.2 grey global
            // ambient set above.
            GL.Light(LightName.Light0, LightParameter.Diffuse, color);
            GL.Light(LightName.Light0, LightParameter.Ambient, color);
        }

        public void DisableLighting()
        {
            GL.Disable(EnableCap.Lighting);
            GL.Disable(EnableCap.Light0);
        }

        #endregion
        #region main drawing routines

        // render scene
        public void DoPaint()
        {
            // MakeCurrent is needed because GL calls go to whichever context is current. Any
            // exception during drawing is swallowed, and _2DMode is reset to false.
            try
            {
                MakeCurrent();
                this.Draw();
            }
            catch (Exception)
            {
                _2DMode = false;
            }
        }

        /// <summary>
        /// Every exception is swallowed silently here, and unlike DoPaint() no state is reset.
        /// </summary>
        public void DoPaint(BaseEntity entity)
        {
            try
            {
                MakeCurrent();
                GL.ClearColor(BackColor);
                SwapBuffers();  // clears screen
                MakeCurrent();
                this.Draw(entity);
            }
            catch  // try-catch because sometimes the mouse move event occurs when control is not focussed.
            {
            }
        }

        /// <summary>
        /// This function draws a "color index" image of each surface for selection purposes.
        /// Colors used in drawing the surfaces are the surface's reference indexes, which must be unique.
        /// </summary>
        private void DrawForSelection(bool selectedOnly)
        {
            // The background is white so that pixels not covered by any surface read back as white
            // rather than as an index colour. No SwapBuffers follows, so the index image is not
            // presented by this method. Blending is on, so index colours stay exact only when
            // drawn with full alpha.
            GL.ClearColor(Color.White);
            GL.Clear(ClearBufferMask.ColorBufferBit | ClearBufferMask.DepthBufferBit | ClearBufferMask.StencilBufferBit);   // clear the color and depth bufffers

            GL.Enable(EnableCap.DepthTest);
            GL.Enable(EnableCap.Blend);
            GL.BlendFunc(BlendingFactor.SrcAlpha, BlendingFactor.OneMinusSrcAlpha);
            GL.RenderMode(RenderingMode.Render); // we are in render mode, render quads instead of selecting them

            // create the viewport corresponding to our control size
            // This step is the trick in aligning the selection box to the coordinates of 3D environment
            GL.Viewport(0, 0, Width, Height);

            // setup viewing transformations
            GL.MatrixMode(MatrixMode.Projection);
            GL.LoadMatrix(ref _ProjectionMatrix);

            // setup modeling transformations
            GL.MatrixMode(MatrixMode.Modelview);
            GL.LoadMatrix(ref _ModelViewMatrix);

            RenderDataForPicking(selectedOnly, false);

            GL.Flush();
        }


        /// <summary>
        /// Main 3D rendering function for the OpenGL scene.
        /// </summary>
        private void Draw(BaseEntity entity)
        {
            // The setting is read on every paint, so a change to UseLayerColors applies from the
            // next frame.
            if (this.DesignMode)   // nothing to do for this control in the designer
                return;
            _UseLayerColor = AppUtils.UserData.asBool("General/UseLayerColors", false);

            // CheckError is given a label that identifies this point in the draw.
            CheckError("begin draw");

            GL.ClearColor(BackColor);
            GL.Clear(ClearBufferMask.ColorBufferBit | ClearBufferMask.DepthBufferBit | ClearBufferMask.StencilBufferBit);   // clear the color and depth bufffers
            GL.Enable(EnableCap.DepthTest);
            GL.Enable(EnableCap.Blend);
            GL.BlendFunc(BlendingFactor.SrcAlpha, BlendingFactor.OneMinusSrcAlpha);
            GL.RenderMode(RenderingMode.Render); // we are in render mode, render quads instead of selecting them

            // create the viewport corresponding to our control size
            // This step is the trick in aligning the selection box to the coordinates of 3D environment
            GL.Viewport(0, 0, Width, Height);

            // setup viewing transformations
            GL.MatrixMode(MatrixMode.Projection);
            GL.LoadMatrix(ref _ProjectionMatrix);

            // setup modeling transformations
            GL.MatrixMode(MatrixMode.Modelview);
            GL.LoadMatrix(ref _ModelViewMatrix);

            // Only objects whose Entity equals the given entity are drawn, in list order, each
            // using the current view mode set.
            foreach (var view in _ViewObjects)
            {
                if (view.Entity == entity)
                    view.Draw(_ViewMode);
            }

            GL.Flush();

            // Presents the finished frame; GetScreenBitmap(entity) then reads pixels straight
            // after this.
            this.SwapBuffers();
        }


        #endregion
    }
}
