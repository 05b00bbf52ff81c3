/*
 * Gives fixed integer values to a set of named topic entries, from 1001 up to 1128. Every member
 * sets its value explicitly, so moving, reordering or adding members never changes an existing
 * number. The underlying type is the default int. Zero is the default value of this enum, and no
 * member has that value.
 */
namespace QuateLio
{
    public enum SPT2HelpIdDefines
    {
        /// <summary>
        /// These six members come first but have the highest values, 1123 to 1128. Enum.GetValues
        /// lists members by value, not by where they are declared, so this group comes last there.
        /// </summary>
        HID_UpdatesIn27 = 1123,
        HID_UpdatesIn272 = 1124,
        HID_UpdatesIn273 = 1125,
        HID_UpdatesIn274 = 1126,
        HID_UpdatesIn275 = 1127,
        HID_UpdatesIn276 = 1128,

        /// <summary>
        /// From here the values count up by one in declaration order, from 1001 to 1116, with one
        /// gap.
        /// </summary>
        HID_Introduction = 1001,
        HID_HandHintAndTipsForUsinSHOTT = 1002,
        HID_MouseTips = 1003,
        HID_KeyboardTips = 1004,
        HID_SummaryOfKeyboardShortcuts = 1005,
        HID_QuickStartDesigningATunnelBlast = 1006,

        HID_ProjectsAndBlasts = 1007,
        HID_UserInterfaceAndMainWindowLayout = 1008,
        HID_MainEditWindow = 1009,
        HID_StartupAssistant = 1010,

        HID_MainMenuBar = 1011,
        HID_FileMenu = 1012,
        HID_NewProject = 1013,
        HID_NewBlast = 1014,
        HID_Import = 1015,
        HID_Export = 1016,

        HID_EditMenu = 1017,
        HID_SelectOptions = 1018,
        HID_EditVisualStyles = 1019,
        HID_EditAvailableResources = 1020,
        HID_SummaryBlock = 1021,
        HID_GradeCentreLine = 1022,
        HID_ResourceCostSchema = 1023,
        HID_BlastCoordinates = 1024,
        HID_ProgSettProjAndBlasProp = 1025,
        HID_ProjectHeader = 1026,
        HID_BlastHeader = 1027,

        HID_GeneralSettings = 1028,
        HID_EBSSettings = 1029,
        HID_ExceptionsSettings = 1030,
        HID_HoleTypeSettings = 1031,
        HID_InitiationSettings = 1032,
        /// <summary>
        /// 1033 is skipped, so 1032 is followed by 1034. Casting 1033 to this enum gives a value
        /// with no name: Enum.IsDefined returns false for it, and ToString returns "1033".
        /// </summary>
        HID_LanguageSetting = 1034,
        HID_LoadingOptionsSettings = 1035,
        HID_PrintTitleSettings = 1036,
        HID_PrintLogosSettings = 1037,
        HID_ReportSettings = 1038,
        HID_ResourcesSettings = 1039,
        HID_RoundTypesSettings = 1040,
        HID_TunnellingTermsSettings = 1041,
        HID_UnitsSettings = 1042,
        HID_UpdatesSettings = 1043,
        HID_Templates = 1044,

        HID_ViewMenu = 1045,
        HID_ExceptionsView = 1046,
        HID_HoleLoadingView = 1047,

        HID_CalculationsMenu = 1048,
        HID_VisualiseTimingCalculation = 1049,
        HID_AngleOfInitiationCalculation = 1050,
        HID_VisualiseFirstMovement = 1051,
        HID_VisualiseBurdenRelief = 1052,
        HID_BreakoutVisualisation = 1053,
        HID_VisualizeTimeEnvelope = 1054,
        HID_QuantitiesCalculation = 1055,
        HID_PerformanceIndicatorsCalculation = 1056,
        HID_ProjectCostsCalculation = 1057,
        HID_EBSFiringSummary = 1058,
        HID_EBSFieldReport = 1059,

        HID_ToolsMenu = 1060,
        HID_HolesTools = 1061,
        HID_Products = 1062,
        HID_GeneralFunctions = 1063,
        HID_Ties = 1064,
        HID_VibrationAnalysis = 1065,
        HID_EndPlaneGenerator = 1066,
        HID_FacePlaneGenerator = 1067,
        HID_TunnelScan = 1068,
        HID_AsDrilledHoles = 1069,

        HID_HelpMenu = 1070,
        HID_StatusBar = 1071,
        HID_QuickAccessPanels = 1072,

        HID_ProjectManager = 1073,
        HID_WindowManager = 1074,
        HID_LayerManager = 1075,
        HID_VisibilityManager = 1076,

        HID_FileOperationsToolbar = 1077,
        HID_ViewingTools = 1078,
        HID_VoidCalculatorTool = 1079,

        HID_DrawingTools = 1080,
        HID_ProfileCutAndHoleTools = 1081,
        HID_HoleLayoutTool = 1082,
        HID_BaselineTool = 1083,
        HID_AddHoleTool = 1084,
        HID_EditHoleDefaultValues = 1085,
        HID_HoleLabellingTool = 1086,
        HID_ProfileTool = 1087,
        HID_ProfileTemplateEditor = 1088,
        HID_RadiusProfileEditor = 1089,
        HID_SegmentProfileEditor = 1090,
        HID_CutTool = 1091,
        HID_CutTemplateEditor = 1092,

        HID_LoadingTools = 1093,
        HID_EditLoadingRulesTool = 1094,
        HID_EditLoadingDialogue = 1095,
        HID_LoadingTool = 1096,

        HID_TimingTools = 1097,
        HID_TieTool = 1098,
        HID_DummyHoleTool = 1099,
        HID_LeadInTool = 1100,
        HID_InHoleDelayTool = 1101,
        HID_EDevDelayTool = 1102,
        HID_CommonDelayTool = 1103,
        HID_HarnessTool = 1104,
        HID_EBSSetTool = 1105,
        HID_DesigningAnIKonLoggingPath = 1106,
        HID_EBSLeadInTool = 1107,

        HID_CoordinateBox = 1108,
        HID_ProjectOverview = 1109,

        HID_TunnelCentreline = 1110,

        HID_TunnelSectionViewer = 1111,
        HID_VibrationAnalysisAndSimulation = 1112,
        HID_MultipleSeedWaveModelMSW = 1113,

        HID_Reports = 1114,

        HID_Printing = 1115,
        /// <summary>
        /// 1116 is the highest value in this run, and nothing is named 1117 to 1122. Because every
        /// value is written out, a new member needs an unused number. A repeated number still
        /// compiles, but it makes two names for one value, and ToString can then return either
        /// name.
        /// </summary>
        HID_PrintPreviewWindow = 1116
    }
}
