using System.Collections;

namespace QuateLio
{
    /// <summary>
    /// One recorded change to an IUndoDataObject. An added object is removed on undo and put back
    /// on redo, a deleted one the other way round; an edited one swaps its data with a clone taken
    /// when the edit was marked, so each undo or redo keeps the state it replaces.
    /// </summary>
    public class UndoOperation
    {
        public enum UndoOperationType
        {
            Add, Delete, Edit, AddNode, CalcDataInvalid, Change, Create, Data, DataAdded, EditAndValidation, EditEntity,
            EditLoading, EntityEdit_JumbledPropertyChange, EntityOnly, HoleRedraw, ProgramEBS, PropertyChanged, Recreate,
            UNDO_DATA
        }

        private object _Data;
        private int _Index = -1;

        public UndoOperationType OperationType { get; }
        public IUndoDataObject Target { get; }
        public int Size { get; }

        public UndoOperation(UndoOperationType type, IUndoDataObject target)
        {
            OperationType = type;
            Target = target;
            Size = target.UndoSize();
            if (type == UndoOperationType.Edit)
                _Data = target.Clone();
            else if (type == UndoOperationType.Delete && target.Collection != null)
                _Index = target.Collection.IndexOf(target);
        }

        public void Undo()
        {
            if (OperationType == UndoOperationType.Add)
                Remove();
            else if (OperationType == UndoOperationType.Delete)
                Restore();
            else
                Swap();
        }

        public void Redo()
        {
            if (OperationType == UndoOperationType.Add)
                Restore();
            else if (OperationType == UndoOperationType.Delete)
                Remove();
            else
                Swap();
        }

        private void Remove()
        {
            IList list = Target.Collection;
            if (list != null)
                _Index = list.IndexOf(Target);
            Target.Unlink();
            list?.Remove(Target);
            Target.Invalidate(UndoOperationType.Delete);
        }

        // Link may put the object back in its collection itself; it is inserted only if still missing
        private void Restore()
        {
            Target.Link();
            IList list = Target.Collection;
            if (list != null && !list.Contains(Target))
            {
                if (_Index >= 0 && _Index <= list.Count)
                    list.Insert(_Index, Target);
                else
                    list.Add(Target);
            }
            Target.Invalidate(UndoOperationType.Add);
        }

        private void Swap()
        {
            object current = Target.Clone();
            Target.AssignData(_Data, UndoManager.AssignDataType.Undo);
            _Data = current;
            Target.Invalidate(UndoOperationType.Edit);
        }
    }
}
