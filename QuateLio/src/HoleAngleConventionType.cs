/*
 * Names six hole angle conventions; Default comes first, so it has value zero.
 */
namespace QuateLio
{
	public enum HoleAngleConventionType
	{
		Default,
		ZeroUp,
		ZeroHorizPosUp,
		ZeroHorizPosDown,
		ZeroDown,
		SideAngle
	}
}
