/*
 * Named site group reference; the Events.Model type with this name holds only an Id.
 */
using System;

namespace Cosmos.Security.Contracts.Get
{
    public class SiteSiteGroup
    {
        public Guid Id { get; set; }
        public string Name { get; set; }
    }
}
