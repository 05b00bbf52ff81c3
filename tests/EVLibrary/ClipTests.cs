/*
 * Checks three geometry helpers. CohenSutherland cuts a segment to a rectangle and reports the
 * side it leaves by. ClipperInterface splits a 3D polyline by a polygon, and the pieces keep
 * heights interpolated along the line. Clipper2Interface offsets open polylines into outlines,
 * which UnionMany merges.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Galmevo.EVLibrary;
using Galmevo.EVLibrary.Clipper;
using Xunit;

namespace Tests.EVLibrary
{
    public class ClipTests
    {
        [Fact]
        public void SegmentIsCutToTheRectangleAndTellsTheSideItLeavesBy()
        {
            var cell = new RectangleF(0, 0, 10, 10);
            // The segment from (5,5) to (15,10) leaves the rectangle at x = 10, where y = 5 + 5 ×
            // (5/10) = 7.5, through the RIGHT side.
            Assert.True(CohenSutherland.CohenSutherlandLineClip(cell, new PointF(5, 5), new PointF(15, 10), out PointF a, out PointF b, out var exit));
            Assert.Equal(new PointF(5, 5), a);
            Assert.Equal(new PointF(10, 7.5f), b);
            Assert.Equal(CohenSutherland.Region.RIGHT, exit);

            Assert.True(CohenSutherland.CohenSutherlandLineClip(cell, new PointF(-5, 5), new PointF(5, -5), out a, out b, out exit));
            // The line x + y = 0 touches the rectangle only at its corner, so the clipped start is
            // (0,0).
            Assert.Equal(new PointF(0, 0), a);
            Assert.Equal(CohenSutherland.Region.TOP, exit); // y below the rectangle's Top

            // With both ends inside, the segment is accepted and the exit region is INSIDE.
            Assert.True(CohenSutherland.CohenSutherlandLineClip(cell, new PointF(2, 2), new PointF(3, 3), out a, out b, out exit));
            Assert.Equal(CohenSutherland.Region.INSIDE, exit);
            // Both ends lie beyond x = 10, so the segment misses the rectangle and the call
            // returns false.
            Assert.False(CohenSutherland.CohenSutherlandLineClip(cell, new PointF(11, 0), new PointF(20, 5), out a, out b, out exit));
        }

        [Fact]
        public void PolylineIsSplitByThePolygonKeepingItsHeights()
        {
            var square = new List<T3DVector> { new T3DVector(0, 0, 0), new T3DVector(10, 0, 0), new T3DVector(10, 10, 0), new T3DVector(0, 10, 0) };
            // The height rises along the line as z = x + 10, so the cuts at x = 0 and x = 10 are
            // expected at z = 10 and z = 20.
            var line = new List<T3DVector> { new T3DVector(-10, 5, 0), new T3DVector(20, 5, 30) };

            var inside = ClipperInterface.IntersectPolygonPolyline(square, line, false);
            var piece = Assert.Single(inside);
            var ends = piece.OrderBy(p => p.X).ToList();
            Assert.Equal(0, ends[0].X, 3);
            Assert.Equal(10, ends[0].Z, 3);
            Assert.Equal(10, ends[1].X, 3);
            Assert.Equal(20, ends[1].Z, 3);
            // The difference keeps the two outside pieces, from x = −10 to 0 and from x = 10 to
            // 20.
            Assert.Equal(2, ClipperInterface.DifferencePolygonPolyline(square, line, false).Count);
        }

        [Fact]
        public void OffsetChargesMergeIntoOneOutline()
        {
            var a = Clipper2Interface.OffsetPolyline(new EVPolyline(false, new[] { new T3DVector(0, 0, 0), new T3DVector(10, 0, 0) }), 1);
            var b = Clipper2Interface.OffsetPolyline(new EVPolyline(false, new[] { new T3DVector(5, -5, 0), new T3DVector(5, 5, 0) }), 1);
            var outline = Assert.Single(a);
            // A 1 m offset of a horizontal segment stays within |y| ≤ 1, with 0.01 allowed for
            // rounding.
            Assert.All(outline.CoordsList, p => Assert.InRange(p.Y, -1.01, 1.01));
            var union = ClipperInterface.UnionMany(a.Concat(b).ToList());
            Assert.Single(union);
            // The vertical strip reaches y = 5 ± 1, so (5,4) lies inside the merged outline.
            Assert.True(EVGeometricAlgor.Is2DPtInside(union[0].CoordsList, new T3DVector(5, 4, 0)));
        }
    }
}
