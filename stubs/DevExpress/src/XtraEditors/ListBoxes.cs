// Stand-in for DevExpress.XtraEditors ListBoxControl and CheckedListBoxControl (and the list view info in
// DevExpress.XtraEditors.ViewInfo), built on the WinForms ListBox.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors.Controls;

namespace DevExpress.XtraEditors.ViewInfo
{
    public partial class BaseListBoxViewInfo
    {
        private readonly ListBox _list;
        internal BaseListBoxViewInfo(ListBox list) { _list = list; }
        public int ColumnWidth => _list.MultiColumn && _list.ColumnWidth > 0 ? _list.ColumnWidth : _list.ClientSize.Width;
    }
}

namespace DevExpress.XtraEditors
{
    public partial class BaseListBoxControl : ListBox, ISupportInitialize
    {
        /// <summary>The list's model (its view info gives the column width).</summary>
        private readonly ListBoxModel model;

        public BaseListBoxControl()
        {
            model = new ListBoxModel(this);
            Appearance.Changed += (s, e) => Appearance.ApplyTo(this);
        }

        public AppearanceObject Appearance { get; } = new AppearanceObject();
        public int ItemCount => Items.Count;
        /// <summary>An index past the last item selects the last one.</summary>
        public override int SelectedIndex { get => base.SelectedIndex; set => base.SelectedIndex = Math.Min(value, ItemCount - 1); }
        /// <summary>
        /// BeginInit and EndInit do nothing in this stub, whereas DevExpress holds back layout and
        /// updates between the two calls.
        /// </summary>
        public void BeginInit() { }
        public void EndInit() { }

        public partial class ListBoxModel
        {
            internal ListBoxModel(ListBox list) { ViewInfo = new DevExpress.XtraEditors.ViewInfo.BaseListBoxViewInfo(list); }
            internal DevExpress.XtraEditors.ViewInfo.BaseListBoxViewInfo ViewInfo { get; }
        }
    }

    public partial class ListBoxControl : BaseListBoxControl
    {
    }

    /// <summary>
    /// A list of CheckedListBoxItems, each drawn with a check box; clicking the box (or the item, with
    /// CheckOnClick) toggles it and raises ItemCheck.
    /// </summary>
    public partial class CheckedListBoxControl : BaseListBoxControl
    {
        public CheckedListBoxControl()
        {
            DrawMode = DrawMode.OwnerDrawFixed;
            Items = new CheckedListBoxItemCollection();
            Items.CollectionChanged += (s, e) => Sync();
        }

        public new CheckedListBoxItemCollection Items { get; }
        public new int ItemCount => Items.Count;
        public bool CheckOnClick { get; set; }
        public event DevExpress.XtraEditors.Controls.ItemCheckEventHandler ItemCheck;

        public IEnumerable<CheckedListBoxItem> CheckedItems
        {
            get { foreach (var i in Items) if (i.CheckState == CheckState.Checked) yield return i; }
        }

        public int CheckedItemsCount { get { int n = 0; foreach (var i in Items) if (i.CheckState == CheckState.Checked) n++; return n; } }

        public void CheckAll() { for (int i = 0; i < Items.Count; i++) SetItemCheckState(i, CheckState.Checked); }
        public void UnCheckAll() { for (int i = 0; i < Items.Count; i++) SetItemCheckState(i, CheckState.Unchecked); }

        public void SetItemCheckState(int index, CheckState state)
        {
            var item = Items[index];
            if (item.CheckState == state) return;
            item.CheckState = state;
            Invalidate(GetItemRectangle(index));
            ItemCheck?.Invoke(this, new DevExpress.XtraEditors.Controls.ItemCheckEventArgs(index, state));
        }

        private void Sync()
        {
            BeginUpdate();
            base.Items.Clear();
            foreach (var item in Items) base.Items.Add(item);
            EndUpdate();
        }

        protected override void OnDrawItem(DrawItemEventArgs e)
        {
            e.DrawBackground();
            if (e.Index < 0 || e.Index >= Items.Count) return;
            var item = Items[e.Index];
            int box = Math.Min(13, e.Bounds.Height - 2);
            // An item in the Indeterminate state is drawn as unchecked here, while DevExpress
            // draws it with a grayed check box.
            CheckBoxRenderer.DrawCheckBox(e.Graphics, new Point(e.Bounds.X + 1, e.Bounds.Y + (e.Bounds.Height - box) / 2),
                item.CheckState == CheckState.Checked ? System.Windows.Forms.VisualStyles.CheckBoxState.CheckedNormal : System.Windows.Forms.VisualStyles.CheckBoxState.UncheckedNormal);
            TextRenderer.DrawText(e.Graphics, DisplayText(item), e.Font, new Rectangle(e.Bounds.X + box + 4, e.Bounds.Y, e.Bounds.Width - box - 4, e.Bounds.Height), e.ForeColor, TextFormatFlags.VerticalCenter | TextFormatFlags.Left);
        }

        private string DisplayText(CheckedListBoxItem item)
        {
            if (item.Description != null || item.Value == null || string.IsNullOrEmpty(DisplayMember)) return item.ToString();
            var p = TypeDescriptor.GetProperties(item.Value).Find(DisplayMember, true);
            return Convert.ToString(p != null ? p.GetValue(item.Value) : item.Value);
        }

        protected override void OnMouseClick(MouseEventArgs e)
        {
            base.OnMouseClick(e);
            int index = IndexFromPoint(e.Location);
            if (index < 0 || index >= Items.Count || !Items[index].Enabled) return;
            var rect = GetItemRectangle(index);
            if (CheckOnClick || e.X - rect.X < 16)
                SetItemCheckState(index, Items[index].CheckState == CheckState.Checked ? CheckState.Unchecked : CheckState.Checked);
        }
    }
}
