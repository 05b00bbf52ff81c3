using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;
using Calnoza.Utils.IO;
using static QuateLio.UndoManager;

namespace Galmevo.RMLibrary
{
    /// <summary>
    /// The products of a blast, and the catalogue of its site (or country) that new products are
    /// taken from. A product is known by its GRID (see BaseResource.GetGRID). Asking for a
    /// catalogue product the blast does not hold yet adds a copy of it to the blast. The blast's
    /// products are written with it; the catalogue is reloaded from the site's cache instead.
    /// </summary>
    [XSerializable]
    public class RMResourceMgr : IXmlSerializable, IEnumerable<BaseResource>
    {
        /// <summary>Preference node of the resource settings</summary>
        public const string PREF_NODENAME = "RMLibrary";

        protected List<BaseResource> _Resources = new List<BaseResource>();
        private readonly List<BaseResource> _SiteResources = new List<BaseResource>();
        private bool _UseCountryResources;

        public RMResourceMgr()
        {
            AddFixedResources();
        }

        #region Properties
        public int Count { get { return _Resources.Count; } }

        /// <summary>
        /// The catalogue comes from the country's product list rather than from a site's.
        /// </summary>
        public bool UseCountryResources
        {
            get { return _UseCountryResources; }
            set { _UseCountryResources = value; }
        }
        #endregion

        #region Blast products
        public IEnumerator<BaseResource> GetEnumerator() { return _Resources.GetEnumerator(); }
        IEnumerator IEnumerable.GetEnumerator() { return _Resources.GetEnumerator(); }

        /// <summary>
        /// Adds the product unless one of its GRID is held already; returns the one held.
        /// </summary>
        public BaseResource AddResource(BaseResource res)
        {
            BaseResource held = FindGRID(_Resources, res.GetGRID());
            if (held != null)
                return held;
            _Resources.Add(res);
            return res;
        }

        public bool ContainsGRID(string grid)
        {
            return FindGRID(_Resources, grid) != null;
        }

        /// <summary>
        /// True when the blast or its catalogue knows the product.
        /// </summary>
        public bool CheckResource(string grid)
        {
            return !string.IsNullOrEmpty(grid) && (ContainsGRID(grid) || FindGRID(SiteResources(), grid) != null);
        }

        /// <summary>
        /// The blast's product of the GRID; a catalogue product is copied into the blast first.
        /// Null when neither knows it.
        /// </summary>
        public BaseResource GetResource(string grid)
        {
            if (string.IsNullOrEmpty(grid))
                return null;
            BaseResource res = FindGRID(_Resources, grid);
            if (res != null)
                return res;
            BaseResource site = FindGRID(SiteResources(), grid);
            if (site == null)
                return null;
            res = (BaseResource)site.Clone();
            _Resources.Add(res);
            return res;
        }

        /// <summary>
        /// The blast's product matching a product of another set of resources (null for null).
        /// </summary>
        public BaseResource GetResource(BaseResource res)
        {
            if (res == null)
                return null;
            return GetResource(res.GetGRID()) ?? AddResource(res);
        }

        /// <summary>
        /// The product with the resource id, either its own or the older id a catalogue product
        /// replaces (CosmosRID, where '*' stands for any source).
        /// </summary>
        public BaseResource GetResourceFromRID(string rid)
        {
            if (string.IsNullOrEmpty(rid))
                return null;
            BaseResource res = _Resources.FirstOrDefault(x => x.GetRID() == rid || RIDMatches(x.CosmosRID, rid));
            if (res != null)
                return res;
            BaseResource site = SiteResources().FirstOrDefault(x => x.GetRID() == rid || RIDMatches(x.CosmosRID, rid));
            return site == null ? null : GetResource(site.GetGRID());
        }

        public BaseResource GetResourceByRID(string rid)
        {
            return GetResourceFromRID(rid);
        }

        public bool ContainsRID(string rid)
        {
            return !string.IsNullOrEmpty(rid) &&
                (_Resources.Concat(SiteResources()).Any(x => x.GetRID() == rid || RIDMatches(x.CosmosRID, rid)));
        }

        /// <summary>
        /// The air the blast fills empty decks with.
        /// </summary>
        public ExplResource GetAirResource()
        {
            return (ExplResource)GetResource(ExplResource.GRID_AIR);
        }

        /// <summary>
        /// Drops the products nothing refers to (Usage 0), except the built-in ones and those
        /// entered by hand.
        /// </summary>
        public virtual void Pack()
        {
            _Resources.RemoveAll(x => x.Usage <= 0 && !x.FixedProduct() && !(x is CustomResource) && !(x is ExtraResource));
        }

        /// <summary>
        /// Adds the products of another set of resources that this one does not hold.
        /// </summary>
        public void MergeResources(RMResourceMgr other)
        {
            if (other == null)
                return;
            foreach (BaseResource res in other._Resources)
                AddResource(res);
        }

        /// <summary>
        /// Refreshes the blast's products from the catalogue products of the same GRID, keeping
        /// their use counts.
        /// </summary>
        public virtual void UpdateResources()
        {
            foreach (BaseResource res in _Resources)
            {
                BaseResource site = FindGRID(SiteResources(), res.GetGRID());
                if (site != null && site.GetType() == res.GetType())
                {
                    int usage = res.Usage;
                    bool disabled = res.Disabled;
                    res.AssignData(site, AssignDataType.Standard);
                    res.Usage = usage;
                    res.Disabled = disabled;
                }
            }
        }

        /// <summary>
        /// The catalogue products the blast holds but the catalogue no longer offers, for the user
        /// to replace.
        /// </summary>
        public virtual void FindProductSubstitutions(RMProductSubstitutions substitutions)
        {
            substitutions.ResourceMgr = this;
            foreach (BaseResource res in _Resources)
            {
                if ((res is ExplResource || res is ISResource) && !res.FixedProduct() && !res.IsValidCosmos)
                    substitutions.AddResource(res);
            }
        }
        #endregion

        #region Catalogue
        /// <summary>
        /// The catalogue products on offer (those the catalogue deleted are left out).
        /// </summary>
        public IEnumerable<BaseResource> SiteResources()
        {
            return _SiteResources.Where(x => !x.IsDeleted);
        }

        public void AddSiteResource(BaseResource res)
        {
            _SiteResources.Add(res);
        }

        public void ClearSiteResources()
        {
            _SiteResources.Clear();
        }

        public bool ContainsSiteProductGRID(string grid)
        {
            return FindGRID(_SiteResources, grid) != null;
        }

        public BaseResource GetSiteResource(string grid)
        {
            return FindGRID(_SiteResources, grid);
        }

        /// <summary>
        /// True once a catalogue has been loaded.
        /// </summary>
        public bool ContainsBMSResources()
        {
            return _SiteResources.Count > 0;
        }

        /// <summary>
        /// Gives the catalogue the built-in stemming when it offers none.
        /// </summary>
        public void EnsureSiteStemmingExists()
        {
            if (_SiteResources.OfType<ExplResource>().Any(x => x.Stemming && !x.Packaged && x.Density > 0 && !x.IsDeleted))
                return;
            BaseResource stemming = (BaseResource)FindGRID(_Resources, ExplResource.GRID_STEMMING).Clone();
            stemming.SiteName = _SiteResources.Count > 0 ? _SiteResources[0].SiteName : BaseResource.DEFAULT_SITE;
            stemming.SiteGuid = _SiteResources.Count > 0 ? _SiteResources[0].SiteGuid : null;
            _SiteResources.Add(stemming);
        }

        /// <summary>
        /// Products the user disabled in the blast stay disabled in a reloaded catalogue.
        /// </summary>
        public void ApplyExclusions()
        {
            foreach (BaseResource site in _SiteResources)
            {
                BaseResource res = FindGRID(_Resources, site.GetGRID());
                if (res != null && res.Disabled)
                    site.Disabled = true;
            }
        }
        #endregion

        #region Helpers
        /// <summary>
        /// The catalogue's older resource id with its source (second part) replaced by '*', so it
        /// matches the product whatever source an older file gave it.
        /// </summary>
        public static string WildRIDSource(string reference)
        {
            if (string.IsNullOrWhiteSpace(reference))
                return null;
            string[] parts = reference.Trim().Split(',');
            if (parts.Length > 2)
                parts[1] = "*";
            return string.Join(",", parts);
        }

        /// <summary>
        /// True when the id, where a part "*" matches any, names the resource id.
        /// </summary>
        public static bool RIDMatches(string pattern, string rid)
        {
            if (string.IsNullOrEmpty(pattern) || string.IsNullOrEmpty(rid))
                return false;
            string[] p = pattern.Split(','), r = rid.Split(',');
            if (p.Length != r.Length)
                return false;
            for (int i = 0; i < p.Length; i++)
                if (p[i] != "*" && !string.Equals(p[i], r[i], StringComparison.OrdinalIgnoreCase))
                    return false;
            return true;
        }

        private static BaseResource FindGRID(IEnumerable<BaseResource> list, string grid)
        {
            return string.IsNullOrEmpty(grid) ? null : list.FirstOrDefault(x => x.GetGRID() == grid);
        }

        /// <summary>
        /// The built-in air, stemming, backfill and cord primed that every blast holds.
        /// </summary>
        private void AddFixedResources()
        {
            if (!ContainsGRID(ExplResource.GRID_AIR))
                _Resources.Add(new ExplResource { Name = Properties.StrResources.stAir, Abbrev = Properties.StrResources.stAir,
                    PackName = Properties.StrResources.stAir, CosmosID = new Guid(ExplResource.GRID_AIR), Stemming = true, WetProduct = true, SiteName = BaseResource.DEFAULT_SITE });
            if (!ContainsGRID(ExplResource.GRID_STEMMING))
                _Resources.Add(new ExplResource { Name = Properties.StrResources.stStemming, Abbrev = Properties.StrResources.stStemming,
                    PackName = Properties.StrResources.stStemming, CosmosID = new Guid(ExplResource.GRID_STEMMING), Stemming = true, Density = 2.5, WetProduct = true, SiteName = BaseResource.DEFAULT_SITE });
            if (!ContainsGRID(ExplResource.GRID_BACKFILL))
                _Resources.Add(new ExplResource { Name = Properties.StrResources.stBackfill, Abbrev = Properties.StrResources.stBackfill,
                    PackName = Properties.StrResources.stBackfill, CosmosID = new Guid(ExplResource.GRID_BACKFILL), Stemming = true, Density = 1.8, WetProduct = true, SiteName = BaseResource.DEFAULT_SITE });
            if (!ContainsGRID(ISResource.GRID_CORDPRIMED))
                _Resources.Add(new ISResource { Name = Properties.StrResources.stCordPrimed, Abbrev = Properties.StrResources.stCordPrimed,
                    PackName = ISResource.RID_CORDPRIMED, CosmosID = new Guid(ISResource.GRID_CORDPRIMED), TieType = 0, SiteName = BaseResource.DEFAULT_SITE });
        }

        /// <summary>
        /// A small set of generic products for designing without a site catalogue: bulk and
        /// packaged explosive, a booster, in-hole detonators in three lengths, surface connectors,
        /// cord, harness wire and drills.
        /// </summary>
        public void AddTestResources()
        {
            AddResource(new ExplResource { Name = "ANFO", Abbrev = "ANFO", PackName = "ANFO", Source = "TEST", Density = 0.85, EffEnergy = 100, IsCosmosProduct = false });
            AddResource(new ExplResource { Name = "Emulsion", Abbrev = "EML", PackName = "Emulsion", Source = "TEST", Density = 1.15, EffEnergy = 90, WetProduct = true, IsCosmosProduct = false });
            AddResource(new ExplResource { Name = "Packaged emulsion", Abbrev = "PKE", PackName = "Packaged emulsion 32x200", Source = "TEST", Density = 1.2, EffEnergy = 90,
                Packaged = true, Decoupled = true, PackDiam = 32, PackLen = 200, PackWght = 0.2, WetProduct = true, IsCosmosProduct = false });
            AddResource(new ExplResource { Name = "Booster 400g", Abbrev = "B400", PackName = "Booster 400g", Source = "TEST", Density = 1.6, Primer = true,
                PackDiam = 55, PackLen = 110, PackWght = 0.4, WetProduct = true, IsCosmosProduct = false });
            foreach (double length in new[] { 6.0, 9.0, 12.0 })
                AddResource(new ISResource { Name = "In-hole detonator", Abbrev = "IHD", PackName = string.Format("In-hole detonator 500ms {0}m", length), Source = "TEST",
                    TieType = ISShockTube.TieTypeSignalTube, DelayNum = "20", Nom1 = 500, Mean1 = 500, Std1 = 5, PropDel = 0.5, PropCV = 1, UnitLength = length, CompLength = 1, ExpWt = 0.0015, IsCosmosProduct = false });
            foreach (double delay in new[] { 17.0, 42.0 })
                AddResource(new ISResource { Name = "Surface connector", Abbrev = string.Format("SC{0:F0}", delay), PackName = string.Format("Surface connector {0:F0}ms", delay), Source = "TEST",
                    TieType = ISShockTube.TieTypeSignalTube, SurfaceOnly = true, Nom1 = delay, Mean1 = delay, Std1 = delay * 0.05, UnitLength = 4.9, CompLength = 1, IsCosmosProduct = false });
            AddResource(new ISResource { Name = "Detonating cord", Abbrev = "DC10", PackName = "Detonating cord 10g", Source = "TEST", TieType = ISShockTube.TieTypeDetCord,
                Cordwt = 10, PropDel = 0.15, PropCV = 1, UnitLength = 500, IsCosmosProduct = false });
            AddResource(new ISResource { Name = "Harness wire", Abbrev = "HW", PackName = "Harness wire", Source = "TEST", TieType = ISShockTube.TieTypeMultiple,
                SurfaceOnly = true, UnitLength = 300, IsCosmosProduct = false });
            AddResource(new DrillResource { Name = "Drill 89mm", Abbrev = "D89", Source = "TEST", Diameter = 89, IsCosmosProduct = false });
            AddResource(new DrillResource { Name = "Drill 102mm", Abbrev = "D102", Source = "TEST", Diameter = 102, IsCosmosProduct = false });
        }
        #endregion

        #region XML
        public XmlSchema GetSchema()
        {
            return null;
        }

        public virtual void ReadXml(XmlReader reader)
        {
            XmlExtendedReader r = reader as XmlExtendedReader;
            _UseCountryResources = r.ReadBool("UseCountryResources", false);
            r.ReadList("Resources", _Resources);
            AddFixedResources();
        }

        public virtual void WriteXml(XmlWriter writer)
        {
            XmlExtendedWriter w = writer as XmlExtendedWriter;
            w.WriteValue("UseCountryResources", _UseCountryResources);
            w.WriteList("Resources", _Resources);
        }
        #endregion
    }
}
