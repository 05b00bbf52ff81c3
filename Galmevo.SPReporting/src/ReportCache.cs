using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using System.Xml;
using System.Xml.Linq;
using Calnoza.WinForms;

namespace Galmevo.SPReporting
{
    /// <summary>
    /// One report template file (Name.Culture.frx): its name and culture (from the file name), its
    /// description and the report data sources it reads (from the file).
    /// </summary>
    public class ReportCacheItem
    {
        public string Name { get; set; }
        public string Culture { get; set; }
        public string Description { get; set; }
        public string FileName { get; set; }
        /// <summary>True for a template of the user's own (in the user's report folder).</summary>
        public bool User { get; set; }
        public List<string> DataSources { get; } = new List<string>();
        internal DateTime FileTime;

        /// <summary>Reads a template's details; a file that is no template (yet) throws.</summary>
        internal static ReportCacheItem Read(string fileName, bool user)
        {
            XElement report = XDocument.Load(fileName).Root;
            string name = Path.GetFileNameWithoutExtension(fileName);
            int dot = name.IndexOf('.');
            ReportCacheItem item = new ReportCacheItem
            {
                Name = dot < 0 ? name : name.Substring(0, dot),
                Culture = dot < 0 ? "" : name.Substring(dot + 1),
                FileName = fileName,
                User = user,
                FileTime = File.GetLastWriteTimeUtc(fileName)
            };
            item.Description = (string)report.Attribute("Description") ?? item.Name;
            // The sources of the top bands, and those named in [Source.Field] (nested bands name lists of their rows)
            HashSet<string> nested = new HashSet<string>(report.Elements("Band").Descendants("Band").Select(b => (string)b.Attribute("DataSource")));
            foreach (XElement band in report.Elements("Band"))
                AddSource(item.DataSources, (string)band.Attribute("DataSource"));
            foreach (Match m in Regex.Matches(report.ToString(), @"\[([^\[\].:]+)\.[^\[\]]+\]"))
                if (!nested.Contains(m.Groups[1].Value))
                    AddSource(item.DataSources, m.Groups[1].Value);
            return item;
        }

        private static void AddSource(List<string> sources, string source)
        {
            if (!string.IsNullOrEmpty(source) && !sources.Contains(source))
                sources.Add(source);
        }
    }

    /// <summary>
    /// The report templates the user can choose from: those that come with the program (the Reports
    /// folder beside it) and the user's own (the Reports folder of the program's data, where a
    /// template of the same name and culture takes the place of the program's). Reports lists those
    /// of the culture chosen (all for ""); templates are read again only when their file changes.
    /// </summary>
    public class ReportCache
    {
        public const string Extension = "*.frx";
        private readonly Dictionary<string, ReportCacheItem> _Files = new Dictionary<string, ReportCacheItem>(StringComparer.OrdinalIgnoreCase);
        private string _Culture;

        public ReportCache(string culture)
        {
            _Culture = culture ?? "";
            Update();
        }

        public static string ProgramFolder => Path.Combine(Path.GetDirectoryName(Application.ExecutablePath), "Reports");
        public static string UserFolder => AppUtils.GetAppDataSubfolder("Reports");

        /// <summary>The list shown; it stays the same list object through updates.</summary>
        public List<ReportCacheItem> Reports { get; } = new List<ReportCacheItem>();

        public string Culture
        {
            get { return _Culture; }
            set { _Culture = value ?? ""; Update(); }
        }

        /// <summary>
        /// Reads the folders again. Items still there keep their place in Reports; new ones are added
        /// at the end.
        /// </summary>
        public void Update()
        {
            Dictionary<string, ReportCacheItem> found = new Dictionary<string, ReportCacheItem>(StringComparer.OrdinalIgnoreCase);
            Scan(ProgramFolder, false, found);
            Scan(UserFolder, true, found);
            List<ReportCacheItem> shown = found.Values.Where(i => CultureMatches(i.Culture)).ToList();
            Reports.RemoveAll(i => !shown.Contains(i));
            Reports.AddRange(shown.Where(i => !Reports.Contains(i)));
        }

        /// <summary>The index in Reports of a report given as Name.Culture or as Name; -1 if none.</summary>
        public int IndexOfItem(string filename)
        {
            int index = Reports.FindIndex(i => string.Equals(i.Name + "." + i.Culture, filename, StringComparison.OrdinalIgnoreCase));
            return index >= 0 ? index : Reports.FindIndex(i => string.Equals(i.Name, filename, StringComparison.OrdinalIgnoreCase));
        }

        // A template of a neutral culture ("en") serves its specific cultures ("en-AU") too
        private bool CultureMatches(string culture)
        {
            return _Culture == "" || string.Equals(culture, _Culture, StringComparison.OrdinalIgnoreCase)
                || (culture != "" && _Culture.StartsWith(culture + "-", StringComparison.OrdinalIgnoreCase));
        }

        private void Scan(string folder, bool user, Dictionary<string, ReportCacheItem> found)
        {
            if (!Directory.Exists(folder))
                return;
            foreach (string file in Directory.GetFiles(folder, Extension))
            {
                ReportCacheItem item;
                if (!_Files.TryGetValue(file, out item) || item.FileTime != File.GetLastWriteTimeUtc(file))
                {
                    try { item = ReportCacheItem.Read(file, user); }
                    catch (Exception e) when (e is XmlException || e is IOException) { continue; } // Being written: read on its next change
                    _Files[file] = item;
                }
                found[item.Name + "." + item.Culture] = item;
            }
        }
    }
}
