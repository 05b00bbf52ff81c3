// Piece (from dx3, for the grid and tree list) of the stand-in for DevExpress.Utils.Menu, owned by dx1: the popup
// menu the grid's column menu derives from and shows.
using System.Collections.ObjectModel;
using System.Drawing;
using System.Windows.Forms;

namespace DevExpress.Utils.Menu
{
    public interface IDXMenuManager
    {
    }

    public partial class DXMenuItem
    {
    }

    public partial class DXMenuItemCollection : Collection<DXMenuItem>
    {
    }

    public partial class DXPopupMenu : DXMenuItem
    {
        public DXMenuItemCollection Items { get; } = new DXMenuItemCollection();
        public void Show(IDXMenuManager manager, Control control, Point point) { }
    }
}
