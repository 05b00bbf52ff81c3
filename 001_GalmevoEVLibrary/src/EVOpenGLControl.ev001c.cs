namespace Galmevo.EVLibrary
{
    // The smallest piece of the view control the delegates in SPDelaunayTypes.cs need; the
    // control's own files (EVOpenGLControl*.cs) bring the rest when they come into the build.
    public partial class EVOpenGLControl : OpenTK.GLControl
    {
    }
}
