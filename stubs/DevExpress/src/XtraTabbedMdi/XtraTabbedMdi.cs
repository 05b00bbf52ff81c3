// Stand-in for DevExpress.XtraTabbedMdi (the tabbed MDI manager); MDI children show as ordinary MDI windows.
namespace DevExpress.XtraTabbedMdi
{
    public partial class XtraTabbedMdiManager : System.ComponentModel.Component
    {
    }
}
