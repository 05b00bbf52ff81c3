/*
 * Holds one logger's block of detonator data for a blast and moves it between the in-memory design
 * and the logger's own formats. Planned detonators in DetData are packed into binary download
 * images by GetDownLoadByteStream through WriteByteStream. Uploads are parsed into UploadedData by
 * ReadByteStreamHeader followed by ReadByteStreamBody, which relies on the list count and
 * programmed status the header leaves behind. For the Logger II XML model, GetLoggerIIData builds
 * a pattern from the harness walk in HarnessNodes and fingerprints it with a CRC32, while
 * PopulateHeader and PopulateBody read one back. Static helpers turn status, mode and flag codes
 * into display strings, and the class persists itself through IXmlSerializable.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Xml;
using System.Xml.Serialization;
using System.Xml.Schema;
using System.Collections;
using System.Windows.Forms;
using Calnoza.Utils;
using Calnoza.Utils.IO;
using Calnoza.WinForms;
using Galmevo.CommonDesign;
using static QuateLio.UndoManager;
using static Galmevo.CommonDesign.CDDefinitions;
using static Galmevo.CommonDesign.BlastContext;
using Galmevo.CommonDesign.Extensions;
using Galmevo.RMLibrary;
using Galmevo.CommonDesign.Classes;
using Galmevo.SPUground.Forms;
using Galmevo.SPUground.Properties;
using Galmevo.SPUground.Entities;
using C5;
using Galmevo.SPUground.Extensions;

namespace Galmevo.SPUground.Classes
{
    /// <summary>
    /// Class that represents one in a series of Data Download blocks (one logger per block) read
    ///                from a logger
    /// </summary>
    [XSerializable]
    public class SPUGLogger : IXmlSerializable, ICloneable
    {
        #region Class constants

        /// <summary>
        /// Log mode codes as held in LogMode; IkonMode maps each of these four to its display
        /// string and any other value to the unknown string.
        /// </summary>
        public const int MODE_AUTO = 0x00;
        public const int MODE_MANUAL = 0x01;
        public const int MODE_NUMBERED = 0x02;
        public const int MODE_SHOTPLUS = 0x03;

        /// <summary>
        /// Detonator flag codes. An entry with an undefined ID and a flag from 0x10 to 0x15 is
        /// counted as missing by both GetNumMissing and ReadByteStreamBody, and IkonFlag turns
        /// these codes into display text.
        /// </summary>
        public const int FLAG_OK = 0x00;

        public const int FLAG_BLOCKAGE = 0x10;
        public const int FLAG_NOHOLE = 0x11;
        public const int FLAG_MISSING = 0x12;
        public const int FLAG_NOLOG = 0x13;
        public const int FLAG_DELETED = 0x14;
        public const int FLAG_NOTLOGGED2 = 0x15;

        public const int FLAG_EXTRADET = 0x20;
        public const int FLAG_EXTRAHOLE = 0x21;

        /// <summary>
        /// GetNumIdsKnown also writes this value into DetIndex for entries with no known ID, so it
        /// doubles as the marker for an unindexed detonator.
        /// </summary>
        public const int FLAG_NOTLOGGED = 0xFF;
        public const int FLAG_EXTRADETMISSING = 0x08;
        public const int FLAG_EXTRAHOLEMISSING = 0x10;

        public const int FLAG_NOPROG = 0xFE;

        /// <summary>
        /// Whole-byte status codes that IkonStatus compares directly when the format is 5. The
        /// first one also serves as the base size of the default-format download buffer, where its
        /// value of 39 equals the 37-byte short header plus a 2-byte CRC16.
        /// </summary>
        public const int FLAG_WEBGEN_detonator_tested_ok = 0x27; //39
        public const int FLAG_WEBGEN_faulty_fusehead_test = 0x67; //103
        public const int FLAG_WEBGEN_selftest_failure = 0xA7; //167
        public const int FLAG_WEBGEN_data_error = 0x17; //23
        public const int FLAG_WEBGEN_undefined_error = 0x00; //0

        public const int FLAG_NOTDRILLED = 0x30;
        public const int FLAG_CANNOTLOG = 0x31;

        /// <summary>
        /// Format 1 status values: IkonStatus compares the first four after masking with 0xF9, and
        /// tests PARITY_ERROR and NO_REPLY as single bits.
        /// </summary>
        public const int STATUS_OK = 0xE1;
        public const int STATUS_PROGRAMMED_OK = 0xC0;
        public const int STATUS_CAP_VOLTAGE_LOW = 0xE0;
        public const int STATUS_NOT_PROGRAMMED = 0xC1;
        public const int STATUS_PARITY_ERROR = 0x08;
        public const int STATUS_NO_REPLY = 0x10;
        public const int STATUS_NOT_TESTED = 0x00;
        public const int STATUS_FAULTY_DET = 0x02;

        public const int MAX_DETONATORS_DN = 200;
        public const int MAX_DETONATORS_UP = 210;

        #endregion

        #region Private fields

        /// <summary>
        /// Lead-in roots from which HarnessNodes starts its walk of the harness; AssignData copies
        /// this list with DeepCopyList.
        /// </summary>
        private List<SPUGIkonLeadin> _Leadins;

        /// <summary>
        /// Logger number counted across all blasters rather than per blaster: the format 2 writer
        /// and reader fold it into per-blaster ID, family and blaster bytes, and the Logger II code
        /// adds twelve for each blaster after the first.
        /// </summary>
        private int _ID;
        /// <summary>
        /// Blaster number taken from a format 2 header or from Logger II data; for SpInfinity and
        /// Logger II it offsets _ID in groups of twelve.
        /// </summary>
        private int _BlasterID;
        private EBSLoggerType _LoggerType;

        private int _LogSerialNum;
        /// <summary>
        /// Station number written into the format 1 and 3 headers and used as the logger ID in the
        /// Logger II pattern.
        /// </summary>
        private int _LogID;
        private int _LogMode;
        private int _LogCount;
        /// <summary>
        /// Number of detonator records in an upload. ReadByteStreamBody reads exactly this many, so
        /// the header has to be read first; PopulateBody sets it to the number of dets it parsed.
        /// </summary>
        private int _LogListCount;
        private int _LogMissingDets;
        private bool _LogFired;
        private double _LogCurrent;
        private string _Descr1;
        private string _Descr2;
        private string _Firmware;
        /// <summary>
        /// Programmed state from an upload header. It is handed to each detonator reader, and
        /// IkonStatus uses it to choose between its format 3 rules.
        /// </summary>
        private int _ProgrammedStatus;
        /// <summary>
        /// Format of the last header read; ReadByteStreamHeader sets it before checking the
        /// signature.
        /// </summary>
        private int _Format;
        private bool _IsSubMSMode;
        private double _LeadWireLength;
        private double _HarnessWireLength;

        private int _NumHoles;

        private int _HarnessLogCount;
        private int _DrxCount;


        private string _loggerIIPreviousId;
        private string _loggerIILIFVersion;
        private bool _loggerIISubMsMode;
        private uint _loggerIIUnlogged;

        #endregion

        #region Public properties

        /// <summary>
        /// Returns the live list, so callers adding or removing lead-ins change what HarnessNodes
        /// walks.
        /// </summary>
        public List<SPUGIkonLeadin> Leadins { get { return _Leadins; } }

        public SPUGBlast Blast { get; set; }

        public int ID
        {
            get { return _ID; }
            set { _ID = value; }
        }

        public EBSLoggerType LoggerType
        {
            get { return _LoggerType; }
            set { _LoggerType = value; }
        }

        /// <summary>
        /// Planned detonator list read by the download writers and the Logger II builder; the
        /// setter replaces the list object itself.
        /// </summary>
        public List<SPIkonDetUpData> DetData
        {
            get { return _DetData; }
            set { _DetData = value; }
        }

        /// <summary>
        /// Detonator records from an upload; ReadByteStreamBody and PopulateBody each clear it
        /// before filling it.
        /// </summary>
        public List<SPIkonDetUpData> UploadedData
        {
            get { return _UploadedData; }
            set { _UploadedData = value; }
        }

        public int LogSerialNum
        {
            get { return _LogSerialNum; }
            set { _LogSerialNum = value; }
        }


        public int LogID
        {
            get { return _LogID; }
            set { _LogID = value; }
        }


        public int LogMode
        {
            get { return _LogMode; }
            set { _LogMode = value; }
        }


        public int LogCount
        {
            get { return _LogCount; }
            set { _LogCount = value; }
        }


        public int LogListCount
        {
            get { return _LogListCount; }
            set { _LogListCount = value; }
        }


        public int LogMissingDets
        {
            get { return _LogMissingDets; }
            set { _LogMissingDets = value; }
        }


        public bool LogFired
        {
            get { return _LogFired; }
            set { _LogFired = value; }
        }


        public double LogCurrent
        {
            get { return _LogCurrent; }
            set { _LogCurrent = value; }
        }


        public string Descr1
        {
            get { return _Descr1; }
            set { _Descr1 = value; }
        }


        public string Descr2
        {
            get { return _Descr2; }
            set { _Descr2 = value; }
        }


        public string Firmware
        {
            get { return _Firmware; }
            set { _Firmware = value; }
        }


        /// <summary>
        /// A format 1 header sets this to 0, a format 3 header reads it from its own byte and
        /// format 2 keeps the low byte of a 32-bit field.
        /// </summary>
        public int Programmed
        {
            get { return _ProgrammedStatus; }
            set { _ProgrammedStatus = value; }
        }


        public int Format
        {
            get { return _Format; }
            set { _Format = value; }
        }


        public double LeadWireLength
        {
            get { return _LeadWireLength; }
            set { _LeadWireLength = value; }
        }


        public double HarnessWireLength
        {
            get { return _HarnessWireLength; }
            set { _HarnessWireLength = value; }
        }


        public int NumHoles
        {
            get { return _NumHoles;}
            set { _NumHoles = value; }
        }


        /// <summary>
        /// Counts planned detonators, whether or not they have IDs.
        /// </summary>
        public int Count
        {
            get { return _DetData.Count; }
        }


        public int HarnessLogCount
        {
            get { return _HarnessLogCount; }
            set { _HarnessLogCount = value; }
        }


        public int DrxUnitsCount
        {
            get { return _DrxCount; }
            set { _DrxCount = value; }
        }


        public bool IsSubMSMode
        {
            get { return _IsSubMSMode; }
            set { _IsSubMSMode = value; }
        }


       /// <summary>
       /// Display abbreviation looked up by _ID in the current context's default values, so it
       /// follows any change to _ID.
       /// </summary>
       public string Name
        {
            get { return BlastContext.Context.SPDefaultValues.EBSLoggerAbbrev(_ID); }
        }




        #endregion

        #region Public methods

        public override string ToString()
        {
            return string.Format("Logger {0}", Name);
        }

        /// <summary>
        /// constructor
        /// </summary>
        public SPUGLogger()
        {
            // Text fields start empty rather than null, so they hold a string before any header or
            // XML is read.
            _Leadins = new List<SPUGIkonLeadin>();
            _Descr1 = "";
            _Descr2 = "";
            _Firmware = "";
        }

        /// <summary>
        /// Same set-up as the parameterless constructor, plus the owning blast that the file-date,
        /// header-text and harness code read from.
        /// </summary>
        public SPUGLogger(SPUGBlast blast)
        {
            _Leadins = new List<SPUGIkonLeadin>();
            _Descr1 = "";
            _Descr2 = "";
            _Firmware = "";
            Blast = blast;
        }



        /// <summary>
        /// Gets the number of connected detonators, i.e. those with a non-zero ID.
        /// </summary>
        /// <returns>The number of IDs known</returns>
        public int ConnectedCount()
        {
            // Counts entries whose DetID is non-zero, whereas GetNumIdsKnown tests against
            // ISResource.EBS_UNDEF_ID.
            int nConnected = 0;
            for (int i = 0; i < _DetData.Count; i++)
            {
                if (_DetData[i].DetID != 0)
                {
                    nConnected += 1;
                }
            }
            return nConnected;
        }


        /// <summary>
        /// Explicitly sets this logger's type if the vlaue is not yet defined or is incorrect.
        /// </summary>
        public void ConfirmLoggerType()
        {
            // The blaster model decides first: Demon and Demon3000 force their own logger types
            // and return, while ShotPlusI and ShotPlusE set ShotPlus, which the next check then
            // keeps.
            if (BlastContext.Context.SPDefaultValues.EBSBlasterModel == EBSBlasterType.Demon)
            {
                if (_LoggerType != EBSLoggerType.Demon)
                {
                    _LoggerType = EBSLoggerType.Demon;
                }
                return;
            }
            if (BlastContext.Context.SPDefaultValues.EBSBlasterModel == EBSBlasterType.Demon3000)
            {
                if (_LoggerType != EBSLoggerType.DemonE3000)
                {
                    _LoggerType = EBSLoggerType.DemonE3000;
                }
                return;
            }

            if (BlastContext.Context.SPDefaultValues.EBSBlasterModel == EBSBlasterType.ShotPlusI ||
                BlastContext.Context.SPDefaultValues.EBSBlasterModel == EBSBlasterType.ShotPlusE)
            {
                _LoggerType = EBSLoggerType.ShotPlus;
            }

            
            if (_LoggerType == EBSLoggerType.ShotPlus)
            {
                return;
            }
            if (_LoggerType == EBSLoggerType.Spark)
            {
                return;
            }
            
            // ReloadA becomes Spark. Any other type, including an unset one, is replaced from the
            // design data, and Reload support is checked before two-detonator support, so a design
            // that supports both gets ReloadB; Ikon1det is what remains.
            if (_LoggerType == EBSLoggerType.ReloadA)
            {
                _LoggerType = EBSLoggerType.Spark;
                return;
            }
            
            if (BlastContext.Context.SPDesignData.SupportIkonReload)
            {
                _LoggerType = EBSLoggerType.ReloadB;
                return;
            }
            if (BlastContext.Context.SPDesignData.SupportIkon2dets)
            {
                _LoggerType = EBSLoggerType.Ikon2dets;
                return;
            }
            _LoggerType = EBSLoggerType.Ikon1det;
        }

        /// <summary>
        /// Gets the number of detonator IDs known.
        /// </summary>
        /// <returns>The number of IDs known</returns>
        public int GetNumIdsKnown()
        {
            // Renumbers as it counts: known IDs get consecutive DetIndex values from 0 and the
            // rest get FLAG_NOTLOGGED. For IDs [known, undefined, known] the indices become 0,
            // 255, 1 and the result is 2.
            int nIdsKnown = 0;
            for (int i = 0; i < _DetData.Count; i++)
            {
                if (_DetData[i].DetID != ISResource.EBS_UNDEF_ID)
                {
                    // this is required for the Loaded count for the Check Report
                    _DetData[i].DetIndex = nIdsKnown;
                    nIdsKnown += 1;
                }
                else
                {
                    _DetData[i].DetIndex = FLAG_NOTLOGGED;
                }
            }
            return nIdsKnown;
        }

        /// <summary>
        /// Gets the number of detonator IDs missing (either not loaded or blocked).
        /// </summary>
        /// <returns>The number of IDs missing</returns>
        public int GetNumMissing()
        {
            // Only entries with an undefined ID and one of the six flags from 0x10 to 0x15 count,
            // so an undefined ID flagged FLAG_OK or FLAG_EXTRADET is not counted as missing.
            int nMissing = 0;
            for (int i = 0; i < _DetData.Count; i++)
            {
                if (_DetData[i].DetID == ISResource.EBS_UNDEF_ID)
                {
                    if (_DetData[i].Flag == FLAG_BLOCKAGE ||
                        _DetData[i].Flag == FLAG_NOHOLE ||
                        _DetData[i].Flag == FLAG_MISSING ||
                        _DetData[i].Flag == FLAG_NOLOG ||
                        _DetData[i].Flag == FLAG_DELETED ||
                        _DetData[i].Flag == FLAG_NOTLOGGED2)
                    {
                        nMissing += 1;
                    }
                }
            }
            return nMissing;
        }


        public rootFingerprint GetLoggerIIFingerprint(rootPattern pattern)
        {
            // The serialised pattern's root element is named rootPattern. Its opening and closing
            // tags are renamed to Pattern before hashing, so the hashed text uses the element name
            // that the string overload searches for.
            var xmlString = pattern.Serialise(Encoding.UTF8, true).Replace("<rootPattern", "<Pattern").Replace("</rootPattern>", "</Pattern>");
            var crc = Logger2Crc.Crc32(Encoding.UTF8.GetBytes(xmlString));
            // The CRC is stored as eight uppercase hex digits, so 0x1A2B becomes "00001A2B".
            var result = new rootFingerprint() { Value = crc.ToString("X8") };
            return result;
        }


        public uint GetLoggerIIFingerprint(string xmlStr)
        {
            // Hashes only the span from the first "<Pattern" through the end of the last
            // "</Pattern>", so text outside it, such as an XML declaration or sibling elements,
            // does not change the result. Returns 0 when either tag is absent.
            int patternStart = xmlStr.IndexOf("<Pattern");
            int patternEnd = xmlStr.LastIndexOf("</Pattern>");
            if (patternStart == -1 || patternEnd == -1)
            {
                return 0;
            }
            patternEnd += "</Pattern>".Length;
            xmlStr = xmlStr.Substring(patternStart, patternEnd - patternStart);
            var crc32 = Logger2Crc.Crc32(Encoding.UTF8.GetBytes(xmlStr));
            return crc32;
        }

        public SPIkonDetUpData GetUploadedDetonator(string holeString, int detNum)
        {
            // Returns the first uploaded record that matches both the hole text and the detonator
            // number, or null when none does.
            return UploadedData.FirstOrDefault(x => x.HoleString == holeString && x.DetNum == detNum);
        }


        /// <summary>
        /// Falls back to the current time when the blast has no saved file or the file's creation
        /// time is before 1970, so unsaved blasts still get a timestamp.
        /// </summary>
        private DateTime SafeGetCreationDate()
        {
            if (Blast.DataFileMgr.Filename.IsNullOrEmpty(false) || !File.Exists(Blast.DataFileMgr.Filename))
            {
                return DateTime.Now;
            }
            var fi = new FileInfo(Blast.DataFileMgr.Filename);
            if (fi.CreationTime < new DateTime(1970, 1, 1))
            {
                return DateTime.Now;
            }
            return fi.CreationTime;
        }

        /// <summary>
        /// Uses the same fallbacks as SafeGetCreationDate but reads the file's last write time.
        /// </summary>
        private DateTime SafeGetModifiedDate()
        {
            if (Blast.DataFileMgr.Filename.IsNullOrEmpty(false) || !File.Exists(Blast.DataFileMgr.Filename))
            {
                return DateTime.Now;
            }
            var fi = new FileInfo(Blast.DataFileMgr.Filename);
            if (fi.LastWriteTime < new DateTime(1970, 1, 1))
            {
                return DateTime.Now;
            }
            return fi.LastWriteTime;
        }

        #region stream writes
        public void WriteByteStream(ByteArrayStream bs, int format, int nlogged, int nmissing)
        {
            AppUtils.LogDebug($"SPUGIkonLogger Writing stream format {format}");

            // Format 2 header: two 4-byte fields, eight blast text fields totalling 1408 bytes,
            // two 32-byte display lines, 16 bytes of times, four single bytes and a 4-byte
            // detonator count, 1504 bytes in all. With the 4-byte CRC32 this is the 1508 base used
            // by GetDownLoadByteStream.
            if (format == 2)
            {
                // Standard logger Header text 32 bytes
                bs.WriteUInt32(1397765481u);	// signature char[4]
                bs.WriteUInt32(1);  // LIP version

                bs.WriteBytes(SPIkonDetUpData.ASCIIString(Blast.DataFileMgr.Filename, 256), 256);      // char[256] NAB filename
                bs.WriteBytes(SPIkonDetUpData.ASCIIString(Blast.FileHeader.Title, 128), 128);          // char[128] title
                bs.WriteBytes(SPIkonDetUpData.ASCIIString(Blast.FileHeader.Description, 256), 256);    // char[256] description
                bs.WriteBytes(SPIkonDetUpData.ASCIIString(Blast.FileHeader.Author, 128), 128);         // char[128] name of author
                bs.WriteBytes(SPIkonDetUpData.ASCIIString(Blast.BlastHeader.Customer, 128), 128);      // char[128] customer	
                bs.WriteBytes(SPIkonDetUpData.ASCIIString(Blast.BlastHeader.Mine, 128), 128);          // char[128] mine		
                bs.WriteBytes(SPIkonDetUpData.ASCIIString(Blast.BlastHeader.Location, 128), 128);      // char[128] blast location
                bs.WriteBytes(SPIkonDetUpData.ASCIIString(Blast.BlastHeader.Comment, 256), 256);       // char[256] information
                bs.WriteBytes(SPIkonDetUpData.ASCIIString(Descr1, 32), 32);		            // text to display on logger
                bs.WriteBytes(SPIkonDetUpData.ASCIIString(Descr2, 32), 32);		            // second text to display on logger
                // Both branches write 16 bytes, so the offsets after this point do not depend on
                // whether the blast has been saved.
                if (!string.IsNullOrEmpty(Blast.DataFileMgr.Filename))
                {
                    var creationdate = SafeGetCreationDate();
                    var modifieddate = SafeGetModifiedDate();
                    bs.WriteBytes(SPIkonDetUpData.TimeVal(creationdate), 8);     // creation time
                    bs.WriteBytes(SPIkonDetUpData.TimeVal(modifieddate), 8);      // timestamp
                }
                else
                {
                    bs.WriteUInt32(0);  // timestamp
                    bs.WriteUInt32(0);  // timestamp
                    bs.WriteUInt32(0);  // ms
                    bs.WriteUInt32(0);  // ms
                }

                if (BlastContext.Context.SPDefaultValues.EBSBlasterModel == EBSBlasterType.DemonE)
                {
                    // DemonE folds IDs into 1–8 and other models into 1–12; for example, ID 11 on
                    // DemonE writes 3, and ID 15 on DemonE3000 also writes 3.
                    bs.WriteByte(Convert.ToByte(((_ID - 1) % 8) + 1));							    /* logger ID */
                }
                else
                {
                    bs.WriteByte(Convert.ToByte(((_ID - 1) % 12) + 1));    /* logger ID */
                }

                // The family is 1 for the first bank of loggers and 2 for the second on DemonE and
                // DemonE3000, 3 for SpInfinity and 0 otherwise. ID 11 on DemonE gives family 2,
                // and ReadByteStreamHeader adds 8 back for family 2.
                byte blasterfamid = 0;
                if ((BlastContext.Context.SPDefaultValues.EBSBlasterModel == EBSBlasterType.DemonE && _ID <= 8) ||
                    (BlastContext.Context.SPDefaultValues.EBSBlasterModel == EBSBlasterType.DemonE3000 && _ID <= 12))
                {
                    blasterfamid = 1;
                }
                else if ((BlastContext.Context.SPDefaultValues.EBSBlasterModel == EBSBlasterType.DemonE && _ID > 8) ||
                    (BlastContext.Context.SPDefaultValues.EBSBlasterModel == EBSBlasterType.DemonE3000 && _ID > 12))
                {
                    blasterfamid = 2;
                }
                else if (BlastContext.Context.SPDefaultValues.EBSBlasterModel == EBSBlasterType.SpInfinity)
                {
                    blasterfamid = 3;
                }
                bs.WriteByte(blasterfamid);								                                        /* logger family ID */

                // Blaster number in groups of twelve: ID 15 gives (14 / 12) + 1 = 2, and ID 11 on
                // DemonE gives 1; other models write 0.
                int blasterid = 0;
                if (BlastContext.Context.SPDefaultValues.EBSBlasterModel == EBSBlasterType.DemonE ||
                    BlastContext.Context.SPDefaultValues.EBSBlasterModel == EBSBlasterType.DemonE3000 ||
                    BlastContext.Context.SPDefaultValues.EBSBlasterModel == EBSBlasterType.SpInfinity)
                {
                    blasterid = (_ID - 1) / 12 + 1;
                }
                bs.WriteByte(Convert.ToByte(blasterid));					                                   /* Blaster ID */

                bs.WriteByte(0);											                                   /* spare */

                bs.WriteUInt32((uint)(_DetData.Count));									                /* num dets */
            }
            else
            {
                if (format == 3)
                {
                    // Format 3 writes record type 2 and every other format writes 1;
                    // ReadByteStreamHeader checks these as the signature byte for formats 3 and 1.
                    bs.WriteByte((byte)2);									// text header rec type 2
                }
                else
                {
                    bs.WriteByte((byte)1);									// binary header rec type 1
                }
                bs.WriteByte(Convert.ToByte(_LogID));						// station number
                bs.WriteByte((byte)3);										// 3 bytes record length
                if (format == 3)
                {
                    // Each count must fit in a byte, since Convert.ToByte throws OverflowException
                    // above 255. The third byte is the detonator count minus the missing count.
                    bs.WriteByte(Convert.ToByte(nlogged));					// num det records with IDs
                    bs.WriteByte(Convert.ToByte(nmissing));					// num det records with no ID (blockages)
                    bs.WriteByte(Convert.ToByte(_DetData.Count - nmissing));// num faulty dets
                }
                else
                {
                    bs.WriteByte((byte)0);		                            // spare                  
                    bs.WriteByte(Convert.ToByte(_DetData.Count));			// num det records
                }
                // With 16 bytes given to each description, the header comes to 38 bytes in format
                // 3 and 37 otherwise; adding the 2-byte CRC16 gives the 40 and 39 base sizes in
                // GetDownLoadByteStream.
                bs.WriteString(_Descr1, 16);
                bs.WriteString(_Descr2, 16);
            }

            AppUtils.LogDebug($"SPUGLogger Header complete {bs.Count} bytes total");

            // Format 3 writes a first record for every detonator, then a second record only for
            // those with a known ID, so the second table has as many records as GetNumIdsKnown
            // counted.
            if (format == 3)
            {
                foreach (var det in _DetData)
                {
                    det.WriteByteStream(bs, format);
                }

                AppUtils.LogDebug($"SPUGLogger Det table part 1 complete {bs.Count} bytes total");

                foreach (var det in _DetData)
                {
                    if (det.DetID != ISResource.EBS_UNDEF_ID)
                    {
                        det.WriteByteStream2(bs, format);
                    }
                }

                AppUtils.LogDebug($"SPUGLogger Det table part 2 complete {bs.Count} bytes total");
            }
            else
            {
                foreach (var det in _DetData)
                {
                    det.WriteByteStream(bs, format);
                }

                AppUtils.LogDebug($"SPUGLogger Det table complete {bs.Count} bytes total");
            }

            // Format 2 ends with a CRC32 and every other format with a CRC16, the same split that
            // ReadByteStreamBody checks.
            if (format == 2)
            {
                bs.WriteCRC32();
            }
            else
            {
                bs.WriteCRC16();
            }

            AppUtils.LogDebug($"SPUGLogger CRC writen {bs.Count} bytes total");
        }

        public byte[] GetDownLoadByteStream(int format)
        {
            // GetNumIdsKnown runs for formats 2 and 3, even where its count is not passed on, and
            // it renumbers every DetIndex as a side effect.
            int nMissing = GetNumMissing();
            if (format == 3)
            {
                int nlogged = GetNumIdsKnown();
                // The buffer estimate is 40 header and CRC bytes plus 11 per first-table record
                // and 8 per second-table record; 10 dets with 7 known IDs gives 40 + 110 + 56 =
                // 206.
                var bs = new ByteArrayStream(40 + (_DetData.Count * 11) + (nlogged * 8)); // estimate size
                WriteByteStream(bs, format, nlogged, nMissing);
                return bs.ToArray();
            }
            if (format == 2)
            {
                int nlogged = GetNumIdsKnown();
                // Estimate of 1508 header and CRC bytes plus 64 per detonator, so 20 dets give
                // 2788.
                var bs = new ByteArrayStream(1508 + (_DetData.Count * 64)); // estimate size
                WriteByteStream(bs, format, 0, 0);
                return bs.ToArray();
            }
            else
            {
                // Any format other than 2 and 3 takes this short-header path: a base of 39 bytes
                // (37 header plus CRC16) and 9 per detonator.
                var bs = new ByteArrayStream(FLAG_WEBGEN_detonator_tested_ok + (_DetData.Count * 9)); // estimate size
                WriteByteStream(bs, format, 0, 0);
                return bs.ToArray();
            }
        }
        #endregion

        #region Logger 3 Pattern

        /// <summary>
        /// Generate a flattened, ordered tree of the nodes in the harness.
        /// We use this because the structural classes will be seriailzed and we don't want what can be sometimes
        /// a deeply highly nested classs graph getting seriaized
        /// Note: we do not consider that there could be multiple Harness outs for the purposes of this method.
        /// Note: we ignore ties from tie-ins and tie-outs because we use these ties to uniquely find the HarnessOut
        ///  nodes in the same order every time.
        /// </summary>
        public IEnumerable<BaseNode> HarnessNodes()
        {
            // Depth-first walk. Lead-ins are pushed in list order, so the last lead-in is popped
            // and yielded first, and each node's HarnessOut targets are pushed before the node
            // itself is yielded. Only SPTie ties with a HarnessOut selector are followed.
            // Evaluation is deferred: nothing is walked until the caller enumerates, and each
            // enumeration walks the harness again.
            var stack = new Stack<BaseNode>();
            foreach (SPUGIkonLeadin leadIn in Leadins)
            {
                stack.Push(leadIn.Node);
            }
            // Nodes already visited are skipped, so harness ties that loop back end the walk. A
            // harness with 2000 pending nodes is cut short without any error.
            var visited = new System.Collections.Generic.HashSet<BaseNode>();
            while (stack.Count != 0 && stack.Count < 2000)
            {
                BaseNode node = stack.Pop();
                if (!visited.Add(node))
                {
                    continue;
                }
                foreach (BaseTie tie in node.ForwardTies)
                {
                    if (tie is SPTie)
                    {
                        SPTie ikonTie = tie as SPTie;
                        if (ikonTie.Selector.ItemType == SelectorType.HarnessOut)
                        {
                            stack.Push(ikonTie.Node2);
                        }
                    }
                }

                yield return node;
            }
        }

        /// <summary>
        /// Yield a list of init points that are of type SpUgInitPoint
        /// </summary>
        public List<InitiationPoint> GetInitPoints()
        {
            // Holes are gathered in walk order and non-hole nodes are dropped, then each hole's
            // init points are filtered by IsEBS. The result therefore follows the walk order, and
            // within each hole the order of its own init points.
            var initPoints = new List<InitiationPoint>();
            var boreholes = new List<BaseHole>();
            foreach (var bn in HarnessNodes())
            {
                if (bn is BaseHole)
                {
                    boreholes.Add((BaseHole)bn);
                }
            }
            foreach (var b in boreholes)
            {
                foreach (var ip in b.Loading.InitPoints)
                {
                    if (ip.Selector.IsEBS())
                    {
                        initPoints.Add(ip);
                    }
                }
            }
            return initPoints;
        }
        #endregion


        /// <summary>
        /// assign the current upload and upload data to here
        /// </summary>
        public void AssignUpload(SPUGLogger logger)
        {
            // After the copy, each uploaded record's LoggerType is set from the source record at
            // the same index, which assumes the copy leaves this list at least as long as the
            // source's. Only upload-related header fields follow; ID, descriptions, sub-ms mode,
            // lead-ins and DetData are left unchanged.
            CalnozaUtils.DeepCopyList(_UploadedData, logger._UploadedData);
            for (int i = 0; i < logger._UploadedData.Count; i++)
            {
                _UploadedData[i].LoggerType = logger._UploadedData[i].LoggerType;
            }

            _LogSerialNum = logger._LogSerialNum;
            _LogID = logger._LogID;
            _LogMode = logger._LogMode;
            _LogCount = logger._LogCount;
            _LogListCount = logger._LogListCount;
            _LogMissingDets = logger._LogMissingDets;
            _LogFired = logger._LogFired;
            _LogCurrent = logger._LogCurrent;
            _Firmware = logger._Firmware;
            _ProgrammedStatus = logger._ProgrammedStatus;
            _Format = logger._Format;
        }

        /// <summary>
        /// Returns the maximum detonator delay.
        /// </summary>
        public double MaxDelay()
        {
            // Max throws on an empty sequence, so an empty list returns 0 instead.
            if (!DetData.Any())
            {
                return 0;
            }
            return DetData.Max(d => d.Delay);
        }

        /// <summary>
        /// Returns the maximum detonator per hole count.
        /// </summary>
        public int MaxDetsPerHole()
        {
            // Highest DetNum across all holes: holes with dets numbered 1–2 and 1–3 give 3.
            if (!DetData.Any())
            {
                return 0;
            }
            return DetData.Max(d => d.DetNum);
        }


        /// <summary>
        /// Have Logger II data loaded and assigned to the root object
        /// </summary>
        public bool HasValidLoggerIIData(root loggerIIData)
        {
            // The checks run left to right, so each index into Blaster and Logger is touched only
            // after the previous test has passed.
            if (loggerIIData == null || 
                loggerIIData.Pattern == null || 
                !loggerIIData.Pattern.Blaster.Any() || 
                loggerIIData.Pattern.Blaster[0].Blaster3000 == null || 
                !loggerIIData.Pattern.Blaster[0].Logger.Any())
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Loads Logger II data into the current logger
        /// </summary>
        public root GetLoggerIIData()
        {
            AppUtils.LogDebug("GetLoggerIIData - Start");

            // The steps run in this order because the attribute and info helpers create Pattern
            // when it is missing, and the fingerprint is taken last over the finished pattern, so
            // anything added to Pattern afterwards is not covered by it.
            var loggerIIData = new root();
            // Assigns a fresh GUID, so two calls do not yield the same pattern UUID.
            PopulatePatternAttributes(loggerIIData);
            PopulatePatternInfo(loggerIIData);
            loggerIIData.Pattern.HoleTemplates = Blast.HoleTypeNames;
            var blasters = new List<rootPatternBlaster>();
            var blaster = PopulatePatternBlaster();
            var loggers = new List<rootPatternBlasterLogger>();
            loggers.Add(PopulatePatternBlasterLogger());
            // Produces a single blaster with a single logger, the shape that HasValidLoggerIIData
            // and PopulateHeader read back at index 0.
            blaster.Logger = loggers.ToArray();
            blasters.Add(blaster);
            loggerIIData.Pattern.Blaster = blasters.ToArray();

            loggerIIData.Fingerprint = GetLoggerIIFingerprint(loggerIIData.Pattern);

            AppUtils.LogDebug("GetLoggerIIData - End");

            return loggerIIData;
        }
        
        /// <summary>
        /// Populates the Pattern attibutes
        /// </summary>
        /// <param name="loggerIIData">model containing all logger II data</param>
        /// <exception cref="System.ArgumentNullException">
        /// Thrown when the loggerIIData parameter is null.
        /// </exception> 
        private void PopulatePatternAttributes(root loggerIIData)
        {
            // Throws on null and then creates Pattern if it is absent, so it can run first on a
            // fresh root.
            if (loggerIIData == null)
            {
                throw new ArgumentNullException("loggerIIData");
            }

            if (loggerIIData.Pattern == null)
            {
                loggerIIData.Pattern = new rootPattern();
            }

            // Dates come from the blast file, with the current time as fallback; the Specified
            // flags tell the XML serializer to emit the optional dates.
            loggerIIData.Pattern.Created = SafeGetCreationDate();
            loggerIIData.Pattern.CreatedSpecified = true;
            loggerIIData.Pattern.Modified = SafeGetModifiedDate();
            loggerIIData.Pattern.ModifiedSpecified = true;
            loggerIIData.Pattern.UUID = Guid.NewGuid().ToString();
        }

        /// <summary>
        /// Populate nlogged and nMissing
        /// </summary>
        public void PopulateBody(root loggerIIData, out int nlogged, out int nMissing)
        {
            // Validation throws InvalidDataException before anything is cleared, so a bad document
            // leaves UploadedData as it was.
            if (!HasValidLoggerIIData(loggerIIData))
            {
                throw new InvalidDataException("Invalid Logger II data found");
            }

            nlogged = 0;
            nMissing = 0;

            AppUtils.LogDebug($"SPEBSLeadin Read Looger II body");
            _UploadedData.Clear();
            int index = 1;
            int runningDetNum = 0;
            foreach (rootPatternBlasterLoggerHole harnessHole in loggerIIData.Pattern.Blaster[0].Logger[0].Holes)
            {                
                // detNum restarts at 1 for each hole, while runningDetNum counts across the whole
                // logger.
                int detNum = 1;
                foreach (rootPatternBlasterLoggerHoleDet det in harnessHole.Det)
                {                    
                    SPIkonDetUpData tmpDet = new SPIkonDetUpData { LoggerType = EBSLoggerType.Spark };
                    tmpDet.Populate(det, harnessHole, _ProgrammedStatus);
                    tmpDet.DetNum = detNum;
                    _UploadedData.Add(tmpDet);
                    index++;
                    runningDetNum++;
                    detNum++;
                    // A det counts as missing when its Missing flag is present and non-zero, or
                    // when it has no ID. Two holes of 3 dets with one missing give _LogListCount
                    // 6, nMissing 1 and nlogged 5.
                    if ((tmpDet.LoggerIIDetFlags != null &&
                         tmpDet.LoggerIIDetFlags.Missing != null &&
                         tmpDet.LoggerIIDetFlags.Missing != 0) || tmpDet.DetID == 0)
                    {
                        nMissing++;
                    }

                    AppUtils.LogDebug($"SPEBSLeadin Read det {tmpDet.ToString()}");
                }
            }
            nlogged = runningDetNum - nMissing;
            _LogListCount = runningDetNum;
        }
        
        /// <summary>
        /// Populates the Pattern info
        /// </summary>
        /// <param name="loggerIIData">model containing all logger II data</param>
        /// <exception cref="System.ArgumentNullException">
        /// Thrown when the loggerIIData parameter is null.
        /// </exception> 
        private void PopulatePatternInfo(root loggerIIData)
        {
            // Same null handling as PopulatePatternAttributes, so either helper may run first.
            if (loggerIIData == null)
            {
                throw new ArgumentNullException("loggerIIData");
            }

            if (loggerIIData.Pattern == null)
            {
                loggerIIData.Pattern = new rootPattern();
            }

            loggerIIData.Pattern.Info = new rootPatternInfo();
            // Each text is cut to its field limit; the description allows 512 characters here,
            // against 256 bytes in the format 2 binary header.
            loggerIIData.Pattern.Info.Title = Blast.FileHeader.Title.TruncateWithTrim(128);
            loggerIIData.Pattern.Info.Description = Blast.FileHeader.Description.TruncateWithTrim(512);
            loggerIIData.Pattern.Info.Author = Blast.FileHeader.Author.TruncateWithTrim(128);
            loggerIIData.Pattern.Info.Customer = Blast.BlastHeader.Customer.TruncateWithTrim(128);
            loggerIIData.Pattern.Info.Mine = Blast.BlastHeader.Mine.TruncateWithTrim(128);
            loggerIIData.Pattern.Info.Location = Blast.BlastHeader.Location.TruncateWithTrim(128);
            loggerIIData.Pattern.Info.Comment = Blast.BlastHeader.Comment.TruncateWithTrim(256);
        }

        /// <summary>
        /// Initialise a Blaster XML generator
        /// </summary>
        /// <returns>A new blaster serialisation model</returns>        
        private rootPatternBlaster PopulatePatternBlaster()
        {
            var ptBlaster = new rootPatternBlaster();
            EBSBlasterType blasterType = Blast.SPDefaultValues.EBSBlasterModel;
            // Only SpInfinity is supported, and any other model throws NotSupportedException. The
            // blaster ID uses groups of twelve, so _ID 13 gives (12 / 12) + 1 = 2.
            if (blasterType == EBSBlasterType.SpInfinity)
            {
                ptBlaster.Type = rootPatternBlasterType.Blaster3000;
                ptBlaster.Blaster3000 = new rootPatternBlasterBlaster3000();
                ptBlaster.Blaster3000.ID = (((_ID - 1) / 12) + 1).ToString();
            }
            else
            {
                throw new NotSupportedException($"EBS Blaster Model Type {Blast.SPDefaultValues.EBSBlasterModel} is not supported for Logger II");
            }

            return ptBlaster;    
        }

        /// <summary>
        /// Initialise a Logger XML generator
        /// </summary>        
        /// <returns>A new logger serialisation model</returns>
        private rootPatternBlasterLogger PopulatePatternBlasterLogger()
        {
            // LogMode is written as AUTO whatever _LogMode holds. Sub-millisecond mode is set only
            // when the design allows it and this logger has it switched on, the same test that
            // chooses the delay format for each det.
            var ptLogger = new rootPatternBlasterLogger();
            ptLogger.ID = _LogID.ToString();
            ptLogger.LogMode = rootPatternBlasterLoggerLogMode.AUTO;
            ptLogger.SubMsMode = Context.SPDesignData.AllowSubMSTiming && _IsSubMSMode;
            ptLogger.Line1 = _Descr1;
            ptLogger.Line2 = _Descr2;

            ptLogger.Holes = PopulatePatternBlasterLoggerHoles().ToArray();

            return ptLogger;
        }

        /// <summary>
        /// Initialise the holes XML generator
        /// </summary>
        /// <returns>List of serialisation models</returns>
        private List<rootPatternBlasterLoggerHole> PopulatePatternBlasterLoggerHoles()
        {
            var ptHoles = new List<rootPatternBlasterLoggerHole>();

            // Collects GUID strings of holes that have at least one planned det linked to them,
            // and throws when there are none, so a logger with no hole-linked dets cannot be
            // exported.
            var loggerDets = _DetData.Where(x => x.HoleGuid.HasValue).Select(x => x.HoleGuid.Value.ToString()).ToList();
            if (!loggerDets.Any())
            {
                throw new Exception("No detonators found for this logger");
            }
            uint order = 1;
            // Holes follow the order GetHarnessHoles returns them in, limited to SPUGHole
            // instances referenced by one of this logger's dets.
            foreach (SPUGHole hole in Blast.GetHarnessHoles(this)
                .OfType<SPUGHole>()
                .Where(x => loggerDets.Contains(x.Guid.ToString())))
            {
                //we need to parse the det records to find a parent hole object in the list of valid detonator GUIDs held in the logger.
                string holeRing = hole.Ring?.ID ?? "ConnPt";
                // Extra is bit 0 of LoggingException, so 3 gives true and 2 gives false.
                var ptHole = new rootPatternBlasterLoggerHole() {
                    UUID = hole.Guid.ToString(), Name = hole.FullHoleID, Extra = (hole.LoggingException & 1) != 0 };
                var ptDets = new List<rootPatternBlasterLoggerHoleDet>();
                // Dets are written in DetNum order within each hole, and order keeps counting
                // across holes: a 2-det hole followed by a 3-det hole gives orders 1–2, then 3–5.
                foreach (SPIkonDetUpData det in _DetData
                    .Where(x => x.HoleGuid.HasValue && x.HoleGuid.Value == hole.Guid)
                    .OrderBy(x => x.DetNum))
                {
                    var ptDet = new rootPatternBlasterLoggerHoleDet();
                    // A det with an ID of 0 or below gets no RimId; a positive ID becomes eight
                    // uppercase hex digits, so 255 gives "000000FF".
                    if (det.DetID > 0)
                    {
                        ptDet.RimId = det.DetID.ToString("X8");
                    }
                    if (det.LoggerIIDetFlags != null)
                    {
                        ptDet.Flags = new rootPatternBlasterLoggerHoleDetFlags();
                        ptDet.Flags.Extra = det.LoggerIIDetFlags.Extra;
                        ptDet.Flags.Leaky = det.LoggerIIDetFlags.Leaky;
                        ptDet.Flags.Missing = det.LoggerIIDetFlags.Missing;
                        ptDet.Flags.Retrace = det.LoggerIIDetFlags.Retrace;
                    }                    
                    ptDet.Order = order;
                    // Sub-millisecond delays keep one decimal in invariant culture, so 12.34 gives
                    // "12.3". Otherwise Convert.ToInt32 rounds to the nearest integer with halves
                    // going to the even value, so 12.5 gives "12" and 13.5 gives "14".
                    if (Context.SPDesignData.AllowSubMSTiming && _IsSubMSMode)
                    {
                        ptDet.DelaySP5 = det.Delay.ToString("#0.0", CultureInfo.InvariantCulture);
                    }
                    else
                    {
                        ptDet.DelaySP5 = Convert.ToInt32(det.Delay).ToString();
                    }
                    ptDet.Delay = "unassigned";

                    if (det.Timestamp.HasValue)
                    {
                        ptDet.Timestamp = det.Timestamp.Value;
                        ptDet.TimestampSpecified = true;
                    }

                    // Position is written only when either coordinate is non-zero. Degrees are
                    // scaled by ten million, so -33.8688 becomes -338688000, and the height is
                    // fixed at 0.
                    if (det.Latitude != 0 || det.Longitude != 0)
                    {
                        ptDet.Position = new rootPatternBlasterLoggerHoleDetPosition();
                        ptDet.Position.Lat = ((decimal) det.Latitude)*10000000m;
                        ptDet.Position.Long = ((decimal) det.Longitude)*10000000m;
                        ptDet.Position.Hmsl = 0;
                    }

                    ptDets.Add(ptDet);

                    order++;
                }
                ptHole.Det = ptDets.ToArray();
                ptHoles.Add(ptHole);
            }

            return ptHoles;
        }
        

        #endregion

        #region stream conversions

        /// <summary>
        /// Convert status codes to strings for display.
        /// </summary>
        /// <returns>String presentation of status</returns>
        public static string IkonStatus(SPIkonDetUpData detData, int programmed, int format)
        {         

            if (detData.IsNull())
            {
                throw new ArgumentNullException("detData");
            }

            // Decoding depends on the format: 5 compares whole WEBGEN codes, 4 uses the Logger II
            // test result, 3 tests bits of both status bytes, 2 uses a direct code table and 1
            // masks against the STATUS constants. Any other format, and any format 3 case that no
            // rule matches, returns an empty string.
            int status = detData.DetStatus;
            int status2 = detData.DetStatus2;

            if (format == 5)
            {
                if (status == FLAG_WEBGEN_detonator_tested_ok)
                {
                    return strResources.stDetOk;
                }
                if (status == FLAG_WEBGEN_faulty_fusehead_test)
                {
                    return strResources.stFaultyFusehead;
                }
                if (status == FLAG_WEBGEN_selftest_failure)
                {
                    return strResources.stFaultyDet;
                }
                if (status == FLAG_WEBGEN_data_error)
                {
                    return strResources.stDataErrorCrc;
                }
                return strResources.stUnknown;
            }

            if (format == 4)
            {
                switch (detData.LoggerIIDetTestResult)
                {
                    case rootPatternBlasterLoggerHoleDetTestResult.OK:
                        return strResources.stDetOk;
                    case rootPatternBlasterLoggerHoleDetTestResult.NOREPLY:
                        return strResources.stNoReply;
                    case rootPatternBlasterLoggerHoleDetTestResult.FAULT:
                        return strResources.stFaultyDet;
                    case rootPatternBlasterLoggerHoleDetTestResult.NOTTESTED:
                        return strResources.stNotTested;
                    case rootPatternBlasterLoggerHoleDetTestResult.NOTPROGRAMMED:
                        return strResources.stNotProgrammed;
                    case rootPatternBlasterLoggerHoleDetTestResult.PARITYERROR:
                        return strResources.stDataError;
                    case rootPatternBlasterLoggerHoleDetTestResult.LOWCAP:
                        return strResources.stCapVoltsLow;
                    case rootPatternBlasterLoggerHoleDetTestResult.PROGRAMMED:
                        return strResources.stDetProgrammed;
                    case rootPatternBlasterLoggerHoleDetTestResult.MISSING:
                        return strResources.stNotLogged;
                    case rootPatternBlasterLoggerHoleDetTestResult.UNKNOWN:
                        return strResources.stUnknown;
                    case rootPatternBlasterLoggerHoleDetTestResult.CBFAULT:
                        return strResources.stFaultyFusehead;
                    case rootPatternBlasterLoggerHoleDetTestResult.TESTING:
                        return strResources.stTestingConnection;
                    case rootPatternBlasterLoggerHoleDetTestResult.MARGINAL:
                        return strResources.stCommWarning;
                    case rootPatternBlasterLoggerHoleDetTestResult.LOWVOLT:
                        return strResources.stDetLowVolt;
                    default:
                        return strResources.stUnknown;
                }
            }
            else if (format == 3)
            {                
                // Format 3 rules are tried in priority order. The status2 0x20 bit outranks every
                // status bit, followed by faulty det, fusehead, not logged and not programmed, and
                // only then is the programmed state consulted.
                if ((status2 & 0x20) == 0x20)
                {
                    if ((status & STATUS_NO_REPLY) == STATUS_NO_REPLY)
                    {
                        return strResources.stCommError;
                    }
                    else
                    {
                        return strResources.stNoReply;
                    }
                }
                else if ((status & 0x80) == 0x80)
                {
                    return strResources.stFaultyDet;
                }
                else if ((status & 0x40) == 0x40)
                {
                    return strResources.stFaultyFusehead;
                }
                else if ((status2 & 0x10) == 0x10)
                {
                    return strResources.stNotLogged;
                }
                else if ((status & 0x04) == 0x04)
                {
                    return strResources.stNotProgrammed;
                }
                else if (programmed > 2)
                {
                    // Masking with 0xED ignores bits 0x02 and 0x10, so status 0x03 and 0x13 both
                    // read as programmed. Status 0x23 masks to 0x21 and reaches the capacitor
                    // check, giving cap volts low. A value that passes none of the three tests
                    // falls through to the empty string.
                    if ((status & 0xED) == 0x01)
                    {
                        return strResources.stDetProgrammed;
                    }
                    if ((status & 0x20) == 0x20)
                    {
                        return strResources.stCapVoltsLow;
                    }
                    // Masking with 0xFD ignores bit 0x02, so status 0x00 and 0x02 both read as not
                    // tested.
                    if ((status & 0xFD) == STATUS_NOT_TESTED)
                    {
                        return strResources.stNotTested;
                    }
                }
                else if (programmed > 0)
                {                    
                    // With programmed at 1 or 2, only these two exact codes are recognised, and
                    // anything else returns an empty string.
                    if (status == STATUS_NOT_TESTED)
                    {
                        return strResources.stNotTested;
                    }
                    if (status == 0x23)
                    {
                        return strResources.stDetOk;
                    }
                }
                else
                {                    
                    // For an unprogrammed logger, 0x23 is OK, 0x03 and 0x00 are not tested, bit
                    // 0x10 means a data error, and every other value reports a faulty detonator.
                    if (status == 0x23)
                    {
                        return strResources.stDetOk;
                    }
                    if (status == 0x03 || status == STATUS_NOT_TESTED)
                    {
                        return strResources.stNotTested;
                    }
                    if ((status & 0x10) == 0x10)
                    {
                        return strResources.stDataError;
                    }
                    return strResources.stFaultyDet;
                }
            }
            else if (format == 2)
            {
                // Format 2 status bytes are plain codes from 0x00 to 0x0C; anything above maps to
                // unknown.
                switch (status)
                {
                    case 0x00:
                        return strResources.stDetOk;
                    case 0x01:
                        return strResources.stNoReply;
                    case 0x02:
                        return strResources.stFaultyDet;
                    case 0x03:
                        return strResources.stNotTested;
                    case 0x04:
                        return strResources.stNotProgrammed;
                    case 0x05:
                        return strResources.stCommError;
                    case 0x06:
                        return strResources.stCapVoltsLow;
                    case 0x07:
                        return strResources.stDetProgrammed;
                    case 0x08:
                        return strResources.stNotLogged;
                    case 0x09:
                        return strResources.stUnknown;
                    case 0x0A:
                        return strResources.stFaultyFusehead;
                    case 0x0B:
                        return strResources.stCommWarning;
                    case 0x0C:
                        return strResources.stDetLowVolt;
                    default:
                        return strResources.stUnknown;
                }
            }
            else if (format == 1)
            {
                // Masking with 0xF9 clears bits 0x02 and 0x04 before the exact comparisons, so
                // 0xE5 masks to 0xE1 and reads as OK. The parity and no-reply bits are tested only
                // after that, then zero, and whatever is left is a faulty detonator.
                if ((status & 0xF9) == STATUS_OK)
                {
                    return strResources.stDetOk;
                }
                else if ((status & 0xF9) == STATUS_PROGRAMMED_OK)
                {
                    return strResources.stDetProgrammed;
                }
                else if ((status & 0xF9) == STATUS_CAP_VOLTAGE_LOW)
                {
                    return strResources.stCapVoltsLow;
                }
                else if ((status & 0xF9) == STATUS_NOT_PROGRAMMED)
                {
                    return strResources.stNotProg;
                }
                else if ((status & STATUS_PARITY_ERROR) == STATUS_PARITY_ERROR)
                {
                    return strResources.stCommError;
                }
                else if ((status & STATUS_NO_REPLY) == STATUS_NO_REPLY)
                {
                    return strResources.stNoReply;
                }
                else if (status == STATUS_NOT_TESTED)
                {
                    return strResources.stNotTested;
                }
                else
                {
                    return strResources.stFaultyDet;
                }
            }
            return "";
        }

        public static string IkonMode(int mode)
        {
            switch (mode)
            {
                case MODE_AUTO:
                    return strResources.stAuto;
                case MODE_MANUAL:
                    return strResources.stManual;
                case MODE_NUMBERED:
                    return strResources.stNumbered;
                case MODE_SHOTPLUS:
                    return strResources.stShotplusi;
            }
            return strResources.stUnknown;
        }

        public static string IkonFlag(int flag)
        {
            // FLAG_OK gives an empty string, so an unflagged det shows no flag text. FLAG_NOHOLE
            // and FLAG_NOTDRILLED share one string, and codes with no case, such as 0x08, return
            // the unknown string.
            switch (flag)
            {
                case FLAG_OK:
                    return "";
                case FLAG_EXTRADET:
                    return strResources.stExtraDet;
                case FLAG_EXTRAHOLE:
                    return strResources.stExtraHole;
                case FLAG_BLOCKAGE:
                    return strResources.stBlockedHole;
                case FLAG_NOHOLE:
                    return strResources.stNotDrilled;
                case FLAG_MISSING:
                    return strResources.stMissingDet;
                case FLAG_NOLOG:
                    return strResources.stNoLog;
                case FLAG_DELETED:
                    return strResources.stDetDeleted;
                case FLAG_NOTLOGGED:
                    return strResources.stNotLogged;
                case FLAG_NOPROG:
                    return strResources.stNotProg;
                case FLAG_NOTDRILLED:
                    return strResources.stNotDrilled;
                case FLAG_CANNOTLOG:
                    return strResources.stCannotLog;
            }
            return strResources.stUnknown;
        }

        public static string GetString(byte[] b)
        {
            // Reads a zero-terminated ASCII field, with text stopping at the first zero byte:
            // bytes 'A', 'B', 0, 'C' give "AB", and a field that starts with zero gives an empty
            // string. Encoding.ASCII turns bytes above 127 into '?'.
            string s = "";
            int slen = b.Length;
            for (int i = 0; i < b.Length; i++)
            {
                if (b[i] == 0)
                {
                    slen = i;
                    break;
                }
            }
            if (slen > 0)
            {
                s = Encoding.ASCII.GetString(b, 0, slen);
            }
            return s;
        }

        public void ReadByteStreamHeader(ByteArrayStream bs, int format)
        {
            // The header fills the fields that ReadByteStreamBody depends on, so it has to be read
            // first, from the same stream.
            _Format = format;

            AppUtils.LogDebug($"SPEBSLeadin Read stream header format {format}");

            if (format == 2)
            {
                uint fileSig = bs.ReadUInt32();

                AppUtils.LogDebug($"SPEBSLeadin Read signature {fileSig:x}");

                // A wrong signature throws InvalidOperationException when only _Format has been
                // set.
                if (fileSig != 1399862633u)
                {
                    throw new InvalidOperationException("Logger signature incorrect");
                }
                uint listver = bs.ReadUInt32();     // LIP version
                // Skips the eight blast text fields (1408 bytes), which this class does not keep
                // from an upload.
                bs.MoveForward(256);
                bs.MoveForward(128);
                bs.MoveForward(256);
                bs.MoveForward(128);
                bs.MoveForward(128);
                bs.MoveForward(128);
                bs.MoveForward(128);
                bs.MoveForward(256);
                _Descr1 = GetString(bs.ReadBytes(32));
                _Descr2 = GetString(bs.ReadBytes(32));
                // Skips the two 8-byte time fields.
                bs.MoveForward(8);
                bs.MoveForward(8);
                _ID = bs.ReadByte();
                byte blasterfamid = bs.ReadByte();
                _BlasterID = bs.ReadByte();
                // Reverses the writer's folding: family 2 adds 8 on DemonE or 12 on DemonE3000,
                // and SpInfinity adds twelve for each blaster after the first, so logger 3 on
                // blaster 2 becomes 15.
                if (BlastContext.Context.SPDefaultValues.EBSBlasterModel == EBSBlasterType.DemonE && blasterfamid == 2)
                {
                    _ID += 8;
                }
                else if (BlastContext.Context.SPDefaultValues.EBSBlasterModel == EBSBlasterType.DemonE3000 && blasterfamid == 2)
                {
                    _ID += 12;
                }
                else if (BlastContext.Context.SPDefaultValues.EBSBlasterModel == EBSBlasterType.SpInfinity)
                {
                    _ID += (_BlasterID - 1) * 12;
                }
                bs.MoveForward(1);
                // Firmware text is zero-terminated within its 16 bytes, decoded by GetString.
                _Firmware = GetString(bs.ReadBytes(16));
                _LogSerialNum = (int)bs.ReadUInt32();
                // Only the low byte of the 32-bit value is kept, so 0x00000103 gives 3.
                _ProgrammedStatus = (byte)bs.ReadUInt32();
                // The unsigned value is reinterpreted as a signed int before conversion, so
                // 0xFFFFFFFF becomes -1.
                _LogCurrent = Convert.ToDouble((int)bs.ReadUInt32());
                bs.MoveForward(4);
                _LogMode = (int)bs.ReadUInt32();
                bs.MoveForward(4);
                _LogListCount = (int)bs.ReadUInt32();
            }
            else
            {
                // Headers other than format 2 start with a one-byte record type, checked only for
                // formats 1 and 3; any other format reads on without a check.
                uint fileSig = bs.ReadByte();

                AppUtils.LogDebug($"SPEBSLeadin Read signature {fileSig:x}");

                if (format == 1)
                {
                    if (fileSig != 0x01)
                    {
                        throw new InvalidOperationException("Logger signature incorrect");
                    }
                }
                else if (format == 3)
                {
                    if (fileSig != 0x02)
                    {
                        throw new InvalidOperationException("Logger signature incorrect");
                    }
                }

                if (format == 3)
                {
                    // Format 3 carries a 5-character firmware string and the others 4, which
                    // shifts every following field by one byte.
                    _Firmware = bs.ReadString(5);
                }
                else
                {
                    _Firmware = bs.ReadString(4);
                }

                _LogSerialNum = bs.ReadWord();
                _ID = bs.ReadByte();
                _LogMode = bs.ReadByte();
                _LogCount = bs.ReadByte();
                _LogListCount = bs.ReadByte();
                _LogMissingDets = bs.ReadByte();
                // Only format 3 carries a programmed byte; other formats report 0, which the
                // format 3 rules in IkonStatus treat as the unprogrammed case.
                _ProgrammedStatus = 0;
                if (format == 3)
                {
                    _ProgrammedStatus = bs.ReadByte();
                }
                // LogFired is true only when the byte is exactly 1.
                _LogFired = bs.ReadByte() == 1;
                _LogCurrent = Convert.ToDouble(bs.ReadByte());
            }
            AppUtils.LogDebug($"SPEBSLeadin Read header complete LogCount {_LogCount}, LogList {_LogListCount}, Missing {_LogMissingDets}, Fired {_LogFired}, Current {_LogCurrent}, ID {_ID}, mode {_LogMode}, Serial {_LogSerialNum}, Firmware {_Firmware}");
        }

        public bool ReadByteStreamBody(ByteArrayStream bs, int format, out int nlogged, out int nMissing)
        {
            nlogged = 0;
            nMissing = 0;

            AppUtils.LogDebug($"SPEBSLeadin Read stream body format {format}");

            // Clears any earlier upload, then reads _LogListCount records, so the count and
            // programmed status from ReadByteStreamHeader must already be set.
            _UploadedData.Clear();
            for (int i = 0; i < _LogListCount; i++)
            {
                SPIkonDetUpData tmpDet = new SPIkonDetUpData();
                tmpDet.ReadByteStream(bs, format, _ProgrammedStatus);
                // SequenceNum keeps the record's position in the upload, starting at 0.
                tmpDet.SequenceNum = i;
                _UploadedData.Add(tmpDet);
                // Counting follows GetNumIdsKnown and GetNumMissing: a known ID counts as logged,
                // and an undefined ID with a flag from 0x10 to 0x15 counts as missing. Undefined
                // IDs with any other flag count as neither.
                if (tmpDet.DetID != ISResource.EBS_UNDEF_ID)
                {
                    nlogged += 1;
                }
                if (tmpDet.DetID == ISResource.EBS_UNDEF_ID)
                {
                    if (tmpDet.Flag == FLAG_BLOCKAGE ||
                        tmpDet.Flag == FLAG_NOHOLE ||
                        tmpDet.Flag == FLAG_MISSING ||
                        tmpDet.Flag == FLAG_NOLOG ||
                        tmpDet.Flag == FLAG_DELETED ||
                        tmpDet.Flag == FLAG_NOTLOGGED2)
                    {
                        nMissing += 1;
                    }
                }

                AppUtils.LogDebug($"SPEBSLeadin Read det {tmpDet.ToString()}");
            }

            // Returns the bool from the CRC reader that matches the format: CRC32 for format 2 and
            // CRC16 otherwise.
            if (format == 2)
            {
                return bs.ReadCRC32();
            }
            else
            {
                return bs.ReadCRC16();
            }
        }

        /// <summary>
        /// Populate a logger header
        /// </summary>
        /// <param name="loggerIIData"></param>
        public void PopulateHeader(root loggerIIData)
        {
            if (!HasValidLoggerIIData(loggerIIData))
            {
                throw new InvalidDataException("Invalid Logger II data found");
            }

            // blaster attributes
            rootPatternBlaster blaster = loggerIIData.Pattern.Blaster[0];
            // Only a Blaster3000 entry with a non-empty ID is accepted, and a non-numeric ID makes
            // Convert.ToInt32 throw FormatException.
            if (blaster.Type == rootPatternBlasterType.Blaster3000)
            {
                if (blaster.Blaster3000.ID.IsNullOrEmpty(false))
                {
                    throw new InvalidDataException($"Invalid Logger II data - No valid Blaster 3000 ID found: {blaster.Blaster3000.ID}");
                }
                _BlasterID = Convert.ToInt32(blaster.Blaster3000.ID);
            }
            else
            {
                throw new InvalidDataException("Invalid Logger II data - Blaster 3000 not found");
            }

            // logger attributes
            if (loggerIIData.Pattern.Blaster[0].Logger[0].ID.IsNullOrEmpty(false))
            {
                throw new InvalidDataException($"Invalid Logger II data - No valid Logger ID found: {loggerIIData.Pattern.Blaster[0].Logger[0].ID}");
            }
            // Logger numbers run from 1 to 12 within each blaster, so logger 4 on blaster 3 gives
            // 4 + 2 × 12 = 28, matching the twelve-per-blaster grouping used by
            // PopulatePatternBlaster.
            _ID = Convert.ToInt32(loggerIIData.Pattern.Blaster[0].Logger[0].ID);
            if (_BlasterID > 1)
            {
                _ID += (_BlasterID - 1) * 12;
            }

            rootPatternBlasterLogger logger = loggerIIData.Pattern.Blaster[0].Logger[0];
            // SerialNo is cast to int, and LogMode is stored as the enum's numeric value.
            _LogSerialNum = (int)logger.SerialNo;
            _Firmware = logger.Version;
            // blast attributes
            _LogMode = (int)logger.LogMode;
            _loggerIISubMsMode = logger.SubMsMode;

            _loggerIIPreviousId = logger.PreviousId;
            _loggerIILIFVersion = logger.LIFVersion;
            _loggerIIUnlogged = logger.Unlogged;

        }

        #endregion

        #region Implementation of IXmlSerializable

        /// <summary>
        /// Returns null, the usual result for IXmlSerializable implementations.
        /// </summary>
        public XmlSchema GetSchema() { return null; }
        public void ReadXml(XmlReader reader)
        {
            // Works only when the reader is an XmlExtendedReader. Every read except ID passes the
            // current field value as its fallback.
            XmlExtendedReader r = reader as XmlExtendedReader;
            _ID = r.ReadInt("ID");
            r.ReadList("Leadins", _Leadins);
            _BlasterID = r.ReadInt("BlasterID", _BlasterID);
            _LoggerType = (EBSLoggerType) r.ReadEnum("LoggerType", typeof (EBSLoggerType));
            r.ReadList("DetData", _DetData);
            r.ReadList("UploadedData", _UploadedData);
            _LogSerialNum = r.ReadInt("LogSerialNum", _LogSerialNum);
            _LogID = r.ReadInt("LogID", _LogID);
            _LogMode = r.ReadInt("LogMode", _LogMode);
            _LogCount = r.ReadInt("LogCount", _LogCount);
            _LogListCount = r.ReadInt("LogListCount", _LogListCount);
            _LogMissingDets = r.ReadInt("LogMissingDets", _LogMissingDets);
            _LogFired = r.ReadBool("LogFired", _LogFired);
            _LogCurrent = r.ReadDouble("LogCurrent", _LogCurrent);
            _Descr1 = r.ReadString("Descr1", _Descr1);
            _Descr2 = r.ReadString("Descr2", _Descr2);
            _Firmware = r.ReadString("Firmware", _Firmware);
            _ProgrammedStatus = r.ReadInt("ProgrammedStatus", _ProgrammedStatus);
            _Format = r.ReadInt("Format", _Format);
            _IsSubMSMode = r.ReadBool("IsSubMSMode", _IsSubMSMode);
        }

        public void WriteXml(XmlWriter writer)
        {
            // Writes elements in the same order that ReadXml reads them; keep both in step when
            // adding a field. NumHoles, the wire lengths, HarnessLogCount, DrxUnitsCount, Blast
            // and the Logger II fields set by PopulateHeader are not written.
            XmlExtendedWriter w = writer as XmlExtendedWriter;
            w.WriteValue("ID", _ID);
            w.WriteList("Leadins", _Leadins);
            w.WriteValue("BlasterID", _BlasterID);
            w.WriteValue("LoggerType", _LoggerType);
            w.WriteList("DetData", _DetData);
            w.WriteList("UploadedData", _UploadedData);
            w.WriteValue("LogSerialNum", _LogSerialNum);
            w.WriteValue("LogID", _LogID);
            w.WriteValue("LogMode", _LogMode);
            w.WriteValue("LogCount", _LogCount);
            w.WriteValue("LogListCount", _LogListCount);
            w.WriteValue("LogMissingDets", _LogMissingDets);
            w.WriteValue("LogFired", _LogFired);
            w.WriteValue("LogCurrent", _LogCurrent);
            w.WriteValue("Descr1", _Descr1);
            w.WriteValue("Descr2", _Descr2);
            w.WriteValue("Firmware", _Firmware);
            w.WriteValue("ProgrammedStatus", _ProgrammedStatus);
            w.WriteValue("Format", _Format);
            w.WriteValue("IsSubMSMode", _IsSubMSMode);
        }
        #endregion

        #region Implementation of ICloneable

        /// <summary>
        /// Clone the object. Use AssignData() for fast cloning.
        /// </summary>
        /// <returns>a copy of the object</returns>
        public object Clone()
        {
            // The copy goes through AssignData, which carries only Blast, ID and the lead-ins;
            // every other field of the clone keeps its constructor default.
            var other = new SPUGLogger();
            other.AssignData(this, AssignDataType.UndoData);
            return other;
        }
        #endregion

        #region Implementation of IAssignData

        /// <summary>
        /// Assign Data from another object or list of data
        /// </summary>
        /// <param name="anObj">reference to the object to copy data from</param>
        /// <param name="assignType">Type of data to copy</param>
        public void AssignData(object anObj, AssignDataType assignType)
        {
            // Throws ArgumentException for null or any object that is not an SPUGLogger;
            // assignType is not consulted.
            var other = anObj as SPUGLogger;
            if (other == null)
            {
                throw new ArgumentException("Attempted AssignData from non SPUGLogger object");
            }
            Blast = other.Blast;
            _ID = other._ID;
            CalnozaUtils.DeepCopyList(_Leadins, other._Leadins);
        }

        #endregion

        #region laziness

        /// <summary>
        /// Initialised at declaration, so both lists exist before either constructor body runs and
        /// before ReadXml or the stream readers fill them.
        /// </summary>
        private List<SPIkonDetUpData> _DetData = new List<SPIkonDetUpData>();
        private List<SPIkonDetUpData> _UploadedData = new List<SPIkonDetUpData>();

        #endregion

    }
}
