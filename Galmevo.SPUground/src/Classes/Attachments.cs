/*
 * Holds the project's attached files as a list and writes and reads it as an "Items" list through
 * the extended XML writer and reader. GetFileStreams hands out each attachment as its file name
 * with a memory stream over its bytes.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;
using Calnoza.Utils.IO;
using Galmevo.CommonDesign;

namespace Galmevo.SPUground.Classes
{
    /// <summary>
    /// Files attached to the project, kept in its project data.
    /// </summary>
    [XSerializable]
    public class Attachments : IAttachmentsContext, IXmlSerializable
    {
        readonly List<FileAttachment> _Items = new List<FileAttachment>();

        public List<FileAttachment> Items => _Items;

        public IEnumerable<FileAttachmentStream> GetFileStreams()
        {
            return _Items.Select(x => new FileAttachmentStream { FileName = x.FileName, Stream = new MemoryStream(x.Data) });
        }

        public XmlSchema GetSchema()
        {
            return null;
        }

        /// <summary>
        /// The reader must be an XmlExtendedReader, or the cast throws.
        /// </summary>
        public void ReadXml(XmlReader reader)
        {
            ((XmlExtendedReader)reader).ReadList("Items", _Items);
        }

        public void WriteXml(XmlWriter writer)
        {
            ((XmlExtendedWriter)writer).WriteList("Items", _Items);
        }
    }
}
