/*
 * Collects print options for a view (scale, paper size, orientation, margins, text size, titles
 * and logos), then renders the page through one of two paths that both end in the static
 * PrintDocument_PrintPage. Preview and PDF export go through a DevExpress PrintingSystem whose
 * PrintableComponentLink calls back into CreateDocument. The printer-settings button instead
 * prints straight from a System.Drawing PrintDocument whose PrintPage handler calls the same
 * static method. Both paths share _PageSettings (margins and orientation, remembered by _UIPrefs)
 * and the geometry that UpdatePrintArea derives from it. Execute must fill the fields before the
 * form loads, and the _Setup flag keeps option handlers idle until Load has built everything.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Printing;
using System.Drawing.Imaging;
using System.Windows.Forms;
using System.IO;
using DevExpress.XtraEditors;
using Calnoza.WinForms;
using Galmevo.EVLibrary;
using QuateLio;
using QuateLio.Forms;
using Galmevo.SPUground.Classes;
using Galmevo.SPUground.Properties;
using Galmevo.SPUground.Tools;
using DevExpress.XtraPrinting;
using Galmevo.SPUground.Printing;
using Galmevo.CommonDesign;
using Calnoza.Utils;
using DevExpress.XtraLayout;
using DevExpress.XtraPrintingLinks;
using DevExpress.XtraPrinting.Drawing;
using DevExpress.XtraPrinting.Native;
using PageSettings = System.Drawing.Printing.PageSettings;
using SHOTPlus;
using SHOTPlus.Services;

namespace Galmevo.SPUground.Forms
{
    public partial class frmScalePrintingNewDlg : XtraForm, IFormTranslationCheck
    {
        #region Constructors

        /// <summary>
        /// Static, so one switch for every dialog instance and every caller of ConvertToGreyScale:
        /// true picks the weighted 0.30/0.59/0.11 grey matrix, false the equal 0.5 weights.
        /// </summary>
        public static bool CORRECT_LUMINANCE = true;

        /// <summary>
        /// Only PrintPage does any drawing; the BeginPrint, EndPrint and QueryPageSettings handlers
        /// attached here have empty bodies.
        /// </summary>
        public frmScalePrintingNewDlg()
        {
            // Required designer support.
            InitializeComponent();
            // Properties are registered with this manager in Load and written out in FormClosing,
            // so the form must be loaded before Save has anything to store.
            _UIPrefs = new UserInterfacePrefsMgr(this);
            _PrintDocument = new PrintDocument();
            _PrintDocument.BeginPrint += PrintDocument_BeginPrint;
            _PrintDocument.PrintPage += PrintDocument_PrintPage;
            _PrintDocument.EndPrint += PrintDocument_EndPrint;
            _PrintDocument.QueryPageSettings += PrintDocument_QueryPageSettings;
        }

        #endregion Constructors

        #region Properties

        /// <summary>
        /// Used only by the direct-print path and by SetPrintArea/UpdatePrintArea, which read its
        /// DefaultPageSettings for hard margins, printable area and paper bounds.
        /// </summary>
        private readonly PrintDocument _PrintDocument;
        /// <summary>
        /// Null until Load runs; preview, PDF export and the two PrintingSystem event handlers all
        /// assume Load has created it.
        /// </summary>
        private PrintableComponentLink _ComponentLink;
        private PrintingSystem _PrintingSystem;
        /// <summary>
        /// The dialog's own margins and orientation, in hundredths of an inch. They are copied into
        /// the PrintingSystem and component link before preview or export, and the preview's edits
        /// are copied back here afterwards.
        /// </summary>
        private readonly PageSettings _PageSettings = new PageSettings();
        /// <summary>
        /// Margins less the printer's hard margins, set by SetPrintArea; its height also feeds
        /// FreeScale and the pixel scale in PrintDocument_PrintPage.
        /// </summary>
        private Rectangle _PrintArea;
        private readonly float _PrintScale;
        /// <summary>
        /// Paper bounds from _PrintDocument.DefaultPageSettings, in hundredths of an inch; the
        /// height drives Pixels and the millimetre conversion for the pixel scale, half the width
        /// caps the title block in TitleAspectRatio.
        /// </summary>
        private int _PaperWidth;
        private int _PaperHeight;
        /// <summary>
        /// FreeScale takes the model scale from the vertical distance between these two points.
        /// </summary>
        private Point _TopLeft;
        private Point _BotRight;
        /// <summary>
        /// When true, PrintDocument_PrintPage writes page geometry diagnostics in place of the
        /// rendered view.
        /// </summary>
        private readonly bool _TestPrint = false;
        private IEntityOwner _EntityOwner;
        private IScalePrintViewport _Viewport;
        private IEditView _EditView;
        /// <summary>
        /// Null when the owner isn't an SPUGBlast; CreateDocument guards this, but ExportFilename
        /// and GetFooterStrings read it directly and so need an SPUGBlast owner.
        /// </summary>
        private SPUGBlast _Blast => _EntityOwner as SPUGBlast;
        private string _ReportTitle = "";
        private bool _FixedScale = false;
        /// <summary>
        /// The three delegates are passed unchanged to the static renderer: the before hook gets
        /// the title-reduced draw area, printRender gets the full margin bounds, the after hook
        /// gets the restored draw area.
        /// </summary>
        public SPPrintMgrTool.AfterPrintDelegate _BeforePrintRender;
        private SPPrintMgrTool.PrintDelegate _PrintRender;
        public SPPrintMgrTool.AfterPrintDelegate _AfterPrintRender;

        /// <summary>
        /// True until the end of Load; the orientation, logo and title handlers return at once
        /// while it is set, so control changes made during setup don't run UpdatePrintArea early.
        /// </summary>
        private bool _Setup = true;
        /// <summary>
        /// Set when listing paper sizes throws InvalidPrinterException; it shows the warning label
        /// and keeps Preview disabled.
        /// </summary>
        private bool _NoPrinters;
        private readonly UserInterfacePrefsMgr _UIPrefs;

        #endregion Properties

        #region Methods

        /// <summary>
        /// The fields are assigned before ShowDialog so that Load, which runs inside ShowDialog,
        /// sees the owner, view and title; the using block disposes the form once it closes, and
        /// the result is true only for DialogResult.OK.
        /// </summary>
        public static bool Execute(IWin32Window parent, IEntityOwner blast, IScalePrintViewport viewport, IEditView editView, SPPrintMgrTool.AfterPrintDelegate beforeBrickPaint, SPPrintMgrTool.PrintDelegate printRender, SPPrintMgrTool.AfterPrintDelegate afterBrickPaint, string reportTitle, bool fixedScale = false)
        {
            using (frmScalePrintingNewDlg dlg = new frmScalePrintingNewDlg())
            {
                dlg._EntityOwner = blast;
                dlg._Viewport = viewport;
                dlg._EditView = editView;
                dlg._AfterPrintRender = afterBrickPaint;
                dlg._BeforePrintRender = beforeBrickPaint;
                dlg._PrintRender = printRender;
                dlg._ReportTitle = reportTitle;
                dlg._FixedScale = fixedScale;
                if (dlg.ShowDialog(parent) == DialogResult.OK)
                {
                    return true;
                }
                return false;
            }
        }

        public bool ShowLogos
        {
            get { return chkShowLogos.Checked; }
        }

        /// <summary>
        /// The spin editor is integer-only and bounded to 2..32, so the cast drops nothing in
        /// practice.
        /// </summary>
        public int TextSize
        {
            get { return (int) spinTextSize.Value; }
        }

        /// <summary>
        /// Printable height between top and bottom margins in hundredths of an inch; for example a
        /// paper height of 1169 with the default margins of 20 and 12 gives 1169 - 20 - 12 = 1137.
        /// </summary>
        public int Pixels
        {
            get { return _PaperHeight - _PageSettings.Margins.Top - _PageSettings.Margins.Bottom; }
        }

        /// <summary>
        /// rgbTitles has three items: index 0 shows the title block, index 1 shows the file name,
        /// index 2 shows neither.
        /// </summary>
        public bool ShowTitles
        {
            get { return rgbTitles.SelectedIndex == 0; }
        }

        public bool ShowFileName
        {
            get { return rgbTitles.SelectedIndex == 1; }
        }

        /// <summary>
        /// rgpLandscape index 0 is landscape and index 1 portrait; Load and
        /// btnPrinterSettings_Click map the flag back with the same convention.
        /// </summary>
        public bool Landscape
        {
            get { return rgpLandscape.SelectedIndex == 0; }
        }

        #endregion Methods

        #region Event Handlers

        private void frmScalePrintingDlg_Load(object sender, EventArgs e)
        {
            // Default margins in hundredths of an inch; they are assigned before the margin
            // properties are registered with _UIPrefs below.
            _PageSettings.Margins.Left = 12;
            _PageSettings.Margins.Right = 12;
            _PageSettings.Margins.Bottom = 12;
            _PageSettings.Margins.Top = 20;

            _UIPrefs.RememberForm(UIPrefsFormResize.SizeAndPosition);
            _UIPrefs.RememberProperty(rgbTitles, nameof(rgbTitles.SelectedIndex));
            // With a fixed scale the scale selection is not remembered, because it is forced to
            // the first item and locked further down.
            if (!_FixedScale)
            {
                _UIPrefs.RememberProperty(radioScale, nameof(radioScale.SelectedIndex));
            }

            _UIPrefs.RememberProperty(checkBlackAndWhite, nameof(checkBlackAndWhite.Checked));
            _UIPrefs.RememberProperty(spinTextSize, nameof(spinTextSize.EditValue));
            _UIPrefs.RememberProperty(spinCustomScale, nameof(spinCustomScale.EditValue));
            _UIPrefs.RememberProperty(checkAllPaperSizes, nameof(checkAllPaperSizes.Checked));
            _UIPrefs.RememberProperty(_PageSettings.Margins, nameof(_PageSettings.Margins.Top));
            _UIPrefs.RememberProperty(_PageSettings.Margins, nameof(_PageSettings.Margins.Left));
            _UIPrefs.RememberProperty(_PageSettings.Margins, nameof(_PageSettings.Margins.Bottom));
            _UIPrefs.RememberProperty(_PageSettings.Margins, nameof(_PageSettings.Margins.Right));
            _UIPrefs.RememberProperty(_PageSettings, nameof(_PageSettings.Landscape));

            if (_FixedScale)
            {
                radioScale.SelectedIndex = 0;
                radioScale.Enabled = false;
            }

            // Runs before UpdateEnableState because Preview's enabled state depends on the paper
            // selection and on _NoPrinters, which this call may set.
            GetPaperSizes();

            // _Setup is still true, so setting the radio group here doesn't fire UpdatePrintArea;
            // the document's default orientation is synced first so the explicit UpdatePrintArea
            // call reads matching bounds.
            rgpLandscape.SelectedIndex = _PageSettings.Landscape ? 0 : 1;
            _PrintDocument.DefaultPageSettings.Landscape = _PageSettings.Landscape;
            UpdatePrintArea();

            //Initialize printing system and component link
            _PrintingSystem = new PrintingSystem();
            // Any margin or page-setting change made inside the preview regenerates the link's
            // document so the preview reflects it.
            _PrintingSystem.AfterMarginsChange +=
                _PrintingSystem_AfterMarginsChange;
            _PrintingSystem.PageSettingsChanged +=
                _PrintingSystem_PageSettingsChanged;

            _ComponentLink = new PrintableComponentLink(_PrintingSystem);
            // The link draws each page by calling back into CreateDocument with the page's
            // graphics and rectangle.
            _ComponentLink.Component = new PageViewComponentLink(CreateDocument);
            _ComponentLink.Landscape = _PageSettings.Landscape;
            _ComponentLink.PaperKind = _PrintingSystem.PageSettings.PaperKind;

            PageHeaderFooter pageHeaderFooter = new PageHeaderFooter();
            // Three header slots, left to right; only the centre one carries the report title.
            pageHeaderFooter.Header.Content.AddRange(new[] { "", _ReportTitle, "" });
            pageHeaderFooter.Header.LineAlignment = BrickAlignment.Center;
            _ComponentLink.PageHeaderFooter = pageHeaderFooter;

            // From here on the option handlers respond to user changes.
            _Setup = false;
            UpdateEnableState();
        }

        private void frmScalePrintingDlg_Shown(object sender, EventArgs e)
        {
            AnalyticsService.Instance.TrackFormView(this);
        }

        private void frmScalePrintingDlg_FormClosing(object sender, FormClosingEventArgs e)
        {
            _UIPrefs.Save();
        }

        /// <summary>
        /// Fired by the PrintingSystem, so _ComponentLink already exists by the time this can run.
        /// </summary>
        private void _PrintingSystem_PageSettingsChanged(object sender, EventArgs e)
        {
            _ComponentLink.CreateDocument();
        }

        private void _PrintingSystem_AfterMarginsChange(object sender, MarginsChangeEventArgs e)
        {
            _ComponentLink.CreateDocument();
        }

        /// <summary>
        /// Lists the default printer's paper sizes into the combo box and selects the one matching
        /// the printer's default. Reading printer settings throws InvalidPrinterException when no
        /// printer is installed; the combo was cleared before the try, so it stays empty and
        /// Preview stays disabled.
        /// </summary>
        private void GetPaperSizes()
        {
            PrinterSettings PS = new PrinterSettings();
            PaperSize currentSize = null;
            comboPaperSize.Properties.Items.Clear();

            try
            {
                PaperSize currentPaperSize = PS.DefaultPageSettings.PaperSize;
                foreach (PaperSize Size in PS.PaperSizes)
                {
                    // Custom sizes are listed only when checkAllPaperSizes is ticked; they are
                    // labelled by paper name because their kind name alone would not tell them
                    // apart.
                    if (checkAllPaperSizes.Checked || Size.Kind != PaperKind.Custom)
                    {
                        comboPaperSize.Properties.Items.Add(
                            new ListItemHelper<PaperSize>(
                                Size.Kind == PaperKind.Custom ? Size.PaperName.ToString() : Size.Kind.ToString(), Size));

                        // A match needs kind, width, height and paper name all equal, so two sizes
                        // of the same kind with different names or dimensions are not confused.
                        if (Size.Kind.ToString() == currentPaperSize.Kind.ToString() &&
                            Size.Height == currentPaperSize.Height && Size.Width == currentPaperSize.Width &&
                            Size.PaperName == currentPaperSize.PaperName)
                        {
                            currentSize = Size;
                        }
                    }
                }

                // currentSize stays null when no listed size matches the default, for example when
                // the default is a custom size and custom sizes are hidden.
                comboPaperSize.SelectedIndex = ListItemHelperBase<string, PaperSize>.FindInList(
                    comboPaperSize.Properties.Items, currentSize);
            }

            catch (InvalidPrinterException)
            {
                _NoPrinters = true;
            }
        }

        /// <summary>
        /// Rewrites scale items 1 to 5 as 1:5 to 1:100 and narrows the custom range to 1..1000;
        /// items 0 and 6 keep their labels. The value 10 is set before the limits change and lies
        /// inside both the old 10..100000 range and the new one.
        /// </summary>
        private void SetSmallScales()
        {
            radioScale.Properties.Items[1].Description = "1:5";
            radioScale.Properties.Items[1].Value = 5;
            radioScale.Properties.Items[2].Description = "1:10";
            radioScale.Properties.Items[2].Value = 10;
            radioScale.Properties.Items[3].Description = "1:20";
            radioScale.Properties.Items[3].Value = 20;
            radioScale.Properties.Items[4].Description = "1:50";
            radioScale.Properties.Items[4].Value = 50;
            radioScale.Properties.Items[5].Description = "1:100";
            radioScale.Properties.Items[5].Value = 100;
            spinCustomScale.Value = 10;
            spinCustomScale.Properties.MinValue = 1;
            spinCustomScale.Properties.MaxValue = 1000;
        }

        /// <summary>
        /// Falls back to A4 when no paper size is selected, for example after the no-printer path
        /// left the list empty.
        /// </summary>
        private PaperKind GetPaperKind()
        {
            var listItem = (ListItemHelper<PaperSize>) comboPaperSize.SelectedItem;
            if (listItem == null)
                return PaperKind.A4;
            return listItem.Payload.Kind;
        }

        private void btnPreview_Click(object sender, EventArgs e)
        {
            // Pushes paper kind, orientation and margins into both the PrintingSystem and the
            // link, since the link's own settings decide what CreateDocument lays out.
            _PrintingSystem.PageSettings.PaperKind = GetPaperKind();
            _PrintingSystem.PageSettings.Landscape = _PageSettings.Landscape;
            _PrintingSystem.PageSettings.Margins.Top = _PageSettings.Margins.Top;
            _PrintingSystem.PageSettings.Margins.Left = _PageSettings.Margins.Left;
            _PrintingSystem.PageSettings.Margins.Bottom = _PageSettings.Margins.Bottom;
            _PrintingSystem.PageSettings.Margins.Right = _PageSettings.Margins.Right;

            _ComponentLink.PaperKind = GetPaperKind();
            _ComponentLink.Landscape = _PageSettings.Landscape;
            _ComponentLink.Margins.Top = _PageSettings.Margins.Top;
            _ComponentLink.Margins.Left = _PageSettings.Margins.Left;
            _ComponentLink.Margins.Bottom = _PageSettings.Margins.Bottom;
            _ComponentLink.Margins.Right = _PageSettings.Margins.Right;

            PageHeaderFooter pageHeaderFooter = (PageHeaderFooter) _ComponentLink.PageHeaderFooter;
            // The footer is cleared on each click so repeated previews don't stack copies; it is
            // filled only when the title block is off, since that block already carries version
            // and date.
            pageHeaderFooter.Footer.Content.Clear();
            if (!ShowTitles)
            {
                pageHeaderFooter.Footer.Content.AddRange(GetFooterStrings());
                pageHeaderFooter.Footer.LineAlignment = BrickAlignment.Far;
            }

            _ComponentLink.CreateDocument();
            frmPrintPreview.Execute(this, _PrintingSystem, _ComponentLink);

            // After the preview closes, its orientation and margins become the dialog's settings
            // (margins truncated to whole hundredths), so edits made in the preview are kept and
            // saved on close.
            _PageSettings.Landscape = _PrintingSystem.PageSettings.Landscape;
            _PageSettings.Margins.Top = (int) _PrintingSystem.PageSettings.Margins.Top;
            _PageSettings.Margins.Left = (int) _PrintingSystem.PageSettings.Margins.Left;
            _PageSettings.Margins.Bottom = (int) _PrintingSystem.PageSettings.Margins.Bottom;
            _PageSettings.Margins.Right = (int) _PrintingSystem.PageSettings.Margins.Right;
        }

        /// <summary>
        /// Syncs the PrintDocument defaults from _PageSettings and opens the other preview dialog,
        /// which gets UpdatePrintArea to call when it changes settings.
        /// </summary>
        private void btnPreviewLegacy_Click(object sender, EventArgs e)
        {
            _PrintDocument.DefaultPageSettings.Landscape = _PageSettings.Landscape;
            _PrintDocument.DefaultPageSettings.Margins.Top = _PageSettings.Margins.Top;
            _PrintDocument.DefaultPageSettings.Margins.Left = _PageSettings.Margins.Left;
            _PrintDocument.DefaultPageSettings.Margins.Bottom = _PageSettings.Margins.Bottom;
            _PrintDocument.DefaultPageSettings.Margins.Right = _PageSettings.Margins.Right;
            frmPrintNewPreviewDlg.Execute(this, _PrintDocument, _PageSettings, UpdatePrintArea);
        }

        /// <summary>
        /// Copies orientation and margins only; the paper kind stays whatever was last set on the
        /// link, either in Load or by a preview.
        /// </summary>
        private void btnPrintPDF_Click(object sender, EventArgs e)
        {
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

            using (SaveFileDialog dlg = new SaveFileDialog())
            {
                dlg.DefaultExt = "pdf";
                dlg.Filter = Utilities.BuildFilter(strResources.stPdfFiles, "*.pdf");
                // The save dialog starts from ExportFilename, split into folder and name.
                dlg.FileName = Path.GetFileName(ExportFilename);
                dlg.InitialDirectory = Path.GetDirectoryName(ExportFilename);
                if (dlg.ShowDialog(this) == DialogResult.OK)
                {
                    this.ExportDocument(dlg.FileName);
                }
            }
        }

        private void btnPrintLogos_Click(object sender, EventArgs e)
        {
            // Opens the application settings on the logo page; btnPrintTitles below opens the
            // title page through the handler named btnPrintSettings_Click.
            AppSettingsMgr.EditSettings(strResources.stEditPrintLogos, false, PrintOptions.OPTION_PAGE_PRINT);
        }

        private void btnPrintSettings_Click(object sender, EventArgs e)
        {
            AppSettingsMgr.EditSettings(strResources.stEditPrintTitles, false, PrintOptions.OPTION_PAGE_PRINTPLAN);
        }

        #region Printing Code

        /// <summary>
        /// Margin offsets are measured from the printer's hard margins, so each margin is reduced
        /// by the hard margin and clamped at 0. Example: margins 12/12/20/12, hard margins 16,
        /// printable 800x1100 portrait: left = right = bottom = 0, top = 20 - 16 = 4, giving (0, 4,
        /// 800, 1096).
        /// </summary>
        private void SetPrintArea()
        {
            // Mono reports no printable area: the whole paper is printable then.
            RectangleF printable = _PrintDocument.DefaultPageSettings.PrintableArea;
            if (printable.IsEmpty)
                printable = new RectangleF(0, 0, _PrintDocument.DefaultPageSettings.PaperSize.Width, _PrintDocument.DefaultPageSettings.PaperSize.Height);
            int left;
            int right;
            int top;
            int bottom;
            // The landscape branch swaps the printable width and height; with the figures above it
            // gives width 1100 and height 800 - 4 = 796. The X hard margin is applied to left and
            // right, Y to top and bottom, in both branches.
            if (_PageSettings.Landscape)
            {
                left = _PageSettings.Margins.Left - (int) _PrintDocument.DefaultPageSettings.HardMarginX > 0
                    ? _PageSettings.Margins.Left - (int) _PrintDocument.DefaultPageSettings.HardMarginX
                    : 0;
                right = _PageSettings.Margins.Right - (int) _PrintDocument.DefaultPageSettings.HardMarginX > 0
                    ? _PageSettings.Margins.Right - (int) _PrintDocument.DefaultPageSettings.HardMarginX
                    : 0;
                top = _PageSettings.Margins.Top - (int) _PrintDocument.DefaultPageSettings.HardMarginY > 0
                    ? _PageSettings.Margins.Top - (int) _PrintDocument.DefaultPageSettings.HardMarginY
                    : 0;
                bottom = _PageSettings.Margins.Bottom - (int) _PrintDocument.DefaultPageSettings.HardMarginY > 0
                    ? _PageSettings.Margins.Bottom - (int) _PrintDocument.DefaultPageSettings.HardMarginY
                    : 0;

                _PrintArea = new Rectangle(
                    left, top, (int) printable.Height - left - right,
                    (int) printable.Width - top - bottom);
            }
            else
            {
                left = _PageSettings.Margins.Left - (int) _PrintDocument.DefaultPageSettings.HardMarginX > 0
                    ? _PageSettings.Margins.Left - (int) _PrintDocument.DefaultPageSettings.HardMarginX
                    : 0;
                right = _PageSettings.Margins.Right - (int) _PrintDocument.DefaultPageSettings.HardMarginX > 0
                    ? _PageSettings.Margins.Right - (int) _PrintDocument.DefaultPageSettings.HardMarginX
                    : 0;
                top = _PageSettings.Margins.Top - (int) _PrintDocument.DefaultPageSettings.HardMarginY > 0
                    ? _PageSettings.Margins.Top - (int) _PrintDocument.DefaultPageSettings.HardMarginY
                    : 0;
                bottom = _PageSettings.Margins.Bottom - (int) _PrintDocument.DefaultPageSettings.HardMarginY > 0
                    ? _PageSettings.Margins.Bottom - (int) _PrintDocument.DefaultPageSettings.HardMarginY
                    : 0;

                _PrintArea = new Rectangle(
                    left, top, (int) printable.Width - left - right,
                    (int) printable.Height - top - bottom);
            }
        }

        /// <summary>
        /// Must run after any change to orientation, margins or printer, because _PrintArea and the
        /// paper bounds feed the scale figures used when pages are drawn.
        /// </summary>
        private void UpdatePrintArea()
        {
            SetPrintArea();
            _PaperWidth = _PrintDocument.DefaultPageSettings.Bounds.Width;
            _PaperHeight = _PrintDocument.DefaultPageSettings.Bounds.Height;
        }

        private void UpdateEnableState()
        {
            labelNoPrintersInstalled.Visible = _NoPrinters;
            // Index 6 is the custom entry, the last of the seven scale items, so only then is the
            // custom value editable.
            spinCustomScale.Enabled = radioScale.SelectedIndex == 6;
            // Preview needs a selected paper size and at least one printer.
            btnPreview.Enabled = comboPaperSize.SelectedItem != null && !_NoPrinters;
        }

        private void radioScale_SelectedIndexChanged(object sender, EventArgs e)
        {
            UpdateEnableState();
        }

        public int GetNumTranslationViews()
        {
            // The dialog exposes a single view for translation checking, and showing it just shows
            // the form.
            return 1;
        }

        public void ShowTranslationView(int view)
        {
            Show();
        }

        private void spinTextSize_EditValueChanged(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// For an unnamed blast (empty FileName) the name is built from a resource pattern with the
        /// current time as HHmmss, placed in the last-used folder from user data; otherwise the
        /// blast's own path with its extension swapped, e.g. site.blast becomes site.pdf.
        /// </summary>
        public string ExportFilename
        {
            get
            {
                if (_Blast.FileName == "")
                {
                    return Path.Combine(
                        AppUtils.UserData.asString("Files/LastFilePath", ""),
                        string.Format(strResources.stUnnamedBlast, DateTime.Now.ToString("HHmmss")) + ".pdf");
                }
                
                return Path.ChangeExtension(_Blast.FileName, "pdf");
            }
        }

        private string[] GetFooterStrings()
        {
            // Three footer slots, left to right: app name, version and short date; empty centre;
            // blast file name on the right.
            return new[] {SPFeatures.AppDisplayName + " " + Application.ProductVersion + " " + DateTime.Now.ToShortDateString(), "", _Blast.FileName};
        }

        public void ExportDocument(string filename)
        {
            // PDF metadata and compression settings are applied to the link's printing system on
            // every export, before the document is rebuilt.
            _ComponentLink.PrintingSystem.ExportOptions.Pdf.DocumentOptions.Author = Environment.UserName;
            _ComponentLink.PrintingSystem.ExportOptions.Pdf.DocumentOptions.Application = Application.ProductName;
            _ComponentLink.PrintingSystem.ExportOptions.Pdf.DocumentOptions.Subject = strResources.stPdfPropertiesSubject;
            _ComponentLink.PrintingSystem.ExportOptions.Pdf.DocumentOptions.Title = _ReportTitle;
            _ComponentLink.PrintingSystem.ExportOptions.Pdf.Compressed = true;
            _ComponentLink.PrintingSystem.ExportOptions.Pdf.ConvertImagesToJpeg = true;
            _ComponentLink.PrintingSystem.ExportOptions.Pdf.ImageQuality = PdfJpegImageQuality.Highest;
            PageHeaderFooter pageHeaderFooter = (PageHeaderFooter) _ComponentLink.PageHeaderFooter;
            pageHeaderFooter.Footer.Content.Clear();
            if (!ShowTitles)
            {
                pageHeaderFooter.Footer.Content.AddRange(GetFooterStrings());
                pageHeaderFooter.Footer.LineAlignment = BrickAlignment.Far;
            }
         
            // Only sets the default name offered when exporting from the preview window, not the
            // file written below.
            _PrintingSystem.ExportOptions.PrintPreview.DefaultFileName = Path.GetFileNameWithoutExtension(ExportFilename);
            
            // The document is regenerated so the footer just rebuilt and the current options are
            // part of what ExportToPdf writes.
            _ComponentLink.CreateDocument(true);
            _ComponentLink.ExportToPdf(filename);
        }

        private void checkAllPaperSizes_CheckedChanged(object sender, EventArgs e)
        {
            // Refilling the list can clear or move the selection, so the enabled state is
            // recomputed after it.
            GetPaperSizes();
            UpdateEnableState();
        }

        private void comboPaperSize_SelectedIndexChanged(object sender, EventArgs e)
        {
            UpdateEnableState();
        }

        private void PrintDocument_EndPrint(object sender, PrintEventArgs e)
        {
        }

        private void PrintDocument_BeginPrint(object sender, PrintEventArgs e)
        {
        }

        /// <summary>
        /// Callback for the component link. It passes null as the tool title, so nothing is drawn
        /// above the print area here (the report title is already in the page header), and
        /// truncates the float page rectangle to whole units. _EditView must be an EVOpenGLControl
        /// or the cast throws before the renderer's error handler is reached.
        /// </summary>
        private void CreateDocument(Graphics gr, RectangleF rect)
        {
            // Set before every page; the static renderer resets it to false in its finally block,
            // so it must be re-applied each time.
            _Viewport.BlackAndWhite = checkBlackAndWhite.Checked;
            PrintDocument_PrintPage(
                gr,
                Rectangle.Truncate(rect),
                _PageSettings,
                _Viewport,
                _EntityOwner,
                _PrintArea,
                _PaperHeight,
                _PrintScale,
                FreeScale(_PrintArea.Height),
                ((EVOpenGLControl)_EditView).ClientRectangle,
                (float)spinTextSize.Value,
                ShowFileName,
                ShowLogos,
                ShowTitles,
                _Blast?.HoleVisibilityMgr.IsVisible(SPHoleVisibilityType.HoleStateLegend) ?? false,
                null,
                _Blast?.FileName ?? string.Empty,
                _BeforePrintRender,
                _PrintRender,
                _AfterPrintRender,
                _TestPrint,
                this.Font);
        }

        /// <summary>
        /// Direct-print page handler: uses the printer's margin bounds and page settings and passes
        /// the report title for drawing above the print area. HasMorePages is not set, so the job
        /// ends after one page.
        /// </summary>
        private void PrintDocument_PrintPage(
            object sender,
            PrintPageEventArgs ev)
        {
            _Viewport.BlackAndWhite = checkBlackAndWhite.Checked;
            PrintDocument_PrintPage(
                ev.Graphics,
                ev.MarginBounds,
                ev.PageSettings,
                _Viewport,
                _EntityOwner,
                _PrintArea,
                _PaperHeight,
                _PrintScale,
                FreeScale(_PrintArea.Height),
                ((EVOpenGLControl)_EditView).ClientRectangle,
                (float) spinTextSize.Value,
                ShowFileName,
                ShowLogos,
                ShowTitles,
                _Blast?.HoleVisibilityMgr.IsVisible(SPHoleVisibilityType.HoleStateLegend) ?? false,
                _ReportTitle,
                _Blast?.FileName ?? string.Empty,
                _BeforePrintRender,
                _PrintRender,
                _AfterPrintRender,
                _TestPrint,
                this.Font);
        }

        /// <summary>
        /// Draws one page onto any Graphics: border and clip, view rendering through the three
        /// delegates, optional title block, logos, tool title and file name. Transform, clip and
        /// font changes are undone in finally, and any exception is logged and shown in a message
        /// box instead of propagating to the print pipeline.
        /// </summary>
        public static void PrintDocument_PrintPage(
            Graphics gr,
            Rectangle marginBounds,
            PageSettings pageSettings,
            IScalePrintViewport viewport,
            IEntityOwner entityOwner,
            Rectangle printArea, 
            int paperHeight,
            float printScale,
            double freeScale,
            Rectangle screenRectangle,
            float textSize,
            bool showFileName,
            bool showLogos,
            bool showTitles,
            bool showHoleStateLegend,
            string toolTitle,
            string blastFileName,
            SPPrintMgrTool.AfterPrintDelegate beforePrintRender,
            SPPrintMgrTool.PrintDelegate printRender,
            SPPrintMgrTool.AfterPrintDelegate afterPrintRender,
            bool testPrint,
            Font testPrintFont)
        {
            try
            {
                // Line height comes from measuring the title, or the word Title when there is
                // none, so title block rows and logo sizes still get a height.
                Font myfont = new Font("Tahoma", textSize, FontStyle.Regular, GraphicsUnit.Point);
                SizeF oneLineSize = gr.MeasureString(string.IsNullOrEmpty(toolTitle) ? "Title" : toolTitle, myfont);

                int titleHeight = 0;
                int blastFilenameHeight = 0;
                if (showFileName)
                    blastFilenameHeight = (int) oneLineSize.Height;
               
                if (!string.IsNullOrEmpty(toolTitle))
                    titleHeight = (int)oneLineSize.Height;

                //scale the font
                EVOpenGLControl view = viewport as EVOpenGLControl;
                // Saved here and restored in the outer finally, so the view's own print font
                // survives whatever the delegates do.
                view?.SaveTextPrintFont();

                // Converts paper height from hundredths of an inch to millimetres, then gives
                // print-area units per metre. Example: 1169 -> 296.9 mm; a 1096-unit area gives
                // 1096 / 296.9 * 1000 ≈ 3691, passed to printRender.
                float result = (paperHeight / 100f) * 25.4f;
                float pixelScale = (printArea.Height / result) * 1000f;

                if (view != null)
                {
                    float fontSize = view.PrintFontSize;
                    view.SetTextPrintFont(fontSize, FontStyle.Regular);
                    view.TextPrintFont = new Font(view.TextPrintFont.FontFamily, fontSize);
                }

                //draw the map properly
                GraphicsState savedContext = gr.Save();
                try
                {
                    Rectangle drawArea = marginBounds;
                
                    // Border of width 2 around the margin bounds, then clipping to that rectangle
                    // keeps the view's drawing inside it.
                    using (Pen pen = new Pen(Color.Black, 2))
                    {
                        gr.DrawRectangle(pen, drawArea);
                    }
                    
                    gr.SetClip(drawArea);

                    //print blastworks logos
                    Bitmap Image1 = PrintOptions.Image1();
                    Bitmap Image2 = PrintOptions.Image2();

                    // Logo height equals four text lines; it is zero when logos are off or both
                    // images are missing, and this value is also handed to the two hooks.
                    float titleBlockHeight = oneLineSize.Height * 4;

                    if (!showLogos || (Image1 == null && Image2 == null))
                    {
                        titleBlockHeight = 0;
                    }

                    int padv = 0;
                    if (testPrint)
                    {
                        gr.DrawString($"Paper Size: {pageSettings.PaperSize}", testPrintFont, Brushes.Black, 10, 10);
                        gr.DrawString($"Hard margin X: {pageSettings.HardMarginX}", testPrintFont, Brushes.Black, 10, 30);
                        gr.DrawString($"Hard margin Y: {pageSettings.HardMarginY}", testPrintFont, Brushes.Black, 10, 50);
                        gr.DrawString($"Printable Area: {pageSettings.PrintableArea}", testPrintFont, Brushes.Black, 10, 70);
                        gr.DrawString($"Visible clip bounds: {gr.VisibleClipBounds}", testPrintFont, Brushes.Black, 10, 90);
                        gr.DrawString($"Margins: {pageSettings.Margins}", testPrintFont, Brushes.Black, 10, 110);
                        gr.DrawString($"Graphics PrintArea: {printArea}", testPrintFont, Brushes.Black, 10, 130);
                        gr.DrawString($"Graphics DrawArea: {drawArea}", testPrintFont, Brushes.Black, 10, 150);
                    }
                    else
                    {
                        // With titles on, the hooks draw into an area four lines shorter so
                        // content stays clear of the title block; printRender still gets the full
                        // margin bounds.
                        if (showTitles)
                            drawArea.Height -= (int)(oneLineSize.Height * 4);

                        // The viewport's text font is swapped for Tahoma at the chosen size only
                        // for the delegate calls and is restored even if one throws.
                        viewport.SaveTextPrintFont();
                        try
                        {
                            viewport.TextPrintFont = new Font("Tahoma", textSize, FontStyle.Regular, GraphicsUnit.Point);
                            //Optional display hook for border drawing etc
                            beforePrintRender?.Invoke(gr, drawArea, viewport, textSize, (int)titleBlockHeight, true, padv);

                            //Pass actual print area
                            printRender?.Invoke(gr, marginBounds, viewport, entityOwner, pixelScale);

                            //Done before the PrintOptions title render
                            if (showTitles)
                                drawArea.Height += (int)(oneLineSize.Height * 4);

                            afterPrintRender?.Invoke(gr, drawArea, viewport, textSize, (int)titleBlockHeight, true, padv);

                        }
                        finally
                        {
                            viewport.RestoreTextPrintFont();
                        }
                    }

                    //print title block
                    int centre = drawArea.Width / 2;
                    // Width of the label column; values and wrapped text start at this offset from
                    // the block's left edge.
                    int titleSize = (int)gr.MeasureString("Author/Mine" + "  ", myfont).Width;
                    if (showTitles)
                    {
                        int size;
                        int nlines;
                        string[,] titleBlockStrings = GetTitleBlockStrings(gr, myfont, titleSize, centre, printScale, out size, out nlines);
                        // The block is anchored to the bottom-right corner of the draw area, sized
                        // by the widest row and one line height per row including wrapped rows.
                        Rectangle outline = new Rectangle(drawArea.Right - size, drawArea.Bottom - (nlines * (int)oneLineSize.Height), size, nlines * (int)oneLineSize.Height);
                        gr.FillRectangle(Brushes.White, outline);
                        gr.DrawRectangle(Pens.Black, outline);
                        // Rows are drawn bottom-up from the scale row (5) to row 0. A wrapped
                        // continuation is drawn first, one line below its row; each row except row
                        // 0 gets a separator line at its top edge.
                        int yposition = outline.Bottom - (int)oneLineSize.Height - 1;
                        for (int line = 5; line >= 0; line--)
                        {
                            if (titleBlockStrings[line, 2] != null)
                            {
                                // Continuation text lines up with the value column when the row
                                // has a value, otherwise with the label at the left edge.
                                if (titleBlockStrings[line, 1] == null)
                                    gr.DrawString(titleBlockStrings[line, 2], myfont, Brushes.Black, (float)outline.Left + 5, yposition);
                                else
                                    gr.DrawString(titleBlockStrings[line, 2], myfont, Brushes.Black, (float)outline.Left + titleSize, yposition);
                                yposition -= (int)oneLineSize.Height;
                            }
                            if (line == 0)
                            {
                                // Row 0 puts its second string flush right, five units inside the
                                // block's right edge.
                                gr.DrawString(titleBlockStrings[line, 0], myfont, Brushes.Black, (float)outline.Left + 5, yposition);
                                gr.DrawString(titleBlockStrings[line, 1], myfont, Brushes.Black, (float)(outline.Right - (int)gr.MeasureString(titleBlockStrings[line, 1], myfont).Width - 5), yposition);
                            }
                            else
                            {
                                if (titleBlockStrings[line, 1] == null)
                                    gr.DrawString(titleBlockStrings[line, 0], myfont, Brushes.Black, (float)outline.Left + 5, yposition);
                                else
                                {
                                    gr.DrawString(titleBlockStrings[line, 0], myfont, Brushes.Black, (float)outline.Left + 5, yposition);
                                    gr.DrawString(titleBlockStrings[line, 1], myfont, Brushes.Black, (float)outline.Left + titleSize, yposition);
                                }
                            }
                            if (line != 0)
                                gr.DrawLine(Pens.Black, outline.Left, yposition, outline.Right, yposition);
                            yposition -= (int)oneLineSize.Height;
                        }

                    }

                    //draw the logos
                
                    if (showLogos)
                    {
                        // Logos start two units inside the draw area's left edge and sit two units
                        // above its bottom.
                        int xposition = drawArea.X + 2;
                        if (Image1 != null)
                        {
                            // Width follows the image's aspect ratio at the logo height; a 200x100
                            // image at height 60 gives scale 0.5 and width 120.
                            float scale = (float)Image1.Height / (float)Image1.Width;
                            int width = (int)(titleBlockHeight / scale);
                            Rectangle logo = new Rectangle(xposition, drawArea.Bottom - (int)titleBlockHeight - 2, width, (int) titleBlockHeight);
                            if (viewport.BlackAndWhite)
                            {
                                // A grey copy is drawn in place of the logo; ConvertToGreyScale
                                // returns a new bitmap each time.
                                Image1 = ConvertToGreyScale(Image1);
                            }
                            gr.DrawImage(Image1, logo);
                            xposition += width;
                        }

                        if (Image2 != null)
                        {
                            float scale = (float) Image2.Height / (float) Image2.Width;
                            int width = (int) (titleBlockHeight / scale);
                            // xposition is advanced by Image2's own width before the rectangle is
                            // built, so its left edge sits that far past the end of Image1.
                            xposition += width;
                            Rectangle logo = new Rectangle(xposition, drawArea.Bottom - (int)titleBlockHeight - 2, width, (int) titleBlockHeight);
                            if (viewport.BlackAndWhite)
                            {
                                Image2 = ConvertToGreyScale(Image2);
                            }

                            gr.DrawImage(Image2, logo);
                        }
                    }

                    //draw the tool and file names
                
                    gr.ResetTransform();
                    gr.ResetClip();
                
                    if (!string.IsNullOrEmpty(toolTitle))
                        gr.DrawString(toolTitle, myfont, Brushes.Black,(float)((printArea.Right + printArea.Left - (int)oneLineSize.Width) / 2), printArea.Top - (int)oneLineSize.Height);

                    if (showFileName)
                        gr.DrawString(blastFileName, myfont, Brushes.Black, printArea.Right - (int)gr.MeasureString(blastFileName, myfont).Width, (float)printArea.Bottom);
                }
                finally
                {
                    // Restore graphics include for Draw Objects
                    viewport.BlackAndWhite = false;
                    // Restoring the saved state undoes the clip and transform changes;
                    // black-and-white is cleared so on-screen drawing reverts to colour.
                    gr.Restore(savedContext);
                    view?.RestoreTextPrintFont();
                }
            
            }
            catch (Exception ex)
            {
                AppUtils.LogException(ex, true);
                XtraMessageBox.Show(strResources.stErrorDuringPrinting + Environment.NewLine + ex.Message);
            }
        }

        private void PrintDocument_QueryPageSettings(object sender, QueryPageSettingsEventArgs e)
        {
        }

        /// <summary>
        /// Returns a new bitmap the same size as the input, drawn through a colour matrix that sets
        /// R, G and B to the same weighted sum; the input is left unchanged.
        /// </summary>
        public static Bitmap ConvertToGreyScale(Bitmap bm)
        {
            ColorMatrix colorMatrix;
            
            if (CORRECT_LUMINANCE)
            {
                // Each output channel is 0.30R + 0.59G + 0.11B; pure red (255,0,0) becomes grey
                // 76.5 and white stays 255.
                colorMatrix = new ColorMatrix(
                    new float[][]
                    {
                        new float[] {0.30f, 0.30f, 0.30f, 0, 0},
                        new float[] {0.59f, 0.59f, 0.59f, 0, 0},
                        new float[] {0.11f, 0.11f, 0.11f, 0, 0},
                        new float[] {0, 0, 0, 1, 0, 0},
                        new float[] {0, 0, 0, 0, 1, 0},
                        new float[] {0, 0, 0, 0, 0, 1}
                    });
            }
            else
            {
                // Equal weights sum to 1.5, so pure red becomes 127.5 and bright colours clip at
                // 255; white gives 382.5, clamped to 255.
                colorMatrix = new ColorMatrix(
                    new float[][]
                    {
                        new float[] {0.5f, 0.5f, 0.5f, 0, 0},
                        new float[] {0.5f, 0.5f, 0.5f, 0, 0},
                        new float[] {0.5f, 0.5f, 0.5f, 0, 0},
                        new float[] {0, 0, 0, 1, 0, 0},
                        new float[] {0, 0, 0, 0, 1, 0},
                        new float[] {0, 0, 0, 0, 0, 1}
                    });
            }

            var imgAttribs = new ImageAttributes();
            imgAttribs.SetColorMatrix(colorMatrix);
            var grayImg = new Bitmap(bm.Width, bm.Height);
            using (Graphics g = Graphics.FromImage(grayImg))
            {
                g.DrawImage(
                    bm, new Rectangle(0, 0, bm.Width, bm.Height), 0, 0, bm.Width, bm.Height,
                    GraphicsUnit.Pixel, imgAttribs);
            }
            return grayImg;
        }

        /// <summary>
        /// Fills a 6x3 grid: column 0 a label or custom text, column 1 a value, column 2 the
        /// overflow from wrapping. Rows are header (app, version, date), mine, location, title and
        /// author, file name, and scale. size returns the widest row capped at centre; nlines
        /// counts the rows plus one per wrapped row.
        /// </summary>
        private static string[,] GetTitleBlockStrings(Graphics gr, Font myfont, int titleSize, int centre, float printScale, out int size, out int nlines)
        {
            string text;
            int pos;
            string[,] strings = new string[6, 3];
            int[] widths = new int[6];
            size = 0;
            if (PrintOptions.UseCustomText1)
            {
                strings[0, 0] = PrintOptions.CustomText1;
                widths[0] = (int)gr.MeasureString(PrintOptions.CustomText1, myfont).Width;
                if (widths[0] > size)
                    size = widths[0];
            }
            else
            {
                strings[0, 0] = SPFeatures.AppDisplayName + " " + Application.ProductVersion;
                strings[0, 1] = DateTime.Now.ToString("d");
                // The header row is measured as both strings joined by five spaces, since they
                // share one line.
                widths[0] = (int)gr.MeasureString(strings[0, 0] + "     " + strings[0, 1], myfont).Width;           
                if (widths[0] > size)
                    size = widths[0];
            }
            if (PrintOptions.UseCustomText2)
            {
                strings[1, 0] = PrintOptions.CustomText2;
                widths[1] = (int)gr.MeasureString(PrintOptions.CustomText2, myfont).Width;
                if (widths[1] > size)
                    size = widths[1];
            }
            else
            {
                strings[1, 0] = strResources.stMine;
                strings[1, 1] = BlastContext.Context.BlastHeader.Mine;
                widths[1] = (int)gr.MeasureString(BlastContext.Context.BlastHeader.Mine, myfont).Width;
                // Label/value rows are as wide as the value plus the label column width.
                if (widths[1] + titleSize > size)
                    size = widths[1] + titleSize;
            }
            if (PrintOptions.UseCustomText3)
            {
                strings[2, 0] = PrintOptions.CustomText3;
                widths[2] = (int)gr.MeasureString(PrintOptions.CustomText3, myfont).Width;
                if (widths[2] > size)
                    size = widths[2];
            }
            else
            {
                strings[2, 0] = strResources.stLocation;
                strings[2, 1] = BlastContext.Context.BlastHeader.Location;
                widths[2] = (int)gr.MeasureString(BlastContext.Context.BlastHeader.Location, myfont).Width;
                if (widths[2] + titleSize > size)
                    size = widths[2] + titleSize;
            }
            if (PrintOptions.UseCustomText4)
            {
                strings[3, 0] = PrintOptions.CustomText4;
                widths[3] = (int)gr.MeasureString(PrintOptions.CustomText4, myfont).Width;
                if (widths[3] > size)
                    size = widths[3];
            }
            else
            {
                strings[3, 0] = strResources.stTitleAuthor;
                strings[3, 1] = BlastContext.Context.FileHeader.Title + "   " + BlastContext.Context.FileHeader.Author;
                widths[3] = (int)gr.MeasureString(strings[3, 1], myfont).Width;
                if (widths[3] + titleSize > size)
                    size = widths[3] + titleSize;
            }
            if (PrintOptions.UseCustomText5)
            {
                strings[4, 0] = PrintOptions.CustomText5;
                widths[4] = (int)gr.MeasureString(PrintOptions.CustomText5, myfont).Width;
                if (widths[4] > size)
                    size = widths[4];
            }
            else
            {
                strings[4, 0] = strResources.stFilename;
                strings[4, 1] = Path.GetFileName(BlastContext.Context.FileName);
                widths[4] = (int)gr.MeasureString(strings[4, 1], myfont).Width;
                if (widths[4] + titleSize > size)
                    size = widths[4] + titleSize;
            }
            // A zero scale prints the not-to-scale text; otherwise the scale is rounded, e.g.
            // 1234.6 shows as 1:1235. The scale row is not measured, so it never wraps.
            if (printScale == 0)
            {
                strings[5, 0] = strResources.stScale;
                strings[5, 1] = strResources.stNotToScale;
            }
            else
            {
                strings[5, 0] = strResources.stScale;
                strings[5, 1] = string.Format("1:{0:F0}", Math.Round(printScale));
            }

            // Only when something is wider than half the draw area is the block capped and wide
            // rows split at the position PosToFit finds; the remainder goes to column 2 and is cut
            // with an ellipsis if it still doesn't fit.
            if (size > centre)
            {
                size = centre;
                for (int line = 0; line < 6; line++)
                {
                    if (strings[line, 1] == null)
                    {
                        if (widths[line] > centre)
                        {
                            text = strings[line, 0];
                            pos = PosToFit(gr, myfont, text, centre);
                            text = strings[line, 0].Substring(pos + 1);
                            strings[line, 0] = strings[line, 0].Substring(0, pos + 1);
                            strings[line, 2] = text;
                            if ((int)gr.MeasureString(text, myfont).Width > centre)
                            {
                                pos = PosToFit(gr, myfont, text, centre);
                                strings[line, 2] = text.Substring(0, pos) + "...";
                            }
                        }
                    }
                    else
                    {
                        if (widths[line] > centre)
                        {
                            text = strings[line, 1];
                            // Value text has less room because the label column takes titleSize of
                            // the capped width.
                            pos = PosToFit(gr, myfont, text, centre - titleSize);
                            text = strings[line, 1].Substring(pos + 1);
                            strings[line, 1] = strings[line, 1].Substring(0, pos + 1);
                            strings[line, 2] = text;
                            if ((int)gr.MeasureString(text, myfont).Width > centre)
                            {
                                pos = PosToFit(gr, myfont, text, centre - titleSize);
                                strings[line, 2] = text.Substring(0, pos) + "...";
                            }
                        }
                    }
                }
            }
            // Example: if only the location row wrapped, nlines = 6 + 1 = 7.
            nlines = 0;
            for (int line = 0; line < 6; line++)
            {
                nlines++;
                if (strings[line, 2] != null)
                    nlines++;
            }
            return strings;
        }

        /// <summary>
        /// Checks prefixes of growing length; for the first prefix of length i wider than width it
        /// returns i - 1, e.g. if ABC is the first too-wide prefix of ABCDEF it returns 2. If no
        /// shorter prefix is too wide it returns s.Length - 1.
        /// </summary>
        private static int PosToFit(Graphics gr, Font myfont, string s, int width)
        {
            for (int i = 0; i < s.Length; i++)
            {
                if (gr.MeasureString(s.Substring(0, i), myfont).Width > width)
                    return i - 1;
            }
            return s.Length - 1;
        }

        /// <summary>
        /// Measures the title block with the form's own graphics and current text size, capped at
        /// half the paper width, and returns width per line divided by line height. Example: size
        /// 300, 6 lines, line height 15 gives 300 / 6 / 15 ≈ 3.33.
        /// </summary>
        public float TitleAspectRatio(out int nlines)
        {
            nlines = 0;
            Graphics gr = CreateGraphics();
            Font myfont = new Font("Tahoma", (float)spinTextSize.Value, FontStyle.Regular);
            SizeF titleSize = gr.MeasureString(strResources.stTitleAuthor + "      ", myfont);
            int size;
            string[,] titleBlockStrings;
            titleBlockStrings = GetTitleBlockStrings(gr, myfont, (int)titleSize.Width, _PaperWidth / 2, _PrintScale, out size, out nlines);
            return (float)size / nlines / titleSize.Height;
        }
        #endregion

        /// <summary>
        /// The print height in hundredths of an inch becomes millimetres; the on-screen span, in
        /// pixels divided by pixels per metre times 1000, becomes model millimetres; their ratio is
        /// the scale. Example: 1096 -&gt; 278.4 mm; 500 px at 100 px/m = 5000 mm; 5000 / 278.4 ≈
        /// 18, i.e. 1:18.
        /// </summary>
        public float FreeScale(float paperHeight)
        {
            paperHeight = (paperHeight / 100.0f) * 25.4f;
            return ((float)(_BotRight.Y - _TopLeft.Y) / (float)_EditView.PixelsPerMetre() * 1000) / paperHeight;
        }

        private void rgpLandscape_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (_Setup)
                return;
            // Only _PageSettings changes here; the PrintDocument's default orientation is synced
            // in Load, before a legacy preview and before the printer dialog.
            _PageSettings.Landscape = rgpLandscape.SelectedIndex == 0;
            UpdatePrintArea();
        }

        private void chkShowLogos_CheckedChanged(object sender, EventArgs e)
        {
            if (_Setup)
                return;
            UpdatePrintArea();
        }

        private void rgbTitles_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (_Setup)
                return;
            UpdatePrintArea();
        }

        private void btnPageSettings_Click(object sender, EventArgs e)
        {
            // The page settings dialog edits _PageSettings in place; the print area is recomputed
            // only when it returns true.
            if (frmPrintPageSettingsDlg.Execute(this, _PageSettings))
                UpdatePrintArea();
        }

        private void btnPrinterSettings_Click(object sender, EventArgs e)
        {
            // Page ranges, selection and print-to-file are turned off, so the whole document goes
            // to the printer.
            printDialog.Document = _PrintDocument;
            printDialog.AllowCurrentPage = false;
            printDialog.AllowPrintToFile = false;
            printDialog.AllowSelection = false;
            printDialog.AllowSomePages = false;
            // The document's default orientation follows the radio group before the dialog opens,
            // so the dialog starts from the current choice.
            _PrintDocument.DefaultPageSettings.Landscape = rgpLandscape.SelectedIndex == 0;
            DialogResult result = printDialog.ShowDialog(this);
            // OK prints at once through _PrintDocument, whose PrintPage handler calls the shared
            // static renderer.
            if (result == DialogResult.OK)
                _PrintDocument.Print();
            else
            {
                // On cancel the radio group is set back from the document's orientation and the
                // print area recomputed; _Setup is false, so setting the radio group also runs its
                // change handler.
                rgpLandscape.SelectedIndex = _PrintDocument.DefaultPageSettings.Landscape ? 0 : 1;
                UpdatePrintArea();
            }
        }

        #endregion Event Handlers

        #region IFormTranslationCheck Members

        /// <summary>
        /// The explicit interface members forward to the form's own Hide, Close and Location.
        /// </summary>
        void IFormTranslationCheck.Hide()
        {
            Hide();
        }

        void IFormTranslationCheck.Close()
        {
            Close();
        }

        Point IFormTranslationCheck.Location
        {
            get { return Location; }
            set { Location = value; }
        }
        #endregion
    }
}
