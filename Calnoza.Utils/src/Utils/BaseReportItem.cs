using System;
using System.Collections;

namespace Calnoza.Utils {
    /// <summary>
    /// A row of report data. Each kind can fill itself with sample values, so report layouts can be
    /// designed without a project.
    /// </summary>
    public abstract class BaseReportItem {
        /// <summary>
        /// Fills the item with sample values; seq numbers the items of one sample set.
        /// </summary>
        public abstract void SamplePopulate (int seq);

        /// <summary>
        /// How many items a sample set of this kind holds.
        /// </summary>
        public abstract int SampleSize ();
    }

    /// <summary>
    /// Marks a BaseReportItem class as a data set that reports can be built on.
    /// </summary>
    [AttributeUsage (AttributeTargets.Class)]
    public class ReportDataSetAttribute : Attribute { }

    /// <summary>
    /// The data of one named report source (a list of report items); disposing it disposes the
    /// items that hold resources such as images.
    /// </summary>
    public class ReportDataCollection : IDisposable {
        public string Name { get; }
        public object Data { get; }

        public ReportDataCollection (string name, object data) {
            Name = name;
            Data = data;
        }

        public void Dispose () {
            if (Data is IEnumerable items)
                foreach (object item in items)
                    (item as IDisposable)?.Dispose ();
        }
    }
}
