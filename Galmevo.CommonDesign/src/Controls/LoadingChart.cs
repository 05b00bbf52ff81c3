/*
 * Draws a vertical cross-section of one blast hole, showing decks, water, initiation points, the
 * hole ID, the diameter and depth labels, onto any Graphics target. The same drawing is used for
 * on-screen painting, bitmaps, clipboard images and metafiles. The loading comes either from a
 * HoleLoading or from hole data that carries its own loading, and GetLoading prefers the hole
 * data. Draw first works out the pixel geometry fields (_HoleTop, _HoleBot, _HoleLeft, _HoleRight,
 * _HoleCentre) for the given rectangle. GetDepthY then reads those fields, so it only gives
 * meaningful values during or after a Draw call. Display options arrive through the individual
 * properties or all at once through SetOptions.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Collections.Generic;
using System.ComponentModel;
using Calnoza.Utils;
using QuateLio;
using Galmevo.RMLibrary;
using Galmevo.WinForms;
using Galmevo.CommonDesign.Classes;
using Galmevo.CommonDesign.Properties;

namespace Galmevo.CommonDesign.Controls
{
    /// <summary>
    /// Panel that paints the loading chart itself. Every layout value is recomputed from the client
    /// rectangle on each paint, so nothing here holds a fixed size.
    /// </summary>
    public class LoadingChart : System.Windows.Forms.Panel
    {
        private readonly Color BACKGROUND_COLOR = Color.Wheat;

        /// <summary>
        /// Hole data source. When it is set, its Loading, HoleID, angle and water figures take
        /// precedence over _Loading, HoleID and _WaterAmt.
        /// </summary>
        private IBlastHoleData _HoleData;
        public string HoleID { get; set; }
        /// <summary>
        /// Loading used when no hole data is assigned; SetLoading also fills it from an
        /// IHoleLoading wrapper.
        /// </summary>
        private HoleLoading _Loading;
        private LoadDiaShowPosition _ISDataPosition;
        private LoadDiaShowPosition _ExplDataPosition = LoadDiaShowPosition.ShowOnRight;
        private LoadDiaShowPosition _DepthPosition = LoadDiaShowPosition.ShowOnLeft;
        private LoadDiaShowPosition _UngassedCollarPosition = LoadDiaShowPosition.ShowOnLeft;
        private bool _DrawUpholesInverted;
        /// <summary>
        /// These flags start from the LoadingChartPrefs defaults so a chart drawn without
        /// SetOptions matches the default preferences. ShowIS and ShowExpl are on unless the
        /// default position for that label set is NoShow.
        /// </summary>
        private bool _ShowHoleID = LoadingChartPrefs.DEF_ShowHoleId;
        private bool _ShowIS = LoadingChartPrefs.DEF_InitSys != LoadDiaShowPosition.NoShow;
        private bool _ShowExpl = LoadingChartPrefs.DEF_Explos != LoadDiaShowPosition.NoShow;
        private bool _ShowWater = LoadingChartPrefs.DEF_ShowWater;
        private bool _ShowDiam = LoadingChartPrefs.DEF_ShowDiameter;
        private bool _ShowInitiatorDepth = LoadingChartPrefs.DEF_ShowInitiatorDepth;
        private bool _ShowDetNumber = LoadingChartPrefs.DEF_ShowDetNumber;

        /// <summary>
        /// When true, initiator depth labels are measured from the collar; when false, from the toe
        /// (hole length minus point depth).
        /// </summary>
        private bool _DepthFromCollar = true;
        /// <summary>
        /// Pixel geometry of the hole, written by Draw on each call and read by GetDepthY. After an
        /// invert, _HoleTop holds the larger (lower on screen) y value.
        /// </summary>
        private int _HoleCentre;
        private int _HoleTop;
        private int _HoleBot;
        private int _HoleLeft;
        private int _HoleRight;
        /// <summary>
        /// Set per Draw when upholes are drawn inverted and the hole angle exceeds π/2. It swaps
        /// the collar and toe ends on screen.
        /// </summary>
        private bool _Invert;
        /// <summary>
        /// Selects the larger set of size constants in Draw (for example a hole width of 100
        /// instead of 20).
        /// </summary>
        private bool _Printing;
        /// <summary>
        /// Set by the static image and metafile builders. It widens the hole, changes deck labels
        /// to the report layout and hides very short decks' labels.
        /// </summary>
        private bool _Reporting;
        /// <summary>
        /// Water height from the toe, used for the water casing only when no hole data is assigned.
        /// </summary>
        private double _WaterAmt;

        //These properties are required so that when the user changes the global user settings
        //this control knows about it.
        [System.ComponentModel.Browsable(true)]
        public bool ShowHoleID
        {
            get { return _ShowHoleID; }
            set 
            { 
                _ShowHoleID = value;
            }
        }

        [System.ComponentModel.Browsable(true)]
        public bool ShowIS
        {
            get { return _ShowIS; }
            set { _ShowIS = value; }
        }

        [System.ComponentModel.Browsable(true)]
        public bool ShowExpl
        {
            get { return _ShowExpl; }
            set { _ShowExpl = value; }
        }

        [System.ComponentModel.Browsable(true)]
        public bool ShowWater
        {
            get { return _ShowWater; }
            set { _ShowWater = value; }
        }

        [System.ComponentModel.Browsable(true)]
        public bool ShowDiameter
        {
            get { return _ShowDiam; }
            set { _ShowDiam = value; }
        }

        [System.ComponentModel.Browsable(true)]
        public bool ShowInitiatorDepth
        {
            get { return _ShowInitiatorDepth; }
            set { _ShowInitiatorDepth = value; }
        }

        [System.ComponentModel.Browsable(true)]
        public bool ShowDetNumber
        {
            get { return _ShowDetNumber; }
            set { _ShowDetNumber = value; }
        }

        [System.ComponentModel.Browsable(true)]
        public bool DrawUpholesInverted 
        {
            get { return _DrawUpholesInverted; } 
            set { _DrawUpholesInverted = value; } 
        }

        [System.ComponentModel.Browsable(true)]
        public bool DepthFromCollar
        {
            get { return _DepthFromCollar; }
            set { _DepthFromCollar = value; }
        }
        [System.ComponentModel.Browsable(true)]
        public LoadDiaShowPosition ISDataPosition
        {
            get { return _ISDataPosition; }
            set { _ISDataPosition = value; }
        }

        [System.ComponentModel.Browsable(true)]
        public LoadDiaShowPosition ExplDataPosition
        {
            get { return _ExplDataPosition; }
            set { _ExplDataPosition = value; }
        }

        [System.ComponentModel.Browsable(true)]
        public LoadDiaShowPosition DepthPosition
        {
            get { return _DepthPosition; }
            set { _DepthPosition = value; }
        }

        [System.ComponentModel.Browsable(true)]
        public LoadDiaShowPosition UngassedCollarPosition
        {
            get { return _UngassedCollarPosition; }
            set { _UngassedCollarPosition = value; }
        }

        /// <summary>
        /// Typed as object so a HoleLoading, an IHoleLoading or an IBlastHoleData can be assigned.
        /// Reading it returns the resolved HoleLoading, not the object that was assigned.
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public object Loading
        {
            get { return this.GetLoading(); }
            set { this.SetLoading(value); }
        }

        /// <summary>
        /// Not shown in the designer; it switches Draw to the larger printing dimensions.
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public bool Printing
        {
            get { return _Printing; }
            set { _Printing = value; }
        }

        /// <summary>
        /// Not shown in the designer; the static image builders set it to true before drawing.
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public bool Reporting
        {
            get { return _Reporting; }
            set { _Reporting = value; }
        }

        /// <summary>
        /// Only read by Draw when no hole data is assigned; with hole data, AmtWater and WetSides
        /// are used instead.
        /// </summary>
        [System.ComponentModel.Browsable(true)]
        public double WaterAmt
        {
            get { return _WaterAmt; }
            set { _WaterAmt = value; }
        }

        /// <summary>
        /// Starts with no loading, so OnPaint draws nothing until Loading or SetHoleData supplies
        /// one.
        /// </summary>
        public LoadingChart()
        {
            _Loading = null;
            _HoleData = null;
            // don't use 'double buffered' (OptimizedDoubleBuffer) paint if on a terminal server as performance becomes
            // unacceptable (especially when drawing complex loading charts)
            if (!SystemInformation.TerminalServerSession)
            {
                this.SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);
            }
        }

        /// <summary>
        /// Variant used when the control is placed on a component container. It registers itself so
        /// the container's disposal also disposes the chart.
        /// </summary>
        public LoadingChart(IContainer container)
        {
            ///
            /// Required for Windows.Forms Class Composition Designer support
            ///
            if (this.DesignMode) { return; }
            _Loading = null;
            _HoleData = null;
            // Adding to the container ties this chart's lifetime to the container's Dispose.
            container.Add(this);

            // don't use 'double buffered' (OptimizedDoubleBuffer) paint if on a terminal server as performance becomes
            // unacceptable (especially when drawing complex loading charts)
            if (!SystemInformation.TerminalServerSession)
            {
                this.SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);
            }
        }

        /// <summary>
        /// Resolves the loading to draw. Hole data wins over the stored loading, so after
        /// SetHoleData the chart shows that hole's loading even if _Loading is also set.
        /// </summary>
        private HoleLoading GetLoading()
        {
            if (_HoleData != null) { return _HoleData.Loading; }
            return _Loading;
        }

        /// <summary>
        /// Clears both sources first, so assigning null or an unrecognised type leaves the chart
        /// with nothing to draw. The type checks run in sequence, so an object that matches more
        /// than one interface can fill both fields.
        /// </summary>
        private void SetLoading(object loading)
        {
            _Loading = null;
            _HoleData = null;
            if (loading is HoleLoading) { _Loading = (HoleLoading)loading; }
            // An IHoleLoading is unwrapped here and only its inner HoleLoading is kept, not the
            // wrapper.
            if (loading is IHoleLoading) { _Loading = (loading as IHoleLoading).Loading; }
            // Hole data is kept whole so its HoleID, angle and water values are available to Draw
            // as well as its loading.
            if (loading is IBlastHoleData) { _HoleData = loading as IBlastHoleData; }
        }

        /// <summary>
        /// Copies every display preference in one step and derives ShowIS and ShowExpl from whether
        /// each position is NoShow. Depth position and water amount are not among the values it
        /// copies.
        /// </summary>
        public void SetOptions(LoadingChartPrefs prefs)
        {
            ShowDiameter = prefs.ShowDiameter;
            ShowHoleID = prefs.ShowHoleId;
            ShowInitiatorDepth = prefs.ShowInitiatorDepth;
            ShowWater = prefs.ShowWater;
            DrawUpholesInverted = prefs.DrawUpholesInverted;
            DepthFromCollar = prefs.DepthsFromCollar;
            ShowDetNumber = prefs.ShowDetNumber;
            ShowIS = prefs.InitSys != LoadDiaShowPosition.NoShow;
            ShowExpl = prefs.Explos != LoadDiaShowPosition.NoShow;
            ISDataPosition = prefs.InitSys;
            ExplDataPosition = prefs.Explos;
            UngassedCollarPosition = prefs.UngassedCollarPosition;
            // Refresh repaints at once, so the new options show without waiting for another
            // invalidation.
            Refresh();
        }
     

        /// <summary>
        /// Returns only the hole data source; it is null when the loading was assigned as a
        /// HoleLoading or IHoleLoading.
        /// </summary>
        public IBlastHoleData GetHoleData() { return _HoleData; }

        /// <summary>
        /// Unlike SetLoading, this leaves _Loading in place. Passing null makes GetLoading fall
        /// back to it, and no repaint is requested.
        /// </summary>
        public void SetHoleData(IBlastHoleData data)
        {
            _HoleData = data;
        }

        /// <summary>
        /// Shares the other chart's loading and hole data by reference, so both charts then draw
        /// from the same objects. Display options are not copied.
        /// </summary>
        public void AssignLoading(LoadingChart chart)
        {
            _Loading = chart._Loading;
            _HoleData = chart._HoleData;
        }

        /// <summary>
        /// Maps a depth along the hole to a pixel y by linear interpolation between _HoleTop and
        /// _HoleBot, which Draw must already have set.
        /// </summary>
        private int GetDepthY(double depth)
        {
            double holeLength = GetLoading()?.Length ?? 0;
            if (holeLength > 0)
            {
                // Example: depth 5 in a 20 m hole with top 70 and bottom 470 gives 5/20 × 400 + 70
                // = 170. Inverted, with top 470 and bottom 70, it gives 5/20 × (−400) + 470 = 370,
                // so depth still runs from the collar end.
                return Convert.ToInt32((depth / holeLength) * Convert.ToDouble(_HoleBot - _HoleTop)) + _HoleTop;
            }
            // With no loading or a zero-length hole every depth collapses to the collar line,
            // which avoids a division by zero.
            return _HoleTop;
        }

        protected override void OnResize(EventArgs eventargs)
        {
            base.OnResize(eventargs);
            // Layout depends on the client rectangle size, so any resize needs a full repaint.
            Invalidate();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            // Skips drawing in the designer, where the blast context and loading data are not
            // available.
            if(DesignMode) { return; }
            // Draws only when a loading resolves, so an empty chart shows just the base panel
            // painting.
            if (Loading != null) { Draw(e.Graphics, this.ClientRectangle); }
        }

        private bool AllowSubMsTiming()
        {
            // Sub-millisecond timing is allowed only when design data exists and enables it; with
            // no design data the answer is false.
            return BlastContext.Context.SPDesignData != null && BlastContext.Context.SPDesignData.AllowSubMSTiming;
        }

        /// <summary>
        /// Chooses the number format key for electronic delay times, with the finer format used
        /// when sub-millisecond timing is allowed.
        /// </summary>
        private string EbsTimeFormat()
        {
            if (AllowSubMsTiming())
            {
                return UIEditControlsMgr.UINumberFormat("EBSDELAY_TIME_SUBMILLISECOND");
            }
            else
            {
                return UIEditControlsMgr.UINumberFormat("EBSDELAY_TIME");
            }
        }

        /// <summary>
        /// Falls back to true when the blast context or its default values are missing.
        /// </summary>
        public bool HolesAreVertical() { return BlastContext.Context?.SPDefaultValues?.HolesAreVertical ?? true; }

        /// <summary>
        /// Renders the whole chart into gr within rect. It first computes the label widths and the
        /// hole geometry, then draws in order: background, water, hole ID, diameter, hole outline,
        /// decks with their labels, initiation points with their labels, and depth labels. The
        /// drawing order matters because later items overdraw earlier ones. Temporary pens and
        /// brushes are disposed in the finally block, even if drawing throws.
        /// </summary>
        public void Draw(Graphics gr, Rectangle rect)
        {
            // Object constants
            int HOLE_GAP = _Printing ? 350 : 70;        // gap space between left/ right sides of chart
            // Each size constant has a screen value and a larger printing value, chosen once per
            // call from _Printing.
            int HOLE_WIDTH = _Printing ? 100 : 20;      // width of the hole on the chart
            int MAX_SCALE_WIDTH = _Printing ? 1000 : 300;   // maximum relative width of 1 scale (side) of the chart	
            int DEPTH_WIDTH = _Printing ? 60 : 12;          // width of depth text
            int IS_POINT_WIDTH = _Printing ? 20 : 4;        // width (height/diameter) of IS points drawn on chart
            int TEXT_GAP = _Printing ? 100 : 40;            // gap between side of hole/ beginning of hole text on chart

            // internal variables
            if (_Reporting)
            {
                // The report layout doubles the screen hole width to 40 px, whatever _Printing is.
                HOLE_WIDTH = 40;
                TEXT_GAP = 80;
            }

            TEXT_GAP = 10; // fixed text gap - larger gaps were causing considerable confusion for users

            // Upholes (angle above π/2) are flipped only when DrawUpholesInverted is set. Without
            // hole data the angle counts as 0, so the chart is never inverted.
            _Invert = (_DrawUpholesInverted && ((_HoleData?.Angle ?? 0.0) > (Math.PI / 2)));

            /*	pens and brushes  */
            Pen blackPen = new Pen(Color.Black, 2);
            Pen redPen = new Pen(Color.Red, 2);
            Brush firebrickBrush = new HatchBrush(HatchStyle.ForwardDiagonal, Color.Firebrick, Color.Transparent);
            // Stock pens and brushes from Pens and Brushes are shared system objects, so they are
            // not disposed in the finally block, unlike the pens created here.
            Pen borderPen = Pens.Black;
            Pen detBorderPen = Pens.White;
            Brush waterBrush = Brushes.LightSteelBlue;
            Brush waterBorderBrush = Brushes.MistyRose;
            Pen waterLinePen = new Pen(Color.LightSteelBlue, 3);
            Pen deckSeperatorPen = new Pen(Color.Black);
            Brush BackBrush = new SolidBrush(this.BackColor);

            deckSeperatorPen.DashStyle = DashStyle.Dot;
            Pen pillowBorderPen = new Pen(Color.Black);
            pillowBorderPen.DashStyle = DashStyle.Dash;

            // Antialiased text is set only for this drawing, and the finally block puts it back to
            // SystemDefault.
            gr.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAlias;
            try
            {
                // draw background
                gr.FillRectangle(BackBrush, rect);

                // Measuring a fixed sample string gives one line height for the current font,
                // reused for diameter space and for stacking initiation-point labels.
                SizeF size = gr.MeasureString("XXX", this.Font);
                int txtheight = Convert.ToInt32(size.Height);

                // show data on left and/or rignt hand side of hole (determines start points)
                int textStart = rect.Left;
                int textL = HOLE_WIDTH / 2;
                int textR = HOLE_WIDTH / 4;
                // Each side gets half of the width left after two hole widths and two depth
                // columns, capped at MAX_SCALE_WIDTH. Example on screen with a width of 400: (400
                // − 40 − 24) / 2 = 168, below the cap of 300.
                int scaletxtpx = Math.Min(MAX_SCALE_WIDTH, (rect.Width - HOLE_WIDTH * 2 - DEPTH_WIDTH * 2) / 2);
                if (ISDataPosition == LoadDiaShowPosition.NoShow || ExplDataPosition == LoadDiaShowPosition.NoShow)
                {
                    // If either label set is hidden, one side can take the whole remaining width.
                    // It is capped at MAX_SCALE_WIDTH, as the shared width above is.
                    scaletxtpx = Math.Min(MAX_SCALE_WIDTH, rect.Width - HOLE_WIDTH * 4 - DEPTH_WIDTH * 2);
                }
                // Reserves the label width on the left only when some label set is placed there;
                // otherwise the hole sits near the left edge.
                if (ISDataPosition == LoadDiaShowPosition.ShowOnLeft || ExplDataPosition == LoadDiaShowPosition.ShowOnLeft)
                {
                    textL += scaletxtpx;
                }
                // The depth column is added on the left only when no label width was reserved
                // there, because the reserved label width already exceeds scaletxtpx. Example:
                // textL = 10 + 168 = 178, which is not below 168, so no depth width is added.
                if ((DepthPosition == LoadDiaShowPosition.ShowOnLeft) && (textL < scaletxtpx)) { textL += DEPTH_WIDTH; }
                if (ISDataPosition == LoadDiaShowPosition.ShowOnRight || ExplDataPosition == LoadDiaShowPosition.ShowOnRight)
                {
                    textR += scaletxtpx;
                }
                if ((DepthPosition == LoadDiaShowPosition.ShowOnRight) && (textL < scaletxtpx)) { textR += DEPTH_WIDTH; }

                // hole size
                _HoleCentre = rect.Left + textL + HOLE_WIDTH;
                // The collar sits one hole width below the top of the rectangle, leaving room for
                // the hole ID, which is centred in the upper half of that band.
                _HoleTop = rect.Top + HOLE_WIDTH;
                int x, y, x2, y2;
                HoleLoading loading = GetLoading();
                // A hole with no loading or zero length is drawn as a collar line only: top and
                // bottom coincide and the decks, water, initiation points and depths are all
                // skipped.
                bool holeZeroLength = (loading?.Length ?? 0) == 0;
                if (holeZeroLength)
                {
                    _HoleBot = _HoleTop;
                }
                else
                {
                    // The toe stops half a hole width above the bottom, and a further line height
                    // when the diameter label needs space below it.
                    _HoleBot = rect.Bottom - (HOLE_WIDTH / 2);
                    if (ShowDiameter)
                    {
                        _HoleBot -= txtheight;
                    }
                }

                // Swapping the ends makes GetDepthY run upward on screen, so every depth-based
                // item below flips without further changes.
                if (_Invert)
                {
                    int tmp = _HoleBot;
                    _HoleBot = _HoleTop;
                    _HoleTop = tmp;
                }
                // The hole's left and right edges are half a hole width either side of the centre.
                _HoleLeft = _HoleCentre - (HOLE_WIDTH / 2);
                _HoleRight = _HoleCentre + (HOLE_WIDTH / 2);

                // draw water
                if (_ShowWater && !holeZeroLength)
                {
                    double water = 0;
                    double wetsides = 0;
                    // Hole data supplies both the water and the wet-sides heights. Without it,
                    // only WaterAmt is used and the wet-side lines start at the toe.
                    if(_HoleData != null)
                    {
                        water = _HoleData.AmtWater; 
                        wetsides = _HoleData.WetSides;
                    }
                    else
                    {
                        water = _WaterAmt;
                        wetsides =0;
                    }

                    // MuckPile water casing
                    x = _HoleLeft - 4;
                    // Water is measured up from the toe, so its top lies at depth Length − water.
                    // Example: a 20 m hole with 3 m of water starts the casing at the 17 m depth.
                    y = GetDepthY(loading.Length - water);
                    x2 = _HoleRight + 4;
                    y2 = _HoleBot + 4;
                    // The casing extends 4 px beyond each hole edge and 4 px past the toe, so it
                    // shows as a blue border around the hole.
                    gr.FillRectangle(waterBrush, x, y, x2 - x, y2 - y);

                    // MuckPile water
                    x = _HoleLeft - 3;
                    // The wet-side lines run on both sides of the hole, from depth Length −
                    // wetsides down to the toe.
                    y = GetDepthY(loading.Length - wetsides);
                    x2 = _HoleLeft - 3;
                    y2 = _HoleBot;
                    gr.DrawLine(waterLinePen, x, y, x2, y2);
                    x = _HoleRight + 2;
                    y = GetDepthY(loading.Length - wetsides);
                    x2 = _HoleRight + 2;
                    y2 = _HoleBot;
                    gr.DrawLine(waterLinePen, x, y, x2, y2);
                }

                // hole id top centre
                if (_ShowHoleID)
                {
                    // The ID is drawn only when hole data exists or HoleID is non-empty, and the
                    // hole data's ID takes precedence over the HoleID property.
                    if ((_HoleData != null) || !string.IsNullOrEmpty(HoleID))
                    {
                        string holeID = HoleID;
                        if (_HoleData != null) { holeID = _HoleData.HoleID; }
                        size = gr.MeasureString(holeID, this.Font);
                        // Vertically centred within the first half hole width of the rectangle,
                        // above the collar, and horizontally centred on the hole.
                        y = rect.Top + (HOLE_WIDTH / 2) - Convert.ToInt32(size.Height / 2);
                        x = _HoleCentre - Convert.ToInt32(size.Width / 2);
                        gr.DrawString(_HoleData?.HoleID ?? HoleID, this.Font, System.Drawing.Brushes.Black, new PointF(x, y));
                    }
                }

                // hole diameter
                if (ShowDiameter && loading != null)
                {
                    string diam = @"ø" + UnitsMgr.DisplayStrWithUnits(loading.Diameter, UnitType.Diameter, UIEditControlsMgr.UINumberFormat("DIAMETER"));

                    // The measured size centres the diameter text on the hole and drops it half a
                    // line beyond the toe end. When inverted, that end is _HoleTop, which is then
                    // the lower edge on screen.
                    size = gr.MeasureString(diam, this.Font);
                    //If the diameter has to be drawn at the top of the chart be sure it is drawn so that 
                    //the whole diameter descriptionis fully zoomble and visible.
                    y = _Invert ? (_HoleTop + Convert.ToInt32(size.Height / 2)) : (_HoleBot + Convert.ToInt32(size.Height / 2));
                    x = _HoleCentre - Convert.ToInt32(size.Width / 2);
                    gr.DrawString(diam, this.Font, System.Drawing.Brushes.Black, new PointF(x, y));
                }
                // hole
                gr.DrawLine(blackPen, _HoleCentre - HOLE_WIDTH, _HoleTop, _HoleLeft, _HoleTop);
                gr.DrawLine(blackPen, _HoleLeft, _HoleTop, _HoleLeft, _HoleBot);
                gr.DrawLine(blackPen, _HoleRight, _HoleBot, _HoleRight, _HoleTop);
                gr.DrawLine(blackPen, _HoleRight, _HoleTop, _HoleCentre + HOLE_WIDTH, _HoleTop);
                gr.DrawLine(borderPen, _HoleLeft, _HoleTop, _HoleRight, _HoleTop);
              
                if (!holeZeroLength)
                {
                    // The toe line closes the hole only when it has length; a zero-length hole
                    // stays an open collar.
                    gr.DrawLine(blackPen, _HoleLeft, _HoleBot, _HoleRight, _HoleBot);

                    //  IS and Explosives loading - draw decks
                    if (ShowExpl)
                    {
                        // Each deck is filled between its start and end pixels. Taking the min and
                        // max of the two keeps the fill height positive when the chart is
                        // inverted.
                        for (int d = 0; d < loading.NumDecks; d++)
                        {
                            HoleLoadingDeck deck = loading.Decks[d];
                            int deckY = Math.Min(GetDepthY(deck.DeckStart), GetDepthY(deck.DeckEnd));
                            int deckY2 = Math.Max(GetDepthY(deck.DeckStart), GetDepthY(deck.DeckEnd));
                            Color deckColor = LoadingColourLookup.GetDeckColor(deck);
                            // A colour with zero alpha means the deck has no palette entry, so
                            // only its bottom border is drawn and no fill.
                            if (deckColor.A == 0) //Not found in palette
                            {
                                gr.DrawLine(borderPen, _HoleLeft, deckY2, _HoleRight, deckY2);
                            }
                            else
                            {
                                // The fill style follows the explosive's Stemming, Packaged and
                                // Decoupled flags: solid for stemming, inset solid with white
                                // lines for decoupled packaged product, inset hatch for decoupled
                                // bulk, and full-width hatch for loose bulk.
                                if ((deck.Explosive.Stemming) && (!deck.Explosive.Packaged) && (deck.Explosive.GetRID() == ExplResource.RID_AIR))
                                {
                                    using (Brush brush = new SolidBrush(deckColor)) //Airdeck colour ... STEM
                                    {
                                        gr.FillRectangle(brush, (_HoleLeft + 1), (deckY + 1), (HOLE_WIDTH - 2), (deckY2 - deckY - 1));
                                    }
                                }
                                else if ((deck.Explosive.Stemming) && (!deck.Explosive.Packaged) && (deck.Explosive.GetRID() != ExplResource.RID_AIR))
                                {
                                    using (Brush brush = new SolidBrush(deckColor)) //LOOSE/BULK (NOT air) ... STEM
                                    {
                                        gr.FillRectangle(brush, (_HoleLeft + 1), (deckY + 1), (HOLE_WIDTH - 2), (deckY2 - deckY - 1));
                                    }
                                }
                                else if ((deck.Explosive.Stemming) && (deck.Explosive.Packaged) && (deck.Explosive.Decoupled)) //decoupled and stemming
                                {
                                    // Packaged decoupled stemming is drawn only as an 8 px high
                                    // ellipse at the top of the deck, with no fill.
                                    gr.DrawEllipse(Pens.Black, _HoleLeft + 1, deckY + 1, HOLE_WIDTH - 3, 8);
                                }
                                else if ((!deck.Explosive.Stemming) && (deck.Explosive.Packaged))
                                {
                                    // Either the product or the deck can mark a packaged deck as
                                    // decoupled; both give the inset, striped fill.
                                    if (deck.Explosive.Decoupled || deck.Decoupled)   //DECOUPLED
                                    {
                                        using (Brush brush = new SolidBrush(deckColor))
                                        {
                                            gr.FillRectangle(brush, _HoleLeft + 4, deckY + 1, HOLE_WIDTH - 8, deckY2 - deckY - 1);
                                        }
                                        // White cross lines every 10 px from the deck's top.
                                        // Example: deckY 100 and deckY2 135 give lines at 110, 120
                                        // and 130.
                                        for (int line = deckY + 10; line < deckY2; line += 10)
                                        {
                                            gr.DrawLine(Pens.White, _HoleLeft + 4, line, _HoleLeft + HOLE_WIDTH - 5, line);
                                        }
                                    }
                                    else //PACKAGED
                                    {
                                        using (Brush brush = new SolidBrush(deckColor))
                                        {
                                            gr.FillRectangle(brush, _HoleLeft + 1, deckY + 1, (HOLE_WIDTH - 2), (deckY2 - deckY - 1));
                                        }
                                    }
                                }
                                else if ((!deck.Explosive.Stemming) && (!deck.Explosive.Packaged) && (deck.Explosive.Decoupled)) //DECOUPLED
                                {
                                    // Decoupled bulk is inset 4 px from the hole walls and
                                    // outlined, so it reads narrower than a full-width bulk deck.
                                    using (Brush brush = new HatchBrush(HatchStyle.ForwardDiagonal, deckColor, Color.Transparent))
                                    {
                                        gr.FillRectangle(brush, _HoleLeft + 4, deckY + 1, HOLE_WIDTH - 8 - 1, deckY2 - deckY - 1);
                                    }
                                    gr.DrawRectangle(borderPen, _HoleLeft + 4, deckY, HOLE_WIDTH - 8 - 1, deckY2 - deckY);
                                }
                                else if ((!deck.Explosive.Stemming) && (!deck.Explosive.Packaged) && (!deck.Explosive.Decoupled)) //LOOSE/BULK 
                                {
                                    // Loose bulk fills the full hole width with a diagonal hatch.
                                    using (Brush brush = new HatchBrush(HatchStyle.ForwardDiagonal, deckColor, Color.Transparent))
                                    {
                                        gr.FillRectangle(brush, (_HoleLeft + 1), (deckY + 1), (HOLE_WIDTH - 2), (deckY2 - deckY - 1));
                                    }
                                    // The ungassed line needs all of these: an ungassed-collar
                                    // position other than NoShow, variable density enabled in the
                                    // blast defaults, and critical density data on the explosive.
                                    if ((UngassedCollarPosition != LoadDiaShowPosition.NoShow) && (BlastContext.Context.SPDefaultValues.VariableDensitySettings.EnableVariableDensity))
                                    {
                                        if (deck.Explosive?.CalculatedDensityData?.CriticalDensities?.Count>0)
                                        {
                                            double ungassedLength = deck.UngassedLength;
                                            double holeLength = loading.Length;
                                            // The ungassed portion ends at DeckEnd −
                                            // UngassedLength. Example: a deck ending at 12 m with
                                            // 3 m ungassed gives a line at the 9 m depth.
                                            int ungassedY = GetDepthY(deck.DeckEnd - ungassedLength);

                                            //draw a line at the bottom of the ungassed length - 
                                            gr.DrawLine(pillowBorderPen, _HoleLeft, ungassedY, _HoleRight, ungassedY);

                                            //draw the ungassed length in a textbox on the chart
                                            string strUngassedLength = UnitsMgr.DisplayStr(deck.DeckEnd - ungassedLength, UnitType.Dimension, "F1");
                                            size = gr.MeasureString(strUngassedLength, this.Font);

                                            // On the left, the text is right-aligned 4 px outside
                                            // the hole wall; on the right, it starts 4 px beyond
                                            // it. It is then centred vertically on the line.
                                            x = UngassedCollarPosition == LoadDiaShowPosition.ShowOnLeft ? _HoleLeft - 4 - Convert.ToInt32(size.Width) : _HoleRight + 4;
                                            ungassedY -= Convert.ToInt32(size.Height) / 2;

                                            gr.DrawString(strUngassedLength, this.Font, System.Drawing.Brushes.Black, new PointF(x, ungassedY));
                                        }
                                    }
                                }
                            //bottom line of the deck
                            gr.DrawLine(borderPen, _HoleLeft, deckY2, _HoleRight, deckY2);

                            // Determine if the deck is the bottom pillow of the cluster, if it is
                            // then draw the deck border with a dashed pen
                            if (d != loading.NumDecks - 1)
                            {
                                // If the next deck holds the same explosive resource and is not a
                                // pillow, the boundary is redrawn dashed; otherwise it is redrawn
                                // solid. The last deck has no next deck and keeps only the solid
                                // line above.
                                HoleLoadingDeck nextdeck = loading.Decks[d + 1];
                                if ((deck.Explosive.GetRID() == nextdeck.Explosive.GetRID()) && (!nextdeck.IsPillow))
                                {
                                    gr.DrawLine(pillowBorderPen, _HoleLeft, deckY2, _HoleRight, deckY2);
                                }
                                else
                                {
                                    gr.DrawLine(borderPen, _HoleLeft, deckY2, _HoleRight, deckY2);
                                }
                            }

                            // The red upline trace is drawn only when the _Loading field has cord
                            // tracing. A loading reached through hole data does not trigger it.
                            if(_Loading?.CordTracing != null && deck.Upline)
                            {
                                gr.DrawLine(redPen, _HoleLeft + 3, deckY, _HoleLeft + 3, deckY2);
                            }
                            // Deck text Left, right or no show
                            if (ExplDataPosition != LoadDiaShowPosition.NoShow)
                            {
                                // Three label parts: [0] the product name (abbreviation, else pack
                                // name), [1] the weight, stem length or critical-density marker,
                                // and [2] the min/max limits.
                                string[] deckTxt = { deck.Explosive.Abbrev, "", "" };
                                if (string.IsNullOrEmpty(deckTxt[0])) { deckTxt[0] = deck.Explosive.PackName; } //If no explosive abbreviation then use the packname
                                // For an actual loading whose weight was not entered as an actual,
                                // label values are replaced later by the inferred-value
                                // placeholder.
                                bool actualWgt = loading.LoadingType == HoleLoadingType.Actual && !deck.ActualsEnteredForProperties.HasFlag(DeckProperties.Weight);
                                if (deck.Explosive.Stemming)
                                {
                                    if (_Reporting)
                                    {
                                        // Stem decks show their length only in reports, using the
                                        // metric or imperial decimal count from the DECK_LENGTH
                                        // settings.
                                        deckTxt[1] = string.Format("{0:F" + ((UnitsMgr.IsMetric) ? (UIEditControlsMgr.GetUIClassSettings("DECK_LENGTH") as UINumberEditSettings).NumDecimal : (UIEditControlsMgr.GetUIClassSettings("DECK_LENGTH") as UINumberEditSettings).NumDecimalImperial) + "} {1}",
                                            UnitsMgr.Convert(deck.Length, UnitType.Dimension), UnitsMgr.UnitStr(UnitType.Dimension));
                                    }
                                    else
                                    {
                                        // Outside reports, stemming never uses the placeholder, so
                                        // its name and limits always show.
                                        actualWgt = false;
                                    }
                                }
                                else
                                {
                                    var defWgtFormat = "? " + UnitsMgr.UnitStr(UnitType.Mass);
                                    // The decimal count comes from the DECK_WEIGHT settings, by
                                    // unit system.
                                    int numDec = (UnitsMgr.IsMetric) ? (UIEditControlsMgr.GetUIClassSettings("DECK_WEIGHT") as UINumberEditSettings).NumDecimal : (UIEditControlsMgr.GetUIClassSettings("DECK_WEIGHT") as UINumberEditSettings).NumDecimalImperial;
                                    if (loading.LoadingType != HoleLoadingType.Actual)
                                    {
                                        // Weights under 10 get one extra decimal. Example: 1
                                        // decimal setting and a weight of 8.5 gives F2, shown as
                                        // 8.50 with the mass unit; the test uses the stored weight
                                        // before unit conversion.
                                        if (deck.Weight < 10)
                                        {
                                            numDec += 1;
                                        }

                                        defWgtFormat = string.Format("{0:F" + numDec + "} {1}", UnitsMgr.Convert(deck.Weight, UnitType.Mass), UnitsMgr.UnitStr(UnitType.Mass));

                                    }
                                    else
                                    {
                                        if (deck.Weight < 10)
                                        {
                                            numDec += 1;
                                        }
                                        defWgtFormat = string.Format("{0:F" + numDec + "} {1}", UnitsMgr.Convert(deck.Weight, UnitType.Mass), UnitsMgr.UnitStr(UnitType.Mass));
                                    }
                                    deckTxt[1] = defWgtFormat;
                                }

                                //check to see if there is variable density data in the explosive resource
                                var seperateCriticalLine = false;
                                if (BlastContext.Context.SPDefaultValues.VariableDensitySettings.EnableVariableDensity)
                                {
                                    // With variable density on and critical density data present,
                                    // a Critical result replaces the weight text with the critical
                                    // marker and flags it for separate red drawing.
                                    if (deck.Explosive?.CalculatedDensityData?.CriticalDensities?.Count > 0)
                                    {
                                        if (deck.VariableDensityCalcResult == DensityFunctionWrapper.VariableDensityCalcResult.Critical)
                                        {
                                            deckTxt[1] = StrResources.stDensityCritical;
                                            seperateCriticalLine = true;
                                        }
                                    }
                                }

                                // Negative MinLimit values are markers, not lengths: −1 means no
                                // limit, −2 means the full deck length, and −3 means the deck
                                // length reduced by MinLimitPC percent. Any other value is
                                // converted as a length.
                                double minLimit = UnitsMgr.Convert(deck.MinLimit, UnitType.Dimension);
                                // Example: MinLimit −2 on a 10 m deck gives a limit of 10 in
                                // display units, shown as 10.0.
                                if (deck.MinLimit == -2) { minLimit = UnitsMgr.Convert(deck.Length, UnitType.Dimension); }
                                else if (deck.MinLimit == -3) { minLimit = UnitsMgr.Convert(deck.Length * (1 - deck.MinLimitPC / 100), UnitType.Dimension); }
                                else if (deck.MinLimit == -1) { minLimit = -1; }
                                String minLimitStr = minLimit.ToString("F1");
                                if (loading.LoadingType == HoleLoadingType.Actual)
                                {
                                    // Actual loadings show the marker form instead of a number: D
                                    // for deck length, D−n% for the percentage form, and nothing
                                    // for no limit.
                                    if (deck.MinLimit == -2) { minLimitStr = "D"; }
                                    else if (deck.MinLimit == -3) { minLimitStr = "D-" + deck.MinLimitPC.ToString("F0") + "%"; }
                                    else if (deck.MinLimit == -1) { minLimitStr = ""; }
                                }

                                // MaxLimit uses the same markers as MinLimit, except that −3
                                // increases the deck length by MaxLimitPC percent.
                                double maxLimit = UnitsMgr.Convert(deck.MaxLimit, UnitType.Dimension);
                                if (deck.MaxLimit == -2) { maxLimit = UnitsMgr.Convert(deck.Length, UnitType.Dimension); }
                                else if (deck.MaxLimit == -3) { maxLimit = UnitsMgr.Convert(deck.Length * (1 + deck.MaxLimitPC / 100), UnitType.Dimension); }
                                else if (deck.MaxLimit == -1) { maxLimit = -1; }
                                String maxLimitStr = maxLimit.ToString("F1");
                                if (loading.LoadingType == HoleLoadingType.Actual)
                                {
                                    if (deck.MaxLimit == -2) { maxLimitStr = "D"; }
                                    else if (deck.MaxLimit == -3) { maxLimitStr = "D+" + deck.MaxLimitPC.ToString("F0") + "%"; }
                                    else if (deck.MaxLimit == -1) { maxLimitStr = ""; }
                                }

                                // The −1 marker makes a limit negative, which removes it here.
                                // Example: min 8.0 and max 12.0 give (Min8.0 Max12.0); with only
                                // max, (Max12.0).
                                if ((minLimit >= 0) && (maxLimit >= 0)) { deckTxt[2] = String.Format("(Min{0} Max{1})", minLimitStr, maxLimitStr); }
                                else if (minLimit >= 0) { deckTxt[2] = String.Format("(Min{0})", minLimitStr); }
                                else if (maxLimit >= 0) { deckTxt[2] = String.Format("(Max{0})", maxLimitStr); }
                                // The asterisk is appended even when no limit text was built.
                                if (deck.AutoLimit) { deckTxt[2] += "*"; /*Autogenerated limits in description*/ }

                                // draw upper deck  data label
                                var deckFont = FontStyle.Regular;
                                using (Font fontBold = new Font(this.Font, deckFont | FontStyle.Bold))
                                {
                                    using (Font font = new Font(this.Font, deckFont))
                                    {
                                        int deckTxtLines = 1;
                                        // Reports use two lines when limits exist, so the label
                                        // block is centred over both lines; the screen layout
                                        // centres one line.
                                        if (_Reporting) { deckTxtLines = (string.IsNullOrEmpty(deckTxt[2])) ? 1 : 2; }
                                        size = gr.MeasureString(deckTxt[0], fontBold);
                                        // The label is centred vertically on the deck's centre
                                        // depth, using the bold name's height.
                                        y = GetDepthY(deck.DeckCentre) - Convert.ToInt32((deckTxtLines * size.Height) / 2);
                                        // The deck label starts on the chosen side. x2, used for
                                        // the PF target, is placed on the opposite side.
                                        if (ExplDataPosition == LoadDiaShowPosition.ShowOnLeft)
                                        {
                                            x = textStart + 5;
                                            x2 = _HoleRight + TEXT_GAP;
                                        }
                                        else
                                        {
                                            x2 = textStart + 5;
                                            x = _HoleRight + TEXT_GAP;
                                        }
                                        // Density-dependent values (weight, limits, PF target) are
                                        // shown only when the weight is not an uncompleted actual.
                                        bool showExplosiveDensity = !actualWgt;
                                        
                                        // Retrieve QA/QC mandated PF bench if modified (deck.PFAdjusted)
                                        bool PFAdjusted = (deck.PFAdjusted && deck.Variable);

                                        #region density dependent columns
                                        if (_Reporting)
                                        {
                                            // In reports, decks no longer than 2% of the hole get
                                            // no label, so short decks do not overlap. Example: in
                                            // a 20 m hole, decks of 0.4 m or less are unlabelled.
                                            if (deck.Length > 0.02 * loading.Length)
                                            {
                                                if (seperateCriticalLine && showExplosiveDensity)
                                                {
                                                    // The critical marker is drawn in red directly after
                                                    // the name, offset by the name's width plus one
                                                    // space.
                                                    SizeF size2 = gr.MeasureString(deckTxt[0] + " ", fontBold);
                                                    gr.DrawString(deckTxt[0], fontBold, System.Drawing.Brushes.Black, new PointF(x, y));
                                                    gr.DrawString(deckTxt[1], fontBold, System.Drawing.Brushes.Red, new PointF(x + size2.Width, y));
                                                }
                                                else
                                                {
                                                    string deckTxts = showExplosiveDensity ? deckTxt[0] + " " + deckTxt[1] : StrResources.stInferredValuePlaceholder;
                                                    
                                                    gr.DrawString(deckTxts, fontBold, System.Drawing.Brushes.Black, new PointF(x, y));
                                                }
                                                // Limits go on a second line, red when the deck is
                                                // critical.
                                                if (!string.IsNullOrEmpty(deckTxt[2]) && showExplosiveDensity)
                                                {
                                                    y += Convert.ToInt32(size.Height);
                                                    gr.DrawString(deckTxt[2], font, (seperateCriticalLine) ? Brushes.Red : System.Drawing.Brushes.Black, new PointF(x, y));
                                                }
                                                if (PFAdjusted && showExplosiveDensity)
                                                {
                                                    // Show target PFs on reports
                                                    gr.DrawString(string.Format(StrResources.stPFtarget,deck.TargetPF), fontBold, (seperateCriticalLine) ? Brushes.Red : System.Drawing.Brushes.Black, new PointF(x2, y));
                                                }
                                            }
                                        }
                                        else
                                        {
                                            // On screen, a critical deck stacks name, red critical
                                            // marker and limits on three lines, each one bold-name
                                            // height lower.
                                            if (seperateCriticalLine && showExplosiveDensity)
                                            {
                                                gr.DrawString(deckTxt[0], fontBold, System.Drawing.Brushes.Black, new PointF(x, y));
                                                y += Convert.ToInt32(size.Height);
                                                gr.DrawString(deckTxt[1], fontBold, System.Drawing.Brushes.Red, new PointF(x, y));
                                                y += Convert.ToInt32(size.Height);
                                                gr.DrawString(deckTxt[2], fontBold, System.Drawing.Brushes.Black, new PointF(x, y));
                                            }
                                            else
                                            {
                                                // Otherwise name, weight and limits share one line,
                                                // or the placeholder replaces them all when the
                                                // weight is an unentered actual.
                                                string deckTxts = showExplosiveDensity ? string.Format("{0} {1} {2}", deckTxt[0], deckTxt[1], deckTxt[2]) : StrResources.stInferredValuePlaceholder;

                                                // Cosmos Check
                                                if (!deck.Explosive.IsValidCosmos)
                                                {
                                                    // An explosive that fails the Cosmos check gets a 10
                                                    // px red cross just after its text and a translucent
                                                    // red fill behind it.
                                                    size = gr.MeasureString(deckTxts, font);
                                                    using (Pen redPen2 = new Pen(System.Drawing.Color.Red, 2))
                                                    {
                                                        gr.DrawLine(redPen2, new PointF(x + size.Width, y + 2), new PointF(x + size.Width + 10, y + 2 + 10));
                                                        gr.DrawLine(redPen2, new PointF(x + size.Width + 10, y + 2), new PointF(x + size.Width, y + 2 + 10));
                                                    }
                                                    // fill background to make more obvious
                                                    using (Brush foreBrush = new SolidBrush(System.Drawing.Color.FromArgb(0x1F, 255, 0, 0)))
                                                    {
                                                        gr.FillRectangle(foreBrush, new RectangleF(x, y, size.Width, size.Height));
                                                    }
                                                }

                                                // The text is drawn after the red fill so it stays
                                                // on top of it.
                                                gr.DrawString(deckTxts, font, System.Drawing.Brushes.Black, new PointF(x, y));
                                                if (PFAdjusted && showExplosiveDensity)
                                                {
                                                    string bench = string.Format(StrResources.stPFtarget, deck.TargetPF);
                                                    gr.DrawString(bench, fontBold, System.Drawing.Brushes.Black, new PointF(x2, y));             
                                                }
                                            }
                                        }
                                        #endregion
                                    }
                                }
                            }
                            }
                        }
                    }
                    else // No explosive loaded
                    {
                        // Without explosive display, only dotted separators at each deck end are
                        // drawn, skipping the last deck whose end is the toe.
                        for (int d = 0; d < loading.NumDecks - 1; d++)
                        {
                            y = GetDepthY(loading.Decks[d].DeckEnd);
                            gr.DrawLine(deckSeperatorPen, _HoleLeft, y, _HoleRight, y);
                        }
                    }

                    // ISRow data
                    if (ShowIS)
                    {
                        // currDepth and y2 carry over between points, so labels for points on the
                        // same pixel row keep stacking upward instead of overwriting each other.
                        int currDepth = -1;
                        y2 = rect.Top;
                        x = _HoleLeft + 2;
                        string deckTxt;
                        foreach (InitiationPoint ip in loading.InitPointsByDepth())
                        {
                            // draw in Low, Mid Or High Point
                            y = GetDepthY(ip.Depth);
                            // Points that land on the same pixel row are shifted 4 px right each,
                            // so markers sharing a depth stay visible side by side.
                            if (y == currDepth)
                            {
                                x += 4;
                            }
                            else
                            {
                                x = _HoleLeft + 2;
                                y2 = y - txtheight / 2;
                            }
                            currDepth = y;

                            // A point without a primer is drawn as a filled circle; a primed point
                            // is drawn as a filled square.
                            if (ip.Primer == null)
                            {
                                gr.DrawEllipse(Pens.Black, x, y - 2, IS_POINT_WIDTH, IS_POINT_WIDTH);
                                gr.FillEllipse(Brushes.Black, x, y - 2, IS_POINT_WIDTH, IS_POINT_WIDTH);
                            }
                            else
                            {
                                gr.DrawRectangle(Pens.Black, x, y - IS_POINT_WIDTH + 1, IS_POINT_WIDTH - 1, IS_POINT_WIDTH + 1);
                                gr.FillRectangle(Brushes.Black, x, y - IS_POINT_WIDTH + 1, IS_POINT_WIDTH - 1, IS_POINT_WIDTH + 1);
                            }

                            if (ip.Selector != null)
                            {
                                // A red cross marks a length-sold device whose length index is
                                // negative.
                                if ((ip.ISLengthInx < 0) && ip.Selector.HasLengths())
                                {
                                    gr.DrawLine(redPen, x - 3, y - 4, x + 5, y + 4);
                                    gr.DrawLine(redPen, x - 3, y + 4, x + 5, y - 4);
                                }
                            }

                            // ip.Selector is checked for null here as it is above.
                            if (ip.Selector != null && ip.Selector.ItemType == SelectorType.EBS)
                            {
                                // For electronic devices in a deck that is not itself an upline, a
                                // red trace runs from the nearest upline depth to the point. This
                                // happens only when the _Loading field has cord tracing and that
                                // depth is positive.
                                if ((_Loading?.CordTracing != null) && !_Loading.Decks[ip.DeckInx].Upline && (ip.GetNearestUpline() > 0))
                                {
                                    gr.DrawLine(redPen, _HoleLeft + 3, GetDepthY(ip.GetNearestUpline()), _HoleLeft + 3, y);
                                }
                            }

                            // show label text to side
                            if (ISDataPosition != LoadDiaShowPosition.NoShow)
                            {
                                string delayTimeFormat = UIEditControlsMgr.UINumberFormat("DELAY_TIME");
                                // Left-side labels start at the chart edge; right-side labels
                                // start 20 px past the hole wall, not at TEXT_GAP.
                                if (ISDataPosition == LoadDiaShowPosition.ShowOnLeft)
                                {
                                    x2 = textStart + 5;
                                }
                                else //ShowOnRight
                                {
                                    x2 = _HoleRight + 20;
                                }
                                if (ip.Selector == null)
                                {
                                    deckTxt = string.Empty;
                                }
                                else if (ip.Selector.IsEBS())
                                {
                                    // Electronic devices show their programmed time in the EBS
                                    // format, or (?) when the time is still the undefined value.
                                    if (ip.ProgramTime != ISResource.EBS_UNDEF_TIME)
                                    {
                                        deckTxt = String.Format("{0} {1:" + EbsTimeFormat() + "}ms", ip.Selector.DeviceResource.Abbrev, ip.ProgramTime);
                                    }
                                    else
                                    {
                                        deckTxt = String.Format("{0} (?)ms", ip.Selector.DeviceResource.Abbrev);
                                    }
                                }
                                else if (ip.Selector.IsGoldDet())
                                {
                                    // This device type shows its Nom2 value as the delay; other
                                    // delay devices show Nom1.
                                    deckTxt = String.Format("{0} {1:" + delayTimeFormat + "}ms", ip.Selector.DeviceResource.Abbrev, ip.Selector.DeviceResource.Nom2);
                                }
                                else if (ip.Selector.HasDelay())
                                {
                                    deckTxt = String.Format("{0} {1:" + delayTimeFormat + "}ms", ip.Selector.DeviceResource.Abbrev, ip.Selector.DeviceResource.Nom1);
                                }
                                else
                                {
                                    deckTxt = String.Format("{0}", ip.Selector.DeviceResource.Abbrev);
                                }
                                // Devices sold in lengths also show the length used at this point,
                                // converted to display units.
                                if (ip.Selector != null && ip.Selector.SoldInLengths())
                                {
                                    deckTxt += String.Format(" {0:" + delayTimeFormat + "}{1}", UnitsMgr.Convert(ip.Selector.GetLengthUsed(ip.ISLengthInx), UnitType.Dimension), UnitsMgr.UnitStr(UnitType.Dimension));
                                }
                                if (ip.Primer != null)
                                {
                                    string primerWt = UnitsMgr.DisplayStrWithUnits((ip.Primer.PackWght * ip.PrimerCount), UnitType.SmallMass, UIEditControlsMgr.UINumberFormat("PRIMER_WEIGHT"));
                                    string primerTxt = String.Format("{0} x{1}", ip.Primer.PackName, ip.PrimerCount);
                                    // The primer text goes on the lowest line. The labels that
                                    // follow are drawn above it because y2 decreases.
                                    gr.DrawString(primerTxt, this.Font, System.Drawing.Brushes.Black, new PointF(x2, y2));
                                    // Moves up four fifths of a line so the primer and device text
                                    // sit tightly together. Example: a line height of 15 moves up
                                    // 15 − 3 = 12 px.
                                    y2 -= txtheight - (txtheight / 5);
                                }
                                gr.DrawString(deckTxt, this.Font, System.Drawing.Brushes.Black, new System.Drawing.PointF(x2, y2));
                                // Each label line moves y2 up a full line, so the next point on
                                // the same row starts above these labels.
                                y2 -= txtheight;
                                if (_ShowInitiatorDepth)
                                {
                                    // Example: in a 20 m hole, a point at 18 m from the collar
                                    // shows 2 m when depths are measured from the toe.
                                    double depth = _DepthFromCollar ? ip.Depth : loading.Length - ip.Depth;
                                    string deckTxt2 = UnitsMgr.DisplayStrWithUnits(depth, UnitType.Dimension, UIEditControlsMgr.UINumberFormat("DECK_LENGTH"));
                                    gr.DrawString(deckTxt2, this.Font, System.Drawing.Brushes.Black, new System.Drawing.PointF(x2, y2));
                                    y2 -= txtheight;
                                }
                            }
                        }
                    }

                    //Depth text
                    if (DepthPosition != LoadDiaShowPosition.NoShow)
                    {
                        // Zero-length decks are skipped, so no duplicate depth labels appear where
                        // two decks meet at one depth.
                        IEnumerable<HoleLoadingDeck> validDecks = loading.Decks.Where(d => d.Length > 0);
                        foreach (HoleLoadingDeck deck in validDecks)
                        {
                            string holeDepthTxt = (UnitsMgr.Convert(deck.DeckEnd, UnitType.Dimension)).ToString(UIEditControlsMgr.UINumberFormat("HOLE_LENGTH"));
                            size = gr.MeasureString(holeDepthTxt, this.Font);
                            // Each label shows the deck's end depth, centred vertically on that
                            // boundary.
                            y = GetDepthY(deck.DeckEnd) - Convert.ToInt32(size.Height) / 2;
                            // On the left, the text is right-aligned 4 px outside the hole wall;
                            // on the right, it starts 4 px beyond it.
                            x = (DepthPosition == LoadDiaShowPosition.ShowOnLeft) ? _HoleLeft - 4 - Convert.ToInt32(size.Width) : _HoleRight + 4;
                            gr.DrawString(holeDepthTxt, this.Font, Brushes.Black, new PointF(x, y));
                        }
                    }
                }
              

            }
            finally
            {
                // Runs even if drawing throws, so the pens and brushes made for this call are
                // released.
                BackBrush.Dispose();
                blackPen.Dispose();
                redPen.Dispose();
                pillowBorderPen.Dispose();
                firebrickBrush.Dispose();
                waterLinePen.Dispose();
                deckSeperatorPen.Dispose();
                // Restores the text rendering hint on the caller's Graphics, which may be reused
                // after this call.
                gr.TextRenderingHint = System.Drawing.Text.TextRenderingHint.SystemDefault;
            }
        }

        /// <summary>
        /// Builds a report-style bitmap using the settings held in Forms.ucLoadingChartPrefs rather
        /// than a LoadingChartPrefs object. The caller owns and must dispose the returned bitmap.
        /// </summary>
        public static Bitmap GetImageFromUserPrefs(IHoleLoading loading, int width, int height)
        {
            Bitmap image = new Bitmap(width, height);
            using (Graphics g = Graphics.FromImage(image))
            {
                LoadingChart chart = new LoadingChart();
                chart.BackColor = Color.White;
                chart.Loading = loading;
                chart.ShowDiameter = Forms.ucLoadingChartPrefs.ShowDiameter;
                chart.ShowHoleID = Forms.ucLoadingChartPrefs.ShowHoleId;
                chart.ShowInitiatorDepth = Forms.ucLoadingChartPrefs.ShowInitiatorDepth;
                chart.ShowWater = Forms.ucLoadingChartPrefs.ShowWater;
                chart.ShowDetNumber = Forms.ucLoadingChartPrefs.ShowDetNumber;
                chart.DrawUpholesInverted = Forms.ucLoadingChartPrefs.DrawUpholesInverted;
                chart.DepthFromCollar = Forms.ucLoadingChartPrefs.DepthsFromCollar;
                chart.ISDataPosition = Forms.ucLoadingChartPrefs.ISDataPosition;
                chart.ExplDataPosition = Forms.ucLoadingChartPrefs.ExplDataPosition;
                chart.ShowExpl = Forms.ucLoadingChartPrefs.ExplDataPosition != LoadDiaShowPosition.NoShow;
                chart.ShowIS = Forms.ucLoadingChartPrefs.ISDataPosition != LoadDiaShowPosition.NoShow;
                chart.Reporting = true;
                // The font size comes from the preferences, so the text scale follows the user
                // settings and not the bitmap size.
                chart.Font = new Font(chart.Font.FontFamily, Forms.ucLoadingChartPrefs.FontSize);
                chart.Draw(g, new Rectangle(0, 0, image.Width, image.Height));
            }
            return image;
        }

        /// <summary>
        /// Builds a report-style bitmap of the given size. With null prefs, the chart keeps its
        /// field defaults and only the font size is set to the default. The caller owns the
        /// returned bitmap.
        /// </summary>
        public static Bitmap GetImage(IHoleLoading loading, LoadingChartPrefs chartPrefs, int width, int height)
        {
            Bitmap image = new Bitmap(width, height);
            using (Graphics g = Graphics.FromImage(image))
            {
                LoadingChart chart = new LoadingChart();
                chart.BackColor = Color.White;
                chart.Loading = loading;
                // A null chartPrefs skips SetOptions entirely, so the display flags stay at the
                // LoadingChartPrefs defaults set in the field initialisers.
                if (chartPrefs == null)
                {
                    chart.Font = new Font(chart.Font.FontFamily, LoadingChartPrefs.DEF_FONTSIZE);
                }
                else
                {
                    chart.SetOptions(chartPrefs);
                    chart.Font = new Font(chart.Font.FontFamily, chartPrefs.FontSize);
                }
                // Reporting must be set before Draw, because it changes the hole width and the
                // deck label layout.
                chart.Reporting = true;
                chart.Draw(g, new Rectangle(0, 0, image.Width, image.Height));
            }
            return image;
        }

        /// <summary>
        /// Copies the chart at its current client size as a bitmap, using the screen layout rather
        /// than the report layout unless Reporting is set.
        /// </summary>
        public void CopyToClipboard()
        {
            // The bitmap matches the client area, so the clipboard image matches what is on
            // screen.
            Bitmap bitMap = new Bitmap(ClientRectangle.Width, ClientRectangle.Height);
            using (Graphics g = Graphics.FromImage(bitMap))
            {
                Draw(g, new Rectangle(0, 0, bitMap.Width, bitMap.Height));
                Clipboard.SetImage(bitMap);
            }
        }

        /// <summary>
        /// Copies the contents of this LoadingChart to the system clipboard in WMF (metafile) format for use in other MS programs 
        /// (e.g. Word, Excel etc)
        /// </summary>
        public void CopyMetafileToClipboard()
        {
            // Records the current chart as an enhanced metafile and places it on the clipboard
            // through this control's window handle.
            Metafile metafile = GetMetafile();
            ClipboardMetafileHelper.PutEnhMetafileOnClipboard(Handle, metafile);
        }

        /// <summary>
        /// Returns the chart as enhanced-metafile bytes for embedding elsewhere. It uses the same
        /// options rules as GetImage, and the drawing area is the given width and height.
        /// </summary>
        public static byte[] GetMetafileArray(IHoleLoading loading, LoadingChartPrefs chartPrefs, int width, int height)
        {
            LoadingChart chart = new LoadingChart();
            chart.BackColor = Color.White;
            chart.Loading = loading;
            if (chartPrefs == null)
            {
                chart.Font = new Font(chart.Font.FontFamily, LoadingChartPrefs.DEF_FONTSIZE);
            }
            else
            {
                chart.SetOptions(chartPrefs);
                chart.Font = new Font(chart.Font.FontFamily, chartPrefs.FontSize);
            }
            chart.Reporting = true;
            byte[] array;
            using (MemoryStream stream = new MemoryStream())
            {
                // The chart's own screen Graphics supplies the reference device context the
                // metafile is recorded against.
                using (Graphics gr = chart.CreateGraphics())
                {
                    var ipHdc = gr.GetHdc();
                    // The HDC is released right after the metafile is created. Drawing into the
                    // metafile then goes through its own Graphics.
                    using (var metafile = new Metafile(stream, ipHdc))
                    {
                        gr.ReleaseHdc();
                        using (Graphics metagr = Graphics.FromImage(metafile))
                        {
                            chart.Draw(metagr, new Rectangle(0, 0, width, height));
                        }
                    }
                }
                // The metafile and its Graphics are disposed before this point, so the recording is
                // complete when the stream is read.
                array = stream.ToArray();
            }
            return array;
        }
            
        /// <summary>
        /// Generates a LoadingChart in WMF (metafile) format.
        /// </summary>
        /// <returns></returns>
        private Metafile GetMetafile()
        {
            MemoryStream stream = new MemoryStream();
            // The control's screen device context provides the resolution reference for the new
            // metafile and is released once the metafile exists.
            Graphics gr = this.CreateGraphics();
            var ipHdc = gr.GetHdc();
            var metafile = new Metafile(stream, ipHdc);
            gr.ReleaseHdc();
            gr.Dispose();

            using (Graphics metagr = Graphics.FromImage(metafile))
            {
                Draw(metagr, new Rectangle(0, 0, this.ClientRectangle.Width, this.ClientRectangle.Height));
            }
            // The metafile is returned undisposed; the caller owns it once it has been placed on
            // the clipboard or otherwise used.
            return metafile;
        }
    }
}
