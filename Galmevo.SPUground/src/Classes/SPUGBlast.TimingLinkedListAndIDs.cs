/*
 * Writes the blast's firing network as comma-separated text for timing and vibration analysis, and
 * adds members for product substitution, drill-direction arrows on rings and reading electronic
 * initiation IDs from holes. WriteTimingLinkedList first numbers every node from 1 and chains
 * electronic (EBS) nodes into a firing sequence through IndexValue and NextValue. It then writes a
 * header, one record per node followed by its link lines and charge lines, and a footer with node
 * and charge totals. The header carries the hole spacing from VibrationCalculateAverageSpacing.
 * Product substitution is a pair of calls: CheckForBMSProductSubstitution gathers substitutions
 * and ApplyProductSubstitutions applies them and invalidates the display.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml.Serialization;
using Galmevo.CommonDesign;
using Galmevo.EVLibrary;
using Galmevo.RMLibrary;
using Galmevo.RMLibrary.Classes;
using QuateLio;
using Galmevo.SPUground.Entities;
using Calnoza.WinForms;
using Galmevo.SPReporting;
using Calnoza.Utils.IO;
using C5;
using Galmevo.SPUground.Forms;
using Galmevo.SPUground.Properties;

namespace Galmevo.SPUground.Classes
{
    // Under Ground Blast Design model.
    // Holds nodes, ties, lead-ins, rings and resource management
    public partial class SPUGBlast : BaseEntityOwner, INodeOwner, IHoleOwner, IScalePrint, IResourceOwner, IBlastContext, IBaseBlastContext, IHoleVisibilityOwner, IModuleAppSettings, IXmlSerializable, IReportDataGenerator, IUGGroupOwner, IRingOwner
    {
        /// <summary>
        /// Option name for the project header page, shared by every instance.
        /// </summary>
        public static string OPTION_PAGE_HEADER = "Project header";

        /// <summary>
        /// Fixed list of report data source names, shared by all blasts.
        /// </summary>
        private static readonly string[] REPORT_SOURCE_NAMES =
        {
            "RPTHeader",
            "RPTRing",
            "RPTHole",
            "RPTDeckLoading",
            "RPTConsumption",
            "RPTSPUGBlastSummary",
            "RPTImages",
            "RPTSPUGHoleSummary"
        };
            
        //------- Public interface methods ---
        public string WriteTimingLinkedList(out int totalNodes, out int totalCharges, bool useScales, int aFormat,
            bool errorIfMissingAFiringEvent = true)
        {
            // The invariant culture makes every number use a period as the decimal separator,
            // whatever the machine's regional settings.
            var cultInfo = CultureInfo.InvariantCulture;
            var buffer = new System.Text.StringBuilder();

            // Counts every charge line and deck block written, plus one position line for each
            // node that is not an underground hole; it is reported in the footer and returned to
            // the caller.
            totalCharges = 0;

            // Calculate vibration info if applicable
            double avgSpacing = VibrationCalculateAverageSpacing();

            // Locate firing sequence start and next nodes
            int firstNodeInDelaySequenceIndex = 0;
            // Both values are 1-based node positions, with 0 meaning none found yet. The first
            // marks where the electronic sequence starts, and the previous one is the last EBS
            // node seen, so its NextValue can be pointed at the next EBS node.
            int previousNodeInDelaySequenceIndex = 0;

            // When errors are not wanted and any node lacks a firing event, or any underground
            // hole lacks an in-hole firing event, a stub is returned: a header of 0,0,spacing, two
            // blank lines and zero totals. With the flag true, the same condition throws later,
            // inside the node loop.
            if (!errorIfMissingAFiringEvent && (_Nodes.Any(n => n.HasFiringEvent() == false) || _Nodes.OfType<SPUGHole>().Any(n=> ((BaseNode)n).HasInHoleFiringEvent() == false )))
            {
                totalNodes = 0;
                buffer.AppendLine(string.Format("{0:d},{1:d},{2}", 0, 0, avgSpacing.ToString("f3", cultInfo)));
                buffer.AppendLine();
                buffer.AppendLine();
                buffer.AppendLine(string.Format("{0} {1:d}", strResources.stNumHolesIs, totalNodes));
                buffer.AppendLine(string.Format("{0} {1:d}", strResources.stNumDecksIs, totalCharges));

                return buffer.ToString();
            }

            // Numbering pass. For example, with five nodes where positions 1 and 3 (0-based) hold
            // EBS, first becomes 2, node 2 gets NextValue 4, and node 4 keeps NextValue 0, which
            // ends the chain.
            for (int nInx = 0; nInx < _Nodes.Count; nInx++)
            {
                BaseNode node = _Nodes[nInx];

                if (node.ContainsEBS())
                {
                    if (firstNodeInDelaySequenceIndex == 0)
                    {
                        firstNodeInDelaySequenceIndex = nInx + 1;
                    }

                    if (previousNodeInDelaySequenceIndex != 0)
                    {
                        // This links the previous EBS node forward. That node was visited earlier,
                        // so its reset to 0 below has already happened and this link is kept.
                        _Nodes[previousNodeInDelaySequenceIndex - 1].NextValue = nInx + 1;
                    }

                    previousNodeInDelaySequenceIndex = nInx + 1;
                }
                // Every node gets its IndexValue here. Later link lines print the IndexValue of
                // tie and lead-in nodes, so this loop must finish before any record is written.
                node.IndexValue = nInx + 1;
                node.NextValue = 0;
            }

            // Locate Ikon lead-in
            int ikonCount = 0;
            // This ends as the position of the last Ikon lead-in in the list. It is used only when
            // no node holds EBS.
            int leadinInx = -1;

            for (int lInx = 0; lInx < _Leadins.Count; lInx++)
            {
                BaseLeadin leadin = _Leadins[lInx];

                if (leadin is SPUGIkonLeadin)
                {
                    leadinInx = lInx;
                    ikonCount++;
                }
            }

            // Without an EBS node, the sequence must start from exactly one Ikon lead-in, so more
            // than one or none throws. When an EBS node exists, any number of Ikon lead-ins is
            // accepted.
            if (firstNodeInDelaySequenceIndex == 0 && ikonCount > 1)
            {
                throw new Exception(strResources.stTooManyLeadins);
            }
            else
            {
                if (firstNodeInDelaySequenceIndex == 0 && ikonCount == 0)
                {
                    throw new Exception(strResources.stNoLeadinDefined);
                }
            }

            // Write out first line
            if (firstNodeInDelaySequenceIndex > 0)
            {
                // The header holds the start index, the node count and the spacing to three
                // decimals. For example, a first EBS node at position 3 of 40 with spacing 4.125
                // gives "3,40,4.125".
                buffer.AppendLine(string.Format("{0:d},{1:d},{2}", firstNodeInDelaySequenceIndex, _Nodes.Count,
                    avgSpacing.ToString("f3", cultInfo)));
            }
            else
            {
                // The sequence starts at the node the Ikon lead-in is attached to, numbered by the
                // pass above.
                buffer.AppendLine(string.Format("{0:d},{1:d},{2}", _Leadins[leadinInx].Node.IndexValue, Nodes.Count,
                    avgSpacing.ToString("f3", cultInfo)));
            }

            // Write nodes
            for (int nInx = 0; nInx < _Nodes.Count; nInx++)
            {
                BaseNode node = _Nodes[nInx];

                // This throws on the first node that lacks its firing events, and the text built
                // so far is lost with the exception.
                if (node.HasFiringEvent() == false || (node is SPUGHole && ((BaseNode)node).HasInHoleFiringEvent() == false))
                {
                    throw new Exception(strResources.stHolesNotFiring);
                }

                // The value must equal the number of link lines written after this node's record,
                // and each term below mirrors one of the output loops. For example, 2 plain
                // forward ties, an EBS successor, 1 Ikon lead-in and 3 EBS ties on the first node
                // give 2+1+1+3 = 7.
                int ties = 0;

                foreach (var tie in node.ForwardTies.OfType<SPTie>())
                {
                    // Ties with EBS or EBSTwo selectors are left out both here and in the link
                    // lines below, which keeps the count and the lines in step.
                    if ((tie).Selector.ItemType != SelectorType.EBS &&
                        (tie).Selector.ItemType != SelectorType.EBSTwo)
                    {
                        ties++;
                    }
                }

                if (node.ContainsEBS() && node.NextValue != 0)
                {
                    ties++;
                }

                int ikonTies = 0;

                // Only the first node of the electronic sequence carries the lead-in links and the
                // EBS ties. When no node holds EBS, first is 0 and no node matches.
                if (firstNodeInDelaySequenceIndex == nInx + 1)
                {
                    if (ikonCount > 0)
                    {
                        ties = ties + ikonCount;
                    }

                    // This counts EBS ties across the whole blast's tie list, not only this node's
                    // ties.
                    foreach (BaseTie tie in _Ties)
                    {
                        if (tie.IsEBS())
                        {
                            ikonTies++;
                        }
                    }

                    ties = ties + ikonTies;
                }

                // Check for holes (decked)
                int numRows = 1;
                var hole = node as SPUGHole;

                if (hole != null)
                {
                    var deckLocation = 0.0;
                    var geoHeight = 1.0;

                    // Counts charges inside the horizon for location 0 and height 1, the same
                    // arguments the charge loop below passes to ChargeInHorizonLoc. Nodes that are
                    // not holes keep 1.
                    numRows = (node as SPUGHole).NumChargesHorizonLoc(deckLocation, geoHeight);
                }

                // This stays 0 and fills columns a node has no data for: cosines and depth of
                // nodes that are not holes, and the delay and deviation of lead-in and EBS links.
                double val = 0.0;

                // Format 0 writes the index, link count and charge rows, then the hole ID. When
                // the node is not a hole or its ID is empty, the index is written again instead.
                if (aFormat == 0)
                {
                    var baseHole = node as BaseHole;

                    if (baseHole != null && baseHole.HoleID != "")
                    {
                        buffer.AppendLine(String.Join(",", new[]
                        { (nInx + 1).ToString(), ties.ToString(), numRows.ToString(), baseHole.HoleID }));
                    }
                    else
                    {
                        buffer.AppendLine(String.Join(",", new[]
                            { (nInx + 1).ToString(), ties.ToString(), numRows.ToString(), (nInx + 1).ToString() }));
                    }
                }

                else if (aFormat == 1)
                {
                    // Format 1 adds direction cosines to five decimals and stemming depth to one
                    // decimal. Nodes that are not underground holes get zeros in those four
                    // columns.
                    var spHole = node as SPUGHole;

                    if (spHole != null)
                    {
                        double stmDepth;

                        if (useScales)
                        {
                            // With useScales, the depth passes through UnitsMgr for metre units;
                            // otherwise the raw stored value is written.
                            stmDepth = UnitsMgr.Convert(spHole.StemmingDepth(), UnitType.utMETRE);
                        }
                        else
                        {
                            stmDepth = spHole.StemmingDepth();
                        }

                        if ((node as BaseHole).HoleID != "")
                        {
                            buffer.AppendLine(String.Join(",", new[]
                            {
                                (nInx + 1).ToString(),
                                ties.ToString(),
                                numRows.ToString(),
                                spHole.HoleID,
                                spHole.GetCosX().ToString("f5", cultInfo),
                                spHole.GetCosY().ToString("f5", cultInfo),
                                spHole.GetCosZ().ToString("f5", cultInfo),
                                stmDepth.ToString("f1", cultInfo)
                            }));
                        }
                        else
                        {
                            buffer.AppendLine(String.Join(",", new[]
                            {
                                (nInx + 1).ToString(),
                                ties.ToString(),
                                numRows.ToString(),
                                (nInx + 1).ToString(),
                                spHole.GetCosX().ToString("f5", cultInfo),
                                spHole.GetCosY().ToString("f5", cultInfo),
                                spHole.GetCosZ().ToString("f5", cultInfo),
                                stmDepth.ToString("f1", cultInfo)
                            }));
                        }
                    }
                    else
                    {
                        buffer.AppendLine(String.Join(",", new[]
                        {
                            (nInx + 1).ToString(),
                            ties.ToString(),
                            numRows.ToString(),
                            (nInx + 1).ToString(),
                            val.ToString("f5", cultInfo),
                            val.ToString("f5", cultInfo),
                            val.ToString("f5", cultInfo),
                            val.ToString("f5", cultInfo)
                        }));
                    }
                }

                else // any other format
                {
                    var spHole = node as SPUGHole;

                    if (spHole != null)
                    {
                        double stmDepth;

                        if (useScales)
                        {
                            stmDepth = UnitsMgr.Convert(spHole.StemmingDepth(), UnitType.utMETRE);
                        }
                        else
                        {
                            stmDepth = spHole.StemmingDepth();
                        }

                        // Other formats, 2 included, replace the charge-row column with the number
                        // of decks that are not stemming. In format 2 this equals the number of
                        // deck blocks written below. Diameter is added with no decimals.
                        var stemmingDeckCount = spHole.Loading.Decks.Where(x => !x.IsStemming).Count();
                        string holeId = spHole.HoleID != ""
                                      ? spHole.HoleID
                                      : (nInx + 1).ToString();

                        buffer.AppendLine(String.Join(",", new[]
                        {
                            (nInx + 1).ToString(),
                            ties.ToString(),
                            stemmingDeckCount.ToString(),
                            holeId,
                            spHole.GetCosX().ToString("f5", cultInfo),
                            spHole.GetCosY().ToString("f5", cultInfo),
                            spHole.GetCosZ().ToString("f5", cultInfo),
                            stmDepth.ToString("f1", cultInfo),
                            spHole.Diameter.ToString("f0", cultInfo),
                        }));
                    }
                    else
                    {
                        // Nodes that are not holes keep the eight-column shape, with no diameter
                        // column.
                        buffer.AppendLine(String.Join(",", new[]
                        {
                            (nInx + 1).ToString(),
                            ties.ToString(),
                            numRows.ToString(),
                            (nInx + 1).ToString(),
                            val.ToString("f5", cultInfo),
                            val.ToString("f5", cultInfo),
                            val.ToString("f5", cultInfo),
                            val.ToString("f5", cultInfo)
                        }));
                    }
                }

                // If node is connected to a tie, then add the attributes associated with the tie

                foreach (var tie in node.ForwardTies.OfType<SPTie>())
                {
                    // Each link line holds the target IndexValue, the mean delay and the standard
                    // deviation as the square root of the variance. Both use the "f" format, which
                    // gives two decimals in the invariant culture, so a variance of 4 gives
                    // "2.00".
                    if (tie.Selector.ItemType != SelectorType.EBS && tie.Selector.ItemType != SelectorType.EBSTwo)
                    {
                        buffer.AppendLine(String.Join(",", new[]
                        {
                            tie.Node2.IndexValue.ToString(cultInfo),
                            tie.MeanDelay().ToString("f", cultInfo),
                            Math.Sqrt(tie.Variance()).ToString("f", cultInfo)
                        }));
                    }
                }

                // If node is first in firing sequence, then add any ties from lead-ins if appropriate

                if (firstNodeInDelaySequenceIndex == nInx + 1)
                {
                    foreach (BaseLeadin leadin in _Leadins)
                    {
                        if (leadin is SPUGIkonLeadin)
                        {
                            // Each Ikon lead-in gives a line with its node's index and zero delay
                            // and deviation.
                            buffer.AppendLine(String.Join(",", new[]
                            {
                                leadin.Node.IndexValue.ToString(cultInfo),
                                val.ToString("f", cultInfo),
                                val.ToString("f", cultInfo)
                            }));
                        }
                    }

                    foreach (BaseTie ikonTie in _Ties)
                    {
                        if (ikonTie.IsEBS())
                        {
                            // Each EBS tie in the blast gives a line with its first node's index
                            // and zero delay and deviation.
                            buffer.AppendLine(String.Join(",", new[]
                            {
                                ikonTie.Node1.IndexValue.ToString(cultInfo),
                                val.ToString("f", cultInfo),
                                val.ToString("f", cultInfo)
                            }));
                        }
                    }
                }

                // If node contains one of the electronic elements, then add the attributes for the next node in the firing sequence

                if (node.ContainsEBS() && node.NextValue != 0)
                {
                    // The successor line points to the next EBS node with zero delay and
                    // deviation, which matches the extra link counted earlier for EBS nodes.
                    buffer.AppendLine(String.Join(",", new[]
                    {
                        node.NextValue.ToString(cultInfo),
                        val.ToString("f", cultInfo),
                        val.ToString("f", cultInfo)
                    }));
                }

                if (node is SPUGHole)
                {
                    // Format 2 writes one block per deck with its initiation points; every other
                    // format writes one line per in-horizon charge.
                    if (aFormat != 2)
                    {
                        for (var area = 0; area < (node as SPUGHole).Charges.Length; area++)
                        {
                            //----Calculate charge mean inhole time and variance for the Charge
                            ChargeInfo ch = (node as SPUGHole).Charges[area];

                            double deckLocation = 0.0;
                            double geoHeight = 1.0;

                            // Only charges inside the horizon are written and counted, using the
                            // same arguments that produced the charge-row column.
                            if ((node as SPUGHole).ChargeInHorizonLoc(area, deckLocation, geoHeight))
                            {
                                double x = 0, y = 0, z1 = 0, z2 = 0;
                                (node as SPUGHole).CalcNotionalChargeCoord(area, out x, out y, out z1, out z2);

                                double weight = ch.ExplWeight;

                                // With useScales, the coordinates go to metre units and the weight
                                // goes through the weight unit type.
                                if (useScales)
                                {
                                    x = UnitsMgr.Convert(x, UnitType.utMETRE);
                                    y = UnitsMgr.Convert(y, UnitType.utMETRE);
                                    z1 = UnitsMgr.Convert(z1, UnitType.utMETRE);
                                    z2 = UnitsMgr.Convert(z2, UnitType.utMETRE);
                                    weight = UnitsMgr.Convert(weight, UnitType.utWEIGHT);
                                }

                                //Write Charge info
                                buffer.AppendLine(String.Join(",", new[]
                                {
                                    x.ToString("f3", cultInfo),
                                    y.ToString("f3", cultInfo),
                                    z1.ToString("f3", cultInfo),
                                    z2.ToString("f3", cultInfo),
                                    weight.ToString("f4", cultInfo),
                                    Math.Abs(ch.MeanInholeTime).ToString("f2", cultInfo),
                                    Math.Sqrt(ch.VarianceInholeTime).ToString("f2", cultInfo)
                                }));

                                // Mean in-hole time is written as an absolute value above, and
                                // each written charge adds one to the total.
                                totalCharges += 1;
                            }
                        }
                    }
                    else
                    {
                        foreach (var deck in (node as SPUGHole).Loading.Decks)
                        {
                            if (!deck.IsStemming)
                            {
                                var explosive = deck.Explosive;
                                double effectiveEnergy = 0;

                                if (explosive != null)
                                {
                                    // Effective energy is interpolated only for an explosive with
                                    // IDEX or CPEX records; otherwise it stays 0.
                                    if (explosive.HasIdexRecords() || explosive.HasCpexRecords())
                                    {
                                        effectiveEnergy = explosive.InterpolateCpexData(50, 200, 0).Eg;
                                    }
                                }

                                // Position of the deck centre down the hole, written without unit
                                // conversion.
                                var point = (node as SPUGHole).GetPointDownHole(deck.DeckCentre);

                                // Number of initiation points in this deck, which equals the
                                // number of initiation-point lines written after the deck line.
                                // Density falls back to 1 and energy to 0 when the deck has no
                                // explosive.
                                var initiationPointsCount = (node as SPUGHole).Loading.InitPoints.Where(x => x.DeckInx == deck.DeckInx).Count();

                                //Write Charge info
                                buffer.AppendLine(String.Join(",", new[]
                                {
                                    point.X.ToString("f3", cultInfo),
                                    point.Y.ToString("f3", cultInfo),
                                    point.Z.ToString("f3", cultInfo),
                                    deck.Length.ToString("f3", cultInfo),
                                    deck.Weight.ToString("f4", cultInfo),
                                    (node as SPUGHole).Diameter.ToString("f0", cultInfo),
                                    (explosive?.Density ?? 1).ToString("f2", cultInfo),
                                    (explosive?.EffEnergy ?? 0).ToString("f1", cultInfo),
                                    (effectiveEnergy).ToString("f1", cultInfo),
                                    initiationPointsCount.ToString(cultInfo),
                                }));

                                foreach (var initPoint in (node as SPUGHole).Loading.InitPoints.Where(x => x.DeckInx == deck.DeckInx))
                                {
                                    var initPointDown = (node as SPUGHole).GetPointDownHole(initPoint.Depth, false);

                                    double fireTime = 0;

                                    // An EBS initiation point uses its programmed time. Any other
                                    // point uses the node's nominal time plus the selector's
                                    // nominal delay, so 100 plus 25 is written as "125".
                                    if (initPoint.Selector.IsEBS())
                                    {
                                        fireTime = initPoint.ProgramTime;
                                    }
                                    else
                                    {
                                        fireTime = (node as BaseNode).NominalTime + initPoint.Selector.NomDelay;
                                    }

                                    // A negative variance is written as a deviation of 0 rather
                                    // than taking its square root.
                                    var variance = initPoint.Selector.Variance >= 0d ? Math.Sqrt(initPoint.Selector.Variance) : 0;

                                    buffer.AppendLine(String.Join(",", new[]
                                    {
                                        initPointDown.X.ToString("f3", cultInfo),
                                        initPointDown.Y.ToString("f3", cultInfo),
                                        initPointDown.Z.ToString("f3", cultInfo),
                                        fireTime.ToString("f0", cultInfo),
                                        variance.ToString("f0", cultInfo),
                                    }));
                                }

                                // Each deck that is not stemming counts once, however many
                                // initiation points it has.
                                totalCharges += 1;
                            }
                        }
                    }
                }
                else
                {
                    // Postion                             
                    double x = node.Coords.X;
                    // A node that is not an underground hole writes one position line with ", "
                    // separators: its coordinates, then 0.0, 0.001, 0.0 and 0.0. It counts as one
                    // charge.
                    double y = node.Coords.Y;
                    double z = node.Coords.Z;

                    if (useScales)
                    {
                        x = UnitsMgr.Convert(x, UnitType.utMETRE);
                        y = UnitsMgr.Convert(y, UnitType.utMETRE);
                        z = UnitsMgr.Convert(z, UnitType.utMETRE);
                    }

                    buffer.AppendLine(string.Format("{0}, {1}, {2}, {3}, {4}, {5}, {6}",
                        x.ToString("f3", cultInfo), y.ToString("f3", cultInfo), z.ToString("f3", cultInfo),
                        val.ToString("f1", cultInfo), (0.001).ToString("f3", cultInfo),
                        val.ToString("f1", cultInfo), val.ToString("f1", cultInfo)));

                    totalCharges += 1;
                }
            }

            // Counts all nodes, holes or not, and this figure is printed after the holes label.
            totalNodes = _Nodes.Count;

            // Two blank lines separate the records from the totals footer.
            buffer.AppendLine();
            buffer.AppendLine();
            buffer.AppendLine(string.Format("{0} {1:d}", strResources.stNumHolesIs, totalNodes));
            buffer.AppendLine(string.Format("{0} {1:d}", strResources.stNumDecksIs, totalCharges));

            return buffer.ToString();
        }

        /// <summary>
        /// Makes two passes over the holes, each comparing every pair. The first pass estimates a
        /// typical spacing from nearest-neighbour distances, and the second averages each hole's
        /// distance to the neighbours within √2 of that estimate.
        /// </summary>
        public double VibrationCalculateAverageSpacing()
        {
            //Calculates average spacing between these node/ties in the blasting pattern.
            int numberInPattern = 0;

            double totalSpacing = 0;
            foreach (var thisNode in Holes())
            {
                //get min distance from thisNode to other selected nodes
                numberInPattern++;
                // A hole with no other hole to compare keeps MaxValue. That happens only with one
                // hole, where the sum is replaced by the fixed estimate of 10.
                var thisMinSpacing = double.MaxValue;
                foreach (var otherNode in Holes())
                {
                    if (otherNode != thisNode)
                        thisMinSpacing = Math.Min(thisMinSpacing,
                            T3DVector.Distance3D((thisNode).Coords, (otherNode).Coords));
                }

                totalSpacing += thisMinSpacing;
            }

            // The sum is divided by the count minus one. For holes in a line at 0, 4 and 8, each
            // nearest distance is 4, so 12 / 2 = 6, and the cutoff becomes about 8.485.
            var avgSpacing = (numberInPattern > 1) ? (totalSpacing / (numberInPattern - 1)) : 10;
            var maxSpacing = Math.Sqrt(2) * avgSpacing;
            //get average distance to other pattern holes within 1.4*this avg spacing
            var spacingAvg = 0.0;
            numberInPattern = 0;

            foreach (var thisNode in Holes())
            {
                var patternHoles = 0;
                var nodeSpacing = 0.0;
                foreach (var otherNode in Holes())
                {
                    if (otherNode != thisNode)
                    {
                        var dist = T3DVector.Distance3D((thisNode).Coords, (otherNode).Coords);
                        // Strict less-than, so a neighbour exactly at the cutoff is excluded.
                        if (dist < maxSpacing)
                        {
                            nodeSpacing += dist;
                            patternHoles++;
                        }
                    }
                }

                if (patternHoles != 0)
                {
                    var thisSpacing = nodeSpacing / patternHoles;
                    // Running mean over holes that have at least one neighbour within the cutoff.
                    // In the example, hole averages of 6, 4 and 6 give 6, then (6+4)/2 = 5, then
                    // (2×5+6)/3 ≈ 5.333.
                    spacingAvg = ((numberInPattern * spacingAvg) + thisSpacing) / (numberInPattern + 1);
                    numberInPattern++;
                }
            }

            // Returns 0 when no hole has a neighbour within the cutoff, which includes zero or one
            // hole.
            return spacingAvg;
        }

        void IBlastContext.SetModified()
        {
            // The explicit interface member forwards to the base class's modified flag.
            base.SetModified();
        }

        public void ApplyDrillDirectionArrow(T3DVector start, T3DVector end, IEditView editView)
        {
            // Only visible rings of type SPUGRingClass get the arrow, and each one is redrawn
            // afterwards.
            foreach (SPUGRingClass ring in _Rings.Where(x => x.Visible).OfType<SPUGRingClass>())
            {
                ring.ApplyDrillDirectionArrow(start, end, editView);
                ring.InvalidateDisplay();
            }
        }

        /// <summary>
        /// Returns null when no BMS resources are loaded; otherwise it returns a collection that
        /// may be empty, so callers must test for null first.
        /// </summary>
        public RMProductSubstitutions CheckForBMSProductSubstitution()
        {
            //Fast track if no BMS products loaded
            bool bmsProductsLoaded = ((RMResourceMgr)Resources).ContainsBMSResources();

            if (!bmsProductsLoaded)
                return null;

            // One object collects substitutions from the resources, the nodes and the loading
            // rules.
            var substitutions = new RMProductSubstitutions();

            //check resources
            Resources.FindProductSubstitutions(substitutions);

            //check nodes
            foreach (BaseNode node in _Nodes)
                node.FindProductSubstitutions(substitutions);

            _DesignData.LoadingRules.FindProductSubstitutions(substitutions);

            return substitutions;
        }

        public void ApplyProductSubstitutions(RMProductSubstitutions substitutions)
        {
            // Applied in order: selector manager, nodes, tie product lengths, then loading rules,
            // followed by a full invalidation so the display is redrawn.
            _RMSelectorMgr.ApplyProductSubstitutions(substitutions);

            foreach (BaseNode node in _Nodes)
                node.ApplyProductSubstitutions(substitutions);

            foreach (BaseTie tie in _Ties)
                tie.UpdateProductLength();

            _DesignData.LoadingRules.ApplyProductSubstitutions(substitutions);

            //update
            base.Invalidate(SPInvalidationSet.INVLD_ALL);
        }

        internal static IEnumerable<string> GetIkonIDs(BaseHole hole)
        {
            // Deferred query over EBS initiation points whose ID is not the undefined value. Each
            // ID is formatted as eight uppercase hex digits, so 255 gives "000000FF".
            return ((IEnumerable<InitPointInfo>)hole.InitPoints)
                .Where(y => y.EBS)
                .Where(y => y.IkonID != ISResource.EBS_UNDEF_ID)
                .Select(y => y.IkonID.ToString("X8"));
        }

        internal static IEnumerable<string> GetBoosterIDs(BaseHole hole)
        {
            // Booster IDs of EBS initiation points, skipping null or empty ones. The query is
            // deferred, so it reads the points when it is enumerated.
            return ((IEnumerable<InitPointInfo>)hole.InitPoints)
                .Where(y => y.EBS)
                .Where(y => !string.IsNullOrEmpty(y.InitPt.BoosterID))
                .Select(y => y.InitPt.BoosterID);
        }

        internal static IEnumerable<string> GetDrxIDs(BaseHole hole)
        {
            // DRX IDs of EBS initiation points, skipping null or empty ones, read when the query
            // is enumerated.
            return ((IEnumerable<InitPointInfo>)hole.InitPoints)
                .Where(y => y.EBS)
                .Where(y => !string.IsNullOrEmpty(y.InitPt.DrxID))
                .Select(y => y.InitPt.DrxID);
        }

        internal static IEnumerable<string> GetReportDrxIDs(BaseHole hole)
        {
            // DRX IDs for reports, taken from EBS initiation points with a non-empty DrxID.
            return ((IEnumerable<InitPointInfo>)hole.InitPoints)
                .Where(y => y.EBS)
                .Where(y => !string.IsNullOrEmpty(y.InitPt.DrxID))
                .Select(y => y.InitPt.DrxID);
        }

        internal static IEnumerable<string> GetReportBoosterIDs(BaseHole hole)
        {
            // Booster IDs for reports, taken from EBS initiation points with a non-empty
            // BoosterID.
            return ((IEnumerable<InitPointInfo>)hole.InitPoints)
                .Where(y => y.EBS)
                .Where(y => !string.IsNullOrEmpty(y.InitPt.BoosterID))
                .Select(y => y.InitPt.BoosterID);
        }
    }
}
