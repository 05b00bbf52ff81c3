/*
 * User restoration event adding nothing beyond the UserSaved members.
 */
namespace Cosmos.Security.Contracts.Events
{
    public class UserUndeleted : UserSaved
    {
    }
}
