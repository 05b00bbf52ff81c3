/*
 * Declares what an undoable object provides to the undo system: its Collection, data assignment,
 * cloning, linking, edit marking, invalidation by operation type and a size.
 */
#region Using
using System.Collections;
#endregion

namespace QuateLio
{
	/// <summary>
	/// Summary description for IUndoDataObject.
	/// </summary>
	public interface IUndoDataObject
	{
		#region Methods
        IList Collection { get; }
        void AssignData( object anObj, UndoManager.AssignDataType assignType );
		object Clone();
		void Link();
		void Unlink();
		void MarkEdit();
		void Invalidate( UndoOperation.UndoOperationType utype );
		int UndoSize();
        #endregion //Methods
	}
}
