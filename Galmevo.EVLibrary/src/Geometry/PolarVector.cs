using System;

namespace Galmevo.EVLibrary
{
	/// <summary>
	/// A directed segment held as a start point, the direction cosines a, b, c and a length.
	/// Angles follow T3DVector: bearing clockwise from north, vertical angle down from +Z.
	/// </summary>
	public class PolarVector
	{
		public T3DVector StartPt = new T3DVector();
		public double a, b, c;
		double _Length;

		public double Length => _Length;

		public void AssignStart(T3DVector start)
		{
			T3DVector end = EndPoint();
			StartPt.AssignData(start);
			AssignEnd(end);
		}

		public void AssignEnd(T3DVector end)
		{
			T3DVector d = end.Sub(StartPt);
			_Length = d.Magnitude();
			if (_Length == 0)
			{
				a = b = c = 0;
				return;
			}
			a = d.X / _Length;
			b = d.Y / _Length;
			c = d.Z / _Length;
		}

		public void AssignFromAngles(double bearing, double vertAngle, double length)
		{
			a = Math.Sin(vertAngle) * Math.Sin(bearing);
			b = Math.Sin(vertAngle) * Math.Cos(bearing);
			c = Math.Cos(vertAngle);
			_Length = length;
		}

		T3DVector EndPoint()
		{
			return new T3DVector(StartPt.X + a * _Length, StartPt.Y + b * _Length, StartPt.Z + c * _Length);
		}

		/// <summary>
		/// Puts the end point into end.
		/// </summary>
		public void GetEndPoint(T3DVector end)
		{
			end.AssignData(EndPoint());
		}

		public double HorzAngle()
		{
			return new T3DVector(a, b, c).HorzAngle();
		}

		public double VertAngle()
		{
			return new T3DVector(a, b, c).VertAngle();
		}
	}
}
