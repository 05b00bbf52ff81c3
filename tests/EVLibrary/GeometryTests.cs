/*
 * Checks the library's geometry against small inputs whose answers can be worked by hand. It
 * covers T3DVector angles, products, rotation and interpolation, and the order and inversion of
 * T3DTransform steps. It also covers T3DRectPrism extents, the EVGeometricAlgor segment, polygon
 * and plane-fitting routines, and SimplePlane and SimpleTriangle. The tests share no state, and
 * each compares to nine decimal places.
 */
using System;
using System.Collections.Generic;
using Galmevo.EVLibrary;
using Xunit;

namespace Tests.EVLibrary
{
	public class GeometryTests
	{
		const double Tol = 1e-9;

		/// <summary>
		/// Compares component by component; xUnit rounds both values to 9 decimal places before
		/// comparing, so differences below about 5e-10 pass.
		/// </summary>
		static void Near(T3DVector expected, T3DVector actual)
		{
			Assert.Equal(expected.X, actual.X, 9);
			Assert.Equal(expected.Y, actual.Y, 9);
			Assert.Equal(expected.Z, actual.Z, 9);
		}

		[Fact]
		public void BearingIsClockwiseFromNorthAndVerticalAngleDownFromUp()
		{
			// The bearing starts at 0 toward +Y (north) and reaches π/2 at +X, so it runs
			// clockwise seen from above, and the vector's length does not affect it. The vertical
			// angle is measured down from +Z: 0 straight up, π/2 for any horizontal vector, π
			// straight down.
			Assert.Equal(0, new T3DVector(0, 5, 0).HorzAngle(), 9);
			Assert.Equal(Math.PI / 2, new T3DVector(3, 0, 0).HorzAngle(), 9);
			Assert.Equal(0, new T3DVector(0, 0, 2).VertAngle(), 9);
			Assert.Equal(Math.PI / 2, new T3DVector(1, 1, 0).VertAngle(), 9);
			Assert.Equal(Math.PI, new T3DVector(0, 0, -4).VertAngle(), 9);
		}

		[Fact]
		public void CrossProductFollowsRightHandRule()
		{
			// Both the static and instance forms are checked: X × Y = Z, while the swapped order Y
			// × X gives −Z.
			Near(T3DVector.ZUnitVector, T3DVector.CrossProduct(T3DVector.XUnitVector, T3DVector.YUnitVector));
			Near(new T3DVector(0, 0, -1), T3DVector.YUnitVector.CrossProduct(T3DVector.XUnitVector));
			// (1,2,3) × (4,5,6) = (−3, 6, −3), and its dot product with (1,2,3) is −3 + 12 − 9 =
			// 0, as any cross product is perpendicular to its operands.
			Assert.Equal(0, T3DVector.DotProduct(new T3DVector(1, 2, 3), new T3DVector(1, 2, 3).CrossProduct(new T3DVector(4, 5, 6))), 9);
		}

		[Fact]
		public void RotatingNorthByMinusBearingPointsAlongThatBearing()
		{
			// The importers turn a hole's bearing into a direction this way.
			T3DVector v = new T3DVector(0, 10, 0);
			// Rotate changes v in place, and a positive angle about +Z turns counterclockwise seen
			// from above. Turning by minus the bearing therefore takes north (0,10,0) to east
			// (10,0,0), whose bearing is π/2.
			v.Rotate(T3DVector.ZUnitVector, -Math.PI / 2);
			Near(new T3DVector(10, 0, 0), v);
			Assert.Equal(Math.PI / 2, v.HorzAngle(), 9);
		}

		[Fact]
		public void IntermediatePointsAndStepsLieOnTheSegment()
		{
			T3DVector a = new T3DVector(0, 0, 10), b = new T3DVector(0, 0, 0);
			// FindIntermediate takes a fraction of the way from a to b: 10 + 0.25 × (0 − 10) =
			// 7.5. FindIntermediateAtStep takes a distance instead, so 3 units from z 10 toward z
			// 0 gives 7.
			Near(new T3DVector(0, 0, 7.5), T3DVector.FindIntermediate(a, b, 0.25));
			Near(new T3DVector(0, 0, 7), T3DVector.FindIntermediateAtStep(a, b, 3));
			// With both ends equal there is no direction to step in, and the start point comes
			// back.
			Near(a, T3DVector.FindIntermediateAtStep(a, a, 3));
		}

		[Fact]
		public void TransformRunsItsStepsInOrderAndInvertsBack()
		{
			T3DTransform t = new T3DTransform();
			// Steps apply in the order added: (2,0,5) is translated to (1,0,5), rotated π/2 about
			// Z to (0,1,5), then scaled by 2 to (0,2,10). ReadyToUse is called once all steps are
			// in, before any Transform.
			t.Translate(-1, 0, 0);
			t.RotateAboutZ(Math.PI / 2);
			t.Scale(2, 2, 2);
			t.ReadyToUse();
			T3DVector p = new T3DVector(2, 0, 5);
			T3DVector q = t.Transform(p);
			Near(new T3DVector(0, 2, 10), q);
			// Invert returns the undone point as a new value, while ApplyInversion rewrites q
			// itself, which is why q is checked again afterwards.
			Near(p, t.Invert(q));
			t.ApplyInversion(q);
			Near(p, q);
		}

		[Fact]
		public void PlaneTransformTakesTheNormalToUp()
		{
			// The normal is (1,2,2)/3. Turning about Z by its bearing and then about X by its
			// vertical angle must bring it to +Z.
			T3DVector normal = new T3DVector(1, 2, 2).Normalized();
			T3DTransform t = new T3DTransform();
			t.RotateAboutZ(normal.HorzAngle());
			t.RotateAboutX(normal.VertAngle());
			t.ReadyToUse();
			Near(T3DVector.ZUnitVector, t.Transform(normal));
		}

		[Fact]
		public void ExtentsGrowFromTheFirstIncludedPoint()
		{
			// A new prism is not valid until a point is included. The first point sets both
			// corners, so the minimum is (5,4,1) and not the origin. Range is the largest extent:
			// X 2, Y 5, Z 4 gives 5.
			T3DRectPrism r = new T3DRectPrism();
			Assert.False(r.Valid);
			r.Include(new T3DVector(5, 5, 5));
			r.Include(new List<T3DVector> { new T3DVector(7, 4, 5), new T3DVector(6, 9, 1) });
			Assert.True(r.Valid);
			Near(new T3DVector(5, 4, 1), r.MinPt);
			Near(new T3DVector(7, 9, 5), r.MaxPt);
			Assert.Equal(5, r.Range(), 9);
			// Widening X to 4 keeps the X centre at 6, so X runs from 4 to 8. The centre is then
			// (6, (4+9)/2, (1+5)/2) = (6, 6.5, 3).
			r.EnsureXExtent(4);
			Assert.Equal(4, r.XExtent, 9);
			Near(new T3DVector(6, 6.5, 3), r.Centre());
		}

		[Fact]
		public void SegmentIntersectionAndClosestApproach()
		{
			// The diagonals of the 4 × 4 square cross at (2,2).
			Assert.True(EVGeometricAlgor.LineSegmentIntercept(new System.Drawing.PointF(0, 0), new System.Drawing.PointF(4, 4),
				new System.Drawing.PointF(0, 4), new System.Drawing.PointF(4, 0), out var o));
			Assert.Equal(2f, o.X, 4);
			// The lines still cross at (2,2), but the first segment stops at (1,1), so there is no
			// intercept.
			Assert.False(EVGeometricAlgor.LineSegmentIntercept(new System.Drawing.PointF(0, 0), new System.Drawing.PointF(1, 1),
				new System.Drawing.PointF(0, 4), new System.Drawing.PointF(4, 0), out _));
			T3DVector closest = new T3DVector();
			// The foot of (5,3,0) on the line falls beyond the segment's end, so t is clamped to
			// 1. The closest point, written into the vector passed in, is (2,0,0), at distance
			// √(3² + 3²) = √18.
			double d = EVGeometricAlgor.FindClosestApproachSegment(new T3DVector(5, 3, 0), new T3DVector(0, 0, 0), new T3DVector(2, 0, 0), closest, out double t);
			Assert.Equal(1, t, 9);
			Assert.Equal(Math.Sqrt(18), d, 9);
			Near(new T3DVector(2, 0, 0), closest);
		}

		[Fact]
		public void PolygonOrientationCentroidAndInside()
		{
			// The square runs counterclockwise at z 1. The centroid keeps that z, and the inside
			// test ignores z, so a point at z 0 still counts as inside.
			var square = new List<T3DVector> { new T3DVector(0, 0, 1), new T3DVector(4, 0, 1), new T3DVector(4, 4, 1), new T3DVector(0, 4, 1) };
			Assert.False(EVGeometricAlgor.PoylgonIsClockwise(square));
			Assert.True(EVGeometricAlgor.PolygonIsConvex(square));
			Near(new T3DVector(2, 2, 1), EVGeometricAlgor.Get2DPolygonCentroid(square));
			Assert.True(EVGeometricAlgor.Is2DPtInside(square, new T3DVector(1, 3, 0)));
			Assert.False(EVGeometricAlgor.Is2DPtInside(square, new T3DVector(5, 3, 0)));
			// Inserting (1,1) after (4,0) dents the outline inward at that vertex, so the polygon
			// is no longer convex.
			square.Insert(2, new T3DVector(1, 1, 1));
			Assert.False(EVGeometricAlgor.PolygonIsConvex(square));
		}

		[Fact]
		public void LeastSquaresPlaneFitsAnExactPlane()
		{
			// The points lie exactly on z = 100 + 0.5x. The fit returns the intercept in a, the x
			// slope in b and the y slope in c.
			var pts = new List<T3DVector> { new T3DVector(0, 0, 100), new T3DVector(10, 0, 105), new T3DVector(0, 10, 100), new T3DVector(10, 10, 105) };
			EVGeometricAlgor.CalcLeastSquaresPlane(pts, out double a, out double b, out double c);
			Assert.Equal(100, a, 9);
			Assert.Equal(0.5, b, 9);
			Assert.Equal(0, c, 9);
		}
	
		[Fact]
		public void PlanesIntersectSegmentsAndTrianglesGiveTheirCircle()
		{
			// This is the plane z = 5 with normal +Z. The vertical segment from z 0 to 10 crosses
			// it at (1,2,5), the point (9,9,8) is 3 above it, and the plane's transform takes
			// (0,0,5) to the origin.
			var plane = new Galmevo.EVLibrary.Classes.SimplePlane(new T3DVector(0, 0, 1), new T3DVector(0, 0, 5));
			Assert.Equal(0, plane.Intersect3DSegment(new T3DVector(1, 2, 0), new T3DVector(1, 2, 10), true, out T3DVector hit));
			Near(new T3DVector(1, 2, 5), hit);
			Assert.Equal(3, plane.DistancePointToPlane(new T3DVector(9, 9, 8)), 9);
			Near(new T3DVector(0, 0, 5), plane.MakeTransform().Invert(new T3DVector()));
			var tri = new Galmevo.EVLibrary.Classes.SimpleTriangle(new T3DVector(0, 0, 0), new T3DVector(4, 0, 0), new T3DVector(0, 4, 0));
			// The right triangle has area 4 × 4 / 2 = 8, and its circumcentre is the midpoint of
			// the hypotenuse.
			Assert.Equal(8, tri.Area, 9);
			Near(new T3DVector(2, 2, 0), tri.CircumCentre);
		}

		[Fact]
		public void TriangleEdgeTestsCheckTheEdgeOfThatNumber()
		{
			// Edges are numbered p1-p2, p2-p3, p3-p1; (2, -1) lies beyond p1-p2 only.
			var tri = new Galmevo.EVLibrary.Classes.SimpleTriangle(new T3DVector(0, 0, 0), new T3DVector(4, 0, 0), new T3DVector(0, 4, 0));
			// IsWithin with an out parameter reports the edge that failed. The overload with an
			// edge number tests that edge alone, so the point fails edge 0 and passes edges 1 and
			// 2.
			var p = new T3DVector(2, -1, 0);
			Assert.False(tri.IsWithin(p, out int edge));
			Assert.Equal(0, edge);
			Assert.False(tri.IsWithin(p, 0));
			Assert.True(tri.IsWithin(p, 1));
			Assert.True(tri.IsWithin(p, 2));
			// (−1,2) lies beyond the edge p3-p1 along x = 0.
			Assert.False(tri.IsWithin(new T3DVector(-1, 2, 0), 2));
		}

		[Fact]
		public void PolygonOffsetShrinksOrGrowsWhicheverWayItRuns()
		{
			// The square runs counterclockwise, so a positive offset moves the outline in and
			// corner (0,0) goes to (1,1).
			var square = new List<T3DVector> { new T3DVector(0, 0, 0), new T3DVector(4, 0, 0), new T3DVector(4, 4, 0), new T3DVector(0, 4, 0) };
			var result = new List<T3DVector>();
			EVGeometricAlgor.FindPolygonByOffset(square, result, 1);
			Near(new T3DVector(1, 1, 0), result[0]);
			square.Reverse();
			// Reversed, the square runs clockwise, and a negative offset grows it, so the second
			// corner (4,4) goes to (5,5).
			EVGeometricAlgor.FindPolygonByOffset(square, result, -1);
			Near(new T3DVector(5, 5, 0), result[1]);
		}

		[Fact]
		public void OrthogonalPlaneFitFindsTheNormalOfATiltedPlane()
		{
			// This 4 × 3 grid lies exactly on z = 10 + x, so the residual is 0. The normal is
			// parallel to (−1,0,1) with either sign, and the centre is the mean (1.5, 1, 11.5).
			var pts = new List<T3DVector>();
			for (int i = 0; i < 4; i++)
				for (int j = 0; j < 3; j++)
					pts.Add(new T3DVector(i, j, 10 + i));
			double residual = EVGeometricAlgor.OrthogonalPlaneFit(pts, out T3DVector normal, out T3DVector centre);
			Assert.Equal(0, residual, 9);
			Assert.Equal(1, Math.Abs(normal.DotProduct(new T3DVector(-1, 0, 1).Normalized())), 9);
			Near(new T3DVector(1.5, 1, 11.5), centre);
		}
	}
}
