/*
 * Lets the user pick a printer, paper, orientation, scale and page decorations for printing the
 * tool's view, and draws the printed page. Form events and control handlers keep a System.Drawing
 * PrintDocument, the _PageSettings object and a DevExpress printing system in step, and most
 * control changes end in UpdatePrintArea, which recomputes the printable rectangle and notifies
 * the tool. Output goes either through the DevExpress link (print, preview and PDF export), whose
 * page callback is CreateDocument, or through the PrintDocument's PrintPage event. Both paths feed
 * the static PrintDocument_PrintPage, which draws the border, runs the tool's render delegates,
 * then adds the title block, logos, north arrow, title and file name. The _Setup flag stays true
 * while Load fills the controls so that their change handlers return early.
 */
using Calnoza.WinForms;
using DevExpress.XtraEditors;
using DevExpress.XtraPrinting;
using Galmevo.CommonDesign;
using Galmevo.EVLibrary;
using Galmevo.SPUground;
using Galmevo.SPUground.Classes;
using Galmevo.SPUground.Printing;
using Galmevo.SPUground.Properties;
using Galmevo.SPUground.Tools;
using QuateLio.Forms;
using Galmevo.WinForms;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Drawing.Printing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Cursor = System.Windows.Forms.Cursor;
using Cursors = System.Windows.Forms.Cursors;
using PrintDialog = System.Windows.Forms.PrintDialog;
using PrintOptions = Galmevo.SPUground.Classes.PrintOptions;
using SHOTPlus.Services;
namespace Galmevo.SPUground.Forms
{
    /// <summary>
    /// Tool-box form that holds the print options for one entity owner and one SPPrintMgrTool, and
    /// renders pages from those options. The tool reads its sizing hooks (AspectRatio, PaperHeight,
    /// PrintScale, TitleAspectRatio) and is told through ControlPanelItemChanged whenever the print
    /// area changes.
    /// </summary>
    public class frmPrintMgrToolBox : XtraForm, IFormTranslationCheck, INotifyObserver
    {
        /// <summary>
        /// The entity whose content is printed; it is passed unchanged to the print render
        /// delegate.
        /// </summary>
        private readonly IEntityOwner _EntityOwner;
        /// <summary>
        /// Tool that owns this form; it supplies the edit view, the render delegates, the free
        /// scale and the screen rectangle, and it is notified of print area changes. The
        /// parameterless constructor leaves it null.
        /// </summary>
        private readonly SPPrintMgrTool _Tool;

        /// <summary>
        /// System.Drawing document used by the printer-settings dialog; its DefaultPageSettings
        /// give the paper bounds, hard margins and printable area that SetPrintArea works from.
        /// </summary>
        private readonly PrintDocument _PrintDocument;

        /// <summary>
        /// DevExpress link whose component calls CreateDocument for each page; OK, preview and PDF
        /// export all go through it. It is created in Load, so it is null before the form has
        /// loaded.
        /// </summary>
        private PrintableComponentLink _ComponentLink;
        private PrintingSystem _PrintingSystem;

        /// <summary>
        /// Height over width of the print area; SetPrintArea must have run first, otherwise a
        /// default of 0.70707 is returned.
        /// </summary>
        public float AspectRatio => GetAspectRatio();
        /// <summary>
        /// Print-area height converted from hundredths of an inch to millimetres.
        /// </summary>
        public float PaperHeight => GetPaperHeight();

        /// <summary>
        /// Scale denominator for the printout: 0 selects the free scale, and any other value N is
        /// shown as 1:N. Setting it also updates the scale radio group and label.
        /// </summary>
        public float PrintScale
        {
            get => _PrintScale;
            set => SetPrintScale(value);
        }

        public PageSettings PageSettings => _PageSettings;

        public bool ShowLogos => chkShowLogos.Checked;
        public bool ShowNorth => chkShowNorth.Checked;

        public int TextSize => (int) spinTextSize.Value;
         /// <summary>
         /// Paper height minus the top and bottom margins, all in the page-settings units of
         /// hundredths of an inch; for example 1169 - 20 - 12 = 1137.
         /// </summary>
         public int Pixels => _PaperHeight - _PageSettings.Margins.Top - _PageSettings.Margins.Bottom;
        /// <summary>
        /// Index 0 of the titles radio group shows the title block and index 1 shows the file name;
        /// ExportDocument adds a PDF footer only when this is false.
        /// </summary>
        public bool ShowTitles => rgbTitles.SelectedIndex == 0;

        public bool ShowFileName => rgbTitles.SelectedIndex == 1;

        public bool Landscape => rgpLandscape.SelectedIndex == 0;

        #region enumerate translation views

        /// <summary>
        /// The translation checker steps through three views of this form.
        /// </summary>
        public int GetNumTranslationViews()
        {
            return 3;
        }

        /// <summary>
        /// Every view index shows the form in the same state.
        /// </summary>
        public void ShowTranslationView(int view)
        {
            Show();
        }

        #endregion

        #region private members

        /// <summary>
        /// Saved and restored by name through _UIPrefs in Load; it holds the last printer chosen,
        /// so the name string there must match this field.
        /// </summary>
        private string _PrinterName;
        /// <summary>
        /// Paper name chosen last; SetPrinter tries to select it again when the printer's paper
        /// list contains it.
        /// </summary>
        private string _PaperSize;
        /// <summary>
        /// Paper bounds from _PrintDocument, refreshed by UpdatePrintArea; TitleAspectRatio caps
        /// the title block at half of _PaperWidth.
        /// </summary>
        private int _PaperWidth;
        private int _PaperHeight;
        /// <summary>
        /// Backing field for PrintScale; 0 means free scale. Load stores the saved value aside and
        /// sets this to -1 so that SetPrintScale does not return early and does push the value to
        /// the controls.
        /// </summary>
        private float _PrintScale;
        /// <summary>
        /// The owner cast to a blast; it is null when the owner is another kind of entity, which is
        /// why the print paths reach it through ?. and ?? string.Empty.
        /// </summary>
        private readonly Galmevo.SPUground.Classes.SPUGBlast _Blast;
        /// <summary>
        /// Page settings that the dialog edits; margins start at 12/12/12/20 hundredths of an inch
        /// in Load. Preview and print copy its orientation and margins to the DevExpress objects.
        /// </summary>
        private readonly PageSettings _PageSettings = new PageSettings();
        /// <summary>
        /// True while Load fills the controls; the control change handlers check it and do nothing,
        /// so half-initialised state is not pushed to the tool.
        /// </summary>
        private bool _Setup = true;
        /// <summary>
        /// Last free scale shown; UpdateScale only rewrites the label and repaints when the tool's
        /// free scale differs from this value.
        /// </summary>
        private float _LastScale;
        /// <summary>
        /// Stored inverted so that the saved default, false, means the north arrow is shown.
        /// </summary>
        private bool _NotShowNorth;
        /// <summary>
        /// Drawable area in hundredths of an inch: the paper's printable area less the part of each
        /// margin beyond the printer's hard margin. Set by SetPrintArea.
        /// </summary>
        private Rectangle _PrintArea;
        /// <summary>
        /// True only during btnTest_Click; the page renderer then writes diagnostic page values
        /// instead of running the tool's render delegates.
        /// </summary>
        private bool _TestPrint;
        /// <summary>
        /// Selects the grey-scale matrix in ConvertToGreyScale: weighted luminance when true, an
        /// equal mix of channels when false.
        /// </summary>
        public static bool CORRECT_LUMINANCE = true;

        #endregion

        /// <summary>
        /// Remembers the form size and the properties registered in Load, and saves them when the
        /// form closes.
        /// </summary>
        private readonly UserInterfacePrefsMgr _UIPrefs;
        private System.ComponentModel.IContainer components;
        private SimpleButton btnCancel;
        private SimpleButton btnOK;
        private SimpleButton btnOpenUp;
        private SimpleButton btnCloseUp;
        private ComboBoxEdit cbxPrinters;
        private LabelControl labelControl1;
        private LabelControl labelControl2;
        private ComboBoxEdit cbxPaper;
        private PanelControl panelControl1;
        private RadioGroup rgbTitles;
        private CheckEdit chkBlackAndWhite;
        private LabelControl labelControl3;
        private SpinEdit spinTextSize;
        private SimpleButton btnPageSettings;
        private SimpleButton btnPrinterSettings;
        private PrintDialog printDialog;
        private RadioGroup radioScale;
        private SpinEdit spinCustomScale;
        private SimpleButton btnPrintTitles;
        private SimpleButton btnPrintLogos;
        private CheckEdit chkShowNorth;
        private CheckEdit chkShowLogos;
        private RadioGroup rgpLandscape;
        private LabelControl labPrintScale;
        private SimpleButton btnTest;
        private SimpleButton btnPreview;
        private PrintPreviewDialog printPreviewDialog1;

        /// <summary>
        /// Creates the form without an owner or a tool, so _EntityOwner, _Blast and _Tool stay
        /// null. It wires the same PrintDocument events as the other constructor.
        /// </summary>
        public frmPrintMgrToolBox()
        {
            InitializeComponent();

            _UIPrefs = new UserInterfacePrefsMgr(this);
            _PrintDocument = new PrintDocument();
            _PrintDocument.BeginPrint += PrintDocument_BeginPrint;
            _PrintDocument.PrintPage += PrintDocument_PrintPage;
            _PrintDocument.EndPrint += PrintDocument_EndPrint;
            _PrintDocument.QueryPageSettings += PrintDocument_QueryPageSettings;
            _PrintScale = 0.0f;
        }

        /// <summary>
        /// Keeps the owner and the tool, and creates the PrintDocument that the printer-settings
        /// dialog prints through. All four print events are hooked here, once per form.
        /// </summary>
        public frmPrintMgrToolBox(IEntityOwner owner, SPPrintMgrTool tool)
        {
            InitializeComponent();

            _UIPrefs = new UserInterfacePrefsMgr(this);

            _EntityOwner = owner;
            _Blast = owner as Galmevo.SPUground.Classes.SPUGBlast;
            _Tool = tool;
            _PrintDocument = new PrintDocument();
            _PrintDocument.BeginPrint += PrintDocument_BeginPrint;
            _PrintDocument.PrintPage += PrintDocument_PrintPage;
            _PrintDocument.EndPrint += PrintDocument_EndPrint;
            _PrintDocument.QueryPageSettings += PrintDocument_QueryPageSettings;
            _PrintScale = 0.0f;
        }

        #region form events

        /// <summary>
        /// Restores saved options, fills the printer and paper lists, then builds the DevExpress
        /// printing system and its link; the try/finally clears _Setup even when a step throws.
        /// </summary>
        private void frmPrintMgrTooBox_Load(object sender, EventArgs e)
        {
            Cursor.Current = Cursors.WaitCursor;
            _Setup = true;
            // The test button only appears when a debugger is attached.
            btnTest.Visible = Debugger.IsAttached;
            Application.DoEvents();
            try
            {
                // Default margins in hundredths of an inch, set before the margin properties are
                // registered with _UIPrefs.
                _PageSettings.Margins.Left = 12;
                _PageSettings.Margins.Right = 12;
                _PageSettings.Margins.Bottom = 12;
                _PageSettings.Margins.Top = 20;

                // Properties are registered by name as strings, so renaming a field such as
                // _PrinterName or _PrintScale needs the matching string here changed too.
                _UIPrefs.RememberForm(UIPrefsFormResize.All);
                _UIPrefs.RememberProperty(this, "_PrinterName");
                _UIPrefs.RememberProperty(this, "_PaperSize");
                _UIPrefs.RememberProperty(chkShowLogos, "Checked");
                _UIPrefs.RememberProperty(this, "_NotShowNorth");
                _UIPrefs.RememberProperty(chkBlackAndWhite, "Checked");
                _UIPrefs.RememberProperty(this, "_PrintScale");
                _UIPrefs.RememberProperty(spinCustomScale, "Value");
                _UIPrefs.RememberProperty(rgbTitles, "SelectedIndex");
                _UIPrefs.RememberProperty(spinTextSize, "Value");
                _UIPrefs.RememberProperty(_PageSettings.Margins, "Top");
                _UIPrefs.RememberProperty(_PageSettings.Margins, "Left");
                _UIPrefs.RememberProperty(_PageSettings.Margins, "Bottom");
                _UIPrefs.RememberProperty(_PageSettings.Margins, "Right");
                _UIPrefs.RememberProperty(_PageSettings, "Landscape");

                // The north check box is driven from the inverted _NotShowNorth value; the handler
                // does nothing yet because _Setup is true.
                UIEditControlsMgr.SetUIEditors(this);
                chkShowNorth.Checked = !_NotShowNorth;

                // Radio index 0 means landscape; both the radio group and the PrintDocument follow
                // the saved orientation.
                rgpLandscape.SelectedIndex = _PageSettings.Landscape ? 0 : 1;
                _PrintDocument.DefaultPageSettings.Landscape = _PageSettings.Landscape;

                // An index of -1 means no selection was saved, so the title block option is
                // chosen.
                if (rgbTitles.SelectedIndex == -1)
                    rgbTitles.SelectedIndex = 0;

                // Forces SetPrintScale past its equality check so the radio group, spin edit and
                // label match the saved scale; for example a saved 750 selects the custom option
                // with 750 in the spin edit.
                var ps = _PrintScale;
                _PrintScale = -1;
                SetPrintScale(ps);

                // InstalledPrinters yields printer names as strings, which the casts below rely
                // on.
                foreach (var printer in PrinterSettings.InstalledPrinters)
                    cbxPrinters.Properties.Items.Add(printer);

                // A saved printer that is still installed is selected again.
                if (!string.IsNullOrEmpty(_PrinterName) && cbxPrinters.Properties.Items.Contains(_PrinterName))
                {
                    for (var i = 0; i < cbxPrinters.Properties.Items.Count; i++)
                    {
                        if (cbxPrinters.Properties.Items[i] as string == _PrinterName)
                        {
                            cbxPrinters.SelectedIndex = i;
                            break;
                        }
                    }
                }
                else
                {
                    // Otherwise the first printer whose name contains "pdf" in any case is chosen;
                    // when no name matches, the last loop step leaves index 0 selected. With no
                    // printers installed nothing is selected and SetPrinter gets null.
                    for (var i = 0; i < cbxPrinters.Properties.Items.Count; i++)
                    {
                        if (((string) cbxPrinters.Properties.Items[i]).ToLower().Contains("pdf"))
                        {
                            cbxPrinters.SelectedIndex = i;
                            break;
                        }

                        cbxPrinters.SelectedIndex = 0;
                    }
                }

                // Called directly because the selection handler returned early under _Setup; this
                // fills the paper list and sets the print area.
                SetPrinter(cbxPrinters.SelectedItem as string);
                // The north arrow option is hidden and forced off; the change handler skips while
                // _Setup is true, so the saved _NotShowNorth value stays as it was.
                chkShowNorth.Visible = false;
                chkShowNorth.Checked = false;

                // Any change of margins or page settings in the printing system rebuilds the
                // document through the link.
                _PrintingSystem = new PrintingSystem();
                _PrintingSystem.AfterMarginsChange += _PrintingSystem_AfterMarginsChange;
                _PrintingSystem.PageSettingsChanged += _PrintingSystem_PageSettingsChanged;
                _ComponentLink = new PrintableComponentLink(_PrintingSystem);
                // The link's component draws each page through CreateDocument, which hands it the
                // graphics and page rectangle.
                _ComponentLink.Component = new PageViewComponentLink(CreateDocument);

                _ComponentLink.Landscape = _PrintingSystem.PageSettings.Landscape;
                _ComponentLink.PaperKind = _PrintingSystem.PageSettings.PaperKind;
            }
            finally
            {
                _Setup = false;
                Cursor.Current = Cursors.Default;
                Application.DoEvents();
            }
        }

        /// <summary>
        /// Reports the form view to the analytics service once the form is shown.
        /// </summary>
        private void frmPrintMgrTooBox_Shown(object sender, EventArgs e)
        {
            AnalyticsService.Instance.TrackFormView(this);
        }

        /// <summary>
        /// Writes the remembered form size and registered properties.
        /// </summary>
        private void frmPrintMgrTooBox_FormClosing(object sender, FormClosingEventArgs e)
        {
            var r = DialogResult;
            _UIPrefs.Save();
        }

        #endregion form events

        #region _PrintingSystem events

        /// <summary>
        /// Rebuilds the pages so a changed page setting in the DevExpress preview takes effect at
        /// once.
        /// </summary>
        private void _PrintingSystem_PageSettingsChanged(object sender, EventArgs e)
        {
            _ComponentLink.CreateDocument();
        }

        /// <summary>
        /// Rebuilds the pages after the margins are changed in the preview.
        /// </summary>
        private void _PrintingSystem_AfterMarginsChange(object sender, MarginsChangeEventArgs e)
        {
            _ComponentLink.CreateDocument();
        }

        #endregion _PrintingSystem events

        #region print scale

        /// <summary>
        /// Pushes a scale value into the scale controls. An unchanged value returns at once. 0
        /// selects the free-scale option and recomputes the free scale; 250, 500, 1000, 2500 and
        /// 5000 select radio options 1 to 5; any other value selects option 6 and shows the value
        /// in the enabled spin edit. Radio handlers fire here unless _Setup is true.
        /// </summary>
        private void SetPrintScale(float value)
        {
            if (value == _PrintScale)
                return;

            spinCustomScale.Enabled = false;

            // The scale label is greyed out for fixed scales and active for the free scale.
            labPrintScale.Enabled = value == 0.0f;
            if (value == 0.0f)
            {
                radioScale.SelectedIndex = 0;
                UpdateScale();
            }
            else if (value == 250.0f)
            {
                radioScale.SelectedIndex = 1;
            }
            else if (value == 500.0f)
            {
                radioScale.SelectedIndex = 2;
            }
            else if (value == 1000.0f)
            {
                radioScale.SelectedIndex = 3;
            }
            else if (value == 2500.0f)
            {
                radioScale.SelectedIndex = 4;
            }
            else if (value == 5000.0f)
            {
                radioScale.SelectedIndex = 5;
            }
            else
            {
                radioScale.SelectedIndex = 6;
                spinCustomScale.Value = (decimal) value;
                spinCustomScale.Enabled = true;
            }

            _PrintScale = value;

            // A fixed scale is shown as a ratio, for example 2500 gives "(1:2500)"; for the free
            // scale UpdateScale has already written the label.
            if (_PrintScale != 0)
                labPrintScale.Text = string.Format("(1:{0:F0})", _PrintScale);
        }

        #endregion

        #region printer and paper size

        /// <summary>
        /// Makes printerName the PrintDocument's printer, reloads its paper names, and selects the
        /// saved paper size, else the first name containing "A4", else the first entry; it ends by
        /// applying that paper through SetPaperSize.
        /// </summary>
        private void SetPrinter(string printerName)
        {
            _PrintDocument.PrinterSettings.PrinterName = printerName;
            cbxPaper.Properties.Items.Clear();
            foreach (PaperSize ps in _PrintDocument.PrinterSettings.PaperSizes)
                cbxPaper.Properties.Items.Add(ps.PaperName);

            // _PaperSize is restored by _UIPrefs, so the paper used last is kept when the new
            // printer offers it.
            if (cbxPaper.Properties.Items.Contains(_PaperSize))
                cbxPaper.SelectedIndex = cbxPaper.Properties.Items.IndexOf(_PaperSize);
            else
            {
                for (var i = 0; i < cbxPaper.Properties.Items.Count; i++)
                {
                    if (((string) cbxPaper.Properties.Items[i]).Contains("A4"))
                    {
                        cbxPaper.SelectedIndex = i;
                        break;
                    }
                }
            }

            // When neither the saved size nor an A4 name exists the first paper is used; with an
            // empty list the index stays -1 and SetPaperSize gets null and returns.
            if (cbxPaper.SelectedIndex == -1)
                cbxPaper.SelectedIndex = 0;

            // The paper list and its label are hidden when the printer offers one paper size or
            // none.
            cbxPaper.Visible = cbxPaper.Properties.Items.Count > 1;
            labelControl2.Visible = cbxPaper.Properties.Items.Count > 1;
            _PrinterName = printerName;

            SetPaperSize(cbxPaper.SelectedItem as string);
        }

        /// <summary>
        /// Finds the paper with this name among the printer's sizes, makes it the PrintDocument's
        /// default, and recomputes the print area. A null or empty name changes nothing; an unknown
        /// name keeps the current paper but still records the name.
        /// </summary>
        private void SetPaperSize(string paperSize)
        {
            if (string.IsNullOrEmpty(paperSize))
                return;

            _PaperSize = paperSize;

            for (var i = 0; i < _PrintDocument.PrinterSettings.PaperSizes.Count; i++)
            {
                if (_PrintDocument.PrinterSettings.PaperSizes[i].PaperName == _PaperSize)
                {
                    var ps = _PrintDocument.PrinterSettings.PaperSizes[i];
                    _PrintDocument.DefaultPageSettings.PaperSize = ps;
                    break;
                }
            }

            UpdatePrintArea();
        }

        #endregion

        #region synchronise all views

        /// <summary>
        /// Single point that recomputes the print area and paper size and tells the tool; control
        /// handlers call it after any change that alters the page layout. SetPrintArea must run
        /// before the paper bounds are read and before the tool is notified, because the tool calls
        /// back into AspectRatio and PaperHeight.
        /// </summary>
        private void UpdatePrintArea()
        {
            SetPrintArea();
            _PaperWidth = _PrintDocument.DefaultPageSettings.Bounds.Width;
            _PaperHeight = _PrintDocument.DefaultPageSettings.Bounds.Height;

            if (_Tool != null)
                _Tool.ControlPanelItemChanged();
        }

        /// <summary>
        /// Asks the tool for the free scale that fits the current print-area height and shows it as
        /// 1:N; the form repaints only when the value differs from _LastScale. It dereferences
        /// _Tool, so it needs the constructor that takes a tool.
        /// </summary>
        public void UpdateScale()
        {
            var scale = _Tool.FreeScale(_PrintArea.Height);
            if (_LastScale != scale)
            {
                labPrintScale.Text = string.Format("(1:{0:F0})", scale);
                _LastScale = scale;

                Refresh();
            }
        }

        #endregion

        #region size hooks

        /// <summary>
        /// For example a 1000 by 700 print area gives 1000 / 700 = 1.4286. The default 0.70707
        /// covers the case where SetPrintArea has not produced a width yet.
        /// </summary>
        private float GetAspectRatio()
        {
            var aspectRatio = 0.70707f;
            if (_PrintArea.Width != 0.0)
                aspectRatio = (float) _PrintArea.Height / (float) _PrintArea.Width;

            return aspectRatio;
        }

        /// <summary>
        /// Print-area units are hundredths of an inch: a height of 1100 gives 1100 / 100 * 25.4 =
        /// 279.4 mm.
        /// </summary>
        private float GetPaperHeight()
        {
            var ph = (float) _PrintArea.Height / 100.0f * 25.4f;
            return ph;
        }

        #endregion

        #region interface

        /// <summary>
        /// Present to satisfy callers that pass the owner and tool again; it does nothing.
        /// </summary>
        public void Sync(IEntityOwner owner, SPPrintMgrTool tool)
        {
        }


        #endregion

        #region ok and cancel

        /// <summary>
        /// Copies orientation and margins from _PageSettings to the link, then prints through
        /// DevExpress, which calls CreateDocument for the page content.
        /// </summary>
        private void btnOK_Click(object sender, EventArgs e)
        {
            _ComponentLink.Landscape = _PageSettings.Landscape;
            _ComponentLink.Margins.Top = _PageSettings.Margins.Top;
            _ComponentLink.Margins.Left = _PageSettings.Margins.Left;
            _ComponentLink.Margins.Bottom = _PageSettings.Margins.Bottom;
            _ComponentLink.Margins.Right = _PageSettings.Margins.Right;
            _ComponentLink.Print();
        }

        /// <summary>
        /// Closing goes through the tool so the tool can close this form itself.
        /// </summary>
        private void btnCancel_Click(object sender, EventArgs e)
        {
            _Tool.Close();
        }

        /// <summary>
        /// Copies orientation and margins into both the printing system and the link before opening
        /// the preview dialog, so the preview starts from the options set in this form.
        /// </summary>
        private void btnPreview_Click(object sender, EventArgs e)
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

            frmPrintPreview.Execute(this, _PrintingSystem, _ComponentLink);
        }

        /// <summary>
        /// Default PDF name: the blast file path with a .pdf extension, or for an unsaved blast the
        /// unnamed-blast format filled with the current time as HHmmss, placed in the last used
        /// file folder. For example a blast file plan.xyz gives plan.pdf.
        /// </summary>
        string ExportFilename =>
            _Blast.FileName == ""
                ? Path.Combine(AppUtils.UserData.asString("Files/LastFilePath", ""),
                    string.Format(strResources.stUnnamedBlast, DateTime.Now.ToString("HHmmss")) + ".pdf")
                : Path.ChangeExtension(_Blast.FileName, "pdf");

        /// <summary>
        /// Three footer entries for the PDF: application name, version and today's date, an empty
        /// middle entry, and the blast file name.
        /// </summary>
        string[] GetFooterStrings()
        {
            return new[]
            {
                QuateLio.SPFeatures.AppDisplayName + " " + Application.ProductVersion + " " +
                DateTime.Now.ToShortDateString(), "", _Blast.FileName
            };
        }
        /// <summary>
        /// Exports the plan to a PDF file, adding a footer when the title block is not shown.
        /// </summary>
        /// <param name="filename"></param>
        public void ExportDocument(string filename)
        {
            // Document properties and compression settings for the PDF writer; images become JPEG
            // at the highest quality.
            _ComponentLink.PrintingSystem.ExportOptions.Pdf.DocumentOptions.Author = Environment.UserName;
            _ComponentLink.PrintingSystem.ExportOptions.Pdf.DocumentOptions.Application = Application.ProductName;
            _ComponentLink.PrintingSystem.ExportOptions.Pdf.DocumentOptions.Subject = strResources.stPdfPropertiesSubject;
            _ComponentLink.PrintingSystem.ExportOptions.Pdf.DocumentOptions.Title = strResources.stShotplusPlan;
            _ComponentLink.PrintingSystem.ExportOptions.Pdf.Compressed = true;
            _ComponentLink.PrintingSystem.ExportOptions.Pdf.ConvertImagesToJpeg = true;
            _ComponentLink.PrintingSystem.ExportOptions.Pdf.ImageQuality = PdfJpegImageQuality.Highest;
            // The footer is cleared each time so repeated exports do not stack footer text.
            var header = _ComponentLink.PageHeaderFooter as PageHeaderFooter;
            header.Footer.Content.Clear();
            // The footer replaces the title block: it is added only when the title block is not
            // chosen, and set to the far line alignment.
            if (!ShowTitles)
            {
                header.Footer.Content.AddRange(GetFooterStrings());
                header.Footer.LineAlignment = BrickAlignment.Far;
            }
            _PrintingSystem.ExportOptions.PrintPreview.DefaultFileName =
                Path.GetFileNameWithoutExtension(ExportFilename);
            // The document is rebuilt before export so the new footer and current options are in
            // the pages written to the file.
            _ComponentLink.CreateDocument(true);
            _ComponentLink.ExportToPdf(filename);
        }

        #endregion ok and cancel

        #region notification

        /// <summary>
        /// Notifications are accepted and ignored.
        /// </summary>
        public void Notification(NotificationMessage anObject)
        {
        }

        #endregion

        #region open up and close up

        /// <summary>
        /// Expands the form to its full height to show the option controls and swaps the arrow
        /// buttons.
        /// </summary>
        private void btnOpenUp_Click(object sender, EventArgs e)
        {
            Height = 477;
            btnOpenUp.Visible = false;
            btnCloseUp.Visible = true;
        }

        /// <summary>
        /// Collapses the form to the button strip.
        /// </summary>
        private void btnCloseUp_Click(object sender, EventArgs e)
        {
            Height = 107;
            btnOpenUp.Visible = true;
            btnCloseUp.Visible = false;
        }

        #endregion open up and close up

        #region printer settings

        /// <summary>
        /// Ignored during Load, which calls SetPrinter itself once the list is filled.
        /// </summary>
        private void cbxPrinters_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (_Setup)
                return;

            SetPrinter(cbxPrinters.SelectedItem as string);
        }

        /// <summary>
        /// Ignored during Load; SetPrinter also changes cbxPaper's index while refilling it, and
        /// each change runs this handler once Load is done.
        /// </summary>
        private void cbxPaper_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (_Setup)
                return;

            SetPaperSize(cbxPaper.SelectedItem as string);
        }

        /// <summary>
        /// Shows the system print dialog on the PrintDocument with page ranges, selection and
        /// print-to-file turned off. OK prints at once through the PrintDocument, which calls the
        /// instance PrintDocument_PrintPage.
        /// </summary>
        private void btnPrinterSettings_Click(object sender, EventArgs e)
        {
            printDialog.Document = _PrintDocument;
            printDialog.AllowCurrentPage = false;
            printDialog.AllowPrintToFile = false;
            printDialog.AllowSelection = false;
            printDialog.AllowSomePages = false;
            // The dialog starts from the orientation chosen in the radio group.
            _PrintDocument.DefaultPageSettings.Landscape = rgpLandscape.SelectedIndex == 0;
            var dr = printDialog.ShowDialog(this);
            if (dr == DialogResult.OK)
                _PrintDocument.Print();
            else
            {
                // After a cancel the radio group is set from the dialog's orientation; a changed
                // index raises chkLandscape_CheckedChanged, which copies it into _PageSettings.
                rgpLandscape.SelectedIndex = _PrintDocument.DefaultPageSettings.Landscape ? 0 : 1;
                UpdatePrintArea();
            }
        }

        /// <summary>
        /// Edits margins and orientation of _PageSettings in a separate dialog; the print area is
        /// recomputed only when the dialog reports a change.
        /// </summary>
        private void btnPageSettings_Click(object sender, EventArgs e)
        {
            if (frmPrintPageSettingsDlg.Execute(this, _PageSettings))
            {
                UpdatePrintArea();
            }
        }

        #endregion

        #region print

        /// <summary>
        /// Hooked in the constructors; page settings are not changed per page.
        /// </summary>
        private void PrintDocument_QueryPageSettings(object sender, QueryPageSettingsEventArgs e)
        {
        }

        /// <summary>
        /// Page callback for the DevExpress link. It passes an empty tool title, so pages made
        /// through the link carry no centred title, and the page rectangle serves as the margin
        /// bounds.
        /// </summary>
        private void CreateDocument(Graphics gr, RectangleF rect)
        {
            (_Tool.Manager.EditView as IScalePrintViewport).BlackAndWhite = chkBlackAndWhite.Checked;
            // Black-and-white is set on the viewport just before drawing; the shared renderer
            // turns it off again in its finally block.
            PrintDocument_PrintPage(gr, Rectangle.Truncate(rect), _PageSettings, (_Tool.Manager.EditView as IScalePrintViewport), _EntityOwner, _PrintArea, _PaperHeight,
                 _PrintScale, _Tool.FreeScale(_PrintArea.Height), _Tool.ScreenRectangle, (float) spinTextSize.Value, ShowFileName, ShowLogos, ShowNorth, ShowTitles,
                _Blast?.HoleVisibilityMgr.IsVisible(SPHoleVisibilityType.HoleStateLegend) ?? false,
                string.Empty, _Blast?.FileName ?? string.Empty,
                _Tool.BeforePrintRender, _Tool.PrintRender, _Tool.AfterPrintRender,
                _TestPrint, Font);
        }

        /// <summary>
        /// PrintPage handler for the system print dialog path; unlike CreateDocument it passes the
        /// tool's title and the event's margin bounds and page settings.
        /// </summary>
        private void PrintDocument_PrintPage(object sender, PrintPageEventArgs ev)
        {
            (_Tool.Manager.EditView as IScalePrintViewport).BlackAndWhite = chkBlackAndWhite.Checked;
            PrintDocument_PrintPage(ev.Graphics, ev.MarginBounds, ev.PageSettings,
                (_Tool.Manager.EditView as IScalePrintViewport), _EntityOwner, _PrintArea, _PaperHeight, _PrintScale, _Tool.FreeScale(_PrintArea.Height), _Tool.ScreenRectangle,
                (float) spinTextSize.Value,
                ShowFileName,
                ShowLogos, ShowNorth, ShowTitles,
                _Blast?.HoleVisibilityMgr.IsVisible(SPHoleVisibilityType.HoleStateLegend) ?? false,
                _Tool.Title, _Blast?.FileName ?? string.Empty,
                _Tool.BeforePrintRender, _Tool.PrintRender, _Tool.AfterPrintRender,
                _TestPrint, Font);
        }

        /// <summary>
        /// Print a document on a PrintDocument, PdfDocument, or in a PDF/XPS/BMP/GIF/JPG/PNG file.
        /// </summary>
        /// <param name="gr"></param>
        /// <param name="marginBounds"></param>
        /// <param name="pageSettings"></param>
        /// <param name="viewport"></param>
        /// <param name="entityOwner"></param>
        /// <param name="printArea"></param>
        /// <param name="paperHeight"></param>
        /// <param name="printScale"></param>
        /// <param name="freeScale"></param>
        /// <param name="screenRectangle"></param>
        /// <param name="textSize"></param>
        /// <param name="showFileName"></param>
        /// <param name="showLogos"></param>
        /// <param name="showNorth"></param>
        /// <param name="showTitles"></param>
        /// <param name="showHoleStateLegend"></param>
        /// <param name="toolTitle"></param>
        /// <param name="blastFileName"></param>
        /// <param name="beforePrintRender"></param>
        /// <param name="printRender"></param>
        /// <param name="afterPrintRender"></param>
        public static void PrintDocument_PrintPage(Graphics gr, Rectangle marginBounds, PageSettings pageSettings, IScalePrintViewport viewport, IEntityOwner entityOwner,
            Rectangle printArea, int paperHeight, float printScale, double freeScale, Rectangle screenRectangle,
            float textSize,
            bool showFileName,
            bool showLogos, bool showNorth, bool showTitles,
            bool showHoleStateLegend,
            string toolTitle, string blastFileName,
            SPPrintMgrTool.AfterPrintDelegate beforePrintRender, SPPrintMgrTool.PrintDelegate printRender, SPPrintMgrTool.AfterPrintDelegate afterPrintRender,
            bool testPrint,
             Font testPrintFont)
        {
            // Any failure is logged and reported in a message box instead of being thrown to the
            // print engine.
            try
            {
                // Text size is in points, from 2 to 32 as limited by spinTextSize.
                var font = new Font("Tahoma", textSize, FontStyle.Regular, GraphicsUnit.Point);

                // The height of this measured string is used as the line height for every text
                // row, the logo size and the north-arrow size; "Title" is measured when there is
                // no tool title.
                var sizeTitle = gr.MeasureString(string.IsNullOrEmpty(toolTitle) ? "Title" : toolTitle, font);

                var tNum = 0;
                var tName = 0;
                if (showFileName)
                {
                    tName = (int) sizeTitle.Height;
                }

                if (!string.IsNullOrEmpty(toolTitle))
                {
                    tNum = (int) sizeTitle.Height;
                }

                // Only an OpenGL viewport has a print text font; its current font is saved here
                // and restored in the finally block.
                var viewportOGL = viewport as EVOpenGLControl;

                viewportOGL?.SaveTextPrintFont();

                // paperHeight is in hundredths of an inch, so it becomes millimetres, and
                // pixelsPerMetre gives print-area units per metre of paper. For example a height
                // of 1100 gives 279.4 mm, and a print-area height of 1060 gives 1060 / 279.4 *
                // 1000 ≈ 3794.
                var ph = paperHeight / 100.0f * 25.4f;
                var pixelsPerMetre = printArea.Height / ph * 1000.0f;

                // The viewport is told which screen region to map onto the print area at the free
                // scale before anything is rendered.
                viewport.SetPrintRegion(screenRectangle, printArea, freeScale);

                if (viewportOGL != null)
                {
                    var fontSize = viewportOGL.PrintFontSize;
                    viewportOGL.SetTextPrintFont(fontSize, FontStyle.Regular);
                    viewportOGL.TextPrintFont = new Font(viewportOGL.TextPrintFont.FontFamily, fontSize);
                }

                // Graphics state is saved so the clip and transforms set below are undone in
                // finally.
                var state = gr.Save();
                try
                {
                    var bounds = marginBounds;

                    // Two-unit black frame around the drawing area; the clip then keeps the render
                    // inside it.
                    using (var thin = new Pen(Color.Black, 2))
                        gr.DrawRectangle(thin, bounds);

                    gr.SetClip(bounds);

                    var image1 = PrintOptions.Image1();
                    var image2 = PrintOptions.Image2();

                    // Logo strip height is four text lines, or zero when logos are off or neither
                    // logo image exists; the render delegates receive it together with the
                    // north-arrow size nsize (three lines plus 10).
                    var lsize = sizeTitle.Height * 4.0f;
                    if (!showLogos || (image1 == null && image2 == null))
                        lsize = 0;

                    var nsize = showNorth ? (int) (sizeTitle.Height * 3.0) + 10 : 0;

                    // Test print writes page diagnostics in rows 20 units apart in place of the
                    // plan.
                    if (testPrint)
                    {
                        gr.DrawString(string.Format(@"Paper Size: {0}", pageSettings.PaperSize), testPrintFont,
                            Brushes.Black, 10, 10);
                        gr.DrawString(string.Format(@"Hard margin X: {0}", pageSettings.HardMarginX), testPrintFont,
                            Brushes.Black, 10, 30);
                        gr.DrawString(string.Format(@"Hard margin Y: {0}", pageSettings.HardMarginY), testPrintFont,
                            Brushes.Black, 10, 50);
                        gr.DrawString(string.Format(@"Printable Area: {0}", pageSettings.PrintableArea), testPrintFont,
                            Brushes.Black, 10, 70);
                        gr.DrawString(string.Format(@"Visible clip bounds: {0}", gr.VisibleClipBounds), testPrintFont,
                            Brushes.Black, 10, 90);
                        gr.DrawString(string.Format(@"Margins: {0}", pageSettings.Margins), testPrintFont, Brushes.Black,
                            10, 110);
                        gr.DrawString(string.Format(@"Graphics PrintArea: {0}", printArea), testPrintFont, Brushes.Black,
                            10, 130);
                        gr.DrawString(string.Format(@"Graphics DrawArea: {0}", bounds), testPrintFont, Brushes.Black, 10,
                            150);
                    }
                    else
                    {
                        // The view is drawn in three steps: before-render, main render with the
                        // owner and pixelsPerMetre, and after-render; any delegate that is null is
                        // skipped.
                        if (beforePrintRender != null)
                            beforePrintRender(gr, bounds, viewport, textSize, (int) lsize, true, nsize);
                        if (printRender != null)
                            printRender(gr, marginBounds, viewport, entityOwner, pixelsPerMetre);

                        if (afterPrintRender != null)
                            afterPrintRender(gr, bounds, viewport, textSize, (int) lsize, true, nsize);
                    }

                    // The title block is limited to half the width of the drawing area.
                    var h2 = bounds.Width / 2;

                    // Width of the label column; value text starts this far from the block's left
                    // edge.
                    var nameLeft = (int) gr.MeasureString("Author/Mine  ", font).Width;
                    if (showTitles)
                    {
                        // Rows come back as [row, 0] label or full text, [row, 1] value or null,
                        // [row, 2] wrapped remainder or null; size is the block width and nLines
                        // the row count including wrapped rows.
                        var strings = GetTitleBlockStrings(gr, font, nameLeft, h2, printScale, out var size, out var nLines);

                        // The block sits in the bottom right corner of the drawing area, one line
                        // height per row; for 6 rows and a 15-unit line it is 90 units high.
                        var titleBlockRect = new Rectangle(bounds.Right - size, bounds.Bottom - nLines * (int) sizeTitle.Height, size,
                            nLines * (int) sizeTitle.Height);

                        gr.FillRectangle(Brushes.White, titleBlockRect);
                        gr.DrawRectangle(Pens.Black, titleBlockRect);

                        // Rows are drawn from the bottom up, starting at row 5, the scale; hs is
                        // the top of the current text line.
                        var hs = titleBlockRect.Bottom - (int) sizeTitle.Height - 1;
                        for (var i = 5; i >= 0; i--)
                        {
                            // A wrapped remainder is drawn on its own line below its row, indented
                            // to the value column when the row has a value.
                            if (strings[i, 2] != null)
                            {
                                if (strings[i, 1] == null)
                                    gr.DrawString(strings[i, 2], font, Brushes.Black, titleBlockRect.Left + 5, hs);
                                else
                                    gr.DrawString(strings[i, 2], font, Brushes.Black, titleBlockRect.Left + nameLeft, hs);
                                hs -= (int) sizeTitle.Height;
                            }

                            // Row 0 puts its second string right aligned against the block edge;
                            // other rows put the value at the label column.
                            if (i == 0)
                            {
                                gr.DrawString(strings[i, 0], font, Brushes.Black, titleBlockRect.Left + 5, hs);
                                gr.DrawString(strings[i, 1], font, Brushes.Black,
                                    titleBlockRect.Right - (int) gr.MeasureString(strings[i, 1], font).Width - 5, hs);
                            }
                            else if (strings[i, 1] == null)
                                gr.DrawString(strings[i, 0], font, Brushes.Black, titleBlockRect.Left + 5, hs);
                            else
                            {
                                gr.DrawString(strings[i, 0], font, Brushes.Black, titleBlockRect.Left + 5, hs);
                                gr.DrawString(strings[i, 1], font, Brushes.Black, titleBlockRect.Left + nameLeft, hs);
                            }

                            // A separator is drawn at the top of each row except row 0, whose top
                            // edge is the block border.
                            if (i != 0)
                                gr.DrawLine(Pens.Black, titleBlockRect.Left, hs, titleBlockRect.Right,
                                    hs);

                            hs -= (int) sizeTitle.Height;
                        }
                    }

                    // Logos are drawn at the bottom left, each lsize high with its width taken
                    // from the image's aspect ratio; for a 200 by 100 logo and lsize 60 the ratio
                    // is 0.5 and the width 120.
                    if (showLogos)
                    {
                        var width = bounds.X + 2;
                        if (image1 != null)
                        {
                            var ratio = (float) image1.Height / image1.Width;
                            var w = (int) (lsize / ratio);
                            var rect = new Rectangle(width, bounds.Bottom - (int) lsize - 2, w, (int) lsize);
                            // In black-and-white mode a grey copy of the logo is drawn.
                            if (viewport.BlackAndWhite) image1 = ConvertToGreyScale(image1);
                            gr.DrawImage(image1, rect);
                            width += w;
                        }

                        if (image2 != null)
                        {
                            var ratio = (float) image2.Height / image2.Width;
                            var w = (int) (lsize / ratio);
                            width += w;
                            var rect = new Rectangle(width, bounds.Bottom - (int) lsize - 2, w, (int) lsize);
                            if (viewport.BlackAndWhite) image2 = ConvertToGreyScale(image2);
                            gr.DrawImage(image2, rect);
                        }
                    }

                    if (showNorth)
                    {
                        // The 35 by 35 north arrow sits 10 units in from the top left corner,
                        // moved down four text lines when the hole-state legend is shown.
                        var rect = new Rectangle(bounds.X + 10, bounds.Y + 10, 35, 35);
                        if (showHoleStateLegend)
                            rect = new Rectangle(bounds.X + 10, bounds.Y + 10 + (int)sizeTitle.Height*4, 35, 35);
                        PrintNorth(gr, rect, viewport);
                    }

                    // Transform and clip are cleared so the title and file name can be drawn
                    // outside the framed area.
                    gr.ResetTransform();
                    gr.ResetClip();

                    // The tool title is centred horizontally, one line height above the top of the
                    // print area.
                    if (!string.IsNullOrEmpty(toolTitle))
                    {
                        gr.DrawString(toolTitle, font, Brushes.Black,
                            (printArea.Right + printArea.Left - (int) sizeTitle.Width) / 2, printArea.Top - tNum);
                    }

                    // The file name is right aligned and placed just below the print area.
                    if (showFileName)
                    {
                        gr.DrawString(blastFileName, font, Brushes.Black, printArea.Right - (int) gr.MeasureString(blastFileName, font).Width, printArea.Bottom);
                    }
                }
                finally
                {
                    // The viewport is returned to colour and the graphics and font state restored
                    // even when rendering throws.
                    viewport.BlackAndWhite = false;
                    gr.Restore(state);
                    viewportOGL?.RestoreTextPrintFont();
                }
            }
            catch (Exception e)
            {
                AppUtils.LogException(e, true);
                XtraMessageBox.Show(strResources.stErrorDuringPrinting + Environment.NewLine + e.Message);
            }
        }

        /// <summary>
        /// Draws a north arrow in rect: an outlined arrow polygon and an "N" drawn as a polyline,
        /// both in unit coordinates scaled by half the rect width and rotated with the viewport's Z
        /// angle.
        /// </summary>
        public static void PrintNorth(Graphics gr, Rectangle rect, IScalePrintViewport viewport)
        {
            double[] nx = { 0.0, 1.0, 0.5, 0.5, -0.5, -0.5, -1 };
            double[] ny = { 1.0, 0.2, 0.2, -1.0, -1.0, 0.2, 0.2 };
            double[] px = { 0.3, 0.3, -0.3, -0.3 };
            double[] py = { -0.8, -0.2, -0.8, -0.2 };

            var color = Color.Black;

            // A 35-unit rect gives a radius of 17.5, with the origin at the centre of the rect.
            var radius = rect.Width / 2.0f;
            var origin = new PointF(rect.Left + radius, rect.Top + radius);
            var angle = viewport.ZRotateAngle;

            using (var pen = new Pen(color, 3))
            {
                var points = new List<PointF>();
                // Rotating by pi turns the arrow tip (0, 1) into (0, -1), which points up on the
                // page when the view angle is 0 because page y grows downward; the view angle then
                // turns it further.
                var theta = Math.PI + angle;
                for (var i = 0; i < nx.Length; i++)
                {
                    var x = (float)(nx[i] * Math.Cos(-theta) -
                              ny[i] * Math.Sin(-theta));
                    var y = (float)(nx[i] * Math.Sin(-theta) +
                              ny[i] * Math.Cos(-theta));

                    points.Add(new PointF(origin.X + radius * x, origin.Y + radius * y));
                }

                gr.DrawPolygon(pen, points.ToArray());
                points.Clear();
                // The four letter points, after the same rotation, run bottom left, top left,
                // bottom right, top right, which traces an "N" inside the arrow shaft.
                for (var i = 0; i < px.Length; i++)
                {
                    var x = (float)(px[i] * Math.Cos(-theta) -
                              py[i] * Math.Sin(-theta));
                    var y = (float)(px[i] * Math.Sin(-theta) +
                              py[i] * Math.Cos(-theta));

                    points.Add(new PointF(origin.X + radius * x, origin.Y + radius * y));
                }

                gr.DrawLines(pen, points.ToArray());
            }
        }

        /// <summary>
        /// Hooked in the constructors; no work is done at the end of a print job.
        /// </summary>
        private void PrintDocument_EndPrint(object sender, PrintEventArgs e)
        {
        }

        /// <summary>
        /// Hooked in the constructors; no work is done at the start of a print job.
        /// </summary>
        private void PrintDocument_BeginPrint(object sender, PrintEventArgs e)
        {
        }


        /// <summary>
        /// Builds the six title-block rows and measures them. Each row is either custom text from
        /// PrintOptions in column 0 alone, or a label with a value. size becomes the widest row,
        /// counting margin for value rows, and is clamped to maxSize; over-wide text is split into
        /// column 2 as an extra line, ending in "..." if that line is still too wide. nlines counts
        /// the rows plus the extra lines.
        /// </summary>
        private static string[,] GetTitleBlockStrings(Graphics gr, Font font, int margin, int maxSize, float printScale, out int size, out int nlines)
        {
            // Returns one less than the length of the first prefix of s that measures wider than
            // width, or s.Length - 1 when no prefix is too wide; for example if prefixes up to 7
            // characters fit and 8 does not, it returns 7.
            int PosToFit(Graphics g, Font f, string s, int width)
            {
                for (int i = 0; i < s.Length; i++)
                {
                    if (g.MeasureString(s.Substring(0, i), f).Width > width)
                    {
                        return i - 1;
                    }
                }
                return s.Length - 1;
            }

            // Six rows by three columns; an unset cell stays null, and the drawing code uses null
            // in columns 1 and 2 to choose its layout.
            var strings = new string[6, 3];

            var sizes = new int[6];
            size = 0;

            if (PrintOptions.UseCustomText1)
            {
                strings[0, 0] = PrintOptions.CustomText1;
                sizes[0] = (int) gr.MeasureString(PrintOptions.CustomText1, font).Width;
                if (sizes[0] > size)
                    size = sizes[0];
            }

            else
            {
                // Without custom text, row 0 holds the application name and version, with today's
                // short date as the right-hand value; its width is measured with five spaces
                // between them.
                strings[0, 0] = QuateLio.SPFeatures.AppDisplayName + @" " + Application.ProductVersion;
                strings[0, 1] = DateTime.Now.ToString("d");
                sizes[0] = (int) gr.MeasureString(strings[0, 0] + @"     " + strings[0, 1], font).Width;
                if (sizes[0] > size)
                    size = sizes[0];
            }

            if (PrintOptions.UseCustomText2)
            {
                strings[1, 0] = PrintOptions.CustomText2;
                sizes[1] = (int) gr.MeasureString(PrintOptions.CustomText2, font).Width;
                if (sizes[1] > size)
                    size = sizes[1];
            }
            else
            {
                // Value rows are measured by their value only and then widened by margin, the
                // label column width; a 150-unit value with a 60-unit margin needs 210.
                strings[1, 0] = strResources.stMine;
                strings[1, 1] = BlastContext.Context.BlastHeader.Mine;
                sizes[1] = (int) gr.MeasureString(strings[1, 1], font).Width;
                if (sizes[1] + margin > size)
                    size = sizes[1] + margin;
            }

            if (PrintOptions.UseCustomText3)
            {
                strings[2, 0] = PrintOptions.CustomText3;
                sizes[2] = (int) gr.MeasureString(PrintOptions.CustomText3, font).Width;
                if (sizes[2] > size)
                    size = sizes[2];
            }
            else
            {
                strings[2, 0] = strResources.stLocation;
                strings[2, 1] = BlastContext.Context.BlastHeader.Location;
                sizes[2] = (int) gr.MeasureString(strings[2, 1], font).Width;
                if (sizes[2] + margin > size)
                    size = sizes[2] + margin;
            }

            if (PrintOptions.UseCustomText4)
            {
                strings[3, 0] = PrintOptions.CustomText4;
                sizes[3] = (int)gr.MeasureString(PrintOptions.CustomText4, font).Width;
                if (sizes[3] > size)
                    size = sizes[3];
            }
            else
            {
                strings[3, 0] = strResources.stTitleAuthor;
                strings[3, 1] = BlastContext.Context.FileHeader.Title + @"   " + BlastContext.Context.FileHeader.Author;
                sizes[3] = (int) gr.MeasureString(strings[3, 1], font).Width;
                if (sizes[3] + margin > size)
                    size = sizes[3] + margin;
            }

            if (PrintOptions.UseCustomText5)
            {
                strings[4, 0] = PrintOptions.CustomText5;
                sizes[4] = (int) gr.MeasureString(PrintOptions.CustomText5, font).Width;
                if (sizes[4] > size)
                    size = sizes[4];
            }
            else
            {
                strings[4, 0] = strResources.stFilename;
                strings[4, 1] = Path.GetFileName(BlastContext.Context.FileName);
                sizes[4] = (int) gr.MeasureString(strings[4, 1], font).Width;
                if (sizes[4] + margin > size)
                    size = sizes[4] + margin;
            }

            // Row 5 holds the scale: "not to scale" text for the free scale, otherwise 1:N with N
            // rounded.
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

            // Only when a row is wider than the cap are rows split; each row is tested on its own
            // measured width.
            if (size > maxSize)
            {
                size = maxSize;
                for (var i = 0; i < 6; i++)
                {
                    if (strings[i, 1] == null)
                    {
                        if (sizes[i] > maxSize)
                        {
                            var s1 = strings[i, 0];
                            // there is enough space to include part of the title
                            var b1 = PosToFit(gr, font, s1, maxSize);
                            s1 = strings[i, 0].Substring(b1 + 1);
                            strings[i, 0] = strings[i, 0].Substring(0, b1 + 1);
                            strings[i, 2] = s1;
                            if ((int) gr.MeasureString(s1, font).Width > maxSize)
                            {
                                // at this stage the length of the overflow part migh extend to two lines give some dots indications
                                b1 = PosToFit(gr, font, s1, maxSize);
                                strings[i, 2] = s1.Substring(0, b1) + @"...";
                            }
                        }
                    }
                    else if (sizes[i] > maxSize)
                    {
                        // the length of the left hand part is greater than the size available
                        // at this point we know that the combined width is greater than size

                        // find the maxsize greater than margin
                        var s = strings[i, 1];
                        // A value row's text is split within the width left after the label
                        // column.
                        var b = PosToFit(gr, font, s, maxSize - margin);
                        s = strings[i, 1].Substring(b + 1);
                        strings[i, 1] = strings[i, 1].Substring(0, b + 1);
                        strings[i, 2] = s;
                        if ((int) gr.MeasureString(s, font).Width > maxSize)
                        {
                            // at this stage the length of the overflow part migh extend to two lines give some dots indications
                            b = PosToFit(gr, font, s, maxSize - margin);
                            strings[i, 2] = s.Substring(0, b) + @"...";
                        }
                    }
                }
            }

            // One line per row and one more for each wrapped remainder: six rows with one split
            // give 7.
            nlines = 0;
            for (var i = 0; i < 6; i++)
            {
                nlines++;
                if (strings[i, 2] != null)
                    nlines++;
            }

            return strings;
        }

        /// <summary>
        /// Get the aspect ratio of the title block.
        /// </summary>
        /// <returns></returns>
        public float TitleAspectRatio(out int nlines)
        {
            // Titles are measured with the form's own graphics at the chosen text size; the label
            // column is the width of the title/author label plus six spaces.
            nlines = 0;
            var gr = CreateGraphics();
            var font = new Font("Tahoma", (float) spinTextSize.Value, FontStyle.Regular);
            var size = gr.MeasureString(strResources.stTitleAuthor + @"      ", font);
            var strings = GetTitleBlockStrings(gr, font, (int) size.Width, _PaperWidth / 2, _PrintScale, out var h2,
                out nlines);
            // Returns block width over total block height: a 300-unit block of 6 lines each 15
            // high gives 300 / 6 / 15 = 3.33.
            return (float) h2 / nlines / size.Height;
        }

        /// <summary>
        /// Handler for the orientation radio group; index 0 is landscape.
        /// </summary>
        private void chkLandscape_CheckedChanged(object sender, EventArgs e)
        {
            if (_Setup)
                return;

            // The orientation goes into _PageSettings, which preview and print read, and into the
            // print document, whose bounds give the print area.
            _PageSettings.Landscape = rgpLandscape.SelectedIndex == 0;
            _PrintDocument.DefaultPageSettings.Landscape = _PageSettings.Landscape;
            UpdatePrintArea();
        }

        #endregion print

        #region print scale

        /// <summary>
        /// Maps the selected scale option to _PrintScale: 0 is the free scale and triggers
        /// UpdateScale, options 1 to 5 are fixed values from 250 to 5000, and option 6 takes the
        /// spin edit, which is enabled only then. The label and print area are refreshed
        /// afterwards.
        /// </summary>
        private void radioScale_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (_Setup)
                return;

            spinCustomScale.Enabled = false;
            switch (radioScale.SelectedIndex)
            {
                case 0:
                    _PrintScale = 0.0f;
                    UpdateScale();
                    break;
                case 1:
                    _PrintScale = 250.0f;
                    break;
                case 2:
                    _PrintScale = 500.0f;
                    break;
                case 3:
                    _PrintScale = 1000.0f;
                    break;
                case 4:
                    _PrintScale = 2500.0f;
                    break;
                case 5:
                    _PrintScale = 5000.0f;
                    break;
                case 6:
                    _PrintScale = (float) spinCustomScale.Value;
                    spinCustomScale.Enabled = true;
                    break;
            }

            labPrintScale.Enabled = _PrintScale == 0.0f;
            if (_PrintScale != 0)
                labPrintScale.Text = string.Format("(1:{0:F0})", _PrintScale);

            UpdatePrintArea();
        }

        /// <summary>
        /// Spin edit values from 10 to 100000 in steps of 100 only change the scale while the
        /// custom option is selected, but the print area is recomputed on every change.
        /// </summary>
        private void spinCustomScale_ValueChanged(object sender, EventArgs e)
        {
            if (_Setup)
                return;

            if (radioScale.SelectedIndex == 6)
                _PrintScale = (float) spinCustomScale.Value;

            UpdatePrintArea();
        }

        #endregion

        #region print settings

        /// <summary>
        /// Opens the application settings page for print logos; the print area is recomputed
        /// afterwards so the tool picks up any changed options.
        /// </summary>
        private void btnPrintLogos_Click(object sender, EventArgs e)
        {
            AppSettingsMgr.EditSettings(strResources.stEditPrintLogos, false, PrintOptions.OPTION_PAGE_PRINT);
            UpdatePrintArea();
        }

        /// <summary>
        /// Opens the settings page for the title block texts, then refreshes the print area the
        /// same way.
        /// </summary>
        private void btnPrintTitles_Click(object sender, EventArgs e)
        {
            AppSettingsMgr.EditSettings(strResources.stEditPrintTitles, false, PrintOptions.OPTION_PAGE_PRINTPLAN);
            UpdatePrintArea();
        }

        /// <summary>
        /// Returns a new grey bitmap the size of bm, drawn through a colour matrix; the input
        /// bitmap is left unchanged. With CORRECT_LUMINANCE each output channel is 0.3 red + 0.59
        /// green + 0.11 blue, otherwise half of each; alpha passes through.
        /// </summary>
        public static Bitmap ConvertToGreyScale(Bitmap bm)
        {
            ColorMatrix cm;
            if(CORRECT_LUMINANCE)
                cm = new ColorMatrix(new[]
                {
                    new[] {.3f, .3f, .3f, 0, 0},
                    new[] {.59f, .59f, .59f, 0, 0},
                    new[] {.11f, .11f, .11f, 0, 0},
                    new float[] {0, 0, 0, 1, 0, 0},
                    new float[] {0, 0, 0, 0, 1, 0},
                    new float[] {0, 0, 0, 0, 0, 1}
                });
            else
                cm = new ColorMatrix(new[]
                {
                    new[] {.5f, .5f, .5f, 0, 0},
                    new[] {.5f, .5f, .5f, 0, 0},
                    new[] {.5f, .5f, .5f, 0, 0},
                    new float[] {0, 0, 0, 1, 0, 0},
                    new float[] {0, 0, 0, 0, 1, 0},
                    new float[] {0, 0, 0, 0, 0, 1}
                });

            var attributes = new ImageAttributes();
            attributes.SetColorMatrix(cm);
            var bm2 = new Bitmap(bm.Width, bm.Height);
            using (var gr = Graphics.FromImage(bm2))
            {
                // Source and destination rectangles are the same full image, so the copy is pixel
                // for pixel with only the colour matrix applied.
                gr.DrawImage(bm, new Rectangle(0, 0, bm.Width, bm.Height),  /* destination rectangle */
                    0, 0, bm.Width,
                    bm.Height, /* source rectangle */ GraphicsUnit.Pixel, attributes);
            }
            return bm2;
        }

        #endregion print settings

        #region custom print text

        /// <summary>
        /// The logo strip changes the layout, so the print area is recomputed outside Load.
        /// </summary>
        private void chkShowLogos_CheckedChanged(object sender, EventArgs e)
        {
            if (!_Setup)
                UpdatePrintArea();
        }

        /// <summary>
        /// Text size changes line heights and therefore the title block and logo sizes.
        /// </summary>
        private void spinTextSize_EditValueChanged(object sender, EventArgs e)
        {
            if (!_Setup)
                UpdatePrintArea();
        }

        /// <summary>
        /// Switching between title block and file name changes what is drawn around the plan.
        /// </summary>
        private void rgbTitles_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (!_Setup)
                UpdatePrintArea();
        }

        /// <summary>
        /// The inverted value is stored in the remembered field so the choice is saved when the
        /// form closes.
        /// </summary>
        private void chkShowNorth_CheckedChanged(object sender, EventArgs e)
        {
            if (_Setup)
                return;

            UpdatePrintArea();
            _NotShowNorth = !chkShowNorth.Checked;
        }

        #endregion

        #region set print area

        /// <summary>
        /// Computes _PrintArea from the printable area of the current paper and _PageSettings'
        /// margins. Each margin is reduced by the printer's hard margin on that axis and floored at
        /// 0; for example a left margin of 12 with a hard margin of 17 gives 0, and a top margin of
        /// 20 with a hard margin of 16 gives 4.
        /// </summary>
        private void SetPrintArea()
        {
            // Mono reports no printable area: the whole paper is printable then.
            RectangleF printable = _PrintDocument.DefaultPageSettings.PrintableArea;
            if (printable.IsEmpty)
                printable = new RectangleF(0, 0, _PrintDocument.DefaultPageSettings.PaperSize.Width, _PrintDocument.DefaultPageSettings.PaperSize.Height);
            int left, right, top, bottom;
            // In landscape the printable area's height is used for the width and its width for the
            // height.
            if (_PageSettings.Landscape)
            {
                left = (_PageSettings.Margins.Left - (int) _PrintDocument.DefaultPageSettings.HardMarginX) > 0
                    ? (_PageSettings.Margins.Left - (int) _PrintDocument.DefaultPageSettings.HardMarginX)
                    : 0;
                right = (_PageSettings.Margins.Right - (int) _PrintDocument.DefaultPageSettings.HardMarginX) > 0
                    ? (_PageSettings.Margins.Right - (int) _PrintDocument.DefaultPageSettings.HardMarginX)
                    : 0;
                top = (_PageSettings.Margins.Top - (int) _PrintDocument.DefaultPageSettings.HardMarginY) > 0
                    ? (_PageSettings.Margins.Top - (int) _PrintDocument.DefaultPageSettings.HardMarginY)
                    : 0;
                bottom = (_PageSettings.Margins.Bottom - (int) _PrintDocument.DefaultPageSettings.HardMarginY) > 0
                    ? (_PageSettings.Margins.Bottom - (int) _PrintDocument.DefaultPageSettings.HardMarginY)
                    : 0;

                _PrintArea = new Rectangle(left, top,
                    (int) printable.Height - left - right,
                    (int) printable.Width - top - bottom);
            }
            else
            {
                left = (_PageSettings.Margins.Left - (int) _PrintDocument.DefaultPageSettings.HardMarginX) > 0
                    ? (_PageSettings.Margins.Left - (int) _PrintDocument.DefaultPageSettings.HardMarginX)
                    : 0;
                right = (_PageSettings.Margins.Right - (int) _PrintDocument.DefaultPageSettings.HardMarginX) > 0
                    ? (_PageSettings.Margins.Right - (int) _PrintDocument.DefaultPageSettings.HardMarginX)
                    : 0;
                top = (_PageSettings.Margins.Top - (int) _PrintDocument.DefaultPageSettings.HardMarginY) > 0
                    ? (_PageSettings.Margins.Top - (int) _PrintDocument.DefaultPageSettings.HardMarginY)
                    : 0;
                bottom = (_PageSettings.Margins.Bottom - (int) _PrintDocument.DefaultPageSettings.HardMarginY) > 0
                    ? (_PageSettings.Margins.Bottom - (int) _PrintDocument.DefaultPageSettings.HardMarginY)
                    : 0;

                // Portrait: an 827 by 1169 printable area with left 0, right 0, top 4 and bottom 0
                // gives an 827 by 1165 area at (0, 4).
                _PrintArea = new Rectangle(left, top,
                    (int) printable.Width - left - right,
                    (int) printable.Height - top - bottom);
            }
        }

        #endregion

        #region atlas member

        /// <summary>
        /// Runs the OK path with _TestPrint set so pages show page diagnostics; the flag is cleared
        /// even if printing throws.
        /// </summary>
        private void btnTest_Click(object sender, EventArgs e)
        {
            try
            {
                _TestPrint = true;
                btnOK_Click(this, e);
            }
            finally
            {
                _TestPrint = false;
            }
        }

        #endregion

        #region translation checking

        /// <summary>
        /// Explicit interface members forward to the form's own Hide, Close and Location for the
        /// translation checker.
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

        #region Windows Form Designer generated code

        /// <summary>
        /// Disposes the designer component container along with the form.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer-built layout: text size spin limited to 2 to 32, custom scale spin limited to
        /// 10 to 100000 with a step of 100, orientation radio group wired to
        /// chkLandscape_CheckedChanged, OK and Cancel set as the accept and cancel buttons, and
        /// Load, Shown and FormClosing hooked to the form events above.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(frmPrintMgrToolBox));
            this.btnCancel = new DevExpress.XtraEditors.SimpleButton();
            this.btnOK = new DevExpress.XtraEditors.SimpleButton();
            this.btnOpenUp = new DevExpress.XtraEditors.SimpleButton();
            this.btnCloseUp = new DevExpress.XtraEditors.SimpleButton();
            this.cbxPrinters = new DevExpress.XtraEditors.ComboBoxEdit();
            this.labelControl1 = new DevExpress.XtraEditors.LabelControl();
            this.labelControl2 = new DevExpress.XtraEditors.LabelControl();
            this.cbxPaper = new DevExpress.XtraEditors.ComboBoxEdit();
            this.panelControl1 = new DevExpress.XtraEditors.PanelControl();
            this.btnTest = new DevExpress.XtraEditors.SimpleButton();
            this.rgbTitles = new DevExpress.XtraEditors.RadioGroup();
            this.chkBlackAndWhite = new DevExpress.XtraEditors.CheckEdit();
            this.labelControl3 = new DevExpress.XtraEditors.LabelControl();
            this.spinTextSize = new DevExpress.XtraEditors.SpinEdit();
            this.btnPageSettings = new DevExpress.XtraEditors.SimpleButton();
            this.btnPrinterSettings = new DevExpress.XtraEditors.SimpleButton();
            this.printDialog = new System.Windows.Forms.PrintDialog();
            this.radioScale = new DevExpress.XtraEditors.RadioGroup();
            this.spinCustomScale = new DevExpress.XtraEditors.SpinEdit();
            this.btnPrintTitles = new DevExpress.XtraEditors.SimpleButton();
            this.btnPrintLogos = new DevExpress.XtraEditors.SimpleButton();
            this.chkShowNorth = new DevExpress.XtraEditors.CheckEdit();
            this.chkShowLogos = new DevExpress.XtraEditors.CheckEdit();
            this.rgpLandscape = new DevExpress.XtraEditors.RadioGroup();
            this.labPrintScale = new DevExpress.XtraEditors.LabelControl();
            this.btnPreview = new DevExpress.XtraEditors.SimpleButton();
            this.printPreviewDialog1 = new System.Windows.Forms.PrintPreviewDialog();
            ((System.ComponentModel.ISupportInitialize)(this.cbxPrinters.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cbxPaper.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.panelControl1)).BeginInit();
            this.panelControl1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.rgbTitles.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkBlackAndWhite.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.spinTextSize.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.radioScale.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.spinCustomScale.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkShowNorth.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkShowLogos.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.rgpLandscape.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // btnCancel
            // 
            resources.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // btnOK
            // 
            resources.ApplyResources(this.btnOK, "btnOK");
            this.btnOK.Name = "btnOK";
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // btnOpenUp
            // 
            resources.ApplyResources(this.btnOpenUp, "btnOpenUp");
            this.btnOpenUp.ImageOptions.Image = global::Galmevo.SPUground.Properties.Resources.arrowsdown2;
            this.btnOpenUp.Name = "btnOpenUp";
            this.btnOpenUp.Click += new System.EventHandler(this.btnOpenUp_Click);
            // 
            // btnCloseUp
            // 
            resources.ApplyResources(this.btnCloseUp, "btnCloseUp");
            this.btnCloseUp.ImageOptions.Image = global::Galmevo.SPUground.Properties.Resources.arrowsup2;
            this.btnCloseUp.Name = "btnCloseUp";
            this.btnCloseUp.Click += new System.EventHandler(this.btnCloseUp_Click);
            // 
            // cbxPrinters
            // 
            resources.ApplyResources(this.cbxPrinters, "cbxPrinters");
            this.cbxPrinters.Name = "cbxPrinters";
            // 
            // 
            // 
            this.cbxPrinters.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("cbxPrinters.Properties.Buttons"))))});
            this.cbxPrinters.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            this.cbxPrinters.SelectedIndexChanged += new System.EventHandler(this.cbxPrinters_SelectedIndexChanged);
            // 
            // labelControl1
            // 
            resources.ApplyResources(this.labelControl1, "labelControl1");
            this.labelControl1.Name = "labelControl1";
            // 
            // labelControl2
            // 
            resources.ApplyResources(this.labelControl2, "labelControl2");
            this.labelControl2.Name = "labelControl2";
            // 
            // cbxPaper
            // 
            resources.ApplyResources(this.cbxPaper, "cbxPaper");
            this.cbxPaper.Name = "cbxPaper";
            // 
            // 
            // 
            this.cbxPaper.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("cbxPaper.Properties.Buttons"))))});
            this.cbxPaper.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            this.cbxPaper.SelectedIndexChanged += new System.EventHandler(this.cbxPaper_SelectedIndexChanged);
            // 
            // panelControl1
            // 
            this.panelControl1.Controls.Add(this.btnCancel);
            this.panelControl1.Controls.Add(this.btnPreview);
            this.panelControl1.Controls.Add(this.btnOK);
            this.panelControl1.Controls.Add(this.btnOpenUp);
            this.panelControl1.Controls.Add(this.btnCloseUp);
            resources.ApplyResources(this.panelControl1, "panelControl1");
            this.panelControl1.Name = "panelControl1";
            // 
            // btnTest
            // 
            resources.ApplyResources(this.btnTest, "btnTest");
            this.btnTest.Name = "btnTest";
            this.btnTest.Click += new System.EventHandler(this.btnTest_Click);
            // 
            // rgbTitles
            // 
            resources.ApplyResources(this.rgbTitles, "rgbTitles");
            this.rgbTitles.Name = "rgbTitles";
            this.rgbTitles.Properties.Appearance.BackColor = System.Drawing.Color.Transparent;
            this.rgbTitles.Properties.Appearance.Options.UseBackColor = true;
            this.rgbTitles.Properties.Columns = 1;
            this.rgbTitles.Properties.Items.AddRange(new DevExpress.XtraEditors.Controls.RadioGroupItem[] {
            new DevExpress.XtraEditors.Controls.RadioGroupItem(resources.GetObject("rgbTitles.Properties.Items"), resources.GetString("rgbTitles.Properties.Items1")),
            new DevExpress.XtraEditors.Controls.RadioGroupItem(resources.GetObject("rgbTitles.Properties.Items2"), resources.GetString("rgbTitles.Properties.Items3")),
            new DevExpress.XtraEditors.Controls.RadioGroupItem(resources.GetObject("rgbTitles.Properties.Items4"), resources.GetString("rgbTitles.Properties.Items5"))});
            this.rgbTitles.SelectedIndexChanged += new System.EventHandler(this.rgbTitles_SelectedIndexChanged);
            // 
            // chkBlackAndWhite
            // 
            resources.ApplyResources(this.chkBlackAndWhite, "chkBlackAndWhite");
            this.chkBlackAndWhite.Name = "chkBlackAndWhite";
            this.chkBlackAndWhite.Properties.Caption = resources.GetString("chkBlackAndWhite.Properties.Caption");
            // 
            // labelControl3
            // 
            resources.ApplyResources(this.labelControl3, "labelControl3");
            this.labelControl3.Name = "labelControl3";
            // 
            // spinTextSize
            // 
            resources.ApplyResources(this.spinTextSize, "spinTextSize");
            this.spinTextSize.Name = "spinTextSize";
            // 
            // 
            // 
            this.spinTextSize.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.spinTextSize.Properties.IsFloatValue = false;
            this.spinTextSize.Properties.MaskSettings.Set("mask", "N00");
            this.spinTextSize.Properties.MaxValue = new decimal(new int[] {
            32,
            0,
            0,
            0});
            this.spinTextSize.Properties.MinValue = new decimal(new int[] {
            2,
            0,
            0,
            0});
            this.spinTextSize.EditValueChanged += new System.EventHandler(this.spinTextSize_EditValueChanged);
            // 
            // btnPageSettings
            // 
            resources.ApplyResources(this.btnPageSettings, "btnPageSettings");
            this.btnPageSettings.Name = "btnPageSettings";
            this.btnPageSettings.Click += new System.EventHandler(this.btnPageSettings_Click);
            // 
            // btnPrinterSettings
            // 
            resources.ApplyResources(this.btnPrinterSettings, "btnPrinterSettings");
            this.btnPrinterSettings.Name = "btnPrinterSettings";
            this.btnPrinterSettings.Click += new System.EventHandler(this.btnPrinterSettings_Click);
            // 
            // printDialog
            // 
            this.printDialog.UseEXDialog = true;
            // 
            // radioScale
            // 
            resources.ApplyResources(this.radioScale, "radioScale");
            this.radioScale.Name = "radioScale";
            this.radioScale.Properties.Appearance.BackColor = System.Drawing.Color.Transparent;
            this.radioScale.Properties.Appearance.Options.UseBackColor = true;
            this.radioScale.Properties.Columns = 1;
            this.radioScale.Properties.Items.AddRange(new DevExpress.XtraEditors.Controls.RadioGroupItem[] {
            new DevExpress.XtraEditors.Controls.RadioGroupItem(resources.GetObject("radioScale.Properties.Items"), resources.GetString("radioScale.Properties.Items1")),
            new DevExpress.XtraEditors.Controls.RadioGroupItem(resources.GetObject("radioScale.Properties.Items2"), resources.GetString("radioScale.Properties.Items3")),
            new DevExpress.XtraEditors.Controls.RadioGroupItem(resources.GetObject("radioScale.Properties.Items4"), resources.GetString("radioScale.Properties.Items5")),
            new DevExpress.XtraEditors.Controls.RadioGroupItem(resources.GetObject("radioScale.Properties.Items6"), resources.GetString("radioScale.Properties.Items7")),
            new DevExpress.XtraEditors.Controls.RadioGroupItem(resources.GetObject("radioScale.Properties.Items8"), resources.GetString("radioScale.Properties.Items9")),
            new DevExpress.XtraEditors.Controls.RadioGroupItem(resources.GetObject("radioScale.Properties.Items10"), resources.GetString("radioScale.Properties.Items11")),
            new DevExpress.XtraEditors.Controls.RadioGroupItem((object)resources.GetString("radioScale.Properties.Items12"), resources.GetString("radioScale.Properties.Items13"))});
            this.radioScale.SelectedIndexChanged += new System.EventHandler(this.radioScale_SelectedIndexChanged);
            // 
            // spinCustomScale
            // 
            resources.ApplyResources(this.spinCustomScale, "spinCustomScale");
            this.spinCustomScale.Name = "spinCustomScale";
            // 
            // 
            // 
            this.spinCustomScale.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.spinCustomScale.Properties.Increment = new decimal(new int[] {
            100,
            0,
            0,
            0});
            this.spinCustomScale.Properties.MaxValue = new decimal(new int[] {
            100000,
            0,
            0,
            0});
            this.spinCustomScale.Properties.MinValue = new decimal(new int[] {
            10,
            0,
            0,
            0});
            this.spinCustomScale.ValueChanged += new System.EventHandler(this.spinCustomScale_ValueChanged);
            // 
            // btnPrintTitles
            // 
            resources.ApplyResources(this.btnPrintTitles, "btnPrintTitles");
            this.btnPrintTitles.Name = "btnPrintTitles";
            this.btnPrintTitles.Click += new System.EventHandler(this.btnPrintTitles_Click);
            // 
            // btnPrintLogos
            // 
            resources.ApplyResources(this.btnPrintLogos, "btnPrintLogos");
            this.btnPrintLogos.Name = "btnPrintLogos";
            this.btnPrintLogos.Click += new System.EventHandler(this.btnPrintLogos_Click);
            // 
            // chkShowNorth
            // 
            resources.ApplyResources(this.chkShowNorth, "chkShowNorth");
            this.chkShowNorth.Name = "chkShowNorth";
            this.chkShowNorth.Properties.Caption = resources.GetString("chkShowNorth.Properties.Caption");
            this.chkShowNorth.CheckedChanged += new System.EventHandler(this.chkShowNorth_CheckedChanged);
            // 
            // chkShowLogos
            // 
            resources.ApplyResources(this.chkShowLogos, "chkShowLogos");
            this.chkShowLogos.Name = "chkShowLogos";
            this.chkShowLogos.Properties.Caption = resources.GetString("chkShowLogos.Properties.Caption");
            this.chkShowLogos.CheckedChanged += new System.EventHandler(this.chkShowLogos_CheckedChanged);
            // 
            // rgpLandscape
            // 
            resources.ApplyResources(this.rgpLandscape, "rgpLandscape");
            this.rgpLandscape.Name = "rgpLandscape";
            this.rgpLandscape.Properties.Appearance.BackColor = System.Drawing.Color.Transparent;
            this.rgpLandscape.Properties.Appearance.Options.UseBackColor = true;
            this.rgpLandscape.Properties.Columns = 2;
            this.rgpLandscape.Properties.Items.AddRange(new DevExpress.XtraEditors.Controls.RadioGroupItem[] {
            new DevExpress.XtraEditors.Controls.RadioGroupItem(resources.GetObject("rgpLandscape.Properties.Items"), resources.GetString("rgpLandscape.Properties.Items1")),
            new DevExpress.XtraEditors.Controls.RadioGroupItem(resources.GetObject("rgpLandscape.Properties.Items2"), resources.GetString("rgpLandscape.Properties.Items3"))});
            this.rgpLandscape.SelectedIndexChanged += new System.EventHandler(this.chkLandscape_CheckedChanged);
            // 
            // labPrintScale
            // 
            resources.ApplyResources(this.labPrintScale, "labPrintScale");
            this.labPrintScale.Name = "labPrintScale";
            // 
            // btnPreview
            // 
            resources.ApplyResources(this.btnPreview, "btnPreview");
            this.btnPreview.Name = "btnPreview";
            this.btnPreview.Click += new System.EventHandler(this.btnPreview_Click);
            // 
            // printPreviewDialog1
            // 
            resources.ApplyResources(this.printPreviewDialog1, "printPreviewDialog1");
            this.printPreviewDialog1.Name = "printPreviewDialog1";
            this.printPreviewDialog1.ShowIcon = false;
            // 
            // frmPrintMgrToolBox
            // 
            this.AcceptButton = this.btnOK;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ControlBox = false;
            this.Controls.Add(this.btnTest);
            this.Controls.Add(this.labPrintScale);
            this.Controls.Add(this.rgpLandscape);
            this.Controls.Add(this.chkShowLogos);
            this.Controls.Add(this.chkShowNorth);
            this.Controls.Add(this.btnPrintTitles);
            this.Controls.Add(this.btnPrintLogos);
            this.Controls.Add(this.panelControl1);
            this.Controls.Add(this.spinCustomScale);
            this.Controls.Add(this.radioScale);
            this.Controls.Add(this.btnPageSettings);
            this.Controls.Add(this.btnPrinterSettings);
            this.Controls.Add(this.rgbTitles);
            this.Controls.Add(this.chkBlackAndWhite);
            this.Controls.Add(this.labelControl3);
            this.Controls.Add(this.spinTextSize);
            this.Controls.Add(this.labelControl2);
            this.Controls.Add(this.cbxPaper);
            this.Controls.Add(this.labelControl1);
            this.Controls.Add(this.cbxPrinters);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.IconOptions.ShowIcon = false;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmPrintMgrToolBox";
            this.ShowInTaskbar = false;
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.frmPrintMgrTooBox_FormClosing);
            this.Load += new System.EventHandler(this.frmPrintMgrTooBox_Load);
            this.Shown += new System.EventHandler(this.frmPrintMgrTooBox_Shown);
            ((System.ComponentModel.ISupportInitialize)(this.cbxPrinters.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cbxPaper.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.panelControl1)).EndInit();
            this.panelControl1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.rgbTitles.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkBlackAndWhite.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.spinTextSize.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.radioScale.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.spinCustomScale.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkShowNorth.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkShowLogos.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.rgpLandscape.Properties)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion
    }
}
