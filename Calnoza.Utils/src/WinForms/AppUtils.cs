using System;
using System.IO;
using System.Windows.Forms;
using Calnoza.Utils.IO;

namespace Calnoza.WinForms {
    /// <summary>
    /// What the program's parts share about the running program: its main form, its preferences,
    /// its folders and its log (LogFile, under the user's application data).
    /// </summary>
    public static class AppUtils {
        public enum TestConfiguration {
            None,
            Test,
            Test2
        }

        private static PreferenceMgr _MachineData;

        /// <summary>The program's main window, the owner of its dialogs; set at start.</summary>
        public static Form MainForm { get; set; }

        /// <summary>Which test setup the program runs against; None for the real one.</summary>
        public static TestConfiguration AppTestConfiguration { get; set; }

        public static bool ReverseMouseWheelZoom { get; set; }

        /// <summary>Rotation in the 3D view is free on all axes, not kept upright.</summary>
        public static bool Full3DRotate { get; set; }

        /// <summary>The user's preferences.</summary>
        public static PreferenceMgr UserData => PreferenceMgr.UserData;

        /// <summary>Preferences of this machine, shared by its users.</summary>
        public static PreferenceMgr MachineData =>
            _MachineData ?? (_MachineData = new PreferenceMgr (Path.Combine (CalnozaWinUtils.AppDataFolder ("", true), "MachineData.xml")));

        /// <summary>A subfolder of the program's data folder, created if missing.</summary>
        public static string GetAppDataSubfolder (string subFolder) => CalnozaWinUtils.AppDataFolder (subFolder, true);

        /// <summary>A subfolder of the folder the program runs from, created when asked.</summary>
        public static string GetAppSubfolder (string subFolder, bool create) {
            string path = Path.Combine (AppDomain.CurrentDomain.BaseDirectory, subFolder);
            if (create)
                Directory.CreateDirectory (path);
            return path;
        }

        public static void LogDebug (string message) => LogFile.Add (LogLevel.Debug, message);

        public static void LogInfo (string message) => LogFile.Add (LogLevel.INFORMATION, message);

        /// <summary>An entry of the running session (what the user did and what came of it).</summary>
        public static void LogSession (string message) => LogFile.Add (LogLevel.INFORMATION, message);

        public static void LogWarning (string message, Exception ex) =>
            LogFile.Add (LogLevel.INFORMATION, "Warning: " + (ex == null ? message : message + Environment.NewLine + ex));

        public static void LogError (string message) => LogFile.Add (LogLevel.ERROR, message);

        public static void LogError (string message, Exception ex) => LogFile.Add (LogLevel.ERROR, message + Environment.NewLine + ex);

        /// <summary>Logs the exception's type and message, and its stack when withStackTrace.</summary>
        public static void LogException (Exception ex, bool withStackTrace = true) =>
            LogFile.Add (LogLevel.ERROR, withStackTrace ? ex.ToString () : ex.GetType ().FullName + ": " + ex.Message);
    }
}
