using System.Drawing;
using System.Windows.Forms;
using Galmevo.EVLibrary.Entities;

namespace Galmevo.EVLibrary.Forms
{
    // Pieces of ev001c's frmEnterTextDlg and frmEnterSimpleTextDlg (the text entry dialogs of the
    // text tools) that ev001b's files need before they land; drop this file once they have. The
    // text is asked for in a plain input box.
    public partial class frmEnterTextDlg : Form
    {
        internal static bool Ask(ref string text, Point screenLocation)
        {
            using (Form form = new Form { StartPosition = FormStartPosition.Manual, Location = screenLocation, ClientSize = new Size(260, 60) })
            {
                TextBox box = new TextBox { Text = text ?? "", Dock = DockStyle.Top };
                Button ok = new Button { Text = "OK", DialogResult = DialogResult.OK, Dock = DockStyle.Bottom };
                form.Controls.Add(box);
                form.Controls.Add(ok);
                form.AcceptButton = ok;
                if (form.ShowDialog() != DialogResult.OK)
                    return false;
                text = box.Text;
                return true;
            }
        }

        public static bool EnterNewText(IEntityOwner owner, TextClass text, Point screenLocation)
        {
            string value = text.Text;
            if (!Ask(ref value, screenLocation))
                return false;
            text.Text = value;
            return true;
        }
    }

    public static partial class frmEnterSimpleTextDlg
    {
        public static bool EnterNewText(SimpleText text, Point screenLocation)
        {
            string value = text.Text;
            if (!frmEnterTextDlg.Ask(ref value, screenLocation))
                return false;
            text.Text = value;
            return true;
        }
    }
}

namespace Galmevo.EVLibrary.Forms
{
    // Piece of ev001c's frmMeasurementWorkbox (the measurement tool's read-out) that ev001b's files
    // need before it lands; drop this once it has. It shows the two ends and the vector as text.
    public partial class frmMeasurementWorkbox : Form
    {
        readonly Label _Text = new Label { Dock = DockStyle.Fill };

        public frmMeasurementWorkbox(MeasurementTool tool)
        {
            ClientSize = new Size(320, 80);
            Controls.Add(_Text);
        }

        public void SetCoordinates(T3DVector start, T3DVector end)
        {
            T3DVector v = end - start;
            _Text.Text = Galmevo.WinForms.UIEditControlsMgr.ShowCoords("{0} {1} {2}", start.X, start.Y, start.Z) + "\n"
                + Galmevo.WinForms.UIEditControlsMgr.ShowCoords("{0} {1} {2}", end.X, end.Y, end.Z) + "\n"
                + Galmevo.WinForms.UIEditControlsMgr.ShowVector("", v.Magnitude(), v.HorzAngle(), v.VertAngle() - System.Math.PI / 2);
        }
    }
}
