/*
 * Drives the program's entry point and its main window on an STA thread. Private members of the
 * window and its panels are reached by reflection: a saved project is opened by setting _FileName
 * and invoking OpenFile, and the open project is read from _Project. Panel menu handlers are
 * invoked directly with a null sender. Menu items are clicked by their text through Click, and
 * modal dialogs are met by answers registered before the step that shows them. Results are copied
 * to locals inside the STA run and asserted after it; tests that edited the open project clear
 * IsDirty before closing the window.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Calnoza.WinForms;
using Galmevo.CommonDesign;
using Galmevo.EVLibrary;
using Galmevo.RMLibrary;
using Galmevo.SHOTPlusUG;
using Galmevo.SPUground.Classes;
using Galmevo.SPUground.Entities;
using Galmevo.SPUground.Cosmos;
using Galmevo.SPUground.Cosmos.XApi;
using Galmevo.SPUground.Forms;
using QuateLio;
using Tests.WinForms;
using Xunit;
using Dlg = Tests.SPUground.DialogJobTests;
using Verify = Galmevo.SPUground.Cosmos.CosmosLicenceResult.CosmosLicenceVerifyResult;

namespace Tests.SHOTPlusUG
{
    /// <summary>
    /// The program's start and its main window: the start stops at the licence check without a licence; behind the
    /// check (the window built directly) a saved project opens, a menu item runs its job and the units switch.
    /// </summary>
    [Collection("CosmosLicenceMgr")]
    public class MainWindowTests : IDisposable
    {
        /// <summary>
        /// xUnit makes a new instance for each test, so every test gets its own empty folder,
        /// removed again in Dispose.
        /// </summary>
        readonly string _Folder = Path.Combine(Path.GetTempPath(), "main011-" + Guid.NewGuid().ToString("N"));

        /// <summary>The start makes the licence manager before the window; the tests make it under a name of their own.</summary>
        public MainWindowTests()
        {
            Directory.CreateDirectory(_Folder);
            CosmosLicenceMgr.CreateLicenceMgr("SPUgroundTests", CosmosLicenceMgr.SPU_APPLICATION_CODES, CosmosLicenceMgr.WARNING_DAYS, new Dictionary<string, string>());
        }

        public void Dispose()
        {
            // These statics outlive the test; clearing them keeps the next test of the collection
            // from seeing this one's window or project context.
            AppUtils.MainForm = null;
            BlastContext.Context = null;
            Directory.Delete(_Folder, true);
        }

        /// <summary>
        /// GetField with these flags finds private fields declared on the owner's runtime type, not
        /// private fields of its base classes; a missing name gives null and GetValue then throws.
        /// </summary>
        static object Field(object owner, string name) =>
            owner.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(owner);

        /// <summary>Clicks the menu entry with the text among the window's bars, as the user does.</summary>
        static void Click(Control form, string text)
        {
            // Depth first: each item comes before the items of its drop-down, at any depth.
            IEnumerable<ToolStripItem> Items(ToolStripItemCollection items) =>
                items.OfType<ToolStripItem>().SelectMany(i => new[] { i }.Concat(i is ToolStripMenuItem m ? Items(m.DropDownItems) : Enumerable.Empty<ToolStripItem>()));
            // Every ToolStrip in the control tree, however deeply nested, including menu strips.
            IEnumerable<ToolStrip> Strips(Control c) => c.Controls.OfType<Control>().SelectMany(k => (k is ToolStrip t ? new[] { t } : new ToolStrip[0]).Concat(Strips(k)));
            // Ampersands are removed so that "&Save" matches "Save"; the first match in
            // depth-first order is clicked, and First throws when no item has the text.
            Strips(form).SelectMany(s => Items(s.Items)).OfType<ToolStripMenuItem>().First(i => i.Text.Replace("&", "") == text).PerformClick();
        }

        [Fact]
        public void WithoutALicenceTheStartStopsAtTheRequestAndEnds()
        {
            // mainWindow starts true, so its assert fails unless the run reaches the line that
            // sets it.
            bool requested = false, mainWindow = true;
            WinFormsTestUtil.RunSta(() =>
            {
                WinFormsTestUtil.Answer<frmRequestLicence>(dialog =>
                {
                    requested = true;
                    dialog.Close();
                });
                // Were the check passed, the main window would open: it is closed so that the test ends
                WinFormsTestUtil.Answer<SPUGMainForm>(form => form.Close());
                // Main runs on this STA thread with an empty argument array, so it must take no
                // parameters; control comes back here only when it returns.
                typeof(SPUGMainForm).Assembly.EntryPoint.Invoke(null, new object[0]);
                mainWindow = AppUtils.MainForm != null;
            });

            Assert.True(requested);
            Assert.False(mainWindow);
            Assert.Equal(Verify.NoLicence, CosmosLicenceMgr.VerifyLicence().VerificationResult);
        }

        /// <summary>Saves a project of holes with the IDs given and returns its file.</summary>
        string SaveProject(params string[] holeIDs)
        {
            // Every call writes the same file in the test's folder.
            string file = Path.Combine(_Folder, "fan" + SPUGBlast.DEFAULT_EXTENSION_WITHDOT);
            var saved = new SPUGBlast();
            saved.DataFileMgr.Filename = file;
            saved.Resources.AddTestResources();
            for (int i = 0; i < holeIDs.Length; i++)
                saved.CreateHole(new T3DVector(i, 0, 0), new T3DVector(i * 3, 0, 10), new SPUGHoleDesignData { Diameter = 89 }).HoleID = holeIDs[i];
            saved.SaveFile();
            // The saved project only serves to write the file, so its settings modules are taken
            // down as soon as it has been saved.
            AppSettingsMgr.DeRegisterModule(saved.SPDefaultValues);
            AppSettingsMgr.DeRegisterModule(saved.SPDesignData);
            AppSettingsMgr.DeRegisterModule(saved.OldLoadingRules);
            AppSettingsMgr.DeRegisterModule(saved.UserSettings);
            return file;
        }

        [Fact]
        public void TheMainWindowOpensASavedProjectAndSavesItsEditsThroughTheFileMenu()
        {
            string file = SaveProject("1", "2", "3");
            int opened = 0;
            bool closed = false;
            WinFormsTestUtil.RunSta(() =>
            {
                using (var form = new SPUGMainForm())
                {
                    form.Show();
                    // The file is handed to the window through its private _FileName field, then
                    // its parameterless private OpenFile is invoked to load it.
                    typeof(SPUGMainForm).GetField("_FileName", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(form, file);
                    typeof(SPUGMainForm).GetMethod("OpenFile", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(form, null);
                    var project = (SPUGBlast)Field(form, "_Project");
                    opened = project.HoleCount;

                    // A fourth hole at X = 9 and the dirty flag give Save something to write.
                    project.CreateHole(new T3DVector(9, 0, 0), new T3DVector(9, 0, 10), new SPUGHoleDesignData { Diameter = 89 });
                    project.IsDirty = true;
                    Click(form, "Save");
                    Click(form, "Close");
                    // Close releases the project, so _Project is null; the file itself is checked
                    // only after the window is gone.
                    closed = Field(form, "_Project") == null;
                    form.Close();
                }
            });

            Assert.Equal(3, opened);
            Assert.True(closed);
            // Reading the file again shows the save kept the edit: the 3 holes saved at first plus
            // the 1 added.
            var reopened = new SPUGBlast(file);
            Assert.Equal(4, reopened.HoleCount);
            AppSettingsMgr.DeRegisterModule(reopened.SPDefaultValues);
            AppSettingsMgr.DeRegisterModule(reopened.SPDesignData);
            AppSettingsMgr.DeRegisterModule(reopened.OldLoadingRules);
            AppSettingsMgr.DeRegisterModule(reopened.UserSettings);
        }

        [Fact]
        public void FindHoleByIDSelectsTheMatchingHolesOfAnOpenedProject()
        {
            // With "A1*" and wildcards on, A1, A10 and A11 match and A2 does not; the IDs are
            // sorted before the compare, so selection order is not checked.
            string file = SaveProject("A1", "A10", "A11", "A2");
            string[] selected = null;
            WinFormsTestUtil.RunSta(() =>
            {
                using (var form = new SPUGMainForm())
                {
                    form.Show();
                    typeof(SPUGMainForm).GetField("_FileName", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(form, file);
                    typeof(SPUGMainForm).GetMethod("OpenFile", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(form, null);
                    Click(form, "Find hole by ID...");
                    // Click returns while the find dialog is open, so the dialog is taken from the
                    // open forms; Single requires exactly one.
                    var dialog = Application.OpenForms.OfType<frmFindHoleByIDDlg>().Single();
                    // Reads one of the dialog's private control fields by name, cast to the type
                    // asked for.
                    T Control<T>(string name) => (T)typeof(frmFindHoleByIDDlg).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(dialog);
                    Control<Control>("txtCriteria").Text = "A1*";
                    Control<DevExpress.XtraEditors.CheckEdit>("chkAllowWildcards").Checked = true;
                    Control<Button>("btnFindAll").PerformClick();
                    selected = ((SPUGBlast)Field(form, "_Project")).Selected().OfType<BaseHole>().Select(x => x.HoleID).OrderBy(x => x).ToArray();
                    form.Close();
                }
            });

            Assert.Equal(new[] { "A1", "A10", "A11" }, selected);
        }

        /// <summary>Saves the project a 009 job makes and returns its file.</summary>
        string SaveJob(Action<Dlg> make)
        {
            // The job's project is written as "ebs" in the test's folder, and the job is disposed
            // once that file is saved.
            string file = Path.Combine(_Folder, "ebs" + SPUGBlast.DEFAULT_EXTENSION_WITHDOT);
            using (var job = new Dlg())
            {
                make(job);
                job.Blast.DataFileMgr.Filename = file;
                job.Blast.SaveFile();
            }
            return file;
        }

        /// <summary>
        /// View > Logger assignment shows the loggers with their lead-ins; a lead-in taken off its logger from the
        /// panel's menu leaves it, and the EBS firing summary no longer offers that logger.
        /// </summary>
        [Fact]
        public void TheLoggerPanelTakesALeadinOffItsLogger()
        {
            string file = SaveJob(job => job.Job.MakeRing(job.LoggedHoles(3)));
            string[] shown = null;
            // offeredAfter starts at −1 so its assert cannot pass unless the count is read after
            // the unassign.
            int offered = 0, offeredAfter = -1;
            SPUGLogger logger = null;
            WinFormsTestUtil.RunSta(() =>
            {
                using (var form = new SPUGMainForm())
                {
                    form.Show();
                    typeof(SPUGMainForm).GetField("_FileName", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(form, file);
                    typeof(SPUGMainForm).GetMethod("OpenFile", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(form, null);
                    Click(form, "Logger assignment");
                    Click(form, "EBS firing summary");
                    // Pumps messages so the summary window opened by the menu click can finish
                    // opening before its combo is read.
                    Application.DoEvents();
                    // cb_Loggers is a private field of the summary's Viewer; its item count is the
                    // number of loggers it offers.
                    var loggers = Dlg.Field<DevExpress.XtraEditors.ComboBoxEdit>(Application.OpenForms.OfType<frmEBSFiringSummary>().Single().Viewer, "cb_Loggers");
                    offered = loggers.Properties.Items.Count;

                    var panel = (ucLoggerAssignment)Field(form, "ucLoggerAssignment1");
                    var tree = Dlg.Field<DevExpress.XtraTreeList.TreeList>(panel, "LoggerTreeList");
                    // Flattens the tree depth first, each node before its children, at any depth.
                    IEnumerable<DevExpress.XtraTreeList.Nodes.TreeListNode> All(IEnumerable<DevExpress.XtraTreeList.Nodes.TreeListNode> nodes) =>
                        nodes.SelectMany(n => new[] { n }.Concat(All(n.Nodes)));
                    shown = All(tree.Nodes).Select(n => n.GetDisplayText(0)).ToArray();
                    // The lead-in is the one node whose Tag is an SPUGIkonLeadin; its logger is
                    // kept so its Leadins can be checked after the window has closed.
                    var leadin = All(tree.Nodes).Single(n => n.Tag is SPUGIkonLeadin);
                    logger = ((SPUGIkonLeadin)leadin.Tag).Logger;
                    // The lead-in is selected, and the private popup handler is then invoked with
                    // a null sender in place of the panel's menu item.
                    tree.Selection.Add(leadin);
                    typeof(ucLoggerAssignment).GetMethod("PopupUnassignLogger", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(panel, new object[] { null, EventArgs.Empty });
                    // The same combo is read again, so a count of 0 shows the open summary dropped
                    // the logger without being reopened.
                    offeredAfter = loggers.Properties.Items.Count;
                    ((SPUGBlast)Field(form, "_Project")).IsDirty = false;
                    form.Close();
                }
            });

            // The first node is left out; the next three are logger L1, its lead-in "1(A1)" under
            // it, then logger L2, in depth-first order.
            Assert.Equal(new[] { "Logger L1", "1(A1)", "Logger L2" }, shown.Skip(1).Take(3));
            Assert.Equal(1, offered);
            Assert.Empty(logger.Leadins);
            Assert.Equal(0, offeredAfter);
        }

        /// <summary>View > Timing dependency lists the rings; one given a fixed start from the panel's menu starts then, and so do its holes.</summary>
        [Fact]
        public void TheTimingDependencyPanelGivesARingAFixedStart()
        {
            string file = SaveJob(job => job.Job.MakeRing(job.EbsHoles(3)));
            List<double> times = null;
            int listed = 0;
            WinFormsTestUtil.RunSta(() =>
            {
                using (var form = new SPUGMainForm())
                {
                    form.Show();
                    typeof(SPUGMainForm).GetField("_FileName", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(form, file);
                    typeof(SPUGMainForm).GetMethod("OpenFile", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(form, null);
                    Click(form, "Timing dependency");
                    var panel = (ucTimingDependency)Field(form, "ucTimingDependency1");
                    var grid = Dlg.Field<DevExpress.XtraGrid.Views.Grid.GridView>(panel, "TimingDependencyGridView");
                    // One row, for the one ring the job made.
                    listed = grid.RowCount;
                    // Row 0, the only ring, is selected before the fixed-time handler runs.
                    grid.SelectRow(0);
                    // Registered before the handler that opens the value dialog; the dialog is
                    // answered with 250 through its spin edit.
                    Dlg.Answer<frmEnterDoubleValue>(f =>
                    {
                        Dlg.Field<DevExpress.XtraEditors.SpinEdit>(f, "spinEdit1").Value = 250;
                        Dlg.Press(f, true);
                    });
                    typeof(ucTimingDependency).GetMethod("PopupAssignFixedTime", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(panel, new object[] { null, EventArgs.Empty });
                    var project = (SPUGBlast)Field(form, "_Project");
                    // The ring's start time goes first, followed by each hole's first initiation
                    // point's program time; all four are expected at 250.
                    times = project.Rings.Single().Holes.Select(h => h.Loading.InitPoints[0].ProgramTime).Prepend(project.Rings.Single().StartTime).ToList();
                    project.IsDirty = false;
                    form.Close();
                }
            });

            Assert.Equal(1, listed);
            Assert.Equal(new double[] { 250, 250, 250, 250 }, times);
        }

        /// <summary>A click of the button at the point of the 3D view; the tool manager hands it on after the double-click time.</summary>
        static void ClickView(Control view, System.Drawing.Point p, MouseButtons button = MouseButtons.Left)
        {
            // Press and release both go through Control's protected handlers, each with a click
            // count of one, at the same point.
            foreach (string method in new[] { "OnMouseDown", "OnMouseUp" })
                typeof(Control).GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(view, new object[] { new MouseEventArgs(button, 1, p.X, p.Y, 0) });
            // Messages are pumped in 20 ms steps for the double-click time plus 200 ms, so the
            // tool manager has acted before the test goes on and two ClickView calls in a row are
            // not taken as one double-click.
            for (DateTime until = DateTime.Now.AddMilliseconds(SystemInformation.DoubleClickTime + 200); DateTime.Now < until; System.Threading.Thread.Sleep(20))
                Application.DoEvents();
        }

        [Fact]
        public void EnterRingModeShowsTheRingFaceOnAndTheRingViewPanelStepsToTheNextRingAndGivesBackASavedView()
        {
            string label = null;
            bool second = false;
            double centreY = 0, eyeAlongY = 0, restoredY = -1;
            WinFormsTestUtil.RunSta(() =>
            {
                using (var form = new SPUGMainForm())
                {
                    form.Show();
                    // "New" gives the window an empty project to build the rings in.
                    Click(form, "New");
                    var project = (SPUGBlast)Field(form, "_Project");
                    for (int ring = 0; ring < 2; ring++)
                    {
                        // Ring r lies in the plane Y = 3r; hole i runs from collar (2i, 3r, 0) to
                        // toe (4i − 4, 3r, 10), so for i = 0 the toe is at X = −4 and for i = 2
                        // both ends are at X = 4.
                        project.SelectRange(Enumerable.Range(0, 3).Select(i => project.CreateHole(new T3DVector(i * 2, ring * 3, 0), new T3DVector(i * 4 - 4, ring * 3, 10), new SPUGHoleDesignData { Diameter = 89 })).ToList());
                        project.MakeRingFromSelected(out _, false);
                    }
                    var view = (EVOpenGLControl)Field(form, "glControl1");
                    // Ring 0 is selected before the right-click at its middle collar, (2, 0, 0).
                    project.SelectRange(new IEntity[] { project.Rings[0] });
                    ClickView(view, view.WorldToScreen(new T3DVector(2, 0, 0)), MouseButtons.Right);
                    // The context menu is the private "menu" field of the window's popupMenuTools;
                    // it is closed and its enter-ring-mode item is clicked directly, matched by
                    // the resource string rather than a literal.
                    var menu = (ContextMenuStrip)Field(Field(form, "popupMenuTools"), "menu");
                    menu.Close();
                    menu.Items.Cast<ToolStripItem>().Single(i => i.Text == Galmevo.SPUground.Properties.strResources.stEnterRingMode).PerformClick();
                    Application.DoEvents();
                    var panel = (ucRingViewControls)Field(form, "ucRingViewControls1");
                    ((Button)Field(panel, "btnMemory1")).PerformClick();
                    ((Button)Field(panel, "btnMoveDown")).PerformClick();
                    Application.DoEvents();
                    // Both the project's focused ring and the panel's selected ring must have
                    // moved to ring 1.
                    second = project.FocussedRing == project.Rings[1] && panel.SelectedRing == project.Rings[1];
                    label = ((Control)Field(panel, "labelRingID")).Text;
                    // Ring 1 lies in Y = 3, so the view centre is expected at Y = 3; the eye
                    // line's Y part over the eye distance is expected to be 1, looking straight
                    // along Y at the ring face.
                    centreY = view.Viewport.WorldCentre.Y;
                    eyeAlongY = Math.Abs(view.Viewport.EyeLine.Y) / view.Viewport.EyeDistance;
                    ((Button)Field(panel, "btnView1")).PerformClick();
                    Application.DoEvents();
                    restoredY = view.Viewport.WorldCentre.Y;
                    project.IsDirty = false;
                    form.Close();
                }
            });

            Assert.True(second);
            Assert.Equal("2", label);
            Assert.Equal(3, centreY, 3);
            Assert.Equal(1, eyeAlongY, 3);
            Assert.Equal(0, restoredY, 3);
        }

        [Fact]
        public void TheSectionToolAddsASectionToThePlanInView()
        {
            int sections = -1;
            WinFormsTestUtil.RunSta(() =>
            {
                using (var form = new SPUGMainForm())
                {
                    form.Show();
                    Click(form, "New");
                    var project = (SPUGBlast)Field(form, "_Project");
                    var plan = new SPUGPlanClass(project.LayerManager.LayerByID(72), 0, "P1");
                    // The two included points give the plan extents of X 0 to 20 and Y 0 to 10 at
                    // Z = 0.
                    plan.Extents.Include(new T3DVector(0, 0, 0));
                    plan.Extents.Include(new T3DVector(20, 10, 0));
                    plan.SetExtentsElevation();
                    project.AddEntity(plan);
                    // As a ring manager puts a plan in view
                    NotificationMgr.PostNotification(new NotificationEnterMode("RingView", plan));
                    Application.DoEvents();
                    // With the Section tool on, the clicks at (2, 5, 0) and (18, 5, 0) cross the
                    // plan at Y = 5, inside its extents, and are expected to give one section.
                    Click(form, "Section");
                    var view = (EVOpenGLControl)Field(form, "glControl1");
                    ClickView(view, view.WorldToScreen(new T3DVector(2, 5, 0)));
                    ClickView(view, view.WorldToScreen(new T3DVector(18, 5, 0)));
                    sections = plan.Sections.Count;
                    project.IsDirty = false;
                    form.Close();
                }
            });

            Assert.Equal(1, sections);
        }

        [Fact]
        public void ARevokedLicenceIsDeletedAndTheWindowOffersToSaveThenCloses()
        {
            // A licence for this computer's device ID, valid for a year, is saved before the
            // window opens.
            var details = new CosmosLicenceDetails { ComputerHash = CosmosLicence.GetDeviceID(), ApplicationCode = CosmosLicenceMgr.SPU_PRO, ExpiryDate = DateTime.UtcNow.AddYears(1), SiteName = "Test mine", Addons = new List<string>() };
            CosmosLicenceMgr.SaveLicence(new CosmosLicence { License = Newtonsoft.Json.JsonConvert.SerializeObject(details), Signature = "c2lnbmVk" });
            bool offered = false, closed = false, released = false;
            // The finally block deletes the licence file even if the run throws, so later tests
            // start without it.
            try
            {
                WinFormsTestUtil.RunSta(() =>
                {
                    using (var form = new SPUGMainForm())
                    {
                        form.Show();
                        Click(form, "New");
                        ((SPUGBlast)Field(form, "_Project")).IsDirty = true;
                        // The last revocation check is dated two hours back so that the tick, run
                        // next, finds a check due.
                        typeof(SPUGMainForm).GetField("_LastLicenceRevocationCheck", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(form, DateTime.Now.AddHours(-2));
                        WinFormsTestUtil.Answer<frmMsgBox>(box => box.Close());
                        // Any other modal form is taken as the save offer and answered No, so
                        // nothing is written; frmMsgBox is excluded because it has its own answer.
                        WinFormsTestUtil.Answer<Form>(box => { offered = true; box.DialogResult = DialogResult.No; box.Close(); }, box => box.Modal && !(box is frmMsgBox));
                        // The timer's handler is invoked directly instead of waiting for the
                        // timer.
                        typeof(SPUGMainForm).GetMethod("timerLicenceRevocation_Tick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(form, new object[] { null, EventArgs.Empty });
                        // Both are read inside the using block, before disposal: a hidden window
                        // and a null _Project show that the window closed itself and released the
                        // project.
                        closed = !form.Visible;
                        released = Field(form, "_Project") == null;
                    }
                });
            }
            finally
            {
                CosmosLicenceMgr.DeleteLicenceFile(out _);
            }

            Assert.True(offered);
            Assert.True(released);
            Assert.True(closed);
            Assert.Null(CosmosLicenceMgr.GetCurrentLicence());
        }

        [Fact]
        public void TheUnitsMenuSwitchesBetweenMetricImperialAndFeetAndInches()
        {
            // Starts from metric with feet and inches off, whatever an earlier test left.
            UnitsMgr.SetUnits(true);
            UnitsMgr.SetImperialFeetAndInches(false);
            var states = new List<(bool metric, bool feetAndInches, bool feetAndInchesOffered)>();
            WinFormsTestUtil.RunSta(() =>
            {
                using (var form = new SPUGMainForm())
                {
                    form.Show();
                    // The bar item's Enabled is recorded after each click.
                    var feetAndInches = (DevExpress.XtraBars.BarItem)Field(form, "mnuDisplayUnitsImperialFeetAndInches");
                    // After Imperial: not metric, no feet and inches, option enabled. After Feet
                    // and inches the flag turns on. After Metric the flag stays on but the option
                    // is disabled.
                    foreach (string item in new[] { "Imperial", "Feet and inches", "Metric" })
                    {
                        Click(form, item);
                        states.Add((UnitsMgr.IsMetric, UnitsMgr.ImperialFeetAndInches, feetAndInches.Enabled));
                    }
                    form.Close();
                }
            });
            // UnitsMgr is static, so the flag is turned back off for later tests; the units stay
            // metric from the last click.
            UnitsMgr.SetImperialFeetAndInches(false);

            Assert.Equal(new[] { (false, false, true), (false, true, true), (true, true, false) }, states);
            Assert.Equal("m", UnitsMgr.UnitStr(UnitType.Length));
        }
    }
}
