using System;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors;

namespace Galmevo.CommonDesign
{
    /// <summary>
    /// Lays out the small loading dialogs that are built in code: a column of labelled editors,
    /// then the dialog's buttons at the bottom right.
    /// </summary>
    internal static class DialogLayout
    {
        /// <summary>Sets the form up as a fixed dialog and returns the table its rows go in.</summary>
        public static TableLayoutPanel Begin(Form form, string caption)
        {
            form.Text = caption;
            form.FormBorderStyle = FormBorderStyle.FixedDialog;
            form.StartPosition = FormStartPosition.CenterParent;
            form.MinimizeBox = form.MaximizeBox = false;
            form.ShowInTaskbar = false;
            var table = new TableLayoutPanel { ColumnCount = 2, AutoSize = true, AutoSizeMode = AutoSizeMode.GrowAndShrink, Location = new Point(8, 8), Name = "tableRows" };
            table.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 150));
            table.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 230));
            form.Controls.Add(table);
            return table;
        }

        /// <summary>Adds a row: the label (none when null) and the editor beside it.</summary>
        public static T Add<T>(TableLayoutPanel table, string label, T editor) where T : Control
        {
            int row = table.RowCount++;
            table.RowStyles.Add(new RowStyle(SizeType.AutoSize));
            if (label != null)
                table.Controls.Add(new LabelControl { Text = label, AutoSize = true, Anchor = AnchorStyles.Left, Margin = new Padding(3, 6, 3, 3) }, 0, row);
            editor.Dock = DockStyle.Fill;
            table.Controls.Add(editor, 1, row);
            return editor;
        }

        /// <summary>A spin editor of real numbers between the limits, with the given decimals.</summary>
        public static SpinEdit Spin(string name, decimal min, decimal max, int decimals)
        {
            var spin = new SpinEdit { Name = name };
            spin.Properties.MinValue = min;
            spin.Properties.MaxValue = max;
            spin.Properties.IsFloatValue = decimals > 0;
            spin.Properties.Increment = decimals > 0 ? 0.1m : 1m;
            return spin;
        }

        /// <summary>
        /// Puts the buttons in a row at the bottom right, under the editors, and sizes the form
        /// to hold them; the first button is OK, the last Cancel.
        /// </summary>
        public static void End(Form form, params SimpleButton[] buttons)
        {
            TableLayoutPanel table = (TableLayoutPanel)form.Controls["tableRows"];
            Size rows = table.GetPreferredSize(Size.Empty);
            int width = Math.Max(rows.Width, buttons.Length * 96) + 16;
            for (int i = 0; i < buttons.Length; i++)
            {
                buttons[i].Bounds = new Rectangle(width - 8 - (buttons.Length - i) * 96 + 6, rows.Height + 20, 90, 26);
                form.Controls.Add(buttons[i]);
            }
            form.ClientSize = new Size(width, rows.Height + 56);
            form.AcceptButton = buttons[0];
            form.CancelButton = buttons[buttons.Length - 1];
        }

        public static SimpleButton Button(string name, string text, DialogResult result)
        {
            return new SimpleButton { Name = name, Text = text, DialogResult = result };
        }
    }
}
