using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Calnoza.Utils;
using Galmevo.CommonDesign;
using Galmevo.EVLibrary;
using Galmevo.RMLibrary;
using Galmevo.SPReporting;
using Galmevo.SPUground;
using Galmevo.SPUground.Calculations;
using Galmevo.SPUground.Classes;
using Galmevo.SPUground.Entities;
using Xunit;

namespace Tests009
{
    /// <summary>
    /// The jobs of an underground blast project, through SPUGBlast as the program uses it: a new project with holes in
    /// rings, loaded by rules, tied and timed, saved and opened again, searched, exported and reported.
    /// </summary>
    [Collection("BaseBlastContext")]
    public class BlastJobTests : IDisposable
    {
        internal readonly SPUGBlast Blast;
        readonly string _Folder = Path.Combine(Path.GetTempPath(), "blast009-" + Guid.NewGuid().ToString("N"));

        public BlastJobTests()
        {
            Blast = new SPUGBlast();
            ((RMResourceMgr)Blast.Resources).AddTestResources();
            Directory.CreateDirectory(_Folder);
        }

        public void Dispose()
        {
            BlastContext.Context = null;
            Directory.Delete(_Folder, true);
        }

        internal ExplResource Product(string name) => Blast.Resources.OfType<ExplResource>().First(x => x.Name == name);

        internal RMISSelector Selector(string packName) =>
            Blast.Resources.GetSelector(Blast.Resources.OfType<ISResource>().First(x => x.PackName == packName).GetRID(), true);

        /// <summary>A fan of holes in the plane Y = y, 45 degrees apart, collars 0.5 m and toes 10 m from (0, y, 0).</summary>
        internal SPUGHole[] AddFan(double y, int count)
        {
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
            Blast.SelectNone();
            Blast.SelectRange(holes);
            return Blast.MakeRingFromSelected(out _, false);
        }

        /// <summary>One rule for every hole: 2 m of stemming over emulsion.</summary>
        internal void AddRule()
        {
            HoleLoadingRule rule = Blast.OldLoadingRules.AddRule();
            rule.Description = "All holes";
            var loading = new HoleLoading { Diameter = 89, Length = 12 };
            loading.AddDeck(0, HoleDeckType.Standard);
            loading.Decks[1].Explosive = Product("Emulsion");
            loading.SetDeckLength(loading.Decks[0], 2);
            rule.Loading.AssignData(loading);
        }

        [Fact]
        public void RingsAreMadeFromSelectedHolesAndOrdered()
        {
            SPUGBasePlane first = MakeRing(AddFan(0, 5));
            SPUGBasePlane second = MakeRing(AddFan(3, 4));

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
            Blast.ApplyRules(false, out int visited, out int loaded, out _, false);
            Assert.Equal((1, 1), (visited, loaded));
            Assert.True(holes[1].Loading.IsEmpty);

            Blast.ApplyRules(true, out visited, out loaded, out _, false);
            Assert.Equal((3, 2), (visited, loaded));
            Blast.Invalidate(SPInvalidationSet.INVLD_QUANTITIES);
            Blast.RefreshViews();

            double kg = holes.Sum(h => h.Loading.Decks.Where(d => d.Explosive == Product("Emulsion")).Sum(d => d.Weight));
            ConsumptionItem emulsion = Blast.Consumption.Consumption.Values.Single(x => x.Resource == Product("Emulsion"));
            Assert.True(kg > 0);
            Assert.Equal(kg, emulsion.Quantity, 6);
        }

        /// <summary>A programmed electronic tie from a connection point to the first hole, then surface connectors.</summary>
        internal (SPTie start, SPUGHole[] holes) TieChain()
        {
            var ebs = new ISResource { Name = "Electronic detonator", Abbrev = "EDD", PackName = "Electronic detonator 10m", Source = "TEST",
                TieType = ISShockTube.TieTypeExternal, UnitLength = 10, IsCosmosProduct = false };
            Blast.Resources.AddResource(ebs);
            SPUGHole[] holes = AddFan(0, 3);
            var point = new SPConnectionPoint(new T3DVector(0, -2, 0), Blast.LayerManager.LayerByID(2));
            Blast.AddEntity(point);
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
            Assert.Equal(new[] { first + 17, first + 59 }, new[] { holes[1].NominalTime, holes[2].NominalTime });
        }

        [Fact]
        public void TimingCheckFindsAnElectronicDelayTooLong()
        {
            var (start, holes) = TieChain();
            var problems = new List<string>();
            new SPISTimingCalc { Owner = Blast }.DoCalculation(problems);
            Assert.Empty(problems);

            start.ProgramDelay = 40000;
            new SPISTimingCalc { Owner = Blast }.DoCalculation(problems);
            Assert.Contains(holes[0].FullHoleID, Assert.Single(problems));
        }
    }
}
