/*
 * Shows a modal dialog that asks whether an operation applies to all, visible or selected items,
 * optionally with one extra checkbox. Each static Execute overload builds a fresh form, seeds the
 * radio group from the default, optionally renames the caption and the option texts, optionally
 * drops the visible option, shows the form, and then reads the choice back. The form also
 * implements the translation-check interface by showing, hiding, moving and closing itself.
 */
using System;

namespace Galmevo.SPUground.Forms
{
    public partial class frmAllOrVisibleOrSelectedDlg : DevExpress.XtraEditors.XtraForm, Calnoza.WinForms.IFormTranslationCheck
    {
        public frmAllOrVisibleOrSelectedDlg()
        {
            InitializeComponent();
        }

        private void frmAllOrSelectedDlg_Shown(object sender, EventArgs e)
        {
            // Runs on every showing, so each time the dialog is displayed it is reported as a form
            // view.
            SHOTPlus.Services.AnalyticsService.Instance.TrackFormView(this);
        }

        /// <summary>
        /// Returns true only when the dialog closes with OK, but itemSelection is always assigned
        /// from the radio group, so after Cancel it still holds the last value shown. The edit
        /// value is cast straight to ItemSelection, so the item values loaded from resources must
        /// match that enum's values.
        /// </summary>
        public static bool Execute(System.Windows.Forms.IWin32Window parent, out Galmevo.SPUground.Classes.ItemSelection itemSelection, string caption = null, string itemName = null, Galmevo.SPUground.Classes.ItemSelection defaultValue = Galmevo.SPUground.Classes.ItemSelection.Selected, bool includeVisibleOption = true)
        {
            using (frmAllOrVisibleOrSelectedDlg frm = new frmAllOrVisibleOrSelectedDlg())
            {
                frm.rgpItems.EditValue = (int)defaultValue;
                frm.chkBox.Visible = false; // default

                if (caption != null)
                {
                    frm.Text = caption;
                }

                if (itemName != null)
                {
                    // Indices 0, 1 and 2 hold the all, visible and selected options; this must run
                    // before the visible option is removed, because afterwards index 2 no longer
                    // exists.
                    frm.rgpItems.Properties.Items[0].Description = string.Format(Properties.strResources.stAllItems, itemName);
                    frm.rgpItems.Properties.Items[1].Description = string.Format(Properties.strResources.stAllVisibleItems, itemName);
                    frm.rgpItems.Properties.Items[2].Description = string.Format(Properties.strResources.stSelectedItems, itemName);
                }

                if (!includeVisibleOption)
                {
                    // If the default is the option about to be removed, the value is reset to 0 so
                    // that it does not point at a missing item.
                    if (defaultValue == Galmevo.SPUground.Classes.ItemSelection.Visible)
                    {
                        frm.rgpItems.EditValue = 0;  // for handling hide/show drillholes
                    }
                    // After removal the selected option moves from index 2 to index 1.
                    frm.rgpItems.Properties.Items.Remove(frm.rgpItems.Properties.Items[1]);
                }

                var result = frm.ShowDialog(parent);

                itemSelection = (Galmevo.SPUground.Classes.ItemSelection)frm.rgpItems.EditValue;
                return result == System.Windows.Forms.DialogResult.OK;
            }
        }

        /// <summary>
        /// Behaves like the first overload, but the checkbox is shown only when checkLabel is not
        /// null, and boxChecked is read even after Cancel.
        /// </summary>
        public static bool Execute(System.Windows.Forms.IWin32Window parent, out Galmevo.SPUground.Classes.ItemSelection itemSelection, out bool boxChecked,
                                   string caption = null, string itemName = null, string checkLabel = null, 
                                   Galmevo.SPUground.Classes.ItemSelection defaultValue = Galmevo.SPUground.Classes.ItemSelection.Selected, bool includeVisibleOption = true)
        {
            using (frmAllOrVisibleOrSelectedDlg frm = new frmAllOrVisibleOrSelectedDlg())
            {
                frm.rgpItems.EditValue = (int)defaultValue;

                frm.chkBox.Text = checkLabel;
                frm.chkBox.Visible = (checkLabel != null);

                if (caption != null)
                {
                    frm.Text = caption;
                }

                if (itemName != null)
                {
                    frm.rgpItems.Properties.Items[0].Description = string.Format(Properties.strResources.stAllItems, itemName);
                    frm.rgpItems.Properties.Items[1].Description = string.Format(Properties.strResources.stAllVisibleItems, itemName);
                    frm.rgpItems.Properties.Items[2].Description = string.Format(Properties.strResources.stSelectedItems, itemName);
                }

                if (!includeVisibleOption)
                {
                    if (defaultValue == Galmevo.SPUground.Classes.ItemSelection.Visible)
                    {
                        frm.rgpItems.EditValue = 0;  // for handling hide/show drillholes
                    }
                    frm.rgpItems.Properties.Items.Remove(frm.rgpItems.Properties.Items[1]);
                }

                var result = frm.ShowDialog(parent);

                itemSelection = (Galmevo.SPUground.Classes.ItemSelection)frm.rgpItems.EditValue;
                boxChecked = frm.chkBox.Checked;
                return result == System.Windows.Forms.DialogResult.OK;
            }
        }

        #region Definition of "IFormTranslationCheck"

        /// <summary>
        /// The dialog offers a single view, so ShowTranslationView ignores its argument and shows
        /// the form without blocking.
        /// </summary>
        public int GetNumTranslationViews()
        {
            return 1;
        }

        public void ShowTranslationView(int view)
        {
            this.Show();
        }

        #endregion

        #region Definition of "IFormTranslationCheck"

        /// <summary>
        /// These calls reach the form's own Hide, Location and Close rather than recursing, because
        /// explicit interface members can only be reached through the interface.
        /// </summary>
        void Calnoza.WinForms.IFormTranslationCheck.Hide()
        {
            this.Hide();
        }

        System.Drawing.Point Calnoza.WinForms.IFormTranslationCheck.Location
        {
            get
            {
                return this.Location;
            }
            set
            {
                this.Location = value;
            }
        }

        void Calnoza.WinForms.IFormTranslationCheck.Close()
        {
            this.Close();
        }

        #endregion
    }
}
