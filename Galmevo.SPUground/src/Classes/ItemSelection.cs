/*
 * Shared enumerations: which items an operation covers, how a ring's timing is set, and which
 * find-holes request is made.
 */
namespace Galmevo.SPUground.Classes
{
    public enum ItemSelection
    {
        All,
        Visible,
        Selected,
        Loaded
    }

    /// <summary>
    /// OffsetFromStart and OffsetFromLast have ordinals 2 and 3, the same as in RingTimingMode, so
    /// TimeSequenceMgr casts one enum to the other.
    /// </summary>
    public enum ItemTimingMode
    {
        Manual,
        FixedStart,
        OffsetFromStart,
        OffsetFromLast,
        Invalid
    }

    public enum NotificationFindHolesRequestType
    {
        FindNext,
        FindByID,
        FindByInitID,
        FindEmpty,
        FindLoaded,
        FindMisfires,
        FindUnprogrammed,
        FindWirelessDrxID,
        FindWirelessBoosterID,
    }
}
