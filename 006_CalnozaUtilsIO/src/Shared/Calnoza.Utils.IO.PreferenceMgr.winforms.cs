// Stand-in piece for Calnoza.Utils.IO.PreferenceMgr, which is core006's (issue 6): only the members that
// Calnoza.WinForms calls, the values kept in memory. Delete this file when core006's class is merged.
using System.Collections.Generic;

namespace Calnoza.Utils.IO {
    public partial class PreferenceMgr {
        private readonly Dictionary<string, string> _Values = new Dictionary<string, string> ();

        public static PreferenceMgr UserData { get; } = new PreferenceMgr (null);

        public PreferenceMgr (string fileName) {
        }

        public string asString (string path, string defaultValue) => _Values.TryGetValue (path, out string v) ? v : defaultValue;

        public void SetValue (string path, string value) => _Values[path] = value;
    }
}
