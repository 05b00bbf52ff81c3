namespace Galmevo.EVLibrary.Classes
{
	/// <summary>
	/// Segment between two points; both ends are stored by reference, so later changes to those
	/// vectors move the segment.
	/// </summary>
	public class SimpleLineSegment
	{
		T3DVector _Start;
		T3DVector _End;

		public SimpleLineSegment()
		{

		}

		public SimpleLineSegment(T3DVector start, T3DVector end)
		{
			_Start = start;
			_End = end;
		}

		public T3DVector Start
		{
			get { return _Start; }
			set { _Start = value; }
		}

		public T3DVector End
		{
			get { return _End; }
			set { _End = value; }
		}

		/// <summary>
		/// Find a point along a line segment given an alpha value in [0,1]
		/// </summary>
		/// <param name="alpha">alpha, 0 start of segment, 1 end of segment</param>
		/// <returns>point found</returns>
		public T3DVector PointAlongLineSegment(double alpha)
		{
			return T3DVector.FindIntermediate(_Start, _End, alpha);
		}

		/// <summary>
		/// Find a point along an infinite line given an alpha value
		/// </summary>
		/// <param name="alpha">alpha, 0 start of segment, 1 end of segment</param>
		/// <returns>point found</returns>
		public T3DVector PointAlongLine(double alpha)
		{
			return T3DVector.FindIntermediateFull(_Start, _End, alpha);
		}

		/// <summary>
		/// Find a point along a line segment given an alpha value in clipped to be in [0,1]
		/// </summary>
		/// <param name="alpha">alpha, 0 start of segment, 1 end of segment</param>
		/// <returns>point found</returns>
		public T3DVector PointAlongLineSegmentClipped(double alpha)
		{
			// Out-of-range alpha gives null instead of an extrapolated point, so callers must
			// check for null.
			if (alpha < 0 || alpha > 1)
				return null;
			else
				return T3DVector.FindIntermediate(_Start, _End, alpha);
		}

		public SimpleLineSegment Transform(T3DTransform transform)
		{
			// Returns a new segment and leaves this one unchanged.
			return new SimpleLineSegment(transform.Transform(_Start), transform.Transform(_End));
		}

		public SimpleLineSegment InvTransform(T3DTransform transform)
		{
			return new SimpleLineSegment(transform.Invert(_Start), transform.Invert(_End));
		}
	}
}
