using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Galmevo.CommonDesign;
using Galmevo.EVLibrary;
using Galmevo.RMLibrary;
using Galmevo.SPReporting;
using Galmevo.SPUground.Calculations;
using Galmevo.SPUground.Cosmos.XApi;
using Galmevo.SPReporting.Classes;
using Galmevo.SPUground.CountryResources;
using Galmevo.SPUground.Entities;
using Calnoza.Utils;
using QuateLio;
using static Galmevo.CommonDesign.CDDefinitions;

namespace Galmevo.SPUground.Classes
{
    /// <summary>
    /// The underground blast project: its entity lists, headers, settings, resources and calculations. The other
    /// pieces of the class hold its jobs; this one makes a new project or opens one from a file.
    /// </summary>
    public partial class SPUGBlast
    {
        public const string DEFAULT_EXTENSION_WITHDOT = ".spu";
        public const int ALL_HORIZONS_MASK = -1;

        // HOLES and CONNECTION POINTS
        readonly C5.HashedArrayList<BaseNode> _Nodes = new C5.HashedArrayList<BaseNode>();
        readonly List<BaseTie> _Ties = new List<BaseTie>();
        readonly List<BaseLeadin> _Leadins = new List<BaseLeadin>();
        readonly C5.HashedArrayList<SPUGBasePlane> _Rings = new C5.HashedArrayList<SPUGBasePlane>();
        readonly List<SPUGPlanClass> _Plans = new List<SPUGPlanClass>();
        readonly List<DrillDirectionArrow> _DrillDirectionArrows = new List<DrillDirectionArrow>();
        readonly List<SPUGGroup> _Groups = new List<SPUGGroup>();
        readonly List<SPUGLogger> _Loggers = new List<SPUGLogger>();
        SPUGRingManager _RingManager;

        readonly DataFileMgr _DataFileMgr;
        FileHeader _FileHeader = new FileHeader();
        Attachments _FileAttachments = new Attachments();
        BlastHeader _BlastHeader = new BlastHeader();
        RMSelectorMgr _RMSelectorMgr = new RMSelectorMgr();
        RMPickListMgr _PickListMgr;
        DefaultValues _Defaults = new DefaultValues();
        DesignData _DesignData = new DesignData();
        SPUGUserSettings _UserSettings = new SPUGUserSettings();
        SPHoleVisibility _HoleVisibilityMgr = new SPHoleVisibility();
        SPEBSFieldReport _EBSFieldReport = new SPEBSFieldReport();
        SPUGBlastOutcomes _BlastOutcomes = new SPUGBlastOutcomes();
        EVOpenGLControlState _BlastOrientation;
        int _HorizonCalculationMask = ALL_HORIZONS_MASK;

        readonly SPConsumptionCalc _ConsumptionCalc = new SPConsumptionCalc();
        readonly SPISTimingCalc _TimingCalc = new SPISTimingCalc();

        // Report data made for a reporting session (see ClearCachedData)
        RPTHeader _ReportData;
        ReportDataCollection _ReportImages;
        ReportDataCollection _HoleSummaryData;
        ReportDataCollection _DeckLoadingData;
        ReportDataCollection _ConsumptionData;
        ReportDataCollection _BlastSummaryData;

        /// <summary>Hole properties asked once for the holes a logger upload adds (see AddExtraIkonHole).</summary>
        SPUGHoleDesignData NewHoleType;

        /// <summary>A new, empty project.</summary>
        public SPUGBlast() : this(null)
        {
        }

        /// <summary>
        /// Opens the project file when a name is given (a project or a recovery .tmp), else makes a new project.
        /// The project becomes the current blast context.
        /// </summary>
        public SPUGBlast(string filename)
        {
            _DataFileMgr = new DataFileMgr(DataFileSave, () => IsDirty = false) { Filename = filename ?? "" };
            _PickListMgr = new RMPickListMgr(_RMSelectorMgr);
            CheckForSiteResources = _RMSelectorMgr.ContainsSiteProductGRID;
            _RingManager = new SPUGRingManager(this);
            _Groups.Add(_RingManager.RootGroup);
            UIDefaults = new UIDefaultValues();
            TimeSequenceMgr = new TimeSequenceMgr(this);

            BlastContext.Context = this;
            AttachCalculation(_ConsumptionCalc);
            AttachCalculation(_TimingCalc);
            AttachCalculation(TimeSequenceMgr);

            if (string.IsNullOrEmpty(filename))
            {
                SetupLoggers();
                AfterLoading(true);
            }
            else
                ReadFile(true);
            IsDirty = false;
        }

        #region Properties

        public C5.HashedArrayList<BaseNode> Nodes => _Nodes;
        public List<BaseTie> Ties => _Ties;
        public List<BaseLeadin> Leadins => _Leadins;
        public C5.HashedArrayList<SPUGBasePlane> Rings => _Rings;
        public List<SPUGPlanClass> Plans => _Plans;
        public List<SPUGLogger> Loggers => _Loggers;
        public SPUGRingManager RingManager => _RingManager;
        public SPUGGroup RootGroup => _RingManager.RootGroup;
        public IList<SPUGGroup> GroupCollection => _Groups;

        public DataFileMgr DataFileMgr => _DataFileMgr;
        public FileHeader FileHeader => _FileHeader;
        public BlastHeader BlastHeader => _BlastHeader;
        public Attachments FileAttachments => _FileAttachments;
        public DefaultValues SPDefaultValues => _Defaults;
        public DesignData SPDesignData => _DesignData;
        public SPUGUserSettings UserSettings => _UserSettings;
        public SPHoleVisibility HoleVisibilityMgr => _HoleVisibilityMgr;
        public SPEBSFieldReport EBSFieldReport => _EBSFieldReport;
        public SPUGBlastOutcomes BlastOutcomes => _BlastOutcomes;
        public OldHoleLoadingRules OldLoadingRules => (OldHoleLoadingRules)_DesignData.LoadingRules;
        public UIDefaultValues UIDefaults { get; private set; }

        /// <summary>Orders the rings in firing sequence.</summary>
        public TimeSequenceMgr TimeSequenceMgr { get; private set; }

        /// <summary>The quantities of each product, kept up to date by the consumption calculation.</summary>
        public RMConsumption Consumption => _ConsumptionCalc.Result;

        /// <summary>The ring (or plane) being worked on in the ring view; holes of other rings may be hidden.</summary>
        public SPUGBasePlane FocussedRing { get; set; }
        public SPUGPlanClass FocussedPlan { get; set; }
        public bool ShowCurrentRingOnly { get; set; }
        /// <summary>Time window (ms) in which firings count as overlapping.</summary>
        public double OverlapWindow { get; set; } = 8.0;

        IBlastHeaderContext IBlastContext.BlastHeader => _BlastHeader;
        IBaseDesignContext IBlastContext.BaseDesignData => _DesignData;
        ISPDesignContext IBlastContext.SPDesignData => _DesignData;
        IDefaultsContext IBlastContext.SPDefaultValues => _Defaults;
        IAttachmentsContext IBlastContext.FileAttachments => _FileAttachments;
        IFileHeader IBlastContext.FileHeader => _FileHeader;

        public int HorizonCalculationMask
        {
            get { return _HorizonCalculationMask; }
            set { _HorizonCalculationMask = value; }
        }

        public double HoleTargetRadius { get; set; }
        public double VisualiseToTime { get; set; }
        public double ZDirection => UnitsMgr.ZDirection;
        public string[] HoleTypeNames => _DesignData.HoleDefaults.HoleTypes.Select(x => x.Name).ToArray();

        public string SiteName => _BlastHeader.SiteName;
        public Guid? SiteCosmosId => _BlastHeader.SiteId;
        public bool UseCountryProducts => _RMSelectorMgr.UseCountryResources;
        public CheckForSiteResourceHandler CheckForSiteResources { get; set; }

        #endregion

        #region Entity collections

        /// <summary>
        /// Every entity of the project: those of the base owner (survey lines, points, ...) and the blast's own lists.
        /// </summary>
        public override IEnumerable<IEntity> Entities()
        {
            foreach (IEntity entity in base.Entities())
                yield return entity;
            foreach (BaseNode node in _Nodes)
                yield return node;
            foreach (BaseTie tie in _Ties)
                yield return tie;
            foreach (BaseLeadin leadin in _Leadins)
                yield return leadin;
            foreach (SPUGBasePlane ring in _Rings)
                yield return ring;
            foreach (SPUGPlanClass plan in _Plans)
                yield return plan;
            foreach (DrillDirectionArrow arrow in _DrillDirectionArrows)
                yield return arrow;
        }

        /// <summary>The list an entity is kept in while it is in the project.</summary>
        public override IList GetCollection(BaseEntity entity)
        {
            switch (entity)
            {
                case BaseNode _: return _Nodes;
                case BaseTie _: return _Ties;
                case BaseLeadin _: return _Leadins;
                case SPUGBasePlane _: return _Rings;
                case SPUGPlanClass _: return _Plans;
                case DrillDirectionArrow _: return _DrillDirectionArrows;
                default: return base.GetCollection(entity);
            }
        }

        public override void AddEntity(IEntity entity, bool silent = false)
        {
            // A ring with no group goes under the root group.
            if (entity is SPUGBasePlane ring && ring.ElementGroup == null)
                ring.ElementGroup = _RingManager.RootGroup;
            base.AddEntity(entity, silent);
        }

        public override bool Contains(BaseEntity entity)
        {
            IList collection = GetCollection(entity);
            return collection != null && collection.Contains(entity);
        }

        public override int GetCount()
        {
            return base.GetCount() + _Nodes.Count + _Ties.Count + _Leadins.Count + _Rings.Count + _Plans.Count + _DrillDirectionArrows.Count;
        }

        #endregion

        #region Loggers

        /// <summary>
        /// Makes sure there is a logger for each number the blaster supports, of the logger model in the defaults.
        /// Returns true when a logger was added.
        /// </summary>
        public bool SetupLoggers()
        {
            bool changed = false;
            for (int id = 1; id <= _Defaults.MaxEBSSupportedLoggers(); id++)
            {
                if (_Loggers.Any(x => x.ID == id))
                    continue;
                _Loggers.Add(new SPUGLogger(this) { ID = id, LoggerType = _Defaults.EBSLoggerModel });
                changed = true;
            }
            foreach (SPUGLogger logger in _Loggers)
                logger.Blast = this;
            return changed;
        }

        /// <summary>
        /// The hole ID as the logger keeps it: the text after the ring name ("R1/12" gives "12").
        /// </summary>
        public static string IkonHoleId(string fullHoleID)
        {
            if (fullHoleID == null)
                return "";
            int sep = fullHoleID.LastIndexOf('/');
            return sep < 0 ? fullHoleID : fullHoleID.Substring(sep + 1);
        }

        #endregion

        #region Holes

        /// <summary>
        /// The holes (of restrictedSet when given, else all) that pass the test, in the project's hole order.
        /// </summary>
        List<BaseHole> FindMatchingHoles(Func<BaseHole, bool> test, IEnumerable<BaseHole> restrictedSet = null, bool visibleOnly = false)
        {
            HashSet<BaseHole> restricted = restrictedSet == null ? null : new HashSet<BaseHole>(restrictedSet);
            return Holes().Where(x => restricted == null || restricted.Contains(x))
                          .Where(x => !visibleOnly || x.IsVisible())
                          .Where(test).ToList();
        }

        List<BaseHole> FindEmptyHoles(IEnumerable<BaseHole> restrictedSet = null, bool visibleOnly = false)
        {
            return FindMatchingHoles(x => !x.IsLoaded(), restrictedSet, visibleOnly);
        }

        List<BaseHole> FindHolesWithChargingData(IEnumerable<BaseHole> restrictedSet = null, bool visibleOnly = false)
        {
            return FindMatchingHoles(x => x.HasActualChargingData(), restrictedSet, visibleOnly);
        }

        List<BaseHole> FindMisfiredHoles(IEnumerable<BaseHole> restrictedSet = null, bool visibleOnly = false)
        {
            return FindMatchingHoles(x => x.ContainsMisfire(), restrictedSet, visibleOnly);
        }

        public Dictionary<CountHoleTypes, int> CountHoles()
        {
            return CountHoles(_Nodes);
        }

        /// <summary>
        /// Counts of the given nodes for the quantities and firing summaries. Each count stands under the names its
        /// lists use (e.g. the number of holes is nHoles, Total, TotalInHoleEvent and HolesCount).
        /// </summary>
        public Dictionary<CountHoleTypes, int> CountHoles(IEnumerable<BaseNode> nodes)
        {
            List<BaseNode> list = nodes.ToList();
            List<BaseHole> holes = list.OfType<BaseHole>().ToList();
            HashSet<BaseNode> onLeadin = new HashSet<BaseNode>();
            HashSet<BaseNode> onLogger = new HashSet<BaseNode>();
            foreach (SPUGIkonLeadin leadin in _Leadins.OfType<SPUGIkonLeadin>().Where(x => x.Node != null))
            {
                foreach (BaseNode node in leadin.HarnessNodes())
                {
                    onLeadin.Add(node);
                    if (leadin.Logger != null)
                        onLogger.Add(node);
                }
            }

            int all = holes.Count;
            // Blast holes carry explosive in their design; full ones have been charged with it.
            int blasted = holes.Count(x => x.Loading.ExplosiveWeight > 0 || x.IsLoaded());
            int full = holes.Count(x => x.IsLoaded());
            int ebs = holes.Count(x => x.ContainsEBS());
            int dummy = list.Count(x => !(x is BaseHole));
            int misfire = holes.Count(x => x.ContainsMisfire());
            int notFiring = holes.Count(x => x.IsLoaded() && !x.HasFiringEvent());
            int notConnected = holes.Count(x => !x.ContainsEBS() && x.ForwardTies.Count == 0 && x.BackwardTies.Count == 0);
            int noLeadin = holes.Count(x => x.ContainsEBS() && !onLeadin.Contains(x));
            int noLogger = holes.Count(x => x.ContainsEBS() && onLeadin.Contains(x) && !onLogger.Contains(x));
            int surfNoLog = list.Count(x => !(x is BaseHole) && x.ContainsEBS() && !onLogger.Contains(x));
            int blocked = holes.Count(x => (x.LoggingException & BaseHole.LoggingExceptionErrors.Blocked) != 0);
            int derricked = holes.Count(x => (x.LoggingException & BaseHole.LoggingExceptionErrors.MissedHole) != 0);
            int duplicates = holes.GroupBy(x => x.FullHoleID).Where(g => g.Count() > 1).Sum(g => g.Count());

            return new Dictionary<CountHoleTypes, int>
            {
                [CountHoleTypes.nHoles] = all, [CountHoleTypes.Total] = all,
                [CountHoleTypes.TotalInHoleEvent] = all, [CountHoleTypes.HolesCount] = all,
                [CountHoleTypes.nBlast] = blasted, [CountHoleTypes.Blasted] = blasted,
                [CountHoleTypes.TotalBlastHole] = blasted, [CountHoleTypes.BlastCount] = blasted,
                [CountHoleTypes.nCharged] = full, [CountHoleTypes.Full] = full,
                [CountHoleTypes.nIkon] = ebs, [CountHoleTypes.TotalIkon] = ebs,
                [CountHoleTypes.nDummy] = dummy, [CountHoleTypes.Dummy] = dummy,
                [CountHoleTypes.TotalDummy] = dummy, [CountHoleTypes.DummyCount] = dummy,
                [CountHoleTypes.Misfire] = misfire, [CountHoleTypes.MissedCount] = misfire,
                [CountHoleTypes.nNotFire] = notFiring, [CountHoleTypes.TotalNotFiring] = notFiring,
                [CountHoleTypes.NotFiringCount] = notFiring,
                [CountHoleTypes.nNotConn] = notConnected, [CountHoleTypes.Unconnected] = notConnected,
                [CountHoleTypes.TotalNotConnected] = notConnected, [CountHoleTypes.NotConnectedCount] = notConnected,
                [CountHoleTypes.nNoLeadin] = noLeadin, [CountHoleTypes.TotalNoLeadin] = noLeadin,
                [CountHoleTypes.NoLeadinCount] = noLeadin,
                [CountHoleTypes.nNoLogger] = noLogger, [CountHoleTypes.TotalNoLogger] = noLogger,
                [CountHoleTypes.NoLoggerCount] = noLogger,
                [CountHoleTypes.nEBSSurfNoLog] = surfNoLog,
                [CountHoleTypes.BlockedHoles] = blocked,
                [CountHoleTypes.DerrickedHoles] = derricked,
                [CountHoleTypes.DuplicateHoles] = duplicates
            };
        }

        #endregion

        #region Resources

        /// <summary>Product lengths of every node, tie and lead-in follow the current products.</summary>
        public void UpdateProductLengths()
        {
            foreach (BaseNode node in _Nodes)
                node.UpdateProductLength();
            foreach (BaseTie tie in _Ties)
                tie.UpdateProductLength();
            Invalidate(SPInvalidationSet.INVLD_QUANTITIES);
            Invalidate(SPInvalidationSet.INVLD_TIMING);
        }

        /// <summary>
        /// Loads the country's products from the local cache into the project's resources (when the project uses
        /// country products); the problems found are added to problems when given.
        /// </summary>
        public bool LoadCountryResources(List<string> problems, bool silent)
        {
            int count = 0;
            string environment = null;
            return CosmosProductMgr.LoadCountryProductsFromCache(CountrySupport.CountryCode, _RMSelectorMgr, problems ?? new List<string>(), ref count, ref environment);
        }

        #endregion
    }
}
