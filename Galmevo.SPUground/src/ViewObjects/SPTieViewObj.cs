/*
 * Draws a tie between two nodes as screen-space OpenGL lines, with arrow-like down checks,
 * mid-line chevrons and an optional label, and also handles picking, the selection grip, extents
 * and printing. Each screen method first projects both nodes through WorldToScreen, using collar
 * positions when collars are visible and toe positions when only the design track is visible;
 * otherwise it draws nothing. An optional coordinate delegate, when given, replaces the nodes' own
 * coordinates everywhere. DrawTie stores the screen offset, direction and perpendicular in fields,
 * and the bent paths of DrawForPicking and ShowSelection read those fields, so they use the values
 * from the most recent DrawTie call.
 */
using System;
using System.Drawing;
using Galmevo.EVLibrary;
using Galmevo.SPUground.Entities;
using Calnoza.Utils;
using OpenTK.Graphics.OpenGL;
using OpenTK;
using Galmevo.SPUground.Classes;


namespace Galmevo.SPUground.ViewObjects
{
    //
    // View object representing a 2-point tie.
    //
    public class SPTieViewObj : EVBaseViewObject, IViewObject
    {
        /// <summary>
        /// Views the base Entity as an SPTie; the constructors set Entity from an SPTie argument.
        /// </summary>
        private SPTie _Tie 
        {
            get
            {
                return (SPTie)Entity;
            }
        }

        /// <summary>
        /// A bent tie is drawn as this many straight pieces along its curve.
        /// </summary>
        private const int BEND_SEGMENTS = 6;
        private const float MAX_HEAD_SIZE = 15.0f;
        /// <summary>
        /// Length of each down check head, in screen units, measured along the tie direction.
        /// </summary>
        private const float FIXED_HEAD_SIZE = 10.0f;

        /// <summary>
        /// Screen-space values written by DrawTie: dx/dy run from node1 to node2, dirx/diry are
        /// that offset as a unit vector, and perpx/perpy are the offset rotated a quarter turn
        /// without normalising.
        /// </summary>
        private float dx;
        private float dy;
        private float dirx;
        private float diry;
        private float perpx;
        private float perpy;
        private float dist;
        /// <summary>
        /// Used as the line width only when the tie has no layer.
        /// </summary>
        private float _LineWeight = 1.0f;
        /// <summary>
        /// When null, node coordinates are used directly; otherwise it supplies the position for a
        /// node and a collar/toe flag, and a null result marks the node as unplaceable.
        /// </summary>
        readonly Galmevo.SPUground.Tools.CoordsTransformDelegate _CoordsTransformDelegate;
       /// <summary>
       /// Null when the entity has no owner or the owner does not implement IHoleVisibilityOwner.
       /// </summary>
       private IHoleVisibilityOwner Blast
        {
            get
            {
                if (Entity.Owner == null)
                {
                    return null;
                }

                return Entity.Owner as IHoleVisibilityOwner;
            }
        }
        public SPTieViewObj(SPTie entity, IDataView viewer, Galmevo.SPUground.Tools.CoordsTransformDelegate coordsTransformDelegate = null)
        {
            Entity = entity;
            Viewer = viewer;
            _CoordsTransformDelegate = coordsTransformDelegate;
        }

        /// <summary>
        /// This overload leaves the coordinate delegate null, so positions come from the nodes
        /// themselves.
        /// </summary>
        public SPTieViewObj(SPTie entity, IDataView viewer, float lineWeight)
        {
            Entity = entity;
            Viewer = viewer;
            _LineWeight = lineWeight;
        }

        public override void DrawForPicking()
        {
            if (!_Tie.Node1.IsVisible() || !_Tie.Node2.IsVisible())
            {
                return;
            }

            Point pt1, pt2;
            bool bPtsOk;

            if (_Tie.Layer == null || !_Tie.Layer.Frozen)
            {
                int segments = BEND_SEGMENTS;
                pt2 = Point.Empty;

                // Collar positions take precedence when both collar and design track are visible.
                if (Blast.HoleVisibilityMgr.IsVisible(SPHoleVisibilityType.HoleCollar))
                {
                    bPtsOk = (WorldToScreen(_Tie.Node1, true, out pt1) &&
                                WorldToScreen(_Tie.Node2, true, out pt2));

                }
                else if (Blast.HoleVisibilityMgr.IsVisible(SPHoleVisibilityType.HoleDesignTrack))
                {
                    bPtsOk = WorldToScreen(_Tie.Node1, false, out pt1) &&
                                WorldToScreen(_Tie.Node2, false, out pt2);
                }
                else
                {
                    return;
                }


                if (bPtsOk)
                {
                    // Registers this view object as the name for the primitives that follow,
                    // before the line is emitted.
                    glControl.AddSelectName(this, null);
                    GL.Begin(PrimitiveType.LineStrip);
                    // Picking draws without Prepare2DGraphics, so each screen point goes back
                    // through GLScreenToClipPlane. The bent path emits only the interior points i
                    // = 1..5 of 6 and uses the dx, dy, perpx and perpy fields from the last
                    // DrawTie.
                    if (_Tie.Bent != SPTie.BendType.None)
                    {
                        for (int i = 1; i < segments; i++)
                        {
                            float prop = i * 1.0f / segments;
                            float disp = _Tie.GetBendDisp(prop);
                            glControl.GLScreenToClipPlane(pt1.X + Convert.ToInt32(prop * dx + disp * perpx),
                                                          pt1.Y + Convert.ToInt32(prop * dy + disp * perpy),
                                                          out Vector3 _tmpVec);
                            GL.Vertex3(_tmpVec);
                        }
                    }
                    else //we need the extra vertices to get a wide line to appear correctly
                    {
                        // These locals shadow the fields. The pick line covers only the middle
                        // three fifths: for pt1 (0,0) and pt2 (100,50), the step is (20,10),
                        // giving vertices (20,10) and (80,40).
                        float dx = pt2.X - pt1.X;
                        float dy = pt2.Y - pt1.Y;
                        dx /= 5;
                        dy /= 5;
                        glControl.GLScreenToClipPlane(pt1.X + (int)(dx), pt1.Y + (int)(dy), out Vector3 _tmpVec);
                        GL.Vertex3(_tmpVec);
                        glControl.GLScreenToClipPlane(pt2.X - (int)(dx), pt2.Y - (int)dy, out _tmpVec);
                        GL.Vertex3(_tmpVec);
                    }
                    GL.End();
                }
            }
        }

        /// <summary>
        /// Projects both nodes the same way as picking, but ignores the frozen state of the layer.
        /// </summary>
        public override void Draw(Set<ViewObjectMode> mode)
        {
            if (!_Tie.Node1.IsVisible() || !_Tie.Node2.IsVisible())
            {
                return;
            }

            Point pt1, pt2 = Point.Empty;
            bool bPtsOk;

            if (Blast.HoleVisibilityMgr.IsVisible(SPHoleVisibilityType.HoleCollar))
            {
                bPtsOk = (WorldToScreen(_Tie.Node1, true, out pt1) &&
                            WorldToScreen(_Tie.Node2, true, out pt2));

            }
            else if (Blast.HoleVisibilityMgr.IsVisible(SPHoleVisibilityType.HoleDesignTrack))
            {
                bPtsOk = WorldToScreen(_Tie.Node1, false, out pt1) &&
                            WorldToScreen(_Tie.Node2, false, out pt2);
            }
            else
            {
                return;
            }

            if (bPtsOk)
            {
                DrawTie(mode, pt1, pt2);
            }
        }

        /// <summary>
        /// Renders in 2D screen space. Coincident endpoints (dist 0) draw nothing, and power tubes
        /// get a plain straight line in the device colour or black.
        /// </summary>
        public void DrawTie(Set<ViewObjectMode> mode, Point node1, Point node2)
        {
            glControl.SetLineStyle(Galmevo.EVLibrary.BaseLayer.LayerLineStyle.Solid);
            dx = node2.X - node1.X;
            dy = node2.Y - node1.Y;
            // The direction is zeroed at dist 0 to avoid dividing by zero, even though the drawing
            // below is then skipped.
            dist = (float)Math.Sqrt(Convert.ToDouble(dx * dx) + Convert.ToDouble(dy * dy));

            if (dist != 0)
            {
                dirx = dx / dist;
                diry = dy / dist;
            }
            else
            {
                dirx = 0;
                diry = 0;
            }

            // The perpendicular keeps the tie's length, so a bend displacement acts as a fraction
            // of the screen length. For example, with dx 100 and dy 0, a displacement of 0.1
            // shifts a point 10 units in y.
            perpx = -dy;
            perpy = dx;

            int segments = BEND_SEGMENTS;

            if (dist != 0)
            {
                if (_Tie.TieType == Galmevo.CommonDesign.BaseTie.InholeTieType.PowerTube)
                {
                    Color c = Galmevo.CommonDesign.BlastContext.Context.SPDefaultValues.UseColorTies ?
                                        _Tie.Selector.DeviceColor : Color.Black;
                    GL.Color3(glControl.GetColor(c));
                    glControl.Prepare2DGraphics();
                    GL.Begin(PrimitiveType.LineStrip);
                    GL.Vertex2(node1.X, node1.Y);
                    GL.Vertex2(node2.X, node2.Y);
                    GL.End();

                    glControl.End2DGraphics();
                    return;
                }

                int downColors, markColors;
                string label;
                SPTie._LabelStyle labelStyle;
                bool boxedFirstOnly;
                SPTie._LineStyle lineStyle;
                bool flipDirection;

                // The selector and program delay decide how many down checks and mark checks to
                // draw, the label text and its style, the line style, and whether the marks are
                // flipped.
                SPTie.GetTieDisplayProperties(_Tie.Selector, _Tie.ProgramDelay, out downColors, out markColors, out label,
                                                out labelStyle, out boxedFirstOnly, out lineStyle, out flipDirection);

                float lineHeadSize = FIXED_HEAD_SIZE;
                glControl.Prepare2DGraphics();
                Color clr = Galmevo.CommonDesign.BlastContext.Context.SPDefaultValues.UseColorTies ?
                        _Tie.Selector.DeviceColor : Color.Black;
                GL.Color3(glControl.GetColor(clr));

                // After the loop this is where the main line stops: 1 minus the total head length
                // over dist. With dist 100 and two heads it is 0.8; with no heads it stays 1.0 and
                // the line reaches node2.
                float proportion = 1.0f;

                // Calculate the points for the downchecks at the destination end
                for (int i = 0; i < downColors; i++)
                {
                    // Head i runs from i to i+1 head lengths back from node2; pt1 is the tip
                    // nearer node2 and pt2 lies on the base.
                    PointF pt1 = new PointF(node2.X - lineHeadSize * i * dirx, node2.Y - lineHeadSize * i * diry);
                    PointF pt2 = new PointF(node2.X - lineHeadSize * (i + 1) * dirx, node2.Y - lineHeadSize * (i + 1) * diry);

                    proportion = 1.0f - (lineHeadSize * (i + 1) / dist);

                    if (_Tie.Bent != SPTie.BendType.None)
                    {
                        // On a bent tie both ends of the head are moved onto the curve at their
                        // own fractions along the tie.
                        float disp = _Tie.GetBendDisp(1.0f - (lineHeadSize * i / dist));
                        pt1.X += Convert.ToInt32(disp * perpx);
                        pt1.Y += Convert.ToInt32(disp * perpy);

                        disp = _Tie.GetBendDisp(proportion);
                        pt2.X += Convert.ToInt32(disp * perpx);
                        pt2.Y += Convert.ToInt32(disp * perpy);
                    }

                    // Draw the downcheck
                    PointF diff = new PointF(pt2.X - pt1.X, pt2.Y - pt1.Y);
                    // Half the head vector turned sideways, so the triangle's base is as wide as
                    // the head is long.
                    PointF perpVec = new PointF(diff.Y / 2, -diff.X / 2);

                    // The flag chooses filled triangles over outlined ones and is applied to every
                    // head in the loop.
                    if (boxedFirstOnly)
                    {
                        GL.PolygonMode(MaterialFace.FrontAndBack, PolygonMode.Fill);
                        GL.Begin(PrimitiveType.Polygon);
                        GL.Vertex2(pt1.X, pt1.Y);
                        GL.Vertex2(pt2.X + perpVec.X, pt2.Y + perpVec.Y);
                        GL.Vertex2(pt2.X - perpVec.X, pt2.Y - perpVec.Y);
                        GL.End();
                    }
                    else
                    {
                        GL.Begin(PrimitiveType.LineStrip);
                        GL.Vertex2(pt1.X, pt1.Y);
                        GL.Vertex2(pt2.X + perpVec.X, pt2.Y + perpVec.Y);
                        GL.Vertex2(pt2.X - perpVec.X, pt2.Y - perpVec.Y);
                        GL.Vertex2(pt1.X, pt1.Y);
                        GL.End();
                    }
                }

                if (lineStyle == SPTie._LineStyle.Wire)
                {
                    glControl.SetLineStyle(Galmevo.EVLibrary.BaseLayer.LayerLineStyle.HiddenDashed);
                }
                else
                {
                    glControl.SetLineStyle(Galmevo.EVLibrary.BaseLayer.LayerLineStyle.Solid);
                }

                // A layer's weight overrides the constructor's line weight.
                float width = _Tie.Layer == null ? _LineWeight : _Tie.Layer.LineWeight;
                GL.LineWidth(width);
                GL.Begin(PrimitiveType.LineStrip);
                GL.Vertex2(node1.X, node1.Y);

                if (_Tie.Bent != SPTie.BendType.None)
                {
                    for (int i = 1; i <= segments; i++)
                    {
                        // Points run from proportion/6 up to proportion, so the bent line also
                        // ends at the base of the last head.
                        float prop = i * proportion / segments;
                        float disp = _Tie.GetBendDisp(prop);
                        GL.Vertex2(node1.X + prop * dx + disp * perpx, node1.Y + prop * dy + disp * perpy);
                    }
                }
                else
                {
                    GL.Vertex2(node1.X + proportion * dx, node1.Y + proportion * dy);
                }
                GL.End();

                glControl.SetLineStyle(Galmevo.EVLibrary.BaseLayer.LayerLineStyle.Solid);

                // Calculate the points for the mark checks around the midpoint
                PointF first = new PointF(
                        (node1.X + node2.X) / 2f - markColors * lineHeadSize * dirx / 4,
                        (node1.Y + node2.Y) / 2f - markColors * lineHeadSize * diry / 4);

                for (int i = 0; i < markColors; i++)
                {
                    PointF j = new PointF(first.X + i * lineHeadSize * dirx / 2,
                        first.Y + i * lineHeadSize * diry / 2);

                    if (_Tie.Bent != SPTie.BendType.None)
                    {
                        // Every mark uses the curve's midpoint displacement, so the marks shift
                        // together rather than following the curve.
                        float disp = _Tie.GetBendDisp(0.5f);
                        j.X += Convert.ToInt32(disp * perpx);
                        j.Y += Convert.ToInt32(disp * perpy);
                    }

                    // This is a half-head step along the tie, and (subdiry, -subdirx) is the same
                    // step turned sideways.
                    float subdirx = lineHeadSize * dirx / 2;
                    float subdiry = lineHeadSize * diry / 2;
                    GL.Begin(PrimitiveType.LineStrip);

                    if (flipDirection)
                    {
                        // Flipped marks are a single slash through j. For direction (1,0) it runs
                        // from j+(5,5) to j-(5,5).
                        GL.Vertex2(j.X + subdirx - subdiry, j.Y + subdirx + subdiry);
                        GL.Vertex2(j.X - subdirx + subdiry, j.Y - subdirx - subdiry);
                    }
                    else
                    {
                        // The normal mark is a chevron with its tip at j pointing along the tie.
                        // For direction (1,0) it is j-(5,5), j, j-(5,-5).
                        GL.Vertex2(j.X - subdirx + subdiry, j.Y - subdirx - subdiry);
                        GL.Vertex2(j.X, j.Y);
                        GL.Vertex2(j.X - subdirx - subdiry, j.Y + subdirx - subdiry);
                    }
                    GL.End();
                }

                glControl.End2DGraphics();
                // Restores the default width so the layer weight does not carry into later
                // drawing.
                GL.LineWidth(1.0f);

                // Draw the label, if any
                if (label != "")
                {
                    // The label sits four fifths of the way to node2; for example, nodes (0,0) and
                    // (100,0) give (80,0).
                    PointF labelPos = new PointF(0.2f * node1.X + 0.8f * node2.X,
                                                    0.2f * node1.Y + 0.8f * node2.Y);

                    if (_Tie.Bent != SPTie.BendType.None)
                    {
                        float disp = _Tie.GetBendDisp(0.8f);
                        labelPos.X += Convert.ToInt32(disp * perpx);
                        labelPos.Y += Convert.ToInt32(disp * perpy);
                    }

                    // Boxed and plain styles pass black then white and differ only in the first
                    // flag; the Solid style swaps the two colours.
                    if (labelStyle == SPTie._LabelStyle.Boxed)
                    {
                        glControl.DrawString(label, labelPos, Color.Black, Color.White, 7.0f, true, true);
                    }
                    else if (labelStyle == SPTie._LabelStyle.Solid)
                    {
                        glControl.DrawString(label, labelPos, Color.White, Color.Black, 7.0f, false, true);
                    }
                    else
                    {
                        glControl.DrawString(label, labelPos, Color.Black, Color.White, 7.0f, false, true);
                    }
                }
            }
        }

        /// <summary>
        /// Places one grip at the middle of the tie on screen, using the same
        /// collar-then-design-track choice as Draw.
        /// </summary>
        public override void ShowSelection()
        {
            Point centrePoint = Point.Empty;

            if (Blast.HoleVisibilityMgr.IsVisible(SPHoleVisibilityType.HoleCollar))
            {
                //Draw on collar
                Point pt1, pt2;
                if (WorldToScreen(_Tie.Node1, true, out pt1) &&
                    WorldToScreen(_Tie.Node2, true, out pt2))
                {
                    centrePoint = new Point((pt1.X + pt2.X) / 2, (pt1.Y + pt2.Y) / 2);
                }
            }
            else if (Blast.HoleVisibilityMgr.IsVisible(SPHoleVisibilityType.HoleDesignTrack))
            {
                //Draw on toe
                Point pt1, pt2;
                if (WorldToScreen(_Tie.Node1, false, out pt1) &&
                    WorldToScreen(_Tie.Node2, false, out pt2))
                {
                    centrePoint = new Point((pt1.X + pt2.X) / 2, (pt1.Y + pt2.Y) / 2);
                }
            }
            else
            {
                return;
            }

            // Point.Empty marks a failed projection, so the grip is drawn only when both nodes
            // were placed.
            if (centrePoint != Point.Empty)
            {
                if (_Tie.Bent != SPTie.BendType.None)
                {
                    // Uses the perpendicular fields from the last DrawTie so that the grip sits on
                    // the drawn curve.
                    float disp = _Tie.GetBendDisp(0.5f);
                    centrePoint.X += Convert.ToInt32(disp * perpx);
                    centrePoint.Y += Convert.ToInt32(disp * perpy);
                }
                glControl.DrawGrip(centrePoint, true);    //draw a modify grip
            }
        }

        public override void DrawStretchOutline(int gripIndex, T3DVector offset)
        {
            // not applicable
        }

        public override void DrawDragOutline(T3DVector offset)
        {
            // not applicable
        }

        /// <summary>
        /// Extents always use collar positions, never toes. With a delegate, any node it cannot
        /// place is left out.
        /// </summary>
        public override void GetExtents(T3DRectPrism rect)
        {
            if (_CoordsTransformDelegate == null)
            {
                rect.Include(_Tie.Node1.Coords);
                rect.Include(_Tie.Node2.Coords);
            }
            else
            {
                T3DVector result = _CoordsTransformDelegate(_Tie.Node1, true);
                if (result != null)
                {
                    rect.Include(result);
                }

                result = _CoordsTransformDelegate(_Tie.Node2, true);
                if (result != null)
                {
                    rect.Include(result);
                }
            }

        }

        /// <summary>
        /// Without a delegate, a toe is used only for SPUGHole nodes, and any other node falls back
        /// to its Coords. With a delegate, the collar flag is passed through, and a null position
        /// yields Point.Empty and false.
        /// </summary>
        private bool WorldToScreen(Galmevo.CommonDesign.BaseNode node, bool isCollar, out Point pt)
        {
            if (_CoordsTransformDelegate == null)
            {
                if (!isCollar)
                {//use toe
                    if (node is SPUGHole hole)
                    {
                        return glControl.WorldToGLScreen(hole.ToePt, out pt);
                    }
                }

                return glControl.WorldToGLScreen(node.Coords, out pt);
            }

            var worldVec = _CoordsTransformDelegate(node, isCollar);
            if (worldVec == null)
            {
                pt = Point.Empty;
                return false;
            }

            return glControl.WorldToGLScreen(worldVec, out pt);
        }

        /// <summary>
        /// Converts the collar positions into the print rectangle and hands drawing to the tie
        /// itself at scale 1.0. If the delegate cannot place either node, nothing is printed.
        /// </summary>
        internal void PrintRender(Graphics gr, Rectangle rect, IScalePrintViewport viewport, float screenPrint)
        {
            if (_CoordsTransformDelegate == null)
            {
                _Tie.PrintRender(gr, viewport, viewport.WorldToRect(_Tie.Node1.Coords, rect), viewport.WorldToRect(_Tie.Node2.Coords, rect), 1.0F);
            }
            else
            {
                var coord1 = _CoordsTransformDelegate(_Tie.Node1, true);
                var coord2 = _CoordsTransformDelegate(_Tie.Node2, true);
                if (coord1 != null && coord2 != null)
                {
                    _Tie.PrintRender(gr, viewport, viewport.WorldToRect(coord1, rect), viewport.WorldToRect(coord2, rect), 1.0F);
                }
            }
        }
    }
}
