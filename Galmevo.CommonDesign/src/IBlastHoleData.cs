/*
 * Exposes a hole's read-only survey and dip data, such as geometry, water, collar RL, intercepts
 * and temperature, on top of the design and actual loading it inherits from IHoleLoading.
 */
using System;
using System.Collections.Generic;
using QuateLio;

using CDDefinitions = Galmevo.CommonDesign.CDDefinitions;
using Galmevo.RMLibrary;

namespace Galmevo.CommonDesign {
	#region interface IBlastHole
	public interface IBlastHoleData : IHoleLoading
	{
		HoleStateType HoleState { get; }
		String HoleID					{get;}
		double Length					{get;}
		double Angle					{get;}
		double Bearing					{get;}
		double Grade					{get;}
		double AmtWater					{get;}
		double WetSides					{get;}
		double CollarRL					{get;}
		/// <summary>
		/// Intercepts are read by index, and NumIntercepts gives how many there are.
		/// </summary>
		double GetIntercept(int intercept);
		double Temperature				{get;}
        int NumIntercepts { get; }
		/// <summary>
		/// Returns a profile series of the requested type together with its minimum and maximum
		/// limits.
		/// </summary>
		void GetProfileData( ProfileDataType aType, out List<XYPoint> series, out double minLimit, out double maxLimit );

		/// <summary>How long the entire deck is before gassing is applied</summary>
		double UngassedDeckLength(int iDeck);
	}
	#endregion
}
