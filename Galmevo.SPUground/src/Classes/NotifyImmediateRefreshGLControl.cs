/*
 * Message carrying one EVOpenGLControl reference, set in its only constructor.
 */
using Calnoza.WinForms;
using Galmevo.EVLibrary;

namespace Galmevo.SPUground.Classes
{
    public class NotifyImmediateRefreshGLControl : NotificationMessage
    {
        public EVOpenGLControl _glControl;

        public NotifyImmediateRefreshGLControl(EVOpenGLControl openGLControl)
        {
            _glControl = openGLControl;
        }
    }
}
