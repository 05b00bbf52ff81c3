// Stand-in piece (DevExpress WinForms suite): a popup menu is initialised by the Designer code like
// the other DevExpress components (BeginInit/EndInit).
using System.ComponentModel;

namespace DevExpress.XtraBars
{
    public partial class PopupMenu : ISupportInitialize
    {
        public void BeginInit() { }
        public void EndInit() { }
    }
}
