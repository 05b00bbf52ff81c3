/*
 * Shows and edits the charge loading of one hole at a time in a blast, in a tool window tied to a
 * BaseTool. The hole combo lists every hole, and each change of its index goes through
 * cbxHoleID_SelectedIndexChanged to MoveToHole, which sets _Hole and refills the loading editor
 * and the value labels. The buttons change the current hole, or many holes, inside undo
 * transactions and then refresh the blast views. The form registers as an observer on Load and
 * unregisters only on the final close. Notifications rebuild the list or redisplay the current
 * hole.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using Calnoza.WinForms ;
using Galmevo.EVLibrary ;
using Galmevo.SPUground.Classes ;
using QuateLio;
using Galmevo.SPUground.Entities ;
using Galmevo.RMLibrary;
using Galmevo.CommonDesign;
using Galmevo.CommonDesign.Forms;
using Galmevo.SPReporting;
using Galmevo.WinForms;

namespace Galmevo.SPUground.Forms
{
    public partial class frmLoadingTool : XtraForm, INotifyObserver, IFormTranslationCheck
    {
        #region Locals

        /// <summary>
        /// Remembers the form's size and the editor's ExplChoices and ISChoices properties; saved
        /// only when the tool itself is closing.
        /// </summary>
        private UserInterfacePrefsMgr _UIPrefs = null;
        private SPUGBlast _Blast;
        private BaseTool _Tool;			// (used to check to see if form should be shown - i.e. to see if its close is the final one (not leaving app)
       
        /// <summary>
        /// Hole currently displayed; null until the first MoveToHole, and the single-hole buttons
        /// return early while it is null.
        /// </summary>
        private SPUGHole _Hole;
        /// <summary>
        /// Set by ShowTranslationView; while true, Load and FormClosing return at once, so the form
        /// can be shown without a blast.
        /// </summary>
        private bool _TransCheck;

        #endregion


        public frmLoadingTool()
        {
            InitializeComponent() ;

            _UIPrefs = new UserInterfacePrefsMgr( this ) ;
        }

        public frmLoadingTool(SPUGBlast blast, BaseTool tool) : this()
        {
            _Blast = blast ;
            _Tool = tool ;
        }

        /// <summary>
        /// The list must be filled before SelectedIndex is set, because setting the index raises
        /// SelectedIndexChanged, which calls MoveToHole. The form starts on the first selected
        /// blast item if it is a hole in the list, otherwise on the first list item.
        /// </summary>
        private void frmLoadingTool_Load(object sender, EventArgs e)
        {
            if( _Blast == null || _TransCheck )			// added the translation check
                return ;

            _UIPrefs.RememberForm( false ) ;
            _UIPrefs.RememberForm( UIPrefsFormResize.Both ) ;
            _UIPrefs.RememberProperty( ucLoadingEditor1, "ExplChoices" ) ;
            _UIPrefs.RememberProperty( ucLoadingEditor1, "ISChoices" ) ;

            // The four unit labels sit beside the four length values, so each shows the current
            // length unit.
            labelUnitStr1.Text = UnitsMgr.UnitStr(UnitType.Length);
            labelUnitStr2.Text = UnitsMgr.UnitStr(UnitType.Length);
            labelUnitStr3.Text = UnitsMgr.UnitStr(UnitType.Length);
            labelUnitStr4.Text = UnitsMgr.UnitStr(UnitType.Length);

            ucLoadingEditor1.SetOptions(_Blast.SPDefaultValues.LoadingChartPrefs);

            UpdateHoleList();

            // Null when nothing is selected or when the first selected item is not an SPUGHole.
            SPUGHole hole = _Blast.Selected().FirstOrDefault() as SPUGHole;
            if( hole != null )
            {
                int n = ListItemHelperBase<string, SPUGHole>.FindInList(cbxHoleID.Properties.Items, hole);
                if( n > -1 )
                    cbxHoleID.SelectedIndex = n;
                else
                    cbxHoleID.SelectedIndex = 0 ;
            }
            else
                cbxHoleID.SelectedIndex = 0;

            // Paired with UnRegisterObserver in FormClosing, which runs only when the tool is
            // closing.
            NotificationMgr.RegisterObserver( this ) ;

            UpdateEnableState();

        }

        /// <summary>
        /// If the tool is not closing, a user close is turned into a tool close: the close is
        /// cancelled, the form hidden and focus returned to the main form. Only when the tool is
        /// already closing do prefs get saved and the observer removed.
        /// </summary>
        private void frmLoadingTool_FormClosing(object sender, FormClosingEventArgs e)
        {
            if( _Tool == null || _TransCheck )   // added the translation check
                return ;

            if( !_Tool.IsClosing )
            {
                _Tool.Close() ;
                e.Cancel = true;
                Hide() ;
                AppUtils.MainForm.Focus();
            }
            else
            {
                _UIPrefs.Save() ;
                NotificationMgr.UnRegisterObserver( this ) ;
            }
        }

        /// <summary>
        /// Falls back to index 0 when the hole is not in the list. The editor is set here only when
        /// the index actually changed; an unchanged index raises no SelectedIndexChanged.
        /// </summary>
        public void SelectHole(SPUGHole hole)
        {
            int n = ListItemHelperBase<string, SPUGHole>.FindInList(cbxHoleID.Properties.Items, hole);
            int n_old = cbxHoleID.SelectedIndex;
            if (n > -1)
                cbxHoleID.SelectedIndex = n;
            else
                cbxHoleID.SelectedIndex = 0;

            if (ucLoadingEditor1 != null && cbxHoleID.SelectedIndex != n_old)
                ucLoadingEditor1.SetBlasthole(hole);
            UpdateEnableState();
        }

        private void UpdateEnableState()
        {
            // Each of the three variable-density controls is enabled only when the setting is
            // exactly true; a null anywhere in the chain gives false and disables them.
            labelControl6.Enabled = _Blast?.SPDefaultValues?.VariableDensitySettings?.EnableVariableDensity == true;
            labelUnitStr4.Enabled = _Blast?.SPDefaultValues?.VariableDensitySettings?.EnableVariableDensity == true;        // label with depth units symbol
            labelUngassedCollar.Enabled = _Blast?.SPDefaultValues?.VariableDensitySettings?.EnableVariableDensity == true;

        }

        /// <summary>
        /// Returns early for the hole already shown, so repeated selection does no work. Initiator
        /// times are saved before the views refresh.
        /// </summary>
        private void MoveToHole(SPUGHole hole)
        {
            if( _Hole == hole ) 
                return ;

            _Hole = hole ;

            _Hole.SaveInitiatorTimes();

            _Blast.RefreshViews() ;

            ucLoadingEditor1.SetBlasthole((IBlastHoleData)_Hole);
            labelHoleLength.Text = UnitsMgr.Convert(_Hole.Length, UnitType.Length).ToString(UIEditControlsMgr.DecimalFormatStr("DEPTH"));
            // Shows the not-available string when the loading reports no uncharged collar;
            // otherwise converts to display units with the DEPTH decimal format.
            labelUnchargedCollar.Text = _Hole.Loading.GetUnchargedCollar() == null ? Galmevo.SPUground.Properties.strResources.stNotAvailable : UnitsMgr.Convert(_Hole.Loading.GetUnchargedCollar().Value, UnitType.Length).ToString(UIEditControlsMgr.DecimalFormatStr("DEPTH"));         // display depth
            // Shows "--" both when there is no ungassed collar and when variable density is
            // critical for this hole.
            labelUngassedCollar.Text = (_Hole.UngassedCollar() == null || _Hole.VariableDensityIsCritical() == true) ? "--" : UnitsMgr.Convert(_Hole.UngassedCollar().Value, UnitType.Length).ToString(UIEditControlsMgr.DecimalFormatStr("DEPTH"));        // display depth
            // A hole with no ring yields null, shown as not available.
            double? toeSpacing = _Hole.Ring?.ToeSpacing(_Hole);
            labelToeSpacing.Text = (toeSpacing == null ? Galmevo.SPUground.Properties.strResources.stNotAvailable : UnitsMgr.Convert(toeSpacing.Value, UnitType.Length).ToString(UIEditControlsMgr.DecimalFormatStr("DEPTH")));
            labHoleTypeName.Text = _Blast.HoleTypeNames[_Hole.HoleType];
        }

        private void UpdateHoleList()
        {
            // Add a named reference to each hole in the blast
            cbxHoleID.Properties.Items.Clear();
            // Each item is labelled "ring/hole". For ring "R3" and hole "5" that gives "R3/5"; a
            // hole with no ring gives "??/5".
            foreach( SPUGHole hole in _Blast.GetOrderedHoleList(ReportSelection.All) )
                cbxHoleID.Properties.Items.Add(new ListItemHelper<SPUGHole>((hole.Ring?.ID ?? "??") + "/" + hole.HoleID, hole));
        }

        /// <summary>
        /// The translation check has one view, which ShowTranslationView ignores and simply shows
        /// the form.
        /// </summary>
        public int GetNumTranslationViews()
        {
            return 1 ;
        }

        public void ShowTranslationView(int view)
        {
            _TransCheck = true ;
            Show() ;
        }

        public void Notification(NotificationMessage anObject)
        {
            // Rebuilding the list clears its items, so the current hole is reselected afterwards;
            // if it has gone, SelectHole falls back to index 0.
            if( anObject is NotifyOwnerRefreshed )
            {
                UpdateHoleList();
                SelectHole( _Hole );
                ucLoadingEditor1.Invalidate();
                UpdateEnableState();
            }
            else if(anObject is RMLibraryUnitsChange)
            {
                // Redisplays the current hole so its labels use the new units.
                MoveToHole(_Hole);
                ucLoadingEditor1.Invalidate();
                UpdateEnableState();
            }
        }

        /// <summary>
        /// Opens an undo transaction on the hole's loading and saves initiator times before the
        /// dialog. The base options value is 96. Value 1 is ORed in when the context is read-only
        /// or the actual loading is displayed, giving 97. When actual loading is shown, the dialog
        /// works on ActualLoading and the transaction is always aborted. Otherwise it commits only
        /// when the dialog returns true, restoring initiator times first.
        /// </summary>
        private void btnEditLoading_Click(object sender, EventArgs e)
        {
            if (_Hole == null || BlastContext.Context == null)
                return;

            BlastContext.Context.UndoManager.BeginTransaction(Galmevo.SPUground.Properties.strResources.stEditLoading);

            // Register the Blast and the hole
            BlastContext.Context.UndoManager.MarkForEditUndo(_Hole.Loading);
            _Hole.SaveInitiatorTimes();

            List<BaseEntity> links = new List<BaseEntity>();
            links.Add(_Hole);
            int options = 96 ;
            if (BlastContext.Context.Readonly || ucLoadingEditor1.DisplayingActual )
                options |= 1 ;

            if( ucLoadingEditor1.DisplayingActual )
            {
                frmEditLoadingDlg.Execute(this, _Hole.ActualLoading, options , links, null, null);
                BlastContext.Context.UndoManager.AbortTransaction();
            }
            else if (frmEditLoadingDlg.Execute(this, _Hole.Loading, options, links, null, null))
            {
                _Hole.RestoreInitiatorTimes() ;
                BlastContext.Context.UndoManager.CommitTransaction();
            }
            else
            {
                BlastContext.Context.UndoManager.AbortTransaction();
            }

            _Blast.RefreshViews();
            ucLoadingEditor1.SetBlasthole(_Hole);
        }

        /// <summary>
        /// The dialog receives the hole's owner and a one-item link list. On OK the hole is
        /// invalidated and the edit committed; on cancel the transaction is aborted. The views
        /// refresh in both cases.
        /// </summary>
        private void btnEditHole_Click(object sender, EventArgs e)
        {
            if (_Hole == null)
                return;

            _Blast.UndoManager.BeginTransaction(Galmevo.SPUground.Properties.strResources.stEditHole);

            // Register the hole
            _Blast.UndoManager.MarkForEditUndo(_Hole);

            // Display dialog
            List<BaseEntity> links = new List<BaseEntity>();
            links.Add(_Hole);
            if (frmEditHoleDlg.Execute(this, _Hole.Owner, links))
            {
                _Hole.Invalidate(UndoOperation.UndoOperationType.Edit);
                _Blast.UndoManager.CommitTransaction();
            }
            else
            {
                _Blast.UndoManager.AbortTransaction();
            }

            _Blast.RefreshViews();
            ucLoadingEditor1.SetBlasthole(_Hole);
        }

        private void btnApplyRules_Click(object sender, EventArgs e)
        {
            if (_Hole == null)
                return;

            // Rules are applied only to a hole with empty loading; for a loaded hole the click
            // does nothing.
            if (_Hole.Loading.IsEmpty)
            {
                // Register the hole
                _Blast.UndoManager.BeginTransaction(Galmevo.SPUground.Properties.strResources.stUndoApplyRules);
                _Blast.UndoManager.MarkForEditUndo(_Hole);

                // Apply the rules
                if (_Blast.OldLoadingRules.ApplyRules(_Hole.Loading, _Hole))
                {
                    // Apply Uncharged Collar
                    _Hole.ApplyUnchargedCollar();

                    // Get rid of invalid loading: Hole may be left Empty
                    _Hole.CheckForValidLoadingElseClear(true) ;

                    // Runs after the uncharged collar and validity check, so restored times and
                    // the rebuilt actual loading reflect the final loading.
                    _Hole.RestoreInitiatorTimes() ;
                    _Hole.RebuildActualLoading(true, true) ;

                     // Register the hole
                    _Hole.Invalidate(UndoOperation.UndoOperationType.Edit);

                    _Blast.UndoManager.CommitTransaction();
                    _Blast.VerifyLoading() ;
                    if( _Hole.HasSavedInitatorTimes )
                    {
                        // Counts EBS init points whose program time is still undefined. If that
                        // count is 2, for example, the warning reports 2.
                        int numNewIniators = _Hole.InitPoints.Where(x=>x.EBS).Where(x=>x.InitPt.ProgramTime == RMLibrary.ISResource.EBS_UNDEF_TIME).Count() ;
                        if( numNewIniators > 0 )
                            MessageBoxEnh.Show( string.Format(Properties.strResources.stEBSInitiatorsAddedWithAnUnspecifiedDelay, numNewIniators), Properties.strResources.stResults, MessageBoxButtons.OK, MessageBoxIcon.Warning ) ;
                    }
                }
                else
                {
                    _Blast.UndoManager.AbortTransaction();
                }

                _Blast.RefreshViews();
                ucLoadingEditor1.Invalidate() ;


            }
        }

        private void btnLoadAll_Click(object sender, EventArgs e)
        {
            _Blast.UndoManager.BeginTransaction(Galmevo.SPUground.Properties.strResources.stUndoApplyRules);

            int nTotal, nSuccess, nNotProgED;
            // With the checkbox unchecked, the first argument is true and the rules cover every
            // hole. The counts come back through the out parameters.
            _Blast.ApplyRules(!chkSelectedOnly.Checked, out nTotal, out nSuccess, out nNotProgED, true) ; 

            // Always committed, whatever the counts.
            _Blast.UndoManager.CommitTransaction();

            _Blast.RefreshViews();
            // When any initiators are unprogrammed, those holes are looked up and a warning with
            // three counts is shown; otherwise an information message with total and success
            // counts.
            if( nNotProgED > 0 )
            {
                _Blast.FindAllHolesWithUnprogrammedEBSInits(true) ;
                MessageBoxEnh.Show(this, string.Format(Properties.strResources.stApplyRulesResultWithUnprogrammedEBSInitiators, nSuccess, nTotal, nNotProgED), Properties.strResources.stResults, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
            else
                MessageBoxEnh.Show(this, string.Format(Properties.strResources.stApplyRulesResult, nTotal, nSuccess ), Properties.strResources.stResults, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);

            _Blast.VerifyLoading();
        }

        private void btnEmptyAll_Click(object sender, EventArgs e)
        {
            _Blast.UndoManager.BeginTransaction(Galmevo.SPUground.Properties.strResources.stUndoEmptyHoles);

            int manualuncleared = 0 ;
            // The check is made on every hole, even when only selected holes will be emptied.
            // Declining aborts the transaction just opened.
            if( !SPUGHole.ContinueAfterEBSLoggingCheck(_Blast.Holes()) )
            {
                _Blast.UndoManager.AbortTransaction();
                return ;
            }

            foreach ( BaseHole hole in _Blast.Holes())
            {
                if( !chkSelectedOnly.Checked || hole.Selected )
                {
                    // Manually edited loadings are skipped unless checkManuallyLoadedHoles is
                    // ticked, and the same flag is passed to EmptyHole.
                    if( checkManuallyLoadedHoles.Checked || !hole.Loading.ManuallyEditted )
                    {
                        // Register the hole
                        hole.Owner.UndoManager.MarkForEditUndo(hole);

                        hole.EmptyHole(true, checkManuallyLoadedHoles.Checked);

                        hole.Invalidate( UndoOperation.UndoOperationType.Edit );
                        // Counts processed holes whose loading still reports a manual edit after
                        // emptying; the message is shown only when manual holes were excluded.
                        if( hole.Loading.ManuallyEditted )
                            manualuncleared++ ;
                    }
                }
            }
            _Blast.UndoManager.CommitTransaction();

            _Blast.RefreshViews();
            if( checkManuallyLoadedHoles.Checked == false && manualuncleared > 0 )
                MessageBoxEnh.Show( string.Format(Galmevo.SPUground.Properties.strResources.stManualHoleNotCleared, manualuncleared)) ;
        }

        private void btnEmpty_Click(object sender, EventArgs e)
        {
            if(_Hole == null)
                return;


            // Checked before the transaction opens, so declining leaves no transaction to abort.
            if( !SPUGHole.ContinueAfterEBSLoggingCheck(new SPUGHole[]{_Hole} ))
                return ;

            _Blast.UndoManager.BeginTransaction(Galmevo.SPUground.Properties.strResources.stUndoEmptyHole);

            // Register the hole
            _Blast.UndoManager.MarkForEditUndo(_Hole);

            // Both flags are true here regardless of the form's checkboxes.
            _Hole.EmptyHole(true, true);

            _Hole.Invalidate( UndoOperation.UndoOperationType.Edit );

            _Blast.UndoManager.CommitTransaction();
                        
            _Blast.RefreshViews();
        }

        private void btnPrev_Click(object sender, EventArgs e)
        {
            // Wraps round: with 10 items, Prev at index 0 goes to 9. Each index change raises
            // SelectedIndexChanged and moves to that hole.
            if (cbxHoleID.SelectedIndex > 0)
                cbxHoleID.SelectedIndex--;
            else
                cbxHoleID.SelectedIndex = cbxHoleID.Properties.Items.Count - 1;
        }

        private void btnNext_Click(object sender, EventArgs e)
        {
            // Wraps round: with 10 items, Next at index 9 goes to 0.
            if (cbxHoleID.SelectedIndex < cbxHoleID.Properties.Items.Count - 1)
                cbxHoleID.SelectedIndex++;
            else
                cbxHoleID.SelectedIndex = 0;
        }

        private void cbxHoleID_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The index is -1 while the list is cleared or empty, and then there is no hole to
            // move to.
            if (cbxHoleID.SelectedIndex > -1)
                MoveToHole((cbxHoleID.SelectedItem as ListItemHelper<SPUGHole>).Payload);
        }
    }
}
