using System.Collections.Generic;
using System.Linq;
using System.Xml;
using Calnoza.Utils.IO;

namespace Galmevo.RMLibrary
{
    /// <summary>
    /// A blast's resources with the initiating system selectors its holes and ties use. The first
    /// NUMBER_SURFITEMS selectors are the places of the surface palette (empty when free); the
    /// in-hole selectors follow, one for each product id used.
    /// </summary>
    [XSerializable]
    public class RMSelectorMgr : RMResourceMgr
    {
        /// <summary>Places on the surface palette</summary>
        public const int NUMBER_SURFITEMS = 12;

        #region Preference names and defaults (under PREF_NODENAME)
        public const string PREF_INHOLEWASTE = "InholeWaste";
        public const string PREF_SURFACEWASTE = "SurfaceWaste";
        public const string PREF_SURFACEMINTAIL = "SurfaceMinTail";
        public const string PREF_MAXPRIMERSTANDOFF = "MaxPrimerStandoff";
        public const string PREF_DECKTOLERANCE = "DeckTolerance";
        public const string PREF_USEPILLOWDECKS = "UsePillowDecks";
        /// <summary>Lead wasted in the hole and on the surface, percent</summary>
        public const double DEF_INHOLE_WASTE = 5.0;
        public const double DEF_SURFACE_WASTE = 10.0;
        /// <summary>Lead left out of the collar, m</summary>
        public const double DEF_MIN_TAIL = 1.0;
        /// <summary>Largest distance of a primer from its deck's end, m</summary>
        public const double DEF_MIN_PRIMER_STANDOFF = 0.5;
        public const bool DEF_USE_PILLOWDECKS = false;
        public const bool DEF_USEPRIMER_WEIGHT = true;
        public const bool DEF_PACKAGEDPRIMERS = false;
        public const bool DEF_USE_BACKFILLTOL = false;
        #endregion

        private List<RMISSelector> _Selectors = new List<RMISSelector>();

        public RMSelectorMgr()
        {
            EnsureSurfaceItems();
        }

        public List<RMISSelector> Selectors { get { return _Selectors; } }

        /// <summary>The selector at the index (a palette place below NUMBER_SURFITEMS)</summary>
        public RMISSelector GetSelector(int index)
        {
            return _Selectors[index];
        }

        /// <summary>
        /// The selector of the product id, or of a consumption item's key ("IS,&lt;grid&gt;" of one
        /// of its lengths); with create, a new one when there is none yet. Null for an id the
        /// resources do not know.
        /// </summary>
        public RMISSelector GetSelector(string xrid, bool create)
        {
            if (string.IsNullOrEmpty(xrid))
                return null;
            RMISSelector sel = _Selectors.FirstOrDefault(x => x.XRID == xrid)
                ?? _Selectors.FirstOrDefault(x => x.Resources.Any(r => RMConsumption.KeyOf(r) == xrid));
            if (sel != null || !create)
                return sel;
            sel = new RMISSelector(this, xrid);
            if (sel.IsEmpty())
                return null;
            _Selectors.Add(sel);
            return sel;
        }

        /// <summary>Puts the product of the id in the palette place</summary>
        public void SelectAt(string xrid, int index)
        {
            _Selectors[index].Select(this, xrid);
            Renumber();
        }

        public void ClearProduct(int index)
        {
            _Selectors[index].Clear();
            Renumber();
        }

        public int GetNumFreeSurface()
        {
            return _Selectors.Take(NUMBER_SURFITEMS).Count(x => x.IsEmpty());
        }

        /// <summary>
        /// Puts the product of the id in the first free palette place; null when none is free.
        /// </summary>
        public RMISSelector AddSurfaceSelector(string xrid)
        {
            RMISSelector free = _Selectors.Take(NUMBER_SURFITEMS).FirstOrDefault(x => x.IsEmpty());
            if (free == null)
                return null;
            free.Select(this, xrid);
            Renumber();
            return free;
        }

        /// <summary>
        /// Drops the in-hole selectors nothing uses, then the products nothing uses; the palette
        /// keeps its products.
        /// </summary>
        public override void Pack()
        {
            for (int i = _Selectors.Count - 1; i >= NUMBER_SURFITEMS; i--)
                if (_Selectors[i].Usage <= 0 || _Selectors[i].IsEmpty())
                    _Selectors.RemoveAt(i);
            foreach (RMISSelector sel in _Selectors.Take(NUMBER_SURFITEMS))
                if (!sel.IsEmpty() && sel.Usage <= 0)
                    sel.AddRef();
            base.Pack();
        }

        /// <summary>
        /// Adds the products and selectors of another manager (a loading or rules file) that this
        /// one does not hold.
        /// </summary>
        public void MergeSelectorsAndResources(RMSelectorMgr other)
        {
            MergeResources(other);
            foreach (RMISSelector sel in other._Selectors.Where(x => !x.IsEmpty()))
                GetSelector(sel.XRID, true);
        }

        public override void UpdateResources()
        {
            base.UpdateResources();
            foreach (RMISSelector sel in _Selectors.Where(x => !x.IsEmpty()))
                sel.Select(this, sel.XRID);
        }

        /// <summary>
        /// Points the selectors at the replacements of their products.
        /// </summary>
        public void ApplyProductSubstitutions(RMProductSubstitutions substitutions)
        {
            foreach (RMISSelector sel in _Selectors.Where(x => !x.IsEmpty()))
            {
                string xrid = sel.XRID;
                string cord = ISResource.GetCordRID(xrid);
                string newXrid = cord == ""
                    ? Substitute(substitutions, xrid)
                    : Substitute(substitutions, ISResource.GetDelayRID(xrid)) + ISResource.CORD_SEPARATOR + Substitute(substitutions, cord);
                if (newXrid != xrid)
                    sel.Select(this, newXrid);
            }
            Renumber();
        }

        private static string Substitute(RMProductSubstitutions substitutions, string grid)
        {
            string newGrid;
            return substitutions.ContainsKey(grid, out newGrid) ? newGrid : grid;
        }

        /// <summary>
        /// Numbers the palette's selectors from 1 within each kind, in palette order.
        /// </summary>
        private void Renumber()
        {
            Dictionary<SelectorType, int> counts = new Dictionary<SelectorType, int>();
            for (int i = 0; i < _Selectors.Count; i++)
            {
                RMISSelector sel = _Selectors[i];
                if (i >= NUMBER_SURFITEMS || sel.IsEmpty())
                {
                    sel.Index = 0;
                    continue;
                }
                int count;
                counts.TryGetValue(sel.ItemType, out count);
                counts[sel.ItemType] = ++count;
                sel.Index = count;
            }
        }

        private void EnsureSurfaceItems()
        {
            while (_Selectors.Count < NUMBER_SURFITEMS)
                _Selectors.Add(new RMISSelector());
        }

        #region XML
        public override void ReadXml(XmlReader reader)
        {
            base.ReadXml(reader);
            XmlExtendedReader r = reader as XmlExtendedReader;
            r.ReadList("Selectors", _Selectors);
            EnsureSurfaceItems();
            Renumber();
        }

        public override void WriteXml(XmlWriter writer)
        {
            base.WriteXml(writer);
            XmlExtendedWriter w = writer as XmlExtendedWriter;
            w.WriteList("Selectors", _Selectors);
        }
        #endregion
    }
}
