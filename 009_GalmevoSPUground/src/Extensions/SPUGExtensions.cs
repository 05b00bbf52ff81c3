using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml;
using System.Xml.Serialization;

namespace Galmevo.SPUground.Extensions
{
    /// <summary>
    /// Small checks the logger and blast code calls on values: null tests, string lengths and decimal places.
    /// </summary>
    public static class SPUGExtensions
    {
        public static bool IsNull(this object value) => value == null;

        public static bool IsNotNull(this object value) => value != null;

        /// <summary>
        /// With ignoreWhiteSpace a string of blanks counts as empty too.
        /// </summary>
        public static bool IsNullOrEmpty(this string value, bool ignoreWhiteSpace = true) =>
            ignoreWhiteSpace ? string.IsNullOrWhiteSpace(value) : string.IsNullOrEmpty(value);

        public static bool IsNotNullOrEmpty(this string value) => !string.IsNullOrEmpty(value);

        /// <summary>
        /// A null string has length zero.
        /// </summary>
        public static bool HasZeroToMaxLength(this string value, int maxLength) => (value?.Length ?? 0) <= maxLength;

        public static bool ContainsAny(this string value, params string[] items) =>
            value != null && items.Any(value.Contains);

        /// <summary>
        /// True when the text is a decimal number with at most the given number of decimal places.
        /// </summary>
        public static bool IsDecimalAndHasMaxDecimalPlacesOf(this string value, int places) =>
            decimal.TryParse(value, out decimal d) && d.HasZeroToMaxFractionDigits(places);

        public static bool HasZeroToMaxFractionDigits(this decimal value, int maxDigits) =>
            decimal.Round(value, maxDigits) == value;

        public static uint FromHexToUInt(this string value) => Convert.ToUInt32(value, 16);
    
        /// <summary>The text trimmed and cut to at most maxLength characters (null gives "").</summary>
        public static string TruncateWithTrim(this string value, int maxLength)
        {
            string s = (value ?? "").Trim();
            return s.Length <= maxLength ? s : s.Substring(0, maxLength).Trim();
        }

        /// <summary>
        /// The object written as XML (XmlSerializer) in the given encoding; a fragment (omitDeclaration) has no XML
        /// declaration and no namespace declarations.
        /// </summary>
        public static string Serialise<T>(this T value, Encoding encoding, bool omitDeclaration)
        {
            XmlWriterSettings settings = new XmlWriterSettings { Encoding = encoding, OmitXmlDeclaration = omitDeclaration };
            XmlSerializerNamespaces namespaces = new XmlSerializerNamespaces();
            if (omitDeclaration)
                namespaces.Add("", "");
            using (MemoryStream ms = new MemoryStream())
            {
                using (XmlWriter writer = XmlWriter.Create(ms, settings))
                    new XmlSerializer(typeof(T)).Serialize(writer, value, namespaces);
                byte[] bytes = ms.ToArray();
                int preamble = encoding.GetPreamble().Length;
                bool hasPreamble = preamble > 0 && bytes.Length >= preamble && bytes.Take(preamble).SequenceEqual(encoding.GetPreamble());
                return hasPreamble ? encoding.GetString(bytes, preamble, bytes.Length - preamble) : encoding.GetString(bytes);
            }
        }
    
        /// <summary>The object read from XML bytes (XmlSerializer).</summary>
        public static T ToObject<T>(this byte[] data)
        {
            using (MemoryStream ms = new MemoryStream(data))
                return (T)new XmlSerializer(typeof(T)).Deserialize(ms);
        }
    }
}
