using System;

namespace Galmevo.EVLibrary
{
	/// <summary>
	/// Edges of a rectangular clip region, numbered 0 to 3.
	/// </summary>
	public enum ClippingEdge
	{
		Left = 0,
		Right = 1,
		Top = 2,
		Bottom = 3
	}
	public enum ClippingType { StartPtClipped, EndPtClipped };
	/// <summary>
	/// Kinds of point used in triangulation; the numeric values are fixed and may be stored, so
	/// reordering would change their meaning.
	/// </summary>
	public enum DelPointID
	{
		Dummy = 0,
		Random = 1,
		BreakS = 2,
		BreakE = 3,
		Boundary = 4,
		ContourS = 5,
		ContourE = 6,
		H_random = 7,
		H_breakS = 8,
		H_break = 9,
		I_random = 10,
		I_breakS = 11,
		I_break = 12,
		FalsePt = 13,
		Super = 14,
		Grow = 15,
		Flat = 16,
		Converted = 17
	};
	/// <summary>
	/// EVGridDimension defines the six available grid spacings
	/// Simple grids are drawn in the primay X-Y plane and the spacing does
	/// not change with the Z ordinate.  Axes are also drawn where it passes through or is closer
	/// than the axes.
	/// </summary>
	public enum EVGridDimension { Grid1, Grid2, Grid5, Grid10, Grid20, Grid50 };
	/// <summary>
	/// EVGridMode defines 3 possible implementation modes
	/// Simple grids are drawn in the primay X-Y plane and the spacing does
	/// not change with the Z ordinate.  Axes are also drawn where it passes through or is closer
	/// than the axes.
	/// </summary>
	public enum EVGridMode { Simple, Planar, Full, BasePlane, Snap, Hidden };
}
