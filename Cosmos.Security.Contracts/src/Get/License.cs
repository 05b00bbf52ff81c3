using System;
using System.Collections.Generic;

namespace Cosmos.Security.Contracts.Get
{
    /// <summary>
    /// Full licence record; Addons has no initialiser, so it stays null unless set or deserialised.
    /// </summary>
    public class License
    {
        public Guid Id { get; set; }
        public Guid ApplicationId { get; set; }
        public string ApplicationName { get; set; }
        public ApplicationType ApplicationType { get; set; }
        public List<string> Addons { get; set; }
        public int Seats { get; set; }
        public int ConsumedSeats { get; set; }
        /// <summary>
        /// GalmevoOnly is a plain flag here; the shown code sets no rule tying it to
        /// CommercialStatus.
        /// </summary>
        public bool GalmevoOnly { get; set; }
        public CommercialStatus CommercialStatus { get; set; }
        public DateTime ExpiryDate { get; set; }
        public DateTime DateCreated { get; set; }
        public DateTime DateModified { get; set; }
        public bool IsDeleted { get; set; }
        public string Notes { get; set; }
    }
}
