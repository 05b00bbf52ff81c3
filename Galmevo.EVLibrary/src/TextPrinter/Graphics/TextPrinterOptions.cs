using System;

namespace Galmevo.EVLibrary.TextPrinter.Graphics
{
    /// <summary>
    /// Defines rendering and measuring options for <see cref="TextPrinter.Print"/> and <see cref="TextPrinter.Measure"/>.<BR></BR>
    /// </summary>
    [Flags]
    public enum TextPrinterOptions
    {
        /// <summary>
        /// Default value.
        /// </summary>
        Default = 0,
        /// <summary>
        /// Do not cache the string and its measurement results.
        /// </summary>
        NoCache = 1,
    }
}
