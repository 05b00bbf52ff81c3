/*
 * Each test builds on a fresh SPUGBlast with test resources and its own temp folder, both made by
 * the constructor. Helpers make fans of holes, rings from them, a single loading rule and a chain
 * of ties, which the tests combine. Before reading derived values such as quantities, timing or
 * the time sequence, tests call Invalidate with the matching set and then RefreshViews. Projects
 * opened from files go through Open, so that Dispose takes down their settings modules along with
 * Blast's, then clears BlastContext and deletes the folder.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using Calnoza.Utils;
using Galmevo.CommonDesign;
using Galmevo.EVLibrary;
using Galmevo.EVLibrary.Entities;
using Galmevo.RMLibrary;
using Galmevo.SPReporting;
using Galmevo.SPReporting.Classes;
using Galmevo.SPUground;
using Galmevo.SPUground.Calculations;
using Galmevo.SPUground.Classes;
using Galmevo.SPUground.Entities;
using Xunit;

namespace Tests.SPUground
{
    /// <summary>
    /// The jobs of an underground blast project, through SPUGBlast as the program uses it: a new project with holes in
    /// rings, loaded by rules, tied and timed, saved and opened again, searched, exported and reported.
    /// </summary>
    [Collection("BaseBlastContext")]
    public class BlastJobTests : IDisposable
    {
        /// <summary>
        /// The products and selectors looked up below by name are taken from this project's
        /// resources.
        /// </summary>
        internal readonly SPUGBlast Blast;
        readonly string _Folder = Path.Combine(Path.GetTempPath(), "blast009-" + Guid.NewGuid().ToString("N"));

        public BlastJobTests()
        {
            Blast = new SPUGBlast();
            Blast.Resources.AddTestResources();
            Directory.CreateDirectory(_Folder);
        }

        public void Dispose()
        {
            // Append yields Blast after the opened projects without changing _Opened.
            foreach (SPUGBlast blast in _Opened.Append(Blast))
            {
                Calnoza.WinForms.AppSettingsMgr.DeRegisterModule(blast.SPDefaultValues);
                Calnoza.WinForms.AppSettingsMgr.DeRegisterModule(blast.SPDesignData);
                Calnoza.WinForms.AppSettingsMgr.DeRegisterModule(blast.OldLoadingRules);
                Calnoza.WinForms.AppSettingsMgr.DeRegisterModule(blast.UserSettings);
            }
            BlastContext.Context = null;
            Directory.Delete(_Folder, true);
        }

        /// <summary>Projects opened by a test, whose settings pages are taken down with the test's own.</summary>
        readonly List<SPUGBlast> _Opened = new List<SPUGBlast>();

        /// <summary>
        /// Records the project and returns it, so a constructor call can be wrapped in place.
        /// </summary>
        SPUGBlast Open(SPUGBlast blast)
        {
            _Opened.Add(blast);
            return blast;
        }

        /// <summary>
        /// First throws if no explosive resource has the name, so a missing product fails the test
        /// at the lookup.
        /// </summary>
        internal ExplResource Product(string name) => Blast.Resources.OfType<ExplResource>().First(x => x.Name == name);

        /// <summary>
        /// The pack resource is found by its PackName, and its RID is turned into a selector with
        /// the flag true.
        /// </summary>
        internal RMISSelector Selector(string packName) =>
            Blast.Resources.GetSelector(Blast.Resources.OfType<ISResource>().First(x => x.PackName == packName).GetRID(), true);

        /// <summary>A fan of holes in the plane Y = y, 45 degrees apart, collars 0.5 m and toes 10 m from (0, y, 0).</summary>
        internal SPUGHole[] AddFan(double y, int count)
        {
            // Hole i lies at a = 45°·i − 45°·(count − 1)/2 from the Z axis, so the fan is
            // symmetric: for count 5, a = −90°, −45°, 0°, 45°, 90°; for count 4, ±22.5° and
            // ±67.5°. Each hole is 9.5 m long.
            return Enumerable.Range(0, count).Select(i =>
            {
                double a = Math.PI / 4 * i - Math.PI / 4 * (count - 1) / 2;
                var collar = new T3DVector(Math.Sin(a) * 0.5, y, Math.Cos(a) * 0.5);
                var toe = new T3DVector(Math.Sin(a) * 10, y, Math.Cos(a) * 10);
                return Blast.CreateHole(collar, toe, new SPUGHoleDesignData { Diameter = 89 });
            }).ToArray();
        }

        internal SPUGBasePlane MakeRing(IEnumerable<SPUGHole> holes)
        {
            // Clearing the selection first keeps holes selected earlier out of the new ring.
            Blast.SelectNone();
            Blast.SelectRange(holes);
            return Blast.MakeRingFromSelected(out _, false);
        }

        /// <summary>One rule for every hole: 2 m of stemming over emulsion primed with an in-hole detonator and a 400 g booster.</summary>
        internal void AddRule()
        {
            HoleLoadingRule rule = Blast.OldLoadingRules.AddRule();
            rule.Description = "All holes";
            var loading = new HoleLoading { Diameter = 89, Length = 12 };
            // Adding one deck gives a second one, so Decks[1] exists: deck 0 takes the stemming
            // and deck 1 the emulsion.
            loading.AddDeck(0, HoleDeckType.Standard);
            loading.Decks[0].Explosive = Product("Stemming");
            loading.Decks[1].Explosive = Product("Emulsion");
            loading.SetDeckLength(loading.Decks[0], 2);
            loading.AddInitPt(new InitiationPoint(Selector("In-hole detonator 500ms 12m"), 9.0) { Primer = Product("Booster 400g") }, 1);
            rule.Loading.AssignData(loading);
        }

        [Fact]
        public void RingsAreMadeFromSelectedHolesAndOrdered()
        {
            SPUGBasePlane first = MakeRing(AddFan(0, 5));
            SPUGBasePlane second = MakeRing(AddFan(3, 4));

            // 5 + 4 = 9 holes; the ordered ring list starts with the two rings in the order they
            // were made.
            Assert.Equal(9, Blast.HoleCount);
            Assert.Equal(new[] { 5, 4 }, new[] { first.Holes.Count, second.Holes.Count });
            Assert.NotEqual(first.ID, second.ID);
            Assert.Equal(new[] { first, second }, Blast.GetOrderedRingList(ReportSelection.All).Take(2));
            Assert.Equal(9, Blast.GetOrderedHoleList(ReportSelection.All).Count());
        }

        [Fact]
        public void LoadingRulesLoadSelectedOrAllHolesAndTheirProductsAreCounted()
        {
            SPUGHole[] holes = AddFan(0, 3);
            AddRule();
            Blast.SelectNone();
            Blast.SelectRange(new[] { holes[0] });
            // With false only the selection is loaded: holes[0] is visited and loaded, and
            // holes[1] stays empty.
            Blast.ApplyRules(false, out int visited, out int loaded, out _, false);
            Assert.Equal((1, 1), (visited, loaded));
            Assert.True(holes[1].Loading.IsEmpty);

            // With true all three holes are visited, but only two are counted as loaded, holes[0]
            // already having its loading.
            Blast.ApplyRules(true, out visited, out loaded, out _, false);
            Assert.Equal((3, 2), (visited, loaded));
            // Quantities are invalidated and the views refreshed so that Consumption is
            // recalculated before it is read.
            Blast.Invalidate(SPInvalidationSet.INVLD_QUANTITIES);
            Blast.RefreshViews();

            // The expected emulsion weight is the sum of the emulsion decks' weights over all
            // holes, checked to 6 decimals against the consumption item.
            double kg = holes.Sum(h => h.Loading.Decks.Where(d => d.Explosive == Product("Emulsion")).Sum(d => d.Weight));
            ConsumptionItem emulsion = Blast.Consumption.Consumption.Values.Single(x => x.Resource == Product("Emulsion"));
            Assert.True(kg > 0);
            Assert.Equal(kg, emulsion.Quantity, 6);
        }

        /// <summary>The quantities the view and the export read: emulsion in kg, boosters by the item, stemming in m³.</summary>
        [Fact]
        public void QuantitiesCountEachProductInTheUnitItIsUsedIn()
        {
            SPUGHole[] holes = AddFan(0, 4);
            AddRule();
            Blast.ApplyRules(true, out _, out _, out _, false);
            Blast.Invalidate(SPInvalidationSet.INVLD_QUANTITIES);
            Blast.RefreshViews();

            // area = π/4 × 0.089² ≈ 0.00622 m² for an 89 mm hole; the emulsion's expected kg is
            // 1150 per m³ times area times its summed deck length.
            double area = Math.PI / 4 * 0.089 * 0.089, kg = 1150 * area * Length(holes, "Emulsion");
            ConsumptionItem item(string name) => Blast.Consumption.Consumption.Values.Single(x => x.Resource == Product(name));
            Assert.Equal(kg, item("Emulsion").Quantity, 6);
            // Four holes take one booster each: quantity 4, and 4 packs of 0.4 give 1.6.
            Assert.Equal((4.0, 1.6), (item("Booster 400g").Quantity, Math.Round(item("Booster 400g").PackWeight * 4, 6)));
            // Stemming is counted by volume, area times summed length, in m³, rounded to 6 places
            // on both sides.
            Assert.Equal((Math.Round(area * Length(holes, "Stemming"), 6), "m³"), (Math.Round(item("Stemming").Quantity, 6), item("Stemming").RawUnits));
            List<string> csv = Blast.ExportQuantitiesList(Blast.Consumption);
            // Each CSV line quotes the product name; the emulsion line ends with the kg to one
            // decimal in invariant culture, followed by ,"kg".
            Assert.Contains(csv, l => l.Contains("\"Emulsion\"") && l.EndsWith(kg.ToString("F1", CultureInfo.InvariantCulture) + ",\"kg\""));
            Assert.Contains(csv, l => l.Contains("\"Booster 400g\"") && l.EndsWith("\"4\",\"Items\""));
            Assert.Contains(csv, l => l.Contains("\"Stemming\"") && l.EndsWith(",\"m³\""));
        }

        /// <summary>
        /// Sum over the holes of the lengths of their decks of that product.
        /// </summary>
        double Length(IEnumerable<SPUGHole> holes, string product) =>
            holes.Sum(h => h.Loading.Decks.Where(d => d.Explosive == Product(product)).Sum(d => d.Length));

        /// <summary>A programmed electronic tie from a connection point to the first hole, then surface connectors.</summary>
        internal (SPTie start, SPUGHole[] holes) TieChain()
        {
            // The electronic detonator pack is added so that Selector can find "Electronic
            // detonator 10m" by its PackName.
            var ebs = new ISResource { Name = "Electronic detonator", Abbrev = "EDD", PackName = "Electronic detonator 10m", Source = "TEST",
                TieType = ISShockTube.TieTypeExternal, UnitLength = 10, IsCosmosProduct = false };
            Blast.Resources.AddResource(ebs);
            SPUGHole[] holes = AddFan(0, 3);
            var point = new SPConnectionPoint(new T3DVector(0, -2, 0), Blast.LayerManager.LayerByID(2));
            Blast.AddEntity(point);
            // Point to holes[0] by the electronic detonator with a programmed delay of 100, then
            // holes[0] to holes[1] by the 17 ms connector and holes[1] to holes[2] by the 42 ms
            // one.
            SPTie start = SPTie.AddTie(point, holes[0], Selector("Electronic detonator 10m"), SPTie.BendType.None);
            start.ProgramDelay = 100;
            SPTie.AddTie(holes[0], holes[1], Selector("Surface connector 17ms"), SPTie.BendType.None);
            SPTie.AddTie(holes[1], holes[2], Selector("Surface connector 42ms"), SPTie.BendType.None);
            return (start, holes);
        }

        [Fact]
        public void FiringTimesFollowTheTieChain()
        {
            var (start, holes) = TieChain();
            Blast.Invalidate(SPInvalidationSet.INVLD_TIMING);
            Blast.RefreshViews();

            double first = holes[0].NominalTime;
            Assert.Equal(start.NomDelay(), first, 6);
            // Delays add along the chain: holes[1] fires at first + 17 and holes[2] at first + 17
            // + 42 = first + 59.
            Assert.Equal(new[] { first + 17, first + 59 }, new[] { holes[1].NominalTime, holes[2].NominalTime });
        }

        [Fact]
        public void TimingCheckFindsAnElectronicDelayTooLong()
        {
            var (start, holes) = TieChain();
            var problems = new List<string>();
            // The problems list is reused, and it must be empty after this run so that the single
            // problem found later comes from the 40000 delay.
            new SPISTimingCalc { Owner = Blast }.DoCalculation(problems);
            Assert.Empty(problems);

            start.ProgramDelay = 40000;
            new SPISTimingCalc { Owner = Blast }.DoCalculation(problems);
            // Exactly one problem, and it names holes[0], the hole the programmed tie reaches.
            Assert.Contains(holes[0].FullHoleID, Assert.Single(problems));
        }

        [Fact]
        public void RingsAreOrderedInAFiringSequence()
        {
            SPUGBasePlane first = MakeRing(AddFan(0, 3));
            SPUGBasePlane second = MakeRing(AddFan(3, 3));
            Blast.Invalidate(SPInvalidationSet.INVLD_TIMESEQUENCE);
            Blast.RefreshViews();
            TimeSequenceItem itemOf(SPUGBasePlane ring) => Blast.TimeSequenceMgr.Items().Single(x => x.Id == ring.ID);

            // The chain lists second before first, so first's ParentTiming becomes second and
            // first starts no earlier.
            Assert.True(Blast.TimeSequenceMgr.AddTimingChain(new[] { itemOf(second), itemOf(first) }, null, false));
            Assert.Equal(new[] { second.ID, first.ID }, Blast.TimeSequenceMgr.Items().Select(x => x.Id).Take(2));
            Assert.Equal(second, first.ParentTiming);
            Assert.True(first.StartTime >= second.StartTime);

            // Moving first up once puts it back before second.
            Assert.True(Blast.TimeSequenceMgr.MoveUpInSequence(itemOf(first), false));
            Assert.Equal(new[] { first.ID, second.ID }, Blast.TimeSequenceMgr.Items().Select(x => x.Id).Take(2));
        }

        [Fact]
        public void ARingsPowderFactorIsSpreadOverItsCharges()
        {
            var ring = (SPUGRingClass)MakeRing(AddFan(0, 5));
            AddRule();
            Blast.ApplyRules(true, out _, out _, out _, false);

            var calc = new SPUPowderFactorCalculation();
            calc.SetRing(ring);
            double[,] grid = calc.GridData;
            // A positive maximum and a smaller minimum show that the charge is spread unevenly
            // over the grid rather than as one value everywhere.
            double max = grid.Cast<double>().Max();
            Assert.True(max > 0);
            Assert.True(grid.Cast<double>().Min() < max);
        }

        [Fact]
        public void ARingsPowderFactorCellsHoldItsChargeWeightPerCellArea()
        {
            var ring = (SPUGRingClass)MakeRing(AddFan(0, 5));
            AddRule();
            Blast.ApplyRules(true, out _, out _, out _, false);

            T3DRectPrism extents = null;
            double[,] grid = null;
            // DoWork runs on this thread; the two callbacks capture the extents and the grid it
            // produces.
            new SPUPowderFactorThread(ring, SPUPowderFactorCalculation.GRID_DIMENSION, x => extents = x, x => grid = x).DoWork();
            // cellArea = (XExtent / columns) × (YExtent / rows); for example, extents 20 × 10 on a
            // 10 × 10 grid give 2 × 1 = 2.
            double cellArea = extents.XExtent / grid.GetLength(0) * extents.YExtent / grid.GetLength(1);
            double weight = ring.Holes.SelectMany(x => x.Charges).Sum(x => x.ExplWeight);
            Assert.True(weight > 0);
            // The cells' sum times cellArea gives back the ring's total charge weight to one
            // decimal, so each cell holds weight per unit area.
            Assert.Equal(weight, grid.Cast<double>().Sum() * cellArea, 1);
        }

        [Fact]
        public void HolesAreFoundByIDWithWildcardsAndOneAfterAnother()
        {
            SPUGHole[] holes = AddFan(0, 4);
            // The leading letters of a generated ID; the counts below show all four holes share
            // them.
            string prefix = new string(holes[0].HoleID.TakeWhile(char.IsLetter).ToArray());

            // "%" matches as a wildcard only when the flag is true: all four match with it and
            // none without it.
            Assert.Equal(4, Blast.FindAllMatchingHolesByID(prefix + "%", true));
            // An ID in lower case still matches its hole, so the compare ignores case.
            Assert.Equal(1, Blast.FindAllMatchingHolesByID(holes[2].HoleID.ToLower()));
            Assert.Equal(0, Blast.FindAllMatchingHolesByID(prefix + "%", false));

            Blast.SelectNone();
            // The result is (position of the match, number of matches): the first call selects
            // match 1 of 4, and the next one moves the selection on to match 2.
            Tuple<int, int> found = Blast.FindNextMatchingHoleByID("*", true);
            Assert.Equal((1, 4), (found.Item1, found.Item2));
            BaseEntity firstFound = Blast.GetFirstSelected();
            found = Blast.FindNextMatchingHoleByID("*", true);
            Assert.Equal((2, 4), (found.Item1, found.Item2));
            Assert.NotEqual(firstFound, Blast.GetFirstSelected());
        }

        [Fact]
        public void ASavedProjectOpensWithTheSameHolesRingsLoadingAndTiming()
        {
            // TieChain makes the fan, and the ring is built from those same holes.
            var (start, holes) = TieChain();
            SPUGBasePlane ring = MakeRing(holes);
            AddRule();
            Blast.ApplyRules(true, out _, out _, out _, false);
            Blast.FileHeader.Title = "Stope 12";
            // Timing is refreshed before the save so the saved and reopened nominal times can be
            // compared.
            Blast.Invalidate(SPInvalidationSet.INVLD_TIMING);
            Blast.RefreshViews();
            string file = Path.Combine(_Folder, "stope" + SPUGBlast.DEFAULT_EXTENSION_WITHDOT);
            Blast.DataFileMgr.Filename = file;
            Blast.SaveFile();
            Assert.False(Blast.IsDirty);
            // ReadFileHeader reads the title straight from the file.
            Assert.Equal("Stope 12", SPUGBlast.ReadFileHeader(file).Title);

            var opened = Open(new SPUGBlast(file));
            opened.RefreshViews();
            // Sorting by nominal time lines the opened holes up with holes, which fire in chain
            // order: first, +17, +59.
            SPUGHole[] openedHoles = opened.Holes().OfType<SPUGHole>().OrderBy(x => x.NominalTime).ToArray();
            Assert.Equal(holes.Select(x => x.HoleID), openedHoles.Select(x => x.HoleID));
            Assert.Equal(holes.Select(x => x.NominalTime), openedHoles.Select(x => x.NominalTime));
            Assert.Equal(holes.Select(x => x.Loading.Decks.Count), openedHoles.Select(x => x.Loading.Decks.Count));
            Assert.Equal(holes.Select(x => x.Loading.ExplosiveWeight), openedHoles.Select(x => x.Loading.ExplosiveWeight));
            Assert.Equal(ring.ID, Assert.Single(opened.Rings.OfType<SPUGRingClass>()).ID);
            Assert.All(openedHoles, x => Assert.Equal(ring.ID, x.RingID));
            // Three ties: the electronic start and the two surface connectors.
            Assert.Equal(3, opened.Ties.Count);
        }

        [Fact]
        public void PolylinesWithAndWithoutDisplayTextOpenWithTheirPoints()
        {
            var named = new PolylineClass(PolylineClassType.Polygon, Blast.LayerManager.DefaultLayer) { DisplayText = "Stope" };
            var plain = new PolylineClass(PolylineClassType.Polyline, Blast.LayerManager.DefaultLayer);
            named.CoordsList.AddRange(new[] { new T3DVector(0, 0, 0), new T3DVector(5, 0, 0), new T3DVector(5, 5, 0) });
            plain.CoordsList.AddRange(new[] { new T3DVector(1, 1, 0), new T3DVector(9, 1, 0) });
            Blast.AddEntity(named, false);
            Blast.AddEntity(plain, false);
            string file = Path.Combine(_Folder, "lines" + SPUGBlast.DEFAULT_EXTENSION_WITHDOT);
            Blast.DataFileMgr.Filename = file;
            Blast.SaveFile();

            var lines = Open(new SPUGBlast(file)).Entities().OfType<PolylineClass>().ToArray();
            // The polyline without text reopens with a null DisplayText; order and points are
            // kept, and lines[1]'s second point is (9, 1, 0).
            Assert.Equal(new[] { "Stope", null }, lines.Select(x => x.DisplayText));
            Assert.Equal(new[] { 3, 2 }, lines.Select(x => x.CoordsList.Count));
            Assert.Equal(9, lines[1].CoordsList[1].X);
        }

        [Fact]
        public void ATemplateIsSavedAndReadAsANewProject()
        {
            MakeRing(AddFan(0, 3));
            Blast.FileHeader.Title = "Template";
            string file = Path.Combine(_Folder, "fan" + SPTemplateMgr.FILE_EXT);
            // Saving a template leaves the project without a file name.
            Blast.SaveTemplate(file);
            Assert.Equal("", Blast.DataFileMgr.Filename);

            // Reading the template into a new project brings the holes and the ring, but revision
            // 0, a new Guid and no file name.
            var project = Open(new SPUGBlast());
            project.ReadTemplate(file);
            Assert.Equal(3, project.HoleCount);
            Assert.Single(project.Rings.OfType<SPUGRingClass>());
            Assert.Equal(0, project.FileHeader.Revision);
            Assert.NotEqual(Blast.BlastHeader.Guid, project.BlastHeader.Guid);
            Assert.Equal("", project.DataFileMgr.Filename);
        }

        [Fact]
        public void QuantitiesAndTimingListAreExported()
        {
            var (start, holes) = TieChain();
            AddRule();
            Blast.ApplyRules(true, out _, out _, out _, false);
            Blast.Invalidate(SPInvalidationSet.INVLD_QUANTITIES);
            Blast.Invalidate(SPInvalidationSet.INVLD_TIMING);
            Blast.RefreshViews();

            // This overload takes an item selection and returns the CSV as one string.
            string csv = Blast.ExportQuantitiesList(ItemSelection.All);
            Assert.True(csv.Contains("Emulsion"), csv);
            // A lead-in is added at the connection point where the start tie begins, and it is
            // given the project's first logger.
            Assert.True(SPUGIkonLeadin.AddToNode(Blast, start.Node1));
            ((SPUGIkonLeadin)start.Node1.Leadin).Logger = Blast.Loggers[0];
            string timing = Blast.WriteTimingLinkedList(out int nodes, out int charges, false, 0);
            // Four nodes: the connection point and the three holes.
            Assert.Equal(4, nodes);
            Assert.False(string.IsNullOrEmpty(timing));
        }

        [Fact]
        public void ReportDataSourcesAreBuiltFromTheProject()
        {
            MakeRing(AddFan(0, 3));
            AddRule();
            Blast.ApplyRules(true, out _, out _, out _, false);
            Blast.Invalidate(SPInvalidationSet.INVLD_QUANTITIES);
            Blast.RefreshViews();

            var data = new List<ReportDataCollection>();
            // Data sources are gathered inside a reporting session; a null name asks for all of
            // them.
            Blast.BeginReportingSession();
            Blast.GetReportDataSources(null, data, ReportSelection.All, null, false);
            Blast.EndReportingSession();
            Assert.Contains(data, x => x.Name == "RPTConsumption" && ((System.Collections.IList)x.Data).Count > 0);
            // Six deck rows, from three holes with two decks each.
            Assert.Contains(data, x => x.Name == "RPTDeckLoading" && ((System.Collections.IList)x.Data).Count == 6);
        }

        /// <summary>The blast summary gives the stemming's weight, as its template says (kg).</summary>
        [Fact]
        public void TheBlastSummaryWeighsTheStemming()
        {
            SPUGHole[] holes = AddFan(0, 4);
            AddRule();
            Blast.ApplyRules(true, out _, out _, out _, false);
            Blast.Invalidate(SPInvalidationSet.INVLD_QUANTITIES);
            Blast.RefreshViews();

            var data = new List<ReportDataCollection>();
            Blast.BeginReportingSession();
            Blast.GetReportDataSources("RPTSPUGBlastSummary", data, ReportSelection.All, null, false);
            Blast.EndReportingSession();
            var summary = ((List<RPTSPUGBlastSummary>)data.Single().Data).Single();
            // The expected weight is 2500 per m³ times area times the stemming's summed deck
            // length.
            Assert.Equal(2500 * Math.PI / 4 * 0.089 * 0.089 * Length(holes, "Stemming"), summary.TotalStemming, 6);
        }

        [Fact]
        public void AHolesLoadingEditedIsCopiedToTheOtherSelectedHoles()
        {
            SPUGHole[] holes = AddFan(0, 3);
            AddRule();
            Blast.ApplyRules(true, out _, out _, out _, false);
            Blast.SelectNone();
            Blast.SelectRange(new[] { holes[0], holes[1] });

            // EditLoading shows its dialog, so it runs on an STA thread with the answer registered
            // first.
            Tests.WinForms.WinFormsTestUtil.RunSta(() =>
            {
                Tests.WinForms.WinFormsTestUtil.Answer<Galmevo.CommonDesign.Forms.frmEditLoadingDlg>(dlg =>
                {
                    // The answer swaps the emulsion for ANFO in the dialog's loading and accepts
                    // it.
                    dlg.Loading.Decks.First(d => d.Explosive == Product("Emulsion")).Explosive = Product("ANFO");
                    dlg.DialogResult = System.Windows.Forms.DialogResult.OK;
                });
                Blast.EditLoading(false);
            });

            // holes[1], selected together with holes[0], takes the edit; holes[2], not selected,
            // does not, and the edit can be undone.
            Assert.Contains(holes[1].Loading.Decks, d => d.Explosive == Product("ANFO"));
            Assert.DoesNotContain(holes[2].Loading.Decks, d => d.Explosive == Product("ANFO"));
            Assert.True(Blast.UndoManager.CanUndo());
        }
    }
}
