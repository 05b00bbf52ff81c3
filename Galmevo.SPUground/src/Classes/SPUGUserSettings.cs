/*
 * Keeps the underground module's user preferences (collar display, powder-factor exception limits,
 * summary formatting, ring timing and the angle, Z, dip and dump direction conventions) in two
 * forms: static User_ properties that read and write a per-user preference store, and instance
 * properties that the constructor fills from those static properties. Each stored value sits under
 * a slash-joined key such as "Underground/HoleIdsAtCollar", and each getter passes its matching
 * DEF_ value to the store as the fallback. The instance is handed to two settings pages as their
 * shared data container, and is written to and read back from XML through the extended writer and
 * reader. Setting the Z-direction convention, through its static setter or through ReadXml, also
 * carries the sign of Z over to the units side.
 */
using Calnoza.Utils.IO;
using Calnoza.WinForms;
using Galmevo.SPUground.Entities;
using Galmevo.SPUground.Forms;
using QuateLio;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace Galmevo.SPUground.Classes
{
    /// <summary>
    /// Instance properties are a snapshot: assigning one does not write the preference store, and
    /// the static User_ setters write the store without touching any existing instance.
    /// </summary>
    [XSerializable]
    public class SPUGUserSettings : IModuleAppSettings, IXmlSerializable
    {
        /// <summary>
        /// Page names shared by GetSettingPageNames and CreateSettingsPage; a name handed out by
        /// the former is turned into a control by the latter only while both use these same
        /// strings.
        /// </summary>
        public static string OPTION_PAGE_UGSETTINGS = "UGroundSettings";
        public static string OPTION_PAGE_UGANGLESETTINGS = "UGroundAngleSettings";

        // --- preferences nodes
        private static readonly string PREF_NODENAME = "Underground";
        /// <summary>
        /// Leaf names joined to PREF_NODENAME, or to PREF_NODENAME3 for the two powder-factor
        /// limits, with a slash, e.g. "Underground" + "/" + "ColourCodeCollars" gives
        /// "Underground/ColourCodeCollars".
        /// </summary>
        private static readonly string PREF_ColourCodeCollars = "ColourCodeCollars";
        private static readonly string PREF_ChargeWeightDecimalPlaces = "ChargeWeightDecimalPlaces";
        private static readonly string PREF_DimensionsDecimalPlaces = "DimensionsDecimalPlaces";
        private static readonly string PREF_HoleIdsAtCollar = "HoleIdsAtCollar";
        /// <summary>
        /// Separate parent node, used only by the two exception powder-factor keys, so those two
        /// keys do not live under "Underground".
        /// </summary>
        private static readonly string PREF_NODENAME3 = "Exceptions";
        private static readonly string PREF_ExceptionPowderFactorMin = "ExceptionPowderFactorMin";
        private static readonly string PREF_ExceptionPowderFactorMax = "ExceptionPowderFactorMax";
        private static readonly string PREF_SummaryBlockPosition = "SummaryBlockPosition";
        private static readonly string PREF_RingOffsetDelay = "RingOffsetDelay";
        private static readonly string PREF_RingOffsetMode = "RingOffsetMode";
        private static readonly string PREF_HoleAngleConvention = "HoleAngleConvention";
        private static readonly string PREF_ZDirectionConvention = "ZDirectionConvention";
        private static readonly string PREF_DumpDirectionConvention = "DumpDirectionConvention";
        private static readonly string PREF_DipDirectionConvention = "DipDirectionConvention";
        private static readonly string PREF_UnchargedCollarRadius = "UnchargedCollarRadius";

        // --- preferences
        public bool ColourCodeCollars { get; set; } = DEF_ColourCodeCollars;
        /// <summary>
        /// These initializers use the DEF_ values, but the constructor overwrites every property
        /// with the stored preference, so the defaults only show before the constructor body runs.
        /// </summary>
        public double ExceptionPowderFactorMin { get; set; } = DEF_ExceptionPowderFactorMin;
        public double ExceptionPowderFactorMax { get; set; } = DEF_ExceptionPowderFactorMax;
        public int SummaryBlockPosition { get; set; } = DEF_SummaryBlockPosition;
        public int ChargeWeightDecimalPlaces { get; set; } = DEF_ChargeWeightDecimalPlaces;
        public int DimensionsDecimalPlaces { get; set; } = DEF_DimensionsDecimalPlaces;
        public double RingOffsetDelay { get; set; } = DEF_RingOffsetDelay;
        /// <summary>
        /// DEF_RingOffsetMode is an int, so it is cast here directly, without the two-way mapping
        /// that User_RingOffsetMode applies to stored integers.
        /// </summary>
        public RingTimingMode RingOffsetMode { get; set; } = (RingTimingMode)DEF_RingOffsetMode;
        public HoleAngleConventionType HoleAngleConvention { get; set; } = DEF_HoleAngleConvention;

        /// <summary>
        /// PositiveUp has the implicit value 0 and PositiveDown 1; these integers are what the
        /// store holds and what the User_ZDirectionConvention setter tests, so reordering the
        /// members changes the meaning of saved settings.
        /// </summary>
        public enum ZDirectionConventionType
        {
            PositiveUp,
            PositiveDown
        }
        public ZDirectionConventionType ZDirectionConvention { get; set; } = DEF_ZDirectionConvention;
        public DipDumpConverter.DumpDirectionConventionType DumpDirectionConvention { get; set; } = DEF_DumpDirectionConvention;
        public DipDumpConverter.DipDirectionConventionType DipDirectionConvention { get; set; } = DEF_DipDirectionConvention;
        public double UnchargedCollarRadius { get; set; } = DEF_UnchargedCollarRadius;
        public bool HoleIdsAtCollar { get; set; } = DEF_HoleIdsAtCollar;

        // --- constructor
        public SPUGUserSettings()
        {
            // general
            ColourCodeCollars = User_ColourCodeCollars;
            // exceptions
            ExceptionPowderFactorMin = User_ExceptionPowderFactorMin;
            ExceptionPowderFactorMax = User_ExceptionPowderFactorMax;
            // summary
            SummaryBlockPosition = User_SummaryBlockPosition;
            ChargeWeightDecimalPlaces = User_ChargeWeightDecimalPlaces;
            DimensionsDecimalPlaces = User_DimensionsDecimalPlaces;
            // timing
            RingOffsetDelay = User_RingOffsetDelay;
            // User_RingOffsetMode folds any stored integer into one of two modes, so this property
            // starts as either OffsetFromStart or OffsetFromLast.
            RingOffsetMode = User_RingOffsetMode;
            HoleAngleConvention = User_HoleAngleConvention;
            ZDirectionConvention = User_ZDirectionConvention;
            DumpDirectionConvention = User_DumpDirectionConvention;
            DipDirectionConvention = User_DipDirectionConvention;
            UnchargedCollarRadius = User_UnchargedCollarRadius;
            HoleIdsAtCollar = User_HoleIdsAtCollar;
        }

        // --- defaults
        private static readonly bool DEF_ColourCodeCollars = true;
        private static readonly double DEF_ExceptionPowderFactorMin = 0.5;    // kg/cu.m
        private static readonly double DEF_ExceptionPowderFactorMax = 5.0;    // kg/cu.m
        private static readonly int DEF_SummaryBlockPosition = 0;
        private static readonly int DEF_ChargeWeightDecimalPlaces = 0;
        private static readonly int DEF_DimensionsDecimalPlaces = 1;
        private static readonly double DEF_RingOffsetDelay = 50.0;
        /// <summary>
        /// Kept as an int because the mode is stored as an integer; User_RingOffsetMode turns 3
        /// into OffsetFromStart only if 3 equals that member's value, otherwise into
        /// OffsetFromLast.
        /// </summary>
        private static readonly int DEF_RingOffsetMode = 3;
        private static readonly HoleAngleConventionType DEF_HoleAngleConvention = HoleAngleConventionType.SideAngle;
        private static readonly SPUGUserSettings.ZDirectionConventionType DEF_ZDirectionConvention = SPUGUserSettings.ZDirectionConventionType.PositiveUp;
        private static readonly DipDumpConverter.DumpDirectionConventionType DEF_DumpDirectionConvention = DipDumpConverter.DumpDirectionConventionType.ZeroUp;
        private static readonly DipDumpConverter.DipDirectionConventionType DEF_DipDirectionConvention = DipDumpConverter.DipDirectionConventionType.ZeroUp;
        private static readonly double DEF_UnchargedCollarRadius = 3;
        private static readonly bool DEF_HoleIdsAtCollar = true;

        // --- named values (static)
        /// <summary>
        /// Flag indicating that collars should be colour-coded
        /// </summary>
        public static bool User_ColourCodeCollars
        {
            // The key resolves to "Underground/ColourCodeCollars", and DEF_ColourCodeCollars
            // (true) is passed as the fallback.
            get { return PreferenceMgr.UserData.asBool(PREF_NODENAME + @"/" + PREF_ColourCodeCollars, DEF_ColourCodeCollars); }
            set { PreferenceMgr.UserData.SetValue(PREF_NODENAME + @"/" + PREF_ColourCodeCollars, value); }
        }

        // --- exceptions
        /// <summary>
        /// Powder factor less than which counts as an exception
        /// </summary>
        public static double User_ExceptionPowderFactorMin
        {
            // Uses the "Exceptions" node, so the full key is
            // "Exceptions/ExceptionPowderFactorMin", with 0.5 passed as the fallback.
            get { return PreferenceMgr.UserData.asDouble(PREF_NODENAME3 + @"/" + PREF_ExceptionPowderFactorMin, DEF_ExceptionPowderFactorMin); }
            set { PreferenceMgr.UserData.SetValue(PREF_NODENAME3 + @"/" + PREF_ExceptionPowderFactorMin, value); }
        }

        /// <summary>
        /// Powder factor greater than which counts as an exception
        /// </summary>
        public static double User_ExceptionPowderFactorMax
        {
            // Min and Max are stored independently under the same node; nothing in this class
            // checks that Min stays below Max.
            get { return PreferenceMgr.UserData.asDouble(PREF_NODENAME3 + @"/" + PREF_ExceptionPowderFactorMax, DEF_ExceptionPowderFactorMax); }
            set { PreferenceMgr.UserData.SetValue(PREF_NODENAME3 + @"/" + PREF_ExceptionPowderFactorMax, value); }
        }

        // --- summary
        /// <summary>
        /// Number of decimal places to use for charge weight
        /// </summary>
        public static int User_ChargeWeightDecimalPlaces
        {
            // Plain int with no range check; with nothing stored, charge weights get 0 decimal
            // places.
            get { return PreferenceMgr.UserData.asInteger(PREF_NODENAME + @"/" + PREF_ChargeWeightDecimalPlaces, DEF_ChargeWeightDecimalPlaces); }
            set { PreferenceMgr.UserData.SetValue(PREF_NODENAME + @"/" + PREF_ChargeWeightDecimalPlaces, value); }
        }

        /// <summary>
        /// Number of decimal places to use for dimensions
        /// </summary>
        public static int User_DimensionsDecimalPlaces
        {
            // Same pattern as charge weight, but the fallback gives dimensions 1 decimal place.
            get { return PreferenceMgr.UserData.asInteger(PREF_NODENAME + @"/" + PREF_DimensionsDecimalPlaces, DEF_DimensionsDecimalPlaces); }
            set { PreferenceMgr.UserData.SetValue(PREF_NODENAME + @"/" + PREF_DimensionsDecimalPlaces, value); }
        }

        /// <summary>
        /// Inter-ring offset delay in milliseconds
        /// </summary>
        public static double User_RingOffsetDelay
        {
            // Stored as a double under "Underground/RingOffsetDelay", with 50 passed as the
            // fallback.
            get { return PreferenceMgr.UserData.asDouble(PREF_NODENAME + @"/" + PREF_RingOffsetDelay, DEF_RingOffsetDelay); }
            set { PreferenceMgr.UserData.SetValue(PREF_NODENAME + @"/" + PREF_RingOffsetDelay, value); }
        }

        /// <summary>
        /// Mode in which the inter-ring offset delay is applied
        /// </summary>
        public static RingTimingMode User_RingOffsetMode
        {
            get
            {
                int mode = PreferenceMgr.UserData.asInteger(PREF_NODENAME + @"/" + PREF_RingOffsetMode, DEF_RingOffsetMode);
                // Only an exact match with OffsetFromStart's integer yields that mode; every other
                // integer, including ones outside the enum, becomes OffsetFromLast.
                return (mode == (int)RingTimingMode.OffsetFromStart) ? RingTimingMode.OffsetFromStart : RingTimingMode.OffsetFromLast;
            }
            // Writes the enum's integer, which is the form the getter compares against.
            set { PreferenceMgr.UserData.SetValue(PREF_NODENAME + @"/" + PREF_RingOffsetMode, (int)value); }
        }

        public static HoleAngleConventionType User_HoleAngleConvention
        {
            // The stored integer is cast straight to the enum with no range check, so an integer
            // outside the declared members comes back as is; the Z, dump and dip conventions below
            // follow the same pattern.
            get { return (HoleAngleConventionType)PreferenceMgr.UserData.asInteger(PREF_NODENAME + @"/" + PREF_HoleAngleConvention, (int)DEF_HoleAngleConvention); }
            set { PreferenceMgr.UserData.SetValue(PREF_NODENAME + @"/" + PREF_HoleAngleConvention, (int)value); }
        }

        /// <summary>
        /// Convention for Z values
        /// </summary>
        public static SPUGUserSettings.ZDirectionConventionType User_ZDirectionConvention
        {
            get { return (SPUGUserSettings.ZDirectionConventionType)PreferenceMgr.UserData.asInteger(PREF_NODENAME + @"/" + PREF_ZDirectionConvention, (int)DEF_ZDirectionConvention); }
            set
            {
                // The convention itself is stored as its integer, 0 or 1.
                PreferenceMgr.UserData.SetValue(PREF_NODENAME + @"/" + PREF_ZDirectionConvention, (int)value);
                // The sign form goes to SetDefault under the units node's Z-direction key: value
                // == 0 (PositiveUp) gives 1, PositiveDown gives -1.
                PreferenceMgr.UserData.SetDefault(QuateLio.Utilities.PREF_NODENAME + @"/" + QuateLio.UnitsMgr.PREF_ZDIR, value == 0 ? 1d : -1d);
            }
        }

        public static DipDumpConverter.DumpDirectionConventionType User_DumpDirectionConvention
        {
            // ZeroUp's integer is the fallback, and the stored integer is cast to the
            // DipDumpConverter enum like the other conventions.
            get { return (DipDumpConverter.DumpDirectionConventionType)PreferenceMgr.UserData.asInteger(PREF_NODENAME + @"/" + PREF_DumpDirectionConvention, (int)DEF_DumpDirectionConvention); }
            set { PreferenceMgr.UserData.SetValue(PREF_NODENAME + @"/" + PREF_DumpDirectionConvention, (int)value); }
        }

        public static DipDumpConverter.DipDirectionConventionType User_DipDirectionConvention
        {
            // Independent of the dump convention: each has its own key and neither setter touches
            // the other.
            get { return (DipDumpConverter.DipDirectionConventionType)PreferenceMgr.UserData.asInteger(PREF_NODENAME + @"/" + PREF_DipDirectionConvention, (int)DEF_DipDirectionConvention); }
            set { PreferenceMgr.UserData.SetValue(PREF_NODENAME + @"/" + PREF_DipDirectionConvention, (int)value); }
        }

        /// <summary>
        /// Position of the summary block
        /// </summary>
        public static int User_SummaryBlockPosition
        {
            get { return PreferenceMgr.UserData.asInteger(PREF_NODENAME + @"/" + PREF_SummaryBlockPosition, DEF_SummaryBlockPosition); }
            set { PreferenceMgr.UserData.SetValue(PREF_NODENAME + @"/" + PREF_SummaryBlockPosition, value); }
        }

        /// <summary>
        /// Radius to use for uncharged collars
        /// </summary>
        public static double User_UnchargedCollarRadius
        {
            // Stored as a double, with 3 passed as the fallback when nothing is stored.
            get { return PreferenceMgr.UserData.asDouble(PREF_NODENAME + @"/" + PREF_UnchargedCollarRadius, DEF_UnchargedCollarRadius); }
            set { PreferenceMgr.UserData.SetValue(PREF_NODENAME + @"/" + PREF_UnchargedCollarRadius, value); }
        }

        public static bool User_HoleIdsAtCollar
        {
            // Fallback is true, so hole ids are shown at the collar until a user stores false.
            get { return PreferenceMgr.UserData.asBool(PREF_NODENAME + @"/" + PREF_HoleIdsAtCollar, DEF_HoleIdsAtCollar); }
            set { PreferenceMgr.UserData.SetValue(PREF_NODENAME + @"/" + PREF_HoleIdsAtCollar, value); }
        }

        // --------------------------------------------------------------------
        public IModuleAppSettingsPage CreateSettingsPage(string name)
        {
            // Exact, case-sensitive string comparison against the page-name fields; each matching
            // call builds a new control.
            if (name == OPTION_PAGE_UGSETTINGS) { return new ucUgroundSettings(); }
            if (name == OPTION_PAGE_UGANGLESETTINGS) { return new ucUgroundAngleSettings(); }
            // Any other name, including null, yields null, so a caller asking for an unknown page
            // gets no control.
            return null;
        }

        public ModuleAppSettingsItem[] GetSettingPageNames()
        {
            // Both entries point at this same instance, so edits made on either page land in one
            // shared object.
            var pageNames = new ModuleAppSettingsItem[]
            {
                new ModuleAppSettingsItem{PageName= OPTION_PAGE_UGSETTINGS, DataContainer=this},
                new ModuleAppSettingsItem{PageName= OPTION_PAGE_UGANGLESETTINGS, DataContainer=this},
            };
            return pageNames;
        }




        // --------------------------------------------------------------------
        #region IXmlSerializable

        public XmlSchema GetSchema()
        {
            // No schema is supplied; ReadXml and WriteXml define the element layout themselves.
            return null;
        }

        public void ReadXml(System.Xml.XmlReader reader)
        {
            // The reader must be an XmlExtendedReader: the as-cast gives null for any other
            // reader, and the first read call then throws a NullReferenceException.
            XmlExtendedReader xr = reader as XmlExtendedReader;

            // general
            ColourCodeCollars = xr.ReadBool("ColourCodeCollars", DEF_ColourCodeCollars);

            // exceptions
            ExceptionPowderFactorMin = xr.ReadDouble("ExceptionPowderFactorMin", DEF_ExceptionPowderFactorMin);
            // The bool, int and double reads pass the DEF_ value as a fallback, the same defaults
            // the preference getters use.
            ExceptionPowderFactorMax = xr.ReadDouble("ExceptionPowderFactorMax", DEF_ExceptionPowderFactorMax);

            // summary
            SummaryBlockPosition = xr.ReadInt("SummaryBlockPosition", DEF_SummaryBlockPosition);
            ChargeWeightDecimalPlaces = xr.ReadInt("ChargeWeightDecimalPlaces", DEF_ChargeWeightDecimalPlaces);
            DimensionsDecimalPlaces = xr.ReadInt("DimensionsDecimalPlaces", DEF_DimensionsDecimalPlaces);

            // timing
            RingOffsetDelay = xr.ReadDouble("RingOffsetDelay", DEF_RingOffsetDelay);
            // This casts the integer directly, so unlike User_RingOffsetMode a value outside
            // RingTimingMode is kept as read.
            RingOffsetMode = (RingTimingMode)xr.ReadInt("RingOffsetMode", DEF_RingOffsetMode);

            // The enum reads pass no fallback value, unlike the bool, int and double reads.
            HoleAngleConvention = (HoleAngleConventionType)xr.ReadEnum("HoleAngleConvention", typeof(HoleAngleConventionType));
            ZDirectionConvention = (SPUGUserSettings.ZDirectionConventionType)xr.ReadEnum("ZDirectionConvention", typeof(SPUGUserSettings.ZDirectionConventionType));
            // Must come after the read above, since it passes the just-read convention on:
            // PositiveUp gives true, PositiveDown false; the preference store itself is not
            // written here.
            UnitsMgr.SetZDirection(ZDirectionConvention == SPUGUserSettings.ZDirectionConventionType.PositiveUp);
            UnchargedCollarRadius = xr.ReadDouble("UnchargedCollarRadius", DEF_UnchargedCollarRadius);
            HoleIdsAtCollar = xr.ReadBool("HoleIdsAtCollar", DEF_HoleIdsAtCollar);
            DumpDirectionConvention = (DipDumpConverter.DumpDirectionConventionType)xr.ReadEnum("DumpDirectionConvention", typeof(DipDumpConverter.DumpDirectionConventionType));
            DipDirectionConvention = (DipDumpConverter.DipDirectionConventionType)xr.ReadEnum("DipDirectionConvention", typeof(DipDumpConverter.DipDirectionConventionType));
        }

        public void WriteXml(System.Xml.XmlWriter writer)
        {
            // The writer must be an XmlExtendedWriter; the as-cast gives null for any other
            // writer, and the first WriteValue then throws.
            XmlExtendedWriter xw = writer as XmlExtendedWriter;

            // general
            xw.WriteValue("ColourCodeCollars", ColourCodeCollars);

            // exceptions
            xw.WriteValue("ExceptionPowderFactorMin", ExceptionPowderFactorMin);
            xw.WriteValue("ExceptionPowderFactorMax", ExceptionPowderFactorMax);

            // summary
            xw.WriteValue("SummaryBlockPosition", SummaryBlockPosition);
            xw.WriteValue("ChargeWeightDecimalPlaces", ChargeWeightDecimalPlaces);
            xw.WriteValue("DimensionsDecimalPlaces", DimensionsDecimalPlaces);

            // timing
            xw.WriteValue("RingOffsetDelay", RingOffsetDelay);
            // Written as an int to match ReadInt in ReadXml, whereas the remaining conventions are
            // written as enums and read back with ReadEnum.
            xw.WriteValue("RingOffsetMode", (int)RingOffsetMode);

            // Each element name here must match the name ReadXml reads for the same property;
            // renaming one side alone leaves that value unread on the next load.
            xw.WriteValue("HoleAngleConvention", HoleAngleConvention);
            xw.WriteValue("ZDirectionConvention", ZDirectionConvention);
            xw.WriteValue("UnchargedCollarRadius", UnchargedCollarRadius);
            xw.WriteValue("HoleIdsAtCollar", HoleIdsAtCollar);
            xw.WriteValue("DumpDirectionConvention", DumpDirectionConvention);
            xw.WriteValue("DipDirectionConvention", DipDirectionConvention);
        }

        #endregion // IXmlSerializable
    }
}
