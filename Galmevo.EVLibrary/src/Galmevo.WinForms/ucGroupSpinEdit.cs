using System;
using System.ComponentModel;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Repository;
using QuateLio;

namespace Galmevo.WinForms
{
    /// <summary>
    /// A number editor for one value of several selected objects: Mixed shows it blank while the
    /// objects differ (until the user types a value); Nullable lets it be left empty. Value is
    /// held in model units and shown in the user's units of the UI class in Tag; AngleValue and
    /// DrillAngleValue hold bearings and hole angles in radians; DirectValue is the number shown.
    /// </summary>
    public class ucGroupSpinEdit : UserControl
    {
        public SpinEdit spinEdit;
        bool _Mixed, _IsNull, _Setting;

        public ucGroupSpinEdit()
        {
            spinEdit = new SpinEdit { Dock = DockStyle.Fill };
            spinEdit.EditValueChanged += (s, e) =>
            {
                if (_Setting) return;
                _Mixed = false;
                _IsNull = spinEdit.EditValue == null || spinEdit.EditValue is DBNull;
                ValueChanged?.Invoke(this, EventArgs.Empty);
            };
            Controls.Add(spinEdit);
            Size = new System.Drawing.Size(100, 22);
        }

        public event EventHandler ValueChanged;

        [Browsable(false)]
        public RepositoryItemSpinEdit Properties => spinEdit.Properties;

        public bool Nullable { get; set; }

        public bool ReadOnly
        {
            get { return spinEdit.Properties.ReadOnly; }
            set { spinEdit.Properties.ReadOnly = value; }
        }

        /// <summary>Whether the selected objects differ; a mixed editor shows no number.</summary>
        public bool Mixed
        {
            get { return _Mixed; }
            set
            {
                _Mixed = value;
                if (value) SetEditValue(null);
            }
        }

        public bool IsNull => Nullable && _IsNull;

        public void SetNullValue()
        {
            _IsNull = true;
            SetEditValue(null);
        }

        void SetEditValue(object value)
        {
            _Setting = true;
            spinEdit.EditValue = value;
            _Setting = false;
        }

        UnitType Unit => (UIEditControlsMgr.GetUIClassSettings(Tag as string) as UINumberEditSettings)?.UnitType ?? UnitType.NONE;

        /// <summary>The number as shown.</summary>
        public double DirectValue
        {
            get { return _Mixed || _IsNull ? 0 : Convert.ToDouble(spinEdit.Value); }
            set
            {
                _Mixed = _IsNull = false;
                SetEditValue(Convert.ToDecimal(value));
            }
        }

        /// <summary>The value in model units, shown in the user's units.</summary>
        public double Value
        {
            get { return UnitsMgr.ConvertExternal(DirectValue, Unit); }
            set { DirectValue = UnitsMgr.Convert(value, Unit); }
        }

        /// <summary>A bearing in radians, shown in degrees.</summary>
        public double AngleValue
        {
            get { return UnitsMgr.ConvertExternal(DirectValue, UnitType.Bearing); }
            set { DirectValue = UnitsMgr.Convert(value, UnitType.Bearing); }
        }

        /// <summary>A hole angle in radians, shown in degrees by the user's hole angle convention.</summary>
        public double DrillAngleValue
        {
            get { return UnitsMgr.ConvertExternal(DirectValue, UnitType.HoleAngle); }
            set { DirectValue = UnitsMgr.Convert(value, UnitType.HoleAngle); }
        }
    }
}
