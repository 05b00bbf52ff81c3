/*
 * Checks the polygon tessellator on single contours. It fills flat vertex and index lists, and
 * each run of three indices forms one triangle. The summed triangle area must equal the outline's
 * area. A hole is given by bridging from the outer start point into a contour wound the other way.
 * Either winding of a concave outline must fill the same area, and points on one line must report
 * failure.
 */
using System;
using System.Linq;
using Galmevo.EVLibrary;
using OpenTK;
using Xunit;

namespace Tests.EVLibrary
{
    public class TessellatorTests
    {
        static double Area(Vector3 a, Vector3 b, Vector3 c) => Vector3.Cross(b - a, c - a).Length / 2;

        [Fact]
        public void PolygonWithABridgedHoleIsCoveredOutsideTheHoleOnly()
        {
            // A 10 x 10 square in a vertical (XZ) plane, joined at (0,0) to a 4 x 4 hole run the other way.
            Func<float, float, Vector3> p = (x, z) => new Vector3(x, 5, z);
            var contour = new[] { p(0, 0), p(10, 0), p(10, 10), p(0, 10), p(0, 0), p(3, 3), p(3, 7), p(7, 7), p(7, 3), p(3, 3) };
            var tess = new OpenGLPolygonTessellatorLibTess();

            Assert.True(tess.Triangulate(contour));
            var tris = Enumerable.Range(0, tess.Indices.Count / 3)
                .Select(t => new[] { tess.Vertices[tess.Indices[3 * t]], tess.Vertices[tess.Indices[3 * t + 1]], tess.Vertices[tess.Indices[3 * t + 2]] }).ToList();
            // 84 is the 10 x 10 square less the 4 x 4 hole; an extra or missing triangle would
            // change the sum.
            Assert.Equal(84, tris.Sum(t => Area(t[0], t[1], t[2])), 3);
            foreach (var t in tris)
            {
                var centre = (t[0] + t[1] + t[2]) / 3;
                // A triangle whose centroid lies strictly inside the hole's square means the hole
                // was covered.
                Assert.False(centre.X > 3 && centre.X < 7 && centre.Z > 3 && centre.Z < 7, "a triangle lies in the hole");
            }
        }

        [Fact]
        public void ConcaveOutlineOfEitherTurnFillsItsOwnArea()
        {
            // An L shape: 3 x 3 less its 2 x 2 top right corner.
            var l = new[] { new Vector3(0, 0, 1), new Vector3(3, 0, 1), new Vector3(3, 1, 1), new Vector3(1, 1, 1), new Vector3(1, 3, 1), new Vector3(0, 3, 1) };
            foreach (var contour in new[] { l, Enumerable.Reverse(l).ToArray() })
            {
                var tess = new OpenGLPolygonTessellatorLibTess();
                Assert.True(tess.Triangulate(contour));
                // A simple six-cornered outline splits into 6 - 2 = 4 triangles, hence 12 indices.
                Assert.Equal(4 * 3, tess.Indices.Count);
                double area = 0;
                for (int i = 0; i < tess.Indices.Count; i += 3)
                    area += Area(tess.Vertices[tess.Indices[i]], tess.Vertices[tess.Indices[i + 1]], tess.Vertices[tess.Indices[i + 2]]);
                // 5 is 9 for the 3 x 3 square less 4 for its missing corner.
                Assert.Equal(5, area, 3);
            }
            // Three collinear points enclose no area, so Triangulate must return false.
            Assert.False(new OpenGLPolygonTessellatorLibTess().Triangulate(new[] { Vector3.Zero, Vector3.UnitX, 2 * Vector3.UnitX }));
        }
    }
}
