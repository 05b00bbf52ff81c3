using System.Collections.Generic;

namespace Galmevo.EVLibrary
{
    /// <summary>
    /// Keeps released items for reuse: Acquire hands out a pooled item (or a new one) owned by
    /// this pool, and an item's Dispose gives it back through Release.
    /// </summary>
    internal class ObjectPool<T> where T : IPoolable<T>, new()
    {
        readonly Stack<T> _Items = new Stack<T>();

        public T Acquire()
        {
            T item = _Items.Count > 0 ? _Items.Pop() : new T();
            item.Owner = this;
            item.OnAcquire();
            return item;
        }

        public void Release(T item)
        {
            item.OnRelease();
            _Items.Push(item);
        }
    }
}
