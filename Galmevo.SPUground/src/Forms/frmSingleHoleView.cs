/*
 * Shows the loading chart of the first selected hole in an SPUGBlast and lets the user step to the
 * previous or next hole, copy or print the chart, and edit chart settings. The data owner must be
 * an SPUGBlast; without one the chart gets no options and navigation is hidden. Load registers the
 * form as a notification observer, builds the print link and picks the hole. Later, selection
 * notifications re-pick the hole and preference notifications reapply chart options. A user close
 * only hides the form unless ForceClose was called, and translation-check mode skips the load-time
 * setup.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Printing;
using System.Linq;
using System.Windows.Forms;
using Galmevo.EVLibrary;
using DevExpress.XtraBars;
using Calnoza.WinForms;
using QuateLio.Forms;
using Galmevo.CommonDesign.Classes;
using Galmevo.SPUground.Classes;
using Galmevo.CommonDesign;
using DevExpress.XtraEditors;
using DevExpress.XtraPrinting;
using Galmevo.SPUground.Entities;
using Galmevo.CommonDesign.Controls;
using Galmevo.SPUground.Printing;
using SHOTPlus.Services;

namespace Galmevo.SPUground.Forms
{
    public class frmSingleHoleView : XtraForm, IFloatingWindow, IDataView, INotifyObserver, IFormTranslationCheck
    {
        /// <summary>
        /// Set only through DataOwner via an `as` cast, so any owner that is not an SPUGBlast
        /// leaves this null.
        /// </summary>
        private SPUGBlast _ViewDataOwner = null;
        private string _UniqueID = "SINGLE_HOLE_VIEW";
        /// <summary>
        /// Cached result of GetFirstSelectedHole, refreshed by SetSelectedHole; it is the start
        /// point for Prev/Next and drives their enabled state.
        /// </summary>
        private BaseHole _SelectedHole;
        /// <summary>
        /// Created in Load, so it is null before then; the page-settings handlers guard with ?. for
        /// that reason.
        /// </summary>
        private PrintableComponentLink _ComponentLink;

        private readonly UserInterfacePrefsMgr _UIPrefs;

        /// <summary>
        /// Set by GetNumTranslationViews so that Load and VisibleChanged skip data and printing
        /// setup when the form is shown only for translation.
        /// </summary>
        private bool _TransCheck;
        /// <summary>
        /// Lets FormClosing tell a ForceClose call apart from the user pressing close, since both
        /// report UserClosing.
        /// </summary>
        private bool _ForcedClose;

        private System.ComponentModel.IContainer components = null;
        private DevExpress.XtraBars.BarManager barManager1;
        private DevExpress.XtraBars.Bar bar1;
        private DevExpress.XtraBars.Bar bar3;
        private DevExpress.XtraBars.BarDockControl barDockControlTop;
        private DevExpress.XtraBars.BarDockControl barDockControlBottom;
        private DevExpress.XtraBars.BarDockControl barDockControlLeft;
        private DevExpress.XtraBars.BarDockControl barDockControlRight;
        private DevExpress.Utils.ImageCollection imageCollection1;
        private DevExpress.XtraBars.BarButtonItem mnuMainPrint;
        private DevExpress.XtraBars.BarButtonItem mnuMainCopy;
        private Galmevo.CommonDesign.Controls.LoadingChart loadingChart1;
        private DevExpress.XtraPrinting.PrintingSystem printingSystem1;
        private DevExpress.XtraBars.BarEditItem barViewOptions;
        private DevExpress.XtraEditors.Repository.RepositoryItemCheckedComboBoxEdit repositoryItemCheckedComboBoxEdit1;
        private DevExpress.XtraBars.BarButtonItem mnuMainPrev;
        private DevExpress.XtraBars.BarButtonItem mnuMainNext;
        private DevExpress.XtraBars.BarButtonItem mnuMainSettings;

        #region Construction + Destruction

        public frmSingleHoleView()
        {
            InitializeComponent();
            _UIPrefs = new UserInterfacePrefsMgr(this);
        }

        /// <summary>
        /// Order matters: the print link is built before its margins are copied, and chart options
        /// are applied before the hole is assigned to the chart.
        /// </summary>
        private void frmTimingOverlap_Load(object sender, EventArgs e)
        {
            if (_TransCheck)
                return;

            _UIPrefs.RememberForm(UIPrefsFormResize.Size_Only);
            NotificationMgr.RegisterObserver(this);

            printingSystem1.Graph.PageUnit = DevExpress.Drawing.DXGraphicsUnit.Document;
            printingSystem1.PageSettings.PaperKind = DevExpress.Drawing.Printing.DXPaperKind.A4;
            printingSystem1.PageSettings.Landscape = false;

            // Wraps the chart so the printing system can render it; orientation and paper kind are
            // copied from the page settings set just above, so those lines must run first.
            _ComponentLink = new PrintableComponentLink(printingSystem1)
            {
                Component = new LoadingChartComponentLink(loadingChart1),
                Landscape = printingSystem1.PageSettings.Landscape,
                PaperKind = printingSystem1.PageSettings.PaperKind
            };

            SetPageSettings(_ComponentLink);

            RefreshChart();
            SetSelectedHole();
            UpdateEnableState();
        }

        private void frmSingleHoleView_Shown(object sender, EventArgs e)
        {
            AnalyticsService.Instance.TrackFormView(this);
        }

        /// <summary>
        /// Re-reads the selection each time the form becomes visible, but not while hidden, in
        /// translation-check mode or without a blast owner.
        /// </summary>
        private void frmSingleHoleView_VisibleChanged(object sender, EventArgs e)
        {
            if (!Visible || _TransCheck || _ViewDataOwner == null)
                return;
            SetSelectedHole();
        }

        /// <summary>
        /// Prefs are saved on every closing attempt, including ones that are then cancelled. A
        /// plain user close is cancelled and the form hidden, keeping it registered so it can be
        /// reshown; any other close unregisters the observer.
        /// </summary>
        private void frmTimingOverlap_FormClosing(object sender, FormClosingEventArgs e)
        {
            AppUtils.UserData.SetValue("HoleLoadingWindowPrefs",barViewOptions.EditValue);
            _UIPrefs.Save();

            if (e.CloseReason == CloseReason.UserClosing && !_ForcedClose)
            {
                e.Cancel = true;
                Hide();
                AppUtils.MainForm.Focus();
            }
            else
                NotificationMgr.UnRegisterObserver(this);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion

        #region IDataView Members
        public IDataView DataViewer
        {
            get
            {
                return this;
            }
        }

        /// <summary>
        /// Only enabling is set here; whether Prev/Next are visible at all is set by the DataOwner
        /// setter.
        /// </summary>
        void UpdateEnableState()
        {
            mnuMainNext.Enabled = _SelectedHole != null;
            mnuMainPrev.Enabled = _SelectedHole != null;
        }

        void RefreshChart()
        {
            if (_ViewDataOwner == null)
                return;

            loadingChart1.SetOptions(_ViewDataOwner.SPDefaultValues.LoadingChartPrefs);
        }
        #endregion
        #region IFormLayout Members

        /// <summary>
        /// The getter always returns the resource string and the setter writes the form's Text, so
        /// a value that is set is not read back.
        /// </summary>
        public string Caption
        {
            get
            {
                return Properties.strResources.stSingleHoleView;
            }
            set
            {
                Text = value;
            }
        }

        public string SubCaption
        {
            get
            {
                return "";
            }
        }

        public Bitmap SmallImage
        {
            get
            {
                return Properties.Resources.OR3471_Icons_Loading_View;
            }
        }

        public Bitmap LargeImage
        {
            get
            {
                return Properties.Resources.OR3471_Icons_Loading_View32;
            }
        }

        public void ForceClose()
        {
            _ForcedClose = true;
            Close();
        }
        #endregion

        #region INotifyObserver Members
        /// <summary>
        /// Preference updates also call Invalidate so the chart repaints with the new options.
        /// </summary>
        public void Notification(NotificationMessage anObject)
        {
            if (anObject is NotificationSelectionChanged)
            {
                SetSelectedHole();
            }
            else if (anObject is NotifyPreferencesUpdated)
            {
                RefreshChart();
                loadingChart1.Invalidate();
            }
        }
        #endregion

        /// <summary>
        /// With no hole, the chart is cleared and the title is the plain caption; otherwise the
        /// title gets the hole's FullHoleID in square brackets. Refresh redraws at once.
        /// </summary>
        void SetSelectedHole()
        {
            _SelectedHole = GetFirstSelectedHole();
            if (_SelectedHole == null)
            {
                loadingChart1.Loading = null;
                Text = Properties.strResources.stHoleLoading;
                
            }
            else
            {
                loadingChart1.Loading = _SelectedHole;
                Text = Properties.strResources.stHoleLoading + " [" + _SelectedHole.FullHoleID + "]";
            }
            loadingChart1.Refresh();

            UpdateEnableState();
        }

        /// <summary>
        /// Walks the owner's selection in order, skips entities that are not holes and returns the
        /// first hole; null if there is no owner or no hole is selected.
        /// </summary>
        public BaseHole GetFirstSelectedHole()
        {
            if (_ViewDataOwner == null)
                return null;

            foreach (BaseEntity ent in _ViewDataOwner.Selected())
            {
                if (ent is BaseHole)
                    return ent as BaseHole;
            }
            return null;
        }

        #region Clipboard action
        /// <summary>
        /// The metafile copy is tried first; on any exception the chart falls back to
        /// CopyToClipboard, and an exception from that fallback is not caught.
        /// </summary>
        public void CopyToClipboard()
        {
            try
            {
                loadingChart1.CopyMetafileToClipboard();
            }
            catch (Exception)
            {
                loadingChart1.CopyToClipboard();
            }
        }
        #endregion

        private void mnuMainCopy_ItemClick_1(object sender, ItemClickEventArgs e)
        {
            CopyToClipboard();
        }

        private void mnuMainPrint_ItemClick(object sender, ItemClickEventArgs e)
        {
            frmPrintPreview.Execute(this, printingSystem1, _ComponentLink);
        }

        #region IFormTranslationCheck members
        /// <summary>
        /// Has a side effect: it sets _TransCheck, so it must be called before the form loads for
        /// Load to skip its setup. It reports a single view.
        /// </summary>
        public int GetNumTranslationViews()
        {
            _TransCheck = true;
            return 1;
        }

        public void ShowTranslationView(int view)
        {
            Show();
        }
        #endregion

        #region IEVDataView Members
        public string UniqueID { get { return _UniqueID; } set { _UniqueID = value; } }

        /// <summary>
        /// The getter returns the cast value, so an owner that is not an SPUGBlast reads back as
        /// null and hides Prev/Next.
        /// </summary>
        public IEntityOwner DataOwner
        {
            get
            {
                return _ViewDataOwner;
            }
            set
            {
                _ViewDataOwner = value as SPUGBlast;
                if (_ViewDataOwner != null)
                {
                    mnuMainNext.Visibility = BarItemVisibility.Always;
                    mnuMainPrev.Visibility = BarItemVisibility.Always;
                }
                else
                {
                    mnuMainNext.Visibility = BarItemVisibility.Never;
                    mnuMainPrev.Visibility = BarItemVisibility.Never;
                }
            }
        }

        public ToolManager ToolManager { get { return null; } set { } }
        #endregion

        #region IDataView Members

        /// <summary>
        /// Only a hole-data invalidation reapplies the chart options; other masks are ignored.
        /// </summary>
        public void Update(IInvalidationSet mask)
        {
            if (mask.IsInvalid(SPInvalidationSet.INVLD_HOLEDATA))
                RefreshChart();
        }

        public void RefreshView()
        {
            RefreshChart();
        }

        #endregion

        #region Toolbar Actions

        /// <summary>
        /// Steps back through the blast's ordered hole list with wrap-around: with 5 holes and the
        /// current hole at index 0, (0 - 1 + 5) % 5 = 4 selects the last hole.
        /// </summary>
        private void mnuMainPrev_ItemClick(object sender, ItemClickEventArgs e)
        {
            if (_SelectedHole == null || _ViewDataOwner == null)
                return;

            SPUGBlast blast = _ViewDataOwner;
            List<SPUGHole> list = blast.GetOrderedHoleList().ToList();

            int indx = list.IndexOf((SPUGHole)_SelectedHole);
            indx = (indx - 1 + list.Count) % list.Count;
            // Every selected hole is deselected before the new one is selected, so exactly one hole
            // ends up selected and GetFirstSelectedHole returns the new one.
            _SelectedHole.Selected = false;
            _SelectedHole.InvalidateDisplay();
            foreach (SPUGHole hole in list.Where(h => h.Selected))
            {
                hole.Selected = false;
                hole.InvalidateDisplay();
            }
            list[indx].Selected = true;
            list[indx].InvalidateDisplay();
            // _SelectedHole is not assigned here; it is re-read by SetSelectedHole when the
            // selection-changed notification is handled in Notification.
            _ViewDataOwner.RefreshViews();
            NotificationMgr.PostNotification(new NotificationSelectionChanged());
        }

        /// <summary>
        /// Mirrors the Prev handler but steps forward: with 5 holes and the current hole at index
        /// 4, (4 + 1) % 5 = 0 wraps to the first hole.
        /// </summary>
        private void mnuMainNext_ItemClick(object sender, ItemClickEventArgs e)
        {
            if (_SelectedHole == null)
                return;

            SPUGBlast blast = _ViewDataOwner;
            List<SPUGHole> list = blast.GetOrderedHoleList().ToList();

            int indx = list.IndexOf((SPUGHole)_SelectedHole);
            indx = (indx + 1) % list.Count;
            _SelectedHole.Selected = false;
            _SelectedHole.InvalidateDisplay();
            foreach (SPUGHole hole in list.Where(h => h.Selected))
            {
                hole.Selected = false;
                hole.InvalidateDisplay();
            }
            list[indx].Selected = true;
            list[indx].InvalidateDisplay();
            _ViewDataOwner.RefreshViews();
            NotificationMgr.PostNotification(new NotificationSelectionChanged());
        }

        /// <summary>
        /// After the settings page, all observers are told preferences changed, and this chart is
        /// refreshed directly too.
        /// </summary>
        private void mnuMainSettings_ItemClick(object sender, ItemClickEventArgs e)
        {
            AppSettingsMgr.EditData(LoadingChartPrefs.OPTION_PAGE_SETTINGS);
            NotificationMgr.PostNotification(new NotifyPreferencesUpdated());
            RefreshChart();
        }
        #endregion
        #region Print

        private void PrintDocument_EndPrint(object sender, PrintEventArgs e)
        {
        }

        private void PrintDocument_BeginPrint(object sender, PrintEventArgs e)
        {
        }

        /// <summary>
        /// Draws the chart inside the page's margin bounds rather than the full page area.
        /// </summary>
        private void PrintDocument_PrintPage(object sender, PrintPageEventArgs ev)
        {
            loadingChart1.Draw(ev.Graphics, ev.MarginBounds);
        }
        private void PrintDocument_QueryPageSettings(object sender, QueryPageSettingsEventArgs e)
        {
        }

        /// <summary>
        /// Copies the four margins from the printing system's page settings onto the link, so
        /// previews start with the same margins.
        /// </summary>
        private void SetPageSettings(PrintableComponentLink link)
        {
            link.Margins.Left = printingSystem1.PageSettings.Margins.Left;
            link.Margins.Top = printingSystem1.PageSettings.Margins.Top;
            link.Margins.Right = printingSystem1.PageSettings.Margins.Right;
            link.Margins.Bottom = printingSystem1.PageSettings.Margins.Bottom;
        }

        /// <summary>
        /// Rebuilds the link's document when margins change so the preview reflects them; this can
        /// fire before Load creates the link, hence ?..
        /// </summary>
        private void printingSystem1_AfterMarginsChange(object sender, MarginsChangeEventArgs e)
        {
            _ComponentLink?.CreateDocument();
        }
        /// <summary>
        /// Page-setting changes likewise rebuild the document, with the same null guard.
        /// </summary>
        private void printingSystem1_PageSettingsChanged(object sender, EventArgs e)
        {
            _ComponentLink?.CreateDocument();
        }
        #endregion

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmSingleHoleView));
            DevExpress.XtraPrinting.Drawing.Watermark watermark1 = new DevExpress.XtraPrinting.Drawing.Watermark();
            this.barManager1 = new DevExpress.XtraBars.BarManager(this.components);
            this.bar1 = new DevExpress.XtraBars.Bar();
            this.mnuMainPrint = new DevExpress.XtraBars.BarButtonItem();
            this.mnuMainCopy = new DevExpress.XtraBars.BarButtonItem();
            this.mnuMainSettings = new DevExpress.XtraBars.BarButtonItem();
            this.mnuMainPrev = new DevExpress.XtraBars.BarButtonItem();
            this.mnuMainNext = new DevExpress.XtraBars.BarButtonItem();
            this.bar3 = new DevExpress.XtraBars.Bar();
            this.barDockControlTop = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlBottom = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlLeft = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlRight = new DevExpress.XtraBars.BarDockControl();
            this.imageCollection1 = new DevExpress.Utils.ImageCollection(this.components);
            this.barViewOptions = new DevExpress.XtraBars.BarEditItem();
            this.repositoryItemCheckedComboBoxEdit1 = new DevExpress.XtraEditors.Repository.RepositoryItemCheckedComboBoxEdit();
            this.loadingChart1 = new Galmevo.CommonDesign.Controls.LoadingChart(this.components);
            this.printingSystem1 = new DevExpress.XtraPrinting.PrintingSystem(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.barManager1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.imageCollection1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemCheckedComboBoxEdit1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.printingSystem1)).BeginInit();
            this.SuspendLayout();
            // 
            // barManager1
            // 
            this.barManager1.Bars.AddRange(new DevExpress.XtraBars.Bar[] {
            this.bar1,
            this.bar3});
            this.barManager1.Categories.AddRange(new DevExpress.XtraBars.BarManagerCategory[] {
            ((DevExpress.XtraBars.BarManagerCategory)(resources.GetObject("barManager1.Categories"))),
            ((DevExpress.XtraBars.BarManagerCategory)(resources.GetObject("barManager1.Categories1")))});
            this.barManager1.DockControls.Add(this.barDockControlTop);
            this.barManager1.DockControls.Add(this.barDockControlBottom);
            this.barManager1.DockControls.Add(this.barDockControlLeft);
            this.barManager1.DockControls.Add(this.barDockControlRight);
            this.barManager1.Form = this;
            this.barManager1.Images = this.imageCollection1;
            this.barManager1.Items.AddRange(new DevExpress.XtraBars.BarItem[] {
            this.mnuMainPrint,
            this.mnuMainCopy,
            this.barViewOptions,
            this.mnuMainNext,
            this.mnuMainPrev,
            this.mnuMainSettings});
            this.barManager1.MaxItemId = 28;
            this.barManager1.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.repositoryItemCheckedComboBoxEdit1});
            this.barManager1.StatusBar = this.bar3;
            // 
            // bar1
            // 
            this.bar1.BarName = "Tools";
            this.bar1.CanDockStyle = DevExpress.XtraBars.BarCanDockStyle.Top;
            this.bar1.DockCol = 0;
            this.bar1.DockRow = 0;
            this.bar1.DockStyle = DevExpress.XtraBars.BarDockStyle.Top;
            this.bar1.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.mnuMainPrint),
            new DevExpress.XtraBars.LinkPersistInfo(this.mnuMainCopy),
            new DevExpress.XtraBars.LinkPersistInfo(this.mnuMainSettings, true),
            new DevExpress.XtraBars.LinkPersistInfo(this.mnuMainPrev, true),
            new DevExpress.XtraBars.LinkPersistInfo(this.mnuMainNext)});
            this.bar1.OptionsBar.AllowQuickCustomization = false;
            this.bar1.OptionsBar.DisableClose = true;
            this.bar1.OptionsBar.DisableCustomization = true;
            this.bar1.OptionsBar.MultiLine = true;
            this.bar1.OptionsBar.UseWholeRow = true;
            resources.ApplyResources(this.bar1, "bar1");
            // 
            // mnuMainPrint
            // 
            resources.ApplyResources(this.mnuMainPrint, "mnuMainPrint");
            this.mnuMainPrint.CategoryGuid = new System.Guid("0935ff03-c44a-4ea1-b6bf-23c0addbe98b");
            this.mnuMainPrint.Id = 0;
            this.mnuMainPrint.ImageOptions.DisabledImageIndex = 3;
            this.mnuMainPrint.ImageOptions.ImageIndex = ((int)(resources.GetObject("mnuMainPrint.ImageOptions.ImageIndex")));
            this.mnuMainPrint.Name = "mnuMainPrint";
            this.mnuMainPrint.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.mnuMainPrint_ItemClick);
            // 
            // mnuMainCopy
            // 
            resources.ApplyResources(this.mnuMainCopy, "mnuMainCopy");
            this.mnuMainCopy.CategoryGuid = new System.Guid("0935ff03-c44a-4ea1-b6bf-23c0addbe98b");
            this.mnuMainCopy.Id = 1;
            this.mnuMainCopy.ImageOptions.DisabledImageIndex = 1;
            this.mnuMainCopy.ImageOptions.ImageIndex = ((int)(resources.GetObject("mnuMainCopy.ImageOptions.ImageIndex")));
            this.mnuMainCopy.Name = "mnuMainCopy";
            this.mnuMainCopy.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.mnuMainCopy_ItemClick_1);
            // 
            // mnuMainSettings
            // 
            resources.ApplyResources(this.mnuMainSettings, "mnuMainSettings");
            this.mnuMainSettings.CategoryGuid = new System.Guid("0935ff03-c44a-4ea1-b6bf-23c0addbe98b");
            this.mnuMainSettings.Id = 25;
            this.mnuMainSettings.ImageOptions.DisabledImageIndex = 15;
            this.mnuMainSettings.ImageOptions.ImageIndex = ((int)(resources.GetObject("mnuMainSettings.ImageOptions.ImageIndex")));
            this.mnuMainSettings.Name = "mnuMainSettings";
            this.mnuMainSettings.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.mnuMainSettings_ItemClick);
            // 
            // mnuMainPrev
            // 
            resources.ApplyResources(this.mnuMainPrev, "mnuMainPrev");
            this.mnuMainPrev.CategoryGuid = new System.Guid("0935ff03-c44a-4ea1-b6bf-23c0addbe98b");
            this.mnuMainPrev.Id = 24;
            this.mnuMainPrev.ImageOptions.DisabledImageIndex = 11;
            this.mnuMainPrev.ImageOptions.ImageIndex = ((int)(resources.GetObject("mnuMainPrev.ImageOptions.ImageIndex")));
            this.mnuMainPrev.Name = "mnuMainPrev";
            this.mnuMainPrev.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph;
            this.mnuMainPrev.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.mnuMainPrev_ItemClick);
            // 
            // mnuMainNext
            // 
            resources.ApplyResources(this.mnuMainNext, "mnuMainNext");
            this.mnuMainNext.CategoryGuid = new System.Guid("0935ff03-c44a-4ea1-b6bf-23c0addbe98b");
            this.mnuMainNext.Id = 23;
            this.mnuMainNext.ImageOptions.DisabledImageIndex = 13;
            this.mnuMainNext.ImageOptions.ImageIndex = ((int)(resources.GetObject("mnuMainNext.ImageOptions.ImageIndex")));
            this.mnuMainNext.Name = "mnuMainNext";
            this.mnuMainNext.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph;
            this.mnuMainNext.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.mnuMainNext_ItemClick);
            // 
            // bar3
            // 
            this.bar3.BarName = "Status bar";
            this.bar3.CanDockStyle = DevExpress.XtraBars.BarCanDockStyle.Bottom;
            this.bar3.DockCol = 0;
            this.bar3.DockRow = 0;
            this.bar3.DockStyle = DevExpress.XtraBars.BarDockStyle.Bottom;
            this.bar3.OptionsBar.AllowQuickCustomization = false;
            this.bar3.OptionsBar.DrawDragBorder = false;
            this.bar3.OptionsBar.UseWholeRow = true;
            resources.ApplyResources(this.bar3, "bar3");
            // 
            // barDockControlTop
            // 
            this.barDockControlTop.CausesValidation = false;
            resources.ApplyResources(this.barDockControlTop, "barDockControlTop");
            this.barDockControlTop.Manager = this.barManager1;
            // 
            // barDockControlBottom
            // 
            this.barDockControlBottom.CausesValidation = false;
            resources.ApplyResources(this.barDockControlBottom, "barDockControlBottom");
            this.barDockControlBottom.Manager = this.barManager1;
            // 
            // barDockControlLeft
            // 
            this.barDockControlLeft.CausesValidation = false;
            resources.ApplyResources(this.barDockControlLeft, "barDockControlLeft");
            this.barDockControlLeft.Manager = this.barManager1;
            // 
            // barDockControlRight
            // 
            this.barDockControlRight.CausesValidation = false;
            resources.ApplyResources(this.barDockControlRight, "barDockControlRight");
            this.barDockControlRight.Manager = this.barManager1;
            // 
            // imageCollection1
            // 
            resources.ApplyResources(this.imageCollection1, "imageCollection1");
            this.imageCollection1.ImageStream = ((DevExpress.Utils.ImageCollectionStreamer)(resources.GetObject("imageCollection1.ImageStream")));
            this.imageCollection1.Images.SetKeyName(0, "OR2746_icons_Copy.png");
            this.imageCollection1.Images.SetKeyName(1, "OR2746_icons_Copy_disabled.png");
            this.imageCollection1.Images.SetKeyName(2, "OR2746_icons_Print.png");
            this.imageCollection1.Images.SetKeyName(3, "OR2746_icons_Print_disabled.png");
            this.imageCollection1.Images.SetKeyName(4, "OR2746_icons_ZoomOut.png");
            this.imageCollection1.Images.SetKeyName(5, "OR2746_icons_ZoomOut_disabled.png");
            this.imageCollection1.Images.SetKeyName(6, "OR2746_icons_ZoomIn.png");
            this.imageCollection1.Images.SetKeyName(7, "OR2746_icons_ZoomIn_disabled.png");
            this.imageCollection1.Images.SetKeyName(8, "OR2746_icons_ZoomSelected.png");
            this.imageCollection1.Images.SetKeyName(9, "OR2746_icons_ZoomSelected_disabled.png");
            this.imageCollection1.Images.SetKeyName(10, "OR2746_icons_Polyline-previous.png");
            this.imageCollection1.Images.SetKeyName(11, "OR2746_icons_Polyline-previous_disabled.png");
            this.imageCollection1.Images.SetKeyName(12, "OR2746_icons_Polyline-next.png");
            this.imageCollection1.Images.SetKeyName(13, "OR2746_icons_Polyline-next_disabled.png");
            this.imageCollection1.Images.SetKeyName(14, "OR2746_Icons_Preferences.png");
            this.imageCollection1.Images.SetKeyName(15, "OR2746_Icons_Preferences_disabled.png");
            // 
            // barViewOptions
            // 
            this.barViewOptions.AutoFillWidth = true;
            resources.ApplyResources(this.barViewOptions, "barViewOptions");
            this.barViewOptions.Edit = this.repositoryItemCheckedComboBoxEdit1;
            this.barViewOptions.Id = 21;
            this.barViewOptions.Name = "barViewOptions";
            this.barViewOptions.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph;
            // 
            // repositoryItemCheckedComboBoxEdit1
            // 
            resources.ApplyResources(this.repositoryItemCheckedComboBoxEdit1, "repositoryItemCheckedComboBoxEdit1");
            this.repositoryItemCheckedComboBoxEdit1.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("repositoryItemCheckedComboBoxEdit1.Buttons"))))});
            this.repositoryItemCheckedComboBoxEdit1.Items.AddRange(new DevExpress.XtraEditors.Controls.CheckedListBoxItem[] {
            new DevExpress.XtraEditors.Controls.CheckedListBoxItem(resources.GetString("repositoryItemCheckedComboBoxEdit1.Items"), resources.GetString("repositoryItemCheckedComboBoxEdit1.Items1"), ((System.Windows.Forms.CheckState)(resources.GetObject("repositoryItemCheckedComboBoxEdit1.Items2")))),
            new DevExpress.XtraEditors.Controls.CheckedListBoxItem(resources.GetString("repositoryItemCheckedComboBoxEdit1.Items3"), resources.GetString("repositoryItemCheckedComboBoxEdit1.Items4"), ((System.Windows.Forms.CheckState)(resources.GetObject("repositoryItemCheckedComboBoxEdit1.Items5")))),
            new DevExpress.XtraEditors.Controls.CheckedListBoxItem(resources.GetString("repositoryItemCheckedComboBoxEdit1.Items6"), resources.GetString("repositoryItemCheckedComboBoxEdit1.Items7"), ((System.Windows.Forms.CheckState)(resources.GetObject("repositoryItemCheckedComboBoxEdit1.Items8")))),
            new DevExpress.XtraEditors.Controls.CheckedListBoxItem(resources.GetString("repositoryItemCheckedComboBoxEdit1.Items9"), resources.GetString("repositoryItemCheckedComboBoxEdit1.Items10"), ((System.Windows.Forms.CheckState)(resources.GetObject("repositoryItemCheckedComboBoxEdit1.Items11")))),
            new DevExpress.XtraEditors.Controls.CheckedListBoxItem(resources.GetString("repositoryItemCheckedComboBoxEdit1.Items12"), resources.GetString("repositoryItemCheckedComboBoxEdit1.Items13"), ((System.Windows.Forms.CheckState)(resources.GetObject("repositoryItemCheckedComboBoxEdit1.Items14")))),
            new DevExpress.XtraEditors.Controls.CheckedListBoxItem(resources.GetString("repositoryItemCheckedComboBoxEdit1.Items15"), resources.GetString("repositoryItemCheckedComboBoxEdit1.Items16"), ((System.Windows.Forms.CheckState)(resources.GetObject("repositoryItemCheckedComboBoxEdit1.Items17"))))});
            this.repositoryItemCheckedComboBoxEdit1.Name = "repositoryItemCheckedComboBoxEdit1";
            // 
            // loadingChart1
            // 
            this.loadingChart1.DepthFromCollar = true;
            this.loadingChart1.DepthPosition = Galmevo.CommonDesign.Controls.LoadDiaShowPosition.Left;
            resources.ApplyResources(this.loadingChart1, "loadingChart1");
            this.loadingChart1.DrawUpholesInverted = false;
            this.loadingChart1.ExplDataPosition = Galmevo.CommonDesign.Controls.LoadDiaShowPosition.Right;
            this.loadingChart1.HoleID = null;
            this.loadingChart1.ISDataPosition = Galmevo.CommonDesign.Controls.LoadDiaShowPosition.Left;
            this.loadingChart1.Loading = null;
            this.loadingChart1.Name = "loadingChart1";
            this.loadingChart1.Printing = false;
            this.loadingChart1.Reporting = false;
            this.loadingChart1.ShowDetNumber = false;
            this.loadingChart1.ShowDiameter = true;
            this.loadingChart1.ShowExpl = true;
            this.loadingChart1.ShowHoleID = true;
            this.loadingChart1.ShowInitiatorDepth = true;
            this.loadingChart1.ShowIS = true;
            this.loadingChart1.ShowWater = true;
            this.loadingChart1.UngassedCollarPosition = Galmevo.CommonDesign.Controls.LoadDiaShowPosition.Left;
            this.loadingChart1.WaterAmt = 0D;
            // 
            // printingSystem1
            // 
            watermark1.Id = "Watermark1";
            this.printingSystem1.Watermarks.Add(watermark1);
            this.printingSystem1.AfterMarginsChange += new DevExpress.XtraPrinting.MarginsChangeEventHandler(this.printingSystem1_AfterMarginsChange);
            this.printingSystem1.PageSettingsChanged += new System.EventHandler(this.printingSystem1_PageSettingsChanged);
            // 
            // frmSingleHoleView
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.loadingChart1);
            this.Controls.Add(this.barDockControlLeft);
            this.Controls.Add(this.barDockControlRight);
            this.Controls.Add(this.barDockControlBottom);
            this.Controls.Add(this.barDockControlTop);
            this.IconOptions.Icon = ((System.Drawing.Icon)(resources.GetObject("frmSingleHoleView.IconOptions.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmSingleHoleView";
            this.ShowInTaskbar = false;
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.frmTimingOverlap_FormClosing);
            this.Load += new System.EventHandler(this.frmTimingOverlap_Load);
            this.Shown += new System.EventHandler(this.frmSingleHoleView_Shown);
            this.VisibleChanged += new System.EventHandler(this.frmSingleHoleView_VisibleChanged);
            ((System.ComponentModel.ISupportInitialize)(this.barManager1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.imageCollection1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemCheckedComboBoxEdit1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.printingSystem1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
