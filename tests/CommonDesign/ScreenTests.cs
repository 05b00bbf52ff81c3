/*
 * Drives the loading screens through their controls, as a user would, and then checks the data
 * objects those screens edit. Each dialog test runs on an STA thread. It registers a handler for
 * the next dialog of a given type through WinFormsTestUtil.Answer before the call that opens that
 * dialog, because the modal call blocks until the handler closes it. Controls are found by Name
 * through a recursive walk of the control tree. Controls without a dialog are hosted in a plain
 * form, and the work is done in its Shown handler, once the controls have real sizes. Tests that
 * change shared settings put them back in a finally block.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Calnoza.WinForms;
using DevExpress.XtraGrid.Views.Grid;
using Galmevo.CommonDesign;
using Galmevo.CommonDesign.Classes;
using Galmevo.CommonDesign.Controls;
using Galmevo.CommonDesign.Forms;
using Galmevo.RMLibrary;
using Tests.WinForms;
using Xunit;

namespace Tests.CommonDesign
{
    /// <summary>A hole for the loading editor: its loading, 12 m of it, with 3 m of water.</summary>
    internal class EditorHole : IBlastHoleData
    {
        /// <summary>
        /// Length and Grade read from this loading, so it has to be set before the editor or chart
        /// queries the hole.
        /// </summary>
        public HoleLoading Loading { get; set; }
        public HoleLoading ActualLoading => null;
        public bool HasActualChargingData(string createdByUser = null) => false;
        public bool HasActualLoadingData(string createdByUser = null) => false;
        public HoleStateType HoleState => HoleStateType.Designed;
        public string HoleID => "H1";
        public double Length => Loading.Length;
        public double Angle => 90;
        public double Bearing => 0;
        public double Grade => Loading.Length;
        public double AmtWater => 3;
        public double WetSides => 0;
        public double CollarRL => 100;
        public double GetIntercept(int intercept) => 0;
        public double Temperature => 20;
        public int NumIntercepts => 0;
        public void GetProfileData(ProfileDataType aType, out List<XYPoint> series, out double minLimit, out double maxLimit) { series = new List<XYPoint>(); minLimit = 0; maxLimit = 1; }
        /// <summary>
        /// Reads the deck's own ungassed length, so iDeck must be a valid deck index.
        /// </summary>
        public double UngassedDeckLength(int iDeck) => Loading.Decks[iDeck].UngassedLength;
    }

    /// <summary>
    /// The loading screens driven as a user drives them: the loading dialog, the tables, the
    /// loading editor and its deck dialog, the chart, the rules dialogs and the preference pages.
    /// </summary>
    [Collection("BaseBlastContext")]
    public class ScreenTests : IDisposable
    {
        /// <summary>
        /// Sets up the static context that the dialogs read; the shared collection keeps other
        /// classes from changing it in parallel.
        /// </summary>
        public ScreenTests()
        {
            BlastContext.SetupTest();
        }

        public void Dispose()
        {
            BlastContext.Context = null;
        }

        /// <summary>
        /// Depth-first: each child comes before its own descendants, so controls nested in panels
        /// or group boxes are found too.
        /// </summary>
        private static IEnumerable<Control> All(Control parent) =>
            parent.Controls.Cast<Control>().SelectMany(c => new[] { c }.Concat(All(c)));

        /// <summary>
        /// Throws if no control has the name or if the first match is not a T, which makes a
        /// renamed control fail loudly.
        /// </summary>
        private static T Find<T>(Control form, string name) where T : Control => (T)All(form).First(c => c.Name == name);

        private static void Click(Control form, string name) => Find<Button>(form, name).PerformClick();

        /// <summary>
        /// Queues an answer for the next message box: it types the text into the box's only text
        /// box and presses OK, and Single fails if the box has more or fewer than one.
        /// </summary>
        private static void AnswerInput(string text) => WinFormsTestUtil.Answer<frmMsgBox>(box =>
        {
            All(box).OfType<TextBox>().Single().Text = text;
            All(box).OfType<Button>().Single(b => b.Text == "OK").PerformClick();
        });

        [Fact]
        public void LoadingEditedInTheLoadingDialog()
        {
            HoleLoading loading = LoadingTests.Loading();
            bool ok = false;
            WinFormsTestUtil.RunSta(() =>
            {
                // Registered before Execute, because Execute shows the dialog modally and returns
                // only once this handler presses OK.
                WinFormsTestUtil.Answer<frmEditLoadingDlg>(dlg =>
                {
                    var decks = (GridView)Find<DevExpress.XtraGrid.GridControl>(dlg, "gridExpl").MainView;
                    Assert.Equal(2, decks.RowCount);
                    // The top deck becomes stemming, a deck is added under it, a primer goes to the
                    // bottom and the diameter becomes 102 mm.
                    decks.FocusedRowHandle = 0;
                    // Setting the row to the stemming GRID changes that deck's product to
                    // stemming.
                    decks.SetRowCellValue(0, decks.Columns["ExplosiveGRID"], Galmevo.RMLibrary.ExplResource.GRID_STEMMING);
                    Click(dlg, "btnAddDeck");
                    Click(dlg, "btnAddInit");
                    Click(dlg, "btnBotPrime");
                    // The diameter prompt opens inside the btnSetDiam click, so its answer must
                    // already be queued.
                    AnswerInput("102");
                    Click(dlg, "btnSetDiam");
                    Click(dlg, "btnOK");
                });
                // Execute returns true only if the dialog was closed with OK.
                ok = frmEditLoadingDlg.Execute(null, loading, 0, null);
            });

            Assert.True(ok);
            // Two decks plus the one added gives three.
            Assert.Equal(3, loading.NumDecks);
            Assert.Equal("Stemming", loading.Decks[0].Explosive.Name);
            Assert.Equal(102, loading.Diameter);
            Assert.Equal(12, loading.Length, 6);
            InitiationPoint primer = loading.InitPoints.Single();
            // A bottom primer sits at the end of its deck, so its depth equals that deck's
            // DeckEnd.
            Assert.Equal(loading.Decks[primer.DeckInx].DeckEnd, primer.Depth, 6);
            HoleLoadingDeck emulsion = loading.Decks.Single(d => d.Explosive.Name == "Emulsion");
            // The expected mass is 1.15 × 1000 kg/m³ times the 102 mm cross-section (π/4 × 0.102²,
            // about 0.00817 m²), so about 9.40 kg per metre times the deck length; this shows the
            // weight was worked out again at the new diameter.
            Assert.Equal(1.15 * 1000 * Math.PI / 4 * 0.102 * 0.102 * emulsion.Length, emulsion.Weight, 3);
        }

        [Fact]
        public void CancelPutsTheLoadingBack()
        {
            HoleLoading loading = LoadingTests.Loading();
            WinFormsTestUtil.RunSta(() =>
            {
                WinFormsTestUtil.Answer<frmEditLoadingDlg>(dlg =>
                {
                    Click(dlg, "btnAddDeck");
                    // Queued after the add-deck click, so it answers the box that Cancel raises
                    // once the loading has changed, and OK goes ahead with the cancel.
                    WinFormsTestUtil.Answer<frmMsgBox>(box => All(box).OfType<Button>().Single(b => b.Text == "OK").PerformClick());
                    Click(dlg, "btnCancel");
                });
                // A cancelled dialog returns false, and the assertion after it shows the deck
                // added in the dialog was undone.
                Assert.False(frmEditLoadingDlg.Execute(null, loading, 0, null));
            });
            Assert.Equal(2, loading.NumDecks);
        }

        [Fact]
        public void IgnoredLoadingWarningKeepsTheEditManual()
        {
            // A 200 m gassed emulsion column is past its critical density, so OK warns; the
            // user ignores the warning and the edited loading leaves its template.
            ExplResource emulsion = LoadingTests.Product("Emulsion");
            // The critical density of 1.25 lies below the maximum of 1.3, so a long gassed column
            // can go past it.
            emulsion.CalculatedDensityData = new CalculatedDensity { TargetCupDensity = 0.9, MaxDensity = 1.3 };
            emulsion.CalculatedDensityData.CriticalDensities.Add(new CriticalDensity { Density = 1.25 });
            // Without variable density switched on, no density warning would come up.
            BlastContext.Context.SPDefaultValues.VariableDensitySettings.EnableVariableDensity = true;
            HoleLoading loading = LoadingTests.Loading(200);
            loading.Angle = 90;
            loading.TemplateName = "Ring template";
            bool ok = false;
            WinFormsTestUtil.RunSta(() =>
            {
                WinFormsTestUtil.Answer<frmEditLoadingDlg>(dlg =>
                {
                    Click(dlg, "btnAddDeck");
                    // The warning appears during the OK click, so this answer is queued first;
                    // pressing Ignore lets OK close the dialog anyway.
                    WinFormsTestUtil.Answer<frmMsgBox>(box => All(box).OfType<Button>().Single(b => b.Text == "Ignore").PerformClick());
                    Click(dlg, "btnOK");
                });
                ok = frmEditLoadingDlg.Execute(null, loading, 0, null);
            });

            Assert.True(ok);
            Assert.Equal(3, loading.NumDecks);
            // Keeping an edit past the warning marks the loading as manual and replaces the
            // template name.
            Assert.True(loading.ManuallyEditted);
            Assert.Equal("Manual loading", loading.TemplateName);
        }

        [Fact]
        public void LoadingTablesShown()
        {
            HoleLoading loading = LoadingTests.Loading();
            // The decks of the tables are brought in line with the loading before a record is
            // added to the first table.
            loading.CheckTableDecks();
            HoleLoadingTableItem record = loading.LoadingTables[0].AddRecord();
            record[0] = 3;
            record[1] = 4;
            WinFormsTestUtil.RunSta(() =>
            {
                using (var dlg = new frmLoadingTablesDlg { Loading = loading })
                {
                    // Checks are made in Shown, after the grid and chart are filled, and closing
                    // the dialog there lets ShowDialog return.
                    dlg.Shown += (s, e) =>
                    {
                        var grid = (GridView)Find<DevExpress.XtraGrid.GridControl>(dlg, "gridControl1").MainView;
                        // The grid shows one row for each deck of the first table.
                        Assert.Equal(loading.LoadingTables[0].NumDecks, grid.RowCount);
                        Assert.Equal(1, Find<DevExpress.XtraCharts.ChartControl>(dlg, "chartControl1").Series.Count > 0 ? 1 : 0);
                        dlg.Close();
                    };
                    dlg.ShowDialog();
                }
            });
        }

        [Fact]
        public void DeckBoundaryDraggedAndDeckEdited()
        {
            HoleLoading loading = LoadingTests.Loading();
            WinFormsTestUtil.RunSta(() =>
            {
                using (var form = new Form { ClientSize = new Size(320, 620) })
                {
                    // Docked to fill the 320 × 620 client area, so the hole outline gets a known,
                    // non-empty size.
                    var editor = new ucLoadingEditor { Dock = DockStyle.Fill };
                    form.Controls.Add(editor);
                    form.Shown += (s, e) =>
                    {
                        // Done in Shown so the editor already has its final size when the hole is
                        // drawn.
                        editor.SetBlasthole(new EditorHole { Loading = loading });
                        // Drawing once makes the editor work out its hole outline, which the mouse
                        // positions below are taken from.
                        using (var bmp = new Bitmap(editor.Width, editor.Height))
                            editor.DrawToBitmap(bmp, new Rectangle(Point.Empty, bmp.Size));
                        // The boundary between the air and the emulsion, 2 m down a 12 m hole, is
                        // dragged down by a quarter of the hole.
                        var outline = (Rectangle)typeof(ucLoadingEditor).GetField("_HoleOutline", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(editor);
                        // The outline spans the 12 m hole, so 2/12 of its height is the 2 m
                        // air–emulsion boundary.
                        int y = outline.Top + (int)Math.Round(outline.Height * 2.0 / 12.0);
                        // A quarter of the height is 3 m, so the boundary is dragged to about 5 m;
                        // the assertion allows ±0.5 m for pixel rounding.
                        int y2 = y + outline.Height / 4;
                        int x = outline.Left + outline.Width / 2;
                        // Control's protected On… handlers are called through reflection so that
                        // the editor gets mouse events without real input.
                        var mouse = typeof(Control).GetMethods(System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
                        Action<string, int> raise = (name, yy) => mouse.First(m => m.Name == name && m.GetParameters().Length == 1).Invoke(editor, new object[] { new MouseEventArgs(MouseButtons.Left, 1, x, yy, 0) });
                        // A move before the press lets the editor see the pointer over the
                        // boundary before the drag starts.
                        raise("OnMouseMove", y);
                        raise("OnMouseDown", y);
                        raise("OnMouseMove", y2);
                        raise("OnMouseUp", y2);
                        Assert.InRange(loading.Decks[0].Length, 4.5, 5.5);
                        // The drag moves a boundary without changing the hole, so the emulsion
                        // gives up what the air gains.
                        Assert.Equal(12, loading.Length, 6);

                        // A double-click on the top deck edits it: it becomes 3 m long.
                        WinFormsTestUtil.Answer<frmEditExplDeckDlg>(dlg =>
                        {
                            Find<DevExpress.XtraEditors.SpinEdit>(dlg, "editLength").Value = 3;
                            Click(dlg, "btnOK");
                        });
                        // One sixth of the height is 2 m down, inside the air deck, which now runs
                        // to about 5 m.
                        int y3 = outline.Top + outline.Height / 6;
                        raise("OnMouseMove", y3);
                        // A click count of 2 makes this press a double-click, which opens the deck
                        // dialog queued above.
                        mouse.First(m => m.Name == "OnMouseDown" && m.GetParameters().Length == 1).Invoke(editor, new object[] { new MouseEventArgs(MouseButtons.Left, 2, x, y3, 0) });

                        // 2 m of ANFO picked from the Add list is dropped 6 m down, into the emulsion,
                        // which gives up the 2 m above that point.
                        var add = Find<DevExpress.XtraEditors.ListBoxControl>(editor, "lbxAddItems");
                        // Index 0 is the first entry of the Add list, the one expected to ask for
                        // a product and a length.
                        add.SelectedIndex = 0;
                        WinFormsTestUtil.Answer<frmPickExplDlg>(pick =>
                        {
                            var product = Find<DevExpress.XtraEditors.ComboBoxEdit>(pick, "cbxExplosive");
                            // ANFO is found by its text, so the order of the product list does not
                            // matter.
                            product.SelectedIndex = product.Properties.Items.Cast<object>().ToList().FindIndex(i => i.ToString() == "ANFO");
                            Find<DevExpress.XtraEditors.SpinEdit>(pick, "editLength").Value = 2;
                            Click(pick, "btnOK");
                        });
                        // The list's click starts the add and opens the product dialog; the
                        // product is placed by the next press on the hole.
                        mouse.First(m => m.Name == "OnClick").Invoke(add, new object[] { EventArgs.Empty });
                        // Half the outline height is 6 m down the 12 m hole, inside the emulsion,
                        // which then runs from 3 m to 12 m.
                        raise("OnMouseDown", outline.Top + outline.Height / 2);
                        form.Close();
                    };
                    // Application.Run gives the form a message loop; the Close in Shown ends it,
                    // and the assertions run after that.
                    Application.Run(form);
                }
            });
            // Trace: top deck 3 m; emulsion 3–12 m; 2 m of ANFO dropped at 6 m takes 4–6 m; that
            // leaves 3, 1, 2 and 6 m, which add up to 12.
            Assert.Equal(new[] { 3.0, 1, 2, 6 }, loading.Decks.Select(d => Math.Round(d.Length, 6)));
            Assert.Equal("ANFO", loading.Decks[2].Explosive.Name);
            Assert.Equal(12, loading.Length, 6);
        }

        [Fact]
        public void LoadingChartDrawn()
        {
            HoleLoading loading = LoadingTests.Loading();
            // Draws the hole's loading into a 200 × 400 image without showing a window.
            using (Bitmap image = LoadingChart.GetImage(new EditorHole { Loading = loading }, new LoadingChartPrefs(), 200, 400))
            {
                // The pixel in the middle column, three quarters of the way down, lies in the
                // lower part of the hole; it must not be white, so something was drawn there.
                Color deck = image.GetPixel(100, 300);
                Assert.NotEqual(Color.White.ToArgb(), deck.ToArgb());
            }
        }

        [Fact]
        public void RulesEditedTestedAndApplied()
        {
            OldHoleLoadingRules rules = RulesTests.Rules();
            WinFormsTestUtil.RunSta(() =>
            {
                WinFormsTestUtil.Answer<frmEditOldLoadingRules>(dlg =>
                {
                    // A condition is added to the selected rule, then the rules are tried on a
                    // hole and kept.
                    var ruleGrid = (GridView)Find<DevExpress.XtraGrid.GridControl>(dlg, "gridOldRules").MainView;
                    // Row 1 is the second rule, "Short holes", as built by RulesTests.Rules().
                    ruleGrid.FocusedRowHandle = 1;
                    WinFormsTestUtil.Answer<frmEditLoadingDecisionDlg>(cond =>
                    {
                        var parameter = Find<DevExpress.XtraEditors.ComboBoxEdit>(cond, "cbxParameter");
                        // The parameter list is searched for the HoleAngle value, so its position
                        // in the list does not matter.
                        parameter.SelectedIndex = ListItemHelperBase<string, int>.FindInList(parameter.Properties.Items, (int)RuleDataValue.HoleAngle);
                        // Index 2 of the condition list is checked below as rcGreaterThan.
                        Find<DevExpress.XtraEditors.ComboBoxEdit>(cond, "cbxCondition").SelectedIndex = 2;
                        Find<DevExpress.XtraEditors.TextEdit>(cond, "editValue").Text = "45";
                        Click(cond, "btnOk");
                    });
                    // The condition dialog opens inside this click, so its answer is queued before
                    // it.
                    Click(dlg, "btnNewCondition");
                    WinFormsTestUtil.Answer<frmTestRulesDlg>(test =>
                    {
                        // The test dialog names the rule met by the hole it tries; with the rules
                        // as edited, that must be the last rule.
                        Assert.Equal("Other holes", Find<DevExpress.XtraEditors.LabelControl>(test, "labRuleName").Text);
                        Click(test, "btnOK");
                    });
                    Click(dlg, "btnTest");
                    Click(dlg, "btnOK");
                });
                // Execute returns true only when the rules dialog is closed with OK.
                Assert.True(frmEditOldLoadingRules.Execute(null, rules, null, false));
            });
            // New conditions go at the end of the rule's list.
            HoleLoadingRuleTest added = rules.Rules[1].Conditions.Last();
            Assert.Equal(RuleDataValue.HoleAngle, added.DataValueType);
            Assert.Equal(RuleCondition.rcGreaterThan, added.ConditionType);
        }

        [Fact]
        public void CancelledConditionIsNotAdded()
        {
            OldHoleLoadingRules rules = RulesTests.Rules();
            WinFormsTestUtil.RunSta(() =>
            {
                WinFormsTestUtil.Answer<frmEditOldLoadingRules>(dlg =>
                {
                    ((GridView)Find<DevExpress.XtraGrid.GridControl>(dlg, "gridOldRules").MainView).FocusedRowHandle = 1;
                    // Cancelling the condition dialog must leave the rule alone even though the
                    // rules dialog is then closed with OK.
                    WinFormsTestUtil.Answer<frmEditLoadingDecisionDlg>(cond => Click(cond, "btnCancel"));
                    Click(dlg, "btnNewCondition");
                    Click(dlg, "btnOK");
                });
                frmEditOldLoadingRules.Execute(null, rules, null, false);
            });
            // The short-hole rule keeps just its length condition.
            Assert.Single(rules.Rules[1].Conditions);
        }

        [Fact]
        public void BlastSettingsPagesShowAndApplyTheirSettings()
        {
            // The other pages, as the program shows them: a project's settings modules in the
            // settings dialog, with the features that list the strata, material, logging and
            // rules pages. Each page gets one change and the dialog is closed with OK.
            global::QuateLio.SPFeatures.CosmosFeatures = "UseHorizons|UseMaterialType|UseMWD|AdvLoadingRules";
            var blast = new Galmevo.SPUground.Classes.SPUGBlast();
            // This takes the blast's user settings out of the settings manager before the dialog
            // is built, so the dialog goes on without that module.
            AppSettingsMgr.DeRegisterModule(blast.UserSettings);
            // The current value is kept so the tick box can be turned to its opposite and the
            // change checked.
            bool autoFlip = blast.SPDefaultValues.AutoFlipTies, ok = false;
            try
            {
                WinFormsTestUtil.RunSta(() =>
                {
                    WinFormsTestUtil.Answer<frmAppSettings>(dlg =>
                    {
                        ListBox pages = dlg.Controls.OfType<ListBox>().Single();
                        // Pages are picked by their caption in the dialog's only list box, which
                        // is how the settings dialog switches pages.
                        Action<string> show = caption => pages.SelectedIndex = pages.Items.IndexOf(caption);
                        Func<string, GridView> grid = name => (GridView)Find<DevExpress.XtraGrid.GridControl>(dlg, name).MainView;
                        show("Electronic initiation");
                        Find<DevExpress.XtraEditors.SpinEdit>(dlg, "editDelayInc1").Value = 30;
                        show("Strata");
                        Find<DevExpress.XtraEditors.TextEdit>(dlg, "editHorizon1").Text = "Footwall";
                        show("Material types");
                        grid("gridMaterialTypes").SetRowCellValue(0, grid("gridMaterialTypes").Columns["Name"], "Ore");
                        show("Hole logging");
                        Find<DevExpress.XtraEditors.TextEdit>(dlg, "editNewName").Text = "Hardness";
                        Click(dlg, "btnAddName");
                        show("Initiation");
                        Find<DevExpress.XtraEditors.CheckEdit>(dlg, "chkAutoTieFlip").Checked = !autoFlip;
                        show("Hole types");
                        grid("gridHoleTypes").SetRowCellValue(0, grid("gridHoleTypes").Columns["Name"], "Ring");
                        show("Loading rules");
                        Find<DevExpress.XtraEditors.CheckEdit>(dlg, "chkMergeDry").Checked = true;
                        // OK is found by its text because the dialog's buttons are not looked up
                        // by name here.
                        All(dlg).OfType<Button>().Single(b => b.Text == "OK").PerformClick();
                    });
                    // EditData opens the dialog, which the handler above answers, and returns true
                    // when it was closed with OK.
                    ok = AppSettingsMgr.EditData(null);
                });
            }
            finally
            {
                global::QuateLio.SPFeatures.CosmosFeatures = "";
                // The blast's modules are removed from the static settings manager so they don't
                // show up in later tests' dialogs.
                AppSettingsMgr.DeRegisterModule(blast.SPDefaultValues);
                AppSettingsMgr.DeRegisterModule(blast.SPDesignData);
                AppSettingsMgr.DeRegisterModule(blast.OldLoadingRules);
            }
            Assert.True(ok);
            // Each assertion checks that one page's change reached the data it edits.
            Assert.Equal(30, blast.SPDesignData.EBSDelayInc1);
            Assert.Equal("Footwall", blast.SPDefaultValues.HorizonNames[0]);
            Assert.Equal("Ore", blast.SPDefaultValues.MaterialTypes[0]);
            Assert.Contains("Hardness", blast.SPDefaultValues.LogDataNames);
            Assert.Equal(!autoFlip, blast.SPDefaultValues.AutoFlipTies);
            Assert.Equal("Ring", blast.SPDesignData.HoleDefaults[0].Name);
            Assert.True(blast.SPDesignData.MergeDryLoading);
        }

        [Theory]
        [InlineData(typeof(ucVariableDensityPrefs), "checkEnable")]
        [InlineData(typeof(ucLoadingChartPrefs), "checkDiameter")]
        [InlineData(typeof(ucLoadingPrefs), "checkBackfillTolerance")]
        [InlineData(typeof(ucLoadingVisualisationPrefs), "checkEnable")]
        public void PreferencePageShowsAndAppliesItsSettings(Type pageType, string checkName)
        {
            var defaults = new DefaultValues();
            var design = new DesignData();
            // The loading page edits DesignData; the other pages edit DefaultValues.
            object container = pageType == typeof(ucLoadingPrefs) ? (object)design : defaults;
            WinFormsTestUtil.RunSta(() =>
            {
                // Each page type is created by reflection, so all four share one test body.
                var page = (UserControl)Activator.CreateInstance(pageType);
                using (var form = new Form())
                {
                    form.Controls.Add(page);
                    form.Shown += (s, e) =>
                    {
                        ((IModuleAppSettingsPage)page).SetDataContainer(container);
                        // One of the page's tick boxes is turned over and the page applied.
                        var check = Find<DevExpress.XtraEditors.CheckEdit>(page, checkName);
                        // Turning the box over changes the setting whatever its starting value.
                        check.Checked = !check.Checked;
                        bool restart = false;
                        // AcceptChanges writes the page into its container and must report
                        // success.
                        Assert.True(((IModuleAppSettingsPage)page).AcceptChanges(ref restart));
                        form.Close();
                    };
                    Application.Run(form);
                }
            });
            // Variable density and custom colours are checked as true, which holds only if new
            // defaults start with them off; the other two are compared with a new instance so the
            // test works whatever the default.
            if (pageType == typeof(ucVariableDensityPrefs))
                Assert.True(defaults.VariableDensitySettings.EnableVariableDensity);
            else if (pageType == typeof(ucLoadingChartPrefs))
                Assert.NotEqual(new LoadingChartPrefs().ShowDiameter, defaults.LoadingChartPrefs.ShowDiameter);
            else if (pageType == typeof(ucLoadingPrefs))
                Assert.NotEqual(new DesignData().UseBackfillTolerance, design.UseBackfillTolerance);
            else
                Assert.True(defaults.LoadingVisualisationPrefs.EnableCustomColours);
        }
    }
}
