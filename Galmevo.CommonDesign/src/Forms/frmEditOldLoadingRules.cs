/*
 * Edits a caller's ordered list of hole loading rules in a modal dialog, where each rule has a
 * description, a loading drawn in the chart and a list of conditions. Execute opens an undo
 * transaction, keeps a clone, hands the live rules object to the form and shows it; OK commits,
 * and any other result aborts the transaction and copies the clone back. Inside the form,
 * gridOldRules is bound to the rules list, and focus changes there drive _SelectedRule, the
 * chart's loading and the conditions grid. UpdateRuleTable and UpdateConditionTable resync the
 * grids and button states after each edit. Each edit handler sets _Updated, which FormClosing
 * checks before a cancel throws the changes away.
 */
using System;
using System.Data;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using Galmevo.CommonDesign.Controls;
using Galmevo.CommonDesign.Properties;
using QuateLio;
using static QuateLio.UndoManager;
using Galmevo.RMLibrary.Forms;
using Galmevo.EVLibrary;
using Calnoza.WinForms;

using DevExpress.XtraGrid.Views.Base;

namespace Galmevo.CommonDesign.Forms
{
	/// <summary>
	/// Summary description for frmEditOldLoadingRules.
	/// </summary>
	public class frmEditOldLoadingRules : DevExpress.XtraEditors.XtraForm, IFormTranslationCheck
	{
		/// <summary>
		/// The caller's own rules object, not a copy, so every handler's change is live until
		/// Execute restores the clone on cancel.
		/// </summary>
		private OldHoleLoadingRules	_LoadingRules;
		/// <summary>
		/// When true, Shown disables the edit buttons and btnEditLoading passes flag 1 to the
		/// loading editor; the rules object itself is not locked.
		/// </summary>
		private bool				_ReadOnly;
		private UserInterfacePrefsMgr _UIPrefs;
		/// <summary>
		/// Preferred loading values; gridView1_FocusedRowChanged writes each one into the focused
		/// rule's loading only when it is above zero, so the default -1 and also 0 leave the
		/// loading alone.
		/// </summary>
		private double				_PreferedDia;
		private double				_PreferedLength;
		private double				_PreferedGrade;
		/// <summary>
		/// Set by every handler that changes the rules; FormClosing reads it to decide whether to
		/// ask before cancelling.
		/// </summary>
		private bool				_Updated;
		/// <summary>
		/// Set by ShowTranslationView so that Shown skips analytics, preference bindings and
		/// read-only setup.
		/// </summary>
		private bool				_TransCheck;

		#region dialog options

		/// <summary>
		/// Matches the readOnly argument of Execute: true opens the dialog read-only, false opens
		/// it for editing.
		/// </summary>
		public const bool	OPTION_READONLY = true;
		public const bool	OPTION_EDITABLE = false;

		#endregion

		/// <summary>
		/// Designer container released in Dispose.
		/// </summary>
		private System.ComponentModel.IContainer components;
		/// <summary>
		/// Shows the loading of the selected rule; null when no rule is focused, which also hides
		/// btnCopyClipboard.
		/// </summary>
		private LoadingChart loadingChart1;
		private DevExpress.XtraEditors.LabelControl labelControl1;
		/// <summary>
		/// Bound to _LoadingRules.Rules in Load; its only column shows each rule's Description,
		/// capped at 50 characters by repositoryItemTextEdit1.
		/// </summary>
		private DevExpress.XtraGrid.GridControl		gridOldRules;
		private DevExpress.XtraGrid.Views.Grid.GridView gridView1;
		private DevExpress.XtraEditors.SimpleButton btnNewRule;
		private DevExpress.XtraEditors.SimpleButton	btnEditRule;
		private DevExpress.XtraEditors.SimpleButton	btnDeleteRule;
		private DevExpress.XtraEditors.SimpleButton	btnMoveUp;
		private DevExpress.XtraEditors.SimpleButton	btnMoveDown;
		private DevExpress.XtraEditors.LabelControl labelControl2;
		private DevExpress.XtraEditors.SimpleButton	btnNewCondition;
		private DevExpress.XtraEditors.SimpleButton editCondition;
		private DevExpress.XtraEditors.SimpleButton btnDeleteCondition;
		private DevExpress.XtraEditors.SimpleButton btnOK;
		private DevExpress.XtraEditors.SimpleButton btnCancel;
		private DevExpress.XtraEditors.SimpleButton btnTest;
		private DevExpress.XtraEditors.SimpleButton btnOptions;
		private DevExpress.XtraEditors.SimpleButton btnEditLoading;
		private GridColumn		gridColumn1;
		/// <summary>
		/// Bound to the Conditions list of the focused rule by UpdateConditionTable, showing each
		/// condition's DisplayCondition; it is not editable in place.
		/// </summary>
		private DevExpress.XtraGrid.GridControl		gridOldConditions;
		private DevExpress.XtraGrid.Views.Grid.GridView gridView2;
		private DevExpress.XtraGrid.Columns.GridColumn gridColumn2;
		private DevExpress.XtraEditors.SimpleButton btnLoad;
		private DevExpress.XtraEditors.SimpleButton btnSave;
		private System.Windows.Forms.OpenFileDialog openFileLoading;
		private System.Windows.Forms.SaveFileDialog saveFileLoading;
		private DevExpress.XtraEditors.SimpleButton btnClear;
		private DevExpress.XtraEditors.Repository.RepositoryItemTextEdit repositoryItemTextEdit1;
		private DevExpress.XtraEditors.SimpleButton btnCopyClipboard;
		/// <summary>
		/// The init and profile pages are set PageVisible = false in InitializeComponent, so only
		/// the rules page is shown.
		/// </summary>
		private DevExpress.XtraTab.XtraTabControl xtraTabControl1;
		private DevExpress.XtraTab.XtraTabPage xTabRules;
		private DevExpress.XtraTab.XtraTabPage xTabInit;
		private DevExpress.XtraTab.XtraTabPage xTabProfile;
		private DevExpress.XtraEditors.CheckEdit chkUseInitRules;
		private DevExpress.XtraEditors.CheckEdit chkUseProfile;
		private DevExpress.XtraEditors.SimpleButton btnInitClear;
		private DevExpress.XtraEditors.LabelControl labelControl4;
		private DevExpress.XtraGrid.GridControl gridInitRules;
		private DevExpress.XtraGrid.Views.Grid.GridView gridView4;
		private DevExpress.XtraGrid.Columns.GridColumn gridColumn4;
		private DevExpress.XtraEditors.Repository.RepositoryItemTextEdit repositoryItemTextEdit2;
		private DevExpress.XtraEditors.SimpleButton btnInitNewRule;
		private DevExpress.XtraEditors.SimpleButton btnInitEditName;
		private DevExpress.XtraEditors.SimpleButton btnInitEdit;
		private DevExpress.XtraEditors.SimpleButton btnInitDelete;
		private DevExpress.XtraEditors.SimpleButton btnInitUp;
		private DevExpress.XtraEditors.SimpleButton btnInitDown;
		private DevExpress.XtraGrid.GridControl		gridInitConditions;
		private DevExpress.XtraGrid.Views.Grid.GridView gridView3;
		private DevExpress.XtraGrid.Columns.GridColumn gridColumn3;
		private DevExpress.XtraEditors.LabelControl labelControl3;
		private DevExpress.XtraEditors.SimpleButton btnInitNewCondition;
		private DevExpress.XtraEditors.SimpleButton btnInitDeleteCondition;
		private DevExpress.XtraEditors.SimpleButton btnInitEditCondition;
		private DevExpress.XtraEditors.SimpleButton btnProfileClear;
		private DevExpress.XtraEditors.LabelControl labelControl5;
		private DevExpress.XtraGrid.GridControl gridProfileRules;
		private DevExpress.XtraGrid.Views.Grid.GridView gridView5;
		private DevExpress.XtraGrid.Columns.GridColumn gridColumn5;
		private DevExpress.XtraEditors.Repository.RepositoryItemTextEdit repositoryItemTextEdit3;
		private DevExpress.XtraEditors.SimpleButton btnProfileNew;
		private DevExpress.XtraEditors.SimpleButton btnProfileName;
		private DevExpress.XtraEditors.SimpleButton btnEditProfileRule;
		private DevExpress.XtraEditors.SimpleButton btnProfileDelete;
		private DevExpress.XtraEditors.SimpleButton btnProfileUp;
		private DevExpress.XtraEditors.SimpleButton btnProfileDown;
		private DevExpress.XtraGrid.GridControl		gridProfileConditions;
		private DevExpress.XtraGrid.Views.Grid.GridView gridView6;
		private DevExpress.XtraGrid.Columns.GridColumn gridColumn6;
		private DevExpress.XtraEditors.LabelControl labelControl6;
		private DevExpress.XtraEditors.SimpleButton btnNewProfileCondition;
		private DevExpress.XtraEditors.SimpleButton btnDeleteProfileCondition;
		private DevExpress.XtraEditors.SimpleButton btnEditProfileCondition;
		private DevExpress.XtraEditors.SimpleButton btnSwap;

		//-------------------------------------------------------------------------------------

		#region Init dialog
        /// <summary>
        /// Edit old loading rules. Parameters with a value of -1 are not applied, only those with value > 0.
        /// </summary>
        /// <param name="owner">Parent window.</param>
        /// <param name="loadingRules">Loading rules to edit.</param>
        /// <param name="undoMgr">Undo Manager to mark and wrap changes.</param>
        /// <param name="readOnly">Is this a read only edit. If so no undo manager provided, loadingRules not updated.</param>
        /// <param name="preferedDia">The prefered dia to edit loadings with.</param>
        /// <param name="preferedLength">The prefered length to edit loadings with.</param>
        /// <param name="preferedGrade">The prefered grade to edit loadings with.</param>
        /// <returns>Retrun true if the dialog was accepted, else false.</returns>
		public static bool Execute( IWin32Window	owner,
									OldHoleLoadingRules	loadingRules,
									IUndoManager		undoMgr,
									bool				readOnly,
									double				preferedDia = -1,
									double				preferedLength = -1,
									double				preferedGrade = -1)
		{
			// The using block disposes the form on every return path, including both return
			// statements inside it.
			using( frmEditOldLoadingRules dlg = new frmEditOldLoadingRules())
			{
				// Do Undo and stuff
				if (! readOnly && undoMgr != null )
				{
					// The transaction is opened before the mark so that the marked state of
					// loadingRules is recorded inside this transaction.
					undoMgr.BeginTransaction( StrResources.Editloadingrules );
					// Nothing is opened in read-only mode or without an undo manager, and the
					// commit and abort below are guarded the same way.
					undoMgr.MarkForEditUndo( loadingRules );
				}

				// Copy in case of abort

				OldHoleLoadingRules origRules	= (OldHoleLoadingRules)loadingRules.Clone();

				// The form works directly on this object; the clone taken above is the only way
				// back to the state before the dialog opened.
				dlg._LoadingRules	= loadingRules;
				dlg._ReadOnly		= readOnly;
				dlg._PreferedDia	= preferedDia;
				dlg._PreferedLength = preferedLength;
				dlg._PreferedGrade	= preferedGrade;

				
				// OK comes from btnOK, whose DialogResult is OK; Cancel, Escape and the close box
				// all give other results and fall through to the abort.
				if( dlg.ShowDialog( owner ) == DialogResult.OK )
				{
                    // Committing leaves every change already made to loadingRules in place and
                    // returns them as one undoable step.
                    if( !readOnly && undoMgr != null )
					{
						//Commit undo.
						undoMgr.CommitTransaction();
					}

					//Return success.
					return true;
				}

				//Abort the transaction
				if( !readOnly )
				{
					// The abort restores the undo manager's state, and AssignData then copies the
					// clone back into the caller's object, so a cancelled edit leaves loadingRules
					// as it was before.
					if( undoMgr != null )
						undoMgr.AbortTransaction();
                    //Set back to cloned hole loading as we have restored.  Then if the user makes further changes the correct version will be copied to the undo manager.
                    loadingRules.AssignData(origRules, AssignDataType.ByReference);
                }
                
				// Return failure
				return false;
			}
		}
		#endregion

		//=====================================================================
		// Dialog window stuff
		// --------------

		#region Main dialog stuff
		private int _SelectedRule = -1;
		/// <summary>
		/// Persisted by _UIPrefs under the field names passed as strings in Shown, so renaming this
		/// or _FileName needs those strings changed too.
		/// </summary>
		private string _SearchDir = "";
		private string _FileName = "Save.rules";

		/// <summary>
		/// _UIPrefs is tied to this form for window position and remembered fields; Shown and Load
		/// register with it, and FormClosing saves it.
		/// </summary>
		public frmEditOldLoadingRules()
		{
			// Required designer variable.
			InitializeComponent();

			// Create the user interface preferences manager.
			_UIPrefs = new UserInterfacePrefsMgr(this);
		}

		/// <summary>
		/// Runs after Load has bound the grid, so the read-only changes here come after the first
		/// UpdateRuleTable has set the button states.
		/// </summary>
		private void frmEditOldLoadingRules_Shown(object sender, EventArgs e)
		{
			// Don't change focus if doing a translation check.
			if (_TransCheck)
				return;

			var analyticsSrc = SHOTPlus.Services.AnalyticsService.Instance;
			analyticsSrc.TrackFormView(this);

			//Add bindings.
			_UIPrefs.RememberProperty(this, "_SearchDir");
			// The remembered values are registered only after the early return, so a translation
			// check neither loads nor saves them.
			_UIPrefs.RememberProperty(this, "_FileName");

			// Set readonly
			if( _ReadOnly )
			{
				// Example: a dialog titled "Loading rules" becomes "Loading rules (Read only)"
				// using the localised resource string.
				this.Text			        += " (" + StrResources.Readonly + ")";

				// Disable Buttons
				btnNewRule.Enabled			= false;
				btnEditRule.Enabled			= false;
				btnDeleteRule.Enabled		= false;
				btnMoveDown.Enabled			= false;
				btnMoveUp.Enabled			= false;
				// The loading button stays enabled with a view caption, because
				// btnEditLoading_Click passes flag 1 so the loading can still be viewed.
				btnEditLoading.Text         = StrResources.Viewloading;
                btnNewCondition.Enabled		= false;
				editCondition.Enabled		= false;
				btnDeleteCondition.Enabled	= false;

                btnOptions.Visible	= false;
                btnLoad.Enabled		= false;
				btnClear.Enabled	= false;
				btnSwap.Enabled		= false;
				// Init rule.
				chkUseInitRules.Enabled		= false;
				btnInitClear.Enabled		= false;
				btnInitDelete.Enabled		= false;
				btnInitDeleteCondition.Enabled= false;
				btnInitDown.Enabled			= false;
				btnInitEdit.Enabled			= false;
				btnInitEditCondition.Enabled= false;
				btnInitEditName.Enabled		= false;
				btnInitNewCondition.Enabled	= false;
				btnInitNewRule.Enabled		= false;
				btnInitUp.Enabled			= false;

				// Profile Rule
				chkUseProfile.Enabled		= false;
				btnProfileClear.Enabled		= false;
				btnProfileDelete.Enabled	= false;
				btnProfileDown.Enabled		= false;
				btnProfileName.Enabled		= false;
				btnProfileNew.Enabled		= false;
				btnProfileUp.Enabled		= false;
				btnNewProfileCondition.Enabled	= false;
				btnEditProfileCondition.Enabled	= false;
				btnEditProfileRule.Enabled		= false;
				btnDeleteProfileCondition.Enabled= false;
			}
			loadingChart1.SetOptions( BlastContext.Context.SPDefaultValues.LoadingChartPrefs );

			// Update UI options.
			loadingChart1.UngassedCollarPosition	= LoadDiaShowPosition.DontShow;
			// This check runs after the read-only block, so the button is hidden if either
			// condition holds.
			if( !SPFeatures.AdvLoadingRules )
				btnOptions.Visible		= false;
		}

		/// <summary>
		/// Opens the application settings for the "OldHoleLoadingRules" section; it does not touch
		/// _LoadingRules.
		/// </summary>
		private void btnOptions_Click(object sender, EventArgs e)
		{
			AppSettingsMgr.EditData("OldHoleLoadingRules");
		}

		/// <summary>
		/// Clamps _SelectedRule into range, focuses that row, points the chart at its loading and
		/// rebuilds the conditions grid. Example with 3 rules: _SelectedRule 5 becomes 2 and -1
		/// becomes 0; with 0 rules it becomes -1 and the chart is cleared.
		/// </summary>
		private void UpdateRuleTable()
		{
			gridView1.RefreshData();

			// Select a default rule.
			if (_LoadingRules.Count == 0)
			{
				loadingChart1.Loading = null;
				_SelectedRule = -1;
				UpdateConditionTable();
			}
			else
			{
				if (_SelectedRule > _LoadingRules.Count - 1)
					_SelectedRule = _LoadingRules.Count - 1;
				if (_SelectedRule < 0 && _LoadingRules.Count > 0)
					_SelectedRule = 0;
			
				// Setting the focus may raise gridView1_FocusedRowChanged, which sets the chart
				// too; the lines below set it again from the same row.
				gridView1.FocusedRowHandle = gridView1.GetRowHandle( _SelectedRule );
				
				// int.MinValue is the grid's invalid row handle, and every handler here uses it to
				// mean no row is focused.
				if (gridView1.FocusedRowHandle == int.MinValue)
					loadingChart1.Loading = null;
				else
					loadingChart1.Loading = _LoadingRules.Rules[gridView1.GetDataSourceRowIndex(gridView1.FocusedRowHandle)].Loading;
			}

			// The rule buttons need at least one rule and an editable dialog; btnEditLoading only
			// needs a rule, since it also serves read-only viewing.
			btnEditRule.Enabled		= !_ReadOnly && _LoadingRules.Rules.Count > 0;
			btnDeleteRule.Enabled	= !_ReadOnly && _LoadingRules.Rules.Count > 0;
			btnMoveDown.Enabled		= !_ReadOnly && _LoadingRules.Rules.Count > 0;
			btnMoveUp.Enabled		= !_ReadOnly && _LoadingRules.Rules.Count > 0;
			btnEditLoading.Enabled	= ( _LoadingRules.Rules.Count > 0 );

			loadingChart1.Refresh();
			gridOldRules.Refresh();
			UpdateConditionTable();

			btnCopyClipboard.Visible = (loadingChart1.Loading != null);
		}

		/// <summary>
		/// Disables the three condition buttons first so every exit leaves them off unless a
		/// focused rule exists and the dialog is editable.
		/// </summary>
		private void UpdateConditionTable()
		{
			btnNewCondition.Enabled = false;
			editCondition.Enabled = false;
			btnDeleteCondition.Enabled = false;

			if (gridView1.FocusedRowHandle == int.MinValue)
			{
				gridOldConditions.DataSource = null;
				gridView2.RefreshData();
				return;
			}

			// The view's row handle is converted to the index in the Rules list; every handler
			// that touches a rule does this.
			int i = gridView1.GetDataSourceRowIndex( gridView1.FocusedRowHandle );

			gridOldConditions.DataSource = _LoadingRules.Rules[i].Conditions;
			gridView2.RefreshData();

			if (_LoadingRules.Count > 0)
			{
				btnNewCondition.Enabled = !_ReadOnly;
				// Edit and delete also need at least one condition; a new rule starts with none,
				// so only New is enabled for it.
				editCondition.Enabled = !_ReadOnly && _LoadingRules.Rules[i].Conditions.Count > 0;
				btnDeleteCondition.Enabled = !_ReadOnly && _LoadingRules.Rules[i].Conditions.Count > 0;
			}

			btnCopyClipboard.Visible = (loadingChart1.Loading != null);
		}

		/// <summary>
		/// No read-only check is made here; the button is disabled in Shown.
		/// </summary>
		private void btnNewRule_Click(object sender, EventArgs e)
		{
			// The new rule is appended, so the copy below still reads _SelectedRule as the rule
			// that was selected before the add.
			HoleLoadingRule rule = _LoadingRules.AddRule();
			rule.Description = StrResources.stNewRuleDescrirption;

			// Copy existing rule
			if (_SelectedRule > -1 && 
				MessageBoxEnh.Show( StrResources.stCopyNewRule,
									StrResources.stNewRule,
									MessageBoxButtons.YesNo,
									MessageBoxIcon.Question ) == DialogResult.Yes)
			{
				// Example: with rule 1 selected and Yes chosen, the new rule at index 3 of 4 takes
				// rule 1's data; with No it keeps only the default description.
				rule.AssignData(_LoadingRules.Rules[_SelectedRule], AssignDataType.ByReference);
			}

			// Edit the selection.
			_SelectedRule = _LoadingRules.Count - 1;
			UpdateRuleTable();
			_Updated = true;
		}

		/// <summary>
		/// Returns early when no rules were assigned, as when the form is shown through
		/// ShowTranslationView without Execute.
		/// </summary>
		private void frmEditOldLoadingRules_Load(object sender, EventArgs e)
		{
			if (_LoadingRules == null)
				return;
			_UIPrefs.RememberForm( UIPrefsFormResize.SizeAndLocation);
			gridOldRules.DataSource	= _LoadingRules.Rules;

			UpdateRuleTable();
		}

		/// <summary>
		/// Example: the rule at index 2 moves to 1 and _SelectedRule follows it, so UpdateRuleTable
		/// keeps the moved rule focused; when MoveUp returns false the selection stays where it is.
		/// </summary>
		private void btnMoveUp_Click(object sender, EventArgs e)
		{
            if ( gridView1.FocusedRowHandle == int.MinValue)
				return;

			int i = gridView1.GetDataSourceRowIndex( gridView1.FocusedRowHandle );

			if( _LoadingRules.MoveUp( i ) )
			{
				_SelectedRule = i - 1;
				UpdateRuleTable();
			}
			_Updated = true;
		}

		private void btnMoveDown_Click(object sender, EventArgs e)
		{
			if ( gridView1.FocusedRowHandle == int.MinValue)
				return;

            int i = gridView1.GetDataSourceRowIndex(gridView1.FocusedRowHandle);

			// Unlike btnMoveUp_Click, _Updated is set only when MoveDown reports that the rule
			// moved.
			if( _LoadingRules.MoveDown( i ) )
			{
				_SelectedRule = i + 1;
				UpdateRuleTable();
				_Updated = true;
			}
		}

		private void btnEditRule_Click(object sender, EventArgs e)
		{
			if ( gridView1.FocusedRowHandle == int.MinValue)
			{
				return;
			}
			string	name = _LoadingRules.Rules[gridView1.GetDataSourceRowIndex(gridView1.FocusedRowHandle)].Description;

			// The name dialog edits a copy passed by ref; the rule's Description changes only when
			// the dialog returns true.
			if( frmEditLoadingNameDlg.Execute( this, ref name ) )
			{
				_LoadingRules.Rules[gridView1.GetDataSourceRowIndex(gridView1.FocusedRowHandle)].Description = name;
				UpdateRuleTable();
				_Updated = true;
			}
		}

		private void btnDeleteRule_Click(object sender, EventArgs e)
		{
			if ( gridView1.FocusedRowHandle == int.MinValue)
			{
				return;
			}
			if (DevExpress.XtraEditors.XtraMessageBox.Show(StrResources.stConfirmDelete, StrResources.stConfirmation,
				MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.Yes)
			{
				// The index is read after the confirmation, and UpdateRuleTable then clamps the
				// selection. Example: deleting index 2 of 3 leaves _SelectedRule 2 above Count - 1
				// = 1, so it becomes 1.
				int hit = gridView1.GetDataSourceRowIndex(gridView1.FocusedRowHandle);
				if( _LoadingRules.DeleteRule( hit ) )
				{
					UpdateRuleTable();
					_Updated = true;
				}
			}
		}

		private void btnEditLoading_Click(object sender, EventArgs e)
		{
			if (gridView1.FocusedRowHandle == int.MinValue)
			{
				return; // nothing to edit
			}
			
			int hit = gridView1.GetDataSourceRowIndex(gridView1.FocusedRowHandle);

			// Builds the flag word passed to the loading editor. The underground base 480 already
			// holds the bits of 256 and 384, so there only 512 and 1 change it. Example: not
			// underground, with every feature on and read-only, gives 2048|256|512|384|1 = 2945;
			// underground with the same settings gives 480|512|1 = 993.
			int		options = 2048;
			if( SPFeatures.Variant == SPFeatures.SPVariant.Underground )
				options = 480;
			if( SPFeatures.AdvLoadingRules )
				options	|= 256;
			if( SPFeatures.UseMWD )
				options |= 512;
			if( SPFeatures.UseHorizons )
				options |= 384;
			if( _ReadOnly )
				options |= 1;

			if( frmEditLoadingDlg.Execute( this,
											_LoadingRules.Rules[hit].Loading,
											options,
											null, //No products list, not required for Old Rules.
											_LoadingRules.Rules[hit].Description,
											null))
			{
				_Updated = true;
			}
			// loadingChart1 holds this same Loading object, so a refresh is enough to draw any
			// change and runs whatever the dialog returned.
			loadingChart1.Refresh();
		}

		/// <summary>
		/// Tracks the focused row in _SelectedRule, writes each preferred value above zero into
		/// that rule's loading, then shows it and rebuilds the conditions grid.
		/// </summary>
		private void gridView1_FocusedRowChanged(object sender, DevExpress.XtraGrid.Views.Base.FocusedRowChangedEventArgs e)
		{
			if ( e.FocusedRowHandle != int.MinValue)
			{
				_SelectedRule = gridView1.GetDataSourceRowIndex(e.FocusedRowHandle);
				
				if (_SelectedRule > -1 && _SelectedRule < _LoadingRules.Rules.Count)
				{
					// These writes change the rule's stored loading whenever a row gets focus, so
					// the chart and later edits start from the preferred diameter, grade and
					// length.
					if( _PreferedDia > 0.0f )
						_LoadingRules.Rules[_SelectedRule].Loading.Diameter	= _PreferedDia;
					if( _PreferedGrade > 0.0f )
						_LoadingRules.Rules[_SelectedRule].Loading.Grade		= _PreferedGrade;
					if( _PreferedLength > 0.0f )
						_LoadingRules.Rules[_SelectedRule].Loading.Length		= _PreferedLength;
					loadingChart1.Loading = _LoadingRules.Rules[_SelectedRule].Loading;
				}
				else
					loadingChart1.Loading = null;
			}
			else
				loadingChart1.Loading = null;

			loadingChart1.Refresh();
			UpdateConditionTable();
		}

		private void btnNewCondition_Click(object sender, EventArgs e)
		{
			if ( gridView1.FocusedRowHandle == int.MinValue)
			{
				return;
			}

			// Get the details.
			string			description = "";
			// Defaults for a new condition: hole length, greater than, empty search value; the
			// returned description is not passed to AddCondition.
			string			search		= "";
			RuleDataValue	valueType	= RuleDataValue.HoleLength;
			RuleCondition	condition	= RuleCondition.rcGreaterThan;

			if( frmEditLoadingDecisionDlg.Execute( this, ref description, ref valueType, ref condition, ref search, false) )
			{
				_LoadingRules.Rules[gridView1.GetDataSourceRowIndex(gridView1.FocusedRowHandle)].AddCondition( valueType, condition, search );
				UpdateConditionTable();
				_Updated = true;
			}
		}

		/// <summary>
		/// Edits the condition focused in gridView2 of the rule in _SelectedRule; values are
		/// written back only if the decision dialog returns true.
		/// </summary>
		private void editCondition_Click(object sender, EventArgs e)
		{
			if ( gridView2.FocusedRowHandle == int.MinValue || _SelectedRule >= _LoadingRules.Count)
			{
				return;
			}

			// Find it
			int	index = gridView2.GetDataSourceRowIndex(gridView2.FocusedRowHandle);
			// Starts empty because conditions do not store a description; the edited description
			// is discarded.
			string description	= "";
			string value		= _LoadingRules.Rules[_SelectedRule].Conditions[index].Value;
			RuleDataValue valueType		= _LoadingRules.Rules[_SelectedRule].Conditions[index].DataValueType;
			RuleCondition condition		= _LoadingRules.Rules[_SelectedRule].Conditions[index].ConditionType;

			if( frmEditLoadingDecisionDlg.Execute( this, ref description, ref valueType, ref condition, ref value, false) )
			{
				_LoadingRules.Rules[_SelectedRule].Conditions[index].Value			= value;
				_LoadingRules.Rules[_SelectedRule].Conditions[index].ConditionType	= condition;
				_LoadingRules.Rules[_SelectedRule].Conditions[index].DataValueType	= valueType;

				UpdateConditionTable();
				_Updated = true;
			}
		}

		private void btnDeleteCondition_Click(object sender, EventArgs e)
		{
			// The same guard as editCondition_Click: a focused condition and a _SelectedRule below
			// the rule count.
			if ( gridView2.FocusedRowHandle == int.MinValue || _SelectedRule >= _LoadingRules.Count)
			{
				return;
			}
			if( _LoadingRules.Rules[_SelectedRule].DeleteCondition( gridView2.GetDataSourceRowIndex(gridView2.FocusedRowHandle) ) )
			{
				UpdateConditionTable();
				_Updated = true;
			}
		}

		private void btnTest_Click(object sender, EventArgs e)
		{
			// Tests the whole rule set against the preferred values; it does not set _Updated.
			frmTestRulesDlg.Execute( this, _LoadingRules, _PreferedDia, _PreferedLength, _PreferedGrade );
		}

		/// <summary>
		/// The chosen folder and file name are stored before saving, so the next open or save
		/// dialog starts there.
		/// </summary>
		private void btnSave_Click(object sender, EventArgs e)
		{
			if( !String.IsNullOrEmpty(_SearchDir) )
				saveFileLoading.InitialDirectory	= _SearchDir;
			saveFileLoading.FileName				= _FileName;

			if( saveFileLoading.ShowDialog(this) == DialogResult.OK )
			{
				_SearchDir	= System.IO.Path.GetDirectoryName( saveFileLoading.FileName );
				_FileName	= System.IO.Path.GetFileName( saveFileLoading.FileName );

				_LoadingRules.SaveToFile( saveFileLoading.FileName, BlastContext.Context.Resources );
			}
		}

		/// <summary>
		/// After loading, DataSource is reassigned from Rules and refreshed, so the grid shows
		/// whatever list Rules holds after the load.
		/// </summary>
		private void btnLoad_Click(object sender, EventArgs e)
		{
			if( !String.IsNullOrEmpty(_SearchDir) )
				openFileLoading.InitialDirectory	= _SearchDir;
			openFileLoading.FileName				= _FileName;

			if( openFileLoading.ShowDialog(this) == DialogResult.OK )
			{
				_SearchDir	= System.IO.Path.GetDirectoryName( openFileLoading.FileName );
				_FileName	= System.IO.Path.GetFileName( openFileLoading.FileName );

				_LoadingRules.LoadFromFile( openFileLoading.FileName, BlastContext.Context.Resources );
				gridOldRules.DataSource = _LoadingRules.Rules;
                gridOldRules.RefreshDataSource();
				UpdateRuleTable();
				_Updated = true;
			}
		}

		/// <summary>
		/// Saves UI preferences on every close, then asks only if something changed and the result
		/// is Cancel; answering anything other than OK sets e.Cancel so the form stays open.
		/// </summary>
		private void frmEditOldLoadingRules_FormClosing(object sender, FormClosingEventArgs e)
		{
            if ( _LoadingRules == null)
                return;

			_UIPrefs.Save();

			// Check if the user wants to continue
			if (_Updated && DialogResult == DialogResult.Cancel)
			{
				if (MessageBoxEnh.Show(StrResources.YouAreClosing, StrResources.Editloadingrules,
					MessageBoxButtons.OKCancel, MessageBoxIcon.Question) != DialogResult.OK)
					e.Cancel = true;
			}
		}
		#endregion

		/// <summary>
		/// Clears every rule; UpdateRuleTable then finds Count 0, clears the chart and sets
		/// _SelectedRule to -1.
		/// </summary>
		private void btnClear_Click(object sender, EventArgs e)
		{
			_LoadingRules.Clear();
			gridOldRules.RefreshDataSource();
			UpdateRuleTable();
			_Updated = true;
		}

		#region IFormTranslationCheck Members

		/// <summary>
		/// Gets the number of translation views
		/// </summary>
		/// <returns>Views</returns>
		public int GetNumTranslationViews()
		{
			return 1;
		}

		/// <summary>
		/// Show translation view number..
		/// </summary>
		/// <param name="view">View</param>
		public void ShowTranslationView( int view )
		{
			// Shows the form modelessly with _TransCheck set, so Shown skips its setup and Load
			// returns early when no rules are assigned.
			_TransCheck	= true;
			Show();
		}

		#endregion

		private void btnCopyClipboard_Click(object sender, EventArgs e)
		{
			// Preference for metafile copy, supported by Word etc, but fall back
			// to bitmap copy in simple programs like WordPad
			try
			{
				loadingChart1.CopyMetafileToClipboard();
			}
			catch (Exception)
			{
				loadingChart1.CopyToClipboard();
			}
		}

		private void btnProfileClear_Click(object sender, EventArgs e)
		{

		}

		/// <summary>
		/// Swaps one product for another, in the focused rule or in all rules. The index defaults
		/// to 0, the first rule, when no row is focused, and -1 means every rule.
		/// </summary>
		private void btnSwap_Click(object sender, EventArgs e)
		{
			int ruleIndex = 0;

			// Use the focused rule, else the first rule.
			if (gridView1.FocusedRowHandle != int.MinValue)
			{
				ruleIndex = gridView1.GetDataSourceRowIndex(gridView1.FocusedRowHandle);
			}

			string sourceProduct;
			string targetProduct;
			bool allRules;
			if (frmSwapProducts.Execute(this, BlastContext.Context.PickLists, out sourceProduct, out targetProduct, out allRules))
			{
				//Ensure that a valid rule index is passed. If all rules are to be replaced, then the index is set to -1.
				if (allRules)
				{
					ruleIndex = -1;
				}
				_LoadingRules.SwapProducts(sourceProduct, targetProduct, ruleIndex);

				// Only the chart is refreshed, since product names are part of the loadings and
				// not the rule descriptions in the grid.
				loadingChart1.Refresh();
				_Updated = true;
			}
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Releases designer components only on an explicit Dispose, not from a finalizer, then
			// lets the form release its own resources.
			if( disposing && components != null )
			{
				components.Dispose();
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmEditOldLoadingRules));
			this.loadingChart1 = new Galmevo.CommonDesign.Controls.LoadingChart();
			this.btnCopyClipboard = new DevExpress.XtraEditors.SimpleButton();
			this.labelControl1 = new DevExpress.XtraEditors.LabelControl();
			this.gridOldRules = new DevExpress.XtraGrid.GridControl();
			this.gridView1 = new DevExpress.XtraGrid.Views.Grid.GridView();
			this.gridColumn1 = new DevExpress.XtraGrid.Columns.GridColumn();
			this.repositoryItemTextEdit1 = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
			this.btnNewRule = new DevExpress.XtraEditors.SimpleButton();
			this.btnEditRule = new DevExpress.XtraEditors.SimpleButton();
			this.btnDeleteRule = new DevExpress.XtraEditors.SimpleButton();
			this.btnMoveUp = new DevExpress.XtraEditors.SimpleButton();
			this.btnMoveDown = new DevExpress.XtraEditors.SimpleButton();
			this.labelControl2 = new DevExpress.XtraEditors.LabelControl();
			this.btnNewCondition = new DevExpress.XtraEditors.SimpleButton();
			this.editCondition = new DevExpress.XtraEditors.SimpleButton();
			this.btnDeleteCondition = new DevExpress.XtraEditors.SimpleButton();
			this.btnOK = new DevExpress.XtraEditors.SimpleButton();
			this.btnCancel = new DevExpress.XtraEditors.SimpleButton();
			this.btnTest = new DevExpress.XtraEditors.SimpleButton();
			this.btnOptions = new DevExpress.XtraEditors.SimpleButton();
			this.btnEditLoading = new DevExpress.XtraEditors.SimpleButton();
			this.gridOldConditions = new DevExpress.XtraGrid.GridControl();
			this.gridView2 = new DevExpress.XtraGrid.Views.Grid.GridView();
			this.gridColumn2 = new DevExpress.XtraGrid.Columns.GridColumn();
			this.btnLoad = new DevExpress.XtraEditors.SimpleButton();
			this.btnSave = new DevExpress.XtraEditors.SimpleButton();
			this.openFileLoading = new System.Windows.Forms.OpenFileDialog();
			this.saveFileLoading = new System.Windows.Forms.SaveFileDialog();
			this.btnClear = new DevExpress.XtraEditors.SimpleButton();
			this.xtraTabControl1 = new DevExpress.XtraTab.XtraTabControl();
			this.xTabRules = new DevExpress.XtraTab.XtraTabPage();
			this.btnSwap = new DevExpress.XtraEditors.SimpleButton();
			this.xTabInit = new DevExpress.XtraTab.XtraTabPage();
			this.btnInitClear = new DevExpress.XtraEditors.SimpleButton();
			this.labelControl4 = new DevExpress.XtraEditors.LabelControl();
			this.gridInitRules = new DevExpress.XtraGrid.GridControl();
			this.gridView4 = new DevExpress.XtraGrid.Views.Grid.GridView();
			this.gridColumn4 = new DevExpress.XtraGrid.Columns.GridColumn();
			this.repositoryItemTextEdit2 = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
			this.btnInitNewRule = new DevExpress.XtraEditors.SimpleButton();
			this.btnInitEditName = new DevExpress.XtraEditors.SimpleButton();
			this.btnInitEdit = new DevExpress.XtraEditors.SimpleButton();
			this.btnInitDelete = new DevExpress.XtraEditors.SimpleButton();
			this.btnInitUp = new DevExpress.XtraEditors.SimpleButton();
			this.btnInitDown = new DevExpress.XtraEditors.SimpleButton();
			this.gridInitConditions = new DevExpress.XtraGrid.GridControl();
			this.gridView3 = new DevExpress.XtraGrid.Views.Grid.GridView();
			this.gridColumn3 = new DevExpress.XtraGrid.Columns.GridColumn();
			this.labelControl3 = new DevExpress.XtraEditors.LabelControl();
			this.btnInitNewCondition = new DevExpress.XtraEditors.SimpleButton();
			this.btnInitDeleteCondition = new DevExpress.XtraEditors.SimpleButton();
			this.btnInitEditCondition = new DevExpress.XtraEditors.SimpleButton();
			this.chkUseInitRules = new DevExpress.XtraEditors.CheckEdit();
			this.xTabProfile = new DevExpress.XtraTab.XtraTabPage();
			this.btnProfileClear = new DevExpress.XtraEditors.SimpleButton();
			this.labelControl5 = new DevExpress.XtraEditors.LabelControl();
			this.gridProfileRules = new DevExpress.XtraGrid.GridControl();
			this.gridView5 = new DevExpress.XtraGrid.Views.Grid.GridView();
			this.gridColumn5 = new DevExpress.XtraGrid.Columns.GridColumn();
			this.repositoryItemTextEdit3 = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
			this.btnProfileNew = new DevExpress.XtraEditors.SimpleButton();
			this.btnProfileName = new DevExpress.XtraEditors.SimpleButton();
			this.btnEditProfileRule = new DevExpress.XtraEditors.SimpleButton();
			this.btnProfileDelete = new DevExpress.XtraEditors.SimpleButton();
			this.btnProfileUp = new DevExpress.XtraEditors.SimpleButton();
			this.btnProfileDown = new DevExpress.XtraEditors.SimpleButton();
			this.gridProfileConditions = new DevExpress.XtraGrid.GridControl();
			this.gridView6 = new DevExpress.XtraGrid.Views.Grid.GridView();
			this.gridColumn6 = new DevExpress.XtraGrid.Columns.GridColumn();
			this.labelControl6 = new DevExpress.XtraEditors.LabelControl();
			this.btnNewProfileCondition = new DevExpress.XtraEditors.SimpleButton();
			this.btnDeleteProfileCondition = new DevExpress.XtraEditors.SimpleButton();
			this.btnEditProfileCondition = new DevExpress.XtraEditors.SimpleButton();
			this.chkUseProfile = new DevExpress.XtraEditors.CheckEdit();
			this.loadingChart1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.gridOldRules)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.gridView1)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEdit1)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.gridOldConditions)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.gridView2)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.xtraTabControl1)).BeginInit();
			this.xtraTabControl1.SuspendLayout();
			this.xTabRules.SuspendLayout();
			this.xTabInit.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.gridInitRules)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.gridView4)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEdit2)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.gridInitConditions)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.gridView3)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.chkUseInitRules.Properties)).BeginInit();
			this.xTabProfile.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.gridProfileRules)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.gridView5)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEdit3)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.gridProfileConditions)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.gridView6)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.chkUseProfile.Properties)).BeginInit();
			this.SuspendLayout();
			// 
			// loadingChart1
			// 
			resources.ApplyResources(this.loadingChart1, "loadingChart1");
			this.loadingChart1.Controls.Add(this.btnCopyClipboard);
			this.loadingChart1.DepthPosition = Galmevo.CommonDesign.Controls.LoadDiaShowPosition.ShowOnLeft;
			this.loadingChart1.ExplDataPosition = Galmevo.CommonDesign.Controls.LoadDiaShowPosition.ShowOnRight;
			this.loadingChart1.HoleID = null;
			this.loadingChart1.ISDataPosition = Galmevo.CommonDesign.Controls.LoadDiaShowPosition.ShowOnLeft;
			this.loadingChart1.Loading = null;
			this.loadingChart1.Name = "loadingChart1";
			this.loadingChart1.Printing = false;
			this.loadingChart1.Reporting = false;
			this.loadingChart1.ShowDiameter = true;
			this.loadingChart1.ShowExpl = true;
			this.loadingChart1.ShowHoleID = true;
			this.loadingChart1.ShowIS = true;
			this.loadingChart1.ShowInitiatorDepth = true;
			this.loadingChart1.ShowWater = true;
			this.loadingChart1.WaterAmt = 0D;
			// 
			// btnCopyClipboard
			// 
			resources.ApplyResources(this.btnCopyClipboard, "btnCopyClipboard");
			this.btnCopyClipboard.Image = global::Galmevo.CommonDesign.Properties.Resources.OR2746_icons_Copy;
			this.btnCopyClipboard.Name = "btnCopyClipboard";
			this.btnCopyClipboard.Click += new System.EventHandler(this.btnCopyClipboard_Click);
			// 
			// labelControl1
			// 
			resources.ApplyResources(this.labelControl1, "labelControl1");
			this.labelControl1.Name = "labelControl1";
			// 
			// gridOldRules
			// 
			resources.ApplyResources(this.gridOldRules, "gridOldRules");
			this.gridOldRules.MainView = this.gridView1;
			this.gridOldRules.Name = "gridOldRules";
			this.gridOldRules.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
			this.repositoryItemTextEdit1});
			this.gridOldRules.TabStop = false;
			this.gridOldRules.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
			this.gridView1});
			// 
			// gridView1
			// 
			this.gridView1.Appearance.FocusedCell.BackColor = ((System.Drawing.Color)(resources.GetObject("gridView1.Appearance.FocusedCell.BackColor")));
			this.gridView1.Appearance.FocusedCell.Options.UseBackColor = true;
			this.gridView1.Appearance.FocusedRow.BackColor = ((System.Drawing.Color)(resources.GetObject("gridView1.Appearance.FocusedRow.BackColor")));
			this.gridView1.Appearance.FocusedRow.ForeColor = ((System.Drawing.Color)(resources.GetObject("gridView1.Appearance.FocusedRow.ForeColor")));
			this.gridView1.Appearance.FocusedRow.Options.UseBackColor = true;
			this.gridView1.Appearance.HideSelectionRow.BackColor = ((System.Drawing.Color)(resources.GetObject("gridView1.Appearance.HideSelectionRow.BackColor")));
			this.gridView1.Appearance.HideSelectionRow.ForeColor = ((System.Drawing.Color)(resources.GetObject("gridView1.Appearance.HideSelectionRow.ForeColor")));
			this.gridView1.Appearance.HideSelectionRow.Options.UseBackColor = true;
			this.gridView1.Appearance.SelectedRow.BackColor = ((System.Drawing.Color)(resources.GetObject("gridView1.Appearance.SelectedRow.BackColor")));
			this.gridView1.Appearance.SelectedRow.Options.UseBackColor = true;
			this.gridView1.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
			this.gridColumn1});
			this.gridView1.FocusRectStyle = DevExpress.XtraGrid.Views.Grid.DrawFocusRectStyle.None;
			this.gridView1.GridControl = this.gridOldRules;
			this.gridView1.Name = "gridView1";
			this.gridView1.OptionsBehavior.AutoPopulateColumns = false;
			this.gridView1.OptionsBehavior.FocusLeaveOnTab = true;
			this.gridView1.OptionsCustomization.AllowColumnMoving = false;
			this.gridView1.OptionsCustomization.AllowColumnResizing = false;
			this.gridView1.OptionsCustomization.AllowFilter = false;
			this.gridView1.OptionsCustomization.AllowGroup = false;
			this.gridView1.OptionsCustomization.AllowSort = false;
			this.gridView1.OptionsSelection.UseIndicatorForSelection = false;
			this.gridView1.OptionsView.ShowDetailButtons = false;
			this.gridView1.OptionsView.ShowGroupPanel = false;
			this.gridView1.OptionsView.ShowIndicator = false;
			this.gridView1.OptionsView.ShowButtonMode = DevExpress.XtraGrid.Views.Base.ShowButtonModeEnum.ShowOnlyInEditor;
			this.gridView1.FocusedRowChanged += new DevExpress.XtraGrid.Views.Base.FocusedRowChangedEventHandler(this.gridView1_FocusedRowChanged);
			// 
			// gridColumn1
			// 
			resources.ApplyResources(this.gridColumn1, "gridColumn1");
			this.gridColumn1.ColumnEdit = this.repositoryItemTextEdit1;
			this.gridColumn1.FieldName = "Description";
			this.gridColumn1.Name = "gridColumn1";
			// 
			// repositoryItemTextEdit1
			// 
			resources.ApplyResources(this.repositoryItemTextEdit1, "repositoryItemTextEdit1");
			this.repositoryItemTextEdit1.MaxLength = 50;
			this.repositoryItemTextEdit1.Name = "repositoryItemTextEdit1";
			// 
			// btnNewRule
			// 
			resources.ApplyResources(this.btnNewRule, "btnNewRule");
			this.btnNewRule.Name = "btnNewRule";
			this.btnNewRule.Click += new System.EventHandler(this.btnNewRule_Click);
			// 
			// btnEditRule
			// 
			resources.ApplyResources(this.btnEditRule, "btnEditRule");
			this.btnEditRule.Name = "btnEditRule";
			this.btnEditRule.Click += new System.EventHandler(this.btnEditRule_Click);
			// 
			// btnDeleteRule
			// 
			resources.ApplyResources(this.btnDeleteRule, "btnDeleteRule");
			this.btnDeleteRule.Name = "btnDeleteRule";
			this.btnDeleteRule.Click += new System.EventHandler(this.btnDeleteRule_Click);
			// 
			// btnMoveUp
			// 
			resources.ApplyResources(this.btnMoveUp, "btnMoveUp");
			this.btnMoveUp.Name = "btnMoveUp";
			this.btnMoveUp.Click += new System.EventHandler(this.btnMoveUp_Click);
			// 
			// btnMoveDown
			// 
			resources.ApplyResources(this.btnMoveDown, "btnMoveDown");
			this.btnMoveDown.Name = "btnMoveDown";
			this.btnMoveDown.Click += new System.EventHandler(this.btnMoveDown_Click);
			// 
			// labelControl2
			// 
			resources.ApplyResources(this.labelControl2, "labelControl2");
			this.labelControl2.Name = "labelControl2";
			// 
			// btnNewCondition
			// 
			resources.ApplyResources(this.btnNewCondition, "btnNewCondition");
			this.btnNewCondition.Name = "btnNewCondition";
			this.btnNewCondition.Click += new System.EventHandler(this.btnNewCondition_Click);
			// 
			// editCondition
			// 
			resources.ApplyResources(this.editCondition, "editCondition");
			this.editCondition.Name = "editCondition";
			this.editCondition.Click += new System.EventHandler(this.editCondition_Click);
			// 
			// btnDeleteCondition
			// 
			resources.ApplyResources(this.btnDeleteCondition, "btnDeleteCondition");
			this.btnDeleteCondition.Name = "btnDeleteCondition";
			this.btnDeleteCondition.Click += new System.EventHandler(this.btnDeleteCondition_Click);
			// 
			// btnOK
			// 
			resources.ApplyResources(this.btnOK, "btnOK");
			this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.btnOK.Name = "btnOK";
			// 
			// btnCancel
			// 
			resources.ApplyResources(this.btnCancel, "btnCancel");
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Name = "btnCancel";
			// 
			// btnTest
			// 
			resources.ApplyResources(this.btnTest, "btnTest");
			this.btnTest.Name = "btnTest";
			this.btnTest.Click += new System.EventHandler(this.btnTest_Click);
			// 
			// btnOptions
			// 
			resources.ApplyResources(this.btnOptions, "btnOptions");
			this.btnOptions.Name = "btnOptions";
			this.btnOptions.Click += new System.EventHandler(this.btnOptions_Click);
			// 
			// btnEditLoading
			// 
			resources.ApplyResources(this.btnEditLoading, "btnEditLoading");
			this.btnEditLoading.Name = "btnEditLoading";
			this.btnEditLoading.Click += new System.EventHandler(this.btnEditLoading_Click);
			// 
			// gridOldConditions
			// 
			resources.ApplyResources(this.gridOldConditions, "gridOldConditions");
			this.gridOldConditions.MainView = this.gridView2;
			this.gridOldConditions.Name = "gridOldConditions";
			this.gridOldConditions.TabStop = false;
			this.gridOldConditions.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
			this.gridView2});
			// 
			// gridView2
			// 
			this.gridView2.Appearance.FocusedCell.BackColor = ((System.Drawing.Color)(resources.GetObject("gridView2.Appearance.FocusedCell.BackColor")));
			this.gridView2.Appearance.FocusedCell.Options.UseBackColor = true;
			this.gridView2.Appearance.FocusedRow.BackColor = ((System.Drawing.Color)(resources.GetObject("gridView2.Appearance.FocusedRow.BackColor")));
			this.gridView2.Appearance.FocusedRow.Options.UseBackColor = true;
			this.gridView2.Appearance.HideSelectionRow.BackColor = ((System.Drawing.Color)(resources.GetObject("gridView2.Appearance.HideSelectionRow.BackColor")));
			this.gridView2.Appearance.HideSelectionRow.Options.UseBackColor = true;
			this.gridView2.Appearance.SelectedRow.BackColor = ((System.Drawing.Color)(resources.GetObject("gridView2.Appearance.SelectedRow.BackColor")));
			this.gridView2.Appearance.SelectedRow.Options.UseBackColor = true;
			this.gridView2.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
			this.gridColumn2});
			this.gridView2.FocusRectStyle = DevExpress.XtraGrid.Views.Grid.DrawFocusRectStyle.None;
			this.gridView2.GridControl = this.gridOldConditions;
			this.gridView2.Name = "gridView2";
			this.gridView2.OptionsBehavior.AutoPopulateColumns = false;
			this.gridView2.OptionsBehavior.Editable = false;
			this.gridView2.OptionsBehavior.FocusLeaveOnTab = true;
			this.gridView2.OptionsCustomization.AllowColumnMoving = false;
			this.gridView2.OptionsCustomization.AllowColumnResizing = false;
			this.gridView2.OptionsCustomization.AllowFilter = false;
			this.gridView2.OptionsCustomization.AllowGroup = false;
			this.gridView2.OptionsCustomization.AllowSort = false;
			this.gridView2.OptionsView.ShowDetailButtons = false;
			this.gridView2.OptionsView.ShowGroupPanel = false;
			this.gridView2.OptionsView.ShowIndicator = false;
			// 
			// gridColumn2
			// 
			resources.ApplyResources(this.gridColumn2, "gridColumn2");
			this.gridColumn2.FieldName = "DisplayCondition";
			this.gridColumn2.Name = "gridColumn2";
			// 
			// btnLoad
			// 
			resources.ApplyResources(this.btnLoad, "btnLoad");
			this.btnLoad.Name = "btnLoad";
			this.btnLoad.Click += new System.EventHandler(this.btnLoad_Click);
			// 
			// btnSave
			// 
			resources.ApplyResources(this.btnSave, "btnSave");
			this.btnSave.Name = "btnSave";
			this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
			// 
			// openFileLoading
			// 
			this.openFileLoading.DefaultExt = "rules";
			this.openFileLoading.FileName = "openFileDialog";
			resources.ApplyResources(this.openFileLoading, "openFileLoading");
			// 
			// saveFileLoading
			// 
			this.saveFileLoading.DefaultExt = "RULES";
			resources.ApplyResources(this.saveFileLoading, "saveFileLoading");
			// 
			// btnClear
			// 
			resources.ApplyResources(this.btnClear, "btnClear");
			this.btnClear.Name = "btnClear";
			this.btnClear.Click += new System.EventHandler(this.btnClear_Click);
			// 
			// xtraTabControl1
			// 
			resources.ApplyResources(this.xtraTabControl1, "xtraTabControl1");
			this.xtraTabControl1.Name = "xtraTabControl1";
			this.xtraTabControl1.SelectedTabPage = this.xTabRules;
			this.xtraTabControl1.TabPages.AddRange(new DevExpress.XtraTab.XtraTabPage[] {
			this.xTabRules,
			this.xTabInit,
			this.xTabProfile});
			// 
			// xTabRules
			// 
			this.xTabRules.Controls.Add(this.btnSwap);
			this.xTabRules.Controls.Add(this.btnClear);
			this.xTabRules.Controls.Add(this.labelControl1);
			this.xTabRules.Controls.Add(this.gridOldRules);
			this.xTabRules.Controls.Add(this.btnNewRule);
			this.xTabRules.Controls.Add(this.gridOldConditions);
			this.xTabRules.Controls.Add(this.btnEditRule);
			this.xTabRules.Controls.Add(this.btnEditLoading);
			this.xTabRules.Controls.Add(this.btnDeleteRule);
			this.xTabRules.Controls.Add(this.btnMoveUp);
			this.xTabRules.Controls.Add(this.btnMoveDown);
			this.xTabRules.Controls.Add(this.labelControl2);
			this.xTabRules.Controls.Add(this.btnNewCondition);
			this.xTabRules.Controls.Add(this.btnDeleteCondition);
			this.xTabRules.Controls.Add(this.editCondition);
			this.xTabRules.Name = "xTabRules";
			resources.ApplyResources(this.xTabRules, "xTabRules");
			// 
			// btnSwap
			// 
			resources.ApplyResources(this.btnSwap, "btnSwap");
			this.btnSwap.Name = "btnSwap";
			this.btnSwap.Click += new System.EventHandler(this.btnSwap_Click);
			// 
			// xTabInit
			// 
			this.xTabInit.Controls.Add(this.btnInitClear);
			this.xTabInit.Controls.Add(this.labelControl4);
			this.xTabInit.Controls.Add(this.gridInitRules);
			this.xTabInit.Controls.Add(this.btnInitNewRule);
			this.xTabInit.Controls.Add(this.btnInitEditName);
			this.xTabInit.Controls.Add(this.btnInitEdit);
			this.xTabInit.Controls.Add(this.btnInitDelete);
			this.xTabInit.Controls.Add(this.btnInitUp);
			this.xTabInit.Controls.Add(this.btnInitDown);
			this.xTabInit.Controls.Add(this.gridInitConditions);
			this.xTabInit.Controls.Add(this.labelControl3);
			this.xTabInit.Controls.Add(this.btnInitNewCondition);
			this.xTabInit.Controls.Add(this.btnInitDeleteCondition);
			this.xTabInit.Controls.Add(this.btnInitEditCondition);
			this.xTabInit.Controls.Add(this.chkUseInitRules);
			this.xTabInit.Name = "xTabInit";
			this.xTabInit.PageVisible = false;
			resources.ApplyResources(this.xTabInit, "xTabInit");
			// 
			// btnInitClear
			// 
			resources.ApplyResources(this.btnInitClear, "btnInitClear");
			this.btnInitClear.Name = "btnInitClear";
			// 
			// labelControl4
			// 
			resources.ApplyResources(this.labelControl4, "labelControl4");
			this.labelControl4.Name = "labelControl4";
			// 
			// gridInitRules
			// 
			resources.ApplyResources(this.gridInitRules, "gridInitRules");
			this.gridInitRules.MainView = this.gridView4;
			this.gridInitRules.Name = "gridInitRules";
			this.gridInitRules.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
			this.repositoryItemTextEdit2});
			this.gridInitRules.TabStop = false;
			this.gridInitRules.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
			this.gridView4});
			// 
			// gridView4
			// 
			this.gridView4.Appearance.FocusedCell.BackColor = ((System.Drawing.Color)(resources.GetObject("gridView4.Appearance.FocusedCell.BackColor")));
			this.gridView4.Appearance.FocusedCell.Options.UseBackColor = true;
			this.gridView4.Appearance.FocusedRow.BackColor = ((System.Drawing.Color)(resources.GetObject("gridView4.Appearance.FocusedRow.BackColor")));
			this.gridView4.Appearance.FocusedRow.ForeColor = ((System.Drawing.Color)(resources.GetObject("gridView4.Appearance.FocusedRow.ForeColor")));
			this.gridView4.Appearance.FocusedRow.Options.UseBackColor = true;
			this.gridView4.Appearance.HideSelectionRow.BackColor = ((System.Drawing.Color)(resources.GetObject("gridView4.Appearance.HideSelectionRow.BackColor")));
			this.gridView4.Appearance.HideSelectionRow.ForeColor = ((System.Drawing.Color)(resources.GetObject("gridView4.Appearance.HideSelectionRow.ForeColor")));
			this.gridView4.Appearance.HideSelectionRow.Options.UseBackColor = true;
			this.gridView4.Appearance.SelectedRow.BackColor = ((System.Drawing.Color)(resources.GetObject("gridView4.Appearance.SelectedRow.BackColor")));
			this.gridView4.Appearance.SelectedRow.Options.UseBackColor = true;
			this.gridView4.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
			this.gridColumn4});
			this.gridView4.FocusRectStyle = DevExpress.XtraGrid.Views.Grid.DrawFocusRectStyle.None;
			this.gridView4.GridControl = this.gridInitRules;
			this.gridView4.Name = "gridView4";
			this.gridView4.OptionsBehavior.AutoPopulateColumns = false;
			this.gridView4.OptionsBehavior.FocusLeaveOnTab = true;
			this.gridView4.OptionsCustomization.AllowColumnMoving = false;
			this.gridView4.OptionsCustomization.AllowColumnResizing = false;
			this.gridView4.OptionsCustomization.AllowFilter = false;
			this.gridView4.OptionsCustomization.AllowGroup = false;
			this.gridView4.OptionsCustomization.AllowSort = false;
			this.gridView4.OptionsSelection.UseIndicatorForSelection = false;
			this.gridView4.OptionsView.ShowDetailButtons = false;
			this.gridView4.OptionsView.ShowGroupPanel = false;
			this.gridView4.OptionsView.ShowIndicator = false;
			this.gridView4.OptionsView.ShowButtonMode = DevExpress.XtraGrid.Views.Base.ShowButtonModeEnum.ShowOnlyInEditor;
			// 
			// gridColumn4
			// 
			resources.ApplyResources(this.gridColumn4, "gridColumn4");
			this.gridColumn4.ColumnEdit = this.repositoryItemTextEdit2;
			this.gridColumn4.FieldName = "Description";
			this.gridColumn4.Name = "gridColumn4";
			// 
			// repositoryItemTextEdit2
			// 
			resources.ApplyResources(this.repositoryItemTextEdit2, "repositoryItemTextEdit2");
			this.repositoryItemTextEdit2.MaxLength = 50;
			this.repositoryItemTextEdit2.Name = "repositoryItemTextEdit2";
			// 
			// btnInitNewRule
			// 
			resources.ApplyResources(this.btnInitNewRule, "btnInitNewRule");
			this.btnInitNewRule.Name = "btnInitNewRule";
			// 
			// btnInitEditName
			// 
			resources.ApplyResources(this.btnInitEditName, "btnInitEditName");
			this.btnInitEditName.Name = "btnInitEditName";
			// 
			// btnInitEdit
			// 
			resources.ApplyResources(this.btnInitEdit, "btnInitEdit");
			this.btnInitEdit.Name = "btnInitEdit";
			// 
			// btnInitDelete
			// 
			resources.ApplyResources(this.btnInitDelete, "btnInitDelete");
			this.btnInitDelete.Name = "btnInitDelete";
			// 
			// btnInitUp
			// 
			resources.ApplyResources(this.btnInitUp, "btnInitUp");
			this.btnInitUp.Name = "btnInitUp";
			// 
			// btnInitDown
			// 
			resources.ApplyResources(this.btnInitDown, "btnInitDown");
			this.btnInitDown.Name = "btnInitDown";
			// 
			// gridInitConditions
			// 
			resources.ApplyResources(this.gridInitConditions, "gridInitConditions");
			this.gridInitConditions.MainView = this.gridView3;
			this.gridInitConditions.Name = "gridInitConditions";
			this.gridInitConditions.TabStop = false;
			this.gridInitConditions.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
			this.gridView3});
			// 
			// gridView3
			// 
			this.gridView3.Appearance.FocusedCell.BackColor = ((System.Drawing.Color)(resources.GetObject("gridView3.Appearance.FocusedCell.BackColor")));
			this.gridView3.Appearance.FocusedCell.Options.UseBackColor = true;
			this.gridView3.Appearance.FocusedRow.BackColor = ((System.Drawing.Color)(resources.GetObject("gridView3.Appearance.FocusedRow.BackColor")));
			this.gridView3.Appearance.FocusedRow.Options.UseBackColor = true;
			this.gridView3.Appearance.HideSelectionRow.BackColor = ((System.Drawing.Color)(resources.GetObject("gridView3.Appearance.HideSelectionRow.BackColor")));
			this.gridView3.Appearance.HideSelectionRow.Options.UseBackColor = true;
			this.gridView3.Appearance.SelectedRow.BackColor = ((System.Drawing.Color)(resources.GetObject("gridView3.Appearance.SelectedRow.BackColor")));
			this.gridView3.Appearance.SelectedRow.Options.UseBackColor = true;
			this.gridView3.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
			this.gridColumn3});
			this.gridView3.FocusRectStyle = DevExpress.XtraGrid.Views.Grid.DrawFocusRectStyle.None;
			this.gridView3.GridControl = this.gridInitConditions;
			this.gridView3.Name = "gridView3";
			this.gridView3.OptionsBehavior.AutoPopulateColumns = false;
			this.gridView3.OptionsBehavior.Editable = false;
			this.gridView3.OptionsBehavior.FocusLeaveOnTab = true;
			this.gridView3.OptionsCustomization.AllowColumnMoving = false;
			this.gridView3.OptionsCustomization.AllowColumnResizing = false;
			this.gridView3.OptionsCustomization.AllowFilter = false;
			this.gridView3.OptionsCustomization.AllowGroup = false;
			this.gridView3.OptionsCustomization.AllowSort = false;
			this.gridView3.OptionsView.ShowDetailButtons = false;
			this.gridView3.OptionsView.ShowGroupPanel = false;
			this.gridView3.OptionsView.ShowIndicator = false;
			// 
			// gridColumn3
			// 
			resources.ApplyResources(this.gridColumn3, "gridColumn3");
			this.gridColumn3.FieldName = "DisplayCondition";
			this.gridColumn3.Name = "gridColumn3";
			// 
			// labelControl3
			// 
			resources.ApplyResources(this.labelControl3, "labelControl3");
			this.labelControl3.Name = "labelControl3";
			// 
			// btnInitNewCondition
			// 
			resources.ApplyResources(this.btnInitNewCondition, "btnInitNewCondition");
			this.btnInitNewCondition.Name = "btnInitNewCondition";
			// 
			// btnInitDeleteCondition
			// 
			resources.ApplyResources(this.btnInitDeleteCondition, "btnInitDeleteCondition");
			this.btnInitDeleteCondition.Name = "btnInitDeleteCondition";
			// 
			// btnInitEditCondition
			// 
			resources.ApplyResources(this.btnInitEditCondition, "btnInitEditCondition");
			this.btnInitEditCondition.Name = "btnInitEditCondition";
			// 
			// chkUseInitRules
			// 
			resources.ApplyResources(this.chkUseInitRules, "chkUseInitRules");
			this.chkUseInitRules.Name = "chkUseInitRules";
			this.chkUseInitRules.Properties.Caption = resources.GetString("chkUseInitRules.Properties.Caption");
			// 
			// xTabProfile
			// 
			this.xTabProfile.Controls.Add(this.btnProfileClear);
			this.xTabProfile.Controls.Add(this.labelControl5);
			this.xTabProfile.Controls.Add(this.gridProfileRules);
			this.xTabProfile.Controls.Add(this.btnProfileNew);
			this.xTabProfile.Controls.Add(this.btnProfileName);
			this.xTabProfile.Controls.Add(this.btnEditProfileRule);
			this.xTabProfile.Controls.Add(this.btnProfileDelete);
			this.xTabProfile.Controls.Add(this.btnProfileUp);
			this.xTabProfile.Controls.Add(this.btnProfileDown);
			this.xTabProfile.Controls.Add(this.gridProfileConditions);
			this.xTabProfile.Controls.Add(this.labelControl6);
			this.xTabProfile.Controls.Add(this.btnNewProfileCondition);
			this.xTabProfile.Controls.Add(this.btnDeleteProfileCondition);
			this.xTabProfile.Controls.Add(this.btnEditProfileCondition);
			this.xTabProfile.Controls.Add(this.chkUseProfile);
			this.xTabProfile.Name = "xTabProfile";
			this.xTabProfile.PageVisible = false;
			resources.ApplyResources(this.xTabProfile, "xTabProfile");
			// 
			// btnProfileClear
			// 
			resources.ApplyResources(this.btnProfileClear, "btnProfileClear");
			this.btnProfileClear.Name = "btnProfileClear";
			this.btnProfileClear.Click += new System.EventHandler(this.btnProfileClear_Click);
			// 
			// labelControl5
			// 
			resources.ApplyResources(this.labelControl5, "labelControl5");
			this.labelControl5.Name = "labelControl5";
			// 
			// gridProfileRules
			// 
			resources.ApplyResources(this.gridProfileRules, "gridProfileRules");
			this.gridProfileRules.MainView = this.gridView5;
			this.gridProfileRules.Name = "gridProfileRules";
			this.gridProfileRules.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
			this.repositoryItemTextEdit3});
			this.gridProfileRules.TabStop = false;
			this.gridProfileRules.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
			this.gridView5});
			// 
			// gridView5
			// 
			this.gridView5.Appearance.FocusedCell.BackColor = ((System.Drawing.Color)(resources.GetObject("gridView5.Appearance.FocusedCell.BackColor")));
			this.gridView5.Appearance.FocusedCell.Options.UseBackColor = true;
			this.gridView5.Appearance.FocusedRow.BackColor = ((System.Drawing.Color)(resources.GetObject("gridView5.Appearance.FocusedRow.BackColor")));
			this.gridView5.Appearance.FocusedRow.ForeColor = ((System.Drawing.Color)(resources.GetObject("gridView5.Appearance.FocusedRow.ForeColor")));
			this.gridView5.Appearance.FocusedRow.Options.UseBackColor = true;
			this.gridView5.Appearance.HideSelectionRow.BackColor = ((System.Drawing.Color)(resources.GetObject("gridView5.Appearance.HideSelectionRow.BackColor")));
			this.gridView5.Appearance.HideSelectionRow.ForeColor = ((System.Drawing.Color)(resources.GetObject("gridView5.Appearance.HideSelectionRow.ForeColor")));
			this.gridView5.Appearance.HideSelectionRow.Options.UseBackColor = true;
			this.gridView5.Appearance.SelectedRow.BackColor = ((System.Drawing.Color)(resources.GetObject("gridView5.Appearance.SelectedRow.BackColor")));
			this.gridView5.Appearance.SelectedRow.Options.UseBackColor = true;
			this.gridView5.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
			this.gridColumn5});
			this.gridView5.FocusRectStyle = DevExpress.XtraGrid.Views.Grid.DrawFocusRectStyle.None;
			this.gridView5.GridControl = this.gridProfileRules;
			this.gridView5.Name = "gridView5";
			this.gridView5.OptionsBehavior.AutoPopulateColumns = false;
			this.gridView5.OptionsBehavior.FocusLeaveOnTab = true;
			this.gridView5.OptionsCustomization.AllowColumnMoving = false;
			this.gridView5.OptionsCustomization.AllowColumnResizing = false;
			this.gridView5.OptionsCustomization.AllowFilter = false;
			this.gridView5.OptionsCustomization.AllowGroup = false;
			this.gridView5.OptionsCustomization.AllowSort = false;
			this.gridView5.OptionsSelection.UseIndicatorForSelection = false;
			this.gridView5.OptionsView.ShowDetailButtons = false;
			this.gridView5.OptionsView.ShowGroupPanel = false;
			this.gridView5.OptionsView.ShowIndicator = false;
			this.gridView5.OptionsView.ShowButtonMode = DevExpress.XtraGrid.Views.Base.ShowButtonModeEnum.ShowOnlyInEditor;
			// 
			// gridColumn5
			// 
			resources.ApplyResources(this.gridColumn5, "gridColumn5");
			this.gridColumn5.ColumnEdit = this.repositoryItemTextEdit3;
			this.gridColumn5.FieldName = "Description";
			this.gridColumn5.Name = "gridColumn5";
			// 
			// repositoryItemTextEdit3
			// 
			resources.ApplyResources(this.repositoryItemTextEdit3, "repositoryItemTextEdit3");
			this.repositoryItemTextEdit3.MaxLength = 50;
			this.repositoryItemTextEdit3.Name = "repositoryItemTextEdit3";
			// 
			// btnProfileNew
			// 
			resources.ApplyResources(this.btnProfileNew, "btnProfileNew");
			this.btnProfileNew.Name = "btnProfileNew";
			// 
			// btnProfileName
			// 
			resources.ApplyResources(this.btnProfileName, "btnProfileName");
			this.btnProfileName.Name = "btnProfileName";
			// 
			// btnEditProfileRule
			// 
			resources.ApplyResources(this.btnEditProfileRule, "btnEditProfileRule");
			this.btnEditProfileRule.Name = "btnEditProfileRule";
			// 
			// btnProfileDelete
			// 
			resources.ApplyResources(this.btnProfileDelete, "btnProfileDelete");
			this.btnProfileDelete.Name = "btnProfileDelete";
			// 
			// btnProfileUp
			// 
			resources.ApplyResources(this.btnProfileUp, "btnProfileUp");
			this.btnProfileUp.Name = "btnProfileUp";
			// 
			// btnProfileDown
			// 
			resources.ApplyResources(this.btnProfileDown, "btnProfileDown");
			this.btnProfileDown.Name = "btnProfileDown";
			// 
			// gridProfileConditions
			// 
			resources.ApplyResources(this.gridProfileConditions, "gridProfileConditions");
			this.gridProfileConditions.MainView = this.gridView6;
			this.gridProfileConditions.Name = "gridProfileConditions";
			this.gridProfileConditions.TabStop = false;
			this.gridProfileConditions.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
			this.gridView6});
			// 
			// gridView6
			// 
			this.gridView6.Appearance.FocusedCell.BackColor = ((System.Drawing.Color)(resources.GetObject("gridView6.Appearance.FocusedCell.BackColor")));
			this.gridView6.Appearance.FocusedCell.Options.UseBackColor = true;
			this.gridView6.Appearance.FocusedRow.BackColor = ((System.Drawing.Color)(resources.GetObject("gridView6.Appearance.FocusedRow.BackColor")));
			this.gridView6.Appearance.FocusedRow.Options.UseBackColor = true;
			this.gridView6.Appearance.HideSelectionRow.BackColor = ((System.Drawing.Color)(resources.GetObject("gridView6.Appearance.HideSelectionRow.BackColor")));
			this.gridView6.Appearance.HideSelectionRow.Options.UseBackColor = true;
			this.gridView6.Appearance.SelectedRow.BackColor = ((System.Drawing.Color)(resources.GetObject("gridView6.Appearance.SelectedRow.BackColor")));
			this.gridView6.Appearance.SelectedRow.Options.UseBackColor = true;
			this.gridView6.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
			this.gridColumn6});
			this.gridView6.FocusRectStyle = DevExpress.XtraGrid.Views.Grid.DrawFocusRectStyle.None;
			this.gridView6.GridControl = this.gridProfileConditions;
			this.gridView6.Name = "gridView6";
			this.gridView6.OptionsBehavior.AutoPopulateColumns = false;
			this.gridView6.OptionsBehavior.Editable = false;
			this.gridView6.OptionsBehavior.FocusLeaveOnTab = true;
			this.gridView6.OptionsCustomization.AllowColumnMoving = false;
			this.gridView6.OptionsCustomization.AllowColumnResizing = false;
			this.gridView6.OptionsCustomization.AllowFilter = false;
			this.gridView6.OptionsCustomization.AllowGroup = false;
			this.gridView6.OptionsCustomization.AllowSort = false;
			this.gridView6.OptionsView.ShowDetailButtons = false;
			this.gridView6.OptionsView.ShowGroupPanel = false;
			this.gridView6.OptionsView.ShowIndicator = false;
			// 
			// gridColumn6
			// 
			resources.ApplyResources(this.gridColumn6, "gridColumn6");
			this.gridColumn6.FieldName = "DisplayCondition";
			this.gridColumn6.Name = "gridColumn6";
			// 
			// labelControl6
			// 
			resources.ApplyResources(this.labelControl6, "labelControl6");
			this.labelControl6.Name = "labelControl6";
			// 
			// btnNewProfileCondition
			// 
			resources.ApplyResources(this.btnNewProfileCondition, "btnNewProfileCondition");
			this.btnNewProfileCondition.Name = "btnNewProfileCondition";
			// 
			// btnDeleteProfileCondition
			// 
			resources.ApplyResources(this.btnDeleteProfileCondition, "btnDeleteProfileCondition");
			this.btnDeleteProfileCondition.Name = "btnDeleteProfileCondition";
			// 
			// btnEditProfileCondition
			// 
			resources.ApplyResources(this.btnEditProfileCondition, "btnEditProfileCondition");
			this.btnEditProfileCondition.Name = "btnEditProfileCondition";
			// 
			// chkUseProfile
			// 
			resources.ApplyResources(this.chkUseProfile, "chkUseProfile");
			this.chkUseProfile.Name = "chkUseProfile";
			this.chkUseProfile.Properties.Caption = resources.GetString("chkUseProfile.Properties.Caption");
			// 
			// frmEditOldLoadingRules
			// 
			this.AcceptButton = this.btnOK;
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.btnCancel;
			this.Controls.Add(this.btnLoad);
			this.Controls.Add(this.btnSave);
			this.Controls.Add(this.btnOptions);
			this.Controls.Add(this.btnTest);
			this.Controls.Add(this.btnCancel);
			this.Controls.Add(this.btnOK);
			this.Controls.Add(this.loadingChart1);
			this.Controls.Add(this.xtraTabControl1);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "frmEditOldLoadingRules";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.frmEditOldLoadingRules_FormClosing);
			this.Load += new System.EventHandler(this.frmEditOldLoadingRules_Load);
			this.Shown += new System.EventHandler(this.frmEditOldLoadingRules_Shown);
			this.loadingChart1.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.gridOldRules)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.gridView1)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEdit1)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.gridOldConditions)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.gridView2)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.xtraTabControl1)).EndInit();
			this.xtraTabControl1.ResumeLayout(false);
			this.xTabRules.ResumeLayout(false);
			this.xTabRules.PerformLayout();
			this.xTabInit.ResumeLayout(false);
			this.xTabInit.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.gridInitRules)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.gridView4)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEdit2)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.gridInitConditions)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.gridView3)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.chkUseInitRules.Properties)).EndInit();
			this.xTabProfile.ResumeLayout(false);
			this.xTabProfile.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.gridProfileRules)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.gridView5)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEdit3)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.gridProfileConditions)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.gridView6)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.chkUseProfile.Properties)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion
	}
}
