// Stand-in for DevExpress.XtraEditors forms, message box, labels, panels, group boxes, split containers and
// buttons, built on the matching System.Windows.Forms controls.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.LookAndFeel;
using DevExpress.Utils;
using DevExpress.Utils.Menu;
using DevExpress.XtraEditors.Controls;

namespace DevExpress.XtraEditors
{
    public enum ImageLocation { Default, TopLeft, TopCenter, TopRight, MiddleLeft, MiddleCenter, MiddleRight, BottomLeft, BottomCenter, BottomRight }
    public enum DropDownArrowStyle { Default, Show, SplitButton, Hide }

    internal static class Look
    {
        /// <summary>Puts an appearance onto a control now and whenever it changes.</summary>
        public static void Bind(AppearanceObject appearance, Control control) => appearance.Changed += (s, e) => appearance.ApplyTo(control);

        public static ContentAlignment ToAlignment(ImageLocation location) =>
            location == ImageLocation.Default ? ContentAlignment.MiddleLeft : (ContentAlignment)(1 << ((int)location - 1) / 3 * 4 + ((int)location - 1) % 3);

        public static BorderStyle ToBorder(BorderStyles style) => style == BorderStyles.NoBorder ? BorderStyle.None : BorderStyle.FixedSingle;

        /// <summary>An image of an image list (an ImageCollection or a WinForms ImageList) by index.</summary>
        public static Image FromList(object list, int index)
        {
            if (index < 0) return null;
            if (list is ImageCollection c) return c.Images[index];
            if (list is ImageList l && index < l.Images.Count) return l.Images[index];
            return null;
        }
    }

    public partial class FormIconOptions
    {
        private readonly Form _form;
        internal FormIconOptions(Form form) { _form = form; }
        public Icon Icon { get => _form.Icon; set => _form.Icon = value; }
        public bool ShowIcon { get => _form.ShowIcon; set => _form.ShowIcon = value; }
    }

    public partial class XtraForm : Form
    {
        public XtraForm() { IconOptions = new FormIconOptions(this); }
        public FormIconOptions IconOptions { get; }
    }

    public partial class XtraUserControl : UserControl
    {
        public XtraUserControl() { Look.Bind(Appearance, this); }
        public AppearanceObject Appearance { get; } = new AppearanceObject();
    }

    /// <summary>Message boxes; each returns the button pressed.</summary>
    public static partial class XtraMessageBox
    {
        /// <summary>
        /// These show the standard WinForms MessageBox, whereas the DevExpress XtraMessageBox shows
        /// its own skinned dialog.
        /// </summary>
        public static DialogResult Show(string text) => MessageBox.Show(text);
        public static DialogResult Show(string text, string caption) => MessageBox.Show(text, caption);
        public static DialogResult Show(string text, string caption, MessageBoxButtons buttons) => MessageBox.Show(text, caption, buttons);
        public static DialogResult Show(string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon) => MessageBox.Show(text, caption, buttons, icon);
        public static DialogResult Show(string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon, MessageBoxDefaultButton defaultButton) => MessageBox.Show(text, caption, buttons, icon, defaultButton);
        public static DialogResult Show(IWin32Window owner, string text) => MessageBox.Show(owner, text);
        public static DialogResult Show(IWin32Window owner, string text, string caption) => MessageBox.Show(owner, text, caption);
        public static DialogResult Show(IWin32Window owner, string text, string caption, MessageBoxButtons buttons) => MessageBox.Show(owner, text, caption, buttons);
        public static DialogResult Show(IWin32Window owner, string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon) => MessageBox.Show(owner, text, caption, buttons, icon);
        public static DialogResult Show(IWin32Window owner, string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon, MessageBoxDefaultButton defaultButton) => MessageBox.Show(owner, text, caption, buttons, icon, defaultButton);
    }

    public partial class LabelControl : Label
    {
        private BorderStyles _borderStyle;

        public LabelControl()
        {
            AutoSize = true;
            Appearance.Changed += (s, e) =>
            {
                Appearance.ApplyTo(this);
                TextAlign = Appearance.TextOptions.ToContentAlignment();
                // Aligned or wrapped text keeps the label's set size (the alignment shows within it).
                var h = Appearance.TextOptions.HAlignment;
                if (h == HorzAlignment.Center || h == HorzAlignment.Far || Appearance.TextOptions.WordWrap == WordWrap.Wrap) AutoSize = false;
            };
        }

        public AppearanceObject Appearance { get; } = new AppearanceObject();
        /// <summary>The label's font is its appearance's font: setting one sets the other (the appearance puts its font on the label).</summary>
        public override Font Font { get => base.Font; set { if (value == null || Equals(Appearance.Font, value)) base.Font = value; else Appearance.Font = value; } }
        public new BorderStyles BorderStyle { get => _borderStyle; set { _borderStyle = value; base.BorderStyle = value == BorderStyles.Default || value == BorderStyles.NoBorder ? System.Windows.Forms.BorderStyle.None : System.Windows.Forms.BorderStyle.FixedSingle; } }
    }

    public partial class PanelControl : Panel, ISupportInitialize
    {
        private BorderStyles _borderStyle;

        public PanelControl()
        {
            base.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            Look.Bind(Appearance, this);
        }

        public AppearanceObject Appearance { get; } = new AppearanceObject();
        public new BorderStyles BorderStyle { get => _borderStyle; set { _borderStyle = value; base.BorderStyle = Look.ToBorder(value); } }
        public void BeginInit() { }
        public void EndInit() { }
    }

    /// <summary>A panel with a caption (a group box; ShowCaption hides the caption).</summary>
    public partial class GroupControl : GroupBox, ISupportInitialize
    {
        private string _caption = "";
        private bool _showCaption = true;

        public GroupControl()
        {
            Look.Bind(Appearance, this);
        }

        public AppearanceObject Appearance { get; } = new AppearanceObject();
        public override string Text { get => _caption; set { _caption = value ?? ""; base.Text = _showCaption ? _caption : ""; } }
        public bool ShowCaption { get => _showCaption; set { _showCaption = value; base.Text = value ? _caption : ""; } }
        public void BeginInit() { }
        public void EndInit() { }
    }

    /// <summary>One side of a split container.</summary>
    public partial class SplitGroupPanel : PanelControl
    {
        private readonly SplitContainerControl _owner;
        private readonly bool _first;
        private int _minSize;

        internal SplitGroupPanel(SplitContainerControl owner, bool first)
        {
            _owner = owner;
            _first = first;
            BorderStyle = BorderStyles.NoBorder;
            Dock = DockStyle.Fill;
        }

        public int MinSize { get => _minSize; set { _minSize = value; _owner.ApplyMinSize(_first, value); } }
    }

    /// <summary>Two panels and a movable splitter (a WinForms SplitContainer).</summary>
    public partial class SplitContainerControl : SplitContainer, ISupportInitialize
    {
        private int _position = -1;

        public SplitContainerControl()
        {
            Panel1 = new SplitGroupPanel(this, true);
            Panel2 = new SplitGroupPanel(this, false);
            base.Panel1.Controls.Add(Panel1);
            base.Panel2.Controls.Add(Panel2);
            SplitterMoved += (s, e) => _position = SplitterDistance;
        }

        public new SplitGroupPanel Panel1 { get; }
        public new SplitGroupPanel Panel2 { get; }

        public int SplitterPosition { get => _position < 0 ? SplitterDistance : _position; set { _position = value; ApplyPosition(); } }

        internal void ApplyMinSize(bool first, int value)
        {
            try { if (first) Panel1MinSize = value; else Panel2MinSize = value; } catch (ArgumentException) { }
        }

        private void ApplyPosition()
        {
            int extent = Orientation == Orientation.Vertical ? Width : Height;
            if (_position < 0 || extent <= 0) return;
            int pos = Math.Max(Panel1MinSize, Math.Min(_position, extent - Panel2MinSize - SplitterWidth));
            try { if (pos > 0) SplitterDistance = pos; } catch (ArgumentException) { } catch (InvalidOperationException) { }
        }

        protected override void OnSizeChanged(EventArgs e)
        {
            base.OnSizeChanged(e);
            ApplyPosition();
        }

        void ISupportInitialize.BeginInit() { }
        void ISupportInitialize.EndInit() => ApplyPosition();
    }

    public partial class SimpleButtonImageOptions
    {
        private readonly ButtonBase _button;
        private object _imageList;
        private int _imageIndex = -1;
        private ImageLocation _location;

        internal SimpleButtonImageOptions(ButtonBase button) { _button = button; }
        public Image Image { get => _button.Image; set => _button.Image = value; }
        public object ImageList { get => _imageList; set { _imageList = value; Update(); } }
        public int ImageIndex { get => _imageIndex; set { _imageIndex = value; Update(); } }

        public ImageLocation Location
        {
            get => _location;
            set
            {
                _location = value;
                _button.ImageAlign = Look.ToAlignment(value);
                _button.TextImageRelation = value == ImageLocation.MiddleCenter ? TextImageRelation.Overlay : TextImageRelation.ImageBeforeText;
            }
        }

        private void Update()
        {
            var image = Look.FromList(_imageList, _imageIndex);
            if (image != null) _button.Image = image;
        }
    }

    public partial class SimpleButton : Button
    {
        private Image _enabledImage;

        public SimpleButton()
        {
            ImageOptions = new SimpleButtonImageOptions(this);
            Look.Bind(Appearance, this);
        }

        public AppearanceObject Appearance { get; } = new AppearanceObject();
        public AppearanceObject AppearanceDisabled { get; } = new AppearanceObject();
        public SimpleButtonImageOptions ImageOptions { get; }
        public UserLookAndFeel LookAndFeel { get; } = new UserLookAndFeel();

        /// <summary>A flat look, when the button's own look and feel asks for one.</summary>
        protected override void OnCreateControl()
        {
            base.OnCreateControl();
            // The flat style is chosen only once, when the control is created, so a later change
            // to LookAndFeel has no effect here. The DevExpress button repaints when its look and
            // feel changes.
            if (!LookAndFeel.UseDefaultLookAndFeel && (LookAndFeel.Style == LookAndFeelStyle.Flat || LookAndFeel.Style == LookAndFeelStyle.UltraFlat)) FlatStyle = FlatStyle.Flat;
        }

        /// <summary>Shows AppearanceDisabled.Image while disabled.</summary>
        protected override void OnEnabledChanged(EventArgs e)
        {
            if (AppearanceDisabled.Image != null)
            {
                if (!Enabled) { _enabledImage = Image; Image = AppearanceDisabled.Image; }
                else if (Image == AppearanceDisabled.Image) Image = _enabledImage;
            }
            base.OnEnabledChanged(e);
        }
    }

    /// <summary>
    /// A button that stays pressed (a push-like check box). Check buttons of one parent with the same
    /// GroupIndex (not -1) act as radio buttons.
    /// </summary>
    public partial class CheckButton : CheckBox
    {
        private ToolTip _toolTip;
        private string _toolTipText;

        public CheckButton()
        {
            base.Appearance = System.Windows.Forms.Appearance.Button;
            TextAlign = ContentAlignment.MiddleCenter;
            ImageOptions = new SimpleButtonImageOptions(this);
            Look.Bind(Appearance, this);
        }

        public new AppearanceObject Appearance { get; } = new AppearanceObject();
        public SimpleButtonImageOptions ImageOptions { get; }
        public int GroupIndex { get; set; } = -1;

        public string ToolTip
        {
            get => _toolTipText;
            set { _toolTipText = value; (_toolTip ??= new ToolTip()).SetToolTip(this, value); }
        }

        protected override void OnClick(EventArgs e)
        {
            // A pressed button of a group stays pressed when clicked again.
            bool keep = GroupIndex >= 0 && Checked;
            if (keep) AutoCheck = false;
            base.OnClick(e);
            if (keep) AutoCheck = true;
        }

        protected override void OnCheckedChanged(EventArgs e)
        {
            if (Checked && GroupIndex >= 0 && Parent != null)
                foreach (Control c in Parent.Controls)
                    if (c != this && c is CheckButton b && b.GroupIndex == GroupIndex) b.Checked = false;
            base.OnCheckedChanged(e);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing) _toolTip?.Dispose();
            base.Dispose(disposing);
        }
    }

    /// <summary>
    /// A button with a drop-down (a popup menu or container that implements IDXDropDownControl): the whole
    /// button opens it when ActAsDropDown or the arrow style is Show, else its arrow part does.
    /// </summary>
    public partial class DropDownButton : SimpleButton
    {
        private const int ArrowWidth = 16;

        public bool ActAsDropDown { get; set; }
        public DropDownArrowStyle DropDownArrowStyle { get; set; }
        public object DropDownControl { get; set; }

        public void ShowDropDown() => (DropDownControl as IDXDropDownControl)?.Show(null, this, new Point(0, Height));

        private int _downX = -1;

        protected override void OnMouseDown(MouseEventArgs e)
        {
            _downX = e.X;
            base.OnMouseDown(e);
        }

        protected override void OnClick(EventArgs e)
        {
            bool onArrow = _downX >= Width - ArrowWidth;
            _downX = -1;
            if (DropDownControl is IDXDropDownControl && (ActAsDropDown || DropDownArrowStyle == DropDownArrowStyle.Show || onArrow)) ShowDropDown();
            else base.OnClick(e);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            if (DropDownArrowStyle == DropDownArrowStyle.Hide) return;
            int x = Width - ArrowWidth / 2 - 4, y = Height / 2 - 1;
            e.Graphics.FillPolygon(Enabled ? Brushes.Black : Brushes.Gray, new[] { new Point(x - 3, y), new Point(x + 4, y), new Point(x, y + 4) });
        }
    }
}
