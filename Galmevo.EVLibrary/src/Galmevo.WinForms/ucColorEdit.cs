/*
 * Shows a colour as the background of a flat button that fills the control. Clicking opens the
 * colour dialog, and an accepted pick is stored through Value, which clears Mixed, before
 * ValueChanged is raised. Setting Value in code raises no event.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Galmevo.WinForms
{
    /// <summary>A colour swatch that opens the colour dialog; Mixed shows no colour until the user picks one.</summary>
    public class ucColorEdit : UserControl
    {
        readonly Button _Swatch = new Button { Dock = DockStyle.Fill, FlatStyle = FlatStyle.Flat };
        Color _Value = Color.Empty;
        bool _Mixed;

        public ucColorEdit()
        {
            _Swatch.Click += (s, e) =>
            {
                // An empty colour has nothing to preselect, so the dialog starts on black;
                // cancelling leaves Value and Mixed as they were.
                using (var dlg = new ColorDialog { Color = _Value.IsEmpty ? Color.Black : _Value, FullOpen = true })
                    if (dlg.ShowDialog(this) == DialogResult.OK)
                    {
                        Value = dlg.Color;
                        ValueChanged?.Invoke(this, EventArgs.Empty);
                    }
            };
            Controls.Add(_Swatch);
            Height = 22;
        }

        public event EventHandler ValueChanged;

        public bool Mixed
        {
            get { return _Mixed; }
            set
            {
                _Mixed = value;
                // Repaints the swatch: grey with "..." while mixed, grey with no text when no
                // colour is set, otherwise the colour itself.
                _Swatch.BackColor = value || _Value.IsEmpty ? SystemColors.Control : _Value;
                _Swatch.Text = value ? "..." : "";
            }
        }

        public Color Value
        {
            get { return _Value; }
            set
            {
                _Value = value;
                Mixed = false;
            }
        }
    }
}
