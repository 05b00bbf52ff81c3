/*
 * Message carrying one on/off state flag, set in its only constructor.
 */
using Calnoza.WinForms;

namespace Galmevo.SPUground.Classes
{
    public class NotifyEBSToolState : NotificationMessage
    {
        public bool _State;

        public NotifyEBSToolState(bool state)
        {
            _State = state;
        }
    }
}
