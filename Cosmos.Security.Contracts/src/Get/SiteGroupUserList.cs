/*
 * Wraps SiteGroupUser entries in a list initialized empty instead of null.
 */
using System.Collections.Generic;

namespace Cosmos.Security.Contracts.Get
{
    public class SiteGroupUserList
    {
        public List<SiteGroupUser> Users { get; set; } = new List<SiteGroupUser>();
    }

   
}
