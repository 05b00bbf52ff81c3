// Stand-in for DevExpress.XtraEditors CheckEdit, RadioGroup, PictureEdit, ImageEdit, TrackBarControl and
// RangeTrackBarControl, built on WinForms check boxes, radio buttons, picture boxes and track bars.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraEditors.Repository
{
    public struct TrackBarRange
    {
        public TrackBarRange(int minimum, int maximum) { Minimum = minimum; Maximum = maximum; }
        public int Minimum { get; set; }
        public int Maximum { get; set; }
    }
}

namespace DevExpress.XtraEditors
{
    /// <summary>
    /// A check box (a radio button when CheckStyle is Radio) with Properties.Caption; EditValue is the
    /// bool Checked. Check edits of one parent with the same RadioGroupIndex (not -1) act as radio buttons.
    /// </summary>
    public partial class CheckEdit : BaseEdit
    {
        private ButtonBase _box;

        public CheckEdit()
        {
            InitEditValue(false);
            Size = new Size(75, 19);
            RefreshAll();
        }

        protected override RepositoryItem CreateProperties() => new RepositoryItemCheckEdit();
        public new RepositoryItemCheckEdit Properties => (RepositoryItemCheckEdit)base.Properties;
        public event EventHandler CheckedChanged;

        public bool Checked { get => EditValue is bool b && b; set => EditValue = value; }
        /// <summary>
        /// Only Checked and Unchecked exist here: the indeterminate state is never reported, and
        /// setting it unchecks the box. In DevExpress, a check edit whose Properties.AllowGrayed is
        /// set keeps a third, grayed state.
        /// </summary>
        public CheckState CheckState { get => Checked ? CheckState.Checked : CheckState.Unchecked; set => Checked = value == CheckState.Checked; }
        public override string Text { get => Properties?.Caption ?? ""; set { if (Properties != null) Properties.Caption = value; } }

        protected override void ApplyProperties()
        {
            base.ApplyProperties();
            bool radio = Properties.IsRadio;
            if (_box == null || (_box is RadioButton) != radio)
            {
                if (_box != null) { Controls.Remove(_box); _box.Dispose(); }
                _box = radio ? new RadioButton { AutoCheck = false } : (ButtonBase)new CheckBox { AutoCheck = false };
                _box.Dock = DockStyle.Fill;
                _box.Click += (s, e) => { if (!Properties.ReadOnly) Checked = Properties.RadioGroupIndex >= 0 || !Checked; };
                Controls.Add(_box);
                Forward(_box);
            }
            if (_box is CheckBox userDefined)
            {
                // A user-defined check shows its state's image in place of the check box.
                bool images = Properties.CheckStyle == CheckStyles.UserDefined;
                userDefined.Appearance = images ? Appearance.Button : Appearance.Normal;
                userDefined.FlatStyle = images ? FlatStyle.Flat : FlatStyle.Standard;
                userDefined.FlatAppearance.BorderSize = images ? 0 : 1;
            }
            _box.Text = Properties.Caption;
            Properties.Appearance.ApplyTo(_box);
            var glyph = Properties.GlyphAlignment == HorzAlignment.Far ? ContentAlignment.MiddleRight
                : Properties.GlyphAlignment == HorzAlignment.Center ? ContentAlignment.MiddleCenter : ContentAlignment.MiddleLeft;
            if (_box is CheckBox c) c.CheckAlign = glyph; else ((RadioButton)_box).CheckAlign = glyph;
            var h = Properties.Appearance.TextOptions.HAlignment;
            _box.TextAlign = h == HorzAlignment.Center ? ContentAlignment.MiddleCenter : h == HorzAlignment.Far ? ContentAlignment.MiddleRight : ContentAlignment.MiddleLeft;
        }

        protected override void UpdateDisplay()
        {
            if (_box is CheckBox c) c.Checked = Checked;
            else if (_box is RadioButton r) r.Checked = Checked;
            // A user-defined check that is unchecked shows no image in this stub. DevExpress shows
            // Properties.ImageOptions.ImageUnchecked in that state.
            if (_box != null && Properties.CheckStyle == CheckStyles.UserDefined)
                _box.Image = Checked ? Properties.ImageOptions.ImageChecked : null;
        }

        /// <summary>
        /// This stub turns any value other than a bool into a bool, so a check edit never keeps
        /// null or another object as its value. DevExpress instead matches EditValue against
        /// Properties.ValueChecked, ValueUnchecked and ValueGrayed.
        /// </summary>
        public override object EditValue { get => base.EditValue; set => base.EditValue = value is bool ? value : (object)(!IsNull(value) && Convert.ToBoolean(value)); }

        protected override void OnEditValueChanged()
        {
            if (Checked && Properties.RadioGroupIndex >= 0 && Parent != null)
                foreach (Control other in Parent.Controls)
                    if (other != this && other is CheckEdit e && e.Properties.RadioGroupIndex == Properties.RadioGroupIndex) e.Checked = false;
            base.OnEditValueChanged();
            CheckedChanged?.Invoke(this, EventArgs.Empty);
            Properties.RaiseCheckedChanged(this);
        }
    }

    /// <summary>Radio buttons for Properties.Items, in Properties.Columns columns; EditValue is the chosen item's Value.</summary>
    public partial class RadioGroup : BaseEdit
    {
        private readonly List<RadioButton> _buttons = new List<RadioButton>();
        private int _lastIndex = -1;
        private int _index = -1; // The item chosen by position (items may share a value)

        public RadioGroup()
        {
            SetStyle(ControlStyles.SupportsTransparentBackColor, true); // Its appearance may be transparent
            Size = new Size(100, 96);
            RefreshAll();
        }

        protected override RepositoryItem CreateProperties() => new RepositoryItemRadioGroup();
        public new RepositoryItemRadioGroup Properties => (RepositoryItemRadioGroup)base.Properties;
        public event EventHandler SelectedIndexChanged;

        public int SelectedIndex
        {
            get
            {
                if (_index >= 0 && _index < Properties.Items.Count && Equals(Properties.Items[_index].Value, EditValue)) return _index;
                for (int i = 0; i < Properties.Items.Count; i++) if (Equals(Properties.Items[i].Value, EditValue)) return i;
                return -1;
            }
            set
            {
                _index = value;
                EditValue = value >= 0 && value < Properties.Items.Count ? Properties.Items[value].Value : null;
                RefreshDisplay(); // The value may be unchanged where items share it
                OnIndexChanged();
            }
        }

        protected override void ApplyProperties()
        {
            base.ApplyProperties();
            if (_buttons == null) return;
            if (!Properties.Appearance.BackColor.IsEmpty) BackColor = Properties.Appearance.BackColor;
            foreach (var b in _buttons) { Controls.Remove(b); b.Dispose(); }
            _buttons.Clear();
            for (int i = 0; i < Properties.Items.Count; i++)
            {
                var item = Properties.Items[i];
                var button = new RadioButton { AutoCheck = false, Text = item.Description, Enabled = item.Enabled };
                int index = i;
                button.Click += (s, e) => { if (!Properties.ReadOnly) SelectedIndex = index; };
                Forward(button);
                _buttons.Add(button);
                Controls.Add(button);
            }
            PerformLayout();
        }

        protected override void OnLayout(LayoutEventArgs levent)
        {
            base.OnLayout(levent);
            if (_buttons == null || _buttons.Count == 0) return;
            int cols = Math.Max(1, Math.Min(Properties.Columns > 0 ? Properties.Columns : 1, _buttons.Count));
            int rows = (_buttons.Count + cols - 1) / cols;
            var area = ClientRectangle;
            area.Inflate(-2, -2);
            int w = area.Width / cols, h = Math.Max(1, area.Height / rows);
            for (int i = 0; i < _buttons.Count; i++)
                _buttons[i].Bounds = new Rectangle(area.X + i % cols * w, area.Y + i / cols * h, w, h);
        }

        protected override void OnVisibleChanged(EventArgs e)
        {
            base.OnVisibleChanged(e);
            // An item's description may be changed after it is added
            for (int i = 0; i < _buttons.Count && i < Properties.Items.Count; i++) _buttons[i].Text = Properties.Items[i].Description;
        }

        protected override void UpdateDisplay()
        {
            int selected = SelectedIndex;
            for (int i = 0; i < _buttons.Count; i++) _buttons[i].Checked = i == selected;
        }

        protected override void OnEditValueChanged()
        {
            base.OnEditValueChanged();
            OnIndexChanged();
        }

        private void OnIndexChanged()
        {
            int index = SelectedIndex;
            if (index == _lastIndex) return;
            _lastIndex = index;
            SelectedIndexChanged?.Invoke(this, EventArgs.Empty);
            Properties.RaiseSelectedIndexChanged(this);
        }
    }

    /// <summary>Shows an image; EditValue is the Image.</summary>
    public partial class PictureEdit : BaseEdit
    {
        private readonly PictureBox _picture = new PictureBox { Dock = DockStyle.Fill, SizeMode = PictureBoxSizeMode.Zoom };

        public PictureEdit()
        {
            Controls.Add(_picture);
            Forward(_picture);
            RefreshAll();
        }

        protected override RepositoryItem CreateProperties() => new RepositoryItemPictureEdit();
        public new RepositoryItemPictureEdit Properties => (RepositoryItemPictureEdit)base.Properties;
        public Image Image { get => EditValue as Image; set => EditValue = value; }

        protected override void UpdateDisplay() { if (_picture != null) _picture.Image = Image; }
    }

    /// <summary>Shows an image value (the grid's image editor); EditValue is the Image.</summary>
    public partial class ImageEdit : BaseEdit
    {
        /// <summary>
        /// This image edit shows its image inside the control itself. DevExpress's ImageEdit is a
        /// popup editor that shows the image in a drop-down.
        /// </summary>
        private readonly PictureBox _picture = new PictureBox { Dock = DockStyle.Fill, SizeMode = PictureBoxSizeMode.Zoom };

        public ImageEdit()
        {
            Controls.Add(_picture);
            Forward(_picture);
            RefreshAll();
        }

        protected override RepositoryItem CreateProperties() => new RepositoryItemImageEdit();
        public new RepositoryItemImageEdit Properties => (RepositoryItemImageEdit)base.Properties;
        public Image Image { get => EditValue as Image; set => EditValue = value; }

        protected override void UpdateDisplay() { if (_picture != null) _picture.Image = Image; }
    }

    /// <summary>A track bar; EditValue is the int Value within Properties.Minimum..Maximum.</summary>
    public partial class TrackBarControl : BaseEdit
    {
        private readonly TrackBar _bar;

        public TrackBarControl()
        {
            _bar = CreateBar();
            if (_bar != null)
            {
                _bar.Dock = DockStyle.Fill;
                _bar.ValueChanged += (s, e) => { if (!InDisplay) SetEditValue(_bar.Value, false); };
                Controls.Add(_bar);
                Forward(_bar);
            }
            InitEditValue(0);
            RefreshAll();
        }

        /// <summary>The WinForms track bar (none for a range track bar, which draws itself).</summary>
        protected virtual TrackBar CreateBar() => new TrackBar();

        protected override RepositoryItem CreateProperties() => new RepositoryItemTrackBar();
        public new RepositoryItemTrackBar Properties => (RepositoryItemTrackBar)base.Properties;
        public int Value { get => EditValue is int i ? i : 0; set => EditValue = value; }

        protected override void ApplyProperties()
        {
            base.ApplyProperties();
            if (_bar == null) return;
            _bar.Minimum = Math.Min(Properties.Minimum, Properties.Maximum);
            _bar.Maximum = Properties.Maximum;
            _bar.TickFrequency = Math.Max(1, Properties.TickFrequency);
            _bar.Enabled = !Properties.ReadOnly;
        }

        protected override void UpdateDisplay()
        {
            if (_bar != null && EditValue is int v) _bar.Value = Math.Max(_bar.Minimum, Math.Min(_bar.Maximum, v));
        }
    }

    /// <summary>A track bar with two thumbs; EditValue is the TrackBarRange between them.</summary>
    public partial class RangeTrackBarControl : TrackBarControl
    {
        private const int Edge = 8;
        private int _dragging = -1;

        public RangeTrackBarControl()
        {
            SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw | ControlStyles.UserPaint, true);
            InitEditValue(new TrackBarRange(Properties.Minimum, Properties.Maximum));
        }

        protected override TrackBar CreateBar() => null;
        protected override RepositoryItem CreateProperties() => new RepositoryItemRangeTrackBar();
        public new RepositoryItemRangeTrackBar Properties => (RepositoryItemRangeTrackBar)base.Properties;
        public new TrackBarRange Value { get => EditValue is TrackBarRange r ? r : new TrackBarRange(Properties.Minimum, Properties.Maximum); set => EditValue = value; }

        protected override void UpdateDisplay() => Invalidate();

        private int ToX(int value)
        {
            int span = Math.Max(1, Properties.Maximum - Properties.Minimum);
            return Edge + (int)((long)(value - Properties.Minimum) * (Width - 2 * Edge) / span);
        }

        private int ToValue(int x)
        {
            int span = Properties.Maximum - Properties.Minimum;
            double f = (x - Edge) / (double)Math.Max(1, Width - 2 * Edge);
            return Math.Max(Properties.Minimum, Math.Min(Properties.Maximum, Properties.Minimum + (int)Math.Round(f * span)));
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            int y = Height / 2;
            var range = Value;
            e.Graphics.DrawLine(SystemPens.ControlDark, Edge, y, Width - Edge, y);
            using (var pen = new Pen(SystemColors.Highlight, 4)) e.Graphics.DrawLine(pen, ToX(range.Minimum), y, ToX(range.Maximum), y);
            foreach (int v in new[] { range.Minimum, range.Maximum })
            {
                var thumb = new Rectangle(ToX(v) - 5, y - 9, 10, 18);
                e.Graphics.FillRectangle(SystemBrushes.Control, thumb);
                e.Graphics.DrawRectangle(SystemPens.ControlDarkDark, thumb);
            }
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            if (e.Button != MouseButtons.Left || Properties.ReadOnly) return;
            var range = Value;
            _dragging = Math.Abs(e.X - ToX(range.Minimum)) <= Math.Abs(e.X - ToX(range.Maximum)) ? 0 : 1;
            OnMouseMove(e);
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            if (_dragging < 0) return;
            var range = Value;
            int v = ToValue(e.X);
            if (_dragging == 0) range.Minimum = Math.Min(v, range.Maximum); else range.Maximum = Math.Max(v, range.Minimum);
            Value = range;
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            _dragging = -1;
        }
    }
}
