/*
 * Wraps UserListItem entries in a list initialized empty rather than null.
 */
using System.Collections.Generic;

namespace Cosmos.Security.Contracts.Get
{
    public class UserList
    {
        public List<UserListItem> Users { get; set; } = new List<UserListItem>();
    }
}
