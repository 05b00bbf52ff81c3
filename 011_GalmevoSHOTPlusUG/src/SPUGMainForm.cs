using System;
using System.Windows.Forms;
using DevExpress.XtraBars;
using System.Drawing;
using System.Linq;
using DevExpress.XtraEditors;
using DevExpress.XtraBars.Docking;
using DevExpress.XtraSplashScreen;
using DevExpress.XtraTabbedMdi;
using Galmevo.SPUground;
using QuateLio;
using Calnoza.WinForms;
using Galmevo.SPUground.Classes;
using Galmevo.SPUground.Forms;
using Microsoft.Win32;
using Galmevo.SPUground.Forms.Input;
using System.Runtime.InteropServices;
using Galmevo.EVLibrary;
using Galmevo.SPUground.Db;
using Galmevo.SPUground.Cosmos.XApi;
using Cosmos.Authentication;
using Galmevo.SPUground.Cosmos;
using System.Threading.Tasks;
using Galmevo.SPUground.Cosmos.XApi.JsonObjects;
using Galmevo.SHOTPlusUG.Properties;



namespace Galmevo.SHOTPlusUG
{
    public partial class SPUGMainForm : DevExpress.XtraEditors.XtraForm, INotifyObserver
    {
        private void AfterFindMatchingHoleByWirelessDrxID(string criteria, bool wildcardsAllowed, int numMatches, int? matchIndex = null)
        {
            // The criteria are kept so that a later find-next repeats this wireless detonator
            // search.
            lastFindHoleCriteria = new Tuple<FindHoleMode, string, bool>(FindHoleMode.FindNextMatchWirelessDRXID, criteria, wildcardsAllowed);
            string msg;
            // The "next match" message is shown only when an index is given and there was at least
            // one match; otherwise the total count is shown.
            if (matchIndex.HasValue && numMatches > 0)
                msg = string.Format(strResources.stAfterFindNextMatchingHoleByWirelessDrxID, matchIndex, numMatches, criteria);
            else
                msg = string.Format(strResources.stAfterFindAllMatchingHolesByWirelessDrxID, numMatches, criteria);
            AfterFindHole(msg);
        }

        private void AfterFindMatchingHoleByWirelessBoosterID(string criteria, bool wildcardsAllowed, int numMatches, int? matchIndex = null)
        {
            // The criteria are kept so that a later find-next repeats this wireless booster
            // search.
            lastFindHoleCriteria = new Tuple<FindHoleMode, string, bool>(FindHoleMode.FindNextMatchWirelessBoosterID, criteria, wildcardsAllowed);
            string msg;
            if (matchIndex.HasValue && numMatches > 0)
                msg = string.Format(strResources.stAfterFindNextMatchingHoleByWirelessBoosterID, matchIndex, numMatches, criteria);
            else
                msg = string.Format(strResources.stAfterFindAllMatchingHolesByWirelessBoosterID, numMatches, criteria);
            AfterFindHole(msg);
        }


        private void mnuTieTool_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {

        }
      


        private void dockRingViewControls_VisibilityChanged(object sender, VisibilityChangedEventArgs e)
        {
            if (dockRingViewControls.Dock == DevExpress.XtraBars.Docking.DockingStyle.Float)
            {
                // A floating ring-view panel is sized to the control's maximum size plus the dock
                // header height, so the whole control fits below the caption.
                dockRingViewControls.Size = dockRingViewControls.FloatSize = ucRingViewControls1.MaximumSize + new Size(0, DOCK_PANEL_HEADER_HEIGHT);
            }
        }

        private void radioGridSpacing_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Choosing a spacing also turns the grid on and records it as visible in the project.
            glControl1.ShowGrid = true;
            _Project.HoleVisibilityMgr.SetVisible(SPHoleVisibilityType.Grid, glControl1.ShowGrid);
            // The radio group's index maps directly onto EVGridDimension, so item order in
            // radioGridSpacing must match the enum order; the popup handler relies on the same
            // mapping in reverse.
            glControl1.GridObject.GridDimension = (EVGridDimension)radioGridSpacing.SelectedIndex;
            glControl1.RefreshViewImmediate();
            popupControlContainer2.HidePopup();
        }

        private void popupControlContainer2_Popup(object sender, EventArgs e)
        {
            radioGridSpacing.SelectedIndex = (int)glControl1.GridObject.GridDimension;
        }

        private void mnuViewGrid_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {

        }

        #region Units

        private void UpdateSelectedDisplayUnits()
        {
            // Handlers are detached while the checks are set from UnitsMgr, so syncing the menu
            // does not fire the change handlers and post preference notifications back into
            // UnitsMgr.
            mnuEditDisplayUnitsMetric.CheckedChanged -= mnuDisplayUnits_CheckedChanged;
            mnuEditDisplayUnitsImperial.CheckedChanged -= mnuDisplayUnits_CheckedChanged;
            mnuDisplayUnitsImperialFeetAndInches.CheckedChanged -= mnuDisplayUnitsImperialFeetAndInches_CheckedChanged;

            mnuEditDisplayUnitsMetric.Checked = UnitsMgr.IsMetric;
            // Feet-and-inches only applies to imperial, so that item is enabled exactly when
            // imperial is checked.
            mnuEditDisplayUnitsImperial.Checked = mnuDisplayUnitsImperialFeetAndInches.Enabled = !UnitsMgr.IsMetric;

            mnuDisplayUnitsImperialFeetAndInches.Checked = UnitsMgr.ImperialFeetAndInches;

            mnuEditDisplayUnitsMetric.CheckedChanged += mnuDisplayUnits_CheckedChanged;
            mnuEditDisplayUnitsImperial.CheckedChanged += mnuDisplayUnits_CheckedChanged;
            mnuDisplayUnitsImperialFeetAndInches.CheckedChanged += mnuDisplayUnitsImperialFeetAndInches_CheckedChanged;
        }

        private void mnuDisplayUnits_CheckedChanged(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            // Unchecking the other item of the pair also raises CheckedChanged; only the item that
            // became checked acts. A null item (not a BarCheckItem) is ignored too.
            if (!(e.Item as BarCheckItem)?.Checked ?? true)
                return;
            var isMetric = e.Item == mnuEditDisplayUnitsMetric;
            // Units and a NotifyPreferencesUpdated notification change only on a real switch, so
            // rechecking the current system does nothing.
            if (isMetric != UnitsMgr.IsMetric)
            {
                mnuDisplayUnitsImperialFeetAndInches.Enabled = !isMetric;
                UnitsMgr.SetUnits(isMetric);
                NotificationMgr.PostNotification(new NotifyPreferencesUpdated());
            }
        }

        private void mnuDisplayUnitsImperialFeetAndInches_CheckedChanged(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            UnitsMgr.SetImperialFeetAndInches(mnuDisplayUnitsImperialFeetAndInches.Checked);
            NotificationMgr.PostNotification(new NotifyPreferencesUpdated());
        }

        #endregion Units

        private void dockManager1_LayoutUpgrade(object sender, DevExpress.Utils.LayoutUpgradeEventArgs e)
        {
            if (!string.IsNullOrEmpty(dockManager1.LayoutVersion))
            {
                // Layout version "1" predates the filter-and-search panel, so restoring an older
                // saved layout adds that panel, auto-hidden on the right.
                if (dockManager1.LayoutVersion == "1")
                {
                    // add new panel we created before (version 1)
                    if (!hideContainerRight.Controls.Contains(dockFilterAndSearch))
                    {
                        dockManager1.AddPanel(DevExpress.XtraBars.Docking.DockingStyle.Right, dockFilterAndSearch);
                        dockFilterAndSearch.Visibility = DockVisibility.AutoHide;
                    }

                }
            }
        }

        private void mnuViewFilterAndSearch_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            dockFilterAndSearch.Visibility = DevExpress.XtraBars.Docking.DockVisibility.Visible;
        }

        private void mnuViewHoleIdsAtCollar_CheckedChanged(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            // _ManualSet suppresses the toggle while the check state is being set from code, so
            // the setting is flipped only by a user click.
            if (!_ManualSet && _Project != null)
            {
                _Project.UserSettings.HoleIdsAtCollar = !_Project.UserSettings.HoleIdsAtCollar;
                _Project.Invalidate(SPInvalidationSet.INVLD_ALL);
                _Project.RefreshViews();
                UpdateEnableState();
            }
        }

        private void timerLicenceRevocation_Tick(object sender, EventArgs e)
        {
            // Re-checks only once the interval has passed since the last check, so a tick interval
            // shorter than Licence_Check_Interval_Mins just polls the elapsed time.
            if (DateTime.Now.Subtract(_LastLicenceRevocationCheck).TotalMinutes > Licence_Check_Interval_Mins)
                CheckLicenceNotRevoked();
        }

        private void CheckLicenceNotRevoked()
        {
            // The timer is stopped while the modal dialogs below are open, so ticks cannot start a
            // second check on top of this one; finally always restarts it, even on the path that
            // closes the form.
            timerLicenceRevocation.Stop();
            try
            {
                // The time is recorded before the server call, so a slow or failing verification
                // still waits a full interval before the next attempt.
                _LastLicenceRevocationCheck = DateTime.Now;
                if (CosmosLicenceMgr.Instance.VerifyLicenceWithServer()) return;

                var response = MessageBoxEnh.Show(
                    string.Format(strResources.stActivationRevoked, SPFeatures.AppDisplayName),
                    strResources.stBlastIQAppLicensing, null, MessageBoxIcon.Question,
                    new[]
                    {
                    new MessageBoxEnhButton(strResources.stRelicence, (int) DialogResult.OK, strResources.stRelicenceHint, true, false),
                    new MessageBoxEnhButton(strResources.stClose, (int) DialogResult.Cancel, strResources.stLicenceCloseHint, false, true)
                    });

                // Relicensing ends the check only when the user picks Relicence and the request
                // succeeds; cancelling or a failed request falls through to deleting the licence
                // and shutting down.
                if (response == (int)DialogResult.OK && CosmosLicenceMgr.RequestLicence()) return;

                CosmosLicenceMgr.DeleteLicenceFile(out _);

                // The user gets one chance to save unsaved work before the project is released and
                // the application closes.
                if (_Project != null && _Project.IsDirty)
                {
                    if (XtraMessageBox.Show(this, strResources.stWishToSave, strResources.stConfirmation, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes) DoFileSave();
                }

                ReleaseProject();
                CloseOtherInstances();
                Close();
            }
            finally
            {
                timerLicenceRevocation.Start();
            }
        }

        //=========================================================
        // BlastIQ Menus

        private void barBlastIQ_Popup(object sender, EventArgs e)
        {
            mnuBlastIQLogoff.Enabled = CosmosAuthenticator.Instance.ActiveLogin != null;
            mnuBlastIQSetSite.Enabled = _Project != null;
        }

        private void UpdateSelectedCosmosEnvironment()
        {
            // Handlers are detached so that checking the current environment here does not run
            // mnuBlastIQEnvironment_checkChanged, which would close and reopen the open file.
            chkBlastIQEnvironmentDev.CheckedChanged -= mnuBlastIQEnvironment_checkChanged;
            chkBlastIQEnvironmentLocal.CheckedChanged -= mnuBlastIQEnvironment_checkChanged;
            chkBlastIQEnvironmentTest.CheckedChanged -= mnuBlastIQEnvironment_checkChanged;
            chkBlastIQEnvironmentProd.CheckedChanged -= mnuBlastIQEnvironment_checkChanged;

            var env = CosmosConfiguration.Environment;

            switch (env)
            {
                case CosmosEnvironment.Local:
                    {
                        chkBlastIQEnvironmentLocal.Checked = true;
                        break;
                    }
                case CosmosEnvironment.Test:
                    {
                        chkBlastIQEnvironmentTest.Checked = true;
                        break;
                    }
                case CosmosEnvironment.Production:
                    {
                        chkBlastIQEnvironmentProd.Checked = true;
                        break;
                    }
                // Any environment not listed, Dev included, shows as Dev.
                default:
                    {
                        chkBlastIQEnvironmentDev.Checked = true;
                        break;
                    }
            }

            chkBlastIQEnvironmentDev.CheckedChanged += mnuBlastIQEnvironment_checkChanged;
            chkBlastIQEnvironmentLocal.CheckedChanged += mnuBlastIQEnvironment_checkChanged;
            chkBlastIQEnvironmentTest.CheckedChanged += mnuBlastIQEnvironment_checkChanged;
            chkBlastIQEnvironmentProd.CheckedChanged += mnuBlastIQEnvironment_checkChanged;
        }

        private async void mnuBlastIQLogoff_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            try
            {
                await CosmosAuthenticator.Instance.Logout();
                mnuBlastIQLogoff.Enabled = false;
            }
            catch (Exception ex)
            {
                AppUtils.LogError("Cosmos/BlastIQ Classic logout failed.", ex);
            }
        }

        private void mnuBlastIQEnvironment_checkChanged(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            // An open project is closed before the environment changes and reopened from the same
            // path afterwards; the empty path means no project was open, so nothing is reopened.
            var oldFilePath = "";
            if (_Project != null)
            {
                oldFilePath = _FileName;
                CloseFile();
            }

            try
            {
                if (chkBlastIQEnvironmentDev.Checked)
                {
                    CosmosConfiguration.ChangeEnvironmentSetting(CosmosEnvironment.Dev);
                }
                else if (chkBlastIQEnvironmentLocal.Checked)
                {
                    CosmosConfiguration.ChangeEnvironmentSetting(CosmosEnvironment.Local);
                }
                else if (chkBlastIQEnvironmentTest.Checked)
                {
                    CosmosConfiguration.ChangeEnvironmentSetting(CosmosEnvironment.Test);
                }
                else if (chkBlastIQEnvironmentProd.Checked)
                {
                    CosmosConfiguration.ChangeEnvironmentSetting(CosmosEnvironment.Production);
                }
            }
            catch (Exception ex)
            {
                // A failed switch is only reported; the file is still reopened below under
                // whatever environment is now configured.
                XtraMessageBox.Show(this, $"{strResources.stAnErrorHasOccured} {ex}", strResources.stError, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

            if (!string.IsNullOrEmpty(oldFilePath))
            {
                _FileName = oldFilePath;
                OpenFile();
            }
        }

        private async void mnuBlastIQSetSite_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            await BlastIQSetSiteAndResources();
        }

        private async Task<bool> BlastIQSetSiteAndResources()
        {
            if (_Project == null) return false;

            // A project saved under a different environment is only warned about; site selection
            // still goes ahead.
            if (_Project.BlastHeader.CosmosSettings != null
                && !string.IsNullOrEmpty(_Project.BlastHeader.CosmosSettings.Environment))
            {
                if (_Project.BlastHeader.CosmosSettings.Environment !=
                    CosmosConfiguration.Environment.ToString())
                {
                    XtraMessageBox.Show(
                        this,
                        string.Format(
                            strResources.stEnvironmentMismatch,
                            _Project.BlastHeader.CosmosSettings.Environment),
                        strResources.stBlastIQInvalidProducts,
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Warning);
                }
            }

            // The licence is re-checked before contacting the server; a revoked licence may close
            // the form here.
            CheckLicenceNotRevoked();
            var changed = await SetSiteAndResourcesInternal();

            return changed;
        }

        /// <summary>
        /// Returns whether the site or resources may have changed: the online picker always counts
        /// as a change, while the cached picker reports its own result.
        /// </summary>
        private async Task<bool> SetSiteAndResourcesInternal()
        {
            // Test to see if Cosmos is reachable
            SplashScreenManager.ShowForm(this, typeof(frmWaitDialog), false, false, false, SplashFormStartPosition.Default, Location, 0, ParentFormState.Locked);
            SplashScreenManager.Default.SetWaitFormCaption(strResources.stIsCosmosReachable);
            var reachable = await CosmosAuthenticator.Instance.CosmosReachable(); 
            // The wait form is closed before either picker opens, so it does not sit over the
            // modal dialog.
            SplashScreenManager.CloseForm();

            if (reachable)
            {
                frmPickCountrySite.Execute(this, _Project);
                return true;
            }

            // When the server cannot be reached, the site is chosen from locally cached country
            // and site data.
            return frmPickCachedCountrySite.Execute(this, _Project);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
