/*
 * Edits or creates a template that maps importer field types onto the columns of a sample text
 * file. The user assigns fields by dragging them from the list onto grid columns, by
 * double-clicking a list entry, or clears them from a column header menu. ExecuteEdit and
 * ExecuteNew set _Template and show the dialog, Load copies the template's Data into the _Fields
 * array, and on OK GetControls writes the name and fields back. Every mapping change follows one
 * sequence: update _Fields, reparse and rebuild the grid through ShowData, refocus a column,
 * rebuild the field list, then recompute whether OK is enabled. The dialog stays open on OK when
 * the new name clashes with an existing template file or the importer rejects the mapping.
 */
using System;
using System.Data;
using System.Drawing;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

using DevExpress.XtraEditors;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;
using DevExpress.Utils.Menu;

using Calnoza;
using Calnoza.WinForms;
using Galmevo.SPUground.Imports.Text;
using System.IO;


namespace Galmevo.SPUground.Imports
{
    public partial class frmEditSurpacTemplate : DevExpress.XtraEditors.XtraForm, IFormTranslationCheck
    {
        /// <summary>
        /// Caps the sample rows copied into the grid; AddSampleData takes the smaller of this and
        /// _Importer.MaxRows, so a 1000-row file shows 200 rows and a 5-row file shows 5.
        /// </summary>
        private int ROWS_TO_SHOW_IN_GRID = 200;
        /// <summary>
        /// Stays null until Shown loads a file or the placeholder data, and is set back to null
        /// when reading a file throws; btnImport_Click reports the null case instead of validating.
        /// </summary>
        private SPTextImporter _Importer;
        private DataTable _DataTable = new DataTable();
        /// <summary>
        /// Holds one entry per data column, indexed by column position; SetupGrid resizes it to the
        /// importer's column count, and the None value marks a column as unmapped.
        /// </summary>
        private SPTextImporterFieldType[] _Fields = new SPTextImporterFieldType[] { };
        private SPTextImporterFieldConverter _FieldConverter = new SPTextImporterFieldConverter();
        
        private SurpacTemplate _Template;
        /// <summary>
        /// Captured in Load before any edit, so Validate checks for a clashing file only when the
        /// trimmed name differs from it.
        /// </summary>
        private string _OriginalName;
        
        private string _InputFileFilter = "";
        /// <summary>
        /// When non-empty, Shown loads this file and locks the filename editor; otherwise the
        /// placeholder rows from ArtificialData are parsed.
        /// </summary>
        private string _InputFileFilename = "";
        private string _TemplateFolder;

        private UserInterfacePrefsMgr _UIPrefs;

        private List<string> disabledItems = new List<string>();


        public frmEditSurpacTemplate()
        {
            InitializeComponent();
            _UIPrefs = new UserInterfacePrefsMgr(this);
            // Filter pairs are description and pattern separated by '|': .str files first, then
            // all files.
            _InputFileFilter = Properties.strResources.stSurpacFiles + " (*.str)|*.str|" + Properties.strResources.stAllFiles + " (*.*)|*.*";
        }
       
        /// <summary>
        /// Edits the given template in place; only when the dialog returns OK are its name and
        /// fields overwritten via GetControls, and the result is true.
        /// </summary>
        public static bool ExecuteEdit(IWin32Window owner, string templateFolder, SurpacTemplate template)
        {
            using (frmEditSurpacTemplate form = new frmEditSurpacTemplate())
            {
                form._TemplateFolder = templateFolder;
                form._Template = template;
                // Fills the controls before the dialog is shown; Load calls SetControls again
                // after capturing _OriginalName.
                form.SetControls();
                if (form.ShowDialog(owner) == DialogResult.OK)
                {
                    form.GetControls();
                    return true;
                }
                return false;
            }
        }

        /// <summary>
        /// On cancel, template is set to null and false is returned; on OK a new template filled
        /// from the dialog is returned.
        /// </summary>
        public static bool ExecuteNew(IWin32Window parent, string templateFolder, out SurpacTemplate template)
        {
            using (frmEditSurpacTemplate form = new frmEditSurpacTemplate())
            {
                form._TemplateFolder = templateFolder;
                form._Template = new SurpacTemplate();
                form.SetControls();
                
                if (form.ShowDialog(parent) == DialogResult.OK)
                {
                    form.GetControls();
                    template = form._Template;
                    return true;
                }

                template = null;
                return false;
            }
        }

        /// <summary>
        /// Sizes _Fields to the highest Index plus one, so entries with indices 0 and 3 and one
        /// with -1 give four slots, where slots 1 and 2 keep the enum's default value and the -1
        /// entry is skipped. Data must hold at least one entry, since Max on an empty sequence
        /// throws.
        /// </summary>
        private void SetControls()
        {
            editTemplateName.Text = _Template.Name;
            int maxIndex = _Template.Data.Max(x => x.Index);
            _Fields = new SPTextImporterFieldType[maxIndex + 1];
            foreach (var col in _Template.Data)
            {
                if (col.Index != -1)
                {
                    _Fields[col.Index] = col.Field;
                }
            }
            // Passes _Fields through a format and back, so each entry is reconverted from its
            // display text and any existing grid columns get matching captions.
            ShowFormat(GetFormat());
        }

        private void GetControls()
        {
            _Template.Name = editTemplateName.Text.Trim();
            _Template.SetFromFields(_Fields);
        }
       
        /// <summary>
        /// OK is enabled only when at least one column is mapped and the name box is non-empty.
        /// </summary>
        private void UpdateEnableState()
        {
            bool enable = _Fields.Any(x => x != SPTextImporterFieldType.None);
            btnOK.Enabled = enable && !string.IsNullOrEmpty(editTemplateName.Text);
        }

        /// <summary>
        /// A "?" caption marks an unmapped column, and PopupMenuShowing relies on that caption to
        /// disable the clear item. FieldName binds the column to the DataTable column of the same
        /// "col" name.
        /// </summary>
        private void UpdateColumnDetails(DevExpress.XtraGrid.Columns.GridColumn col, int i)
        {
            if (_Fields[i] == SPTextImporterFieldType.None)
            {
                col.Caption = "?";
                col.ToolTip = "";
            }
            else
            {
                col.Caption = _FieldConverter.Display(_Fields[i]);
                col.ToolTip = Properties.strResources.stImportClearColumnHint;
            }
            col.FieldName = "col" + i.ToString();
            col.Visible = true;
            col.VisibleIndex = i;
        }

        /// <summary>
        /// Keeps existing mappings while growing or truncating _Fields, rebuilds the string columns
        /// of _DataTable, then reuses grid columns by position, adds new ones 55 wide and removes
        /// extras. For example, a grid with 12 columns and a file with 8 updates the first 8 and
        /// removes 4.
        /// </summary>
        private void SetupGrid(int numCols)
        {
            //  Make sure the array of fields is the right size i.e. has columns for every field in the imported data.
            Array.Resize(ref _Fields, numCols);

            _DataTable.Columns.Clear();
            for (int i = 0; i < numCols; i++)
            {
                DataColumn colName = new DataColumn("col" + i.ToString(), System.Type.GetType("System.String"));
                colName.Caption = "col" + i.ToString();
                _DataTable.Columns.Add(colName);
            }

            // Batches the column changes so the view redraws once at EndUpdate.
            gridViewData.BeginUpdate();
            //  Set the display to a row for every column that is in the imported data.
            for (int i = 0; i < numCols; i++)
            {
                if (i < gridViewData.Columns.Count)
                {
                    UpdateColumnDetails(gridViewData.Columns[i], i);
                }
                else
                {
                    DevExpress.XtraGrid.Columns.GridColumn col = new DevExpress.XtraGrid.Columns.GridColumn();
                    UpdateColumnDetails(col, i);
                    col.Width = 55;
                    gridViewData.Columns.Add(col);
                }
            }
            while (gridViewData.Columns.Count > numCols)
            {
                gridViewData.Columns.RemoveAt(numCols);
            }
            gridViewData.EndUpdate();
        }

        /// <summary>
        /// Relies on SetupGrid having created one DataTable column per importer column first, since
        /// cells are stored by column index j.
        /// </summary>
        private void AddSampleData()
        {
            int num = Math.Min(ROWS_TO_SHOW_IN_GRID, _Importer.MaxRows);
            _DataTable.Rows.Clear();
            for (int row = 0; row < num; row++)
            {
                DataRow r = _DataTable.NewRow();
                for (int j = 0; j < _Importer.MaxColumns; j++)
                {
                    r[j] = _Importer.Cell(row, j);
                }
                _DataTable.Rows.Add(r);
            }
        }

        /// <summary>
        /// Copies each display field of the format into _Fields and refreshes the caption of the
        /// matching grid column, skipping positions beyond the array or the grid.
        /// </summary>
        private void ShowFormat(SPTextImporterFormat format)
        {
            //  Update the grids so that they reflect the format.
            for (int i = 0; i < format.FieldCount; i++)
            {
                if (i < _Fields.Length)
                {
                    _Fields[i] = _FieldConverter.ToField(format.DisplayField(i));
                }

                if (i < gridViewData.Columns.Count)
                {
                    gridViewData.Columns[i].Caption = _FieldConverter.Display(_Fields[i]);
                }
            }
        }

        /// <summary>
        /// Builds a format from the current _Fields with every other argument fixed, so each
        /// reparse in ShowData differs only in the column mapping.
        /// </summary>
        private SPTextImporterFormat GetFormat()
        {
            return new SPTextImporterFormat(SPTextImporter.ImportType.blastholes, ",", ".", "", 0, _Fields);
        }

        /// <summary>
        /// Parsing must come first, because SetupGrid and AddSampleData read MaxColumns and MaxRows
        /// from the parse result; the data source is refreshed last so the grid shows the new rows.
        /// </summary>
        private void ShowData()
        {
            //  Parse the imported data as per the format.
            _Importer.Parse(GetFormat());

            SetupGrid(_Importer.MaxColumns);
            AddSampleData();
            gridData.RefreshDataSource();
        }

        /// <summary>
        /// Returns true when any column of _Fields already holds the candidate field.
        /// </summary>
        private bool FieldSelected(SPTextImporterFieldType candidate)
        {
            foreach (SPTextImporterFieldType type in _Fields)
            {
                if (candidate == type)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Item 0 is always the skip-column entry, so it is offered whatever is mapped; the other
        /// items are the fields not used by any column, so through this list each field goes to one
        /// column at most.
        /// </summary>
        private void BuildAvailableFields()
        {
            listBoxFields.Items.Clear();
            listBoxFields.Items.Add(Properties.strResources.stImportSkipColumn);
            //  Add all the fields other than those that have already been selected.
            foreach (SPTextImporterFieldType field in SPTextImporter.AvailableSurpacFields())
            {
                if (FieldSelected(field) == false)
                {
                    listBoxFields.Items.Add(_FieldConverter.Display(field));
                }
            }
        }

        /// <summary>
        /// A drop is allowed only when the cursor is over a column header or a data cell of a
        /// column.
        /// </summary>
        private bool CanDragDropOnGridData(System.Windows.Forms.DragEventArgs e)
        {
            DevExpress.XtraGrid.Columns.GridColumn targetColumn = GetGridDataColumnUnderMouseCursor(e);

            bool canDrop = targetColumn != null;
            return canDrop;
        }

        /// <summary>
        /// If the current DragDrop cursor position is over a column, then return that column, else return null.
        /// </summary> 
        private DevExpress.XtraGrid.Columns.GridColumn GetGridDataColumnUnderMouseCursor(System.Windows.Forms.DragEventArgs e)
        {
            DevExpress.XtraGrid.Columns.GridColumn column = null;  // Use this to return the hit column.
            Point cursor = gridData.PointToClient(new Point(e.X, e.Y));  // Mouse global screen coordinates to local control coordinates.

            GridHitInfo hitInfo = this.gridViewData.CalcHitInfo(cursor);
            if (hitInfo.Column != null)  // Beyond the last column (in default case) wil return a "hit" but .Column == null
            {
                if (hitInfo.InColumnPanel)
                {
                    column = hitInfo.Column;
                }
                else if (hitInfo.InDataRow)
                {
                    // For a hit inside a data row, builds a rectangle spanning the column's
                    // horizontal bounds and the vertical extent from the top of the first visible
                    // row to the bottom of the last, and accepts the column only when the cursor
                    // lies inside it.
                    GridViewInfo gridViewInfo = (GridViewInfo)gridViewData.GetViewInfo();
                    Rectangle colBounds = gridViewInfo.ColumnsInfo[hitInfo.Column].Bounds;
                    int min = gridViewInfo.RowsInfo.Min(r => r.Bounds.Top);
                    int max = gridViewInfo.RowsInfo.Max(r => r.Bounds.Bottom);
                    Size vcSize = new Size(colBounds.Right - colBounds.Left, max - min);

                    Rectangle cellBounds = new Rectangle(new Point(colBounds.X, min), vcSize); // No +1 for right, just like column above.

                    if (cellBounds.Contains(cursor))
                    {
                        column = hitInfo.Column;
                    }
                }
            }
            return column;
        }


        //   VALIDATE
        private bool Validate(out string errorMsg)
        {
            string templateName = editTemplateName.Text.Trim();
            if (templateName != _OriginalName)
            {
                string filename = frmSurpacImportDialog.GetTemplateFullFilename(templateName);
                if (File.Exists(filename))
                {
                    errorMsg = Properties.strResources.stSurpacTemplateError2;
                    return false;
                }
            }

            errorMsg = "";
            return true;
        }

        /// <summary>
        /// Moves focus one column to the right when one exists, otherwise stays put: with 12
        /// columns, index 4 focuses column 5 and index 11 stays on 11.
        /// </summary>
        private void ShowColumn(int index)
        {
            if (index + 1 < gridViewData.Columns.Count)
            {
                index++;
            }
            gridViewData.FocusedColumn = gridViewData.Columns[index];
        }

        /// <summary>
        /// The form exposes a single view for translation checks, shown as a plain modeless form.
        /// </summary>
        public int GetNumTranslationViews()
        {
            return 1;
        }

        public void ShowTranslationView(int view)
        {
            base.Show();
        }

        /// <summary>
        /// _OriginalName must be captured before SetControls so Validate compares against the name
        /// the template had on opening.
        /// </summary>
        private void frmTextImportDialog_Load(object sender, EventArgs e)
        {
            _UIPrefs.RememberForm(UIPrefsFormResize.SizeAndPosn);

            _OriginalName = _Template.Name;
            SetControls();
            BuildAvailableFields();
        }

        private void frmTextImportDialog_Shown(object sender, EventArgs e)
        {
            SHOTPlus.Services.AnalyticsService.Instance.TrackFormView(this);

            // The data source is attached before ShowData so the refresh at its end displays the
            // rebuilt table.
            gridData.DataSource = _DataTable;
            //  Try to read the provided file, but do not insist that a file has to be provided.
            if (_InputFileFilename != "")
            {
                editFilename.Text = _InputFileFilename;
                editFilename.Enabled = false;
                try
                {
                    _Importer = SPTextImporter.FromFile(_InputFileFilename);
                    ShowData();
                }
                catch (Exception ex)
                {
                    XtraMessageBox.Show(Properties.strResources.stFileAccessError + ex.Message);
                    _Importer = null;
                }
            }
            else
            {
                // Five rows of twelve values let the user map columns before choosing a file; this
                // gives the grid twelve columns.
                _Importer = new SPTextImporter(ArtificialData());
                ShowData();
            }
            UpdateEnableState();
        }

        private void frmTextImportDialog_FormClosing(object sender, FormClosingEventArgs e)
        {
            _UIPrefs.Save();
        }

        /// <summary>
        /// Drag starts only on a single left click, so the second click of a double-click reaches
        /// MouseDoubleClick instead; the dragged data is the item's display text.
        /// </summary>
        private void listBoxFields_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left && e.Clicks == 1)  // Left button, single click, initiate Drag and Drop.
            {
                Point ptCursor = new Point(e.X, e.Y);

                int index = listBoxFields.IndexFromPoint(ptCursor);
                if (index >= 0)  // -1 means no item.
                {
                    listBoxFields.SelectedIndex = index;
                    object data = listBoxFields.Items[index];
                    listBoxFields.DoDragDrop(data.ToString(), DragDropEffects.Copy);
                }
            }
        }

        /// <summary>
        /// Maps the selected list entry onto the focused column, or column 0 when none is focused.
        /// ShowColumn then moves focus right, so mapping column 3 leaves column 4 focused, ready
        /// for the next assignment.
        /// </summary>
        private void listBoxFields_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            if (listBoxFields.SelectedIndex == -1) return;
            DevExpress.XtraGrid.Columns.GridColumn column = gridViewData.FocusedColumn;
            int index = column?.VisibleIndex ?? 0;
            _Fields[index] = _FieldConverter.ToField(listBoxFields.SelectedItem.ToString());
            ShowData();
            ShowColumn(index);
            BuildAvailableFields();
            UpdateEnableState();

             //move position because user can de-select other one an select new one and its better to shows the next one
             if (index < gridViewData.VisibleColumns.Count-1)
             {
                gridViewData.FocusedColumn = gridViewData.VisibleColumns[index+1];
             }

        }

        /// <summary>
        /// Copy is offered when e.Data is present and the cursor is over a column header or cell;
        /// otherwise the drop is refused.
        /// </summary>
        private void gridData_DragEnter(object sender, System.Windows.Forms.DragEventArgs e)
        {
            bool canDrop = e.Data?.GetDataPresent("System.String") != null && CanDragDropOnGridData(e);

            e.Effect = (canDrop ? DragDropEffects.Copy : DragDropEffects.None);
        }

        /// <summary>
        /// The dropped display text is converted back to a field and stored at the target column's
        /// ColumnHandle position in _Fields; focus returns to that column after the grid is
        /// rebuilt.
        /// </summary>
        private void gridData_DragDrop(object sender, System.Windows.Forms.DragEventArgs e)
        {
            string droppedItem = (e.Data.GetData("System.String", true))?.ToString();
            DevExpress.XtraGrid.Columns.GridColumn targetColumn = GetGridDataColumnUnderMouseCursor(e);

            if (!string.IsNullOrWhiteSpace(droppedItem) && targetColumn != null)
            {
                _Fields[targetColumn.ColumnHandle] = _FieldConverter.ToField(droppedItem);
                ShowData();
                gridViewData.FocusedColumn = targetColumn;
                BuildAvailableFields();
                UpdateEnableState();
            }
        }

        private void gridData_DragOver(object sender, System.Windows.Forms.DragEventArgs e)
        {
            bool canDrop = e.Data?.GetDataPresent("System.String") != null && CanDragDropOnGridData(e);

            e.Effect = (canDrop ? DragDropEffects.Copy : DragDropEffects.None);
        }

        /// <summary>
        /// btnOK closes the dialog with OK by default; setting DialogResult to None keeps it open.
        /// The name is checked first, then the importer must exist and accept the mapping.
        /// </summary>
        private void btnImport_Click(object sender, EventArgs e)
        {
            string errorMsg;
            if (Validate(out errorMsg) == false)
            {
                MessageBoxEnh.Show(errorMsg);
                DialogResult = System.Windows.Forms.DialogResult.None;
                return;
            }

            if (_Importer == null || _Importer.ValidateSurpac(out errorMsg) == false)
            {
                MessageBoxEnh.Show(_Importer == null ? Properties.strResources.stFileAccessError : errorMsg);
                DialogResult = System.Windows.Forms.DialogResult.None;
                return;
            }
        }

        /// <summary>
        /// After a file is picked its folder is remembered as the next starting folder, even when
        /// reading the file failed and _Importer was reset to null.
        /// </summary>
        private void editFilename_ButtonClick(object sender, DevExpress.XtraEditors.Controls.ButtonPressedEventArgs e)
        {
            using (OpenFileDialog dialog = new OpenFileDialog())
            {
                dialog.Filter = _InputFileFilter;
                dialog.InitialDirectory = AppUtils.UserData.asString("TextImport/LastFolder", "");
                if (dialog.ShowDialog() == DialogResult.OK)
                {
                    editFilename.Text = dialog.FileName;
                    try
                    {
                        _Importer = SPTextImporter.FromFile(dialog.FileName);
                        ShowData();
                    }
                    catch (Exception ex)
                    {
                        XtraMessageBox.Show(Properties.strResources.stFileAccessError + ex.Message);
                        _Importer = null;
                    }
                    AppUtils.UserData.SetValue("TextImport/LastFolder", Path.GetDirectoryName(dialog.FileName));
                }
            }
            UpdateEnableState();
        }

        private void editFilename_EditValueChanged(object sender, EventArgs e)
        {
            UpdateEnableState();
        }

        /// <summary>
        /// Paints cells of the focused column in the focused-cell appearance and all others as even
        /// rows, so a whole column is highlighted; the designer turns off the view's own focus
        /// appearances.
        /// </summary>
        private void gridViewData_CustomDrawCell(object sender, DevExpress.XtraGrid.Views.Base.RowCellCustomDrawEventArgs e)
        {
            GridViewAppearances appearance = ((GridViewInfo)gridViewData.GetViewInfo()).PaintAppearance;
            DevExpress.Utils.AppearanceObject ao = e.Column == gridViewData.FocusedColumn ? appearance.FocusedCell : appearance.EvenRow;
            e.Appearance.BackColor = ao.BackColor;
            e.Appearance.BackColor2 = ao.BackColor2;
            e.Appearance.BorderColor = ao.BorderColor;
            e.Appearance.Font = ao.Font;
            e.Appearance.FontSizeDelta = ao.FontSizeDelta;
            e.Appearance.FontStyleDelta = ao.FontStyleDelta;
            e.Appearance.ForeColor = ao.ForeColor;
            e.Appearance.GradientMode = ao.GradientMode;
            e.Appearance.Image = ao.Image;
        }

        /// <summary>
        /// Draws the focused column's header in the hot state to match the highlighted cells.
        /// </summary>
        private void gridViewData_CustomDrawColumnHeader(object sender, DevExpress.XtraGrid.Views.Grid.ColumnHeaderCustomDrawEventArgs e)
        {
            if (e.Column == gridViewData.FocusedColumn)
            {
                e.Info.State = DevExpress.Utils.Drawing.ObjectState.Hot;
            }
        }

        /// <summary>
        /// Invalidates the view so both custom draw handlers repaint the old and new focused
        /// columns.
        /// </summary>
        private void gridViewData_FocusedColumnChanged(object sender, DevExpress.XtraGrid.Views.Base.FocusedColumnChangedEventArgs e)
        {
            gridViewData.Invalidate();
        }

        /// <summary>
        /// Clicking a header focuses its column, since the view is not editable and a header click
        /// would not otherwise move focus.
        /// </summary>
        private void gridViewData_MouseDown(object sender, MouseEventArgs e)
        {
            GridHitInfo hitInfo = gridViewData.CalcHitInfo(e.Location);
            if (hitInfo.InColumnPanel)
            {
                if (hitInfo.Column != null)
                {
                    gridViewData.FocusedColumn = hitInfo.Column;
                }
            }
        }

        /// <summary>
        /// Replaces the column menu with a single clear item, disabled for unmapped columns; the
        /// item's Tag carries the column for OnResetHeadingClick.
        /// </summary>
        private void gridViewData_PopupMenuShowing(object sender, DevExpress.XtraGrid.Views.Grid.PopupMenuShowingEventArgs e)
        {
            //  Replace the column right-click menu with my version.
            if (e.MenuType == DevExpress.XtraGrid.Views.Grid.GridMenuType.Column)
            {
                DevExpress.XtraGrid.Menu.GridViewColumnMenu menu = e.Menu as DevExpress.XtraGrid.Menu.GridViewColumnMenu;
                menu.Items.Clear();
                if (menu.Column != null)
                {
                    var itemSkip = new DevExpress.Utils.Menu.DXMenuItem(Properties.strResources.stImportClearColumn, OnResetHeadingClick);
                    itemSkip.Enabled = menu.Column.Caption != "?";
                    itemSkip.Tag = menu.Column;
                    menu.Items.Add(itemSkip);
                }
            }
        }

        /// <summary>
        /// Unmaps the tagged column by its VisibleIndex, reparses, refocuses that position and
        /// returns the freed field to the list.
        /// </summary>
        private void OnResetHeadingClick(object sender, EventArgs e)
        {
            DXMenuItem item = sender as DXMenuItem;
            DevExpress.XtraGrid.Columns.GridColumn column = item.Tag as DevExpress.XtraGrid.Columns.GridColumn;
            int index = column?.VisibleIndex ?? 0;
            _Fields[index] = SPTextImporterFieldType.None;
            ShowData();
            gridViewData.FocusedColumn = gridViewData.Columns[index];
            BuildAvailableFields();
            UpdateEnableState();
        }

        //  For the case when we are exposing the application to users as developers, may want to create artificial 
        //  data before they import their own.
        private string[] ArtificialData()
        {
            return new string[] { "A,B,C,D,E,F,G,H,I,J,K,L",
                                      "A,B,C,D,E,F,G,H,I,J,K,L",
                                      "A,B,C,D,E,F,G,H,I,J,K,L",
                                      "A,B,C,D,E,F,G,H,I,J,K,L",
                                      "A,B,C,D,E,F,G,H,I,J,K,L" };
        }      

      
        /// <summary>
        /// Re-evaluates OK, which needs a non-empty template name.
        /// </summary>
        private void editTemplateName_EditValueChanged(object sender, EventArgs e)
        {
            UpdateEnableState();
        }
    }
}
