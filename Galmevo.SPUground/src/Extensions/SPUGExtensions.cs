using System;
using System.IO;
using System.Linq;
using System.Xml.Serialization;

namespace Galmevo.SPUground.Extensions
{
    /// <summary>
    /// Small checks the logger and blast code calls on values (string lengths and decimal places) beside 007's
    /// SP_ExtensionMethods, and reading the logger's XML bytes.
    /// </summary>
    public static class SPUGExtensions
    {
        /// <summary>
        /// With ignoreWhiteSpace a string of blanks counts as empty too.
        /// </summary>
        public static bool IsNullOrEmpty(this string value, bool ignoreWhiteSpace = true) =>
            ignoreWhiteSpace ? string.IsNullOrWhiteSpace(value) : string.IsNullOrEmpty(value);

        /// <summary>The value as a T; null when it is none.</summary>
        public static T As<T>(this object value) where T : class => value as T;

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

    
        /// <summary>The text trimmed and cut to at most maxLength characters (null gives "").</summary>
        public static string TruncateWithTrim(this string value, int maxLength)
        {
            string s = (value ?? "").Trim();
            return s.Length <= maxLength ? s : s.Substring(0, maxLength).Trim();
        }

        /// <summary>The object read from XML bytes (XmlSerializer).</summary>
        public static T ToObject<T>(this byte[] data)
        {
            using (MemoryStream ms = new MemoryStream(data))
                return (T)new XmlSerializer(typeof(T)).Deserialize(ms);
        }
    }
}
