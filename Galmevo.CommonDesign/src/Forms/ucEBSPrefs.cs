/*
 * Edits the blaster, logger, delay times, option flags and COM port in a single settings page that
 * runs in one of two modes, chosen by SetDataContainer. If it is given a DefaultValues object,
 * values are read from and written to BlastContext.Context's SPDesignData and SPDefaultValues.
 * Otherwise they go to PreferenceMgr.UserData keys. In both modes the COM port choice is kept in
 * AppUtils.UserData. SetDataContainer must run first: SetControlValues fills the blaster list,
 * loads the controls and then clears _Setup, so the blaster change handler only reacts to user
 * edits. AcceptChanges validates the choices against hardware limits and the blast context, then
 * GetControlValues writes them out and posts notifications.
 */
using Calnoza.Utils.IO;
using Calnoza.WinForms;
using Galmevo.CommonDesign.Properties;
using Galmevo.WinForms;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors.Controls;
using QuateLio;
using QuateLio.Hardware;

namespace Galmevo.CommonDesign.Forms
{
  /// <summary>
  /// Summary description for ucEBSPrefs.
  /// </summary>
  public class ucEBSPrefs : DevExpress.XtraEditors.XtraUserControl, IModuleAppSettingsPage, IucTranslationCheck
  {
    private DevExpress.XtraEditors.LabelControl labelHeading;
    private DevExpress.XtraEditors.CheckEdit chkUseOffsets;
    private DevExpress.XtraEditors.LabelControl labelControl2;
    private DevExpress.XtraEditors.LabelControl labelControl3;
    private DevExpress.XtraEditors.SpinEdit editDelayInc1;
    private DevExpress.XtraEditors.SpinEdit editDelayInc2;
    private DevExpress.XtraEditors.LabelControl labelControl4;
    private DevExpress.XtraEditors.SpinEdit editDelayInc3;
    private DevExpress.XtraEditors.LabelControl labelControl5;
    private DevExpress.XtraEditors.SpinEdit editMaxTime;
    private DevExpress.XtraEditors.LabelControl labelControl6;
    private DevExpress.XtraEditors.SpinEdit editIntraDeck;
    private DevExpress.XtraEditors.LabelControl labelControl7;
    private DevExpress.XtraEditors.SpinEdit editInterDeck;
    private DevExpress.XtraEditors.LabelControl labelControl8;
    private DevExpress.XtraEditors.ComboBoxEdit cbxBlaster;
    private DevExpress.XtraEditors.LabelControl labelControl1;
    private DevExpress.XtraEditors.LabelControl labelControl9;
    private DevExpress.XtraEditors.LabelControl labelControl10;
    private DevExpress.XtraEditors.LabelControl labelControl11;
    private DevExpress.XtraEditors.LabelControl labelControl12;
    private DevExpress.XtraEditors.LabelControl labelControl13;
    private DevExpress.XtraEditors.CheckEdit chkUseNotional;
    private DevExpress.XtraEditors.CheckEdit chkStrataBlast;
    private DevExpress.XtraEditors.ComboBoxEdit cbxComPort;
    private DevExpress.XtraEditors.LabelControl labelControl15;
    private DevExpress.XtraEditors.CheckEdit chkFixedList;
    /// <summary>
    /// Null means preferences mode and non-null means design mode. Even in design mode the values
    /// are read from and written to BlastContext.Context, not to this object.
    /// </summary>
    private DefaultValues _Settings;
    /// <summary>
    /// GetControlValues sets this in design mode when the strata timing flag differs from the
    /// stored one. AcceptChanges then posts NotifyHorizonsUpdated.
    /// </summary>
    private bool _HorizonsChanged;

    // when initialising, do not raise subsequent events
    private bool _Setup = true;
    private DevExpress.XtraEditors.CheckEdit chkRetiming;
    private DevExpress.XtraEditors.CheckEdit chkUsingIkon1;
    private DevExpress.XtraEditors.CheckEdit chkUse522d;
    private DevExpress.XtraEditors.CheckEdit chkMarkManualHoles;
    private DevExpress.XtraEditors.CheckEdit chkAllowSubMSTiming;
    private DevExpress.XtraEditors.LabelControl lblSubMSDelayUnits3;
    private DevExpress.XtraEditors.LabelControl lblSubMSDelayUnits2;
    private DevExpress.XtraEditors.LabelControl lblSubMSDelayUnits1;
    private DevExpress.XtraEditors.SpinEdit editSubMSDelayInc3;
    private DevExpress.XtraEditors.LabelControl lblSubMSDelayInc3;
    private DevExpress.XtraEditors.SpinEdit editSubMSDelayInc2;
    private DevExpress.XtraEditors.LabelControl lblSubMSDelayInc2;
    private DevExpress.XtraEditors.SpinEdit editSubMSDelayInc1;
    private DevExpress.XtraEditors.LabelControl lblSubMSDelayInc1;
    /// <summary>
    /// Holds the sub-millisecond flag as it was loaded. AcceptChanges compares the check box
    /// against it to tell whether the user is turning the mode on or off.
    /// </summary>
    private bool _allowSubMSTimingLoadedValue;
    /// <summary> 
    /// Required designer variable.
    /// </summary>
    private System.ComponentModel.IContainer components = null;
    private DevExpress.XtraEditors.ComboBoxEdit cbxLogger;
    private DevExpress.XtraEditors.LabelControl labelControl14;
    /// <summary>
    /// ShowTranslationView sets this flag, and the Load handler then returns before configuring any
    /// editors.
    /// </summary>
    private bool _TransCheck;

    public ucEBSPrefs()
    {
      // This call is required by the Windows.Forms Designer.
      InitializeComponent();
    }

    #region Utility Functions

    /// <summary>
    /// Rebuilds the blaster list and loads every control from the blast context (design mode) or
    /// from user preferences, then clears _Setup and refreshes the enabled states. The first four
    /// items are the wired models in the order added, so they always sit at indexes 0 to 3.
    /// IsBlasterTypeBlaster3000, IsBlasterWireless and UpdateControlState depend on that order.
    /// </summary>
    void SetControlValues()
    {
      // -------- Blaster Types -------------
      cbxBlaster.Properties.Items.Clear();

      cbxBlaster.Properties.Items.Add(new ListItemHelper<CDDefinitions.EBSBlasterType>(DefaultValues.EBSBlasterModelNames(CDDefinitions.EBSBlasterType.BLASTER_400), CDDefinitions.EBSBlasterType.BLASTER_400));
      cbxBlaster.Properties.Items.Add(new ListItemHelper<CDDefinitions.EBSBlasterType>(DefaultValues.EBSBlasterModelNames(CDDefinitions.EBSBlasterType.BLASTER_SURBS), CDDefinitions.EBSBlasterType.BLASTER_SURBS));
      cbxBlaster.Properties.Items.Add(new ListItemHelper<CDDefinitions.EBSBlasterType>(DefaultValues.EBSBlasterModelNames(CDDefinitions.EBSBlasterType.BLASTER_CEBS), CDDefinitions.EBSBlasterType.BLASTER_CEBS));
      cbxBlaster.Properties.Items.Add(new ListItemHelper<CDDefinitions.EBSBlasterType>(DefaultValues.EBSBlasterModelNames(CDDefinitions.EBSBlasterType.BLASTER_3000), CDDefinitions.EBSBlasterType.BLASTER_3000));

      // The WebGen entries are optional, so their positions vary. For example, with only
      // AllowWebGen200 set, WEBGEN_200 sits at index 4. That is why these entries are located with
      // FindInList by payload rather than by a fixed index.
      if (SPFeatures.AllowWebGen100)
        cbxBlaster.Properties.Items.Add(new ListItemHelper<CDDefinitions.EBSBlasterType>(DefaultValues.EBSBlasterModelNames(CDDefinitions.EBSBlasterType.WEBGEN_100), CDDefinitions.EBSBlasterType.WEBGEN_100));

      if (SPFeatures.AllowWebGen200)
        cbxBlaster.Properties.Items.Add(new ListItemHelper<CDDefinitions.EBSBlasterType>(DefaultValues.EBSBlasterModelNames(CDDefinitions.EBSBlasterType.WEBGEN_200), CDDefinitions.EBSBlasterType.WEBGEN_200));

      // Design mode reads from BlastContext.Context. The first logger entry is the fallback for
      // every blaster model.
      if (_Settings != null)
      {
        // Logger modes - this will get overwritten if a blaster 3000 
        cbxLogger.SelectedIndex = 0;

        // blast mode
        if (BlastContext.Context.SPDefaultValues.EBSBlasterModel == CDDefinitions.EBSBlasterType.BLASTER_400)
          cbxBlaster.SelectedIndex = 0;
        else if (BlastContext.Context.SPDefaultValues.EBSBlasterModel == CDDefinitions.EBSBlasterType.BLASTER_CEBS)
          cbxBlaster.SelectedIndex = 2;
        else if (BlastContext.Context.SPDefaultValues.EBSBlasterModel == CDDefinitions.EBSBlasterType.BLASTER_SURBS)
          cbxBlaster.SelectedIndex = 1;
        else if (BlastContext.Context.SPDefaultValues.EBSBlasterModel == CDDefinitions.EBSBlasterType.BLASTER_3000)
        {
          cbxBlaster.SelectedIndex = 3;
          // The logger combo is only meaningful for Blaster 3000. A stored logger type other than
          // the two Ikon ones falls back to the first entry.
          if (BlastContext.Context.SPDefaultValues.EBSLoggerModel == CDDefinitions.EBSLoggerType.IKON_LOGGER_NEWGEN)
            cbxLogger.SelectedIndex = 0;
          else if (BlastContext.Context.SPDefaultValues.EBSLoggerModel == CDDefinitions.EBSLoggerType.IKON_LOGGER_II)
            cbxLogger.SelectedIndex = 1;
          else
            cbxLogger.SelectedIndex = 0;
        }
        else if (BlastContext.Context.SPDefaultValues.EBSBlasterModel == CDDefinitions.EBSBlasterType.WEBGEN_100)
          cbxBlaster.SelectedIndex = ListItemHelperBase<string, CDDefinitions.EBSBlasterType>.FindInList(cbxBlaster.Properties.Items, CDDefinitions.EBSBlasterType.WEBGEN_100);
        else if (BlastContext.Context.SPDefaultValues.EBSBlasterModel == CDDefinitions.EBSBlasterType.WEBGEN_200)
          cbxBlaster.SelectedIndex = ListItemHelperBase<string, CDDefinitions.EBSBlasterType>.FindInList(cbxBlaster.Properties.Items, CDDefinitions.EBSBlasterType.WEBGEN_200);
        else
        cbxBlaster.SelectedIndex = 0;

        // times
        if (!ShowAllowSubMSTiming())
        {
          // ShowAllowSubMSTiming reads the blaster index chosen just above. When it is false, the
          // context flag is cleared here, so _allowSubMSTimingLoadedValue, read further down, is
          // also false.
          BlastContext.Context.SPDesignData.AllowSubMSTiming = false;
        }
        // Convert.ToDecimal throws OverflowException for NaN or for a double outside the decimal
        // range.
        editMaxTime.Value = Convert.ToDecimal(BlastContext.Context.SPDesignData.EBSMaxFiringTime);
        editInterDeck.Value = Convert.ToDecimal(BlastContext.Context.SPDesignData.EBSInterDeckDelay);
        editIntraDeck.Value = Convert.ToDecimal(BlastContext.Context.SPDesignData.EBSIntraDeckDelay);
        editDelayInc1.Value = Convert.ToDecimal(BlastContext.Context.SPDesignData.EBSDelayInc1);
        editDelayInc2.Value = Convert.ToDecimal(BlastContext.Context.SPDesignData.EBSDelayInc2);
        editDelayInc3.Value = Convert.ToDecimal(BlastContext.Context.SPDesignData.EBSDelayInc3);
        editSubMSDelayInc1.Value = Convert.ToDecimal(BlastContext.Context.SPDesignData.EBSSubMSDelayInc1);
        editSubMSDelayInc2.Value = Convert.ToDecimal(BlastContext.Context.SPDesignData.EBSSubMSDelayInc2);
        editSubMSDelayInc3.Value = Convert.ToDecimal(BlastContext.Context.SPDesignData.EBSSubMSDelayInc3);

        // other
        chkUseOffsets.Checked = BlastContext.Context.SPDesignData.EBSUseOffsets;
        chkUseNotional.Checked = BlastContext.Context.SPDefaultValues.EBSUseNotionalCoords;
        chkUseNotional.Visible = SPFeatures.AdvHoleLayout;
        chkRetiming.Checked = BlastContext.Context.SPDesignData.EBSApplyIDsAndDelaysFromUploads;

        // strata details
        chkStrataBlast.Checked = BlastContext.Context.SPDesignData.EBSStrataTiming && SPFeatures.StrataBlasting;
        chkStrataBlast.Visible = SPFeatures.StrataBlasting;
        if (SPFeatures.StrataBlasting && chkStrataBlast.Checked)
        {
          chkUseOffsets.Checked = true;
          chkUseOffsets.Enabled = false;
        }

        // filter coms ports
        chkFixedList.Checked = AppUtils.UserData.asBool("General/ComPortFullList", false);

        // II support
        chkUse522d.Checked = BlastContext.Context.SPDesignData.SupportIkonReload;
        // The check box shows the inverse of SupportIkon2dets. Preferences mode saves it inverted
        // back the same way.
        chkUsingIkon1.Checked = !BlastContext.Context.SPDesignData.SupportIkon2dets;

        // manual hole handling
        chkMarkManualHoles.Checked = BlastContext.Context.SPDesignData.MarkManualTimes;
        // This visibility depends on the blaster selection made above, so it must stay after that
        // selection.
        chkAllowSubMSTiming.Visible = ShowAllowSubMSTiming();
        _allowSubMSTimingLoadedValue = BlastContext.Context.SPDesignData.AllowSubMSTiming;

        // SetComList reads chkFixedList, so it has to run after that box is loaded. Setting
        // chkFixedList may already have rebuilt the list once through its CheckedChanged handler.
        SetComList();
      }
      else
      {
        // Preferences mode - load from user settings
        // Logger modes - this will get overwritten if a blaster 3000 
        cbxLogger.SelectedIndex = 0;

        // blaster mode
        int blasterTypeValue = PreferenceMgr.UserData.asInteger("DefaultValues/EBSModel", DefaultValues.DEF_EBS_BLASTER);
        // The stored integer is the enum value, mapped here to list positions. Any value not
        // listed selects the first entry.
        switch (blasterTypeValue)
        {
          case (int)CDDefinitions.EBSBlasterType.BLASTER_400:
            cbxBlaster.SelectedIndex = 0;
            break;
          case (int)CDDefinitions.EBSBlasterType.BLASTER_SURBS:
            cbxBlaster.SelectedIndex = 1;
            break;
          case (int)CDDefinitions.EBSBlasterType.BLASTER_CEBS:
            cbxBlaster.SelectedIndex = 2;
            break;
          case (int)CDDefinitions.EBSBlasterType.BLASTER_3000:
            cbxBlaster.SelectedIndex = 3;
            // The stored logger integer is used directly as the combo index.
            cbxLogger.SelectedIndex = PreferenceMgr.UserData.asInteger("DefaultValues/EBSLoggerModel", DefaultValues.DEF_EBS_LOGGER);
            break;
          case (int)CDDefinitions.EBSBlasterType.WEBGEN_100:
            cbxBlaster.SelectedIndex = ListItemHelperBase<string, CDDefinitions.EBSBlasterType>.FindInList(cbxBlaster.Properties.Items, CDDefinitions.EBSBlasterType.WEBGEN_100);
            break;
          case (int)CDDefinitions.EBSBlasterType.WEBGEN_200:
            cbxBlaster.SelectedIndex = ListItemHelperBase<string, CDDefinitions.EBSBlasterType>.FindInList(cbxBlaster.Properties.Items, CDDefinitions.EBSBlasterType.WEBGEN_200);
            break;
          default:
            cbxBlaster.SelectedIndex = 0;
            break;
        }

        // times
        editMaxTime.Value = Convert.ToDecimal(PreferenceMgr.UserData.asDouble("SPDesignData/EBSMaxFiringTime", DesignData.DEF_EBS_MAX_TIME));
        // The inter and intra deck delays share the same default.
        editInterDeck.Value = Convert.ToDecimal(PreferenceMgr.UserData.asDouble("SPDesignData/EBSInterDeckDelay1", DesignData.DEF_EBS_DECK_DELAY));
        editIntraDeck.Value = Convert.ToDecimal(PreferenceMgr.UserData.asDouble("SPDesignData/EBSIntraDeckDelay1", DesignData.DEF_EBS_DECK_DELAY));
        editDelayInc1.Value = Convert.ToDecimal(PreferenceMgr.UserData.asDouble("SPDesignData/EBSInc1", DesignData.DEF_EBS_INC_1));
        editDelayInc2.Value = Convert.ToDecimal(PreferenceMgr.UserData.asDouble("SPDesignData/EBSInc2", DesignData.DEF_EBS_INC_2));
        editDelayInc3.Value = Convert.ToDecimal(PreferenceMgr.UserData.asDouble("SPDesignData/EBSInc3", DesignData.DEF_EBS_INC_3));

        editSubMSDelayInc1.Value = Convert.ToDecimal(PreferenceMgr.UserData.asDouble("SPDesignData/EBSSubMSInc1", DesignData.DEF_EBS_SUBMS_INC_1));
        editSubMSDelayInc2.Value = Convert.ToDecimal(PreferenceMgr.UserData.asDouble("SPDesignData/EBSSubMSInc2", DesignData.DEF_EBS_SUBMS_INC_2));
        editSubMSDelayInc3.Value = Convert.ToDecimal(PreferenceMgr.UserData.asDouble("SPDesignData/EBSSubMSInc3", DesignData.DEF_EBS_SUBMS_INC_3));

        // other
        chkUseOffsets.Checked = PreferenceMgr.UserData.asBool("SPDesignData/EBSUseOffsets", false);
        chkUseNotional.Checked = PreferenceMgr.UserData.asBool("DefaultValues/EBSUseNotionalCoords", false);
        chkUseNotional.Visible = SPFeatures.AdvHoleLayout;
        chkStrataBlast.Checked = PreferenceMgr.UserData.asBool("SPDesignData/EBSStrataTiming", false) && SPFeatures.StrataBlasting;
        chkStrataBlast.Visible = SPFeatures.StrataBlasting;
        chkRetiming.Checked = PreferenceMgr.UserData.asBool("SPDesignData/EBSApplyIDsAndDelaysFromUploads", true);
        if (SPFeatures.StrataBlasting && chkStrataBlast.Checked)
        {
          chkUseOffsets.Checked = true;
          chkUseOffsets.Enabled = false;
        }
        chkFixedList.Checked = AppUtils.UserData.asBool("General/ComPortFullList", false);

        // II support
        chkUse522d.Checked = PreferenceMgr.UserData.asBool("SPDesignData/EBSSupportReload", false);
        chkUsingIkon1.Checked = !PreferenceMgr.UserData.asBool("SPDesignData/EBSSupportIkon2Dets", false);

        // manual hole handling
        chkMarkManualHoles.Checked = PreferenceMgr.UserData.asBool("SPDesignData/EBSMarkManualTimes", false);

        chkAllowSubMSTiming.Visible = ShowAllowSubMSTiming();
        // Preferences keep the sub-millisecond flag under their own key, separate from the design
        // data.
        _allowSubMSTimingLoadedValue = PreferenceMgr.UserData.asBool("SPDesignData/PREF_EBSSUBMSTIMES", false);
        SetComList();
      }

      // Enable AllowSubMSTiming checkbox in Preferences form even if Design is currently using NoneLII (WG or Bk3k)
      // Conversely, don't enable if Design is using LII in normal MS mode
      chkAllowSubMSTiming.Checked = _allowSubMSTimingLoadedValue && chkAllowSubMSTiming.Visible;
      // The cbxBlaster handler only resets the max time and logger once _Setup is false. Clearing
      // it after every value is loaded stops those resets from overwriting the loaded values.
      // UpdateControlState then applies the final enabled states once.
      _Setup = false;      // setting control values has generated events that also set control enabled states
      UpdateControlState();
    }

    /// <summary>
    /// Decides whether the sub-millisecond check box is offered. The result also requires Blaster
    /// 3000 to be the selected item.
    /// </summary>
    private bool ShowAllowSubMSTiming()
    {
      bool isAllowSubMSTimingEnabled = false;
      return isAllowSubMSTimingEnabled && IsBlasterTypeBlaster3000();
    }

    /// <summary>
    /// Relies on Blaster 3000 being the fourth item added in SetControlValues.
    /// </summary>
    private bool IsBlasterTypeBlaster3000()
    {
      return cbxBlaster.SelectedIndex == 3;   // If Blaster 3000 is selected in combo box
    }

    /// <summary>
    /// Any index past the four wired models is a WebGen entry, since only WebGen items are added
    /// after them.
    /// </summary>
    private bool IsBlasterWireless()
    {
      return cbxBlaster.SelectedIndex > 3;  // If WebGen 100 or 200 is selected in combo box
    }
    /// <summary>
    /// Matches by payload instead of index because WebGen positions depend on the enabled features.
    /// A blaster must be selected, which AcceptChanges checks before any caller reaches this.
    /// </summary>
    private bool IsBlasterWireless100()
    {
      return (cbxBlaster.SelectedItem as ListItemHelper<CDDefinitions.EBSBlasterType>).Payload == CDDefinitions.EBSBlasterType.WEBGEN_100;   // If WebGen 100 is selected in combo box
    }
    private bool IsBlasterWireless200()
    {
      return (cbxBlaster.SelectedItem as ListItemHelper<CDDefinitions.EBSBlasterType>).Payload == CDDefinitions.EBSBlasterType.WEBGEN_200;   // If WebGen 200 is selected in combo box
    }

    /// <summary>
    /// update the enabled and visible state of the controls
    /// </summary>
    void UpdateControlState()
    {
      // Runs after loading and from the offsets and blaster handlers. The deck delay editors are
      // editable only while offsets are off. The logger choice is editable only for Blaster 3000
      // and is hidden for WebGen entries, whose logger type GetLoggerValue derives from the
      // blaster itself.
      editInterDeck.Enabled = !chkUseOffsets.Checked;
      editIntraDeck.Enabled = !chkUseOffsets.Checked;
      cbxLogger.Enabled = (cbxBlaster.SelectedIndex == 3);  // Only activates is Blaster 3000 is selected
      cbxLogger.Visible = !this.IsBlasterWireless();        // Hidden if a Wifi Blaster is selected
    }



    /// <summary>
    /// Writes the controls back either to preferences or to the blast context, depending on
    /// _Settings. It dereferences the selected blaster item, so it must only run after
    /// AcceptChanges has confirmed a selection.
    /// </summary>
    void GetControlValues()
    {
      // Reset on each call so that an earlier design-mode save cannot trigger a second horizons
      // notification. Preferences mode leaves it false.
      _HorizonsChanged = false;
      // Computed once for both modes, so the saved logger matches the one AcceptChanges validated.
      CDDefinitions.EBSLoggerType newEBSLoggerType = GetLoggerValue();

      if (_Settings == null)
      {
        // Preferences mode - save to user settings
        PreferenceMgr.UserData.SetValue("DefaultValues/EBSModel",
          (int)(cbxBlaster.SelectedItem as ListItemHelper<CDDefinitions.EBSBlasterType>).Payload);

        PreferenceMgr.UserData.SetValue("DefaultValues/EBSLoggerModel", (int)newEBSLoggerType);

        // times
        PreferenceMgr.UserData.SetValue("SPDesignData/EBSMaxFiringTime", Convert.ToDouble(editMaxTime.Value));
        PreferenceMgr.UserData.SetValue("SPDesignData/EBSInterDeckDelay1", Convert.ToDouble(editInterDeck.Value));
        PreferenceMgr.UserData.SetValue("SPDesignData/EBSIntraDeckDelay1", Convert.ToDouble(editIntraDeck.Value));
        PreferenceMgr.UserData.SetValue("SPDesignData/EBSInc1", Convert.ToDouble(editDelayInc1.Value));
        PreferenceMgr.UserData.SetValue("SPDesignData/EBSInc2", Convert.ToDouble(editDelayInc2.Value));
        PreferenceMgr.UserData.SetValue("SPDesignData/EBSInc3", Convert.ToDouble(editDelayInc3.Value));
        PreferenceMgr.UserData.SetValue("SPDesignData/EBSSubMSInc1", Convert.ToDouble(editSubMSDelayInc1.Value));
        PreferenceMgr.UserData.SetValue("SPDesignData/EBSSubMSInc2", Convert.ToDouble(editSubMSDelayInc2.Value));
        PreferenceMgr.UserData.SetValue("SPDesignData/EBSSubMSInc3", Convert.ToDouble(editSubMSDelayInc3.Value));

        // Strata timing implies offsets, so the saved offsets flag is true when either box is
        // ticked. Design mode uses the same rule.
        PreferenceMgr.UserData.SetValue("SPDesignData/EBSUseOffsets", chkUseOffsets.Checked || chkStrataBlast.Checked);
        PreferenceMgr.UserData.SetValue("DefaultValues/EBSUseNotionalCoords", chkUseNotional.Checked);
        PreferenceMgr.UserData.SetValue("SPDesignData/EBSStrataTiming", chkStrataBlast.Checked);
        PreferenceMgr.UserData.SetValue("SPDesignData/EBSApplyIDsAndDelaysFromUploads", chkRetiming.Checked);

        // II - support ikon 2 dets
        PreferenceMgr.UserData.SetValue("SPDesignData/EBSSupportIkon2Dets", !chkUsingIkon1.Checked);
        PreferenceMgr.UserData.SetValue("SPDesignData/EBSSupportReload", chkUse522d.Checked);

        // manual hole handling
        PreferenceMgr.UserData.SetValue("SPDesignData/EBSMarkManualTimes", chkMarkManualHoles.Checked);
        PreferenceMgr.UserData.SetValue("SPDesignData/PREF_EBSSUBMSTIMES", chkAllowSubMSTiming.Checked);
      }
      else
      {
        // Design mode - save to settings object
        BlastContext.Context.SPDesignData.EBSMaxFiringTime = Convert.ToDouble(editMaxTime.Value);
        BlastContext.Context.SPDesignData.EBSInterDeckDelay = Convert.ToDouble(editInterDeck.Value);
        BlastContext.Context.SPDesignData.EBSIntraDeckDelay = Convert.ToDouble(editIntraDeck.Value);
        BlastContext.Context.SPDesignData.EBSDelayInc1 = Convert.ToDouble(editDelayInc1.Value);
        BlastContext.Context.SPDesignData.EBSDelayInc2 = Convert.ToDouble(editDelayInc2.Value);
        BlastContext.Context.SPDesignData.EBSDelayInc3 = Convert.ToDouble(editDelayInc3.Value);
        BlastContext.Context.SPDefaultValues.EBSBlasterModel = (cbxBlaster.SelectedItem as ListItemHelper<CDDefinitions.EBSBlasterType>).Payload;
        BlastContext.Context.SPDefaultValues.EBSLoggerModel = newEBSLoggerType;

        BlastContext.Context.SPDesignData.EBSUseOffsets = chkUseOffsets.Checked || chkStrataBlast.Checked;
        BlastContext.Context.SPDefaultValues.EBSUseNotionalCoords = chkUseNotional.Checked;
        // Compared before the new strata flag is written on the next statement. Swapping the two
        // would make the change undetectable.
        _HorizonsChanged = (BlastContext.Context.SPDesignData.EBSStrataTiming != chkStrataBlast.Checked);
        // strata blast details
        BlastContext.Context.SPDesignData.EBSStrataTiming = chkStrataBlast.Checked;
        BlastContext.Context.SPDesignData.EBSApplyIDsAndDelaysFromUploads = chkRetiming.Checked;

        // II support
        BlastContext.Context.SPDesignData.SupportIkonReload = chkUse522d.Checked;
        BlastContext.Context.SPDesignData.SupportIkon2dets = true;

        // manual hole handling
        BlastContext.Context.SPDesignData.MarkManualTimes = chkMarkManualHoles.Checked;
        BlastContext.Context.SPDesignData.AllowSubMSTiming = chkAllowSubMSTiming.Checked;
        // Turning sub-millisecond mode off resets the three sub-millisecond increments to fixed
        // values and rounds both deck delays to whole numbers. Math.Round uses banker's rounding
        // by default, so 12.4 becomes 12, 12.5 becomes 12 and 13.5 becomes 14.
        if (!BlastContext.Context.SPDesignData.AllowSubMSTiming)
        {
          //If user intends to switch off SubMS mode then reset their inter/intra/sub-ms values to the defaults
          BlastContext.Context.SPDesignData.EBSSubMSDelayInc1 = Convert.ToDouble(0.1);
          BlastContext.Context.SPDesignData.EBSSubMSDelayInc2 = Convert.ToDouble(0.2);
          BlastContext.Context.SPDesignData.EBSSubMSDelayInc3 = Convert.ToDouble(0.5);
          BlastContext.Context.SPDesignData.EBSInterDeckDelay = Math.Round(BlastContext.Context.SPDesignData.EBSInterDeckDelay, 0);
          //round inter/intra if user intends disabling SubMS mode
          BlastContext.Context.SPDesignData.EBSIntraDeckDelay = Math.Round(BlastContext.Context.SPDesignData.EBSIntraDeckDelay, 0);
        }
        else
        {
          BlastContext.Context.SPDesignData.EBSSubMSDelayInc1 = Convert.ToDouble(editSubMSDelayInc1.Value);
          BlastContext.Context.SPDesignData.EBSSubMSDelayInc2 = Convert.ToDouble(editSubMSDelayInc2.Value);
          BlastContext.Context.SPDesignData.EBSSubMSDelayInc3 = Convert.ToDouble(editSubMSDelayInc3.Value);
        }
      }

      // The COM port and list mode are saved to AppUtils.UserData in both modes. With no port
      // selected, the previously stored port is left as it was.
      int commPortIndex = -1;
      if (this.cbxComPort.SelectedIndex > -1)
      {
        commPortIndex = (this.cbxComPort.SelectedItem as CommPortItem).Payload;
        AppUtils.UserData.SetValue("General/ComPort", commPortIndex);
      }
      AppUtils.UserData.SetValue("General/ComPortFullList", this.chkFixedList.Checked);

      // Only design mode posts NotifyEBSPrefsChanged.
      if (_Settings != null)
      {
        NotifyEBSPrefsChanged message = new NotifyEBSPrefsChanged();
        NotificationMgr.PostNotification(message);
      }

    }

    private void chkFixedList_CheckedChanged(object sender, EventArgs e)
    {
      SetComList();
    }

    /// <summary>
    /// Rebuilds the port list from either the fixed list or the ports CommPort finds, then
    /// reselects the stored port by payload (default 2). If that port is absent, the first one is
    /// chosen. With an empty list nothing is selected, and GetControlValues then skips saving the
    /// port.
    /// </summary>
    private void SetComList()
    {
      cbxComPort.Properties.Items.Clear();

      // populate controls
      var portList = chkFixedList.Checked ? CommPort.FixedComPortList() : CommPort.FindCommPorts();
      foreach (QuateLio.Hardware.CommPortItem item in portList)
        cbxComPort.Properties.Items.Add(item);

      // select the last saved 
      var lastSelectIndex = AppUtils.UserData.asInteger("General/ComPort", 2);
      var portIndex = ListItemHelperBase<string, int>.FindInList(cbxComPort.Properties.Items, lastSelectIndex);
      if (portIndex > -1)
        cbxComPort.SelectedIndex = portIndex;
      else if (cbxComPort.Properties.Items.Count > 0)
        cbxComPort.SelectedIndex = 0;
    }

    /// <summary>
    /// Derives the logger type from the blaster. WebGen models map to their encoders. Blaster 3000
    /// takes IKON_LOGGER_II when logger index 1 is selected and IKON_LOGGER_NEWGEN otherwise. Every
    /// other wired model gets IKON_LOGGER_NEWGEN.
    /// </summary>
    private CDDefinitions.EBSLoggerType GetLoggerValue()
    {
      CDDefinitions.EBSLoggerType newEBSLoggerType = CDDefinitions.EBSLoggerType.IKON_LOGGER_NEWGEN;

      if (this.IsBlasterWireless100())
        newEBSLoggerType = CDDefinitions.EBSLoggerType.WEBGEN_100_ENCODER;
      else if (this.IsBlasterWireless200())
        newEBSLoggerType = CDDefinitions.EBSLoggerType.WEBGEN_200_ENCODER;
      else
      {
        // BLASTER 3000
        if (1 == cbxLogger.SelectedIndex)
          newEBSLoggerType = CDDefinitions.EBSLoggerType.IKON_LOGGER_II;   // LOGGER_DTH_3.3V, 

        // Overrides the combo for wired blasters other than Blaster 3000. For example, blaster
        // index 1 with logger index 1 first yields IKON_LOGGER_II above, then NEWGEN here.
        if (3 != cbxBlaster.SelectedIndex)
          newEBSLoggerType = CDDefinitions.EBSLoggerType.IKON_LOGGER_NEWGEN; // LOGGER_DTH_5V, 
      }
      return newEBSLoggerType;
    }

    #endregion

    #region IModuleAppSettingsPage Members

    public string GetSettingsCaption()
    {
      return StrResources.stEBS;
    }

    /// <summary>
    /// Checks, in order: a blaster must be selected, the max firing time must fit that blaster's
    /// hardware limit, and, when a blast context exists, the leadin and sub-millisecond rules must
    /// hold. Each false return happens before GetControlValues writes anything.
    /// </summary>
    public bool AcceptChanges(ref bool restartRequired)
    {
      if (this.cbxBlaster.SelectedIndex == -1)
      {
        MessageBoxEnh.Show(this.ParentForm, StrResources.stSelectEBSBlaster,
          StrResources.stInvalidData);
        return false;
      }

      var blasterType = (cbxBlaster.SelectedItem as ListItemHelper<CDDefinitions.EBSBlasterType>).Payload;
      // Computed here so the capacity check uses the same logger type that GetControlValues will
      // store.
      CDDefinitions.EBSLoggerType newEBSLoggerType = GetLoggerValue();

      // ensure max time does not exceed blaster max time
      if (Convert.ToDouble(editMaxTime.Value) > DefaultValues.MaxEBSHardwareTime(blasterType))
      {
        MessageBoxEnh.Show(this.ParentForm, StrResources.stBadMaxEBSTime,
          StrResources.stInvalidData);
        return false;
      }

      // The context checks are skipped when there is no blast context. The capacity check applies
      // only in design mode. For example, if the last leadin id in use is 120 and the chosen
      // blaster and logger support 100, the change is refused.
      if (BlastContext.Context != null)
      {
        // ensure holes already assigned will fit into the new ebs settings
        if (this._Settings != null &&
            DefaultValues.MaxEBSHardwareLoggers(blasterType, newEBSLoggerType) < BlastContext.Context.GetLastEBSLeadinID())
        {
          MessageBoxEnh.Show(this.ParentForm, StrResources.stBlasterTooSmall,
            StrResources.stInvalidData);
          return false;
        }

        // Only a change of the sub-millisecond flag is checked. Turning it on is refused while
        // IsEBSNoneLIILeadinInUse reports true. Turning it off asks for confirmation when
        // sub-millisecond LII loggers exist: Yes clears their sub-millisecond mode before the
        // save, and No cancels the whole accept.
        if (_allowSubMSTimingLoadedValue == false && chkAllowSubMSTiming.Checked == true &&
            BlastContext.Context.IsEBSNoneLIILeadinInUse())
        {
          MessageBoxEnh.Show(this.ParentForm, StrResources.stSubMSCannotBeEnabled, StrResources.stSubMSCannotBeEnabledTitle);
          return false;
        }
        else if (_allowSubMSTimingLoadedValue && chkAllowSubMSTiming.Checked == false
          && BlastContext.Context.DoSubMSLIILoggersExist())
        {
          DialogResult promptResult = MessageBoxEnh.Show(this.ParentForm, StrResources.stConfirmRemovalOfLIISubMode, StrResources.stConfirmRemovalOfLIISubModeTitle, MessageBoxButtons.YesNo, MessageBoxIcon.Question);
          if (promptResult == DialogResult.Yes)
          {
            BlastContext.Context.RemoveSubMSModeForAllLIILoggers();
          }
          else
          {
            return false;
          }
        }
      }

      GetControlValues();
      // Checked only after GetControlValues, because that call sets _HorizonsChanged.
      if (_HorizonsChanged)
      {
        // Need to refresh and view in "ViewHoles" usercontrol.
        NotifyHorizonsUpdated message = new NotifyHorizonsUpdated();
        NotificationMgr.PostNotification(message);
      }
      return true;
    }

    /// <summary>
    /// Any object that is not a DefaultValues, including null, selects preferences mode. The
    /// controls are reloaded on every call.
    /// </summary>
    public void SetDataContainer(object dataContainer)
    {
      _Settings = dataContainer as DefaultValues;
      SetControlValues();
    }

    public bool ProgramOnly()
    {
      return false;
    }

    public void CopyFromProgramSettings()
    {
      // The blaster is set first because its change handler overwrites the max time with the
      // hardware limit, and the stored max time is applied afterwards. Unlike SetControlValues,
      // the stored enum is matched by payload, so WebGen entries resolve wherever they sit.
      // Nothing is saved until AcceptChanges runs.
      cbxBlaster.SelectedIndex = ListItemHelperBase<string, CDDefinitions.EBSBlasterType>.FindInList(cbxBlaster.Properties.Items, (CDDefinitions.EBSBlasterType)PreferenceMgr.UserData.asInteger("DefaultValues/EBSModel", DefaultValues.DEF_EBS_BLASTER));
      // Set after the blaster because the blaster handler resets the logger to the first entry for
      // wired models other than Blaster 3000.
      cbxLogger.SelectedIndex = PreferenceMgr.UserData.asInteger("DefaultValues/EBSLoggerModel", DefaultValues.DEF_EBS_LOGGER);
      // time
      editMaxTime.Value = Convert.ToDecimal(PreferenceMgr.UserData.asDouble("SPDesignData/EBSMaxFiringTime", DesignData.DEF_EBS_MAX_TIME));
      editInterDeck.Value = Convert.ToDecimal(PreferenceMgr.UserData.asDouble("SPDesignData/EBSInterDeckDelay1", DesignData.DEF_EBS_DECK_DELAY));
      editIntraDeck.Value = Convert.ToDecimal(PreferenceMgr.UserData.asDouble("SPDesignData/EBSIntraDeckDelay1", DesignData.DEF_EBS_DECK_DELAY));
      editDelayInc1.Value = Convert.ToDecimal(PreferenceMgr.UserData.asDouble("SPDesignData/EBSInc1", DesignData.DEF_EBS_INC_1));
      editDelayInc2.Value = Convert.ToDecimal(PreferenceMgr.UserData.asDouble("SPDesignData/EBSInc2", DesignData.DEF_EBS_INC_2));
      editDelayInc3.Value = Convert.ToDecimal(PreferenceMgr.UserData.asDouble("SPDesignData/EBSInc3", DesignData.DEF_EBS_INC_3));
      // NOTE: When doing CopyFromProgramSettings the SubMS time values and look are not loaded or changed
      chkUseOffsets.Checked = PreferenceMgr.UserData.asBool("SPDesignData/EBSUseOffsets", false);
      chkUseNotional.Checked = PreferenceMgr.UserData.asBool("DefaultValues/EBSUseNotionalCoords", false);
      chkStrataBlast.Checked = PreferenceMgr.UserData.asBool("SPDesignData/EBSStrataTiming", false);
      chkRetiming.Checked = PreferenceMgr.UserData.asBool("SPDesignData/EBSApplyIDsAndDelaysFromUploads", true);

      // II support
      chkUse522d.Checked = PreferenceMgr.UserData.asBool("SPDesignData/EBSSupportReload", false);
      chkUsingIkon1.Checked = !PreferenceMgr.UserData.asBool("SPDesignData/EBSSupportIkon2Dets", false);

      // Strata is not filtered by SPFeatures.StrataBlasting here. When that feature is set,
      // chkStrataBlast_CheckedChanged still locks the offsets box.
      if (chkStrataBlast.Checked)
      {
        chkUseOffsets.Checked = true;
      }
      // filter coms ports
      chkFixedList.Checked = AppUtils.UserData.asBool("General/ComPortFullList", false);
      SetComList();

      // Programmatic changes to the boxes do not all go through UpdateControlState, so the enabled
      // states are refreshed once at the end.
      UpdateControlState();
    }

    #endregion

    private void chkUseOffsets_CheckedChanged(object sender, EventArgs e)
    {
      UpdateControlState();
    }

    /// <summary>
    /// Returns early during a translation check. Otherwise it registers the time editors with
    /// UIEditControlsMgr and, in preferences mode, appends a suffix to the heading.
    /// SetDataContainer has to run before Load for that heading test to see the mode.
    /// </summary>
    private void ucEBSPrefs_Load(object sender, EventArgs e)
    {
      if (_TransCheck)
        return;

      UIEditControlsMgr.SetUIEditor(editDelayInc1);
      UIEditControlsMgr.SetUIEditor(editDelayInc2);
      UIEditControlsMgr.SetUIEditor(editDelayInc3);
      UIEditControlsMgr.SetUIEditor(editSubMSDelayInc1);
      UIEditControlsMgr.SetUIEditor(editSubMSDelayInc2);
      UIEditControlsMgr.SetUIEditor(editSubMSDelayInc3);
      UIEditControlsMgr.SetUIEditor(editInterDeck);
      UIEditControlsMgr.SetUIEditor(editIntraDeck);
      UIEditControlsMgr.SetUIEditor(editMaxTime);


      if (_Settings == null)
        labelHeading.Text = labelHeading.Text + " " + StrResources.stForNewBlasts;

      UpdateControlState();
    }

    /// <summary>
    /// While _Setup is true only the enabled states are refreshed. Afterwards, a user change resets
    /// the max firing time to the new blaster's hardware limit, hides and clears the
    /// sub-millisecond option (including the context flag) when it cannot be shown, and resets the
    /// logger for wired models other than Blaster 3000. The -1 test covers the list being cleared
    /// in SetControlValues.
    /// </summary>
    private void cbxBlaster_SelectedIndexChanged(object sender, EventArgs e)
    {
      // user has changed the blaster so we change the max time to the limit for the blaster.
      if (((!_Setup) && (cbxBlaster.SelectedIndex > -1)))
      {
        editMaxTime.Value =
          Convert.ToDecimal(
            DefaultValues.MaxEBSHardwareTime((cbxBlaster.SelectedItem as ListItemHelper<CDDefinitions.EBSBlasterType>).Payload));
        if (!ShowAllowSubMSTiming())
        {
          chkAllowSubMSTiming.Visible = false;
          if (BlastContext.Context != null)
          {
            BlastContext.Context.SPDesignData.AllowSubMSTiming = false;
          }
          chkAllowSubMSTiming.Checked = false;
        }
        else
        {
          chkAllowSubMSTiming.Visible = true;
        }
        if (!IsBlasterTypeBlaster3000() && !IsBlasterWireless())
          cbxLogger.SelectedIndex = 0;
      }
      UpdateControlState();
    }

    /// <summary>
    /// Ticking strata while SPFeatures.StrataBlasting is set forces offsets on and locks the box.
    /// Unticking only unlocks it and leaves offsets as they are.
    /// </summary>
    private void chkStrataBlast_CheckedChanged(object sender, EventArgs e)
    {
      if (chkStrataBlast.Checked && SPFeatures.StrataBlasting)
      {
        chkUseOffsets.Checked = true;
        chkUseOffsets.Enabled = false;
      }
      else
        chkUseOffsets.Enabled = true;
    }

    /// <summary>
    /// Driven both by user clicks and by the programmatic Checked assignments in SetControlValues
    /// and the blaster handler.
    /// </summary>
    private void chkSubMSTiming_CheckedChanged(object sender, EventArgs e)
    {
      ShowHideSubMSTimingControls(chkAllowSubMSTiming.Checked);
    }

    /// <summary>
    /// Shows or hides the nine sub-millisecond labels, editors and unit labels together.
    /// </summary>
    private void ShowHideSubMSTimingControls(bool isVisible)
    {
      lblSubMSDelayInc1.Visible = isVisible;
      lblSubMSDelayInc2.Visible = isVisible;
      lblSubMSDelayInc3.Visible = isVisible;
      editSubMSDelayInc1.Visible = isVisible;
      editSubMSDelayInc2.Visible = isVisible;
      editSubMSDelayInc3.Visible = isVisible;
      lblSubMSDelayUnits1.Visible = isVisible;
      lblSubMSDelayUnits2.Visible = isVisible;
      lblSubMSDelayUnits3.Visible = isVisible;
    }

    #region Component Designer generated code
    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
      if (disposing)
      {
        if (components != null)
        {
          components.Dispose();
        }
      }
      base.Dispose(disposing);
    }

    /// <summary> 
    /// Required method for Designer support - do not modify 
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ucEBSPrefs));
      this.labelHeading = new DevExpress.XtraEditors.LabelControl();
      this.chkUseOffsets = new DevExpress.XtraEditors.CheckEdit();
      this.labelControl2 = new DevExpress.XtraEditors.LabelControl();
      this.labelControl3 = new DevExpress.XtraEditors.LabelControl();
      this.editDelayInc1 = new DevExpress.XtraEditors.SpinEdit();
      this.editDelayInc2 = new DevExpress.XtraEditors.SpinEdit();
      this.labelControl4 = new DevExpress.XtraEditors.LabelControl();
      this.editDelayInc3 = new DevExpress.XtraEditors.SpinEdit();
      this.labelControl5 = new DevExpress.XtraEditors.LabelControl();
      this.editMaxTime = new DevExpress.XtraEditors.SpinEdit();
      this.labelControl6 = new DevExpress.XtraEditors.LabelControl();
      this.editIntraDeck = new DevExpress.XtraEditors.SpinEdit();
      this.labelControl7 = new DevExpress.XtraEditors.LabelControl();
      this.editInterDeck = new DevExpress.XtraEditors.SpinEdit();
      this.labelControl8 = new DevExpress.XtraEditors.LabelControl();
      this.cbxBlaster = new DevExpress.XtraEditors.ComboBoxEdit();
      this.labelControl1 = new DevExpress.XtraEditors.LabelControl();
      this.labelControl9 = new DevExpress.XtraEditors.LabelControl();
      this.labelControl10 = new DevExpress.XtraEditors.LabelControl();
      this.labelControl11 = new DevExpress.XtraEditors.LabelControl();
      this.labelControl12 = new DevExpress.XtraEditors.LabelControl();
      this.labelControl13 = new DevExpress.XtraEditors.LabelControl();
      this.chkUseNotional = new DevExpress.XtraEditors.CheckEdit();
      this.chkStrataBlast = new DevExpress.XtraEditors.CheckEdit();
      this.cbxComPort = new DevExpress.XtraEditors.ComboBoxEdit();
      this.labelControl15 = new DevExpress.XtraEditors.LabelControl();
      this.chkFixedList = new DevExpress.XtraEditors.CheckEdit();
      this.chkRetiming = new DevExpress.XtraEditors.CheckEdit();
      this.chkUsingIkon1 = new DevExpress.XtraEditors.CheckEdit();
      this.chkUse522d = new DevExpress.XtraEditors.CheckEdit();
      this.chkMarkManualHoles = new DevExpress.XtraEditors.CheckEdit();
      this.chkAllowSubMSTiming = new DevExpress.XtraEditors.CheckEdit();
      this.lblSubMSDelayUnits3 = new DevExpress.XtraEditors.LabelControl();
      this.lblSubMSDelayUnits2 = new DevExpress.XtraEditors.LabelControl();
      this.lblSubMSDelayUnits1 = new DevExpress.XtraEditors.LabelControl();
      this.editSubMSDelayInc3 = new DevExpress.XtraEditors.SpinEdit();
      this.lblSubMSDelayInc3 = new DevExpress.XtraEditors.LabelControl();
      this.editSubMSDelayInc2 = new DevExpress.XtraEditors.SpinEdit();
      this.lblSubMSDelayInc2 = new DevExpress.XtraEditors.LabelControl();
      this.editSubMSDelayInc1 = new DevExpress.XtraEditors.SpinEdit();
      this.lblSubMSDelayInc1 = new DevExpress.XtraEditors.LabelControl();
      this.cbxLogger = new DevExpress.XtraEditors.ComboBoxEdit();
      this.labelControl14 = new DevExpress.XtraEditors.LabelControl();
      ((System.ComponentModel.ISupportInitialize)(this.chkUseOffsets.Properties)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.editDelayInc1.Properties)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.editDelayInc2.Properties)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.editDelayInc3.Properties)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.editMaxTime.Properties)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.editIntraDeck.Properties)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.editInterDeck.Properties)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.cbxBlaster.Properties)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.chkUseNotional.Properties)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.chkStrataBlast.Properties)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.cbxComPort.Properties)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.chkFixedList.Properties)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.chkRetiming.Properties)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.chkUsingIkon1.Properties)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.chkUse522d.Properties)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.chkMarkManualHoles.Properties)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.chkAllowSubMSTiming.Properties)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.editSubMSDelayInc3.Properties)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.editSubMSDelayInc2.Properties)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.editSubMSDelayInc1.Properties)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.cbxLogger.Properties)).BeginInit();
      this.SuspendLayout();
      // 
      // labelHeading
      // 
      this.labelHeading.Appearance.Font = ((System.Drawing.Font)(resources.GetObject("labelHeading.Appearance.Font")));
      this.labelHeading.Appearance.Options.UseFont = true;
      resources.ApplyResources(this.labelHeading, "labelHeading");
      this.labelHeading.Name = "labelHeading";
      // 
      // chkUseOffsets
      // 
      resources.ApplyResources(this.chkUseOffsets, "chkUseOffsets");
      this.chkUseOffsets.Name = "chkUseOffsets";
      this.chkUseOffsets.Properties.Appearance.Options.UseTextOptions = true;
      this.chkUseOffsets.Properties.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
      this.chkUseOffsets.Properties.Caption = resources.GetString("chkUseOffsets.Properties.Caption");
      this.chkUseOffsets.Properties.GlyphAlignment = ((DevExpress.Utils.HorzAlignment)(resources.GetObject("chkUseOffsets.Properties.GlyphAlignment")));
      this.chkUseOffsets.CheckedChanged += new System.EventHandler(this.chkUseOffsets_CheckedChanged);
      // 
      // labelControl2
      // 
      this.labelControl2.Appearance.Options.UseTextOptions = true;
      this.labelControl2.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
      resources.ApplyResources(this.labelControl2, "labelControl2");
      this.labelControl2.Name = "labelControl2";
      // 
      // labelControl3
      // 
      this.labelControl3.Appearance.Options.UseTextOptions = true;
      this.labelControl3.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
      resources.ApplyResources(this.labelControl3, "labelControl3");
      this.labelControl3.Name = "labelControl3";
      // 
      // editDelayInc1
      // 
      resources.ApplyResources(this.editDelayInc1, "editDelayInc1");
      this.editDelayInc1.Name = "editDelayInc1";
      this.editDelayInc1.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
      this.editDelayInc1.Tag = "EBSDELAY_TIME";
      // 
      // editDelayInc2
      // 
      resources.ApplyResources(this.editDelayInc2, "editDelayInc2");
      this.editDelayInc2.Name = "editDelayInc2";
      this.editDelayInc2.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
      this.editDelayInc2.Tag = "EBSDELAY_TIME";
      // 
      // labelControl4
      // 
      this.labelControl4.Appearance.Options.UseTextOptions = true;
      this.labelControl4.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
      resources.ApplyResources(this.labelControl4, "labelControl4");
      this.labelControl4.Name = "labelControl4";
      // 
      // editDelayInc3
      // 
      resources.ApplyResources(this.editDelayInc3, "editDelayInc3");
      this.editDelayInc3.Name = "editDelayInc3";
      this.editDelayInc3.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
      this.editDelayInc3.Tag = "EBSDELAY_TIME";
      // 
      // labelControl5
      // 
      this.labelControl5.Appearance.Options.UseTextOptions = true;
      this.labelControl5.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
      resources.ApplyResources(this.labelControl5, "labelControl5");
      this.labelControl5.Name = "labelControl5";
      // 
      // editMaxTime
      // 
      resources.ApplyResources(this.editMaxTime, "editMaxTime");
      this.editMaxTime.Name = "editMaxTime";
      this.editMaxTime.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
      this.editMaxTime.Tag = "DELAY_TIME";
      // 
      // labelControl6
      // 
      this.labelControl6.Appearance.Options.UseTextOptions = true;
      this.labelControl6.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
      resources.ApplyResources(this.labelControl6, "labelControl6");
      this.labelControl6.Name = "labelControl6";
      // 
      // editIntraDeck
      // 
      resources.ApplyResources(this.editIntraDeck, "editIntraDeck");
      this.editIntraDeck.Name = "editIntraDeck";
      this.editIntraDeck.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
      this.editIntraDeck.Tag = "EBSDELAY_TIME";
      // 
      // labelControl7
      // 
      this.labelControl7.Appearance.Options.UseTextOptions = true;
      this.labelControl7.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
      resources.ApplyResources(this.labelControl7, "labelControl7");
      this.labelControl7.Name = "labelControl7";
      // 
      // editInterDeck
      // 
      resources.ApplyResources(this.editInterDeck, "editInterDeck");
      this.editInterDeck.Name = "editInterDeck";
      this.editInterDeck.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
      this.editInterDeck.Tag = "EBSDELAY_TIME";
      // 
      // labelControl8
      // 
      this.labelControl8.Appearance.Options.UseTextOptions = true;
      this.labelControl8.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
      resources.ApplyResources(this.labelControl8, "labelControl8");
      this.labelControl8.Name = "labelControl8";
      // 
      // cbxBlaster
      // 
      resources.ApplyResources(this.cbxBlaster, "cbxBlaster");
      this.cbxBlaster.Name = "cbxBlaster";
      this.cbxBlaster.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("cbxBlaster.Properties.Buttons"))))});
      this.cbxBlaster.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.HideTextEditor;
      this.cbxBlaster.SelectedIndexChanged += new System.EventHandler(this.cbxBlaster_SelectedIndexChanged);
      // 
      // labelControl1
      // 
      resources.ApplyResources(this.labelControl1, "labelControl1");
      this.labelControl1.Name = "labelControl1";
      // 
      // labelControl9
      // 
      resources.ApplyResources(this.labelControl9, "labelControl9");
      this.labelControl9.Name = "labelControl9";
      // 
      // labelControl10
      // 
      resources.ApplyResources(this.labelControl10, "labelControl10");
      this.labelControl10.Name = "labelControl10";
      // 
      // labelControl11
      // 
      resources.ApplyResources(this.labelControl11, "labelControl11");
      this.labelControl11.Name = "labelControl11";
      // 
      // labelControl12
      // 
      resources.ApplyResources(this.labelControl12, "labelControl12");
      this.labelControl12.Name = "labelControl12";
      // 
      // labelControl13
      // 
      resources.ApplyResources(this.labelControl13, "labelControl13");
      this.labelControl13.Name = "labelControl13";
      // 
      // chkUseNotional
      // 
      resources.ApplyResources(this.chkUseNotional, "chkUseNotional");
      this.chkUseNotional.Name = "chkUseNotional";
      this.chkUseNotional.Properties.Appearance.Options.UseTextOptions = true;
      this.chkUseNotional.Properties.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
      this.chkUseNotional.Properties.Caption = resources.GetString("chkUseNotional.Properties.Caption");
      this.chkUseNotional.Properties.GlyphAlignment = ((DevExpress.Utils.HorzAlignment)(resources.GetObject("chkUseNotional.Properties.GlyphAlignment")));
      // 
      // chkStrataBlast
      // 
      resources.ApplyResources(this.chkStrataBlast, "chkStrataBlast");
      this.chkStrataBlast.Name = "chkStrataBlast";
      this.chkStrataBlast.Properties.Appearance.Options.UseTextOptions = true;
      this.chkStrataBlast.Properties.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
      this.chkStrataBlast.Properties.Caption = resources.GetString("chkStrataBlast.Properties.Caption");
      this.chkStrataBlast.Properties.GlyphAlignment = ((DevExpress.Utils.HorzAlignment)(resources.GetObject("chkStrataBlast.Properties.GlyphAlignment")));
      this.chkStrataBlast.CheckedChanged += new System.EventHandler(this.chkStrataBlast_CheckedChanged);
      // 
      // cbxComPort
      // 
      resources.ApplyResources(this.cbxComPort, "cbxComPort");
      this.cbxComPort.Name = "cbxComPort";
      this.cbxComPort.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("cbxComPort.Properties.Buttons"))))});
      this.cbxComPort.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.HideTextEditor;
      // 
      // labelControl15
      // 
      resources.ApplyResources(this.labelControl15, "labelControl15");
      this.labelControl15.Name = "labelControl15";
      // 
      // chkFixedList
      // 
      resources.ApplyResources(this.chkFixedList, "chkFixedList");
      this.chkFixedList.Name = "chkFixedList";
      this.chkFixedList.Properties.Caption = resources.GetString("chkFixedList.Properties.Caption");
      this.chkFixedList.CheckedChanged += new System.EventHandler(this.chkFixedList_CheckedChanged);
      // 
      // chkRetiming
      // 
      resources.ApplyResources(this.chkRetiming, "chkRetiming");
      this.chkRetiming.Name = "chkRetiming";
      this.chkRetiming.Properties.Appearance.Options.UseTextOptions = true;
      this.chkRetiming.Properties.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
      this.chkRetiming.Properties.Caption = resources.GetString("chkRetiming.Properties.Caption");
      this.chkRetiming.Properties.GlyphAlignment = ((DevExpress.Utils.HorzAlignment)(resources.GetObject("chkRetiming.Properties.GlyphAlignment")));
      // 
      // chkUsingIkon1
      // 
      resources.ApplyResources(this.chkUsingIkon1, "chkUsingIkon1");
      this.chkUsingIkon1.Name = "chkUsingIkon1";
      this.chkUsingIkon1.Properties.Appearance.Options.UseTextOptions = true;
      this.chkUsingIkon1.Properties.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
      this.chkUsingIkon1.Properties.Caption = resources.GetString("chkUsingIkon1.Properties.Caption");
      this.chkUsingIkon1.Properties.GlyphAlignment = ((DevExpress.Utils.HorzAlignment)(resources.GetObject("chkUsingIkon1.Properties.GlyphAlignment")));
      // 
      // chkUse522d
      // 
      resources.ApplyResources(this.chkUse522d, "chkUse522d");
      this.chkUse522d.Name = "chkUse522d";
      this.chkUse522d.Properties.Appearance.Options.UseTextOptions = true;
      this.chkUse522d.Properties.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
      this.chkUse522d.Properties.Caption = resources.GetString("chkUse522d.Properties.Caption");
      this.chkUse522d.Properties.GlyphAlignment = ((DevExpress.Utils.HorzAlignment)(resources.GetObject("chkUse522d.Properties.GlyphAlignment")));
      // 
      // chkMarkManualHoles
      // 
      resources.ApplyResources(this.chkMarkManualHoles, "chkMarkManualHoles");
      this.chkMarkManualHoles.Name = "chkMarkManualHoles";
      this.chkMarkManualHoles.Properties.Appearance.Options.UseTextOptions = true;
      this.chkMarkManualHoles.Properties.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
      this.chkMarkManualHoles.Properties.Caption = resources.GetString("chkMarkManualHoles.Properties.Caption");
      this.chkMarkManualHoles.Properties.GlyphAlignment = ((DevExpress.Utils.HorzAlignment)(resources.GetObject("chkMarkManualHoles.Properties.GlyphAlignment")));
      // 
      // chkAllowSubMSTiming
      // 
      resources.ApplyResources(this.chkAllowSubMSTiming, "chkAllowSubMSTiming");
      this.chkAllowSubMSTiming.Name = "chkAllowSubMSTiming";
      this.chkAllowSubMSTiming.Properties.Appearance.Options.UseTextOptions = true;
      this.chkAllowSubMSTiming.Properties.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
      this.chkAllowSubMSTiming.Properties.Caption = resources.GetString("chkAllowSubMSTiming.Properties.Caption");
      this.chkAllowSubMSTiming.Properties.GlyphAlignment = ((DevExpress.Utils.HorzAlignment)(resources.GetObject("chkAllowSubMSTiming.Properties.GlyphAlignment")));
      this.chkAllowSubMSTiming.CheckedChanged += new System.EventHandler(this.chkSubMSTiming_CheckedChanged);
      // 
      // lblSubMSDelayUnits3
      // 
      resources.ApplyResources(this.lblSubMSDelayUnits3, "lblSubMSDelayUnits3");
      this.lblSubMSDelayUnits3.Name = "lblSubMSDelayUnits3";
      // 
      // lblSubMSDelayUnits2
      // 
      resources.ApplyResources(this.lblSubMSDelayUnits2, "lblSubMSDelayUnits2");
      this.lblSubMSDelayUnits2.Name = "lblSubMSDelayUnits2";
      // 
      // lblSubMSDelayUnits1
      // 
      resources.ApplyResources(this.lblSubMSDelayUnits1, "lblSubMSDelayUnits1");
      this.lblSubMSDelayUnits1.Name = "lblSubMSDelayUnits1";
      // 
      // editSubMSDelayInc3
      // 
      resources.ApplyResources(this.editSubMSDelayInc3, "editSubMSDelayInc3");
      this.editSubMSDelayInc3.Name = "editSubMSDelayInc3";
      this.editSubMSDelayInc3.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
      this.editSubMSDelayInc3.Tag = "EBSDELAY_TIME_SUBMILLISECOND";
      // 
      // lblSubMSDelayInc3
      // 
      this.lblSubMSDelayInc3.Appearance.Options.UseTextOptions = true;
      this.lblSubMSDelayInc3.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
      resources.ApplyResources(this.lblSubMSDelayInc3, "lblSubMSDelayInc3");
      this.lblSubMSDelayInc3.Name = "lblSubMSDelayInc3";
      // 
      // editSubMSDelayInc2
      // 
      resources.ApplyResources(this.editSubMSDelayInc2, "editSubMSDelayInc2");
      this.editSubMSDelayInc2.Name = "editSubMSDelayInc2";
      this.editSubMSDelayInc2.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
      this.editSubMSDelayInc2.Tag = "EBSDELAY_TIME_SUBMILLISECOND";
      // 
      // lblSubMSDelayInc2
      // 
      this.lblSubMSDelayInc2.Appearance.Options.UseTextOptions = true;
      this.lblSubMSDelayInc2.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
      resources.ApplyResources(this.lblSubMSDelayInc2, "lblSubMSDelayInc2");
      this.lblSubMSDelayInc2.Name = "lblSubMSDelayInc2";
      // 
      // editSubMSDelayInc1
      // 
      resources.ApplyResources(this.editSubMSDelayInc1, "editSubMSDelayInc1");
      this.editSubMSDelayInc1.Name = "editSubMSDelayInc1";
      this.editSubMSDelayInc1.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
      this.editSubMSDelayInc1.Tag = "EBSDELAY_TIME_SUBMILLISECOND";
      // 
      // lblSubMSDelayInc1
      // 
      this.lblSubMSDelayInc1.Appearance.Options.UseTextOptions = true;
      this.lblSubMSDelayInc1.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
      resources.ApplyResources(this.lblSubMSDelayInc1, "lblSubMSDelayInc1");
      this.lblSubMSDelayInc1.Name = "lblSubMSDelayInc1";
      // 
      // cbxLogger
      // 
      resources.ApplyResources(this.cbxLogger, "cbxLogger");
      this.cbxLogger.Name = "cbxLogger";
      this.cbxLogger.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("cbxLogger.Properties.Buttons"))))});
      this.cbxLogger.Properties.Items.AddRange(new object[] {
            resources.GetString("cbxLogger.Properties.Items"),
            resources.GetString("cbxLogger.Properties.Items1")});
      this.cbxLogger.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.HideTextEditor;
      // 
      // labelControl14
      // 
      this.labelControl14.Appearance.Options.UseTextOptions = true;
      this.labelControl14.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
      resources.ApplyResources(this.labelControl14, "labelControl14");
      this.labelControl14.Name = "labelControl14";
      // 
      // ucEBSPrefs
      // 
      resources.ApplyResources(this, "$this");
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.Controls.Add(this.cbxLogger);
      this.Controls.Add(this.labelControl14);
      this.Controls.Add(this.lblSubMSDelayUnits3);
      this.Controls.Add(this.lblSubMSDelayUnits2);
      this.Controls.Add(this.lblSubMSDelayUnits1);
      this.Controls.Add(this.editSubMSDelayInc3);
      this.Controls.Add(this.lblSubMSDelayInc3);
      this.Controls.Add(this.editSubMSDelayInc2);
      this.Controls.Add(this.lblSubMSDelayInc2);
      this.Controls.Add(this.editSubMSDelayInc1);
      this.Controls.Add(this.lblSubMSDelayInc1);
      this.Controls.Add(this.chkAllowSubMSTiming);
      this.Controls.Add(this.chkMarkManualHoles);
      this.Controls.Add(this.chkUse522d);
      this.Controls.Add(this.chkUsingIkon1);
      this.Controls.Add(this.chkRetiming);
      this.Controls.Add(this.cbxComPort);
      this.Controls.Add(this.labelControl15);
      this.Controls.Add(this.chkFixedList);
      this.Controls.Add(this.chkStrataBlast);
      this.Controls.Add(this.chkUseNotional);
      this.Controls.Add(this.labelControl13);
      this.Controls.Add(this.labelControl12);
      this.Controls.Add(this.labelControl11);
      this.Controls.Add(this.labelControl10);
      this.Controls.Add(this.labelControl9);
      this.Controls.Add(this.labelControl1);
      this.Controls.Add(this.cbxBlaster);
      this.Controls.Add(this.labelControl7);
      this.Controls.Add(this.editInterDeck);
      this.Controls.Add(this.editMaxTime);
      this.Controls.Add(this.labelControl6);
      this.Controls.Add(this.editDelayInc3);
      this.Controls.Add(this.labelControl5);
      this.Controls.Add(this.editDelayInc2);
      this.Controls.Add(this.labelControl4);
      this.Controls.Add(this.editDelayInc1);
      this.Controls.Add(this.labelControl3);
      this.Controls.Add(this.labelControl2);
      this.Controls.Add(this.chkUseOffsets);
      this.Controls.Add(this.labelHeading);
      this.Controls.Add(this.labelControl8);
      this.Controls.Add(this.editIntraDeck);
      this.Name = "ucEBSPrefs";
      this.Load += new System.EventHandler(this.ucEBSPrefs_Load);
      ((System.ComponentModel.ISupportInitialize)(this.chkUseOffsets.Properties)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.editDelayInc1.Properties)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.editDelayInc2.Properties)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.editDelayInc3.Properties)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.editMaxTime.Properties)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.editIntraDeck.Properties)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.editInterDeck.Properties)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.cbxBlaster.Properties)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.chkUseNotional.Properties)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.chkStrataBlast.Properties)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.cbxComPort.Properties)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.chkFixedList.Properties)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.chkRetiming.Properties)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.chkUsingIkon1.Properties)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.chkUse522d.Properties)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.chkMarkManualHoles.Properties)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.chkAllowSubMSTiming.Properties)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.editSubMSDelayInc3.Properties)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.editSubMSDelayInc2.Properties)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.editSubMSDelayInc1.Properties)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.cbxLogger.Properties)).EndInit();
      this.ResumeLayout(false);
      this.PerformLayout();

    }
    #endregion

    #region IucTranslationCheck Members


    /// <summary>
    /// Called when the Translation Checker form is open and the page is opened on each of its tabs in sequential order.
    /// </summary>
    /// <returns>the number of pages that need validation</returns>
    public int GetNumTranslationViews()
    {
      // Reports one view, so a single ShowTranslationView call covers the page.
      return 1;
    }

    /// <summary>
    /// Called when the Translation Checker form is open and the page is opened on each of its tabs in sequential order.
    /// </summary>
    /// <param name="view"></param>
    public void ShowTranslationView(int view)
    {
      // The Load handler returns early once this is set, so the page keeps its designer text
      // without editor registration or a heading suffix.
      _TransCheck = true;
    }

    #endregion
  }
}
