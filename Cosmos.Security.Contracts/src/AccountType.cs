/*
 * Enumerates account kinds as explicit integers from 0 to 5, with Unknown set apart at -1.
 */
using System;

namespace Cosmos.Security.Contracts
{
    public enum AccountType
    {
        Unknown = -1,
        Galmevo = 00,
        ServiceUser = 01,
        [Obsolete("This type is obsolete and no longer supported")]
        GalmevoExternalAD = 02,
        Customer = 03,
        CustomerSso = 04,
        ServicePrincipal = 05
    }
}
