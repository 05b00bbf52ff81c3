/*
 * Draws one drill hole in an OpenGL view and registers it for picking. A set of visibility flags,
 * fixed when the object is built, picks the parts to show: the collar circle, the line from collar
 * to toe, red segments for each charge along the hole, and text labels. Draw reads the hole
 * through SPHole and reads label offsets and angle from the owning blast when there is one.
 * DrawForPicking skips holes on frozen layers, so they cannot be selected.
 */
using Galmevo.EVLibrary;
using Galmevo.SPUground.Classes;
using Galmevo.SPUground.Entities;
using OpenTK.Graphics.OpenGL;
using System;
using System.Drawing;
using System.Windows.Forms;
using QuateLio;
using Galmevo.CommonDesign;
using Calnoza.Utils;

namespace Galmevo.SPUground.ViewObjects
{
    /// <summary>
    /// A viewer for displaying holes in the view
    /// </summary>
    public class SPSimpleHoleViewObj : EVBaseViewObject, IViewObject
    {
        /// <summary>
        /// Radius in screen pixels, because it is applied to points from WorldToGLScreen. For a
        /// collar at (100, 50) the pick rectangle is (97, 47, 6, 6).
        /// </summary>
        private const int HOLE_RADIUS = 3;
        /// <summary>
        /// Assigned only in the constructors. Each drawing step tests its own flag with HasFlag, so
        /// any mix of parts can be turned on together.
        /// </summary>
        private readonly SPHoleVisibilityType _VisibilityOptions;

        /// <summary>
        /// Both drawing methods read the hole through this cast, so they need Entity to be an
        /// SPUGHole. The cast yields null for any other entity.
        /// </summary>
        private SPUGHole SPHole
        {
            get
            {
                return Entity as SPUGHole;
            }
        }

        /// <summary>
        /// Uses the default flag set, while the other constructor takes the caller's flags.
        /// </summary>
        public SPSimpleHoleViewObj(SPUGHole entity, IDataView viewer)
        {
            Entity = entity;
            Viewer = viewer;
            _VisibilityOptions = DefaultVisibilityOptions();
        }

        public SPSimpleHoleViewObj(BaseHole entity, IDataView viewer, SPHoleVisibilityType visibilityOptions)
        {
            Entity = (BaseEntity)entity;
            Viewer = viewer;
            _VisibilityOptions = visibilityOptions;
        }

        private SPHoleVisibilityType DefaultVisibilityOptions()
        {
            return SPHoleVisibilityType.HoleType4;
        }

        /// <summary>
        /// Null when the hole has no blast as owner. Draw then places labels with zero offsets and
        /// zero angle.
        /// </summary>
        private SPUGBlast Blast
        {
            get { return Entity.Owner as SPUGBlast; }
        }

        public override void DrawForPicking()
        {
            Point pt = Point.Empty;
            if (!SPHole.Layer.Frozen)
            {
                // Registers this object before the primitives below are drawn, so a pick on them
                // maps back to it.
                glControl.AddSelectName(this, null);
                // Only the design track flag adds the collar-to-toe line here. Draw also shows
                // that line for other flags.
                if (_VisibilityOptions.HasFlag(SPHoleVisibilityType.HoleDesignTrack))
                {
                    GL.Begin(PrimitiveType.LineStrip);
                    GL.Vertex3(glControl.WorldToVector3(SPHole.Coords));
                    GL.Vertex3(glControl.WorldToVector3(SPHole.ToePt));
                    GL.End();
                }
                if (_VisibilityOptions.HasFlag(SPHoleVisibilityType.HoleCollar))
                {
                    // Nothing is added when the collar does not map to a screen point.
                    if (glControl.WorldToGLScreen(SPHole.Coords, out pt))
                    {
                        Rectangle rct = new Rectangle(pt.X - HOLE_RADIUS, pt.Y - HOLE_RADIUS, 2 * HOLE_RADIUS, 2 * HOLE_RADIUS);
                        glControl.DrawSelectionRectangle(rct);
                    }
                }
            }
        }

        public override void Draw(Set<ViewObjectMode> mode)
        {
            Point pt = Point.Empty;

            // Layer colour, width 1 and no stipple are set first, so collar and track do not pick
            // up line state set earlier.
            GL.Color3(glControl.GetColor(SPHole.Layer.LayerColor));
            GL.LineWidth(1.0f);
            GL.Disable(EnableCap.LineStipple);
            if (_VisibilityOptions.HasFlag(SPHoleVisibilityType.HoleCollar))
            {
                DrawHole(SPHole.Coords);
            }
            // The track is also drawn when charges are requested but the hole has none, so such a
            // hole still shows its path.
            if ((_VisibilityOptions.HasFlag(SPHoleVisibilityType.HoleDesignTrack)) ||
                (_VisibilityOptions.HasFlag(SPHoleVisibilityType.Charges) && (SPHole.Charges.Length == 0)) ||
                (_VisibilityOptions.HasFlag(SPHoleVisibilityType.DippedTrack))
                )
            {
                // draw the line
                glControl.SetLineStyle(BaseLayer.LayerLineStyle.Dashed);
                GL.Begin(PrimitiveType.LineStrip);
                GL.Vertex3(glControl.WorldToVector3(SPHole.Coords));
                GL.Vertex3(glControl.WorldToVector3(SPHole.ToePt));
                GL.End();
                // Restores solid lines so later drawing is not dashed.
                glControl.SetLineStyle(BaseLayer.LayerLineStyle.Solid);
            }

            if (SPHole.Charges.Length > 0)
            {
                if (_VisibilityOptions.HasFlag(SPHoleVisibilityType.Charges))
                {
                    GL.Color3(glControl.GetColor(Color.Red));
                    GL.Disable(EnableCap.LineStipple);
                    GL.LineWidth(2.0f);
                    // Each charge is its own strip, sampled every 0.5 depth units through
                    // GetPointDownHole, so it follows the hole's path. A charge from 1.0 to 2.0
                    // gives samples at 1.0 and 1.5, then the end point.
                    for (int i = 0; i < SPHole.Charges.Length; i++)
                    {
                        GL.Begin(PrimitiveType.LineStrip);
                        double d;
                        for (d = SPHole.Charges[i].StartDepth; d < SPHole.Charges[i].EndDepth; d += 0.5)
                        {
                            GL.Vertex3(glControl.WorldToVector3(SPHole.GetPointDownHole(d, true)));
                        }
                        // The loop stops before EndDepth, so the end point is added here unless
                        // the last sample is within 0.1 of it. In the 2.0 to 3.2 example, the last
                        // sample is 3.0, which is 0.2 away, so a vertex at 3.2 is added.
                        if (Math.Abs((d - 0.5) - SPHole.Charges[i].EndDepth) > 0.1)
                        {
                            GL.Vertex3(glControl.WorldToVector3(SPHole.GetPointDownHole(SPHole.Charges[i].EndDepth, true)));
                        }
                        GL.End();
                    }
                    // Resets the width raised to 2 for charges.
                    GL.LineWidth(1.0f);
                }
            }

            // draw text
            if (SPHole.Layer.ShowLabels)
            {
                TextBlock leftTextBlock = null;
                Color textColor = glControl.GetColor(Color.Black);
                TextBlock rightTextBlock = null;
                // Full left and right blocks take precedence over the simple ID label.
                if (_VisibilityOptions.HasFlag(SPHoleVisibilityType.HoleLabels))
                {
                    leftTextBlock = SPHole.GetLeftTextBlock(textColor, glControl.BackColor);
                    rightTextBlock = SPHole.GetRightTextBlock(textColor, glControl.BackColor);
                }
                else if (_VisibilityOptions.HasFlag(SPHoleVisibilityType.SimpleLabel))
                {
                    rightTextBlock = TextBlock.CreateRightBlock();
                    rightTextBlock.Add(SPHole.HoleID, textColor, glControl.BackColor);
                }

                // Depth is only appended to an existing right block, so with neither label flag
                // set no depth text appears.
                if (_VisibilityOptions.HasFlag(SPHoleVisibilityType.Depth) && rightTextBlock != null)
                {
                    rightTextBlock.Add(UnitsMgr.DisplayStrWithUnits(SPHole.Length, UnitType.Length, "F1"), textColor, glControl.BackColor);
                }
                if (glControl.WorldToGLScreen(SPHole.Coords.X, SPHole.Coords.Y, SPHole.Coords.Z, out pt))
                {
                    if (Blast != null)
                    {
                        // Offsets scale with the size of one character. With a width of 8 and
                        // TextXOffset of 3, xoffset is 8 * 3 / 2 = 12. The left block moves +12
                        // and the right block moves -12, so the two blocks shift in opposite
                        // directions.
                        RectangleF rct = glControl.MeasureString("A");
                        int xoffset = Convert.ToInt32(rct.Width * Convert.ToSingle(Blast.HoleVisibilityMgr.TextXOffset) / 2.0);
                        int yoffset = Convert.ToInt32(rct.Height * Convert.ToSingle(Blast.HoleVisibilityMgr.TextYOffset) / 2.0);
                        if (leftTextBlock != null)
                        {
                            leftTextBlock.Draw(glControl, pt, xoffset, yoffset, Blast.HoleVisibilityMgr.TextAngle);
                        }
                        if (rightTextBlock != null)
                        {
                            rightTextBlock.Draw(glControl, pt, -xoffset, yoffset, Blast.HoleVisibilityMgr.TextAngle);
                        }
                    }
                    else
                    {
                        if (leftTextBlock != null)
                        {
                            leftTextBlock.Draw(glControl, pt, 0, 0, 0.0);
                        }
                        if (rightTextBlock != null)
                        {
                            rightTextBlock.Draw(glControl, pt, 0, 0, 0.0);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Projects the collar to screen space and draws a fixed-pixel circle there. End2DGraphics
        /// runs even when the point is off screen, so it always pairs with Prepare2DGraphics.
        /// </summary>
        private void DrawHole(T3DVector p)
        {
            glControl.Prepare2DGraphics();
            Point pt = Point.Empty;
            if (glControl.WorldToGLScreen(p.X, p.Y, p.Z, out pt))
            {
                glControl.DrawCircle2D(pt.X, pt.Y, HOLE_RADIUS, false);
            }
            glControl.End2DGraphics();
        }
    }
}
