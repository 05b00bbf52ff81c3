using System;
using System.Drawing;
using System.Windows.Forms;
using Galmevo.WinForms;
using QuateLio;

namespace Galmevo.EVLibrary.Forms
{
    /// <summary>
    /// Asks how to move the selection: a reference point (origin), the coordinates that point is
    /// to have (newOrigin), a rotation about it and a scale.
    /// </summary>
    public class frmTransformCoordsDlg : Form
    {
        readonly ucCoordsEdit _From = new ucCoordsEdit(), _To = new ucCoordsEdit();
        readonly ucGroupSpinEdit _Rotation = new ucGroupSpinEdit { Tag = "BEARING" }, _Scale = new ucGroupSpinEdit { Tag = "NUMBER" };

        frmTransformCoordsDlg()
        {
            Text = "Transform coordinates";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            MinimizeBox = MaximizeBox = false;
            ClientSize = new Size(520, 165);
            var ok = new Button { Text = "OK", DialogResult = DialogResult.OK, Location = new Point(340, 135), Width = 80 };
            var cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Location = new Point(430, 135), Width = 80 };
            int y = 10;
            foreach (var (label, edit) in new (string, Control)[] { ("Reference point", _From), ("Moves to", _To), ("Rotation (°)", _Rotation), ("Scale", _Scale) })
            {
                Controls.Add(new Label { Text = label, Location = new Point(10, y + 4), AutoSize = true });
                edit.Location = new Point(120, y);
                edit.Width = edit is ucCoordsEdit ? 390 : 120;
                Controls.Add(edit);
                y += 30;
            }
            Controls.AddRange(new Control[] { ok, cancel });
            AcceptButton = ok;
            CancelButton = cancel;
            UIEditControlsMgr.SetUIEditors(this);
        }

        /// <summary>
        /// Shows the dialog with both points at origin, no rotation and a scale of 1. On OK the
        /// points hold what was entered, rotation is in radians (anticlockwise) and true is returned.
        /// </summary>
        public static bool Execute(IWin32Window owner, T3DVector origin, T3DVector newOrigin, out double rotation, out double scale)
        {
            using (var dlg = new frmTransformCoordsDlg())
            {
                dlg._From.Coords = origin;
                dlg._To.Coords = newOrigin;
                dlg._Rotation.DirectValue = 0;
                dlg._Scale.DirectValue = 1;
                rotation = 0;
                scale = 1;
                if (dlg.ShowDialog(owner) != DialogResult.OK)
                    return false;
                origin.AssignData(dlg._From.Coords);
                newOrigin.AssignData(dlg._To.Coords);
                rotation = dlg._Rotation.DirectValue * Math.PI / 180;
                scale = dlg._Scale.DirectValue;
                return true;
            }
        }
    }
}
