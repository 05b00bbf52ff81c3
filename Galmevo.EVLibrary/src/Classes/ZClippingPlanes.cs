/*
 * Holds a Z band and tests points or trims segments against it, with the bounds excluded in the
 * point tests.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Galmevo.EVLibrary.Classes
{
	public class ZClippingPlanes
	{
		readonly double _Min;
		readonly double _Max;

		/// <summary>
		/// Both bounds stay 0 here, so Within is false for every point.
		/// </summary>
		public ZClippingPlanes()
		{
			
		}

		public ZClippingPlanes(double min, double max)
		{
			// Arguments given in either order give the same band.
			_Min = Math.Min(min, max);
			_Max = Math.Max(min, max);
		}

		/// <summary>
		/// Returns false with null outputs when both ends lie on the same outer side; otherwise it
		/// copies the ends and moves any end outside onto the bound by interpolation. With band
		/// 0..10, p1.Z=-5 and p2.Z=5, alpha is (0+5)/10=0.5, so p3 lands at the midpoint with Z 0.
		/// </summary>
		public bool ClipLine(T3DVector p1, T3DVector p2, out T3DVector p3, out T3DVector p4)
		{
			if (p1.Z < _Min && p2.Z < _Min)
			{
				p3 = p4 = null;
				return false;
			}
			if (p1.Z > _Max && p2.Z > _Max)
			{
				p3 = p4 = null;
				return false;
			}
			p3 = new T3DVector(p1);
			p4 = new T3DVector(p2);
			if (p1.Z > _Min && p1.Z < _Max && p2.Z > _Min && p2.Z < _Max)
				return true;
			if (p1.Z < _Min)
				p3 = T3DVector.FindIntermediate(p1, p2, (_Min - p1.Z) / (p2.Z - p1.Z));
			if (p2.Z < _Min)
				p4 = T3DVector.FindIntermediate(p1, p2, (_Min - p1.Z) / (p2.Z - p1.Z));
			if (p1.Z > _Max)
				p3 = T3DVector.FindIntermediate(p1, p2, (_Max - p1.Z) / (p2.Z - p1.Z));
			if (p2.Z > _Max)
				p4 = T3DVector.FindIntermediate(p1, p2, (_Max - p1.Z) / (p2.Z - p1.Z));
			return true;
		}

		public bool Within(T3DVector pt)
		{
			return pt.Z > _Min && pt.Z < _Max;
		}

		public bool AllWithin(IEnumerable<T3DVector> pts)
		{
			return pts.All(x => Within(x));
		}
	}
}
