/*
 * Adds to the base design settings the loading rules, the hole design defaults and per-hole-type
 * backfill and redrill tolerances. It also holds the EBS timing settings: inter- and intra-deck
 * delays, delay and SubMS increments, maximum firing time, spacing and burden delays, and timing
 * tool values. Hole labelling, redrill, Ikon and manual-time switches complete it.
 */
using System;
using Galmevo.CommonDesign.Classes;

using CDDefinitions = Galmevo.CommonDesign.CDDefinitions;

namespace Galmevo.CommonDesign {
	public interface ISPDesignContext : IBaseDesignContext {
		ILoadingRules 				LoadingRules					{get;}
		HoleDesignDefaults			HoleDefaults					{get;set;}
		/// <summary>
		/// Tolerances are looked up by hole type code, so each hole type can have its own value.
		/// </summary>
		double GetBackfillTolerance(int holeType);
		double GetRedrillTolerance(int holeType);
		bool UseBackfillTolerance					{get;set;}
		double EBSInterDeckDelay					{get;set;}
		/// <summary>
		/// Each delay is paired with a DelayFiringMethod: Up, Down, None, Relative, TimeBased or
		/// Equal.
		/// </summary>
		DelayFiringMethod EBSInterDeckMethod		{get;set;}
		double EBSIntraDeckDelay					{get;set;}
		DelayFiringMethod EBSIntraDeckMethod		{get;set;}
		bool UseNomTimesOnly						{get;set;}
		bool ShowFirstTimeOnly						{get;set;}
		bool ShowInholeTimesAtCollar				{get;set;}
		bool EBSUseOffsets							{get;set;}
		bool EBSStrataTiming						{get;set;}
		bool EBSApplyIDsAndDelaysFromUploads		{get;set;}
		double EBSDelayInc1							{get;set;}
		double EBSDelayInc2							{get;set;}
		double EBSDelayInc3							{get;set;}
		/// <summary>
		/// The SubMS increments are kept separate from the three ordinary delay increments above.
		/// </summary>
		double EBSSubMSDelayInc1						{get;set;}
		double EBSSubMSDelayInc2						{get;set;}
		double EBSSubMSDelayInc3						{get;set;}
		double EBSMaxFiringTime						{get;set;}
		double EBSHoleSpacing						{get;set;}
		double EBSSpacingDelay						{get;set;}
		double EBSHoleBurden						{get;set;}
		double EBSBurdenDelay						{get;set;}
		double EBSToolStartOffset 					{get;set;}
		double EBSToolProgress						{get;set;}
		double EBSToolRelief						{get;set;}
        double EBSToolBurnRate                      {get;set;}
		String NextHoleID							{get;set;}
		bool LabelFromRight							{get;set;}
		bool RedrillOnSurfaceUpdate					{get;set;}
		bool SupportIkon2dets						{get;set;}
		bool SupportIkonReload						{get;set;}
		bool MarkManualTimes						{get;set;}
		bool AllowSubMSTiming						{get;set;}
		bool EBSToolSelectHoleTrack					{get;set;}
	}
}
