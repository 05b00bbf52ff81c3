/*
 * Supplies the hole values that loading rules test: geometry, burden and spacing, water, row
 * numbers, type codes, intercepts, horizon area by depth, profile data, deck lengths and
 * temperature. Many match RuleDataValue members such as HoleLength, WaterColLength, RowNumber and
 * UnchargedCollar.
 */
using System;

using CDDefinitions = Galmevo.CommonDesign.CDDefinitions;
using Galmevo.RMLibrary;

namespace Galmevo.CommonDesign {
	public interface ILoadingRulesHoleData {
		double Length               {get;}
		double Diameter				{get;}
		double Angle				{get;}
		double Burden				{get;}
		double Spacing				{get;}
		double HoleArea				{get;}
		double Grade				{get;}
		double AmtWater				{get;}
		double WetSides				{get;}
		double Backfill				{get;}
		bool IsWet					{get;}
		int RowNum					{get;}
		int RevRowNum				{get;}
		int HoleType				{get;}
		int MaterialType			{get;}
		double GetIntercept(int intercept);
		int GetFirstInterceptBelowCollar();
		double HorizonArea(double depth);
		String HoleID               {get;}
		double Temperature			{get;}
		/// <summary>
		/// SpecificEnergy and UnchargedCollar are nullable, so a hole can lack them.
		/// </summary>
		double? SpecificEnergy		{get;}
		HoleDesignData GetDesignData();
		/// <summary>
		/// ProfileAvailable reports whether there is profile data for GetProfile and
		/// GetProfileStats to read.
		/// </summary>
		Boolean ProfileAvailable    {get;}
		double GetProfile(double depth);
		/// <summary>
		/// Returns the maximum, minimum and average, which match RuleDataValue MaxProfile,
		/// MinProfile and AverageProfile.
		/// </summary>
		void GetProfileStats(out double max, out double min, out double average);
		double GetDeckLength(int ideck);

        double? UnchargedCollar { get; }
	}
}
