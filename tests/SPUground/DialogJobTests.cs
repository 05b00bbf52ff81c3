/*
 * Tests the project's dialogs and settings pages through their own controls. Each test arms an
 * answer before calling the code that shows a modal dialog, all on an STA thread, then checks the
 * project once the thread returns. Field reaches a form's private controls by reflection, Press
 * clicks OK or Cancel, and AnswerMessageBox clicks a message-box button found by polling. EbsHoles
 * and LoggedHoles build charged and wired holes, and DataViewJobTests uses them too. The project
 * comes from the BlastJobTests held in Job, which is disposed with this class.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Calnoza.WinForms;
using DevExpress.XtraEditors;
using Galmevo.CommonDesign;
using static Galmevo.CommonDesign.CDDefinitions;
using Galmevo.EVLibrary;
using Galmevo.RMLibrary;
using Galmevo.SPUground;
using Galmevo.SPUground.Classes;
using Galmevo.SPUground.Entities;
using Galmevo.SPUground.Forms;
using Galmevo.WinForms;
using Tests.WinForms;
using Xunit;

namespace Tests.SPUground
{
    /// <summary>
    /// The dialogs and settings pages of a project as the program opens them: each is answered through its own controls,
    /// and its result is looked for in the project (on Cancel, nothing changes).
    /// </summary>
    [Collection("BaseBlastContext")]
    public class DialogJobTests : IDisposable
    {
        /// <summary>
        /// Owns the project under test; every helper and test reaches it through Blast.
        /// </summary>
        internal readonly BlastJobTests Job = new BlastJobTests();
        internal SPUGBlast Blast => Job.Blast;

        public void Dispose() => Job.Dispose();

        /// <summary>
        /// Looks up an instance field, public or not, on the object's runtime type only. A misspelt
        /// name makes GetField return null, and GetValue then throws NullReferenceException.
        /// </summary>
        internal static T Field<T>(object o, string name) =>
            (T)o.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance).GetValue(o);

        /// <summary>
        /// Uses the form's AcceptButton or CancelButton, and falls back to fields named btnOK or
        /// btnCancel when the form sets none.
        /// </summary>
        internal static void Press(Form f, bool ok) =>
            ((ok ? f.AcceptButton : f.CancelButton) ?? Field<IButtonControl>(f, ok ? "btnOK" : "btnCancel")).PerformClick();

        /// <summary>Answers the dialog T once it has shown and laid itself out (the answer given a moment after).</summary>
        internal static void Answer<T>(Action<T> answer) where T : Form =>
            WinFormsTestUtil.Answer<T>(f => WinFormsTestUtil.Answer<T>(answer));

        /// <summary>Presses the button of the next message box that shows (closed unanswered after 30 s).</summary>
        internal static void AnswerMessageBox(string button)
        {
            // Polls every 50 ms for the most recently opened visible form whose type is named
            // MessageBoxForm.
            var timer = new Timer { Interval = 50 };
            DateTime deadline = DateTime.Now.AddSeconds(30);
            timer.Tick += (s, e) =>
            {
                Form box = Application.OpenForms.Cast<Form>().LastOrDefault(f => f.Visible && f.GetType().Name == "MessageBoxForm");
                // Keeps waiting until the deadline. After 30 s the timer stops with box null, and
                // nothing is pressed.
                if (box == null && DateTime.Now < deadline)
                    return;
                timer.Stop();
                // Button texts are compared with & mnemonic markers removed, so "No" matches
                // "&No". A box without that button makes First throw inside the tick.
                box?.Controls.OfType<Button>().First(b => b.Text.Replace("&", "") == button).PerformClick();
            };
            timer.Start();
        }

        /// <summary>Holes loaded by a rule with emulsion primed by an electronic detonator, programmed at 100 ms.</summary>
        internal SPUGHole[] EbsHoles(int count)
        {
            // Adds the detonator product, so a selector for "Electronic detonator 10m" exists for
            // the initiation point below.
            Blast.Resources.AddResource(new ISResource { Name = "Electronic detonator", Abbrev = "EDD", PackName = "Electronic detonator 10m",
                Source = "TEST", TieType = ISShockTube.TieTypeExternal, UnitLength = 10, IsCosmosProduct = false });
            SPUGHole[] holes = Job.AddFan(0, count);
            // One rule loads every hole: an 89 mm, 12 m hole whose deck 0 is cut to 2 m and whose
            // deck 1 holds emulsion, initiated by the electronic detonator. ApplyRules then loads
            // the holes from it.
            HoleLoadingRule rule = Blast.OldLoadingRules.AddRule();
            var loading = new HoleLoading { Diameter = 89, Length = 12 };
            loading.AddDeck(0, HoleDeckType.Standard);
            loading.Decks[1].Explosive = Job.Product("Emulsion");
            loading.SetDeckLength(loading.Decks[0], 2);
            loading.AddInitPt(new InitiationPoint(Job.Selector("Electronic detonator 10m"), 9.0), 1);
            rule.Loading.AssignData(loading);
            Blast.ApplyRules(true, out _, out _, out _, false);
            foreach (SPUGHole h in holes)
            {
                // Each hole's horizon is set to manual and programmed at 100 ms, the delay the
                // firing summary shows.
                h.SetHorizonToManual(0);
                h.SetHorizonProgramTime(100, 0, false);
            }
            return holes;
        }

        /// <summary>
        /// Electronic holes on one harness wire from the first logger's lead-in, their detonators numbered A0, A1, ...
        /// (a one-blaster model that writes Logger II files).
        /// </summary>
        internal SPUGHole[] LoggedHoles(int count)
        {
            SPUGHole[] holes = EbsHoles(count);
            // Detonator IDs 0xA0, 0xA1, ... are what the firing summary lists as 000000A0,
            // 000000A1, ...
            for (int i = 0; i < holes.Length; i++)
                holes[i].Loading.InitPoints[0].IkonID = (uint)(0xA0 + i);
            // The blaster model is set before SetupLoggers, which builds the loggers the lead-in
            // then uses.
            Blast.SPDefaultValues.EBSBlasterModel = EBSBlasterType.SpInfinity;
            Blast.SetupLoggers();
            SPUGIkonLeadin.AddToNode(Blast, holes[0]);
            ((SPUGIkonLeadin)holes[0].Leadin).Logger = Blast.Loggers[0];
            // Harness-wire ties chain each hole to the one before it, so every hole hangs off the
            // single lead-in on hole 0.
            for (int i = 1; i < holes.Length; i++)
                SPTie.AddTie(holes[i - 1], holes[i], Job.Selector("Harness wire"), SPTie.BendType.None);
            // Invalidating everything and refreshing rebuilds the data derived from the new ties
            // and lead-in before any view reads it.
            Blast.Invalidate(SPInvalidationSet.INVLD_ALL);
            Blast.RefreshViews();
            return holes;
        }

        [Fact]
        public void AHoleIsEditedThroughItsDialog()
        {
            SPUGHole[] holes = EbsHoles(3);
            Blast.SelectNone();
            Blast.SelectRange(new[] { holes[1] });
            string id = holes[1].HoleID;
            double length = holes[1].Length;
            // Runs Cancel first and then OK, each on a fresh STA thread. Cancel must leave the ID
            // and length unchanged, and OK must apply both.
            foreach (bool ok in new[] { false, true })
                WinFormsTestUtil.RunSta(() =>
                {
                    Answer<frmEditHoleDlg>(f =>
                    {
                        Field<TextEdit>(f, "editHoleID").Text = "H77";
                        Field<ucGroupSpinEdit>(f, "editHoleLength").Value = 12;
                        Press(f, ok);
                    });
                    // Edit opens the dialog for the selection, which holds only holes[1], so
                    // holes[0] keeps its ID.
                    Blast.Edit(null, null, 0);
                    Assert.Equal(ok ? "H77" : id, holes[1].HoleID);
                    Assert.Equal(ok ? 12 : length, holes[1].Length, 2);
                });
            Assert.NotEqual("H77", holes[0].HoleID);
        }

        [Fact]
        public void AHolesDepthToWaterIsClearedThroughItsDialog()
        {
            SPUGHole[] holes = EbsHoles(1);
            holes[0].DepthToWater = 5;
            Blast.SelectNone();
            Blast.SelectRange(new[] { holes[0] });
            WinFormsTestUtil.RunSta(() =>
            {
                Answer<frmEditHoleDlg>(f =>
                {
                    // Emptying the spin edit clears the depth to water, and the hole's water
                    // amount drops to 0 with it.
                    Field<ucGroupSpinEdit>(f, "editDepthToWater").spinEdit.EditValue = null;
                    Press(f, true);
                });
                Blast.Edit(null, null, 0);
            });
            Assert.Null(holes[0].DepthToWater);
            Assert.Equal(0, holes[0].AmtWater);
        }

        [Fact]
        public void SelectedTiesTakeTheProductAndBendChosen()
        {
            SPUGHole[] holes = Job.AddFan(0, 3);
            // Finds the RID of the first ISResource with the given pack name.
            string rid(string pack) => Blast.Resources.OfType<ISResource>().First(x => x.PackName == pack).GetRID();
            RMISSelector s17 = Blast.Resources.AddSurfaceSelector(rid("Surface connector 17ms"));
            RMISSelector target = Blast.Resources.AddSurfaceSelector(rid("Surface connector 42ms"));
            SPTie t1 = SPTie.AddTie(holes[0], holes[1], s17, SPTie.BendType.None);
            SPTie t2 = SPTie.AddTie(holes[1], holes[2], s17, SPTie.BendType.None);
            Blast.SelectNone();
            Blast.SelectRange(new BaseEntity[] { t1, t2 });
            WinFormsTestUtil.RunSta(() =>
            {
                Answer<frmEditTieDlg>(f =>
                {
                    ComboBoxEdit cbx = Field<ucGroupComboEdit>(f, "cbxSelector").comboBoxEdit;
                    // Picks the combo item whose payload is the 42 ms selector, rather than
                    // relying on its position in the list.
                    cbx.SelectedIndex = Enumerable.Range(0, cbx.Properties.Items.Count).First(i => ((ListItemHelper<RMISSelector>)cbx.Properties.Items[i]).Payload == target);
                    // Bend index 1 gives BendType.Clockwise, checked on t2 below.
                    Field<RadioGroup>(f, "rgpBend").SelectedIndex = 1;
                    Press(f, true);
                });
                Blast.Edit(null, null, 0);
            });
            Assert.Same(target, t1.Selector);
            Assert.Same(target, t2.Selector);
            Assert.Equal(SPTie.BendType.Clockwise, t2.Bent);
        }

        [Fact]
        public void APlanIsAddedAndEdited()
        {
            SPUGPlanClass plan = null;
            bool edited = false;
            WinFormsTestUtil.RunSta(() =>
            {
                Answer<frmAddPlanClass>(f =>
                {
                    Field<TextEdit>(f, "textID").Text = "P9";
                    Field<ucGroupSpinEdit>(f, "spinElevation").Value = 12.5;
                    Press(f, true);
                });
                // Execute returns the ID and elevation entered; the plan is then built from them
                // on the plan layer.
                Assert.True(frmAddPlanClass.Execute(null, out SPUGPlanClass entered));
                // As the plan tool makes it once its rectangle is dragged
                plan = new SPUGPlanClass(Blast.LayerManager.LayerByID(72), entered.Elevation, entered.ID);
                Blast.AddEntity(plan);
                Answer<frmEditPlanClass>(f =>
                {
                    // The edit dialog must open showing the ID entered when the plan was added.
                    Assert.Equal("P9", Field<TextEdit>(f, "textID").Text);
                    Field<TextEdit>(f, "textID").Text = "P2";
                    Field<ucGroupSpinEdit>(f, "spinElevation").Value = 75;
                    Press(f, true);
                });
                edited = plan.Edit(null, new List<BaseEntity> { plan }, null, 0);
            });
            Assert.True(edited);
            Assert.Equal("P2", plan.ID);
            Assert.Equal(75, plan.Elevation, 3);
        }

        [Fact]
        public void NewHolesTakeTheDefaultPropertiesEntered()
        {
            bool got = false;
            IHoleDesignData data = null;
            WinFormsTestUtil.RunSta(() =>
            {
                // The diameter is set directly, and GetHoleDesignData must return it in the design
                // data for new holes.
                Answer<frmDefaultSPUGHoleProps>(f => { Field<ucGroupSpinEdit>(f, "editDiameter").DirectValue = 102; Press(f, true); });
                got = Blast.GetHoleDesignData(out data);
            });
            Assert.True(got);
            Assert.Equal(102, ((SPUGHoleDesignData)data).Diameter, 2);
        }

        [Fact]
        public void PrimerDevicesArePickedFromTheProjectsProducts()
        {
            EbsHoles(1);
            bool picked = false;
            string det = null, booster = null;
            WinFormsTestUtil.RunSta(() =>
            {
                // Accepting the dialog's defaults must choose the one detonator EbsHoles added,
                // and some booster.
                Answer<frmPrimerDevicesDlg>(f => Press(f, true));
                picked = frmPrimerDevicesDlg.Execute(null, true, true, false, out det, out booster, out _);
            });
            Assert.True(picked);
            Assert.Equal(Blast.Resources.OfType<ISResource>().First(x => x.PackName == "Electronic detonator 10m").GetRID(), det);
            Assert.NotEqual("", booster);
        }

        [Fact]
        public void RulesAreAppliedToTheSelectedHolesWhenAsked()
        {
            SPUGHole[] holes = Job.AddFan(0, 3);
            Job.AddRule();
            Blast.SelectNone();
            Blast.SelectRange(new[] { holes[1] });
            WinFormsTestUtil.RunSta(() =>
            {
                Answer<frmAllOrSelectedDlg>(f =>
                {
                    // Index 1 limits the rules to the selected holes. The message box that follows
                    // is closed unanswered.
                    Field<RadioGroup>(f, "rgpItems").SelectedIndex = 1;
                    WinFormsTestUtil.Answer<frmMsgBox>(m => m.Close());
                    Press(f, true);
                });
                Blast.ApplyRules();
            });
            // Only the selected holes[1] is loaded, and holes[0] stays empty.
            Assert.False(holes[1].Loading.IsEmpty);
            Assert.True(holes[0].Loading.IsEmpty);
        }

        [Fact]
        public void HolesFoundByIDReachTheMainWindowsCallback()
        {
            SPUGHole[] holes = Job.AddFan(0, 4);
            var calls = new List<string>();
            WinFormsTestUtil.RunSta(() =>
            {
                var dlg = new frmFindHoleByIDDlg();
                Answer<frmFindHoleByIDDlg>(f =>
                {
                    // Matches every ID that begins with holes[0]'s first character. Two Find Next
                    // clicks and one Find All give three callbacks.
                    Field<TextEdit>(f, "txtCriteria").Text = holes[0].HoleID.Substring(0, 1) + "*";
                    Field<CheckEdit>(f, "chkAllowWildcards").Checked = true;
                    Field<SimpleButton>(f, "btnFindNext").PerformClick();
                    Field<SimpleButton>(f, "btnFindNext").PerformClick();
                    Field<SimpleButton>(f, "btnFindAll").PerformClick();
                });
                // The main window opens it as a tool window of its own; the test's window is closed with it, or after 30 s.
                var main = new Form();
                // Closing the dialog closes the owner window, and with it Application.Run. The 30
                // s timer ends the run if the dialog never closes.
                dlg.FormClosed += (s, e) => main.Close();
                main.Shown += (s, e) => dlg.Show(main, Blast, (criteria, wildcards, found, index) => calls.Add(criteria + "|" + found + "|" + index));
                var limit = new Timer { Interval = 30000 };
                limit.Tick += (s, e) => main.Close();
                limit.Start();
                Application.Run(main);
                limit.Dispose();
            });
            Assert.Equal(3, calls.Count);
            // Find All selects all four holes.
            Assert.Equal(4, Blast.SelectionCount);
        }

        [Fact]
        public void DuplicateHoleIDsAreRelabelledAndUndone()
        {
            SPUGHole[] holes = Job.AddFan(0, 4);
            holes[3].HoleID = holes[0].HoleID;
            string dupl = holes[0].HoleID;
            bool relabelled = false;
            WinFormsTestUtil.RunSta(() =>
            {
                // simpleButton1 fills in new IDs, and OK applies them.
                Answer<frmRelabelDuplsDlg>(f => { Field<SimpleButton>(f, "simpleButton1").PerformClick(); Press(f, true); });
                relabelled = frmRelabelDuplsDlg.Execute(null, Blast);
            });
            Assert.True(relabelled);
            // The first hole keeps the ID, only the later duplicate is relabelled, and a single
            // Undo restores it.
            Assert.Equal(dupl, holes[0].HoleID);
            Assert.NotEqual(dupl, holes[3].HoleID);
            Assert.Equal(4, holes.Select(h => h.HoleID).Distinct().Count());
            Blast.UndoManager.Undo();
            Assert.Equal(dupl, holes[3].HoleID);
        }

        [Fact]
        public void ThreeHolesWithOneIDAreAutoSetToDifferentIDs()
        {
            SPUGHole[] holes = Job.AddFan(0, 5);
            holes[3].HoleID = holes[4].HoleID = holes[0].HoleID;
            string[] suggested = null;
            bool relabelled = false;
            WinFormsTestUtil.RunSta(() =>
            {
                Answer<frmRelabelDuplsDlg>(f =>
                {
                    Field<SimpleButton>(f, "simpleButton1").PerformClick();
                    // Three holes sharing one ID give two rows, because the first keeps its ID. OK
                    // is pressed only if both suggested IDs are distinct and not empty; otherwise
                    // Cancel makes Execute return false.
                    suggested = Field<List<DuplicateItem>>(f, "_Duplicates").Select(d => d.NewId).ToArray();
                    Press(f, suggested.Distinct().Count() == suggested.Length && !suggested.Contains(""));
                });
                relabelled = frmRelabelDuplsDlg.Execute(null, Blast);
            });
            Assert.Equal(2, suggested.Length);
            Assert.NotEqual(suggested[0], suggested[1]);
            Assert.True(relabelled);
            Assert.Equal(5, holes.Select(h => h.HoleID).Distinct().Count());
        }

        [Fact]
        public void BlastOutcomesAreRecordedWithTheProductsUsed()
        {
            EbsHoles(3);
            Blast.BlastHeader.ShotFirer = "Old";
            // Quantities are invalidated and refreshed, so the project's consumption exists for
            // Populate to copy into the outcomes.
            Blast.Invalidate(SPInvalidationSet.INVLD_QUANTITIES);
            Blast.RefreshViews();
            // Cancel runs first and then OK. The values checked after the loop come from the OK
            // pass and replace the earlier "Old" shot firer.
            foreach (bool ok in new[] { false, true })
                WinFormsTestUtil.RunSta(() =>
                {
                    Answer<frmBlastOutcomesDlg>(f =>
                    {
                        Field<TextEdit>(f, "textEditShotFirer").Text = "J. Smith";
                        Field<SpinEdit>(f, "spinEditBlastholesAct").Value = 2;
                        var tabs = Field<DevExpress.XtraTab.XtraTabControl>(f, "xtraTabControl1");
                        // Populate is pressed with the third tab selected, and it must fill in at
                        // least one resource with a quantity above zero.
                        tabs.SelectedTabPage = tabs.TabPages[2];
                        Field<SimpleButton>(f, "btnPopulate").PerformClick();
                        Press(f, ok);
                    });
                    Assert.Equal(ok, frmBlastOutcomesDlg.Execute(null, Blast));
                });
            Assert.Equal("J. Smith", Blast.BlastHeader.ShotFirer);
            Assert.Equal(2, Blast.BlastOutcomes.NoBlastholesAct);
            Assert.Contains(Blast.BlastOutcomes.Resources, r => r.Quantity > 0);
        }

        [Fact]
        public void AProductsCostIsEdited()
        {
            ExplResource emulsion = Job.Product("Emulsion");
            // IsDirty is cleared first, so the final check shows the cost edit marked the project
            // as changed.
            Blast.IsDirty = false;
            bool edited = false;
            WinFormsTestUtil.RunSta(() =>
            {
                Answer<frmEditCostSchema>(f =>
                {
                    var view = Field<DevExpress.XtraGrid.Views.Grid.GridView>(f, "gridView1");
                    // The grid's row for emulsion is found through the form's _Values list, and
                    // its cost cell is set to 2.75.
                    int row = Field<List<RMResourceCostRecord>>(f, "_Values").FindIndex(v => v.Resource == emulsion);
                    view.SetRowCellValue(view.GetRowHandle(row), Field<DevExpress.XtraGrid.Columns.GridColumn>(f, "gridColumn2"), 2.75);
                    // The question whether to save the costs as the defaults is answered No.
                    AnswerMessageBox("No");
                    Press(f, true);
                });
                edited = frmEditCostSchema.Execute(null);
            });
            Assert.True(edited);
            Assert.Equal(2.75, emulsion.Cost);
            Assert.True(Blast.IsDirty);
        }

        [Fact]
        public void UndergroundSettingsPageApplies()
        {
            bool applied = false;
            WinFormsTestUtil.RunSta(() =>
            {
                Answer<frmAppSettings>(f =>
                {
                    // The page constant opens the Underground page, so its controls are read from
                    // CurrentPage. Offset type index 0 is RingTimingMode.OffsetFromStart.
                    Field<SpinEdit>(f.CurrentPage, "spinDefaultRingOffset").Value = 35;
                    Field<ComboBoxEdit>(f.CurrentPage, "cbOffsetType").SelectedIndex = 0;
                    Press(f, true);
                });
                applied = AppSettingsMgr.EditSettings(null, false, SPUGUserSettings.OPTION_PAGE_UGSETTINGS);
            });
            Assert.True(applied);
            Assert.Equal(35, Blast.UserSettings.RingOffsetDelay);
            Assert.Equal(RingTimingMode.OffsetFromStart, Blast.UserSettings.RingOffsetMode);
        }

        /// <summary>Settings opened from the main window and closed with OK, the Underground page untouched.</summary>
        [Fact]
        public void SettingsKeepTheProjectsRingOffsetDelay()
        {
            // The project's delay of 50 must survive OK on the settings opened from the main
            // window, with the Underground page never shown.
            Blast.UserSettings.RingOffsetDelay = 50;
            WinFormsTestUtil.RunSta(() =>
            {
                Answer<frmAppSettings>(f => Press(f, true));
                AppSettingsMgr.EditSettings(null, true, null);
            });
            Assert.Equal(50, Blast.UserSettings.RingOffsetDelay);
        }

        [Fact]
        public void AngleSettingsPageApplies()
        {
            WinFormsTestUtil.RunSta(() =>
            {
                Answer<frmAppSettings>(f =>
                {
                    // Index 1 gives PositiveDown for the Z direction, and index 2 gives ZeroRight
                    // for the dip direction.
                    Field<RadioGroup>(f.CurrentPage, "radioZDirectionConvention").SelectedIndex = 1;
                    Field<RadioGroup>(f.CurrentPage, "radioGroupDipAngle").SelectedIndex = 2;
                    Press(f, true);
                });
                AppSettingsMgr.EditSettings(null, false, SPUGUserSettings.OPTION_PAGE_UGANGLESETTINGS);
            });
            // The page hands the convention on to the units shown at once; the next test's are the usual ones again.
            bool upShown = global::QuateLio.UnitsMgr.IsZup;
            // The units are reset to Z up before any assertion, so a failure here cannot leave the
            // next test with Z down.
            global::QuateLio.UnitsMgr.SetZDirection(true);
            Assert.False(upShown);
            Assert.Equal(SPUGUserSettings.ZDirectionConventionType.PositiveDown, Blast.UserSettings.ZDirectionConvention);
            Assert.Equal(DipDumpConverter.DipDirectionConventionType.ZeroRight, Blast.UserSettings.DipDirectionConvention);
        }

        [Fact]
        public void PrintOptionsPageClearsAnImage()
        {
            // Registers the print options page for this test, and the finally block deregisters it
            // so later settings dialogs do not include it.
            PrintOptions.Initialize();
            try
            {
                // An image location is set first, so Clear has something to clear and the result
                // must be the empty string.
                PrintOptions.Image2Location = "logo2.png";
                WinFormsTestUtil.RunSta(() =>
                {
                    Answer<frmAppSettings>(f => { Field<SimpleButton>(f.CurrentPage, "btnClear2").PerformClick(); Press(f, true); });
                    AppSettingsMgr.EditSettings(null, false, PrintOptions.OPTION_PAGE_PRINT);
                });
                Assert.Equal("", PrintOptions.Image2Location);
            }
            finally
            {
                AppSettingsMgr.DeRegisterModule(PrintOptions.Instance);
            }
        }
    }
}
