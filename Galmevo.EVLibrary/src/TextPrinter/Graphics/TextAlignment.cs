namespace Galmevo.EVLibrary.TextPrinter.Graphics
{
    /// <summary>
    /// Defines alignment options for <see cref="TextPrinter.Print"/> and <see cref="TextPrinter.Measure"/>
    /// </summary>
    public enum TextAlignment
    {
        /// <summary>
        /// Aligns text to the left or top end of the bounding <see cref="RectangleF"/>. Default value.
        /// </summary>
        Near = 0,
        /// <summary>
        /// Aligns text in the center of the bounding <see cref="RectangleF"/>.
        /// </summary>
        Center = 1,
        /// <summary>
        /// Aligns text to the right or bottom ned of the bounding <see cref="RectangleF"/>
        /// </summary>
        Far = 2,
        Centre = Center,
        ALIGNMENT_LEFT = Near
    }
}
