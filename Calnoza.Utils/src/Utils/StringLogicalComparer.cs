using System;

namespace Calnoza.Utils {
    /// <summary>
    /// Orders strings as people read them: runs of digits compare by their value, so "R2" comes
    /// before "R10"; other text compares without regard to case.
    /// </summary>
    public static class StringLogicalComparer {
        public static int Compare (string x, string y) {
            if (x == null || y == null)
                return x == null ? (y == null ? 0 : -1) : 1;
            int i = 0, j = 0;
            while (i < x.Length && j < y.Length) {
                int result;
                if (char.IsDigit (x[i]) && char.IsDigit (y[j])) {
                    int si = i, sj = j;
                    while (i < x.Length && char.IsDigit (x[i]))
                        i++;
                    while (j < y.Length && char.IsDigit (y[j]))
                        j++;
                    string dx = x.Substring (si, i - si).TrimStart ('0'), dy = y.Substring (sj, j - sj).TrimStart ('0');
                    // More significant digits is the larger number; equal lengths compare digit by digit
                    result = dx.Length != dy.Length ? dx.Length.CompareTo (dy.Length) : string.CompareOrdinal (dx, dy);
                } else {
                    result = string.Compare (x[i].ToString (), y[j].ToString (), StringComparison.CurrentCultureIgnoreCase);
                    i++;
                    j++;
                }
                if (result != 0)
                    return result;
            }
            return (x.Length - i).CompareTo (y.Length - j);
        }
    }
}
