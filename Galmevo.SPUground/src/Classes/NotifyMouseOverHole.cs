/*
 * Message carrying one hole reference, set in its only constructor.
 */
using Calnoza.WinForms;
using Galmevo.CommonDesign;

namespace Galmevo.SPUground.Classes
{
    public class NotifyMouseOverHole : NotificationMessage
    {
        public BaseHole _Hole;

        public NotifyMouseOverHole(BaseHole hole)
        {
            _Hole = hole;
        }
    }
}
