/*
 * Renders one blast hole of an SPUGBlast in an OpenGL view, handles its grips for interactive
 * editing, and supplies static routines that draw hole, hole-type and explosive legends either on
 * screen or onto a System.Drawing Graphics for PDF output. Draw and DrawForPicking both project
 * the collar and toe to the screen and store the resulting unit direction and its perpendicular in
 * shared fields. The uncharged-collar arrow, the stretch outline and the selection square then
 * reuse those fields. Draw also stores the uncharged-collar screen point that ShowSelection and
 * DrawSelection read, so those methods show the position from the most recent Draw. Grips are
 * numbered 0 for the collar, 1 for the toe and 2 for the uncharged collar, and CheckGrips,
 * DrawStretchOutline, Join and CanJoin all follow that numbering. Each legend routine advances a
 * ref offset by the space it used, so the caller can place the next legend after it.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Collections.Generic;
using OpenTK.Graphics.OpenGL;
using Calnoza.Utils;
using Calnoza.WinForms;
using Galmevo.EVLibrary;
using Galmevo.EVLibrary.TextPrinter.Graphics;
using Galmevo.CommonDesign;
using Galmevo.SPUground.Entities;
using Galmevo.SPUground.Classes;
using Galmevo.SPUground.Properties;
using DevExpress.XtraPrinting;
using Galmevo.RMLibrary;
using Galmevo.WinForms;
using TextAlignment = Galmevo.EVLibrary.TextPrinter.Graphics.TextAlignment;
using Boolean = System.Boolean;

namespace Galmevo.SPUground.ViewObjects
{
    /// <summary>
    /// Reads its hole through Entity and its blast through Entity.Owner. Draw and DrawForPicking
    /// return early when the owner is not an SPUGBlast or the hole is not visible.
    /// </summary>
    public class SPUGHoleViewObj : EVBaseViewObject, IViewObject
    {
        /// <summary>
        /// Width passed to GL.LineWidth for the hole. Draw sets it on entry and resets the width to
        /// 1 on exit.
        /// </summary>
        private const float LINE_THICKNESS = 4.0F;

        /// <summary>
        /// Pixel radius of the 2D collar circle. DrawSelection uses the same value, so the pick
        /// square (2*HOLE_RADIUS wide) matches the drawn circle.
        /// </summary>
        private const int HOLE_RADIUS = 3;
        /// <summary>
        /// Size in pixels of the uncharged-collar arrow. The static legend routines also use it as
        /// a horizontal offset: multiplied by docScale when printing, taken as pixels on screen.
        /// </summary>
        private const float ARROW_SIZE = 10.0f;
        /// <summary>
        /// Screen-space collar-to-toe delta, its length, the unit direction and the perpendicular.
        /// Draw and DrawForPicking recompute them, and the arrow and selection code read whatever
        /// the last such call left.
        /// </summary>
        private float dx;
        private float dy;
        private float dirx;
        private float diry;
        private float perpx;
        private float perpy;

        private float dist;

        /// <summary>
        /// Screen position of the uncharged collar. Only Draw sets it; ShowSelection, DrawSelection
        /// and the marker drawing in DrawHole read it.
        /// </summary>
        private Point _UnchargedMarker;

        /// <summary>
        /// Null when Entity is not an SPUGHole.
        /// </summary>
        private SPUGHole _Hole
        {
            get { return Entity as SPUGHole; }
        }

        /// <summary>
        /// The owning blast. It is null when the owner is not an SPUGBlast, and then Draw and
        /// DrawForPicking draw nothing.
        /// </summary>
        private SPUGBlast Blast
        {
            get { return Entity.Owner as SPUGBlast; }
        }

        /// <summary>
        /// Unit offsets used as polygon vertices. DrawStretchOutline reads all 19 rows and
        /// multiplies them by the uncharged-collar radius in pixels to outline that radius around
        /// the marker.
        /// </summary>
        private readonly float[,] SmoothCircleData = new[,]
        {
            { 0.0000f, 1.0000f},
            { 0.3247f, 0.9458f},
            { 0.6142f, 0.7891f},
            { 0.8372f, 0.5469f},
            { 0.9694f, 0.2455f},
            { 0.9966f, -0.0826f},
            { 0.9158f, -0.4017f},
            { 0.7357f, -0.6773f},
            { 0.4759f, -0.8795f},
            { 0.1646f, -0.9864f},
            { -0.1646f, -0.9864f},
            { -0.4759f, -0.8795f},
            { -0.7357f, -0.6773f},
            { -0.9158f, -0.4017f},
            { -0.9966f, -0.0826f},
            { -0.9694f, 0.2455f},
            { -0.8372f, 0.5469f},
            { -0.6142f, 0.7891f},
            { -0.3247f, 0.9458f},
        };

        public SPUGHoleViewObj(SPUGHole entity, IDataView viewer)
        {
            Entity = entity;
            Viewer = viewer;
        }

        /// <summary>
        /// Draws pick targets only. It refreshes the direction fields from the current projection
        /// before DrawSelection uses them, but it does not refresh _UnchargedMarker, which keeps
        /// the position from the last Draw.
        /// </summary>
        public override void DrawForPicking()
        {
            if (Blast == null || !_Hole.IsVisible())
                return;

            //
            // Calculate sin, cos for arrow to toe
            //
            Point topPt = new Point(), bottomPt = new Point();
            glControl.WorldToGLScreen(_Hole.Coords, out topPt);
            glControl.WorldToGLScreen(_Hole.ToePt, out bottomPt);

            dx = bottomPt.X - topPt.X;
            dy = bottomPt.Y - topPt.Y;

            // Example: collar at (100,50) and toe at (103,54) give dx=3, dy=4, dist=5, direction
            // (0.6,0.8) and perpendicular (-0.8,0.6).
            dist = (float) Math.Sqrt((Convert.ToDouble(dx*dx) + Convert.ToDouble(dy*dy)));

            // When the collar and toe project to the same pixel, the direction is set to zero
            // instead of dividing by zero. The perpendicular is then zero too, so every arrow
            // vertex lands on the marker point.
            if (dist != 0)
            {
                dirx = dx/dist;
                diry = dy/dist;
            }
            else
            {
                dirx = 0;
                diry = 0;
            }

            // Rotating the direction by 90 degrees gives the side the arrow triangles open
            // towards.
            perpx = -diry;
            perpy = dirx;

            DrawSelection(_Hole.Coords, _Hole.ToePt);
        }

        /// <summary>
        /// Computes the uncharged marker and the direction fields first, because DrawHole and
        /// ShowSelection read them. It then draws the hole only when the hole has no ring or its
        /// ring is visible.
        /// </summary>
        public override void Draw(Set<ViewObjectMode> mode)
        {
            if (Blast == null || !_Hole.IsVisible())
                return;

            GL.LineWidth(LINE_THICKNESS);

            T3DVector collarPt = _Hole.Coords;
            T3DVector toePt = _Hole.ToePt;
            T3DVector _unchargedCollarPt;


            // When there is no uncharged collar, depth 0 is passed. The point is still projected,
            // but it is only drawn or gripped where UnchargedCollar.HasValue is checked.
            _unchargedCollarPt = _Hole.GetPointDownHole(_Hole.UnchargedCollar.GetValueOrDefault(), false);
            glControl.WorldToGLScreen(_unchargedCollarPt, out _UnchargedMarker);


            Point topPt = new Point(), bottomPt = new Point();
            // Same projection and direction maths as DrawForPicking, so the fields are current for
            // this draw whether or not a picking pass ran.
            glControl.WorldToGLScreen(_Hole.Coords, out topPt);
            glControl.WorldToGLScreen(_Hole.ToePt, out bottomPt);

            dx = bottomPt.X - topPt.X;
            dy = bottomPt.Y - topPt.Y;

            dist = (float)Math.Sqrt((Convert.ToDouble(dx * dx) + Convert.ToDouble(dy * dy)));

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

            perpx = -diry;
            perpy = dirx;

            // A hole without a ring is always drawn; a hole with a ring follows the ring's Visible
            // flag.
            if (_Hole.Ring != null ? _Hole.Ring.Visible : true)
            {
                DrawHole(collarPt, toePt, mode);
            }

            // Restores the default width after the LINE_THICKNESS set above.
            GL.LineWidth(1);
        }

        // Check each gripIndex for gripping
        public override int CheckGrips(int mouseX, int mouseY)
        {
            float sx, sy;
            //
            // Check the uncharged collar grip if it exists and the 2D view is not looking down the hole
            //
            if (!glControl.IsVectorAlignedWithView(_Hole.Coords - _Hole.ToePt))
            {
                if (_Hole.UnchargedCollar.HasValue)
                {
                    glControl.WorldToScreen(Entity.GetGrip(2), out sx, out sy);
                    if ((Math.Abs(sx - mouseX) <= 4) && (Math.Abs(sy - mouseY) <= 4))
                        return 2;
                }
            }

            //
            // Check the collar and toe grips
            //
            for (int i = 0; i < 2; i++)
            {
                // The collar (0) is tested before the toe (1), so the collar wins when both are
                // within tolerance.
                glControl.WorldToScreen(Entity.GetGrip(i), out sx, out sy);
                if ((Math.Abs(sx - mouseX) <= 4) && (Math.Abs(sy - mouseY) <= 4))
                    return i;
            }

            return -1;
        }

        /// <summary>
        /// Draws grips at the collar and toe in locked style when the layer is locked. The
        /// uncharged-collar grip is drawn at the screen point stored by Draw and is never shown as
        /// locked.
        /// </summary>
        public override void ShowSelection()
        {
            glControl.DrawGrip(_Hole.Coords, Layer.Locked);

            glControl.DrawGrip(_Hole.ToePt, Layer.Locked);

            if (_Hole.UnchargedCollar.HasValue)
                glControl.DrawGrip(_UnchargedMarker, false);
        }

        /// <summary>
        /// Previews a grip drag. Grips 0 and 1 draw a thin line with the dragged end shifted by
        /// offset, with depth testing off so geometry does not hide the line. Grip 2 shows where
        /// the uncharged collar would land.
        /// </summary>
        public override void DrawStretchOutline(int gripIndex, T3DVector offset)
        {
            switch (gripIndex)
            {
                case 0:
                    GL.Color3(glControl.GetColor(Layer.LayerColor));
                    GL.LineWidth(1);
                    GL.Disable(EnableCap.DepthTest);
                    GL.Begin(PrimitiveType.Lines);
                    GL.Vertex3(glControl.WorldToVector3(_Hole.Coords + offset));
                    GL.Vertex3(glControl.WorldToVector3(_Hole.ToePt));
                    GL.End();
                    GL.Enable(EnableCap.DepthTest);
                    break;
                case 1:
                    GL.Color3(glControl.GetColor(Layer.LayerColor));
                    GL.LineWidth(1);
                    GL.Disable(EnableCap.DepthTest);
                    GL.Begin(PrimitiveType.Lines);
                    GL.Vertex3(glControl.WorldToVector3(_Hole.Coords));
                    GL.Vertex3(glControl.WorldToVector3(_Hole.ToePt + offset));
                    GL.End();
                    GL.Enable(EnableCap.DepthTest);
                    break;
                case 2:
                    T3DVector pt, startPt, origin;
                    double depth;
                    Point screenPt = new Point();

                    // Unit vector from collar to toe. Projecting the dragged point onto it turns a
                    // free 3D offset into a depth along the hole.
                    startPt = _Hole.ToePt - _Hole.Coords;
                    startPt.Normalize();

                    pt = _Hole.GetPointDownHole(_Hole.UnchargedCollar.GetValueOrDefault(), false);
                    // Position of the dragged marker relative to the collar.
                    origin = pt + offset - _Hole.Coords;
                    // Example: on a hole of length 10, a projection of 12.5 is clamped to 10 and a
                    // projection of -2 is clamped to 0, so the preview never leaves the hole.
                    depth = startPt.DotProduct(origin);
                    if (depth < 0)
                        depth = 0;
                    if (depth > _Hole.Length)
                        depth = _Hole.Length;

                    // The marker is redrawn at the clamped depth, not at the raw dragged position.
                    pt = _Hole.GetPointDownHole(depth, false);
                    glControl.WorldToGLScreen(pt, out screenPt);
                    GL.Color3(Color.DarkGray);
                    glControl.Prepare2DGraphics();
                    // The radius outline is drawn only for a positive UnchargedCollarRadius. Its
                    // pixel size is the radius in metres times PixelsPerMetre.
                    if (Blast.UserSettings.UnchargedCollarRadius > 0)
                    {
                        GL.PolygonMode(MaterialFace.FrontAndBack, PolygonMode.Line);
                        GL.Begin(PrimitiveType.Polygon);
                        double scale = glControl.PixelsPerMetre() * Blast.UserSettings.UnchargedCollarRadius;
                        for (int i = 0; i < 19; i++)
                            GL.Vertex2(screenPt.X + SmoothCircleData[i, 0] * scale,
                                       screenPt.Y + SmoothCircleData[i, 1] * scale);
                        GL.End();
                    }
                    // Filled triangle with the same geometry as the uncharged marker in DrawHole.
                    // It uses the direction fields from the last Draw.
                    GL.PolygonMode(MaterialFace.FrontAndBack, PolygonMode.Fill);
                    GL.Begin(PrimitiveType.Polygon);
                    GL.Vertex2(screenPt.X, screenPt.Y);
                    GL.Vertex2(screenPt.X + ARROW_SIZE * (dirx / 2 + perpx),
                                screenPt.Y + ARROW_SIZE * (diry / 2 + perpy));
                    GL.Vertex2(screenPt.X + ARROW_SIZE * (-dirx / 2 + perpx),
                                screenPt.Y + ARROW_SIZE * (-diry / 2 + perpy));
                    GL.End();

                    // The label shows the clamped depth and sits to the left of the marker. It is
                    // shifted left by 10 pixels plus the width of the text and a trailing space,
                    // and down by half the text height plus 2.
                    String text = UIEditControlsMgr.DecimalFormatStr("HOLE_LENGTH", depth, QuateLio.UnitType.Length);
                    RectangleF rect = glControl.MeasureString(text + " ");
                    screenPt.X -= 10 + (Int32)rect.Width;
                    screenPt.Y += ((Int32)rect.Height) / 2 + 2;
                    glControl.DrawString(text, screenPt, glControl.GetColor(Color.Black));
                    glControl.End2DGraphics();
                    break;
            }
        }

        /// <summary>
        /// Preview of moving the whole hole: both ends are shifted by the same offset, with depth
        /// testing off while drawing.
        /// </summary>
        public override void DrawDragOutline(T3DVector offset)
        {
            GL.Color3(glControl.GetColor(Layer.LayerColor));
            GL.LineWidth(1);
            GL.Disable(EnableCap.DepthTest);
            GL.Begin(PrimitiveType.Lines);
            GL.Vertex3(glControl.WorldToVector3(_Hole.Coords + offset));
            GL.Vertex3(glControl.WorldToVector3(_Hole.ToePt + offset));
            GL.End();
            GL.Enable(EnableCap.DepthTest);
        }

        /// <summary>
        /// Only the collar and toe are added to the extents; labels, markers and target circles are
        /// not.
        /// </summary>
        public override void GetExtents(T3DRectPrism rect)
        {
            rect.Include(_Hole.Coords);
            rect.Include(_Hole.ToePt);
        }

        /// <summary>
        /// Snaps a joining point onto this hole's collar (grip 0) or toe (grip 1) by copying those
        /// coordinates into coords. Any other grip, including the uncharged collar, returns false
        /// and leaves coords unchanged. The mouse position is not used.
        /// </summary>
        public override bool Join(int mouseX, int mouseY, int targetGrip, ref T3DVector coords)
        {
            if (targetGrip == 0)    // Snap onto my collar grip
            {
                coords.AssignData(_Hole.Coords);
                return true;
            }
            else if (targetGrip == 1)  // Snap onto my toe grip
            {
                coords.AssignData(_Hole.ToePt);
                return true;
            }
            return false;
        }

        //
        // Check that the target object (movingObject) can join to this object
        //
        public override bool CanJoin(Int32 grip, EVBaseViewObject movingObject)
        {
            // A hole joining to itself is allowed whatever the grip.
            if (this == movingObject)
                return true;

            // Grips 0 and 1 accept joins and grip 2 refuses. Any other index falls through to
            // true.
            switch (grip)
            {
                case 0:
                    return true;
                case 1:
                    return true;
                case 2:
                    return false;
            }
            return true;
        }

        /// <summary>
        /// Draws the collar-to-toe line in black with the blast-hole line style, then restores the
        /// normal style. When charges exist and are visible, it draws one coloured cone for each
        /// loading deck between the deck's start and end depths.
        /// </summary>
        private void DrawHoleTrack(T3DVector collarPt, T3DVector toePt, Color explColor, Color selColor, bool useActualTrack)
        {
            Color holeColor = glControl.GetColor(Color.Black);
            GL.Color3(holeColor);
            glControl.SetLineStyle(BaseLayer.LayerLineStyle.BlastHole);

            GL.LineWidth(LINE_THICKNESS);
            GL.Begin(PrimitiveType.LineStrip);
            GL.Vertex3(glControl.WorldToVector3(collarPt));
            GL.Vertex3(glControl.WorldToVector3(toePt));
            GL.End();
            glControl.SetLineStyle(BaseLayer.LayerLineStyle.Normal);

            // Cones need both at least one charge and the Charges display option; the track line
            // above is drawn either way.
            if (_Hole.Charges.Length > 0 && Blast.HoleVisibilityMgr.IsVisible(SPHoleVisibilityType.Charges))
            {
                //
                // Disable dashed lines for tracks, move track to back of the Z buffer
                //
                GL.Disable(EnableCap.LineStipple);
                GL.DepthRange(0.0, 0.9);
                foreach (var deck in _Hole.Loading.Decks)
                {
                    // The cone radius is a fixed pixel size converted to world units, so it looks
                    // the same at any zoom. At 20 pixels per metre, 2.4 pixels gives 0.12, and a
                    // sub-selected deck's 3.6 pixels gives 0.18.
                    Double size = Blast.IsSubSelected(_Hole, deck.DeckInx) ? 3.6D / glControl.PixelsPerMetre() : 2.4D / glControl.PixelsPerMetre();
                    holeColor = Galmevo.CommonDesign.Classes.LoadingColourLookup.GetDeckColor(deck);
                    // Decks whose lookup colour is fully transparent get no cone.
                    if (holeColor.A != 0)
                    {
                        GL.Color3(glControl.GetColor(holeColor));
                        Galmevo.EVLibrary.OpenGLHelperClass.CreateCone(_Hole.GetPointDownHole(deck.DeckStart, useActualTrack) - glControl.Origin, _Hole.GetPointDownHole(deck.DeckEnd, useActualTrack) - glControl.Origin, size, size, 6, 0, 2 * Math.PI);
                    }
                }

                // Restores the full depth range so later drawing is unaffected.
                GL.DepthRange(0.0, 1.0);
            }
        }

        #region PDF printing methods
        /// <summary>
        /// Prints the hole-label legend onto a Graphics. The reference point is placed past the
        /// widest left-block label, both blocks render from that point, and a small circle is drawn
        /// there.
        /// </summary>
        public static void PrintHoleLegend(Graphics gr, RectangleF rect, SPUGBlast blast, Int32 fontSize, ref Int32 legendTop)
        {
            Color foreColor = Color.Blue;
            // Size of one millimetre in Display units. Print offsets here are written as
            // millimetres times this value.
            float docScale = GraphicsUnitConverter.Convert(1, GraphicsUnit.Millimeter, GraphicsUnit.Display);

            TextBlock lb, rb;
            GetHoleLegend(blast, foreColor, Color.White, out lb, out rb);

            using (IdentityViewport view = new IdentityViewport())
            {
                view.TextPrintFont = new Font(view.TextPrintFont.FontFamily, fontSize, FontStyle.Regular);
                // Width of the widest left label, or 30 when the left block is empty.
                float lw = lb.Items.Select(x => gr.MeasureString(x.Text, view.TextPrintFont).Width).DefaultIfEmpty(30).Max();
                Point pt = new Point((int)(rect.Left + lw + 5 * docScale), (int)(rect.Top + legendTop));

                lb.PrintRender(gr, view, pt, 0, 0, 0);
                rb.PrintRender(gr, view, pt, 0, 0, 0);

                SizeF size = gr.MeasureString("X", view.TextPrintFont);
                // Advances the caller's running top by one line per item of the longer block, plus
                // one spare line.
                legendTop += (int)((Math.Max(lb.Items.Count, rb.Items.Count) + 1) * size.Height);
                float w = 1.5F * docScale;
                gr.DrawEllipse(Pens.Black, new RectangleF(pt.X, pt.Y, w, w));
            }
        }

        /// <summary>
        /// Prints one row per hole type, from 0 up to CDDefinitions.MAX_HOLE_TYPES: a filled and
        /// outlined circle of size BSIZE, followed by the type name. When collar colour coding is
        /// off, nothing is printed and legendTop is unchanged.
        /// </summary>
        public static void PrintHoleColorLegend(Graphics gr, RectangleF rect, SPUGBlast blast, Int32 fontSize, ref Int32 legendTop)
        {
            if (!SPUGUserSettings.User_ColourCodeCollars)
                return;

            float docScale = GraphicsUnitConverter.Convert(1, GraphicsUnit.Millimeter, GraphicsUnit.Display);
            float OFFSET = 2 * docScale;
            float VSPACE = 4 * docScale;
            float BSIZE = 2 * docScale;
            float w, y;
            SizeF size;

            // Rows start ARROW_SIZE millimetres in and are VSPACE millimetres apart. Each name is
            // shifted up so that its centre lines up with the centre of the swatch.
            w = ARROW_SIZE * docScale;
            y = legendTop;
            using (IdentityViewport view = new IdentityViewport())
            {
                view.TextPrintFont = new Font(view.TextPrintFont.FontFamily, fontSize, FontStyle.Regular);
                size = gr.MeasureString("X", view.TextPrintFont);
                for (int hType = 0; hType < CDDefinitions.MAX_HOLE_TYPES; hType++)
                {
                    using (Brush brush = new SolidBrush(SPUGHole.COLLAR_COLOURS[hType]))
                        gr.FillEllipse(brush, new RectangleF(w - OFFSET, y, BSIZE, BSIZE));
                    gr.DrawEllipse(Pens.Black, new RectangleF(w - OFFSET, y, BSIZE, BSIZE));
                    gr.DrawString(blast.HoleTypeNames[hType], view.TextPrintFont, Brushes.Black, new PointF(w + OFFSET, y - size.Height / 2 + BSIZE / 2), new StringFormat());
                    y += VSPACE;
                }

                // Sets legendTop rather than adding to it: the y after the last row plus one text
                // line.
                legendTop = (int)(y + (float)size.Height);
            }
        }

        /// <summary>
        /// Prints a square colour swatch and the abbreviation for each explosive type in the blast,
        /// skipping air, stemming and primers. The layout is the same as PrintHoleColorLegend, and
        /// rows follow the order GetExplosiveTypes returns.
        /// </summary>
        public static void PrintExplColorLegend(Graphics gr, RectangleF rect, SPUGBlast blast, Int32 fontSize, ref Int32 legendTop)
        {
            float docScale = GraphicsUnitConverter.Convert(1, GraphicsUnit.Millimeter, GraphicsUnit.Display);
            float OFFSET = 2f * docScale;
            float VSPACE = 4f * docScale;
            float BSIZE = 2 * docScale;

            float w = ARROW_SIZE * docScale;
            float y = legendTop;
            using (IdentityViewport view = new IdentityViewport())
            {
                view.TextPrintFont = new Font(view.TextPrintFont.FontFamily, fontSize, FontStyle.Regular);

                SizeF size = gr.MeasureString("X", view.TextPrintFont);
                foreach (ExplResource res in blast.GetExplosiveTypes())
                {
                    if (res.IsAir() || res.Stemming || res.Primer)
                        continue;

                    Color col;
                    Boolean inList;
                    col = Galmevo.CommonDesign.Classes.LoadingColourLookup.GetExplosiveColor(res, out inList);
                    using (Brush brush = new SolidBrush(col))
                        gr.FillRectangle(brush, new RectangleF(w - OFFSET, y, BSIZE, BSIZE));
                    gr.DrawRectangle(Pens.Black, w - OFFSET, y, BSIZE, BSIZE);
                    gr.DrawString(res.Abbrev, view.TextPrintFont, Brushes.Black, new PointF(w + OFFSET, y - size.Height / 2 + BSIZE / 2), new StringFormat());
                    y += VSPACE;
                }
                // As in PrintHoleColorLegend, the running top is set to the position after the
                // last row plus one line.
                legendTop = (int)(y + (float)size.Height);
            }
        }
        #endregion

        #region Refactored legend and print routines
        /// <summary>
        /// On-screen version of the hole-type legend. It reserves 50 pixels, starts at x 75 and y
        /// equal to Height minus the new legendBottom, and lowers Y by VSPACE for each row.
        /// Example: starting from legendBottom 0 with three rows, the first row is at Height-50 and
        /// legendBottom ends at 50+45 = 95.
        /// </summary>
        public static void DrawHoleColorLegend(SPUGBlast blast, EVOpenGLControl glControl, ref int legendBottom)
        {
            if (!SPUGUserSettings.User_ColourCodeCollars)
                return;

            float OFFSET = 3.0F;
            float VSPACE = 15;

            legendBottom += 50;
            PointF pt = new PointF(75, glControl.Height - legendBottom);
            // With ShowActiveHoleTypes on, hole types that no hole in the blast uses are left out
            // and take no space.
            Boolean isActiveHoleTypes = blast.HoleVisibilityMgr.IsVisible(SPHoleVisibilityType.ShowActiveHoleTypes);
            Int32 fontSize = AppUtils.UserData.asInteger("HoleInfoFontSizeLeft", 8);

            // The print font is saved, set to the user's HoleInfoFontSizeLeft size (default 8),
            // and restored after drawing.
            glControl.SaveTextPrintFont();
            glControl.PrintFontSize = fontSize;

            glControl.Prepare2DGraphics();
            Int32 legendItems = 0;
            for (Int32 hType = 0; hType < CDDefinitions.MAX_HOLE_TYPES; hType++)
            {
                
                if (isActiveHoleTypes)
                {
                    if (!blast.Holes().Any(x => (x.HoleType == hType)))
                        continue;
                }

                // A filled circle of radius 3 in the type colour, with a black outline half a
                // pixel larger. The name sits ARROW_SIZE pixels to the right and 8 below the
                // centre.
                GL.Color3(glControl.GetColor(SPUGHole.COLLAR_COLOURS[hType]));
                glControl.DrawCircle2D(pt.X, pt.Y, OFFSET, true);
                GL.Color3(glControl.GetColor(Color.Black));
                glControl.DrawCircle2D(pt.X, pt.Y, OFFSET + 0.5f, false);
                glControl.DrawString(blast.HoleTypeNames[hType], Point.Truncate(new PointF(pt.X + ARROW_SIZE, pt.Y + 8)), glControl.GetColor(Color.Black));
                pt.Y += -VSPACE;
                legendItems++;
            }

            glControl.End2DGraphics();
            glControl.RestoreTextPrintFont();

            // Adds only the rows actually drawn, on top of the 50 reserved earlier.
            legendBottom += (int)(legendItems * VSPACE);
        }

        /// <summary>
        /// Same layout as DrawHoleColorLegend, but with a square for each explosive type (skipping
        /// air, stemming and primers). This legend is drawn whether or not collar colour coding is
        /// on.
        /// </summary>
        public static void DrawExplColorLegend(SPUGBlast blast, EVOpenGLControl glControl, ref int legendBottom)
        {
            float OFFSET = 3.0F;
            float VSPACE = 15;

            legendBottom += 50;
            PointF pt = new PointF(75, glControl.Height - legendBottom);
            Int32 fontSize = AppUtils.UserData.asInteger("HoleInfoFontSizeLeft", 8);
            glControl.SaveTextPrintFont();
            glControl.PrintFontSize = fontSize;

            glControl.Prepare2DGraphics();
            Int32 legendItems = 0;
            foreach (ExplResource res in blast.GetExplosiveTypes())
            {
                if (res.IsAir() || res.Stemming || res.Primer)
                    continue;

                Color col;
                Boolean inList;
                col = Galmevo.CommonDesign.Classes.LoadingColourLookup.GetExplosiveColor(res, out inList);
                GL.Color3(glControl.GetColor(col));
                glControl.DrawSquare2D(pt.X, pt.Y, OFFSET, true);
                GL.Color3(glControl.GetColor(Color.Black));
                glControl.DrawSquare2D(pt.X, pt.Y, OFFSET + 0.5f, false);
                glControl.DrawString(res.Abbrev, Point.Truncate(new PointF(pt.X + ARROW_SIZE, pt.Y + 8)), glControl.GetColor(Color.Black));
                pt.Y += -VSPACE;
                legendItems++;
            }

            glControl.End2DGraphics();
            glControl.RestoreTextPrintFont();

            legendBottom += (int)(legendItems * VSPACE);
        }

        /// <summary>
        /// Builds the two text blocks of the hole legend from the visibility settings. Each enabled
        /// option adds one line, so the order of these checks is the order of the lines. The
        /// surface-delay and detonator-count lines are red; the rest use foreColor.
        /// </summary>
        public static void GetHoleLegend(SPUGBlast blast, Color foreColor, Color backColor, out TextBlock lb, out TextBlock rb)
        {
            lb = TextBlock.CreateLeftBlock();
            if (blast.HoleVisibilityMgr.IsVisible(SPHoleVisibilityType.ExplosivesPerHole))
                lb.Add(strResources.stHoleLegendDeckWeight, foreColor, backColor);
            if (blast.HoleVisibilityMgr.IsVisible(SPHoleVisibilityType.UnchargedCollar))
                lb.Add(strResources.stHoleLegendUnchargedCollar, foreColor, backColor);
            if (blast.HoleVisibilityMgr.IsVisible(SPHoleVisibilityType.Sequence))
                lb.Add(strResources.stHoleLegendSequence, foreColor, backColor);
            if (blast.HoleVisibilityMgr.IsVisible(SPHoleVisibilityType.ExplosivesPerDeck))
                lb.Add(strResources.stHoleLegendDecks, foreColor, backColor);
            if (blast.HoleVisibilityMgr.IsVisible(SPHoleVisibilityType.ChargeSequence))
                lb.Add(strResources.stHoleLegendSequence, foreColor, backColor);
            if (blast.HoleVisibilityMgr.IsVisible(SPHoleVisibilityType.InholeDelayNumbers))
                lb.Add(strResources.stHoleLegendDelayNum, foreColor, backColor);
            if (blast.HoleVisibilityMgr.IsVisible(SPHoleVisibilityType.SurfaceNominal))
                lb.Add(strResources.stHoleLegendSurfaceDelay, Color.Red, backColor);
            if (blast.HoleVisibilityMgr.IsVisible(SPHoleVisibilityType.InholeNominal))
            {
                // This condition is the negation of useInHoleFrame in DrawHole. The in-hole time
                // line therefore appears in the legend only when DrawHole does not draw the times
                // down the hole.
                if (blast.SPDesignData.ShowInholeTimesAtCollar ||
                    (!blast.HoleVisibilityMgr.IsVisible(SPHoleVisibilityType.HoleDesignTrack) &&
                     !blast.HoleVisibilityMgr.IsVisible(SPHoleVisibilityType.Charges)))
                    lb.Add(strResources.stHoleLegendInHole, foreColor, backColor);
            }
            if (blast.HoleVisibilityMgr.IsVisible(SPHoleVisibilityType.InitiatorDepth))
                lb.Add(strResources.stHoleLegendInitDepth, foreColor, backColor);
            if (blast.HoleVisibilityMgr.IsVisible(SPHoleVisibilityType.ItemCount))
                lb.Add(strResources.stHoleLegendItemCount, foreColor, backColor);
            if (blast.HoleVisibilityMgr.IsVisible(SPHoleVisibilityType.NumberOfDets))
                lb.Add(strResources.stHoleLegendNumberOfDets, Color.Red, backColor);

            rb = TextBlock.CreateRightBlock();
            if (blast.HoleVisibilityMgr.IsVisible(SPHoleVisibilityType.Angle))
                rb.Add(strResources.stHoleLegendAngle, foreColor, backColor);
            if (blast.HoleVisibilityMgr.IsVisible(SPHoleVisibilityType.HoleLabels))
                rb.Add(strResources.stHoleLegendHoleID, foreColor, backColor);
            if (blast.HoleVisibilityMgr.IsVisible(SPHoleVisibilityType.HoleType))
                rb.Add(strResources.stHoleLegendHoleType, foreColor, backColor);
            if (blast.HoleVisibilityMgr.IsVisible(SPHoleVisibilityType.Diameter))
                rb.Add(strResources.stHoleLegendDiam, foreColor, backColor);
            if (blast.HoleVisibilityMgr.IsVisible(SPHoleVisibilityType.Depth))
                rb.Add(strResources.stHoleLegendDepth, foreColor, backColor);
            if (blast.HoleVisibilityMgr.IsVisible(SPHoleVisibilityType.Bearing))
                rb.Add(strResources.stHoleLegendBearing, foreColor, backColor);
            if (blast.HoleVisibilityMgr.IsVisible(SPHoleVisibilityType.HoleDip))
                rb.Add(strResources.stHoleLegendHoleDip, foreColor, backColor);
            if (blast.HoleVisibilityMgr.IsVisible(SPHoleVisibilityType.HoleDump))
                rb.Add(strResources.stHoleLegendHoleDump, foreColor, backColor);
        }

        /// <summary>
        /// Draws the on-screen hole legend. When the left block has items, the shared reference
        /// point moves to just past its widest label (width + 15). Otherwise the right block uses x
        /// 75. A small circle is drawn at that point.
        /// </summary>
        public static void DrawHoleLegend(SPUGBlast blast, EVOpenGLControl glControl, ref int legendBottom)
        {
            TextBlock leftBlock, rightBlock;
            GetHoleLegend(blast, glControl.BlackBackground ? Color.White : Color.Blue, glControl.BackColor, out leftBlock, out rightBlock);

            Int32 fontSize = AppUtils.UserData.asInteger("HoleInfoFontSizeLeft", 8);
            // Saved so that the user's font size applies only while the blocks are drawn.
            float printFontSize = glControl.PrintFontSize;
            Point origin = new Point(75, glControl.Height - legendBottom);
            if (leftBlock.Items.Count > 0)
            {
                glControl.PrintFontSize = fontSize;
                // Max has no default here, but the Count check above guarantees at least one item.
                float width = leftBlock.Items.Select(x => glControl.MeasureString(x.Text).Width).Max();
                origin = new Point((int)width + 15, glControl.Height - legendBottom);
                leftBlock.Draw(glControl, origin, 0, 0, 0);
            }

            if (rightBlock.Items.Count > 0)
            {
                glControl.PrintFontSize = fontSize;
                rightBlock.Draw(glControl, origin, 0, 0, 0);
            }

            glControl.PrintFontSize = printFontSize;

            float CIRCLE_RADIUS = 3.0F;
            glControl.Prepare2DGraphics();
            GL.Color3(glControl.GetColor(Color.Black));
            // The reference circle is drawn at origin even when both blocks are empty.
            glControl.DrawCircle2D(origin.X, origin.Y, CIRCLE_RADIUS, false);
            glControl.End2DGraphics();

            // Advances by the line count times the font size, taken as the line height in pixels.
            // Example: 4 left and 6 right lines at size 8 add 48.
            legendBottom += System.Math.Max(leftBlock.Items.Count, rightBlock.Items.Count) * fontSize;
        }

        /// <summary>
        /// Fills a world-space circle in blue at alpha 64 of 255. Blending is enabled only for this
        /// call.
        /// </summary>
        private void DrawWorldCircle(OpenTK.Vector3 p, float r)
        {
            Color selfilm = Color.FromArgb(64, Color.Blue);
            GL.Color4(selfilm);
            GL.Enable(EnableCap.Blend);
            GL.BlendFunc(BlendingFactor.SrcAlpha, BlendingFactor.OneMinusSrcAlpha);
            GL.PolygonMode(MaterialFace.FrontAndBack, PolygonMode.Fill);
            glControl.DrawWorldCircle(p, r);
            GL.Disable(EnableCap.Blend);
        }

        /// <summary>
        /// Draws the collar at the projected point: an outline circle in holeCol and a 5-pixel dot
        /// in innerCol. The try/finally ensures End2DGraphics runs even on the early returns, for a
        /// point that does not project or for Printing mode, in which no part of this collar is
        /// drawn.
        /// </summary>
        private void DrawHole(T3DVector p, Set<ViewObjectMode> mode, Color holeCol, Color innerCol)
        {
            glControl.Prepare2DGraphics();

            try
            {
                Point pt = new Point();
                if (!glControl.WorldToGLScreen(p.X, p.Y, p.Z, out pt))
                    return;

                if (mode.Contains(ViewObjectMode.Printing))
                    return;

                GL.Color3(holeCol);
                GL.LineWidth(1);
                glControl.DrawCircle2D(pt.X, pt.Y, HOLE_RADIUS, false);

                GL.Color3(innerCol);
                GL.PointSize(5);
                GL.Begin(PrimitiveType.Points);
                // The dot is offset by half a unit from the integer screen point.
                GL.Vertex2(pt.X + 0.5, pt.Y + 0.5);
                GL.End();
                GL.PointSize(1);

                // Draw a pointer if the hole has an unassigned detonator waiting
                if (
                    mode.Contains(ViewObjectMode.Active)
                    && mode.Contains(ViewObjectMode.Comms)
                    && _Hole.GetUnassignedGolddet(null) != null)
                {
                    // Pointer shown only in Active plus Comms modes while the hole has an
                    // unassigned detonator. It is a line from the collar to 10 pixels right and
                    // down, with a filled head at the far end. With textSize (5,5) and its half
                    // perpendicular (2.5,-2.5), the head's other corners sit at (-2.5,-7.5) and
                    // (-7.5,-2.5) from the tip, so it points away from the collar.
                    GL.Color3(glControl.GetColor(Color.Black));
                    Point textPt = new Point(pt.X + 10, pt.Y + 10);
                    PointF textSize = new PointF(5, 5);
                    PointF textSizePerp = new PointF(textSize.Y/2, -textSize.X/2);
                    GL.Begin(PrimitiveType.Lines);
                    {
                        GL.Vertex2(pt.X, pt.Y);
                        GL.Vertex2(textPt.X, textPt.Y);
                    }
                    GL.End();
                    GL.PolygonMode(MaterialFace.FrontAndBack, PolygonMode.Fill);
                    GL.Begin(PrimitiveType.Polygon);
                    {
                        GL.Vertex2(textPt.X, textPt.Y);
                        GL.Vertex2(textPt.X - textSize.X + textSizePerp.X,
                                   textPt.Y - textSize.Y + textSizePerp.Y);
                        GL.Vertex2(textPt.X - textSize.X - textSizePerp.X,
                                   textPt.Y - textSize.Y - textSizePerp.Y);
                    }
                    GL.End();
                }

                // Leaves the current colour set to holeCol for the caller.
                GL.Color3(holeCol);
            }
            finally
            {
                glControl.End2DGraphics();
            }
        }

        /// <summary>
        /// Treats HoleFiringDeckOverlap as a bitmask over Charges: a set bit i draws the bitmap at
        /// the middle of charge i on its actual track. Example: 5 (binary 101) marks charges 0 and
        /// 2. The loop stops once no set bits remain or the charges run out, so bits beyond the
        /// last charge are ignored.
        /// </summary>
        private void DrawFiringBitmaps()
        {
            UInt32 firings = _Hole.HoleFiringDeckOverlap;

            for (int i = 0; firings != 0 && i < _Hole.Charges.Length; firings >>= 1, i++)
                if ((firings & 1) == 1)
                    DrawBitmap(_Hole.GetPointDownHole(_Hole.Charges[i].MidDepth, true));

            return;
        }

        /// <summary>
        /// Draws a textured, alpha-blended quad of size SPHoleBitmaps.CollarBitmapSize centred on
        /// the projected point. Nothing is drawn without a texture provider or when the point does
        /// not project. Blending and texturing are switched off again afterwards.
        /// </summary>
        private void DrawBitmap(T3DVector coords)
        {
            if (glControl.TextureProvider == null)
                return;

            GL.Color3(Color.White);
            GL.Enable(EnableCap.Texture2D);
            GL.BindTexture(TextureTarget.Texture2D, glControl.TextureProvider.GetTexture(9));
            GL.PolygonMode(MaterialFace.FrontAndBack, PolygonMode.Fill);
            GL.Enable(EnableCap.Blend);
            GL.BlendFunc(BlendingFactor.SrcAlpha, BlendingFactor.OneMinusSrcAlpha);
            glControl.Prepare2DGraphics();

            float x, y;
            if (glControl.WorldToGLScreen(coords, out x, out y))
            {
                GL.Begin(PrimitiveType.Quads);
                // Texture v of 1 is paired with the smaller screen y and v of 0 with the larger.
                GL.TexCoord2(0, 1); GL.Vertex2(x - SPHoleBitmaps.CollarBitmapSize.Width / 2, y - SPHoleBitmaps.CollarBitmapSize.Height / 2);
                GL.TexCoord2(1, 1); GL.Vertex2(x + SPHoleBitmaps.CollarBitmapSize.Width / 2, y - SPHoleBitmaps.CollarBitmapSize.Height / 2);
                GL.TexCoord2(1, 0); GL.Vertex2(x + SPHoleBitmaps.CollarBitmapSize.Width / 2, y + SPHoleBitmaps.CollarBitmapSize.Height / 2);
                GL.TexCoord2(0, 0); GL.Vertex2(x - SPHoleBitmaps.CollarBitmapSize.Width / 2, y + SPHoleBitmaps.CollarBitmapSize.Height / 2);
                GL.End();
            }

            glControl.End2DGraphics();
            GL.Disable(EnableCap.Blend);
            GL.Disable(EnableCap.Texture2D);
        }
        #endregion

        #region Drawing routines used in PDF printing
        /// <summary>
        /// Sets up a print font, black-and-white mode and layout measures in millimetres from
        /// DefaultReportViewport. Any exception raised during this setup is written to the session
        /// log instead of propagating to the print job.
        /// </summary>
        public static void PrintRenderHoleStateLegend(Graphics gr, RectangleF rect, Boolean blackAndWhite, float fontHeight, ref Int32 legendTop)
        {
            try
            {
                float docScale = DefaultReportViewport.MMToDocument(1);
                float circleWidth = 2 * docScale;
                float circleOffset = 6 * docScale;
                float y = rect.Top + (5 * docScale);
                using (IdentityViewport view = new IdentityViewport())
                {
                    view.TextPrintFont = new Font(view.TextPrintFont.FontFamily, fontHeight);
                    view.BlackAndWhite = blackAndWhite;

                    SizeF size = gr.MeasureString("X", view.TextPrintFont);
                    RectangleF rectCircle = new RectangleF(new PointF(rect.Left + circleWidth, y), new SizeF(size.Height, size.Height));
                    PointF textPos = new PointF(rectCircle.Left + rectCircle.Width + 2, y);
                    Single vspace = size.Height;
                }
            }
            catch (Exception ex)
            {
                AppUtils.LogSession(string.Format("An error occurred printing the Hole Legend:{0}{1}", Environment.NewLine, ex));
            }
        }
        #endregion

        /// <summary>
        /// Emits the pick geometry for DrawForPicking; frozen layers and holes whose ring is hidden
        /// get none. The track line and the arrow square are registered with no deck index and each
        /// deck segment with its own index. A collar square is added when collars are visible.
        /// </summary>
        private void DrawSelection(T3DVector collarPt, T3DVector toePt)
        {
            if (!Layer.Frozen)
            {
                if (_Hole.Ring != null ? _Hole.Ring.Visible : true)
                {
                    GL.LineWidth(1);
                    //
                    // Draw a line joining the collar to the toe
                    //
                    if (Blast.HoleVisibilityMgr.IsVisible(SPHoleVisibilityType.HoleDesignTrack))
                    {
                        glControl.AddSelectName(this, null);
                        GL.Begin(PrimitiveType.LineStrip);
                        {
                            GL.Vertex3(glControl.WorldToVector3(collarPt));
                            GL.Vertex3(glControl.WorldToVector3(toePt));
                        }
                        GL.End();

                        // draw the triangle:
                        Rectangle r = new Rectangle((int)(_UnchargedMarker.X + ARROW_SIZE * (dirx / 2 + perpx)),
                                        (int)(_UnchargedMarker.Y + ARROW_SIZE * (diry / 2 + perpy)), 5, 5);

                        // A 5-pixel pick square whose corner is the arrow's first side vertex,
                        // based on the marker position stored by the last Draw.
                        glControl.DrawSelectionRectangle(r);
                        
                        // Deck segments use depths compressed into 0 to 0.9, placing them in front
                        // of the track line drawn at full range. The full range of 0 to 1 is
                        // restored after the loop.
                        GL.DepthRange(0.0, 0.9);
                        for (int i = 0; i < _Hole.Loading.Decks.Count; i++)
                        {
                            glControl.AddSelectName(this, i);
                            T3DVector deckStart = _Hole.GetPointDownHole(_Hole.Loading.Decks[i].DeckStart, false);
                            T3DVector deckEnd = _Hole.GetPointDownHole(_Hole.Loading.Decks[i].DeckEnd, false);
                            GL.Begin(PrimitiveType.LineStrip);
                            {
                                GL.Vertex3(glControl.WorldToVector3(deckStart));
                                GL.Vertex3(glControl.WorldToVector3(deckEnd));
                            }
                            GL.End();
                        }

                        GL.DepthRange(0.0, 1.0);
                    }

                    if (Blast.HoleVisibilityMgr.IsVisible(SPHoleVisibilityType.HoleCollar))
                    {
                        Point surfacePt = new Point();
                        if (glControl.WorldToGLScreen(_Hole.Coords, out surfacePt))
                        {
                            // A square of side 2*HOLE_RADIUS centred on the collar, matching the
                            // drawn collar circle.
                            Rectangle r = new Rectangle(surfacePt.X - HOLE_RADIUS, surfacePt.Y - HOLE_RADIUS, HOLE_RADIUS * 2, HOLE_RADIUS * 2);
                            glControl.DrawSelectionRectangle(r);

                        }
                    }
                }
            }
        }

        /// <summary>
        /// Main per-hole drawing, called from Draw once the direction fields and _UnchargedMarker
        /// are set. It draws in order: collar, target circle, track and decks, logging flags, deck
        /// product labels, in-hole times and depths, uncharged marker, text blocks, grips, firing
        /// bitmaps. It finishes with the clip-box check.
        /// </summary>
        private void DrawHole(T3DVector collarPt, T3DVector toePt, Set<ViewObjectMode> mode)
        {
            // Red replaces the layer colour on locked layers.
            Color holeColor = glControl.GetColor(Layer.LayerColor);
            if (Layer.Locked)
                holeColor = glControl.GetColor(Color.Red);

            Color innerColor = glControl.GetBackgroundColor(Color.White);
            // The collar fill uses the hole type's colour when collar colour coding is on.
            // Otherwise it is aqua for a loaded hole and white for an unloaded one, and both of
            // those plain choices go through GetBackgroundColor.
            if (SPUGUserSettings.User_ColourCodeCollars)
                innerColor = glControl.GetColor(SPUGHole.COLLAR_COLOURS[_Hole.HoleType]);
            else if (_Hole.Loading.IsHoleLoaded())
                innerColor = glControl.GetBackgroundColor(Color.Aqua);

            // Color for hole track
            Color track = glControl.GetColor(Color.Orange);
            Color trackExpl = glControl.GetColor(Color.Red);

            // check for focussed plane (e.g. dip, dump or visport
            SPUGBasePlane plane = glControl.FocussedObject as SPUGBasePlane;
            // A focused plane other than this hole's own ring switches to paler track colours.
            if (plane != null && plane != _Hole.Ring)
            {
                track = glControl.GetColor(Color.PeachPuff);
                trackExpl = glControl.GetColor(Color.IndianRed);
            }

            GL.Disable(EnableCap.LineStipple);

            // Draw hole's collar (note that we don't want to do a push matrix even though the size of the hole may be different to the selection rectange.
            // This is so that the glu selection picking is more accurate.

            //
            // Draw the hole collar - this is drawn so that holes are drawn even with the components viewable setting set to off
            //
            if (Blast.HoleVisibilityMgr.IsVisible(SPHoleVisibilityType.HoleCollar))
            {
                glControl.SetLineStyle(BaseLayer.LayerLineStyle.Normal);
                DrawHole(collarPt, mode, holeColor, innerColor);
                // A positive HoleTargetRadius adds a translucent world-space circle around the
                // collar.
                if (Galmevo.CommonDesign.BlastContext.Context.HoleTargetRadius > 0)
                {
                    DrawWorldCircle(glControl.WorldToVector3(collarPt), (float)(Galmevo.CommonDesign.BlastContext.Context.HoleTargetRadius));
                }
            }

            GL.PolygonMode(MaterialFace.FrontAndBack, PolygonMode.Fill);

            //
            // Draw the hole 'track'
            //
            if (Blast.HoleVisibilityMgr.IsVisible(SPHoleVisibilityType.HoleDesignTrack))
            {
                DrawHoleTrack(collarPt, toePt, trackExpl, track, false);
            }

            // Logging flags go at the collar or the toe, the same end the text blocks use below.
            if (Blast.UserSettings.HoleIdsAtCollar)
                DrawHoleFlags(collarPt);
            else
                DrawHoleFlags(toePt);

            //
            // Display decks product (except in-hole stemming)
            //
            if (Blast.HoleVisibilityMgr.IsVisible(SPHoleVisibilityType.DeckProduct))
            {
                RectangleF fontSize = glControl.MeasureString("A");
                // Text offsets are in half-character units. With 'A' 8 pixels wide and TextXOffset
                // 3, xOfs is 8*3/2 = 12.
                int xOfs = Convert.ToInt32(fontSize.Width * Convert.ToSingle(Blast.HoleVisibilityMgr.TextXOffset) / 2.0);
                int yOfs = Convert.ToInt32(fontSize.Height * Convert.ToSingle(Blast.HoleVisibilityMgr.TextYOffset) / 2.0);

                foreach (var deck in _Hole.Loading.Decks)
                {
                    // Stemming decks get no label, and decks whose centre does not project are
                    // skipped.
                    if (deck.Explosive.Stemming)
                        continue;

                    Point pt = new Point();
                    T3DVector p = _Hole.GetPointDownHole(deck.DeckCentre, false);
                    if (!glControl.WorldToGLScreen(p, out pt))
                        continue;

                    glControl.DrawString(
                            new[] { deck.Explosive.Abbrev },
                            pt,
                            Blast.HoleVisibilityMgr.TextAngle,
                            -xOfs, yOfs, fontSize.Height,
                            new[] { Color.Blue },
                            new[] { glControl.BackColor },
                            TextAlignment.Centre);
                }
            }

            //
            // Display Time of Firing at toe/collar
            //
            Boolean useInHoleFrame = (!Blast.SPDesignData.ShowInholeTimesAtCollar &&
                                      (Blast.HoleVisibilityMgr.IsVisible(SPHoleVisibilityType.HoleDesignTrack) ||
                                      Blast.HoleVisibilityMgr.IsVisible(SPHoleVisibilityType.Charges)));
            
            // Times and initiator depths are drawn down the hole only when they are not set to
            // show at the collar and either the track or the charges are visible.
            if (useInHoleFrame)
            {
                if (Blast.HoleVisibilityMgr.IsVisible(SPHoleVisibilityType.InholeNominal) ||
                    Blast.HoleVisibilityMgr.IsVisible(SPHoleVisibilityType.InitiatorDepth))
                {
                    // Only the focused hole gets these labels.
                    if (_Hole.IsFocussed())
                    {
                        //
                        // Show ONLY the first inhole time for the hole
                        //
                        if (Galmevo.CommonDesign.BlastContext.Context.SPDesignData.ShowFirstTimeOnly)
                        {
                            // In this branch there is one label per charge, giving its mean time
                            // at the charge's end depth.
                            if (Blast.HoleVisibilityMgr.IsVisible(SPHoleVisibilityType.InholeNominal))
                                foreach (var charge in _Hole.Charges)
                                {
                                    double time = charge.MeanTime;
                                    Color fgColor = glControl.BlackBackground ? Color.White : Color.Blue;
                                    string txt;
                                    // Undefined times show " ?" and times at or beyond
                                    // MAX_FIRING_TIME show " -". Others are rounded to whole
                                    // milliseconds, so 25.4 gives " 25ms".
                                    if (time == ISResource.EBS_UNDEF_TIME)
                                        txt = " ?";
                                    else if (time >= BaseNode.MAX_FIRING_TIME)
                                        txt = " -";
                                    else
                                        txt = string.Format(" {0:F0}ms", time);

                                    T3DVector endPt = _Hole.GetPointDownHole(charge.EndDepth, false);
                                    glControl.DrawString(
                                        txt,
                                        endPt.X, endPt.Y, endPt.Z,
                                        glControl.GetColor(fgColor));
                                }
                        }
                        else if (!Blast.SPDesignData.ShowInholeTimesAtCollar)
                        {
                            // Otherwise there is one label per initiation point, placed at its
                            // depth and offset like the deck labels.
                            RectangleF fontSize = glControl.MeasureString("A");
                            int xOfs = Convert.ToInt32(fontSize.Width * Convert.ToSingle(Blast.HoleVisibilityMgr.TextXOffset) / 2.0);
                            int yOfs = Convert.ToInt32(fontSize.Height * Convert.ToSingle(Blast.HoleVisibilityMgr.TextYOffset) / 2.0);

                            foreach (var pt in _Hole.InitPoints)
                            {
                                string strTime = "", strDepth = "";
                                Color fgColor = glControl.BlackBackground ? Color.White : Color.Blue;

                                //
                                // Draw the inhole time
                                //
                                if (Blast.HoleVisibilityMgr.IsVisible(SPHoleVisibilityType.InholeNominal))
                                {
                                    double time = ISResource.EBS_UNDEF_TIME;
                                    // Only points with EBS set carry a programmed time; the rest
                                    // stay undefined and show " ?".
                                    if (pt.EBS)
                                        time = pt.InitPt.ProgramTime;

                                    if (time == ISResource.EBS_UNDEF_TIME)
                                        strTime = " ?";
                                    else if (time >= BaseNode.MAX_FIRING_TIME)
                                        strTime = " -";
                                    else
                                    {
                                        strTime = string.Format(" {0:F0}ms", time);
                                        // Safety points with a valid time are shown in purple, or
                                        // in yellow on a black background.
                                        if (pt.Safety)
                                            fgColor = glControl.BlackBackground ? Color.Yellow : Color.Purple;
                                    }
                                }
                                //
                                // Draw the inithole depths
                                //
                                if (Blast.HoleVisibilityMgr.IsVisible(SPHoleVisibilityType.InitiatorDepth))
                                {
                                    // Depth is measured from the collar or from the toe, following
                                    // the loading chart preference. On a hole of length 20, a
                                    // point 15 down shows 15 or 5.
                                    double depth = Blast.SPDefaultValues.LoadingChartPrefs.DepthsFromCollar
                                                        ? pt.Depth
                                                        : _Hole.Length - pt.Depth;
                                    strDepth = QuateLio.UnitsMgr.DisplayStrWithUnits(depth, QuateLio.UnitType.Length, "F1");
                                }

                                // Time and depth are joined with "@" when both exist. Otherwise
                                // whichever one is set, or an empty string, is drawn.
                                var txt = strTime != "" && strDepth != ""
                                    ? strTime + "@" + strDepth
                                    : strTime + strDepth;

                                Point point = new Point();
                                if (glControl.WorldToGLScreen(_Hole.GetPointDownHole(pt.Depth, false), out point))
                                    glControl.DrawString(
                                        new[] { txt },
                                        point,
                                        Blast.HoleVisibilityMgr.TextAngle,
                                        -xOfs, yOfs, fontSize.Height,
                                        new[] { glControl.GetColor(fgColor) },
                                        new[] { glControl.BackColor },
                                        TextAlignment.Centre);
                            }
                        }
                    }
                }
            }

            // The uncharged marker is the same triangle as in DrawStretchOutline, drawn at
            // _UnchargedMarker. Example with direction (0.6,0.8) and perpendicular (-0.8,0.6): the
            // side vertices sit at (-5,+10) and (-11,+2) from the marker.
            if (_Hole.UnchargedCollar.HasValue)
            {
                if (Blast.HoleVisibilityMgr.IsVisible(SPHoleVisibilityType.UnchargedMarker))
                {
                    GL.LineWidth(1);
                    GL.Color3(Color.DarkGray);
                    glControl.Prepare2DGraphics();

                    GL.PolygonMode(MaterialFace.FrontAndBack, PolygonMode.Fill);
                    GL.Begin(PrimitiveType.Polygon);
                    {
                        GL.Vertex2(_UnchargedMarker.X, _UnchargedMarker.Y);
                        GL.Vertex2(_UnchargedMarker.X + ARROW_SIZE * (dirx / 2 + perpx),
                                   _UnchargedMarker.Y + ARROW_SIZE * (diry / 2 + perpy));
                        GL.Vertex2(_UnchargedMarker.X + ARROW_SIZE * (-dirx / 2 + perpx),
                                   _UnchargedMarker.Y + ARROW_SIZE * (-diry / 2 + perpy));
                    }
                    GL.End();
                    glControl.End2DGraphics();
                }
            }

            Color textColor;

            // draw text or labels
            // Only if the layer is showing labels
            if (Layer.ShowLabels &&
                !mode.Contains(ViewObjectMode.PrintPreview) &&
                !mode.Contains(ViewObjectMode.Export) &&
                _Hole.IsFocussed())
            {
                // The left block is white or blue and the right block black; both blocks come from
                // the hole.
                textColor = glControl.BlackBackground ? Color.White : glControl.GetColor(Color.Blue);
                TextBlock lBlock = _Hole.GetLeftTextBlock(textColor, glControl.BackColor);

                textColor = glControl.GetColor(Color.Black);
                TextBlock rBlock = _Hole.GetRightTextBlock(textColor, glControl.BackColor);

                Point p = new Point();
                Boolean showBlock;
                if (Blast.UserSettings.HoleIdsAtCollar)
                    showBlock = glControl.WorldToGLScreen(_Hole.Coords, out p);
                else
                    showBlock = glControl.WorldToGLScreen(_Hole.ToePt, out p);

                // Override check if a plane is focused:
                SPUGBlast blast = _Hole.Owner as SPUGBlast;
                // With a focused plan, the blocks move to where the hole reaches the plan's
                // elevation and are shown even if the collar or toe did not project. A null point
                // keeps the earlier position and visibility.
                if (blast != null && blast.FocussedPlan != null)
                {
                    T3DVector planeCoord = _Hole.CalculatePointAtElevation(blast.FocussedPlan.Elevation, false);
                    if (planeCoord != null)
                    {
                        glControl.WorldToGLScreen(planeCoord, out p);
                        showBlock = true;
                    }
                }

                // In Printing mode the blocks are drawn even when the projection reported failure.
                if (showBlock || mode.Contains(ViewObjectMode.Printing))
                {
                    RectangleF fontSize = glControl.MeasureString("A");
                    int xOfs = Convert.ToInt32(fontSize.Width * Convert.ToSingle(Blast.HoleVisibilityMgr.TextXOffset) / 2.0);
                    int yOfs = Convert.ToInt32(fontSize.Height * Convert.ToSingle(Blast.HoleVisibilityMgr.TextYOffset) / 2.0);
                    // The left and right blocks share one anchor point and mirror the horizontal
                    // offset.
                    lBlock.Draw(glControl, p, xOfs, yOfs, Blast.HoleVisibilityMgr.TextAngle);
                    rBlock.Draw(glControl, p, -xOfs, yOfs, Blast.HoleVisibilityMgr.TextAngle);
                }
            }

            // A selected hole's grips are drawn as part of its normal draw.
            if (_Hole.Selected)
                ShowSelection();

            if (_Hole.HoleFiringDeckOverlap != 0)
                DrawFiringBitmaps();

            // Every draw that gets this far passes the collar to the clip-box check.
            glControl.CheckPointInClipBox(_Hole.Coords);
        }

        /// <summary>
        /// For each logging exception whose display option is on and whose bit is set in
        /// LoggingException, draws a filled, 50 percent stippled triangle at the given end. Each
        /// flag passes a different last argument, and the size is OrthoScale/50, so OrthoScale 100
        /// gives 2.
        /// </summary>
        private void DrawHoleFlags(T3DVector coords)
        {
            float fSize = (float)glControl.OrthoScale / 50.0F;

            if (Blast.HoleVisibilityMgr.IsVisible(SPHoleVisibilityType.LogExBlockedHole)
                && (_Hole.LoggingException & 8) != 0)
                glControl.DrawWorldTriangleFill(glControl.WorldToVector3(coords), fSize, Color.Purple, OpenGLPolygonStipple.Stipple50, 0);
            if (Blast.HoleVisibilityMgr.IsVisible(SPHoleVisibilityType.LogExExtraDet)
                && (_Hole.LoggingException & 2) != 0)
                glControl.DrawWorldTriangleFill(glControl.WorldToVector3(coords), fSize, Color.Green, OpenGLPolygonStipple.Stipple50, 20);

            if (Blast.HoleVisibilityMgr.IsVisible(SPHoleVisibilityType.LogExExtraHole)
                && (_Hole.LoggingException & 1) != 0)
                glControl.DrawWorldTriangleFill(glControl.WorldToVector3(coords), fSize, Color.FromArgb(0, 64, 0), OpenGLPolygonStipple.Stipple50, 40);

            if (Blast.HoleVisibilityMgr.IsVisible(SPHoleVisibilityType.LogExMissingDet)
                && (_Hole.LoggingException & 4) != 0)
                glControl.DrawWorldTriangleFill(glControl.WorldToVector3(coords), fSize, Color.Orange, OpenGLPolygonStipple.Stipple50, 60);

            if (Blast.HoleVisibilityMgr.IsVisible(SPHoleVisibilityType.LogExNoLog)
                && (_Hole.LoggingException & 32) != 0)
                glControl.DrawWorldTriangleFill(glControl.WorldToVector3(coords), fSize, Color.Red, OpenGLPolygonStipple.Stipple50, 80);

            if (Blast.HoleVisibilityMgr.IsVisible(SPHoleVisibilityType.LogExNotDrilled)
                && (_Hole.LoggingException & 16) != 0)
                glControl.DrawWorldTriangleFill(glControl.WorldToVector3(coords), fSize, Color.Blue, OpenGLPolygonStipple.Stipple50, 100);

            if (Blast.HoleVisibilityMgr.IsVisible(SPHoleVisibilityType.LogExDeleted)
                && (_Hole.LoggingException & 64) != 0)
                glControl.DrawWorldTriangleFill(glControl.WorldToVector3(coords), fSize, Color.Red, OpenGLPolygonStipple.Stipple50, 120);
        }
    }
}
