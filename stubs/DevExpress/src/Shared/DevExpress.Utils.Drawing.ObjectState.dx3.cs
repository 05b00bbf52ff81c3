// Piece (from dx3, for the grid and tree list) of the stand-in for DevExpress.Utils.Drawing.ObjectState, owned by dx1:
// the states a column header is drawn in.
namespace DevExpress.Utils.Drawing
{
    public enum ObjectState { Normal = 0, Hot = 1, Pressed = 2 }
}
