/*
 * Builds report data rows for a blast: resource consumption rows, per-deck loading rows,
 * per-hole-type hole summaries and a single blast summary. Each builder receives an untyped
 * dataItems object, casts it to the list type it fills and appends rows to it, so the caller must
 * pass a List of the matching RPT type. Only MakeDataDeckLoading uses the selection; the other
 * builders work on the whole blast. Consumption rows come from the blast's Consumption dictionary
 * and are checked against _BlastOutcomes.Resources, which can both replace design amounts and
 * decide which resources appear. The summaries keep totals in slot 0 of parallel arrays and
 * per-type values in slot HoleType + 1, then average, derive powder factors and convert to display
 * units.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Galmevo.CommonDesign;
using Galmevo.EVLibrary;
using Galmevo.RMLibrary;
using Galmevo.RMLibrary.Classes;
using Galmevo.SPReporting;
using Galmevo.SPReporting.Classes;
using Galmevo.SPUground.Entities;
using Galmevo.SPUground.Properties;
using QuateLio;
using Galmevo.WinForms;

namespace Galmevo.SPUground.Classes
{
    public partial class SPUGBlast : BaseEntityOwner, INodeOwner, IHoleOwner, IScalePrint, IResourceOwner, IBlastContext, IBaseBlastContext, IHoleVisibilityOwner, Calnoza.WinForms.IModuleAppSettings, IReportDataGenerator, IUGGroupOwner, IRingOwner
    {
        #region Interface IReportDataGenerator
        /// <summary>
        /// Turns each Consumption entry into one RPTConsumption row. The resource's runtime type
        /// (explosive, initiation system, drill, custom or extra) decides ItemType, ItemSubType,
        /// name, tags and amounts. Entries of any other type, and the air explosive resource,
        /// produce no row. After that, a matching outcome usage can replace the design amount, and
        /// the row is added only when OutcomeResourcesHasItem accepts the resource.
        /// </summary>
        protected void MakeDataConsumption(object dataItems, ReportSelection selection)
        {
            foreach (var pair in this.Consumption.Consumption)
            {
                var rptConsumption = new RPTConsumption();
                // UNClass is set from the resource group before type dispatch so every row carries
                // it; the custom branch assigns it again later.
                rptConsumption.UNClass = pair.Value.Resource.Group;
                var explResource = pair.Value.Resource as ExplResource;
                if (explResource != null)
                {
                    // ItemType starts as explosives with kg as the alternate unit; the stemming
                    // and primer branches below override ItemType.
                    rptConsumption.ItemType = strResources.stExplosives;
                    rptConsumption.AltUnit = "kg";
                    // The air check comes after a few fields are already set; the continue drops
                    // the whole row, so those assignments are discarded.
                    if (explResource.GetRID() == ExplResource.RID_AIR)
                    {
                        continue;
                    }
                    rptConsumption.Name = explResource.PackName;
                    rptConsumption.ExplTag = true;
                    rptConsumption.InitTag = false;
                    rptConsumption.DrillTag = false;
                    rptConsumption.SAPCode = explResource.ICICode;
                    // Order matters here: a packaged, decoupled stemming resource is counted as a
                    // device by item, and it must be tested before the plain Stemming branch,
                    // which would otherwise report it as bulk volume.
                    if (explResource.Packaged && explResource.Stemming && explResource.Decoupled)
                    {
                        rptConsumption.ItemType = strResources.stStemming;
                        rptConsumption.ItemSubType = "DEVICE";
                        rptConsumption.AmountDesignAlt = 0;
                        rptConsumption.AmountDesign = UnitsMgr.Convert(pair.Value.Quantity, UnitType.NONE);
                    }
                    else if (explResource.Stemming)
                    {
                        rptConsumption.ItemType = strResources.stStemming;
                        rptConsumption.ItemSubType = "BULK";
                        if (pair.Value.Resource is ExplResource)
                        {
                            // The alternate amount is a weight from density × quantity × 1000
                            // before conversion; for example, density 2.0 and quantity 0.5 give
                            // 2.0 × 0.5 × 1000 = 1000.
                            rptConsumption.AmountDesignAlt = UnitsMgr.Convert((pair.Value.Resource as ExplResource).Density * pair.Value.Quantity * 1000, UnitType.WEIGHT);
                        }
                        rptConsumption.AmountDesign = UnitsMgr.Convert(pair.Value.Quantity, UnitType.VOLUME);
                    }
                    else if (explResource.Primer)
                    {
                        // Primers are ExplResource items but are reported as initiation items, so
                        // the explosive and initiation tags are swapped.
                        rptConsumption.ExplTag = false;
                        rptConsumption.InitTag = true;
                        rptConsumption.ItemType = strResources.stIS;
                        rptConsumption.ItemSubType = "PRIMER";
                        // Weight is PackWeight × count; for example, 40 primers at 0.4 each give
                        // 16 before conversion, while AmountDesign stays the item count.
                        rptConsumption.AmountDesignAlt = UnitsMgr.Convert(pair.Value.PackWeight * pair.Value.Quantity, UnitType.WEIGHT);
                        rptConsumption.AmountDesign = UnitsMgr.Convert(pair.Value.Quantity, UnitType.NONE);
                    }
                    else if (explResource.Packaged)
                    {
                        rptConsumption.ItemSubType = "PACKAGED";
                        rptConsumption.AmountDesignAlt = UnitsMgr.Convert(pair.Value.PackWeight * pair.Value.Quantity, UnitType.WEIGHT);
                        rptConsumption.AmountDesign = UnitsMgr.Convert(pair.Value.Quantity, UnitType.NONE);
                    }
                    else
                    {
                        rptConsumption.ItemSubType = "BULK";
                        // For bulk product the alternate amount is the raw Quantity without
                        // conversion, while AmountDesign converts the same value as a weight.
                        rptConsumption.AmountDesignAlt = pair.Value.Quantity;
                        rptConsumption.AmountDesign = UnitsMgr.Convert(pair.Value.Quantity, UnitType.WEIGHT);
                    }
                }
                else
                {
                    var isResource = pair.Value.Resource as ISResource;
                    if (isResource != null)
                    {
                        rptConsumption.ItemType = strResources.stIS;
                        // The tie type decides naming and units: cord and tie type 5 are measured
                        // by length and named plainly, while the other kinds are counted and named
                        // from pack name and delays.
                        if (isResource.TieType == (int)ISResource.enTieType.CORD)
                        {
                            rptConsumption.Name = isResource.Name;
                            rptConsumption.ItemSubType = "CORD";
                            rptConsumption.AmountDesign = UnitsMgr.Convert(pair.Value.Quantity, UnitType.LENGTH);
                        }
                        else if (isResource.TieType == 5)
                        {
                            rptConsumption.Name = isResource.Name;
                            rptConsumption.ItemSubType = "WIRE";
                            rptConsumption.AmountDesign = UnitsMgr.Convert(pair.Value.Quantity, UnitType.LENGTH);
                        }
                        else if (isResource.TieType == (int)ISResource.enTieType.DELAY2)
                        {
                            // Two-delay items show both nominal delays; for example, Nom1 25 and
                            // Nom2 500 give "<PackName> 25/500ms".
                            rptConsumption.Name = string.Format(
                                "{0} {1}/{2}ms",
                                new object[]
                                {
                                    isResource.PackName,
                                    isResource.Nom1,
                                    isResource.Nom2
                                });
                            rptConsumption.ItemSubType = "DELAY2";
                            rptConsumption.AmountDesign = UnitsMgr.Convert(pair.Value.Quantity, UnitType.NONE);
                        }
                        else if (isResource.SurfaceOnly)
                        {
                            rptConsumption.Name = string.Format(
                                "{0} {1}ms",
                                new object[]
                                {
                                    isResource.PackName,
                                    isResource.Nom1
                                });
                            rptConsumption.ItemSubType = "SURF";
                            rptConsumption.AmountDesign = UnitsMgr.Convert(pair.Value.Quantity, UnitType.NONE);
                        }
                        else
                        {
                            // The remaining in-hole detonators also show the delay number; for
                            // example, DelayNum 7 and Nom1 200 give "<PackName> #7 200ms".
                            rptConsumption.Name = string.Format(
                                "{0} #{1} {2}ms",
                                new object[]
                                {
                                    isResource.PackName,
                                    isResource.DelayNum,
                                    isResource.Nom1
                                });
                            rptConsumption.ItemSubType = "INHOLE";
                            rptConsumption.AmountDesign = UnitsMgr.Convert(pair.Value.Quantity, UnitType.NONE);
                        }
                        // Tags and SAP code are the same for every initiation subtype, so they are
                        // set once after the subtype branches.
                        rptConsumption.ExplTag = false;
                        rptConsumption.InitTag = true;
                        rptConsumption.DrillTag = false;
                        rptConsumption.SAPCode = isResource.ICICode;
                    }
                    else
                    {
                        var drill = pair.Value.Resource as DrillResource;
                        if (drill != null)
                        {
                            rptConsumption.ItemType = strResources.stDrilling;
                            rptConsumption.ItemSubType = "DRILL";
                            // The drill name appends the diameter with units, formatted with the
                            // DIAMETER decimal format; the amount is drilled length.
                            rptConsumption.Name = drill.Name + " " + UnitsMgr.DisplayStrWithUnits(drill.Diameter, UnitType.RHOLEDIA, UIEditControlsMgr.DecimalFormatStr("DIAMETER"));
                            rptConsumption.ExplTag = false;
                            rptConsumption.InitTag = false;
                            rptConsumption.DrillTag = true;
                            rptConsumption.AmountDesign = UnitsMgr.Convert(pair.Value.Quantity, UnitType.LENGTH);
                        }
                        else
                        {
                            var custResource = pair.Value.Resource as CustomResource;
                            if (custResource != null)
                            {
                                rptConsumption.Name = custResource.Name;
                                rptConsumption.ExplTag = false;
                                rptConsumption.InitTag = false;
                                rptConsumption.ItemType = strResources.stCustom;
                                // Custom rows start as custom/custom. ResType EXPL or IS switches
                                // the item type and tags, but the subtype is copied only when
                                // SubType is one of the names the built-in branches produce;
                                // otherwise it stays custom. Custom amounts are always converted
                                // as unitless counts.
                                rptConsumption.ItemSubType = strResources.stCustom;
                                if (custResource.ResType == "EXPL")
                                {
                                    rptConsumption.ItemType = strResources.stExplosives;
                                    rptConsumption.ExplTag = true;
                                    if (custResource.SubType == "DEVICE" || custResource.SubType == "BULK" ||
                                        custResource.SubType == "PRIMER" || custResource.SubType == "PACKAGED")
                                    {
                                        rptConsumption.ItemSubType = custResource.SubType;
                                    }
                                }
                                else if (custResource.ResType == "IS")
                                {
                                    rptConsumption.ItemType = strResources.stIS;
                                    rptConsumption.InitTag = true;
                                    if (custResource.SubType == "CORD" || custResource.SubType == "WIRE" ||
                                        custResource.SubType == "SURF" || custResource.SubType == "INHOLE" ||
                                        custResource.SubType == "DELAY2")
                                    {
                                        rptConsumption.ItemSubType = custResource.SubType;
                                    }
                                }
                                rptConsumption.UNClass = custResource.Group;
                                rptConsumption.SAPCode = custResource.ICICode;
                                rptConsumption.DrillTag = false;
                                rptConsumption.AmountDesign = UnitsMgr.Convert(pair.Value.Quantity, UnitType.NONE);
                            }
                            else
                            {
                                var extraResource = pair.Value.Resource as ExtraResource;
                                if (extraResource != null)
                                {
                                    rptConsumption.ItemType = strResources.stExtraResource;
                                    rptConsumption.ItemSubType = "EXTRA";
                                    rptConsumption.Name = pair.Value.Resource.Name;
                                    rptConsumption.ExplTag = false;
                                    rptConsumption.InitTag = false;
                                    rptConsumption.DrillTag = false;
                                    // Extra resources keep their Quantity without unit conversion,
                                    // and SAPCode is not set for them.
                                    rptConsumption.AmountDesign = pair.Value.Quantity;
                                }
                                else
                                {
                                    // Resource types not matched above are skipped and produce no
                                    // row.
                                    continue;
                                }
                            }
                        }
                    }
                }
                // Each row is matched to the first outcome usage whose Resource compares equal
                // with ==. That usage's DesignQuantity replaces the converted AmountDesign
                // computed above and supplies AmountActual; without a match the actual amount
                // stays 0.
                rptConsumption.AmountActual = 0;
                if (_BlastOutcomes.Resources != null)
                foreach (ResourceUsage usage in _BlastOutcomes.Resources)
                {
                    if (usage.Resource == pair.Value.Resource)
                    {
                        rptConsumption.AmountDesign = usage.DesignQuantity;
                        rptConsumption.AmountActual = usage.Quantity;
                        break;
                    }
                }
                // Costs are always reported as zero, and Unit is taken from the entry's RawUnits.
                rptConsumption.CostActual = 0;
                rptConsumption.CostDesign = 0;
                rptConsumption.Unit = pair.Value.RawUnits;
                // dataItems must be a List<RPTConsumption>; with any other type the as cast yields
                // null and the Add call throws a NullReferenceException.
                if (OutcomeResourcesHasItem(pair.Value.Resource))
                {
                    (dataItems as List<RPTConsumption>).Add(rptConsumption);
                }
            }
        }
        /// <summary>
        /// Filters consumption rows. With no outcome resources recorded (null or empty), every row
        /// is kept. Once any outcome exists, only resources listed in it are reported; for example,
        /// if outcomes list only a bulk product, the drill and detonator rows are dropped.
        /// </summary>
        private bool OutcomeResourcesHasItem(BaseResource resource)
        {
            if (_BlastOutcomes.Resources == null || _BlastOutcomes.Resources.Count == 0)
            {
                return true;
            }
            foreach (ResourceUsage usage in _BlastOutcomes.Resources)
            {
                if (usage.Resource == resource)
                {
                    return true;
                }
            }
            return false;
        }
        /// <summary>
        /// Emits one RPTDeckLoading per deck of each hole the ring manager returns for the
        /// selection, in that order. RowIndex is the ring's position in its owning blast's Rings
        /// list, or -1 when the hole has no ring or the ring is not found; RowID is null when there
        /// is no ring.
        /// </summary>
        protected void MakeDataDeckLoading(object dataItems, ReportSelection selection)
        {
            foreach (var pair in _RingManager.GetOrderedHoleList(selection))
            {
                var blast = pair.Owner as SPUGBlast;
                var rowIndex = -1;
                if (pair.Ring != null)
                {
                    rowIndex = blast.Rings.IndexOf(pair.Ring);
                }
                foreach (HoleLoadingDeck deck in pair.Loading.Decks)
                {
                    var rptDeckLoading = new RPTDeckLoading();

                    rptDeckLoading.RowIndex = rowIndex;
                    rptDeckLoading.RowID = pair.Ring?.ID;
                    rptDeckLoading.HoleID = pair.HoleID;
                    rptDeckLoading.DeckNumber = deck.DeckInx;
                    rptDeckLoading.ProductName = deck.Explosive.Abbrev;
                    // Amount and unit depend on the product kind: stemming by length, packaged by
                    // item count, anything else by weight. Stemming is tested first, so packaged
                    // stemming reports length.
                    if (deck.Explosive.Stemming)
                    {
                        rptDeckLoading.AmountUnit = UnitsMgr.UnitStr(UnitType.LENGTH);
                        rptDeckLoading.Amount = UnitsMgr.Convert(deck.Length, UnitType.LENGTH);
                    }
                    else if (deck.Explosive.Packaged)
                    {
                        rptDeckLoading.AmountUnit = UnitsMgr.UnitStr(UnitType.NONE);
                        // NItems is a count, so it is not passed through UnitsMgr.Convert.
                        rptDeckLoading.Amount = deck.NItems;
                    }
                    else
                    {
                        rptDeckLoading.AmountUnit = UnitsMgr.UnitStr(UnitType.WEIGHT);
                        rptDeckLoading.Amount = UnitsMgr.Convert(deck.Weight, UnitType.WEIGHT);
                    }
                    rptDeckLoading.SAPCode = deck.Explosive.ICICode;
                    rptDeckLoading.UNClass = deck.Explosive.Group;
                    rptDeckLoading.DeckStart = UnitsMgr.Convert(deck.DeckStart, UnitType.LENGTH);
                    rptDeckLoading.DeckEnd = UnitsMgr.Convert(deck.DeckEnd, UnitType.LENGTH);
                    rptDeckLoading.RWEE = deck.Explosive.EffEnergy;
                    rptDeckLoading.Length = UnitsMgr.Convert(deck.Length, UnitType.LENGTH);
                    // Bulk is derived as neither packaged nor stemming, and AirDeck is a separate
                    // flag taken from the resource id, so an air deck is also marked bulk unless
                    // the air resource is packaged or stemming.
                    rptDeckLoading.Bulk = !deck.Explosive.Packaged && !deck.Explosive.Stemming;
                    rptDeckLoading.Packaged = deck.Explosive.Packaged;
                    rptDeckLoading.Stemming = deck.Explosive.Stemming;
                    rptDeckLoading.AirDeck = deck.Explosive.GetRID() == ExplResource.RID_AIR;
                    (dataItems as List<RPTDeckLoading>).Add(rptDeckLoading);
                }
            }
        }

        /// <summary>
        /// Builds one RPTSPUGHoleSummary per hole type that has at least one hole. Slot 0 collects
        /// totals over all holes but is not emitted here, and slot HoleType + 1 collects each type.
        /// HoleType must therefore lie below MAX_HOLE_TYPES, or the per-type index falls outside
        /// the arrays.
        /// </summary>
        protected void MakeHoleSummaryData(object dataItems, ReportSelection selection)
        {
            var iCount = CDDefinitions.MAX_HOLE_TYPES + 1;
            var numberOfHoles = new int[iCount];
            var blastholeLength = new double[iCount];
            var drillingMeters = new double[iCount];
            var blastHoleVolume = new double[iCount];
            var volumeBlasted = new double[iCount];
            var explWeight = new double[iCount];
            var pfBlasted = new double[iCount];

            for (var i = 0; i < iCount; i++)
            {
                numberOfHoles[i] = 0;
                blastholeLength[i] = 0.0;
                drillingMeters[i] = 0.0;
                blastHoleVolume[i] = 0.0;
                volumeBlasted[i] = 0.0;
                explWeight[i] = 0.0;
                pfBlasted[i] = 0.0;
            }
            foreach (SPUGHole hole in Holes())
            {
                numberOfHoles[0]++;
                double vol;
                double volb;
                // CalcVolume returns two volumes; only the first, vol, is used in this summary.
                hole.CalcVolume(out vol, out volb);
                blastholeLength[0] += hole.DesignLength;
                drillingMeters[0] += hole.Length;
                blastHoleVolume[0] += vol;
                explWeight[0] += hole.Loading.ExplosiveWeight;
                // Only positive volumes feed volumeBlasted, the powder factor denominator, while
                // blastHoleVolume sums every vol, including zero or negative ones.
                if (vol > 0)
                {
                    volumeBlasted[0] += vol;
                }
                var inx = hole.HoleType + 1;
                numberOfHoles[inx]++;
                blastholeLength[inx] += hole.DesignLength;
                drillingMeters[inx] += hole.Length;
                blastHoleVolume[inx] += vol;
                explWeight[inx] += hole.Loading.ExplosiveWeight;
                if (vol > 0)
                {
                    volumeBlasted[inx] += vol;
                }
            }

            // Design length is averaged per hole, while drilling meters stays a sum. The powder
            // factor is explosive weight divided by blasted volume, computed in base units before
            // conversion and set to 0 when there is no volume; for example, 600 over 300 gives
            // 2.0.
            for (var i = 0; i < iCount; i++)
            {
                var count = numberOfHoles[i];
                if (count > 0)
                {
                    blastholeLength[i] /= count;
                }
                pfBlasted[i] = volumeBlasted[i] == 0.0 ? 0.0 : explWeight[i] / volumeBlasted[i];
                blastholeLength[i] = UnitsMgr.Convert(blastholeLength[i], UnitType.LENGTH);
                drillingMeters[i] = UnitsMgr.Convert(drillingMeters[i], UnitType.LENGTH);
                // The volume sum is converted with the volume unit type.
                blastHoleVolume[i] = UnitsMgr.Convert(blastHoleVolume[i], UnitType.VOLUME);
                pfBlasted[i] = UnitsMgr.Convert(pfBlasted[i], UnitType.DENSITY);
            }
            for (var i = 1; i < iCount; i++)
            {
                // Types with no holes produce no row; HoleTypeNames[i - 1] maps the slot back to
                // its hole type index.
                if (numberOfHoles[i] != 0)
                {
                    var rptHoleSummary = new RPTSPUGHoleSummary
                    {
                        HoleTypeName = HoleTypeNames[i - 1],
                        NoOfHoles = numberOfHoles[i],
                        BlastholeLength = blastholeLength[i],
                        BlastHoleVolumeBlasted = blastHoleVolume[i],
                        DrillingMeters = drillingMeters[i],
                        PFBlasted = pfBlasted[i]
                    };
                    (dataItems as List<RPTSPUGHoleSummary>).Add(rptHoleSummary);
                }
            }
        }

        /// <summary>
        /// Produces a single RPTSPUGBlastSummary. Its totals come from slot 0, its per-hole-type
        /// figures are copied by reflection into numbered properties, and it adds consumption
        /// totals for explosives, primers, stemming, boosters and detonators.
        /// </summary>
        protected void MakeBlastSummaryData(object dataItems, ReportSelection selection)
        {
            var iCount = CDDefinitions.MAX_HOLE_TYPES + 1;
            var numberOfHoles = new int[iCount];
            var blastholeLength = new double[iCount];
            var drillingMeters = new double[iCount];
            var blastHoleVolume = new double[iCount];
            var volumeBlasted = new double[iCount];
            var volumeDrilled = new double[iCount];
            double totalVolumeDrilled = 0;
            double totalVolumeBlasted = 0;
            var explWeight = new double[iCount];
            var pfBlasted = new double[iCount];
            var pfDrilled = new double[iCount];
            var holeLength = new double[iCount];
            var drilledHoleVolume = new double[iCount];
            var burden = new double[iCount];
            var spacing = new double[iCount];
            var benchHeight = new double[iCount];
            
            // CalculateBlastVolume seeds slot 0 of blastHoleVolume and drilledHoleVolume, and the
            // hole loop then adds each hole's volumes to those same slots; the per-type slots
            // start at zero.
            CalculateBlastVolume(out blastHoleVolume[0], out drilledHoleVolume[0]);


            foreach (SPUGHole hole in Holes())
            {
                numberOfHoles[0]++;
                double vol;
                double volb;
                hole.CalcVolume(out vol, out volb);
                blastholeLength[0] += hole.DesignLength;
                holeLength[0] += hole.Length;
                // In this summary drillingMeters sums DesignLength, while holeLength carries each
                // hole's Length.
                drillingMeters[0] += hole.DesignLength;
                drilledHoleVolume[0] += volb;
                blastHoleVolume[0] += vol;
                benchHeight[0] += hole.BenchHeight;
                explWeight[0] += hole.Loading.ExplosiveWeight;
                if (vol > 0)
                {
                    volumeBlasted[0] += vol;
                }
                // volumeDrilled works like volumeBlasted but uses the second CalcVolume output,
                // and is the denominator of pfDrilled.
                if (volb > 0)
                {
                    volumeDrilled[0] += volb;
                }
                burden[0] += hole.Burden;
                spacing[0] += hole.Spacing;
                var inx = hole.HoleType + 1;
                numberOfHoles[inx]++;
                blastholeLength[inx] += hole.DesignLength;
                holeLength[inx] += hole.Length;
                drillingMeters[inx] += hole.DesignLength;
                drilledHoleVolume[inx] += volb;
                blastHoleVolume[inx] += vol;
                benchHeight[inx] += hole.BenchHeight;
                explWeight[inx] += hole.Loading.ExplosiveWeight;
                if (vol > 0)
                {
                    volumeBlasted[inx] += vol;
                }
                if (volb > 0)
                {
                    volumeDrilled[inx] += volb;
                }
                burden[inx] += hole.Burden;
                spacing[inx] += hole.Spacing;
            }
            // Blasthole length, hole length, bench height, burden and spacing become means per
            // hole, while drilling meters and volumes stay sums. Both powder factors divide the
            // same explosive weight by different volumes and are 0 when that volume is 0.
            for (var i = 0; i < iCount; i++)
            {
                var count = numberOfHoles[i];
                if (count > 0)
                {
                    blastholeLength[i] /= count;
                    holeLength[i] /= count;
                    benchHeight[i] /= count;
                    burden[i] /= count;
                    spacing[i] /= count;
                }
                pfBlasted[i] = volumeBlasted[i] == 0.0 ? 0.0 : explWeight[i] / volumeBlasted[i];
                pfDrilled[i] = volumeDrilled[i] == 0.0 ? 0.0 : explWeight[i] / volumeDrilled[i];
                blastholeLength[i] = UnitsMgr.Convert(blastholeLength[i], UnitType.LENGTH);
                holeLength[i] = UnitsMgr.Convert(holeLength[i], UnitType.LENGTH);
                drillingMeters[i] = UnitsMgr.Convert(drillingMeters[i], UnitType.LENGTH);
                drilledHoleVolume[i] = UnitsMgr.Convert(drilledHoleVolume[i], UnitType.VOLUME);
                blastHoleVolume[i] = UnitsMgr.Convert(blastHoleVolume[i], UnitType.VOLUME);
                benchHeight[i] = UnitsMgr.Convert(benchHeight[i], UnitType.LENGTH);
                pfBlasted[i] = UnitsMgr.Convert(pfBlasted[i], UnitType.DENSITY);
                pfDrilled[i] = UnitsMgr.Convert(pfDrilled[i], UnitType.DENSITY);
                burden[i] = UnitsMgr.Convert(burden[i], UnitType.LENGTH);
                spacing[i] = UnitsMgr.Convert(spacing[i], UnitType.LENGTH);
            }
            totalVolumeDrilled = UnitsMgr.Convert(totalVolumeDrilled, UnitType.VOLUME);
            totalVolumeBlasted = UnitsMgr.Convert(totalVolumeBlasted, UnitType.VOLUME);
            double totalExplandPrimers = 0;
            double totalexplosives = 0;
            double totalStemming = 0;
            double totalStemmingWeight = 0;

            int totalBoosterCount = 0;
            int totalDetonatorCount = 0; 

            // Consumption totals are built in converted units. Air and decoupled packaged stemming
            // are left out of every total.
            foreach (var pair in Consumption.Consumption)
            {
                var exlpres = pair.Value.Resource as ExplResource;
                if (exlpres != null)
                {
                    if (exlpres.GetRID() == ExplResource.RID_AIR ||
                        (exlpres.Packaged && exlpres.Stemming && exlpres.Decoupled))
                    {
                        continue;
                    }
                    if (exlpres.Stemming)
                    {
                        if (pair.Value.Resource is ExplResource)
                        {
                            // Stemming weight is density × quantity × 1000, converted as in the
                            // consumption rows; the summary's TotalStemming is filled from this
                            // weight.
                            totalStemmingWeight += UnitsMgr.Convert(((pair.Value.Resource as ExplResource).Density) * pair.Value.Quantity * 1000, UnitType.WEIGHT);
                        }
                        totalStemming += UnitsMgr.Convert(pair.Value.Quantity, UnitType.VOLUME);
                    }
                    else if (exlpres.Primer)
                    {
                        // Primers add to the explosives-and-primers weight and add IntQuantity to
                        // the booster count; packaged and bulk explosives add only to
                        // totalexplosives.
                        totalExplandPrimers += UnitsMgr.Convert(pair.Value.PackWeight * pair.Value.Quantity, UnitType.WEIGHT);
                        totalBoosterCount += pair.Value.IntQuantity;
                    }
                    else if (exlpres.Packaged)
                    {
                        totalexplosives += UnitsMgr.Convert(pair.Value.PackWeight * pair.Value.Quantity, UnitType.WEIGHT);
                    }
                    else
                    {
                        totalexplosives += UnitsMgr.Convert(pair.Value.Quantity, UnitType.WEIGHT);
                    }
                }
                else
                {
                    var iSRes = pair.Value.Resource as ISResource;
                    if (iSRes != null)
                    {
                        // The detonator count covers only the listed tie types, and items that
                        // WirelessResources.ResourceIsDrx flags are not counted; cord and other
                        // tie types never count.
                        if (iSRes.TieType == (int)ISResource.enTieType.WIRELESS || iSRes.TieType == (int)ISResource.enTieType.ELECT ||
                            iSRes.TieType == (int)ISResource.enTieType.DELAY2 ||
                            iSRes.TieType == (int)ISResource.enTieType.DELAY || iSRes.TieType == (int)ISResource.enTieType.NONEL ||
                            iSRes.TieType == (int)ISResource.enTieType.PORTABLE_DRIVER)
                        {
                            if (!WirelessResources.ResourceIsDrx(iSRes))
                            {
                                totalDetonatorCount += pair.Value.IntQuantity;
                            }
                        }
                    }
                }
            }
            var rptBlastSummary = new RPTSPUGBlastSummary
            {
                BlastholeLength = blastholeLength[0],
                BlastHoleVolumeBlasted = blastHoleVolume[0],
                DrillingMeters = drillingMeters[0],
                NoOfHoles = numberOfHoles[0],
                PFBlasted = pfBlasted[0],
                TotalExplandPrimers = totalExplandPrimers,
                TotalExplosives = totalexplosives,
                TotalStemming = totalStemmingWeight,
                TotalBoosterCount = totalBoosterCount,
                TotalDetonatorCount = totalDetonatorCount
            };
            // Public instance properties are indexed by name. For slot i the name is the base name
            // plus i, so slot 1 fills BlastholeLength1, NoOfHoles1, HoleType1 and so on. Names
            // missing from the class are skipped, so the numbered properties limit how many hole
            // types appear, and a value whose type does not suit its property makes SetValue
            // throw.
            var props1 = typeof(RPTSPUGBlastSummary).GetProperties(BindingFlags.Instance | BindingFlags.Public).ToDictionary(a => a.Name, a => a);
            for (var i = 1; i < iCount; i++)
            {
                if (props1.TryGetValue(string.Format("{0}{1}", "BlastholeLength", i), out var prop))
                {
                    prop.SetValue(rptBlastSummary, blastholeLength[i]);
                }
                if (props1.TryGetValue(string.Format("{0}{1}", "BlastHoleVolumeBlasted", i), out prop))
                {
                    prop.SetValue(rptBlastSummary, blastHoleVolume[i]);
                }
                if (props1.TryGetValue(string.Format("{0}{1}", "DrillingMeters", i), out prop))
                {
                    prop.SetValue(rptBlastSummary, drillingMeters[i]);
                }
                // HoleType{i} receives the type's display name even when that type has no holes,
                // unlike the hole summary, which leaves such types out.
                if (props1.TryGetValue(string.Format("{0}{1}", "HoleType", i), out prop))
                {
                    prop.SetValue(rptBlastSummary, HoleTypeNames[i - 1]);
                }
                if (props1.TryGetValue(string.Format("{0}{1}", "NoOfHoles", i), out prop))
                {
                    prop.SetValue(rptBlastSummary, numberOfHoles[i]);
                }
                if (props1.TryGetValue(string.Format("{0}{1}", "PFBlasted", i), out prop))
                {
                    prop.SetValue(rptBlastSummary, pfBlasted[i]);
                }
            }
            (dataItems as List<RPTSPUGBlastSummary>).Add(rptBlastSummary);
        }

        #endregion
    }
}
