/*
 * Shows a small text-entry dialog at a screen point and writes the result back to a text entity
 * only on OK. Each EnterNewText builds the dialog, starts it with the entity's current text and
 * passes that string to Ask by reference. Ask shows the dialog modally and changes the string only
 * on OK. A multiline dialog has no accept button, so Enter adds a line there; a one-line dialog
 * closes with OK on Enter.
 */
using System.Drawing;
using System.Windows.Forms;
using Galmevo.EVLibrary.Entities;

namespace Galmevo.EVLibrary.Forms
{
    /// <summary>Asks for the text of a new label (several lines allowed), opening where the user clicked.</summary>
    public class frmEnterTextDlg : Form
    {
        /// <summary>
        /// Multiline is set again by the constructor's argument.
        /// </summary>
        readonly TextBox _Text = new TextBox { Multiline = true, AcceptsReturn = true, ScrollBars = ScrollBars.Vertical, Dock = DockStyle.Fill };

        internal frmEnterTextDlg(string caption, bool multiline)
        {
            Text = caption;
            FormBorderStyle = FormBorderStyle.SizableToolWindow;
            StartPosition = FormStartPosition.Manual;
            ShowInTaskbar = false;
            // 120 pixels high for several lines, 56 for one; always 300 wide.
            ClientSize = new Size(300, multiline ? 120 : 56);
            _Text.Multiline = multiline;
            var buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, Height = 32 };
            var cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel };
            var ok = new Button { Text = "OK", DialogResult = DialogResult.OK };
            // With right-to-left flow, Cancel, the first control added, sits at the right edge and
            // OK to its left.
            buttons.Controls.AddRange(new Control[] { cancel, ok });
            // WinForms docks the last added control first, so the bottom button strip takes its
            // space before the text box fills the rest.
            Controls.Add(_Text);
            Controls.Add(buttons);
            CancelButton = cancel;
            // With no accept button in multiline mode, Enter goes to the text box, which accepts
            // returns.
            if (!multiline)
                AcceptButton = ok;
        }

        internal bool Ask(ref string text, Point screenLocation)
        {
            // A null text is shown as empty.
            _Text.Text = text ?? "";
            // The manual start position lets this location, set before the dialog is shown, stand.
            Location = screenLocation;
            if (ShowDialog() != DialogResult.OK)
                return false;
            // The caller's string changes only after OK.
            text = _Text.Text;
            return true;
        }

        /// <summary>Sets the label's text from the dialog; false when cancelled.</summary>
        public static bool EnterNewText(IEntityOwner owner, TextClass text, Point screenLocation)
        {
            using (var dlg = new frmEnterTextDlg(Properties.strResources.stAddText, true))
            {
                string value = text.Text;
                if (!dlg.Ask(ref value, screenLocation))
                    return false;
                text.Text = value;
                return true;
            }
        }
    }

    /// <summary>Asks for the one-line text of a new simple label, opening where the user clicked.</summary>
    public static class frmEnterSimpleTextDlg
    {
        public static bool EnterNewText(SimpleText text, Point screenLocation)
        {
            using (var dlg = new frmEnterTextDlg(Properties.strResources.stAddText, false))
            {
                string value = text.Text;
                if (!dlg.Ask(ref value, screenLocation))
                    return false;
                text.Text = value;
                return true;
            }
        }
    }
}
