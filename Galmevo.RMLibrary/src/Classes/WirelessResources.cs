using System;
using System.Collections.Generic;
using System.Linq;

namespace Galmevo.RMLibrary.Classes
{
    /// <summary>
    /// Classifies wireless products by trimmed name or by EBS family. The family test is the enum
    /// value for resources and its ToString() text in a PickListItem's SubType. A match on either
    /// one is enough.
    /// </summary>
    public class WirelessResources
    {
        private static readonly string[] wireless100Initiators = new string[]
        {
            "i-kon Plugin",
        };

        private static readonly string[] wireless200Initiators = new string[]
        {
            "i-kon W",
        };

        private static readonly string[] wireless100Boosters = new string[]
        {
            "Pentex W 8 - 227",
            "Pentex W 16 - 454",
        };

        private static readonly string[] wireless200Boosters = new string[]
        {
            "Pentex W small",
            "Pentex W medium",
            "Pentex W large",
            "Pentex W Underground Pro",
        };

        private static readonly string[] wireless100Drx = new string[]
        {
            "DRX 100",
        };

        private static readonly string[] wireless200Drx = new string[]
        {
            "DRX 200 small",
            "DRX 200 large",
            "DRX 200 premium",
            "DRX Underground Pro",
        };

        // Combine 100 and 200 arrays into a single array for each type
        private static string[] allWirelessInitiators => wireless100Initiators.Concat(wireless200Initiators).ToArray();
        /// <summary>
        /// Rebuilt on each access; no result is cached between calls.
        /// </summary>
        private static string[] allWirelessBoosters => wireless100Boosters.Concat(wireless200Boosters).ToArray();
        private static string[] allWirelessDrx => wireless100Drx.Concat(wireless200Drx).ToArray();

        /// <summary>
        /// Removes the "Item Code" bit from the name
        /// </summary>
        private static string TrimName(string name)
        {
            // Null names throw NullReferenceException here. Only the part before the first " [" is
            // kept and trimmed. For example, "Pentex W small [A1]" becomes "Pentex W small".
            if (name.IndexOf(" [") > -1)
                return name.Substring(0, name.IndexOf(" [")).Trim();
            else
                return name;
        }

        /// <summary>
        /// True for both WebGen generations, so the family test alone cannot tell 100 from 200.
        /// </summary>
        private static bool IsWebGen(EBSFamily family)
        {
            return family == EBSFamily.WebGen100 || family == EBSFamily.WebGen200;
        }

        /// <summary>
        /// Ordinal, case-sensitive comparison against the enum member names "WebGen100" and
        /// "WebGen200". Renaming those enum members changes which SubType strings match.
        /// </summary>
        private static bool IsWebGen(string subType)
        {
            return subType == EBSFamily.WebGen100.ToString() || subType == EBSFamily.WebGen200.ToString();
        }

        public static bool IsWirelessBooster(ExplResource res)
        {
            // Any WebGen-family explosive counts as a wireless booster even if its name is in no
            // list.
            return IsWirelessBooster(res.Name) || IsWebGen(res.EbsFamily);
        }

        public static bool IsWirelessBooster(PickListItem res)
        {
            return IsWirelessBooster(res.Name) || IsWebGen(res.SubType);
        }

        private static bool IsWirelessBooster(string name)
        {
            return allWirelessBoosters.Contains(TrimName(name), StringComparer.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Any WebGen-family initiating resource passes, whatever its name.
        /// </summary>
        public static bool IsWirelessInitiator(ISResource res)
        {
            return IsWirelessInitiator(res.Name) || IsWebGen(res.EbsFamily);
        }

        public static bool IsWirelessInitiator(PickListItem res)
        {
            return IsWirelessInitiator(res.Name) || IsWebGen(res.SubType);
        }

        public static bool IsWirelessInitiator(string name)
        {
            return allWirelessInitiators.Contains(TrimName(name), StringComparer.OrdinalIgnoreCase);
        }

        /// <summary>
        /// The family test is shared with IsWirelessInitiator. A WebGen initiator therefore also
        /// counts as DRX here, so callers cannot use this alone to tell the two apart.
        /// </summary>
        public static bool IsWirelessDrx(ISResource res)
        {
            return IsWirelessDrx(res.Name) || IsWebGen(res.EbsFamily);
        }

        private static bool IsWirelessDrx(string name)
        {
            return allWirelessDrx.Contains(TrimName(name), StringComparer.OrdinalIgnoreCase);
        }

        public static bool WirelessInitiatorIs100(ISResource res)
        {
            // Name and family are OR-ed. A 200-list name with a WebGen100 family makes both Is100
            // and Is200 return true.
            return WirelessInitiatorIs100(res.Name) || res.EbsFamily == EBSFamily.WebGen100;
        }

        public static bool WirelessInitiatorIs100(PickListItem res)
        {
            return WirelessInitiatorIs100(res.Name) || res.SubType == EBSFamily.WebGen100.ToString();
        }

        private static bool WirelessInitiatorIs100(string name)
        {
            return wireless100Initiators.Contains(TrimName(name), StringComparer.OrdinalIgnoreCase);
        }

        public static bool WirelessInitiatorIs200(ISResource res)
        {
            return WirelessInitiatorIs200(res.Name) || res.EbsFamily == EBSFamily.WebGen200;
        }

        public static bool WirelessInitiatorIs200(PickListItem res)
        {
            return WirelessInitiatorIs200(res.Name) || res.SubType == EBSFamily.WebGen200.ToString();
        }

        private static bool WirelessInitiatorIs200(string name)
        {
            return wireless200Initiators.Contains(TrimName(name), StringComparer.OrdinalIgnoreCase);
        }

        public static bool WirelessDrxIs100(ISResource res)
        {
            // Any WebGen100 resource is reported as a 100-generation DRX, even when it is an
            // initiator.
            return WirelessDrxIs100(res.Name) || res.EbsFamily == EBSFamily.WebGen100;
        }

        public static bool WirelessDrxIs100(PickListItem res)
        {
            return WirelessDrxIs100(res.Name) || res.SubType == EBSFamily.WebGen100.ToString();
        }

        private static bool WirelessDrxIs100(string name)
        {
            return wireless100Drx.Contains(TrimName(name), StringComparer.OrdinalIgnoreCase);
        }

        public static bool WirelessDrxIs200(ISResource res)
        {
            // Any WebGen200 resource is reported as a 200-generation DRX, even when it is an
            // initiator.
            return WirelessDrxIs200(res.Name) || res.EbsFamily == EBSFamily.WebGen200;
        }

        public static bool WirelessDrxIs200(PickListItem res)
        {
            return WirelessDrxIs200(res.Name) || res.SubType == EBSFamily.WebGen200.ToString();
        }

        private static bool WirelessDrxIs200(string name)
        {
            return wireless200Drx.Contains(TrimName(name), StringComparer.OrdinalIgnoreCase);
        }

        public static bool WirelessBoosterIs100(ExplResource res)
        {
            // Any WebGen100 explosive counts as a 100-generation booster regardless of its name.
            return WirelessBoosterIs100(res.Name) || res.EbsFamily == EBSFamily.WebGen100;
        }

        public static bool WirelessBoosterIs100(PickListItem res)
        {
            return WirelessBoosterIs100(res.Name) || res.SubType == EBSFamily.WebGen100.ToString();
        }

        private static bool WirelessBoosterIs100(string name)
        {
            return wireless100Boosters.Contains(TrimName(name), StringComparer.OrdinalIgnoreCase);
        }

        public static bool WirelessBoosterIs200(ExplResource res)
        {
            // Any WebGen200 explosive counts as a 200-generation booster regardless of its name.
            return WirelessBoosterIs200(res.Name) || res.EbsFamily == EBSFamily.WebGen200;
        }

        public static bool WirelessBoosterIs200(PickListItem res)
        {
            return WirelessBoosterIs200(res.Name) || res.SubType == EBSFamily.WebGen200.ToString();
        }

        private static bool WirelessBoosterIs200(string name)
        {
            return wireless200Boosters.Contains(TrimName(name), StringComparer.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Name-only test that also accepts a match on PackName. Unlike IsWirelessDrx it ignores
        /// EbsFamily, so a WebGen resource with an unlisted name returns false. A null PackName
        /// throws in TrimName.
        /// </summary>
        public static bool ResourceIsDrx(ISResource res)
        {
            return allWirelessDrx.Contains(TrimName(res.Name), StringComparer.OrdinalIgnoreCase)
                || allWirelessDrx.Contains(TrimName(res.PackName), StringComparer.OrdinalIgnoreCase);
        }

        /// <summary>
        /// ISResource is tested first and gets both the initiator and DRX checks. Any other
        /// resource is only tested as an explosive booster.
        /// </summary>
        public static bool ResourceIsWireless(BaseResource res)
        {
            // A null res fails this pattern and the cast below, so null returns false without
            // throwing.
            if (res is ISResource initiatingResource)
                return IsWirelessInitiator(initiatingResource) || IsWirelessDrx(initiatingResource);

            // Any BaseResource that is neither ISResource nor ExplResource returns false.
            var explosiveResource = res as ExplResource;
            return explosiveResource != null && IsWirelessBooster(explosiveResource);
        }
    }
}

namespace Galmevo.RMLibrary
{
       /// <summary>
        ///     Handler for check for site resource method
        /// </summary>
        /// <param name="grid">Grid name to check</param>
        public delegate bool CheckForSiteResourceHandler(string grid);

        /// <summary>
        ///     The electronic blasting system product type
        /// </summary>
        public enum EBSFamily
        {
            /// <summary>
            ///     No EBS
            /// </summary>
            None = 0,

            /// <summary>
            ///     Ikon EBS
            /// </summary>
            Ikon = 1,

            /// <summary>
            ///     Unitronic EBS
            /// </summary>
            Unitronic = 2,

            /// <summary>
            /// eDev EBS
            /// </summary>
            eDev = 3,

            /// <summary>
            ///     Webgen 100
            /// </summary>
            WebGen100 = 4,

            /// <summary>
            ///     Webgen 200
            /// </summary>
            WebGen200 = 5,
            /// <summary>
            /// Numeric values are explicit, so existing members keep their numbers when the list
            /// changes.
            /// </summary>
            DragonDet = 6,

            // Families the product catalogue gives electronic products
            Dyno = 7,
            EVPC = 8,
            EVPC48 = 9,
            EN39102 = 10,
            Cobra2 = 11,
            EVPC130 = 12,
            GT = 13
        }


        /// <summary>
        ///     Generic Site Parameters data structure
        /// </summary>
        public interface IBaseBlastContext 
        {


            /// <summary>
            ///     The site name
            /// </summary>
            string SiteName { get; }


            /// <summary>
            ///     The cosmos id for the site
            /// </summary>
            Guid? SiteCosmosId { get; }

            /// <summary>
            ///     Use country specific products
            /// </summary>
            bool UseCountryProducts { get; }


               /// <summary>
               /// Settable callback that receives a grid name and returns a bool.
               /// </summary>
               CheckForSiteResourceHandler CheckForSiteResources { get; set; }





        }




        /// <summary>
        ///     Defines a shared property interface for classes that provide fragmentation-related information,
        ///     such as Swebrec parameters and fragmentation lookup data.
        ///     This interface is intended to be implemented by any class that exposes fragmentation modeling information for blasting calculations.
        /// </summary>
        public interface ISwebrecProvider
        {
            /// <summary>
            ///     Gets or sets the method used to calculate rock quality for fragmentation modeling.
            ///     Valid values are ABC_QUALITY_NONE, ABC_QUALITY_RMD, ABC_QUALITY_SPI, ABC_QUALITY_MATRIX, ABC_QUALITY_FLP.
            /// </summary>
            int RockQualityMethod { get; set; }

            /// <summary>
            ///     Gets or sets the calibrated undulation value for the Swebrec fragmentation model.
            ///     This value is usually derived from post-blast calibration or knowledge of geological conditions.
            /// </summary>
            double SwebrecUndulation { get; set; }

            /// <summary>
            ///     Gets or sets the X50 parameter (median fragment size) in millimeters for the Swebrec distribution.
            ///     Used only when RockQualityMethod is ABC_QUALITY_NONE.
            /// </summary>
            double SwebrecX50 { get; set; }

            /// <summary>
            ///     Gets or sets the XMax parameter (maximum expected fragment size) in millimeters for the Swebrec distribution.
            ///     Used only when RockQualityMethod is ABC_QUALITY_NONE.
            /// </summary>
            double SwebrecXMax { get; set; }

            /// <summary>
            ///     Gets the list of Calibrated Swebrec fragmentation data points used for fragmentation prediction.
            /// </summary>
            List<FragmentationPair> CalFragmentationData { get; }
            /// <summary>
            /// Copies the fragmentation settings from another provider into this one.
            /// </summary>
            void AssignFromOther(ISwebrecProvider provider);
        }


            /// <summary>
        ///     Consumption type definitions used for reporting stats on how big a dump was
        /// </summary>
        public enum RMConsumptionType
        {
            /// <summary>
            /// The i s_ items
            /// </summary>
            ISItems = 1,
            /// <summary>
            /// The i s_ length
            /// </summary>
            ISLength = 2,
            /// <summary>
            /// The expl_ items
            /// </summary>
            ExplItems = 3,
            /// <summary>
            /// The expl_ weight
            /// </summary>
            ExplWeight = 4,
            /// <summary>
            /// The expl_ length
            /// </summary>
            ExplLength = 5,
            /// <summary>
            /// The expl_ volume
            /// </summary>
            ExplVolume = 7,
            /// <summary>
            /// The drill_ length
            /// </summary>
            DrillLength = 6,
            /// <summary>
            /// The items
            /// </summary>
            Items = 8,

            // The names the design and report code uses; those that mean one of the above share
            // its value.
            Units = ISItems,
            Standard = ISItems,
            Length = ISLength,
            Meters = ISLength,
            Weight = ExplWeight,
            Volume = ExplVolume,
            PrimaryDrill = DrillLength,
            Drill = DrillLength,
            Upline = 9,
            RID_FACTORY = 10,
            // The quantities workbook's names: detonators by the item, cord by length, products by
            // the item, by weight, by length and by volume (stemming)
            KElectric = ISItems,
            KNonElectric = ISLength,
            Bulk = ExplWeight,
            BottomCharge = ExplVolume,
            Decking = ExplLength,
            Primer = Items,
            // The costs list's names for the kinds decks and ties count
            BULK = ExplWeight,
            PACKAGED = Items,
            REELOFF = ExplLength,
            METRE = ISLength,
            ITEMS = ISItems,
            // The quantities view's names for the same kinds: an explosive by weight, by volume (stemming), by items or
            // by length; a tie or detonator by items or by length
            TYPE_BULK_ANFO = ExplWeight,
            TYPE_BULK_EMULSION = ExplVolume,
            TYPE_PACKAGED = Items,
            TYPE_REEL_OFF = ExplLength,
            TYPE_TRUNKLINE = ISItems,
            TYPE_IND_TUBE = ISLength,
            // The quantities list's names for the same kinds
            RM_CONS_RESOURCE_SINGLE = ISItems,
            RM_CONS_RESOURCE_DUAL = ISLength,
            RM_CONS_RESOURCE_SUBGRADE = Items,
            RM_CONS_RESOURCE_COLLAR = ExplLength,
            RM_CONS_RESOURCE_PRIMER = ExplWeight,
            RM_CONS_RESOURCE_LCYPRIMER = ExplVolume,
            RM_CONS_RESOURCE_DRILLING = DrillLength
        }
    /// <summary>
    /// Members have no explicit values, so each value is its position in the list, as the comments
    /// show. Inserting or reordering members shifts every later value.
    /// </summary>
    public enum SelectorType
    {
        /// <summary>
        ///     Signal Tube=0
        /// </summary>
        ISPAL_SIGTUBE,

        /// <summary>
        ///     Gold Det=1
        /// </summary>
        ISPAL_GOLDDET,

        /// <summary>
        ///     Cord = 2
        /// </summary>
        ISPAL_CORD,

        /// <summary>
        ///     CORDDEL = 3
        /// </summary>
        ISPAL_CORDDEL,

        /// <summary>
        ///     Wire = 4
        /// </summary>
        ISPAL_WIRE,

        /// <summary>
        ///     Instantaneous = 5
        /// </summary>
        ISPAL_INSTANT,

        /// <summary>
        ///     EBS = 6
        /// </summary>
        ISPAL_EBS,

        /// <summary>
        ///     User Defined = 7
        /// </summary>
        ISPAL_USERDEF,

        /// <summary>
        ///     Electric Det = 8
        /// </summary>
        ISPAL_ELECTRIC,

        /// <summary>
        ///     CORDINIT = 9
        /// </summary>
        ISPAL_CORDINIT ,

        /// <summary>
        ///     Wireless Selector = 10
        /// </summary>
        ISPAL_WIRELESS,

        /// <summary>
        ///     All other items used in selector =11
        /// </summary>
        ISPAL_OTHER,

        /// <summary>
        ///     Surface delay connector = 12
        /// </summary>
        SurfaceDelay,

        // The names the design, tie and palette code uses. Those that mean one of the kinds above
        // share its value (a selector's ItemType is always one of those kinds); the others are
        // kinds no selector has yet.
        NonElectric = ISPAL_SIGTUBE, NonEL = ISPAL_SIGTUBE,
        GoldDet = ISPAL_GOLDDET, Goldet = ISPAL_GOLDDET, SurfaceBigWhiteFrontARDet = ISPAL_GOLDDET,
        Cord = ISPAL_CORD, DetCord = ISPAL_CORD, IS_CORD = ISPAL_CORD, DET_CORD = ISPAL_CORD,
        CordDelay = ISPAL_CORDDEL,
        HarnessWire = ISPAL_WIRE, Harness = ISPAL_WIRE, DET_CORDLESS = ISPAL_WIRE,
        EBS = ISPAL_EBS, Electronic = ISPAL_EBS, DET_ELECTRONIC = ISPAL_EBS, SurfDet = ISPAL_EBS,
        EBSDetM = ISPAL_EBS,
        // The harness wire of an electronic blast, from a logger's lead-in from hole to hole
        EBSPointM = ISPAL_WIRE, SEL_SPUG = ISPAL_WIRE,
        Electric = ISPAL_ELECTRIC, Elec = ISPAL_ELECTRIC,
        Wireless = ISPAL_WIRELESS,
        Unknown = ISPAL_OTHER,
        SurfaceBigWhiteFrontDetonator = SurfaceDelay, DET_NONEL = SurfaceDelay, Connector = SurfaceDelay,
        Air = 13, Plain, LP, CLM, LeadIn, SnapLine, Extension, ExtensionTie, FieldTie, Hybrid, LowEnergyCord,
        SurfaceBigWhite, BoosterLead, BoosterLeadWire, BoosterLeadDetonator, InholeTimer, Downlines, OrepaxTube,
        SignalDetonator, DigitalDetM1, EBSTwo, EBSIKON, EBSSTAR, IKON, STAR, SURF_CORD,
        SL5, SL5_Det, SL5_Dr, SL5_NonDet, HarnessOut
    }


}




namespace Galmevo.RMLibrary.Classes
{
    /// <summary>
    /// Definitions for each of the items we can select in the explosives substitution
    /// </summary>
    public enum RMSubstitutionResource
    {
        /// <summary>
        /// Surface delay selector
        /// </summary>
        SurfaceSelector,

        /// <summary>
        /// Inhole delay selector
        /// </summary>
        InholeSelector,

        /// <summary>
        /// Airbag
        /// </summary>
        Airbag,  

        /// <summary>
        /// Combination detonator
        /// </summary>
        CombinationDet,

        /// <summary>
        /// Bulk explosive
        /// </summary>
        Bulk,

        /// <summary>
        /// Packaged explosive
        /// </summary>
        Packaged,

        /// <summary>
        /// The numeric value of every member follows its position in the list, so inserting or
        /// reordering members changes the numbers of later ones.
        /// </summary>
        Msc,

        /// <summary>
        /// Cord
        /// </summary>
        Cord,

        /// <summary>
        /// Electronic blasting system
        /// </summary>
        Ebs,

        /// <summary>
        /// Primer
        /// </summary>
        Primer,

        /// <summary>
        /// Harness
        /// </summary>
        Harness,

        /// <summary>
        /// DRX
        /// </summary>
        DRX,

        /// <summary>
        /// Pentex Webgen  Boosters
        /// </summary>
        Webgen,

        /// <summary>
        /// The air
        /// </summary>
        Air,

        /// <summary>
        /// The stemming
        /// </summary>
        Stemming,


    }
}
