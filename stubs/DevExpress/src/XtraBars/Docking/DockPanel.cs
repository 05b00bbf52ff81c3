// Stand-in for DevExpress.XtraBars.Docking.DockPanel, ControlContainer and AutoHideContainer: a captioned panel
// docked at a form side that can be hidden (x), auto-hidden in a strip of tabs (pin) or floated in its own
// window (double-click the caption; again to dock it back).
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace DevExpress.XtraBars.Docking
{
    /// <summary>The client area of a dock panel, which holds the panel's controls.</summary>
    public partial class ControlContainer : Panel
    {
        public ControlContainer() { Dock = DockStyle.Fill; }
    }

    public partial class DockPanelOptions
    {
        /// <summary>
        /// Stored only: nothing in this stub reads these options, whereas DevExpress keeps the user
        /// from docking the panel at a side whose option is false.
        /// </summary>
        public bool AllowDockLeft { get; set; } = true;
        public bool AllowDockRight { get; set; } = true;
    }

    public partial class DockPanel : Panel
    {
        const int CaptionHeight = 20;
        DockingStyle dock = DockingStyle.Left;
        DockVisibility visibility;
        Size floatSize;
        Form floatForm;
        internal AutoHideContainer HideContainer;

        public DockPanel()
        {
            Padding = new Padding(0, CaptionHeight, 0, 0);
            SetStyle(ControlStyles.ResizeRedraw, true);
        }

        public DockManager Manager { get; internal set; }
        public Guid ID { get; set; }
        public DockPanelOptions Options { get; } = new DockPanelOptions();
        public Size OriginalSize { get; set; }
        public DockingStyle SavedDock { get; set; } = DockingStyle.Left;
        /// <summary>
        /// Stored only: nothing reads SavedIndex in this stub, whereas DevExpress uses it to put a
        /// panel back at its saved position among the other docked panels.
        /// </summary>
        public int SavedIndex { get; set; }
        public Point FloatLocation { get; set; }
        public bool FloatVertical { get; set; }

        public event VisibilityChangedEventHandler VisibilityChanged;

        /// <summary>The form side the panel docks at, or Float for its own window.</summary>
        public new DockingStyle Dock
        {
            get => dock;
            set
            {
                dock = value;
                if (value != DockingStyle.Float) SavedDock = value;
                Apply();
            }
        }

        public DockVisibility Visibility
        {
            get => visibility;
            set
            {
                if (visibility == value) return;
                visibility = value;
                Apply();
                VisibilityChanged?.Invoke(this, new VisibilityChangedEventArgs(this, value));
            }
        }

        public Size FloatSize
        {
            get => floatSize;
            set { floatSize = value; if (floatForm != null) floatForm.ClientSize = value; }
        }

        internal DockStyle Side => (dock == DockingStyle.Float ? SavedDock : dock) switch
        {
            DockingStyle.Top => DockStyle.Top,
            DockingStyle.Bottom => DockStyle.Bottom,
            DockingStyle.Right => DockStyle.Right,
            _ => DockStyle.Left,
        };

        /// <summary>Puts the panel where its Dock and Visibility say, once its manager is set up.</summary>
        internal void Apply()
        {
            var form = Manager?.Form;
            if (form == null || Manager.Initializing) return;
            if (visibility != DockVisibility.AutoHide) HideContainer?.RemovePanel(this);
            if (floatForm != null && (visibility != DockVisibility.Visible || dock != DockingStyle.Float)) floatForm.Hide();
            if (visibility == DockVisibility.Hidden) Visible = false;
            else if (visibility == DockVisibility.AutoHide)
            {
                if (HideContainer == null) Manager.HideContainer(Side).AddPanel(this);
            }
            else if (dock == DockingStyle.Float) ShowFloating(form);
            else
            {
                if (Parent != form) Manager.PlaceInForm(this);
                base.Dock = Side;
                Visible = true;
            }
            Invalidate();
        }

        void ShowFloating(Control form)
        {
            if (!form.Visible)
            {
                // A panel that starts floating waits for its form to show first.
                EventHandler shown = null;
                shown = (s, e) => { form.VisibleChanged -= shown; Apply(); };
                form.VisibleChanged += shown;
                return;
            }
            if (floatForm == null)
            {
                floatForm = new Form
                {
                    FormBorderStyle = FormBorderStyle.SizableToolWindow, ShowInTaskbar = false, StartPosition = FormStartPosition.Manual,
                    Text = Text, Owner = form.FindForm(), Location = FloatLocation.IsEmpty ? PointToScreen(Point.Empty) : FloatLocation,
                };
                floatForm.FormClosing += (s, e) =>
                {
                    if (e.CloseReason != CloseReason.UserClosing) return;
                    e.Cancel = true;
                    Visibility = DockVisibility.Hidden;
                };
            }
            floatForm.ClientSize = floatSize.IsEmpty ? Size : floatSize;
            floatForm.Controls.Add(this);
            base.Dock = DockStyle.Fill;
            Visible = true;
            floatForm.Show();
        }

        Rectangle CloseBox => new Rectangle(Width - 18, 2, 16, 16);
        Rectangle PinBox => new Rectangle(Width - 36, 2, 16, 16);

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            var caption = new Rectangle(0, 0, Width, CaptionHeight);
            e.Graphics.FillRectangle(SystemBrushes.InactiveCaption, caption);
            TextRenderer.DrawText(e.Graphics, Text, Font, new Rectangle(4, 0, Width - 40, CaptionHeight), SystemColors.InactiveCaptionText,
                TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis);
            foreach (var (box, glyph) in new[] { (CloseBox, "x"), (PinBox, visibility == DockVisibility.AutoHide ? "o" : "-") })
            {
                e.Graphics.DrawRectangle(SystemPens.ControlDark, box);
                TextRenderer.DrawText(e.Graphics, glyph, Font, box, SystemColors.InactiveCaptionText,
                    TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter);
            }
        }

        /// <summary>
        /// Only clicks on the close and pin boxes are handled. Unlike DevExpress, a panel here
        /// cannot be dragged by its caption to another side, into another panel or out into a float
        /// window.
        /// </summary>
        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            if (e.Button != MouseButtons.Left) return;
            if (CloseBox.Contains(e.Location)) Visibility = DockVisibility.Hidden;
            else if (PinBox.Contains(e.Location))
                Visibility = visibility == DockVisibility.AutoHide ? DockVisibility.Visible : DockVisibility.AutoHide;
        }

        protected override void OnMouseDoubleClick(MouseEventArgs e)
        {
            base.OnMouseDoubleClick(e);
            if (e.Y >= CaptionHeight || CloseBox.Contains(e.Location) || PinBox.Contains(e.Location)) return;
            if (visibility == DockVisibility.AutoHide) Visibility = DockVisibility.Visible;
            else Dock = dock == DockingStyle.Float ? SavedDock : DockingStyle.Float;
        }

        protected override void OnTextChanged(EventArgs e)
        {
            base.OnTextChanged(e);
            if (floatForm != null) floatForm.Text = Text;
            Invalidate();
            (HideContainer ?? Parent)?.Invalidate();
        }
    }

    /// <summary>A strip along a form side with a tab for each auto-hidden panel; a click on a tab slides the
    /// panel out over the form, and it slides back when the mouse has left it.</summary>
    public partial class AutoHideContainer : Panel
    {
        const int Strip = 22;
        readonly List<DockPanel> panels = new List<DockPanel>();
        readonly Dictionary<DockPanel, int> extents = new Dictionary<DockPanel, int>();
        readonly Timer closer = new Timer { Interval = 500 };
        DockPanel open;

        public AutoHideContainer()
        {
            Size = new Size(Strip, Strip);
            closer.Tick += (s, e) =>
            {
                if (open != null && !open.ContainsFocus && !RectangleToScreen(ClientRectangle).Contains(MousePosition)
                    && !open.RectangleToScreen(open.ClientRectangle).Contains(MousePosition)) Close();
            };
        }

        bool Vertical => Dock == DockStyle.Left || Dock == DockStyle.Right;

        protected override void OnControlAdded(ControlEventArgs e)
        {
            base.OnControlAdded(e);
            if (e.Control is DockPanel panel && !panels.Contains(panel)) AddPanel(panel);
        }

        internal void AddPanel(DockPanel panel)
        {
            panels.Add(panel);
            extents[panel] = Math.Max(150, Vertical ? panel.Width : panel.Height);
            panel.HideContainer = this;
            panel.Visible = false;
            Controls.Add(panel);
            Visible = true;
            Invalidate();
        }

        internal void RemovePanel(DockPanel panel)
        {
            if (open == panel) Close();
            panels.Remove(panel);
            if (panel.Parent == this) Controls.Remove(panel);
            panel.HideContainer = null;
            Visible = panels.Count > 0;
            Invalidate();
        }

        IEnumerable<(DockPanel panel, Rectangle tab)> Tabs()
        {
            int at = 0;
            foreach (var panel in panels)
            {
                int length = TextRenderer.MeasureText(panel.Text ?? "", Font).Width + 16;
                yield return (panel, Vertical ? new Rectangle(0, at, Strip, length) : new Rectangle(at, 0, length, Strip));
                at += length + 2;
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            foreach (var (panel, tab) in Tabs())
            {
                e.Graphics.FillRectangle(panel == open ? SystemBrushes.ControlLightLight : SystemBrushes.ControlLight, tab);
                e.Graphics.DrawRectangle(SystemPens.ControlDark, tab.X, tab.Y, tab.Width - 1, tab.Height - 1);
                var state = e.Graphics.Save();
                e.Graphics.TranslateTransform(tab.X, tab.Y);
                if (Vertical)
                {
                    e.Graphics.TranslateTransform(Strip, 0);
                    e.Graphics.RotateTransform(90);
                }
                TextRenderer.DrawText(e.Graphics, panel.Text, Font, new Rectangle(0, 0, Vertical ? tab.Height : tab.Width, Strip), ForeColor,
                    TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter);
                e.Graphics.Restore(state);
            }
        }

        /// <summary>
        /// In this stub a tab opens its panel only when clicked, whereas DevExpress slides an
        /// auto-hidden panel out as soon as the mouse hovers over its tab.
        /// </summary>
        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            var hit = Tabs().FirstOrDefault(t => t.tab.Contains(e.Location)).panel;
            if (hit == null) return;
            if (hit == open) Close();
            else Open(hit);
        }

        void Open(DockPanel panel)
        {
            Close();
            var form = Parent;
            if (form == null) return;
            open = panel;
            form.Controls.Add(panel);
            form.Controls.SetChildIndex(panel, 0);
            ((Control)panel).Dock = DockStyle.None;
            int extent = extents[panel];
            panel.Bounds = Dock == DockStyle.Right ? new Rectangle(Left - extent, Top, extent, Height)
                : Dock == DockStyle.Left ? new Rectangle(Right, Top, extent, Height)
                : Dock == DockStyle.Top ? new Rectangle(Left, Bottom, Width, extent)
                : new Rectangle(Left, Top - extent, Width, extent);
            // The panel appears at once at full size, with no sliding animation as in DevExpress.
            panel.Visible = true;
            closer.Start();
            Invalidate();
        }

        void Close()
        {
            closer.Stop();
            if (open == null) return;
            var panel = open;
            open = null;
            panel.Visible = false;
            if (panel.HideContainer == this) Controls.Add(panel);
            Invalidate();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing) closer.Dispose();
            base.Dispose(disposing);
        }
    }
}
