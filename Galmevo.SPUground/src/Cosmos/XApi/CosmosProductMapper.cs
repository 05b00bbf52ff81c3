/*
 * Copies product definitions from the incoming product contracts into the resource manager's
 * explosive (ExplResource) and initiation (ISResource) records, with one public entry point per
 * product kind. Each entry point builds a key from the product id, adding the variant id after a
 * comma for kinds with variants. It then finds or creates the site-level resource under that key
 * and fills it through a matching private Update method. The same update is then applied to a
 * resource held under the same key in the manager's main collection, if one of the right type
 * exists. Two shared helpers turn colour strings and EBS types into library values, falling back
 * to null and EBSFamily.Dyno.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Cosmos.Products.Contracts;
using Cosmos.Products.Contracts.Get;
using Cosmos.Products.Contracts.Get.Variants;
using Galmevo.RMLibrary;
using Convert = System.Convert;
using CriticalDensity = Galmevo.RMLibrary.CriticalDensity;
using CalculatedDensity = Galmevo.RMLibrary.CalculatedDensity;

namespace Galmevo.SPUground.Cosmos.XApi
{
    /// <summary>
    /// Every member is static. All state lives in the RMResourceMgr and resource objects passed in,
    /// so results depend only on the arguments and on what the manager already holds.
    /// </summary>
    public class CosmosProductMapper
    {
        /// <summary>
        /// Bulk products have no variants, so the key is the bare product id string. If the site
        /// collection already holds something under that key that is not an ExplResource, the
        /// method returns without updating or counting anything. A new resource is registered with
        /// the manager before it is filled, so an exception while converting product fields leaves
        /// it registered with only CosmosID set.
        /// </summary>
        public static void AddorUpdateBulk(RMResourceMgr mgr, Bulk product, ref int numUpdated, string siteName, Guid? siteGuid)
        {
            ExplResource Expl;
            if (mgr.ContainsSiteProductGRID(product.Id.ToString()))
            {
                if (!(mgr.GetSiteResource(product.Id.ToString()) is ExplResource x)) return;
                Expl = x;
            }
            else
            {
                Expl = new ExplResource {CosmosID = product.Id};
                mgr.AddSiteResource(Expl);
            }

            // The site copy is updated first. The main-collection copy below receives identical
            // values, so both hold the same data after a sync.
            UpdateExpl(Expl, product, siteName, siteGuid);

            // A main-collection entry of another type is ignored here rather than ending the
            // method, and the counter below is still raised.
            if (mgr.ContainsGRID(product.Id.ToString()) && mgr.GetResource(product.Id.ToString()) is ExplResource)
            {
                Expl = mgr.GetResource(product.Id.ToString()) as ExplResource;
                UpdateExpl(Expl, product, siteName, siteGuid);
            }

            // Raised once per product handled, whether one copy or two were updated.
            numUpdated++;
        }

        /// <summary>
        /// Overwrites each mapped field on every call, so repeating a sync with the same input
        /// gives the same result. The CPEX list is replaced rather than appended to. The
        /// deck-loading and critical-density data are replaced only when the product supplies them
        /// for its active density mode.
        /// </summary>
        private static void UpdateExpl(ExplResource Expl, Bulk product, string siteName, Guid? siteGuid)
        {
            Expl.Abbrev = product.Abbreviation;
            // An empty or null abbreviation falls back to the full name, so Abbrev is empty only
            // when Name is too.
            if (string.IsNullOrEmpty(Expl.Abbrev))
                Expl.Abbrev = product.Name;
            Expl.Density = Convert.ToDouble(product.Density);
            Expl.Name = product.Name;
            Expl.CosmosColor = SafeColorTranslator(product.DisplayColor);
            // A fresh list on each call discards records from the previous sync. If neither CPEX
            // nor IDEX data is present, the resource ends up with an empty list rather than old
            // entries.
            Expl.CpexDataRecs = new List<CpexDataRec>();
            Expl.SiteName = siteName;
            Expl.SiteGuid = siteGuid;
            Expl.CosmosRID = RMResourceMgr.WildRIDSource(product.ShotPlusReference);
            // Add the CPEX data
            if (product.Cpex != null)
            {
                // CPEX takes precedence. Each entry becomes one record, with the product-level
                // calculation version and G0, G1 and G2 values repeated in every record, and G3
                // and G4 fixed at zero.
                product.Cpex.Entries.ForEach(r => Expl.CpexDataRecs.Add(new CpexDataRec
                {
                    CalcVer = product.Cpex.CalcVersion,
                    Diam = Convert.ToDouble(r.Diameter),
                    Eg = Convert.ToDouble(r.EG),
                    Esh = Convert.ToDouble(r.ESH),
                    Est = Convert.ToDouble(r.EST),
                    Pcj = Convert.ToDouble(r.PCJ),
                    Peq = Convert.ToDouble(r.PEQ),
                    RDensity = Convert.ToDouble(r.RockDensity),
                    VOD = Convert.ToDouble(r.VOD),
                    YM = Convert.ToDouble(r.YM),
                    G0 = Convert.ToDouble(product.Cpex.G0),
                    G1 = Convert.ToDouble(product.Cpex.G1),
                    G2 = Convert.ToDouble(product.Cpex.G2),
                    G3 = 0,
                    G4 = 0
                }));
            }
            else if (product.Idex != null)
            {
                // IDEX data is used only when CPEX is null. Diam is set to -1 in each record
                // because IDEX entries are not read for a diameter; every other field is filled as
                // in the CPEX branch.
                product.Idex.Entries.ForEach(r => Expl.CpexDataRecs.Add(new CpexDataRec
                {
                    CalcVer = product.Idex.CalcVersion,
                    Diam = -1,
                    Eg = Convert.ToDouble(r.EG),
                    Esh = Convert.ToDouble(r.ESH),
                    Est = Convert.ToDouble(r.EST),
                    Pcj = Convert.ToDouble(r.PCJ),
                    Peq = Convert.ToDouble(r.PEQ),
                    RDensity = Convert.ToDouble(r.RockDensity),
                    VOD = Convert.ToDouble(r.VOD),
                    YM = Convert.ToDouble(r.YM),
                    G0 = Convert.ToDouble(product.Idex.G0),
                    G1 = Convert.ToDouble(product.Idex.G1),
                    G2 = Convert.ToDouble(product.Idex.G2),
                    G3 = 0,
                    G4 = 0
                }));
            }

            // Bulk product is always mapped as not decoupled, whereas the packaged mapping sets it
            // to true.
            Expl.Decoupled = false;
            Expl.EbsFamily = EBSFamily.Dyno;
            // Relative weight strength is stored directly as the effective energy value.
            Expl.EffEnergy = Convert.ToDouble(product.RelativeWeightStrength);

            // Deck loading specifics
            if (product.CalculatedDensityTable != null && product.DensityMode == DensityMode.DeckLoading)
            {
                // CompressData is rebuilt only when a table exists and the product is in
                // deck-loading mode. In any other case the list already on the resource is left
                // unchanged, not cleared.
                Expl.CompressData = new List<CompressDataRec>();
                foreach (var item in product.CalculatedDensityTable)
                {
                    // Each table row maps density, deck height and minimum diameter one to one,
                    // and rows keep the order in which the table yields them.
                    var cpdr = new CompressDataRec
                    {
                        AvDensity = Convert.ToDouble(item.Density),
                        Depth = Convert.ToDouble(item.DeckHeight),
                        MinDia = Convert.ToDouble(item.MinimumDiameter)
                    };
                    Expl.CompressData.Add(cpdr);
                }
            }

            // Critical density
            if (product.CalculatedDensity != null && product.DensityMode == DensityMode.CriticalDensity)
            {
                // The critical-density block is built only in critical-density mode with data
                // present; otherwise the existing CalculatedDensityData on the resource is kept as
                // it was.
                Expl.CalculatedDensityData = new CalculatedDensity
                {
                    YieldStress = (double)product.CalculatedDensity.YieldStress,
                    LoadedDensity = (double)product.CalculatedDensity.LoadedDensity,
                    MaxDensity = (double)product.CalculatedDensity.MaxDensity,
                    TargetCupDensity = (double)product.CalculatedDensity.TargetCupDensity,
                    CriticalDensities = new List<CriticalDensity>()
                };

                // Each source critical density becomes a new library CriticalDensity, added in
                // source order to the list created just above.
                Expl.CalculatedDensityData.CriticalDensities.AddRange(product.CalculatedDensity
                    .CriticalDensities.Select(x => new CriticalDensity
                    {
                        Density = (double)x.Density,
                        MaxDiameter = (double)x.MaxDiameter,
                        MinDiameter = (double)x.MinDiameter
                    })
                    .ToList());
            }

            Expl.IsCosmosProduct = true;
            Expl.ResType = "EXPL";
            // Only the submerged water state counts as wet; every other enum value maps to false.
            Expl.WetProduct = product.SuitableForWaterState == SuitableForWaterState.submerged;
            // Bulk has no pack name of its own, so the product name is reused.
            Expl.PackName = product.Name;
        }
        
        /// <summary>
        /// Handles each non-deleted variant as its own resource keyed "productId,variantId".
        /// Deleted variants are skipped entirely, so resources created for them in an earlier sync
        /// are neither updated nor flagged here. A site entry of the wrong type skips only that
        /// variant, and the loop carries on.
        /// </summary>
        public static void AddorUpdatePackaged(RMResourceMgr mgr, Packaged product, ref int numUpdated, string siteName, Guid? siteGuid)
        {
            foreach(var variant in product.Variants)
            {
                if (!variant.IsDeleted)
                {
                    // For example, product id P and variant id V give the key "P,V", which is used
                    // for both the site lookup and the main-collection lookup.
                    var gridCode = product.Id.ToString() + "," + variant.Id.ToString();
                    ExplResource Expl;
                    if (mgr.ContainsSiteProductGRID(gridCode))
                    {
                        if (!(mgr.GetSiteResource(gridCode) is ExplResource x)) continue;
                        Expl = x;
                    }
                    else
                    {
                        // A new variant resource records both the product id and the variant id.
                        Expl = new ExplResource { CosmosID = product.Id, CosmosVariantID = variant.Id };
                        mgr.AddSiteResource(Expl);
                    }

                    UpdatePackaged(Expl, product, variant, siteName, siteGuid);

                    if (mgr.ContainsGRID(gridCode) && mgr.GetResource(gridCode) is ExplResource)
                    {
                        Expl = mgr.GetResource(gridCode) as ExplResource;
                        UpdatePackaged(Expl, product, variant, siteName, siteGuid);
                    }

                    // Counted once per live variant, even when both the site copy and the main
                    // copy were updated.
                    numUpdated++;
                }
            }
        }

        /// <summary>
        /// Product-level fields (name, density, CPEX or IDEX data, strength) are repeated on every
        /// variant's resource. Pack size, weight and display name come from the variant.
        /// </summary>
        private static void UpdatePackaged(ExplResource Expl, Packaged product, PackagedVariant variant, string siteName, Guid? siteGuid)
        {
            Expl.Abbrev = product.Abbreviation;
            if (string.IsNullOrEmpty(Expl.Abbrev))
                Expl.Abbrev = product.Name;
            Expl.Density = Convert.ToDouble(product.Density);
            Expl.Name = product.Name;
            Expl.CosmosColor = SafeColorTranslator(product.DisplayColor);
            // As in UpdateExpl, the list is replaced on each call, and CPEX is preferred over
            // IDEX.
            Expl.CpexDataRecs = new List<CpexDataRec>();
            // Add the CPEX data
            if (product.Cpex != null)
            {
                product.Cpex.Entries.ForEach(r => Expl.CpexDataRecs.Add(new CpexDataRec
                {
                    CalcVer = product.Cpex.CalcVersion,
                    Diam = Convert.ToDouble(r.Diameter),
                    Eg = Convert.ToDouble(r.EG),
                    Esh = Convert.ToDouble(r.ESH),
                    Est = Convert.ToDouble(r.EST),
                    Pcj = Convert.ToDouble(r.PCJ),
                    Peq = Convert.ToDouble(r.PEQ),
                    RDensity = Convert.ToDouble(r.RockDensity),
                    VOD = Convert.ToDouble(r.VOD),
                    YM = Convert.ToDouble(r.YM),
                    G0 = Convert.ToDouble(product.Cpex.G0),
                    G1 = Convert.ToDouble(product.Cpex.G1),
                    G2 = Convert.ToDouble(product.Cpex.G2),
                    G3 = 0,
                    G4 = 0
                }));
            }
            else if (product.Idex != null)
            {
                // Used only when CPEX is absent. Diam is -1 because IDEX entries are not read for
                // a diameter.
                product.Idex.Entries.ForEach(r => Expl.CpexDataRecs.Add(new CpexDataRec
                {
                    CalcVer = product.Idex.CalcVersion,
                    Diam = -1,
                    Eg = Convert.ToDouble(r.EG),
                    Esh = Convert.ToDouble(r.ESH),
                    Est = Convert.ToDouble(r.EST),
                    Pcj = Convert.ToDouble(r.PCJ),
                    Peq = Convert.ToDouble(r.PEQ),
                    RDensity = Convert.ToDouble(r.RockDensity),
                    VOD = Convert.ToDouble(r.VOD),
                    YM = Convert.ToDouble(r.YM),
                    G0 = Convert.ToDouble(product.Idex.G0),
                    G1 = Convert.ToDouble(product.Idex.G1),
                    G2 = Convert.ToDouble(product.Idex.G2),
                    G3 = 0,
                    G4 = 0
                }));
            }
            // Packaged variants are always decoupled and packaged, unlike bulk.
            Expl.Decoupled = true;
            Expl.Packaged = true;
            // Diameter and length are multiplied by 1000 before storage, so a diameter of 0.032
            // becomes 32 and a length of 0.4 becomes 400. Weight is copied unscaled.
            Expl.PackDiam = Convert.ToDouble(variant.Diameter) * 1000;
            Expl.PackLen = Convert.ToDouble(variant.Length) * 1000;
            Expl.PackWght = Convert.ToDouble(variant.Weight);
            Expl.PackName = variant.DisplayName;
            Expl.EbsFamily = EBSFamily.Dyno;
            Expl.EffEnergy = Convert.ToDouble(product.RelativeWeightStrength);
            Expl.IsCosmosProduct = true;
            Expl.ResType = "EXPL";
            // Always marked wet; no water-state check is made here.
            Expl.WetProduct = true;
            Expl.SiteName = siteName;
            Expl.SiteGuid = siteGuid;
            // Site details and the reference are written last here, but no field depends on
            // another, so the order does not matter.
            Expl.CosmosRID = RMResourceMgr.WildRIDSource(product.ShotPlusReference);
        }

        /// <summary>
        /// Same find-or-create-then-update flow as the packaged path, keyed "productId,variantId"
        /// and skipping deleted variants. The resource is an ExplResource flagged as a primer.
        /// </summary>
        public static void AddorUpdateBooster(RMResourceMgr mgr, Booster product, ref int numUpdated, string siteName, Guid? siteGuid)
        {
            // Each variation of a booster will be a seperate GRID
            foreach(var variant in product.Variants)
            {
                if (!variant.IsDeleted)
                {
                    var gridCode = product.Id.ToString() + "," + variant.Id.ToString();
                    ExplResource Expl;
                    if (mgr.ContainsSiteProductGRID(gridCode))
                    {
                        if (!(mgr.GetSiteResource(gridCode) is ExplResource x)) continue;
                        Expl = x;
                    }
                    else
                    {
                        Expl = new ExplResource { CosmosID = product.Id, CosmosVariantID = variant.Id };
                        mgr.AddSiteResource(Expl);
                    }

                    UpdateBooster(Expl, product, variant, siteName, siteGuid);

                    if (mgr.ContainsGRID(gridCode) && mgr.GetResource(gridCode) is ExplResource)
                    {
                        Expl = mgr.GetResource(gridCode) as ExplResource;
                        UpdateBooster(Expl, product, variant, siteName, siteGuid);
                    }

                    numUpdated++;
                }
  
            }
        }

        /// <summary>
        /// Names come from the variant rather than the product, so each booster size appears under
        /// its own display name.
        /// </summary>
        private static void UpdateBooster(ExplResource Expl, Booster product, BoosterVariant variant, string siteName, Guid? siteGuid)
        {
            Expl.Abbrev = variant.DisplayName;
            if (string.IsNullOrEmpty(Expl.Abbrev))
                Expl.Abbrev = variant.DisplayName;
            // Boosters get a fixed density of 1.25, zero effective energy and no CPEX records,
            // rather than values taken from the product.
            Expl.Density = 1.25;
            Expl.Name = variant.DisplayName;
            Expl.CosmosColor = SafeColorTranslator(product.DisplayColor);
            Expl.CpexDataRecs = new List<CpexDataRec>();
            Expl.Decoupled = false;
            Expl.Packaged = false;
            Expl.Primer = true;
            // Dimensions are copied as given, without the factor of 1000 applied in
            // UpdatePackaged.
            Expl.PackDiam = Convert.ToDouble(variant.Diameter);
            Expl.PackLen = Convert.ToDouble(variant.Length);
            Expl.PackWght = Convert.ToDouble(variant.Weight);
            Expl.PackName = variant.DisplayName;
            // The other explosive mappings hard-code EBSFamily.Dyno, but boosters take their
            // family from the product's EBS type.
            Expl.EbsFamily = EBSFamilyMapper(product.EBSType);
            Expl.EffEnergy = 0;
            Expl.IsCosmosProduct = true;
            Expl.ResType = "EXPL";
            Expl.WetProduct = true;
            Expl.SiteName = siteName;
            Expl.SiteGuid = siteGuid;
            Expl.CosmosRID = RMResourceMgr.WildRIDSource(product.ShotPlusReference);
        }

        /// <summary>
        /// Each live variant becomes its own ISResource under "productId,variantId". Deleted
        /// variants, and site entries that are not an ISResource, are skipped without being
        /// counted.
        /// </summary>
        public static void AddorUpdateCombinationDetonator(RMResourceMgr mgr, CombinationDetonator product, ref int numUpdated, string siteName, Guid? siteGuid)
        {
            // Each variation of a combination detonator will be a seperate GRID
            foreach(var variant in product.Variants)
            {
                if (!variant.IsDeleted)
                {
                    var gridCode = product.Id.ToString() + "," + variant.Id.ToString();
                    ISResource Init;
                    if (mgr.ContainsSiteProductGRID(gridCode))
                    {
                        if (!(mgr.GetSiteResource(gridCode) is ISResource x)) continue;
                        Init = x;
                    }
                    else
                    {
                        Init = new ISResource { CosmosID = product.Id, CosmosVariantID = variant.Id };
                        mgr.AddSiteResource(Init);
                    }

                    UpdateComboDet(Init, product, variant, siteName, siteGuid);

                    if (mgr.ContainsGRID(gridCode) && mgr.GetResource(gridCode) is ISResource)
                    {
                        Init = mgr.GetResource(gridCode) as ISResource;
                        UpdateComboDet(Init, product, variant, siteName, siteGuid);
                    }

                    numUpdated++;
                }
            }
        }

        /// <summary>
        /// Fills two delay stages, each with nominal, mean and standard deviation: stage 1 from the
        /// surface delay and stage 2 from the in-hole delay.
        /// </summary>
        private static void UpdateComboDet(ISResource Init, CombinationDetonator product, CombinationDetonatorVariant variant, string siteName, Guid? siteGuid)
        {
            Init.Abbrev = product.Abbreviation;
            if (string.IsNullOrEmpty(Init.Abbrev))
                Init.Abbrev = product.Name;
            Init.Name = product.Name;
            Init.CosmosColor = SafeColorTranslator(product.DisplayColor);
            Init.PackName = variant.DisplayName;
            Init.IsCosmosProduct = true;
            Init.ResType = "IS";
            Init.TieType = 2;
            // If the variant colour is missing or cannot be parsed, the block colour falls back to
            // black, while CosmosColor stays null in the same case.
            Init.BlockColor = SafeColorTranslator(variant.DisplayColor) ?? Color.Black;
            Init.BlockSize = 4;
            Init.CompLength = 1.0;
            // A null delay number becomes an empty string.
            Init.DelayNum = variant.DelayNumber ?? "";
            Init.UnitLength = Convert.ToDouble(variant.Length);
            Init.ExpWt = 0.0015;
            Init.Nom1 = Convert.ToDouble(variant.SurfaceDelay);
            // Many CDs don't have means explicitly listed
            Init.Mean1 = variant.SurfaceDelayMean == decimal.Zero ? Init.Nom1 : Convert.ToDouble(variant.SurfaceDelayMean);
            Init.Std1 = Convert.ToDouble(variant.SurfaceDelayStdDev);
            Init.Nom2 = Convert.ToDouble(variant.InHoleDelay);
            // Many CDs don't have means explicitly listed
            Init.Mean2 = variant.InHoleDelayMean == decimal.Zero ? Init.Nom2 : Convert.ToDouble(variant.InHoleDelayMean);
            Init.Std2 = Convert.ToDouble(variant.InHoleDelayStdDev);
            Init.PropCV = 0.1;
            Init.PropDel = 0.45;
            Init.SurfaceOnly = true;
            Init.UnitLength = Convert.ToDouble(variant.Length);
            Init.SiteName = siteName;
            Init.SiteGuid = siteGuid;
            Init.CosmosRID = RMResourceMgr.WildRIDSource(product.ShotPlusReference);
        }

        /// <summary>
        /// Only non-deleted variants consumed per metre are mapped. Variants with any other
        /// consumption mode are skipped, so no resource is created, updated or counted for them.
        /// </summary>
        public static void AddorUpdateDetonatingCord(RMResourceMgr mgr, DetonatingCord product, ref int numUpdated, string siteName, Guid? siteGuid)
        {
            // Each variant of a detonating cord will be a seperate GRID
            foreach (var variant in product.Variants)
            {
                if(!variant.IsDeleted && variant.ConsumptionMode == ConsumptionMode.PerMetre)
                {
                    var gridCode = product.Id.ToString() + "," + variant.Id.ToString();
                    ISResource Init;
                    if (mgr.ContainsSiteProductGRID(gridCode))
                    {
                        if (!(mgr.GetSiteResource(gridCode) is ISResource x)) continue;
                        Init = x;
                    }
                    else
                    {
                        Init = new ISResource { CosmosID = product.Id, CosmosVariantID = variant.Id };
                        mgr.AddSiteResource(Init);
                    }

                    UpdateDetCord(Init, product, variant, siteName, siteGuid);

                    if (mgr.ContainsGRID(gridCode) && mgr.GetResource(gridCode) is ISResource)
                    {
                        Init = mgr.GetResource(gridCode) as ISResource;
                        UpdateDetCord(Init, product, variant, siteName, siteGuid);
                    }

                    numUpdated++;
                }
            }
        }

        /// <summary>
        /// No delay figures are set. Core load becomes Cordwt and the variant's roll length becomes
        /// UnitLength.
        /// </summary>
        private static void UpdateDetCord(ISResource Init, DetonatingCord product, DetonatingCordVariant variant, string siteName, Guid? siteGuid)
        {
            Init.Abbrev = product.Abbreviation;
            if (string.IsNullOrEmpty(Init.Abbrev))
                Init.Abbrev = product.Name;
            Init.Name = product.Name;
            Init.CosmosColor = SafeColorTranslator(product.DisplayColor);
            Init.PackName = variant.DisplayName;
            Init.IsCosmosProduct = true;
            Init.ResType = "IS";
            Init.BlockColor = SafeColorTranslator(variant.DisplayColor) ?? Color.Black;
            Init.TieType = 8; // Det cord
            Init.Cordwt = Convert.ToDouble(product.CoreLoad);
            Init.PropCV = 1.0;
            Init.PropDel = 0.15;
            Init.SurfaceOnly = false;
            Init.UnitLength = Convert.ToDouble(variant.RollLength);
            Init.SiteName = siteName;
            Init.SiteGuid = siteGuid;
            Init.CosmosRID = RMResourceMgr.WildRIDSource(product.ShotPlusReference);
        }

        /// <summary>
        /// Unlike the other variant loops, this one also processes deleted variants. An existing
        /// site or main resource has its IsDeleted flag set from the variant, and a deleted variant
        /// with no site resource is not created. The counter is raised for every variant, deleted
        /// or not.
        /// </summary>
        public static void AddorUpdateDetonator(RMResourceMgr mgr, Detonator product, ref int numUpdated, string siteName, Guid? siteGuid)
        {
            // Each variant of a detonator will be a seperate GRID
            foreach(var variant in product.Variants)
            {
                var gridCode = product.Id.ToString() + "," + variant.Id.ToString();
                ISResource Init = null;
                if (mgr.ContainsSiteProductGRID(gridCode))
                {
                    // An entry of another type yields null here instead of skipping the variant,
                    // so the main-collection step below still runs.
                    Init = mgr.GetSiteResource(gridCode) as ISResource;
                    // Site copies follow the variant's deletion state in both directions, so a
                    // variant that is no longer deleted has its flag cleared.
                    if(Init != null)
                        Init.IsDeleted = variant.IsDeleted;
                }
                else
                {
                    if (!variant.IsDeleted)
                    {
                        Init = new ISResource { CosmosID = product.Id, CosmosVariantID = variant.Id };
                        mgr.AddSiteResource(Init);
                    }
                }
                
                // Field values are refreshed only for live variants. A deleted one keeps its last
                // mapped values alongside the IsDeleted flag.
                if(Init != null && !variant.IsDeleted)
                    UpdateDetonator(Init, product, variant, siteName, siteGuid);

                // The main collection is checked even when nothing exists at site level, so a
                // deleted variant can still flag a resource held only there.
                if (mgr.ContainsGRID(gridCode))
                {
                    Init = mgr.GetResource(gridCode) as ISResource;
                    if (Init != null)
                    {
                        if (variant.IsDeleted)
                            Init.IsDeleted = true;
                        else
                        {
                            UpdateDetonator(Init, product, variant, siteName, siteGuid);
                            Init.IsDeleted = false;
                        }
                    }
                }

                numUpdated++;
            }
        }

        /// <summary>
        /// Identity and colour fields are set first. The detonator type then selects one of four
        /// timing setups, and any type not named falls through to the last branch.
        /// </summary>
        private static void UpdateDetonator(ISResource Init, Detonator product, DetonatorVariant variant, string siteName, Guid? siteGuid)
        {
            Init.Abbrev = product.Abbreviation;
            if (string.IsNullOrEmpty(Init.Abbrev))
                Init.Abbrev = product.Name;
            Init.Name = product.Name;
            Init.CosmosColor = SafeColorTranslator(product.DisplayColor);
            Init.PackName = variant.DisplayName;
            Init.IsCosmosProduct = true;
            Init.ResType = "IS";
            Init.BlockColor = SafeColorTranslator(variant.DisplayColor) ?? Color.Black;
            Init.CosmosRID = RMResourceMgr.WildRIDSource(product.ShotPlusReference);

            // Electronic units get delay number "0", and every stage 1 and stage 2 timing value is
            // zeroed. Their EBS family is taken from the product.
            if (product.DetonatorType == DetonatorType.Electronic)
            {
                Init.PropCV = 0.0;
                Init.PropDel = 0.0;
                Init.BlockSize = 4;
                Init.CompLength = 1;
                Init.EbsFamily = EBSFamilyMapper(product.EBSType);
                Init.TieType = 13; // Electronic detonator
                Init.ExpWt = 0.0015;
                Init.DelayNum = "0";
                Init.Mean1 = 0.0;
                Init.Nom1 = 0.0;
                Init.Std1 = 0.0;
                Init.Mean2 = 0.0;
                Init.Nom2 = 0.0;
                Init.Std2 = 0.0;
                Init.UnitLength = Convert.ToDouble(variant.Length);
            }
            else if (product.DetonatorType == DetonatorType.Nonel)
            {
                // Stage 1 timing comes from the variant's delay. Stage 2 is not written, so any
                // earlier stage 2 values on the resource stay as they were.
                Init.PropCV = 0.0;
                Init.PropDel = 0.0;
                Init.TieType = 4; // Nonel
                Init.BlockSize = 4;
                Init.CompLength = 1;
                Init.EbsFamily = EBSFamily.Dyno;
                Init.ExpWt = 0.0015;
                Init.DelayNum = variant.DelayNumber ?? "";
                Init.Nom1 = Convert.ToDouble(variant.Delay);
                // Many non-el don't have means explicitly listed
                Init.Mean1 = variant.DelayMean == decimal.Zero ? Init.Nom1 : Convert.ToDouble(variant.DelayMean);
                Init.Std1 = Convert.ToDouble(variant.DelayStdDev);
                Init.UnitLength = Convert.ToDouble(variant.Length);
            }
            else if (product.DetonatorType == DetonatorType.Remote)
            {
                // Set up like the electronic branch, with the EBS family taken from the product,
                // but only stage 1 timing is zeroed; stage 2 fields keep their previous values.
                Init.PropCV = 0.0;
                Init.PropDel = 0.0;
                Init.TieType = 13; // Electronic detonator
                Init.BlockSize = 4;
                Init.CompLength = 1;
                Init.EbsFamily = EBSFamilyMapper(product.EBSType);
                Init.ExpWt = 0.0015;
                Init.DelayNum = "0";
                Init.Mean1 = 0.0;
                Init.Nom1 = 0.0;
                Init.Std1 = 0.0;
                Init.UnitLength = Convert.ToDouble(variant.Length);

            }
            else
            {
                // Any other detonator type is filled like the non-electric branch, with stage 1
                // from the variant delay, but with a different tie type.
                Init.PropCV = 0.0;
                Init.PropDel = 0.0;
                Init.TieType = 3; // Normal detonator
                Init.BlockSize = 4;
                Init.CompLength = 1;
                Init.EbsFamily = EBSFamily.Dyno;
                Init.ExpWt = 0.0015;
                Init.DelayNum = variant.DelayNumber ?? "";
                Init.Nom1 = Convert.ToDouble(variant.Delay);
                // Many non-el don't have means explicitly listed
                Init.Mean1 = variant.DelayMean == decimal.Zero ? Init.Nom1 : Convert.ToDouble(variant.DelayMean);
                Init.Std1 = Convert.ToDouble(variant.DelayStdDev);
                Init.UnitLength = Convert.ToDouble(variant.Length);
            }
            // Written after the branch, so every detonator type receives the site fields.
            Init.SiteName = siteName;
            Init.SiteGuid = siteGuid;
        }

        /// <summary>
        /// Same live-variant loop as the other initiation kinds, with each harness variant keyed
        /// "productId,variantId".
        /// </summary>
        public static void AddorUpdateHarnessWire(RMResourceMgr mgr, HarnessWire product, ref int numUpdated, string siteName, Guid? siteGuid)
        {
            // Each variant of a harness wire will be a seperate GRID
            foreach(var variant in product.Variants)
            {
                if (!variant.IsDeleted)
                {
                    var gridCode = product.Id.ToString() + "," + variant.Id.ToString();
                    ISResource Init;
                    if (mgr.ContainsSiteProductGRID(gridCode))
                    {
                        if (!(mgr.GetSiteResource(gridCode) is ISResource x)) continue;
                        Init = x;
                    }
                    else
                    {
                        Init = new ISResource { CosmosID = product.Id, CosmosVariantID = variant.Id };
                        mgr.AddSiteResource(Init);
                    }

                    UpdateHarness(Init, product, variant, siteName, siteGuid);

                    if (mgr.ContainsGRID(gridCode) && mgr.GetResource(gridCode) is ISResource)
                    {
                        Init = mgr.GetResource(gridCode) as ISResource;
                        UpdateHarness(Init, product, variant, siteName, siteGuid);
                    }

                    numUpdated++;
                }
            }
        }

        /// <summary>
        /// All naming comes from the variant display name. Every timing, weight and delay field is
        /// zeroed or emptied, leaving length and colour as the only data taken from the product.
        /// </summary>
        private static void UpdateHarness(ISResource Init, HarnessWire product, HarnessWireVariant variant, string siteName, Guid? siteGuid)
        {
            Init.Abbrev = variant.DisplayName;
            Init.Name = variant.DisplayName;
            Init.CosmosColor = SafeColorTranslator(product.DisplayColor);
            Init.PackName = variant.DisplayName;
            Init.IsCosmosProduct = true;
            Init.ResType = "IS";
            Init.TieType = 5; // Harness lead
            Init.BlockColor = SafeColorTranslator(variant.DisplayColor) ?? Color.Black;
            Init.BlockSize = 4;
            Init.CompLength = 1.0;
            Init.UnitLength = Convert.ToDouble(variant.Length);
            Init.Cordwt = 0.0;
            Init.DelayNum = "";
            Init.ExpWt = 0.0;
            Init.PropCV = 0.0;
            Init.PropDel = 0.0;
            Init.SurfaceOnly = true;
            Init.SiteName = siteName;
            Init.SiteGuid = siteGuid;
            Init.CosmosRID = RMResourceMgr.WildRIDSource(product.ShotPlusReference);
        }

        /// <summary>
        /// Each live variant is mapped to its own ISResource under "productId,variantId". A site
        /// entry of the wrong type skips the variant without counting it.
        /// </summary>
        public static void AddorUpdateMsc(RMResourceMgr mgr, Msc product, ref int numUpdated, string siteName, Guid? siteGuid)
        {
            // Each variant of an MSC will be a seperate GRID
            foreach(var variant in product.Variants)
            {
                if (!variant.IsDeleted)
                {
                    var gridCode = product.Id.ToString() + "," + variant.Id.ToString();
                    ISResource Init;
                    if (mgr.ContainsSiteProductGRID(gridCode))
                    {
                        if (!(mgr.GetSiteResource(gridCode) is ISResource x)) continue;
                        Init = x;
                    }
                    else
                    {
                        Init = new ISResource { CosmosID = product.Id, CosmosVariantID = variant.Id };
                        mgr.AddSiteResource(Init);
                    }

                    UpdateMsc(Init, product, variant, siteName, siteGuid);

                    if (mgr.ContainsGRID(gridCode) && mgr.GetResource(gridCode) is ISResource)
                    {
                        Init = mgr.GetResource(gridCode) as ISResource;
                        UpdateMsc(Init, product, variant, siteName, siteGuid);
                    }

                    numUpdated++;
                }
            }
        }

        /// <summary>
        /// Only stage 1 timing is set, and the delay number is forced to "0" whatever the variant
        /// holds.
        /// </summary>
        private static void UpdateMsc(ISResource Init, Msc product, MscVariant variant, string siteName, Guid? siteGuid)
        {
            Init.Abbrev = product.Abbreviation;
            if (string.IsNullOrEmpty(Init.Abbrev))
                Init.Abbrev = product.Name;
            Init.Name = product.Name;
            Init.CosmosColor = SafeColorTranslator(product.DisplayColor);
            Init.PackName = variant.DisplayName;
            Init.IsCosmosProduct = true;
            Init.ResType = "IS";
            Init.TieType = 9; // Payload delay
            Init.BlockColor = SafeColorTranslator(variant.DisplayColor) ?? Color.Black;
            Init.BlockSize = 4;
            Init.CompLength = 1.0;
            Init.ExpWt = 0.0015;
            Init.Nom1 = Convert.ToDouble(variant.Delay);
            // Same zero-mean fallback as the detonators: Delay 42 with DelayMean 0 gives Mean1 42.
            Init.Mean1 = variant.DelayMean == decimal.Zero ? Init.Nom1 : Convert.ToDouble(variant.DelayMean);
            // Derived from the nominal delay, not the mean, so Delay 42 gives Std1 2.1 even if
            // DelayMean is 41.
            Init.Std1 = Convert.ToDouble(variant.Delay) * 0.05; // STD is 5% of the delay
            Init.PropCV = 0.1;
            Init.PropDel = 0.00045;
            Init.SurfaceOnly = true;
            Init.DelayNum = "0"; // Remove the delay number
            Init.SiteName = siteName;
            Init.SiteGuid = siteGuid;
            Init.CosmosRID = RMResourceMgr.WildRIDSource(product.ShotPlusReference);
        }

        /// <summary>
        /// Same live-variant loop as the other initiation kinds. Site entries of the wrong type
        /// skip the variant, and it is not counted.
        /// </summary>
        public static void AddorUpdateSurfaceConnector(RMResourceMgr mgr, SurfaceConnector product, ref int numUpdated, string siteName, Guid? siteGuid)
        {
            // Each variant of a surface conductor will be a seperate GRID
            foreach(var variant in product.Variants)
            {
                if (!variant.IsDeleted)
                {
                    var gridCode = product.Id.ToString() + "," + variant.Id.ToString();
                    ISResource Init;
                    if (mgr.ContainsSiteProductGRID(gridCode))
                    {
                        if (!(mgr.GetSiteResource(gridCode) is ISResource x)) continue;
                        Init = x;
                    }
                    else
                    {
                        Init = new ISResource { CosmosID = product.Id, CosmosVariantID = variant.Id };
                        mgr.AddSiteResource(Init);
                    }

                    UpdateSurface(Init, product, variant, siteName, siteGuid);

                    if (mgr.ContainsGRID(gridCode) && mgr.GetResource(gridCode) is ISResource)
                    {
                        Init = mgr.GetResource(gridCode) as ISResource;
                        UpdateSurface(Init, product, variant, siteName, siteGuid);
                    }

                    numUpdated++;
                }
            }
        }

        /// <summary>
        /// Stage 1 timing is filled as in the non-electric detonator mapping, from the variant
        /// delay, with the same PropCV and PropDel values as UpdateMsc.
        /// </summary>
        private static void UpdateSurface(ISResource Init, SurfaceConnector product, SurfaceConnectorVariant variant, string siteName, Guid? siteGuid)
        {
            Init.Abbrev = product.Abbreviation;
            if (string.IsNullOrEmpty(Init.Abbrev))
                Init.Abbrev = product.Name;
            Init.Name = product.Name;
            Init.CosmosColor = SafeColorTranslator(product.DisplayColor);
            Init.PackName = variant.DisplayName;
            Init.IsCosmosProduct = true;
            Init.ResType = "IS";
            Init.TieType = 3; // Normal detonator
            Init.BlockColor = SafeColorTranslator(variant.DisplayColor) ?? Color.Black;
            Init.BlockSize = 4;
            Init.CompLength = 1.0;
            Init.DelayNum = variant.DelayNumber ?? "";
            Init.UnitLength = Convert.ToDouble(variant.Length);
            Init.ExpWt = 0.0015;
            Init.Nom1 = Convert.ToDouble(variant.Delay);
            // A zero mean falls back to the nominal delay: Delay 200 with DelayMean 0 gives Mean1
            // 200.
            Init.Mean1 = variant.DelayMean == decimal.Zero ? Init.Nom1 : Convert.ToDouble(variant.DelayMean);
            Init.Std1 = Convert.ToDouble(variant.DelayStdDev);
            Init.PropCV = 0.1;
            Init.PropDel = 0.00045;
            Init.SurfaceOnly = true;
            Init.SiteName = siteName;
            Init.SiteGuid = siteGuid;
            Init.CosmosRID = RMResourceMgr.WildRIDSource(product.ShotPlusReference);
        }
        
        /// <summary>
        /// Keyed by the bare product id. A site entry of the wrong type ends the method with
        /// nothing updated or counted.
        /// </summary>
        public static void AddorUpdateWirelessAssembly(RMResourceMgr mgr, WirelessAssembly product, ref int numUpdated, string siteName, Guid? siteGuid)
        {
            // There are currently no variants to wireless apparatus, so one GRID per product
            var gridCode = product.Id.ToString();
            ISResource Init;
            if (mgr.ContainsSiteProductGRID(gridCode))
            {
                if (!(mgr.GetSiteResource(gridCode) is ISResource x)) return;
                Init = x;
            }
            else
            {
                // Only CosmosID is set, because this kind has no variant id to record.
                Init = new ISResource { CosmosID = product.Id };
                mgr.AddSiteResource(Init);
            }

            UpdateWireless(Init, product, siteName, siteGuid);

            if (mgr.ContainsGRID(gridCode) && mgr.GetResource(gridCode) is ISResource)
            {
                Init = mgr.GetResource(gridCode) as ISResource;
                UpdateWireless(Init, product, siteName, siteGuid);
            }

            numUpdated++;
        }

        /// <summary>
        /// With no variant, the product's own colour feeds both CosmosColor and BlockColor, with
        /// BlockColor defaulting to black. The product name serves as pack name, and no timing or
        /// length fields are written.
        /// </summary>
        private static void UpdateWireless(ISResource Init, WirelessAssembly product, string siteName, Guid? siteGuid)
        {
            Init.Abbrev = product.Abbreviation;
            if (string.IsNullOrEmpty(Init.Abbrev))
                Init.Abbrev = product.Name;
            Init.Name = product.Name;
            Init.CosmosColor = SafeColorTranslator(product.DisplayColor);
            Init.PackName = product.Name;
            Init.EbsFamily = EBSFamilyMapper(product.EBSType);
            Init.IsCosmosProduct = true;
            Init.ResType = "IS";
            Init.TieType = 15; // Wireless
            Init.BlockColor = SafeColorTranslator(product.DisplayColor) ?? Color.Black;
            Init.SiteName = siteName;
            Init.SiteGuid = siteGuid;
            Init.CosmosRID = RMResourceMgr.WildRIDSource(product.ShotPlusReference);
        }
        
        /// <summary>
        /// Keyed by product id like bulk. Returns without counting when the site entry is not an
        /// ExplResource.
        /// </summary>
        public static void AddorUpdateAir(RMResourceMgr mgr, Air product, ref int numUpdated, string siteName, Guid? siteGuid)
        {
            ExplResource Expl;
            if (mgr.ContainsSiteProductGRID(product.Id.ToString()))
            {
                if (!(mgr.GetSiteResource(product.Id.ToString()) is ExplResource x)) return;
                Expl = x;
            }
            else
            {
                Expl = new ExplResource {CosmosID = product.Id};
                mgr.AddSiteResource(Expl);
            }

            UpdateAir(Expl, product, siteName, siteGuid);

            if (mgr.ContainsGRID(product.Id.ToString()) && mgr.GetResource(product.Id.ToString()) is ExplResource)
            {
                Expl = mgr.GetResource(product.Id.ToString()) as ExplResource;
                UpdateAir(Expl, product, siteName, siteGuid);
            }

            numUpdated++;
        }

        /// <summary>
        /// Stored as an explosive resource flagged as stemming, with zero density and zero energy.
        /// Whether it is decoupled and packaged follows the product's IsDevice flag.
        /// </summary>
        private static void UpdateAir(ExplResource Expl, Air product, string siteName, Guid? siteGuid)
        {
            Expl.Abbrev = product.Abbreviation;
            if (string.IsNullOrEmpty(Expl.Abbrev))
                Expl.Abbrev = product.Name;
            Expl.Density = 0;
            Expl.Name = product.Name;
            Expl.CosmosColor = SafeColorTranslator(product.DisplayColor);
            Expl.CpexDataRecs = new List<CpexDataRec>();
            Expl.Decoupled = product.IsDevice;
            Expl.Stemming = true;
            Expl.Packaged = product.IsDevice;
            Expl.EbsFamily = EBSFamily.Dyno;
            Expl.EffEnergy = 0;
            Expl.IsCosmosProduct = true;
            Expl.ResType = "EXPL";
            Expl.WetProduct = true;
            Expl.PackName = product.Name;
            Expl.SiteName = siteName;
            Expl.SiteGuid = siteGuid;
            Expl.CosmosRID = RMResourceMgr.WildRIDSource(product.ShotPlusReference);
        }

        /// <summary>
        /// Same single-key find-or-create flow as bulk and air, with the main-collection copy
        /// updated afterwards when present.
        /// </summary>
        public static void AddorUpdateStemming(RMResourceMgr mgr, Stemming product, ref int numUpdated, string siteName, Guid? siteGuid)
        {
            ExplResource Expl;
            if (mgr.ContainsSiteProductGRID(product.Id.ToString()))
            {
                if (!(mgr.GetSiteResource(product.Id.ToString()) is ExplResource x)) return;
                Expl = x;
            }
            else
            {
                Expl = new ExplResource {CosmosID = product.Id};
                mgr.AddSiteResource(Expl);
            }

            UpdateStemming(Expl, product, siteName, siteGuid);

            if (mgr.ContainsGRID(product.Id.ToString()) && mgr.GetResource(product.Id.ToString()) is ExplResource)
            {
                Expl = mgr.GetResource(product.Id.ToString()) as ExplResource;
                UpdateStemming(Expl, product, siteName, siteGuid);
            }

            numUpdated++;
        }

        private static void UpdateStemming(ExplResource Expl, Stemming product, string siteName, Guid? siteGuid)
        {
            Expl.Abbrev = product.Abbreviation;
            if (string.IsNullOrEmpty(Expl.Abbrev))
                Expl.Abbrev = product.Name;
            // Fixed density of 2.5 regardless of the product. Stemming is never packaged or
            // decoupled.
            Expl.Density = 2.5;
            Expl.Name = product.Name;
            Expl.CosmosColor = SafeColorTranslator(product.DisplayColor);
            Expl.CpexDataRecs = new List<CpexDataRec>();
            Expl.Decoupled = false;
            Expl.Stemming = true;
            Expl.Packaged = false;
            Expl.EbsFamily = EBSFamily.Dyno;
            Expl.EffEnergy = 0;
            Expl.IsCosmosProduct = true;
            Expl.SiteName = siteName;
            Expl.SiteGuid = siteGuid;
            Expl.ResType = "EXPL";
            Expl.WetProduct = true;
            Expl.PackName = product.Name;
            Expl.CosmosRID = RMResourceMgr.WildRIDSource(product.ShotPlusReference);
        }

        /// <summary>
        /// Returns null rather than throwing for null, empty or unrecognised input, so a bad colour
        /// string never stops a product sync. ColorTranslator.FromHtml accepts "#RRGGBB" hex values
        /// and known colour names.
        /// </summary>
        private static Color? SafeColorTranslator(string color)
        {
            if(string.IsNullOrEmpty(color))
            {
                return null;
            }

            try
            {
                // Known colour names use the spelling Gray, so "Grey" is rewritten first. Only
                // that exact string is rewritten; other casings are passed to FromHtml unchanged.
                if (color == "Grey")
                    color = "Gray";
                return ColorTranslator.FromHtml(color);
            }
            catch
            {
                // Any exception from parsing is caught and reported as no colour.
                return null;
            }
        }

        /// <summary>
        /// Maps each listed EBS type to the family of the same name. A null type, or any value not
        /// listed, returns EBSFamily.Dyno.
        /// </summary>
        private static EBSFamily EBSFamilyMapper(EBSType? ebsType)
        {
            if(!ebsType.HasValue)
            {
                return EBSFamily.Dyno;
            }
            return ebsType switch
            {
                EBSType.EVPC => EBSFamily.EVPC,
                EBSType.EVPC48 => EBSFamily.EVPC48,
                EBSType.EN39102 => EBSFamily.EN39102,
                EBSType.Cobra2 => EBSFamily.Cobra2,
                EBSType.EVPC130 => EBSFamily.EVPC130,
                EBSType.GT => EBSFamily.GT,
                _ => EBSFamily.Dyno,
            };
        }
    }
}
