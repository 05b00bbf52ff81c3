// Stand-in for DevExpress.XtraBars.Bar: one toolbar, main menu or status bar, shown as a ToolStrip,
// MenuStrip or StatusStrip in its manager's bar dock control.
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraBars.Helpers;

namespace DevExpress.XtraBars
{
    public partial class Bar
    {
        string text;
        bool visible = true;
        ToolStrip strip;

        public Bar()
        {
            LinksPersistInfo = new OwnedList<BarItemLink>(l => Refill(), l => Refill());
        }

        public BarManager Manager { get; internal set; }
        public string BarName { get; set; }
        public BarDockStyle DockStyle { get; set; }
        public BarCanDockStyle CanDockStyle { get; set; }
        public int DockCol { get; set; }
        public int DockRow { get; set; }
        /// <summary>
        /// Stored only; a bar docked None goes to the top edge here, while DevExpress floats it at
        /// this point.
        /// </summary>
        public Point FloatLocation { get; set; }
        public BarOptions OptionsBar { get; } = new BarOptions();
        public OwnedList<BarItemLink> LinksPersistInfo { get; }

        public string Text
        {
            get => text ?? BarName;
            set { text = value; if (strip != null) strip.Text = Text; }
        }

        public bool Visible
        {
            get => visible;
            set { visible = value; if (strip != null) strip.Visible = value; (strip?.Parent as BarDockControl)?.Fit(); }
        }

        internal void Attach()
        {
            if (strip != null || Manager?.Form == null) return;
            strip = this == Manager.MainMenu ? new MenuStrip() : this == Manager.StatusBar ? new StatusStrip() : new ToolStrip();
            strip.Text = Text;
            strip.Tag = this;
            strip.Visible = visible;
            if (!(strip is StatusStrip))
            {
                strip.GripStyle = ToolStripGripStyle.Hidden;
                if (OptionsBar.MultiLine) strip.LayoutStyle = ToolStripLayoutStyle.Flow;
            }
            Refill();
            Manager.Place(strip, DockStyle);
        }

        void Refill()
        {
            if (strip != null) LinkBuilder.Fill(strip.Items, LinksPersistInfo, strip is MenuStrip);
        }
    }

    public partial class BarOptions
    {
        public bool AllowQuickCustomization { get; set; }
        public bool DisableClose { get; set; }
        public bool DisableCustomization { get; set; }
        public bool DrawDragBorder { get; set; }
        /// <summary>Wraps the bar's entries onto further rows when they do not fit.</summary>
        public bool MultiLine { get; set; }
        /// <summary>
        /// Stored only; DevExpress stretches such a bar across its whole dock row, and this stub
        /// does not.
        /// </summary>
        public bool UseWholeRow { get; set; }
    }
}
