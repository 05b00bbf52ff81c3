/*
 * Lists the criteria a hole search can use, such as ID, emptiness, charging data or misfire.
 */
namespace Galmevo.SPUground.Classes
{
    public enum FindHoleMode
    {
        ByID,
        Empty,
        ChargingData,
        Misfired,
        ByEBSInitID,
        UnprogrammedEBSInits,
        FindWirelessDrxID,
        FindWirelessBoosterID
    }
}
