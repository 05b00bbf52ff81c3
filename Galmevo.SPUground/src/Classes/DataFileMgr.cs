using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;

namespace Galmevo.SPUground.Classes
{
    /// <summary>
    /// Keeps a project file: a zip of named XML streams (FileHeader.Xml, BlastHeader.Xml, ProjectData.Xml and
    /// UIDefaults.Xml). A save collects the streams the project hands over with UpdateStream and writes them,
    /// with any other entries of the old file, into a new zip that then replaces the file. Reading opens the zip
    /// between BeginRead and EndRead.
    /// </summary>
    public class DataFileMgr
    {
        readonly Func<DataFileMgr, bool, bool> _SaveData;
        readonly Action _Saved;
        readonly Dictionary<string, byte[]> _Pending = new Dictionary<string, byte[]>(StringComparer.OrdinalIgnoreCase);
        ZipArchive _ReadArchive;

        /// <param name="saveData">Hands the project's streams over (UpdateStream); false when there is nothing to save.</param>
        /// <param name="saved">Runs after a save of the project itself (not a copy).</param>
        public DataFileMgr(Func<DataFileMgr, bool, bool> saveData, Action saved)
        {
            _SaveData = saveData;
            _Saved = saved;
        }

        public string Filename { get; set; } = "";

        /// <summary>The file exists and may not be written.</summary>
        public bool ReadOnly => !string.IsNullOrEmpty(Filename) && File.Exists(Filename) && new FileInfo(Filename).IsReadOnly;

        /// <summary>Set while an automatic recovery copy is written: an unchanged project is then not saved.</summary>
        public bool RecoverySave { get; set; }

        /// <summary>
        /// Writes the project to Filename. A copy (a template, or save-as elsewhere) leaves the project's modified
        /// state alone.
        /// </summary>
        public void SaveFile(bool copy)
        {
            if (string.IsNullOrEmpty(Filename))
                throw new InvalidOperationException("The project has no file name");
            _Pending.Clear();
            if (!_SaveData(this, RecoverySave))
                return;

            string folder = Path.GetDirectoryName(Path.GetFullPath(Filename));
            string tempName = Path.Combine(folder, Path.GetRandomFileName());
            try
            {
                using (ZipArchive target = ZipFile.Open(tempName, ZipArchiveMode.Create))
                {
                    foreach (KeyValuePair<string, byte[]> item in _Pending)
                    {
                        using (Stream s = target.CreateEntry(item.Key).Open())
                            s.Write(item.Value, 0, item.Value.Length);
                    }
                    if (File.Exists(Filename))
                    {
                        // Entries the project did not write this time (e.g. from a later version) are kept.
                        using (ZipArchive old = ZipFile.OpenRead(Filename))
                        {
                            foreach (ZipArchiveEntry entry in old.Entries)
                            {
                                if (_Pending.ContainsKey(entry.FullName))
                                    continue;
                                using (Stream from = entry.Open())
                                using (Stream to = target.CreateEntry(entry.FullName).Open())
                                    from.CopyTo(to);
                            }
                        }
                    }
                }
                if (File.Exists(Filename))
                    File.Delete(Filename);
                File.Move(tempName, Filename);
            }
            finally
            {
                if (File.Exists(tempName))
                    File.Delete(tempName);
                _Pending.Clear();
            }
            if (!copy)
                _Saved?.Invoke();
        }

        /// <summary>Takes the named stream's content (from its current position) for the save under way.</summary>
        public void UpdateStream(string name, Stream data)
        {
            using (MemoryStream ms = new MemoryStream())
            {
                data.CopyTo(ms);
                _Pending[name] = ms.ToArray();
            }
        }

        public void BeginRead()
        {
            EndRead();
            _ReadArchive = ZipFile.OpenRead(Filename);
        }

        public void EndRead()
        {
            _ReadArchive?.Dispose();
            _ReadArchive = null;
        }

        /// <summary>A copy of the named entry in memory, or null when the file has none.</summary>
        public MemoryStream GetStream(string name)
        {
            ZipArchiveEntry entry = _ReadArchive?.GetEntry(name);
            if (entry == null)
                return null;
            MemoryStream ms = new MemoryStream();
            using (Stream s = entry.Open())
                s.CopyTo(ms);
            ms.Position = 0;
            return ms;
        }

        /// <summary>
        /// The named entry written out to a temporary file (for large project data), deleted when the stream is
        /// closed; null when the file has no such entry.
        /// </summary>
        public FileStream GetFileStream(string name)
        {
            ZipArchiveEntry entry = _ReadArchive?.GetEntry(name);
            if (entry == null)
                return null;
            string tempName = Path.GetTempFileName();
            using (Stream s = entry.Open())
            using (FileStream f = File.Create(tempName))
                s.CopyTo(f);
            return new FileStream(tempName, FileMode.Open, FileAccess.Read, FileShare.None, 4096, FileOptions.DeleteOnClose);
        }
    }
}
