// Stand-in for DevExpress.XtraTab: a tab control whose pages can be hidden (PageVisible), built on the
// WinForms TabControl.
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows.Forms;
using DevExpress.Utils;

namespace DevExpress.XtraTab
{
    public partial class TabPageChangedEventArgs : EventArgs
    {
        public TabPageChangedEventArgs(XtraTabPage page) { Page = page; }
        public XtraTabPage Page { get; }
    }

    public partial class TabPageChangingEventArgs : TabPageChangedEventArgs
    {
        public TabPageChangingEventArgs(XtraTabPage page) : base(page) { }
        public bool Cancel { get; set; }
    }

    public partial class TabPageEventArgs : EventArgs
    {
        public TabPageEventArgs(XtraTabPage page, int pageIndex) { Page = page; PageIndex = pageIndex; }
        public XtraTabPage Page { get; }
        public int PageIndex { get; }
    }

    public delegate void TabPageChangedEventHandler(object sender, TabPageChangedEventArgs e);
    public delegate void TabPageChangingEventHandler(object sender, TabPageChangingEventArgs e);
    public delegate void TabPageEventHandler(object sender, TabPageEventArgs e);

    public partial class XtraTabPage : TabPage
    {
        private bool _pageVisible = true;

        public XtraTabPage() { UseVisualStyleBackColor = true; }
        internal XtraTabControl Owner { get; set; }
        /// <summary>
        /// Nothing in this stub reads the page's Appearance, so it has no effect on screen, whereas
        /// DevExpress paints the page's tab with it.
        /// </summary>
        public AppearanceObject Appearance { get; } = new AppearanceObject();

        /// <summary>False takes the page's tab out of the control (it stays in TabPages).</summary>
        public bool PageVisible { get => _pageVisible; set { _pageVisible = value; Owner?.SyncPages(); } }
    }

    /// <summary>All pages of a tab control, hidden ones included.</summary>
    public partial class XtraTabPageCollection : Collection<XtraTabPage>
    {
        private readonly XtraTabControl _owner;
        internal XtraTabPageCollection(XtraTabControl owner) { _owner = owner; }

        public XtraTabPage Add(string text)
        {
            var page = new XtraTabPage { Text = text };
            Add(page);
            return page;
        }

        public void AddRange(XtraTabPage[] pages) { foreach (var p in pages) Items.Add(p); _owner.SyncPages(); }

        protected override void InsertItem(int index, XtraTabPage item) { base.InsertItem(index, item); _owner.SyncPages(); }
        protected override void RemoveItem(int index) { var p = this[index]; base.RemoveItem(index); p.Owner = null; _owner.SyncPages(); }
        protected override void SetItem(int index, XtraTabPage item) { base.SetItem(index, item); _owner.SyncPages(); }
        protected override void ClearItems() { foreach (var p in this) p.Owner = null; base.ClearItems(); _owner.SyncPages(); }
    }

    /// <summary>
    /// Tabs that switch pages: SelectedPageChanging (may cancel), then SelectedPageChanged and Selected.
    /// SelectedTabPageIndex counts all pages, hidden ones included.
    /// </summary>
    public partial class XtraTabControl : TabControl, ISupportInitialize
    {
        private XtraTabPage _current, _pending;
        private bool _syncing;

        public XtraTabControl()
        {
            TabPages = new XtraTabPageCollection(this);
        }

        public new XtraTabPageCollection TabPages { get; }
        /// <summary>
        /// Nothing in this stub reads the control's Appearance, so it changes nothing on screen,
        /// whereas DevExpress paints the tabs and their pages with it.
        /// </summary>
        public new AppearanceObject Appearance { get; } = new AppearanceObject();
        public event TabPageChangedEventHandler SelectedPageChanged;
        public event TabPageChangingEventHandler SelectedPageChanging;
        public new event TabPageEventHandler Selected;

        public XtraTabPage SelectedTabPage
        {
            get => SelectedTab as XtraTabPage;
            set
            {
                _pending = value;
                if (value != null && value.PageVisible && base.TabPages.Contains(value)) { _pending = null; SelectedTab = value; }
            }
        }

        public int SelectedTabPageIndex
        {
            get => SelectedTabPage == null ? -1 : TabPages.IndexOf(SelectedTabPage);
            set { if (value >= 0 && value < TabPages.Count) SelectedTabPage = TabPages[value]; }
        }

        /// <summary>Puts the visible pages, in order, into the WinForms tab control.</summary>
        internal void SyncPages()
        {
            var selected = SelectedTab;
            _syncing = true;
            try
            {
                SuspendLayout();
                int at = 0;
                foreach (var page in TabPages)
                {
                    page.Owner = this;
                    if (!page.PageVisible) { if (base.TabPages.Contains(page)) base.TabPages.Remove(page); continue; }
                    int i = base.TabPages.IndexOf(page);
                    if (i != at) { if (i >= 0) base.TabPages.Remove(page); base.TabPages.Insert(at, page); }
                    at++;
                }
                while (base.TabPages.Count > at) base.TabPages.RemoveAt(at);
                if (_pending != null && base.TabPages.Contains(_pending)) { selected = _pending; _pending = null; }
                if (selected != null && base.TabPages.Contains(selected)) SelectedTab = selected;
                ResumeLayout();
            }
            finally { _syncing = false; }
            RaiseIfChanged();
        }

        protected override void OnSelecting(TabControlCancelEventArgs e)
        {
            base.OnSelecting(e);
            if (_syncing || e.TabPage == _current) return;
            var args = new TabPageChangingEventArgs(e.TabPage as XtraTabPage);
            SelectedPageChanging?.Invoke(this, args);
            e.Cancel = args.Cancel;
        }

        protected override void OnSelectedIndexChanged(EventArgs e)
        {
            base.OnSelectedIndexChanged(e);
            RaiseIfChanged();
        }

        private void RaiseIfChanged()
        {
            var page = SelectedTabPage;
            if (page == _current) return;
            _current = page;
            SelectedPageChanged?.Invoke(this, new TabPageChangedEventArgs(page));
            Selected?.Invoke(this, new TabPageEventArgs(page, SelectedTabPageIndex));
        }

        public void BeginInit() { }
        public void EndInit() { }
    }
}
