/*
 * Message with no data; its type alone is the signal.
 */
using Calnoza.WinForms;

namespace Galmevo.SPUground.Classes
{
    public class NotifyProjectRefreshViews : NotificationMessage
    {
        public NotifyProjectRefreshViews()
        {
        }
    }
}
