using System;
using System.Collections.Generic;
using System.IO;
using Galmevo.SPReporting;

namespace Tests.Reporting
{
    /// <summary>Report templates written into the user's report folder for one test, and removed after it.</summary>
    internal sealed class ReportTemplates : IDisposable
    {
        private readonly List<string> _Files = new List<string>();

        /// <summary>A unique report name, so the user's own templates are never touched.</summary>
        public readonly string Prefix = "T" + Guid.NewGuid().ToString("N").Substring(0, 8);

        public string Write(string nameAndCulture, string bands, string reportAttributes = "")
        {
            string file = Path.Combine(ReportCache.UserFolder, Prefix + nameAndCulture + ".frx");
            File.WriteAllText(file, "<Report Description=\"" + Prefix + nameAndCulture + "\" " + reportAttributes + ">" + bands + "</Report>");
            _Files.Add(file);
            return file;
        }

        public void Dispose()
        {
            foreach (string file in _Files)
                File.Delete(file);
        }
    }
}
