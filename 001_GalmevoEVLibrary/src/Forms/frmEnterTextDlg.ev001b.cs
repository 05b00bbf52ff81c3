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
