// Piece (from dx3, for the grid and tree list) of the stand-in for DevExpress.Utils appearances, owned by dx1: only
// the members the grid and tree list use.
using System.Drawing;
using System.Windows.Forms;

namespace DevExpress.Utils
{
    public enum HorzAlignment { Default, Near, Center, Far }
    public enum VertAlignment { Default, Top, Center, Bottom }

    public partial class AppearanceOptions
    {
        public bool UseFont { get; set; }
    }

    public partial class TextOptions
    {
        public HorzAlignment HAlignment { get; set; }
        public VertAlignment VAlignment { get; set; }
    }

    public partial class AppearanceObject
    {
        private Font _font;
        public AppearanceOptions Options { get; } = new AppearanceOptions();
        public TextOptions TextOptions { get; } = new TextOptions();
        public Color BackColor { get; set; }
        public Color ForeColor { get; set; }
        public Font Font { get => _font ?? Control.DefaultFont; set { _font = value; Options.UseFont = value != null; } }
    }
}
