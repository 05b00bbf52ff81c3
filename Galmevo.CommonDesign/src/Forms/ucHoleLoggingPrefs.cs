/*
 * Edits a list of logging data names and picks which entry is the hole log data source, in two
 * linked controls: a list box of names and a combo box whose first item is a fixed default entry
 * followed by the same names in the same order. SetDataContainer casts the container to
 * IDefaultsContext and fills both controls, and AcceptChanges writes them back. The add and remove
 * handlers keep both controls in step, so combo index is always list index plus one. When the
 * container is not an IDefaultsContext, nothing is loaded or saved, and the heading gets an extra
 * suffix on load.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;

using DevExpress.Utils;
using DevExpress.XtraEditors;

using Calnoza.WinForms;

using Galmevo.CommonDesign.Properties;

namespace Galmevo.CommonDesign.Forms
{
   /// <summary>
   /// Declares no members of its own; it adds only a distinct type over NotificationMessage.
   /// </summary>
   public class NotifyEBSPrefsChanged : NotificationMessage
   {
   }

   public class ucHoleLoggingPrefs : XtraUserControl, IModuleAppSettingsPage, IucTranslationCheck
   {
      /// <summary>
      /// Null until SetDataContainer receives an IDefaultsContext; while null, SetControlValues and
      /// GetControlValues skip all reading and writing.
      /// </summary>
      IDefaultsContext _Settings = null;

      #region Controls

      private IContainer components = null;
      private LabelControl labelHeading;
      private LabelControl labelControl1;
      private LabelControl labelControl7;
      private ListBoxControl lbLogDataNames;
      private TextEdit editNewName;
      private SimpleButton btnAddName;
      private SimpleButton btnRemoveName;
      private ComboBoxEdit cbxLogData;

      #endregion

      #region Constructor

      public ucHoleLoggingPrefs()
      {
         InitializeComponent();
      }

      #endregion

      #region Private methods

      /// <summary>
      /// Rebuilds both controls from _Settings, default entry first, so a stored HoleLogDataSource
      /// of 0 selects the default and 2 selects the second name in LogDataNames.
      /// </summary>
      void SetControlValues()
      {
         if (_Settings != null)
         {
            cbxLogData.Properties.Items.Clear();
            lbLogDataNames.Items.Clear();

            cbxLogData.Properties.Items.Add(StrResources.stHoleBurdenSource);  // Default

            foreach (string s in _Settings.LogDataNames)
            {
               lbLogDataNames.Items.Add(s);
               cbxLogData.Properties.Items.Add(s);
            }

            // The stored value counts the leading default entry, so it indexes the combo directly.
            cbxLogData.SelectedIndex = _Settings.HoleLogDataSource;
         }

         UpdateControlState();
      }

      void UpdateControlState()
      {
      }

      /// <summary>
      /// Replaces LogDataNames with the list box contents in display order; a combo index of -1
      /// (nothing selected) is stored as 0, the default entry.
      /// </summary>
      void GetControlValues()
      {
         if (_Settings != null)
         {
            _Settings.LogDataNames.Clear();

            foreach (string s in lbLogDataNames.Items)
            {
               _Settings.LogDataNames.Add(s);
            }

            _Settings.HoleLogDataSource = cbxLogData.SelectedIndex;
            if (_Settings.HoleLogDataSource < 0)
               _Settings.HoleLogDataSource = 0;
         }
      }

      #endregion

      #region IModuleAppSettingsPage interface implementations

      public string GetSettingsCaption()
      {
         return StrResources.stHoleLoggingDefinitions;
      }

      /// <summary>
      /// Always accepts and leaves restartRequired as passed in.
      /// </summary>
      public bool AcceptChanges(ref bool restartRequired)
      {
         GetControlValues();

         return true;
      }

      public void SetDataContainer(object dataContainer)
      {
         _Settings = dataContainer as IDefaultsContext;

         SetControlValues();
      }

      public bool ProgramOnly()
      {
         return false; // we can apply settings to a blast project too.
      }

      public void CopyFromProgramSettings()
      {
      }

      public int GetNumTranslationViews()
      {
         return 1;
      }

      public void ShowTranslationView(int view)
      {
      }

      #endregion

      #region Form Events

      private void ucVolumesPrefs_Load(object sender, EventArgs e)
      {
         if (_Settings == null)
            labelHeading.Text = labelHeading.Text + " " + StrResources.stForNewBlasts;

      } // EOM

      /// <summary>
      /// Rejects blank or already listed names, then appends the cleaned name to the end of both
      /// controls so their positions stay matched.
      /// </summary>
      private void btnAddName_Click(object sender, EventArgs e)
      {
         if (editNewName.Text.Trim().Length == 0)
         {
            MessageBoxEnh.Show("Please enter a name in the box above");
            return;
         }
         if (lbLogDataNames.Items.Contains(editNewName.Text.Trim()))
         {
            MessageBoxEnh.Show("The list of logging data names already conatins this name");
            return;
         }

         lbLogDataNames.Items.Add(SafeValue(editNewName.Text));
         cbxLogData.Properties.Items.Add(SafeValue(editNewName.Text));
         editNewName.Text = "";
      }

      /// <summary>
      /// Trims, then removes semicolons, tabs and line breaks; for example " Rock;A\t" becomes
      /// "RockA".
      /// </summary>
      private string SafeValue(string text)
      {
         return text.Trim().Replace(";", "").Replace("\t", "").Replace("\n", "").Replace("\r", "");
      }

      private void btnRemoveName_Click(object sender, EventArgs e)
      {
         if (lbLogDataNames.SelectedIndex < 0)
         {
            MessageBoxEnh.Show("Please select a name to remove");
            return;
         }
         // If the combo shows the name being removed, its selection falls back to the default
         // entry before the item disappears.
         if (cbxLogData.Text == (lbLogDataNames.SelectedItem as string))
         {
            cbxLogData.SelectedIndex = 0;
         }
         int index = lbLogDataNames.SelectedIndex;
         lbLogDataNames.Items.RemoveAt(index);
         // The combo item sits one place later than the list box item because of the leading
         // default entry.
         cbxLogData.Properties.Items.RemoveAt(index + 1);
      }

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
      }

      private void InitializeComponent()
      {
         System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ucHoleLoggingPrefs));
         this.labelHeading = new DevExpress.XtraEditors.LabelControl();
         this.lbLogDataNames = new DevExpress.XtraEditors.ListBoxControl();
         this.btnAddName = new DevExpress.XtraEditors.SimpleButton();
         this.btnRemoveName = new DevExpress.XtraEditors.SimpleButton();
         this.labelControl1 = new DevExpress.XtraEditors.LabelControl();
         this.cbxLogData = new DevExpress.XtraEditors.ComboBoxEdit();
         this.labelControl7 = new DevExpress.XtraEditors.LabelControl();
         this.editNewName = new DevExpress.XtraEditors.TextEdit();
         ((System.ComponentModel.ISupportInitialize)(this.lbLogDataNames)).BeginInit();
         ((System.ComponentModel.ISupportInitialize)(this.cbxLogData.Properties)).BeginInit();
         ((System.ComponentModel.ISupportInitialize)(this.editNewName.Properties)).BeginInit();
         this.SuspendLayout();
         // 
         // labelHeading
         // 
         this.labelHeading.Appearance.Font = ((System.Drawing.Font)(resources.GetObject("labelHeading.Appearance.Font")));
         resources.ApplyResources(this.labelHeading, "labelHeading");
         this.labelHeading.Name = "labelHeading";
         // 
         // lbLogDataNames
         // 
         resources.ApplyResources(this.lbLogDataNames, "lbLogDataNames");
         this.lbLogDataNames.Name = "lbLogDataNames";
         // 
         // btnAddName
         // 
         resources.ApplyResources(this.btnAddName, "btnAddName");
         this.btnAddName.Name = "btnAddName";
         this.btnAddName.Click += new System.EventHandler(this.btnAddName_Click);
         // 
         // btnRemoveName
         // 
         resources.ApplyResources(this.btnRemoveName, "btnRemoveName");
         this.btnRemoveName.Name = "btnRemoveName";
         this.btnRemoveName.Click += new System.EventHandler(this.btnRemoveName_Click);
         // 
         // labelControl1
         // 
         resources.ApplyResources(this.labelControl1, "labelControl1");
         this.labelControl1.Name = "labelControl1";
         // 
         // cbxLogData
         // 
         resources.ApplyResources(this.cbxLogData, "cbxLogData");
         this.cbxLogData.Name = "cbxLogData";
         this.cbxLogData.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("cbxLogData.Properties.Buttons"))))});
         this.cbxLogData.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.HideTextEditor;
         // 
         // labelControl7
         // 
         this.labelControl7.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
         resources.ApplyResources(this.labelControl7, "labelControl7");
         this.labelControl7.Name = "labelControl7";
         // 
         // editNewName
         // 
         resources.ApplyResources(this.editNewName, "editNewName");
         this.editNewName.Name = "editNewName";
         // 
         // ucHoleLoggingPrefs
         // 
         this.Appearance.BackColor = ((System.Drawing.Color)(resources.GetObject("ucHoleLoggingPrefs.Appearance.BackColor")));
         this.Appearance.Options.UseBackColor = true;
         resources.ApplyResources(this, "$this");
         this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
         this.Controls.Add(this.editNewName);
         this.Controls.Add(this.cbxLogData);
         this.Controls.Add(this.labelControl7);
         this.Controls.Add(this.labelControl1);
         this.Controls.Add(this.btnRemoveName);
         this.Controls.Add(this.btnAddName);
         this.Controls.Add(this.lbLogDataNames);
         this.Controls.Add(this.labelHeading);
         this.Name = "ucHoleLoggingPrefs";
         this.Load += new System.EventHandler(this.ucVolumesPrefs_Load);
         ((System.ComponentModel.ISupportInitialize)(this.lbLogDataNames)).EndInit();
         ((System.ComponentModel.ISupportInitialize)(this.cbxLogData.Properties)).EndInit();
         ((System.ComponentModel.ISupportInitialize)(this.editNewName.Properties)).EndInit();
         this.ResumeLayout(false);
         this.PerformLayout();

      }

      #endregion

   } // EOC
} // EON
