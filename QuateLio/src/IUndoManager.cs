/*
 * Declares an undo manager that records add, delete and edit marks for both undo and redo, groups
 * them into described transactions, and reports whether undo or redo is possible along with their
 * descriptions.
 */
#region Using
#endregion

namespace QuateLio
{
	/// <summary>
	/// Summary description for IUndoManager.
	/// </summary>
	public interface IUndoManager
	{
		#region Methods
		void MarkForAddUndo( IUndoDataObject anObj );
		void MarkForDeleteUndo( IUndoDataObject anObj );
        void MarkForEditUndo(IUndoDataObject anObj);
		void MarkForAddRedo( IUndoDataObject anObj );
		void MarkForDeleteRedo( IUndoDataObject anObj );
		void MarkForEditRedo( IUndoDataObject anObj );
		void BeginTransaction( string description );
		void CommitTransaction();
		void AbortTransaction();
		bool Undo();
		bool Redo();
		void Clear();
		bool CanUndo();
		bool CanRedo();
		string NextUndoDescription();
		string NextRedoDescription();
		string[] AllUndoDescriptions();
		bool InTransaction();
		#endregion //Methods
	}
}
