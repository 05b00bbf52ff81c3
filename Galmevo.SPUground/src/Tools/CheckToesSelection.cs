/*
 * Lists the choices for when toes are checked: always, never, or by visibility.
 */
namespace Galmevo.SPUground.Tools
{
    public enum CheckToesSelection
    {
        Always,
        Never,
        UseVisibility
    }
}
