using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;

namespace Galmevo.EVLibrary
{
	/// <summary>
	/// Geometric routines on points, segments and polygons. 2D routines use X and Y only.
	/// </summary>
	public static class EVGeometricAlgor
	{
		public static double Distance3D(T3DVector a, T3DVector b)
		{
			return T3DVector.Distance3D(a, b);
		}

		public static double Distance2D(T3DVector a, T3DVector b)
		{
			return T3DVector.Distance2D(a, b);
		}

		public static double Det3x3(double a1, double a2, double a3, double b1, double b2, double b3, double c1, double c2, double c3)
		{
			return a1 * (b2 * c3 - b3 * c2) - a2 * (b1 * c3 - b3 * c1) + a3 * (b1 * c2 - b2 * c1);
		}

		/// <summary>
		/// Wraps an angle into [0, 2 PI).
		/// </summary>
		public static double LimitAngle(double angle)
		{
			angle %= 2 * Math.PI;
			return angle < 0 ? angle + 2 * Math.PI : angle;
		}

		/// <summary>
		/// The mean of the points; null when there are none.
		/// </summary>
		public static T3DVector CentreOfMass(IEnumerable<T3DVector> points)
		{
			T3DVector sum = new T3DVector();
			int count = 0;
			foreach (T3DVector p in points)
			{
				sum.AddVector(p);
				count++;
			}
			if (count == 0)
				return null;
			sum.Scale(1.0 / count);
			return sum;
		}

		/// <summary>
		/// The point of segment start-end closest to p is put in closest and its parameter (0 at
		/// start, 1 at end) in t; returns the distance from p to it.
		/// </summary>
		public static double FindClosestApproachSegment(T3DVector p, T3DVector start, T3DVector end, T3DVector closest, out double t)
		{
			return FindClosestApproach(p, start, end, closest, out t, true);
		}

		/// <summary>
		/// As FindClosestApproachSegment, in 3D.
		/// </summary>
		public static double FindClosestApproach3D(T3DVector p, T3DVector start, T3DVector end, T3DVector closest, out double t)
		{
			return FindClosestApproach(p, start, end, closest, out t, true);
		}

		static double FindClosestApproach(T3DVector p, T3DVector start, T3DVector end, T3DVector closest, out double t, bool clip)
		{
			T3DVector d = end.Sub(start);
			double len2 = d.MagnitudeSqr();
			t = len2 == 0 ? 0 : p.Sub(start).DotProduct(d) / len2;
			if (clip)
				t = Math.Max(0, Math.Min(1, t));
			closest.AssignData(T3DVector.FindIntermediate(start, end, t));
			return T3DVector.Distance3D(p, closest);
		}

		/// <summary>
		/// 2D form: the closest point of segment (x1,y1)-(x2,y2) to (x,y) goes into px, py.
		/// </summary>
		public static double FindClosestApproachSegment(float x, float y, float x1, float y1, float x2, float y2, ref float px, ref float py)
		{
			T3DVector closest = new T3DVector();
			double d = FindClosestApproachSegment(new T3DVector(x, y, 0), new T3DVector(x1, y1, 0), new T3DVector(x2, y2, 0), closest, out double _);
			px = (float)closest.X;
			py = (float)closest.Y;
			return d;
		}

		/// <summary>
		/// Whether segments a-b and c-d cross; the crossing point goes into o.
		/// </summary>
		public static bool LineSegmentIntercept(PointF a, PointF b, PointF c, PointF d, out PointF o)
		{
			o = PointF.Empty;
			double den = (b.X - a.X) * (d.Y - c.Y) - (b.Y - a.Y) * (d.X - c.X);
			if (den == 0)
				return false;
			double s = ((c.X - a.X) * (d.Y - c.Y) - (c.Y - a.Y) * (d.X - c.X)) / den;
			double u = ((c.X - a.X) * (b.Y - a.Y) - (c.Y - a.Y) * (b.X - a.X)) / den;
			if (s < 0 || s > 1 || u < 0 || u > 1)
				return false;
			o = new PointF((float)(a.X + s * (b.X - a.X)), (float)(a.Y + s * (b.Y - a.Y)));
			return true;
		}

		public static bool LineSegmentIntercept(Point a, Point b, Point c, Point d, out PointF o)
		{
			return LineSegmentIntercept((PointF)a, b, c, d, out o);
		}

		/// <summary>
		/// Twice the signed plan area: positive when the points run anticlockwise.
		/// </summary>
		static double SignedArea2(IList<T3DVector> poly)
		{
			double area = 0;
			for (int i = 0; i < poly.Count; i++)
			{
				T3DVector p = poly[i], q = poly[(i + 1) % poly.Count];
				area += p.X * q.Y - q.X * p.Y;
			}
			return area;
		}

		public static bool PoylgonIsClockwise(IList<T3DVector> poly)
		{
			return SignedArea2(poly) < 0;
		}

		/// <summary>
		/// Whether the polygon turns the same way at every vertex (in plan).
		/// </summary>
		public static bool PolygonIsConvex(IList<T3DVector> poly)
		{
			int sign = 0;
			for (int i = 0; i < poly.Count; i++)
			{
				T3DVector a = poly[i], b = poly[(i + 1) % poly.Count], c = poly[(i + 2) % poly.Count];
				double cross = (b.X - a.X) * (c.Y - b.Y) - (b.Y - a.Y) * (c.X - b.X);
				int s = Math.Sign(cross);
				if (s == 0)
					continue;
				if (sign != 0 && s != sign)
					return false;
				sign = s;
			}
			return true;
		}

		/// <summary>
		/// The area centroid in plan; Z is the mean Z of the points.
		/// </summary>
		public static T3DVector Get2DPolygonCentroid(IList<T3DVector> poly)
		{
			double a2 = SignedArea2(poly);
			T3DVector mean = CentreOfMass(poly);
			if (a2 == 0 || mean == null)
				return mean;
			double cx = 0, cy = 0;
			for (int i = 0; i < poly.Count; i++)
			{
				T3DVector p = poly[i], q = poly[(i + 1) % poly.Count];
				double f = p.X * q.Y - q.X * p.Y;
				cx += (p.X + q.X) * f;
				cy += (p.Y + q.Y) * f;
			}
			return new T3DVector(cx / (3 * a2), cy / (3 * a2), mean.Z);
		}

		/// <summary>
		/// Whether p lies inside the polygon in plan (even-odd rule).
		/// </summary>
		public static bool Is2DPtInside(IList<T3DVector> poly, T3DVector p)
		{
			bool inside = false;
			for (int i = 0, j = poly.Count - 1; i < poly.Count; j = i++)
			{
				T3DVector a = poly[i], b = poly[j];
				if ((a.Y > p.Y) != (b.Y > p.Y) && p.X < (b.X - a.X) * (p.Y - a.Y) / (b.Y - a.Y) + a.X)
					inside = !inside;
			}
			return inside;
		}

		/// <summary>
		/// Drops each point closer than tolerance to the one kept before it.
		/// </summary>
		/// <summary>
		/// Keeps the points whose transformed position lies inside the (already transformed)
		/// polygon in plan.
		/// </summary>
		public static void ClipPointsToPolygon(IList<T3DVector> polygon, List<T3DVector> points, T3DTransform transform)
		{
			points.RemoveAll(p => !Is2DPtInside(polygon, transform.Transform(p)));
		}

		public static void RemoveDuplicates(List<T3DVector> points, double tolerance)
		{
			for (int i = points.Count - 1; i > 0; i--)
			{
				if (T3DVector.Distance3D(points[i], points[i - 1]) < tolerance)
					points.RemoveAt(i);
			}
		}

		/// <summary>
		/// Least-squares plane Z = A + B*X + C*Y through the points.
		/// </summary>
		public static void CalcLeastSquaresPlane(IList<T3DVector> points, out double A, out double B, out double C)
		{
			double n = points.Count, sx = 0, sy = 0, sz = 0, sxx = 0, syy = 0, sxy = 0, sxz = 0, syz = 0;
			foreach (T3DVector p in points)
			{
				sx += p.X; sy += p.Y; sz += p.Z;
				sxx += p.X * p.X; syy += p.Y * p.Y; sxy += p.X * p.Y;
				sxz += p.X * p.Z; syz += p.Y * p.Z;
			}
			double det = Det3x3(n, sx, sy, sx, sxx, sxy, sy, sxy, syy);
			if (det == 0)
			{
				A = n == 0 ? 0 : sz / n;
				B = C = 0;
				return;
			}
			A = Det3x3(sz, sx, sy, sxz, sxx, sxy, syz, sxy, syy) / det;
			B = Det3x3(n, sz, sy, sx, sxz, sxy, sy, syz, syy) / det;
			C = Det3x3(n, sx, sz, sx, sxx, sxz, sy, sxy, syz) / det;
		}
			/// <summary>
		/// Puts into result the polygon whose edges lie distance inside poly's (in plan); a
		/// negative distance grows it outward. Each vertex is where its two moved edges meet.
		/// </summary>
		public static void FindPolygonByOffset(IList<T3DVector> poly, List<T3DVector> result, double distance)
		{
			result.Clear();
			int n = poly.Count;
			if (n < 3)
				return;
			// The inward normal of an anticlockwise edge (dx, dy) is (-dy, dx).
			double sign = PoylgonIsClockwise(poly) ? -1 : 1;
			for (int i = 0; i < n; i++)
			{
				T3DVector prev = poly[(i + n - 1) % n], cur = poly[i], next = poly[(i + 1) % n];
				T3DVector n1 = new T3DVector(-(cur.Y - prev.Y), cur.X - prev.X, 0).Normalized();
				T3DVector n2 = new T3DVector(-(next.Y - cur.Y), next.X - cur.X, 0).Normalized();
				T3DVector bisector = (n1 + n2).Normalized();
				double cos = bisector.DotProduct(n1);
				double step = cos < 1e-6 ? distance : distance / cos;
				result.Add(new T3DVector(cur.X + bisector.X * step * sign, cur.Y + bisector.Y * step * sign, cur.Z));
			}
		}

		/// <summary>
		/// Fits a plane through the points by least perpendicular distance: normal gets the plane's
		/// unit normal and centre the points' mean; returns the mean squared distance from it.
		/// </summary>
		public static double OrthogonalPlaneFit(IList<T3DVector> points, out T3DVector normal, out T3DVector centre)
		{
			centre = CentreOfMass(points) ?? new T3DVector();
			double[,] a = new double[3, 3];
			foreach (T3DVector p in points)
			{
				double[] d = { p.X - centre.X, p.Y - centre.Y, p.Z - centre.Z };
				for (int r = 0; r < 3; r++)
					for (int c = 0; c < 3; c++)
						a[r, c] += d[r] * d[c];
			}
			// Jacobi rotations diagonalise the scatter matrix; the normal is the eigenvector of its
			// smallest eigenvalue.
			double[,] v = { { 1, 0, 0 }, { 0, 1, 0 }, { 0, 0, 1 } };
			for (int sweep = 0; sweep < 50; sweep++)
			{
				for (int p = 0; p < 2; p++)
					for (int q = p + 1; q < 3; q++)
					{
						if (Math.Abs(a[p, q]) < 1e-15)
							continue;
						double theta = (a[q, q] - a[p, p]) / (2 * a[p, q]);
						double t = Math.Sign(theta == 0 ? 1 : theta) / (Math.Abs(theta) + Math.Sqrt(theta * theta + 1));
						double c = 1 / Math.Sqrt(t * t + 1), s = t * c;
						for (int k = 0; k < 3; k++)
						{
							double akp = a[k, p], akq = a[k, q];
							a[k, p] = c * akp - s * akq;
							a[k, q] = s * akp + c * akq;
						}
						for (int k = 0; k < 3; k++)
						{
							double apk = a[p, k], aqk = a[q, k];
							a[p, k] = c * apk - s * aqk;
							a[q, k] = s * apk + c * aqk;
						}
						for (int k = 0; k < 3; k++)
						{
							double vkp = v[k, p], vkq = v[k, q];
							v[k, p] = c * vkp - s * vkq;
							v[k, q] = s * vkp + c * vkq;
						}
					}
			}
			int min = 0;
			for (int i = 1; i < 3; i++)
				if (a[i, i] < a[min, min])
					min = i;
			normal = new T3DVector(v[0, min], v[1, min], v[2, min]).Normalized();
			return points.Count == 0 ? 0 : a[min, min] / points.Count;
		}
	}
}
