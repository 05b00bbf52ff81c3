// Stand-ins for the maker's generated service clients. The licence server always refuses (HTTP 402,
// the status the program reads as a refused or withdrawn licence); the reference-data and product
// services cannot be reached. No call opens a connection.
using System;
using System.Threading;
using System.Threading.Tasks;
using Cosmos.ExternalApi.Contracts.Get;
using Cosmos.Products.Contracts.Get;
using Cosmos.Security.Contracts.Post;
using Cosmos.SiteConfig.Contracts.Get;
using Cosmos.XApi;
using Galmevo.SPCosmos.Client;

namespace Galmevo.SPCosmos.Api
{
    public class DesktopLicensingApi
    {
        const int Refused = 402;

        public DesktopLicensingApi(string basePath)
        {
            BasePath = basePath;
        }

        public string BasePath { get; }

        public Configuration Configuration { get; } = new Configuration();

        public Task<AvailableDesktopLicenseList> AvailableDesktopLicensesAsync() =>
            Task.FromException<AvailableDesktopLicenseList>(Refuse());

        public Task<ApiResponse<DesktopInstallationLicense>> RequestDesktopInstallationWithHttpInfoAsync(Guid siteId, DesktopInstallationLicenseRequest request) =>
            Task.FromException<ApiResponse<DesktopInstallationLicense>>(Refuse());

        public Task<ApiResponse<DesktopInstallationLicense>> ActivateDesktopInstallationWithHttpInfoAsync(Guid siteId, DesktopInstallationLicenseActivation activation,
                                                                                                         CancellationToken cancellationToken = default) =>
            Task.FromException<ApiResponse<DesktopInstallationLicense>>(Refuse());

        public ApiResponse<object> CheckDesktopInstallationIsValidWithHttpInfo(Guid desktopInstallationId) => throw Refuse();

        static ApiException Refuse() => new ApiException(Refused, "The licence server refused the request.");
    }

    public class ReferenceDataApi
    {
        public ReferenceDataApi(string basePath)
        {
            BasePath = basePath;
        }

        public string BasePath { get; }

        public Configuration Configuration { get; } = new Configuration();

        public Task<SiteList> GetSiteListAsync(string name = null, string countryCode = null) => NotReachable<SiteList>();

        public Task<Site> GetSiteAsync(Guid siteId) => NotReachable<Site>();

        public Task<HotGroundSiteConfig> GetHotGroundConfigAsync(Guid siteId) => NotReachable<HotGroundSiteConfig>();

        public Task<SpatialSiteConfig> GetSpatialConfigAsync(Guid siteId) => NotReachable<SpatialSiteConfig>();

        internal static Task<T> NotReachable<T>() =>
            Task.FromException<T>(new ApiException(0, "The service cannot be reached."));
    }
}

namespace Galmevo.SPCosmos.Services
{
    /// <summary>Stand-in for the product download service: it cannot be reached.</summary>
    public static class ProductService
    {
        public static Task<SiteProductsArray> GetProducts(Guid? siteId) => Api.ReferenceDataApi.NotReachable<SiteProductsArray>();

        public static Task<SiteProductsArray> GetCountryProducts(string countryCode) => Api.ReferenceDataApi.NotReachable<SiteProductsArray>();
    }
}
