/*
 * Draws a connection point of a blast as a small filled circle of fixed pixel size, optionally
 * labelled with its nominal firing time and its elevation. Blast is the entity's owner, and Draw
 * does nothing when there is no blast owner or the point is hidden. Drawing, stretch previews and
 * drag previews all go through DrawConnPt, which converts the world position to screen pixels in
 * 2D mode.
 */
using Galmevo.CommonDesign;
using Galmevo.EVLibrary;
using Galmevo.SPUground.Entities;
using Galmevo.WinForms;
using OpenTK.Graphics.OpenGL;
using System;
using System.Linq;
using System.Windows.Forms;
using System.Drawing;
using Galmevo.SPUground.Classes;

namespace Galmevo.SPUground.ViewObjects
{
    public class SPConnPointViewObj : EVBaseViewObject, IViewObject
    {
        /// <summary>
        /// Radius in screen pixels, because DrawConnPt draws after switching to 2D mode.
        /// </summary>
        private const int HOLE_RADIUS = 3;

        /// <summary>
        /// Null when the point has no owner or when its owner is not an SPUGBlast.
        /// </summary>
        private SPUGBlast Blast
        {
            get
            {
                if (Entity.Owner == null)
                {
                    return null;
                }
                return Entity.Owner as SPUGBlast;
            }
        }

        /// <summary>
        /// Hard cast, which throws InvalidCastException if Entity is not an SPConnectionPoint.
        /// </summary>
        private SPConnectionPoint _ConnPt
        {
            get
            {
                return (SPConnectionPoint)Entity;
            }
        }

        /// <summary>
        /// constructor
        /// </summary>
        /// <param name="entity"></param>
        /// <param name="viewer"></param>
        public SPConnPointViewObj(SPConnectionPoint entity, IDataView viewer)
        {
            Entity = entity;
            Viewer = viewer;
        }

        /// <summary>
        /// draw point for picking
        /// </summary>
        public override void DrawForPicking()
        {
            // Points on frozen layers are not added to the pick buffer, so they can't be selected.
            if (!_ConnPt.Layer.Frozen)
            {
                glControl.AddSelectName(this, null);

                GL.Begin(PrimitiveType.Points);
                GL.Vertex3(glControl.WorldToVector3(_ConnPt.Coords));
                GL.End();
            }
        }

        /// <summary>
        /// draw circle
        /// </summary>
        public override void Draw(Calnoza.Utils.Set<ViewObjectMode> mode)
        {
            if (Blast == null)
            {
                return;
            }

            if (!_ConnPt.IsVisible())
            {
                return;
            }

            GL.Color3(glControl.GetColor(_ConnPt.Layer.LayerColor));
            GL.LineWidth(1);

            // ensure line smoothing is off
            GL.Disable(EnableCap.LineSmooth);
            
            DrawConnPt(_ConnPt.Coords);

            // Labels are skipped in static display mode even when the layer shows labels.
            if (_ConnPt.Layer.ShowLabels && !mode.Contains(ViewObjectMode.StaticDisplay))
            {
                TextBlock holeId = TextBlock.CreateLeftBlock();

                Color frontColour = glControl.GetColor(_ConnPt.Layer.LayerColor);

                if (Blast.HoleVisibilityMgr.IsVisible(SPHoleVisibilityType.SurfaceNominal))
                {
  
                    // Times at or above MAX_FIRING_TIME print as " - ". Other times print with no
                    // decimals, so 125.6 shows as 126.
                    if (_ConnPt.NominalTime < BaseNode.MAX_FIRING_TIME)
                    {
                        holeId.Add(_ConnPt.NominalTime.ToString("F0"), Color.Red, glControl.BackColor);
                    }
                    else
                    {
                        holeId.Add(" - ", Color.Red, glControl.BackColor);
                    }
                }

                TextBlock depth = TextBlock.CreateRightBlock();

                if (Blast.HoleVisibilityMgr.IsVisible(SPHoleVisibilityType.Elevation))
                {
                    depth.Add(_ConnPt.Coords.Z.DecimalFormatStr("COORD"), frontColour, glControl.BackColor);
                }

                Point point;
                glControl.WorldToGLScreen(_ConnPt.Coords.X, _ConnPt.Coords.Y, _ConnPt.Coords.Z, out point);

                // X scale
                SizeF size = glControl.MeasureString("A").Size;
                
                // Offsets are measured in half the width or height of the letter A, so a glyph 8
                // pixels wide with TextXOffset 3 gives 8 × 3 / 2 = 12 pixels.
                int xOffset = Convert.ToInt32(size.Width * Convert.ToSingle(Blast.HoleVisibilityMgr.TextXOffset) / 2);

                // Y scale
                int yOffset = Convert.ToInt32(size.Height * Convert.ToSingle(Blast.HoleVisibilityMgr.TextYOffset) / 2);
                
                // The time label goes at +xOffset and the elevation at −xOffset, which places them
                // on opposite sides of the point with the same vertical offset and angle.
                holeId.Draw(glControl, point, xOffset, yOffset, Blast.HoleVisibilityMgr.TextAngle);
                depth.Draw(glControl, point, -xOffset, yOffset, Blast.HoleVisibilityMgr.TextAngle);
            }
        }

        /// <summary>
        /// Draw selected grips for picking
        /// </summary>
        public override void ShowSelection()
        {
            glControl.DrawGrip(_ConnPt.Coords, Entity.Layer.Locked);
        }

        /// <summary>
        /// Draw circle with grip being dragged moving
        /// </summary>
        /// <param name="gripIndex"></param>
        /// <param name="offset"></param>
        public override void DrawStretchOutline(int gripIndex, T3DVector offset)
        {
            GL.Color3(glControl.GetColor(_ConnPt.Layer.LayerColor));
            GL.LineWidth(1);
            // A connection point has a single grip, so stretching draws the same shifted circle as
            // dragging.
            DrawConnPt(T3DVector.Add(_ConnPt.Coords, offset));
        }

        /// <summary>
        /// Draw circle being dragged
        /// </summary>
        /// <param name="offset"></param>
        public override void DrawDragOutline(T3DVector offset)
        {
            GL.Color3(glControl.GetColor(_ConnPt.Layer.LayerColor));
            GL.LineWidth(1);
            DrawConnPt(T3DVector.Add(_ConnPt.Coords, offset));
        }

        /// <summary>
        /// Update graphical extents with objects centre
        /// </summary>
        /// <param name="rect"></param>
        public override void GetExtents(T3DRectPrism rect)
        {
            rect.Include(_ConnPt.Coords);
        }

        #region Draw Methods

        /// <summary>
        /// Draws circle at specified location
        /// </summary>
        /// <param name="p"></param>
        private void DrawConnPt(T3DVector p)
        {
            // switch to 2D mode so that OpenGL units are pixels
            glControl.Prepare2DGraphics();

            Point loc;
            // The circle is drawn only if the point maps to the screen, but End2DGraphics runs
            // either way so that 2D mode is always left.
            if (glControl.WorldToGLScreen(p.X, p.Y, p.Z, out loc))
            {
                glControl.DrawCircle2D(loc.X, loc.Y, HOLE_RADIUS, true);
            }

            glControl.End2DGraphics();
        }

        #endregion

    }
}
