/*
 * Describes a blast's header: its Guid and blast ID, an optional site ID, site and customer
 * descriptions, the people involved, nullable times for survey, bore tracking, loading and firing,
 * and the rock density and powder factor setting.
 */
using System;
using QuateLio;

using CDDefinitions = Galmevo.CommonDesign.CDDefinitions;
using Galmevo.CommonDesign.Classes;

namespace Galmevo.CommonDesign {
	public interface IBlastHeaderContext {
		Guid Guid				{ get; set; }
		string BlastId			{ get; set; }
		/// <summary>
		/// Nullable and read-only here, so a header can have no site and callers can't set one
		/// through this interface.
		/// </summary>
		Guid? SiteId			{ get; }
		string Mine				{ get; set; }
		string Location			{ get; set; }
		string Customer			{ get; set; }
		string Comment			{ get; set; }
		string ProfileComment   { get; set; }
		string ShotFirer		{ get; set; }
		/// <summary>
		/// The time fields are nullable, so an unset time is null rather than a default date.
		/// </summary>
		DateTime? SurveyTime    { get; set; }
		string Surveyer			{ get; set; }
		DateTime? BoretrackTime { get; set; }
		DateTime? StartLoadingTime { get; set; }
		DateTime? FinishLoadingTime { get; set; }
		string Boretracker		{ get; set; }
		string Engineer			{ get; set; }
		DateTime? FiringTime	{ get; set; }
		string BlastType		{ get; set; }
		string RockType			{ get; set; }
		string OrderNo			{ get; set; }
		Guid VibTemplateGuid    { get; set; }
		double MaxDrillLength   { get; set; }
		string Descriptor1		{ get; set; }
		string Descriptor2		{ get; set; }
		BlastCosmosSettings CosmosSettings	{ get; set; }
		double RockDensity     { get; set; }
		bool PowderFactorAsPerTonne { get; set; }
	}
}
