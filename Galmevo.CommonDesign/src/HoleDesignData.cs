/*
 * Holds the default design parameters for one hole type and moves them between three stores: user
 * preferences, XML project data and other instances. The constructor and LoadDefaults seed each
 * Max/Min limit from its design value. SaveDefaults writes only the design values under a per-type
 * preference path, so the limits are rebuilt on the next LoadDefaults instead of being stored
 * there. ReadXml and WriteXml carry the design values together with their limits, writing the
 * drill as an object reference and the loading as a nested value. AssignData copies another
 * instance's fields and serves both Clone and undo, while GetLoading creates the loading on first
 * use so the Loading property does not return null.
 */
using System;
using System.Xml;
using System.Xml.Schema;
using Galmevo.RMLibrary;
using Calnoza.WinForms;
using QuateLio;
using static QuateLio.UndoManager;
using Galmevo.CommonDesign.Properties;
using Calnoza.Utils.IO;
using System.Linq;

namespace Galmevo.CommonDesign
{
    /// <summary>
    /// Default design data for a hole type.
    /// </summary>
    [XSerializable]
    public class HoleDesignData : System.Xml.Serialization.IXmlSerializable, ICloneable, IUndoDataObject, IHoleDesignData
    {       
        /// <summary>
        /// Preference key suffixes, each appended to "SPDesignData/HoleTypeDefs{n}/", where n is
        /// the hole type plus one; LoadDefaults and SaveDefaults must use the same suffix for a
        /// value to round-trip.
        /// </summary>
        const string PREF_DEFLENGTH = "DefLength";
        const string PREF_DEFBURDEN = "DefBurden";
        const string PREF_DEFSTEMMING = "DefStemming";
        const string PREF_DEFSPACING = "DefSpacing";
        const string PREF_DEFANGLE = "DefAngle";
        const string PREF_DEFSUBDRILL = "DefSubDrill";
        const string PREF_DEFBENCHHT = "DefBenchHt";
        const string PREF_DEFTARGETPF = "DefTargetPF";
        const string PREF_DEFRL = "DefRL";
        const string PREF_DEFTOERL = "DefToeRL";
        const string PREF_DEFLOADINGFACTOR = "DefLoadingFactor";
        const string PREF_DEFSTAGGERED = "DefStaggered";
        const string PREF_DEFUSEBACKFILL = "DefUseBackFill";
        const string PREF_DEFDRILL = "DefDrill";
        const string PREF_DEFNHOLES = "DefNHoles";
        const string PREF_DEFNROWS = "DefNRows";
        const string PREF_DEFMATTYPE = "DefMatType";
        /// <summary>
        /// Used both as a preference key suffix and as the XML element name in ReadXml and
        /// WriteXml, so renaming it changes both stores at once.
        /// </summary>
        const string PREF_DEFMAINTAINTRACK = "MaintainTrack";

        private int _HoleType;  // [-1 - Not Specified, 0 - Normal, 1 - Ramp, 2 - Horizon, 3 - Trim, 4 - Contour].
        private string _Name;     //!< Hole type name attribute.
        private double _Length;     //!< Hole length attribute.
        private double _Burden;     //!< Hole BURDEN Attribute.
        private double _Spacing;    //!< Hole SPACING Attribute.
        private double _Angle;      //!< Hole ANGLE Attribute.
        private double _Subdrill;	//!< Hole DPORTAB Attribute.
        private double _BenchHeight;    //!< Hole BENCHHT Attribute.
        private double _TargetPF;	//!< Hole Target Powder factor attribute.
        /// <summary>
        /// The Max/Min limits are stored independently of their design values. Setting Burden
        /// through its property, for example, leaves MaxBurden and MinBurden unchanged; they are
        /// only recomputed in the constructor and in LoadDefaults.
        /// </summary>
        private double _MaxBurden;       //!< Hole BURDEN Attribute.
        private double _MaxSpacing;    //!< Hole SPACING Attribute.
        private double _MaxAngle;      //!< Hole MAXANGLE Attribute.
        private double _MaxSubdrill;    //!< Hole DPORTAB Attribute.
        private double _MaxBenchHeight; //!< Hole BENCHHT Attribute.
        private double _MaxTargetPF;     //!< Hole Target Powder factor attribute.
        private double _MaxStemming;    //!< Hole maximum stemming height
        private double _MaxSideAngle;
        private double _MinBurden;       //!< Hole BURDEN Attribute.
        private double _MinSpacing;    //!< Hole SPACING Attribute.
        private double _MinAngle;      //!< Hole MAXANGLE Attribute.
        private double _MinSubdrill;    //!< Hole DPORTAB Attribute.
        private double _MinBenchHeight; //!< Hole BENCHHT Attribute.
        private double _MinTargetPF;     //!< Hole Target Powder factor attribute.
        private double _MinStemming;    //!< Hole minimum stemming height
        private double _MinSideAngle;
        
        private double _Bearing;         //!< Hole orientation Attribute.
        private double _RL;
        private double _ToeRL;			//!< Toe RL Attribute.
        private double _BackfillTolerance;  //!< Tolerance for over-drilled holes.
        private double _RedrillTolerance;   //!< Tolerance for depth of collar where holes are redrilled.
        private double _LoadingFactor;   //!<Default standard factor for adjusting load according to PF.
        private double _Water;
        private double _WetSides;
        private double _Backfill;
        private bool _DrillFromBench;   //!< True if to drill from bench, false to design relative to RL
        private bool _Staggered;            //!< True to stagger holes, false to use square layout.
        private bool _UseBackfill;
        private bool _MaintainTrack;
        private DrillResource _Drill;        //!< The drill plant currently being used to drill the holes (default for new holes).
        private DrillingMethodType _DrillMethod; //!< The drilling method currently being used to drill the holes (default for new holes).
        private int _DrillSurface;
        private HoleLoading _Loading;   //!< The current loading.
        private int _MaterialType;
        private bool _IsWet;
        private int _NRows;      //!< Maximum number of rows.
        private int _NHoles;        //!< Maximum number of holes per row.
        private RowSquareOffOptions _SquareOpts;
        private bool _BaselineWidth;
        private bool _FillPolygon;
        private bool _DesignAtGrade;
        private double _HoleOffset;
        private bool _RearBaseline;
        private double _Stemming;
        private bool _Primary;
        private double _RowOffset;
        private bool _IsBDA;

        #region Public properties

        /// <summary>
        /// Trims the value and keeps at most its first 24 characters, so "  Ramp A  " is stored as
        /// "Ramp A" and a 30-character name loses its last 6. A null value stays null because both
        /// the trim and the substring are null-conditional.
        /// </summary>
        public string Name { get { return _Name; } set {string s = value?.Trim(); _Name = s?.Substring(0, Math.Min(24, s.Length)); } }
        public double Length { get { return _Length; } set { _Length = value; } }
        public double Burden { get { return _Burden; } set { _Burden = value; } }
        public double Spacing { get { return _Spacing; } set { _Spacing = value; } }
        public double Angle { get { return _Angle; } set { _Angle = value; } }
        public double Subdrill { get { return _Subdrill; } set { _Subdrill = value; } }
        public double BenchHeight { get { return _BenchHeight; } set { _BenchHeight = value; } }
        public double TargetPF { get { return _TargetPF; } set { _TargetPF = value; } }
        public double MaxBurden { get { return _MaxBurden; } set { _MaxBurden = value; } }
        public double MaxSpacing { get { return _MaxSpacing; } set { _MaxSpacing = value; } }
        public double MaxAngle { get { return _MaxAngle; } set { _MaxAngle = value; } }
        public double MaxSubdrill { get { return _MaxSubdrill; } set { _MaxSubdrill = value; } }
        public double MaxBenchHeight { get { return _MaxBenchHeight; } set { _MaxBenchHeight = value; } }
        public double MaxTargetPF { get { return _MaxTargetPF; } set { _MaxTargetPF = value; } }
        public double MaxStemming { get { return _MaxStemming; } set { _MaxStemming = value; } }
        public double MaxSideAngle { get { return _MaxSideAngle; } set { _MaxSideAngle = value;} }

        public double MinBurden { get { return _MinBurden; } set { _MinBurden = value; } }
        public double MinSpacing { get { return _MinSpacing; } set { _MinSpacing = value; } }
        public double MinAngle { get { return _MinAngle; } set { _MinAngle = value; } }
        public double MinSubdrill { get { return _MinSubdrill; } set { _MinSubdrill = value; } }
        public double MinBenchHeight { get { return _MinBenchHeight; } set { _MinBenchHeight = value; } }
        public double MinTargetPF { get { return _MinTargetPF; } set { _MinTargetPF = value; } }
        public double MinStemming { get { return _MinStemming; } set { _MinStemming = value; } }
        public double MinSideAngle { get { return _MinSideAngle; } set { _MinSideAngle = value; } }

        public double BackfillTolerance { get { return _BackfillTolerance; } set { _BackfillTolerance = value; } }
        public double RedrillTolerance { get { return _RedrillTolerance; } set { _RedrillTolerance = value; } }
        public double LoadingFactor { get { return _LoadingFactor; } set { _LoadingFactor = value; } }
        public bool Staggered { get { return _Staggered; } set { _Staggered = value; } }
        public bool UseBackfill { get { return _UseBackfill; } set { _UseBackfill = value; } }
        public bool IsWet { get { return _IsWet; } set { _IsWet = value; } }
        public bool MaintainTrack { get { return _MaintainTrack; } set { _MaintainTrack = value; } }
        public bool DesignAtGrade { get { return _DesignAtGrade; } set { _DesignAtGrade = value; } }
        public DrillResource Drill { get { return _Drill; } set { _Drill = value; } }
        public DrillingMethodType DrillMethod { get { return _DrillMethod; } set { _DrillMethod = value; } }
        /// <summary>
        /// The setter copies the incoming loading's data into this object's own instance (created
        /// on demand by GetLoading) rather than keeping the caller's reference, and then forces its
        /// type to Template.
        /// </summary>
        public HoleLoading Loading { get { return GetLoading(); } set { GetLoading().AssignData(value); _Loading.LoadingType = HoleLoadingType.Template; } }

        public double Stemming { get { return _Stemming; } set { _Stemming = value; } }       
        public bool Primary { get { return _Primary; } set { _Primary = value; } }
        public bool IsBDA { get { return _IsBDA; } set { _IsBDA = value; } }
        public bool DrillFromBench { get { return _DrillFromBench;} set { _DrillFromBench = value; } }
        public double Bearing { get { return _Bearing; } set { _Bearing = value; } }
        public double RL { get { return _RL; } set { _RL = value; } }
        public double ToeRL { get { return _ToeRL; } set { _ToeRL = value; } }
        public double Backfill { get { return _Backfill; } set { _Backfill = value; } }
        public int MaterialType { get { return _MaterialType; } set { _MaterialType = value; } }
        public double Water { get { return _Water; } set { _Water = value; } }
        public double WetSides { get { return _WetSides; } set { _WetSides = value; } }
        public int HoleType { get { return _HoleType; } set { _HoleType = value; } }
        public int NHoles { get { return _NHoles; } set { _NHoles = value; } }
        public int NRows { get { return _NRows; } set { _NRows = value; } }
        public RowSquareOffOptions SquareOpts { get { return _SquareOpts; } set { _SquareOpts = value; } }
        public bool BaselineWidth { get { return _BaselineWidth; } set { _BaselineWidth = value; } }
        public bool FillPolygon { get { return _FillPolygon; } set { _FillPolygon = value; } }
        public double HoleOffset { get { return _HoleOffset; } set { _HoleOffset = value; } }
        public bool RearBaseline { get { return _RearBaseline; } set { _RearBaseline = value; } }
        public double RowOffset { get { return _RowOffset; } set { _RowOffset = value; } }
        public int DrillSurface { get { return _DrillSurface; } set { _DrillSurface = value; } }
        #endregion

        /// <summary>
        /// Constructor.
        /// </summary>
        public HoleDesignData()
        {
            // Seeds a complete set of working values so an instance is usable before LoadDefaults
            // or ReadXml runs. Each limit is derived from the design value set just above it, so
            // these assignments must stay in this order.
            _HoleType = 1;
            _Name = "New hole";
            _Length = 21.2;
            _Burden = 6;
            _Stemming = 4;
            _Spacing = 7;
            _Angle = 0.0;
            _Subdrill = 1.2;
            _BenchHeight = 20;
            _TargetPF = 0.10;
            
            // Most limits are the design value plus or minus 10%. With these seeds, burden 6 gives
            // 6.6 and 5.4, spacing 7 gives 7.7 and 6.3, and bench height 20 gives 22 and 18.
            _MaxBurden = _Burden + 0.1 * _Burden;
            _MaxSpacing = _Spacing + 0.1 * _Spacing;
            _MaxAngle = _Angle + 0.08726646259971647;
            // Subdrill uses a fixed margin instead of a percentage: 1.2 plus 0.5 gives a maximum
            // of 1.7, and the minimum is set to 0 further down.
            _MaxSubdrill = _Subdrill + 0.5;
            _MaxBenchHeight = _BenchHeight + 0.1 * _BenchHeight;
            // Besides the 10% margin, a small constant is added to the maximum target powder
            // factor: 0.10 plus 0.01 plus 0.0001 gives 0.1101.
            _MaxTargetPF = _TargetPF + 0.1 * _TargetPF + 0.0001;
            _MaxStemming = _Stemming + 0.1 * _Stemming;
            _MaxSideAngle = 0.08726646259971647; // 5 degree
            _MinBurden = _Burden - 0.1*_Burden;
            _MinSpacing = _Spacing - 0.1 * _Spacing;
            // The minimum angle is clamped at zero, so with a design angle of 0 the subtraction
            // yields a negative value and the result is 0.
            _MinAngle = Math.Max(0.0, _Angle - 0.08726646259971647);
            _MinSubdrill = 0;
            _MinBenchHeight = _BenchHeight - 0.1 * _BenchHeight;
            _MinTargetPF = 0;
            _MinStemming = _Stemming - 0.1 * _Stemming;
            _MinSideAngle = 0; // 0 degree

            _Bearing = 0;
            _ToeRL = -20.0; // enough for 9 m bench
            _RL = 0;
            _Water = 0;
            _WetSides = 0;
            _Primary = false;
            _IsBDA = false;
            _MaintainTrack = false;

            _BackfillTolerance = 0.2;   // 200 mm
            _RedrillTolerance = 1;      // 1 metre
            _Staggered = true;
            _UseBackfill = false;
            _DrillFromBench = false;
            _Drill = null;
            _DrillSurface = (int)SurfaceType.GroundSurface;

            // The drill can only be resolved when a blast context exists. The lookup uses the
            // preference under HoleTypeDefs1; if it does not resolve to a DrillResource, _Drill
            // stays null.
            DrillResource df = null;
            if (BlastContext.Context != null)
                df = BlastContext.Context.Resources.GetResource(PreferenceMgr.UserData.asString("SPDesignData/HoleTypeDefs1/" + PREF_DEFDRILL)) as DrillResource;
            if (df != null) _Drill = df;
            _DrillMethod = DrillingMethodType.DrillToLength;

            // This assignment comes after the earlier false one and is the value the constructor
            // leaves in place.
            _DrillFromBench = true;
            _Loading = null;
            _LoadingFactor = 1.0;
            _Backfill = 0;
            _Loading = null;
            _IsWet = false;
            _NHoles = 20;
            _NRows = 3;
            _MaterialType = (int)BlastingMaterialType.Explosive;
            _SquareOpts = RowSquareOffOptions.None;
            _BaselineWidth = false;
            _FillPolygon = false;
        }

        /// <summary>
        /// Debug string.
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            // Shows the name together with the drill, using the localized "not defined" string
            // when no drill is set.
            return string.Format("{0}, Drill: {1}", _Name, (_Drill == null ? StrResources.stNotDefined : _Drill.ToString()));
        }

        /// <summary>
        /// Get the loading, creating it if needed.
        /// </summary>
        /// <returns></returns>
        private HoleLoading GetLoading()
        {
            // Lazily creates a template loading whose length equals the constructor's default hole
            // length of 21.2. The Loading getter and setter both rely on this, so after any access
            // through the property _Loading is non-null.
            if (_Loading == null)
            {
                _Loading = new HoleLoading();
                _Loading.Length = 21.2;
                _Loading.LoadingType = HoleLoadingType.Template;
            }
            return _Loading;
        }
        
        /// <summary>
        /// Load default params from the settings according to hole type.
        /// </summary>
        public void LoadDefaults()
        {
            // The preference path depends on _HoleType, so the hole type must be set before this
            // is called. For example, hole type 1 reads "SPDesignData/HoleTypeDefs2/DefLength",
            // and type -1 reads from HoleTypeDefs0. The second argument is the value used when the
            // key is absent.
            _Length = PreferenceMgr.UserData.asDouble("SPDesignData/HoleTypeDefs" + (_HoleType+1).ToString() + "/" + PREF_DEFLENGTH, 21.2);
            _Burden = PreferenceMgr.UserData.asDouble("SPDesignData/HoleTypeDefs" + (_HoleType+1).ToString() + "/" + PREF_DEFBURDEN, 6);
            _Stemming = PreferenceMgr.UserData.asDouble("SPDesignData/HoleTypeDefs" + (_HoleType+1).ToString() + "/" + PREF_DEFSTEMMING, 4);
            _Spacing = PreferenceMgr.UserData.asDouble("SPDesignData/HoleTypeDefs" + (_HoleType+1).ToString() + "/" + PREF_DEFSPACING, 7);
            _Angle = PreferenceMgr.UserData.asDouble("SPDesignData/HoleTypeDefs" + (_HoleType+1).ToString() + "/" + PREF_DEFANGLE, 0.0);
            _Subdrill = PreferenceMgr.UserData.asDouble("SPDesignData/HoleTypeDefs" + (_HoleType+1).ToString() + "/" + PREF_DEFSUBDRILL, 1.2);
            _BenchHeight = PreferenceMgr.UserData.asDouble("SPDesignData/HoleTypeDefs" + (_HoleType+1).ToString() + "/" + PREF_DEFBENCHHT, 20);
            _TargetPF = PreferenceMgr.UserData.asDouble("SPDesignData/HoleTypeDefs" + (_HoleType+1).ToString() + "/" + PREF_DEFTARGETPF, 0.10);
			_MaintainTrack = PreferenceMgr.UserData.asBool("SPDesignData/HoleTypeDefs" + (_HoleType + 1).ToString() + "/" + PREF_DEFMAINTAINTRACK, false);
            // The limits are recomputed from the design values just read, so they must follow
            // those reads. MinSubdrill, MinTargetPF and MinSideAngle are not recomputed here and
            // keep whatever they held before the call.
            _MaxBurden = _Burden + 0.1 * _Burden;
            _MaxSpacing = _Spacing + 0.1 * _Spacing;
            _MaxAngle = _Angle + 0.08726646259971647;
            _MaxSubdrill = _Subdrill + 0.5;
            _MaxBenchHeight = _BenchHeight + 0.1 * _BenchHeight;
            _MaxTargetPF = _TargetPF + 0.1 * _TargetPF + 0.0001;
            _MaxStemming = _Stemming + 0.1 * _Stemming;
            _MaxSideAngle = 0.08726646259971647; // 5 degree
            _MinBurden = _Burden - 0.1 * _Burden;
            _MinSpacing = _Spacing - 0.1 * _Spacing;
            _MinAngle = Math.Max(0.0, _Angle - 0.08726646259971647);
            _MinBenchHeight = _BenchHeight - 0.1 * _BenchHeight;
            _MinStemming = _Stemming - 0.1 * _Stemming;
            // Toe RL, RL and the two tolerances are read after the limits. None of them feeds a
            // derived value, so their position in the sequence does not matter.
            _ToeRL = PreferenceMgr.UserData.asDouble("SPDesignData/HoleTypeDefs" + (_HoleType+1).ToString() + "/" + PREF_DEFTOERL, -20.0);
            _RL = PreferenceMgr.UserData.asDouble("SPDesignData/HoleTypeDefs" + (_HoleType+1).ToString() + "/" + PREF_DEFRL, 0);
            _BackfillTolerance = PreferenceMgr.UserData.asDouble("SPDesignData/HoleTypeDefs" + (_HoleType+1).ToString() + "/" + "BackfillTolerance", 0.2);
            _RedrillTolerance = PreferenceMgr.UserData.asDouble("SPDesignData/HoleTypeDefs" + (_HoleType+1).ToString() + "/" + "RedrillTolerance", 1);
            _Staggered = PreferenceMgr.UserData.asBool("SPDesignData/HoleTypeDefs" + (_HoleType+1).ToString() + "/" + PREF_DEFSTAGGERED, true);
            _UseBackfill = PreferenceMgr.UserData.asBool("SPDesignData/HoleTypeDefs" + (_HoleType+1).ToString() + "/" + PREF_DEFUSEBACKFILL, false);
            // The drill is resolved in two steps: first the per-type drill preference, then the
            // global DefaultDrill that SaveAsDefaultDrill writes. If neither resolves, or there is
            // no blast context, _Drill keeps its previous value instead of being cleared.
            DrillResource df = null;
            if (BlastContext.Context != null)
            {
                df = BlastContext.Context.Resources.GetResource(PreferenceMgr.UserData.asString("SPDesignData/HoleTypeDefs" + (_HoleType+1).ToString() + "/" + PREF_DEFDRILL)) as DrillResource;
                if (df == null)
                    df = BlastContext.Context.Resources.GetResource(PreferenceMgr.UserData.asString("SPDesignData/DefaultDrill")) as DrillResource;
            }
            if (df != null) _Drill = df;
            // The row and hole counts and the material type fall back to the same values the
            // constructor uses.
            _NHoles = PreferenceMgr.UserData.asInteger("SPDesignData/HoleTypeDefs" + (_HoleType+1).ToString() + "/" + PREF_DEFNHOLES, 20);
            _NRows = PreferenceMgr.UserData.asInteger("SPDesignData/HoleTypeDefs" + (_HoleType+1).ToString() + "/" + PREF_DEFNROWS, 3);
            _MaterialType = PreferenceMgr.UserData.asInteger("SPDesignData/HoleTypeDefs" + (_HoleType+1).ToString() + "/" + PREF_DEFMATTYPE, (int)BlastingMaterialType.Explosive);
        }
        
        /// <summary>
        /// Save the default drill to the settings.
        /// </summary>
        /// <returns></returns>
        public void SaveAsDefaultDrill()
        {
            // Stores the drill's resource id under the global key that LoadDefaults and ReadXml
            // fall back on when no drill is found. Nothing is written when no drill is set.
            if (_Drill != null)
                PreferenceMgr.UserData.SetValue("SPDesignData/DefaultDrill", _Drill.GetRID()); 
        }
        /// <summary>
        /// Writes the design values under the same per-type path that LoadDefaults reads, so
        /// _HoleType must match the type the values belong to. The Max/Min limits are not saved,
        /// because LoadDefaults rebuilds most of them from these values.
        /// </summary>
        public void SaveDefaults()
        {
            PreferenceMgr.UserData.SetDouble("SPDesignData/HoleTypeDefs" + (_HoleType+1).ToString() + "/" + PREF_DEFLENGTH, _Length);
            PreferenceMgr.UserData.SetDouble("SPDesignData/HoleTypeDefs" + (_HoleType+1).ToString() + "/" + PREF_DEFBURDEN, _Burden);
            PreferenceMgr.UserData.SetDouble("SPDesignData/HoleTypeDefs" + (_HoleType+1).ToString() + "/" + PREF_DEFSTEMMING, _Stemming);
            PreferenceMgr.UserData.SetDouble("SPDesignData/HoleTypeDefs" + (_HoleType + 1).ToString() + "/" + PREF_DEFSPACING, _Spacing);
            PreferenceMgr.UserData.SetDouble("SPDesignData/HoleTypeDefs" + (_HoleType+1).ToString() + "/" + PREF_DEFANGLE, _Angle);
            PreferenceMgr.UserData.SetDouble("SPDesignData/HoleTypeDefs" + (_HoleType+1).ToString() + "/" + PREF_DEFSUBDRILL, _Subdrill);
            PreferenceMgr.UserData.SetDouble("SPDesignData/HoleTypeDefs" + (_HoleType+1).ToString() + "/" + PREF_DEFBENCHHT, _BenchHeight);
            PreferenceMgr.UserData.SetDouble("SPDesignData/HoleTypeDefs" + (_HoleType+1).ToString() + "/" + PREF_DEFTARGETPF, _TargetPF);
            PreferenceMgr.UserData.SetDouble("SPDesignData/HoleTypeDefs" + (_HoleType+1).ToString() + "/" + PREF_DEFTOERL, _ToeRL);
            PreferenceMgr.UserData.SetDouble("SPDesignData/HoleTypeDefs" + (_HoleType+1).ToString() + "/" + PREF_DEFRL, _RL);
            PreferenceMgr.UserData.SetDouble("SPDesignData/HoleTypeDefs" + (_HoleType+1).ToString() + "/" + "BackfillTolerance", _BackfillTolerance);
            PreferenceMgr.UserData.SetDouble("SPDesignData/HoleTypeDefs" + (_HoleType+1).ToString() + "/" + "RedrillTolerance", _RedrillTolerance);
            PreferenceMgr.UserData.SetValue("SPDesignData/HoleTypeDefs" + (_HoleType+1).ToString() + "/" + PREF_DEFSTAGGERED, _Staggered);
            PreferenceMgr.UserData.SetValue("SPDesignData/HoleTypeDefs" + (_HoleType+1).ToString() + "/" + PREF_DEFUSEBACKFILL, _UseBackfill);
            PreferenceMgr.UserData.SetValue("SPDesignData/HoleTypeDefs" + (_HoleType+1).ToString() + "/" + PREF_DEFMAINTAINTRACK, _MaintainTrack);
            // The drill id is written only when a drill is set, so any id stored earlier for this
            // hole type stays in place and will still be picked up by LoadDefaults.
            if (_Drill != null)
                PreferenceMgr.UserData.SetValue("SPDesignData/HoleTypeDefs" + (_HoleType+1).ToString() + "/" + PREF_DEFDRILL, _Drill.GetRID());
            PreferenceMgr.UserData.SetInteger("SPDesignData/HoleTypeDefs" + (_HoleType+1).ToString() + "/" + PREF_DEFNHOLES, _NHoles);
            PreferenceMgr.UserData.SetInteger("SPDesignData/HoleTypeDefs" + (_HoleType+1).ToString() + "/" + PREF_DEFNROWS, _NRows);
            PreferenceMgr.UserData.SetInteger("SPDesignData/HoleTypeDefs" + (_HoleType+1).ToString() + "/" + PREF_DEFMATTYPE, _MaterialType);
        }
        #region IXmlSerializable Members

        /// <summary>
        /// Set the new RMSelectorMgr - called when added/inserted into project.
        /// </summary>
        /// <param name="mgr"></param>
        public void SetNewManager(RMSelectorMgr mgr)
        {
            // Passes the manager on to the loading, if there is one, and then replaces _Drill with
            // the resource that the manager returns for it, so that the drill reference points
            // into the new manager's resources.
            if (_Loading != null)
                _Loading.SetNewManager(mgr);
            _Drill = (DrillResource)mgr.GetResource(_Drill);
        }

        /// <summary>
        /// No shema required.
        /// </summary>
        /// <returns></returns>
        public XmlSchema GetSchema()
        {
            // Returning null from GetSchema is the usual IXmlSerializable convention when no
            // schema is supplied.
            return null;
        }

        /// <summary>
        /// Read the XML contents.
        /// </summary>
        /// <param name="reader"></param>
        public void ReadXml(XmlReader reader)
        {
            // The reader must be an XmlExtendedReader; with any other reader the cast yields null
            // and the first read throws. The elements are read in the same order that WriteXml
            // writes them, so when adding a field, keep both methods in step.
            XmlExtendedReader XReader = reader as XmlExtendedReader;

            // Assigning through the Name property applies its trimming and 24-character limit to
            // the stored name as well.
            Name = XReader.ReadString("Name", "New hole");
            _Length = XReader.ReadDouble("Length", 21.2);
            _Burden = XReader.ReadDouble("Burden", 6);
            _Spacing = XReader.ReadDouble("Spacing", 7);
            _Angle = XReader.ReadDouble("Angle", 0.0);
            _Subdrill = XReader.ReadDouble("Subdrill", 1.5);
            _BenchHeight = XReader.ReadDouble("BenchHeight", 20);
            _TargetPF = XReader.ReadDouble("TargetPF", 0.1);

            // The fallback limits match those that the constructor derives from the default
            // burden, spacing and bench height (6.6/5.4, 7.7/6.3, 22/18). The remaining fallbacks
            // are independent constants.
            _MaxBurden = XReader.ReadDouble("MaxBurden", 6.6);
            _MaxSpacing = XReader.ReadDouble("MaxSpacing", 7.7);
            _MaxAngle = XReader.ReadDouble("MaxAngle", 0.08726646259971647);
            _MaxSubdrill = XReader.ReadDouble("MaxSubdrill", 2);
            _MaxBenchHeight = XReader.ReadDouble("MaxBenchHeight", 22);
            _MaxTargetPF = XReader.ReadDouble("MaxTargetPF", 0.2);
            _MaxStemming = XReader.ReadDouble("MaxStemming", 3);
            _MaxSideAngle = XReader.ReadDouble("MaxSideAngle", 0.08726646259971647);
            _MinBurden = XReader.ReadDouble("MinBurden", 5.4);
            _MinSpacing = XReader.ReadDouble("MinSpacing", 6.3);
            _MinAngle = XReader.ReadDouble("MinAngle", -0.08726646259971647);
            _MinSubdrill = XReader.ReadDouble("MinSubdrill", 1);
            _MinBenchHeight = XReader.ReadDouble("MinBenchHeight", 18);
            _MinTargetPF = XReader.ReadDouble("MinTargetPF", 0.05);
            _MinStemming = XReader.ReadDouble("MinStemming", 2);
            _MinSideAngle = XReader.ReadDouble("MinSideAngle", 0.0);

            _Bearing = XReader.ReadDouble("Bearing", 0);
            _ToeRL = XReader.ReadDouble("ToeRL", -20.0);
            _BackfillTolerance = XReader.ReadDouble("BackfillTolerance", 0.2);
            _RedrillTolerance = XReader.ReadDouble("RedrillTolerance", 1);
            _LoadingFactor = XReader.ReadDouble("LoadingFactor", 1.0);
            _Staggered = XReader.ReadBool("Staggered", true);
            _UseBackfill = XReader.ReadBool("UseBackfill", false);
            // If the project holds no drill, the global DefaultDrill preference is tried, but only
            // when it is non-empty and a blast context exists. AddRef is then called with whatever
            // _Drill ended up as, which may be null.
            _Drill = (DrillResource)XReader.ReadObjectValue("Drill");
            if (BlastContext.Context != null && _Drill == null && PreferenceMgr.UserData.asString("SPDesignData/DefaultDrill") != "")
                _Drill = BlastContext.Context.Resources.GetResource(PreferenceMgr.UserData.asString("SPDesignData/DefaultDrill")) as DrillResource;
            BaseResource.AddRef(_Drill);
            // The enums are read without a fallback argument, unlike the scalar values around
            // them.
            _DrillMethod = (DrillingMethodType)XReader.ReadEnum("DrillMethod", typeof(DrillingMethodType));
            // The loading is taken from the XML as stored, with no forcing to Template, unlike the
            // Loading setter and AssignData.
            _Loading = (HoleLoading)XReader.ReadObjectValue("Loading");
            _IsWet = XReader.ReadBool("IsWet", false);
            _NHoles = XReader.ReadInt("NHoles", 20);
            _NRows = XReader.ReadInt("NRows", 3);
            _SquareOpts = (RowSquareOffOptions)XReader.ReadEnum("SquareOff", typeof(RowSquareOffOptions));
            _BaselineWidth = XReader.ReadBool("BaselineWidth", false);
            // From here on, the fallback is the field's current value, so a missing element leaves
            // whatever the constructor or an earlier assignment set. RL, Water, WetSides, Backfill
            // and the other fields not listed here are not part of the XML and keep their prior
            // values.
            _HoleOffset = XReader.ReadDouble("HoleOffset", _HoleOffset);
            _Stemming = XReader.ReadDouble("Stemming", _Stemming);
            _Primary = XReader.ReadBool("Primary", _Primary);
            _IsBDA = XReader.ReadBool("BDA", _IsBDA);
            _DrillFromBench = XReader.ReadBool("DrillFromBench", _DrillFromBench);
            _MaintainTrack = XReader.ReadBool(PREF_DEFMAINTAINTRACK, _MaintainTrack);
        }

        /// <summary>
        /// Write out the object contents.
        /// </summary>
        /// <param name="writer"></param>
        public void WriteXml(XmlWriter writer)
        {
            // Requires an XmlExtendedWriter, as ReadXml requires the matching reader; with a plain
            // XmlWriter, XWriter is null and the first write throws.
            XmlExtendedWriter XWriter = writer as XmlExtendedWriter;

            XWriter.WriteValue("Name", _Name);
            XWriter.WriteValue("Length", _Length);
            XWriter.WriteValue("Burden", _Burden);
            XWriter.WriteValue("Spacing", _Spacing);
            XWriter.WriteValue("Angle", _Angle);
            XWriter.WriteValue("Subdrill", _Subdrill);
            XWriter.WriteValue("BenchHeight", _BenchHeight);
            XWriter.WriteValue("TargetPF", _TargetPF);

            XWriter.WriteValue("MaxBurden", _MaxBurden);
            XWriter.WriteValue("MaxSpacing", _MaxSpacing);
            XWriter.WriteValue("MaxAngle", _MaxAngle);
            XWriter.WriteValue("MaxSubdrill", _MaxSubdrill);
            XWriter.WriteValue("MaxBenchHeight", _MaxBenchHeight);
            XWriter.WriteValue("MaxTargetPF", _MaxTargetPF);
            XWriter.WriteValue("MaxStemming", _MaxStemming);
            XWriter.WriteValue("MaxSideAngle", _MaxSideAngle);
            XWriter.WriteValue("MinBurden", _MinBurden);
            XWriter.WriteValue("MinSpacing", _MinSpacing);
            XWriter.WriteValue("MinAngle", _MinAngle);
            XWriter.WriteValue("MinSubdrill", _MinSubdrill);
            XWriter.WriteValue("MinBenchHeight", _MinBenchHeight);
            XWriter.WriteValue("MinTargetPF", _MinTargetPF);
            XWriter.WriteValue("MinStemming", _MinStemming);
            XWriter.WriteValue("MinSideAngle", _MinSideAngle);

            XWriter.WriteValue("Bearing", _Bearing);
            XWriter.WriteValue("ToeRL", _ToeRL);
            XWriter.WriteValue("BackfillTolerance", _BackfillTolerance);
            XWriter.WriteValue("RedrillTolerance", _RedrillTolerance);
            XWriter.WriteValue("LoadingFactor", _LoadingFactor);
            XWriter.WriteValue("Staggered", _Staggered);
            XWriter.WriteValue("UseBackfill", _UseBackfill);
            // The drill is written as a reference to a shared resource, which ReadXml reads back
            // with ReadObjectValue. The loading, by contrast, is written in full as a nested
            // value.
            XWriter.WriteObjectRef("Drill", _Drill);
            XWriter.WriteValue("DrillMethod", _DrillMethod);
            XWriter.WriteValue("Loading", _Loading);
            XWriter.WriteValue("IsWet", _IsWet);
            XWriter.WriteValue("NHoles", _NHoles);
            XWriter.WriteValue("NRows", _NRows);
            XWriter.WriteValue("SquareOff", _SquareOpts);
            XWriter.WriteValue("BaselineWidth", _BaselineWidth);
            XWriter.WriteValue("HoleOffset", _HoleOffset);
            XWriter.WriteValue("Stemming", _Stemming);
            XWriter.WriteValue("Primary", _Primary);
            XWriter.WriteValue("BDA", _IsBDA);
            XWriter.WriteValue("DrillFromBench", _DrillFromBench);
            XWriter.WriteValue(PREF_DEFMAINTAINTRACK, _MaintainTrack);
        }

        #endregion

        #region ICloneable Members

        /// <summary>
        /// Create a linked clone.
        /// </summary>
        /// <returns></returns>
        public Object Clone()
        {
            // The new instance first runs the constructor, including its drill preference lookup,
            // and AssignData then overwrites those values. The result shares the source's drill
            // reference but holds its own copy of the loading.
            HoleDesignData hd = new HoleDesignData();
            hd.AssignData(this, AssignDataType.Clone);
            return hd;
        }

        #endregion

        #region IUndoDataObject Members

        /// <summary>
        /// No collection required.
        /// </summary>
        public System.Collections.IList Collection
        {
            get
            {
                return null;
            }
        }

        /// <summary>
        /// Assign.
        /// </summary>
        /// <param name="anObj"></param>
        /// <param name="assignType"></param>
        public void AssignData(object anObj, AssignDataType assignType)
        {
            // Only a HoleDesignData is accepted; anything else, including null, throws
            // ArgumentException before any field is touched.
            if (!(anObj is HoleDesignData))
                throw new ArgumentException("HoleDefaults.AssignData() argument is not a HoleDefaults object");
            HoleDesignData hd = anObj as HoleDesignData;
            // The name goes through the property, so the copy is re-trimmed and capped at 24
            // characters.
            Name = hd._Name;
            _Length = hd._Length;
            _Burden = hd._Burden;
            _Stemming = hd._Stemming;
            _Spacing = hd._Spacing;
            _Angle = hd._Angle;
            _Subdrill = hd._Subdrill;
            _BenchHeight = hd._BenchHeight;
            _TargetPF = hd._TargetPF;
            _MaxBurden = hd._MaxBurden;
            _MaxSpacing = hd._MaxSpacing;
            _MaxAngle = hd._MaxAngle;
            _MaxSubdrill = hd._MaxSubdrill;
            _MaxBenchHeight = hd._MaxBenchHeight;
            _MaxTargetPF = hd._MaxTargetPF;
            _MaxStemming = hd._MaxStemming;
            _MaxSideAngle = hd._MaxSideAngle;
            _MinBurden = hd._MinBurden;
            _MinSpacing = hd._MinSpacing;
            _MinAngle = hd._MinAngle;
            _MinSubdrill = hd._MinSubdrill;
            _MinBenchHeight = hd._MinBenchHeight;
            _MinTargetPF = hd._MinTargetPF;
            _MinStemming = hd._MinStemming;
            _MinSideAngle = hd._MinSideAngle;
            _ToeRL = hd._ToeRL;
            _RL = hd._RL;
            _Bearing = hd._Bearing;
            _BackfillTolerance = hd._BackfillTolerance;
            _RedrillTolerance = hd._RedrillTolerance;
            _Backfill = hd._Backfill;
            _Staggered = hd._Staggered;
            _UseBackfill = hd._UseBackfill;
            _MaintainTrack = hd._MaintainTrack;
            _IsWet = hd._IsWet;
            _DrillFromBench = hd._DrillFromBench;
            // The drill is shared by reference, not copied, so both objects point to the same
            // resource.
            _Drill = hd._Drill;
            _DrillMethod = hd._DrillMethod;
            _DrillFromBench = hd._DrillFromBench;
            // A null source loading clears this one. Otherwise this object's existing loading
            // instance is reused, or created if missing, then filled from the source and forced to
            // Template. As a result, the two objects never share one loading object.
            if (hd._Loading == null)
                _Loading = null;
            else
            {
                if (_Loading == null)
                    _Loading = new HoleLoading();
                _Loading.AssignData(hd._Loading);
                _Loading.LoadingType = HoleLoadingType.Template;
            }
            _LoadingFactor = hd._LoadingFactor;
            // The hole type is copied too, so a later SaveDefaults or LoadDefaults on this object
            // uses the source's preference path.
            _HoleType = hd._HoleType;
            _NHoles = hd._NHoles;
            _NRows = hd._NRows;
            _SquareOpts = hd._SquareOpts;
            _BaselineWidth = hd._BaselineWidth;
            _HoleOffset = hd._HoleOffset;
            _Water = hd._Water;
            _WetSides = hd._WetSides;
            _MaterialType = hd._MaterialType;
            _FillPolygon = hd._FillPolygon;
            _RearBaseline = hd._RearBaseline;
            _Primary = hd._Primary;
            _IsBDA = hd._IsBDA;
            _DesignAtGrade = hd._DesignAtGrade;
            _DrillSurface = hd._DrillSurface;
        }

        /// <summary>
        /// No links.
        /// </summary>
        public void Link()
        {
        }

        /// <summary>
        /// No links.
        /// </summary>
        public void Unlink()
        {
        }

        /// <summary>
        /// No edits.
        /// </summary>
        public void MarkEdit()
        {
        }

        /// <summary>
        /// No invalidates.
        /// </summary>
        /// <param name="utype"></param>
        public void Invalidate(QuateLio.UndoOperation.UndoOperationType utype)
        {
        }

        /// <summary>
        /// Constant 1.
        /// </summary>
        public int UndoSize()
        {
            // Reports a fixed size of one for each instance.
            return 1;
        }

        #endregion
    }
}
