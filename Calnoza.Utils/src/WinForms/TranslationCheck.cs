using System.Drawing;

namespace Calnoza.WinForms {
    /// <summary>
    /// A control whose translated texts can be checked: it has a number of views (for example
    /// tabs) and shows the one asked for, from 0 to GetNumTranslationViews() - 1.
    /// </summary>
    public interface IucTranslationCheck {
        int GetNumTranslationViews ();
        void ShowTranslationView (int view);
    }

    /// <summary>
    /// A form whose translated texts can be checked: as IucTranslationCheck, and the checker
    /// places, hides and closes it.
    /// </summary>
    public interface IFormTranslationCheck {
        void Hide ();
        void Close ();
        Point Location { get; set; }
        int GetNumTranslationViews ();
        void ShowTranslationView (int view);
    }
}
