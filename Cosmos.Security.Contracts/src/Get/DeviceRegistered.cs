/*
 * Registration result giving a device Id, a username and password, and the site's type.
 */
using System;

namespace Cosmos.Security.Contracts.Get
{
    public class DeviceRegistered
    {
        public Guid DeviceId { get; set; }
        public string Username { get; set; }
        public string Password { get; set; }
        public SiteType SiteType { get; set; }
    }
}
