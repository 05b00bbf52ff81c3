/*
 * Members that a license request body must expose: addons, seat count, commercial status and
 * expiry date.
 */
using System;
using System.Collections.Generic;

namespace Cosmos.Security.Contracts.Post
{
    public interface ILicensePutPost
    {
        List<string> Addons { get; set; }
        int Seats { get; set; }
        CommercialStatus CommercialStatus { get; set; }
        DateTime ExpiryDate { get; set; }
    }
}
