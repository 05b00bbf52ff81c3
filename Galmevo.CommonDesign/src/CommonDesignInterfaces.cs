/*
 * Declares the deck property flags, which combine bitwise, and the delegate type for loading
 * editor update events.
 */
using System;

namespace Galmevo.CommonDesign {
    [Flags]
    public enum DeckProperties {
        /// <summary>
        /// None is zero and each other value is its own bit, so Horizon|Weight is 5.
        /// </summary>
        None = 0,
        Horizon = 1,
        NItems = 2,
        Weight = 4,
    }

    public delegate void LoadingEditorUpdateEventHandler(object sender, LoadingEditorUpdateEventArgs args);
}
