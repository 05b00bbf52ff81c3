// Stand-in piece (helper dx2) of DevExpress.Utils.Menu.IDXMenuManager: the bar manager is one (editors' MenuManager).
namespace DevExpress.Utils.Menu
{
    public partial interface IDXMenuManager
    {
    }
}
