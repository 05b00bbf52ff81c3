using System;

namespace Galmevo.EVLibrary.Classes
{
	public class SimpleTriangle
	{
		/// <summary>
		/// Threshold below which divisors are treated as zero to avoid unstable division.
		/// </summary>
		const double SMALL_DIVISOR = 0.00001;

		public T3DVector _p1 = null;
		public T3DVector _p2 = null;
		public T3DVector _p3 = null;

		public SimpleTriangle()
		{
		}

		public SimpleTriangle(T3DVector p1, T3DVector p2, T3DVector p3)
		{
			_p1 = p1;
			_p2 = p2;
			_p3 = p3;
		}

		public SimpleTriangle(D4Vertex p1, D4Vertex p2, D4Vertex p3)
		{
			_p1 = D4Vertex.ToT3DVector(p1);
			_p2 = D4Vertex.ToT3DVector(p2);
			_p3 = D4Vertex.ToT3DVector(p3);
		}

		public T3DVector MidPoint
		{
			get { return new T3DVector((_p1.X + _p2.X + _p3.X) / 3.0, (_p1.Y + _p2.Y + _p3.Y) / 3.0, (_p1.Z + _p2.Z + _p3.Z) / 3.0); }
		}

		public T3DVector Normal
		{
			get
			{
				// The determinants give the components of (p2-p1)×(p3-p1); vertex order sets which
				// side the normal faces.
				return new T3DVector(
				  EVGeometricAlgor.Det3x3(1, _p1.Y, _p1.Z, 1, _p2.Y, _p2.Z, 1, _p3.Y, _p3.Z),
				  EVGeometricAlgor.Det3x3(_p1.X, 1, _p1.Z, _p2.X, 1, _p2.Z, _p3.X, 1, _p3.Z),
				  EVGeometricAlgor.Det3x3(_p1.X, _p1.Y, 1, _p2.X, _p2.Y, 1, _p3.X, _p3.Y, 1)).Normalized();
			}
		}

		public T3DVector CircumCentre
		{
			get
			{
				T3DVector result;
				// Twice the squared cross product of two edges; near zero means a degenerate
				// triangle, for which the centroid is returned.
				double n = 2 * T3DVector.CrossProduct((_p1 - _p2), (_p2 - _p3)).MagnitudeSqr();
				if (Math.Abs(n) < SMALL_DIVISOR)
					return MidPoint;

				// Barycentric weights of the circumcentre; s1+s2+s3 is 1.
				double s1 = T3DVector.MagnitudeSqr(_p2 - _p3) * T3DVector.DotProduct((_p1 - _p2), (_p1 - _p3)) / n;
				double s2 = T3DVector.MagnitudeSqr(_p3 - _p1) * T3DVector.DotProduct((_p2 - _p1), (_p2 - _p3)) / n;
				double s3 = T3DVector.MagnitudeSqr(_p1 - _p2) * T3DVector.DotProduct((_p3 - _p1), (_p3 - _p2)) / n;
				result = s1 * _p1 + s2 * _p2 + s3 * _p3;
				return result;
			}
		}
		
		public double CircumRadius
		{
			get
			{
				double a = T3DVector.Distance3D(_p1, _p2);
				double b = T3DVector.Distance3D(_p2, _p3);
				double c = T3DVector.Distance3D(_p3, _p1);
				// Heron's product; for a degenerate triangle it is zero and the radius divides by
				// zero.
				double d = (b + c - a) * (c + a - b) * (a + b - c);
				double s = a + b + c;
				return (a * b * c) / Math.Sqrt(s * d);
			}
		}

		public double Area
		{
			get
			{
				double a = T3DVector.Distance3D(_p1, _p2);
				double b = T3DVector.Distance3D(_p2, _p3);
				double c = T3DVector.Distance3D(_p3, _p1);
				double d = (b + c - a) * (c + a - b) * (a + b - c);
				double s = a + b + c;
				// Heron's formula rearranged; for sides 3, 4, 5: s=12, d=96, e=√8/2≈1.414, area =
				// 6.
				double e = Math.Sqrt(d / s) / 2;
				return e * s / 2;
			}
		}

		public SimplePlane ToSimplePlane()
		{
			return new SimplePlane(Normal, _p1);
		}

		public double InternalAngle(int vertex)
		{
			// Vertex 0 is p1; any value other than 0 or 1 is treated as p3.
			if (vertex == 0)
				return Math.Acos(T3DVector.DotProduct((_p2 - _p1).Normalized(), (_p3 - _p1).Normalized()));
			else if (vertex == 1)
				return Math.Acos(T3DVector.DotProduct((_p3 - _p2).Normalized(), (_p1 - _p2).Normalized()));
			else
				return Math.Acos(T3DVector.DotProduct((_p1 - _p3).Normalized(), (_p2 - _p3).Normalized()));
		}


		public bool VecIntercept(PolarVector Vec, T3DVector IntP, bool forwardOnly = true)
		{
			// outputs:
			//  Intp   = is the intercept
			//  false is returned if no intercept exists (i.e Parallel lines).
			//
			T3DVector Normal = this.Normal;
			// Dot of the plane normal with the ray direction; zero means the ray is parallel to
			// the face.
			double t0 = Normal.X * Vec.a + Normal.Y * Vec.b + Normal.Z * Vec.c;

			if (Math.Abs(t0) < SMALL_DIVISOR)    // Line is Parallel to Faces
				return false;

			double d = Normal.X * _p1.X + Normal.Y * _p1.Y + Normal.Z * _p1.Z;
			double t1 = (d - Normal.X * Vec.StartPt.X - Normal.Y * Vec.StartPt.Y - Normal.Z * Vec.StartPt.Z) / t0;
			if (forwardOnly && t1 < 0) // intercept in negative direction
				return false;

			// The caller's IntP is overwritten in place, so it must be non-null before the call.
			IntP.AssignValues(Vec.StartPt.X + Vec.a * t1, Vec.StartPt.Y + Vec.b * t1, Vec.StartPt.Z + Vec.c * t1);
			return true;
		}

		public void GetBarycentricCoordinates(T3DVector p, out double u, out double v, out double w)
		{
			T3DVector vAB = T3DVector.CrossProduct(_p2 - _p1, _p3 - _p1);
			T3DVector vA = T3DVector.CrossProduct(_p3 - _p2, p - _p2);
			T3DVector vB = T3DVector.CrossProduct(_p1 - _p3, p - _p3);
			T3DVector vC = T3DVector.CrossProduct(_p2 - _p1, p - _p1);

			// A degenerate triangle leaves all three weights zero.
			u = v = w = 0;

			double uDivisor = vAB.MagnitudeSqr();
			if (Math.Abs(uDivisor) < 0.0001)
				return;
			// u, v and w weight p1, p2 and p3 and sum to 1 for points in the plane.
			u = T3DVector.DotProduct(vAB, vA) / uDivisor;
			v = T3DVector.DotProduct(vAB, vB) / uDivisor;
			w = T3DVector.DotProduct(vAB, vC) / uDivisor;
		}

		public bool IsWithin(T3DVector p)
		{
			double u, v, w;
			GetBarycentricCoordinates(p, out u, out v, out w);
			// Only u, v and their sum are tested, which is the same as requiring w >= 0.
			return u >= 0 && v >= 0 && u + v <= 1;
		}

		public bool IsWithin(T3DVector p, int edge)
		{
			double u, v, w;
			GetBarycentricCoordinates(p, out u, out v, out w);
			if (edge == 0)
				return w >= 0;
			else if (edge == 1)
				return u >= 0;
			else
				return v >= 0;
		}

		public bool IsWithin(T3DVector p, out int edge)
		{
			double u, v, w;
			GetBarycentricCoordinates(p, out u, out v, out w);
			if (u >= 0 && v >= 0 && w >= 0)
			{
				edge = -1;
				return true;
			}
			// Reports one violated edge; w checks edge p1-p2 as 0, u checks edge p2-p3 as 1,
			// otherwise edge p3-p1 as 2.
			if (w < 0)
				edge = 0;
			else if (u < 0)
				edge = 1;
			else
				edge = 2;
			return false;
		}

		/// <summary>
		/// Find the line of intersection of the plane with a triangle.
		/// </summary>
		/// <param name="plane">the plane</param>
		/// <param name="pointOnLine">a point on the line of intersection</param>
		/// <param name="lineVector">the direction of the line of intersection</param>
		/// <returns>0 means interscetion found, 1 means co-incident, 2 means no intersection (parallel)</returns>
		public int FindIntersectionWithPlane(SimplePlane plane, out T3DVector pointOnLine, out T3DVector lineVector)
		{
			return ToSimplePlane().Intersect3DPlane(plane, out pointOnLine, out lineVector);
		}

		/// <summary>
		/// Find the intersection of the plane with one of the edges.
		/// </summary>
		/// <param name="plane">the plane to intersect with</param>
		/// <param name="edge">the edge number the intersection was found on 0, 1, or 2</param>
		/// <returns>null for no intersection otherwise the point of intersection</returns>
		public T3DVector FindIntersectionWhichEdgeWithPlane(SimplePlane plane, out int edge)
		{
			T3DVector p;
			edge = 0;
			// Edges are tried in order 0, 1, 2 and the first hit wins, so a plane through a vertex
			// reports the lower edge.
			while (edge < 3)
			{
				p = FindIntersectionEdgeWithPlane(plane, edge);
				if (p != null)
					return p;
				edge++;
			}
			return null;
		}

		public T3DVector FindIntersectionWhichEdgeWithPlane(SimplePlane plane, int notEdge, out int edge)
		{
			T3DVector p;
			edge = 0;
			while (edge < 3)
			{
				// Skipping notEdge lets a caller find the exit edge after entering through a known
				// edge.
				if (edge != notEdge)
				{
					p = FindIntersectionEdgeWithPlane(plane, edge);
					if (p != null)
						return p;
				}
				edge++;
			}
			return null;
		}

		/// <summary>
		/// Find the contour line where the mesh intercepts a z=level plane.
		/// </summary>
		/// <param name="level">the Z level to find intercepts for</param>
		/// <param name="p1">intercept 1</param>
		/// <param name="p2">intercept 2</param>
		/// <returns>true on success, false for a horizontal triangle (one of the vertices would have handled this triangle)</returns>
		/// <remarks>
		/// Each triangle can have a maximum of 2 intercepts with any contour.  The calling code should also do a similar
		/// check but on the edges. For simplicity this code does a check on the vertices and then 3 edges but this creates
		/// some duplication in calculation.
		/// </remarks>
		public bool FindContourLevel(double level, out T3DVector p1, out T3DVector p2)
		{
			p1 = p2 = null;
			// A level through a vertex is found on both adjoining edges, so p1 and p2 can be the
			// same point.
			if (IntCheck(_p1, _p2, level, out T3DVector p))
				p1 = p;                    // Intercept with Vert and P1
			if (IntCheck(_p2, _p3, level, out T3DVector p32))
			{
				if (p1 == null)
					p1 = p32;                  // Intercept with Vert and P2
				else
				{
					p2 = p32;
					return true;
				}
			}
			if (IntCheck(_p3, _p1, level, out T3DVector p31))
			{
				if (p1 == null)
					p1 = p31;                  // Intercept with Vert and P2
				else
				{
					p2 = p31;
					return true;
				}
			}
			return false;
		}

		// Helper function for FindContourLevel
		// Checks if p1 and p2 intercept the level plane.
		// intcept is p in case of success.
		private bool IntCheck(T3DVector p1, T3DVector p2, double level, out T3DVector p)
		{
			p = null;
			// Exact equality: an edge at constant height never yields an intercept, even when it
			// lies on the level.
			if (p1.Z == p2.Z)                // zone lines, they do not intercept
				return false;
			if (level < Math.Min(p1.Z, p2.Z) || level > Math.Max(p1.Z, p2.Z))
				return false;
			// Fraction along the edge; p1.Z=0, p2.Z=10, level 4 gives alpha 0.4.
			double alpha = (level - p1.Z) / (p2.Z - p1.Z);
			p = new T3DVector(p1.X + alpha * (p2.X - p1.X), p1.Y + alpha * (p2.Y - p1.Y), p1.Z + alpha * (p2.Z - p1.Z));
			return true;
		}

		/// <summary>
		/// Find the intersection point of this triangle with a plane.
		/// </summary>
		/// <param name="plane">the plane to intersect with</param>
		/// <param name="edge">the edge number this triangle is to check</param>
		/// <returns>null for no interecept otherwise tne triangle to plane intersection point</returns>
		private T3DVector FindIntersectionEdgeWithPlane(SimplePlane plane, int edge)
		{
			T3DVector ip;

			switch (edge)
			{
				case 0:
					if (plane.Intersect3DSegment(_p1, _p2, true, out ip) != 0)
						return null;
					return ip;
				case 1:
					if (plane.Intersect3DSegment(_p2, _p3, true, out ip) != 0)
						return null;
					return ip;
				case 2:
					if (plane.Intersect3DSegment(_p3, _p1, true, out ip) != 0)
						return null;
					return ip;
				default:
					throw new ArgumentException("edge must be between 0 and 2");
			}
		}

	}
}
