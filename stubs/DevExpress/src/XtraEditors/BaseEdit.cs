// Stand-in for DevExpress.XtraEditors.BaseEdit, TextEdit, ButtonEdit and MemoEdit: an editor is a container
// control around a WinForms input control; its value is EditValue and its settings are Properties.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraEditors
{
    /// <summary>
    /// The base of the editors: holds EditValue (raising EditValueChanging, which may cancel, then
    /// EditValueChanged, on the editor and on its Properties) and shows it through its inner control.
    /// </summary>
    public partial class BaseEdit : Control, ISupportInitialize
    {
        private RepositoryItem _properties;
        private object _editValue;
        private bool _inDisplay;
        private ErrorProvider _error;

        public BaseEdit()
        {
            _properties = CreateProperties();
            _properties.PropertiesChanged += OnItemChanged;
        }

        protected virtual RepositoryItem CreateProperties() => new RepositoryItem();

        public RepositoryItem Properties => _properties;
        public object MenuManager { get; set; }
        public event EventHandler EditValueChanged;
        public event ChangingEventHandler EditValueChanging;
        public event InvalidValueExceptionEventHandler InvalidValue;

        /// <summary>Makes the editor use another item as its Properties (RepositoryItem.CreateEditor).</summary>
        internal void UseProperties(RepositoryItem item)
        {
            _properties.PropertiesChanged -= OnItemChanged;
            _properties = item;
            item.PropertiesChanged += OnItemChanged;
            RefreshAll();
        }

        private void OnItemChanged(object sender, EventArgs e) => RefreshAll();

        /// <summary>Shows the settings and the value again.</summary>
        protected void RefreshAll()
        {
            ApplyProperties();
            RefreshDisplay();
        }

        /// <summary>Puts the settings onto the inner controls (they may not exist yet while constructing).</summary>
        protected virtual void ApplyProperties() => Properties.Appearance.ApplyTo(this);

        public virtual object EditValue { get => _editValue; set => SetEditValue(value, true); }

        /// <summary>True while the display is being written from EditValue (inner change events are ignored).</summary>
        protected bool InDisplay => _inDisplay;

        protected void SetEditValue(object value, bool updateDisplay)
        {
            if (Equals(_editValue, value)) return;
            var e = new ChangingEventArgs(value);
            EditValueChanging?.Invoke(this, e);
            Properties.RaiseEditValueChanging(this, e);
            if (e.Cancel) { RefreshDisplay(); return; }
            _editValue = e.NewValue;
            if (updateDisplay) RefreshDisplay();
            OnEditValueChanged();
        }

        /// <summary>Sets the value with no events (the editor's initial value).</summary>
        protected void InitEditValue(object value) => _editValue = value;

        /// <summary>Shows a value with no events (the value a bar's editor starts with).</summary>
        internal void ShowInitialValue(object value)
        {
            InitEditValue(value);
            RefreshDisplay();
        }

        protected virtual void OnEditValueChanged()
        {
            EditValueChanged?.Invoke(this, EventArgs.Empty);
            Properties.RaiseEditValueChanged(this);
        }

        protected void RefreshDisplay()
        {
            _inDisplay = true;
            try { UpdateDisplay(); } finally { _inDisplay = false; }
        }

        protected virtual void UpdateDisplay() { }

        /// <summary>A cancelled validation raises InvalidValue, and its error text shows beside the editor.</summary>
        protected override void OnValidating(CancelEventArgs e)
        {
            base.OnValidating(e);
            string error = "";
            if (e.Cancel)
            {
                var args = new InvalidValueExceptionEventArgs("Invalid value", EditValue);
                InvalidValue?.Invoke(this, args);
                if (args.ExceptionMode == ExceptionMode.DisplayError) error = args.ErrorText;
            }
            if (error.Length > 0 || _error != null) (_error ??= new ErrorProvider()).SetError(this, error);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing) _error?.Dispose();
            base.Dispose(disposing);
        }

        protected static bool IsNull(object value) => value == null || value is DBNull;

        /// <summary>Passes an inner control's input events on as this editor's events.</summary>
        protected void Forward(Control inner)
        {
            inner.KeyDown += (s, e) => OnKeyDown(e);
            inner.KeyUp += (s, e) => OnKeyUp(e);
            inner.KeyPress += (s, e) => OnKeyPress(e);
            inner.MouseDown += (s, e) => OnMouseDown(e);
            inner.MouseUp += (s, e) => OnMouseUp(e);
            inner.MouseMove += (s, e) => OnMouseMove(e);
            inner.MouseDoubleClick += (s, e) => OnMouseDoubleClick(e);
            inner.Click += (s, e) => OnClick(e);
            inner.DoubleClick += (s, e) => OnDoubleClick(e);
            inner.DragEnter += (s, e) => OnDragEnter(e);
            inner.DragOver += (s, e) => OnDragOver(e);
            inner.DragDrop += (s, e) => OnDragDrop(e);
            inner.DragLeave += (s, e) => OnDragLeave(e);
        }

        public override bool AllowDrop
        {
            get => base.AllowDrop;
            set { base.AllowDrop = value; foreach (Control c in Controls) c.AllowDrop = value; }
        }

        public override bool Focused => base.Focused || ContainsFocus;

        /// <summary>
        /// Keeps an inner control at its laid-out size once its window exists (Mono's text box otherwise goes
        /// back to the height it had before it was docked).
        /// </summary>
        protected override void OnControlAdded(ControlEventArgs e)
        {
            base.OnControlAdded(e);
            e.Control.HandleCreated += (s, a) => { var c = (Control)s; c.Size = c.Size; };
        }

        protected override void OnGotFocus(EventArgs e)
        {
            base.OnGotFocus(e);
            foreach (Control c in Controls) if (c.CanSelect) { c.Focus(); break; }
        }

        protected override void OnEnter(EventArgs e)
        {
            base.OnEnter(e);
            Properties.RaiseEnter(this);
        }

        public void BeginInit() { }
        public void EndInit() => RefreshAll();
    }

    /// <summary>A text box editor; EditValue is the text typed (or the value set, shown through its format).</summary>
    public partial class TextEdit : BaseEdit
    {
        public TextEdit()
        {
            Inner = CreateInner();
            Inner.Dock = DockStyle.Fill;
            Controls.Add(Inner);
            Forward(Inner);
            HookInner();
            Size = new Size(100, Inner.PreferredSize.Height);
            RefreshAll();
        }

        protected override RepositoryItem CreateProperties() => new RepositoryItemTextEdit();
        public new RepositoryItemTextEdit Properties => (RepositoryItemTextEdit)base.Properties;

        /// <summary>The WinForms control that shows and takes the value.</summary>
        protected Control Inner { get; }

        protected virtual Control CreateInner() => new TextBox();

        protected virtual void HookInner()
        {
            Inner.TextChanged += (s, e) =>
            {
                if (!InDisplay) SetEditValue(ParseText(Inner.Text), false);
                OnTextChanged(e);
            };
        }

        /// <summary>The edit value for typed text.</summary>
        protected virtual object ParseText(string text) => text;

        protected virtual string FormatValue(object value) => value is string s ? s : Properties.GetDisplayText(value);

        protected override void UpdateDisplay()
        {
            if (Inner != null) Inner.Text = FormatValue(EditValue);
        }

        protected override void ApplyProperties()
        {
            base.ApplyProperties();
            if (Inner == null) return;
            Properties.Appearance.ApplyTo(Inner);
            if (Inner is TextBox box)
            {
                box.ReadOnly = Properties.ReadOnly;
                box.MaxLength = Properties.MaxLength > 0 ? Properties.MaxLength : 32767;
                if (Properties.ReadOnly && !Properties.AppearanceReadOnly.BackColor.IsEmpty) box.BackColor = Properties.AppearanceReadOnly.BackColor;
            }
        }

        public override string Text { get => Inner?.Text ?? ""; set { if (Inner != null) Inner.Text = value; } }

        private TextBoxBase Box => Inner as TextBoxBase;
        public string SelectedText { get => Box?.SelectedText ?? ""; set { if (Box != null) Box.SelectedText = value; } }
        public int SelectionStart { get => Box?.SelectionStart ?? 0; set { if (Box != null) Box.SelectionStart = value; } }
        public int SelectionLength { get => Box?.SelectionLength ?? 0; set { if (Box != null) Box.SelectionLength = value; } }
    }

    public partial class MemoEdit : TextEdit
    {
        protected override Control CreateInner() => new TextBox { Multiline = true, AutoSize = false, AcceptsReturn = true, ScrollBars = ScrollBars.Vertical };
        protected override RepositoryItem CreateProperties() => new RepositoryItemMemoEdit();
        public new RepositoryItemMemoEdit Properties => (RepositoryItemMemoEdit)base.Properties;
        public string[] Lines { get => ((TextBox)Inner).Lines; set => ((TextBox)Inner).Lines = value; }

    }

    /// <summary>A text editor with buttons at its side; a button click raises ButtonClick.</summary>
    public partial class ButtonEdit : TextEdit
    {
        private Panel _buttons;

        protected override RepositoryItem CreateProperties() => new RepositoryItemButtonEdit();
        public new RepositoryItemButtonEdit Properties => (RepositoryItemButtonEdit)base.Properties;
        public event ButtonPressedEventHandler ButtonClick;

        /// <summary>Buttons that the inner control shows itself (a drop-down arrow) get no button of their own.</summary>
        protected virtual bool IsOwnButton(EditorButton button) => false;

        public void PerformClick(EditorButton button)
        {
            var e = new ButtonPressedEventArgs(button);
            ButtonClick?.Invoke(this, e);
            Properties.RaiseButtonClick(this, button);
            OnButtonClick(button);
        }

        protected virtual void OnButtonClick(EditorButton button) { }

        /// <summary>Draws a drop-down arrow on a button.</summary>
        private static void DrawArrow(object sender, PaintEventArgs e)
        {
            var c = (Control)sender;
            int x = c.Width / 2, y = c.Height / 2 - 1;
            e.Graphics.FillPolygon(c.Enabled ? Brushes.Black : Brushes.Gray, new[] { new Point(x - 4, y), new Point(x + 4, y), new Point(x, y + 4) });
        }

        protected override void ApplyProperties()
        {
            base.ApplyProperties();
            if (Inner == null) return;
            if (_buttons == null)
            {
                _buttons = new Panel { Dock = DockStyle.Right, Width = 0 };
                Controls.Add(_buttons);
            }
            _buttons.Controls.Clear();
            int width = 0;
            foreach (var b in Properties.Buttons)
            {
                if (!b.Visible || IsOwnButton(b)) continue;
                var button = new Button { Text = b.DisplayText, Image = b.ImageOptions.Image, Enabled = b.Enabled, Dock = DockStyle.Right, Width = b.Width > 0 ? b.Width : 22, TabStop = false };
                if (b.Kind == ButtonPredefines.Combo || b.Kind == ButtonPredefines.DropDown) { button.Text = ""; button.Paint += DrawArrow; }
                var target = b;
                button.Click += (s, e) => PerformClick(target);
                _buttons.Controls.Add(button);
                width += button.Width;
            }
            _buttons.Width = width;
            // A combo box draws its own drop-down button: without its text it would show nothing at all
            Inner.Visible = Properties.TextEditStyle != TextEditStyles.HideTextEditor || Inner is ComboBox;
            if (Inner is TextBox box && Properties.TextEditStyle == TextEditStyles.DisableTextEditor) box.ReadOnly = true;
        }
    }
}
