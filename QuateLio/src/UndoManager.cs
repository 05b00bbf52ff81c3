using System.Collections.Generic;
using System.Linq;

namespace QuateLio
{
    /// <summary>
    /// Records changes to IUndoDataObjects in named transactions and undoes and redoes them a
    /// transaction at a time. Changes are marked between BeginTransaction and CommitTransaction:
    /// an add after the object was added, a delete or an edit before the change is made.
    /// Transactions may nest; the outermost commit records them as one. Abort undoes what was
    /// marked since its BeginTransaction, last first, and drops it. The owner's state is kept
    /// with each transaction and restored on undo and redo. When the recorded objects' UndoSize
    /// total passes MaxUndoSize the oldest transactions are dropped.
    /// </summary>
    public class UndoManager : IUndoManager
    {
        /// <summary>
        /// How the data of one object is assigned to another (passed on to IUndoDataObject.AssignData).
        /// </summary>
        public enum AssignDataType
        {
            Standard, All, AssignAll, AssignTypeCopy, BASICEDIT, ByReference, Clone, CloneParent, Copy, CopyMembers,
            DataOnly, FULL_ASSIGNMENT, ForCopy, Full, FullAssign, Other, PRIMARY, SurveyDataView, Undo, UndoData,
            UpdatedFromSource, User, adtFinished
        }

        private class Transaction
        {
            public string Description;
            public List<UndoOperation> Operations = new List<UndoOperation>();
            public UndoOwnerState StateBefore, StateAfter;
            public int Size => Operations.Sum(op => op.Size);
        }

        private readonly IUndoOwnerState _Owner;
        private readonly List<Transaction> _Undos = new List<Transaction>();
        private readonly Stack<Transaction> _Redos = new Stack<Transaction>();
        // Operation counts at each open BeginTransaction, innermost last
        private readonly Stack<int> _OpenMarks = new Stack<int>();
        private Transaction _Current;
        private const int MaxUndoSize = 100000;


        public UndoManager() : this(null)
        {
        }

        public UndoManager(IUndoOwnerState owner)
        {
            _Owner = owner;
        }

        public void BeginTransaction(string description)
        {
            if (_OpenMarks.Count == 0)
                _Current = new Transaction { Description = description, StateBefore = _Owner?.GetSystemState() };
            _OpenMarks.Push(_Current.Operations.Count);
        }

        /// <summary>
        /// Closes the innermost transaction; closing the outermost records it. Without an open
        /// transaction it does nothing.
        /// </summary>
        public void CommitTransaction()
        {
            if (_OpenMarks.Count == 0)
                return;
            _OpenMarks.Pop();
            if (_OpenMarks.Count > 0)
                return;
            _Undos.Add(_Current);
            _Redos.Clear();
            _Owner?.UpdateUndoState(true);
            _Current.StateAfter = _Owner?.GetSystemState();
            _Current = null;
            int total = _Undos.Sum(t => t.Size);
            while (total > MaxUndoSize && _Undos.Count > 1)
            {
                total -= _Undos[0].Size;
                _Undos.RemoveAt(0);
            }
        }

        /// <summary>
        /// Undoes the operations marked since the innermost BeginTransaction, last first, and
        /// drops them.
        /// </summary>
        public void AbortTransaction()
        {
            if (_OpenMarks.Count == 0)
                return;
            int mark = _OpenMarks.Pop();
            for (int i = _Current.Operations.Count - 1; i >= mark; i--)
                _Current.Operations[i].Undo();
            _Current.Operations.RemoveRange(mark, _Current.Operations.Count - mark);
            if (_OpenMarks.Count == 0)
                _Current = null;
        }

        public bool InTransaction()
        {
            return _OpenMarks.Count > 0;
        }

        public void MarkForAddUndo(IUndoDataObject anObj)
        {
            Mark(UndoOperation.UndoOperationType.Add, anObj);
        }

        public void MarkForDeleteUndo(IUndoDataObject anObj)
        {
            Mark(UndoOperation.UndoOperationType.Delete, anObj);
        }

        public void MarkForEditUndo(IUndoDataObject anObj)
        {
            anObj.MarkEdit();
            Mark(UndoOperation.UndoOperationType.Edit, anObj);
        }

        // The redo forms record the same change; a change already marked in the transaction is kept once
        public void MarkForAddRedo(IUndoDataObject anObj)
        {
            MarkForAddUndo(anObj);
        }

        public void MarkForDeleteRedo(IUndoDataObject anObj)
        {
            MarkForDeleteUndo(anObj);
        }

        public void MarkForEditRedo(IUndoDataObject anObj)
        {
            MarkForEditUndo(anObj);
        }

        public bool Undo()
        {
            if (!CanUndo())
                return false;
            Transaction t = _Undos[_Undos.Count - 1];
            _Undos.RemoveAt(_Undos.Count - 1);
            for (int i = t.Operations.Count - 1; i >= 0; i--)
                t.Operations[i].Undo();
            RestoreOwner(t.StateBefore);
            _Redos.Push(t);
            return true;
        }

        public bool Redo()
        {
            if (!CanRedo())
                return false;
            Transaction t = _Redos.Pop();
            foreach (UndoOperation op in t.Operations)
                op.Redo();
            RestoreOwner(t.StateAfter);
            _Undos.Add(t);
            return true;
        }

        public void Clear()
        {
            _Undos.Clear();
            _Redos.Clear();
        }

        public bool CanUndo()
        {
            return _Undos.Count > 0;
        }

        public bool CanRedo()
        {
            return _Redos.Count > 0;
        }

        public string NextUndoDescription()
        {
            return CanUndo() ? _Undos[_Undos.Count - 1].Description : "";
        }

        public string NextRedoDescription()
        {
            return CanRedo() ? _Redos.Peek().Description : "";
        }

        /// <summary>
        /// The descriptions of the transactions that can be undone, the next one first.
        /// </summary>
        public string[] AllUndoDescriptions()
        {
            return _Undos.Select(t => t.Description).Reverse().ToArray();
        }

        /// <summary>
        /// Reports a transaction left open, which means a Begin without its Commit or Abort.
        /// </summary>
        public bool Verify(List<string> messages)
        {
            if (!InTransaction())
                return true;
            messages.Add(string.Format("Undo transaction \"{0}\" was not committed or aborted", _Current.Description));
            return false;
        }

        // Outside a transaction a change is not recorded
        private void Mark(UndoOperation.UndoOperationType type, IUndoDataObject anObj)
        {
            if (_Current == null || _Current.Operations.Any(op => op.Target == anObj && op.OperationType == type))
                return;
            _Current.Operations.Add(new UndoOperation(type, anObj));
        }

        private void RestoreOwner(UndoOwnerState state)
        {
            if (_Owner == null)
                return;
            if (state != null)
                _Owner.SetSystemState(state);
            _Owner.UpdateUndoState(false);
        }
    }
}
