/*
 * Renders a drill direction arrow in the OpenGL view as a line from its start point to its end
 * point, with a filled triangular head at the end. It also supports picking, grip selection,
 * stretch and drag previews, extents and snapping. Every member reads the geometry through _Arrow,
 * which casts the shared Entity, and converts world points with WorldToVector3 before drawing
 * through glControl. Draw sets up the colour and passes on to DrawArrow, which strokes the shaft
 * and then calls draw_arrow for the head.
 */
using QuateLio;
using Galmevo.EVLibrary;
using Galmevo.SPUground.Entities;
using Galmevo.WinForms;
using System;
using System.Drawing;
using Galmevo.SPUground.Classes;
using OpenTK.Graphics.OpenGL;
using AU=Calnoza.Utils;

namespace Galmevo.SPUground.ViewObjects
{
    public class DrillDirectionArrowViewObj : EVBaseViewObject, IViewObject
    {
        #region Init

        /// <summary>
        /// Returns null when Entity is not a DrillDirectionArrow, so the members below rely on the
        /// constructor having been given one.
        /// </summary>
        private DrillDirectionArrow _Arrow
        {
            get { return Entity as DrillDirectionArrow; }
        }

        public DrillDirectionArrowViewObj(DrillDirectionArrow circle, IDataView viewer)
        {
            Entity = circle;
            Viewer = viewer;
        }

        #endregion

        #region IViewObject methods

        public override void DrawForPicking()
        {
            // Frozen layers are left out of the pick buffer, so their arrows can't be selected;
            // only the shaft is emitted as pick geometry.
            if (!Layer.Frozen)
            {
                // The select name is registered before the vertices so that a hit on this line
                // maps back to this object.
                glControl.AddSelectName(this, null);

                GL.Begin(PrimitiveType.Lines);
                GL.Vertex3(glControl.WorldToVector3(_Arrow.StartCoords));
                GL.Vertex3(glControl.WorldToVector3(_Arrow.EndCoords));
                GL.End();
            }
        }

        public override void Draw(Calnoza.Utils.Set<ViewObjectMode> mode)
        {
            GL.Color3(glControl.GetColor(Layer.LayerColor));
            GL.LineWidth(1);

            DrawArrow();
        }

        public override void ShowSelection()
        {
            glControl.DrawGrip(_Arrow.StartCoords, Layer.Locked);
            glControl.DrawGrip(_Arrow.EndCoords, Layer.Locked);
        }

        public override void DrawStretchOutline(int gripIndex, T3DVector offset)
        {
            GL.Color3(glControl.GetColor(Layer.LayerColor));
            GL.LineWidth(1);
            T3DVector newStart = new T3DVector(_Arrow.StartCoords);
            // Grip 0 is the start point and grip 1 the end point; any other index leaves both ends
            // where they are.
            if (gripIndex == 0)
            {
                newStart.AddVector(offset);
            }
            T3DVector newEnd = new T3DVector(_Arrow.EndCoords);
            if (gripIndex == 1)
            {
                newEnd.AddVector(offset);
            }
            // Depth testing is off while the outline is drawn so surrounding geometry can't hide
            // it, and it is switched back on afterwards.
            GL.Disable(EnableCap.DepthTest);
            GL.Begin(PrimitiveType.Lines);
            GL.Vertex3(glControl.WorldToVector3(newStart));
            GL.Vertex3(glControl.WorldToVector3(newEnd));
            GL.End();
            GL.Enable(EnableCap.DepthTest);

            // No 3d arrow head in stretch mode, too many updates
        }

        public override void DrawDragOutline(T3DVector offset)
        {
            GL.Color3(glControl.GetColor(Layer.LayerColor));
            GL.LineWidth(1);
            T3DVector newStart = new T3DVector(_Arrow.StartCoords);
            newStart.AddVector(offset);
            T3DVector newEnd = new T3DVector(_Arrow.EndCoords);
            newEnd.AddVector(offset);
            GL.Disable(EnableCap.DepthTest);
            GL.Begin(PrimitiveType.Lines);
            GL.Vertex3(glControl.WorldToVector3(newStart));
            GL.Vertex3(glControl.WorldToVector3(newEnd));
            GL.End();
            GL.Enable(EnableCap.DepthTest);
        }

        public override void GetExtents(T3DRectPrism rect)
        {
            rect.Include(_Arrow.StartCoords);
            rect.Include(_Arrow.EndCoords);
        }

        /// <summary>
        /// Grips 0 and 1 snap to the matching end point. Otherwise both ends are projected to
        /// screen, the fraction t of the point nearest the mouse along that screen segment is
        /// found, and the same fraction is applied to the world segment. For example, a mouse over
        /// the middle of the drawn line gives t = 0.5 and the world midpoint. It always reports
        /// success.
        /// </summary>
        public override bool Join(int mouseX, int mouseY, int targetGrip, ref T3DVector coords)
        {
            Point start, end;
            if (targetGrip == 0)
            {
                coords.AssignData(_Arrow.StartCoords);
            }
            else if (targetGrip == 1)
            {
                coords.AssignData(_Arrow.EndCoords);
            }
            else
            {
                glControl.WorldToScreen(_Arrow.StartCoords.X, _Arrow.StartCoords.Y, _Arrow.StartCoords.Z, out start);
                glControl.WorldToScreen(_Arrow.EndCoords.X, _Arrow.EndCoords.Y, _Arrow.EndCoords.Z, out end);
                T3DVector p = new T3DVector(mouseX, mouseY, 0);
                double t;
                EVGeometricAlgor.FindClosestApproachSegment(p, new T3DVector(start.X, start.Y, 0), new T3DVector(end.X, end.Y, 0), coords, out t);
                // Replaces the screen-space result that FindClosestApproachSegment wrote into
                // coords with the matching world point.
                coords = _Arrow.StartCoords + t * (_Arrow.EndCoords - _Arrow.StartCoords);
            }
            return true;
        }

        public override bool CanJoin(int grip, EVBaseViewObject movingObject)
        {
            return true;
        }

        private void DrawArrow()
        {

            // Converts the head size from pixels to world units, so HeadSize 5 at 10 pixels per
            // metre gives 10 / 10 = 1.0.
            float ARROWHEAD_WIDTH = ((float)_Arrow.HeadSize * 2) / (float)glControl.PixelsPerMetre();

            // The shaft uses the arrow's own colour with the layer's line style and weight,
            // replacing the layer colour set in Draw.
            GL.Color3(glControl.GetColor(_Arrow.DrawingColor));
            glControl.SetLineStyle(Layer.LineStyle);
            GL.LineWidth((float)Layer.LineWeight);

            // Draw line
            GL.Begin(PrimitiveType.Lines);
            GL.Vertex3(glControl.WorldToVector3(_Arrow.StartCoords));
            GL.Vertex3(glControl.WorldToVector3(_Arrow.EndCoords));
            GL.End();
            glControl.ResetLineStyle();

            // Draw arrowhead
            draw_arrow(ARROWHEAD_WIDTH);
        }


        /// <summary>
        /// Builds a frame at the tip. line_vec is the unit shaft direction, and x_vec is the eye
        /// vector with its component along the shaft removed. y_vec is perpendicular to both, so
        /// the triangle spans the shaft and y_vec and faces the viewer as far as the shaft
        /// direction allows.
        /// </summary>
        private void draw_arrow(double bh)
        {
            // bh = base of head arrow-head
            T3DVector line_vec = _Arrow.EndCoords - _Arrow.StartCoords;
            line_vec.Normalize();

            T3DVector x_vec = new T3DVector(glControl.EyeVector);
            x_vec.Normalize();

            double d1 = T3DVector.DotProduct(line_vec, x_vec);
            T3DVector d1_line_vec = new T3DVector(line_vec);
            d1_line_vec.Scale(d1);
            x_vec.SubVector(d1_line_vec);
            x_vec.Normalize();

            T3DVector y_vec = x_vec.CrossProduct(line_vec);

            // 0.866 and 0.5 are cos 30° and sin 30°, so each side points back along the shaft at
            // 30° to one side, with length bh. With bh = 1 the two base corners lie 1.0 apart,
            // which makes the head an equilateral triangle.
            T3DVector side1 = new T3DVector(-0.866 * line_vec.X + 0.5 * y_vec.X, -0.866 * line_vec.Y + 0.5 * y_vec.Y, -0.866 * line_vec.Z + 0.5 * y_vec.Z);
            side1.Scale(bh);

            T3DVector side2 = new T3DVector(-0.866 * line_vec.X - 0.5 * y_vec.X, -0.866 * line_vec.Y - 0.5 * y_vec.Y, -0.866 * line_vec.Z - 0.5 * y_vec.Z);
            side2.Scale(bh);

            //draw head
            GL.PolygonMode(MaterialFace.FrontAndBack, PolygonMode.Fill);
            GL.Begin(PrimitiveType.Triangles);
            GL.Vertex3(glControl.WorldToVector3(side1.Add(_Arrow.EndCoords)));
            GL.Vertex3(glControl.WorldToVector3(side2.Add(_Arrow.EndCoords)));
            GL.Vertex3(glControl.WorldToVector3(_Arrow.EndCoords));
            GL.End();
        }

        /// <summary>
        /// Draws the head in 2D pixel units, stepping headSize pixels back from the end point and
        /// offset × headSize to either side. With direction (1, 0) and headSize 10 the corners are
        /// (end.X − 10, end.Y ± 5). A zero-length screen line returns early, and the finally block
        /// restores 3D mode and depth testing on every path.
        /// </summary>
        [Obsolete]
        private void Draw2DArrowHead()
        {

            // arrow head size in pixels
            float headSize = (float)_Arrow.HeadSize * 2;

            // offset on the perpendicular
            float offset = 0.5f;

            // switch to 2D mode so that OpenGL units are screen pixels
            glControl.Prepare2DGraphics();

            GL.Disable(EnableCap.DepthTest);

            Point start;
            Point end;

            try
            {

                glControl.WorldToGLScreen(_Arrow.StartCoords, out start);
                glControl.WorldToGLScreen(_Arrow.EndCoords, out end);

                // calculate the unit direction vector
                float dx = end.X - start.X;
                float dy = end.Y - start.Y;

                float length = (float)System.Math.Sqrt(dx * dx + dy * dy);
                if (length == 0)
                {
                    return;
                }

                dx = dx / length;
                dy = dy / length;

                // calculate the arrow head coordinates
                /*
                End ------------ ^
                \ | /          direction
                 \|/
                  V
                   Start
                */

                GL.PolygonMode(MaterialFace.FrontAndBack, PolygonMode.Fill);
                GL.Begin(PrimitiveType.Triangles);
                
                GL.Vertex2(end.X - headSize * ((dx + dy * offset)), end.Y + headSize * (dx * offset - dy));
                GL.Vertex2(end.X - headSize * ((dx - dy * offset)), end.Y - headSize * (dx * offset + dy));
                GL.Vertex2(end.X, end.Y);

                GL.End();

            }
            finally
            {
                glControl.End2DGraphics();

                GL.Enable(EnableCap.DepthTest);
            }
        }

        #endregion
    }
}
