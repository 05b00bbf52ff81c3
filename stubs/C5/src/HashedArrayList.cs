// Stand-in for C5's HashedArrayList<T>: an indexed list that holds each item at most once, kept in
// insertion order, with hashed membership tests.
using System;
using SCG = System.Collections.Generic;

namespace C5
{
    public class HashedArrayList<T> : SCG.IList<T>, SCG.IReadOnlyList<T>, System.Collections.IList
    {
        readonly SCG.List<T> _Items = new SCG.List<T>();
        readonly SCG.HashSet<T> _Index = new SCG.HashSet<T>();

        public int Count => _Items.Count;

        public bool IsReadOnly => false;

        /// <summary>Setting a slot to an item held elsewhere in the list throws, as the list holds no duplicates.</summary>
        public T this[int index]
        {
            get { return _Items[index]; }
            set
            {
                T old = _Items[index];
                if (_Index.Comparer.Equals(old, value))
                {
                    _Items[index] = value;
                    return;
                }
                if (_Index.Contains(value))
                    throw new ArgumentException("Item already in the list");
                _Index.Remove(old);
                _Index.Add(value);
                _Items[index] = value;
            }
        }

        /// <summary>Appends the item unless the list already holds it; returns whether it was added.</summary>
        public bool Add(T item)
        {
            if (!_Index.Add(item))
                return false;
            _Items.Add(item);
            return true;
        }

        void SCG.ICollection<T>.Add(T item) => Add(item);

        /// <summary>Appends each item not yet held, in order.</summary>
        public void AddAll(SCG.IEnumerable<T> items)
        {
            foreach (T item in items)
                Add(item);
        }

        public void Insert(int index, T item)
        {
            if (index < 0 || index > _Items.Count)
                throw new ArgumentOutOfRangeException(nameof(index));
            // A duplicate gives an ArgumentException in this stub; C5's HashedArrayList throws its
            // own DuplicateNotAllowedException here and in the indexer setter.
            if (!_Index.Add(item))
                throw new ArgumentException("Item already in the list");
            _Items.Insert(index, item);
        }

        public bool Remove(T item)
        {
            if (!_Index.Remove(item))
                return false;
            _Items.Remove(item);
            return true;
        }

        public void RemoveAt(int index)
        {
            _Index.Remove(_Items[index]);
            _Items.RemoveAt(index);
        }

        public void Clear()
        {
            _Items.Clear();
            _Index.Clear();
        }

        public bool Contains(T item) => _Index.Contains(item);

        public int IndexOf(T item) => _Index.Contains(item) ? _Items.IndexOf(item) : -1;

        public T[] ToArray() => _Items.ToArray();

        public void CopyTo(T[] array, int arrayIndex) => _Items.CopyTo(array, arrayIndex);

        public void Sort() => _Items.Sort();

        public void Sort(SCG.IComparer<T> comparer) => _Items.Sort(comparer);

        public SCG.IEnumerator<T> GetEnumerator() => _Items.GetEnumerator();

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() => GetEnumerator();

        // The untyped list, as readers that fill any IList use it.
        object System.Collections.IList.this[int index] { get => this[index]; set => this[index] = (T)value; }
        bool System.Collections.IList.IsFixedSize => false;
        int System.Collections.IList.Add(object value) => Add((T)value) ? _Items.Count - 1 : -1;
        bool System.Collections.IList.Contains(object value) => value is T t && Contains(t);
        int System.Collections.IList.IndexOf(object value) => value is T t ? IndexOf(t) : -1;
        void System.Collections.IList.Insert(int index, object value) => Insert(index, (T)value);
        void System.Collections.IList.Remove(object value) { if (value is T t) Remove(t); }
        bool System.Collections.ICollection.IsSynchronized => false;
        object System.Collections.ICollection.SyncRoot => _Items;
        void System.Collections.ICollection.CopyTo(Array array, int index) => ((System.Collections.ICollection)_Items).CopyTo(array, index);
    }
}
