// Stand-in for DevExpress.XtraEditors ComboBoxEdit, ImageComboBoxEdit, LookUpEdit and CheckedComboBoxEdit
// (and DevExpress.XtraEditors.Popup's draw event), built on the WinForms ComboBox.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Popup;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraEditors.Popup
{
    public partial class LookUpCustomDrawCellArgs : EventArgs
    {
        public LookUpCustomDrawCellArgs(Graphics graphics, Rectangle bounds, object row, string displayText)
        {
            Graphics = graphics; Bounds = bounds; Row = row; DisplayText = displayText;
        }

        public Graphics Graphics { get; }
        public Rectangle Bounds { get; }
        public object Row { get; }
        public string DisplayText { get; set; }
        public bool Handled { get; set; }
    }

    public delegate void LookUpCustomDrawCellEventHandler(object sender, LookUpCustomDrawCellArgs e);
}

namespace DevExpress.XtraEditors
{
    public partial class ListBoxDrawItemEventArgs : EventArgs
    {
        public ListBoxDrawItemEventArgs(Graphics graphics, AppearanceObject appearance, Rectangle bounds, object item, int index)
        {
            Graphics = graphics; Appearance = appearance; Bounds = bounds; Item = item; Index = index;
        }

        public Graphics Graphics { get; }
        public AppearanceObject Appearance { get; }
        public Rectangle Bounds { get; }
        public object Item { get; }
        public int Index { get; }
        public bool Handled { get; set; }
    }

    public delegate void ListBoxDrawItemEventHandler(object sender, ListBoxDrawItemEventArgs e);

    /// <summary>
    /// A drop-down list editor: lists ListItems in a ComboBox; EditValue is the chosen item's value
    /// (typed text when the text editor is enabled and the text is no item's).
    /// </summary>
    public partial class ComboBoxEdit : PopupBaseEdit
    {
        private int _lastIndex = -1;

        protected override Control CreateInner() => new ComboBox { DropDownStyle = ComboBoxStyle.DropDown, IntegralHeight = false };
        protected override RepositoryItem CreateProperties() => new RepositoryItemComboBox();
        public new RepositoryItemComboBox Properties => (RepositoryItemComboBox)base.Properties;
        public event EventHandler SelectedIndexChanged;
        public event ListBoxDrawItemEventHandler DrawItem;

        private ComboBox Combo => (ComboBox)Inner;

        /// <summary>The combo box settings (LookUpEdit, also a list editor, has other settings).</summary>
        private RepositoryItemComboBox ComboItem => base.Properties as RepositoryItemComboBox;

        protected virtual IList ListItems => Properties.Items;
        protected virtual object ItemValue(object item) => item;
        protected virtual string ItemText(object item) => Convert.ToString(item);
        protected virtual bool TextEditable => base.Properties.TextEditStyle == TextEditStyles.Standard;

        public int SelectedIndex
        {
            get => IndexOfValue(EditValue);
            set => EditValue = value >= 0 && value < ListItems.Count ? ItemValue(ListItems[value]) : null;
        }

        public object SelectedItem
        {
            get { int i = SelectedIndex; return i >= 0 ? ListItems[i] : null; }
            set { int i = ListItems.IndexOf(value); EditValue = i >= 0 ? ItemValue(value) : value; }
        }

        protected int IndexOfValue(object value)
        {
            var items = ListItems;
            for (int i = 0; i < items.Count; i++) if (Equals(ItemValue(items[i]), value)) return i;
            return -1;
        }

        protected override void HookInner()
        {
            Combo.SelectedIndexChanged += (s, e) =>
            {
                if (!InDisplay && Combo.SelectedIndex >= 0 && Combo.SelectedIndex < ListItems.Count) SetEditValue(ItemValue(ListItems[Combo.SelectedIndex]), false);
            };
            Combo.TextUpdate += (s, e) => { if (!InDisplay && TextEditable) SetEditValue(Combo.Text, false); };
            Combo.TextChanged += (s, e) => OnTextChanged(e);
            Combo.DrawItem += (s, e) => DrawListItem(e);
        }

        protected override void ApplyProperties()
        {
            base.ApplyProperties();
            if (Inner == null) return;
            Combo.DropDownStyle = TextEditable ? ComboBoxStyle.DropDown : ComboBoxStyle.DropDownList;
            Combo.Enabled = !base.Properties.ReadOnly;
            Combo.MaxDropDownItems = Math.Max(1, base.Properties.DropDownRows);
            Combo.DrawMode = NeedsOwnerDraw ? DrawMode.OwnerDrawFixed : DrawMode.Normal;
            Combo.BeginUpdate();
            Combo.Items.Clear();
            foreach (var item in ListItems) Combo.Items.Add(ItemText(item) ?? "");
            Combo.EndUpdate();
        }

        protected override void UpdateDisplay()
        {
            if (Inner == null) return;
            int index = IndexOfValue(EditValue);
            if (index < Combo.Items.Count) Combo.SelectedIndex = index;
            if (index < 0 && Combo.DropDownStyle == ComboBoxStyle.DropDown) Combo.Text = IsNull(EditValue) ? "" : FormatValue(EditValue);
        }

        protected override void OnEditValueChanged()
        {
            base.OnEditValueChanged();
            int index = SelectedIndex;
            if (index == _lastIndex) return;
            _lastIndex = index;
            SelectedIndexChanged?.Invoke(this, EventArgs.Empty);
            ComboItem?.RaiseSelectedIndexChanged(this);
        }

        protected virtual bool NeedsOwnerDraw => DrawItem != null || ComboItem?.HasDrawItem == true;

        /// <summary>Draws a list entry: DrawItem may change its appearance or draw it (Handled).</summary>
        protected virtual void DrawListItem(DrawItemEventArgs e)
        {
            e.DrawBackground();
            if (e.Index < 0 || e.Index >= ListItems.Count) return;
            var appearance = new AppearanceObject { ForeColor = e.ForeColor, Font = e.Font };
            var args = new ListBoxDrawItemEventArgs(e.Graphics, appearance, e.Bounds, ListItems[e.Index], e.Index);
            DrawItem?.Invoke(this, args);
            ComboItem?.RaiseDrawItem(this, args);
            if (args.Handled) return;
            using (var brush = new SolidBrush(appearance.ForeColor)) e.Graphics.DrawString(ItemText(ListItems[e.Index]), appearance.Font, brush, e.Bounds);
        }
    }

    /// <summary>A combo box of ImageComboBoxItems: shows each description with its image; EditValue is the item's Value.</summary>
    public partial class ImageComboBoxEdit : ComboBoxEdit
    {
        protected override RepositoryItem CreateProperties() => new RepositoryItemImageComboBox();
        public new RepositoryItemImageComboBox Properties => (RepositoryItemImageComboBox)base.Properties;
        protected override IList ListItems => Properties.Items;
        protected override object ItemValue(object item) => ((ImageComboBoxItem)item).Value;
        protected override string ItemText(object item) => ((ImageComboBoxItem)item).Description;
        protected override bool TextEditable => false;
        protected override bool NeedsOwnerDraw => true;

        protected override void DrawListItem(DrawItemEventArgs e)
        {
            e.DrawBackground();
            if (e.Index < 0 || e.Index >= Properties.Items.Count) return;
            var item = Properties.Items[e.Index];
            var image = Look.FromList(Properties.SmallImages, item.ImageIndex);
            int x = e.Bounds.X;
            if (image != null) { e.Graphics.DrawImage(image, x, e.Bounds.Y, e.Bounds.Height, e.Bounds.Height); x += e.Bounds.Height + 2; }
            using (var brush = new SolidBrush(e.ForeColor)) e.Graphics.DrawString(item.Description, e.Font, brush, x, e.Bounds.Y);
        }
    }

    public partial class LookUpEditBase : ComboBoxEdit
    {
    }

    /// <summary>
    /// A lookup: lists the rows of Properties.DataSource by DisplayMember; EditValue is the chosen row's
    /// ValueMember. CustomDrawCell may draw a row.
    /// </summary>
    public partial class LookUpEdit : LookUpEditBase
    {
        protected override RepositoryItem CreateProperties() => new RepositoryItemLookUpEdit();
        public new RepositoryItemLookUpEdit Properties => (RepositoryItemLookUpEdit)((BaseEdit)this).Properties;
        /// <summary>
        /// The drop-down here is a plain one-column list of DisplayMember text, whereas the
        /// DevExpress LookUpEdit opens a popup grid that shows the lookup columns under column
        /// headers.
        /// </summary>
        protected override IList ListItems => Properties.GetRows();
        protected override object ItemValue(object item) => Properties.GetRowValue(item, Properties.ValueMember);
        protected override string ItemText(object item) => Convert.ToString(Properties.GetRowValue(item, Properties.DisplayMember));
        protected override bool TextEditable => false;
        protected override bool NeedsOwnerDraw => base.NeedsOwnerDraw || Properties.HasCustomDrawCell;

        protected override void DrawListItem(DrawItemEventArgs e)
        {
            if (e.Index >= 0 && e.Index < ListItems.Count && Properties.HasCustomDrawCell)
            {
                e.DrawBackground();
                object row = ListItems[e.Index];
                var args = new LookUpCustomDrawCellArgs(e.Graphics, e.Bounds, row, ItemText(row));
                Properties.RaiseCustomDrawCell(this, args);
                if (args.Handled) return;
            }
            base.DrawListItem(e);
        }
    }

    /// <summary>A drop-down of check boxes; EditValue is the checked values joined by commas.</summary>
    public partial class CheckedComboBoxEdit : PopupBaseEdit
    {
        protected override RepositoryItem CreateProperties() => new RepositoryItemCheckedComboBoxEdit();
        public new RepositoryItemCheckedComboBoxEdit Properties => (RepositoryItemCheckedComboBoxEdit)base.Properties;
        /// <summary>
        /// The separator is fixed to a comma here, while DevExpress reads it from
        /// Properties.SeparatorChar, which defaults to a comma; values are joined as comma plus
        /// space and trimmed again when split.
        /// </summary>
        private const char Separator = ',';
        protected override bool IsOwnButton(EditorButton button) => false;

        protected override void ApplyProperties()
        {
            base.ApplyProperties();
            if (Inner is TextBox box) box.ReadOnly = true;
        }

        protected override void UpdateDisplay()
        {
            base.UpdateDisplay();
            var values = new HashSet<string>();
            foreach (var part in Convert.ToString(EditValue).Split(Separator)) values.Add(part.Trim());
            foreach (var item in Properties.Items) item.CheckState = values.Contains(Convert.ToString(item.Value)) ? CheckState.Checked : CheckState.Unchecked;
        }

        protected override void OnButtonClick(EditorButton button)
        {
            if (button.Kind == ButtonPredefines.Combo || button.Kind == ButtonPredefines.DropDown) ShowPopup();
        }

        public override void ShowPopup()
        {
            if (Properties.ReadOnly) return;
            var list = new CheckedListBox { CheckOnClick = true, BorderStyle = BorderStyle.None, Width = Math.Max(Width, 120) };
            foreach (var item in Properties.Items) list.Items.Add(item, item.CheckState == CheckState.Checked);
            list.Height = Math.Min(Properties.DropDownRows, Math.Max(1, list.Items.Count)) * list.ItemHeight + 4;
            var drop = new ToolStripDropDown { Padding = Padding.Empty };
            drop.Items.Add(new ToolStripControlHost(list) { Margin = Padding.Empty, Padding = Padding.Empty });
            // Any close of this popup writes the checked values into EditValue, whereas the
            // DevExpress popup has OK and Cancel buttons and a Select All item, and Cancel keeps
            // the old value.
            drop.Closed += (s, e) =>
            {
                var parts = new List<string>();
                for (int i = 0; i < list.Items.Count; i++)
                    if (list.GetItemChecked(i)) parts.Add(Convert.ToString(((CheckedListBoxItem)list.Items[i]).Value));
                EditValue = string.Join(Separator + " ", parts);
                BeginInvoke(new Action(drop.Dispose));
            };
            drop.Show(this, new Point(0, Height));
        }
    }
}
