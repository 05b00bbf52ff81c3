// Stand-in piece for Calnoza.Utils.IO's PreferenceMgr, LogFile and LogLevel, which are core006's (issue 6):
// only what Calnoza.WinForms calls, with the signatures core006 gave them, values kept in memory and log
// lines dropped. Delete this file when core006's classes are merged.
using System.Collections.Generic;
using System.Globalization;

namespace Calnoza.Utils.IO {
    public enum LogLevel { Debug, INFORMATION, ERROR }

    public class LogFile {
        public static void Add (LogLevel level, string message) {
        }
    }

    public class PreferenceMgr {
        private static PreferenceMgr _UserData;
        private readonly Dictionary<string, string> _Values = new Dictionary<string, string> ();

        public static PreferenceMgr UserData => _UserData ?? (_UserData = new PreferenceMgr (null));

        public PreferenceMgr (string fileName) {
        }

        public string asString (string path, string defValue = "") => _Values.TryGetValue (path, out string v) ? v : defValue;

        public void SetValue (string path, object value) => _Values[path] = System.Convert.ToString (value, CultureInfo.InvariantCulture);
    }
}
