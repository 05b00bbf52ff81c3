using System;
using OpenTK;
using QuateLio;

namespace Galmevo.EVLibrary
{
	/// <summary>
	/// A point or direction in world space (X east, Y north, Z up). Add, Sub, Reverse and
	/// Normalized return new vectors; AddVector, SubVector, Scale, Rotate and the Assign methods
	/// change this one.
	/// </summary>
	[Serializable, Calnoza.Utils.IO.XSerializable]
	public class T3DVector : System.Xml.Serialization.IXmlSerializable
	{
		public const double PI_by_2 = Math.PI / 2.0;

		double _X, _Y, _Z;

		public T3DVector()
		{
		}

		public T3DVector(double x, double y, double z)
		{
			_X = x;
			_Y = y;
			_Z = z;
		}

		public T3DVector(T3DVector other)
		{
			AssignData(other);
		}

		public double X { get { return _X; } set { _X = value; } }
		public double Y { get { return _Y; } set { _Y = value; } }
		public double Z { get { return _Z; } set { _Z = value; } }

		/// <summary>
		/// The stored ordinates as they are, for callers that set them one by one.
		/// </summary>
		public double RealX { get { return _X; } set { _X = value; } }
		public double RealY { get { return _Y; } set { _Y = value; } }
		public double RealZ { get { return _Z; } set { _Z = value; } }

		public static T3DVector XUnitVector => new T3DVector(1, 0, 0);
		public static T3DVector YUnitVector => new T3DVector(0, 1, 0);
		public static T3DVector ZUnitVector => new T3DVector(0, 0, 1);

		/// <summary>
		/// Copies another T3DVector, also when it is held as an object.
		/// </summary>
		public void AssignData(object anObj)
		{
			T3DVector other = (T3DVector)anObj;
			_X = other._X;
			_Y = other._Y;
			_Z = other._Z;
		}

		public void AssignValues(double x, double y, double z)
		{
			_X = x;
			_Y = y;
			_Z = z;
		}

		public void Zero()
		{
			_X = _Y = _Z = 0;
		}

		public T3DVector Clone()
		{
			return new T3DVector(this);
		}

		public T3DVector Add(T3DVector v)
		{
			return new T3DVector(_X + v._X, _Y + v._Y, _Z + v._Z);
		}

		public T3DVector Add(double x, double y, double z)
		{
			return new T3DVector(_X + x, _Y + y, _Z + z);
		}

		public static T3DVector Add(T3DVector a, T3DVector b)
		{
			return a.Add(b);
		}

		public T3DVector Sub(T3DVector v)
		{
			return new T3DVector(_X - v._X, _Y - v._Y, _Z - v._Z);
		}

		public void AddVector(T3DVector v)
		{
			_X += v._X;
			_Y += v._Y;
			_Z += v._Z;
		}

		public void SubVector(T3DVector v)
		{
			_X -= v._X;
			_Y -= v._Y;
			_Z -= v._Z;
		}

		public void Scale(double factor)
		{
			_X *= factor;
			_Y *= factor;
			_Z *= factor;
		}

		public T3DVector Reverse()
		{
			return new T3DVector(-_X, -_Y, -_Z);
		}

		public double Magnitude()
		{
			return Math.Sqrt(MagnitudeSqr());
		}

		public double MagnitudeSqr()
		{
			return _X * _X + _Y * _Y + _Z * _Z;
		}

		/// <summary>Length in plan (X and Y only).</summary>
		public double Magnitude2D()
		{
			return Math.Sqrt(_X * _X + _Y * _Y);
		}

		public static double MagnitudeSqr(T3DVector v)
		{
			return v.MagnitudeSqr();
		}

		/// <summary>
		/// The unit vector in this direction; a zero vector stays zero.
		/// </summary>
		public T3DVector Normalized()
		{
			double m = Magnitude();
			return m == 0 ? new T3DVector() : new T3DVector(_X / m, _Y / m, _Z / m);
		}

		public void Normalize()
		{
			AssignData(Normalized());
		}

		public double DotProduct(T3DVector v)
		{
			return _X * v._X + _Y * v._Y + _Z * v._Z;
		}

		public static double DotProduct(T3DVector a, T3DVector b)
		{
			return a.DotProduct(b);
		}

		public T3DVector CrossProduct(T3DVector v)
		{
			return new T3DVector(_Y * v._Z - _Z * v._Y, _Z * v._X - _X * v._Z, _X * v._Y - _Y * v._X);
		}

		public static T3DVector CrossProduct(T3DVector a, T3DVector b)
		{
			return a.CrossProduct(b);
		}

		public static double Distance3D(T3DVector a, T3DVector b)
		{
			return a.Sub(b).Magnitude();
		}

		/// <summary>
		/// Distance in plan, Z ignored.
		/// </summary>
		/// <summary>
		/// Whether the other vector lies within tolerance of this one.
		/// </summary>
		public bool Equals(T3DVector v, double tolerance)
		{
			return v != null && Distance3D(this, v) <= tolerance;
		}

		/// <summary>
		/// The length of the difference with another vector (their distance apart).
		/// </summary>
		public double MagnOfDifference(T3DVector v)
		{
			return Distance3D(this, v);
		}

		public static double Distance2D(T3DVector a, T3DVector b)
		{
			double dx = a._X - b._X, dy = a._Y - b._Y;
			return Math.Sqrt(dx * dx + dy * dy);
		}

		public double Distance3D(T3DVector v)
		{
			return Distance3D(this, v);
		}

		public double Distance2D(T3DVector v)
		{
			return Distance2D(this, v);
		}

		/// <summary>
		/// Bearing in plan: clockwise from north (+Y), in radians from -PI to PI.
		/// </summary>
		public double HorzAngle()
		{
			return Math.Atan2(_X, _Y);
		}

		/// <summary>
		/// Angle from straight up (+Z), 0 to PI; a horizontal vector gives PI/2.
		/// </summary>
		public double VertAngle()
		{
			double m = Magnitude();
			return m == 0 ? 0 : Math.Acos(Math.Max(-1, Math.Min(1, _Z / m)));
		}

		/// <summary>
		/// Rotates this vector about an axis through the origin by angle radians, anticlockwise
		/// looking down the axis (right-hand rule).
		/// </summary>
		public void Rotate(T3DVector axis, double angle)
		{
			T3DVector k = axis.Normalized();
			double c = Math.Cos(angle), s = Math.Sin(angle);
			T3DVector kxv = k.CrossProduct(this);
			double kv = k.DotProduct(this) * (1 - c);
			AssignValues(_X * c + kxv._X * s + k._X * kv, _Y * c + kxv._Y * s + k._Y * kv, _Z * c + kxv._Z * s + k._Z * kv);
		}

		/// <summary>
		/// The point a fraction alpha of the way from a to b (alpha 0 gives a, 1 gives b).
		/// </summary>
		public static T3DVector FindIntermediate(T3DVector a, T3DVector b, double alpha)
		{
			return new T3DVector(a._X + (b._X - a._X) * alpha, a._Y + (b._Y - a._Y) * alpha, a._Z + (b._Z - a._Z) * alpha);
		}

		/// <summary>
		/// As FindIntermediate, alpha taken anywhere on the infinite line through a and b.
		/// </summary>
		public static T3DVector FindIntermediateFull(T3DVector a, T3DVector b, double alpha)
		{
			return FindIntermediate(a, b, alpha);
		}

		/// <summary>
		/// The point at distance step from a towards b; a equal to b gives a copy of a.
		/// </summary>
		public static T3DVector FindIntermediateAtStep(T3DVector a, T3DVector b, double step)
		{
			double d = Distance3D(a, b);
			return d == 0 ? new T3DVector(a) : FindIntermediate(a, b, step / d);
		}

		/// <summary>
		/// The projection of v onto the direction of onto.
		/// </summary>
		public static T3DVector Project(T3DVector v, T3DVector onto)
		{
			double m = onto.MagnitudeSqr();
			return m == 0 ? new T3DVector() : onto * (v.DotProduct(onto) / m);
		}

		public static T3DVector FromVector3(Vector3 v)
		{
			return new T3DVector(v.X, v.Y, v.Z);
		}

		public Vector3 ToVector3()
		{
			return new Vector3((float)_X, (float)_Y, (float)_Z);
		}

		public SoundLocation ToSoundLocation()
		{
			return new SoundLocation(_X, _Y, _Z);
		}

		public static T3DVector operator +(T3DVector a, T3DVector b) => a.Add(b);
		public static T3DVector operator -(T3DVector a, T3DVector b) => a.Sub(b);
		public static T3DVector operator -(T3DVector a) => a.Reverse();
		public static T3DVector operator *(T3DVector a, double f) => new T3DVector(a._X * f, a._Y * f, a._Z * f);
		public static T3DVector operator *(double f, T3DVector a) => a * f;
		public static T3DVector operator /(T3DVector a, double f) => new T3DVector(a._X / f, a._Y / f, a._Z / f);

		public override string ToString()
		{
			return string.Format("{0:F3}, {1:F3}, {2:F3}", _X, _Y, _Z);
		}
	
		System.Xml.Schema.XmlSchema System.Xml.Serialization.IXmlSerializable.GetSchema() => null;

		public void ReadXml(System.Xml.XmlReader reader)
		{
			Calnoza.Utils.IO.XmlExtendedReader xreader = (Calnoza.Utils.IO.XmlExtendedReader)reader;
			_X = xreader.ReadDouble("X", 0);
			_Y = xreader.ReadDouble("Y", 0);
			_Z = xreader.ReadDouble("Z", 0);
		}

		public void WriteXml(System.Xml.XmlWriter writer)
		{
			Calnoza.Utils.IO.XmlExtendedWriter xwriter = (Calnoza.Utils.IO.XmlExtendedWriter)writer;
			xwriter.WriteValue("X", _X);
			xwriter.WriteValue("Y", _Y);
			xwriter.WriteValue("Z", _Z);
		}
	}
}
