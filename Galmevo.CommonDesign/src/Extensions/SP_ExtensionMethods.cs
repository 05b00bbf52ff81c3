using System;
using System.IO;
using System.Text;
using System.Xml;
using System.Xml.Serialization;

namespace Galmevo.CommonDesign.Extensions
{
    /// <summary>
    /// Writes an object of the logger's XML model to a string and reads it back (XmlSerializer),
    /// and the small tests the logger code makes on values.
    /// </summary>
    public static class SP_ExtensionMethods
    {
        public static string Serialise<T>(this T value)
        {
            return value.Serialise(Encoding.UTF8, false);
        }

        /// <summary>
        /// The object as XML text in the encoding, with or without the XML declaration. No indenting and no namespace
        /// declarations, so that an element is the same text alone as inside its parent (the logger file's fingerprint
        /// is taken from its Pattern alone and checked on the whole file).
        /// </summary>
        public static string Serialise<T>(this T value, Encoding encoding, bool omitXmlDeclaration)
        {
            using (MemoryStream stream = new MemoryStream())
            {
                var noNamespaces = new XmlSerializerNamespaces();
                noNamespaces.Add("", "");
                using (XmlWriter writer = XmlWriter.Create(stream, new XmlWriterSettings { Encoding = encoding, OmitXmlDeclaration = omitXmlDeclaration }))
                    new XmlSerializer(typeof(T)).Serialize(writer, value, noNamespaces);
                return encoding.GetString(stream.ToArray()).TrimStart('\uFEFF');
            }
        }

        public static T Deserialise<T>(this string xml)
        {
            using (StringReader reader = new StringReader(xml))
                return (T)new XmlSerializer(typeof(T)).Deserialize(reader);
        }

        public static bool IsNull(this object value) => value == null;

        public static bool IsNotNull(this object value) => value != null;

        public static bool IsNotNullOrEmpty(this string value) => !string.IsNullOrEmpty(value);

        /// <summary>Hexadecimal text ("00A1F3C2") as a number.</summary>
        public static uint FromHexToUInt(this string hex) => Convert.ToUInt32(hex, 16);
    }
}
