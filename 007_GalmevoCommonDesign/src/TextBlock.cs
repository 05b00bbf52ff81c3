namespace Galmevo.CommonDesign
{
    /// <summary>
    /// The lines of text drawn beside a hole in a view (its labels, its legend), as a hole makes
    /// them (BaseHole.GetExceptionLegendText); the views that build and draw them add the lines.
    /// </summary>
    public class TextBlock
    {
    }
}
