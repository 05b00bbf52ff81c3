using System;
using System.Collections.Generic;
using System.Linq;
using Clipper2Lib;

namespace Galmevo.EVLibrary.Clipper
{
    /// <summary>
    /// Plan (XY) clipping of polylines by polygons and unions of outlines, handed on to Clipper2.
    /// Clipped pieces take their Z from the polyline they were cut from.
    /// </summary>
    public static class ClipperInterface
    {
        internal const int Precision = 4;

        internal static PathD ToPath(IEnumerable<T3DVector> points) => new PathD(points.Select(p => new PointD(p.X, p.Y)));

        /// <summary>The pieces of the polyline (closed back to its start when closed) inside the polygon.</summary>
        public static List<List<T3DVector>> IntersectPolygonPolyline(List<T3DVector> polygon, List<T3DVector> polyline, bool closed) =>
            Clip(ClipType.Intersection, polygon, polyline, closed);

        /// <summary>The pieces of the polyline (closed back to its start when closed) outside the polygon.</summary>
        public static List<List<T3DVector>> DifferencePolygonPolyline(List<T3DVector> polygon, List<T3DVector> polyline, bool closed) =>
            Clip(ClipType.Difference, polygon, polyline, closed);

        static List<List<T3DVector>> Clip(ClipType type, List<T3DVector> polygon, List<T3DVector> polyline, bool closed)
        {
            var line = new List<T3DVector>(polyline);
            if (closed && line.Count > 2)
                line.Add(line[0]);
            var clipper = new ClipperD(Precision);
            clipper.AddOpenSubject(ToPath(line));
            clipper.AddClip(ToPath(polygon));
            var closedResult = new PathsD();
            var open = new PathsD();
            clipper.Execute(type, FillRule.NonZero, closedResult, open);
            return open.Select(path => path.Select(p => WithZ(p, line)).ToList()).ToList();
        }

        /// <summary>The point with the Z of the nearest place (in plan) on the line.</summary>
        static T3DVector WithZ(PointD p, List<T3DVector> line)
        {
            double best = double.MaxValue, z = line.Count > 0 ? line[0].Z : 0;
            for (int i = 1; i < line.Count; i++)
            {
                T3DVector a = line[i - 1], b = line[i];
                double dx = b.X - a.X, dy = b.Y - a.Y, len2 = dx * dx + dy * dy;
                double t = len2 > 0 ? Math.Max(0, Math.Min(1, ((p.x - a.X) * dx + (p.y - a.Y) * dy) / len2)) : 0;
                double ex = a.X + t * dx - p.x, ey = a.Y + t * dy - p.y, d = ex * ex + ey * ey;
                if (d < best)
                {
                    best = d;
                    z = a.Z + t * (b.Z - a.Z);
                }
            }
            return new T3DVector(p.x, p.y, z);
        }

        /// <summary>The outlines of the union of closed polylines, as closed polylines in plan.</summary>
        public static List<EVPolyline> UnionMany(List<EVPolyline> polygons)
        {
            var paths = new PathsD(polygons.Select(p => ToPath(p.CoordsList)));
            return Clipper2Lib.Clipper.Union(paths, new PathsD(), FillRule.NonZero, Precision)
                .Select(ToPolyline).ToList();
        }

        internal static EVPolyline ToPolyline(PathD path) => new EVPolyline(true, path.Select(p => new T3DVector(p.x, p.y, 0)));
    }

    /// <summary>Offsets through Clipper2.</summary>
    public static class Clipper2Interface
    {
        /// <summary>
        /// The outline at distance delta around the polyline in plan (round ends and joins), as
        /// closed polylines; a closed polyline grows (or shrinks for a negative delta).
        /// </summary>
        public static List<EVPolyline> OffsetPolyline(EVPolyline polyline, double delta)
        {
            var paths = new PathsD { ClipperInterface.ToPath(polyline.CoordsList) };
            var end = polyline.Closed ? EndType.Polygon : EndType.Round;
            return Clipper2Lib.Clipper.InflatePaths(paths, delta, JoinType.Round, end, 2.0, ClipperInterface.Precision, 0.0)
                .Select(ClipperInterface.ToPolyline).ToList();
        }
    }
}
