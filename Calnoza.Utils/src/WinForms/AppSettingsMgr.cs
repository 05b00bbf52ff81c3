using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace Calnoza.WinForms {
    /// <summary>
    /// A page of a settings module, in the settings dialog (a control that implements this). The
    /// page shows the settings of its data container (the program's when the container is null)
    /// and stores them when AcceptChanges returns true; a page that is not ProgramOnly can be
    /// reset to the program's settings.
    /// </summary>
    public interface IModuleAppSettingsPage {
        string GetSettingsCaption ();
        void SetDataContainer (object dataContainer);
        bool AcceptChanges (ref bool restartRequired);
        bool ProgramOnly ();
        void CopyFromProgramSettings ();
    }

    /// <summary>
    /// A page a module offers: its name, and the object whose settings it edits.
    /// </summary>
    public struct ModuleAppSettingsItem {
        public string PageName;
        public object DataContainer;
    }

    /// <summary>
    /// Something with settings: it names its pages and creates each by name.
    /// </summary>
    public interface IModuleAppSettings {
        ModuleAppSettingsItem[] GetSettingPageNames ();
        IModuleAppSettingsPage CreateSettingsPage (string name);
    }

    /// <summary>
    /// The program's settings modules and the dialog that edits them.
    /// </summary>
    public static class AppSettingsMgr {
        private static readonly List<IModuleAppSettings> _Modules = new List<IModuleAppSettings> ();

        public static void RegisterModule (IModuleAppSettings module) {
            if (module != null && !_Modules.Contains (module))
                _Modules.Add (module);
        }

        public static void DeRegisterModule (IModuleAppSettings module) => _Modules.Remove (module);

        /// <summary>
        /// Shows every page of the registered modules, starting at the named one.
        /// </summary>
        public static bool EditData (string pageName) => EditSettings (null, true, pageName);

        /// <summary>
        /// Shows the named page alone, or every page starting at it (allPages). Returns true when
        /// the user pressed OK and every page accepted its changes.
        /// </summary>
        public static bool EditSettings (string caption, bool allPages, string pageName) {
            var pages = new List<KeyValuePair<IModuleAppSettings, ModuleAppSettingsItem>> ();
            foreach (IModuleAppSettings module in _Modules.ToArray ()) {
                foreach (ModuleAppSettingsItem item in module.GetSettingPageNames () ?? new ModuleAppSettingsItem[0]) {
                    if (allPages || item.PageName == pageName)
                        pages.Add (new KeyValuePair<IModuleAppSettings, ModuleAppSettingsItem> (module, item));
                }
            }
            if (pages.Count == 0)
                return false;

            using (frmAppSettings dlg = new frmAppSettings (caption, pages, pageName)) {
                return dlg.ShowDialog (AppUtils.MainForm) == DialogResult.OK;
            }
        }
    }
}
