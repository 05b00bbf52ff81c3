// Stand-in for a chart series (piece of branch dlg14b): a designer begins and ends its initialisation.
using System.ComponentModel;

namespace DevExpress.XtraCharts
{
    public partial class Series : ISupportInitialize
    {
        public void BeginInit() { }
        public void EndInit() { }
    }
}
