/*
 * Drives the project's mouse tools and docked controls end to end inside a real, shown window.
 * Each test builds on a five-hole ring, makes a tool current through the tool manager and feeds
 * mouse events into the OpenGL view by reflection. It then checks the project's entities, a
 * workbox's private fields or the pixels the view rendered. The constructor wires blast, view,
 * form and tool manager in that order. Dispose undoes the global registrations so tests in the
 * same collection don't share a main form, open workboxes or settings modules. Click waits out the
 * double-click time so each click reaches the tool as a single one, and Pump lets queued window
 * messages run between steps.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Galmevo.CommonDesign;
using Galmevo.EVLibrary;
using Galmevo.EVLibrary.Entities;
using Galmevo.RMLibrary;
using Galmevo.SPUground;
using Galmevo.SPUground.Classes;
using Galmevo.SPUground.Entities;
using Galmevo.SPUground.Forms;
using Galmevo.SPUground.Tools;
using Galmevo.SPUground.ViewObjects;
using Xunit;

namespace Tests.SPUground
{
    /// <summary>
    /// 009's mouse tools in the 3D view of a project, driven by the view's own mouse events
    /// through the tool manager as the main window joins them.
    /// </summary>
    [Collection("BaseBlastContext")]
    public class ToolJobTests : IDisposable
    {
        /// <summary>
        /// The project under test; every hole, ring, plan, tie and surface the tests create is
        /// added to it, and Dispose deregisters its four settings modules.
        /// </summary>
        readonly SPUGBlast Blast = new SPUGBlast();
        /// <summary>
        /// The host window; it is shown in the constructor so the view has a handle and a client
        /// area for WorldToScreen to map world points into.
        /// </summary>
        readonly Form Form = new Form { ClientSize = new Size(600, 450) };
        /// <summary>
        /// Fills the form, so its screen area follows the client size; tests raise its protected
        /// mouse handlers directly.
        /// </summary>
        readonly EVOpenGLControl View = new EVOpenGLControl { Dock = DockStyle.Fill };
        /// <summary>
        /// Routes the view's mouse events to the current tool; the default tool set in the
        /// constructor is what Dispose switches back to.
        /// </summary>
        readonly ToolManager Tools = new ToolManager();
        /// <summary>
        /// The ring's holes in order of x, so an index fixes a position: Holes[0] at x = 0 up to
        /// Holes[4] at x = 16.
        /// </summary>
        readonly SPUGHole[] Holes;

        public ToolJobTests()
        {
            // Test resources supply the products later looked up by name, such as Emulsion and the
            // 17 ms and 42 ms surface connectors.
            Blast.Resources.AddTestResources();
            Form.Controls.Add(View);
            // The view's Paint and Load events are routed to its own drawing and viewport setup,
            // so showing the form renders the scene that the pixel tests sample.
            View.Paint += (s, e) => View.DoPaint();
            View.Load += (s, e) => View.SetupViewport();
            // The project is attached before the form is shown, so the view has the blast to draw
            // from its first paint.
            Blast.AttachView(View);
            Form.Show();
            // The main window: notifications posted while a tool works reach the observers after it.
            Calnoza.WinForms.AppUtils.MainForm = Form;
            // The manager acts on this project through this view; both are set before the default
            // tool is added.
            Tools.EntityOwner = Blast;
            Tools.EditView = View;
            // NullTool is the fallback: Dispose and several tests switch back to it, and the
            // relabel test expects the manager to return to it after the dialog closes.
            Tools.DefaultTool = new NullTool();
            Tools.AddTool(Tools.DefaultTool);
            // A ring of five holes in the plane z = 0: collars 4 m apart along x, toes 10 m up y.
            Holes = Enumerable.Range(0, 5).Select(i => Blast.CreateHole(new T3DVector(i * 4, 0, 0), new T3DVector(i * 4, 10, 0), new SPUGHoleDesignData { Diameter = 89 })).ToArray();
            // MakeRingFromSelected works on the selection, so the holes are selected first and the
            // selection is cleared afterwards, leaving tools to start with nothing picked.
            Blast.SelectRange(Holes);
            Blast.MakeRingFromSelected(out _, false);
            Blast.SelectNone();
            // Invalidating everything and refreshing rebuilds the views from the new ring before
            // ZoomAll fits it to the window.
            Blast.Invalidate(SPInvalidationSet.INVLD_ALL);
            Blast.RefreshViews();
            View.ZoomAll();
            // Extra pumps let the form's load and paint messages run, so the view is sized and
            // drawn before a test maps points to the screen.
            Pump(5);
        }

        public void Dispose()
        {
            // The current tool is replaced by the default one while its window and workboxes still
            // exist.
            Tools.CurrentTool = Tools.DefaultTool;
            // The main form is cleared before the other forms are closed; the loop below copies
            // Application.OpenForms with ToList because disposing a form removes it from that
            // collection during enumeration.
            Calnoza.WinForms.AppUtils.MainForm = null;
            // The workboxes the tools opened go with their window.
            foreach (Form open in Application.OpenForms.Cast<Form>().Where(f => f != Form).ToList())
                open.Dispose();
            Form.Dispose();
            // The blast's four settings modules are taken out of the global settings manager and
            // the shared blast context is cleared, since both outlive this test object.
            Calnoza.WinForms.AppSettingsMgr.DeRegisterModule(Blast.SPDefaultValues);
            Calnoza.WinForms.AppSettingsMgr.DeRegisterModule(Blast.SPDesignData);
            Calnoza.WinForms.AppSettingsMgr.DeRegisterModule(Blast.OldLoadingRules);
            Calnoza.WinForms.AppSettingsMgr.DeRegisterModule(Blast.UserSettings);
            BlastContext.Context = null;
        }

        /// <summary>
        /// Runs the message loop a fixed number of times so posted paints, tool changes and
        /// notifications are handled; it waits for nothing, so slow work may need a larger count.
        /// </summary>
        static void Pump(int times = 3)
        {
            for (int i = 0; i < times; i++)
                Application.DoEvents();
        }

        /// <summary>
        /// Calls the protected Control handler named, such as OnMouseDown, on the view by
        /// reflection, choosing the overload by the argument's runtime type; this fires the view's
        /// mouse events as input would, without moving the cursor.
        /// </summary>
        void Raise(string method, EventArgs e) =>
            typeof(Control).GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance, null, new[] { e.GetType() }, null).Invoke(View, new object[] { e });

        /// <summary>A left click at a world point; the tool manager hands it on after the double-click time.</summary>
        void Click(T3DVector world, MouseButtons button = MouseButtons.Left)
        {
            // The point is mapped through the view's current transform, so the click lands where
            // the point appears after the last zoom.
            Point p = View.WorldToScreen(world);
            Raise("OnMouseDown", new MouseEventArgs(button, 1, p.X, p.Y, 0));
            Raise("OnMouseUp", new MouseEventArgs(button, 1, p.X, p.Y, 0));
            // With a double-click time of, say, 500 ms, the loop pumps for 700 ms; a second Click
            // sent sooner could be read as a double click.
            DateTime until = DateTime.Now.AddMilliseconds(SystemInformation.DoubleClickTime + 200);
            while (DateTime.Now < until)
            {
                Application.DoEvents();
                // Sleeping between pumps keeps the wait from spinning while timers come due.
                Thread.Sleep(20);
            }
        }

        /// <summary>
        /// Registers the tool, makes it current and pumps, so a workbox the tool opens is already
        /// listed in Application.OpenForms when the test looks for it; returns the same tool.
        /// </summary>
        T Use<T>(T tool) where T : BaseTool
        {
            Tools.AddTool(tool);
            Tools.CurrentTool = tool;
            Pump();
            return tool;
        }

        /// <summary>The control placed in a dock panel, as the main window holds its tool bars and palettes.</summary>
        T Docked<T>(T control) where T : Control
        {
            // Each call makes a new DockManager on the test form; the control fills a container
            // inside a 220-pixel panel docked left.
            var container = new DevExpress.XtraBars.Docking.ControlContainer();
            control.Dock = DockStyle.Fill;
            container.Controls.Add(control);
            var dock = new DevExpress.XtraBars.Docking.DockPanel { Width = 220 };
            dock.Controls.Add(container);
            new DevExpress.XtraBars.Docking.DockManager { Form = Form }.AddPanel(DevExpress.XtraBars.Docking.DockingStyle.Left, dock);
            return control;
        }

        /// <summary>Every hole loaded by one rule: 2 m of stemming over emulsion primed by an electronic detonator at 9 m.</summary>
        void LoadWithElectronicDetonators()
        {
            // The detonator product must exist before the selector lookup by the same name further
            // down.
            Blast.Resources.AddResource(new ISResource { Name = "Electronic detonator", Abbrev = "EDD", PackName = "Electronic detonator 10m", Source = "TEST",
                TieType = ISShockTube.TieTypeExternal, UnitLength = 10, CompLength = 1, IsCosmosProduct = false });
            // One rule carries the loading below; ApplyRules then applies it to the holes.
            HoleLoadingRule rule = Blast.OldLoadingRules.AddRule();
            var loading = new HoleLoading { Diameter = 89, Length = 10 };
            // Decks[1] exists only after this AddDeck call; deck 0 is then set to 2 m as the
            // stemming and deck 1 takes the emulsion.
            loading.AddDeck(0, HoleDeckType.Standard);
            loading.Decks[1].Explosive = Blast.Resources.OfType<ExplResource>().First(x => x.Name == "Emulsion");
            loading.SetDeckLength(loading.Decks[0], 2);
            // The initiation point at 9 m goes into deck index 1, the emulsion; the deck tests
            // click 6 m down a hole, inside that deck, and expect this single point's time to
            // change.
            loading.AddInitPt(new InitiationPoint(Blast.Resources.GetSelector(Blast.Resources.OfType<ISResource>().First(x => x.Name == "Electronic detonator").GetRID(), true), 9.0), 1);
            rule.Loading.AssignData(loading);
            Blast.ApplyRules(true, out _, out _, out _, false);
            // Auto timing is turned off on the ring so the tests read back the deck times they
            // set.
            Blast.Rings.First().AutoTiming = false;
            Blast.Invalidate(SPInvalidationSet.INVLD_ALL);
            Blast.RefreshViews();
            Pump();
        }

        [Fact]
        public void TieToolTiesTheHolesClickedOneAfterTheOtherWithThePaletteProduct()
        {
            // The palette is docked so it has a window; its first two slots are filled with the 17
            // ms and 42 ms connectors before Initialize reads them.
            var palette = Docked(new ucISPalette());
            var resources = Blast.Resources;
            resources.SelectAt(Blast.Resources.OfType<ISResource>().First(x => x.PackName == "Surface connector 17ms").GetRID(), 0);
            resources.SelectAt(Blast.Resources.OfType<ISResource>().First(x => x.PackName == "Surface connector 42ms").GetRID(), 1);
            palette.Initialize(resources, Blast.PickLists);
            // The tie tool takes its product from this palette.
            Use(new SPTieTool(new DevExpress.XtraBars.BarButtonItem(), palette));
            // The second product of the palette is picked for the tie.
            CheckBox second = Field<CheckBox>(palette, "checkButton2");
            // The palette's private check button is clicked through its protected OnClick,
            // choosing the second slot, the 42 ms connector.
            second.GetType().GetMethod("OnClick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(second, new object[] { EventArgs.Empty });
            // Hole 0 and then hole 1 clicked in turn make one forward tie from the first to the
            // second.
            Click(Holes[0].Coords);
            Click(Holes[1].Coords);
            SPTie tie = Assert.IsType<SPTie>(Holes[0].ForwardTies.Single());
            Assert.Same(Holes[1], tie.Node2);
            Assert.Equal("Surface connector 42ms", tie.Selector.DeviceResource.PackName);
            // The tie's connector is counted in the project's quantities.
            Blast.Invalidate(SPInvalidationSet.INVLD_QUANTITIES);
            Blast.RefreshViews();
            // After the quantities are refreshed, the one tie counts as one unit of its connector.
            Assert.Equal(1, Blast.Consumption.GetConsumption(tie.Selector.DeviceResource));
        }

        [Fact]
        public void EbsToolTimesTheHolesClickedAndStepsItsTime()
        {
            // The set tool reads its time from this toolbar at each click.
            var toolbar = Docked(new ucEBSToolBar());
            Use(new SPEBSSetTool(new DevExpress.XtraBars.BarButtonItem(), toolbar));
            toolbar.SetTime(100);
            Click(Holes[2].Coords);
            Click(Holes[3].Coords);
            Assert.Equal(100, Holes[2].ProgramTime);
            // The first hole clicked gets exactly 100; the next is only required to be later, so
            // the size of the step is left open.
            Assert.True(Holes[3].ProgramTime > 100);
        }

        [Fact]
        public void DeckToolSetsTheTimeOfTheDeckClicked()
        {
            LoadWithElectronicDetonators();
            var toolbar = Docked(new ucEBSToolBar());
            Use(new SPEbsDeckSetTool(new DevExpress.XtraBars.BarButtonItem(), toolbar));
            toolbar.SetTime(250);
            // Six metres down hole 1 lies below the 2 m stemming, in the emulsion deck holding the
            // only initiation point, at 9 m.
            Click(Holes[1].GetPositionDownHole(6));
            Assert.Equal(250, Holes[1].Loading.InitPoints.Single().ProgramTime);
        }

        [Fact]
        public void DeckAddSubtractToolAddsTheWorkboxTimeToTheDecksPicked()
        {
            LoadWithElectronicDetonators();
            // The deck starts at 40 ms; with the workbox on its second action and 25 ms, Apply
            // gives the 65 checked, so 40 + 25 = 65.
            Holes[1].SetDeckTime(40, 1);
            SPEbsDeckAddSubTool tool = Use(new SPEbsDeckAddSubTool());
            // The add and subtract tool opens its workbox when made current, so exactly one is
            // found among the open forms.
            var workbox = Application.OpenForms.OfType<EbsDeckSetToolWorkbox>().Single();
            // The click picks the deck; the time changes only when Apply is pressed below.
            Click(Holes[1].GetPositionDownHole(6));
            var group = (DevExpress.XtraEditors.RadioGroup)typeof(EbsDeckSetToolWorkbox).GetField("rgActionType", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(workbox);
            var time = (DevExpress.XtraEditors.SpinEdit)typeof(EbsDeckSetToolWorkbox).GetField("editTime", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(workbox);
            // Index 1 of the action group is the adding choice, as the sum checked below shows.
            group.SelectedIndex = 1;
            time.Value = 25;
            ((Button)typeof(EbsDeckSetToolWorkbox).GetField("btnApply", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(workbox)).PerformClick();
            Assert.Equal(65, Holes[1].Loading.InitPoints.Single().ProgramTime);
        }

        [Fact]
        public void LabellingToolGivesTheClickedHoleTheWorkboxLabelAndStepsIt()
        {
            Use(new SPHoleLabellingTool());
            var workbox = Application.OpenForms.OfType<HoleLabelWorkboxForm>().Single();
            // The workbox label goes to the next hole clicked, and the workbox then steps its
            // trailing number, R7 to R8.
            workbox.HoleID = "R7";
            Click(Holes[3].Coords);
            Assert.Equal("R7", Holes[3].HoleID);
            Assert.Equal("R8", workbox.HoleID);
        }

        [Fact]
        public void DummyHoleToolAddsAConnectionPointWhereClicked()
        {
            Use(new SPDummyHoleTool());
            // The point (6, 5) lies inside the ring between the tracks of holes 1 and 2 at x = 4
            // and 8, 2 m from each.
            Click(new T3DVector(6, 5, 0));
            SPConnectionPoint point = Blast.Nodes.OfType<SPConnectionPoint>().Single();
            // A precision of 0 compares whole metres, so the screen-to-world round trip may be off
            // by under half a metre.
            Assert.Equal(6, point.Coords.X, 0);
            Assert.Equal(5, point.Coords.Y, 0);
        }

        [Fact]
        public void DrillDirectionArrowAcrossTheRingOutlineTurnsItsDrillDirection()
        {
            Use(new DrillDirectionArrowTool());
            // The arrow runs from inside the ring at y = 5 to below the collars at y = -6,
            // crossing the collar line y = 0; the drill direction is then expected along negative
            // y, to one decimal.
            Click(new T3DVector(8, 5, 0));
            Click(new T3DVector(8, -6, 0));
            T3DVector direction = ((SPUGRingClass)Blast.Rings.First()).DrillDirection;
            Assert.Equal(-1, direction.Y, 1);
        }

        [Fact]
        public void PlanToolAddsThePlanDraggedAtTheElevationGiven()
        {
            // The add-plan dialog is answered as soon as it shows: its first text field gets P1
            // and it is accepted, so the drag below does not stall on a modal window.
            Tests.WinForms.WinFormsTestUtil.Answer<frmAddPlanClass>(dialog =>
            {
                dialog.Controls.OfType<DevExpress.XtraEditors.TextEdit>().First().Text = "P1";
                dialog.AcceptButton.PerformClick();
            });
            Use(new SPUGPlanTool());
            // A drag from (2, 2) to (10, 8) is raised as down, move and up; the plan's extents
            // must then span 8 m in x.
            Point a = View.WorldToScreen(new T3DVector(2, 2, 0)), b = View.WorldToScreen(new T3DVector(10, 8, 0));
            Raise("OnMouseDown", new MouseEventArgs(MouseButtons.Left, 1, a.X, a.Y, 0));
            Raise("OnMouseMove", new MouseEventArgs(MouseButtons.Left, 0, b.X, b.Y, 0));
            Raise("OnMouseUp", new MouseEventArgs(MouseButtons.Left, 1, b.X, b.Y, 0));
            SPUGPlanClass plan = Blast.Entities().OfType<SPUGPlanClass>().Single();
            Assert.Equal("P1", plan.ID);
            Assert.Equal(8, plan.Extents.MaxX - plan.Extents.MinX, 0);
        }

        [Fact]
        public void SectionToolAddsASectionToTheFocussedPlan()
        {
            var plan = new SPUGPlanClass(Blast.LayerManager.LayerByID(72), 0, "P1");
            Blast.AddEntity(plan);
            // The section tool adds to the focussed plan, so the plan is added and focussed before
            // the tool is used.
            Blast.FocussedPlan = plan;
            Use(new SPUGSectionTool());
            // The two clicks give the section's start and end, at x = 2 and x = 14.
            Click(new T3DVector(2, 2, 0));
            Click(new T3DVector(14, 2, 0));
            SectionClass section = plan.Sections.Single();
            Assert.Equal(2, section.StartPt.X, 0);
            Assert.Equal(14, section.EndPt.X, 0);
        }

        /// <summary>With grid snapping on, an end clicked on a point stays on it; a free click takes the grid.</summary>
        [Fact]
        public void SectionToolEndsOnThePointClickedWhileSnappingToTheGrid()
        {
            var plan = new SPUGPlanClass(Blast.LayerManager.LayerByID(72), 0, "P1");
            Blast.AddEntity(plan);
            Blast.FocussedPlan = plan;
            // The second end is clicked on this point entity, at (13.3, 2.6).
            Blast.AddEntity(new PointClass(new T3DVector(13.3, 2.6, 0), Blast.LayerManager.DefaultLayer));
            Blast.RefreshViews();
            View.ShowGrid = true;
            View.GridMode = EVGridMode.Planar;
            View.SnapToGrid = true;
            // With 3 m spacing the free click at x = 2.2 moves to the grid line at 3, while the
            // click on the point keeps 13.3 instead of moving to 12.
            View.SimpleGridSpacing = 3;
            Use(new SPUGSectionTool());
            Click(new T3DVector(2.2, 2.2, 0));
            Click(new T3DVector(13.3, 2.6, 0));
            SectionClass section = plan.Sections.Single();
            Assert.Equal(3, section.StartPt.X, 1);
            Assert.Equal(13.3, section.EndPt.X, 1);
        }

        [Fact]
        public void LeadinToolAddsALeadinToTheHoleClicked()
        {
            Use(new SPUGEbsLeadinTool());
            // Hole 4's collar, at x = 16, is the right end of the ring.
            Click(Holes[4].Coords);
            Assert.NotNull(Holes[4].Leadin);
        }

        /// <summary>With toes checked, a click between two holes, well away from both, picks no hole.</summary>
        [Fact]
        public void LeadinToolClickAwayFromTheHolesAddsNoLeadin()
        {
            // The point (2, 5) is midway between the tracks of holes 0 and 1, 2 m from each and
            // halfway along them.
            Use(new SPUGEbsLeadinTool { CheckToesFromVisibility = CheckToesSelection.Always });
            Click(new T3DVector(2, 5, 0));
            Assert.All(Holes, hole => Assert.Null(hole.Leadin));
        }

        /// <summary>Opening and closing the tie tool keeps the multi and auto tie preferences the user set.</summary>
        [Fact]
        public void TieToolKeepsTheTiePreferencesWhenClosed()
        {
            // Both preferences are true before the tool opens; switching to the default tool
            // closes it, and both must still read true.
            Blast.SPDefaultValues.AllowMultiTieConnect = true;
            Blast.SPDefaultValues.AutoTieConnect = true;
            Use(new SPTieTool(new DevExpress.XtraBars.BarButtonItem(), Docked(new ucISPalette())));
            Tools.CurrentTool = Tools.DefaultTool;
            Assert.True(Blast.SPDefaultValues.AllowMultiTieConnect);
            Assert.True(Blast.SPDefaultValues.AutoTieConnect);
        }

        [Fact]
        public void LoadingToolShowsTheLoadingOfTheHolePicked()
        {
            LoadWithElectronicDetonators();
            Use(new SPUGLoadingTool());
            var workbox = Application.OpenForms.OfType<frmLoadingTool>().Single();
            Click(Holes[2].Coords);
            var combo = (DevExpress.XtraEditors.ComboBoxEdit)typeof(frmLoadingTool).GetField("cbxHoleID", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(workbox);
            // The combo shows the picked hole as text ending in a slash and its ID; only that
            // ending is checked.
            Assert.EndsWith("/" + Holes[2].HoleID, combo.Text);
        }

        /// <summary>Load all in the loading tool's workbox, on holes the rules have loaded: all are visited, none loaded again.</summary>
        [Fact]
        public void LoadingToolsLoadAllReportsTheHolesVisitedAndLoaded()
        {
            LoadWithElectronicDetonators();
            Use(new SPUGLoadingTool());
            var workbox = Application.OpenForms.OfType<frmLoadingTool>().Single();
            string shown = null;
            // A recursive walk over every nested control, so labels inside the message box's
            // panels are found too.
            System.Collections.Generic.IEnumerable<Control> all(Control c) => c.Controls.Cast<Control>().SelectMany(x => new[] { x }.Concat(all(x)));
            // When the box shows, its labels' texts are joined into one string and it is closed so
            // the button click can return.
            Tests.WinForms.WinFormsTestUtil.Answer<Calnoza.WinForms.frmMsgBox>(box =>
            {
                shown = string.Join(" ", all(box).OfType<Label>().Select(l => l.Text));
                box.Close();
            });
            ((Button)workbox.Controls.Find("btnLoadAll", true).Single()).PerformClick();
            // LoadWithElectronicDetonators already loaded all five holes through the rules, so
            // load all visits five and loads none.
            Assert.Contains("5 holes visited, 0 loaded by the rules", shown);
        }

        /// <summary>The actual loading opened from the workbox and closed leaves no undo step open.</summary>
        [Fact]
        public void LoadingToolsActualLoadingLeavesNoUndoStepOpen()
        {
            LoadWithElectronicDetonators();
            Use(new SPUGLoadingTool());
            var workbox = Application.OpenForms.OfType<frmLoadingTool>().Single();
            Click(Holes[2].Coords);
            // With the editor set to the actual loading, the edit button opens the actual-loading
            // dialog, which is closed at once; no undo transaction may stay open after that.
            Field<ucLoadingEditor>(workbox, "ucLoadingEditor1").DisplayingActual = true;
            Tests.WinForms.WinFormsTestUtil.Answer<Galmevo.CommonDesign.Forms.frmEditLoadingDlg>(f => f.Close());
            ((Button)workbox.Controls.Find("btnEditLoading", true).Single()).PerformClick();
            Assert.False(Blast.UndoManager.InTransaction());
        }

        [Fact]
        public void CardinalViewsToolTurnsTheViewOnItsClick()
        {
            var button = new DevExpress.XtraBars.BarButtonItem();
            // The tool acts on its bar button's click rather than on mouse input in the view, so
            // it is only added, never made current through Use.
            Tools.AddTool(new RotateCardinalViewsTool(button));
            T3DVector before = new T3DVector(View.WorldViewer);
            // BarItem's protected OnClick is invoked with a null argument; the viewer position
            // copied beforehand must then differ by more than 0.01.
            typeof(DevExpress.XtraBars.BarItem).GetMethod("OnClick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(button, new object[] { null });
            Pump();
            Assert.False(before.Equals(View.WorldViewer, 0.01));
        }

        /// <summary>
        /// Reads a private instance field by name from the object's runtime type; a wrong name
        /// yields a null FieldInfo and the call throws.
        /// </summary>
        static T Field<T>(object form, string name) => (T)form.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);

        [Fact]
        public void ClipToolKeepsThePartOfThePolylinesInsideThePolygonPicked()
        {
            var polygon = new PolylineClass(PolylineClassType.Polygon, Blast.LayerManager.DefaultLayer);
            polygon.CoordsList.AddRange(new[] { new T3DVector(-1, 2, 0), new T3DVector(17, 2, 0), new T3DVector(17, 8, 0), new T3DVector(-1, 8, 0) });
            var line = new PolylineClass(PolylineClassType.Polyline, Blast.LayerManager.DefaultLayer);
            // The line at y = 5 runs from x = -3 to 21 across the polygon spanning x = -1 to 17,
            // so the piece kept runs from -1 to 17.
            line.CoordsList.AddRange(new[] { new T3DVector(-3, 5, 0), new T3DVector(21, 5, 0) });
            Blast.AddEntity(polygon);
            Blast.AddEntity(line);
            Blast.SelectNone();
            Blast.RefreshViews();
            Use(new SPClipPolylineToPolygonTool());
            var dialog = Application.OpenForms.OfType<frmClipPolylinesToPolygonDlg>().Single();
            // With the polygon option checked, the click at (10, 8) on the polygon's top edge
            // picks the polygon, and the click at (19, 5) picks the line outside it.
            Field<DevExpress.XtraEditors.CheckEdit>(dialog, "checkPolygon").Checked = true;
            Click(new T3DVector(10, 8, 0));
            Click(new T3DVector(19, 5, 0));
            Field<Button>(dialog, "btnApply").PerformClick();
            PolylineClass clipped = Blast.Entities().OfType<PolylineClass>().Single(x => x.PolylineType == PolylineClassType.Polyline);
            Assert.Equal(new[] { -1.0, 17.0 }, clipped.CoordsList.Select(x => Math.Round(x.X, 1)).OrderBy(x => x));
            // The clipped piece takes the line's place, and the original line is no longer in the
            // project.
            Assert.False(Blast.Contains(line));
        }

        [Fact]
        public void SelectToolMenuMakesARingOfTheHolesPicked()
        {
            // Three more holes, 14 m up y and clear of the ring, to be made into a second ring
            // through the context menu.
            SPUGHole[] more = Enumerable.Range(0, 3).Select(i => Blast.CreateHole(new T3DVector(i * 4, 14, 0), new T3DVector(i * 4, 24, 0), new SPUGHoleDesignData { Diameter = 89 })).ToArray();
            Blast.RefreshViews();
            View.ZoomAll();
            Pump();
            // The select tool's context menu needs a bar manager bound to the form; both are set
            // on the tool manager before the tool becomes current.
            Tools._BarManager = new DevExpress.XtraBars.BarManager { Form = Form };
            Tools.ContextMenu = new DevExpress.XtraBars.PopupMenu { Manager = Tools._BarManager };
            Use(new SPUGSelectTool());
            Blast.SelectRange(more);
            // A right click on a selected hole opens the menu; its items are read from the private
            // menu strip and matched by resource text.
            Click(more[1].Coords, MouseButtons.Right);
            ContextMenuStrip menu = Field<ContextMenuStrip>(Tools.ContextMenu, "menu");
            ToolStripItem make = menu.Items.Cast<ToolStripItem>().Single(i => i.Text == Galmevo.SPUground.Properties.strResources.stMakeRingFromSelected);
            // The menu is closed before the item is clicked, so no popup stays open while the ring
            // is made.
            menu.Close();
            make.PerformClick();
            Assert.Equal(2, Blast.Rings.Count);
            Assert.All(more, x => Assert.Same(Blast.Rings.Last(), x.Ring));
        }

        [Fact]
        public void RingViewControlsStepToTheNextRing()
        {
            SPUGHole[] more = Enumerable.Range(0, 3).Select(i => Blast.CreateHole(new T3DVector(i * 4, 14, 0), new T3DVector(i * 4, 24, 0), new SPUGHoleDesignData { Diameter = 89 })).ToArray();
            Blast.SelectRange(more);
            Blast.MakeRingFromSelected(out _, false);
            // The controls get the project, tool manager and view through properties, and the
            // first ring is the starting point.
            var controls = Docked(new ucRingViewControls { Project = Blast, ToolManager = Tools, GlControl = View });
            controls.SelectedRing = Blast.Rings.First();
            // The observer is registered only around the click; unregistering in finally keeps it
            // out of later tests even if the click throws.
            var entered = new Observer();
            Calnoza.WinForms.NotificationMgr.RegisterObserver(entered);
            try
            {
                Field<Button>(controls, "btnMoveDown").PerformClick();
                Pump();
            }
            finally
            {
                Calnoza.WinForms.NotificationMgr.UnRegisterObserver(entered);
            }
            // Exactly one enter-mode message is expected, naming RingView with the last ring, the
            // one after the first, as target.
            var message = entered.Messages.OfType<Calnoza.WinForms.NotificationEnterMode>().Single();
            Assert.Equal("RingView", message._Mode);
            Assert.Same(Blast.Rings.Last(), message._Target);
        }

        [Fact]
        public void RingViewControlsClipToTheDepthsAskedWithinTheHoles()
        {
            // The slice direction is set before the controls measure depth, so GetZExtents works
            // along that view direction.
            View.SetViewElevSliceDir(0);
            Pump();
            var controls = Docked(new ucRingViewControls { Project = Blast, ToolManager = Tools, GlControl = View });
            controls.SelectedRing = Blast.Rings.First();
            controls.GetZExtents(View, Blast.Holes().Where(x => x.IsVisible()), out double near, out double far);
            // A fiftieth of the depth range is the tolerance on each clip plane, compared after
            // dividing out the view's Z compression.
            double step = (far - near) / 50;
            Assert.True(far - near > 2);

            // From in front of the holes to their middle: the slider starts at the nearest hole.
            controls.ResetTrackbarLimits(near - (far - near), (near + far) / 2);
            // Example: with near 0 and far 10 the range asked is -10 to 5; the near clip must come
            // out at -0.5, half a metre before the nearest hole, and the far clip at 5.5.
            Assert.InRange(View.NearClip / EVOpenGLControl.Z_COMPRESSION, near - 0.5 - step, near - 0.5 + step);
            Assert.InRange(View.FarClip / EVOpenGLControl.Z_COMPRESSION, (near + far) / 2 + 0.5 - step, (near + far) / 2 + 0.5 + step);
        }

        /// <summary>A plan ID too long for the label even at 4 points: its view entered again keeps the label at 4 points.</summary>
        [Fact]
        public void RingViewControlsShowAPlanIDTooLongForTheLabelAgain()
        {
            // Sixteen repeats of a 23-character phrase give a 368-character plan ID.
            var plan = new SPUGPlanClass(Blast.LayerManager.LayerByID(72), 0, string.Concat(Enumerable.Repeat("Level 1040 north drive ", 16)));
            Blast.AddEntity(plan);
            var controls = Docked(new ucRingViewControls { Project = Blast, ToolManager = Tools, GlControl = View });
            // Selecting the plan, then null, then the plan again enters its view a second time;
            // the label font must come out at 4 points again.
            controls.SelectedRing = plan;
            controls.SelectedRing = null;
            controls.SelectedRing = plan;
            Assert.Equal(4, Field<Control>(controls, "labelRingID").Font.Size);
        }

        [Fact]
        public void HolesTiesPlansAndSurfacesDrawInTheView()
        {
            // Extents from (-2, -2) to (18, 12) put the plan's top edge at y = 12, where the
            // outline check at (8, 12) looks.
            var plan = new SPUGPlanClass(Blast.LayerManager.LayerByID(72), 0, "P1");
            plan.Extents.Include(new T3DVector(-2, -2, 0));
            plan.Extents.Include(new T3DVector(18, 12, 0));
            plan.SetExtentsElevation();
            Blast.AddEntity(plan);
            var surface = new SPSurfaceClass(Blast.LayerManager.DefaultLayer);
            // The surface's private Delaunay field is set from four corners spanning x = 20 to 28
            // and y = 0 to 10; their centre (24, 5) lies on both diagonals, so whichever the
            // triangulation uses, the edge check passes through it.
            typeof(BaseSurface).GetField("_Delaunay", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(surface,
                new EVDelaunay(new[] { new T3DVector(20, 0, 0), new T3DVector(28, 0, 0), new T3DVector(28, 10, 0), new T3DVector(20, 10, 0) }));
            Blast.AddEntity(surface);
            // A 42 ms tie from hole 0 at x = 0 to hole 1 at x = 4 passes through (2, 0), where the
            // tie check looks.
            SPTie.AddTie(Holes[0], Holes[1], Blast.Resources.GetSelector(Blast.Resources.OfType<ISResource>().First(x => x.PackName == "Surface connector 42ms").GetRID(), true), 0);
            // Layer 72 is made visible so the plan on it is drawn.
            Blast.LayerManager.LayerByID(72).Visible = true;
            Blast.SelectNone();
            Blast.Invalidate(SPInvalidationSet.INVLD_ALL);
            Blast.RefreshViews();
            View.ZoomAll();
            Pump(5);
            using (Bitmap picture = View.GetScreenBitmap())
            {
                // Pixel (2, 2), in the corner, is taken as the background colour.
                Color background = picture.GetPixel(2, 2);
                // Checks a 5 by 5 pixel square around the point's screen position and reports
                // whether any pixel differs from the background.
                bool Drawn(T3DVector at)
                {
                    Point p = View.WorldToScreen(at);
                    for (int x = p.X - 2; x <= p.X + 2; x++)
                        for (int y = p.Y - 2; y <= p.Y + 2; y++)
                            if (picture.GetPixel(x, y).ToArgb() != background.ToArgb())
                                return true;
                    return false;
                }
                // (8, 5) is halfway along hole 2's track.
                Assert.True(Drawn(new T3DVector(8, 5, 0)), "hole track");
                Assert.True(Drawn(new T3DVector(2, 0, 0)), "tie");
                Assert.True(Drawn(new T3DVector(8, 12, 0)), "plan outline");
                Assert.True(Drawn(new T3DVector(24, 5, 0)), "surface triangle edge");
                // (10, 5) lies inside the ring, midway between the tracks at x = 8 and 12, where
                // nothing is drawn.
                Assert.False(Drawn(new T3DVector(10, 5, 0)), "empty ground");
            }
        }

        [Fact]
        public void TieLegendListsTheSurfaceTiesOfTheBlast()
        {
            var resources = Blast.Resources;
            resources.SelectAt(Blast.Resources.OfType<ISResource>().First(x => x.PackName == "Surface connector 17ms").GetRID(), 0);
            resources.SelectAt(Blast.Resources.OfType<ISResource>().First(x => x.PackName == "Surface connector 42ms").GetRID(), 1);
            // Two ties, one with each connector, give the legend two products to list.
            SPTie.AddTie(Holes[0], Holes[1], resources.Selectors[0], 0);
            SPTie.AddTie(Holes[1], Holes[2], resources.Selectors[1], 0);
            Blast.Invalidate(SPInvalidationSet.INVLD_ALL);
            Blast.RefreshViews();
            // The top right corner, where the legend goes, as the main window draws it after the scene.
            int Drawn()
            {
                // Counts the pixels differing from the corner colour in a 140 by 90 area at the
                // view's top right.
                using (Bitmap picture = View.GetScreenBitmap())
                    return Enumerable.Range(View.Width - 140, 140).Sum(x => Enumerable.Range(0, 90).Count(y => picture.GetPixel(x, y).ToArgb() != picture.GetPixel(2, 2).ToArgb()));
            }
            int without = Drawn();
            // With AfterRender set, the legend is drawn over the scene, and the count must rise by
            // more than 100 pixels.
            View.AfterRender = view => SPTieLegend.DrawTieLegend(Blast, view);
            Assert.True(Drawn() > without + 100, "legend drawn");
        }

        [Fact]
        public void ClipOutsideKeepsThePiecesOutsideThePolygonAndCanKeepTheOriginal()
        {
            var polygon = new PolylineClass(PolylineClassType.Polygon, Blast.LayerManager.DefaultLayer);
            // A 10 m square with the line at y = 5 from x = -5 to 15; the pieces outside run from
            // -5 to 0 and from 10 to 15.
            polygon.CoordsList.AddRange(new[] { new T3DVector(0, 0, 0), new T3DVector(10, 0, 0), new T3DVector(10, 10, 0), new T3DVector(0, 10, 0) });
            var line = new PolylineClass(PolylineClassType.Polyline, Blast.LayerManager.DefaultLayer);
            line.CoordsList.AddRange(new[] { new T3DVector(-5, 5, 0), new T3DVector(15, 5, 0) });
            Blast.AddEntity(line);
            Blast.UndoManager.BeginTransaction("clip");
            // The clip runs inside an undo transaction that is committed straight after.
            Blast.ClipPolylinesToPolygon(polygon, new System.Collections.Generic.List<PolylineClass> { line }, View.GetTransform(), Blast.LayerManager.LayerByID(33), false, true);
            Blast.UndoManager.CommitTransaction();
            // Every polyline but the original is reduced to its sorted x values, and the pieces
            // are ordered by their first value.
            var pieces = Blast.Entities().OfType<PolylineClass>().Where(x => x != line).Select(x => x.CoordsList.Select(c => Math.Round(c.X, 1)).OrderBy(c => c).ToArray()).OrderBy(x => x[0]).ToList();
            Assert.Equal(new[] { new[] { -5.0, 0.0 }, new[] { 10.0, 15.0 } }, pieces);
            Assert.True(Blast.Contains(line));
        }

        [Fact]
        public void PrintManagerToolFramesTheAreaDraggedInThePapersShape()
        {
            var button = new DevExpress.XtraBars.BarButtonItem();
            var tool = new SPPrintMgrTool(button);
            Tools.AddTool(tool);
            // The print manager tool becomes current through its bar button's protected OnClick
            // rather than through Use.
            typeof(DevExpress.XtraBars.BarItem).GetMethod("OnClick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(button, new object[] { null });
            Pump();
            Point a = View.WorldToScreen(new T3DVector(0, 0, 0)), b = View.WorldToScreen(new T3DVector(16, 10, 0));
            Raise("OnMouseDown", new MouseEventArgs(MouseButtons.Left, 1, a.X, a.Y, 0));
            Raise("OnMouseMove", new MouseEventArgs(MouseButtons.Left, 0, b.X, b.Y, 0));
            Raise("OnMouseUp", new MouseEventArgs(MouseButtons.Left, 1, b.X, b.Y, 0));
            // After the drag the tool must still be current and have opened its workbox.
            Assert.Same(tool, Tools.CurrentTool);
            Assert.NotNull(tool.Workbox);
            // The frame takes the paper's shape across the width dragged.
            Assert.Equal(Math.Abs(b.X - a.X), tool.ScreenRectangle.Width);
            // The height must be the width times the paper's aspect ratio, within one pixel of
            // truncation: a 400-pixel drag with ratio 0.7 allows 279 to 281.
            Assert.InRange(tool.ScreenRectangle.Height, (int)(tool.ScreenRectangle.Width * tool.Workbox.AspectRatio) - 1, (int)(tool.ScreenRectangle.Width * tool.Workbox.AspectRatio) + 1);
        }

        [Fact]
        public void RelabelToolGivesTheDuplicateHoleANewLabel()
        {
            // Hole 3 takes hole 1's label, leaving four distinct IDs among five holes before the
            // tool runs.
            Holes[3].HoleID = Holes[1].HoleID;
            Use(new SPRelabelDuplTool());
            // The tool opens its dialog on activation; the extra pumps let it show.
            Pump(5);
            var dialog = Application.OpenForms.OfType<frmRelabelDuplsDlg>().Single();
            Field<Button>(dialog, "simpleButton1").PerformClick();
            Field<Button>(dialog, "btnOK").PerformClick();
            Pump();
            // After OK all five labels must be distinct again, and the manager must be back on its
            // default tool.
            Assert.Equal(5, Holes.Select(x => x.HoleID).Distinct().Count());
            Assert.Same(Tools.DefaultTool, Tools.CurrentTool);
        }

        /// <summary>
        /// Records every notification it receives, in arrival order, for the ring view test to
        /// search after its click.
        /// </summary>
        sealed class Observer : Calnoza.WinForms.INotifyObserver
        {
            public readonly System.Collections.Generic.List<Calnoza.WinForms.NotificationMessage> Messages = new System.Collections.Generic.List<Calnoza.WinForms.NotificationMessage>();
            public void Notification(Calnoza.WinForms.NotificationMessage message) => Messages.Add(message);
        }
    }
}
