using System.Collections.Generic;
using System.Linq;
using Calnoza.Utils.IO;
using Galmevo.RMLibrary.Classes;

namespace Galmevo.RMLibrary
{
    /// <summary>
    /// A product a blast uses that its catalogue does not offer, and the catalogue product chosen
    /// to replace it (NewProductGRID; empty while unresolved).
    /// </summary>
    public class RMProductSubstitution
    {
        public RMProductSubstitution(BaseResource oldProduct)
        {
            OldProduct = oldProduct;
            OldProductGRID = oldProduct.GetGRID();
            NewProductGRID = "";
            Category = CategoryOf(oldProduct);
        }

        public BaseResource OldProduct { get; private set; }
        public string OldProductGRID { get; private set; }
        public string NewProductGRID { get; set; }
        /// <summary>The kind of product a replacement is picked from</summary>
        public RMSubstitutionResource Category { get; private set; }
        public bool IsResolved { get { return !string.IsNullOrEmpty(NewProductGRID); } }

        /// <summary>
        /// Replaces the id when it is the old product's (ids of cord ties are replaced part by
        /// part).
        /// </summary>
        public void SwapGRID(ref string grid)
        {
            if (!IsResolved || string.IsNullOrEmpty(grid))
                return;
            if (grid == OldProductGRID)
                grid = NewProductGRID;
            else if (ISResource.GetCordRID(grid) != "")
            {
                string delay = ISResource.GetDelayRID(grid), cord = ISResource.GetCordRID(grid);
                grid = (delay == OldProductGRID ? NewProductGRID : delay) + ISResource.CORD_SEPARATOR + (cord == OldProductGRID ? NewProductGRID : cord);
            }
        }

        public static RMSubstitutionResource CategoryOf(BaseResource res)
        {
            if (res is ExplResource expl)
            {
                if (expl.IsAir()) return RMSubstitutionResource.Air;
                if (expl.Stemming) return expl.Packaged ? RMSubstitutionResource.Airbag : RMSubstitutionResource.Stemming;
                if (expl.Primer) return RMSubstitutionResource.Primer;
                return expl.Packaged ? RMSubstitutionResource.Packaged : RMSubstitutionResource.Bulk;
            }
            ISResource init = res as ISResource;
            switch (init?.TieType)
            {
                case ISShockTube.TieTypeSonicGold: return RMSubstitutionResource.CombinationDet;
                case ISShockTube.TieTypeDetCord: return RMSubstitutionResource.Cord;
                case ISShockTube.TieTypeMultiple: return RMSubstitutionResource.Harness;
                case ISShockTube.TieTypeSeconds: return RMSubstitutionResource.Msc;
                case ISShockTube.TieTypeDragon: return RMSubstitutionResource.DRX;
                case ISShockTube.TieTypeExternal:
                    return WirelessResources.ResourceIsWireless(init) ? RMSubstitutionResource.Webgen : RMSubstitutionResource.Ebs;
            }
            return init != null && init.SurfaceOnly ? RMSubstitutionResource.SurfaceSelector : RMSubstitutionResource.InholeSelector;
        }

        public override string ToString()
        {
            return OldProductGRID + " -> " + NewProductGRID;
        }
    }

    /// <summary>
    /// The products of a blast to be replaced by catalogue products, gathered from its resources,
    /// holes and loading rules, each once. A replacement is offered at once where the catalogue
    /// names the product it replaces (CosmosRID).
    /// </summary>
    public class RMProductSubstitutions
    {
        private readonly List<RMProductSubstitution> _Items = new List<RMProductSubstitution>();

        /// <summary>The resources whose catalogue the replacements come from</summary>
        public RMResourceMgr ResourceMgr { get; set; }
        public List<RMProductSubstitution> Items { get { return _Items; } }
        public int Count { get { return _Items.Count; } }

        public void AddResource(BaseResource res)
        {
            if (res == null || _Items.Any(x => x.OldProductGRID == res.GetGRID()))
                return;
            RMProductSubstitution sub = new RMProductSubstitution(res);
            BaseResource match = ResourceMgr?.SiteResources().FirstOrDefault(x => x.GetType() == res.GetType()
                && RMResourceMgr.RIDMatches(x.CosmosRID, res.GetRID()));
            if (match != null)
                sub.NewProductGRID = match.GetGRID();
            _Items.Add(sub);
        }

        /// <summary>True with the replacement when the product is to be replaced</summary>
        public bool ContainsKey(string grid, out string newGrid)
        {
            RMProductSubstitution sub = _Items.FirstOrDefault(x => x.IsResolved && x.OldProductGRID == grid);
            newGrid = sub?.NewProductGRID;
            return sub != null;
        }

        public List<RMProductSubstitution> GetCompletedSubstitutions()
        {
            return _Items.Where(x => x.IsResolved).ToList();
        }

        public bool HasUnResolved()
        {
            return _Items.Any(x => !x.IsResolved);
        }

        public void DebugDump()
        {
            foreach (RMProductSubstitution sub in _Items)
                LogFile.Add(LogLevel.Debug, "Product substitution " + sub.OldProduct.Name + ": " + sub);
        }
    }
}
