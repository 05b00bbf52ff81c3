/*
 * Holds plan, site and environment settings as plain properties, copies them with Clone, and reads
 * and writes them as XML through the extended reader and writer. ReadXml and WriteXml use the same
 * element names in the same order, and some of those names differ from the property names.
 */
using Calnoza.Utils;
using Calnoza.Utils.IO;
using System;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace Galmevo.CommonDesign
{
    [XSerializable]
    public class BlastCosmosSettings : IXmlSerializable, ICloneable
    {
        public string PlanName { get; set; }
        public Guid SiteID { get; set; }
        public string SiteName { get; set; }
        public string Environment { get; set; }
        public string CountryCode { get; set; }
        public bool UseCountryProducts { get; set; }

        /// <summary>
        /// Builds a new instance with every property copied; the values are strings, a Guid and a
        /// bool, so the copy shares no mutable state with the original.
        /// </summary>
        public object Clone()
        {
            var settings = new BlastCosmosSettings
            {
                PlanName = this.PlanName,
                SiteID = this.SiteID,
                SiteName = this.SiteName,
                Environment = this.Environment,
                CountryCode = this.CountryCode,
                UseCountryProducts = this.UseCountryProducts
            };

            return settings;
        }

        public XmlSchema GetSchema()
        {
            return null;
        }

        public void ReadXml(XmlReader reader)
        {
            // Expects an XmlExtendedReader; the as cast gives null for any other reader.
            var extReader = reader as XmlExtendedReader;
            PlanName = extReader.ReadString("DrillPlanName");
            SiteID = extReader.ReadGuid("SiteID");
            SiteName = extReader.ReadString("SiteName");
            Environment = extReader.ReadString("CosmosEnv");
            CountryCode = extReader.ReadString("CosmosCountry");
            // Passes true as the default value for UseCountryProducts.
            UseCountryProducts = extReader.ReadBool("UseCountryProducts", true);
        }

        public void WriteXml(XmlWriter writer)
        {
            var extWriter = writer as XmlExtendedWriter;
            extWriter.WriteValue("DrillPlanName", PlanName);
            extWriter.WriteValue("SiteID", SiteID);
            extWriter.WriteValue("SiteName", SiteName);
            extWriter.WriteValue("CosmosEnv", Environment);
            extWriter.WriteValue("CosmosCountry", CountryCode);
            extWriter.WriteValue("UseCountryProducts", UseCountryProducts);
        }
    }
}
