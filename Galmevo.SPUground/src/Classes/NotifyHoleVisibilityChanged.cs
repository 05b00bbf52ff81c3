/*
 * Message carrying a visibility flag and a collar flag; built without arguments, it means visible,
 * with collars not turned on.
 */
using Calnoza.WinForms;

namespace Galmevo.SPUground.Classes
{
    public class NotifyHoleVisibilityChanged : NotificationMessage
    {
        public bool TurnOnCollars;
        public bool Visible = true;

        public NotifyHoleVisibilityChanged() { }
        public NotifyHoleVisibilityChanged(bool visible, bool turnOnCollars) {
            Visible = visible;
            TurnOnCollars = turnOnCollars;
        }
    }
}
