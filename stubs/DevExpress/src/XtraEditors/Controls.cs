// Stand-in for DevExpress.XtraEditors.Controls: editor buttons, list items, the editors' event argument
// types and enums.
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.Data;
using DevExpress.Utils;

namespace DevExpress.XtraEditors.Controls
{
    public enum BorderStyles { Default, NoBorder, Simple, Flat, HotFlat, UltraFlat, Style3D, Office2003 }
    public enum ButtonPredefines { Glyph, Close, Right, Left, Up, Down, OK, Plus, Minus, Redo, Undo, Delete, Search, Clear, Separator, Ellipsis, Combo, SpinUp, SpinDown, SpinLeft, SpinRight, DropDown }
    public enum TextEditStyles { Standard, DisableTextEditor, HideTextEditor }
    public enum CheckStyles { Standard, Radio, UserDefined }
    public enum CheckBoxStyle { Default, Radio, CheckBox, SvgCheckBox, SvgRadio, Custom }
    public enum SearchMode { Default, AutoComplete, AutoFilter, OnlyInPopup, AutoSearch }
    public enum ShowDropDown { SingleClick, DoubleClick, Never }
    public enum ExceptionMode { Default, DisplayError, ThrowException, NoAction, Ignore }
    public enum EditValueChangedFiringMode { Default, Buffered }

    public partial class EditorButtonImageOptions
    {
        public Image Image { get; set; }
    }

    /// <summary>A button at the side of a button edit; Click reaches the editor's ButtonClick.</summary>
    public partial class EditorButton
    {
        public EditorButton() : this(ButtonPredefines.Ellipsis) { }
        public EditorButton(ButtonPredefines kind) { Kind = kind; }
        public EditorButton(ButtonPredefines kind, string caption, int width, bool enabled, bool visible, bool isLeft,
            EditorButtonImageOptions imageOptions, KeyShortcut shortcut, SerializableAppearanceObject appearance,
            SerializableAppearanceObject appearanceHovered, SerializableAppearanceObject appearancePressed,
            SerializableAppearanceObject appearanceDisabled, string toolTip, object tag, SuperToolTip superTip,
            ToolTipAnchor toolTipAnchor) : this(kind)
        {
            // This constructor keeps only the kind, caption, width, enabled and visible flags,
            // image options, tool tip and tag. It ignores isLeft, shortcut, the four appearances,
            // superTip and toolTipAnchor, all of which DevExpress applies to the button.
            Caption = caption; Width = width; Enabled = enabled; Visible = visible;
            ImageOptions = imageOptions ?? new EditorButtonImageOptions(); ToolTip = toolTip; Tag = tag;
        }

        public ButtonPredefines Kind { get; set; }
        public string Caption { get; set; } = "";
        public int Width { get; set; } = -1;
        public bool Enabled { get; set; } = true;
        public bool Visible { get; set; } = true;
        public EditorButtonImageOptions ImageOptions { get; private set; } = new EditorButtonImageOptions();
        public string ToolTip { get; set; }
        public object Tag { get; set; }

        /// <summary>The text drawn on the button: its caption, else a sign for its kind.</summary>
        public string DisplayText
        {
            get
            {
                if (!string.IsNullOrEmpty(Caption)) return Caption;
                switch (Kind)
                {
                    case ButtonPredefines.Ellipsis: return "...";
                    case ButtonPredefines.Plus: return "+";
                    case ButtonPredefines.Minus: return "-";
                    case ButtonPredefines.Delete: case ButtonPredefines.Close: case ButtonPredefines.Clear: return "x";
                    case ButtonPredefines.OK: return "OK";
                    case ButtonPredefines.Combo: case ButtonPredefines.DropDown: case ButtonPredefines.Down: case ButtonPredefines.SpinDown: return "\u25BC";
                    case ButtonPredefines.Up: case ButtonPredefines.SpinUp: return "\u25B2";
                    case ButtonPredefines.Left: case ButtonPredefines.SpinLeft: return "\u25C4";
                    case ButtonPredefines.Right: case ButtonPredefines.SpinRight: return "\u25BA";
                    default: return "";
                }
            }
        }
    }

    /// <summary>A collection that tells its owner when it changes.</summary>
    public partial class NotifyingCollection<T> : Collection<T>
    {
        public event EventHandler CollectionChanged;
        public void AddRange(T[] items) { foreach (var i in items) Items.Add(i); OnChanged(); }
        protected void OnChanged() => CollectionChanged?.Invoke(this, EventArgs.Empty);
        protected override void InsertItem(int index, T item) { base.InsertItem(index, item); OnChanged(); }
        protected override void RemoveItem(int index) { base.RemoveItem(index); OnChanged(); }
        protected override void SetItem(int index, T item) { base.SetItem(index, item); OnChanged(); }
        protected override void ClearItems() { base.ClearItems(); OnChanged(); }
    }

    public partial class EditorButtonCollection : NotifyingCollection<EditorButton>
    {
    }

    public partial class ComboBoxItemCollection : NotifyingCollection<object>
    {
    }

    public partial class RadioGroupItem
    {
        public RadioGroupItem() { }
        public RadioGroupItem(object value, string description) { Value = value; Description = description; }
        public object Value { get; set; }
        public string Description { get; set; }
        public bool Enabled { get; set; } = true;
        public override string ToString() => Description ?? Convert.ToString(Value);
    }

    public partial class RadioGroupItemCollection : NotifyingCollection<RadioGroupItem>
    {
    }

    public partial class ImageComboBoxItem
    {
        public ImageComboBoxItem() { }
        public ImageComboBoxItem(string description, object value, int imageIndex) { Description = description; Value = value; ImageIndex = imageIndex; }
        public string Description { get; set; }
        public object Value { get; set; }
        public int ImageIndex { get; set; } = -1;
        public override string ToString() => Description ?? Convert.ToString(Value);
    }

    public partial class ImageComboBoxItemCollection : NotifyingCollection<ImageComboBoxItem>
    {
    }

    public partial class CheckedListBoxItem
    {
        public CheckedListBoxItem() { }
        public CheckedListBoxItem(object value) { Value = value; }
        public CheckedListBoxItem(object value, bool isChecked) : this(value, null, isChecked ? CheckState.Checked : CheckState.Unchecked) { }
        public CheckedListBoxItem(object value, string description, CheckState checkState) { Value = value; Description = description; CheckState = checkState; }
        public object Value { get; set; }
        public string Description { get; set; }
        public CheckState CheckState { get; set; }
        public bool Enabled { get; set; } = true;
        public override string ToString() => Description ?? Convert.ToString(Value);
    }

    public partial class CheckedListBoxItemCollection : NotifyingCollection<CheckedListBoxItem>
    {
        public CheckedListBoxItem Add(object value, CheckState state)
        {
            var item = value as CheckedListBoxItem ?? new CheckedListBoxItem(value, null, state);
            item.CheckState = state;
            Add(item);
            return item;
        }

        public void Add(object value, bool isChecked) => Add(value, isChecked ? CheckState.Checked : CheckState.Unchecked);
    }

    /// <summary>A column of a lookup editor's drop-down list.</summary>
    public partial class LookUpColumnInfo
    {
        public LookUpColumnInfo() { }
        public LookUpColumnInfo(string fieldName, string caption) { FieldName = fieldName; Caption = caption; }
        public LookUpColumnInfo(string fieldName, string caption, int width) : this(fieldName, caption) { Width = width; }
        public LookUpColumnInfo(string fieldName, string caption, int width, FormatType formatType, string formatString, bool visible,
            HorzAlignment alignment, ColumnSortOrder sortOrder, DefaultBoolean allowSort) : this(fieldName, caption, width)
        {
            // The allowSort argument is ignored in this stub, while DevExpress uses it to set
            // whether the column can be sorted.
            FormatType = formatType; FormatString = formatString; Visible = visible; Alignment = alignment; SortOrder = sortOrder;
        }

        public string FieldName { get; set; }
        public string Caption { get; set; }
        public int Width { get; set; } = 20;
        public FormatType FormatType { get; set; }
        public string FormatString { get; set; }
        public bool Visible { get; set; } = true;
        public HorzAlignment Alignment { get; set; }
        public ColumnSortOrder SortOrder { get; set; }
    }

    public partial class LookUpColumnInfoCollection : NotifyingCollection<LookUpColumnInfo>
    {
    }

    public partial class ButtonPressedEventArgs : EventArgs
    {
        public ButtonPressedEventArgs(EditorButton button) { Button = button; }
        public EditorButton Button { get; }
    }

    public delegate void ButtonPressedEventHandler(object sender, ButtonPressedEventArgs e);

    public partial class ChangingEventArgs : CancelEventArgs
    {
        public ChangingEventArgs(object newValue) { NewValue = newValue; }
        public object NewValue { get; set; }
    }

    public delegate void ChangingEventHandler(object sender, ChangingEventArgs e);

    public partial class CustomDisplayTextEventArgs : EventArgs
    {
        public CustomDisplayTextEventArgs(object value, string displayText) { Value = value; DisplayText = displayText; }
        public object Value { get; }
        public string DisplayText { get; set; }
    }

    public delegate void CustomDisplayTextEventHandler(object sender, CustomDisplayTextEventArgs e);

    public partial class InvalidValueExceptionEventArgs : EventArgs
    {
        public InvalidValueExceptionEventArgs(string errorText, object value) { ErrorText = errorText; Value = value; }
        public string ErrorText { get; set; }
        public object Value { get; }
        public ExceptionMode ExceptionMode { get; set; } = ExceptionMode.DisplayError;
    }

    public delegate void InvalidValueExceptionEventHandler(object sender, InvalidValueExceptionEventArgs e);

    public partial class ItemCheckEventArgs : EventArgs
    {
        public ItemCheckEventArgs(int index, CheckState state) { Index = index; State = state; }
        public int Index { get; }
        public CheckState State { get; }
    }

    public delegate void ItemCheckEventHandler(object sender, ItemCheckEventArgs e);

    public partial class SpinEventArgs : EventArgs
    {
        public SpinEventArgs(bool isSpinUp) { IsSpinUp = isSpinUp; }
        public bool IsSpinUp { get; }
        public bool Handled { get; set; }
    }

    public delegate void SpinEventHandler(object sender, SpinEventArgs e);
}
