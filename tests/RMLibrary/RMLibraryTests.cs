/*
 * Tests the resource library: managers, selectors grouping lengths of one detonator, pick lists,
 * consumption totals, wireless classification and product substitution. Products built by
 * Detonator and Bulk go into the blast through AddResource or into the site catalogue through
 * AddSiteResource. The tests expect GetResource to copy a catalogue product into the blast. Tests
 * needing the catalogue check set BaseBlastContext.Context to a Site whose handler is
 * ContainsSiteProductGRID. That context is static, so the constructor and Dispose clear it and the
 * collection attribute keeps these tests apart.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using Calnoza.Utils.IO;
using Galmevo.RMLibrary;
using Galmevo.RMLibrary.Classes;
using Xunit;

namespace Tests.RMLibrary
{
    /// <summary>The site a blast is designed for, offering the products its catalogue holds.</summary>
    internal class Site : IBaseBlastContext
    {
        public string SiteName => "Test site";
        public Guid? SiteCosmosId => null;
        public bool UseCountryProducts => false;
        public CheckForSiteResourceHandler CheckForSiteResources { get; set; }
    }

    /// <summary>
    /// The resources of a blast: its products, pick lists, consumption and substitutions. The
    /// tests share BaseBlastContext.Context, so they run one at a time.
    /// </summary>
    [Collection("BaseBlastContext")]
    public class RMLibraryTests : IDisposable
    {
        /// <summary>
        /// A fresh manager per test, since xUnit creates a new class instance for each fact.
        /// </summary>
        private readonly RMSelectorMgr _Mgr = new RMSelectorMgr();

        public RMLibraryTests()
        {
            BaseBlastContext.Context = null;
        }

        public void Dispose()
        {
            BaseBlastContext.Context = null;
        }

        /// <summary>
        /// CosmosID is the given product id, shared by every length of one detonator, while the
        /// variant id is new on each call, so each length is a distinct product. Cost equals the
        /// length, and name and abbreviation come from the delay.
        /// </summary>
        private static ISResource Detonator(string product, double delay, double length, bool surface = false)
        {
            return new ISResource
            {
                Name = "Det " + delay, Abbrev = "D" + delay, PackName = string.Format("Det {0}ms {1}m", delay, length),
                CosmosID = new Guid(product), CosmosVariantID = Guid.NewGuid(), TieType = ISShockTube.TieTypeSignalTube,
                Nom1 = delay, Mean1 = delay, UnitLength = length, SurfaceOnly = surface, Cost = length
            };
        }

        /// <summary>
        /// Each call gets a new product id, so two calls with one name are still different
        /// products.
        /// </summary>
        private static ExplResource Bulk(string name, double density)
        {
            return new ExplResource { Name = name, Abbrev = name, PackName = name, CosmosID = Guid.NewGuid(), Density = density };
        }

        /// <summary>
        /// Product id shared by detonators of one delay, so their lengths group into one selector.
        /// </summary>
        private const string DetProduct = "11111111-1111-1111-1111-111111111111";

        [Fact]
        public void ProductList_WrittenAndReadBack_KeepsProductsAndSelectorReferences()
        {
            ExplResource anfo = (ExplResource)_Mgr.AddResource(Bulk("ANFO", 0.85));
            anfo.CompressData.Add(new CompressDataRec { Depth = 10, AvDensity = 1.1, MinDia = 76 });
            foreach (double length in new[] { 9.0, 6.0 })
                _Mgr.AddResource(Detonator(DetProduct, 500, length));
            _Mgr.AddResource(new CustomResource { Name = "Scaling bar", ResType = "OTHER", SubType = "DEVICE", Cost = 12.5 });
            // Passing true creates the selector for the 9 m detonator. The test later expects it
            // to hold both lengths, 6 m first.
            RMISSelector selector = _Mgr.GetSelector(_Mgr.OfType<ISResource>().First(x => x.UnitLength == 9.0).GetGRID(), true);
            _Mgr.UseCountryResources = true;

            // Manager and selector go into one XML document in memory and are read back from
            // position 0. AddDefaultClasses registers the library assembly's classes for the
            // reader.
            var stream = new MemoryStream();
            var writer = new XmlExtendedWriter(stream, Encoding.UTF8) { XmlRootName = "Blast" };
            writer.BeginDoc();
            writer.WriteValue("Resources", _Mgr);
            writer.WriteValue("Selector", selector);
            writer.EndDoc();
            writer.Flush();

            stream.Position = 0;
            var reader = new XmlExtendedReader(stream) { XmlRootName = "Blast" };
            reader.AddDefaultClasses(typeof(RMResourceMgr).Assembly);
            reader.BeginDoc();
            var read = (RMSelectorMgr)reader.ReadObjectValue("Resources");
            var readSelector = (RMISSelector)reader.ReadObjectValue("Selector");

            Assert.True(read.UseCountryResources);
            Assert.Equal(_Mgr.Select(x => x.GetGRID()), read.Select(x => x.GetGRID()));
            var readAnfo = (ExplResource)read.GetResource(anfo.GetGRID());
            Assert.Equal(0.85, readAnfo.Density);
            Assert.Equal(1.1, readAnfo.CompressData.Single().AvDensity);
            Assert.Equal("DEVICE", read.OfType<CustomResource>().Single().SubType);
            // The selector read is the manager's, holding the manager's products, shortest first
            Assert.Same(readSelector, read.GetSelector(selector.XRID, false));
            Assert.Equal(new[] { 6.0, 9.0 }, readSelector.Resources.Select(x => x.UnitLength));
            Assert.All(readSelector.Resources, x => Assert.Contains(x, read));
            // One more selector than NUMBER_SURFITEMS: the one made above.
            Assert.Equal(RMSelectorMgr.NUMBER_SURFITEMS + 1, read.Selectors.Count);
        }

        [Fact]
        public void ResourceMgr_GetResource_CopiesCatalogueProductOnce_AndPackDropsUnused()
        {
            ExplResource site = Bulk("Emulsion", 1.15);
            _Mgr.AddSiteResource(site);

            // The first GetResource returns a copy of the catalogue product, and later calls
            // return that same copy. An unknown id gives null.
            BaseResource first = _Mgr.GetResource(site.GetGRID());
            Assert.NotSame(site, first);
            Assert.Same(first, _Mgr.GetResource(site.GetGRID()));
            Assert.Null(_Mgr.GetResource("no such product"));

            // Pack drops the copy while nothing refers to it, but keeps the air product. After
            // AddRef on a fresh copy, Pack keeps it.
            _Mgr.Pack();
            Assert.False(_Mgr.ContainsGRID(site.GetGRID()));
            Assert.True(_Mgr.ContainsGRID(ExplResource.GRID_AIR));
            BaseResource.AddRef(_Mgr.GetResource(site.GetGRID()));
            _Mgr.Pack();
            Assert.True(_Mgr.ContainsGRID(site.GetGRID()));
        }

        [Fact]
        public void PickLists_OfferBlastAndCatalogueProducts_AndAChoiceIsTaken()
        {
            _Mgr.AddResource(Bulk("ANFO", 0.85));
            _Mgr.AddSiteResource(Bulk("Emulsion", 1.15));
            // A disabled catalogue product is expected to be left out of the explosives list.
            _Mgr.AddSiteResource(new ExplResource { Name = "Disabled", PackName = "Disabled", CosmosID = Guid.NewGuid(), Disabled = true });
            foreach (double length in new[] { 6.0, 9.0 })
                _Mgr.AddSiteResource(Detonator(DetProduct, 500, length));
            using (var pickLists = new RMPickListMgr(_Mgr))
            {
                PickList explosives = pickLists.GetPickList(RMPickListMgr.GetExplosives);
                Assert.Contains(explosives.Items, x => x.Name == "ANFO");
                Assert.Contains(explosives.Items, x => x.Name == "Emulsion");
                Assert.DoesNotContain(explosives.Items, x => x.Name == "Disabled");
                // Fetching a pick-list item's id through GetResource brings the catalogue product,
                // with its 1.15 density, into the blast.
                ExplResource chosen = (ExplResource)_Mgr.GetResource(explosives.Items.Single(x => x.Name == "Emulsion").XRID);
                Assert.Equal(1.15, chosen.Density);
                Assert.Contains(chosen, _Mgr);

                // Lengths of one detonator make one choice; in-hole lists offer direct initiation
                PickList detonators = pickLists.GetPickList(RMPickListMgr.GetSigDets | RMPickListMgr.GetInhole | RMPickListMgr.GetNoPackages);
                // Both lengths share one product id, so the list has one detonator item plus the
                // cord-primed entry. That item's selector holds both lengths as a signal tube
                // selector.
                Assert.Single(detonators.Items, x => x.XRID != ISResource.GRID_CORDPRIMED);
                Assert.Contains(detonators.Items, x => x.XRID == ISResource.GRID_CORDPRIMED);
                RMISSelector selector = _Mgr.GetSelector(detonators.Items.First(x => x.XRID != ISResource.GRID_CORDPRIMED).XRID, true);
                Assert.Equal(2, selector.Resources.Count);
                Assert.Equal(SelectorType.ISPAL_SIGTUBE, selector.ItemType);
            }
        }

        [Fact]
        public void CosmosPickList_OffersProductsOfTheSelectorType()
        {
            var site = new Site();
            BaseBlastContext.Context = site;
            // The library asks this handler whether the site offers a product; here the answer
            // comes from the manager's own catalogue.
            site.CheckForSiteResources = _Mgr.ContainsSiteProductGRID;
            _Mgr.AddSiteResource(Detonator("22222222-2222-2222-2222-222222222222", 17, 6, surface: true));
            _Mgr.AddSiteResource(Detonator(DetProduct, 500, 9));
            _Mgr.AddSiteResource(new ISResource { Name = "Electronic", PackName = "Electronic", CosmosID = Guid.NewGuid(), TieType = ISShockTube.TieTypeExternal, EbsFamily = EBSFamily.Dyno });
            _Mgr.AddSiteResource(new ISResource { Name = "i-kon W", PackName = "i-kon W", CosmosID = Guid.NewGuid(), TieType = ISShockTube.TieTypeExternal, EbsFamily = EBSFamily.WebGen200 });
            using (var pickLists = new RMPickListMgr(_Mgr))
            {
                // Only the first two words of each name are compared, so text after "Det 17" does
                // not matter. The surface-only 17 ms detonator is the only one in the surface
                // list, the 500 ms one the only one in-hole, and the electronic products split by
                // EBS family.
                Assert.Equal(new[] { "Det 17" }, pickLists.GetCosmosPickList(RMSubstitutionResource.SurfaceSelector).Items.Select(x => x.Name.Split(' ').Take(2)).Select(x => string.Join(" ", x)));
                Assert.Equal(new[] { "Det 500" }, pickLists.GetCosmosPickList(RMSubstitutionResource.InholeSelector).Items.Select(x => x.Name.Split(' ').Take(2)).Select(x => string.Join(" ", x)));
                Assert.Equal(new[] { "Electronic" }, pickLists.GetCosmosPickList(RMSubstitutionResource.Ebs).Items.Select(x => x.Name));
                Assert.Equal(new[] { "i-kon W" }, pickLists.GetCosmosPickList(RMSubstitutionResource.Webgen).Items.Select(x => x.Name));
            }
        }

        [Fact]
        public void Selector_GetBestLength_TakesShortestThatReaches()
        {
            // Lengths are added out of order; the selector orders them 0 = 6 m, 1 = 9 m, 2 = 12 m.
            foreach (double length in new[] { 12.0, 6.0, 9.0 })
                _Mgr.AddResource(Detonator(DetProduct, 500, length));
            RMISSelector selector = _Mgr.GetSelector(_Mgr.OfType<ISResource>().First(x => x.UnitLength == 12.0).GetGRID(), true);

            // The expected index is that of the shortest length reaching the request: 7.5 gives 1
            // (9 m), 6.0 gives 0, and 12.5 exceeds all, giving -1. GetLengthUsed(-1) then gives 12
            // m.
            Assert.Equal(1, selector.GetBestLength(7.5));
            Assert.Equal(0, selector.GetBestLength(6.0));
            Assert.Equal(-1, selector.GetBestLength(12.5));
            Assert.Equal(2, selector.LongestAvailable());
            Assert.Equal(12.0, selector.GetLengthUsed(-1));
        }

        [Fact]
        public void Consumption_IsSummedPerProduct()
        {
            ExplResource anfo = Bulk("ANFO", 0.85);
            ISResource det = Detonator(DetProduct, 500, 6);
            var consumption = new RMConsumption();
            // ANFO weights sum to 120.5 + 80 = 200.5 and detonator units to 2. The true flag on
            // one addition leaves Error set on the total, and the null resource adds no item, so
            // Count is 2.
            consumption.Add(anfo, 120.5, RMConsumptionType.Weight, false);
            consumption.Add(det, 1, RMConsumptionType.Units, false, null);
            consumption.Add(anfo, 80, RMConsumptionType.Weight, false);
            consumption.Add(det, 1, RMConsumptionType.Units, true, null);
            consumption.Add(null, 5, RMConsumptionType.Units);

            Assert.Equal(2, consumption.Consumption.Count);
            Assert.Equal(200.5, consumption.GetConsumption(anfo));
            ConsumptionItem dets = consumption.Consumption.Values.Single(x => x.Resource == det);
            Assert.Equal(2, dets.IntQuantity);
            Assert.True(dets.Error);
            // Detonator keys start with "IS,". A product never added gives 0.
            Assert.StartsWith("IS,", dets.ResourceKey);
            Assert.Equal(0, consumption.GetConsumption(Bulk("Other", 1)));
        }

        [Fact]
        public void WirelessDevices_AreClassifiedByNameOrFamily()
        {
            // "DRX 100" in the name marks a wireless 100 device. The WebGen200 family marks a 200
            // initiator, and the Dyno family is not wireless.
            var byName = new ISResource { Name = "DRX 100 [A12]", PackName = "DRX 100" };
            var byFamily = new ISResource { Name = "Receiver", PackName = "Receiver", EbsFamily = EBSFamily.WebGen200 };
            var wired = new ISResource { Name = "Electronic", PackName = "Electronic", EbsFamily = EBSFamily.Dyno };

            Assert.True(WirelessResources.ResourceIsWireless(byName));
            Assert.True(WirelessResources.WirelessDrxIs100(byName));
            Assert.False(WirelessResources.WirelessDrxIs200(byName));
            Assert.True(WirelessResources.WirelessInitiatorIs200(byFamily));
            Assert.False(WirelessResources.ResourceIsWireless(wired));
            // Booster checks work on pick-list items: by "Pentex W" in the name, or by the
            // WebGen100 family string.
            Assert.True(WirelessResources.IsWirelessBooster(new PickListItem("Pentex W small", "x", "", "", true, false)));
            Assert.True(WirelessResources.WirelessBoosterIs100(new PickListItem("Booster", "x", "", EBSFamily.WebGen100.ToString(), true, false)));
        }

        [Fact]
        public void ProductSubstitution_ReplacesProductsTheCatalogueDoesNotOffer()
        {
            var site = new Site();
            BaseBlastContext.Context = site;
            site.CheckForSiteResources = _Mgr.ContainsSiteProductGRID;
            // The blast holds a detonator the catalogue lacks, and the catalogue offers another
            // product id with the same delay and length.
            ISResource old = (ISResource)_Mgr.AddResource(Detonator(DetProduct, 500, 6));
            ISResource offered = Detonator("33333333-3333-3333-3333-333333333333", 500, 6);
            _Mgr.AddSiteResource(offered);
            RMISSelector selector = _Mgr.GetSelector(old.GetGRID(), true);

            var substitutions = new RMProductSubstitutions();
            // The expected substitution lists the missing product under the in-hole selector,
            // unresolved until a new product id is set.
            _Mgr.FindProductSubstitutions(substitutions);
            RMProductSubstitution sub = substitutions.Items.Single();
            Assert.Same(old, sub.OldProduct);
            Assert.Equal(RMSubstitutionResource.InholeSelector, sub.Category);
            Assert.True(substitutions.HasUnResolved());

            sub.NewProductGRID = offered.GetGRID();
            // Applying moves the selector to the chosen product, and SwapGRID maps the old id to
            // the new one.
            _Mgr.ApplyProductSubstitutions(substitutions);
            Assert.Equal(offered.GetGRID(), selector.XRID);
            Assert.True(selector.IsValidCosmos());
            string rid = old.GetGRID();
            sub.SwapGRID(ref rid);
            Assert.Equal(offered.GetGRID(), rid);
        }

        [Fact]
        public void ProductSubstitution_OffersTheCatalogueProductNamingTheOldOne_AndKeepsUnresolvedOnes()
        {
            // The old ANFO has no product id, only a source and pack name. named carries a
            // CosmosRID built by WildRIDSource, and the test expects it to be offered for the old
            // ANFO even though the sources differ.
            var old = new ExplResource { Name = "Old ANFO", PackName = "ANFO", Source = "AUS" };
            var named = Bulk("ANFO", 0.85);
            named.CosmosRID = RMResourceMgr.WildRIDSource("EXPL,NZL,ANFO");
            _Mgr.AddSiteResource(named);
            var substitutions = new RMProductSubstitutions { ResourceMgr = _Mgr };
            substitutions.AddResource(old);
            substitutions.AddResource(new ExplResource { Name = "Other", PackName = "Other" });
            // Adding old twice keeps one entry, so Count is 2. Other finds no catalogue product
            // and stays unresolved, leaving one completed substitution.
            substitutions.AddResource(old);

            Assert.Equal(2, substitutions.Count);
            Assert.True(substitutions.ContainsKey(old.GetGRID(), out string newGrid));
            Assert.Equal(named.GetGRID(), newGrid);
            Assert.False(substitutions.ContainsKey("EXPL,AUS,Other", out _));
            Assert.Single(substitutions.GetCompletedSubstitutions());
        }
    }
}
