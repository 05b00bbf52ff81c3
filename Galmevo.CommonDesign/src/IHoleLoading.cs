/*
 * Gives a hole's design and actual loading and reports whether actual charging or loading data
 * exists.
 */
using CDDefinitions = Galmevo.CommonDesign.CDDefinitions;
using Galmevo.RMLibrary;

namespace Galmevo.CommonDesign {
	#region IHoleLoading
	public interface IHoleLoading {
		HoleLoading			Loading					{get;}
		HoleLoading			ActualLoading			{get;}
        /// <summary>
        /// The user filter defaults to null when it is left out.
        /// </summary>
        bool HasActualChargingData(string createdByUser = null);
		bool HasActualLoadingData(string createdByUser = null);
	}
	#endregion
}
