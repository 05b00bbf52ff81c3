/*
 * Wraps bare site Guids in a list that starts empty.
 */
using System;
using System.Collections.Generic;

namespace Cosmos.Security.Contracts.Get
{
    public class SiteIdList
    {
        public List<Guid> SiteIds { get; set; } = new List<Guid>();
    }
}
