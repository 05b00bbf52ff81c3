/*
 * Event handlers for a dialog that edits a hole loading (`_Loading`). It has a deck grid
 * (`gridExplView`), an initiation-point grid (`gridISView`) and a chart (`loadingChart1`). Most
 * edit handlers follow the same path: read the focused row, change `_Loading`, often recompute
 * `Grade` as `Length` minus `_SubDrill`, refresh the grids and chart, call `UpdateControls` and
 * set `_Changed`. Bit 1 of `_Options` makes the dialog read-only. `_LastISXRID`, `_SearchDir` and
 * `_FileName` persist between handler calls. On closing, `FormClosing` confirms or validates the
 * edits and `FormClosed` restores the `_SaveLoading` snapshot when the dialog is cancelled.
 */
using System;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;

using QuateLio;
using Galmevo.WinForms;
using Galmevo.RMLibrary;
using Galmevo.EVLibrary;
using Galmevo.CommonDesign.Properties;
using Galmevo.CommonDesign.Controls;
using Calnoza.WinForms;

namespace Galmevo.CommonDesign.Forms
{
	public partial class frmEditLoadingDlg : XtraForm, IFormTranslationCheck
	{
		/// <summary>
		/// Recomputes button enablement and grid column visibility from `_Options` and the current
		/// contents of `_Loading`, so it is called again after every structural edit.
		/// </summary>
		public void UpdateControls()
		{
			// Bit 1 of `_Options` is the read-only flag; in that mode every editing control and
			// both grids are locked and the caption gets the read-only suffix.
			if ((_Options & 1) != 0)
			{
				Text += " (" + StrResources.stReadOnly + ")";
				btnAddDeck.Enabled = false;
				btnAddDeckBefore.Enabled = false;
				btnAddInit.Enabled = false;
				btnDeleteDeck.Enabled = false;
				btnDeleteInit.Enabled = false;
				btnVary.Enabled = false;
				btnStrata.Enabled = false;
				btnTopPrime.Enabled = false;
				btnMidPrime.Enabled = false;
				btnCustomDepth.Enabled = false;
				btnBotPrime.Enabled = false;
				btnPercentPrime.Enabled = false;
				cbxFirstIntercept.Enabled = false;
				gridExplView.OptionsBehavior.Editable = false;
				gridISView.OptionsBehavior.Editable = false;
				btnLoad.Enabled = false;
				btnApply.Enabled = false;
				btnTables.Enabled = false;
				btnProfile.Enabled = false;
				cbxCordTrace.Enabled = false;
			}
			else
			{
				btnAddDeck.Enabled = true;
				btnAddInit.Enabled = true;
				btnDeleteDeck.Enabled = true;
				btnAddDeckBefore.Enabled = true;
				cbxFirstIntercept.Enabled = true;
				// Delete and all priming buttons need at least one initiation point; vary, strata
				// and tables need at least two decks, e.g. a single-deck loading leaves those
				// three disabled.
				btnDeleteInit.Enabled = _Loading.NumInitPoints > 0;
				btnVary.Enabled = _Loading.NumDecks > 1;
				btnStrata.Enabled = _Loading.NumDecks > 1;
				btnTables.Enabled = _Loading.NumDecks > 1;
				btnProfile.Enabled = true;
				btnTopPrime.Enabled = _Loading.NumInitPoints > 0;
				btnMidPrime.Enabled = _Loading.NumInitPoints > 0;
				btnCustomDepth.Enabled = _Loading.NumInitPoints > 0;
				btnBotPrime.Enabled = _Loading.NumInitPoints > 0;
				btnPercentPrime.Enabled = _Loading.NumInitPoints > 0;
				gridExplView.OptionsBehavior.Editable = true;
				btnLoad.Enabled = true;
				gridISView.OptionsBehavior.Editable = true;
				cbxCordTrace.Enabled = true;
			}
			// Columns are first reset to a baseline and then shown again by content, so the result
			// never depends on what the previous call left visible.
			gridISViewVisibilityManager.Hide(colDrx, colDrxID, colBoosterID);
			gridISViewVisibilityManager.Show(colIdx);
			// Ikon, offset and delay columns appear only when the loading has EBS or wireless
			// points. The Drx columns additionally require wireless context defaults, and with
			// only EBS points the number column is hidden.
			if (_Loading.ContainsEBS() || _Loading.ContainsWireless())
			{
				gridISViewVisibilityManager.Show(colIkonID, colOffset);
				gridISViewVisibilityManager.Show(colDelay);
				if (BlastContext.Context.SPDefaultValues.IsWireless())
				{
					gridISViewVisibilityManager.Show(colDrx, colDrxID, colBoosterID);
					if (_Loading.ContainsOnlyEBS())
						gridISViewVisibilityManager.Hide(colNumber);
				}
			}
			else
			{
				gridISViewVisibilityManager.Hide(colIkonID, colDelay, colOffset, colDrx, colDrxID, colBoosterID);
			}
			// Column 12 is addressed by position, so reordering the deck grid's columns would
			// toggle a different column; it shows only when `CordTracing` exists.
			gridExplView.Columns[12].Visible = _Loading.CordTracing != null;

			// The gold-detonator radio group and its label are shown or hidden together.
			rgpGoldDet.Visible = _Loading.ContainsGoldDet();
			labelControl2.Visible = rgpGoldDet.Visible;

			gridIS.Refresh();
			btnCopyClipboard.Visible = _Loading != null;
			UpdateISControls();
		}

		private void gridExplView_CellValueChanged(object sender, DevExpress.XtraGrid.Views.Base.CellValueChangedEventArgs e)
		{
			// With a fixed length, deck edits must not change the hole length, so it is forced
			// back before `Grade` is derived, e.g. `Length` 12 and `_SubDrill` 1.5 give `Grade`
			// 10.5.
			if (_FixedLength > 0)
				_Loading.Length = _FixedLength;
			_Loading.Grade = _Loading.Length - _SubDrill;
			// Positions are recomputed and both grids refreshed because a deck change can move
			// initiation points too.
			_Loading.UpdatePositions(false);
			gridExplView.RefreshData();
			gridISView.RefreshData();
			loadingChart1.Refresh();
			_Changed = true;
		}

		private void repositoryStdCheckEdit_CheckedChanged(object sender, EventArgs e)
		{
			// Posting the editor commits the check value at once, so `CellValueChanged` runs
			// without the user leaving the cell.
			gridExplView.PostEditor();
		}

		private void repositoryItemLookUpEdit1_EditValueChanged(object sender, EventArgs e)
		{
			// Same immediate commit as the check box, for the lookup editor.
			gridExplView.PostEditor();
		}

		private void gridExpl_Enter(object sender, EventArgs e)
		{
			// Entering a grid chooses which grid's data the chart annotates.
			UpdateDiagram(true);
		}

		private void gridIS_Enter(object sender, EventArgs e)
		{
			UpdateDiagram(false);
		}

		/// <summary>
		/// For vertical holes only one side is annotated (explosives right or IS left, depending on
		/// the grid entered); other holes always show both sides.
		/// </summary>
		private void UpdateDiagram(bool showExpl)
		{
			if (loadingChart1.HolesAreVertical())
			{
				if (showExpl)
				{
					loadingChart1.ISDataPosition = LoadDiaShowPosition.DontShow;
					loadingChart1.ExplDataPosition = LoadDiaShowPosition.ShowOnRight;
				}
				else
				{
					loadingChart1.ISDataPosition = LoadDiaShowPosition.ShowOnLeft;
					loadingChart1.ExplDataPosition = LoadDiaShowPosition.DontShow;
				}
			}
			else
			{
				loadingChart1.ISDataPosition = LoadDiaShowPosition.ShowOnLeft;
				loadingChart1.ExplDataPosition = LoadDiaShowPosition.ShowOnRight;
			}
			loadingChart1.Refresh();
		}

		private void gridISView_CellValueChanged(object sender, DevExpress.XtraGrid.Views.Base.CellValueChangedEventArgs e)
		{
			// `int.MinValue` is the grid's invalid-row handle; without a real row only the
			// rebinding below runs.
			if (e.RowHandle != int.MinValue)
			{
				// Editing column 1 stores the selector's XRID so `btnAddInit_Click` can reuse it
				// when no IS row is focused.
				if (e.Column.AbsoluteIndex == 1)
				{
					InitiationPoint isel = gridISView.GetRow(e.RowHandle) as InitiationPoint;
					_LastISXRID = isel.Selector.XRID;
				}
				else if (e.Column == colDepth)
				{
					// A depth edit re-primes the focused row, not `e.RowHandle`.
					InitiationPoint ip = gridISView.GetRow(gridISView.FocusedRowHandle) as InitiationPoint;
					ip.CustomPrime();
				}
			}
			// The data source is rebuilt from the sorted list because an edit can change the order
			// of initiation points.
			gridIS.DataSource = _Loading.GetSortedInitPoints(true);
			gridISView.RefreshData();
			loadingChart1.Refresh();
			UpdateControls();

			_Changed = true;
		}

		private void repositoryItemCheckEdit2_CheckedChanged(object sender, EventArgs e)
		{
			// Commits the check value, redraws only the focused row, then re-evaluates the
			// IS-dependent controls.
			gridISView.PostEditor();
			gridISView.RefreshRow(gridISView.FocusedRowHandle);
			UpdateISControls();
		}

		private void btnVary_Click(object sender, EventArgs e)
		{
			// Each deck handler returns silently when no deck row is focused.
			if (gridExplView.FocusedRowHandle == int.MinValue)
				return;
			HoleLoadingDeck aDeck = gridExplView.GetRow(gridExplView.FocusedRowHandle) as HoleLoadingDeck;
			_Loading.SetVariableDeck(aDeck);
			gridExplView.RefreshData();
			loadingChart1.Refresh();
			UpdateControls();
			_Changed = true;
		}

		private void btnStrata_Click(object sender, EventArgs e)
		{
			if (gridExplView.FocusedRowHandle == int.MinValue)
				return;
			HoleLoadingDeck aDeck = gridExplView.GetRow(gridExplView.FocusedRowHandle) as HoleLoadingDeck;
			// Deck index 0 (the top deck) is refused with a warning.
			if (aDeck.DeckInx == 0)
			{
				MessageBoxEnh.Show(StrResources.stTopDeckNeverStrata, StrResources.stLoadingEdit, MessageBoxButtons.OK, MessageBoxIcon.Warning);
				return;
			}
			if (aDeck.Strata == 0)
			{
				// An unstrata'd deck is added only while `StrataCount` < `_MaxStrata` + 1 −
				// `FirstIntercept`, e.g. max 5 and intercept 2 allow 4 strata, so a count of 3 can
				// still grow; a non-zero strata is simply switched off.
				if (_Loading.StrataCount < _MaxStrata + 1 - _Loading.FirstIntercept)
					_Loading.SetStrata(aDeck, true);
				else
				{
					MessageBoxEnh.Show(StrResources.stTooManyStrata, StrResources.stLoadingEdit, MessageBoxButtons.OK, MessageBoxIcon.Warning);
				}
			}
			else
				_Loading.SetStrata(aDeck, false);
			gridExplView.RefreshData();
			loadingChart1.Refresh();
			UpdateControls();
			_Changed = true;
		}

		private void btnAddDeck_Click(object sender, EventArgs e)
		{
			if (gridExplView.FocusedRowHandle == int.MinValue)
				return;
			HoleLoadingDeck aDeck = gridExplView.GetRow(gridExplView.FocusedRowHandle) as HoleLoadingDeck;
			int focusedRowHandle = gridExplView.FocusedRowHandle;
			// The new deck goes after the focused one; focus then moves to handle + 1, which
			// assumes row handles follow deck order.
			if (_Loading.NumDecks < CDDefinitions.MAX_DECKS)
			{
				_Loading.AddDeck(aDeck.DeckInx + 1, HoleDeckType.Standard);
			}
			else
			{
				MessageBoxEnh.Show(StrResources.stTooManyDecks, StrResources.stLoadingEdit, MessageBoxButtons.OK, MessageBoxIcon.Warning);
				return;
			}
			_Loading.Grade = _Loading.Length - _SubDrill;
			gridExplView.RefreshData();
			gridExplView.FocusedRowHandle = focusedRowHandle + 1;
			loadingChart1.Refresh();
			UpdateControls();
			_Changed = true;
		}

		private void btnAddDeckBefore_Click(object sender, EventArgs e)
		{
			if (gridExplView.FocusedRowHandle == int.MinValue)
				return;
			HoleLoadingDeck aDeck = gridExplView.GetRow(gridExplView.FocusedRowHandle) as HoleLoadingDeck;
			int focusedRowHandle = gridExplView.FocusedRowHandle;
			// Inserting at the focused deck's own index pushes it down, so keeping the same row
			// handle focuses the new deck.
			if (_Loading.NumDecks < CDDefinitions.MAX_DECKS)
			{
				_Loading.AddDeck(aDeck.DeckInx, HoleDeckType.Standard);
			}
			else
			{
				MessageBoxEnh.Show(StrResources.stTooManyDecks, StrResources.stLoadingEdit, MessageBoxButtons.OK, MessageBoxIcon.Warning);
				return;
			}
			_Loading.Grade = _Loading.Length - _SubDrill;
			gridExplView.RefreshData();
			gridExplView.FocusedRowHandle = focusedRowHandle;
			loadingChart1.Refresh();
			UpdateControls();
			_Changed = true;
		}

		private void btnDeleteDeck_Click(object sender, EventArgs e)
		{
			if (gridExplView.FocusedRowHandle == int.MinValue)
				return;
			HoleLoadingDeck aDeck = gridExplView.GetRow(gridExplView.FocusedRowHandle) as HoleLoadingDeck;
			// The last deck is never removed: Yes empties it, while No or Cancel leave it as is.
			// In every case the rest of the handler still runs and sets `_Changed`.
			if (_Loading.NumDecks == 1)
			{
				if (MessageBoxEnh.Show(StrResources.stCantDeleteLastDeck, StrResources.stLoadingEdit, MessageBoxButtons.YesNoCancel,
					MessageBoxIcon.Warning) == DialogResult.Yes)
					aDeck.Empty();
			}
			else
			{
				_Loading.DeleteDeck(aDeck);
			}
			if (_FixedLength > 0)
				_Loading.Length = _FixedLength;
			_Loading.Grade = _Loading.Length - _SubDrill;
			gridExplView.RefreshData();
			// The IS grid is rebound because its sorted list depends on the deck list.
			gridIS.DataSource = _Loading.GetSortedInitPoints(true);
			gridIS.RefreshDataSource();
			loadingChart1.Refresh();
			// `FirstIntercept` is 1-based while the combo index is 0-based.
			cbxFirstIntercept.SelectedIndex = _Loading.FirstIntercept - 1;
			UpdateControls();
			_Changed = true;
		}

		private void btnAddInit_Click(object sender, EventArgs e)
		{
			if (gridExplView.FocusedRowHandle == int.MinValue)
				return;
			HoleLoadingDeck aDeck = gridExplView.GetRow(gridExplView.FocusedRowHandle) as HoleLoadingDeck;

			// A focused IS row serves as a template whose selector, primer, offset, program time
			// and Drx are copied to the new point.
			InitiationPoint lastInit = null;
			if (gridISView.FocusedRowHandle != int.MinValue)
				lastInit = gridISView.GetRow(gridISView.FocusedRowHandle) as InitiationPoint;

			RMISSelector sel;
			ExplResource lastPrimer = null;
			int lastPrimerCount = 0;
			double lastOffset = 0;
			// Without a template, program time starts at the undefined EBS time and offset at 0.
			double lastProgramTime = ISResource.EBS_UNDEF_TIME;
			ISResource lastDrx = null;
			if (lastInit != null)
			{
				sel = lastInit.Selector;
				lastPrimer = lastInit.Primer;
				lastPrimerCount = lastInit.PrimerCount;
				lastOffset = lastInit.DesignOffset;
				lastProgramTime = lastInit.ProgramTime;
				lastDrx = lastInit.Drx;
			}
			else
				try
				{
					// With no template, the last edited selector is preferred if the pick list
					// still has it, else the list's first item. Any exception from the lookup
					// shows a message and adds nothing.
					if (_ISPickList.ContainsRID(_LastISXRID))
						sel = BlastContext.Context.Resources.GetSelector(_LastISXRID, true);
					else
						sel = BlastContext.Context.Resources.GetSelector(_ISPickList.Items[0].XRID, true);
				}
				catch
				{
					MessageBoxEnh.Show(StrResources.stBadSelectorNewInit);
					return;
				}

			InitiationPoint ip = new InitiationPoint(sel, InitPointPosition.Bottom);
			// The point is attached to the focused deck before its properties are set. Primer and
			// count are copied only as a pair with a positive count, and `AutoTime` is always
			// switched on.
			_Loading.AddInitPt(ip, aDeck.DeckInx);
			if (lastPrimer != null && lastPrimerCount > 0)
			{
				ip.Primer = lastPrimer;
				ip.PrimerCount = lastPrimerCount;
			}
			ip.DesignOffset = lastOffset;
			ip.ProgramTime = lastProgramTime;
			ip.AutoTime = true;
			ip.Drx = lastDrx;
			gridIS.DataSource = _Loading.GetSortedInitPoints(true);
			loadingChart1.Refresh();
			gridIS.RefreshDataSource();
			UpdateControls();
			_Changed = true;
		}

		private void btnDeleteInit_Click(object sender, EventArgs e)
		{
			if (gridISView.FocusedRowHandle == int.MinValue)
				return;
			// Removes the focused initiation point and rebinds the IS grid from a freshly sorted
			// list.
			InitiationPoint ip = gridISView.GetRow(gridISView.FocusedRowHandle) as InitiationPoint;
			_Loading.DeleteInitPt(ip);
			gridIS.DataSource = _Loading.GetSortedInitPoints(true);
			loadingChart1.Refresh();
			gridIS.RefreshDataSource();
			UpdateControls();
			_Changed = true;
		}

		/// <summary>
		/// The priming handlers below share one pattern: re-prime the focused IS row by the named
		/// rule, then refresh the chart and grid and update the controls.
		/// </summary>
		private void btnTopPrime_Click(object sender, EventArgs e)
		{
			if (gridISView.FocusedRowHandle == int.MinValue)
				return;
			InitiationPoint ip = gridISView.GetRow(gridISView.FocusedRowHandle) as InitiationPoint;
			ip.TopPrime();
			loadingChart1.Refresh();
			gridISView.RefreshData();
			UpdateControls();
			_Changed = true;

		}

		private void btnMidPrime_Click(object sender, EventArgs e)
		{
			if (gridISView.FocusedRowHandle == int.MinValue)
				return;
			InitiationPoint ip = gridISView.GetRow(gridISView.FocusedRowHandle) as InitiationPoint;
			ip.MidPrime();
			loadingChart1.Refresh();
			gridISView.RefreshData();
			UpdateControls();
			_Changed = true;
		}

		private void btnBotPrime_Click(object sender, EventArgs e)
		{
			if (gridISView.FocusedRowHandle == int.MinValue)
				return;
			InitiationPoint ip = gridISView.GetRow(gridISView.FocusedRowHandle) as InitiationPoint;
			ip.BottomPrime();
			loadingChart1.Refresh();
			gridISView.RefreshData();
			UpdateControls();
			_Changed = true;
		}

		private void btnCustomDepth_Click(object sender, EventArgs e)
		{
			if (gridISView.FocusedRowHandle == int.MinValue)
				return;
			InitiationPoint ip = gridISView.GetRow(gridISView.FocusedRowHandle) as InitiationPoint;
			ip.CustomPrime();
			loadingChart1.Refresh();
			gridISView.RefreshData();
			UpdateControls();
			_Changed = true;
		}

		private void btnPercentPrime_Click(object sender, EventArgs e)
		{
			if (gridISView.FocusedRowHandle == int.MinValue)
				return;
			InitiationPoint ip = gridISView.GetRow(gridISView.FocusedRowHandle) as InitiationPoint;
			ip.PercentPrime();
			loadingChart1.Refresh();
			gridISView.RefreshData();
			UpdateControls();
			_Changed = true;
		}

		private void btnFromToe_Click(object sender, EventArgs e)
		{
			if (gridISView.FocusedRowHandle == int.MinValue)
				return;
			InitiationPoint ip = gridISView.GetRow(gridISView.FocusedRowHandle) as InitiationPoint;
			ip.FromToe();
			loadingChart1.Refresh();
			gridISView.RefreshData();
			UpdateControls();
			_Changed = true;
		}

		private void frmEditLoadingDlg_FormClosed(object sender, FormClosedEventArgs e)
		{
			// A cancelled close copies the `_SaveLoading` snapshot back into `_Loading`. If Apply
			// had already pushed changes into `_UpdateObjs`, those objects are invalidated and
			// views are refreshed through the first one's owner.
			if (DialogResult == DialogResult.Cancel && _Loading != null)
			{
				_Loading.AssignData(_SaveLoading);
				if (_UpdateObjs != null && _UpdateObjs.Count > 0 && _Applied)
				{
					foreach (BaseEntity aEnt in _UpdateObjs)
						aEnt.Invalidate(UndoOperation.UndoOperationType.Delete);
					_UpdateObjs[0].Owner.RefreshViews();
				}
			}
		}

		private void repositoryEditDelay_CustomDisplayText(object sender, DevExpress.XtraEditors.Controls.CustomDisplayTextEventArgs e)
		{
			// Negative delays are sentinels and are displayed as the undefined text.
			if ((double)e.Value < 0.0)
				e.DisplayText = StrResources.stUndefined;
		}

		private void gridISView_ShowingEditor(object sender, System.ComponentModel.CancelEventArgs e)
		{
			// Before the delay editor opens, a negative sentinel is replaced by 0 so the user
			// edits a real number.
			if (gridISView.FocusedColumn == colDelay)
			{
				if ((double)gridISView.FocusedValue < 0.0)
					gridISView.SetRowCellValue(gridISView.FocusedRowHandle, colDelay, 0.0);
			}
		}

		private void frmEditLoadingDlg_FormClosing(object sender, FormClosingEventArgs e)
		{
			if (_Loading == null)		// Catch bug (detected in alpha 1, build 157)
				return;
			// On Cancel, unsaved changes need an OK confirmation; otherwise the close is stopped.
			// No validation runs on this path.
			if (DialogResult == DialogResult.Cancel)
			{
				if (_Changed)
				{
					if (MessageBoxEnh.Show(StrResources.YouAreClosing, Text, MessageBoxButtons.OKCancel, MessageBoxIcon.Question) != DialogResult.OK)
						e.Cancel = true;
				}
				return;
			}
			if (DialogResult == DialogResult.Cancel)
				return;

			// The mixed-mode and wireless checks set `e.Cancel` but do not return, so later checks
			// and their messages still run.
			if (_Loading.ContainsMixedInitModes())
			{
				MessageBoxEnh.Show(StrResources.stMixedEBSWarn);
				e.Cancel = true;
			}
			if (!ValidateWirelessUnits())
				e.Cancel = true;
			string msg;
			// A failed verification returns before the template is cleared and the UI preferences
			// are saved only when the user picks Cancel and the dialog stays open.
			if (!_Loading.VerifyLoading((_Options & EL_IS_EDIT_RULE) != 0, out msg))
			{
				// The custom box returns 1 for Ignore and 0 for Cancel; only Cancel keeps the
				// dialog open.
				if (MessageBoxEnh.Show(StrResources.stDeckWarning + " " + msg, StrResources.stLoadingWarning, null,
					MessageBoxIcon.Warning, new MessageBoxEnhButton[]{
					new MessageBoxEnhButton(StrResources.stIgnore, 1, StrResources.stIgnoreLoadWarnHint, true, false),
					new MessageBoxEnhButton(StrResources.stCancel, 0, StrResources.stCancelLoadWarnHint, false, true)}) == 0)
				{
					e.Cancel = true;
					return;
				}
			}
			// On an accepted close with edits, the loading is detached from its template, marked
			// manual and clamped to its limits.
			if (_Changed)
			{
				_Loading.ClearTemplate();
				_Loading.SetManualLoading();
				_Loading.ConfirmLimits();
			}
			_UIPrefs.Save();
		}

		private void cbxFirstIntercept_SelectedIndexChanged(object sender, EventArgs e)
		{
			// Strata plus offset may not exceed `_MaxStrata`, e.g. max 5 with 4 strata rejects
			// index 2 (intercept 3) since 6 > 5, and the combo is reset to the current intercept.
			if (_Loading.StrataCount + cbxFirstIntercept.SelectedIndex > _MaxStrata)
			{
				MessageBoxEnh.Show(StrResources.stTooManyStrataOffset, StrResources.stLoadingEdit, MessageBoxButtons.OK, MessageBoxIcon.Warning);
				cbxFirstIntercept.SelectedIndex = _Loading.FirstIntercept - 1;
				return;
			}
			_Loading.FirstIntercept = cbxFirstIntercept.SelectedIndex + 1;
			gridExplView.RefreshData();
			loadingChart1.Refresh();
			_Changed = true;
		}

		private void btnTables_Click(object sender, EventArgs e)
		{
			// Table decks are checked before the tables dialog opens. On OK, PF is disabled, and
			// length and grade are re-fixed as in the deck edits.
			_Loading.CheckTableDecks();
			using (frmLoadingTablesDlg dlg = new frmLoadingTablesDlg())
			{
				dlg.Loading = _Loading;
				// The tables dialog inherits read-only mode from bit 1 of `_Options`.
				dlg.Readonly = (_Options & 1) != 0;
				if (dlg.ShowDialog(this) == DialogResult.OK)
				{
					_Loading.DisablePFOnTables();
					if (_FixedLength > 0)
						_Loading.Length = _FixedLength;
					_Loading.Grade = _Loading.Length - _SubDrill;
					_Changed = true;
				}
			}
			gridExplView.RefreshData();
			loadingChart1.Refresh();
		}

		private void btnProfile_Click(object sender, EventArgs e)
		{
			if (gridExplView.FocusedRowHandle == int.MinValue)
				return;
			HoleLoadingDeck aDeck = gridExplView.GetRow(gridExplView.FocusedRowHandle) as HoleLoadingDeck;
			// The rule dialog edits local copies by `ref`; the deck is updated only if it reports
			// success.
			double min = aDeck.MinDeckLength;
			double trigger = aDeck.TriggerDist;
			if (frmDeckProfileRulesDlg.Execute(this, aDeck.Explosive, ref trigger, ref min, aDeck.AlternateRuleLoadings))
			{
				aDeck.MinDeckLength = min;
				aDeck.TriggerDist = trigger;
				_Changed = true;
			}
			gridExplView.RefreshData();
			loadingChart1.Refresh();
		}

		private void btnLoad_Click(object sender, EventArgs e)
		{
			if (!String.IsNullOrEmpty(_SearchDir))
				openFileLoading.InitialDirectory = _SearchDir;
			openFileLoading.FileName = _FileName;
			// The loading type is remembered and restored after loading, so a file cannot change
			// it.
			HoleLoadingType ltType = _Loading.LoadingType;

			if (openFileLoading.ShowDialog(this) == DialogResult.OK)
			{
				_SearchDir = System.IO.Path.GetDirectoryName(openFileLoading.FileName);
				_FileName = System.IO.Path.GetFileName(openFileLoading.FileName);
				_Loading.LoadFromFile(openFileLoading.FileName, BlastContext.Context.Resources);
				_Loading.LoadingType = ltType;
				// The deck grid is rebound to `_Loading.Decks` after loading.
				gridExpl.DataSource = _Loading.Decks;
				gridIS.DataSource = _Loading.GetSortedInitPoints(true);
				gridExpl.RefreshDataSource();
				gridIS.RefreshDataSource();
				loadingChart1.Refresh();
				UpdateControls();
				_Changed = true;
			}
		}

		private void btnSave_Click(object sender, EventArgs e)
		{
			// Saving writes the current loading to disk but does not reset `_Changed`.
			if (!String.IsNullOrEmpty(_SearchDir))
				saveFileLoading.InitialDirectory = _SearchDir;
			saveFileLoading.FileName = _FileName;
			if (saveFileLoading.ShowDialog(this) == DialogResult.OK)
			{
				_SearchDir = System.IO.Path.GetDirectoryName(saveFileLoading.FileName);
				_FileName = System.IO.Path.GetFileName(saveFileLoading.FileName);
				_Loading.SaveToFile(saveFileLoading.FileName, BlastContext.Context.Resources);
			}
		}

		private void gridExplView_FocusedRowChanged(object sender, DevExpress.XtraGrid.Views.Base.FocusedRowChangedEventArgs e)
		{
			if (e.FocusedRowHandle == int.MinValue)
				return;
			// If CORD TRACE was changed - update the IS controls - to allow/disallow delays
			UpdateISControls();
		}
	}
}
