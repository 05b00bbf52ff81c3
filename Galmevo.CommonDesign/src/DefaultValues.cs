/*
 * Holds application-wide defaults: the name lists for material types, intercepts, horizons and log
 * data, the tie-connection options, marker IDs, default collar RL, the chosen EBS blaster and
 * logger models, and three nested preference objects. The constructor seeds each value from
 * PreferenceMgr.UserData. ReadXml then overrides the values from a saved file and tops the lists
 * back up, and WriteXml writes the same sections in matching order. Lookup methods derive hardware
 * limits and display labels from the blaster and logger models, and a Unitronic blaster overrides
 * the per-logger answers. Clone and AssignData copy state for cloning and undo, while
 * GetSettingPageNames and CreateSettingsPage tie options pages to shared page-name strings.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Xml;
using System.Xml.Serialization;
using System.Xml.Schema;

using Calnoza;
using Calnoza.Utils.IO;
using Calnoza.WinForms;

using QuateLio;
using static QuateLio.UndoManager;
using static QuateLio.UndoOperation;
using Galmevo.CommonDesign;
using Galmevo.CommonDesign.Properties;
using Galmevo.CommonDesign.Forms;
using Galmevo.CommonDesign.Classes;

namespace Galmevo.CommonDesign
    {
    /// <summary>
    /// This contains various global default values. It should be treated as an object that is like a property manager
    /// However it is only for global properties. The properties are saved to the preference manager and are loaded from
    /// there. They are also saved to the user save file.
    /// </summary>
    [XSerializable]
    public class DefaultValues : IXmlSerializable, ICloneable, IUndoDataObject, IDefaultsContext, IModuleAppSettings
        {
		// Page names in the options popup
		public const string PREF_NODENAME = "DefaultValues";
        /// <summary>
        /// Each PREF_ key is appended to PREF_NODENAME and a slash to form a preference path such
        /// as "DefaultValues/AutoFlipTies". Several of these keys also serve as element names in
        /// ReadXml and WriteXml, so renaming one changes both the preference path and the saved
        /// file layout.
        /// </summary>
        public const string PREF_MATTYPE = "MaterialType";
        public const string PREF_INTERCEPTNAME = "Intercept";
        public const string PREF_HORIZONNAME = "Horizon";
        public const string PREF_AUTOFLIP = "AutoFlipTies";
        public const string PREF_MULTICONNECT = "AllowMultiTieConnect";
        public const string PREF_AUTOCONNECT = "AutoTieConnect";
        public const string PREF_SHOWFULLDECKFIRING = "ShowFullDeckFiring";
        public const string PREF_COLORTIES = "UseColorTies";
        public const string PREF_AUTOCONNECTDIST = "AutoConnectDist";
        public const string PREF_EBSUSENOTIONALCOORDS = "EBSUseNotionalCoords";
        public const string PREF_LEFTMARKERID = "LeftMarkerID";
        public const string PREF_RIGHTMARKERID = "RightMarkerID";
        public const string PREF_USELAYERCOLOR = "UseLayerColor";
        public const string PREF_EBSMODEL = "EBSModel";
        public const string PREF_LOGGERMODEL = "EBSLoggerModel";
        public const string PREF_DEFAULTCOLLARRL = "DefaultCollarRL";
        public const string PREF_DEFAULTHOLEDIAMETER = "DefaultHoleDiameter";
		/// <summary>
		/// The OPTION_PAGE_ names must match between GetSettingPageNames and CreateSettingsPage,
		/// because a page listed by one is built by the other through plain string comparison.
		/// OPTION_PAGE_MATTYPES and OPTION_PAGE_EBS are also used as element and wrapper names in
		/// the XML.
		/// </summary>
		public const string OPTION_PAGE_STRATA = "Strata";
		public const string OPTION_PAGE_MATTYPES = "MaterialTypes";
		public const string OPTION_PAGE_HOLELOGGING = "HoleLogging";
		public const string OPTION_PAGE_EBS = "EBS";
		/// <summary>
		/// These are upper limits returned by the EBS lookup methods below: delay times in the same
		/// units as the other delay values they return, and detonator counts per hole.
		/// </summary>
		public const double MAX_UNITRONIC_TIME = 10000.0;
		public const double MAX_IKON_TIME = 30000.0;
		public const int MAX_UNITRONIC_DETPERHOLE = 100;
		public const int MAX_IKON_DETPERHOLE = 9;
		public const int MAX_IKONII_DETPERHOLE = 19;
		/// <summary>
		/// Integer defaults for the blaster and logger models, used when no preference is stored;
		/// the constructor casts them to the enum types.
		/// </summary>
		public const int DEF_EBS_BLASTER = 0;
		public const int DEF_EBS_LOGGER = 0;
		public const bool DEF_EBS_USENOTIONALCOORDS = false;
		public const double DEF_DEFAULTCOLLAR_RL = 20.0;

		// settings class
        private List<string> _MaterialTypes;
        /// <summary>
        /// Each list is created in the constructor and then only cleared and refilled by ReadXml
        /// and AssignData, unless a property setter swaps in another list.
        /// </summary>
        private List<string> _InterceptNames;
        private List<string> _HorizonNames;
        private List<string> _LogDataNames;
        private CDDefinitions.EBSBlasterType _EBSBlasterModel;
        private CDDefinitions.EBSLoggerType _EBSLoggerModel;
        private bool _AutoFlipTies;
        private bool _AllowMultiTieConnect;
        private bool _AutoTieConnect;
        private bool _UseColorTies;
        private double _AutoConnectDist;
        private bool _EBSUseNotionalCoords;
        private string _LeftMarkerID;
        private string _RightMarkerID;
        private double _DefaultCollarRL;
        /// <summary>
        /// These two fields are not read from preferences. They start as 0 and true in the
        /// constructor and change only through their setters, ReadXml or AssignData.
        /// </summary>
        private int _HoleLogDataSource;
        private bool _UseLayerColor;
		private bool _HolesAreVertical;

        /// <summary>
        /// Gets or sets the material types.
        /// </summary>
        /// <value>The material types.</value>
        public List<string> MaterialTypes 
			{ 
			get 
				{ 
				return _MaterialTypes; 
				} 
			set 
				{ 
				// The setter replaces the list instance itself. ReadXml and AssignData work on
				// whichever list is held at that time, so the value assigned here must be a list
				// and not null.
				_MaterialTypes = value; 
				} 
			}

        /// <summary>
        /// Gets or sets the strata names.
        /// </summary>
        /// <value>The strata names.</value>
        public List<string> InterceptNames 
			{ 
			get
				{ 
				return _InterceptNames; 
				} 
			set 
				{ 
				_InterceptNames = value; 
				} 
			}

        /// <summary>
        /// Gets or sets the horizon names.
        /// </summary>
        /// <value>The horizon names.</value>
        public List<string> HorizonNames 
			{ 
			get 
				{ 
				return _HorizonNames; 
				} 
			set 
				{ 
				_HorizonNames = value; 
				} 
			}

        /// <summary>
        /// Gets or sets the log data names.
        /// </summary>
        /// <value>The log data names.</value>
        public List<string> LogDataNames 
			{ 
			get 
				{ 
				return _LogDataNames; 
				} 
			set 
				{ 
				_LogDataNames = value; 
				} 
			}

        /// <summary>
        /// Gets or sets the EBS blaster model.
        /// </summary>
        /// <value>The EBS blaster model.</value>
        public CDDefinitions.EBSBlasterType EBSBlasterModel 
			{ 
			get 
				{ 
				return _EBSBlasterModel; 
				} 
			set 
				{ 
				_EBSBlasterModel = value; 
				} 
			}

        /// <summary>
        /// Gets or sets the EBS logger model.
        /// </summary>
        /// <value>The EBS logger model.</value>
        public  CDDefinitions.EBSLoggerType EBSLoggerModel 
			{ 
			get 
				{ 
				return _EBSLoggerModel; 
				} 
			set 
				{ 
				_EBSLoggerModel = value; 
				} 
			}

        /// <summary>
        /// Gets or sets a value indicating whether [auto flip ties].
        /// </summary>
        /// <value><c>true</c> if [auto flip ties]; otherwise, <c>false</c>.</value>
        public bool AutoFlipTies 
			{ 
			get 
				{ 
				return _AutoFlipTies; 
				} 
			set 
				{ 
				_AutoFlipTies = value; 
				} 
			}

        /// <summary>
        /// Gets or sets a value indicating whether [allow multi tie connect].
        /// </summary>
        /// <value><c>true</c> if [allow multi tie connect]; otherwise, <c>false</c>.</value>
        public bool AllowMultiTieConnect 
			{ 
			get 
				{ 
				return _AllowMultiTieConnect; 
				} 
			set 
				{ 
				_AllowMultiTieConnect = value; 
				} 
			}

        /// <summary>
        /// Gets or sets a value indicating whether [auto tie connect].
        /// </summary>
        /// <value><c>true</c> if [auto tie connect]; otherwise, <c>false</c>.</value>
        public bool AutoTieConnect 
			{ 
			get 
				{ 
				return _AutoTieConnect; 
				} 
			set 
				{ 
				_AutoTieConnect = value; 
				} 
			}

        /// <summary>
        /// Gets or sets a value indicating whether [use color ties].
        /// </summary>
        /// <value><c>true</c> if [use color ties]; otherwise, <c>false</c>.</value>
        public bool UseColorTies 
			{ 
			get 
				{ 
				return _UseColorTies; 
				} 
			set 
				{ 
				_UseColorTies = value; 
				} 
			}

        /// <summary>
        /// Gets or sets the auto connect dist.
        /// </summary>
        /// <value>The auto connect dist.</value>
        public double AutoConnectDist 
			{ 
			get 
				{ 
				return _AutoConnectDist; 
				} 
			set 
				{ 
				_AutoConnectDist = value; 
				} 
			}

        /// <summary>
        /// Gets or sets a value indicating whether [EBS use notional coords].
        /// </summary>
        /// <value><c>true</c> if [EBS use notional coords]; otherwise, <c>false</c>.</value>
        public bool EBSUseNotionalCoords 
			{ 
			get 
				{ 
				return _EBSUseNotionalCoords; 
				} 
			set 
				{ 
				_EBSUseNotionalCoords = value; 
				} 
			}

        /// <summary>
        /// Gets or sets the left marker I d.
        /// </summary>
        /// <value>The left marker I d.</value>
        public string LeftMarkerID 
			{ 
			get 
				{ 
				return _LeftMarkerID; 
				} 
			set 
				{ 
				_LeftMarkerID = value; 
				} 
			}

        /// <summary>
        /// Gets or sets the right marker I d.
        /// </summary>
        /// <value>The right marker I d.</value>
        public string RightMarkerID 
			{ 
			get 
				{ 
				return _RightMarkerID; 
				} 
			set 
				{ 
				_RightMarkerID = value; 
				} 
			}

        /// <summary>
        /// Gets or sets the default collar RL.
        /// </summary>
        /// <value>The default collar RL.</value>
		public double DefaultCollarRL
			{
			get
				{
				return _DefaultCollarRL;
				}
			set
				{
				_DefaultCollarRL = value;
				}
			}

        /// <summary>
        /// Gets or sets the hole log data source.
        /// </summary>
        /// <value>The hole log data source.</value>
        public int HoleLogDataSource
		{
            get
			{
                return _HoleLogDataSource;
            }
            set
			{
                _HoleLogDataSource = value;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether [use layer color].
        /// </summary>
        /// <value><c>true</c> if [use layer color]; otherwise, <c>false</c>.</value>
        public bool UseLayerColor
		{
            get
			{
                return _UseLayerColor;
            }
            set
			{
                _UseLayerColor = value;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether [holes are vertical].
        /// </summary>
        /// <value><c>true</c> if [holes are vertical]; otherwise, <c>false</c>.</value>
        public bool HolesAreVertical
		{
            get
			{
                return _HolesAreVertical;
            }
            set
			{
                _HolesAreVertical = value;
            }
        }

		/// <summary>
		/// These three properties are read-only, but ReadXml and AssignData replace the underlying
		/// objects rather than changing them in place, so a reference taken earlier can go stale.
		/// </summary>
		public LoadingChartPrefs LoadingChartPrefs
			{
            get
				{
                return _LoadingChartPrefs;
				}
			}

		public VariableDensitySettings VariableDensitySettings
			{
			get
				{
				return _VariableDensitySettings;
				}
			}

        public LoadingVisualisationPrefs LoadingVisualisationPrefs
            {
            get
                {
                return _LoadingVisualisationPrefs;
                }
            }


        /// <summary>
        /// Field initializers run before the constructor body, so all three nested preference
        /// objects are non-null from construction on.
        /// </summary>
        private LoadingChartPrefs _LoadingChartPrefs = new LoadingChartPrefs();
        private LoadingVisualisationPrefs _LoadingVisualisationPrefs = new LoadingVisualisationPrefs();
        private VariableDensitySettings _VariableDensitySettings = new VariableDensitySettings();

		#region Class methods
		/// <summary>
		/// Initializes a new instance of the <see cref="DefaultValues"/> class.
		/// </summary>
		public DefaultValues()
			{
			_MaterialTypes = new List<string>();
			// Each entry is read from the key "DefaultValues/MaterialType" plus its 1-based index.
			// When the key is absent, the default is the resource text followed by a space and the
			// index, so entry 3 becomes that text plus " 3".
			for (int i = 1; i <= CDDefinitions.MAX_MATERIAL_TYPES; i++)
				_MaterialTypes.Add(PreferenceMgr.UserData.asString("DefaultValues/MaterialType" + i, 
																	StrResources.stMaterialType + " " + i));

			_InterceptNames = new List<string>();
			// The default suffix is a letter rather than a number: 65 + i - 1 is the character
			// code of 'A' when i is 1, so intercept 1 becomes the resource text plus " A" and
			// intercept 2 becomes the resource text plus " B".
			for (int i = 1; i <= CDDefinitions.MAX_INTERCEPTS; i++)
				_InterceptNames.Add(PreferenceMgr.UserData.asString("DefaultValues/Intercept" + i, 
																	StrResources.stIntercept + " " + Convert.ToString(Convert.ToChar(65 + i-1))));

			_HorizonNames = new List<string>();
			for (int i = 1; i <= CDDefinitions.MAX_HORIZONS; i++)
				_HorizonNames.Add(PreferenceMgr.UserData.asString("DefaultValues/Horizon" + i, 
																	StrResources.stHorizon + " " + i));

			// Log data names are not read from preferences. They always start as these six
			// resource strings, and ReadXml restores the same six when a file leaves the list
			// empty.
			_LogDataNames = new List<string>() { 
				StrResources.stMWDRockIndex, 
				StrResources.stHoleLogGamma,
				StrResources.stHoleLogDensity1,
				StrResources.stHoleLogDensity2,
				StrResources.stHoleLogMagSus,
				StrResources.stHoleLogResist };

			// Each key is PREF_NODENAME, a slash and the setting key. The second argument is the
			// value used when no preference exists, so all five tie and colour flags start true
			// and the auto-connect distance starts at 1.
			_AutoFlipTies = PreferenceMgr.UserData.asBool(PREF_NODENAME + "/" + PREF_AUTOFLIP, true);
			_AllowMultiTieConnect = PreferenceMgr.UserData.asBool(PREF_NODENAME + "/" + PREF_MULTICONNECT, true);
			_AutoTieConnect = PreferenceMgr.UserData.asBool(PREF_NODENAME + "/" + PREF_AUTOCONNECT, true);
			_UseColorTies = PreferenceMgr.UserData.asBool(PREF_NODENAME + "/" + PREF_COLORTIES, true);
			_UseLayerColor = PreferenceMgr.UserData.asBool(PREF_NODENAME + "/" + PREF_USELAYERCOLOR, true);
			_AutoConnectDist = PreferenceMgr.UserData.asDouble(PREF_NODENAME + "/" + PREF_AUTOCONNECTDIST, 1);
			_EBSUseNotionalCoords = PreferenceMgr.UserData.asBool(PREF_NODENAME + "/" + PREF_EBSUSENOTIONALCOORDS, DEF_EBS_USENOTIONALCOORDS);
			_LeftMarkerID = PreferenceMgr.UserData.asString(PREF_NODENAME + "/" + PREF_LEFTMARKERID, "LM");
			_RightMarkerID = PreferenceMgr.UserData.asString(PREF_NODENAME + "/" + PREF_RIGHTMARKERID, "RM");
			// The stored integer is cast straight to the enum. An integer that matches no member
			// still casts without error, and the lookup methods below then fall through to their
			// default answers.
			_EBSBlasterModel = (CDDefinitions.EBSBlasterType)PreferenceMgr.UserData.asInteger(PREF_NODENAME + "/" + PREF_EBSMODEL, DEF_EBS_BLASTER);
			_EBSLoggerModel = (CDDefinitions.EBSLoggerType)PreferenceMgr.UserData.asInteger(PREF_NODENAME + "/" + PREF_LOGGERMODEL, DEF_EBS_LOGGER);
			_DefaultCollarRL = PreferenceMgr.UserData.asDouble(PREF_NODENAME + "/" + PREF_DEFAULTCOLLARRL, DEF_DEFAULTCOLLAR_RL);
			// These two values do not come from preferences, so every new instance, including one
			// made by Clone, starts with them before any copy or file read.
			_HoleLogDataSource = 0;
			_HolesAreVertical = true;
			}
		#endregion

		#region Methods
		/// <summary>
		/// Is a unitronic EBS.
		/// </summary>
		/// <returns></returns>
        public bool IsUnitronic()
            {
            // Both Unitronic models count; the limit methods below use the same test to override
            // their per-logger values.
            return (_EBSBlasterModel == CDDefinitions.EBSBlasterType.BLASTER_UNITRONIC || _EBSBlasterModel == CDDefinitions.EBSBlasterType.BLASTER_UNITRONIC2);
            }

        /// <summary>
        /// True only for the two WebGen blaster models. EBSLoggerAbbrev and EBSLoggerName repeat
        /// this test to switch to BID and encoder labels.
        /// </summary>
        public bool IsWireless()
            {
            return (_EBSBlasterModel == CDDefinitions.EBSBlasterType.WEBGEN_100 || _EBSBlasterModel == CDDefinitions.EBSBlasterType.WEBGEN_200);
            }

        /// <summary>
        /// Gets the EBS max delay time.
        /// </summary>
        /// <param name="logger">The logger.</param>
        /// <returns></returns>
		public double EBSMaxDelayTime(CDDefinitions.EBSLoggerType logger)
			{
            // With a Unitronic blaster the logger argument is ignored and the result is always
            // 10000. For example, IKON_LOGGER_II_NS gives 6000 with any other blaster but 10000
            // with BLASTER_UNITRONIC2.
            if (_EBSBlasterModel == CDDefinitions.EBSBlasterType.BLASTER_UNITRONIC || _EBSBlasterModel == CDDefinitions.EBSBlasterType.BLASTER_UNITRONIC2)
                {
                return MAX_UNITRONIC_TIME;
                }

            // Only the logger type decides from here on. NEWGEN, II and 522D loggers and both
            // WebGen encoders get the 30000 limit, and UNI_SCANNER gets 10000.
            switch (logger)
                {
                case CDDefinitions.EBSLoggerType.IKON_LOGGER_NS:
                    return 15000;

                case CDDefinitions.EBSLoggerType.UNI_SCANNER:
                    return MAX_UNITRONIC_TIME;

                case CDDefinitions.EBSLoggerType.IKON_LOGGER_II_NS:
                    return 6000;

                case CDDefinitions.EBSLoggerType.IKON_LOGGER_NEWGEN:
                case CDDefinitions.EBSLoggerType.IKON_LOGGER_II:
                case CDDefinitions.EBSLoggerType.IKON_LOGGER_522D:
                    return MAX_IKON_TIME;

                case CDDefinitions.EBSLoggerType.WEBGEN_100_ENCODER:
                case CDDefinitions.EBSLoggerType.WEBGEN_200_ENCODER:
                    return MAX_IKON_TIME;
                }

			// This covers every logger without a case above, for example IKON_LOGGER_NS's sibling
			// values not listed; the answer equals the IKON_LOGGER_NS case.
			return 15000.0;
			}

        /// <summary>
        /// Gets the EBS max dets in hole.
        /// </summary>
        /// <param name="logger">The logger.</param>
        /// <returns></returns>
		public int EBSMaxDetsInHole(CDDefinitions.EBSLoggerType logger)
			{
            // Unitronic blasters allow 100 detonators per hole whatever logger is passed.
            if (_EBSBlasterModel == CDDefinitions.EBSBlasterType.BLASTER_UNITRONIC || _EBSBlasterModel == CDDefinitions.EBSBlasterType.BLASTER_UNITRONIC2)
			    {
                return MAX_UNITRONIC_DETPERHOLE;
			    }

		    // IKON_LOGGER_II and IKON_LOGGER_522D allow 19 and UNI_SCANNER allows 100. Every other
		    // logger, including the WebGen encoders, falls through to 9.
		    switch (logger)
		        {
                case CDDefinitions.EBSLoggerType.IKON_LOGGER_II:
                case CDDefinitions.EBSLoggerType.IKON_LOGGER_522D:
                    return MAX_IKONII_DETPERHOLE;

                case CDDefinitions.EBSLoggerType.UNI_SCANNER:
                    return MAX_UNITRONIC_DETPERHOLE;
		        }

			return MAX_IKON_DETPERHOLE;
			}

        /// <summary>
        /// Gets the EBS max dets per logger.
        /// </summary>
        /// <param name="logger">The logger.</param>
        /// <returns></returns>
		public int EBSMaxDetsPerLogger(CDDefinitions.EBSLoggerType logger)
			{
            // A Unitronic blaster fixes the per-logger count at 800. The switch below is consulted
            // only for other blasters.
            if (_EBSBlasterModel == CDDefinitions.EBSBlasterType.BLASTER_UNITRONIC || _EBSBlasterModel == CDDefinitions.EBSBlasterType.BLASTER_UNITRONIC2)
                {
                return 800;
                }

            switch (logger)
                {
                case CDDefinitions.EBSLoggerType.IKON_LOGGER_II:
                case CDDefinitions.EBSLoggerType.IKON_LOGGER_II_NS:
                    return 500;

                case CDDefinitions.EBSLoggerType.IKON_LOGGER_522D:
                    return 200;          // a little less than max

                case CDDefinitions.EBSLoggerType.IKON_LOGGER_NEWGEN:
                    return 200;

                case CDDefinitions.EBSLoggerType.UNI_SCANNER:
                    return 800;

                case CDDefinitions.EBSLoggerType.WEBGEN_100_ENCODER:
                case CDDefinitions.EBSLoggerType.WEBGEN_200_ENCODER:
                    // The WebGen encoders get -1 instead of a positive count, so a caller must
                    // treat a negative result differently from a real limit.
                    return -1;
                }

			return 200;
			}

        /// <summary>
        /// Gets the EBS max dets per logger with missing.
        /// </summary>
        /// <param name="logger">The logger.</param>
        /// <returns></returns>
		public int EBSMaxDetsPerLoggerWithMissing(CDDefinitions.EBSLoggerType logger)
			{
            // This mirrors EBSMaxDetsPerLogger case by case, with higher counts for the II loggers
            // (700 against 500) and the NEWGEN and 522D loggers (210 against 200). The Unitronic,
            // UNI_SCANNER and WebGen answers are the same in both methods.
            if (_EBSBlasterModel == CDDefinitions.EBSBlasterType.BLASTER_UNITRONIC || _EBSBlasterModel == CDDefinitions.EBSBlasterType.BLASTER_UNITRONIC2)
                {
                return 800;
                }

            switch (logger)
                {
                case CDDefinitions.EBSLoggerType.IKON_LOGGER_II:
                case CDDefinitions.EBSLoggerType.IKON_LOGGER_II_NS:
                    return 700;

                case CDDefinitions.EBSLoggerType.IKON_LOGGER_522D:
                    return 210;          // a little less than max - no way to get the values from sensor

                case CDDefinitions.EBSLoggerType.IKON_LOGGER_NEWGEN:
                    return 210;

                case CDDefinitions.EBSLoggerType.UNI_SCANNER:
                    return 800;

                case CDDefinitions.EBSLoggerType.WEBGEN_100_ENCODER:
                case CDDefinitions.EBSLoggerType.WEBGEN_200_ENCODER:
                    return -1;
                }

			return 210;
			}

        /// <summary>
        /// Returns 30000 (MAX_IKON_TIME) for every blaster model; the argument does not change the
        /// result.
        /// </summary>
        public static double MaxEBSHardwareTime(CDDefinitions.EBSBlasterType ebsBlasterModel)
            {
		    return MAX_IKON_TIME;
            }

        /// <summary>
        /// Gets the maximum EBS hardware loggers.
        /// </summary>
        /// <param name="ebsBlasterModel">The EBS blaster model.</param>
        /// <param name="loggerType">Type of the logger.</param>
        /// <returns></returns>
		public static int MaxEBSHardwareLoggers(CDDefinitions.EBSBlasterType ebsBlasterModel, CDDefinitions.EBSLoggerType loggerType)
			{
			// The logger count depends on the blaster alone except for BLASTER_3000. For example,
			// BLASTER_1600MS gives 16, WEBGEN_200 gives 20, and any model without a case gives 8.
			switch (ebsBlasterModel)
				{
                case CDDefinitions.EBSBlasterType.BLASTER_1600:
                    return 8;

                case CDDefinitions.EBSBlasterType.BLASTER_1600MS:
                    return 16;

                case CDDefinitions.EBSBlasterType.BLASTER_2400MS:
                    return 24;

                case CDDefinitions.EBSBlasterType.BLASTER_400:
                    return 2;

                case CDDefinitions.EBSBlasterType.BLASTER_3000:
				    // Only here does the logger type matter: BLASTER_3000 with IKON_LOGGER_II
				    // allows 6 loggers, and with any other logger it allows 12.
				    if (loggerType == CDDefinitions.EBSLoggerType.IKON_LOGGER_II)
                        return 6;
				    return 12;

				case CDDefinitions.EBSBlasterType.BLASTER_SURBS:
					return 12;

				case CDDefinitions.EBSBlasterType.BLASTER_CEBS:
					return 12;

				case CDDefinitions.EBSBlasterType.BLASTER_UNITRONIC:
					return 12;

                case CDDefinitions.EBSBlasterType.BLASTER_UNITRONIC2:
                    return 12;

                case CDDefinitions.EBSBlasterType.WEBGEN_100:
                    return 10;

                case CDDefinitions.EBSBlasterType.WEBGEN_200:
                    return 20;
				}

            return 8;
			}

        /// <summary>
        /// Gets the maximum EBS dets.
        /// </summary>
        /// <param name="ebsBlasterModel">The EBS blaster model.</param>
        /// <returns></returns>
		public static int MaxEBSDets(CDDefinitions.EBSBlasterType ebsBlasterModel)
			{
			// Total detonator capacity per blaster model. The MS models give double and
			// double-plus figures relative to their names, for example BLASTER_1600MS gives 3200.
			switch (ebsBlasterModel)
				{
                case CDDefinitions.EBSBlasterType.BLASTER_1600:
                    return 1600;

                case CDDefinitions.EBSBlasterType.BLASTER_1600MS:
                    return 3200;

                case CDDefinitions.EBSBlasterType.BLASTER_2400MS:
                    return 4800;

                case CDDefinitions.EBSBlasterType.BLASTER_400:
                    return 400;

                case CDDefinitions.EBSBlasterType.BLASTER_3000:
					return 3000;

				case CDDefinitions.EBSBlasterType.BLASTER_SURBS:
					return 2400;

				case CDDefinitions.EBSBlasterType.BLASTER_UNITRONIC:
					return 8000;

                case CDDefinitions.EBSBlasterType.BLASTER_UNITRONIC2:
                    return 8000;

                case CDDefinitions.EBSBlasterType.WEBGEN_100:
				case CDDefinitions.EBSBlasterType.WEBGEN_200:
					// Both WebGen models return int.MaxValue, so a count check against this result
					// never trips for them.
					return int.MaxValue;
				}

			// Models without a case, including BLASTER_CEBS, fall through to 400.
			return 400;
			}

        /// <summary>
        /// Maximums the EBS supported loggers.
        /// </summary>
        /// <returns></returns>
        public int MaxEBSSupportedLoggers()
            {
		    // The instance wrappers feed the currently selected blaster and logger models into the
		    // static lookups. Changing EBSBlasterModel or EBSLoggerModel therefore changes every
		    // answer these wrappers give.
		    return MaxEBSHardwareLoggers(_EBSBlasterModel, _EBSLoggerModel);
            }

        /// <summary>
        /// Maximums the EBS dets.
        /// </summary>
        /// <returns></returns>
		public int MaxEBSDets()
			{
		    return MaxEBSDets(_EBSBlasterModel);
			}

        /// <summary>
        /// Gets the name of the EBS blaster model.
        /// </summary>
        /// <returns></returns>
		public string EBSBlasterModelName()
			{
			return EBSBlasterModelNames(_EBSBlasterModel);
			}

        /// <summary>
        /// Gets the name of the EBS blaster model.
        /// </summary>
        /// <param name="model">The model.</param>
        /// <returns></returns>
		public static string EBSBlasterModelNames(CDDefinitions.EBSBlasterType model)
			{
			// Maps each blaster model to its localized display name from StrResources.
			string ret;

			switch (model)
				{
                case CDDefinitions.EBSBlasterType.BLASTER_1600:
                    ret = StrResources.stBlaster1600;
                    break;

                case CDDefinitions.EBSBlasterType.BLASTER_1600MS:
                    ret = StrResources.stBlaster1600MS;
                    break;

                case CDDefinitions.EBSBlasterType.BLASTER_2400MS:
                    ret = StrResources.stBlaster2400;
                    break;

                case CDDefinitions.EBSBlasterType.BLASTER_400:
					ret = StrResources.stBlaster400;
					break;

                case CDDefinitions.EBSBlasterType.BLASTER_3000:
					ret = StrResources.stBlaster3000;
					break;

				case CDDefinitions.EBSBlasterType.BLASTER_SURBS:
					ret = StrResources.stBlasterSURBS;
					break;

				case CDDefinitions.EBSBlasterType.BLASTER_CEBS:
					ret = StrResources.stBlasterCEBS;
					break;

				case CDDefinitions.EBSBlasterType.BLASTER_UNITRONIC:
					ret = StrResources.stBlasterUni1;
					break;

                case CDDefinitions.EBSBlasterType.BLASTER_UNITRONIC2:
                    ret = StrResources.stBlasterUni2;
                    break;

                case CDDefinitions.EBSBlasterType.WEBGEN_100:
                    ret = StrResources.stWebGen100;
                    break;

                case CDDefinitions.EBSBlasterType.WEBGEN_200:
                    ret = StrResources.stWebGen200;
                    break;

                // Any value outside the listed models, such as an unknown integer cast from
                // preferences, is shown with the 1600 blaster's name.
                default:
					ret = StrResources.stBlaster1600;
					break;
				}

			return ret;
			}

        /// <summary>
        /// Gets the name of the EBS logger model.
        /// </summary>
        /// <param name="model">The logger type.</param>
        /// <returns></returns>
		public static string EBSLoggerModelNames(CDDefinitions.EBSLoggerType model)
			{
			string ret;

			switch (model)
				{
                case CDDefinitions.EBSLoggerType.IKON_LOGGER_II_NS:
                    ret = StrResources.stIkonLoggerIIns;
                    break;

                case CDDefinitions.EBSLoggerType.IKON_LOGGER_II:
                    ret = StrResources.stIkonLoggerII;
                    break;

                case CDDefinitions.EBSLoggerType.IKON_LOGGER_NEWGEN:
                    ret = StrResources.stIkonLoggerNew;
                    break;

                case CDDefinitions.EBSLoggerType.IKON_LOGGER_522D:
                    ret = StrResources.stIkonLogger;
                    break;

                case CDDefinitions.EBSLoggerType.UNI_SCANNER:
                    ret = StrResources.stUniScanner;
                    break;

                // Loggers with no case here, such as IKON_LOGGER_NS and the two WebGen encoders,
                // all get the stIkonLoggerOld name.
                default:
					ret = StrResources.stIkonLoggerOld;
					break;
				}

			return ret;
			}

        /// <summary>
        /// Returns the name of an EBS logger, as an abbreviation.
        /// </summary>
        /// <param name="logger">The logger.</param>
        /// <returns></returns>
        public string EBSLoggerAbbrev(int logger)
			{
            // For WebGen blasters the label is "BID" followed by the number, so logger 3 becomes
            // "BID3", and none of the rules below apply.
            if (EBSBlasterModel == CDDefinitions.EBSBlasterType.WEBGEN_100 || EBSBlasterModel == CDDefinitions.EBSBlasterType.WEBGEN_200)
                {
                return string.Format("BID{0}", logger);
                }

            // The letter prefix is "S" for Unitronic blasters and "L" for all others, and it is
            // joined directly to the number.
            string mod = "L";
            if (IsUnitronic())
				mod = "S";
            // The two MS models split their loggers into two groups of equal size, matching
            // MaxEBSHardwareLoggers (16 for 1600MS, 24 for 2400MS). For 1600MS, logger 5 becomes
            // "L5M" and logger 10 becomes "L2S", because 10 - 8 = 2.
            if (EBSBlasterModel == CDDefinitions.EBSBlasterType.BLASTER_1600MS)
                {
                if (logger > 8)
                    return mod + (logger - 8).ToString() + "S";

                return mod + logger + "M";
                }
            // For 2400MS the split is at 12, so logger 12 becomes "L12M" and logger 13 becomes
            // "L1S".
            if (EBSBlasterModel == CDDefinitions.EBSBlasterType.BLASTER_2400MS)
                {
                if (logger > 12)
                    return mod + (logger - 12).ToString() + "S";

                return mod + logger + "M";
                }
            // Every other blaster joins the prefix and number with no suffix, for example "L7".
            return mod + logger;
			}

        /// <summary>
        /// Returns the name of an EBS logger, as a logger number.
        /// </summary>
        /// <param name="logger">The logger.</param>
        /// <returns></returns>
        public string EBSLoggerName(int logger)
            {
            // This follows the same WebGen, Unitronic and MS rules as EBSLoggerAbbrev, but uses a
            // full localized word and a space as the prefix instead of a single letter.
            if (EBSBlasterModel == CDDefinitions.EBSBlasterType.WEBGEN_100 || EBSBlasterModel == CDDefinitions.EBSBlasterType.WEBGEN_200)
                {
                return string.Format("{0} {1}", StrResources.stEncoder, logger);
                }

            string prefix = StrResources.stLogger + " ";

            if (IsUnitronic())
                prefix = StrResources.stScanner + " ";

            if (EBSBlasterModel == CDDefinitions.EBSBlasterType.BLASTER_3000)
                {
                // BLASTER_3000 numbers its loggers in groups of 12. The in-group position is
                // padded to two digits and followed by "B" and the group number. For example,
                // logger 14 gives (13 % 12) + 1 = 2, which becomes "02", and group (13 / 12) + 1 =
                // 2, so the name is the prefix plus "02B2". Logger 12 gives "12B1".
                return prefix + (((logger - 1) % 12) + 1).ToString("D2") + "B" + (((logger - 1) / 12) + 1);
                }
            // The MS blasters get the same M/S split as in EBSLoggerAbbrev: for 1600MS, logger 9
            // becomes the prefix plus "1S", and logger 8 becomes the prefix plus "8M".
            if (EBSBlasterModel == CDDefinitions.EBSBlasterType.BLASTER_1600MS)
                {
                if (logger > 8)
                    return prefix + (logger - 8).ToString() + "S";

                return prefix + logger + "M";
                }
            if (EBSBlasterModel == CDDefinitions.EBSBlasterType.BLASTER_2400MS)
                {
                if (logger > 12)
                    return prefix + (logger - 12).ToString() + "S";

                return prefix + logger + "M";
                }

            return prefix + logger;
            }
		#endregion

        #region IXmlSerializable Members
        public XmlSchema GetSchema()
			{
			return null;
			}

        public void ReadXml(XmlReader reader)
		{
            // The reader is expected to be an XmlExtendedReader, whose wrapper, list and
            // typed-value helpers are used throughout.
            XmlExtendedReader xer = reader as XmlExtendedReader;

            // The five wrapped groups are read in the same order WriteXml writes them (General,
            // Holes, EBS, Initiation, Layout), followed by the unwrapped values. Changing the
            // order or contents on one side needs the same change on the other.
            xer.ReadWrapper();

            xer.ReadList("InterceptNames", _InterceptNames);
            xer.ReadList("HorizonNames", _HorizonNames);
            // Most reads pass the field's current value, loaded from preferences in the
            // constructor, as the second argument. This read passes a literal true instead.
            _UseLayerColor = xer.ReadBool(PREF_USELAYERCOLOR, true);
            xer.EndWrapper();

            xer.ReadWrapper();
            xer.ReadList(OPTION_PAGE_MATTYPES, _MaterialTypes);
            xer.ReadList("LogDataNames", _LogDataNames);
            // HoleLogDataSource is stored only in the file, so this read, AssignData or the setter
            // are the only ways it leaves 0.
            _HoleLogDataSource = xer.ReadInt("HoleLogDataSource", _HoleLogDataSource);
            xer.EndWrapper();

            xer.ReadWrapper();
            // The enum reads take no fallback argument, unlike the other typed reads in this
            // method.
            _EBSBlasterModel = (CDDefinitions.EBSBlasterType)xer.ReadEnum("EBSBlaster", typeof(CDDefinitions.EBSBlasterType));
            _EBSUseNotionalCoords = xer.ReadBool(PREF_EBSUSENOTIONALCOORDS, _EBSUseNotionalCoords);
            _EBSLoggerModel = (CDDefinitions.EBSLoggerType)xer.ReadEnum("EBSLogger", typeof(CDDefinitions.EBSLoggerType));
            xer.EndWrapper();

            xer.ReadWrapper();
            _AutoFlipTies = xer.ReadBool("AutoFlip", _AutoFlipTies);
            _AllowMultiTieConnect = xer.ReadBool("MultiConnect", _AllowMultiTieConnect);
            _UseColorTies = xer.ReadBool("ColorTies", _UseColorTies);
            // This reads the HoleTargetRadius entry that WriteXml writes with a fixed 1.0 in the
            // Initiation wrapper; no field takes the value.
            double holeTarget = xer.ReadDouble("HoleTargetRadius", 1);
            _AutoConnectDist = xer.ReadDouble(PREF_AUTOCONNECTDIST, _AutoConnectDist);
            _AutoTieConnect = xer.ReadBool("AutoConnect", _AutoTieConnect);
            xer.EndWrapper();

            xer.ReadWrapper();
            _LeftMarkerID = xer.ReadString(PREF_LEFTMARKERID, _LeftMarkerID);
            _RightMarkerID = xer.ReadString(PREF_RIGHTMARKERID, _RightMarkerID);
            _DefaultCollarRL = xer.ReadDouble(PREF_DEFAULTCOLLARRL, _DefaultCollarRL);
            xer.EndWrapper();

            // make sure we have enough MaterialTypes, Intercepts, etc
            for (int i = _MaterialTypes.Count + 1; i <= CDDefinitions.MAX_MATERIAL_TYPES; i++)
                _MaterialTypes.Add(PreferenceMgr.UserData.asString("DefaultValues/MaterialType" + i,
                                                                    StrResources.stMaterialType + " " + i));
            // Each top-up loop starts one past the current count and runs to the maximum, so
            // nothing is added once a list is full. For example, if 3 intercepts were read,
            // entries 4 up to MAX_INTERCEPTS are added from preferences or the lettered defaults.
            for (int i = _InterceptNames.Count + 1; i <= CDDefinitions.MAX_INTERCEPTS; i++)
                _InterceptNames.Add(PreferenceMgr.UserData.asString("DefaultValues/Intercept" + i,
                                                                    StrResources.stIntercept + " " + Convert.ToString(Convert.ToChar(65 + i - 1))));

            for (int i = _HorizonNames.Count + 1; i <= CDDefinitions.MAX_HORIZONS; i++)
                _HorizonNames.Add(PreferenceMgr.UserData.asString("DefaultValues/Horizon" + i,
                                                                    StrResources.stHorizon + " " + i));

            // The log data names are restored only when the list is completely empty. A partial
            // list read from a file is kept as it is.
            if (_LogDataNames.Count == 0)
                {
                _LogDataNames.Add(StrResources.stMWDRockIndex);
                _LogDataNames.Add(StrResources.stHoleLogGamma);
                _LogDataNames.Add(StrResources.stHoleLogDensity1);
                _LogDataNames.Add(StrResources.stHoleLogDensity2);
                _LogDataNames.Add(StrResources.stHoleLogMagSus);
                _LogDataNames.Add(StrResources.stHoleLogResist);
                }

            // HolesAreVertical sits outside every wrapper, after the last EndWrapper, matching
            // where WriteXml writes it.
            _HolesAreVertical = xer.ReadBool("HolesAreVertical", _HolesAreVertical);

            // Loading Chart Preferences
            _LoadingChartPrefs = (LoadingChartPrefs)xer.ReadObjectValue("LoadingChartPrefs");
            // A missing or null nested object is replaced with a fresh default, so the three
            // nested preference properties are never null after ReadXml.
            if(_LoadingChartPrefs == null)
                {
                _LoadingChartPrefs = new LoadingChartPrefs();
                }

            // Variable Density Settings
            _VariableDensitySettings = (VariableDensitySettings)xer.ReadObjectValue("VariableDensitySettings") 
                                         ?? new VariableDensitySettings();
            if (_VariableDensitySettings == null)
                {
                _VariableDensitySettings = new VariableDensitySettings();
                }

            // The same null fallback applies to the visualisation preferences, which are read
            // last, matching the write order.
            _LoadingVisualisationPrefs = (LoadingVisualisationPrefs)xer.ReadObjectValue("LoadingVisualisationPrefs");
            if (_LoadingVisualisationPrefs == null)
                {
                _LoadingVisualisationPrefs = new LoadingVisualisationPrefs();
                }
            }

        public void WriteXml(XmlWriter writer)
            {
            // The writer is expected to be an XmlExtendedWriter. The group names written here are
            // wrapper labels only, because ReadXml opens the wrappers by position without naming
            // them.
            XmlExtendedWriter xew = writer as XmlExtendedWriter;

            //---------------------------------------------------------------
            // General preferences
            xew.WriteWrapper("General");

            // The General group stores the intercept and horizon lists and the layer-colour flag,
            // in the order ReadXml reads them back.
            xew.WriteList("InterceptNames", _InterceptNames);
            xew.WriteList("HorizonNames", _HorizonNames);
            xew.WriteValue(PREF_USELAYERCOLOR, _UseLayerColor);
            xew.EndWrapper();

            //---------------------------------------------------------------
            // Holes preferences
            xew.WriteWrapper("Holes");

            xew.WriteList(OPTION_PAGE_MATTYPES, _MaterialTypes);
            xew.WriteList("LogDataNames", _LogDataNames);
            xew.WriteValue("HoleLogDataSource", _HoleLogDataSource);
            xew.EndWrapper();

            //---------------------------------------------------------------
            // EBS preferences
            xew.WriteWrapper(OPTION_PAGE_EBS);

            xew.WriteValue("EBSBlaster", _EBSBlasterModel);
            xew.WriteValue(PREF_EBSUSENOTIONALCOORDS, _EBSUseNotionalCoords);
            xew.WriteValue("EBSLogger", _EBSLoggerModel);
            xew.EndWrapper();

            //---------------------------------------------------------------
            // Initiation preferences
            xew.WriteWrapper("Initiation");

            xew.WriteValue("AutoFlip", _AutoFlipTies);
            xew.WriteValue("MultiConnect", _AllowMultiTieConnect);
            xew.WriteValue("ColorTies", _UseColorTies);
            xew.WriteValue("HoleTargetRadius", 1.0);     // saved for backwards compatibility only
            xew.WriteValue(PREF_AUTOCONNECTDIST, _AutoConnectDist);
            xew.WriteValue("AutoConnect", _AutoTieConnect);
            xew.EndWrapper();

            //---------------------------------------------------------------
            // Layout preferences
            xew.WriteWrapper("Layout");

            xew.WriteValue(PREF_LEFTMARKERID, _LeftMarkerID);
            xew.WriteValue(PREF_RIGHTMARKERID, _RightMarkerID);
            xew.WriteValue(PREF_DEFAULTCOLLARRL, _DefaultCollarRL);
            xew.EndWrapper();

            //---------------------------------------------------------------
            // Add a place to store the current toggle option
            xew.WriteValue("HolesAreVertical", _HolesAreVertical);

            // Save the loading cal prefs
            xew.WriteValue("LoadingChartPrefs", _LoadingChartPrefs);

            // Write Variable Density Settings
            xew.WriteValue("VariableDensitySettings", _VariableDensitySettings);

            // Write Loading Visualise Prefs
            xew.WriteValue("LoadingVisualisationPrefs", _LoadingVisualisationPrefs);
            }
        #endregion

        #region ICloneable Members

        public object Clone()
            {
            // The new instance first runs the constructor, which reads preferences, and AssignData
            // then overwrites every field. The clone ends up with its own list instances holding
            // the source's entries.
            DefaultValues dv = new DefaultValues();
            dv.AssignData(this, AssignDataType.FULL_ASSIGNMENT);
            return dv;
            }

        #endregion

        #region IUndoDataObject Members
        public IList Collection
	        {
	        get
		        {
		        return null;
		        }
	        }

        public void AssignData(object anObj, AssignDataType assignType)
        {
            // Any argument that is null or not a DefaultValues is rejected with an
            // ArgumentException before any field changes.
            DefaultValues dv = anObj as DefaultValues;

            if (dv == null)
            {
                throw new ArgumentException("DefaultValues.AssignData() argument is not a DefaultValues object");
            }
            else
            {
                // The lists are cleared and refilled in place rather than replaced, so anyone
                // holding this object's MaterialTypes, InterceptNames, HorizonNames or
                // LogDataNames list sees the new contents.
                this._MaterialTypes.Clear();
                this._MaterialTypes.AddRange(dv._MaterialTypes);

                this._InterceptNames.Clear();
                this._InterceptNames.AddRange(dv._InterceptNames);

                this._HorizonNames.Clear();
                this._HorizonNames.AddRange(dv._HorizonNames);

                this._LogDataNames.Clear();
                this._LogDataNames.AddRange(dv._LogDataNames);

                // Value fields and strings are copied directly; the strings are immutable, so
                // sharing them with the source is harmless.
                this._EBSBlasterModel = dv._EBSBlasterModel;
                this._EBSLoggerModel = dv._EBSLoggerModel;
                this._AutoFlipTies =dv._AutoFlipTies;
                this._AllowMultiTieConnect = dv._AllowMultiTieConnect;
                this._AutoTieConnect = dv._AutoTieConnect;
                this._UseColorTies = dv._UseColorTies;
                this._AutoConnectDist = dv._AutoConnectDist;
                this._EBSUseNotionalCoords = dv._EBSUseNotionalCoords;
                // Marker IDs and HoleLogDataSource are copied as well, so a clone or undo restore
                // takes the source's values for them.
                this._LeftMarkerID = dv._LeftMarkerID;
                this._RightMarkerID = dv._RightMarkerID;
                this._HoleLogDataSource = dv._HoleLogDataSource;
                this._DefaultCollarRL = dv._DefaultCollarRL;
                this._UseLayerColor = dv.UseLayerColor;
                this._HolesAreVertical = dv.HolesAreVertical;

                // Assign data for loading chart.
                this._LoadingChartPrefs = (LoadingChartPrefs) dv._LoadingChartPrefs.Clone();
                // Unlike the lists, the nested preference objects are replaced by clones of the
                // source's objects. A reference taken earlier from LoadingChartPrefs,
                // VariableDensitySettings or LoadingVisualisationPrefs keeps pointing at the old
                // object.
                this._VariableDensitySettings = (VariableDensitySettings) dv._VariableDensitySettings.Clone();

                this._LoadingChartPrefs = (LoadingChartPrefs)dv._LoadingChartPrefs.Clone();
                this._LoadingVisualisationPrefs = (LoadingVisualisationPrefs)dv._LoadingVisualisationPrefs.Clone();
            }
        }

        /// <summary>
        /// Link, Unlink, MarkEdit and Invalidate have empty bodies here; all state copying for this
        /// object is done in AssignData.
        /// </summary>
        public void Link()
			{
			}

        public void Unlink()
            {
            }

        public void MarkEdit()
            {
            }

        public void Invalidate(UndoOperationType utype)
            {
            }

        /// <summary>
        /// The whole object counts as one unit of undo size, whatever the lengths of its lists.
        /// </summary>
        public int UndoSize()
			{
			return 1;
			}
	    #endregion

        #region IModuleAppSettings Members

        public IModuleAppSettingsPage CreateSettingsPage(string name)
            {
            // Each recognised page name creates a new options control. The names must be the same
            // strings that GetSettingPageNames hands out.
            if (name == OPTION_PAGE_EBS)
                return new ucEBSPrefs();

            if (name == OPTION_PAGE_STRATA)
                return new ucStrataPrefs();

            if (name == OPTION_PAGE_MATTYPES)
                return new ucMaterialTypesPrefs();

			if (name == OPTION_PAGE_HOLELOGGING)
				return new ucHoleLoggingPrefs();

            if (name == LoadingChartPrefs.OPTION_PAGE_SETTINGS)
                return new ucLoadingChartPrefs();

            // "VariableDensity" is written out as a literal here and in GetSettingPageNames, so
            // the two must be kept identical.
            if (name == "VariableDensity")
                {
                return new ucVariableDensityPrefs();
                }

            if (name == LoadingVisualisationPrefs.OPTION_PAGE_SETTINGS)
                {
                return new ucLoadingVisualisationPrefs();
                }

            // Any page name not matched above gives null.
            return null;
            }

        public ModuleAppSettingsItem[] GetSettingPageNames()
            {
            // Each item carries this instance as its DataContainer, so every listed page is paired
            // with this object.
            List<ModuleAppSettingsItem> results = new List<ModuleAppSettingsItem>();

            // The EBS, strata, material-type and hole-logging pages appear only when their
            // SPFeatures flags allow it. Hiding a page here does not stop CreateSettingsPage from
            // building it when asked by name.
            if (!SPFeatures.PyrotechnicsOnly)
                {
                results.Add(new ModuleAppSettingsItem {PageName = OPTION_PAGE_EBS, DataContainer = this});
                }

            if (SPFeatures.UseHorizons)
                {
                results.Add(new ModuleAppSettingsItem {PageName = OPTION_PAGE_STRATA, DataContainer = this});
                }

            if (SPFeatures.UseMaterialType)
                {
                results.Add(new ModuleAppSettingsItem {PageName = OPTION_PAGE_MATTYPES, DataContainer = this});
                }

            if (SPFeatures.UseMWD)
                {
                results.Add(new ModuleAppSettingsItem { PageName = OPTION_PAGE_HOLELOGGING, DataContainer = this });
                }

            // The loading chart, variable density and loading visualisation pages are listed
            // whatever the feature flags are set to.
            results.Add(new ModuleAppSettingsItem { PageName = LoadingChartPrefs.OPTION_PAGE_SETTINGS, DataContainer = this });
            results.Add(new ModuleAppSettingsItem { PageName = "VariableDensity", DataContainer = this });
            results.Add(new ModuleAppSettingsItem { PageName = LoadingVisualisationPrefs.OPTION_PAGE_SETTINGS, DataContainer = this });
            return results.ToArray();
            }
        #endregion
        }
    }
