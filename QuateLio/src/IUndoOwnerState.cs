#region Using
#endregion

namespace QuateLio
{
	/// <summary>
	/// Summary description for IUndoOwnerState.
	/// </summary>
	public interface IUndoOwnerState
	{
		#region Methods
		UndoOwnerState GetSystemState();
		void SetSystemState( UndoOwnerState state );
		/// <summary>
		/// wasCommit tells the owner whether the change of state came from a committed transaction.
		/// </summary>
		void UpdateUndoState( bool wasCommit );
		#endregion //Methods
	}
}
