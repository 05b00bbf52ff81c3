/*
 * Edits a blast's header details, planned and actual quantity figures and a list of product usages
 * in a modal dialog, then writes them back to the blast only when the user confirms. Execute sets
 * _Project before showing the form, and Shown fills the controls through UpdateView, which takes
 * deep copies of the blast's reading and resource lists so that grid edits stay local. The
 * resource buttons and the grid double-click change only the working list _Resources. On an OK
 * close, Save copies the control values and cloned lists back and the blast is marked dirty. Every
 * close, OK or not, invalidates the blast's quantities and stores the window layout.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Text;
using System.Windows.Forms;

using DevExpress.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraTab;

using Calnoza.Utils;
using Calnoza.WinForms;

using Galmevo.CommonDesign;
using Galmevo.EVLibrary;
using Galmevo.RMLibrary;
using Galmevo.SPUground.Classes;
using QuateLio;
using Galmevo.WinForms;

namespace Galmevo.SPUground.Forms
{
	public partial class frmBlastOutcomesDlg : XtraForm, IFormTranslationCheck
	{
		#region Definitions and constructors

		// Work objects
		private SPUGBlast _Project;
		/// <summary>
		/// Working copy of the blast's environment readings, cloned in UpdateView and cloned back
		/// by Save; no control in this form edits it, so it returns unchanged.
		/// </summary>
		private List<OutcomesVibrationRecord> _Vibrations;
		/// <summary>
		/// Working copy of the resource usages bound to the grid; Add, Populate and Delete change
		/// only this list until Save clones it into the blast outcomes.
		/// </summary>
		private List<ResourceUsage> _Resources;

		private readonly UserInterfacePrefsMgr _UIPrefs; // UI Prefs (size, position etc)
		#endregion

		#region Form management
		// Executive function - normal mode of operation

		public static bool Execute(IWin32Window parent, SPUGBlast project)
		{
			// The using block disposes the dialog once ShowDialog returns, because closing a modal
			// form does not dispose it.
			using (frmBlastOutcomesDlg dlg = new frmBlastOutcomesDlg())
			{
				// Must be set before ShowDialog, because the Shown handler reads it to fill the
				// controls.
				dlg._Project = project;

				// True only when the form closed with OK, which means FormClosing has already
				// saved the edits.
				return (dlg.ShowDialog() == DialogResult.OK);
			}
		}

		public frmBlastOutcomesDlg()
		{
			InitializeComponent();

			// Bound to this form; Load restores the stored size and position and FormClosing saves
			// them.
			_UIPrefs = new UserInterfacePrefsMgr(this );
		}
		private void frmBlastOutcomesDlg_Load(object sender, EventArgs e)
		{			
			// Move window to previous position - give the window a chance to initialize properly, else we can get incorrect positioning
			_UIPrefs.RememberForm( UIPrefsFormResize.AllProperties );	
			
			UpdateEnableState();
		}
		
		private void frmBlastOutcomesDlg_Shown(object sender, EventArgs e)
		{
			SHOTPlus.Services.AnalyticsService.Instance.TrackFormView(this);

			// UI Label and edit control localisation
			UIEditControlsMgr.SetUIEditors( this );

            // Unit text is read from UnitsMgr each time the form is shown, so the captions follow
            // the current unit settings.
            labelMIC.Text = String.Format(Galmevo.SPUground.Properties.strResources.stBlastOutcomesMICLabel, UnitsMgr.UnitStr(UnitType.WtLong));

			// Each planned field and its actual counterpart use the same unit, so the labels below
			// come in matching pairs.
			labelStemmingUnits.Text = "(" + UnitsMgr.UnitStr(UnitType.Length) + ")";
			labelPowderFactorUnits.Text = "(" + UnitsMgr.UnitStr(UnitType.PowderFactor) + ")";
			labelBlastVolumeUnits.Text = "(" + UnitsMgr.UnitStr(UnitType.BlastVolume) + ")";
			labelUnitsMIC.Text = "(" + UnitsMgr.UnitStr(UnitType.WtShort) + ")";
			labelDrillMetresUnits.Text = "(" + UnitsMgr.UnitStr(UnitType.Length) + ")";
			
			labelStemmingUnitsAct.Text = "(" + UnitsMgr.UnitStr(UnitType.Length) + ")";
			labelPowderFactorUnitsAct .Text = "(" + UnitsMgr.UnitStr(UnitType.PowderFactor) + ")";
			labelBlastVolumeUnitsAct .Text = "(" + UnitsMgr.UnitStr(UnitType.BlastVolume) + ")";
			labelUnitsMICAct.Text = "(" + UnitsMgr.UnitStr(UnitType.WtShort) + ")";
			labelDrillMetresUnitsAct.Text = "(" + UnitsMgr.UnitStr(UnitType.Length) + ")";

			// Without a project only the labels are set and the editors keep their designer
			// values.
			if( null == _Project ) return;

			gridControlResources.DataSource = _Resources;

			// UpdateView fills the controls and points the grid at the freshly cloned resource
			// list.
			UpdateView();
			UpdateEnableState();
		}

		private void frmBlastOutcomesDlg_FormClosing( object sender, FormClosingEventArgs e )
		{
			// Only an OK close writes back; Cancel or the window's close button leaves the blast's
			// header and outcomes as they were.
			if( DialogResult == DialogResult.OK )
			{
				if( !Save() )
				{
					// Cancelling the close keeps the dialog open with the user's input intact.
					e.Cancel = true;
				}
				else
				{
					_Project.IsDirty = true;
				}
			}

			// Runs on every close, including Cancel, so the blast's quantities are flagged as
			// invalid either way.
			_Project.Invalidate( SPInvalidationSet.INVLD_QUANTITIES );
			_UIPrefs.Save();
		}
		
		private void UpdateView()
		{
			var blastOutcomes = _Project.BlastOutcomes;

			this.textEditOrderNo.Text = _Project.BlastHeader.OrderNo;
			this.textEditShotFirer.Text = _Project.BlastHeader.ShotFirer;
			this.editEngineer.Text = _Project.BlastHeader.Engineer;
			this.textEditShotFirer.Text = _Project.BlastHeader.ShotFirer;
			this.textEditRockType.Text = _Project.BlastHeader.RockType;
			this.textDescriptor1.Text = _Project.BlastHeader.Descriptor1;
			this.textDescriptor2.Text = _Project.BlastHeader.Descriptor2;

			
			// A missing time shows as an empty date editor, and Save maps an empty editor back to
			// null, so "not set" survives the round trip.
			if( _Project.BlastHeader.FiringTime.HasValue ) this.dateEditBlastDate.DateTime = _Project.BlastHeader.FiringTime.Value;
			else this.dateEditBlastDate.EditValue = null;

			if( _Project.BlastHeader.StartLoadingTime.HasValue ) this.dateEditStartLoading.DateTime = _Project.BlastHeader.StartLoadingTime.Value;
			else this.dateEditStartLoading.EditValue = null;

			if( _Project.BlastHeader.FinishLoadingTime.HasValue )  this.dateEditFinishLoading.DateTime = _Project.BlastHeader.FinishLoadingTime.Value ;
			else this.dateEditFinishLoading.EditValue = null;

			// Each value is shown through Convert with a UnitType, and Save applies
			// ConvertExternal with the same UnitType on the way back, so each field must use
			// matching types in both methods.
			this.spinEditBlastholes.Value = blastOutcomes.NoBlastholes ;
			this.spinEditStemming.Value = Convert.ToDecimal( blastOutcomes.Stemming.Convert( UnitType.Length ) );
            this.spinEditMIC.Value = Convert.ToDecimal(blastOutcomes.MIC.Convert(UnitType.WtLong));
			this.spinEditPowderFactor.Value = Convert.ToDecimal( blastOutcomes.PowderFactor.Convert ( UnitType.PowderFactor ) );			
			this.spinEditBlastVolume.Value = Convert.ToDecimal( blastOutcomes.BlastVolume.Convert ( UnitType.BlastVolume ) );
			this.spinEditDrillMetres.Value = Convert.ToDecimal( blastOutcomes.DrillMetres.Convert( UnitType.Length ) );

			this.spinEditBlastholesAct.Value = blastOutcomes.NoBlastholesAct ;
			this.spinEditStemmingAct.Value = Convert.ToDecimal( blastOutcomes.StemmingAct.Convert( UnitType.Length ) );
			this.spinEditMICAct.Value = Convert.ToDecimal(blastOutcomes.MICAct.Convert(UnitType.WtLong));
			this.spinEditPowderFactorAct.Value = Convert.ToDecimal( blastOutcomes.PowderFactorAct.Convert ( UnitType.PowderFactor ) );			
			this.spinEditBlastVolumeAct.Value = Convert.ToDecimal( blastOutcomes.BlastVolumeAct.Convert ( UnitType.BlastVolume ) );
			this.spinEditDrillMetresAct.Value = Convert.ToDecimal( blastOutcomes.DrillMetresAct.Convert( UnitType.Length ) );			

			// Because these are deep clones, grid edits never touch the blast's own lists, and
			// Cancel simply discards the copies.
			_Vibrations = CalnozaUtils.DeepCloneList(blastOutcomes.EnvironmentReadings);
			_Resources = CalnozaUtils.DeepCloneList(blastOutcomes.Resources);

			this.gridControlResources.DataSource = _Resources;
		}

		private bool Save()
		{
			var blastOutcomes = _Project.BlastOutcomes;
			
			_Project.BlastHeader.OrderNo = this.textEditOrderNo.Text;
			_Project.BlastHeader.ShotFirer = this.textEditShotFirer.Text;
			_Project.BlastHeader.Engineer = this.editEngineer.Text;
			_Project.BlastHeader.RockType = this.textEditRockType.Text;
			_Project.BlastHeader.Descriptor1 = this.textDescriptor1.Text;
			_Project.BlastHeader.Descriptor2 = this.textDescriptor2.Text;

			if (dateEditBlastDate.EditValue != null) _Project.BlastHeader.FiringTime = this.dateEditBlastDate.DateTime ;
			else _Project.BlastHeader.FiringTime = null;
			
			if (dateEditStartLoading.EditValue != null) _Project.BlastHeader.StartLoadingTime = this.dateEditStartLoading.DateTime ;
			else _Project.BlastHeader.StartLoadingTime = null;

			if (dateEditFinishLoading.EditValue != null) _Project.BlastHeader.FinishLoadingTime = this.dateEditFinishLoading.DateTime;
			else _Project.BlastHeader.FinishLoadingTime = null;

			// Convert.ToInt32 rounds a decimal to the nearest integer with ties to even, so 12.5
			// is stored as 12 and 13.5 as 14.
			blastOutcomes.NoBlastholes = Convert.ToInt32(this.spinEditBlastholes.Value);
			blastOutcomes.Stemming = Convert.ToDouble( this.spinEditStemming.Value ).ConvertExternal( UnitType.Length );
			blastOutcomes.MIC = Convert.ToDouble(this.spinEditMIC.Value).ConvertExternal(UnitType.WtLong);
			blastOutcomes.PowderFactor = Convert.ToDouble( this.spinEditPowderFactor.Value ).ConvertExternal( UnitType.PowderFactor );			
			blastOutcomes.BlastVolume = Convert.ToDouble( this.spinEditBlastVolume.Value ).ConvertExternal( UnitType.BlastVolume );
			blastOutcomes.DrillMetres = Convert.ToDouble( this.spinEditDrillMetres.Value ).ConvertExternal( UnitType.Length );

			blastOutcomes.NoBlastholesAct = Convert.ToInt32( this.spinEditBlastholesAct.Value );
			blastOutcomes.StemmingAct = Convert.ToDouble( this.spinEditStemmingAct.Value ).ConvertExternal( UnitType.Length );
            blastOutcomes.MICAct = Convert.ToDouble(this.spinEditMICAct.Value).ConvertExternal(UnitType.WtLong);
            blastOutcomes.PowderFactorAct = Convert.ToDouble( this.spinEditPowderFactorAct.Value ).ConvertExternal( UnitType.PowderFactor );			
			blastOutcomes.BlastVolumeAct = Convert.ToDouble( this.spinEditBlastVolumeAct.Value ).ConvertExternal( UnitType.BlastVolume );
			blastOutcomes.DrillMetresAct = Convert.ToDouble( this.spinEditDrillMetresAct.Value ).ConvertExternal( UnitType.Length );

			// Cloning again keeps the blast's lists separate from the dialog's working copies.
			blastOutcomes.EnvironmentReadings = CalnozaUtils.DeepCloneList(_Vibrations);
			blastOutcomes.Resources = CalnozaUtils.DeepCloneList(_Resources);

			return true;
		}

		#endregion
		#region Event handlers
		
		private void btnPopulateFromDesign_Click(object sender, EventArgs e)
		{
			// Stemming for both planned and actual comes from this newly constructed object, not
			// from any hole in the project.
			var des = new SPUGHoleDesignData();

			double blastVolume, actualVolume;
			// Only the first out value is used; the actual volume field reuses the planned volume.
			_Project.CalculateBlastVolume( out blastVolume, out actualVolume );

			this.spinEditBlastholes.Value = Convert.ToDecimal( _Project.HoleCount );
			this.spinEditStemming.Value = Convert.ToDecimal( des.Stemming.Convert( UnitType.Length ) );
			// Planned MIC comes from the project's own calculation and is copied unchanged into
			// the actual field below.
			this.spinEditMIC.Value = Convert.ToDecimal( _Project.CalculateMIC( 8.0 ) );
			// Powder factor is set to zero for both planned and actual rather than calculated.
			this.spinEditPowderFactor.Value = 0.0M ;			
			this.spinEditBlastVolume.Value = Convert.ToDecimal( blastVolume.Convert( UnitType.BlastVolume ) );
			this.spinEditDrillMetres.Value = Convert.ToDecimal( _Project.DrilledLength().Convert( UnitType.Length ) );

			this.spinEditBlastholesAct.Value = Convert.ToDecimal( _Project.HoleCount );
			this.spinEditStemmingAct.Value = Convert.ToDecimal( des.Stemming.Convert( UnitType.Length ) );
			this.spinEditMICAct.Value = this.spinEditMIC.Value;
			this.spinEditPowderFactorAct.Value = 0.0M;			
			this.spinEditBlastVolumeAct.Value = Convert.ToDecimal( blastVolume.Convert( UnitType.BlastVolume ) );
			this.spinEditDrillMetresAct.Value = Convert.ToDecimal( _Project.DrilledLength().Convert( UnitType.Length ) );
		}
		
		private void btnDeleteResource_Click(object sender, EventArgs e)
		{
			// The row handle is mapped to a list index because grid order can differ from list
			// order; with no focused row the index is negative and nothing is removed.
			int idx = this.gridViewResources.GetDataSourceRowIndex( this.gridViewResources.FocusedRowHandle );
			if( idx >= 0 && idx < _Resources.Count ) _Resources.RemoveAt( idx );
			// List<T> raises no change notifications, so the grid must be told to reload after
			// each change to the list.
			this.gridControlResources.RefreshDataSource();
		}

		private void btnPopulate_Click(object sender, EventArgs e)
		{
			// Consumption figures come from the blast in BlastContext.Context, not from _Project.
			RMConsumption r = (BlastContext.Context as SPUGBlast).Consumption;
			// The whole list is replaced, so manually added products and edited quantities are
			// lost.
			_Resources.Clear();

			foreach (BaseResource res in BlastContext.Context.Resources )
			{
				double consumed = r.GetConsumption(res);
				// Resources with zero consumption get no row.
				if( 0.0 == consumed ) continue;

				// Only ISResource items and non-stemming ExplResource items are listed, with
				// consumed passed for both quantities, so a row starts with equal values such as
				// 250.0 and 250.0.
				if( res is ISResource ) _Resources.Add( new ResourceUsage( res, consumed, consumed ) );
				else if( res is ExplResource && !( (ExplResource) res ).Stemming ) _Resources.Add( new ResourceUsage( res, consumed, consumed ) );
			}

			this.gridControlResources.RefreshDataSource();
		}

		private void btnAddProduct_Click(object sender, EventArgs e)
		{
			RMLibrary.BaseResource resource;

			// If the new-resource dialog is cancelled, the list is left untouched.
			if( RMLibrary.Forms.frmCustomResource.ExecuteNew( this, _Project.Resources, out resource ) == false ) return;

			// New products start at zero for both quantities, to be entered in the grid.
			_Resources.Add( new ResourceUsage( resource, 0.0, 0.0 ) );
			this.gridControlResources.RefreshDataSource();
		}

		private void gridViewResources_DoubleClick(object sender, EventArgs e)
		{
			GridView gv = (GridView) sender;
			// DoubleClick carries no coordinates, so the mouse position is converted to grid
			// client coordinates to find the row that was hit.
			Point pt = gv.GridControl.PointToClient(Control.MousePosition);

			var info = gv.CalcHitInfo(pt);

			// Double clicks on headers or empty space are ignored.
			if (info.InRow || info.InRowCell)
			{
				int idx = gv.GetDataSourceRowIndex( info.RowHandle );
				if( idx >= 0 && idx < _Resources.Count )
				{
					var r = _Resources[idx];
					// Only CustomResource and ExtraResource entries open the edit dialog; other
					// resource types cannot be changed from here.
					if( r.Resource is CustomResource || r.Resource is ExtraResource )
					{
						// The grid is refreshed only when the edit dialog returns true.
						if( RMLibrary.Forms.frmCustomResource.Execute( this, _Project.Resources, r.Resource ) ) this.gridViewResources.RefreshData();
					}
				}				
			}
		}
		#endregion

		#region Other 

        public int GetNumTranslationViews() { return 9; }
		public void ShowTranslationView(int view)
		{
			// The view number is used directly as the tab page index.
			this.xtraTabControl1.SelectedTabPageIndex = view;
			this.Show();
		}

		private void UpdateEnableState()
		{			
		
		}

		private void repositoryItemCheckEdit1_EditValueChanged(object sender, EventArgs e)
		{

		}

		private void gridControlResources_MouseDoubleClick(object sender, MouseEventArgs e)
		{
		}
		#endregion
	}
}
