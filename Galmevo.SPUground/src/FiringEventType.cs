/*
 * Lists the kinds of firing events, such as electric, error, smoke and vibration end.
 */
namespace Galmevo.SPUground
{
    public enum FiringEventType
    {
        Electric,
        Error,
        DetBang,
        Smoke,
        DeckBang,
        VibrationEnd
    }
}
