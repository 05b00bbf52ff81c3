namespace QuateLio
{
    /// <summary>
    /// A snapshot of the owner's own state (such as its modified flag) that UndoManager keeps with
    /// each transaction and hands back through IUndoOwnerState.SetSystemState on undo and redo.
    /// Owners derive their own state class from it.
    /// </summary>
    public abstract class UndoOwnerState
    {
    }
}
