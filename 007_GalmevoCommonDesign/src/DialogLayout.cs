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
            form.AutoSize = true;
            form.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            form.Padding = new Padding(8);
            var table = new TableLayoutPanel { ColumnCount = 2, AutoSize = true, Dock = DockStyle.Top, Name = "tableRows" };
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

        /// <summary>Puts the buttons in a row under the editors; the first is OK, the last Cancel.</summary>
        public static void End(Form form, params SimpleButton[] buttons)
        {
            var row = new FlowLayoutPanel { FlowDirection = FlowDirection.RightToLeft, AutoSize = true, Dock = DockStyle.Top, Name = "panelButtons", Padding = new Padding(0, 8, 0, 0) };
            for (int i = buttons.Length - 1; i >= 0; i--)
            {
                buttons[i].Size = new Size(90, 26);
                row.Controls.Add(buttons[i]);
            }
            form.Controls.Add(row);
            row.BringToFront();
            form.AcceptButton = buttons[0];
            form.CancelButton = buttons[buttons.Length - 1];
        }

        public static SimpleButton Button(string name, string text, DialogResult result)
        {
            return new SimpleButton { Name = name, Text = text, DialogResult = result };
        }
    }
}
