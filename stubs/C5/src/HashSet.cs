// Stand-in for C5's HashSet<T>: an unordered set of distinct items.
using SCG = System.Collections.Generic;

namespace C5
{
    public class HashSet<T> : SCG.ICollection<T>
    {
        readonly SCG.HashSet<T> _Items = new SCG.HashSet<T>();

        public int Count => _Items.Count;

        public bool IsReadOnly => false;

        /// <summary>Adds the item unless the set already holds it; returns whether it was added.</summary>
        public bool Add(T item) => _Items.Add(item);

        void SCG.ICollection<T>.Add(T item) => _Items.Add(item);

        public bool Remove(T item) => _Items.Remove(item);

        /// <summary>Removes each of the given items that the set holds.</summary>
        public void RemoveAll(SCG.IEnumerable<T> items) => _Items.ExceptWith(items);

        public void Clear() => _Items.Clear();

        public bool Contains(T item) => _Items.Contains(item);

        public T[] ToArray()
        {
            var array = new T[_Items.Count];
            _Items.CopyTo(array);
            return array;
        }

        public void CopyTo(T[] array, int arrayIndex) => _Items.CopyTo(array, arrayIndex);

        public SCG.IEnumerator<T> GetEnumerator() => _Items.GetEnumerator();

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() => GetEnumerator();
    }
}
