namespace Galmevo.SPUground.Forms
{
    partial class frmEditPlanClass
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmEditPlanClass));
            this.labelControl2 = new DevExpress.XtraEditors.LabelControl();
            this.ucLayerEdit1 = new Galmevo.EVLibrary.Forms.ucLayerEdit();
            this.labelControl1 = new DevExpress.XtraEditors.LabelControl();
            this.spinElevation = new Galmevo.WinForms.ucGroupSpinEdit();
            this.labelUnitStr = new DevExpress.XtraEditors.LabelControl();
            this.labelControl4 = new DevExpress.XtraEditors.LabelControl();
            this.btnOK = new DevExpress.XtraEditors.SimpleButton();
            this.btnCancel = new DevExpress.XtraEditors.SimpleButton();
            this.ucColorEdit1 = new Galmevo.WinForms.ucColorEdit();
            this.labelControl3 = new DevExpress.XtraEditors.LabelControl();
            this.textID = new DevExpress.XtraEditors.TextEdit();
            ((System.ComponentModel.ISupportInitialize)(this.textID.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // labelControl2
            // 
            resources.ApplyResources(this.labelControl2, "labelControl2");
            this.labelControl2.Name = "labelControl2";
            // 
            // ucLayerEdit1
            // 
            this.ucLayerEdit1.AllowNew = false;
            this.ucLayerEdit1.Layer = null;
            this.ucLayerEdit1.LayerID = -1;
            resources.ApplyResources(this.ucLayerEdit1, "ucLayerEdit1");
            this.ucLayerEdit1.Mixed = false;
            this.ucLayerEdit1.Name = "ucLayerEdit1";
            // 
            // labelControl1
            // 
            resources.ApplyResources(this.labelControl1, "labelControl1");
            this.labelControl1.Name = "labelControl1";
            // 
            // spinElevation
            // 
            this.spinElevation.AngleValue = 0D;
            this.spinElevation.DirectValue = 0D;
            this.spinElevation.DrillAngleValue = 0D;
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
            // ucColorEdit1
            // 
            resources.ApplyResources(this.ucColorEdit1, "ucColorEdit1");
            this.ucColorEdit1.Mixed = false;
            this.ucColorEdit1.Name = "ucColorEdit1";
            this.ucColorEdit1.Value = System.Drawing.Color.Empty;
            // 
            // labelControl3
            // 
            resources.ApplyResources(this.labelControl3, "labelControl3");
            this.labelControl3.Name = "labelControl3";
            // 
            // textID
            // 
            resources.ApplyResources(this.textID, "textID");
            this.textID.Name = "textID";
            // 
            // frmEditPlanClass
            // 
            this.AcceptButton = this.btnOK;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.Controls.Add(this.textID);
            this.Controls.Add(this.ucColorEdit1);
            this.Controls.Add(this.labelControl3);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.spinElevation);
            this.Controls.Add(this.labelUnitStr);
            this.Controls.Add(this.labelControl4);
            this.Controls.Add(this.labelControl2);
            this.Controls.Add(this.ucLayerEdit1);
            this.Controls.Add(this.labelControl1);
            this.IconOptions.ShowIcon = false;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmEditPlanClass";
            this.ShowInTaskbar = false;
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.frmEditPlanClass_FormClosing);
            this.Load += new System.EventHandler(this.frmEditPlanClass_Load);
            ((System.ComponentModel.ISupportInitialize)(this.textID.Properties)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private DevExpress.XtraEditors.LabelControl labelControl2;
        private Galmevo.EVLibrary.Forms.ucLayerEdit ucLayerEdit1;
        private DevExpress.XtraEditors.LabelControl labelControl1;
        private Galmevo.WinForms.ucGroupSpinEdit spinElevation;
        private DevExpress.XtraEditors.LabelControl labelUnitStr;
        private DevExpress.XtraEditors.LabelControl labelControl4;
        private DevExpress.XtraEditors.SimpleButton btnOK;
        private DevExpress.XtraEditors.SimpleButton btnCancel;
        private Galmevo.WinForms.ucColorEdit ucColorEdit1;
        private DevExpress.XtraEditors.LabelControl labelControl3;
        private DevExpress.XtraEditors.TextEdit textID;
    }
}
