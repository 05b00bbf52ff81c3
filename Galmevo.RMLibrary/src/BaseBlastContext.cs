using Calnoza.WinForms;

namespace Galmevo.RMLibrary
{
    /// <summary>
    /// The blast being worked on, as the resources see it: its site, and the check that tells a
    /// product its site offers (see BaseResource.IsValidCosmos). Set by the program when a blast
    /// is opened.
    /// </summary>
    public static class BaseBlastContext
    {
        public static IBaseBlastContext Context { get; set; }
    }

    /// <summary>
    /// Posted when the display units change, so lists showing lengths are rebuilt.
    /// </summary>
    public class RMLibraryUnitsChange : NotificationMessage
    {
    }
}
