/*
 * String constants for response types, each equal to its own identifier.
 */
namespace Cosmos.Security.Contracts
{
    public static class ResponseType
    {
        public const string code = "code";
        public const string id_token = "id_token";
    }
}
