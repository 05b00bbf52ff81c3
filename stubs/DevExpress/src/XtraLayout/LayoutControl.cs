// Stand-in for DevExpress.XtraLayout (+ .Utils): a layout control that places its items' controls where the
// designer put them, inside groups with borders, captions and expand buttons; a collapsed group moves what is
// below it up, and items reaching the right edge stretch with the control.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.Utils.Controls;

namespace DevExpress.XtraLayout.Utils
{
    public partial class Padding
    {
        public Padding(int left, int right, int top, int bottom) { Left = left; Right = right; Top = top; Bottom = bottom; }
        public int Left { get; }
        public int Right { get; }
        public int Top { get; }
        public int Bottom { get; }
    }
}

namespace DevExpress.XtraLayout
{
    public partial class OptionsItemText
    {
        public int TextToControlDistance { get; set; } = 5;
    }

    public partial class OptionsCustomizationForm
    {
        public Rectangle DesignTimeCustomizationFormPositionAndSize { get; set; }
    }

    public partial class OptionsView
    {
        public bool UseDefaultDragAndDropRendering { get; set; }
    }

    public partial class BaseLayoutItem : Component, ISupportInitialize
    {
        public string Name { get; set; }
        public string Text { get; set; } = "";
        public bool TextVisible { get; set; } = true;
        public Size TextSize { get; set; }
        public Point Location { get; set; }
        public Size Size { get; set; }
        public bool AllowHotTrack { get; set; }

        /// <summary>Where the item is now, in the layout control.</summary>
        internal Rectangle Bounds { get; set; }

        internal virtual void Arrange(LayoutControl owner, Rectangle bounds, bool visible) { Bounds = bounds; }

        /// <summary>The height it gives up: a collapsed group keeps only its caption.</summary>
        internal virtual int Shrink => 0;

        public void BeginInit() { }
        public void EndInit() { }
    }

    public partial class EmptySpaceItem : BaseLayoutItem { }

    public partial class LayoutControlItem : BaseLayoutItem
    {
        public Control Control { get; set; }

        internal override void Arrange(LayoutControl owner, Rectangle bounds, bool visible)
        {
            base.Arrange(owner, bounds, visible);
            if (Control == null)
                return;
            // The gap after the label is a fixed 5 pixels; OptionsItemText.TextToControlDistance
            // is never read in this stub, whereas DevExpress sets the label-to-control gap from
            // that setting.
            int text = TextVisible && Text.Length > 0 ? Math.Max(TextSize.Width, TextRenderer.MeasureText(Text, owner.Font).Width) + 5 : 0;
            Control.Bounds = new Rectangle(bounds.Left + 2 + text, bounds.Top + 2, Math.Max(0, bounds.Width - 4 - text), Math.Max(0, bounds.Height - 4));
            Control.Visible = visible;
        }
    }

    public partial class LayoutItemCollection : Collection<BaseLayoutItem>
    {
        public void AddRange(BaseLayoutItem[] items) { foreach (var i in items) Add(i); }
    }

    public partial class LayoutControlGroup : BaseLayoutItem
    {
        internal const int CaptionHeight = 22;
        private bool _Expanded = true;

        public LayoutItemCollection Items { get; } = new LayoutItemCollection();
        public DefaultBoolean EnableIndentsWithoutBorders { get; set; } = DefaultBoolean.Default;
        public bool ExpandButtonVisible { get; set; }
        public ExpandButtonMode ExpandButtonMode { get; set; }
        public bool GroupBordersVisible { get; set; } = true;
        public OptionsItemText OptionsItemText { get; } = new OptionsItemText();
        public Utils.Padding Padding { get; set; } = new Utils.Padding(5, 5, 5, 5);

        public bool Expanded
        {
            get { return _Expanded; }
            set { _Expanded = value; Owner?.PerformLayout(); Owner?.Invalidate(); }
        }

        internal LayoutControl Owner { get; set; }
        private bool HasCaption => GroupBordersVisible && TextVisible;
        internal override int Shrink => _Expanded || !HasCaption ? 0 : Size.Height - CaptionHeight;
        internal Rectangle ExpandButton => new Rectangle(Bounds.Right - CaptionHeight, Bounds.Top + 3, CaptionHeight - 6, CaptionHeight - 6);

        internal override void Arrange(LayoutControl owner, Rectangle bounds, bool visible)
        {
            Owner = owner;
            if (!_Expanded && HasCaption)
                bounds.Height = CaptionHeight;
            base.Arrange(owner, bounds, visible);
            int border = GroupBordersVisible ? 2 : 0;
            var content = Rectangle.FromLTRB(bounds.Left + border + Padding.Left, bounds.Top + (HasCaption ? CaptionHeight : border) + Padding.Top,
                                             bounds.Right - border - Padding.Right, bounds.Bottom - border - Padding.Bottom);
            int designWidth = Items.Select(i => i.Location.X + i.Size.Width).DefaultIfEmpty(0).Max();
            foreach (var item in Items)
            {
                int shift = Items.Where(o => o != item && o.Location.Y + o.Size.Height <= item.Location.Y).Sum(o => o.Shrink);
                int right = item.Location.X + item.Size.Width >= designWidth ? content.Right : content.Left + item.Location.X + item.Size.Width;
                item.Arrange(owner, Rectangle.FromLTRB(content.Left + item.Location.X, content.Top + item.Location.Y - shift, right,
                                                       content.Top + item.Location.Y - shift + item.Size.Height), visible && _Expanded);
            }
        }

        internal IEnumerable<LayoutControlGroup> Groups => new[] { this }.Concat(Items.OfType<LayoutControlGroup>().SelectMany(g => g.Groups));
    }

    public partial class LayoutControl : Control, ISupportInitialize
    {
        private LayoutControlGroup _Root;

        public LayoutControl()
        {
            SetStyle(ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw, true);
        }

        public LayoutControlGroup Root
        {
            get { return _Root; }
            set { _Root = value; PerformLayout(); }
        }

        /// <summary>
        /// Only stored here, so no customization is ever offered, whereas in DevExpress a true
        /// value lets the user open layout customization at run time.
        /// </summary>
        public bool AllowCustomization { get; set; }
        public OptionsCustomizationForm OptionsCustomizationForm { get; } = new OptionsCustomizationForm();
        public OptionsView OptionsView { get; } = new OptionsView();

        protected override void OnLayout(LayoutEventArgs e)
        {
            base.OnLayout(e);
            _Root?.Arrange(this, ClientRectangle, true);
        }

        /// <summary>
        /// Borders, captions and expand glyphs are drawn with plain system colours in this stub,
        /// whereas DevExpress paints them with its current skin or look-and-feel.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            if (_Root == null)
                return;
            foreach (var g in _Root.Groups.Where(g => g.GroupBordersVisible && g.Bounds.Height > 0))
            {
                var r = g.Bounds;
                e.Graphics.DrawRectangle(SystemPens.ControlDark, r.X, r.Y, r.Width - 1, r.Height - 1);
                if (!g.TextVisible)
                    continue;
                var caption = new Rectangle(r.X + 1, r.Y + 1, r.Width - 2, LayoutControlGroup.CaptionHeight - 2);
                e.Graphics.FillRectangle(SystemBrushes.ControlLight, caption);
                TextRenderer.DrawText(e.Graphics, g.Text, Font, new Rectangle(caption.X + 6, caption.Y, caption.Width - 30, caption.Height), ForeColor,
                                      TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis);
                if (g.ExpandButtonVisible)
                {
                    // The glyph shows what a click does; the inverted mode shows the state instead.
                    bool up = g.Expanded ^ g.ExpandButtonMode == ExpandButtonMode.Inverted;
                    var b = g.ExpandButton;
                    var glyph = up ? new[] { new Point(b.Left + 3, b.Bottom - 5), new Point(b.Right - 3, b.Bottom - 5), new Point(b.Left + b.Width / 2, b.Top + 5) }
                                   : new[] { new Point(b.Left + 3, b.Top + 5), new Point(b.Right - 3, b.Top + 5), new Point(b.Left + b.Width / 2, b.Bottom - 5) };
                    e.Graphics.FillPolygon(SystemBrushes.ControlText, glyph);
                }
            }
        }

        protected override void OnMouseClick(MouseEventArgs e)
        {
            base.OnMouseClick(e);
            var group = _Root?.Groups.FirstOrDefault(g => g.ExpandButtonVisible && g.GroupBordersVisible && g.TextVisible && g.ExpandButton.Contains(e.Location));
            if (group != null)
                group.Expanded = !group.Expanded;
        }

        public void BeginInit() { }
        public void EndInit() { PerformLayout(); }
    }
}
