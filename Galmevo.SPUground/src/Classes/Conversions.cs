/*
 * Translates between the reporting library's ReportSelection and the UI's ItemSelection, matching
 * All, Visible and Selected by name. Any other value maps to All in both directions.
 */
using Galmevo.WinForms;
using Galmevo.CommonDesign;
using Galmevo.SPReporting;
using QuateLio;


namespace Galmevo.SPUground.Classes
{
	public static class Conversions
	{
		public static ItemSelection FromReportSelection(ReportSelection reportSelection) {
			switch (reportSelection)
			{
			case ReportSelection.All: return ItemSelection.All;
			case ReportSelection.Visible: return ItemSelection.Visible;
			case ReportSelection.Selected: return ItemSelection.Selected;
			default: return ItemSelection.All;
			}
		}

		/// <summary>
		/// Declared as an extension method, so it can be called as
		/// itemSelection.FromItemSelection().
		/// </summary>
		public static ReportSelection FromItemSelection(this ItemSelection itemSelection) {
			switch (itemSelection)
			{
			case ItemSelection.All: return ReportSelection.All;
			case ItemSelection.Visible: return ReportSelection.Visible;
			case ItemSelection.Selected: return ReportSelection.Selected;
			default: return ReportSelection.All;
			}
		}
	}
}
