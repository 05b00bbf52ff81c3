using System;
using System.IO;
using System.Reflection;

namespace Calnoza.Utils.IO {
    public enum LogLevel { Debug, INFORMATION, ERROR }

    /// <summary>
    /// Appends timestamped lines to a log file in the program's folder under the user's
    /// application data. Lines below MinLevel are left out.
    /// </summary>
    public class LogFile {
        private static LogFile _Instance;
        private readonly object _Lock = new object ();

        public static LogFile Instance => _Instance ?? (_Instance = new LogFile (Path.Combine (AppDataFolder, "Log.txt")));

        public string FileName { get; set; }
        private const LogLevel MinLevel = LogLevel.INFORMATION;

        public LogFile (string fileName) => FileName = fileName;

        /// <summary>
        /// The folder named after the program (its entry assembly) under the user's application data.
        /// </summary>
        internal static string AppDataFolder {
            get {
                string name = Assembly.GetEntryAssembly ()?.GetName ().Name ?? "Calnoza";
                return Path.Combine (Environment.GetFolderPath (Environment.SpecialFolder.ApplicationData), name);
            }
        }

        public static void Add (LogLevel level, string message) => Instance.Log (level, message);

        public void Log (LogLevel level, string message) {
            if (level < MinLevel)
                return;
            // A log that cannot be written must not stop the program.
            try {
                lock (_Lock) {
                    Directory.CreateDirectory (Path.GetDirectoryName (FileName));
                    File.AppendAllText (FileName, string.Format ("{0:yyyy-MM-dd HH:mm:ss} {1} {2}{3}", DateTime.Now, level, message, Environment.NewLine));
                }
            } catch (IOException) {
            } catch (UnauthorizedAccessException) {
            }
        }
    }
}
