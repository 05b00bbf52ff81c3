// Stand-in piece (DevExpress WinForms suite): a popup control container is initialised by the
// Designer code like the other DevExpress controls (BeginInit/EndInit).
using System.ComponentModel;

namespace DevExpress.XtraBars
{
    public partial class PopupControlContainer : ISupportInitialize
    {
        public void BeginInit() { }
        public void EndInit() { }
    }
}
