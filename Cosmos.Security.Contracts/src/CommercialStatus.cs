/*
 * Enumerates commercial statuses as explicit integers 0 through 10, with Unknown at -1; C# has no
 * octal literals, so 08 and 09 are plain decimal.
 */
namespace Cosmos.Security.Contracts
{
    public enum CommercialStatus
    {
        Unknown = -1,
        Commercial = 00,
        Trial = 01,
        Onboarding = 02,
        Demo = 03,
        GalmevoInternal = 04,
        GalmevoDigital = 05,
        GalmevoJV = 06,
        GalmevoMA = 07,
        Educational = 08,
        Indirect = 09,
        CustomerSandpit = 10
    }
}
