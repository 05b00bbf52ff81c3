// Stand-in for the usage analytics client of the maker's cloud service. Nothing is recorded or sent:
// every call returns at once.
using System.Collections.Generic;
using System.Windows.Forms;

namespace SHOTPlus.Services
{
    public class AnalyticsService
    {
        public static AnalyticsService Instance { get; } = new AnalyticsService();

        public void TrackFormView(Form form)
        {
        }

        public void TrackEvent(string name, IDictionary<string, string> properties, IDictionary<string, double> metrics = null)
        {
        }
    }

    /// <summary>Gathers the named values of an analytics event.</summary>
    public abstract class AnalyticsDataBuilder
    {
        public IDictionary<string, string> Properties { get; } = new Dictionary<string, string>();
    }
}
