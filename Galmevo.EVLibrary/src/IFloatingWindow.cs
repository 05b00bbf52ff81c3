using System.Drawing;

namespace Galmevo.EVLibrary
{
    /// <summary>
    /// This will allow Blastman to support the plugin.  A floating window exposes
    /// this interface so that the main form can determine the best way to dock
    /// the window.
    /// </summary>
    public interface IFloatingWindow
    {
        /// <summary>
        /// This is the primary title of the window as it should appear in a tell-me-about
        /// This title is specified by the user via the configuration screen
        /// </summary>
        string Caption { get; set; }

        /// <summary>
        /// This is the extra text that would appear after the primary title
        /// Example:  in the case of "Toolbox - Drilling", the subcaption
        /// would contain the string "Drilling"
        /// </summary>
        string SubCaption { get; }

        /// <summary>
        /// A small 16x16 bitmap to represent the window in a docking tab
        /// </summary>
        Bitmap SmallImage { get; }

        /// <summary>
        /// A large 32x32 bitmap to represent the window in a tell-me-about tooltip
        /// and the configuration screen
        /// </summary>
        Bitmap LargeImage { get; }

        /// <summary>
        /// ForceClose returns nothing, so the caller gets no report of whether the window actually
        /// closed.
        /// </summary>
        void ForceClose();
    }
}
