// Stand-in for DevExpress.XtraBars.BarManager and its small companions (dock controls, categories, controller,
// enums, click arguments): bars become ToolStrip/MenuStrip/StatusStrip rows in the form's bar dock controls.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.Utils.Menu;
using DevExpress.XtraBars.Helpers;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraBars
{
    public enum BarDockStyle { None, Left, Top, Right, Bottom }
    public enum BarCanDockStyle { Top, Bottom }
    public enum BarItemVisibility { Always, Never }
    public enum BarItemPaintStyle { Standard, Caption, CaptionGlyph }
    public enum BarButtonStyle { Default, Check, DropDown }
    public enum BarLinkUserDefines { None, Width }
    public enum CheckBoxVisibility { None, BeforeText }

    public delegate void ItemClickEventHandler(object sender, ItemClickEventArgs e);

    public partial class ItemClickEventArgs : EventArgs
    {
        public ItemClickEventArgs(BarItem item, BarItemLink link)
        {
            Item = item;
            Link = link;
        }

        public BarItem Item { get; }
        public BarItemLink Link { get; }
    }

    /// <summary>A customisation category of the items; nothing shows it here.</summary>
    [Serializable]
    public partial class BarManagerCategory
    {
    }

    /// <summary>Shared look settings of bars and dock panels; the system look is kept.</summary>
    public partial class BarAndDockingController : Component, ISupportInitialize
    {
        public BarAndDockingController() { }
        public BarAndDockingController(IContainer container) : this() { container.Add(this); }
        public BarPropertiesOptions PropertiesBar { get; } = new BarPropertiesOptions();

        // A designer begins and ends its initialisation.
        public void BeginInit() { }
        public void EndInit() { }
    }

    public partial class BarPropertiesOptions
    {
        public bool AllowLinkLighting { get; set; }
        public Size DefaultGlyphSize { get; set; }
        public Size DefaultLargeGlyphSize { get; set; }
    }

    /// <summary>A strip along one edge of the form that holds the bars docked there.</summary>
    public partial class BarDockControl : Panel
    {
        public BarDockControl() { Size = Size.Empty; }

        public BarManager Manager { get; set; }

        bool Vertical => Dock == DockStyle.Left || Dock == DockStyle.Right;

        internal void AddStrip(ToolStrip strip)
        {
            strip.Dock = Vertical ? DockStyle.Left : DockStyle.Top;
            if (Vertical) strip.LayoutStyle = ToolStripLayoutStyle.VerticalStackWithOverflow;
            Controls.Add(strip);
            strip.BringToFront();
            strip.SizeChanged += (s, e) => FitLater();
            strip.VisibleChanged += (s, e) => FitLater();
            Fit();
        }

        // A strip resizes while the form lays out its edges; refitting then would be undone by that layout.
        void FitLater()
        {
            if (IsHandleCreated) BeginInvoke((Action)Fit);
            else Fit();
        }

        /// <summary>Sizes the strip to the bars it shows, and to nothing when it shows none.</summary>
        internal void Fit()
        {
            var strips = Controls.OfType<ToolStrip>().Where(s => (s.Tag as Bar)?.Visible ?? true).ToList();
            if (Vertical) Width = strips.Sum(s => s.Width);
            else Height = strips.Sum(s => s.Height);
        }
    }

    public partial class BarItems : OwnedList<BarItem>
    {
        internal BarItems(BarManager manager) : base(i => i.Manager = manager) { }

        public BarItem this[string name] => this.FirstOrDefault(i => i.Name == name);
    }

    /// <summary>Keeps the bars, items and popup menus of one form and shows them with tool strips.</summary>
    public partial class BarManager : Component, ISupportInitialize, IDXMenuManager
    {
        static readonly DockStyle[] DockOrder = { DockStyle.Top, DockStyle.Bottom, DockStyle.Left, DockStyle.Right };
        readonly Dictionary<Control, PopupMenu> contextMenus = new Dictionary<Control, PopupMenu>();
        Control form;
        bool initializing, built;

        public BarManager()
        {
            Items = new BarItems(this);
            Bars = new OwnedList<Bar>(b => { b.Manager = this; if (built) b.Attach(); });
            DockControls = new OwnedList<BarDockControl>(d =>
            {
                d.Manager = this;
                if (d.Dock == DockStyle.None && DockControls.Count <= DockOrder.Length) d.Dock = DockOrder[DockControls.Count - 1];
            });
        }

        public BarManager(IContainer container) : this() { container.Add(this); }

        public OwnedList<Bar> Bars { get; }
        public BarItems Items { get; }
        public OwnedList<BarDockControl> DockControls { get; }
        public List<BarManagerCategory> Categories { get; } = new List<BarManagerCategory>();
        public List<RepositoryItem> RepositoryItems { get; } = new List<RepositoryItem>();
        public ImageCollection Images { get; set; }
        public Docking.DockManager DockManager { get; set; }
        public BarAndDockingController Controller { get; set; }
        public Bar MainMenu { get; set; }
        public Bar StatusBar { get; set; }
        public int MaxItemId { get; set; }
        public bool AllowCustomization { get; set; }
        public bool AllowMoveBarOnToolbar { get; set; }
        public bool AllowQuickCustomization { get; set; }
        public bool AllowShowToolbarsPopup { get; set; }

        /// <summary>The form (or user control) whose edges hold the bars.</summary>
        public Control Form
        {
            get => form;
            set { form = value; if (!initializing) Build(); }
        }

        public void BeginInit() => initializing = true;

        public void EndInit()
        {
            initializing = false;
            Build();
        }

        /// <summary>Builds the bars' strips now rather than when initialisation ends; true once they stand.</summary>
        public bool ForceLinkCreate()
        {
            Build();
            return built;
        }

        /// <summary>Shows the popup menu at the mouse when the control is right-clicked (no menu: none).</summary>
        public void SetPopupContextMenu(Control control, PopupMenu menu)
        {
            if (!contextMenus.ContainsKey(control)) control.MouseUp += ContextMouseUp;
            if (menu == null)
            {
                contextMenus.Remove(control);
                control.MouseUp -= ContextMouseUp;
            }
            else contextMenus[control] = menu;
        }

        void ContextMouseUp(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Right && contextMenus.TryGetValue((Control)sender, out var menu))
                menu.ShowPopup(((Control)sender).PointToScreen(e.Location));
        }

        void Build()
        {
            if (built || form == null) return;
            built = true;
            foreach (var bar in Bars.OrderBy(b => b.DockRow)) bar.Attach();
        }

        internal void Place(ToolStrip strip, BarDockStyle dockStyle)
        {
            var dock = dockStyle == BarDockStyle.Left ? DockStyle.Left : dockStyle == BarDockStyle.Right ? DockStyle.Right
                : dockStyle == BarDockStyle.Bottom ? DockStyle.Bottom : DockStyle.Top;
            var target = DockControls.FirstOrDefault(d => d.Dock == dock);
            if (target != null)
            {
                target.AddStrip(strip);
                return;
            }
            strip.Dock = dock;
            form.Controls.Add(strip);
        }

        internal Image GetImage(int index) =>
            Images != null && index >= 0 && index < Images.Images.Count ? Images.Images[index] : null;
    }
}
