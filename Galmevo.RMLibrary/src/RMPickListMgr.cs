/*
 * Builds PickList objects of resources for selection lists, drawing them from an RMResourceMgr
 * supplied at construction. GetCosmosPickList picks one resource category and reads only the site
 * resources. GetPickList takes a bit-flag qualifier set, chooses one primary branch from those
 * bits, and combines the manager's own enumeration with its site resources. Both methods filter
 * each resource with flag and tie-type tests, sort some candidates with DynamicComparer, and drop
 * repeats through a dictionary of keys. They then format display names through the private helpers
 * and sort the finished list. The constructor registers the instance with NotificationMgr, and
 * Dispose unregisters it.
 */
using System;
using System.Collections.Generic;
using Galmevo.RMLibrary.Classes;
using Calnoza.WinForms;
using Calnoza.Utils;
using System.Linq;
using QuateLio;
using Galmevo.RMLibrary.Properties;

namespace Galmevo.RMLibrary
{
	/// <summary>
	/// Holds the resource manager given to its constructor and a NotificationMgr registration, so
	/// an owner must call Dispose to end the registration; each Get call builds and returns a new
	/// PickList.
	/// </summary>
	public class RMPickListMgr : INotifyObserver, IDisposable
	{
		/// <summary>
		/// Set only by the constructor; while it is null, both pick-list methods return null
		/// instead of a list.
		/// </summary>
		private RMResourceMgr _ResMgr = null;

         
		/// <summary>
		/// Get the resource manager this list is using
		/// </summary>
		public RMResourceMgr ResourceMgr
		{
			get { return _ResMgr; }
		}

		/// <summary>
		/// V3.8 New
		/// Return the list of explosives for the design dialog
		/// </summary>
		/// <param name="resourceType">Type of resource list to get</param>
		/// <returns></returns>
		public PickList GetCosmosPickList(RMSubstitutionResource resourceType)
		{
			// A null manager gives a null result rather than an empty list, so callers must check
			// for null.
			if (_ResMgr == null) return null;
			string resAttribs = "";
			// Holds the dedup keys for whichever single case runs: once a key is added, later
			// resources that map to the same key are skipped, and the first one in iteration or
			// sort order is kept.
			Dictionary<string, string> resKeys = new Dictionary<string, string>();

            PickList items = new PickList();
			switch (resourceType)
			{
				case RMSubstitutionResource.Bulk:
					// Bulk keeps explosives that are not stemming, not packaged and not primers,
					// and that are valid for Cosmos.
					foreach (ExplResource res in _ResMgr.SiteResources().OfType<ExplResource>())
					{
						var grid = res.GetGRID();
						if ((!res.Stemming) && (!res.Packaged) && (!res.Primer) && res.IsValidCosmos)
						{
							items.AddItem(res.Name, grid, res.CosmosRID);
						}
					}
					break;
				case RMSubstitutionResource.Packaged:
					foreach (ExplResource res in _ResMgr.SiteResources().OfType<ExplResource>())
					{
						var grid = res.GetGRID();
						if ((!res.Stemming) && (res.Packaged) && (!res.Primer) && res.IsValidCosmos)
						{
							// Packaged entries show PackName and carry the pack weight with two
							// decimals as an extra field, e.g. 25 becomes "25.00".
							items.AddItem(res.PackName, grid, res.CosmosRID, res.PackWght.ToString("F2"));
						}
					}
					break;
				case RMSubstitutionResource.Air:
					foreach (ExplResource res in _ResMgr.SiteResources().OfType<ExplResource>())
					{
						var grid = res.GetGRID();
						// Air is matched by GRID alone, without the IsValidCosmos or flag tests
						// the other explosive cases use.
						if (grid == ExplResource.GRID_AIR)
						{
							items.AddItem(res.Name, grid, res.CosmosRID);
						}
					}
					break;
				case RMSubstitutionResource.Airbag:
					foreach (ExplResource res in _ResMgr.SiteResources().OfType<ExplResource>())
					{
						var grid = res.GetGRID();
						// Airbags are packaged stemming with a density of exactly 0.0; the
						// Stemming case takes the opposite, unpackaged stemming with non-zero
						// density.
						if ((res.Stemming) && (res.Packaged) && (!res.Primer) &&res.IsValidCosmos && (res.Density == 0.0))
						{
							
							items.AddItem(res.Name, grid, res.CosmosRID);
						}
					}
					break;
				case RMSubstitutionResource.Stemming:
					foreach (ExplResource res in _ResMgr.SiteResources().OfType<ExplResource>())
					{
						var grid = res.GetGRID();
						if ((res.Stemming) && (!res.Packaged) && (!res.Primer) && res.IsValidCosmos && (res.Density != 0))
						{
							items.AddItem(res.Name, grid, res.CosmosRID);
						}
					}
					break;
				case RMSubstitutionResource.Primer:
					foreach (ExplResource res in _ResMgr.SiteResources().OfType<ExplResource>())
					{
						var grid = res.GetGRID();
						// Primers must also have a non-zero density; their PackName is passed as
						// the extra field.
						if ((!res.Stemming) && (!res.Packaged) && (res.Primer) && res.IsValidCosmos 
						    && (res.Density != 0))
						{
							items.AddItem(res.Name, grid, res.CosmosRID, res.PackName);
						}
					}
					break;
				case RMSubstitutionResource.SurfaceSelector:
                    List<ISResource> surfSorted = new List<ISResource>();
					foreach (BaseResource bres in _ResMgr.SiteResources())
					{
						ISResource res = bres as ISResource;
						// Surface selectors are Cosmos-valid signal-tube resources marked
						// SurfaceOnly; the inhole case takes the same tie type with SurfaceOnly
						// false.
						if ((res != null) && res.IsValidCosmos && (res.TieType == ISShockTube.TieTypeSignalTube) 
						    && (res.SurfaceOnly))
						{
							surfSorted.Add(res);
						}
					}
					// Sorting happens before the dedup loop so that, among resources sharing a
					// key, the first by Name, then Nom1, then UnitLength is the one listed.
					surfSorted.Sort(new DynamicComparer<ISResource>("Name ASC, Nom1 ASC, UnitLength ASC"));
					foreach (ISResource res in surfSorted)
					{
						string grid;
						// Resources sold in lengths are keyed by their id-only GRID plus the
						// delay, e.g. id part "A" with Nom1 25 gives "A-25", so every length of
						// that delay collapses to one entry.
						if (res.SoldInLengths())
						{
							grid = ISResource.GetIdOnlyFromGRID(res.GetGRID()) + "-" +
								res.Nom1.ToString("F0");
						}
						else
						{
							grid = res.GetGRID();
						}
					    if (!resKeys.ContainsKey(grid))
                        {
                            resAttribs = res.GetResourceData();
                            // The text pads the delay to five characters, e.g. Name "X" with Nom1
                            // 25 shows as "X (   25ms)"; the full GRID is still passed even when
                            // the key was shortened.
                            items.AddItem(string.Format("{0} ({1,5:F0}ms)", res.Name,
                                res.Nom1, res.DelayNum),
                                res.GetGRID(), res.CosmosRID, res.Nom1.ToString("F0"), res.IsValidCosmos,
                                isEBS: res.TieType == ISShockTube.TieTypeExternal);
                            resKeys.Add(grid, grid);
                        }
					}
					break;
				case RMSubstitutionResource.InholeSelector:
					List<ISResource> boreSorted = new List<ISResource>();
					foreach (BaseResource bres in _ResMgr.SiteResources())
					{
						ISResource res = bres as ISResource;
						// Same filter as the surface case, except surface-only resources are
						// excluded.
						if ((res != null) && res.IsValidCosmos && (res.TieType == ISShockTube.TieTypeSignalTube)
						    && (!res.SurfaceOnly))
						{
							boreSorted.Add(res);
						}
					}
					boreSorted.Sort(new DynamicComparer<ISResource>("Name ASC, Nom1 ASC, UnitLength ASC"));
					foreach(ISResource res in boreSorted)
					{
						string grid;
						if (res.SoldInLengths())
						{
							grid = ISResource.GetIdOnlyFromGRID(res.GetGRID()) + "-" +
								res.Nom1.ToString("F0");
						}
						else
						{
							grid = res.GetGRID();
						}
                        if (!resKeys.ContainsKey(grid))
                        {
                            resAttribs = res.GetResourceData();
                            items.AddItem(string.Format("{0} ({1,5:F0}ms)", res.Name,
                                res.Nom1, res.DelayNum),
                                res.GetGRID(), res.CosmosRID, res.Nom1.ToString("F0"), res.IsValidCosmos);
                            resKeys.Add(grid, grid);
                        }
					}
					break;
				case RMSubstitutionResource.CombinationDet:
					List<ISResource> boreGSorted = new List<ISResource>();
					foreach (BaseResource bres in _ResMgr.SiteResources())
					{
						ISResource res = bres as ISResource;
						// Combination dets are any Cosmos-valid SonicGold resource, with no
						// surface or inhole test.
						if ((res != null) && res.IsValidCosmos && (res.TieType == ISShockTube.TieTypeSonicGold))
						{
							boreGSorted.Add(res);
						}
					}
					boreGSorted.Sort(new DynamicComparer<ISResource>("Name ASC, Nom1 ASC, UnitLength ASC"));
					foreach(ISResource res in boreGSorted)
					{
                        // The key carries both delays, e.g. id part "A" with Nom1 500 and Nom2 25
                        // gives "A-500/25", so lengths collapse but each delay pair stays
                        // separate.
                        string grid = ISResource.GetIdOnlyFromGRID(res.GetGRID()) + "-" +
							res.Nom1.ToString("F0") + "/" + 
							res.Nom2.ToString("F0");
						if (!resKeys.ContainsKey(grid))
						{
						    resAttribs = res.GetResourceData();
						    // Displays both delays, e.g. "X (500/25ms)"; the extra field holds the
						    // same pair as "500/25".
						    items.AddItem(string.Format("{0} ({1:F0}/{3:F0}ms)", res.Name,
						            res.Nom1, res.DelayNum, res.Nom2),
						        res.GetGRID(), res.CosmosRID, res.Nom1.ToString("F0") + "/" +
						                                      res.Nom2.ToString("F0"),
						        res.IsValidCosmos);
						    resKeys.Add(grid, grid);
						}
                    }
					break;
				case RMSubstitutionResource.Cord:
					List<ISResource> cordSorted = new List<ISResource>();
					foreach (BaseResource bres in _ResMgr.SiteResources())
					{
						ISResource res = bres as ISResource;
						// Cords are Cosmos-valid det-cord resources, keyed by full GRID, so each
						// GRID appears once.
						if ((res != null) && res.IsValidCosmos && (res.TieType == ISShockTube.TieTypeDetCord))
						{
							cordSorted.Add(res);
						}
					}
					cordSorted.Sort(new DynamicComparer<ISResource>("Name ASC, UnitLength ASC"));
					foreach (ISResource res in cordSorted)
					{
						string grid = res.GetGRID(); 
						if (!resKeys.ContainsKey(grid))
						{
						    resAttribs = res.GetResourceData();
						    // The text is the name followed by the length converted by UnitsMgr to
						    // the display dimension unit, with no decimals and then the unit
						    // string; the extra field holds the unconverted length.
						    items.AddItem(string.Format("{0} {3}{4}", res.Name, res.Nom1, res.DelayNum, 
						            UnitsMgr.Convert(res.UnitLength, UnitType.Dimension).ToString("F0"), UnitsMgr.UnitStr(UnitType.Dimension)),
						        res.GetGRID(), res.CosmosRID, res.UnitLength.ToString("F0"));
						    resKeys.Add(grid, grid);
						}
					}
					break;
				case RMSubstitutionResource.Ebs:
					List<ISResource> ebsSorted = new List<ISResource>();
					foreach (BaseResource bres in _ResMgr.SiteResources())
					{
						ISResource res = bres as ISResource;
						// EBS entries are external tie types that are not wireless and are not in
						// either WebGen family; wireless external resources go to the Webgen case
						// instead.
						if ((res != null) && res.IsValidCosmos && (res.TieType == ISShockTube.TieTypeExternal) 
						    && (!WirelessResources.ResourceIsWireless(bres)) && res.EbsFamily != EBSFamily.WebGen100 
                            && res.EbsFamily != EBSFamily.WebGen200)
						{
							ebsSorted.Add(res);
						}
					}
					ebsSorted.Sort(new DynamicComparer<ISResource>("Name ASC, UnitLength ASC"));
					foreach (ISResource res in ebsSorted)
					{
						// Keyed by the id-only GRID, so every variant sharing that id collapses to
						// the first in Name and UnitLength order.
						string grid = ISResource.GetIdOnlyFromGRID(res.GetGRID());
						if (!resKeys.ContainsKey(grid))
						{
						    resAttribs = res.GetResourceData();
						    items.AddItem(string.Format("{0}", res.Name, res.Nom1, res.DelayNum),
						        res.GetGRID(), res.CosmosRID, res.EbsFamily.ToString(), res.IsValidCosmos, isEBS: true);
						    resKeys.Add(grid, grid);
						}
					}
					break;
				case RMSubstitutionResource.Harness:
					List<ISResource> harnSorted = new List<ISResource>();
                    foreach (BaseResource bres in _ResMgr.SiteResources())
					{
						ISResource res = bres as ISResource;
						// Harness resources use the multiple tie type and are listed with their
						// converted length, like cords, but are keyed by id-only GRID.
						if ((res != null) && res.IsValidCosmos && (res.TieType == ISShockTube.TieTypeMultiple))
						{
							harnSorted.Add(res);
						}
					}
					harnSorted.Sort(new DynamicComparer<ISResource>("Name ASC, UnitLength ASC"));
					foreach (ISResource res in harnSorted)
					{
						string grid = ISResource.GetIdOnlyFromGRID(res.GetGRID());
						if (!resKeys.ContainsKey(grid))
						{
						    resAttribs = res.GetResourceData();
						    items.AddItem(string.Format("{0} {3}{4}", res.Name, res.Nom1, res.DelayNum, 
						            UnitsMgr.Convert(res.UnitLength, UnitType.Dimension).ToString("F0"), UnitsMgr.UnitStr(UnitType.Dimension)),
						        res.GetGRID(), res.CosmosRID, res.UnitLength.ToString("F0"));
						    resKeys.Add(grid, grid);
						}
					}
					break;
				case RMSubstitutionResource.Webgen:
					List<ISResource> webSorted = new List<ISResource>();
					foreach (BaseResource bres in _ResMgr.SiteResources())
					{
						ISResource res = bres as ISResource;
						// Webgen takes only the external tie-type resources that WirelessResources
						// reports as wireless.
						if ((res != null) && res.IsValidCosmos && (res.TieType == ISShockTube.TieTypeExternal) 
							&& WirelessResources.ResourceIsWireless(bres))
						{
							webSorted.Add(res);
						}
					}
					webSorted.Sort(new DynamicComparer<ISResource>("Name ASC"));
					foreach (ISResource res in webSorted)
					{
						string grid = res.GetGRID();
						if (!resKeys.ContainsKey(grid))
						{
						    resAttribs = res.GetResourceData();
							items.AddItem(string.Format("{0}", res.Name, res.Nom1, res.DelayNum), res.GetGRID(),
										  res.CosmosRID,
							  res.EbsFamily.ToString(), res.IsValidCosmos, isEBS: true);
							resKeys.Add(grid, grid);
						}
					}
					break;
                case RMSubstitutionResource.DRX:
                    List<ISResource> drxSorted = new List<ISResource>();
                    foreach (BaseResource bres in _ResMgr.SiteResources())
                    {
                        ISResource res = bres as ISResource;
                        // DRX takes Dragon tie-type resources, keyed by full GRID, with the EBS
                        // family name as the extra field.
                        if ((res != null) && res.IsValidCosmos && (res.TieType == ISShockTube.TieTypeDragon))
                        {
                            drxSorted.Add(res);
                        }
                    }
                    drxSorted.Sort(new DynamicComparer<ISResource>("Name ASC"));

                    foreach (ISResource res in drxSorted)
                    {
                        var grid = res.GetGRID();
                        if (!resKeys.ContainsKey(grid))
                        {
                            resAttribs = res.GetResourceData();
                            items.AddItem(string.Format("{0}", res.Name, res.Nom1, res.DelayNum), res.GetGRID(),
                                          res.CosmosRID, res.EbsFamily.ToString());
                            resKeys.Add(grid, grid);
                        }
                    }
                    break;
				case RMSubstitutionResource.Msc:
					List<ISResource> mscSorted = new List<ISResource>();
					// Det cords are keyed by GRID, and the ContainsKey test keeps the first
					// resource seen for each GRID, so no cord is paired twice.
					Dictionary<string, ISResource> mscCords = new Dictionary<string, ISResource>();

					foreach (BaseResource bres in _ResMgr.SiteResources())
					{
						ISResource res = bres as ISResource;
					    if ((res != null) && (res.TieType == ISShockTube.TieTypeDetCord) && res.IsValidCosmos 
                            && !mscCords.ContainsKey(bres.GetGRID()))
					    {
					        mscCords.Add(bres.GetGRID(), bres as ISResource);
					    }
					}

					foreach(BaseResource bres in _ResMgr.SiteResources())
					{
						ISResource res = bres as ISResource;
                        // The delay resources paired with cords are those with the seconds tie
                        // type.
                        if ((res != null) && (res.TieType == ISShockTube.TieTypeSeconds) && res.IsValidCosmos)
						{
							mscSorted.Add(res);
						}
					}
					mscSorted.Sort(new DynamicComparer<ISResource>("Name ASC, Nom1 ASC"));
					foreach (ISResource res in mscSorted)
					{
						string grid = res.GetGRID();
						if (!resKeys.ContainsKey(grid))
						{
                            // Produces the cross product of delays and cords, e.g. two delays and
                            // three cords give six entries.
                            foreach (var cordTie in mscCords)
                            {
                                resAttribs = res.GetResourceData();
                                string[] mhList = resAttribs.Split('|');
                                mhList[0] = res.Name + " " + cordTie.Value.Name;
                                resAttribs = CalnozaUtils.MakeListStr(mhList, "|");
                                items.AddItem(FormatISCordTie(res, cordTie.Value),
                                    res.GetGRID() + "\\\\" + cordTie.Value.GetGRID(),
                                    res.CosmosRID + "\\\\" + cordTie.Value.CosmosRID,
                                    res.Nom1.ToString("F0"), res.IsValidCosmos);
                            }
						}
					}
					break;
				// An unhandled resource type returns an empty, sorted list rather than null.
				default:
					break;
			}
			// Sorting uses PickList's own ordering, so the comparer sorts above only decide which
			// duplicate survives, not the final order.
			items.Sort();
			return items;
		}
		
		/// <summary>
		/// Branches are tested in a fixed order (any IS bit, then any explosive bit, then Extras,
		/// Drills and Other), so only the first matching branch runs even when bits from several
		/// groups are set; other bits such as GetInhole only modify that branch.
		/// </summary>
		public PickList GetPickList(int qualifiers, bool isWireless = false, bool isDragon = false)
		{
			if (_ResMgr == null) return null;
			PickList items = new PickList();
            // IS branch: it collects det cords for pairing, then makes two resource passes that
            // share one key dictionary, and finally adds or removes special entries.
            if ((qualifiers&GetAnyIS) != 0)
			{
				Dictionary<string, string> resAtrribs = new Dictionary<string, string>();
				Dictionary<String, ISResource> mscCords = new Dictionary<string, ISResource>();

				// Cords are gathered only when cord ties or cord ends are requested and GetNoCords
				// is clear; this pass reads the manager's own enumeration.
				foreach (BaseResource bres in _ResMgr)
				{
					if ((qualifiers & GetNoCords) == 0)
					{
						if (((qualifiers & GetCordTies) != 0) || ((qualifiers & GetCordEnds) != 0))
						{
							if ((bres is ISResource) && ((bres as ISResource).TieType == ISShockTube.TieTypeDetCord)
							    && !mscCords.ContainsKey(bres.GetGRID()))
							{
								mscCords.Add(bres.GetGRID(), bres as ISResource);
							}
						}
					}
				}

				// A second pass over the site resources adds cords whose GRID was not already
				// seen, so a cord from the first pass takes precedence.
				foreach (BaseResource bres in _ResMgr.SiteResources())
				{
					if ((qualifiers & GetNoCords) == 0)
					{
						if (((qualifiers & GetCordTies) != 0) || ((qualifiers & GetCordEnds) != 0))
						{
							if ((bres is ISResource) && ((bres as ISResource).TieType == ISShockTube.TieTypeDetCord)
							    && !mscCords.ContainsKey(bres.GetGRID()))
							{
								mscCords.Add(bres.GetGRID(), bres as ISResource);
							}
						}
					}
				}
				
				var isSorted = new List<ISResource>();
				// The first resource pass reads the manager's enumeration and does not test
				// Disabled.
				foreach (BaseResource bres in _ResMgr)
				{
					ISResource res = bres as ISResource;
					if ((res != null) && ISMatch(res, qualifiers))
					{
						isSorted.Add(res);
					}
				}
				isSorted.Sort(new DynamicComparer<ISResource>("Name ASC, Nom1 ASC, UnitLength ASC"));
				foreach (ISResource res in isSorted)
				{
					string grid;
					// With GetNoPackages, resources sold in lengths collapse to one key per delay,
					// and per delay pair for SonicGold; these keys join the numbers without the F0
					// format used in GetCosmosPickList.
					if (((qualifiers & GetNoPackages) != 0) && res.SoldInLengths())
					{
						if (res.TieType == ISShockTube.TieTypeSonicGold)
						{
							grid = ISResource.GetIdOnlyFromGRID(res.GetGRID()) + "-" + 
								res.Nom1 + "-" + res.Nom2;
						}
						else
						{
							grid = ISResource.GetIdOnlyFromGRID(res.GetGRID()) + "-" + 
								res.Nom1;
						}
					}
					else
					{
						grid = res.GetGRID();
					}
				    if (!resAtrribs.ContainsKey(grid))
				    {
				        // Seconds ties and tie type 11 are paired with every collected cord unless
				        // GetNoCords is set, in which case they fall through to an ordinary single
				        // entry.
				        if (((qualifiers & GetNoCords) == 0) && ((res.TieType == ISShockTube.TieTypeSeconds) || (res.TieType == 11)))
				        {
					        // With GetNoCordTies set, no entry is added for this resource, yet its
					        // key is still recorded below and so also blocks the same key in the
					        // site pass.
					        if ((qualifiers & GetNoCordTies) == 0)
					        {
						        foreach (var cordTie in mscCords)
						        {
							        var ties = res.GetResourceData();
							        string[] mhList = ties.Split('|');
                                    mhList[0] = res.Name + " " + cordTie.Value.Name;
							        ties = CalnozaUtils.MakeListStr(mhList, "|");
                                    // Each pairing's data string is the resource data with its
                                    // first pipe-separated field replaced by "delay name + space +
                                    // cord name".
                                    items.AddItem(FormatISCordTie(res, cordTie.Value), res.GetGRID() + "\\\\" + cordTie.Value.GetGRID(),
                                        ties, res.EbsFamily.ToString(), res.IsValidCosmos, isEBS: res.TieType == ISShockTube.TieTypeExternal);
						        }
					        }
                        }
                        else
						{
							items.AddItem(FormatISName(res, qualifiers),
							    res.GetGRID(), res.GetResourceData(), res.EbsFamily.ToString(), res.IsValidCosmos, 
                                isEBS: res.TieType == ISShockTube.TieTypeExternal);
						}
				        // Records the key along with the resource data; later passes test only the
				        // key.
				        resAtrribs.Add(grid, res.GetResourceData());
				    }
				    else if (!res.IsValidCosmos)
				    {
				        // A repeated key from a resource that is not Cosmos-valid clears
				        // FromCosmos on the last entry currently in Items.
				        items.Items.Last().FromCosmos = false;
				    }
				}
				isSorted.Clear();
				// The site pass skips disabled resources and any key already produced by the
				// manager pass, so the manager's entry wins on a clash.
				foreach (BaseResource bres in _ResMgr.SiteResources())
				{
					ISResource res = bres as ISResource;
					if ((res != null) && ISMatch(res, qualifiers)&& !res.Disabled)
					{
						isSorted.Add(res);
					}
				}
				isSorted.Sort(new DynamicComparer<ISResource>("Name ASC, Nom1 ASC, UnitLength ASC"));
				foreach (ISResource res in isSorted)
				{
					string grid;
					if (((qualifiers & GetNoPackages) != 0) && res.SoldInLengths())
					{
						if (res.TieType == ISShockTube.TieTypeSonicGold)
						{
							grid = ISResource.GetIdOnlyFromGRID(res.GetGRID()) + "-" + res.Nom1 + "-" + 
								res.Nom2;
						}
						else
						{
							grid = ISResource.GetIdOnlyFromGRID(res.GetGRID()) + "-" + res.Nom1;
						}
					}
					else
					{
						grid = res.GetGRID();
					}

					// Don't bother checking for cord unless requested
                    if (!resAtrribs.ContainsKey(grid))
				    {
				        if (((qualifiers & GetNoCords) == 0) && ((res.TieType == ISShockTube.TieTypeSeconds) 
                                || (res.TieType == 11)))
				        {
					        if ((qualifiers & GetNoCordTies) == 0)
					        {
						        foreach (var cordTie in mscCords)
						        {
							        var ties = res.GetResourceData();
							        string[] mhList = ties.Split('|');
                                    mhList[0] = res.Name + " " + cordTie.Value.Name;
							        ties = CalnozaUtils.MakeListStr(mhList, "|");
                                    items.AddItem(FormatISCordTie(res, cordTie.Value),
                                        res.GetGRID() + "\\\\" + cordTie.Value.GetGRID(),
                                        ties, res.EbsFamily.ToString(), res.IsValidCosmos, isEBS: false);
						        }
					        }
                        }
                        else
						{
							items.AddItem(FormatISName(res, qualifiers), res.GetGRID(),
							              res.GetResourceData(), res.EbsFamily.ToString(), res.IsValidCosmos, 
                                          isEBS: res.TieType == ISShockTube.TieTypeExternal);
						}
				        resAtrribs.Add(grid, res.GetResourceData());
				    }
				}

				// With GetInhole, a direct-initiation entry is appended unless a resource already
				// used the cord-primed GRID; its data string is built here in the same
				// pipe-separated layout.
				if (((qualifiers & GetInhole) != 0) && !resAtrribs.ContainsKey(ISResource.GRID_CORDPRIMED))
				{
					items.AddItem(StrResources.stDirectInit, ISResource.GRID_CORDPRIMED,
						StrResources.stCordPrimed + "|" + ISResource.GRID_CORDPRIMED + "||9|0|false", "");
				}

				if (!isWireless)
				{
					// Wireless initiators are stripped unless the caller asks for them; this
					// removal also covers entries added by both passes.
					items.Items.RemoveAll(x => WirelessResources.IsWirelessInitiator(x));
				}

				if (!isDragon)
				{
					// Entries whose SubType is the DragonDet family name are removed unless
					// isDragon is true.
					items.Items.RemoveAll(x => x.SubType == EBSFamily.DragonDet.ToString());
				}
            }	// Any IS
			else if ((qualifiers&GetAnyExpl) != 0)
			{
				// Explosive branch: the manager's enumeration is read first and is not filtered on
				// Disabled; the resource-data field is left empty.
				foreach (BaseResource bres in _ResMgr)
				{
					string grid = bres.GetGRID();
					if ((bres is ExplResource) && ExplMatch(bres as ExplResource, qualifiers))
					{
						// GetCosmosOnly drops resources that are not Cosmos-valid; without it
						// every match is listed.
						if (((qualifiers & GetCosmosOnly) == 0) || bres.IsValidCosmos)
						{
							items.AddItem(FormatExplName(bres as ExplResource, qualifiers),
								grid, "", (bres as ExplResource).EbsFamily.ToString(), bres.IsValidCosmos);
						}
					}
				}
				foreach (ExplResource res in _ResMgr.SiteResources().OfType<ExplResource>())
				{
					string grid = res.GetGRID();
					// Site explosives are added only when the manager does not already hold that
					// GRID and they are not disabled, which keeps the two passes from duplicating
					// a GRID.
					if (!_ResMgr.ContainsGRID(grid) && ExplMatch(res, qualifiers) && !res.Disabled)
					{
						if (((qualifiers & GetCosmosOnly) == 0) || res.IsValidCosmos)
						{
							items.AddItem(FormatExplName(res, qualifiers), 
								grid, "", res.EbsFamily.ToString(), res.IsValidCosmos);
						}
					}
				}

				if (!isWireless)
				{
					// Wireless boosters are removed unless isWireless is true.
					items.Items.RemoveAll(x => WirelessResources.IsWirelessBooster(x));
				}
            }	// Any EXPLs
			else if ((qualifiers&GetExtras) != 0)
			{
				// Extras come only from the manager's enumeration, listed by name with empty data
				// and subtype.
				foreach (BaseResource bres in _ResMgr)
				{
					string grid = bres.GetGRID();
					if (bres is ExtraResource)
					{
						items.AddItem(FormatExtraName(bres as ExtraResource), grid, "", "", bres.IsValidCosmos);
					}
				}
			}
			else if ((qualifiers & GetDrills) != 0)
			{
				// Drills come only from the manager's enumeration, listed by name.
				foreach (DrillResource drill in _ResMgr.OfType<DrillResource>())
				{
					items.AddItem(drill.Name, drill.GetGRID(), "", "", drill.IsValidCosmos);
				}
			}
			else if ((qualifiers & GetOther) != 0)
			{
			    // The Other branch fills the list only when isWireless is true; otherwise it
			    // returns an empty list.
			    if (isWireless)
			    {
			        foreach (BaseResource bres in _ResMgr)
			        {
			            if ((bres is ISResource) && ((bres as ISResource).TieType == ISShockTube.TieTypeDragon))
			            {
			                string grid = bres.GetGRID();
			                // Dragon resources are deduplicated by GRID through ContainsRID, and
			                // the manager pass takes precedence over the enabled site resources.
			                if (!items.ContainsRID(grid))
			                {
								items.AddItem(bres.Name, grid, "", (bres as ISResource).EbsFamily.ToString(), bres.IsValidCosmos);
			                }
			            }
			        }

			        foreach (BaseResource bres in _ResMgr.SiteResources())
			        {
			            if ((bres is ISResource) && ((bres as ISResource).TieType == ISShockTube.TieTypeDragon) && !bres.Disabled)
			            {
			                string grid = bres.GetGRID();
			                if (!items.ContainsRID(grid))
			                {
			                	items.AddItem(bres.Name, grid, "", (bres as ISResource).EbsFamily.ToString(), bres.IsValidCosmos);
			                }
			            }
			        }
			    }
			}
			else
			{
				// Reached when no primary bit is set, e.g. qualifiers of GetInhole alone, or
				// GetNoCords alone, since neither belongs to any primary group.
				throw new ArgumentException("Internal Error: Invalid pick list primary qualifier");
			}
			items.Sort();
            return items;
        }

		/// <summary>
		/// Its body is empty; the units-change notification calls it, and since every Get call
		/// builds a new list there is nothing cached to clear.
		/// </summary>
		public void InvalidateLists()
		{
		}

		/// <summary>
		/// Returns true if the qualifiers includes test
		/// </summary>
		/// <param name="qualifiers">Qualifiers to use</param>
		/// <param name="test">Qualifier to test for</param>
		/// <returns></returns>
		private bool Contains(int qualifiers, int test)
		{
			// True when any bit of test is set in qualifiers, so a multi-bit test passes on a
			// partial overlap.
			return (qualifiers & test) != 0;
		}

		/// <summary>
		/// Create a formatted description for an extra. Primarily this is the Name attribute for the item
		/// but may contain other information as an extension of the attribute.
		/// </summary>
		/// <param name="extra">Extra to create description for</param>
		/// <returns>Formatted description</returns>
		private string FormatExtraName(ExtraResource extra)
		{
			// Currently the name alone, formatted through string.Format.
			string retexp = string.Format("{0}", extra.Name);
			return retexp;
		}

		/// <summary>
		/// Returns true if the given IS matches the given qualifiers
		/// </summary>
		/// <param name="res">IS to match</param>
		/// <param name="qual">Qualifiers to match against</param>
		/// <returns></returns>
		private bool ISMatch(ISResource res, int qual)
		{
			// ISResource Qualifiers
			if (((Contains(qual, GetSigDets)) && ((res.TieType == ISShockTube.TieTypeSignalTube)
			                                      || (res.TieType == ISShockTube.TieTypeSonicGold)
			                                      || (res.TieType == ISResource.TIE1))) ||
			    ((Contains(qual, GetElectrics)) && (res.TieType == ISShockTube.TieTypeLegWires)) ||
			    ((Contains(qual, GetDetCords)) && (res.TieType == ISShockTube.TieTypeDetCord)) ||
			    ((Contains(qual, GetWires)) && (res.TieType == ISShockTube.TieTypeMultiple)) ||
			    ((Contains(qual, GetCordTies) && (res.TieType == ISShockTube.TieTypeSeconds))) ||
			    ((Contains(qual, GetCordEnds) && (res.TieType == 11))) ||
			    ((Contains(qual, GetEBS) && (res.TieType == ISShockTube.TieTypeExternal))) ||
			    ((Contains(qual, GetSpecialIS) && (res.TieType == ISShockTube.TieTypeNonel))) ||
			    ((Contains(qual, GetGoldets) && (res.TieType == ISShockTube.TieTypeSonicGold))))
			{
				/* Qualifier must always match */
				if ((Contains(qual, GetInhole) && res.SurfaceOnly && (res.TieType != ISShockTube.TieTypeSonicGold))) return false;
				// GetNoGoldDets vetoes SonicGold after the tie-type match; the inhole test above
				// exempts SonicGold, so gold dets pass GetInhole even when surface-only.
				if (Contains(qual, GetNoGoldDets) && (res.TieType == ISShockTube.TieTypeSonicGold)) return false;
				// Example: GetSigDets|GetInhole rejects a surface-only signal tube above but
				// accepts an inhole one here.
				return true;
				}
			// Reached when none of the requested flags pairs with this tie type; signal tube,
			// SonicGold and TIE1 all count as signal dets.
			return false;
		}

		/// <summary>
		/// Return a formatted string for the given IS and qualifiers
		/// </summary>
		/// <param name="InitSys">Init sys to format</param>
		/// <param name="qual">Qualifiers to use in the format</param>
		/// <returns>Formatted string</returns>
		private string FormatISName(ISResource InitSys, int qual)
		{
			string retstr;

		    // External, det-cord and multiple tie types show no delay: the name with
		    // GetNoPackages, otherwise the pack name.
		    if ((InitSys.TieType == ISShockTube.TieTypeExternal) || (InitSys.TieType == ISShockTube.TieTypeDetCord)
		        || (InitSys.TieType == ISShockTube.TieTypeMultiple))
		    {
		        if ((qual & GetNoPackages) != 0)
		        {
		            retstr = string.Format("{0}", InitSys.Name);
		        }
		        else
		        {
		            retstr = string.Format("{0}", InitSys.PackName);
		        }
		    }
		    else
		    {
		        // Cord-primed packs return the plain name before any delay formatting.
		        if (InitSys.PackName == ISResource.RID_CORDPRIMED)
		        {
		            return InitSys.Name;
		        }
		        if (((qual & GetInhole) != 0) && (InitSys.TieType == ISShockTube.TieTypeSonicGold))
		        {
		            if ((qual & GetNoPackages) != 0)
		            {
		                // The argument order prints Nom1 before Nom2, e.g. Nom1 25 and Nom2 500
		                // give "X ( 25/ 500ms)".
		                retstr = string.Format("{0} ({2,3:F0}/{1,4:F0}ms)", InitSys.Name,
		                    InitSys.Nom2, InitSys.Nom1);
		            }
		            else
		            {
		                retstr = string.Format("{0} ({2,3:F0}/{1,4:F0}ms)", InitSys.PackName,
		                    InitSys.Nom2, InitSys.Nom1);
		            }
		        }
		        else
		        {
		            if ((qual & GetNoPackages) != 0)
		            {
		                // Shows the padded delay and then the delay number, e.g. Nom1 25 and
		                // DelayNum 3 give "X (   25ms)#3"; the pack name replaces the name unless
		                // GetNoPackages is set.
		                retstr = string.Format("{0} ({1,5:F0}ms)#{2}", InitSys.Name,
		                    InitSys.Nom1, InitSys.DelayNum);
		            }
		            else
		            {
		                retstr = string.Format("{0} ({1,5:F0}ms)#{2}", InitSys.PackName,
		                    InitSys.Nom1, InitSys.DelayNum);
		            }
		        }
		    }
		    return retstr;
		}

		/// <summary>
		/// Return a formatted string for the given IS and Delay
		/// </summary>
		/// <param name="Delay">ISResource for Delay component</param>
		/// <param name="Cord">ISResource for Detcord component</param>
		/// <returns>Formatted string</returns>
		private string FormatISCordTie(ISResource Delay, ISResource Cord)
		{
			// Delay first, then the cord's pack name, e.g. delay "D" with Nom1 17 and cord pack
			// "C" give "D( 17ms) C".
			string retstr = string.Format("{1}({3,3:F0}ms) {0}", Cord.PackName, Delay.Name, Delay.DelayNum, Delay.Nom1);
			return retstr;
		}

		/// <summary>
		/// Returns true if the given explosive matches the given qualifiers
		/// </summary>
		/// <param name="res">Explosive to match</param>
		/// <param name="qual">Qualifiers to match against</param>
		/// <returns></returns>
		private bool ExplMatch(ExplResource res, int qual)
		{
			// Only an exact value of 17 takes this path; adding any other bit, such as
			// GetCosmosOnly, sends the call to the general test below, where GetCpexOnly is not
			// examined.
			if (qual == (GetExplosives | GetCpexOnly))
			{
				return res.HasCpexRecords() || res.HasIdexRecords() || res.Stemming;
			}
			// Explosives and Primers Qualifiers
            if (((Contains(qual, GetPrimers)) && res.Primer) || 
                (Contains(qual, GetIncludePackaged) && res.Packaged && !res.Stemming)||
                ((Contains(qual, GetExplosives)) && (!res.Primer)&& (!Contains(qual, GetWetProduct) || res.WetProduct || res.Stemming)&&
                (!Contains(qual, GetDryProduct) || !res.WetProduct || res.Stemming)) ||
                ((Contains (qual, GetBackFill) && (res.Stemming && !res.Packaged && !res.Decoupled))))
            {
                // In the explosives clause, stemming always passes the wet and dry filters, and
                // setting both filters leaves only stemming; GetNoStemming then rejects any
                // stemming that matched any clause.
                if (!Contains(qual, GetNoStemming) || !res.Stemming)
                {
                    /* Qualifier must always match */
                    return true;
                }
            }
			// Also reached when a match was vetoed by GetNoStemming.
			return false;
		}

		/// <summary>
		/// Return a formatted string for the given explosive and qualifiers
		/// </summary>
		/// <param name="ExplSys">Explosive to format</param>
		/// <param name="qual">Qualifiers to use in the format</param>
		/// <returns>Formatted string</returns>
		private string FormatExplName(ExplResource ExplSys, int qual)
		{
			// The qualifiers are ignored, so the text matches FormatExplosiveName.
			return FormatExplosiveName(ExplSys);
		}

		/// <summary>
		/// Format the specified explosive name
		/// </summary>
		/// <param name="ExplSys"></param>
		/// <returns></returns>
		public static string FormatExplosiveName(ExplResource ExplSys)
		{
			// Density is written with two decimals and one trailing zero is dropped, e.g. 1.20
			// becomes "1.2", 1.00 becomes "1.0" and 1.25 stays as it is.
			string tmp = ExplSys.Density.ToString("F2");
			if (tmp[tmp.Length - 1] == '0') tmp = tmp.Substring(0, tmp.Length - 1);
			string packname = ExplSys.PackName;
			if (ExplSys.Stemming)
			{
			    // Only stemming gets the density, e.g. pack "S" at 1.20 gives "S(1.2)"; other
			    // explosives return the pack name unchanged.
			    packname = string.Format("{0}({1})", ExplSys.PackName, tmp);
			}
			return packname;
		}

        /// <summary>
        /// Receeive notifications for the blast manager
        /// </summary>
        /// <param name="anObject"></param>
        public void Notification(NotificationMessage anObject)
		{
			// Only units-change messages are handled; every other notification is ignored.
			if (anObject is RMLibraryUnitsChange)
			{
				InvalidateLists();
			}
		}

	    public void Dispose()
	    {
	        // Ends the registration made in the constructor so the notifier stops calling this
	        // instance.
	        NotificationMgr.UnRegisterObserver(this);
	    }

	    public RMPickListMgr(RMResourceMgr resMgr)
		{
			this._ResMgr = resMgr;
			// Registers after the manager is stored.
			NotificationMgr.RegisterObserver(this);
		}

		/// <summary>
		/// Single-bit qualifier flags for GetPickList, each a distinct power of two, combined with
		/// bitwise OR.
		/// </summary>
		public static int GetExplosives = 1; // Include explosives
		public static int GetBackFill = 2; // Include stemmings/Airbags
		public static int GetPrimers = 4; // Include primers
		public static int GetDrills = 8; // Get Drills
		public static int GetCpexOnly = 16; // Use CPEX only explosives
		public static int GetExtras = 32; // Get Extras

		public static int GetSigDets = 64; // Get Signal Tubes
		public static int GetElectrics = 128; // Get Lead Wires
		public static int GetDetCords = 256; // Get Cords
		public static int GetWires = 512; // Get Cordless
		public static int GetCordTies = 1024; // Get Delays
		public static int GetCordEnds = 2048; // Get Detonators
		public static int GetEBS = 4096; // Get Ebs
		public static int GetSpecialIS = 8192; // Get Nonel II
		public static int GetGoldets = 16384; // GetSonicGold
		public static int GetNoCords = 32768; // List does not need to MS or MH cordables

		/// <summary>
		/// A primary group reached only after the IS, explosive, extra and drill groups fail to
		/// match.
		/// </summary>
		public static int GetOther = 16777216; // Get Very specific resources

		/// <summary>
		/// Every IS tie-type flag except GetEBS.
		/// </summary>
		public static int GetAnyPyro = GetSigDets | GetWires | GetElectrics | GetDetCords | GetCordTies | 
			GetCordEnds | GetSpecialIS | GetGoldets;
		/// <summary>
		/// Tested first in GetPickList: any of these bits selects the IS branch, whatever other
		/// bits are set.
		/// </summary>
		public static int GetAnyIS = GetSigDets | GetWires | GetElectrics | GetDetCords | GetCordTies | 
			GetCordEnds | GetEBS | GetSpecialIS | GetGoldets;
		/// <summary>
		/// Tested second: selects the explosive branch when no IS bit is present.
		/// </summary>
		public static int GetAnyExpl = GetExplosives | GetBackFill | GetPrimers;
		public static int GetAnyMixed = GetEBS |  GetSigDets | GetElectrics | GetCordEnds | GetGoldets;

		/// <summary>
		/// A modifier bits from here down; none of them selects a branch alone.
		/// </summary>
		public static int GetInhole = 65536;
		public static int GetNoPackages = 131072; // Filter matching previous packaged entry
		public static int GetNoGoldDets = 262144; // don't return gold dets
		public static int GetNoCordTies = 524288; // don't return ms or mh ties
		public static int GetIncludePackaged = 1048576; // Include packaged
		public static int GetWetProduct = 2097152; // Include wet product
		public static int GetNoStemming = 4194304; //Exclude Stemming
		public static int GetDryProduct = 8388608; //Include dry product
        /// <summary>
        /// Shares the modifier role but is read only by the explosive branch.
        /// </summary>
        public static int GetCosmosOnly = 33554432; // Get Cosmos-compatible products only
    }
}
