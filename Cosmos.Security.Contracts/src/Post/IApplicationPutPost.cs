/*
 * Members shared by application request bodies: a name, a code, an addon list, and the latest and
 * minimum supported version strings.
 */
using System.Collections.Generic;

namespace Cosmos.Security.Contracts.Post
{
    public interface IApplicationPutPost
    {
        string Name { get; set; }
        string Code { get; set; }
        List<string> Addons { get; set; }
        string LatestVersion { get; set; }
        string MinimumSupportedVersion { get; set; }
    }
}
