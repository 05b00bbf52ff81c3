// Stand-in for DevExpress.XtraBars.PopupMenu and PopupControlContainer: a context menu of item links shown at
// the mouse, and a panel of controls shown as a drop-down.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraBars.Helpers;
using DevExpress.XtraEditors.Controls;

namespace DevExpress.XtraBars
{
    public partial class PopupMenu : Component, ISupportInitialize
    {
        ContextMenuStrip menu;
        bool prepared;

        public PopupMenu() { }
        public PopupMenu(IContainer container) : this() { container.Add(this); }

        public BarManager Manager { get; set; }
        public string Name { get; set; }
        public OwnedList<BarItemLink> LinksPersistInfo { get; } = new OwnedList<BarItemLink>();

        /// <summary>Raised before the menu opens; cancelling keeps it closed.</summary>
        public event CancelEventHandler BeforePopup;
        /// <summary>Raised as the menu opens, after its entries are built.</summary>
        public event EventHandler Popup;

        public BarItemLink AddItem(BarItem item)
        {
            var link = new BarItemLink(item);
            LinksPersistInfo.Add(link);
            return link;
        }

        public void ClearLinks() => LinksPersistInfo.Clear();

        /// <summary>Shows the menu at a screen point (the mouse, for a context menu).</summary>
        public void ShowPopup(Point point)
        {
            if (!Prepare()) return;
            prepared = true;
            Menu.Show(point);
            prepared = false;
        }

        public void HidePopup() => menu?.Close();

        ContextMenuStrip Menu
        {
            get
            {
                if (menu != null) return menu;
                menu = new ContextMenuStrip();
                menu.Opening += (s, e) => e.Cancel = !prepared && !Prepare();
                return menu;
            }
        }

        bool Prepare()
        {
            var args = new CancelEventArgs();
            BeforePopup?.Invoke(this, args);
            if (args.Cancel) return false;
            LinkBuilder.Fill(Menu.Items, LinksPersistInfo, true);
            Popup?.Invoke(this, EventArgs.Empty);
            return Menu.Items.Count > 0;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing) menu?.Dispose();
            base.Dispose(disposing);
        }

        // The Designer code initialises it like the other components.
        public void BeginInit() { }
        public void EndInit() { }
    }

    /// <summary>A panel of controls that stays hidden on its form and shows as a drop-down.</summary>
    public partial class PopupControlContainer : Panel, DevExpress.Utils.Menu.IDXDropDownControl, ISupportInitialize
    {
        ToolStripDropDown dropDown;
        BorderStyles borderStyle;

        public PopupControlContainer() { Visible = false; }
        public PopupControlContainer(IContainer container) : this() { container.Add(this); }

        public BarManager Manager { get; set; }

        public new BorderStyles BorderStyle
        {
            get => borderStyle;
            set
            {
                borderStyle = value;
                base.BorderStyle = value == BorderStyles.NoBorder ? System.Windows.Forms.BorderStyle.None : System.Windows.Forms.BorderStyle.FixedSingle;
            }
        }

        /// <summary>Raised as the drop-down opens.</summary>
        public event EventHandler Popup;

        void DevExpress.Utils.Menu.IDXDropDownControl.Show(DevExpress.Utils.Menu.IDXMenuManager manager, Control control, Point pos) => ShowPopup(control.PointToScreen(pos));

        /// <summary>Shows the panel as a drop-down at a screen point.</summary>
        public void ShowPopup(Point point)
        {
            if (dropDown == null)
            {
                // Hosted in the drop-down, the panel leaves its form; it still goes when the form goes.
                if (Parent != null) Parent.Disposed += (s, e) => Dispose();
                var size = Size;
                var host = new ToolStripControlHost(this) { AutoSize = false, Size = size, Margin = Padding.Empty, Padding = Padding.Empty };
                dropDown = new ToolStripDropDown { Padding = Padding.Empty };
                dropDown.Items.Add(host);
                dropDown.Opening += (s, e) => Popup?.Invoke(this, EventArgs.Empty);
            }
            Visible = true;
            dropDown.Show(point);
        }

        public void HidePopup() => dropDown?.Close();

        protected override void Dispose(bool disposing)
        {
            var owned = dropDown;
            dropDown = null;
            if (disposing) owned?.Dispose();
            base.Dispose(disposing);
        }

        // The Designer code initialises it like the other controls.
        public void BeginInit() { }
        public void EndInit() { }
    }
}
