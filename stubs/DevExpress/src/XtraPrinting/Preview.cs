// Stand-in for DevExpress.XtraPrinting.Preview, .Control and .Drawing: the preview form with its page view
// (print, page setup, PDF export, zoom, copy) and watermarks.
using System;
using System.Drawing;
using System.Drawing.Printing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraPrinting.Native;

namespace DevExpress.XtraPrinting.Drawing
{
    public partial class Watermark
    {
        /// <summary>
        /// This stub keeps only an Id, unlike the DevExpress Watermark, which also has text and
        /// image settings.
        /// </summary>
        public string Id { get; set; }
    }
}

namespace DevExpress.XtraPrinting.Control
{
    /// <summary>Shows the pages of a printing system one below the other, zoomed, and runs the preview's commands.</summary>
    public partial class PrintControl : ScrollableControl
    {
        private const int Gap = 12;
        private PrintingSystemBase _PrintingSystem;
        private float _Zoom = 1f;

        public PrintControl()
        {
            AutoScroll = true;
            DoubleBuffered = true;
            ResizeRedraw = true;
            BackColor = Color.DarkGray;
        }

        public PrintingSystemBase PrintingSystem
        {
            get { return _PrintingSystem; }
            set
            {
                if (_PrintingSystem != null) _PrintingSystem.DocumentChanged -= PrintingSystem_DocumentChanged;
                _PrintingSystem = value;
                if (value != null) value.DocumentChanged += PrintingSystem_DocumentChanged;
                UpdatePages();
            }
        }

        public float Zoom
        {
            get { return _Zoom; }
            set { _Zoom = Math.Max(0.1f, Math.Min(5f, value)); UpdatePages(); }
        }

        public void ExecCommand(PrintingSystemCommand command)
        {
            var ps = _PrintingSystem;
            // Commands without a case here do nothing in this stub, unlike the DevExpress print
            // control, which runs many more preview commands.
            switch (command)
            {
                case PrintingSystemCommand.Print:
                    using (var dlg = new PrintDialog { UseEXDialog = true, PrinterSettings = new PrinterSettings() })
                        if (dlg.ShowDialog(FindForm()) == DialogResult.OK)
                            try { ps.Print(dlg.PrinterSettings); }
                            catch (Exception e) { MessageBox.Show(FindForm(), e.Message, "Print", MessageBoxButtons.OK, MessageBoxIcon.Error); }
                    break;
                case PrintingSystemCommand.PageSetup:
                    using (var dlg = new Preview.PageSetupForm(ps.PageSettings))
                        if (dlg.ShowDialog(FindForm()) == DialogResult.OK)
                            ps.ChangePageSettings(dlg.Landscape, dlg.PaperKind, dlg.Margins);
                    break;
                case PrintingSystemCommand.ExportPdf:
                    using (var dlg = new SaveFileDialog { Filter = "PDF (*.pdf)|*.pdf", DefaultExt = "pdf", FileName = ps.ExportOptions.PrintPreview.DefaultFileName })
                        if (dlg.ShowDialog(FindForm()) == DialogResult.OK)
                            ps.ExportToPdf(dlg.FileName);
                    break;
                case PrintingSystemCommand.ZoomIn: Zoom *= 1.25f; break;
                case PrintingSystemCommand.ZoomOut: Zoom /= 1.25f; break;
                case PrintingSystemCommand.CopyBitmap:
                    if (ps != null && ps.Pages.Count > 0)
                        Clipboard.SetImage(ps.DrawPage(0, 96f));
                    break;
                case PrintingSystemCommand.ClosePreview: FindForm()?.Close(); break;
            }
        }

        private void PrintingSystem_DocumentChanged(object sender, EventArgs e) => UpdatePages();

        /// <summary>Pixels in one document unit (1/300 inch) at the current zoom.</summary>
        private float PixelsPerDocument => _Zoom * 96f / 300f;

        private void UpdatePages()
        {
            var pages = _PrintingSystem?.Pages;
            if (pages == null || pages.Count == 0)
                AutoScrollMinSize = Size.Empty;
            else
                AutoScrollMinSize = new Size((int)(pages.Max(p => p.Size.Width) * PixelsPerDocument) + 2 * Gap,
                                             (int)pages.Sum(p => p.Size.Height * PixelsPerDocument + Gap) + Gap);
            Invalidate();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            if (_PrintingSystem == null)
                return;
            var g = e.Graphics;
            float y = Gap + AutoScrollPosition.Y;
            foreach (var page in _PrintingSystem.Pages)
            {
                var r = new RectangleF(Math.Max(Gap, (ClientSize.Width - page.Size.Width * PixelsPerDocument) / 2) + AutoScrollPosition.X, y,
                                       page.Size.Width * PixelsPerDocument, page.Size.Height * PixelsPerDocument);
                y += r.Height + Gap;
                if (!r.IntersectsWith(e.ClipRectangle))
                    continue;
                g.FillRectangle(Brushes.DimGray, r.X + 4, r.Y + 4, r.Width, r.Height);
                g.FillRectangle(Brushes.White, r);
                var state = g.Save();
                g.PageUnit = GraphicsUnit.Document;
                g.PageScale = _Zoom * 96f / g.DpiX;
                g.TranslateTransform(r.X / PixelsPerDocument, r.Y / PixelsPerDocument);
                g.SetClip(new RectangleF(PointF.Empty, page.Size));
                page.Draw(new GdiBrickCanvas(g));
                g.Restore(state);
            }
        }
    }
}

namespace DevExpress.XtraPrinting.Preview
{
    using DevExpress.XtraPrinting.Control;

    public partial class PrintPreviewFormEx : Form
    {
        public PrintPreviewFormEx(PrintingSystemBase ps)
        {
            Text = "Print Preview";
            Size = new Size(900, 1000);
            StartPosition = FormStartPosition.CenterParent;
            PrintControl = new PrintControl { Dock = DockStyle.Fill, PrintingSystem = ps };
            var bar = new ToolStrip();
            foreach (var c in new[] { ("Print...", PrintingSystemCommand.Print), ("Page Setup...", PrintingSystemCommand.PageSetup),
                                      ("Export to PDF...", PrintingSystemCommand.ExportPdf), ("Zoom In", PrintingSystemCommand.ZoomIn),
                                      ("Zoom Out", PrintingSystemCommand.ZoomOut), ("Copy", PrintingSystemCommand.CopyBitmap),
                                      ("Close", PrintingSystemCommand.ClosePreview) })
                bar.Items.Add(c.Item1, null, (s, e) => PrintControl.ExecCommand(c.Item2));
            Controls.Add(PrintControl);
            Controls.Add(bar);
        }

        public PrintControl PrintControl { get; }
    }

    /// <summary>Paper, orientation and margins (in millimetres) for the preview's page setup.</summary>
    internal partial class PageSetupForm : Form
    {
        private static readonly PaperKind[] Kinds = { PaperKind.A4, PaperKind.A3, PaperKind.A5, PaperKind.B4, PaperKind.B5, PaperKind.Letter, PaperKind.Legal, PaperKind.Tabloid, PaperKind.Executive };
        private readonly ComboBox _Paper = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList };
        private readonly CheckBox _Landscape = new CheckBox { Text = "Landscape", AutoSize = true };
        private readonly NumericUpDown[] _Margins = Enumerable.Range(0, 4).Select(i => new NumericUpDown { Maximum = 200, DecimalPlaces = 1 }).ToArray();

        public PageSetupForm(XtraPageSettings settings)
        {
            Text = "Page Setup";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MinimizeBox = MaximizeBox = false;
            StartPosition = FormStartPosition.CenterParent;
            AutoSize = true;
            AutoSizeMode = AutoSizeMode.GrowAndShrink;
            var table = new TableLayoutPanel { ColumnCount = 2, AutoSize = true, Dock = DockStyle.Fill, Padding = new Padding(8) };
            _Paper.Items.AddRange(Kinds.Cast<object>().ToArray());
            _Paper.SelectedItem = Kinds.Contains((PaperKind)settings.PaperKind) ? (PaperKind)settings.PaperKind : PaperKind.A4;
            _Landscape.Checked = settings.Landscape;
            var m = settings.Margins;
            var values = new[] { m.Left, m.Right, m.Top, m.Bottom };
            table.Controls.Add(new Label { Text = "Paper", AutoSize = true }); table.Controls.Add(_Paper);
            table.Controls.Add(new Label()); table.Controls.Add(_Landscape);
            var names = new[] { "Left (mm)", "Right (mm)", "Top (mm)", "Bottom (mm)" };
            for (int i = 0; i < 4; i++)
            {
                _Margins[i].Value = (decimal)Math.Round(values[i] * 0.254, 1);
                table.Controls.Add(new Label { Text = names[i], AutoSize = true });
                table.Controls.Add(_Margins[i]);
            }
            var ok = new Button { Text = "OK", DialogResult = DialogResult.OK };
            var cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel };
            table.Controls.Add(ok); table.Controls.Add(cancel);
            AcceptButton = ok;
            CancelButton = cancel;
            Controls.Add(table);
        }

        public bool Landscape => _Landscape.Checked;
        public PaperKind PaperKind => (PaperKind)_Paper.SelectedItem;
        public Margins Margins => new Margins(Hundredths(0), Hundredths(1), Hundredths(2), Hundredths(3));
        private int Hundredths(int i) => (int)Math.Round((double)_Margins[i].Value / 0.254);
    }
}
