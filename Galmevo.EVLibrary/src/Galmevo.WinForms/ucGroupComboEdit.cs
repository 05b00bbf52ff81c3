/*
 * Wraps a DevExpress combo box that fills the control, with a Mixed flag the owner sets when the
 * selected objects disagree. Setting Mixed clears the selection, and picking an item clears Mixed.
 */
using System;
using System.Windows.Forms;
using DevExpress.XtraEditors;

namespace Galmevo.WinForms
{
    /// <summary>A list choice for several selected objects: Mixed shows no choice until the user picks one.</summary>
    public class ucGroupComboEdit : UserControl
    {
        public ComboBoxEdit comboBoxEdit;
        bool _Mixed;

        public ucGroupComboEdit()
        {
            comboBoxEdit = new ComboBoxEdit { Dock = DockStyle.Fill };
            comboBoxEdit.SelectedIndexChanged += (s, e) =>
            {
                // Index -1 means no item, as set by Mixed, so that change keeps Mixed set;
                // ValueChanged still fires in both cases.
                if (comboBoxEdit.SelectedIndex >= 0) _Mixed = false;
                ValueChanged?.Invoke(this, EventArgs.Empty);
            };
            Controls.Add(comboBoxEdit);
            Size = new System.Drawing.Size(100, 22);
        }

        public event EventHandler ValueChanged;

        public bool Mixed
        {
            get { return _Mixed; }
            set
            {
                _Mixed = value;
                if (value) comboBoxEdit.SelectedIndex = -1;
            }
        }
    }
}
