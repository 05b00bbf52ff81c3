using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Calnoza.Utils;
using Galmevo.SPReporting.Classes;

namespace Galmevo.SPReporting
{
    /// <summary>
    /// Sample report data: for a source named after a report data set class (RPTHole, RPTConsumption, ...) a list of
    /// that class's sample items, so that reports can be designed and tried without a project.
    /// </summary>
    public class ReportSampleDataGenerator : IReportDataGenerator
    {
        public void BeginReportingSession()
        {
        }

        /// <summary>Adds the sample data of sourceReq to dataList; a name that is no data set adds nothing.</summary>
        public void GetReportDataSources(string sourceReq, List<ReportDataCollection> dataList, ReportSelection selection, object extraData, bool descending)
        {
            Type type = typeof(ReportSampleDataGenerator).Assembly.GetTypes()
                .FirstOrDefault(t => t.Name == sourceReq && typeof(BaseReportItem).IsAssignableFrom(t) && !t.IsAbstract &&
                                     t.IsDefined(typeof(ReportDataSetAttribute), false) && t.GetConstructor(Type.EmptyTypes) != null);
            if (type == null)
                return;
            IList items = (IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(type));
            int size = ((BaseReportItem)Activator.CreateInstance(type)).SampleSize();
            for (int seq = 1; seq <= size; seq++)
            {
                BaseReportItem item = (BaseReportItem)Activator.CreateInstance(type);
                item.SamplePopulate(descending ? size + 1 - seq : seq);
                items.Add(item);
            }
            dataList.Add(new ReportDataCollection(sourceReq, items));
        }

        public void ClearCachedData()
        {
        }

        public void EndReportingSession()
        {
        }
    }
}
