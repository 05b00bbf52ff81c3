
/*
 * Turns detonator upload data and exception codes into text for users. WebGenStatus maps a few
 * numeric DetStatus codes to localized resource strings and returns an empty string for any other
 * code. WebGenTestResult maps the test-result enum to fixed English text. The two exception
 * helpers translate known codes and pass unknown ones through unchanged.
 */
using Galmevo.WinForms;
using Galmevo.WinForms;

using Galmevo.SPUground.Properties;

using Galmevo.CommonDesign;
namespace Galmevo.SPUground.Classes
{
    public class EncoderData
    {
        public static string WebGenStatus(SPIkonDetUpData detData)
        {
            // These are exact matches against fixed codes; the order of the checks does not matter
            // because the codes are distinct.
            if (detData.DetStatus == 39)
            {
                return strResources.stWebGenStatusDetonatorTestOk;
            }
            else if (detData.DetStatus == 103)
            {
                return strResources.stWebGenStatusFaultyFuseheadTest;
            }
            else if (detData.DetStatus == 167)
            {
                return strResources.stWebGenStatusSelfTestFailure;
            }
            else if (detData.DetStatus == 23)
            {
                return strResources.stWebGenStatusDataError;
            }
            else if (detData.DetStatus == 0)
            {
                return strResources.stWebGenStatusUndefinedError;
            }
            // Unmatched codes give an empty string, not null.
            return string.Empty;
        }

        /// <summary>
        /// Values are explicit, from 0 to 9; a stored value outside this range reaches the fallback
        /// in WebGenTestResult.
        /// </summary>
        public enum WebGenTestResultType
        {
            OK = 0,
            NoReply = 1,
            Faulty = 2,
            NotTested = 3,
            DataError = 4,
            LowVolt = 5,
            Programmed = 6,
            Undefined = 7,
            Fusehead = 8,
            CommWarning = 9
        }

        public static string WebGenTestResult(SPIkonDetUpData detData)
        {
            // Unlike WebGenStatus, these texts are fixed English strings rather than resources.
            switch (detData.WgTestResult)
            {
                case WebGenTestResultType.OK: return "detonator tested ok – no error";
                case WebGenTestResultType.NoReply: return "detonator does not reply";
                case WebGenTestResultType.Faulty: return "selftest failure (faulty detonator)";
                case WebGenTestResultType.NotTested: return "not tested";
                case WebGenTestResultType.DataError: return "data error(crc mismatch)";
                case WebGenTestResultType.LowVolt: return "cap voltage low";
                case WebGenTestResultType.Programmed: return "detonator programmed";
                case WebGenTestResultType.Undefined: return "undefined error";
                case WebGenTestResultType.Fusehead: return "faulty fusehead test";
                case WebGenTestResultType.CommWarning: return "Communication warning";
            }
            // Only reached for values outside the enum; they are reported as undefined errors.
            return "undefined error";
        }

        public static string WebGenExceptionType(string exceptionType)
        {
            // Comparisons are exact and case-sensitive, and a null input comes back as null.
            if (exceptionType == "MISSING_DET")
                return "Primer will not be used";
            if (exceptionType == "MISSING_HOLE")
                return "Hole will not be loaded";
            return exceptionType;
        }

        public static string WebGenExceptionReason(string exceptionReason)
        {
            // Uses the same matching rules as WebGenExceptionType: exact and case-sensitive, with
            // unknown or null reasons returned as given.
            if ((exceptionReason == "BLOCKED_HOLE") )
                return "blocked hole";
            if ((exceptionReason == "NOT_DRILLED"))
                return "hole not drilled";
            if (exceptionReason == "DELETED")
                return "user deleted the hole/primer";
            if (exceptionReason == "CANNOT_LOG")
                return "Primer issue";
            return exceptionReason;
        }

    }
}
