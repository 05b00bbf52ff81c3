namespace Galmevo.SPUground.Tools
{
    /// <summary>
    /// Steps of the interactive hole labelling tool.
    /// </summary>
    public enum HoleLabellingState
    {
        EmptyState,
        AnchorDefined,//1st point selected/defined
        AngleDefined,//2nd point selected/defined
        Hole1Defined,//1st hole selected
        GoldDetMode,//Gold Det mode
        Drawing,//drawing spline state
        EBSonHole,
        AfterLabSet,
        Hole2Defined,//2 holes selected for record labelling
        LabellingRow,//Labelling a row with the selected records' labels
        EBSMdown,// button EBS mouse down event

    }
}
