/*
 * Ring timing modes whose values 2 and 3 equal those of the matching ItemTimingMode members.
 */
namespace Galmevo.SPUground.Entities
{
    public enum RingTimingMode
    {
        OffsetFromStart = 2,
        OffsetFromLast = 3
    }
}
