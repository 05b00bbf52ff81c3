/*
 * Declares two proxy credential enums: the first chooses among remote proxy modes, and the second
 * chooses network, manual or no credentials.
 */
namespace QuateLio
{
    /// <summary>
    /// Summary description for ProxyCredentialType.
    /// </summary>
    public enum ProxyCredentialType
    {
        AutoRemoteProxy,
        RemoteProxyNetworkCredentials,
        RemoteProxyNewCredentials,
        NoRemoteProxy
    }

    public enum ProxyCredentialType2
    {
        NetworkCredentials,
        ManualCredentials,
        NoCredentials
    }

}
