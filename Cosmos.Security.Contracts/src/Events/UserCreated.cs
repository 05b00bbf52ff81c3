/*
 * User creation event that adds a welcome email flag, true unless it is explicitly set to false.
 */
namespace Cosmos.Security.Contracts.Events
{
    public class UserCreated : UserSaved
    {
        public bool SendWelcomeEmail { get; set; } = true;
    }
    
}
