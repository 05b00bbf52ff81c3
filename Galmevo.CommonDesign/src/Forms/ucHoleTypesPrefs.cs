/*
 * Shows a fixed set of CDDefinitions.MAX_HOLE_TYPES hole types in a grid, each row with a
 * read-only label and an editable name of at most 24 characters. SetDataContainer picks the
 * source: a DesignData container supplies names from its HoleDefaults, otherwise names come from
 * user preferences under "SPDesignData/HoleType{n}". The grid is bound to one list of row models
 * that edits change directly. AcceptChanges refuses any blank name; otherwise SaveValues writes
 * every row back to DesignData when one is held, or to user preferences when not.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;

using DevExpress.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;

using Calnoza.WinForms;
using Calnoza.Utils.IO;

using Galmevo.CommonDesign.Properties;

namespace Galmevo.CommonDesign.Forms
{
   public class ucHoleTypesPrefs : XtraUserControl, IModuleAppSettingsPage, IucTranslationCheck
   {
      /// <summary>
      /// One grid row: a label built from the hole type text and number, the editable name, and the
      /// 1-based number that keys the stored value.
      /// </summary>
      class HoleTypeViewModel
      {
         private string name;

         /// <summary>
         /// Reads the name from user preferences, passing Label as the fallback argument.
         /// </summary>
         public HoleTypeViewModel(int holeTypeNumber)
         {
            Label    = $"{StrResources.stHoleType} {holeTypeNumber}";
            Name     = PreferenceMgr.UserData.asString($"SPDesignData/HoleType{holeTypeNumber}", Label);
            Number   = holeTypeNumber;
         } // HoleTypeViewModel()
         /// <summary>
         /// HoleDefaults is zero-based, so hole type 1 reads index 0.
         /// </summary>
         public HoleTypeViewModel(HoleDesignDefaults holeTypes, int holeTypeNumber)
         {
            Label    = $"{StrResources.stHoleType} {holeTypeNumber}";
            Name     = holeTypes[holeTypeNumber -1].Name;
            Number   = holeTypeNumber;
         } // HoleTypeViewModel()

         public string Label   {get;}
         public string Name
         {
            get => name;
            // Trims and cuts to at most 24 characters, matching the editor's MaxLength; null stays
            // null. For example "  Production  " becomes "Production".
            set
            {
               var t = value?.Trim();
               name  = t?.Substring(0, Math.Min(24, t.Length));
            }
         } // Name
         public int    Number  {get;}

         /// <summary>
         /// The label passes through the same trim and 24-character cut.
         /// </summary>
         public void Reset() 
         {
            Name = Label;
         } // Reset()

      } // class HoleTypeViewModel{}

      /// <summary>
      /// Null when the container is not DesignData; then rows load from and save to user
      /// preferences.
      /// </summary>
      DesignData                          _Settings;
      /// <summary>
      /// Created once and kept as the grid's data source; each populate clears and refills it in
      /// place.
      /// </summary>
      readonly List<HoleTypeViewModel>    holeTypes;

      #region Control Declarations

      private IContainer components = null;

      private LabelControl labelHeading;
      private GridControl gridHoleTypes;
      private GridView viewHoleTypes;
      private GridColumn colHoleTypeLabel;
      private GridColumn colHoleTypeName;
      private RepositoryItemButtonEdit repHoleTypeName;

      #endregion

      public ucHoleTypesPrefs()
      {
         InitializeComponent();

         holeTypes = new List<HoleTypeViewModel>();
      }

      #region Private Methods

      /// <summary>
      /// Detaches the data source before refilling the list, and EndUpdate sits in finally so it
      /// always pairs with BeginUpdate even if loading throws.
      /// </summary>
      private void PopulateFromUserData()
      {
         gridHoleTypes.BeginUpdate();
         try
         {
            gridHoleTypes.DataSource = null;
         
            holeTypes.Clear();
            for (var i = 1; i <= CDDefinitions.MAX_HOLE_TYPES; i++)
               holeTypes.Add(new HoleTypeViewModel(i));

            gridHoleTypes.DataSource = holeTypes;
         }
         finally
         {
            gridHoleTypes.EndUpdate(); 
         }
      } // PopulateFromUserData()
      /// <summary>
      /// Same sequence as PopulateFromUserData, reading names from the held DesignData instead.
      /// </summary>
      private void PopulateFromDesignData()
      {
         gridHoleTypes.BeginUpdate();
         try
         {
            gridHoleTypes.DataSource = null;

            holeTypes.Clear();
            for (var i = 1; i <= CDDefinitions.MAX_HOLE_TYPES; i++)
               holeTypes.Add(new HoleTypeViewModel(_Settings.HoleDefaults, i));

            gridHoleTypes.DataSource = holeTypes;
         }
         finally
         {
            gridHoleTypes.EndUpdate();
         }
      } // PopulateFromDesignData

      /// <summary>
      /// Each row's Number selects its preference key or, minus one, its HoleDefaults index.
      /// </summary>
      private void SaveValues()
      {
         if (_Settings == null)
         {
            foreach (var ht in holeTypes)
               PreferenceMgr.UserData.SetValue($"SPDesignData/HoleType{ht.Number}", ht.Name);
         }
         else
         {
            foreach (var ht in holeTypes)
               _Settings.HoleDefaults[ht.Number - 1].Name = ht.Name;
         }
      } // SaveValues()

      #endregion

      #region Public Methods

      /// <summary>
      /// Shows the formatted message for the first row with a blank or whitespace name and returns
      /// false without saving anything; restartRequired is never changed.
      /// </summary>
      public bool AcceptChanges(ref bool restartRequired)
      {
         var t = (from x in holeTypes where string.IsNullOrWhiteSpace(x.Name) select String.Format(StrResources.stInvalidHoleType, x.Number)).FirstOrDefault();
         if (t == null)
         {
            SaveValues();
            return true;
         }

         MessageBoxEnh.Show(t);
         return false;
      } // AcceptChanges()
      /// <summary>
      /// Reloads rows from user preferences while keeping _Settings, so a later AcceptChanges saves
      /// those names into the held DesignData.
      /// </summary>
      public void CopyFromProgramSettings()
      {
         PopulateFromUserData();
      } // CopyFromProgramSettings()

      public string GetSettingsCaption()
      {
         return StrResources.stHoleTypes;
      } // GetSettingsCaption()
      public bool ProgramOnly()
      {
         return false;
      } // ProgramOnly()

      public void SetDataContainer(object dataContainer)
      {
         _Settings = dataContainer as DesignData;
         if (_Settings == null)
            PopulateFromUserData();
         else
            PopulateFromDesignData();

      } // SetDataContainer()

      public int GetNumTranslationViews()
      {
         return 1; 
      } // GetNumTranslationViews()
      public void ShowTranslationView(int view)
      {
      } // ShowTranslationView()

      #endregion

      #region EventHandlers

      private void ucHoleTypesPrefs_Load(object sender, EventArgs e)
      {
         if (_Settings == null)
            labelHeading.Text = labelHeading.Text + " " + StrResources.stForNewBlasts;
      } // ucHoleTypesPrefs_Load()

      /// <summary>
      /// The label column cannot take focus, so a click there moves focus to the same row's name
      /// cell and opens its editor.
      /// </summary>
      private void viewHoleTypes_RowCellClick(object sender, RowCellClickEventArgs e)
      {
         if (e.Column == colHoleTypeLabel)
         {
            viewHoleTypes.FocusedRowHandle = e.RowHandle;
            viewHoleTypes.FocusedColumn    = colHoleTypeName;
            viewHoleTypes.ShowEditor();
            e.Handled = true;
         }
      } // viewHoleTypes_RowCellClick()
      private void repHoleTypeName_Enter(object sender, EventArgs e)
      {
         // The select-all is deferred with BeginInvoke so it runs after the current enter event
         // has finished.
         if (sender is TextEdit edit)
            BeginInvoke(new MethodInvoker(() => 
            {
               edit.SelectionStart  = 0;
               edit.SelectionLength = edit.Text.Length;
            } ));
      } // repHoleTypeName_Enter()
      private void repHoleTypeName_ButtonClick(object sender, ButtonPressedEventArgs e)
      {
         // Closes the editor before resetting so the pending edit is posted first and then
         // replaced by the label; refreshing and reopening the editor makes the reset name
         // visible.
         if (viewHoleTypes.GetFocusedRow() is HoleTypeViewModel ht)
         {
            viewHoleTypes.CloseEditor();
            ht.Reset();
            viewHoleTypes.RefreshData();
            viewHoleTypes.ShowEditor();
         }
      } // repHoleTypeName_ButtonClick()
      #endregion

      #region Windows Form Designer generated code

      /// <summary> 
      /// Clean up any resources being used.
      /// </summary>
      protected override void Dispose(bool disposing)
      {
         if (disposing && (components != null))
         {
            components.Dispose();
         }
         base.Dispose(disposing);
      } // dispose()

      /// <summary> 
      /// Required method for Designer support - do not modify 
      /// the contents of this method with the code editor.
      /// </summary>
      private void InitializeComponent()
      {
         System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ucHoleTypesPrefs));
         this.labelHeading = new DevExpress.XtraEditors.LabelControl();
         this.gridHoleTypes = new DevExpress.XtraGrid.GridControl();
         this.viewHoleTypes = new DevExpress.XtraGrid.Views.Grid.GridView();
         this.colHoleTypeLabel = new DevExpress.XtraGrid.Columns.GridColumn();
         this.colHoleTypeName = new DevExpress.XtraGrid.Columns.GridColumn();
         this.repHoleTypeName = new DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit();
         ((System.ComponentModel.ISupportInitialize)(this.gridHoleTypes)).BeginInit();
         ((System.ComponentModel.ISupportInitialize)(this.viewHoleTypes)).BeginInit();
         ((System.ComponentModel.ISupportInitialize)(this.repHoleTypeName)).BeginInit();
         this.SuspendLayout();
         // 
         // labelHeading
         // 
         this.labelHeading.Appearance.Font = ((System.Drawing.Font)(resources.GetObject("labelHeading.Appearance.Font")));
         this.labelHeading.Appearance.Options.UseFont = true;
         resources.ApplyResources(this.labelHeading, "labelHeading");
         this.labelHeading.Name = "labelHeading";
         // 
         // gridHoleTypes
         // 
         this.gridHoleTypes.EmbeddedNavigator.Margin = ((System.Windows.Forms.Padding)(resources.GetObject("gridHoleTypes.EmbeddedNavigator.Margin")));
         resources.ApplyResources(this.gridHoleTypes, "gridHoleTypes");
         this.gridHoleTypes.MainView = this.viewHoleTypes;
         this.gridHoleTypes.Name = "gridHoleTypes";
         this.gridHoleTypes.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.repHoleTypeName});
         this.gridHoleTypes.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.viewHoleTypes});
         // 
         // viewHoleTypes
         // 
         this.viewHoleTypes.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this.colHoleTypeLabel,
            this.colHoleTypeName});
         this.viewHoleTypes.DetailHeight = 284;
         this.viewHoleTypes.GridControl = this.gridHoleTypes;
         this.viewHoleTypes.Name = "viewHoleTypes";
         this.viewHoleTypes.OptionsBehavior.AllowAddRows = DevExpress.Utils.DefaultBoolean.False;
         this.viewHoleTypes.OptionsBehavior.AllowDeleteRows = DevExpress.Utils.DefaultBoolean.False;
         this.viewHoleTypes.OptionsCustomization.AllowColumnMoving = false;
         this.viewHoleTypes.OptionsCustomization.AllowFilter = false;
         this.viewHoleTypes.OptionsCustomization.AllowGroup = false;
         this.viewHoleTypes.OptionsCustomization.AllowQuickHideColumns = false;
         this.viewHoleTypes.OptionsCustomization.AllowSort = false;
         this.viewHoleTypes.OptionsEditForm.PopupEditFormWidth = 686;
         this.viewHoleTypes.OptionsFind.AllowFindPanel = false;
         this.viewHoleTypes.OptionsMenu.EnableColumnMenu = false;
         this.viewHoleTypes.OptionsView.ShowGroupPanel = false;
         this.viewHoleTypes.OptionsView.ShowIndicator = false;
         this.viewHoleTypes.RowCellClick += new DevExpress.XtraGrid.Views.Grid.RowCellClickEventHandler(this.viewHoleTypes_RowCellClick);
         // 
         // colHoleTypeLabel
         // 
         resources.ApplyResources(this.colHoleTypeLabel, "colHoleTypeLabel");
         this.colHoleTypeLabel.FieldName = "Label";
         this.colHoleTypeLabel.MinWidth = 17;
         this.colHoleTypeLabel.Name = "colHoleTypeLabel";
         this.colHoleTypeLabel.OptionsColumn.AllowEdit = false;
         this.colHoleTypeLabel.OptionsColumn.AllowFocus = false;
         // 
         // colHoleTypeName
         // 
         resources.ApplyResources(this.colHoleTypeName, "colHoleTypeName");
         this.colHoleTypeName.ColumnEdit = this.repHoleTypeName;
         this.colHoleTypeName.FieldName = "Name";
         this.colHoleTypeName.MinWidth = 17;
         this.colHoleTypeName.Name = "colHoleTypeName";
         // 
         // repHoleTypeName
         // 
         this.repHoleTypeName.AllowNullInput = DevExpress.Utils.DefaultBoolean.False;
         resources.ApplyResources(this.repHoleTypeName, "repHoleTypeName");
         this.repHoleTypeName.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("repHoleTypeName.Buttons"))))});
         this.repHoleTypeName.MaxLength = 24;
         this.repHoleTypeName.Name = "repHoleTypeName";
         this.repHoleTypeName.ButtonClick += new DevExpress.XtraEditors.Controls.ButtonPressedEventHandler(this.repHoleTypeName_ButtonClick);
         this.repHoleTypeName.Enter += new System.EventHandler(this.repHoleTypeName_Enter);
         // 
         // ucHoleTypesPrefs
         // 
         this.Appearance.BackColor = System.Drawing.SystemColors.Control;
         this.Appearance.Options.UseBackColor = true;
         resources.ApplyResources(this, "$this");
         this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
         this.Controls.Add(this.gridHoleTypes);
         this.Controls.Add(this.labelHeading);
         this.Name = "ucHoleTypesPrefs";
         this.Load += new System.EventHandler(this.ucHoleTypesPrefs_Load);
         ((System.ComponentModel.ISupportInitialize)(this.gridHoleTypes)).EndInit();
         ((System.ComponentModel.ISupportInitialize)(this.viewHoleTypes)).EndInit();
         ((System.ComponentModel.ISupportInitialize)(this.repHoleTypeName)).EndInit();
         this.ResumeLayout(false);
         this.PerformLayout();

      }
      #endregion

   }  // class ucHoleTypesPrefs{}
} // namespace Galmevo.CommonDesign.Forms
