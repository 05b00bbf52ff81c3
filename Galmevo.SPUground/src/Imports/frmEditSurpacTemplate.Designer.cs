namespace Galmevo.SPUground.Imports
{
    partial class frmEditSurpacTemplate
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmEditSurpacTemplate));
            DevExpress.XtraGrid.GridLevelNode gridLevelNode1 = new DevExpress.XtraGrid.GridLevelNode();
            this.spltMapping = new DevExpress.XtraEditors.SplitContainerControl();
            this.listBoxFields = new DevExpress.XtraEditors.ListBoxControl();
            this.gridData = new DevExpress.XtraGrid.GridControl();
            this.gridViewData = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.btnOK = new DevExpress.XtraEditors.SimpleButton();
            this.btnCancel = new DevExpress.XtraEditors.SimpleButton();
            this.groupControlData = new DevExpress.XtraEditors.GroupControl();
            this.grpParameters = new DevExpress.XtraEditors.GroupControl();
            this.editTemplateName = new DevExpress.XtraEditors.TextEdit();
            this.labelControl1 = new DevExpress.XtraEditors.LabelControl();
            this.editFilename = new DevExpress.XtraEditors.ButtonEdit();
            this.lblFilename = new DevExpress.XtraEditors.LabelControl();
            ((System.ComponentModel.ISupportInitialize)(this.spltMapping)).BeginInit();
            this.spltMapping.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.listBoxFields)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridData)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridViewData)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.groupControlData)).BeginInit();
            this.groupControlData.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.grpParameters)).BeginInit();
            this.grpParameters.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.editTemplateName.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.editFilename.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // spltMapping
            // 
            resources.ApplyResources(this.spltMapping, "spltMapping");
            this.spltMapping.Name = "spltMapping";
            this.spltMapping.Panel1.Controls.Add(this.listBoxFields);
            this.spltMapping.Panel1.MinSize = 150;
            resources.ApplyResources(this.spltMapping.Panel1, "spltMapping.Panel1");
            this.spltMapping.Panel2.Controls.Add(this.gridData);
            resources.ApplyResources(this.spltMapping.Panel2, "spltMapping.Panel2");
            this.spltMapping.SplitterPosition = 150;
            // 
            // listBoxFields
            // 
            this.listBoxFields.Cursor = System.Windows.Forms.Cursors.Default;
            resources.ApplyResources(this.listBoxFields, "listBoxFields");
            this.listBoxFields.Name = "listBoxFields";
            this.listBoxFields.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.listBoxFields_MouseDoubleClick);
            this.listBoxFields.MouseDown += new System.Windows.Forms.MouseEventHandler(this.listBoxFields_MouseDown);
            // 
            // gridData
            // 
            this.gridData.AllowDrop = true;
            resources.ApplyResources(this.gridData, "gridData");
            gridLevelNode1.RelationName = "Level1";
            this.gridData.LevelTree.Nodes.AddRange(new DevExpress.XtraGrid.GridLevelNode[] {
            gridLevelNode1});
            this.gridData.MainView = this.gridViewData;
            this.gridData.Name = "gridData";
            this.gridData.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.gridViewData});
            this.gridData.DragDrop += new System.Windows.Forms.DragEventHandler(this.gridData_DragDrop);
            this.gridData.DragEnter += new System.Windows.Forms.DragEventHandler(this.gridData_DragEnter);
            this.gridData.DragOver += new System.Windows.Forms.DragEventHandler(this.gridData_DragOver);
            // 
            // gridViewData
            // 
            this.gridViewData.FocusRectStyle = DevExpress.XtraGrid.Views.Grid.DrawFocusRectStyle.None;
            this.gridViewData.GridControl = this.gridData;
            this.gridViewData.Name = "gridViewData";
            this.gridViewData.OptionsBehavior.AutoPopulateColumns = false;
            this.gridViewData.OptionsBehavior.Editable = false;
            this.gridViewData.OptionsCustomization.AllowColumnMoving = false;
            this.gridViewData.OptionsCustomization.AllowFilter = false;
            this.gridViewData.OptionsCustomization.AllowGroup = false;
            this.gridViewData.OptionsCustomization.AllowQuickHideColumns = false;
            this.gridViewData.OptionsCustomization.AllowSort = false;
            this.gridViewData.OptionsDetail.AllowZoomDetail = false;
            this.gridViewData.OptionsDetail.ShowDetailTabs = false;
            this.gridViewData.OptionsSelection.EnableAppearanceFocusedCell = false;
            this.gridViewData.OptionsSelection.EnableAppearanceFocusedRow = false;
            this.gridViewData.OptionsSelection.EnableAppearanceHideSelection = false;
            this.gridViewData.OptionsView.ColumnAutoWidth = false;
            this.gridViewData.OptionsView.ShowDetailButtons = false;
            this.gridViewData.OptionsView.ShowGroupPanel = false;
            this.gridViewData.OptionsView.ShowIndicator = false;
            this.gridViewData.CustomDrawColumnHeader += new DevExpress.XtraGrid.Views.Grid.ColumnHeaderCustomDrawEventHandler(this.gridViewData_CustomDrawColumnHeader);
            this.gridViewData.CustomDrawCell += new DevExpress.XtraGrid.Views.Base.RowCellCustomDrawEventHandler(this.gridViewData_CustomDrawCell);
            this.gridViewData.PopupMenuShowing += new DevExpress.XtraGrid.Views.Grid.PopupMenuShowingEventHandler(this.gridViewData_PopupMenuShowing);
            this.gridViewData.FocusedColumnChanged += new DevExpress.XtraGrid.Views.Base.FocusedColumnChangedEventHandler(this.gridViewData_FocusedColumnChanged);
            this.gridViewData.MouseDown += new System.Windows.Forms.MouseEventHandler(this.gridViewData_MouseDown);
            // 
            // btnOK
            // 
            resources.ApplyResources(this.btnOK, "btnOK");
            this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOK.Name = "btnOK";
            this.btnOK.Click += new System.EventHandler(this.btnImport_Click);
            // 
            // btnCancel
            // 
            resources.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Name = "btnCancel";
            // 
            // groupControlData
            // 
            resources.ApplyResources(this.groupControlData, "groupControlData");
            this.groupControlData.Controls.Add(this.spltMapping);
            this.groupControlData.Name = "groupControlData";
            // 
            // grpParameters
            // 
            resources.ApplyResources(this.grpParameters, "grpParameters");
            this.grpParameters.Controls.Add(this.editTemplateName);
            this.grpParameters.Controls.Add(this.labelControl1);
            this.grpParameters.Controls.Add(this.editFilename);
            this.grpParameters.Controls.Add(this.lblFilename);
            this.grpParameters.Name = "grpParameters";
            // 
            // editTemplateName
            // 
            resources.ApplyResources(this.editTemplateName, "editTemplateName");
            this.editTemplateName.Name = "editTemplateName";
            this.editTemplateName.EditValueChanged += new System.EventHandler(this.editTemplateName_EditValueChanged);
            // 
            // labelControl1
            // 
            resources.ApplyResources(this.labelControl1, "labelControl1");
            this.labelControl1.Name = "labelControl1";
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
            // lblFilename
            // 
            resources.ApplyResources(this.lblFilename, "lblFilename");
            this.lblFilename.Name = "lblFilename";
            // 
            // frmEditSurpacTemplate
            // 
            this.AcceptButton = this.btnOK;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.Controls.Add(this.grpParameters);
            this.Controls.Add(this.groupControlData);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOK);
            this.MinimizeBox = false;
            this.Name = "frmEditSurpacTemplate";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.frmTextImportDialog_FormClosing);
            this.Load += new System.EventHandler(this.frmTextImportDialog_Load);
            this.Shown += new System.EventHandler(this.frmTextImportDialog_Shown);
            ((System.ComponentModel.ISupportInitialize)(this.spltMapping)).EndInit();
            this.spltMapping.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.listBoxFields)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridData)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridViewData)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.groupControlData)).EndInit();
            this.groupControlData.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.grpParameters)).EndInit();
            this.grpParameters.ResumeLayout(false);
            this.grpParameters.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.editTemplateName.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.editFilename.Properties)).EndInit();
            this.ResumeLayout(false);
        }

        private DevExpress.XtraEditors.SimpleButton btnOK;
        private DevExpress.XtraEditors.SimpleButton btnCancel;
        private DevExpress.XtraEditors.GroupControl groupControlData;
        private DevExpress.XtraEditors.GroupControl grpParameters;
        private DevExpress.XtraEditors.ButtonEdit editFilename;
        private DevExpress.XtraEditors.LabelControl lblFilename;
        private DevExpress.XtraEditors.SplitContainerControl spltMapping;
        private DevExpress.XtraEditors.ListBoxControl listBoxFields;
        private DevExpress.XtraGrid.GridControl gridData;
        private DevExpress.XtraGrid.Views.Grid.GridView gridViewData;
        private DevExpress.XtraEditors.TextEdit editTemplateName;
        private DevExpress.XtraEditors.LabelControl labelControl1;
    }
}
