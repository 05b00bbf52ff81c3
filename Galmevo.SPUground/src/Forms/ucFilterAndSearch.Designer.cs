namespace Galmevo.SPUground.Forms
{
    partial class ucFilterAndSearch
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ucFilterAndSearch));
            this.checkDummyHoles = new DevExpress.XtraEditors.CheckEdit();
            this.checkHoleTypeAll = new DevExpress.XtraEditors.CheckEdit();
            this.layoutControl1 = new DevExpress.XtraLayout.LayoutControl();
            this.panelControl1 = new DevExpress.XtraEditors.PanelControl();
            this.checkListLoggers = new DevExpress.XtraEditors.CheckedListBoxControl();
            this.pnlLoggersHeader = new DevExpress.XtraEditors.PanelControl();
            this.checkLoggersAll = new DevExpress.XtraEditors.CheckEdit();
            this.panelFlags = new DevExpress.XtraEditors.PanelControl();
            this.radioSearchOptions = new DevExpress.XtraEditors.RadioGroup();
            this.btnSearch = new DevExpress.XtraEditors.SimpleButton();
            this.btnFindNext = new DevExpress.XtraEditors.SimpleButton();
            this.panelHoleTypes = new DevExpress.XtraEditors.PanelControl();
            this.checkListHoleTypes = new DevExpress.XtraEditors.CheckedListBoxControl();
            this.panelControl3 = new DevExpress.XtraEditors.PanelControl();
            this.layoutControlGroup1 = new DevExpress.XtraLayout.LayoutControlGroup();
            this.layoutControlGroupHoleTypes = new DevExpress.XtraLayout.LayoutControlGroup();
            this.layoutControlItem1 = new DevExpress.XtraLayout.LayoutControlItem();
            this.layoutControlGroup2 = new DevExpress.XtraLayout.LayoutControlGroup();
            this.layoutControlItem8 = new DevExpress.XtraLayout.LayoutControlItem();
            this.emptySpaceItem1 = new DevExpress.XtraLayout.EmptySpaceItem();
            this.layoutControlGroupSearch = new DevExpress.XtraLayout.LayoutControlGroup();
            this.layoutControlItem5 = new DevExpress.XtraLayout.LayoutControlItem();
            ((System.ComponentModel.ISupportInitialize)(this.checkDummyHoles.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkHoleTypeAll.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControl1)).BeginInit();
            this.layoutControl1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.panelControl1)).BeginInit();
            this.panelControl1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.checkListLoggers)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pnlLoggersHeader)).BeginInit();
            this.pnlLoggersHeader.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.checkLoggersAll.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.panelFlags)).BeginInit();
            this.panelFlags.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.radioSearchOptions.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.panelHoleTypes)).BeginInit();
            this.panelHoleTypes.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.checkListHoleTypes)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.panelControl3)).BeginInit();
            this.panelControl3.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlGroup1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlGroupHoleTypes)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlGroup2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem8)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.emptySpaceItem1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlGroupSearch)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem5)).BeginInit();
            this.SuspendLayout();
            // 
            // checkDummyHoles
            // 
            resources.ApplyResources(this.checkDummyHoles, "checkDummyHoles");
            this.checkDummyHoles.Name = "checkDummyHoles";
            this.checkDummyHoles.Properties.Caption = resources.GetString("checkDummyHoles.Properties.Caption");
            // 
            // checkHoleTypeAll
            // 
            resources.ApplyResources(this.checkHoleTypeAll, "checkHoleTypeAll");
            this.checkHoleTypeAll.Name = "checkHoleTypeAll";
            this.checkHoleTypeAll.Properties.Caption = resources.GetString("checkHoleTypeAll.Properties.Caption");
            this.checkHoleTypeAll.CheckedChanged += new System.EventHandler(this.checkHoleTypeAll_CheckedChanged);
            // 
            // layoutControl1
            // 
            this.layoutControl1.AllowCustomization = false;
            this.layoutControl1.Controls.Add(this.panelControl1);
            this.layoutControl1.Controls.Add(this.panelFlags);
            this.layoutControl1.Controls.Add(this.panelHoleTypes);
            resources.ApplyResources(this.layoutControl1, "layoutControl1");
            this.layoutControl1.Name = "layoutControl1";
            this.layoutControl1.OptionsCustomizationForm.DesignTimeCustomizationFormPositionAndSize = new System.Drawing.Rectangle(557, 142, 374, 484);
            this.layoutControl1.OptionsView.UseDefaultDragAndDropRendering = false;
            this.layoutControl1.Root = this.layoutControlGroup1;
            // 
            // panelControl1
            // 
            this.panelControl1.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.panelControl1.Controls.Add(this.checkListLoggers);
            this.panelControl1.Controls.Add(this.pnlLoggersHeader);
            resources.ApplyResources(this.panelControl1, "panelControl1");
            this.panelControl1.Name = "panelControl1";
            // 
            // checkListLoggers
            // 
            this.checkListLoggers.CheckOnClick = true;
            this.checkListLoggers.Cursor = System.Windows.Forms.Cursors.Default;
            resources.ApplyResources(this.checkListLoggers, "checkListLoggers");
            this.checkListLoggers.MultiColumn = true;
            this.checkListLoggers.Name = "checkListLoggers";
            this.checkListLoggers.ItemCheck += new DevExpress.XtraEditors.Controls.ItemCheckEventHandler(this.checkListLoggers_ItemCheck);
            // 
            // pnlLoggersHeader
            // 
            this.pnlLoggersHeader.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.pnlLoggersHeader.Controls.Add(this.checkLoggersAll);
            resources.ApplyResources(this.pnlLoggersHeader, "pnlLoggersHeader");
            this.pnlLoggersHeader.Name = "pnlLoggersHeader";
            // 
            // checkLoggersAll
            // 
            resources.ApplyResources(this.checkLoggersAll, "checkLoggersAll");
            this.checkLoggersAll.Name = "checkLoggersAll";
            this.checkLoggersAll.Properties.Caption = resources.GetString("checkLoggersAll.Properties.Caption");
            this.checkLoggersAll.CheckedChanged += new System.EventHandler(this.checkLoggersAll_CheckedChanged);
            // 
            // panelFlags
            // 
            this.panelFlags.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.panelFlags.Controls.Add(this.radioSearchOptions);
            this.panelFlags.Controls.Add(this.btnSearch);
            this.panelFlags.Controls.Add(this.btnFindNext);
            resources.ApplyResources(this.panelFlags, "panelFlags");
            this.panelFlags.Name = "panelFlags";
            // 
            // radioSearchOptions
            // 
            resources.ApplyResources(this.radioSearchOptions, "radioSearchOptions");
            this.radioSearchOptions.Name = "radioSearchOptions";
            this.radioSearchOptions.Properties.Columns = 1;
            this.radioSearchOptions.Properties.Items.AddRange(new DevExpress.XtraEditors.Controls.RadioGroupItem[] {
            new DevExpress.XtraEditors.Controls.RadioGroupItem(resources.GetObject("radioSearchOptions.Properties.Items"), resources.GetString("radioSearchOptions.Properties.Items1")),
            new DevExpress.XtraEditors.Controls.RadioGroupItem(resources.GetObject("radioSearchOptions.Properties.Items2"), resources.GetString("radioSearchOptions.Properties.Items3")),
            new DevExpress.XtraEditors.Controls.RadioGroupItem(resources.GetObject("radioSearchOptions.Properties.Items4"), resources.GetString("radioSearchOptions.Properties.Items5")),
            new DevExpress.XtraEditors.Controls.RadioGroupItem(resources.GetObject("radioSearchOptions.Properties.Items6"), resources.GetString("radioSearchOptions.Properties.Items7")),
            new DevExpress.XtraEditors.Controls.RadioGroupItem(resources.GetObject("radioSearchOptions.Properties.Items8"), resources.GetString("radioSearchOptions.Properties.Items9")),
            new DevExpress.XtraEditors.Controls.RadioGroupItem(resources.GetObject("radioSearchOptions.Properties.Items10"), resources.GetString("radioSearchOptions.Properties.Items11")),
            new DevExpress.XtraEditors.Controls.RadioGroupItem(resources.GetObject("radioSearchOptions.Properties.Items12"), resources.GetString("radioSearchOptions.Properties.Items13")),
            new DevExpress.XtraEditors.Controls.RadioGroupItem(resources.GetObject("radioSearchOptions.Properties.Items14"), resources.GetString("radioSearchOptions.Properties.Items15"))});
            this.radioSearchOptions.SelectedIndexChanged += new System.EventHandler(this.radioSearchOptions_SelectedIndexChanged);
            // 
            // btnSearch
            // 
            resources.ApplyResources(this.btnSearch, "btnSearch");
            this.btnSearch.Name = "btnSearch";
            this.btnSearch.Click += new System.EventHandler(this.btnSearch_Click);
            // 
            // btnFindNext
            // 
            resources.ApplyResources(this.btnFindNext, "btnFindNext");
            this.btnFindNext.Name = "btnFindNext";
            this.btnFindNext.Click += new System.EventHandler(this.btnFindNext_Click);
            // 
            // panelHoleTypes
            // 
            this.panelHoleTypes.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.panelHoleTypes.Controls.Add(this.checkListHoleTypes);
            this.panelHoleTypes.Controls.Add(this.panelControl3);
            resources.ApplyResources(this.panelHoleTypes, "panelHoleTypes");
            this.panelHoleTypes.Name = "panelHoleTypes";
            // 
            // checkListHoleTypes
            // 
            this.checkListHoleTypes.CheckOnClick = true;
            this.checkListHoleTypes.Cursor = System.Windows.Forms.Cursors.Default;
            this.checkListHoleTypes.DisplayMember = "Label";
            resources.ApplyResources(this.checkListHoleTypes, "checkListHoleTypes");
            this.checkListHoleTypes.MultiColumn = true;
            this.checkListHoleTypes.Name = "checkListHoleTypes";
            this.checkListHoleTypes.ItemCheck += new DevExpress.XtraEditors.Controls.ItemCheckEventHandler(this.checkListHoleTypes_ItemCheck);
            // 
            // panelControl3
            // 
            this.panelControl3.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.panelControl3.Controls.Add(this.checkHoleTypeAll);
            this.panelControl3.Controls.Add(this.checkDummyHoles);
            resources.ApplyResources(this.panelControl3, "panelControl3");
            this.panelControl3.Name = "panelControl3";
            // 
            // layoutControlGroup1
            // 
            resources.ApplyResources(this.layoutControlGroup1, "layoutControlGroup1");
            this.layoutControlGroup1.EnableIndentsWithoutBorders = DevExpress.Utils.DefaultBoolean.True;
            this.layoutControlGroup1.ExpandButtonVisible = true;
            this.layoutControlGroup1.GroupBordersVisible = false;
            this.layoutControlGroup1.Items.AddRange(new DevExpress.XtraLayout.BaseLayoutItem[] {
            this.layoutControlGroupHoleTypes,
            this.layoutControlGroup2,
            this.emptySpaceItem1,
            this.layoutControlGroupSearch});
            this.layoutControlGroup1.Name = "Root";
            this.layoutControlGroup1.OptionsItemText.TextToControlDistance = 5;
            this.layoutControlGroup1.Padding = new DevExpress.XtraLayout.Utils.Padding(2, 2, 2, 2);
            this.layoutControlGroup1.Size = new System.Drawing.Size(285, 687);
            this.layoutControlGroup1.TextVisible = false;
            // 
            // layoutControlGroupHoleTypes
            // 
            resources.ApplyResources(this.layoutControlGroupHoleTypes, "layoutControlGroupHoleTypes");
            this.layoutControlGroupHoleTypes.ExpandButtonVisible = true;
            this.layoutControlGroupHoleTypes.Items.AddRange(new DevExpress.XtraLayout.BaseLayoutItem[] {
            this.layoutControlItem1});
            this.layoutControlGroupHoleTypes.Location = new System.Drawing.Point(0, 222);
            this.layoutControlGroupHoleTypes.Name = "layoutControlGroupHoleTypes";
            this.layoutControlGroupHoleTypes.OptionsItemText.TextToControlDistance = 5;
            this.layoutControlGroupHoleTypes.Padding = new DevExpress.XtraLayout.Utils.Padding(0, 0, 0, 0);
            this.layoutControlGroupHoleTypes.Size = new System.Drawing.Size(281, 232);
            // 
            // layoutControlItem1
            // 
            this.layoutControlItem1.Control = this.panelHoleTypes;
            resources.ApplyResources(this.layoutControlItem1, "layoutControlItem1");
            this.layoutControlItem1.Location = new System.Drawing.Point(0, 0);
            this.layoutControlItem1.Name = "layoutControlItem1";
            this.layoutControlItem1.Size = new System.Drawing.Size(275, 205);
            this.layoutControlItem1.TextSize = new System.Drawing.Size(0, 0);
            this.layoutControlItem1.TextVisible = false;
            // 
            // layoutControlGroup2
            // 
            resources.ApplyResources(this.layoutControlGroup2, "layoutControlGroup2");
            this.layoutControlGroup2.ExpandButtonVisible = true;
            this.layoutControlGroup2.Items.AddRange(new DevExpress.XtraLayout.BaseLayoutItem[] {
            this.layoutControlItem8});
            this.layoutControlGroup2.Location = new System.Drawing.Point(0, 454);
            this.layoutControlGroup2.Name = "layoutControlGroup2";
            this.layoutControlGroup2.Padding = new DevExpress.XtraLayout.Utils.Padding(0, 0, 0, 0);
            this.layoutControlGroup2.Size = new System.Drawing.Size(281, 151);
            // 
            // layoutControlItem8
            // 
            this.layoutControlItem8.Control = this.panelControl1;
            this.layoutControlItem8.Location = new System.Drawing.Point(0, 0);
            this.layoutControlItem8.Name = "layoutControlItem8";
            this.layoutControlItem8.Size = new System.Drawing.Size(275, 124);
            this.layoutControlItem8.TextSize = new System.Drawing.Size(0, 0);
            this.layoutControlItem8.TextVisible = false;
            // 
            // emptySpaceItem1
            // 
            this.emptySpaceItem1.AllowHotTrack = false;
            resources.ApplyResources(this.emptySpaceItem1, "emptySpaceItem1");
            this.emptySpaceItem1.Location = new System.Drawing.Point(0, 605);
            this.emptySpaceItem1.Name = "emptySpaceItem1";
            this.emptySpaceItem1.Size = new System.Drawing.Size(281, 78);
            this.emptySpaceItem1.TextSize = new System.Drawing.Size(0, 0);
            // 
            // layoutControlGroupSearch
            // 
            resources.ApplyResources(this.layoutControlGroupSearch, "layoutControlGroupSearch");
            this.layoutControlGroupSearch.ExpandButtonVisible = true;
            this.layoutControlGroupSearch.Items.AddRange(new DevExpress.XtraLayout.BaseLayoutItem[] {
            this.layoutControlItem5});
            this.layoutControlGroupSearch.Location = new System.Drawing.Point(0, 0);
            this.layoutControlGroupSearch.Name = "layoutControlGroupSearch";
            this.layoutControlGroupSearch.OptionsItemText.TextToControlDistance = 5;
            this.layoutControlGroupSearch.Padding = new DevExpress.XtraLayout.Utils.Padding(0, 0, 0, 0);
            this.layoutControlGroupSearch.Size = new System.Drawing.Size(281, 222);
            // 
            // layoutControlItem5
            // 
            this.layoutControlItem5.Control = this.panelFlags;
            resources.ApplyResources(this.layoutControlItem5, "layoutControlItem5");
            this.layoutControlItem5.Location = new System.Drawing.Point(0, 0);
            this.layoutControlItem5.Name = "layoutControlItem5";
            this.layoutControlItem5.Size = new System.Drawing.Size(275, 195);
            this.layoutControlItem5.TextSize = new System.Drawing.Size(0, 0);
            this.layoutControlItem5.TextVisible = false;
            // 
            // ucFilterAndSearch
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.layoutControl1);
            this.Name = "ucFilterAndSearch";
            this.Load += new System.EventHandler(this.ucViewCustomData_Load);
            this.Resize += new System.EventHandler(this.ucFilterAndSearch_Resize);
            ((System.ComponentModel.ISupportInitialize)(this.checkDummyHoles.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkHoleTypeAll.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControl1)).EndInit();
            this.layoutControl1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.panelControl1)).EndInit();
            this.panelControl1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.checkListLoggers)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pnlLoggersHeader)).EndInit();
            this.pnlLoggersHeader.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.checkLoggersAll.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.panelFlags)).EndInit();
            this.panelFlags.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.radioSearchOptions.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.panelHoleTypes)).EndInit();
            this.panelHoleTypes.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.checkListHoleTypes)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.panelControl3)).EndInit();
            this.panelControl3.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlGroup1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlGroupHoleTypes)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlGroup2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem8)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.emptySpaceItem1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlGroupSearch)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem5)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private DevExpress.XtraEditors.CheckEdit checkHoleTypeAll;
        private DevExpress.XtraEditors.CheckEdit checkDummyHoles;
        private DevExpress.XtraLayout.LayoutControl layoutControl1;
        private DevExpress.XtraEditors.PanelControl panelHoleTypes;
        private DevExpress.XtraLayout.LayoutControlGroup layoutControlGroup1;
        private DevExpress.XtraLayout.LayoutControlGroup layoutControlGroupHoleTypes;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem1;
        private DevExpress.XtraEditors.PanelControl panelFlags;
        private DevExpress.XtraLayout.LayoutControlGroup layoutControlGroupSearch;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem5;
        private DevExpress.XtraLayout.EmptySpaceItem emptySpaceItem1;
        private DevExpress.XtraEditors.PanelControl panelControl1;
        private DevExpress.XtraLayout.LayoutControlGroup layoutControlGroup2;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem8;
        private DevExpress.XtraEditors.CheckEdit checkLoggersAll;
        private DevExpress.XtraEditors.CheckedListBoxControl checkListLoggers;
        private DevExpress.XtraEditors.PanelControl pnlLoggersHeader;
        private DevExpress.XtraEditors.CheckedListBoxControl checkListHoleTypes;
        private DevExpress.XtraEditors.PanelControl panelControl3;
        private DevExpress.XtraEditors.SimpleButton btnFindNext;
        private DevExpress.XtraEditors.SimpleButton btnSearch;
        private DevExpress.XtraEditors.RadioGroup radioSearchOptions;
    }
}
