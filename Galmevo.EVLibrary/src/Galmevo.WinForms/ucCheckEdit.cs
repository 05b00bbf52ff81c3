/*
 * Wraps one DevExpress check box that fills the control and keeps a Mixed flag beside it. Any
 * change of the tick state, by a click or through Value or Checked, clears Mixed. Setting Mixed
 * never changes what the box shows.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Repository;

namespace Galmevo.WinForms
{
    /// <summary>A check box for several selected objects: Mixed leaves the value to each object until the user ticks it.</summary>
    public class ucCheckEdit : UserControl
    {
        readonly CheckEdit _Check = new CheckEdit { Dock = DockStyle.Fill };
        bool _Mixed;

        public ucCheckEdit()
        {
            // Clearing Mixed here rather than in the Value setter also covers ticks made by the
            // user.
            _Check.CheckedChanged += (s, e) => _Mixed = false;
            Controls.Add(_Check);
            Size = new System.Drawing.Size(100, 22);
        }

        [Browsable(false)]
        public RepositoryItemCheckEdit Properties => _Check.Properties;

        public bool Mixed
        {
            get { return _Mixed; }
            set { _Mixed = value; }
        }

        public bool Value
        {
            get { return _Check.Checked; }
            set { _Check.Checked = value; }
        }

        public bool Checked
        {
            get { return Value; }
            set { Value = value; }
        }
    }
}
