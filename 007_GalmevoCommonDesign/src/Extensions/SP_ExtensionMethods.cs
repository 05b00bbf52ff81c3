using System.IO;
using System.Xml.Serialization;

namespace Galmevo.CommonDesign.Extensions
{
    /// <summary>
    /// Writes an object of the logger's XML model to a string and reads it back (XmlSerializer).
    /// </summary>
    public static class SP_ExtensionMethods
    {
        public static string Serialise<T>(this T value)
        {
            using (StringWriter writer = new StringWriter())
            {
                new XmlSerializer(typeof(T)).Serialize(writer, value);
                return writer.ToString();
            }
        }

        public static T Deserialise<T>(this string xml)
        {
            using (StringReader reader = new StringReader(xml))
                return (T)new XmlSerializer(typeof(T)).Deserialize(reader);
        }
    }
}
