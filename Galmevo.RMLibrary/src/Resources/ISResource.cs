using System;
using System.Collections.Generic;
using System.Drawing;
using System.Xml;
using Calnoza.Utils.IO;
using Galmevo.RMLibrary.Classes;
using static QuateLio.UndoManager;

namespace Galmevo.RMLibrary
{
    /// <summary>
    /// An initiating system product: detonator, surface connector, detonating cord, harness wire,
    /// electronic or wireless device. TieType (see ISShockTube) says how it is tied in.
    /// </summary>
    [XSerializable]
    public class ISResource : BaseResource
    {
        #region Constants
        /// <summary>Catalogue id of the built-in cord primed (direct initiation) device</summary>
        public const string GRID_CORDPRIMED = "84c5ee40-5bef-464f-ba59-dd5a0b4fe0ea";
        /// <summary>Pack name of the built-in cord primed device</summary>
        public const string RID_CORDPRIMED = "CORDPRIMED";
        /// <summary>Catalogue product and variant ids of the harness wire used by harness-only variants</summary>
        public const string GRID_HARNESSWIRE = "30e038ad-7998-4d3c-92b9-9742a8c57dd7";
        public const string GRID_HARNESSWIRE_VARIANT = "7a09ce2f-e927-4b5a-b544-c6d7252df587";
        /// <summary>An electronic detonator id or program time not set yet</summary>
        public const uint EBS_UNDEF_ID = uint.MaxValue;
        public const double EBS_UNDEF_TIME = -1.0;

        /// <summary>Tie types by number, as reports and exports name them</summary>
        public const int TIE1 = 1, TIE2 = 2, TIE3 = 3, TIE4 = 4, TIE13 = 13, TIE15 = 15;

        /// <summary>Tie types as the quantity reports group them</summary>
        public enum enTieType
        {
            DELAY2 = ISShockTube.TieTypeSonicGold,
            DELAY = ISShockTube.TieTypeSignalTube,
            NONEL = ISShockTube.TieTypeNonel,
            CORD = ISShockTube.TieTypeDetCord,
            ELECT = ISShockTube.TieTypeExternal,
            PORTABLE_DRIVER = 14,
            WIRELESS = ISShockTube.TieTypeDragon
        }

        /// <summary>Tie types as the resource descriptions group them</summary>
        public enum eTIE_TYPE
        {
            NON_ELECTRIC_LP = 1,
            DETONATING_FUSE = ISShockTube.TieTypeSonicGold,
            NONELECT_SHOCKTUBE = ISShockTube.TieTypeSignalTube,
            NON_ELECTRIC = ISShockTube.TieTypeNonel,
            SHOCKTUBE = ISShockTube.TieTypeMultiple,
            ELECTRIC_DELAY = ISShockTube.TieTypeLegWires,
            COMMS_TUBE = ISShockTube.TieTypeDetCord,
            SAFETY_FUS_10 = 10,
            ELECTRIC_SURFACE = 11,
            FUSE_LIGHTER = 12,
            ELECTRONIC = ISShockTube.TieTypeExternal
        }
        #endregion

        #region Variables
        private int _TieType = ISShockTube.TieTypeSignalTube;
        private string _PackName = "";
        private string _DelayNum = "";
        private double _Nom1, _Nom2, _Mean1, _Mean2, _Std1, _Std2;
        private double _PropDel, _PropCV;
        private double _UnitLength, _CompLength, _ExpWt, _Cordwt;
        private Color _BlockColor = Color.Black;
        private int _BlockSize = 4;
        private Color? _CosmosColor;
        private bool _SurfaceOnly;
        private EBSFamily _EbsFamily = EBSFamily.None;
        private string _ICICode = "";
        private int _ItemsPerCase;
        #endregion

        public ISResource()
        {
            _ResType = "IS";
        }

        #region Properties
        public int TieType { get { return _TieType; } set { _TieType = value; } }
        public string PackName { get { return _PackName; } set { _PackName = value; } }
        public string DelayNum { get { return _DelayNum; } set { _DelayNum = value; } }
        /// <summary>Nominal, mean and standard deviation of the first (surface) delay, ms</summary>
        public double Nom1 { get { return _Nom1; } set { _Nom1 = value; } }
        public double Mean1 { get { return _Mean1; } set { _Mean1 = value; } }
        public double Std1 { get { return _Std1; } set { _Std1 = value; } }
        /// <summary>Nominal, mean and standard deviation of the second (in-hole) delay, ms</summary>
        public double Nom2 { get { return _Nom2; } set { _Nom2 = value; } }
        public double Mean2 { get { return _Mean2; } set { _Mean2 = value; } }
        public double Std2 { get { return _Std2; } set { _Std2 = value; } }
        /// <summary>Propagation delay, ms per m, and its coefficient of variation in percent</summary>
        public double PropDel { get { return _PropDel; } set { _PropDel = value; } }
        public double PropCV { get { return _PropCV; } set { _PropCV = value; } }
        /// <summary>Lead length of a device, or roll length of cord, m</summary>
        public double UnitLength { get { return _UnitLength; } set { _UnitLength = value; } }
        /// <summary>Length of lead that adds no propagation delay, m</summary>
        public double CompLength { get { return _CompLength; } set { _CompLength = value; } }
        /// <summary>Explosive weight of one device, kg</summary>
        public double ExpWt { get { return _ExpWt; } set { _ExpWt = value; } }
        /// <summary>Core load of cord, g per m</summary>
        public double Cordwt { get { return _Cordwt; } set { _Cordwt = value; } }
        public Color BlockColor { get { return _BlockColor; } set { _BlockColor = value; } }
        public int BlockSize { get { return _BlockSize; } set { _BlockSize = value; } }
        public Color? CosmosColor { get { return _CosmosColor; } set { _CosmosColor = value; } }
        public bool SurfaceOnly { get { return _SurfaceOnly; } set { _SurfaceOnly = value; } }
        public EBSFamily EbsFamily { get { return _EbsFamily; } set { _EbsFamily = value; } }
        public string ICICode { get { return _ICICode; } set { _ICICode = value; } }
        public int ItemsPerCase { get { return _ItemsPerCase; } set { _ItemsPerCase = value; } }
        #endregion

        #region Ids
        /// <summary>
        /// Catalogue products are known by their product id and variant id ("product,variant");
        /// others by their type, source and pack name.
        /// </summary>
        public override string GetGRID()
        {
            return MakeGRID(this, _PackName);
        }

        public override string GetRID()
        {
            return GetGRID();
        }

        public override string GetRIDNoPack()
        {
            return CosmosID.HasValue ? CosmosID.Value.ToString() : MakeRID(_ResType, _Source, _Name);
        }

        /// <summary>
        /// The product part of a GRID, e.g. "p" of "p,v": the id shared by every length and delay of
        /// one product.
        /// </summary>
        public static string GetIdOnlyFromGRID(string grid)
        {
            if (string.IsNullOrEmpty(grid)) return "";
            int comma = grid.IndexOf(',');
            return comma < 0 ? grid : grid.Substring(0, comma);
        }

        /// <summary>
        /// A delay tied into cord is picked as "delay\\cord"; these give the two parts (the whole
        /// id when it holds no cord).
        /// </summary>
        public static string GetDelayRID(string xrid)
        {
            if (xrid == null) return null;
            int sep = xrid.IndexOf(CORD_SEPARATOR, StringComparison.Ordinal);
            return sep < 0 ? xrid : xrid.Substring(0, sep);
        }

        public static string GetCordRID(string xrid)
        {
            if (xrid == null) return null;
            int sep = xrid.IndexOf(CORD_SEPARATOR, StringComparison.Ordinal);
            return sep < 0 ? "" : xrid.Substring(sep + CORD_SEPARATOR.Length);
        }

        /// <summary>Separator between the delay and the cord of a cord tie's id</summary>
        public const string CORD_SEPARATOR = "\\\\";
        #endregion

        /// <summary>
        /// Devices come in lead lengths; cord and harness wire are bought by the metre.
        /// </summary>
        public bool SoldInLengths()
        {
            return _UnitLength > 0 && _TieType != ISShockTube.TieTypeDetCord && _TieType != ISShockTube.TieTypeMultiple;
        }

        public bool WirelessDrxIs100() { return WirelessResources.WirelessDrxIs100(this); }
        public bool WirelessDrxIs200() { return WirelessResources.WirelessDrxIs200(this); }

        /// <summary>
        /// Fields of the pick lists' data string, separated by '|': name, id, delay number, tie
        /// type, nominal delay, surface only.
        /// </summary>
        public override string GetResourceData()
        {
            return string.Join("|", _Name, GetGRID(), _DelayNum, _TieType.ToString(),
                XmlConvert.ToString(_Nom1), _SurfaceOnly ? "true" : "false");
        }

        public override string GetEditStr()
        {
            return string.IsNullOrEmpty(_PackName) ? _Name : _PackName;
        }

        public override bool Verify(List<string> messages)
        {
            bool verifies = base.Verify(messages);
            if (_UnitLength < 0)
            {
                messages.Add(string.Format("Invalid length {1} in resource {0}", GetEditStr(), _UnitLength));
                verifies = false;
            }
            return verifies;
        }

        public override void AssignData(object anObj, AssignDataType assignType)
        {
            base.AssignData(anObj, assignType);
            ISResource res = anObj as ISResource;
            if (res == null) return;
            _TieType = res._TieType;
            _PackName = res._PackName;
            _DelayNum = res._DelayNum;
            _Nom1 = res._Nom1; _Nom2 = res._Nom2;
            _Mean1 = res._Mean1; _Mean2 = res._Mean2;
            _Std1 = res._Std1; _Std2 = res._Std2;
            _PropDel = res._PropDel; _PropCV = res._PropCV;
            _UnitLength = res._UnitLength; _CompLength = res._CompLength;
            _ExpWt = res._ExpWt; _Cordwt = res._Cordwt;
            _BlockColor = res._BlockColor; _BlockSize = res._BlockSize;
            _CosmosColor = res._CosmosColor;
            _SurfaceOnly = res._SurfaceOnly;
            _EbsFamily = res._EbsFamily;
            _ICICode = res._ICICode;
            _ItemsPerCase = res._ItemsPerCase;
        }

        public override object Clone()
        {
            ISResource res = new ISResource();
            res.AssignData(this, AssignDataType.Standard);
            res.IsCosmosProduct = IsCosmosProduct;
            return res;
        }

        #region XML
        public override void ReadXml(XmlReader reader)
        {
            base.ReadXml(reader);
            XmlExtendedReader r = reader as XmlExtendedReader;
            r.ReadWrapper();
            _TieType = r.ReadInt("TieType", ISShockTube.TieTypeSignalTube);
            _PackName = r.ReadString("PackName", "");
            _DelayNum = r.ReadString("DelayNum", "");
            _Nom1 = r.ReadDouble("Nom1", 0); _Mean1 = r.ReadDouble("Mean1", 0); _Std1 = r.ReadDouble("Std1", 0);
            _Nom2 = r.ReadDouble("Nom2", 0); _Mean2 = r.ReadDouble("Mean2", 0); _Std2 = r.ReadDouble("Std2", 0);
            _PropDel = r.ReadDouble("PropDel", 0); _PropCV = r.ReadDouble("PropCV", 0);
            _UnitLength = r.ReadDouble("UnitLength", 0); _CompLength = r.ReadDouble("CompLength", 0);
            _ExpWt = r.ReadDouble("ExpWt", 0); _Cordwt = r.ReadDouble("Cordwt", 0);
            _BlockColor = Color.FromArgb(r.ReadInt("BlockColor", Color.Black.ToArgb()));
            _BlockSize = r.ReadInt("BlockSize", 4);
            int? cosmosColor = r.ReadNullableInt("CosmosColor");
            _CosmosColor = cosmosColor.HasValue ? Color.FromArgb(cosmosColor.Value) : (Color?)null;
            _SurfaceOnly = r.ReadBool("SurfaceOnly", false);
            _EbsFamily = (EBSFamily)r.ReadInt("EbsFamily", 0);
            _ICICode = r.ReadString("ICICode", "");
            _ItemsPerCase = r.ReadInt("ItemsPerCase", 0);
            r.EndWrapper();
        }

        public override void WriteXml(XmlWriter writer)
        {
            base.WriteXml(writer);
            XmlExtendedWriter w = writer as XmlExtendedWriter;
            w.WriteWrapper("ISResource");
            w.WriteValue("TieType", _TieType);
            w.WriteValue("PackName", _PackName);
            w.WriteValue("DelayNum", _DelayNum);
            w.WriteValue("Nom1", _Nom1); w.WriteValue("Mean1", _Mean1); w.WriteValue("Std1", _Std1);
            w.WriteValue("Nom2", _Nom2); w.WriteValue("Mean2", _Mean2); w.WriteValue("Std2", _Std2);
            w.WriteValue("PropDel", _PropDel); w.WriteValue("PropCV", _PropCV);
            w.WriteValue("UnitLength", _UnitLength); w.WriteValue("CompLength", _CompLength);
            w.WriteValue("ExpWt", _ExpWt); w.WriteValue("Cordwt", _Cordwt);
            w.WriteValue("BlockColor", _BlockColor.ToArgb());
            w.WriteValue("BlockSize", _BlockSize);
            w.WriteValue("CosmosColor", _CosmosColor.HasValue ? _CosmosColor.Value.ToArgb() : (int?)null);
            w.WriteValue("SurfaceOnly", _SurfaceOnly);
            w.WriteValue("EbsFamily", (int)_EbsFamily);
            w.WriteValue("ICICode", _ICICode);
            w.WriteValue("ItemsPerCase", _ItemsPerCase);
            w.EndWrapper();
        }
        #endregion
    }
}
