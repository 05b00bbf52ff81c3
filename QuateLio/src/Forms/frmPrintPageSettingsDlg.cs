/*
 * Edits a PageSettings in a modal dialog: a Landscape box and four numeric boxes for the margins.
 * The margins are loaded in hundredths of an inch and shown in millimetres, multiplied by 0.254
 * and rounded to one decimal. Only on OK does Execute write the orientation back, with a new
 * Margins converted back to hundredths. Cancel leaves the settings untouched.
 */
using System;
using System.Drawing;
using System.Drawing.Printing;
using System.Linq;
using System.Windows.Forms;

namespace QuateLio.Forms
{
    /// <summary>
    /// Edits a page's orientation and margins; the margins are shown in millimetres and kept in hundredths of an inch.
    /// </summary>
    public class frmPrintPageSettingsDlg : Form
    {
        /// <summary>
        /// The order Left, Right, Top, Bottom is shared by the labels, the _Margins boxes, the
        /// array in the constructor and the Margins constructor in Execute. Changing it means
        /// changing it in every one of them.
        /// </summary>
        private static readonly string[] MarginNames = { "Left", "Right", "Top", "Bottom" };
        private readonly CheckBox _Landscape = new CheckBox { Text = "Landscape", AutoSize = true, Location = new Point(12, 12) };
        /// <summary>
        /// Each name gets one box, limited to 200 mm with one decimal place.
        /// </summary>
        private readonly NumericUpDown[] _Margins = MarginNames.Select(n => new NumericUpDown { Maximum = 200, DecimalPlaces = 1, Width = 80 }).ToArray();

        private frmPrintPageSettingsDlg(PageSettings settings)
        {
            Text = "Page Settings";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MinimizeBox = MaximizeBox = ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new Size(240, 200);
            Controls.Add(_Landscape);
            _Landscape.Checked = settings.Landscape;
            int[] margins = { settings.Margins.Left, settings.Margins.Right, settings.Margins.Top, settings.Margins.Bottom };
            for (int i = 0; i < 4; i++)
            {
                Controls.Add(new Label { Text = MarginNames[i] + " (mm)", AutoSize = true, Location = new Point(12, 44 + i * 28) });
                _Margins[i].Location = new Point(140, 40 + i * 28);
                // For example, 100 hundredths (one inch) shows as 25.4 mm.
                _Margins[i].Value = (decimal)Math.Round(margins[i] * 0.254, 1);
                Controls.Add(_Margins[i]);
            }
            var ok = new Button { Text = "OK", DialogResult = DialogResult.OK, Location = new Point(70, 160) };
            var cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Location = new Point(155, 160) };
            Controls.Add(ok);
            Controls.Add(cancel);
            AcceptButton = ok;
            CancelButton = cancel;
        }

        /// <summary>
        /// Reverses the conversion: 25.4 mm gives 100. A value such as 47 becomes 11.9 mm, which
        /// converts back to 46.85 and rounds to 47.
        /// </summary>
        private int Hundredths(int i) => (int)Math.Round((double)_Margins[i].Value / 0.254);

        /// <summary>True when the user confirmed; the settings then hold the new orientation and margins.</summary>
        public static bool Execute(IWin32Window owner, PageSettings settings)
        {
            using (var dlg = new frmPrintPageSettingsDlg(settings))
            {
                // The box values are read before the using block disposes the dialog.
                if (dlg.ShowDialog(owner) != DialogResult.OK)
                    return false;
                settings.Landscape = dlg._Landscape.Checked;
                // A new Margins object replaces the old one rather than changing it.
                settings.Margins = new Margins(dlg.Hundredths(0), dlg.Hundredths(1), dlg.Hundredths(2), dlg.Hundredths(3));
                return true;
            }
        }
    }
}
