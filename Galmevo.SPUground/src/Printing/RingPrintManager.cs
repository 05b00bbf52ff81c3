/*
 * Lays out and prints a set of blast rings, one page per ring, through a DevExpress composite link
 * and printing system. CreateDocument() rebuilds the composite link with one page link per
 * selected ring, and each page link calls the private drawing overload to draw its ring. That
 * overload renders the ring through a print viewport fitted to the page, then adds the title box
 * and logos from PrintLegend. ShowPreview and ExportDocument copy the stored page settings and
 * options in, rebuild the links and regenerate pages before showing or exporting; preview changes
 * to margins or page settings trigger regeneration through the event handlers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Galmevo.SPUground.Classes;
using Galmevo.SPUground.Entities;
using Galmevo.SPReporting;
using DevExpress.XtraPrinting.Preview;
using DevExpress.XtraPrinting;
using QuateLio.Forms;
using DevExpress.XtraPrintingLinks;
using System.Drawing.Printing;
using System.IO;
using QuateLio;
using Galmevo.EVLibrary;
using Calnoza.Utils;
using Calnoza.WinForms;
using Galmevo.SPUground.Properties;
using DevExpress.XtraPrinting.Drawing;
using System.Drawing;
using OpenTK;
namespace Galmevo.SPUground.Printing
{
    public partial class RingPrintManager : BaseScalePrintManager
    {
        /// <summary>
        /// Selects how GetPrintScale builds each ring's view: ZoomAll takes the ring's default view
        /// for the page size, LastView its stored view at index 0.
        /// </summary>
        public enum ScaleOptionType : int { ZoomAll = 0, LastView = 1 }

        private readonly IWin32Window _Parent;
        private readonly SPUGBlast _Blast;
        private readonly PageSettings _PageSettings;
        private readonly CompositeLink _ComponentLink;
        private readonly PrintingSystem _PrintingSystem;
        private readonly string _JobTitle;
        private bool _ShowTitleBox;
        private bool _BlackAndWhite;
        /// <summary>
        /// Passed to every ring viewport as its text size; starts at 3.5.
        /// </summary>
        private double _TextSize;
        private ScaleOptionType _ScaleOption;
        /// <summary>
        /// Filters which rings the blast returns; it is read again each time Rings is enumerated,
        /// so a change takes effect at the next rebuild.
        /// </summary>
        private ReportSelection _Selection;
        private Set<RingPrintOptions> _UserOptions;
        /// <summary>
        /// Size of the on-screen GL control, used as the viewport's drawing size so a saved view
        /// state projects with the proportions it had on screen.
        /// </summary>
        private Size _glControlSize;
        /// <summary>
        /// Holds its default value until PaperSize is assigned, so the constructor hands that
        /// default to the link.
        /// </summary>
        public PaperKind _PaperKind;
        private PaperSize _PaperSize;

        public RingPrintManager(IWin32Window parent, SPUGBlast blast, string jobTitle, Size glControlSize)
        {
            _PageSettings = new PageSettings();
            _JobTitle = "";
            _ShowTitleBox = true;
            _TextSize = 3.5;
            _Parent = parent;
            _Blast = blast;
            _JobTitle = jobTitle;
            _glControlSize = glControlSize;

            // Both handlers regenerate the link's pages, so margin or paper changes made in the
            // preview show at once.
            _PrintingSystem = new PrintingSystem();
            _PrintingSystem.AfterMarginsChange += PrintingSystem_AfterMarginsChange;
            _PrintingSystem.PageSettingsChanged += PrintingSystem_PageSettingsChanged;

            _ComponentLink = new CompositeLink(_PrintingSystem);

            _ComponentLink.PaperKind = _PaperKind;
            _ComponentLink.Landscape = _PageSettings.Landscape;

            // The three header strings fill the left, centre and right columns, putting the job
            // title in the centre.
            PageHeaderFooter header = new PageHeaderFooter();
            header.Header.Content.AddRange(new string[] { "", _JobTitle, "" });
            header.Header.LineAlignment = BrickAlignment.Center;
            _ComponentLink.PageHeaderFooter = header;

            // Adds the per-ring page links now so the link has content before the first preview or
            // export.
            CreateDocument();
        }

        public PageSettings PageSettings
        {
            get { return _PageSettings; }
        }

        public bool ShowTitleBox
        {
            get { return _ShowTitleBox; }
            set { _ShowTitleBox = value; }
        }

        public override bool BlackAndWhite
        {
            get { return _BlackAndWhite; }
            set { _BlackAndWhite = value; }
        }

        public override double TextSize
        {
            get { return _TextSize; }
            set { _TextSize = value; }
        }

        /// <summary>
        /// The title block, or the footer with the file name when the title block is off.
        /// </summary>
        public override TitleOptions TitleDisplayOptions
        {
            get { return _ShowTitleBox ? TitleOptions.TitleBlock : TitleOptions.FileName; }
            set { _ShowTitleBox = value == TitleOptions.TitleBlock; }
        }

        /// <summary>
        /// Each ring is fitted to its page (ScaleOption), so the scale dialog is opened with a fixed scale and the
        /// value it passes is not used.
        /// </summary>
        public override void SetPrintScale(double printScale) { }

        public ScaleOptionType ScaleOption
        {
            get { return _ScaleOption; }
            set { _ScaleOption = value; }
        }

        public ReportSelection Selection
        {
            get { return _Selection; }
            set { _Selection = value; }
        }

        public Set<RingPrintOptions> UserOptions
        {
            get { return _UserOptions; }
            set { _UserOptions = value; }
        }
        /// <summary>
        /// Setting this passes the paper kind to the link and to the printing system's page settings,
        /// which later page links read.
        /// </summary>
        public override PaperSize PaperSize { get { return _PaperSize; } set{
                _PaperSize = value;
                _PaperKind = _PaperSize.Kind;
                _ComponentLink.PaperKind = _PaperKind;
                _PrintingSystem.PageSettings.PaperKind = _PaperKind;
                var printerSettings = new PrinterSettingsUsing { UsePaperKind = true };
            } }

        public override void ShowPreview(IWin32Window parent)
        {
            // The printing system and the link each keep their own orientation and margins, so the
            // stored settings are pushed into both.
            _PrintingSystem.PageSettings.Landscape = _PageSettings.Landscape;
            _PrintingSystem.PageSettings.Margins.Top = _PageSettings.Margins.Top;
            _PrintingSystem.PageSettings.Margins.Left = _PageSettings.Margins.Left;
            _PrintingSystem.PageSettings.Margins.Bottom = _PageSettings.Margins.Bottom;
            _PrintingSystem.PageSettings.Margins.Right = _PageSettings.Margins.Right;

            _ComponentLink.Landscape = _PageSettings.Landscape;
            _ComponentLink.Margins.Top = _PageSettings.Margins.Top;
            _ComponentLink.Margins.Left = _PageSettings.Margins.Left;
            _ComponentLink.Margins.Bottom = _PageSettings.Margins.Bottom;
            _ComponentLink.Margins.Right = _PageSettings.Margins.Right;

            // The footer is cleared on every call so repeated previews do not stack lines, and it
            // is filled only when the title box is off because the title box carries that
            // information instead.
            PageHeaderFooter footer = _ComponentLink.PageHeaderFooter as PageHeaderFooter;
            footer.Footer.Content.Clear();
            if (!_ShowTitleBox)
            {
                footer.Footer.Content.AddRange(GetFooterStrings());
                footer.Footer.LineAlignment = BrickAlignment.Far;
            }

            // Rebuilt after the settings are applied so each new page link picks up the current
            // orientation and paper kind.
            CreateDocument();
            frmPrintPreview.Execute(_Parent, _PrintingSystem, _ComponentLink);

            // Copies back whatever the user changed in the preview so the next preview or export
            // starts from it; the int casts truncate any fractional margin.
            _PageSettings.Landscape = _PrintingSystem.PageSettings.Landscape;
            _PageSettings.Margins.Top = (int)_PrintingSystem.PageSettings.Margins.Top;
            _PageSettings.Margins.Left = (int)_PrintingSystem.PageSettings.Margins.Left;
            _PageSettings.Margins.Bottom = (int)_PrintingSystem.PageSettings.Margins.Bottom;
            _PageSettings.Margins.Right = (int)_PrintingSystem.PageSettings.Margins.Right;
        }

        private string[] GetFooterStrings()
        {
            // Left column holds the program name, version and date, the centre is empty and the
            // right holds the blast's full file path.
            return new string[] { SPFeatures.AppDisplayName + " " + Application.ProductVersion + " " + DateTime.Now.ToShortDateString(), "", _Blast.FileName };
        }

        public override string ExportFilename
        {
            get
            {
                // A saved blast exports next to its file with a .pdf extension; an unsaved one
                // goes to the last used folder under the unnamed-blast name with the time
                // inserted, so 14:05:09 gives "140509".
                if (_Blast.FileName != "")
                    return Path.ChangeExtension(_Blast.FileName, "pdf");
                else
                    return Path.Combine(AppUtils.UserData.asString("Files/LastFilePath", ""), String.Format(strResources.stUnnamedBlast, DateTime.Now.ToString("HHmmss")) + ".pdf");
            }
        }

        public override void ExportDocument(string filename)
        {
            // PDF metadata: author is the logged-on user name and title is the job title.
            _PrintingSystem.ExportOptions.Pdf.DocumentOptions.Author = Environment.UserName;
            _PrintingSystem.ExportOptions.Pdf.DocumentOptions.Application = Application.ProductName;
            _PrintingSystem.ExportOptions.Pdf.DocumentOptions.Subject = strResources.stPdfPropertiesSubject;
            _PrintingSystem.ExportOptions.Pdf.DocumentOptions.Title = _JobTitle;

            _PrintingSystem.ExportOptions.Pdf.Compressed = true;
            _PrintingSystem.ExportOptions.Pdf.ConvertImagesToJpeg = true;
            _PrintingSystem.ExportOptions.Pdf.ImageQuality = PdfJpegImageQuality.Highest;

            // The first call rebuilds the per-ring page links from the current selection and
            // settings; the link's own CreateDocument then generates the pages that ExportToPdf
            // writes.
            CreateDocument();
            _ComponentLink.CreateDocument();
            _PrintingSystem.ExportToPdf(filename);
        }

        public void PrintDocument()
        {
            // Prints the pages the printing system currently holds; no rebuild or page generation
            // happens here.
            _PrintingSystem.Print();
        }

        private IEnumerable<IPrintingRings> Rings
        {
            // Asks the blast for its printing rings on each access; only SPUGBasePlane items among
            // them get pages.
            get { return _Blast.GetPrintingRingList(_Selection); }
        }

        private EVOpenGLControlState GetPrintScale(SPUGBasePlane ring, SizeF size)
        {
            // Any value other than the two cases falls through to the default view.
            switch (_ScaleOption)
            {
                case ScaleOptionType.ZoomAll:
                    return ring.GetDefaultRingView(size);
                case ScaleOptionType.LastView:
                    return ring.GetRingView(size, 0);
            }

            return ring.GetDefaultRingView(size);
        }

        public void PrintLegend(Graphics gr, RectangleF rect)
        {
            // Draws up to two logo images at the bottom left of the page and, when the title box
            // is on, a five-row box at the bottom right, each row holding either custom text or a
            // label and value from the blast.
            int ii, jj;
            int wid;
            int cnt = 5;
            SizeF sz;
            Rectangle t_rect;
            int height;

            using (Brush legend_brush = new SolidBrush(Color.White))
            using (Brush text_brush = new SolidBrush(Color.Black))
            using (Font text_font = new Font("Tahoma", 12f, FontStyle.Regular))
            {
                // The height of one line of text sets the title box row height and the logo
                // height.
                sz = gr.MeasureString("X", text_font, 450);
                height = Convert.ToInt32(sz.Height);
                // Logos span five text lines in landscape and three in portrait; with a 19-unit
                // line that is 95 or 57 units tall.
                if (_PageSettings.Landscape)
                    wid = Convert.ToInt32(cnt * sz.Height);
                else
                    wid = Convert.ToInt32(3 * sz.Height);
                int wd = 0;
                int ht = 0;
                // Each logo is drawn only if its path is set and the file exists; any exception
                // while loading or drawing it is swallowed so the page still prints.
                if (PrintOptions.Image1Location != "" && File.Exists(PrintOptions.Image1Location))
                {
                    try
                    {
                        ht = wid;
                        Bitmap image = new Bitmap(PrintOptions.Image1Location);
                        if (_BlackAndWhite)
                            image = EVVectorLib.ConvertToGreyScale(image);
                        // Width keeps the image's aspect ratio with integer arithmetic, so a
                        // 200×100 image at height 95 is drawn 190 wide.
                        gr.DrawImage(image, new RectangleF(rect.Left + 2, rect.Bottom - ht - 1, ht * image.Width / image.Height, ht));
                        wd += ht * image.Width / image.Height;
                    }
                    catch (Exception)
                    {
                    }
                }
                if (PrintOptions.Image2Location != "" && File.Exists(PrintOptions.Image2Location))
                {
                    try
                    {
                        ht = wid;
                        Bitmap image = new Bitmap(PrintOptions.Image2Location);
                        if (_BlackAndWhite)
                            image = EVVectorLib.ConvertToGreyScale(image);
                        // The second logo starts where the first ended, offset by the first logo's
                        // width.
                        gr.DrawImage(image, new RectangleF(rect.Left + wd + 2, rect.Bottom - ht - 1, ht * image.Width / image.Height, ht));
                        wd += ht * image.Width / image.Height;
                    }
                    catch (Exception)
                    {
                    }
                }

                // Clipping to the page rect keeps the title box and border from drawing outside
                // it.
                gr.Clip = new Region(rect);
                gr.DrawRectangle(Pens.Black, rect.Left, rect.Top, rect.Width - 3f, rect.Height - 2f);

                if (_ShowTitleBox)
                {
                    // The box is 450 units wide with its bottom-right corner just inside the page
                    // rect; five rows of one text line each are filled white and outlined in turn.
                    t_rect = new Rectangle(new Point(Convert.ToInt32(rect.Right - 450 - 3), Convert.ToInt32(rect.Bottom - cnt * sz.Height - 2)), new Size(450, height));

                    for (ii = 0; ii < cnt; ii++)
                    {
                        gr.FillRectangle(legend_brush, t_rect);
                        gr.DrawRectangle(Pens.Black, t_rect);
                        t_rect.Offset(0, height);
                    }

                    // jj is the top of the current row and advances by one row height after each
                    // line of text.
                    jj = Convert.ToInt32(rect.Bottom - cnt * sz.Height);
                    if (PrintOptions.UseCustomText1)
                        gr.DrawString(PrintOptions.CustomText1, text_font, text_brush, new PointF(rect.Right - 450, jj));
                    else
                    {
                        // With no custom text, the first row shows the program name and version on
                        // the left and today's date right-aligned by its measured width.
                        gr.DrawString(SPFeatures.AppDisplayName + " " + Application.ProductVersion, text_font, text_brush, new PointF(rect.Right - 450, jj));
                        string sVal = DateTime.Now.ToString("d");
                        SizeF sz_val = gr.MeasureString(sVal, text_font);
                        gr.DrawString(sVal, text_font, text_brush, new PointF(rect.Right - sz_val.Width, jj));
                    }

                    jj += height;
                    if (PrintOptions.UseCustomText2)
                        gr.DrawString(PrintOptions.CustomText2, text_font, text_brush, new PointF(rect.Right - 450, jj));
                    else
                    {
                        // Default rows draw a resource label at the box's left edge and the value
                        // 120 units to its right.
                        gr.DrawString(strResources.stMine, text_font, text_brush, new PointF(rect.Right - 450, jj));
                        gr.DrawString(_Blast.BlastHeader.Mine, text_font, text_brush, new PointF(rect.Right - 450 + 120, jj));
                    }
                    jj += height;

                    if (PrintOptions.UseCustomText3)
                        gr.DrawString(PrintOptions.CustomText3, text_font, text_brush, new PointF(rect.Right - 450, jj));
                    else
                    {
                        gr.DrawString(strResources.stLocation, text_font, text_brush, new PointF(rect.Right - 450, jj));
                        gr.DrawString(_Blast.BlastHeader.Location, text_font, text_brush, new PointF(rect.Right - 450 + 120, jj));
                    }
                    jj += height;

                    if (PrintOptions.UseCustomText4)
                        gr.DrawString(PrintOptions.CustomText4, text_font, text_brush, new PointF(rect.Right - 450, jj));
                    else
                    {
                        gr.DrawString(strResources.stTitleAuthor, text_font, text_brush, new PointF(rect.Right - 450, jj));
                        gr.DrawString(_Blast.FileHeader.Title + "   " + _Blast.FileHeader.Author, text_font, text_brush, new PointF(rect.Right - 450 + 120, jj));
                    }
                    jj += height;

                    if (PrintOptions.UseCustomText5)
                        gr.DrawString(PrintOptions.CustomText5, text_font, text_brush, new PointF(rect.Right - 450, jj));
                    else
                    {
                        gr.DrawString(strResources.stFilename, text_font, text_brush, new PointF(rect.Right - 450, jj));
                        gr.DrawString(Path.GetFileName(_Blast.FileName), text_font, text_brush, new PointF(rect.Right - 450 + 120, jj));
                    }
                }
            }
        }

        private void CreateDocument()
        {
            // Clearing first keeps repeated calls from adding duplicate pages for the same ring.
            _ComponentLink.Links.Clear();
            foreach (SPUGBasePlane ring_x in Rings.OfType<SPUGBasePlane>())
            {
                // Each ring gets its own page link whose component calls back into the drawing
                // overload below with that ring; orientation and paper kind are taken now, so
                // later changes need a rebuild.
                var item = new PrintableComponentLink(_PrintingSystem)
                {
                    Component = new RingViewComponentLink(CreateDocument, ring_x),
                    Landscape = _PageSettings.Landscape,
                    PaperKind = _PrintingSystem.PageSettings.PaperKind
                };
                _ComponentLink.Links.Add(item);
            }
        }

        /// <summary>
        /// Draws one ring page: the ring with its ID, all entities and no extents, then the title
        /// box if enabled, then a border inset by one unit.
        /// </summary>
        private void CreateDocument(Graphics gr, RectangleF rect, SPUGBasePlane ring)
        {
            var owner = new RingPrintViewOwner(ring) { DrawRingID = true, DrawRingExtents = false, DrawAllEntities = true };
            // The view state comes from the scale option, and SetPrintScale then fits that view to
            // the page rect, replacing the view's ortho scale as the print scale.
            EVOpenGLControlState state = GetPrintScale(ring, rect.Size);
            RingPrintScaleViewport printVp = new RingPrintScaleViewport(_glControlSize, state, state.OrthoScale, _TextSize, _BlackAndWhite);
            printVp.SetPrintScale(0, Size.Truncate(rect.Size));

            owner.PrintRender(gr, Rectangle.Truncate(rect), printVp, 1.0f);
            if (ShowTitleBox)
                PrintLegend(gr, rect);

            Rectangle r = Rectangle.Truncate(rect);
            r.Inflate(-1, -1);
            gr.DrawRectangle(Pens.Black, r);
        }

        void PrintingSystem_PageSettingsChanged(object sender, EventArgs e)
        {
            // Regenerates pages from the existing page links without rebuilding them, so per-link
            // orientation and paper kind set earlier stay as they are.
            _ComponentLink.CreateDocument();
        }

        void PrintingSystem_AfterMarginsChange(object sender, MarginsChangeEventArgs e)
        {
            _ComponentLink.CreateDocument();
        }
    }
}
