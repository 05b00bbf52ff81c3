/*
 * Edits one or more SPTie entities in a modal dialog. Execute hands over the list. Load fills the
 * selector list and seeds the controls from the first tie, marking any field whose values differ
 * across the ties as mixed. OK or Apply then writes back only the fields that are not mixed. The
 * delay controls are enabled only for EBS selectors.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

using DevExpress.XtraEditors;

using Calnoza.WinForms;

using Galmevo.EVLibrary;
using Galmevo.RMLibrary;
using Galmevo.RMLibrary.Forms;
using Galmevo.CommonDesign;
using QuateLio;
using Galmevo.WinForms;
using Galmevo.SPUground.Entities;
using SHOTPlus.Services;
using Galmevo.SPUground.Properties;
using static Galmevo.SPUground.Entities.SPTie;


namespace Galmevo.SPUground.Forms
{
	public partial class frmEditTieDlg : XtraForm,IFormTranslationCheck
	{
		private UserInterfacePrefsMgr _UIPrefs;

		/// <summary>
		/// Set by Execute before the dialog is shown. While it is null, Load stops after preparing
		/// the editors, and FormClosing neither saves preferences nor writes anything.
		/// </summary>
		private List<BaseEntity> _Entities;

		/// <summary>
		/// Returns true only for OK, and by then FormClosing has already written the edits into the
		/// entities.
		/// </summary>
		public static bool Execute(IWin32Window parent, IEntityOwner owner, List<BaseEntity> entities)
		{
			using (var frmEditTieDlg = new frmEditTieDlg())
			{
				frmEditTieDlg._Entities = entities;
				return frmEditTieDlg.ShowDialog(parent) == DialogResult.OK;
			}
		}

		public frmEditTieDlg()
		{
			InitializeComponent();
			this._UIPrefs = new UserInterfacePrefsMgr(this);
		}

		private void frmEditTieDlg_Load(object sender, EventArgs e)
		{
			this._UIPrefs.RememberForm(UserInterfacePrefsMgr.FIXED_SIZE);
			UIEditControlsMgr.SetUIEditors(this);
			if (this._Entities == null)
			{
				return;
			}
			if (this._Entities.Count > 1)
			{
				this.Text = strResources.stGroupTieEdit;
			}
			UpdateSelectors();

            // Only the first entity seeds the controls. If it is not an SPTie, the controls keep
            // their designer defaults and no mixed state is computed.
            if (_Entities.Count > 0 && this._Entities[0] is SPTie)
			{
				var tie = this._Entities[0] as SPTie;
				this.cbxSelector.comboBoxEdit.SelectedIndex = ListItemHelperBase<string, RMISSelector>.FindInList(this.cbxSelector.comboBoxEdit.Properties.Items, tie.Selector);
				this.editDelay.spinEdit.Value = Convert.ToDecimal(tie.ProgramDelay);
				// An unprogrammed delay is shown as 0, with the label marking it, so the sentinel
				// value itself is never displayed.
				if (tie.ProgramDelay == ISResource.EBS_UNDEF_TIME)
				{
					this.labelUnProgrammed.Visible = true;
					this.editDelay.spinEdit.Value = 0m;
				}
				this.rgpBend.SelectedIndex = (int)tie.Bent;

                bool hasEgbs = false;
				for (int i = 0; i < this._Entities.Count; i++)
				{
					if (this._Entities[i] is SPTie)
					{
						// Delays within 0.1 of the first tie's delay count as equal. For example,
						// 25.0 and 25.05 stay unmixed, while 25.0 and 25.2 mark the editor as
						// mixed.
						if (Math.Abs(((this._Entities[i] as SPTie).ProgramDelay - tie.ProgramDelay)) > 0.1)
						{
							this.editDelay.Mixed = true;
							this.labelUnProgrammed.Visible = false;
						}
						if ((this._Entities[i] as SPTie).Bent != tie.Bent)
						{
							this.btnBendMixed.Visible = true;
						}

                        // Selectors are compared by reference, so two distinct selector objects
                        // count as mixed.
                        if (!ReferenceEquals((this._Entities[i] as SPTie).Selector, tie.Selector))
                        {
                            this.cbxSelector.Mixed = true;
                        }

                        if ((this._Entities[i] as SPTie).IsEBS())
						{
							hasEgbs = true;
                        }
					}
				}
				this.editDelay.Enabled = hasEgbs;
				this.labelControl1.Enabled = hasEgbs;
				this.labelUnProgrammed.Enabled = hasEgbs;
                // The label stays visible when no tie is EBS, or when the shared delay is
                // unprogrammed.
                this.labelUnProgrammed.Visible = !hasEgbs || (tie.ProgramDelay == ISResource.EBS_UNDEF_TIME && !this.editDelay.Mixed);
            }
		}
	

		private void frmEditTieDlg_Shown(object sender, EventArgs e)
		{
			AnalyticsService.Instance.TrackFormView(this);
		}

		private void frmEditTieDlg_FormClosing(object sender, FormClosingEventArgs e)
		{
			if (this._Entities == null)
			{
				return;
			}
			this._UIPrefs.Save();
			// Only OK commits. A Downlines selector is refused, and e.Cancel keeps the dialog
			// open.
			if (base.DialogResult == DialogResult.OK)
			{
				SelectorType? selectorType = (this.cbxSelector.comboBoxEdit.SelectedItem as ListItemHelper<RMISSelector>)?.Payload?.ItemType;
				if (selectorType == SelectorType.Downlines)
				{
					MessageBoxEnh.Show(strResources.stCantSetGoldet, strResources.stConfiguration, frmMsgBox.DlgType.Information, "ERR:902");
					e.Cancel = true;
					return;
				}
				this.UpdateEntities();
			}
		}

		private void UpdateSelectors()
		{
			this.cbxSelector.comboBoxEdit.Properties.Items.Clear();
			int num = 0;
			// Lists only the slots that have a non-empty XRID. Goldet items show just their
			// abbreviation. Others append the nominal delay rounded to whole ms, so NomDelay 25.4
			// ends in "25ms".
			for (int i = 0; i < RMSelectorMgr.NUMBER_SURFITEMS; i++)
			{
				RMISSelector rMISSelector = BlastContext.Context.Resources.Selectors[i];
				if (rMISSelector.XRID != "")
				{
					if (rMISSelector.ItemType == SelectorType.Goldet)
					{
						this.cbxSelector.comboBoxEdit.Properties.Items.Add(new ListItemHelper<RMISSelector>(rMISSelector.Abbreviation, rMISSelector));
					}
					else
					{
						this.cbxSelector.comboBoxEdit.Properties.Items.Add(new ListItemHelper<RMISSelector>(string.Format("{0} {1:F0}ms", rMISSelector.Abbreviation, rMISSelector.NomDelay), rMISSelector));
					}
					num++;
				}
			}
			// More stays enabled only while fewer than NUMBER_SURFITEMS slots are filled.
			this.btnMore.Enabled = (num < RMSelectorMgr.NUMBER_SURFITEMS);
		}

		private void UpdateEntities()
		{
			foreach (BaseEntity current in this._Entities)
			{
				SPTie tie = current as SPTie;
				if (tie != null)
				{
					// Each field is written only when it is not mixed, so each tie keeps its own
					// value for any mixed field. A new selector also detaches the tie's initiation
					// point, clearing the point's DLineExt first.
					if (!this.cbxSelector.Mixed && this.cbxSelector.comboBoxEdit.SelectedItem != null)
					{
						tie.Selector = (this.cbxSelector.comboBoxEdit.SelectedItem as ListItemHelper<RMISSelector>).Payload;
						if (tie.InitiationPt != null)
						{
							tie.InitiationPt.DLineExt = null;
							tie.InitiationPt = null;
						}
					}
					// The button stays visible while bends differ. Clicking it hides the button,
					// after which the radio choice is applied to every tie.
					if (!this.btnBendMixed.Visible)
					{
						tie.Bent = (BendType)this.rgpBend.SelectedIndex;
					}
					if (!this.editDelay.Mixed)
					{
						tie.ProgramDelay = Convert.ToDouble(this.editDelay.Value);
					}

					tie.UpdateProductLength();
					tie.Invalidate(UndoOperation.UndoOperationType.Data);
				}
			}
		}

		private void btnApply_Click(object sender, EventArgs e)
		{
			// Writes without closing, then refreshes views through the first entity's owner. With
			// an empty list or no owner, nothing is written.
			if (this._Entities.Count > 0 && this._Entities[0].Owner != null)
			{
				this.UpdateEntities();
				this._Entities[0].Owner.RefreshViews();
			}
		}

		private void btnBendMixed_Click(object sender, EventArgs e)
		{
			this.btnBendMixed.Visible = false;
		}

        private void btnMore_Click(object sender, EventArgs e)
        {
            string ARTProgram;
            // When AddSurfaceSelector returns null, the list is left unchanged. Otherwise the list
            // is rebuilt, the new item is selected, and the delay editor follows whether the new
            // selector is EBS.
            if (frmSelectSurfaceProduct.Execute(AppUtils.MainForm, BlastContext.Context.PickLists, false, SPFeatures.PyrotechnicsOnly, out ARTProgram))
            {
                RMISSelector item = BlastContext.Context.Resources.AddSurfaceSelector(ARTProgram);
                if (item != null)
                {
                    UpdateSelectors();
                    this.cbxSelector.comboBoxEdit.SelectedIndex = ListItemHelperBase<string, RMISSelector>.FindInList(this.cbxSelector.comboBoxEdit.Properties.Items, item);
                    this.editDelay.Enabled = item.IsEBS();
                }
            }
        }

		private void editDelay_ValueChanged(object sender, EventArgs e)
		{
			this.labelUnProgrammed.Visible = false;
			// Any edit clears the unprogrammed marker. Negative delays are clamped to 0.
			if (this.editDelay.Value < 0.0)
			{
				this.editDelay.Value = 0.0;
			}
		}

		private void cbxSelector_ValueChanged(object sender, EventArgs e)
		{
			// A SelectedIndex of -1 is treated like a non-EBS selector: the delay controls are
			// disabled and the unprogrammed label is shown.
			if (this.cbxSelector.comboBoxEdit.SelectedIndex > -1 && (this.cbxSelector.comboBoxEdit.SelectedItem as ListItemHelper<RMISSelector>).Payload.IsEBS())
			{
				this.editDelay.Enabled = true;
				this.labelControl1.Enabled = true;
				this.labelUnProgrammed.Enabled = true;
				this.labelUnProgrammed.Visible = false;
				if (this.editDelay.Value < 0.0)
				{
					this.editDelay.Value = 0.0;
				}
            }
			else
			{
				this.editDelay.Enabled = false;
				this.labelControl1.Enabled = false;
				this.labelUnProgrammed.Enabled = false;
				this.labelUnProgrammed.Visible = true;
            }
		}

		public int GetNumTranslationViews()
		{
			return 1;
		}

		public void ShowTranslationView(int view)
		{
			base.Show();
		}
    }
}
