/*
 * Lets the user rename a fixed set of material types, numbered 1 to
 * CDDefinitions.MAX_MATERIAL_TYPES, in a two-column grid. SetDataContainer picks the source: with
 * a DefaultValues object, rows are read from and saved back to its MaterialTypes list; otherwise
 * they use per-user preference keys such as "DefaultValues/MaterialType3". AcceptChanges refuses
 * the page while any name is blank and otherwise writes every row. Grid handlers send label clicks
 * to the name editor, select all text on entry, and let the editor button reset a name to its
 * label.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Calnoza.Utils.IO;
using Calnoza.WinForms;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid.Views.Grid;
using Galmevo.CommonDesign.Properties;

namespace Galmevo.CommonDesign.Forms
{
    public partial class ucMaterialTypesPrefs : XtraUserControl, IModuleAppSettingsPage, IucTranslationCheck
    {
        /// <summary>
        /// Null means user-preference mode; only SetDataContainer assigns it, and SaveValues and
        /// the Load handler branch on it.
        /// </summary>
        DefaultValues _Settings;

        /// <summary>
        /// Grid data source; both populate methods refill this same list instance rather than
        /// replacing it.
        /// </summary>
        List<MaterialTypeViewModel> materialTypes;

        public ucMaterialTypesPrefs()
        {
            InitializeComponent();

            materialTypes = new List<MaterialTypeViewModel>();
        }

        void PopulateFromUserData()
        {
            gridMaterialTypes.BeginUpdate();

            try
            {
                // The source is detached and then reassigned so the grid rebinds to the refilled
                // list, and EndUpdate in finally runs even if a row constructor throws.
                gridMaterialTypes.DataSource = null;
                materialTypes.Clear();

                // Numbers are 1-based; with a maximum of 3 the rows are 1, 2 and 3.
                for (int i = 1; i <= CDDefinitions.MAX_MATERIAL_TYPES; i++)
                {
                    materialTypes.Add(new MaterialTypeViewModel(i));
                }

                gridMaterialTypes.DataSource = materialTypes;  
            }
            finally
            {
                gridMaterialTypes.EndUpdate();
            }
        }

        void PopulateFromDesignData()
        {
            gridMaterialTypes.BeginUpdate();

            try
            {
                gridMaterialTypes.DataSource = null;
                materialTypes.Clear();

                for (int i = 1; i <= CDDefinitions.MAX_MATERIAL_TYPES; i++)
                {
                    // Row i reads index i - 1, so the list must hold at least MAX_MATERIAL_TYPES
                    // entries.
                    materialTypes.Add(new MaterialTypeViewModel(_Settings.MaterialTypes, i));
                }

                gridMaterialTypes.DataSource = materialTypes;
            }
            finally
            {
                gridMaterialTypes.EndUpdate();
            }
        }

        void SaveValues()
        {
            if (_Settings == null)
            {
                foreach (var mln in materialTypes)
                {
                    // Row 3 writes "DefaultValues/MaterialType3", the same key the one-argument
                    // row constructor reads.
                    string pref = string.Format("{0}/{1}{2}", "DefaultValues", "MaterialType", mln.Number);

                    PreferenceMgr.UserData.SetValue(pref, mln.Name);
                }
            }
            else
            {
                foreach (var mln in materialTypes)
                {
                    // Row 1 writes index 0.
                    _Settings.MaterialTypes[mln.Number - 1] = mln.Name;
                }
            }
        }

        #region IModuleAppSettingsPage implementation

        public bool AcceptChanges(ref bool restartRequired)
        {
            // Only the first blank row's message is built and shown; nothing is saved unless every
            // name is non-blank.
            string error = materialTypes.Where(x => string.IsNullOrWhiteSpace(x.Name))
                                        .Select(x => string.Format(StrResources.stInvalidMatType, x.Number))
                                        .FirstOrDefault();

            if (error == null)
            {
                SaveValues();

                return true;
            }

            MessageBoxEnh.Show(error);

            return false;
        }

        /// <summary>
        /// Reloads rows from user preferences whatever container was set.
        /// </summary>
        public void CopyFromProgramSettings()
        {
            PopulateFromUserData();
        }

        public string GetSettingsCaption()
        {
            return StrResources.stMaterialTypes;
        }

        public void SetDataContainer(object dataContainer)
        {
            _Settings = dataContainer as DefaultValues;

            if (_Settings == null)
            {
                PopulateFromUserData();
            }
            else
            {
                PopulateFromDesignData();
            }
        }

        public bool ProgramOnly()
        {
            return false;
        }
        #endregion

        #region IucTranslationCheck implementation
        /// <summary>
        /// One view is reported, and ShowTranslationView has nothing to switch.
        /// </summary>
        public int GetNumTranslationViews()
        {
            return 1;
        }

        public void ShowTranslationView(int view)
        {
        }
        #endregion

        private void ucMaterialTypesPrefs_Load(object sender, EventArgs e)
        {
            if (_Settings == null)
            {
                // Depends on _Settings, so the heading only matches the mode if SetDataContainer
                // runs before the control first loads.
                labelHeading.Text += " " + StrResources.stForNewBlasts;
            }
        }

        private void viewMaterialTypes_RowCellClick(object sender, RowCellClickEventArgs e)
        {
            // The label column cannot take focus, so a click there moves focus to the same row's
            // name cell and opens its editor; Handled stops the default click handling.
            if (e.Column == colMaterialTypeLabel)
            {
                viewMaterialTypes.FocusedRowHandle = e.RowHandle;
                viewMaterialTypes.FocusedColumn = colMaterialTypeName;
                viewMaterialTypes.ShowEditor();

                e.Handled = true;
            }
        }

        private void repHoleTypeName_Enter(object sender, EventArgs e)
        {
            var edit = sender as TextEdit;

            if (edit != null)
            {
                // The selection is queued with BeginInvoke so it runs after the current entry
                // processing completes.
                BeginInvoke(new System.Windows.Forms.MethodInvoker(() => 
                {
                    edit.SelectionStart = 0;
                    edit.SelectionLength = edit.Text.Length;
                }));
            }
        }

        private void repHoleTypeName_ButtonClick(object sender, DevExpress.XtraEditors.Controls.ButtonPressedEventArgs e)
        {
            // CloseEditor commits the pending text before Reset, so that text cannot later
            // overwrite the restored label; RefreshData then shows the new value and the editor
            // reopens.
            if (viewMaterialTypes.GetFocusedRow() is MaterialTypeViewModel model)
            {
                viewMaterialTypes.CloseEditor();

                model.Reset();

                viewMaterialTypes.RefreshData();
                viewMaterialTypes.ShowEditor();
            }
        }

        class MaterialTypeViewModel
        {
            string name;

            /// <summary>
            /// Falls back to Label when no preference value is stored under the row's key.
            /// </summary>
            public MaterialTypeViewModel(int materialTypeNumber)
            {
                Label = string.Format("{0} {1}", StrResources.stMaterialType, materialTypeNumber);
                Name = PreferenceMgr.UserData.asString(string.Format("{0}/{1}{2}", "DefaultValues", 
                                                                                   "MaterialType", 
                                                                                   materialTypeNumber), Label);
                Number = materialTypeNumber;
            }

            public MaterialTypeViewModel(List<string> materialTypes, int materialTypeNumber)
            {
                Label = string.Format("{0} {1}", StrResources.stMaterialType, materialTypeNumber);
                Name = materialTypes[materialTypeNumber - 1];
                Number = materialTypeNumber;
            }

            public string Label { get; }

            public string Name
            {
                get => name; 
                // Trims on every assignment, so " Sand " is kept as "Sand"; null stays null.
                set => name = value?.Trim();
            }

            public int Number { get; }

            /// <summary>
            /// A reset name equals the label and so passes the blank check in AcceptChanges.
            /// </summary>
            public void Reset()
            {
                Name = Label;
            }
        }
    }
}
