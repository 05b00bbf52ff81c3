/*
 * Exercises UndoManager with a list-backed item and a project that tracks a modified flag. Each
 * test marks items before changing them inside a transaction, then commits or aborts. It then
 * checks values, list order and descriptions after Undo and Redo. The project's state snapshot
 * holds only Modified, so the tests can see it restored on undo and set again on redo.
 */
using System.Collections;
using System.Collections.Generic;
using QuateLio;
using Xunit;

namespace Tests.QuateLio
{
    public class UndoManagerTests
    {
        /// <summary>
        /// Clone copies Owner and Value, and AssignData copies back only Value, so undoing an edit
        /// restores Value alone. Collection is the owning list, where additions and deletions are
        /// replayed.
        /// </summary>
        class Item : IUndoDataObject
        {
            public List<Item> Owner;
            public double Value;

            public IList Collection => Owner;
            public void AssignData(object anObj, UndoManager.AssignDataType assignType) => Value = ((Item)anObj).Value;
            public object Clone() => new Item { Owner = Owner, Value = Value };
            public void Link() { }
            public void Unlink() { }
            public void MarkEdit() { }
            public void Invalidate(UndoOperation.UndoOperationType utype) { }
            public int UndoSize() => 1;
        }

        /// <summary>
        /// GetSystemState captures Modified and SetSystemState puts it back. UpdateUndoState sets
        /// Modified only when passed true, which the first test expects after a commit.
        /// </summary>
        class Project : IUndoOwnerState
        {
            class State : UndoOwnerState { public bool Modified; }
            public bool Modified;
            public UndoOwnerState GetSystemState() => new State { Modified = Modified };
            public void SetSystemState(UndoOwnerState state) => Modified = ((State)state).Modified;
            public void UpdateUndoState(bool wasCommit) { if (wasCommit) Modified = true; }
        }

        [Fact]
        public void ChangeInTransactionIsUndoneAndRedone()
        {
            Project project = new Project();
            UndoManager undo = new UndoManager(project);
            List<Item> items = new List<Item>();
            Item item = new Item { Owner = items, Value = 1 };
            items.Add(item);

            // The item is marked before Value changes, so the snapshot holds 1 rather than 5.
            undo.BeginTransaction("Edit");
            undo.MarkForEditUndo(item);
            item.Value = 5;
            undo.CommitTransaction();
            Assert.True(project.Modified);
            Assert.Equal("Edit", undo.NextUndoDescription());

            // Undo copies 1 back and restores the unmodified state. Redo reapplies 5 and Modified;
            // a second Redo has nothing left and returns false.
            Assert.True(undo.Undo());
            Assert.Equal(1, item.Value);
            Assert.False(project.Modified);
            Assert.True(undo.Redo());
            Assert.Equal(5, item.Value);
            Assert.True(project.Modified);
            Assert.False(undo.Redo());
        }

        [Fact]
        public void AddAndDeleteAreUndoneInPlace()
        {
            UndoManager undo = new UndoManager();
            List<Item> items = new List<Item>();
            Item first = new Item { Owner = items }, middle = new Item { Owner = items }, last = new Item { Owner = items };
            items.AddRange(new[] { first, middle, last });

            // The delete is marked before removal, so middle can return between first and last.
            undo.BeginTransaction("Delete");
            undo.MarkForDeleteUndo(middle);
            items.Remove(middle);
            undo.CommitTransaction();
            undo.BeginTransaction("Add");
            Item added = new Item { Owner = items };
            items.Add(added);
            // An addition is marked after the item is in the list, the reverse of the delete
            // order.
            undo.MarkForAddUndo(added);
            undo.CommitTransaction();

            // Undo runs newest first: the first call removes added, the second puts middle back at
            // index 1. Two Redos then give first, last, added.
            undo.Undo();
            Assert.Equal(new[] { first, last }, items);
            undo.Undo();
            Assert.Equal(new[] { first, middle, last }, items);
            undo.Redo();
            undo.Redo();
            Assert.Equal(new[] { first, last, added }, items);
        }

        [Fact]
        public void AbortRollsBackAndRecordsNothingAndNestedTransactionsUndoAsOne()
        {
            UndoManager undo = new UndoManager();
            List<Item> items = new List<Item>();
            Item item = new Item { Owner = items, Value = 1 };
            items.Add(item);

            undo.BeginTransaction("Aborted");
            undo.MarkForEditUndo(item);
            item.Value = 2;
            Item added = new Item { Owner = items };
            items.Add(added);
            undo.MarkForAddUndo(added);
            // Abort rolls back the edit (Value 1) and the addition, and records no undo step.
            undo.AbortTransaction();
            Assert.Equal(1, item.Value);
            Assert.Equal(new[] { item }, items);
            Assert.False(undo.CanUndo());

            undo.BeginTransaction("Outer");
            undo.MarkForEditUndo(item);
            item.Value = 3;
            // Inner commits into Outer, so there is one step named Outer. Undoing it restores 1
            // from before the outer edit, not 3.
            undo.BeginTransaction("Inner");
            Assert.True(undo.InTransaction());
            undo.MarkForEditUndo(item);
            item.Value = 4;
            undo.CommitTransaction();
            undo.CommitTransaction();
            undo.CommitTransaction(); // one commit too many is ignored

            Assert.Equal(new[] { "Outer" }, undo.AllUndoDescriptions());
            undo.Undo();
            Assert.Equal(1, item.Value);
        }
    }
}
