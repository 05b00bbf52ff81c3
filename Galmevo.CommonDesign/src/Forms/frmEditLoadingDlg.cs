/*
 * Shows a modal dialog for editing a hole's explosive loading: a deck grid, an initiation-point
 * grid and a loading chart. The public static Execute overloads each reduce their input to one
 * HoleLoading plus a subdrill value, then call a private Execute. That method copies the arguments
 * into fields before ShowDialog, because the Load handler reads them. On Load, the form clones the
 * loading, sets which columns and buttons appear from the loading type and the option bits, builds
 * the pick lists and binds the grids straight to the loading's own collections.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using Calnoza.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using Galmevo.EVLibrary;
using Galmevo.RMLibrary;
using Galmevo.RMLibrary.Classes;
using QuateLio;
using Galmevo.CommonDesign.Controls;
using Calnoza.WinForms;
using Galmevo.WinForms;

namespace Galmevo.CommonDesign.Forms
{
	public partial class frmEditLoadingDlg : XtraForm, IFormTranslationCheck
	{
		/// <summary>
		/// Copy of the loading taken in Load before any strata are removed, so it keeps the loading
		/// as it was when the dialog opened.
		/// </summary>
		private HoleLoading _SaveLoading;
		/// <summary>
		/// The loading being edited; the deck grid and the chart are bound to this object, so grid
		/// edits change it directly.
		/// </summary>
		private HoleLoading _Loading;
		private PickList _ExplPickList;
		private PickList _PrimerPickList;
		private PickList _ISPickList;
		private PickList _CordPickList;
		private PickList _DrxPickList;
		/// <summary>
		/// Bit mask made from the EL_* constants; each feature is tested with (_Options &amp; flag)
		/// != 0.
		/// </summary>
		private int _Options;
		private UserInterfacePrefsMgr _UIPrefs;
		/// <summary>
		/// Stays 0 unless EL_FIXED_LENGTH is set, in which case Load captures the loading's length
		/// at open.
		/// </summary>
		private double _FixedLength;
		/// <summary>
		/// Entities handed in by the caller; Load shows btnApply only when this is non-null.
		/// </summary>
		private List<BaseEntity> _UpdateObjs;
		private bool _Applied;
		/// <summary>
		/// Blank repository item that Load registers with the deck grid.
		/// </summary>
		private DevExpress.XtraEditors.Repository.RepositoryItem _EmptyEditor;
		private bool _Changed;
		private IBlastHoleData _HoleData;
		/// <summary>
		/// Subdrill of the source hole; Load subtracts it from the loading length to set Grade. It
		/// is 0 when Execute was given no hole.
		/// </summary>
		private double _SubDrill;
		/// <summary>
		/// When set, the Load and Shown handlers return at once without touching the loading.
		/// </summary>
		private bool _TransCheck;
		/// <summary>
		/// Restored and saved by the UI prefs manager through RememberProperty in Load, like
		/// _LastISXRID, _SearchDir and _FileName.
		/// </summary>
		private string _LastDRXXRID = "";
		private GridViewColumnVisibilityManager gridISViewVisibilityManager;

		#region Load and Execute
		public HoleLoading Loading 
		{
			get {return _Loading;}
			set {_Loading = value;}
		}

		/// <summary>
		/// Option bits passed as the options argument of Execute; combine them with bitwise OR.
		/// </summary>
		public const int EL_READ_ONLY = 1;
		public const int EL_SHOW_RL = 4;
		public const int EL_SHOW_WATER = 8;
		public const int EL_INC_TIES = 16;
		public const int EL_FIXED_LENGTH = 32;
		public const int EL_FIXED_DIAMETER = 64;
		public const int EL_USE_TABLES = 128;
		public const int EL_SHOW_GRADE = 256;
		public const int EL_USE_MWD = 512;
		public const int EL_USE_LIMITS = 1024;
		public const int EL_IS_EDIT_RULE = 2048;

		/// <summary>
		/// Edits either the planned loading or the actual loading of a BaseHole, chosen by
		/// useActualLoading. Returns false without showing anything if the hole or the chosen
		/// loading is null.
		/// </summary>
		public static bool Execute(System.Windows.Forms.IWin32Window parent,
			BaseHole hole, bool useActualLoading, int options,
			List<BaseEntity> updateObjs, string caption = null, IBlastHoleData holeData = null)
		{
			HoleLoading loading;
			if (useActualLoading == false)
			    loading = hole?.Loading;
			else
			    loading = hole?.ActualLoading;

			// The hole's SubDrill goes through so Grade can be worked out; a null hole gives 0.
			return Execute(parent, loading, options, updateObjs, caption, holeData, hole?.SubDrill ?? 0.0);
		}

		public static bool Execute(System.Windows.Forms.IWin32Window parent,
			HoleDesignData hole, int options,
			List<BaseEntity> updateObjs, string caption = null, IBlastHoleData holeData = null)
		{
		    // Same as the BaseHole overload, but for design data, whose Loading is always the one
		    // edited.
		    return Execute(parent, hole?.Loading, options, updateObjs, caption, holeData, hole?.Subdrill ?? 0.0);
		}

	    public static bool Execute(System.Windows.Forms.IWin32Window parent,
		    IHoleLoading loading, int options, List<BaseEntity> updateObjs, string caption = null, IBlastHoleData holeData = null)
	    {
		    // No hole is available here, so subdrill is 0 and Grade ends up equal to the loading
		    // length.
		    return Execute(parent, loading?.Loading, options, updateObjs, caption, holeData, 0.0);
	    }

	    public static bool Execute(System.Windows.Forms.IWin32Window parent,
		    HoleLoading loading, int options, List<BaseEntity> updateObjs, string caption = null, IBlastHoleData holeData = null)
	    {
		    return Execute(parent, loading, options, updateObjs, caption, holeData, 0.0);
	    }
		
        /// <summary>
        /// Common path for every public overload. It assigns the fields before ShowDialog because
        /// Form1_Load reads them, and returns true only when the dialog closes with OK. The using
        /// block disposes the form after it closes.
        /// </summary>
        private static bool Execute(System.Windows.Forms.IWin32Window parent,
            HoleLoading loading, int options, List<BaseEntity> updateObjs, string caption, IBlastHoleData holeData, double subdrill)
		{
			bool ok = false;

			if (loading != null)
			{
				using (var frm = new frmEditLoadingDlg())
				    {
						frm.Loading = loading;
						frm._HoleData = holeData;
						frm._Options = options;
						frm._SubDrill = subdrill;
						frm._UpdateObjs = updateObjs;
						// A null caption keeps the designer's title text.
						if (caption != null)
							frm.Text = caption;
						ok = (frm.ShowDialog(parent) == DialogResult.OK);
					}
			}

			return ok;
		}
		#endregion


		public frmEditLoadingDlg()
		{
			InitializeComponent();
			// Sets the first column of the explosive, initiator and primer lookups to show the
			// Name member of the bound pick-list items.
			repositoryExplLookup.Columns[0].FieldName = repositoryInitiatorLookUp.Columns[0].FieldName =
			repositoryLookUpPrimer.Columns[0].FieldName = "Name";

			_UIPrefs = new UserInterfacePrefsMgr(this);
			// The field initializer below runs before this constructor body, so this assignment
			// replaces MAX_STRATA when 12 intercepts are not allowed.
			if (SPFeatures.Allow12Intercepts == false)
			{
				_MaxStrata = CDDefinitions.MAX_STRATA_PRM;
			}

		    gridISViewVisibilityManager = new GridViewColumnVisibilityManager(gridISView);
        }

        private string _SearchDir = "";
		private string _FileName = "Save.load";
		private string _LastISXRID = "";
		/// <summary>
		/// Number of letters offered in cbxFirstIntercept, starting at 'A'.
		/// </summary>
		int _MaxStrata = CDDefinitions.MAX_STRATA;

		#region Form Loading
		void Form1_Load(object sender, EventArgs e)
		{
			if (_TransCheck)
				return;
			// The fields are registered with the prefs manager by name, so renaming them changes
			// the names it receives.
			_UIPrefs.RememberForm(UIPrefsFormResize.ResizeSizeable);
			_UIPrefs.RememberProperty(this, nameof(_LastISXRID));
			_UIPrefs.RememberProperty(this, nameof(_LastDRXXRID));
			_UIPrefs.RememberProperty(this, nameof(_SearchDir));
			_UIPrefs.RememberProperty(this, nameof(_FileName));

			// Falls back to the Templates app-data subfolder when no search folder has been set.
			if (_SearchDir == "")
				_SearchDir = AppUtils.GetAppDataSubfolder("Templates");

			//set millisecond capablilty
			bool m = (BlastContext.Context.SPDesignData != null) && BlastContext.Context.SPDesignData.AllowSubMSTiming;

			// The delay and offset columns and their editors all get the same tag string,
			// sub-millisecond or not.
			colDelay.Tag = repositoryEditDelay.Tag = colOffset.Tag = repositoryEditOffset.Tag =
			               m ? "EBSDELAY_TIME_SUBMILLISECOND" : "EBSDELAY_TIME";

			UIEditControlsMgr.SetUIEditor(gridExplView);
			UIEditControlsMgr.SetUIEditor(gridISView);

			// Apply is only useful when there are caller objects to update.
			btnApply.Visible = _UpdateObjs != null;
			btnClearLimits.Visible = false;
			btnLimits.Visible = false;
			this._EmptyEditor = new DevExpress.XtraEditors.Repository.RepositoryItem();
			this.gridExpl.RepositoryItems.Add(this._EmptyEditor);

			this.btnCopyClipboard.Visible = _Loading != null;
			// Everything below assumes a non-null loading, so the dialog opens with only the basic
			// controls set when none was given.
			if (_Loading == null)
			{
				return;
			}

			// The snapshot is taken before RemoveSegments, and variableDensity is read before it
			// as well, so both reflect the loading as passed in.
			_SaveLoading = (HoleLoading) _Loading.Clone();
			bool variableDensity = _Loading.HasVariableDensity();
			if (_Loading.ContainsStrata())
			{
				// A loading with strata can only be edited here after its segments are removed. If
				// the user chooses OK, they are removed from the live loading.
				if (MessageBoxEnh.Show(Properties.StrResources.stConfAdvStrataDelete,
					Properties.StrResources.stEditLoadingDisabled,
					MessageBoxButtons.OKCancel, MessageBoxIcon.Warning) == DialogResult.OK)
				{
					_Loading.RemoveSegments();
				}
				else
				{
					// Setting DialogResult on a modal form closes it with Cancel; the loading is
					// left unchanged.
					this.DialogResult = DialogResult.Cancel;
				}
			}

			// Adds letters 'A', 'B', ... up to _MaxStrata items. Index i holds letter 'A'+i, which
			// is why FirstIntercept is set as SelectedIndex + 1 later.
			for (int i = 0; i < _MaxStrata; i++)
			{
				cbxFirstIntercept.Properties.Items.Add((char) ('A' + i));
			}

			// Deck columns are addressed by index throughout Load, so reordering the designer
			// columns changes which column each line affects.
			gridExplView.Columns[2].Visible = BlastContext.Context.SPDefaultValues.VariableDensitySettings.EnableVariableDensity;

			// The three branches set visibility by loading type: Design, Loading, or any other
			// type. The lines after the branches then override some of these settings.
			if (_Loading.LoadingType == HoleLoadingType.Design)
			{
				//edits on a design
				gridExplView.Columns[2].Visible = true; //show deck density
				gridExplView.Columns[4].Visible = variableDensity && ((_Options&EL_IS_EDIT_RULE) == 0); //show strata density
				gridExplView.Columns[11].Visible = SPFeatures.AdvLoadingRules; //show # boosters
				gridExplView.Columns[14].Visible = false; //don't show strata Primer position
				gridExplView.Columns[15].Visible = false; //don't show strata from toe
				btnStrata.Visible = false;
				btnTables.Visible = false;
				btnProfile.Visible = false;
				gridExplView.Columns[3].Width = 165; //wider type column
				labelFirstIntercept.Visible = false;
				cbxFirstIntercept.Visible = false;
			}
			else if (_Loading.LoadingType == HoleLoadingType.Loading)
			{
				gridExplView.Columns[2].Visible = true; //show deck density
				gridExplView.Columns[4].Visible = variableDensity && ((_Options&EL_IS_EDIT_RULE) == 0); //show strata density
				gridExplView.Columns[11].Visible = true; //show # boosters
				gridExplView.Columns[14].Visible = SPFeatures.StrataBlasting; //show Primer position
				gridExplView.Columns[15].Visible = false;  //don't show strata from toe
				btnStrata.Visible = true;
				btnTables.Visible = true;
				btnProfile.Visible = true;
				labelFirstIntercept.Visible = true;
				cbxFirstIntercept.Visible = true;
				// FirstIntercept is 1-based: a value of 3 gives index 2, which is the letter 'C'.
				cbxFirstIntercept.SelectedIndex = _Loading.FirstIntercept - 1;
			}
			else
			{
				// Any loading type other than Design or Loading uses the from-toe column and hides
				// the deck, density, water and primer columns.
				gridExplView.Columns[1].Visible = false; //don't show deck #
				gridExplView.Columns[2].Visible = false; //don't show deck density
				gridExplView.Columns[4].Visible = false; //don't show strata density
				gridExplView.Columns[6].Visible = false; //don't show min/max
				gridExplView.Columns[9].Visible = false; //don't show water
				gridExplView.Columns[11].Visible = false; //don't show # boosters
				gridExplView.Columns[12].Visible = false; //don't show Primer type
				gridExplView.Columns[13].Visible = false; //don't Primer position
				gridExplView.Columns[14].Visible = false; //don't strata Primer position
				gridExplView.Columns[15].Visible = true; //show strata from toe
				btnStrata.Visible = false;
				btnTables.Visible = false;
				btnProfile.Visible = false;
				labelFirstIntercept.Visible = false;
				cbxFirstIntercept.Visible = false;
			}

			// Even when the loading type would show Tables, the option bit must also be set.
			if ((_Options & EL_USE_TABLES) == 0)
			{
				btnTables.Visible = false;
			}

			// Without MWD, the profile button and the deck grid's detail buttons are hidden.
			if ((_Options & EL_USE_MWD) == 0)
			{
				btnProfile.Visible = false;
				gridExplView.OptionsView.ShowDetailButtons = false;
			}

			// These run after the type branches, so column 2, column 10, btnStrata and the
			// first-intercept controls are hidden whatever the branch chose.
			gridExplView.Columns[2].Visible = false;
			gridExplView.Columns[10].Visible = false;
			btnStrata.Visible = false;
			labelFirstIntercept.Visible = false;
			cbxFirstIntercept.Visible = false;

			if ((_Options & EL_FIXED_DIAMETER) != 0)
			{
				btnSetDiam.Visible = false;
			}
			if ((_Options & EL_USE_LIMITS) == 0)
			{
				btnLimits.Visible = false;
				btnClearLimits.Visible = false;
			}

			//loading Chart 
			loadingChart1.SetOptions(BlastContext.Context.SPDefaultValues.LoadingChartPrefs);
			// Rule editing hides the ungassed collar position on the chart.
			if ((_Options & EL_IS_EDIT_RULE) != 0)
			{
				loadingChart1.UngassedCollarPosition = LoadDiaShowPosition.DontShow;
			}

			if ((_Options & EL_SHOW_WATER) != 0)
				loadingChart1.ShowWater = true;
			else
				loadingChart1.ShowWater = false;

			if ((_Options & EL_FIXED_LENGTH) != 0)
			{
				// Captured before anything else changes the loading's length.
				_FixedLength = _Loading.Length;
			}

			// For example, a length of 12 and a subdrill of 1.5 give Grade 10.5. With no hole,
			// Grade equals Length.
			_Loading.Grade = _Loading.Length - _SubDrill;

			//Get pick lists
			GetPickLists(BlastContext.Context.SPDefaultValues.IsWireless());
			// GetPickLists must run first: it creates _CordPickList and puts the "no cord upline"
			// entry at index 0.
			this._CordPickList.FillList(this.cbxCordTrace.Properties.Items);

			// Applied after the type branches, so min/max weight and booster count stay hidden
			// without advanced loading rules, even for Loading.
			if (!SPFeatures.AdvLoadingRules)
			{
				gridExplView.Columns[6].Visible = false;//don't show min/max wt
				gridExplView.Columns[11].Visible = false; //don't show # boosters
			}

			if (_Loading.CordTracing == null)
			{
				// Index 0 is the "no cord upline" entry that GetPickLists added first.
				cbxCordTrace.SelectedIndex = 0;
			}
			else
			{
				// Selects the list entry whose RID matches the loading's cord tracing.
				cbxCordTrace.SelectedIndex = PickListItem.SearchPickList(cbxCordTrace.Properties.Items, _Loading.CordTracing.GetRID());
			}

			// The enum's numeric value is used as the radio index, so the radio items must stay in
			// the enum's order.
			rgpGoldDet.SelectedIndex = (int)_Loading.CollarTieUp;
			

			// The lookups are bound to the pick lists' own Items lists, not to copies.
			repositoryExplLookup.DataSource = this._ExplPickList.Items;
			repositoryInitiatorLookUp.DataSource = this._ISPickList.Items;
			repositoryLookUpPrimer.DataSource = this._PrimerPickList.Items;
			repositoryDrxLookup.DataSource = this._DrxPickList.Items;
			// Decks are bound directly, so grid edits go straight into _Loading; the initiation
			// grid shows the sorted list returned by GetSortedInitPoints.
			gridExpl.DataSource = _Loading.Decks;
			gridIS.DataSource = _Loading.GetSortedInitPoints(true);

			loadingChart1.Loading = this._Loading;
			loadingChart1.SetHoleData(_HoleData);

			if (SPFeatures.Variant == QuateLio.SPFeatures.SPVariant.OEXvant)
			{
				labelControl1.Visible = false;
				cbxCordTrace.Visible = false;
				// The cord-primed initiator is removed from the same Items list the initiator
				// lookup is already bound to.
				this._ISPickList.Items.RemoveAll((x) => x.XRID.Equals("IS," + ISResource.RID_CORDPRIMED));
			}

			
			//clear changed flag
			UpdateControls();
			// UpdateControls runs first, so the reset also covers anything that call marks as
			// changed.
			_Changed = false;
		}


		private void frmEditLoadingDlg_Shown(object sender, EventArgs e)
		{
			if (_TransCheck)
				return;
			// Analytics are recorded only for a real display, not during a translation check.
			SHOTPlus.Services.AnalyticsService.Instance.TrackFormView(this);
		}

		/// <summary>
		/// Builds the five pick lists used by the lookups and the cord combo. The wireless filters
		/// run before the blank first entries are added at the end, so those blanks are never
		/// filtered out.
		/// </summary>
		private void GetPickLists(bool isWireless)
		{
			_ExplPickList = BlastContext.Context.PickLists.GetPickList(RMPickListMgr.GetExplosives, false, false);

			// With packaged primers enabled, packaged items are requested together with primers.
			if ((BlastContext.Context != null) && (BlastContext.Context.BaseDesignData.PackagedPrimers))
				_PrimerPickList = BlastContext.Context.PickLists.GetPickList(RMPickListMgr.GetPrimers | RMPickListMgr.GetIncludePackaged, isWireless, false);
			else
				_PrimerPickList = BlastContext.Context.PickLists.GetPickList(RMPickListMgr.GetPrimers, isWireless, false);

			// For wireless, only the boosters that match the configured WEBGEN model are kept. Any
			// other model leaves the list unfiltered.
			if (isWireless)
			{
				if (BlastContext.Context.SPDefaultValues.EBSBlasterModel == CDDefinitions.EBSBlasterType.WEBGEN_100)
					_PrimerPickList.Items.RemoveAll((x) => !WirelessResources.WirelessBoosterIs100(x));
				else if (BlastContext.Context.SPDefaultValues.EBSBlasterModel == CDDefinitions.EBSBlasterType.WEBGEN_200)
					_PrimerPickList.Items.RemoveAll((x) => !WirelessResources.WirelessBoosterIs200(x));
			}

			_CordPickList = BlastContext.Context.PickLists.GetPickList(RMPickListMgr.GetDetCords, false, false);
			_DrxPickList = BlastContext.Context.PickLists.GetPickList(RMPickListMgr.GetOther, isWireless, false);

			if (isWireless)
			{
				if (BlastContext.Context.SPDefaultValues.EBSBlasterModel == CDDefinitions.EBSBlasterType.WEBGEN_100)
					_DrxPickList.Items.RemoveAll((x) => !WirelessResources.WirelessDrxIs100(x));
				else if (BlastContext.Context.SPDefaultValues.EBSBlasterModel == CDDefinitions.EBSBlasterType.WEBGEN_200)
					_DrxPickList.Items.RemoveAll((x) => !WirelessResources.WirelessDrxIs200(x));
			}

			// The initiator list is chosen in this order: pyrotechnics-only first, then the
			// OEXvant variant, then the ties option. In every branch, EL_INC_TIES decides whether
			// cord ties are left out, except OEXvant, which always leaves them out.
			if (SPFeatures.PyrotechnicsOnly)
			{
				if ((_Options & EL_INC_TIES) != 0)
				{
					_ISPickList = BlastContext.Context.PickLists.GetPickList(RMPickListMgr.GetInhole|
																			RMPickListMgr.GetAnyPyro | 
																			RMPickListMgr.GetNoPackages, isWireless, false);
				}
				else
				{
					_ISPickList = BlastContext.Context.PickLists.GetPickList(RMPickListMgr.GetInhole|
																			RMPickListMgr.GetAnyPyro | 
																			RMPickListMgr.GetNoPackages |
																			RMPickListMgr.GetNoCordTies, isWireless, false);
				}
			}
			else if (SPFeatures.Variant == QuateLio.SPFeatures.SPVariant.OEXvant)
			{
				_ISPickList = BlastContext.Context.PickLists.GetPickList(RMPickListMgr.GetInhole|
																		RMPickListMgr.GetEBS | 
																		RMPickListMgr.GetNoPackages |
																		RMPickListMgr.GetNoCordTies, isWireless, false);
			}
			else if ((_Options & EL_INC_TIES) != 0)
			{
				_ISPickList = BlastContext.Context.PickLists.GetPickList(RMPickListMgr.GetInhole|
																		RMPickListMgr.GetAnyIS | 
																		RMPickListMgr.GetNoPackages, isWireless, false);
			}
			else
			{
				_ISPickList = BlastContext.Context.PickLists.GetPickList(RMPickListMgr.GetInhole|
																		RMPickListMgr.GetAnyIS | 
																		RMPickListMgr.GetNoPackages |
																		RMPickListMgr.GetNoCordTies, isWireless, false);
			}

			// The same model filter as for boosters and DRX items, applied to initiators.
			if (isWireless)
			{
				if (BlastContext.Context.SPDefaultValues.EBSBlasterModel == CDDefinitions.EBSBlasterType.WEBGEN_100)
					_ISPickList.Items.RemoveAll((x) => !WirelessResources.WirelessInitiatorIs100(x));
				else if (BlastContext.Context.SPDefaultValues.EBSBlasterModel == CDDefinitions.EBSBlasterType.WEBGEN_200)
					_ISPickList.Items.RemoveAll((x) => !WirelessResources.WirelessInitiatorIs200(x));
			}

			// Primer and DRX lists begin with an empty entry so a deck or initiation point can
			// have none. The initiator list gets no such entry.
			_PrimerPickList.AddItemAtStart("", "", "", "", true, false);
			_DrxPickList.AddItemAtStart("", "", "", "", true, false);
			// The cord list's first entry stands for no cord upline; Load selects it when
			// CordTracing is null.
			_CordPickList.AddItemAtStart("< " + Properties.StrResources.stNoCordUpline + " >",
				"", "", "", true, false);
		}
		#endregion
		
		/// <summary>
		/// With no focused initiation row, all the priming buttons are enabled.
		/// </summary>
		private void UpdateISControls()
		{
			if (this.gridISView.FocusedRowHandle == GridControl.InvalidRowHandle)
			{
				btnBotPrime.Enabled = true;
				btnMidPrime.Enabled = true;
				btnTopPrime.Enabled = true;
				btnCustomDepth.Enabled = true;
				btnPercentPrime.Enabled = true;
				return;
			}

			InitiationPoint pt = this.gridISView.GetRow(this.gridISView.FocusedRowHandle) as InitiationPoint;
		}

		private System.ComponentModel.IContainer components;
		/// <summary>
		/// Deck grid; Load binds it to _Loading.Decks and sets its columns by index.
		/// </summary>
		private DevExpress.XtraGrid.GridControl gridExpl;
		private DevExpress.XtraGrid.Views.Grid.GridView gridExplView;
		/// <summary>
		/// Initiation-point grid; Load binds it to the sorted list of initiation points.
		/// </summary>
		private DevExpress.XtraGrid.GridControl gridIS;
		private DevExpress.XtraGrid.Views.Grid.GridView gridISView;
		private DevExpress.XtraGrid.Columns.GridColumn gridColumn1;
		private DevExpress.XtraGrid.Columns.GridColumn gridColumn2;
		private DevExpress.XtraGrid.Columns.GridColumn gridColumn3;
		private DevExpress.XtraGrid.Columns.GridColumn gridColumn4;
		private DevExpress.XtraGrid.Columns.GridColumn gridColumn5;
		private DevExpress.XtraGrid.Columns.GridColumn gridColumn6;
		private DevExpress.XtraGrid.Columns.GridColumn gridColumn7;
		private DevExpress.XtraGrid.Columns.GridColumn gridColumn8;
		private DevExpress.XtraGrid.Columns.GridColumn gridColumn9;
		private DevExpress.XtraGrid.Columns.GridColumn gridColumn10;
		private DevExpress.XtraGrid.Columns.GridColumn gridColumn11;
		private DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit repositoryCheckVary;
		private DevExpress.XtraEditors.Repository.RepositoryItemImageComboBox repositoryImagesStrata;
		private DevExpress.Utils.ImageCollection imageCollection1;
		private DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit repositoryStdCheckEdit;
		private DevExpress.XtraEditors.Repository.RepositoryItemLookUpEdit repositoryExplLookup;
		private DevExpress.XtraEditors.SimpleButton btnVary;
		private DevExpress.XtraEditors.SimpleButton btnStrata;
		private DevExpress.XtraEditors.SimpleButton btnAddDeck;
		private DevExpress.XtraEditors.SimpleButton btnDeleteDeck;
		private DevExpress.XtraEditors.SimpleButton btnTopPrime;
		private DevExpress.XtraEditors.SimpleButton btnMidPrime;
		private DevExpress.XtraEditors.SimpleButton btnBotPrime;
		private DevExpress.XtraEditors.SimpleButton btnCustomDepth;
		private DevExpress.XtraEditors.SimpleButton btnDeleteInit;
		private DevExpress.XtraEditors.SimpleButton btnAddInit;
		private DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit repositoryEditLength;
		private DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit repositoryEditTol;
		private DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit repositoryEditWeight;
		private DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit repositoryItemEditItems;
		private DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit repositoryItemEditLF;
		private DevExpress.XtraGrid.Columns.GridColumn colIdx;
		private DevExpress.XtraGrid.Columns.GridColumn colInitiator;
		private DevExpress.XtraGrid.Columns.GridColumn colDepth;
		private DevExpress.XtraGrid.Columns.GridColumn colBooster;
		private DevExpress.XtraGrid.Columns.GridColumn colNumber;
		private DevExpress.XtraGrid.Columns.GridColumn colDelay;
		private DevExpress.XtraGrid.Columns.GridColumn colOffset;
		private DevExpress.XtraEditors.Repository.RepositoryItemLookUpEdit repositoryInitiatorLookUp;
		private DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit repositoryEditDepth;
		private DevExpress.XtraEditors.Repository.RepositoryItemLookUpEdit repositoryLookUpPrimer;
		private DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit repositoryEditCount;
		private DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit repositoryEditDelay;
		private DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit repositoryEditOffset;
		private Galmevo.CommonDesign.Controls.LoadingChart loadingChart1;
		private DevExpress.XtraEditors.SimpleButton btnTables;
		private DevExpress.XtraEditors.SimpleButton btnOK;
		private DevExpress.XtraEditors.SimpleButton btnCancel;
		private DevExpress.XtraEditors.LabelControl labelFirstIntercept;
		/// <summary>
		/// Holds letters from 'A'; its SelectedIndex is FirstIntercept - 1.
		/// </summary>
		private DevExpress.XtraEditors.ComboBoxEdit cbxFirstIntercept;
		private DevExpress.XtraEditors.SimpleButton btnAddDeckBefore;
		private DevExpress.XtraEditors.SimpleButton btnSave;
		private DevExpress.XtraEditors.SimpleButton btnLoad;
		private System.Windows.Forms.OpenFileDialog openFileLoading;
		private System.Windows.Forms.SaveFileDialog saveFileLoading;
		private DevExpress.XtraEditors.SimpleButton btnSetDiam;
		private DevExpress.XtraEditors.Repository.RepositoryItemImageComboBox repositoryItemImageComboBox1;
		private DevExpress.XtraEditors.Repository.RepositoryItemImageEdit repositoryItemImageEdit1;
		private DevExpress.XtraEditors.SimpleButton btnApply;
		private DevExpress.XtraEditors.SimpleButton btnCopyClipboard;
		/// <summary>
		/// Filled from _CordPickList, whose first entry means no cord upline.
		/// </summary>
		private DevExpress.XtraEditors.ComboBoxEdit cbxCordTrace;
		/// <summary>
		/// Its index mirrors the numeric value of _Loading.CollarTieUp.
		/// </summary>
		private DevExpress.XtraEditors.RadioGroup rgpGoldDet;
		private DevExpress.XtraEditors.LabelControl labelControl1;
		private DevExpress.XtraGrid.Columns.GridColumn gridColumn19;
		private DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit repositoryItemCheckEdit1;
		private DevExpress.XtraEditors.LabelControl labelControl2;
		private DevExpress.XtraGrid.Columns.GridColumn gridColumn20;
		/// <summary>
		/// A designer radio-group item that is separate from the _EmptyEditor field Load creates.
		/// </summary>
		private DevExpress.XtraEditors.Repository.RepositoryItemRadioGroup EmptyEditor;
		private DevExpress.XtraGrid.Columns.GridColumn gridColumn21;
		private DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit repositoryEditPF;
		private DevExpress.XtraEditors.SimpleButton btnProfile;
		private DevExpress.XtraGrid.Views.Grid.GridView gridView1;
		private DevExpress.XtraGrid.Columns.GridColumn gridColumn22;
		private DevExpress.XtraGrid.Columns.GridColumn gridColumn23;
		private DevExpress.XtraGrid.Columns.GridColumn gridColumn24;
		private DevExpress.XtraGrid.Columns.GridColumn gridColumn25;
		private DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit repositoryItemDensityBtn;
		private DevExpress.XtraEditors.Repository.RepositoryItemTextEdit repositoryItemDensity;
		private DevExpress.XtraEditors.SimpleButton btnLimits;
		private DevExpress.XtraEditors.SimpleButton btnClearLimits;
		private DevExpress.XtraGrid.Columns.GridColumn colIkonID;
		private DevExpress.XtraEditors.SimpleButton btnPercentPrime;
		private DevExpress.XtraGrid.Columns.GridColumn colPercent;
		private DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit repositoryEditPercent;
		private DevExpress.XtraGrid.Columns.GridColumn colDrx;
		private DevExpress.XtraEditors.Repository.RepositoryItemLookUpEdit repositoryDrxLookup;
		private DevExpress.XtraGrid.Columns.GridColumn colBoosterID;
		private DevExpress.XtraGrid.Columns.GridColumn colDrxID;
		private DevExpress.XtraGrid.Columns.GridColumn colPosition;
		private DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit repositoryItemCheckEdit2;
		private DevExpress.XtraEditors.SimpleButton btnFromToe;
		private DevExpress.XtraEditors.Repository.RepositoryItemImageEdit repositoryItemImageEdit2;
		private DevExpress.XtraGrid.Columns.GridColumn colFromToe;
		private DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit repositoryEditFromToe;
		private DevExpress.XtraEditors.Repository.RepositoryItemImageComboBox repositoryItemImagePosition;
		private DevExpress.Utils.ImageCollection imageCollection2;
		private DevExpress.XtraGrid.Columns.GridColumn gridColumn12;
	}
}
