/*
 * Steps the selection through holes that meet a search condition, one hole per call, and supplies
 * the blast's data to the report engine. Each FindNext method runs its search twice, once over all
 * holes and once over only the selected holes. It finds where the current selection sits in the
 * full list, clears the selection and selects the following match, wrapping to the first after the
 * last. The reporting members build a header record lazily, hand out ring and hole rows, and cache
 * the heavier collections in fields until ClearCachedData resets them; BeginReportingSession calls
 * it. Every named request to GetReportDataSources first renumbers rings and holes through
 * PrepareSequenceNumbers.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Serialization;
using Calnoza.Utils;
using Calnoza.Utils.IO;
using Calnoza.WinForms;
using Galmevo.CommonDesign;
using Galmevo.EVLibrary;
using Galmevo.RMLibrary;
using Galmevo.SPUground;
using Galmevo.SPUground.Classes;
using Galmevo.SPUground.Entities;
using Galmevo.SPUground.Properties;
using Galmevo.SPReporting;
using Galmevo.SPReporting.Classes;
using QuateLio;

namespace Galmevo.SPUground.Classes
{
    public partial class SPUGBlast : BaseEntityOwner, INodeOwner, IHoleOwner, IScalePrint, IResourceOwner, IBlastContext, IBaseBlastContext,
                                 IHoleVisibilityOwner, IModuleAppSettings, IXmlSerializable, IReportDataGenerator , IUGGroupOwner , IRingOwner
    {
        #region Find holes functions

        /// <summary>
        /// Returns a pair: the one-based position of the newly selected hole among all matches, and
        /// the number of matches. Example: with matches A, B, C, D and B selected, C is selected
        /// and (3, 4) is returned. With D selected the search wraps to A and gives (1, 4). No
        /// matches gives (0, 0) and an empty selection.
        /// </summary>
        public Tuple<int,int> FindNextMatchingHoleByID(string holeID, bool allowWildcards = false, bool visibleOnly = false)
        {
            // The full match list; its order defines what "next" means, and holes from the
            // selection-limited search below are located in it by LastIndexOf.
            var matches = FindMatchingHolesByID(holeID, allowWildcards, null, visibleOnly);
            // matchNum is taken before the list is trimmed, so the count returned is the total of
            // all matches, not of those after the selection.
            int matchNum = matches.Count;
            int lastMatchIndex = -1;
            // The same search limited to the selected holes. AsEnumerable makes this LINQ's
            // Reverse, which yields a new sequence; List<T>.Reverse would reverse the list in
            // place and return nothing. Walking backwards means the last selected match, in the
            // order that search returns them, decides the starting point.
            foreach (var match in FindMatchingHolesByID(holeID, allowWildcards, Selected().OfType<BaseHole>().ToList(), visibleOnly).AsEnumerable().Reverse())
            {
                // Find the last currently selected hole
                lastMatchIndex = matches.LastIndexOf(match);
                // A selected hole missing from the full list leaves -1 and the loop tries the one
                // before it. When the found hole is the last match, nothing follows it, so the
                // index is reset to -1 and the untrimmed list wraps to its first entry.
                if (lastMatchIndex >= 0)
                {
                    // Remove all elements up to and including the last selected hole from the matches list
                    if (matches.Count > (lastMatchIndex + 1))
                        matches = matches.Skip(lastMatchIndex + 1).ToList();
                    else
                        lastMatchIndex = -1;
                    // Only the first hit of the backward walk is used; selected holes earlier in
                    // the filtered order are ignored.
                    break;
                }
            }
            // Select the next match
            SelectNone();
            // After trimming, matches is empty only when the search found nothing at all: a
            // trimmed tail always holds at least one hole and the wrap case keeps the full list.
            // SelectNone runs before this check, so the selection is cleared even when nothing is
            // found.
            var firstMatch = matches.FirstOrDefault();
            if (firstMatch == null)
                lastMatchIndex = 0;
            else
            {
                // Turns the zero-based index of the previous hole into the one-based position of
                // the next one: previous at index 1 gives 3, and -1 (no usable selection, or a
                // wrap) gives 1.
                lastMatchIndex += 2;
                firstMatch.Selected = true;
            }

            return new Tuple<int, int>(lastMatchIndex, matchNum);
        }

        /// <summary>
        /// Chooses one of three searches by findType. The wireless booster and wireless DRX modes
        /// use their own searches. Every other mode searches by EBS init ID and always passes
        /// FindHoleMode.ByEBSInitID rather than findType itself. The walk and the returned pair
        /// work as in FindNextMatchingHoleByID.
        /// </summary>
        public Tuple<int, int> FindNextMatchingHoleByEBSInitID(string ebsInitID, bool allowWildcards = false, bool visibleOnly = false, FindHoleMode findType = FindHoleMode.ByEBSInitID)
        {
            List<BaseHole> matches;
            if (findType != FindHoleMode.FindWirelessBoosterID && findType != FindHoleMode.FindWirelessDrxID)
                matches = FindMatchingHolesByEBSInitID(ebsInitID, allowWildcards, null, visibleOnly,
                                                             FindHoleMode.ByEBSInitID);
            else if (findType == FindHoleMode.FindWirelessBoosterID)
                matches = FindMatchingHolesByWirelessBoosterID(ebsInitID, allowWildcards, null, visibleOnly);
            else // (findType == FindHoleMode.FindWirelessDrxID)
                matches = FindMatchingHolesByWirelessDrxID(ebsInitID, allowWildcards, null, visibleOnly);
            int matchNum = matches.Count;
            int lastMatchIndex = -1;
            IEnumerable<BaseHole> selectedMatches;
            // The selected-hole search repeats the same three-way choice, so both lists come from
            // the same search and holes in one can be looked up in the other. If one branch
            // changed without the other, LastIndexOf would miss and the walk would restart at the
            // first match.
            if (findType != FindHoleMode.FindWirelessBoosterID && findType != FindHoleMode.FindWirelessDrxID)
                selectedMatches = FindMatchingHolesByEBSInitID(ebsInitID, allowWildcards, Selected().OfType<BaseHole>().ToList(),
                                                           visibleOnly, FindHoleMode.ByEBSInitID);
            else if (findType == FindHoleMode.FindWirelessBoosterID)
                selectedMatches =
                    FindMatchingHolesByWirelessBoosterID(ebsInitID, allowWildcards, Selected().OfType<BaseHole>().ToList(),
                                                     visibleOnly);
            else // (findType == FindHoleMode.FindWirelessDrxID)
                selectedMatches = FindMatchingHolesByWirelessDrxID(ebsInitID, allowWildcards,
                                                               Selected().OfType<BaseHole>().ToList(), visibleOnly);
            // selectedMatches is typed as IEnumerable, so Reverse here is LINQ's and leaves the
            // returned list untouched.
            foreach (var match in selectedMatches.Reverse())
            {
                // Find the last currently selected hole
                lastMatchIndex = matches.LastIndexOf(match);
                if (lastMatchIndex >= 0)
                {
                    // Remove all elements up to and including the last selected hole from the matches list
                    if (matches.Count > (lastMatchIndex + 1))
                        matches = matches.Skip(lastMatchIndex + 1).ToList();
                    else
                        lastMatchIndex = -1;
                    break;
                }
            }
            // Select the next match
            SelectNone();
            var firstMatch = matches.FirstOrDefault();
            if (firstMatch == null)
                lastMatchIndex = 0;
            else
            {
                // Same position arithmetic as above: a previous index i becomes position i + 2 of
                // the newly selected hole.
                lastMatchIndex += 2;
                firstMatch.Selected = true;
            }

            return new Tuple<int, int>(lastMatchIndex, matchNum);
        }

        /// <summary>
        /// Same next-match walk, driven only by the wireless booster ID search; the ebsInitID
        /// argument is passed as the text to match.
        /// </summary>
        public Tuple<int, int> FindNextMatchingHoleByWirelessBoosterID(string ebsInitID, bool allowWildcards = false, bool visibleOnly = false)
        {
            var matches = FindMatchingHolesByWirelessBoosterID(ebsInitID, allowWildcards, null, visibleOnly);
            int matchNum = matches.Count;
            int lastMatchIndex = -1;


            // The search over selected holes only, used to find where the current selection sits
            // in matches.
            IEnumerable<BaseHole> selectedMatches = FindMatchingHolesByWirelessBoosterID(ebsInitID, allowWildcards, Selected().OfType<BaseHole>().ToList(),
                                                     visibleOnly);

            foreach (var match in selectedMatches.Reverse())
            {
                // Find the last currently selected hole
                lastMatchIndex = matches.LastIndexOf(match);
                if (lastMatchIndex >= 0)
                {
                    // Remove all elements up to and including the last selected hole from the matches list
                    if (matches.Count > (lastMatchIndex + 1))
                        matches = matches.Skip(lastMatchIndex + 1).ToList();
                    else
                        lastMatchIndex = -1;
                    break;
                }
            }
            // Select the next match
            SelectNone();
            var firstMatch = matches.FirstOrDefault();
            if (firstMatch == null)
                lastMatchIndex = 0;
            else
            {
                lastMatchIndex += 2;
                firstMatch.Selected = true;
            }

            return new Tuple<int, int>(lastMatchIndex, matchNum);
        }

        /// <summary>
        /// Same walk, using the wireless DRX ID search for both the full list and the selected
        /// list.
        /// </summary>
        public Tuple<int, int> FindNextMatchingHoleByWirelessDrxID(string ebsInitID, bool allowWildcards = false, bool visibleOnly = false)
        {
            var matches = FindMatchingHolesByWirelessDrxID(ebsInitID, allowWildcards, null, visibleOnly);
            int matchNum = matches.Count;
            int lastMatchIndex = -1;


            IEnumerable<BaseHole> selectedMatches = FindMatchingHolesByWirelessDrxID(ebsInitID, allowWildcards, Selected().OfType<BaseHole>().ToList(), visibleOnly);
                                                           

            foreach (var match in selectedMatches.Reverse())
            {
                // Find the last currently selected hole
                lastMatchIndex = matches.LastIndexOf(match);
                if (lastMatchIndex >= 0)
                {
                    // Remove all elements up to and including the last selected hole from the matches list
                    if (matches.Count > (lastMatchIndex + 1))
                        matches = matches.Skip(lastMatchIndex + 1).ToList();
                    else
                        lastMatchIndex = -1;
                    break;
                }
            }
            // Select the next match
            SelectNone();
            var firstMatch = matches.FirstOrDefault();
            if (firstMatch == null)
                lastMatchIndex = 0;
            else
            {
                lastMatchIndex += 2;
                firstMatch.Selected = true;
            }

            return new Tuple<int, int>(lastMatchIndex, matchNum);
        }

        /// <summary>
        /// Steps to the next hole returned by FindEmptyHoles; there is no search text, only the
        /// optional visibility filter. Returns the same (position, total) pair, with (0, 0) when no
        /// hole qualifies.
        /// </summary>
        public Tuple<int, int> FindNextEmptyHole(bool visibleOnly = false)
        {
            var matches = FindEmptyHoles(null, visibleOnly);
            int matchNum = matches.Count;
            int lastMatchIndex = -1;
            foreach (var match in FindEmptyHoles(Selected().OfType<BaseHole>().ToList(), visibleOnly).AsEnumerable().Reverse())
            {
                // Find the last currently selected hole
                lastMatchIndex = matches.LastIndexOf(match);
                if (lastMatchIndex >= 0)
                {
                    // Remove all elements up to and including the last selected hole from the matches list
                    if (matches.Count > (lastMatchIndex + 1))
                        matches = matches.Skip(lastMatchIndex + 1).ToList();
                    else
                        lastMatchIndex = -1;
                    break;
                }
            }
            // Select the next match
            SelectNone();
            var firstMatch = matches.FirstOrDefault();
            if (firstMatch == null)
                lastMatchIndex = 0;
            else
            {
                lastMatchIndex += 2;
                firstMatch.Selected = true;
            }

            return new Tuple<int, int>(lastMatchIndex, matchNum);
        }


        /// <summary>
        /// Same walk over the holes returned by FindHolesWithChargingData.
        /// </summary>
        public Tuple<int, int> FindNextHoleWithChargingData(bool visibleOnly = false)
        {
            var matches = FindHolesWithChargingData(null, visibleOnly);
            int matchNum = matches.Count;
            int lastMatchIndex = -1;
            foreach (var match in FindHolesWithChargingData(Selected().OfType<BaseHole>().ToList(), visibleOnly).AsEnumerable().Reverse())
            {
                // Find the last currently selected hole
                lastMatchIndex = matches.LastIndexOf(match);
                if (lastMatchIndex >= 0)
                {
                    // Remove all elements up to and including the last selected hole from the matches list
                    if (matches.Count > (lastMatchIndex + 1))
                        matches = matches.Skip(lastMatchIndex + 1).ToList();
                    else
                        lastMatchIndex = -1;
                    break;
                }
            }
            // Select the next match
            SelectNone();
            var firstMatch = matches.FirstOrDefault();
            if (firstMatch == null)
                lastMatchIndex = 0;
            else
            {
                lastMatchIndex += 2;
                firstMatch.Selected = true;
            }

            return new Tuple<int, int>(lastMatchIndex, matchNum);
        }

        /// <summary>
        /// Same walk over the holes returned by FindMisfiredHoles.
        /// </summary>
        public Tuple<int, int> FindNextMisfiredHole(bool visibleOnly = false)
        {
            var matches = FindMisfiredHoles(null, visibleOnly);
            int matchNum = matches.Count;
            int lastMatchIndex = -1;
            foreach (var match in FindMisfiredHoles(Selected().OfType<BaseHole>().ToList(), visibleOnly).AsEnumerable().Reverse())
            {
                // Find the last currently selected hole
                lastMatchIndex = matches.LastIndexOf(match);
                if (lastMatchIndex >= 0)
                {
                    // Remove all elements up to and including the last selected hole from the matches list
                    if (matches.Count > (lastMatchIndex + 1))
                        matches = matches.Skip(lastMatchIndex + 1).ToList();
                    else
                        lastMatchIndex = -1;
                    break;
                }
            }
            // Select the next match
            SelectNone();
            var firstMatch = matches.FirstOrDefault();
            if (firstMatch == null)
                lastMatchIndex = 0;
            else
            {
                lastMatchIndex += 2;
                firstMatch.Selected = true;
            }

            return new Tuple<int, int>(lastMatchIndex, matchNum);
        }

        /// <summary>
        /// Same walk over FindHolesWithUnprogrammedEBSInits; like the others it clears the current
        /// selection on every call, even when no hole qualifies.
        /// </summary>
        public Tuple<int, int> FindNextHoleWithUnprogrammedEBSInits(bool visibleOnly = false)
        {
            var matches = FindHolesWithUnprogrammedEBSInits(null, visibleOnly);
            int matchNum = matches.Count;
            int lastMatchIndex = -1;
            foreach (var match in FindHolesWithUnprogrammedEBSInits(Selected().OfType<BaseHole>().ToList(), visibleOnly).AsEnumerable().Reverse())
            {
                // Find the last currently selected hole
                lastMatchIndex = matches.LastIndexOf(match);
                if (lastMatchIndex >= 0)
                {
                    // Remove all elements up to and including the last selected hole from the matches list
                    if (matches.Count > (lastMatchIndex + 1))
                        matches = matches.Skip(lastMatchIndex + 1).ToList();
                    else
                        lastMatchIndex = -1;
                    break;
                }
            }
            // Select the next match
            SelectNone();
            var firstMatch = matches.FirstOrDefault();
            if (firstMatch == null)
                lastMatchIndex = 0;
            else
            {
                lastMatchIndex += 2;
                firstMatch.Selected = true;
            }

            return new Tuple<int, int>(lastMatchIndex, matchNum);
        }

        #endregion

        #region Reporting

        /// <summary>
        /// Header record for the report, built on first read by MakeReportItem. Assigning null, as
        /// ClearCachedData does, makes the next read rebuild it from the current file and blast
        /// header.
        /// </summary>
        public RPTHeader ReportData
        {
            get
            {
                if (_ReportData == null)
                    MakeReportItem();
                return _ReportData;
            }
            set { _ReportData = value;}
        }

        #endregion

        #region IReportDataGenerator

        /// <summary>
        /// Drops every cached report collection and per-entity report record so that a new session
        /// starts from the current blast.
        /// </summary>
        public void BeginReportingSession()
        {
            ClearCachedData();
        }



        /// <summary>
        /// Answers one named data request by appending a ReportDataCollection to dataList. A null
        /// name requests every entry in REPORT_SOURCE_NAMES in order, each through its own
        /// recursive call. Names not in that list go to ReportSampleDataGenerator.
        /// </summary>
        public void GetReportDataSources(string sourceReq, List<ReportDataCollection> dataList, ReportSelection selection, object extraData,
                                         bool descending)
        {
            if (sourceReq == null)
            {
                foreach (string requestedData in REPORT_SOURCE_NAMES)
                {
                    GetReportDataSources(requestedData, dataList, selection, extraData, descending);
                }
                return;
            }
            // Runs for each named request, so ring and hole sequence numbers are refreshed before
            // any ring or hole rows are read.
            PrepareSequenceNumbers(descending);
            object data = null;
            ReportDataCollection reportDataItems = null;
            // The hole count for the selection is published as "NumHoles" on the shared Reporting
            // instance on every request, whichever source is asked for.
            int count = Holes( selection).Count();
            Reporting.Instance["NumHoles"] = count;
            if (sourceReq == REPORT_SOURCE_NAMES[0]) // Blast Data
            {
                // The header is wrapped in a one-item list so it is delivered as a collection like
                // the other sources.
                data = new List<RPTHeader> {ReportData};
                reportDataItems = new ReportDataCollection(sourceReq, data);
            }
            else if (sourceReq == REPORT_SOURCE_NAMES[1]) // Rings
            {
                // Rings and holes are rebuilt on every request from each entity's ReportData, cast
                // to the report row type, so they follow the given selection each time.
                data = new List<RPTRing>();
                ((List<RPTRing>) data).AddRange(
                    _RingManager.GetPrintingRingList(selection).Select(x => (RPTRing) x.ReportData));
                reportDataItems = new ReportDataCollection(sourceReq, data);
            }
            else if (sourceReq == REPORT_SOURCE_NAMES[2]) // Holes
            {
                data = new List<RPTHole>();
                ((List<RPTHole>) data).AddRange(
                    _RingManager.GetOrderedHoleList(selection).Select(x => (RPTHole) x.ReportData));
                reportDataItems = new ReportDataCollection(sourceReq, data);
                
            }

            else if (sourceReq == REPORT_SOURCE_NAMES[3]) // Deck Loading
            {
                // Deck loading, consumption, blast summary, images and hole summary are cached in
                // fields after the first build. A later request in the same session gets the
                // cached collection even if its selection differs, until ClearCachedData resets
                // the fields.
                if (_DeckLoadingData == null)
                {
                    data = new List<RPTDeckLoading>();
                    MakeDataDeckLoading((List<RPTDeckLoading>) data, selection);
                    reportDataItems = new ReportDataCollection(sourceReq, data);
                    _DeckLoadingData = reportDataItems;
                }
                else
                {
                    reportDataItems = _DeckLoadingData;
                }
            }
            else if (sourceReq == REPORT_SOURCE_NAMES[4]) // Consumption
            {
                if (_ConsumptionData == null)
                {
                    data = new List<RPTConsumption>();
                    MakeDataConsumption((List<RPTConsumption>) data, selection);
                    reportDataItems = new ReportDataCollection(sourceReq, data);
                    _ConsumptionData = reportDataItems;
                }
                else
                {
                    reportDataItems = _ConsumptionData;
                }
            }
            else if (sourceReq == REPORT_SOURCE_NAMES[5]) // Blast Summary
            {
                if (_BlastSummaryData == null)
                {
                    data = new List<RPTSPUGBlastSummary>();
                    MakeBlastSummaryData((List<RPTSPUGBlastSummary>) data, selection);
                    reportDataItems = new ReportDataCollection(sourceReq, data);
                    _BlastSummaryData = reportDataItems;
                }
                else
                {
                    reportDataItems = _BlastSummaryData;
                }
            }
            else if (sourceReq == REPORT_SOURCE_NAMES[6]) // Report images
            {
                if (_ReportImages == null)
                {
                    // The images collection is created empty; nothing in this method adds images
                    // to it.
                    data = new List<RPTImages>();
                    reportDataItems = new ReportDataCollection(sourceReq, data);
                    _ReportImages = reportDataItems;
                }
                else
                {
                    reportDataItems = _ReportImages;
                }

            }
            else if (sourceReq == REPORT_SOURCE_NAMES[7])
            {
                // Index 7 builds the hole summary through MakeHoleSummaryData and caches it like
                // the other summaries.
                if (_HoleSummaryData == null)
                {
                    data = new List<RPTSPUGHoleSummary>();
                    MakeHoleSummaryData((List<RPTSPUGHoleSummary>) data, selection);
                    reportDataItems = new ReportDataCollection(sourceReq, data);
                    _HoleSummaryData = reportDataItems;
                }

                else
                {
                    reportDataItems = _HoleSummaryData;
                }
            }
            else
            {
                // The sample generator appends to dataList itself. reportDataItems stays null on
                // this branch, so nothing is added a second time below.
                var sampleGen = new ReportSampleDataGenerator();
                sampleGen.GetReportDataSources(sourceReq, dataList, selection, extraData, descending);
            }
            // On a cache hit the same collection object is added again, so repeated requests share
            // one instance.
            if (reportDataItems != null)
                dataList.Add(reportDataItems);
        }

        /// <summary>
        /// Numbers the printing rings and the ordered holes for the report. Holes are always
        /// numbered over ReportSelection.All, so a hole keeps its place in the full list whatever
        /// selection the report uses. Descending counts down to 1: three rings get 3, 2, 1.
        /// Ascending counts up from 0: three rings get 0, 1, 2.
        /// </summary>
        public void PrepareSequenceNumbers(bool descending)
        {
            // Make sequence numbers
            if (descending)
            {
                // Each list is fetched twice, once to count and once to number. Both calls must
                // return the same items in the same order for the descending numbers to end at 1.
                var idx = _RingManager.GetPrintingRingList().Count();
                foreach (var item in _RingManager.GetPrintingRingList())
                {
                    item.ReportSequence = idx;
                    idx--;
                }


                idx = _RingManager.GetOrderedHoleList(ReportSelection.All).Count();
                foreach (var item in _RingManager.GetOrderedHoleList(ReportSelection.All))
                {
                    item.ReportSequence = idx;
                    idx--;
                }
            }
            else
            {
                var idx = 0;
                foreach (var item in _RingManager.GetPrintingRingList())
                {
                    item.ReportSequence = idx;
                    idx++;
                }
                idx = 0;
                foreach (var item in _RingManager.GetOrderedHoleList(ReportSelection.All))
                {
                    item.ReportSequence = idx;
                    idx++;
                }
            }
            
        }
        /// <summary>
        /// Clears the report data of each BaseEntity among Entities(), then the header and the five
        /// cached collections, so the next GetReportDataSources call rebuilds them. The header is
        /// cleared through the ReportData property setter.
        /// </summary>
        public void ClearCachedData()
        {
            foreach (var item in Entities().OfType<BaseEntity>())
            {
                item.ReportData = null;
            }
            ReportData = null;
            _DeckLoadingData = null;
            _ConsumptionData = null;
            _HoleSummaryData = null;
            _BlastSummaryData = null;
            _ReportImages = null;
        }

        /// <summary>
        /// Empty: cached report data stays in place after a session ends, until the next
        /// BeginReportingSession or ClearCachedData.
        /// </summary>
        public void EndReportingSession()
        {
        }

        /// <summary>
        /// Fills _ReportData from the file header, the blast header, the unit settings, the print
        /// options and the logos. The date and time fields stay empty strings when no firing time
        /// is set.
        /// </summary>
        protected void MakeReportItem()
        {
            string blastDate = "";
            string blastTime = "";
            if (BlastHeader.FiringTime !=null)
            {
                // "d" and "t" are the standard short date and short time formats of the current
                // culture.
                blastDate = BlastHeader.FiringTime.Value.ToString("d");
                blastTime = BlastHeader.FiringTime.Value.ToString("t");
            }
            Image mainLogo;
            // A configured image is used only if its path is set and the file exists. Otherwise
            // the report falls back to the logo in the program's Reports folder. new
            // Bitmap throws if that file is missing too.
            if (!string.IsNullOrEmpty(PrintOptions.Image1Location) && File.Exists(PrintOptions.Image1Location))
            {
                mainLogo = new Bitmap(PrintOptions.Image1Location);
            }
            else
            {
                mainLogo = new Bitmap(Path.Combine(AppUtils.GetAppSubfolder("Reports", false), "GalmevoLogo.jpg"));
            }
            Image subLogo;
            // The sub logo follows the same rule as the main logo, but its fallback depends on
            // IsWireless: wireless blasts get SubLogo_WebGen.jpg, others SubLogo.jpg.
            if (!string.IsNullOrEmpty(PrintOptions.Image2Location) && File.Exists(PrintOptions.Image2Location))
            {
                subLogo = new Bitmap(PrintOptions.Image2Location);
            }
            else
            {
                subLogo = IsWireless()
                              ? new Bitmap(Path.Combine(AppUtils.GetAppSubfolder("Reports", false), "SubLogo_WebGen.jpg"))
                              : new Bitmap(Path.Combine(AppUtils.GetAppSubfolder("Reports", false), "SubLogo.jpg"));
            }
            Image programLogo = Galmevo.SPUground.Properties.Resources.ProgramLogo;
            // Unit labels are read from UnitsMgr when the header is built, so a cached header
            // keeps its labels until it is cleared. FileVersion is the application's product
            // version. Filename is only the name of the data file, without its folder.
            _ReportData = new RPTHeader()
                              {
                                  Title = FileHeader.Title,
                                  Author = FileHeader.Author,
                                  Description = FileHeader.Description,
                                  Filename = Path.GetFileName(DataFileMgr.Filename),
                                  FileVersion = Application.ProductVersion,
                                  AppName = SPFeatures.AppDisplayName,
                                  Revision = FileHeader.Revision,

                                  MineName = BlastHeader.Mine,
                                  Location = BlastHeader.Location,
                                  Customer = BlastHeader.Customer,
                                  Comment = BlastHeader.Comment,
                                  ProfileComment = BlastHeader.ProfileComment,
                                  Shotfirer = BlastHeader.ShotFirer,
                                  Surveyor = BlastHeader.Surveyer,
                                  Boretracker = BlastHeader.Boretracker,
                                  BlastType = BlastHeader.BlastType,
                                  RockType = BlastHeader.RockType,
                                  OrderNumber = BlastHeader.OrderNo,
                                  LengthUnit = UnitsMgr.UnitStr(UnitType.Length),
                                  DepthUnit = UnitsMgr.UnitStr(UnitType.Depth),
                                  DiameterUnit = UnitsMgr.UnitStr(UnitType.Diameter),
                                  DeckWeightUnit = UnitsMgr.UnitStr(UnitType.DeckWeight),
                                  ProductWeightUnit = UnitsMgr.UnitStr(UnitType.ProductWeight),
                                  TemperatureUnit = UnitsMgr.UnitStr(UnitType.Temperature),                                  
                                  AreaUnit = UnitsMgr.UnitStr(UnitType.Area),
                                  VolumeUnit = UnitsMgr.UnitStr(UnitType.Volume),
                                  BulkWeightUnit = UnitsMgr.UnitStr(UnitType.BulkProductWeight),
                                  PPVUnit = UnitsMgr.UnitStr(UnitType.VelocityMillimeters),
                                  AirblastUnit = UnitsMgr.UnitStr(UnitType.AirBlast),
                                  FiringTime = BlastHeader.FiringTime,
                                  BlastDate = blastDate,  
                                  BlastTime = blastTime,
                                  MainLogo = mainLogo,
                                  SubLogo = subLogo,
                                  RockDensity = 0,
                                  ProgramLogo = programLogo,
                                  SurveyTime = BlastHeader.SurveyTime,
                                  BoretrakTime = BlastHeader.BoretrackTime,
                                  Descriptor1 = BlastHeader.Descriptor1,
                                  Descriptor2 = BlastHeader.Descriptor2,
                              };
        }

        #endregion

    }
}
