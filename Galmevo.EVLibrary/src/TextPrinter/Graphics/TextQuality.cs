namespace Galmevo.EVLibrary.TextPrinter.Graphics
{
    /// <summary>
    /// Specifies methods to use when rendering text with the <see cref="TextPrinter"/> class.
    /// </summary>
    public enum TextQuality
    {
        /// <summary>
        /// Default value.
        /// </summary>
        Default = 0,

        /// <summary>
        /// Low rendering quality. This value corresponds to <see cref="System.Drawing.Text.TextRenderingHint.SingleBitPerPixel"/>.
        /// </summary>
        Low = 1,

        /// <summary>
        /// Medium rendering quality. This value corresponds to <see cref="System.Drawing.Text.TextRenderingHint.ClearTypeGridFit"/> and <see cref="System.Drawing.Text.TextRenderingHint.SingleBitPerPixelGridFit"/>.
        /// </summary>
        Medium = 2,

        /// <summary>
        /// High rendering quality. This value corresponds to <see cref="System.Drawing.Text.TextRenderingHint.AntiAlias"/> and 
        /// <see cref="System.Drawing.Text.TextRenderingHint.AntiAliasGridFit"/>.
        /// </summary>
        High = 3
    }
}
