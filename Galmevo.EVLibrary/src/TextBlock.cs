using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Galmevo.EVLibrary.TextPrinter.Graphics;

namespace Galmevo.EVLibrary
{
    /// <summary>
    /// A label block beside a point (a hole's collar, a connection point): lines of text, each
    /// with its own colours, stacked and centred on the point's height. A left block ends its
    /// lines (right-aligned) at the point, a right block starts them there; the x offset moves a
    /// left block left and a right block right (callers pass it negated for the right block), the
    /// y offset moves both up, and the block turns about the point by the angle in degrees.
    /// </summary>
    public class TextBlock
    {
        public class Item
        {
            public string Text { get; }
            public Color ForeColor { get; }
            public Color BackColor { get; }

            public Item(string text, Color foreColor, Color backColor)
            {
                Text = text ?? string.Empty;
                ForeColor = foreColor;
                BackColor = backColor;
            }
        }

        private readonly bool _Left;

        public List<Item> Items { get; } = new List<Item>();

        private TextBlock(bool left)
        {
            _Left = left;
        }

        public static TextBlock CreateLeftBlock() => new TextBlock(true);

        public static TextBlock CreateRightBlock() => new TextBlock(false);

        public void Add(string text, Color foreColor, Color backColor)
        {
            Items.Add(new Item(text, foreColor, backColor));
        }

        /// <summary>
        /// Draws the block in the view; pt is in GL screen coordinates (Y up), as WorldToGLScreen
        /// gives it.
        /// </summary>
        public void Draw(EVOpenGLControl glControl, Point pt, int xOffset = 0, int yOffset = 0, double angle = 0)
        {
            if (Items.Count == 0)
                return;
            float width = Items.Max(i => glControl.MeasureString(i.Text).Width) + 3;
            float lineHeight = glControl.MeasureString("A").Height + 1;
            glControl.DrawString(Items.Select(i => i.Text).ToArray(), pt, angle,
                _Left ? -width - xOffset : -xOffset, -yOffset - Items.Count * lineHeight / 2, lineHeight,
                Items.Select(i => i.ForeColor).ToArray(), Items.Select(i => i.BackColor).ToArray(),
                _Left ? TextAlignment.Far : TextAlignment.Near);
        }

        /// <summary>
        /// Prints the block in the viewport's print font; pt is in the printed page's coordinates
        /// (Y down), as WorldToRect gives it. A background other than the paper's white is filled.
        /// </summary>
        public void PrintRender(Graphics gr, IScalePrintViewport viewport, Point pt, int xOffset, int yOffset, double angle = 0)
        {
            if (Items.Count == 0)
                return;
            Font font = viewport.TextPrintFont;
            float width = Items.Max(i => gr.MeasureString(i.Text, font).Width);
            float lineHeight = font.GetHeight(gr);
            var state = gr.Save();
            gr.TranslateTransform(pt.X, pt.Y);
            if (angle != 0)
                gr.RotateTransform((float)angle);
            float y = -yOffset - Items.Count * lineHeight / 2;
            using (StringFormat format = new StringFormat { Alignment = _Left ? StringAlignment.Far : StringAlignment.Near })
                foreach (Item item in Items)
                {
                    RectangleF line = new RectangleF(_Left ? -width - xOffset : -xOffset, y, width, lineHeight);
                    if (item.BackColor.ToArgb() != Color.White.ToArgb())
                        using (Brush back = new SolidBrush(item.BackColor))
                            gr.FillRectangle(back, line);
                    using (Brush fore = new SolidBrush(item.ForeColor))
                        gr.DrawString(item.Text, font, fore, line, format);
                    y += lineHeight;
                }
            gr.Restore(state);
        }
    }
}
