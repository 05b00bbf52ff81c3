using System;
using System.Linq;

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
    }
}
