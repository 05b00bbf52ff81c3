// Stand-ins for the support types of the maker's generated service clients: the call settings, a
// call's answer, the error a failed call throws, and the JSON writer for a contract.
using System;
using Newtonsoft.Json;

namespace Galmevo.SPCosmos.Client
{
    public class Configuration
    {
        public string AccessToken { get; set; }
    }

    public class ApiResponse<T>
    {
        public ApiResponse(int statusCode, T data)
        {
            StatusCode = statusCode;
            Data = data;
        }

        public int StatusCode { get; }
        public T Data { get; }
    }

    /// <summary>A failed call; ErrorCode is the HTTP status, 0 when the server was not reached.</summary>
    public class ApiException : Exception
    {
        public ApiException(int errorCode, string message) : base(message)
        {
            ErrorCode = errorCode;
        }

        public int ErrorCode { get; }
    }

    public static class ApiHelperClasses
    {
        /// <summary>The object as indented JSON.</summary>
        public static string ToJson(object value) => JsonConvert.SerializeObject(value, Formatting.Indented);
    }
}
