// Stand-in for DevExpress.XtraEditors.Repository: the settings of an editor (its "Properties"), shared by
// standalone editors and the editors that grids, tree lists and bars create through CreateEditor.
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Mask;
using DevExpress.XtraEditors.Popup;

namespace DevExpress.XtraEditors.Repository
{
    /// <summary>
    /// An editor's settings. Its events are raised by the editors that use it (sender: the editor).
    /// PropertiesChanged tells those editors to show a change (raised by EndInit and by setters that alter
    /// what is shown).
    /// </summary>
    public partial class RepositoryItem : Component, ISupportInitialize
    {
        private bool _readOnly;

        public RepositoryItem()
        {
            Appearance.Changed += (s, e) => OnPropertiesChanged();
        }

        public string Name { get; set; }
        public object Tag { get; set; }
        public bool ReadOnly { get => _readOnly; set { _readOnly = value; OnPropertiesChanged(); } }
        public bool AutoHeight { get; set; } = true;
        public bool AllowMouseWheel { get; set; } = true;
        public DefaultBoolean AllowNullInput { get; set; }
        public string NullText { get; set; } = "";
        public BorderStyles BorderStyle { get; set; }
        public AppearanceObject Appearance { get; } = new AppearanceObject();
        public AppearanceObject AppearanceReadOnly { get; } = new AppearanceObject();
        public AppearanceObject AppearanceDisabled { get; } = new AppearanceObject();
        public FormatInfo DisplayFormat { get; } = new FormatInfo();
        public FormatInfo EditFormat { get; } = new FormatInfo();

        public event EventHandler EditValueChanged;
        public event ChangingEventHandler EditValueChanging;
        public event CustomDisplayTextEventHandler CustomDisplayText;
        public event EventHandler Enter;
        public event EventHandler PropertiesChanged;

        /// <summary>
        /// BeginInit does nothing in this stub, so each setter called between BeginInit and EndInit
        /// still raises PropertiesChanged at once, and EndInit raises it once more; in DevExpress,
        /// BeginInit holds change notifications back until EndInit.
        /// </summary>
        public void BeginInit() { }
        public void EndInit() => OnPropertiesChanged();
        protected void OnPropertiesChanged() => PropertiesChanged?.Invoke(this, EventArgs.Empty);

        /// <summary>Makes an editor use this item as its Properties.</summary>
        protected BaseEdit Attach(BaseEdit editor) { editor.UseProperties(this); return editor; }

        /// <summary>A new editor control that uses this item (grid, tree list and bar cells edit through it).</summary>
        public virtual BaseEdit CreateEditor() => new TextEdit();

        /// <summary>The text shown for a value: through DisplayFormat, then CustomDisplayText.</summary>
        public virtual string GetDisplayText(object editValue)
        {
            string text = DisplayFormat.GetDisplayText(editValue);
            if (CustomDisplayText == null) return text;
            var e = new CustomDisplayTextEventArgs(editValue, text);
            CustomDisplayText(this, e);
            return e.DisplayText;
        }

        internal void RaiseEditValueChanged(object editor) => EditValueChanged?.Invoke(editor, EventArgs.Empty);
        internal void RaiseEditValueChanging(object editor, ChangingEventArgs e) => EditValueChanging?.Invoke(editor, e);
        internal void RaiseEnter(object editor) => Enter?.Invoke(editor, EventArgs.Empty);
    }

    public partial class RepositoryItemTextEdit : RepositoryItem
    {
        private int _maxLength;
        public RepositoryItemTextEdit() { MaskSettings = new MaskSettings(Mask); }
        public int MaxLength { get => _maxLength; set { _maxLength = value; OnPropertiesChanged(); } }
        public MaskProperties Mask { get; } = new MaskProperties();
        public MaskSettings MaskSettings { get; }
        public string NullValuePrompt { get; set; }
        public EditValueChangedFiringMode EditValueChangedFiringMode { get; set; }
        public override BaseEdit CreateEditor() => Attach(new TextEdit());

        /// <summary>A value as text: DisplayFormat, else the mask when it is a format, else plain.</summary>
        public override string GetDisplayText(object editValue)
        {
            // In this stub the edit mask formats the shown value whenever DisplayFormat has no
            // format string, and a FormatException falls back to the base text; in DevExpress the
            // mask is used as the display format only when Mask.UseMaskAsDisplayFormat is set,
            // which is off by default.
            if (string.IsNullOrEmpty(DisplayFormat.FormatString) && !string.IsNullOrEmpty(Mask.EditMask) && editValue is IFormattable f)
            {
                try { return f.ToString(Mask.EditMask, null); } catch (FormatException) { }
            }
            return base.GetDisplayText(editValue);
        }
    }

    public partial class RepositoryItemMemoEdit : RepositoryItemTextEdit
    {
        public override BaseEdit CreateEditor() => Attach(new MemoEdit());
    }

    public partial class RepositoryItemButtonEdit : RepositoryItemTextEdit
    {
        private TextEditStyles _textEditStyle;

        public RepositoryItemButtonEdit() { Buttons.CollectionChanged += (s, e) => OnPropertiesChanged(); }
        public EditorButtonCollection Buttons { get; } = new EditorButtonCollection();
        public TextEditStyles TextEditStyle { get => _textEditStyle; set { _textEditStyle = value; OnPropertiesChanged(); } }
        public event ButtonPressedEventHandler ButtonClick;
        public override BaseEdit CreateEditor() => Attach(new ButtonEdit());

        internal void RaiseButtonClick(object editor, EditorButton button)
        {
            var e = new ButtonPressedEventArgs(button);
            ButtonClick?.Invoke(editor, e);
        }
    }

    public partial class RepositoryItemSpinEdit : RepositoryItemButtonEdit
    {
        public decimal MinValue { get; set; }
        public decimal MaxValue { get; set; }
        public decimal Increment { get; set; } = 1;
        public bool IsFloatValue { get; set; } = true;
        public event EventHandler ValueChanged;
        public event SpinEventHandler Spin;
        public override BaseEdit CreateEditor() => Attach(new SpinEdit());

        /// <summary>The value kept to MinValue..MaxValue (no limit when both are 0), whole when not IsFloatValue.</summary>
        public decimal Clamp(decimal value)
        {
            if (!IsFloatValue) value = decimal.Round(value, MidpointRounding.AwayFromZero);
            if (MinValue != 0 || MaxValue != 0) value = Math.Min(MaxValue, Math.Max(MinValue, value));
            return value;
        }

        internal void RaiseValueChanged(object editor) => ValueChanged?.Invoke(editor, EventArgs.Empty);
        internal void RaiseSpin(object editor, SpinEventArgs e) => Spin?.Invoke(editor, e);
    }

    public partial class RepositoryItemTimeEdit : RepositoryItemButtonEdit
    {
        public override BaseEdit CreateEditor() => Attach(new TimeEdit());
    }

    public partial class RepositoryItemPopupBase : RepositoryItemButtonEdit
    {
        public ShowDropDown ShowDropDown { get; set; }
        public int DropDownRows { get; set; } = 7;
        public bool HideSelection { get; set; } = true;
        public bool HotTrackItems { get; set; } = true;
    }

    public partial class RepositoryItemDateEdit : RepositoryItemPopupBase
    {
        public DefaultBoolean CalendarTimeEditing { get; set; }
        public RepositoryItemTimeEdit CalendarTimeProperties { get; } = new RepositoryItemTimeEdit();
        public override BaseEdit CreateEditor() => Attach(new DateEdit());
    }

    public partial class RepositoryItemComboBox : RepositoryItemPopupBase
    {
        public RepositoryItemComboBox() { Items.CollectionChanged += (s, e) => OnPropertiesChanged(); }
        public ComboBoxItemCollection Items { get; } = new ComboBoxItemCollection();
        public event EventHandler SelectedIndexChanged;
        public event ListBoxDrawItemEventHandler DrawItem;
        public override BaseEdit CreateEditor() => Attach(new ComboBoxEdit());

        internal void RaiseSelectedIndexChanged(object editor) => SelectedIndexChanged?.Invoke(editor, EventArgs.Empty);
        internal bool HasDrawItem => DrawItem != null;
        internal void RaiseDrawItem(object editor, ListBoxDrawItemEventArgs e) => DrawItem?.Invoke(editor, e);
    }

    /// <summary>A combo box whose items carry a value, a description and an image index.</summary>
    public partial class RepositoryItemImageComboBox : RepositoryItemComboBox
    {
        public RepositoryItemImageComboBox() { Items.CollectionChanged += (s, e) => OnPropertiesChanged(); }
        public new ImageComboBoxItemCollection Items { get; } = new ImageComboBoxItemCollection();
        public object SmallImages { get; set; }
        public object LargeImages { get; set; }
        public HorzAlignment GlyphAlignment { get; set; }
        public override BaseEdit CreateEditor() => Attach(new ImageComboBoxEdit());

        public ImageComboBoxItem GetItem(object value)
        {
            foreach (var item in Items) if (Equals(item.Value, value)) return item;
            return null;
        }

        public override string GetDisplayText(object editValue) => GetItem(editValue)?.Description ?? base.GetDisplayText(editValue);
    }

    public partial class RepositoryItemCheckedComboBoxEdit : RepositoryItemPopupBase
    {
        public RepositoryItemCheckedComboBoxEdit() { Items.CollectionChanged += (s, e) => OnPropertiesChanged(); }
        public CheckedListBoxItemCollection Items { get; } = new CheckedListBoxItemCollection();
        public override BaseEdit CreateEditor() => Attach(new CheckedComboBoxEdit());
    }

    /// <summary>A lookup: rows of DataSource listed by DisplayMember; the edit value is the row's ValueMember.</summary>
    public partial class RepositoryItemLookUpEdit : RepositoryItemPopupBase
    {
        private object _dataSource;
        private string _displayMember = "", _valueMember = "";

        public RepositoryItemLookUpEdit() { Columns.CollectionChanged += (s, e) => OnPropertiesChanged(); }
        public object DataSource { get => _dataSource; set { _dataSource = value; OnPropertiesChanged(); } }
        public string DisplayMember { get => _displayMember; set { _displayMember = value ?? ""; OnPropertiesChanged(); } }
        public string ValueMember { get => _valueMember; set { _valueMember = value ?? ""; OnPropertiesChanged(); } }
        public LookUpColumnInfoCollection Columns { get; } = new LookUpColumnInfoCollection();
        public bool ShowHeader { get; set; } = true;
        public bool ShowFooter { get; set; } = true;
        public bool ShowLines { get; set; } = true;
        public SearchMode SearchMode { get; set; }
        public event LookUpCustomDrawCellEventHandler CustomDrawCell;
        public override BaseEdit CreateEditor() => Attach(new LookUpEdit());

        /// <summary>The rows of the data source.</summary>
        public IList GetRows()
        {
            object source = _dataSource is IListSource ls ? ls.GetList() : _dataSource;
            if (source is IList list) return list;
            var rows = new ArrayList();
            if (source is IEnumerable e) foreach (var r in e) rows.Add(r);
            return rows;
        }

        public object GetRowValue(object row, string member)
        {
            if (row == null || string.IsNullOrEmpty(member)) return row;
            var p = TypeDescriptor.GetProperties(row).Find(member, true);
            return p != null ? p.GetValue(row) : row;
        }

        public object GetRowByKeyValue(object keyValue)
        {
            foreach (var row in GetRows()) if (Equals(GetRowValue(row, ValueMember), keyValue)) return row;
            return null;
        }

        public override string GetDisplayText(object editValue)
        {
            object row = GetRowByKeyValue(editValue);
            if (row == null) return editValue == null ? NullText : base.GetDisplayText(editValue);
            return Convert.ToString(GetRowValue(row, DisplayMember));
        }

        internal bool HasCustomDrawCell => CustomDrawCell != null;
        internal void RaiseCustomDrawCell(object editor, LookUpCustomDrawCellArgs e) => CustomDrawCell?.Invoke(editor, e);
    }

    public partial class RepositoryItemImageEdit : RepositoryItemPopupBase
    {
        public override BaseEdit CreateEditor() => Attach(new ImageEdit());
    }

    public partial class RepositoryItemPictureEdit : RepositoryItem
    {
        public override BaseEdit CreateEditor() => Attach(new PictureEdit());
    }

    public partial class RepositoryItemCheckEdit : RepositoryItem
    {
        private string _caption = "";
        private CheckStyles _checkStyle;
        private HorzAlignment _glyphAlignment;

        public string Caption { get => _caption; set { _caption = value ?? ""; OnPropertiesChanged(); } }
        public CheckStyles CheckStyle { get => _checkStyle; set { _checkStyle = value; OnPropertiesChanged(); } }
        public CheckBoxOptions CheckBoxOptions { get; }
        public CheckEditImageOptions ImageOptions { get; }
        public int RadioGroupIndex { get; set; } = -1;
        public HorzAlignment GlyphAlignment { get => _glyphAlignment; set { _glyphAlignment = value; OnPropertiesChanged(); } }
        public event EventHandler CheckedChanged;

        public RepositoryItemCheckEdit() { CheckBoxOptions = new CheckBoxOptions(this); ImageOptions = new CheckEditImageOptions(this); }
        public override BaseEdit CreateEditor() => Attach(new CheckEdit());
        public override string GetDisplayText(object editValue) => Caption;

        internal bool IsRadio => CheckStyle == CheckStyles.Radio || CheckBoxOptions.Style == CheckBoxStyle.Radio;
        internal void RaiseCheckedChanged(object editor) => CheckedChanged?.Invoke(editor, EventArgs.Empty);
        internal void Changed() => OnPropertiesChanged();
    }

    public partial class CheckBoxOptions
    {
        private readonly RepositoryItemCheckEdit _owner;
        private CheckBoxStyle _style;
        internal CheckBoxOptions(RepositoryItemCheckEdit owner) { _owner = owner; }
        public CheckBoxStyle Style { get => _style; set { _style = value; _owner.Changed(); } }
    }

    /// <summary>The images of a check edit whose CheckStyle is UserDefined.</summary>
    public partial class CheckEditImageOptions
    {
        private readonly RepositoryItemCheckEdit _owner;
        private Image _checked;
        internal CheckEditImageOptions(RepositoryItemCheckEdit owner) { _owner = owner; }
        public Image ImageChecked { get => _checked; set { _checked = value; _owner.Changed(); } }
    }

    public partial class RepositoryItemRadioGroup : RepositoryItem
    {
        private int _columns;
        public RepositoryItemRadioGroup() { Items.CollectionChanged += (s, e) => OnPropertiesChanged(); }
        public RadioGroupItemCollection Items { get; } = new RadioGroupItemCollection();
        public int Columns { get => _columns; set { _columns = value; OnPropertiesChanged(); } }
        public event EventHandler SelectedIndexChanged;
        public override BaseEdit CreateEditor() => Attach(new RadioGroup());

        public override string GetDisplayText(object editValue)
        {
            foreach (var item in Items) if (Equals(item.Value, editValue)) return item.Description;
            return base.GetDisplayText(editValue);
        }

        internal void RaiseSelectedIndexChanged(object editor) => SelectedIndexChanged?.Invoke(editor, EventArgs.Empty);
    }

    public partial class RepositoryItemTrackBar : RepositoryItem
    {
        private int _minimum, _maximum = 10;
        public int Minimum { get => _minimum; set { _minimum = value; OnPropertiesChanged(); } }
        public int Maximum { get => _maximum; set { _maximum = value; OnPropertiesChanged(); } }
        public bool AutoSize { get; set; } = true;
        public int TickFrequency { get; set; } = 1;
        public AppearanceObject LabelAppearance { get; } = new AppearanceObject();
        public override BaseEdit CreateEditor() => Attach(new TrackBarControl());
    }

    public partial class RepositoryItemRangeTrackBar : RepositoryItemTrackBar
    {
        public override BaseEdit CreateEditor() => Attach(new RangeTrackBarControl());
    }
}
