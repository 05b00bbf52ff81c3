/*
 * Message carrying a minimum and a maximum clipping value, both 0 when built without arguments.
 */
using Calnoza.WinForms;

namespace Galmevo.SPUground.Classes
{
    public class NotifyClippingPlanesChanged : NotificationMessage
    {
        public double MinValue, MaxValue;

        public NotifyClippingPlanesChanged() { }
        public NotifyClippingPlanesChanged(double minValue, double maxValue) { MinValue = minValue; MaxValue = maxValue; }
    }
}
