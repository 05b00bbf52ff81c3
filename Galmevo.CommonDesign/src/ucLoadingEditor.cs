/*
 * Draws one blast hole's charge column as a vertical diagram and lets the user edit it with the
 * mouse: decks and initiation points can be inserted, dragged, edited or deleted, and the hole can
 * be emptied. SetBlasthole caches the hole's length, diameter and depth values (stored as
 * fractions of the length), and Render paints everything from those fields and the current
 * HoleLoading, planned or actual as chosen by _ShowActualLoading. Render also rebuilds the hotspot
 * list on every paint, and the mouse handlers hit-test that list through a state machine over
 * HotspotMouseStates, so each edit acts on the last painted geometry. Every edit follows the same
 * order: begin an undo transaction, mark the loading, change it, raise OnUpdate, commit,
 * invalidate the hole, then refresh the views. Positions along the hole run from 0 at the collar
 * (top) to 1 at the hole's full length, and _Scale and _PanPos map them to screen rows.
 */
using Calnoza.Utils;
using Calnoza.WinForms;
using DevExpress.XtraEditors;
using Galmevo.CommonDesign.Classes;
using Galmevo.CommonDesign.Controls;
using Galmevo.CommonDesign.Properties;
using Galmevo.RMLibrary;
using QuateLio;
using Galmevo.WinForms;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.Xml;

namespace Galmevo.CommonDesign
{
    public partial class ucLoadingEditor : DevExpress.XtraEditors.XtraUserControl, IucTranslationCheck
    {
        /// <summary>
        /// Modes of the mouse state machine. Default hovers and hit-tests. OnHotspot follows a left
        /// press on a hotspot. DragVert or DragHoriz starts once that press moves beyond DRAG_TOL.
        /// InsertDeck and InsertPt are armed from the add list and used up by the next click.
        /// Delete is armed by the delete button, and Pan lasts while the middle button is held.
        /// MouseUp, Leave, Select and Empty all return to Default.
        /// </summary>
        private enum HotspotMouseStates
        {
            Default,
            OnHotspot,
            DragVert,
            DragHoriz,
            InsertDeck,
            InsertPt,
            Delete,
            Pan
        };
        /// <summary>
        /// Chooses which profile chart DrawData draws left of the hole. btnData_Click cycles None,
        /// Burden, Spacing, Area and back to None. Any mode other than None also stops Render from
        /// drawing the initiation point labels.
        /// </summary>
        private enum DataDisplayMode
        {
            None,
            Burden,
            Spacing,
            Area
        };

        /// <summary>
        /// Limits on _Scale. The wheel and the zoom buttons step _Scale by 1.1 or 0.9 and then
        /// clamp it to these limits.
        /// </summary>
        private const double MAX_ZOOM = 5.0;
        private const double MIN_ZOOM = 0.5;
        /// <summary>
        /// Pan clamp: _PanPos is kept in [-MIN_PAN, 1 - MIN_PAN/_Scale]. At _Scale 1 that range is
        /// [-0.5, 0.5], so at most half the outline can be empty above the collar or below the hole
        /// end. At _Scale 0.5 the upper bound becomes 0.
        /// </summary>
        private const double MIN_PAN = 0.5;
        /// <summary>
        /// Both values are in milliseconds. The info box appears after the pointer rests 0.75 s
        /// over a hotspot and hides 5 s after it appears.
        /// </summary>
        private const int INFO_DECAY_TIME = 5000;
        private const int INFO_STILL_TIME = 750;
        /// <summary>
        /// A pressed hotspot must move more than this Manhattan distance in pixels before a drag
        /// starts. For example, 3 px across plus 3 px down totals 6, which starts a drag.
        /// </summary>
        private const int DRAG_TOL = 5;
        private const int MIN_TEXT_WIDTH = 150;
        /// <summary>
        /// Width in pixels of the intercept tape at the side. It is also the row spacing of the
        /// white bars drawn across decoupled packaged decks and the tick period in depth units.
        /// </summary>
        private const int TAPE_WIDTH = 10;
        /// <summary>
        /// Hole drawing width in pixels. SetupCoords places the outline's left edge half this width
        /// (15 px) left of the centre line. HOLE_EXTENSION is the height of the strip below the
        /// outline that accepts a deck drop past the end of the hole.
        /// </summary>
        private const int HOLE_WIDTH = 30;
        private const int HOLE_EXTENSION = 30;
        /// <summary>
        /// Gap in pixels kept above and below the outline, in addition to the toolbar button height
        /// at the top.
        /// </summary>
        private const int TOP_MARGIN = 45;
        private const int PRIMER_SIZE = 4;
        /// <summary>
        /// Number of recent picks kept in each add history. A new pick goes to the front, and any
        /// entries beyond five are removed from the end.
        /// </summary>
        private const int MAX_HISTORY = 5;

        /// <summary>
        /// Hit areas that Render builds on each paint and sorts by Rank in descending order, so the
        /// first-match loops in the mouse handlers try higher ranks first. The list describes only
        /// the last painted geometry.
        /// </summary>
        private List<BaseHotspot> _Hotspots = new List<BaseHotspot>();
        /// <summary>
        /// Mouse location at the press on a hotspot, or at the last pan step. The drag distance and
        /// the pan delta are both measured from this point.
        /// </summary>
        private Point _StartCoords;
        /// <summary>
        /// Hotspot under the pointer, set by MouseMove in Default or Delete mode, or the hotspot
        /// that was pressed. It is the target for dragging, double-click editing, deleting and the
        /// info box.
        /// </summary>
        private BaseHotspot _ActiveHotSpot;
        /// <summary>
        /// Hotspot whose details the open info box shows. ShowInfo compares it with _ActiveHotSpot
        /// to decide whether to reuse the box.
        /// </summary>
        private BaseHotspot _InfoHotSpot;
        private HotspotMouseStates _MouseState = HotspotMouseStates.Default;
        /// <summary>
        /// Screen rectangle of the hole body. At _Scale 1 and _PanPos 0, fractions 0 to 1 map onto
        /// its Top-to-Bottom rows. These defaults apply until the first Resize calls SetupCoords.
        /// </summary>
        private Rectangle _HoleOutline = new Rectangle(100, 100, 30, 400);
        private Rectangle _HoleExtension = new Rectangle(100, 500, 30, 30);
        /// <summary>
        /// Zoom factor: one whole hole length spans _Scale times the outline height in pixels.
        /// </summary>
        private double _Scale = 1.0;
        /// <summary>
        /// Hole fraction shown at the outline's top edge. A value of 0 puts the collar at the top,
        /// and 0.25 puts the point a quarter of the way down at the top.
        /// </summary>
        private double _PanPos = 0.0;
        /// <summary>
        /// Pointer location used for the guide line and the drag preview while inserting or
        /// dragging. X = -1 means nothing is drawn.
        /// </summary>
        private Point _MouseLoc;
        private frmInfoBox _InfoBox;
        /// <summary>
        /// Both timers raise their events through SynchronizingObject, which is this control or the
        /// info box, so the handlers run on the UI thread.
        /// </summary>
        private System.Timers.Timer _InfoHideTimer = new System.Timers.Timer(INFO_DECAY_TIME);
        private System.Timers.Timer _MoveTimer = new System.Timers.Timer(INFO_STILL_TIME);
        private DataDisplayMode _DataMode = DataDisplayMode.None;
        internal Cursor _DeletePtCur;
        internal Cursor _DeleteDeckCur;
        internal Cursor _InsertPtCur;
        internal Cursor _InsertDeckCur;
        internal Cursor _MovePtCur;
        /// <summary>
        /// Recent add choices shown in lbxAddItems, newest first. They round-trip through the
        /// ExplChoices and ISChoices strings.
        /// </summary>
        private List<ExplChoice> _ExplChoices = new List<ExplChoice>();
        private ExplChoice _SelectedExpl;
        private List<ISChoice> _ISChoices = new List<ISChoice>();
        private ISChoice _SelectedIS;
        /// <summary>
        /// Set only when the hole also implements IUndoDataObject. After each committed edit,
        /// Invalidate(Edit) is called on it, and it is passed cast to BaseHole in OnUpdate's
        /// arguments.
        /// </summary>
        private IUndoDataObject _UndoHole;
        private IBlastHoleData _Hole;
        /// <summary>
        /// Defaults that apply until SetBlasthole is called. Render shows RL labels only when
        /// _CollarRL is below 1e20.
        /// </summary>
        private double _CollarRL = 10000;
        private double _Diameter = 89;
        private double _HoleLength = 15;
        /// <summary>
        /// Water height, wet-side height, grade and intercept depths, each stored by SetBlasthole
        /// as a fraction of _HoleLength. For example, 3 m of water in a 15 m hole is stored as 0.2
        /// and drawn from 0.8 to 1.
        /// </summary>
        private double _Water = 0;
        private double _WetSides = 0;
        private double _Grade = -1;
        private double _HoleAngle = 0;
        private double[] _Intercepts = new double[0];
        private string _HoleID = "A1";
        /// <summary>
        /// Per-deck info text built by UpdateDeckHints at the start of each Render, indexed the
        /// same way as Decks.
        /// </summary>
        private string[] _DeckHints;
        /// <summary>
        /// Series for the profile chart. They stay null until DrawData first needs them, and
        /// SetBlasthole resets them to null so the next chart reloads them for the new hole.
        /// </summary>
        private XYSeries _BurdenSeries;
        private XYSeries _SpacingSeries;
        private XYSeries _AreaSeries;
        private XYSeries _BurdenXSeries;
        private XYSeries _BurdenSqSeries;
        /// <summary>
        /// When true, the add, delete and empty buttons are disabled, Render builds no stretcher or
        /// initiation point hotspots, and double-click edits and drag moves are ignored.
        /// </summary>
        private bool _Readonly;
        private bool _ShowActualLoading;
        /// <summary>
        /// Whether the hole reports actual charging data. Any hole that does is opened read-only.
        /// </summary>
        private bool _HasActual;
        private LoadDiaShowPosition _ExplDataPosition = LoadDiaShowPosition.ShowOnRight;
        private bool _ShowData = false;
        private LoadDiaShowPosition _ISDataPosition;
        private LoadDiaShowPosition _DepthPosition = LoadDiaShowPosition.ShowOnLeft;
        private LoadDiaShowPosition _RLPosition;
        private LoadDiaShowPosition _InterceptPosition;
        private LoadDiaShowPosition _UngassedCollarPosition = LoadDiaShowPosition.ShowOnLeft;
        private bool _ShowHoleID = true;
        private bool _ShowIS = true;
        private bool _ShowExpl = true;
        private bool _ShowWater = true;
        private bool _ShowInferredValues = false;
        private bool _ShowGrade = true;
        private bool _ShowDiam = true;

        /// <summary>
        /// Raised after each add, delete or empty made in this control, while its undo transaction
        /// is still open. The argument carries the undo hole cast to BaseHole, which is null when
        /// the hole isn't one.
        /// </summary>
        public event LoadingEditorUpdateEventHandler OnUpdate;

        public ucLoadingEditor()
        {
            InitializeComponent();

            // Both timers are one-shot (AutoReset is false). Each Default mouse move stops and
            // restarts the move timer, so it fires only after the pointer has rested for
            // INFO_STILL_TIME.
            _InfoHideTimer.Elapsed += OnInfoTimer;
            _InfoHideTimer.AutoReset = false;
            _MoveTimer.Elapsed += OnMoveTimer;
            _MoveTimer.AutoReset = false;
            _MoveTimer.SynchronizingObject = this;
            _MouseLoc = new Point(-1, 0);

            // The five editing cursors are loaded from embedded cursor resources through memory
            // streams. They are exposed internally so hotspots can return them from MoveCursor.
            _DeletePtCur = new Cursor(new MemoryStream(Resources.LoadEditDeletePt));
            _DeleteDeckCur = new Cursor(new MemoryStream(Resources.LoadEditDeleteEx));
            _InsertPtCur = new Cursor(new MemoryStream(Resources.LoadEditInsPt));
            _InsertDeckCur = new Cursor(new MemoryStream(Resources.LoadEditInsEx));
            _MovePtCur = new Cursor(new MemoryStream(Resources.LoadEditPtMove));

            // chkActual is a public field that stays hidden until a caller shows it.
            chkActual.Visible = false;
            chkActual.Checked = false; //Will be set by caller
        }

        /// <summary>
        /// These display switches and positions are read only by Render. Setting one does not
        /// repaint, so a caller must Refresh or Invalidate afterwards; SetOptions does this.
        /// </summary>
        [Browsable(true)]
        public bool ShowHoleID { get { return _ShowHoleID; } set { _ShowHoleID = value; } }
        [Browsable(true)]
        public bool ShowIS { get { return _ShowIS; } set { _ShowIS = value; } }
        [Browsable(true)]
        public bool ShowExpl { get { return _ShowExpl; } set { _ShowExpl = value; } }
        [Browsable(true)]
        public bool ShowWater { get { return _ShowWater; } set { _ShowWater = value; } }
        [Browsable(true)]
        public bool ShowInferredValues { get { return _ShowInferredValues; } set { _ShowInferredValues = value; } }
        [Browsable(true)]
        public bool ShowGrade { get { return _ShowGrade; } set { _ShowGrade = value; } }
        [Browsable(true)]
        public bool ShowData { get { return _ShowData; } set { _ShowData = value; } }
        [Browsable(true)]
        public bool ShowDiameter { get { return _ShowDiam; } set { _ShowDiam = value; } }

        [Browsable(true)]
        public LoadDiaShowPosition ISDataPosition { get { return _ISDataPosition; } set { _ISDataPosition = value; } }
        [Browsable(true)]
        public LoadDiaShowPosition ExplDataPosition { get { return _ExplDataPosition; } set { _ExplDataPosition = value; } }
        [Browsable(true)]
        public LoadDiaShowPosition DepthPosition { get { return _DepthPosition; } set { _DepthPosition = value; } }
        [Browsable(true)]
        public LoadDiaShowPosition RLPosition { get { return _RLPosition; } set { _RLPosition = value; } }
        [Browsable(true)]
        public LoadDiaShowPosition InterceptPosition { get { return _InterceptPosition; } set { _InterceptPosition = value; } }
        [Browsable(true)]
        public LoadDiaShowPosition UngassedCollarPosition { get { return _UngassedCollarPosition; } set { _UngassedCollarPosition = value; } }

        /// <summary>
        /// The getter serialises the recent choices as '|'-separated records. The setter parses a
        /// string, keeps only choices whose resources exist in the current BlastContext (none when
        /// there is no context), and rebuilds the add list. An explosive record with fewer than
        /// five fields makes the setter throw.
        /// </summary>
        public string ExplChoices { get { return ExplChoice.MakeChoicesStr(_ExplChoices); } set { _ExplChoices = ExplChoice.GetChoices(value); UpdateAddItems(); } }
        public string ISChoices { get { return ISChoice.MakeChoicesStr(_ISChoices); } set { _ISChoices = ISChoice.GetChoices(value); UpdateAddItems(); } }

        /// <summary>
        /// A recent explosive pick: the resource ID, deck length, pillow and decoupled flags for
        /// the deck to insert. Its display Name is the pack name followed by the length in display
        /// units.
        /// </summary>
        private class ExplChoice
        {
            public string Name { get; set; }
            public string XRID { get; set; }
            public double Length { get; set; }
            public bool IsPillow { get; set; }
            public bool Decoupled { get; set; }

            public ExplChoice()
            {
            }
            /// <summary>
            /// Name stays null when there is no context or the resource can't be found.
            /// </summary>
            public ExplChoice(string rid, double length, bool isPillow, bool isDecoupled)
            {
                XRID = rid;
                Length = length;
                IsPillow = isPillow;
                Decoupled = isDecoupled;

                if (BlastContext.Context != null)
                {
                    ExplResource r = (ExplResource)BlastContext.Context.Resources.GetResource(rid);

                    if (r != null)
                    {
                        Name = string.Format("{0} {1}{2}", r.PackName, UnitsMgr.Convert(Length, UnitType.Distance),
                                                            UnitsMgr.UnitStr(UnitType.Distance));
                    }
                }
            }
            
            /// <summary>
            /// Builds a record of five fields, each ending in ';': the name with any ';' replaced
            /// by a space, the ID, the length, and the pillow and decoupled flags in XmlConvert
            /// form. A 2 m pick gives "name;id;2;false;false;".
            /// </summary>
            public string ToSaveString()
            {
                string s = Name.Replace(';', ' ') + ";";
                s += XRID + ";";
                s += XmlConvert.ToString(Length) + ";";
                s += XmlConvert.ToString(IsPillow) + ";";
                s += XmlConvert.ToString(Decoupled) + ";";

                return s;
            }

            /// <summary>
            /// Because the record ends in ';', splitting it yields six parts, so fewer than five
            /// means a malformed record and throws. Values parse with XmlConvert, so they do not
            /// depend on the current culture.
            /// </summary>
            public void FromSaveString(string s)
            {
                var t = s.Split(';');
                if (t.Length < 5)
                {
                    throw new Exception("Unable to parse ExplChoice - too few items");
                }
                Name = t[0];
                XRID = t[1];
                Length = XmlConvert.ToDouble(t[2]);
                IsPillow = XmlConvert.ToBoolean(t[3]);
                Decoupled = XmlConvert.ToBoolean(t[4]);
            }

            /// <summary>
            /// Rebuilds Name from the current pack name and unit system, replacing the stored name.
            /// Records whose resource can't be found are dropped without an error, and with no
            /// context the result is empty.
            /// </summary>
            public static List<ExplChoice> GetChoices(string s)
            {
                List<ExplChoice> list = new List<ExplChoice>();
                if (BlastContext.Context != null)
                {
                    var t = s.Split('|');
                    foreach (string u in t)
                    {
                        if (u.Trim() != "")
                        {
                            ExplChoice c = new ExplChoice();
                            c.FromSaveString(u);
                            ExplResource r = (ExplResource)BlastContext.Context.Resources.GetResource(c.XRID);
                            if (r != null)
                            {
                                c.Name = string.Format("{0} {1}{2}", r.PackName, UnitsMgr.Convert(c.Length, UnitType.Distance),
                                                                    UnitsMgr.UnitStr(UnitType.Distance));
                                list.Add(c);
                            }
                        }
                    }
                }
                return list;
            }

            /// <summary>
            /// Replaces any '|' inside a record with a space so it can't split the record on
            /// reload. Each record is terminated with '|'.
            /// </summary>
            public static string MakeChoicesStr(List<ExplChoice> list)
            {
                string s = "";
                foreach (ExplChoice d in list)
                {
                    s += d.ToSaveString().Replace('|', ' ') + "|";
                }
                return s;
            }

            public override string ToString()
            {
                return Name;
            }
        }

        /// <summary>
        /// A recent initiation pick: the device resource ID, an optional primer resource ID (empty
        /// for none) and the primer count.
        /// </summary>
        private class ISChoice
        {
            public string Name { get; set; }
            public string XRID { get; set; }
            public string PrimerXRID { get; set; }
            public int NPrimers { get; set; }

            public ISChoice()
            {
            }
            /// <summary>
            /// Resolves the delay resource, the cord resource when the ID yields a non-empty cord
            /// ID, and the primer when its ID isn't empty. Name is set only when every needed
            /// resource resolves. It includes "countxprimer" when a primer was found and the count
            /// isn't zero.
            /// </summary>
            public ISChoice(string rid, string prid, int nprimers)
            {
                XRID = rid;
                PrimerXRID = prid;
                NPrimers = nprimers;
                string delayRID = "";
                delayRID = ISResource.GetDelayRID(XRID);
                ISResource r = (ISResource)BlastContext.Context.Resources.GetResource(delayRID);
                string cordRID = ISResource.GetCordRID(XRID);
                ISResource c = null;
                if (cordRID != "")
                {
                    c = (ISResource)BlastContext.Context.Resources.GetResource(cordRID);
                }
                ExplResource p = null;
                if(PrimerXRID != "")
                p =(ExplResource)BlastContext.Context.Resources.GetResource(PrimerXRID);
                if (r != null && (cordRID == "" || c != null)
                    && (PrimerXRID == "" || p != null))
                {
                    if (p != null&& NPrimers!=0)
                        Name = string.Format("{0} {1}ms {2} {3}x{4}", r.PackName, r.Nom1, c == null ? "" : c.Name,p==null?"":NPrimers.ToString(), p == null ? "" : p.Name);
                    else
                        Name = string.Format("{0} {1}ms {2}", r.PackName, r.Nom1, c == null ? "" : c.Name);
                }
            }

            /// <summary>
            /// Builds three fields, each ending in ';': device ID, primer ID and primer count.
            /// </summary>
            public string ToSaveString()
            {
                string s = XRID + ";";
                s += PrimerXRID + ";";
                s += XmlConvert.ToString(NPrimers) + ";";
                

                return s;
            }

            /// <summary>
            /// A three-field record splits into four parts because of the trailing ';', so fewer
            /// than four parts is rejected. The throw is caught below, so any parse failure returns
            /// false instead of propagating.
            /// </summary>
            public bool FromSaveString(string s)
            {
                try
                {
                    var t = s.Split(';');
                    if (t.Length < 4)
                    {
                        throw new Exception("Unable to parse ExplChoice - too few items");
                    }
                    XRID = t[0];
                    PrimerXRID = t[1];
                    NPrimers = XmlConvert.ToInt32(t[2]);
                }
                catch
                {
                    return false;
                }
                return true;
            }

            /// <summary>
            /// Does the same lookups as the constructor, but the name starts with the delay
            /// resource's Name rather than its PackName, and the primer part requires a positive
            /// count. Records that fail to parse or resolve are skipped.
            /// </summary>
            public static List<ISChoice> GetChoices(string s)
            {
                List<ISChoice> list = new List<ISChoice>();
                if (BlastContext.Context != null)
                {
                    var t = s.Split('|');
                    foreach (string u in t)
                    {
                        if (u.Trim() != "")
                        {
                            ISChoice c = new ISChoice();
                            if (c.FromSaveString(u))
                            {
                                string delayRID = "";
                                delayRID = ISResource.GetDelayRID(c.XRID);
                                ISResource r = (ISResource)BlastContext.Context.Resources.GetResource(delayRID);
                                string cordRID = ISResource.GetCordRID(c.XRID);
                                ISResource d = null;
                                if (cordRID != "")
                                {
                                    d = (ISResource)BlastContext.Context.Resources.GetResource(cordRID);
                                }
                                ExplResource r1 = null;
                                if (c.PrimerXRID != "")
                                    r1 = (ExplResource)BlastContext.Context.Resources.GetResource(c.PrimerXRID);
                                if (r != null && (cordRID == "" || d != null) 
                                    && (c.PrimerXRID == "" || r1 != null))
                                {
                                    if (r1 != null && c.NPrimers>0)
                                        c.Name = string.Format("{0} {1}ms {2} {3}x{4}", r.Name, r.Nom1, d == null ? "" : d.Name, r1 == null ? "" : c.NPrimers.ToString(), r1 == null ? "" : r1.Name);
                                    else
                                        c.Name = string.Format("{0} {1}ms {2}", r.Name, r.Nom1, d == null ? "" : d.Name);
                                 list.Add(c);
                                }
                            }
                        }
                    }
                }
                return list;
            }

            /// <summary>
            /// Same framing as the explosive list: any '|' becomes a space, and each record ends
            /// with '|'.
            /// </summary>
            public static string MakeChoicesStr(List<ISChoice> list)
            {
                string s = "";
                foreach (ISChoice d in list)
                {
                    s += d.ToSaveString().Replace('|', ' ')  + "|";
                }
                return s;
            }

            /// <summary>
            /// Supplies the text shown for this choice in lbxAddItems.
            /// </summary>
            public override string ToString()
            {
                return Name;
            }
        }

        /// <summary>
        /// Re-reads length and diameter from the hole's planned Loading, even while actual loading
        /// is displayed, and repaints. SetBlasthole must have been called first.
        /// </summary>
        public void InvalidateData()
        {
            _HoleLength = _Hole.Loading.Length;
            _Diameter = _Hole.Loading.Diameter;
            Invalidate();
        }

        /// <summary>
        /// Must be called before any editing. _Hole is set first because GetLoading reads it to
        /// pick the planned or actual loading.
        /// </summary>
        public void SetBlasthole(IBlastHoleData hole)
        {
            if (hole == null)
            {
                throw (new ArgumentNullException("hole"));
            }
            _Hole = hole;
            HoleLoading currLoading = GetLoading();
            _HoleID = hole.HoleID;
            _HoleLength = currLoading.Length;
            _Diameter = currLoading.Diameter;
            _HoleAngle = hole.Angle;
            _CollarRL = hole.CollarRL;
            _HasActual = hole.HasActualChargingData();
            // With zero length these values keep those of the previous hole, since they can't be
            // expressed as fractions.
            if (_HoleLength != 0)
            {
                _Water = hole.AmtWater / _HoleLength;
                _WetSides = hole.WetSides / _HoleLength;
                _Grade = hole.Grade / _HoleLength;
                _Intercepts = new double[hole.NumIntercepts];
                for (int i = 0; i < hole.NumIntercepts; i++)
                {
                    // GetIntercept is 1-based. For example, intercept 1 at 6 m in a 15 m hole is
                    // stored as 0.4.
                    _Intercepts[i] = hole.GetIntercept(i + 1) / _HoleLength;
                }
            }
            if (hole is IUndoDataObject)
            {
                _UndoHole = hole as IUndoDataObject;
            }
            labTemplate.Text = currLoading.TemplateName;
            // The hole is read-only while actual loading is shown, when it has actual charging
            // data, or once it is released.
            SetReadonly(_ShowActualLoading ||
                        _HasActual == true ||
                        _Hole.HoleState == HoleStateType.Released);
            // Drops any cached profile series so the data chart reloads them for this hole.
            ClearProfileData();
            Invalidate();
        }

        /// <summary>
        /// Returns null when no hole is set, and the actual loading may itself be null, so callers
        /// check the result.
        /// </summary>
        private HoleLoading GetLoading()
        {
            return _ShowActualLoading ? _Hole?.ActualLoading : _Hole?.Loading;
        }

        private void UpdateDeckHints()
        {
            HoleLoading currLoading = GetLoading();
            // Decks are described with their actual-value hints only when the chosen loading is an
            // Actual one.
            bool showActualHints = currLoading?.LoadingType == HoleLoadingType.Actual;
            _DeckHints = currLoading?.Decks.Select(d => d.ToStringX(showActualHints)).ToArray();
        }

        /// <summary>
        /// Renders the diagram at client size onto a white bitmap and puts it on the clipboard.
        /// Render also rebuilds the hotspot list, using the same geometry as the screen.
        /// </summary>
        public void CopyToClipboard()
        {
            Bitmap bmp = new Bitmap(ClientRectangle.Width, ClientRectangle.Height);
            using (Graphics g = Graphics.FromImage(bmp))
            {
                g.FillRectangle(Brushes.White, 0, 0, ClientRectangle.Width, ClientRectangle.Height);
                Render(g);
                Clipboard.SetImage(bmp);
            }
        }

        /// <summary>
        /// With null prefs, each option takes the default shown. ShowIS and ShowExpl also become
        /// true in that case, because a null position is not DontShow. Grade, inferred values,
        /// intercepts and RLs are always turned off here.
        /// </summary>
        public void SetOptions(LoadingChartPrefs prefs)
        {
            ShowDiameter = prefs?.ShowDiameter ?? true;
            ShowGrade = false;
            ShowHoleID = prefs?.ShowHoleId ?? true;
            ShowWater = prefs?.ShowWater ?? true;
            ShowInferredValues = false;
            ShowIS = prefs?.InitSys != LoadDiaShowPosition.DontShow;
            ShowExpl = prefs?.Explos != LoadDiaShowPosition.DontShow;
            ISDataPosition = prefs?.InitSys ?? LoadDiaShowPosition.ShowOnLeft;
            ExplDataPosition = prefs?.Explos ?? LoadDiaShowPosition.ShowOnRight;
            UngassedCollarPosition = prefs?.UngassedCollarPosition ?? LoadDiaShowPosition.ShowOnRight;
            InterceptPosition = LoadDiaShowPosition.DontShow;
            RLPosition = LoadDiaShowPosition.DontShow;
            Refresh();
        }

        /// <summary>
        /// Updates the template label from the current loading before the synchronous base repaint.
        /// With no loading, the label is left as it was.
        /// </summary>
        public override void Refresh()
        {
            HoleLoading currLoading = GetLoading();
            if (currLoading != null)
            {
                labTemplate.Text = currLoading.TemplateName;
            }
            base.Refresh();
        }

        private void ClearProfileData()
        {
            _BurdenSeries = null;
            _SpacingSeries = null;
            _AreaSeries = null;
            _BurdenXSeries = null;
            _BurdenSqSeries = null;
        }

        /// <summary>
        /// Creates five new series and fills them from the hole: burden, spacing, area and two
        /// under-burden series. Without a hole they stay empty. For non-metric units the Y values
        /// are scaled by the distance (or area) conversion factor so the chart axis matches the
        /// displayed units.
        /// </summary>
        private void GetProfileData()
        {
            _BurdenSeries = new XYSeries(XYSeries.XYSeriesType.Line, Color.Black, 2.5, 5);
            _SpacingSeries = new XYSeries(XYSeries.XYSeriesType.Line, Color.Black, 0, 0);
            _AreaSeries = new XYSeries(XYSeries.XYSeriesType.Line, Color.Black, 0, 0);
            _BurdenXSeries = new XYSeries(XYSeries.XYSeriesType.X, Color.Red, 0, 0);
            _BurdenSqSeries = new XYSeries(XYSeries.XYSeriesType.Square, Color.Coral, 0, 0);
            if (_Hole != null)
            {
                _Hole.GetProfileData(ProfileDataType.Burden, out _BurdenSeries.Points, out _BurdenSeries.MinLimit, out _BurdenSeries.MaxLimit);
                _Hole.GetProfileData(ProfileDataType.Spacing, out _SpacingSeries.Points, out _SpacingSeries.MinLimit, out _SpacingSeries.MaxLimit);
                _Hole.GetProfileData(ProfileDataType.Area, out _AreaSeries.Points, out _AreaSeries.MinLimit, out _AreaSeries.MaxLimit);
                _Hole.GetProfileData(ProfileDataType.PerpUnderBurden, out _BurdenXSeries.Points, out _BurdenXSeries.MinLimit, out _BurdenXSeries.MaxLimit);
                _Hole.GetProfileData(ProfileDataType.AbsUnderBurden, out _BurdenSqSeries.Points, out _BurdenSqSeries.MinLimit, out _BurdenSqSeries.MaxLimit);

                if (!UnitsMgr.IsMetric)
                {
                    _BurdenSeries.YScaleData(UnitsMgr.Convert(1.0, UnitType.Distance));
                    _BurdenXSeries.YScaleData(UnitsMgr.Convert(1.0, UnitType.Distance));
                    _BurdenSqSeries.YScaleData(UnitsMgr.Convert(1.0, UnitType.Distance));
                    _SpacingSeries.YScaleData(UnitsMgr.Convert(1.0, UnitType.Distance));
                    _AreaSeries.YScaleData(UnitsMgr.Convert(1.0, UnitType.DistanceSqrd));
                }
            }
        }

        private void ucLoadingEditor_Load(object sender, EventArgs e)
        {
            UpdateAddItems();
        }

        /// <summary>
        /// The list order is fixed: explosive choices, the explosive prompt string, initiation
        /// choices, then the initiation prompt string. The click handler tells prompts from choices
        /// by their type. btnData is shown or hidden to match ShowData.
        /// </summary>
        private void UpdateAddItems()
        {
            lbxAddItems.Items.Clear();
            foreach (ExplChoice c in _ExplChoices)
            {
                lbxAddItems.Items.Add(c);
            }
            lbxAddItems.Items.Add("< " + StrResources.stPickExplToAdd + " >");
            foreach (ISChoice c in _ISChoices)
            {
                lbxAddItems.Items.Add(c);
            }
            lbxAddItems.Items.Add("< " + StrResources.stPickInitToAdd + " >");

            btnData.Visible = _ShowData;
        }

        private void listBoxControl1_Click(object sender, EventArgs e)
        {
            object obj = null;
            // The popup closes first, so a cancelled dialog below leaves the mode unchanged.
            popupControlContainer1.HidePopup();
            if (lbxAddItems.SelectedItem is string)
            {
                // Pick Expl to Add, Pick Init to Add
                if (((string)lbxAddItems.SelectedItem).Contains(StrResources.stPickExplToAdd))
                {
                    if (frmPickExplDlg.Execute(this, out string xrid, out double length,
                                               out bool isPillow, out bool decoupled) == true)
                    {
                        ExplChoice x = new ExplChoice(xrid, length, isPillow, decoupled);
                        // The new pick goes to the front and the list is cut back to MAX_HISTORY
                        // from the end, so a sixth pick drops the oldest.
                        _ExplChoices.Insert(0, x);
                        while (_ExplChoices.Count > MAX_HISTORY)
                        {
                            _ExplChoices.RemoveAt(_ExplChoices.Count - 1);
                        }
                        UpdateAddItems();
                        obj = x;
                    }
                    else
                    {
                        return;
                    }
                }
                else
                {
                    if (frmPickInitPtDlg.Execute(this, out string xrid, out string primerXrid, out int nPrimers) == true)
                    {
                        ISChoice x = new ISChoice(xrid, primerXrid, nPrimers);
                        _ISChoices.Insert(0, x);
                        while (_ISChoices.Count > MAX_HISTORY)
                        {
                            _ISChoices.RemoveAt(_ISChoices.Count - 1);
                        }
                        UpdateAddItems();
                        obj = x;
                    }
                    else
                    {
                        return;
                    }
                }
            }
            else
            {
                obj = lbxAddItems.SelectedItem;
            }
            // Arms an insert mode. The next MouseDown inside the outline performs the insert at
            // that row. Any object that isn't an ExplChoice, including a null selection, arms
            // InsertPt, and InsertPt returns early when _SelectedIS is null.
            if (obj is ExplChoice)
            {
                _MoveTimer.Stop();
                Cursor = Cursors.Default;
                _MouseState = HotspotMouseStates.InsertDeck;
                _SelectedExpl = (ExplChoice)obj;
            }
            else
            {
                _MoveTimer.Stop();
                Cursor = Cursors.Default;
                _MouseState = HotspotMouseStates.InsertPt;
                _SelectedIS = (ISChoice)obj;
            }
        }

        private void ucLoadingEditor_Paint(object sender, PaintEventArgs e)
        {
            Render(e.Graphics);
        }

        private void ucLoadingEditor_MouseDown(object sender, MouseEventArgs e)
        {
            // Any open info box closes on every press.
            HideInfo();
            switch (_MouseState)
            {
                case HotspotMouseStates.Default:
                    // A middle press starts panning from this point. MouseMove applies the pan
                    // until the button is released.
                    if (e.Button == MouseButtons.Middle)
                    {
                        _StartCoords = e.Location;
                        Cursor = Cursors.Hand;
                        _MouseState = HotspotMouseStates.Pan;
                    }
                    else if (e.Button == MouseButtons.Left)
                    {
                        // Takes the first hit in rank order. _ActiveHotSpot may already hold the
                        // hotspot found by the last Default mouse move.
                        foreach (BaseHotspot h in _Hotspots)
                        {
                            if (h.HitTest(e.Location))
                            {
                                _MouseState = HotspotMouseStates.OnHotspot;
                                _ActiveHotSpot = h;
                                _StartCoords = e.Location;
                                break;
                            }
                        }
                        // On a double-click that isn't read-only, opens the edit dialog for the
                        // hotspot under the pointer and returns to Default.
                        if (e.Clicks > 1 && !_Readonly && _ActiveHotSpot != null)
                        {
                            EditTarget(_ActiveHotSpot.Target);
                            Cursor = Cursors.Default;
                            _MouseState = HotspotMouseStates.Default;
                        }
                    }
                    break;

                case HotspotMouseStates.OnHotspot:
                    if (e.Button == MouseButtons.Left && e.Clicks > 1 && !_Readonly)
                    {
                        EditTarget(_ActiveHotSpot.Target);
                        Cursor = Cursors.Default;
                        _MouseState = HotspotMouseStates.Default;
                    }
                    break;

                case HotspotMouseStates.DragVert:
                case HotspotMouseStates.DragHoriz:
                    Cursor = Cursors.Default;
                    break;

                // Converts the click row to a hole fraction in the same way as YFromScreen. For
                // example, with Top 100, Height 400, _Scale 2, _PanPos 0.25 and y 300, the
                // fraction is 200/400/2 + 0.25 = 0.5. The mode is used once, whether or not the
                // click lands inside the outline.
                case HotspotMouseStates.InsertPt:
                    if (_HoleOutline.Contains(e.Location) && _HoleOutline.Height != 0)
                    {
                        InsertPt(((e.Y - _HoleOutline.Top) / _Scale / _HoleOutline.Height) + _PanPos);
                    }
                    Cursor = Cursors.Default;
                    _MouseState = HotspotMouseStates.Default;
                    break;

                case HotspotMouseStates.InsertDeck:
                    // Deck inserts also accept the strip below the outline. Rows there give
                    // fractions past the outline's bottom row, and InsertDeck appends a fraction
                    // above 1 as a new last deck.
                    if (_HoleOutline.Contains(e.Location) || _HoleExtension.Contains(e.Location))
                    {
                        if (_HoleOutline.Height != 0)
                        {
                            InsertDeck(((e.Y - _HoleOutline.Top) / _Scale / _HoleOutline.Height) + _PanPos);
                        }

                    }
                    Cursor = Cursors.Default;
                    _MouseState = HotspotMouseStates.Default;
                    break;

                case HotspotMouseStates.Delete:
                    // Deletes the hotspot found by the last mouse move in Delete mode, choosing
                    // the delete method by the target's type. The mode is used once.
                    if (_HoleOutline.Contains(e.Location) && _HoleOutline.Height != 0
                        && _ActiveHotSpot != null)
                    {
                        if (_ActiveHotSpot.Target is InitiationPoint)
                        {
                            DeletePoint(_ActiveHotSpot.Target as InitiationPoint);
                        }
                        else if (_ActiveHotSpot.Target is HoleLoadingDeck)
                        {
                            DeleteDeck(_ActiveHotSpot.Target as HoleLoadingDeck);
                        }
                    }
                    _MouseState = HotspotMouseStates.Default;
                    Cursor = Cursors.Default;
                    break;
            }
        }

        private void ucLoadingEditor_MouseMove(object sender, MouseEventArgs e)
        {
            // Keeps button focus in line with the current mode before each move is handled.
            UpdateButtons();
            switch (_MouseState)
            {
                case HotspotMouseStates.Default:
                    // Rescans the hotspots on every move, shows the hovered hotspot's cursor, and
                    // restarts the move timer. The info box therefore appears only after the
                    // pointer pauses.
                    _ActiveHotSpot = null;
                    foreach (BaseHotspot h in _Hotspots)
                    {
                        if (h.HitTest(e.Location))
                        {
                            Cursor = h.MoveCursor(this);
                            _ActiveHotSpot = h;
                            break;
                        }
                    }
                    if (_ActiveHotSpot == null)
                    {
                        Cursor = Cursors.Default;
                    }
                    _MouseState = HotspotMouseStates.Default;
                    _MoveTimer.Stop();
                    _MoveTimer.Start();
                    break;

                case HotspotMouseStates.OnHotspot:
                    // A drag starts only for hotspots with a movement direction, after the pointer
                    // has travelled more than DRAG_TOL and when not read-only. Otherwise the state
                    // stays OnHotspot.
                    if (_ActiveHotSpot.Direction != HotSpotMovementDir.None
                        && (Math.Abs(e.X - _StartCoords.X) + Math.Abs(e.Y - _StartCoords.Y) > DRAG_TOL)
                        && !_Readonly) //Kicks off editing for draggable items
                    {
                        if (_ActiveHotSpot.Direction == HotSpotMovementDir.Vertical)
                        {
                            _MouseState = HotspotMouseStates.DragVert;
                        }
                        else
                        {
                            _MouseState = HotspotMouseStates.DragHoriz;
                        }
                    }
                    else
                    {
                        Cursor = _ActiveHotSpot.MoveCursor(this);
                        _MouseState = HotspotMouseStates.OnHotspot;
                    }
                    break;

                case HotspotMouseStates.Pan:
                    if (e.Button == MouseButtons.Middle)
                    {
                        // Example: dragging 40 px down with Height 400 and _Scale 2 lowers _PanPos
                        // by 0.05, so the drawing follows the pointer. The result is then clamped
                        // to the pan range.
                        int d = e.Y - _StartCoords.Y;
                        _PanPos += -d / (double)_HoleOutline.Height / _Scale; //negative d as we're panning, not moving an obj.
                        if (_PanPos < -MIN_PAN)
                        {
                            _PanPos = -MIN_PAN;
                        }
                        if (_PanPos > 1 - MIN_PAN / _Scale)
                        {
                            _PanPos = 1 - MIN_PAN / _Scale;
                        }
                        _StartCoords = e.Location;
                        // Refresh repaints synchronously, so the hole tracks the pointer during
                        // the pan.
                        Refresh();
                        Cursor = Cursors.Hand;
                    }
                    else
                    {
                        Cursor = Cursors.Default;
                        _MouseState = HotspotMouseStates.Default;
                    }
                    break;

                case HotspotMouseStates.DragVert:
                    // While the pointer stays within the hotspot's vertical Limits, its row
                    // becomes the preview position. Outside them the cursor shows No and no
                    // preview is drawn.
                    if (_ActiveHotSpot.Limits.Top > e.Location.Y
                        || _ActiveHotSpot.Limits.Bottom < e.Location.Y)
                    {
                        Cursor = Cursors.No;
                        _MouseLoc = new Point(-1, 0);
                    }
                    else
                    {
                        Cursor = _ActiveHotSpot.MoveCursor(this);
                        _MouseLoc = e.Location;
                    }
                    Invalidate();
                    break;

                case HotspotMouseStates.InsertPt:
                    // The guide line is drawn only while the pointer is inside the outline.
                    if (!_HoleOutline.Contains(e.Location))
                    {
                        Cursor = Cursors.No;
                        _MouseLoc = new Point(-1, 0);
                    }
                    else
                    {
                        Cursor = _InsertPtCur;
                        _MouseLoc = e.Location;
                    }
                    Invalidate();
                    break;

                case HotspotMouseStates.InsertDeck:
                    // The extension strip counts only when the end of the hole is nearly in view,
                    // that is (1 - _PanPos) * _Scale < 1 + 0.1 * _Scale. At _Scale 1 this needs
                    // _PanPos above -0.1.
                    if (!_HoleOutline.Contains(e.Location) &&
                            !(_HoleExtension.Contains(e.Location) && _PanPos > (1 - 1 / _Scale - 0.1)))
                    {
                        Cursor = Cursors.No;
                        _MouseLoc = new Point(-1, 0);
                    }
                    else
                    {
                        Cursor = _InsertDeckCur;
                        _MouseLoc = e.Location;
                    }
                    Invalidate();
                    break;

                case HotspotMouseStates.Delete:
                    // Leaving the outline clears the target, and the scan below can set it again.
                    // The delete cursor differs for initiation points and decks.
                    if (!_HoleOutline.Contains(e.Location))
                    {
                        _ActiveHotSpot = null;
                    }
                    foreach (BaseHotspot h in _Hotspots)
                    {
                        if (h.HitTest(e.Location))
                        {
                            if (h.Target is InitiationPoint)
                            {
                                Cursor.Current = _DeletePtCur;
                            }
                            else
                            {
                                Cursor.Current = _DeleteDeckCur;
                            }
                            _ActiveHotSpot = h;
                            return;
                        }
                    }
                    // Rows above the toolbar's bottom edge keep the default cursor so the buttons
                    // stay usable. Other rows without a hotspot show No.
                    if (e.Location.Y < btnAdd.Bottom + 2)
                    {
                        Cursor.Current = Cursors.Default;
                    }
                    else
                    {
                        Cursor.Current = Cursors.No;
                    }
                    break;
                case HotspotMouseStates.DragHoriz:
                    break;
            }
        }

        private void ucLoadingEditor_MouseUp(object sender, MouseEventArgs e)
        {
            switch (_MouseState)
            {
                case HotspotMouseStates.DragVert:
                    // A drop is applied only within the outline's rows and when not read-only. The
                    // hole fraction is computed as in MouseDown.
                    if (_HoleOutline.Top <= e.Location.Y
                        && _HoleOutline.Bottom >= e.Location.Y && !_Readonly)
                    {
                        MoveTarget(_ActiveHotSpot.Target,
                                ((e.Y - _HoleOutline.Top) / _Scale / _HoleOutline.Height) + _PanPos);
                    }
                    Invalidate();
                    break;

                case HotspotMouseStates.DragHoriz:
                    break;
            }
            // Every release ends the current mode and hides the guide line.
            Cursor = Cursors.Default;
            _MouseState = HotspotMouseStates.Default;
            _MouseLoc = new Point(-1, 0);
        }

        protected override void OnMouseWheel(MouseEventArgs e)
        {
            // Zooms only when no button is pressed and no other mode is active. For example,
            // _Scale goes 1.0, 1.1, 1.21, and from 4.7 one step gives 5.17, which is clamped to 5.
            if (e.Button == MouseButtons.None && _MouseState == HotspotMouseStates.Default)
            {
                if (e.Delta > 0)
                {
                    if (_Scale < MAX_ZOOM)
                    {
                        _Scale *= 1.1; //Zoom in
                    }
                    if (_Scale > MAX_ZOOM)
                    {
                        _Scale = MAX_ZOOM;
                    }
                }
                else
                {
                    if (_Scale > MIN_ZOOM)
                    {
                        _Scale *= 0.9; //Zoom out
                    }
                    if (_Scale < MIN_ZOOM)
                    {
                        _Scale = MIN_ZOOM;
                    }
                }

                // The pan is clamped again because its upper bound depends on _Scale.
                if (_PanPos < -MIN_PAN)
                {
                    _PanPos = -MIN_PAN;
                }
                if (_PanPos > 1 - (MIN_PAN / _Scale))
                {
                    _PanPos = 1 - (MIN_PAN / _Scale);
                }

                Refresh();
            }
        }

        private void ucLoadingEditor_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (char.GetNumericValue(e.KeyChar) == 27)
            {
                Cursor = Cursors.Default;
                _MouseState = HotspotMouseStates.Default;
                _MouseLoc = new Point(-1, 0);
            }
        }

        private void ucLoadingEditor_MouseLeave(object sender, EventArgs e)
        {
            // Leaving the control stops any pending info box.
            _MoveTimer.Stop();
        }

        private void ucLoadingEditor_Leave(object sender, EventArgs e)
        {
            // Losing focus cancels any armed insert or delete mode.
            _MoveTimer.Stop();
            Cursor = Cursors.Default;
            _MouseState = HotspotMouseStates.Default;
            _MouseLoc = new Point(-1, 0);
        }

        private void ucLoadingEditor_Resize(object sender, EventArgs e)
        {
            // The outline depends on the client size, so it is recomputed before the repaint.
            SetupCoords();
            Invalidate();
        }

        private void btnDelete_Click(object sender, EventArgs e)
        {
            // Arms Delete mode. MouseMove then picks the target and the next press deletes it.
            _MoveTimer.Stop();
            Cursor = Cursors.Default;
            _MouseState = HotspotMouseStates.Delete;
            _MouseLoc = new Point(-1, 0);
            Invalidate();
        }

        private void btnEmpty_Click(object sender, EventArgs e)
        {
            // The hole is emptied only on Yes. Either way, the mode resets and focus returns to
            // the select button.
            if (MessageBoxEnh.Show(StrResources.stConfrimEmpty, StrResources.stLoadingEdit,
                                        MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
            {
                Empty();
            }
            _MoveTimer.Stop();
            Cursor = Cursors.Default;
            _MouseState = HotspotMouseStates.Default;
            _MouseLoc = new Point(-1, 0);
            btnSelect.Focus();
            Invalidate();
        }

        private void btnData_Click(object sender, EventArgs e)
        {
            // Advances one step in the chart cycle. The chart is drawn by DrawData on the next
            // paint.
            switch (_DataMode)
            {
                case DataDisplayMode.None:
                    _DataMode = DataDisplayMode.Burden;
                    break;

                case DataDisplayMode.Burden:
                    _DataMode = DataDisplayMode.Spacing;
                    break;

                case DataDisplayMode.Spacing:
                    _DataMode = DataDisplayMode.Area;
                    break;

                case DataDisplayMode.Area:
                    _DataMode = DataDisplayMode.None;
                    break;
            };

            btnSelect.Focus();
            Invalidate();
        }

        private void btnSelect_Click(object sender, EventArgs e)
        {
            // Cancels any armed mode and hides the guide line.
            _MoveTimer.Stop();
            Cursor = Cursors.Default;
            _MouseState = HotspotMouseStates.Default;
            _MouseLoc = new Point(-1, 0);
            Invalidate();
        }

        private void btnZoomIn_Click(object sender, EventArgs e)
        {
            // Same zoom step and clamps as the wheel, but this uses Invalidate, which repaints
            // asynchronously.
            if (_Scale < MAX_ZOOM)
            {
                _Scale *= 1.1; //Zoom in
            }
            if (_Scale > MAX_ZOOM)
            {
                _Scale = MAX_ZOOM;
            }
            if (_PanPos < -MIN_PAN)
            {
                _PanPos = -MIN_PAN;
            }
            if (_PanPos > 1 - (MIN_PAN / _Scale))
            {
                _PanPos = 1 - (MIN_PAN / _Scale);
            }
            Invalidate();
        }

        private void btnZoomOut_Click(object sender, EventArgs e)
        {
            if (_Scale > MIN_ZOOM)
            {
                _Scale *= 0.9; //Zoom out
            }
            if (_Scale < MIN_ZOOM)
            {
                _Scale = MIN_ZOOM;
            }
            if (_PanPos < -MIN_PAN)
            {
                _PanPos = -MIN_PAN;
            }
            if (_PanPos > 1 - (MIN_PAN / _Scale))
            {
                _PanPos = 1 - (MIN_PAN / _Scale);
            }
            Invalidate();
        }

        private void btnZoomAll_Click(object sender, EventArgs e)
        {
            // Resets to the whole hole: collar at the top, one hole length per outline height.
            _PanPos = 0;
            _Scale = 1;
            Invalidate();
        }

        private void btnUp_Click(object sender, EventArgs e)
        {
            // Shifts the view a tenth of the visible span toward deeper positions. At _Scale 2
            // that adds 0.05 to _PanPos before clamping.
            _PanPos += 0.1 / _Scale;
            if (_PanPos < -MIN_PAN)
            {
                _PanPos = -MIN_PAN;
            }
            if (_PanPos > 1 - MIN_PAN / _Scale)
            {
                _PanPos = 1 - MIN_PAN / _Scale;
            }

            Invalidate();
        }

        private void btnDown_Click(object sender, EventArgs e)
        {
            // Shifts the view a tenth of the visible span back toward the collar, with the same
            // clamps.
            _PanPos -= 0.1 / _Scale;
            if (_PanPos < -MIN_PAN)
            {
                _PanPos = -MIN_PAN;
            }
            if (_PanPos > 1 - MIN_PAN / _Scale)
            {
                _PanPos = 1 - MIN_PAN / _Scale;
            }

            Invalidate();
        }

        private void btnSettings_Click(object sender, EventArgs e)
        {
            // Opens the loading chart options page and then posts a preferences-updated
            // notification.
            AppSettingsMgr.EditData(LoadingChartPrefs.OPTION_PAGE_SETTINGS);
            NotificationMgr.PostNotification(new NotifyPreferencesUpdated());
        }

        private void chkActual_CheckedChanged(object sender, EventArgs e)
        {
            SetShowActualLoading(chkActual.Checked);
        }

        public bool DisplayingActual
        {
            // Setting this goes through the same path as the check box, so length, diameter, label
            // and read-only state follow the chosen loading.
            get { return _ShowActualLoading; }
            set { SetShowActualLoading(value); }
        }

        private void SetReadonly(bool value)
        {
            // Only the buttons are changed here. Render and the mouse handlers read _Readonly
            // directly.
            _Readonly = value;
            btnAdd.Enabled = !_Readonly;
            btnDelete.Enabled = !_Readonly;
            btnEmpty.Enabled = !_Readonly;
        }

        private void SetShowActualLoading(bool value)
        {
            // The flag changes even when the chosen loading is null. In that case nothing else is
            // updated and no repaint is requested.
            _ShowActualLoading = value;
            HoleLoading currLoading = GetLoading();
            if (currLoading != null)
            {
                _HoleLength = currLoading.Length;
                _Diameter = currLoading.Diameter;

                labTemplate.Text = currLoading.TemplateName;
                SetReadonly(_ShowActualLoading || 
                    _HasActual == true ||
                            _Hole.HoleState == HoleStateType.Released);
                Invalidate();
            }
        }

        private void SetupCoords()
        {
            // Example: a 400×600 client with a 30 px button gives halfWay 200 and an outline of
            // (185, 75, 30, 480), with the extension at (185, 555, 30, 30). The centre never falls
            // below 175 px, which leaves room for the left-hand labels.
            int halfWay = ClientSize.Width / 2;
            if (halfWay < 175)
            {
                halfWay = 175;
            }
            _HoleOutline = new Rectangle(halfWay - 15, btnAdd.Size.Height + TOP_MARGIN,
                                        HOLE_WIDTH, ClientSize.Height - 2 * TOP_MARGIN - btnAdd.Size.Height);
            _HoleExtension = new Rectangle(_HoleOutline.Left, _HoleOutline.Bottom, HOLE_WIDTH, HOLE_EXTENSION);
        }

        private void UpdateButtons()
        {
            // Focus moves to the select button in Default mode, away from the delete button
            // outside Delete mode, and to the add button in the insert modes, so the focused
            // button matches the mode. This runs on every mouse move.
            if ((_MouseState != HotspotMouseStates.Delete && btnDelete.Focused)
                    || (_MouseState == HotspotMouseStates.Default && !btnSelect.Focused))
            {
                btnSelect.Focus();
            }
            if (_MouseState == HotspotMouseStates.InsertPt || _MouseState == HotspotMouseStates.InsertDeck)
            {
                if (!btnAdd.Focused)
                {
                    btnAdd.Focus();
                }
            }
        }

        #region InfoBox

        private void ShowInfo(Point position)
        {
            // A new box is created only when none is open or the hovered hotspot has changed.
            // Otherwise the hide countdown is restarted and the open box stays.
            if (_ActiveHotSpot != null && _ActiveHotSpot.HasInfo())
            {
                if (_InfoBox == null || _ActiveHotSpot != _InfoHotSpot)
                {
                    HideInfo();
                    _InfoBox = new frmInfoBox();
                    _ActiveHotSpot.AddInformation(_InfoBox.Lines);
                    _InfoHotSpot = _ActiveHotSpot;
                    _InfoBox.SetLocation(this, position);
                    _InfoBox.Show(this);
                    // Focus is taken back from the new box so the editor keeps receiving keyboard
                    // and wheel input.
                    Focus();
                    // The hide timer is synchronised to the box so its Elapsed event runs on the
                    // box's UI thread.
                    _InfoHideTimer.SynchronizingObject = _InfoBox;
                    _InfoHideTimer.Start();
                }
                else
                {
                    _InfoHideTimer.Start();
                }
            }
        }

        private void HideInfo()
        {
            // Stops the countdown before closing so a late tick doesn't close a later box. The
            // field is cleared so ShowInfo will create a fresh box.
            if (_InfoBox != null)
            {
                _InfoHideTimer.Stop();
                _InfoBox.Hide();
                _InfoBox.Close();
                _InfoBox = null;
            }
        }

        private void OnInfoTimer(object source, System.Timers.ElapsedEventArgs e)
        {
            HideInfo();
        }

        #endregion

        private void OnMoveTimer(object source, System.Timers.ElapsedEventArgs e)
        {
            // Returns without showing anything when no synchronising object is set. Otherwise it
            // runs on the UI thread and shows the hovered hotspot's info at the screen cursor
            // position.
            if (_MoveTimer.SynchronizingObject == null)
            {
                return;
            }
            if (_ActiveHotSpot != null)
            {
                ShowInfo(Cursor.Position);
            }
        }

        private int YLength(double v) //Returns a scaled length
        {
            // Example: a span of 0.25 at _Scale 2 on a 400 px outline is 200 px.
            return Convert.ToInt32(v * _Scale * Convert.ToDouble(_HoleOutline.Height));
        }

        private bool YVisible(double v) //Determines whether a position (0-1) should be visibile on the current screen.
        {
            // True when the fraction lies within the outline, with 0.001 of slack at each end for
            // rounding.
            return (YFract(v) >= -0.001 && YFract(v) <= 1.001);
        }
        private bool YVisibleDepth(double v) //Determines whether a position (0-1) should be visibile on the current screen.
        {
            // False for a zero-length hole, which also avoids dividing by zero.
            return ((_HoleLength != 0) && YVisible(v / _HoleLength));
        }
        private double YFract(double v) //Returns the y value on the current screen (use for visibility and conversion to x)
        {
            // Gives 0 at the outline top and 1 at its bottom. For example, v 0.5 with _PanPos 0.25
            // and _Scale 2 gives 0.5, the middle.
            return ((v - _PanPos) * _Scale);
        }

        private bool YVisible(double v1, double v2) //Determines whether a position (0-1) should be visibile on the current screen.
        {
            // True when the two fractions, given in either order, overlap the visible band at all.
            // Even a partly visible deck is then drawn.
            if (v1 < v2)
            {
                return (YFract(v1) < 1.001 && YFract(v2) >= -0.001);
            }
            else
            {
                return (YFract(v2) < 1.001 && YFract(v1) >= -0.001);
            }
        }
        private bool YVisibleDepth(double v1, double v2) //Determines whether a position (0-1) should be visibile on the current screen.
        {
            return ((_HoleLength != 0) && YVisible(v1 / _HoleLength, v2 / _HoleLength));
        }

        private double YFromScreen(int y) //Converts a screen y point to a position along the hole.
        {
            // Inverse of YPos for rows inside the outline. With Top 100, Height 400, _Scale 2 and
            // _PanPos 0.25, row 300 maps back to 0.5.
            return (Convert.ToDouble(y - _HoleOutline.Top) / Convert.ToDouble(_HoleOutline.Height) / _Scale) + _PanPos;
        }

        private double DepthOfY(double y)
        {
            return y * _HoleLength;
        }

        private int YPos(double v) //Converts a position (0-1) to a position on the current screen.
        {
            // Rows are clamped to the outline. For example, with Top 100, Height 400, _Scale 2 and
            // _PanPos 0.25, v 0.9 would be 620 but returns Bottom 500, so off-screen parts are
            // drawn flat against the edge.
            int i = Convert.ToInt32(YLength(v - _PanPos) + Convert.ToDouble(_HoleOutline.Top));
            if (i < _HoleOutline.Top)
            {
                i = _HoleOutline.Top;
            }
            if (i > _HoleOutline.Bottom)
            {
                i = _HoleOutline.Bottom;
            }
            return i;
        }

        private int YPosDepth(double d)
        {
            if (_HoleLength != 0)
            {
                // A zero-length hole gives row 0, which is the client top rather than the outline
                // top.
                return YPos(d / _HoleLength);
            }
            return 0;
        }

        private bool AllowSubMsTiming()
        {
            // Sub-millisecond EBS timing is used only when design data exists and allows it. This
            // chooses the number format for EBS program times.
            return BlastContext.Context.SPDesignData != null && BlastContext.Context.SPDesignData.AllowSubMSTiming;
        }
        private string EbsTimeFormat()
        {
            return AllowSubMsTiming() ? UIEditControlsMgr.UINumberFormat("EBSDELAY_TIME_SUBMILLISECOND") : UIEditControlsMgr.UINumberFormat("EBSDELAY_TIME");
        }

        /// <summary>
        /// Draws the profile chart for _DataMode in rect, which has the same height as the hole
        /// outline. Data values run across a ticked horizontal axis, and depth runs down using the
        /// same pan and zoom as the hole, so chart rows line up with hole rows. The dotted red
        /// guide line is repeated across the chart.
        /// </summary>
        private void DrawData(Graphics g, Rectangle rect)
        {
            double lowLimit;
            double highLimit;
            double step;
            double scale;
            int scaleSteps;
            int drawStep;
            List<XYPoint> fullSeries = new List<XYPoint>();
            string title = "";

            // Series are loaded lazily on first use and reused until SetBlasthole clears them.
            if (_BurdenSeries == null)
            {
                GetProfileData();
            }

            switch (_DataMode)
            {
                case DataDisplayMode.Burden:
                    foreach (XYPoint p in _BurdenSeries.Points)
                    {
                        fullSeries.Add(p);
                    }
                    // The limits are added as extra values so the axis also covers the allowed
                    // band. When both limits are equal, no band is added.
                    if (_BurdenSeries.MaxLimit != _BurdenSeries.MinLimit)
                    {
                        fullSeries.Add(new XYPoint(0, _BurdenSeries.MinLimit));
                        fullSeries.Add(new XYPoint(0, _BurdenSeries.MaxLimit));
                    }
                    foreach (XYPoint p in _BurdenXSeries.Points)
                    {
                        fullSeries.Add(p);
                    }
                    foreach (XYPoint p in _BurdenSqSeries.Points)
                    {
                        fullSeries.Add(p); ;
                    }
                    title = StrResources.stBurden;
                    break;

                case DataDisplayMode.Spacing:
                    foreach (XYPoint p in _SpacingSeries.Points)
                    {
                        fullSeries.Add(p);
                    }
                    if (_SpacingSeries.MaxLimit != _SpacingSeries.MinLimit)
                    {
                        fullSeries.Add(new XYPoint(0, _SpacingSeries.MinLimit));
                        fullSeries.Add(new XYPoint(0, _SpacingSeries.MaxLimit));
                    }
                    title = StrResources.stSpacing;
                    break;

                case DataDisplayMode.Area:
                    foreach (XYPoint p in _AreaSeries.Points)
                    {
                        fullSeries.Add(p);
                    }
                    if (_AreaSeries.MaxLimit != _AreaSeries.MinLimit)
                    {
                        fullSeries.Add(new XYPoint(0, _AreaSeries.MinLimit));
                        fullSeries.Add(new XYPoint(0, _AreaSeries.MaxLimit));
                    }
                    title = StrResources.stArea;
                    break;
            }

            g.DrawRectangle(Pens.Black, rect); //outline
            SizeF titleSize = g.MeasureString(title, Font);
            // The title is centred half a line below the chart frame.
            g.DrawString(title, Font, Brushes.Black, (rect.Right + rect.Left - titleSize.Width) / 2,
                                                        rect.Bottom + titleSize.Height / 2);

            scale = 0;
            if (fullSeries.Count > 0)
            {
                // Scans every value for the axis range. The large starting bounds are replaced by
                // the first point.
                lowLimit = 1e30;
                highLimit = -1e30;
                foreach (XYPoint p in fullSeries)
                {
                    if (p.Y > highLimit)
                    {
                        highLimit = p.Y;
                    }
                    if (p.Y < lowLimit)
                    {
                        lowLimit = p.Y;
                    }
                }
                // Rounds the range to about five steps and returns the rounded low end, step size,
                // step count and draw step.
                Utilities.ScaleData(lowLimit, highLimit, 5, out lowLimit, out step, out scaleSteps, out drawStep);

                // Pixels per data unit. For example, a 200 px width over 5 steps of 1.0 gives 40
                // px per unit.
                scale = (Convert.ToDouble(rect.Width) / Convert.ToDouble(scaleSteps) / step); //Horizontal scale - in pixels

                // Draws one tick and label per step, including both ends, so 5 steps give 6 ticks.
                for (int i = 0; i < scaleSteps + 1; i++)
                {
                    drawStep = Convert.ToInt32(scale * i * step) + rect.Left;

                    g.DrawLine(Pens.Black, drawStep, rect.Top, drawStep, rect.Top + 5);
                    string strData = string.Format("{0:F1}", lowLimit + (i * step));
                    titleSize = g.MeasureString(strData, Font);
                    g.DrawString(strData, Font, Brushes.Black, drawStep - titleSize.Width / 2, rect.Top - titleSize.Height);
                }

                switch (_DataMode)
                {
                    case DataDisplayMode.Burden:
                        //Draw it
                        _BurdenSeries.Draw(g, rect, _PanPos * _HoleLength, Convert.ToDouble(rect.Height) / _HoleLength * _Scale, lowLimit, scale);
                        _BurdenXSeries.Draw(g, rect, _PanPos * _HoleLength, Convert.ToDouble(rect.Height) / _HoleLength * _Scale, lowLimit, scale);
                        _BurdenSqSeries.Draw(g, rect, _PanPos * _HoleLength, Convert.ToDouble(rect.Height) / _HoleLength * _Scale, lowLimit, scale);
                        break;

                    case DataDisplayMode.Spacing:
                        //Draw it
                        _SpacingSeries.Draw(g, rect, _PanPos * _HoleLength, Convert.ToDouble(rect.Height) / _HoleLength * _Scale, lowLimit, scale);
                        break;

                    case DataDisplayMode.Area:
                        //Draw it
                        _AreaSeries.Draw(g, rect, _PanPos * _HoleLength, Convert.ToDouble(rect.Height) / _HoleLength * _Scale, lowLimit, scale);
                        break;
                }
            }

            // The red guide line follows the pointer while inserting or dragging.
            if (_MouseLoc.X > -1)
            {
                using (Pen selPen = new Pen(Color.Red))
                {
                    selPen.DashStyle = DashStyle.Dot;
                    g.DrawLine(selPen, rect.Left, _MouseLoc.Y, rect.Right, _MouseLoc.Y);
                }
            }
        }

        /// <summary>
        /// Paints the whole diagram and rebuilds the hotspot list as it goes, adding stretchers
        /// between decks, one hotspot per deck, intercept tie markers and initiation points. The
        /// list is finally sorted by rank. Painting order is outline, diameter and ID, intercept
        /// tape, water, RLs, decks with their labels, initiation points, grade, data chart, then
        /// the drag or insert previews. With no loading or a zero length, only the collar, texts,
        /// tape and chart are drawn.
        /// </summary>
        private void Render(Graphics g)
        {
            int x;
            int y;
            int x1;
            int y1;
            bool showRLs;
            SizeF size;
            int textHeight;
            int textTop;

            // One text line's height is measured once. Labels are shifted up by half of it so they
            // centre on their row.
            size = g.MeasureString("X", Font);
            textHeight = Convert.ToInt32(size.Height);
            textTop = textHeight / 2;
            showRLs = RLPosition != LoadDiaShowPosition.DontShow;
            // RL labels need a position other than DontShow and a collar RL below 1e20.
            showRLs = showRLs && _CollarRL < 1e20;
            UpdateDeckHints();

            // Hotspots are rebuilt from scratch on every paint, so hit-testing always matches what
            // is on screen.
            _Hotspots.Clear();
            using (HatchBrush hatch = new HatchBrush(HatchStyle.ForwardDiagonal, Color.Firebrick, Color.Transparent))
            using (Pen dashPen = new Pen(Color.Black))
            using (Pen dotPen = new Pen(Color.Black))
            using (Pen dotPenUp = new Pen(Color.Red))
            using (Pen sidePen = new Pen(Color.Black, 2))
            using (Pen downlinePen = new Pen(Color.Red, 2))
            using (Pen wetPen = new Pen(Color.LightSteelBlue, 3))
            {
                HoleLoading currLoading = GetLoading();
                // A null loading or zero length disables the outline sides, water, decks,
                // initiation points and grade line.
                bool interceptsNotAvail = (currLoading?.Length ?? 0) == 0;
                Brush waterBrush = Brushes.LightSteelBlue;
                dashPen.DashStyle = DashStyle.Dash;
                dotPen.DashStyle = DashStyle.Dot;
                dotPenUp.DashStyle = DashStyle.Dot;

                //draw outline
                if (!interceptsNotAvail)
                {
                    // The sides run between the clamped rows of the collar and the hole end.
                    g.DrawLine(sidePen, _HoleOutline.Left, YPos(0), _HoleOutline.Left, YPos(1));
                    g.DrawLine(sidePen, _HoleOutline.Right, YPos(0), _HoleOutline.Right, YPos(1));
                    // The bottom line is drawn only when the end of the hole falls within the
                    // outline.
                    if (_PanPos > 0.999 - 1 / _Scale)
                    {
                        g.DrawLine(sidePen, _HoleOutline.Left, YPos(1), _HoleOutline.Right, YPos(1));
                    }
                }
                // The collar line, with short ticks on each side, is drawn only when the collar is
                // at or near the top of the view.
                if (_PanPos < 0.01)
                {
                    g.DrawLine(sidePen, _HoleOutline.Left - TAPE_WIDTH, YPos(0), _HoleOutline.Left, YPos(0));
                    g.DrawLine(sidePen, _HoleOutline.Right, YPos(0), _HoleOutline.Right + TAPE_WIDTH, YPos(0));
                    g.DrawLine(Pens.Black, _HoleOutline.Left, YPos(0), _HoleOutline.Right, YPos(0));
                }

                //draw diameter
                if (ShowDiameter || ShowHoleID)
                {
                    string diameter = "ø" + UnitsMgr.DisplayStrWithUnits(_Diameter,
                                                                            UnitType.Diameter, UIEditControlsMgr.UINumberFormat("DIAMETER"));
                    SizeF diamSize = g.MeasureString(diameter, Font);
                    if (ShowDiameter)
                    {
                        // The diameter sits below the hole end, or below the collar when there is
                        // no length to draw. Its x is centred on the hole's middle (Left + 15).
                        y = interceptsNotAvail ? (YPos(0) + Convert.ToInt32(diamSize.Height / 2)) :
                                           (YPos(1) + Convert.ToInt32(diamSize.Height / 2));
                        x = _HoleOutline.Left + (15) - Convert.ToInt32(diamSize.Width / 2);
                        g.DrawString(diameter, Font, Brushes.Black, new PointF(x, y));
                    }

                    if (ShowHoleID)
                    {
                        diamSize = g.MeasureString(_HoleID, Font);
                        // The hole ID sits just above the collar row, centred on the hole.
                        y = YPos(0) - Convert.ToInt32(diamSize.Height);
                        x = (_HoleOutline.Right + _HoleOutline.Left - Convert.ToInt32(diamSize.Width)) / 2;
                        g.DrawString(_HoleID, Font, Brushes.Black, new PointF(x, y));
                    }
                }

                double y1d;
                double y2d;
                int maxWidth;
                if (InterceptPosition != LoadDiaShowPosition.DontShow)
                {
                    // Each tape band runs from the previous boundary to intercept i, starting from
                    // -0.5, with bands alternating silver and black. Labels and bands cover only
                    // intercepts between -0.5 and 1.5.
                    y1d = -0.5;
                    y2d = -0.5;
                    maxWidth = Convert.ToInt32(g.VisibleClipBounds.Width) - 5;
                    for (int i = 0; i < _Intercepts.Length; i++)
                    {
                        double v = _Intercepts[i];

                        if (v >= -0.5 && v <= 1.5
                            && YVisible(v))
                        {
                            double value = UnitsMgr.Convert(DepthOfY(v), UnitType.Distance);
                            string depthText = value.ToString(UIEditControlsMgr.UINumberFormat("INTERCEPT"));
                            // Intercepts are lettered from A. For example, the third intercept (i
                            // = 2) is C.
                            char letter = Convert.ToChar(Convert.ToInt32('A') + i);
                            string text;
                            if (InterceptPosition == LoadDiaShowPosition.ShowOnLeft)
                            {
                                text = depthText + " " + letter + ">";
                                x = 13;
                            }
                            else
                            {
                                text = "<" + letter + " " + depthText;
                                x = maxWidth - TAPE_WIDTH - 3;
                                size = g.MeasureString(text, Font);
                                x = x - Convert.ToInt32(size.Width);
                            }
                            y = YPos(v) - textTop;
                            g.DrawString(text, Font, Brushes.Blue, new PointF(x, y));
                        }
                        // An intercept shallower than the previous boundary does not extend the
                        // band, so out-of-order values draw nothing new.
                        if (v >= y1d)
                        {
                            y2d = v;
                        }
                        if (y2d != y1d && YVisible(y1d, y2d))
                        {
                            Brush brush = ((i % 2) == 0) ? Brushes.Silver : Brushes.Black;
                            x = (InterceptPosition == LoadDiaShowPosition.ShowOnLeft) ? 2 : maxWidth - TAPE_WIDTH - 2;
                            y = YPos(y1d);
                            y1 = YPos(y2d);
                            g.FillRectangle(brush, x, y, TAPE_WIDTH, y1 - y);
                        }
                        y1d = y2d;
                    }
                    // When the boundaries never moved from -0.5 (no intercepts), one grey band
                    // covers -0.5 to 1.5.
                    if (y1d == -0.5 && y2d == -0.5)
                    { //No intercepts - show grey tape
                        x = (InterceptPosition == LoadDiaShowPosition.ShowOnLeft) ? 2 : maxWidth - TAPE_WIDTH - 2;
                        y = YPos(-0.5);
                        y1 = YPos(1.5);
                        g.FillRectangle(Brushes.Silver, x, y, TAPE_WIDTH, y1 - y);
                    }

                    // Draws a white tick for each whole depth unit from 50 units above the collar
                    // to 50 below the end. Multiples of TAPE_WIDTH get the longest tick, half-way
                    // values a medium one, and all others a short one.
                    for (double depth = -50; depth < _HoleLength + 50; depth++)
                    {
                        double d = depth / _HoleLength;
                        if (YVisible(d))
                        {
                            y = YPos(d);
                            int hj = Convert.ToInt32(depth) % TAPE_WIDTH;

                            if (InterceptPosition == LoadDiaShowPosition.ShowOnLeft)
                            {
                                x1 = 2 + TAPE_WIDTH;
                                if (hj == 0)
                                {
                                    x = 2;
                                }
                                else if (hj == TAPE_WIDTH / 2)
                                {
                                    x = 5;
                                }
                                else
                                {
                                    x = 8;
                                }
                            }
                            else
                            {
                                x = maxWidth - TAPE_WIDTH - 2;
                                if (hj == 0)
                                {
                                    x1 = maxWidth;
                                }
                                else if (hj == TAPE_WIDTH / 2)
                                {
                                    x1 = maxWidth - 4;
                                }
                                else
                                {
                                    x1 = maxWidth - 7;
                                }
                            }
                            g.DrawLine(Pens.White, x, y, x1, y);
                        }
                    }
                }

                //draw water
                if (ShowWater && !interceptsNotAvail)
                {
                    // Water fills 4 px past each side, from 1 - _Water down to the hole end.
                    if (_Water != 0 && YVisible(1 - _Water, 1))
                    {
                        x = _HoleOutline.Left - 4;
                        x1 = _HoleOutline.Right + 4;
                        y1 = YPos(1) + 4;
                        y = YPos(1 - _Water);
                        g.FillRectangle(waterBrush, x, y, x1 - x, y1 - y);
                    }

                    //Draw wet sides
                    if (_WetSides != 0 && YVisible(1 - _WetSides, 1))
                    {
                        x = _HoleOutline.Left - 3;
                        x1 = _HoleOutline.Left - 3;
                        y1 = YPos(1);
                        y = YPos(1 - _WetSides);
                        g.DrawLine(wetPen, x, y, x1, y1);
                        x = _HoleOutline.Right + 2;
                        x1 = _HoleOutline.Right + 2;
                        y1 = YPos(1);
                        y = YPos(1 - _WetSides);
                        g.DrawLine(wetPen, x, y, x1, y1);
                    }
                }

                //draw rls
                if (currLoading != null)
                {
                    string len = UIEditControlsMgr.UINumberFormat("HOLE_LENGTH");
                    // The collar RL label is shown only for planned loading. It is converted with
                    // ZDirection and the distance units.
                    if ((showRLs) && currLoading.LoadingType != HoleLoadingType.Actual)
                    {
                        double CollarRL = UnitsMgr.Convert(_CollarRL * UnitsMgr.ZDirection, UnitType.Distance);
                        string value = CollarRL.ToString(len) + "RL";
                        size = g.MeasureString(value, Font);
                        int width = Convert.ToInt32(size.Width);
                        x = (RLPosition == LoadDiaShowPosition.ShowOnLeft) ? _HoleOutline.Left - (15) - 4 - width : _HoleOutline.Right + (15) + 4;
                        y = YPos(0) - textTop;
                        g.DrawString(value, Font, Brushes.Black, new PointF(x, y));
                    }

                    if (!interceptsNotAvail)
                    {
                        //draw actual length
                        if (currLoading.LoadingType == HoleLoadingType.Actual)
                        {
                            // The actual length is labelled only when the hole has valid depth
                            // history entries and the length is visible.
                            if ((_Hole as BaseHole)?.DepthHistory.ValidCount > 0 && YVisibleDepth(currLoading.Length))
                            {
                                double val1 = UnitsMgr.Convert(currLoading.Length, UnitType.Distance);
                                string value = val1.ToString(len);
                                size = g.MeasureString(value, Font);
                                x = _HoleOutline.Left - 4 - Convert.ToInt32(size.Width);
                                y = YPosDepth(currLoading.Length) - textTop;
                                g.DrawString(value, Font, Brushes.Black, new PointF(x, y));
                            }
                        }

                        //Draw decks
                        for (int i = 0; i < currLoading.NumDecks; i++)
                        {
                            HoleLoadingDeck deck = currLoading.Decks[i];

                            // Decks that are fully off-screen are skipped entirely, including
                            // their hotspots and labels.
                            if (YVisibleDepth(deck.DeckStart, deck.DeckEnd)) //Visible range - start and end
                            {
                                y = YPosDepth(deck.DeckStart);
                                y1 = YPosDepth(deck.DeckEnd);

                                if (ShowExpl)
                                {
                                    Color col = LoadingColourLookup.GetDeckColor(deck);
                                    // A fully transparent deck colour draws only a boundary line
                                    // at the deck end.
                                    if (col.A == 0)
                                    {
                                        g.DrawLine(Pens.Black, _HoleOutline.Left, y1, _HoleOutline.Right, y1);
                                    }
                                    // The fill style depends on the Stemming, Packaged and
                                    // Decoupled flags. Unpackaged stemming, including air, is a
                                    // full-width solid fill. Packaged decoupled stemming is an 8
                                    // px ellipse at the top. Packaged product is solid, inset by 4
                                    // px with white bars when decoupled. Bulk product is hatched,
                                    // narrower and outlined when decoupled.
                                    if (deck.Explosive.Stemming && !deck.Explosive.Packaged &&
                                        deck.Explosive.GetRID() == ExplResource.RID_AIR)
                                    {
                                        using (Brush selectedBrush = new SolidBrush(col))
                                        {
                                            g.FillRectangle(selectedBrush, _HoleOutline.Left + 1, y + 1, _HoleOutline.Width - 2, y1 - y - 1);
                                        }
                                    }
                                    else if (deck.Explosive.Stemming && !deck.Explosive.Packaged &&
                                            deck.Explosive.GetRID() != ExplResource.RID_AIR)
                                    {
                                        using (Brush selectedBrush = new SolidBrush(col))
                                        {
                                            g.FillRectangle(selectedBrush, _HoleOutline.Left + 1, y + 1, _HoleOutline.Width - 2, y1 - y - 1);
                                        }
                                    }
                                    else if (deck.Explosive.Stemming && deck.Explosive.Packaged &&
                                            deck.Explosive.Decoupled)
                                    {
                                        g.DrawEllipse(Pens.Black, _HoleOutline.Left + 1, y + 1, _HoleOutline.Width - 3, 8);
                                    }
                                    else if (!deck.Explosive.Stemming && deck.Explosive.Packaged &&
                                            (deck.Explosive.Decoupled || deck.Decoupled))
                                    {
                                        using (Brush selectedBrush = new SolidBrush(col))
                                        {
                                            g.FillRectangle(selectedBrush, _HoleOutline.Left + 4, y + 1, _HoleOutline.Width - 8, y1 - y - 1);
                                        }
                                        // White bars every TAPE_WIDTH pixels mark a decoupled
                                        // packaged column.
                                        for (int j = y + TAPE_WIDTH; j < y1; j += TAPE_WIDTH)
                                        {
                                            g.DrawLine(Pens.White, _HoleOutline.Left + 4, j, _HoleOutline.Left + HOLE_WIDTH - 5, j);
                                        }
                                    }
                                    else if (!deck.Explosive.Stemming && deck.Explosive.Packaged &&
                                            !deck.Explosive.Decoupled && !deck.Decoupled)
                                    {
                                        using (Brush selectedBrush = new SolidBrush(col))
                                        {
                                            g.FillRectangle(selectedBrush, _HoleOutline.Left + 1, y + 1, _HoleOutline.Width - 2, y1 - y - 1);
                                        }
                                    }
                                    else if (!deck.Explosive.Stemming && !deck.Explosive.Packaged &&
                                            deck.Explosive.Decoupled)
                                    {
                                        using (Brush selectedBrush = new HatchBrush(HatchStyle.ForwardDiagonal, col, Color.Transparent))
                                        {
                                            g.FillRectangle(selectedBrush, new Rectangle(_HoleOutline.Left + 4, y + 1, 21, y1 - y - 1));
                                        }
                                        g.DrawRectangle(Pens.Black, _HoleOutline.Left + 4, y, 21, y1 - y);
                                    }
                                    else if (!deck.Explosive.Stemming && !deck.Explosive.Packaged &&
                                            !(deck.Explosive.Decoupled))
                                    {
                                        using (Brush selectedBrush = new HatchBrush(HatchStyle.ForwardDiagonal, col, Color.Transparent))
                                        {
                                            g.FillRectangle(selectedBrush, new Rectangle(_HoleOutline.Left + 1, y + 1, 28, y1 - y - 1));
                                        }
                                        //Draw ungassed collar marker
                                        if (UngassedCollarPosition != LoadDiaShowPosition.DontShow)
                                        {
                                            if (BlastContext.Context.SPDefaultValues.VariableDensitySettings.EnableVariableDensity)
                                            {
                                                if(deck.Explosive?.CalculatedDensityData?.CriticalDensities?.Count > 0)
                                                {
                                                    if (_Hole != null)
                                                    {
                                                        double deckLen = deck.UngassedLength;
                                                        int collarY = YPosDepth(deck.DeckEnd - deckLen);
                                                        g.DrawLine(dashPen, _HoleOutline.Left, collarY, _HoleOutline.Right, collarY);
                                                        string text = UnitsMgr.DisplayStr(_Hole.Length - deckLen, UnitType.Distance, "F1");
                                                        SizeF stringSize = g.MeasureString(text, Font);
                                                        x = (UngassedCollarPosition == LoadDiaShowPosition.ShowOnLeft) ?
                                                            _HoleOutline.Left - 4 - Convert.ToInt32(stringSize.Width) : _HoleOutline.Right + 4;
                                                        collarY -= Convert.ToInt32(stringSize.Height) / 2;
                                                        g.DrawString(text, Font, Brushes.Black, new PointF(x, collarY));
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                                //Draw a line
                                if ((YVisibleDepth(deck.DeckEnd)) && i != currLoading.NumDecks - 1)
                                {
                                    HoleLoadingDeck nextDeck = currLoading.Decks[i + 1];
                                    Pen tmpPen;
                                    if (ShowExpl && (deck.Explosive.GetRID() != nextDeck.Explosive.GetRID()
                                            || nextDeck.IsPillow))
                                    {
                                        tmpPen = Pens.Black;
                                    }
                                    else
                                    {
                                        tmpPen = dashPen;
                                    }
                                    g.DrawLine(tmpPen, _HoleOutline.Left, y1, _HoleOutline.Right, y1);
                                    //Create hotspot
                                    int prevPlus1 = YPosDepth(nextDeck.DeckEnd);
                                    // A stretcher hotspot on the boundary lets the boundary be
                                    // dragged between this deck's start and the next deck's end.
                                    // It is built only when the deck isn't tied to an intercept
                                    // and not read-only.
                                    if (deck.Strata == 0 && !_Readonly)
                                    {
                                        _Hotspots.Add(new Stretcher(2, deck,
                                                                new Point(_HoleOutline.Left, y1), new Point(_HoleOutline.Right, y1),
                                                                new Rectangle(_HoleOutline.Left, y, HOLE_WIDTH, prevPlus1 - y),
                                                                HotSpotMovementDir.Vertical, 2));
                                    }
                                }
                                //Mark explosives
                                if (ShowExpl && ExplDataPosition != LoadDiaShowPosition.DontShow)
                                {
                                    // The red upline runs down the left side of decks flagged
                                    // Upline when cord tracing exists.
                                    if (currLoading.CordTracing != null && deck.Upline == true)
                                    {
                                        g.DrawLine(downlinePen, _HoleOutline.Left + 3, y, _HoleOutline.Left + 3, y1);
                                    }
                                    // Uses the hint from UpdateDeckHints when one exists for this
                                    // index, falling back to the deck's own text. The deck hotspot
                                    // covers the deck's rows and cannot be dragged.
                                    string xtraInfo = (_DeckHints != null && i < _DeckHints.Length) ? _DeckHints[i] : deck.ToStringX(_ShowActualLoading);

                                    _Hotspots.Add(new HotSpot(1, deck,
                                                                new Rectangle(_HoleOutline.Left, y, HOLE_WIDTH, y1 - y), _HoleOutline,
                                                                HotSpotMovementDir.None, 0, xtraInfo));

                                    //Tape boundary (upline, etc)
                                    if (deck.Strata != 0)
                                    {
                                        // A blue triangle at the deck top marks a tie to an
                                        // intercept. Its hotspot names the intercept letter, so
                                        // Strata 2 gives B.
                                        x = _HoleOutline.Left;
                                        g.FillPolygon(Brushes.Blue, new Point[] { new Point(x - 1, y), new Point(x - 4, y - 4), new Point(x - 4, y + 4) });
                                        _Hotspots.Add(new HotSpot(1, deck,
                                                                new Rectangle(x - 4, y - 4, 8, 8), _HoleOutline,
                                                                HotSpotMovementDir.None, 0,
                                                                StrResources.stTiedToIntercept +
                                                                (Convert.ToChar(Convert.ToInt32('A') + deck.Strata - 1)).ToString()));
                                    }

                                    bool critical = false;
                                    // A critical label is shown only when variable density is on,
                                    // the product has critical densities, and the deck's result is
                                    // Critical.
                                    if (BlastContext.Context.SPDefaultValues.VariableDensitySettings.EnableVariableDensity)
                                    {
                                        if (deck.Explosive?.CalculatedDensityData?.CriticalDensities?.Count > 0)
                                        {
                                            if(deck.VariableDensityCalcResult == Classes.DensityFunctionWrapper.VariableDensityCalcResult.Critical)
                                                critical = true;
                                        }
                                    }

                                    int decimals;
                                    if (UnitsMgr.IsMetric)
                                    {
                                        decimals = ((UINumberEditSettings)UIEditControlsMgr.GetUIClassSettings("DECK_WEIGHT")).NumDecimal; 
                                    }
                                    else
                                    {  
                                        decimals = ((UINumberEditSettings)UIEditControlsMgr.GetUIClassSettings("DECK_WEIGHT")).NumDecimalImperial;
                                    }

                                    // Identifies actual loading decks whose weight wasn't entered
                                    // as an actual (stemming excluded). Their weights are either
                                    // hidden behind a placeholder or shown in italics as inferred.
                                    bool isNotActualProperty = !(deck.ActualsEnteredForProperties.HasFlag(DeckProperties.Weight)) && !deck.Explosive.Stemming;
                                    bool isAsDrilled = (currLoading.LoadingType != HoleLoadingType.Actual);

                                    bool showInferred = ShowInferredValues;

                                    string cavity;
                                    if (!isAsDrilled && isNotActualProperty && showInferred == false)
                                    {
                                        cavity = StrResources.stInferredValuePlaceholder;
                                    }
                                    else if (deck.Explosive.Stemming)
                                    {
                                        cavity = deck.Explosive.Abbrev;
                                    }
                                    else 
                                    {
                                        // One extra decimal is shown below 10. For example, with
                                        // one decimal, 8.37 is shown with the F2 format and 12.4
                                        // with F1.
                                        if (deck.Weight < 10)
                                        {
                                            decimals++;
                                        }
                                        cavity = string.Format("{0} {1:F" + decimals + "} {2}", deck.Explosive.Abbrev,
                                                                                UnitsMgr.Convert(deck.Weight, UnitType.Mass),
                                                                                UnitsMgr.UnitStr(UnitType.Mass));
                                    }
                                    FontStyle fontStyle = (!isAsDrilled && isNotActualProperty && ShowInferredValues) ? FontStyle.Italic : FontStyle.Regular;
                                    using(Font fFont = new Font(Font, fontStyle))
                                    {
                                        size = g.MeasureString(cavity, fFont);
                                        int textH = Convert.ToInt32(size.Height);
                                        // The label is centred vertically on the deck's clamped
                                        // rows.
                                        y = (YPosDepth(deck.DeckStart) + YPosDepth(deck.DeckEnd) - textH) / 2;
                                        x = (ExplDataPosition == LoadDiaShowPosition.ShowOnLeft) ? 20 : (_HoleOutline.Right + 20);

                                        // A critical deck shows its abbreviation with a red
                                        // critical line below, instead of the weight.
                                        if (critical)
                                        {
                                            g.DrawString(deck.Explosive.Abbrev, fFont, Brushes.Black, new PointF(x, y));
                                            y += textH;
                                            g.DrawString( Properties.StrResources.stDensityCritical, fFont, Brushes.Red, new PointF(x, y));
                                        }
                                        else
                                        {
                                            // When IsValidCosmos is false, the label gets a red
                                            // cross after it and a faint red background.
                                            if (!deck.Explosive.IsValidCosmos)
                                            {
                                                SizeF textSize = g.MeasureString(cavity, fFont);
                                                Pen redPen = new Pen(Color.Red, 2);
                                                g.DrawLine(redPen, new PointF(x + textSize.Width, y + 2), new PointF(x + textSize.Width + 10, y + 12));
                                                g.DrawLine(redPen, new PointF(x + textSize.Width + 10, y + 2), new PointF(x + textSize.Width, y + 12));
                                                Brush backBrush = new SolidBrush(Color.FromArgb(31, 255, 0, 0));
                                                g.FillRectangle(backBrush, new RectangleF(x, y, textSize.Width, textSize.Height));
                                            }
                                            g.DrawString(cavity, fFont, Brushes.Black, new PointF(x, y));
                                        }
                                    }
                                    
                                    // The deck comment goes on the line below the label, for
                                    // planned loading only.
                                    if (deck.Comment != "" && currLoading.LoadingType != HoleLoadingType.Actual)
                                    {
                                        size = g.MeasureString(cavity, Font);
                                        int secondOffset = Convert.ToInt32(size.Height);
                                        g.DrawString(deck.Comment, Font, Brushes.Black, new PointF(x, y + secondOffset));
                                    }
                                }

                                if (currLoading.LoadingType == HoleLoadingType.Actual)
                                {
                                    // Actual loading labels each deck start. A start of 0 is
                                    // labelled only if its horizon was entered as an actual.
                                    if (YVisibleDepth(deck.DeckStart))
                                    {
                                        bool isNotActualHorizon = !(deck.ActualsEnteredForProperties.HasFlag(DeckProperties.Horizon));
                                        if (!isNotActualHorizon || deck.DeckStart > 0)
                                        {
                                            string value;
                                            bool showInferred = ShowInferredValues;
                                            // Inferred depths show a placeholder unless inferred
                                            // values are enabled, in which case they are shown in
                                            // italics.
                                            if (isNotActualHorizon && showInferred == false)
                                            {
                                                value = StrResources.stInferredValuePlaceholder;
                                            }
                                            else
                                            {
                                                double val1 = UnitsMgr.Convert(deck.DeckStart, UnitType.Distance);
                                                value = val1.ToString(len);
                                            }
                                            FontStyle fontStyle = (isNotActualHorizon && showInferred) ? FontStyle.Italic : FontStyle.Regular;
                                            using (Font fFont = new Font(Font, fontStyle))
                                            {
                                                size = g.MeasureString(value, fFont);
                                                x = _HoleOutline.Left - 4 - Convert.ToInt32(size.Width);
                                                y = YPosDepth(deck.DeckStart) - textTop;
                                                g.DrawString(value, fFont, Brushes.Black, new PointF(x, y));
                                            }
                                        }
                                    }
                                }
                                else if (YVisibleDepth(deck.DeckEnd))
                                {
                                    // Planned loading labels each deck end on the left of the
                                    // hole.
                                    string value;
                                    double val1 = UnitsMgr.Convert(deck.DeckEnd, UnitType.Distance);
                                    value = val1.ToString(len);
                                    size = g.MeasureString(value, Font);
                                    x = _HoleOutline.Left - 4 - Convert.ToInt32(size.Width);
                                    y1 -= textTop;

                                    g.DrawString(value, Font, Brushes.Black, new PointF(x, y1));
                                    if (showRLs)
                                    {
                                        // Example: collar RL 100, deck end 10 and angle 0 give 90
                                        // before ZDirection and unit conversion. The angle goes
                                        // through Math.Cos, so it is in radians. The label is red
                                        // when the deck is variable.
                                        string val2 = UnitsMgr.Convert(((_CollarRL - deck.DeckEnd * Math.Cos(_HoleAngle)) * UnitsMgr.ZDirection),
                                                                        UnitType.Distance).ToString(len);
                                        val2 += "RL";
                                        size = g.MeasureString(val2, Font);
                                        x = (RLPosition == LoadDiaShowPosition.ShowOnLeft) ?
                                                    _HoleOutline.Left - 4 - Convert.ToInt32(size.Width) :
                                                    _HoleOutline.Right + 4;
                                        Brush brush = deck.Variable ? Brushes.Red : Brushes.Black;
                                        g.DrawString(val2, Font, brush, new PointF(x, y1));
                                    }
                                }
                            }
                        }

                        //show initiation points
                        if (ShowIS && !interceptsNotAvail && ISDataPosition != LoadDiaShowPosition.DontShow)
                        {
                            // Points are drawn in depth order. lastY detects points on the same
                            // row, and textY stacks their labels upward.
                            int lastY = -1;
                            int lastLeft = 15;
                            string value;
                            string primerInfo;
                            string delayFormatString = UIEditControlsMgr.UINumberFormat("DELAY_TIME");

                            int textY = _HoleOutline.Top;
                            x = _HoleOutline.Left + 2;
                            foreach (InitiationPoint point in currLoading.InitPointsByDepth())
                            {
                                y = YPosDepth(point.Depth);
                                // For cord points outside an upline deck, a red line is drawn from
                                // the nearest upline depth down to the point, when that range is
                                // visible.
                                if ((point.Selector.ItemType == RMLibrary.SelectorType.IS_CORD)
                                        && (currLoading.CordTracing != null)
                                        && !(currLoading.Decks[point.DeckInx].Upline))
                                {
                                    double upline = point.GetNearestUpline();
                                    if (upline > 0 && YVisibleDepth(point.Depth, upline))
                                    {
                                        g.DrawLine(downlinePen, _HoleOutline.Left + 3, YPosDepth(upline), _HoleOutline.Left + 3, y);
                                    }
                                }
                                if (YVisibleDepth(point.Depth))
                                {
                                    // A point on the same row as the previous one is shifted 4 px
                                    // right so both markers stay visible. A new row resets x and
                                    // the label position.
                                    if (y == lastY)
                                    {
                                        x += 4;
                                    }
                                    else
                                    {
                                        x = _HoleOutline.Left + 2;
                                        textY = y - textTop;
                                    }
                                    lastY = y;
                                    // A point with a primer is drawn as a small bar, and one
                                    // without as a dot.
                                    if (point.Primer == null)
                                    {
                                        g.DrawEllipse(Pens.Black, x, y - 2, 4, 4);
                                        g.FillEllipse(Brushes.Black, x, y - 2, 4, 4);
                                    }
                                    else
                                    {
                                        g.DrawRectangle(Pens.Black, x, y - (4) + 1, 3, 5);
                                        g.FillRectangle(Brushes.Black, x, y - (4) + 1, 3, 5);
                                    }
                                    // Initiation point hotspots can be dragged vertically and are
                                    // built only when not read-only.
                                    if (!_Readonly)
                                    {
                                        _Hotspots.Add(new HotSpot(3, point,
                                                                new Rectangle(x, y, 5, 5), _HoleOutline,
                                                                HotSpotMovementDir.Vertical, 2, point.ToStringX()));
                                    }
                                    // A negative ISLengthInx gets a red cross over the marker.
                                    if (point.ISLengthInx < 0)
                                    {
                                        g.DrawLine(downlinePen, x - 3, y - 4, x + 5, y + 4);
                                        g.DrawLine(downlinePen, x - 3, y + 4, x + 5, y - 4);
                                    }
                                    if (_DataMode == DataDisplayMode.None)
                                    {
                                        x1 = (ISDataPosition == LoadDiaShowPosition.ShowOnLeft) ? (lastLeft + 5) :
                                                                                                    (_HoleOutline.Right + 20);
                                        // The label depends on the device. EBS devices show the
                                        // program time, or (?) when undefined; gold detonators
                                        // show Nom2; delayed devices show Nom1; any other device
                                        // shows just its abbreviation. Devices sold in lengths add
                                        // the length used.
                                        if (point.Selector.IsEBS())
                                        {
                                            if(point.ProgramTime != ISResource.EBS_UNDEF_TIME)
                                                value = string.Format("{0} {1:" + EbsTimeFormat() + "}ms", point.Selector.DeviceResource.Abbrev, point.ProgramTime);
                                            else
                                                value = string.Format("{0} (?)ms", point.Selector.DeviceResource.Abbrev);
                                        }
                                        else if (point.Selector.IsGoldDet())
                                        {
                                            value = string.Format("{0} {1:" + delayFormatString + "}ms", point.Selector.DeviceResource.Abbrev, point.Selector.DeviceResource.Nom2);
                                        }
                                        else if (point.Selector.HasDelay())
                                        {
                                            value = string.Format("{0} {1:" + delayFormatString + "}ms", point.Selector.DeviceResource.Abbrev, point.Selector.DeviceResource.Nom1);
                                        }
                                        else
                                        {
                                            value = string.Format("{0}", point.Selector.DeviceResource.Abbrev);
                                        }
                                        if (point.Selector.SoldInLengths())
                                        {
                                            value += string.Format(" {0:F1}{1}",
                                                    UnitsMgr.Convert(point.Selector.GetLengthUsed(point.ISLengthInx), UnitType.Distance),
                                                    UnitsMgr.UnitStr(UnitType.Distance));
                                        }
                                        // The primer line is drawn at the current row. The device
                                        // label then goes 4/5 of a line higher; for example, with
                                        // a 15 px line, 12 px up.
                                        if(point.Primer!=null)
                                        {
                                            primerInfo = string.Format("{0} x{3} {1:"+UIEditControlsMgr.UINumberFormat("PRIMER_WEIGHT") + "}{2}",point.Primer.PackName, 
                                                                        UnitsMgr.Convert(point.Primer.PackWght*point.PrimerCount, UnitType.SmallMass), 
                                                                        UnitsMgr.UnitStr(UnitType.SmallMass),
                                                                        point.PrimerCount);
                                            g.DrawString(primerInfo, Font, Brushes.Black, new PointF(x1, textY));
                                            textY -= textHeight - (textHeight/5);
                                        }
                                        g.DrawString(value, Font, Brushes.Black, new PointF(x1, textY));
                                        // Each later point on the same row puts its label one full
                                        // line above.
                                        textY -= textHeight;
                                    }
                                }
                            }
                        }
                    }
                }
                // The grade level is a dotted line across the client at the _Grade fraction, drawn
                // only when visible.
                if (ShowGrade && !interceptsNotAvail && YVisible(_Grade))
                {
                    g.DrawLine(dotPen, 12, YPos(_Grade), ClientRectangle.Right - TAPE_WIDTH, YPos(_Grade));
                }
                if (_DataMode != DataDisplayMode.None)
                {
                    // The chart occupies the space from x 15 to 50 px left of the hole, with the
                    // same rows as the outline.
                    DrawData(g, new Rectangle(15, _HoleOutline.Top, _HoleOutline.Left - 40 - TAPE_WIDTH, _HoleOutline.Height));
                }
                if (_MouseState == HotspotMouseStates.DragHoriz || _MouseState == HotspotMouseStates.DragVert)
                {
                    if (_ActiveHotSpot != null && _MouseLoc.X > 0)
                    {
                        // The hotspot draws its own drag preview at the pointer, with the depth in
                        // display units.
                        _ActiveHotSpot.Draw(g, _MouseLoc, UnitsMgr.Convert((YFromScreen(_MouseLoc.Y) * _HoleLength), UnitType.Distance),
                                                _HoleOutline.Right + TAPE_WIDTH, Font);
                    }
                }
                if (_MouseState == HotspotMouseStates.InsertPt || _MouseState == HotspotMouseStates.InsertDeck)
                {
                    if (_MouseLoc.X > 0)
                    {
                        Point p1 = new Point(_HoleOutline.Left, _MouseLoc.Y);
                        Point p2 = new Point(_HoleOutline.Right, _MouseLoc.Y);

                        g.DrawLine(dotPenUp, p1, p2);

                        SizeF textSize = g.MeasureString("1.1", Font);
                        // The insert preview shows a red dotted line and the depth under the
                        // pointer: the YFromScreen fraction times the hole length, formatted to
                        // one decimal.
                        double pos = YFromScreen(_MouseLoc.Y) * _HoleLength;
                        g.DrawString(pos.ToString("F1"), Font, Brushes.Red,
                                        _HoleOutline.Right + 5, _MouseLoc.Y - textSize.Height / 2);
                    }
                }

                // Sorting by rank in descending order makes the first-match hit tests prefer
                // higher-ranked hotspots where they overlap.
                _Hotspots.Sort(new DynamicComparer<BaseHotspot>("Rank DESC")); //Checked first
            }
        }

        private void InsertPt(double loc)
        {
            HoleLoading currLoading = GetLoading();
            if (BlastContext.Context == null || _SelectedIS == null || currLoading == null)
            {
                return;
            }
            RMISSelector theSelector = BlastContext.Context.Resources.GetSelector(_SelectedIS.XRID, true);
            // Shows the mixed EBS warning and adds nothing when the selector is EBS and
            // ContainsCompatEBS is false, or when it is neither EBS nor cord and the loading
            // already contains EBS.
            if (((theSelector.IsEBS() && !currLoading.ContainsCompatEBS()) ||
                (!theSelector.IsEBS() && !theSelector.IsCordInit() && currLoading.ContainsEBS())))
            {
                MessageBoxEnh.Show(StrResources.stMixedEBSWarn);
                return;
            }
            // The loading is marked for undo before any change, so the whole insert undoes as one
            // step.
            BlastContext.Context.UndoManager.BeginTransaction(StrResources.stAddInitPt);
            BlastContext.Context.UndoManager.MarkForEditUndo(currLoading);
            InitiationPoint p = new InitiationPoint(theSelector, InitPointPosition.Bottom);
            currLoading.AddInitPt(p);
            // The depth is set after the point is added. For example, loc 0.5 in a 15 m hole gives
            // 7.5.
            p.Depth = _HoleLength * loc;

            if (_SelectedIS.PrimerXRID != "")
            {
                p.Primer = (ExplResource)BlastContext.Context.Resources.GetResource(_SelectedIS.PrimerXRID);
                p.PrimerCount = _SelectedIS.NPrimers;
            }

            // OnUpdate runs inside the open transaction, before the commit.
            if (OnUpdate != null)
            {
                OnUpdate(this, new LoadingEditorUpdateEventArgs(_UndoHole as BaseHole));
            }
            BlastContext.Context.UndoManager.CommitTransaction();
            if (_UndoHole != null)
            {
                _UndoHole.Invalidate(UndoOperation.UndoOperationType.Edit);
            }
            Invalidate();
            // The loading is flagged as manually edited after the repaint request, and then every
            // view is refreshed.
            currLoading.SetManualLoading();
            BlastContext.Context.RefreshViews();
        }

        private void InsertDeck(double loc)
        {
            HoleLoading currLoading = GetLoading();
            if (BlastContext.Context == null || _SelectedExpl == null || currLoading == null)
            {
                return;
            }
            double depth = loc * _HoleLength;
            HoleLoadingDeck currDeck = currLoading.GetDeckAtDepth(depth);

            int inx = 0;
            bool split = false;
            // Chooses the insert index. A fraction past 1 or a missing deck appends at the end.
            // Within 5% of the visible span of a deck's start, the new deck goes before it; within
            // 5% of its end, after it; between those, the deck is split. Example: in a 15 m hole
            // at _Scale 1 the margin is 0.75 m, so in a 5–10 m deck, 5.5 inserts before, 9.5 after
            // and 7 splits.
            if (loc > 1 || currDeck == null)
            {
                inx = currLoading.NumDecks;
            }
            else if (depth < currDeck.DeckStart + _HoleLength * (0.05 / _Scale))
            {
                inx = currDeck.DeckInx;
            }
            else if (depth > currDeck.DeckEnd - _HoleLength * (0.05 / _Scale))
            {
                inx = currDeck.DeckInx + 1;
            }
            else
            {
                inx = currDeck.DeckInx;
                // An empty deck isn't split; the new deck goes after it instead.
                if (!currDeck.IsEmpty)
                {
                    split = true;
                }
                else
                {
                    inx++;
                }
            }
            BlastContext.Context.UndoManager.BeginTransaction(StrResources.stAddDeck);
            BlastContext.Context.UndoManager.MarkForEditUndo(currLoading);
            // After splitting, the index moves past the upper half so the new deck sits between
            // the two halves.
            if (split == true)
            {
                currLoading.SplitDecksAt(depth);
                inx++;
            }
            HoleLoadingDeck newDeck = currLoading.AddDeck(inx, HoleDeckType.Standard);
            newDeck.ExplosiveGRID = _SelectedExpl.XRID;
            newDeck.IsPillow = _SelectedExpl.IsPillow;
            newDeck.Decoupled = _SelectedExpl.Decoupled;
            // The new deck copies the loading factor of the deck it was dropped on.
            if (currDeck != null)
            {
                newDeck.LoadingFactor = currDeck.LoadingFactor;
            }

            // When the deck that follows the new one was tied to an intercept, the tie moves onto
            // the new deck and is cleared on the follower.
            if (currDeck != null && inx < currLoading.Decks.Count - 1 && currLoading.Decks[inx + 1].Strata != 0)
            {
                int tmp = currLoading.Decks[inx + 1].Strata;
                currLoading.Decks[inx + 1].Strata = 0;
                newDeck.Strata = tmp;
            }

            // The deck it was dropped on gives up the new deck's length only when it is longer
            // than that length.
            if (currDeck != null && _SelectedExpl.Length < currDeck.Length)
            {
                currDeck.Length = currDeck.Length - _SelectedExpl.Length;
            }
            newDeck.Length = _SelectedExpl.Length;
            // The hole keeps its length: its variable deck takes up the new deck.
            currLoading.Length = _HoleLength;

            if (OnUpdate != null)
            {
                OnUpdate(this, new LoadingEditorUpdateEventArgs(_UndoHole as BaseHole));
            }
            BlastContext.Context.UndoManager.CommitTransaction();

            if (_UndoHole != null)
            {
                _UndoHole.Invalidate(UndoOperation.UndoOperationType.Edit);
            }

            Invalidate();
            currLoading.SetManualLoading();
            BlastContext.Context.RefreshViews();
        }

        /// <summary>
        /// Removes the given deck as one undoable step, then follows the usual notify, commit,
        /// invalidate and refresh order.
        /// </summary>
        private void DeleteDeck(HoleLoadingDeck deck)
        {
            HoleLoading currLoading = GetLoading();
            if (BlastContext.Context == null || currLoading == null)
            {
                return;
            }
            BlastContext.Context.UndoManager.BeginTransaction(StrResources.stDeleteDeck);
            BlastContext.Context.UndoManager.MarkForEditUndo(currLoading);
            currLoading.DeleteDeck(deck);
            if (OnUpdate != null)
            {
                OnUpdate(this, new LoadingEditorUpdateEventArgs(_UndoHole as BaseHole));
            }
            BlastContext.Context.UndoManager.CommitTransaction();
            if (_UndoHole != null)
            {
                _UndoHole.Invalidate(UndoOperation.UndoOperationType.Edit);
            }
            Invalidate();
            currLoading.SetManualLoading();
            BlastContext.Context.RefreshViews();
        }

        /// <summary>
        /// Removes the point as one undoable step. Unlike the other edits, the manual flag is set
        /// before OnUpdate.
        /// </summary>
        private void DeletePoint(InitiationPoint pt)
        {
            HoleLoading currLoading = GetLoading();
            if (BlastContext.Context == null || currLoading == null)
            {
                return;
            }
            BlastContext.Context.UndoManager.BeginTransaction(StrResources.stDeleteInitPt);
            BlastContext.Context.UndoManager.MarkForEditUndo(currLoading);
            currLoading.DeleteInitPt(pt);
            currLoading.SetManualLoading();
            if (OnUpdate != null)
            {
                OnUpdate(this, new LoadingEditorUpdateEventArgs(_UndoHole as BaseHole));
            }
            BlastContext.Context.UndoManager.CommitTransaction();
            if (_UndoHole != null)
            {
                _UndoHole.Invalidate(UndoOperation.UndoOperationType.Edit);
            }
            Invalidate();
            BlastContext.Context.RefreshViews();
        }

        /// <summary>
        /// The transaction begins before the dialog opens. On OK it is committed. On cancel it is
        /// committed and then undone at once, so any changes the dialog made are rolled back.
        /// </summary>
        private void EditTarget(object target)
        {
            HoleLoading currLoading = GetLoading();
            if (target is InitiationPoint)
            {
                InitiationPoint point = target as InitiationPoint;
                BlastContext.Context.UndoManager.BeginTransaction(StrResources.stEditInitPt);
                BlastContext.Context.UndoManager.MarkForEditUndo(currLoading);
                if (frmEditInitPtDlg.Execute(this, point) == true)
                {
                    BlastContext.Context.UndoManager.CommitTransaction();
                }
                else
                {
                    BlastContext.Context.UndoManager.CommitTransaction();
                    BlastContext.Context.UndoManager.Undo();
                }
                currLoading.SetManualLoading();
            }
            else if (target is HoleLoadingDeck)
            {
                HoleLoadingDeck deck = target as HoleLoadingDeck;
                BlastContext.Context.UndoManager.BeginTransaction(StrResources.stEditDeck);
                BlastContext.Context.UndoManager.MarkForEditUndo(currLoading);

                if (frmEditExplDeckDlg.Execute(this, deck, this) == true)
                {
                    // The hole keeps its length: its variable deck takes up the edited deck's change.
                    currLoading.Length = _HoleLength;
                    BlastContext.Context.UndoManager.CommitTransaction();
                }
                else
                {
                    BlastContext.Context.UndoManager.CommitTransaction();
                    BlastContext.Context.UndoManager.Undo();
                }

                if (_UndoHole != null)
                {
                    _UndoHole.Invalidate(UndoOperation.UndoOperationType.Edit);
                }
                currLoading.SetManualLoading();
            }

            Invalidate();
            BlastContext.Context.RefreshViews();

        }

        /// <summary>
        /// Applies a drag drop at hole fraction loc. An initiation point simply takes the new
        /// depth. A deck boundary moves within the range allowed by the neighbouring deck.
        /// </summary>
        private void MoveTarget(object target, double loc)
        {
            HoleLoading currLoading = GetLoading();
            if (target is InitiationPoint)
            {
                InitiationPoint point = target as InitiationPoint;
                BlastContext.Context.UndoManager.BeginTransaction(StrResources.stMoveInitPt);
                BlastContext.Context.UndoManager.MarkForEditUndo(currLoading);
                point.Depth = loc * _HoleLength;
                BlastContext.Context.UndoManager.CommitTransaction();
                if (_UndoHole != null)
                {
                    _UndoHole.Invalidate(UndoOperation.UndoOperationType.Edit);
                }
                Invalidate();
                BlastContext.Context.RefreshViews();
            }
            else if (target is HoleLoadingDeck)
            {
                double depth = loc * _HoleLength;
                HoleLoadingDeck deck = target as HoleLoadingDeck;
                // For the last deck, nextDeck is the deck itself, so the range check uses that
                // deck's own end.
                HoleLoadingDeck nextDeck = deck;
                if (deck.DeckInx < currLoading.NumDecks - 1)
                {
                    nextDeck = currLoading.Decks[deck.DeckInx + 1];
                }
                // Drops outside the open range from this deck's start to the next deck's end
                // return before any undo entry is made.
                if (deck.DeckStart >= depth || nextDeck.DeckEnd <= depth)
                {
                    return;
                }

                BlastContext.Context.UndoManager.BeginTransaction(StrResources.stEditDeck);
                BlastContext.Context.UndoManager.MarkForEditUndo(currLoading);
                // A variable deck only sets the next deck's length through its property, and only
                // when that deck isn't tied. For example, a drop at 11 m with the next deck ending
                // at 12 gives 1 m.
                if (deck.Variable)
                {
                    if (nextDeck.Strata == 0)
                    {
                        nextDeck.Length = nextDeck.DeckEnd - depth;
                    }
                }
                else if (deck.Strata == 0)
                {
                    // Sets both lengths directly, recomputes weights, clears PFAdjusted, and then
                    // updates positions. Example: decks of 5–10 and 10–12 with a drop at 11 m give
                    // lengths 6 and 1.
                    deck._Length = (loc * _HoleLength) - deck.DeckStart;
                    nextDeck._Length = nextDeck.DeckEnd - (loc * _HoleLength);
                    deck.UpdateDeckWeightNitems();
                    deck.PFAdjusted = false;
                    nextDeck.UpdateDeckWeightNitems();
                    nextDeck.PFAdjusted = false;
                    currLoading.UpdatePositions();
                }
                BlastContext.Context.UndoManager.CommitTransaction();
                if (_UndoHole != null)
                {
                    _UndoHole.Invalidate(UndoOperation.UndoOperationType.Edit);
                }
                Invalidate();
                currLoading.SetManualLoading();
                BlastContext.Context.RefreshViews();
            }
        }

        /// <summary>
        /// Empties the loading as one undoable step and restores its length afterwards.
        /// </summary>
        private void Empty()
        {
            HoleLoading currLoading = GetLoading();
            if (currLoading == null)
            {
                return;
            }
            BlastContext.Context.UndoManager.BeginTransaction(StrResources.stEmptyLoading);
            BlastContext.Context.UndoManager.MarkForEditUndo(currLoading);
            currLoading.EmptyHole();
            currLoading.Length = _HoleLength;
            if (OnUpdate != null)
            {
                OnUpdate(this, new LoadingEditorUpdateEventArgs(_UndoHole as BaseHole));
            }
            BlastContext.Context.UndoManager.CommitTransaction();
            if (_UndoHole != null)
            {
                _UndoHole.Invalidate(UndoOperation.UndoOperationType.Edit);
            }
            Invalidate();
            currLoading.SetManualLoading();
            BlastContext.Context.RefreshViews();
        }

        public int GetNumTranslationViews()
        {
            // The control offers a single translation view, and ShowTranslationView has nothing to
            // switch.
            return 1;
        }

        public void ShowTranslationView(int view)
        {
        }
    }
}
