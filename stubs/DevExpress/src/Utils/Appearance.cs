// Stand-in for DevExpress.Utils appearance types (appearance objects, text options, format info and the
// enums they use), built on System.Drawing.
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Globalization;
using System.Windows.Forms;

namespace DevExpress.Utils
{
    public enum DefaultBoolean { Default, True, False }
    public enum HorzAlignment { Default, Near, Center, Far }
    public enum VertAlignment { Default, Top, Center, Bottom }
    public enum WordWrap { Default, Wrap, NoWrap, Manual }
    public enum FormatType { None, Numeric, DateTime, Custom }
    public enum EditorShowMode { Default, MouseDown, MouseUp, Click, MouseDownFocused }
    public enum ToolTipAnchor { Default, Object, Cursor }

    /// <summary>Which values of an appearance are in force.</summary>
    public partial class AppearanceOptions
    {
        public bool UseFont { get; set; }
        public bool UseForeColor { get; set; }
        public bool UseBackColor { get; set; }
        public bool UseTextOptions { get; set; }
        public bool UseImage { get; set; }
    }

    public partial class TextOptions
    {
        private readonly AppearanceObject _owner;
        private HorzAlignment _h;
        private VertAlignment _v;
        private WordWrap _wrap;
        internal TextOptions(AppearanceObject owner) { _owner = owner; }
        /// <summary>
        /// In this stub, setting an alignment or the wrap mode only raises the owner's Changed
        /// event and leaves Options.UseTextOptions as it was. DevExpress, by contrast, turns
        /// UseTextOptions on when a text option of an appearance is changed.
        /// </summary>
        public HorzAlignment HAlignment { get => _h; set { _h = value; _owner.OnChanged(); } }
        public VertAlignment VAlignment { get => _v; set { _v = value; _owner.OnChanged(); } }
        public WordWrap WordWrap { get => _wrap; set { _wrap = value; _owner.OnChanged(); } }

        /// <summary>The alignment as a WinForms ContentAlignment (Near/Top when not set).</summary>
        public ContentAlignment ToContentAlignment()
        {
            int col = _h == HorzAlignment.Center ? 1 : _h == HorzAlignment.Far ? 2 : 0;
            int row = _v == VertAlignment.Center ? 1 : _v == VertAlignment.Bottom ? 2 : 0;
            return (ContentAlignment)(1 << (row * 4 + col));
        }
    }

    /// <summary>Colours, font and text layout of a control or an element; Changed tells the owner to repaint.</summary>
    public partial class AppearanceObject
    {
        private Color _backColor, _backColor2, _foreColor, _borderColor;
        private Font _font;
        private Image _image;
        public event EventHandler Changed;

        public AppearanceObject()
        {
            Options = new AppearanceOptions();
            TextOptions = new TextOptions(this);
        }

        public AppearanceOptions Options { get; }
        public TextOptions TextOptions { get; }
        public Color BackColor { get => _backColor; set { _backColor = value; Options.UseBackColor = !value.IsEmpty; OnChanged(); } }
        public Color BackColor2 { get => _backColor2; set { _backColor2 = value; OnChanged(); } }
        public Color ForeColor { get => _foreColor; set { _foreColor = value; Options.UseForeColor = !value.IsEmpty; OnChanged(); } }
        public Color BorderColor { get => _borderColor; set { _borderColor = value; OnChanged(); } }
        public LinearGradientMode GradientMode { get; set; }
        public Font Font { get => _font ?? Control.DefaultFont; set { _font = value; Options.UseFont = value != null; OnChanged(); } }
        public Image Image { get => _image; set { _image = value; Options.UseImage = value != null; OnChanged(); } }
        public int FontSizeDelta { get; set; }
        public FontStyle FontStyleDelta { get; set; }

        internal void OnChanged() => Changed?.Invoke(this, EventArgs.Empty);

        /// <summary>Puts the colours and font that are set onto a control.</summary>
        public void ApplyTo(Control control)
        {
            if (!_backColor.IsEmpty) control.BackColor = _backColor;
            if (!_foreColor.IsEmpty) control.ForeColor = _foreColor;
            if (_font != null) control.Font = _font;
        }
    }

    public partial class SerializableAppearanceObject : AppearanceObject
    {
    }

    /// <summary>How a value is turned into display text.</summary>
    public partial class FormatInfo
    {
        public FormatType FormatType { get; set; }
        public string FormatString { get; set; } = "";

        public string GetDisplayText(object value)
        {
            if (value == null || value is DBNull) return "";
            if (FormatType == FormatType.None || string.IsNullOrEmpty(FormatString)) return Convert.ToString(value, CultureInfo.CurrentCulture);
            string fmt = FormatString.Contains("{") ? FormatString : "{0:" + FormatString + "}";
            // An integer format such as "d" given a decimal (a spin edit's value) shows the plain number
            try { return string.Format(CultureInfo.CurrentCulture, fmt, value); }
            catch (FormatException) { return Convert.ToString(value, CultureInfo.CurrentCulture); }
        }
    }

    public partial class KeyShortcut
    {
        /// <summary>
        /// The key is dropped in this stub, unlike DevExpress, whose KeyShortcut keeps the key it
        /// is given and reports it through its Key property.
        /// </summary>
        public KeyShortcut(Keys key) { }
    }

    public partial class LayoutUpgradeEventArgs : EventArgs
    {
    }
}
