namespace Galmevo.EVLibrary.TextPrinter.Graphics
{
    /// <summary>
    /// Defines text direction options for <see cref="TextPrinter.Print"/> and <see cref="TextPrinter.Measure"/>.
    /// </summary>
    public enum TextDirection
    {
        /// <summary>
        /// Text flows from left to right. Default value.
        /// </summary>
        LeftToRight = 0,
        /// <summary>
        /// Text flows from right to left.
        /// </summary>
        RightToLeft = 1,
        /// <summary>
        /// Text flows from top to bottom.
        /// </summary>
        Vertical = 2
    }
}
