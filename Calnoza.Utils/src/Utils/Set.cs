using System.Collections;
using System.Collections.Generic;

namespace Calnoza.Utils {
    /// <summary>
    /// A set of values, such as the modes or options in force, built from any number of members.
    /// </summary>
    public class Set<T> : IEnumerable<T> {
        private readonly HashSet<T> _Items;

        public Set (params T[] items) => _Items = new HashSet<T> (items);

        public bool IsEmpty => _Items.Count == 0;

        public void Add (T item) => _Items.Add (item);

        public void Remove (T item) => _Items.Remove (item);

        public bool Contains (T item) => _Items.Contains (item);

        public IEnumerator<T> GetEnumerator () => _Items.GetEnumerator ();

        IEnumerator IEnumerable.GetEnumerator () => GetEnumerator ();
    }
}
