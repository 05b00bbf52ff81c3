// Part of the netDxf stand-in: DXF's object coordinate system. Circles, arcs and text keep their
// points in the plane of their normal; these turn them to and from world coordinates (the DXF
// "arbitrary axis" rule).
using System;

namespace netDxf.IO
{
    static class Ocs
    {
        public static Vector3 ToWorld(Vector3 p, Vector3 normal)
        {
            Axes(normal, out Vector3 ax, out Vector3 ay, out Vector3 az);
            return new Vector3(p.X * ax.X + p.Y * ay.X + p.Z * az.X,
                               p.X * ax.Y + p.Y * ay.Y + p.Z * az.Y,
                               p.X * ax.Z + p.Y * ay.Z + p.Z * az.Z);
        }

        public static Vector3 FromWorld(Vector3 p, Vector3 normal)
        {
            Axes(normal, out Vector3 ax, out Vector3 ay, out Vector3 az);
            return new Vector3(Dot(p, ax), Dot(p, ay), Dot(p, az));
        }

        static void Axes(Vector3 normal, out Vector3 ax, out Vector3 ay, out Vector3 az)
        {
            az = Unit(normal);
            if (Math.Abs(az.X) < 1.0 / 64 && Math.Abs(az.Y) < 1.0 / 64)
                ax = Unit(Cross(new Vector3(0, 1, 0), az));
            else
                ax = Unit(Cross(new Vector3(0, 0, 1), az));
            ay = Unit(Cross(az, ax));
        }

        static double Dot(Vector3 a, Vector3 b) => a.X * b.X + a.Y * b.Y + a.Z * b.Z;

        static Vector3 Cross(Vector3 a, Vector3 b) =>
            new Vector3(a.Y * b.Z - a.Z * b.Y, a.Z * b.X - a.X * b.Z, a.X * b.Y - a.Y * b.X);

        static Vector3 Unit(Vector3 v)
        {
            double length = Math.Sqrt(Dot(v, v));
            return length == 0 ? new Vector3(0, 0, 1) : new Vector3(v.X / length, v.Y / length, v.Z / length);
        }
    }
}
