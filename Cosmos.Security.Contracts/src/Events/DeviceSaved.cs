/*
 * Abstract base shared by the device events, holding one device's complete state so that the
 * created, updated, deleted and undeleted events all carry the same fields; because it is
 * abstract, it cannot itself be instantiated.
 */
using System;

namespace Cosmos.Security.Contracts.Events
{
    public abstract class DeviceSaved
    {
        public Guid Id { get; set; }
        public Guid SiteId { get; set; }
        public DeviceType Type { get; set;}
        public string Name { get; set; }
        public string ComputerName { get; set; }
        public string ServiceUserUsername { get; set; }
        public bool NonBillable { get; set; }
        public string ApplicationVersion { get; set; }
        public bool IsDeleted { get; set; }
        public DateTime DateCreated { get; set; }
        public DateTime DateModified { get; set; }
    }
}
