// Stand-in for the DevExpress.XtraBars bar items and their links: each link of an item shows as a tool strip
// entry (a menu entry inside menus), kept in step with the item's caption, state and image.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraBars.Helpers;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraBars
{
    /// <summary>One place where an item shows: in a bar, a popup menu or a sub menu.</summary>
    public partial class BarItemLink
    {
        public BarItemLink(BarItem item) { Item = item; }

        public BarItem Item { get; }
        public bool BeginGroup { get; set; }
        public int Width { get; set; }
    }

    public partial class LinkPersistInfo : BarItemLink
    {
        public LinkPersistInfo(BarItem item) : base(item) { }

        public LinkPersistInfo(BarItem item, bool beginGroup) : base(item) { BeginGroup = beginGroup; }

        /// <summary>
        /// Only beginGroup is kept, plus the width when userDefines is Width. The caption, visible
        /// and shown arguments are ignored here, whereas DevExpress applies the link settings named
        /// by its user-defines flags.
        /// </summary>
        public LinkPersistInfo(BarLinkUserDefines userDefines, BarItem item, string caption, bool beginGroup, bool visible, bool shown, int width)
            : base(item)
        {
            BeginGroup = beginGroup;
            if (userDefines == BarLinkUserDefines.Width) Width = width;
        }
    }

    public partial class BarItemImageOptions
    {
        readonly BarItem owner;
        int imageIndex = -1, disabledImageIndex = -1;
        Image image, disabledImage;

        internal BarItemImageOptions(BarItem owner) { this.owner = owner; }

        public int ImageIndex { get => imageIndex; set { imageIndex = value; owner.UpdateViews(); } }
        public int DisabledImageIndex { get => disabledImageIndex; set { disabledImageIndex = value; owner.UpdateViews(); } }
        public Image Image { get => image; set { image = value; owner.UpdateViews(); } }
        public Image DisabledImage { get => disabledImage; set { disabledImage = value; owner.UpdateViews(); } }
    }

    public partial class BarItem : Component
    {
        readonly List<ToolStripItem> views = new List<ToolStripItem>();
        string caption = "", hint;
        bool enabled = true;
        BarItemVisibility visibility;
        BarItemPaintStyle paintStyle;

        public BarItem() { ImageOptions = new BarItemImageOptions(this); }

        public BarManager Manager { get; set; }
        public string Name { get; set; }
        public int Id { get; set; }
        public Guid CategoryGuid { get; set; }
        public object Tag { get; set; }
        public BarItemImageOptions ImageOptions { get; }
        public int ImageIndexDisabled { get => ImageOptions.DisabledImageIndex; set => ImageOptions.DisabledImageIndex = value; }

        public string Caption { get => caption; set { caption = value; UpdateViews(); } }
        public string Hint { get => hint; set { hint = value; UpdateViews(); } }
        public bool Enabled { get => enabled; set { enabled = value; UpdateViews(); } }
        public BarItemVisibility Visibility { get => visibility; set { visibility = value; UpdateViews(); } }
        public BarItemPaintStyle PaintStyle { get => paintStyle; set { paintStyle = value; UpdateViews(); } }

        public event ItemClickEventHandler ItemClick;

        internal virtual void OnClick(BarItemLink link) => ItemClick?.Invoke(this, new ItemClickEventArgs(this, link));

        internal ToolStripItem CreateView(BarItemLink link, bool inMenu)
        {
            var view = NewView(link, inMenu);
            views.Add(view);
            view.Disposed += (s, e) => views.Remove(view);
            if (!(view is ToolStripControlHost)) view.Click += (s, e) => OnClick(link);
            UpdateView(view);
            return view;
        }

        internal virtual ToolStripItem NewView(BarItemLink link, bool inMenu) =>
            inMenu ? new ToolStripMenuItem() : (ToolStripItem)new ToolStripButton();

        internal void UpdateViews()
        {
            foreach (var view in views.ToArray()) UpdateView(view);
        }

        internal virtual void UpdateView(ToolStripItem view)
        {
            view.Enabled = Enabled;
            view.Available = Visibility != BarItemVisibility.Never;
            if (view is ToolStripControlHost) return;
            view.Text = Caption;
            view.ToolTipText = Hint;
            var image = ImageOptions.Image ?? Manager?.GetImage(ImageOptions.ImageIndex);
            if (!Enabled) image = ImageOptions.DisabledImage ?? Manager?.GetImage(ImageOptions.DisabledImageIndex) ?? image;
            view.Image = image;
            view.DisplayStyle = view is ToolStripMenuItem || PaintStyle == BarItemPaintStyle.CaptionGlyph ? ToolStripItemDisplayStyle.ImageAndText
                : PaintStyle == BarItemPaintStyle.Caption || image == null ? ToolStripItemDisplayStyle.Text : ToolStripItemDisplayStyle.Image;
        }
    }

    /// <summary>An item with an on/off state; within a group (same GroupIndex) one item at most is on.</summary>
    public abstract partial class BarBaseButtonItem : BarItem
    {
        bool on;

        public int GroupIndex { get; set; }
        public bool AllowAllUp { get; set; }

        internal bool On => on;

        internal void Toggle(BarItemLink link)
        {
            if (!on || GroupIndex == 0 || AllowAllUp) SetOn(!on, link);
        }

        internal void SetOn(bool value, BarItemLink link)
        {
            if (on == value) return;
            on = value;
            if (on && GroupIndex != 0 && Manager != null)
                foreach (var other in Manager.Items.OfType<BarBaseButtonItem>().Where(i => i != this && i.GroupIndex == GroupIndex).ToList())
                    other.SetOn(false, null);
            UpdateViews();
            OnChanged(link);
        }

        internal virtual void OnChanged(BarItemLink link) { }

        internal override void UpdateView(ToolStripItem view)
        {
            base.UpdateView(view);
            if (view is ToolStripButton button) button.Checked = on;
            if (view is ToolStripMenuItem menuItem) menuItem.Checked = on;
        }
    }

    public partial class BarButtonItem : BarBaseButtonItem
    {
        public BarButtonItem() { }

        public BarButtonItem(BarManager manager, string caption)
        {
            Caption = caption;
            manager.Items.Add(this);
        }

        public BarButtonStyle ButtonStyle { get; set; }
        /// <summary>A click opens the drop-down control instead of clicking the item.</summary>
        public bool ActAsDropDown { get; set; }
        public PopupControlContainer DropDownControl { get; set; }

        /// <summary>Pressed state; a Check-style button flips it on each click.</summary>
        public bool Down { get => On; set => SetOn(value, null); }

        internal override ToolStripItem NewView(BarItemLink link, bool inMenu)
        {
            if (ButtonStyle != BarButtonStyle.DropDown || inMenu) return base.NewView(link, inMenu);
            var view = new ToolStripDropDownButton();
            // Here a click anywhere on the button opens the drop-down control. DevExpress splits a
            // DropDown-style button that does not act as a drop-down, so that only its arrow opens
            // the control.
            view.Click += (s, e) => DropDownControl?.ShowPopup(view.Owner.PointToScreen(new Point(view.Bounds.Left, view.Bounds.Bottom)));
            return view;
        }

        internal override void OnClick(BarItemLink link)
        {
            if (ButtonStyle == BarButtonStyle.Check) Toggle(link);
            if (ButtonStyle != BarButtonStyle.DropDown || !ActAsDropDown || DropDownControl == null) base.OnClick(link);
        }
    }

    public partial class BarCheckItem : BarBaseButtonItem
    {
        public BarCheckItem() { }

        public BarCheckItem(BarManager manager) { manager.Items.Add(this); }

        public BarCheckItem(BarManager manager, bool isChecked) : this(manager) { Checked = isChecked; }

        public bool Checked { get => On; set => SetOn(value, null); }
        public bool BindableChecked { get => Checked; set => Checked = value; }
        public CheckBoxVisibility CheckBoxVisibility { get; set; }

        public event ItemClickEventHandler CheckedChanged;

        internal override void OnChanged(BarItemLink link) => CheckedChanged?.Invoke(this, new ItemClickEventArgs(this, link));

        internal override void OnClick(BarItemLink link)
        {
            Toggle(link);
            base.OnClick(link);
        }

        internal override void UpdateView(ToolStripItem view)
        {
            base.UpdateView(view);
            if (CheckBoxVisibility != CheckBoxVisibility.BeforeText || view is ToolStripMenuItem) return;
            var box = new Bitmap(13, 13);
            using (var g = Graphics.FromImage(box))
                ControlPaint.DrawCheckBox(g, 0, 0, 13, 13, Checked ? ButtonState.Checked | ButtonState.Flat : ButtonState.Flat);
            view.Image = box;
            view.DisplayStyle = ToolStripItemDisplayStyle.ImageAndText;
        }
    }

    /// <summary>An item that opens a sub menu of its own links.</summary>
    public partial class BarSubItem : BarItem
    {
        public BarSubItem()
        {
            LinksPersistInfo = new OwnedList<BarItemLink>();
        }

        public OwnedList<BarItemLink> LinksPersistInfo { get; }

        /// <summary>Raised as the sub menu opens.</summary>
        public event EventHandler Popup;

        internal override ToolStripItem NewView(BarItemLink link, bool inMenu)
        {
            var view = inMenu ? new ToolStripMenuItem() : (ToolStripDropDownItem)new ToolStripDropDownButton();
            LinkBuilder.Fill(view.DropDownItems, LinksPersistInfo, true);
            view.DropDownOpening += (s, e) =>
            {
                Popup?.Invoke(this, EventArgs.Empty);
                LinkBuilder.Fill(view.DropDownItems, LinksPersistInfo, true);
            };
            return view;
        }
    }

    /// <summary>A caption shown as a label.</summary>
    public partial class BarStaticItem : BarItem
    {
        /// <summary>
        /// Stored only; the label is drawn without a border here, unlike DevExpress, which draws
        /// the chosen border around the item.
        /// </summary>
        public BorderStyles Border { get; set; }

        internal override ToolStripItem NewView(BarItemLink link, bool inMenu) => new ToolStripLabel();
    }

    /// <summary>An editor (made by its repository item) hosted in a bar; EditValue is kept in step with it.</summary>
    public partial class BarEditItem : BarItem
    {
        readonly List<BaseEdit> editors = new List<BaseEdit>();
        object editValue;

        public RepositoryItem Edit { get; set; }
        public int EditWidth { get; set; }
        public int EditHeight { get; set; }
        public bool AutoFillWidth { get; set; }

        public object EditValue
        {
            get => editValue;
            set
            {
                if (Equals(editValue, value)) return;
                editValue = value;
                foreach (var editor in editors.ToArray()) editor.EditValue = value;
                EditValueChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        public event EventHandler EditValueChanged;

        internal override ToolStripItem NewView(BarItemLink link, bool inMenu)
        {
            var editor = Edit?.CreateEditor();
            if (editor == null) return new ToolStripLabel();
            editor.ShowInitialValue(EditValue);
            editor.EditValueChanged += (s, e) => EditValue = editor.EditValue;
            editors.Add(editor);
            editor.Disposed += (s, e) => editors.Remove(editor);
            editor.Width = link.Width > 0 ? link.Width : EditWidth > 0 ? EditWidth : 100;
            if (EditHeight > 0) editor.Height = EditHeight;
            Control content = editor;
            if (PaintStyle != BarItemPaintStyle.Standard && !string.IsNullOrEmpty(Caption))
            {
                var label = new Label { Text = Caption, AutoSize = true, Dock = DockStyle.Left, TextAlign = ContentAlignment.MiddleLeft };
                content = new Panel { Size = new Size(label.PreferredWidth + editor.Width, editor.Height) };
                editor.Dock = DockStyle.Fill;
                content.Controls.Add(editor);
                content.Controls.Add(label);
            }
            return new ToolStripControlHost(content) { AutoSize = false, Size = content.Size };
        }
    }
}
