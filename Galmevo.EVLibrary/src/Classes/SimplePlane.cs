using System;

namespace Galmevo.EVLibrary.Classes
{
	/// <summary>
	/// Plane stored as a unit normal and a point on it; every constructor rejects a normal shorter
	/// than MinMagnitude after normalising.
	/// </summary>
	public class SimplePlane
	{
		public static double MinMagnitude = 0.001;

		readonly T3DVector _Normal;
		readonly T3DVector _PointOnPlane = null;

		/// <summary>
		/// Initializes a new instance of the <see cref="T:SimplePlane"/> class.
		/// </summary>
		/// <param name="normal">The normal to the plane</param>
		/// <param name="pointOnPlane">Any point on the plane</param>
		/// <exception cref="T:System.ArgumentNullException">Thrown if either the normal or point on plane are null</exception>
		/// <exception cref="T:System.ArgumentException">Thrown if the magnitude of the normal is less than <see cref="MinMagnitude"/></exception>
		public SimplePlane(T3DVector normal, T3DVector pointOnPlane)
		{
			if (normal == null)
				throw new ArgumentNullException("normal cannot be null");
			_Normal = normal.Normalized();
			// Normalising a zero vector is checked by magnitude afterwards, so the null check must
			// come first but the length check follows Normalized.
			if (_Normal.Magnitude() < MinMagnitude)
				throw new ArgumentException("Normal cannot be zero length");
			if (pointOnPlane == null)
				throw new ArgumentNullException("pointOnPlane cannot be null");
			_PointOnPlane = pointOnPlane;
		}

		public SimplePlane(double a, double b, double c, double d)
		{
			_Normal = new T3DVector(a, b, c).Normalized();
			if (_Normal.Magnitude() < MinMagnitude)
				throw new ArgumentException("Normal cannot be zero length");
			// Picks the axis intercept of ax+by+cz+d=0 on the first usable axis; for 0,0,2,-4 the
			// point is (0,0,2).
			if (Math.Abs(c) > 0.00000001)
				_PointOnPlane = new T3DVector(0, 0, -d / c);
			else if (Math.Abs(b) > 0.00000001)
				_PointOnPlane = new T3DVector(0, -d / b, 0);
			else
				_PointOnPlane = new T3DVector(-d / a, 0, 0);
		}

		public SimplePlane(T3DVector p1, T3DVector p2, T3DVector p3)
		{
			// Cross product of two edges; nearly collinear points give a tiny normal and are
			// rejected.
			_Normal = T3DVector.CrossProduct(p2 - p1, p3 - p1).Normalized();
			if (_Normal.Magnitude() < MinMagnitude)
				throw new ArgumentException("p1, p2, p3 are co-incident or co-linear");
			_PointOnPlane = p1;
		}

		public T3DVector Normal
		{
			get { return _Normal; }
		}

		public T3DVector PointOnPlane
		{
			get { return _PointOnPlane; }
		}

		public double D
		{
			// Plane constant for n·p + D = 0 with the unit normal; normal (0,0,1) through (0,0,2)
			// gives D = -2.
			get { return -T3DVector.DotProduct(_Normal, _PointOnPlane); }
		}

		public T3DVector UpVector
		{
			get
			{
				T3DVector vUp = SteepestBasisVector;
				if (vUp == null)
					return T3DVector.YUnitVector;
				else if (vUp.Z < 0)
					return vUp.Reverse();
				else
					return vUp;
			}
		}

		/// <summary>
		/// The horizontal direction pointing up the plane
		/// </summary>
		public T3DVector SteepestBasisVector
		{
			get
			{
				double a = _Normal.X;
				double b = _Normal.Y;
				double c = _Normal.Z;
				// m is the squared horizontal length of the normal; near zero means the plane is
				// horizontal.
				double m = a * a + b * b;
				if (Math.Abs(m) < 0.00001)
					return null;
				if (Math.Abs(c) < 0.00001)
					return new T3DVector(0, 0, -1);
				// Perpendicular to the normal, since a·a + b·b + (-m/c)·c = 0; not normalised.
				return new T3DVector(a, b, -m / c);
			}
		}

		public T3DVector HorizontalBasisVector
		{
			get
			{
				double a = _Normal.X;
				double b = _Normal.Y;
				double c = _Normal.Z;
				double m = a * a + b * b;
				if (Math.Abs(m) < 0.00001)
					return null;
				// Horizontal direction in the plane, perpendicular to the normal's horizontal
				// part; not normalised.
				return new T3DVector(b, -a, 0);
			}
		}

		public void FindTwoOrthogonalVectors(out T3DVector v1, out T3DVector v2)
		{
			double a = _Normal.X;
			double b = _Normal.Y;
			double c = _Normal.Z;
			double m = a * a + b * b;
			if (Math.Abs(m) < 0.00001)
			{
				v1 = T3DVector.XUnitVector;
				v2 = T3DVector.YUnitVector;
				return;
			}
			v1 = new T3DVector(b, -a, 0).Normalized();
			if (Math.Abs(c) < 0.00001)
				v2 = new T3DVector(0, 0, -1);
			else
				v2 = new T3DVector(a, b, -m / c).Normalized();
		}

		public T3DVector ProjectPointOnPlane(T3DVector p)
		{
			// Dividing by n·n keeps the result right even if the normal were not unit length,
			// though here it always is.
			double t = (T3DVector.DotProduct(p, _Normal) + D) / T3DVector.DotProduct(_Normal, _Normal);

			return p - t * _Normal;
		}

		public double DistancePointToPlane(T3DVector p)
		{
			double d = (T3DVector.DotProduct(p, _Normal) + D) / T3DVector.DotProduct(_Normal, _Normal);
			// Signed distance: positive on the side the normal points to.
			return d;
		}

		public int Intersect3DPlane(SimplePlane plane, out T3DVector pointOnLine, out T3DVector lineVector)
		{
			return intersect3D_2Planes(this, plane, out pointOnLine, out lineVector);
		}

		public int Intersect3DSegment(T3DVector p0, T3DVector p1, bool inSegmentOnly, out T3DVector intP)
		{
			return intersect3D_SegmentPlane(p0, p1, this, inSegmentOnly, out intP);
		}

		/// <summary>
		/// This makes a transform that can be transformed by first applying
		/// the transform (a translation) then apply rotations about Z and then
		/// X to transform the plane into the xy plane with the normal upwards.
		/// </summary>
		/// <returns>a transformation object</returns>
		public T3DTransform MakeTransform()
		{
			return MakeTransform(_Normal, _PointOnPlane);
		}

		static T3DTransform MakeTransform(T3DVector normal, T3DVector pointOnPlane)
		{
			// Named isVertical but true when the normal is nearly parallel to Z, in which case
			// only the translation is applied.
			bool isVertical = Math.Abs(1.0 - Math.Abs(normal.Normalized().DotProduct(T3DVector.ZUnitVector))) < 0.01;
			T3DTransform result = new T3DTransform();
			result.Translate(pointOnPlane.Reverse());
			if (!isVertical)
			{
				result.RotateAboutZ(normal.HorzAngle());
				result.RotateAboutX(normal.VertAngle());
			}
			result.ReadyToUse();
			return result;
		}

		/// <summary>
		/// Compute the line of intersection of 2 simple planes.
		/// Returns zero for success, 1 if they are the same plane or 2 if the planes are parallel and distinct.
		/// </summary>
		/// <param name="plane1">the first plane</param>
		/// <param name="plane2">the second plane</param>
		/// <param name="pointOnLine">a point on the line of intersection</param>
		/// <param name="lineVector">the line vector/direction</param>
		/// <returns>0 on success, 1 if the planes are the same, 2 if the planes are parallel and distinct</returns>
		/// <remarks>
		/// Assumes that normal vectors are normalized
		/// </remarks>
		static int intersect3D_2Planes(SimplePlane plane1, SimplePlane plane2, out T3DVector pointOnLine, out T3DVector lineVector)
		{
			lineVector = T3DVector.CrossProduct(plane1.Normal, plane2.Normal);
			double x = lineVector.X >= 0 ? lineVector.X : -lineVector.X;
			double y = lineVector.Y >= 0 ? lineVector.Y : -lineVector.Y;
			double z = lineVector.Z >= 0 ? lineVector.Z : -lineVector.Z;
			// Sum of absolute components near zero means parallel normals; the point-offset test
			// then separates coincident from distinct planes.
			if (x + y + z < 0.00001)
			{
				pointOnLine = null;
				T3DVector dv = plane2.PointOnPlane - plane1.PointOnPlane;
				if (T3DVector.DotProduct(plane1.Normal, dv) != 0)
					return 2;
				else
					return 1;
			}

			// Greatest direction...
			int mx;
			// Sets the coordinate on the largest line-direction axis to zero, where the division
			// by that component is most stable.
			if (x > y)
				mx = (x > z) ? 1 : 3;
			else
				mx = (y > z) ? 2 : 3;

			double d1 = plane1.D;
			double d2 = plane2.D;

			switch (mx)
			{
				case 1:
					pointOnLine = new T3DVector(0,
						(d2 * plane1.Normal.Z - d1 * plane2.Normal.Z) / lineVector.X,
						(d1 * plane2.Normal.Y - d2 * plane1.Normal.Y) / lineVector.X);
					break;
				case 2:
					pointOnLine = new T3DVector(
						(d1 * plane2.Normal.Z - d2 * plane1.Normal.Z) / lineVector.Y, 0,
						(d2 * plane1.Normal.X - d1 * plane2.Normal.X) / lineVector.Y);
					break;
				default:
					pointOnLine = new T3DVector(
						(d2 * plane1.Normal.Y - d1 * plane2.Normal.Y) / lineVector.Z,
						(d1 * plane2.Normal.X - d2 * plane1.Normal.X) / lineVector.Z, 0);
					break;
			}
			return 0;
		}

		/// <summary>
		/// Intersect a line segment (vector) with the plane
		/// </summary>
		/// <param name="p0">start of segment</param>
		/// <param name="p1">end of segment</param>
		/// <param name="plane">the plane</param>
		/// <param name="inSegmentOnly">true to test if lines segment only. False to treat this line as infinite</param>
		/// <param name="intP">intersection point</param>
		/// <returns>0 on success, 1 on no intersection (maybe line too short, 2 if line is in the plane</returns>
		/// <remarks>
		/// Assume that the normal to the plane is normalized
		/// </remarks>
		static int intersect3D_SegmentPlane(T3DVector p0, T3DVector p1, SimplePlane plane, bool inSegmentOnly, out T3DVector intP)
		{
			T3DVector u = p1 - p0;
			T3DVector w = p0 - plane.PointOnPlane;

			double D = T3DVector.DotProduct(plane.Normal, u);
			double N = -T3DVector.DotProduct(plane.Normal, w);

			// Segment direction nearly perpendicular to the normal means it is parallel to the
			// plane.
			if (Math.Abs(D) < 0.00001)
			{       // segment is parallel to plane
				intP = null;
				if (N != 0)                   // segment is not in plane
					return 1;
				else
					return 2;                  // segment is in the plane
			}
			// they are not parallel
			// compute intersect param
			double sI = N / D;
			// With inSegmentOnly false any parameter is accepted, giving an intersection with the
			// infinite line.
			if (inSegmentOnly)
			{
				if (sI < 0 || sI > 1)                // no intersect
				{
					intP = null;
					return 1;
				}
			}
			intP = p0 + sI * u;                  // compute the intersection point
			return 0;
		}
	}
}
