namespace QuateLio
{
    /// <summary>
    /// The result of testing a web service call (see <see cref="WebServiceConnector.TestConnection"/> and <see cref="WebServiceConnector.TestConnectionToLastWebService"/>).
    /// </summary>
    public enum WebServiceConnectorTestResult
    {
        /// <summary>
        /// The connector successfully connected to the service, and received a valid response.
        /// </summary>
        CouldConnect = 0,
        /// <summary>
        /// The connector could ping the domain (and port) hosting the service, but could not connect to the service.
        /// </summary>
        CouldPingButNotConnect = 1,
        /// <summary>
        /// Unable to either connect to or ping the host.
        /// </summary>
        CouldNotConnectOrPing = 2,
        /// <summary>
        /// The connector could connect to the end point, but the response wasn't in valid schema.
        /// </summary>
        CouldConnectButResponseMalformed = 3,
        /// <summary>
        /// Could connect to the service and the response was valid schema but indicated an error at the remote end e.g. web service operation ended up in exception,
        /// user was not authorised, credentials were not provided, ect.
        /// </summary>
        CouldConnectButGotErrorResponse = 4,
        /// <summary>
        /// Other error.
        /// </summary>
        Error = 5
    }
}
