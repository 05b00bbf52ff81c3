/*
 * Wraps LicenseUser entries in a list that starts empty rather than null.
 */
using System.Collections.Generic;

namespace Cosmos.Security.Contracts.Get
{
    public class LicenseUserArray
    {
        public List<LicenseUser> Users { get; set; } = new List<LicenseUser>();

    }
}
