/*
 * Contract for types that can flip a viewport's view direction and build a ring view for a given
 * size.
 */
using Galmevo.EVLibrary;
using System.Drawing;

namespace Galmevo.SPUground.Classes
{
    public interface IRingViewable
    {
        void ToggleViewDirection(EVOpenGLControlState viewport);
        EVOpenGLControlState GetRingView(SizeF size, int mode = 0);
    }
}
