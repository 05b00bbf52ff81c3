/*
 * Three-component double vector whose storage is the public array v, with x, y and z reading and
 * writing indexes 0 to 2. The operators and the static dot and cross products build new instances
 * and leave their operands unchanged.
 */
using System;

namespace Galmevo.EVLibrary.Classes
{
	public class SimpleVector
	{
		public double x { get { return v[0]; } set { v[0] = value; } }
		public double y { get { return v[1]; } set { v[1] = value; } }
		public double z { get { return v[2]; } set { v[2] = value; } }
		public double[] v = new double[3];

		public SimpleVector(double x, double y, double z)
		{
			v[0] = x;
			v[1] = y;
			v[2] = z;
		}

		/// <summary>
		/// The components are copied into this instance's own array, so the two vectors do not
		/// share storage.
		/// </summary>
		public SimpleVector(SimpleVector sv)
			: this(sv.x, sv.y, sv.z)
		{
		}

		public static SimpleVector operator +(SimpleVector a, SimpleVector b)
		{
			return new SimpleVector(a.v[0] + b.v[0], a.v[1] + b.v[1], a.v[2] + b.v[2]);
		}

		public static SimpleVector operator -(SimpleVector a, SimpleVector b)
		{
			return new SimpleVector(a.v[0] - b.v[0], a.v[1] - b.v[1], a.v[2] - b.v[2]);
		}

		public static SimpleVector operator *(double a, SimpleVector b)
		{
			return new SimpleVector(a * b.v[0], a * b.v[1], a * b.v[2]);
		}

		public static double DotProduct(SimpleVector a, SimpleVector b)
		{
			return a.v[0] * b.v[0] + a.v[1] * b.v[1] + a.v[2] * b.v[2];
		}

		public static SimpleVector CrossProduct(SimpleVector a, SimpleVector b)
		{
			// Right-handed cross product: (1,0,0) and (0,1,0) give (0,0,1).
			return new SimpleVector((a.v[1] * b.v[2] - a.v[2] * b.v[1]), (a.v[2] * b.v[0] - a.v[0] * b.v[2]), (a.v[0] * b.v[1] - a.v[1] * b.v[0]));
		}

		public double Magnitude()
		{
			return Math.Sqrt(v[0] * v[0] + v[1] * v[1] + v[2] * v[2]);
		}

		public double MagnitudeSqr()
		{
			// Skips the square root, which is enough when only comparing lengths.
			return v[0] * v[0] + v[1] * v[1] + v[2] * v[2];
		}
	}
}
