/*
 * Declares two parameterless notification messages, one for updated product lengths and one for
 * unlocking a design.
 */
using Calnoza.WinForms;

namespace Galmevo.CommonDesign
{
    public class NotifyProductLengthsUpdate : NotificationMessage
    {
        public NotifyProductLengthsUpdate()
        {
        }
    }

    public class NotifyUnlockDesign : NotificationMessage
    {
        public NotifyUnlockDesign()
        {
        }
    }
}
