using System;
using System.IO;
using System.Text;

namespace Calnoza.Utils.IO {
    /// <summary>
    /// Writes comma separated rows: WriteItem adds a field to the current row, NewLine ends it.
    /// Fields holding a comma, a quote or a line break are quoted; a null field is left empty.
    /// </summary>
    public class CSVWriter : IDisposable {
        private readonly StreamWriter _Writer;
        private bool _RowStarted;

        public CSVWriter (string fileName, bool append) => _Writer = new StreamWriter (fileName, append, Encoding.UTF8);

        public void WriteItem (object value) {
            if (_RowStarted)
                _Writer.Write (',');
            _RowStarted = true;
            string item = Convert.ToString (value, System.Globalization.CultureInfo.InvariantCulture);
            if (item.IndexOfAny (new[] { ',', '"', '\r', '\n' }) >= 0)
                item = "\"" + item.Replace ("\"", "\"\"") + "\"";
            _Writer.Write (item);
        }

        public void NewLine () {
            _Writer.WriteLine ();
            _RowStarted = false;
        }

        public void Dispose () => _Writer.Dispose ();
    }
}
