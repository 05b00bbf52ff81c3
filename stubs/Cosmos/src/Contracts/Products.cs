// Stand-ins for the product contracts of the maker's product service: a site's explosives and
// initiating products, each kind with its own fields and, for packaged kinds, its variants. Products
// reach the program only from that service (which cannot be reached here) or from the cache the
// program saved of an earlier download.
using System;
using System.Collections.Generic;
using Cosmos.Products.Contracts.Get.Variants;

namespace Cosmos.Products.Contracts
{
    public enum ProductType
    {
        Bulk,
        Packaged,
        Booster,
        CombinationDetonator,
        DetonatingCord,
        Detonator,
        HarnessWire,
        Msc,
        SurfaceConnector,
        WirelessAssembly,
        Air,
        Stemming
    }

    public enum DensityMode
    {
        None,
        DeckLoading,
        CriticalDensity
    }

    public enum SuitableForWaterState
    {
        dry,
        wet,
        dewatered,
        submerged
    }

    public enum EBSType
    {
        EVPC,
        EVPC48,
        EN39102,
        Cobra2,
        EVPC130,
        GT
    }

    public enum DetonatorType
    {
        Electronic,
        Nonel,
        Remote,
        Electric
    }

    public enum ConsumptionMode
    {
        PerMetre,
        PerUnit
    }
}

namespace Cosmos.Products.Contracts.Get
{
    public class SiteProductsArray
    {
        public List<Product> Products { get; set; } = new List<Product>();
    }

    /// <summary>What every product has; Type names the kind, and so the class, of the product.</summary>
    public abstract class Product
    {
        protected Product(ProductType type)
        {
            Type = type;
        }

        public ProductType Type { get; set; }
        public Guid Id { get; set; }
        public string Name { get; set; }
        public string Abbreviation { get; set; }
        public string DisplayColor { get; set; }
        public string ShotPlusReference { get; set; }
        public bool IsDeleted { get; set; }
    }

    /// <summary>A product that comes in variants (sizes, delays, lengths).</summary>
    public abstract class Product<TVariant> : Product where TVariant : ProductVariant
    {
        protected Product(ProductType type) : base(type)
        {
        }

        public List<TVariant> Variants { get; set; } = new List<TVariant>();
    }

    /// <summary>Explosive performance per diameter (CPEX) or without one (IDEX), with the model's G0-G2 constants.</summary>
    public class PerformanceData
    {
        public string CalcVersion { get; set; }
        public decimal G0 { get; set; }
        public decimal G1 { get; set; }
        public decimal G2 { get; set; }
        public List<PerformanceEntry> Entries { get; set; } = new List<PerformanceEntry>();
    }

    public class PerformanceEntry
    {
        public decimal Diameter { get; set; }
        public decimal EG { get; set; }
        public decimal ESH { get; set; }
        public decimal EST { get; set; }
        public decimal PCJ { get; set; }
        public decimal PEQ { get; set; }
        public decimal RockDensity { get; set; }
        public decimal VOD { get; set; }
        public decimal YM { get; set; }
    }

    public class CalculatedDensityEntry
    {
        public decimal Density { get; set; }
        public decimal DeckHeight { get; set; }
        public decimal MinimumDiameter { get; set; }
    }

    public class CalculatedDensity
    {
        public decimal YieldStress { get; set; }
        public decimal LoadedDensity { get; set; }
        public decimal MaxDensity { get; set; }
        public decimal TargetCupDensity { get; set; }
        public List<CriticalDensity> CriticalDensities { get; set; } = new List<CriticalDensity>();
    }

    public class CriticalDensity
    {
        public decimal Density { get; set; }
        public decimal MaxDiameter { get; set; }
        public decimal MinDiameter { get; set; }
    }

    public class Bulk : Product
    {
        public Bulk() : base(ProductType.Bulk)
        {
        }

        public decimal Density { get; set; }
        public decimal RelativeWeightStrength { get; set; }
        public PerformanceData Cpex { get; set; }
        public PerformanceData Idex { get; set; }
        public DensityMode DensityMode { get; set; }
        public List<CalculatedDensityEntry> CalculatedDensityTable { get; set; }
        public CalculatedDensity CalculatedDensity { get; set; }
        public SuitableForWaterState SuitableForWaterState { get; set; }
    }

    public class Packaged : Product<PackagedVariant>
    {
        public Packaged() : base(ProductType.Packaged)
        {
        }

        public decimal Density { get; set; }
        public decimal RelativeWeightStrength { get; set; }
        public PerformanceData Cpex { get; set; }
        public PerformanceData Idex { get; set; }
    }

    public class Booster : Product<BoosterVariant>
    {
        public Booster() : base(ProductType.Booster)
        {
        }

        public EBSType? EBSType { get; set; }
    }

    public class CombinationDetonator : Product<CombinationDetonatorVariant>
    {
        public CombinationDetonator() : base(ProductType.CombinationDetonator)
        {
        }
    }

    public class DetonatingCord : Product<DetonatingCordVariant>
    {
        public DetonatingCord() : base(ProductType.DetonatingCord)
        {
        }

        public decimal CoreLoad { get; set; }
    }

    public class Detonator : Product<DetonatorVariant>
    {
        public Detonator() : base(ProductType.Detonator)
        {
        }

        public DetonatorType DetonatorType { get; set; }
        public EBSType? EBSType { get; set; }
    }

    public class HarnessWire : Product<HarnessWireVariant>
    {
        public HarnessWire() : base(ProductType.HarnessWire)
        {
        }
    }

    public class Msc : Product<MscVariant>
    {
        public Msc() : base(ProductType.Msc)
        {
        }
    }

    public class SurfaceConnector : Product<SurfaceConnectorVariant>
    {
        public SurfaceConnector() : base(ProductType.SurfaceConnector)
        {
        }
    }

    public class WirelessAssembly : Product
    {
        public WirelessAssembly() : base(ProductType.WirelessAssembly)
        {
        }

        public EBSType? EBSType { get; set; }
    }

    public class Air : Product
    {
        public Air() : base(ProductType.Air)
        {
        }

        public bool IsDevice { get; set; }
    }

    public class Stemming : Product
    {
        public Stemming() : base(ProductType.Stemming)
        {
        }
    }
}

namespace Cosmos.Products.Contracts.Get.Variants
{
    public abstract class ProductVariant
    {
        public Guid Id { get; set; }
        public string DisplayName { get; set; }
        public string DisplayColor { get; set; }
        public bool IsDeleted { get; set; }
    }

    public class PackagedVariant : ProductVariant
    {
        public decimal Diameter { get; set; }
        public decimal Length { get; set; }
        public decimal Weight { get; set; }
    }

    public class BoosterVariant : PackagedVariant
    {
    }

    public class CombinationDetonatorVariant : ProductVariant
    {
        public string DelayNumber { get; set; }
        public decimal Length { get; set; }
        public decimal SurfaceDelay { get; set; }
        public decimal SurfaceDelayMean { get; set; }
        public decimal SurfaceDelayStdDev { get; set; }
        public decimal InHoleDelay { get; set; }
        public decimal InHoleDelayMean { get; set; }
        public decimal InHoleDelayStdDev { get; set; }
    }

    public class DetonatingCordVariant : ProductVariant
    {
        public ConsumptionMode ConsumptionMode { get; set; }
        public decimal RollLength { get; set; }
    }

    /// <summary>A delay (ms) with its mean and spread, and the unit's lead length.</summary>
    public class DelayVariant : ProductVariant
    {
        public string DelayNumber { get; set; }
        public decimal Length { get; set; }
        public decimal Delay { get; set; }
        public decimal DelayMean { get; set; }
        public decimal DelayStdDev { get; set; }
    }

    public class DetonatorVariant : DelayVariant
    {
    }

    public class SurfaceConnectorVariant : DelayVariant
    {
    }

    public class MscVariant : DelayVariant
    {
    }

    public class HarnessWireVariant : ProductVariant
    {
        public decimal Length { get; set; }
    }
}
