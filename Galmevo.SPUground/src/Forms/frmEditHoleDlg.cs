/*
 * Edits one hole, or a group of holes, in a modal dialog. Execute hands over the hole list and the
 * owning blast, and Load fills the editors from the first hole via SetControls. Any field where
 * another hole differs beyond a tolerance is flagged Mixed. On OK, GetControls writes each
 * non-Mixed field back to every hole. The loading is edited in place on the first hole and then
 * copied to the others. _Entities and _Blast must be set before Load runs, which Execute
 * guarantees by assigning them before ShowDialog.
 */
using Calnoza.WinForms;
using DevExpress.LookAndFeel;
using DevExpress.Utils;
using DevExpress.XtraEditors.Controls;
using Galmevo.CommonDesign;
using Galmevo.CommonDesign.Forms;
using Galmevo.EVLibrary;
using Galmevo.SPUground.Classes;
using Galmevo.SPUground.Entities;
using Galmevo.SPUground.Properties;
using QuateLio;
using Galmevo.WinForms;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace Galmevo.SPUground.Forms
{
	public partial class frmEditHoleDlg : DevExpress.XtraEditors.XtraForm, IFormTranslationCheck
	{
		/// <summary>
		/// Holes being edited; entry 0 is the reference hole whose values fill the editors and
		/// whose loading is copied to the rest, so Load needs at least one entry with an SPUGHole
		/// first.
		/// </summary>
		List<BaseEntity> _Entities;
		SPUGBlast _Blast;
		/// <summary>
		/// Set only when the loading dialog returns true; it makes GetControls copy the first
		/// hole's loading onto every other hole.
		/// </summary>
		bool _LoadingEditted = false;
		/// <summary>
		/// First hole's uncharged collar as it was before any edit, used to put it back on that
		/// hole when the collar editor is Mixed and the loading was re-applied.
		/// </summary>
		double? _Hole0UnchargedCollar;
		UserInterfacePrefsMgr _UIPrefs;
		/// <summary>
		/// Set by ShowTranslationView so Load skips all data setup, since no holes or blast are
		/// supplied in that mode.
		/// </summary>
		bool _TransCheck = false;

		/// <summary>
		/// Returns true only on OK, after GetControls has written the editors back into the holes;
		/// on Cancel the holes are untouched. The owner is cast with as, and Load reads
		/// _Blast.HoleTypeNames, so the owner has to be an SPUGBlast.
		/// </summary>
		public static bool Execute(IWin32Window parent, IEntityOwner owner, List<BaseEntity> entities)
		{
			using (frmEditHoleDlg form = new frmEditHoleDlg())
			{
				form._Entities = entities;
				form._Blast = owner as SPUGBlast;

				if (form.ShowDialog(parent) == DialogResult.OK)
				{
					form.GetControls();

					return true;
				}
				else
					return false;
			}
		}

		public frmEditHoleDlg()
		{
			InitializeComponent();

			//
			// Remember form position
			//
			_UIPrefs = new UserInterfacePrefsMgr(this);
		}

		private void frmEditHoleDlg_Load(object sender, EventArgs e)
		{
			if (_TransCheck)
				return;

			_UIPrefs.RememberForm(UIPrefsFormResize.Width);

			UIEditControlsMgr.SetUIEditors(this);

			labelUnitStr1.Text = UnitsMgr.UnitStr(UnitType.holeDiameter);
			labelUnitStr2.Text = UnitsMgr.UnitStr(UnitType.Length);
			labelUnitStr3.Text = UnitsMgr.UnitStr(UnitType.Length);
			labelUnitStr4.Text = UnitsMgr.UnitStr(UnitType.Length);

			foreach (string name in _Blast.HoleTypeNames)
				cbxHoleType.comboBoxEdit.Properties.Items.Add(name);

			// With several holes the ID editor is disabled, and GetControls writes the ID only
			// when a single hole is edited, so each hole keeps its own ID.
			if (_Entities.Count > 1)
			{
				Text = strResources.stEditGroupHoles;
				editHoleID.Enabled = false;
				loadingChart.Visible = false;
			}

			loadingChart.SetOptions(BlastContext.Context.SPDefaultValues.LoadingChartPrefs);

			// Captured before SetControls or any user edit, so it holds the stored value.
			_Hole0UnchargedCollar = (_Entities[0] as SPUGHole).UnchargedCollar;

			SetControls();

			// Runs after SetControls because SetControls may force the angle/bearing option on,
			// which decides which editors are enabled.
			UpdateEnableState();
		}

		private void frmEditHoleDlg_FormClosing(object sender, FormClosingEventArgs e)
		{
			//
			// Save window size and position for next time
			//
			_UIPrefs.Save();
		}

		/// <summary>
		/// The two option checks share radio group 2, so only one of the angle/bearing and dip/dump
		/// pairs is enabled at a time. The wet check is usable only while depth to water is empty,
		/// and it is forced to false otherwise.
		/// </summary>
		private void UpdateEnableState()
		{
			editHoleAngle.Enabled = checkSpecifyAngleBearing.Checked;
			editHoleBearing.Enabled = checkSpecifyAngleBearing.Checked;
			editHoleDip.Enabled = checkSpecifyDipAndDump.Checked;
			editHoleDump.Enabled = checkSpecifyDipAndDump.Checked;

			checkIsWet.Enabled = editDepthToWater.IsNull;
			if (!checkIsWet.Enabled)
				checkIsWet.Value = false;
		}

		private void SetControls()
		{
			if ((_Entities == null) || (_Entities.Count == 0))
				return;

			SPUGHole hole = _Entities[0] as SPUGHole;
			bool allChainage;

			if (hole != null)
			{
				ucCoordsEdit1.X = hole.Coords.X;
				ucCoordsEdit1.Y = hole.Coords.Y;
				ucCoordsEdit1.Z = hole.Coords.Z;

				ucCoordsEdit2.X = hole.ToePt.X;
				ucCoordsEdit2.Y = hole.ToePt.Y;
				ucCoordsEdit2.Z = hole.ToePt.Z;

				editHoleLength.Value = hole.Length;

				editHoleID.Text = hole.HoleID;
				editHoleAngle.DrillAngleValue = hole.Angle;
				editHoleBearing.AngleValue = hole.Bearing;
				// A null dip or dump is shown as the converted value of 0.
				editHoleDip.DirectValue = DipDumpConverter.Convert(hole.Dip ?? 0, DipDumpConverter.ConvertType.Dip);
				editHoleDump.DirectValue = DipDumpConverter.Convert(hole.Dump ?? 0, DipDumpConverter.ConvertType.Dump);
				cbxHoleType.comboBoxEdit.SelectedIndex = hole.HoleType;

				if (hole.UnchargedCollar != null)
					editUnchargedCollar.Value = (double)hole.UnchargedCollar;
				else
					editUnchargedCollar.SetNullValue();
				editDiameter.DirectValue = UnitsMgr.Convert(hole.Diameter, UnitType.Depth);

				checkIsWet.Value = hole.IsWetState;
				if (hole.DepthToWater != null)
					editDepthToWater.Value = (double)hole.DepthToWater;
				else
					editDepthToWater.SetNullValue();

				loadingChart.Loading = hole;
				if (_Entities.Count == 1)
				{
					labTemplateName.Text = hole.Loading.TemplateName;
					loadingChart.Refresh();
					labelControl34.Visible = false;
				}
				else
				{
					loadingChart.Visible = false;
					labTemplateName.Text = "";
				}

				// Caps depth to water at the shortest selected hole; for lengths 10 and 12 the
				// maximum is 10, converted to depth units.
				editDepthToWater.spinEdit.Properties.MaxValue = (decimal)UnitsMgr.Convert(_Entities.OfType<SPUGHole>().Min(x => x.Length), UnitType.Depth);
				// Compares every other hole with the first. The tolerance is 0.001 for
				// coordinates, length and angles, 0.01 for collar and water, and 0.1 for diameter.
				// For example, lengths 5.0000 and 5.0005 stay unmixed.
				foreach (SPUGHole loadHole in _Entities.OfType<SPUGHole>().Skip(1))
				{
					if (Math.Abs(loadHole.Coords.X - hole.Coords.X) > 0.001)
						ucCoordsEdit1.editX.Mixed = true;
					if (Math.Abs(loadHole.Coords.Y - hole.Coords.Y) > 0.001)
						ucCoordsEdit1.editY.Mixed = true;
					if (Math.Abs(loadHole.Coords.Z - hole.Coords.Z) > 0.001)
						ucCoordsEdit1.editZ.Mixed = true;

					if (Math.Abs(loadHole.ToePt.X - hole.ToePt.X) > 0.001)
						ucCoordsEdit2.editX.Mixed = true;
					if (Math.Abs(loadHole.ToePt.Y - hole.ToePt.Y) > 0.001)
						ucCoordsEdit2.editY.Mixed = true;
					if (Math.Abs(loadHole.ToePt.Z - hole.ToePt.Z) > 0.001)
						ucCoordsEdit2.editZ.Mixed = true;
					if (Math.Abs(loadHole.Length - hole.Length) > 0.001)
						editHoleLength.Mixed = true;

					if (Math.Abs(loadHole.Angle - hole.Angle) > 0.001)
						editHoleAngle.Mixed = true;
					if (Math.Abs(loadHole.Bearing - hole.Bearing) > 0.001)
						editHoleBearing.Mixed = true;
					// Mixed if exactly one of the two is null; if both are null the difference is
					// null, which ?? turns into 0.
					if ((loadHole.Dip == null) != (hole.Dip == null) ||
						(Math.Abs((loadHole.Dip - hole.Dip) ?? 0) > 0.001))
						editHoleDip.Mixed = true;
					if ((loadHole.Dump == null) != (hole.Dump == null) ||
						(Math.Abs((loadHole.Dump - hole.Dump) ?? 0) > 0.001))
						editHoleDump.Mixed = true;
					if ((loadHole.UnchargedCollar == null) != (hole.UnchargedCollar == null) ||
						(Math.Abs((loadHole.UnchargedCollar - hole.UnchargedCollar) ?? 0) > 0.01))
						editUnchargedCollar.Mixed = true;
					if (loadHole.HoleType != hole.HoleType)
						cbxHoleType.Mixed = true;
					if (Math.Abs(loadHole.Diameter - hole.Diameter) > 0.1)
						editDiameter.Mixed = true;
					if (loadHole.IsWetState != hole.IsWetState)
						checkIsWet.Mixed = true;

					// Water is compared as length minus water amount, so two holes with the same
					// depth to water but different lengths still match.
					if (Math.Abs(loadHole.Length - loadHole.AmtWater - (hole.Length - hole.AmtWater)) > 0.01)
						editDepthToWater.Mixed = true;
				}
			}

			// Holes without a ring cannot take dip/dump, so angle/bearing is forced on and the
			// dip/dump option is locked.
			allChainage = _Entities.OfType<SPUGHole>().All(x => x.Ring != null);
			if (!allChainage)
			{
				checkSpecifyAngleBearing.Checked = true;
				checkSpecifyDipAndDump.Enabled = false;
				labelCannotEditDipDump.Visible = true;
			}
			else
				labelCannotEditDipDump.Visible = false;
		}

		/// <summary>
		/// Writes each editor's value to every hole unless that editor is Mixed, so values that
		/// differed across the group are preserved per hole.
		/// </summary>
		private void GetControls()
		{

			if (_Entities.Count == 1)
				(_Entities[0] as SPUGHole).HoleID = editHoleID.Text;

			foreach (SPUGHole hole in _Entities.OfType<SPUGHole>())
			{
				if (!ucCoordsEdit1.editX.Mixed)
					hole.Coords.X = ucCoordsEdit1.X;
				if (!ucCoordsEdit1.editY.Mixed)
					hole.Coords.Y = ucCoordsEdit1.Y;
				if (!ucCoordsEdit1.editZ.Mixed)
					hole.Coords.Z = ucCoordsEdit1.Z;

				if (!ucCoordsEdit2.editX.Mixed)
					hole.ToePt.X = ucCoordsEdit2.X;
				if (!ucCoordsEdit2.editY.Mixed)
					hole.ToePt.Y = ucCoordsEdit2.Y;
				if (!ucCoordsEdit2.editZ.Mixed)
					hole.ToePt.Z = ucCoordsEdit2.Z;

				if (!editHoleLength.Mixed)
					hole.Length = editHoleLength.Value;

				// Angle/bearing and dip/dump are written only for the selected option, and
				// dip/dump only for holes with a ring.
				if (checkSpecifyAngleBearing.Checked)
				{
					if (!editHoleAngle.Mixed)
						hole.Angle = editHoleAngle.DrillAngleValue;
					if (!editHoleBearing.Mixed)
						hole.Bearing = editHoleBearing.AngleValue;
				}
				if (checkSpecifyDipAndDump.Checked && hole.Ring != null)
				{
					// SetDipDump takes both values, so a Mixed side passes the hole's own current
					// value and only the edited side changes.
					if (!editHoleDip.Mixed || !editHoleDump.Mixed)
						hole.SetDipDump(editHoleDip.Mixed ? hole.Dip : DipDumpConverter.ConvertExternal(editHoleDip.DirectValue,
																				   DipDumpConverter.ConvertType.Dip),
										editHoleDump.Mixed ? hole.Dump : DipDumpConverter.ConvertExternal(editHoleDump.DirectValue,
																				   DipDumpConverter.ConvertType.Dump));
				}

				if (!editUnchargedCollar.Mixed)
					hole.UnchargedCollar = editUnchargedCollar.IsNull ? null : (double?)editUnchargedCollar.Value;

				// Snapshot taken after the collar is written, so the value set here can be put
				// back after the loading is re-applied below.
				double? unchargedCollar = hole.UnchargedCollar;
				if (!cbxHoleType.Mixed && (cbxHoleType.comboBoxEdit.SelectedIndex > -1))
					hole.HoleType = cbxHoleType.comboBoxEdit.SelectedIndex;
				if (!editDiameter.Mixed)
					hole.Diameter = UnitsMgr.ConvertExternal(editDiameter.DirectValue, UnitType.Depth);

				// Wet state is written only while no depth to water is set; depth to water is
				// written while one is set, or to clear the hole's own. These two fields exclude
				// each other.
				if (!editDepthToWater.Mixed && (!checkIsWet.Enabled || hole.DepthToWater != null))
					hole.DepthToWater = editDepthToWater.IsNull ? null : (double?)editDepthToWater.Value;
				if (!checkIsWet.Mixed && checkIsWet.Enabled)
					hole.WetState = checkIsWet.Value ? WetStateType.WET : WetStateType.DRY;

				//
				// Assign loading
				//
				if (_LoadingEditted)
				{
					// The first hole's loading was already edited in place by the loading dialog.
					// The other holes take it as a template while their initiator times are saved
					// and restored around the copy. Afterwards each hole gets its own collar back,
					// and the first hole returns to its original collar when the collar editor is
					// Mixed.
					if (hole != _Entities[0])
					{
						hole.SaveInitiatorTimes();
						hole.Loading.AssignTemplate((_Entities[0] as BaseHole).Loading, hole, 0.0);
						hole.RestoreInitiatorTimes();
						hole.UpdateGolddetsAfterEdit(false);
					}
					//
					// Restore original hole uncharged collar for this hole
					//
					hole.UnchargedCollar = unchargedCollar;

					//
					// If loading hole, and uncharged collar is mixed, then immediately 'change' it back to original value
					// just to update the loading.
					//
					if ((_Entities.Count > 0) && (hole == _Entities[0]) && editUnchargedCollar.Mixed)
						hole.UnchargedCollar = _Hole0UnchargedCollar; // restore original mixed values
				}
			}
		}

		/// <summary>
		/// Opens the loading editor on the first hole's loading. For a group, the user must confirm
		/// first because that loading will later be copied to all the selected holes.
		/// </summary>
		private void btnEditLoading_Click(object sender, EventArgs e)
		{
			SPUGHole hole = _Entities[0] as SPUGHole;

			if (hole == null)
				return;

			if ((_Entities.Count > 1) && (MessageBoxEnh.Show(this, strResources.stEditingHoleGroup, strResources.stWarning,
															  MessageBoxButtons.OKCancel, MessageBoxIcon.Question) == DialogResult.Cancel))
				return;

			// Flags are combined with OR, so setting ShowTargetingOptions from both features has
			// the same effect as setting it once.
			int featureFlags = (int)(LoadingRulesFlags.WorkWithAllLoadingRules | LoadingRulesFlags.IgnorePerimeter);

			if (SPFeatures.AdvLoadingRules)
				featureFlags |= (int)LoadingRulesFlags.ShowTargetingOptions;
			if (SPFeatures.UseHorizons)
				featureFlags |= (int)(LoadingRulesFlags.ShowTargetingOptions | LoadingRulesFlags.ShowProfileOptions);

			string message = _Entities.Count > 1 ? strResources.stEditHoleLoadingMultiple : null;

			// On success the chart is shown even for a group, where Load had hidden it, so the
			// edited loading can be seen.
			if (frmEditLoadingDlg.Execute(this, hole.Loading, featureFlags, null, message))
			{
				_LoadingEditted = true;
				labelControl34.Visible = false;
				loadingChart.Visible = true;
				loadingChart.Refresh();
			}
		}

		public int GetNumTranslationViews()
		{
			return 1;
		}

		/// <summary>
		/// Shows the form modelessly with data setup skipped, as flagged through _TransCheck.
		/// </summary>
		public void ShowTranslationView(int view)
		{
			_TransCheck = true;
			Show();
		}

		private void cbxHoleType_ValueChanged(object sender, EventArgs e)
		{

		}

		private void btnClearUnchargedCollar_Click(object sender, EventArgs e)
		{
			editUnchargedCollar.SetNullValue();
		}

		private void checkSpecifyAngleBearing_CheckedChanged(object sender, EventArgs e)
		{
			UpdateEnableState();
		}

		private void checkSpecifyDipAndDump_CheckedChanged(object sender, EventArgs e)
		{
			UpdateEnableState();
		}

		/// <summary>
		/// Clearing depth to water re-enables the wet check through UpdateEnableState.
		/// </summary>
		private void btnClearDepthToWater_Click(object sender, EventArgs e)
		{
			editDepthToWater.SetNullValue();
			UpdateEnableState();
		}

		private void editDepthToWater_Load(object sender, EventArgs e)
		{

		}

		/// <summary>
		/// Any change to depth to water re-evaluates whether the wet check is usable.
		/// </summary>
		private void editDepthToWater_ValueChanged(object sender, EventArgs e)
		{
			UpdateEnableState();
		}
	}
}
