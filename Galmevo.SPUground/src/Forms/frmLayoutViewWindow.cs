/*
 * Shows the chosen rings of a blast as a schematic grid in an OpenGL control rather than at their
 * real coordinates: each ring becomes one row of holes, and each hole track is drawn at a height
 * scaled to the longest hole in its row. PrepareScreenObjects rebuilds the ring list, the ordered
 * hole lists and the _Locations grid. View objects, the picking tools and CoordsTransform all read
 * positions from that grid by ring and hole index. AfterRender and the IScalePrint methods draw
 * ring labels and legends on top. Toolbar combos, check boxes and notifications change options or
 * blast settings, then rebuild and redraw.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Printing;
using System.Linq;
using System.Windows.Forms;
using QuateLio;
using Calnoza.Utils;
using Calnoza.WinForms;
using Cosmos.Products.Contracts;
using DevExpress.XtraBars;
using DevExpress.XtraPrinting;
using Galmevo.CommonDesign;
using Galmevo.EVLibrary;
using Galmevo.SPReporting;
using Galmevo.SPUground.Classes;
using Galmevo.SPUground.Entities;
using Galmevo.SPUground.Properties;
using Galmevo.SPUground.Tools;
using Galmevo.SPUground.ViewObjects;
using TextPrinter = Galmevo.EVLibrary.TextPrinter;
using SHOTPlus.Services;

namespace Galmevo.SPUground.Forms
{
    public partial class frmLayoutViewWindow : DevExpress.XtraEditors.XtraForm, IFloatingWindow, Galmevo.EVLibrary.IDataView, Calnoza.WinForms.INotifyObserver, IFormTranslationCheck, IScalePrint
    {
        /// <summary>
        /// Fallback gap between neighbouring holes in a row, used only when there are no holes;
        /// otherwise GetLocations works out the gap from the shape of the target rectangle.
        /// </summary>
        public const double HORZ_HOLE_SPACING = 2;
        /// <summary>
        /// Height, in layout units, that a full-length hole track takes when tracks are shown;
        /// shorter holes in the same row get a share of it in proportion to their length.
        /// </summary>
        public const double VERT_HOLE_EXTENT = 5;
        /// <summary>
        /// Half the gap left between rows when tracks are shown, so rows sit 5 + 2 = 7 units apart;
        /// with tracks hidden the gap is 5 - 1 = 4 units instead.
        /// </summary>
        public const double VERT_HOLE_MARGIN = 1;
        const int DOCK_PANEL_HEADER_HEIGHT = 48;

        SPUGBlast _Blast;
        public EVOpenGLControl _ParentWindow;
        private string UNIQUE_ID = "Plan view window";
        /// <summary>
        /// Holds the text offset and angle set by this form's text buttons; it is separate from the
        /// blast's own HoleVisibilityMgr, which the check boxes change.
        /// </summary>
        private SPHoleVisibility _HoleVisibilityMgr = new SPHoleVisibility();

        /// <summary>
        /// One ordered hole list per entry of _Rings, at the same index; CoordsTransform looks
        /// holes up here to find their grid column.
        /// </summary>
        readonly List<List<SPUGHole>> _Holes = new List<List<SPUGHole>>();
        /// <summary>
        /// Rings in display order; row i of _Locations and of _Holes belongs to _Rings[i].
        /// </summary>
        readonly List<SPUGBasePlane> _Rings = new List<SPUGBasePlane>();
        /// <summary>
        /// Bounding box of every grid position and track top, rebuilt by GetLocations and handed to
        /// the print viewport.
        /// </summary>
        readonly T3DRectPrism _Extents = new T3DRectPrism();
        /// <summary>
        /// Grid of layout positions indexed [ring, hole]: X and Y place the collar and Z holds the
        /// track height, so the toe is drawn at Y + Z. Rows with fewer holes than the longest row
        /// leave null cells at their end.
        /// </summary>
        T3DVector[,] _Locations;
        /// <summary>
        /// Order-independent hash of the shown hole IDs from the last rebuild; a change in it sets
        /// _NeedsUpdateZoom.
        /// </summary>
        int _LastHashCode;
        /// <summary>
        /// Set when the shown set of holes changes, and cleared by RefreshView once it has zoomed
        /// to fit.
        /// </summary>
        bool _NeedsUpdateZoom;

        /// <summary>
        /// Current gap between holes in a row, recomputed from the target rectangle each time
        /// positions are built.
        /// </summary>
        double _HorizHoleSpacing = HORZ_HOLE_SPACING;
        /// <summary>
        /// Leftmost collar X over all rows, always 0 or less; ring labels are drawn one hole gap to
        /// the left of it.
        /// </summary>
        double _RingLabelXPos;

        /// <summary>
        /// Which rings are laid out; the values follow the item order of the selection combo, whose
        /// SelectedIndex is cast straight to this enum.
        /// </summary>
        enum SelectionOptions
        {
            SelectedOnly,
            AllVisible
        }
        SelectionOptions _SelectionOptions;

        /// <summary>
        /// Order of holes within a row; the values follow the item order of the order-by combo,
        /// whose index is cast to this enum.
        /// </summary>
        enum OrderOptions
        {
            DipVertical,
            DipHorizontal,
            HoleId,
        }
        OrderOptions _OrderOptions;

        /// <summary>
        /// How much text each hole shows; the values follow the item order of the legend combo and
        /// are turned into visibility flags by PrepareScreenObjects.
        /// </summary>
        enum LegendOptions
        {
            None,
            HoleID,
            Full,
        }
        LegendOptions _LegendOptions = LegendOptions.HoleID;

        /// <summary>
        /// Visibility flags handed to every hole view object; PrepareScreenObjects adds and removes
        /// the label, track and charge flags, while the collar flag set in the constructor stays.
        /// </summary>
        readonly Set<SPHoleVisibilityType> _VisibilityOptions;
        bool _ShowHoleTracks = true;
        /// <summary>
        /// Font size applied to the control at load; the default of -1 keeps the control's own
        /// size.
        /// </summary>
        private float _TextSize = -1;
        /// <summary>
        /// Running Y position for stacked legends; each legend drawer takes it by reference and
        /// moves it down past what it drew.
        /// </summary>
        int _LegendBottom;
        ucISPalette _Palette;

        private ToolManager _ToolManager = new ToolManager();
        /// <summary>
        /// Set by ForceClose so FormClosing lets the form really close instead of only hiding it.
        /// </summary>
        private bool _ForcedClose;

        /// <summary>
        /// Set once the GL control has raised its Load event and set up its viewport; painting and
        /// resizing wait for it.
        /// </summary>
        bool _FormLoaded;
        /// <summary>
        /// Set by ShowTranslationView; while set, the load, shown and closing handlers return at
        /// once, so the form can be shown without a blast.
        /// </summary>
        bool _TransCheck;
        private readonly Calnoza.WinForms.UserInterfacePrefsMgr _UIPrefs;

        /// <summary>
        /// Builds the controls and starts with only hole collars visible; the EBS toolbar is
        /// registered for notifications here, while the form itself and the tool manager register
        /// at load.
        /// </summary>
        public frmLayoutViewWindow()
        {
            InitializeComponent();
            _UIPrefs = new Calnoza.WinForms.UserInterfacePrefsMgr(this);

            _VisibilityOptions = new Set<SPHoleVisibilityType>(SPHoleVisibilityType.HoleCollar);

            Calnoza.WinForms.NotificationMgr.RegisterObserver(ucEBSTool1);
        }

        [System.ComponentModel.Browsable(false)]
        public IDataView Viewer
        {
            get { return glControl; }
        }

        [System.ComponentModel.Browsable(false)]
        public IEntityOwner DataOwner
        {
            get { return _Blast; }
            // Anything that is not an SPUGBlast is stored as null because of the as cast.
            set { _Blast = value as SPUGBlast; }
        }

        [System.ComponentModel.Browsable(false)]
        public SPUGBlast Blast
        {
            get { return _Blast; }
            set { _Blast = value; }
        }

        [System.ComponentModel.Browsable(false)]
        public float TextSize
        {
            // Write-only; it is read once in the load handler, so setting it after load has no
            // effect on the control.
            set { _TextSize = value; }
        }

        [System.ComponentModel.Browsable(false)]
        public ucISPalette Palette
        {
            get { return _Palette; }
            set { _Palette = value; }
        }

        public void InvalidateView()
        {
            glControl.InvalidateView();
        }

        /// <summary>
        /// Wires the tool manager and the control's callbacks, then builds the first layout; _Blast
        /// must be set before the form loads, since PrepareScreenObjects reads its rings.
        /// </summary>
        private void frmPlanViewWindow_Load(object sender, EventArgs e)
        {
            if (_TransCheck)
                return;

            _UIPrefs.RememberForm();
            Calnoza.WinForms.NotificationMgr.RegisterObserver(this);

            // The tools find and change the blast's nodes through the tool manager, so it holds
            // the view and the blast.
            glControl.ToolManager = _ToolManager;
            _ToolManager.EntityOwner = _Blast;
            _ToolManager.EditView = glControl;
            _ToolManager._BarManager = barManager1;
            Calnoza.WinForms.NotificationMgr.RegisterObserver(_ToolManager);

            // The control draws the layout of the chosen rings, not the blast's own view objects.
            Text = Caption;
            glControl.Perspective = false;
            glControl.DataOwner = _Blast;
            glControl.GetViewObjectsDelegate = GetViewObjects;
            glControl.CoordinateOriginDelegate = CoordinateOrigin;
            glControl.UpdateExtentsDelegate = UpdateExtents;
            glControl.AfterRender = AfterRender;
            // Only a positive size overrides the control's font, so the default -1 leaves it
            // alone.
            if (_TextSize > 0)
                glControl.PrintFontSize = _TextSize;
            PrepareScreenObjects();
        }

        /// <summary>
        /// Tools are added once the form is on screen; the background preference is then re-read
        /// and the enable state set to match the starting tool.
        /// </summary>
        private void frmPlanViewWindow_Shown(object sender, EventArgs e)
        {
            if (_TransCheck)
                return;

            SHOTPlus.Services.AnalyticsService.Instance.TrackFormView(this);
            SetAllTools();

            glControl.BlackBackground = Calnoza.WinForms.AppUtils.UserData.asBool("General/BlackBackground");
            UpdateEnableState();
        }

        /// <summary>
        /// A user close only hides the form and gives focus back to its owner, keeping the layout
        /// for the next show; the observers are unregistered only on a forced or non-user close.
        /// </summary>
        private void frmPlanViewWindow_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (_TransCheck)
                return;

            // Window placement is saved on every close attempt, including one that ends up only
            // hiding the form.
            _UIPrefs.Save();

            if (e.CloseReason == CloseReason.UserClosing && !_ForcedClose)
            {
                e.Cancel = true;
                this.Hide();
                this.Owner.Focus();
                return;
            }

            Calnoza.WinForms.NotificationMgr.UnRegisterObserver(this);
            Calnoza.WinForms.NotificationMgr.UnRegisterObserver(_ToolManager);
        }

        /// <summary>
        /// GL resources are freed only when the form really closes, not when it is hidden.
        /// </summary>
        private void frmVisualiseTiming_FormClosed(object sender, FormClosedEventArgs e)
        {
            glControl.FreeGlResources();
        }

        /// <summary>
        /// Registers each tool with the toolbar button that turns it on. The editing tools get
        /// delegates into this form because hole positions here are grid positions, not real
        /// coordinates: FindNearestNode and FindNearestHole pick by screen distance to the grid
        /// tracks, and CoordsTransform maps a hole to its grid collar or toe.
        /// </summary>
        private void SetAllTools()
        {
            _ToolManager.ContextMenu = popupMenuTools;
            _ToolManager.AddTool(new NullTool(mnuSelectTool));
            _ToolManager.AddTool(new EVPanTool(mnuPanTool));
            _ToolManager.AddTool(new EVZoomAllTool(mnuZoomAllTool));
            _ToolManager.AddTool(new EVNorthTool(mnuMainRotateNorth));
            _ToolManager.AddTool(new EVZoomTool(mnuZoomTool));
            _ToolManager.AddTool(new EVZoomInTool(mnuZoomInTool));
            _ToolManager.AddTool(new EVZoomOutTool(mnuZoomOutTool));
            _ToolManager.AddTool(new EVUndoZoomTool(mnuUndoZoomTool));
            _ToolManager.AddTool(new RotateCardinalViewsTool(barRotateViewsTool));
            _ToolManager.AddTool(new SPUGEbsLeadinTool(mnuEbsLeadinTool)
                                     {
                                         _FindNearestNodeDelegate = FindNearestNode
                                     });
            _ToolManager.AddTool(new SPTieTool(mnuTieTool, _Palette)
                                     {
                                         _FindNearestNodeDelegate = FindNearestNode,
                                         _CoordsTransformDelegate = CoordsTransform,
                                         CheckToesFromVisibility = CheckToesSelection.Never
                                     });
            _ToolManager.AddTool(new SPEBSSetTool(mnuEBSSetTool, ucEBSTool1)
                                     {
                                         _FindNearestNodeDelegate = FindNearestNode,
                                         _CoordsTransformDelegate = CoordsTransform,
                                         CheckToesFromVisibility = CheckToesSelection.Never
                                     });
            _ToolManager.AddTool(new SPEbsDeckSetTool(mnuEbsDeckSetTool, ucEBSTool1)
                                     {
                                         _FindNearestHoleDelegate = FindNearestHole,
                                         _CoordsTransformDelegate = CoordsTransform,
                                         CheckToesFromVisibility = CheckToesSelection.Never, 
                                     });

            // The select button's tool becomes both the default and the current tool, so the view
            // starts in select mode.
            _ToolManager.DefaultTool = _ToolManager.ToolFromButton(mnuSelectTool);
            _ToolManager.CurrentTool = _ToolManager.DefaultTool;
        }

        /// <summary>
        /// Rebuilds the layout and asks the control to repaint; used after any option or data
        /// change.
        /// </summary>
        private void RedrawScreen()
        {
            PrepareScreenObjects();
            glControl.Invalidate();
        }

        /// <summary>
        /// Turns the options into visibility flags, rebuilds _Rings and _Holes, checks whether the
        /// hole set changed, and recomputes _Locations for the current client area. Every reader of
        /// _Locations assumes it was built from the same _Rings and hole order, so this must run
        /// after any change to rings, holes or options.
        /// </summary>
        private void PrepareScreenObjects()
        {
            // None clears both label flags, HoleID keeps only the simple label and Full keeps only
            // the full hole labels, so at most one label flag is set.
            switch (_LegendOptions)
            {
                case LegendOptions.None:
                    _VisibilityOptions.Remove(SPHoleVisibilityType.SimpleLabel);
                    _VisibilityOptions.Remove(SPHoleVisibilityType.HoleLabels);
                    break;
                case LegendOptions.HoleID:
                    _VisibilityOptions.Add(SPHoleVisibilityType.SimpleLabel);
                    _VisibilityOptions.Remove(SPHoleVisibilityType.HoleLabels);
                    break;
                case LegendOptions.Full:
                    _VisibilityOptions.Remove(SPHoleVisibilityType.SimpleLabel);
                    _VisibilityOptions.Add(SPHoleVisibilityType.HoleLabels);
                    break;
            }
            
            // Tracks and charges are shown or hidden together.
            if (_ShowHoleTracks)
            {
                _VisibilityOptions.Add(SPHoleVisibilityType.HoleDesignTrack);
                _VisibilityOptions.Add(SPHoleVisibilityType.Charges);
            }
            else
            {
                _VisibilityOptions.Remove(SPHoleVisibilityType.HoleDesignTrack);
                _VisibilityOptions.Remove(SPHoleVisibilityType.Charges);
            }

            // Rings come from the blast already ordered; SelectedOnly takes the selected rings and
            // AllVisible the filtered ones.
            _Rings.Clear();
            switch (_SelectionOptions)
            {
                case SelectionOptions.SelectedOnly:
                    _Rings.AddRange(_Blast.GetOrderedRingList(ReportSelection.SelectedRings));
                    break;

                case SelectionOptions.AllVisible:
                    _Rings.AddRange(_Blast.GetOrderedRingList(ReportSelection.FilteredRings));
                    break;
            }

            _Holes.Clear();

            // Each ring's holes are taken once here with the current order option, so column j of
            // a row matches the j-th hole that OrderedHoleList gives at this moment.
            foreach (SPUGBasePlane ring in _Rings)
            {
                _Holes.Add(OrderedHoleList(ring).ToList());
            }

            // The hash sorts the per-hole hashes first, so reordering the same holes gives the
            // same value and does not trigger a zoom; only adding or removing holes does.
            int currentHash = GetHashCodeOfList(from x in _Holes from y in x select y.FullHoleID);
            if (_LastHashCode != currentHash)
                _NeedsUpdateZoom = true;
            _LastHashCode = currentHash;

            // The control is told when no ring has a visible hole, which makes AfterRender skip
            // the labels and legends.
            glControl.NoDataToDisplay = !_Holes.SelectMany(x => x).Any();

            // The hole gap depends on the client width-to-height ratio, so positions are
            // recomputed here for the screen; printing recomputes them for the page.
            _Locations = GetLocations(glControl.ClientRectangle, out _RingLabelXPos);

            glControl.InvalidateView();
        }

        /// <summary>
        /// Places holes in a grid: rows run upward from the last ring at Y = 0, each row is centred
        /// on X = 0, and the gap between holes is chosen so the grid roughly fills the rectangle's
        /// shape. Also rebuilds _Extents and returns the leftmost collar X for the ring labels.
        /// </summary>
        private T3DVector[,] GetLocations(Rectangle rect, out double ringLabelxPos)
        {
            // With tracks hidden every hole collapses to a point (extent 0) and rows sit 4 units
            // apart; with tracks shown rows are 5 + 2 = 7 units apart.
            double holeExtent = _ShowHoleTracks ? VERT_HOLE_EXTENT : 0;
            double holeMargin = _ShowHoleTracks ? 2 * VERT_HOLE_MARGIN : VERT_HOLE_EXTENT - 1;

            // An empty ring list gives 0 columns and falls back to the fixed gap.
            int maxHolesInRow = _Holes.Any() ? _Holes.Max(x => x.Count()) : 0;
            // Example: 3 rings, at most 10 holes in a row, an 800 by 400 rectangle and tracks
            // shown give 7 * 3 / 10 * 800 / 400 * 0.9 = 3.78 units between holes. The grid is then
            // about 37.8 wide and 21 high, a ratio of 1.8, which is 0.9 of the rectangle's ratio
            // of 2.
            _HorizHoleSpacing = (maxHolesInRow == 0 || _Holes.Count == 0) ? HORZ_HOLE_SPACING : ((holeMargin + holeExtent) * _Holes.Count / maxHolesInRow * rect.Width / rect.Height * 0.9);

            // Sized by the longest row; shorter rows leave nulls at their end, which
            // GetHoleLocationPlanView returns as they are.
            T3DVector[,] result = new T3DVector[_Holes.Count, maxHolesInRow];

            ringLabelxPos = 0;
            _Extents.Clear();
            double yPos = 0;
            // Iterating from the last ring puts it on the bottom row at Y = 0 and the first ring
            // on the top row; AfterRender and AfterPrintRender walk the rings the same way, so
            // labels line up.
            for (int i = _Holes.Count - 1; i >= 0; i--)
            {
                List<SPUGHole> holes = _Holes[i];
                // An empty ring still takes up a row height, so the other rows keep their spacing.
                if (holes.Count > 0)
                {
                    // Track heights are scaled to the longest hole in the same row: with lengths
                    // 10 and 20 and an extent of 5, Z comes out as 2.5 and 5.
                    double max = holes.Max(x => x.Length);

                    // Centres the row on X = 0: four holes with a gap of 2 sit at -3, -1, 1 and 3.
                    double xPos = -(holes.Count - 1) / 2.0 * _HorizHoleSpacing;
                    ringLabelxPos = Math.Min(ringLabelxPos, xPos);
                    for (int j = 0; j < holes.Count; j++)
                    {
                        result[i, j] = new T3DVector(xPos, yPos, holes[j].Length / max * holeExtent);
                        _Extents.Include(result[i, j]);
                        if (_ShowHoleTracks)
                        {
                            // Also takes in the top of a full-length track, so the extents cover
                            // the whole row height and not just the collars.
                            _Extents.Include(result[i, j] + new T3DVector(0, holeExtent, 0));
                        }

                        xPos += _HorizHoleSpacing;
                    }
                }

                yPos += holeExtent + holeMargin;
            }

            // Widens the extents one hole gap to the left of the leftmost collar, where the ring
            // labels are drawn.
            _Extents.Include(new T3DVector(ringLabelxPos - _HorizHoleSpacing, 0, 0));

            _Extents.EnsureXExtent(1);
            _Extents.EnsureYExtent(1);

            return result;
        }

        /// <summary>
        /// Yields one view object per shown hole, then leadins and ties when their layers are
        /// visible. Hole objects get their ring and hole index plus GetHoleLocationPlanView, so
        /// they fetch their grid position at draw time; nothing is yielded until the first layout
        /// is built.
        /// </summary>
        public IEnumerable<EVBaseViewObject> GetViewObjects(IDataView view)
        {
            if (_Locations == null)
                yield break;

            for (int iRing = 0; iRing < _Rings.Count; iRing++)
            {
                SPUGBasePlane ring = _Rings[iRing];

                // The hole order is taken again here rather than from _Holes, so it has to match
                // the order used when _Locations was last built.
                List<SPUGHole> holes = OrderedHoleList(ring).ToList();
                for (int iHole = 0; iHole < holes.Count; iHole++)
                {
                    yield return new SPLayoutViewHoleViewObj(holes[iHole], glControl, _HoleVisibilityMgr, _VisibilityOptions, iHole, iRing, _ShowHoleTracks, GetHoleLocationPlanView);
                }
            }

            // Leadins are offered only while the layer with ID 13 is visible, and ties only while
            // layer 8 is; both draw through CoordsTransform, which returns null for an end whose
            // hole is not laid out.
            if (Blast.LayerManager.LayerByID(13).Visible)
            {
                foreach (SPUGIkonLeadin leadin in _Blast.Leadins.OfType<SPUGIkonLeadin>())
                {
                    if (IsLeadinShown(leadin))
                    {
                        yield return new SPUGIkonLeadinViewObj(leadin, glControl, CoordsTransform);
                    }
                }
            }

            if (Blast.LayerManager.LayerByID(8).Visible)
            {
                foreach (SPTie tie in _Blast.Ties.OfType<SPTie>())
                {
                    if (IsTieShown(tie))
                    {
                        yield return new SPTieViewObj(tie, glControl, CoordsTransform);
                    }
                }
            }

        }

        /// <summary>
        /// With AllVisible a leadin follows its own visibility; with SelectedOnly it is shown only
        /// when it hangs off a hole in one of the shown rings.
        /// </summary>
        private bool IsLeadinShown(SPUGIkonLeadin leadin)
        {
            if (_SelectionOptions == SelectionOptions.AllVisible)
                return leadin.IsVisible();

            SPUGHole hole = leadin.Node as SPUGHole;
            return hole != null && hole.Ring != null && _Rings.Contains(hole.Ring);
        }

        /// <summary>
        /// With SelectedOnly a tie is shown only when both ends are holes in shown rings; a tie
        /// with any other kind of end is hidden.
        /// </summary>
        private bool IsTieShown(SPTie tie)
        {
            if (_SelectionOptions == SelectionOptions.AllVisible)
                return tie.IsVisible();

            SPUGHole hole1 = tie.Node1 as SPUGHole;
            if (hole1 != null && hole1.Ring != null)
            {
                SPUGHole hole2 = tie.Node2 as SPUGHole;
                if (hole2 != null && hole2.Ring != null)
                    return _Rings.Contains(hole1.Ring) && _Rings.Contains(hole2.Ring);
            }
            return false;
        }

        /// <summary>
        /// Returns null for indices beyond the grid; cells past the end of a short row are already
        /// null.
        /// </summary>
        private T3DVector GetHoleLocationPlanView(int ringIndex, int holeIndex)
        {
            if (ringIndex >= _Locations.GetLength(0) || holeIndex >= _Locations.GetLength(1))
                return null;
            return _Locations[ringIndex, holeIndex];
        }

        /// <summary>
        /// Draws on top of the rendered grid: the ring IDs in red to the left of each row, then the
        /// hole, hole-colour and explosive-colour legends stacked downward from 50.
        /// </summary>
        private void AfterRender(EVOpenGLControl glControl)
        {
            if (glControl.NoDataToDisplay)
                return;

            double holeExtent = _ShowHoleTracks ? VERT_HOLE_EXTENT : 0;
            double holeMargin = _ShowHoleTracks ? 2 * VERT_HOLE_MARGIN : VERT_HOLE_EXTENT - 1;

            // The label font is swapped for a 24 point bold one and restored afterwards, so text
            // drawn later keeps its size.
            glControl.SaveTextPrintFont();
            glControl.TextPrintFont = new Font(glControl.TextPrintFont.FontFamily, 24, FontStyle.Bold);
            double yPos = 0;
            // Same start as in GetLocations: each label sits one hole gap left of the leftmost
            // collar, on its row's collar line.
            double xPos = _RingLabelXPos - _HorizHoleSpacing;

            TextPrinter.Graphics.TextAlignment horzAlign, vertAlign;
            // Picks the text alignment from the current view direction; any view type not listed
            // uses the Right settings.
            switch (glControl.GetCurrentViewType())
            {
                case EVOpenGLControl.ViewType.Right:
                default:
                    horzAlign = TextPrinter.Graphics.TextAlignment.Far;
                    vertAlign = TextPrinter.Graphics.TextAlignment.Center;
                    break;
                case EVOpenGLControl.ViewType.Front:
                    horzAlign = TextPrinter.Graphics.TextAlignment.Center;
                    vertAlign = TextPrinter.Graphics.TextAlignment.Near;
                    break;
                case EVOpenGLControl.ViewType.Left:
                    horzAlign = TextPrinter.Graphics.TextAlignment.Near;
                    vertAlign = TextPrinter.Graphics.TextAlignment.Center;
                    break;
                case EVOpenGLControl.ViewType.Top:
                    horzAlign = TextPrinter.Graphics.TextAlignment.Center;
                    vertAlign = TextPrinter.Graphics.TextAlignment.Far;
                    break;
            }
            // Walks the rings from last to first with the same row pitch as GetLocations, so ring
            // i gets the Y of row i.
            for (int i = _Rings.Count - 1; i >= 0; i--)
            {
                SPUGBasePlane ring = _Rings[i];

                Point screenLoc = glControl.WorldToScreen(new T3DVector(xPos, yPos, 0));

                glControl.DrawString(ring.ID, new OpenTK.Vector3(screenLoc.X, screenLoc.Y, 0), Color.Red, glControl.BackColor, glControl.ZRotateAngle, horzAlign, vertAlign);

                yPos += holeExtent + holeMargin;
            }

            glControl.RestoreTextPrintFont();

            // Legends start at 50 and each one moves _LegendBottom past itself, so they stack
            // without overlapping.
            _LegendBottom = 50;
            if (_Blast != null && _Blast.HoleVisibilityMgr.IsVisible(SPHoleVisibilityType.HoleLegend))
            {
                // While tracks are hidden, the legend is drawn as if in-hole times were shown at
                // the collar; the blast's own setting is saved first and put back straight after.
                bool showInholeAtCollar = Blast.SPDesignData.ShowInholeTimesAtCollar;
                if (!_ShowHoleTracks)
                    Blast.SPDesignData.ShowInholeTimesAtCollar = true;

                SPUGHoleViewObj.DrawHoleLegend(_Blast, glControl, ref _LegendBottom);

                Blast.SPDesignData.ShowInholeTimesAtCollar = showInholeAtCollar;
            }

            if (_Blast != null && _Blast.HoleVisibilityMgr.IsVisible(SPHoleVisibilityType.HoleColorLegend))
            {
                SPUGHoleViewObj.DrawHoleColorLegend(_Blast, glControl, ref _LegendBottom);
            }

            if (_Blast != null && _Blast.HoleVisibilityMgr.IsVisible(SPHoleVisibilityType.ExplColorLegend))
            {
                SPUGHoleViewObj.DrawExplColorLegend(_Blast, glControl, ref _LegendBottom);
            }
        }

        /// <summary>
        /// Pushes valid fitted extents 1.5 units further left than their minimum X; invalid extents
        /// are left alone.
        /// </summary>
        private void UpdateExtents(T3DRectPrism extents)
        {
            if (extents.Valid)
                extents.Include(extents.MinPt.Add(-1.5, 0, 0));
        }

        /// <summary>
        /// The selection combo is locked while the tie tool is active, because choosing that tool
        /// forces AllVisible (see Notification). The label detail boxes apply only to the Full
        /// legend, so they are enabled only then.
        /// </summary>
        private void UpdateEnableState()
        {
            mnuSelectionOption.Enabled = !(_ToolManager.CurrentTool is SPTieTool);

            checkShowHoleTypeLegend.Enabled = _LegendOptions == LegendOptions.Full;
            checkExplColorLegend.Enabled = _LegendOptions == LegendOptions.Full;
            checkikonDetonatorId.Enabled = _LegendOptions == LegendOptions.Full;
            checkInholeTime.Enabled = _LegendOptions == LegendOptions.Full;
            checkLength.Enabled = _LegendOptions == LegendOptions.Full;
            checkShowFirstInholeTime.Enabled = _LegendOptions == LegendOptions.Full;
            checkShowLegend.Enabled = _LegendOptions == LegendOptions.Full;
            checkShowNominalTimes.Enabled = _LegendOptions == LegendOptions.Full;
            checkShowTimeAtCollar.Enabled = _LegendOptions == LegendOptions.Full;
            checkHoleID.Enabled = _LegendOptions == LegendOptions.Full;
            checkUnchargedCollar.Enabled = _LegendOptions == LegendOptions.Full;
            chkNumberOfDets.Enabled = _LegendOptions == LegendOptions.Full;
        }

        private void mnuMainCopy_ItemClick(object sender, ItemClickEventArgs e)
        {
            glControl.CopyToClipboard();
        }

        private void evOpenGLControl1_KeyPress(object sender, KeyPressEventArgs e)
        {

        }

        /// <summary>
        /// BeforePrintRender recomputes _Locations for the page shape during printing, so the
        /// screen layout is rebuilt afterwards for the window's own shape.
        /// </summary>
        private void mnuMainPrint_ItemClick(object sender, ItemClickEventArgs e)
        {
            frmScalePrintingNewDlg.Execute(this, _Blast, 
                new LayoutViewViewport(glControl, _Extents), 
                glControl, BeforePrintRender, PrintRender, AfterPrintRender, strResources.st2DLayoutView, true);

            RedrawScreen();
        }

        /// <summary>
        /// Does nothing when no parent window is attached; otherwise it copies that window's
        /// viewport settings.
        /// </summary>
        private void mnuMainCopyViewSetting_ItemClick(object sender, ItemClickEventArgs e)
        {
            if (_ParentWindow == null)
                return;
            glControl.SetViewportFromOther(_ParentWindow);
            glControl.InvalidateView();
        }

        /// <summary>
        /// Bound to the click on the legend drop-down button itself; the popup's larger and smaller
        /// buttons call the same font methods.
        /// </summary>
        private void mnuTextBigger_ItemClick(object sender, ItemClickEventArgs e)
        {
            glControl.IncreaseFontSize();
        }

        private void mnuTextSmaller_ItemClick(object sender, ItemClickEventArgs e)
        {
            glControl.DecreaseFontSize();
        }

        /// <summary>
        /// Combines item hashes into one order-independent value: the hashes are sorted, then
        /// folded as num * 251 + next. Hashes 3 and 1 sort to 1, 3 and give (0 * 251 + 1) * 251 + 3
        /// = 254. Overflow wraps round in the default unchecked context, and an empty list gives 0.
        /// </summary>
        private int GetHashCodeOfList<T>(IEnumerable<T> list)
        {
            List<int> list2 = new List<int>();
            foreach (T t in list)
            {
                list2.Add(t.GetHashCode());
            }
            list2.Sort();
            int num = 0;
            foreach (int num2 in list2)
            {
                num *= 251;
                num += num2;
            }
            return num;
        }

        /// <summary>
        /// Wraps an angle in radians into the range -pi to pi by whole turns: 2.0 + pi/2 = 3.571
        /// becomes 3.571 - 6.283 = -2.712.
        /// </summary>
        double Mod180(double angle)
        {
            while (angle > Math.PI)
                angle -= Math.PI * 2;
            while (angle < -Math.PI)
                angle += Math.PI * 2;
            return angle;
        }

        /// <summary>
        /// Gives a ring's holes in the order set by the order option. Both dip orders keep only
        /// visible holes, and HoleId uses the ring's own ordering of filtered holes. Callers rely
        /// on it giving the same sequence between a layout rebuild and later lookups.
        /// </summary>
        IEnumerable<SPUGHole> OrderedHoleList(SPUGBasePlane ring)
        {
            switch (_OrderOptions)
            {
                case OrderOptions.DipVertical:
                default:
                    // Sorts by raw dip, and any unlisted option falls back to this; holes with no
                    // dip come first, because LINQ orders null before any value.
                    return from x in ring.Holes where x.IsVisible() orderby x.Dip select x;
                case OrderOptions.DipHorizontal:
                    // Shifts each dip by a quarter turn and wraps it before sorting; a missing dip
                    // counts as 0 and so sorts as pi/2.
                    return from x in ring.Holes where x.IsVisible() orderby Mod180(x.Dip.GetValueOrDefault() + Math.PI / 2) select x;
                case OrderOptions.HoleId:
                    return ring.OrderedHoles(ReportSelection.FilteredHoles);
            }
        }

        /// <summary>
        /// The layout is built around the origin, so the control gets a zero offset.
        /// </summary>
        public T3DVector CoordinateOrigin()
        {
            return new T3DVector();
        }

        /// <summary>
        /// Finds the charge deck whose drawn span is closest on screen to the click. Each deck's
        /// start and end become fractions of the hole length, are placed on the hole's grid track
        /// and projected to the screen, and the segment at the smallest distance wins. Returns null
        /// with deckIndex -1 when no deck could be projected.
        /// </summary>
        private BaseHole FindNearestHole(Point pt, out int deckIndex)
        {
            double smallestSoFar = double.MaxValue;
            BaseHole result = null;
            int resultDeck = -1;

            for (int ringIndex = 0; ringIndex < _Rings.Count; ringIndex++)
            {
                SPUGBasePlane ring = _Rings[ringIndex];

                List<SPUGHole> holes = OrderedHoleList(ring).ToList();
                for (int holeIndex = 0; holeIndex < holes.Count; holeIndex++)
                {
                    for (int deckIx = 0; deckIx < holes[holeIndex].Loading.NumDecks; deckIx++)
                    {
                        float x1, y1, x2, y2;
                        // A deck from 2 m to 6 m in a 10 m hole spans fractions 0.2 to 0.6 of the
                        // way from the grid collar to the grid toe. Decks whose ends fail to
                        // project are skipped.
                        if (glControl.WorldToScreen(DecodePointDownHole(_Locations[ringIndex, holeIndex], holes[holeIndex].Loading.Decks[deckIx].DeckStart / holes[holeIndex].Length), out x1, out y1) &&
                            glControl.WorldToScreen(DecodePointDownHole(_Locations[ringIndex, holeIndex], holes[holeIndex].Loading.Decks[deckIx].DeckEnd / holes[holeIndex].Length), out x2, out y2))
                        {
                            float t1 = 0, t2 = 0;
                            double dist = EVGeometricAlgor.FindClosestApproachSegment(pt.X, pt.Y, x1, y1, x2, y2, ref t1, ref t2);
                            if (dist < smallestSoFar)
                            {
                                smallestSoFar = dist;
                                result = holes[holeIndex];
                                resultDeck = deckIx;
                            }
                        }
                    }
                }
            }
            deckIndex = resultDeck;
            return result;
        }

        /// <summary>
        /// Picks the laid-out hole nearest the click. With selectTrack the distance is measured to
        /// the whole collar-to-toe segment on screen; otherwise only a collar or toe within 2 *
        /// EVSize._8 pixels on both axes counts, ranked by squared distance. Returns null when
        /// nothing qualifies.
        /// </summary>
        private BaseNode FindNearestNode(Point pt, bool selectTrack)
        {
            double smallestSoFar = double.MaxValue;
            BaseNode result = null;

            for (int ringIndex = 0; ringIndex < _Rings.Count; ringIndex++)
            {
                SPUGBasePlane ring = _Rings[ringIndex];

                List<SPUGHole> holes = OrderedHoleList(ring).ToList();
                for (int holeIndex = 0; holeIndex < holes.Count; holeIndex++)
                {
                    float x1, y1, x2, y2;
                    if (glControl.WorldToScreen(DecodeCollar(_Locations[ringIndex, holeIndex]), out x1, out y1) &&
                        glControl.WorldToScreen(DecodeToe(_Locations[ringIndex, holeIndex]), out x2, out y2))
                    {
                        if (selectTrack)
                        {
                            float t1 = 0, t2 = 0;
                            double dist = EVGeometricAlgor.FindClosestApproachSegment(pt.X, pt.Y, x1, y1, x2, y2, ref t1, ref t2);
                            if (dist < smallestSoFar)
                            {
                                smallestSoFar = dist;
                                result = holes[holeIndex];
                            }
                        }
                        else
                        {
                            // The square box test rules out far points before the squared distance
                            // decides between candidates.
                            if (Math.Abs(x1 - pt.X) < 2 * EVSize._8 && Math.Abs(y1 - pt.Y) < 2 * EVSize._8)
                            {
                                double dist = Math.Pow(pt.X - x1, 2) + Math.Pow(pt.Y - y1, 2);
                                if (dist < smallestSoFar)
                                {
                                    smallestSoFar = dist;
                                    result = holes[holeIndex];
                                }
                            }
                            // The toe is checked as a separate candidate, so a hole can win by
                            // either end.
                            if (Math.Abs(x2 - pt.X) < 2 * EVSize._8 && Math.Abs(y2 - pt.Y) < 2 * EVSize._8)
                            {
                                double dist = Math.Pow(pt.X - x2, 2) + Math.Pow(pt.Y - y2, 2);
                                if (dist < smallestSoFar)
                                {
                                    smallestSoFar = dist;
                                    result = holes[holeIndex];
                                }
                            }
                        }
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Collar of a grid position: its X and Y, on the Z = 0 plane.
        /// </summary>
        private T3DVector DecodeCollar(T3DVector p)
        {
            return new T3DVector(p.X, p.Y, 0);
        }

        /// <summary>
        /// Toe of a grid position: the track height stored in Z is added to Y, so tracks are drawn
        /// as vertical lines in the layout plane.
        /// </summary>
        private T3DVector DecodeToe(T3DVector p)
        {
            return new T3DVector(p.X, p.Y + p.Z, 0);
        }

        /// <summary>
        /// Point a fraction alpha of the way from the grid collar to the grid toe; 0 gives the
        /// collar and 1 the toe.
        /// </summary>
        private T3DVector DecodePointDownHole(T3DVector p, double alpha)
        {
            return T3DVector.FindIntermediate(DecodeCollar(p), DecodeToe(p), alpha);
        }

        /// <summary>
        /// Maps a blast node to its grid collar or toe, so tools and the tie and leadin view
        /// objects can draw in layout space. Returns null for anything that is not a hole, has no
        /// ring, or whose ring or hole is not in the current layout.
        /// </summary>
        private T3DVector CoordsTransform(BaseNode node, bool isCollar)
        {
            SPUGHole hole = node as SPUGHole;
            if (hole == null)
                return null;
            SPUGBasePlane ring = hole.Ring;
            if (ring == null)
                return null;
            int ringIndex = _Rings.IndexOf(ring);
            if (ringIndex == -1)
                return null;
            // Uses the hole lists stored by PrepareScreenObjects, whose indices match _Locations.
            int holeIndex = _Holes[ringIndex].IndexOf(hole);
            if (holeIndex == -1)
                return null;

            if (!isCollar)
                return DecodeToe(_Locations[ringIndex, holeIndex]);
            
            return DecodeCollar(_Locations[ringIndex, holeIndex]);
        }
        #region IFloatingWindow

        /// <summary>
        /// The getter always returns the resource text; the setter only changes the window title.
        /// </summary>
        public string Caption
        {
            get { return strResources.st2DLayoutView; }
            set { Text = value; }
        }

        public string SubCaption
        {
            get { return ""; }
        }

        public Bitmap SmallImage
        {
            get { return Galmevo.SPUground.Properties.Resources.icon_2D_view_V3_16_x_16; }
        }

        public Bitmap LargeImage
        {
            get { return Galmevo.SPUground.Properties.Resources.icon_2D_view_V3_32_x_32; }
        }

        /// <summary>
        /// Sets the flags before closing, so FormClosing does a real close and the tool manager
        /// knows its owner is going.
        /// </summary>
        public void ForceClose()
        {
            _ForcedClose = true;
            _ToolManager.OwnerForceClose = true;
            Close();
        }

        #endregion

        #region INotifyObserver Members

        /// <summary>
        /// Reacts to broadcast messages: a preferences update reloads the background and check
        /// boxes, selection and hole visibility changes rebuild or refresh, and choosing the tie
        /// tool switches the ring selection to AllVisible.
        /// </summary>
        public void Notification(NotificationMessage anObject)
        {
            if (anObject is NotifyPreferencesUpdated)
            {
                glControl.BlackBackground = Calnoza.WinForms.AppUtils.UserData.asBool("General/BlackBackground");
                SetControlsFromMainWindow();
                glControl.Invalidate();
                glControl.Refresh();
            }
            else if (anObject is NotifyImmediateRefreshGLControl)
            {
                // Refreshes whichever GL control the message names, which need not be this form's.
                NotifyImmediateRefreshGLControl notifyIRGL = anObject as NotifyImmediateRefreshGLControl;
                if (notifyIRGL._glControl != null)
                    notifyIRGL._glControl.Refresh();
            }
            else if (anObject is NotificationSelectionChanged)
            {
                // The ring list depends on the selection, so the layout is rebuilt before the
                // other views refresh.
                RedrawScreen();
                glControl.InvalidateView();
                _Blast.LayerManager.Invalidate(SPInvalidationSet.INVLD_LAYERS);
                _Blast.RefreshViews();
            }
            else if (anObject is NotifyToolChanged)
            {
                // Choosing the tie tool while only selected rings are shown switches to all
                // visible rings, and the combo is updated by indexing its items with the enum
                // value, which relies on the enum and item order matching.
                if ((anObject as NotifyToolChanged)._NewTool is SPTieTool && _SelectionOptions == SelectionOptions.SelectedOnly)
                {
                    _SelectionOptions = SelectionOptions.AllVisible;
                    mnuSelectionOption.EditValue = repositoryItemComboBox2.Items[(int)_SelectionOptions];
                    RedrawScreen();
                    _Blast.LayerManager.Invalidate(SPInvalidationSet.INVLD_LAYERS);
                    _Blast.RefreshViews();
                }

                UpdateEnableState();
            }
            else if (anObject is NotifyHoleVisibilityChanged)
            {
                // Visibility changed here or in another view, so the boxes are re-read from the
                // blast.
                SetControlsFromMainWindow();
                glControl.Refresh();
            }
        }

        /// <summary>
        /// Painting waits until the GL control has loaded and set up its viewport.
        /// </summary>
        private void evOpenGLControl1_Paint(object sender, PaintEventArgs e)
        {
            if (!_FormLoaded)
                return;

            glControl.DoPaint();
        }

        private void evOpenGLControl1_Load(object sender, EventArgs e)
        {
            _FormLoaded = true;
            glControl.SetupViewport();
        }

        /// <summary>
        /// The hole gap depends on the shape of the client area, so a resize rebuilds the layout
        /// when a blast is present.
        /// </summary>
        private void evOpenGLControl1_Resize(object sender, EventArgs e)
        {
            if (!_FormLoaded)
                return;

            glControl.ResizeWindow();
            if (_Blast != null)
                PrepareScreenObjects();

            glControl.Invalidate();
        }

        public int GetNumTranslationViews()
        {
            return 1;
        }

        /// <summary>
        /// Marks the form as a translation check before showing it, so the load and shown handlers
        /// skip all blast setup.
        /// </summary>
        public void ShowTranslationView(int view)
        {
            _TransCheck = true;
            Show();
        }
        #endregion

        #region IPlanView Members

        public string UniqueID
        {
            get => UNIQUE_ID;
            set => UNIQUE_ID = value;
        }

        public ToolManager ToolManager
        {
            get { return _ToolManager; }
            set { _ToolManager = value; }
        }

        /// <summary>
        /// Rebuilds the layout before passing the mask on, so the control draws from current
        /// positions.
        /// </summary>
        public void Update(IInvalidationSet mask)
        {
            RedrawScreen();
            glControl.Update(mask);
        }

        /// <summary>
        /// After a refresh, zooms to fit once if the hole set changed since the last zoom.
        /// </summary>
        public void RefreshView()
        {
            glControl.RefreshView();
            if (_NeedsUpdateZoom)
            {
                glControl.ZoomAll();
                _NeedsUpdateZoom = false;
            }
        }
        #endregion

        /// <summary>
        /// The legend combo's item index is cast to LegendOptions, so its items must stay in enum
        /// order. After the redraw the blast's layers are invalidated and all views refreshed, then
        /// the detail boxes are enabled or disabled for the new legend mode.
        /// </summary>
        private void repositoryItemComboBox1_EditValueChanged(object sender, EventArgs e)
        {
            var cb = sender as DevExpress.XtraEditors.ComboBoxEdit;
            _LegendOptions = (LegendOptions)cb.SelectedIndex;
            RedrawScreen();
            _Blast.LayerManager.Invalidate(SPInvalidationSet.INVLD_LAYERS);
            _Blast.RefreshViews();

            UpdateEnableState();
        }

        /// <summary>
        /// Same pattern for the ring selection; a new selection usually changes the hole set and so
        /// leads to a zoom to fit.
        /// </summary>
        private void repositoryItemComboBox2_EditValueChanged(object sender, EventArgs e)
        {
            var cb = sender as DevExpress.XtraEditors.ComboBoxEdit;
            _SelectionOptions = (SelectionOptions)cb.SelectedIndex;
            RedrawScreen();
            _Blast.LayerManager.Invalidate(SPInvalidationSet.INVLD_LAYERS);
            _Blast.RefreshViews();
        }

        /// <summary>
        /// Reordering holes leaves the hole hash unchanged, so the zoom is kept while holes move to
        /// new columns.
        /// </summary>
        private void repositoryItemComboBox3_EditValueChanged(object sender, EventArgs e)
        {
            var cb = sender as DevExpress.XtraEditors.ComboBoxEdit;
            _OrderOptions = (OrderOptions)cb.SelectedIndex;
            RedrawScreen();
            _Blast.LayerManager.Invalidate(SPInvalidationSet.INVLD_LAYERS);
            _Blast.RefreshViews();
        }

        /// <summary>
        /// Showing or hiding tracks changes the row pitch and the track heights even when the same
        /// holes are shown.
        /// </summary>
        private void mnuMainShowHoleTracks_CheckedChanged(object sender, ItemClickEventArgs e)
        {
            _ShowHoleTracks = mnuMainShowHoleTracks.Checked;
            _LastHashCode = 0; // invalidate it so that updating the extents can occur
            RedrawScreen();
            _Blast.LayerManager.Invalidate(SPInvalidationSet.INVLD_LAYERS);
            _Blast.RefreshViews();
        }

        /// <summary>
        /// Ctrl+Y redoes and Ctrl+Z undoes on the blast, clearing the selection first; Modifiers
        /// must be Control alone, so Ctrl+Shift+Z is ignored. KeyPreview on the form lets these
        /// keys arrive while the GL control has focus.
        /// </summary>
        private void frmLayoutViewWindow_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Y && e.Modifiers == Keys.Control)
            {
                Blast.SelectNone();
                Blast.UndoManager.Redo();
                Blast.RefreshViews();
            }

            if (e.KeyCode == Keys.Z && e.Modifiers == Keys.Control)
            {
                Blast.SelectNone();
                Blast.UndoManager.Undo();
                Blast.RefreshViews();
            }
        }

        /// <summary>
        /// The three timing boxes write straight to the blast's design data, while the legend and
        /// label boxes below set flags in the blast's HoleVisibilityMgr. Each then posts
        /// NotifyHoleVisibilityChanged, which also reaches this form and re-reads every box from
        /// the blast.
        /// </summary>
        private void checkShowTimeAtCollar_CheckedChanged(object sender, EventArgs e)
        {
            _Blast.SPDesignData.ShowInholeTimesAtCollar = checkShowTimeAtCollar.Checked;
            NotificationMgr.PostNotification(new NotifyHoleVisibilityChanged((sender as DevExpress.XtraEditors.CheckEdit).Checked, true));
            glControl.Refresh();
        }

        private void checkShowFirstInholeTime_CheckedChanged(object sender, EventArgs e)
        {
            _Blast.SPDesignData.ShowFirstTimeOnly = checkShowFirstInholeTime.Checked;
            NotificationMgr.PostNotification(new NotifyHoleVisibilityChanged((sender as DevExpress.XtraEditors.CheckEdit).Checked, true));
            glControl.Refresh();
        }

        private void checkShowNominalTimes_CheckedChanged(object sender, EventArgs e)
        {
            _Blast.SPDesignData.UseNomTimesOnly = checkShowNominalTimes.Checked;
            NotificationMgr.PostNotification(new NotifyHoleVisibilityChanged((sender as DevExpress.XtraEditors.CheckEdit).Checked, true));
            glControl.Refresh();
        }

        /// <summary>
        /// The HoleLegend flag decides whether AfterRender and AfterPrintRender draw the hole
        /// legend.
        /// </summary>
        private void checkShowLegend_CheckedChanged(object sender, EventArgs e)
        {
            _Blast.HoleVisibilityMgr.SetVisible(SPHoleVisibilityType.HoleLegend, checkShowLegend.Checked);
            NotificationMgr.PostNotification(new NotifyHoleVisibilityChanged((sender as DevExpress.XtraEditors.CheckEdit).Checked, true));
            glControl.Refresh();
        }

        /// <summary>
        /// This box drives the HoleColorLegend flag, which the render and print passes check before
        /// drawing the colour legend.
        /// </summary>
        private void checkShowHoleTypeLegend_CheckedChanged(object sender, EventArgs e)
        {
            _Blast.HoleVisibilityMgr.SetVisible(SPHoleVisibilityType.HoleColorLegend, checkShowHoleTypeLegend.Checked);
            NotificationMgr.PostNotification(new NotifyHoleVisibilityChanged((sender as DevExpress.XtraEditors.CheckEdit).Checked, true));
            glControl.Refresh();
        }

        /// <summary>
        /// The ExplColorLegend flag is checked last, so this legend always stacks below the other
        /// two.
        /// </summary>
        private void checkExplColorLegend_CheckedChanged(object sender, EventArgs e)
        {
            _Blast.HoleVisibilityMgr.SetVisible(SPHoleVisibilityType.ExplColorLegend, checkExplColorLegend.Checked);
            NotificationMgr.PostNotification(new NotifyHoleVisibilityChanged((sender as DevExpress.XtraEditors.CheckEdit).Checked, true));
            glControl.Refresh();
        }

        private void checkHoleID_CheckedChanged(object sender, EventArgs e)
        {
            _Blast.HoleVisibilityMgr.SetVisible(SPHoleVisibilityType.HoleLabels, checkHoleID.Checked);
            NotificationMgr.PostNotification(new NotifyHoleVisibilityChanged((sender as DevExpress.XtraEditors.CheckEdit).Checked, true));
            glControl.Refresh();
        }

        private void checkLength_CheckedChanged(object sender, EventArgs e)
        {
            _Blast.HoleVisibilityMgr.SetVisible(SPHoleVisibilityType.Depth, checkLength.Checked);
            NotificationMgr.PostNotification(new NotifyHoleVisibilityChanged((sender as DevExpress.XtraEditors.CheckEdit).Checked, true));
            glControl.Refresh();
        }

        private void checkikonDetonatorId_CheckedChanged(object sender, EventArgs e)
        {
            _Blast.HoleVisibilityMgr.SetVisible(SPHoleVisibilityType.IkonDetonatorIds, checkikonDetonatorId.Checked);
            NotificationMgr.PostNotification(new NotifyHoleVisibilityChanged((sender as DevExpress.XtraEditors.CheckEdit).Checked, true));
            glControl.Refresh();
        }

        private void checkInholeTime_CheckedChanged(object sender, EventArgs e)
        {
            _Blast.HoleVisibilityMgr.SetVisible(SPHoleVisibilityType.InholeNominal, checkInholeTime.Checked);
            NotificationMgr.PostNotification(new NotifyHoleVisibilityChanged((sender as DevExpress.XtraEditors.CheckEdit).Checked, true));
            glControl.Refresh();
        }

        private void chkNumberOfDets_CheckedChanged(object sender, EventArgs e)
        {
            _Blast.HoleVisibilityMgr.SetVisible(SPHoleVisibilityType.NumberOfDets, chkNumberOfDets.Checked);
            NotificationMgr.PostNotification(new NotifyHoleVisibilityChanged((sender as DevExpress.XtraEditors.CheckEdit).Checked, true));
            glControl.Refresh();
        }

        private void checkUnchargedCollar_CheckedChanged(object sender, EventArgs e)
        {
            _Blast.HoleVisibilityMgr.SetVisible(SPHoleVisibilityType.UnchargedCollar, checkUnchargedCollar.Checked);
            NotificationMgr.PostNotification(new NotifyHoleVisibilityChanged((sender as DevExpress.XtraEditors.CheckEdit).Checked, true));
            glControl.Refresh();
        }

        /// <summary>
        /// Each time the form becomes visible, its boxes are brought in line with the blast, which
        /// other views may have changed while it was hidden.
        /// </summary>
        private void frmLayoutViewWindow_VisibleChanged(object sender, EventArgs e)
        {
            if (Visible)
            {
                SetControlsFromMainWindow();
            }
        }

        /// <summary>
        /// Copies the blast's visibility flags and timing settings into the check boxes; _Blast
        /// must be set.
        /// </summary>
        private void SetControlsFromMainWindow()
        {
            checkShowHoleTypeLegend.Checked = _Blast.HoleVisibilityMgr.IsVisible(SPHoleVisibilityType.HoleColorLegend);
            checkExplColorLegend.Checked = _Blast.HoleVisibilityMgr.IsVisible(SPHoleVisibilityType.ExplColorLegend);
            checkShowLegend.Checked = _Blast.HoleVisibilityMgr.IsVisible(SPHoleVisibilityType.HoleLegend);
            checkInholeTime.Checked = _Blast.HoleVisibilityMgr.IsVisible(SPHoleVisibilityType.InholeNominal);
            checkUnchargedCollar.Checked = _Blast.HoleVisibilityMgr.IsVisible(SPHoleVisibilityType.UnchargedCollar);
            checkikonDetonatorId.Checked = _Blast.HoleVisibilityMgr.IsVisible(SPHoleVisibilityType.IkonDetonatorIds);
            checkLength.Checked = _Blast.HoleVisibilityMgr.IsVisible(SPHoleVisibilityType.Depth);
            checkHoleID.Checked = _Blast.HoleVisibilityMgr.IsVisible(SPHoleVisibilityType.HoleLabels);
            chkNumberOfDets.Checked = _Blast.HoleVisibilityMgr.IsVisible(SPHoleVisibilityType.NumberOfDets);
            checkShowTimeAtCollar.Checked = _Blast.SPDesignData.ShowInholeTimesAtCollar;
            checkShowFirstInholeTime.Checked = _Blast.SPDesignData.ShowFirstTimeOnly;
            checkShowNominalTimes.Checked = _Blast.SPDesignData.UseNomTimesOnly;
        }

        private void btnTextSmaller_Click(object sender, EventArgs e)
        {
            glControl.DecreaseFontSize();
        }

        /// <summary>
        /// The text position buttons change this form's own _HoleVisibilityMgr and redraw at once;
        /// they do nothing without a blast. Up lowers the Y offset and down raises it.
        /// </summary>
        private void btnTextUp_Click(object sender, EventArgs e)
        {
            if (_Blast != null)
            {
                _HoleVisibilityMgr.DecYoffset();
                glControl.RefreshViewImmediate();
            }

        }

        private void btnTextLarger_Click(object sender, EventArgs e)
        {
            glControl.IncreaseFontSize();
        }

        /// <summary>
        /// Left raises the X offset and right lowers it.
        /// </summary>
        private void btnTextLeft_Click(object sender, EventArgs e)
        {
            if (_Blast != null)
            {
                _HoleVisibilityMgr.IncXoffset();
                glControl.RefreshViewImmediate();
            }
        }

        /// <summary>
        /// Resets the offsets and angle kept in _HoleVisibilityMgr, then redraws.
        /// </summary>
        private void btnTextReset_Click(object sender, EventArgs e)
        {
            if (_Blast != null)
            {
                _HoleVisibilityMgr.ResetText();
                glControl.RefreshViewImmediate();
            }
        }

        private void btnTextRight_Click(object sender, EventArgs e)
        {
            if (_Blast != null)
            {
                _HoleVisibilityMgr.DecXoffset();
                glControl.RefreshViewImmediate();
            }

        }


        /// <summary>
        /// Anticlockwise lowers the angle and clockwise raises it.
        /// </summary>
        private void btnTextAntiCWise_Click(object sender, EventArgs e)
        {
            if (_Blast != null)
            {
                _HoleVisibilityMgr.DecAngle();
                glControl.RefreshViewImmediate();
            }
        }

        private void btnTextDown_Click(object sender, EventArgs e)
        {
            if (_Blast != null)
            {
                _HoleVisibilityMgr.IncYoffset();
                glControl.RefreshViewImmediate();
            }
        }

        private void btnTextCWise_Click(object sender, EventArgs e)
        {
            if (_Blast != null)
            {
                _HoleVisibilityMgr.IncAngle();
                glControl.RefreshViewImmediate();
            }
        }

        #region IScalePrint
        /// <summary>
        /// Prints each view object from GetViewObjects through its own PrintRender; objects of any
        /// other type are skipped. Both overloads work the same way and differ only in the scale
        /// argument they pass on.
        /// </summary>
        public void PrintRender(Graphics gr, Rectangle marginBounds, IScalePrintViewport viewport, IEntityOwner entityOwner, float pixelPerM)
        {
            foreach (EVBaseViewObject viewObj in GetViewObjects(glControl))
            {
                SPLayoutViewHoleViewObj holeViewObj = viewObj as SPLayoutViewHoleViewObj;
                if (holeViewObj != null)
                {
                    holeViewObj.PrintRender(gr, marginBounds, viewport, pixelPerM);
                    continue;
                }

                SPUGIkonLeadinViewObj leadinViewObj = viewObj as SPUGIkonLeadinViewObj;
                if (leadinViewObj != null)
                {
                    leadinViewObj.PrintRender(gr, marginBounds, viewport, pixelPerM);
                    continue;
                }

                SPTieViewObj tieViewObj = viewObj as SPTieViewObj;
                if (tieViewObj != null)
                {
                    tieViewObj.PrintRender(gr, marginBounds, viewport, pixelPerM);
                    continue;
                }
            }
        }

        /// <summary>
        /// Overload that takes a screen print factor instead of pixels per metre; the dispatch by
        /// type is the same.
        /// </summary>
        public void PrintRender(Graphics gr, Rectangle rect, IScalePrintViewport viewport, float screenPrint)
        {
            foreach (EVBaseViewObject viewObj in GetViewObjects(glControl))
            {
                SPLayoutViewHoleViewObj holeViewObj = viewObj as SPLayoutViewHoleViewObj;
                if (holeViewObj != null)
                {
                    holeViewObj.PrintRender(gr, rect, viewport, screenPrint);
                    continue;
                }

                SPUGIkonLeadinViewObj leadinViewObj = viewObj as SPUGIkonLeadinViewObj;
                if (leadinViewObj != null)
                {
                    leadinViewObj.PrintRender(gr, rect, viewport, screenPrint);
                    continue;
                }

                SPTieViewObj tieViewObj = viewObj as SPTieViewObj;
                if (tieViewObj != null)
                {
                    tieViewObj.PrintRender(gr, rect, viewport, screenPrint);
                    continue;
                }
            }
        }

        /// <summary>
        /// Rebuilds _Locations and the label X for the page rectangle, so the hole gap fits the
        /// page shape; the print button's handler rebuilds the screen layout afterwards.
        /// </summary>
        public void BeforePrintRender(Graphics gr, RectangleF rect, IScalePrintViewport viewport, float textSize, int logoHeight, bool screenPrint, int startY)
        {
            _Locations = GetLocations(Rectangle.Truncate(rect), out _RingLabelXPos);
            viewport.SetPrintScale(0, Size.Truncate(rect.Size));
        }

        /// <summary>
        /// Print version of AfterRender: draws the ring IDs in red bold at the print text size,
        /// with GDI+ alignment chosen by view direction, then stacks the same legends downward from
        /// 50.
        /// </summary>
        public void AfterPrintRender(Graphics gr, RectangleF rect, IScalePrintViewport viewport, float textSize, int logoHeight, bool screenPrint, int startY)
        {
            double holeExtent = _ShowHoleTracks ? VERT_HOLE_EXTENT : 0;
            double holeMargin = _ShowHoleTracks ? 2 * VERT_HOLE_MARGIN : VERT_HOLE_EXTENT - 1;

            Font printFont = new Font(glControl.TextPrintFont.FontFamily.Name, textSize, FontStyle.Bold);

            double yPos = 0;
            double xPos = _RingLabelXPos - _HorizHoleSpacing;

            StringAlignment horzAlign, vertAlign;
            switch (glControl.GetCurrentViewType())
            {
                case EVOpenGLControl.ViewType.Right:
                default:
                    horzAlign = StringAlignment.Far;
                    vertAlign = StringAlignment.Center;
                    break;
                case EVOpenGLControl.ViewType.Front:
                    horzAlign = StringAlignment.Center;
                    vertAlign = StringAlignment.Near;
                    break;
                case EVOpenGLControl.ViewType.Left:
                    horzAlign = StringAlignment.Near;
                    vertAlign = StringAlignment.Center;
                    break;
                case EVOpenGLControl.ViewType.Top:
                    horzAlign = StringAlignment.Center;
                    vertAlign = StringAlignment.Far;
                    break;
            }

            StringFormat sf = new StringFormat
            {
                Alignment = horzAlign,
                LineAlignment = vertAlign
            };

            for (int i = _Rings.Count - 1; i >= 0; i--)
            {
                SPUGBasePlane ring = _Rings[i];

                // Ring labels are placed through the print viewport from the same world positions
                // used on screen.
                PointF screenLoc = (PointF)viewport.WorldToRect(new T3DVector(xPos, yPos, 0), Rectangle.Truncate(rect));

                gr.DrawString(ring.ID, printFont, Brushes.Red, screenLoc, sf);

                yPos += holeExtent + holeMargin;
            }

            _LegendBottom = 50;
            if (_Blast != null && _Blast.HoleVisibilityMgr.IsVisible(SPHoleVisibilityType.HoleLegend))
            {
                // As on screen, while tracks are hidden the legend is printed with in-hole times
                // at the collar, and the blast's setting is restored afterwards.
                bool showInholeAtCollar = Blast.SPDesignData.ShowInholeTimesAtCollar;
                if (!_ShowHoleTracks)
                    Blast.SPDesignData.ShowInholeTimesAtCollar = true;

                SPUGHoleViewObj.PrintHoleLegend(gr, rect, _Blast, (int)textSize, ref _LegendBottom);

                Blast.SPDesignData.ShowInholeTimesAtCollar = showInholeAtCollar;
            }

            if (_Blast != null && _Blast.HoleVisibilityMgr.IsVisible(SPHoleVisibilityType.HoleColorLegend))
            {
                SPUGHoleViewObj.PrintHoleColorLegend(gr, rect, _Blast, (int)textSize, ref _LegendBottom);
            }

            if (_Blast != null && _Blast.HoleVisibilityMgr.IsVisible(SPHoleVisibilityType.ExplColorLegend))
            {
                SPUGHoleViewObj.PrintExplColorLegend(gr, rect, _Blast, (int)textSize, ref _LegendBottom);
            }
        }
        #endregion
    }
}
