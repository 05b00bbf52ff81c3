/*
 * Caches each site's product list as a JSON file in an application-data folder chosen by the
 * current Cosmos environment, and rebuilds the resource manager's site resources from that list.
 * RefreshProducts writes the incoming list with SaveProducts and then reads it back through
 * LoadSiteProductsFromCache, so the loaded resources come from the file on disk. Every load path
 * clears the site resources and passes each non-deleted product to UpdateProduct, which validates
 * it by type and maps it into the manager; then it ensures stemming exists. Unless DebugMode is
 * set, most methods recompute the static ProductCacheFolderName from the current environment on
 * each call. Writing and reading use separate serializer settings.
 */
using System;
using System.IO;
using System.Linq;
using Cosmos.Products.Contracts.Get;
using Cosmos.Products.Contracts.Get.Variants;
using System.Collections.Generic;
using System.Windows.Forms;
using Galmevo.CommonDesign;
using Galmevo.RMLibrary;
using Galmevo.SPReporting;
using Galmevo.SPUground.Classes;
using Galmevo.SPUground.Properties;
using Galmevo.SPUground.CountryResources;
using Calnoza.Utils;
using Calnoza.WinForms;
using Cosmos.Authentication;
using Cosmos.Products.Contracts;
using Cosmos.Products.Contracts.Serialization;
using Newtonsoft.Json;

namespace Galmevo.SPUground.Cosmos.XApi
{
    /// <summary>
    /// Stateless apart from its public static fields, so every caller shares the same cache folder
    /// and DebugMode setting.
    /// </summary>
    public class CosmosProductMgr
    {
        /// <summary>
        /// Subfolder names for each environment, which GetProductCacheFolderName passes to the
        /// application-data folder helper; the first uses an escaped backslash and the others use
        /// verbatim strings, but all three give the same separator.
        /// </summary>
        public static string ALPHA_PRODUCTS_CACHE = "Products\\Alpha";
        public static string BETA_PRODUCTS_CACHE = @"Products\Beta";
        public static string PRODUCTION_PRODUCTS_CACHE = @"Products\Prod";
        /// <summary>
        /// Holds no leading dot, so callers either add "." themselves or pass it to
        /// Path.ChangeExtension.
        /// </summary>
        public static string PRODUCT_FILE_EXT = "dat";
        /// <summary>
        /// When true, methods keep whatever ProductCacheFolderName currently holds instead of
        /// recomputing it, so a caller can point the cache at another folder by setting both
        /// fields.
        /// </summary>
        public static bool DebugMode = false;

        /// <summary>
        /// Set once when the type is first used, from the environment at that moment; later calls
        /// refresh it unless DebugMode is on.
        /// </summary>
        public static string ProductCacheFolderName = GetProductCacheFolderName();

        /// <summary>
        /// Counts the cached files without reading them, so a corrupt file still counts; any
        /// exception while listing, such as a missing folder, gives 0.
        /// </summary>
        public static int GetSiteCount()
        {
            if (!DebugMode)
                ProductCacheFolderName = GetProductCacheFolderName();
            try {
                string[] files = Directory.GetFiles(ProductCacheFolderName, "*." + PRODUCT_FILE_EXT);
                return files.Length;
            }
            catch {
                return 0;
            }
        }

        /// <summary>
        /// Builds one entry per cached file and appends the file's last-write time after three
        /// spaces to the site name for display. BlastIQEnvironment and CountryCode are left unset.
        /// If any single file fails to read or parse, the list is cleared, so the caller gets an
        /// empty array rather than a partial one.
        /// </summary>
        public static CachedSite[] GetSiteList()
        {
            if (!DebugMode)
                ProductCacheFolderName = GetProductCacheFolderName();
            var cachedSites = new List<CachedSite>();

            try {
                string[] files = Directory.GetFiles(ProductCacheFolderName, "*." + PRODUCT_FILE_EXT);

                foreach (string file in files) {
                    DateTime lastmod = File.GetLastWriteTime(file);

                    string json = File.ReadAllText(file);
                    var data = JsonConvert.DeserializeObject<ProductsCacheData>(json, getJsonSerializerSettingsRead());
                    cachedSites.Add(new CachedSite { SiteId = data.SiteID, SiteName = data.SiteName + "   " + lastmod.ToString()});
                }
            }
            catch {
                cachedSites.Clear();
            }
            return cachedSites.ToArray();
        }


        /// <summary>
        /// Returns without writing when products is null, the guid is empty or the name is null or
        /// empty. Otherwise it overwrites any earlier cache for that site and records the current
        /// environment. Write exceptions are not caught and reach the caller.
        /// </summary>
        public static void SaveProducts(Guid siteGuid, string siteName, SiteProductsArray products, string countryCode)
        {
            if (!DebugMode)
                ProductCacheFolderName = GetProductCacheFolderName();
            if (products == null || siteGuid.Equals(Guid.Empty) || string.IsNullOrEmpty(siteName))
                return;

            var data = new ProductsCacheData(siteGuid, siteName, CosmosConfiguration.Environment.ToString(), products, countryCode);
            string json = JsonConvert.SerializeObject(data, getJsonSerializerSettingsWrite());
            // For a site guid, Path.Combine gives "folder\guid" and ChangeExtension appends
            // ".dat"; a guid string has no dot, so nothing is replaced.
            File.WriteAllText(Path.ChangeExtension(Path.Combine(ProductCacheFolderName, siteGuid.ToString()), PRODUCT_FILE_EXT), json);
        }

        /// <summary>
        /// Returns null for an empty guid or a missing file. Unlike GetSiteList, read and parse
        /// exceptions are not caught here.
        /// </summary>
        public static ProductsCacheData GetCosmosProducts(Guid siteGuid)
        {
            if (!DebugMode)
                ProductCacheFolderName = GetProductCacheFolderName();
            if (siteGuid.Equals(Guid.Empty))
                return null;

            // Builds the same path as SaveProducts, by concatenation instead of ChangeExtension.
            string fileName = Path.Combine(ProductCacheFolderName, siteGuid.ToString() + "." + PRODUCT_FILE_EXT);
            if (File.Exists(fileName)) {
                string json = File.ReadAllText(fileName);
                var data = JsonConvert.DeserializeObject<ProductsCacheData>(json, getJsonSerializerSettingsRead());
                return data;
            }
            return null;
        }

        /// <summary>
        /// Loads straight from the given array without using the cache. It returns false and leaves
        /// the manager untouched when the array is null or holds no products. Site name and guid
        /// come from the current blast's Cosmos settings when present; otherwise it uses the
        /// unknown-site name and a null guid.
        /// </summary>
        public static bool LoadProducts(SiteProductsArray products, RMResourceMgr mgr, List<string> problems, ref int numUpdated)
        {
            if (products == null || products.Products.Count == 0)
                return false;

            string site = BaseResource.UNKNOWN_SITE;
            Guid? siteGuid = null;
            if (BlastContext.Context != null && BlastContext.Context.BlastHeader.CosmosSettings != null) {
                site = BlastContext.Context.BlastHeader.CosmosSettings.SiteName;
                siteGuid = BlastContext.Context.BlastHeader.CosmosSettings.SiteID;
            }

            // Will remove all site products and add them back back without risking suplicates.
            mgr.ClearSiteResources();

            foreach (Product p in products.Products) {
                if (p.IsDeleted)
                    continue;
                // Validation messages collect in problems, and the mapper increments numUpdated
                // for products it adds or updates.
                UpdateProduct(mgr, p, problems, ref numUpdated, site, siteGuid);
            }

            // Runs after every product has been added, so it sees the complete rebuilt set.
            mgr.EnsureSiteStemmingExists();
            return true;
        }

        /// <summary>
        /// When no cache file exists, it returns false with all out values null and does not clear
        /// the manager. Country resources are switched off before the lookup, so that change stays
        /// even when the lookup fails.
        /// </summary>
        public static bool LoadSiteProductsFromCache(RMResourceMgr mgr, Guid siteId, List<string> problems, ref int numUpdated, out string siteName, out string environment, out string countryCode)
        {
            siteName = null;
            environment = null;
            countryCode = null;

            // Important we force lookup based on site, otherwise resources not loaded
            mgr.UseCountryResources= false;

            ProductsCacheData data = GetCosmosProducts(siteId);
            if (data == null)
                return false;

            siteName = data.SiteName;
            // Environment and country code come from what was recorded when the file was saved,
            // not from the current configuration.
            environment = data.BlastIQEnvironment;
            countryCode = data.CountryCode;

            // Will remove all site products and add them back back without risking suplicates.
            mgr.ClearSiteResources();

            foreach (Product p in data.Products.Products) {
                if (p.IsDeleted)
                    continue;
                // Uses the cached site name and the requested id, not the blast context as
                // LoadProducts does.
                UpdateProduct(mgr, p, problems, ref numUpdated, siteName, siteId);
            }

            mgr.EnsureSiteStemmingExists();
            return true;
        }

        /// <summary>
        /// Works only when the manager already uses country resources and a country code is set.
        /// The data comes from the CountrySupport cache, so countryCode only supplies the display
        /// name passed to the mapper. environment is set to null on entry, so its incoming value is
        /// ignored. Unlike the site path, this method applies exclusions itself.
        /// </summary>
        public static bool LoadCountryProductsFromCache(string countryCode, RMResourceMgr mgr, List<string> problems, ref int numUpdated, ref string environment)
        {
            environment = null;
            if (!mgr.UseCountryResources || string.IsNullOrEmpty(CountrySupport.CountryCode))
                return false;

            ProductsCacheData data = CountrySupport.GetCachedCountryProdcuts();
            if (data == null)
                return false;

            environment = data.BlastIQEnvironment;

            // Will remove all site products and add them back back without risking suplicates.
            mgr.ClearSiteResources();

            foreach (Product p in data.Products.Products) {
                if (p.IsDeleted)
                    continue;
                // Country products carry Guid.Empty instead of a site guid.
                UpdateProduct(mgr, p, problems, ref numUpdated, CountrySupport.CountryCodeToName(countryCode), Guid.Empty);
            }

            mgr.EnsureSiteStemmingExists();
            mgr.ApplyExclusions();
            return true;
        }

        // Obtain resources from new products list.
        public static bool RefreshProducts(SiteProductsArray products)
        {
            SPUGBlast spBlast = BlastContext.Context as SPUGBlast;
            if (spBlast == null || spBlast.BlastHeader.CosmosSettings == null)
                return false;
            return RefreshProducts(spBlast.BlastHeader.CosmosSettings.SiteID, spBlast.BlastHeader.CosmosSettings.SiteName, spBlast.BlastHeader.CosmosSettings.CountryCode, products);
        }

        /// <summary>
        /// The problems list and update count are created locally and dropped afterwards, though
        /// the full overload still logs each problem.
        /// </summary>
        public static bool RefreshProducts(Guid siteID, string siteName, string countryCode, SiteProductsArray products)
        {
            List<string> problems = new List<string>();
            int numUpdated = 0;
            return RefreshProducts(siteID, siteName, countryCode, products, problems, ref numUpdated);
        }

        /// <summary>
        /// Saving comes before loading, so the manager is rebuilt from the file. If SaveProducts
        /// returns early, for example when products is null, the load reads any earlier cache for
        /// that site, or returns false if there is none.
        /// </summary>
        public static bool RefreshProducts(Guid siteID, string siteName, string countryCode, SiteProductsArray products, List<string> problems, ref int numUpdated)
        {
            bool loaded = true;

            SPUGBlast spBlast = BlastContext.Context as SPUGBlast;
            if (spBlast == null)
                return false;

            SaveProducts(siteID, siteName, products, countryCode);

            RMResourceMgr mgr = spBlast.Resources;
            string siteNameFound = null;
            string environment = null;
            string wipeCountryCode = null;

            loaded = LoadSiteProductsFromCache(mgr, siteID, problems, ref numUpdated, out siteNameFound, out environment, out wipeCountryCode);

            // Every entry is logged, including any the caller had already put in problems before
            // this call.
            if (problems.Count > 0) {
                foreach (string s in problems)
                    AppUtils.LogWarning("Cosmos product synchronise warning: " + s, null);
            }
            // Exclusions are applied even when the load returned false and the manager was not
            // rebuilt.
            mgr.ApplyExclusions();
            return loaded;
        }

        /// <summary>
        /// Dispatches on product.Type and casts to the matching subclass, so a Type that disagrees
        /// with the object's runtime class throws InvalidCastException. A product that fails
        /// validation is skipped, and types not listed here are ignored with no message.
        /// </summary>
        public static void UpdateProduct(RMResourceMgr mgr, Product product, List<string> problems, ref int numUpdated, string siteName, Guid? siteGuid)
        {
            switch (product.Type) {
                case ProductType.Bulk:
                    {
                        if (!CosmosProductValidator.ValidateBulk((Bulk)product, problems))
                            break;
                        CosmosProductMapper.AddorUpdateBulk(mgr, (Bulk)product, ref numUpdated, siteName, siteGuid);
                        break;
                    }

                case ProductType.Air:
                    {
                        if (!CosmosProductValidator.ValidateAir((Air)product, problems))
                            break;
                        CosmosProductMapper.AddorUpdateAir(mgr, (Air)product, ref numUpdated, siteName, siteGuid);
                        break;
                    }

                case ProductType.Stemming:
                    {
                        if (!CosmosProductValidator.ValidateStemming((Stemming)product, problems))
                            break;
                        CosmosProductMapper.AddorUpdateStemming(mgr, (Stemming)product, ref numUpdated, siteName, siteGuid);
                        break;
                    }

                case ProductType.Booster:
                    {
                        if (!CosmosProductValidator.ValidateBooster((Booster)product, problems))
                            break;
                        CosmosProductMapper.AddorUpdateBooster(mgr, (Booster)product, ref numUpdated, siteName, siteGuid);
                        break;
                    }

                case ProductType.Packaged:
                    {
                        if (!CosmosProductValidator.ValidatePackaged((Packaged)product, problems))
                            break;
                        CosmosProductMapper.AddorUpdatePackaged(mgr, (Packaged)product, ref numUpdated, siteName, siteGuid);
                        break;
                    }

                case ProductType.CombinationDetonator:
                    {
                        if (!CosmosProductValidator.ValidateCombinationDetonator((CombinationDetonator)product, problems))
                            break;
                        CosmosProductMapper.AddorUpdateCombinationDetonator(mgr, (CombinationDetonator)product, ref numUpdated, siteName, siteGuid);
                        break;
                    }

                case ProductType.DetonatingCord:
                    {
                        if (!CosmosProductValidator.ValidateDetonatingCord((DetonatingCord)product, problems))
                            break;
                        CosmosProductMapper.AddorUpdateDetonatingCord(mgr, (DetonatingCord)product, ref numUpdated, siteName, siteGuid);
                        break;
                    }

                case ProductType.Detonator:
                    {
                        if (!CosmosProductValidator.ValidateDetonator((Detonator)product, problems))
                            break;
                        CosmosProductMapper.AddorUpdateDetonator(mgr, (Detonator)product, ref numUpdated, siteName, siteGuid);
                        break;
                    }

                case ProductType.HarnessWire:
                    {
                        if (!CosmosProductValidator.ValidateHarnessWire((HarnessWire)product, problems))
                            break;
                        CosmosProductMapper.AddorUpdateHarnessWire(mgr, (HarnessWire)product, ref numUpdated, siteName, siteGuid);
                        break;
                    }

                case ProductType.Msc:
                    {
                        if (!CosmosProductValidator.ValidateMsc((Msc)product, problems))
                            break;
                        CosmosProductMapper.AddorUpdateMsc(mgr, (Msc)product, ref numUpdated, siteName, siteGuid);
                        break;
                    }

                case ProductType.SurfaceConnector:
                    {
                        if (!CosmosProductValidator.ValidateSurfaceConnector((SurfaceConnector)product, problems))
                            break;
                        CosmosProductMapper.AddorUpdateSurfaceConnector(mgr, (SurfaceConnector)product, ref numUpdated, siteName, siteGuid);
                        break;
                    }

                // Same rule as the other cases, written as a positive test.
                case ProductType.WirelessAssembly:
                    {
                        if (CosmosProductValidator.ValidateWirelessAssembly((WirelessAssembly)product, problems))
                            CosmosProductMapper.AddorUpdateWirelessAssembly(mgr, (WirelessAssembly)product, ref numUpdated, siteName, siteGuid);
                        break;
                    }
            }
        }

        /// <summary>
        /// Beta and Prod have their own folders; every other environment value, including Alpha,
        /// maps to the alpha folder.
        /// </summary>
        public static string GetProductCacheFolderName()
        {
            switch (CosmosConfiguration.Environment) {
                case CosmosEnvironment.Beta:
                    return CalnozaWinUtils.AppDataFolder(BETA_PRODUCTS_CACHE, false);
                case CosmosEnvironment.Prod:
                    return CalnozaWinUtils.AppDataFolder(PRODUCTION_PRODUCTS_CACHE, false);
                default:
                    return CalnozaWinUtils.AppDataFolder(ALPHA_PRODUCTS_CACHE, false);
            }
        }

        /// <summary>
        /// Settings for reading cache files. ReferenceLoopHandling affects only serializing, so it
        /// has no effect on reads. The converter list adds a further enum converter that the write
        /// settings do not use.
        /// </summary>
        public static JsonSerializerSettings getJsonSerializerSettingsRead()
        {
            JsonSerializerSettings settings;
            settings = new JsonSerializerSettings();
            // ProductsCacheData has no parameterless constructor, so Json.NET builds it through
            // its public constructor by matching parameter names to JSON properties and then sets
            // any remaining properties, such as BlastIQEnvironment, through their setters.
            settings.ConstructorHandling = ConstructorHandling.AllowNonPublicDefaultConstructor;
            settings.DateFormatHandling = DateFormatHandling.IsoDateFormat;
            settings.DateTimeZoneHandling = DateTimeZoneHandling.Utc;
            settings.NullValueHandling = NullValueHandling.Include;
            settings.ReferenceLoopHandling = ReferenceLoopHandling.Serialize;
            settings.ContractResolver = new Microsoft.Rest.Serialization.ReadOnlyJsonContractResolver();   // box reads only not writes
            settings.Converters = new JsonConverter[] {
                new Microsoft.Rest.Serialization.Iso8601TimeSpanConverter(),
                new Newtonsoft.Json.Converters.StringEnumConverter(),
                new ProductJsonCreationConverter(), new SPCosmos.Classes.UnknownStringEnumConverter()
        };
            return settings;
        }

        /// <summary>
        /// Settings for writing: camel-case property names, enums as strings, time spans in ISO
        /// 8601 and dates in ISO format as UTC.
        /// </summary>
        public static JsonSerializerSettings getJsonSerializerSettingsWrite()
        {
            JsonSerializerSettings settings;
            settings = new JsonSerializerSettings();
            settings.ConstructorHandling = ConstructorHandling.AllowNonPublicDefaultConstructor;
            settings.DateFormatHandling = DateFormatHandling.IsoDateFormat;
            settings.DateTimeZoneHandling = DateTimeZoneHandling.Utc;
            settings.NullValueHandling = NullValueHandling.Include;
            settings.ContractResolver = new Newtonsoft.Json.Serialization.CamelCasePropertyNamesContractResolver();
            settings.Converters = new JsonConverter[] {
                new Microsoft.Rest.Serialization.Iso8601TimeSpanConverter(),
                new Newtonsoft.Json.Converters.StringEnumConverter(),
                new ProductJsonCreationConverter()
        };
            return settings;
        }
    }

    /// <summary>
    /// One instance is written per site file; SiteID also gives the file name.
    /// </summary>
    [Serializable]
    public class ProductsCacheData
    {
        public Guid SiteID { get; set; }

        public string SiteName { get; set; }
        public string BlastIQEnvironment { get; set; }
        public string CountryCode { get; set; }

        public SiteProductsArray Products { get; set; }

        public ProductsCacheData(Guid siteId, string siteName, string environment, SiteProductsArray products, string countryCode)
        {
            SiteID = siteId;
            SiteName = siteName;
            Products = products;
            BlastIQEnvironment = environment;
            CountryCode = countryCode;
        }
    }

    /// <summary>
    /// Display entry for one cached site, as built by GetSiteList.
    /// </summary>
    public class CachedSite
	{
        public string SiteName { get; set; }
        public Guid SiteId { get; set; }

        // Helpers for obtaining as dropdown
		public string Text { get { return SiteName; } }
		public string Value { get { return SiteId.ToString(); } }
        public string BlastIQEnvironment { get; set; } // Indicates the environment that these cached products were requested in (prod, beta, alpha)
        public string CountryCode { get; set; }

        public override string ToString()
        {
            // Prefixes the localised resource text to the site name, which from GetSiteList
            // already includes the file time.
            return Galmevo.SPUground.Properties.strResources.stSiteProducts + SiteName;
        }
    }

    /// <summary>
    /// Only the name check adds a message to problems. Rejections for having no live variant or too
    /// low a density return false silently, so those products drop out of the load with no warning
    /// logged. A null Variants collection would throw.
    /// </summary>
    public class CosmosProductValidator
    {
        /// <summary>
        /// Fails on a null or empty name and records "Product &lt;id&gt; has no name".
        /// </summary>
        private static bool ValidateBaseData(Product product, List<string> problems)
        {
            bool passed = true;
            if (string.IsNullOrEmpty(product.Name)) {
                problems.Add("Product " + product.Id + " has no name");
                passed = false;
            }
            return passed;
        }

        public static bool ValidateBulk(Bulk product, List<string> problems)
        {
            return ValidateBaseData(product, problems);
        }
        public static bool ValidateAir(Air product, List<string> problems)
        {
            return ValidateBaseData(product, problems);
        }
        public static bool ValidateStemming(Stemming product, List<string> problems)
        {
            return ValidateBaseData(product, problems);
        }
        public static bool ValidateBooster(Booster product, List<string> problems)
        {
            if (!ValidateBaseData(product, problems))
                return false;
            // Rejects the product when every variant is deleted or there are none.
            if (!product.Variants.Any(r => !r.IsDeleted))
                return false;
            return true;
        }
        public static bool ValidatePackaged(Packaged product, List<string> problems)
        {
            if (!ValidateBaseData(product, problems))
                return false;
            if (!product.Variants.Any(r => !r.IsDeleted))
                return false;
            // Density must be at least 0.001: 0.0005, zero and negatives are rejected, and 0.001
            // passes.
            if (product.Density < 0.001M)
                return false;
            return true;
        }
        public static bool ValidateCombinationDetonator(CombinationDetonator product, List<string> problems)
        {
            if (!ValidateBaseData(product, problems))
                return false;
            if (!product.Variants.Any(r => !r.IsDeleted))
                return false;
            return true;
        }
        public static bool ValidateDetonatingCord(DetonatingCord product, List<string> problems)
        {
            if (!ValidateBaseData(product, problems))
                return false;
            if (!product.Variants.Any(r => !r.IsDeleted))
                return false;
            return true;
        }
        public static bool ValidateDetonator(Detonator product, List<string> problems)
        {
            if (!ValidateBaseData(product, problems))
                return false;
            if (!product.Variants.Any(r => !r.IsDeleted))
                return false;
            return true;
        }
        public static bool ValidateHarnessWire(HarnessWire product, List<string> problems)
        {
            if (!ValidateBaseData(product, problems))
                return false;
            if (!product.Variants.Any(r => !r.IsDeleted))
                return false;
            return true;
        }
        public static bool ValidateMsc(Msc product, List<string> problems)
        {
            if (!ValidateBaseData(product, problems))
                return false;
            if (!product.Variants.Any(r => !r.IsDeleted))
                return false;
            return true;
        }
        public static bool ValidateSurfaceConnector(SurfaceConnector product, List<string> problems)
        {
            if (!ValidateBaseData(product, problems))
                return false;
            if (!product.Variants.Any(r => !r.IsDeleted))
                return false;
            return true;
        }

        /// <summary>
        /// Like Bulk, Air and Stemming, this checks only the name; variants are not checked.
        /// </summary>
        public static bool ValidateWirelessAssembly(WirelessAssembly product, List<string> problems)
        {
            return ValidateBaseData(product, problems);
        }
    }
}
