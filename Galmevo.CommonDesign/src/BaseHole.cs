/*
 * Models a blast hole: its collar, angle, bearing and length are kept both as design values and as
 * measured actuals, alongside a design loading of decks and initiation points, an optional actual
 * loading and timestamped measurement histories. Geometry setters end in CalcToePoints, which
 * rebuilds the toe and grade points, while DrillHole first fits the length to bench, floor or
 * target-RL surfaces. Timing flows from initiation points through SetInitPt and cord tracing in
 * CalcInholeTiming into per-charge records, and UpdateChargeFiringTimes then adds the hole's
 * surface firing time to them. Saved initiator arrays let programmed detonator times survive
 * emptying and reloading. XML read and write, copying, validation, drawing and hole-ID stepping
 * helpers complete the class.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Xml;
using Calnoza.Utils;
using Calnoza.Utils.IO;
using Galmevo.CommonDesign.Properties;
using Galmevo.EVLibrary;
using Galmevo.RMLibrary;
using Galmevo.RMLibrary.Classes;
using QuateLio;
using static QuateLio.UndoManager;
using Galmevo.WinForms;

namespace Galmevo.CommonDesign
{
    [XSerializable]
    public abstract partial class BaseHole : BaseNode, IHoleLoading, ICoordinateList
    {
        /// <summary>
        /// Detonator logging flag values compared against each initiation point's IkonFlag.
        /// UpdateLoggingExceptions turns several of them into LoggingException bits, with some
        /// pairs sharing a bit (FLAG_NOHOLE and FLAG_NOTDRILLED both set 16). RestoreInitiatorTimes
        /// only refills points whose flag equals 255, the FLAG_NOTLOGGED value.
        /// </summary>
        public const int FLAG_OK = 0;
        public const int FLAG_BLOCKAGE = 16;
        public const int FLAG_NOHOLE = 17;
        public const int FLAG_MISSING = 18;
        public const int FLAG_NOLOG = 19;
        public const int FLAG_DELETED = 20;
        public const int FLAG_NOTLOGGED2 = 21;
        public const int FLAG_EXTRADET = 32;
        public const int FLAG_EXTRAHOLE = 33;
        public const int FLAG_NOTLOGGED = 255;
        public const int FLAG_EXTRADETMISSING = 8;
        public const int FLAG_EXTRAHOLEMISSING = 9;
        public const int FLAG_NOPROG = 254;
        public const int FLAG_NOTDRILLED = 48;
        public const int FLAG_CANNOTLOG = 49;
        /// <summary>
        /// Sentinel for a temperature that has never been measured; the constructor and
        /// ClearHistories set it, and Verify skips the temperature range check while the value
        /// equals it.
        /// </summary>
        public const double UNKNOWN_TEMPERATURE = -300.0;

        /// <summary>
        /// Kept upper case when set through HoleID, but ReadXml and AssignData write this field
        /// directly with whatever text they receive.
        /// </summary>
        private string _HoleID = "";
        private string _ExternalID = "";
        private int _HoleType;
        private int _MaterialType;
        private int _InitialMaterialType;
        /// <summary>
        /// Changed through SetHoleState so that moves into or out of Released can notify the design
        /// loading.
        /// </summary>
        private HoleStateType _HoleState;
        private string _Comment = "";
        /// <summary>
        /// While true, setting Length, Angle or Bearing also overwrites the design values; once
        /// false, actual and design values drift apart and the length difference becomes backfill
        /// in SetLength and SetDesignLength.
        /// </summary>
        private bool _DesignMode;
        /// <summary>
        /// Angle from vertical in radians: CalcToePoints drops the toe by Length times cos(Angle),
        /// so 0 is straight down and π/2 is horizontal.
        /// </summary>
        private double _Angle;
        /// <summary>
        /// Bearing in radians measured from the +Y axis toward +X, because the toe's X offset uses
        /// sin(Bearing) and its Y offset cos(Bearing); SetBearing wraps it into 0..2π.
        /// </summary>
        private double _Bearing;
        /// <summary>
        /// Actual hole length along the track; SetLength clamps negatives to 0.01 and copies the
        /// value into the loading.
        /// </summary>
        private double _Length;
        private double _SliceDir;
        /// <summary>
        /// The design angle, bearing, length and collar hold the planned geometry; RevertDesignMode
        /// copies them back over the actuals and ResetDesignToActual copies the actuals into them.
        /// </summary>
        private double _DesignAngle;
        private double _DesignBearing;
        private double _DesignLength;
        private T3DVector _DesignCoords = new T3DVector();
        /// <summary>
        /// Length difference between actual and design depth, recomputed by SetLength and
        /// SetDesignLength; the Backfill property only reports it when the hole type uses backfill
        /// and the value exceeds the configured tolerance.
        /// </summary>
        private double _Backfill;
        private bool _UseBackfill;
        private double _SubDrill;
        private double _BenchHeight;
        /// <summary>
        /// Target toe elevation used by DrillHole when the drill method is DrillToRL.
        /// </summary>
        private double _ToeRL;
        /// <summary>
        /// When drilling from a bench surface, true projects the collar along the hole's angle and
        /// bearing onto the bench and moves the design collar with it; false drapes the collar onto
        /// the bench instead.
        /// </summary>
        private bool _MaintainTrack;
        /// <summary>
        /// Height of water standing above the toe: DepthToWater returns Length minus this value, so
        /// a 12 m hole with 3 m of water has its water surface 9 m down.
        /// </summary>
        private double _AmtWater;
        private double _WetSides;
        private WetStateType _WetState = WetStateType.UnknownWater;
        private double _Temperature;
        private double? _SpecificEnergy;
        private DrillingMethodType _DrillMethod;
        private bool _DrillFromBench;
        /// <summary>
        /// One-based index of the floor surface used by DrillToFloor; the constructor and ReadXml
        /// default it to 1 and Verify accepts 1 to MAX_DRILL_SURFACES.
        /// </summary>
        private int _DrillSurface;
        private double _DrillDiameter;
        protected bool _CollarKnown;
        /// <summary>
        /// Design loading; the Loading setter and AssignData copy into this instance rather than
        /// replacing it, while ReadXml swaps in the deserialized object.
        /// </summary>
        private HoleLoading _Loading = new HoleLoading();
        /// <summary>
        /// Cached actual loading; null means the ActualLoading property rebuilds it through
        /// GetActualLoading on the next read.
        /// </summary>
        private HoleLoading _ActualLoading;
        /// <summary>
        /// Bit mask of hole exceptions set by subclasses; GetLoadingExceptionColor maps its set
        /// bits to colours.
        /// </summary>
        protected int _HoleException;
        /// <summary>
        /// Each history keeps timestamped values with the user that set them; the With-History
        /// setters add to them and then reset the matching field. Material values are stored one
        /// higher than the material type.
        /// </summary>
        private MeasureHistoryInteger _MaterialHistory = new MeasureHistoryInteger();
        private MeasureHistoryDouble _TempHistory = new MeasureHistoryDouble();
        private MeasureHistoryDouble _DepthHistory = new MeasureHistoryDouble();
        private MeasureHistoryDouble _DepthToWaterHistory = new MeasureHistoryDouble();
        private MeasureHistoryDouble _WetSideHistory = new MeasureHistoryDouble();
        private MeasureHistoryString _CommentHistory = new MeasureHistoryString();
        private MeasureHistoryLoading _LoadingHistory = new MeasureHistoryLoading();
        private MeasureHistoryWetState _WetStateHistory = new MeasureHistoryWetState();
        private MeasureHistoryLoadingTrans _LoadingTransHistory = new MeasureHistoryLoadingTrans();
        private MeasureHistoryString _EBSDetonatorHistory = new MeasureHistoryString();
        private MeasureHistoryIntersects _IntersectsHistory = new MeasureHistoryIntersects();
        private string _BMLCreatedBy = "";
        private List<FileAttachment> _Attachments = new List<FileAttachment>();
        private HoleFiringType _HoleFiringState;
        private bool _HoleFiringOverlap;
        private uint _HoleFiringDeckOverlap;
        private T3DVector _GradePt = new T3DVector();
        private T3DVector _ToePt = new T3DVector();
        /// <summary>
        /// Per-charge and per-initiation-point timing records, rebuilt from the loading every time
        /// CalcInholeTiming runs; they start empty, so reads before the first calculation see zero
        /// charges.
        /// </summary>
        private ChargeInfo[] _Charges = new ChargeInfo[0];
        private InitPointInfo[] _InitPoints = new InitPointInfo[0];
        /// <summary>
        /// Earliest non-negative charge mean time and the index of that charge, set by
        /// UpdateChargeFiringTimes; MAX_FIRING_TIME and -1 when no charge has a usable time.
        /// </summary>
        private double _FirstFiringTime;
        private int _FirstFiringCharge;
        /// <summary>
        /// Parallel arrays filled by SaveInitiatorTimes, one slot per initiation point in depth
        /// order, and read back by RestoreInitiatorTimes; null until the first save.
        /// </summary>
        private int[] _SaveInitHorizons;
        private double[] _SaveInitTimes;
        private double[] _SaveInitOfs;
        private int[] _SaveInitDecks;
        private uint[] _SaveIkonIDs;
        private int[][] _SaveIkonData;
        private int[] _SaveMissingIkon;

        public BaseHole()
            : base()
        {
            //The following fields need to alwasy have filled values
            _Guid = Guid.NewGuid();
            // A new hole starts in design mode and the Designed state, so early Length, Angle and
            // Bearing assignments also set the design values.
            _DesignMode = true;
            _Temperature = UNKNOWN_TEMPERATURE;
            // NotMeasured here replaces the UnknownWater set by the field initialiser, so IsWet is
            // false for a new hole.
            _WetState = WetStateType.NotMeasured;
            _HoleState = HoleStateType.Designed;
            // Floor surface 1 is the default so Verify's one-based range check passes.
            _DrillSurface = 1;
        }



        public abstract Bitmap GetHoleDiagramBitmapStream(int aheight, int awidth,Galmevo.CommonDesign.Classes.LoadingChartPrefs chartPrefs);

        public abstract bool CalcPowderFactor(out double PF, out double excPF);

        public Guid? HoleGuid { get; set; }

        public string HoleID
        {
            get { return _HoleID; }
            // Stores the ID in upper case; a null value throws from ToUpper.
            set { _HoleID = value.ToUpper(); }
        }

        public string FullHoleID
        {
            // GetFullHoleID returns the plain hole ID in this class; subclasses may extend it, and
            // the result is upper-cased again on every read.
            get { return GetFullHoleID().ToUpper(); }
        }

        public string ExternalID
        {
            get { return _ExternalID; }
            set { _ExternalID = value; }
        }

        public int HoleType
        {
            get
            {
                return _HoleType;
            }
            set
            {
                _HoleType = value;
            }
        }

        public int MaterialType
        {
            get
            {
                return _MaterialType;
            }
            set
            {
                _MaterialType = value;
            }
        }

        public int InitialMaterialType
        {
            get
            {
                return _InitialMaterialType;
            }
            set
            {
                _InitialMaterialType = value;
            }
        }

        public HoleStateType HoleState
        {
            get
            {
                return _HoleState;
            }
            set
            {
                // Routed through SetHoleState, which only acts when the state actually changes.
                SetHoleState(value);
            }
        }

        public string Comment
        {
            get
            {
                return _Comment;
            }
            set
            {
                _Comment = value;
            }
        }

        public double Angle
        {
            get
            {
                return _Angle;
            }
            set
            {
                // SetAngle also updates the design angle in design mode, syncs the loading angle
                // and rebuilds the toe points.
                SetAngle(value);
            }
        }

        public double Bearing
        {
            get
            {
                return _Bearing;
            }
            set
            {
                // SetBearing wraps the value into 0..2π before storing it and recomputing the toe.
                SetBearing(value);
            }
        }

        public double Length
        {
            get
            {
                return _Length;
            }
            set
            {
                // SetLength clamps, syncs the loading length, recomputes backfill and rebuilds the
                // toe.
                SetLength(value);
            }
        }

        public bool DesignMode
        {
            get
            {
                return _DesignMode;
            }
            set
            {
                // Switching mode re-runs SetLength with the current length, so entering design
                // mode makes the design length equal the actual and zeroes backfill.
                SetDesignMode(value);
            }
        }

        public double SliceDir
        {
            get
            {
                return _SliceDir;
            }
            set
            {
                _SliceDir = value;
            }
        }

        public double Diameter
        {
            get
            {
                return _DrillDiameter;
            }
            set
            {
                // SetDrillDiamter also copies the diameter into the design loading, which keeps
                // Verify's diameter check satisfied.
                SetDrillDiamter(value);
            }
        }

        public double DesignAngle
        {
            get
            {
                return _DesignAngle;
            }
            set
            {
                _DesignAngle = value;
            }
        }

        public double DesignBearing
        {
            get
            {
                return _DesignBearing;
            }
            set
            {
                _DesignBearing = value;
            }
        }

        public double DesignLength
        {
            get
            {
                return _DesignLength;
            }
            set
            {
                // SetDesignLength keeps the actual length in step in design mode and otherwise
                // recomputes backfill.
                SetDesignLength(value);
            }
        }

        public double? DipLength
        {
            get
            {
                // Latest dipped depth from the depth history, or null when no depth has been
                // recorded.
                return GetDipLength();
            }
        }

        public T3DVector DesignCoords
        {
            get
            {
                // Returned by reference; callers that change it change the stored design collar.
                return _DesignCoords;
            }
        }

        public virtual void RemoveFromHarness() { }

        public virtual void InsertInHarnessAfter(BaseHole node) { }

        public bool CollarKnown
        {
            get
            {
                return _CollarKnown;
            }
            set
            {
                _CollarKnown = value;
            }
        }

        public double Backfill
        {
            get
            {
                // Goes through GetBackfill and is 0 unless backfill is enabled and over tolerance;
                // DesignBackfill below returns the raw stored difference.
                return GetBackfill();
            }
            set
            {
                _Backfill = value;
            }
        }

        public double DesignBackfill
        {
            get
            {
                return _Backfill;
            }
            set
            {
                _Backfill = value;
            }
        }

        public bool UseBackfill
        {
            // The getter comes from the virtual GetUseBackfill, which here reads the hole-type
            // defaults; the setter only stores the field, which is saved to XML and copied by
            // AssignData.
            get { return GetUseBackfill(); }
            set { _UseBackfill = value; }
        }

        public double Redrill
        {
            get
            {
                double drill;
                // Zero unless the hole is shorter than design by more than the redrill tolerance
                // (see GetRedrillMetric).
                GetRedrillMetric(out drill);
                return drill;
            }
        }

        public double SubDrill
        {
            get
            {
                return _SubDrill;
            }

            set
            {
                _SubDrill = value;
            }
        }

        public double BenchHeight
        {
            get
            {
                return _BenchHeight;
            }
            set
            {
                _BenchHeight = value;
            }
        }

        public double ToeRL
        {
            get
            {
                return _ToeRL;
            }

            set
            {
                _ToeRL = value;
            }
        }

        public bool MaintainTrack
        {
            get
            {
                return _MaintainTrack;
            }

            set
            {
                _MaintainTrack = value;
            }
        }

        public double AmtWater
        {
            get
            {
                // Returns the full hole length while the wet state is UnknownWater; AmtWaterEx
                // below gives the stored amount.
                return GetAmtWater();
            }
            set
            {
                _AmtWater = value;
            }
        }

        public double WetSides
        {
            get
            {
                // Same rule as AmtWater: the whole length counts as wet sides while the water
                // state is unknown.
                return GetWetSides();
            }
            set
            {
                _WetSides = value;
            }
        }

        public double AmtWaterEx
        {
            get
            {
                return _AmtWater;
            }
            set
            {
                _AmtWater = value;
            }
        }

        public double WetSidesEx
        {
            get
            {
                return _WetSides;
            }
            set
            {
                _WetSides = value;
            }
        }
        
        public WetStateType WetState
        {
            get
            {
                return _WetState;
            }
            set
            {
                _WetState = value;
            }
        }

        public bool IsWetState
        {
            get
            {
                // True only for UnknownWater; NotMeasured, NoWater and KnownWater all give false.
                return _WetState == WetStateType.UnknownWater;
            }
        }

        public bool IsWet
        {
            get
            {
                // Wet when water is unknown, or known with a positive amount; KnownWater with 0 m
                // of water counts as dry.
                return _WetState == WetStateType.UnknownWater || (_WetState == WetStateType.KnownWater && _AmtWater > 0.0);
            }
        }

        public double? DepthToWater
        {
            get
            {
                // Only KnownWater gives a number: Length 12 and AmtWater 3 give 9, and a water
                // amount above the collar is floored to 0.
                switch (_WetState)
                {
                    case WetStateType.UnknownWater:
                    case WetStateType.NoWater:
                    case WetStateType.NotMeasured:
                        return null;
                    case WetStateType.KnownWater:
                        return Math.Max(0, _Length - _AmtWater);
                    default:
                        return null;
                }
            }
            set
            {
                // Null clears the measurement back to NotMeasured with no water.
                if (value == null)
                {
                    _AmtWater = 0;
                    _WetState = WetStateType.NotMeasured;
                }
                else
                {
                    // A depth within 0.01 of the hole length puts the water at the toe, so the
                    // hole is dry: with Length 12, 11.995 gives NoWater while 9 gives AmtWater 3
                    // and KnownWater.
                    if (Math.Abs((double) value - _Length) < 0.01)
                    {
                        _AmtWater = 0;
                        _WetState = WetStateType.NoWater;
                    }
                    else
                    {
                        // Depths beyond the hole length are floored to 0 water but still mark the
                        // hole KnownWater.
                        _AmtWater = Math.Max(0, _Length - (double) value);
                        _WetState = WetStateType.KnownWater;
                    }
                }
            }
        }

        public double Temperature
        {
            get
            {
                return _Temperature;
            }

            set
            {
                _Temperature = value;
            }
        }

        public double? SpecificEnergy
        {
            get
            {
                return _SpecificEnergy;
            }
            set
            {
                _SpecificEnergy = value;
            }
        }

        public DrillingMethodType DrillMethod
        {
            get
            {
                return _DrillMethod;
            }
            set
            {
                _DrillMethod = value;
            }
        }

        public bool DrillFromBench
        {
            get
            {
                return _DrillFromBench;
            }
            set
            {
                _DrillFromBench = value;
            }
        }

        public int DrillSurface
        {
            get
            {
                return _DrillSurface;
            }
            set
            {
                _DrillSurface = value;
            }
        }

        public abstract Color ExceptionColour(int exceptionMode);
        public abstract TextBlock GetExceptionLegendText(Color foreColor, Color backColor,int mode);
        public abstract IViewObject GetExceptionViewObject(IDataView viewer, int exceptionType, bool showLabels);
        public abstract void SetHoleException(int exceptionType);

        public int HoleException
        {
            // Read only here; SetHoleException in subclasses changes it.
            get { return _HoleException; }
        }

        public double HorizontalAngle
        {
            get 
            {
                // Arcsine of the toe's X offset over the length: a 10 m hole whose toe sits 1 m
                // along X gives asin(0.1) ≈ 0.1002 rad; holes shorter than 0.001 return 0 to avoid
                // dividing by zero. SetAngles is the inverse.
                T3DVector tmp = ToePt - Coords;
                if (Math.Abs(Length) >= 0.001)
                    return Math.Asin(tmp.X / Length);
                return 0;
            }
        }

        public double VerticalAngle
        {
            get
            {
                // Same as HorizontalAngle but from the Y offset, so a toe 2 m along Y on a 10 m
                // hole gives asin(0.2).
                T3DVector tmp = ToePt - Coords;
                if (Math.Abs(Length) >= 0.001)
                    return Math.Asin(tmp.Y / Length);
                return 0;
            }
        }

        public HoleLoading Loading
        {
            get { return _Loading; }
            // Copies into the existing loading so references held elsewhere keep seeing current
            // data.
            set { _Loading.AssignData(value); }
        }

        public HoleLoading ActualLoading
        {
            get
            {
                // Lazily rebuilt without inferred actuals; the cache is cleared by
                // RebuildActualLoading and ClearHistories.
                if (_ActualLoading == null)
                    RebuildActualLoading(false, true);
                return _ActualLoading;
            }
        }

        public MeasureHistory<Int32> MaterialHistory
        {
            get { return _MaterialHistory; }
        }

        public MeasureHistory<Double> TempHistory
        {
            get { return _TempHistory; }
        }

        public MeasureHistory<Double> DepthHistory
        {
            get { return _DepthHistory; }
        }

        public MeasureHistory<Double> DepthToWaterHistory
        {
            get { return _DepthToWaterHistory; }
        }

        public MeasureHistory<Double> WetSideHistory
        {
            get { return _WetSideHistory; }
        }

        public MeasureHistory<String> CommentHistory
        {
            get { return _CommentHistory; }
        }

        public MeasureHistory<String> EBSDetonatorHistory
        {
            get { return _EBSDetonatorHistory; }
        }

        public MeasureHistory<HoleLoading> LoadingHistory
        {
            get { return _LoadingHistory; }
        }

        public MeasureHistory<WetStateType> WetStateHistory
        {
            get { return _WetStateHistory; }
        }

        public MeasureHistory<DeckTransType> LoadingTransHistory
        {
            get { return _LoadingTransHistory; }
        }

        public MeasureHistory<IntersectTransType> IntersectsHistory
        {
            get { return _IntersectsHistory; }
        }

        public string BMLCreatedBy
        {
            get {
                return _BMLCreatedBy;
            }
            set
            {
                _BMLCreatedBy = value;
            }
        }

        public List<FileAttachment> Attachments
        {
            get { return _Attachments; }
        }

        public HoleFiringType HoleFiringState
        {
            get
            {
                return _HoleFiringState;
            }
            set
            {
                _HoleFiringState = value;
            }
        }

        public bool HoleFiringOverlap
        {
            get
            {
                return _HoleFiringOverlap;
            }
            set
            {
                _HoleFiringOverlap = value;
            }
        }

        public uint HoleFiringDeckOverlap
        {
            get
            {
                return _HoleFiringDeckOverlap;
            }
            set
            {
                _HoleFiringDeckOverlap = value;
            }
        }

        public T3DVector GradePt
        {
            get { return _GradePt; }
            // Both point setters copy coordinates into the stored vectors; CalcToePoints
            // overwrites them on the next geometry change.
            set { _GradePt.AssignData(value); }
        }

        public T3DVector ToePt
        {
            get { return _ToePt; }
            set { _ToePt.AssignData(value); }
        }

        public double Grade
        {
            get
            {
                // Depth down the track to grade: a 12 m design length with 1.5 m subdrill gives
                // 10.5, the same value CalcToePoints uses for GradePt and the loading's grade.
                return _DesignLength - _SubDrill;
            }
        }

        public double LowerBackfill
        {
            get
            {
                // Coal backfill length at the bottom deck, capped at the reported backfill (see
                // GetBackFill2).
                return GetBackFill2();
            }
        }

        public HoleLoading FinalLoading
        {
            get
            {
                // Builds a fresh clone with equal decks joined on every read, so edits to the
                // result never reach the design loading.
                return GetFinalLoading();
            }
        }

        public ChargeInfo[] Charges
        {
            get { return _Charges; }
        }

        public InitPointInfo[] InitPoints
        {
            get { return _InitPoints; }
        }

        public double FirstFiringTime
        {
            get { return _FirstFiringTime; }
        }

        public int FirstFiringCharge
        {
            get { return _FirstFiringCharge; }
        }

        public List<T3DVector> CoordsList
        {
            get { return GetCoordsList(); }
        }

        public bool HasSavedInitatorTimes
        {
            get
            {
                if (_SaveInitTimes == null)
                    return false;
                // True when any saved initiator time is defined; null arrays mean nothing was ever
                // saved.
                return _SaveInitTimes.Any(x => x != ISResource.EBS_UNDEF_TIME);
            }
        }

        #region Get and Set Functions

        public T3DVector GetToePoint()
        {
            // Uses the stored toe unless it lies within about 0.316 of the origin (squared
            // magnitude 0.1), in which case the toe is computed from collar, angle, bearing and
            // length: a vertical 12 m hole from Z 100 gives Z 88.
            if (_ToePt.MagnitudeSqr() > 0.1)
                return _ToePt;

            double l = _Length * Math.Sin(_Angle);
            return _Coords + new T3DVector(l * Math.Sin(_Bearing), l * Math.Cos(_Bearing), -_Length * Math.Cos(_Angle));
        }

        public void SetAngles(double horizAngle, double vertAngle)
        {
            // dx and dy are the horizontal toe offsets implied by the two angles; with Length 10,
            // sin(horizAngle) 0.3 and sin(vertAngle) 0.4 give dx 3 and dy 4.
            double dx = Math.Sin(horizAngle) * Length;
            double dy = Math.Sin(vertAngle) * Length;
            // Both offsets under 1 mm mean a vertical hole, whose bearing is undefined, so both
            // angles are set to 0.
            if (Math.Abs(dx) < 0.001 && Math.Abs(dy) < 0.001)
            {
                Angle = 0;
                Bearing = 0;
                return;
            }
            // Continuing the example, the 5 m offset over length 10 gives Angle asin(0.5) = 30°
            // and Bearing π/2 − atan2(4, 3) ≈ 36.87°; each setter rebuilds the toe.
            Angle = Math.Asin(Math.Sqrt(dx * dx + dy * dy) / Length);
            Bearing = Math.PI / 2.0 - Math.Atan2(dy, dx);
        }

        public bool HasEBSLogged()
        {
            // Logged means an electronic initiator that carries a detonator ID other than 0.
            foreach (InitiationPoint pt in _Loading.InitPoints)
            {
                if (pt.Selector.IsEBS() && pt.IkonID != 0)
                    return true;
            }
            return false;
        }

        #region History For Reporting
        protected virtual void RebuildInferredActuals()
        {
            // Placeholder first-load entries are the SP5USR comment entries with an empty value;
            // HasActualChargingData ignores exactly these.
            var firstLoads= _LoadingTransHistory.Measurements("SP5USR").Where(x => string.Equals(x.PropertyName, "comment")).Where(x => string.IsNullOrEmpty(x.PropertyValue)).ToList();
            if (firstLoads.Any())
            {
                // All replacements take the earliest placeholder timestamp so they stay ahead of
                // real charging entries in time.
                var firstLoadDate = firstLoads.Min(x => x.Timestamp);
                foreach (var firstLoad in firstLoads)
                {
                    // The old placeholders are removed first so repeated rebuilds do not pile up
                    // entries.
                    _LoadingTransHistory.RemoveMeasurement(firstLoad.MeasurementGuid, firstLoad.Timestamp, firstLoad.SetBy, firstLoad.DataItem);
                }
                // Adds one empty comment placeholder per current design deck, numbered from the
                // deck count down to 1, so the set follows the loading's present deck count.
                for (var i = Loading.Decks.Count; i >= 1; i--)
                {
                    LoadingTransHistory.AddMeasurement(Guid.NewGuid(),firstLoadDate,"SP5USR", new DeckTransType(i, "comment", string.Empty));
                }

            }
        }
        #endregion
        #region ResetDesign
        public void RevertDesignMode()
        {
            // Old depth and temperature readings are set aside before the actuals are overwritten
            // with the design geometry.
            _DepthHistory.IgnoreOldMeasurements();
            _TempHistory.IgnoreOldMeasurements();
            // Copies design geometry back over the actuals directly, without the property setters,
            // so no backfill or loading sync runs here.
            _Length = _DesignLength;
            _Angle = _DesignAngle;
            _Bearing = _DesignBearing;
            _Coords.AssignData(_DesignCoords);
            _DesignMode = true;
            _HoleState = HoleStateType.Designed;
        }

        public void StopIgnoringOldMeasurements()
        {
            if (_DepthHistory != null)
                _DepthHistory.StopIgnoringOldMeasurements();
            if (_TempHistory != null)
                _TempHistory.StopIgnoringOldMeasurements();
        }

        public virtual void ClearHistories()
        {
            _MaterialHistory.Clear();
            _IntersectsHistory.Clear();
            _DepthHistory.Clear();
            // Goes through SetLength while the old design mode is still in force; since the length
            // equals the design length, backfill comes out 0 either way.
            Length = DesignLength;
            _DepthToWaterHistory.Clear();
            _AmtWater = 0;
            _CommentHistory.Clear();
            _Comment = "";
            _TempHistory.Clear();
            _Temperature = UNKNOWN_TEMPERATURE;
            _WetSideHistory.Clear();
            _WetSides = 0;
            _WetStateHistory.Clear();
            // A cleared hole reads NoWater, unlike a newly built hole, which starts NotMeasured.
            _WetState = WetStateType.NoWater;
            _LoadingHistory.Clear();
            _LoadingTransHistory.Clear();
            _EBSDetonatorHistory.Clear();
            _DesignMode = true;
            _HoleState = HoleStateType.Designed;
            // Dropping the cache makes the next ActualLoading read rebuild it.
            _ActualLoading = null;
        }
        #endregion
        public double GetCosX()
        {
            // GetCosX, GetCosY and GetCosZ form the unit direction of the track, (sin A·sin B, sin
            // A·cos B, −cos A); GetPositionDownHole scales the same vector.
            return Math.Sin(Angle) * Math.Sin(Bearing);
        }

        public double GetCosY()
        {
            return Math.Sin(Angle) * Math.Cos(Bearing);
        }

        public double GetCosZ()
        {
            return -Math.Cos(Angle);
        }

        public double StemmingDepth()
        {
            // Only the top deck counts, and only when its explosive is flagged as stemming.
            if (_Loading.IsEmpty)
                return 0;
            if (_Loading.Decks[0].Explosive == null || _Loading.Decks[0].Explosive.Stemming == false)
                return 0;
            return _Loading.Decks[0].Length;
        }

        public double StemmingDepth2()
        {
            if (_Loading.IsEmpty)
                return 0;
            double stemmingDepth = 0;
            // Adds stemming decks from the collar down and stops at the first non-stemming or air
            // deck, or at a pillow deck below the top: 3 m and 1 m of stemming above 5 m of
            // explosive give 4.
            for (int i = 0; i < _Loading.Decks.Count; i++)
            {
                if (!_Loading.Decks[i].Explosive.Stemming || _Loading.Decks[i].Explosive.IsAir())
                    break;

                if (i > 0)
                {
                    if (_Loading.Decks[i].IsPillow)
                        break;
                }
                stemmingDepth += Loading.Decks[i].Length;
            }
            return stemmingDepth;
        }

        public double BackFill2()
        {
            if (_Loading.IsEmpty)
                return 0;
            double fillDepth = 0;
            // Walks up from the bottom deck summing stemming decks and stops at a non-stemming,
            // empty or air-bag deck; the top deck is never included, so [3 m stem, 6 m explosive,
            // 2 m stem, 1 m stem] gives 3.
            for (int i = _Loading.NumDecks - 1; i > 0; i--)
            {
                if (!_Loading.Decks[i].IsStemming || _Loading.Decks[i].IsEmpty ||
                    HoleLoadingDeck.ExplosiveType(_Loading.Decks[i].Explosive) == DeckExplosiveType.AirBagDeck)
                    break;

                fillDepth += _Loading.Decks[i].Length;
            }
            return fillDepth;
        }

        public virtual double GetHoleDepth(bool useBoreTrak)
        {
            // The base class ignores useBoreTrak and returns the straight-line length.
            return Length;
        }

        public virtual T3DVector GetPositionDownHole(double depth)
        {
            // Unit vector along the straight track; depth 5 on a vertical hole from Z 100 gives Z
            // 95.
            T3DVector tmp = new T3DVector(Math.Sin(_Bearing) * Math.Sin(_Angle),
                Math.Cos(_Bearing) * Math.Sin(_Angle), -Math.Cos(_Angle));
            tmp.Scale(depth);
            return Coords.Add(tmp);
        }

        public virtual T3DVector GetDesignPointDownHole(double depth,bool useBoretrack)
        {
            // The design toe is taken from the current collar with the design angle, bearing and
            // length, so a moved collar keeps the design track shape.
            T3DVector pt2 = DesignTrackToe();

            // Depths beyond the actual length return the design toe rather than a point further
            // along.
            if (depth > Length)
                return pt2;

            return T3DVector.FindIntermediateAtStep(Coords, pt2, depth);
        }

        public virtual T3DVector GetPointDownHole(double depth, bool useBoretrack)
        {
            // Interpolates along the actual collar-to-toe segment; useBoretrack has no effect in
            // this class.
            return T3DVector.FindIntermediateAtStep(Coords, ToePt, depth);
        }

        public virtual T3DVector CalculatePointAtElevation(double elevation,bool useActual)
        {
            T3DVector toePt;
            if (useActual)
                toePt = ToePt;
            else
                toePt = DesignTrackToe();

            // Null comes back for an elevation above the collar, below the toe, or for a hole with
            // less than 1 mm of vertical drop.
            if (elevation > _Coords.Z)
                return null;	// Cannot collar below toe!
            if (Math.Abs(_Coords.Z - toePt.Z) < 0.001)
                return null; // Cannot have height if hole is horizontal

            if (elevation < toePt.Z)
                return null;		// Not possible for non-vertical holes

            // The fraction is the share of the vertical drop: collar Z 100, toe Z 88 and elevation
            // 94 give (100 − 94) / 12 = 0.5, the midpoint of the hole.
            return T3DVector.FindIntermediate(Coords, toePt, (_Coords.Z - elevation) / (_Coords.Z - toePt.Z));
        }

        /// <summary>
        ///    Unprogram all initiators
        /// </summary>
        public void UnProgramEBS()
        {
            // After the loading clears its programmed times, the horizon states are reset and
            // timing is recalculated so Charges reflects the change.
            _Loading.UnProgramEBS();
            ClearHorizonProgramState();
            CalcInholeTiming();
        }

        /// <summary>
        ///    Unprogram all initiators in a horizon
        /// </summary>
        public void UnProgramEBSHorizon(int horizon)
        {
            // A horizon below 1 means every horizon; otherwise the zero-based HorizonProgramState
            // slot horizon − 1 is marked unprogrammed, so horizon 2 clears slot 1.
            if (horizon < 1)
            {
                UnProgramEBS();
            }
            else
            {
                _Loading.UnProgramEBSHorizon(horizon);
                HorizonProgramState[horizon - 1] = HoleProgramState.Unprogrammed;
            }

            CalcInholeTiming();
        }

        public void EmptyHole(bool provUndo, bool force)
        {
            if (!force)
            {
                // A manually edited loading is kept unless force is set.
                if (_Loading.ManuallyEditted)
                    return;
            }

            // Times are saved before the loading is cleared so RestoreInitiatorTimes can reapply
            // them once the hole is reloaded.
            SaveInitiatorTimes();
            // Ties attached to in-hole initiation points are removed walking the list from the
            // end, so entries removed by Delete do not shift ones still to visit.
            for (int i = _ForwardTies.Count - 1; i >= 0; i--)
            {
                if (_ForwardTies[i].InitiationPt != null)
                    _ForwardTies[i].Delete(provUndo, false);
            }

            _Loading.EmptyHole();
            // The emptied loading is resized to the current hole length.
            _Loading.Length = _Length;
            UpdateLoggingExceptions();
            // Exceptions are recomputed from the now empty initiation points, and the actual
            // loading is rebuilt at once together with the inferred placeholders.
            RebuildActualLoading(true,true);
        }

        public ChargeInfo FindChargeAtDeckIndex(int deckIndex)
        {
            if (deckIndex < 0 || deckIndex >= Loading.Decks.Count)
                return null;
            var loadingDeckAt = Loading.Decks[deckIndex];
            // The deck's midpoint picks the charge: a deck from 2 m to 6 m maps to the first
            // charge whose range covers 4 m, or null if none does; charges come from the last
            // CalcInholeTiming.
            var midDeck = (loadingDeckAt.DeckStart + loadingDeckAt.DeckEnd)/2;
            var chargeInfo =
                Charges.FirstOrDefault(x => midDeck <= x.EndDepth && midDeck >= x.StartDepth);
                
            return chargeInfo;
        }

        public void CheckForValidLoadingElseClear(bool provUndo)
        {
            bool clear = false;
            foreach (HoleLoadingDeck d in _Loading.Decks)
            {
                // Any deck of zero or negative length empties the whole loading, forced past the
                // manual-edit check.
                if (d.Length <= 0)
                    clear = true;
            }

            if (clear)
                EmptyHole(provUndo, true);
        }

        public bool ChargeInHorizonLoc(int iCharge, double startloc, double endloc)
        {
            if (iCharge < 0 || iCharge >= Charges.Length)
                return false;
            // Locations are fractions of the loading length, so on a 10 m loading a charge centred
            // at 7 m (0.7) falls in a 0.5..1.0 range.
            return (Charges[iCharge].MidLocation >= startloc && Charges[iCharge].MidLocation <= endloc);
        }

        public int NumChargesHorizonLoc(double startLoc, double endLoc)
        {
            // Counts charges whose midpoint fraction lies within the inclusive range.
            int nCharges = 0;
            foreach (ChargeInfo chgInfo in Charges)
                if (chgInfo.MidLocation >= startLoc && chgInfo.MidLocation <= endLoc)
                    nCharges++;
            return nCharges;
        }

        public bool VerifyLoading(out string errorMsg)
        {
            return _Loading.VerifyLoading(false, out errorMsg);
        }

        public void UpdateLoggingExceptions()
        {
            // Keeps only the two lowest bits and rebuilds the rest from the flags of the
            // electronic initiators below; several flags share a bit, so a blockage sets 8 and
            // both missing-extra flags set 4.
            LoggingException &= 3;
            foreach (InitiationPoint pt in _Loading.InitPoints)
            {
                if (pt.Selector.IsEBS())
                {
                    if (pt.IkonFlag == FLAG_BLOCKAGE)
                        LoggingException |= 8;
                    if (pt.IkonFlag == FLAG_EXTRADET)
                        LoggingException |= 2;
                    if (pt.IkonFlag == FLAG_EXTRAHOLE)
                        LoggingException |= 1;
                    if (pt.IkonFlag == FLAG_MISSING)
                        LoggingException |= 4;
                    if (pt.IkonFlag == FLAG_NOHOLE)
                        LoggingException |= 16;
                    if (pt.IkonFlag == FLAG_NOLOG)
                        LoggingException |= 32;
                    if (pt.IkonFlag == FLAG_DELETED)
                        LoggingException |= 64;
                    if (pt.IkonFlag == FLAG_NOTDRILLED)
                        LoggingException |= 16;
                    if (pt.IkonFlag == FLAG_CANNOTLOG)
                        LoggingException |= 32;
                    if (pt.IkonFlag == FLAG_EXTRADETMISSING)
                        LoggingException |= 4;
                    if (pt.IkonFlag == FLAG_EXTRAHOLEMISSING)
                        LoggingException |= 4;

                }
            }
        }

        public bool IsMisfireException()
        {
            // Compares whole values rather than masking, so it is true only when the mask equals
            // 4, 8, 16 or 32; a hole with both 8 and 16 set (24) returns false.
            return LoggingException == 8 || LoggingException == 16
                || LoggingException == 4 || LoggingException == 32 || LoggingException == 16;
        }

        protected virtual HoleLoading GetActualLoading(bool dontClear)
        {
            
            // The base class only builds an empty actual loading carrying the design diameter,
            // length, dipped length and grade; subclasses that override it supply the charged
            // decks, and dontClear is not used here.
            HoleLoading temp = new HoleLoading()
            {
                Diameter = _Loading.Diameter,
                Length = _Loading.Length,
                DippedLength = _Loading.DippedLength,
                Grade = DesignLength - _SubDrill,
                LoadingType = HoleLoadingType.Actual
            };
            temp.VerifyDecking();
            return temp;
        }

        public void RebuildActualLoading(bool rebuildInferredActuals=false,bool rebuildNow = false)
        {
            // Always drops the cache; with neither flag set, the next ActualLoading read rebuilds
            // it.
            _ActualLoading = null;
            if (rebuildInferredActuals)
            {
                // Rewriting the placeholders changes the actual data, so the rebuild is forced
                // immediately.
                RebuildInferredActuals();
                rebuildNow = true;
            }
            if (rebuildNow)
                _ActualLoading = GetActualLoading(false);
        }

        /// <summary>
        /// 		Set Initiator Timings relative to the event time of this Node.
        /// </summary>
        /// <param name="value"></param>
        /// <param name="iHorizon"></param>
        public override void SetHorizonProgramTime(double value, int iHorizon)
        {
            // Applies the configured inter- and intra-deck increments.
            SetHorizonProgramTime(value, iHorizon, true);
        }

        public override bool CheckForViewCulling(IEditView editor)
        {
            // A hole is culled only when both its collar and its toe lie outside the clip box.
            return editor.CheckPointInClipBox(_Coords) == false &&
                       editor.CheckPointInClipBox(ToePt) == false;
        }

        /// <summary>
        ///    Set the program time of all EBS detonators on the hole
        ///    to specified value.
        /// </summary>
        /// <param name="value"></param>
        /// <param name="iHorizon"></param>
        /// <param name="useIncrements"></param>

        public virtual void SetHorizonProgramTime(double value, int iHorizon, bool useIncrements)
        {
            // The base sets the node's program time first; the offsets below are then applied to
            // the electronic initiators.
            base.SetHorizonProgramTime(value, iHorizon);
            double ofs = 0;
            double ofu = 0;
            if (useIncrements)
            {
            
                // Delays are signed by direction: Up adds the configured delay, Down subtracts it
                // and any other method adds nothing, so an inter-deck delay of 5 set to Down gives
                // ofs −5.
                if (BlastContext.Context.SPDesignData.EBSInterDeckMethod == DelayFiringMethod.Up)
                    ofs = BlastContext.Context.SPDesignData.EBSInterDeckDelay;
                else if (BlastContext.Context.SPDesignData.EBSInterDeckMethod == DelayFiringMethod.Down)
                    ofs = -BlastContext.Context.SPDesignData.EBSInterDeckDelay;
                if (BlastContext.Context.SPDesignData.EBSIntraDeckMethod == DelayFiringMethod.Up)
                    ofu = BlastContext.Context.SPDesignData.EBSIntraDeckDelay;
                else if (BlastContext.Context.SPDesignData.EBSIntraDeckMethod == DelayFiringMethod.Down)
                    ofu = -BlastContext.Context.SPDesignData.EBSIntraDeckDelay;
            }

            // Electronic times are written into the loading, then per-charge timing is rebuilt and
            // calculated data invalidated for undo.
            _Loading.SetEBSTimes(value, BlastContext.Context.SPDesignData.EBSUseOffsets, ofs, ofu, iHorizon);
            CalcInholeTiming();
            Invalidate(UndoOperation.UndoOperationType.CalcDataInvalid);
        }

        /// <summary>
        ///      Set Initiator Timings relative to the event time of this Node.
        /// </summary>
        /// <param name="value"></param>
        /// <param name="iHorizon"></param>
        public void AddHorizonProgramTime(double value, int iHorizon)
        {
            SetInitPointHorizons();
            // The node time is floored at 0, but the full increment is still added to the
            // loading's electronic times.
            _ProgramTime += value;
            if (_ProgramTime < 0)
                _ProgramTime = 0;

            _Loading.AddEBSTimes(value, iHorizon);
            CalcInholeTiming();
            Invalidate(UndoOperation.UndoOperationType.CalcDataInvalid);
        }

        protected override void SetProgramTime(double time)
        {
            // Same offsets as SetHorizonProgramTime with increments, applied to the active
            // horizon.
            base.SetProgramTime(time);
            double ofs = 0;
            double ofu = 0;
            if (BlastContext.Context.SPDesignData.EBSInterDeckMethod == DelayFiringMethod.Up)
                ofs = BlastContext.Context.SPDesignData.EBSInterDeckDelay;
            else if (BlastContext.Context.SPDesignData.EBSInterDeckMethod == DelayFiringMethod.Down)
                ofs = -BlastContext.Context.SPDesignData.EBSInterDeckDelay;
            if (BlastContext.Context.SPDesignData.EBSIntraDeckMethod == DelayFiringMethod.Up)
                ofu = BlastContext.Context.SPDesignData.EBSIntraDeckDelay;
            else if (BlastContext.Context.SPDesignData.EBSIntraDeckMethod == DelayFiringMethod.Down)
                ofu = -BlastContext.Context.SPDesignData.EBSIntraDeckDelay;


            _Loading.SetEBSTimes(time, BlastContext.Context.SPDesignData.EBSUseOffsets, ofs, ofu,BlastContext.Context.ActiveHorizon);
            CalcInholeTiming();
            Invalidate(UndoOperation.UndoOperationType.CalcDataInvalid);
        }

        /// <summary>
        ///    Set EBS IDs
        /// </summary>
        /// <param name="ids">List of EBS Ids strings (Hex)</param>
        public virtual void SetEBSIds(string[] ids)
        {
           
            // Only holes that already hold electronic initiators take IDs; others just
            // recalculate.
            if (ContainsEBS() && Loading.NumInitPoints > 0)
            {
                int n = ids.Length;
                for (int i = 0; i < n; i++)
                {
                    if (i < Loading.NumInitPoints)
                    {
                        // IDs are filled from the deepest initiation point upward: with three
                        // points, ids[0] goes to the deepest and ids[2] to the shallowest.
                        InitiationPoint pt = Loading.InitPointsByDepth(Loading.NumInitPoints - i - 1);
                        uint detid;
                        // Hex text that fails to parse stores EBS_UNDEF_ID rather than leaving the
                        // old ID.
                        if (uint.TryParse(ids[i], NumberStyles.HexNumber, CultureInfo.InvariantCulture.NumberFormat,
                            out detid))
                            pt.IkonID = detid;
                        else
                            pt.IkonID = ISResource.EBS_UNDEF_ID;
                    }
                    else
                    {
                        // More IDs than points adds new points copying the selector, depth and
                        // deck of the first initiation point.
                        InitiationPoint pt = new InitiationPoint(Loading.InitPoints[0].Selector,
                            Loading.InitPoints[0].Depth);
                        Loading.AddInitPt(pt, Loading.InitPoints[0].DeckInx);
                        uint detid;
                        if (uint.TryParse(ids[i], NumberStyles.HexNumber, CultureInfo.InvariantCulture.NumberFormat,
                            out detid))
                            pt.IkonID = detid;
                        else
                            pt.IkonID = ISResource.EBS_UNDEF_ID;
                    }
                }
            }
            // InvalidateCalculations reruns CalcInholeTiming and invalidates timing, quantities
            // and markout.
            InvalidateCalculations();
        }

        /// <summary>
        ///  Get the First In-Hole time for the given horizon
        /// </summary>
        /// <param name="horizon"></param>
        /// <returns></returns>
        public double FirstIkonTime(int horizon)
        {
            // MAX_FIRING_TIME comes back when no programmed electronic initiator sits in the
            // horizon.
            double ret = MAX_FIRING_TIME;

            for (int i = 0; i < _Loading.NumInitPoints; i++)
            {
                InitiationPoint pt = _Loading.InitPointsByDepth(i);
                if (pt.Selector != null)
                {
                    if (pt.Selector.IsEBS())
                    {
                        if (pt.ProgramTime != ISResource.EBS_UNDEF_TIME &&
                            pt.Horizon == horizon && pt.ProgramTime < ret)
                            ret = pt.ProgramTime;
                    }
                }
            }
            return ret;
        }

        /// <summary>
        ///    Save Initiator Times between Programming sessions
        /// </summary>
        public virtual void SaveInitiatorTimes()
        {
            
            // Horizons are refreshed first so the saved horizon numbers match the current loading.
            SetInitPointHorizons();
            // Each array is sized to the current initiation point count and indexed in depth
            // order.
            _SaveInitHorizons = new int[_Loading.NumInitPoints];
            _SaveInitOfs = new double[_Loading.NumInitPoints];
            _SaveInitTimes = new double[_Loading.NumInitPoints];
            _SaveInitDecks = new int[_Loading.NumInitPoints];
            _SaveIkonIDs = new uint[_Loading.NumInitPoints];
            _SaveIkonData = new int[_Loading.NumInitPoints][];
            _SaveMissingIkon = new int[_Loading.NumInitPoints];
            for (int i = 0; i < _Loading.NumInitPoints; i++)
            {
                InitiationPoint pt = _Loading.InitPointsByDepth(i);
                // Non-electronic and unprogrammed points save EBS_UNDEF_TIME with offset 0, but
                // their horizon, horizon index, ID, detonator data and flag are saved regardless.
                _SaveInitTimes[i] = ISResource.EBS_UNDEF_TIME;
                _SaveInitOfs[i] = 0;
                _SaveInitHorizons[i] = pt.Horizon;
                _SaveInitDecks[i] = pt.HorizonIndex;
                _SaveIkonIDs[i] = pt.IkonID;
                _SaveIkonData[i] = pt.DetData;
                _SaveMissingIkon[i] = pt.IkonFlag;
                if (pt.Selector != null)
                {
                    if (pt.Selector.IsEBS())
                    {
                        if (pt.ProgramTime != ISResource.EBS_UNDEF_TIME)
                        {
                            _SaveInitTimes[i] = pt.ProgramTime;
                            _SaveInitOfs[i] = pt.DesignOffset;
                        }
                    }
                }
                // Clearing Editted lets RestoreInitiatorTimes tell which points were edited after
                // the save.
                pt.Editted = false;
            }
        }

        /// <summary>
        ///    Restore Initiator Times between Programming sessions
        /// </summary>
        public virtual void RestoreInitiatorTimes()
        {
          
            if (_SaveInitTimes != null)
            {
                SetInitPointHorizons();

                // si walks the saved arrays from the deepest entry while i walks current points
                // from the deepest up; lash is the last horizon whose minimum was computed.
                int si = _SaveInitTimes.Length - 1;
                int lash = -1;
                double minTime = MAX_FIRING_TIME;

                bool strat = false;
                minTime = MAX_FIRING_TIME;
                for (int i = _Loading.NumInitPoints - 1; i >= 0; i--)
                {
                    InitiationPoint pt = _Loading.InitPointsByDepth(i);

                    // With strata timing, saved entries in deeper horizons than the current point
                    // are skipped, and each new horizon gets its own minimum of saved time minus
                    // design offset.
                    if (BlastContext.Context.SPDesignData.EBSStrataTiming)
                    {
                        strat = true;
                        while (si >= 0 && _SaveInitHorizons[si] > pt.Horizon)
                        {
                            si--;
                        }
                        if (si >= 0 && lash != _SaveInitHorizons[si])
                        {
                            minTime = MAX_FIRING_TIME;
                            // The minimum spans only the run of saved entries with the current
                            // point's horizon, stopping at the first entry of another horizon.
                            for (int i2 = si; i2 >= 0; i2--)
                            {
                                if (_SaveInitHorizons[i2] == pt.Horizon)
                                {
                                    if (_SaveInitTimes[i2] - _SaveInitOfs[i2] < minTime)
                                        minTime = _SaveInitTimes[i2] - _SaveInitOfs[i2];
                                }
                                else break;
                            }

                            lash = _SaveInitHorizons[si];
                        }
                    }
                    else
                    {
                        // Without strata timing one minimum over all saved entries is used,
                        // recomputed for each point with the same result.
                        for (int i2 = 0; i2 < _SaveInitTimes.Length; i2++)
                        {
                            if (_SaveInitTimes[i2] - _SaveInitOfs[i2] < minTime)
                                minTime = _SaveInitTimes[i2] - _SaveInitOfs[i2];
                        }
                    }

                    // Skips saved entries whose horizon index lies above the current point while
                    // the next shallower entry is still in the same horizon.
                    while (si > 0 && (_SaveInitDecks[si] < pt.HorizonIndex &&
                        _SaveInitHorizons[si - 1] == lash))
                        si--;

                    // Once the saved entries run out, shallower current points keep their present
                    // times.
                    if (si < 0)
                        break;

                    // A point edited since the save switches its horizon to manual timing.
                    if (pt.Editted)
                    {
                        SetHorizonToManual(pt.Horizon);
                    }

                    // Only points still flagged not logged, without a detonator ID, with an
                    // electronic selector and an undefined time are refilled.
                    if (pt.IkonFlag == 255 && pt.IkonID == ISResource.EBS_UNDEF_ID && pt.Selector != null)
                    {
                        if (pt.Selector.IsEBS())
                        {
                            if (pt.ProgramTime == ISResource.EBS_UNDEF_TIME && _SaveInitTimes[si] != ISResource.EBS_UNDEF_TIME)
                            {
                                if (!strat || _SaveInitHorizons[si] == pt.Horizon)
                                {
                                    // Auto-timed points with offsets take the horizon minimum plus
                                    // their own offset: saved 100 and 108 with offsets 0 and 8
                                    // give minimum 100, so a new point with offset 16 gets 116;
                                    // otherwise the saved time at the matching slot is copied.
                                    if (pt.AutoTime && BlastContext.Context.SPDesignData.EBSUseOffsets && minTime < MAX_FIRING_TIME)
                                    {
                                        pt.ProgramTime = minTime + pt.DesignOffset;
                                    }
                                    else
                                    {
                                        pt.ProgramTime = _SaveInitTimes[si];
                                    }

                                }


                            }
                        }
                    }

                    // Each current point consumes one saved slot.
                    si--;
                }
            }
        }

        public double ExplWeight
        {
            get { return _Loading.ExplosiveWeight; }
        }

        public string DrillMethodName
        {
            get
            {
                // DrillToLength and any other method fall through to the fixed-length name.
                return DrillMethod_Name(_DrillMethod);
            }
        }

        public static string DrillMethod_Name(DrillingMethodType _DrillMethod)
        {
            switch (_DrillMethod)
            {
                case DrillingMethodType.DrillToBenchHeight:
                    return StrResources.stDrillBenchHeight;
                case DrillingMethodType.DrillToFloor:
                    return StrResources.stDrillToFloor;
                case DrillingMethodType.DrillToRL:
                    return StrResources.stDrillToRL;
                default:
                    break;
            }
            return StrResources.stDrillFixedLength;
        }

        public string HoleStateName
        {
            get
            {
                return HoleState_Name(_HoleState);
            }
        }

        public static string HoleState_Name(HoleStateType holeState)
        {
            switch (holeState)
            {
                case HoleStateType.Dipped:
                    return StrResources.stDipped;
                case HoleStateType.Loaded:
                    return StrResources.stLoaded;
                case HoleStateType.Released:
                    return StrResources.stReleased;
                default:
                    // Every state other than Dipped, Loaded and Released is named Designed.
                    return StrResources.stDesigned;
            }
        }

        public double GetLastEBSTime()
        {
            return _Loading.GetLastEBSTime();
        }

        public virtual bool GetFiringCharge(out T3DVector location, out ChargeInfo charge)
        {

            location = null;
            charge = null;
            // No in-hole firing event means no charge and no location.
            if (!HasInHoleFiringEvent())
                return false;
            // Uses the charge picked by the last UpdateChargeFiringTimes.
            int i = _FirstFiringCharge;
            charge = _Charges[i];
            // Linear interpolation between collar and toe by the charge's mid fraction: 0.25 of a
            // vertical hole from Z 100 to Z 88 gives Z 97.
            double loc = charge.MidLocation, loc2 = 1.0 - loc;
            location = new T3DVector(Coords.X * loc2 + ToePt.X * loc,
                Coords.Y * loc2 + ToePt.Y * loc,
                Coords.Z * loc2 + ToePt.Z * loc);
            return true;
        }

        public virtual bool GetFiringCharge(out T3DVector location, int horizon)
        {
            location = null;
            int ncharges = 0;
            double firstLoc = 0;
            double lastLoc = 0;
            foreach (ChargeInfo chg in _Charges)
            {
                // Horizon 0 takes every charge; otherwise only charges in that horizon.
                if (horizon == 0 || chg.Horizon == horizon)
                {
                    ncharges++;
                    if (ncharges == 1)
                        firstLoc = chg.TopLocation;
                    lastLoc = chg.BottomLocation;
                }
            }

            if (ncharges == 0)
                return false;

            // The point lies midway between the top of the first matching charge and the bottom of
            // the last: fractions 0.2 and 0.8 give 0.5.
            double midLoc = (lastLoc + firstLoc) / 2.0, loc2 = 1.0 - midLoc;
            location = new T3DVector(Coords.X * loc2 + ToePt.X * midLoc,
                Coords.Y * loc2 + ToePt.Y * midLoc,
                Coords.Z * loc2 + ToePt.Z * midLoc);
            return true;
        }

        public void CalcInholeTiming()
        {
            // The node accumulators restart for each pass; SetInitPt adds surface delays to them
            // as it goes.
            NodeNominal = 0;
            NodeMean = 0;
            NodeVariance = 0;
            // Both arrays are rebuilt from scratch, sized by the loading's initiation point and
            // charge counts.
            _InitPoints = new InitPointInfo[_Loading.NumInitPoints];
            for (int i = 0; i < _InitPoints.Length; i++)
                _InitPoints[i] = new InitPointInfo();
            _Charges = new ChargeInfo[_Loading.NumberOfCharges()];
            for (int i = 0; i < _Charges.Length; i++)
                _Charges[i] = new ChargeInfo();

            // The sorted order defines the index of each _InitPoints entry, and the charge pass
            // below walks it expecting deck indexes to rise.
            IList<InitiationPoint> refSorted = _Loading.GetSortedInitPoints(true);

            // Tie-up direction decides which point gets no node delay: bottom-up processes from
            // the last sorted point, top-down from the first, and every later point adds its
            // surface delay to the running node total. With three top-down GoldDets whose Nom1 is
            // 25 and Nom2 500, nominal times come out 500, 525 and 550.
            if (_Loading.CollarTieUp == CollarTieMethod.BottomUp)
            {

                for (int i = refSorted.Count - 1; i > -1; i--)
                {
                    SetInitPt(i, refSorted, !(i == refSorted.Count - 1));
                }
            }
            else if (_Loading.CollarTieUp == CollarTieMethod.TopDown)
            {
                for (int i = 0; i < refSorted.Count; i++)
                {
                    SetInitPt(i, refSorted, !(i == 0));
                }
            }
            else
            {
                // Any other tie-up method adds no node delays at all.
                for (int i = 0; i < refSorted.Count; i++)
                    SetInitPt(i, refSorted, false);
            }

            // With nominal-only timing, or no blast context, the node mean is set to the nominal.
            if (BlastContext.Context == null || BlastContext.Context.SPDesignData.UseNomTimesOnly)
                _NodeMean = _NodeNominal;

            // Cord tracing spreads each timed non-cord initiation point's time along detonating
            // cord to cord points in the same and neighbouring decks, stopping at a stemming deck
            // with no upline.
            if (_Loading.CordTracing != null)
            {
                bool cordFiringPt = false;
                foreach (var t in _InitPoints)
                {
                    if ((t.InitPt.Selector.ItemType != SelectorType.Cord) && t.MeanTime != ISResource.EBS_UNDEF_TIME)
                    {
                        cordFiringPt = true;
                        // Downward pass: from the source's deck toward the toe.
                        for (int ideck = t.InitPt.DeckInx; ideck < _Loading.NumDecks; ideck++)
                        {
                            
                                if (!_Loading.Decks[ideck].Upline && _Loading.Decks[ideck].Explosive.Stemming) break;
                            

                            foreach (var t1 in _InitPoints)
                            {
                                // Cord arrival time grows with distance: a source at depth 10
                                // firing at 500 reaches a cord point at depth 7 with PropDel 0.15
                                // at 500.45.
                                double time = t.MeanTime + Math.Abs(t.InitPt.Depth - t1.InitPt.Depth) * _Loading.CordTracing.PropDel;
                                if (t!=t1 && t1.InitPt.Selector.ItemType == SelectorType.Cord && 
                                    t1.InitPt.DeckInx == ideck)
                                {
                                    // A cord point keeps the earliest arrival among all sources.
                                    if (t1.MeanTime == ISResource.EBS_UNDEF_TIME || t1.MeanTime > time)
                                    {
                                        t1.NomTime = t.NomTime;
                                        t1.MeanTime = time;
                                        if (BlastContext.Context != null && BlastContext.Context.SPDesignData.UseNomTimesOnly)
                                            t1.MeanTime = t1.NomTime;
                                        t1.Variance = Math.Pow(t.Variance, 2) + Math.Pow(Math.Abs(t.InitPt.Depth - t1.InitPt.Depth) * _Loading.CordTracing.PropDel * _Loading.CordTracing.PropCV / 100.0, 2.0);
                                        t1.EBS = t.EBS;
                                    }
                                }
                            }
                        }
                        // Upward pass: the same propagation from the deck above the source toward
                        // the collar.
                        for (int i = t.InitPt.DeckInx - 1; i > -1; i--)
                        {
                            if (!_Loading.Decks[i].Upline && _Loading.Decks[i].Explosive.Stemming) break;
                            foreach (var pdata1 in _InitPoints)
                            {
                                double time = t.MeanTime + Math.Abs(t.InitPt.Depth - pdata1.InitPt.Depth) * _Loading.CordTracing.PropDel;
                                if (t != pdata1 && pdata1.InitPt.Selector.ItemType == SelectorType.Cord &&
                                    pdata1.InitPt.DeckInx == i)
                                {
                                    if (pdata1.MeanTime == ISResource.EBS_UNDEF_TIME || pdata1.MeanTime > time)
                                    {
                                        pdata1.NomTime = t.NomTime;
                                        pdata1.MeanTime = time;
                                        if (BlastContext.Context != null && BlastContext.Context.SPDesignData.UseNomTimesOnly)
                                            pdata1.MeanTime = pdata1.NomTime;
                                        pdata1.Variance = Math.Pow(t.Variance, 2) + Math.Pow(Math.Abs(t.InitPt.Depth - pdata1.InitPt.Depth) * _Loading.CordTracing.PropDel * _Loading.CordTracing.PropCV / 100.0, 2.0);
                                        pdata1.EBS = t.EBS;
                                    }
                                }
                            }
                        }
                    }
                }
                // With no timed non-cord point, cord is lit from the collar at the node's mean
                // time plus depth × PropDel, and these points are not electronic.
                if (!cordFiringPt)
                {

                    for (int i = 0; i < _Loading.NumDecks; i++)
                    {
                        if (!_Loading.Decks[i].Upline && _Loading.Decks[i].Explosive.Stemming)
                            break;
                        foreach (InitPointInfo p in _InitPoints)
                        {
                            double time = _NodeMean + p.InitPt.Depth * _Loading.CordTracing.PropDel;
                            if (p.InitPt.Selector.ItemType == SelectorType.Cord && p.InitPt.DeckInx == i)
                            {
                                if (p.MeanTime == ISResource.EBS_UNDEF_TIME ||
                                    p.MeanTime > time)
                                {
                                    p.NomTime = _NodeNominal;
                                    p.MeanTime = time;
                                    if (BlastContext.Context != null && BlastContext.Context.SPDesignData.UseNomTimesOnly)
                                        p.MeanTime = p.NomTime;
                                    p.Variance = Math.Pow(_NodeVariance, 2) +
                                        Math.Pow(p.InitPt.Depth * _Loading.CordTracing.PropDel *
                                        _Loading.CordTracing.PropCV / 100.0, 2.0);
                                    p.EBS = false;
                                }
                            }
                        }
                    }
                }
            }

            // nc is the first deck of the current charge, lastN its last deck, ne the charge index
            // and lastH the horizon carried to the next charge.
            int nc = 0;
            int lastN = 0;
            int ne = 0;
            int lastH = 0;
            while (nc < _Loading.Decks.Count)
            {
                // Non-explosive decks are skipped unless they are empty and carry an initiator, in
                // which case the single deck becomes its own charge.
                if (_Loading.Decks[nc].IsNonExplosive)
                {
                    if (!_Loading.Decks[nc].HasInitiator() || !_Loading.Decks[nc].IsEmpty)
                    {
                        nc++;
                        continue;
                    }
                }
                lastN = nc;
                if (!_Loading.Decks[nc].IsNonExplosive)
                {
                    // Consecutive explosive decks merge into one charge: decks [stem, explosive,
                    // explosive, stem, explosive] give charges over decks 1–2 and deck 4. The
                    // number of groups must not exceed NumberOfCharges(), which sized _Charges.
                    while (lastN < _Loading.Decks.Count - 1 && !_Loading.Decks[lastN + 1].IsNonExplosive)
                        lastN++;
                }
                _Charges[ne].StartDepth = _Loading.Decks[nc].DeckStart;
                _Charges[ne].EndDepth = _Loading.Decks[lastN].DeckEnd;
                _Charges[ne].MidDepth = (_Charges[ne].EndDepth + _Charges[ne].StartDepth) / 2.0;
                // Locations are fractions of the loading length; a zero-length loading puts them
                // all at 0.
                if (_Loading.Length > 0)
                {
                    _Charges[ne].MidLocation = _Charges[ne].MidDepth / _Loading.Length;
                    _Charges[ne].TopLocation = _Charges[ne].StartDepth / _Loading.Length;
                    _Charges[ne].BottomLocation = _Charges[ne].EndDepth / _Loading.Length;
                }
                else
                {
                    _Charges[ne].MidLocation = 0;
                    _Charges[ne].TopLocation = 0;
                    _Charges[ne].BottomLocation = 0;
                }

                _Charges[ne].ExplWeight = 0;
                for (int i = nc; i <= lastN; i++)
                    _Charges[ne].ExplWeight += _Loading.Decks[i].ExplWeight();
                _Charges[ne].FirstInitPt = -1;
                _Charges[ne].LastInitPt = -1;
                // Starts at MAX_FIRING_TIME so the earliest initiation point in the charge
                // replaces it.
                _Charges[ne].NomInholeTime = _Charges[ne].MeanInholeTime = MAX_FIRING_TIME;
                _Charges[ne].VarianceInholeTime = 0;
                _Charges[ne].Sequence = -1;
                _Charges[ne].DelayNum = "";
                int cnt = 0;
                int minGoldDet = -1;
                // cnt counts sorted points in earlier decks, so it stays the index of the matching
                // _InitPoints entry; the loop stops at the first point past this charge.
                foreach (InitiationPoint pt in refSorted)
                {
                    if (pt.DeckInx < nc)
                        cnt++;
                    else if (pt.DeckInx > lastN)
                        break;

                    else
                    {
                        if (_Charges[ne].FirstInitPt == -1)
                        {
                            _Charges[ne].FirstInitPt = cnt;
                            // The charge horizon comes from its first initiation point; a charge
                            // without one inherits the previous charge's horizon.
                            lastH = pt.Horizon;
                        }
                        _InitPoints[cnt].ChargeIndex = ne;
                        _Charges[ne].LastInitPt = cnt;
                        if (_InitPoints[cnt].MeanTime < _Charges[ne].MeanInholeTime)
                        {
                            // The earliest point wins, but electronic points count only when their
                            // mean time is above −1.
                            if (_InitPoints[cnt].EBS == false || _InitPoints[cnt].MeanTime > -1)
                            {
                                _Charges[ne].NomInholeTime = _InitPoints[cnt].NomTime;
                                _Charges[ne].MeanInholeTime = _InitPoints[cnt].MeanTime;
                                _Charges[ne].VarianceInholeTime = _InitPoints[cnt].Variance;
                                _Charges[ne].InitiationDepth = _InitPoints[cnt].Depth;
                                _Charges[ne].EBS = _InitPoints[cnt].EBS;
                                _Charges[ne].CordInit = _InitPoints[cnt].CordInit;
                                _Charges[ne].DelayNum = _InitPoints[cnt].DelayNum;
                                minGoldDet = cnt;
                            }
                        }
                        cnt++;
                    }
                }
                _Charges[ne].Horizon = lastH;
                // The firing point of the charge loses its safety marking; other points keep the
                // value SetInitPt gave them.
                if (minGoldDet > -1)
                    _InitPoints[minGoldDet].Safety = false;
                nc = lastN + 1;
                ne++;
            }
            UpdateChargeFiringTimes();
        }

        public void UpdateChargeFiringTimes()
        {
            // Starts with no firing charge, so a hole without usable times reports MAX_FIRING_TIME
            // and −1.
            _FirstFiringTime = MAX_FIRING_TIME;
            _FirstFiringCharge = -1;
            for (int i = 0; i < _Charges.Length; i++)
            {
                // Electronic charges use their in-hole times as absolute firing times, independent
                // of the surface timing.
                if (_Charges[i].EBS)
                {
                    _Charges[i].NomTime = _Charges[i].NomInholeTime;
                    _Charges[i].MeanTime = _Charges[i].MeanInholeTime;
                    _Charges[i].VarianceTime = _Charges[i].VarianceInholeTime;

                    if (_Charges[i].MeanTime >= 0 && _Charges[i].MeanTime < _FirstFiringTime)
                    {
                        _FirstFiringTime = _Charges[i].MeanTime;
                        _FirstFiringCharge = i;
                    }
                }
                else if (_Charges[i].CordInit)
                {
                    // Cord-initiated charges with no traced time keep the undefined value and are
                    // never chosen as the first firing charge.
                    if (_Charges[i].MeanInholeTime == ISResource.EBS_UNDEF_TIME)
                    {
                        _Charges[i].NomTime = _Charges[i].NomInholeTime;
                        _Charges[i].MeanTime = _Charges[i].MeanInholeTime;
                        _Charges[i].VarianceTime = _Charges[i].VarianceInholeTime;
                    }
                    else if (_NominalTime < MAX_FIRING_TIME && _Charges[i].NomInholeTime < MAX_FIRING_TIME)
                    {
                        // Otherwise the hole's surface firing time is added: a node mean of 200
                        // and an in-hole mean of 500 give 700, with the variances summed.
                        _Charges[i].NomTime = _NominalTime + _Charges[i].NomInholeTime;
                        _Charges[i].MeanTime = _MeanTime + _Charges[i].MeanInholeTime;
                        _Charges[i].VarianceTime = _Variance + _Charges[i].VarianceInholeTime;
                        if (BlastContext.Context.SPDesignData.UseNomTimesOnly)
                            _Charges[i].MeanTime = _Charges[i].NomTime;

                        if (_Charges[i].MeanTime >= 0 && _Charges[i].MeanTime < _FirstFiringTime)
                        {
                            _FirstFiringTime = _Charges[i].MeanTime;
                            _FirstFiringCharge = i;
                        }
                    }
                }
                else if (_NominalTime < MAX_FIRING_TIME && _Charges[i].NomInholeTime < MAX_FIRING_TIME)
                {
                    // Charges that are neither electronic nor cord-initiated follow the same sum
                    // when both node and in-hole times are finite.
                    _Charges[i].NomTime = _NominalTime + _Charges[i].NomInholeTime;
                    _Charges[i].MeanTime = _MeanTime + _Charges[i].MeanInholeTime;
                    _Charges[i].VarianceTime = _Variance + _Charges[i].VarianceInholeTime;
                    if (BlastContext.Context.SPDesignData.UseNomTimesOnly)
                        _Charges[i].MeanTime = _Charges[i].NomTime;

                    if (_Charges[i].MeanTime >= 0 && _Charges[i].MeanTime < _FirstFiringTime)
                    {
                        _FirstFiringTime = _Charges[i].MeanTime;
                        _FirstFiringCharge = i;
                    }
                }
                else
                {
                    // A charge with no finite time on either side is marked unfired at
                    // MAX_FIRING_TIME.
                    _Charges[i].NomTime = MAX_FIRING_TIME;
                    _Charges[i].MeanTime = MAX_FIRING_TIME;
                    _Charges[i].VarianceTime = 0;
                }
            }
        }

        public void CalcNotionalChargeCoord(int icharge, out double ax, out double ay, out double az, out double chargeLength)
        {
            // Throws for an index outside Charges; the point is the charge midpoint interpolated
            // between collar and toe, and chargeLength spans start to end depth.
            ChargeInfo chargeInfo = _Charges[icharge];
            double loc = chargeInfo.MidLocation;
            double loc2 = 1.0 - loc;
            ax = _Coords.X * loc2 + _ToePt.X * loc;
            ay = _Coords.Y * loc2 + _ToePt.Y * loc;
            az = _Coords.Z * loc2 + _ToePt.Z * loc;
            chargeLength = chargeInfo.EndDepth - chargeInfo.StartDepth;
        }

        public T3DVector CalcNotionalChargeCoord(int icharge, out double chargeLength)
        {
            // Same result as the overload above, returned as a new vector.
            ChargeInfo chargeInfo = _Charges[icharge];
            var loc = chargeInfo.MidLocation;
            var loc2 = 1.0 - loc;
            chargeLength = chargeInfo.EndDepth - chargeInfo.StartDepth;
            return new T3DVector(_Coords.X * loc2 + _ToePt.X * loc, _Coords.Y * loc2 + _ToePt.Y * loc, _Coords.Z * loc2 + _ToePt.Z * loc);
        }
        
        public void MoveHole(double amount, double bearing, double angle)
        {
            PolarVector ret = new PolarVector();
            ret.AssignStart(Coords);
            // bearing, angle and amount describe the move of the collar, not the hole's own
            // direction.
            ret.AssignFromAngles(bearing, angle, amount);
            ret.GetEndPoint(Coords);

            // Re-drilling refits the length to any surfaces at the new collar and rebuilds the toe
            // before views are invalidated.
            DrillHole();

            Owner.IsDirty = true;
            Owner.Invalidate(SPInvalidationSet.INVLD_MARKOUT);
            InvalidateDisplay();
        }

        public void ModifyAngle(double amount)
        {
            Angle = Angle + amount;
            // Negative results clamp to vertical.
            if (Angle < 0)
                Angle = 0;
            DrillHole();

            Owner.IsDirty = true;
            Owner.Invalidate(SPInvalidationSet.INVLD_MARKOUT);
            InvalidateDisplay();
        }

        public void ModifyCollarElevation(double amount)
        {
            Coords.Z = Coords.Z + amount;
            DrillHole();

            Owner.IsDirty = true;
            Owner.Invalidate(SPInvalidationSet.INVLD_MARKOUT);
            InvalidateDisplay();
        }

        public void ModifyDepth(double amount)
        {
            Length = Length + amount;
            // A negative result is replaced by 0.1, which the setter then keeps.
            if (Length < 0)
                Length = 0.1;
            DrillHole();

            Owner.IsDirty = true;
            Owner.Invalidate(SPInvalidationSet.INVLD_MARKOUT);
            InvalidateDisplay();
        }

        public void ModifyBearing(double amount)
        {
            Bearing = Bearing + amount;
            // The slice direction follows the new bearing.
            Bearing = EVGeometricAlgor.LimitAngle(Bearing);
            SliceDir = Bearing;
            DrillHole();

            Owner.IsDirty = true;
            Owner.Invalidate(SPInvalidationSet.INVLD_MARKOUT);
            InvalidateDisplay();
        }

        public void ModifySliceDir(double amount)
        {
            SliceDir = SliceDir + amount;
            // LimitAngle normalises the slice direction; no re-drill runs because the hole
            // geometry is unchanged.
            SliceDir = EVGeometricAlgor.LimitAngle(SliceDir);

            Owner.IsDirty = true;
            Owner.Invalidate(SPInvalidationSet.INVLD_MARKOUT);
            InvalidateDisplay();
        }

        public void SetSliceDir(double sliceDir)
        {
            SliceDir = sliceDir;
            SliceDir = EVGeometricAlgor.LimitAngle(SliceDir);

            Owner.IsDirty = true;
            Owner.Invalidate(SPInvalidationSet.INVLD_MARKOUT);
            InvalidateDisplay();
            // Unlike ModifySliceDir, this also refreshes the owner's views.
            Owner.RefreshViews();
        }

        public bool CheckForReDrill()
        {
            // A hole out of design mode under a locked design is left as is and reported valid.
            if (!_DesignMode && BlastContext.Context.SPDesignData.LockDesign)
                return true;
            bool valid = true;
            if (SPFeatures.AdvDrilling)
            {
                if (BlastContext.Context.SurfaceMgr.BenchSurfaceAvailable && _DrillFromBench)
                {
                    if (_MaintainTrack)
                    {
                        T3DVector ret;
                        // Projection moves both the actual and design collar onto the bench along
                        // the hole's direction; valid turns false when the projection fails.
                        valid = BlastContext.Context.SurfaceMgr.ProjectPointOnBench(_Coords, _Angle, _Bearing, out ret);
                        if (valid)
                        {
                            _Coords.AssignData(ret);
                            _DesignCoords.AssignData(ret);
                        }
                    }
                    else
                        valid = BlastContext.Context.SurfaceMgr.DrapePointOnBench(_Coords);
                }
            }


            if (SPFeatures.AdvDrilling)
            {
                if (_DrillMethod == DrillingMethodType.DrillToFloor)
                {
                    if (BlastContext.Context.SurfaceMgr.FloorSurfaceAvailable(_DrillSurface))
                    {
                        T3DVector pt;
                        if (BlastContext.Context.SurfaceMgr.DrapePointOnFloor(_Coords, _Angle, _Bearing, out pt, _DrillSurface))
                        {
                            // Only a floor below the collar sets the length: distance to the floor
                            // point plus subdrill, floored at 0.01; out of design mode the design
                            // length is updated instead.
                            if (pt.Z < _Coords.Z)
                            {
                                double dia;
                                dia = pt.Sub(_Coords).Magnitude() + _SubDrill;
                                if (dia < 0.0)
                                    dia = 0.01;
                                if (!_DesignMode)
                                    DesignLength = dia;
                                else
                                    Length = dia;
                            }
                        }
                        else
                            valid = false;
                    }
                }
            }

            // The toe is rebuilt whether or not a surface was found.
            CalcToePoints();
            return valid;
        }

        /// <summary>
        ///   Recalculate Hole Length when effected by the surface.
        /// </summary>
        public virtual void DrillHole()
        {
            if (SPFeatures.AdvDrilling)
            {
                if (BlastContext.Context.SurfaceMgr.BenchSurfaceAvailable && _DrillFromBench)
                {
                    // Bench adjustment only runs in design mode or when the design is unlocked.
                    if (_DesignMode || !BlastContext.Context.SPDesignData.LockDesign)
                    {
                        if (_MaintainTrack)
                        {
                            T3DVector pt;
                            if (BlastContext.Context.SurfaceMgr.ProjectPointOnBench(_Coords, _Angle, _Bearing, out pt))
                            {
                                _Coords.AssignData(pt);
                                _DesignCoords.AssignData(pt);
                            }
                        }
                        else
                            BlastContext.Context.SurfaceMgr.DrapePointOnBench(_Coords);
                    }
                }
            }

            if (SPFeatures.AdvDrilling)
            {
                if (_DesignMode || !BlastContext.Context.SPDesignData.LockDesign)
                {
                    double d;
                    // Out of design mode the computed depth replaces the design length, leaving
                    // the actual length alone and turning the difference into backfill.
                    if (!_DesignMode)
                        d = DesignLength;
                    else
                        d = Length;
                    switch (_DrillMethod)
                    {
                        case DrillingMethodType.DrillToBenchHeight:
                            {
                                // Depth to bench height along the track: a 10 m bench at 0.2 rad
                                // (cos 0.980) plus 1 m subdrill gives about 11.2; angles of π/2 or
                                // more keep the previous length.
                                if (_Angle < Math.PI / 2.0)
                                    d = _BenchHeight / Math.Cos(_Angle) + _SubDrill;
                            }
                            break;
                        case DrillingMethodType.DrillToRL:
                            {
                                // Depth to a target RL: collar 100, ToeRL 88, a vertical hole and
                                // 1 m subdrill give 13; skipped when the RL is not below the
                                // collar.
                                if (_ToeRL < _Coords.Z && _Angle < (Math.PI / 2.0))
                                    d = (_Coords.Z - _ToeRL) / Math.Cos(_Angle) + _SubDrill;
                            }
                            break;
                        case DrillingMethodType.DrillToFloor:
                            if (BlastContext.Context.SurfaceMgr.FloorSurfaceAvailable(_DrillSurface))
                            {
                                T3DVector pt;
                                if (BlastContext.Context.SurfaceMgr.DrapePointOnFloor(_Coords, _Angle, _Bearing, out pt, _DrillSurface))
                                {
                                    if (pt.Z < _Coords.Z)
                                    {
                                        // Floor drilling uses the straight-line distance to where
                                        // the track meets the floor, plus subdrill.
                                        d = pt.Sub(_Coords).Magnitude() + _SubDrill;
                                    }
                                }
                            }
                            break;
                        case DrillingMethodType.DrillToLength:
                            break;
                    }
                    // Negative results, possible with negative subdrill, are floored at 0.01.
                    if (d < 0.0)
                        d = 0.01;
                    if (!_DesignMode)
                        DesignLength = d;
                    else
                        Length = d;
                }
            }
            CalcToePoints();
        }

        public void DrillHole(T3DVector collar, T3DVector toe)
        {
            // Sets design and actual angle, bearing and length from two points: collar (0,0,100)
            // and toe (3,4,88) give length 13, angle asin(5/13) ≈ 22.6° and bearing π/2 −
            // atan2(4,3) ≈ 36.87°. Coords is not changed, so CalcToePoints builds the toe from the
            // stored collar; identical points divide zero by zero and give NaN angles.
            double d = T3DVector.Distance3D(collar, toe);
            T3DVector diff = (new T3DVector(toe)).Sub(collar);
            _DesignAngle = Math.Asin(Math.Sqrt(diff.X * diff.X + diff.Y * diff.Y) / d);
            _Angle = _DesignAngle;
            _DesignBearing = Math.PI / 2.0 - Math.Atan2(diff.Y, diff.X);
            _Bearing = _DesignBearing;
            _DesignLength = d;
            _Length = d;
            _Loading.Length = d;
            CalcToePoints();
        }


        public void UpdateGolddetsAfterEdit(bool provUndo)
        {
            foreach (InitiationPoint i in _Loading.InitPoints)
            {
                // Every initiation point is first marked unassigned so ties can be matched again
                // from scratch.
                i.DLineExt = null;
            }

            // Runs from the end because ties without a match are deleted during the loop.
            for (int i = ForwardTies.Count - 1; i >= 0; i--)
            {
                BaseTie tie = ForwardTies[i];
                if (tie.InitiationPt != null)
                {
                    // GoldDet ties take the point chosen by GetUnassignedGolddet for their
                    // selector; with none left the tie is deleted.
                    if (tie.GetSelector().ItemType == SelectorType.GoldDet)
                    {
                        InitiationPoint ep = null;
                        ep = GetUnassignedGolddet(tie.GetSelector());
                        if (ep != null)
                            tie.InitiationPt = ep;
                        else
                            tie.Delete(provUndo, provUndo);

                    }
                    else if (tie.TieType == BaseTie.InholeTieType.Downline && tie.GetSelector().ItemType == SelectorType.NonEL)
                    {
                        InitiationPoint ep = null;
                        // NonEL downlines attach to the first unassigned point whose selector
                        // resource ID matches the tie's.
                        foreach (InitiationPoint ip in _Loading.InitPoints)
                        {
                            if (ip.DLineExt == null && ip.Selector.XRID == tie.GetRID())
                            {
                                ep = ip;
                                break;
                            }
                        }
                        if (ep != null)
                            tie.InitiationPt = ep;
                        else
                            tie.Delete(provUndo, provUndo);

                    }
                }
            }

            // Incoming NonEL downlines are matched the same way.
            for (int i = BackwardTies.Count - 1; i >= 0; i--)
            {
                BaseTie tie = BackwardTies[i];

                if (tie.TieType == BaseTie.InholeTieType.Downline && tie.GetSelector().ItemType == SelectorType.NonEL)
                {
                    InitiationPoint ep = null;
                    foreach (InitiationPoint ip in _Loading.InitPoints)
                    {
                        if (ip.DLineExt == null && ip.Selector.XRID == tie.GetRID())
                        {
                            ep = ip;
                            break;
                        }
                    }
                    if (ep != null)
                        tie.InitiationPt = ep;
                    else
                        tie.Delete(provUndo, provUndo);
                }
            }
        }

        public InitiationPoint GetUnassignedGolddet(RMISSelector selector)
        {
            int minGD = -1;
            int minGDfree = -1;
            int maxGD = -1;
            int minGDfinal = -1;
            // Indexes are into Loading.InitPoints in stored order; a null selector matches every
            // GoldDet.
            for (int i = 0; i < Loading.NumInitPoints; i++)
            {
                if (Loading.InitPoints[i].Selector.ItemType == SelectorType.GoldDet)
                {
                    if (selector == null || Loading.InitPoints[i].Selector == selector)
                    {
                        if (minGD == -1)
                            minGD = i;
                        if (Loading.InitPoints[i].DLineExt == null)
                            minGDfree = i;
                        maxGD = i;
                    }
                }
            }
            // The first and last matches are dropped if already assigned to a downline extension.
            if (minGD > -1 && Loading.InitPoints[minGD].DLineExt != null)
                minGD = -1;
            if (maxGD > -1 && Loading.InitPoints[maxGD].DLineExt != null)
                maxGD = -1;
            // Bottom-up tie-up takes the last free match, top-down the last match if it is free,
            // and any other method the first match if it is free.
            if (Loading.CollarTieUp == CollarTieMethod.BottomUp)
                minGDfinal = minGDfree;
            else if (Loading.CollarTieUp == CollarTieMethod.TopDown)
                minGDfinal = maxGD;
            else
                minGDfinal = minGD;

            if (minGDfinal == -1)
                return null;
            return Loading.InitPoints[minGDfinal];
        }

        public T3DVector GetEBSTimingCoords()
        {
            // Notional row coordinates win when the layout feature and setting are on and the hole
            // has a row; otherwise the midpoint of the active horizon's charges, and failing that
            // the collar.
            if (SPFeatures.AdvHoleLayout && BlastContext.Context.SPDefaultValues.EBSUseNotionalCoords &&
                Row != null)
                return NotionalCoords;
            T3DVector ibiCoord;
            if (GetFiringCharge(out ibiCoord, BlastContext.Context.ActiveHorizon))
                return ibiCoord;
            return Coords;
        }

        public double GetHorizonEBSFirstTime(int ihorizon)
        {
            return _Loading.GetHorizonEBSFirstTime(ihorizon);
        }

        public void ResetDesignToActual()
        {
            // Promotes the current actual geometry to design.
            _DesignCoords.AssignData(_Coords);
            _DesignBearing = _Bearing;
            _DesignAngle = _Angle;
            _DesignLength = _Length;

            // Subdrill becomes the length beyond bench height: length 12, bench 10 and a vertical
            // hole give 2; horizontal or steeper holes get 0.
            if (_Angle >= (Math.PI / 2.0))
                _SubDrill = 0;
            else
                _SubDrill = _Length - (_BenchHeight / Math.Cos(_Angle));
        }

        public double FirstEBSTime()
        {
            // Unlike FirstIkonTime, neither the horizon nor EBS_UNDEF_TIME is filtered, so an
            // undefined time comes back if it is the smallest value.
            double ret = MAX_FIRING_TIME;
            foreach (InitiationPoint ip in _Loading.InitPoints)
            {
                if (ip.Selector.IsEBS())
                {
                    if (ip.ProgramTime < ret)
                        ret = ip.ProgramTime;
                }
            }
            return ret;
        }

        public double FirstEBSTime(int deckInx)
        {
            double ret = MAX_FIRING_TIME;
            foreach (InitiationPoint ip in _Loading.InitPoints)
            {
                if (ip.DeckInx == deckInx)
                {
                    if (ip.Selector.IsEBS())
                    {
                        if (ip.ProgramTime < ret)
                            ret = ip.ProgramTime;
                    }
                }
            }
            return ret;
        }

        public bool SetDeckTime(double time, int deckInx)
        {
            bool found = false;
            List<InitiationPoint> pts = new List<InitiationPoint>();
            // Collects the deck's points in depth order before writing times.
            foreach (InitiationPoint ip in _Loading.InitPointsByDepth())
            {
                if (ip.DeckInx == deckInx)
                {
                    pts.Add(ip);
                    found = true;
                }
            }

            // With offsets each point gets the deck time plus its design offset; without them all
            // share the same time. Charges are not recomputed here.
            if (BlastContext.Context.SPDesignData.EBSUseOffsets)
            {
                foreach (InitiationPoint ip in pts)
                {
                    ip.ProgramTime = time + ip.DesignOffset;
                }
            }
            else
            {
                foreach (InitiationPoint ip in pts)
                {
                    ip.ProgramTime = time;
                }
            }

            return found;
        }

        #region Internal Functions

        #region Set Methods
        private void SetDesignMode(bool value)
        {
            _DesignMode = value;
            // Re-running SetLength aligns design length and backfill with the new mode.
            SetLength(_Length);
        }

        protected virtual List<T3DVector> GetCoordsList()
        {
            // Collar and toe for ICoordinateList; subclasses can return more points.
            return new List<T3DVector>
            {
                _Coords,
                _ToePt
            };
        }

        private void SetInitPt(int ipt, IList<InitiationPoint> pts, bool delayAtNode)
        {
            InitiationPoint pt = pts[ipt];
            _InitPoints[ipt].Depth = pt.Depth;
            // Every field is reset before the type-specific branch so values from an earlier pass
            // never carry over.
            _InitPoints[ipt].PrimerWeight = pt.ExplWeight() + pt.PrimerWeight();
            _InitPoints[ipt].Safety = true;
            if (_Loading.Decks[pt.DeckInx].IsNonExplosive)
                _InitPoints[ipt].Safety = false;
            _InitPoints[ipt].EBS = false;
            _InitPoints[ipt].CordInit = false;
            _InitPoints[ipt].IkonID = ISResource.EBS_UNDEF_ID;
            _InitPoints[ipt].NomTime = 0;
            _InitPoints[ipt].MeanTime = 0;
            _InitPoints[ipt].Variance = 0;
            _InitPoints[ipt].ChargeIndex = -1;
            _InitPoints[ipt].DelayNum = pt.Selector.DelayNumber;
            _InitPoints[ipt].InitPt = pt;

            // Horizons are one-based; anything below 1 reads slot 0 of HorizonProgramState.
            int ih = pt.Horizon - 1;
            if (ih < 0) ih = 0;
            _InitPoints[ipt].AutoTime = HorizonProgramState[ih] == HoleProgramState.Auto;

            // Air, plain and missing selectors keep zero times.
            if (pt.Selector == null ||
                pt.Selector.ItemType == SelectorType.Air ||
                pt.Selector.ItemType == SelectorType.Plain)
            {
                return;
            }
            else if (pt.Selector.ItemType == SelectorType.SurfDet ||
                     pt.Selector.ItemType == SelectorType.LP)
            {
                // Surface and LP initiators are electronic: nominal and mean equal the programmed
                // time, and the variance is (time × CV / 100)² floored at PropDel², so time 500
                // with CV 1 gives 25, raised to 100 when PropDel is 10.
                _InitPoints[ipt].EBS = true;
                _InitPoints[ipt].IkonID = pt.IkonID;
                _InitPoints[ipt].NomTime = pt.ProgramTime;
                _InitPoints[ipt].MeanTime = pt.ProgramTime;
                _InitPoints[ipt].Variance = Math.Pow(pt.ProgramTime *
                    pt.Selector.DeviceResource.PropCV / 100.0, 2.0);
                if (_InitPoints[ipt].Variance < Math.Pow(pt.Selector.DeviceResource.PropDel, 2.0))
                    _InitPoints[ipt].Variance = Math.Pow(pt.Selector.DeviceResource.PropDel, 2.0);
            }
            else if (pt.Selector.ItemType == SelectorType.GoldDet)
            {
                // Surface delay accumulates in the node totals, so every later GoldDet inherits
                // the delays of those processed before it.
                if (delayAtNode)
                {
                    _NodeNominal += pt.Selector.DeviceResource.Nom1;
                    _NodeMean += pt.Selector.DeviceResource.Mean1;
                    _NodeVariance += Math.Pow(pt.Selector.DeviceResource.Std1, 2.0);
                }
                _InitPoints[ipt].NomTime = _NodeNominal + pt.Selector.DeviceResource.Nom2;
                // The mean adds downline travel for the length beyond the compensation length:
                // depth 12 with compensation 10 and PropDel 0.5 adds 1.
                _InitPoints[ipt].MeanTime = _NodeMean + pt.Selector.DeviceResource.Mean2 +
                    (pt.Depth - pt.Selector.CompensationLength) * pt.Selector.DeviceResource.PropDel;
                _InitPoints[ipt].Variance = _NodeVariance + Math.Pow(pt.Selector.DeviceResource.Std2, 2.0) +
                    Math.Pow(pt.Depth * pt.Selector.DeviceResource.PropDel *
                        pt.Selector.DeviceResource.PropCV / 100.0, 2.0);
            }
            else if (pt.Selector.ItemType == SelectorType.Elec ||
                     pt.Selector.ItemType == SelectorType.NonEL ||
                     pt.Selector.ItemType == SelectorType.CLM)
            {
                _InitPoints[ipt].NomTime = pt.Selector.DeviceResource.Nom1;
                // NonEL subtracts the compensation length before applying the device propagation
                // delay; electric and CLM use the selector's PropagationDelay over the full depth.
                if (pt.Selector.ItemType == SelectorType.NonEL)
                    _InitPoints[ipt].MeanTime = pt.Selector.DeviceResource.Mean1 +
                        (pt.Depth - pt.Selector.CompensationLength) * pt.Selector.DeviceResource.PropDel;
                else
                    _InitPoints[ipt].MeanTime = pt.Selector.DeviceResource.Mean1 +
                        pt.Depth * pt.Selector.PropagationDelay;
                _InitPoints[ipt].Variance = Math.Pow(pt.Selector.DeviceResource.Std1, 2.0) +
                    Math.Pow(pt.Depth * pt.Selector.DeviceResource.PropDel *
                        pt.Selector.DeviceResource.PropCV / 100.0, 2.0);
            }
            else if (pt.Selector.ItemType == SelectorType.Cord)
            {
                // Cord points get undefined times here and receive their times from the cord
                // tracing pass in CalcInholeTiming.
                _InitPoints[ipt].CordInit = true;
                _InitPoints[ipt].NomTime = ISResource.EBS_UNDEF_TIME;
                _InitPoints[ipt].MeanTime = ISResource.EBS_UNDEF_TIME;
            }
            else if (pt.Selector.ItemType == SelectorType.LeadIn ||
                     pt.Selector.ItemType == SelectorType.SnapLine)
            {
                InitiationPoint pt2 = null;
                // Lead-in and snap-line points take their timing from the next point after them in
                // the sorted list that is neither kind.
                for (int i = ipt + 1; i < pts.Count; i++)
                {
                    if (pts[i].Selector != null)
                    {
                        if (pts[i].Selector.ItemType != SelectorType.LeadIn &&
                            pts[i].Selector.ItemType != SelectorType.SnapLine)
                        {
                            pt2 = pts[i];
                            break;
                        }
                    }
                }
                if (pt2 != null && _Loading.UseUplines)
                {
                    if (pt2.Selector.ItemType == SelectorType.GoldDet)
                    {
                        _InitPoints[ipt].MeanTime = pt2.Selector.DeviceResource.Mean2 +
                            pt2.Depth * pt2.Selector.PropagationDelay;
                        _InitPoints[ipt].NomTime = pt2.Selector.DeviceResource.Nom2;
                        _InitPoints[ipt].Variance = Math.Pow(pt2.Selector.DeviceResource.Std2, 2.0) +
                            Math.Pow(pt2.Depth * pt2.Selector.PropagationDelay *
                                pt2.Selector.PropagationCV / 100.0, 2.0);
                    }
                    else
                    {
                        _InitPoints[ipt].MeanTime = pt2.Selector.DeviceResource.Mean1 +
                            pt2.Depth * pt2.Selector.PropagationDelay;
                        _InitPoints[ipt].NomTime = pt2.Selector.DeviceResource.Nom1;
                        _InitPoints[ipt].Variance = Math.Pow(pt2.Selector.DeviceResource.Std1, 2.0) +
                            Math.Pow(pt2.Depth * pt2.Selector.PropagationDelay *
                                pt2.Selector.PropagationCV / 100.0, 2.0);
                    }
                    // Cord travel between that point and this one is then added: 4 m at PropDel
                    // 0.2 adds 0.8.
                    _InitPoints[ipt].MeanTime += (pt2.Depth - pt.Depth) * pt.Selector.CordResource.PropDel;
                    _InitPoints[ipt].Variance += Math.Pow((pt2.Depth - pt.Depth) *
                        pt.Selector.CordResource.PropDel * pt.Selector.CordResource.PropCV / 100.0, 2.0);
                    if (pt.Selector.ItemType == SelectorType.LeadIn)
                    {
                        // A lead-in also adds its own device delay; a snap line does not.
                        _InitPoints[ipt].NomTime += pt.Selector.DeviceResource.Nom1;
                        _InitPoints[ipt].MeanTime += pt.Selector.DeviceResource.Mean1;
                        _InitPoints[ipt].Variance += Math.Pow(pt.Selector.DeviceResource.Std1, 2.0);
                    }
                }
                else
                {
                    // Without such a later point, or without uplines, the time is cord travel from
                    // the collar to this depth.
                    _InitPoints[ipt].NomTime = 0;
                    _InitPoints[ipt].MeanTime = pt.Depth * pt.Selector.CordResource.PropDel;
                    _InitPoints[ipt].Variance = Math.Pow(pt.Depth * pt.Selector.CordResource.PropDel *
                        pt.Selector.CordResource.PropCV / 100.0, 2.0);
                    if (pt.Selector.ItemType == SelectorType.LeadIn)
                    {
                        _InitPoints[ipt].NomTime += pt.Selector.DeviceResource.Nom1;
                        _InitPoints[ipt].MeanTime += pt.Selector.DeviceResource.Mean1;
                        _InitPoints[ipt].Variance += Math.Pow(pt.Selector.DeviceResource.Std1, 2.0);
                    }
                }
            }
            // Nominal-only mode forces the mean to equal the nominal for every type.
            if (BlastContext.Context.SPDesignData.UseNomTimesOnly)
                _InitPoints[ipt].MeanTime = _InitPoints[ipt].NomTime;
        }


        protected virtual void CalcToePoints()
        {
            // The design collar follows the actual collar unless the hole is out of design mode
            // under a locked design.
            if (_DesignMode || !BlastContext.Context.SPDesignData.LockDesign)
                _DesignCoords.AssignData(_Coords);

            // Toe from the actual geometry; a vertical 12 m hole from Z 100 ends at Z 88.
            double l = Length * Math.Sin(Angle);
            _ToePt.X = (Coords.X + l * Math.Sin(Bearing));
            _ToePt.Y = (Coords.Y + l * Math.Cos(Bearing));
            _ToePt.Z = (Coords.Z - Length * Math.Cos(Angle));

            // Grade uses design length minus subdrill along the actual angle and bearing: design
            // 12 and subdrill 1.5 put grade 10.5 down the track.
            l = (DesignLength - _SubDrill) * Math.Sin(Angle);
            _GradePt.X = Coords.X + l * Math.Sin(Bearing);
            _GradePt.Y = Coords.Y + l * Math.Cos(Bearing);
            _GradePt.Z = Coords.Z - (DesignLength - _SubDrill) * Math.Cos(Angle);

            // Bench height is the vertical drop from collar to grade, 10.5 in the vertical
            // example.
            _BenchHeight = Math.Abs(_Coords.Z - _GradePt.Z);

            if (_Loading != null)
                _Loading.Grade = DesignLength - _SubDrill;
        }
        public T3DVector DesignToe()
        {
            T3DVector ret = new T3DVector();
            // Toe of the pure design geometry from the design collar; DesignTrackToe below uses
            // the current collar instead.
            double l = DesignLength * Math.Sin(_DesignAngle);
            ret.X = DesignCoords.X + l * Math.Sin(_DesignBearing);
            ret.Y = DesignCoords.Y + l * Math.Cos(_DesignBearing);
            ret.Z = DesignCoords.Z - DesignLength * Math.Cos(_DesignAngle);

            return ret;
        }

        public T3DVector DesignTrackToe()
        {
            T3DVector ret = new T3DVector();
            double l = DesignLength * Math.Sin(_DesignAngle);
            ret.X = (Coords.X + l * Math.Sin(_DesignBearing));
            ret.Y = (Coords.Y + l * Math.Cos(_DesignBearing));
            ret.Z = (Coords.Z - DesignLength * Math.Cos(_DesignAngle));
            return ret;
        }
        
        /// <summary>
        /// 		Concatenate Equal decks for this hole
        /// </summary>
        /// <returns></returns>
        private HoleLoading GetFinalLoading()
        {
            // The clone keeps the design loading untouched while equal decks are joined; the
            // variable overload below passes true.
            HoleLoading ret = (HoleLoading) _Loading.Clone();
            ret.ConcatenateDecks(false);
            return ret;
        }

        public HoleLoading GetFinalLoadingWithVariable()
        {
            HoleLoading ret = (HoleLoading) _Loading.Clone();
            ret.ConcatenateDecks(true);
            return ret;
        }

        public int FindBMLDeckNumber(int n)
        {
            // Converts a deck number into the index used by loading transactions: with 5 final
            // decks, deck 1 maps to 4. A new FinalLoading is built on each call.
            return FinalLoading.NumDecks - n;
        }

        public MeasureHistory<Double> StemmingHistory()
        {
            // Only a non-explosive top deck with another deck below has stemming history, read
            // from the horizon entries of deck 1.
            if (!FinalLoading.Decks[0].IsNonExplosive || FinalLoading.Decks.Count < 2)
                return new MeasureHistory<Double>();
            return DeckLoadHistory(1, 1);
        }

        public MeasureHistory<Double> DeckLoadHistory(int deck, int atype)
        {

            var bmlDeckInx = FindBMLDeckNumber(deck);
            var measureHistory = new MeasureHistory<Double>();
            foreach (var entry in LoadingTransHistory.Measurements())
            {
                double vl;
                    // Entries for other decks and values that do not parse as numbers are skipped;
                    // atype 0, 1 and 2 select chargeWeight, horizon and cartridgeCount.
                    if (entry.PropertyDeck == bmlDeckInx &&
                        Double.TryParse(entry.PropertyValue, out vl))
                    {
                        if (atype == 0 && entry.PropertyName == "chargeWeight")
                            measureHistory.AddMeasurement(entry.MeasurementGuid, entry.Timestamp, entry.SetBy, vl);
                        if (atype == 1 && entry.PropertyName == "horizon")
                            measureHistory.AddMeasurement(entry.MeasurementGuid, entry.Timestamp, entry.SetBy, vl);
                        if (atype == 2 && entry.PropertyName == "cartridgeCount")
                            measureHistory.AddMeasurement(entry.MeasurementGuid, entry.Timestamp, entry.SetBy, vl);
                    }
            }
            return measureHistory;
        }

        public MeasureHistory<String> DeckCommentHistory(int deck)
        {
            var bmlDeckInx = FindBMLDeckNumber(deck);
            var measureHistory = new MeasureHistory<String>();
            foreach (var entry in LoadingTransHistory.Measurements())
            {
                // Comment entries for the deck are copied as text, including empty ones.
                if (entry.PropertyDeck == bmlDeckInx && entry.PropertyName == "comment")
                    measureHistory.AddMeasurement(entry.MeasurementGuid, entry.Timestamp, entry.SetBy, entry.PropertyValue);
            }
            return measureHistory;
        }

        public bool HasActualChargingData(string createdBy = null)
        {
            bool IsARealActual(MeasureHistoryItem<DeckTransType> measurement)
            {
                // Placeholder entries written by RebuildInferredActuals are not real actuals: an
                // SP5USR comment with no value is ignored, while any other entry counts.
                return !string.Equals(measurement.PropertyName , "comment") ||
                       !string.IsNullOrEmpty(measurement.PropertyValue) ||
                       !string.Equals(measurement.SetBy, "SP5USR");
            }
            // The SP5Field variant never reports actual charging data.
            return SPFeatures.Variant != SPFeatures.SPVariant.SP5Field && _LoadingTransHistory.Measurements(createdBy).Where(IsARealActual).Any();
        }

        public bool HasActualLoadingData(string createdBy = null)
        {
            // Any entry in the loading, comment, depth, water, intersect, temperature, wet-side or
            // wet-state histories counts, except in the SP5Field variant.
            return SPFeatures.Variant != SPFeatures.SPVariant.SP5Field &&
                   (_LoadingTransHistory.Measurements(createdBy).Any() ||
                    _CommentHistory.Measurements(createdBy).Any() ||
                    _DepthHistory.Measurements(createdBy).Any() ||
                    _DepthToWaterHistory.Measurements(createdBy).Any() ||
                    _IntersectsHistory.Measurements(createdBy).Any() ||
                    _TempHistory.Measurements(createdBy).Any() ||
                    _WetSideHistory.Measurements(createdBy).Any() ||
                    _WetStateHistory.Measurements(createdBy).Any());
        }

        private void SetAngle(double value)
        {
            // In design mode the design angle follows; the loading angle is synced only when it
            // differs, then the toe is rebuilt.
            if (_DesignMode)
                _DesignAngle = value;
            _Angle = value;
            if (_Loading.Angle != value)
                _Loading.Angle = value;
            CalcToePoints();
        }

        private void SetBearing(double value)
        {
            double val = value;
            // Wraps into 0..2π: −0.5 becomes about 5.783 and 7 about 0.717, while 2π itself stays.
            while (val > 2 * Math.PI)
                val -= 2 * Math.PI;
            while (val < 0)
                val += 2 * Math.PI;

            if (_DesignMode)
                _DesignBearing = val;
            _Bearing = val;
            CalcToePoints();
        }

        private void SetDrillDiamter(double dia)
        {
            // Only a changed value is pushed into the loading.
            if (dia != _DrillDiameter)
            {
                _DrillDiameter = dia;
                _Loading.Diameter = dia;
            }
        }
        #endregion

        private void SetDesignLength(double length)
        {
            // Negative lengths clamp to 0.01.
            if (length < 0)
                length = 0.01;

            if (_DesignMode)
            {
                // In design mode the actual and loading lengths follow the design length directly;
                // the toe is not rebuilt here.
                _Backfill = 0;
                _Length = length;
                _Loading.Length = length;
            }
            else if (Length > length)
            {
                // Out of design mode a longer actual hole records the excess as backfill: actual
                // 13 against design 12 gives 1.
                _Backfill = Length - length;
            }
            else
                _Backfill = 0;
            _DesignLength = length;
        }

        private void SetLength(double length)
        {
            if (length < 0)
                length = 0.01;

            // The loading length always follows the hole length, which Verify checks to within
            // 0.1.
            _Loading.Length = length;

            if (_DesignMode)
            {
                _DesignLength = length;
                _Backfill = 0;
            }
            else if (length > _DesignLength)
            {
                // Out of design mode backfill is how far the actual exceeds design: design 12 and
                // length 12.8 give 0.8, while 11 gives 0.
                _Backfill = length - _DesignLength;
            }
            else
                _Backfill = 0;
            _Length = length;
            CalcToePoints();
        }


        private double? GetDipLength()
        {
            // Null means no depth reading has been recorded.
            if (_DepthHistory.Count == 0)
                return null;

            return _DepthHistory.GetLatestMeasure(0.0);
        }

        public void SetLengthWithHistory(double value,DateTime dateOfMeasurement)
        {
            // The reading is recorded at the given time, and Length takes whichever reading is
            // latest, which can be a newer one than the value just added.
            _DepthHistory.AddMeasurement(Guid.NewGuid(), dateOfMeasurement, "SP5USR", value);
            Length = _DepthHistory.GetLatestMeasure(value);
        }

        public void SetLengthWithHistory(double value)
        {
            // A new reading is stored only if it differs by more than 0.01 or no depth has been
            // recorded yet.
            if (Math.Abs(_Length - value) > 0.01 || _DepthHistory.Count == 0)
            {
                _DepthHistory.AddMeasurement(Guid.NewGuid(), DateTime.Now, "SP5USR", value);
                Length = value;
            }
        }

        protected void RemoveLengthWithHistory(double value, DateTime dateOfMeasurement)
        {
            foreach (var measurement in _DepthHistory.Measurements())
            {
                // Matches a reading within 2 seconds, within 0.01 in value and set by SP5USR, and
                // removes only the first match.
                if (Math.Abs(measurement.Timestamp.Subtract(dateOfMeasurement).TotalSeconds) < 2.0
                    && Math.Abs(measurement.DataItem - value)<0.01
                    && measurement.SetBy == "SP5USR")
                {
                    _DepthHistory.MeasurementsList.Remove(measurement);
                    return;
                }
            }
        }
        public void SetAmtWaterWithHistory(double value, DateTime dateOfMeasurement)
        {
            // The history holds depth to water, not the water amount, so the amount is converted:
            // length 12 and 3 m of water store 9, floored at 0.
            double depToWater = Length - value;
            if (depToWater < 0)
                depToWater = 0;
            _DepthToWaterHistory.AddMeasurement(Guid.NewGuid(), dateOfMeasurement, "SP5USR", depToWater);
            // The amount is rebuilt from the latest depth reading, which can be a different one.
            AmtWater = Length-_DepthToWaterHistory.GetLatestMeasure(depToWater);

            // The hole is wet when water plus wet sides exceeds WET_HOLE_TOL.
            if ((_AmtWater + _WetSides) > CDDefinitions.WET_HOLE_TOL)
                _WetState = WetStateType.KnownWater;
            else 
                _WetState = WetStateType.NoWater;
        }

        public void SetAmtWaterWithHistory(double value)
        {
            // Changes of 0.1 or less are ignored.
            if (Math.Abs(_AmtWater - value) > 0.1)
            {
                double depToWater = Length - value;
                if (depToWater < 0)
                    depToWater = 0;
                _DepthToWaterHistory.AddMeasurement(Guid.NewGuid(), DateTime.Now, "SP5USR", depToWater);
                AmtWater = value;
                if ((_AmtWater + _WetSides) > CDDefinitions.WET_HOLE_TOL)
                    _WetState = WetStateType.KnownWater;
                else
                    _WetState = WetStateType.NoWater;
            }
        }

        public void SetDepthToWaterWithHistory(double value, DateTime dateOfMeasurement)
        {
            _DepthToWaterHistory.AddMeasurement(Guid.NewGuid(), dateOfMeasurement, "SP5USR", value);
            // Converts the latest depth to water back into an amount, floored at 0.
            AmtWater = Length-_DepthToWaterHistory.GetLatestMeasure(value);
            if (AmtWater < 0)
                AmtWater = 0;
            if ((_AmtWater + _WetSides) > CDDefinitions.WET_HOLE_TOL)
                _WetState = WetStateType.KnownWater;
            else
                _WetState = WetStateType.NoWater;
        }

        public void SetDepthToWaterWithHistory(double value)
        {
            // Here the value is a depth and depToWater holds the resulting water amount: length 12
            // and depth 9 give 3, which is compared with the stored amount before recording.
            double depToWater = Length - value;
            if (depToWater < 0)
                depToWater = 0;
            if (Math.Abs(_AmtWater - depToWater) > 0.1)
            {
                _DepthToWaterHistory.AddMeasurement(Guid.NewGuid(), DateTime.Now, "SP5USR", value);
                AmtWater = depToWater;
                if ((_AmtWater + _WetSides) > CDDefinitions.WET_HOLE_TOL)
                    _WetState = WetStateType.KnownWater;
                else
                    _WetState = WetStateType.NoWater;
            }
        }

        public void SetWetSidesWithHistory(double value, DateTime dateOfMeasurement)
        {
            _WetSideHistory .AddMeasurement(Guid.NewGuid(), dateOfMeasurement, "SP5USR", value);
            // Takes the latest reading, which need not be the one just added.
            _WetSides = _WetSideHistory.GetLatestMeasure(value             );

        }

        public void SetWetSidesWithHistory(double value)
        {
            // Changes of 0.1 or less are ignored.
            if (Math.Abs(_WetSides - value) > 0.1)
            {
                _WetSideHistory.AddMeasurement(Guid.NewGuid(), DateTime.Now, "SP5USR", value);
                _WetSides = value;
            }
        }

        public void SetWetStateWithHistory(WetStateType value, DateTime dateOfMeasurement)
        {
            _WetStateHistory.AddMeasurement(Guid.NewGuid(), dateOfMeasurement, "SP5USR", value);
            // The latest state in the history wins.
            _WetState = _WetStateHistory.GetLatestMeasure(value);
        }

        public void SetWetStateWithHistory(WetStateType value, bool force = false)
        {
            // force records the state even when it is unchanged.
            if (_WetState != value || force)
            {
                _WetStateHistory.AddMeasurement(Guid.NewGuid(), DateTime.Now, "SP5USR", value);
                _WetState = value;
            }
        }

        public void SetMaterialTypeWithHistory(Int32 value, DateTime dateOfMeasurement)
        {
            // Material types are stored one higher in history and decremented on read: type 0 is
            // saved as 1.
            _MaterialHistory.AddMeasurement(Guid.NewGuid(), dateOfMeasurement, "SP5USR", value + 1);
            _MaterialType = _MaterialHistory.GetLatestMeasure(value + 1) - 1;
        }

        public void SetMaterialTypeWithHistory(Int32 value)
        {
            // Records when the type changes or nothing is recorded yet.
            if (_MaterialType != value || _MaterialHistory.Count == 0)
            {
                _MaterialHistory.AddMeasurement(Guid.NewGuid(), DateTime.Now, "SP5USR", value + 1);
                _MaterialType = value;
            }
        }

        public void SetTemperatureWithHistory(double value, DateTime dateOfMeasurement)
        {
            _TempHistory.AddMeasurement(Guid.NewGuid(), dateOfMeasurement, "SP5USR", value);
            _Temperature = _TempHistory.GetLatestMeasure(value);
        }

        public void SetTemperatureWithHistory(double value)
        {
            // Changes of 0.5 or less are ignored.
            if (Math.Abs(_Temperature - value) > 0.5)
            {
                _TempHistory.AddMeasurement(Guid.NewGuid(), DateTime.Now, "SP5USR", value);
                _Temperature = value;
            }
        }

        public void SetCommentWithHistory(string value, DateTime dateOfMeasurement)
        {
            _CommentHistory.AddMeasurement(Guid.NewGuid(), dateOfMeasurement, "SP5USR", value);
            _Comment = _CommentHistory.GetLatestMeasure(value);
        }

        public void SetCommentWithHistory(string value)
        {
            if (_Comment != value)
            {
                _CommentHistory.AddMeasurement(Guid.NewGuid(), DateTime.Now, "SP5USR", value);
                _Comment = value;
            }
        }

        public void SetDetonatorWithHistory(string value, DateTime dateOfMeasurement)
        {
            // Only the history records detonators; no field is updated.
            _EBSDetonatorHistory.AddMeasurement(Guid.NewGuid(), dateOfMeasurement, "SP5USR", value);
        }

        public void SetDetonatorWithHistory(string value)
        {
            _EBSDetonatorHistory.AddMeasurement(Guid.NewGuid(), DateTime.Now, "SP5USR", value);
        }

        private void SetHoleState(HoleStateType value)
        {
            if (value != _HoleState)
            {
                // && binds before ||, so the loading is told the design changed when leaving
                // Released for any state but Loaded, or when entering Released; Released to Loaded
                // does not notify.
                if (_HoleState == HoleStateType.Released && value != HoleStateType.Loaded ||
                    value == HoleStateType.Released)
                    Loading?.DesignHasChanged();

                _HoleState = value;
            }
        }
        #endregion

        #region Get Methods
        /// <summary>
        ///    Return Water Amt based on settings
        /// </summary>
        private double GetAmtWater()
        {
            if (_WetState == WetStateType.UnknownWater)
                return _Length;
            return _AmtWater;
        }

        protected virtual double GetWetSides()
        {
            if (_WetState == WetStateType.UnknownWater)
                return _Length;
            return _WetSides;
        }

        protected virtual bool GetUseBackfill()
        {
            // Indexed by hole type; Verify requires 0 ≤ type < MAX_HOLE_TYPES.
            return BlastContext.Context.SPDesignData.HoleDefaults[_HoleType].UseBackfill;
        }

        private double GetBackfill()
        {
            // With no tolerance setting, 10000 hides any realistic backfill.
            double tolerance = 10000;
            if (BlastContext.Context.SPDesignData != null)
            {
                if (BlastContext.Context.SPDesignData.UseBackfillTolerance)
                {
                    tolerance = BlastContext.Context.SPDesignData.GetBackfillTolerance(
                        _HoleType);
                }
            }

            if (UseBackfill && SPFeatures.AdvLoadingRules)
            {
                // Backfill at or below tolerance reads 0: with tolerance 0.5, 0.3 gives 0 and 0.8
                // gives 0.8.
                if (_Backfill <= tolerance)
                {
                    return 0;
                }
                return _Backfill;
            }
            return 0;
        }

        private double GetBackFill2()
        {
            double backfill = 0;
            if (Backfill > 0.001 && SPFeatures.AdvLoadingRules)
            {
                // Only a coal backfill deck at the bottom counts, capped at the reported backfill.
                HoleLoadingDeck d = _Loading.Decks[_Loading.NumDecks - 1];
                if (d.IsStemming && d.DeckType == HoleDeckType.CoalBackFill)
                {
                    backfill = d.Length;
                }

                if (backfill > Backfill)
                    backfill = Backfill;
            }
            return backfill;
        }

        public double ActualBackfill()
        {
            HoleLoading actualLoading = ActualLoading;

            // −1 marks an empty actual loading, distinct from 0 for a loading with no backfill.
            if (actualLoading.IsHoleEmpty())
                return -1;

            double fillDepth = 0;
            // Same bottom-up walk as BackFill2, over the actual loading.
            for (int i = actualLoading.NumDecks - 1; i > 0; i--)
            {
                if (!actualLoading.Decks[i].IsStemming || actualLoading.Decks[i].IsEmpty
                    || HoleLoadingDeck.ExplosiveType(actualLoading.Decks[i].Explosive)
                    == DeckExplosiveType.AirBagDeck)
                    break;

                fillDepth += actualLoading.Decks[i].Length;
            }
            return fillDepth;
        }

        public double ActualAltBackfill()
        {
            HoleLoading actualLoading = ActualLoading;

            if (actualLoading.IsHoleEmpty())
                return -1;

            // The deepest deck by index decides; only a non-empty coal backfill deck counts.
            var lastDeck = actualLoading.Decks.OrderBy(d => d.DeckInx).LastOrDefault();

            if (lastDeck!=null && !lastDeck.IsEmpty && lastDeck.IsStemming && lastDeck.DeckType == HoleDeckType.CoalBackFill)
                return lastDeck.Length;

            return 0;
        }

        #endregion
        #endregion

        #region Type Functions

        public override int GetHoleType()
        {
            return _HoleType;
        }

        public override int GetMaterialType()
        {
            return _MaterialType;
        }

        public override HoleStateType GetHoleState()
        {
            return _HoleState;
        }
        #endregion

        #region Overrides

        public override void AfterMove()
        {
            // Re-drilling before the base update fits length and toe to the new collar; timing is
            // recalculated afterwards.
            DrillHole();
            base.AfterMove();
            CalcInholeTiming();
            Owner.Invalidate(SPInvalidationSet.INVLD_MARKOUT);
        }

        public override void AfterLoad()
        {
            base.AfterLoad();
            // Re-applying the loaded length syncs the loading length and backfill; horizons and
            // timing are rebuilt because WriteXml stores no charge or initiation records.
            SetLength(_Length);
            CalcToePoints();
            SetInitPointHorizons();
            CalcInholeTiming();
            // IgnoreDesignChanges runs last, after the recalculations above.
            if (_Loading != null)
                _Loading.IgnoreDesignChanges();
        }

        public override String ToString()
        {
            return base.ToString();
        }

        public override void AssignData(object anObj, AssignDataType assignType)
        {
            base.AssignData(anObj, assignType);

            // Throws only after the base data has already been copied if anObj is not a BaseHole.
            var obj = anObj as BaseHole;
            if (obj == null)
                throw new Exception("BaseHole.AssignData anObj is not a BaseHole");


            _HoleID = obj._HoleID;
            _ExternalID = obj._ExternalID;
            _HoleType = obj._HoleType;
            _MaterialType = obj._MaterialType;
            _InitialMaterialType = obj._InitialMaterialType;
            _HoleState = obj._HoleState;
            _Comment = obj._Comment;
            _Guid = obj._Guid;
            _Angle = obj._Angle;
            _Bearing = obj._Bearing;
            _Length = obj._Length;
            _DesignMode = obj._DesignMode;
            _DesignAngle = obj._DesignAngle;
            _DesignBearing = obj._DesignBearing;
            _DesignLength = obj._DesignLength;
            _DesignCoords.AssignData(obj._DesignCoords);
            _Backfill = obj._Backfill;
            _UseBackfill = obj._UseBackfill;
            _SubDrill = obj._SubDrill;
            _BenchHeight = obj._BenchHeight;
            _ToeRL = obj._ToeRL;
            _AmtWater = obj._AmtWater;
            _WetSides = obj._WetSides;
            _WetState = obj._WetState;
            _Temperature = obj._Temperature;
            _SpecificEnergy = obj._SpecificEnergy;
            _DrillDiameter = obj._DrillDiameter;
            _DrillMethod = obj._DrillMethod;
            _DrillFromBench = obj._DrillFromBench;
            // Loading and histories are copied into the existing objects, so outside references
            // stay attached.
            _Loading.AssignData(obj._Loading, assignType);

            _MaterialHistory.AssignData(obj._MaterialHistory, assignType);
            _TempHistory.AssignData(obj._TempHistory, assignType);
            _DepthHistory.AssignData(obj._DepthHistory, assignType);
            _DepthToWaterHistory.AssignData(obj._DepthToWaterHistory, assignType);
            _WetSideHistory.AssignData(obj._WetSideHistory, assignType);
            _CommentHistory.AssignData(obj._CommentHistory, assignType);
            _LoadingHistory.AssignData(obj._LoadingHistory, assignType);
            _IntersectsHistory.AssignData(obj._IntersectsHistory, assignType);
            _WetStateHistory.AssignData(obj._WetStateHistory, assignType);
            _LoadingTransHistory.AssignData(obj._LoadingTransHistory, assignType);
            _EBSDetonatorHistory.AssignData(obj._EBSDetonatorHistory, assignType);
            _BMLCreatedBy = obj._BMLCreatedBy;
            
            // CopyList refills the attachment list in place.
            CalnozaUtils.CopyList(_Attachments, obj._Attachments);
            _ToePt.AssignData(obj._ToePt);
            _GradePt.AssignData(obj._GradePt);

            // Timing is rebuilt only for full copies.
            if (assignType == AssignDataType.Full)
                CalcInholeTiming();
            _SliceDir = obj._SliceDir;
            _DrillSurface = obj._DrillSurface;
            // The actual loading cache is cleared, cloned or copied to match the source.
            if (obj._ActualLoading == null)
                _ActualLoading = null;
            else
            {
                if (_ActualLoading == null)
                    _ActualLoading = obj._ActualLoading.Clone() as HoleLoading;
                else
                    _ActualLoading.AssignData(obj._ActualLoading, assignType);
            }
        }

        public override void ApplyProductSubstitutions(RMProductSubstitutions substitutions)
        {
            // ActualLoading is read through the property, so a missing cache is built before
            // substitutions apply.
            Loading.ApplyProductSubstitutions(substitutions);
            ActualLoading.ApplyProductSubstitutions(substitutions);
        }

        public override void FindProductSubstitutions(RMProductSubstitutions substitutions)
        {
            Loading.FindProductSubstitutions(substitutions);
            ActualLoading.FindProductSubstitutions(substitutions);
        }

        public override void ClearAssignedHoleData()
        {
            base.ClearAssignedHoleData();

            // Clears histories, attachments and the creator, and returns the hole to design mode
            // and the Designed state; length, water and comment fields keep their values.
            _MaterialHistory.Clear();
            _DesignMode = true;
            _TempHistory.Clear();
            _DepthHistory.Clear();
            _DepthToWaterHistory.Clear();
            _WetSideHistory.Clear();
            _CommentHistory.Clear();
            _LoadingHistory.Clear();
            _WetStateHistory.Clear();
            _LoadingTransHistory.Clear();
            _IntersectsHistory.Clear();
            _EBSDetonatorHistory.Clear();
            _BMLCreatedBy = "";
            _Attachments.Clear();
            _HoleState = HoleStateType.Designed;
        }

        public override bool Delete(bool withUndo = true, bool massive = false)
        {
            return base.Delete(withUndo, massive);
        }

        public override void InvalidateCalculations()
        {
            base.InvalidateCalculations();
            // Timing is recomputed before timing, quantity and markout data are invalidated.
            CalcInholeTiming();
            Invalidate(SPInvalidationSet.INVLD_TIMING);
            Invalidate(SPInvalidationSet.INVLD_QUANTITIES);
            Invalidate(SPInvalidationSet.INVLD_MARKOUT);
        }

        public override void Link()
        {
            base.Link();
            // Ties are re-matched to initiation points once links exist.
            UpdateGolddetsAfterEdit(false);
        }

        public override void Unlink()
        {
            base.Unlink();
        }
        public override void ReadXml(XmlReader reader)
        {
            // Expects an XmlExtendedReader; any other reader leaves xreader null and the first
            // read throws.
            XmlExtendedReader xreader = reader as XmlExtendedReader;

            base.ReadXml(reader);
            xreader.ReadWrapper();
            _HoleID = xreader.ReadString("HoleID");
            _HoleType = xreader.ReadInt("HoleType");
            _MaterialType = xreader.ReadInt("MaterialType");
            _Comment = xreader.ReadString("Comment");
            _Guid = xreader.ReadGuid("Guid");
            // Negative angles read from file are clamped to 0, as is negative water below.
            _Angle = Math.Max(0.0, xreader.ReadDouble("Angle"));
            _Bearing = xreader.ReadDouble("Bearing");
            _Length = xreader.ReadDouble("Length");
            _DesignAngle = Math.Max(0.0, xreader.ReadDouble("DesignAngle"));
            _DesignBearing = xreader.ReadDouble("DesignBearing");
            _DesignLength = xreader.ReadDouble("DesignLength");
            _Backfill = xreader.ReadDouble("Backfill");
            _UseBackfill = xreader.ReadBool("UseBackfill");
            _SubDrill = xreader.ReadDouble("SubDrill");
            _BenchHeight = xreader.ReadDouble("BenchHeight");
            _AmtWater = xreader.ReadDouble("AmtWater");
            if (_AmtWater < 0)
                _AmtWater = 0;
            _WetSides = xreader.ReadDouble("WetSides");
            _WetState = (WetStateType)xreader.ReadEnum("WetState", typeof(WetStateType));
            _Temperature = xreader.ReadDouble("Temperature");
            // A Drill element, when present, overrides both the loading diameter and the
            // DrillDiameter read later; WriteXml always writes it as null.
            var drill = (DrillResource)xreader.ReadObjectValue("Drill");
            _DrillMethod = (DrillingMethodType)xreader.ReadEnum("DrillMethod", typeof(DrillingMethodType));
            _DrillFromBench = xreader.ReadBool("DrillFromBench");
            _Loading = (HoleLoading)xreader.ReadObjectValue("Loading");
            // The read loading is always marked as the design loading and given the hole's angle.
            _Loading.LoadingType = HoleLoadingType.Design;
            _Loading.Angle = _Angle;
            if (drill != null)
            {
                _DrillDiameter = drill.Diameter;
                _Loading.Diameter = drill.Diameter;
            }
            _ActualLoading = xreader.ReadObjectValue("ActualLoading") as HoleLoading;

            // Missing histories become empty ones so later code never meets null.
            _TempHistory = (MeasureHistoryDouble)xreader.ReadObjectValue("TempHistory");
            if (_TempHistory == null)
                _TempHistory = new MeasureHistoryDouble();

            _DepthHistory = (MeasureHistoryDouble)xreader.ReadObjectValue("DepthHistory");
            if (_DepthHistory == null)
                _DepthHistory = new MeasureHistoryDouble();

            _DepthToWaterHistory = (MeasureHistoryDouble)xreader.ReadObjectValue("WaterDepthHistory");
            if (_DepthToWaterHistory == null)
                _DepthToWaterHistory = new MeasureHistoryDouble();

            _WetSideHistory = (MeasureHistoryDouble)xreader.ReadObjectValue("WetSideHistory");
            if (_WetSideHistory == null)
                _WetSideHistory = new MeasureHistoryDouble();

            _CommentHistory = (MeasureHistoryString)xreader.ReadObjectValue("CommentHistory");
            if (_CommentHistory == null)
                _CommentHistory = new MeasureHistoryString();

            _LoadingHistory = (MeasureHistoryLoading)xreader.ReadObjectValue("LoadingHistory");
            if (_LoadingHistory == null)
                _LoadingHistory = new MeasureHistoryLoading();

            _WetStateHistory = (MeasureHistoryWetState)xreader.ReadObjectValue("WetStateHistory");
            if (_WetStateHistory == null)
                _WetStateHistory = new MeasureHistoryWetState();

            _LoadingTransHistory = (MeasureHistoryLoadingTrans)xreader.ReadObjectValue("LoadingTransHistory");
            if (_LoadingTransHistory == null)
                _LoadingTransHistory = new MeasureHistoryLoadingTrans();
            else
            {
                // Each product, detonator or booster resource named in the loading transactions
                // that the resource list knows gets a reference added.
                foreach (var xyz in LoadingTransHistory.Measurements())
                {
                    if (xyz.DataItem.PropertyName == "productRID" ||
                        xyz.DataItem.PropertyName == "detonatorRID" ||
                        xyz.DataItem.PropertyName == "boosterRID")
                    {
                        if (BlastContext.Context.Resources.CheckResource(xyz.DataItem.PropertyValue))
                            BaseResource.AddRef(BlastContext.Context.Resources.GetResource(xyz.DataItem.PropertyValue));
                    }
                }
            }
            xreader.ReadList("Attachments", _Attachments);

            _ToeRL = xreader.ReadDouble("ToeRL");
            _DesignCoords = (T3DVector)xreader.ReadObjectValue("DesignCoords");
            // A file without design coordinates uses a copy of the collar.
            if (_DesignCoords == null)
                _DesignCoords = _Coords.Clone();
            _BMLCreatedBy = xreader.ReadString("BMLCreatedBy");
            _HoleState = (HoleStateType)xreader.ReadEnum("HoleState", typeof(HoleStateType));
            // DesignMode falls back to the current value, true for a new hole; DrillSurface falls
            // back to 1.
            _DesignMode = xreader.ReadBool("DesignMode", _DesignMode);
            _SliceDir = xreader.ReadDouble("SliceDir");
            _DrillSurface = xreader.ReadInt("DrillSurface", 1);
            _EBSDetonatorHistory = (MeasureHistoryString)xreader.ReadObjectValue("EBSDetonatorHistory");
            if (_EBSDetonatorHistory == null)
                _EBSDetonatorHistory = new MeasureHistoryString();
            _IntersectsHistory = (MeasureHistoryIntersects)xreader.ReadObjectValue("IntersectsHistory");
            if (_IntersectsHistory == null)
                _IntersectsHistory = new MeasureHistoryIntersects();
            _MaterialHistory = (MeasureHistoryInteger)xreader.ReadObjectValue("MaterialHistory");
            if (_MaterialHistory == null)
                _MaterialHistory = new MeasureHistoryInteger();
            // The element name is spelled IntialMaterialType in both ReadXml and WriteXml and must
            // stay that way for saved files to load.
            _InitialMaterialType = xreader.ReadInt("IntialMaterialType");

            _ExternalID = xreader.ReadString("ExternalID");
            _SpecificEnergy = xreader.ReadNullableDouble("SpecificEnergy");

            _DrillDiameter = xreader.ReadDouble("DrillDiameter");

            if (drill != null)
            {
                _DrillDiameter = drill.Diameter;
            }
            xreader.EndWrapper();
        }

        public override void WriteXml(XmlWriter writer)
        {
            // Expects an XmlExtendedWriter, as ReadXml expects the matching reader.
            XmlExtendedWriter xwriter = writer as XmlExtendedWriter;

            base.WriteXml(writer);
            xwriter.WriteWrapper("BaseHole");
            xwriter.WriteValue("HoleID", _HoleID);
            xwriter.WriteValue("HoleType", _HoleType);
            xwriter.WriteValue("MaterialType", _MaterialType);
            xwriter.WriteValue("Comment", _Comment);
            xwriter.WriteValue("Guid", _Guid);
            xwriter.WriteValue("Angle", _Angle);
            xwriter.WriteValue("Bearing", _Bearing);
            xwriter.WriteValue("Length", _Length);
            xwriter.WriteValue("DesignAngle", _DesignAngle);
            xwriter.WriteValue("DesignBearing", _DesignBearing);
            xwriter.WriteValue("DesignLength", _DesignLength);
            xwriter.WriteValue("Backfill", _Backfill);
            xwriter.WriteValue("UseBackfill", _UseBackfill);
            xwriter.WriteValue("SubDrill", _SubDrill);
            xwriter.WriteValue("BenchHeight", _BenchHeight);
            xwriter.WriteValue("AmtWater", _AmtWater);
            xwriter.WriteValue("WetSides", _WetSides);
            xwriter.WriteValue("WetState", _WetState);
            xwriter.WriteValue("Temperature", _Temperature);
            // Drill is written as an empty reference; the diameter travels as DrillDiameter.
            xwriter.WriteObjectRef("Drill", null);
            xwriter.WriteValue("DrillMethod", _DrillMethod);
            xwriter.WriteValue("DrillFromBench", _DrillFromBench);
            xwriter.WriteValue("Loading", _Loading);
            xwriter.WriteValue("ActualLoading", _ActualLoading);
            xwriter.WriteValue("TempHistory", _TempHistory);
            xwriter.WriteValue("DepthHistory", _DepthHistory);
            xwriter.WriteValue("WaterDepthHistory", _DepthToWaterHistory);
            xwriter.WriteValue("WetSideHistory", _WetSideHistory);
            xwriter.WriteValue("CommentHistory", _CommentHistory);
            xwriter.WriteValue("LoadingHistory", _LoadingHistory);
            xwriter.WriteValue("WetStateHistory", _WetStateHistory);
            xwriter.WriteValue("LoadingTransHistory", _LoadingTransHistory);
            xwriter.WriteList("Attachments", _Attachments);
            xwriter.WriteValue("ToeRL", _ToeRL);
            xwriter.WriteValue("DesignCoords", _DesignCoords);
            xwriter.WriteValue("BMLCreatedBy", _BMLCreatedBy);
            xwriter.WriteValue("HoleState", _HoleState);
            xwriter.WriteValue("DesignMode", _DesignMode);
            xwriter.WriteValue("SliceDir", _SliceDir);
            xwriter.WriteValue("DrillSurface", _DrillSurface);
            xwriter.WriteValue("EBSDetonatorHistory", _EBSDetonatorHistory);
            xwriter.WriteValue("IntersectsHistory", _IntersectsHistory);

            xwriter.WriteValue("MaterialHistory", _MaterialHistory);
            xwriter.WriteValue("IntialMaterialType", _InitialMaterialType);
            
            xwriter.WriteValue("ExternalID", _ExternalID);
            xwriter.WriteValue("SpecificEnergy", _SpecificEnergy);
            xwriter.WriteValue("DrillDiameter", _DrillDiameter);

            xwriter.EndWrapper();
        }

        public override void Move(T3DVector offset, int grip)
        {
            base.Move(offset, grip);
        }

        public override void TransformMove(T3DTransform aMoveTrans, double scale, double angle, T3DTransform rotation,
            bool provUndo)
        {
            base.TransformMove(aMoveTrans, scale, angle, rotation, provUndo);

            // Holes in a row take the row's horizontal angle plus 90° as bearing and slice
            // direction, and their notional coordinates get the same transform.
            if (Row != null)
            {
                Bearing = Row.HorizontalAnglePlus90();
                SliceDir = Bearing;
                aMoveTrans.ApplyTransform(NotionalCoords);
            }
            // Re-drilling refits length and toe after the move.
            DrillHole();
        }

        public override bool Verify(List<string> messages)
        {
            // Every check runs so all messages are collected; result can only turn false.
            bool result = base.Verify(messages);
            if (_HoleType >= CDDefinitions.MAX_HOLE_TYPES || _HoleType < 0)
            {
                messages.Add(
                    string.Format("Hole {0} invalid hole type {1}", GetID(), _HoleType));
                result = false;
            }
            if (_MaterialType >= CDDefinitions.MAX_MATERIAL_TYPES || _MaterialType < 0)
            {
                messages.Add(
                    string.Format("Hole {0} invalid material type {1}", GetID(), _MaterialType));
                result = false;
            }
            if (_Guid == Guid.Empty)
            {
                messages.Add(
                    string.Format("Hole {0} invalid guid", GetID()));
                result = false;
            }
            // Angles must lie within 0..π; bearings and slice direction within −2π..2π.
            if (_Angle > Math.PI || _Angle < 0)
            {
                messages.Add(
                    string.Format("Hole {0} invalid hole angle {1}", GetID(),
                        UnitsMgr.Convert(_Angle, UnitType.Angle)));
                result = false;
            }
            if (_Bearing > 2 * Math.PI || _Bearing < (2 * -Math.PI))
            {
                messages.Add(
                    string.Format("Hole {0} invalid bearing angle {1}", GetID(),
                        UnitsMgr.Convert(_Bearing, UnitType.Bearing)));
                result = false;
            }
            if (_Length < 0 || _Length > CDDefinitions.MAX_HOLE_LENGTH)
            {
                messages.Add(
                    string.Format("Hole {0} invalid hole length {1}", GetID(), _Length));
                result = false;
            }
            // In design mode the lengths must be exactly equal, with no tolerance.
            if (_DesignMode && _Length != _DesignLength)
            {
                messages.Add(
                    string.Format("Hole {0} in design mode but design length {2} not equal to length {1}", GetID(), _Length, _DesignLength));
                result = false;
            }
            if (_DesignAngle > Math.PI || _DesignAngle < 0)
            {
                messages.Add(
                    string.Format("Hole {0} invalid design hole angle {1}", GetID(),
                        UnitsMgr.Convert(_DesignAngle, UnitType.Angle)));
                result = false;
            }
            if (_DesignBearing > 2 * Math.PI || _DesignBearing < (2 * -Math.PI))
            {
                messages.Add(
                    string.Format("Hole {0} invalid design bearing angle {1}", GetID(),
                        UnitsMgr.Convert(_DesignBearing, UnitType.Bearing)));
                result = false;
            }
            if (_DesignLength < 0 || _DesignLength > CDDefinitions.MAX_HOLE_LENGTH)
            {
                messages.Add(
                    string.Format("Hole {0} invalid design hole length {1}", GetID(), _DesignLength));
                result = false;
            }
            // Backfill must lie between 0 and the actual length.
            if (_Backfill < 0 || _Backfill > _Length)
            {
                messages.Add(
                    string.Format("Hole {0} invalid backfill length {1}", GetID(), _Backfill));
                result = false;
            }
            if (_SubDrill < (-CDDefinitions.MAX_HOLE_LENGTH) || _SubDrill > CDDefinitions.MAX_HOLE_LENGTH)
            {
                messages.Add(
                    string.Format("Hole {0} invalid subdrill length {1}", GetID(), _SubDrill));
                result = false;
            }
            if (_BenchHeight < 0 || _BenchHeight > CDDefinitions.MAX_HOLE_LENGTH)
            {
                messages.Add(
                    string.Format("Hole {0} invalid bench height {1}", GetID(), _BenchHeight));
                result = false;
            }
            if (_AmtWater < 0 || _AmtWater > CDDefinitions.MAX_HOLE_LENGTH)
            {
                messages.Add(
                    string.Format("Hole {0} invalid amount water {1}", GetID(), _AmtWater));
                result = false;
            }
            if (_WetSides < 0 || _WetSides > CDDefinitions.MAX_HOLE_LENGTH)
            {
                messages.Add(
                    string.Format("Hole {0} invalid wet sides {1}", GetID(), _WetSides));
                result = false;
            }
            // The unknown-temperature sentinel skips the range check.
            if (_Temperature != UNKNOWN_TEMPERATURE)
            {
                if (_Temperature < CDDefinitions.MIN_HOLE_TEMP || _Temperature > CDDefinitions.MAX_HOLE_TEMP)
                {
                    messages.Add(
                        string.Format("Hole {0} invalid temperature {1}", GetID(), _Temperature));
                    result = false;
                }
            }
            if (_Loading == null)
            {
                messages.Add(
                    string.Format("Hole {0} null loading", GetID()));
                result = false;
            }
            else
            {
                result &= _Loading.Verify(messages, _HoleID + " design");
                // Loading diameter and length must match the hole within 0.1.
                if (Math.Abs(_Loading.Diameter - _DrillDiameter) > 0.1)
                {
                    messages.Add(
                        string.Format("Hole {0} loading dia doesnt match hole diameter", GetID()));
                    result = false;
                }
                if (Math.Abs(_Loading.Length - _Length) > 0.1)
                {
                    messages.Add(
                        string.Format("Hole {0} loading length doesnt match hole length", GetID()));
                    result = false;
                }
            }
            if (_SliceDir > 2 * Math.PI || _SliceDir < (2 * -Math.PI))
            {
                messages.Add(
                    string.Format("Hole {0} invalid slice direction {1}", GetID(),
                        UnitsMgr.Convert(_SliceDir, UnitType.Bearing)));
                result = false;
            }
            if (_DrillSurface < 1 || _DrillSurface > CDDefinitions.MAX_DRILL_SURFACES)
            {
                messages.Add(
                    string.Format("Hole {0} invalid drill surface {1}", GetID(),
                        _DrillSurface));
                result = false;
            }
            return result;
        }

        public override string GetID()
        {
            return _HoleID;
        }

        public override bool ContainsEBS()
        {
            return _Loading.ContainsEBS();
        }

        public override bool ContainsProgrammedEBS()
        {
            return _Loading.ContainsProgrammedEBS();
        }

        public InitiationPoint ContainsDetId(uint detid)
        {
            // The undefined ID never matches.
            if (detid == ISResource.EBS_UNDEF_ID)
                return null;
            return _Loading.ContainsDetId(detid);
        }

        public override bool ContainsUnProgrammedEBS()
        {
            return _Loading.ContainsUnProgrammedEBS();
        }

        public bool ContainsTiming()
        {
            return _Loading.NumInitPoints > 0;
        }

        public override bool HasInHoleFiringEvent()
        {
            // Needs a finite in-hole time on at least one charge as well as a firing event on the
            // node.
            return _Charges.Any(x => x.NomInholeTime < MAX_FIRING_TIME) && HasFiringEvent();
        }

        public override void UpdateConsumption(RMConsumption consumption)
        {
            base.UpdateConsumption(consumption);
            _Loading.UpdateConsumption(consumption);
            // Drill consumption is the loading length at the hole's drill diameter.
            consumption.Add(DrillResource.MakeDrill(_DrillDiameter), _Loading.Length, RMConsumptionType.PrimaryDrill);
        }

        public override void UpdateProductLength()
        {
            base.UpdateProductLength();
            _Loading.UpdateProductLength();
        }
        #endregion

        #region Other Functions

        public static bool IsValidISO(string input)
        {
            // Round-trips through Latin-1; characters outside it are replaced during encoding, so
            // "Å" comes back equal and passes while "€" changes and fails.
            byte[] bytes = Encoding.GetEncoding("ISO-8859-1").GetBytes(input);
            string result = Encoding.GetEncoding("ISO-8859-1").GetString(bytes);

            return String.Equals(input, result);
        }

        public static void SplitHoleID(string id, out string rowID, out string sep, out string holeID)
        {
            // Upper-cases and splits on the separators: "a-12" gives row "A", separator "-" and
            // hole "12"; with more parts, as in "A/B/3", the first and last are used.
            id = id.ToUpper();
            rowID = "";
            sep = "";
            holeID = id;
            // IDs shorter than 2 characters are all hole ID with no row.
            if (id.Length < 2)
                return;

            string[] ss = id.Split(new char[] { '/', '-', ':', '\\', '|', '#' });
            if (ss.Length > 1)
            {
                rowID = ss[0];
                holeID = ss[ss.Length - 1];
                int i = id.IndexOfAny(new char[] { '/', '-', ':', '\\', '|', '#' });
                sep = id.Substring(i, 1);
            }
            else
            {
                // Without a separator a letter prefix becomes the row: "AB12" gives row "AB" and
                // hole "12", while "AB" with no digits keeps the whole text as hole ID.
                if (Char.IsLetter(id[0]))
                {
                    for (int i = 1; i < id.Length; i++)
                    {
                        if (!Char.IsLetter(id[i]))
                        {
                            rowID = id.Substring(0, i);
                            holeID = id.Substring(i);
                            i = id.Length;
                            break;
                        }
                    }
                }
                else if (Char.IsDigit(id[0]))
                {
                    for (int i = 1; i < id.Length; i++)
                    {
                        if (!Char.IsDigit(id[i]))
                        {
                            rowID = id.Substring(0, i);
                            holeID = id.Substring(i);
                        }
                    }
                }
            }
        }

        private static char GetPrevLetter(char letter)
        {
            if (letter.Equals('A') || letter.Equals('a'))
            {
                // '*' marks a borrow past 'A' for DecrementStringWithCarry.
                return '*';
            }

            letter--;
            return letter;
        }

        private static char GetNextLetter(char letter)
        {
            if (letter.Equals('z') || letter.Equals('Z'))
            {
                // '*' marks a carry past 'Z' for IncrementStringWithCarry.
                return '*';
            }

            letter++;
            return letter;
        }


        public static string IncrementStringWithCarry(string s)
        {
            s = s.ToUpper();
            s = s.Trim();
            // An all-Z string gains a '@' prefix, which becomes 'A' when the carry reaches it:
            // "ZZ" goes to "@ZZ" and then "AAA", while "AZ" gives "BA".
            bool allZ = true;
            for (int i = 0; i < s.Length; i++)
                if (!s.Substring(i, 1).Equals("Z"))
                {
                    allZ = false;
                    break;
                }
            if (allZ)
                s = "@" + s;

            char[] letters = s.ToCharArray();
            int last = s.Length - 1;
            bool carry;
            do
            {
                carry = false;
                letters[last] = GetNextLetter(letters[last]);
                if (letters[last] == '*')
                {
                    letters[last] = 'A';
                    carry = true;
                }
                last--;
            } while (last >= 0 & carry);

            return new string(letters);
        }

        public static string DecrementStringWithCarry(string s)
        {
            s = s.ToUpper();
            s = s.Trim();
            // "A" cannot be decremented and comes back unchanged; "BA" gives "AZ".
            if (s == "A")
                return s;

            char[] letters = s.ToCharArray();
            int last = s.Length - 1;
            bool carry;
            do
            {
                carry = false;
                letters[last] = GetPrevLetter(letters[last]);
                if (letters[last] == '*')
                {
                    letters[last] = 'Z';
                    carry = true;
                }
                last--;
            } while (last >= 0 & carry);

            // A borrow past the first letter drops it: "AA" turns into "ZZ" and returns "Z".
            if (carry)
                return new string(letters, 1, letters.Length - 1);

            return new string(letters);
        }

        public static string ChangeHoleIDHole(string ID, int increment)
        {
            string ret = ID;
            // Applies single steps |increment| times, upward for positive values; 0 returns the ID
            // unchanged.
            for (int i = 0; i < Math.Abs(increment); i++)
            {
                ret = ChangeHoleIDHole(ret, increment > 0);
            }
            return ret;
        }

        public static string ChangeHoleIDHole(string ID, bool increment)
        {
            string rowID, sep, holeID;
            SplitHoleID(ID, out rowID, out sep, out holeID);

            // An empty hole part leaves the ID unchanged.
            if (holeID.Length == 0)
                return ID;

            int i;
            if (increment)
            {
                for (i = holeID.Length - 1; i >= 0; i--)
                {
                    if (!Char.IsDigit(holeID, i))
                        break;
                }

                // An all-digit hole part steps as an integer: "A-12" gives "A-13" and "A-007"
                // gives "A-8" since leading zeros are lost; digits too long for Int32 stay as they
                // are.
                if (i < 0)
                {
                    string tmp = holeID.Substring(0);
                    int val;
                    if (Int32.TryParse(tmp, out val))
                    {
                        val++;
                        holeID = val.ToString();
                    }
                }
                else
                {
                    // A lettered hole part steps as letters with carry: "A-C" gives "A-D".
                    for (i = holeID.Length - 1; (i >= 0) && (!holeID[i].Equals(' ')); i--)
                    { }
                    string sOld;
                    if (i > 0)
                    {
                        sOld = holeID.Substring(i);
                        holeID = holeID.Substring(0, i);
                    }
                    else
                    {
                        sOld = holeID;
                        holeID = "";
                    }
                    holeID = IncrementStringWithCarry(sOld);
                }
            }
            else
            {
                for (i = holeID.Length - 1; i >= 0; i--)
                {
                    if (!Char.IsDigit(holeID, i))
                        break;
                }

                if (i < 0)
                {
                    string tmp = holeID.Substring(0);
                    int val;
                    if (Int32.TryParse(tmp, out val))
                    {
                        // Decrementing a number stops at 1, so "A-1" stays "A-1".
                        if (val > 1)
                            val--;
                        holeID = val.ToString();
                    }
                }
                else
                {
                    for (i = holeID.Length - 1; (i >= 0) && (!holeID[i].Equals(' ')); i--)
                    { }
                    string sOld;
                    if (i > -1)
                    {
                        sOld = holeID.Substring(i);
                        holeID = holeID.Substring(0, i);
                    }
                    else
                    {
                        sOld = holeID;
                        holeID = "";
                    }
                    // Lettered parts step back with borrow: "A-D" gives "A-C".
                    holeID = DecrementStringWithCarry(sOld);
                }
            }
            string ret = rowID + sep + holeID;

            return ret;
        }

        public virtual IViewObject GetTimingViewObject(IDataView viewer, object data)
        {
            // The base class has no timing view.
            return null;
        }
        
        protected virtual string GetFullHoleID()
        {
            return _HoleID;
        }

        public virtual bool ShowEdevDeck(ChargeInfo charge)
        {
            // The base class shows every charge.
            return true;
        }

        private class DeckCordInfo
        {
            public HoleLoadingDeck Deck
            {
                get;
                set;
            }

            public double CordTime
            {
                get;
                set;
            }

            public InitiationPoint FiringPt
            {
                get;
                set;
            }
        }
        #endregion

        public bool GetRedrillMetric(out double redrill)
        {
            // Redrill is reported when the hole is shorter than design by more than the type's
            // tolerance: design 12, tolerance 0.3 and length 11.5 give true with 0.5.
            if (Length < DesignLength - BlastContext.Context.SPDesignData.GetRedrillTolerance(HoleType))
            {
                redrill = DesignLength - Length;
                return true;
            }
            redrill = 0;
            return false;
        }

        public bool GetBackfillMetric(out double backfill)
        {
            // Backfill is reported when the hole is longer than design by more than the tolerance:
            // design 12, tolerance 0.3 and length 12.5 give true with 0.5.
            if (Length > DesignLength + BlastContext.Context.SPDesignData.GetBackfillTolerance(HoleType))
            {
                backfill = Length - DesignLength;
                return true;
            }
            backfill = 0;
            return false;
        }

        public override bool IsLoaded()
        {
            // Loaded needs at least one explosive deck in the actual loading; stemming alone does
            // not count.
            HoleLoading actualLoading = ActualLoading;

            if (actualLoading.IsEmpty)
                return false;

            foreach (var aDeck in actualLoading.Decks)
            {
                if (!aDeck.IsNonExplosive)
                    return true;
            }
            return false;
        }

        public override bool IsPartiallyLoaded()
        {
            HoleLoading actualLoading = ActualLoading;

            // Any actual deck at all counts as partially loaded.
            return !actualLoading.IsEmpty;
        }

        protected byte[] GetHoleDiaJpegStream(int aheight, int awidth, Galmevo.CommonDesign.Classes.LoadingChartPrefs chartPrefs)
        {
            Bitmap b = GetHoleDiagramBitmapStream(aheight, awidth,chartPrefs);
            // Encodes the subclass's bitmap at JPEG quality 95, or returns null when no bitmap is
            // produced.
            if (b != null)
                return Utilities.SaveJpeg(b, 95).ToArray();
            return null;
        }

        protected virtual void DrawDeck(Graphics gr, int[] tabs, int[] vtabs, Font font, double lengthScale, HoleLoadingDeck deck)
        {
            // tabs give column positions and vtabs row positions; the deck spans columns 2 to 3,
            // and its start and end depths are scaled down from vtabs[2].
            int sx = tabs[2];
            int dx = tabs[3] - tabs[2];
            int sy = vtabs[2] + Convert.ToInt32(deck.DeckStart * lengthScale);
            int dy = vtabs[2] + Convert.ToInt32(deck.DeckEnd * lengthScale);

            // Fill style follows the explosive: bulk stemming grey, packaged decoupled stemming an
            // ellipse, packaged explosive red (narrower with white bands every 10 px when
            // decoupled), and bulk explosive hatched (narrower and outlined when decoupled).
            if (deck.Explosive.Stemming && !deck.Explosive.Packaged && !deck.Explosive.IsAir())
            {
                gr.FillRectangle(Brushes.Gray, sx + 1, sy + 1,
                    dx - 2, dy - sy - 1);
            }
            else if (deck.Explosive.Stemming && deck.Explosive.Packaged && deck.Explosive.Decoupled)
            {
                gr.DrawEllipse(Pens.Black, sx + 1, sy + 1, dx - 3, 8);
            }
            else if (!deck.Explosive.Stemming && deck.Explosive.Packaged
                && (deck.Explosive.Decoupled || deck.Decoupled))
            {
                gr.FillRectangle(Brushes.Firebrick, sx + 4, sy + 1,
                    dx - 8, dy - sy - 1);
                for (int y = sy + 10; y < dy; y += 10)
                    gr.DrawLine(Pens.White, sx + 4, y, sx + dx - 5, y);
            }
            else if (!deck.Explosive.Stemming && deck.Explosive.Packaged
                && !deck.Explosive.Decoupled && !deck.Decoupled)
            {
                gr.FillRectangle(Brushes.Firebrick, sx + 1, sy + 1,
                    dx - 2, dy - sy - 1);
            }
            else if (!deck.Explosive.Stemming && !deck.Explosive.Packaged
                && deck.Explosive.Decoupled)
            {
                using (Brush b = new HatchBrush(HatchStyle.ForwardDiagonal, Color.Firebrick, Color.Transparent))
                {
                    gr.FillRectangle(b, sx + 4, sy + 1, dx - 9, dy - sy - 1);
                }
                gr.DrawRectangle(Pens.Black, sx + 4, sy, dx - 9, dy - sy);
            }
            else if (!deck.Explosive.Stemming && !deck.Explosive.Packaged
                && !deck.Explosive.Decoupled)
            {
                using (Brush b = new HatchBrush(HatchStyle.ForwardDiagonal, Color.Firebrick, Color.Transparent))
                {
                    gr.FillRectangle(b, sx + 1, sy + 1, dx - 2, dy - sy - 1);
                }
            }

            gr.DrawRectangle(Pens.Black, tabs[2], sy, tabs[3] - tabs[2], dy - sy);
            SizeF tsz = gr.MeasureString("0", font);
            // Stemming shows only its abbreviation at mid height; explosive decks show the
            // abbreviation above the middle and the weight below it.
            int ty = (sy + dy) / 2;
            if (deck.Explosive.Stemming)
                gr.DrawString(deck.Explosive.Abbrev, font, Brushes.Black, new PointF(tabs[4], ty - tsz.Height / 2));
            else
            {
                gr.DrawString(deck.Explosive.Abbrev, font, Brushes.Black, new PointF(tabs[4], ty - tsz.Height));
                string unitStr = "? " + UnitsMgr.UnitStr(UnitType.MediumWeight);
                int ndec;
                if (UnitsMgr.IsMetric)
                    ndec = (UIEditControlsMgr.GetUIClassSettings("DECK_WEIGHT") as UINumberEditSettings).NumDecimal;
                else
                    ndec = (UIEditControlsMgr.GetUIClassSettings("DECK_WEIGHT") as UINumberEditSettings).NumDecimalImperial;
                // Weights under 10 get one extra decimal; the test uses the stored weight before
                // unit conversion.
                if (deck.Weight < 10)
                    ndec++;
                unitStr = String.Format("{0:F" + ndec + "} {1}", UnitsMgr.Convert(deck.Weight, UnitType.MediumWeight),
                    UnitsMgr.UnitStr(UnitType.MediumWeight));
                gr.DrawString(unitStr, font, Brushes.Black, new PointF(tabs[4], ty));
            }
        }

        public Color GetLoadingExceptionColor(int n)
        {
            int val = 1;
            int nh = 0;
            int i;
            // Finds the bit position of the (n+1)th set bit of the exception mask: mask 10 (bits 1
            // and 3) with n 0 stops at position 1 (Yellow), and with n 1 at position 3 (Blue).
            for (i = 0; nh < n + 1; i++)
            {
                if ((_HoleException & val) == val)
                    nh++;
                val <<= 1;
            }
            return ExceptionColours[i - 1];
        }

        public List<MeasureHistoryItem<IntersectTransType>> GetInterceptHistory(int index)
        {
            List<MeasureHistoryItem<IntersectTransType>> ret = new List<MeasureHistoryItem<IntersectTransType>>();
            foreach (MeasureHistoryItem<IntersectTransType> p in _IntersectsHistory.Measurements())
            {
                if (p.DataItem.Index == index)
                    ret.Add(p);
            }
            // Newest first.
            ret.Sort(new DynamicComparer<MeasureHistoryItem<IntersectTransType>>("Timestamp DESC"));
            return ret;
        }

        #region Static data
        public static Color[] ExceptionColours = new Color[] { Color.Red, Color.Yellow, Color.Green, Color.Blue };
        public static Color[] ExceptionColoursFull = new Color[] { Color.Red, Color.Orange, Color.Yellow, Color.Green, Color.Blue, Color.Indigo, Color.Violet, Color.Gray };
        /// <summary>
        /// Orders by HoleID through StringLogicalComparer; the Ex version breaks ties by the row's
        /// unique ID.
        /// </summary>
        public static Comparison<BaseHole> BaseHoleIDComparison = (p1, p2) =>
        {
            return StringLogicalComparer.Compare(p1.HoleID, p2.HoleID);
        };
        public static Comparison<BaseHole> BaseHoleIDComparisonEx = (p1, p2) =>
        {
            var c = StringLogicalComparer.Compare(p1.HoleID, p2.HoleID);
            if (c == 0)
                c = p1.UniqueRowId().CompareTo(p2.UniqueRowId());
            return c;
        };
        #endregion

        // Members that 009 (the underground blast) calls.

        /// <summary>
        /// Bits of LoggingException that a logger upload sets on a hole (see UpdateLoggingExceptions for the bits
        /// rebuilt from the detonator flags).
        /// </summary>
        public static class LoggingExceptionErrors
        {
            /// <summary>
            /// 4, 8, 16 and 32 are bits UpdateLoggingExceptions also sets from detonator flags;
            /// because it keeps only the two lowest bits before rebuilding, it clears 128 and 256
            /// as well.
            /// </summary>
            public const int FlaggedMISF = 4;
            public const int Blocked = 8;
            public const int MissedHole = 16;
            public const int NotScanned = 32;
            public const int FlaggedDetEarly = 128;
            public const int Programmed = 256;
        }

        /// <summary>The point at the given depth down the hole (along its track).</summary>
        public T3DVector GetPointDownHole(double depth)
        {
            // Follows the track; the base GetPointDownHole ignores the boretrack flag.
            return GetPointDownHole(depth, true);
        }

        /// <summary>A pyrotechnic (non-electronic) tie comes into the hole on the surface.</summary>
        public bool HasPyroSurface()
        {
            // Any incoming tie that is not electronic counts.
            return BackwardTies.Any(x => !x.IsEBS());
        }

        /// <summary>A tie already runs from the given hole to this one.</summary>
        public bool IsPreviousConnection(BaseHole node)
        {
            // Looks for an incoming tie whose first node is the given hole.
            return BackwardTies.Any(x => x.Node1 == node);
        }
    }

}
