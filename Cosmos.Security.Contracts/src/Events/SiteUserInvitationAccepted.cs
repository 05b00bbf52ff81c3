/*
 * Event payload for an accepted site invitation, plus a separate class for the optional name and
 * organization details of a new invitee.
 */
using System;

namespace Cosmos.Security.Contracts.Events
{
    public class SiteUserInvitationAccepted
    {
        public Guid Id { get; set; }
        public Guid SiteId { get; set; }
        public string SiteName { get; set; }
        public string Username { get; set; }
        /// <summary>
        /// Computed, not stored: this is true exactly when NewUserDetails is non-null, so assigning
        /// the details is what marks a user as new.
        /// </summary>
        public bool IsNewUser => NewUserDetails != null;
        public SiteUserInvitationNewUserDetails NewUserDetails { get; set; }
        public ResourceRole Role { get; set; }
        public DateTime? DateAccepted { get; set; }
        public string CreatedByUsername { get; set; }
        public DateTime DateCreated { get; set; }
    }

    public class SiteUserInvitationNewUserDetails
    {
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string Organization { get; set; }
    }
}
