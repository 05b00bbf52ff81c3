/*
 * Describes one error entry inside an Error: the domain and reason it arose from, a message, and
 * an optional resource id and display name.
 */
using System;

namespace Cosmos.Contracts.Api
{
    [Serializable]
    public class ErrorDetail
    {
        public string Domain { get; set; }
        public string Reason { get; set; }
        public string Message { get; set; }
        public Guid? ResourceId { get; set; }
        public string DisplayResourceName { get; set; }

        public ErrorDetail()
        {
        }
        /// <summary>
        /// The resource id and display name are null when omitted.
        /// </summary>
        public ErrorDetail(string domain, string reason, string message, Guid?  resourceId=default, string displayResourceName = default)
            : this()
        {
            Domain = domain;
            Reason = reason;
            Message = message;
            ResourceId = resourceId;
            DisplayResourceName = displayResourceName;
        }
    }
}
