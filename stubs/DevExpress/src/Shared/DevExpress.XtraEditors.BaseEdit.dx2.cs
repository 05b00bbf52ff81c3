// Stand-in piece (helper dx2, for bar edit items) of DevExpress.XtraEditors.BaseEdit: the agreed contract only.
using System;
using System.Windows.Forms;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraEditors
{
    public partial class BaseEdit : Control
    {
        object editValue;

        public object EditValue
        {
            get => editValue;
            set { if (Equals(editValue, value)) return; editValue = value; EditValueChanged?.Invoke(this, EventArgs.Empty); }
        }

        public event EventHandler EditValueChanged;

        public RepositoryItem Properties { get; set; }
    }
}
