using System;
using System.IO;
using System.Reflection;

namespace Calnoza.WinForms {
    /// <summary>
    /// The program's data folders: one shared by the machine's users and one for the current
    /// user (where its preferences and log are), each a folder named after the program.
    /// </summary>
    public static class CalnozaWinUtils {
        private static string AppName => Assembly.GetEntryAssembly ()?.GetName ().Name ?? "Calnoza";

        /// <summary>
        /// A subfolder of the machine's data folder for this program (created when asked). Off
        /// Windows the machine's folder is not writable by users, so the user's local one serves.
        /// </summary>
        public static string AppDataFolder (string subFolder, bool create) {
            var root = Environment.OSVersion.Platform == PlatformID.Unix ? Environment.SpecialFolder.LocalApplicationData : Environment.SpecialFolder.CommonApplicationData;
            return Folder (root, subFolder, create);
        }

        /// <summary>
        /// A subfolder of the user's data folder for this program (created when asked).
        /// </summary>
        public static string UserAppDataFolder (string subFolder, bool create) => Folder (Environment.SpecialFolder.ApplicationData, subFolder, create);

        private static string Folder (Environment.SpecialFolder root, string subFolder, bool create) {
            string path = Path.Combine (Environment.GetFolderPath (root), AppName, subFolder ?? "");
            if (create)
                Directory.CreateDirectory (path);
            return path;
        }
    }
}
