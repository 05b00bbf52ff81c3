/*
 * Builds a modal message box from a caption, text, icon and list of buttons, with an optional text
 * entry, and reports the choice through Result and InputText. Result starts as the cancel button's
 * value, or MessageBoxEnh.Closed when no button is marked cancel, so closing without a click still
 * gives a defined answer. A click stores that button's value and sets DialogResult, which closes
 * the dialog when it is shown modally. Callers read Result and InputText after the box closes.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraEditors;

namespace Calnoza.WinForms {
    /// <summary>
    /// The box MessageBoxEnh and InputBoxEnh show: an icon, the message, an optional text entry and
    /// a row of buttons, each with its hint as a tool tip. Result holds the chosen button's value.
    /// </summary>
    public class frmMsgBox : XtraForm {
        public enum DlgType {
            Information
        }

        private readonly TextBox _Input;
        private readonly ToolTip _ToolTip = new ToolTip ();

        public int Result { get; private set; }
        public string InputText => _Input?.Text ?? "";

        internal static MessageBoxIcon IconOf (DlgType type) => MessageBoxIcon.Information;

        internal frmMsgBox (string text, string caption, MessageBoxIcon icon, IList<MessageBoxEnhButton> buttons, bool allowClose, bool withInput) {
            Text = caption ?? "";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            MinimizeBox = MaximizeBox = false;
            ShowInTaskbar = false;
            ControlBox = allowClose;
            AutoSize = true;
            AutoSizeMode = AutoSizeMode.GrowAndShrink;
            KeyPreview = true;

            MessageBoxEnhButton cancel = buttons.FirstOrDefault (b => b.CancelButton);
            Result = cancel?.Value ?? MessageBoxEnh.Closed;

            var table = new TableLayoutPanel { AutoSize = true, ColumnCount = 2, Padding = new Padding (10), Dock = DockStyle.Fill };
            Icon image = SystemIconOf (icon);
            if (image != null)
                table.Controls.Add (new PictureBox { Image = image.ToBitmap (), SizeMode = PictureBoxSizeMode.AutoSize, Margin = new Padding (0, 0, 10, 0) }, 0, 0);
            // A MaximumSize height of 0 leaves the height unbounded, so long text wraps at 500
            // pixels and the label grows downward.
            table.Controls.Add (new Label { Text = text ?? "", AutoSize = true, MaximumSize = new Size (500, 0), Margin = new Padding (0, 4, 0, 10) }, 1, 0);
            if (withInput) {
                _Input = new TextBox { Width = 300 };
                table.Controls.Add (_Input, 1, 1);
            }

            var row = new FlowLayoutPanel { AutoSize = true, FlowDirection = FlowDirection.RightToLeft, Dock = DockStyle.Fill, Margin = new Padding (0, 10, 0, 0) };
            // Buttons are added in reverse into a right-to-left flow, so they appear in list order
            // from left to right. For buttons A, B, C, C is added first and sits at the right
            // edge.
            foreach (MessageBoxEnhButton b in buttons.Reverse ()) {
                var button = new Button { Text = b.Text, AutoSize = true, MinimumSize = new Size (75, 0), Tag = b };
                button.Click += (s, e) => Choose (b.Value);
                if (!string.IsNullOrEmpty (b.Hint))
                    _ToolTip.SetToolTip (button, b.Hint);
                if (b.CancelButton)
                    CancelButton = button;
                if (b.DefaultButton)
                    AcceptButton = button;
                row.Controls.Add (button);
            }
            // With no default button, the last control added becomes the accept button. That
            // control is the first button in the list.
            if (AcceptButton == null && row.Controls.Count > 0)
                AcceptButton = (IButtonControl)row.Controls[row.Controls.Count - 1];
            table.Controls.Add (row, 0, 2);
            table.SetColumnSpan (row, 2);
            Controls.Add (table);

            // When there is an input, it takes the focus so typing goes straight into it.
            // Otherwise the accept button takes the focus.
            Shown += (s, e) => {
                if (_Input != null)
                    _Input.Focus ();
                else
                    (AcceptButton as Control)?.Focus ();
            };
            // KeyPreview lets the form see Esc before its controls do. When a cancel button is
            // set, WinForms clicks it on Esc instead.
            KeyDown += (s, e) => {
                // Without a cancel button, Esc closes the box only where closing is allowed.
                if (e.KeyCode == Keys.Escape && CancelButton == null && allowClose)
                    Close ();
            };
        }

        private void Choose (int value) {
            Result = value;
            DialogResult = DialogResult.OK;
        }

        private static Icon SystemIconOf (MessageBoxIcon icon) {
            switch (icon) {
                case MessageBoxIcon.Error: return SystemIcons.Error;
                case MessageBoxIcon.Question: return SystemIcons.Question;
                case MessageBoxIcon.Warning: return SystemIcons.Warning;
                case MessageBoxIcon.Information: return SystemIcons.Information;
                // Any other icon value, such as None, gives no picture, but the message still sits
                // in column 1.
                default: return null;
            }
        }

        protected override void Dispose (bool disposing) {
            // The tool tip is not held in a components container, so it is released here.
            if (disposing)
                _ToolTip.Dispose ();
            base.Dispose (disposing);
        }
    }
}
