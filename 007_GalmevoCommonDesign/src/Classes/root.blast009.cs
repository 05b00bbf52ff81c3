using System.Xml;
using System.Xml.Serialization;

namespace Galmevo.CommonDesign.Classes
{
    // The logger's attributes that 009's logger II import and checks read; piece written by blast009 until 007
    // holds them.
    public partial class rootPatternBlasterLogger
    {
        [XmlAttribute()]
        public uint SerialNo { get; set; }
        [XmlAttribute()]
        public string Version { get; set; }
        [XmlAttribute()]
        public string Alias { get; set; }
        [XmlAttribute()]
        public string PreviousId { get; set; }
        [XmlAttribute()]
        public string LIFVersion { get; set; }
        [XmlAttribute()]
        public uint Unlogged { get; set; }
        /// <summary>Elements a pattern sent to the logger must not hold; kept as read so they can be reported.</summary>
        [XmlAnyElement("Blast")]
        public XmlElement Blast { get; set; }
        [XmlAnyElement("LogParams")]
        public XmlElement LogParams { get; set; }
    }
}
