namespace Galmevo.CommonDesign
{
    /// <summary>
    /// Holds definitions for data model constants used by the Common Design Interface, ie, maximum array sizes.
    /// </summary>
    public static partial class CDDefinitions
    {
        /// <summary>
        /// As a const, this value is compiled into every assembly that uses it; change it and
        /// rebuild those callers as well.
        /// </summary>
        public const string SP5_SETBY = "SP5USR";

        /// <summary>
        /// Minimum value to consider as non-zero for verification purposes.
        /// </summary>
        public static double SMALL_DIFF = 0.0001;  //Changed from 0.001, as this was causing rounding errors to be found as real errors.

        /// <summary>
        /// Tolerance on a wet hole collar for verification.
        /// </summary>
        public static double WET_HOLE_TOL = 0.01;

        /// <summary>
        /// Maximum number of Strata intercepts.
        /// </summary>
        public static int MAX_STRATA = 12;

        /// <summary>
        /// Its own limit of 6, kept separate from MAX_STRATA.
        /// </summary>
        public static int MAX_STRATA_PRM = 6;

        /// <summary>
        /// Maximum number of decks.
        /// </summary>
        public static int MAX_DECKS = 50;

        /// <summary>
        /// Maximum number of different hole types.
        /// </summary>
        public static int MAX_HOLE_TYPES = 24;

        /// <summary>
        /// Maximum number of different material types.
        /// </summary>
        public static int MAX_MATERIAL_TYPES = 8;

        /// <summary>
        /// Maximum number of Stemming, Subdrill and Strata intercepts.
        /// </summary>
        public static int MAX_INTERCEPTS = MAX_STRATA;

        /// <summary>
        /// Maximum number of drill surface levels.
        /// </summary>
        public static int MAX_DRILL_SURFACES = 4;

        /// <summary>
        /// Maximum number of Stemming, Subdrill and Strata Horizon boundaries.
        /// </summary>
        public static int MAX_HORIZONS = MAX_INTERCEPTS + 1;

        /// <summary>
        /// Maximum hole length value.
        /// </summary>
        public static double MAX_HOLE_LENGTH = 1000.0;

        /// <summary>
        /// Maximum hole temperature value
        /// </summary>
        public static double MAX_HOLE_TEMP = 500.0;

        /// <summary>
        /// Minimum hole temperature value.
        /// </summary>
        public static double MIN_HOLE_TEMP = -273.0;  // Abs Zero Kelvin 

        /// <summary>
        /// Maximum burden (from prior hole) value.
        /// </summary>
        public static double MAX_HOLE_BURDENS = 1000.0;

        /// <summary>
        /// Maximum hole offset (from row start) value.
        /// </summary>
        public static double MAX_HOLE_OFFSET = 1000.0;

        /// <summary>
        /// Maximum row offset value.
        /// </summary>
        public static double MAX_ROW_OFFSET = 1000.0;

        /// <summary>
        /// Maximum logger ID value.
        /// </summary>
        public static int MAX_LOGGER_ID = 84;

        /// <summary>
        /// Maximum loading factor value.
        /// </summary>
        public static double MAX_LOADING_FACTOR = 100.0;

        /// <summary>
        /// Minimum loading factor value.
        /// </summary>
        public static double MIN_LOADING_FACTOR = 0.0;

        /// <summary>
        /// Maximum drill diameter value.
        /// </summary>
        public static double MAX_DIAMETER = 5000.0;

        /// <summary>
        /// Minimum drill diameter value.
        /// </summary>
        public static double MIN_DIAMETER = 0.1;

        /// <summary>
        /// Maximum number of primers per hole.
        /// </summary>
        public static int MAX_PRIMERS = 100;

        /// <summary>
        /// Maximum allowed design offset
        /// </summary>
        public static double MAX_DESIGN_OFFSET = 10000.0;

        /// <summary>
        /// Minimum allowed design offset
        /// </summary>
        public static double MIN_DESIGN_OFFSET = -10000.0;

        /// <summary>
        /// Currently the same value as MAX_LOGGER_ID, but the two are separate fields and can drift
        /// apart.
        /// </summary>
        public static int MAX_LOGGERS = 84;

        /// <summary>
        /// Set just under 0.05, so a deck length of 0.05 that has picked up rounding error still
        /// passes.
        /// </summary>
        public static double MIN_RULE_DECK_LEN = 0.0499;

        /// <summary>
        /// The numbers are set explicitly; changing one changes which type an integer value means.
        /// </summary>
        /// <summary>
        /// The hole types by number (a hole's HoleType, from 0, as HoleDefaults holds them).
        /// </summary>
        public enum HoleTypes
        {
            HoleType1,
            HoleType2,
            HoleType3,
            HoleType4,
            HoleType5,
            HoleType6,
            HoleType7,
            HoleType8,
            HoleType9,
            HoleType10,
            HoleType11,
            HoleType12,
            HoleType13,
            HoleType14,
            HoleType15,
            HoleType16,
            HoleType17,
            HoleType18,
            HoleType19,
            HoleType20,
            HoleType21,
            HoleType22,
            HoleType23,
            HoleType24
        }

        public enum EBSBlasterType
        {
            BLASTER_1600 = 0,
            BLASTER_400 = 1,
            BLASTER_1600MS = 2,
            BLASTER_SURBS = 3,
            BLASTER_2400MS = 4,
            BLASTER_UNITRONIC = 5,
            BLASTER_UNITRONIC2 = 6,
            BLASTER_3000 = 7,
            BLASTER_CEBS = 8,
            WEBGEN_100 = 9, //Internal series 100 Blaster
            WEBGEN_200 = 10, //Internal  series 200 Blaster
            EBS100,
            EBS200,
            eW100,
            eW200,
            eChallenger,
            eBlaster2400S,
            eBlaster2400SX,
            eBlaster400,
            eUnitronic,
            BunchFireXT30,
            BunchFireXT120,
            EBSMode_Blaster9000,
            Demon,
            Demon3000,
            ShotPlusI,
            ShotPlusE,
            DemonE,
            DemonE3000,
            SpInfinity
        }

        public enum EBSLoggerType
        {
            IKON_LOGGER_OLDGEN = 0,
            IKON_LOGGER_NEWGEN = 1,
            IKON_LOGGER_II     = 2,
            IKON_LOGGER_II_NS  = 3,
            IKON_LOGGER_522D   = 4,
            /// <summary>
            /// This value is out of sequence; the encoder entries after it use 5 and 6.
            /// </summary>
            UNI_SCANNER        = 100,
            WEBGEN_100_ENCODER = 5, //Internal series 100 Logger
            WEBGEN_200_ENCODER = 6,  //Internal series 200 Logger
            IKON_LOGGER_NS,
            IkonLoggerII,
            IkonSeismograph,
            Harness,
            BHIDApex,
            LoggerII,
            LoggerIII,
            LoggerIV,
            eEncoder,
            eWebGen200Encoder,
            WebGenIkonII,
            WebGen,
            WebGenDrx,
            StandardLogger,
            WirelessS2R2,
            WirelessR2,
            WirelessS2,
            Ikon,
            IkonPlus,
            SHOTPlus,
            Logger3,
            Demon,
            DemonE3000,
            ShotPlus,
            Spark,
            ReloadA,
            ReloadB,
            Ikon2dets,
            Ikon1det,
            LoggerIII_Guardian
        }

        // Definitions that 009 (the underground blast) reads.

        /// <summary>Detonator flag of a logger II upload: the position is a detonator of the design.</summary>
        public const byte LOGGER_II_DETONATOR = 0x50;
    }
}
