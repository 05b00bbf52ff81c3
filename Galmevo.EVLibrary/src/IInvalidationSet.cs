/*
 * Declares a set of invalidation flags that can be set, cleared, merged with other sets, and
 * tested against masks.
 */
namespace Galmevo.EVLibrary
{
    public interface IInvalidationSet
    {
        void SetAll();
        void ClearAll();
        bool IsValid();
        bool IsInvalid(IInvalidationSet mask);
        bool IsInvalid(params IInvalidationSet[] mask);
        void Union(IInvalidationSet item);
        void Union(params IInvalidationSet[] items);
        void Clear(IInvalidationSet mask);
    }
}
