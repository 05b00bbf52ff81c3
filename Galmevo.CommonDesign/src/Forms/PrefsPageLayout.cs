/*
 * Lays out preference pages built in code: Begin fills the page with a top-down, non-wrapping,
 * scrolling panel that starts with a bold heading and fixes the page at 460 by 360, and Add
 * appends each control under the last.
 */
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors;

namespace Galmevo.CommonDesign.Forms
{
    /// <summary>
    /// Lays out the preference pages built in code: a bold heading, then their editors one under
    /// another.
    /// </summary>
    internal static class PrefsPageLayout
    {
        public static FlowLayoutPanel Begin(UserControl page, LabelControl heading)
        {
            var panel = new FlowLayoutPanel { Name = "panelPage", FlowDirection = FlowDirection.TopDown, WrapContents = false, Dock = DockStyle.Fill, AutoScroll = true, Padding = new Padding(8) };
            heading.AutoSize = true;
            // The new font is built from the heading's own font, so its family and size stay and
            // only bold is added.
            heading.Font = new Font(heading.Font, FontStyle.Bold);
            heading.Margin = new Padding(3, 3, 3, 10);
            panel.Controls.Add(heading);
            page.Controls.Add(panel);
            page.Size = new Size(460, 360);
            return panel;
        }

        /// <summary>
        /// Every control is given the same width, 320 unless stated, so the editors line up in one
        /// column.
        /// </summary>
        public static T Add<T>(FlowLayoutPanel panel, T control, int width = 320) where T : Control
        {
            control.Width = width;
            panel.Controls.Add(control);
            return control;
        }
    }
}
