// Stand-in for the bars' look settings (piece of branch dlg14b): a designer begins and ends its initialisation.
using System.ComponentModel;

namespace DevExpress.XtraBars
{
    public partial class BarAndDockingController : ISupportInitialize
    {
        public void BeginInit() { }
        public void EndInit() { }
    }
}
