/*
 * Numbers the kinds of surface that ISurface.SurfaceID can hold.
 */
namespace Galmevo.EVLibrary
{
	public enum SPSurfaceType
	{
		None = -1,
		/// <summary>
		/// Undefined is an alias for None, so both are -1 and compare equal.
		/// </summary>
		Undefined = None,
		DrillBench = 0,
		DrillFloor1 = 1,
		BlastFace = 2,
		PreVolume = 3,
		PostVolume = 4,
		MuckPile = 5,
		PostBlastFloor = 6,
		SurfaceA = 7,
		SurfaceB = 8,
		SurfaceC = 9,
		SurfaceD = 10,
		SurfaceE = 11,
		SurfaceF = 12,
		SurfaceG = 13,
		SurfaceH = 14,
		SurfaceI = 15,
		SurfaceJ = 16,
		SurfaceK = 17,
		SurfaceL = 18,
		/// <summary>
		/// The DrillFloor2 to DrillFloor4 values continue at 19 to 21, after SurfaceL, rather than
		/// following DrillFloor1.
		/// </summary>
		DrillFloor2 = 19,
		DrillFloor3 = 20,
		DrillFloor4 = 21,
	}
}
