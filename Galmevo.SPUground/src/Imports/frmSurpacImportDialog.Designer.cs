namespace Galmevo.SPUground.Imports
{
  partial class frmSurpacImportDialog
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

    private void InitializeComponent()
    {
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmSurpacImportDialog));
      this.btnImport = new DevExpress.XtraEditors.SimpleButton();
      this.btnCancel = new DevExpress.XtraEditors.SimpleButton();
      this.groupControlHeader = new DevExpress.XtraEditors.GroupControl();
      this.memoHeader = new DevExpress.XtraEditors.MemoEdit();
      this.labelControl1 = new DevExpress.XtraEditors.LabelControl();
      this.comboImportType = new DevExpress.XtraEditors.ComboBoxEdit();
      this.labelControl5 = new DevExpress.XtraEditors.LabelControl();
      this.editFilename = new DevExpress.XtraEditors.ButtonEdit();
      this.groupControl3 = new DevExpress.XtraEditors.GroupControl();
      this.groupControl1 = new DevExpress.XtraEditors.GroupControl();
      this.checkReverseHoleCoordinates = new DevExpress.XtraEditors.CheckEdit();
      this.checkAutoCreateRings = new DevExpress.XtraEditors.CheckEdit();
      this.groupTemplates = new DevExpress.XtraEditors.GroupControl();
      this.btnDuplicateTemplate = new DevExpress.XtraEditors.SimpleButton();
      this.listboxTemplates = new DevExpress.XtraEditors.ListBoxControl();
      this.btnDeleteTemplate = new DevExpress.XtraEditors.SimpleButton();
      this.btnEditTemplate = new DevExpress.XtraEditors.SimpleButton();
      this.btnAddTemplate = new DevExpress.XtraEditors.SimpleButton();
      ((System.ComponentModel.ISupportInitialize)(this.groupControlHeader)).BeginInit();
      this.groupControlHeader.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.memoHeader.Properties)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.comboImportType.Properties)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.editFilename.Properties)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.groupControl3)).BeginInit();
      this.groupControl3.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.groupControl1)).BeginInit();
      this.groupControl1.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.checkReverseHoleCoordinates.Properties)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.checkAutoCreateRings.Properties)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.groupTemplates)).BeginInit();
      this.groupTemplates.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.listboxTemplates)).BeginInit();
      this.SuspendLayout();
      // 
      // btnImport
      // 
      resources.ApplyResources(this.btnImport, "btnImport");
      this.btnImport.DialogResult = System.Windows.Forms.DialogResult.OK;
      this.btnImport.Name = "btnImport";
      this.btnImport.Click += new System.EventHandler(this.btnImport_Click);
      // 
      // btnCancel
      // 
      resources.ApplyResources(this.btnCancel, "btnCancel");
      this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
      this.btnCancel.Name = "btnCancel";
      // 
      // groupControlHeader
      // 
      resources.ApplyResources(this.groupControlHeader, "groupControlHeader");
      this.groupControlHeader.Controls.Add(this.memoHeader);
      this.groupControlHeader.Name = "groupControlHeader";
      // 
      // memoHeader
      // 
      resources.ApplyResources(this.memoHeader, "memoHeader");
      this.memoHeader.Name = "memoHeader";
      // 
      // labelControl1
      // 
      resources.ApplyResources(this.labelControl1, "labelControl1");
      this.labelControl1.Name = "labelControl1";
      // 
      // comboImportType
      // 
      resources.ApplyResources(this.comboImportType, "comboImportType");
      this.comboImportType.Name = "comboImportType";
      this.comboImportType.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("comboImportType.Properties.Buttons"))))});
      this.comboImportType.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
      this.comboImportType.SelectedIndexChanged += new System.EventHandler(this.comboImportType_SelectedIndexChanged);
      // 
      // labelControl5
      // 
      resources.ApplyResources(this.labelControl5, "labelControl5");
      this.labelControl5.Name = "labelControl5";
      // 
      // editFilename
      // 
      resources.ApplyResources(this.editFilename, "editFilename");
      this.editFilename.Name = "editFilename";
      this.editFilename.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
      this.editFilename.ButtonClick += new DevExpress.XtraEditors.Controls.ButtonPressedEventHandler(this.editFilename_ButtonClick);
      this.editFilename.EditValueChanged += new System.EventHandler(this.editFilename_EditValueChanged);
      // 
      // groupControl3
      // 
      resources.ApplyResources(this.groupControl3, "groupControl3");
      this.groupControl3.Controls.Add(this.editFilename);
      this.groupControl3.Controls.Add(this.labelControl5);
      this.groupControl3.Controls.Add(this.comboImportType);
      this.groupControl3.Controls.Add(this.labelControl1);
      this.groupControl3.Name = "groupControl3";
      // 
      // groupControl1
      // 
      resources.ApplyResources(this.groupControl1, "groupControl1");
      this.groupControl1.Controls.Add(this.checkReverseHoleCoordinates);
      this.groupControl1.Controls.Add(this.checkAutoCreateRings);
      this.groupControl1.Name = "groupControl1";
      // 
      // checkReverseHoleCoordinates
      // 
      resources.ApplyResources(this.checkReverseHoleCoordinates, "checkReverseHoleCoordinates");
      this.checkReverseHoleCoordinates.Name = "checkReverseHoleCoordinates";
      this.checkReverseHoleCoordinates.Properties.Caption = resources.GetString("checkReverseHoleCoordinates.Properties.Caption");
      // 
      // checkAutoCreateRings
      // 
      resources.ApplyResources(this.checkAutoCreateRings, "checkAutoCreateRings");
      this.checkAutoCreateRings.Name = "checkAutoCreateRings";
      this.checkAutoCreateRings.Properties.Caption = resources.GetString("checkAutoCreateRings.Properties.Caption");
      // 
      // groupTemplates
      // 
      resources.ApplyResources(this.groupTemplates, "groupTemplates");
      this.groupTemplates.Controls.Add(this.btnDuplicateTemplate);
      this.groupTemplates.Controls.Add(this.listboxTemplates);
      this.groupTemplates.Controls.Add(this.btnDeleteTemplate);
      this.groupTemplates.Controls.Add(this.btnEditTemplate);
      this.groupTemplates.Controls.Add(this.btnAddTemplate);
      this.groupTemplates.Name = "groupTemplates";
      // 
      // btnDuplicateTemplate
      // 
      resources.ApplyResources(this.btnDuplicateTemplate, "btnDuplicateTemplate");
      this.btnDuplicateTemplate.Name = "btnDuplicateTemplate";
      this.btnDuplicateTemplate.Click += new System.EventHandler(this.btnDuplicateTemplate_Click);
      // 
      // listboxTemplates
      // 
      resources.ApplyResources(this.listboxTemplates, "listboxTemplates");
      this.listboxTemplates.Cursor = System.Windows.Forms.Cursors.Default;
      this.listboxTemplates.Name = "listboxTemplates";
      this.listboxTemplates.SelectedIndexChanged += new System.EventHandler(this.listboxTemplates_SelectedIndexChanged);
      // 
      // btnDeleteTemplate
      // 
      resources.ApplyResources(this.btnDeleteTemplate, "btnDeleteTemplate");
      this.btnDeleteTemplate.Name = "btnDeleteTemplate";
      this.btnDeleteTemplate.Click += new System.EventHandler(this.btnDeleteTemplate_Click);
      // 
      // btnEditTemplate
      // 
      resources.ApplyResources(this.btnEditTemplate, "btnEditTemplate");
      this.btnEditTemplate.Name = "btnEditTemplate";
      this.btnEditTemplate.Click += new System.EventHandler(this.btnEditTemplate_Click);
      // 
      // btnAddTemplate
      // 
      resources.ApplyResources(this.btnAddTemplate, "btnAddTemplate");
      this.btnAddTemplate.Name = "btnAddTemplate";
      this.btnAddTemplate.Click += new System.EventHandler(this.btnAddTemplate_Click);
      // 
      // frmSurpacImportDialog
      // 
      this.AcceptButton = this.btnImport;
      resources.ApplyResources(this, "$this");
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.CancelButton = this.btnCancel;
      this.Controls.Add(this.groupTemplates);
      this.Controls.Add(this.groupControl1);
      this.Controls.Add(this.groupControl3);
      this.Controls.Add(this.groupControlHeader);
      this.Controls.Add(this.btnCancel);
      this.Controls.Add(this.btnImport);
      this.IconOptions.ShowIcon = false;
      this.MaximizeBox = false;
      this.MinimizeBox = false;
      this.Name = "frmSurpacImportDialog";
      this.ShowInTaskbar = false;
      this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.frmTextImportDialog_FormClosing);
      this.Load += new System.EventHandler(this.frmTextImportDialog_Load);
      this.Shown += new System.EventHandler(this.frmTextImportDialog_Shown);
      ((System.ComponentModel.ISupportInitialize)(this.groupControlHeader)).EndInit();
      this.groupControlHeader.ResumeLayout(false);
      ((System.ComponentModel.ISupportInitialize)(this.memoHeader.Properties)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.comboImportType.Properties)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.editFilename.Properties)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.groupControl3)).EndInit();
      this.groupControl3.ResumeLayout(false);
      this.groupControl3.PerformLayout();
      ((System.ComponentModel.ISupportInitialize)(this.groupControl1)).EndInit();
      this.groupControl1.ResumeLayout(false);
      ((System.ComponentModel.ISupportInitialize)(this.checkReverseHoleCoordinates.Properties)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.checkAutoCreateRings.Properties)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.groupTemplates)).EndInit();
      this.groupTemplates.ResumeLayout(false);
      ((System.ComponentModel.ISupportInitialize)(this.listboxTemplates)).EndInit();
      this.ResumeLayout(false);
    }

    private DevExpress.XtraEditors.SimpleButton btnImport;
    private DevExpress.XtraEditors.SimpleButton btnCancel;
    private DevExpress.XtraEditors.GroupControl groupControlHeader;
    private DevExpress.XtraEditors.MemoEdit memoHeader;
    private DevExpress.XtraEditors.LabelControl labelControl1;
    private DevExpress.XtraEditors.ComboBoxEdit comboImportType;
    private DevExpress.XtraEditors.LabelControl labelControl5;
    private DevExpress.XtraEditors.ButtonEdit editFilename;
    private DevExpress.XtraEditors.GroupControl groupControl3;
    private DevExpress.XtraEditors.GroupControl groupControl1;
    private DevExpress.XtraEditors.CheckEdit checkAutoCreateRings;
    private DevExpress.XtraEditors.CheckEdit checkReverseHoleCoordinates;
    private DevExpress.XtraEditors.GroupControl groupTemplates;
    private DevExpress.XtraEditors.ListBoxControl listboxTemplates;
    private DevExpress.XtraEditors.SimpleButton btnDeleteTemplate;
    private DevExpress.XtraEditors.SimpleButton btnEditTemplate;
    private DevExpress.XtraEditors.SimpleButton btnAddTemplate;
    private DevExpress.XtraEditors.SimpleButton btnDuplicateTemplate;
  }
}
