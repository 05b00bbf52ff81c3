using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace Calnoza.Utils {
    /// <summary>
    /// Compares objects by the properties (or fields) named in a sort expression such as
    /// "Name ASC, UnitLength DESC"; a name without a direction sorts ascending. Later names break
    /// ties of earlier ones.
    /// </summary>
    public class DynamicComparer<T> : IComparer<T>, IComparer {
        private readonly List<KeyValuePair<Func<T, object>, bool>> _Keys = new List<KeyValuePair<Func<T, object>, bool>> ();

        public DynamicComparer (string sortExpression) {
            foreach (string part in sortExpression.Split (',')) {
                string[] words = part.Trim ().Split (new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                bool descending = words.Length > 1 && words[1].Equals ("DESC", StringComparison.OrdinalIgnoreCase);
                _Keys.Add (new KeyValuePair<Func<T, object>, bool> (Getter (words[0]), descending));
            }
        }

        public int Compare (T x, T y) {
            foreach (KeyValuePair<Func<T, object>, bool> key in _Keys) {
                int result = Comparer.Default.Compare (key.Key (x), key.Key (y));
                if (result != 0)
                    return key.Value ? -result : result;
            }
            return 0;
        }

        int IComparer.Compare (object x, object y) => Compare ((T)x, (T)y);

        // The most derived declaration wins, so a member hidden with "new" is not ambiguous
        private static Func<T, object> Getter (string name) {
            const BindingFlags flags = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.IgnoreCase | BindingFlags.DeclaredOnly;
            List<Type> types = new List<Type> ();
            for (Type t = typeof (T); t != null; t = t.BaseType)
                types.Add (t);
            types.AddRange (typeof (T).GetInterfaces ());
            foreach (Type t in types) {
                PropertyInfo prop = t.GetProperty (name, flags);
                if (prop != null)
                    return item => prop.GetValue (item);
                FieldInfo field = t.GetField (name, flags);
                if (field != null)
                    return item => field.GetValue (item);
            }
            throw new ArgumentException (string.Format ("{0} has no property or field {1} to sort by", typeof (T).Name, name));
        }
    }
}
