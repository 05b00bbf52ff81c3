/*
 * Handles the view side of an OpenGL editing control: it reads and sets the camera orientation
 * held in _Viewport, draws overlay items such as grips, selection rectangles, drag outlines,
 * textured text, an axis triad, view extents and status text, and supports printing. Every public
 * method that changes orientation first calls PushTransformer, then alters _Viewport, then calls
 * ProjectionChanged, which rebuilds _ModelViewMatrix from the viewport's eye point, centre and up
 * vector. RotateViews uses GetCurrentViewType and SetViewByIndex as a pair to step through
 * RotateViewsOrder. Selection works by having AddSelectName store each object in _SelectionData
 * and encode its index in the current colour. Printing shows a DevExpress preview whose document
 * is rebuilt when page settings or margins change, while PrintAxes and PrintGrid draw into a GDI+
 * Graphics rather than OpenGL.
 */
using System;
using System.Text;
using System.Drawing;
using QuateLio;
using System.ComponentModel;
using DevExpress.XtraPrinting;
using System.Windows.Forms;
using System.Drawing.Printing;
using Galmevo.EVLibrary.TextPrinter.Graphics;
using OpenTK;
using OpenTK.Graphics.OpenGL;
using System.Drawing.Imaging;

namespace Galmevo.EVLibrary
{
    public partial class EVOpenGLControl : OpenTK.GLControl, IEditView, IDataView, IScalePrintViewport, IPrintable
    {
        /// <summary>
        /// Draws a grip at a position in identity modelview space and counts draws per centre in
        /// _GripOverlap. The first grip at a centre is drawn hollow and adds the key with count 1.
        /// Any later grip at the same centre is drawn solid and raises the count, so a point shared
        /// by two entities shows filled. Nothing here clears _GripOverlap.
        /// </summary>
        public void DrawGrip(Point gripCentre, bool locked)
        {
            System.Drawing.Color color = GetColor(GRIP_COLOR);
            // The locked colour overrides the normal grip colour.
            if (locked) color = GetColor(GRIP_LOCKED_COLOR);
            GL.Color3(color);

            if (_GripOverlap.ContainsKey(gripCentre))
            {
                GL.MatrixMode(MatrixMode.Modelview);
                // Push and Pop around LoadIdentity keep the caller's modelview matrix intact, and
                // the translate places the grip at DRAW_GRIP_Z_OFFSET in z.
                GL.PushMatrix();
                GL.LoadIdentity();
                GL.Translate(gripCentre.X, gripCentre.Y, DRAW_GRIP_Z_OFFSET);
                GL.CallList(SOLID_GRIP_DISPLAY_LIST);
                GL.MatrixMode(MatrixMode.Modelview);
                GL.PopMatrix();
                _GripOverlap[gripCentre] = _GripOverlap[gripCentre]+1;
            } else
            {
                GL.MatrixMode(MatrixMode.Modelview);
                GL.PushMatrix();
                GL.LineWidth(2);
                GL.LoadIdentity();
                GL.Translate(gripCentre.X, gripCentre.Y, DRAW_GRIP_Z_OFFSET);
                GL.CallList(HOLLOW_GRIP_DISPLAY_LIST);
                GL.MatrixMode(MatrixMode.Modelview);
                GL.PopMatrix();
                _GripOverlap.Add(gripCentre, 1);
                // Only the hollow branch widens lines, so only it resets the width to 1.
                GL.LineWidth(1);
            }
        }

        /// <summary>
        /// Compares the normalised eye line with the three world axes at tolerance 0.1, testing X,
        /// then Y, then Z; the first match wins, and Skewed is returned when none matches.
        /// </summary>
        public ViewAlignmentType AxisAlignment()
        {
            Vector3 v = new Vector3(_Viewport.EyeLine);
            v.Normalize();
            
            if (IsParallel(Vector3.UnitX, v, 0.1))
                return ViewAlignmentType.XAxis;
            if (IsParallel(Vector3.UnitY, v, 0.1))
                return ViewAlignmentType.YAxis;
            if (IsParallel(Vector3.UnitZ, v, 0.1))
                return ViewAlignmentType.ZAxis;
            
            return ViewAlignmentType.Skewed;
        }

        /// <summary>
        /// Uses the same 0.1 tolerance as AxisAlignment, applied to the given vector against the
        /// normalised eye line.
        /// </summary>
        public bool IsVectorAlignedWithView(T3DVector v)
        {
            Vector3 eyeLine = new Vector3(_Viewport.EyeLine);
            eyeLine.Normalize();
            
            return IsParallel(v.ToVector3(), eyeLine, 0.1);
        }

        /// <summary>
        /// Rotates between plan and the three edge views.
        /// </summary>
        public void RotateViews()
        {
            PushTransformer();

            ViewType viewType = GetCurrentViewType();
            // A view that is not in RotateViewsOrder, such as Skew, makes IndexOf return -1 and
            // jumps to the first entry. Otherwise the next entry is chosen with wrap-around, so in
            // a four-entry order index 3 goes to (3 + 1) % 4 = 0.
            int index = Array.IndexOf(RotateViewsOrder, viewType);
            if (index == -1)
            {
                this.SetViewByIndex(RotateViewsOrder[0]);
            } else {
                int rotateViewIndex = (index + 1) % (RotateViewsOrder.Length);
                this.SetViewByIndex(RotateViewsOrder[rotateViewIndex]);
            }
            ProjectionChanged();

            // Unlike the other view setters here, this one also raises _ViewportChanged when it
            // has subscribers and invalidates the control to repaint it.
            if (_ViewportChanged != null) _ViewportChanged(this);
            this.Invalidate();
        }

        /// <summary>
        /// Identifies one of eight fixed views from the normalised eye line and a right vector,
        /// Cross(EyeUpVector, eyeLine), using a tight tolerance of 0.001. The eye line picks plan
        /// (Z), Y-axis or X-axis, and the sign of right along X or Y picks the variant. Tests run
        /// in order, the first match wins, and anything else is Skew.
        /// </summary>
        public ViewType GetCurrentViewType()
        {
            double eps = 0.001;
            
            Vector3 eyeLine = new Vector3(_Viewport.EyeLine);
            eyeLine.Normalize();
            Vector3 right = Vector3.Cross(_Viewport.EyeUpVector, eyeLine);
            right.Normalize();
            
            
            // Top needs right within 0.001 of +X, meaning Dot(UnitX, right) - 1 is near zero. Top2
            // needs right at -Y, Top3 at -X and Top4 at +Y, so the four are successive quarter
            // turns.
            if (IsParallel(Vector3.UnitZ, eyeLine, eps) && Math.Abs(Vector3.Dot(Vector3.UnitX, right) - 1) < eps)
                return ViewType.Top;
            if (IsParallel(Vector3.UnitZ, eyeLine, eps) && Math.Abs(Vector3.Dot(Vector3.UnitY, right) + 1) < eps)
                return ViewType.Top2;
            if (IsParallel(Vector3.UnitZ, eyeLine, eps) && Math.Abs(Vector3.Dot(Vector3.UnitX, right) + 1) < eps)
                return ViewType.Top3;
            if (IsParallel(Vector3.UnitZ, eyeLine, eps) && Math.Abs(Vector3.Dot(Vector3.UnitY, right) - 1) < eps)
                return ViewType.Top4;
            if (IsParallel(Vector3.UnitY, eyeLine, eps) && Math.Abs(Vector3.Dot(Vector3.UnitX, right) - 1) < eps)
                return ViewType.YAxisPlus;
            if (IsParallel(Vector3.UnitY, eyeLine, eps) && Math.Abs(Vector3.Dot(Vector3.UnitX, right) + 1) < eps)
                return ViewType.YAxisMinus;
            if (IsParallel(Vector3.UnitX, eyeLine, eps) && Math.Abs(Vector3.Dot(Vector3.UnitY, right) - 1) < eps)
                return ViewType.XAxisMinus;
            if (IsParallel(Vector3.UnitX, eyeLine, eps) && Math.Abs(Vector3.Dot(Vector3.UnitY, right) + 1) < eps)
                return ViewType.XAxisPlus;

            return ViewType.Skew;
        }

        /// <summary>
        /// Sets the viewport orientation for each of the eight fixed views; any other value, such
        /// as Skew, leaves the viewport untouched.
        /// </summary>
        private void SetViewByIndex(ViewType viewType)
        {
            switch (viewType)
            {
                case ViewType.Top:
                    _Viewport.SetOrientation(Vector3.UnitX, Vector3.UnitY);
                    break;
                case ViewType.Top2:
                    _Viewport.SetOrientation(-Vector3.UnitY, Vector3.UnitX);
                    break;
                case ViewType.Top3:
                    _Viewport.SetOrientation(-Vector3.UnitX, -Vector3.UnitY);
                    break;
                case ViewType.Top4:
                    _Viewport.SetOrientation(Vector3.UnitY, -Vector3.UnitX);
                    break;
                case ViewType.XAxisPlus: // View North
                    _Viewport.SetOrientation(-Vector3.UnitY, Vector3.UnitZ);
                    break;
                case ViewType.YAxisMinus: // View East
                    _Viewport.SetOrientation(-Vector3.UnitX, Vector3.UnitZ);
                    break;
                case ViewType.XAxisMinus: // View South
                    _Viewport.SetOrientation(Vector3.UnitY, Vector3.UnitZ);
                    break;
                case ViewType.YAxisPlus: // View West
                    _Viewport.SetOrientation(Vector3.UnitX, Vector3.UnitZ);
                    break;
            }
        }

        public void SetViewPlanDown()
        {
            PushTransformer();
            _Viewport.SetViewPlanDown();

            ProjectionChanged();
        }

        public void SetViewElevSliceDir(double bearing)
        {
            PushTransformer();
            _Viewport.SetViewElevationSliceDir(bearing);

            ProjectionChanged();
        }

        /// <summary>
        /// Delegates to the viewport and then rebuilds the modelview matrix; this and the other
        /// thin setters neither raise _ViewportChanged nor invalidate the control.
        /// </summary>
        public void UpdateEyePosition(double eyeElevation, double eyeBearing)
        {
            PushTransformer();
            _Viewport.UpdateEyePosition(eyeElevation, eyeBearing);

            ProjectionChanged();
        }

        /// <summary>
        /// bearing is in radians, as Math.Cos and Math.Sin expect, and both vectors are
        /// perpendicular unit vectors in the XY plane. Bearing 0 gives (1,0,0) and (0,1,0), the
        /// same arguments as Top, and bearing π/2 gives (0,-1,0) and (1,0,0), the same as Top2.
        /// </summary>
        public void SetViewPlanSliceDir(double bearing)
        {
            PushTransformer();
            _Viewport.SetOrientation(new Vector3((float)Math.Cos(bearing), (float)(-Math.Sin(bearing)), 0),
                                     new Vector3((float)Math.Sin(bearing),  (float)Math.Cos(bearing), 0));

            ProjectionChanged();
        }

        /// <summary>
        /// When the eye line's Z component exceeds 0.1, keeps the heading but makes the view a
        /// plan: the horizontal part of Cross(EyeUpVector, eyeLine) becomes the first orientation
        /// vector and Cross(UnitZ, that) the second. Otherwise it falls back to the standard
        /// plan-down view.
        /// </summary>
        public void SetViewPlanSkew()
        {
            PushTransformer();
            Vector3 v = new Vector3(_Viewport.EyeLine);
            v.Normalize();

            Vector3 up = Vector3.Cross(_Viewport.EyeUpVector, v);
            up.Normalize();

            // Fix coordinate if it is above the horizon
            if (Vector3.Dot(v, Vector3.UnitZ) > 0.1)
            {
                up.Z = 0f;
                Vector3 right = Vector3.Cross(Vector3.UnitZ, up);
                _Viewport.SetOrientation(up, right);
                ProjectionChanged();
            } else
            {
                _Viewport.SetViewPlanDown();
                ProjectionChanged();
            }
        }

        /// <summary>
        /// Emptying the list restarts selection indices at 0 for the next AddSelectName.
        /// </summary>
        public void ClearSelectNames()
        {
            _SelectionData.Clear();
        }

        /// <summary>
        /// Appends the object and its optional data, then uses the object's position in
        /// _SelectionData as its name; GL.LoadName and the colour below both take that index.
        /// </summary>
        public void AddSelectName(Object anObject, Object data = null)
        {
            _SelectionData.Add(new SelectData(anObject, data));

            GL.LoadName(_SelectionData.Count - 1); // This probably isn't needed given the instructions above.
            // Color.FromArgb(int) unpacks the index into ARGB bytes, and GL.Color3 uses R, G and
            // B. Index 5 gives R=0, G=0, B=5, and index 256 gives G=1, B=0, so geometry drawn
            // after this call carries the index in its pixel colour.
            GL.Color3(Color.FromArgb(_SelectionData.Count - 1));
        }

        /// <summary>
        /// Outlines a window-space rectangle by converting its corners through GLScreenToClipPlane
        /// in the order left-bottom, left-top, right-top, right-bottom and joining them with a line
        /// loop. It switches both faces to line polygon mode before drawing.
        /// </summary>
        public void DrawSelectionRectangle(Rectangle glbounds)
        {
            GL.PolygonMode(MaterialFace.FrontAndBack, PolygonMode.Line);

            GL.Begin(PrimitiveType.LineLoop);
            
            Vector3 vec;
            this.GLScreenToClipPlane(glbounds.Left, glbounds.Bottom, out vec);
            GL.Vertex3(vec);
            
            this.GLScreenToClipPlane(glbounds.Left, glbounds.Top, out vec);
            GL.Vertex3(vec);
            
            this.GLScreenToClipPlane(glbounds.Right, glbounds.Top, out vec);
            GL.Vertex3(vec);
            
            this.GLScreenToClipPlane(glbounds.Right, glbounds.Bottom, out vec);
            GL.Vertex3(vec);
            
            GL.End();
        }

        /// <summary>
        /// Only objects whose entity is selected and not immobile draw an outline, each shifted by
        /// offset; DrawStretchOutlines applies the same filter and also passes the grip index.
        /// </summary>
        public void DrawDragOutlines(T3DVector offset)
        {
            foreach (EVBaseViewObject viewObject in _ViewObjects)
            {
                if (viewObject.Entity.Selected && !viewObject.Entity.Immobile)
                {
                    viewObject.DrawDragOutline(offset);
                }
            }
        }

        public void DrawStretchOutlines(T3DVector offset, int grip)
        {
            foreach (EVBaseViewObject viewObject in _ViewObjects)
            {
                if (viewObject.Entity.Selected && !viewObject.Entity.Immobile)
                {
                    viewObject.DrawStretchOutline(grip, offset);
                }
            }
        }

        /// <summary>
        /// Draws a string as a textured quad in world space and reports its true size. The text is
        /// first measured on a 1024×500 scratch bitmap with 1024 as the wrap width, and its line
        /// count is its height over the height of "A", rounded. It is then drawn into a bitmap
        /// sized up to powers of two, uploaded as a temporary texture, mapped onto a quad and
        /// deleted again.
        /// </summary>
        public void RenderText(string stringToRender, Font font, Color color, T3DVector coords, T3DVector normal, T3DVector upVector, double lineHeight, out double upSize, out T3DVector xAxis)
        {
            int width = 1024;
            int height = 500;
            Color bgColour = Color.FromArgb(0, Color.White);
            Bitmap bitmap = new Bitmap(width, height, System.Drawing.Imaging.PixelFormat.Format32bppArgb);

            SizeF size;

            int noOfLinesToDraw;
            using (Graphics g = Graphics.FromImage(bitmap))
            {
                size = g.MeasureString(stringToRender, font, bitmap.Width);
                noOfLinesToDraw = Convert.ToInt32(Math.Round(size.Height / g.MeasureString("A", font).Height));
            }

            // Example: text measuring 300×40 gets a 512×64 texture, leaving padding to the right
            // of and below the text.
            Size textureSize = new Size(Convert.ToInt32(MathHelper.NextPowerOfTwo(size.Width)),
                                        Convert.ToInt32(MathHelper.NextPowerOfTwo(size.Height)));

            bitmap = new Bitmap(textureSize.Width, textureSize.Height, System.Drawing.Imaging.PixelFormat.Format32bppArgb);
            using (Graphics g = Graphics.FromImage(bitmap))
            {
                Brush brush = new SolidBrush(color);
                g.Clear(bgColour);
                g.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAlias;
                g.DrawString(stringToRender, font, brush, 0, 0);
            }

            GL.Enable(EnableCap.Texture2D);
            int texture = GL.GenTexture();
            GL.BindTexture(TextureTarget.Texture2D, texture);
            GL.TexParameter(TextureTarget.Texture2D, TextureParameterName.TextureMinFilter, (int)TextureMinFilter.Linear);
            GL.TexParameter(TextureTarget.Texture2D, TextureParameterName.TextureMagFilter, (int)TextureMagFilter.Linear);

            BitmapData data = bitmap.LockBits(new System.Drawing.Rectangle(0, 0, bitmap.Width, bitmap.Height),
                System.Drawing.Imaging.ImageLockMode.ReadOnly, System.Drawing.Imaging.PixelFormat.Format32bppArgb);

            // GDI+ 32bppArgb stores each pixel as B, G, R, A bytes in memory, which is why Bgra is
            // given as the source format.
            GL.TexImage2D(TextureTarget.Texture2D, 0, PixelInternalFormat.Rgba, bitmap.Width, bitmap.Height, 0,
                OpenTK.Graphics.OpenGL.PixelFormat.Bgra, PixelType.UnsignedByte, data.Scan0);

            bitmap.UnlockBits(data);

            // Scales so the measured text height spans lineHeight per line. With 1 line,
            // lineHeight 2, measured height 40 and texture height 64, heightScaled = 64 × 2 × 1 /
            // 40 = 3.2. widthScaled keeps the texture's aspect ratio: 512 × 3.2 / 64 = 25.6.
            float heightScaled = (float)(bitmap.Height * lineHeight * noOfLinesToDraw / size.Height);
            float widthScaled = (float)(bitmap.Width * heightScaled / bitmap.Height);

            // xAxis is the text's baseline direction, perpendicular to both upVector and normal.
            // up is built from upVector and scaled, so the quad height is upVector's length times
            // heightScaled.
            xAxis = upVector.CrossProduct(normal);
            xAxis.Normalize();
            T3DVector up = new T3DVector(upVector);
            up.Scale(heightScaled);
            xAxis.Scale(widthScaled);

            GL.Color4(this.GetColor(color));
            GL.Enable(EnableCap.Blend);
            GL.BlendFunc(BlendingFactor.SrcAlpha, BlendingFactor.OneMinusSrcAlpha);

            // Texture row 0 is the bitmap's top row, so t = 0 is paired with coords and coords
            // plus xAxis. coords is therefore the text's top-left corner, and the quad extends
            // down by up and across by xAxis.
            GL.Begin(PrimitiveType.Quads);
            GL.TexCoord2(0.0f, 1.0f);
            GL.Vertex3(coords.X - up.X, coords.Y - up.Y, coords.Z - up.Z);

            GL.TexCoord2(1.0f, 1.0f);
            GL.Vertex3(coords.X - up.X + xAxis.X, coords.Y - up.Y + xAxis.Y, coords.Z - up.Z + xAxis.Z);

            GL.TexCoord2(1.0f, 0.0f);
            GL.Vertex3(coords.X + xAxis.X, coords.Y + xAxis.Y, coords.Z + xAxis.Z);

            GL.TexCoord2(0.0f, 0.0f);
            GL.Vertex3(coords.X, coords.Y, coords.Z);
            GL.End();
            GL.Disable(EnableCap.Blend);

            GL.Disable(EnableCap.Texture2D);
            GL.DeleteTexture(texture);

            // The outputs leave out the power-of-two padding. Continuing the example, upSize = 3.2
            // × 40 / 64 = 2, and xAxis shrinks from 25.6 to 25.6 × 300 / 512 = 15.
            upSize = heightScaled * size.Height / textureSize.Height; // Height including beared of text.
            xAxis.Scale(size.Width / textureSize.Width);
        }

        /// <summary>
        /// Returns the world points under the control's corner pixels, in the order (0,0),
        /// (Width-1,0), (Width-1,Height-1), (0,Height-1).
        /// </summary>
        public T3DVector[] GetVisibleExtents()
        {
            T3DVector[] result = new T3DVector[4];
            for (int i = 0; i < result.Length; i++) result[i] = new T3DVector();

            this.GLScreenToWorld(0, 0, result[0]);
            this.GLScreenToWorld(this.Width - 1, 0, result[1]);
            this.GLScreenToWorld(this.Width - 1, this.Height - 1, result[2]);
            this.GLScreenToWorld(0, this.Height - 1, result[3]);

            return result;
        }

        /// <summary>
        /// Runs after each change to _Viewport. It refreshes the viewport's world origin from
        /// _CoordinateOrigin and rebuilds _ModelViewMatrix with LookAt, so code that reads the
        /// matrix sees the new orientation.
        /// </summary>
        public void ProjectionChanged()
        {
            _Viewport.WorldOrigin = _CoordinateOrigin;
            _ModelViewMatrix = Matrix4.LookAt(_Viewport.EyePoint, _Viewport.CentreView, _Viewport.EyeUpVector);
            return;
        }
        #region Printing Support
        /// <summary>
        /// Paints first so the copied bitmap matches the current view, then shows a preview for
        /// this control. The two handlers are attached only until ShowPreviewDialog returns;
        /// removing them with new delegate instances works because delegates with the same target
        /// and method compare equal.
        /// </summary>
        public void PrintPreviewBitmap(PrintingSystem printingSystem1, System.Windows.Forms.IWin32Window parentWindow)
        {
            this.DoPaint();
            // Push bitmap into clipboard if not there already.
            printingSystem1.PreviewFormEx.PrintControl.ExecCommand(PrintingSystemCommand.CopyBitmap);

            // prepare and show the built-in preview form
            printingSystem1.PageSettingsChanged += new EventHandler(printingSystem1_PageSettingsChanged);
            printingSystem1.AfterMarginsChange += new MarginsChangeEventHandler(printingSystem1_AfterMarginsChange);
            PrintableComponentLink link = new PrintableComponentLink(printingSystem1);
            link.Component = this;
            link.ShowPreviewDialog(parentWindow);
            printingSystem1.PageSettingsChanged -= new EventHandler(printingSystem1_PageSettingsChanged);
            printingSystem1.AfterMarginsChange -= new MarginsChangeEventHandler(printingSystem1_AfterMarginsChange);
        }

        void printingSystem1_PageSettingsChanged(object sender, EventArgs e)
        {
            CreateDocument(sender as PrintingSystem);
        }

        void printingSystem1_AfterMarginsChange(object sender, MarginsChangeEventArgs e)
        {
            CreateDocument(sender as PrintingSystem);
        }

        /// <summary>
        /// Rebuilds the document of the _PrintableComponentLink field between Begin and End. The
        /// handlers pass sender as PrintingSystem, which yields null when sender is any other type.
        /// </summary>
        void CreateDocument(PrintingSystem printingSystem1)
        {
            printingSystem1.Begin();
            this._PrintableComponentLink.CreateDocument();
            printingSystem1.End();
        }

        /// <summary>
        /// Draws the four ViewExtents corners as a red outline in 2D, plus a cross centred between
        /// p1 and p2 horizontally and between p2 and p3 vertically, each arm 5% of that span. With
        /// p1.X = 100 and p2.X = 500, halfWidth = 20 and x = 300. Returns at once when ViewExtents
        /// is null.
        /// </summary>
        private void DisplayViewExtents()
        {
            if (ViewExtents == null) return;
            GL.Color3(Color.Red);
            this.Prepare2DGraphics();
            GL.Begin(PrimitiveType.LineLoop);
            Point p1;
            this.WorldToGLScreen(ViewExtents[0].X, ViewExtents[0].Y, ViewExtents[0].Z, out p1);
            GL.Vertex2(p1.X, p1.Y);
            
            Point p2;
            this.WorldToGLScreen(ViewExtents[1].X, ViewExtents[1].Y, ViewExtents[1].Z, out p2);
            GL.Vertex2(p2.X, p2.Y);
            
            Point p3;
            this.WorldToGLScreen(ViewExtents[2].X, ViewExtents[2].Y, ViewExtents[2].Z, out p3);
            GL.Vertex2(p3.X, p3.Y);
            
            Point p4;
            this.WorldToGLScreen(ViewExtents[3].X, ViewExtents[3].Y, ViewExtents[3].Z, out p4);
            GL.Vertex2(p4.X, p4.Y);
            
            GL.End();

            int halfWidth = Convert.ToInt32(0.05 * (p2.X - p1.X));
            int halfHeight = Convert.ToInt32(0.05 * (p3.Y - p2.Y));
            int x = (p2.X + p1.X) / 2;
            int y = (p2.Y + p3.Y) / 2;
            GL.Begin(PrimitiveType.Lines);
            GL.Vertex2(x - halfWidth, y);
            GL.Vertex2(x + halfWidth, y);
            GL.Vertex2(x, y - halfHeight);
            GL.Vertex2(x, y + halfHeight);
            GL.End();

            
            this.End2DGraphics();
        }

        /// <summary>
        /// Draws the axis triad in a 100×100 viewport at the window's bottom-left, then labels the
        /// tips of its axes X, Y and Z.
        /// </summary>
        private void DisplayAxes()
        {
            GL.MatrixMode(MatrixMode.Projection);
            GL.PushMatrix();
            // A 3×3 orthographic box with near 3 and far 20 holds the triad. The eye sits 15 units
            // from the origin along the view direction, so the origin lies at depth 15 inside that
            // range and the triad turns with the main view.
            Matrix4 ortho = Matrix4.CreateOrthographic(3, 3, 3, 20);
            GL.LoadMatrix(ref ortho);

            GL.MatrixMode(MatrixMode.Modelview);
            GL.PushMatrix();

            Vector3 cent = new Vector3(0.0f, 0.0f, 0.0f);
            Vector3 eyeLine = Vector3.Subtract(_Viewport.EyePoint, _Viewport.CentreView);
            eyeLine.Normalize();
            Matrix4 mview = Matrix4.LookAt(Vector3.Multiply(eyeLine, 15), cent, _Viewport.EyeUpVector);
            GL.LoadMatrix(ref mview);

            int x = 0, y = 0, width = 100, height = 100;
            GL.Viewport(x, y, width, height);
            const float scale = 0.8f;
            // The 0.8 scale goes only on the GL matrix; the label positions are projected with
            // mview, which lacks it, so labels land at the unscaled unit tips.
            GL.Scale(scale, scale, scale);
            int[] view = { x, y, width, height };
            Vector3 xPoint;
            OpenGLHelperClass.gluProject(Vector3.UnitX, mview, ortho, view, out xPoint);
            Vector3 yPoint;
            OpenGLHelperClass.gluProject(Vector3.UnitY, mview, ortho, view, out yPoint);
            // The Z tip is multiplied by UnitsMgr.ZDirection so the Z label follows the axis when
            // Z is inverted, matching the display list chosen below.
            Vector3 zPoint = Vector3.Multiply(Vector3.UnitZ, (float)UnitsMgr.ZDirection);

            OpenGLHelperClass.gluProject(zPoint, mview, ortho, view, out zPoint);
            if (UnitsMgr.IsZup)
            {
                GL.CallList(AXES_DISPLAY_LIST);
            }
            else
            {
                GL.CallList(INVERTED_AXES_DISPLAY_LIST);
            }

            // Restores both matrices and the full-control viewport in reverse order of setup, so
            // later drawing is unaffected.
            GL.MatrixMode(MatrixMode.Modelview);
            GL.PopMatrix();

            GL.Viewport(0, 0, this.Width, this.Height);
            GL.MatrixMode(MatrixMode.Projection);
            GL.PopMatrix();
            GL.MatrixMode(MatrixMode.Modelview);

            GL.LineWidth(1);

            TextExtents size = _TextPrinter.Measure("X", _TextPrintFont);
            this.Prepare2DGraphics();

            _TextPrinter.Begin();
            xPoint.X -= size.BoundingBox.Width / 2;
            // Each projected y is flipped against the control height for the 2D text pass. Each
            // label is centred by half the bounding box of "X", which is also used for Y and Z.
            xPoint.Y = this.Height - xPoint.Y - size.BoundingBox.Height / 2;
            GL.Translate(xPoint);
            _TextPrinter.Print("X", _TextPrintFont, Color.Red);
            _TextPrinter.End();

            _TextPrinter.Begin();
            yPoint.X -= size.BoundingBox.Width / 2;
            yPoint.Y = this.Height - yPoint.Y - size.BoundingBox.Height / 2;
            GL.Translate(yPoint);
            _TextPrinter.Print("Y", _TextPrintFont, Color.Green);
            _TextPrinter.End();

            _TextPrinter.Begin();
            zPoint.X -= size.BoundingBox.Width / 2;
            zPoint.Y = this.Height - zPoint.Y - size.BoundingBox.Height / 2;
            GL.Translate(zPoint);
            _TextPrinter.Print("Z", _TextPrintFont, Color.Blue);
            _TextPrinter.End();

            this.End2DGraphics();
            CheckError("after DisplayAxes");
        }

        /// <summary>
        /// Hands grid printing to _GridObject and passes this control along with the viewport.
        /// </summary>
        public void PrintGrid(Graphics gr, RectangleF rect, IScalePrintViewport viewport)
        {
            _GridObject.Print(gr, rect, viewport, this);
        }

        /// <summary>
        /// Draws the axis triad with GDI+ at the bottom-left of rect, raised by offsetFromBase. It
        /// uses the same camera set-up as DisplayAxes inside a square of 40 pixels converted to
        /// document units.
        /// </summary>
        public void PrintAxes(Graphics gr, RectangleF rect, bool blackAndWhite, double offsetFromBase)
        {
            float size = GraphicsUnitConverter.Convert(40,
                GraphicsUnit.Pixel,
                GraphicsUnit.Document);

            Matrix4 ortho = Matrix4.CreateOrthographic(3, 3, 3, 20);
            Vector3 cent = Vector3.Zero;
            Vector3 eyeLine = Vector3.Subtract(_Viewport.EyePoint, _Viewport.CentreView);
            eyeLine.Normalize();
            Matrix4 mview = Matrix4.LookAt(Vector3.Multiply(eyeLine, 15), cent, _Viewport.EyeUpVector);

            int[] view = { 0, 0, (int)size, (int)size };
            Vector3 centre;
            OpenGLHelperClass.gluProject(Vector3.Zero, mview, ortho, view, out centre);

            PointF leftBottom = new PointF(rect.Left, rect.Bottom - (float)offsetFromBase);
            SizeF textAreaForX = gr.MeasureString("X", _TextPrintFont);

            // GDI+ y grows downward, so projected y offsets are subtracted from the base point.
            PointF centrePt = new PointF(leftBottom.X + centre.X, leftBottom.Y - centre.Y);

            Vector3 pointA;
            OpenGLHelperClass.gluProject(Vector3.UnitX, mview, ortho, view, out pointA);
            gr.DrawLine(Pens.Red,
                centrePt,
                new PointF(leftBottom.X + pointA.X, leftBottom.Y - pointA.Y));
            // Each label sits 1.25 times the axis length from the centre and is centred by half
            // the size of "X"; a tip 20 units right of centre puts the label's centre 25 units
            // right.
            gr.DrawString("X", _TextPrintFont, Brushes.Red,
            new PointF(
                centrePt.X + (pointA.X - centre.X) * 1.25f - textAreaForX.Width / 2,
                centrePt.Y - (pointA.Y - centre.Y) * 1.25f - textAreaForX.Height / 2));

            OpenGLHelperClass.gluProject(Vector3.UnitY, mview, ortho, view, out pointA);
            gr.DrawLine(Pens.Green,
                centrePt,
               new PointF(leftBottom.X + pointA.X, leftBottom.Y - pointA.Y));
            gr.DrawString("Y", _TextPrintFont, Brushes.Green,
            new PointF(
                centrePt.X + (pointA.X - centre.X) * 1.25f - textAreaForX.Width / 2,
                centrePt.Y - (pointA.Y - centre.Y) * 1.25f - textAreaForX.Height / 2));

            Vector3 zPoint = Vector3.Multiply(Vector3.UnitZ, (float)UnitsMgr.ZDirection);
            OpenGLHelperClass.gluProject(zPoint, mview, ortho, view, out pointA);
            gr.DrawLine(Pens.Blue,
                centrePt,
                new PointF(leftBottom.X + pointA.X, leftBottom.Y - pointA.Y));
            gr.DrawString("Z", _TextPrintFont, Brushes.Blue,
            new PointF(
                centrePt.X + (pointA.X - centre.X) * 1.25f - textAreaForX.Width / 2,
                centrePt.Y - (pointA.Y - centre.Y) * 1.25f - textAreaForX.Height / 2));

        }

        /// <summary>
        /// Estimates frames per second from the stopwatch's elapsed milliseconds, clamped to at
        /// least 1 so there is no division by zero: 16 ms gives 62.50, and 0 ms gives 1000.00. The
        /// text is right-aligned with a 5-pixel margin at y 0.
        /// </summary>
        private void DisplayFramesPerSec()
        {
            this.Prepare2DGraphics();
            double frames = 1000.0 / Math.Max(_Stopwatch.ElapsedMilliseconds, 1);
            string s = frames.ToString("f2");
            TextExtents size = _TextPrinter.Measure(s, _TextPrintFont);

            _TextPrinter.Begin();
            GL.Translate(this.Width - size.BoundingBox.Width - 5, 0, 0);
            _TextPrinter.Print(s, _TextPrintFont, Color.Red, RectangleF.Empty, _TextPrinterOptions);
            _TextPrinter.End();
            this.End2DGraphics();
        }

        /// <summary>
        /// Shows ramCounter's next reading with thousands separators and no decimals; 2048.6
        /// becomes "2,049 Mb" in a culture that uses commas. The text is right-aligned 5 pixels
        /// from the edge at y = Height minus its height minus 2. Nothing is drawn when ramCounter
        /// is null.
        /// </summary>
        private void DisplayAvailableRAM()
        {
            if (ramCounter == null) return;
            this.Prepare2DGraphics();
            string s = String.Format("{0:N0} Mb", ramCounter.NextValue());
            TextExtents size = _TextPrinter.Measure(s, _TextPrintFont);

            _TextPrinter.Begin();
            GL.Translate(this.Width - size.BoundingBox.Width - 5, this.Height - size.BoundingBox.Height - 2, 0);
            _TextPrinter.Print(s, _TextPrintFont, Color.Red, RectangleF.Empty, _TextPrinterOptions);
            _TextPrinter.End();
            this.End2DGraphics();
        }
        #endregion
    }
}
