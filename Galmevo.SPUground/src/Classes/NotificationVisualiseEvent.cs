/*
 * Message carrying one nominal time value, which stays at 0 when built by the parameterless
 * constructor.
 */
using Calnoza.WinForms;


namespace Galmevo.SPUground.Classes
{
    public class NotificationVisualiseEvent : NotificationMessage
    {
        public double _NominalTime;

        public NotificationVisualiseEvent()
        {
        }

        public NotificationVisualiseEvent(double nominalTime)
        {
            _NominalTime = nominalTime;
        }
    }
}
