/*
 * Keeps an in-memory list of templates that mirrors the ".suz" files in the application-data
 * "Templates" folder, and two XML-serializable data classes used by blast designs. The manager
 * builds one TemplateItem per file whose header can be read, and then keeps the folder and the
 * list in step through rename, import, export and delete. SPUGBlastOutcomes holds planned and
 * actual blast figures with their reading and resource lists. SPUGHoleDesignData is a hole design
 * record. It can store and load per-hole-type defaults in user preferences, and supports cloning
 * and undo copying through AssignData.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using System.Xml.Serialization;
using System.IO;
using System.Windows.Forms;

using Calnoza.Utils;
using Calnoza.Utils.IO;
using Calnoza.WinForms;
using QuateLio;
using Galmevo.CommonDesign;
using Galmevo.EVLibrary;
using Galmevo.RMLibrary;
namespace Galmevo.SPUground.Classes
{
    /// <summary>
    /// Item indexes passed to the public methods are positions in _Items. Only the initial load
    /// sorts the list by name, so later imports append at the end and renames keep their position.
    /// </summary>
    public class SPTemplateMgr
    {
        public static string FILE_EXT { get { return ".suz"; } }

        public List<TemplateItem> Items { get { return _Items; } }

        private List<TemplateItem>_Items = new List<TemplateItem>();

        /// <summary>
        /// The list is filled from disk here, so a new instance always reflects the folder's
        /// contents at construction time.
        /// </summary>
        public SPTemplateMgr()
        {
            LoadList();
        }

        /// <summary>
        /// The first entry pairs a "no template" caption with a null item, so picking it means no
        /// template. The templates follow in list order, so picked indexes are offset by one from
        /// _Items.
        /// </summary>
        public void FillPickList(System.Collections.IList list)
        {
            list.Clear();
            list.Add(new ListItemHelper<TemplateItem>("<" + Galmevo.SPUground.Properties.strResources.stNoTemplate + ">", null));
            foreach(TemplateItem item in _Items)
                list.Add(new ListItemHelper<TemplateItem>(item.Name, item));
        }

        /// <summary>
        /// Matching ignores case by lowercasing both sides. For example, "Bench A" matches an item
        /// named "bench a". It returns the first match's position, or -1 when none match.
        /// </summary>
        public int Indexof(string name)
        {
            int i = 0;
            foreach (TemplateItem item in _Items)
            {
                if (name.ToLower() == item.Name.ToLower())
                {
                    return i;
                }
                i += 1;
            }
            return -1;
        }

        /// <summary>
        /// An out-of-range index, an empty name, a name equal to the current one ignoring case, or
        /// a name already used by another template all leave everything unchanged.
        /// </summary>
        public void RenameTemplate(int index, string newName)
        {
            if ((index > -1) && (index < _Items.Count))
               if (!string.IsNullOrEmpty(newName))
               {
                   if (_Items[index].Name.ToLower() == newName.ToLower())
                       return;
                   if (Indexof(newName) > -1)
                       return;
                   // The file is moved before the item is updated. If the move throws, the item
                   // keeps its old name and path. The new path keeps the same directory and swaps
                   // only the name, so "x\old.suz" renamed to "new" becomes "x\new.suz".
                   File.Move(_Items[index].Filename, Path.GetDirectoryName(_Items[index].Filename) + "\\" + newName + FILE_EXT);
                   _Items[index].Filename = Path.GetDirectoryName(_Items[index].Filename) + "\\" + newName + FILE_EXT;
                   _Items[index].Name = newName;
               }

        }

        /// <summary>
        /// Only a valid index and a non-empty destination cause any file activity.
        /// </summary>
        public void ExportTemplate(int index, string filename)
        {
            if ((index > -1) && (index < _Items.Count))
                if (!String.IsNullOrEmpty(filename))
                {
                    // File.Copy without overwrite throws when the target exists, so any existing
                    // destination is removed first.
                    File.Delete(filename);
                    File.Copy(_Items[index].Filename, filename);
                }
        }

        /// <summary>
        /// Returns the new item's index, or -1 when the filename is empty, the user declines the
        /// overwrite, or the copied file does not load.
        /// </summary>
        public int ImportTemplate(string filename, bool silent = false)
        {
            if (!String.IsNullOrEmpty(filename))
                {
                string path = AppUtils.GetAppDataSubfolder("Templates");
                // The template's name comes from the source file name without extension. Importing
                // "C:\in\Pit2.suz" creates "Pit2.suz" in the templates folder.
                string newname = Path.GetFileNameWithoutExtension(filename);
                if (Indexof(newname) != -1)
                {
                    // When silent is true, an existing template with the same name is replaced
                    // without asking.
                    if (!silent)
                      if (MessageBoxEnh.Show(Galmevo.SPUground.Properties.strResources.stOverwriteTemplate + " " + newname, Galmevo.SPUground.Properties.strResources.stImportTemplate, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
                         return -1;
                    // The old template's file and entry are removed before copying, so the copy
                    // below does not meet an existing target.
                    DeleteTemplate(Indexof(newname));
                }
                string newfile = path + "\\" + newname + FILE_EXT;
                File.Copy(filename, newfile);
                try
                {
                    // LoadFile adds nothing when the header cannot be read. In that case Indexof
                    // finds no match and the method returns -1. The item, if loaded, is appended
                    // rather than sorted into place.
                    LoadFile(newfile);
                    return Indexof(newname); 
                }
                catch
                {
                    MessageBoxEnh.Show(Galmevo.SPUground.Properties.strResources.stProblemTemplateFile);
                }
                }
            return -1;
        }

        /// <summary>
        /// The file is deleted before the entry is removed. If the delete throws, the list still
        /// holds the item.
        /// </summary>
        public void DeleteTemplate(int index)
        {
            if ((index > -1) && (index < _Items.Count))
            {
                File.Delete(_Items[index].Filename);
                _Items.RemoveAt(index);
            }
        }

        /// <summary>
        /// Any exception while reading is swallowed, and so is a null header; either way the file
        /// is simply left out of the list.
        /// </summary>
        private void LoadFile(string filename)
        {
            try
            {
                FileHeader hdr = SPUGBlast.ReadFileHeader(filename);
                if (hdr != null)
                {
                    string name = Path.GetFileNameWithoutExtension(filename);
                    // Mine and location stay empty when the file has no readable blast header.
                    string mine = "";
                    string location = "";
                    BlastHeader bh = SPUGBlast.ReadBlastHeader(filename);
                    if (bh != null)
                    {
                        mine = bh.Mine;
                        location = bh.Location;
                    }
                    // The stored path is lowercased, but the display name keeps the file name's
                    // own case. The comment field always starts empty.
                    TemplateItem item = new TemplateItem(filename.ToLower(), name, hdr.Description, hdr.Author, hdr.Revision, mine, location, "");
                    _Items.Add(item);
                }
            }
            catch
            {
            }
        }

        private void LoadList()
        {
            string path = AppUtils.GetAppDataSubfolder("Templates");
            // An empty folder path leaves the list empty.
            if (path == "")
                return;

            string[] suids = Directory.GetFiles(path, "*"+ FILE_EXT);
            foreach (string filename in suids)
                LoadFile(filename);
            // Sorting is by Name ascending and happens only on this initial load.
            _Items.Sort(new DynamicComparer<TemplateItem>("Name ASC"));
        }

        /// <summary>
        /// Gives callers the same folder LoadList and ImportTemplate use, without needing an
        /// instance.
        /// </summary>
        public static string TemplateFolder()
        {
            return AppUtils.GetAppDataSubfolder("Templates");
        }
    }

    /// <summary>
    /// Plain data holder for one template entry. Every field is set through the constructor and can
    /// be changed later through its property.
    /// </summary>
    public class TemplateItem
    {
        private string _Filename;
        private string _Name;
        private string _Description;
        private string _Author;
        private string _Mine;
        private string _Location;
        private string _Comments;
        private int _Revision;

        public string Name { get { return _Name; } set { _Name = value; } }
        public string Filename { get { return _Filename; } set { _Filename = value; } }
        public string Description { get { return _Description; } set { _Description = value; } }
        public string Author { get { return _Author; } set { _Author = value; } }
        public string Mine { get { return _Mine; } set { _Mine = value; } }
        public string Location { get { return _Location; } set { _Location = value; } }
        /// <summary>
        /// The property is named Comment but is backed by _Comments.
        /// </summary>
        public string Comment { get { return _Comments; } set { _Comments = value; } }
        public int Revision { get { return _Revision; } set { _Revision = value; } }

        public TemplateItem(string filename, string name, string description, string author, int revision, string mine, string location, string comments)
        {
            _Filename = filename;
            _Name = name;
            _Author = author;
            _Description = description;
            _Revision = revision;
            _Mine = mine;
            _Location = location;
            _Comments = comments;
        }
    }
    /// <summary>
    /// Planned and actual values are stored side by side under parallel names, the actual ones
    /// ending in "Act".
    /// </summary>
    [XSerializable]
    public class SPUGBlastOutcomes : IXmlSerializable
    {
        System.Xml.Schema.XmlSchema IXmlSerializable.GetSchema() { return null; }
        /// <summary>
        /// Each element is read with the property's current value as its fallback, so a missing
        /// element leaves that property unchanged. The two lists are filled in place rather than
        /// replaced.
        /// </summary>
        void IXmlSerializable.ReadXml(XmlReader reader)
        {
            // The reader passed in is expected to be an XmlExtendedReader, since all reads go
            // through its typed helpers.
            XmlExtendedReader xReader = reader as XmlExtendedReader;

            NoBlastholes = xReader.ReadInt("NoBlastholes",NoBlastholes);
            Stemming = xReader.ReadDouble("Stemming", Stemming);
            MIC = xReader.ReadDouble("MIC", MIC);
            PowderFactor = xReader.ReadDouble("PowderFactor", PowderFactor);
            BlastVolume = xReader.ReadDouble("BlastVolume", BlastVolume);
            DrillMetres = xReader.ReadDouble("DrillMetres", DrillMetres);
            NoBlastholesAct = xReader.ReadInt("NoBlastholesAct", NoBlastholesAct);
            StemmingAct = xReader.ReadDouble("StemmingAct", StemmingAct);
            MICAct = xReader.ReadDouble("MICAct", MICAct);
            PowderFactorAct = xReader.ReadDouble("PowderFactorAct", PowderFactorAct);
            BlastVolumeAct = xReader.ReadDouble("BlastVolumeAct", BlastVolumeAct);
            DrillMetresAct = xReader.ReadDouble("DrillMetresAct", DrillMetresAct);
            xReader.ReadList("EnvironmentReadings", EnvironmentReadings);
            xReader.ReadList("Resources", Resources);
        }

        /// <summary>
        /// Element names match ReadXml one for one and are written in the same order.
        /// </summary>
        void IXmlSerializable.WriteXml(XmlWriter writer)
        {
            XmlExtendedWriter xWriter = writer as XmlExtendedWriter;
            xWriter.WriteValue("NoBlastholes", NoBlastholes);
            xWriter.WriteValue("Stemming", Stemming);
            xWriter.WriteValue("MIC", MIC);
            xWriter.WriteValue("PowderFactor", PowderFactor);
            xWriter.WriteValue("BlastVolume", BlastVolume);
            xWriter.WriteValue("DrillMetres",DrillMetres);
            xWriter.WriteValue("NoBlastholesAct", NoBlastholesAct);
            xWriter.WriteValue("StemmingAct", StemmingAct);
            xWriter.WriteValue("MICAct", MICAct);
            xWriter.WriteValue("PowderFactorAct", PowderFactorAct);
            xWriter.WriteValue("BlastVolumeAct", BlastVolumeAct);
            xWriter.WriteValue("DrillMetresAct", DrillMetresAct);
            xWriter.WriteList("EnvironmentReadings", EnvironmentReadings);
            xWriter.WriteList("Resources", Resources);
        }
        // Planned parameters
        public int NoBlastholes { get; set; }
        public double Stemming { get; set; }
        public double MIC { get; set; }
        public double PowderFactor { get; set; }
        public double BlastVolume { get; set; }
        public double DrillMetres { get; set; }
        // Actual parameters
        public int NoBlastholesAct { get; set; }
        public double StemmingAct { get; set; }
        public double MICAct { get; set; }
        public double PowderFactorAct { get; set; }
        public double BlastVolumeAct { get; set; }
        public double DrillMetresAct { get; set; }
        /// <summary>
        /// Both lists are created with the object, so ReadXml always has a list to fill.
        /// </summary>
        public List<OutcomesVibrationRecord> EnvironmentReadings { get; set; } = new List<OutcomesVibrationRecord>();
        public List<ResourceUsage> Resources { get; set; } = new List<ResourceUsage>();
    }

    /// <summary>
    /// Field initializers give a usable hole before LoadDefaults or ReadXml runs. Note that length
    /// 5 and stemming 0.5 differ from the 21.2 and 4 that LoadDefaults and ReadXml fall back to.
    /// </summary>
    public class SPUGHoleDesignData : IXmlSerializable, ICloneable, IUndoDataObject, IHoleDesignData
    {
        private const string PREF_DEFLENGTH = "DefLength";
        private const string PREF_DEFANGLE = "DefAngle";
        private const string PREF_DEFSTEMMING = "DefStemming";
        private const string PREF_DEFTARGETPF = "DefTargetPF";
        private const string PREF_DEFLOADINGFACTOR = "DefLoadingFactor";
        private const string PREF_DEFDRILL = "DefDrill";
        private const string PREF_DEFDIAM = "DefDiameter";
        #region Private fields

        private int _HoleType = 1;
        private string _Name = "New hole";
        private double _Length = 5d;
        private double _Angle = 0d;
        private double _TargetPF = 0.1d;
        private double _Bearing = 0d;
        private double _LoadingFactor = 1d;
        private double _Diameter = 89d;
        private HoleLoading _Loading = null;
        private double _Stemming = 0.5;
        private DrillingMethodType _DrillMethod;
        private string _HoleID;
        #endregion

        #region IHoleDesignData implementation

        public string Name { get { return _Name; } set { _Name = value; } }
        public double Length { get { return _Length; } set { _Length = value; } }
        public double Angle { get { return _Angle; } set { _Angle = value; } }
        public double TargetPF { get { return _TargetPF; } set { _TargetPF = value; } }
        public double LoadingFactor { get { return _LoadingFactor; } set { _LoadingFactor = value; } }
        public double Diameter { get { return _Diameter; } set { _Diameter = value; } }

        /// The loading is auto-created when get is called, which guarantees no NullReferenceExceptions.
        public HoleLoading Loading
        {
            get { return GetLoading(); }
            // The setter copies the given loading's data into this object's own instance instead
            // of keeping the reference. It then forces mass-based loading whatever type the source
            // had.
            set
            {
                GetLoading().AssignData(value);
                _Loading.LoadingType = HoleLoadingType.ByMass;
            }
        }

        public double Stemming { get { return _Stemming; } set { _Stemming = value; } }
        /// <summary>
        /// Always reports zero; this design data carries no level of its own.
        /// </summary>
        public double RL { get { return 0; } }
        public double Bearing
        {
            get { return _Bearing; }
            set { _Bearing = value; }
        }


        public int HoleType
        {
            get { return _HoleType; }
            set { _HoleType = value; }
        }

        public DrillingMethodType DrillMethod
        {
            get { return _DrillMethod; }
            set { _DrillMethod = value; }
        }

        public string HoleID
        {
            get { return _HoleID; }
            set { _HoleID = value; }
        }



        public SPUGHoleDesignData() {}

        /// <summary>
        /// Creates the loading on first use with length 21.2 and mass-based loading, so the Loading
        /// getter never returns null.
        /// </summary>
        private HoleLoading GetLoading()
        {
            if (_Loading == null)
            {
                _Loading = new HoleLoading();
                _Loading.Length = 21.2;
                _Loading.LoadingType = HoleLoadingType.ByMass;
            }
            return _Loading;
        }

        /// <summary>
        /// Preference keys are built from HoleType plus one. For example, HoleType 1 reads
        /// "SPDesignData/HoleTypeDefs2/DefLength". Missing keys fall back to length 21.2, stemming
        /// 4, angle 0, target powder factor 0.1 and diameter 89. Bearing and loading factor are not
        /// touched.
        /// </summary>
        public void LoadDefaults()
        {
            _Length = PreferenceMgr.UserData.asDouble("SPDesignData/HoleTypeDefs"+(_HoleType+1).ToString()+"/DefLength", 21.2);
            _Stemming = PreferenceMgr.UserData.asDouble("SPDesignData/HoleTypeDefs" + (_HoleType + 1).ToString() + "/DefStemming", 4);
            _Angle = PreferenceMgr.UserData.asDouble("SPDesignData/HoleTypeDefs" + (_HoleType + 1).ToString() + "/DefAngle", 0);
            _TargetPF = PreferenceMgr.UserData.asDouble("SPDesignData/HoleTypeDefs" + (_HoleType + 1).ToString() + "/DefTargetPF", 0.1);
            _Diameter = PreferenceMgr.UserData.asDouble("SPDesignData/HoleTypeDefs" + (_HoleType + 1).ToString() + "/DefDiameter", 89);
        }

        /// <summary>
        /// Writes the same five keys LoadDefaults reads, under the folder for the current hole
        /// type. Changing HoleType first therefore saves to a different set.
        /// </summary>
        public void SaveDefaults()
        {
            PreferenceMgr.UserData.SetDouble("SPDesignData/HoleTypeDefs" + (_HoleType + 1).ToString() + "/DefLength", _Length);
            PreferenceMgr.UserData.SetDouble("SPDesignData/HoleTypeDefs" + (_HoleType + 1).ToString() + "/DefAngle", _Angle);
            PreferenceMgr.UserData.SetDouble("SPDesignData/HoleTypeDefs" + (_HoleType + 1).ToString() + "/DefTargetPF", _TargetPF);
            PreferenceMgr.UserData.SetDouble("SPDesignData/HoleTypeDefs" + (_HoleType + 1).ToString() + "/DefStemming", _Stemming);
            PreferenceMgr.UserData.SetDouble("SPDesignData/HoleTypeDefs" + (_HoleType + 1).ToString() + "/DefDiameter", _Diameter);
        }

        #endregion

        #region IXmlSerializable implementation

        public System.Xml.Schema.XmlSchema GetSchema() { return null; }
        /// <summary>
        /// Name, length, angle, target powder factor, bearing and loading factor fall back to fixed
        /// defaults. Stemming and diameter fall back to their current values. HoleType, HoleID and
        /// DrillMethod are not read and keep their current values.
        /// </summary>
        public void ReadXml(System.Xml.XmlReader reader)
        {
            XmlExtendedReader xReader = reader as XmlExtendedReader;
            _Name = xReader.ReadString("Name", "New hole");
            _Length = xReader.ReadDouble("Length", 21.2);
            _Angle = xReader.ReadDouble("Angle", 0);
            _TargetPF = xReader.ReadDouble("TargetPF", 0.1);
            _Bearing = xReader.ReadDouble("Bearing", 0);
            _LoadingFactor = xReader.ReadDouble("LoadingFactor", 1d);
            DrillResource drill = (DrillResource)xReader.ReadObjectValue("Drill");
            // The loading is taken as read and replaces the field directly, not copied through
            // AssignData.
            _Loading = (HoleLoading)xReader.ReadObjectValue("Loading");
            _Stemming = xReader.ReadDouble("Stemming", _Stemming);
            _Diameter = xReader.ReadDouble("Diameter", _Diameter);
        }

        /// <summary>
        /// The order of elements matches ReadXml. The drill is always written as a null object
        /// reference.
        /// </summary>
        public void WriteXml(XmlWriter writer)
        {
            XmlExtendedWriter xWriter = writer as XmlExtendedWriter;
            xWriter.WriteValue("Name", _Name);
            xWriter.WriteValue("Length", _Length);
            xWriter.WriteValue("Angle", _Angle);
            xWriter.WriteValue("TargetPF", _TargetPF);
            xWriter.WriteValue("Bearing", _Bearing);
            xWriter.WriteValue("LoadingFactor", _LoadingFactor);
            xWriter.WriteObjectRef("Drill", null);
            xWriter.WriteValue("Loading", _Loading);
            xWriter.WriteValue("Stemming", _Stemming);
            xWriter.WriteValue("Diameter", _Diameter);
        }
        #endregion

        #region ICloneable implementation
        /// <summary>
        /// Builds a separate copy through AssignData. The copy gets its own HoleLoading rather than
        /// sharing this object's.
        /// </summary>
        public object Clone()
        {
            SPUGHoleDesignData design = new SPUGHoleDesignData();
            design.AssignData(this, UndoManager.AssignDataType.All);
            return design;
        }
        #endregion

        #region IUndoDataObject implementation
        public IList Collection { get { return null; } }
        /// <summary>
        /// Every field is copied whatever assignType says. A null or non-SPUGHoleDesignData
        /// argument throws ArgumentException.
        /// </summary>
        public void AssignData(object anObj, UndoManager.AssignDataType assignType)
        {
            if (!(anObj is SPUGHoleDesignData))
            {
                throw new ArgumentException("HoleDefaults.AssignData() argument is not a SPUGHoleDesignData object");
            }
            SPUGHoleDesignData obj = anObj as SPUGHoleDesignData;
            _Name = obj._Name;
            _Length = obj._Length;
            _Stemming = obj._Stemming;
            _Angle = obj._Angle;
            _TargetPF = obj._TargetPF;
            _Bearing = obj._Bearing;
            _Diameter = obj._Diameter;
            // A null source loading clears this object's loading. Otherwise the data is copied
            // into an existing or new instance, and mass-based loading is forced. A loading
            // created here does not get GetLoading's 21.2 length before the copy.
            if (obj._Loading == null)
            {
                this._Loading = null;
            }
            else
            {
                if (this._Loading == null)
                {
                    _Loading = new HoleLoading();
                }
                _Loading.AssignData(obj._Loading);
                _Loading.LoadingType = HoleLoadingType.ByMass;
            }
            _LoadingFactor = obj._LoadingFactor;
            _HoleType = obj._HoleType;
            _HoleID = obj._HoleID;
            _DrillMethod = obj._DrillMethod;
        }
        /// <summary>
        /// The undo link, edit and invalidate hooks are empty, there is no child collection, and
        /// the object counts as a single unit of undo size.
        /// </summary>
        public void Link() { }
        public void Unlink() { }
        public void MarkEdit() { }
        public void Invalidate(UndoOperation.UndoOperationType utype) { }
        public int UndoSize() { return 1; }
        #endregion
    }
}
