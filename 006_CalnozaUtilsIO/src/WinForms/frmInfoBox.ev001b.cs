using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace Calnoza.WinForms {
    // Piece of ev001c's frmInfoBox (the hover information box of the select tools) that ev001b's
    // files need before that form lands; drop this file once it has. It shows its lines in a label.
    public partial class frmInfoBox : Form {
        readonly Label _Label = new Label { AutoSize = true };

        public List<string> Lines { get; } = new List<string> ();

        public frmInfoBox () {
            FormBorderStyle = FormBorderStyle.None;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.Manual;
            AutoSize = true;
            Controls.Add (_Label);
            VisibleChanged += (s, e) => _Label.Text = string.Join ("\n", Lines);
        }

        public void SetLocation (Control control, Point position) {
            Location = control.PointToScreen (position);
        }
    }
}
