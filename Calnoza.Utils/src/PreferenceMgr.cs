using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Xml;

namespace Calnoza.Utils.IO {
    /// <summary>
    /// A store of preferences addressed by paths such as "Node/Sub/Name". UserData is the user's
    /// store, kept in a file in the program's folder under the user's application data; each value
    /// set is written to the file at once. Defaults set with SetDefault live for the session only
    /// and give way to a stored value.
    /// </summary>
    public class PreferenceMgr {
        private static PreferenceMgr _UserData;

        private readonly Dictionary<string, string> _Values = new Dictionary<string, string> ();
        private readonly Dictionary<string, string> _Defaults = new Dictionary<string, string> ();

        public static PreferenceMgr UserData => _UserData ?? (_UserData = new PreferenceMgr (Path.Combine (LogFile.AppDataFolder, "UserData.xml")));

        public string FileName { get; }

        public PreferenceMgr (string fileName) {
            FileName = fileName;
            if (!File.Exists (fileName))
                return;
            XmlDocument doc = new XmlDocument ();
            doc.Load (fileName);
            foreach (XmlElement el in doc.DocumentElement.GetElementsByTagName ("Pref"))
                _Values[el.GetAttribute ("path")] = el.InnerText;
        }

        public bool DoesPathExist (string path) {
            foreach (string key in _Values.Keys)
                if (key == path || key.StartsWith (path + "/"))
                    return true;
            return false;
        }

        /// <summary>
        /// The preferences under a node, read by paths relative to it (a copy: it stores nothing).
        /// </summary>
        public PreferenceMgr NavigatePath (string path) {
            PreferenceMgr node = new PreferenceMgr (null);
            foreach (KeyValuePair<string, string> pair in _Values)
                if (pair.Key.StartsWith (path + "/"))
                    node._Values[pair.Key.Substring (path.Length + 1)] = pair.Value;
            return node;
        }

        public string asString (string path, string defValue = "") => Find (path) ?? defValue;

        public double asDouble (string path, double defValue = 0) =>
            double.TryParse (Find (path), NumberStyles.Float, CultureInfo.InvariantCulture, out double val) ? val : defValue;

        public int asInteger (string path, int defValue = 0) =>
            int.TryParse (Find (path), NumberStyles.Integer, CultureInfo.InvariantCulture, out int val) ? val : defValue;

        public bool asBool (string path, bool defValue = false) => bool.TryParse (Find (path), out bool val) ? val : defValue;

        /// <summary>
        /// The stored text may be the member's name or its number.
        /// </summary>
        public object asEnum (string path, Type enumType, object defValue = null) {
            string text = Find (path);
            try {
                if (text != null)
                    return Enum.Parse (enumType, text);
            } catch (ArgumentException) {
            }
            return Enum.ToObject (enumType, defValue ?? 0);
        }

        public void SetValue (string path, object value) {
            _Values[path] = Convert.ToString (value, CultureInfo.InvariantCulture);
            Save ();
        }

        public void SetDouble (string path, double value) => SetValue (path, value);

        public void SetInteger (string path, int value) => SetValue (path, value);

        public void SetDefault (string path, object value) => _Defaults[path] = Convert.ToString (value, CultureInfo.InvariantCulture);

        private string Find (string path) {
            if (_Values.TryGetValue (path, out string val) || _Defaults.TryGetValue (path, out val))
                return val;
            return null;
        }

        private void Save () {
            Directory.CreateDirectory (Path.GetDirectoryName (FileName));
            using (XmlTextWriter w = new XmlTextWriter (FileName, System.Text.Encoding.UTF8)) {
                w.Formatting = Formatting.Indented;
                w.WriteStartDocument ();
                w.WriteStartElement ("UserData");
                foreach (KeyValuePair<string, string> pair in _Values) {
                    w.WriteStartElement ("Pref");
                    w.WriteAttributeString ("path", pair.Key);
                    w.WriteString (pair.Value);
                    w.WriteEndElement ();
                }
                w.WriteEndElement ();
            }
        }
    }
}
