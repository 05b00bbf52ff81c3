using System;
using Galmevo.EVLibrary;

namespace Galmevo.CommonDesign
{
    /// <summary>
    /// A line through a point along a unit direction, given by an angle in the XY plane (radians
    /// from X) and an elevation from that plane, or by direction components (scaled by a factor,
    /// then made unit). GeologyStrata works with it in a section's plane.
    /// </summary>
    public class Line3D
    {
        public T3DVector Origin { get; }
        public T3DVector Direction { get; }

        public Line3D(T3DVector origin, double angle, double elevation)
        {
            Origin = new T3DVector(origin);
            Direction = new T3DVector(Math.Cos(angle) * Math.Cos(elevation), Math.Sin(angle) * Math.Cos(elevation), Math.Sin(elevation));
        }

        public Line3D(T3DVector origin, double scale, double dx, double dy, double dz)
        {
            Origin = new T3DVector(origin);
            double length = Math.Sqrt(dx * dx + dy * dy + dz * dz) * Math.Sign(scale);
            Direction = length == 0 ? new T3DVector() : new T3DVector(dx / length, dy / length, dz / length);
        }

        /// <summary>The point the given distance along the line from its origin.</summary>
        public T3DVector FindIntermediate(double distance)
        {
            return new T3DVector(Origin.X + Direction.X * distance, Origin.Y + Direction.Y * distance, Origin.Z + Direction.Z * distance);
        }

        /// <summary>Where the two lines, seen in the XY plane, cross; false when they are parallel.</summary>
        public static bool Intersection2D(Line3D a, Line3D b, out double x, out double y)
        {
            x = y = 0;
            double det = a.Direction.X * b.Direction.Y - a.Direction.Y * b.Direction.X;
            if (Math.Abs(det) < 1e-12)
                return false;
            double t = ((b.Origin.X - a.Origin.X) * b.Direction.Y - (b.Origin.Y - a.Origin.Y) * b.Direction.X) / det;
            x = a.Origin.X + a.Direction.X * t;
            y = a.Origin.Y + a.Direction.Y * t;
            return true;
        }
    }
}
