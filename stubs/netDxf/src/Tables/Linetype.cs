// Stand-in for netDxf's Linetype: a named DXF line type (LTYPE table entry). The named ones are single
// instances, so a layer read from a file compares equal to them.
using System;

namespace netDxf.Tables
{
    public class Linetype
    {
        internal Linetype(string name)
        {
            Name = name;
        }

        public string Name { get; }

        public static readonly Linetype Continuous = new Linetype("Continuous");
        public static readonly Linetype Dashed = new Linetype("DASHED");
        public static readonly Linetype DashDot = new Linetype("DASHDOT");
        public static readonly Linetype Dot = new Linetype("DOT");

        internal static Linetype FromName(string name)
        {
            foreach (var known in new[] { Continuous, Dashed, DashDot, Dot })
                if (string.Equals(known.Name, name, StringComparison.OrdinalIgnoreCase))
                    return known;
            return new Linetype(name);
        }
    }
}
