using System;

namespace Cosmos.Security.Contracts.Get
{
    /// <summary>
    /// One row of a user listing.
    /// </summary>
    public class UserListItem
    {
        public Guid Id { get; set; }
        public string Username { get; set; }
        public AccountType AccountType { get; set; }
        public bool IsDeleted { get; set; }
    }
}
