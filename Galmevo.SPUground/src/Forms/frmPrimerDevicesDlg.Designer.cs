namespace Galmevo.SPUground.Forms;

using System.ComponentModel;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;

public partial class frmPrimerDevicesDlg
{
    private IContainer components;
    private SimpleButton btnCancel;
    private SimpleButton btnOK;
    private ComboBoxEdit comboDetonator;
    private LabelControl labelDetonator;
    private LabelControl labelBooster;
    private ComboBoxEdit comboBooster;
    private LabelControl labelDrx;
    private ComboBoxEdit comboDrx;

    protected override void Dispose(bool disposing)
    {
        if (disposing && this.components != null)
        {
            this.components.Dispose();
        }

        base.Dispose(disposing);
    }

    private void InitializeComponent()
    {
        var resources = new ComponentResourceManager(typeof(frmPrimerDevicesDlg));
        this.btnCancel = new SimpleButton();
        this.btnOK = new SimpleButton();
        this.comboDetonator = new ComboBoxEdit();
        this.labelDetonator = new LabelControl();
        this.labelBooster = new LabelControl();
        this.comboBooster = new ComboBoxEdit();
        this.labelDrx = new LabelControl();
        this.comboDrx = new ComboBoxEdit();
        ((ISupportInitialize)this.comboDetonator.Properties).BeginInit();
        ((ISupportInitialize)this.comboBooster.Properties).BeginInit();
        ((ISupportInitialize)this.comboDrx.Properties).BeginInit();
        this.SuspendLayout();
        // 
        // btnCancel
        // 
        resources.ApplyResources(this.btnCancel, "btnCancel");
        this.btnCancel.DialogResult = DialogResult.Cancel;
        this.btnCancel.Name = "btnCancel";
        // 
        // btnOK
        // 
        resources.ApplyResources(this.btnOK, "btnOK");
        this.btnOK.DialogResult = DialogResult.OK;
        this.btnOK.Name = "btnOK";
        // 
        // comboDetonator
        // 
        resources.ApplyResources(this.comboDetonator, "comboDetonator");
        this.comboDetonator.Name = "comboDetonator";
        this.comboDetonator.Properties.Buttons.AddRange(new EditorButton[] {
            new EditorButton((ButtonPredefines)resources.GetObject("comboDetonator.Properties.Buttons"))});
        // 
        // labelDetonator
        // 
        resources.ApplyResources(this.labelDetonator, "labelDetonator");
        this.labelDetonator.Name = "labelDetonator";
        // 
        // labelBooster
        // 
        resources.ApplyResources(this.labelBooster, "labelBooster");
        this.labelBooster.Name = "labelBooster";
        // 
        // comboBooster
        // 
        resources.ApplyResources(this.comboBooster, "comboBooster");
        this.comboBooster.Name = "comboBooster";
        this.comboBooster.Properties.Buttons.AddRange(new EditorButton[] {
            new EditorButton((ButtonPredefines)resources.GetObject("comboBooster.Properties.Buttons"))});
        // 
        // labelDrx
        // 
        resources.ApplyResources(this.labelDrx, "labelDrx");
        this.labelDrx.Name = "labelDrx";
        // 
        // comboDrx
        // 
        resources.ApplyResources(this.comboDrx, "comboDrx");
        this.comboDrx.Name = "comboDrx";
        this.comboDrx.Properties.Buttons.AddRange(new EditorButton[] {
            new EditorButton((ButtonPredefines)resources.GetObject("comboBoxEdit1.Properties.Buttons"))});
        // 
        // frmPrimerDevicesDlg
        // 
        this.AcceptButton = this.btnOK;
        resources.ApplyResources(this, "$this");
        this.AutoScaleMode = AutoScaleMode.Font;
        this.CancelButton = this.btnCancel;
        this.Controls.Add(this.labelDrx);
        this.Controls.Add(this.comboDrx);
        this.Controls.Add(this.labelBooster);
        this.Controls.Add(this.comboBooster);
        this.Controls.Add(this.labelDetonator);
        this.Controls.Add(this.comboDetonator);
        this.Controls.Add(this.btnCancel);
        this.Controls.Add(this.btnOK);
        this.FormBorderStyle = FormBorderStyle.FixedDialog;
        this.IconOptions.ShowIcon = false;
        this.MaximizeBox = false;
        this.MinimizeBox = false;
        this.Name = "frmPrimerDevicesDlg";
        this.ShowInTaskbar = false;
        this.FormClosing += new FormClosingEventHandler(this.frmEBSPickDeviceDlg_FormClosing);
        this.Load += new System.EventHandler(this.frmEBSPickDeviceDlg_Load);
        this.Shown += new System.EventHandler(this.frmEBSPickDeviceDlg_Shown);
        ((ISupportInitialize)this.comboDetonator.Properties).EndInit();
        ((ISupportInitialize)this.comboBooster.Properties).EndInit();
        ((ISupportInitialize)this.comboDrx.Properties).EndInit();
        this.ResumeLayout(false);
        this.PerformLayout();
    }
}
