/*
 * Holds the user's surveying, volume, summary-block and exception-threshold settings as typed
 * properties over private fields. Each field starts at its matching DEF_ value. The constructor
 * then overwrites most of them from PreferenceMgr.UserData, using "Node/Key" paths built from the
 * PREF_ constants. ReadXml and WriteXml persist the same values as a fixed sequence of five
 * wrapper elements through the extended XML reader and writer, so the two methods must keep the
 * same order. The module-settings members offer no option pages.
 */
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;
using Calnoza.WinForms;
using Calnoza.Utils.IO;

namespace Galmevo.SPUground.Classes
{
    /// <summary>
    /// The class serves both as module application settings and as an IXmlSerializable object; its
    /// XML methods work only with the extended reader and writer types, not with a plain XmlReader
    /// or XmlWriter.
    /// </summary>
    [XSerializable]
    public class SPUserSettings : IModuleAppSettings, IXmlSerializable
    {
        // page names
        public static string OPTION_PAGE_SURVEYSETTINGS = "SurveySettings";
        public static string OPTION_PAGE_VOLUMES = "Volumes";
        public static string OPTION_PAGE_EXCEPTION = "Exceptions";

        // preference section
        public static string PREF_NODENAME = "Surveying";
        /// <summary>
        /// Each key below is joined to PREF_NODENAME with a slash in the constructor, so the
        /// perimeter overbreak preference is looked up as "Surveying/PerimeterOverbreak".
        /// </summary>
        public static string PREF_PerimeterOverbreak = "PerimeterOverbreak";
        public static string PREF_BackBreak = "BackBreak";
        public static string PREF_SideBreak = "SideBreak";
        public static string PREF_ProfileSearch = "ProfileSearch";
        public static string PREF_USEDEISGNBURSP = "UseDesignBurSp";
        public static string PREF_USESUBDRILLINVOL = "IncludeSubdrill";
        public static string PREF_FLOORELEVATION = "FloorElevation";
        public static string PREF_ROCKDENSITY = "RockDensity";
        public static string PREF_MANUALBLASTVOLUME = "ManualBlastVolume";
        public static string PREF_MANUALEXCAVATIONVOLUME = "ManualExcavationVolume";
        public static string PREF_SummaryBlockVolumeCalculation = "SummaryBlockVolumeCalculation";
        public static string PREF_SummaryBlockShowAsWeight = "SummaryBlockShowAsWeight";
        public static string PREF_SummaryBlockPosition = "SummaryBlockPosition";

        /// <summary>
        /// This is a second preference node: the exception keys that follow are read beneath it,
        /// for example "Exceptions/ExceptionRechargeMin", not beneath "Surveying".
        /// </summary>
        public static string PREF_NODENAME3 = "Exceptions";
        public static string PREF_ExceptionRechargeMin = "ExceptionRechargeMin";
        public static string PREF_ExceptionRechargeMax = "ExceptionRechargeMax";
        public static string PREF_ExceptionPowderFactorMin = "ExceptionPowderFactorMin";
        public static string PREF_ExceptionPowderFactorMax = "ExceptionPowderFactorMax";
        public static string PREF_ExceptionRechargeInDays = "ExceptionRechargeInDays";
        public static string PREF_ExceptionLoadingTolerance = "ExceptionLoadingTolerance";

        public static string PREF_BlastOptimizerBackRowStartRow = "BlastOptimizerBackRowStartRow";

        // default values
        public static double DEF_PerimeterOverbreak = 10.0;
        public static double DEF_BackBreak = 0.1;
        public static double DEF_SideBreak = 0.1;
        public static double DEF_ProfileSearch = 5.0; // meters
        public static bool DEF_UseDesignBurSp = false;
        public static bool DEF_UseSubdrillInVol = false;
        public static double DEF_FloorElevation = 0.0; // meters
        public static double DEF_RockDensity = 4.0;
        public static double DEF_ManualBlastVolume = 0.0; // cubic meters
        public static double DEF_ManualExcavationVolume = 0.0; // cubic meters
        public static int DEF_SummaryBlockVolumeCalculation = 0; // converted volume.
        public static bool DEF_SummaryBlockShowAsWeight = false; // show as tonne, not volume.
        public static int DEF_SummaryBlockPosition = 0; // top-left
        /// <summary>
        /// The front-row and body-hole types have no preference key, so these defaults stay in
        /// force until ReadXml loads stored values.
        /// </summary>
        public static int DEF_SummaryBlockFrontRowType = 0; // dashed line.
        public static int DEF_SummaryBlockBodyHoleType = 1; // with short row.

        /// <summary>
        /// The recharge bounds are read through ExceptionRechargeInDays by the two derived InDays
        /// properties further down.
        /// </summary>
        public static double DEF_ExceptionRechargeMin = 1.0;
        public static double DEF_ExceptionRechargeMax = 20.0;
        public static double DEF_ExceptionPowderFactorMin = 0.2;
        public static double DEF_ExceptionPowderFactorMax = 1.0;
        public static bool DEF_ExceptionRechargeInDays = true;
        public static double DEF_ExceptionLoadingTolerance= 0.1;

        /// <summary>
        /// Every backing field is initialised to its default. Members the constructor does not
        /// load, such as the two summary-block type fields, therefore still hold a defined value.
        /// </summary>
        double _PerimeterOverbreak = DEF_PerimeterOverbreak;
        double _BackBreak = DEF_BackBreak;
        double _SideBreak = DEF_SideBreak;
        double _ProfileSearch = DEF_ProfileSearch;
        bool _UseDesignBurdenSpacing = DEF_UseDesignBurSp;
        bool _UseSubdrillInVol = DEF_UseSubdrillInVol;
        double _FloorElevation = DEF_FloorElevation;
        double _RockDensity = DEF_RockDensity;
        double _ManualBlastVolume = DEF_ManualBlastVolume;
        double _ManualExcavationVolume = DEF_ManualExcavationVolume;
        int _SummaryBlockVolumeCalculation = DEF_SummaryBlockVolumeCalculation;
        bool _SummaryBlockShowAsWeight = DEF_SummaryBlockShowAsWeight;
        int _SummaryBlockPosition = DEF_SummaryBlockPosition;
        int _SummaryBlockFrontRowType = DEF_SummaryBlockFrontRowType;
        int _SummaryBlockBodyHoleType = DEF_SummaryBlockBodyHoleType;

        double _ExceptionRechargeMin = DEF_ExceptionRechargeMin;
        double _ExceptionRechargeMax = DEF_ExceptionRechargeMax;
        double _ExceptionPowderFactorMin = DEF_ExceptionPowderFactorMin;
        double _ExceptionPowderFactorMax = DEF_ExceptionPowderFactorMax;
        bool _ExceptionRechargeInDays = DEF_ExceptionRechargeInDays;
        double _ExceptionLoadingTolerance = DEF_ExceptionLoadingTolerance;

        /// <summary>
        /// These are plain pass-through properties with no range or sign checks, so any value
        /// assigned, including a negative or NaN double, is stored and later written to XML as
        /// given.
        /// </summary>
        public double PerimeterOverbreak { get { return _PerimeterOverbreak; } set { _PerimeterOverbreak = value; } }
        public double BackBreak { get { return _BackBreak; } set { _BackBreak = value; } }
        public double SideBreak { get { return _SideBreak; } set { _SideBreak = value; } }
        public double ProfileSearch { get { return _ProfileSearch; } set { _ProfileSearch = value; } }
        public bool UseDesignBurdenSpacing { get { return _UseDesignBurdenSpacing; } set { _UseDesignBurdenSpacing = value; } }
        public bool UseSubDrillInVolumes { get { return _UseSubdrillInVol; } set { _UseSubdrillInVol = value; } }
        public double FloorElevation { get { return _FloorElevation; } set { _FloorElevation = value; } }
        public double RockDensity { get { return _RockDensity; } set { _RockDensity = value; } }
        public double ManualBlastVolume { get { return _ManualBlastVolume;} set { _ManualBlastVolume = value; } }
        public double ManualExcavationVolume { get { return _ManualExcavationVolume;} set { _ManualExcavationVolume = value; } }
        public int SummaryBlockVolumeCalculation { get { return _SummaryBlockVolumeCalculation; } set { _SummaryBlockVolumeCalculation = value; } }
        public bool SummaryBlockShowAsWeight { get { return _SummaryBlockShowAsWeight; } set { _SummaryBlockShowAsWeight = value; } }
        public int SummaryBlockPosition { get { return _SummaryBlockPosition; } set { _SummaryBlockPosition = value; } }
        public int SummaryBlockFrontRowType { get { return _SummaryBlockFrontRowType; } set { _SummaryBlockFrontRowType = value; } }
        public int SummaryBlockBodyHoleType { get { return _SummaryBlockBodyHoleType; } set { _SummaryBlockBodyHoleType = value; } }

        public double ExceptionRechargeMin { get { return _ExceptionRechargeMin; } set { _ExceptionRechargeMin = value; } }
        public double ExceptionRechargeMax { get { return _ExceptionRechargeMax; } set { _ExceptionRechargeMax = value; } }
        public double ExceptionPowderFactorMin { get { return _ExceptionPowderFactorMin; } set { _ExceptionPowderFactorMin = value; } }
        public double ExceptionPowderFactorMax { get { return _ExceptionPowderFactorMax; } set { _ExceptionPowderFactorMax = value; } }
        public bool ExceptionRechargeInDays { get { return _ExceptionRechargeInDays; } set { _ExceptionRechargeInDays = value; } }
        /// <summary>
        /// This read-only value is derived on every read. When ExceptionRechargeInDays is false,
        /// the stored minimum is multiplied by 24; otherwise it is returned unchanged. A stored 2.0
        /// gives 48.0 with the flag off and 2.0 with it on.
        /// </summary>
        public double ExceptionRechargeMinInDays
        {
            get
            {
                if (!_ExceptionRechargeInDays)
                    return ExceptionRechargeMin * 24.0; // Hours
                else
                    return ExceptionRechargeMin;
            }
        }
        /// <summary>
        /// The maximum follows the same rule as the minimum. The default 20.0 yields 480.0 when
        /// ExceptionRechargeInDays is false and 20.0 when it is true.
        /// </summary>
        public double ExceptionRechargeMaxInDays
        {
            get
            {
                if (!_ExceptionRechargeInDays)
                    return ExceptionRechargeMax * 24.0;
                else
                    return ExceptionRechargeMax;
            }
        }
        public double ExceptionLoadingTolerance { get { return _ExceptionLoadingTolerance; } set { _ExceptionLoadingTolerance = value; } }

        /// <summary>
        /// The constructor loads stored user preferences, passing each DEF_ constant as the
        /// fallback argument of the typed asDouble, asBool or asInteger call. ReadXml later falls
        /// back to the current values of the two volume flags, so what the constructor loads here
        /// still matters when XML is read afterwards.
        /// </summary>
        public SPUserSettings()
        {
            _PerimeterOverbreak = PreferenceMgr.UserData.asDouble(PREF_NODENAME + "/" + PREF_PerimeterOverbreak, DEF_PerimeterOverbreak);
            _BackBreak = PreferenceMgr.UserData.asDouble(PREF_NODENAME + "/" + PREF_BackBreak, DEF_BackBreak);
            _SideBreak = PreferenceMgr.UserData.asDouble(PREF_NODENAME + "/" + PREF_SideBreak, DEF_SideBreak);
            _ProfileSearch = PreferenceMgr.UserData.asDouble(PREF_ProfileSearch + "/" + PREF_ProfileSearch, DEF_ProfileSearch);
            _UseDesignBurdenSpacing = PreferenceMgr.UserData.asBool(PREF_NODENAME + "/" + PREF_USEDEISGNBURSP, DEF_UseDesignBurSp);
            _UseSubdrillInVol = PreferenceMgr.UserData.asBool(PREF_NODENAME + "/" + PREF_USESUBDRILLINVOL, DEF_UseSubdrillInVol);
            _FloorElevation = PreferenceMgr.UserData.asDouble(PREF_NODENAME + "/" + PREF_FLOORELEVATION, DEF_FloorElevation);
            _RockDensity = PreferenceMgr.UserData.asDouble(PREF_NODENAME + "/" + PREF_ROCKDENSITY, DEF_RockDensity);
            _ManualBlastVolume = PreferenceMgr.UserData.asDouble(PREF_NODENAME + "/" + PREF_MANUALBLASTVOLUME, DEF_ManualBlastVolume);
            _ManualExcavationVolume = PreferenceMgr.UserData.asDouble(PREF_NODENAME + "/" + PREF_MANUALEXCAVATIONVOLUME, DEF_ManualExcavationVolume);
            // Summary-block codes are read as integers. Their meanings are given only by the
            // comments on the DEF_ constants, for example 0 for the top-left position.
            _SummaryBlockVolumeCalculation = PreferenceMgr.UserData.asInteger(PREF_NODENAME + "/" + PREF_SummaryBlockVolumeCalculation, DEF_SummaryBlockVolumeCalculation);
            _SummaryBlockShowAsWeight = PreferenceMgr.UserData.asBool(PREF_NODENAME + "/" + PREF_SummaryBlockShowAsWeight, DEF_SummaryBlockShowAsWeight);
            _SummaryBlockPosition = PreferenceMgr.UserData.asInteger(PREF_NODENAME + "/" + PREF_SummaryBlockPosition, DEF_SummaryBlockPosition);

            // The exception thresholds come from the PREF_NODENAME3 node. The recharge flag is
            // read as a bool, and the rest are read as doubles.
            _ExceptionRechargeMin = PreferenceMgr.UserData.asDouble(PREF_NODENAME3 + "/" + PREF_ExceptionRechargeMin, DEF_ExceptionRechargeMin);
            _ExceptionRechargeMax = PreferenceMgr.UserData.asDouble(PREF_NODENAME3 + "/" + PREF_ExceptionRechargeMax, DEF_ExceptionRechargeMax);
            _ExceptionPowderFactorMin = PreferenceMgr.UserData.asDouble(PREF_NODENAME3 + "/" + PREF_ExceptionPowderFactorMin, DEF_ExceptionPowderFactorMin);
            _ExceptionPowderFactorMax = PreferenceMgr.UserData.asDouble(PREF_NODENAME3 + "/" + PREF_ExceptionPowderFactorMax, DEF_ExceptionPowderFactorMax);
            _ExceptionRechargeInDays = PreferenceMgr.UserData.asBool(PREF_NODENAME3 + "/" + PREF_ExceptionRechargeInDays, DEF_ExceptionRechargeInDays);
            _ExceptionLoadingTolerance = PreferenceMgr.UserData.asDouble(PREF_NODENAME3 + "/" + PREF_ExceptionLoadingTolerance, DEF_ExceptionLoadingTolerance);
        }

        /// <summary>
        /// This returns null for every page name, so this class never supplies a settings page of
        /// its own.
        /// </summary>
        public IModuleAppSettingsPage CreateSettingsPage(string name)
        {
            return null;
        }

        /// <summary>
        /// The list is created but nothing is added to it, so callers always receive an empty array
        /// of page names.
        /// </summary>
        public ModuleAppSettingsItem[] GetSettingPageNames()
        {
            List<ModuleAppSettingsItem> labels = new List<ModuleAppSettingsItem>();

            return labels.ToArray();
        }

        #region IXmlSerializable Members 

        /// <summary>
        /// No schema is provided; returning null is the usual IXmlSerializable convention.
        /// </summary>
        public System.Xml.Schema.XmlSchema GetSchema()
        {
            return null;
        }

        /// <summary>
        /// ReadXml consumes the five wrappers that WriteXml emits, in the same order: Surveying,
        /// Wizards, Volumes, DipPlus, Exceptions. ReadWrapper is called without a name, so wrappers
        /// are matched by position only. Adding, dropping or reordering a wrapper on one side
        /// shifts every later read. The reader must be an XmlExtendedReader; any other type makes
        /// the cast yield null, and the first call throws NullReferenceException.
        /// </summary>
        public void ReadXml(XmlReader reader)
        {
            XmlExtendedReader er = reader as XmlExtendedReader;
            er.ReadWrapper();
            // Each read takes a fallback that is stored when the value cannot be read. Most
            // fallbacks are DEF_ constants.
            _FloorElevation = er.ReadDouble("FloorElevation", DEF_FloorElevation);
            er.EndWrapper();

            er.ReadWrapper();
            _ProfileSearch = er.ReadDouble("ProfileSearch", DEF_ProfileSearch);
            er.EndWrapper();

            er.ReadWrapper();
            // These two flags fall back to their current field values, which the constructor
            // loaded from preferences, rather than to DEF_UseDesignBurSp or DEF_UseSubdrillInVol.
            _UseDesignBurdenSpacing = er.ReadBool("UseDesignBurSP", _UseDesignBurdenSpacing);
            _UseSubdrillInVol = er.ReadBool("UseSubDrill", _UseSubdrillInVol);
            _PerimeterOverbreak = er.ReadDouble("PerimeterOverbreak", DEF_PerimeterOverbreak);
            _BackBreak = er.ReadDouble("BackBreak", DEF_BackBreak);
            _SideBreak = er.ReadDouble("SideBreak", DEF_BackBreak);
            _RockDensity = er.ReadDouble("RockDensity", SPUserSettings.DEF_RockDensity);
            _ManualBlastVolume = er.ReadDouble("ManualBlastVolume", SPUserSettings.DEF_ManualBlastVolume);
            _ManualExcavationVolume = er.ReadDouble("ManualExcavationVolume", SPUserSettings.DEF_ManualExcavationVolume);
            // The two type fields read at the end of this block are the only route by which stored
            // front-row and body-hole types reach this object.
            _SummaryBlockVolumeCalculation = er.ReadInt("SummaryBlockVolumeCalculation", SPUserSettings.DEF_SummaryBlockVolumeCalculation);
            _SummaryBlockShowAsWeight = er.ReadBool("SummaryBlockShowAsWeight", SPUserSettings.DEF_SummaryBlockShowAsWeight);
            _SummaryBlockPosition = er.ReadInt("SummaryBlockPosition", SPUserSettings.DEF_SummaryBlockPosition);
            _SummaryBlockFrontRowType = er.ReadInt("SummaryBlockFrontRowType", SPUserSettings.DEF_SummaryBlockFrontRowType);
            _SummaryBlockBodyHoleType = er.ReadInt("SummaryBlockBodyHoleType", SPUserSettings.DEF_SummaryBlockBodyHoleType);
            er.EndWrapper();

            // The DipPlus wrapper carries no values. It is still opened and closed here so that
            // the Exceptions wrapper after it is read from the right position.
            er.ReadWrapper();
            er.EndWrapper();

            er.ReadWrapper();
            // The exception values are read in the same order WriteXml writes them, with
            // ExceptionRechargeInDays between the recharge and powder-factor bounds.
            _ExceptionRechargeMin = er.ReadDouble("ExceptionRechargeMin", DEF_ExceptionRechargeMin);
            _ExceptionRechargeMax = er.ReadDouble("ExceptionRechargeMax", DEF_ExceptionRechargeMax);
            _ExceptionRechargeInDays = er.ReadBool("ExceptionRechargeInDays", DEF_ExceptionRechargeInDays);
            _ExceptionPowderFactorMin = er.ReadDouble("ExceptionPowderFactorMin", DEF_ExceptionPowderFactorMin);
            _ExceptionPowderFactorMax = er.ReadDouble("ExceptionPowderFactorMax", DEF_ExceptionPowderFactorMax);
            _ExceptionLoadingTolerance = er.ReadDouble("ExceptionLoadingTolerance", DEF_ExceptionLoadingTolerance);
            er.EndWrapper();
        }

        /// <summary>
        /// WriteXml writes every field into five named wrappers in a fixed order that ReadXml walks
        /// positionally, so any change here needs the matching change there. The writer must be an
        /// XmlExtendedWriter; otherwise the cast gives null, and the first WriteWrapper call
        /// throws.
        /// </summary>
        public void WriteXml(XmlWriter writer)
        {
            XmlExtendedWriter wr = writer as XmlExtendedWriter;

            wr.WriteWrapper("Surveying");
            wr.WriteValue("FloorElevation", _FloorElevation);
            wr.EndWrapper();

            // ProfileSearch is kept alone in the Wizards wrapper, apart from the volume values.
            wr.WriteWrapper("Wizards");
            wr.WriteValue("ProfileSearch", _ProfileSearch);
            wr.EndWrapper();

            // The Volumes wrapper holds the two volume flags, the break and density values, the
            // manual volumes and all five summary-block settings, in the order ReadXml expects.
            wr.WriteWrapper("Volumes");
            wr.WriteValue("UseDesignBurSP", _UseDesignBurdenSpacing);
            wr.WriteValue("UseSubDrill", _UseSubdrillInVol);
            wr.WriteValue("PerimeterOverbreak", _PerimeterOverbreak);
            wr.WriteValue("BackBreak", _BackBreak);
            wr.WriteValue("SideBreak", _SideBreak);
            wr.WriteValue("RockDensity", _RockDensity);
            wr.WriteValue("ManualBlastVolume", _ManualBlastVolume);
            wr.WriteValue("ManualExcavationVolume", _ManualExcavationVolume);
            wr.WriteValue("SummaryBlockVolumeCalculation", _SummaryBlockVolumeCalculation);
            wr.WriteValue("SummaryBlockShowAsWeight", _SummaryBlockShowAsWeight);
            wr.WriteValue("SummaryBlockPosition", _SummaryBlockPosition);
            wr.WriteValue("SummaryBlockFrontRowType", _SummaryBlockFrontRowType);
            wr.WriteValue("SummaryBlockBodyHoleType", _SummaryBlockBodyHoleType);
            wr.EndWrapper();

            // The DipPlus wrapper is written empty so that the number and order of wrappers stay
            // aligned with ReadXml.
            wr.WriteWrapper("DipPlus");
            wr.EndWrapper();

            // The Exceptions wrapper is written last and matches the final ReadWrapper/EndWrapper
            // pair in ReadXml.
            wr.WriteWrapper("Exceptions");
            wr.WriteValue("ExceptionRechargeMin", _ExceptionRechargeMin);
            wr.WriteValue("ExceptionRechargeMax", _ExceptionRechargeMax);
            wr.WriteValue("ExceptionRechargeInDays", _ExceptionRechargeInDays);
            wr.WriteValue("ExceptionPowderFactorMin", _ExceptionPowderFactorMin);
            wr.WriteValue("ExceptionPowderFactorMax", _ExceptionPowderFactorMax);
            wr.WriteValue("ExceptionLoadingTolerance", _ExceptionLoadingTolerance);
            wr.EndWrapper();
        }

        #endregion

    }
}
