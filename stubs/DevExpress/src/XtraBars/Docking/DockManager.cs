// Stand-in for DevExpress.XtraBars.Docking.DockManager: keeps a form's dock panels and places them inside the
// form's bars, in auto-hide strips along its edges, or hidden.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Utils.Menu;
using DevExpress.XtraBars.Helpers;

namespace DevExpress.XtraBars.Docking
{
    public enum DockingStyle { Float, Top, Bottom, Left, Right }
    public enum DockVisibility { Visible, Hidden, AutoHide }

    public delegate void VisibilityChangedEventHandler(object sender, VisibilityChangedEventArgs e);

    public partial class VisibilityChangedEventArgs : EventArgs
    {
        public VisibilityChangedEventArgs(DockPanel panel, DockVisibility visibility)
        {
            Panel = panel;
            Visibility = visibility;
        }

        public DockPanel Panel { get; }
        public DockVisibility Visibility { get; }
    }

    public partial class DockManager : Component, ISupportInitialize
    {
        public DockManager()
        {
            RootPanels = new OwnedList<DockPanel>(p => p.Manager = this);
            HiddenPanels = new OwnedList<DockPanel>(p => p.Manager = this);
            AutoHideContainers = new OwnedList<AutoHideContainer>();
        }

        public DockManager(IContainer container) : this() { container.Add(this); }

        public Control Form { get; set; }
        public BarAndDockingController Controller { get; set; }
        public IDXMenuManager MenuManager { get; set; }
        public string LayoutVersion { get; set; }
        /// <summary>Full type names of the form's controls that stay outside the dock panels (bars, menus, status bars).</summary>
        public List<string> TopZIndexControls { get; } = new List<string>();
        public OwnedList<DockPanel> RootPanels { get; }
        public OwnedList<DockPanel> HiddenPanels { get; }
        public OwnedList<AutoHideContainer> AutoHideContainers { get; }

        internal bool Initializing { get; private set; }

        public void BeginInit() => Initializing = true;

        public void EndInit()
        {
            Initializing = false;
            foreach (var panel in RootPanels.Concat(HiddenPanels).ToList()) panel.Apply();
        }

        /// <summary>Docks the panel at a side of the form and shows it.</summary>
        public void AddPanel(DockingStyle dock, DockPanel panel)
        {
            if (!RootPanels.Contains(panel)) RootPanels.Add(panel);
            HiddenPanels.Remove(panel);
            panel.Dock = dock;
            panel.Visibility = DockVisibility.Visible;
        }

        /// <summary>Adds a control to the form so that it docks inside the bars and menus but outside the rest.</summary>
        internal void PlaceInForm(Control control)
        {
            var controls = Form.Controls;
            controls.Add(control);
            var outer = controls.Cast<Control>().Where(c => c != control && (c is BarDockControl || TopZIndexControls.Contains(c.GetType().FullName)))
                .Select(c => controls.GetChildIndex(c)).DefaultIfEmpty(controls.Count - 1).Min();
            controls.SetChildIndex(control, outer);
        }

        internal AutoHideContainer HideContainer(DockStyle side)
        {
            var container = AutoHideContainers.FirstOrDefault(c => c.Dock == side);
            if (container != null) return container;
            container = new AutoHideContainer { Dock = side };
            AutoHideContainers.Add(container);
            PlaceInForm(container);
            return container;
        }
    }
}
