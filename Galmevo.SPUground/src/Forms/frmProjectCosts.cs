/*
 * Shows the costs of a blast's consumption items in a grouped, read-only grid, with
 * copy-to-clipboard and print preview. When Update receives a quantities invalidation, UpdateCosts
 * refills _DataTable: it resets the columns, turns each consumption entry into a row through
 * AddRow, adds up per-category totals, and appends per-volume summary rows. RefreshGrid then
 * rebuilds the grid columns. Groups are ordered by the custom sort handler, which looks up
 * _GroupHeaders, so Load must fill that dictionary before rows are sorted. A user close only hides
 * the form; ForceClose or any other close reason lets it close and unregister.
 */
using System;
using System.Data;
using System.ComponentModel;
using System.Windows.Forms;
using System.Collections.Generic;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Columns;
using DevExpress.Data;
using DevExpress.XtraGrid.Views.Grid;
using Galmevo.EVLibrary;
using Galmevo.RMLibrary;
using QuateLio;
using Galmevo.SPUground.Classes;
using Galmevo.SPUground.Properties;
using SHOTPlus.Services;
using Galmevo.SPUground.Printing;
using Calnoza.WinForms;
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraEditors.Repository;
using DevExpress.Drawing.Printing;
using DevExpress.XtraPrinting;

namespace Galmevo.SPUground.Forms
{
	public class frmProjectCosts : DevExpress.XtraEditors.XtraForm, IFloatingWindow, IDataView, INotifyObserver, IFormTranslationCheck
	{
		/// <summary>
		/// Blast whose consumption is listed, set through ViewDataOwner or DataOwner; UpdateCosts
		/// and the print footer read it without a null check, so it must be set before the first
		/// quantities update.
		/// </summary>
		private SPUGBlast _ViewDataOwner;
		public SPUGBlast ViewDataOwner
		{
			get { return _ViewDataOwner; }
			set { _ViewDataOwner = value; }
		}
		/// <summary>
		/// Read-only alias of _ViewDataOwner, used only when the blast volume is calculated.
		/// </summary>
		private SPUGBlast _Blast
		{
			get { return _ViewDataOwner; }
		}
		string _UniqueID = "PROJECT_COSTS";
		/// <summary>
		/// Set only by ForceClose, so that FormClosing lets a user-initiated close go through
		/// instead of hiding the form.
		/// </summary>
		bool _ForcedClose = false;
		/// <summary>
		/// The grid's data source, bound once in Load; SetupDataTable clears its columns and rows
		/// in place, so the binding keeps pointing at the same instance.
		/// </summary>
		DataTable _DataTable = new DataTable();
		/// <summary>
		/// Maps each group caption to its display rank, 0 to 3, for the custom group sort; Add
		/// throws if two of the resource captions are equal, and any group caption missing here
		/// makes the sort throw KeyNotFoundException.
		/// </summary>
		Dictionary<string, int> _GroupHeaders = new Dictionary<string, int>();
		/// <summary>
		/// Set by GetNumTranslationViews; once true, Load and FormClosing return at once, so no
		/// observer is registered and no UI prefs are saved.
		/// </summary>
		bool _TransCheck;
		UserInterfacePrefsMgr _UIPrefs;
		/// <summary>
		/// Running totals reset by UpdateCosts and raised by AddRow(ConsumptionItem); the IS and
		/// explosive totals feed the first summary row, and all three feed the second.
		/// </summary>
		double totalISCost;
		double totalExplCost;
		double totalOtherCost;
		private DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit repositoryItemSpinEdit1;

		/// <summary>
		/// UI prefs are created after InitializeComponent because the manager is given the finished
		/// form.
		/// </summary>
		public frmProjectCosts()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			// Setup old-style UI prefs capture for this form.
			_UIPrefs = new UserInterfacePrefsMgr(this);
		}

		/// <summary>
		/// The data viewer of this window
		/// </summary>
		public IDataView DataViewer
		{
			get { return this; }
		}

        /// <summary>
        /// A user close is turned into a hide, so the form, its data and its observer registration
        /// survive and it can be shown again; this path assumes Owner is set.
        /// </summary>
        private void frmProjectCosts_FormClosing(object sender, FormClosingEventArgs e)
		{
			if (_TransCheck)
				return;

			// Continue with UI prefs save
			_UIPrefs.Save();
			
			// Only a non-user close reason, or a close after ForceClose, reaches the unregister
			// branch.
			if (e.CloseReason == CloseReason.UserClosing && !_ForcedClose)
			{
				e.Cancel = true;
				this.Hide();
				this.Owner.Focus();
			}
			else 
			{
				NotificationMgr.UnRegisterObserver(this);
			}
		}

		/// <summary>
		/// Order matters here: group ranks must exist before RefreshGrid sorts anything. _DataTable
		/// still has no columns at this point, so the grid stays empty until the first quantities
		/// update.
		/// </summary>
		private void frmProjectCosts_Load(object sender, EventArgs e)
		{
			if (_TransCheck)
				return;

			// Register UI prefs.
			_UIPrefs.RememberForm(UIPrefsFormResize.HeightWidth);

			NotificationMgr.RegisterObserver(this);
			Text = Caption;

			// Ranks follow insertion order, so group 4, which holds the per-volume summary rows,
			// sorts last after group 5.
			_GroupHeaders.Add(strResources.stCostGroup1, 0);
			_GroupHeaders.Add(strResources.stCostGroup2, 1);
			_GroupHeaders.Add(strResources.stCostGroup5, 2);
            _GroupHeaders.Add(strResources.stCostGroup4, 3);


            gridIndicators.DataSource = _DataTable;
			RefreshGrid();
		}
        private void frmProjectCosts_Shown(object sender, EventArgs e)
        {
            AnalyticsService.Instance.TrackFormView(this);
        }

        private void mnuMainCopy_ItemClick_1(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            CopyToClipboard();
        }

        /// <summary>
        /// Builds the print document from the grid each time, so the preview reflects the current
        /// rows; the footer comes from printableComponentLink1_CreateReportFooterArea.
        /// </summary>
        private void mnuMainPrint_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            printableComponentLink1.CreateDocument();
            printableComponentLink1.ShowPreview();
        }
        private void UpdateEnableState()
		{
		}

		/// <summary>
		/// Rebuilds the columns in a fixed order: Group 0, Name 1, Sort 2, Data0 to Data2 as 3 to
		/// 5, and Cost 6. The custom sort, SortInfo and CopyToClipboard all depend on these
		/// indexes.
		/// </summary>
		private void SetupGrid()
		{
            gridViewIndicators.BeginUpdate();
            // This also drops the designer's columns, so only the columns built here exist
            // afterwards.
            gridViewIndicators.Columns.Clear();

            GridColumn cGroup = new GridColumn();
            cGroup.Caption = "Group";
            cGroup.FieldName = "Group";
            cGroup.Visible = false;
            // Custom sort mode sends every Group comparison to gridViewQuantities_CustomColumnSort
            // instead of a plain string comparison.
            cGroup.SortMode = DevExpress.XtraGrid.ColumnSortMode.Custom;
            cGroup.SortOrder = ColumnSortOrder.Ascending;
            cGroup.GroupIndex = 0;
            gridViewIndicators.Columns.Add(cGroup);

            GridColumn cName = new GridColumn();
            cName.Caption = "Name";
            cName.FieldName = "Name";
            cName.ColumnEdit = repositoryItemMemoEdit1;
            cName.Visible = true;
            cName.VisibleIndex = 0;
            cName.Width = 200;
			cName.AppearanceCell.Options.UseTextOptions = true;
			cName.AppearanceCell.TextOptions.VAlignment = DevExpress.Utils.VertAlignment.Top;
			gridViewIndicators.Columns.Add(cName);

            GridColumn cSort = new GridColumn();
            cSort.Caption = "Sort";
            cSort.FieldName = "Sort";
            cSort.Visible = false;
            cSort.SortOrder = ColumnSortOrder.Ascending;
            gridViewIndicators.Columns.Add(cSort);

            // Names and indexes come from the running column count. At Count 3 this gives Data0 at
            // visible index 2, then Data1 at 3 and Data2 at 4, and Cost later gets visible index
            // 5.
            for (int i = 0; i < 3; i++)
            {
                GridColumn cData = new GridColumn();
                cData.ColumnEdit = repositoryItemMemoEdit1;
                cData.Caption = "Data" + (gridViewIndicators.Columns.Count - 3).ToString();
                cData.FieldName = "Data" + (gridViewIndicators.Columns.Count - 3).ToString();
                cData.Visible = true;
                cData.VisibleIndex = gridViewIndicators.Columns.Count - 1;
                cData.Width = 100;
				cData.AppearanceCell.Options.UseTextOptions = true;
				cData.AppearanceCell.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
				cData.AppearanceCell.TextOptions.VAlignment = DevExpress.Utils.VertAlignment.Top;
				gridViewIndicators.Columns.Add(cData);
            }

            GridColumn cCost = new GridColumn();
            cCost.Caption = "Cost";
            cCost.FieldName = "Cost";
            cCost.Visible = true;
            cCost.VisibleIndex = gridViewIndicators.Columns.Count - 1;
            cCost.Width = 100;
			cCost.AppearanceCell.Options.UseTextOptions = true;
			cCost.AppearanceCell.TextOptions.VAlignment = DevExpress.Utils.VertAlignment.Top;
			cCost.AppearanceCell.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            cCost.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            // Currency format with two decimals in the current culture, for display only; the
            // stored value stays a double.
            cCost.DisplayFormat.FormatString = "C2";
            gridViewIndicators.Columns.Add(cCost);
            gridViewIndicators.EndUpdate();

            // Sorts by Group, which uses the custom comparer, and then by the hidden Sort column,
            // which holds the IS delay number.
            gridViewIndicators.SortInfo.AddRange(new GridColumnSortInfo[] {
                new GridColumnSortInfo(gridViewIndicators.Columns[0], DevExpress.Data.ColumnSortOrder.Ascending),
                new GridColumnSortInfo(gridViewIndicators.Columns[2], DevExpress.Data.ColumnSortOrder.Ascending) });

            // Removing the handler before adding it keeps exactly one subscription across repeated
            // calls; the first removal also drops the one the designer attached.
            gridViewIndicators.CustomColumnSort -= new CustomColumnSortEventHandler(gridViewQuantities_CustomColumnSort);
            gridViewIndicators.CustomColumnSort += new CustomColumnSortEventHandler(gridViewQuantities_CustomColumnSort);

        }

		/// <summary>
		/// Called from Load, UpdateCosts, Update and RefreshView, so every refresh rebuilds the
		/// columns from scratch.
		/// </summary>
		private void RefreshGrid()
		{
			SetupGrid();

			gridIndicators.ForceInitialize();
            gridIndicators.RefreshDataSource();
			gridIndicators.Refresh();

			// Update any "enabled" buttons etc.
			UpdateEnableState();
		}

		private void AddDataTableColumn(DataTable data, string name, Type type)
		{
			DataColumn c = new DataColumn(name, type);
			c.Caption = name;
			data.Columns.Add(c);
		}

		/// <summary>
		/// Hard-codes the possible columns.
		/// </summary>
		private void SetupDataTable()
		{
			// Column positions must match AddRow, which writes by index 0 to 6, and the custom
			// sort, which reads dr[0] and dr[1].
			_DataTable.BeginInit();
			_DataTable.Columns.Clear();
			_DataTable.Rows.Clear();
			AddDataTableColumn(_DataTable, "Group", Type.GetType("System.String"));
			AddDataTableColumn(_DataTable, "Name", Type.GetType("System.String"));
			AddDataTableColumn(_DataTable, "Sort", Type.GetType("System.Double"));
			AddDataTableColumn(_DataTable, "Data0", Type.GetType("System.String"));
			AddDataTableColumn(_DataTable, "Data1", Type.GetType("System.String"));
            AddDataTableColumn(_DataTable, "Data2", Type.GetType("System.String"));
            AddDataTableColumn(_DataTable, "Cost", Type.GetType("System.Double"));
			_DataTable.EndInit();
		}
        /// <summary>
        /// Compares group ranks, so group 1 comes before group 2, then 5, then 4. Inside one group
        /// it compares Name with culture-aware string comparison, except in the summary group,
        /// where the result stays 0 and the Sort column decides.
        /// </summary>
        private void gridViewQuantities_CustomColumnSort(object sender, CustomColumnSortEventArgs e)
        {
            if (e.Column == gridViewIndicators.Columns[0]) // Group
            {
                // The list-source indexes are used directly on _DataTable.Rows, which relies on
                // the grid being bound to this table.
                DataRow dr1 = _DataTable.Rows[e.ListSourceRowIndex1];
                DataRow dr2 = _DataTable.Rows[e.ListSourceRowIndex2];

                string stGroup1 = (string)dr1[0];
                string stGroup2 = (string)dr2[0];

                int group1 = _GroupHeaders[stGroup1];
                int group2 = _GroupHeaders[stGroup2];

                e.Result = group1.CompareTo(group2);

                if (e.Result == 0 && stGroup1 != strResources.stCostGroup4)
                {
                    string stName1 = (string)dr1[1];
                    string stName2 = (string)dr2[1];

                    e.Result = stName1.CompareTo(stName2);
                }

                e.Handled = true;
            }
        }
        /// <summary>
        /// Walks rows in displayed, sorted order and writes the group caption whenever it changes.
        /// Each row becomes two tab-separated lines: the first line of every cell after Group,
        /// skipping Sort, and then each cell's second line. For example, cells "A" and "B\r\nC"
        /// give "A\tB\t" and then "\tC\t".
        /// </summary>
        private void CopyToClipboard()
        {
            GridView view = gridViewIndicators;

            string clipText = "";

            string prevGroup = "";

            for (int i = 0; i < view.DataRowCount; i++)
            {
                DataRow dr = view.GetDataRow(i);

                string stGroup = (string)dr[0];
                bool newGroup = (stGroup != prevGroup);
                if (newGroup)
                {
                    clipText += stGroup + "\r\n";
                }
                prevGroup = stGroup;

                string stName = "";
                string stData = "";

                for (int j = 1; j < view.Columns.Count; j++)
                {
                    if (j != 2)
                    {
                        object data = view.GetRowCellValue(i, view.Columns[j]);
                        // Cost is read as a raw double, so it is copied without the grid's
                        // currency format.
                        string stPart = Convert.ToString(data);

                        string[] stNameData = stPart.Split(new char[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries);
                        stName += stNameData.Length > 0 ? stNameData[0] : "";
                        stName += "\t";
                        stData += stNameData.Length > 1 ? stNameData[1] : "";
                        stData += "\t";
                    }
                }

                clipText += stName + "\r\n";
                clipText += stData + "\r\n";
            }

            // Clipboard.SetText rejects an empty string, so nothing is copied when the grid has no
            // rows.
            if (clipText.Length > 0)
                Clipboard.SetText(clipText);
        }
        /// <summary>
        /// Rebuilds every row from the blast's current consumption and recomputes the totals from
        /// zero, so repeated calls do not double count.
        /// </summary>
        private void UpdateCosts()
        {
            SetupDataTable();

            totalISCost = 0;
            totalExplCost = 0;
            totalOtherCost = 0;

            // Update consumption list
            foreach (KeyValuePair<string, ConsumptionItem> entry in _ViewDataOwner.Consumption.Consumption)
            {
                AddRow(entry.Value);
            }
            // Per-volume rows are added only for a nonzero hole volume. With explosive 400, IS
            // 100, other 50 and volume 250, they show 2.0 and 2.2.
            double holeVolume, chargeVolume;
            _Blast.CalculateBlastVolume(out holeVolume, out chargeVolume);
            if (holeVolume != 0)
            {
                AddRow(strResources.stCostGroup4, strResources.stCostTitle3, 0, "", "", "", (totalExplCost + totalISCost) / holeVolume);
                AddRow(strResources.stCostGroup4, strResources.stCostTitle5, 0, "", "", "", (totalExplCost + totalISCost + totalOtherCost) / holeVolume);
            }
            RefreshGrid();
        }
        /// <summary>
        /// Picks the group and the three data texts by resource type. Resources of any type not
        /// tested here add no row and change no total.
        /// </summary>
        private void AddRow(ConsumptionItem con)
        {
            string stData0;
            string stData1;
            string stData2;
            double cost;
            if (con.Resource is ISResource)
            {
                ISResource i = con.Resource as ISResource;
                cost = con.Quantity * i.Cost;
                // A delay that is not numeric leaves delay at 0, and that value becomes the row's
                // Sort key.
                double.TryParse(i.DelayNum, out double delay);
                if (con.Type == RMConsumptionType.ITEMS) // Items
                {
                    // Tie types 1 to 4 and 13 show count and unit length; only type 13 leaves out
                    // the delay label. An error on the item appends " +" to the length.
                    if (i.TieType == 1 || i.TieType == 2 || i.TieType == 3 || i.TieType == 4 || i.TieType == 13)
                    {
                        if (i.TieType != 13)
                            stData0 = "#" + i.DelayNum;
                        else
                            stData0 = "";
                        if (con.Error)
                        {
                            stData1 = con.Quantity.ToString();
                            stData2 = i.UnitLength.DisplayStrWithUnits(UnitType.Length, "f1") + " +";
                        }
                        else
                        {
                            stData1 = con.Quantity.ToString();
                            stData2 = i.UnitLength.DisplayStrWithUnits(UnitType.Length, "f1");
                        }
                    }
                    else
                    {
                        // Every other item type shows the delay label and a count followed by the
                        // items caption.
                        stData0 = "#" + i.DelayNum;
                        stData1 = con.Quantity.ToString() + strResources.stItems;
                        stData2 = "";
                    }
                }
                else if (con.Type == RMConsumptionType.METRE) // Metres
                {
                    stData0 = "";
                    stData1 = con.Quantity.DisplayStrWithUnits(UnitType.Length, "f1");
                    stData2 = "";
                }
                else 
                {
                    stData0 = "";
                    stData1 = "";
                    stData2 = "";
                }
                AddRow(strResources.stCostGroup1, i.PackName, delay, stData0, stData1, stData2, cost);
                totalISCost += cost;

            }
            else if (con.Resource is ExplResource)
            {
                ExplResource e = con.Resource as ExplResource;
                // The air resource is skipped completely: it gets no row and adds nothing to the
                // explosive total.
                if (e.GetRID().Equals(ExplResource.RID_AIR))
                    return;
                cost = con.Quantity * e.Cost;
                if (con.Type == RMConsumptionType.PACKAGED)
                {
                    string sType = "";

                    // Stemming and primer packages are counted as items; any other package is
                    // counted as cartridges.
                    if (e.Stemming || e.Primer)
                        sType = strResources.stItems;
                    else
                        sType = strResources.stCartridges;

                    stData0 = strResources.stPackaged;
                    stData1 = con.Quantity.ToString("f0") + " " + sType;
                    stData2 = e.ICICode;
                }
                else if (con.Type == RMConsumptionType.BULK) // Bulk
                {
                    stData0 = strResources.stBulk;
                    stData1 = e.Density.ToString("f2") + " g/cc";
                    stData2 = con.Quantity.DisplayStrWithUnits(UnitType.Weight, "f1");
                }
                else if (con.Type == RMConsumptionType.REELOFF) // Reel-Off
                {
                    stData0 = strResources.stReelOff;
                    stData1 = con.Quantity.DisplayStrWithUnits(UnitType.Length, "f1");
                    stData2 = "";
                }
                else
                {
                    stData0 = "";
                    stData1 = "";
                    stData2 = "";
                }
                AddRow(strResources.stCostGroup2, e.PackName, 0, stData0, stData1, stData2, cost);
                totalExplCost += cost;
            }
            else if (con.Resource is CustomResource)
            {
                CustomResource cr = con.Resource as CustomResource;
                AddRow(strResources.stCostGroup5, cr.Name, 0, "", con.Quantity.ToString("f0"), "", con.Quantity * cr.Cost);
                totalOtherCost += con.Quantity * cr.Cost;

            }
            else if (con.Resource is ExtraResource)
            {
                ExtraResource ex = con.Resource as ExtraResource;
                AddRow(strResources.stCostGroup5, ex.Name, 0, "", con.Quantity.ToString("f0"), "", con.Quantity * ex.Cost);
                totalOtherCost += con.Quantity * ex.Cost;
            }

        }
        /// <summary>
        /// Writes values by position, so the argument order must match the column order set in
        /// SetupDataTable.
        /// </summary>
        private void AddRow(string group, string name, double sort, string data0, string data1, string data2, double cost)
        {
            DataRow dr;

            dr = _DataTable.NewRow();
            dr[0] = group;
            dr[1] = name;
            dr[2] = sort;
            dr[3] = data0;
            dr[4] = data1;
            dr[5] = data2;
            dr[6] = cost;
            _DataTable.Rows.Add(dr);
        }

		public void Notification(NotificationMessage anObject)
		{
		}

		/// <summary>
		/// The getter always returns the resource caption; the setter changes only the window text.
		/// </summary>
		public string Caption
		{
			get{return strResources.stProjectCosts;}
			set{this.Text = value;}
		}

		/// <summary>
		/// Returned the sub caption
		/// </summary>
		public string SubCaption
		{
			get{return "";}
		}

		/// <summary>
		/// Small image
		/// </summary>
		public System.Drawing.Bitmap SmallImage
		{
			get{return Resources.ProjectCosts_icon16;}
		}
		
		/// <summary>
		/// Large image
		/// </summary>
		public System.Drawing.Bitmap LargeImage
		{
			get{return Resources.ProjectCosts_icon32;}
		}

		/// <summary>
		/// Called when the associated frame is closing
		/// </summary>
		public void ForceClose()
		{
			// The flag is set before Close so that FormClosing takes the unregister path instead
			// of hiding the form.
			_ForcedClose = true;
			Close();
		}

		/// <summary>
		/// Unique ID for selecting active window
		/// </summary>
		public string UniqueID
		{
			get{return _UniqueID;}
			set{_UniqueID = value;}
		}

		/// <summary>
		/// The data owner (Blast)
		/// </summary>
		public IEntityOwner DataOwner
		{
			get{return _ViewDataOwner;}
			// A value that is not an SPUGBlast is stored as null.
			set{_ViewDataOwner = value as SPUGBlast;}
		}

		/// <summary>
		/// The tool manager
		/// </summary>
		public ToolManager ToolManager
		{
			get{return null;}
			set{}
		}

		/// <summary>
		/// Data viewer have been changed
		/// </summary>
		public void Update(IInvalidationSet mask)
		{
			// Every other invalidation is ignored; only a quantities change rebuilds the costs.
			if(mask.IsInvalid(SPInvalidationSet.INVLD_QUANTITIES)) 
			{
                UpdateCosts();
                RefreshGrid();
			}
		}

		/// <summary>
		/// Refresh the current view
		/// </summary>
		public void RefreshView()
		{
			RefreshGrid();
		}

		/// <summary>
		/// Form number of views visible by user
		/// </summary>
		public int GetNumTranslationViews()
		{
			// Marks the form as being opened only for a translation check, so Load and FormClosing
			// skip their normal work; this has to run before the form is shown.
			_TransCheck = true;
			return 1;
		}

		/// <summary>
		/// Must show the specified view for multi-view type forms
		/// </summary>
		public void ShowTranslationView(int view)
		{
			Show();
		}
		private void printableComponentLink1_CreateReportFooterArea(object sender, CreateAreaEventArgs e)
        {
			// The print footer is built from the current blast.
			BlastPrintManager.CreateReportFooter(e.Graph, _ViewDataOwner);
        }
        private void frmProjectCosts_HelpButtonClicked(object sender, CancelEventArgs e)
        {
            // Cancelling the help button click suppresses the default help behaviour.
            e.Cancel = true;
        }

        private void frmProjectCosts_HelpRequested(object sender, HelpEventArgs hlpevent)
        {
            // Marks help as handled so the request does not bubble up to parent controls.
            hlpevent.Handled = true;
        }

		#region Windows Form Designer generated code

		private System.ComponentModel.IContainer components;
		private DevExpress.XtraBars.BarManager barManager1;
		private DevExpress.XtraBars.Bar bar1;
		private DevExpress.XtraBars.Bar bar3;
		private DevExpress.XtraBars.BarDockControl barDockControlTop;
		private DevExpress.XtraBars.BarDockControl barDockControlBottom;
		private DevExpress.XtraBars.BarDockControl barDockControlLeft;
		private DevExpress.XtraBars.BarDockControl barDockControlRight;
		private DevExpress.Utils.ImageCollection imageCollection1;
		private DevExpress.XtraBars.BarButtonItem mnuMainPrint;
		private DevExpress.XtraBars.BarButtonItem mnuMainCopy;
		private DevExpress.XtraGrid.GridControl gridIndicators;
		private DevExpress.XtraGrid.Views.Grid.GridView gridViewIndicators;
		private DevExpress.XtraGrid.Columns.GridColumn gridColumn1;
		private DevExpress.XtraGrid.Columns.GridColumn gridColumn3;
		private DevExpress.XtraGrid.Columns.GridColumn gridColumn4;
		private DevExpress.XtraEditors.Repository.RepositoryItemMemoEdit repositoryItemMemoEdit1;
		private DevExpress.XtraPrinting.PrintingSystem printingSystem1;
		private DevExpress.XtraPrinting.PrintableComponentLink printableComponentLink1;
		private DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit repositoryItemSpinEdit2;
		private DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit repositoryItemSpinEdit3;

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			// Disposes the designer-created component container before the base form cleans up.
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Designer setup of the bars, images, grid and print link. The grid columns and sort set
		/// here are replaced by SetupGrid on first refresh; the print link prints the grid on A4
		/// paper.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmProjectCosts));
			this.barManager1 = new DevExpress.XtraBars.BarManager();
			this.bar1 = new DevExpress.XtraBars.Bar();
			this.mnuMainPrint = new DevExpress.XtraBars.BarButtonItem();
			this.mnuMainCopy = new DevExpress.XtraBars.BarButtonItem();
			this.bar3 = new DevExpress.XtraBars.Bar();
			this.barDockControlTop = new DevExpress.XtraBars.BarDockControl();
			this.barDockControlBottom = new DevExpress.XtraBars.BarDockControl();
			this.barDockControlLeft = new DevExpress.XtraBars.BarDockControl();
			this.barDockControlRight = new DevExpress.XtraBars.BarDockControl();
			this.imageCollection1 = new DevExpress.Utils.ImageCollection();
			this.repositoryItemSpinEdit1 = new DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit();
			this.repositoryItemSpinEdit2 = new DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit();
			this.repositoryItemSpinEdit3 = new DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit();
			this.gridIndicators = new DevExpress.XtraGrid.GridControl();
			this.gridViewIndicators = new DevExpress.XtraGrid.Views.Grid.GridView();
			this.gridColumn1 = new DevExpress.XtraGrid.Columns.GridColumn();
			this.gridColumn3 = new DevExpress.XtraGrid.Columns.GridColumn();
			this.repositoryItemMemoEdit1 = new DevExpress.XtraEditors.Repository.RepositoryItemMemoEdit();
			this.gridColumn4 = new DevExpress.XtraGrid.Columns.GridColumn();
			this.printingSystem1 = new DevExpress.XtraPrinting.PrintingSystem();
			this.printableComponentLink1 = new DevExpress.XtraPrinting.PrintableComponentLink();
			((System.ComponentModel.ISupportInitialize)(this.barManager1)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.imageCollection1)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemSpinEdit1)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemSpinEdit2)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemSpinEdit3)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.gridIndicators)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.gridViewIndicators)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemMemoEdit1)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.printingSystem1)).BeginInit();
			this.SuspendLayout();
			// 
			// barManager1
			// 
			this.barManager1.Bars.AddRange(new DevExpress.XtraBars.Bar[] {
				this.bar1,
				this.bar3});
			this.barManager1.DockControls.Add(this.barDockControlTop);
			this.barManager1.DockControls.Add(this.barDockControlBottom);
			this.barManager1.DockControls.Add(this.barDockControlLeft);
			this.barManager1.DockControls.Add(this.barDockControlRight);
			this.barManager1.Form = this;
			this.barManager1.Images = this.imageCollection1;
			this.barManager1.Items.AddRange(new DevExpress.XtraBars.BarItem[] {
				this.mnuMainPrint,
				this.mnuMainCopy});
			this.barManager1.MaxItemId = 5;
			this.barManager1.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
				this.repositoryItemSpinEdit1,
				this.repositoryItemSpinEdit2,
				this.repositoryItemSpinEdit3});
			this.barManager1.StatusBar = this.bar3;
			// 
			// bar1
			// 
			this.bar1.BarName = "Tools";
			this.bar1.DockCol = 0;
			this.bar1.DockRow = 0;
			this.bar1.DockStyle = DevExpress.XtraBars.BarDockStyle.Top;
			this.bar1.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
				new DevExpress.XtraBars.LinkPersistInfo(this.mnuMainPrint),
				new DevExpress.XtraBars.LinkPersistInfo(this.mnuMainCopy)});
			this.bar1.OptionsBar.AllowQuickCustomization = false;
			this.bar1.OptionsBar.DisableClose = true;
			this.bar1.OptionsBar.DisableCustomization = true;
			this.bar1.OptionsBar.UseWholeRow = true;
			resources.ApplyResources(this.bar1, "bar1");
			// 
			// mnuMainPrint
			// 
			resources.ApplyResources(this.mnuMainPrint, "mnuMainPrint");
			this.mnuMainPrint.Id = 0;
			this.mnuMainPrint.ImageIndexDisabled = 3;
			this.mnuMainPrint.ImageOptions.DisabledImageIndex = 3;
			this.mnuMainPrint.ImageOptions.ImageIndex = 2;
			this.mnuMainPrint.Name = "mnuMainPrint";
			this.mnuMainPrint.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.mnuMainPrint_ItemClick);
			// 
			// mnuMainCopy
			// 
			resources.ApplyResources(this.mnuMainCopy, "mnuMainCopy");
			this.mnuMainCopy.Id = 1;
			this.mnuMainCopy.ImageIndexDisabled = 1;
			this.mnuMainCopy.ImageOptions.DisabledImageIndex = 1;
			this.mnuMainCopy.ImageOptions.ImageIndex = 0;
			this.mnuMainCopy.Name = "mnuMainCopy";
			this.mnuMainCopy.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.mnuMainCopy_ItemClick_1);
			// 
			// bar3
			// 
			this.bar3.BarName = "Status bar";
			this.bar3.CanDockStyle = DevExpress.XtraBars.BarCanDockStyle.Bottom;
			this.bar3.DockCol = 0;
			this.bar3.DockRow = 0;
			this.bar3.DockStyle = DevExpress.XtraBars.BarDockStyle.Bottom;
			this.bar3.OptionsBar.AllowQuickCustomization = false;
			this.bar3.OptionsBar.DrawDragBorder = false;
			this.bar3.OptionsBar.UseWholeRow = true;
			resources.ApplyResources(this.bar3, "bar3");
			// 
			// barDockControlTop
			// 
			this.barDockControlTop.CausesValidation = false;
			resources.ApplyResources(this.barDockControlTop, "barDockControlTop");
			this.barDockControlTop.Manager = this.barManager1;
			// 
			// barDockControlBottom
			// 
			this.barDockControlBottom.CausesValidation = false;
			resources.ApplyResources(this.barDockControlBottom, "barDockControlBottom");
			this.barDockControlBottom.Manager = this.barManager1;
			// 
			// barDockControlLeft
			// 
			this.barDockControlLeft.CausesValidation = false;
			resources.ApplyResources(this.barDockControlLeft, "barDockControlLeft");
			this.barDockControlLeft.Manager = this.barManager1;
			// 
			// barDockControlRight
			// 
			this.barDockControlRight.CausesValidation = false;
			resources.ApplyResources(this.barDockControlRight, "barDockControlRight");
			this.barDockControlRight.Manager = this.barManager1;
			// 
			// imageCollection1
			// 
			resources.ApplyResources(this.imageCollection1, "imageCollection1");
			this.imageCollection1.ImageStream = ((DevExpress.Utils.ImageCollectionStreamer)(resources.GetObject("imageCollection1.ImageStream")));
			this.imageCollection1.Images.SetKeyName(0, "OR2746_icons_Copy.png");
			this.imageCollection1.Images.SetKeyName(1, "OR2746_icons_Copy_disabled.png");
			this.imageCollection1.Images.SetKeyName(2, "OR2746_icons_Print.png");
			this.imageCollection1.Images.SetKeyName(3, "OR2746_icons_Print_disabled.png");
			// 
			// repositoryItemSpinEdit1
			// 
			resources.ApplyResources(this.repositoryItemSpinEdit1, "repositoryItemSpinEdit1");
			this.repositoryItemSpinEdit1.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
				new DevExpress.XtraEditors.Controls.EditorButton()});
			this.repositoryItemSpinEdit1.DisplayFormat.FormatString = "f0";
			this.repositoryItemSpinEdit1.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
			this.repositoryItemSpinEdit1.EditFormat.FormatString = "f0";
			this.repositoryItemSpinEdit1.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
			this.repositoryItemSpinEdit1.MaxValue = new decimal(new int[] {
				100,
				0,
				0,
				0});
			this.repositoryItemSpinEdit1.Name = "repositoryItemSpinEdit1";
			// 
			// repositoryItemSpinEdit2
			// 
			resources.ApplyResources(this.repositoryItemSpinEdit2, "repositoryItemSpinEdit2");
			this.repositoryItemSpinEdit2.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
				new DevExpress.XtraEditors.Controls.EditorButton()});
			this.repositoryItemSpinEdit2.DisplayFormat.FormatString = "f0";
			this.repositoryItemSpinEdit2.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
			this.repositoryItemSpinEdit2.EditFormat.FormatString = "f0";
			this.repositoryItemSpinEdit2.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
			this.repositoryItemSpinEdit2.MaxValue = new decimal(new int[] {
				100000,
				0,
				0,
				0});
			this.repositoryItemSpinEdit2.Name = "repositoryItemSpinEdit2";
			// 
			// repositoryItemSpinEdit3
			// 
			resources.ApplyResources(this.repositoryItemSpinEdit3, "repositoryItemSpinEdit3");
			this.repositoryItemSpinEdit3.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
				new DevExpress.XtraEditors.Controls.EditorButton()});
			this.repositoryItemSpinEdit3.DisplayFormat.FormatString = "F1";
			this.repositoryItemSpinEdit3.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
			this.repositoryItemSpinEdit3.EditFormat.FormatString = "F1";
			this.repositoryItemSpinEdit3.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
			this.repositoryItemSpinEdit3.MaxValue = new decimal(new int[] {
				100,
				0,
				0,
				0});
			this.repositoryItemSpinEdit3.Name = "repositoryItemSpinEdit3";
			// 
			// gridIndicators
			// 
			resources.ApplyResources(this.gridIndicators, "gridIndicators");
			this.gridIndicators.EmbeddedNavigator.Margin = ((System.Windows.Forms.Padding)(resources.GetObject("gridIndicators.EmbeddedNavigator.Margin")));
			this.gridIndicators.MainView = this.gridViewIndicators;
			this.gridIndicators.MenuManager = this.barManager1;
			this.gridIndicators.Name = "gridIndicators";
			this.gridIndicators.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
				this.repositoryItemMemoEdit1});
			this.gridIndicators.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
				this.gridViewIndicators});
			// 
			// gridViewIndicators
			// 
			this.gridViewIndicators.Appearance.GroupRow.BackColor = ((System.Drawing.Color)(resources.GetObject("gridViewIndicators.Appearance.GroupRow.BackColor")));
			this.gridViewIndicators.Appearance.GroupRow.Font = ((System.Drawing.Font)(resources.GetObject("gridViewIndicators.Appearance.GroupRow.Font")));
			this.gridViewIndicators.Appearance.GroupRow.Options.UseBackColor = true;
			this.gridViewIndicators.Appearance.GroupRow.Options.UseFont = true;
			this.gridViewIndicators.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
				this.gridColumn1,
				this.gridColumn3,
				this.gridColumn4});
			this.gridViewIndicators.GridControl = this.gridIndicators;
			this.gridViewIndicators.GroupCount = 1;
			resources.ApplyResources(this.gridViewIndicators, "gridViewIndicators");
			this.gridViewIndicators.LevelIndent = 0;
			this.gridViewIndicators.Name = "gridViewIndicators";
			this.gridViewIndicators.OptionsBehavior.AutoExpandAllGroups = true;
			this.gridViewIndicators.OptionsBehavior.Editable = false;
			this.gridViewIndicators.OptionsBehavior.ReadOnly = true;
			this.gridViewIndicators.OptionsCustomization.AllowColumnMoving = false;
			this.gridViewIndicators.OptionsCustomization.AllowColumnResizing = false;
			this.gridViewIndicators.OptionsCustomization.AllowFilter = false;
			this.gridViewIndicators.OptionsCustomization.AllowGroup = false;
			this.gridViewIndicators.OptionsCustomization.AllowQuickHideColumns = false;
			this.gridViewIndicators.OptionsCustomization.AllowSort = false;
			this.gridViewIndicators.OptionsPrint.EnableAppearanceEvenRow = true;
			this.gridViewIndicators.OptionsPrint.EnableAppearanceOddRow = true;
			this.gridViewIndicators.OptionsPrint.PrintHeader = false;
			this.gridViewIndicators.OptionsSelection.EnableAppearanceFocusedCell = false;
			this.gridViewIndicators.OptionsSelection.EnableAppearanceFocusedRow = false;
			this.gridViewIndicators.OptionsView.ColumnAutoWidth = false;
			this.gridViewIndicators.OptionsView.EnableAppearanceEvenRow = true;
			this.gridViewIndicators.OptionsView.EnableAppearanceOddRow = true;
			this.gridViewIndicators.OptionsView.RowAutoHeight = true;
			this.gridViewIndicators.OptionsView.ShowColumnHeaders = false;
			this.gridViewIndicators.OptionsView.ShowGroupPanel = false;
			this.gridViewIndicators.OptionsView.ShowIndicator = false;
			this.gridViewIndicators.SortInfo.AddRange(new DevExpress.XtraGrid.Columns.GridColumnSortInfo[] {
				new DevExpress.XtraGrid.Columns.GridColumnSortInfo(this.gridColumn1, DevExpress.Data.ColumnSortOrder.Ascending)});
			this.gridViewIndicators.CustomColumnSort += new DevExpress.XtraGrid.Views.Base.CustomColumnSortEventHandler(this.gridViewQuantities_CustomColumnSort);
			// 
			// gridColumn1
			// 
			resources.ApplyResources(this.gridColumn1, "gridColumn1");
			this.gridColumn1.FieldName = "Group";
			this.gridColumn1.Name = "gridColumn1";
			this.gridColumn1.SortMode = DevExpress.XtraGrid.ColumnSortMode.Custom;
			// 
			// gridColumn3
			// 
			this.gridColumn3.AppearanceCell.Options.UseTextOptions = true;
			this.gridColumn3.AppearanceCell.TextOptions.VAlignment = DevExpress.Utils.VertAlignment.Top;
			resources.ApplyResources(this.gridColumn3, "gridColumn3");
			this.gridColumn3.ColumnEdit = this.repositoryItemMemoEdit1;
			this.gridColumn3.FieldName = "Name";
			this.gridColumn3.Name = "gridColumn3";
			this.gridColumn3.OptionsColumn.AllowGroup = DevExpress.Utils.DefaultBoolean.False;
			// 
			// repositoryItemMemoEdit1
			// 
			this.repositoryItemMemoEdit1.Name = "repositoryItemMemoEdit1";
			// 
			// gridColumn4
			// 
			this.gridColumn4.AppearanceCell.Options.UseTextOptions = true;
			this.gridColumn4.AppearanceCell.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
			this.gridColumn4.AppearanceCell.TextOptions.VAlignment = DevExpress.Utils.VertAlignment.Top;
			resources.ApplyResources(this.gridColumn4, "gridColumn4");
			this.gridColumn4.ColumnEdit = this.repositoryItemMemoEdit1;
			this.gridColumn4.FieldName = "Data0";
			this.gridColumn4.Name = "gridColumn4";
			this.gridColumn4.OptionsColumn.AllowGroup = DevExpress.Utils.DefaultBoolean.False;
			// 
			// printingSystem1
			// 
			this.printingSystem1.Links.AddRange(new object[] {
				this.printableComponentLink1});
			// 
			// printableComponentLink1
			// 
			this.printableComponentLink1.Component = this.gridIndicators;
			this.printableComponentLink1.PaperKind = DevExpress.Drawing.Printing.DXPaperKind.A4;
			this.printableComponentLink1.PrintingSystemBase = this.printingSystem1;
			this.printableComponentLink1.CreateReportFooterArea += new DevExpress.XtraPrinting.CreateAreaEventHandler(this.printableComponentLink1_CreateReportFooterArea);
			// 
			// frmProjectCosts
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.gridIndicators);
			this.Controls.Add(this.barDockControlLeft);
			this.Controls.Add(this.barDockControlRight);
			this.Controls.Add(this.barDockControlBottom);
			this.Controls.Add(this.barDockControlTop);
			this.HelpButton = true;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "frmProjectCosts";
			this.ShowInTaskbar = false;
			this.HelpButtonClicked += new System.ComponentModel.CancelEventHandler(this.frmProjectCosts_HelpButtonClicked);
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.frmProjectCosts_FormClosing);
			this.Load += new System.EventHandler(this.frmProjectCosts_Load);
			this.Shown += new System.EventHandler(this.frmProjectCosts_Shown);
			this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.frmProjectCosts_HelpRequested);
			((System.ComponentModel.ISupportInitialize)(this.barManager1)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.imageCollection1)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemSpinEdit1)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemSpinEdit2)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemSpinEdit3)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.gridIndicators)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.gridViewIndicators)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemMemoEdit1)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.printingSystem1)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		#endregion
    }
}
