/*
 * Wraps SiteServiceUser entries in a list that starts empty.
 */
using System.Collections.Generic;

namespace Cosmos.Security.Contracts.Get
{
    public class SiteServiceUserArray
    {
        public List<SiteServiceUser> ServiceUsers { get; set; } = new List<SiteServiceUser>();
    }

}
