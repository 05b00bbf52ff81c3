/*
 * Holds the header data of a blast plan: site, people, work times, blast and rock type, drill and
 * density settings, and optional Cosmos settings. The constructor sets a fresh Guid, empty
 * strings, a 5.0 drill length and a 2.0 rock density. ReadXml and WriteXml move every field
 * through the extended XML reader and writer by element name. Clone and undo both work through
 * AssignData, which copies each field from another header. The remaining undo members do nothing.
 */
using System;
using System.Collections;
using System.Xml;
using System.Xml.Serialization;
using System.Xml.Schema;
using Calnoza.Utils;
using Calnoza.Utils.IO;
using QuateLio;
using static QuateLio.UndoManager;

namespace Galmevo.CommonDesign
{
    /// <summary>
    /// Header data for the production plan
    /// </summary>
    [XSerializable]
    public class BlastHeader : IXmlSerializable, ICloneable, IUndoDataObject, IBlastHeaderContext
    {
        #region private data
        /// <summary>
        /// Identity of the header; ReadXml and AssignData replace the Guid that the constructor
        /// makes.
        /// </summary>
        private Guid _Guid;
        private string _Mine;
        private string _Location;
        private string _Customer;
        private string _Comment;
        private string _ProfileComment;
        private string _ShotFirer;
        /// <summary>
        /// Nullable times stay null until set; only FiringTime is set to null explicitly, and the
        /// others start null by default.
        /// </summary>
        private DateTime? _FiringTime;

        private string _Surveyer;
        private DateTime? _SurveyTime;
        private string _Boretracker;
        private DateTime? _BoretrackTime;
        private DateTime? _StartLoadingTime;
        private DateTime? _FinishLoadingTime;

        private string _Engineer;

        private string _BlastType;
        private string _RockType;
        private string _OrderNo;

        /// <summary>
        /// Not set by the constructor, so Guid.Empty until read or assigned.
        /// </summary>
        private Guid _VibTemplateGuid;
        private double _MaxDrillLength;
        private string _BlastId;
        /// <summary>
        /// The descriptors are not set by the constructor, so they stay null on a new header until
        /// read or assigned.
        /// </summary>
        private string _Descriptor1;
        private string _Descriptor2;
        /// <summary>
        /// Null by default, which makes SiteId and SiteName null too.
        /// </summary>
        private BlastCosmosSettings _CosmosSettings;
        private bool _PowderFactorAsPerTonne;

        // used cosmos tag block ID
        public Guid Guid { get => _Guid; set => _Guid = value; }

        // Human readable BLAST Id
        public string BlastId { get => _BlastId; set => _BlastId = value; }

        public string Mine { get => _Mine; set => _Mine = value; }
        
        public string Location { get => _Location; set => _Location = value; }

        public string Customer { get => _Customer; set => _Customer = value; }

        public string Comment { get => _Comment; set => _Comment = value; }
        
        public string ProfileComment { get => _ProfileComment; set => _ProfileComment = value; }
        
        public string ShotFirer { get => _ShotFirer; set => _ShotFirer = value; }

        public DateTime? FiringTime { get => _FiringTime; set => _FiringTime = value; }

        public string Boretracker { get => _Boretracker; set => _Boretracker = value; }

        public DateTime? BoretrackTime { get => _BoretrackTime; set => _BoretrackTime = value; }

        public DateTime? StartLoadingTime { get => _StartLoadingTime; set => _StartLoadingTime = value; }

        public DateTime? FinishLoadingTime { get => _FinishLoadingTime; set => _FinishLoadingTime = value; }

        public string Surveyer { get => _Surveyer; set => _Surveyer = value; }

        public DateTime? SurveyTime { get => _SurveyTime; set => _SurveyTime = value; }

        public string Engineer { get => _Engineer; set => _Engineer = value; }

        public string BlastType { get => _BlastType; set => _BlastType = value; }

        public string RockType { get => _RockType; set => _RockType = value; }

        public string OrderNo { get => _OrderNo; set => _OrderNo = value; }

        /// <summary>
        /// Default vibration model
        /// </summary>
        public Guid VibTemplateGuid { get => _VibTemplateGuid; set => _VibTemplateGuid = value; }

        /// <summary>
        /// Maximum drilling length. Not strictly correct as can go deeper for lowest deck but will be a total drilled length 
        /// This can be save along with the BLAST
        /// </summary>
        public double MaxDrillLength { get => _MaxDrillLength; set => _MaxDrillLength = value; }

        /// <summary>
        /// A generic string descriptor
        /// </summary>
        public string Descriptor1 { get => _Descriptor1; set => _Descriptor1 = value; }

        /// <summary>
        /// A generic string descriptor
        /// </summary>
        public string Descriptor2 { get => _Descriptor2; set => _Descriptor2 = value; }

        public BlastCosmosSettings CosmosSettings { get => _CosmosSettings; set => _CosmosSettings = value; }

        /// <summary>
        /// The ?. operator yields null instead of throwing when no Cosmos settings are attached.
        /// </summary>
        public Guid? SiteId => _CosmosSettings?.SiteID;

        public string SiteName => _CosmosSettings?.SiteName;

        /// <summary>
        /// Backed by _RockDensity, whose initializer runs before the constructor body and gives
        /// 2.0.
        /// </summary>
        public double RockDensity { get => _RockDensity; set => _RockDensity = value; }

        public bool PowderFactorAsPerTonne { get => _PowderFactorAsPerTonne; set => _PowderFactorAsPerTonne = value; }

        private double _RockDensity = 2.0;

        #endregion


        /// <summary>
        /// Strings start as "" so that the ReadXml fallbacks that pass a field's current value,
        /// such as Customer and BlastId, fall back to "" on a fresh header.
        /// </summary>
        public BlastHeader()
        {
            _Guid = Guid.NewGuid();
            _Mine = "";
            _Location = "";
            _Customer = "";
            _Comment = "";
            _ProfileComment = "";
            _ShotFirer = "";
            _FiringTime = null;

            _BlastType = "";
            _RockType = "";
            _OrderNo = "";

            // The same 5.0 is the fallback ReadXml uses when MaxDrillLength is read.
            _MaxDrillLength = 5.0;

            _Engineer = "";
            _Surveyer = "";
            _Boretracker = "";

            _BlastId = "";
            _CosmosSettings = null;
        }

        #region IXmlSerializeable 
        /// <summary>
        /// Returns a null schema object, as XML Schema support is not required.
        /// </summary>
        /// <returns>A null Schema object.</returns>
        public XmlSchema GetSchema()
        {
            // Required by IXmlSerializable; no schema is offered.
            return null;
        }

        /// <summary>
        /// Expects an XmlExtendedReader. The as cast gives null for any other reader, and the first
        /// read call then fails.
        /// </summary>
        public void ReadXml(XmlReader reader)
        {
            XmlExtendedReader xr = reader as XmlExtendedReader;
            _Guid = xr.ReadGuid("BlastGuid");
            _Mine = xr.ReadString("Mine", "");
            _Location = xr.ReadString("Location", "");
            _Comment = xr.ReadString("Comment", "");
            _ProfileComment = xr.ReadString("ProfileComment", "");
            _ShotFirer = xr.ReadString("ShotFirer", "");
            _FiringTime = xr.ReadNullableDateTime("FiringTime");

            _BlastType = xr.ReadString("BlastType", "");
            _RockType = xr.ReadString("RockType", "");
            _OrderNo = xr.ReadString("OrderNo", "");

            // The element name VibTemplateID differs from the property name and must match the
            // name WriteXml uses.
            _VibTemplateGuid = xr.ReadGuid("VibTemplateID");

            _MaxDrillLength = xr.ReadDouble("MaxDrillLength", 5.0);

            _Surveyer = xr.ReadString("Surveyer");
            _SurveyTime = xr.ReadNullableDateTime("SurveyTime");
            _Boretracker = xr.ReadString("Boretracker");
            _BoretrackTime = xr.ReadNullableDateTime("BoretrackTime");
            _Engineer = xr.ReadString("Engineer");
            _StartLoadingTime = xr.ReadNullableDateTime("StartLoadingTime");
            _FinishLoadingTime = xr.ReadNullableDateTime("FinishLoadingTime");

            // From here on, each read passes the field's current value as the fallback. On a new
            // header that is "" for Customer and BlastId, null for the descriptors, and 2.0 for
            // RockDensity.
            _Customer = xr.ReadString("Customer", _Customer);

            _BlastId = xr.ReadString("BlastId", _BlastId);

            // The stored SiteId element is read into a local only; the SiteId property comes from
            // CosmosSettings.
            string DfltSite = xr.ReadString("SiteId", _BlastId);

            _Descriptor1 = xr.ReadString("Descriptor1", _Descriptor1);
            _Descriptor2 = xr.ReadString("Descriptor2", _Descriptor2);

            // The cast throws if the stored object is not a BlastCosmosSettings.
            _CosmosSettings = (BlastCosmosSettings)xr.ReadObjectValue("CosmosSettings");

            _RockDensity = xr.ReadDouble("RockDensity", _RockDensity);

            _PowderFactorAsPerTonne = xr.ReadBool("PowderFactorAsPerTonne", _PowderFactorAsPerTonne);
        }

        /// <summary>
        /// Expects an XmlExtendedWriter. The element names must stay the same as the keys ReadXml
        /// looks up, or saved values will not be read back.
        /// </summary>
        public void WriteXml(XmlWriter writer)
        {
            XmlExtendedWriter xw = writer as XmlExtendedWriter;

            xw.WriteValue("BlastGuid", _Guid);
            xw.WriteValue("Mine", _Mine);
            xw.WriteValue("Location", _Location);
            xw.WriteValue("Comment", _Comment);
            xw.WriteValue("ProfileComment", _ProfileComment); 
            xw.WriteValue("ShotFirer", _ShotFirer);
            // Nullable times are passed as they are, so a null time goes to the writer as null.
            xw.WriteValue("FiringTime", _FiringTime);

            xw.WriteValue("BlastType", _BlastType);
            xw.WriteValue("RockType", _RockType);
            xw.WriteValue("OrderNo", _OrderNo);

            xw.WriteValue("VibTemplateID", _VibTemplateGuid);

            xw.WriteValue("MaxDrillLength", _MaxDrillLength);

            xw.WriteValue("Surveyer", _Surveyer);
            xw.WriteValue("SurveyTime", _SurveyTime);
            xw.WriteValue("Boretracker", _Boretracker);
            xw.WriteValue("BoretrackTime", _BoretrackTime);
            xw.WriteValue("Engineer", _Engineer);
            xw.WriteValue("StartLoadingTime", _StartLoadingTime);
            xw.WriteValue("FinishLoadingTime", _FinishLoadingTime);

            xw.WriteValue("Customer", _Customer);

            xw.WriteValue("BlastId", _BlastId);
            // A fixed "NA" is written under SiteId; the header stores no site id of its own.
            xw.WriteValue("SiteId", "NA");

            xw.WriteValue("Descriptor1", _Descriptor1);
            xw.WriteValue("Descriptor2", _Descriptor2);

            xw.WriteValue("CosmosSettings", _CosmosSettings);

            xw.WriteValue("RockDensity", _RockDensity);

            xw.WriteValue("PowderFactorAsPerTonne", _PowderFactorAsPerTonne);
        }
        #endregion

        #region ICloneable Members

        /// <summary>
        /// The new header's fresh Guid is overwritten by the source's Guid, so the clone has the
        /// same identity as the original.
        /// </summary>
        public object Clone()
        {
            BlastHeader nObj = new BlastHeader();
            nObj.AssignData(this, AssignDataType.PRIMARY);
            return nObj;
        }
        #endregion

        #region IUndoDataObject Members

        /// <summary>
        /// The header holds no child collection for the undo system.
        /// </summary>
        public IList Collection
        {
            get { return null; }
        }

        /// <summary>
        /// Copies every field from another header. The assignType argument is not read, so PRIMARY
        /// and any other value give the same result.
        /// </summary>
        public void AssignData(object anObj, AssignDataType assignType)
        {
            // A null argument, or one of any other type, gives an ArgumentException.
            if ((anObj as BlastHeader) == null)
            {
                throw new ArgumentException("BlastHeader.AssignData() argument is not a BlastHeader object");
            }

            BlastHeader bho = anObj as BlastHeader;

            _Guid = bho.Guid;
            _Mine = bho.Mine;
            _Location = bho.Location;
            _Comment = bho.Comment;
            _ProfileComment = bho.ProfileComment;
            // Some fields are read through properties and others through private fields of bho;
            // each property here only returns its field, so the result is the same.
            _ShotFirer = bho._ShotFirer;
            _FiringTime = bho.FiringTime;

            _BlastType = bho.BlastType;
            _RockType = bho.RockType;
            _OrderNo = bho.OrderNo;

            _VibTemplateGuid = bho._VibTemplateGuid;

            _MaxDrillLength = bho._MaxDrillLength;

            _Boretracker = bho._Boretracker;
            _BoretrackTime = bho._BoretrackTime;
            _StartLoadingTime = bho._StartLoadingTime;
            _FinishLoadingTime = bho._FinishLoadingTime;
            _Surveyer = bho._Surveyer;
            _SurveyTime = bho._SurveyTime;
            _Engineer = bho._Engineer;
            _Customer = bho._Customer;

            _BlastId = bho._BlastId;
            _Descriptor1 = bho._Descriptor1;
            _Descriptor2 = bho._Descriptor2;
            _CosmosSettings = bho._CosmosSettings;
            _RockDensity = bho._RockDensity;
            _PowderFactorAsPerTonne = bho._PowderFactorAsPerTonne;
        }
        #endregion

        #region IUndoObject Members
        /// <summary>
        /// Link, Unlink, MarkEdit and Invalidate do nothing for this type.
        /// </summary>
        public void Link()
        {
        }
        public void Unlink()
        {
        }

        public void MarkEdit()
        {
        }

        public void Invalidate(UndoOperation.UndoOperationType utype)
        {
        }

        /// <summary>
        /// The header always counts as a size of 1 for undo.
        /// </summary>
        public int UndoSize()
        {
            return 1;
        }
        #endregion
    }
}
