using System.Windows.Forms;

namespace Galmevo.EVLibrary.Forms
{
    // Piece of ev001c's frmTransformCoordsDlg (the coordinate transform dialog) that ev001b's files
    // need before that form lands; drop this file once it has. It transforms nothing.
    public partial class frmTransformCoordsDlg : Form
    {
        public static bool Execute(IWin32Window owner, T3DVector origin, T3DVector newOrigin, out double rotation, out double scale)
        {
            rotation = 0;
            scale = 1;
            return false;
        }
    }
}
