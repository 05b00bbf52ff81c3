/*
 * Describes an explosive or deck-filler product and the three record types it carries for
 * detonation performance, compression and gassed density. Identity comes from MakeGRID on the pack
 * name, while GetRIDNoPack prefers CosmosID and otherwise leaves the pack out. AverageDensity
 * interpolates in the compression table, and InterpolateCpexData first narrows the CPEX/IDEX
 * records to the nearest rock, then interpolates on hole diameter through CpexDataRec.Interpolate.
 * AssignData is the single copy path that Clone relies on. ReadXml and WriteXml handle the same
 * fields in the same order inside a wrapper that follows the base class's data.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;
using Calnoza.Utils.IO;
using Galmevo.RMLibrary.Classes;
using static QuateLio.UndoManager;

namespace Galmevo.RMLibrary
{
    /// <summary>
    /// An explosive product, and the other deck fillers: stemming, air, air bags and primers
    /// (boosters). Bulk product fills the hole at its density; packaged product comes in packs of
    /// PackWght kg, PackLen mm long and PackDiam mm wide.
    /// </summary>
    [XSerializable]
    public class ExplResource : BaseResource
    {
        #region Constants
        /// <summary>Catalogue ids of the built-in air, stemming and backfill</summary>
        public const string GRID_AIR = "0fbf52b0-62ef-4867-a2e9-7d22e8becc27";
        public const string GRID_STEMMING = "3fd187d8-39f8-40a5-a1fe-776f7533a569";
        public const string GRID_BACKFILL = "0d0a298e-afea-4939-919f-d2587d17cac7";
        /// <summary>The resource id of the built-in air (the same as its catalogue id)</summary>
        public const string RID_AIR = GRID_AIR;
        #endregion

        #region Variables
        private bool _Stemming, _Packaged, _Primer, _Decoupled, _WetProduct;
        private double _Density, _PackWght, _PackLen, _PackDiam, _EffEnergy;
        /// <summary>
        /// Empty by default, so GetEditStr falls back to Name until a pack name is set.
        /// </summary>
        private string _PackName = "";
        private EBSFamily _EbsFamily = EBSFamily.None;
        private Color? _CosmosColor;
        private string _ICICode = "";
        /// <summary>
        /// Both lists start empty, but AssignData can set them to null, so every reader of them
        /// checks for null.
        /// </summary>
        private List<CpexDataRec> _CpexDataRecs = new List<CpexDataRec>();
        private List<CompressDataRec> _CompressData = new List<CompressDataRec>();
        /// <summary>
        /// Null until assigned; when it has critical densities, the product counts as compressible
        /// even without a density table.
        /// </summary>
        private CalculatedDensity _CalculatedDensityData;
        #endregion

        public ExplResource()
        {
            _ResType = "EXPL";
        }

        #region Properties
        /// <summary>
        /// Stemming with zero density that is not packaged counts as air, and stemming also exempts
        /// a packaged product from the pack weight check in Verify.
        /// </summary>
        public bool Stemming { get { return _Stemming; } set { _Stemming = value; } }
        /// <summary>
        /// Packaged product is never air or compressible, and unless it is stemming, Verify
        /// requires a positive PackWght.
        /// </summary>
        public bool Packaged { get { return _Packaged; } set { _Packaged = value; } }
        public bool Primer { get { return _Primer; } set { _Primer = value; } }
        /// <summary>Packs narrower than the hole, so the deck's weight follows the pack diameter</summary>
        public bool Decoupled { get { return _Decoupled; } set { _Decoupled = value; } }
        public bool WetProduct { get { return _WetProduct; } set { _WetProduct = value; } }
        /// <summary>g/cm³</summary>
        public double Density { get { return _Density; } set { _Density = value; } }
        /// <summary>kg per pack</summary>
        public double PackWght { get { return _PackWght; } set { _PackWght = value; } }
        /// <summary>mm</summary>
        public double PackLen { get { return _PackLen; } set { _PackLen = value; } }
        /// <summary>mm</summary>
        public double PackDiam { get { return _PackDiam; } set { _PackDiam = value; } }
        /// <summary>Energy relative to ANFO, percent</summary>
        public double EffEnergy { get { return _EffEnergy; } set { _EffEnergy = value; } }
        public string PackName { get { return _PackName; } set { _PackName = value; } }
        /// <summary>
        /// Stored in XML as its int value.
        /// </summary>
        public EBSFamily EbsFamily { get { return _EbsFamily; } set { _EbsFamily = value; } }
        /// <summary>
        /// Stored in XML as an ARGB int, or as a null int when no colour is set.
        /// </summary>
        public Color? CosmosColor { get { return _CosmosColor; } set { _CosmosColor = value; } }
        public string ICICode { get { return _ICICode; } set { _ICICode = value; } }
        /// <summary>Detonation performance per hole diameter (CPEX), or for any diameter (IDEX, Diam -1)</summary>
        public List<CpexDataRec> CpexDataRecs { get { return _CpexDataRecs; } set { _CpexDataRecs = value; } }
        /// <summary>Average density of a column by its height, for product that compresses under its own weight</summary>
        public List<CompressDataRec> CompressData { get { return _CompressData; } set { _CompressData = value; } }
        /// <summary>
        /// AssignData shares this object rather than copying it, so a clone and its source refer to
        /// the same instance.
        /// </summary>
        public CalculatedDensity CalculatedDensityData { get { return _CalculatedDensityData; } set { _CalculatedDensityData = value; } }

        /// <summary>The deepest column the density table covers (no limit without one)</summary>
        public double MaxDepth
        {
            // Gives the deepest row's Depth, or double.MaxValue when the table is null or empty,
            // so callers can compare against it without special cases.
            get { return _CompressData != null && _CompressData.Count > 0 ? _CompressData.Max(x => x.Depth) : double.MaxValue; }
        }
        #endregion

        #region Ids
        public override string GetGRID()
        {
            // Unlike DrillResource, which passes name@diameter, this passes only the pack name, so
            // two packs of one product get different ids.
            return MakeGRID(this, _PackName);
        }

        public override string GetRID()
        {
            return GetGRID();
        }

        public override string GetRIDNoPack()
        {
            // Uses the Cosmos id when it has one; otherwise builds the id from type, source and
            // name, leaving out the pack name so all packs of a product share it.
            return CosmosID.HasValue ? CosmosID.Value.ToString() : MakeRID(_ResType, _Source, _Name);
        }
        #endregion

        /// <summary>Air: stemming that weighs nothing and is no device</summary>
        public bool IsAir()
        {
            // Density must be exactly zero; any positive density makes it ordinary stemming.
            return _Stemming && _Density == 0.0 && !_Packaged;
        }

        public bool IsCompressible()
        {
            // Only bulk, non-stemming product qualifies, and it also needs a non-empty compression
            // table or at least one critical density.
            return !_Packaged && !_Stemming &&
                ((_CompressData != null && _CompressData.Count > 0) ||
                 (_CalculatedDensityData?.CriticalDensities?.Count > 0));
        }

        /// <summary>
        /// Average density of a column of the given height, interpolated in the density table
        /// (held at its ends); minDiameter is the smallest hole diameter the table gives for it.
        /// Without a table, the product's density and no minimum.
        /// </summary>
        public double AverageDensity(double depth, out double minDiameter)
        {
            // Set first so that the no-table case reports no minimum diameter.
            minDiameter = 0;
            if (_CompressData == null || _CompressData.Count == 0)
                return _Density;
            // Sorts a copy, so the stored table may be in any order and stays untouched.
            List<CompressDataRec> recs = _CompressData.OrderBy(x => x.Depth).ToList();
            // At or above the shallowest row, the first row's values are returned as they are,
            // without extrapolation.
            if (depth <= recs[0].Depth)
            {
                minDiameter = recs[0].MinDia;
                return recs[0].AvDensity;
            }
            // Finds the first row at least as deep as the column. Rows with equal depth never
            // divide by zero here, because the earlier of the two catches the depth first.
            for (int i = 1; i < recs.Count; i++)
            {
                if (depth <= recs[i].Depth)
                {
                    // For example, rows (10 m, 1.10 g/cm³, 100 mm) and (20 m, 1.30, 120) at depth
                    // 15 give f = 0.5, a density of 1.20 and a minimum diameter of 110.
                    double f = (depth - recs[i - 1].Depth) / (recs[i].Depth - recs[i - 1].Depth);
                    minDiameter = recs[i - 1].MinDia + f * (recs[i].MinDia - recs[i - 1].MinDia);
                    return recs[i - 1].AvDensity + f * (recs[i].AvDensity - recs[i - 1].AvDensity);
                }
            }
            // A column deeper than the table takes the deepest row's values.
            minDiameter = recs[recs.Count - 1].MinDia;
            return recs[recs.Count - 1].AvDensity;
        }

        public bool HasCpexRecords()
        {
            // CPEX records are tied to a hole diameter (Diam ≥ 0), while IDEX records, with a
            // negative Diam, apply to any diameter.
            return _CpexDataRecs != null && _CpexDataRecs.Any(x => x.Diam >= 0);
        }

        public bool HasIdexRecords()
        {
            return _CpexDataRecs != null && _CpexDataRecs.Any(x => x.Diam < 0);
        }

        /// <summary>
        /// Detonation performance in a hole of the given diameter (mm) and rock (density, Young's
        /// modulus; 0 for any): the records of the nearest rock, interpolated on diameter. IDEX
        /// records hold for any diameter. Null without records.
        /// </summary>
        public CpexDataRec InterpolateCpexData(double diameter, double rockDensity, double youngsModulus)
        {
            // A null list is treated as empty, which leads to the null return below.
            IEnumerable<CpexDataRec> recs = _CpexDataRecs ?? new List<CpexDataRec>();
            // Keeps every record at the smallest rock-density distance, so ties survive. For
            // example, with records at 2.5 and 2.7 and rock at 2.65, only the 2.7 records remain.
            // A rock density of zero or less skips this filter.
            if (rockDensity > 0 && recs.Any())
            {
                double nearest = recs.Min(x => Math.Abs(x.RDensity - rockDensity));
                recs = recs.Where(x => Math.Abs(x.RDensity - rockDensity) == nearest);
            }
            // Young's modulus then narrows the records left after the density filter, in the same
            // way.
            if (youngsModulus > 0 && recs.Any())
            {
                double nearest = recs.Min(x => Math.Abs(x.YM - youngsModulus));
                recs = recs.Where(x => Math.Abs(x.YM - youngsModulus) == nearest);
            }
            // Sorting on Diam puts any IDEX record (negative Diam) first.
            List<CpexDataRec> list = recs.OrderBy(x => x.Diam).ToList();
            if (list.Count == 0)
                return null;
            // An IDEX record at the front wins whatever the diameter. A diameter at or below the
            // smallest CPEX diameter takes that record without extrapolating.
            if (list[0].Diam < 0 || diameter <= list[0].Diam)
                return list[0];
            // For example, records at 100 and 150 mm with a 120 mm hole give f = 0.4 between them.
            // A hole wider than all records falls through to the widest.
            for (int i = 1; i < list.Count; i++)
                if (diameter <= list[i].Diam)
                    return CpexDataRec.Interpolate(list[i - 1], list[i], (diameter - list[i - 1].Diam) / (list[i].Diam - list[i - 1].Diam));
            return list[list.Count - 1];
        }

        public bool WirelessBoosterIs100() { return WirelessResources.WirelessBoosterIs100(this); }
        public bool WirelessBoosterIs200() { return WirelessResources.WirelessBoosterIs200(this); }

        public override string GetEditStr()
        {
            // Shows the pack name when it has one, otherwise the product name.
            return string.IsNullOrEmpty(_PackName) ? _Name : _PackName;
        }

        public override string GetResourceData()
        {
            // Joins the values with "|" and formats the numbers through XmlConvert, so the decimal
            // format does not depend on the current culture.
            return string.Join("|", _Name, GetGRID(), XmlConvert.ToString(_Density), XmlConvert.ToString(_PackWght));
        }

        public override bool Verify(List<string> messages)
        {
            bool verifies = base.Verify(messages);
            // Only negative density fails; zero is allowed, since air has zero density.
            if (_Density < 0)
            {
                messages.Add(string.Format("Invalid density {1} in resource {0}", GetEditStr(), _Density));
                verifies = false;
            }
            if (_Packaged && _PackWght <= 0 && !_Stemming)
            {
                messages.Add(string.Format("Invalid pack weight {1} in resource {0}", GetEditStr(), _PackWght));
                verifies = false;
            }
            return verifies;
        }

        public override void AssignData(object anObj, AssignDataType assignType)
        {
            base.AssignData(anObj, assignType);
            // When the source is not an ExplResource, only the base data is copied and these
            // fields keep their values.
            ExplResource res = anObj as ExplResource;
            if (res == null) return;
            _Stemming = res._Stemming; _Packaged = res._Packaged; _Primer = res._Primer;
            _Decoupled = res._Decoupled; _WetProduct = res._WetProduct;
            _Density = res._Density; _PackWght = res._PackWght; _PackLen = res._PackLen;
            _PackDiam = res._PackDiam; _EffEnergy = res._EffEnergy;
            _PackName = res._PackName;
            _EbsFamily = res._EbsFamily;
            _CosmosColor = res._CosmosColor;
            _ICICode = res._ICICode;
            // New lists are made, but the records inside are the same objects as the source's, and
            // a null list stays null.
            _CpexDataRecs = res._CpexDataRecs == null ? null : new List<CpexDataRec>(res._CpexDataRecs);
            _CompressData = res._CompressData == null ? null : new List<CompressDataRec>(res._CompressData);
            _CalculatedDensityData = res._CalculatedDensityData;
        }

        public override object Clone()
        {
            // Clone fills the new object only through AssignData, so a field left out of
            // AssignData is lost from clones as well.
            ExplResource res = new ExplResource();
            res.AssignData(this, AssignDataType.Standard);
            res.IsCosmosProduct = IsCosmosProduct;
            return res;
        }

        #region XML
        public override void ReadXml(XmlReader reader)
        {
            // The base data is read before this class's wrapper, mirroring WriteXml; changing the
            // order on only one side would misread saved files.
            base.ReadXml(reader);
            XmlExtendedReader r = reader as XmlExtendedReader;
            r.ReadWrapper();
            _Stemming = r.ReadBool("Stemming", false);
            _Packaged = r.ReadBool("Packaged", false);
            _Primer = r.ReadBool("Primer", false);
            _Decoupled = r.ReadBool("Decoupled", false);
            _WetProduct = r.ReadBool("WetProduct", false);
            _Density = r.ReadDouble("Density", 0);
            _PackWght = r.ReadDouble("PackWght", 0);
            _PackLen = r.ReadDouble("PackLen", 0);
            _PackDiam = r.ReadDouble("PackDiam", 0);
            _EffEnergy = r.ReadDouble("EffEnergy", 0);
            _PackName = r.ReadString("PackName", "");
            // The int is cast straight to the enum, so a number that matches no member is kept as
            // it is.
            _EbsFamily = (EBSFamily)r.ReadInt("EbsFamily", 0);
            int? cosmosColor = r.ReadNullableInt("CosmosColor");
            _CosmosColor = cosmosColor.HasValue ? Color.FromArgb(cosmosColor.Value) : (Color?)null;
            _ICICode = r.ReadString("ICICode", "");
            // Fresh lists are made so that a read replaces, rather than adds to, any records
            // already held.
            _CpexDataRecs = new List<CpexDataRec>();
            r.ReadList("CpexDataRecs", _CpexDataRecs);
            _CompressData = new List<CompressDataRec>();
            r.ReadList("CompressData", _CompressData);
            _CalculatedDensityData = (CalculatedDensity)r.ReadObjectValue("CalculatedDensityData");
            r.EndWrapper();
        }

        public override void WriteXml(XmlWriter writer)
        {
            base.WriteXml(writer);
            XmlExtendedWriter w = writer as XmlExtendedWriter;
            w.WriteWrapper("ExplResource");
            w.WriteValue("Stemming", _Stemming);
            w.WriteValue("Packaged", _Packaged);
            w.WriteValue("Primer", _Primer);
            w.WriteValue("Decoupled", _Decoupled);
            w.WriteValue("WetProduct", _WetProduct);
            w.WriteValue("Density", _Density);
            w.WriteValue("PackWght", _PackWght);
            w.WriteValue("PackLen", _PackLen);
            w.WriteValue("PackDiam", _PackDiam);
            w.WriteValue("EffEnergy", _EffEnergy);
            w.WriteValue("PackName", _PackName);
            w.WriteValue("EbsFamily", (int)_EbsFamily);
            w.WriteValue("CosmosColor", _CosmosColor.HasValue ? _CosmosColor.Value.ToArgb() : (int?)null);
            w.WriteValue("ICICode", _ICICode);
            // Null lists are written as empty, so after a save and a load they come back as empty
            // lists, not null.
            w.WriteList("CpexDataRecs", _CpexDataRecs ?? new List<CpexDataRec>());
            w.WriteList("CompressData", _CompressData ?? new List<CompressDataRec>());
            w.WriteValue("CalculatedDensityData", _CalculatedDensityData);
            w.EndWrapper();
        }
        #endregion
    }

    /// <summary>
    /// Detonation performance of an explosive in a hole of diameter Diam (mm; -1 for any) in rock
    /// of density RDensity and Young's modulus YM, with the model constants G0-G4 it came with.
    /// </summary>
    [XSerializable]
    public class CpexDataRec : IXmlSerializable
    {
        public string CalcVer { get; set; } = "";
        public double Diam { get; set; }
        public double Eg { get; set; }
        public double Esh { get; set; }
        public double Est { get; set; }
        public double Pcj { get; set; }
        public double Peq { get; set; }
        public double RDensity { get; set; }
        public double VOD { get; set; }
        public double YM { get; set; }
        public double G0 { get; set; }
        public double G1 { get; set; }
        public double G2 { get; set; }
        public double G3 { get; set; }
        public double G4 { get; set; }

        /// <summary>
        /// Position i here must match index i in both the Values getter and setter; ReadXml and
        /// WriteXml pair each name with a value by that position.
        /// </summary>
        private static readonly string[] Names = { "Diam", "Eg", "Esh", "Est", "Pcj", "Peq", "RDensity", "VOD", "YM", "G0", "G1", "G2", "G3", "G4" };

        private double[] Values
        {
            // Builds a new array on each call, so editing the returned array does not change the
            // record.
            get { return new[] { Diam, Eg, Esh, Est, Pcj, Peq, RDensity, VOD, YM, G0, G1, G2, G3, G4 }; }
            set
            {
                // The setter needs at least as many entries as Names and takes them in Names
                // order.
                Diam = value[0]; Eg = value[1]; Esh = value[2]; Est = value[3]; Pcj = value[4]; Peq = value[5];
                RDensity = value[6]; VOD = value[7]; YM = value[8]; G0 = value[9]; G1 = value[10]; G2 = value[11];
                G3 = value[12]; G4 = value[13];
            }
        }

        /// <summary>The record a fraction f of the way from a to b</summary>
        public static CpexDataRec Interpolate(CpexDataRec a, CpexDataRec b, double f)
        {
            // Every value is interpolated, including Diam, RDensity and YM, so f = 0 gives a's
            // values and f = 1 gives b's. CalcVer is taken from a.
            double[] va = a.Values, vb = b.Values, v = new double[va.Length];
            for (int i = 0; i < v.Length; i++)
                v[i] = va[i] + f * (vb[i] - va[i]);
            return new CpexDataRec { CalcVer = a.CalcVer, Values = v };
        }

        public XmlSchema GetSchema() { return null; }

        public void ReadXml(XmlReader reader)
        {
            XmlExtendedReader r = reader as XmlExtendedReader;
            CalcVer = r.ReadString("CalcVer", "");
            double[] v = new double[Names.Length];
            // Each value is read by its name and defaults to 0 when missing.
            for (int i = 0; i < v.Length; i++)
                v[i] = r.ReadDouble(Names[i], 0);
            Values = v;
        }

        public void WriteXml(XmlWriter writer)
        {
            XmlExtendedWriter w = writer as XmlExtendedWriter;
            // A null CalcVer is written as an empty string, which ReadXml also uses as its
            // default.
            w.WriteValue("CalcVer", CalcVer ?? "");
            double[] v = Values;
            for (int i = 0; i < v.Length; i++)
                w.WriteValue(Names[i], v[i]);
        }
    }

    /// <summary>
    /// One row of a compressible product's density table: a column Depth m high averages AvDensity
    /// g/cm³ and needs a hole of at least MinDia mm.
    /// </summary>
    [XSerializable]
    public class CompressDataRec : IXmlSerializable
    {
        public double AvDensity { get; set; }
        public double Depth { get; set; }
        public double MinDia { get; set; }

        public XmlSchema GetSchema() { return null; }

        public void ReadXml(XmlReader reader)
        {
            XmlExtendedReader r = reader as XmlExtendedReader;
            AvDensity = r.ReadDouble("AvDensity", 0);
            Depth = r.ReadDouble("Depth", 0);
            MinDia = r.ReadDouble("MinDia", 0);
        }

        public void WriteXml(XmlWriter writer)
        {
            XmlExtendedWriter w = writer as XmlExtendedWriter;
            w.WriteValue("AvDensity", AvDensity);
            w.WriteValue("Depth", Depth);
            w.WriteValue("MinDia", MinDia);
        }
    }

    /// <summary>
    /// Gassed product whose density rises with depth: its yield stress, loaded, maximum and target
    /// cup densities, and the densities at which holes of a diameter range become critical.
    /// </summary>
    [XSerializable]
    public class CalculatedDensity : IXmlSerializable
    {
        public double YieldStress { get; set; }
        public double LoadedDensity { get; set; }
        public double MaxDensity { get; set; }
        public double TargetCupDensity { get; set; }
        /// <summary>
        /// Starts empty; ReadXml replaces the list instead of adding to it.
        /// </summary>
        public List<CriticalDensity> CriticalDensities { get; set; } = new List<CriticalDensity>();

        public XmlSchema GetSchema() { return null; }

        public void ReadXml(XmlReader reader)
        {
            XmlExtendedReader r = reader as XmlExtendedReader;
            YieldStress = r.ReadDouble("YieldStress", 0);
            LoadedDensity = r.ReadDouble("LoadedDensity", 0);
            MaxDensity = r.ReadDouble("MaxDensity", 0);
            TargetCupDensity = r.ReadDouble("TargetCupDensity", 0);
            CriticalDensities = new List<CriticalDensity>();
            r.ReadList("CriticalDensities", CriticalDensities);
        }

        public void WriteXml(XmlWriter writer)
        {
            XmlExtendedWriter w = writer as XmlExtendedWriter;
            w.WriteValue("YieldStress", YieldStress);
            w.WriteValue("LoadedDensity", LoadedDensity);
            w.WriteValue("MaxDensity", MaxDensity);
            w.WriteValue("TargetCupDensity", TargetCupDensity);
            // A null list is written as empty, so it reads back as an empty list.
            w.WriteList("CriticalDensities", CriticalDensities ?? new List<CriticalDensity>());
        }
    }

    /// <summary>The density at which product in holes of MinDiameter to MaxDiameter mm fails to detonate</summary>
    [XSerializable]
    public class CriticalDensity : IXmlSerializable
    {
        public double Density { get; set; }
        public double MaxDiameter { get; set; }
        public double MinDiameter { get; set; }

        public XmlSchema GetSchema() { return null; }

        public void ReadXml(XmlReader reader)
        {
            XmlExtendedReader r = reader as XmlExtendedReader;
            Density = r.ReadDouble("Density", 0);
            MaxDiameter = r.ReadDouble("MaxDiameter", 0);
            MinDiameter = r.ReadDouble("MinDiameter", 0);
        }

        public void WriteXml(XmlWriter writer)
        {
            XmlExtendedWriter w = writer as XmlExtendedWriter;
            w.WriteValue("Density", Density);
            w.WriteValue("MaxDiameter", MaxDiameter);
            w.WriteValue("MinDiameter", MinDiameter);
        }
    }
}
