/*
 * Renders the scene for this OpenGL view, draws 2D overlays on top of it, picks objects under the
 * mouse and changes the viewport. Draw clears the buffers and loads the stored projection and
 * modelview matrices. It then shows either a "no data" message or the data, selection markers,
 * grid, axes, grade line, render hooks and a flashing marker, and finally swaps buffers. Most
 * overlay helpers share one pattern: they turn off depth testing, call Prepare2DGraphics, send
 * vertices with Y flipped as Height - y to change from top-left window coordinates to bottom-up GL
 * coordinates, call End2DGraphics and turn depth testing back on. Picking works in two ways: one
 * reads the colours of rendered pixels, the other reads GL selection-mode hit records. The
 * viewport methods change _Viewport, call ProjectionChanged and then raise _ViewportChanged.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Drawing;

using OpenTK;
using OpenTK.Graphics.OpenGL;

using Calnoza.Utils;
using Calnoza.WinForms;
using QuateLio;

using Galmevo.EVLibrary.Properties;
using DevExpress.XtraPrinting;

namespace Galmevo.EVLibrary
{
    public partial class EVOpenGLControl : OpenTK.GLControl, IEditView, IDataView, IScalePrintViewport, IPrintable
    {
        /// <summary>
        /// Draws one full frame. The GL state it sets here (blend, depth test, matrices) is what
        /// the overlay helpers below rely on.
        /// </summary>
        private void Draw()
        {
            // In the WinForms designer no frame is drawn at all.
            if (DesignMode)
                return;

            _Stopwatch.Start();

            // The layer-colour setting is read again on every frame, so a changed setting shows on
            // the next redraw.
            _UseLayerColor = AppUtils.UserData.asBool("General/UseLayerColors", false);

            // GL keeps error flags until they are read. Draining them here logs any errors left by
            // earlier calls under the "begin draw" label, so they are not blamed on this frame.
            CheckError("begin draw");

            GL.ClearColor(BackColor);
            GL.Clear(ClearBufferMask.ColorBufferBit | ClearBufferMask.DepthBufferBit | ClearBufferMask.StencilBufferBit);
            GL.Enable(EnableCap.DepthTest);
            GL.Enable(EnableCap.Blend);
            // Standard alpha blending: the new colour is weighted by its alpha and the existing
            // pixel by one minus that alpha.
            GL.BlendFunc(BlendingFactor.SrcAlpha, BlendingFactor.OneMinusSrcAlpha);

            // SelectAt switches GL into Select mode and back. Forcing Render mode here makes sure
            // this frame really reaches the framebuffer.
            GL.RenderMode(RenderingMode.Render);

            GL.Viewport(0, 0, Width, Height);

            // The cached matrices are loaded directly, so drawing uses the same transforms that
            // SelectAt and ZoomToRect use for picking and unprojection.
            GL.MatrixMode(MatrixMode.Projection);
            GL.LoadMatrix(ref _ProjectionMatrix);
            GL.MatrixMode(MatrixMode.Modelview);
            GL.LoadMatrix(ref _ModelViewMatrix);


            SetupLighting();

            // With no owner or no data, a centred red message replaces all scene drawing.
            if (_Owner == null || _NoDataToDisplay)
            {
                Prepare2DGraphics();

                RectangleF r = MeasureString(strResources.stNoDataToDisplay);
                // The text is centred on the control: for Left 0, Width 800 and a text width of
                // 100, x = 0 + 400 - 50 = 350.
                DrawString(strResources.stNoDataToDisplay, new Point(Convert.ToInt16(Left + Width / 2 - r.Width / 2f),
                                                                   Convert.ToInt16(Top + Height / 2 - r.Height / 2f)), Color.Red);
                End2DGraphics();
            }
            else
            {
                if (_BeforeRender != null)
                    _BeforeRender(this);

                // Cleared every frame so that entries from the previous frame do not carry over.
                _GripOverlap.Clear();

                RenderDataFast(_ViewMode);

                // Thumbnail and overview views get no selection markers. Depth testing is off
                // while the markers are drawn, so they appear over the geometry.
                if (!_ViewMode.Contains(ViewObjectMode.Thumbnail) && !_ViewMode.Contains(ViewObjectMode.Overview))
                {
                    GL.Disable(EnableCap.DepthTest);

                    Prepare2DGraphics();
                    // The flag chooses which of the two object lists gives the drawing order of
                    // the selection markers. Markers drawn later cover earlier ones.
                    if (_RevDrawOrder)
                    {
                        foreach (EVBaseViewObject obj in _ViewObjects)
                        {
                            if (obj.Entity.Selected)
                                obj.ShowSelection();
                        }
                    }
                    else
                    {
                        foreach (EVBaseViewObject obj in _RevViewObjects)
                        {
                            if (obj.Entity.Selected)
                                obj.ShowSelection();
                        }
                    }

                    End2DGraphics();
                    GL.Enable(EnableCap.DepthTest);
                }

                _GridObject.DisplayGrid(this);

                if (_ShowAxes)
                    DisplayAxes();

                if (_GradeLineObject != null)
                    _GradeLineObject.Draw(this);

                if (_ViewMode.Contains(ViewObjectMode.Overview))
                    DisplayViewExtents();

                if (_AfterRender != null)
                    _AfterRender(this);

                if (_ToolManager != null)
                    _ToolManager.AfterRender(this);

                // The flash box is drawn only while _FlashState is odd, so it blinks as the state
                // changes. Its size grows with the state: at state 3, dr = 9, which gives an
                // 18-pixel square around the point.
                if (_FlashState > 0 && (_FlashState % 2) == 1)
                {
                    Prepare2DGraphics();
                    GL.Color3(Color.Blue);
                    GL.LineWidth(2.0f);

                    Point p;
                    // Nothing is drawn if the world point cannot be mapped to the screen.
                    if (WorldToGLScreen(_FlashCoords, out p))
                    {
                        int dr = 6 + _FlashState;

                        // Depth output is limited to 0..0.9 only while the box is drawn. The
                        // default range 0..1 is restored right after, so later drawing is
                        // unaffected.
                        GL.DepthRange(0.0, 0.9);

                        GL.Begin(PrimitiveType.LineLoop);
                        GL.Vertex2(p.X - dr, p.Y - dr);
                        GL.Vertex2(p.X + dr, p.Y - dr);
                        GL.Vertex2(p.X + dr, p.Y + dr);
                        GL.Vertex2(p.X - dr, p.Y + dr);
                        GL.End();

                        GL.DepthRange(0.0, 1.0);
                    }


                    End2DGraphics();
                    // Line width is global GL state, so it is set back to 1 for whatever draws
                    // next.
                    GL.LineWidth(1.0f);
                }

            }

            // SwapBuffers shows the back buffer that everything above was drawn into.
            GL.Flush();
            SwapBuffers();
        }

        /// <summary>
        /// Reads GL errors until NoError comes back, because several error flags can be set at
        /// once. Each one is logged with the label. Returns true only if no error was pending.
        /// </summary>
        public static bool CheckError(string s)
        {
            bool ok = true;
            ErrorCode errorCode = GL.GetError();
            while (errorCode != ErrorCode.NoError)
            {
                ok = false;
                AppUtils.LogError(string.Format("OpenGL error [{0}] {1}", s, errorCode.ToString()));
                errorCode = GL.GetError();
            }

            return ok;
        }

        /// <summary>
        /// The rectangle is given in window coordinates with the origin at the top left. Each Y is
        /// flipped, and the vertices use z = 1. The dotted stipple is set back to solid before
        /// leaving.
        /// </summary>
        public void DrawSelectRectangle(Rectangle r)
        {
            Prepare2DGraphics();
            GL.Color3(0.5, 0.5, 0.5);
            SetLineStyle(BaseLayer.LayerLineStyle.Dotted);
            GL.LineWidth(1.0f);

            GL.Begin(PrimitiveType.LineLoop);
            GL.Vertex3(r.Left, Height - r.Top, 1);
            GL.Vertex3(r.Right, Height - r.Top, 1);
            GL.Vertex3(r.Right, Height - r.Bottom, 1);
            GL.Vertex3(r.Left, Height - r.Bottom, 1);
            GL.End();
            SetLineStyle(BaseLayer.LayerLineStyle.Solid);
            End2DGraphics();
        }

        public Color GetColor(ILayer layer)
        {
            return GetColor(layer.LayerColor);
        }

        /// <summary>
        /// Colours are compared with ToArgb because Color equality also compares whether a colour
        /// is named. Comparing ARGB values matches Color.Black and FromArgb(0,0,0) alike. Black
        /// turns white on a black background before any grayscale conversion, so in black-and-white
        /// mode it becomes the gray of white.
        /// </summary>
        public Color GetColor(Color color)
        {
            if (_BlackBackground)
            {
                if (color.ToArgb() == Color.Black.ToArgb())
                    return Color.White;
            }

            if (_BlackAndWhite)
                return color.ColorToGray();

            return color;
        }

        /// <summary>
        /// Mirrors GetColor for fills: pure white becomes black on a black background, then
        /// grayscale is applied if requested.
        /// </summary>
        public Color GetBackgroundColor(Color color)
        {
            if (_BlackBackground)
            {
                if (color.ToArgb() == Color.White.ToArgb())
                    return Color.Black;
            }

            if (_BlackAndWhite)
                return color.ColorToGray();

            return color;
        }

        /// <summary>
        /// Any style not listed, including Solid, maps to a solid line.
        /// DXDashStyleFromLayerLineStyle below gives the same mapping for DevExpress.
        /// </summary>
        public static System.Drawing.Drawing2D.DashStyle DashStyleFromLayerLineStyle(BaseLayer.LayerLineStyle style)
        {
            switch (style)
            {
                case BaseLayer.LayerLineStyle.Dashed: return System.Drawing.Drawing2D.DashStyle.Dash;
                case BaseLayer.LayerLineStyle.Dotted: return System.Drawing.Drawing2D.DashStyle.Dot;
                case BaseLayer.LayerLineStyle.DotDash: return System.Drawing.Drawing2D.DashStyle.DashDot;
                default: return System.Drawing.Drawing2D.DashStyle.Solid;
            }
        }

        public static DevExpress.Drawing.DXDashStyle DXDashStyleFromLayerLineStyle(BaseLayer.LayerLineStyle style)
        {
            switch (style)
            {
                case BaseLayer.LayerLineStyle.Dashed: return DevExpress.Drawing.DXDashStyle.Dash;
                case BaseLayer.LayerLineStyle.Dotted: return DevExpress.Drawing.DXDashStyle.Dot;
                case BaseLayer.LayerLineStyle.DotDash: return DevExpress.Drawing.DXDashStyle.DashDot;
                default: return DevExpress.Drawing.DXDashStyle.Solid;
            }
        }

        /// <summary>
        /// GDI+ scales dash pattern entries by the pen width: with width 2, {20, 20} gives 40-pixel
        /// dashes and 40-pixel gaps. The caller owns the returned Pen and must dispose it.
        /// </summary>
        public static Pen CustomDashPen(Color color, float width, BaseLayer.LayerLineStyle style)
        {
            Pen pen = new Pen(color, width);
            switch (style)
            {
                case BaseLayer.LayerLineStyle.Dashed:
                    float[] customDash1 = { 20, 20 };
                    pen.DashStyle = System.Drawing.Drawing2D.DashStyle.Custom;
                    pen.DashPattern = customDash1;
                    return pen;

                case BaseLayer.LayerLineStyle.Dotted:
                    float[] customDash2 = { 5, 5 };
                    pen.DashStyle = System.Drawing.Drawing2D.DashStyle.Custom;
                    pen.DashPattern = customDash2;
                    return pen;

                case BaseLayer.LayerLineStyle.DotDash:
                    float[] customDash3 = { 5, 10, 20, 10 };
                    pen.DashStyle = System.Drawing.Drawing2D.DashStyle.Custom;
                    pen.DashPattern = customDash3;
                    return pen;

                default:
                    return pen;
            }
        }

        /// <summary>
        /// Uses the same dash patterns as CustomDashPen, but builds a DevExpress pen for printing
        /// surfaces.
        /// </summary>
        public static DevExpress.Drawing.DXPen CustomDXDashPen(Color color, float width, BaseLayer.LayerLineStyle style)
        {
            DevExpress.Drawing.DXPen pen = new DevExpress.Drawing.DXPen(color, width);

            switch (style)
            {
                case BaseLayer.LayerLineStyle.Dashed:
                    float[] customDash1 = { 20f, 20f };
                    pen.DashStyle = DevExpress.Drawing.DXDashStyle.Custom;
                    pen.DashPattern = customDash1;
                    return pen;

                case BaseLayer.LayerLineStyle.Dotted:
                    float[] customDash2 = { 5f, 5f };
                    pen.DashStyle = DevExpress.Drawing.DXDashStyle.Custom;
                    pen.DashPattern = customDash2;
                    return pen;

                case BaseLayer.LayerLineStyle.DotDash:
                    float[] customDash3 = { 5f, 10f, 20f, 10f };
                    pen.DashStyle = DevExpress.Drawing.DXDashStyle.Custom;
                    pen.DashPattern = customDash3;
                    return pen;

                default:
                    return pen;
            }
        }

        /// <summary>
        /// A stipple factor of 1 means each bit of the 16-bit pattern covers one pixel, and the
        /// pattern repeats along the line. Stippling stays on until Solid is set or ResetLineStyle
        /// is called, so callers must restore it.
        /// </summary>
        public void SetLineStyle(BaseLayer.LayerLineStyle style)
        {
            switch (style)
            {
                case BaseLayer.LayerLineStyle.Dashed:
                    GL.LineStipple(1, STIPPLE_DASH); //0xCCCC = 0b1100110011001100
                    GL.Enable(EnableCap.LineStipple);
                    break;

                case BaseLayer.LayerLineStyle.Dotted:
                    GL.LineStipple(1, STIPPLE_DOT); //0xAAAA = 0b1010101010101010
                    GL.Enable(EnableCap.LineStipple);
                    break;

                case BaseLayer.LayerLineStyle.DotDash:
                    GL.LineStipple(1, STIPPLE_DOT_DASH); //0x4F4F = 0b0100111101001111
                    GL.Enable(EnableCap.LineStipple);
                    break;

                default:
                    GL.Disable(EnableCap.LineStipple);
                    break;
            }
        }

        /// <summary>
        /// Has the same effect as SetLineStyle with Solid.
        /// </summary>
        public void ResetLineStyle()
        {
            GL.Disable(EnableCap.LineStipple);
        }

        /// <summary>
        /// Draws a ruler 4 pixels wide from p1 to p2, with a cross tick every 5 pixels. For p1
        /// (0,0) and p2 (30,40): length = 50 and the unit direction is (0.6, 0.8). The sides are
        /// offset by (-y, x) * 2 = (-1.6, 1.2). Ticks fall at 5, 10, ... 45, nine in all.
        /// </summary>
        public void DrawTapeMeasure(Point p1, Point p2)
        {
            int width = 2;

            double x = p2.X - p1.X;
            double y = p2.Y - p1.Y;

            double length = Math.Sqrt(x * x + y * y);
            // A drag of 2 pixels or less draws nothing. This also avoids dividing by a zero length
            // below.
            if (length <= width)
                return;

            x /= length;
            y /= length;

            GL.Color3(Color.Navy);
            GL.LineWidth(1.0f);

            GL.Disable(EnableCap.DepthTest);
            Prepare2DGraphics();
            GL.Begin(PrimitiveType.LineLoop);
            GL.Vertex2(p1.X - y * width, Height - (p1.Y + x * width));
            GL.Vertex2(p2.X - y * width, Height - (p2.Y + x * width));
            GL.Vertex2(p2.X + y * width, Height - (p2.Y - x * width));
            GL.Vertex2(p1.X + y * width, Height - (p1.Y - x * width));
            GL.End();

            double interval = 5;
            double inc = 5;

            GL.Begin(PrimitiveType.Lines);
            // Ticks start at 5, and the loop stops before the full length, so there is never a
            // tick at p2.
            for (; interval < length; interval += inc)
            {
                GL.Vertex2(p1.X + x * interval - y * width, Height - (p1.Y + y * interval + x * width));
                GL.Vertex2(p1.X + x * interval + y * width, Height - (p1.Y + y * interval - x * width));
            }
            GL.End();

            GL.Enable(EnableCap.DepthTest);
            End2DGraphics();
        }

        /// <summary>
        /// Points are in window coordinates and are Y-flipped. GL's Polygon primitive fills
        /// correctly only for convex shapes.
        /// </summary>
        public void FillPolygon(IEnumerable<Point> coords, Color color)
        {
            GL.Disable(EnableCap.DepthTest);
            Prepare2DGraphics();
            GL.Color3(color);
            GL.PolygonMode(MaterialFace.FrontAndBack, PolygonMode.Fill);

            GL.Begin(PrimitiveType.Polygon);

            foreach (Point p in coords)
            {
                GL.Vertex2(p.X, Height - p.Y);
            }
            GL.End();

            End2DGraphics();
            GL.Enable(EnableCap.DepthTest);
        }

        public void DrawPolyline(IEnumerable<T3DVector> coords, int mode)
        {
            DrawPolyline(coords, mode, Color.Gray);
        }

        public void DrawPolyline(IEnumerable<T3DVector> coords, int mode, Color color)
        {
            DrawPolyline(coords, mode, color, BaseLayer.LayerLineStyle.Solid);
        }

        /// <summary>
        /// World points are projected with WorldToScreen and rounded to whole pixels before being
        /// drawn in 2D.
        /// </summary>
        public void DrawPolyline(IEnumerable<T3DVector> coords, int mode, Color color, BaseLayer.LayerLineStyle lineStyle)
        {
            DrawPolyline(coords.Select(x => Point.Round(WorldToScreen(x))), mode, color, lineStyle);
        }

        public void DrawPolyline(IEnumerable<Point> coords, int mode)
        {
            DrawPolyline(coords, mode, Color.Gray);
        }

        /// <summary>
        /// With no style given, screen-point polylines default to Dashed, while the world-point
        /// overload chain passes Solid.
        /// </summary>
        public void DrawPolyline(IEnumerable<Point> coords, int mode, Color color)
        {
            DrawPolyline(coords, mode, color,BaseLayer.LayerLineStyle.Dashed);
        }

        /// <summary>
        /// Mode 0 draws each point as a cross, mode 1 draws an open line strip, and any other value
        /// draws a closed loop. The line width set here is not changed back by this method.
        /// </summary>
        public void DrawPolyline(IEnumerable<Point> coords, int mode, Color color, BaseLayer.LayerLineStyle lineStyle, float lineWidth = 1.0f)
        {
            GL.Disable(EnableCap.DepthTest);
            Prepare2DGraphics();
            GL.Color3(color);
            GL.LineWidth(lineWidth);

            // Each point becomes a 5-pixel plus sign made of two segments reaching ±2.5 pixels.
            if (mode == 0) //point
            {
                GL.Begin(PrimitiveType.Lines);
                foreach (Point p in coords)
                {
                    GL.Vertex2(p.X - 2.5, Height - p.Y);
                    GL.Vertex2(p.X + 2.5, Height - p.Y);
                    GL.Vertex2(p.X, Height - p.Y - 2.5);
                    GL.Vertex2(p.X, Height - p.Y + 2.5);
                }
                GL.End();
            }
            else if (mode == 1)
            {
                SetLineStyle(lineStyle);
                GL.Begin(PrimitiveType.LineStrip);
                foreach (Point p in coords)
                {
                    GL.Vertex2(p.X, Height - p.Y);
                }
                GL.End();
                SetLineStyle(BaseLayer.LayerLineStyle.Solid);
            }
            else
            {
                SetLineStyle(lineStyle);
                GL.Begin(PrimitiveType.LineLoop);
                foreach (Point p in coords)
                {
                    GL.Vertex2(p.X, Height - p.Y);
                }
                GL.End();
                SetLineStyle(BaseLayer.LayerLineStyle.Solid);
            }

            End2DGraphics();

            GL.Enable(EnableCap.DepthTest);
        }

        /// <summary>
        /// Draws a light-gray band 12 pixels wide just outside the print area, plus the caption
        /// under it and filled boxes. The 12-wide lines sit 6 pixels outside each edge, so each
        /// band covers 0 to 12 pixels outside.
        /// </summary>
        public void DrawPrintPreview(Rectangle printArea, Rectangle[] boxes, string caption)
        {
            GL.Disable(EnableCap.DepthTest);

            GL.Disable(EnableCap.LineStipple);
            SetLineStyle(BaseLayer.LayerLineStyle.Solid);

            Prepare2DGraphics();
            GL.Color3(Color.LightGray);
            GL.LineWidth(12);

            GL.Begin(PrimitiveType.Lines);
            GL.Vertex2(printArea.Left - 6, Height - printArea.Top + 6);
            GL.Vertex2(printArea.Right + 6, Height - printArea.Top + 6);
            GL.Vertex2(printArea.Left - 6, Height - printArea.Bottom - 6);
            GL.Vertex2(printArea.Right + 6, Height - printArea.Bottom - 6);
            // The vertical sides reach 12 pixels past the top and bottom so that they fill the
            // corners left by the horizontal bands.
            GL.Vertex2(printArea.Left - 6, Height - printArea.Top + 12);
            GL.Vertex2(printArea.Left - 6, Height - printArea.Bottom - 12);
            GL.Vertex2(printArea.Right + 6, Height - printArea.Top + 12);
            GL.Vertex2(printArea.Right + 6, Height - printArea.Bottom - 12);
            GL.End();

            RectangleF r = MeasureString(strResources.stPrintArea);

            // A null caption falls back to the default print-area text.
            if (caption == null)
                caption = strResources.stPrintArea;

            DrawString(caption, new Point((printArea.Right + printArea.Left - (int)r.Width) / 2, Height - printArea.Bottom), Color.Black);

            // Each box is filled as a polygon in the colour current at this point. Repeating the
            // first vertex only closes the outline again.
            foreach (Rectangle rect in boxes)
            {
                GL.LineWidth(2);
                GL.Begin(PrimitiveType.Polygon);
                GL.Vertex2(rect.Left, Height - rect.Top);
                GL.Vertex2(rect.Right, Height - rect.Top);
                GL.Vertex2(rect.Right, Height - rect.Bottom);
                GL.Vertex2(rect.Left, Height - rect.Bottom);
                GL.Vertex2(rect.Left, Height - rect.Top);
                GL.End();
            }

            End2DGraphics();
            GL.Enable(EnableCap.DepthTest);
        }

        /// <summary>
        /// Builds a 13x13 pick square centred on the mouse and flips Y into GL's bottom-up rows:
        /// for Height 600 and p.Y 100, the rows start at 494.
        /// </summary>
        public int SelectAtColorPicking(Point p, bool selectedOnly)
        {
            return SelectAtColorPicking(new Rectangle(p.X - 6, Height - p.Y - 6, 13, 13), selectedOnly);
        }

        /// <summary>
        /// Draws the scene into the framebuffer with colour-coded IDs and reads the pixels back.
        /// MakeCurrent is needed because ReadPixels works on the current context.
        /// </summary>
        public int SelectAtColorPicking(Rectangle rect, bool selectedOnly)
        {
            MakeCurrent();


            DrawForSelection(selectedOnly);

            // One RGBA entry per pixel of the pick area. The area must have a positive width and
            // height.
            Byte4[] values = new Byte4[rect.Width * rect.Height];
            // The read area is clamped to stay inside the window. With Width 800 and a 13-wide
            // area, a Left of -3 becomes 0 and a Left of 795 becomes 787.
            int l = Math.Min(Math.Max(rect.Left, 0), Width - rect.Width);
            int t = Math.Min(Math.Max(rect.Top, 0), Height - rect.Height);

            GL.ReadPixels(l, t, rect.Width, rect.Height, PixelFormat.Rgba, PixelType.UnsignedByte, values);


            int result = int.MaxValue;
            for (int y = 0; y < rect.Height; y++)
            {
                for (int x = 0; x < rect.Width; x++)
                {
                    int i = x + y * rect.Width;

                    // Alpha is ignored and R, G and B are packed into one 24-bit value: R=0, G=1,
                    // B=2 gives 258.
                    int value = (values[i].R << 16) + (values[i].G << 8) + values[i].B;

                    // When several IDs fall in the area, the smallest packed value wins.
                    result = Math.Min(result, value);
                }
            }

            // A pick area that is pure white everywhere means nothing was hit.
            if (result == 0xFFFFFF)
                return -1;

            return result;
        }


        /// <summary>
        /// Picks with GL's selection mode and returns the name of the nearest hit, or -1. The
        /// rectangle's Left and Top are passed to gluPickMatrix as the position of the pick region.
        /// </summary>
        public int SelectAt(Rectangle rect, bool selectedOnly)
        {
            int selectedId = -1;

            // GL needs the selection buffer to be set before it enters Select mode.
            GL.SelectBuffer(BUF_SIZE, _SelectBuffer);

            GL.RenderMode(RenderingMode.Select);

            GL.InitNames();
            // glLoadName replaces the top entry of the name stack, and GL flags an error when that
            // stack is empty, so one entry is pushed here.
            GL.PushName(0);

            GL.MatrixMode(MatrixMode.Projection);
            // The projection is saved here and restored after rendering, so the cached
            // _ProjectionMatrix itself is never changed.
            GL.PushMatrix();
            GL.LoadIdentity();

            OpenGLHelperClass.gluPickMatrix(rect.Left, rect.Top, rect.Width, rect.Height, _ViewportMatrix);


            // The pick matrix is applied first, so only geometry inside the small pick region
            // produces hits.
            GL.MultMatrix(ref _ProjectionMatrix);

            GL.MatrixMode(MatrixMode.Modelview);
            GL.PointSize(2);

            RenderDataForPicking(selectedOnly, true);
            GL.Flush();

            GL.MatrixMode(MatrixMode.Projection);
            GL.PopMatrix();
            GL.MatrixMode(MatrixMode.Modelview);
            GL.Flush();

            // Going back to Render mode returns the number of hit records. GL returns a negative
            // count when the buffer overflowed, in which case the loop below does not run and -1
            // is returned.
            int hits = GL.RenderMode(RenderingMode.Render);


            uint zMin = uint.MaxValue;

            for (int i = 0; i < hits; i++)
            {
                // Each record is read with a stride of 4 ints (name count, min depth, max depth,
                // one name), so this relies on exactly one name per hit. The hit nearest the eye
                // (smallest min depth) wins.
                uint depth = (uint)_SelectBuffer[i * 4 + 1];
                int id = _SelectBuffer[i * 4 + 3];

                // Using >= means that when depths are equal, the later record wins.
                if (zMin >= depth)
                {
                    zMin = depth;
                    selectedId = id;
                }
            }

            return selectedId;
        }

        private void DebugOutput(string s, Vector3 v)
        {
            Console.WriteLine(string.Format("{0}  {1}  {2}  {3}", s, v.X, v.Y, v.Z));
        }

        /// <summary>
        /// Drags smaller than 20 pixels in either direction are ignored, since they are more likely
        /// clicks than zoom boxes.
        /// </summary>
        public void ZoomToRect(Rectangle dragRect)
        {
            if (dragRect.Width < 20 || dragRect.Height < 20)
                return;

            PushTransformer();

            if (Perspective)
            {
                double x, y, z;
                // In perspective mode the view recentres on the point of the view plane under the
                // middle of the box.
                ScreenToViewPlane((dragRect.Left + dragRect.Right) / 2, (dragRect.Top + dragRect.Bottom) / 2, out x, out y, out z);
                _Viewport.WorldCentre.AssignValues(x, y, z);

                // These are integer divisions. For an 800x600 window and a 300x100 box, 800/300 =
                // 2 and 600/100 = 6, so the height branch runs and EyeDistance is scaled by
                // 100/600.
                if (Width / dragRect.Width < Height / dragRect.Height)
                    _Viewport.EyeDistance = _Viewport.EyeDistance * dragRect.Height / Height;
                else
                    _Viewport.EyeDistance = _Viewport.EyeDistance * dragRect.Width / Width;
            }
            else
            {
                // Integer division happens before the conversion to float, so the box centre is
                // rounded down to a whole pixel.
                float x = (dragRect.Left + dragRect.Right) / 2;
                float y = Height - (dragRect.Top + dragRect.Bottom) / 2;

                Vector3 v;
                // Unprojects the box centre at window depth 0, which is the near plane.
                OpenGLHelperClass.gluUnProject(x, y, 0, _ModelViewMatrix, _ProjectionMatrix, _ViewportMatrix, out v);

                double eyeLineLengthSq = _Viewport.EyeLine.LengthSquared;
                // The plane through CentreView with normal EyeLine is n·p + d = 0. k is the signed
                // offset of v from that plane, scaled by |n|.
                double d = -Vector3.Dot(_Viewport.EyeLine, _Viewport.CentreView);
                double k = Vector3.Dot(_Viewport.EyeLine, v) + d;

                // Subtracting n * k / |n|² drops v straight onto that plane, so the new centre
                // lies at the same depth as the old one.
                Vector3 v2 = new Vector3((float)(v.X - _Viewport.EyeLine.X * k / eyeLineLengthSq),
                                         (float)(v.Y - _Viewport.EyeLine.Y * k / eyeLineLengthSq),
                                         (float)(v.Z - _Viewport.EyeLine.Z * k / eyeLineLengthSq));

                // Adding _CoordinateOrigin moves the point from GL's shifted coordinates back into
                // world coordinates.
                _Viewport.WorldCentre.AssignValues(v2.X + _CoordinateOrigin.X, v2.Y + _CoordinateOrigin.Y, v2.Z + _CoordinateOrigin.Z);

                // Scales by the box side that is larger relative to the window, so the whole box
                // stays in view. For an 800x600 window and a 400x100 box, 400*600 > 100*800, so
                // OrthoScale is halved.
                if (dragRect.Width * Height > dragRect.Height * Width)
                    _Viewport.OrthoScale = _Viewport.OrthoScale * dragRect.Width / Width;
                else
                    _Viewport.OrthoScale = _Viewport.OrthoScale * dragRect.Height / Height;

                SetupViewport();
            }

            ProjectionChanged();
            if (_ViewportChanged != null)
                _ViewportChanged(this);
        }

        /// <summary>
        /// Shifts the world centre by delta and asks for a repaint. Unlike ZoomToRect, no
        /// PushTransformer call is made here.
        /// </summary>
        public void MoveCentreBy(T3DVector delta)
        {
            _Viewport.WorldCentre = _Viewport.WorldCentre.Add(delta);
            ProjectionChanged();
            Invalidate();
            if (_ViewportChanged != null)
                _ViewportChanged(this);
        }

        /// <summary>
        /// Works only in orthographic mode and throws in perspective mode. Both pixel deltas are
        /// divided by Height, so one pixel is the same distance across and down. With OrthoScale
        /// 100 and Height 500, 50 pixels becomes 10.
        /// </summary>
        public void Pan(double deltaX, double deltaY)
        {
            if (Perspective)
                throw new Exception("Perhaps the code above is correct for perspective mode?");

            _Viewport.OrthoPan(deltaX * _Viewport.OrthoScale / Height, deltaY * _Viewport.OrthoScale / Height);
            ProjectionChanged();
            Invalidate();
            if (_ViewportChanged != null)
                _ViewportChanged(this);
        }

        /// <summary>
        /// Perspective views get a fixed eye distance of 200. Orthographic views recompute their
        /// setup instead.
        /// </summary>
        public void SetCentreView(T3DVector centre)
        {
            PushTransformer();

            _Viewport.WorldCentre = centre;
            _Viewport.WorldOrigin = _Viewport.WorldOrigin;
            if (Perspective)
                _Viewport.EyeDistance = 200.0;
            else
                SetupViewport();
            ProjectionChanged();
            Invalidate();
            if (_ViewportChanged != null)
                _ViewportChanged(this);
        }

        /// <summary>
        /// Keeps Z up and places the eye along the horizontal part of the normal. For normal (1, 0,
        /// 1), the Z part is removed to give (1, 0, 0), and the eye sits one unit along +X from the
        /// centre, converted to local coordinates.
        /// </summary>
        public void SetCentreView(T3DVector centre, T3DVector normal)
        {
            PushTransformer();

            _Viewport.WorldCentre = centre;
            _Viewport.WorldOrigin = _Viewport.WorldOrigin;

            _Viewport.EyeUpVector = Vector3.UnitZ;
            T3DVector projected = normal.Sub(T3DVector.Project(normal, T3DVector.ZUnitVector));
            projected.Normalize();
            _Viewport.EyePoint = _Viewport.ConvertToLocal(centre.Add(projected));

            if (Perspective)
                _Viewport.EyeDistance = 200.0;
            else
                SetupViewport();
            ProjectionChanged();
            Invalidate();
            if (_ViewportChanged != null)
                _ViewportChanged(this);
        }

        /// <summary>
        /// Restores a saved view state but keeps the current WorldOrigin, so the state cannot move
        /// the coordinate origin.
        /// </summary>
        public void SetViewState(EVOpenGLControlState state)
        {
            PushTransformer();

            T3DVector origin = _Viewport.WorldOrigin;
            _Viewport.AssignData(state, UndoManager.AssignDataType.SurveyDataView);
            _Viewport.WorldOrigin = origin;
            SetupViewport();
            ProjectionChanged();
            Invalidate();
            if (_ViewportChanged != null)
                _ViewportChanged(this);
        }

        /// <summary>
        /// Works only in orthographic mode. With the Full3DRotate setting it rotates freely.
        /// Otherwise rotation is limited around the world Z axis.
        /// </summary>
        public void Rotate(double deltaX, double deltaY)
        {
            if (Perspective)
                throw new Exception("Perhaps the code above is correct for perspective mode?");

            if (AppUtils.Full3DRotate)
                _Viewport.OrthoRotate(deltaX, deltaY);
            else
                _Viewport.OrthoRotateConstrained(deltaX, deltaY, Vector3.UnitZ);
            ProjectionChanged();
            Invalidate();
            if (_ViewportChanged != null)
                _ViewportChanged(this);
        }
    }
}
