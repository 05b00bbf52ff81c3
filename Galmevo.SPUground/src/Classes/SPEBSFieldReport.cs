/*
 * Holds what is recorded in the field for an electronic blast and serializes it through the
 * program's extended XML reader and writer. The report writes its two strings and then its list of
 * logger entries, and each entry writes its own nine values. The report always holds MAX_LOGGERS
 * entries, so reading replaces entries by position and never resizes the list.
 */
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;
using Calnoza.Utils.IO;

namespace Galmevo.SPUground.Classes
{
    /// <summary>
    /// What the shot firer records in the field for an electronic blast: the readings of each logger (while logging,
    /// at the final check and at the blast), the blaster's status and comments.
    /// </summary>
    [XSerializable]
    public class SPEBSFieldReport : IXmlSerializable
    {
        /// <summary>The most loggers a blaster supports (DefaultValues.MaxEBSHardwareLoggers).</summary>
        public const int MAX_LOGGERS = 24;

        /// <summary>One entry per logger number, the first for logger 1.</summary>
        public List<SPEBSLoggerFieldData> LoggerData { get; } = Enumerable.Range(0, MAX_LOGGERS).Select(x => new SPEBSLoggerFieldData()).ToList();

        public string BlasterStatus { get; set; } = "";
        public string FieldComments { get; set; } = "";

        public XmlSchema GetSchema()
        {
            return null;
        }

        public void ReadXml(XmlReader reader)
        {
            // The reader must be an XmlExtendedReader, because any other XmlReader makes this cast
            // throw InvalidCastException.
            XmlExtendedReader r = (XmlExtendedReader)reader;
            BlasterStatus = r.ReadString("BlasterStatus", "");
            FieldComments = r.ReadString("FieldComments", "");
            // Entries are read into a separate list because LoggerData has no setter and must keep
            // its MAX_LOGGERS slots.
            var data = new List<SPEBSLoggerFieldData>();
            r.ReadList("LoggerData", data);
            // Replaces slots by position up to the shorter of the two lengths. A file with 30
            // entries fills all 24 slots and drops the last 6. A file with 3 entries replaces
            // slots 1 to 3 and leaves slots 4 to 24 as they were.
            for (int i = 0; i < data.Count && i < MAX_LOGGERS; i++)
                LoggerData[i] = data[i];
        }

        public void WriteXml(XmlWriter writer)
        {
            XmlExtendedWriter w = (XmlExtendedWriter)writer;
            w.WriteValue("BlasterStatus", BlasterStatus);
            w.WriteValue("FieldComments", FieldComments);
            // Writes all 24 slots, unused ones included, so each logger reads back at its own
            // position.
            w.WriteList("LoggerData", LoggerData);
        }
    }

    /// <summary>A logger's field readings: detonators found, leakage, errors and times.</summary>
    [XSerializable]
    public class SPEBSLoggerFieldData : IXmlSerializable
    {
        public int ActualDets { get; set; }
        public double LeakageLogging { get; set; }
        public string ErrorsLogging { get; set; } = "";
        public string TimeLogging { get; set; } = "";
        public double LeakageFinal { get; set; }
        public string ErrorsFinal { get; set; } = "";
        public string TimeFinal { get; set; } = "";
        public double Current { get; set; }
        public string ErrorsBlast { get; set; } = "";

        public XmlSchema GetSchema()
        {
            return null;
        }

        public void ReadXml(XmlReader reader)
        {
            // Each read passes zero or an empty string as its fallback, which are the same values
            // a new entry starts with.
            XmlExtendedReader r = (XmlExtendedReader)reader;
            ActualDets = r.ReadInt("ActualDets", 0);
            LeakageLogging = r.ReadDouble("LeakageLogging", 0);
            ErrorsLogging = r.ReadString("ErrorsLogging", "");
            TimeLogging = r.ReadString("TimeLogging", "");
            LeakageFinal = r.ReadDouble("LeakageFinal", 0);
            ErrorsFinal = r.ReadString("ErrorsFinal", "");
            TimeFinal = r.ReadString("TimeFinal", "");
            Current = r.ReadDouble("Current", 0);
            ErrorsBlast = r.ReadString("ErrorsBlast", "");
        }

        public void WriteXml(XmlWriter writer)
        {
            // Writes the same nine element names, in the same order, that ReadXml reads.
            XmlExtendedWriter w = (XmlExtendedWriter)writer;
            w.WriteValue("ActualDets", ActualDets);
            w.WriteValue("LeakageLogging", LeakageLogging);
            w.WriteValue("ErrorsLogging", ErrorsLogging);
            w.WriteValue("TimeLogging", TimeLogging);
            w.WriteValue("LeakageFinal", LeakageFinal);
            w.WriteValue("ErrorsFinal", ErrorsFinal);
            w.WriteValue("TimeFinal", TimeFinal);
            w.WriteValue("Current", Current);
            w.WriteValue("ErrorsBlast", ErrorsBlast);
        }
    }
}
