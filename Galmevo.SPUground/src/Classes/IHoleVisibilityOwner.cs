/*
 * Lets a type expose the SPHoleVisibility manager it holds.
 */
namespace Galmevo.SPUground.Classes
{
    public interface IHoleVisibilityOwner
    {
        SPHoleVisibility HoleVisibilityMgr { get; }
    }
}
