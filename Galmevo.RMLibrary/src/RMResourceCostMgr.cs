using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;
using Calnoza.Utils.IO;
using Calnoza.WinForms;

namespace Galmevo.RMLibrary
{
    /// <summary>
    /// The cost of one product in a cost schema: the product's id, its description, its cost per
    /// Unit, and (while editing) the blast's product it was made from.
    /// </summary>
    [XSerializable]
    public class RMResourceCostRecord : IXmlSerializable
    {
        public RMResourceCostRecord()
        {
        }

        public RMResourceCostRecord(string resourceID, string name, double cost, string unit, BaseResource resource)
        {
            ResourceID = resourceID;
            ResourceDisplayName = name;
            Cost = cost;
            Unit = unit;
            Resource = resource;
        }

        public string ResourceID { get; set; }
        /// <summary>The product as the cost list shows it (name, density, size)</summary>
        public string ResourceDisplayName { get; set; }
        public double Cost { get; set; }
        public string Unit { get; set; }
        public BaseResource Resource { get; set; }

        public XmlSchema GetSchema() { return null; }

        public void ReadXml(XmlReader reader)
        {
            XmlExtendedReader r = reader as XmlExtendedReader;
            ResourceID = r.ReadString("ResourceID", "");
            ResourceDisplayName = r.ReadString("Name", "");
            Cost = r.ReadDouble("Cost", 0);
            Unit = r.ReadString("Unit", "");
        }

        public void WriteXml(XmlWriter writer)
        {
            XmlExtendedWriter w = writer as XmlExtendedWriter;
            w.WriteValue("ResourceID", ResourceID ?? "");
            w.WriteValue("Name", ResourceDisplayName ?? "");
            w.WriteValue("Cost", Cost);
            w.WriteValue("Unit", Unit ?? "");
        }
    }

    /// <summary>
    /// A cost schema: product costs kept in a file of their own (*.rmcost) so that one set of
    /// prices can be loaded into any blast.
    /// </summary>
    [XSerializable]
    public class RMResourceCostMgr : IXmlSerializable
    {
        private const string ROOT_NAME = "RMResourceCosts";

        private readonly List<RMResourceCostRecord> _Records = new List<RMResourceCostRecord>();

        public List<RMResourceCostRecord> Records { get { return _Records; } }

        /// <summary>The schema in the file; null (with the reason logged) when it cannot be read</summary>
        public static RMResourceCostMgr LoadFromFile(string fileName)
        {
            try
            {
                using (Stream stream = new FileStream(fileName, FileMode.Open, FileAccess.Read))
                {
                    XmlExtendedReader reader = new XmlExtendedReader(stream);
                    reader.AddDefaultClasses(typeof(RMResourceCostMgr).Assembly);
                    reader.XmlRootName = ROOT_NAME;
                    reader.BeginDoc();
                    RMResourceCostMgr mgr = reader.ReadObjectValue("Costs") as RMResourceCostMgr;
                    reader.EndDoc();
                    return mgr;
                }
            }
            catch (Exception ex)
            {
                IOExceptionCheck.CheckReadingException(ex, fileName);
                return null;
            }
        }

        public void SaveToFile(string fileName)
        {
            try
            {
                using (Stream stream = new FileStream(fileName, FileMode.Create))
                {
                    XmlExtendedWriter writer = new XmlExtendedWriter(stream, Encoding.UTF8);
                    writer.XmlRootName = ROOT_NAME;
                    writer.Description = "Resource cost schema";
                    writer.BeginDoc();
                    writer.WriteValue("Costs", this);
                    writer.EndDoc();
                    writer.Flush();
                }
            }
            catch (Exception ex)
            {
                IOExceptionCheck.CheckWritingException(ex, fileName);
            }
        }

        public XmlSchema GetSchema() { return null; }

        public void ReadXml(XmlReader reader)
        {
            (reader as XmlExtendedReader).ReadList("Records", _Records);
        }

        public void WriteXml(XmlWriter writer)
        {
            (writer as XmlExtendedWriter).WriteList("Records", _Records);
        }
    }
}
