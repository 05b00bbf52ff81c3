/*
 * Event recording an accepted user invitation with its Id, a reference Id, an inviter code and the
 * acceptance time.
 */
using System;

namespace Cosmos.Security.Contracts.Events
{
    public class UserInvitationAccepted
    {
        public Guid UserInvitationId { get; set; }
        public Guid ReferenceId { get; set; }
        public string UserInviterCode { get; set; }
        public DateTime DateAccepted { get; set; }
    }
}
