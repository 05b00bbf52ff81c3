using System;

namespace Galmevo.EVLibrary
{
	/// <summary>
	/// A 4x4 affine transform built as a sequence: each Translate, Rotate or Scale call applies
	/// after those before it. Rotations are right-handed (anticlockwise looking down the axis).
	/// ReadyToUse must be called after building, before Invert or ApplyInversion.
	/// </summary>
	[Serializable]
	public class T3DTransform
	{
		double[,] _Matrix = Identity();
		double[,] _Inverse = Identity();

		static double[,] Identity()
		{
			return new double[,] { { 1, 0, 0, 0 }, { 0, 1, 0, 0 }, { 0, 0, 1, 0 }, { 0, 0, 0, 1 } };
		}

		void Append(double[,] op)
		{
			double[,] result = new double[4, 4];
			for (int r = 0; r < 4; r++)
				for (int c = 0; c < 4; c++)
					for (int k = 0; k < 4; k++)
						result[r, c] += op[r, k] * _Matrix[k, c];
			_Matrix = result;
		}

		public void Translate(double x, double y, double z)
		{
			Append(new double[,] { { 1, 0, 0, x }, { 0, 1, 0, y }, { 0, 0, 1, z }, { 0, 0, 0, 1 } });
		}

		public void Translate(T3DVector offset)
		{
			Translate(offset.X, offset.Y, offset.Z);
		}

		public void Scale(double sx, double sy, double sz)
		{
			Append(new double[,] { { sx, 0, 0, 0 }, { 0, sy, 0, 0 }, { 0, 0, sz, 0 }, { 0, 0, 0, 1 } });
		}

		public void RotateAboutX(double angle)
		{
			double c = Math.Cos(angle), s = Math.Sin(angle);
			Append(new double[,] { { 1, 0, 0, 0 }, { 0, c, -s, 0 }, { 0, s, c, 0 }, { 0, 0, 0, 1 } });
		}

		public void RotateAboutY(double angle)
		{
			double c = Math.Cos(angle), s = Math.Sin(angle);
			Append(new double[,] { { c, 0, s, 0 }, { 0, 1, 0, 0 }, { -s, 0, c, 0 }, { 0, 0, 0, 1 } });
		}

		public void RotateAboutZ(double angle)
		{
			double c = Math.Cos(angle), s = Math.Sin(angle);
			Append(new double[,] { { c, -s, 0, 0 }, { s, c, 0, 0 }, { 0, 0, 1, 0 }, { 0, 0, 0, 1 } });
		}

		/// <summary>
		/// Rotates into the frame of three orthonormal axes: each axis maps to X, Y and Z.
		/// </summary>
		internal void ChangeBasis(T3DVector xAxis, T3DVector yAxis, T3DVector zAxis)
		{
			Append(new double[,] { { xAxis.X, xAxis.Y, xAxis.Z, 0 }, { yAxis.X, yAxis.Y, yAxis.Z, 0 }, { zAxis.X, zAxis.Y, zAxis.Z, 0 }, { 0, 0, 0, 1 } });
		}

		/// <summary>
		/// Works out the inverse, used by Invert and ApplyInversion.
		/// </summary>
		public void ReadyToUse()
		{
			// The upper 3x3 is inverted through its adjugate; the translation is undone after it.
			double[,] m = _Matrix;
			double det = m[0, 0] * (m[1, 1] * m[2, 2] - m[1, 2] * m[2, 1])
				- m[0, 1] * (m[1, 0] * m[2, 2] - m[1, 2] * m[2, 0])
				+ m[0, 2] * (m[1, 0] * m[2, 1] - m[1, 1] * m[2, 0]);
			double[,] inv = Identity();
			if (det == 0)
			{
				_Inverse = inv;
				return;
			}
			for (int r = 0; r < 3; r++)
				for (int c = 0; c < 3; c++)
				{
					int r1 = (c + 1) % 3, r2 = (c + 2) % 3, c1 = (r + 1) % 3, c2 = (r + 2) % 3;
					inv[r, c] = (m[r1, c1] * m[r2, c2] - m[r1, c2] * m[r2, c1]) / det;
				}
			for (int r = 0; r < 3; r++)
				inv[r, 3] = -(inv[r, 0] * m[0, 3] + inv[r, 1] * m[1, 3] + inv[r, 2] * m[2, 3]);
			_Inverse = inv;
		}

		static T3DVector Apply(double[,] m, T3DVector v)
		{
			return new T3DVector(
				m[0, 0] * v.X + m[0, 1] * v.Y + m[0, 2] * v.Z + m[0, 3],
				m[1, 0] * v.X + m[1, 1] * v.Y + m[1, 2] * v.Z + m[1, 3],
				m[2, 0] * v.X + m[2, 1] * v.Y + m[2, 2] * v.Z + m[2, 3]);
		}

		public T3DVector Transform(T3DVector v)
		{
			return Apply(_Matrix, v);
		}

		public T3DVector Invert(T3DVector v)
		{
			return Apply(_Inverse, v);
		}

		public void ApplyTransform(T3DVector v)
		{
			v.AssignData(Transform(v));
		}

		public void ApplyInversion(T3DVector v)
		{
			v.AssignData(Invert(v));
		}
	}
}
