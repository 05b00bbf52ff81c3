/*
 * Checks EVDelaunay on seeded random points and on a regular grid. The tests cover neighbour links
 * across edges, triangle and hull counts, anticlockwise order, the empty-circumcircle rule
 * (through InCircle), elevation interpolation, contours and draping a segment. EVRotatedDelaunay
 * is checked on points in a vertical plane.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Galmevo.EVLibrary;
using Xunit;

namespace Tests.EVLibrary
{
    public class DelaunayTests
    {
        [Fact]
        public void EachEdgeLeadsToTheTriangleAcrossItOrOffTheHull()
        {
            // A fixed seed gives the same points on every run.
            var random = new Random(3);
            var del = new EVDelaunay(Enumerable.Range(0, 30).Select(i => new T3DVector(random.NextDouble() * 100, random.NextDouble() * 100, 0)).ToList());
            int hullEdges = 0;
            for (int i = 0; i < del.Triangles.Count; i++)
            {
                DelTriangle t = (DelTriangle)del.Triangles[i];
                // Vertices and edges are indexed 1 to 3, and edge j runs from vertex j to vertex j
                // % 3 + 1. GetE gives the index of the triangle across that edge, or int.MaxValue
                // on the hull.
                for (int j = 1; j <= 3; j++)
                {
                    int n = t.GetE(j);
                    if (n == int.MaxValue) { hullEdges++; continue; }
                    BaseTriangle other = del.Triangles[n];
                    // The neighbour must hold the same edge reversed. For example, with j = 3 the
                    // edge runs from v3 to v1, so some vertex k of the other triangle must be v1
                    // and the next one v3.
                    Assert.Contains(Enumerable.Range(1, 3), k => other.GetV(k) == t.GetV(j % 3 + 1) && other.GetV(k % 3 + 1) == t.GetV(j));
                }
            }
            // Each hull edge belongs to one triangle only, and a closed hull has as many edges as
            // boundary points.
            Assert.Equal(del.GetBoundaryPoints().Count, hullEdges);
        }

        [Fact]
        public void ScatteredPointsGiveEmptyCircumcirclesCoveringTheirHull()
        {
            var random = new Random(7);
            var points = Enumerable.Range(0, 60).Select(i => new T3DVector(random.NextDouble() * 100, random.NextDouble() * 50, random.NextDouble())).ToList();
            // Same x and y as point 0 but a different z; NumPoints of 60 expects it to be merged.
            points.Add(new T3DVector(points[0].X, points[0].Y, 5)); // same place: kept once
            var del = new EVDelaunay(points);

            Assert.Equal(60, del.NumPoints);
            int hull = del.GetBoundaryPoints().Count;
            // For n points with h on the hull a triangulation has 2n − 2 − h triangles; for
            // example 60 points with 10 on the hull give 108.
            Assert.Equal(2 * 60 - 2 - hull, del.NumValidTri);
            foreach (BaseTriangle t in del.Triangles)
            {
                T3DVector a = del.GetPt(t.GetV(1)), b = del.GetPt(t.GetV(2)), c = del.GetPt(t.GetV(3));
                // A positive cross product of (b − a) and (c − a) means a, b, c run anticlockwise.
                Assert.True((b.X - a.X) * (c.Y - a.Y) - (b.Y - a.Y) * (c.X - a.X) > 0, "anticlockwise");
                for (int i = 0; i < del.NumPoints; i++)
                    Assert.False(InCircle(a, b, c, del.GetPt(i)) > 1e-6, "a point inside a circumcircle");
            }
        }

        /// <summary>
        /// The standard in-circle determinant with d moved to the origin. It is positive when d
        /// lies inside the circle through a, b, c taken anticlockwise.
        /// </summary>
        static double InCircle(T3DVector a, T3DVector b, T3DVector c, T3DVector d)
        {
            double ax = a.X - d.X, ay = a.Y - d.Y, bx = b.X - d.X, by = b.Y - d.Y, cx = c.X - d.X, cy = c.Y - d.Y;
            return (ax * ax + ay * ay) * (bx * cy - cx * by) - (bx * bx + by * by) * (ax * cy - cx * ay) + (cx * cx + cy * cy) * (ax * by - bx * ay);
        }

        [Fact]
        public void HeightsAndContoursFollowTheSurface()
        {
            // A regular 5 x 5 grid on the plane z = x + 2y.
            var grid = from i in Enumerable.Range(0, 5) from j in Enumerable.Range(0, 5) select new T3DVector(i, j, i + 2 * j);
            // 25 points with 16 on the hull give 2 × 25 − 2 − 16 = 32 triangles, two for each of
            // the 4 × 4 cells.
            var del = new EVDelaunay(grid, true);
            Assert.Equal(32, del.NumValidTri);

            var p = new T3DVector(1.25, 2.5, 0);
            int tri = -1;
            // p.Z is set in place. On the plane z = x + 2y, (1.25, 2.5) gives 1.25 + 5 = 6.25.
            Assert.True(del.CalcElevation(p, ref tri));
            Assert.Equal(6.25, p.Z, 6);
            // (5,5) lies outside the grid, which spans 0 to 4, so no elevation is found.
            Assert.False(del.CalcElevation(new T3DVector(5, 5, 0), ref tri));

            // Levels from 4 to 4 with step 1 give one contour. On z = x + 2y, level 4 runs from
            // (4,0) to (0,2), a length of √20.
            var level = Assert.Single(del.CalcContours(4, 4, 1, out bool found));
            Assert.True(found);
            var line = Assert.Single(level._Lines);
            Assert.All(line.Line, q => Assert.Equal(4, q.X + 2 * q.Y, 6));
            Assert.Equal(Math.Sqrt(4 * 4 + 2 * 2), new EVPolyline(false, line.Line).LineLength(), 6);

            // The segment along y = 0.5 crosses triangle edges, so the draped line has more than
            // its two end points, and every point lies on the plane.
            Assert.True(del.CreateSegment(new T3DVector(0.5, 0.5, 0), new T3DVector(3.5, 0.5, 0), out List<T3DVector> draped) > 2);
            Assert.All(draped, q => Assert.Equal(q.X + 2 * q.Y, q.Z, 6));
        }

        [Fact]
        public void UprightWallIsTriangulatedInItsOwnPlane()
        {
            // Points on the vertical plane y = x, which is a line in plan; two are nearer than the tolerance.
            var wall = (from s in Enumerable.Range(0, 4) from z in Enumerable.Range(0, 3) select new T3DVector(s, s, z)).ToList();
            wall.Add(new T3DVector(0.01, 0.01, 0));
            // Of the 13 points, (0.01, 0.01, 0) is within 0.1 of (0,0,0) and is merged. The 12
            // that remain form a 4 × 3 grid in the wall's plane, with 3 × 2 cells of two triangles
            // each.
            var del = new EVRotatedDelaunay(wall, 0.1);
            Assert.Equal(12, del.NumPoints);
            Assert.Equal(12, del.NumValidTri);
        }
    }
}
