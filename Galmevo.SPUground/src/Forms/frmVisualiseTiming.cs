/*
 * Replays a blast's firing sequence over time in an OpenGL view. PrepareEvents turns the data
 * owner's nodes into a list of firing events sorted by time. VisualiseTo then walks an index
 * through that list up to the current time, setting each visible hole's firing state, optionally
 * playing positioned sounds and moving the progress trackbar. The playback buttons, the timer, the
 * space key and the trackbar all drive playback through the shared fields _CurrentTime,
 * _NextEvent, _Playing, _StartTime and _FinishTime, and UpdateEnableState re-derives button and
 * timer state after each change. The form is also the glControl's data owner, supplying view
 * objects and deciding when the view must rebuild. When the user closes the window it is hidden
 * rather than disposed, unless ForceClose ran first.
 */
namespace Galmevo.SPUground.Forms
{
	using System;
	using System.Collections.Generic;
	using System.ComponentModel;
	using System.Drawing;
	using System.Windows.Forms;
	using Calnoza.Utils;
	using Calnoza.WinForms;
	using Calnoza.WinForms.WinControls;
	using C5;
	using CommonDesign;
	using DevExpress.XtraBars;
	using DevExpress.XtraEditors;
	using DevExpress.XtraEditors.Controls;
	using Galmevo.EVLibrary;
	using Galmevo.SPUground;
	using Galmevo.SPUground.Classes;
	using Galmevo.SPUground.Entities;
	using Galmevo.SPUground.Properties;
	using Galmevo.SPUground.ViewObjects;
	using QuateLio;
	using SHOTPlus.Services;

    public partial class frmVisualiseTiming : XtraForm, IFloatingWindow, IEntityOwner, INotifyObserver, IFormTranslationCheck
    {
        #region Fields
        /// <summary>
        /// Blast whose nodes supply both the firing events and the drawn view objects. FormClosing
        /// returns early when it is null, and ZoomAll, PrepareEvents and ViewObjects read it
        /// without a null check.
        /// </summary>
        private SPUGBlast _DataOwner;
        /// <summary>
        /// Set while VisualiseTo writes the trackbar value, so the trackbar's EditValueChanging
        /// handler ignores that change instead of clearing and replaying the visualisation from
        /// inside VisualiseTo.
        /// </summary>
        private bool _ManualProgressChange = false;
        /// <summary>
        /// Sorted by ascending Time at the end of PrepareEvents; VisualiseTo consumes it strictly
        /// in order, using _NextEvent as the cursor.
        /// </summary>
        private List<SPFiringEvent> _FiringEvents = new List<SPFiringEvent>();
        /// <summary>
        /// Amount added to the current time on each timer tick or space-key step. It stays 50 until
        /// the speed editor's handler maps a spin value to a step.
        /// </summary>
        private double _TimeStep = 50;
        /// <summary>
        /// Playback runs only while this is true; UpdateEnableState enables timer1 only when it is
        /// set.
        /// </summary>
        private bool _Playing;
        /// <summary>
        /// Index of the first event not yet applied. Events before it have already changed hole
        /// states, so moving backwards in time means clearing the view and resetting this to 0.
        /// </summary>
        private int _NextEvent;
        private double _CurrentTime;
        private double _StartTime;
        private double _FinishTime;
        private bool _UseSound;
        /// <summary>
        /// Event types to apply. When the set is empty, every type is applied.
        /// </summary>
        private Set<FiringEventType> _ToShow = new Set<FiringEventType>();
        /// <summary>
        /// Chooses between the two enumeration modes in ViewObjects. It is read from user data on
        /// load and written back on close under "ShowCollarsOnly".
        /// </summary>
        private bool _ShowCollarsOnly = true;
        /// <summary>
        /// Passed to every GetTimingViewObject call; the constructor fills it with TimingFlash
        /// only.
        /// </summary>
        private Set<SPHoleVisibilityType> _VisibilityOptions;
        private UserInterfacePrefsMgr _UIPrefs;

        /// <summary>
        /// A value of -1 means no size was given. Only a positive value overrides the control's
        /// print font size on load.
        /// </summary>
        private float _TextSize = -1;
        /// <summary>
        /// Set by ForceClose so that FormClosing lets a user-initiated close actually close the
        /// form instead of hiding it.
        /// </summary>
        private bool _ForcedClose;
        private ToolManager _ToolManager = new ToolManager();
        /// <summary>
        /// View whose viewport is copied by the copy-view-setting button. When it is null, that
        /// button does nothing.
        /// </summary>
        public EVOpenGLControl _ParentWindow;
        /// <summary>
        /// The setter also refreshes the status-bar label with zero decimals, so 1234.6 shows as
        /// 1235. Assigning _CurrentTime directly, as PrepareEvents does, leaves the label
        /// unchanged.
        /// </summary>
        private double CurrentTime
        {
            get { return _CurrentTime; }
            set
            {
                _CurrentTime = value;
                mnuMainTimeLabel.Caption = string.Format(strResources.stTimeVisualiseFormat, _CurrentTime.ToString("f0"));
            }
        }
        /// <summary>
        /// Set by the GL control's Load event. Paint and resize are ignored until then.
        /// </summary>
        private bool _FormLoaded = false;
        #endregion

        #region Constructor, destructor
        /// <summary>
        /// Default constructor
        /// </summary>
        public frmVisualiseTiming()
		{
            InitializeComponent();

            _UIPrefs = new UserInterfacePrefsMgr(this);
            _VisibilityOptions = new Set<SPHoleVisibilityType>();
            // Holes in this view are always requested with the TimingFlash option only.
            _VisibilityOptions.Add(SPHoleVisibilityType.TimingFlash);
		}
        #endregion

        #region Properties
        [Browsable(false)]
        public IDataView Viewer => glControl;

        [Browsable(false)]
        public SPUGBlast DataOwner
        {
            get { return _DataOwner; }
            set { _DataOwner = value; }
        }
        [Browsable(false)]
        public float TextSize { set { _TextSize = value; } }
        #endregion

        /// <summary>
        /// Adds to the existing filter and never clears it, so types from earlier calls stay in
        /// force. Adding a type twice has no extra effect because the filter is a set.
        /// </summary>
        public void SetEventsToShow(FiringEventType[] toShow)
        {
            foreach (FiringEventType t in toShow) _ToShow.Add(t);
        }

        #region Methods
        public void InitialiseView()
        {
            glControl.DataOwner = this;
        }

        /// <summary>
        /// Centres the view on the blast extents and sets the orthographic scale to the larger
        /// horizontal extent. For example, 120 by 80 gives a scale of 120. The viewport is rebuilt
        /// and the mouse reference reset so that later mouse tools work from the new view.
        /// </summary>
        public void ZoomAll()
        {
            T3DRectPrism extent = _DataOwner.BlastExtents();
            glControl.Viewport.WorldCentre = extent.Centre();
            glControl.Viewport.OrthoScale = Math.Max(extent.XExtent, extent.YExtent);
            glControl.SetupViewport();
            glControl.InitialiseMouseReference();
          }

        public void InvalidateView()
        {
            glControl.InvalidateView();
        }
        #endregion

        #region Event Handlers
        /// <summary>
        /// Registers both this form and its tool manager as notification observers. The tool
        /// manager is wired to the view, this owner and the bar manager before the control's
        /// DataOwner is set.
        /// </summary>
        private void frmTimingCalculation_Load(object sender, EventArgs e)
        {
            _UIPrefs.RememberForm(UIPrefsFormResize.Fixed);
            NotificationMgr.RegisterObserver(this);

            glControl.ToolManager = _ToolManager;
            _ToolManager.EntityOwner = this;
            NotificationMgr.RegisterObserver(_ToolManager);
            _ToolManager.EditView = glControl;
            _ToolManager._BarManager = barManager1;
            Text = Caption;
            glControl.Perspective = false;
            glControl.Zoomable = ZoomMode.Range;
            glControl.DataOwner = this;
            if (_TextSize > 0)
            {
                glControl.PrintFontSize = _TextSize;
            }
            // Starts from the global sound setting; the sound buttons then toggle only this form's
            // copy.
            _UseSound = SoundManager.UseSound;
            SetSound();

            // Defaults to showing collars only when the user-data key is missing.
            _ShowCollarsOnly = AppUtils.UserData.asBool("ShowCollarsOnly", true);

            barShowCollarsOnly.EditValue = (object)_ShowCollarsOnly;
        }

        /// <summary>
        /// Tools and textures are set up here rather than on Load. Setting the speed editor to 4
        /// corresponds to a time step of 20 in the speed handler. UpdateEnableState then disables
        /// playback if there are no events yet.
        /// </summary>
        private void frmTimingCalculation_Shown(object sender, EventArgs e)
        {
            AnalyticsService.Instance.TrackFormView(this);

            glControl.TextureProvider = new SPHoleBitmaps(glControl);
            SetAllTools();
			glControl.BlackBackground = AppUtils.UserData.asBool("General/BlackBackground");

			mnuMainSpeed.EditValue = 4;
            UpdateEnableState();
        }

        private void frmOverviewWindow_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Without a data owner everything below is skipped, including saving preferences and
            // unregistering observers.
            if (_DataOwner == null)
                return;

            AppUtils.UserData.SetValue("ShowCollarsOnly", (object)_ShowCollarsOnly);

            timer1.Enabled = false;
            if (_UseSound) SoundManager.StopSound();
            _UIPrefs.Save();
            // A plain user close is cancelled and the form hidden. Firing states are cleared from
            // the blast so other views stop showing them. Observers stay registered so the hidden
            // form keeps receiving notifications. Any other close reason, or a forced close,
            // unregisters both observers.
            if (e.CloseReason == CloseReason.UserClosing && !_ForcedClose)
            {
                e.Cancel = true;
                Hide();
                _DataOwner.ClearFiringNodes();
                Owner.Focus();
            }
            else
            {
                NotificationMgr.UnRegisterObserver(this);
                NotificationMgr.UnRegisterObserver(_ToolManager);
            }
        }

        /// <summary>
        /// GL resources are released only once the form is really closed, not when it is merely
        /// hidden.
        /// </summary>
        private void frmVisualiseTiming_FormClosed(object sender, FormClosedEventArgs e)
        {
            glControl.FreeGlResources();
        }
        #endregion

        #region Internal Methods

        /// <summary>
        /// Binds each view tool to its toolbar button. The null tool is both the default and the
        /// starting tool, so no mouse tool is active until the user picks one.
        /// </summary>
        private void SetAllTools()
        {
            _ToolManager.ContextMenu = popupMenuTools;
            _ToolManager.AddTool(new NullTool(mnuMainNullTool));
            _ToolManager.AddTool(new EVPanTool(mnuPanTool));
            _ToolManager.AddTool(new EVZoomAllTool(mnuZoomAllTool));
            _ToolManager.AddTool(new EVNorthTool(mnuMainRotateNorth));
            _ToolManager.AddTool(new EVRotateViewsTool(mnuRotateViewsTool));
            _ToolManager.AddTool(new EVRotate3DTool(mnuMain3DRotate));
            _ToolManager.AddTool(new EVZoomTool(mnuZoomTool));
            _ToolManager.AddTool(new EVZoomInTool(mnuZoomInTool));
            _ToolManager.AddTool(new EVZoomOutTool(mnuZoomOutTool));
            _ToolManager.AddTool(new EVUndoZoomTool(mnuUndoZoomTool));
            _ToolManager.DefaultTool = _ToolManager.ToolFromButton(mnuMainNullTool);
            _ToolManager.CurrentTool = _ToolManager.DefaultTool;
        }

        /// <summary>
        /// Shows only one of the two sound buttons. The "on" button is visible while sound is
        /// enabled, and clicking it turns sound off.
        /// </summary>
        private void SetSound()
        {
            mnuMainSoundOn.Visibility = IsVisible(_UseSound);
            mnuMainSoundOff.Visibility = IsVisible(!_UseSound);
        }

        /// <summary>
        /// Rebuilds the whole event list from scratch for every node in the blast. A node with
        /// in-hole firing results gets either an Electric event or a DetBang event, and a hole also
        /// gets one Error event for a misfire or one event per displayed charge deck. A hole
        /// without results gets an Error event only if it carries explosive.
        /// </summary>
        private void PrepareEvents()
        {
            _FiringEvents.Clear();

            foreach (BaseNode node in _DataOwner.Nodes)
            {
                if (node.HasInHoleFiringEvent())
                {
                    bool electric=false;

                    // A node counts as electric when it has no origin node, or when its origin's
                    // lead-in is an SPUGIkonLeadin. Electric events are placed at time 0.
                    if (node.OriginNode == null || (node.OriginNode.Leadin != null && node.OriginNode.Leadin is SPUGIkonLeadin))
                    {
                        electric = true;
                    }

                    if (electric)
                    {
                        SPFiringEvent s = new SPFiringEvent(FiringEventType.Electric, 0)
                        {
                            Node = node,
                            DeckPos = 0,
                            DeckTop = 0,
                            DeckBottom = 0
                        };
                        _FiringEvents.Add(s);
                    }
                    else
                    {
                        // Non-electric nodes bang at their mean time and, unless instantaneous,
                        // start smoking 20 later. For example, a node at mean time 35 gets DetBang
                        // at 35 and Smoke at 55.
                        SPFiringEvent s = new SPFiringEvent(FiringEventType.DetBang, node.MeanTime)
                        {
                            Node = node,
                            DeckPos = 0,
                            DeckTop = 0,
                            DeckBottom = 0
                        };
                        _FiringEvents.Add(s);

                        // If there's an INHD event there's probably also a smoke result
                        // So, add a smoke event after the inhd event
                        // Note, this may not always be true - for example an instantaneous
                        // hole will not have smoke results. Also, future versions of Fire
                        // might have hit delays longer than this fixed 20ms!
                        if (!node.IsInstantaneous())
                        {
                            s = new SPFiringEvent(FiringEventType.Smoke, node.MeanTime + 20)
                            {
                                Node = node,
                                DeckPos = 0
                            };
                            _FiringEvents.Add(s);
                        }
                    }

                    if (node is BaseHole)
                    {
                        BaseHole hole = node as BaseHole;

                        // A misfire gives a single Error event at 0.01 and skips all of the hole's
                        // deck events.
                        if (hole.Loading.ContainsMisfire())
                        {
                            SPFiringEvent s = new SPFiringEvent(FiringEventType.Error, 0.01)
                            {
                                Node = node,
                                DeckPos = 0,
                                DeckTop = 0,
                                DeckBottom = 0
                            };
                            _FiringEvents.Add(s);
                        }
                        else
                        {
                            for (int chargeIndex = 0; chargeIndex < hole.Charges.Length; chargeIndex++)
                            {
                                ChargeInfo c = hole.Charges[chargeIndex];
                                SPFiringEvent s = null;

                                if (hole.ShowEdevDeck(c))
                                {
                                    // EBS decks with a non-negative time bang 0.001 after the
                                    // charge time, so a deck at 40 fires at 40.001, strictly after
                                    // any event at exactly 40. An EBS deck with a negative time
                                    // produces no event.
                                    if (c.EBS)
                                    {
                                        if (c.MeanTime >= 0)
                                        {
                                            if (c.MeanTime == 0)
                                            {
                                                s = new SPFiringEvent(FiringEventType.DeckBang, c.MeanTime + 0.001);
                                            }
                                            else
                                            {
                                                s = new SPFiringEvent(FiringEventType.DeckBang, c.MeanTime + 0.001);
                                            }
                                        }
                                    }
                                    else if (hole.MeanTime < 9e+06 && hole.MeanTime >= 0)
                                    {
                                        double time = c.MeanTime <= hole.MeanTime ? hole.MeanTime + 1 : c.MeanTime;
                                        s = new SPFiringEvent(FiringEventType.DeckBang, time);
                                    }
                                    else
                                    {
                                        // Any other hole time marks the deck as an error at time
                                        // 0. The deck fields are then filled in below like any
                                        // other deck event.
                                        s = new SPFiringEvent(FiringEventType.Error, 0)
                                        {
                                            DeckPos = 0,
                                            DeckTop = 0,
                                            DeckBottom = 0
                                        };
                                    }

                                    if (s != null)
                                    {
                                        s.Node = node;
                                        s.Charge = chargeIndex;
                                        // Deck locations are scaled by 100 and rounded with
                                        // Math.Round's default to-even midpoint rule. For example,
                                        // 0.456 becomes 46 and 0.125 becomes 12.
                                        s.DeckPos = Convert.ToInt32(Math.Round(100 * c.MidLocation));
                                        s.DeckTop = Convert.ToInt32(Math.Round(100 * c.TopLocation));
                                        s.DeckBottom = Convert.ToInt32(Math.Round(100 * c.BottomLocation));
                                        _FiringEvents.Add(s);
                                    }
                                }
                            }
                        }
                    }
                }
                else
                {
                    if (node is BaseHole)
                    {
                        BaseHole hole = node as BaseHole;
                        // If the hole has no shot firing results and the hole contains explosive
                        // show the error event.
                        if (hole.Loading.ExplosiveWeight > 0.1)
                        {
                            SPFiringEvent s = new SPFiringEvent(FiringEventType.Error, 0)
                            {
                                Node = node,
                                DeckPos = 0,
                                DeckTop = 0,
                                DeckBottom = 0
                            };
                            _FiringEvents.Add(s);
                        }
                    }
                }
            }

            // DynamicComparer sorts by the Time property named in the string. After sorting, the
            // first and last entries give the playback range.
            _FiringEvents.Sort(new DynamicComparer<SPFiringEvent>("Time ASC"));
            if (_FiringEvents.Count > 0)
            {
                _StartTime = _FiringEvents[0].Time;
                _FinishTime = _FiringEvents[_FiringEvents.Count - 1].Time;
            }
            else
            {
                // With no events _FinishTime keeps its previous value. UpdateEnableState disables
                // playback whenever the list is empty.
                _StartTime = -1; // An error indicator that nothing is to be displayed
            }

            // The current time now equals the start time, so the next VisualiseTo call restarts
            // from the first event.
            _CurrentTime = _StartTime;
        }

        private void ClearVisualisation()
        {
            // Hole firing states live on the blast's nodes, so clearing them is the only way to
            // step backwards. Callers must then replay from event 0.
            _DataOwner.ClearFiringNodes();
            glControl.RefreshViewImmediate();
        }

        private void VisualiseTo()
        {
            // Places the sound listener at the camera, looking at the view centre with the view's
            // up vector, so each bang is heard relative to the current view.
            SoundManager.SetListener(glControl.WorldViewer.ToSoundLocation(),
                                        glControl.CentreView.ToSoundLocation(),
                                        glControl.UpVector.ToSoundLocation());

            // Being exactly at the start time means a fresh run, so the cursor restarts even if
            // events were applied earlier.
            if (_CurrentTime == _StartTime)
            {
                _NextEvent = 0;
            }

            // Applies every pending event with Time at or before the current time. Events for
            // non-hole nodes, hidden holes or filtered-out types still advance the cursor but
            // change nothing. A later event overwrites an earlier state, so a hole goes from
            // Banged to Smoking 20 later.
            while (_NextEvent < _FiringEvents.Count && _FiringEvents[_NextEvent].Time <= _CurrentTime)
            {
                SPFiringEvent ev = _FiringEvents[_NextEvent];
                BaseHole hole = ev.Node as BaseHole;
                if (hole != null && hole.IsVisible())
                {
                    if (_ToShow.IsEmpty || _ToShow.Contains(ev.EventType)) // Showing selected events only...
                    {
                        switch (ev.EventType)
                        {
                            case FiringEventType.Error: hole.HoleFiringState = HoleFiringType.Error; break;
                            case FiringEventType.Electric: hole.HoleFiringState = HoleFiringType.Electric; break;
                            case FiringEventType.DetBang:
                                hole.HoleFiringState = HoleFiringType.Banged;
                                if (_UseSound)
                                    SoundManager.PlaySound("DetBang.WAV", ev.Node.Coords.ToSoundLocation());
                                break;
                            case FiringEventType.Smoke: hole.HoleFiringState = HoleFiringType.Smoking; break;
                            case FiringEventType.DeckBang:
                                hole.HoleFiringState = HoleFiringType.Deckbang;
                                if (_UseSound)
                                {
                                    SoundManager.PlaySound("HoleBang.WAV", ev.Node.Coords.ToSoundLocation());
                                }
                                break;
                        }
                    }
                }
                _NextEvent++;
            }
            // Publishes the visualised time both to the shared blast context and as a
            // notification, so other observers can follow playback.
            Galmevo.CommonDesign.BlastContext.Context.VisualiseToTime = _CurrentTime;
            NotificationMgr.PostNotification(new NotificationVisualiseEvent(_CurrentTime));

            glControl.RefreshViewImmediate();
            // Pumps pending window messages so the view repaints and input is handled during
            // playback.
            Application.DoEvents();

            // Playback stops by itself once every event has been consumed.
            if (_NextEvent == _FiringEvents.Count)
            {
                _Playing = false;
            }

            // The 0.1 guard skips the division when the range is empty or tiny. Otherwise the
            // position maps to the trackbar: start 0, finish 1000, current 250 and maximum 500
            // give 125.
            if (Math.Abs(_FinishTime - _StartTime) > 0.1)
            {
                _ManualProgressChange = true;
                mnuMainProgress2.EditValue = (_CurrentTime - _StartTime) * repositoryItemClickableTrackBarControl2.Maximum / (_FinishTime - _StartTime);
                _ManualProgressChange = false;
            }
        }

        private BarItemVisibility IsVisible(bool b)
        {
            if (!b) return BarItemVisibility.Never;
            return BarItemVisibility.Always;
        }

        /// <summary>
        /// The only place timer1 is enabled, which keeps the timer consistent with _Playing,
        /// _NextEvent and whether any events exist. Back-to-start needs at least one applied event,
        /// and play and forward-to-end need at least one pending event.
        /// </summary>
        private void UpdateEnableState()
        {
            bool somethingToDo = _FiringEvents.Count > 0;

            mnuVCRBackToStart.Enabled = somethingToDo && _NextEvent > 0;
            mnuVCRPause.Enabled = somethingToDo && _Playing;
            mnuVCRPlay.Enabled = somethingToDo && !_Playing && _NextEvent < _FiringEvents.Count;
            mnuVCRForwardToEnd.Enabled = somethingToDo && _NextEvent < _FiringEvents.Count;
            timer1.Enabled = somethingToDo && _Playing && _NextEvent < _FiringEvents.Count;
            mnuMainProgress2.Enabled = somethingToDo;
            mnuMainSpeed.Enabled = somethingToDo;
        }

        private void mnuMainCopy_ItemClick(object sender, ItemClickEventArgs e)
        {
            glControl.CopyToClipboard();
        }

        /// <summary>
        /// The timer is stopped before rendering and re-armed by UpdateEnableState afterwards.
        /// Ticks therefore never overlap, and each step waits at least one 50 ms interval after the
        /// previous render. At a step of 20 the replay advances 20 time units per tick.
        /// </summary>
        private void timer1_Tick(object sender, EventArgs e)
        {
            CurrentTime += _TimeStep;
            timer1.Enabled = false;
            VisualiseTo();
            UpdateEnableState();
        }

        private void mnuVCRPlay_ItemClick(object sender, ItemClickEventArgs e)
        {
            // Applies the events at the current time before setting _Playing, so UpdateEnableState
            // then starts the timer for the following steps.
            VisualiseTo();
            _Playing = true;
            UpdateEnableState();
        }

        private void mnuVCRBackToStart_ItemClick(object sender, ItemClickEventArgs e)
        {
            // Clears all states, then replays the events at the start time. VisualiseTo resets the
            // cursor because the current time equals the start time.
            ClearVisualisation();
            CurrentTime = _StartTime;
            VisualiseTo();
            _Playing = false;
            UpdateEnableState();
        }

        private void mnuVCRPause_ItemClick(object sender, ItemClickEventArgs e)
        {
            _Playing = false;
            UpdateEnableState();
        }

        private void mnuVCRForwardToEnd_ItemClick(object sender, ItemClickEventArgs e)
        {
            // One past the last event time guarantees every remaining event is applied. The button
            // is only enabled while events are pending, so the list is never empty here.
            CurrentTime = _FiringEvents[_FiringEvents.Count - 1].Time + 1;
            VisualiseTo();
            _Playing = false;
            UpdateEnableState();
        }

        private void repositoryItemSpinEdit2_EditValueChanged(object sender, EventArgs e)
        {
            // Maps the spin value (1 to 6 in the designer) to a step: 1→2, 2→5, 3→10, 4→20, 5→50,
            // 6→100. Any other value leaves the step unchanged.
            switch ((int)(sender as SpinEdit).Value)
            {
                case 1: _TimeStep = 2; break;
                case 2: _TimeStep = 5; break;
                case 3: _TimeStep = 10; break;
                case 4: _TimeStep = 20; break;
                case 5: _TimeStep = 50; break;
                case 6: _TimeStep = 100; break;
            }
        }

        private void evOpenGLControl1_KeyPress(object sender, KeyPressEventArgs e)
        {
            // While playing, space pauses. While paused, space advances exactly one time step
            // without starting the timer.
            if (e.KeyChar == ' ')
            {
                if (_Playing)
                {
                    _Playing = false;
                }
                else
                {
                    CurrentTime += _TimeStep;
                    VisualiseTo();
                }
                UpdateEnableState();
            }
        }

        /// <summary>
        /// Scrubbing maps the trackbar value back to a time. With start 0, finish 1000 and maximum
        /// 500, a value of 125 gives 250. Because the move may go backwards, the view is cleared
        /// and replayed from event 0 up to that time.
        /// </summary>
        private void repositoryItemTrackBar1_EditValueChanging(object sender, ChangingEventArgs e)
        {
            if (_ManualProgressChange) return;
            int progress = (int)e.NewValue;
            double range = _FinishTime - _StartTime;

            CurrentTime = _StartTime + ((progress * range) / repositoryItemClickableTrackBarControl2.Maximum);

            ClearVisualisation();
            _NextEvent = 0;
            VisualiseTo();
            UpdateEnableState();
        }

        private void repositoryItemClickableTrackBarControl2_EditValueChanged(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// This button is visible while sound is on, so clicking it turns sound off for this form
        /// only; the global sound setting is left untouched.
        /// </summary>
        private void mnuMainSoundOn_ItemClick(object sender, ItemClickEventArgs e)
        {
            _UseSound = false;
            SetSound();
        }

        /// <summary>
        /// Turning sound on here also turns on the global sound manager when it is off.
        /// </summary>
        private void mnuMainSoundOff_ItemClick(object sender, ItemClickEventArgs e)
        {
            _UseSound = true;

            if (!SoundManager.UseSound) SoundManager.UseSound = true;

            SetSound();
        }

        private void mnuMainPrint_ItemClick(object sender, ItemClickEventArgs e)
        {
            glControl.PrintPreviewBitmap(printingSystem1, this);
        }

        private void repositoryItemCheckEdit3_EditValueChanged(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Switches the enumeration mode in ViewObjects and requests a repaint. The new value is
        /// saved when the form closes.
        /// </summary>
        private void repositoryItemCheckEdit4_EditValueChanged(object sender, EventArgs e)
        {
            CheckEdit c = sender as CheckEdit;
            _ShowCollarsOnly = c.Checked;
            glControl.InvalidateView();
        }

        private void mnuMainCopyViewSetting_ItemClick(object sender, ItemClickEventArgs e)
        {
            // Copies the camera from the parent view when one was assigned, so both windows show
            // the same orientation and zoom.
            if (_ParentWindow == null)
                return;

            glControl.SetViewportFromOther(_ParentWindow);
            glControl.InvalidateView();
        }

        /// <summary>
        /// Returns to a plan view looking down, then fits the whole scene.
        /// </summary>
        private void mnuViewResetOrientation_ItemClick(object sender, ItemClickEventArgs e)
        {
            glControl.SetViewPlanDown();
            glControl.ZoomAll();
        }
        #endregion

        #region IFloatingWindow Interface Implementation

        /// <summary>
        /// The getter always returns the resource title. The setter changes only the window text,
        /// so a value set here is not read back.
        /// </summary>
        public String Caption
        {
            get { return strResources.stVisualiseTiming; }
            set { this.Text = value; }
        }

        public String SubCaption
        {
            get { return ""; }

        }
        public Bitmap SmallImage
        {
            get { return Resources.OR2746_Icons_16x16_Visualise; }
        }

        public Bitmap LargeImage
        {
            get { return Resources.OR2746_Icons_32x32_Visualise; }
        }

        /// <summary>
        /// The flags must be set before Close so that both this form's closing handler and the tool
        /// manager treat the close as final.
        /// </summary>
        public void ForceClose()
        {
            _ForcedClose = true;
            _ToolManager.OwnerForceClose = true;
            this.Close();
        }
        #endregion

        #region IEntityOwner Interface Implementation

        /// <summary>
        /// Notify the data surfaces that the dataset has been changed
        /// </summary>
        public void Notification(NotificationMessage anObject)
        {
            // After a preferences change the background colour is re-read and the form's sound
            // button visibility is refreshed.
            if (anObject is NotifyPreferencesUpdated)
            {
                glControl.BlackBackground = AppUtils.UserData.asBool("General/BlackBackground");
                glControl.Invalidate();
                glControl.Refresh();
                SetSound();
            }

            if (anObject is NotifyImmediateRefreshGLControl)
            {
                // Refreshes only the control named in the message, which may belong to another
                // window.
                if ((anObject as NotifyImmediateRefreshGLControl)._glControl != null)
                {
                    (anObject as NotifyImmediateRefreshGLControl)._glControl.Refresh();
                }
            }
        }

        public void AddEntity(IEntity entity, bool silent = false)
        {
            throw new NotImplementedException();
        }

        public void RemoveEntity(IEntity entity, bool massive)
        {
            throw new NotImplementedException();
        }

        public IEnumerable<IEntity> Entities()
        {
            throw new NotImplementedException();
        }

        public int Count { get { throw new NotImplementedException(); } }

        public bool Contains(BaseEntity entity)
        {
            throw new NotImplementedException();
        }

        public IUndoManager UndoManager { get { throw new NotImplementedException(); } }

        public ILayerManager LayerManager { get { throw new NotImplementedException(); } }

        public bool IsDirty { get { throw new NotImplementedException(); } set { throw new NotImplementedException(); } }

        public bool IsSelected(IEntity anEntity)
        {
            throw new NotImplementedException();
        }

        public void PerformSelectEntity(IEntity anEntity, bool selected)
        {
            throw new NotImplementedException();
        }

        public void SelectNone()
        {
            throw new NotImplementedException();
        }

        public void SelectAll()
        {
            throw new NotImplementedException();
        }

        public void SelectRange(IEnumerable<IEntity> entities, bool clearPreviousSelection = true)
        {
            throw new NotImplementedException();
        }

        public void SelectInvert()
        {
            throw new NotImplementedException();
        }

        public void SelectLike()
        {
            throw new NotImplementedException();
        }

        public bool IsSubSelected(BaseEntity entity, object selection)
        {
            throw new NotImplementedException();
        }

        public void SubSelect(BaseEntity entity, object selection)
        {
            throw new NotImplementedException();
        }

        public void SubUnSelect(BaseEntity entity, object selection)
        {
            throw new NotImplementedException();
        }

        public void SelectExact()
        {
            throw new NotImplementedException();
        }

        public T3DVector MoveToSelected(int index)
        {
            throw new NotImplementedException();
        }

        public void HideSelectLayers()
        {
            throw new NotImplementedException();
        }

        public void LockSelectLayers()
        {
            throw new NotImplementedException();
        }

        public void UnLockSelectLayers()
        {
            throw new NotImplementedException();
        }

        public int SelectionCount { get { throw new NotImplementedException(); } }

        public IEnumerable<IEntity> Selected()
        {
            throw new NotImplementedException();
        }

        public void TransformCoordinates(T3DVector origin)
        {
            throw new NotImplementedException();
        }

        public void Cut()
        {
            throw new NotImplementedException();
        }

        public void Copy()
        {
            throw new NotImplementedException();
        }

        public void Paste()
        {
            throw new NotImplementedException();
        }

        public virtual void Group()
        {
            throw new NotImplementedException();
        }

        public virtual void UnGroup()
        {
            throw new NotImplementedException();
        }

        public void Delete(bool allowUndo = true)
        {
        }

        public void Edit(ToolManager manager, IViewObject editViewObj, int grip)
        {
            throw new NotImplementedException();
        }

        public bool PasteAvailable()
        {
            throw new NotImplementedException();
        }

        public void AttachView(IDataView view)
        {
            throw new NotImplementedException();
        }

        public void ReleaseView(IDataView view)
        {
            throw new NotImplementedException();
        }

        public void AttachCalculation(ICalculation calculation)
        {
            throw new NotImplementedException();
        }

        public void ReleaseCalculation(ICalculation calculation)
        {
            throw new NotImplementedException();
        }

        public void ReleaseAll()
        {
            throw new NotImplementedException();
        }

        public void Invalidate(IInvalidationSet mask)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// The sequence is lazy, so _ShowCollarsOnly and visibility are read when the view
        /// enumerates it. In collars-only mode only visible holes are drawn, as timing objects.
        /// Otherwise every visible entity from the layer manager is drawn: visible holes as timing
        /// objects and all others with their ordinary view object.
        /// </summary>
        public IEnumerable<EVBaseViewObject> ViewObjects(IDataView view)
        {
            if (_ShowCollarsOnly)
            {
                foreach (BaseNode node in _DataOwner.Nodes)
                {
                    BaseHole hole = node as BaseHole;
                    if (hole != null && hole.IsVisible())
                        yield return hole.GetTimingViewObject(view, _VisibilityOptions) as EVBaseViewObject;
                }
            }
            else
            {
                foreach (BaseEntity e in (_DataOwner.LayerManager as BaseLayerManager).EnumerateVisibleEntities())
                {
                    if (e is BaseHole && e.IsVisible())
                        yield return (e as BaseHole).GetTimingViewObject(view, _VisibilityOptions) as EVBaseViewObject;
                    else
                        yield return e.GetViewObject(view) as EVBaseViewObject;
                }
            }
        }

        public bool NeedsUpdate(IInvalidationSet mask)
        {
            // Timing changes rebuild the events, and the playback buttons follow them, before the
            // view reports that it needs an update.
            if (mask.IsInvalid(SPInvalidationSet.INVLD_TIMING))
            {
                PrepareEvents();
                UpdateEnableState();
            }

            // Only timing, layer-property or layer changes make this view rebuild; other
            // invalidations are ignored.
            return mask.IsInvalid(SPInvalidationSet.INVLD_TIMING) ||
                mask.IsInvalid(SPInvalidationSet.INVLD_LAYERPROPS) ||
                mask.IsInvalid(SPInvalidationSet.INVLD_LAYERS);
        }

        /// <summary>
        /// Uses the origin of the first node that has one. With no nodes, or none with an origin, a
        /// default T3DVector is returned.
        /// </summary>
        public T3DVector CoordinateOrigin()
        {
            T3DVector orig = null;

            foreach (BaseNode node in _DataOwner.Nodes)
            {
                if (orig == null && node.GetOrigin() != null)
                {
                    orig = node.GetOrigin();
                    break;
                }
            }

            if (orig == null)
                orig = new T3DVector();

            return orig;
        }

        public void RefreshViews()
        {
            throw new NotImplementedException();
        }

        public void CullSelection(Func<BaseEntity, bool> cullItem)
        {
            throw new NotImplementedException();
        }
        #endregion

        #region Box Drawing Event Handling
        private void evOpenGLControl1_Paint(object sender, PaintEventArgs e)
        {
            // The GL context does not exist until the control's Load event, so painting is skipped
            // before it.
            if (!_FormLoaded)
                return;

            glControl.DoPaint();
        }

        private void evOpenGLControl1_Load(object sender, EventArgs e)
        {
            _FormLoaded = true;
            // The viewport needs the loaded GL context, which is why the flag is set in this
            // handler.
            glControl.SetupViewport();
        }

        private void evOpenGLControl1_Resize(object sender, EventArgs e)
        {
            if (!_FormLoaded)
                return;

            // Before the GL control has loaded, resizes are ignored; after that the viewport is
            // resized and a repaint requested.
            glControl.ResizeWindow();
            glControl.Invalidate();
        }

        #endregion

        /// <summary>
        /// The form offers a single translation view, shown by showing the form itself.
        /// </summary>
        public int GetNumTranslationViews()
        {
            return 1;
        }

        public void ShowTranslationView(int view)
        {
            this.Show();
        }

        private void mnuTextBigger_ItemClick(object sender, ItemClickEventArgs e)
        {
            // Font size changes apply to this view only.
            glControl.IncreaseFontSize();
        }

        private void mnuTextSmaller_ItemClick(object sender, ItemClickEventArgs e)
        {
            glControl.DecreaseFontSize();
        }
    }
}
