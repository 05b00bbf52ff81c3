using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace Galmevo.SPUground.Imports
{
	public class ExplosivesLookupMgr
	{
		Dictionary<string, string> _ExplosivesLookup = new Dictionary<string, string>();	// Mapping from Explosive name to Explosive RID

		public ExplosivesLookupMgr() { }

        public string ExplosivesLookupString
        {
            get
            {
                return GetLookups();
            }

            set
            {
                SetLookups(value);
            }
        }

        public bool HasAllLookups(string[] required)
        {
			// Search the required strings that do not exist in the lookup table return false immediately
			foreach(string s in required)
			{
				// Blank required names never count as missing.
				if (string.IsNullOrWhiteSpace(s)) continue;
				if (!_ExplosivesLookup.ContainsKey(s)) return false;
			}

			return true;
        }

        public bool EditLookups( IWin32Window parent, string[] required )
        {
			return ExplosivesLookupDlg.Execute(parent, _ExplosivesLookup, required);
        }

		public string GetLookup(string explos)
		{
			if (explos != null && _ExplosivesLookup.ContainsKey( explos.Trim() ))
			{
				// Returns RID
				return _ExplosivesLookup[explos.Trim()];
			}
			else
				return null;
		}

		public void AddLookup(string key, string value)
		{
			// value is RID
			_ExplosivesLookup.Add(key, value);
		}

		private void SetLookups(string s)
		{
			_ExplosivesLookup.Clear();

			if (s == "") return;

			char[] sep = {'|'};
			// Empty items are kept, so an empty key or value stays in its pair:
			// "A||B|C|" gives A mapped to an empty value and B mapped to C.
			string[] items = s.Split(sep, StringSplitOptions.None);

			for(int i = 0; i < items.Length; i++)
			{
				// Get key-value pair and advance index
				string key = items[i];
				// An unpaired trailing item is ignored rather than raising an error.
				if (++i >= items.Length) break;
				string value = items[i];

				// A repeated key in the text throws here, leaving the pairs read so far in the
				// table.
				_ExplosivesLookup.Add(key, value);
			}
		}

		private string GetLookups()
		{
			string s = "";
			foreach (KeyValuePair<string, string> kvp in _ExplosivesLookup)
			{
				// Every pair ends with a separator, e.g. "A|1|B|2|". A name or RID that contains
				// '|' will not read back as the same pair.
				s = s + kvp.Key + "|" + kvp.Value + "|";
			}
			return s;
		}
	}
}
