/*
 * Username and password pair for a service user, both plain strings.
 */
namespace Cosmos.Security.Contracts.Get
{
    public class ServiceUserCredentials
    {
        public string Username { get; set; } 
        public string Password { get; set; } 
    }
}
