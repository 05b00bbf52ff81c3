/*
 * A three-page wizard dialog that reads a Surpac string file into a scratch owner and then adds
 * the holes it finds to a blast. The first page picks a template and file, and Open runs the
 * import, echoing counts into the memo. The second page picks how holes are grouped into rings,
 * and the third picks the drill and loading. These are held in _HoleData. Only when the dialog
 * closes with OK does Execute call GetControls. Inside one undo transaction, GetControls runs
 * ProcessHoles, which fills _NewHoles from _Owner, and then CreateRings, which groups those holes.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.IO;

using DevExpress.XtraEditors;
using Calnoza.WinForms;
using Calnoza.Utils;
using Galmevo.CommonDesign;
using Galmevo.CommonDesign.Forms;
using Galmevo.EVLibrary;
using Galmevo.EVLibrary.Entities;
using Galmevo.RMLibrary;
using Galmevo.SPUground.Classes;
using Galmevo.SPUground.Entities;
using Galmevo.SPUground.Imports;
using QuateLio;

namespace Galmevo.SPUground.Forms
{
    [Obsolete]
	public class frmImportSurpacHoles : DevExpress.XtraEditors.XtraForm, IFormTranslationCheck
	{
		/// <summary>
		/// Nothing is added to the blast unless the dialog returns OK. GetControls runs after
		/// ShowDialog but inside the using block, so the controls can still be read before
		/// disposal.
		/// </summary>
		public static bool Execute(IWin32Window parent, SPUGBlast blast)
		{
			using (frmImportSurpacHoles form = new frmImportSurpacHoles())
			{
				form._Blast = blast;
				if (form.ShowDialog(parent) == DialogResult.OK)
				{
					form.GetControls();
					return true;
				}
				else
					return false;
			}
		}

		/// <summary>
		/// Scratch container for the imported entities. Each successful Open replaces it, so only
		/// the last file read is used. Page 0 can move forward only while it holds at least one
		/// entity.
		/// </summary>
		private MinimalOwner _Owner = new MinimalOwner();
		private SPUGBlast _Blast = null;
		/// <summary>
		/// Design data shared by every AddHole call. ProcessHoles swaps its Drill for a single hole
		/// and then puts it back.
		/// </summary>
		private SPUGHoleDesignData _HoleData = new SPUGHoleDesignData();
		/// <summary>
		/// Filled by ProcessHoles and read by CreateRings, so it only has content after
		/// ProcessHoles has run.
		/// </summary>
		private List<SPUGHole> _NewHoles = new List<SPUGHole>();
		/// <summary>
		/// Inner TextBox of memoEdit1, found once on Load so Echo can append text without rewriting
		/// the memo.
		/// </summary>
		private TextBox _TextBox = null;

		private UserInterfacePrefsMgr _UIPrefs = null;
		/// <summary>
		/// Set by ShowTranslationView before the form is shown, so Load skips all data setup.
		/// </summary>
		private bool _TransCheck = false;

		private string _TemplatePath;
		private string TEMPLATE_SEARCH = "*.SRT";
		private string TEMPLATE_EXT = ".SRT";

		public frmImportSurpacHoles()
		{
			InitializeComponent();

			_UIPrefs = new UserInterfacePrefsMgr(this);
		}

		/// <summary>
		/// _TextBox is found before anything can echo. SetDrills fills the loading diameter before
		/// SetControls binds the chart, and the enable state is computed once all lists are filled.
		/// </summary>
		private void frmImportHoles_Load(object sender, EventArgs e)
		{
			if (_TransCheck)
				return;

			_UIPrefs.RememberForm(UIPrefsFormResize.Minimal);

			_TextBox = InternalTextBox(memoEdit1);

			SetDrills();
			SetTemplates();
			SetControls();

			UpdateEnableState();
		}

		private void frmImportHoles_FormClosing(object sender, FormClosingEventArgs e)
		{
			_UIPrefs.Save();
		}

		/// <summary>
		/// Next and Finish both depend on CanMovePageForward, so each page's input rule gates both
		/// buttons. Finish is only offered on the last page.
		/// </summary>
		private void UpdateEnableState()
		{
			btnOpenFile.Enabled = editFilename.Text != "" && File.Exists(editFilename.Text);
			btnPrev.Enabled = xtraTabMain.SelectedTabPageIndex > 0;
			btnNext.Enabled = xtraTabMain.SelectedTabPageIndex < xtraTabMain.TabPages.Count - 1 && CanMovePageForward();
			btnFinish.Enabled = xtraTabMain.SelectedTabPageIndex == xtraTabMain.TabPages.Count - 1 && CanMovePageForward();

			// Index 0 is the built-in default entry and has no file, so it cannot be edited or
			// deleted.
			btnDeleteTemplate.Enabled = comboTemplates.SelectedIndex > 0;
			btnEditTemplate.Enabled = comboTemplates.SelectedIndex > 0;

			labelRingID.Enabled = radioSingleRing.Checked;
			editRingID.Enabled = radioSingleRing.Checked;

			labelSetID.Enabled = radioUseHoleID.Checked;
			editSetID.Enabled = radioUseHoleID.Checked;
		}

		/// <summary>
		/// Page indexes follow the tab order TSImport, TSHoleIDs, TSLoading. Page 0 needs imported
		/// entities. Page 1 needs a non-blank ID for the chosen ring mode, except no-rings, which
		/// needs nothing. Page 2 needs a selected drill. Any later page passes.
		/// </summary>
		private bool CanMovePageForward()
		{
			if (xtraTabMain.SelectedTabPageIndex == 0)
				return (_Owner.Count > 0);
			if (xtraTabMain.SelectedTabPageIndex == 1)
				return ((radioUseHoleID.Checked && editSetID.Text.Trim() != "") || (radioSingleRing.Checked && editRingID.Text.Trim() != "") || radioNoRings.Checked);
			if (xtraTabMain.SelectedTabPageIndex == 2)
				return (comboDrills.SelectedIndex > -1);
			return true;
		}

		/// <summary>
		/// Falls back to rewriting the whole memo text when no inner TextBox was found.
		/// </summary>
		private void Echo(string s)
		{
			if (_TextBox != null)
				_TextBox.AppendText(s + System.Environment.NewLine);
			else
				memoEdit1.Text = memoEdit1.Text + s + System.Environment.NewLine;
		}

		/// <summary>
		/// Searches only the direct children of the control, not deeper levels, and returns the
		/// first TextBox, or null if there is none.
		/// </summary>
		private TextBox InternalTextBox(Control control)
		{
			if (control == null)
				return null;
			foreach (Control sub in control.Controls)
				if (sub is TextBox)
					return sub as TextBox;
			return null;
		}

		/// <summary>
		/// The last drill used on this machine is preselected by its RID. When it is found, the
		/// drill's diameter is copied into the loading so the chart matches.
		/// </summary>
		private void SetDrills()
		{
			PickList pl = BlastContext.Context.PickLists.GetPickList(RMPickListMgr.GetDrills, false);
			pl.FillList(comboDrills.Properties.Items);

			string drillRID = AppUtils.MachineData.asString("DefaultDrillRID", "");
			comboDrills.SelectedIndex = PickList.FindRIDinList(comboDrills.Properties.Items, drillRID);
			if (comboDrills.SelectedIndex > -1)
			{
				_HoleData.Drill = (DrillResource)BlastContext.Context.Resources.GetResource((comboDrills.SelectedItem as PickListItem).XRID);
				_HoleData.Loading.Diameter = _HoleData.Drill.Diameter;
			}
		}

		/// <summary>
		/// Entry 0 is always the default template. Each .SRT file in the templates folder follows
		/// it, listed by name without the extension.
		/// </summary>
		private void SetTemplates()
		{
			comboTemplates.Properties.Items.Clear();
			_TemplatePath = AppUtils.GetAppDataSubfolder("Templates");

			DirectoryInfo di = new DirectoryInfo(_TemplatePath);
			comboTemplates.Properties.Items.Add(Properties.strResources.stDefault);
			foreach (var fi in di.GetFiles(TEMPLATE_SEARCH))
				comboTemplates.Properties.Items.Add(Path.GetFileNameWithoutExtension(fi.Name));

			comboTemplates.SelectedIndex = 0;
		}

		private void SetControls()
		{
			loadingChart.Loading = _HoleData.Loading;
			labTemplateName.Text = _HoleData.Loading.TemplateName;
			loadingChart.Refresh();
			UpdateEnableState();
		}

		/// <summary>
		/// The undo transaction wraps both ProcessHoles and CreateRings, so holes and rings are
		/// undone as one step. MarkForAddUndo calls in CreateRings rely on this transaction being
		/// open.
		/// </summary>
		private void GetControls()
		{
			_HoleData.HoleID = editRingID.Text;
			if (comboDrills.SelectedIndex > -1)
				AppUtils.MachineData.SetValue("DefaultDrillRID", (comboDrills.SelectedItem as PickListItem).XRID);

			_Blast.UndoManager.BeginTransaction(Properties.strResources.stImportHolesUndo);
			ProcessHoles();
			CreateRings();

			_Blast.UndoManager.CommitTransaction();
			_Blast.SelectNone();
		}

		/// <summary>
		/// A missing file only echoes a message and leaves the previous _Owner in place. Polyline
		/// conversion is offered only when the import counted no points.
		/// </summary>
		private void ImportSurpac(string filename, SurpacTemplate template)
		{
			if (!File.Exists(filename))
			{
				Echo(Properties.strResources.stFileNotExist);
				return;
			}
			_Owner = new MinimalOwner();

			var importer = new SPUGImportSurpacSTR(template);
			importer.ImportLinesAsHoles = false;
			int numPoints, numLines, numUnknown, numBad;
			importer.ImportSurpacStrFile(_Owner, filename, out numPoints, out numLines, out numUnknown, out numBad);

			Echo(string.Format(Properties.strResources.stSTRImportResult, numPoints, numLines, numUnknown, numBad));
			if (numPoints > 0)
				return;

			List<PolylineClass> polylines = new List<PolylineClass>();

			// Find all entities that look like holes
			foreach (var entity in _Owner.Entities())
				if (entity is PolylineClass && (entity as PolylineClass).Count == 2)
					polylines.Add(entity as PolylineClass);
			// Only polylines with exactly two vertices are treated as possible holes.
			if (polylines.Count == 0)
				return;

			// Found polylines that look like they could be holes. Ask the user if they want to cinvert them to holes
			if (XtraMessageBox.Show(string.Format(Properties.strResources.stImportSurpacHoles, polylines.Count), Properties.strResources.stConfirmation, MessageBoxButtons.YesNo) == DialogResult.Yes)
			{
				// Converted holes get ring "A" and numbers in list order. For example, three
				// polylines become A/1, A/2 and A/3 once ProcessHoles joins the IDs. Each
				// converted hole takes its polyline's layer and a diameter of 0, which
				// ProcessHoles treats as using the selected drill.
				int num = 1;
				foreach (var pline in polylines)
				{
					ImportSurpacHole h = new ImportSurpacHole("A", num.ToString(), pline.CoordsList[0], pline.CoordsList[1], 0.0);
					h.Layer = pline.Layer;
					_Owner.AddEntity(h, false);
					num++;
				}
				Echo(string.Format(Properties.strResources.stImportConvertedHoles, polylines.Count));
			}
		}

		/// <summary>
		/// Only ImportSurpacHole entities become blast holes. Every other entity in _Owner is
		/// ignored.
		/// </summary>
		private void ProcessHoles()
		{
			DrillResource drill = _HoleData.Drill;
			foreach (var entity in _Owner.Entities())
				if (entity is ImportSurpacHole)
				{
					ImportSurpacHole h = entity as ImportSurpacHole;
					// A hole with its own diameter gets a custom drill for that hole only. The
					// selected drill is restored after the hole is added.
					if (h._Diameter != 0)
						_HoleData.Drill = DrillResource.GetCustomDrill(BlastContext.Context.Resources, h._Diameter);

					var newHole = _Blast.AddHole(h._Coords, h._Toe, _HoleData, Guid.NewGuid());
					// The ring and hole parts are joined with "/", for example "A" and "3" give
					// "A/3". CreateRings later splits this back with SplitHoleID.
					newHole.HoleID = h._RingID + "/" + h._HoleID;
					_NewHoles.Add(newHole as SPUGHole);

					_HoleData.Drill = drill;
				}
		}

		/// <summary>
		/// Returns without change when no holes were made or no-rings is chosen. Otherwise it
		/// builds either one ring holding every new hole, or rings keyed by the ring part of each
		/// hole ID. Each new ring goes on the same layer and is marked for undo.
		/// </summary>
		private void CreateRings()
		{
			if (_NewHoles.Count == 0)
				return;

			if (radioNoRings.Checked)
				return;

			// Create a single ring for all holes
			if (radioSingleRing.Checked)
			{
				SPUGRingClass ring = new SPUGRingClass(_Blast.UserSettings.RingOffsetDelay);
				ring.ID = editRingID.Text;
				foreach (SPUGHole h in _NewHoles)
					ring.AddHole(h);
				ring.UpdateBoundingPolygon();
				ring.Layer = _Blast.LayerManager.LayerByID(69);
				_Blast.AddEntity(ring, false);
				_Blast.UndoManager.MarkForAddUndo(ring);
				return;
			}

			// Create multiple rings base on the HoleID
			if (radioUseHoleID.Checked)
			{
				// Each hole ID is split, and the hole keeps only its unique part. An existing ring
				// with the same ID is reused, so holes can join rings already in the blast.
				// Otherwise a ring is created once and found by RingByID for later holes.
				foreach (SPUGHole h in _NewHoles)
				{
					string ring, hole, unique;
					BaseHole.SplitHoleID(h.HoleID, out ring, out hole, out unique);
					h.HoleID = unique;
					// See if a ring exists with this ring id
					SPUGBasePlane baseRing = _Blast.RingByID(ring);
					if (baseRing == null)
					{
						var r = new SPUGRingClass(_Blast.UserSettings.RingOffsetDelay);
						r.ID = ring;
						r.Layer = _Blast.LayerManager.LayerByID(69);
						_Blast.AddEntity(r, false);
						_Blast.UndoManager.MarkForAddUndo(r);
						baseRing = r;
					}
					baseRing.AddHole(h);
				}
				// Refreshes the bounding polygon of every ring in the blast, not only the ones
				// that gained holes here.
				foreach (SPUGRingClass r in _Blast.Rings)
					r.UpdateBoundingPolygon();
			}
		}

		/// <summary>
		/// The folder of the last chosen file is stored under TextImport/LastFolder and used as the
		/// start folder next time.
		/// </summary>
		private void editFilename_ButtonClick(object sender, DevExpress.XtraEditors.Controls.ButtonPressedEventArgs e)
		{
			using (var openFileDialog = new OpenFileDialog())
			{
				openFileDialog.Filter = Utilities.BuildFilterAllFiles(Properties.strResources.stSurpacFiles, "*.STR");
				openFileDialog.InitialDirectory = AppUtils.UserData.asString("TextImport/LastFolder", "");
				if (openFileDialog.ShowDialog() == DialogResult.OK)
				{
					editFilename.Text = openFileDialog.FileName;
					AppUtils.UserData.SetValue("TextImport/LastFolder", Path.GetDirectoryName(openFileDialog.FileName));
				}
			}
			UpdateEnableState();
		}

		/// <summary>
		/// Any exception from reading the template or file is shown in a message box, and the
		/// dialog stays open.
		/// </summary>
		private void btnOpenFile_Click(object sender, EventArgs e)
		{
			try
			{
				ImportSurpac(editFilename.Text, GetTemplate());
			}
			catch (Exception ex)
			{
				XtraMessageBox.Show(Properties.strResources.stFileAccessError + ex.Message);
			}
			UpdateEnableState();
		}

		/// <summary>
		/// Returns early if no drill is created. Otherwise the pick lists are invalidated so the
		/// refilled combo includes the new drill. The new drill is then selected by its RID, and
		/// its diameter is copied into the loading.
		/// </summary>
		private void btnMoreDrills_Click(object sender, EventArgs e)
		{
			// Find drill from the RM database
			DrillResource drill = DrillResource.CreateCustomDrill(BlastContext.Context.Resources);
			if (drill == null)
				return;

			// Update the drill list
			BlastContext.Context.PickLists.InvalidateLists();
			PickList pl = BlastContext.Context.PickLists.GetPickList(RMPickListMgr.GetDrills, false);
			comboDrills.Properties.Items.Clear();
			pl.FillList(comboDrills.Properties.Items);

			// Update drill control
			comboDrills.SelectedIndex = PickList.FindRIDinList(comboDrills.Properties.Items, drill.GetRID());
			_HoleData.Loading.Diameter = drill.Diameter;
			loadingChart.Refresh();
			labTemplateName.Text = _HoleData.Loading.TemplateName;
		}

		/// <summary>
		/// The loading object is edited in place by the dialog, so only a chart refresh is needed
		/// afterwards.
		/// </summary>
		private void btnEditLoading_Click(object sender, EventArgs e)
		{
			int position = 96;
			frmEditLoadingDlg.Execute(this, 
				_HoleData.Loading, position, null, null, null);
			loadingChart.Refresh();
		}

		/// <summary>
		/// Keeps _HoleData.Drill and the loading diameter in step with the combo whenever a drill
		/// is selected.
		/// </summary>
		private void comboDrills_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (comboDrills.SelectedIndex > -1)
			{
				_HoleData.Drill = (DrillResource)BlastContext.Context.Resources.GetResource((comboDrills.SelectedItem as PickListItem).XRID);
				_HoleData.Loading.Diameter = _HoleData.Drill.Diameter;
			}
			loadingChart.Refresh();
			UpdateEnableState();
		}

		private void xtraTabMain_SelectedPageChanging(object sender, DevExpress.XtraTab.TabPageChangingEventArgs e)
		{
			UpdateEnableState();
		}

		#region Buttons
		private void btnPrev_Click(object sender, EventArgs e)
		{
			xtraTabMain.SelectedTabPageIndex--;
		}

		private void btnNext_Click(object sender, EventArgs e)
		{
			xtraTabMain.SelectedTabPageIndex++;
		}

		private void editFilename_EditValueChanged(object sender, EventArgs e)
		{
			UpdateEnableState();
		}
		#endregion

		private void xtraTabMain_SelectedPageChanged(object sender, DevExpress.XtraTab.TabPageChangedEventArgs e)
		{
			UpdateEnableState();
		}

		private void radioUseHoleID_CheckedChanged(object sender, EventArgs e)
		{
			UpdateEnableState();
		}

		private void radioSingleRing_CheckedChanged(object sender, EventArgs e)
		{
			UpdateEnableState();
		}

		private void checkNoRings_CheckedChanged(object sender, EventArgs e)
		{
			UpdateEnableState();
		}

		private void editRingID_EditValueChanged(object sender, EventArgs e)
		{
			UpdateEnableState();
		}

		/// <summary>
		/// Blocks leaving the field while single-ring mode is chosen and the text is blank.
		/// editRingID_InvalidValue supplies the message shown.
		/// </summary>
		private void editRingID_Validating(object sender, System.ComponentModel.CancelEventArgs e)
		{
			e.Cancel = radioSingleRing.Checked && ((sender as DevExpress.XtraEditors.TextEdit).Text.Trim() == "");
		}

		private void editRingID_InvalidValue(object sender, DevExpress.XtraEditors.Controls.InvalidValueExceptionEventArgs e)
		{
			e.ExceptionMode = DevExpress.XtraEditors.Controls.ExceptionMode.DisplayError;
			e.ErrorText = Properties.strResources.stInvalidRingID;
		}

		private void editSetID_EditValueChanged(object sender, EventArgs e)
		{
			UpdateEnableState();
		}

		/// <summary>
		/// Same rule as the ring ID, applied when the hole-ID mode is chosen.
		/// </summary>
		private void editSetID_Validating(object sender, System.ComponentModel.CancelEventArgs e)
		{
			e.Cancel = radioUseHoleID.Checked && ((sender as DevExpress.XtraEditors.TextEdit).Text.Trim() == "");
		}

		private void editSetID_InvalidValue(object sender, DevExpress.XtraEditors.Controls.InvalidValueExceptionEventArgs e)
		{
			e.ExceptionMode = DevExpress.XtraEditors.Controls.ExceptionMode.DisplayError;
			e.ErrorText = Properties.strResources.stInvalidSetID;
		}

		/// <summary>
		/// Index 0 gives a new SurpacTemplate. Any other index loads the matching .SRT file from
		/// the templates folder.
		/// </summary>
		private SurpacTemplate GetTemplate()
		{
			if (comboTemplates.SelectedIndex == 0)
				return new SurpacTemplate();
			return SurpacTemplate.CreateFromFile(GetTemplateFullFilename(comboTemplates.Text));
		}

		private string GetTemplateFullFilename(string templateName)
		{
			return Path.Combine(_TemplatePath, templateName + TEMPLATE_EXT);
		}

		/// <summary>
		/// The new template is saved to its own file, appended to the combo and selected.
		/// </summary>
		private void btnAddTemplate_Click(object sender, EventArgs e)
		{
			SurpacTemplate template;
			if (frmEditSurpacTemplateOld.ExecuteNew(this, _TemplatePath, out template))
			{
				template.SaveToFile(GetTemplateFullFilename(template.Name));
				comboTemplates.Properties.Items.Add(template.Name);
				comboTemplates.SelectedIndex = comboTemplates.Properties.Items.Count - 1;
				UpdateEnableState();
			}
		}

		/// <summary>
		/// When renamed, the combo entry is replaced and the old file deleted. The template is then
		/// saved under its current name.
		/// </summary>
		private void btnEditTemplate_Click(object sender, EventArgs e)
		{
			SurpacTemplate template = SurpacTemplate.CreateFromFile(GetTemplateFullFilename(comboTemplates.Text));
			string oldName = template.Name;
			if (template != null && frmEditSurpacTemplateOld.ExecuteEdit(this, _TemplatePath, template))
			{
				if (template.Name != oldName)
				{
					comboTemplates.Properties.Items[comboTemplates.SelectedIndex] = template.Name;
					comboTemplates.Text = template.Name;
					File.Delete(GetTemplateFullFilename(oldName));
				}
				template.SaveToFile(GetTemplateFullFilename(template.Name));
				UpdateEnableState();
			}
		}

		/// <summary>
		/// Deletes the selected template's file after confirmation and removes its entry from the
		/// combo.
		/// </summary>
		private void btnDeleteTemplate_Click(object sender, EventArgs e)
		{
			if (XtraMessageBox.Show(Properties.strResources.stConfirmDeleteFile, Properties.strResources.stConfirmation, MessageBoxButtons.YesNo) == DialogResult.Yes)
			{
				File.Delete(GetTemplateFullFilename(comboTemplates.Text));
				comboTemplates.Properties.Items.RemoveAt(comboTemplates.SelectedIndex);
				UpdateEnableState();
			}
		}

		private void comboTemplates_SelectedIndexChanged(object sender, EventArgs e)
		{
			UpdateEnableState();
		}

		#region Translation code

		/// <summary>
		/// Each tab page counts as one translation view.
		/// </summary>
		public int GetNumTranslationViews()
		{
			return xtraTabMain.TabPages.Count;
		}

		/// <summary>
		/// The flag is set before Show because Load runs during Show and must skip data setup.
		/// </summary>
		public void ShowTranslationView(int view)
		{
			xtraTabMain.SelectedTabPageIndex = view;
			_TransCheck = true;
			this.Show();
		}

		// Must define these so compiler doesn't object
		void IFormTranslationCheck.Hide() { base.Hide(); }
		void IFormTranslationCheck.Close() { base.Close(); }
		Point IFormTranslationCheck.Location { get { return base.Location; } set { base.Location = value; } }

		#endregion

		#region Designer code

		private System.ComponentModel.IContainer components = null;
		private DevExpress.XtraTab.XtraTabControl xtraTabMain;
		private DevExpress.XtraTab.XtraTabPage TSImport;
		private DevExpress.XtraTab.XtraTabPage TSLoading;
		private DevExpress.XtraEditors.PanelControl panelControl1;
		private DevExpress.XtraEditors.SimpleButton btnFinish;
		private DevExpress.XtraEditors.SimpleButton btnNext;
		private DevExpress.XtraEditors.SimpleButton btnPrev;
		private DevExpress.XtraEditors.SimpleButton btnCancel;
		private DevExpress.XtraEditors.GroupControl groupControl3;
		private DevExpress.XtraEditors.ButtonEdit editFilename;
		private DevExpress.XtraEditors.LabelControl labelControl5;
		private DevExpress.XtraEditors.MemoEdit memoEdit1;
		private DevExpress.XtraEditors.SimpleButton btnOpenFile;
		private DevExpress.XtraTab.XtraTabPage TSHoleIDs;
		private DevExpress.XtraEditors.GroupControl groupControl1;
		private DevExpress.XtraEditors.SimpleButton btnMoreDrills;
		private DevExpress.XtraEditors.ComboBoxEdit comboDrills;
		private DevExpress.XtraEditors.SimpleButton btnEditLoading;
		private Galmevo.CommonDesign.Controls.LoadingChart loadingChart;
		private DevExpress.XtraEditors.LabelControl labTemplateName;
		private DevExpress.XtraEditors.TextEdit editRingID;
		private DevExpress.XtraEditors.LabelControl labelRingID;
		private DevExpress.XtraEditors.CheckEdit radioNoRings;
		private DevExpress.XtraEditors.CheckEdit radioSingleRing;
		private DevExpress.XtraEditors.CheckEdit radioUseHoleID;
		private DevExpress.XtraEditors.GroupControl groupControl2;
		private DevExpress.XtraEditors.SimpleButton btnDeleteTemplate;
		private DevExpress.XtraEditors.SimpleButton btnEditTemplate;
		private DevExpress.XtraEditors.SimpleButton btnAddTemplate;
		private DevExpress.XtraEditors.ComboBoxEdit comboTemplates;
		private DevExpress.XtraEditors.TextEdit editSetID;
		private DevExpress.XtraEditors.LabelControl labelSetID;

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
				components.Dispose();
			base.Dispose(disposing);
		}

		/// <summary>
		/// TSImport, TSHoleIDs and TSLoading are added in that order, giving the page indexes 0 to
		/// 2 used by CanMovePageForward. The three ring-mode check edits share RadioGroupIndex 2,
		/// so only one can be checked. btnFinish and btnCancel close the dialog with OK and Cancel,
		/// which Execute tests.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmImportSurpacHoles));
			this.xtraTabMain = new DevExpress.XtraTab.XtraTabControl();
			this.TSImport = new DevExpress.XtraTab.XtraTabPage();
			this.groupControl2 = new DevExpress.XtraEditors.GroupControl();
			this.btnDeleteTemplate = new DevExpress.XtraEditors.SimpleButton();
			this.btnEditTemplate = new DevExpress.XtraEditors.SimpleButton();
			this.btnAddTemplate = new DevExpress.XtraEditors.SimpleButton();
			this.comboTemplates = new DevExpress.XtraEditors.ComboBoxEdit();
			this.memoEdit1 = new DevExpress.XtraEditors.MemoEdit();
			this.groupControl3 = new DevExpress.XtraEditors.GroupControl();
			this.editFilename = new DevExpress.XtraEditors.ButtonEdit();
			this.labelControl5 = new DevExpress.XtraEditors.LabelControl();
			this.btnOpenFile = new DevExpress.XtraEditors.SimpleButton();
			this.TSHoleIDs = new DevExpress.XtraTab.XtraTabPage();
			this.radioNoRings = new DevExpress.XtraEditors.CheckEdit();
			this.radioSingleRing = new DevExpress.XtraEditors.CheckEdit();
			this.radioUseHoleID = new DevExpress.XtraEditors.CheckEdit();
			this.editRingID = new DevExpress.XtraEditors.TextEdit();
			this.labelRingID = new DevExpress.XtraEditors.LabelControl();
			this.TSLoading = new DevExpress.XtraTab.XtraTabPage();
			this.labTemplateName = new DevExpress.XtraEditors.LabelControl();
			this.groupControl1 = new DevExpress.XtraEditors.GroupControl();
			this.btnMoreDrills = new DevExpress.XtraEditors.SimpleButton();
			this.comboDrills = new DevExpress.XtraEditors.ComboBoxEdit();
			this.btnEditLoading = new DevExpress.XtraEditors.SimpleButton();
			this.loadingChart = new Galmevo.CommonDesign.Controls.LoadingChart(this.components);
			this.panelControl1 = new DevExpress.XtraEditors.PanelControl();
			this.btnFinish = new DevExpress.XtraEditors.SimpleButton();
			this.btnNext = new DevExpress.XtraEditors.SimpleButton();
			this.btnPrev = new DevExpress.XtraEditors.SimpleButton();
			this.btnCancel = new DevExpress.XtraEditors.SimpleButton();
			this.editSetID = new DevExpress.XtraEditors.TextEdit();
			this.labelSetID = new DevExpress.XtraEditors.LabelControl();
			((System.ComponentModel.ISupportInitialize)(this.xtraTabMain)).BeginInit();
			this.xtraTabMain.SuspendLayout();
			this.TSImport.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.groupControl2)).BeginInit();
			this.groupControl2.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.comboTemplates.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.memoEdit1.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.groupControl3)).BeginInit();
			this.groupControl3.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.editFilename.Properties)).BeginInit();
			this.TSHoleIDs.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.radioNoRings.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.radioSingleRing.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.radioUseHoleID.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.editRingID.Properties)).BeginInit();
			this.TSLoading.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.groupControl1)).BeginInit();
			this.groupControl1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.comboDrills.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.panelControl1)).BeginInit();
			this.panelControl1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.editSetID.Properties)).BeginInit();
			this.SuspendLayout();
			// 
			// xtraTabMain
			// 
			this.xtraTabMain.Appearance.BackColor = ((System.Drawing.Color)(resources.GetObject("xtraTabMain.Appearance.BackColor")));
			this.xtraTabMain.Appearance.Options.UseBackColor = true;
			resources.ApplyResources(this.xtraTabMain, "xtraTabMain");
			this.xtraTabMain.Name = "xtraTabMain";
			this.xtraTabMain.SelectedTabPage = this.TSImport;
			this.xtraTabMain.TabPages.AddRange(new DevExpress.XtraTab.XtraTabPage[] {
			this.TSImport,
			this.TSHoleIDs,
			this.TSLoading});
			this.xtraTabMain.SelectedPageChanged += new DevExpress.XtraTab.TabPageChangedEventHandler(this.xtraTabMain_SelectedPageChanged);
			this.xtraTabMain.SelectedPageChanging += new DevExpress.XtraTab.TabPageChangingEventHandler(this.xtraTabMain_SelectedPageChanging);
			// 
			// TSImport
			// 
			this.TSImport.Controls.Add(this.groupControl2);
			this.TSImport.Controls.Add(this.memoEdit1);
			this.TSImport.Controls.Add(this.groupControl3);
			this.TSImport.Controls.Add(this.btnOpenFile);
			this.TSImport.Name = "TSImport";
			resources.ApplyResources(this.TSImport, "TSImport");
			// 
			// groupControl2
			// 
			this.groupControl2.Controls.Add(this.btnDeleteTemplate);
			this.groupControl2.Controls.Add(this.btnEditTemplate);
			this.groupControl2.Controls.Add(this.btnAddTemplate);
			this.groupControl2.Controls.Add(this.comboTemplates);
			resources.ApplyResources(this.groupControl2, "groupControl2");
			this.groupControl2.Name = "groupControl2";
			// 
			// btnDeleteTemplate
			// 
			resources.ApplyResources(this.btnDeleteTemplate, "btnDeleteTemplate");
			this.btnDeleteTemplate.Name = "btnDeleteTemplate";
			this.btnDeleteTemplate.Click += new System.EventHandler(this.btnDeleteTemplate_Click);
			// 
			// btnEditTemplate
			// 
			resources.ApplyResources(this.btnEditTemplate, "btnEditTemplate");
			this.btnEditTemplate.Name = "btnEditTemplate";
			this.btnEditTemplate.Click += new System.EventHandler(this.btnEditTemplate_Click);
			// 
			// btnAddTemplate
			// 
			resources.ApplyResources(this.btnAddTemplate, "btnAddTemplate");
			this.btnAddTemplate.Name = "btnAddTemplate";
			this.btnAddTemplate.Click += new System.EventHandler(this.btnAddTemplate_Click);
			// 
			// comboTemplates
			// 
			resources.ApplyResources(this.comboTemplates, "comboTemplates");
			this.comboTemplates.Name = "comboTemplates";
			this.comboTemplates.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
			new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("comboTemplates.Properties.Buttons"))))});
			this.comboTemplates.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.HideTextEditor;
			this.comboTemplates.SelectedIndexChanged += new System.EventHandler(this.comboTemplates_SelectedIndexChanged);
			// 
			// memoEdit1
			// 
			resources.ApplyResources(this.memoEdit1, "memoEdit1");
			this.memoEdit1.Name = "memoEdit1";
			// 
			// groupControl3
			// 
			resources.ApplyResources(this.groupControl3, "groupControl3");
			this.groupControl3.Controls.Add(this.editFilename);
			this.groupControl3.Controls.Add(this.labelControl5);
			this.groupControl3.Name = "groupControl3";
			// 
			// editFilename
			// 
			resources.ApplyResources(this.editFilename, "editFilename");
			this.editFilename.Name = "editFilename";
			this.editFilename.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
			new DevExpress.XtraEditors.Controls.EditorButton()});
			this.editFilename.ButtonClick += new DevExpress.XtraEditors.Controls.ButtonPressedEventHandler(this.editFilename_ButtonClick);
			this.editFilename.EditValueChanged += new System.EventHandler(this.editFilename_EditValueChanged);
			// 
			// labelControl5
			// 
			resources.ApplyResources(this.labelControl5, "labelControl5");
			this.labelControl5.Name = "labelControl5";
			// 
			// btnOpenFile
			// 
			resources.ApplyResources(this.btnOpenFile, "btnOpenFile");
			this.btnOpenFile.Name = "btnOpenFile";
			this.btnOpenFile.Click += new System.EventHandler(this.btnOpenFile_Click);
			// 
			// TSHoleIDs
			// 
			this.TSHoleIDs.Controls.Add(this.editSetID);
			this.TSHoleIDs.Controls.Add(this.labelSetID);
			this.TSHoleIDs.Controls.Add(this.radioNoRings);
			this.TSHoleIDs.Controls.Add(this.radioSingleRing);
			this.TSHoleIDs.Controls.Add(this.radioUseHoleID);
			this.TSHoleIDs.Controls.Add(this.editRingID);
			this.TSHoleIDs.Controls.Add(this.labelRingID);
			this.TSHoleIDs.Name = "TSHoleIDs";
			resources.ApplyResources(this.TSHoleIDs, "TSHoleIDs");
			// 
			// radioNoRings
			// 
			resources.ApplyResources(this.radioNoRings, "radioNoRings");
			this.radioNoRings.Name = "radioNoRings";
			this.radioNoRings.Properties.Caption = resources.GetString("radioNoRings.Properties.Caption");
			this.radioNoRings.Properties.CheckStyle = DevExpress.XtraEditors.Controls.CheckStyles.Radio;
			this.radioNoRings.Properties.RadioGroupIndex = 2;
			this.radioNoRings.CheckedChanged += new System.EventHandler(this.checkNoRings_CheckedChanged);
			// 
			// radioSingleRing
			// 
			resources.ApplyResources(this.radioSingleRing, "radioSingleRing");
			this.radioSingleRing.Name = "radioSingleRing";
			this.radioSingleRing.Properties.Caption = resources.GetString("radioSingleRing.Properties.Caption");
			this.radioSingleRing.Properties.CheckStyle = DevExpress.XtraEditors.Controls.CheckStyles.Radio;
			this.radioSingleRing.Properties.RadioGroupIndex = 2;
			this.radioSingleRing.TabStop = false;
			this.radioSingleRing.CheckedChanged += new System.EventHandler(this.radioSingleRing_CheckedChanged);
			// 
			// radioUseHoleID
			// 
			resources.ApplyResources(this.radioUseHoleID, "radioUseHoleID");
			this.radioUseHoleID.Name = "radioUseHoleID";
			this.radioUseHoleID.Properties.Caption = resources.GetString("radioUseHoleID.Properties.Caption");
			this.radioUseHoleID.Properties.CheckStyle = DevExpress.XtraEditors.Controls.CheckStyles.Radio;
			this.radioUseHoleID.Properties.RadioGroupIndex = 2;
			this.radioUseHoleID.TabStop = false;
			this.radioUseHoleID.CheckedChanged += new System.EventHandler(this.radioUseHoleID_CheckedChanged);
			// 
			// editRingID
			// 
			resources.ApplyResources(this.editRingID, "editRingID");
			this.editRingID.Name = "editRingID";
			this.editRingID.InvalidValue += new DevExpress.XtraEditors.Controls.InvalidValueExceptionEventHandler(this.editRingID_InvalidValue);
			this.editRingID.EditValueChanged += new System.EventHandler(this.editRingID_EditValueChanged);
			this.editRingID.Validating += new System.ComponentModel.CancelEventHandler(this.editRingID_Validating);
			// 
			// labelRingID
			// 
			resources.ApplyResources(this.labelRingID, "labelRingID");
			this.labelRingID.Name = "labelRingID";
			// 
			// TSLoading
			// 
			this.TSLoading.Controls.Add(this.labTemplateName);
			this.TSLoading.Controls.Add(this.groupControl1);
			this.TSLoading.Controls.Add(this.btnEditLoading);
			this.TSLoading.Controls.Add(this.loadingChart);
			this.TSLoading.Name = "TSLoading";
			resources.ApplyResources(this.TSLoading, "TSLoading");
			// 
			// labTemplateName
			// 
			resources.ApplyResources(this.labTemplateName, "labTemplateName");
			this.labTemplateName.Name = "labTemplateName";
			// 
			// groupControl1
			// 
			resources.ApplyResources(this.groupControl1, "groupControl1");
			this.groupControl1.Controls.Add(this.btnMoreDrills);
			this.groupControl1.Controls.Add(this.comboDrills);
			this.groupControl1.Name = "groupControl1";
			// 
			// btnMoreDrills
			// 
			resources.ApplyResources(this.btnMoreDrills, "btnMoreDrills");
			this.btnMoreDrills.Name = "btnMoreDrills";
			this.btnMoreDrills.Click += new System.EventHandler(this.btnMoreDrills_Click);
			// 
			// comboDrills
			// 
			resources.ApplyResources(this.comboDrills, "comboDrills");
			this.comboDrills.Name = "comboDrills";
			this.comboDrills.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
			new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("comboDrills.Properties.Buttons"))))});
			this.comboDrills.SelectedIndexChanged += new System.EventHandler(this.comboDrills_SelectedIndexChanged);
			// 
			// btnEditLoading
			// 
			resources.ApplyResources(this.btnEditLoading, "btnEditLoading");
			this.btnEditLoading.Name = "btnEditLoading";
			this.btnEditLoading.Click += new System.EventHandler(this.btnEditLoading_Click);
			// 
			// loadingChart
			// 
			this.loadingChart.DepthPosition = Galmevo.CommonDesign.Controls.LoadDiaShowPosition.Left;
			resources.ApplyResources(this.loadingChart, "loadingChart");
			this.loadingChart.ExplDataPosition = Galmevo.CommonDesign.Controls.LoadDiaShowPosition.Right;
			this.loadingChart.HoleID = null;
			this.loadingChart.ISDataPosition = Galmevo.CommonDesign.Controls.LoadDiaShowPosition.Middle;
			this.loadingChart.Loading = null;
			this.loadingChart.Name = "loadingChart";
			this.loadingChart.Printing = false;
			this.loadingChart.Reporting = false;
			this.loadingChart.ShowDiameter = true;
			this.loadingChart.ShowExpl = true;
			this.loadingChart.ShowHoleID = false;
			this.loadingChart.ShowIS = true;
			this.loadingChart.ShowInitiatorDepth = false;
			this.loadingChart.ShowWater = false;
			this.loadingChart.WaterAmt = 0D;
			// 
			// panelControl1
			// 
			this.panelControl1.Controls.Add(this.btnFinish);
			this.panelControl1.Controls.Add(this.btnNext);
			this.panelControl1.Controls.Add(this.btnPrev);
			this.panelControl1.Controls.Add(this.btnCancel);
			resources.ApplyResources(this.panelControl1, "panelControl1");
			this.panelControl1.Name = "panelControl1";
			// 
			// btnFinish
			// 
			resources.ApplyResources(this.btnFinish, "btnFinish");
			this.btnFinish.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.btnFinish.Name = "btnFinish";
			// 
			// btnNext
			// 
			resources.ApplyResources(this.btnNext, "btnNext");
			this.btnNext.Name = "btnNext";
			this.btnNext.Click += new System.EventHandler(this.btnNext_Click);
			// 
			// btnPrev
			// 
			resources.ApplyResources(this.btnPrev, "btnPrev");
			this.btnPrev.Name = "btnPrev";
			this.btnPrev.Click += new System.EventHandler(this.btnPrev_Click);
			// 
			// btnCancel
			// 
			resources.ApplyResources(this.btnCancel, "btnCancel");
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Name = "btnCancel";
			// 
			// editSetID
			// 
			resources.ApplyResources(this.editSetID, "editSetID");
			this.editSetID.Name = "editSetID";
			this.editSetID.InvalidValue += new DevExpress.XtraEditors.Controls.InvalidValueExceptionEventHandler(this.editSetID_InvalidValue);
			this.editSetID.EditValueChanged += new System.EventHandler(this.editSetID_EditValueChanged);
			this.editSetID.Validating += new System.ComponentModel.CancelEventHandler(this.editSetID_Validating);
			// 
			// labelSetID
			// 
			resources.ApplyResources(this.labelSetID, "labelSetID");
			this.labelSetID.Name = "labelSetID";
			// 
			// frmImportSurpacHoles
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.xtraTabMain);
			this.Controls.Add(this.panelControl1);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "frmImportHoles";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.frmImportHoles_FormClosing);
			this.Load += new System.EventHandler(this.frmImportHoles_Load);
			((System.ComponentModel.ISupportInitialize)(this.xtraTabMain)).EndInit();
			this.xtraTabMain.ResumeLayout(false);
			this.TSImport.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.groupControl2)).EndInit();
			this.groupControl2.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.comboTemplates.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.memoEdit1.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.groupControl3)).EndInit();
			this.groupControl3.ResumeLayout(false);
			this.groupControl3.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.editFilename.Properties)).EndInit();
			this.TSHoleIDs.ResumeLayout(false);
			this.TSHoleIDs.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.radioNoRings.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.radioSingleRing.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.radioUseHoleID.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.editRingID.Properties)).EndInit();
			this.TSLoading.ResumeLayout(false);
			this.TSLoading.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.groupControl1)).EndInit();
			this.groupControl1.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.comboDrills.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.panelControl1)).EndInit();
			this.panelControl1.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.editSetID.Properties)).EndInit();
			this.ResumeLayout(false);
		}

		#endregion
    }
}
