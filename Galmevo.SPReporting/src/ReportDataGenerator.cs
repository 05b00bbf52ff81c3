using System;
using System.Collections.Generic;
using Calnoza.Utils;
using Galmevo.SPReporting.Classes;

namespace Galmevo.SPReporting
{
    /// <summary>
    /// Interface IReportDataGenerator
    /// </summary>
    public interface IReportDataGenerator
    {
        /// <summary>
        /// Begins the reporting session.
        /// 
        /// Called before the first request for report data.
        /// 
        /// INTERNAL USE
        /// </summary>
        void BeginReportingSession();

        /// <summary>
        /// Gets the report data sources.
        /// </summary>
        /// <param name="sourceReq">The source req.</param>
        /// <param name="dataList">The data list.</param>
        /// <param name="selection">The selection.</param>
        /// <param name="extraData">The extra data.</param>
        /// <param name="descending">The descending.</param>
        void GetReportDataSources(string sourceReq, List<ReportDataCollection> dataList, ReportSelection selection, object extraData, bool descending);
        /// <summary>
        /// Drops data the implementation holds between requests. The interface sets no order for
        /// this call relative to BeginReportingSession and EndReportingSession.
        /// </summary>
        void ClearCachedData();

        /// <summary>
        /// Ends the reporting session.
        /// 
        /// Called after the report is rendered.
        /// INTERNAL USE
        /// </summary>
        void EndReportingSession();
    }

    /// <summary>
    /// Enum ReportSelection
    /// </summary>
    public enum ReportSelection { All, Visible, Selected, SelectedRings = Selected, FilteredRings = Visible, FilteredHoles = Visible }
}
