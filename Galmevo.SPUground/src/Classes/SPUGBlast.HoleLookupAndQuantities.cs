/*
 * Holds the hole-oriented operations of SPUGBlast, which work over the blast's _Nodes collection
 * and its loggers. EditLoading runs a loading dialog on one reference hole and copies the result
 * to the other chosen holes inside a single undo transaction. CalculateMIC builds timed firing
 * events from hole charges and sweeps them to find the largest charge weight firing together
 * within a time window. Several lookups find holes by ring/hole ID, external ID, Guid or detonator
 * ID, and FindHole picks among them for uploaded logger data. The quantity export turns
 * RMConsumption totals into CSV lines, and the harness helpers walk forward ties from a logger's
 * leadins.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Xml.Serialization;
using Calnoza.Utils;
using QuateLio;
using Galmevo.CommonDesign;
using Galmevo.EVLibrary;
using Galmevo.RMLibrary;
using Galmevo.SPReporting;
using Galmevo.SPUground.Entities;
using Galmevo.SPUground.Forms;
using Galmevo.SPUground.Classes;
using Galmevo.SPUground.Properties;
using Calnoza.WinForms;


namespace Galmevo.SPUground.Classes
{
    public partial class SPUGBlast : BaseEntityOwner, INodeOwner, IHoleOwner, IScalePrint, IResourceOwner, IBlastContext,
        IBaseBlastContext, IHoleVisibilityOwner, IModuleAppSettings, IXmlSerializable, IReportDataGenerator, IUGGroupOwner, IRingOwner
    {
        /// <summary>
        /// When all is false, only selected SPUGHole nodes are edited. Nothing happens if none
        /// qualify, so no empty undo transaction is opened.
        /// </summary>
        public void EditLoading(bool all)
        {
            // Holds only SPUGHole nodes, which is why the later casts to SPUGHole cannot yield
            // null.
            List<BaseEntity> holes;
            BaseHole refHole;
            int flags;

            //Prepare holes to edit
            holes = new List<BaseEntity>();
            // Collects holes in _Nodes order, so the first qualifying hole becomes the reference
            // edited in the dialog.
            foreach (BaseNode node in _Nodes)
            {
                if (node is SPUGHole)
                {
                    if (all || node.Selected)
                        holes.Add(node);
                }
            }
            // Returning here keeps holes[0] below from going out of range.
            if (holes.Count == 0)
                return;

            //Edit loading on reference hole
            UndoManager.BeginTransaction(strResources.stUndoEditLoading);
            // The dialog edits this hole's Loading in place, so it must be marked for undo before
            // the dialog opens.
            refHole = (holes[0] as BaseHole);
            UndoManager.MarkForEditUndo(refHole);
            // Option bits for the dialog are built from the enabled features and from whether the
            // data file is read-only.
            flags = 96;
            if (SPFeatures.AdvLoadingRules)
                flags |= 256;
            if (SPFeatures.UseHorizons)
                flags |= 128 | 256;
            if (_DataFileMgr.ReadOnly)
                flags |= 1;
            // On cancel the transaction is aborted, so the reference hole mark is discarded and
            // the other holes are untouched.
            if (!Galmevo.CommonDesign.Forms.frmEditLoadingDlg.Execute(AppUtils.MainForm, refHole.Loading, flags, null, null, null))
            {
                UndoManager.AbortTransaction();
                return;
            }
            // Starts at index 1 because the reference hole already carries the edited loading.
            refHole.Invalidate(UndoOperation.UndoOperationType.EditLoading);

            //Apply loading to other holes
            for (int ri = 1; ri < holes.Count; ri++)
            {
                SPUGHole hole;

                hole = (holes[ri] as SPUGHole);
                UndoManager.MarkForEditUndo(hole);
                // Initiator times are saved before AssignTemplate and restored after it, so
                // copying the reference loading keeps each hole's own timing.
                hole.SaveInitiatorTimes();
                hole.Loading.AssignTemplate(refHole.Loading, hole, 0.001);
                hole.RestoreInitiatorTimes();
                hole.Invalidate(UndoOperation.UndoOperationType.EditLoading);
            }
            // All holes are committed as one transaction, so a single undo reverts the whole bulk
            // edit.
            UndoManager.CommitTransaction();
            RefreshViews();
        }

        //Calculate MIC using a vibration window (8ms by default)
        public double CalculateMIC(double VibEnvTime = 8.0)
        {
            // The -1 start is replaced by the first event's running weight. When there are no
            // events, 0 is returned early instead.
            double Result = -1;

            // Shortens windows longer than 1 ms by 0.002. With the end event placed at +0.001, the
            // default 8 ms gives end times of t + 7.999, so a charge firing exactly 8 ms later is
            // not counted as overlapping.
            if (VibEnvTime > 1.0)
                VibEnvTime = VibEnvTime - 0.002;

            List<SPFiringEvent> Events = new List<SPFiringEvent>();
            Events.Clear();
            foreach (BaseNode node in Nodes)
            {
                // Only holes with an in-hole firing event contribute. Each qualifying charge adds
                // a DeckBang event and a matching VibrationEnd event of the same weight.
                if ((node is BaseHole) && (node.HasInHoleFiringEvent()))
                {
                    BaseHole hole = (BaseHole)node;
                    for (int ci = 0; ci < hole.Charges.Length; ci++)
                    {
                        SPFiringEvent ev = null;
                        // EBS charges fall back to the hole's MeanTime when the charge has no
                        // non-negative time of its own. If both are negative, the charge adds no
                        // event.
                        if (hole.Charges[ci].EBS) //Ikon
                        {
                            if (hole.Charges[ci].MeanTime >= 0)
                                ev = new SPFiringEvent(FiringEventType.DeckBang, hole.Charges[ci].MeanTime);
                            else if (hole.MeanTime >= 0)
                                ev = new SPFiringEvent(FiringEventType.DeckBang, hole.MeanTime);
                        }
                        else //SHOTPlus standard or direct initiation or NONEL
                        {
                            // Non-EBS charges need a charge time in [0, 9000000) and a
                            // non-negative hole time. Otherwise they are skipped.
                            if ((hole.Charges[ci].MeanTime >= 0) && (hole.Charges[ci].MeanTime < 9000000) && (hole.MeanTime >= 0))
                                ev = new SPFiringEvent(FiringEventType.DeckBang, hole.Charges[ci].MeanTime);
                        }
                        if (ev != null)
                        {
                            ev.Node = node;
                            // Weights are converted to the current mass display unit, so the
                            // result is in that unit, not in stored units.
                            ev.Weight = UnitsMgr.Convert(hole.Charges[ci].ExplWeight, UnitType.Mass);
                            Events.Add(ev);
                            SPFiringEvent ev2 = new SPFiringEvent(FiringEventType.VibrationEnd, ev.Time + VibEnvTime + 0.001);
                            ev2.Node = node;
                            ev2.Weight = UnitsMgr.Convert(hole.Charges[ci].ExplWeight, UnitType.Mass);
                            Events.Add(ev2);
                        }
                    }
                }
            }
            // The sweep below depends on ascending time order. Events sharing a time are left in
            // whatever order the comparer gives.
            Events.Sort(new DynamicComparer<SPFiringEvent>("Time ASC"));
            if (Events.Count == 0)
                return 0;
            double StartTime = Events[0].Time;
            double EndTime = Events[Events.Count - 1].Time;
            double LocalWeight = 0.0;
            // Adds weight at each bang and removes it at each window end, keeping the running
            // maximum. Example: 10 at 0 ms and 10 at 5 ms with the default window gives 10, then
            // 20, then back down, so 20. If the second fires at 9 ms, the first has ended at
            // 7.999, so the result is 10.
            foreach (SPFiringEvent ev in Events)
            {
                if (ev.EventType == FiringEventType.DeckBang)
                    LocalWeight += ev.Weight;
                else
                    LocalWeight -= ev.Weight;
                Result = Math.Max(LocalWeight, Result);
                // Clamps at zero so the running weight never goes negative.
                LocalWeight = Math.Max(0.0, LocalWeight);
            }
            return Result;
        }

        /// <summary>
        /// Sums Length over every BaseHole node and returns 0 when no node list exists.
        /// </summary>
        public double DrilledLength()
        {
            if (_Nodes == null)
                return 0;
            return _Nodes.OfType<BaseHole>().Sum(x => x.Length);
        }

        //************************************************************************
        //  FindHoleByID()
        //
        /// <summary>
        ///  Finds a hole based on the displayed ID (i.e. "RING/HOLENAME").
        /// </summary>
        /// <param name="holeID">
        ///   HoleID string to find.
        /// </param>
        /// <returns>
        ///   Hole with the corresponding ID or null if not found.
        /// </returns>
        //************************************************************************
        public SPUGHole FindHoleByID(string holeID)
        {
            // Null, empty or whitespace-only IDs return null without searching.
            if (String.IsNullOrEmpty(holeID?.Trim()))
                return null;

            // Exactly one '/' is required. For example, "R1/H2/X" or "H2" returns null.
            string[] fields = holeID.Split('/');
            if (fields.Length != 2)
                return null;

            // Only the hole's ring ID and hole ID are trimmed. The two parts of holeID are
            // compared as split, ignoring case, and the first match in Holes() order wins.
            return Holes().OfType<SPUGHole>().FirstOrDefault(h => String.Equals(h.Ring?.ID?.Trim(), fields[0], StringComparison.OrdinalIgnoreCase) && 
                                                                  String.Equals(h.HoleID?.Trim(), fields[1], StringComparison.OrdinalIgnoreCase));
        }

        public BaseHole FindHoleByExternalID(string externalID)
        {
            // Input is trimmed before use. Only a null input returns null early.
            externalID = externalID?.Trim();
            if (externalID == null)
                return null;
            // Ignores case and surrounding spaces on the hole side, and returns the first matching
            // hole.
            return Holes().FirstOrDefault(h => String.Equals(h.ExternalID?.Trim(), externalID, StringComparison.OrdinalIgnoreCase));
        }

        //************************************************************************
        //  FindHoleByIDIkon1()
        //
        /// <summary>
        ///  Finds a hole based on the Ikon desktop program default format ID 
        ///   (i.e. "RING/HOLENAME").
        /// </summary>
        /// <param name="holeID">
        ///   IkonHoleId string to find.
        /// </param>
        /// <returns>
        ///   Hole with the corresponding Ikon HoleId or null if not found.
        /// </returns>
        //************************************************************************
        public BaseHole FindHoleByIDIkon1(string holeID)
        {
            // Input and candidates are both trimmed and upper-cased, so the match is
            // case-insensitive.
            if (holeID == null)
                return null;
            holeID = holeID.Trim().ToUpper();

            foreach (BaseHole hole in Holes())
            {
                // Each hole's FullHoleID is converted with IkonHoleId before comparing, so the
                // input must be in that converted form.
                if (IkonHoleId(hole.FullHoleID).Trim().ToUpper().Equals(holeID))
                    return hole;
            }
            return null;
        }

        public BaseHole FindHoleByGuid(Guid? holeGuid)
        {
            string guidCmp;

            // A null Guid returns null. Otherwise the upper-cased string forms are compared, which
            // matches the same Guid value.
            if (!holeGuid.HasValue)
                return null;
            guidCmp = holeGuid.Value.ToString().ToUpper();
            // Scans _Nodes directly and skips nodes that are not holes.
            foreach (BaseNode node in _Nodes)
            {
                BaseHole hole;

                hole = (node as BaseHole);
                if (hole == null)
                    continue;
                if (hole.Guid.ToString().ToUpper().Equals(guidCmp))
                    return hole;
            }
            return null;
        }

        public BaseHole FindHoleByDetID(uint detid)
        {
            // Returns the first hole, in _Nodes order, for which ContainsDetId gives a non-null
            // result.
            return _Nodes.OfType<BaseHole>().FirstOrDefault(x => x.ContainsDetId(detid) != null);
        }

        /// <summary>
        /// Unlike FindHoleByDetID, collects every hole that reports the detonator ID, so duplicates
        /// across holes all appear. The list is empty when none match.
        /// </summary>
        public List<BaseHole> FindHoleListByDetID(uint detid)
        {
            List<BaseHole> result = new List<BaseHole>();
            foreach (BaseHole node in _Nodes.OfType<BaseHole>())
            {
                if (node as BaseHole != null)
                {
                    if (node.ContainsDetId(detid) != null)
                        result.Add(node);
                }
            }
            return result;
        }

        public BaseHole FindHoleByDetIDIncDeleted(uint detid)
        {
            // Asks each hole's Loading.GetIkonDetById instead of ContainsDetId, and returns the
            // first hole where it finds the detonator.
            foreach (BaseNode node in _Nodes.OfType<BaseHole>())
            {
                BaseHole hole = node as BaseHole;
                if (hole == null)
                    continue;
                if (hole.Loading.GetIkonDetById(detid) != null)
                    return hole;
            }
            return null;
        }


        //************************************************************************
        //  ExportQuantitiesList()
        //
        //  Exports the consumption data list to a CSV file for quantity report.
        //
        /// <summary>
        ///   Exports the consumption data list to a CSV file format.
        /// </summary>
        /// <returns>
        ///   String containing the CSV format summary.
        /// </returns>
        //************************************************************************
        public string ExportQuantitiesList(ItemSelection itemSelection)
        {
            // This line goes after the whole-blast block and after each ring block to mark section
            // boundaries.
            string separator = "########";

            // Whole-blast totals are gathered into a fresh RMConsumption first.
            RMConsumption cons = new RMConsumption();
            UpdateConsumption(cons);

            List<string> strList = new List<string>(ExportQuantitiesList(cons));
            strList.Add(separator);

            // Rings come in the order given by GetOrderedRingList for the selection. Each gets a
            // heading line and a new RMConsumption, so ring totals do not build up across rings.
            foreach (SPUGBasePlane ring in GetOrderedRingList(Conversions.FromItemSelection(itemSelection)))
            {
                strList.Add(String.Format(strResources.stQuantitiesForRing, ring.ID));
                cons = new RMConsumption();
                ring.UpdateConsumption(cons);
                strList.AddRange(ExportQuantitiesList(cons));
                strList.Add(separator);
            }

            // The hole-count summary always comes last, after the final separator.
            strList.AddRange(GetQuantitiesHoleCount());



            // Lines are joined with the platform newline, and the result has no trailing newline.
            return String.Join(Environment.NewLine, strList);
        }

        public List<string> GetQuantitiesHoleCount()
        {
            // Every CountHoleTypes key read below must be present in this dictionary, or the
            // indexer throws.
            Dictionary<CountHoleTypes, int> holes = CountHoles();

            return new List<string>()
            {
                "\"" + strResources.stQuantHoleSummary  + "\"",
                "\"" + strResources.stQuantNumHolesSum + "\"" + "," + holes[CountHoleTypes.TotalInHoleEvent].ToString(),
                "\"" + strResources.stQuantNumBlastHoleSum + "\"" + "," + holes[CountHoleTypes.TotalBlastHole].ToString(),
                "\"" + strResources.stQuantNumIkon + "\"" + "," + holes[CountHoleTypes.TotalIkon].ToString(),
                "\"" + strResources.stQuantNumDummyHoles + "\"" + "," + holes[CountHoleTypes.TotalDummy].ToString(),
                "\"" + strResources.stQuantNumNotFiring + "\"" + "," + holes[CountHoleTypes.TotalNotFiring].ToString(),
                "\"" + strResources.stQuantNumNotConnected + "\"" + "," + holes[CountHoleTypes.TotalNotConnected].ToString(),
                "\"" + strResources.stQuantNumNoLeadin + "\"" + "," + holes[CountHoleTypes.TotalNoLeadin].ToString(),
                "\"" + strResources.stQuantNumNoLogger + "\"" + "," + holes[CountHoleTypes.TotalNoLogger].ToString()
            };
        }
        /// <summary>
        /// Builds up to three CSV sections (initiation, explosives, drilling), each with a heading
        /// that shows its item count and a column header row. A section is left out when its count
        /// is zero.
        /// </summary>
        public List<string> ExportQuantitiesList(RMConsumption consumption)
        {
            // Numbers use the invariant culture so decimals always use '.', which keeps them from
            // clashing with the comma separators.
            System.Globalization.CultureInfo invariant = System.Globalization.CultureInfo.InvariantCulture;

            List<string> strList = new List<string>();
            //Count items first
            int numExpl = 0;
            int numAccs = 0;
            int numVeh = 0;
            foreach (KeyValuePair<string, ConsumptionItem> de in consumption.Consumption)
            {
                // The first pass only counts items per section for the headings. Explosive types
                // whose resource is the air RID are not counted.
                if ((de.Value.Type == RMConsumptionType.RM_CONS_RESOURCE_SINGLE) || (de.Value.Type == RMConsumptionType.RM_CONS_RESOURCE_DUAL))
                    numAccs++;
                if ((de.Value.Type == RMConsumptionType.RM_CONS_RESOURCE_SUBGRADE)
                    || (de.Value.Type == RMConsumptionType.RM_CONS_RESOURCE_COLLAR) || (de.Value.Type == RMConsumptionType.RM_CONS_RESOURCE_PRIMER)
                    || (de.Value.Type == RMConsumptionType.RM_CONS_RESOURCE_LCYPRIMER))
                {
                    if (!de.Value.Resource.GetRID().Equals(ExplResource.RID_AIR))
                        numExpl++;
                }
                if (de.Value.Type == RMConsumptionType.RM_CONS_RESOURCE_DRILLING)
                    numVeh++;
            }
            //Sort consumption by type and product
            List<ConsumptionItem> orderedList = new List<ConsumptionItem>();
            foreach (KeyValuePair<string, ConsumptionItem> de in consumption.Consumption)
                orderedList.Add(de.Value);
            // Sorts all items with ConsumptionItem.Compare, so each section lists items in that
            // order.
            orderedList.Sort(new Comparison<ConsumptionItem>(ConsumptionItem.Compare));

            //Output the list to the file
            if (numAccs > 0)
            {
                strList.Add(String.Format("\"{0} {1} {2:d}\"", strResources.stQuantInitSysHeading, strResources.stQuantNumItems, numAccs));
                strList.Add(String.Format("\"{0}\",\"{1}\",\"{2}\",\"{3}\",\"{4}\"",
                                      strResources.stQuantItem, strResources.stQuantType,
                                      strResources.stQuantProduct, strResources.stQuantDelay, strResources.stQuantAmount));
                // Numbering restarts at 1 in each section. In this section the counter advances
                // for every item in the sorted list.
                int itemCount = 1;

                foreach (ConsumptionItem item in orderedList)
                {
                    if (item.Type == RMConsumptionType.RM_CONS_RESOURCE_SINGLE)
                    {
                        // A RM_CONS_RESOURCE_SINGLE item must hold an ISResource, or reading
                        // TieType throws.
                        ISResource res = (item.Resource as ISResource);
                        // For these tie types the row shows the resource name and a delay column
                        // of electronic, wireless or "N ms #D", followed by the count and the unit
                        // length in short-length units.
                        if (res.TieType == ISResource.TIE1 || res.TieType == ISResource.TIE2 || res.TieType == ISResource.TIE3 || res.TieType == ISResource.TIE4 || res.TieType == ISResource.TIE13 || res.TieType == ISResource.TIE15)
                        {
                            string str = String.Format("{0:d},{1:d},\"{2}\",", itemCount, (int)item.Type, res.Name);
                            if (res.TieType == ISResource.TIE13)
                                str += "\"" + strResources.stQuantElectronic + "\",";
                            else if (res.TieType == ISResource.TIE15)
                                str += "\"" + strResources.stQuantWireless + "\",";
                            else
                                str += string.Format("\"{0} ms #{1}\",", res.Nom1.ToString("f0", invariant), res.DelayNum);
                            // The Error flag only moves the space around the "+" in the
                            // unit-length text.
                            if (item.Error)
                                str += String.Format("{0},\"({1}{2})+ {3}\"", Math.Round(item.Quantity).ToString("f0", invariant), UnitsMgr.Convert(res.UnitLength, UnitType.Shorter).ToString("f1", invariant), UnitsMgr.UnitStr(UnitType.Shorter), strResources.stQuantItems);
                            else
                                str += String.Format("{0},\"({1}{2}) +{3}\"", Math.Round(item.Quantity).ToString("f0", invariant), UnitsMgr.Convert(res.UnitLength, UnitType.Shorter).ToString("f1", invariant), UnitsMgr.UnitStr(UnitType.Shorter), strResources.stQuantItems);
                            strList.Add(str);
                        }
                        else
                            strList.Add(String.Format("{0:d},{1:d},\"{2}\",\"{3} ms #{4}\",{5},\"{6}\"",
                                                  itemCount, (int)item.Type, res.PackName,
                                                  res.Nom1.ToString("f0", invariant), res.DelayNum,
                                                  Math.Round(item.Quantity).ToString("f0", invariant), strResources.stQuantItems));
                    }
                    else if (item.Type == RMConsumptionType.RM_CONS_RESOURCE_DUAL)
                    {
                        ISResource res = (item.Resource as ISResource);
                        // Dual resources have no delay, and their quantity is written as a length
                        // in short-length units.
                        strList.Add(String.Format("{0:d},{1:d},\"{2}\",\"{3}\",{4},\"{5}\"",
                                                  itemCount, (int)item.Type, res.PackName,
                                                  strResources.stQuantNoDelay, UnitsMgr.Convert(item.Quantity, UnitType.Shorter).ToString("f1", invariant),
                                                  UnitsMgr.UnitStr(UnitType.Shorter)));
                    }
                    itemCount++;
                }
            }
            if (numExpl > 0)
            {
                strList.Add(String.Format("\"{0} {1} {2:d}\"", strResources.stQuantExplosivesHeading, strResources.stQuantNumItems, numExpl));
                strList.Add(String.Format("\"{0}\",\"{1}\",\"{2}\",\"{3}\",\"{4}\",\"{5}\"",
                                      strResources.stQuantItem, strResources.stQuantType,
                                      strResources.stQuantProduct, strResources.stQuantSubtype,
                                      strResources.stQuantAmount, strResources.stQuantUnits));
                int itemCount = 1;

                foreach (ConsumptionItem item in orderedList)
                {
                    // Subgrade quantities are rounded whole counts of items.
                    if (item.Type == RMConsumptionType.RM_CONS_RESOURCE_SUBGRADE)
                    {
                        ExplResource res = (item.Resource as ExplResource);
                        string str = String.Format("{0:d},{1:d},\"{2}\",", itemCount, (int)item.Type, item.Resource.Name);
                        str += String.Format("\"{0}\",", res.PackName);
                        str += String.Format("\"{0}\",\"{1}\"", Math.Round(item.Quantity).ToString("f0", invariant), strResources.stQuantItems);
                        strList.Add(str);
                        itemCount++;
                    }
                    else if (item.Type == RMConsumptionType.RM_CONS_RESOURCE_PRIMER)
                    {
                        // Each explosive row shows the density to two decimals. Primer quantities
                        // are shown as mass.
                        ExplResource res = (item.Resource as ExplResource);
                        string str = String.Format("{0:d},{1:d},\"{2}\",", itemCount, (int)item.Type, res.PackName);
                        str += String.Format("\"{0} g/cc\",", res.Density.ToString("f2", invariant));
                        str += String.Format("{0},\"{1}\"", UnitsMgr.Convert(item.Quantity, UnitType.Mass).ToString("f1", invariant), UnitsMgr.UnitStr(UnitType.Mass));
                        strList.Add(str);
                        itemCount++;
                    }
                    else if (item.Type == RMConsumptionType.RM_CONS_RESOURCE_COLLAR)
                    {
                        // Collar quantities are shown as a length in short-length units.
                        ExplResource res = (item.Resource as ExplResource);
                        string str = String.Format("{0:d},{1:d},\"{2}\",", itemCount, (int)item.Type, res.PackName);
                        str += String.Format("\"{0} g/cc\",", res.Density.ToString("f2", invariant));
                        str += String.Format("{0},\"{1}\"", UnitsMgr.Convert(item.Quantity, UnitType.Shorter).ToString("f1", invariant), UnitsMgr.UnitStr(UnitType.Shorter));
                        strList.Add(str);
                        itemCount++;
                    }
                    else if (item.Type == RMConsumptionType.RM_CONS_RESOURCE_LCYPRIMER)
                    {
                        ExplResource res = (item.Resource as ExplResource);

                        // Air is left out here, matching the explosive count above. Non-air
                        // amounts are written as a volume.
                        if (!res.GetRID().Equals(ExplResource.RID_AIR))
                        {
                            string str = String.Format("{0:d},{1:d},\"{2}\",", itemCount, (int)item.Type, res.PackName);
                            str += String.Format("\"{0} g/cc\",", res.Density.ToString("f2", invariant));
                            str += String.Format("{0},\"{1}\"", UnitsMgr.Convert(item.Quantity, UnitType.Volume).ToString("f1", invariant), UnitsMgr.UnitStr(UnitType.Volume));
                            strList.Add(str);
                            itemCount++;
                        }
                    }
                }
            }
            if (numVeh > 0)
            {
                strList.Add(String.Format("\"{0} {1} {2:d}\"", strResources.stQuantDrillingHeading, strResources.stQuantNumItems, numVeh));
                strList.Add(String.Format("\"{0}\",\"{1}\",\"{2}\",\"{3}\",\"{4}\",\"{5}\"",
                                      strResources.stQuantItem, strResources.stQuantType,
                                      strResources.stQuantProduct, strResources.stQuantSubtype,
                                      strResources.stQuantAmount, strResources.stQuantUnits));
                int itemCount = 1;

                foreach (ConsumptionItem item in orderedList)
                {
                    if (item.Type == RMConsumptionType.RM_CONS_RESOURCE_DRILLING)
                    {
                        // A drilling item must hold a DrillResource. Its row shows the bit
                        // diameter and the drilled length.
                        DrillResource res = (item.Resource as DrillResource);
                        strList.Add(String.Format("{0:d},{1:d},\"{2}\",\"{3}{4}\",{5},\"{6}\"",
                                                  itemCount, (int)item.Type, res.Name,
                                                  UnitsMgr.Convert(res.Diameter, UnitType.Diameter).ToString("f1", invariant), UnitsMgr.UnitStr(UnitType.Diameter),
                                                  UnitsMgr.Convert(item.Quantity, UnitType.Shorter).ToString("f1", invariant), UnitsMgr.UnitStr(UnitType.Shorter)));
                        itemCount++;
                    }
                }
            }
            return strList;
        }

        public int[] CountHolesByType()
        {
            // One counter per configured hole type. A hole whose HoleType falls outside this range
            // throws IndexOutOfRangeException.
            int[] numHoles = new int[_DesignData.HoleDefaults.HoleTypes.Count];
            foreach (BaseHole node in _Nodes.OfType<BaseHole>())
            {
                numHoles[node.HoleType]++;
            }
            return numHoles;
        }


        public List<SPUGLogger> GetEBSLeadins()
        {
            // Only loggers with a non-zero Count are returned.
            return _Loggers.Where(x => x.Count > 0).ToList();
        }

        public SPUGLogger GetEBSLeadin(int id)
        {
            // Returns null when no logger has this ID.
            return _Loggers.FirstOrDefault(x => x.ID == id);
        }

        //Obtain a list with all harnessed nodes (holes) from a given logger
        public List<BaseHole> GetHarnessHoles(SPUGLogger logger)
        {
            // Depth-first from each leadin node of the logger. Nodes are collected in pop order,
            // so the last pushed leadin's chain comes first.
            Stack<BaseNode> caStack;
            List<BaseHole> cnHarness;

            //Implements some type of depth first search
            caStack = new Stack<BaseNode>();
            cnHarness = new List<BaseHole>();
            caStack.Clear();
            foreach (SPUGIkonLeadin leadin in logger.Leadins)
                caStack.Push(leadin.Node);
            while (caStack.Count > 0)
            {
                BaseNode node;

                //Take the node and harness holes
                node = caStack.Pop();
                // Each popped node gets ProcessedFlag set. The traversal itself does not read this
                // flag.
                node.ProcessedFlag = true;
                if (node is BaseHole)
                    cnHarness.Add(node as BaseHole);

                //Propagate using any existing forward tie (we don't care about backward ties here!)
                foreach (BaseTie tie in node.ForwardTies)
                {
                    // Only SPTie ties whose selector is SEL_SPUG are followed. Other tie kinds and
                    // backward ties are not followed.
                    if (!(tie is SPTie))
                        continue; //Ties to overburden deck markers!
                    if ((tie as SPTie).Selector.ItemType == SelectorType.SEL_SPUG)
                    {
                        caStack.Push(tie.Node2);
                    }
                }
            }
            return cnHarness;
        }

        public void MarkHarnessedNodesForEditUndo(SPUGLogger logger)
        {
            // Each node is marked for undo before EnforceDepthOrdering reorders its loading, the
            // same mark-then-edit order that EditLoading uses.
            foreach (BaseNode node in logger.HarnessNodes())
            {
                UndoManager.MarkForEditUndo(node);
                if (node is BaseHole)
                {
                    (node as BaseHole).Loading.EnforceDepthOrdering();
                }
            }
        }

        public BaseHole FindHole(CDDefinitions.EBSLoggerType loggerType, SPIkonDetUpData detdata)
        {
            BaseHole hole = null;
            // Trims RowID in place, so the caller's record is changed.
            if (detdata.RowID != null)
                detdata.RowID = detdata.RowID.Trim();

            // SHOTPlus loggers match by hole Guid. Other loggers match by HoleString, and a null
            // or empty string returns null.
            if (loggerType == CDDefinitions.EBSLoggerType.SHOTPlus)
                hole = FindHoleByGuid(detdata.HoleGuid);
            else
            {
                if (!String.IsNullOrEmpty(detdata.HoleString))
                {
                    // Format 2 uses the ring/hole form parsed by FindHoleByID. Any other format
                    // goes through the IkonHoleId conversion.
                    if (detdata.Format == 2)
                        hole = FindHoleByID(detdata.HoleString);
                    else
                        hole = FindHoleByIDIkon1(detdata.HoleString);
                }
            }
            return hole;
        }

        public void MarkUploadedDataForEditUndo(SPUGLogger logger)
        {
            foreach (SPIkonDetUpData detdata in logger.UploadedData)
            {
                // Notes are cleared on every uploaded record, even when no hole matches it.
                detdata.Notes = "";
                BaseHole hole = FindHole(logger.LoggerType, detdata);
                if (hole != null)
                {
                    // Matched holes are marked and then invalidated as a loading edit. Records
                    // with no hole are skipped.
                    UndoManager.MarkForEditUndo(hole);
                    hole.Invalidate(UndoOperation.UndoOperationType.EditLoading);
                }
            }
        }

        /// <summary>
        /// The ref parameters carry state between calls, one call per uploaded record. A hole group
        /// ends when the unique hole ID changes, or when a positive DetNum is at or below lastPos.
        /// For example, lastPos 3 with DetNum 1 ends the group, while DetNum 4 with the same ID
        /// does not.
        /// </summary>
        private static void ProcessPreviousExtraHole(ref BaseHole lastHole, BaseHole currentHole, int lastPos, ref BaseHole extraHole, ref Boolean firstInhole, ref string lastHoleId, ref int nextra, SPIkonDetUpData detData)
        {
            if ((detData.UniqueHoleId != lastHoleId) || ((detData.DetNum > 0) && (detData.DetNum <= lastPos)))
            {
                // A pending extra hole is moved only when there is a previous hole and it is not
                // already the previous connection. It is re-inserted in the harness after that
                // hole.
                if ((extraHole != null) && (lastHole != null) && (!extraHole.IsPreviousConnection(lastHole)))
                {
                    extraHole.RemoveFromHarness();
                    extraHole.InsertInHarnessAfter(lastHole);
                    // Both the current and the design coordinates are set to the previous hole's
                    // current coordinates shifted by 2.5 along Y. AfterMove then runs for the
                    // changed position.
                    extraHole.Coords.AssignData(lastHole.Coords.Add(new T3DVector(0.0, 2.5, 0.0)));
                    extraHole.DesignCoords.AssignData(lastHole.Coords.Add(new T3DVector(0.0, 2.5, 0.0)));
                    extraHole.AfterMove();
                }
                // Resets the per-group state so the next group starts with currentHole, no extra
                // hole and a zero extra count.
                extraHole = null;
                lastHole = currentHole;
                firstInhole = true;
                lastHoleId = detData.UniqueHoleId;
                nextra = 0;
            }
        }

    }
}
