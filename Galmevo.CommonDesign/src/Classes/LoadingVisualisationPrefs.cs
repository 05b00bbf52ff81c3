/*
 * Holds the user's preferences for loading visualisation colours: a switch that enables custom
 * colours and a table of LoadingVisualisationRecord entries keyed by explosive GRID. The
 * constructor takes only the switch from user data. ReadXml and WriteXml move the switch and the
 * records through the extended XML reader and writer, and ReadXml re-keys any record saved without
 * a GRID by looking up its RID in the current resources. AfterLoad repairs tables whose keys begin
 * with "EXPL" the same way. Clone and AssignData copy each record, so copies can be edited
 * independently.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using System.Drawing;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;
using Calnoza.Utils.IO;

using Galmevo.RMLibrary;

using static QuateLio.UndoManager;

using static Calnoza.WinForms.AppUtils;


namespace Galmevo.CommonDesign.Classes
{
    [XSerializable]
    public class LoadingVisualisationPrefs : IXmlSerializable, ICloneable
    {
        #region preferences - organization
        /// <summary>
        /// These names are used as keys in user data and XML. PREF_NODENAME prefixes the user data
        /// path, so the switch is read from "LoadingChartVisualisation/EnableCustomColours".
        /// </summary>
        public static string OPTION_PAGE_SETTINGS = "LoadingVisualisationPrefs";
        public static string PREF_NODENAME = "LoadingChartVisualisation";
        // Defaults
        public static string PREF_EnableCustomColours = "EnableCustomColours";                        // Enable custom colors (0: disable, 1: enable) default: 0
        public static string PREF_CustomColours2 = "CustomColours2";                                  // Records of GRIDs and Custom Colors
        public static string PREF_CustomColours = "CustomColours";                                    // Records of GRIDs and Custom Colors
        public static bool   DEF_EnableCustomColours = false;                         
        #endregion

        #region Fields - appearance colors
        private bool _EnableCustomColours = DEF_EnableCustomColours;
        /// <summary>
        /// Maps each GRID to its record; ReadXml and AfterLoad key every entry by the record's own
        /// GRID.
        /// </summary>
        private Dictionary<string, LoadingVisualisationRecord> _CustomColours = new Dictionary<string, LoadingVisualisationRecord>();
        #endregion

        #region construction
        
        public LoadingVisualisationPrefs()
        {
            // Only the switch comes from user data; the table starts empty until ReadXml,
            // AssignData or the setter fills it.
            SetFromPreferences();
        }   // constructor
        #endregion

        #region properties
        public bool EnableCustomColours
        {
            get { return _EnableCustomColours; }
            set { _EnableCustomColours = value; }
        }

        /// <summary>
        /// The setter replaces the table object itself, so a caller still holding the old reference
        /// no longer sees changes.
        /// </summary>
        public Dictionary<string, LoadingVisualisationRecord> CustomColours
        {
            get { return _CustomColours; }
            set { _CustomColours = value; }
        }
        #endregion

        #region Delegate methods
        /// <summary>
        /// Resets both fields; clearing keeps the same dictionary instance.
        /// </summary>
        private void SetDefaults()
        {
            _EnableCustomColours = DEF_EnableCustomColours;
            _CustomColours.Clear();
        }
        #endregion

        #region load and save to other files
        private void SetFromPreferences()
        {
            // DEF_EnableCustomColours is passed as the fallback value.
            _EnableCustomColours = UserData.asBool(PREF_NODENAME + "/" + PREF_EnableCustomColours, DEF_EnableCustomColours);
        }

        public XmlSchema GetSchema()
        {
            return null;
        }

        public void ReadXml(XmlReader reader)
        {
            // The reader must be an XmlExtendedReader; any other reader leaves r null, and the
            // next call throws.
            XmlExtendedReader r = reader as XmlExtendedReader;
            {
                // The current value is passed as the default for when the element is missing.
                _EnableCustomColours = r.ReadBool("EnableCustomColours", _EnableCustomColours);

                List<LoadingVisualisationRecord> temp = new List<LoadingVisualisationRecord>();

                r.ReadList("CustomColours", temp);
  
            // Clearing here makes a read replace, not merge with, the entries already present.
            _CustomColours.Clear();
                foreach (LoadingVisualisationRecord rec in temp)
                {
                    if (!string.IsNullOrEmpty(rec.GRID))
                    {
                        // Dictionary.Add throws if two records carry the same GRID.
                        _CustomColours.Add(rec.GRID, rec);
                    }
                    else
                    {
                        ExplResource expl = null;
                        try
                        {
                            // A record saved without a GRID is resolved from its RID; any
                            // exception from the lookup is swallowed and the record is dropped.
                            expl = BlastContext.Context.Resources.GetResourceFromRID(rec.RID) as ExplResource;
                        }
                        catch
                        {
                            // The required RID may not be in the resources of our current db, so we just ignore this record.
                        }
                        // The result is also null when the RID names a resource that is not an
                        // ExplResource, which drops the record as well.
                        if (expl != null)
                        {
                            // Stamping the GRID onto the record means the next WriteXml saves it,
                            // so later reads take the direct path.
                            rec.GRID = expl.GetGRID();
                            _CustomColours.Add(rec.GRID, rec);
                        }
                    }
                }
            }
        }

        public void WriteXml(XmlWriter writer)
        {
            XmlExtendedWriter w = writer as XmlExtendedWriter;
            // Writes the switch and the records under the names ReadXml expects. Keys are not
            // written, since ReadXml rebuilds them from each record's GRID or RID.
            w.WriteValue("EnableCustomColours", _EnableCustomColours);
            w.WriteList("CustomColours", _CustomColours.Values.ToList());
        }

        public void AfterLoad()
        {
            // Any key starting with "EXPL" marks the table as needing repair; otherwise it is left
            // untouched.
            bool hasOldKeys = _CustomColours.Keys.Any(x => x.StartsWith("EXPL"));

            if (!hasOldKeys)
                return;

            // Previously there was an issue where _CustomColours was being saved to the file with 
            // the key "EXPL......" rather than "EXPLOSIVE/00..."
            // If we find such a key, we replace change our dictionary so that it uses the data from the
            // user records with our GRID key.

            var saved = _CustomColours.Values.ToList();
            // The table is rebuilt from a copied list of records because the dictionary cannot be
            // changed while it is enumerated. Records whose RID does not resolve to an
            // ExplResource are dropped.
            _CustomColours.Clear();
            foreach (var record in saved)
            {
                var expl = BlastContext.Context.Resources.GetResourceByRID(record.RID) as ExplResource;
                if (expl != null)
                {
                    // The resolved GRID is stored in the record's GRID property and used as the
                    // new key; the RID is left as read.
                    record.GRID = expl.GetGRID();
                    _CustomColours.Add(record.GRID, record);
                }
            }
        }
        #endregion

        #region ICloneable implementation
        /// <summary>
        /// Required by the ICloneable interface.
        /// </summary>
        /// <returns></returns>
        public object Clone()
        {
            // The constructor reads the switch from user data, and AssignData then overwrites it
            // with this instance's values.
            LoadingVisualisationPrefs myClone = new LoadingVisualisationPrefs();
            myClone.AssignData(this, AssignDataType.CloneParent);
            return myClone;
        }

        public void AssignData(object anObj, AssignDataType assignType)
        {
            LoadingVisualisationPrefs obj = anObj as LoadingVisualisationPrefs;
            if (obj == null)
                throw new ArgumentException("LoadingVisualisationPrefs.AssignData() argument is not a LoadingVisualisationPrefs object");

            _EnableCustomColours = obj._EnableCustomColours;
            _CustomColours.Clear();
            // Each record is cloned, so editing a colour in the copy leaves the original
            // unchanged.
            foreach (var pair in obj._CustomColours)
                _CustomColours.Add(pair.Key, (LoadingVisualisationRecord)pair.Value.Clone());
        }
        #endregion
	

    }

    /// <summary>
    /// One custom colour entry: the explosive's RID, GRID and name, plus the colour to draw it
    /// with.
    /// </summary>
    [XSerializable]
    public class LoadingVisualisationRecord : IXmlSerializable, ICloneable
    {
        #region Fields - appearance colors
        private string _RID;
        private string _GRID;
        private string _Explosive;
        /// <summary>
        /// A new record draws in Red until a colour is assigned or read.
        /// </summary>
        private Color _DisplayColor = Color.Red;
        #endregion

        #region construction
        public LoadingVisualisationRecord()
        {
        }
        #endregion

        #region properties
        public string RID
        {
            get { return _RID; }
            set { _RID = value; }
        }
        public string GRID
        {
            get { return _GRID; }
            set { _GRID = value; }
        }
        public string Explosive
        {
            get { return _Explosive; }
            set { _Explosive = value; }
        }

        public Color DisplayColor
        {
            get { return _DisplayColor; }
            set { _DisplayColor = value; }
        }
        /// <summary>
        /// Nullable view for editors: Transparent reads as null, and setting null stores
        /// Transparent.
        /// </summary>
        public Color? EditColor
        {
            get { return _DisplayColor != Color.Transparent ? _DisplayColor : new Color?(); }
            set { _DisplayColor = value.HasValue ? value.GetValueOrDefault() : Color.Transparent; }
        }
        #endregion

        #region load and save to other files
        public XmlSchema GetSchema()
        {
            return null;
        }

        public void ReadXml(XmlReader reader)
        {
            XmlExtendedReader r = reader as XmlExtendedReader;
            {
                _RID = r.ReadString("RID", _RID);
                _Explosive = r.ReadString("Explosive", _Explosive);
                // The colour is stored as one packed ARGB integer, with the current colour as the
                // default.
                _DisplayColor = Color.FromArgb(r.ReadInt("DisplayColor", _DisplayColor.ToArgb()));
                // Unlike the other fields, a missing GRID reads as null rather than the current
                // value, which is how LoadingVisualisationPrefs.ReadXml spots records that must be
                // resolved from their RID.
                _GRID = r.ReadString("GRID", null);
            }
        }

        public void WriteXml(XmlWriter writer)
        {
            XmlExtendedWriter w = writer as XmlExtendedWriter;
            {
                w.WriteValue("RID", _RID);
                w.WriteValue("Explosive", _Explosive);
                w.WriteValue("DisplayColor", _DisplayColor.ToArgb());
                w.WriteValue("GRID", _GRID);
            }
        }
        #endregion

        #region ICloneable implementation
        /// <summary>
        /// Required by the ICloneable interface.
        /// </summary>
        /// <returns></returns>
        public object Clone()
        {
            LoadingVisualisationRecord myClone = new LoadingVisualisationRecord();
            myClone.AssignData(this, AssignDataType.CloneParent);
            return myClone;
        }

        public void AssignData(object anObj, AssignDataType assignType)
        {
            LoadingVisualisationRecord obj = anObj as LoadingVisualisationRecord;
            if (obj == null)
                throw new ArgumentException("LoadingVisualisationRecord.AssignData() argument is not a LoadingVisualisationRecord object");
            // Copies all four fields; Color is a value type and strings are immutable, so the copy
            // shares nothing that can change.
            _RID = obj._RID;
            _Explosive = obj._Explosive;
            _DisplayColor = obj._DisplayColor;
            _GRID = obj._GRID;
        }
        #endregion
    }
}
