/*
 * Tests the mapper that turns cloud bulk and packaged products into a resource manager's site
 * resources, keyed by product ID, or by product and variant ID joined with a comma. Mapped
 * products update both the catalogue and the blast's copies. An ID already held by another kind of
 * resource is left alone and not counted.
 */
using System;
using Cosmos.Products.Contracts;
using Cosmos.Products.Contracts.Get;
using Cosmos.Products.Contracts.Get.Variants;
using Galmevo.RMLibrary;
using Galmevo.SPUground.Cosmos.XApi;
using Xunit;

namespace Tests.SPUground
{
    /// <summary>The cloud service's products mapped onto a blast's resources (the site catalogue).</summary>
    public class CosmosProductMapperTests
    {
        private readonly RMResourceMgr _Mgr = new RMResourceMgr();
        private readonly Guid _Site = Guid.NewGuid();
        /// <summary>
        /// Passed by ref to each mapping call, which adds the products it maps.
        /// </summary>
        private int _NumUpdated;

        /// <summary>
        /// The submerged water state maps to a wet product, checked in the first test.
        /// </summary>
        private readonly Bulk _Emulsion = new Bulk
        {
            Id = Guid.NewGuid(), Name = "Emulsion 70", Abbreviation = "E70", Density = 1.15m, RelativeWeightStrength = 0.8m,
            SuitableForWaterState = SuitableForWaterState.submerged
        };

        [Fact]
        public void ProductsAreMappedOntoTheCatalogueAndTheBlastsCopies()
        {
            var cartridge = new Packaged { Id = Guid.NewGuid(), Name = "Cartridge", Density = 1.2m };
            cartridge.Variants.Add(new PackagedVariant { Id = Guid.NewGuid(), DisplayName = "32 x 200", Diameter = 0.032m, Length = 0.2m, Weight = 0.2m });
            // A deleted variant, expected not to be mapped.
            cartridge.Variants.Add(new PackagedVariant { Id = Guid.NewGuid(), DisplayName = "withdrawn", IsDeleted = true });

            CosmosProductMapper.AddorUpdateBulk(_Mgr, _Emulsion, ref _NumUpdated, "Test mine", _Site);
            CosmosProductMapper.AddorUpdatePackaged(_Mgr, cartridge, ref _NumUpdated, "Test mine", _Site);

            Assert.Equal(2, _NumUpdated);
            var bulk = (ExplResource)_Mgr.GetSiteResource(_Emulsion.Id.ToString());
            Assert.Equal(("E70", 1.15, true, "Test mine", _Site), (bulk.Abbrev, Math.Round(bulk.Density, 3), bulk.WetProduct, bulk.SiteName, bulk.SiteGuid.Value));
            var packaged = (ExplResource)_Mgr.GetSiteResource(cartridge.Id + "," + cartridge.Variants[0].Id);
            // The variant's 0.032 and 0.2 come out as 32 and 200, so sizes are scaled by 1000.
            Assert.Equal((true, 32.0, 200.0, "32 x 200"), (packaged.Packaged, Math.Round(packaged.PackDiam, 3), Math.Round(packaged.PackLen, 3), packaged.PackName));
            Assert.False(_Mgr.ContainsSiteProductGRID(cartridge.Id + "," + cartridge.Variants[1].Id));

            // The blast's copy of a catalogue product follows the catalogue
            _Mgr.GetResource(_Emulsion.Id.ToString());
            _Emulsion.Density = 1.25m;
            CosmosProductMapper.AddorUpdateBulk(_Mgr, _Emulsion, ref _NumUpdated, "Test mine", _Site);
            Assert.Equal(1.25, ((ExplResource)_Mgr.GetResource(_Emulsion.Id.ToString())).Density, 3);
        }

        [Fact]
        public void AProductWhoseIdTheCatalogueHoldsForAnotherKindIsNotMapped()
        {
            var held = new ISResource { CosmosID = _Emulsion.Id, Name = "Detonator" };
            _Mgr.AddSiteResource(held);

            CosmosProductMapper.AddorUpdateBulk(_Mgr, _Emulsion, ref _NumUpdated, "Test mine", _Site);

            // The count stays 0, and the held detonator resource is returned unchanged.
            Assert.Equal(0, _NumUpdated);
            Assert.Same(held, _Mgr.GetSiteResource(_Emulsion.Id.ToString()));
            Assert.Equal("Detonator", held.Name);
        }
    }
}
