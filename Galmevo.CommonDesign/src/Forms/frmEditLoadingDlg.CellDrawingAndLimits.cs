/*
 * Handles the loading dialog's edit buttons and the custom drawing of its deck grid and lookup
 * popups. Button handlers change the shared _Loading object, then refresh the grid and
 * loadingChart1 so both show the edit, and set _Changed (or _Applied in Apply). Grid handlers map
 * each row handle to a deck through GetDataSourceRowIndex before reading _Loading.Decks, so the
 * deck matches the row even when sorted or filtered. Several draw handlers share one pattern: a
 * faint red fill, the cell text in black, then a bold red X just past the measured text, with
 * e.Handled set so the grid skips its own painting.
 */
using System;
using System.Linq;
using static System.Linq.Enumerable;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraEditors.Repository;
using Galmevo.RMLibrary;
using Galmevo.EVLibrary;
using Galmevo.EVLibrary.Forms;
using QuateLio;
using DevExpress.XtraGrid.Columns;
using Galmevo.CommonDesign.Controls;
using Galmevo.CommonDesign.Classes;
using System.ComponentModel.Design;
using static Galmevo.CommonDesign.CDDefinitions;

namespace Galmevo.CommonDesign.Forms
{
	public partial class frmEditLoadingDlg : DevExpress.XtraEditors.XtraForm, Calnoza.WinForms.IFormTranslationCheck
	{
		private void btnSetDiam_Click(object sender, System.EventArgs e)
		{
			// The prompt names the external diameter unit; s holds the raw typed text and is only
			// parsed when OK is chosen.
			if (Calnoza.WinForms.InputBoxEnh.Show(string.Format(Properties.StrResources.stEnterNewDia, UnitsMgr.UnitStr(UnitType.utDiameter)), Properties.StrResources.stSetTemplateDia,

				MessageBoxButtons.OKCancel, MessageBoxIcon.Question, out var s) == DialogResult.OK)
			{
				// Only values strictly between 0 and 1000 in external units pass; e.g. 0, 1000 or
				// non-numeric text show the invalid-diameter message and leave _Loading unchanged.
				// Parsing uses the current culture.
				if (double.TryParse(s, out var v) && v > 0.0 && v < 1000.0)
				{
					// Stored in internal units, so the grid and chart are refreshed afterwards to
					// redraw from the converted value.
					_Loading.Diameter = UnitsMgr.ConvertExternal(v, UnitType.utDiameter);
					gridExpl.RefreshDataSource();
					loadingChart1.Refresh();
				}
				else
					Calnoza.WinForms.MessageBoxEnh.Show(Properties.StrResources.stInvalidDiameter);
			}
		}

		private void btnApply_Click(object sender, System.EventArgs e)
		{
            // Nothing happens when no update objects were supplied; otherwise every entity is
            // invalidated as a property change, and only the first entity's owner is asked to
            // refresh its views.
            if (_UpdateObjs != null && _UpdateObjs.Count > 0)
            {
                foreach (BaseEntity Entity in _UpdateObjs)
                    Entity.Invalidate(UndoOperation.UndoOperationType.PropertyChanged);

                _UpdateObjs[0].Owner.RefreshViews();
                // Records that changes were pushed out, separately from _Changed.
                _Applied = true;
            }
        }

        private void rgpGoldDet_SelectedIndexChanged(object sender, System.EventArgs e)
        {
			// The selected index is cast directly, so the radio button order must match the
			// CollarTieMethod enum values.
			_Loading.CollarTieUp = (CollarTieMethod)rgpGoldDet.SelectedIndex;
			_Changed = true;
		}

		private void btnCopyClipboard_Click(object sender, System.EventArgs e)
		{
			// A metafile copy is tried first; any exception falls back to the plain clipboard
			// copy.
			try { loadingChart1.CopyMetafileToClipboard(); }
			catch (Exception ) { loadingChart1.CopyToClipboard(); }
		}

		private void cbxCordTrace_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// Guards against the event firing while there is no context or loading to update.
			if (BlastContext.Context == null || _Loading == null)
				return;
			_Loading.CordTracing = (ISResource)BlastContext.Context.Resources.GetResource((cbxCordTrace.SelectedItem as PickListItem).XRID);
			// Column 12 is shown only while a cord tracing resource is set.
			gridExplView.Columns[12].Visible = _Loading.CordTracing != null;
			UpdateDiagram(true);
			_Changed = true;
		}

		private void gridExplView_CustomRowCellEdit(object sender, CustomRowCellEditEventArgs e)
		{
			// Negative handles, such as int.MinValue, and handles past the last row keep the
			// default editor.
			if (e.RowHandle == int.MinValue || e.RowHandle < 0 || e.RowHandle > gridExplView.RowCount - 1)
				return;

			if (e.Column.FieldName == "Decoupled")
			{
				// An empty editor hides the checkbox on decks where decoupling does not apply.
				if (NeedToHideDecoupledCheckbox(e.RowHandle))
					e.RepositoryItem = EmptyEditor;
				else
					e.RepositoryItem = repositoryStdCheckEdit;
			}
			if (e.Column.FieldName == "TargetPF")
				if (NeedToHidePF(e.RowHandle))
					e.RepositoryItem = EmptyEditor;
				else
					e.RepositoryItem = repositoryEditPF;
			
			// Column 10 gets the button editor, whose click opens the density curve, when variable
			// density is enabled and the deck's explosive is compressible; otherwise the plain
			// density editor.
			if(e.Column.AbsoluteIndex == 10)
			{
				if (BlastContext.Context.SPDefaultValues.VariableDensitySettings.EnableVariableDensity && _Loading.Decks[gridExplView.GetDataSourceRowIndex(e.RowHandle)].Explosive.IsCompressible())
                {
					e.RepositoryItem = repositoryItemDensityBtn;
					
				}
                else
				{
					e.RepositoryItem = repositoryItemDensity;
				}
			}
		}

		private bool NeedToHideDecoupledCheckbox(int row)
		{
			if (row == int.MinValue)
				return true;

			var deck = gridExplView.GetRow(row) as HoleLoadingDeck;

			// Hidden when the explosive is unpackaged or is stemming; e.g. packaged stemming hides
			// it, packaged non-stemming shows it.
			return !deck.Explosive.Packaged || deck.Explosive.Stemming;
		}

		private bool NeedToHidePF(int row)
		{
			if (row == int.MinValue)
				return true;

			var deck = gridExplView.GetRow(row) as HoleLoadingDeck;

			// The PF editor shows only for variable decks that are explosive.
			return !deck.Variable || deck.IsNonExplosive;
		}

		public int GetNumTranslationViews()
		{ return 1; }

		/// <summary>
		/// There is only one translation view, so the index is ignored; _TransCheck is set before
		/// the form is shown.
		/// </summary>
		public void ShowTranslationView(int view)
		{
			_TransCheck = true;
			Show();
		}

		private void gridExplView_CustomDrawCell(object sender, RowCellCustomDrawEventArgs e)
		{
			if (e.RowHandle == int.MinValue || e.RowHandle < 0 || e.RowHandle > gridExplView.RowCount - 1)
				return;

			{

				if (e.Column.AbsoluteIndex == 10)
				{
					// Same condition as the editor choice in CustomRowCellEdit, so red text can
					// only appear on cells that carry the density button.
					if (BlastContext.Context.SPDefaultValues.VariableDensitySettings.EnableVariableDensity && _Loading.Decks[gridExplView.GetDataSourceRowIndex(e.RowHandle)].Explosive.IsCompressible())
					{
						double InitiationDensity;
						double Density = _Loading.Decks[gridExplView.GetDataSourceRowIndex(e.RowHandle)].Explosive.AverageDensity(_Loading.Decks[gridExplView.GetDataSourceRowIndex(e.RowHandle)].Depth, out InitiationDensity);

						if (_Loading.Decks[gridExplView.GetDataSourceRowIndex(e.RowHandle)].Depth > _Loading.Decks[gridExplView.GetDataSourceRowIndex(e.RowHandle)].Explosive.MaxDepth || _Loading.Decks[gridExplView.GetDataSourceRowIndex(e.RowHandle)].Diameter < InitiationDensity)
						{
							// Only the text colour changes; the grid still draws the cell.
							e.Appearance.ForeColor = Color.Red;
							
						}
					}
				}
				// Column 4 text becomes a status message for Critical or Invalid density results;
				// Ok keeps the normal value, and any other result sets Handled so the grid paints
				// nothing for that cell.
				if (e.Column.AbsoluteIndex == 4)
				{
					switch (_Loading.Decks[gridExplView.GetDataSourceRowIndex(e.RowHandle)].VariableDensityCalcResult)
					{
						case DensityFunctionWrapper.VariableDensityCalcResult.Ok:
							break;
						case DensityFunctionWrapper.VariableDensityCalcResult.Critical:
							e.DisplayText = Properties.StrResources.stDensityCritical;
							e.Appearance.ForeColor = Color.Red;
							break;
						case DensityFunctionWrapper.VariableDensityCalcResult.Invalid:
							e.DisplayText = Properties.StrResources.stInvlCalculation;
							e.Appearance.ForeColor = Color.Red;
							break;
						default:
							e.Handled = true;
							break;
					}
				}
				// Column 3 gets the red tint and X marker when the deck's explosive fails
				// IsValidCosmos.
				if (e.Column.AbsoluteIndex == 3 && !_Loading.Decks[gridExplView.GetDataSourceRowIndex(e.RowHandle)].Explosive.IsValidCosmos)
				{
					// Alpha 31 of 255 gives a faint red wash so the redrawn text stays readable.
					Brush brush = new SolidBrush(Color.FromArgb(31, 255, 0, 0));
					e.Graphics.FillRectangle(brush, e.Bounds);
					e.Graphics.DrawString(e.DisplayText, Font, Brushes.Black, new RectangleF(e.Bounds.X, e.Bounds.Y, e.Bounds.Width, e.Bounds.Height));
					// The X sits one pixel past the measured width of the display text, drawn in a
					// bold copy of the form font.
					e.Graphics.DrawString("X", new Font(Font, FontStyle.Bold), Brushes.Red, e.Bounds.X + e.Graphics.MeasureString(e.DisplayText, Font).Width + 1, e.Bounds.Y);

					e.Handled = true;
				}
			}
		}

		private void repositoryItemDensityBtn_ButtonClick(object sender, DevExpress.XtraEditors.Controls.ButtonPressedEventArgs e)
		{
            // Needs a loading and a focused data row within 0..RowCount-1.
            if(_Loading == null || gridExplView.FocusedRowHandle == int.MinValue || gridExplView.FocusedRowHandle < 0 || gridExplView.FocusedRowHandle > gridExplView.RowCount - 1)
                return;
			var explosive = _Loading.Decks[gridExplView.GetDataSourceRowIndex(gridExplView.FocusedRowHandle)].Explosive;

			string warning;
			// The warning text from VerifyLoading is handed to the curve dialog; the flag is
			// whether EL_IS_EDIT_RULE is set in _Options.
			_Loading.VerifyLoading((_Options & EL_IS_EDIT_RULE) != 0, out warning);
			frmExplDensityCurve.Execute(this, explosive, _Loading.Decks[gridExplView.GetDataSourceRowIndex(gridExplView.FocusedRowHandle)].Depth, warning);
		}

		private void btnLimits_Click(object sender, EventArgs e)
		{
			if (gridExplView.FocusedRowHandle == int.MinValue)
				return;

			var deck = gridExplView.GetRow(gridExplView.FocusedRowHandle) as HoleLoadingDeck;

			// Limits are copied into locals and passed by ref, so the deck only changes when the
			// dialog returns true.
			var minLimit = deck.MinLimit;
			var maxLimit = deck.MaxLimit;

			var minLimitPC = deck.MinLimitPC;
			var maxLimitPC = deck.MaxLimitPC;
			if (frmDeckLimitsDlg.Execute(
				this, deck.Explosive.Name, deck.Explosive.Density, deck.Diameter,
				deck.Length, ref minLimit, ref maxLimit, ref minLimitPC, ref maxLimitPC, deck.AutoLimit))
			{
				deck.MinLimit = minLimit;
				deck.MaxLimit = maxLimit;
				deck.MinLimitPC = minLimitPC;
				deck.MaxLimitPC = maxLimitPC;
				// A manual edit switches off AutoLimit before _Loading confirms the limits.
				deck.AutoLimit = false;
				_Loading.ConfirmLimits();

				gridExplView.RefreshData();
				loadingChart1.Refresh();
				_Changed = true;
			}
		}

		private void btnClearLimits_Click(object sender, EventArgs e)
		{
			// Limits are cleared without a prompt, then grid and chart are refreshed and the
			// dialog is marked changed.
			_Loading.ClearLimits();

			gridExplView.RefreshData();
			loadingChart1.Refresh();
			_Changed = true;
		}

		// make sure the detonators loaded are appropriate for the SP type 
		private bool ValidateWirelessUnits()
		{
			// Non-wireless setups skip the check and pass.
			if (!BlastContext.Context.SPDefaultValues.IsWireless())
				return true;

			bool is100 = BlastContext.Context.SPDefaultValues.EBSLoggerModel == EBSLoggerType.WEBGEN_100_ENCODER;

			// With a 100-series encoder any initiation point whose Drx name contains "200" fails,
			// and with any other model a name containing "100" fails; points with no Drx are
			// skipped.
			bool invalidUnit = _Loading.InitPoints.Where(x => x.Drx != null).Any(x => (is100 && x.Drx.Name.Contains("200")) || (!is100 && x.Drx.Name.Contains("100")));

			if (invalidUnit)
			{
				Calnoza.WinForms.MessageBoxEnh.Show(Properties.StrResources.stEditLoadingWirelessWarning);
				return false;
			}

			return true;
		}

		private void repositoryInitiatorLookUp_CustomDrawCell(object sender, DevExpress.XtraEditors.Popup.LookUpCustomDrawCellArgs e)
		{
			// Popup rows that are not PickListItem keep the default drawing.
			if (!(e.Row is PickListItem))
				return;

			RMISSelector r = BlastContext.Context.Resources.GetSelector((e.Row as PickListItem).XRID, true);

			// Selectors for which IsCordInit holds are not marked even when they fail
			// IsValidCosmos.
			if (r != null && !r.IsValidCosmos() && !r.IsCordInit())
			{
				Brush brush = new SolidBrush(Color.FromArgb(31, 255, 0, 0));
				e.Graphics.FillRectangle(brush, e.Bounds);
				e.Graphics.DrawString(e.DisplayText, Font, Brushes.Black, new RectangleF(e.Bounds.X, e.Bounds.Y, e.Bounds.Width, e.Bounds.Height));
				e.Graphics.DrawString("X", new Font(Font, FontStyle.Bold), Brushes.Red, e.Bounds.X + e.Graphics.MeasureString(e.DisplayText, Font).Width + 1, e.Bounds.Y);

				e.Handled = true;
			}
		}

		private void repositoryLookUpPrimer_CustomDrawCell(object sender, DevExpress.XtraEditors.Popup.LookUpCustomDrawCellArgs e)
		{
			if (!(e.Row is PickListItem))
				return;

			ExplResource r = (ExplResource)BlastContext.Context.Resources.GetResource((e.Row as PickListItem).XRID);

			if (r != null && !r.IsValidCosmos)
			{
				Brush brush = new SolidBrush(Color.FromArgb(31, 255, 0, 0));
				e.Graphics.FillRectangle(brush, e.Bounds);
				e.Graphics.DrawString(e.DisplayText, Font, Brushes.Black, new RectangleF(e.Bounds.X, e.Bounds.Y, e.Bounds.Width, e.Bounds.Height));
				e.Graphics.DrawString("X", new Font(Font, FontStyle.Bold), Brushes.Red, e.Bounds.X + e.Graphics.MeasureString(e.DisplayText, Font).Width + 1, e.Bounds.Y);
				e.Handled = true;
			}
		}

		private void repositoryDrxLookup_CustomDrawCell(object sender, DevExpress.XtraEditors.Popup.LookUpCustomDrawCellArgs e)
		{
			if (!(e.Row is PickListItem))
				return;

			ISResource r = (ISResource)BlastContext.Context.Resources.GetResource((e.Row as PickListItem).XRID);

			if (r != null && !r.IsValidCosmos)
			{
				Brush brush = new SolidBrush(Color.FromArgb(31, 255, 0, 0));
				e.Graphics.FillRectangle(brush, e.Bounds);
				e.Graphics.DrawString(e.DisplayText, Font, Brushes.Black, new RectangleF(e.Bounds.X, e.Bounds.Y, e.Bounds.Width, e.Bounds.Height));
				e.Graphics.DrawString("X", new Font(Font, FontStyle.Bold), Brushes.Red, e.Bounds.X + e.Graphics.MeasureString(e.DisplayText, Font).Width + 1, e.Bounds.Y);
				e.Handled = true;
			}
		}

		private void repositoryExplLookup_CustomDrawCell(object sender, DevExpress.XtraEditors.Popup.LookUpCustomDrawCellArgs e)
		{
			// Unlike the other lookups, this reads the item's own FromCosmos flag without fetching
			// a resource; a null row or FromCosmos true draws normally.
			if ((e.Row as PickListItem)?.FromCosmos == false)
			{
				Brush brush = new SolidBrush(Color.FromArgb(31, 255, 0, 0));
				e.Graphics.FillRectangle(brush, e.Bounds);
				e.Graphics.DrawString(e.DisplayText, Font, Brushes.Black, new RectangleF(e.Bounds.X, e.Bounds.Y, e.Bounds.Width, e.Bounds.Height));
				e.Graphics.DrawString("X", new Font(Font, FontStyle.Bold), Brushes.Red, e.Bounds.X + e.Graphics.MeasureString(e.DisplayText, Font).Width + 1, e.Bounds.Y);
				e.Handled = true;
			}
		}

		private void gridView1_CustomDrawCell(object sender, RowCellCustomDrawEventArgs e)
		{
			// to show red 'X' for invalid explosive
			if (e.Column.AbsoluteIndex == 0 && !_Loading.Decks[gridExplView.GetDataSourceRowIndex(e.RowHandle)].Explosive.IsValidCosmos)
			{
				Brush brush = new SolidBrush(Color.FromArgb(31, 255, 0, 0));
				e.Graphics.FillRectangle(brush, e.Bounds);
				e.Graphics.DrawString(e.DisplayText, Font, Brushes.Black, new RectangleF(e.Bounds.X, e.Bounds.Y, e.Bounds.Width, e.Bounds.Height));
				e.Graphics.DrawString("X", new Font(Font, FontStyle.Bold), Brushes.Red, e.Bounds.X + e.Graphics.MeasureString(e.DisplayText, Font).Width + 1, e.Bounds.Y);
				e.Handled = true;
			}
		}
	}
}
