/*
 * An axis-aligned bounding box that grows point by point: the first included point sets both
 * corners and marks the box valid, and each later point widens min and max per axis. Point lists,
 * screen points and other boxes all pass through the single-point Include. Clear zeroes the
 * corners and marks the box invalid, so the next Include starts fresh instead of merging with the
 * origin. The move and inflate methods change the corners directly and leave the valid flag alone.
 */
using System;
using System.Collections.Generic;

namespace Galmevo.EVLibrary
{
	/// <summary>
	/// An axis-aligned box, grown by Include. A cleared box holds nothing and is not Valid until
	/// a point is included.
	/// </summary>
	[Serializable, Calnoza.Utils.IO.XSerializable]
	public class T3DRectPrism : ICloneable, System.Xml.Serialization.IXmlSerializable
	{
		public T3DVector MinPt = new T3DVector();
		public T3DVector MaxPt = new T3DVector();
		/// <summary>
		/// False until the first Include. It tells an empty box from one whose corners really lie
		/// at the origin, since both have zeroed corners.
		/// </summary>
		bool _Valid;

		public T3DRectPrism()
		{
		}

		/// <summary>
		/// Each corner goes through Include, so the two may come in either order: (5,0,0) and
		/// (1,2,3) give Min (1,0,0) and Max (5,2,3).
		/// </summary>
		public T3DRectPrism(T3DVector minPt, T3DVector maxPt)
		{
			Include(minPt);
			Include(maxPt);
		}

		public bool Valid => _Valid;

		public double MinX { get { return MinPt.X; } set { MinPt.X = value; } }
		public double MinY { get { return MinPt.Y; } set { MinPt.Y = value; } }
		public double MinZ { get { return MinPt.Z; } set { MinPt.Z = value; } }
		public double MaxX { get { return MaxPt.X; } set { MaxPt.X = value; } }
		public double MaxY { get { return MaxPt.Y; } set { MaxPt.Y = value; } }
		public double MaxZ { get { return MaxPt.Z; } set { MaxPt.Z = value; } }

		public double XExtent => MaxPt.X - MinPt.X;
		public double YExtent => MaxPt.Y - MinPt.Y;
		public double ZExtent => MaxPt.Z - MinPt.Z;

		/// <summary>
		/// The largest of the three extents.
		/// </summary>
		public double Range()
		{
			// An empty box gives 0 here because its corners are zeroed.
			return Math.Max(XExtent, Math.Max(YExtent, ZExtent));
		}

		public T3DVector Centre()
		{
			return T3DVector.FindIntermediate(MinPt, MaxPt, 0.5);
		}

		public void Clear()
		{
			MinPt.Zero();
			MaxPt.Zero();
			_Valid = false;
		}

		public void Include(T3DVector p)
		{
			if (p == null)
				return;
			if (!_Valid)
			{
				// The first point's values are copied into both corners, so later changes to p do
				// not move the box.
				MinPt.AssignData(p);
				MaxPt.AssignData(p);
				_Valid = true;
				return;
			}
			MinPt.AssignValues(Math.Min(MinPt.X, p.X), Math.Min(MinPt.Y, p.Y), Math.Min(MinPt.Z, p.Z));
			MaxPt.AssignValues(Math.Max(MaxPt.X, p.X), Math.Max(MaxPt.Y, p.Y), Math.Max(MaxPt.Z, p.Z));
		}

		/// <summary>
		/// Includes a screen point, at Z 0.
		/// </summary>
		public void Include(System.Drawing.Point p)
		{
			Include(new T3DVector(p.X, p.Y, 0));
		}

		public void Include(IEnumerable<T3DVector> points)
		{
			foreach (T3DVector p in points)
				Include(p);
		}

		public void Include(T3DRectPrism other)
		{
			// Skipping an invalid box keeps its zeroed corners from pulling the origin into this
			// one.
			if (other == null || !other._Valid)
				return;
			Include(other.MinPt);
			Include(other.MaxPt);
		}

		/// <summary>
		/// Moves the box by offset.
		/// </summary>
		public void Add(T3DVector offset)
		{
			// On an empty box this shifts the zeroed corners, but the box stays invalid, so the
			// next Include overwrites them.
			MinPt.AddVector(offset);
			MaxPt.AddVector(offset);
		}

		/// <summary>
		/// Grows the box by margin on every side.
		/// </summary>
		public void Inflate(double margin)
		{
			InflateX(margin);
			InflateY(margin);
			MinPt.Z -= margin;
			MaxPt.Z += margin;
		}

		public void InflateX(double margin)
		{
			MinPt.X -= margin;
			MaxPt.X += margin;
		}

		public void InflateY(double margin)
		{
			MinPt.Y -= margin;
			MaxPt.Y += margin;
		}

		/// <summary>
		/// Widens the box about its centre to at least the given X extent.
		/// </summary>
		public void EnsureXExtent(double extent)
		{
			// Half the shortfall goes on each side, so the centre stays put: an extent of 4 raised
			// to 10 moves each side out by 3.
			if (XExtent < extent)
				InflateX((extent - XExtent) / 2);
		}

		public void EnsureYExtent(double extent)
		{
			if (YExtent < extent)
				InflateY((extent - YExtent) / 2);
		}


		public void AssignData(T3DRectPrism other)
		{
			MinPt.AssignData(other.MinPt);
			MaxPt.AssignData(other.MaxPt);
			_Valid = other._Valid;
		}

		public object Clone()
		{
			T3DRectPrism result = new T3DRectPrism();
			result.AssignData(this);
			return result;
		}
	
		System.Xml.Schema.XmlSchema System.Xml.Serialization.IXmlSerializable.GetSchema() => null;

		public void ReadXml(System.Xml.XmlReader reader)
		{
			// The cast throws InvalidCastException for any other reader type.
			Calnoza.Utils.IO.XmlExtendedReader xreader = (Calnoza.Utils.IO.XmlExtendedReader)reader;
			_Valid = xreader.ReadBool("Valid", false);
			// New corner objects replace the old ones, so earlier references to MinPt or MaxPt no
			// longer follow this box. A missing value falls back to a zero vector.
			MinPt = (T3DVector)xreader.ReadObjectValue("Min") ?? new T3DVector();
			MaxPt = (T3DVector)xreader.ReadObjectValue("Max") ?? new T3DVector();
		}

		public void WriteXml(System.Xml.XmlWriter writer)
		{
			Calnoza.Utils.IO.XmlExtendedWriter xwriter = (Calnoza.Utils.IO.XmlExtendedWriter)writer;
			xwriter.WriteValue("Valid", _Valid);
			xwriter.WriteValue("Min", MinPt);
			xwriter.WriteValue("Max", MaxPt);
		}
	}
}
