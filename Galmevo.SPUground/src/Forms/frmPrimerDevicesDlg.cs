/*
 * Shows a modal dialog that lets the user pick a detonator, a booster and/or a DRX device from the
 * current blast context's pick lists, and returns the chosen items' XRIDs. Execute sets which of
 * the three kinds are requested before the form is shown. Load then enables only those combos,
 * fills each one (filtered by blaster model when the defaults are wireless) and preselects the
 * last remembered choice. FormClosing checks an OK close and stores the choices for the
 * preferences manager to save. The form also offers a single view to translation checks.
 */
namespace Galmevo.SPUground.Forms;

using System;
using System.Drawing;
using System.Windows.Forms;
using Calnoza.WinForms;
using Galmevo.RMLibrary.Classes;
using DevExpress.XtraEditors;
using Galmevo.CommonDesign;
using Galmevo.RMLibrary;

public partial class frmPrimerDevicesDlg : XtraForm, IFormTranslationCheck
{
    /// <summary>
    /// Created in the constructor, after InitializeComponent, and used in Load to register what is
    /// remembered and in FormClosing to save it.
    /// </summary>
    private readonly UserInterfacePrefsMgr _UIPrefs;
    /// <summary>
    /// Execute sets these three flags before ShowDialog, so they are already in place when Load and
    /// FormClosing read them.
    /// </summary>
    private bool _SelectDet;
    private bool _SelectBooster;
    private bool _SelectDrx;

    public static bool Execute(IWin32Window parent, bool selectDet, bool selectBooster, bool selectDrx,
        out string ebsRID, out string primerRid, out string drxRid)
    {
        // Set before the dialog opens so that a cancelled dialog, or a kind that was not
        // requested, yields "" rather than an unset value.
        ebsRID = "";
        primerRid = "";
        drxRid = "";

        using (var f = new frmPrimerDevicesDlg())
        {
            f._SelectDet = selectDet;
            f._SelectBooster = selectBooster;
            f._SelectDrx = selectDrx;

            // The title depends on the mix of kinds requested. Only detonator gives Title1 and
            // only booster gives Title3. Any other mix gives Title2, including det+booster, all
            // three, or none.
            if (selectDet && !selectBooster && !selectDrx)
            {
                f.Text = Galmevo.SPUground.Properties.strResources.stPickPrimerDeviceTitle1;
            }
            else if (selectBooster && !selectDet && !selectDrx)
            {
                f.Text = Galmevo.SPUground.Properties.strResources.stPickPrimerDeviceTitle3;
            }
            else
            {
                f.Text = Galmevo.SPUground.Properties.strResources.stPickPrimerDeviceTitle2;
            }

            if (f.ShowDialog(parent) == DialogResult.OK)
            {
                // The combos are read inside the using block, because the form is disposed when it
                // ends.
                if (selectDet)
                {
                    // FormClosing refuses OK while a required combo has no selection, except without
                    // a blast context, where the output stays ""; unrequested outputs stay "".
                    ebsRID = (f.comboDetonator.SelectedItem as PickListItem)?.XRID ?? "";
                }

                if (selectBooster)
                {
                    primerRid = (f.comboBooster.SelectedItem as PickListItem)?.XRID ?? "";
                }

                if (selectDrx)
                {
                    drxRid = (f.comboDrx.SelectedItem as PickListItem)?.XRID ?? "";
                }

                return true;
            }

            return false;
        }
    }

    /// <summary>
    /// These start empty and are filled from saved preferences once Load registers them. An empty
    /// value means nothing is preselected beyond the first item.
    /// </summary>
    private string _LastRID = "";
    private string _LastBoosterRID = "";
    private string _LastDrxRID = "";

    public frmPrimerDevicesDlg()
    {
        this.InitializeComponent();
        this._UIPrefs = new UserInterfacePrefsMgr(this);
    }

    private void frmEBSPickDeviceDlg_Load(object sender, EventArgs e)
    {
        // The strings passed below name the private fields, so renaming a field means changing its
        // string too. Registration comes before the combos are filled, since the code further down
        // reads these fields.
        this._UIPrefs.RememberForm(UserInterfacePrefsMgr.FIXED_SIZE);
        this._UIPrefs.RememberProperty(this, "_LastRID");
        this._UIPrefs.RememberProperty(this, "_LastBoosterRID");
        this._UIPrefs.RememberProperty(this, "_LastDrxRID");

        // With no blast context, the combos stay empty and enabled as designed, and FormClosing
        // skips its checks as well.
        if (BlastContext.Context == null)
        {
            return;
        }

        this.labelDetonator.Enabled = this._SelectDet;
        this.comboDetonator.Enabled = this._SelectDet;

        this.labelBooster.Enabled = this._SelectBooster;
        this.comboBooster.Enabled = this._SelectBooster;

        this.labelDrx.Enabled = this._SelectDrx;
        this.comboDrx.Enabled = this._SelectDrx;

        // Wireless defaults make GetPickList use its wireless mode and narrow each list to the
        // configured blaster model. Any other model value leaves the list unfiltered.
        var use200Logic = BlastContext.Context.SPDefaultValues.IsWireless();

        if (this._SelectDet)
        {
            var pl = BlastContext.Context.PickLists.GetPickList(RMPickListMgr.GetEBS | RMPickListMgr.GetNoPackages, use200Logic, false);

            if (use200Logic)
            {
                if (BlastContext.Context.SPDefaultValues.EBSBlasterModel == CDDefinitions.EBSBlasterType.EBS100)
                {
                    // Drops every item that the wireless check does not accept for this model, so
                    // only EBS100-compatible initiators remain.
                    pl.Items.RemoveAll(x => !WirelessResources.WirelessInitiatorIs100(x));
                }
                else if (BlastContext.Context.SPDefaultValues.EBSBlasterModel == CDDefinitions.EBSBlasterType.EBS200)
                {
                    pl.Items.RemoveAll(x => !WirelessResources.WirelessInitiatorIs200(x));
                }
            }

            pl.FillList(this.comboDetonator.Properties.Items);

            if (this._LastRID != "")
            {
                // Looks up the remembered RID among the filled items and takes the resulting index
                // as the selection.
                this.comboDetonator.SelectedIndex = PickList.FindRIDinList(this.comboDetonator.Properties.Items, this._LastRID);
            }

            // Clamps any negative index to 0, so the first item is selected. For example, a
            // remembered RID that is missing from the current list, or no remembered RID at all,
            // ends on item 0.
            this.comboDetonator.SelectedIndex = Math.Max(this.comboDetonator.SelectedIndex, 0);
        }

        if (this._SelectBooster)
        {
            var pl = BlastContext.Context.PickLists.GetPickList(RMPickListMgr.GetPrimers, use200Logic, false);

            if (use200Logic)
            {
                if (BlastContext.Context.SPDefaultValues.EBSBlasterModel == CDDefinitions.EBSBlasterType.EBS100)
                {
                    // The booster list is filtered with the same DRX checks that the DRX list uses
                    // below.
                    pl.Items.RemoveAll(x => !WirelessResources.WirelessDrxIs100(x));
                }
                else if (BlastContext.Context.SPDefaultValues.EBSBlasterModel == CDDefinitions.EBSBlasterType.EBS200)
                {
                    pl.Items.RemoveAll(x => !WirelessResources.WirelessDrxIs200(x));
                }
            }

            pl.FillList(this.comboBooster.Properties.Items);

            if (this._LastBoosterRID != "")
            {
                this.comboBooster.SelectedIndex = PickList.FindRIDinList(this.comboBooster.Properties.Items, this._LastBoosterRID);
            }

            this.comboBooster.SelectedIndex = Math.Max(this.comboBooster.SelectedIndex, 0);
        }

        if (this._SelectDrx)
        {
            var pl = BlastContext.Context.PickLists.GetPickList(RMPickListMgr.GetOther, use200Logic, false);
            
            if (use200Logic)
            {
                if (BlastContext.Context.SPDefaultValues.EBSBlasterModel == CDDefinitions.EBSBlasterType.EBS100)
                {
                    pl.Items.RemoveAll(x => !WirelessResources.WirelessDrxIs100(x));
                }
                else if (BlastContext.Context.SPDefaultValues.EBSBlasterModel == CDDefinitions.EBSBlasterType.EBS200)
                {
                    pl.Items.RemoveAll(x => !WirelessResources.WirelessDrxIs200(x));
                }
            }

            pl.FillList(this.comboDrx.Properties.Items);

            if (this._LastDrxRID != "")
            {
                this.comboDrx.SelectedIndex = PickList.FindRIDinList(this.comboDrx.Properties.Items, this._LastDrxRID);
            }

            this.comboDrx.SelectedIndex = Math.Max(this.comboDrx.SelectedIndex, 0);
        }
    }

    private void frmEBSPickDeviceDlg_Shown(object sender, EventArgs e)
    {
        SHOTPlus.Services.AnalyticsService.Instance.TrackFormView(this);
    }

    private void frmEBSPickDeviceDlg_FormClosing(object sender, FormClosingEventArgs e)
    {
        if (BlastContext.Context == null)
        {
            return;
        }

        // Checks run only for an OK close, in the order detonator, booster, DRX. The first
        // requested combo with no selection cancels the close and shows its message, and nothing
        // is saved.
        if (this.DialogResult == DialogResult.OK)
        {
            if (this._SelectDet && this.comboDetonator.SelectedIndex < 0)
            {
                e.Cancel = true;
                XtraMessageBox.Show(Galmevo.SPUground.Properties.strResources.stPlsChooseEBS);
                return;
            }

            if (this._SelectBooster && this.comboBooster.SelectedIndex < 0)
            {
                e.Cancel = true;
                XtraMessageBox.Show(Galmevo.SPUground.Properties.strResources.stPleaseSelectBooster);
                return;
            }

            if (this._SelectDrx && this.comboDrx.SelectedIndex < 0)
            {
                e.Cancel = true;
                XtraMessageBox.Show(Galmevo.SPUground.Properties.strResources.stPleaseSelectDrx);
                return;
            }

            // All three combos are read, including ones that were not requested and so were never
            // filled.
            this._LastRID = (this.comboDetonator.SelectedItem as Galmevo.RMLibrary.PickListItem)?.XRID;
            this._LastBoosterRID = (this.comboBooster.SelectedItem as Galmevo.RMLibrary.PickListItem)?.XRID;
            this._LastDrxRID = (this.comboDrx.SelectedItem as Galmevo.RMLibrary.PickListItem)?.XRID;

            // Saving happens only after a valid OK close, so a cancelled dialog keeps the
            // preferences stored earlier.
            this._UIPrefs.Save();
        }
    }

    public int GetNumTranslationViews()
    {
        // The dialog has one layout, so the translation checker needs to show only one view.
        return 1;
    }

    public void ShowTranslationView(int view)
    {
        // The view number is ignored, and the form is shown modelessly for checking rather than
        // through Execute.
        this.Show();
    }

    /// <summary>
    /// These explicit interface members simply pass through to the form's own Hide, Close and
    /// Location.
    /// </summary>
    void IFormTranslationCheck.Hide()
    {
        this.Hide();
    }

    void IFormTranslationCheck.Close()
    {
        this.Close();
    }

    Point IFormTranslationCheck.Location
    {
        get { return this.Location; }
        set { this.Location = value; }
    }
}
