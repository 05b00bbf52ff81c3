/*
 * Contract for a group node in a tree of group items. The node is itself a group item, enumerates
 * its children, and supports adding, removing, finding, fetching and swapping children, plus
 * removing itself, with optional undo; its owner can also be set.
 */
using QuateLio;
using System.Collections.Generic;

namespace Galmevo.SPUground.Entities
{
    public interface IUGElementGroup : IUGGroupItem, IUndoDataObject, IEnumerable<IUGGroupItem>
    {
        void AddItem(IUGGroupItem item, bool provideUndo, int index);
        int AddItem(IUGGroupItem item, bool provideUndo);
        int RemoveItem(IUGGroupItem item);
        IUGElementGroup RemoveGroup(bool provideUndo);
        bool IsRoot();
        List<IUGGroupItem> GroupChildren { get; }
        int Count { get; }
        int IndexOf(IUGGroupItem item);
        IUGGroupOwner Owner { get; set; }
        IUGGroupItem GetItem(int i);
        void Swap(int index, bool provideUndo);
    }
}
