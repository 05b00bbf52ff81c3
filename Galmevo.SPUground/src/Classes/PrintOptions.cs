/*
 * Holds the application's print settings in one shared instance, which is created the first time
 * Instance is read, and exposes most of them through static properties. Initialize registers that
 * instance with AppSettingsMgr. It then loads each stored value under a key of the form
 * "PrintOptions/<name>", falling back to the DEF_ values or built-in defaults. Each persisted
 * setter updates the in-memory field and writes the new value straight back to user data, so there
 * is no separate save step. CreateSettingsPage and GetSettingPageNames let the settings manager
 * build the two option pages by name.
 */
using System;
using Calnoza.Utils.IO;
using Calnoza.WinForms;
using Galmevo.SPUground.Forms;
using System.Drawing.Printing;
using System.Drawing;
using System.IO;
using System.ComponentModel;

namespace Galmevo.SPUground.Classes
{
    /// <summary>
    /// Container for printing options
    /// </summary>
    public class PrintOptions : IModuleAppSettings
    {
        /// <summary>
        /// Private so that the only instance is the one built by Nested; callers reach it through
        /// Instance.
        /// </summary>
        private PrintOptions() { }

        // Store the  default values
        private static string PREF_NODENAME = "PrintOptions";
        /// <summary>
        /// Key suffixes are joined to PREF_NODENAME with a slash, so Image1Location is stored under
        /// "PrintOptions/Image1Location".
        /// </summary>
        private static string PREF_Image1Location = "Image1Location";
        private static string PREF_Image2Location = "Image2Location";
        private static string PREF_PaperKind = "PaperKind";

        /// <summary>
        /// Page names shared by CreateSettingsPage and GetSettingPageNames; a name passed to
        /// CreateSettingsPage must match one of these exactly, since string == compares ordinally.
        /// </summary>
        public static string OPTION_PAGE_PRINT = "Printer";
        public static string OPTION_PAGE_PRINTPLAN = "PrintTitles";
        public static string OPTION_PAGE_LOADINGCHART = "LoadingChartPrefs";

        /// <summary>
        /// A4 until Initialize runs; Initialize replaces it with the stored name, again defaulting
        /// to A4.
        /// </summary>
        private PaperKind _PaperKind = PaperKind.A4;
       
        /// <summary>
        /// An empty location means no image, and Image1 and Image2 then return null.
        /// </summary>
        private string _Image1Location = "";
        private string _Image2Location = "";
        private static string PREF_UseCustomText1 = "UseCustomText1";
        private static string PREF_CustomText1 = "CustomText1";
        private static string PREF_UseCustomText2 = "UseCustomText2";
        private static string PREF_CustomText2 = "CustomText2";
        private static string PREF_UseCustomText3 = "UseCustomText3";
        private static string PREF_CustomText3 = "CustomText3";
        private static string PREF_UseCustomText4 = "UseCustomText4";
        private static string PREF_CustomText4 = "CustomText4";
        private static string PREF_UseCustomText5 = "UseCustomText5";
        private static string PREF_CustomText5 = "CustomText5";
        /// <summary>
        /// The DEF_ values serve both as field initializers and as fallbacks in Initialize, so the
        /// properties report them before Initialize runs and whenever a key is missing from user
        /// data.
        /// </summary>
        private static bool DEF_UseCustomText1 = false;
        private static string DEF_CustomText1 = "";
        private static bool DEF_UseCustomText2 = false;
        private static string DEF_CustomText2 = "";
        private static bool DEF_UseCustomText3 = false;
        private static string DEF_CustomText3 = "";
        private static bool DEF_UseCustomText4 = false;
        private static string DEF_CustomText4 = "";
        private static bool DEF_UseCustomText5 = false;
        private static string DEF_CustomText5 = "";
        private bool _UseCustomText1 = DEF_UseCustomText1;
        private string _CustomText1 = DEF_CustomText1;
        private bool _UseCustomText2 = DEF_UseCustomText2;
        private string _CustomText2 = DEF_CustomText2;
        private bool _UseCustomText3 = DEF_UseCustomText3;
        private string _CustomText3 = DEF_CustomText3;
        private bool _UseCustomText4 = DEF_UseCustomText4;
        private string _CustomText4 = DEF_CustomText4;
        private bool _UseCustomText5 = DEF_UseCustomText5;
        private string _CustomText5 = DEF_CustomText5;
        // The 3D view's size, which ring diagrams are drawn at; a plain size until the view gives its own
        private Size _openGlControlSize = new Size(800, 600);


        /// <summary>
        /// Forwards to the shared instance; setting it writes the path to user data at once,
        /// without checking that the file exists.
        /// </summary>
        public static string Image1Location
        {
            get { return Instance._Image1Location; }
            set
            {
                Instance._Image1Location = value;
                Calnoza.WinForms.AppUtils.UserData.SetValue(PREF_NODENAME + "/" + PREF_Image1Location, Instance._Image1Location);
            }
        }
        public static string Image2Location
        {
            get { return Instance._Image2Location; }
            set
            {
                Instance._Image2Location = value;
                Calnoza.WinForms.AppUtils.UserData.SetValue(PREF_NODENAME + "/" + PREF_Image2Location, Instance._Image2Location);
            }
        }

        /// <summary>
        /// Unlike the other settings this is an instance property, reached as Instance.PaperKind.
        /// The setter stores the enum name, such as "Letter", which Initialize turns back into the
        /// value with Enum.Parse.
        /// </summary>
        public PaperKind PaperKind
        {
            get { return _PaperKind; }
            set
            {
                _PaperKind = value;
                Calnoza.WinForms.AppUtils.UserData.SetValue(PREF_NODENAME + "/" + PREF_PaperKind, _PaperKind.ToString());
            }
        }

        /// <summary>
        /// Returns image1, or null
        /// </summary>
        /// <returns></returns>
        public static Bitmap Image1()
        {
            // Returns null for an empty path or one with no file, before trying to load anything.
            if (Instance._Image1Location == "" || !File.Exists(Instance._Image1Location)) return null;
            try
            {
                // A new Bitmap is built on every call, so the caller owns it and should dispose
                // it; a Bitmap loaded from a path keeps the file open until disposed.
                return new Bitmap(Instance._Image1Location);
            }
            catch (Exception )
            {
                // Any load failure, such as a file that is not a readable image, comes back as
                // null rather than an exception.
                return null;                
            }
        }
        /// <summary>
        /// Returns image2, or null
        /// </summary>
        /// <returns></returns>
        public static Bitmap Image2()
        {
            // Same rules as Image1, applied to the second image path.
            if (Instance._Image2Location == "" || !File.Exists(Instance._Image2Location)) return null;
            try
            {
                return new Bitmap(Instance._Image2Location);
            }
            catch (Exception )
            {
                return null;
            }
        }

        /// <summary>
        /// Each UseCustomTextN flag pairs with the CustomTextN string of the same number; both are
        /// written on every set under their own key, e.g. "PrintOptions/UseCustomText1".
        /// </summary>
        public static bool UseCustomText1
        {
            get { return Instance._UseCustomText1; }
            set
            {
                Instance._UseCustomText1 = value;
                Calnoza.WinForms.AppUtils.UserData.SetValue(PREF_NODENAME + "/" + PREF_UseCustomText1, Instance._UseCustomText1);

            }
        }

        public static string CustomText1
        {
            get { return Instance._CustomText1; }
            set
            {
                Instance._CustomText1 = value;
                Calnoza.WinForms.AppUtils.UserData.SetValue(PREF_NODENAME + "/" + PREF_CustomText1, Instance._CustomText1);


            }
        }
        public static bool UseCustomText2
        {
            get { return Instance._UseCustomText2; }
            set
            {
                Instance._UseCustomText2 = value;
                Calnoza.WinForms.AppUtils.UserData.SetValue(PREF_NODENAME + "/" + PREF_UseCustomText2, Instance._UseCustomText2);
            }
        }
        public static string CustomText2
        {
            get { return Instance._CustomText2; }
            set
            {
                Instance._CustomText2 = value;
                Calnoza.WinForms.AppUtils.UserData.SetValue(PREF_NODENAME + "/" + PREF_CustomText2, Instance._CustomText2);
            }
        }
        public static bool UseCustomText3
        {
            get { return Instance._UseCustomText3; }
            set
            {
                Instance._UseCustomText3 = value;
                Calnoza.WinForms.AppUtils.UserData.SetValue(PREF_NODENAME + "/" + PREF_UseCustomText3, Instance._UseCustomText3);
            }
        }

        public static string CustomText3
        {
            get { return Instance._CustomText3; }
            set
            {
                Instance._CustomText3 = value;
                Calnoza.WinForms.AppUtils.UserData.SetValue(PREF_NODENAME + "/" + PREF_CustomText3, Instance._CustomText3);
            }
        }
        public static bool UseCustomText4
        {
            get { return Instance._UseCustomText4; }
            set
            {
                Instance._UseCustomText4 = value;
                Calnoza.WinForms.AppUtils.UserData.SetValue(PREF_NODENAME + "/" + PREF_UseCustomText4, Instance._UseCustomText4);
            }
        }

        public static string CustomText4
        {
            get { return Instance._CustomText4; }
            set
            {
                Instance._CustomText4 = value;
                Calnoza.WinForms.AppUtils.UserData.SetValue(PREF_NODENAME + "/" + PREF_CustomText4, Instance._CustomText4);
            }
        }
        public static bool UseCustomText5
        {
            get { return Instance._UseCustomText5; }
            set
            {
                Instance._UseCustomText5 = value;
                Calnoza.WinForms.AppUtils.UserData.SetValue(PREF_NODENAME + "/" + PREF_UseCustomText5, Instance._UseCustomText5);

            }
        }

        public static string CustomText5
        {
            get { return Instance._CustomText5; }
            set
            {
                Instance._CustomText5 = value;
                Calnoza.WinForms.AppUtils.UserData.SetValue(PREF_NODENAME + "/" + PREF_CustomText5, Instance._CustomText5);

            }

        }

        /// <summary>
        /// Kept in memory only: it is neither loaded in Initialize nor written to user data, so
        /// each run starts at 800x600.
        /// </summary>
        public static Size OpenGlControlSize { get => Instance._openGlControlSize; set => Instance._openGlControlSize = value; }
      


        /// <summary>
        /// Reading Nested.PrintOptions runs Nested's static constructor once, on first use, and the
        /// runtime makes that creation thread-safe, so every caller gets the same object.
        /// </summary>
        public static PrintOptions Instance
        {
            get
            {
                return Nested.PrintOptions;
            }
        }

        /// <summary>
        /// Call once at startup before any setting is relied on; until then the fields hold their
        /// initializer defaults. The default first image is GalmevoLogo.jpg in the application's
        /// Reports subfolder.
        /// </summary>
        public static void Initialize()
        {

            Calnoza.WinForms.AppSettingsMgr.RegisterModule(Instance);

            Instance._Image1Location = Calnoza.WinForms.AppUtils.UserData.asString(PREF_NODENAME + "/" + PREF_Image1Location, System.IO.Path.Combine(Calnoza.WinForms.AppUtils.GetAppSubfolder("Reports", false), "GalmevoLogo.jpg"));
            Instance._Image2Location = Calnoza.WinForms.AppUtils.UserData.asString(PREF_NODENAME + "/" + PREF_Image2Location, "");
            // Enum.Parse throws ArgumentException if the stored text is not a PaperKind name, so a
            // bad entry stops Initialize here, before the custom texts are loaded.
            Instance._PaperKind = (PaperKind)Enum.Parse(typeof(PaperKind), Calnoza.WinForms.AppUtils.UserData.asString(PREF_NODENAME + "/" + PREF_PaperKind, "A4"));

            // The custom text entries are read through PreferenceMgr.UserData, while their setters
            // write through AppUtils.UserData.
            Instance._UseCustomText1 = Calnoza.Utils.IO.PreferenceMgr.UserData.asBool(PREF_NODENAME + "/" + PREF_UseCustomText1, DEF_UseCustomText1);
            Instance._CustomText1 = Calnoza.Utils.IO.PreferenceMgr.UserData.asString(PREF_NODENAME + "/" + PREF_CustomText1, DEF_CustomText1);
            Instance._UseCustomText2 = Calnoza.Utils.IO.PreferenceMgr.UserData.asBool(PREF_NODENAME + "/" + PREF_UseCustomText2, DEF_UseCustomText2);
            Instance._CustomText2 = Calnoza.Utils.IO.PreferenceMgr.UserData.asString(PREF_NODENAME + "/" + PREF_CustomText2, DEF_CustomText2);
            Instance._UseCustomText3 = Calnoza.Utils.IO.PreferenceMgr.UserData.asBool(PREF_NODENAME + "/" + PREF_UseCustomText3, DEF_UseCustomText3);
            Instance._CustomText3 = Calnoza.Utils.IO.PreferenceMgr.UserData.asString(PREF_NODENAME + "/" + PREF_CustomText3, DEF_CustomText3);
            Instance._UseCustomText4 = Calnoza.Utils.IO.PreferenceMgr.UserData.asBool(PREF_NODENAME + "/" + PREF_UseCustomText4, DEF_UseCustomText4);
            Instance._CustomText4 = Calnoza.Utils.IO.PreferenceMgr.UserData.asString(PREF_NODENAME + "/" + PREF_CustomText4, DEF_CustomText4);
            Instance._UseCustomText5 = Calnoza.Utils.IO.PreferenceMgr.UserData.asBool(PREF_NODENAME + "/" + PREF_UseCustomText5, DEF_UseCustomText5);
            Instance._CustomText5 = Calnoza.Utils.IO.PreferenceMgr.UserData.asString(PREF_NODENAME + "/" + PREF_CustomText5, DEF_CustomText5);
            
        }

        #region IModuleAppSettings implementation

        /// <summary>
        /// Returns a new control for a recognized page name and null for any other name.
        /// </summary>
        public IModuleAppSettingsPage CreateSettingsPage(string name)
        {
            if (name == PrintOptions.OPTION_PAGE_PRINT)
            {
                return new ucPrintOptions();
            }
            else if (name == PrintOptions.OPTION_PAGE_PRINTPLAN)
            {
                return new SPUground.Forms.ucPrintTitleOptions();
            }
            return null;
        }

        /// <summary>
        /// Lists the two pages in the order Printer, then PrintTitles, each with a null
        /// DataContainer; these are the names CreateSettingsPage accepts.
        /// </summary>
        public ModuleAppSettingsItem[] GetSettingPageNames()
        {
            ModuleAppSettingsItem[] items = new ModuleAppSettingsItem[2];
            items[0].PageName = PrintOptions.OPTION_PAGE_PRINT;
            items[0].DataContainer = null;
            items[1].PageName = PrintOptions.OPTION_PAGE_PRINTPLAN;
            items[1].DataContainer = null;
            return items;
        }
        #endregion

        /// <summary>
        /// Holds the single lazily created instance of this class
        /// </summary>
        private class Nested
        {
            internal readonly static PrintOptions PrintOptions;

            static Nested()
            {
                PrintOptions = new PrintOptions();
            }
        }
    }
}
