/*
 * RockResource keeps a rock type's density as a resource whose ids all come from its name, and
 * copies or serializes that density beside the base fields. RMRockClass is a standalone
 * name-and-density value built from a RockResource by FromResource. FragmentationPair is a plain
 * size and percent-passing point.
 */
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;
using Calnoza.Utils.IO;
using static QuateLio.UndoManager;

namespace Galmevo.RMLibrary
{
    /// <summary>
    /// A rock type as older files kept it among the resources; strata now hold an RMRockClass
    /// made from it.
    /// </summary>
    [XSerializable]
    public class RockResource : BaseResource
    {
        private double _Density;

        public RockResource()
        {
            _ResType = "ROCK";
            _IsCosmosProduct = false;
        }

        /// <summary>t/m³</summary>
        public double Density { get { return _Density; } set { _Density = value; } }

        /// <summary>
        /// The name takes the place of the pack name in the GRID, and RID and RIDNoPack return that
        /// same value.
        /// </summary>
        public override string GetGRID() { return MakeGRID(this, _Name); }
        public override string GetRID() { return GetGRID(); }
        public override string GetRIDNoPack() { return GetGRID(); }
        public override string GetEditStr() { return _Name; }

        public override void AssignData(object anObj, AssignDataType assignType)
        {
            base.AssignData(anObj, assignType);
            // The base fields are copied first. Density is copied only when the source is a
            // RockResource; otherwise the current density is kept.
            if (anObj is RockResource rock)
                _Density = rock._Density;
        }

        public override object Clone()
        {
            RockResource res = new RockResource();
            // Cloning copies through AssignData, so any new field has to be copied there as well
            // or clones will lose it.
            res.AssignData(this, AssignDataType.Standard);
            return res;
        }

        public override void ReadXml(XmlReader reader)
        {
            base.ReadXml(reader);
            XmlExtendedReader r = reader as XmlExtendedReader;
            // Reading mirrors WriteXml's "RockResource" wrapper. A missing Density reads as 0.
            r.ReadWrapper();
            _Density = r.ReadDouble("Density", 0);
            r.EndWrapper();
        }

        public override void WriteXml(XmlWriter writer)
        {
            base.WriteXml(writer);
            XmlExtendedWriter w = writer as XmlExtendedWriter;
            w.WriteWrapper("RockResource");
            w.WriteValue("Density", _Density);
            w.EndWrapper();
        }
    }

    /// <summary>
    /// The rock of a geology layer: its name and density.
    /// </summary>
    [XSerializable]
    public class RMRockClass : IXmlSerializable
    {
        public string Name { get; set; } = "";
        /// <summary>t/m³</summary>
        public double Density { get; set; }

        public static RMRockClass FromResource(RockResource resource)
        {
            // The values are copied, so later edits to the resource do not change a rock class
            // already made from it.
            return new RMRockClass { Name = resource.Name, Density = resource.Density };
        }

        public override string ToString() { return Name; }

        public XmlSchema GetSchema() { return null; }

        public void ReadXml(XmlReader reader)
        {
            // Unlike RockResource, no wrapper is read or written here. A missing Name reads as ""
            // and a missing Density as 0.
            XmlExtendedReader r = reader as XmlExtendedReader;
            Name = r.ReadString("Name", "");
            Density = r.ReadDouble("Density", 0);
        }

        public void WriteXml(XmlWriter writer)
        {
            XmlExtendedWriter w = writer as XmlExtendedWriter;
            w.WriteValue("Name", Name);
            w.WriteValue("Density", Density);
        }
    }

    /// <summary>A point of a fragment size distribution: Percent passing at Size mm</summary>
    public class FragmentationPair
    {
        public double Size { get; set; }
        public double Percent { get; set; }
    }
}
