using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using Calnoza.Utils.IO;
using Cosmos.Authentication;
using DevExpress.XtraEditors;
using Galmevo.SPCosmos.Services;
using Galmevo.SPUground.Cosmos;
using Galmevo.SPUground.Cosmos.XApi;
using Galmevo.SPUground.Properties;
using Newtonsoft.Json;

namespace Galmevo.SPUground.CountryResources
{
    /// <summary>
    /// The country whose products a blast uses when it has no site, and the country products saved
    /// on this computer (a file per country beside the cached sites' products).
    /// </summary>
    public static class CountrySupport
    {
        private const string PREF_COUNTRY_CODE = "Cosmos/CountryCode";

        /// <summary>The chosen country's three-letter code; at first the country this computer is set to.</summary>
        public static string CountryCode
        {
            get { return PreferenceMgr.UserData.asString(PREF_COUNTRY_CODE, RegionInfo.CurrentRegion.ThreeLetterISORegionName); }
            set { PreferenceMgr.UserData.SetValue(PREF_COUNTRY_CODE, value); }
        }

        public static string CountryName => CountryCodeToName(CountryCode);

        public static string CountryCodeToName(string countryCode)
        {
            return Country.List.FirstOrDefault(c => c.ThreeLetterCode == countryCode)?.Name ?? countryCode;
        }

        private static string CacheFolder => Path.Combine(CosmosProductMgr.GetProductCacheFolderName(), "Countries");

        private static string CacheFile(string countryCode) => Path.Combine(CacheFolder, countryCode + "." + CosmosProductMgr.PRODUCT_FILE_EXT);

        public static bool CachedDataExists()
        {
            return !string.IsNullOrEmpty(CountryCode) && File.Exists(CacheFile(CountryCode));
        }

        /// <summary>The codes of the countries whose products are saved on this computer.</summary>
        public static string[] CachedCountryCodes()
        {
            return Directory.Exists(CacheFolder) ? Directory.GetFiles(CacheFolder, "*." + CosmosProductMgr.PRODUCT_FILE_EXT).Select(Path.GetFileNameWithoutExtension).ToArray() : new string[0];
        }

        /// <summary>The saved products of the chosen country; null when none are saved.</summary>
        public static ProductsCacheData GetCachedCountryProdcuts()
        {
            if (!CachedDataExists())
                return null;
            return JsonConvert.DeserializeObject<ProductsCacheData>(File.ReadAllText(CacheFile(CountryCode)), CosmosProductMgr.getJsonSerializerSettingsRead());
        }

        /// <summary>
        /// Signs in, fetches the chosen country's products and saves them; false, having told the
        /// user why, when that fails.
        /// </summary>
        public static async Task<bool> TrySaveCountryResources(IWin32Window parent)
        {
            try
            {
                LoginResult login = await CosmosAuthenticator.Instance.AuthenticateWithUserLogin(parent, true);
                if (login.Status != LoginResultStatus.Success && login.Status != LoginResultStatus.LOGIN_SUCCESS_USING_CACHE)
                {
                    if (login.Status != LoginResultStatus.Cancelled && login.Status != LoginResultStatus.LOGIN_FAILED_USER_CANCELLED)
                        XtraMessageBox.Show(parent, login.Error, strResources.stError, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return false;
                }
                string countryCode = CountryCode;
                var data = new ProductsCacheData(Guid.Empty, CountryCodeToName(countryCode), CosmosConfiguration.Environment.ToString(),
                                                 await ProductService.GetCountryProducts(countryCode), countryCode);
                Directory.CreateDirectory(CacheFolder);
                File.WriteAllText(CacheFile(countryCode), JsonConvert.SerializeObject(data, CosmosProductMgr.getJsonSerializerSettingsWrite()));
                return true;
            }
            catch (Exception ex)
            {
                ex.HandleException(true, "Country products", parent);
                return false;
            }
        }
    }
}
