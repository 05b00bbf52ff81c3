// Stand-in for DevExpress.XtraEditors SpinEdit, TimeEdit and DateEdit: a number kept to its limits with
// spin buttons, and date/time pickers.
using System;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraEditors
{
    /// <summary>
    /// A number editor: a Value (decimal) typed or spun is kept to Properties.MinValue..MaxValue (no limit when both are 0; one set in code is kept);
    /// the spin buttons, the Up/Down keys and the mouse wheel step it by Increment after raising Spin.
    /// </summary>
    public partial class SpinEdit : ButtonEdit
    {
        public SpinEdit()
        {
            InitEditValue(0m);
            var spin = new SpinButtons { Dock = DockStyle.Right, Width = 16 };
            spin.Spin += up => DoSpin(up);
            Controls.Add(spin);
            Inner.KeyDown += (s, e) =>
            {
                if (e.KeyCode == Keys.Up || e.KeyCode == Keys.Down) { DoSpin(e.KeyCode == Keys.Up); e.Handled = true; }
            };
            Inner.MouseWheel += (s, e) => { if (Properties.AllowMouseWheel && Inner.Focused) DoSpin(e.Delta > 0); };
            Inner.Leave += (s, e) => Commit();
            RefreshAll();
        }

        protected override RepositoryItem CreateProperties() => new RepositoryItemSpinEdit();
        public new RepositoryItemSpinEdit Properties => (RepositoryItemSpinEdit)base.Properties;
        public event SpinEventHandler Spin;
        public event EventHandler ValueChanged;

        /// <summary>The first button is the spin buttons (the designer gives it the default kind).</summary>
        protected override bool IsOwnButton(EditorButton button) =>
            Properties.Buttons.IndexOf(button) == 0 || button.Kind == ButtonPredefines.SpinUp || button.Kind == ButtonPredefines.SpinDown;

        public decimal Value
        {
            get => IsNull(EditValue) ? 0m : Convert.ToDecimal(EditValue, CultureInfo.CurrentCulture);
            set => EditValue = value;
        }

        public override object EditValue
        {
            get => base.EditValue;
            set => base.EditValue = IsNull(value) ? value : Convert.ToDecimal(value, CultureInfo.CurrentCulture);
        }

        protected override object ParseText(string text)
        {
            if (string.IsNullOrWhiteSpace(text)) return Properties.AllowNullInput == DefaultBoolean.True ? null : EditValue;
            return TryParse(text, out decimal d) ? d : EditValue;
        }

        private static bool TryParse(string text, out decimal value)
        {
            var clean = new System.Text.StringBuilder();
            foreach (char c in text) if (char.IsDigit(c) || "+-.,".IndexOf(c) >= 0) clean.Append(c);
            return decimal.TryParse(clean.ToString(), NumberStyles.Any, CultureInfo.CurrentCulture, out value);
        }

        /// <summary>Takes the typed value, kept to the limits, and shows it formatted.</summary>
        private void Commit()
        {
            if (!IsNull(EditValue)) EditValue = Properties.Clamp(Value);
            RefreshDisplay();
        }

        private void DoSpin(bool up)
        {
            if (Properties.ReadOnly) return;
            var e = new SpinEventArgs(up);
            Spin?.Invoke(this, e);
            Properties.RaiseSpin(this, e);
            if (!e.Handled) Value = Properties.Clamp(Value + (up ? Properties.Increment : -Properties.Increment));
        }

        protected override void OnEditValueChanged()
        {
            base.OnEditValueChanged();
            ValueChanged?.Invoke(this, EventArgs.Empty);
            Properties.RaiseValueChanged(this);
        }

        /// <summary>Two arrow buttons, one above the other.</summary>
        private sealed class SpinButtons : Control
        {
            public event Action<bool> Spin;
            private readonly Timer _repeat = new Timer { Interval = 120 };
            private bool _up;

            public SpinButtons()
            {
                SetStyle(ControlStyles.Selectable, false);
                _repeat.Tick += (s, e) => Spin?.Invoke(_up);
            }

            protected override void OnPaint(PaintEventArgs e)
            {
                int h = Height / 2;
                ControlPaint.DrawScrollButton(e.Graphics, 0, 0, Width, h, ScrollButton.Up, Enabled ? ButtonState.Normal : ButtonState.Inactive);
                ControlPaint.DrawScrollButton(e.Graphics, 0, h, Width, Height - h, ScrollButton.Down, Enabled ? ButtonState.Normal : ButtonState.Inactive);
            }

            protected override void OnMouseDown(MouseEventArgs e)
            {
                base.OnMouseDown(e);
                if (e.Button != MouseButtons.Left) return;
                _up = e.Y < Height / 2;
                Spin?.Invoke(_up);
                _repeat.Start();
            }

            protected override void OnMouseUp(MouseEventArgs e)
            {
                base.OnMouseUp(e);
                _repeat.Stop();
            }

            protected override void Dispose(bool disposing)
            {
                if (disposing) _repeat.Dispose();
                base.Dispose(disposing);
            }
        }
    }

    internal static class Pickers
    {
        /// <summary>A date/time picker whose changes set the editor's value.</summary>
        public static DateTimePicker Create(DateTimePickerFormat format, bool upDown) => new DateTimePicker { Format = format, ShowUpDown = upDown };

        /// <summary>A .NET date format for a mask: one standard letter becomes its pattern.</summary>
        public static string Pattern(string mask)
        {
            if (string.IsNullOrEmpty(mask) || mask.Length > 1) return mask;
            try { return CultureInfo.CurrentCulture.DateTimeFormat.GetAllDateTimePatterns(mask[0])[0]; }
            catch (FormatException) { return null; }
        }
    }

    public partial class TimeEdit : ButtonEdit
    {
        protected override Control CreateInner() => Pickers.Create(DateTimePickerFormat.Time, true);
        protected override RepositoryItem CreateProperties() => new RepositoryItemTimeEdit();
        public new RepositoryItemTimeEdit Properties => (RepositoryItemTimeEdit)base.Properties;
        protected override bool IsOwnButton(EditorButton button) => true;
        public DateTime Time { get => EditValue is DateTime d ? d : DateTime.MinValue; set => EditValue = value; }

        protected override void HookInner() => ((DateTimePicker)Inner).ValueChanged += (s, e) => { if (!InDisplay) SetEditValue(((DateTimePicker)Inner).Value, false); };

        protected override void UpdateDisplay()
        {
            if (Inner is DateTimePicker p && EditValue is DateTime d) p.Value = d;
        }

        protected override void ApplyProperties()
        {
            base.ApplyProperties();
            if (Inner is DateTimePicker p) p.Enabled = !Properties.ReadOnly;
        }
    }

    public partial class PopupBaseEdit : ButtonEdit
    {
        protected override RepositoryItem CreateProperties() => new RepositoryItemPopupBase();
        public new RepositoryItemPopupBase Properties => (RepositoryItemPopupBase)base.Properties;
        /// <summary>The first button, or a drop-down one, is the inner control's own drop-down arrow.</summary>
        protected override bool IsOwnButton(EditorButton button) =>
            Properties.Buttons.IndexOf(button) == 0 || button.Kind == ButtonPredefines.Combo || button.Kind == ButtonPredefines.DropDown;

        /// <summary>
        /// In this stub only an inner ComboBox is dropped down, so on a DateEdit, whose inner
        /// control is a DateTimePicker, ShowPopup does nothing; in DevExpress it opens the editor's
        /// drop-down calendar.
        /// </summary>
        public virtual void ShowPopup() { if (Inner is ComboBox c) c.DroppedDown = true; }
    }

    public partial class DateEdit : PopupBaseEdit
    {
        protected override Control CreateInner() => Pickers.Create(DateTimePickerFormat.Short, false);
        protected override RepositoryItem CreateProperties() => new RepositoryItemDateEdit();
        public new RepositoryItemDateEdit Properties => (RepositoryItemDateEdit)base.Properties;
        public DateTime DateTime { get => EditValue is DateTime d ? d : DateTime.MinValue; set => EditValue = value; }

        protected override void HookInner() => ((DateTimePicker)Inner).ValueChanged += (s, e) => { if (!InDisplay) SetEditValue(((DateTimePicker)Inner).Value, false); };

        protected override void UpdateDisplay()
        {
            if (Inner is DateTimePicker p && EditValue is DateTime d && d >= p.MinDate && d <= p.MaxDate) p.Value = d;
        }

        protected override void ApplyProperties()
        {
            base.ApplyProperties();
            if (!(Inner is DateTimePicker p)) return;
            p.Enabled = !Properties.ReadOnly;
            string pattern = Pickers.Pattern(Properties.Mask.EditMask);
            if (string.IsNullOrEmpty(pattern)) p.Format = DateTimePickerFormat.Short;
            else { p.Format = DateTimePickerFormat.Custom; p.CustomFormat = pattern; }
        }
    }
}
