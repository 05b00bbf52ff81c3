// Stand-in for DevExpress.XtraBars.Helpers: the lists the bar and dock managers keep, and the builder that
// turns item links into System.Windows.Forms tool strip entries.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Forms;

namespace DevExpress.XtraBars.Helpers
{
    /// <summary>A list that tells its owner of each entry added or removed.</summary>
    public partial class OwnedList<T> : Collection<T>
    {
        readonly Action<T> added, removed;

        public OwnedList(Action<T> added = null, Action<T> removed = null)
        {
            this.added = added;
            this.removed = removed;
        }

        public void AddRange(IEnumerable<T> items)
        {
            foreach (var item in items) Add(item);
        }

        protected override void InsertItem(int index, T item)
        {
            base.InsertItem(index, item);
            added?.Invoke(item);
        }

        protected override void RemoveItem(int index)
        {
            var item = this[index];
            base.RemoveItem(index);
            removed?.Invoke(item);
        }

        protected override void ClearItems()
        {
            var all = this.ToList();
            base.ClearItems();
            foreach (var item in all) removed?.Invoke(item);
        }
    }

    internal static class LinkBuilder
    {
        /// <summary>Replaces the entries of a strip or menu with one for each link; a link that begins a group
        /// gets a separator before it.</summary>
        internal static void Fill(ToolStripItemCollection target, IEnumerable<BarItemLink> links, bool inMenu)
        {
            var old = target.Cast<ToolStripItem>().ToList();
            target.Clear();
            foreach (var view in old) view.Dispose();
            foreach (var link in links.Where(l => l.Item != null))
            {
                if (link.BeginGroup && target.Count > 0) target.Add(new ToolStripSeparator());
                target.Add(link.Item.CreateView(link, inMenu));
            }
        }
    }
}
