// Stand-in for DevExpress.Utils.Menu (menu items and popup menus), shown as a WinForms ContextMenuStrip.
using System;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.LookAndFeel;

namespace DevExpress.Utils.Menu
{
    public partial class DXMenuItem
    {
        public DXMenuItem() { }
        public DXMenuItem(string caption) { Caption = caption; }
        public DXMenuItem(string caption, EventHandler click) : this(caption) { if (click != null) Click += click; }

        public string Caption { get; set; }
        public bool Enabled { get; set; } = true;
        public bool Visible { get; set; } = true;
        public object Tag { get; set; }
        public event EventHandler Click;

        public void OnClick() => Click?.Invoke(this, EventArgs.Empty);
    }

    public partial class DXMenuItemCollection : Collection<DXMenuItem>
    {
    }

    /// <summary>Shows its menus through WinForms (stands for the look-and-feel aware menu manager).</summary>
    public interface IDXMenuManager
    {
    }

    public partial class SkinMenuManager : IDXMenuManager
    {
        public SkinMenuManager(UserLookAndFeel lookAndFeel) { LookAndFeel = lookAndFeel; }
        public UserLookAndFeel LookAndFeel { get; }
    }

    /// <summary>A popup menu: BeforePopup lets the owner set the items up, then they show at the point.</summary>
    public partial class DXPopupMenu : DXMenuItem
    {
        public DXMenuItemCollection Items { get; } = new DXMenuItemCollection();
        public event EventHandler BeforePopup;

        public void Show(IDXMenuManager manager, Control control, Point point)
        {
            BeforePopup?.Invoke(this, EventArgs.Empty);
            var strip = new ContextMenuStrip();
            foreach (var item in Items)
            {
                if (!item.Visible) continue;
                var entry = new ToolStripMenuItem(item.Caption) { Enabled = item.Enabled };
                var target = item;
                entry.Click += (s, e) => target.OnClick();
                strip.Items.Add(entry);
            }
            strip.Closed += (s, e) => control.BeginInvoke(new Action(strip.Dispose));
            strip.Show(control, point);
        }
    }
}

namespace DevExpress.Utils.Menu
{
    /// <summary>Something a drop-down button opens (popup menus, popup control containers).</summary>
    public interface IDXDropDownControl
    {
        void Show(IDXMenuManager manager, System.Windows.Forms.Control control, System.Drawing.Point pos);
    }
}
