/*
 * Wraps SiteUserInvitation entries in a list initialized empty, not null.
 */
using System.Collections.Generic;

namespace Cosmos.Security.Contracts.Get
{
    public class SiteUserInvitationArray
    {
        public List<SiteUserInvitation> Invitations { get; set; } = new List<SiteUserInvitation>();
    }
}
