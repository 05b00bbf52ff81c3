/*
 * Deletes all ties or all pyro lead-ins of its owner, with or without undo.
 */
using Galmevo.EVLibrary;

namespace Galmevo.CommonDesign
{
    public interface ITieOwner
    {
        void DeleteAllTies(bool performUndo);
        void DeleteAllPyroLeadins(bool performUndo);
    }
}
