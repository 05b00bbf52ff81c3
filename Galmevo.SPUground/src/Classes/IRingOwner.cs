/*
 * Contract for an object that holds rings and the undo manager used when editing them.
 */
using C5;
using Galmevo.SPUground.Entities;
using QuateLio;

namespace Galmevo.SPUground.Classes
{
    public interface IRingOwner
    {
        HashedArrayList<SPUGBasePlane> Rings { get; }
        IUndoManager UndoManager { get; }
    }
}
