/*
 * Enumerates site kinds as integers 0 to 4, with Unknown at -1.
 */
namespace Cosmos.Security.Contracts
{
    public enum SiteType
    {
        Unknown = -1,
        OpenCut = 00,
        Underground = 01,
        SmallOpenCut = 02,
        Quarry = 03,
        Plant = 04
    }
}
