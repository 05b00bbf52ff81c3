/*
 * A modal dialog that collects an ID and an elevation for a new plan class. Execute builds the
 * dialog, shows it, and only on OK copies the control values into a freshly constructed
 * SPUGPlanClass and hands it back. On any other result it returns false with a null plan. Load
 * sets up the edit controls and fills them from that new object's initial values, so the dialog
 * opens showing its defaults.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Galmevo.CommonDesign;
using Galmevo.SPUground.Entities;
using Galmevo.WinForms;
using Calnoza.WinForms;
using DevExpress.Utils;
using DevExpress.XtraEditors;

namespace Galmevo.SPUground.Forms {
    /// <summary>
    /// Summary description for frmAddPlanClass
    /// </summary>
    public class frmAddPlanClass : XtraForm, IFormTranslationCheck {
        private UserInterfacePrefsMgr _UIPrefs;
        private bool _TransCheck;

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private DevExpress.XtraEditors.LabelControl labelControl1;
        private ucGroupSpinEdit spinElevation;
        private DevExpress.XtraEditors.LabelControl labelUnitStr;
        private DevExpress.XtraEditors.LabelControl labelControl4;
        private DevExpress.XtraEditors.SimpleButton btnOK;
        private DevExpress.XtraEditors.SimpleButton btnCancel;
        private DevExpress.XtraEditors.TextEdit textID;
        /// <summary>
        /// New object per dialog. SetControls shows its initial values, and GetControls writes the
        /// edited values back only after OK.
        /// </summary>
        private SPUGPlanClass _Plan = new SPUGPlanClass();

        /// <summary>
        /// Construct
        /// </summary>
        public frmAddPlanClass() {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();
            _UIPrefs = new UserInterfacePrefsMgr(this);
        }

        public static bool Execute(IWin32Window parent, out SPUGPlanClass plan) {
            using( frmAddPlanClass dlg = new frmAddPlanClass() ) {
                // GetControls runs after ShowDialog returns but inside the using block, so the
                // controls are read before the dialog is disposed.
                if( dlg.ShowDialog(parent) == DialogResult.OK ) {
                    dlg.GetControls();
                    plan = dlg._Plan;
                    return true;
                }
                plan = null;
                return false;
            }
        }

        /// <summary>
        /// The editors are configured before SetControls assigns values into them.
        /// </summary>
        private void frmEditPlanClass_Load(object sender, System.EventArgs e) {
            if( _TransCheck )
                return;
            _UIPrefs.RememberForm(UIPrefsFormResize.siz);
            UIEditControlsMgr.SetUIEditors(this);
            SetControls();
            UpdateEnableState();
        }

        /// <summary>
        /// Preferences are saved on every close, whether OK or Cancel.
        /// </summary>
        private void frmEditPlanClass_FormClosing(object sender, System.Windows.Forms.FormClosingEventArgs e) {
            _UIPrefs.Save();
        }

        private void UpdateEnableState() {
        }

        private void SetControls() {
            textID.Text    = _Plan.ID;
            spinElevation.Value    = _Plan.Elevation;
        }

        /// <summary>
        /// Copies the ID text and elevation back into _Plan; Execute calls it only on OK.
        /// </summary>
        private void GetControls() {
            _Plan.ID       = textID.Text;
            _Plan.Elevation    = spinElevation.Value;
        }

        public int GetNumTranslationViews() {
            return 1;
        }

        public void ShowTranslationView(int view) {
            Show();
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmAddPlanClass));
            this.labelControl1 = new DevExpress.XtraEditors.LabelControl();
            this.spinElevation = new Galmevo.WinForms.ucGroupSpinEdit();
            this.labelUnitStr = new DevExpress.XtraEditors.LabelControl();
            this.labelControl4 = new DevExpress.XtraEditors.LabelControl();
            this.btnOK = new DevExpress.XtraEditors.SimpleButton();
            this.btnCancel = new DevExpress.XtraEditors.SimpleButton();
            this.textID = new DevExpress.XtraEditors.TextEdit();
            ((System.ComponentModel.ISupportInitialize)(this.textID.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // labelControl1
            // 
            resources.ApplyResources(this.labelControl1, "labelControl1");
            this.labelControl1.Name = "labelControl1";
            // 
            // spinElevation
            // 
            this.spinElevation.AngleValue = 0;
            this.spinElevation.DirectValue = 0;
            this.spinElevation.DrillAngleValue = 0;
            resources.ApplyResources(this.spinElevation, "spinElevation");
            this.spinElevation.Mixed = false;
            this.spinElevation.Name = "spinElevation";
            this.spinElevation.Nullable = false;
            this.spinElevation.ReadOnly = false;
            this.spinElevation.Tag = "SMALL_COORD";
            this.spinElevation.Value = 0D;
            // 
            // labelUnitStr
            // 
            resources.ApplyResources(this.labelUnitStr, "labelUnitStr");
            this.labelUnitStr.Name = "labelUnitStr";
            // 
            // labelControl4
            // 
            resources.ApplyResources(this.labelControl4, "labelControl4");
            this.labelControl4.Name = "labelControl4";
            // 
            // btnOK
            // 
            resources.ApplyResources(this.btnOK, "btnOK");
            this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOK.Name = "btnOK";
            // 
            // btnCancel
            // 
            resources.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Name = "btnCancel";
            // 
            // textID
            // 
            resources.ApplyResources(this.textID, "textID");
            this.textID.Name = "textID";
            // 
            // frmAddPlanClass
            // 
            this.AcceptButton = this.btnOK;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.Controls.Add(this.textID);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.spinElevation);
            this.Controls.Add(this.labelUnitStr);
            this.Controls.Add(this.labelControl4);
            this.Controls.Add(this.labelControl1);
            this.IconOptions.ShowIcon = false;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmAddPlanClass";
            this.ShowInTaskbar = false;
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.frmEditPlanClass_FormClosing);
            this.Load += new System.EventHandler(this.frmEditPlanClass_Load);
            ((System.ComponentModel.ISupportInitialize)(this.textID.Properties)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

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
