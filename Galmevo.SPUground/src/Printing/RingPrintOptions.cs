namespace Galmevo.SPUground.Printing
{
    /// <summary>
    /// Options a user may add to the ring printout (RingPrintManager.UserOptions). No option is offered yet: the
    /// ring pages draw what RingPrintViewOwner draws.
    /// </summary>
    public enum RingPrintOptions
    {
    }
}
