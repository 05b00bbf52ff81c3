/*
 * Declares the holder of the loading design version and the positions where LoadDia can be shown.
 */
namespace Galmevo.CommonDesign {
	public interface IDesignTransType
	{
		int		LoadingDesignVersion	{ get; set; }
	}
}

namespace Galmevo.CommonDesign.Controls {
	public enum LoadDiaShowPosition
	{
		DontShow,
		ShowOnLeft,
		ShowOnRight,
		Center,
		Bottom,
		Middle,
		/// <summary>
		/// NoShow, None, Left and Right reuse earlier values, so they compare equal to DontShow,
		/// ShowOnLeft and ShowOnRight.
		/// </summary>
		NoShow = DontShow,
		None = DontShow,
		Left = ShowOnLeft,
		Right = ShowOnRight
	}
}
