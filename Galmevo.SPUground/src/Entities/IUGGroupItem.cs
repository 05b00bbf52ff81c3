/*
 * Contract for any member of an element group: its parent group, visibility, display text,
 * deletion with optional undo, and moving down.
 */
using QuateLio;

namespace Galmevo.SPUground.Entities
{
    public interface IUGGroupItem : IUndoDataObject
    {
        IUGElementGroup ElementGroup { get; set; }
        bool Visible { get; set; }
        string GetDisplayName();
        string GetDescription();
        bool Delete(bool withUndo, bool massive);
        void MoveDown();
    }
}
