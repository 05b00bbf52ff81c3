namespace Cosmos.Security.Contracts.Get
{
    /// <summary>
    /// Identity provider settings of a domain.
    /// </summary>
    public class IdpConfig
    {
        public string MetadataUrl { get; set; }
        public string EntityId { get; set; }
        public string ClientId { get; set; }
    }
}
