namespace Galmevo.SPUground.Forms
{
    partial class ucLoggerAssignment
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

        #region Component Designer generated code

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ucLoggerAssignment));
            this.LoggerTreeList = new DevExpress.XtraTreeList.TreeList();
            this.treeListColumn1 = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.panelControl1 = new DevExpress.XtraEditors.PanelControl();
            this.btnMoveDown = new DevExpress.XtraEditors.SimpleButton();
            this.btnMoveUp = new DevExpress.XtraEditors.SimpleButton();
            ((System.ComponentModel.ISupportInitialize)(this.LoggerTreeList)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.panelControl1)).BeginInit();
            this.panelControl1.SuspendLayout();
            this.SuspendLayout();
            // 
            // LoggerTreeList
            // 
            this.LoggerTreeList.AllowDrop = true;
            this.LoggerTreeList.Appearance.FocusedCell.BackColor = System.Drawing.Color.FromArgb(255, 255, 192);
            this.LoggerTreeList.Appearance.FocusedCell.Options.UseBackColor = true;
            this.LoggerTreeList.Appearance.FocusedRow.BackColor = System.Drawing.Color.FromArgb(255, 255, 192);
            this.LoggerTreeList.Appearance.FocusedRow.Options.UseBackColor = true;
            this.LoggerTreeList.Appearance.SelectedRow.BackColor = System.Drawing.Color.FromArgb(192, 0, 0);
            this.LoggerTreeList.Appearance.SelectedRow.Options.UseBackColor = true;
            this.LoggerTreeList.Columns.AddRange(new DevExpress.XtraTreeList.Columns.TreeListColumn[] {
            this.treeListColumn1});
            resources.ApplyResources(this.LoggerTreeList, "LoggerTreeList");
            this.LoggerTreeList.Name = "LoggerTreeList";
            this.LoggerTreeList.OptionsBehavior.AutoChangeParent = false;
            this.LoggerTreeList.OptionsBehavior.AutoPopulateColumns = false;
            this.LoggerTreeList.OptionsBehavior.Editable = false;
            this.LoggerTreeList.OptionsDragAndDrop.DragNodesMode = DevExpress.XtraTreeList.DragNodesMode.Multiple;
            this.LoggerTreeList.OptionsDragAndDrop.DropNodesMode = DevExpress.XtraTreeList.DropNodesMode.Standard;
            this.LoggerTreeList.OptionsLayout.AddNewColumns = false;
            this.LoggerTreeList.OptionsMenu.EnableColumnMenu = false;
            this.LoggerTreeList.OptionsMenu.EnableFooterMenu = false;
            this.LoggerTreeList.OptionsSelection.MultiSelect = true;
            this.LoggerTreeList.OptionsSelection.SelectNodesOnRightClick = true;
            this.LoggerTreeList.OptionsView.ShowColumns = false;
            this.LoggerTreeList.OptionsView.ShowHorzLines = false;
            this.LoggerTreeList.OptionsView.ShowIndicator = false;
            this.LoggerTreeList.OptionsView.ShowVertLines = false;
            this.LoggerTreeList.BeforeDragNode += new DevExpress.XtraTreeList.BeforeDragNodeEventHandler(this.LoggerTreeList_BeforeDragNode);
            this.LoggerTreeList.SelectionChanged += new System.EventHandler(this.LoggerTreeList_SelectionChanged);
            this.LoggerTreeList.DragDrop += new System.Windows.Forms.DragEventHandler(this.LoggerTreeList_DragDrop);
            this.LoggerTreeList.DragOver += new System.Windows.Forms.DragEventHandler(this.LoggerTreeList_DragOver);
            this.LoggerTreeList.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.LoggerTreeList_MouseDoubleClick);
            this.LoggerTreeList.MouseUp += new System.Windows.Forms.MouseEventHandler(this.LoggerTreeList_MouseUp);
            // 
            // treeListColumn1
            // 
            resources.ApplyResources(this.treeListColumn1, "treeListColumn1");
            this.treeListColumn1.FieldName = "treeListColumn1";
            this.treeListColumn1.Name = "treeListColumn1";
            // 
            // panelControl1
            // 
            this.panelControl1.Controls.Add(this.btnMoveDown);
            this.panelControl1.Controls.Add(this.btnMoveUp);
            resources.ApplyResources(this.panelControl1, "panelControl1");
            this.panelControl1.Name = "panelControl1";
            // 
            // btnMoveDown
            // 
            this.btnMoveDown.AppearanceDisabled.Image = global::Galmevo.SPUground.Properties.Resources.OR2746_Icons_Down_Disabled;
            this.btnMoveDown.AppearanceDisabled.Options.UseImage = true;
            this.btnMoveDown.ImageOptions.Image = global::Galmevo.SPUground.Properties.Resources.OR2746_Icons_Down;
            resources.ApplyResources(this.btnMoveDown, "btnMoveDown");
            this.btnMoveDown.Name = "btnMoveDown";
            this.btnMoveDown.Click += new System.EventHandler(this.btnMoveDown_Click);
            // 
            // btnMoveUp
            // 
            this.btnMoveUp.AppearanceDisabled.Image = global::Galmevo.SPUground.Properties.Resources.OR2746_Icons_Up_Disabled;
            this.btnMoveUp.AppearanceDisabled.Options.UseImage = true;
            this.btnMoveUp.ImageOptions.Image = global::Galmevo.SPUground.Properties.Resources.OR2746_Icons_Up;
            resources.ApplyResources(this.btnMoveUp, "btnMoveUp");
            this.btnMoveUp.Name = "btnMoveUp";
            this.btnMoveUp.Click += new System.EventHandler(this.btnMoveUp_Click);
            // 
            // ucLoggerAssignment
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.LoggerTreeList);
            this.Controls.Add(this.panelControl1);
            this.Name = "ucLoggerAssignment";
            this.Load += new System.EventHandler(this.UcLoggerAssignment_Load);
            ((System.ComponentModel.ISupportInitialize)(this.LoggerTreeList)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.panelControl1)).EndInit();
            this.panelControl1.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private DevExpress.XtraTreeList.TreeList LoggerTreeList;
        private DevExpress.XtraTreeList.Columns.TreeListColumn treeListColumn1;
        private DevExpress.XtraEditors.PanelControl panelControl1;
        private DevExpress.XtraEditors.SimpleButton btnMoveDown;
        private DevExpress.XtraEditors.SimpleButton btnMoveUp;
    }
}
