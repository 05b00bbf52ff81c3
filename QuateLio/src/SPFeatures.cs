using System.Collections.Generic;
using System.Windows.Forms;

namespace QuateLio
{
    /// <summary>
    /// The program variant and the optional features in force. The licence sets the variant and
    /// CosmosFeatures, the names of the licensed add-ons separated by "|" (GetAaronToDanLookup
    /// maps add-on codes to them); a feature is on when its name is there.
    /// </summary>
    public static class SPFeatures
    {
        public enum SPVariant
        {
            Underground, SpatchPlusStandard, SpatchPlusProfessional, SpatchPlusPremier, SP5Field, OEXvant, SPQuarry, HSP
        }

        private static readonly string[] FeatureNames =
        {
            nameof(AdvLoadingRules), nameof(AdvHoleLayout), nameof(AdvDrilling), nameof(StrataBlasting), nameof(UseHorizons),
            nameof(UseMWD), nameof(Allow12Intercepts), nameof(UseMaterialType), nameof(PyrotechnicsOnly), nameof(AllowLoggerII),
            nameof(AllowWebGen100), nameof(AllowWebGen200)
        };

        public static SPVariant Variant { get; set; } = SPVariant.Underground;
        public static string CosmosFeatures { get; set; } = "";

        public static string AppDisplayName => Application.ProductName;

        public static bool AdvLoadingRules => Has(nameof(AdvLoadingRules));
        public static bool AdvHoleLayout => Has(nameof(AdvHoleLayout));
        public static bool AdvDrilling => Has(nameof(AdvDrilling));
        public static bool StrataBlasting => Has(nameof(StrataBlasting));
        public static bool UseHorizons => Has(nameof(UseHorizons));
        public static bool UseMWD => Has(nameof(UseMWD));
        public static bool Allow12Intercepts => Has(nameof(Allow12Intercepts));
        public static bool UseMaterialType => Has(nameof(UseMaterialType));
        public static bool PyrotechnicsOnly => Has(nameof(PyrotechnicsOnly));
        public static bool AllowLoggerII => Has(nameof(AllowLoggerII));
        public static bool AllowWebGen100 => Has(nameof(AllowWebGen100));
        public static bool AllowWebGen200 => Has(nameof(AllowWebGen200));

        /// <summary>
        /// Licence add-on codes ("spu_" and the feature name in lower case) to feature names.
        /// </summary>
        public static Dictionary<string, string> GetAaronToDanLookup()
        {
            Dictionary<string, string> lookup = new Dictionary<string, string>();
            foreach (string name in FeatureNames)
                lookup.Add("spu_" + name.ToLowerInvariant(), name);
            return lookup;
        }

        private static bool Has(string feature)
        {
            return ("|" + CosmosFeatures + "|").Contains("|" + feature + "|");
        }
    }
}
