/*
 * Plots, over time, how many charges are active at once, or how much explosive weight, or a
 * Ppv-scaled value, for the blast set as data owner. It also lets the user pick a time range on
 * the chart and flags the holes whose charges overlap inside it. DrawGraph turns each charge's
 * mean firing time into a start event and an end event one time window later, sorts the events and
 * walks them to build a stepped series. OverlapRangeSelected walks the same sorted list to set
 * overlap flags on holes. The mouse handlers keep selection, drag and pan state in fields, and
 * Paint draws the selection from _LastDrawBounds. Timing invalidations, unit changes and becoming
 * visible all trigger redraws, and a close by the user only hides the form.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using C5;
using DevExpress.XtraEditors;
using DevExpress.XtraBars;
using DevExpress.XtraCharts;
using DevExpress.XtraPrinting;
using Calnoza.Utils;
using Calnoza.WinForms;
using Galmevo.CommonDesign;
using Galmevo.EVLibrary;
using Galmevo.RMLibrary;
using Galmevo.SPUground.Classes;
using Galmevo.SPUground.Printing;
using QuateLio;


namespace Galmevo.SPUground.Forms
{

    public partial class frmTimingOverlap : XtraForm, IFloatingWindow, IDataView, INotifyObserver, IFormTranslationCheck
    {
        /// <summary>
        /// Blast whose nodes supply the firing times. It stays null when DataOwner is given
        /// anything other than an SPUGBlast, and then DrawGraph does nothing.
        /// </summary>
        private SPUGBlast _ViewDataOwner;
        /// <summary>
        /// Identifier returned through IDataView.UniqueID. The setter can replace it.
        /// </summary>
        private string _UniqueID = "TIMING_OVERLAP";
        /// <summary>
        /// Start and end events rebuilt by every DrawGraph and sorted by time. OverlapRangeSelected
        /// reads it afterwards, so a selection always works on the events of the last draw.
        /// </summary>
        private List<SPFiringEvent> _FiringEvents = new List<SPFiringEvent>();
        /// <summary>
        /// Picks what the Y value counts. Charges adds 1 per active charge, Weight adds the charge
        /// weight, and PPV adds a weight-over-distance-squared term that is plotted through Ppv().
        /// </summary>
        private enum GraphModeType
        {
            Charges = 0,
            Weight = 1,
            PPV = 2
        }
        /// <summary>
        /// Constants of Ppv(): value = chargeScaleA * (sqrt(w))^chargeScaleB, which is 1160 *
        /// w^0.8.
        /// </summary>
        private const double                 chargeScaleA = 1160;
        private const double                 chargeScaleB = 1.6;

        /// <summary>
        /// Backing field of GraphMode. DrawGraph reads this field directly, while the check
        /// handlers write it through the property so the toolbar stays in step.
        /// </summary>
        private GraphModeType _GraphMode;
        /// <summary>
        /// Time window in chart X units that each charge stays active after it fires. Load sets it
        /// to 8, the spin editor changes it, and on close it is handed to the owner as
        /// OverlapWindow.
        /// </summary>
        private double                      _EditTimeWindow;

        /// <summary>
        /// Highest running level reached in the last draw, taken before clamping at zero. It is -1
        /// when nothing was drawn, and it feeds the MIC and Max PPV caption and the printed weight
        /// title.
        /// </summary>
        private double                      maxXVal = -1;
        /// <summary>
        /// Time of the last and first sorted events, kept for Zoom All. Both are 0 when there are
        /// no events.
        /// </summary>
        private double                      _OverlapLastTime;
        private double                      _OverlapFirstTime;
        /// <summary>
        /// Selected time range in chart X units. A high value above 0 marks an active selection,
        /// and DrawGraph then re-applies it after a redraw.
        /// </summary>
        private double                      _OverlapLowTime  = 0;
        private double                      _OverlapHighTime = 0;

        /// <summary>
        /// Location of the last left-button press. Point.Empty stands for "no press", so a press
        /// exactly at (0,0) is treated the same way.
        /// </summary>
        private Point                       _OverlapMouse    = Point.Empty;
        /// <summary>
        /// Becomes true once the pointer has moved more than 2 px horizontally after a left press.
        /// MouseUp then takes a range instead of a single click.
        /// </summary>
        private bool                        _OverlapDragMode = false;
        /// <summary>
        /// X of the latest drag position, used as the moving edge of the selection rectangle.
        /// </summary>
        private int                         _OverlapMouseOldX = -1;

        /// <summary>
        /// Middle-button pan state. _OverlapPanMouse holds the X of the previous move, so each move
        /// shifts the view only by the new offset.
        /// </summary>
        private bool                        _OverlapPanMode = false;
        private Point                       _OverlapPanMouse = Point.Empty;

        /// <summary>
        /// True from construction until Load finishes. Editor change handlers return early so
        /// setting initial values does not redraw.
        /// </summary>
        private bool                        _Loading = false;
        /// <summary>
        /// Set by ForceClose so that FormClosing really closes the form instead of hiding it.
        /// </summary>
        private bool                        _ForcedClose = false;
        /// <summary>
        /// Set by GetNumTranslationViews. Load and FormClosing then skip their normal work.
        /// </summary>
        private bool                        _TransCheck = false;
        /// <summary>
        /// False after a timing invalidation and true after a draw. VisibleChanged uses it to
        /// redraw a form that was hidden when the data changed.
        /// </summary>
        private bool                        _ValidData = false;

        /// <summary>
        /// Bounds at the window coordinates 
        /// </summary>
        private Rectangle                   _LastDrawBounds  = Rectangle.Empty;
        /// <summary>
        /// Pixel size of the visible plot area. Middle-button panning divides by its Width to turn
        /// pixels into time, so it is measured on Shown and Resize, and on MouseDown if still
        /// empty.
        /// </summary>
        private Size                        _DiagramSize     = Size.Empty;

        /// <summary>
        /// Saves and restores the form's position and size; Load registers the form and FormClosing
        /// saves it.
        /// </summary>
        private UserInterfacePrefsMgr       _UIPrefs;
        /// <summary>
        /// Makes the first DrawGraph ignore retainView, because there is no earlier user view to
        /// keep yet.
        /// </summary>
        private bool                        _FirstView = true;

        /// <summary>
        /// _Loading is set only after InitializeComponent. MouseWheel is wired here in code, while
        /// the other chart events come from the designer.
        /// </summary>
        public            frmTimingOverlap()
        {            
            InitializeComponent();
            _Loading = true;

            _UIPrefs = new UserInterfacePrefsMgr(this);

            // Add an event handler for the mouse wheel event to the chart control
            chartControl1.MouseWheel += chartControl1_MouseWheel;
        }

        /// <summary>
        /// Returns the form itself as its own IDataView.
        /// </summary>
        public IDataView DataViewer
        {
            get { return this; }
        }

        private XYDiagram                   SPDiagram
        {
            get { return chartControl1.Diagram as XYDiagram; }
        }

        /// <summary>
        /// Setting it also updates the three radio check items, so exactly one of Charges, Weight
        /// and PPV shows as checked.
        /// </summary>
        private GraphModeType GraphMode
        {
            set 
            {
                _GraphMode              = value;
                mnuCheckCharges.EditValue  = _GraphMode == GraphModeType.Charges;
                mnuCheckWeight.EditValue   = _GraphMode == GraphModeType.Weight;
                mnuCheckPPV.EditValue   = _GraphMode == GraphModeType.PPV;
            }
            get { return _GraphMode; }
        }

        private void        frmTimingOverlap_Load(object sender, EventArgs e)
        {
            // Translation check runs skip registration and preference handling.
            if (_TransCheck) return;
            _UIPrefs.RememberForm(UIPrefsFormResize.SavePosAndSize);

            // Registers for notifications. FormClosing removes the registration only on a real
            // close, not when the form is just hidden.
            NotificationMgr.RegisterObserver(this);

            // The spin editor and the field are both set to 8 here, because _Loading still blocks
            // the change handler that would otherwise copy the value over.
            editTimeWindow.EditValue = 8;
            _EditTimeWindow = 8.0;
            GraphMode = GraphModeType.Charges;
            // The PPV option is hidden from the toolbar, so only Charges and Weight can be chosen
            // from the UI.
            mnuCheckPPV.Visibility = BarItemVisibility.Never;
            // From here on, editor changes redraw the chart.
            _Loading = false;

            UpdateEnableState();
        }

        /// <summary>
        /// On screen the titles and axis titles stay hidden; PrintableChart turns them on only on
        /// its copy. The diagram size is measured before the first draw so panning has a valid
        /// width.
        /// </summary>
        private void        frmTimingOverlap_Shown(object sender, EventArgs e)
        {
            SHOTPlus.Services.AnalyticsService.Instance.TrackFormView(this);
            chartControl1.Titles[0].Visibility = DevExpress.Utils.DefaultBoolean.False;
            chartControl1.Titles[1].Visibility = DevExpress.Utils.DefaultBoolean.False;
            ChartDiagram.AxisX.Title.Visibility = DevExpress.Utils.DefaultBoolean.False;
            ChartDiagram.AxisY.Title.Visibility = DevExpress.Utils.DefaultBoolean.False;
            Text                 = Caption;
            _LastDrawBounds      = default(Rectangle);
            _DiagramSize         = ChartDiagramSize();
            // The first draw does not keep a view, so the X range comes from the new data.
            DrawGraph();
            chartControl1.Refresh();
            UpdateEnableState();
        }

        /// <summary>
        /// A plain user close is turned into a hide so the form can be shown again with its state.
        /// Only ForceClose or other close reasons unregister the observer and let the form close.
        /// </summary>
        private void        frmTimingOverlap_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (_TransCheck) return;
            _UIPrefs.Save();
            if (e.CloseReason == CloseReason.UserClosing && !_ForcedClose)
            {
                e.Cancel = true;
                Hide();
                // Before hiding, the owner's overlap flags are cleared and the current window is
                // stored on it. A GL refresh is then posted so highlighted holes are drawn
                // normally again.
                Owner.Focus();

                if (_ViewDataOwner != null)
                {
                    _ViewDataOwner.ClearFiringOverlap();
                    _ViewDataOwner.OverlapWindow = _EditTimeWindow;
                }

                NotificationMgr.PostNotification(new NotifyImmediateRefreshGLControl(null));
                _LastDrawBounds = Rectangle.Empty;
            }
            else
            {
                NotificationMgr.UnRegisterObserver(this);
            }
        }

        #region Implementation of IFormTranslationCheck

        /// <summary>
        /// Reports one view, and turns on translation-check mode as a side effect.
        /// </summary>
        public int GetNumTranslationViews()
        {
            _TransCheck = true;
            return 1;
        }

        public void ShowTranslationView(int view)
        {
            Show();
        }

        #endregion

        #region Implementation of IDataView

        public string UniqueID
        {
            get { return _UniqueID; }
            set { _UniqueID = value; }
        }

        public IEntityOwner DataOwner
        {
            // Any owner that is not an SPUGBlast is stored as null.
            set { _ViewDataOwner = value as SPUGBlast; }
            get { return _ViewDataOwner; }
        }

        /// <summary>
        /// This view has no tool manager: the setter ignores its value and the getter returns null.
        /// </summary>
        public ToolManager ToolManager
        {
            set {}
            get { return null; }
        }

        /// <summary>
        /// Only timing invalidations matter here. If the form is hidden, DrawGraph returns at once
        /// and the false _ValidData makes VisibleChanged redraw later.
        /// </summary>
        public void         Update(IInvalidationSet mask)
        {
            if (mask.IsInvalid(SPInvalidationSet.INVLD_TIMING))
            {
                _ValidData = false;
                DrawGraph(true);
            }
        }

        public void         RefreshView()
        {
            DrawGraph(true);
        }

        #endregion

        private void        UpdateEnableState()
        {
        }

        private XYDiagram            ChartDiagram
        {
            get { return chartControl1.Diagram as XYDiagram; }
        }

        /// <summary>
        /// Maps a running level to the plotted PPV value. Examples: 0 gives 0, 1 gives 1160, 32
        /// gives 1160 * 16 = 18560.
        /// </summary>
        private double Ppv(double chargeWeight)
        {
            return chargeScaleA * Math.Pow(Math.Sqrt(chargeWeight), chargeScaleB);
        }

        /// <summary>
        /// Rebuilds the event list and series from the owner's holes. With retainView, the X range
        /// the user had is restored where it still fits the new data.
        /// </summary>
        private void         DrawGraph(bool retainView = false)
        {
            // Does nothing without an owner or while hidden; the caller relies on VisibleChanged
            // to draw later.
            if (_ViewDataOwner == null || !Visible)
            {
                return;
            }

            // The visible X range is read before the series changes, so retainView can restore it
            // afterwards.
            double viewLow = (double)ChartDiagram.AxisX.VisualRange.MinValue;
            double viewHigh = (double)ChartDiagram.AxisX.VisualRange.MaxValue;

            double  overlapRestOn = 10 * 0.001; // Instant off
            double  overlapStep = 0.01; // 10 ms

            maxXVal = -1;
            // Active duration of each charge is worked out from the window. 0 becomes 0.001,
            // values above 1 lose 2 * 0.01, and the end event is then placed overlapStep later.
            // Window 8 gives an end at fire + 7.99, window 1 at fire + 1.01, and window 0 at fire
            // + 0.011.
            double d = _EditTimeWindow;
            if (d == 0)
            {
                d = 0.001;
            }
            if (d > 1)
            {
                d -= 2 * overlapRestOn;
            }

            // ReSharper disable CompareOfFloatsByEqualityOperator
            if (_GraphMode == GraphModeType.Charges)
            {
                ChartDiagram.AxisY.Title.Text = Properties.strResources.stEnvChXLab;
            }
            else if (_GraphMode == GraphModeType.Weight)
            {
                ChartDiagram.AxisY.Title.Text = 
                    string.Format(Properties.strResources.stEnvWghtXLab, UnitsMgr.UnitStr(UnitType.Weight));
            }
            else
            {
                ChartDiagram.AxisY.Title.Text = 
                    string.Format(Properties.strResources.stEnvPPVXLab, UnitsMgr.UnitStr(UnitType.Velocity));
            }

            //// Firing speed: m/s
            double firingSpeed = 0;
            // With firingSpeed at 0 and preNodeCoords null, deckTime is always 0, so events sit
            // exactly at the mean times.
            T3DVector preNodeCoords = null;

            _FiringEvents.Clear();
            foreach (var node in _ViewDataOwner.Nodes)
            {
                // Only holes with an in-hole firing event contribute. Each charge can give one
                // start and one end event.
                if (node is BaseHole && node.HasInHoleFiringEvent())
                {
                    var hole = node as BaseHole;
                    double deckTime = preNodeCoords == null ? 0 : T3DVector.Distance3D(hole.Coords, preNodeCoords) * firingSpeed;
                    for (int ci = 0; ci < hole.Charges.Length; ci++)
                    {
                        SPFiringEvent fe = null;

                        // EBS charges use their own mean time if it is not negative, and otherwise
                        // the hole's mean time. If neither is usable, the charge gives no event.
                        if (hole.Charges[ci].EBS)
                        {
                            if (hole.Charges[ci].MeanTime >= 0)
                            {
                                fe = new SPFiringEvent(FiringEventType.DeckBang, hole.Charges[ci].MeanTime + deckTime);
                            }
                            else if (hole.MeanTime >= 0)
                            {
                                fe = new SPFiringEvent(FiringEventType.DeckBang, hole.MeanTime + deckTime);
                            }
                        }
                        else if (hole.Charges[ci].MeanTime >= 0 && 
                                 hole.Charges[ci].MeanTime < 9e6 &&
                                 hole.MeanTime >= 0)
                        {
                             // Other charges need a charge mean time in [0, 9e6) and a hole mean
                             // time that is not negative; otherwise no event is made.
                             fe = new SPFiringEvent(FiringEventType.DeckBang, hole.Charges[ci].MeanTime + deckTime);
                        }
                        if (fe != null)
                        {
                            fe.Node = node;
                            fe.Charge = ci;
                            fe.Weight = hole.Charges[ci].ExplWeight;

                            _FiringEvents.Add(fe);

                            // The matching end event carries the same node, charge index and
                            // weight, so the walk below can subtract exactly what the start added.
                            var fe2 = new SPFiringEvent(FiringEventType.VibrationEnd,
                                                        fe.Time + d + overlapStep);
                            fe2.Node = node;
                            fe2.Charge = ci;
                            fe2.Weight = hole.Charges[ci].ExplWeight;

                            _FiringEvents.Add(fe2);
                        }
                    }
                }
            }

            // Sorts by Time ascending through a property-name comparer. List.Sort is not stable,
            // so the order of events with equal times is not fixed.
            _FiringEvents.Sort(new DynamicComparer<SPFiringEvent>(nameof(SPFiringEvent.Time)+" ASC"));

            var series = chartControl1.Series[0];
            // Point changes are batched between BeginUpdate and EndUpdate.
            series.Points.BeginUpdate();
            if (_FiringEvents.Count > 0)
            {
                double lastTime = _FiringEvents[0].Time;
                double time = _FiringEvents[_FiringEvents.Count - 1].Time;
                _OverlapLastTime  = time;
                _OverlapFirstTime = lastTime;

                // d3 is the running level. Every event adds a point at the old level and then one
                // at the new level, which gives vertical steps. Two charges at 0 and 5 with window
                // 8 in Charges mode give
                // (0,0),(0,1),(5,1),(5,2),(7.99,2),(7.99,1),(12.99,1),(12.99,0), with a peak of 2.
                double d3 = 0;
                series.Points.Clear();
                foreach (var ev in _FiringEvents)
                {
                    if (_GraphMode == GraphModeType.PPV)
                    {
                        series.Points.Add(new SeriesPoint(ev.Time, Ppv(d3)));
                    }
                    else
                    {
                        series.Points.Add(new SeriesPoint(ev.Time, d3));
                    }

                    if (_GraphMode == GraphModeType.Charges)
                    {
                        if (ev.EventType == FiringEventType.DeckBang)
                        {
                            d3 += 1;
                        }
                        else
                        {
                            d3 -= 1;
                        }
                    }
                    else if (_GraphMode == GraphModeType.Weight)
                    {
                        if (ev.EventType == FiringEventType.DeckBang)
                        {
                            d3 += (ev.WeightInDisplayUnits);
                        }
                        else
                        {
                            d3 -= (ev.WeightInDisplayUnits);
                        }
                    }
                    else
                    {
                        // PPV mode adds or removes weight / distance² for each event, converted in
                        // UnitType.SpecificExplosiveEnergy.
                        var dist = T3DVector.Distance3D(ev.Node.Coords, preNodeCoords);
                        var p = UnitsMgr.Convert(ev.WeightInDisplayUnits / dist / dist, UnitType.SpecificExplosiveEnergy);
                        if (ev.EventType == FiringEventType.DeckBang)
                        {
                            d3 += (p);
                        }
                        else
                        {
                            d3 -= (p);
                        }
                    }

                    // The peak is taken before clamping at 0, so a level that went below zero
                    // never lowers it.
                    if (d3 > maxXVal)
                    {
                        maxXVal = d3;
                    }
                    // The level is not allowed to go below zero, even if ends outnumber starts at
                    // equal times.
                    d3 = Math.Max(0, d3);
                    if (_GraphMode == GraphModeType.PPV)
                    {
                        series.Points.Add(new SeriesPoint(ev.Time, Ppv(d3)));
                    }
                    else
                    {
                        series.Points.Add(new SeriesPoint(ev.Time, d3));
                    }

                    if (d == 0)
                    {
                        d3 = 0;
                    }
                }

                // An existing selection is re-applied so hole flags match the rebuilt event list.
                if (_OverlapHighTime > 0)
                {
                    OverlapRangeSelected();
                }
                // The peak caption is shown only in Weight and PPV modes and stays empty when the
                // peak is not above 0.
                labelMICValue.Visibility = _GraphMode != GraphModeType.Charges ? BarItemVisibility.Always : BarItemVisibility.Never;
                labelMICValue.Caption = "";
                if (maxXVal > 0)
                {
                    if (GraphMode == GraphModeType.Weight)
                    {
                        labelMICValue.Caption = "MIC " + maxXVal.ToString(@"f0") + UnitsMgr.UnitStr(UnitType.Weight);
                    }
                    else if (GraphMode == GraphModeType.PPV)
                    {
                        labelMICValue.Caption = "Max PPV " + Ppv(maxXVal).ToString(@"f2") + UnitsMgr.UnitStr(UnitType.Velocity);
                    }
                }
            }
            else
            {
                // With no events the series is emptied and Zoom All does nothing, because last is
                // not greater than first.
                series.Points.Clear();
                _OverlapLastTime = 0;
                _OverlapFirstTime = 0;
            }
            series.Points.EndUpdate();
            // Charges are whole counts, so the Y grid is fixed at steps of 1. Other modes let the
            // chart choose.
            if (_GraphMode == GraphModeType.Charges)
            {
                ChartDiagram.AxisY.NumericScaleOptions.AutoGrid = false;
                ChartDiagram.AxisY.NumericScaleOptions.GridSpacing = 1;
            }
            else
            {
                ChartDiagram.AxisY.NumericScaleOptions.AutoGrid = true;
            }

            _ValidData = true;

            // The old visible minimum is kept only if it still lies inside the new whole X range.
            // The maximum is then capped at the new whole maximum; otherwise the chart keeps the
            // range it just set.
            if (retainView && !_FirstView)
            {
                double viewLow2 = (double)ChartDiagram.AxisX.WholeRange.MinValue;
                double viewHigh2 = (double)ChartDiagram.AxisX.WholeRange.MaxValue;
                if (viewLow >= viewLow2 && viewLow <= viewHigh2)
                {
                    ChartDiagram.AxisX.VisualRange.MinValue = viewLow;
                    ChartDiagram.AxisX.VisualRange.MaxValue = Math.Min(viewHigh, viewHigh2);
                }
            }
            _FirstView = false;
        }

        /// <summary>
        /// Marks holes that overlap the range [_OverlapLowTime, _OverlapHighTime] by walking the
        /// sorted events. The first loop replays events before the low time to find the charges
        /// still active when the range starts. The second loop adds every charge that fires inside
        /// the range, including its end.
        /// </summary>
        private void        OverlapRangeSelected()
        {
            // Old flags are cleared first, so only this selection is marked.
            _ViewDataOwner.ClearFiringOverlap();

            // Holes are added once per start and removed once per end. List.Remove drops only one
            // occurrence, so a hole with two charges still active stays listed.
            List<BaseHole> issue = new List<BaseHole>();

            int i = 0;
            while (i < _FiringEvents.Count && _FiringEvents[i].Time < _OverlapLowTime)
            {
                if (_FiringEvents[i].EventType == FiringEventType.DeckBang)
                {
                    issue.Add(_FiringEvents[i].Node as BaseHole);
                    var hole = _FiringEvents[i].Node as BaseHole;
                    if (hole != null)
                    {
                        // One bit per charge index. An int shift uses only the low five bits of
                        // its count, so index 32 would land on bit 0 again.
                        hole.HoleFiringDeckOverlap |= (uint) (0x01 << _FiringEvents[i].Charge);
                    }
                }
                else if (_FiringEvents[i].EventType == FiringEventType.VibrationEnd)
                {
                    // An end before the range start means that charge is finished, so its entry
                    // and its bit are removed.
                    issue.Remove(_FiringEvents[i].Node as BaseHole);
                    var hole = _FiringEvents[i].Node as BaseHole;
                    if (hole != null)
                    {
                        hole.HoleFiringDeckOverlap &= ~(uint)(0x01 << _FiringEvents[i].Charge);
                    }
                }
                i++;
            }

            // Inside the range only starts are handled, so charges that end within the range still
            // count as overlapping.
            while (i < _FiringEvents.Count && _FiringEvents[i].Time <= _OverlapHighTime)
            {
                if (_FiringEvents[i].EventType == FiringEventType.DeckBang)
                {
                    issue.Add(_FiringEvents[i].Node as BaseHole);
                    var hole = _FiringEvents[i].Node as BaseHole;
                    if (hole != null)
                    {
                        hole.HoleFiringDeckOverlap |= (uint)(0x01 << _FiringEvents[i].Charge);
                    }
                }
                i++;
            }
        
            foreach (var node in issue)
            {
                if (node != null)
                {
                    node.HoleFiringOverlap = true;
                }
            }

            // Asks the GL view to repaint at once so the new flags are visible.
            NotificationMgr.PostNotification(new NotifyImmediateRefreshGLControl(null));
        }

        #region Implementation of IFloatingWindow

        public string       Caption
        {
            get { return Properties.strResources.stTimingOverlap; }
            set { Text = value; }
        }

        public string       SubCaption
        {
            get { return ""; }
        }
        public Bitmap SmallImage
        {
            get { return Properties.Resources.OR2746_Icons_16x16_Timeenvelope; }
        }
        public Bitmap LargeImage
        {
            get { return Properties.Resources.OR2746_Icons_32x32_Timeenvelope; }
        }

        /// <summary>
        /// Sets _ForcedClose so that FormClosing lets the close go ahead instead of hiding.
        /// </summary>
        public void         ForceClose()
        {
            _ForcedClose = true;
            Close();
        }

        #endregion

        #region Implementation of INotifyObserver

        /// <summary>
        /// A change of units changes the weight values and unit labels, so the chart is redrawn
        /// with the current view kept.
        /// </summary>
        public void         Notification(NotificationMessage anObject)
        {
            if (anObject is RMLibraryUnitsChange)
            {
                DrawGraph(true);
            }
        }

        #endregion

        #region Printing

        /// <summary>
        /// Makes a copy of the chart for output. It hides the first title, shows the second with
        /// the window (and the peak weight in Weight mode), and shows both axis titles. The
        /// on-screen chart is left unchanged.
        /// </summary>
        public ChartControl PrintableChart()
        {
            var printChart = (ChartControl)chartControl1.Clone();
            printChart.Titles[0].Visibility = DevExpress.Utils.DefaultBoolean.False;
            printChart.Titles[1].Visibility = DevExpress.Utils.DefaultBoolean.True;
            if (_GraphMode == GraphModeType.Charges)
            {
                printChart.Titles[1].Text = String.Format(Properties.strResources.stTimeEnvelopeTitle3, _EditTimeWindow.ToString("f0"));
            }
            else if (_GraphMode == GraphModeType.Weight)
            {
                printChart.Titles[1].Text = String.Format(Properties.strResources.stTimeEnvelopeTitle5, _EditTimeWindow.ToString("f0"), maxXVal.ToString("F0") + UnitsMgr.UnitStr(UnitType.Weight));
            }
            else
            {
                printChart.Titles[1].Text = String.Format(Properties.strResources.stTimeEnvelopeTitle3, _EditTimeWindow.ToString("f0"));
            }
            ((printChart.Diagram as XYDiagram).AxisX).Title.Visibility = DevExpress.Utils.DefaultBoolean.True;
            ((printChart.Diagram as XYDiagram).AxisX).Title.Text = Properties.strResources.stTimingOverlapXAxisTitle;
            ((printChart.Diagram as XYDiagram).AxisY).Title.Visibility = DevExpress.Utils.DefaultBoolean.True;
            if (_GraphMode == GraphModeType.Charges)
            {
                ((printChart.Diagram as XYDiagram).AxisY).Title.Text = Properties.strResources.stTimeEnvelopeTitle1;
            }
            else if (_GraphMode == GraphModeType.Weight)
            {
                ((printChart.Diagram as XYDiagram).AxisY).Title.Text = String.Format(Properties.strResources.stTimeEnvelopeTitle2, UnitsMgr.UnitStr(UnitType.Weight));
            }
            else
            {
                ((printChart.Diagram as XYDiagram).AxisY).Title.Text = String.Format(Properties.strResources.stTimeEnvelopeTitle4, UnitsMgr.UnitStr(UnitType.SpecificExplosiveEnergy));
            }
            // The copy takes the on-screen size, so the bitmap and print match what is shown.
            printChart.Size = chartControl1.Size;

            return printChart;
        }

        /// <summary>
        /// Renders the output copy into a bitmap of its own size and puts the image on the
        /// clipboard.
        /// </summary>
        private void        mnuMainCopy_ItemClick_1(object sender, ItemClickEventArgs e)
        {
            using (ChartControl printChart = PrintableChart())
            {
                var bitmap = new Bitmap(printChart.Width, printChart.Height);
                printChart.DrawToBitmap(bitmap, printChart.ClientRectangle);
                Clipboard.SetImage(bitmap);
            }
        }

        /// <summary>
        /// Points the print link at the output copy, builds the document and opens the preview. The
        /// footer comes from printableComponentLink1_CreateReportFooterArea.
        /// </summary>
        private void        mnuMainPrint_ItemClick(object sender, ItemClickEventArgs e)
        {
            using (ChartControl printChart = PrintableChart())
            {
                printableComponentLink1.Component = printChart;
                printableComponentLink1.CreateDocument();
                printableComponentLink1.ShowPreview();
            }
        }
        #endregion Printing

        #region Control Events and Handlers

        private void        repositoryItemSpinEdit1_EditValueChanged(object sender, EventArgs e)
        {
            // Skipped during load; the value set in Load already matches _EditTimeWindow.
            if (_Loading) return;

            // The spin editor allows at most 1000 and shows whole numbers. A change redraws
            // without keeping the current view.
            _EditTimeWindow = (double)(sender as SpinEdit).Value;
            DrawGraph();
        }


        private void        repositoryItemCheckEdit2_CheckedChanged(object sender, EventArgs e)
        {
            if (_Loading) return;

            // The mode changes only when this item becomes checked, but DrawGraph runs on every
            // change event.
            if ((sender as CheckEdit).Checked)
            {
                GraphMode = GraphModeType.Charges;
            }

            DrawGraph();
            UpdateEnableState();
        }

        private void        repositoryItemCheckEdit3_CheckedChanged(object sender, EventArgs e)
        {
            if (_Loading) return;

            if ((sender as CheckEdit).Checked)
            {
                GraphMode = GraphModeType.Weight;
            }

            DrawGraph();
            UpdateEnableState();
        }

        private void        repositoryItemCheckEdit4_EditValueChanged(object sender, EventArgs e)
        {
            if (_Loading) return;

            if ((sender as CheckEdit).Checked)
            {
                GraphMode = GraphModeType.PPV;
            }

            DrawGraph();
            UpdateEnableState();
        }

        /// <summary>
        /// Shows the full span from the first to the last event. The selection rectangle is dropped
        /// because its pixel position no longer fits the new range.
        /// </summary>
        private void        mnuStatusZoomAll_ItemClick(object sender, ItemClickEventArgs e)
        {
            if (_OverlapLastTime > _OverlapFirstTime)
            {
                ChartDiagram.AxisX.VisualRange.SetMinMaxValues(_OverlapFirstTime, _OverlapLastTime);
            }
            _LastDrawBounds = Rectangle.Empty;
        }

        private void        mnuStatusZoomIn_ItemClick(object sender, ItemClickEventArgs e)
        {
            var zoomAxis = ChartDiagram.AxisX;

            // Keeps the center and shrinks the half width to 3/4, so 0..100 becomes 12.5..87.5.
            double w2 = (((double) zoomAxis.VisualRange.MaxValue - (double) zoomAxis.VisualRange.MinValue)/2)*3/4;
            double mid = ((double) zoomAxis.VisualRange.MaxValue + (double) zoomAxis.VisualRange.MinValue)/2;

            zoomAxis.VisualRange.MinValue = mid - w2;
            zoomAxis.VisualRange.MaxValue = mid + w2;
            _LastDrawBounds = Rectangle.Empty;
        }

        private void        mnuStatusZoomOut_ItemClick(object sender, ItemClickEventArgs e)
        {
            var zoomAxis = ChartDiagram.AxisX;

            // Keeps the center and grows the half width to 5/4, so 0..100 becomes -12.5..112.5.
            double w2 = (((double) zoomAxis.VisualRange.MaxValue - (double) zoomAxis.VisualRange.MinValue)/2)*5/4;
            double mid = ((double) zoomAxis.VisualRange.MaxValue + (double) zoomAxis.VisualRange.MinValue)/2;

            zoomAxis.VisualRange.MinValue = mid - w2;
            zoomAxis.VisualRange.MaxValue = mid + w2;
            _LastDrawBounds = Rectangle.Empty;
        }

        private void        mnuStatusPanLeft_ItemClick(object sender, ItemClickEventArgs e)
        {
            var zoomAxis = ChartDiagram.AxisX;

            double w2 = ((double)zoomAxis.VisualRange.MaxValue - (double)zoomAxis.VisualRange.MinValue)/2;
            // Moves the center up by a tenth of the visible width, so 0..100 becomes 10..110.
            double mid = ((double)zoomAxis.VisualRange.MaxValue + (double)zoomAxis.VisualRange.MinValue) / 2 + (w2/5);

            zoomAxis.VisualRange.MinValue = mid - w2;
            zoomAxis.VisualRange.MaxValue = mid + w2;
            _LastDrawBounds = Rectangle.Empty;
        }

        private void        mnuStatusPanRight_ItemClick(object sender, ItemClickEventArgs e)
        {
            var zoomAxis = ChartDiagram.AxisX;

            double w2 = (((double)zoomAxis.VisualRange.MaxValue - (double)zoomAxis.VisualRange.MinValue)/2);
            // Moves the center down by a tenth of the visible width, so 0..100 becomes -10..90.
            double mid = ((double)zoomAxis.VisualRange.MaxValue + (double)zoomAxis.VisualRange.MinValue) / 2 - (w2 / 5);

            zoomAxis.VisualRange.MinValue = mid - w2;
            zoomAxis.VisualRange.MaxValue = mid + w2;
            _LastDrawBounds = Rectangle.Empty;
        }

        /// <summary>
        /// All three mouse handlers return at once while Ctrl or Shift is held.
        /// </summary>
        private bool        ControlOrShiftPressed()
        {
            return (ModifierKeys & Keys.Control) == Keys.Control || (ModifierKeys & Keys.Shift) == Keys.Shift;
        }

        /// <summary>
        /// Converts the visible range corners to pixels. Y grows downward on screen, so the height
        /// is p1.Y - p2.Y.
        /// </summary>
        private Size        ChartDiagramSize()
        {
            var p1 = SPDiagram.DiagramToPoint((double)SPDiagram.AxisX.VisualRange.MinValue, (double)SPDiagram.AxisY.VisualRange.MinValue);
            var p2 = SPDiagram.DiagramToPoint((double)SPDiagram.AxisX.VisualRange.MaxValue, (double)SPDiagram.AxisY.VisualRange.MaxValue);

            return new Size(p2.Point.X - p1.Point.X, p1.Point.Y - p2.Point.Y);
        }

        /// <summary>
        /// Pixel rectangle of the visible plot area, with its corners put in order by
        /// CreateRectangle.
        /// </summary>
        private Rectangle   CalculateDiagramBounds()
        {
            Point t1, t2;

            t1 = SPDiagram.DiagramToPoint(SPDiagram.AxisX.VisualRange.MinValueInternal, SPDiagram.AxisY.VisualRange.MinValueInternal).Point;
            t2 = SPDiagram.DiagramToPoint(SPDiagram.AxisX.VisualRange.MaxValueInternal, SPDiagram.AxisY.VisualRange.MaxValueInternal).Point;

            return CreateRectangle(t1, t2);
        }

        /// <summary>
        /// Builds a rectangle from any two opposite corners, whatever their order.
        /// </summary>
        private Rectangle   CreateRectangle(Point corner1, Point corner2)
        {
            int xMin = Math.Min(corner1.X, corner2.X);
            int yMin = Math.Min(corner1.Y, corner2.Y);
            int width = Math.Abs(corner1.X - corner2.X);
            int height = Math.Abs(corner1.Y - corner2.Y);

            return new Rectangle(xMin, yMin, width, height);
        }

        private void        chartControl1_MouseDown(object sender, MouseEventArgs e)
        {
            if (ControlOrShiftPressed()) return;

            // The size may still be empty if no Shown or Resize has measured it yet; panning needs
            // it.
            if (_DiagramSize == Size.Empty)
            {
                _DiagramSize = ChartDiagramSize();
            }

            // A left press starts a possible click or drag, and drag mode waits for movement. A
            // middle press starts panning and drops the selection rectangle.
            if (e.Button == MouseButtons.Left)
            {
                _OverlapMouse = e.Location;
                _OverlapDragMode = false;
                _OverlapMouseOldX = -1;
            }
            else if (e.Button == MouseButtons.Middle)
            {
                _OverlapPanMode = true;
                _OverlapPanMouse = e.Location;
                _LastDrawBounds = Rectangle.Empty;
            }
        }

        private void        chartControl1_MouseMove(object sender, MouseEventArgs e)
        {
            if (ControlOrShiftPressed()) return;
            var hit = chartControl1.CalcHitInfo(e.Location, true);
            // Panning converts the pixel movement since the last event into time. With view
            // 0..100, width 500 px and a 50 px move right, delta is -50*100/500 = -10, giving
            // -10..90.
            if (_OverlapPanMode)
            {
                double w2  = (((double) SPDiagram.AxisX.VisualRange.MaxValue - (double) SPDiagram.AxisX.VisualRange.MinValue)/2);
                double mid = ((double) SPDiagram.AxisX.VisualRange.MaxValue + (double) SPDiagram.AxisX.VisualRange.MinValue)/2;
                double delta = (_OverlapPanMouse.X - e.X)*w2*2/_DiagramSize.Width;
                if (delta != 0)
                {
                    SPDiagram.AxisX.VisualRange.MinValue = mid - w2 + delta;
                    SPDiagram.AxisX.VisualRange.MaxValue = mid + w2 + delta;
                }
                // Only X is tracked, so each move is measured from the previous one.
                _OverlapPanMouse.X = e.X;
            }
            else if (_OverlapDragMode && hit.Diagram != null)
            {
                _OverlapMouseOldX = e.X;
                // While dragging over the diagram, the rectangle spans from the press X to the
                // current X across the full Y range. The form is then repainted to show it.
                var pt1 = ChartDiagram.DiagramToPoint(_OverlapLowTime, (double)ChartDiagram.AxisY.VisualRange.MaxValue);
                var pt2 = ChartDiagram.DiagramToPoint(_OverlapHighTime, (double)ChartDiagram.AxisY.VisualRange.MinValue);
                _LastDrawBounds = new Rectangle(Math.Min(_OverlapMouse.X, _OverlapMouseOldX)
                                                , pt1.Point.Y
                                                , Math.Abs(_OverlapMouse.X - _OverlapMouseOldX)
                                                , pt2.Point.Y - pt1.Point.Y);

                Refresh();
            }
            else if (_OverlapMouse != Point.Empty && Math.Abs(_OverlapMouse.X - e.X) > 2)
            {
                // A left press becomes a drag only after more than 2 px of horizontal movement, so
                // small jitter still counts as a click.
                _OverlapDragMode = true;
            }
        }

        private void        chartControl1_MouseUp(object sender, MouseEventArgs e)
        {
            if (ControlOrShiftPressed()) return;
 
            if (e.Button == MouseButtons.Left)
            {
                // Both ends are converted at the release Y, so only their X values matter.
                var l1 = ChartDiagram.PointToDiagram(e.Location);
                var l2 = ChartDiagram.PointToDiagram(new Point(_OverlapMouse.X, e.Y));

                // A drag selects the span between press and release in either direction. A click
                // selects one time unit from the click point.
                if (_OverlapDragMode)
			    {
                    _OverlapHighTime = Math.Max(l1.NumericalArgument, l2.NumericalArgument);
                    _OverlapLowTime = Math.Min(l1.NumericalArgument, l2.NumericalArgument);
                    OverlapRangeSelected();
			    }
			    else
			    {
				    _OverlapLowTime = l1.NumericalArgument; 
					_OverlapHighTime = _OverlapLowTime + 1;
					OverlapRangeSelected();
			    }

                // The rectangle is rebuilt from the stored times, so it matches the selected range
                // exactly rather than the raw pixels.
                var pt1 = ChartDiagram.DiagramToPoint(_OverlapLowTime, (double)ChartDiagram.AxisY.VisualRange.MaxValue);
                var pt2 = ChartDiagram.DiagramToPoint(_OverlapHighTime, (double)ChartDiagram.AxisY.VisualRange.MinValue);
                _LastDrawBounds = new Rectangle(pt1.Point.X, pt1.Point.Y, pt2.Point.X - pt1.Point.X, pt2.Point.Y - pt1.Point.Y);
                chartControl1.Refresh();

                // Clears the press so later moves without a press don't start a drag.
                _OverlapMouse = Point.Empty;
                _OverlapDragMode = false;
            }
            else if (e.Button == MouseButtons.Middle)
            {
                _OverlapPanMode = false;
            }
        }

        /// <summary>
        /// Zooms the X axis around the time under the pointer, but only inside the plot area.
        /// </summary>
        private void chartControl1_MouseWheel(object sender, MouseEventArgs e)
        {
            Rectangle    bounds = CalculateDiagramBounds();
            if (!bounds.Contains(e.Location))
                return;

            double x = SPDiagram.PointToDiagram(e.Location).NumericalArgument;    // The x diagram axis point of the mouse pointer

            // A standard 120 wheel step gives a factor of 1.12, or 0.88 when reversed. Above 1 it
            // widens the view; below 1 it narrows it.
            double zoomStep = AppUtils.ReverseMouseWheelZoom ? 1 - e.Delta / 1000.0 : 1 + e.Delta / 1000.0;

            AxisX axis = SPDiagram.AxisX;
            double B = (double)axis.VisualRange.MaxValue;
            double A = (double)axis.VisualRange.MinValue;
            // New ends are x + zoomStep*(A - x) and x + zoomStep*(B - x), so the time under the
            // pointer stays in place. With 0..100, x 50 and factor 1.12 this gives -6..106.
            double XMinValue = x * (1 - zoomStep);
            axis.VisualRange.SetMinMaxValues(XMinValue + zoomStep * A, XMinValue + zoomStep * B);

            _LastDrawBounds = Rectangle.Empty;
        }

        /// <summary>
        /// Draws the selection as a red fill at alpha 40 with a red outline. Rectangle.Empty means
        /// there is nothing to draw.
        /// </summary>
        private void chartControl1_Paint(object sender, PaintEventArgs e)
        {
            if (!_LastDrawBounds.Equals(Rectangle.Empty))
            {
               

                var transparentRed = new SolidBrush(Color.FromArgb(40, Color.Red));
                e.Graphics.FillRectangle(transparentRed, _LastDrawBounds);

                e.Graphics.DrawRectangle(Pens.Red, _LastDrawBounds);

                transparentRed.Dispose();
            }
        }

        /// <summary>
        /// Pixel positions change on resize, so the rectangle and owner flags are cleared and the
        /// pixel size used by panning is measured again.
        /// </summary>
        private void        frmTimingOverlap_Resize(object sender, EventArgs e)
        {
            _LastDrawBounds = Rectangle.Empty;
            if (_ViewDataOwner != null)
            {
                _ViewDataOwner.ClearFiringOverlap();
            }
            _DiagramSize = ChartDiagramSize();
        }


        /// <summary>
        /// Chart zoom and scroll make the pixel rectangle stale, so both it and the owner's overlap
        /// flags are cleared.
        /// </summary>
        private void        chartControl1_Zoom(object sender, ChartZoomEventArgs e)
        {
            _LastDrawBounds = Rectangle.Empty;
            _ViewDataOwner.ClearFiringOverlap();
        }

        private void        chartControl1_Scroll(object sender, ChartScrollEventArgs e)
        {
            _LastDrawBounds = Rectangle.Empty;
            _ViewDataOwner.ClearFiringOverlap();
        }

        /// <summary>
        /// Adds the blast report footer to printed output through BlastPrintManager.
        /// </summary>
        private void        printableComponentLink1_CreateReportFooterArea(object sender, CreateAreaEventArgs e)
        {
            BlastPrintManager.CreateReportFooter(e.Graph, _ViewDataOwner);
        }

        private void        frmTimingOverlap_VisibleChanged(object sender, EventArgs e)
        {
            // Catches up on data changes that came in while the form was hidden.
            if (Visible && !_ValidData)
            {
                DrawGraph();
            }
        }

        #endregion
    }
}
