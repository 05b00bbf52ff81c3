using System;
using System.Drawing;
using System.Runtime.CompilerServices;

namespace Galmevo.EVLibrary.TextPrinter.Platform
{
    /// <summary>
    /// Provides methods to retrieve internal Microsoft GDI+ handles.
    /// </summary>
    internal interface IGdiPlusInternals
    {
        /// <summary>
        /// Gets the native Gdi+ data associated with the specified graphics instance.
        /// </summary>
        /// <param name="graphics">The graphics instance.</param>
        IntPtr GetNativeGraphics(System.Drawing.Graphics graphics);
        /// <summary>
        /// Gets the native Gdi+ font data associated with the specified font instance.
        /// </summary>
        /// <param name="font">The font instance.</param>
        IntPtr GetNativeFont(Font font);
        /// <summary>
        /// Gets the native Gdi+ string format data associated with the specified string format instance.
        /// </summary>
        /// <param name="format">The format instance.</param>
        IntPtr GetNativeStringFormat(StringFormat format);
    }
}
