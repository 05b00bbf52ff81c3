/*
 * Draws one blast hole in an OpenGL view, and also handles picking, drag and stretch outlines, and
 * extents. Draw does nothing unless the hole's owner is an SPUGBlast. Otherwise Draw_Normal draws,
 * in order: the collar circle, a dashed collar-to-toe line, red charge segments, two text blocks
 * beside the collar, and, in timing flash mode, a textured marker chosen by the hole's firing
 * state. The design track and charges show when either the constructor's option set or the blast's
 * HoleVisibilityMgr asks for them. Each text entry depends only on the manager, while timing flash
 * depends only on the option set.
 */
using System;
using System.Drawing;
using Calnoza.Utils;
using Galmevo.EVLibrary;
using OpenTK.Graphics.OpenGL;
using Galmevo.CommonDesign;
using Galmevo.SPUground.Classes;
using QuateLio;
using Galmevo.WinForms;

namespace Galmevo.SPUground.ViewObjects
{
    /// <summary>
    /// View of the SPTimingHole object
    /// </summary>
    public class SPTimingHoleViewObj : EVBaseViewObject, IViewObject
    {
        #region Fields

        /// <summary>
        /// Shown in place of a missing value: a hole sequence below 1, a negative charge sequence,
        /// a hole with no charges, an undefined EBS time or ID, or an EBS hole with no positive
        /// charge time.
        /// </summary>
        private const string UNKNOWN_VALUE = "?";
        /// <summary>
        /// Shown for a time at or above BaseNode.MAX_FIRING_TIME.
        /// </summary>
        private const string UNASSIGNED_TIME = "-";
        private const string UNPROGRAMMED_DET = "?";
        /// <summary>
        /// Joins per-charge weights and sequences, while TEXT_SEPARATOR2 joins delay numbers; two
        /// charges give, for example, "12.5,8.0", "1,2" and "3/4".
        /// </summary>
        private const string TEXT_SEPARATOR = ",";
        private const string TEXT_SEPARATOR2 = "/";
        /// <summary>
        /// Measured in screen pixels, so the collar circle and the 6 by 6 pick rectangle stay the
        /// same size at any zoom.
        /// </summary>
        private const int HOLE_RADIUS = 3;

        // notes that the bitmaps are currently setup using combo primitives so we cannot 
        // create a stipple pattern and apply it to the primitive
        private static readonly bool STIPPLE_BITMAP = false;
        /// <summary>
        /// Passed as the end-cap argument of every deck cylinder drawn by DrawFullDeckFiringBitmap.
        /// </summary>
        private static readonly bool CYLINDER_ENDCAP = true;

        /// <summary>
        /// Radius handed to OpenGLHelperClass.CreateCylinder for each exposed-deck cylinder.
        /// </summary>
        private readonly double _DeckBitmapRadius = 0.25;

        //variable indicating which hole data is to be visible
        private Set<SPHoleVisibilityType> _VisibilityOptions;

        #endregion

        #region Constructors

        /// <summary>
        /// The option set is kept as given and read on every draw, so it works alongside the
        /// blast's HoleVisibilityMgr rather than replacing it.
        /// </summary>
        public SPTimingHoleViewObj(BaseHole entity, IDataView viewer, Set<SPHoleVisibilityType> visibilityOptions)
        {
            Entity = entity;
            Viewer = viewer;
            _VisibilityOptions = visibilityOptions;
        }

        #endregion

        #region Accessor methods

        /// <summary>
        /// Get the Hole object that we are viewing
        /// </summary>
        private BaseHole _Hole => Entity as BaseHole;

        /// <summary>
        /// Get the Blast associated with this hole
        /// </summary>
        private SPUGBlast Blast => Entity.Owner as SPUGBlast;

        #endregion

        #region Public methods

        /// <summary>
        /// Holes on a frozen layer produce no pick geometry, so they cannot be selected.
        /// </summary>
        public override void DrawForPicking()
        {
            //check for mouse over
            if (_Hole.Layer.Frozen)
                return;

            // The select name is registered before any geometry, so the rectangle and design track
            // drawn below can be picked as this object.
            glControl.AddSelectName(this, null);
            // If the collar does not project to the screen, no rectangle is drawn, but the design
            // track below may still be.
            if (glControl.WorldToGLScreen(_Hole.Coords.X, _Hole.Coords.Y, _Hole.Coords.Z, out Point objectPoint))
            {
                //definite item under mouse
                Rectangle r = new Rectangle(objectPoint.X - HOLE_RADIUS, objectPoint.Y - HOLE_RADIUS,
                    2 * HOLE_RADIUS, 2 * HOLE_RADIUS);
                // A collar at screen (100, 50) gives the rectangle (97, 47, 6, 6), centred on the
                // point.
                glControl.DrawSelectionRectangle(r);
            }

            // Blast is checked for null before its manager is used, because picking does not go
            // through the Blast guard in Draw.
            if (_VisibilityOptions.Contains(SPHoleVisibilityType.HoleDesignTrack) ||
                (Blast != null && Blast.HoleVisibilityMgr.IsVisible(SPHoleVisibilityType.HoleDesignTrack)))
            {
                // Design collar to design toe, so the planned track can also be picked.
                GL.Begin(PrimitiveType.LineStrip);
                GL.Vertex3(glControl.WorldToVector3(_Hole.DesignCoords));
                GL.Vertex3(glControl.WorldToVector3(_Hole.DesignToe()));
                GL.End();
            }
        }

        /// <summary>
        /// Draw the shape of the hole.
        /// </summary>
        public override void Draw(Set<ViewObjectMode> mode)
        {
            // Draw_Normal and both text block builders use Blast without checking it, so this
            // return is what keeps them safe to call.
            if (Blast == null)
                return;

            //either 2d or 3d
            Draw_Normal(mode);
        }

        /// <summary>
        /// Draw an outline version of this object.  Used for dragging / stretching operations when outline
        /// drawing is turned ON.
        /// </summary>
        /// <param name="offset">This is the amount (from the start of the drag/drop), that the hole
        /// should be displaced by.</param>
        public override void DrawStretchOutline(int gripIndex, T3DVector offset)
        {
            // gripIndex is ignored: stretching moves the whole collar by offset, the same as a
            // drag, drawn in the layer colour.
            GL.Color3(glControl.GetColor(_Hole.Layer.LayerColor));
            GL.LineWidth(1.0F);
            DrawHole(_Hole.Coords + offset);
        }

        /// <summary>
        /// Draw an outline version of this object.  Used for dragging / stretching operations when outline
        /// drawing is turned ON.
        /// </summary>
        /// <param name="offset">This is the amount (from the start of the drag/drop), that the hole
        /// should be displaced by.</param>
        public override void DrawDragOutline(T3DVector offset)
        {
            // Only the collar circle moves with the drag; the toe line and labels are not drawn.
            GL.Color3(glControl.GetColor(_Hole.Layer.LayerColor));
            GL.LineWidth(1.0F);
            DrawHole(_Hole.Coords + offset);
        }

        /// <summary>
        /// Add this object onto the provided extents.
        /// </summary>
        /// <param name="rect">The rectangle to add the object to.</param>
        public override void GetExtents(T3DRectPrism rect)
        {
            // Only the collar is added; the toe and the design points do not widen the extents.
            rect.Include(_Hole.Coords);
        }

        #endregion


        #region Private methods

        /// <summary>
        /// Draws a closed circle representation of a hole.
        /// Is used by CreateHole mode for consistency.
        /// </summary>
        private void DrawHole(T3DVector p)
        {
            // The circle is drawn in 2D screen space between Prepare2DGraphics and End2DGraphics,
            // which must stay paired; a point that fails to project draws nothing.
            glControl.Prepare2DGraphics();
            if (glControl.WorldToGLScreen(p.X, p.Y, p.Z, out Point pnt))
                glControl.DrawCircle2D(pnt.X, pnt.Y, HOLE_RADIUS, false);
            glControl.End2DGraphics();
        }

        /// <summary>
        /// Draws the hole in the View.
        /// </summary>
        private void Draw_Normal(Set<ViewObjectMode> mode)
        {
            // The normal view uses light gray whatever the layer colour; the layer colour appears
            // only in outlines and the sequence label.
            GL.Color3(glControl.GetColor(Color.LightGray));
            GL.LineWidth(1.0F);

            // Stipple is switched off so the collar circle is solid even if earlier drawing left
            // stipple on.
            GL.Disable(EnableCap.LineStipple);
            DrawHole(_Hole.Coords);

            //Draw to design
            glControl.SetLineStyle(BaseLayer.LayerLineStyle.Dashed);

            // This is the as-drawn collar-to-toe line, not the design track. It is dashed, and the
            // style goes back to solid right after so later lines are not dashed.
            GL.Begin(PrimitiveType.LineStrip);
            GL.Vertex3(glControl.WorldToVector3(_Hole.Coords));
            GL.Vertex3(glControl.WorldToVector3(_Hole.ToePt));
            GL.End();
            glControl.SetLineStyle(BaseLayer.LayerLineStyle.Solid);

            // Each charge becomes a red line, 2 wide, between the points at its StartDepth and
            // EndDepth along the hole.
            if (_Hole.Charges.Length > 0)
            {
                //display charge with different color and width
                if (Blast.HoleVisibilityMgr.IsVisible(SPHoleVisibilityType.Charges) ||
                    _VisibilityOptions.Contains(SPHoleVisibilityType.Charges))
                {
                    GL.Color3(glControl.GetColor(Color.Red));
                    GL.Disable(EnableCap.LineStipple);
                    GL.LineWidth(2.0F);

                    for (int i = 0; i < _Hole.Charges.Length; i++)
                    {
                        GL.Begin(PrimitiveType.LineStrip);
                        GL.Vertex3(glControl.WorldToVector3(_Hole.GetPointDownHole(_Hole.Charges[i].StartDepth, true)));
                        GL.Vertex3(glControl.WorldToVector3(_Hole.GetPointDownHole(_Hole.Charges[i].EndDepth, true)));
                        GL.End();
                    }

                    // Width goes back to 1 so the labels and bitmaps drawn later are not affected.
                    GL.LineWidth(1.0F);
                }
            }


            //display labels
            if (_Hole.Layer.ShowLabels)
            {
                // Labels are left out while the hole is being moved.
                if (!mode.Contains(ViewObjectMode.Move))
                {
                    //position label above and to right of hole point
                    if (glControl.WorldToGLScreen(_Hole.Coords.X, _Hole.Coords.Y, _Hole.Coords.Z, out Point basePt))
                    {
                        // The offsets are in half-character units. If "A" measures 8 wide and
                        // TextXOffset is 1.5, then xOffset = 8 * 1.5 / 2 = 6 pixels.
                        RectangleF size = glControl.MeasureString("A");
                        int xOffset = Convert.ToInt32((size.Width * Convert.ToSingle(Blast.HoleVisibilityMgr.TextXOffset)) / 2);
                        int yOffset = Convert.ToInt32((size.Height * Convert.ToSingle(Blast.HoleVisibilityMgr.TextYOffset)) / 2);

                        Color foreColor = glControl.GetColor(Color.Black);
                        TextBlock block = CreateLeftBlock(foreColor, glControl.BackColor);
                        // The left block is drawn with +xOffset and the right block with -xOffset.
                        // Both use the same yOffset and angle, so the two blocks mirror each other
                        // around the collar.
                        block.Draw(glControl, basePt, xOffset, yOffset, Blast.HoleVisibilityMgr.TextAngle);

                        block = CreateRightBlock(foreColor, glControl.BackColor);
                        block.Draw(glControl, basePt, -xOffset, yOffset, Blast.HoleVisibilityMgr.TextAngle);
                    }
                }
            }

            //whilst in flash mode we show timings and initiation numbers
            if (_VisibilityOptions.Contains(SPHoleVisibilityType.TimingFlash) &&
                glControl.TextureProvider != null)
            {
                // Needs both the TimingFlash option and a texture provider. Firing states not
                // listed here draw no marker.
                switch (_Hole.HoleFiringState)
                {
                    case HoleFiringType.Programmed:
                        DrawBitmap(glControl.TextureProvider.GetTexture(0), _Hole.Coords);
                        break;
                    case HoleFiringType.EBS:
                        DrawBitmap(glControl.TextureProvider.GetTexture(1), _Hole.Coords);
                        break;
                    case HoleFiringType.Connected:
                        DrawBitmap(glControl.TextureProvider.GetTexture(2), _Hole.Coords);
                        break;
                    case HoleFiringType.InDesignFlash:
                        DrawBitmap(glControl.TextureProvider.GetTexture(3), _Hole.Coords);
                        break;
                    case HoleFiringType.IneffectiveStemming:
                        DrawBitmap(glControl.TextureProvider.GetTexture(4), _Hole.Coords);
                        break;
                    case HoleFiringType.IneffectiveCutoff:
                        DrawBitmap(glControl.TextureProvider.GetTexture(5), _Hole.Coords);
                        break;
                    // Every charge whose MeanTime has been reached by VisualiseToTime gets a
                    // cylinder over its depth range. With VisualiseToTime 500, charges at 200 and
                    // 500 are drawn and one at 700 is not.
                    case HoleFiringType.ExposedDeck:
                    {
                        ChargeInfo[] charges = _Hole.Charges;
                        foreach (var chg in charges)
                        {
                            if (chg.MeanTime <= BlastContext.Context.VisualiseToTime)
                            {
                                DrawFullDeckFiringBitmap(
                                    glControl.TextureProvider.GetTexture(-1),
                                    _Hole.GetPointDownHole(chg.StartDepth, true), _Hole.GetPointDownHole(chg.EndDepth, true));
                            }
                        }
                        break;
                    }
                    case HoleFiringType.ExposedCap:
                        DrawBitmap(glControl.TextureProvider.GetTexture(7), _Hole.Coords);
                        break;
                    case HoleFiringType.IDDelayT0:
                        DrawBitmap(glControl.TextureProvider.GetTexture(8), _Hole.Coords);
                        break;
                    default:
                        return;
                }
            }
        }

        private void DrawBitmap(int texture, T3DVector coords)
        {
            // White leaves the texture colours as they are under the default modulate mode, and
            // alpha blending lets transparent texels show what is underneath.
            GL.Color3(Color.White);
            GL.PolygonMode(MaterialFace.FrontAndBack, PolygonMode.Fill);
            GL.Enable(EnableCap.Blend);
            GL.BlendFunc(BlendingFactor.SrcAlpha, BlendingFactor.OneMinusSrcAlpha);
            GL.Enable(EnableCap.Texture2D);

            // select the texture to display
            GL.BindTexture(TextureTarget.Texture2D, texture);

            glControl.Prepare2DGraphics();
            // The quad is centred on the projected point and sized by
            // SPHoleBitmaps.CollarBitmapSize in screen units; nothing is drawn if projection
            // fails.
            if (glControl.WorldToGLScreen(coords, out float x, out float y))
            {
                GL.Begin(PrimitiveType.Quads);

                GL.TexCoord2(0.0F, 1.0F); GL.Vertex2(x - (SPHoleBitmaps.CollarBitmapSize.Width / 2), y - (SPHoleBitmaps.CollarBitmapSize.Height / 2)); // Bottom Left
                GL.TexCoord2(1.0F, 1.0F); GL.Vertex2(x + (SPHoleBitmaps.CollarBitmapSize.Width / 2), y - (SPHoleBitmaps.CollarBitmapSize.Height / 2)); // Bottom Right
                GL.TexCoord2(1.0F, 0.0F); GL.Vertex2(x + (SPHoleBitmaps.CollarBitmapSize.Width / 2), y + (SPHoleBitmaps.CollarBitmapSize.Height / 2)); // Top Right
                GL.TexCoord2(0.0F, 0.0F); GL.Vertex2(x - (SPHoleBitmaps.CollarBitmapSize.Width / 2), y + (SPHoleBitmaps.CollarBitmapSize.Height / 2)); // Top Left

                GL.End();
            }
            glControl.End2DGraphics();
            // Blending and texturing are switched off again so lines drawn later are not textured
            // or blended.
            GL.Disable(EnableCap.Blend);
            GL.Disable(EnableCap.Texture2D);
        }

        private void DrawFullDeckFiringBitmap(int texture, T3DVector deckTop, T3DVector deckBottom)
        {
            // Unlike DrawBitmap, this draws real 3D geometry: the deck end points are first made
            // relative to glControl.Origin.
            OpenGLHelperClass.CreateCylinder(texture, deckTop - glControl.Origin, deckBottom - glControl.Origin,
                _DeckBitmapRadius, 6, STIPPLE_BITMAP, CYLINDER_ENDCAP);
        }

        /// <summary>
        /// Right display - (all depth related)
        /// </summary>
        private TextBlock CreateRightBlock(Color foreColor, Color backColor)
        {
            // Entries go in a fixed order (ID, angle, elevation, diameter, length), and each is
            // added only when the blast's manager shows it.
            TextBlock block = TextBlock.CreateRightBlock();

            if (Blast.HoleVisibilityMgr.IsVisible(SPHoleVisibilityType.HoleLabels))
                block.Add(_Hole.HoleID, foreColor, glControl.BackColor);

            if (Blast.HoleVisibilityMgr.IsVisible(SPHoleVisibilityType.Angle))
                block.Add(UIEditControlsMgr.DecimalFormatStr("HOLE_ANGLE", _Hole.Angle, UnitType.Angle), foreColor,
                    backColor);

            if (Blast.HoleVisibilityMgr.IsVisible(SPHoleVisibilityType.Elevation))
                block.Add(UIEditControlsMgr.DecimalFormatStr("COORD", _Hole.Coords.Z, UnitType.Distance), foreColor,
                    backColor);

            if (Blast.HoleVisibilityMgr.IsVisible(SPHoleVisibilityType.Diameter))
                block.Add(UIEditControlsMgr.DecimalFormatStr("DIAMETER", _Hole.Diameter, UnitType.SmallDistance),
                    foreColor, backColor);

            if (Blast.HoleVisibilityMgr.IsVisible(SPHoleVisibilityType.Depth))
                block.Add(UIEditControlsMgr.DecimalFormatStr("HOLE_LENGTH", _Hole.Length, UnitType.Distance),
                    foreColor, backColor);

            return block;
        }

        /// <summary>
        /// Create the left text block.
        /// </summary>
        private TextBlock CreateLeftBlock(Color foreColor, Color backColor)
        {
            // Entries are added in the order of the checks below, so changing their order changes
            // the order of the lines on screen.
            TextBlock block = TextBlock.CreateLeftBlock();

            if (Blast.HoleVisibilityMgr.IsVisible(SPHoleVisibilityType.ExplosivesPerHole))
                block.Add(UIEditControlsMgr.DecimalFormatStr("DECK_WEIGHT", _Hole.ExplWeight, UnitType.Weight),
                    foreColor, backColor);

            // A sequence of 0 or less shows "?" in the layer colour. The else belongs to the inner
            // if, so nothing is added when Sequence is hidden.
            if (Blast.HoleVisibilityMgr.IsVisible(SPHoleVisibilityType.Sequence))
                if (_Hole.HoleFiringSequence < 1)
                    block.Add(UNKNOWN_VALUE, glControl.GetColor(_Hole.Layer.LayerColor), backColor);
                else
                    block.Add(_Hole.HoleFiringSequence.ToString(), glControl.GetColor(_Hole.Layer.LayerColor),
                        backColor);

            // All three per-charge strings are built in one pass. A separator is added before
            // every entry except the first, so there is none at the start or end.
            string explKg = string.Empty;
            string seqText = string.Empty;
            string delayNum = string.Empty;
            for (int i = 0; i < _Hole.Charges.Length; i++)
            {
                if (i != 0)
                    explKg += TEXT_SEPARATOR;
                // The weight is converted to display units and then formatted with the DECK_WEIGHT
                // format string.
                explKg += UnitsMgr.Convert(_Hole.Charges[i].ExplWeight, UnitType.Weight)
                    .ToString(UIEditControlsMgr.DecimalFormatStr("DECK_WEIGHT"));

                if (i != 0)
                    seqText += TEXT_SEPARATOR;
                // Only negative charge sequences count as unknown, so 0 is printed, unlike the
                // hole sequence check above.
                if (_Hole.Charges[i].Sequence < 0)
                    seqText += UNKNOWN_VALUE;
                else
                    seqText += _Hole.Charges[i].Sequence;

                if (i != 0)
                    delayNum += TEXT_SEPARATOR2;

                delayNum += _Hole.Charges[i].DelayNum;
            }

            // With no charges the loop leaves the strings empty, so "?" is put in so each label
            // still shows something.
            if (_Hole.Charges.Length == 0)
            {
                explKg = UNKNOWN_VALUE;
                seqText = UNKNOWN_VALUE;
                delayNum = UNKNOWN_VALUE;
            }

            if (Blast.HoleVisibilityMgr.IsVisible(SPHoleVisibilityType.ExplosivesPerDeck))
                block.Add(explKg, foreColor, backColor);

            if (Blast.HoleVisibilityMgr.IsVisible(SPHoleVisibilityType.ChargeSequence))
                block.Add(seqText, foreColor, backColor);

            if (Blast.HoleVisibilityMgr.IsVisible(SPHoleVisibilityType.InholeDelayNumbers))
                block.Add(delayNum, foreColor, backColor);

            //Nominal Time (SUrface) (red text - can be none sequence)
            if (Blast.HoleVisibilityMgr.IsVisible(SPHoleVisibilityType.SurfaceNominal))
            {
                // Rounded to a whole number, so 125.6 shows as "126". Times at or above
                // MAX_FIRING_TIME show "-".
                if (_Hole.NominalTime < BaseNode.MAX_FIRING_TIME)
                    block.Add(_Hole.NominalTime.ToString("F0"), Color.Red, backColor);
                else
                    block.Add(UNASSIGNED_TIME, Color.Red, backColor);
            }

            // Initiation point mean time (Hole Firing time)  - First or all (blue text) plus Safety (purple text), only connected can be non sequence
            if (Blast.HoleVisibilityMgr.IsVisible(SPHoleVisibilityType.InholeNominal))
            {
                // Takes the smallest positive charge MeanTime: times 0, 350 and 120 give 120. Zero
                // or negative times are skipped.
                if (BlastContext.Context.SPDesignData.ShowFirstTimeOnly)
                {
                    //find first init time on hole
                    double firstInitTime = BaseNode.MAX_FIRING_TIME;
                    for (int i = 0; i < _Hole.Charges.Length; i++)
                    {
                        if ((_Hole.Charges[i].MeanTime > 0.0) && (_Hole.Charges[i].MeanTime < firstInitTime))
                            firstInitTime = _Hole.Charges[i].MeanTime;
                    }

                    // If no positive time was found, an EBS loading shows "?" and any other shows
                    // "-".
                    if (firstInitTime < BaseNode.MAX_FIRING_TIME)
                        block.Add(firstInitTime.ToString("F0"), foreColor, backColor);
                    else
                    {
                        //No programming or valid positive time  
                        if (_Hole.Loading.ContainsEBS())
                            block.Add(UNKNOWN_VALUE, foreColor, backColor);
                        else
                            block.Add(UNASSIGNED_TIME, foreColor, backColor);
                    }
                }
                else
                {
                    //Show all operating times (includes safety)
                    for (int i = 0; i < _Hole.InitPoints.Length; i++)
                    {
                        // Purple marks safety initiation points and blue all others. There is one
                        // line per initiation point, in array order.
                        Color textColor;
                        string asterisk = string.Empty;

                        double holeTime;
                        if (_Hole.InitPoints[i].EBS)
                        {
                            // An EBS time is taken as it is. Other initiation times are relative
                            // and have the hole's MeanTime added: 25 plus a hole time of 100 shows
                            // 125.
                            holeTime = _Hole.InitPoints[i].MeanTime;
                            // An asterisk marks an EBS time that was set by hand, but only when
                            // MarkManualTimes is on.
                            if (!_Hole.InitPoints[i].AutoTime && BlastContext.Context.SPDesignData.MarkManualTimes)
                                asterisk = "*";
                        }
                        else if (_Hole.InitPoints[i].CordInit)
                        {
                            // The undefined marker is kept as it is and not offset, so the check
                            // below still recognises it.
                            if (_Hole.InitPoints[i].MeanTime == Galmevo.RMLibrary.ISResource.EBS_UNDEF_TIME)
                                holeTime = Galmevo.RMLibrary.ISResource.EBS_UNDEF_TIME;
                            else
                                holeTime = _Hole.InitPoints[i].MeanTime + _Hole.MeanTime;
                        }
                        else
                            holeTime = _Hole.InitPoints[i].MeanTime + _Hole.MeanTime;

                        //background colour and text colour and time
                        if (_Hole.InitPoints[i].Safety)
                            textColor = Color.Purple;
                        else
                            textColor = Color.Blue;

                        // The undefined marker is checked before the MAX_FIRING_TIME limit, so it
                        // always shows "?" rather than "-".
                        if (holeTime == Galmevo.RMLibrary.ISResource.EBS_UNDEF_TIME)
                            block.Add(UNKNOWN_VALUE, textColor, backColor);
                        else if (holeTime >= BaseNode.MAX_FIRING_TIME)
                            block.Add(UNASSIGNED_TIME, textColor, backColor);
                        else
                            block.Add(holeTime.ToString("F0") + asterisk, textColor, backColor);
                    }
                }
            }

            //show number of initiating points
            if (Blast.HoleVisibilityMgr.IsVisible(SPHoleVisibilityType.NumberOfDets))
                block.Add(_Hole.Loading.NumInitPoints.ToString(), Color.Red, backColor);

            //show ikon detonator ids
            if (Blast.HoleVisibilityMgr.IsVisible(SPHoleVisibilityType.IkonDetonatorIds))
            {
                // Only EBS initiation points are listed. IDs are printed as 8 upper-case hex
                // digits, so 255 shows "#000000FF", and an undefined ID shows "#?".
                for (int i = 0; i < _Hole.InitPoints.Length; i++)
                {
                    if (_Hole.InitPoints[i].EBS)
                    {
                        if (_Hole.InitPoints[i].IkonID == Galmevo.RMLibrary.ISResource.EBS_UNDEF_ID)
                            block.Add("#" + UNKNOWN_VALUE, foreColor, backColor);
                        else
                            block.Add("#" + _Hole.InitPoints[i].IkonID.ToString("X8"), foreColor, backColor);
                    }
                }
            }

            // The block can be empty when no left-side entries are visible.
            return block;
        }
        #endregion
    }
}
