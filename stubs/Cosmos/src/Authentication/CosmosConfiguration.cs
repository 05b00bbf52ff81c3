// Stand-in for the environment configuration of the maker's cloud-service clients: which of the
// service's environments the program talks to, and the addresses of its services. The addresses are
// on this machine; the stand-in clients never open them.
using System;

namespace Cosmos.Authentication
{
    /// <summary>The service's environments; Prod and Release name the production one, Qa the test one.</summary>
    public enum CosmosEnvironment
    {
        Local,
        Dev,
        Test,
        Qa = Test,
        Beta,
        Production,
        Prod = Production,
        Release = Production
    }

    public static class CosmosConfiguration
    {
        public static CosmosEnvironment Environment { get; set; } = CosmosEnvironment.Production;

        /// <summary>Switches the environment for the rest of the session.</summary>
        public static void ChangeEnvironmentSetting(CosmosEnvironment environment)
        {
            Environment = environment;
        }

        public static Uri DesktopLicensingApiUri() => ServiceUri("desktop-licensing");

        public static Uri ExternalApiUri() => ServiceUri("external");

        static Uri ServiceUri(string service) =>
            new Uri("http://localhost/cosmos/" + Environment.ToString().ToLowerInvariant() + "/" + service + "/");
    }
}
