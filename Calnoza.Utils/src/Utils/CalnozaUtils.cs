using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using Calnoza.Utils.IO;

namespace Calnoza.Utils {
    /// <summary>
    /// A function of one variable for the minimiser; data is handed through unchanged.
    /// </summary>
    public delegate double FunctionOfX (double x, object data);

    /// <summary>
    /// List copying, number parsing and one-dimensional minimisation helpers.
    /// </summary>
    public static class CalnozaUtils {
        private const double Golden = 1.618033988749895;

        /// <summary>
        /// A new list holding a clone of each item (items that are not ICloneable are shared).
        /// </summary>
        public static List<T> DeepCloneList<T> (IEnumerable<T> source) {
            if (source == null)
                return null;
            List<T> result = new List<T> ();
            foreach (T item in source)
                result.Add (CloneItem (item));
            return result;
        }

        /// <summary>
        /// Replaces dest's items by clones of source's; clones that are IParentLinked get owner.
        /// </summary>
        public static void DeepCopyList<T> (IList<T> dest, IEnumerable<T> source, object owner = null) {
            dest.Clear ();
            foreach (T item in source) {
                T clone = CloneItem (item);
                if (owner != null && clone is IParentLinked linked)
                    linked.Owner = owner;
                dest.Add (clone);
            }
        }

        /// <summary>
        /// Replaces dest's items by source's items themselves.
        /// </summary>
        public static void CopyList<T> (IList<T> dest, IEnumerable<T> source) {
            dest.Clear ();
            foreach (T item in source)
                dest.Add (item);
        }

        public static string MakeListStr (IEnumerable items, string separator) {
            List<string> parts = new List<string> ();
            foreach (object item in items)
                parts.Add (Convert.ToString (item, CultureInfo.InvariantCulture));
            return string.Join (separator, parts);
        }

        /// <summary>
        /// Parses a number written in the neutral format ("1234.5"), whatever the user's culture.
        /// </summary>
        public static bool TryParseDoubleAU (string text, out double value) =>
            double.TryParse (text, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out value);

        /// <summary>
        /// From the two points a and b, walks downhill in growing golden-ratio steps until the
        /// function rises again. On return b lies between a and c and f(b) is not above f(a) or f(c).
        /// </summary>
        public static void BracketData (ref double a, ref double b, ref double c, FunctionOfX f, object data) {
            double fa = f (a, data), fb = f (b, data);
            if (fb > fa) {
                double t = a; a = b; b = t;
                t = fa; fa = fb; fb = t;
            }
            c = b + Golden * (b - a);
            double fc = f (c, data);
            // The step grows each time, so a function that keeps falling ends the search after 100 steps
            for (int i = 0; i < 100 && fc < fb; i++) {
                a = b; b = c; fb = fc;
                c = b + Golden * (b - a);
                fc = f (c, data);
            }
        }

        /// <summary>
        /// Golden-section search for the minimum inside the bracket a, b, c (see BracketData) to
        /// within tol. Sets xmin and returns the function's value there.
        /// </summary>
        public static double FunctionMin (double a, double b, double c, double tol, FunctionOfX f, ref double xmin, object data) {
            const double ratio = 0.3819660112501051; // 2 - golden ratio
            double lo = Math.Min (a, c), hi = Math.Max (a, c);
            double x1, x2;
            // The first inner point is b, the second goes into the larger side
            if (hi - b > b - lo) {
                x1 = b;
                x2 = b + ratio * (hi - b);
            } else {
                x2 = b;
                x1 = b - ratio * (b - lo);
            }
            double f1 = f (x1, data), f2 = f (x2, data);
            while (hi - lo > tol) {
                if (f2 < f1) {
                    lo = x1; x1 = x2; f1 = f2;
                    x2 = x1 + ratio * (hi - x1);
                    f2 = f (x2, data);
                } else {
                    hi = x2; x2 = x1; f2 = f1;
                    x1 = x2 - ratio * (x2 - lo);
                    f1 = f (x1, data);
                }
            }
            xmin = f1 < f2 ? x1 : x2;
            return Math.Min (f1, f2);
        }

        private static T CloneItem<T> (T item) => item is ICloneable cloneable ? (T)cloneable.Clone () : item;
    }
}
