/*
 * A modal dialog that asks whether an action applies to all items or only to the selected ones,
 * and can show an extra caller-labelled check box. Both Execute overloads preselect a radio item
 * and optionally replace the caption and item descriptions. They show the dialog, then read the
 * choice back before disposing it. Radio index 0 means all and index 1 means selected. Showing the
 * form restores its remembered size and reports the view to analytics, and closing saves the
 * preferences.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using Calnoza;
using Calnoza.WinForms;
using DevExpress.XtraEditors;
using Galmevo.SPUground.Properties;
using SHOTPlus.Services;

namespace Galmevo.SPUground.Forms {
    /// <summary>
    /// Summary description for frmAllOrSelectedDlg
    /// </summary>
    public class frmAllOrSelectedDlg : XtraForm, IFormTranslationCheck {
        private UserInterfacePrefsMgr _UIPrefs;
        private SimpleButton btnCancel;
        private SimpleButton btnOK;
        private RadioGroup rgpItems;
        private DevExpress.XtraEditors.CheckEdit chkBox;
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// Construct
        /// </summary>
        public frmAllOrSelectedDlg() {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();
            _UIPrefs = new UserInterfacePrefsMgr(this);
        }

        /// <summary>
        /// all is filled from the radio group even when the user cancels, so callers must check the
        /// return value first. With defaultAll false, "selected" (index 1) is preselected. This
        /// overload always hides the check box.
        /// </summary>
        public static bool Execute(IWin32Window parent, out bool all, string caption = null, string itemName = null, bool defaultAll = false) {
            using( frmAllOrSelectedDlg dlg = new frmAllOrSelectedDlg() ) {
                dlg.rgpItems.SelectedIndex = defaultAll ? 0 : 1;
                dlg.chkBox.Visible = false;
                if( caption != null )
                    dlg.Text = caption;
                if( itemName != null ) {
                    // itemName is passed as the format argument to the resource strings for both
                    // radio descriptions. A null itemName keeps the designer text.
                    dlg.rgpItems.Properties.Items[0].Description = String.Format(strResources.stAllItems, itemName);
                    dlg.rgpItems.Properties.Items[1].Description = String.Format(strResources.stSelectedItems, itemName);
                }
                DialogResult dlgResult = dlg.ShowDialog(parent);
                all = (dlg.rgpItems.SelectedIndex == 0);
                return dlgResult == DialogResult.OK;
            }
        }

        public static bool Execute(IWin32Window parent, out bool all, out bool boxChecked, string caption = null, string itemName = null, string checkLabel = null, bool defaultAll = false) {
            using( frmAllOrSelectedDlg dlg = new frmAllOrSelectedDlg() ) {
                dlg.rgpItems.SelectedIndex = defaultAll ? 0 : 1;
                // The check box appears only when a label is supplied. boxChecked is still read
                // from it when it is hidden.
                dlg.chkBox.Visible = (checkLabel != null);
                dlg.chkBox.Text    = checkLabel;
                if( caption != null )
                    dlg.Text = caption;
                if( itemName != null ) {
                    dlg.rgpItems.Properties.Items[0].Description = String.Format(strResources.stAllItems, itemName);
                    dlg.rgpItems.Properties.Items[1].Description = String.Format(strResources.stSelectedItems, itemName);
                }
                // Both out values are read after the dialog closes and before disposal, whatever
                // the result.
                DialogResult dlgResult = dlg.ShowDialog(parent);
                all = (dlg.rgpItems.SelectedIndex == 0);
                boxChecked = dlg.chkBox.Checked;
                return dlgResult == DialogResult.OK;
            }
        }

        public int GetNumTranslationViews() {
            return 1;
        }

        public void ShowTranslationView(int view) {
            Show();
        }

        /// <summary>
        /// Size memory and analytics tracking run on Shown, so they happen for each display of the
        /// dialog.
        /// </summary>
        private void frmAllOrSelectedDlg_Shown(object sender, System.EventArgs e) {
            _UIPrefs.RememberForm(UIPrefsFormResize.siz);
            AnalyticsService.Instance.TrackFormView(this);
        }

        /// <summary>
        /// Preferences are saved on every close, whether OK or Cancel.
        /// </summary>
        private void frmAllOrSelectedDlg_FormClosing(object sender, System.Windows.Forms.FormClosingEventArgs e) {
            _UIPrefs.Save();
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing ) {
            if( disposing ) {
                if(components != null) {
                    components.Dispose();
                }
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmAllOrSelectedDlg));
            this.btnCancel = new DevExpress.XtraEditors.SimpleButton();
            this.btnOK = new DevExpress.XtraEditors.SimpleButton();
            this.rgpItems = new DevExpress.XtraEditors.RadioGroup();
            this.chkBox = new DevExpress.XtraEditors.CheckEdit();
            ((System.ComponentModel.ISupportInitialize)(this.rgpItems.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkBox.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // btnCancel
            // 
            resources.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Name = "btnCancel";
            // 
            // btnOK
            // 
            resources.ApplyResources(this.btnOK, "btnOK");
            this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOK.Name = "btnOK";
            // 
            // rgpItems
            // 
            resources.ApplyResources(this.rgpItems, "rgpItems");
            this.rgpItems.Name = "rgpItems";
            this.rgpItems.Properties.Items.AddRange(new DevExpress.XtraEditors.Controls.RadioGroupItem[] {
            new DevExpress.XtraEditors.Controls.RadioGroupItem(resources.GetObject("rgpItems.Properties.Items"), resources.GetString("rgpItems.Properties.Items1")),
            new DevExpress.XtraEditors.Controls.RadioGroupItem(resources.GetObject("rgpItems.Properties.Items2"), resources.GetString("rgpItems.Properties.Items3"))});
            // 
            // chkBox
            // 
            resources.ApplyResources(this.chkBox, "chkBox");
            this.chkBox.Name = "chkBox";
            this.chkBox.Properties.Appearance.Options.UseTextOptions = true;
            this.chkBox.Properties.Appearance.TextOptions.WordWrap = DevExpress.Utils.WordWrap.Manual;
            this.chkBox.Properties.AutoHeight = ((bool)(resources.GetObject("chkBox.Properties.AutoHeight")));
            this.chkBox.Properties.Caption = resources.GetString("chkBox.Properties.Caption");
            // 
            // frmAllOrSelectedDlg
            // 
            this.AcceptButton = this.btnOK;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.Controls.Add(this.chkBox);
            this.Controls.Add(this.rgpItems);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOK);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Fixed3D;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmAllOrSelectedDlg";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.frmAllOrSelectedDlg_FormClosing);
            this.Shown += new System.EventHandler(this.frmAllOrSelectedDlg_Shown);
            ((System.ComponentModel.ISupportInitialize)(this.rgpItems.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkBox.Properties)).EndInit();
            this.ResumeLayout(false);

        }
        #endregion

        #region IFormTranslationCheck Members

        /// <summary>
        /// Explicit interface members forward to the Form's own Hide, Close and Location.
        /// </summary>
        void Calnoza.WinForms.IFormTranslationCheck.Hide() {
            Hide();
        }

        void Calnoza.WinForms.IFormTranslationCheck.Close() {
            Close();
        }

        Point Calnoza.WinForms.IFormTranslationCheck.Location {
            get {
                return Location;
            }
            set {
                Location = value;
            }
        }
        #endregion

    }
}
