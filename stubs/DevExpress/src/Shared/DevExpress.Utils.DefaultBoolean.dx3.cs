// Piece (from dx3, for the grid and tree list) of the stand-in for the DevExpress.Utils enums, owned by dx1: the ones
// the grid and tree list options use.
namespace DevExpress.Utils
{
    public enum DefaultBoolean { Default, True, False }
    public enum EditorShowMode { Default, MouseDown, MouseUp, Click, MouseDownFocused }
}
