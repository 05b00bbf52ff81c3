/*
 * Contract for the holder of a group tree: its root group, all its groups and the undo manager.
 */
using QuateLio;
using System.Collections.Generic;

namespace Galmevo.SPUground.Entities
{
    public interface IUGGroupOwner
    {
        SPUGGroup RootGroup { get; }
        IList<SPUGGroup> GroupCollection { get; }
        IUndoManager UndoManager { get; }
    }
}
