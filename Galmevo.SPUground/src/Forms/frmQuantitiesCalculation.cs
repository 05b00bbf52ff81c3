/*
 * Builds and shows the blast's material quantities in two grouped, read-only grids. The first
 * lists items built from the owner's consumption items and hole counts. The second is a
 * per-hole-type summary computed directly from each hole's diameter, decks and initiation points.
 * UpdateConsumption is the single rebuild path: it empties both DataTables, fills the summary
 * dictionary and turns it into rows, adds a main-table row or cell per consumption item, appends
 * hole-count rows, and finally rebuilds the grid columns to match the table. Rebuilds run when the
 * owner invalidates quantities, or when preferences or culture change through the notification
 * manager. Both grids rank groups through custom comparers that look up localized header text, so
 * PopulateGroupHeaders must have run before any sort.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using Calnoza.WinForms;
using DevExpress.Utils;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraPrinting;
using DevExpress.XtraTab;
using DevExpress.XtraGrid.Views.Base;
using Galmevo.EVLibrary;
using Galmevo.CommonDesign;
using Galmevo.RMLibrary;
using System.ComponentModel;
using QuateLio;
using Galmevo.WinForms;
using Galmevo.SPUground.Printing;
using Galmevo.SPUground.Classes;
using DevExpress.XtraEditors;


namespace Galmevo.SPUground.Forms
{
    public partial class frmQuantitiesCalculation : XtraForm, IFloatingWindow, IDataView, INotifyObserver, IFormTranslationCheck
    {
        /// <summary>
        /// Blast whose consumption and holes feed both tables; DataOwner also writes it and stores
        /// null when handed anything that is not an SPUGBlast.
        /// </summary>
        Classes.SPUGBlast _ViewDataOwner;
        /// <summary>
        /// Set only by ForceClose, so the following FormClosing really closes instead of hiding.
        /// </summary>
        bool _ForcedClose;
        /// <summary>
        /// Set by GetNumTranslationViews; Load and FormClosing then return at once, skipping layout
        /// saving, observer registration and hide-on-close.
        /// </summary>
        bool _TransCheck;
        /// <summary>
        /// Layout manager; RememberForm is called in Load and Save on every non-translation close
        /// attempt.
        /// </summary>
        private readonly UserInterfacePrefsMgr _UIPrefs;

        public Classes.SPUGBlast ViewDataOwner
        {
            get { return _ViewDataOwner; }
            set { _ViewDataOwner = value; }
        }

        #region Constructor, overrides & grid initialisation ..........................................

        public frmQuantitiesCalculation()
        {
            InitializeComponent();
            _UIPrefs = new UserInterfacePrefsMgr(this);
        }

        /// <summary>
        /// Implementing IDataView
        /// This returns the main 'view' form covered by this 'wrapper' form. This allows another Form (e.g. the summary window) to clean up
        /// the MDI child when it closes
        /// </summary>
        public IDataView DataViewer { get { return this; } }

        /// <summary>
        /// A user close is turned into a hide so the window and its data survive for reuse; any
        /// other close reason, or a close after ForceClose, unregisters the observer so
        /// notifications stop reaching a closed form.
        /// </summary>
        private void frmQuantitiesCalculation_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (_TransCheck)
            {
                return;
            }
            // Layout is saved on every close attempt, including those that end up only hiding the
            // form.
            _UIPrefs.Save();

            if (e.CloseReason == CloseReason.UserClosing && !_ForcedClose)
            {
                e.Cancel = true;
                Hide();
                Owner.Focus();
            }
            else
            {
                // Unregister observer
                NotificationMgr.UnRegisterObserver(this);
            }
        }

        /// <summary>
        /// Order matters: the group header dictionaries are filled before the grid is bound and
        /// refreshed, because the custom sort comparers index them by each row's Group text.
        /// </summary>
        private void frmQuantitiesCalculation_Load(object sender, EventArgs e)
        {
            if (_TransCheck)
            {
                return;
            }
            _UIPrefs.RememberForm(UIPrefsFormResize.RESIZE_BOTH);
            // Register observer
            NotificationMgr.RegisterObserver(this);

            // Caption yields the localized title from resources.
            Text = Caption;

            PopulateGroupHeaders();
            // Only the main grid is bound here; the summary grid gets its source in
            // tabCtrlQuantities_Selected.
            gridQuantities.DataSource = _DataTable;
            RefreshGrid();
        }


        private void frmQuantitiesCalculation_Shown(object sender, EventArgs e)
        {

            // Shown is raised only the first time the form is displayed, and user closes only hide
            // the form, so this is reported once per form instance.
            SHOTPlus.Services.AnalyticsService.Instance.TrackFormView(this);
        }


        private void mnuMainCopy_ItemClick_1(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            CopyToClipboard();
        }

        /// <summary>
        /// Tab index 0 prints the quantities grid and any other index prints the hole-type summary;
        /// the report footer comes from printableComponentLink1_CreateReportFooterArea.
        /// </summary>
        private void mnuMainPrint_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            // Send selected page to the printing link
            if (tabCtrlQuantities.SelectedTabPageIndex == 0)
                printableComponentLink1.Component = gridQuantities;
            else
                printableComponentLink1.Component = gridControlSummary;

            // Create the document
            printableComponentLink1.CreateDocument();
            // Show the document preview
            printableComponentLink1.ShowPreview();
        }

        /// <summary>
        /// Maps each localized group title to its rank. The comparers look groups up by text, so a
        /// Group value missing here throws KeyNotFoundException while sorting, and two titles with
        /// identical text make Add throw ArgumentException. Summary ranks cover only the three
        /// sections the summary table produces.
        /// </summary>
        private void PopulateGroupHeaders()
        {
            // Clearing first lets Notification call this again after a culture change without
            // duplicate-key errors.
            _GroupHeaders.Clear();
            _GroupHeaders.Add(Properties.strResources.stExplosives, 0);
            _GroupHeaders.Add(Properties.strResources.stInitiatingSystems, 1);
            _GroupHeaders.Add(Properties.strResources.stDrilling, 2);
            _GroupHeaders.Add(Properties.strResources.stHoleTypes, 3);
            _GroupHeaders.Add(Properties.strResources.stOther, 4);
            _GroupHeaders.Add(Properties.strResources.stHoleSummary, 5);


            // Summary ranks start at 1; only their relative order matters to CompareTo.
            _SummaryGroupHeaders.Clear();
            _SummaryGroupHeaders.Add(Properties.strResources.stExplosives, 1);
            _SummaryGroupHeaders.Add(Properties.strResources.stInitiatingSystems, 2);
            _SummaryGroupHeaders.Add(Properties.strResources.stDrilling, 3);

        }

        private void UpdateEnableState()
        {
        }

        /// <summary>
        /// Sets up the grid columns
        /// </summary>
        private void SetupGrid()
        {
            // Rebuilds the columns from scratch on every refresh so they follow _DataTable, which
            // AddData can widen. There are three fixed columns, Group, Name and Sort, then one
            // visible Data column per extra table column.
            gridViewQuantities.BeginUpdate();
            gridViewQuantities.Columns.Clear();

            // Group is hidden and is the single grouping level; its custom sort mode hands
            // ordering to gridViewQuantities_CustomColumnSort, so groups follow _GroupHeaders
            // rank, not alphabetical text.
            GridColumn g = new()
            {
                Caption = "Group",
                FieldName = "Group",
                Visible = false,
                SortMode = DevExpress.XtraGrid.ColumnSortMode.Custom,
                SortOrder = DevExpress.Data.ColumnSortOrder.Ascending,
                GroupIndex = 0,
            };
            gridViewQuantities.Columns.Add(g);

            g = new GridColumn()
            {
                Caption = "Name",
                FieldName = "Name",
                ColumnEdit = repositoryItemMemoEdit1,
                Visible = true,
                VisibleIndex = 0,
                Width = 200
            };
            g.AppearanceCell.Options.UseTextOptions = true;
            g.AppearanceCell.TextOptions.VAlignment = DevExpress.Utils.VertAlignment.Top;
            gridViewQuantities.Columns.Add(g);

            // Hidden Sort column is the second sort level; it only separates rows whose group and
            // name compare equal. For example, delay numbers 3 and 10 order numerically as 3 then
            // 10, where text would put #10 first.
            g = new GridColumn()
            {
                Caption = "Sort",
                FieldName = "Sort",
                Visible = false,
                SortOrder = DevExpress.Data.ColumnSortOrder.Ascending,
            };

            gridViewQuantities.Columns.Add(g);

            // Adds one Data column per table column beyond the first three. Names count from the
            // grid's current size: with 3 grid columns the next is Data0, with 4 it is Data1,
            // matching the table names from SetupDataTable and AddData.
            while (gridViewQuantities.Columns.Count < _DataTable.Columns.Count)
            {
                g = new GridColumn()
                {
                    ColumnEdit = repositoryItemMemoEdit1,
                    Caption = "Data" + (gridViewQuantities.Columns.Count - 3).ToString(),
                    FieldName = "Data" + (gridViewQuantities.Columns.Count - 3).ToString(),
                    Visible = true,
                    VisibleIndex = gridViewQuantities.Columns.Count - 1,
                    Width = 100
                };
                g.AppearanceCell.Options.UseTextOptions = true;
                g.AppearanceCell.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
                g.AppearanceCell.TextOptions.VAlignment = DevExpress.Utils.VertAlignment.Top;
                gridViewQuantities.Columns.Add(g);
            }
            gridViewQuantities.EndUpdate();

            // Columns[0] is Group and Columns[2] is Sort, by the order they were just added.
            gridViewQuantities.SortInfo.AddRange(new GridColumnSortInfo[]
            {
                new GridColumnSortInfo(gridViewQuantities.Columns[0], DevExpress.Data.ColumnSortOrder.Ascending),
                new GridColumnSortInfo(gridViewQuantities.Columns[2], DevExpress.Data.ColumnSortOrder.Ascending),

            });

            // Removing before adding keeps exactly one subscription although SetupGrid runs on
            // every RefreshGrid.
            gridViewQuantities.CustomColumnSort -= gridViewQuantities_CustomColumnSort;
            gridViewQuantities.CustomColumnSort += gridViewQuantities_CustomColumnSort;
        }

        /// <summary>
        /// Rebuilds the main grid's columns and reloads both grids from their current tables; it
        /// does not recompute any quantities, which is UpdateConsumption's job.
        /// </summary>
        private void RefreshGrid()
        {
            SetupGrid();
            gridQuantities.ForceInitialize();
            gridQuantities.RefreshDataSource();
            gridQuantities.Refresh();

            gridControlSummary.ForceInitialize();
            gridControlSummary.RefreshDataSource();
            gridControlSummary.Refresh();

            UpdateEnableState();
        }

        /// <summary>
        /// Add a column to a datatable
        /// </summary>
        /// <param name="data"></param>
        /// <param name="name"></param>
        /// <param name="type"></param>
        private void AddDataTableColumn(DataTable data, string name, Type type)
        {
            DataColumn col = new DataColumn(name, type);
            col.Caption = name;
            data.Columns.Add(col);
        }

        private void SetupDataTable()
        {
            // Resets the main table to the four base columns whose positions ColNum relies on:
            // Group 0, Name 1, Sort 2 (a double so delay numbers sort numerically) and Data0 3 for
            // ColNum.Delay. Non_Delay and later columns are added on demand by AddData.
            _DataTable.BeginInit();
            _DataTable.Columns.Clear();
            _DataTable.Rows.Clear();
            AddDataTableColumn(_DataTable, "Group", Type.GetType("System.String"));
            AddDataTableColumn(_DataTable, "Name", Type.GetType("System.String"));
            AddDataTableColumn(_DataTable, "Sort", Type.GetType("System.Double"));
            AddDataTableColumn(_DataTable, "Data0", Type.GetType("System.String"));
            _DataTable.EndInit();
        }


        /// <summary>
        /// Created once and cleared in place by SetupDataTable, so the DataSource bound in Load
        /// keeps pointing at the same table.
        /// </summary>
        private readonly DataTable _DataTable = new DataTable();
        /// <summary>
        /// Localized group title to rank for the main grid, filled by PopulateGroupHeaders.
        /// </summary>
        private readonly Dictionary<string, int> _GroupHeaders = new();
        /// <summary>
        /// Same mapping for the summary grid, with only drilling, explosives and initiating
        /// systems.
        /// </summary>
        private readonly Dictionary<string, int> _SummaryGroupHeaders = new();

        /// <summary>
        /// Acts only on the Group column. Rows in different groups compare by header rank; rows in
        /// the same group compare by Name, except the hole-types group, which is not ordered by
        /// name. The list-source indices index _DataTable.Rows directly.
        /// </summary>
        private void gridViewQuantities_CustomColumnSort(object sender, CustomColumnSortEventArgs e)
        {
            if (e.Column == gridViewQuantities.Columns[0])
            {
                DataRow row1 = _DataTable.Rows[e.ListSourceRowIndex1];
                DataRow row2 = _DataTable.Rows[e.ListSourceRowIndex2];
                // The casts expect Group text on every row; a DBNull value would throw
                // InvalidCastException.
                string group1 = (string)row1[0];
                string group2 = (string)row2[0];
                int index1 = _GroupHeaders[group1];
                int index2 = _GroupHeaders[group2];

                e.Result = index1.CompareTo(index2);
                // Need to sort by name within the group
                // ... except for hole summary, which is sorted by column-heading order
                if (e.Result == 0 && group1 != Properties.strResources.stHoleTypes)
                {
                    string name1 = (string)row1[1];
                    string name2 = (string)row2[1];
                    e.Result = name1.CompareTo(name2);
                }
                // Handled makes the grid use Result instead of its own comparison.
                e.Handled = true;
            }
        }

        #endregion

        #region Main implementation of the Calculate function ........................................
        /// <summary>
        /// Walks the visible tab's data rows in displayed order and writes tab-separated text, with
        /// two output lines per row and a group title line whenever the group changes.
        /// </summary>
        private void CopyToClipboard()
        {
            // Put string onto the clipboard. Looks at the selected grid and copies the CURRENT DATA only.
            GridView currentView = (tabCtrlQuantities.SelectedTabPageIndex == 0 ? gridViewQuantities : gridViewSummary);

            string cbText = "";
            string prevGroup = "";
            // DataRowCount covers data rows only, not group rows, so group titles come from each
            // row's Group value.
            for (int row = 0; row < currentView.DataRowCount; row++)
            {
                DataRow thisRow = currentView.GetDataRow(row);
                string group = (string)thisRow[0];
                if (group != prevGroup)
                {
                    cbText += group + "\r\n";
                }
                prevGroup = group;

                string line1 = "";
                string line2 = "";
                // Starts at 1 to leave out Group, which is already written as a heading line.
                for (int col = 1; col < currentView.Columns.Count; col++)
                {
                    // Columns[2] is the hidden Sort column in both views, so it is not copied.
                    if (col != (int)ColNum.Sort)
                    {
                        object typedValue = currentView.GetRowCellValue(row, currentView.Columns[col]);
                        // Convert.ToString turns null and DBNull into an empty string, so empty
                        // cells still add a tab and keep the columns aligned.
                        string value = Convert.ToString(typedValue);
                        // For a cell whose text is 25 ms, a line break, then #3, line1 gets 25 ms
                        // and line2 gets #3. RemoveEmptyEntries stops a CR LF pair from producing
                        // an empty entry between them, and any third line is dropped.
                        string[] lines = value.Split(new[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries);
                        line1 += (lines.Length != 0 ? lines[0] : "");
                        line1 += "\t";
                        line2 += (lines.Length > 1 ? lines[1] : "");
                        line2 += "\t";
                    }
                }
                cbText += line1 + "\r\n";
                cbText += line2 + "\r\n";
            }
            // Nothing is placed on the clipboard when no data rows were visited.
            if (cbText.Length > 0)
            {
                Clipboard.SetText(cbText);
            }
        }

        /// <summary>
        /// Full rebuild in a fixed order. Both tables are emptied and the summary view's columns
        /// recreated, then the summary dictionary is filled from the holes and turned into rows.
        /// Next, consumption items and hole summary rows go into the main table. RefreshGrid runs
        /// last because AddData may have added Data columns that SetupGrid must mirror.
        /// </summary>
        private void UpdateConsumption()
        {
            SetupDataTable();

            CreateSummaryDataTable();
            CreateSummaryViewTable();
            CalculateTotalsForHoleType();
            BuildDataTable();

            // Each value either creates a row or adds cells to a row it matches.
            foreach (var ci in _ViewDataOwner.Consumption.Consumption)
            {
                AddRow(ci.Value);
            }

            // Hole counts go in after the items, under the last-ranked group.
            AddHoleSummaryRows();
            RefreshGrid();
        }

        /// <summary>
        /// Finds the row for a specific item in the list of quantities, or null if this item is not
        /// found
        /// </summary>
        private DataRow FindRow(string group, string caption)
        {
            // Linear scan that returns the first match, so among rows sharing group and name only
            // the earliest is ever found.
            foreach (DataRow row in _DataTable.Rows)
            {
                if (((string)row[(int)ColNum.Group]) == group
                    && ((string)row[(int)ColNum.Name]) == caption)
                {
                    return row;
                }
            }
            return null;
        }

        /// <summary>
        /// Finds the row for a specific item in the list of quantities, or null if this item is not
        /// found (with delay matching)
        /// </summary>
        private DataRow FindRow(string group, string caption, string delayStr)
        {
            // Also compares Data0, the Delay column, with delayStr, so items of one name with
            // different delay text get separate rows.
            foreach (DataRow row in _DataTable.Rows)
            {
                if (((string)row[(int)ColNum.Group]) == group
                    && ((string)row[(int)ColNum.Name]) == caption
                    && ((string)row[3]) == delayStr)
                {
                    return row;
                }
            }
            return null;
        }

        /// <summary>
        /// Turns one consumption item into a new row or into cells of an existing one, choosing the
        /// branch by resource type: initiating systems, explosives, drilling (null resource), then
        /// custom and extra resources under Other. Any other resource type adds nothing. sort stays
        /// 0 except for initiating systems.
        /// </summary>
        private void AddRow(ConsumptionItem con)
        {
            DataRow row;

            double sort = 0;
            if (con.Resource is ISResource res)    // Is this an initiating system?
            {
                // Nominal time with no decimals, then the delay number on a second line; Nom1 25
                // and DelayNum 3 give 25 ms followed by #3.
                string delayStr = res.Nom1.ToString("f0") + " ms\r\n#" + res.DelayNum;
                if (res.TieType == 14)
                {
                    // SULFIX has different use of delay nums rules
                    delayStr = res.Nom1.ToString("f0") + " ms\r\n#" + res.Abbrev;
                }
                // TryParse leaves sort at 0 when DelayNum is not a number.
                double.TryParse(res.DelayNum, out sort);

                // This is where trunklines etc all group together, items use delay matches appended to their name, others use just name
                if (res.TieType == 1
                    || res.TieType == 2
                    || res.TieType == 3
                    || res.TieType == 4
                    || res.TieType == 9
                    || res.TieType == 14)
                {
                    // Tie types 1, 2, 3, 4, 9 and 14 get one row per delay text; every other tie
                    // type shares one row per name.
                    row = FindRow(Properties.strResources.stInitiatingSystems, res.Name, delayStr);
                }
                else
                {
                    row = FindRow(Properties.strResources.stInitiatingSystems, res.Name);
                }

                // A new row has DBNull in every Data column, which AddData(-1) relies on to find
                // the first free column.
                if (row == null)
                {
                    row = _DataTable.NewRow();
                    row[(int)ColNum.Group] = Properties.strResources.stInitiatingSystems;
                    row[(int)ColNum.Name] = res.Name;
                    row[(int)ColNum.Sort] = sort;
                    _DataTable.Rows.Add(row);
                }

                // Length and ICI code are written to the Delay column, replacing any earlier value
                // in it on a shared row.
                if (con.Type == RMConsumptionType.TYPE_IND_TUBE)
                {
                    AddData(row, (int)ColNum.Delay, UnitsMgr.DisplayStrWithUnits(con.Quantity, UnitType.Length, "f1") + "\r\n" + res.ICICode);
                }
                else if (con.Type == RMConsumptionType.TYPE_TRUNKLINE)
                {
                    if (res.TieType == 1
                        || res.TieType == 2
                        || res.TieType == 3
                        || res.TieType == 4
                        || res.TieType == 13
                        || res.TieType == 14)
                    {
                        // Tie type 13 gets no delay text, so on a new row its quantity lands in
                        // Data0.
                        if (res.TieType != 13)
                        {
                            AddData(row, (int)ColNum.Delay, delayStr);
                        }
                        // Count followed by the unit length in brackets, for example 12 and then
                        // the formatted length.
                        string sQty = con.IntQuantity.ToString() + " (" + UnitsMgr.DisplayStrWithUnits(res.UnitLength, UnitType.Length, "f1") + ")";
                        if (res.TieType == 14)
                        {
                            // SULFIX cross connector uses 'u' suffix which isn't allowed by the loader
                            sQty = con.IntQuantity.ToString();
                        }
                        if (con.Error)
                        {
                            // Note that we can't get here for a transit booster or SULFIX, as they have an error value of -1
                            sQty = sQty + " +";
                        }
                        // -1 picks the first empty column, so each further item matched to this
                        // row moves one column right. On a new tie type 1 row, Data0 holds the
                        // delay and the quantity lands in Data1.
                        AddData(row, -1, sQty + "\r\n" + res.ICICode);
                    }
                    else
                    {
                        // Other tie types write the Delay and Non_Delay columns directly,
                        // replacing earlier values on a shared row.
                        AddData(row, (int)ColNum.Delay, res.Nom1.ToString("f0") + " ms\r\n#" + res.DelayNum);
                        AddData(row, (int)ColNum.Non_Delay, con.Quantity.ToString() + " " + Properties.strResources.stItems + "\r\n" + res.ICICode);
                    }
                }
            }
            else if (con.Resource is ExplResource res2)   // Is this an explosive?
            {
                if (res2.GetRID().Equals(ExplResource.RID_AIR))
                {
                    return; // Ignore air
                }

                // Primers are listed under initiating systems, all other explosives under
                // explosives.
                string group = (res2.Primer ? Properties.strResources.stInitiatingSystems : Properties.strResources.stExplosives);

                // Explosive items never look up an existing row, so every item gets a row of its
                // own.
                row = _DataTable.NewRow();
                row[(int)ColNum.Group] = group;
                row[(int)ColNum.Name] = res2.PackName;
                row[(int)ColNum.Sort] = sort;
                _DataTable.Rows.Add(row);

                if (con.Type == RMConsumptionType.TYPE_PACKAGED)
                {
                    AddData(row, (int)ColNum.Delay, Properties.strResources.stPackaged);
                    AddData(row, (int)ColNum.Non_Delay, con.Quantity + " " + Properties.strResources.stItems + "\r\n" + res2.ICICode);
                    // Index 5 is Data2; if the table ends before it, AddData appends one column
                    // and writes into that new last column.
                    AddData(row, 5, UnitsMgr.DisplayStrWithUnits(con.PackWeight, UnitType.MassPerDistance, "f2"));
                }
                else if (con.Type == RMConsumptionType.TYPE_BULK_ANFO)
                {
                    AddData(row, (int)ColNum.Delay, res2.Density.ToString("f2") + " g/cc" + "\r\n" + Properties.strResources.stBulk);
                    AddData(row, (int)ColNum.Non_Delay, UnitsMgr.DisplayStrWithUnits(con.Quantity, UnitType.Mass, "f1") + "\r\n" + res2.ICICode);
                }
                else if (con.Type == RMConsumptionType.TYPE_REEL_OFF)
                {
                    AddData(row, (int)ColNum.Delay, Properties.strResources.stReelOff);
                    AddData(row, (int)ColNum.Non_Delay, UnitsMgr.DisplayStrWithUnits(con.Quantity, UnitType.Length, "f1") + "\r\n" + res2.ICICode);
                }
                else if (con.Type == RMConsumptionType.TYPE_BULK_EMULSION)
                {
                    AddData(row, (int)ColNum.Delay, Properties.strResources.stBulk);
                    AddData(row, (int)ColNum.Non_Delay, UnitsMgr.DisplayStrWithUnits(con.Quantity, UnitType.Volume, "f1") + "\r\n" + res2.ICICode);
                }
            }
            else if (con.Resource == null)
            {
                // No resource class for drilling
                row = FindRow(Properties.strResources.stDrilling, RMLibrary.Properties.StrResources.stDrill, con.DrillDiameter.ToString("f3"));
                if (row == null)
                {
                    row = _DataTable.NewRow();
                    row[(int)ColNum.Group] = Properties.strResources.stDrilling;
                    row[(int)ColNum.Name] = RMLibrary.Properties.StrResources.stDrill;
                    row[(int)ColNum.Sort] = sort;
                    _DataTable.Rows.Add(row);
                }
                AddData(row, (int)ColNum.Delay, UnitsMgr.DisplayStrWithUnits(con.DrillDiameter, UnitType.Diameter, UIEditControlsMgr.UINumberFormat("DIAMETER")));
                AddData(row, (int)ColNum.Non_Delay, UnitsMgr.DisplayStrWithUnits(con.Quantity, UnitType.Length, "f1"));
            }
            else if (con.Resource is CustomResource res3)
            {
                // Custom and extra items with the same name share one row, and each later item
                // overwrites its Delay and Non_Delay cells rather than adding to them.
                row = FindRow(Properties.strResources.stOther, res3.Name);
                if (row == null)
                {
                    row = _DataTable.NewRow();
                    row[(int)ColNum.Group] = Properties.strResources.stOther;
                    row[(int)ColNum.Name] = res3.Name;
                    row[(int)ColNum.Sort] = sort;
                    _DataTable.Rows.Add(row);
                }
                AddData(row, (int)ColNum.Delay, Properties.strResources.stItems);
                AddData(row, (int)ColNum.Non_Delay, con.Quantity.ToString());
            }
            else if (con.Resource is ExtraResource res4)
            {
                // Same row matching and overwrite behaviour as the custom resource branch above.
                row = FindRow(Properties.strResources.stOther, res4.Name);
                if (row == null)
                {
                    row = _DataTable.NewRow();
                    row[(int)ColNum.Group] = Properties.strResources.stOther;
                    row[(int)ColNum.Name] = res4.Name;
                    row[(int)ColNum.Sort] = sort;
                    _DataTable.Rows.Add(row);
                }
                AddData(row, (int)ColNum.Delay, Properties.strResources.stItems);
                AddData(row, (int)ColNum.Non_Delay, con.Quantity.ToString());
            }
        }

        /// <summary>
        /// One row per entry of CountHolesByType under the hole-types group, named from
        /// HoleTypeNames at the same index. The comparers do not order this group by name.
        /// </summary>
        private void AddHoleTypeCountRows()
        {
            int[] holeCounts = _ViewDataOwner.CountHolesByType();
            for (int ii = 0; ii < holeCounts.Length; ii++)
            {
                AddRow(Properties.strResources.stHoleTypes, BlastContext.Context.HoleTypeNames[ii], holeCounts[ii].ToString());
            }
        }

        /// <summary>
        /// Six rows in the hole-summary group. Other is blasted minus full, so 40 blasted and 35
        /// full give 5.
        /// </summary>
        private void AddHoleSummaryRows()
        {
            var holeCountsMap = _ViewDataOwner.CountHoles();
            AddRow(Properties.strResources.stHoleSummary, Properties.strResources.stTotalHoles, holeCountsMap[CountHoleTypes.Total].ToString());
            AddRow(Properties.strResources.stHoleSummary, Properties.strResources.stEBSFullTitle, holeCountsMap[CountHoleTypes.Full].ToString());
            AddRow(Properties.strResources.stHoleSummary, Properties.strResources.stOther, (holeCountsMap[CountHoleTypes.Blasted] - holeCountsMap[CountHoleTypes.Full]).ToString());
            AddRow(Properties.strResources.stHoleSummary, Properties.strResources.stDummy, holeCountsMap[CountHoleTypes.Dummy].ToString());
            AddRow(Properties.strResources.stHoleSummary, Properties.strResources.stMisfire, holeCountsMap[CountHoleTypes.Misfire].ToString());
            AddRow(Properties.strResources.stHoleSummary, Properties.strResources.stNotConnected, holeCountsMap[CountHoleTypes.Unconnected].ToString());
        }

        /// <summary>
        /// Single-value row: the value goes in Data0, the Delay column.
        /// </summary>
        private void AddRow(string group, string name, string data)
        {
            DataRow row = _DataTable.NewRow();
            row[(int)ColNum.Group] = group;
            row[(int)ColNum.Name] = name;
            row[(int)ColNum.Sort] = 0;      // Set as 0 so it's sorted first
            row[(int)ColNum.Delay] = data;
            _DataTable.Rows.Add(row);
        }

        /// <summary>
        /// Adds a piece of data to an existing row
        /// </summary>
        /// <param name="colNum">Column number, but -1 indicates add to the end (null row data only)</param>
        private void AddData(DataRow row, int colNum, string data)
        {
            // -1 means use the first DBNull column. Scanning from index 0 still lands on a Data
            // column because Group, Name and Sort are set on every row before AddData.
            if (colNum == -1)
            {
                for (int ii = 0; ii < _DataTable.Columns.Count; ii++)
                {
                    if (row[ii] == DBNull.Value)
                    {
                        colNum = ii;
                        break;
                    }
                }
            }
            // When no free column was found, or colNum is past the end, exactly one column is
            // appended and used. Asking for index 5 on a 4-column table writes into the new index
            // 4, named Data1 because the count of 4 minus 3 gives 1.
            if (colNum > _DataTable.Columns.Count - 1 || colNum == -1)
            {
                // Add a new column
                AddDataTableColumn(_DataTable, "Data" + (_DataTable.Columns.Count - 3).ToString(), Type.GetType("System.String"));
                colNum = _DataTable.Columns.Count - 1;
            }
            row[colNum] = data;
        }

        /// <summary>
        /// Positions of the first five columns in both tables; Delay is Data0 and Non_Delay is
        /// Data1.
        /// </summary>
        enum ColNum
        {
            Group = 0,
            Name,
            Sort,
            Delay,
            Non_Delay
        }
        #endregion

        #region Notification interface implementation .................................................

        /// <summary>
        /// A preferences change rebuilds everything so all cell text, which is formatted through
        /// UnitsMgr and UIEditControlsMgr, is produced again.
        /// </summary>
        public void Notification(NotificationMessage anObject)
        {
            if (anObject is NotifyPreferencesUpdated)
            {
                UpdateConsumption();
                return;
            }

            if (anObject is NotificationCultureChanged)
            {
                // Need to specifically reset the text in this window
                ComponentResourceManager resources = new(GetType());
                resources.ApplyResources(this, "$this");   // To update this window's title
                LocalizationMgr.RefreshControlResources(resources, this);
                // Headers are refilled before the rebuild because the comparers look up the newly
                // localized group titles.
                PopulateGroupHeaders();
                UpdateConsumption();
            }
        }
        #endregion

        #region IFloatingWindow implementation ........................................................
        /// <summary>
        /// The getter always returns the localized resource title; the setter only changes the
        /// window Text.
        /// </summary>
        public string Caption
        {
            get { return Properties.strResources.stQuantitiesCalculation; }
            set { Text = value; }
        }
        public string SubCaption { get { return ""; } }

        public System.Drawing.Bitmap SmallImage { get { return Properties.Resources.OR2746_Icons_16x16_Quantities; } }
        public System.Drawing.Bitmap LargeImage { get { return Properties.Resources.OR2746_Icons_32x32_Quantities; } }

        /// <summary>
        /// Setting the flag before Close makes FormClosing take the unregister path instead of
        /// hiding.
        /// </summary>
        public void ForceClose()
        {
            _ForcedClose = true;
            Close();
        }
        #endregion

        /// <summary>
        /// Fixed default identifier; the UniqueID setter can replace it.
        /// </summary>
        private string _UniqueID = "QUANTITIES_CALCULATION";

        #region IView implementation ..................................................................
        public string UniqueID
        {
            get { return _UniqueID; }
            set { _UniqueID = value; }
        }

        public IEntityOwner DataOwner { get { return _ViewDataOwner; } set { _ViewDataOwner = value as Classes.SPUGBlast; } }

        /// <summary>
        /// No tool manager is provided and assignments are discarded.
        /// </summary>
        public ToolManager ToolManager { get { return null; } set { } }

        /// <summary>
        /// Only a quantities invalidation triggers a rebuild; every other flag in the mask is
        /// ignored.
        /// </summary>
        public void Update(IInvalidationSet mask)
        {
            if (mask.IsInvalid(SPInvalidationSet.INVLD_QUANTITIES))
            {
                UpdateConsumption();  // If update is required then that's all we need to do
                return;
            }
        }

        /// <summary>
        /// Redraws from the current tables without recomputing them.
        /// </summary>
        public void RefreshView()
        {
            RefreshGrid();
        }
        #endregion

        /// <summary>
        /// Adds the blast footer to each printed or previewed page of whichever grid is linked.
        /// </summary>
        private void printableComponentLink1_CreateReportFooterArea(object sender, CreateAreaEventArgs e)
        {
            BlastPrintManager.CreateReportFooter(e.Graph, _ViewDataOwner);
        }

        /// <summary>
        /// The summary grid is bound each time tab 1 is selected, so it has no data source until
        /// the user first opens that tab. From then on, RefreshGrid also reloads it.
        /// </summary>
        private void tabCtrlQuantities_Selected(object sender, TabPageEventArgs e)
        {
            if (e.PageIndex == 1)
            {
                // Summary by hole type
                gridControlSummary.DataSource = _SummaryDataTable;
                gridControlSummary.RefreshDataSource();
                gridControlSummary.Refresh();
            }
        }

        #region IFormTranslationCheck implementation ..................................................
        /// <summary>
        /// Reports one view and marks the form as a translation check, which makes Load and
        /// FormClosing skip their normal work.
        /// </summary>
        public int GetNumTranslationViews()
        {
            _TransCheck = true;
            return 1;
        }

        /// <summary>
        /// The view index is not used; the form is simply shown.
        /// </summary>
        public void ShowTranslationView(int view)
        {
            Show();
        }
        #endregion

        /// <summary>
        /// One record per hole type in id order, 0 to MAX_HOLE_TYPES - 1, all for the same item and
        /// section. BuildDataTable relies on that order to place each record in the Data column of
        /// the same number.
        /// </summary>
        private List<HoleTypeSummaryRecord> CreateHoleTypeSummaryTable(string item, string section, UnitType unitType)
        {
            List<HoleTypeSummaryRecord> info = new List<HoleTypeSummaryRecord>();

            for (int ii = 0; ii < CDDefinitions.MAX_HOLE_TYPES; ii++)
            {
                info.Add(new HoleTypeSummaryRecord
                {
                    holeTypeId = ii,
                    holeTypeName = BlastContext.Context.HoleTypeNames[ii],
                    itemName = item,
                    section = section,
                    unitType = unitType
                });
            }

            return info;
        }


        /// <summary>
        /// Same column layout as SetupGrid, but the Data columns are fixed at one per hole type,
        /// captioned with the hole-type name and bound to Data0, Data1 and so on, matching
        /// CreateSummaryDataTable.
        /// </summary>
        private void CreateSummaryViewTable()
        {
            gridViewSummary.BeginUpdate();

            // MainView is gridViewSummary, as set in InitializeComponent.
            GridView view = (GridView)gridControlSummary.MainView;


            view.Columns.Clear();

            GridColumn g = new()
            {
                Caption = "Group",
                FieldName = "Group",
                Visible = false,
                SortMode = DevExpress.XtraGrid.ColumnSortMode.Custom,
                SortOrder = DevExpress.Data.ColumnSortOrder.Ascending,
                GroupIndex = 0,
            };
            view.Columns.Add(g);

            g = new GridColumn()
            {
                Caption = "Name",
                FieldName = "Name",
                ColumnEdit = repositoryItemMemoEdit2,
                Visible = true,
                VisibleIndex = 0,
                Width = 200
            };
            g.AppearanceCell.Options.UseTextOptions = true;
            g.AppearanceCell.TextOptions.VAlignment = DevExpress.Utils.VertAlignment.Top;
            view.Columns.Add(g);

            g = new GridColumn()
            {
                Caption = "Sort",
                FieldName = "Sort",
                Visible = false,
                SortOrder = DevExpress.Data.ColumnSortOrder.Ascending,
            };

            view.Columns.Add(g);

            for (int ii = 0; ii < CDDefinitions.MAX_HOLE_TYPES; ii++)
            {
                var label = BlastContext.Context.HoleTypeNames[ii];
                g = new()
                {
                    Caption = label,
                    FieldName = $"Data{ii}",
                    ColumnEdit = repositoryItemMemoEdit2,
                    Visible = true,
                    VisibleIndex = ii,
                    Width = 100
                };
                g.AppearanceCell.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
                g.AppearanceCell.TextOptions.VAlignment = DevExpress.Utils.VertAlignment.Top;
                g.AppearanceCell.Options.UseTextOptions = true;
                view.Columns.Add(g);
            }

            gridViewSummary.EndUpdate();

            gridViewSummary.SortInfo.AddRange(new GridColumnSortInfo[]
            {
                new GridColumnSortInfo(gridViewSummary.Columns[0], DevExpress.Data.ColumnSortOrder.Ascending),
                new GridColumnSortInfo(gridViewSummary.Columns[2], DevExpress.Data.ColumnSortOrder.Ascending),
            });

            // Removing before adding keeps exactly one subscription across repeated rebuilds.
            gridViewSummary.CustomColumnSort -= gridViewSummary_CustomColumnSort;
            gridViewSummary.CustomColumnSort += gridViewSummary_CustomColumnSort;
        }

        /// <summary>
        /// Fills _summaryInfo from every hole, keyed by item: displayed diameter text for drilling,
        /// explosive RID per deck, and RIDs for initiation point selectors, primers and Drx. The
        /// first item of each section also inserts a heading entry under drillHoleType, expHoleType
        /// or isType, which BuildDataTable turns into the row of hole-type names.
        /// </summary>
        private void CalculateTotalsForHoleType()
        {
            _summaryInfo.Clear();
            var holes = _ViewDataOwner.Holes();
            foreach (var hole in holes)
            {
                var deckingList = hole.Loading.Decks;
                var holeType = hole.HoleType;

                #region drill calculation
                // Holes whose diameters display as the same text share one drilling entry.
                var key1 = UnitsMgr.DisplayStrWithUnits(hole.Diameter, UnitType.Diameter, UIEditControlsMgr.UINumberFormat("DIAMETER"));
                // if there isn't a holeType record yet, create one for it
                if (!_summaryInfo.ContainsKey(key1))
                {
                    if (!_summaryInfo.ContainsKey("drillHoleType"))
                    {
                        // just add one record in system, although they are same at beginning, but later they 
                        // will have different holetype system and count
                        var drillTable = CreateHoleTypeSummaryTable("drillHoleType", Properties.strResources.stDrilling, UnitType.Length);
                        _summaryInfo.Add("drillHoleType", drillTable);
                    }

                    var holeTypeTable = CreateHoleTypeSummaryTable(key1, Properties.strResources.stDrilling, UnitType.Length);
                    _summaryInfo.Add(key1, holeTypeTable);
                }

                // Each hole adds 1 to numHoles and its length to quantity for its hole type. Two
                // type 0 holes at one diameter, 10 and 12 long, give 2 and 22. Only hole types 0
                // to MAX_HOLE_TYPES - 1 have records.
                var summaryInfoLength = _summaryInfo[key1].
                    Find(x => x.holeTypeId == holeType);

                summaryInfoLength.section = Properties.strResources.stDrilling;
                summaryInfoLength.numHoles += 1;
                summaryInfoLength.quantity += hole.Length;


                #endregion

                #region explosive calculation
                foreach (var decking in deckingList)
                {
                    // Air decks are skipped, so they never create an explosive entry.
                    var key = decking.ExplosiveRID;
                    if (!string.Equals(key, ExplResource.RID_AIR))
                    {
                        var weight = decking.ExplWeight();
                        // if there isn't a holeType record yet, create one for it
                        if (!_summaryInfo.ContainsKey(key))
                        {
                            if (!_summaryInfo.ContainsKey("expHoleType"))
                            {
                                var explTable = CreateHoleTypeSummaryTable("expHoleType", Properties.strResources.stExplosives, UnitType.MassPerDistance);
                                _summaryInfo.Add("expHoleType", explTable);
                            }

                            var table = CreateHoleTypeSummaryTable(decking.Explosive.Name, Properties.strResources.stExplosives, UnitType.MassPerDistance);
                            _summaryInfo.Add(key, table);
                        }

                        var summaryRecord = _summaryInfo[key].
                            Find(x => x.holeTypeId == holeType);
                        summaryRecord.section = Properties.strResources.stExplosives;
                        // numHoles grows once per deck, so a hole with two decks of one explosive
                        // adds 2.
                        summaryRecord.numHoles += 1;
                        summaryRecord.quantity += weight;
                    }
                }
                #endregion
                #region IS calculation
                var initPoints = hole.Loading.InitPoints;
                foreach (var point in initPoints)
                {
                    // Items are keyed by the selector's XRID and labelled with its abbreviation.
                    var key = point.Selector.XRID;
                    // if there isn't a holeType record yet, create one for it
                    if (!_summaryInfo.ContainsKey(key))
                    {
                        if (!_summaryInfo.ContainsKey("isType"))
                        {
                            var initTable = CreateHoleTypeSummaryTable("isType", Properties.strResources.stInitiatingSystems, UnitType.Unitless);
                            _summaryInfo.Add("isType", initTable);
                        }

                        var table = CreateHoleTypeSummaryTable(point.Selector.Abbreviation, Properties.strResources.stInitiatingSystems, UnitType.Unitless);
                        _summaryInfo.Add(key, table);
                    }
                    var summaryInfo = _summaryInfo[key].
                        Find(x => x.holeTypeId == holeType);
                    summaryInfo.section = Properties.strResources.stInitiatingSystems;
                    summaryInfo.numHoles += 1;
                    // Each initiation point counts as one unit of its selector item.
                    summaryInfo.quantity += 1;

                    // A primer adds PrimerCount units to its own entry, keyed by the primer's RID.
                    if (point.Primer != null)
                    {
                        var primerRid = point.Primer.GetRID();
                        if (!_summaryInfo.ContainsKey(primerRid))
                        {
                            // if there isn't a holeType record yet, create one for it

                            if (!_summaryInfo.ContainsKey("isType"))
                            {
                                // just add one record in system, although they are same at beginning, but later they 
                                // will have different holetype system and count
                                var initTable = CreateHoleTypeSummaryTable("isType", Properties.strResources.stInitiatingSystems, UnitType.Unitless);
                                _summaryInfo.Add("isType", initTable);
                            }

                            var table = CreateHoleTypeSummaryTable(point.Primer.PackName, Properties.strResources.stInitiatingSystems, UnitType.Unitless);
                            _summaryInfo.Add(primerRid, table);
                        }
                        summaryInfo = _summaryInfo[primerRid].
                            Find(x => x.holeTypeId == holeType);

                        summaryInfo.section = Properties.strResources.stInitiatingSystems;
                        summaryInfo.numHoles += 1;
                        summaryInfo.quantity += point.PrimerCount;
                    }

                    if (point.Drx != null)
                    {
                        var drxRid = point.Drx.GetRID();
                        if (!_summaryInfo.ContainsKey(drxRid))
                        {
                            // if there isn't a holeType record yet, create one for it

                            if (!_summaryInfo.ContainsKey("isType"))
                            {
                                // just add one record in system, although they are same at beginning, but later they 
                                // will have different holetype system and count
                                var initTable = CreateHoleTypeSummaryTable("isType", Properties.strResources.stInitiatingSystems, UnitType.Unitless);
                                _summaryInfo.Add("isType", initTable);
                            }

                            var table = CreateHoleTypeSummaryTable(point.Drx.PackName, Properties.strResources.stInitiatingSystems, UnitType.Unitless);
                            _summaryInfo.Add(drxRid, table);
                        }
                        summaryInfo = _summaryInfo[drxRid].
                            Find(x => x.holeTypeId == holeType);

                        summaryInfo.section = Properties.strResources.stInitiatingSystems;
                        summaryInfo.numHoles += 1;
                        summaryInfo.quantity += point.PrimerCount;
                    }


                }
                #endregion
            }

        }

        /// <summary>
        /// Rebuilt by CreateSummaryDataTable and BuildDataTable; bound to the summary grid in
        /// tabCtrlQuantities_Selected.
        /// </summary>
        private DataTable _SummaryDataTable = new DataTable();

        private void CreateSummaryDataTable()
        {
            // Three base columns as in the main table, then one Data column per hole type, so this
            // table's width is fixed and AddData never widens it.
            _SummaryDataTable.BeginInit();
            _SummaryDataTable.Columns.Clear();
            _SummaryDataTable.Rows.Clear();

            AddDataTableColumn(_SummaryDataTable, "Group", Type.GetType("System.String"));
            AddDataTableColumn(_SummaryDataTable, "Name", Type.GetType("System.String"));
            AddDataTableColumn(_SummaryDataTable, "Sort", Type.GetType("System.Double"));
            for (int ii = 0; ii < CDDefinitions.MAX_HOLE_TYPES; ii++)
            {
                AddDataTableColumnForHoleType(_SummaryDataTable, ii, Type.GetType("System.String"));
            }

            _SummaryDataTable.EndInit();
        }


        /// <summary>
        /// Field name is Data plus the id, so id 2 gives Data2; the caption is the hole-type name.
        /// </summary>
        private void AddDataTableColumnForHoleType(DataTable data, int holeTypeID, Type type)
        {
            DataColumn col = new($"Data{holeTypeID}", type)
            {
                Caption = BlastContext.Context.HoleTypeNames[holeTypeID]
            };
            data.Columns.Add(col);
        }


        /// <summary>
        /// Writes one summary row per dictionary entry, with its cells filled in hole-type order
        /// starting at Data0.
        /// </summary>
        private void BuildDataTable()
        {
            _SummaryDataTable.Clear();
            foreach (var entry in _summaryInfo)
            {
                DataRow row = _SummaryDataTable.NewRow();
                // All records in one list share a section, so the first stands for the whole row.
                row[(int)ColNum.Group] = entry.Value[0].section; // section for the row
                // Heading rows get an empty Name, which sorts before item names under the group
                // comparer, and their cells hold the hole-type names. Because InitializeComponent
                // hides column headers, these rows label the columns.
                if (entry.Key == "expHoleType" || entry.Key == "drillHoleType" || entry.Key == "isType")
                {
                    row[(int)ColNum.Name] = "";
                    row[(int)ColNum.Sort] = 0;
                    int col = (int)ColNum.Sort;
                    foreach (var data in entry.Value)
                    {
                        col++;
                        row[col] = data.holeTypeName;
                    };
                }
                else
                {
                    row[(int)ColNum.Name] = entry.Value[0].itemName;
                    row[(int)ColNum.Sort] = 0;
                    int col = (int)ColNum.Sort;
                    foreach (var data in entry.Value)
                    {
                        col++;
                        // Empty for hole types with no count, otherwise the count and quantity on
                        // two lines, for example 3 above the formatted quantity.
                        row[col] = data.numHoles == 0 ? null : $"{data.numHoles}\n{data.DisplayQuantity}";
                    };
                }

                _SummaryDataTable.Rows.Add(row);
            }
        }

        /// <summary>
        /// Item key to per-hole-type records; cleared at the start of each
        /// CalculateTotalsForHoleType.
        /// </summary>
        private Dictionary<string, List<HoleTypeSummaryRecord>> _summaryInfo = new();

        /// <summary>
        /// Same ranking as gridViewQuantities_CustomColumnSort, but over _SummaryDataTable and
        /// _SummaryGroupHeaders, which only know drilling, explosives and initiating systems.
        /// </summary>
        private void gridViewSummary_CustomColumnSort(object sender, CustomColumnSortEventArgs e)
        {
            if (e.Column == gridViewSummary.Columns[0])
            {
                DataRow row1 = _SummaryDataTable.Rows[e.ListSourceRowIndex1];
                DataRow row2 = _SummaryDataTable.Rows[e.ListSourceRowIndex2];
                string group1 = (string)row1[0];
                string group2 = (string)row2[0];
                int index1 = _SummaryGroupHeaders[group1];
                int index2 = _SummaryGroupHeaders[group2];

                e.Result = index1.CompareTo(index2);
                // Need to sort by name within the group
                // ... except for hole summary, which is sorted by column-heading order
                if (e.Result == 0 && group1 != Properties.strResources.stHoleTypes)
                {
                    string name1 = (string)row1[1];
                    string name2 = (string)row2[1];
                    e.Result = name1.CompareTo(name2);
                }
                e.Handled = true;
            }
        }
    }
}
