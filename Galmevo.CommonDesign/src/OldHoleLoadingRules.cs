/*
 * Holds an ordered list of hole loading rules plus backfill, dry-merge and profile settings, and
 * picks a charge template for a hole by testing each rule's conditions against values read through
 * ILoadingRulesHoleData. ApplyRules is the entry point: it applies the first rule whose conditions
 * all pass (TestRule, ApplyCondition, then GetNumericData, GetStringData or GetBoolData). It may
 * then merge a second, dry-tested template over part of a wet-sided hole, and it runs MWD deck
 * rules, deck concatenation and limit checks. The constructor takes its defaults from user
 * preferences, while only some settings travel through XML, AssignData and Clone.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.IO;
using System.Text;
using Galmevo.RMLibrary;
using Calnoza.Utils.IO;
using Calnoza.Utils;
using System.ComponentModel;
using Galmevo.RMLibrary.Classes;
using QuateLio;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;
using static QuateLio.UndoManager;
using static QuateLio.UndoOperation;
using System.Drawing.Design;
using Calnoza.WinForms;
using Galmevo.CommonDesign.Forms;
using Galmevo.CommonDesign.Properties;
using System.Linq;
// NAMESPACE ///////////////////////////////////////////////
namespace Galmevo.CommonDesign {
    // CLASS DEFN //////////////////////////////////////////////

    [XSerializable]
    public class OldHoleLoadingRules : IXmlSerializable, ICloneable, QuateLio.IUndoDataObject, Calnoza.WinForms.IModuleAppSettings, ILoadingRules {
        /// <summary>
        /// Preference keys are built as PREF_NODENAME + "/" + one of these names, for example
        /// "HoleLoadingRules/BackfillRid". The constructor reads them, and WriteXml seeds the two
        /// backfill keys.
        /// </summary>
        public static string PREF_NODENAME = "HoleLoadingRules";
        public static string PREF_BACKFILL_RID = "BackfillRid";
        public static string PREF_ALTBACKFILL_RID = "AltBackfillRid";
        public static string PREF_DRYBUFFER = "DryBufferDist";
        public static string PREF_USEALTBACKFILL = "UseAltBackfill";
        public static string PREF_MERGELOADING = "MergeLoadings";
        public static string PREF_MERGELIKEDECKS = "MergeLikeDecks";

        public static string PREF_PROFILE_USE = "UseProfileRules";
        public static string PREF_INIT_USE = "UseInitRules";
        public static string PREF_PROFILE_MINVALID = "UseProfileMinVal";
        public static string PREF_PROFILE_MAXVALID = "UseProfileMaxVal";
        public static string PREF_PROFILE_AVLEN = "UseProfileAvLen";
        public static string PREF_LB_DECKRID = "LowBurdenDeckRID";
        public static string PREF_LB_MINLENGTH = "LowBurdenDeckMinLength";
        public static string PREF_LB_LIMIT = "LowBurdenLimit";
        public static string PREF_LB_COPYIS = "LowBurdenCopyIS";
        /// <summary>
        /// Threshold shared by the tests in IsWetSideLoading: a wet side or water column length
        /// counts as present only above 0.1001, so a value of exactly 0.1 reads as absent.
        /// </summary>
        public static double DRY_TOLERANCE = 0.1001;
        public static string OPTION_PAGE_OLR = "OldHoleLoadingRules";

        public const double LOW_BURDEN_STEP = 0.1;

        /// <summary>
        /// The three GUID fields are swapped by ApplyProductSubstitutions and checked by
        /// FindProductSubstitutions, but WriteXml, ReadXml and AssignData handle only the backfill
        /// and alternate backfill GUIDs.
        /// </summary>
        private string _BackfillRID;
        private string _AltBackfillRID;
        private string _LowBurdenRID; // for low burden planning rules
        /// <summary>
        /// ApplyRules subtracts this, together with the wet side length, from the loading length to
        /// get the point passed to MergeLoadings. The constructor default is 2.0.
        /// </summary>
        private double _DryBuffer;
        private bool _UseAltBackfill;
        private bool _MergeDryLoading;
        /// <summary>
        /// Order matters: ApplyRules stops at the first rule whose conditions pass, and MoveUp and
        /// MoveDown change that order.
        /// </summary>
        private List<HoleLoadingRule> _Rules;
        private bool _UseProfileRules;
        private bool _MergeLikeDecks;
        private bool _UseInitRules;

        /// <summary>
        /// The profile values and the profile and initiation rule lists are set only in the
        /// constructor. ReadXml, WriteXml and AssignData leave them alone, so a clone or a loaded
        /// rule set keeps the current preference values.
        /// </summary>
        private double _ProfileMinValid;
        private double _ProfileMaxValid;
        private double _ProfileAvLength;
        private double _ProfileMinDeckLength;
        private List<HoleProfileRule> _ProfileRules;
        private List<HoleInitiationRule> _InitRules;

        /// <summary>
        /// Guid of the backfill rule to use for dry loading
        /// </summary>
        public string BackfillRID {
            get { return _BackfillRID; }
            set { _BackfillRID = value; }
        }

        /// <summary>
        /// Guid of the alt backfill rule to use for dry loading
        /// </summary>
        public string AltBackfillRID {
            get { return _AltBackfillRID; }
            set { _AltBackfillRID = value; }
        }
        /// <summary>
        /// Distance from 2nd highest interception to collar to use ALT Backfill
        /// </summary>
        public double DryBuffer {
            get { return _DryBuffer; }
            set { _DryBuffer = value; }
        }

        /// <summary>
        /// Minimum length of deck in rule that will not get reduced!!!  Major trouble if not  Min stemming for generic
        /// </summary>
        public double ZeroDeckTol {
            // Passed as the tolerance to every HoleLoading.AssignTemplate call in ApplyRules. It
            // starts at CDDefinitions.MIN_RULE_DECK_LEN and is neither serialized nor copied by
            // AssignData.
            get { return _ZeroDeckTol; }
            set { _ZeroDeckTol = value; }
        }
        
        /// <summary>
        /// Allows use of AltBackfill in place of backfill if distance to highest intercept is covered
        /// </summary>
        public bool UseAltBackfill {
            get { return _UseAltBackfill; }
            set { _UseAltBackfill = value; }
        }

        /// <summary>
        /// merge dry and wet loading
        /// </summary>
        public bool MergeDryLoading {
            get { return _MergeDryLoading; }
            set { _MergeDryLoading = value; }
        }

        public bool MergeLikeDecks {
            get { return _MergeLikeDecks; }
            set { _MergeLikeDecks = value; }
        }

        /// <summary>
        /// Collection of rules
        /// </summary>
        public List<HoleLoadingRule> Rules {
            // Returns the live list, so edits by callers change the rule set directly. AssignData
            // replaces the list object, so a reference taken before AssignData no longer tracks
            // this object.
            get { return _Rules; }
        }

        /// <summary>
        /// Total number of rules in collection
        /// </summary>
        public int Count {
            // MoveUp, MoveDown and DeleteRule use this for their bounds checks.
            get { return _Rules.Count; }
        }

        // PROFILE RULE PARAMETERS /////////////////////////////////////////////////
        public bool UseProfileRules {
            get { return _UseProfileRules; }
            set { _UseProfileRules = value; }
        }
        public bool UseInitRules {
            get { return _UseInitRules; }
            set { _UseInitRules = value; }
        }
        public double ProfileMinValid {
            get { return _ProfileMinValid; }
            set { _ProfileMinValid = value; }
        }
        public double ProfileMaxValid {
            get { return _ProfileMaxValid; }
            set { _ProfileMaxValid = value; }
        }
        public double ProfileAvLength {
            get { return _ProfileAvLength; }
            set { _ProfileAvLength = value; }
        }
        public double ProfileMinDeckLength {
            get { return _ProfileMinDeckLength; }
            set { _ProfileMinDeckLength = value; }
        }
        public List<HoleProfileRule> ProfileRules {
            get { return _ProfileRules; }
        }
        public List<HoleInitiationRule> InitRules {
            get { return _InitRules; }
        }
        ////////////////////////////////////////////////////////////////////////////

        private double _ZeroDeckTol = CDDefinitions.MIN_RULE_DECK_LEN;

        /// <summary>
        /// Create a blank rule set
        /// </summary>
        public OldHoleLoadingRules() {
            // set defaults
            _BackfillRID = PreferenceMgr.UserData.asString(PREF_NODENAME + "/" + PREF_BACKFILL_RID, "");
            // Each setting falls back to its given default when the preference is missing: no
            // backfill GUIDs, merging of like decks on, a dry buffer of 2.0, a profile range of 0
            // to 999, and average and minimum deck lengths of 1.0. The minimum deck length is read
            // from the PREF_LB_MINLENGTH key.
            _AltBackfillRID = PreferenceMgr.UserData.asString(PREF_NODENAME + "/" + PREF_ALTBACKFILL_RID, "");
            _LowBurdenRID = PreferenceMgr.UserData.asString(PREF_NODENAME + "/" + PREF_LB_DECKRID, "");
            _UseAltBackfill = PreferenceMgr.UserData.asBool(PREF_NODENAME + "/" + PREF_USEALTBACKFILL, false);
            _MergeDryLoading = PreferenceMgr.UserData.asBool(PREF_NODENAME + "/" + PREF_MERGELOADING, false);
            _MergeLikeDecks = PreferenceMgr.UserData.asBool(PREF_NODENAME + "/" + PREF_MERGELIKEDECKS, true);
            _DryBuffer = PreferenceMgr.UserData.asDouble(PREF_NODENAME + "/" + PREF_DRYBUFFER, 2.0);
            _UseProfileRules = PreferenceMgr.UserData.asBool(PREF_NODENAME + "/" + PREF_PROFILE_USE, false);
            _UseInitRules = PreferenceMgr.UserData.asBool(PREF_NODENAME + "/" + PREF_INIT_USE, false);

            _ProfileMinValid = PreferenceMgr.UserData.asDouble(PREF_NODENAME + "/" + PREF_PROFILE_MINVALID, 0.0);
            _ProfileMaxValid = PreferenceMgr.UserData.asDouble(PREF_NODENAME + "/" + PREF_PROFILE_MAXVALID, 999.0);
            _ProfileAvLength = PreferenceMgr.UserData.asDouble(PREF_NODENAME + "/" + PREF_PROFILE_AVLEN, 1.0);
            _ProfileMinDeckLength = PreferenceMgr.UserData.asDouble(PREF_NODENAME + "/" + PREF_LB_MINLENGTH, 1.0);

            // create an empty rule collection
            _Rules = new List<HoleLoadingRule>();
            // Rules start empty. With no rules, ApplyRules restores the loading's original data,
            // and only the MWD, concatenation and limit steps at its end take effect.
            _ProfileRules = new List<HoleProfileRule>();
            _InitRules = new List<HoleInitiationRule>();
        }

        /// <summary>
        /// Applies all rules in collection to the Hole Loading object
        /// </summary>
        /// <param name="loading">Hole Loading object to apply rules to</param>
        /// <param name="dataSource">Hole info interface containing values to control rules</param>
        /// <returns>true on success false on failure (i.e. no applicable rule found)</returns>
        public bool ApplyRules(HoleLoading loading, ILoadingRulesHoleData dataSource) {
            // Uses this object as the preference source and -1 as the rule index, so no rule is
            // forced and the first matching rule is used.
            return ApplyRules(loading, dataSource, this, -1);
        }

        /// <summary>
        /// Applies all rules in collection to the Hole Loading object
        /// </summary>
        /// <param name="loading">Hole Loading object to apply rules to</param>
        /// <param name="dataSource">Hole info interface containing values to control rules</param>
        /// <returns>true on success false on failure (i.e. no applicable rule found)</returns>
        public bool ApplyRules(HoleLoading loading, ILoadingRulesHoleData dataSource, OldHoleLoadingRules prefs, int applyRule) {
            // b records whether a non-empty template was applied and becomes the return value. b2
            // records whether a dry template was found for merging.
            bool b = false;
            bool b2 = false;
            // test each rule
            if (applyRule >= 0 && applyRule < _Rules.Count) {
                // A valid applyRule index skips all condition tests and applies that rule
                // unconditionally. Any out-of-range index, such as -1, goes to the searching
                // branch.
                loading.AssignTemplate(_Rules[applyRule].Loading, dataSource, _ZeroDeckTol);
                loading.TemplateName = _Rules[applyRule].Description;
                if (!loading.IsEmpty)
                    b = true;
            } else {
                // The clone is kept so the original loading can be restored if no rule matches.
                HoleLoading temp = (HoleLoading)loading.Clone();
                // The hole's uncharged collar is saved before the rule-0 pass and reapplied to the
                // loading afterwards.
                double? collarBackup = dataSource.UnchargedCollar;
                // Rule 0 is applied through a full recursive call. That call also runs the merge,
                // MWD, concatenation and limit steps below on the loading before the search that
                // follows.
                if (_Rules.Count > 0) ApplyRules(loading, dataSource, prefs, 0);
                loading.ApplyUnchargedCollar(collarBackup);
                // First match wins: the loop breaks at the first rule whose conditions all pass.
                // If that template gives an empty loading, the loop still stops, b stays false and
                // the original is restored below, so later rules are not tried.
                foreach (HoleLoadingRule rule in _Rules) {
                    // get the loading pattern and titles from the rule where applicable
                    if (TestRule(dataSource, rule, false)) {
                        loading.AssignTemplate(rule.Loading, dataSource, _ZeroDeckTol);
                        loading.TemplateName = rule.Description;
                        if (loading.IsEmpty) break; // loading failed!!!! - message?
                        b = true;
                        break;
                    }
                }
                if (!b) {
                    loading.AssignData(temp); // use original - no matching rule found!!!! - message?
                }
            }
            // Merging needs all four conditions: the advanced feature flag, a successful template,
            // merging enabled in prefs (which may be a different object from this), and a hole
            // with wet sides but no water column. _MergeLikeDecks further down is read from this
            // object, not from prefs.
            if ((QuateLio.SPFeatures.AdvLoadingRules) && (b) && (prefs._MergeDryLoading) && IsWetSideLoading(dataSource)) {
                string name = loading.TemplateName;
                HoleLoading dryLoading = new HoleLoading();
                // The dry loading starts as a copy of the wet result, and a dry template is then
                // applied to it.
                dryLoading.AssignData(loading);
                foreach (HoleLoadingRule rule in _Rules) {
                    // get the loading pattern and titles from the rule where applicable
                    if (TestRule(dataSource, rule, true)) {
                        dryLoading.AssignTemplate(rule.Loading, dataSource, _ZeroDeckTol);
                        dryLoading.TemplateName = rule.Description;
                        if (dryLoading.IsEmpty) break; // loading failed!!!! - message?
                        b2 = true;
                        break;
                    }
                }

                if (b2) {
                    double totalWetSideLen = (GetNumericData(dataSource, RuleDataValue.WetSideLen, false) ?? 0);
                    // The merge point is the loading's length minus the wet side length minus the
                    // dry buffer. For example, a loading 15 long with 8 of wet sides and a buffer
                    // of 2 gives 15 - 8 - 2 = 5, which is passed to MergeLoadings. With 14 of wet
                    // sides the result is negative and no merge happens.
                    totalWetSideLen = loading.Length - totalWetSideLen - prefs._DryBuffer;
                    if (totalWetSideLen > 0) {
                        loading.MergeLoadings(totalWetSideLen, dryLoading);
                        // The new name is StrResources.stMerged followed by the wet and dry
                        // template names, for example "<merged>: WetRule/DryRule".
                        loading.TemplateName = StrResources.stMerged + ": " + name + "/" + dryLoading.TemplateName;
                    }
                }
            }

            //optimize mwd loading
            if (QuateLio.SPFeatures.UseMWD) {
                // Only non-stemming decks that carry alternate rule loadings are passed to
                // ApplyMWDRules, each with the same dataSource.
                List<HoleLoadingDeck> iterationList = new List<HoleLoadingDeck>();
                //copy current loading HoleLoadingDecks to backup list
                foreach (HoleLoadingDeck currDeck in loading.Decks)
                    iterationList.Add(currDeck);
                //iterate loading using temp list to avoid thrown exception for changing loading list
                foreach (HoleLoadingDeck currDeck in iterationList)
                    if (!currDeck.IsStemming && currDeck.AlternateRuleLoadings.Count > 0)
                        loading.ApplyMWDRules(dataSource, currDeck);
            }
            // ConcatenateDecks runs only when this object's MergeLikeDecks is set. The deck 0
            // strata reset and ConfirmLimits run on every path, including when no rule matched.
            // Indexing Decks[0] requires the loading to hold at least one deck.
            if (_MergeLikeDecks) loading.ConcatenateDecks(false);
            loading.Decks[0].Strata = 0;
            loading.ConfirmLimits();
            // The result reflects only the main template choice; whether a dry merge happened does
            // not change it.
            return b;
        }

        public bool HasRule(string name) {
            List<HoleLoadingRule> rule = _Rules;
            // The match is exact and case-sensitive on Description, using ordinal string.Equals. A
            // null name matches only rules whose description is null.
            return rule != null && rule.Any(r => string.Equals(r.Description, name));
        }

        /// <summary>
        /// Substitute in new product RIDs
        /// </summary>
        /// <param name="substitutionMgr"></param>
        public virtual void ApplyProductSubstitutions(RMProductSubstitutions substitutionMgr) {
            // For each completed substitution, the old GUID is swapped in every rule's loading
            // (irule -1) and in all three stored GUID fields. SwapGRID takes each field by ref, so
            // it can replace the value in place.
            List<RMProductSubstitution> li = substitutionMgr.GetCompletedSubstitutions();
            foreach (RMProductSubstitution pr in li) {
                SwapProducts(pr.OldProductGRID, pr.NewProductGRID, -1);
                pr.SwapGRID(ref _BackfillRID);
                pr.SwapGRID(ref _AltBackfillRID);
                pr.SwapGRID(ref _LowBurdenRID);
            }
        }

        /// <summary>
        /// Finds any invalid product rids and places them in the substitutionMgr
        /// </summary>
        /// <param name="substitutionMgr"></param>
        public virtual void FindProductSubstitutions(RMProductSubstitutions substitutionMgr) {
            // Each rule's loading reports its own products first. Each non-empty stored GUID is
            // then looked up, and a resource that exists but fails IsValidCosmos is added. A GUID
            // with no resource is skipped, and a resource that is not an ExplResource makes the
            // cast throw InvalidCastException.
            foreach (HoleLoadingRule rule in _Rules) {
                rule.Loading.FindProductSubstitutions(substitutionMgr);
            }
            if (!string.IsNullOrEmpty(_BackfillRID)) {
                ExplResource res = (ExplResource)BlastContext.Context.Resources.GetResource(_BackfillRID);
                if (res != null)
                    if (!res.IsValidCosmos)
                        substitutionMgr.AddResource(res); // add any substitutions required here
            }
            if (!string.IsNullOrEmpty(_AltBackfillRID)) {
                ExplResource res = (ExplResource)BlastContext.Context.Resources.GetResource(_AltBackfillRID);
                if (res != null)
                    if (!res.IsValidCosmos)
                        substitutionMgr.AddResource(res);
            }
            if (!string.IsNullOrEmpty(_LowBurdenRID)) {
                ExplResource res = (ExplResource)BlastContext.Context.Resources.GetResource(_LowBurdenRID);
                if (res != null)
                    if (!res.IsValidCosmos)
                        substitutionMgr.AddResource(res);
            }
        }

        /// <summary>
        /// Swaps old product rid with new product rid
        /// </summary>
        /// <param name="fromRID">Old Product RID</param>
        /// <param name="toRID">New Product RID</param>
        public void SwapProducts(string fromRID, string toRID, int irule) {
            // The target resource is looked up once. A selector is fetched only for an ISResource
            // and stays null otherwise. irule -1 swaps in every rule, a valid index swaps in that
            // rule only, and any other value does nothing.
            BaseResource res = BlastContext.Context.Resources.GetResource(toRID);
            RMISSelector sel = null;
            if (res is ISResource) {
                sel = BlastContext.Context.Resources.GetSelector(toRID, true);
            }
            if (irule > -1 && irule < _Rules.Count) {
                _Rules[irule].Loading.SwapProducts(fromRID, res, sel);
            } else if (irule == -1)
                foreach (HoleLoadingRule rule in _Rules) {
                    rule.Loading.SwapProducts(fromRID, res, sel);
                }
        }

        /// <summary>
        /// Move specified rule up in the list
        /// </summary>
        /// <param name="iRule">Index of rule to move up</param>
        /// <returns>true on success false otherwise (i.e. selection was already top rule)</returns>
        public bool MoveUp(int iRule) {
            // The valid range is 1 to Count-1, because index 0 is already the top. With 4 rules,
            // MoveUp(3) moves the last rule to index 2, while MoveUp(0) and MoveUp(4) return
            // false. Moving a rule up makes ApplyRules test it earlier.
            if (iRule < 1 || iRule > Count - 1) return false;
            HoleLoadingRule rule = _Rules[iRule];
            _Rules.RemoveAt(iRule);
            _Rules.Insert(iRule - 1, rule);
            return true;
        }
        /// <summary>
        /// Move specified rule down in the list
        /// </summary>
        /// <param name="iRule">Index of rule to move down</param>
        /// <returns>true on success false otherwise (i.e. selection was already bottom rule)</returns>
        public bool MoveDown(int iRule) {
            // The valid range is 0 to Count-2. With 4 rules, MoveDown(2) moves the rule to index
            // 3, and MoveDown(3) returns false because that rule is already last.
            if (iRule < 0 || iRule > Count - 2) return false;
            HoleLoadingRule rule = _Rules[iRule];
            _Rules.RemoveAt(iRule);
            _Rules.Insert(iRule + 1, rule);
            return true;
        }

        /// <summary>
        /// Delete the specified rule from the list
        /// </summary>
        /// <param name="iRule">Index of rule to delete</param>
        /// <returns>true on success false otherwise</returns>
        public bool DeleteRule(int iRule) {
            // An out-of-range index returns false instead of throwing. The rules after the deleted
            // one each shift down by one index.
            if (iRule < 0 || iRule > Count - 1) return false;
            _Rules.RemoveAt(iRule);
            return true;
        }

        /// <summary>
        /// Clear all rules in list
        /// </summary>
        public void Clear() {
            // Only the loading rules are removed; the backfill settings and the profile and
            // initiation lists stay.
            _Rules.Clear();
        }

        /// <summary>
        /// Add a new rule to the end of the list
        /// </summary>
        /// <returns>The newly added rule</returns>
        public HoleLoadingRule AddRule() {
            // The new rule goes at the end, so ApplyRules tries it after every existing rule.
            HoleLoadingRule rule = new HoleLoadingRule();
            _Rules.Add(rule);
            return rule;
        }

        // wildcard matching allowing for * and ?
        private bool WildCardMatch(string a, string b) {
            // The pattern is anchored at both ends, so the whole ID must match. So "A*" does
            // not match "XAB".
            string pattern = "^" + System.Text.RegularExpressions.Regex.Escape(b).Replace("\\?", ".").Replace("\\*", ".*") + "$";
            // Regex.Escape turns ? and * into \? and \*, and the Replace calls turn those into .
            // (exactly one character) and .* (any run of characters). All other characters match
            // literally. For example, "H1?-*" becomes ^H1.-.*$, which matches "H12-7" but not
            // "H1-7". ApplyCondition uppercases both strings first, so matching ignores case.
            System.Text.RegularExpressions.Regex reg = new System.Text.RegularExpressions.Regex(pattern);
            return reg.IsMatch(a);
        }

        /// <summary>
        /// Points every rule's loading at the given selector manager. LoadFromStream calls this
        /// after merging the loaded resources into mgr.
        /// </summary>
        public void SetNewManager(RMSelectorMgr mgr) {
            foreach (HoleLoadingRule rule in _Rules) {
                rule.Loading.SetNewManager(mgr);
            }
        }

        public override String ToString() {
            // For example, "OldHoleLoadingRules 3 rules". GetType().Name gives the runtime type,
            // so a derived class shows its own name.
            return String.Format("{0} {1} rules", GetType().Name, _Rules.Count);
        }

        /// <summary>
        /// FileMode.Create truncates an existing file. Exceptions are not rethrown here; they go to
        /// CheckWritingException together with the file name.
        /// </summary>
        public void SaveToFile(string fileName, RMSelectorMgr mgr) {
            try {
                using (Stream s = new FileStream(fileName, FileMode.Create)) {
                    SaveToStream(s, mgr);
                    s.Close();
                }
            } catch (Exception e) {
                Calnoza.WinForms.IOExceptionCheck.CheckWritingException(e, fileName);
            }
        }

        /// <summary>
        /// The file is opened read-only, and any exception from opening or parsing goes to
        /// CheckReadingException. This object's own fields change only in the final AssignData step
        /// of LoadFromStream.
        /// </summary>
        public void LoadFromFile(string fileName, RMSelectorMgr mgr) {
            try {
                using (Stream s = new FileStream(fileName, FileMode.Open, FileAccess.Read)) {
                    LoadFromStream(s, mgr);
                    s.Close();
                }
            } catch (Exception e) {
                Calnoza.WinForms.IOExceptionCheck.CheckReadingException(e, fileName);
            }
        }

        /// <summary>
        /// Wet-side loading means wet sides above DRY_TOLERANCE but a water column below it, with
        /// missing values counted as 0. For example, wet sides of 3.0 with a water column of 0.05
        /// give true, wet sides of 3.0 with a water column of 1.0 give false, and wet sides of 0.1
        /// give false. dryLoading is false here, so the real values are read.
        /// </summary>
        private bool IsWetSideLoading(ILoadingRulesHoleData dataSource) {
            if ((GetNumericData(dataSource, RuleDataValue.WetSideLen, false) ?? 0) > DRY_TOLERANCE) return (GetNumericData(dataSource, RuleDataValue.WaterColLength, false) ?? 0) < DRY_TOLERANCE;
            return false;
        }

        /// <summary>
        /// The conditions are combined with AND, and the loop stops at the first failure. A rule
        /// with no conditions passes for every hole, so in ApplyRules it catches everything and
        /// hides all rules after it.
        /// </summary>
        private bool TestRule(ILoadingRulesHoleData dataSource, HoleLoadingRule rule, bool dryLoading) {
            // all conditions must be met for rule to be valid return true if all conditions met return false if one or more conditions not met
            bool result = true;
            foreach (HoleLoadingRuleTest test in rule.Conditions) {
                if (!ApplyCondition(dataSource, test, dryLoading)) {
                    result = false;
                    break;
                }
            }
            return result;
        }

        /// <summary>
        /// The data type selects the kind of test: HoleID gets string tests, IsWet a boolean test,
        /// and every other type a numeric test. Any failure or unsupported combination leaves b
        /// false.
        /// </summary>
        private bool ApplyCondition(ILoadingRulesHoleData dataSource, HoleLoadingRuleTest condition, bool dryLoading) {
            // values compare false if data not found!!!
            bool b = false;
            // strings
            if (condition.DataValueType == RuleDataValue.HoleID) {
                // Both sides are uppercased, so every HoleID test ignores case. CompareTo uses the
                // current culture's ordering, and the less-than and greater-than branches check
                // for exactly -1 and 1. rcIncludes is a substring test, rcMatches a wildcard test,
                // and any other condition type leaves b false.
                string sValue = GetStringData(dataSource, condition.DataValueType).ToUpper();
                if (condition.ConditionType == RuleCondition.rcLessThan) {
                    b = sValue.CompareTo(condition.Value.ToUpper()) == -1;
                } else if (condition.ConditionType == RuleCondition.rcGreaterThan) {
                    b = (sValue.CompareTo(condition.Value.ToUpper()) == 1);
                } else if (condition.ConditionType == RuleCondition.rcEqual) {
                    b = (sValue.CompareTo(condition.Value.ToUpper()) == 0);
                } else if (condition.ConditionType == RuleCondition.rcIncludes) {
                    b = (sValue.Contains(condition.Value.ToUpper()));
                } else if (condition.ConditionType == RuleCondition.rcMatches) {
                    b = WildCardMatch(sValue, condition.Value.ToUpper());
                }
            }
            // booleans
            else if (condition.DataValueType == RuleDataValue.IsWet) {
                bool bValue = GetBoolData(dataSource, condition.DataValueType);
                // XmlConvert.ToBoolean accepts true, false, 1 or 0 and throws FormatException for
                // any other stored value. The condition type is ignored; only equality is tested.
                bool bCmp = XmlConvert.ToBoolean(condition.Value);
                b = (bValue == bCmp);
            } else {
                // numbers
                double? numValue = GetNumericData(dataSource, condition.DataValueType, dryLoading);
                // test if the value is available
                if (numValue != null) {
                    // A null value fails the condition whatever its type, because b stays false.
                    double dCmp;
                    // Angles are converted from radians to degrees before the comparison, so a
                    // stored limit of 10 corresponds to about 0.1745 radians.
                    if (condition.DataValueType == RuleDataValue.HoleAngle) numValue = (numValue ?? 0) / Math.PI * 180;
                    CalnozaUtils.TryParseDoubleAU(condition.Value, out dCmp);
                    // A negative profile statistic makes any profile condition fail before the
                    // comparison.
                    if (condition.DataValueType == RuleDataValue.AverageProfile || condition.DataValueType == RuleDataValue.MinProfile || condition.DataValueType == RuleDataValue.MaxProfile) {
                        if (numValue < 0)
                            return false;
                    }
                    // Equality allows a difference under 0.001, and less-than also accepts values
                    // up to 0.001 above the limit. With a limit of 5, the value 5.0005 passes
                    // both. Greater-than is strict, so 5 > 5 fails. Any condition type other than
                    // equal or less-than is handled as greater-than.
                    if (condition.ConditionType == RuleCondition.rcEqual) {
                        b = Math.Abs((double)numValue - dCmp) < 0.001;
                    } else if (condition.ConditionType == RuleCondition.rcLessThan) {
                        b = (numValue < dCmp + 0.001);
                    } else // actually rcGreaterThan
                    {
                        b = (numValue > dCmp);
                    }
                }
            }
            return b;
        }

        // calculates length of A - B clip to 0->length
        private double GetAB(double inter1, double inter2, double length) {
            // Returns the length between two depths after clipping both into 0..length, with the
            // second never below the first. For example, GetAB(-1, 4, 10) = 4 - 0 = 4, GetAB(8,
            // 12, 10) = 10 - 8 = 2, and GetAB(6, 3, 10) = 0 because dB stays at 6.
            double dA = 0.0;
            if (inter1 > 0) dA = inter1;
            if (dA > length) dA = length;

            double dB = dA;
            if (inter2 > dA) dB = inter2;
            if (dB > length) dB = length;

            return dB - dA;
        }

        /// <summary>
        /// Data types not listed in the switch return 0 rather than null, so ApplyCondition
        /// compares them as 0 instead of failing them.
        /// </summary>
        private double? GetNumericData(ILoadingRulesHoleData dataSource, RuleDataValue dataType, bool dryLoading) {
            double dMax;
            double dMin;
            double dAvg;

            switch (dataType) {
                case RuleDataValue.AvHoleBurden: return dataSource.Burden;
                case RuleDataValue.AvHoleSpacing: return dataSource.Spacing;
                case RuleDataValue.BackFill: return dataSource.Backfill; // AvPrillBackfill/MaxPrillBackfill were redefined into just Backfill
                case RuleDataValue.BenchHeight: return dataSource.Grade;
                case RuleDataValue.HoleAngle: return dataSource.Angle;
                case RuleDataValue.HoleArea: return dataSource.Burden * dataSource.Spacing;
                case RuleDataValue.HoleDiameter: return dataSource.Diameter;
                case RuleDataValue.Temperature: return dataSource.Temperature;
                case RuleDataValue.SpecificEnergy: return dataSource.SpecificEnergy;
                case RuleDataValue.HoleLength: return dataSource.Length;
                case RuleDataValue.HoleType: return dataSource.HoleType;
                case RuleDataValue.UnchargedCollar: return dataSource.UnchargedCollar;

                case RuleDataValue.InterceptA: return dataSource.GetIntercept(1);
                // Each Toe variant is the intercept minus the hole length; an intercept at 4 in a
                // hole 10 long gives -6.
                case RuleDataValue.InterceptAToe: return (dataSource.GetIntercept(1) - dataSource.Length);
                case RuleDataValue.InterceptB: return dataSource.GetIntercept(2);
                case RuleDataValue.InterceptBToe: return (dataSource.GetIntercept(2) - dataSource.Length);
                case RuleDataValue.InterceptC: return dataSource.GetIntercept(3);
                case RuleDataValue.InterceptCToe: return dataSource.GetIntercept(3) - dataSource.Length;
                case RuleDataValue.InterceptD: return dataSource.GetIntercept(4);
                case RuleDataValue.InterceptDToe: return dataSource.GetIntercept(4) - dataSource.Length;
                case RuleDataValue.InterceptE: return dataSource.GetIntercept(5);
                case RuleDataValue.InterceptEToe: return dataSource.GetIntercept(5) - dataSource.Length;
                case RuleDataValue.InterceptF: return dataSource.GetIntercept(6);
                case RuleDataValue.InterceptFToe: return dataSource.GetIntercept(6) - dataSource.Length;
                case RuleDataValue.InterceptG: return dataSource.GetIntercept(7);
                case RuleDataValue.InterceptGToe: return dataSource.GetIntercept(7) - dataSource.Length;
                case RuleDataValue.InterceptH: return dataSource.GetIntercept(8);
                case RuleDataValue.InterceptHToe: return dataSource.GetIntercept(8) - dataSource.Length;
                case RuleDataValue.InterceptI: return dataSource.GetIntercept(9);
                case RuleDataValue.InterceptIToe: return dataSource.GetIntercept(9) - dataSource.Length;
                case RuleDataValue.InterceptJ: return dataSource.GetIntercept(10);
                case RuleDataValue.InterceptJToe: return dataSource.GetIntercept(10) - dataSource.Length;
                case RuleDataValue.InterceptK: return dataSource.GetIntercept(11);
                case RuleDataValue.InterceptKToe: return dataSource.GetIntercept(11) - dataSource.Length;
                case RuleDataValue.InterceptL: return dataSource.GetIntercept(12);
                case RuleDataValue.InterceptLToe: return dataSource.GetIntercept(12) - dataSource.Length;

                // first intercept
                case RuleDataValue.FirstIntercept: return dataSource.GetFirstInterceptBelowCollar();
                // material type of most predominant segment in hole
                case RuleDataValue.MaterialType: return dataSource.MaterialType;

                // revrow and row numbers
                case RuleDataValue.RevRowNumber: return dataSource.RevRowNum;
                case RuleDataValue.RowNumber: return dataSource.RowNum;

                // SegLength1 runs from the collar (0) to intercept 1, SegLength2 to SegLength12
                // span consecutive intercepts, and SegLength13 runs from intercept 12 to the hole
                // length. GetAB clips each one.
                case RuleDataValue.SegLength1: return GetAB(0, dataSource.GetIntercept(1), dataSource.Length);
                case RuleDataValue.SegLength2: return GetAB(dataSource.GetIntercept(1), dataSource.GetIntercept(2), dataSource.Length);
                case RuleDataValue.SegLength3: return GetAB(dataSource.GetIntercept(2), dataSource.GetIntercept(3), dataSource.Length);
                case RuleDataValue.SegLength4: return GetAB(dataSource.GetIntercept(3), dataSource.GetIntercept(4), dataSource.Length);
                case RuleDataValue.SegLength5: return GetAB(dataSource.GetIntercept(4), dataSource.GetIntercept(5), dataSource.Length);
                case RuleDataValue.SegLength6: return GetAB(dataSource.GetIntercept(5), dataSource.GetIntercept(6), dataSource.Length);
                case RuleDataValue.SegLength7: return GetAB(dataSource.GetIntercept(6), dataSource.GetIntercept(7), dataSource.Length);
                case RuleDataValue.SegLength8: return GetAB(dataSource.GetIntercept(7), dataSource.GetIntercept(8), dataSource.Length);
                case RuleDataValue.SegLength9: return GetAB(dataSource.GetIntercept(8), dataSource.GetIntercept(9), dataSource.Length);
                case RuleDataValue.SegLength10: return GetAB(dataSource.GetIntercept(9), dataSource.GetIntercept(10), dataSource.Length);
                case RuleDataValue.SegLength11: return GetAB(dataSource.GetIntercept(10), dataSource.GetIntercept(11), dataSource.Length);
                case RuleDataValue.SegLength12: return GetAB(dataSource.GetIntercept(11), dataSource.GetIntercept(12), dataSource.Length);
                case RuleDataValue.SegLength13: return GetAB(dataSource.GetIntercept(12), dataSource.Length, dataSource.Length);

                // In the dry pass (dryLoading true), water column and wet side lengths read as 0,
                // which lets dry-hole rules match.
                case RuleDataValue.WaterColLength: if (dryLoading) return 0; else return dataSource.AmtWater;
                case RuleDataValue.WetSideLen: if (dryLoading) return 0; else return dataSource.WetSides;
                // Each profile case calls GetProfileStats for all three statistics and returns
                // only one of them.
                case RuleDataValue.MaxProfile: dataSource.GetProfileStats(out dMax, out dMin, out dAvg); return dMax;
                case RuleDataValue.MinProfile: dataSource.GetProfileStats(out dMax, out dMin, out dAvg); return dMin;
                case RuleDataValue.AverageProfile: dataSource.GetProfileStats(out dMax, out dMin, out dAvg); return dAvg;
                // available deck lengths
                case RuleDataValue.Deck1Len: return dataSource.GetDeckLength(0);
                // Each DeckNLen value maps to index N-1 of GetDeckLength, which counts from zero.
                case RuleDataValue.Deck2Len: return dataSource.GetDeckLength(1);
                case RuleDataValue.Deck3Len: return dataSource.GetDeckLength(2);
                case RuleDataValue.Deck4Len: return dataSource.GetDeckLength(3);
                case RuleDataValue.Deck5Len: return dataSource.GetDeckLength(4);
                case RuleDataValue.Deck6Len: return dataSource.GetDeckLength(5);
                case RuleDataValue.Deck7Len: return dataSource.GetDeckLength(6);
                case RuleDataValue.Deck8Len: return dataSource.GetDeckLength(7);
                default: return 0;
            }
        }

        /// <summary>
        /// Only HoleID has a string value here; every other type gives an empty string.
        /// </summary>
        private string GetStringData(ILoadingRulesHoleData dataSource, RuleDataValue dataType) {
            if (dataType == RuleDataValue.HoleID)
                return dataSource.HoleID;
            else return "";
        }

        /// <summary>
        /// Only IsWet has a boolean value here; every other type reads as false.
        /// </summary>
        private bool GetBoolData(ILoadingRulesHoleData dataSource, RuleDataValue dataType) {
            if (dataType == RuleDataValue.IsWet) return dataSource.IsWet;
            else return false;
        }

        #region IXmlSerializable Members

        /// <summary>
        /// No schema is supplied; ReadXml and WriteXml alone fix the XML layout.
        /// </summary>
        public XmlSchema GetSchema() {
            return null;
        }

        /// <summary>
        /// The reader is used as an XmlExtendedReader, because its named read methods are called
        /// directly. Values are read by name in the order WriteXml writes them, and MergeLikeDecks
        /// defaults to true when absent. Fields not read here, such as the low-burden GUID,
        /// ZeroDeckTol and the profile settings, keep their constructor values.
        /// </summary>
        public void ReadXml(XmlReader reader) {
            XmlExtendedReader xreader = reader as XmlExtendedReader;
            _DryBuffer = xreader.ReadDouble("DryBuffer");
            _UseAltBackfill = xreader.ReadBool("UseAltBackfill");
            _MergeDryLoading = xreader.ReadBool("MergeDryLoading");
            xreader.ReadList("Rules", _Rules);
            _BackfillRID = xreader.ReadString("BackfillRID");
            _AltBackfillRID = xreader.ReadString("AltBackfillRID");
            _MergeLikeDecks = xreader.ReadBool("MergeLikeDecks", true);
        }

        /// <summary>
        /// Writes the same seven values that ReadXml reads, in the same order.
        /// </summary>
        public void WriteXml(XmlWriter writer) {
            XmlExtendedWriter xwriter = writer as XmlExtendedWriter;
            xwriter.WriteValue("DryBuffer", _DryBuffer);
            xwriter.WriteValue("UseAltBackfill", _UseAltBackfill);
            xwriter.WriteValue("MergeDryLoading", _MergeDryLoading);
            xwriter.WriteList("Rules", _Rules);
            xwriter.WriteValue("BackfillRID", _BackfillRID);
            xwriter.WriteValue("AltBackfillRID", _AltBackfillRID);
            xwriter.WriteValue("MergeLikeDecks", _MergeLikeDecks);

            // Writing also seeds user preferences. When no default backfill GUID is stored yet and
            // this set has one, it becomes the default that later constructors pick up. The
            // alternate backfill GUID is handled the same way, and an existing preference value is
            // never overwritten.
            if (PreferenceMgr.UserData.asString(OldHoleLoadingRules.PREF_NODENAME + "/" + OldHoleLoadingRules.PREF_BACKFILL_RID, "") == "" && _BackfillRID != "") {
                PreferenceMgr.UserData.SetValue(OldHoleLoadingRules.PREF_NODENAME + "/" + OldHoleLoadingRules.PREF_BACKFILL_RID, _BackfillRID);
            }

            if (PreferenceMgr.UserData.asString(OldHoleLoadingRules.PREF_NODENAME + "/" + OldHoleLoadingRules.PREF_ALTBACKFILL_RID, "") == "" && _AltBackfillRID != "") {
                PreferenceMgr.UserData.SetValue(OldHoleLoadingRules.PREF_NODENAME + "/" + OldHoleLoadingRules.PREF_ALTBACKFILL_RID, _AltBackfillRID);
            }
        }

        #endregion

        #region ICloneable Members

        public object Clone() {
            // The new instance first takes its constructor defaults, then AssignData copies the
            // rules and the backfill, buffer and merge settings. Anything AssignData does not
            // copy, such as ZeroDeckTol, the low-burden GUID and the profile settings, comes from
            // the constructor rather than from this object.
            OldHoleLoadingRules newls = new OldHoleLoadingRules();
            newls.AssignData(this, AssignDataType.adtFinished);
            return newls;
        }

        #endregion

        #region IUndoDataObject Members

        /// <summary>
        /// Returns null and ignores assignments; this object exposes no item collection to the undo
        /// system.
        /// </summary>
        public IList Collection {
            get {
                return null;
            }
            set {
                // do nothing
            }
        }

        public void AssignData(object anObj, AssignDataType assignType) {
            // Any object that is not an OldHoleLoadingRules, including null, throws
            // ArgumentException. The assignType argument is not used.
            OldHoleLoadingRules rules = anObj as OldHoleLoadingRules;
            if (rules == null) {
                throw (new ArgumentException("Attempted AssignData from non HoleLoadingRules object"));
            }
            _BackfillRID = rules._BackfillRID;
            _AltBackfillRID = rules._AltBackfillRID;
            _DryBuffer = rules._DryBuffer;
            _UseAltBackfill = rules._UseAltBackfill;
            _MergeDryLoading = rules._MergeDryLoading;
            _MergeLikeDecks = rules._MergeLikeDecks;
            // The rules are deep-cloned, so later edits here do not reach the source's rules. The
            // list object is replaced rather than refilled.
            _Rules = CalnozaUtils.DeepCloneList(rules._Rules);
        }

        /// <summary>
        /// Link, Unlink, MarkEdit and Invalidate do nothing for this object.
        /// </summary>
        public void Link() {
            // do nothing
        }

        public void Unlink() {
            // do nothing
        }

        public void MarkEdit() {
            // do nothing
        }

        public void Invalidate(UndoOperationType uType) {
            // nothing here
        }

        /// <summary>
        /// Reports a fixed size of 1, whatever the number of rules.
        /// </summary>
        public int UndoSize() {
            return 1;
        }

        #endregion

        #region IModuleAppSettings Members

        /// <summary>
        /// Returns a new preferences page on every call; the name is not used.
        /// </summary>
        public IModuleAppSettingsPage CreateSettingsPage(string name) {
            return new ucLoadingRulesPrefs();
        }

        /// <summary>
        /// One page is offered only when the advanced loading rules feature is on, with this object
        /// as its data. Otherwise the array is empty. The fields of rv[0] are set directly on the
        /// array element.
        /// </summary>
        public ModuleAppSettingsItem[] GetSettingPageNames() {
            if (QuateLio.SPFeatures.AdvLoadingRules) {
                ModuleAppSettingsItem[] rv = new ModuleAppSettingsItem[1];
                rv[0].PageName = OPTION_PAGE_OLR;
                rv[0].DataContainer = this;
                return rv;
            }
            return new ModuleAppSettingsItem[0];
        }

        /// <summary>
        /// Passes the consumption object to each rule's loading in list order.
        /// </summary>
        public void UpdateConsumption(RMConsumption consumption) {
            foreach (HoleLoadingRule rule in _Rules) {
                rule.Loading.UpdateConsumption(consumption);
            }
        }


        #endregion

        #region ILoadingRules Members
        public void LoadFromStream(Stream s, RMSelectorMgr mgr) {
            // Registers the classes from this assembly and from the resource manager's assembly so
            // that ReadObjectValue can create the stored objects. Under the root LoadingRules it
            // reads the Resources object and then the Rules object, matching the order of
            // SaveToStream. The loaded resources are merged into mgr and the loaded rules are
            // relinked to mgr before AssignData copies them into this object.
            XmlExtendedReader reader = new XmlExtendedReader(s);
            reader.AddDefaultClasses(GetType().Assembly);
            reader.AddDefaultClasses(typeof(RMResourceMgr).Assembly);
            reader.XmlRootName = "LoadingRules";
            reader.BeginDoc();
            RMSelectorMgr lm = (RMSelectorMgr)reader.ReadObjectValue("Resources");
            OldHoleLoadingRules r1 = (OldHoleLoadingRules)reader.ReadObjectValue("Rules");
            reader.EndDoc();
            lm.Pack(); // pack the resources to munge them to new GUID indexes
            mgr.MergeSelectorsAndResources(lm);
            r1.SetNewManager(mgr);
            AssignData(r1, AssignDataType.adtFinished);
        }

        public void SaveToStream(Stream s, RMSelectorMgr mgr) {
            // Writes UTF-8 XML with the root LoadingRules: the resource manager first and this
            // rule set second, the order LoadFromStream expects. The stream is flushed but left
            // open; SaveToFile closes it.
            XmlExtendedWriter writer = new XmlExtendedWriter(s, Encoding.UTF8);
            writer.XmlRootName = "LoadingRules";
            writer.Description = "Hole loading rules";
            writer.BeginDoc();
            writer.WriteValue("Resources", mgr);
            writer.WriteValue("Rules", this);
            writer.EndDoc();
            writer.Flush();
        }
        #endregion

        // fix up demarcation domain labels
        public void RelabelDomains(int nDomains) {
            // Only HoleType conditions are remapped. Calling this twice with the same nDomains
            // restores the original values, since nDomains + 1 - (nDomains + 1 - v) = v.
            foreach (HoleLoadingRule rule in _Rules) {
                foreach (HoleLoadingRuleTest test in rule.Conditions) {
                    if (test.DataValueType == RuleDataValue.HoleType) {
                        // Convert.ToInt32 throws on non-numeric text. Values 1 to nDomains are
                        // mirrored. For example, with 5 domains, 2 becomes 4. Values of 0 or less,
                        // or above nDomains, stay unchanged.
                        int val = Convert.ToInt32(test.Value);
                        if (val > 0 && val <= nDomains) {
                            test.Value = Convert.ToString(nDomains + 1 - val);
                        }
                    }
                }
            }
        }
    }
}
