using System;
using System.CodeDom.Compiler;
using System.Xml.Serialization;
using Calnoza.Utils.IO;

 namespace Galmevo.CommonDesign {
 public enum DeckExplosiveType
 {
 Empty,
 BulkStemming,
 AirBagDeck,
 DecoupledPackaged,
 CoupledPackaged,
 DecoupledBulk,
 Bulk,
 PackagedPrimer,
 Primer,
 StemmingDevice,
 Packaged,
 PackagedStem
 }

 /// <summary>
 /// How the initiation points of a hole are tied to the collar (the order of the loading dialog's
 /// choices): from the bottom up, from the top down, or each point on its own.
 /// </summary>
 public enum CollarTieMethod
 {
 	BottomUp,
 	TopDown,
 	Separate
 }

 /// <summary>
 /// The surface a hole is drilled from (a hole's DrillSurface): the ground surface is surface 1.
 /// </summary>
 public enum SurfaceType
 {
 	GroundSurface = 1
 }

 /// <summary>
 /// A hole's material type, an index into the design's material type names; the first is the
 /// explosive.
 /// </summary>
 public enum BlastingMaterialType
 {
 	Explosive
 }

 public enum DelayFiringMethod {
   Up,
   Down,
   None,
   Relative,
   TimeBased,
   Equal
 }

 /// <summary>
 /// Position of the InitPoint In a DeckLine
 /// </summary>
 public enum InitPointPosition
 {
 	Top,
 	Middle,
 	Bottom,
 	Grade,
 	Custom,
 	Percent,
 	FromToe,
 	TieMiddle,
 	FromBottom,
 	DipPosition
 }

 public enum ItemCountRounding
 {
	 Truncate,
	 RoundNearest,
	 RoundToHalf
 }

 public enum LoggingExceptionType
 {
	 ExtraHole =	0x01,
	 ExtraDet =		0x02,
	 MissingDet =	0x04,
   BlockedHole =  0x08,
	 NotDrilled =   0x10,
   NoLog =        0x20,
   Deleted =      0x40
 }

 public enum RowSquareOffOptions {
 	None = 0,
 	Start = 1,
 	End = 2,
 	Both = 3
 }

 /// <summary>
 /// The Condition the Rules should be acting under
 /// </summary>
 public enum RuleCondition
 {
 	rcLessThan,
 	rcEqual,
 	rcGreaterThan,
 	rcIncludes,
 	rcMatches,
 	rcLessThanOrEqual
 }

 /// <summary>
 /// Additional Values that are Calculated by the SD if not present already
 /// </summary>
 public enum RuleDataValue
 {
 	HoleLength,
 	WaterColLength,
 	HoleDiameter,
 	HoleAngle,
 	AvHoleBurden,
 	AvHoleSpacing,
 	BenchHeight,
 		RowNumber,
 		RevRowNumber,
 		HoleType,
 		BackFill,
 		HoleArea,
 		WetSideLen,
 		SegLength1,
 		SegLength2,
 		SegLength3,
 		SegLength4,
 		SegLength5,
 		SegLength6,
 		SegLength7,
 		MaterialType,
 		HoleID,
 		InterceptA,
 		InterceptB,
 		InterceptC,
 		InterceptD,
 		InterceptE,
 		InterceptF,
 		InterceptAToe,
 		InterceptBToe,
 		InterceptCToe,
 		InterceptDToe,
 		InterceptEToe,
 		InterceptFToe,
 		Temperature,
 		InterceptG,
 		InterceptH,
 		InterceptI,
 		InterceptJ,
 		InterceptK,
 		InterceptL,
 		InterceptGToe,
 		InterceptHToe,
 		InterceptIToe,
 		InterceptJToe,
 		InterceptKToe,
 		InterceptLToe,
 		SegLength8,
 		SegLength9,
 		SegLength10,
 		SegLength11,
 		SegLength12,
 		SegLength13,
 		FirstIntercept,
 		CrossesGrade,
 		IsWet,
 		IsCordTraced,
 		DeckLength,
 		ChargeNumber,
 		DeckStart,
 		DeckEnd,
 		DeckMiddle,
 		NumInitiators,
 		NumEBS,
 		MaxProfile,
 		MinProfile,
 		AverageProfile,
 		SpecificEnergy,
 		Deck1Len,
 		Deck2Len,
 		Deck3Len,
 		Deck4Len,
 		Deck5Len,
 		Deck6Len,
 		Deck7Len,
 		Deck8Len,
 		UnchargedCollar,
 		DeckLen1,
 		DeckLen2,
 		DeckLen3,
 		DeckLen4,
 		DeckLen5,
 		DeckLen6,
 		DeckLen7,
 		DeckLen8,
 		TotalWater,
 		WetSides,
 		Burden,
 		Spacing,
 		MaxLogData,
 		MinLogData,
 		AverageLogData
 }

 public enum CountHoleTypes
 {
 nHoles,
 nBlast,
 nIkon,
 nDummy,
 nNotFire,
 nNotConn,
 nNoLeadin,
 nNoLogger,
 nEBSSurfNoLog,
 nCharged,
 Total,
 Full,
 Blasted,
 Dummy,
 Misfire,
 Unconnected,
 BlockedHoles,
 DerrickedHoles,
 DuplicateHoles,
 TotalInHoleEvent,
 TotalBlastHole,
 TotalIkon,
 TotalDummy,
 TotalNotFiring,
 TotalNotConnected,
 TotalNoLeadin,
 TotalNoLogger,
 HolesCount,
 BlastCount,
 MissedCount,
 DummyCount,
 NotFiringCount,
 NotConnectedCount,
 NoLeadinCount,
 NoLoggerCount
 	}

 public enum DrillingMethodType
 {
  DrillToLength,
  DrillToBenchHeight,
  DrillToRL,
  DrillToFloor,
  forward,
  Drilled,
  Normal,
  Holding
 }

 public enum HoleDeckType
 {
  Unknown,
  Standard,
  Pillow,
  BackFill,
  CoalBackFill,
  Water,
  Explosive,
  Decking
 }

 public enum HoleFiringType
 {
 	None,
 	No,			//bmpNo
 	Yes,		//bmpYes
 	Question,   //bmpQuestion
 	Cross,      //bmpCross
 	DetFire,    //bmpFire
 	DetSmoke,   //bmpSmoke
 	DeckFire,   //bmpDecks
 	Exclamation,//bmpDontFire
 	Electric,		//bmpLightning
 	Error,
 	Banged,
 	Smoking,
 	Deckbang,
 	Programmed,
 	EBS,
 	Connected,
 	InDesignFlash,
 	IneffectiveStemming,
 	IneffectiveCutoff,
 	ExposedDeck,
 	ExposedCap,
 	IDDelayT0
 }

 public enum HoleLoadingType
 {
  Template,
  Design,
  Actual,
  Loading,
  Normal,
  None,
  LoadingPoints,
  ByMass
 }

 /// <summary>
 /// Displayed below state column for each hole
 /// </summary>
 public enum HoleProgramState
 {
	Unprogrammed,
	Manual,
	Auto,
	Ikon,
	Unitronic
 }

 /// <summary>
 /// Displayed on Main window state column for each hole
 /// </summary>
 public enum HoleStateType
 {
	Designed,
	Dipped,
	Released,
	Loaded,
	All,
	Empty,
	Charged = Loaded
 }

 public enum HotSpotMovementDir
 {
  Vertical,
  Horizontal,
  None
 }

 public enum ProfileDataType
 {
 	Burden,
 	Spacing,
 	Area,
 	PerpUnderBurden,
 	AbsUnderBurden
 }

 [XSerializable]
 public enum WetStateType
 {
	 [XSerializable ("")]					NotMeasured = 0,
	 [XSerializable ("No Water")]			NoWater,
	 [XSerializable ("Unknown Water")]		UnknownWater,
	 [XSerializable ("Known Water")]		KnownWater,
	 Dry = NoWater,
	 Wet = KnownWater,
	 WET = KnownWater,
	 DRY = NoWater,
	 AssumeDry = NoWater,
	 Determine = UnknownWater,
	 WetHole = KnownWater
 }
}

namespace Galmevo.CommonDesign.Classes {
	#region XMLSerialisation access to required balster variables ie xsd model does not contain all values
	[GeneratedCode("xsd", "4.6.1055.0")]
	[Serializable]
	[XmlTypeAttribute(AnonymousType=true)]
	public enum rootPatternBlasterLoggerBlastLeakageStatus {
		untested,
		
		ok,
		
		undervolt,
		
		overvolt,
		
		@short,
	}
#endregion	// XMLSerialization rootPatternBlaster data Model

	#region XMLSerialisation access to required balster variables ie xsd model does not contain all values
	[GeneratedCode("xsd", "4.6.1055.0")]
	[Serializable]
	[XmlTypeAttribute(AnonymousType=true)]
	public enum rootPatternBlasterLoggerHoleDetFlagsMissing {
		NotMissing,
		
		Missing,
		
		Blocked,
		
		NotDrilled,
		
		CannotLog,
		
		Deleted,
		
		NotLogged,
		Blocked_hole,
		Not_drilled,
		Cannot_log,
		Missing_det,
		Not_logged,
		Item0
	}
#endregion	// XMLSerialization rootPatternBlaster data Model
	
	#region XMLSerialisation access to required balster variables ie xsd model does not contain all values
	[GeneratedCode("xsd", "4.6.1055.0")]
	[Serializable]
	[XmlTypeAttribute(AnonymousType=true)]
	public enum rootPatternBlasterLoggerHoleDetTestResult {
		Ok,
		
		NoReply,
		
		Faulty,
		
		NotTested,
		
		NotProg,
		
		DataError,
		
		LowVolt,
		
		Prog,
		
		Unlogged,
		
		Undefined,
		
		Fusehead,
		
		Testing,
		
		CommWarning,

    DetLowVolt,
    Item3,
    Not_Tested,
    No_Reply,
    Faulty_Det,
    Not_Programmed,
    Data_Warning,
    Voltage_Too_Low,
    Now_Programmed,
    Not_Logged,
    Unknown,
    Faulty_Det_Fusehead,
    Testing_Connection,
    Comm_Warning,
    Low_Voltage,
    OK,
    NOREPLY,
    FAULT,
    NOTTESTED,
    NOTPROGRAMMED,
    PARITYERROR,
    LOWCAP,
    PROGRAMMED,
    MISSING,
    UNKNOWN,
    CBFAULT,
    TESTING,
    MARGINAL,
    LOWVOLT
	}
#endregion	// XMLSerialization rootPatternBlaster data Model

	#region XMLSerialisation access to required balster variables ie xsd model does not contain all values
	[GeneratedCode("xsd", "4.6.1055.0")]
	[Serializable]
	[XmlTypeAttribute(AnonymousType=true)]
	public enum rootPatternBlasterLoggerLogMode {
		Auto,
		
		Manual,
		
		ManualInc,
		
		DelayNo,
		
		SP5,
		/// <summary>The names the Logger II writer and its check give the SP5 mode.</summary>
		[XmlIgnore]
		Item4 = SP5,
		[XmlIgnore]
		AUTO = SP5
	}
#endregion	// XMLSerialization rootPatternBlaster data Model

	#region XMLSerialisation access to required balster variables ie xsd model does not contain all values
	[GeneratedCode("xsd", "4.6.1055.0")]
	[Serializable]
	[XmlTypeAttribute(AnonymousType=true)]
	public enum rootPatternBlasterLoggerLogParamsDirection {
		up,
		
		down,
	}
#endregion	// XMLSerialization rootPatternBlaster data Model

	#region XMLSerialisation access to required balster variables ie xsd model does not contain all values
	[GeneratedCode("xsd", "4.6.1055.0")]
	[Serializable]
	[XmlTypeAttribute(AnonymousType=true)]
	public enum rootPatternBlasterLoggerLogParamsFireUnlogged {
		DoNotFire,
		
		FireAlways,
		
		FireTemporary,
	}
#endregion	// XMLSerialization rootPatternBlaster data Model

	#region XMLSerialisation access to required balster variables ie xsd model does not contain all values
	[GeneratedCode("xsd", "4.6.1055.0")]
	[Serializable]
	[XmlTypeAttribute(AnonymousType=true)]
	public enum rootPatternBlasterType {
		Single,
		
		Blaster3000,
		
		Blaster2400M,
		
		Blaster2400S,
		/// <summary>The name the Logger II check gives the Blaster 3000.</summary>
		[XmlIgnore]
		Item1 = Blaster3000
	}
#endregion	// XMLSerialization rootPatternBlaster data Model
}
