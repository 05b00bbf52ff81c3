namespace Galmevo.CommonDesign
{
    partial class ucLoadingEditor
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ucLoadingEditor));
            this.btnAdd = new DevExpress.XtraEditors.DropDownButton();
            this.popupControlContainer1 = new DevExpress.XtraBars.PopupControlContainer();
            this.lbxAddItems = new DevExpress.XtraEditors.ListBoxControl();
            this.barManager1 = new DevExpress.XtraBars.BarManager();
            this.barDockControlTop = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlBottom = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlLeft = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlRight = new DevExpress.XtraBars.BarDockControl();
            this.btnData = new DevExpress.XtraEditors.DropDownButton();
            this.btnEmpty = new DevExpress.XtraEditors.DropDownButton();
            this.btnDelete = new DevExpress.XtraEditors.DropDownButton();
            this.btnZoomIn = new DevExpress.XtraEditors.DropDownButton();
            this.btnZoomOut = new DevExpress.XtraEditors.DropDownButton();
            this.btnZoomAll = new DevExpress.XtraEditors.DropDownButton();
            this.btnDown = new DevExpress.XtraEditors.DropDownButton();
            this.btnUp = new DevExpress.XtraEditors.DropDownButton();
            this.btnSelect = new DevExpress.XtraEditors.DropDownButton();
            this.chkActual = new DevExpress.XtraEditors.CheckEdit();
            this.labTemplate = new DevExpress.XtraEditors.LabelControl();
            this.btnSettings = new DevExpress.XtraEditors.DropDownButton();
            ((System.ComponentModel.ISupportInitialize)(this.popupControlContainer1)).BeginInit();
            this.popupControlContainer1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.lbxAddItems)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.barManager1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkActual.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // btnAdd
            // 
            this.btnAdd.DropDownArrowStyle = DevExpress.XtraEditors.DropDownArrowStyle.Show;
            this.btnAdd.DropDownControl = this.popupControlContainer1;
            this.btnAdd.Image = ((System.Drawing.Image)(resources.GetObject("btnAdd.Image")));
            resources.ApplyResources(this.btnAdd, "btnAdd");
            this.btnAdd.Name = "btnAdd";
            // 
            // popupControlContainer1
            // 
            this.popupControlContainer1.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.popupControlContainer1.Controls.Add(this.lbxAddItems);
            resources.ApplyResources(this.popupControlContainer1, "popupControlContainer1");
            this.popupControlContainer1.Manager = this.barManager1;
            this.popupControlContainer1.Name = "popupControlContainer1";
            // 
            // lbxAddItems
            // 
            resources.ApplyResources(this.lbxAddItems, "lbxAddItems");
            this.lbxAddItems.Name = "lbxAddItems";
            this.lbxAddItems.Click += new System.EventHandler(this.listBoxControl1_Click);
            // 
            // barManager1
            // 
            this.barManager1.DockControls.Add(this.barDockControlTop);
            this.barManager1.DockControls.Add(this.barDockControlBottom);
            this.barManager1.DockControls.Add(this.barDockControlLeft);
            this.barManager1.DockControls.Add(this.barDockControlRight);
            this.barManager1.Form = this;
            this.barManager1.MaxItemId = 0;
            // 
            // barDockControlTop
            // 
            this.barDockControlTop.CausesValidation = false;
            resources.ApplyResources(this.barDockControlTop, "barDockControlTop");
            // 
            // barDockControlBottom
            // 
            this.barDockControlBottom.CausesValidation = false;
            resources.ApplyResources(this.barDockControlBottom, "barDockControlBottom");
            // 
            // barDockControlLeft
            // 
            this.barDockControlLeft.CausesValidation = false;
            resources.ApplyResources(this.barDockControlLeft, "barDockControlLeft");
            // 
            // barDockControlRight
            // 
            this.barDockControlRight.CausesValidation = false;
            resources.ApplyResources(this.barDockControlRight, "barDockControlRight");
            // 
            // btnData
            // 
            this.btnData.ActAsDropDown = false;
            this.btnData.DropDownArrowStyle = DevExpress.XtraEditors.DropDownArrowStyle.Show;
            this.btnData.Image = ((System.Drawing.Image)(resources.GetObject("btnData.Image")));
            resources.ApplyResources(this.btnData, "btnData");
            this.btnData.Name = "btnData";
            this.btnData.Click += new System.EventHandler(this.btnData_Click);
            // 
            // btnEmpty
            // 
            this.btnEmpty.ActAsDropDown = false;
            this.btnEmpty.DropDownArrowStyle = DevExpress.XtraEditors.DropDownArrowStyle.Show;
            this.btnEmpty.Image = global::Galmevo.CommonDesign.Properties.Resources.OR3493_Icons_Empty_Hole;
            resources.ApplyResources(this.btnEmpty, "btnEmpty");
            this.btnEmpty.Name = "btnEmpty";
            this.btnEmpty.Click += new System.EventHandler(this.btnEmpty_Click);
            // 
            // btnDelete
            // 
            this.btnDelete.ActAsDropDown = false;
            this.btnDelete.DropDownArrowStyle = DevExpress.XtraEditors.DropDownArrowStyle.Show;
            this.btnDelete.Image = ((System.Drawing.Image)(resources.GetObject("btnDelete.Image")));
            resources.ApplyResources(this.btnDelete, "btnDelete");
            this.btnDelete.Name = "btnDelete";
            this.btnDelete.Click += new System.EventHandler(this.btnDelete_Click);
            // 
            // btnZoomIn
            // 
            this.btnZoomIn.ActAsDropDown = false;
            this.btnZoomIn.DropDownArrowStyle = DevExpress.XtraEditors.DropDownArrowStyle.Show;
            this.btnZoomIn.Image = ((System.Drawing.Image)(resources.GetObject("btnZoomIn.Image")));
            resources.ApplyResources(this.btnZoomIn, "btnZoomIn");
            this.btnZoomIn.Name = "btnZoomIn";
            this.btnZoomIn.Click += new System.EventHandler(this.btnZoomIn_Click);
            // 
            // btnZoomOut
            // 
            this.btnZoomOut.ActAsDropDown = false;
            this.btnZoomOut.DropDownArrowStyle = DevExpress.XtraEditors.DropDownArrowStyle.Show;
            this.btnZoomOut.Image = ((System.Drawing.Image)(resources.GetObject("btnZoomOut.Image")));
            resources.ApplyResources(this.btnZoomOut, "btnZoomOut");
            this.btnZoomOut.Name = "btnZoomOut";
            this.btnZoomOut.Click += new System.EventHandler(this.btnZoomOut_Click);
            // 
            // btnZoomAll
            // 
            this.btnZoomAll.ActAsDropDown = false;
            this.btnZoomAll.DropDownArrowStyle = DevExpress.XtraEditors.DropDownArrowStyle.Show;
            this.btnZoomAll.Image = ((System.Drawing.Image)(resources.GetObject("btnZoomAll.Image")));
            resources.ApplyResources(this.btnZoomAll, "btnZoomAll");
            this.btnZoomAll.Name = "btnZoomAll";
            this.btnZoomAll.Click += new System.EventHandler(this.btnZoomAll_Click);
            // 
            // btnDown
            // 
            this.btnDown.ActAsDropDown = false;
            this.btnDown.DropDownArrowStyle = DevExpress.XtraEditors.DropDownArrowStyle.Show;
            this.btnDown.Image = global::Galmevo.CommonDesign.Properties.Resources.OR3493_Icons_Zoom_Down;
            resources.ApplyResources(this.btnDown, "btnDown");
            this.btnDown.Name = "btnDown";
            this.btnDown.Click += new System.EventHandler(this.btnDown_Click);
            // 
            // btnUp
            // 
            this.btnUp.ActAsDropDown = false;
            this.btnUp.DropDownArrowStyle = DevExpress.XtraEditors.DropDownArrowStyle.Show;
            this.btnUp.Image = global::Galmevo.CommonDesign.Properties.Resources.OR3493_Icons_Zoom_Up;
            resources.ApplyResources(this.btnUp, "btnUp");
            this.btnUp.Name = "btnUp";
            this.btnUp.Click += new System.EventHandler(this.btnUp_Click);
            // 
            // btnSelect
            // 
            this.btnSelect.ActAsDropDown = false;
            this.btnSelect.DropDownArrowStyle = DevExpress.XtraEditors.DropDownArrowStyle.Show;
            this.btnSelect.Image = ((System.Drawing.Image)(resources.GetObject("btnSelect.Image")));
            resources.ApplyResources(this.btnSelect, "btnSelect");
            this.btnSelect.Name = "btnSelect";
            this.btnSelect.Click += new System.EventHandler(this.btnSelect_Click);
            // 
            // chkActual
            // 
            resources.ApplyResources(this.chkActual, "chkActual");
            this.chkActual.MenuManager = this.barManager1;
            this.chkActual.Name = "chkActual";
            this.chkActual.Properties.Caption = resources.GetString("chkActual.Properties.Caption");
            this.chkActual.CheckedChanged += new System.EventHandler(this.chkActual_CheckedChanged);
            // 
            // labTemplate
            // 
            resources.ApplyResources(this.labTemplate, "labTemplate");
            this.labTemplate.Name = "labTemplate";
            // 
            // btnSettings
            // 
            this.btnSettings.ActAsDropDown = false;
            this.btnSettings.DropDownArrowStyle = DevExpress.XtraEditors.DropDownArrowStyle.Show;
            this.btnSettings.Image = ((System.Drawing.Image)(resources.GetObject("btnSettings.Image")));
            resources.ApplyResources(this.btnSettings, "btnSettings");
            this.btnSettings.Name = "btnSettings";
            this.btnSettings.Click += new System.EventHandler(this.btnSettings_Click);
            // 
            // ucLoadingEditor
            // 
            this.Appearance.BackColor = ((System.Drawing.Color)(resources.GetObject("ucLoadingEditor.Appearance.BackColor")));
            this.Appearance.Options.UseBackColor = true;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.btnSettings);
            this.Controls.Add(this.labTemplate);
            this.Controls.Add(this.chkActual);
            this.Controls.Add(this.btnSelect);
            this.Controls.Add(this.btnUp);
            this.Controls.Add(this.btnDown);
            this.Controls.Add(this.btnZoomAll);
            this.Controls.Add(this.btnZoomOut);
            this.Controls.Add(this.btnZoomIn);
            this.Controls.Add(this.btnDelete);
            this.Controls.Add(this.btnEmpty);
            this.Controls.Add(this.btnData);
            this.Controls.Add(this.popupControlContainer1);
            this.Controls.Add(this.btnAdd);
            this.Controls.Add(this.barDockControlLeft);
            this.Controls.Add(this.barDockControlRight);
            this.Controls.Add(this.barDockControlBottom);
            this.Controls.Add(this.barDockControlTop);
            this.DoubleBuffered = true;
            this.Name = "ucLoadingEditor";
            this.Load += new System.EventHandler(this.ucLoadingEditor_Load);
            this.Paint += new System.Windows.Forms.PaintEventHandler(this.ucLoadingEditor_Paint);
            this.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.ucLoadingEditor_KeyPress);
            this.Leave += new System.EventHandler(this.ucLoadingEditor_Leave);
            this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.ucLoadingEditor_MouseDown);
            this.MouseLeave += new System.EventHandler(this.ucLoadingEditor_MouseLeave);
            this.MouseMove += new System.Windows.Forms.MouseEventHandler(this.ucLoadingEditor_MouseMove);
            this.MouseUp += new System.Windows.Forms.MouseEventHandler(this.ucLoadingEditor_MouseUp);
            this.Resize += new System.EventHandler(this.ucLoadingEditor_Resize);
            ((System.ComponentModel.ISupportInitialize)(this.popupControlContainer1)).EndInit();
            this.popupControlContainer1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.lbxAddItems)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.barManager1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkActual.Properties)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private DevExpress.XtraEditors.DropDownButton btnAdd;
        private DevExpress.XtraBars.PopupControlContainer popupControlContainer1;
        private DevExpress.XtraEditors.ListBoxControl lbxAddItems;
        private DevExpress.XtraBars.BarManager barManager1;
        private DevExpress.XtraBars.BarDockControl barDockControlTop;
        private DevExpress.XtraBars.BarDockControl barDockControlBottom;
        private DevExpress.XtraBars.BarDockControl barDockControlLeft;
        private DevExpress.XtraBars.BarDockControl barDockControlRight;
        private DevExpress.XtraEditors.DropDownButton btnDelete;
        private DevExpress.XtraEditors.DropDownButton btnEmpty;
        private DevExpress.XtraEditors.DropDownButton btnData;
        private DevExpress.XtraEditors.DropDownButton btnZoomOut;
        private DevExpress.XtraEditors.DropDownButton btnZoomIn;
        private DevExpress.XtraEditors.DropDownButton btnZoomAll;
        private DevExpress.XtraEditors.DropDownButton btnUp;
        private DevExpress.XtraEditors.DropDownButton btnDown;
        private DevExpress.XtraEditors.DropDownButton btnSelect;
        public DevExpress.XtraEditors.CheckEdit chkActual;
        private DevExpress.XtraEditors.LabelControl labTemplate;
        private DevExpress.XtraEditors.DropDownButton btnSettings;
    }
}
