/*
 * Models an error response with a numeric code, a message and a list of error details. Every
 * constructor leaves the list non-null, though the public setter can still assign null.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Cosmos.Contracts.Api
{
    [Serializable]
    public class Error
    {
        public int Code { get; set; }
        public string Message { get; set; }

        public List<ErrorDetail> Errors { get; set; } = new List<ErrorDetail>();

        public Error()
        {
        }

        /// <summary>
        /// Casting the params array selects the sequence overload rather than calling this one
        /// again.
        /// </summary>
        public Error(int code, string message, params ErrorDetail[] errors)
            : this(code, message, (IEnumerable<ErrorDetail>) errors)
        {
        }
        public Error(int code, string message, IEnumerable<ErrorDetail> errors)
            : this()
        {
            Code = code;
            Message = message;
            // A null sequence becomes an empty list; otherwise the items are copied, so later
            // changes to the caller's collection do not show here.
            Errors = errors?.ToList() ?? new List<ErrorDetail>();
        }
        [Obsolete("Just use the equivalent constructor for this class.")]
        public static Error CreateErrorObject(int code, string friendlyMessage, params ErrorDetail[] errorDetails)
        {
            return new Error(code, friendlyMessage, (IEnumerable<ErrorDetail>) errorDetails);
        }

        [Obsolete("Just use the equivalent constructor for this class.")]
        public static Error CreateErrorObject(int code, string friendlyMessage, IEnumerable<ErrorDetail> errorDetails)
        {
            return new Error(code, friendlyMessage, errorDetails);
        }
    }
}
