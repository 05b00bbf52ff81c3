/*
 * Contract a ring offers for reports: identity, selection and visibility state, report data, a
 * settable report order, and its holes ordered for a report selection.
 */
using Calnoza.Utils;
using Galmevo.SPReporting;
using System.Collections.Generic;

namespace Galmevo.SPUground.Entities
{
    public interface IPrintingRings
    {
        string ID { get; }
        bool Selected { get; }
        bool HasSelected();
        BaseReportItem ReportData { get; }
        int ReportSequence { get; set; }
        IEnumerable<SPUGHole> OrderedHoles(ReportSelection selection);
        bool Visible { get; }
    }
}
