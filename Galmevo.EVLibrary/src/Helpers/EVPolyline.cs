using System;
using System.Collections.Generic;
using System.Linq;

namespace Galmevo.EVLibrary
{
    /// <summary>A plain list of points, open or closed, with the measures callers take along it.</summary>
    public class EVPolyline
    {
        public List<T3DVector> CoordsList { get; } = new List<T3DVector>();
        public bool Closed { get; set; }
        public System.Drawing.Color DrawingColor { get; set; }

        public EVPolyline() { }

        public EVPolyline(bool closed, IEnumerable<T3DVector> points)
        {
            Closed = closed;
            CoordsList.AddRange(points);
        }

        IEnumerable<(T3DVector start, T3DVector end)> Segments()
        {
            for (int i = 1; i < CoordsList.Count; i++)
                yield return (CoordsList[i - 1], CoordsList[i]);
            if (Closed && CoordsList.Count > 2)
                yield return (CoordsList[CoordsList.Count - 1], CoordsList[0]);
        }

        public double LineLength() => Segments().Sum(s => T3DVector.Distance3D(s.start, s.end));

        /// <summary>The point halfway along the line; angle is its segment's direction in plan (radians from +X).</summary>
        public T3DVector MidPoint(out double angle) => FindPointAlong(LineLength() / 2, out angle);

        /// <summary>The point a distance along the line, or null past its end (angle then 0).</summary>
        public T3DVector FindPointAlong(double distance, out double angle)
        {
            angle = 0;
            if (distance < 0)
                return null;
            foreach (var (start, end) in Segments())
            {
                double length = T3DVector.Distance3D(start, end);
                if (distance <= length)
                {
                    angle = Math.Atan2(end.Y - start.Y, end.X - start.X);
                    double f = length > 0 ? distance / length : 0;
                    return new T3DVector(start.X + f * (end.X - start.X), start.Y + f * (end.Y - start.Y), start.Z + f * (end.Z - start.Z));
                }
                distance -= length;
            }
            return null;
        }
    }
}
