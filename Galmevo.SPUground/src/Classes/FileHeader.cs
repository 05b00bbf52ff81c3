/*
 * Holds a project file's header and writes and reads it as one XML element per field, in the same
 * order both ways, through the program's extended XML writer and reader. Property initializers
 * give a new header its values, ReadXml replaces each of them, and the thumbnail is stored as a
 * base64 string that is empty when there is none.
 */
using System;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;
using Calnoza.Utils.IO;
using QuateLio;

namespace Galmevo.SPUground.Classes
{
    /// <summary>
    /// The project file's header (FileHeader.Xml of the project zip): title, author, description, the program that
    /// wrote it and the revision. The template list reads it without opening the whole project.
    /// </summary>
    [XSerializable]
    public class FileHeader : IFileHeader, IXmlSerializable
    {
        public string Title { get; set; } = "";
        public string Author { get; set; } = "";
        public string Description { get; set; } = "";
        public string FileVersion { get; set; } = "1";
        public string ApplicationName { get; set; } = "SPUground";
        /// <summary>
        /// Takes the running assembly's version, so a new header names the program build that
        /// creates it.
        /// </summary>
        public string ApplicationVersion { get; set; } = typeof(FileHeader).Assembly.GetName().Version.ToString();
        public int Revision { get; set; }
        public byte[] Thumbnail { get; set; }

        public XmlSchema GetSchema()
        {
            return null;
        }

        public void ReadXml(XmlReader reader)
        {
            XmlExtendedReader r = (XmlExtendedReader)reader;
            Title = r.ReadString("Title", "");
            Author = r.ReadString("Author", "");
            Description = r.ReadString("Description", "");
            // These three reads pass the property's current value as the fallback, where the three
            // reads above pass an empty string.
            FileVersion = r.ReadString("FileVersion", FileVersion);
            ApplicationName = r.ReadString("ApplicationName", ApplicationName);
            ApplicationVersion = r.ReadString("ApplicationVersion", ApplicationVersion);
            Revision = r.ReadInt("Revision", 0);
            string thumbnail = r.ReadString("Thumbnail", "");
            // An empty string means there is no thumbnail and gives null. Any other text must be
            // valid base64, or FromBase64String throws FormatException.
            Thumbnail = thumbnail.Length == 0 ? null : Convert.FromBase64String(thumbnail);
        }

        public void WriteXml(XmlWriter writer)
        {
            XmlExtendedWriter w = (XmlExtendedWriter)writer;
            w.WriteValue("Title", Title);
            w.WriteValue("Author", Author);
            w.WriteValue("Description", Description);
            w.WriteValue("FileVersion", FileVersion);
            w.WriteValue("ApplicationName", ApplicationName);
            w.WriteValue("ApplicationVersion", ApplicationVersion);
            w.WriteValue("Revision", Revision);
            // Null is written as an empty string, which ReadXml turns back into null, so an empty
            // array also reads back as null.
            w.WriteValue("Thumbnail", Thumbnail == null ? "" : Convert.ToBase64String(Thumbnail));
        }
    }
}
