/*
 * Holds a blast's design settings in memory and answers several blast design context interfaces
 * with one object. The header, base design, SP design, defaults, attachments and file-header
 * accessors all return this same instance. The constructor creates a resource selector, a
 * pick-list manager built on that selector and an undo manager. It then fills most numeric and
 * flag settings from the user preference store, each paired with a fallback value, and sets fixed
 * header text. The EBS capability queries answer from switch tables keyed by logger type or from
 * constants, and view refresh, invalidation and modification marking do nothing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Galmevo.EVLibrary;
using Galmevo.RMLibrary;
using QuateLio;
using Galmevo.CommonDesign.Classes;


namespace Galmevo.CommonDesign
{
	/// <summary>
	/// One instance serves all six implemented interfaces, so a value set through one interface is
	/// seen through every other. Attachment streams come back empty.
	/// </summary>
	public class TestBlastContext : IBlastContext, IBlastHeaderContext, ISPDesignContext, IDefaultsContext, IAttachmentsContext, IFileHeader
	{
        private System.Guid _Guid = new System.Guid();
        private string _Mine;
        private string _Location;
        private string _Customer;
        private string _Comment;
        private string _ProfileComment;
        private string _ShotFirer;
        private DateTime? _FiringTime;
        private string _BlastType;
        private string _RockType;
        private string _OrderNo;
        private System.Guid _VibTemplateGuid;
        /// <summary>
        /// BackfillRID through MergeLikeDecks are not touched by the constructor, so the strings
        /// start null, the number zero and the flags false until a caller sets them.
        /// </summary>
        public string BackfillRID {get; set;}
        public string AltBackfillRID {get; set;}
        public double DryBufferDistance {get; set;}
        public bool UseAltBackfill {get; set;}
        public bool MergeDryLoading {get; set;}
        public bool MergeLikeDecks {get; set;}
        public string Title {get; set;}
        public string Author {get; set;}
        public string Description {get; set;}
        public string BlastId {get; set;}

        /// <summary>
        /// None of the site fields are set by the constructor; SiteId and SiteCosmosId are nullable
        /// and start null.
        /// </summary>
        public string Site {get; set; }
        public Guid? SiteId {get; set; }
        public Guid? SiteCosmosId {get; set; }
        public string SiteName {get; set; }
        public bool UseCountryProducts {get; set;}
        public string CountryCode {get;set;}        
        
        public System.Guid Guid                 { get { return _Guid; }  set { _Guid = value; } }
        public string Mine                    { get { return _Mine; } set { _Mine = value; } }
        public string Location                { get { return _Location; } set { _Location = value; } }
        public string Customer                { get { return _Customer; }  set { _Customer = value; }}
        public string Comment                 { get { return _Comment; } set { _Comment = value; } }
        public string ProfileComment          { get { return _ProfileComment; } set { _ProfileComment = value; } }
        public string ShotFirer               { get { return _ShotFirer; } set { _ShotFirer = value; } }
        public DateTime? FiringTime           { get { return _FiringTime; } set { _FiringTime = value; } }
        public string BlastType               { get { return _BlastType; } set { _BlastType = value; } }
        public string RockType                { get { return _RockType; } set { _RockType = value; } }
        public string OrderNo                 { get { return _OrderNo; } set { _OrderNo = value; } }
        public System.Guid VibTemplateGuid    { get { return _VibTemplateGuid; } set { _VibTemplateGuid = value; } }
        
        //Header properties
        public string FileVersion { get;set;}
        public string ApplicationName{ get;set;}
        public string ApplicationVersion{ get;set;}
        public int Revision{ get;set;}
        public byte[] Thumbnail{ get;set;}
        
        private string _FileName;
        public string FileName
        {
            get { return _FileName; }
            set { _FileName = value; }
        }

		private double _RequiredAdvance;// Required drilling advance in m
		public double RequiredAdvance
		{
			get { return _RequiredAdvance; }
			set
			{
				_RequiredAdvance = value;
			}
		}

		private double _MaxDrillLength;// Maximum allowable drill length overall in m
		public double MaxDrillLength
		{
			get { return _MaxDrillLength; }
			set
			{
				_MaxDrillLength = value;
			}
		}

		/// <summary>
		/// Built once per instance as "Hole type 1", "Hole type 2" and so on up to MAX_HOLE_TYPES;
		/// with a count of 3 the array would be {"Hole type 1", "Hole type 2", "Hole type 3"}.
		/// </summary>
		private readonly string[] _HoleTypeNames = Enumerable.Range(1, CDDefinitions.MAX_HOLE_TYPES).Select(x =>
																										  string.Format("Hole type {0}", x)).ToArray();
		/// <summary>
		/// The getter hands out the same array every time, so writing an element renames that hole
		/// type for every later reader; readonly fixes only the array reference.
		/// </summary>
		public string[] HoleTypeNames { get { return _HoleTypeNames; } }
		
		/// <summary>
		/// Holes are treated as vertical until a caller clears this flag; the constructor does not
		/// change it.
		/// </summary>
		private bool _HolesAreVertical = true;
		public bool HolesAreVertical
		{
			get { return _HolesAreVertical; }
			set
			{
				_HolesAreVertical = value;
			}
		}

		public string Surveyer { get; set; }

		public string Boretracker { get; set; }

		public string Engineer { get; set; }

		/// <summary>
		/// The survey, boretrack and loading timestamps are nullable and stay null until set.
		/// </summary>
		public DateTime? SurveyTime { get; set; }

		public DateTime? BoretrackTime { get; set; }

		public DateTime? StartLoadingTime { get; set; }

		public DateTime? FinishLoadingTime { get; set; }

		public string Descriptor1 { get; set; }

		public string Descriptor2 { get; set; }

		public BlastCosmosSettings CosmosSettings { get; set; }

		public CheckForSiteResourceHandler CheckForSiteResources { get; set; }

		/// <summary>
		/// A fresh HoleDesignDefaults exists from construction, but the setter can replace it,
		/// including with null.
		/// </summary>
		private HoleDesignDefaults _HoleDefaults = new HoleDesignDefaults();
		public HoleDesignDefaults HoleDefaults
		{
			get { return _HoleDefaults; }
			set { _HoleDefaults = value; }
		}

		/// <summary>
		/// Readonly, so LoadingRules returns the same OldHoleLoadingRules object for the life of
		/// this context, exposed only through the ILoadingRules interface.
		/// </summary>
		private readonly OldHoleLoadingRules _LoadingRules = new OldHoleLoadingRules();
		public ILoadingRules LoadingRules { get { return _LoadingRules; } }

		/// <summary>
		/// This field is assigned nothing beyond its null initializer, so SurfaceMgr reads null and
		/// callers must handle that.
		/// </summary>
		private readonly ISurfaceMgr _SurfaceMgr = null;
		public ISurfaceMgr SurfaceMgr { get { return _SurfaceMgr; } }

		/// <summary>
		/// The material, intercept, horizon and log-data name lists start empty; each setter
		/// replaces the list reference itself rather than copying items.
		/// </summary>
		private List<string> _MaterialTypes = new List<string>();
		public List<string> MaterialTypes
		{
			get { return _MaterialTypes; }
			set { _MaterialTypes = value; }
		}

		private List<string> _InterceptNames = new List<string>();
		public List<string> InterceptNames
		{
			get { return _InterceptNames; }
			set { _InterceptNames = value; }
		}

		private List<string> _HorizonNames = new List<string>();
		public List<string> HorizonNames
		{
			get { return _HorizonNames; }
			set { _HorizonNames = value; }
		}

		private List<string> _LogDataNames = new List<string>();
		public List<string> LogDataNames
		{
			get { return _LogDataNames; }
			set { _LogDataNames = value; }
		}

		/// <summary>
		/// Starts as an empty string rather than null.
		/// </summary>
		private string _DrillRID = "";
		public string DrillRID
		{
			get { return _DrillRID; }
			set { _DrillRID = value; }
		}

		/// <summary>
		/// Read by IsUnitronic and IsWireless. The constructor never sets it, so it starts at the
		/// enum's default value.
		/// </summary>
		public CDDefinitions.EBSBlasterType EBSBlasterModel { get; set; }

		public CDDefinitions.EBSLoggerType EBSLoggerModel { get; set; }


		/// <summary>
		/// Loads/Creates/Saves the resource database for this blast
		/// </summary>
		private RMSelectorMgr _SelMgr;
		/// <summary>
		/// The pick-list manager is built in the constructor from the selector manager held here;
		/// assigning a new Resources value does not rebuild PickLists.
		/// </summary>
		public RMSelectorMgr Resources
		{
			get { return _SelMgr; }
			set { _SelMgr = value; }
		}

		private RMPickListMgr _PickMgr;
		public RMPickListMgr PickLists
		{
			get { return _PickMgr; }
			set { _PickMgr = value; }
		}


		private IUndoManager _Undos;
		/// <summary>
		/// Created in the constructor and exposed read-only, so every caller shares one undo
		/// history.
		/// </summary>
		public IUndoManager UndoManager { get { return _Undos; } }


		/// <summary>
		/// These accessors all return this object, so code that asks for a sub-context gets the
		/// same state it already holds.
		/// </summary>
		public IBlastHeaderContext BlastHeader { get { return this; } }


		public IBaseDesignContext BaseDesignData { get { return this; } }


		public ISPDesignContext SPDesignData { get { return this; } }


		public IDefaultsContext SPDefaultValues { get { return this; } }


		public IAttachmentsContext FileAttachments { get { return this; } }


		public IFileHeader FileHeader { get { return this; } }


		/// <summary>
		/// Along with the surface waste, surface tail and primer offset below, this is seeded from
		/// user preferences in the constructor. Each setter changes only this object's field, not
		/// the stored preference.
		/// </summary>
		private double _InholeWastePC;
		public double InholeWastePC
		{
			get { return _InholeWastePC; }
			set { _InholeWastePC = value; }
		}


		private double _SurfaceWastePC;
		public double SurfaceWastePC
		{
			get { return _SurfaceWastePC; }
			set { _SurfaceWastePC = value; }
		}


		private double _SurfaceTail;
		public double SurfaceTail
		{
			get { return _SurfaceTail; }
			set { _SurfaceTail = value; }
		}


		private double _MaxPrimerOffset;
		public double MaxPrimerOffset
		{
			get { return _MaxPrimerOffset; }
			set { _MaxPrimerOffset = value; }
		}


		private double _NewDeckTolerance;
		public double NewDeckTolerance
		{
			get { return _NewDeckTolerance; }
			set { _NewDeckTolerance = value; }
		}


		/// <summary>
		/// Seeded from the "SPDesignData/UseBackfillTolerance" preference; it sits beside, and is
		/// separate from, the per-hole-type tolerance values below.
		/// </summary>
		private bool _UseBackfillTolerance;
		public bool UseBackfillTolerance
		{
			get { return _UseBackfillTolerance; }
			set { _UseBackfillTolerance = value; }
		}


		/// <summary>
		/// One slot per hole type, indexed 0 to MAX_HOLE_TYPES - 1. The constructor fills every
		/// slot, there is no setter, and reads go through GetBackfillTolerance.
		/// </summary>
		private readonly double[] _BackfillTolerance = new double[CDDefinitions.MAX_HOLE_TYPES];


		private readonly double[] _RedrillTolerance = new double[CDDefinitions.MAX_HOLE_TYPES];

		public bool LockDesign { get; set; }


		public bool PackagedPrimers { get; set; }


		public bool InclPrimerWeight { get; set; }


		/// <summary>
		/// Seeded from the "ItemRounding/ItemRounding" preference, with RoundNearest as the
		/// fallback.
		/// </summary>
		public ItemCountRounding ItemCountRounding { get; set; }


		private bool _UsePillowDecks;
		public bool UsePillowDecks
		{
			get { return _UsePillowDecks; }
			set { _UsePillowDecks = value; }
		}


		public double EBSInterDeckDelay { get; set; }


		public double EBSIntraDeckDelay { get; set; }


		/// <summary>
		/// The constructor sets -1 (all horizons); any other value picks a single horizon.
		/// </summary>
		public int ActiveHorizon { get; set; }


		/// <summary>
		/// The constructor sets 255, which turns on all of the low eight bits.
		/// </summary>
		public int HorizonCalculationMask { get; set; }


		public bool UseNomTimesOnly { get; set; }


		public bool ShowFirstTimeOnly { get; set; }


		public bool ShowInholeTimesAtCollar { get; set; }


		public bool AutoFlipTies { get; set; }


		public bool EBSUseOffsets { get; set; }


		public double EBSDelayInc1 { get; set; }


		public double EBSDelayInc2 { get; set; }


		public double EBSDelayInc3 { get; set; }


		public double EBSSubMSDelayInc1 { get; set; }


		public double EBSSubMSDelayInc2 { get; set; }


		public double EBSSubMSDelayInc3 { get; set; }


        public double EBSMaxFiringTime { get; set; }



		public bool AllowMultiTieConnect { get; set; }



		public bool AutoTieConnect { get; set; }



		public bool UseColorTies { get; set; }



		private double _HoleTargetRadius;
		public double HoleTargetRadius
		{
			get { return _HoleTargetRadius; }
			set { _HoleTargetRadius = value; }
		}

		/// <summary>
		/// Reads always give 0.0, and assignments are discarded.
		/// </summary>
		public double VisualiseToTime
		{
			get { return 0.0; }
			set { }
		}

		private double _AutoConnectDist;
		public double AutoConnectDist
		{
			get { return _AutoConnectDist; }
			set { _AutoConnectDist = value; }
		}

		public DelayFiringMethod EBSInterDeckMethod { get; set; }
		public DelayFiringMethod EBSIntraDeckMethod { get; set; }
		public double EBSHoleSpacing { get; set; }
		public double EBSSpacingDelay { get; set; }
		public double EBSHoleBurden { get; set; }
		public double EBSBurdenDelay { get; set; }
		public double EBSToolStartOffset { get; set; }
		public double EBSToolProgress { get; set; }
		public double EBSToolRelief { get; set; }
		public double EBSToolBurnRate { get; set; }
		public bool EBSUseNotionalCoords { get; set; }
		public bool LabelFromRight { get; set; }


		public string LeftMarkerID { get; set; }


		public string RightMarkerID { get; set; }


		public bool EBSStrataTiming { get; set; }


		public bool EBSApplyIDsAndDelaysFromUploads { get; set; }



		public double DefaultCollarRL { get; set; }


		public int HoleLogDataSource { get; set; }


		public bool RedrillOnSurfaceUpdate { get; set; }


		public bool SupportIkon2dets { get; set; }


		public bool SupportIkonReload { get; set; }


		public bool MarkManualTimes { get; set; }


		public bool AllowSubMSTiming { get; set; }


		public bool EBSToolSelectHoleTrack { get; set; }


		/// <summary>
		/// Always true, whatever LockDesign holds.
		/// </summary>
		public bool Readonly { get { return true; } }


		public double ZDirection { get; set; }


		/// <summary>
		/// Each read builds a new LoadingChartPrefs, so changes made to a returned object are not
		/// seen on the next read; LoadingVisualisationPrefs behaves the same way.
		/// </summary>
		public LoadingChartPrefs LoadingChartPrefs { get { return new LoadingChartPrefs(); } }


		public LoadingVisualisationPrefs LoadingVisualisationPrefs { get { return new LoadingVisualisationPrefs(); } }


		private double _UnchargedCollarRadius;
		public double UnchargedCollarRadius
		{
			get { return _UnchargedCollarRadius; }
			set { _UnchargedCollarRadius = value; }
		}


		/// <summary>
		/// Readonly, so the same VariableDensitySettings object lives for the whole instance; its
		/// contents can still change.
		/// </summary>
		private readonly VariableDensitySettings _VariableDensitySettings = new VariableDensitySettings();
		public VariableDensitySettings VariableDensitySettings { get { return _VariableDensitySettings; } }

        public double RockDensity
        {
            get { throw new NotImplementedException(); }
            set { throw new NotImplementedException(); }
        }

        public bool PowderFactorAsPerTonne
        {
            get { throw new NotImplementedException(); }
            set { throw new NotImplementedException(); }
        }

        /// <summary>
        /// The initializer runs before the constructor body, and that body does not change it, so a
        /// new context starts at "A1".
        /// </summary>
        public string NextHoleID { get; set; } = "A1";

		/// <summary>
		/// After this constructor, preference-backed settings hold either the stored user value or
		/// the fallback given beside each key. Header text gets fixed values.
		/// </summary>
		public TestBlastContext()
		{
			// The selector manager must exist first because the pick-list manager is built from
			// it.
			_SelMgr = new RMSelectorMgr();
			_PickMgr = new RMPickListMgr(_SelMgr);
			_Undos = new UndoManager();

			// Each key is the resource preference node name, a '/', and the RMSelectorMgr setting
			// name; the RMSelectorMgr DEF_ constant passed beside it is the fallback.
			_InholeWastePC = Calnoza.Utils.IO.PreferenceMgr.UserData.asDouble(RMResourceMgr.PREF_NODENAME + '/' + RMSelectorMgr.PREF_INHOLEWASTE, RMSelectorMgr.DEF_INHOLE_WASTE);
			_SurfaceWastePC = Calnoza.Utils.IO.PreferenceMgr.UserData.asDouble(RMResourceMgr.PREF_NODENAME + '/' + RMSelectorMgr.PREF_SURFACEWASTE, RMSelectorMgr.DEF_SURFACE_WASTE);
			_SurfaceTail = Calnoza.Utils.IO.PreferenceMgr.UserData.asDouble(RMResourceMgr.PREF_NODENAME + '/' + RMSelectorMgr.PREF_SURFACEMINTAIL, RMSelectorMgr.DEF_MIN_TAIL);
			_MaxPrimerOffset = Calnoza.Utils.IO.PreferenceMgr.UserData.asDouble(RMResourceMgr.PREF_NODENAME + '/' + RMSelectorMgr.PREF_MAXPRIMERSTANDOFF, RMSelectorMgr.DEF_MIN_PRIMER_STANDOFF);

			// The deck tolerance uses a literal fallback of 0.1 rather than an RMSelectorMgr
			// constant.
			_NewDeckTolerance = Calnoza.Utils.IO.PreferenceMgr.UserData.asDouble(RMResourceMgr.PREF_NODENAME + '/' + RMSelectorMgr.PREF_DECKTOLERANCE, 0.1);
			_UsePillowDecks = Calnoza.Utils.IO.PreferenceMgr.UserData.asBool(RMResourceMgr.PREF_NODENAME + '/' + RMSelectorMgr.PREF_USEPILLOWDECKS, RMSelectorMgr.DEF_USE_PILLOWDECKS);

			_UseBackfillTolerance = Calnoza.Utils.IO.PreferenceMgr.UserData.asBool("SPDesignData/UseBackfillTolerance", RMSelectorMgr.DEF_USE_BACKFILLTOL);
			// One preference value is copied into every hole-type slot. With no stored values,
			// every backfill slot holds 0.2 and every redrill slot holds 1.0.
			var val = Calnoza.Utils.IO.PreferenceMgr.UserData.asDouble("SPDesignData/BackfillTolerance", 0.2);
			for (int ii = 0; ii < CDDefinitions.MAX_HOLE_TYPES; ii++)
			{
				_BackfillTolerance[ii] = val;
			}
			val = Calnoza.Utils.IO.PreferenceMgr.UserData.asDouble("SPDesignData/RedrillTolerance", 1.0);
			for (int ii = 0; ii < CDDefinitions.MAX_HOLE_TYPES; ii++)
			{
				_RedrillTolerance[ii] = val;
			}

            // The inter- and intra-deck delays are read from keys ending in "1", and both fall
            // back to 25.0.
            EBSInterDeckDelay = Calnoza.Utils.IO.PreferenceMgr.UserData.asDouble("SPDesignData/EBSInterDeckDelay1", 25.0);
            EBSIntraDeckDelay = Calnoza.Utils.IO.PreferenceMgr.UserData.asDouble("SPDesignData/EBSIntraDeckDelay1", 25.0);

			UseNomTimesOnly = Calnoza.Utils.IO.PreferenceMgr.UserData.asBool("SPDesignData/UseNomTimesOnly", false);
			ShowFirstTimeOnly = Calnoza.Utils.IO.PreferenceMgr.UserData.asBool("SPDesignData/ShowFirstTimeOnly", false);

			ActiveHorizon = -1; // Means all! i.e. no filtering of holes
			UseNomTimesOnly = false;
            AutoFlipTies = Calnoza.Utils.IO.PreferenceMgr.UserData.asBool("DefaultValues/AutoFlipTies", true);
            AllowMultiTieConnect = Calnoza.Utils.IO.PreferenceMgr.UserData.asBool("DefaultValues/AllowMultiTieConnect", true);
            AutoTieConnect = Calnoza.Utils.IO.PreferenceMgr.UserData.asBool("DefaultValues/AutoTieConnect", true);
            UseColorTies = Calnoza.Utils.IO.PreferenceMgr.UserData.asBool("DefaultValues/UseColorTies", true);

			// All low eight bits are set, matching ActiveHorizon = -1 below.
			HorizonCalculationMask = 255;

			EBSUseOffsets = Calnoza.Utils.IO.PreferenceMgr.UserData.asBool("SPDesignData/EBSUseOffsets", false);

            EBSDelayInc1 = Calnoza.Utils.IO.PreferenceMgr.UserData.asDouble("SPDesignData/EBSInc1", 25.0);
            EBSDelayInc2 = Calnoza.Utils.IO.PreferenceMgr.UserData.asDouble("SPDesignData/EBSInc2", 50.0);
            EBSDelayInc3 = Calnoza.Utils.IO.PreferenceMgr.UserData.asDouble("SPDesignData/EBSInc3", 150.0);
			EBSSubMSDelayInc1 = Calnoza.Utils.IO.PreferenceMgr.UserData.asDouble("SPDesignData/EBSSubMSInc1", 0.1);
			EBSSubMSDelayInc2 = Calnoza.Utils.IO.PreferenceMgr.UserData.asDouble("SPDesignData/EBSSubMSInc2", 0.2);
			EBSSubMSDelayInc3 = Calnoza.Utils.IO.PreferenceMgr.UserData.asDouble("SPDesignData/EBSSubMSInc3", 0.5);

            // EBSMaxFiringTime falls back to 15000; it is separate from the per-logger limits
            // returned by EBSMaxDelayTime.
            EBSMaxFiringTime = Calnoza.Utils.IO.PreferenceMgr.UserData.asDouble("SPDesignData/EBSMaxFiringTime", 15000);

            // The stored integer is cast straight to DelayFiringMethod, so 0 becomes the member
            // whose underlying value is 0.
            EBSInterDeckMethod = (DelayFiringMethod)Calnoza.Utils.IO.PreferenceMgr.UserData.asInteger("SPDesignData/EBSInterDeckMethod", 0);
            EBSIntraDeckMethod = (DelayFiringMethod)Calnoza.Utils.IO.PreferenceMgr.UserData.asInteger("SPDesignData/EBSIntraDeckMethod", 0);
			EBSHoleSpacing = Calnoza.Utils.IO.PreferenceMgr.UserData.asDouble("SPDesignData/EBSHoleSpacing", 5.0);
			EBSHoleBurden = Calnoza.Utils.IO.PreferenceMgr.UserData.asDouble("SPDesignData/EBSHoleBurden", 6.0);
            EBSSpacingDelay = Calnoza.Utils.IO.PreferenceMgr.UserData.asDouble("SPDesignData/EBSHoleSpacingDelay", 17.0);
            EBSBurdenDelay = Calnoza.Utils.IO.PreferenceMgr.UserData.asDouble("SPDesignData/EBSHoleBurdenDelay", 42.0);
			EBSToolStartOffset = Calnoza.Utils.IO.PreferenceMgr.UserData.asDouble("SPDesignData/EBSStartOfs", 0.0);
			EBSToolProgress = Calnoza.Utils.IO.PreferenceMgr.UserData.asDouble("SPDesignData/EBSProgress", 10.0);
			EBSToolRelief = Calnoza.Utils.IO.PreferenceMgr.UserData.asDouble("SPDesignData/EBSRelief", 10.0);
			EBSToolBurnRate = Calnoza.Utils.IO.PreferenceMgr.UserData.asDouble("SPDesignData/EBSBurnRate", 10.0);
			EBSUseNotionalCoords = Calnoza.Utils.IO.PreferenceMgr.UserData.asBool("DefaultValues/EBSUseNotionalCoords", false);

			RedrillOnSurfaceUpdate = false;

			// The left and right marker IDs fall back to "LM" and "RM".
			LeftMarkerID = Calnoza.Utils.IO.PreferenceMgr.UserData.asString("DefaultValues/LeftMarkerID", "LM");
			RightMarkerID = Calnoza.Utils.IO.PreferenceMgr.UserData.asString("DefaultValues/RightMarkerID", "RM");
            DefaultCollarRL = Calnoza.Utils.IO.PreferenceMgr.UserData.asDouble("DefaultValues/DefaultCollarRL", 20.0);

			HoleLogDataSource = 0; //0 AnyButNotNone

			// The design starts locked; Readonly is true whether or not this flag is set.
			LockDesign = true;
			InclPrimerWeight = Calnoza.Utils.IO.PreferenceMgr.UserData.asBool(RMResourceMgr.PREF_NODENAME + '/' + "UsePrimerWeight", RMSelectorMgr.DEF_USEPRIMER_WEIGHT);
			PackagedPrimers = Calnoza.Utils.IO.PreferenceMgr.UserData.asBool(RMResourceMgr.PREF_NODENAME + '/' + "PackagedPrimers", RMSelectorMgr.DEF_PACKAGEDPRIMERS);

			// asEnum returns an object that is cast to ItemCountRounding.
			ItemCountRounding = (ItemCountRounding)Calnoza.Utils.IO.PreferenceMgr.UserData.asEnum("ItemRounding/ItemRounding", typeof(ItemCountRounding), ItemCountRounding.RoundNearest);

			// Default Header values
			Descriptor1 = "";
			// The descriptors and Comment start as empty strings, not null, so header code can
			// read them without null checks.
			Descriptor2 = "";

			// Title, description, author, customer, mine and location get fixed text.
			Title = "Blast title";
			Description = "Blast description";
			Author = "Test author";
			Customer = "Test customer";
			Mine = "Test mine";
			Location = "Test location";
			Comment = "";

			// ZDirection starts at 1.0 and has a public setter.
			ZDirection = 1.0;
		}

		/// <summary>
		/// Maps each logger type to a maximum delay. IKON_LOGGER_II and NEWGEN give 30000, II_NS
		/// gives 6000 and UNI_SCANNER gives 10000. Any other value, including 522D and the WEBGEN
		/// encoders, falls to 15000.
		/// </summary>
		public  double EBSMaxDelayTime(CDDefinitions.EBSLoggerType logger)
		{
			switch (logger)
			{
				case CDDefinitions.EBSLoggerType.IKON_LOGGER_II:
				case CDDefinitions.EBSLoggerType.IKON_LOGGER_NEWGEN:
					return 30000;
				case CDDefinitions.EBSLoggerType.IKON_LOGGER_II_NS:
					return 6000;
				case CDDefinitions.EBSLoggerType.UNI_SCANNER:
					return 10000;
				default:
					return 15000; // old firmware / unitronic loggers
			}
		}


		/// <summary>
		/// Returns 9 for every logger; the argument is not read.
		/// </summary>
		public  int EBSMaxDetsInHole(CDDefinitions.EBSLoggerType logger)
		{
			return 9;
		}


		/// <summary>
		/// Detonator capacity per logger type. For example, IKON_LOGGER_II_NS gives 500, and any
		/// type not listed gives 200.
		/// </summary>
		public  int EBSMaxDetsPerLogger(CDDefinitions.EBSLoggerType logger)
		{
			switch (logger)
			{
				case CDDefinitions.EBSLoggerType.IKON_LOGGER_II:
				case CDDefinitions.EBSLoggerType.IKON_LOGGER_II_NS:
					return 500;
				case CDDefinitions.EBSLoggerType.IKON_LOGGER_NEWGEN:
				case CDDefinitions.EBSLoggerType.IKON_LOGGER_522D:
					return 200;
				case CDDefinitions.EBSLoggerType.UNI_SCANNER:
					return 800;
				case CDDefinitions.EBSLoggerType.WEBGEN_100_ENCODER:
				case CDDefinitions.EBSLoggerType.WEBGEN_200_ENCODER:
					return 10000; // no real limit here, have put a big number for safety
				default:	// old FW / unitronic logger:
					return 200;
			}
		}


		/// <summary>
		/// Same table as EBSMaxDetsPerLogger, except that NEWGEN, 522D and unlisted types give 210
		/// instead of 200; the other types match.
		/// </summary>
		public  int EBSMaxDetsPerLoggerWithMissing(CDDefinitions.EBSLoggerType logger)
		{
			switch (logger)
			{
				case CDDefinitions.EBSLoggerType.IKON_LOGGER_II:
				case CDDefinitions.EBSLoggerType.IKON_LOGGER_II_NS:
					return 500;
				case CDDefinitions.EBSLoggerType.IKON_LOGGER_NEWGEN:
				case CDDefinitions.EBSLoggerType.IKON_LOGGER_522D:
					return 210;
				case CDDefinitions.EBSLoggerType.UNI_SCANNER:
					return 800;
				case CDDefinitions.EBSLoggerType.WEBGEN_100_ENCODER:
				case CDDefinitions.EBSLoggerType.WEBGEN_200_ENCODER:
					return 10000; // no real limit here, have put a big number for safety
				default:	// old FW / unitronic logger:
					return 210;
			}
		}



		/// <summary>
		/// The loop bound is 0, so the body never runs. Callers get an empty sequence, not null.
		/// </summary>
		public IEnumerable<FileAttachmentStream> GetFileStreams()
		{
			for (int ii = 0; ii < 0; ii++)
			{
				yield return null;
			}
		}


		/// <summary>
		/// Valid hole types are 0 to MAX_HOLE_TYPES - 1. Anything outside, such as -1, returns 0.0
		/// instead of throwing, so an unknown type reads as no tolerance.
		/// </summary>
		public double GetBackfillTolerance(int holeType)
		{
			if (holeType > -1 && holeType < CDDefinitions.MAX_HOLE_TYPES)
			{
				return _BackfillTolerance[holeType];
			}

			return 0.0;
		}


		/// <summary>
		/// Same bounds rule as GetBackfillTolerance, applied to the redrill array; an out-of-range
		/// type gives 0.0.
		/// </summary>
		public double GetRedrillTolerance(int holeType)
		{
			if (holeType > -1 && holeType < CDDefinitions.MAX_HOLE_TYPES)
			{
				return _RedrillTolerance[holeType];
			}

			return 0.0;
		}


		/// <summary>
		/// Does nothing, so no modified state is recorded.
		/// </summary>
		public void SetModified()
		{
		}


		/// <summary>
		/// True only for the two UNITRONIC blaster models.
		/// </summary>
		public bool IsUnitronic()
		{
			return EBSBlasterModel == CDDefinitions.EBSBlasterType.BLASTER_UNITRONIC || EBSBlasterModel == CDDefinitions.EBSBlasterType.BLASTER_UNITRONIC2;
		}


		/// <summary>
		/// True only for WEBGEN_100 and WEBGEN_200. A model can be both non-Unitronic and
		/// non-wireless.
		/// </summary>
		public bool IsWireless()
		{
			return (EBSBlasterModel == CDDefinitions.EBSBlasterType.WEBGEN_100 || EBSBlasterModel == CDDefinitions.EBSBlasterType.WEBGEN_200);
		}

		/// <summary>
		/// Returns the number as decimal text, for example 3 gives "3"; EBSLoggerName returns the
		/// same text.
		/// </summary>
		public string EBSLoggerAbbrev(int logger)
		{
			return logger.ToString();
		}
		public string EBSLoggerName(int logger)
		{
			return logger.ToString();
		}
		/// <summary>
		/// Returns the same text for every model.
		/// </summary>
		public string EBSBlasterModelNames(CDDefinitions.EBSBlasterType model)
		{
			return "Test blaster";
		}

		/// <summary>
		/// Returns 16000 for every blaster model; the argument is not read.
		/// </summary>
		public double MaxEBSHardwareTime(CDDefinitions.EBSBlasterType ebsBlasterModel)
        {
			return 16000;
	    }

		/// <summary>
		/// Returns 24 regardless of blaster or logger settings.
		/// </summary>
		public int MaxEBSSupportedLoggers()
        {
            // this allows us to control some postblast/validation controls - specifically leadins
            return 24;
        }

        /// <summary>
        /// Returns true for every id.
        /// </summary>
        public bool IsEBSLeadinInUse(int id)
        {
            // this allows us to control some postblast/validation controls - specifically leadins
            return true;
        }

		/// <summary>
		/// The model argument is not read.
		/// </summary>
		public int MaxEBSHardwareLoggers(CDDefinitions.EBSBlasterType ebsBlasterModel)
		{
			// should return the max supported loggers for the given blaster - this hardwires it to Ikon2NS
			return 24;
		}

		/// <summary>
		/// Returns 2 whatever the blaster model.
		/// </summary>
		public int GetLastEBSLeadinID()
		{
			// likewise should return the "last" leadin suitable for a given blaster - again, hardwired
			return 2;
		}

        /// <summary>
        /// Callers can invoke this and Invalidate freely, since no view state is kept.
        /// </summary>
        public void RefreshViews()
        {
            // no-op
        }

        public void Invalidate(IInvalidationSet mask)
        {
            // no-op
        }

		public bool DoSubMSLIILoggersExist()
		{
			throw new NotImplementedException();
		}

		public void RemoveSubMSModeForAllLIILoggers()
		{
			throw new NotImplementedException();
		}

		public bool IsEBSLIILeadinInUse()
		{
			throw new NotImplementedException();
		}

		public bool IsEBSNoneLIILeadinInUse()
		{
			throw new NotImplementedException();
		}
	}
}
