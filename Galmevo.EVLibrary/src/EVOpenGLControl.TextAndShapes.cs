/*
 * Draws text and small shapes on the OpenGL control. Text goes through _TextPrinter in a fixed
 * order: Begin, measure, translate, optional background quad, Print, End. Text positions use
 * top-left window points, flipped with Height minus Y before translating; one overload first
 * projects a world point through the stored matrices. Shape helpers emit immediate-mode polygons
 * from CircleData or SmoothCircleData, and some overlay a stippled fill with an offset outline
 * before putting the polygon mode back to Fill. Grip helpers draw display lists at projected
 * screen points, and _GripOverlap counts how many grips have landed on each pixel.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using OpenTK.Platform;
using OpenTK.Platform.Windows;
using OpenTK.Graphics.OpenGL;
using OpenTK.Graphics;
using Galmevo.EVLibrary.TextPrinter.Graphics;
using OpenTK;
using Calnoza;

namespace Galmevo.EVLibrary
{
    public partial class EVOpenGLControl:OpenTK.GLControl, IEditView, IDataView, IScalePrintViewport, DevExpress.XtraPrinting.IPrintable, DevExpress.XtraPrinting.IBasePrintable
    {
        public void DrawStringCentred(string s, Point p, Color color)
        {
            // Begin is called before Measure and before the translation, so the translation
            // happens inside the state Begin sets up and End comes only after Print.
            _TextPrinter.Begin();

            var te = _TextPrinter.Measure(s, _TextPrintFont);
            // Centres the text box on p and turns top-down Y into bottom-up Y. For example,
            // p=(100,50), Height=300 and a 40 by 12 box give an offset of (80,244).
            var offset = new Vector3(
                 p.X - te.BoundingBox.Width / 2,
                 Height - p.Y - te.BoundingBox.Height / 2, 0
            );
            
            GL.Translate(offset);
            _TextPrinter.Print(s, _TextPrintFont, color, RectangleF.Empty, _TextPrinterOptions);
            _TextPrinter.End();
        }

        public void DrawStringCentred(string s,double x,double y,double z, Color color, Color background)
        {
            Vector3 winCoord;
            // Subtracts _CoordinateOrigin before projecting, so the point is relative to that
            // origin when the stored model-view, projection and viewport matrices map it to window
            // coordinates.
            OpenGLHelperClass.gluProject(
                new Vector3((float)(x - _CoordinateOrigin.X), (float)(y - _CoordinateOrigin.Y), (float)(z - _CoordinateOrigin.Z)),
                this._ModelViewMatrix, this._ProjectionMatrix, this._ViewportMatrix, out winCoord
                );
            // Replaces the projected Y with Height minus that Y before the half-box centring
            // below.
            winCoord.Y = Height - winCoord.Y;
            double ang = _Viewport.GetZRotateAngle();
            _TextPrinter.Begin();
            var te = _TextPrinter.Measure(s, _TextPrintFont);

            winCoord.X -= te.BoundingBox.Width / 2;
            winCoord.Y -=te.BoundingBox.Height / 2;
            GL.Translate(winCoord);

            // The quad uses the bounding-box corners in the translated frame, and it is drawn
            // before Print so the text lands on top of it. GL.Color3 changes the current colour,
            // and that change stays in effect after this call.
            GL.Color3(background);
            GL.PolygonMode(MaterialFace.FrontAndBack, PolygonMode.Fill);
            GL.Begin(PrimitiveType.Quads);
            GL.Vertex2(te.BoundingBox.Left, te.BoundingBox.Top);
            GL.Vertex2(te.BoundingBox.Left, te.BoundingBox.Bottom);
            GL.Vertex2(te.BoundingBox.Right, te.BoundingBox.Bottom);
            GL.Vertex2(te.BoundingBox.Right, te.BoundingBox.Top);
            GL.End();
            _TextPrinter.Print(s, _TextPrintFont, color, RectangleF.Empty, _TextPrinterOptions);
            _TextPrinter.End();
        }

       
        public void DrawString(string s, Point p, Color color)
        {
            // Places the text origin at p with Y flipped, and does no centring.
            var offset = new Vector3(
                 p.X,
                 Height - p.Y, 0
            );

            _TextPrinter.Begin();
            GL.Translate(offset);            
            _TextPrinter.Print(s, _TextPrintFont, color, RectangleF.Empty,_TextPrinterOptions);
            _TextPrinter.End();
        }


        public void DrawString(string s, Point p, Color color, Color background)
        {
            var offset = new Vector3(
                 p.X,
                 Height - p.Y , 0
            );

            _TextPrinter.Begin();
            GL.Translate(offset);
            // Measures after the translation, but the quad is drawn with the box's own coordinates
            // relative to the translated origin, so it lines up with the printed text.
            var te = _TextPrinter.Measure(s, _TextPrintFont);


            GL.Color3(background);
            GL.PolygonMode(MaterialFace.FrontAndBack, PolygonMode.Fill);
            GL.Begin(PrimitiveType.Quads);
            GL.Vertex2(te.BoundingBox.Left, te.BoundingBox.Top);
            GL.Vertex2(te.BoundingBox.Left, te.BoundingBox.Bottom);
            GL.Vertex2(te.BoundingBox.Right, te.BoundingBox.Bottom);
            GL.Vertex2(te.BoundingBox.Right, te.BoundingBox.Top);
            GL.End();
            _TextPrinter.Print(s, _TextPrintFont, color, RectangleF.Empty,_TextPrinterOptions);
            _TextPrinter.End();
        }


        /// <summary>
        /// Draws a stack of lines, optionally rotated by angle, with every line sharing one common
        /// box. The color and background arrays are read by index, so each needs at least
        /// strs.Length entries.
        /// </summary>
        public void DrawString(string[] strs, Point p, double angle, double dx, double dy, double offset, Color[] color, Color[] background, TextAlignment horizAlignment= TextAlignment.Near)
        {

            // Returning here comes before Begin, so an empty array never starts a text-printer
            // pass.
            if (strs.Length == 0)
                return;

            var loc = new Vector3(
                 p.X,
                 Height - p.Y, 0
            );
            _TextPrinter.Begin();
            // Order matters: move to p, rotate about that point around Z, then shift by dx and dy
            // in the rotated frame. Changing the order changes where the text lands.
            GL.Translate(loc);
            if (angle != 0)
                GL.Rotate(angle, 0f, 0f, 1f);
            GL.Translate(dx, dy, 0);

            
            // The empty starting rectangle sits at (0,0), and RectangleF.Union takes min and max
            // corners, so the shared box always includes the origin along with every measured
            // line.
            RectangleF box = new RectangleF();            
            foreach (string s in strs)
            {
                box=RectangleF.Union(box, _TextPrinter.Measure(s,_TextPrintFont).BoundingBox);
            }
            // Pads the shared box by 3 units in width and 1 in height. Horizontal alignment inside
            // Print is measured against this padded box.
            box =new RectangleF(box.Location, new SizeF(box.Width + 3, box.Height + 1));

            for(int i=0;i< strs.Length; i++)
            {
                var s = strs[i];
                
                // Compares ARGB values, so a named colour and an unnamed colour with the same
                // channels count as equal. A background equal to the control's BackColor draws no
                // quad.
                if (background[i].ToArgb()!=this.BackColor.ToArgb())
                {
                    GL.Color3(background[i]);
                    GL.PolygonMode(MaterialFace.FrontAndBack, PolygonMode.Fill);
                    GL.Begin(PrimitiveType.Quads);
                    GL.Vertex2(box.Left, box.Top);
                    GL.Vertex2(box.Left, box.Bottom);
                    GL.Vertex2(box.Right, box.Bottom);
                    GL.Vertex2(box.Right, box.Top);
                    GL.End();
                }

                _TextPrinter.Print(s, _TextPrintFont, color[i], box,  _TextPrinterOptions, horizAlignment);
                // Each line's translation adds to the previous ones, because nothing pushes or
                // pops the matrix between lines. With offset -15, the third line sits 30 units
                // below the first, along the rotated Y.
                GL.Translate(0, offset, 0);
            }
            _TextPrinter.End();
        }


        /// <summary>
        /// Works like the aligned overload, but each line gets its own measured box and no padding,
        /// and strs is not checked for being empty.
        /// </summary>
        public void DrawString(string[] strs, Point p, double angle, double dx, double dy, double offset, Color[] color, Color[] background) {

            var loc = new Vector3(
                 p.X,
                 Height - p.Y, 0
            );
            _TextPrinter.Begin();
            GL.Translate(loc);
            if (angle != 0)
                GL.Rotate(angle, 0f, 0f, 1f);
            GL.Translate(dx, dy, 0);

            for (int i = 0; i < strs.Length; i++)
            {
                var s = strs[i];
                var te = _TextPrinter.Measure(s, _TextPrintFont);
                // The != operator on System.Drawing.Color also compares name state, so a named
                // colour can differ here from an unnamed colour with the same ARGB.
                if (background[i] != this.BackColor)
                {
                    GL.Color3(background[i]);
                    GL.PolygonMode(MaterialFace.FrontAndBack, PolygonMode.Fill);
                    GL.Begin(PrimitiveType.Quads);
                    GL.Vertex2(te.BoundingBox.Left, te.BoundingBox.Top);
                    GL.Vertex2(te.BoundingBox.Left, te.BoundingBox.Bottom);
                    GL.Vertex2(te.BoundingBox.Right, te.BoundingBox.Bottom);
                    GL.Vertex2(te.BoundingBox.Right, te.BoundingBox.Top);
                    GL.End();
                }
                _TextPrinter.Print(s, _TextPrintFont, color[i], RectangleF.Empty,_TextPrinterOptions);
                GL.Translate(0, offset, 0);
            }
            _TextPrinter.End();
        }

        public void DrawString(string s, PointF p, Color color, Color background, float size,bool boxed,bool centre)
        {
            // Builds a new font of the requested size from the default font's family, and both
            // measuring and printing use it.
            var fnt = new Font(_TextPrintFont.FontFamily, size);
            var te = _TextPrinter.Measure(s, fnt);
            Vector3 offset;
            // When centring, this also moves the text one unit further down than the centred
            // position.
            if(centre)
                offset = new Vector3(
                 p.X - te.BoundingBox.Width / 2,
                 Height - p.Y - te.BoundingBox.Height / 2 - 1, 0
            );
            else
                offset = new Vector3(
                 p.X,
                 Height - p.Y, 0
            );
            _TextPrinter.Begin();
            GL.Translate(offset);
            // A boxed label gets a filled quad at z 0.01 and then a closed outline in the text
            // colour at z 0.02. The LineStrip goes back to its first vertex to close the
            // rectangle.
            if (boxed)
            {
                GL.Color3(background);
                GL.PolygonMode(MaterialFace.FrontAndBack, PolygonMode.Fill);
                GL.Begin(PrimitiveType.Quads);
                GL.Vertex3(te.BoundingBox.Left, te.BoundingBox.Top, 0.01f);
                GL.Vertex3(te.BoundingBox.Left, te.BoundingBox.Bottom, 0.01f);
                GL.Vertex3(te.BoundingBox.Right, te.BoundingBox.Bottom, 0.01f);
                GL.Vertex3(te.BoundingBox.Right, te.BoundingBox.Top, 0.01f);
                GL.End();
                GL.Color3(color);
                GL.Begin(PrimitiveType.LineStrip);
                GL.Vertex3(te.BoundingBox.Left, te.BoundingBox.Top, 0.02f);
                GL.Vertex3(te.BoundingBox.Left, te.BoundingBox.Bottom, 0.02f);
                GL.Vertex3(te.BoundingBox.Right, te.BoundingBox.Bottom, 0.02f);
                GL.Vertex3(te.BoundingBox.Right, te.BoundingBox.Top, 0.02f);
                GL.Vertex3(te.BoundingBox.Left, te.BoundingBox.Top, 0.02f);
                GL.End();
            }
            else if (background!=color)
            {
                GL.Color3(background);
                GL.PolygonMode(MaterialFace.FrontAndBack, PolygonMode.Fill);
                GL.Begin(PrimitiveType.Quads);
                GL.Vertex3(te.BoundingBox.Left, te.BoundingBox.Top, 0.01f);
                GL.Vertex3(te.BoundingBox.Left, te.BoundingBox.Bottom, 0.01f);
                GL.Vertex3(te.BoundingBox.Right, te.BoundingBox.Bottom, 0.01f);
                GL.Vertex3(te.BoundingBox.Right, te.BoundingBox.Top, 0.01f);
                GL.End();
            }
            _TextPrinter.Print(s, fnt, color, RectangleF.Empty, _TextPrinterOptions);
            _TextPrinter.End();
        }

        /// <summary>
        /// Uses the default text font and does not call Begin or End around Measure.
        /// </summary>
        public RectangleF MeasureString(string s) {
            var te = _TextPrinter.Measure(s, _TextPrintFont);
            return te.BoundingBox;
        }
        
        
        /// <summary>
        /// Leaves the polygon mode as Fill when it returns. Outline mode is switched back
        /// afterwards so later polygons stay filled.
        /// </summary>
        public void DrawCircle2D(float x, float y, float r, bool fill)
        {            
            if (fill)
                GL.PolygonMode(MaterialFace.FrontAndBack, PolygonMode.Fill);
            else
                GL.PolygonMode(MaterialFace.FrontAndBack,PolygonMode.Line);

            // Nine vertices taken from CircleData are scaled by r and shifted by half a unit, and
            // all of them sit at DRAW_GRIP_Z_OFFSET depth.
            GL.Begin(PrimitiveType.Polygon);
            for (int i = 0; i <9; i++)
                GL.Vertex3(x+CircleData[i, 0] * r+0.5,
                    y+CircleData[i, 1] * r+0.5, DRAW_GRIP_Z_OFFSET);
            GL.End();
            if (!fill)
                GL.PolygonMode(MaterialFace.FrontAndBack, PolygonMode.Fill);
        }        

        /// <summary>
        /// Here r is half the side length. For example, x=10 and r=3 give corners at 7.5 and 13.5
        /// after the half-unit shift.
        /// </summary>
        public void DrawSquare2D(float x, float y, float r, bool fill)
        {
            if (fill)
                GL.PolygonMode(MaterialFace.FrontAndBack, PolygonMode.Fill);
            else
                GL.PolygonMode(MaterialFace.FrontAndBack, PolygonMode.Line);

            GL.Begin(PrimitiveType.Polygon);
            GL.Vertex3(x - r+0.5, y-r+0.5, DRAW_GRIP_Z_OFFSET);
            GL.Vertex3(x - r + 0.5, y + r + 0.5, DRAW_GRIP_Z_OFFSET);
            GL.Vertex3(x + r + 0.5, y + r + 0.5, DRAW_GRIP_Z_OFFSET);
            GL.Vertex3(x + r + 0.5, y - r + 0.5, DRAW_GRIP_Z_OFFSET);
            
            GL.End();
            if (!fill)
                GL.PolygonMode(MaterialFace.FrontAndBack, PolygonMode.Fill);
        }
        
        /// <summary>
        /// Sets no polygon mode, so the circle is drawn filled or outlined depending on the mode
        /// already in effect.
        /// </summary>
        public void DrawWorldCircle(Vector3 p, float r)
        {
            GL.Begin(PrimitiveType.Polygon);
            for (int i = 0; i < 9; i++)
                GL.Vertex3(p.X + CircleData[i, 0] * r,
                    p.Y + CircleData[i, 1] * r, p.Z);
            GL.End();
        }

        /// <summary>
        /// Forces Fill mode and leaves it set that way.
        /// </summary>
        public void DrawWorldCircleFill(Vector3 p, float r)
        {
            GL.PolygonMode(MaterialFace.FrontAndBack, PolygonMode.Fill);
            GL.Begin(PrimitiveType.Polygon);
            for (int i = 0; i < 9; i++)
                GL.Vertex3(p.X + CircleData[i, 0] * r,
                    p.Y + CircleData[i, 1] * r, p.Z);
            GL.End();
        }

        /// <summary>
        /// Uses Color4, so the alpha channel affects the result only while blending is enabled, for
        /// example after SetBlendOn.
        /// </summary>
        public void DrawSmoothWorldCircleFill(Vector3 p, float r,Color color)
        {
            GL.Color4(color);
            GL.Begin(PrimitiveType.Polygon);
            for (int i = 0; i < 19; i++)
                GL.Vertex3(p.X + SmoothCircleData[i, 0] * r,
                    p.Y + SmoothCircleData[i, 1] * r, p.Z);
            GL.End();
        }

        /// <summary>
        /// glPolygonStipple reads a 32 by 32 bit mask, so stipple must hold 128 bytes.
        /// </summary>
        public void DrawSmoothWorldCircleFill(Vector3 p, float r, Color color, byte[] stipple)
        {
            GL.Color4(color);
            GL.Enable(EnableCap.PolygonStipple);
            GL.PolygonStipple(stipple);
            GL.Begin(PrimitiveType.Polygon);
            for (int i = 0; i < 19; i++)
                GL.Vertex3(p.X + SmoothCircleData[i, 0] * r,
                    p.Y + SmoothCircleData[i, 1] * r, p.Z);
            GL.End();
            GL.Disable(EnableCap.PolygonStipple);
            // Redraws the same 19 vertices as an outline. The offset of -1,-1 pulls the lines
            // toward the viewer so the fill at the same depth does not hide them.
            GL.PolygonMode(MaterialFace.FrontAndBack, PolygonMode.Line);
            GL.Enable(EnableCap.PolygonOffsetLine);
            GL.PolygonOffset(-1.0f, -1.0f);
            this.ResetLineStyle();
            GL.LineWidth(1.0f);
            // Color3 drops alpha, so the outline is opaque even when the fill is translucent.
            GL.Color3(color);
            GL.Begin(PrimitiveType.Polygon);
            for (int i = 0; i < 19; i++)
                GL.Vertex3(p.X + SmoothCircleData[i, 0] * r,
                    p.Y + SmoothCircleData[i, 1] * r, p.Z);
            GL.End();
            GL.Disable(EnableCap.PolygonOffsetLine);
            GL.PolygonMode(MaterialFace.FrontAndBack, PolygonMode.Fill);
        }

        /// <summary>
        /// Here angle is in degrees and r is the distance from p to each corner. At angle 0, dx=1
        /// and dy=0, giving an upward apex at (X, Y+r) and base corners at (X∓0.87r, Y−0.5r). At 90
        /// degrees, the apex moves to (X−r, Y).
        /// </summary>
        public void DrawWorldTriangleFill(Vector3 p, float r, Color color, byte[] stipple, float angle)
        {
            GL.Color4(color);
            GL.Enable(EnableCap.PolygonStipple);
            GL.PolygonStipple(stipple);
            var dx = (float)Math.Cos(angle*Math.PI / 180);
            var dy = (float)-Math.Sin(angle * Math.PI / 180);
            GL.Begin(PrimitiveType.Polygon);            
            GL.Vertex3(p.X + dy * r, p.Y + dx * r, p.Z);
            GL.Vertex3(p.X - r * (float)(0.87f * dx) - r * (float)(0.5f * dy), p.Y + r * (float)(0.87f * dy) - r * (float)(0.5f * dx), p.Z);
            GL.Vertex3(p.X + r * (float)(0.87f * dx) - r * (float)(0.5f * dy), p.Y - r * (float)(0.87f * dy) - r * (float)(0.5f * dx), p.Z);
            GL.End();
            GL.Disable(EnableCap.PolygonStipple);
            // Draws the same three corners again as an offset outline in opaque colour, then puts
            // the polygon mode back to Fill.
            GL.PolygonMode(MaterialFace.FrontAndBack, PolygonMode.Line);
            GL.Enable(EnableCap.PolygonOffsetLine);
            GL.PolygonOffset(-1.0f, -1.0f);
            this.ResetLineStyle();
            GL.LineWidth(1.0f);
            GL.Color3(color);
            GL.Begin(PrimitiveType.Polygon);
            GL.Vertex3(p.X + dy * r, p.Y + dx * r, p.Z);
            GL.Vertex3(p.X - r * (float)(0.87f * dx) - r * (float)(0.5f * dy), p.Y + r * (float)(0.87f * dy) - r * (float)(0.5f * dx), p.Z);
            GL.Vertex3(p.X + r * (float)(0.87f * dx) - r * (float)(0.5f * dy), p.Y - r * (float)(0.87f * dy) - r * (float)(0.5f * dx), p.Z);
            GL.End();
            GL.Disable(EnableCap.PolygonOffsetLine);
            GL.PolygonMode(MaterialFace.FrontAndBack, PolygonMode.Fill); 
        }



        /// <summary>
        /// Standard alpha blending: the result is source times alpha plus destination times one
        /// minus alpha.
        /// </summary>
        public void SetBlendOn()
        {
            GL.Enable(EnableCap.Blend);
            GL.BlendFunc(BlendingFactor.SrcAlpha, BlendingFactor.OneMinusSrcAlpha);
        }
        public void SetBlendOff() {
            GL.Disable(EnableCap.Blend);
        }

        /// <summary>
        /// Angles are in radians and each step is 10 degrees. For example, startAng=0 and
        /// endAng=π/2 give steps=9, then 10 arc vertices from 0 to 90 degrees, then the centre.
        /// </summary>
        public void DrawPie(T3DVector centre, double radius, double startAng, double endAng, Color color)
        {
            double inc = (2 * Math.PI / 360) * 10; //10 degrees increment
            // Convert.ToInt32 rounds to the nearest integer, with halves going to even. A 95
            // degree span becomes 10 steps, and Math.Min then repeats the end vertex.
            int steps = Convert.ToInt32((endAng - startAng) / inc);            
            GL.Color4(color);
            GL.PolygonMode(MaterialFace.FrontAndBack, PolygonMode.Fill);
            GL.Begin(PrimitiveType.Polygon);
            Vector3 c = WorldToVector3(centre);
            // Negative angles are moved into the 0 to 2π range, and an end angle below the start
            // is moved forward a full turn so the arc runs counter-clockwise.
            if (startAng < 0) startAng += Math.PI * 2;
            if (endAng < 0) endAng += Math.PI * 2;
            if (endAng < startAng) endAng += Math.PI * 2;
            double ang = startAng;
            
            for (int i = 0; i < steps + 1; i++)
            {
                GL.Vertex3(c.X + Math.Cos(ang) * radius, c.Y + Math.Sin(ang) * radius, c.Z);               
                ang += inc;
                // The clamp stops the last vertex from overshooting endAng when the span is not a
                // whole number of 10 degree steps.
                ang = Math.Min(endAng, ang);
            }
            // The centre vertex closes the polygon into a pie wedge.
            GL.Vertex3(c.X, c.Y, c.Z);
            GL.End();
        }

        public void DrawPie(T3DVector centre, double radius, double startAng, double endAng, Color color, byte[] stipple)
        {
            double inc = (2 * Math.PI / 360) * 10; //10 degrees increment
            int steps = Convert.ToInt32((endAng - startAng) / inc);
            GL.Color4(color);
            GL.Enable(EnableCap.PolygonStipple);
            GL.PolygonStipple(stipple);
            GL.PolygonMode(MaterialFace.FrontAndBack, PolygonMode.Fill);
            GL.Begin(PrimitiveType.Polygon);
            Vector3 c = WorldToVector3(centre);
            if (startAng < 0) startAng += Math.PI * 2;
            if (endAng < 0) endAng += Math.PI * 2;
            if (endAng < startAng) endAng += Math.PI * 2;
            double ang = startAng;

            for (int i = 0; i < steps + 1; i++)
            {
                GL.Vertex3(c.X + Math.Cos(ang) * radius, c.Y + Math.Sin(ang) * radius, c.Z);
                ang += inc;
                ang = Math.Min(endAng, ang);
            }
            GL.Vertex3(c.X, c.Y, c.Z);
            GL.End();
            GL.Disable(EnableCap.PolygonStipple);
            this.ResetLineStyle();
            GL.Enable(EnableCap.PolygonOffsetLine);
            GL.PolygonOffset(-1.0f, -1.0f);
            GL.LineWidth(1.0f);
            GL.Color3(color);
            // The outline is a LineStrip along the arc only. It does not draw the two radii back
            // to the centre.
            GL.Begin(PrimitiveType.LineStrip);
            ang = startAng;

            for (int i = 0; i < steps+1; i++)
            {
                GL.Vertex3(c.X + Math.Cos(ang) * radius, c.Y + Math.Sin(ang) * radius, c.Z);
                ang += inc;
                ang = Math.Min(endAng, ang);
            }
            GL.End();
            GL.Disable(EnableCap.PolygonOffsetLine);
        }

        /// <summary>
        /// Draws nothing when WorldToGLScreen returns false. Locked grips use GRIP_LOCKED_COLOR.
        /// </summary>
        public void DrawGripFilled(T3DVector p, bool locked)
        {
            Point p2;
            if (WorldToGLScreen(p.X, p.Y, p.Z, out p2))
            {
                var col = locked ? GetColor(GRIP_LOCKED_COLOR) : GetColor(GRIP_COLOR);
                GL.Color3(col);
                GL.MatrixMode(MatrixMode.Modelview);
                GL.PushMatrix();
                // Loads identity between push and pop so the display list is placed at the screen
                // point p2 alone, whatever model-view state is current. The previous matrix is
                // restored afterwards.
                GL.LoadIdentity();
                GL.Translate(p2.X, p2.Y, DRAW_GRIP_Z_OFFSET);
                GL.CallList(SOLID_GRIP_DISPLAY_LIST);
                GL.MatrixMode(MatrixMode.Modelview);
                GL.PopMatrix();
            }
        }
        
        /// <summary>
        /// The colour is set before the visibility test, so it stays current even when no grip is
        /// drawn.
        /// </summary>
        public void DrawGrip(T3DVector p, bool locked)
        {
            var col = locked ? GetColor(GRIP_LOCKED_COLOR) : GetColor(GRIP_COLOR);
            GL.Color3(col);
            Point p2;
            if (WorldToGLScreen(p.X, p.Y, p.Z, out p2))
            {
                // _GripOverlap counts grips drawn per screen pixel. The first grip at a pixel is
                // drawn hollow and adds the entry with a count of 1; every later grip at the same
                // pixel is drawn solid and increments the count.
                if (_GripOverlap.ContainsKey(p2))
                {
                    GL.MatrixMode(MatrixMode.Modelview);
                    GL.PushMatrix();
                    GL.LoadIdentity();
                    GL.Translate(p2.X, p2.Y, DRAW_GRIP_Z_OFFSET);
                    GL.CallList(SOLID_GRIP_DISPLAY_LIST);
                    GL.MatrixMode(MatrixMode.Modelview);
                    GL.PopMatrix();
                    _GripOverlap[p2]= _GripOverlap[p2] + 1;
                }
                else
                {
                    GL.MatrixMode(MatrixMode.Modelview);
                    GL.PushMatrix();
                    GL.LoadIdentity();
                    GL.Translate(p2.X, p2.Y, DRAW_GRIP_Z_OFFSET);
                    GL.CallList(HOLLOW_GRIP_DISPLAY_LIST);
                    GL.MatrixMode(MatrixMode.Modelview);
                    GL.PopMatrix();
                    _GripOverlap.Add(p2,1);
                }
            }
        }
    }
}
