/*
 * Holds the defaults a design starts from: the names of material types, intercepts, horizons and
 * log data, the chosen EBS blaster and logger models, and the per-model EBS limits. It also holds
 * tie and connection preferences, marker IDs, the default collar RL, and chart, density and
 * visualisation preferences.
 */
using System;
using System.Collections.Generic;
using Galmevo.CommonDesign.Classes;
using CDDefinitions = Galmevo.CommonDesign.CDDefinitions;

namespace Galmevo.CommonDesign {
	public interface IDefaultsContext {
		List<String>	MaterialTypes		{get;set;}
		List<String>	InterceptNames		{get;set;}
		List<String>	HorizonNames		{get;set;}
		List<String>	LogDataNames		{get;set;}
		CDDefinitions.EBSBlasterType EBSBlasterModel	{get;set;}
		CDDefinitions.EBSLoggerType EBSLoggerModel		{get;set;}

		/// <summary>
		/// These limits take the logger model as an argument, so they answer for the model passed
		/// in, which need not be EBSLoggerModel.
		/// </summary>
		double EBSMaxDelayTime(CDDefinitions.EBSLoggerType logger);
		int EBSMaxDetsInHole(CDDefinitions.EBSLoggerType logger);
        int EBSMaxDetsPerLogger(CDDefinitions.EBSLoggerType logger);
        int EBSMaxDetsPerLoggerWithMissing(CDDefinitions.EBSLoggerType logger);

		bool IsUnitronic();
		bool IsWireless();
		/// <summary>
		/// These look the logger up by an int rather than an EBSLoggerType value.
		/// </summary>
		string EBSLoggerAbbrev(int logger);
		string EBSLoggerName(int logger);
        int MaxEBSSupportedLoggers();

		bool	AutoFlipTies		{get;set;}
		bool	AllowMultiTieConnect       {get;set;}
		bool   	UseColorTies		{get;set;}
		double 	AutoConnectDist		{get;set;}
		bool 	AutoTieConnect		{get;set;}
		bool 	EBSUseNotionalCoords		{get;set;}
		String 	LeftMarkerID		{get;set;}
		String 	RightMarkerID		{get;set;}
		double	DefaultCollarRL		        {get;set;}
		int		HoleLogDataSource	{get;set;}
		bool	HolesAreVertical	{get;set;}
		/// <summary>
		/// The preference objects have no setter here, so this interface can't replace them.
		/// </summary>
		LoadingChartPrefs	LoadingChartPrefs	{get;}
		VariableDensitySettings	VariableDensitySettings	{get;}
		LoadingVisualisationPrefs	LoadingVisualisationPrefs	{get;}

	}
}
