using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.Xml;
using System.Xml.Schema;

using Calnoza.Utils.IO;
using static QuateLio.UndoManager;
using QuateLio;
using static QuateLio.UndoOperation;

namespace Galmevo.SPUground.Entities
{

    /// <summary>
    /// Element group holding group items
    /// </summary>
    [XSerializable]
    public class SPUGGroup : IUGElementGroup,
                                    IXmlSerializable, IEnumerable<IUGGroupItem>, System.Collections.IEnumerable
    {

        #region Vars

        private Guid _Id = Guid.NewGuid();
        private int _Index;
        private bool _IsRoot;
        private IUGGroupOwner _Owner;
        private IUGElementGroup _ElementGroup;
        protected List<IUGGroupItem> _Children = new List<IUGGroupItem>();
        private bool _IsVisible = true;

        #endregion

        #region Accessors

        public SPUGGroup()
        {

            _Index = -1;

        }

        /// <summary>
        /// Special Constructor for root group only
        /// </summary>
        /// <param name="isRoot">Must be true</param>
        /// <param name="owner"></param>
        public SPUGGroup(bool isRoot, IUGGroupOwner owner)
        {

            // Only this constructor leaves _Index at 0, not -1.
            _IsRoot = isRoot;
            _Owner = owner;

        }

        public Guid Id 
        { 
            get { return _Id; }
            set { _Id = value; }
        }

        public string Name { get; set; }

        public string Description { get; set; }

        public bool Visible
        {
            get { return _IsVisible; }
            set { SetVisibility(value); }
        }

        public IUGElementGroup ElementGroup
        {
            get { return _ElementGroup; }
            set { SetElementGroup(value); }
        }

        public List<IUGGroupItem> GroupChildren
        {
            get { return _Children; }
        }   

        public int Count
        {
            get { return _Children.Count; }
        }

        /// <summary>
        /// Gets and sets owner of this goup as well as any child groups
        /// </summary>
        public IUGGroupOwner Owner
        {
            get { return _Owner; }
            set { SetOwner(value); }
        }

        private void SetElementGroup(IUGElementGroup group)
        {
            // Detach from the old parent before switching, so the group is never listed in two
            // parents' child lists. Link then inserts it into the new parent at _Index, or appends
            // when _Index is out of range.
            Unlink();
            _ElementGroup = group;
            Link();
        }

        private void SetVisibility(bool value)
        {
            _IsVisible = value;
            foreach (IUGGroupItem item in _Children)
            {
                item.Visible = value;
            }
        }

        private void SetOwner(IUGGroupOwner value)
        {
            _Owner = value;
            foreach (IUGGroupItem item in _Children)
            {
                // Only subgroups carry an owner, and the owner is passed down so the whole subtree
                // shares one undo manager and collection.
                if (item is IUGElementGroup)
                    (item as IUGElementGroup).Owner = value;
            }
        }
        #endregion

        #region Methods

        public override string ToString()
        {
            return string.Format("Group {0} count={1}", Name, Count);
        }

        #endregion

        #region XML

        public void ReadXml(XmlReader reader)
        {
            var r = (reader as XmlExtendedReader);

            Name = r.ReadString("Name", Name);
            Description = r.ReadString("Description", Description);
            // Visible goes through SetVisibility, which sets the flag on any children already in
            // _Children at that point.
            Visible = r.ReadBool("IsVisible", true);

            r.ReadList("Children", _Children);
            // Files with no Id, or an empty one, get a fresh Guid, so every group has a distinct
            // Id.
            _Id = r.ReadGuid("Id");
            if (_Id == Guid.Empty)
                _Id = System.Guid.NewGuid();
            // Backwards so that RemoveAt does not skip entries. Setting ElementGroup re-runs Link,
            // and for a child that is already present, Contains stops it being added again.
            for (int i = _Children.Count - 1; i >= 0; i--)
            {
                IUGGroupItem item = _Children[i];
                if (item == null)
                {
                    // shouldn't happen but can happen when using undo/redo
                    _Children.RemoveAt(i);
                }
                else
                {
                    item.ElementGroup = this;
                }
            }
        }

        public void WriteXml(XmlWriter writer)
        {
            var w = (writer as XmlExtendedWriter);

            w.WriteValue("Name", Name);
            w.WriteValue("Description", Description);
            w.WriteValue("IsVisible", Visible);

            w.WriteList("Children", _Children);
            w.WriteValue("Id", _Id);
        }
        public XmlSchema GetSchema()
        {
            return null;
        }

        /// <summary>
        /// required by Serializer
        /// </summary>
        public System.Collections.IList Collection
        {
            // Returns null when there is no owner.
            get { return _Owner?.GroupCollection as System.Collections.IList; }
        }
        #endregion


        #region IUndoDataObject Members

        public void AssignData(object obj)
        {
            AssignData(obj, AssignDataType.UpdatedFromSource);
        }

        public void AssignData(object anObj, AssignDataType assignType)
        {
            // Undo snapshots copy only the name, description, saved index and parent. Children,
            // visibility and Id are not copied.
            var src = anObj as SPUGGroup;

            if (src == null)
            {
                throw new Exception("SPUGGroup.AssignData anObj is not a SPUGGroup");
            }

            Name = src.Name;
            Description = src.Description;
            _Index = src._Index;
            // The field is assigned directly so no Link or Unlink runs while undo data is
            // restored.
            _ElementGroup = src._ElementGroup;
        }

        /// <summary>
        /// Returns a deep copy of this object using the AssignData() method.
        /// </summary>
        /// <returns>A new instance based on this one</returns>
        public object Clone()
        {
            // The clone gets a new Id and no children. It is a snapshot for undo, not a full copy.
            var clone = new SPUGGroup();
            clone.AssignData((object)this);
            return clone;
        }

        /// <summary>
        /// Links current or newly created group to element group
        /// </summary>
        public void Link()
        {   
            var group = ElementGroup as SPUGGroup;
            // The Contains check makes Link safe to call twice, and avoids a duplicate entry when
            // the item is already present.
            if (group != null && !group._Children.Contains(this))
            {
                // An out-of-range index, including the -1 from the constructor, appends instead of
                // throwing.
                if (_Index < 0 || _Index >= group._Children.Count)
                    group._Children.Add(this);
                else
                    group._Children.Insert(_Index, this);
            }
        }

        /// <summary>
        /// removes group from the element group
        /// </summary>
        public void Unlink()
        {
            var group = ElementGroup as SPUGGroup;
            if (group != null)     // wont happen for the root group
            {
                if (!_IsRoot)
                {
                    // Remember the position before removing, so a later Link puts the group back
                    // in the same slot. An undo or a reparent then keeps the order.
                    _Index = group._Children.IndexOf(this);
                    group._Children.Remove(this);
                }
            }
        }

        /// <summary>
        /// Marks this group for editing but saving there parent ids
        /// </summary>
        public void MarkEdit()
        {
            if (ElementGroup != null)
            {
                // Records the current position so that undoing an edit can re-insert the group at
                // the same place.
                _Index = ElementGroup.IndexOf(this);
            }
        }

        public void Invalidate(UndoOperationType utype)
        {
            return;
        }

        public int UndoSize()
        {
            return 1;
        }

        #endregion
        #region IUGElementGroup Members

        public int AddItem(IUGGroupItem item, bool provideUndo)
        {
            AddItem(item, provideUndo, -1);
            // Assumes the item was appended last. If Link inserted it at an older saved _Index,
            // the returned value is not its position.
            return _Children.Count - 1;
        }

        public void AddItem(IUGGroupItem item, bool provideUndo, int index)
        {
            if (item == null)
            {
                throw new ArgumentException("SPUGGroup.AddItem(item) item cannot be null");
            }
            if (_Children.Contains(item))
            {
                throw new ArgumentException("SPUGGroup.AddItem(item) item already present in group");
            }

            bool alreadyAdded = false;
            // handle unassigned groups  else AddItem fails adding group to itself
            if (item.ElementGroup != null)
            {
                if (provideUndo)
                {
                    Owner.UndoManager.MarkForEditUndo(item);
                }
                // Unlink must run before the parent changes, while ElementGroup still points at
                // the old parent.
                item.Unlink();
                alreadyAdded = true;
            }

            if (item is IUGElementGroup)
                (item as IUGElementGroup).Owner = _Owner;

            if (provideUndo && alreadyAdded == false)
            {
                Owner.UndoManager.MarkForAddUndo(item);
            }

            // The item's own Link places it first; a valid index then moves it to that slot.
            item.ElementGroup = this;
            if (index >= 0 && index < _Children.Count && _Children.IndexOf(item) != index)
            {
                _Children.Remove(item);
                _Children.Insert(index, item);
            }

            if (provideUndo)
            {
                // Only user actions (provideUndo) make the item take the group's visibility. Loads
                // and internal moves keep the item's own flag.
                item.Visible = Visible;
            }

            // check if this is the root and if group is already added
            if (_Owner != null && _Owner.GroupCollection != null &&
                 item is SPUGGroup && !_Owner.GroupCollection.Contains((SPUGGroup)item))
            {
                _Owner.GroupCollection.Add((SPUGGroup)item);
            }
        }

        /// <summary>
        /// Removes item from this group. Returns the index it was removed from
        /// </summary>
        /// <param name="item"></param>
        /// <returns></returns>
        public int RemoveItem(IUGGroupItem item)
        {
            int itemIndex = _Children.IndexOf(item);
            if (itemIndex > -1)
            {
                _Children.Remove(item);

                if (_Owner != null && item is SPUGGroup)
                {
                    // Assumes GroupCollection is non-null whenever there is an owner.
                    _Owner.GroupCollection.Remove((SPUGGroup)item);
                }

            }

            return itemIndex;
        }

        /// <summary>
        /// Remove this group and move all childern to its parent
        /// </summary>
        /// <returns></returns>
        public IUGElementGroup RemoveGroup(bool provideUndo)
        {
            if (_IsRoot)
            {
                throw new InvalidOperationException("SPUGGroup.RemoveGroup() root group may not be removed");
            }

            // move all children to parent group
            for (int i = _Children.Count - 1; i >= 0; i--)
            {
                IUGGroupItem item = _Children[i];
                if (provideUndo && _Owner != null)
                {
                    _Owner.UndoManager.MarkForEditUndo(item);
                }
                // With provideUndo false, AddItem marks nothing, so the edit marks above are the
                // only undo record of the move.
                ElementGroup.AddItem(item, false);
            }

            // The children have already moved out, so Delete finds this group empty and removes
            // only the group itself.
            Delete(provideUndo, false);
            // Unlink does not clear _ElementGroup, so this still returns the former parent.
            return ElementGroup;
        }
        #endregion

        #region IUGDelayGroupItem Members

        /// <summary>
        /// Removes this group and all of its children. Should set ElementGroup to null
        /// </summary>
        public bool Delete(bool provideUndo, bool massive)
        {
            // recursively delete all children
            for (int i = _Children.Count - 1; i >= 0; i--)
            {
                IUGGroupItem item = _Children[i];
                item.Delete(provideUndo, massive);
            }
            // The root group is never unlinked or removed from the collection. Only its children
            // are deleted.
            if (!_IsRoot)
            {
                if (provideUndo && _Owner != null)
                {
                    _Owner.UndoManager.MarkForDeleteUndo(this);
                }
                Unlink();
                if (_Owner != null)
                {
                    _Owner.GroupCollection.Remove((SPUGGroup)this);
                }
            }

            // Delete will detatch group from the Element. Return true for success
            return _Owner != null;
        }

        public bool IsRoot()
        {
            return _IsRoot;
        }


        /// <summary>
        /// gets user displayable name for this group
        /// </summary>
        /// <returns></returns>
        public string GetDisplayName()
        {
            return Name;
        }

        /// <summary>
        /// Returns the Description to display in charts and reports.  May include newline characters
        /// </summary>
        /// <returns></returns>
        public string GetDescription()
        {
            return Description;
        }

        #endregion




        #region IUGElementGroup members

        /// <summary>
        /// gets a group item by its list index
        /// </summary>
        /// <param name="i"></param>
        /// <returns></returns>
        public IUGGroupItem GetItem(int i)
        {
            return _Children[i];
        }

        public int IndexOf(IUGGroupItem item)
        {
            return _Children.IndexOf(item);
        }

        /// <summary>
        /// Swaps an item with the one below it in the list
        /// </summary>
        /// <param name="index"></param>
        public void Swap(int index, bool provideUndo)
        {
            // Does nothing for the last item, which has no item below it, and for negative
            // indexes. With Count 3, only indexes 0 and 1 swap.
            if (index > _Children.Count - 2 || index < 0)
            {
                return;
            }

            IUGGroupItem item = _Children[index];
            // Both sides of & are always evaluated. Both bools are plain values here, so the
            // result is the same as with &&.
            if (_Owner != null & provideUndo)
            {
                _Owner.UndoManager.MarkForEditUndo(item);
            }
            item.Unlink();
            // Unlink stores the current index, MoveDown adds 1 and Link re-inserts there. For
            // example, with four children and index 1, the item is removed, leaving three, and is
            // inserted at 2, after the item that was below it. This relies on the item's MoveDown
            // bumping the same index its Link uses.
            item.MoveDown();
            item.Link();
        }

        public void MoveDown()
        {
            _Index++;
        }
        #endregion

        #region IEnumerable Members

        IEnumerator<IUGGroupItem> System.Collections.Generic.IEnumerable<IUGGroupItem>.GetEnumerator()
        {
            var e = _Children.GetEnumerator();
            return e;
        }


        public System.Collections.IEnumerator GetEnumerator()
        {
            var e = _Children.GetEnumerator();
            return e;
        }

        #endregion

        #region Helper methods
        /// <summary>
        /// Checks if group is a descendant of possibleParent
        /// </summary>
        /// <param name="group"></param>
        /// <param name="possibleParent"></param>
        /// <returns></returns>
        static public bool IsAncestorOf(IUGElementGroup group, IUGElementGroup possibleParent)
        {
            // return true if the group is a child of one of the groups descendents
            // this is to prevent the addition of a group to its own children which will disconnect it from the tree
            if (group == null || possibleParent == null)
            {
                return false;
            }
            if (group == possibleParent)
            {
                return true;
            }
            // Walks up the parents from group, so this returns true when possibleParent is group
            // itself or any group above it.
            for (var g = (group)?.ElementGroup; g != null; g = (g)?.ElementGroup)
            {
                if (g == possibleParent)
                {
                    return true;
                }
            }
            return false;
        }
        #endregion
    }
}
