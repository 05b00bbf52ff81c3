namespace Galmevo.CommonDesign
{
    /// <summary>
    /// A profile rule of the old loading rules (OldHoleLoadingRules.ProfileRules). The rules
    /// keep an empty list of them: nothing makes or reads one.
    /// </summary>
    public class HoleProfileRule
    {
    }

    /// <summary>
    /// An initiation rule of the old loading rules (OldHoleLoadingRules.InitRules). The rules
    /// keep an empty list of them: nothing makes or reads one.
    /// </summary>
    public class HoleInitiationRule
    {
    }
}
