using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;
using Calnoza.Utils.IO;
using Galmevo.RMLibrary.Classes;
using QuateLio;
using static QuateLio.UndoManager;
using static QuateLio.UndoOperation;

namespace Galmevo.RMLibrary
{
    /// <summary>
    /// An initiating system as holes and ties use it, picked by its id (XRID): a device (with every
    /// lead length the product comes in, shortest first), a delay tied into cord
    /// ("delay\\cord"), cord, harness wire or the cord primed direct initiation. An empty selector
    /// (XRID "") is a free place on the surface palette.
    /// </summary>
    [XSerializable]
    public class RMISSelector : IXmlSerializable, IUndoDataObject, ICloneable
    {
        private string _XRID = "";
        private List<ISResource> _Resources = new List<ISResource>();
        private ISResource _CordResource;
        private ISResource _CordDelayResource;
        private int _Index;
        private int _Usage;

        public RMISSelector()
        {
        }

        public RMISSelector(RMResourceMgr mgr, string xrid)
        {
            Select(mgr, xrid);
        }

        #region Properties
        public string XRID { get { return _XRID; } }
        /// <summary>Number of the selector among the palette's selectors of its kind, from 1</summary>
        public int Index { get { return _Index; } set { _Index = value; } }
        public int Usage { get { return _Usage; } }
        /// <summary>The lengths of the device, shortest first</summary>
        public List<ISResource> Resources { get { return _Resources; } }
        public ISResource this[int index] { get { return _Resources[index]; } }
        public ISResource DeviceResource { get { return _Resources.Count > 0 ? _Resources[0] : null; } }
        /// <summary>The cord of a cord or cord tie selector</summary>
        public ISResource CordResource { get { return _CordResource; } }
        /// <summary>The delay of a cord tie selector; a harness wire's own product, which the palette shows</summary>
        public ISResource CordDelayResource { get { return _CordDelayResource; } }

        public SelectorType ItemType
        {
            get
            {
                ISResource dev = DeviceResource;
                if (dev == null)
                    return SelectorType.ISPAL_OTHER;
                if (dev.GetGRID() == ISResource.GRID_CORDPRIMED)
                    return SelectorType.ISPAL_CORDINIT;
                if (_CordDelayResource != null && _CordResource != null)
                    return SelectorType.ISPAL_CORDDEL;
                switch (dev.TieType)
                {
                    case ISShockTube.TieTypeSonicGold: return SelectorType.ISPAL_GOLDDET;
                    case ISShockTube.TieTypeDetCord: return SelectorType.ISPAL_CORD;
                    case ISShockTube.TieTypeMultiple: return SelectorType.ISPAL_WIRE;
                    case ISShockTube.TieTypeExternal: return SelectorType.ISPAL_EBS;
                    case ISShockTube.TieTypeDragon: return SelectorType.ISPAL_WIRELESS;
                    case ISShockTube.TieTypeLegWires: return SelectorType.ISPAL_ELECTRIC;
                    case ISShockTube.TieTypeSeconds: return SelectorType.SurfaceDelay;
                    case 1:
                    case ISShockTube.TieTypeSignalTube:
                    case ISShockTube.TieTypeNonel:
                        return dev.SurfaceOnly ? SelectorType.SurfaceDelay : SelectorType.ISPAL_SIGTUBE;
                }
                return SelectorType.ISPAL_OTHER;
            }
        }

        public string Abbreviation
        {
            get
            {
                if (_CordDelayResource != null && _CordResource != null)
                    return _CordDelayResource.Abbrev + " " + _CordResource.Abbrev;
                return DeviceResource?.Abbrev ?? "";
            }
        }

        /// <summary>Nominal delay, ms (the surface delay of a combination detonator; none for electronics)</summary>
        public double NomDelay { get { return IsEBS() ? 0 : DeviceResource?.Nom1 ?? 0; } }
        public double MeanDelay { get { return IsEBS() ? 0 : DeviceResource?.Mean1 ?? 0; } }
        public double Variance { get { return IsEBS() ? 0 : Math.Pow(DeviceResource?.Std1 ?? 0, 2.0); } }
        /// <summary>Propagation along the lead or cord, ms per m, and its variation in percent</summary>
        public double PropagationDelay { get { return (_CordResource ?? DeviceResource)?.PropDel ?? 0; } }
        public double PropagationCV { get { return (_CordResource ?? DeviceResource)?.PropCV ?? 0; } }
        public double CompensationLength { get { return DeviceResource?.CompLength ?? 0; } }
        public Color DeviceColor { get { return DeviceResource?.BlockColor ?? Color.Black; } }
        public string DelayNumber { get { return DeviceResource?.DelayNum ?? ""; } }
        /// <summary>Cost of the cord per m</summary>
        public double CordCost { get { return _CordResource?.Cost ?? 0; } }
        #endregion

        #region Selecting
        /// <summary>
        /// Points the selector at the product of the id, taken from the resources (which add it to
        /// the blast); an id they do not know leaves it empty.
        /// </summary>
        public void Select(RMResourceMgr mgr, string xrid)
        {
            Clear();
            if (string.IsNullOrEmpty(xrid))
                return;
            string cordGrid = ISResource.GetCordRID(xrid);
            if (cordGrid != "")
            {
                ISResource delay = mgr.GetResource(ISResource.GetDelayRID(xrid)) as ISResource;
                ISResource cord = mgr.GetResource(cordGrid) as ISResource;
                if (delay == null || cord == null)
                    return;
                _CordDelayResource = delay;
                _CordResource = cord;
                _Resources.Add(delay);
                _XRID = xrid;
                return;
            }
            ISResource dev = mgr.GetResource(xrid) as ISResource;
            if (dev == null)
                return;
            _XRID = xrid;
            _Resources.Add(dev);
            if (dev.TieType == ISShockTube.TieTypeDetCord)
                _CordResource = dev;
            if (dev.TieType == ISShockTube.TieTypeMultiple)
                _CordDelayResource = dev;
            if (dev.SoldInLengths())
            {
                // The other lengths of the same product and delay
                string product = dev.GetRIDNoPack();
                List<string> grids = mgr.OfType<ISResource>().Concat(mgr.SiteResources().OfType<ISResource>())
                    .Where(x => x.GetRIDNoPack() == product && x.TieType == dev.TieType && x.Nom1 == dev.Nom1 && x.Nom2 == dev.Nom2
                        && x.SurfaceOnly == dev.SurfaceOnly && x.SoldInLengths() && !x.IsDeleted)
                    .Select(x => x.GetGRID()).Distinct().ToList();
                foreach (string grid in grids)
                {
                    ISResource res = mgr.GetResource(grid) as ISResource;
                    if (res != null && !_Resources.Contains(res))
                        _Resources.Add(res);
                }
                _Resources.Sort((a, b) => a.UnitLength.CompareTo(b.UnitLength));
            }
        }

        public void Clear()
        {
            _XRID = "";
            _Resources = new List<ISResource>();
            _CordResource = null;
            _CordDelayResource = null;
        }
        #endregion

        #region Lengths
        public bool SoldInLengths()
        {
            return DeviceResource != null && DeviceResource.SoldInLengths();
        }

        public bool HasLengths()
        {
            return SoldInLengths();
        }

        /// <summary>Index of the longest length</summary>
        public int LongestAvailable()
        {
            int longest = 0;
            for (int i = 1; i < _Resources.Count; i++)
                if (_Resources[i].UnitLength > _Resources[longest].UnitLength)
                    longest = i;
            return longest;
        }

        /// <summary>
        /// Index of the shortest length that reaches the required length (m); -1 when none does.
        /// A product not sold in lengths always fits.
        /// </summary>
        public int GetBestLength(double requiredLength)
        {
            if (!SoldInLengths())
                return 0;
            for (int i = 0; i < _Resources.Count; i++)
                if (_Resources[i].UnitLength >= requiredLength)
                    return i;
            return -1;
        }

        /// <summary>The length used at the index (the longest for a negative index), m</summary>
        public double GetLengthUsed(int index)
        {
            if (_Resources.Count == 0)
                return 0;
            return _Resources[index < 0 || index >= _Resources.Count ? LongestAvailable() : index].UnitLength;
        }

        /// <summary>The lengths the product comes in, e.g. "6.0, 9.0, 12.0m"</summary>
        public string AvailableLengths()
        {
            return string.Join(", ", _Resources.Select(x => UnitsMgr.Convert(x.UnitLength, UnitType.Dimension).ToString("F1")))
                + UnitsMgr.UnitStr(UnitType.Dimension);
        }
        #endregion

        #region Kind
        public bool IsEmpty() { return _Resources.Count == 0; }
        public bool IsEBS() { return DeviceResource?.TieType == ISShockTube.TieTypeExternal; }
        public bool IsGoldDet() { return DeviceResource?.TieType == ISShockTube.TieTypeSonicGold; }
        public bool IsCordInit() { return ItemType == SelectorType.ISPAL_CORDINIT || ItemType == SelectorType.ISPAL_CORD; }
        public bool IsWireless() { return DeviceResource != null && WirelessResources.IsWirelessInitiator(DeviceResource); }
        public bool IsProgramable() { return IsEBS() || IsWireless(); }

        public bool HasDelay()
        {
            SelectorType type = ItemType;
            return DeviceResource != null && !IsEBS() && !IsCordInit() && type != SelectorType.ISPAL_WIRE && type != SelectorType.ISPAL_WIRELESS;
        }

        /// <summary>True when every product of the selector is a valid catalogue product or built in</summary>
        public bool IsValidCosmos()
        {
            return _Resources.Concat(new[] { _CordResource }).Where(x => x != null).All(x => x.FixedProduct() || x.IsValidCosmos);
        }
        #endregion

        #region Weights and costs
        /// <summary>Explosive in one device, kg</summary>
        public double ExplWieght()
        {
            return DeviceResource?.ExpWt ?? 0;
        }

        /// <summary>Cost of one device of the length at the index (the longest for a negative index)</summary>
        public double DeviceCost(int lengthIndex)
        {
            if (_Resources.Count == 0)
                return 0;
            return _Resources[lengthIndex < 0 || lengthIndex >= _Resources.Count ? LongestAvailable() : lengthIndex].Cost;
        }
        #endregion

        #region Use counts
        /// <summary>Counts one more user of the selector and its products</summary>
        public void AddRef()
        {
            _Usage++;
            foreach (ISResource res in _Resources)
                res.AddRef();
            if (_CordResource != null && !_Resources.Contains(_CordResource))
                _CordResource.AddRef();
        }

        public static void AddRef(RMISSelector selector)
        {
            if (selector != null)
                selector.AddRef();
        }
        #endregion

        public override string ToString()
        {
            return Abbreviation;
        }

        #region IUndoDataObject
        public IList Collection { get { return null; } }

        public void AssignData(object anObj, AssignDataType assignType)
        {
            RMISSelector sel = anObj as RMISSelector;
            if (sel == null)
                throw new ArgumentException("Attempted AssignData from non RMISSelector object");
            _XRID = sel._XRID;
            _Resources = new List<ISResource>(sel._Resources);
            _CordResource = sel._CordResource;
            _CordDelayResource = sel._CordDelayResource;
            _Index = sel._Index;
        }

        public object Clone()
        {
            RMISSelector sel = new RMISSelector();
            sel.AssignData(this, AssignDataType.Standard);
            return sel;
        }

        public void Link() { }
        public void Unlink() { }
        public void MarkEdit() { }
        public void Invalidate(UndoOperationType utype) { }
        public int UndoSize() { return 1; }
        #endregion

        #region XML
        public XmlSchema GetSchema()
        {
            return null;
        }

        public void ReadXml(XmlReader reader)
        {
            XmlExtendedReader r = reader as XmlExtendedReader;
            _XRID = r.ReadString("XRID", "") ?? "";
            _Index = r.ReadInt("Index", 0);
            _Resources = new List<ISResource>();
            r.ReadList("Resources", _Resources);
            _CordResource = (ISResource)r.ReadObjectValue("CordResource");
            _CordDelayResource = (ISResource)r.ReadObjectValue("CordDelayResource");
        }

        public void WriteXml(XmlWriter writer)
        {
            XmlExtendedWriter w = writer as XmlExtendedWriter;
            w.WriteValue("XRID", _XRID);
            w.WriteValue("Index", _Index);
            w.WriteList("Resources", _Resources);
            w.WriteValue("CordResource", (object)_CordResource);
            w.WriteValue("CordDelayResource", (object)_CordDelayResource);
        }
        #endregion
    }
}
