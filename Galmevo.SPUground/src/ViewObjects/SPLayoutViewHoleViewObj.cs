/*
 * Renders one blast hole as a flat layout figure, on screen through OpenGL and onto paper or
 * images through GDI+. The hole's position is fetched fresh on every use from the plan-view
 * delegate by ring and hole index. Its X and Y place the collar and its Z is the track length laid
 * along screen Y, so the collar, the toe and any depth down the hole all come from that one
 * vector. The per-instance visibility set chooses which of collar, dashed design track, charges
 * and labels appear, and the hole-tracks flag adds times and deck products down the track. Label
 * building briefly overrides the blast's collar-times setting and restores it afterwards.
 */
using System.Collections.Generic;
using System.Drawing;
using OpenTK.Graphics.OpenGL;
using Galmevo.CommonDesign;
using Galmevo.CommonDesign.Classes;
using Galmevo.EVLibrary;
using Galmevo.EVLibrary.TextPrinter.Graphics;
using Galmevo.RMLibrary;
using Galmevo.SPUground.Classes;
using Galmevo.SPUground.Entities;
using QuateLio;
using Galmevo.WinForms;
using Drawing2D = System.Drawing.Drawing2D;
using Convert = System.Convert;
using Math = System.Math;
using DevExpress.XtraPrinting;
using Calnoza.Utils;


namespace Galmevo.SPUground.ViewObjects
{
  public class SPLayoutViewHoleViewObj : EVBaseViewObject, IViewObject
  {
    #region Private data

    /// <summary>
    /// Shared by the collar circle, the pick square and the grip tolerance; with 3 the pick square
    /// is 6 by 6 pixels and a grip hit allows 4 pixels on each axis.
    /// </summary>
    const int HOLE_RADIUS = 3; // in pixels

    /// <summary>
    /// Passed with the ring index to the plan-view delegate on every position lookup.
    /// </summary>
    private readonly int _HoleIndex;
    private readonly int _RingIndex;
    /// <summary>
    /// Supplied by the caller and consulted by both the OpenGL and print paths to decide which
    /// parts to draw.
    /// </summary>
    private readonly Set<SPHoleVisibilityType> _VisibilityOptions;
    /// <summary>
    /// When false, labels are built with inhole times forced to the collar and nothing is written
    /// down the track; when true, times and deck products can be drawn along the track.
    /// </summary>
    private readonly bool _ShowHoleTracks;
    /// <summary>
    /// A null return means the hole has no plan position, and then drawing, picking, printing and
    /// extents do nothing and grip checks return -1.
    /// </summary>
    private readonly GetHoleLocationPlanView _GetHoleLocationPlanView;
    /// <summary>
    /// Source of the label X and Y offsets, given in half-character units, and of the label
    /// rotation angle.
    /// </summary>
    private readonly SPHoleVisibility _HoleVisibilityMgr;
    #endregion

    #region Accessors

    /// <summary>
    /// Null if the entity is not an SPUGHole; most drawing members dereference it without a check.
    /// </summary>
    private SPUGHole SPHole => Entity as SPUGHole;

    /// <summary>
    /// The entity's owner cast to SPUGBlast; its design data and visibility manager drive label and
    /// time drawing.
    /// </summary>
    private SPUGBlast Blast => Entity.Owner as SPUGBlast;

    #endregion Accessors

    #region Constructor

    /// <summary>
    /// Only stores the arguments; positions are not cached, so whatever the delegate returns at
    /// draw time is what gets drawn.
    /// </summary>
    public SPLayoutViewHoleViewObj(BaseHole entity, IDataView viewer,
      SPHoleVisibility holeVisibility, Set<SPHoleVisibilityType> visibilityOptions,
      int holeIndex, int ringIndex, bool showHoleTracks,
      GetHoleLocationPlanView getHoleLocationPlanView)
    {
      Entity = entity;
      Viewer = viewer;
      _HoleVisibilityMgr = holeVisibility;
      _VisibilityOptions = visibilityOptions;
      _HoleIndex = holeIndex;
      _RingIndex = ringIndex;
      _ShowHoleTracks = showHoleTracks;
      _GetHoleLocationPlanView = getHoleLocationPlanView;
    }

    #endregion Constructor

    #region Drawing Methods

    /// <summary>
    /// Pick pass: registers this object, then draws the track line and a square over the collar. On
    /// a frozen layer nothing is registered, so the hole cannot be picked.
    /// </summary>
    public override void DrawForPicking()
    {
      if (Coords() == null)
      {
        return;
      }

      // Only draws the hole collar, hole track and toe location
      if (!SPHole.Layer.Frozen)
      {
        // Registered ahead of the track and collar geometry drawn below.
        glControl.AddSelectName(this, null);

        if (_VisibilityOptions.Contains(SPHoleVisibilityType.HoleDesignTrack)) // hole track
        {
          GL.Begin(PrimitiveType.LineStrip);
          GL.Vertex3(glControl.WorldToVector3(Coords()));
          GL.Vertex3(glControl.WorldToVector3(ToePt()));
          GL.End();
        }

        if (_VisibilityOptions.Contains(SPHoleVisibilityType.HoleCollar)) // Collar
        {
          Point collar = default;

          if (glControl.WorldToGLScreen(Coords(), out collar))
          {
            // Square centred on the collar, e.g. a collar at (100, 50) gives a rectangle at (97,
            // 47) of size 6 by 6.
            Rectangle r = new Rectangle(collar.X - HOLE_RADIUS, collar.Y - HOLE_RADIUS, HOLE_RADIUS * 2, HOLE_RADIUS * 2);
            glControl.DrawSelectionRectangle(r);
          }
        }
      }
    }

    public override void Draw(Set<ViewObjectMode> mode)
    {
      if (Coords() == null)
      {
        return;
      }

      // Draw state draws the hole collars, track and toe

      GL.Color3(glControl.GetColor(SPHole.Layer.LayerColor));
      // Line width and stipple are reset so state left by earlier objects does not leak into the
      // collar and track.
      GL.LineWidth(1);
      GL.Disable(EnableCap.LineStipple);

      // hole collar
      if (_VisibilityOptions.Contains(SPHoleVisibilityType.HoleCollar))
      {
        DrawHole(Coords());
      }

      // Draw line as dashed to indicate design track rather than solid which indicates charge areas
      if (_VisibilityOptions.Contains(SPHoleVisibilityType.HoleDesignTrack))
      {
        // Switched back to solid right after the track so the charge lines and later objects are
        // not dashed.
        glControl.SetLineStyle(BaseLayer.LayerLineStyle.DASHEDLINE);
        GL.Begin(PrimitiveType.LineStrip);
        GL.Vertex3(glControl.WorldToVector3(Coords()));
        GL.Vertex3(glControl.WorldToVector3(ToePt()));
        GL.End();
        glControl.SetLineStyle(BaseLayer.LayerLineStyle.SOLIDLINE);
      }

      // draw charges for this hole
      if (SPHole.Charges.Length > 0 && _VisibilityOptions.Contains(SPHoleVisibilityType.Charges))
      {
        // Charges are drawn as thicker red segments over the track; width is put back to 1
        // afterwards.
        GL.Color3(glControl.GetColor(Color.Red));
        GL.Disable(EnableCap.LineStipple);
        GL.LineWidth(2);

        foreach (ChargeInfo charge in SPHole.Charges)
        {
          GL.Begin(PrimitiveType.LineStrip);
          // Each segment runs from the charge's start depth to its end depth, mapped
          // proportionally onto the drawn track.
          GL.Vertex3(glControl.WorldToVector3(PointAlongHole(charge.StartDepth)));
          GL.Vertex3(glControl.WorldToVector3(PointAlongHole(charge.EndDepth)));
          GL.End();
        }
        GL.LineWidth(1);
      }

      if (SPHole.Layer.ShowLabels)
      {
        TextBlock leftBlock = null;
        Color textcolor = glControl.GetColor(Color.Blue);
        TextBlock rightBlock = null;

        if (_VisibilityOptions.Contains(SPHoleVisibilityType.HoleLabels))
        {
          // The blast setting is saved and forced on when tracks are hidden, so the text blocks
          // carry the inhole times at the collar; it is restored straight after so the override
          // does not reach the down-track check below or other views.
          bool showToeTimeSAved = Blast.SPDesignData.ShowInholeTimesAtCollar;
          if (!_ShowHoleTracks)
          {
            Blast.SPDesignData.ShowInholeTimesAtCollar = true;
          }
          leftBlock = SPHole.GetLeftTextBlock(textcolor, glControl.BackColor);
          rightBlock = SPHole.GetRightTextBlock(textcolor, glControl.BackColor);
          Blast.SPDesignData.ShowInholeTimesAtCollar = showToeTimeSAved;
        }
        else if (_VisibilityOptions.Contains(SPHoleVisibilityType.SimpleLabel))
        {
          // The simple label carries only the hole ID, in a right-hand block.
          rightBlock = TextBlock.CreateRightBlock();
          rightBlock.Add(SPHole.HoleID, textcolor, glControl.BackColor);
        }

        Point pt = default;
        if (glControl.WorldToGLScreen(Coords(), out pt))
        {
          if (Blast != null)  // Flat
          {
            // Offsets are scaled from the size of "A": with a width of 8 and a TextXOffset of 3,
            // textX is 8 * 3 / 2 = 12 pixels. The left block moves by +textX and the right block
            // by -textX, mirroring them about the collar.
            RectangleF sizeBase = glControl.MeasureString("A");

            int textX = Convert.ToInt32(sizeBase.Width * Convert.ToSingle(_HoleVisibilityMgr.TextXOffset) / 2.0);
            int textY = Convert.ToInt32(sizeBase.Height * Convert.ToSingle(_HoleVisibilityMgr.TextYOffset) / 2.0);

            leftBlock?.Draw(glControl, pt, textX, textY, _HoleVisibilityMgr.TextAngle);
            rightBlock?.Draw(glControl, pt, -textX, textY, _HoleVisibilityMgr.TextAngle);
          }
          else // not Flat
          {
            // Without a blast owner the blocks sit on the collar with no offset or rotation.
            leftBlock?.Draw(glControl, pt, 0, 0, 0.0);
            rightBlock?.Draw(glControl, pt, 0, 0, 0.0);
          }
        }

        // Track Times are always Draw if ShowHoleTracks is true
        if (_ShowHoleTracks && !Blast.SPDesignData.ShowInholeTimesAtCollar)
        {
          // Only reached when tracks are shown and the restored blast setting keeps times off the
          // collar.
          DrawTimesDownHole();
        }

        // Draw deck product
        if (_ShowHoleTracks && Blast.HoleVisibilityMgr.IsVisible(SPHoleVisibilityType.DeckProduct))
        {
          DrawDeckProductsDownHole();
        }
      }
    }

    /// <summary>
    /// Returns 0 for the collar, 1 for the toe, or -1. The nearer of the two in screen distance is
    /// chosen, then it must lie within HOLE_RADIUS + 1 pixels on both axes: mouse (102, 53) against
    /// a collar at (100, 50) gives dx 2 and dy 3, so 0 is returned.
    /// </summary>
    public override int CheckGrips(int mouseX, int mouseY) // return number grip
    {
      T3DVector collarCoord = Coords();
      if (collarCoord == null)
      {
        return -1;
      }

      double distexcess = double.MaxValue;
      int target = -1;

      List<T3DVector> pt = new List<T3DVector> { collarCoord, ToePt() };
      for (int i = 0; i < pt.Count; i++)
      {
        float screenx, screeny;
        glControl.WorldToScreen(pt[i], out screenx, out screeny);
        double valuetodist = Math.Sqrt(Math.Pow(screenx - mouseX, 2) + Math.Pow(screeny - mouseY, 2));
        if (valuetodist < distexcess)
        {
          target = i;
          distexcess = valuetodist;
        }
      }

      // Too far away
      if (target == (-1))
      {
        return -1;
      }

      // The box test uses the integer screen point of the chosen grip rather than the float
      // distance used to pick it.
      Point x = glControl.WorldToScreen(pt[target]);

      if (Math.Abs(x.X - mouseX) <= (HOLE_RADIUS + 1) && Math.Abs(x.Y - mouseY) <= (HOLE_RADIUS + 1))
      {
        return target;
      }
      return -1;
    }

    /// <summary>
    /// Both collar and toe are included, each with Z of 0, so the extents cover the whole drawn
    /// track.
    /// </summary>
    public override void GetExtents(T3DRectPrism rect)
    {
      if (Coords() != null)
      {
        rect.Include(Coords());
        rect.Include(ToePt());
      }
    }

    #endregion Drawing Methods

    #region private Methods

    /// <summary>
    /// Returns a new set holding the collar and design-track options.
    /// </summary>
    private Set<SPHoleVisibilityType> DefaultVisibilityOptions()
    {
      Set<SPHoleVisibilityType> obj = new Set<SPHoleVisibilityType>
      {
        SPHoleVisibilityType.HoleCollar, 
        SPHoleVisibilityType.HoleDesignTrack
      };
      return obj;
    }

    // Draw a circle and then a point at the collar
    private void DrawHole(T3DVector p)
    {
      // The outline uses the layer colour and the fill the background colour, unless collar
      // colour-coding or the colour legend is on, in which case the fill comes from the hole-type
      // colour table.
      Color c = glControl.GetColor(Layer.LayerColor);
      Color fillcol = glControl.GetBackgroundColor(Color.White);

      if (SPUGUserSettings.User_ColourCodeCollars || Blast.HoleVisibilityMgr.IsVisible(SPHoleVisibilityType.HoleColorLegend))
      {
        fillcol = glControl.GetColor(SPUGHole.COLLAR_COLOURS[SPHole.HoleType]);
      }

      Point collarPt = default;
      // Nothing is drawn when the collar does not project to a screen point.
      if (glControl.WorldToGLScreen(p, out collarPt))
      {
        GL.Color3(c);
        GL.LineWidth(1.0f);
        // The circle and fill point are drawn in 2D screen space between Prepare2DGraphics and
        // End2DGraphics.
        glControl.Prepare2DGraphics();
        glControl.DrawCircle2D(collarPt.X, collarPt.Y, HOLE_RADIUS, false);

        GL.Color3(fillcol);
        GL.PointSize(5f);
        GL.Begin(PrimitiveType.Points);
        // Offset by half a pixel so the 5-pixel point is centred on the collar pixel inside the
        // circle.
        GL.Vertex2((double)collarPt.X + 0.5, (double)collarPt.Y + 0.5);
        GL.End();
        GL.PointSize(1.0f);

        glControl.End2DGraphics();
      }
    }

    /// <summary>
    /// Collar position: the delegate's X and Y with Z flattened to 0.
    /// </summary>
    private T3DVector Coords()
    {
      T3DVector vector = _GetHoleLocationPlanView(_RingIndex, _HoleIndex);

      if (vector == null)
      {
        return null;
      }
      return new T3DVector(vector.X, vector.Y, 0.0);
    }

    /// <summary>
    /// Toe position: Z is added to Y, so (10, 20, 15) gives a toe at (10, 35, 0).
    /// </summary>
    private T3DVector ToePt()
    {
      T3DVector vector = _GetHoleLocationPlanView(_RingIndex, _HoleIndex);

      if (vector == null)
      {
        return null;
      }
      return new T3DVector(vector.X, vector.Y + vector.Z, 0.0);
    }

    /// <summary>
    /// Maps a depth to the track by its fraction of the hole length: with Z 15, Length 30 and dist
    /// 10 the point is at Y + 5.
    /// </summary>
    private T3DVector PointAlongHole(double dist)
    {
      T3DVector vector = _GetHoleLocationPlanView(_RingIndex, _HoleIndex);

      if (vector == null)
      {
        return null;
      }
      return new T3DVector(vector.X, vector.Y + vector.Z * dist / SPHole.Length, 0.0);
    }

    /// <summary>
    /// Writes each deck's explosive abbreviation at the deck centre; decks whose lookup colour has
    /// zero alpha are skipped.
    /// </summary>
    private void DrawDeckProductsDownHole()
    {
      foreach (var deck in SPHole.Loading.Decks)
      {
        Color color = LoadingColourLookup.GetDeckColor(deck);
        if (color.A > 0)
        {
          GL.Color3(glControl.GetColor(color));
          T3DVector pt = PointAlongHole(deck.DeckCentre);
          glControl.DrawString(deck.Explosive.Abbrev, pt.X, pt.Y, pt.Z, glControl.GetColor(Color.Blue));
        }
      }
    }

    /// <summary>
    /// Two modes. With ShowFirstTimeOnly, one time is written at the end depth of each charge.
    /// Otherwise each initiator gets its time and/or depth at its own depth. Offsets match the
    /// collar labels.
    /// </summary>
    private void DrawTimesDownHole()
    {
      string strToeTime;
      double dTime;

      Color textColor;
      RectangleF sizeBase = glControl.MeasureString("A");
      int textX = Convert.ToInt32(sizeBase.Width * Convert.ToSingle(_HoleVisibilityMgr.TextXOffset) / 2.0);
      int textY = Convert.ToInt32(sizeBase.Height * Convert.ToSingle(_HoleVisibilityMgr.TextYOffset) / 2.0);

      // if charging format then just show the charging times as per first charge MeanTime
      if (BlastContext.Context.SPDesignData.ShowFirstTimeOnly)
      {
        if (Blast.HoleVisibilityMgr.IsVisible(SPHoleVisibilityType.InholeNominal))
        {
          // Blue for Nominal Times
          foreach (var chg in SPHole.Charges)
          {
            dTime = chg.MeanTime;
            // White on a black background, blue otherwise.
            textColor = glControl.BlackBackground ? Color.White : Color.Blue;

            // An undefined time prints " ?", a time at or past the firing limit prints " -", and
            // anything else prints rounded milliseconds, e.g. 25.4 becomes " 25ms".
            if (dTime == ISResource.EBS_UNDEF_TIME)
              strToeTime = " ?";
            else if (dTime >= BaseNode.MAX_FIRING_TIME)
              strToeTime = " -";
            else
              strToeTime = string.Format(" {0:F0}ms", dTime);

            Point pt = default;
            // Each label is skipped if its point does not project to the screen.
            if (glControl.WorldToGLScreen(PointAlongHole(chg.EndDepth), out pt))
            {
              glControl.DrawString(new string[1] { strToeTime }, pt, _HoleVisibilityMgr.TextAngle,
                -textX, textY, sizeBase.Height, new Color[1] { glControl.GetColor(textColor) }, new Color[1] { glControl.BackColor },
                TextAlignment.ALIGNMENT_LEFT);
            }
          }
        }
      }
      else // otherwise show the timing at the initiator point
      {
        if (!Blast.SPDesignData.ShowInholeTimesAtCollar)
        {
          foreach (var init in SPHole.InitPoints)
          {
            string strtimingtext = "";
            string strDepthText = "";
            textColor = glControl.BlackBackground ? Color.White : Color.Blue;

            if (Blast.HoleVisibilityMgr.IsVisible(SPHoleVisibilityType.InholeNominal))
            {
              // Only EBS initiators supply a program time; any other initiator stays undefined and
              // shows " ?".
              dTime = ISResource.EBS_UNDEF_TIME;

              if (init.EBS)
              {
                dTime = init.InitPt.ProgramTime;
              }

              if (dTime == ISResource.EBS_UNDEF_TIME)
              {
                strtimingtext = " ?";
              }
              else if (dTime >= BaseNode.MAX_FIRING_TIME)
              {
                strtimingtext = " -";
              }
              else
              {
                strtimingtext = $" {dTime:F0}ms";

                // The safety colour is applied only to defined, in-range times.
                if (init.Safety)
                {
                  textColor = glControl.BlackBackground ? Color.Yellow : Color.Purple;
                }
              }
            }

            if (Blast.HoleVisibilityMgr.IsVisible(SPHoleVisibilityType.InitiatorDepth))
            {
              // Depth is measured from the collar or, when the preference is off, from the toe as
              // length minus depth.
              double dDepth = Blast.SPDefaultValues.LoadingChartPrefs.DepthsFromCollar ? init.Depth : SPHole.Length - init.Depth;
              strDepthText = UnitsMgr.DisplayStrWithUnits(dDepth, UnitType.DISTANCE, "F1");
            }

            // "@" joins time and depth only when both are present; otherwise whichever one exists
            // is shown, or an empty string.
            var outputText = (strtimingtext != "" && strDepthText != "") ?
              strtimingtext + "@" + strDepthText :
              strtimingtext + strDepthText;

            Point pt = default;
            if (glControl.WorldToGLScreen(PointAlongHole(init.Depth), out pt))
            {
              glControl.DrawString(new[] { outputText }, pt, _HoleVisibilityMgr.TextAngle,
                -textX, textY, sizeBase.Height, new Color[1] { glControl.GetColor(textColor) }, new Color[1] { glControl.BackColor },
                TextAlignment.ALIGNMENT_LEFT);
            }
          }
        }
      }
    }

    /// <summary>
    /// GDI+ counterpart of Draw for printing and image export. A screenPrint of 0 enlarges the
    /// collar for drawn images. Here the track is drawn from stemming decks and the charges from
    /// all coloured decks.
    /// </summary>
    internal void PrintRender(Graphics gr, Rectangle rect,
      IScalePrintViewport viewport, float screenPrint)
    {
      if (Coords() == null)
      {
        return;
      }

      // Dash patterns are in multiples of the pen width: 2 on, 4 off for air decks; 4 on, 2 off
      // for other stemming.
      float[] patternStemming = new float[2];
      patternStemming[0] = 2;
      patternStemming[1] = 4;

      float[] patternDeck = new float[2];
      patternDeck[0] = 4;
      patternDeck[1] = 2;

      // hole collar first
      if (_VisibilityOptions.Contains(SPHoleVisibilityType.HoleCollar))
      {
        Color collarcolor = viewport.CheckPrintColor(Layer.LayerColor);

        Color fillcolor = Color.White;
        if (SPUGUserSettings.User_ColourCodeCollars || Blast.HoleVisibilityMgr.IsVisible(SPHoleVisibilityType.HoleColorLegend))
        {
          fillcolor = viewport.CheckPrintColor(SPUGHole.COLLAR_COLOURS[SPHole.HoleType]);
        }

        // the holle radius within the plot region need to be computed differently
        float radiusImage = GraphicsUnitConverter.Convert(1.0f, GraphicsUnit.Millimeter, GraphicsUnit.Display);

        if (screenPrint == 0.0f)
        {
          radiusImage *= 2.5f; // additional size for drawing instead of printing
        }

        // Only draws the hole collar, hole track and toe location
        using (Pen pen = new Pen(collarcolor))
        using (Brush fillbrush = new SolidBrush(fillcolor))
        {
          Point pt = viewport.WorldToRect(Coords(), rect);
          // The extra 1 in width and height keeps a full diameter once the outline is drawn.
          RectangleF r = new RectangleF(pt.X - radiusImage, pt.Y - radiusImage, radiusImage * 2 + 1, radiusImage * 2 + 1);
          gr.FillEllipse(fillbrush, r);
          gr.DrawEllipse(pen, r);
        }
      }

      // hole track
      if (_VisibilityOptions.Contains(SPHoleVisibilityType.HoleDesignTrack))
      {
        using (Pen lnpen = new Pen(viewport.CheckPrintColor(Color.Black), 2.0f))
        using (Pen dumpen = new Pen(viewport.CheckPrintColor(Color.Black), 2.0f))
        {
          lnpen.DashStyle = Drawing2D.DashStyle.Custom;
          lnpen.DashPattern = patternStemming;

          dumpen.DashStyle = Drawing2D.DashStyle.Custom;
          dumpen.DashPattern = patternDeck;

          Pen p;
          // Only stemming decks are drawn as the track, each as its own segment, so there is no
          // single line from collar to toe.
          foreach (var deck in SPHole.Loading.Decks)
          {
            if (deck.Explosive.Stemming)
            {
              p = deck.Explosive.IsAir() ? lnpen : dumpen;
              T3DVector pt1 = PointAlongHole(deck.DeckStart);
              T3DVector pt2 = PointAlongHole(deck.DeckEnd);
              gr.DrawLine(p, viewport.WorldToRect(pt1, rect), viewport.WorldToRect(pt2, rect));
            }
          }
        }
      }

      // charges in this hole
      if (SPHole.Charges.Length > 0 && _VisibilityOptions.Contains(SPHoleVisibilityType.Charges))
      {
        using (Pen penCharge = new Pen(viewport.CheckPrintColor(Color.Red), 2.0f))
        {
          // The charge count only gates this block; the segments come from every deck whose lookup
          // colour has nonzero alpha, each drawn in that colour.
          foreach (var deck in SPHole.Loading.Decks)
          {
            Color color = LoadingColourLookup.GetDeckColor(deck);
            if (color.A > 0)
            {
              penCharge.Color = viewport.CheckPrintColor(color);
              T3DVector pt1 = PointAlongHole(deck.DeckStart);
              T3DVector pt2 = PointAlongHole(deck.DeckEnd);
              gr.DrawLine(penCharge, viewport.WorldToRect(pt1, rect), viewport.WorldToRect(pt2, rect));
            }
          }
        }
      }

      // Text
      if (SPHole.Layer.ShowLabels)
      {
        TextBlock leftBlock = null;
        // Labels print in black on white, whatever the screen background is.
        Color textcolor = viewport.CheckPrintColor(Color.Black);
        TextBlock rightBlock = null;

        if (_VisibilityOptions.Contains(SPHoleVisibilityType.HoleLabels))
        {
          bool showToeTimeSAved = Blast.SPDesignData.ShowInholeTimesAtCollar;
          if (!_ShowHoleTracks)
          {
            Blast.SPDesignData.ShowInholeTimesAtCollar = true;
          }
          leftBlock = SPHole.GetLeftTextBlock(textcolor, Color.White);
          rightBlock = SPHole.GetRightTextBlock(textcolor, Color.White);
          Blast.SPDesignData.ShowInholeTimesAtCollar = showToeTimeSAved;
        }
        else if (_VisibilityOptions.Contains(SPHoleVisibilityType.SimpleLabel))
        {
          rightBlock = TextBlock.CreateRightBlock();
          rightBlock.Add(SPHole.HoleID, textcolor, Color.White);
        }

        var pt = viewport.WorldToRect(Coords(), rect);
        // when exporting a picture for the report or for windows
        if (Blast != null) // Flat
        {
          // Offsets are measured with the OpenGL control's font, as on screen, even though the
          // output is GDI+.
          RectangleF sizeBase = glControl.MeasureString("A");

          int textX = Convert.ToInt32(sizeBase.Width * Convert.ToSingle(_HoleVisibilityMgr.TextXOffset) / 2.0);
          int textY = Convert.ToInt32(sizeBase.Height * Convert.ToSingle(_HoleVisibilityMgr.TextYOffset) / 2.0);

          leftBlock?.PrintRender(gr, viewport, pt, textX, textY, _HoleVisibilityMgr.TextAngle);
          rightBlock?.PrintRender(gr, viewport, pt, -textX, textY, _HoleVisibilityMgr.TextAngle);
        }
        else // not Flat
        {
          leftBlock?.PrintRender(gr, viewport, pt, 0, 0, 0.0);
          rightBlock?.PrintRender(gr, viewport, pt, 0, 0, 0.0);
        }

        // Track Times are always Draw if ShowHoleTracks is true
        if (_ShowHoleTracks && !Blast.SPDesignData.ShowInholeTimesAtCollar)
        {
          // Unlike the screen path, deck product abbreviations are not printed.
          PrintTimesDownHole(gr, rect, viewport);
        }
      }
    }

    /// <summary>
    /// Print version of DrawTimesDownHole with fixed colours: blue, or purple for safety
    /// initiators. Every label is placed, since WorldToRect returns a point with no visibility
    /// test.
    /// </summary>
    private void PrintTimesDownHole(Graphics gr, Rectangle rect, IScalePrintViewport viewport)
    {
      string strInholeTime;
      double dTime;

      Color textColor;
      // if charging format then just show the charging times as per first charge MeanTime
      if (BlastContext.Context.SPDesignData.ShowFirstTimeOnly)
      {
        if (Blast.HoleVisibilityMgr.IsVisible(SPHoleVisibilityType.InholeNominal))
        {
          // Blue for Nominal Times
          foreach (var chg in SPHole.Charges)
          {
            dTime = chg.MeanTime;
            textColor = Color.Blue;
            if (dTime == ISResource.EBS_UNDEF_TIME)
              strInholeTime = " ?";
            else if (dTime >= BaseNode.MAX_FIRING_TIME)
              strInholeTime = " -";
            else
              strInholeTime = string.Format(" {0:F0}ms", dTime);

            Point pt = viewport.WorldToRect(PointAlongHole(chg.EndDepth), rect);
            PrintRenderString(gr, strInholeTime, pt, StringAlignment.Near, textColor);
          }
        }
      }
      else // otherwise show the timing at the initiator point
      {
        if (!Blast.SPDesignData.ShowInholeTimesAtCollar)
        {
          foreach (var init in SPHole.InitPoints)
          {
            string strtimingtext = "";
            string strDepthText = "";
            textColor = Color.Blue;

            if (Blast.HoleVisibilityMgr.IsVisible(SPHoleVisibilityType.InholeNominal))
            {
              dTime = ISResource.EBS_UNDEF_TIME;
              if (init.EBS)
              {
                dTime = init.InitPt.ProgramTime;
              }

              if (dTime == ISResource.EBS_UNDEF_TIME)
              {
                strtimingtext = " ?";
              }
              else if (dTime >= BaseNode.MAX_FIRING_TIME)
              {
                strtimingtext = " -";
              }
              else
              {
                strtimingtext = string.Format(" {0:F0}ms", dTime);
                if (init.Safety)
                  textColor = Color.Purple;
              }
            }

            if (Blast.HoleVisibilityMgr.IsVisible(SPHoleVisibilityType.InitiatorDepth))
            {
              double dDepth = Blast.SPDefaultValues.LoadingChartPrefs.DepthsFromCollar ? init.Depth : SPHole.Length - init.Depth;
              strDepthText = UnitsMgr.DisplayStrWithUnits(dDepth, UnitType.DISTANCE, "F1");
            }

            var outputText = !strtimingtext.Equals("") && !strDepthText.Equals("") ?
              strtimingtext + "@" + strDepthText :
              strtimingtext + strDepthText;

            Point pt = viewport.WorldToRect(PointAlongHole(init.Depth), rect);
            PrintRenderString(gr, outputText, pt, StringAlignment.Near, textColor);
          }
        }
      }
    }

    /// <summary>
    /// Works out the same half-character offsets as the screen labels and prints in the control's
    /// print font using the manager's text angle.
    /// </summary>
    public void PrintRenderString(Graphics gr, string str, Point p, StringAlignment alignment, Color color)
    {
      RectangleF sizeBase = glControl.MeasureString("A");

      int textX = Convert.ToInt32(sizeBase.Width * Convert.ToSingle(_HoleVisibilityMgr.TextXOffset) / 2.0);
      int textY = Convert.ToInt32(sizeBase.Height * Convert.ToSingle(_HoleVisibilityMgr.TextYOffset) / 2.0);

      PrintRenderString(gr, str, p, glControl.TextPrintFont, alignment, color, textX, textY, _HoleVisibilityMgr.TextAngle);
    }

    /// <summary>
    /// Offsets the text from p by half a character: left-aligned text starts half an "A" width to
    /// the right and is raised half a line height; far-aligned text ends half a width to the left;
    /// centred text is raised a full line height. dx and dy are added on top.
    /// </summary>
    public void PrintRenderString(Graphics gr, string str, Point p, Font font, StringAlignment alignment, Color color, int dx, int dy, double angle)
    {
      SizeF sizeBase = gr.MeasureString("A", font);

      int dxsize = Convert.ToInt32(sizeBase.Width) / 2;
      int dyabove = Convert.ToInt32(sizeBase.Height);

      sizeBase = gr.MeasureString(str, font);

      int dybase;
      int dxstr;

      switch (alignment)
      {
        case StringAlignment.Far:  // Right Aligned
          dybase = (dyabove + 1) / 2;
          dxstr = -Convert.ToInt32(sizeBase.Width) - dxsize;
          break;

        case StringAlignment.Center:  // Centered Aligned
          dybase = dyabove;
          dxstr = -Convert.ToInt32(sizeBase.Width / 2.0f);
          break;

        default:  // Left Aligned
          dybase = (dyabove + 1) / 2;
          dxstr = dxsize;
          break;
      }

      // The transform is saved before the translate and rotate and put back at the end, so later
      // drawing on gr is unaffected.
      var mat = gr.Transform;
      gr.TranslateTransform(p.X, p.Y);

      if (angle != 0.0)
      {
        // Rotation is about p, because the translation is applied first.
        gr.RotateTransform((float)angle);
      }

      var format = new StringFormat() { Alignment = alignment };

      using (Brush textBrush = new SolidBrush(color))
      {
        gr.DrawString(str, font, textBrush,
          new PointF(dx + dxstr, dy - dybase), format);
        dybase -= dyabove - 2;
      }

      gr.Transform = mat;
    }

    #endregion private Methods

    #region ShowSelection

    /// <summary>
    /// Draws no selection highlight for a hole.
    /// </summary>
    public override void ShowSelection()
    {
    }

    #endregion ShowSelection
  }
}
