using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid.Views.Grid;
using Galmevo.CommonDesign;
using Galmevo.EVLibrary;
using Galmevo.RMLibrary;
using Galmevo.SPUground;
using Galmevo.SPUground.Classes;
using Galmevo.SPUground.Entities;
using Galmevo.SPUground.Forms;
using Tests.WinForms;
using Xunit;
using static Tests.SPUground.DialogJobTests;

namespace Tests.SPUground
{
    /// <summary>
    /// The views of a project's data as the main window opens them (attached to the project as its views), read from
    /// their grids once shown; and the filter panel the main window docks.
    /// </summary>
    [Collection("BaseBlastContext")]
    public class DataViewJobTests : IDisposable
    {
        readonly DialogJobTests _Dlg = new DialogJobTests();
        SPUGBlast Blast => _Dlg.Blast;

        public void Dispose() => _Dlg.Dispose();

        /// <summary>
        /// Shows the view, attached to the project, as a window of the main window's; once shown, calls act and returns
        /// the rows of each grid it shows as text.
        /// </summary>
        List<string[]> Show(Control view, IDataView dataView, Action act = null)
        {
            var rows = new List<string[]>();
            WinFormsTestUtil.RunSta(() =>
            {
                var main = new Form();
                Form form = view as Form ?? new Form { Width = 900, Height = 600 };
                if (form != view)
                {
                    view.Dock = DockStyle.Fill;
                    form.Controls.Add(view);
                }
                if (dataView != null)
                    Blast.AttachView(dataView);
                form.Shown += (s, e) =>
                {
                    Blast.Invalidate(SPInvalidationSet.INVLD_ALL);
                    Blast.RefreshViews();
                    var timer = new Timer { Interval = 300 };
                    timer.Tick += (t, a) =>
                    {
                        timer.Stop();
                        try
                        {
                            act?.Invoke();
                            foreach (GridView grid in Grids(form))
                                for (int r = 0; r < grid.RowCount; r++)
                                    rows.Add(grid.Columns.Where(c => c.Visible).Select(c => grid.GetRowCellDisplayText(r, c)).ToArray());
                        }
                        finally
                        {
                            main.Close();
                        }
                    };
                    timer.Start();
                };
                main.Shown += (s, e) => form.Show(main);
                Application.Run(main);
                if (dataView != null)
                    Blast.ReleaseView(dataView);
                // As when the main window closes the project
                if (view is Calnoza.WinForms.INotifyObserver observer)
                    Calnoza.WinForms.NotificationMgr.UnRegisterObserver(observer);
                form.Dispose();
            });
            return rows;
        }

        static IEnumerable<GridView> Grids(Control c) =>
            c.Controls.Cast<Control>().SelectMany(x => (x is DevExpress.XtraGrid.GridControl g && g.MainView is GridView v ? new[] { v } : new GridView[0]).Concat(Grids(x)));

        [Fact]
        public void HoleTableShowsEachHole()
        {
            SPUGHole[] holes = _Dlg.EbsHoles(3);
            holes[1].HoleID = "B7";
            var view = new frmHoleTableView();
            List<string[]> rows = Show(view, view);
            Assert.Equal(new[] { holes[0].HoleID, "B7", holes[2].HoleID }.OrderBy(x => x), rows.Select(r => r[0]).OrderBy(x => x));
            Assert.All(rows, r => Assert.Equal(holes[0].Length.ToString("F1"), r[1]));
        }

        /// <summary>The quantities of each product used, and their costs at the product's price.</summary>
        [Fact]
        public void QuantitiesAndCostsShowTheProductsUsed()
        {
            _Dlg.EbsHoles(3);
            _Dlg.Job.Product("Emulsion").Cost = 2;
            var quantities = new frmQuantitiesCalculation();
            List<string[]> rows = Show(quantities, quantities);
            double kg = Blast.Consumption.Consumption.Values.Single(x => x.Resource == _Dlg.Job.Product("Emulsion")).Quantity;
            Assert.Contains(rows, r => r[0] == "Emulsion" && r[2].StartsWith(kg.ToString("F1") + "kg"));
            Assert.Contains(rows, r => r[0] == "Electronic detonator" && r[1].StartsWith("3 "));

            var costs = new frmProjectCosts();
            rows = Show(costs, costs);
            Assert.Contains(rows, r => r[0] == "Emulsion" && r[3] == kg.ToString("F1") + "kg" && r[4].EndsWith((2 * kg).ToString("N2")));
        }

        /// <summary>Charges firing within the overlap window are counted together: three holes at one time make three.</summary>
        [Fact]
        public void TimingOverlapAddsTheChargesFiringTogether()
        {
            SPUGHole[] holes = _Dlg.EbsHoles(3);
            var view = new frmTimingOverlap();
            double most = 0;
            Show(view, view, () => most = Field<DevExpress.XtraCharts.ChartControl>(view, "chartControl1").Series[0].Points.Max(p => p.Value));
            Assert.Equal(holes.Sum(h => h.Charges.Length), most);
        }

        /// <summary>The firing summary lists the detonators the first logger is sent, with their holes, delays and IDs.</summary>
        [Fact]
        public void FiringSummaryListsTheDetonatorsOfTheLogger()
        {
            SPUGHole[] holes = _Dlg.LoggedHoles(3);
            var summary = new frmEBSFiringSummary();
            List<string[]> rows = Show(summary, summary.Viewer);
            Assert.Equal(holes.Select(h => h.HoleID), rows.Select(r => r[2]));
            Assert.Equal(new[] { "000000A0", "000000A1", "000000A2" }, rows.Select(r => r[5]));
            Assert.All(rows, r => Assert.Equal("100", r[4]));
        }

        /// <summary>
        /// On refresh the firing summary checks the boosters against the blast's wireless series: 200-series boosters pass
        /// on a 200-series blast, 100-series ones are shown as a mismatch.
        /// </summary>
        [Fact]
        public void FiringSummaryChecksTheBoostersSeries()
        {
            SPUGHole[] holes = _Dlg.EbsHoles(2);
            Blast.SPDefaultValues.EBSBlasterModel = CDDefinitions.EBSBlasterType.WEBGEN_200;
            Blast.SPDefaultValues.EBSLoggerModel = CDDefinitions.EBSLoggerType.eWebGen200Encoder;
            Blast.Loggers.ForEach(l => l.LoggerType = CDDefinitions.EBSLoggerType.eWebGen200Encoder);
            var shown = new List<string>();
            bool Validate(string booster)
            {
                foreach (SPUGHole hole in holes)
                    hole.Loading.InitPoints[0].Primer = new ExplResource { Name = booster };
                bool valid = false;
                WinFormsTestUtil.RunSta(() =>
                {
                    var summary = new ucEBSFiringSummary { DataOwner = Blast };
                    WinFormsTestUtil.Answer<Form>(box => { shown.Add(booster); box.Close(); }, box => box.GetType().Name == "MessageBoxForm");
                    valid = (bool)typeof(ucEBSFiringSummary).GetMethod("ValidateWirelessConnection", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).Invoke(summary, null);
                    summary.Dispose();
                });
                return valid;
            }
            Assert.True(Validate("Pentex W small"));
            Assert.False(Validate("Pentex W 8 - 227"));
            Assert.Equal(new[] { "Pentex W 8 - 227" }, shown);
        }

        /// <summary>
        /// Print all, on uploads, prints the report of each logger uploaded: a logger whose upload has yet to come is
        /// left out, not printed again with the report of the logger before it.
        /// </summary>
        [Fact]
        public void FiringSummaryPrintsAllTheLoggersUploadedOnly()
        {
            SPUGHole[] holes = _Dlg.LoggedHoles(3);
            SPUGIkonLeadin.AddToNode(Blast, holes[2]);
            ((SPUGIkonLeadin)holes[2].Leadin).Logger = Blast.Loggers[1];
            Blast.Invalidate(SPInvalidationSet.INVLD_ALL);
            Blast.RefreshViews();
            Blast.Loggers[0].UploadedData.Add(new SPIkonDetUpData { DetID = 0xA0, Delay = 100 });
            Assert.Equal(new[] { Blast.Loggers[0], Blast.Loggers[1] }, Blast.GetEBSLeadins());
            var asked = new List<Form>();
            WinFormsTestUtil.RunSta(() =>
            {
                var summary = new ucEBSFiringSummary { DataOwner = Blast };
                Field<RadioGroup>(summary, "rg_UpDown").SelectedIndex = 1;
                void Cancel(Form print)
                {
                    asked.Add(print);
                    WinFormsTestUtil.Answer<Form>(Cancel, f => f.Text == "Print" && !asked.Contains(f));
                    print.DialogResult = DialogResult.Cancel;
                }
                WinFormsTestUtil.Answer<Form>(Cancel, f => f.Text == "Print" && !asked.Contains(f));
                typeof(ucEBSFiringSummary).GetMethod("bt_PrintAll_Click", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).Invoke(summary, new object[] { null, EventArgs.Empty });
                summary.Dispose();
            });
            Assert.Single(asked);
        }

        [Fact]
        public void FilterHidesTheHoleTypesUnchecked()
        {
            int type = _Dlg.Job.AddFan(0, 1)[0].HoleType, other = type == 0 ? 1 : 0;
            var panel = new ucFilterAndSearch();
            panel.Initialise(Blast, null);
            bool shownBefore = false;
            Show(panel, null, () =>
            {
                shownBefore = Blast.HoleVisibilityMgr.IsHoleVisible(type);
                // The list shows hole types 1, 2, ... (held from 0)
                Field<CheckedListBoxControl>(panel, "checkListHoleTypes").SetItemCheckState(type, CheckState.Unchecked);
            });
            Assert.True(shownBefore);
            Assert.False(Blast.HoleVisibilityMgr.IsHoleVisible(type));
            Assert.True(Blast.HoleVisibilityMgr.IsHoleVisible(other));
        }

        /// <summary>The EBS field report lists each logger with the detonators on its harness.</summary>
        [Fact]
        public void FieldReportCountsTheDetonatorsOfEachLogger()
        {
            _Dlg.LoggedHoles(3);
            var report = new frmEBSFieldReport();
            List<string[]> rows = Show(report, report.Viewer);
            Assert.Equal("3", rows.Single(r => r[0] == "L1")[1]);
        }
    }
}
