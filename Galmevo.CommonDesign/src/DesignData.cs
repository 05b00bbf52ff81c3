/*
 * Holds one design's settings for explosives loading and electronic timing: waste percentages,
 * backfill and primer rules, hole-type defaults, delay increments and timing-tool parameters. A
 * new instance first fills every value it reads from the user's preferences. ReadXml then
 * overwrites values from a saved design wherever an element is present. AfterLoad checks the two
 * backfill resource IDs against the current blast's resources. AssignData copies state field by
 * field, and Clone is a fresh instance filled through it. The same object also acts as the data
 * container for three settings pages, which CreateSettingsPage builds by name.
 */
using System;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;
using System.Collections;
using System.Collections.Generic;

using Calnoza.WinForms;
using Calnoza.Utils;
using Calnoza.Utils.IO;
using Galmevo.RMLibrary;
using QuateLio;
using Galmevo.CommonDesign.Forms;
using Galmevo.CommonDesign;

namespace Galmevo.CommonDesign
{
    /// <summary>
    /// Design-level settings object. It implements XML persistence, undo copying and module
    /// settings-page registration. It also exposes the loading rules through pass-through
    /// properties.
    /// </summary>
    [XSerializable()]
    public class DesignData : IXmlSerializable, ICloneable, IUndoDataObject, IBaseDesignContext, ISPDesignContext, IModuleAppSettings
    {
        // Preferences keys
        public const string PREF_NODENAME = "SPDesignData";
        /// <summary>
        /// The string values, not the constant names, are the stored keys. The constructor joins
        /// each one to PREF_NODENAME as "SPDesignData/&lt;value&gt;". Several of these constants
        /// are also used as element names in ReadXml and WriteXml, so changing a value's text
        /// changes both the preference key and the XML element. Existing preferences or saved
        /// designs would then no longer supply that setting.
        /// </summary>
        public const string PREF_HOLETYPE = "HoleType";
        public const string PREF_HOLETYPEDEFS = "HoleTypeDefs";
        public const string PREF_DEFAULTDRILL = "DefaultDrill";

        /// <summary>
        /// Flags read with asBool in the constructor. LockDesign and PackagedPrimers also serve as
        /// XML element names.
        /// </summary>
        public const string PREF_USEBACKFILLTOL = "UseBackfillTolerance";
        public const string PREF_LOCKDESIGN = "LockDesign";
        public const string PREF_USEPRIMERWEIGHT = "UsePrimerWeight";
        public const string PREF_PACKAGEDPRIMERS = "PackagedPrimers";

        public const string PREF_ITEMROUNDING = "ItemRounding";

        public const string PREF_BACKFILLTOL = "BackfillTolerance";
        public const string PREF_REDRILLTOL = "RedrillTolerance";

        /// <summary>
        /// Inter- and intra-deck delay keys. Both fall back to DEF_EBS_DECK_DELAY, which is 0.0,
        /// when nothing is stored.
        /// </summary>
        public const string PREF_EBSINTERDECK = "EBSInterDeckDelay1";
        public const string PREF_EBSINTRADECK = "EBSIntraDeckDelay1";

        public const string PREF_USENOMSONLY = "UseNomTimesOnly";
        public const string PREF_SHOWFIRSTTIMEONLY = "ShowFirstTimeOnly";
        public const string PREF_SHOWINHOLETIMESATCOLLAR = "ShowInholeTimesAtCollar";
        public const string PREF_AUTOFLIPTIES = "AutoFlipTies";

        public const string PREF_USEOFFSETS = "EBSUseOffsets";

        /// <summary>
        /// Three delay-increment steps and three sub-millisecond steps. Their defaults are 25, 50
        /// and 150, and 0.1, 0.2 and 0.5.
        /// </summary>
        public const string PREF_INCDELAY1 = "EBSInc1";
        public const string PREF_INCDELAY2 = "EBSInc2";
        public const string PREF_INCDELAY3 = "EBSInc3";

        public const string PREF_INCSUBMSDELAY1 = "EBSSubMSInc1";
        public const string PREF_INCSUBMSDELAY2 = "EBSSubMSInc2";
        public const string PREF_INCSUBMSDELAY3 = "EBSSubMSInc3";

        public const string PREF_EBSMAXTIME = "EBSMaxFiringTime";

        /// <summary>
        /// Key for the next hole ID string. The constructor's fallback is "A1".
        /// </summary>
        public const string PREF_NEXTID = "NextHoleID";

        public const string PREF_EBSINTERMETH = "EBSInterDeckMethod";
        public const string PREF_EBSINTRAMETH = "EBSIntraDeckMethod";
        public const string PREF_EBSSPACING = "EBSHoleSpacing";
        public const string PREF_EBSBURDEN = "EBSHoleBurden";
        public const string PREF_EBSSPACINGDELAY = "EBSHoleSpacingDelay";
        public const string PREF_EBSBURDENDELAY = "EBSHoleBurdenDelay";
        public const string PREF_EBSBSTARTOFS = "EBSStartOfs";
        public const string PREF_EBSPROGRESS = "EBSProgress";
        public const string PREF_EBSRELIEF = "EBSRelief";
        public const string PREF_EBSBURNRATE = "EBSBurnRate";
        public const string PREF_EBSSTRATATIMING = "EBSStrataTiming";
        /// <summary>
        /// Used only as an XML element name. ReadXml reads it and discards the result, and WriteXml
        /// always writes false under it.
        /// </summary>
        public const string PREF_IKONRETIMING = "EBSIkonRetiming";
        public const string PREF_EBSAPPLYIDSANDDELAYSFROMUPLOADS = "EBSApplyIDsAndDelaysFromUploads";

        public const string PREF_REDRILLSURFUPDATE = "RedrillOnSurfUpdates";

        public const string PREF_EBSSUPPORTIKON2DETS = "EBSSupportIkon2Dets";
        public const string PREF_EBSSUPPORTRELOAD = "EBSSupportReload";
        public const string PREF_EBSSTARTIMES = "EBSMarkManualTimes";

        public const string PREF_EBSSUBMSTIMES = "PREF_EBSSUBMSTIMES";

        // Option pages
        public const string OPTION_PAGE_INIT = "Initiation";
        /// <summary>
        /// Page names that CreateSettingsPage and GetSettingPageNames match on. Initiation and
        /// Loading are also the wrapper names WriteXml writes, but HoleTypes is not.
        /// </summary>
        public const string OPTION_PAGE_LOADING = "Loading";
        public const string OPTION_PAGE_HOLETYPES = "HoleTypes";

        // Defaults
        public const double DEF_EBS_MAX_TIME = 15000.0;
        /// <summary>
        /// Fallback values used when a preference is absent. The constants in this block that are
        /// checked here are passed to the constructor's asDouble and asBool calls.
        /// </summary>
        public const double DEF_EBS_DECK_DELAY = 0.0;
        public const double DEF_EBS_INC_1 = 25.0;
        public const double DEF_EBS_INC_2 = 50.0;
        public const double DEF_EBS_INC_3 = 150.0;
        public const double DEF_EBS_SUBMS_INC_1 = 0.1;
        public const double DEF_EBS_SUBMS_INC_2 = 0.2;
        public const double DEF_EBS_SUBMS_INC_3 = 0.5;
        public const bool DEF_USE_OFFSETS = false;
        public const bool DEF_USE_NOTIONAL = false;
        public const bool DEF_EBS_STRATATIMING = false;
        public const bool DEF_EBS_APPLYIDSANDDELAYSFROMUPLOADS = true;
        public const bool DEF_RERILLSURFUPDATE = true;
        /// <summary>
        /// Because this is the constant true, the RedrillOnSurfaceUpdate getter returns true
        /// whatever the stored field holds.
        /// </summary>
        public const bool FORCE_RERILLSURFUPDATE = true;
        public const bool DEF_EBS_SUPPORTIKON2DETS = false;
        public const bool DEF_EBS_SUPPORTRELOAD = false;
        /// <summary>
        /// The _ItemCountRounding initializer and the constructor's enum fallback both name
        /// RoundNearest directly. They do not go through this constant.
        /// </summary>
        public const ItemCountRounding DEF_ITEMCOUNTROUNDING = ItemCountRounding.RoundNearest;
        public const bool DEF_SHOW_TIMES_AT_COLLAR = false;

        // data items
        private double _NewDeckTolerance;
        private double _InholeWastePC;
        private double _SurfaceWastePC;
        private double _SurfaceTail;
        private double _MaxPrimerOffset;
        /// <summary>
        /// Backing object for BackfillRID, AltBackfillRID, UseAltBackfill, MergeDryLoading,
        /// MergeLikeDecks and DryBufferDistance. ReadXml can replace it with a deserialized
        /// instance, and those properties then act on the new object.
        /// </summary>
        private OldHoleLoadingRules _OldLoadingRules;
        /// <summary>
        /// Per-hole-type defaults, indexed by hole type in GetBackfillTolerance and
        /// GetRedrillTolerance.
        /// </summary>
        private HoleDesignDefaults _HoleDefaults;
        private bool _UseBackfillTolerance;
        private bool _LockDesign;
        private bool _UsePillowDecks;
        private double _EBSInterDeckDelay;
        private double _EBSIntraDeckDelay;
        private bool _UseNomTimesOnly;
        private bool _ShowFirstTimeOnly;
        private bool _ShowInholeTimesAtCollar;
        private bool _EBSUseOffsets;
        private double _EBSDelayInc1;
        private double _EBSDelayInc2;
        private double _EBSDelayInc3;
        private double _EBSSubMSDelayInc1;
        private double _EBSSubMSDelayInc2;
        private double _EBSSubMSDelayInc3;
        private double _EBSMaxFiringTime;
        /// <summary>
        /// Kept as a string, for example "A1", and copied and serialized unchanged. Nothing in this
        /// class increments it.
        /// </summary>
        private string _NextHoleID;
        private DelayFiringMethod _EBSInterDeckMethod;
        private DelayFiringMethod _EBSIntraDeckMethod;
        private double _EBSHoleSpacing;
        private double _EBSSpacingDelay;
        private double _EBSHoleBurden;
        private double _EBSBurdenDelay;
        private double _EBSToolStartOffset;
        private double _EBSToolProgress;
        private double _EBSToolRelief;
        private double _EBSToolBurnRate;
        private bool _LabelFromRight;
        private bool _EBSStrataTiming;
        private bool _EBSApplyIDsAndDelaysFromUploads;
        private bool _PackagedPrimers;
        private bool _InclPrimerWeight;
        private bool _RedrillOnSurfaceUpdate;
        private bool _SupportIkon2Dets;
        private bool _SupportIkonReload;
        private bool _MarkManualTimes;
        private bool _AllowSubMSTiming;
        /// <summary>
        /// The constructor overwrites this initializer with the preference value. It only matters
        /// before that assignment.
        /// </summary>
        private ItemCountRounding _ItemCountRounding = ItemCountRounding.RoundNearest;
        private bool _EBSToolSelectHoleTrack;

        public double InholeWastePC
        {
            get { return _InholeWastePC; }
            set { _InholeWastePC = value; }
        }

        public double SurfaceWastePC
        {
            get { return _SurfaceWastePC; }
            set { _SurfaceWastePC = value; }
        }

        public double SurfaceTail
        {
            get { return _SurfaceTail; }
            set { _SurfaceTail = value; }
        }

        public double MaxPrimerOffset
        {
            get { return _MaxPrimerOffset; }
            set { _MaxPrimerOffset = value; }
        }

        public double NewDeckTolerance
        {
            get { return _NewDeckTolerance; }
            set { _NewDeckTolerance = value; }
        }

        /// <summary>
        /// Exposed read-only as the ILoadingRules interface. The returned reference is the live
        /// object, so changes made through it alter this design.
        /// </summary>
        public ILoadingRules LoadingRules
        {
            get { return _OldLoadingRules; }
        }

        /// <summary>
        /// Delegates to the loading rules object rather than a local field. AfterLoad reads this
        /// and may clear it.
        /// </summary>
        public string BackfillRID
        {
            get { return _OldLoadingRules.BackfillRID; }
            set { _OldLoadingRules.BackfillRID = value; }
        }

        public string AltBackfillRID
        {
            get { return _OldLoadingRules.AltBackfillRID; }
            set { _OldLoadingRules.AltBackfillRID = value; }
        }

        public bool UseAltBackfill
        {
            get { return _OldLoadingRules.UseAltBackfill; }
            set { _OldLoadingRules.UseAltBackfill = value; }
        }

        public bool MergeDryLoading
        {
            get { return _OldLoadingRules.MergeDryLoading; }
            set { _OldLoadingRules.MergeDryLoading = value; }
        }

        public bool MergeLikeDecks
        {
            get { return _OldLoadingRules.MergeLikeDecks; }
            set { _OldLoadingRules.MergeLikeDecks = value; }
        }

        /// <summary>
        /// The public name differs from the underlying member, which is DryBuffer on the loading
        /// rules.
        /// </summary>
        public double DryBufferDistance
        {
            get { return _OldLoadingRules.DryBuffer; }
            set { _OldLoadingRules.DryBuffer = value; }
        }

        public bool UseBackfillTolerance
        {
            get { return _UseBackfillTolerance; }
            set { _UseBackfillTolerance = value; }
        }

        public bool LockDesign
        {
            get { return _LockDesign; }
            set { _LockDesign = value; }
        }

        public bool UsePillowDecks
        {
            get { return _UsePillowDecks; }
            set { _UsePillowDecks = value; }
        }

        public bool PackagedPrimers
        {
            get { return _PackagedPrimers; }
            set { _PackagedPrimers = value; }
        }

        public bool InclPrimerWeight
        {
            get { return _InclPrimerWeight; }
            set { _InclPrimerWeight = value; }
        }

        public ItemCountRounding ItemCountRounding
        {
            get { return _ItemCountRounding; }
            set { _ItemCountRounding = value; }
        }

        /// <summary>
        /// Per-deck delays used when timing decks within and between holes. They default to 0.0
        /// through DEF_EBS_DECK_DELAY.
        /// </summary>
        public double EBSInterDeckDelay
        {
            get { return _EBSInterDeckDelay; }
            set { _EBSInterDeckDelay = value; }
        }

        public double EBSIntraDeckDelay
        {
            get { return _EBSIntraDeckDelay; }
            set { _EBSIntraDeckDelay = value; }
        }

        public bool UseNomTimesOnly
        {
            get { return _UseNomTimesOnly; }
            set { _UseNomTimesOnly = value; }
        }

        public bool ShowFirstTimeOnly
        {
            get { return _ShowFirstTimeOnly; }
            set { _ShowFirstTimeOnly = value; }
        }

        public bool ShowInholeTimesAtCollar
        {
            get { return _ShowInholeTimesAtCollar; }
            set { _ShowInholeTimesAtCollar = value; }
        }

        public bool EBSUseOffsets
        {
            get { return _EBSUseOffsets; }
            set { _EBSUseOffsets = value; }
        }

        /// <summary>
        /// First of three whole-step delay increments, 25.0 unless a preference or a saved design
        /// says otherwise.
        /// </summary>
        public double EBSDelayInc1
        {
            get { return _EBSDelayInc1; }
            set { _EBSDelayInc1 = value; }
        }

        public double EBSDelayInc2
        {
            get { return _EBSDelayInc2; }
            set { _EBSDelayInc2 = value; }
        }

        public double EBSDelayInc3
        {
            get { return _EBSDelayInc3; }
            set { _EBSDelayInc3 = value; }
        }

        /// <summary>
        /// First of three sub-millisecond increments. Its default is 0.1, and the second and third
        /// default to 0.2 and 0.5.
        /// </summary>
        public double EBSSubMSDelayInc1
        {
            get { return _EBSSubMSDelayInc1; }
            set { _EBSSubMSDelayInc1 = value; }
        }

        public double EBSSubMSDelayInc2
        {
            get { return _EBSSubMSDelayInc2; }
            set { _EBSSubMSDelayInc2 = value; }
        }

        public double EBSSubMSDelayInc3
        {
            get { return _EBSSubMSDelayInc3; }
            set { _EBSSubMSDelayInc3 = value; }
        }

        public double EBSMaxFiringTime
        {
            get { return _EBSMaxFiringTime; }
            set { _EBSMaxFiringTime = value; }
        }

        /// <summary>
        /// Setting this replaces the object outright. AssignData, by contrast, copies into the
        /// existing instance.
        /// </summary>
        public HoleDesignDefaults HoleDefaults
        {
            get { return _HoleDefaults; }
            set { _HoleDefaults = value; }
        }

        public string NextHoleID
        {
            get { return _NextHoleID; }
            set { _NextHoleID = value; }
        }

        /// <summary>
        /// Stored as an enum. The constructor casts an integer preference into it, with a fallback
        /// of 0.
        /// </summary>
        public DelayFiringMethod EBSInterDeckMethod
        {
            get { return _EBSInterDeckMethod; }
            set { _EBSInterDeckMethod = value; }
        }

        public DelayFiringMethod EBSIntraDeckMethod
        {
            get { return _EBSIntraDeckMethod; }
            set { _EBSIntraDeckMethod = value; }
        }

        public double EBSHoleSpacing
        {
            get { return _EBSHoleSpacing; }
            set { _EBSHoleSpacing = value; }
        }

        public double EBSSpacingDelay
        {
            get { return _EBSSpacingDelay; }
            set { _EBSSpacingDelay = value; }
        }

        public double EBSHoleBurden
        {
            get { return _EBSHoleBurden; }
            set { _EBSHoleBurden = value; }
        }

        public double EBSBurdenDelay
        {
            get { return _EBSBurdenDelay; }
            set { _EBSBurdenDelay = value; }
        }

        public double EBSToolStartOffset
        {
            get { return _EBSToolStartOffset; }
            set { _EBSToolStartOffset = value; }
        }

        public double EBSToolProgress
        {
            get { return _EBSToolProgress; }
            set { _EBSToolProgress = value; }
        }

        public double EBSToolRelief
        {
            get { return _EBSToolRelief; }
            set { _EBSToolRelief = value; }
        }

        public double EBSToolBurnRate
        {
            get { return _EBSToolBurnRate; }
            set { _EBSToolBurnRate = value; }
        }

        public bool LabelFromRight
        {
            get { return _LabelFromRight; }
            set { _LabelFromRight = value; }
        }

        public bool EBSStrataTiming
        {
            get { return _EBSStrataTiming; }
            set { _EBSStrataTiming = value; }
        }

        public bool EBSApplyIDsAndDelaysFromUploads
        {
            get { return _EBSApplyIDsAndDelaysFromUploads; }
            set { _EBSApplyIDsAndDelaysFromUploads = value; }
        }

        public bool RedrillOnSurfaceUpdate
        {
            // Returns true in every case because FORCE_RERILLSURFUPDATE is the constant true. The
            // setter still stores the value, and AssignData and WriteXml still carry it.
            get { return _RedrillOnSurfaceUpdate || FORCE_RERILLSURFUPDATE; }
            set { _RedrillOnSurfaceUpdate = value; }
        }

        public bool SupportIkon2dets
        {
            get { return _SupportIkon2Dets; }
            set { _SupportIkon2Dets = value; }
        }

        public bool SupportIkonReload
        {
            get { return _SupportIkonReload; }
            set { _SupportIkonReload = value; }
        }

        public bool MarkManualTimes
        {
            get { return _MarkManualTimes; }
            set { _MarkManualTimes = value; }
        }

        public bool AllowSubMSTiming
        {
            get { return _AllowSubMSTiming; }
            set { _AllowSubMSTiming = value; }
        }

        public bool EBSToolSelectHoleTrack
        {
            get { return _EBSToolSelectHoleTrack; }
            set { _EBSToolSelectHoleTrack = value; }
        }

        /// <summary>
        /// Seeds every persisted value from PreferenceMgr.UserData, each under a fixed key with a
        /// fallback default. For example, with no stored preferences, hole spacing is 5.0, burden
        /// 6.0, spacing delay 17.0 and burden delay 42.0, and the next hole ID is "A1". ReadXml and
        /// AssignData later overwrite these, so the preference values act as the starting point for
        /// a new design.
        /// </summary>
        public DesignData()
        {
            _OldLoadingRules = new OldHoleLoadingRules();
            // Sets the zero-deck tolerance to the library minimum rule deck length. ReadXml
            // repeats this after replacing the rules object.
            _OldLoadingRules.ZeroDeckTol = CDDefinitions.MIN_RULE_DECK_LEN;

            _HoleDefaults = new HoleDesignDefaults();
            
            // These loading values are read under RMResourceMgr.PREF_NODENAME with RMSelectorMgr
            // keys, not under this class's own node. The deck tolerance falls back to 0.1.
            _InholeWastePC = PreferenceMgr.UserData.asDouble(RMResourceMgr.PREF_NODENAME + "/" + RMSelectorMgr.PREF_INHOLEWASTE, RMSelectorMgr.DEF_INHOLE_WASTE);
            _SurfaceWastePC = PreferenceMgr.UserData.asDouble(RMResourceMgr.PREF_NODENAME + "/" + RMSelectorMgr.PREF_SURFACEWASTE, RMSelectorMgr.DEF_SURFACE_WASTE);
            _SurfaceTail = PreferenceMgr.UserData.asDouble(RMResourceMgr.PREF_NODENAME + "/" + RMSelectorMgr.PREF_SURFACEMINTAIL, RMSelectorMgr.DEF_MIN_TAIL);
            _MaxPrimerOffset = PreferenceMgr.UserData.asDouble(RMResourceMgr.PREF_NODENAME + "/" + RMSelectorMgr.PREF_MAXPRIMERSTANDOFF, RMSelectorMgr.DEF_MIN_PRIMER_STANDOFF);
            _NewDeckTolerance = PreferenceMgr.UserData.asDouble(RMResourceMgr.PREF_NODENAME + "/" + RMSelectorMgr.PREF_DECKTOLERANCE, 0.1);

            // From here on, keys sit under this class's PREF_NODENAME. LockDesign defaults to true
            // when nothing is stored.
            _UseBackfillTolerance = PreferenceMgr.UserData.asBool(PREF_NODENAME + "/" + PREF_USEBACKFILLTOL, RMSelectorMgr.DEF_USE_BACKFILLTOL);
            _LockDesign = PreferenceMgr.UserData.asBool(PREF_NODENAME + "/" + PREF_LOCKDESIGN, true);
            _UsePillowDecks = PreferenceMgr.UserData.asBool(PREF_NODENAME + "/" + RMSelectorMgr.PREF_USEPILLOWDECKS, RMSelectorMgr.DEF_USE_PILLOWDECKS);
            _InclPrimerWeight = PreferenceMgr.UserData.asBool(PREF_NODENAME + "/" + PREF_USEPRIMERWEIGHT, RMSelectorMgr.DEF_USEPRIMER_WEIGHT);
            _PackagedPrimers = PreferenceMgr.UserData.asBool(PREF_NODENAME + "/" + PREF_PACKAGEDPRIMERS, RMSelectorMgr.DEF_PACKAGEDPRIMERS);
            // asEnum returns an object that is cast back to ItemCountRounding, with RoundNearest
            // as the fallback.
            _ItemCountRounding = (ItemCountRounding)PreferenceMgr.UserData.asEnum(PREF_NODENAME + "/" + PREF_ITEMROUNDING, typeof(ItemCountRounding), ItemCountRounding.RoundNearest);

            _EBSInterDeckDelay = PreferenceMgr.UserData.asDouble(PREF_NODENAME + "/" + PREF_EBSINTERDECK, DEF_EBS_DECK_DELAY);
            _EBSIntraDeckDelay = PreferenceMgr.UserData.asDouble(PREF_NODENAME + "/" + PREF_EBSINTRADECK, DEF_EBS_DECK_DELAY);
            _UseNomTimesOnly = PreferenceMgr.UserData.asBool(PREF_NODENAME + "/" + PREF_USENOMSONLY, DEF_USE_NOTIONAL);
            _ShowFirstTimeOnly = PreferenceMgr.UserData.asBool(PREF_NODENAME + "/" + PREF_SHOWFIRSTTIMEONLY, false);
            _ShowInholeTimesAtCollar = PreferenceMgr.UserData.asBool(PREF_NODENAME + "/" + PREF_SHOWINHOLETIMESATCOLLAR, false);
            _EBSUseOffsets = PreferenceMgr.UserData.asBool(PREF_NODENAME + "/" + PREF_USEOFFSETS, DEF_USE_OFFSETS);
            _EBSUseOffsets = PreferenceMgr.UserData.asBool(PREF_NODENAME + "/" + PREF_USEOFFSETS, DEF_USE_OFFSETS);
            _EBSDelayInc1 = PreferenceMgr.UserData.asDouble(PREF_NODENAME + "/" + PREF_INCDELAY1, DEF_EBS_INC_1);
            _EBSDelayInc2 = PreferenceMgr.UserData.asDouble(PREF_NODENAME + "/" + PREF_INCDELAY2, DEF_EBS_INC_2);
            _EBSDelayInc3 = PreferenceMgr.UserData.asDouble(PREF_NODENAME + "/" + PREF_INCDELAY3, DEF_EBS_INC_3);

            _EBSSubMSDelayInc1 = PreferenceMgr.UserData.asDouble(PREF_NODENAME + "/" + PREF_INCSUBMSDELAY1, DEF_EBS_SUBMS_INC_1);
            _EBSSubMSDelayInc2 = PreferenceMgr.UserData.asDouble(PREF_NODENAME + "/" + PREF_INCSUBMSDELAY2, DEF_EBS_SUBMS_INC_2);
            _EBSSubMSDelayInc3 = PreferenceMgr.UserData.asDouble(PREF_NODENAME + "/" + PREF_INCSUBMSDELAY3, DEF_EBS_SUBMS_INC_3);

            _EBSMaxFiringTime = PreferenceMgr.UserData.asDouble(PREF_NODENAME + "/" + PREF_EBSMAXTIME, DEF_EBS_MAX_TIME);
            _NextHoleID = PreferenceMgr.UserData.asString(PREF_NODENAME + "/" + PREF_NEXTID, "A1");
            // The stored integer is cast to DelayFiringMethod without a range check, so the value
            // maps directly to an enum member number. 0 is the fallback.
            _EBSInterDeckMethod = (DelayFiringMethod)PreferenceMgr.UserData.asInteger(PREF_NODENAME + "/" + PREF_EBSINTERMETH, 0);
            _EBSIntraDeckMethod = (DelayFiringMethod)PreferenceMgr.UserData.asInteger(PREF_NODENAME + "/" + PREF_EBSINTRAMETH, 0);
            _EBSHoleSpacing = PreferenceMgr.UserData.asDouble(PREF_NODENAME + "/" + PREF_EBSSPACING, 5.0);
            _EBSHoleBurden = PreferenceMgr.UserData.asDouble(PREF_NODENAME + "/" + PREF_EBSBURDEN, 6.0);
            _EBSSpacingDelay = PreferenceMgr.UserData.asDouble(PREF_NODENAME + "/" + PREF_EBSSPACINGDELAY, 17.0);
            _EBSBurdenDelay = PreferenceMgr.UserData.asDouble(PREF_NODENAME + "/" + PREF_EBSBURDENDELAY, 42.0);

            _EBSToolStartOffset = PreferenceMgr.UserData.asDouble(PREF_NODENAME + "/" + PREF_EBSBSTARTOFS, 0.0);
            _EBSToolProgress = PreferenceMgr.UserData.asDouble(PREF_NODENAME + "/" + PREF_EBSPROGRESS, 10.0);
            _EBSToolRelief = PreferenceMgr.UserData.asDouble(PREF_NODENAME + "/" + PREF_EBSRELIEF, 10.0);
            _EBSToolBurnRate = PreferenceMgr.UserData.asDouble(PREF_NODENAME + "/" + PREF_EBSBURNRATE, 10.0);

            _EBSStrataTiming = PreferenceMgr.UserData.asBool(PREF_NODENAME + "/" + PREF_EBSSTRATATIMING, false);
            _EBSApplyIDsAndDelaysFromUploads = PreferenceMgr.UserData.asBool(PREF_NODENAME + "/" + PREF_EBSAPPLYIDSANDDELAYSFROMUPLOADS, true);

            // Stored preference for redrilling on surface updates. It is true by default, and the
            // public getter reports true regardless.
            _RedrillOnSurfaceUpdate = PreferenceMgr.UserData.asBool(PREF_NODENAME + "/" + PREF_REDRILLSURFUPDATE, true);

            _SupportIkon2Dets = PreferenceMgr.UserData.asBool(PREF_NODENAME + "/" + PREF_EBSSUPPORTIKON2DETS, false);
            _SupportIkonReload = PreferenceMgr.UserData.asBool(PREF_NODENAME + "/" + PREF_EBSSUPPORTRELOAD, false);
            _MarkManualTimes = PreferenceMgr.UserData.asBool(PREF_NODENAME + "/" + PREF_EBSSTARTIMES, false);
            _AllowSubMSTiming = PreferenceMgr.UserData.asBool(PREF_NODENAME + "/" + PREF_EBSSUBMSTIMES, false);
        }

        /// <summary>
        /// Returns the backfill tolerance held in the hole defaults for one hole type. Only indexes
        /// from 0 to CDDefinitions.MAX_HOLE_TYPES minus 1 are looked up. For example, -1 or
        /// MAX_HOLE_TYPES returns 0.0 without touching _HoleDefaults. Callers cannot tell an
        /// out-of-range type from a stored zero.
        /// </summary>
        public double GetBackfillTolerance(int holeType)
        {
            if ((holeType > -1) && (holeType < CDDefinitions.MAX_HOLE_TYPES))
                return _HoleDefaults[holeType].BackfillTolerance;

            return 0.0;
        }

        /// <summary>
        /// Same bounds and fallback as GetBackfillTolerance, but reads the redrill tolerance for
        /// the hole type.
        /// </summary>
        public double GetRedrillTolerance(int holeType)
        {
            if ((holeType > -1) && (holeType < CDDefinitions.MAX_HOLE_TYPES))
                return _HoleDefaults[holeType].RedrillTolerance;
            return 0.0;
        }

        /// <summary>
        /// Checks both backfill resource IDs against the resources of the current BlastContext.
        /// Each ID that exists gets one AddRef, and each one that does not is cleared to an empty
        /// string. Running it after ReadXml is what validates the IDs just deserialized. Each call
        /// adds another reference for every valid ID.
        /// </summary>
        public void AfterLoad()
        {
            if (BlastContext.Context.Resources.CheckResource(BackfillRID) == true)
            {
                // The resource is fetched only after CheckResource confirmed it, then its
                // reference count is raised.
                BaseResource m = BlastContext.Context.Resources.GetResource(BackfillRID);
                m.AddRef();
            }
            else
                BackfillRID = "";

            // The alternative backfill ID gets the same treatment, separately, so one ID can be
            // kept while the other is cleared.
            if (BlastContext.Context.Resources.CheckResource(AltBackfillRID) == true)
            {
                BaseResource m = BlastContext.Context.Resources.GetResource(AltBackfillRID);
                m.AddRef();
            }
            else
                AltBackfillRID = "";

        }

        /// <summary>
        /// For IXMLSerializable
        /// </summary>
        /// <returns></returns>
        public XmlSchema GetSchema()
        {
            // Returning null is the usual IXmlSerializable answer when no schema is supplied.
            return null;
        }

        /// <summary>
        /// For IXMLSerializable
        /// </summary>
        /// <param name="reader"></param>
        public void ReadXml(XmlReader reader)
        {
            // Requires an XmlExtendedReader. Any other XmlReader gives null here, and the next
            // call throws NullReferenceException.
            XmlExtendedReader r = reader as XmlExtendedReader;
            // Wrappers are read in sequence, not by name. Their order must match WriteXml exactly:
            // Loading, EBS, Initiation, Holes, Design.
            r.ReadWrapper();
            // Each read passes the current field as its fallback. A missing element therefore
            // leaves the value the constructor took from preferences. For example, a file without
            // MinSurfaceTail keeps the preference value.
            _InholeWastePC = r.ReadDouble("InholeWastePC", _InholeWastePC);
            _SurfaceWastePC = r.ReadDouble("SurfaceWastePC", _SurfaceWastePC);
            _SurfaceTail = r.ReadDouble("MinSurfaceTail", _SurfaceTail);
            _MaxPrimerOffset = r.ReadDouble("MaxPrimerOffset", _MaxPrimerOffset);
            _NewDeckTolerance = r.ReadDouble("NewDeckTolerance", _NewDeckTolerance);
            // The rules object about to be replaced is passed to AppSettingsMgr.DeRegisterModule
            // before the field points at the deserialized one.
            AppSettingsMgr.DeRegisterModule(_OldLoadingRules);
            // ReadObjectValue may return null. A fresh rules object is then created so the
            // pass-through properties always have a target.
            _OldLoadingRules = (OldHoleLoadingRules)r.ReadObjectValue("OldLoadingRules");
            if(_OldLoadingRules==null)
                _OldLoadingRules = new OldHoleLoadingRules();
            // Reset after deserializing, so the stored zero-deck tolerance never survives a load.
            _OldLoadingRules.ZeroDeckTol = CDDefinitions.MIN_RULE_DECK_LEN;
            // A missing or null HoleDefaults element is replaced with a new default set, which
            // keeps the tolerance lookups indexable.
            _HoleDefaults = (HoleDesignDefaults)r.ReadObjectValue("HoleDefaults");
            if (_HoleDefaults == null)
                _HoleDefaults = new HoleDesignDefaults();
            _UseBackfillTolerance = r.ReadBool("UseBackfillTol", _UseBackfillTolerance);
            _UsePillowDecks = r.ReadBool("UsePillowDecks", _UsePillowDecks);
            _LockDesign = r.ReadBool(PREF_LOCKDESIGN, _LockDesign);
            _InclPrimerWeight = r.ReadBool("InclPrimerWeight", _InclPrimerWeight);
            _PackagedPrimers = r.ReadBool(PREF_PACKAGEDPRIMERS, _PackagedPrimers);
            // This read passes no fallback, so the result comes entirely from ReadEnum rather than
            // from the preference value.
            _ItemCountRounding = (ItemCountRounding)r.ReadEnum("ItemCountRounding", typeof(ItemCountRounding));
            r.EndWrapper();

            // Second wrapper, which is written as "EBS". It holds the delay, increment, method,
            // spacing and timing-tool values.
            r.ReadWrapper();
            _EBSInterDeckDelay = r.ReadDouble("InterDeckDelay", _EBSInterDeckDelay);
            _EBSIntraDeckDelay = r.ReadDouble("IntraDeckDelay", _EBSIntraDeckDelay);
            _EBSUseOffsets = r.ReadBool("UseEBSOffsets", _EBSUseOffsets);
            _EBSDelayInc1 = r.ReadDouble("EBSIncDelay1", _EBSDelayInc1);
            _EBSDelayInc2 = r.ReadDouble("EBSIncDelay2", _EBSDelayInc2);
            _EBSDelayInc3 = r.ReadDouble("EBSIncDelay3", _EBSDelayInc3);
            _EBSMaxFiringTime = r.ReadDouble(PREF_EBSMAXTIME, _EBSMaxFiringTime);
            _EBSInterDeckMethod = (DelayFiringMethod)r.ReadEnum(PREF_EBSINTERMETH, typeof(DelayFiringMethod));
            _EBSIntraDeckMethod = (DelayFiringMethod)r.ReadEnum(PREF_EBSINTRAMETH, typeof(DelayFiringMethod));
            _EBSHoleSpacing = r.ReadDouble(PREF_EBSSPACING, _EBSHoleSpacing);
            _EBSSpacingDelay = r.ReadDouble("EBSSpacingDelay", _EBSSpacingDelay);
            _EBSHoleBurden = r.ReadDouble(PREF_EBSBURDEN, _EBSHoleBurden);
            _EBSBurdenDelay = r.ReadDouble("EBSBurdenDelay", _EBSBurdenDelay);
            _EBSToolStartOffset = r.ReadDouble("EBSToolStartOffset", _EBSToolStartOffset);
            _EBSToolProgress = r.ReadDouble("EBSToolProgress", _EBSToolProgress);
            _EBSToolRelief = r.ReadDouble("EBSToolRelief", _EBSToolRelief);
            _EBSToolBurnRate = r.ReadDouble("EBSToolBurnRate", _EBSToolBurnRate);
            _EBSStrataTiming = r.ReadBool(PREF_EBSSTRATATIMING, _EBSStrataTiming);
            // Consumes the retiming element so the reader stays aligned with what WriteXml
            // produced. The result is not stored anywhere.
            r.ReadBool(PREF_IKONRETIMING, false);
            _SupportIkon2Dets = r.ReadBool("EBSIkonIkon2Dets", _SupportIkon2Dets);
            _SupportIkonReload = r.ReadBool("EBSIkonIReload", _SupportIkonReload);
            // Element names here must match WriteXml's names character for character. Renaming
            // either side would silently fall back to the current value for older files.
            _MarkManualTimes = r.ReadBool("EBSMarkMnualTimes", _MarkManualTimes);
            _AllowSubMSTiming = r.ReadBool("EBSAllowSubMSTiming", _AllowSubMSTiming);

            _EBSSubMSDelayInc1 = r.ReadDouble("EBSIncSubMSDelay1", _EBSSubMSDelayInc1);
            _EBSSubMSDelayInc2 = r.ReadDouble("EBSIncSubMSDelay2", _EBSSubMSDelayInc2);
            _EBSSubMSDelayInc3 = r.ReadDouble("EBSIncSubMSDelay3", _EBSSubMSDelayInc3);

            _EBSApplyIDsAndDelaysFromUploads = r.ReadBool(PREF_EBSAPPLYIDSANDDELAYSFROMUPLOADS, _EBSApplyIDsAndDelaysFromUploads);
            r.EndWrapper();

            // Third wrapper, written under OPTION_PAGE_INIT. It holds the display options for
            // firing times.
            r.ReadWrapper();
            _UseNomTimesOnly = r.ReadBool("UseNominalOnly", _UseNomTimesOnly);
            _ShowFirstTimeOnly = r.ReadBool(PREF_SHOWFIRSTTIMEONLY, _ShowFirstTimeOnly);
            _ShowInholeTimesAtCollar = r.ReadBool(PREF_SHOWINHOLETIMESATCOLLAR, _ShowInholeTimesAtCollar);
            r.EndWrapper();

            // Fourth wrapper, written as "Holes". It holds only the next hole ID.
            r.ReadWrapper();
            _NextHoleID = r.ReadString(PREF_NEXTID, _NextHoleID);
            r.EndWrapper();

            // Last wrapper, written as "Design". It restores the stored redrill flag, although the
            // public getter ignores it.
            r.ReadWrapper();
            _RedrillOnSurfaceUpdate = r.ReadBool("RedrillObSurfUpdate", _RedrillOnSurfaceUpdate);
            r.EndWrapper();

        }

        /// <summary>
        /// For IXMLSerializable
        /// </summary>
        /// <param name="writer"></param>
        public void WriteXml(XmlWriter writer)
        {
            // Requires an XmlExtendedWriter, for the same reason as ReadXml's cast. Any other
            // writer yields null and throws on the next call.
            XmlExtendedWriter w = writer as XmlExtendedWriter;
            // Five wrappers are written in a fixed order that ReadXml relies on. Adding a wrapper
            // means appending the matching ReadWrapper block in the same position.
            w.WriteWrapper(OPTION_PAGE_LOADING);
            w.WriteValue("InholeWastePC", _InholeWastePC);
            w.WriteValue("SurfaceWastePC", _SurfaceWastePC);
            w.WriteValue("MinSurfaceTail", _SurfaceTail);
            w.WriteValue("MaxPrimerOffset", _MaxPrimerOffset);
            w.WriteValue("NewDeckTolerance", _NewDeckTolerance);
            // Nested objects are handed to WriteValue whole, and ReadXml brings them back through
            // ReadObjectValue.
            w.WriteValue("OldLoadingRules", _OldLoadingRules);
            w.WriteValue("HoleDefaults", _HoleDefaults);
            w.WriteValue("UseBackfillTol", _UseBackfillTolerance);
            w.WriteValue("UsePillowDecks", _UsePillowDecks);
            w.WriteValue(PREF_LOCKDESIGN, _LockDesign);
            w.WriteValue("InclPrimerWeight", _InclPrimerWeight);
            w.WriteValue(PREF_PACKAGEDPRIMERS, _PackagedPrimers);
            w.WriteValue("ItemCountRounding", _ItemCountRounding);
            w.EndWrapper();

            // EBS timing block. PREF_ constants and literal names are mixed as element names, and
            // ReadXml uses the same ones.
            w.WriteWrapper("EBS");
            w.WriteValue("InterDeckDelay", _EBSInterDeckDelay);
            w.WriteValue("IntraDeckDelay", _EBSIntraDeckDelay);
            w.WriteValue("UseEBSOffsets", _EBSUseOffsets);
            w.WriteValue("EBSIncDelay1", _EBSDelayInc1);
            w.WriteValue("EBSIncDelay2", _EBSDelayInc2);
            w.WriteValue("EBSIncDelay3", _EBSDelayInc3);
            w.WriteValue(PREF_EBSMAXTIME, _EBSMaxFiringTime);
            w.WriteValue(PREF_EBSINTERMETH, _EBSInterDeckMethod);
            w.WriteValue(PREF_EBSINTRAMETH, _EBSIntraDeckMethod);
            w.WriteValue(PREF_EBSSPACING, _EBSHoleSpacing);
            w.WriteValue("EBSSpacingDelay", _EBSSpacingDelay);
            w.WriteValue(PREF_EBSBURDEN, _EBSHoleBurden);
            w.WriteValue("EBSBurdenDelay", _EBSBurdenDelay);
            w.WriteValue("EBSToolStartOffset", _EBSToolStartOffset);
            w.WriteValue("EBSToolProgress", _EBSToolProgress);
            w.WriteValue("EBSToolRelief", _EBSToolRelief);
            w.WriteValue("EBSToolBurnRate", _EBSToolBurnRate);
            w.WriteValue(PREF_EBSSTRATATIMING, _EBSStrataTiming);
            // Always written as false, so the element exists for ReadXml to consume.
            w.WriteValue(PREF_IKONRETIMING, false);
            w.WriteValue("EBSIkonIkon2Dets", _SupportIkon2Dets);
            w.WriteValue("EBSIkonIReload", _SupportIkonReload);
            w.WriteValue("EBSMarkMnualTimes", _MarkManualTimes);
            w.WriteValue("EBSAllowSubMSTiming", _AllowSubMSTiming);

            w.WriteValue("EBSIncSubMSDelay1", _EBSSubMSDelayInc1);
            w.WriteValue("EBSIncSubMSDelay2", _EBSSubMSDelayInc2);
            w.WriteValue("EBSIncSubMSDelay3", _EBSSubMSDelayInc3);

            w.WriteValue(PREF_EBSAPPLYIDSANDDELAYSFROMUPLOADS, _EBSApplyIDsAndDelaysFromUploads);
            w.EndWrapper();

            // Display options for timing. The wrapper name is the Initiation settings page name.
            w.WriteWrapper(OPTION_PAGE_INIT);
            w.WriteValue("UseNominalOnly", _UseNomTimesOnly);
            w.WriteValue(PREF_SHOWFIRSTTIMEONLY, _ShowFirstTimeOnly);
            w.WriteValue(PREF_SHOWINHOLETIMESATCOLLAR, _ShowInholeTimesAtCollar);
            w.EndWrapper();

            w.WriteWrapper("Holes");
            w.WriteValue(PREF_NEXTID, _NextHoleID);
            w.EndWrapper();

            // Only the raw field is written here. Writing the property would always give true.
            w.WriteWrapper("Design");
            w.WriteValue("RedrillObSurfUpdate", _RedrillOnSurfaceUpdate);
            w.EndWrapper();
        }

        /// <summary>
        /// Builds a new instance, which reads preferences in its constructor, then overwrites its
        /// state from this one with a full assign.
        /// </summary>
        public Object Clone()
        {
            DesignData rObj = new DesignData();
            rObj.AssignData(this, UndoManager.AssignDataType.FullAssign);
            return rObj;
        }

        #region IUndoDataObject Members

        /// <summary>
        /// Returns null, so there is no child list for the undo system to walk.
        /// </summary>
        public IList Collection
        {
            get
            {
                return null;
            }
        }

        /// <summary>
        /// Copies settings from another DesignData into this one. Plain values are assigned
        /// directly. The loading rules and hole defaults are copied through their own AssignData
        /// into this instance's existing objects, so the two designs do not share those references.
        /// A null argument also fails the type test and throws ArgumentException.
        /// </summary>
        public void AssignData(Object anObj, UndoManager.AssignDataType assignType)
        {
            if ((anObj is DesignData) == false)
                throw new ArgumentException("DesignData.AssignData() argument is not a DesignData object");
            DesignData other = anObj as DesignData;
            _NewDeckTolerance = other._NewDeckTolerance;
            _InholeWastePC = other._InholeWastePC;
            _SurfaceWastePC = other._SurfaceWastePC;
            _SurfaceTail = other._SurfaceTail;
            _MaxPrimerOffset = other._MaxPrimerOffset;
            _OldLoadingRules.AssignData(other._OldLoadingRules, assignType);
            _HoleDefaults.AssignData(other._HoleDefaults, assignType);
            _UseBackfillTolerance = other._UseBackfillTolerance;
            _LockDesign = other._LockDesign;
            _UsePillowDecks = other._UsePillowDecks;
            _PackagedPrimers = other._PackagedPrimers;
            _InclPrimerWeight = other._InclPrimerWeight;
            _ItemCountRounding = other._ItemCountRounding;
            _EBSInterDeckDelay = other._EBSInterDeckDelay;
            _EBSIntraDeckDelay = other._EBSIntraDeckDelay;
            _UseNomTimesOnly = other._UseNomTimesOnly;
            _ShowFirstTimeOnly = other._ShowFirstTimeOnly;
            _ShowInholeTimesAtCollar = other._ShowInholeTimesAtCollar;
            _EBSUseOffsets = other._EBSUseOffsets;
            _EBSDelayInc1 = other._EBSDelayInc1;
            _EBSDelayInc2 = other._EBSDelayInc2;
            _EBSDelayInc3 = other._EBSDelayInc3;
            _EBSSubMSDelayInc1 = other._EBSSubMSDelayInc1;
            _EBSSubMSDelayInc2 = other._EBSSubMSDelayInc2;
            _EBSSubMSDelayInc3 = other._EBSSubMSDelayInc3;
            _EBSMaxFiringTime = other._EBSMaxFiringTime;
            _NextHoleID = other._NextHoleID;
            _EBSHoleSpacing = other._EBSHoleSpacing;
            _EBSSpacingDelay = other._EBSSpacingDelay;
            _EBSHoleBurden = other._EBSHoleBurden;
            _EBSBurdenDelay = other._EBSBurdenDelay;
            _EBSInterDeckMethod = other._EBSInterDeckMethod;
            _EBSIntraDeckMethod = other._EBSIntraDeckMethod;
            _EBSToolStartOffset = other._EBSToolStartOffset;
            _EBSToolProgress = other._EBSToolProgress;
            _EBSToolRelief = other._EBSToolRelief;
            _EBSToolBurnRate = other._EBSToolBurnRate;
            _EBSStrataTiming = other._EBSStrataTiming;
            _EBSApplyIDsAndDelaysFromUploads = other._EBSApplyIDsAndDelaysFromUploads;
            // The raw redrill field is copied, not the always-true property value.
            _RedrillOnSurfaceUpdate = other._RedrillOnSurfaceUpdate;
            _SupportIkon2Dets = other._SupportIkon2Dets;
            _SupportIkonReload = other._SupportIkonReload;
            _MarkManualTimes = other._MarkManualTimes;
            _AllowSubMSTiming = other._AllowSubMSTiming;
        }

        /// <summary>
        /// The undo hooks have empty bodies and UndoSize returns 1, so this object's undo handling
        /// rests on AssignData alone.
        /// </summary>
        public void Link() { }
        public void Unlink() { }

        public void MarkEdit() { }

        public void Invalidate(UndoOperation.UndoOperationType utype) { }

        public int UndoSize()
        {
            return 1;
        }

        #endregion

        /// <summary>
        /// Maps a page name to a new settings control with an exact ordinal string comparison. The
        /// three names match those that GetSettingPageNames returns. Any other name, including
        /// null, returns null.
        /// </summary>
        public IModuleAppSettingsPage CreateSettingsPage(string name)
        {
            if (name == OPTION_PAGE_INIT)
                return new ucInitiationPrefs();
            if (name == OPTION_PAGE_LOADING)
                return new ucLoadingPrefs();
            if (name == OPTION_PAGE_HOLETYPES)
                return new ucHoleTypesPrefs();
            return null;
        }

        #region IModuleAppSettings Members

        /// <summary>
        /// Returns the three settings pages, Initiation, Loading and HoleTypes in that order, each
        /// with this instance as its data container.
        /// </summary>
        public ModuleAppSettingsItem[] GetSettingPageNames()
        {
            int count = 3;

            ModuleAppSettingsItem[] identifiers = new ModuleAppSettingsItem[count];
            // Elements are filled by index right after the array is created.
            identifiers[0].PageName = OPTION_PAGE_INIT;
            identifiers[0].DataContainer = this;
            identifiers[1].PageName = OPTION_PAGE_LOADING;
            identifiers[1].DataContainer = this;
            identifiers[2].PageName = OPTION_PAGE_HOLETYPES;
            identifiers[2].DataContainer = this;
            return identifiers;
        }

        #endregion
    }
}
