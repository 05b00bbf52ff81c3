/*
 * Document name constants, each equal to its identifier; for example, customer is "customer".
 */
namespace Cosmos.Contracts.Api.Swagger
{
    public static class ExternalApiDocs
    {
        public const string customer = nameof(customer);
        public const string design = nameof(design);
    }
}
