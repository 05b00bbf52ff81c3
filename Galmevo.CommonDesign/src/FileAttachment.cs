using System.IO;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;
using Calnoza.Utils.IO;

namespace Galmevo.CommonDesign
{
    /// <summary>
    /// A file attached to a hole: its name and contents, written with the hole.
    /// </summary>
    [XSerializable]
    public class FileAttachment : IXmlSerializable
    {
        public string FileName { get; set; } = "";
        public byte[] Data { get; set; } = new byte[0];

        public XmlSchema GetSchema()
        {
            return null;
        }

        public void ReadXml(XmlReader reader)
        {
            XmlExtendedReader r = reader as XmlExtendedReader;
            FileName = r.ReadString("FileName", "");
            string data = r.ReadString("Data", "");
            Data = string.IsNullOrEmpty(data) ? new byte[0] : System.Convert.FromBase64String(data);
        }

        public void WriteXml(XmlWriter writer)
        {
            XmlExtendedWriter w = writer as XmlExtendedWriter;
            w.WriteValue("FileName", FileName);
            w.WriteValue("Data", System.Convert.ToBase64String(Data));
        }
    }

    /// <summary>
    /// A file attached to a blast, handed out as a stream to read it.
    /// </summary>
    public class FileAttachmentStream
    {
        public string FileName { get; set; }
        public Stream Stream { get; set; }
    }
}
