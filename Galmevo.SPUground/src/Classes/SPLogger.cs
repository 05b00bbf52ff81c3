/*
 * Moves shot data between an SPUGLogger model and a logger device, either over a serial port or
 * through a file. Which of the two is used is decided once, by whether the constructor gets a file
 * name. In serial mode, bytes arriving on the port's event thread are posted to the main form's
 * thread and appended to _RecvBuffer, while Wait and WaitForBytes (also used by SendCommand) call
 * Application.DoEvents so those appends run during the wait loops. ReadData and SendData pick a
 * byte format number (1 legacy serial, 2 saved file, 3 IKON2 serial) and leave parsing or building
 * of the bytes to the SPUGLogger. ReadXmlData and SendXmlData instead exchange a gzipped XML .lgf
 * file, which ValidateLoggerIIData checks before it is written. The caller must set _logger before
 * any read or send, and dispose the object to release the port.
 */
using System;
using System.Drawing.Imaging;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.IO.Ports;
using System.Linq;
using System.Text;
using System.Threading;
using System.Windows.Forms;

using Calnoza;
using Calnoza.Utils.IO;
using Calnoza.WinForms;
using QuateLio;
using Galmevo.CommonDesign;
using Galmevo.CommonDesign.Classes;
using Galmevo.CommonDesign.Extensions;
using Galmevo.SPUground.Properties;
using EBSLoggerType = Galmevo.CommonDesign.CDDefinitions.EBSLoggerType;
using Galmevo.SPUground.Extensions;

namespace Galmevo.SPUground.Classes
{
    /// <summary>
    /// Interface class to shotplus logger
    /// </summary>
    public class SPLogger : IDisposable
    {
        #region Serial Communications Constants

        /// <summary>
        /// SPUG Signature value written into Blaster3000 programming data (prior to V4.17).
        /// </summary>
        public const int SIGNATURE_VAL2 = 1399862633;

        /// <summary>
        /// Select legacy MC3 format for communication with logger.
        /// </summary>
        public const int SIGNATURE_VAL = 0x01;

        /// <summary>
        /// Select IKON2/XR MC3 format for communication with logger.
        /// </summary>
        public const int SIGNATURE_VAL_IKON2 = 0x02;

        /// <summary>
        /// Byte counts used by ReadData. Each detonator record is 17 bytes, and the first header
        /// read waits for 10 bytes. The header wait target is 14 bytes in total for the legacy
        /// format; ReadData raises it to 16 for the IKON2 signature.
        /// </summary>
        const int DET_DETAIL_BYTE_COUNT = 17;
        const int DET_HEADER_BYTE_COUNT1 = 10;
        const int DET_HEADER_BYTE_COUNT2 = 14;

        const int MAX_EEPROM_SIZE = 4096;

        /// <summary>
        /// Times in milliseconds. SETUP_DELAY is the pause after opening the port, and CONF_DELAY
        /// the pause between sending a download and asking for confirmation. STANDARD_TIMEOUT is
        /// the idle timeout for WaitForBytes, and PORT_TIMEOUT the port's read and write timeout.
        /// BLASTERPRINT_TIMEOUT is the idle timeout while capturing a printout.
        /// </summary>
        const int SETUP_DELAY = 2000; //ms
        const int CONF_DELAY = 5000; //ms
        const int STANDARD_TIMEOUT = 2000; // ms
        const int PORT_TIMEOUT = 500; // ms
        const int BLASTERPRINT_TIMEOUT = 10000; // ms

        // BlasterXpress Constants!

        const byte LOGGER_ESC = 0x1B;
        /// <summary>
        /// Command bytes, each sent after LOGGER_ESC by SendCommand. SendData expects LOGGER_SEND2
        /// as the reply to LOGGER_RECEIVE2, and LOGGER_SEND as the reply to LOGGER_RECEIVE. So
        /// LOGGER_SEND serves both as a read command in ReadData and as a handshake reply in
        /// SendData.
        /// </summary>
        const byte LOGGER_SENDEEPROM = (byte)'T';
        const byte LOGGER_SEND = (byte)'S';
        const byte LOGGER_SENDV2 = (byte)'u';
        const byte LOGGER_RECEIVE = (byte)'R';
        const byte LOGGER_RECEIVE2 = (byte)'d';
        const byte LOGGER_SEND2 = (byte)'A';
        const byte LOGGER_CONFIRM = (byte)'C';
        const byte LOGGER_SHUTDOWN = (byte)'0';

        const byte LOGGER_RECEIVING = (byte)1;
        const byte LOGGER_ERROR = (byte)2;
        const byte LOGGER_PRINTING = (byte)3;

        const int BUFFER_SIZE = 10000;

        const int MAX_DETONATORS_DN = 200;
        const int MAX_DETONATORS_UP = 210;

        /// <summary>
        /// Single-character replies to LOGGER_CONFIRM. SendData accepts only CONF_OK and turns each
        /// other listed code into its own exception; an unlisted byte is reported as a bad
        /// response.
        /// </summary>
        const byte CONF_OK = (byte)'0';
        const byte CONF_TIMEOUT = (byte)'1';
        const byte CONF_BADHEADER = (byte)'2';
        const byte CONF_BADCRC = (byte)'3';
        const byte CONF_SIZEERR = (byte)'4';
        const byte CONF_RANGEERR = (byte)'5';

        const byte STATUS_OK = (byte)(0xE1);
        const byte STATUS_PROGRAMMED_OK = (byte)(0xC0);
        const byte STATUS_CAP_VOLTAGE_LOW = (byte)(0xE0);
        const byte STATUS_NOT_PROGRAMMED = (byte)(0xC1);
        const byte STATUS_PARITY_ERROR = (byte)(8);
        const byte STATUS_NO_REPLY = (byte)(16);
        const byte STATUS_NOT_TESTED = (byte)(0);

        // Offset positions within EEPROM

        const int EEPROM_LOGCOUNT_OFS = 0xFEE;
        const int EEPROM_CRC_OFS = 0xFFE;  // 4094
        const int EEPROM_VERNUM_OFS = 0xFF6;
        const int EEPROM_SERNUM_OFS = 0xFF0;

        // Offset within record

        const int EEPROM_LOGLIST_REC = 7; // one byte longer than ((and should be) EEPROM_SHOTPT_REC, for bit of RimId that sits above 16 bit boundary
        const int EEPROM_SHOTPT_REC = 6;
        const int EEPROM_MAXLIST = 300;
        const int EEPROM_SHOTPTTAB = 2112; // 0x840

        /// <summary>
        /// Created and opened only when the constructor gets no file name; in file mode it stays
        /// null.
        /// </summary>
        private SerialPort _serialPort;

        #endregion

        #region Data members
        /// <summary>
        /// Model that parses received bytes and builds outgoing ones. The constructor does not set
        /// it, so callers assign it before ReadData, ReadXmlData, SendData or SendXmlData, which
        /// all dereference it.
        /// </summary>
        public SPUGLogger _logger { get; set; }
        /// <summary>
        /// Null selects serial mode, and any other value selects file mode, in the constructor,
        /// ReadData, SendData and Dispose. ReadXmlData and SendXmlData need it to be set.
        /// </summary>
        private string _MC3Filename = null;

        /// <summary>
        /// Lets port_DataReceived post each received chunk to ReceiveData on the main form's
        /// thread.
        /// </summary>
        private delegate void ReceiveDataDelegate(byte[] data);

        private StringBuilder _SB = new StringBuilder();

        // Collect received data in buffer
        public ByteArrayStream _RecvBuffer = new ByteArrayStream();
        #endregion
        #region Public properties and methods

        //
        // Default shot
        //

        /// <summary>
        /// The constructor expects the hardware handshake and an optional MC3 file name.
        /// </summary>
        /// <param name="handshake"> Hardware handshake</param>
        /// <param name="filename">MC3 file name</param>
        public SPLogger(Handshake handshake, string filename = null)
        {
            // Storing the name first decides the mode for the object's whole life; with a file
            // name nothing else happens here and no port is opened.
            _MC3Filename = filename;
            
            if (filename == null)
            {
                // Port settings are 9600 baud, no parity, 8 data bits and 1 stop bit on the port
                // named by user settings, e.g. COM2 when no setting is stored.
                _serialPort = new SerialPort(PortName(), 9600, Parity.None, 8, StopBits.One);

                _serialPort.Handshake = handshake;

                // The handler is attached before Open, so data arriving right after opening is
                // already handled. Open throws if the port cannot be opened, and the constructor
                // then fails.
                _serialPort.DataReceived += port_DataReceived;
                _serialPort.Open();
                // Bytes left in the driver buffers from earlier traffic are dropped before any
                // command is sent.
                _serialPort.DiscardInBuffer();
                _serialPort.DiscardOutBuffer();
                _serialPort.ReadTimeout = PORT_TIMEOUT;
                _serialPort.WriteTimeout = PORT_TIMEOUT;
                _serialPort.RtsEnable = true;
                _serialPort.DtrEnable = true;

                // Waits SETUP_DELAY (2000 ms) while messages are pumped before returning, so no
                // command can be sent sooner than that after opening.
                Wait(SETUP_DELAY);
                Application.DoEvents();

                AppUtils.LogDebug($"COM Port setup using {PortName()} with timeout {PORT_TIMEOUT} and handshake {(int)handshake}");
            }
        }

        /// <summary>
        /// Return currently configured COM port name from user settings.
        /// </summary>
        /// <returns></returns>
        static public string PortName()
        {
            // Reads the integer setting "General/ComPort", defaulting to 2, and prefixes "COM"; a
            // stored 5 gives "COM5".
            int portIndex = AppUtils.UserData.asInteger("General/ComPort", 2);
            return "COM" + portIndex;
        }

        /// <summary>
        /// Reads logger MC3 file from ikon 5.22
        /// </summary>
        public void ReadXmlData()
        {
            // A missing name and any extension other than exactly ".lgf" get the same not-found
            // exception. The comparison is case-sensitive, so "shot.LGF" is refused.
            if (_MC3Filename.IsNullOrEmpty())
            {
                AppUtils.LogDebug($"Logger II export file not found");
                throw new Exception(strResources.stMC3ExportNotFound);
            }

            if (Path.GetExtension(_MC3Filename) != ".lgf")
            {
                AppUtils.LogDebug($"Logger II invalid file file extension found");
                throw new Exception(strResources.stMC3ExportNotFound);
            }

            AppUtils.LogSession(string.Format("Attempt to read logger MC3 data from file {0}", _MC3Filename));

            // The file is gzip data. It is read whole, decompressed to the XML bytes and
            // deserialised into the root type; the decompressed bytes are kept for the fingerprint
            // check below.
            var mc3UnZipped = new MemoryStream(File.ReadAllBytes(_MC3Filename));
            var byteStream = Utilities.GUnzipStream(mc3UnZipped);
            var loggerIIData = byteStream.ToObject<root>();

            // Format 4 marks the model as holding LoggerII data before the header and body are
            // copied from the XML object.
            _logger.Format = 4;
            _logger.PopulateHeader(loggerIIData);

            AppUtils.LogDebug($"Logger II summary for Blaster 3000");
            AppUtils.LogDebug($"Serial num {_logger.LogSerialNum}, ID {_logger.LogID}, Firmware {_logger.Firmware}, Mode {_logger.LogMode}, LogCount {_logger.LogCount}, ListCount {_logger.LogListCount}, Missing dets {_logger.LogMissingDets}, Fired {_logger.LogFired}, Current {_logger.LogCurrent}, Descr 1 {_logger.Descr1} Descr 2 {_logger.Descr2}");

            // The counts returned while filling the detonator list become the model's LogCount and
            // LogMissingDets.
            _logger.PopulateBody(loggerIIData, out int logCount, out int missingDets);

            _logger.LogCount = logCount;
            _logger.LogMissingDets = missingDets;

            foreach (var logData in _logger.DetData)
            {
                AppUtils.LogDebug($"Hole {logData.RowID}:{logData.HoleID}, flag {logData.Flag}, Num {logData.DetNum}, NumInHole {logData.DetNr}, ID {logData.DetID:x}, Delay {logData.Delay}, Status {logData.DetStatus}, Status2 {logData.DetStatus2}, Leakage {logData.Leakage}");
            }

            // The check runs only when the XML carries a non-empty fingerprint. Its text is parsed
            // as a hex unsigned 32-bit number and compared with what GetLoggerIIFingerprint
            // returns for the decompressed XML text. A mismatch throws the bad CRC message after
            // the model has already been filled. Non-hex text makes UInt32.Parse throw a
            // FormatException.
            if (loggerIIData.Fingerprint != null && loggerIIData.Fingerprint.Value.IsNotNullOrEmpty())
            {
                var fingerPrint = UInt32.Parse(loggerIIData.Fingerprint.Value, NumberStyles.HexNumber);

                if (fingerPrint != _logger.GetLoggerIIFingerprint(Encoding.UTF8.GetString(byteStream)))
                {
                    AppUtils.LogDebug($"Invalid CRC ABORTING");
                    throw new Exception(strResources.stBadCRC);
                }
            }
        }

        /// <summary>
        /// Reads logger data. Defaults to IKON4
        /// </summary>
        /// <param name="ikon522">attempt to read data using 5.22 logger requires Logger 1</param>
        public void ReadData(bool ikon522)
        {
            // Clearing first means the parser sees only bytes from this read; in file mode the
            // whole file lands in the empty buffer.
            ClearBuffer();

            // format is 1 for legacy serial, 2 for a saved file and 3 when the first reply byte is
            // the IKON2 signature. signature stays 0 in file mode, so the summary log shows 0
            // there.
            int format = 1;
            int signature = 0;
            int r;
            int d;
            bool flag;

            if (_MC3Filename != null)
            {
                //
                // Open saved file
                //
                AppUtils.LogSession(string.Format("Attempt to read logger MC3 data from file {0}", _MC3Filename));

                // File mode ignores ikon522: the saved bytes are always parsed as format 2.
                format = 2;

                using (var stream = new FileStream(_MC3Filename, FileMode.Open, FileAccess.Read, FileShare.Read))
                {
                    byte[] bytes = new byte[stream.Length];
                    // The array is sized from the stream length, so the buffer then holds the
                    // complete file.
                    stream.Read(bytes, 0, Convert.ToInt32(stream.Length));
                    _RecvBuffer.AppendBytes(bytes);

                    AppUtils.LogDebug($"Read {bytes.Length} bytes from file {_MC3Filename}");
                }

                // In file mode only the header is parsed here; the body is parsed after the shared
                // summary logging below.
                _logger.ReadByteStreamHeader(_RecvBuffer, format);
            }
            else
            {
                //
                // Open port
                //
                AppUtils.LogSession(string.Format("COM Attempt to read data from logger on com {0} for logger {1}", PortName(), _logger.ID));

                // The 5.22 path sends LOGGER_SENDV2 and the older path LOGGER_SEND. Both wait for
                // the first 10 header bytes, with a 2000 ms idle timeout.
                if (ikon522)
                {
                    if (!SendCommand(LOGGER_SENDV2, DET_HEADER_BYTE_COUNT1))
                    {
                        AppUtils.LogDebug("COM Time out reading first 10 bytes of header ABORTING" + _RecvBuffer);
                        throw new Exception(strResources.stLoggerTimeOut);
                    }
                }
                else
                {
                    if (!SendCommand(LOGGER_SEND, DET_HEADER_BYTE_COUNT1))
                    {
                        AppUtils.LogDebug("COM Time out reading first 10 bytes of header ABORTING" + _RecvBuffer);
                        throw new Exception(strResources.stLoggerTimeOut);
                    }
                }

                AppUtils.LogDebug("COM Recv buffer = " + _RecvBuffer);

                // The first header byte is the signature. The buffer is rewound before and after
                // peeking at it, so ReadByteStreamHeader starts at byte 0.
                _RecvBuffer.MoveToStart();
                signature = _RecvBuffer.ReadByte();

                // extraBytes is a total length, not an increment, because WaitForBytes compares
                // with the whole buffer length. That is 14 bytes for legacy (the 10 already read
                // plus 4 more), or 16 for IKON2 with format 3.
                int extraBytes = DET_HEADER_BYTE_COUNT2;

                if (signature == SIGNATURE_VAL_IKON2)
                {
                    extraBytes = 16;
                    format = 3;
                }

                _RecvBuffer.MoveToStart();

                AppUtils.LogDebug($"COM Signature is {signature}");

                AppUtils.LogDebug("COM Attempt to read header");

                // A zero signature skips this wait, and the header is parsed from whatever has
                // arrived so far.
                if (signature > 0 && !WaitForBytes(extraBytes, STANDARD_TIMEOUT))
                {
                    AppUtils.LogDebug("COM Time out reading last 4 bytes of header ABORTING" + _RecvBuffer);
                    throw new Exception(strResources.stLoggerTimeOut);
                }

                _logger.ReadByteStreamHeader(_RecvBuffer, format);

                AppUtils.LogDebug($"COM Leadin header sig {signature}, firmware {_logger.Firmware}, id {_logger.ID}, mode {_logger.LogMode}, list count {_logger.LogListCount}");

                //
                // Verify that we are in Blaster Mode
                //
                if (_logger.LogMode != 3)
                {
                    // Any other mode stops here, before any detonator data is awaited.
                    AppUtils.LogDebug($"COM Invalid mode {_logger.LogMode} ABORTING");
                    throw new Exception(strResources.stInvalidMode);
                }

                AppUtils.LogDebug("COM Attempt to read det data");

                // The expected total is the header plus 17 bytes per listed detonator plus 2. With
                // LogListCount 20 in legacy format that is 20*17 + 14 + 2 = 356 bytes, or 358 for
                // IKON2.
                if (!WaitForBytes((_logger.LogListCount * DET_DETAIL_BYTE_COUNT) + extraBytes + 2, STANDARD_TIMEOUT))
                {
                    AppUtils.LogDebug($"COM Time out read only {_RecvBuffer.Count} bytes of data ABORTING \n{_RecvBuffer}");
                    throw new Exception(strResources.stLoggerTimeOut);
                }
            }

            AppUtils.LogDebug($"Logger summary signature {signature} format {format}");
            AppUtils.LogDebug($"Serial num {_logger.LogSerialNum}, ID {_logger.LogID}, Firmware {_logger.Firmware}, Mode {_logger.LogMode}, LogCount {_logger.LogCount}, ListCount {_logger.LogListCount}, Missing dets {_logger.LogMissingDets}, Fired {_logger.LogFired}, Current {_logger.LogCurrent}, Descr 1 {_logger.Descr1} Descr 2 {_logger.Descr2}");
            AppUtils.LogDebug(_RecvBuffer.ToString());

            // flag reports whether the body passed the check inside ReadByteStreamBody. r and d
            // become LogCount and LogMissingDets only for file data (format 2); serial reads leave
            // those properties as they were.
            flag = _logger.ReadByteStreamBody(_RecvBuffer, format, out r, out d);

            if (format == 2)
            {
                _logger.LogCount = r;
                _logger.LogMissingDets = d;
            }

            foreach (var logData in _logger.DetData)
            {
                AppUtils.LogDebug($"Hole {logData.RowID}:{logData.HoleID}, flag {logData.Flag}, Num {logData.DetNum}, NumInHole {logData.DetNr}, ID {logData.DetID:x}, Delay {logData.Delay}, Status {logData.DetStatus}, Status2 {logData.DetStatus2}, Leakage {logData.Leakage}");
            }

            // The check failure is raised only after the detonator list has been logged, so the
            // model already holds the parsed data when the exception leaves.
            if (!flag)
            {
                AppUtils.LogDebug($"COM Invalid CRC ABORTING");
                throw new Exception(strResources.stBadCRC);
            }
        }

        /// <summary>
        /// Sends data to the logger. Defaults to IKON4
        /// </summary>
        /// <param name="loggerType">The loggier device</param>
        public void SendData(EBSLoggerType loggerType, out string message)
        {
            // message stays empty except on the LoggerII path, where it carries the first
            // validation failure. Logger3 uses the 5.22 byte protocol, and every other type uses
            // the legacy one.
            message = string.Empty;

            switch (loggerType)
            {
                case EBSLoggerType.LoggerII:
                    SendXmlData(loggerType, out message);
                    break;
                case EBSLoggerType.Logger3:
                    SendData(true);
                    break;
                default: 
                    SendData(false);
                    break;
            }
        }

        public void SendXmlData(EBSLoggerType loggerType, out string validationMessage)
        {
            // This method writes the model's LoggerII data to the .lgf file only when validation
            // passes. A non-empty validationMessage means nothing was written and no exception was
            // thrown, so callers must check it.
            if (loggerType != EBSLoggerType.LoggerII)
            {
                throw new ArgumentException($"Invalid logger type {loggerType} found for SendXmlData");
            }

            if (string.IsNullOrEmpty(_MC3Filename))
            {
                throw new ArgumentException("Transfer filename must be defined");
            }

            AppUtils.LogSession(string.Format("Attempting to generate data for logger {0}", _logger.ID));
            // The XML object is built from the current model, so _logger must already hold the
            // shot to be sent.
            var loggerIIData = _logger.GetLoggerIIData();

            validationMessage = ValidateLoggerIIData(loggerIIData);
            if (validationMessage.IsNotNullOrEmpty())
            {
                return;
            }

            AppUtils.LogSession($"Attempting to transfer file {_MC3Filename} to {Path.GetDirectoryName(_MC3Filename)} for logger {_logger.ID}");
            TransferLoggerIIData(loggerIIData);
            AppUtils.LogSession($"Data written to file " + _MC3Filename);
        }

        public string ValidateLoggerIIData(root loggerIIData)
        {
            // This method returns the first problem found as a localised message, or string.Empty
            // when every check passes. Checks run from the root through the Info text, hole types,
            // blasters, their loggers, holes and detonators, and end with the fingerprint.
            if (loggerIIData.IsNull())
            {
                return string.Format(strResources.stLogger2ItemIsEmpty, strResources.stLogger2Root);
            }

            if (loggerIIData.Pattern.IsNull())
            {
                return string.Format(strResources.stLogger2ItemIsEmpty, strResources.stLogger2Pattern);
            }

            if (loggerIIData.Pattern.Info.IsNull())
            {
                return string.Format(strResources.stLogger2ItemIsEmpty, strResources.stLogger2Info);
            }

            // Each Info text field gets a length limit and then a character check. Title, Author,
            // Customer and Mine allow 128 characters, Description 512, and Location and Comment
            // 256.
            if (loggerIIData.Pattern.Info.Title.HasZeroToMaxLength(128) == false)
            {
                return string.Format(strResources.stLogger2ItemExceedsCharacterLimit, strResources.stLogger2Title, 128);
            }

            if (BaseHole.IsValidISO(loggerIIData.Pattern.Info.Title) == false)
            {
                return string.Format(strResources.stLogger2ItemContainsUnsupportedCharacters, strResources.stLogger2Title);
            }

            if (loggerIIData.Pattern.Info.Description.HasZeroToMaxLength(512) == false)
            {
                return string.Format(strResources.stLogger2ItemExceedsCharacterLimit, strResources.stLogger2Description, 512);
            }

            if (BaseHole.IsValidISO(loggerIIData.Pattern.Info.Description) == false)
            {
                return string.Format(strResources.stLogger2ItemContainsUnsupportedCharacters, strResources.stLogger2Description);
            }

            if (loggerIIData.Pattern.Info.Author.HasZeroToMaxLength(128) == false)
            {
                return string.Format(strResources.stLogger2ItemExceedsCharacterLimit, strResources.stLogger2Author, 128);
            }

            if (BaseHole.IsValidISO(loggerIIData.Pattern.Info.Author) == false)
            {
                return string.Format(strResources.stLogger2ItemContainsUnsupportedCharacters, strResources.stLogger2Author);
            }

            if (loggerIIData.Pattern.Info.Customer.HasZeroToMaxLength(128) == false)
            {
                return string.Format(strResources.stLogger2ItemExceedsCharacterLimit, strResources.stLogger2Customer, 128);
            }

            if (BaseHole.IsValidISO(loggerIIData.Pattern.Info.Customer) == false)
            {
                return string.Format(strResources.stLogger2ItemContainsUnsupportedCharacters, strResources.stLogger2Customer);
            }

            if (loggerIIData.Pattern.Info.Mine.HasZeroToMaxLength(128) == false)
            {
                return string.Format(strResources.stLogger2ItemExceedsCharacterLimit, strResources.stLogger2Mine, 128);
            }

            if (BaseHole.IsValidISO(loggerIIData.Pattern.Info.Mine) == false)
            {
                return string.Format(strResources.stLogger2ItemContainsUnsupportedCharacters, strResources.stLogger2Mine);
            }

            if (loggerIIData.Pattern.Info.Location.HasZeroToMaxLength(256) == false)
            {
                return string.Format(strResources.stLogger2ItemExceedsCharacterLimit, strResources.stLogger2Location, 256);
            }

            if (BaseHole.IsValidISO(loggerIIData.Pattern.Info.Location) == false)
            {
                return string.Format(strResources.stLogger2ItemContainsUnsupportedCharacters, strResources.stLogger2Location);
            }


            if (loggerIIData.Pattern.Info.Comment.HasZeroToMaxLength(256) == false)
            {
                return string.Format(strResources.stLogger2ItemExceedsCharacterLimit, strResources.stLogger2Comment, 256);
            }

            if (BaseHole.IsValidISO(loggerIIData.Pattern.Info.Comment) == false)
            {
                return string.Format(strResources.stLogger2ItemContainsUnsupportedCharacters, strResources.stLogger2Comment);
            }

            // At least one hole type is required. Each must be non-empty, at most 16 characters
            // and pass the character check; the message embeds the hole type text itself.
            if (loggerIIData.Pattern.HoleTemplates.Count() < 1)
            {
                return strResources.stLogger2OneOrMoreHoleTypesMustBeDefined;
            }

            var idx = 1;

            foreach (var holeType in loggerIIData.Pattern.HoleTemplates)
            {
                var str = string.Format(strResources.stLogger2InvalidHoleTypeDefined, holeType);

                if (holeType.IsNullOrEmpty())
                {
                    return str;
                }

                if (holeType.HasZeroToMaxLength(16) == false)
                {
                    return str + " " + string.Format(strResources.stLogger2ItemExceedsCharacterLimit, strResources.stLogger2HoleType, 16);
                }

                if (BaseHole.IsValidISO(holeType) == false)
                {
                    return str + " " + string.Format(strResources.stLogger2ItemContainsUnsupportedCharacters, strResources.stLogger2HoleType);
                }
                idx++;
            }

            if(loggerIIData.Pattern.Blaster.Any() == false)
            {
                return strResources.stLogger2OneOrMoreBlastersMustBeDefined;
            }

            // One to seven blasters are allowed, and each blaster ID must parse as an integer from
            // 1 to 7.
            var totalBlasters = 7;
            if (loggerIIData.Pattern.Blaster.Length > totalBlasters)
            {
                return string.Format(strResources.stLogger2BlasterLimitExceeded, totalBlasters);
            }

            idx = 1;

            foreach (var blaster in loggerIIData.Pattern.Blaster)
            {
                var str = string.Format(strResources.stLogger2InvalidBlasterDefined, idx);

                // Only the Item1 blaster type with a Blaster3000 element is accepted; messages
                // name the blaster by its 1-based position.
                if (blaster.Type != rootPatternBlasterType.Item1)
                {
                    return str + " " + strResources.stLogger2IsNotABlaster3000;
                }

                if (blaster.Blaster3000.IsNull())
                {
                    return str;
                }

                if (blaster.Blaster3000.ID.IsNull())
                {
                    return str + " " + string.Format(strResources.stLogger2ItemIsEmpty, strResources.stLogger2ID);
                }

                var blasterID = 0;
                if (int.TryParse(blaster.Blaster3000.ID, out blasterID) == false)
                {
                    return str + " " + string.Format(strResources.stLogger2ItemIsNotAnInteger, strResources.stLogger2ID);
                }
                if (blasterID < 1 || blasterID > totalBlasters)
                {
                    return str + " " + string.Format(strResources.stLogger2ItemMustBeInTheRange, strResources.stLogger2ID, 1, totalBlasters);
                }

                // Exactly one logger per blaster is allowed. The inner loop therefore runs once,
                // and loggerIndx is always 1 in its messages.
                if (blaster.Logger.Count() != 1)
                {
                    return str + " " + strResources.stLogger2ExactlyOneLoggerMustBeDefined;
                }

                var loggerIndx = 1;

                foreach (var logger in blaster.Logger)
                {
                    var loggerStr = str + " " + string.Format(strResources.stLogger2ContainsInvalidLoggerDefinition, loggerIndx);

                    if (logger.ID.IsNull())
                    {
                        return loggerStr + " " + string.Format(strResources.stLogger2ItemIsEmpty, strResources.stLogger2ID);
                    }

                    var loggerID = 0;
                    if (int.TryParse(logger.ID, out loggerID) == false)
                    {
                        return loggerStr + " " + string.Format(strResources.stLogger2ItemIsNotAnInteger, strResources.stLogger2ID);
                    }
                    // Logger IDs must be integers from 1 to 12 and the log mode must be Item4.
                    // Alias may be null or up to 5 characters, and the Blast and LogParams
                    // elements must be absent.
                    var maxLoggers = 12;

                    if (loggerID < 1 || loggerID > maxLoggers)
                    {
                        return loggerStr + " " + string.Format(strResources.stLogger2ItemMustBeInTheRange, strResources.stLogger2ID, 1, maxLoggers);
                    }

                    if (logger.LogMode != rootPatternBlasterLoggerLogMode.Item4)
                    {
                        return loggerStr + " " + strResources.stLogger2LogModeMustBeSP5;
                    }

                    if (logger.Alias?.Length > 5)
                    {
                        return loggerStr + " " + string.Format(strResources.stLogger2ItemExceedsCharacterLimit, strResources.stLogger2Alias, 5);
                    }

                    if (logger.Blast.IsNotNull())
                    {
                        return loggerStr + " " + strResources.stLogger2UnexpectedBlastElementFound;
                    }

                    if (logger.LogParams.IsNotNull())
                    {
                        return loggerStr + " " + strResources.stLogger2UnexpectedLogParamsElementFound;
                    }

                    // Line1 and Line2 each allow up to 32 characters and must pass the character
                    // check.
                    if (logger.Line1.HasZeroToMaxLength(32) == false)
                    {
                        return loggerStr + " " + string.Format(strResources.stLogger2ItemExceedsCharacterLimit, strResources.stLogger2Line1, 32);
                    }

                    if (BaseHole.IsValidISO(logger.Line1) == false)
                    {
                        return loggerStr + " " + string.Format(strResources.stLogger2ItemContainsUnsupportedCharacters, strResources.stLogger2Line1);
                    }

                    if (logger.Line2.HasZeroToMaxLength(32) == false)
                    {
                        return loggerStr + " " + string.Format(strResources.stLogger2ItemExceedsCharacterLimit, strResources.stLogger2Line2, 32);
                    }

                    if (BaseHole.IsValidISO(logger.Line2) == false)
                    {
                        return loggerStr + " " + string.Format(strResources.stLogger2ItemContainsUnsupportedCharacters, strResources.stLogger2Line2);
                    }

                    var holeIdx = 1;

                    foreach (var hole in logger.Holes)
                    {
                        // Until the name is known to be valid, messages identify the hole by its
                        // 1-based position; after that, by its name.
                        var holeStr = string.Format(strResources.stLogger2InvalidHoleDefined, holeIdx);

                        if (hole.Name.IsNull())
                        {
                            return holeStr + " " + string.Format(strResources.stLogger2ItemIsEmpty, strResources.stLogger2Name);
                        }

                        if (hole.Name.Length > 16)
                        {
                            return holeStr + " " + string.Format(strResources.stLogger2ItemExceedsCharacterLimit, strResources.stLogger2Name, 16);
                        }

                        if (BaseHole.IsValidISO(hole.Name) == false)
                        {
                            return holeStr + " " + string.Format(strResources.stLogger2ItemContainsUnsupportedCharacters, strResources.stLogger2Name);
                        }

                        holeStr = string.Format(strResources.stLogger2InvalidHoleDefined, hole.Name);

                        if (hole.UUID.IsNullOrEmpty())
                        {
                            return holeStr + " " + string.Format(strResources.stLogger2ItemIsEmpty, strResources.stLogger2UUID);
                        }

                        Guid uguid;
                        // The UUID must be non-empty and parse as a Guid, which accepts the usual
                        // text forms with or without hyphens or braces.
                        if (Guid.TryParse(hole.UUID, out uguid) == false)
                        {
                            return holeStr + " " + string.Format(strResources.stLogger2ItemIsNotAGUID, strResources.stLogger2UUID);
                        }

                        // A hole may hold up to 19 detonators; larger holes are refused before any
                        // detonator is checked.
                        if (hole.Det.Length > 19)
                        {
                            return holeStr + " " + string.Format(strResources.stLogger2DetonatorLimitExceeded, 19);
                        }

                        var detIdx = 1;
                        foreach (var det in hole.Det)
                        {
                            var detStr = holeStr + " " + string.Format(strResources.stLogger2ContainsInvalidDetonatorDefinition, detIdx);
                            int hexInt;

                            if (det.RimId.IsNull())
                            {
                                return detStr + " " + string.Format(strResources.stLogger2ItemIsEmpty, strResources.stLogger2RimId);
                            }

                            // RimId is either the literal "unlogged" or exactly 8 hex digits.
                            // int.TryParse with HexNumber accepts every 8-digit value because they
                            // fill 32 bits (FFFFFFFF parses as -1), so the length check bounds the
                            // size.
                            if (det.RimId != "unlogged")
                            {
                                if (det.RimId.Length != 8)
                                {
                                    return detStr + " " + string.Format(strResources.stLogger2ItemMustBeExactNumberOfCharacters, strResources.stLogger2RimId, 8);
                                }

                                if (int.TryParse(det.RimId, NumberStyles.HexNumber, null, out hexInt) == false)
                                {
                                    return detStr + " " + string.Format(strResources.stLogger2ItemIsNotAValidHexNumber, strResources.stLogger2RimId);
                                }
                            }

                            // Status follows the same rule as RimId, with no "unlogged" exception:
                            // always exactly 8 hex digits.
                            if (det.Status.Length != 8)
                            {
                                return detStr + " " + string.Format(strResources.stLogger2ItemMustBeExactNumberOfCharacters, strResources.stLogger2Status, 8);
                            }

                            if (int.TryParse(det.Status, NumberStyles.HexNumber, null, out hexInt) == false)
                            {
                                return detStr + " " + string.Format(strResources.stLogger2ItemIsNotAValidHexNumber, strResources.stLogger2Status);
                            }

                            // Empty or "unassigned" delays are skipped. In sub-millisecond mode
                            // the delay is a decimal with at most one decimal place from 0 to
                            // 6000: "12.5" passes and "12.55" fails. Otherwise it must be a whole
                            // number up to 30000, so "12.5" fails the unsigned parse. Range
                            // failures name the hole rather than the detonator.
                            if(det.DelaySP5.IsNotNullOrEmpty()  && det.DelaySP5 != "unassigned")
                            {
                                if (logger.SubMsMode)
                                {
                                    decimal decDly;
                                    // decimal.TryParse uses the current culture, so the accepted
                                    // decimal separator follows the user's regional settings.
                                    if (decimal.TryParse(det.DelaySP5, out decDly) == false)
                                    {
                                        return detStr + " " + string.Format(strResources.stLogger2ItemIsNotADecimal, strResources.stLogger2DelaySP5);
                                    }
                                    if (det.DelaySP5.IsDecimalAndHasMaxDecimalPlacesOf(1) == false)
                                    {
                                        return detStr + " " + string.Format(strResources.stLogger2ItemExceedsDecimalPlaceLimit, strResources.stLogger2DelaySP5, 1);
                                    }
                                    if (decDly < 0 || decDly > 6000)
                                    {
                                        return holeStr + " " + string.Format(strResources.stLogger2ContainsInvalidDetonatorDelay, 0.0, 6000.0);
                                    }
                                }
                                else
                                {
                                    uint uDly;
                                    if (uint.TryParse(det.DelaySP5, out uDly) == false)
                                    {
                                        return detStr + " " + string.Format(strResources.stLogger2ItemIsNotAnUnsignedInteger, strResources.stLogger2DelaySP5);
                                    }

                                    if (uDly < 0 || uDly > 30000)
                                    {
                                        return holeStr + " " + string.Format(strResources.stLogger2ContainsInvalidDetonatorDelay, 0, 30000);
                                    }
                                }
                            }

                            // Delay is checked by the same rules as DelaySP5, chosen by the
                            // logger's SubMsMode.
                            if (det.Delay.IsNotNullOrEmpty() && det.Delay != "unassigned")
                            {
                                if (logger.SubMsMode)
                                {
                                    decimal decDly;
                                    if (decimal.TryParse(det.Delay, out decDly) == false)
                                    {
                                        return detStr + " " + string.Format(strResources.stLogger2ItemIsNotADecimal, strResources.stLogger2Delay);
                                    }
                                    if (det.Delay.IsDecimalAndHasMaxDecimalPlacesOf(1) == false)
                                    {
                                        return detStr + " " + string.Format(strResources.stLogger2ItemExceedsDecimalPlaceLimit, strResources.stLogger2Delay, 1);
                                    }
                                    if (decDly < 0 || decDly > 6000)
                                    {
                                        return holeStr + " " + string.Format(strResources.stLogger2ContainsInvalidDetonatorDelay, 0.0, 6000.0);
                                    }
                                }
                                else
                                {
                                    uint uDly;
                                    if (uint.TryParse(det.Delay, out uDly) == false)
                                    {
                                        return detStr + " " + string.Format(strResources.stLogger2ItemIsNotAnUnsignedInteger, strResources.stLogger2Delay);
                                    }

                                    if (uDly < 0 || uDly > 30000)
                                    {
                                        return holeStr + " " + string.Format(strResources.stLogger2ContainsInvalidDetonatorDelay, 0, 30000);
                                    }
                                }
                            }

                            // Position is optional. When present, latitude must lie in -90..90 and
                            // longitude in -180..180, each with at most seven fraction digits.
                            if (det.Position.IsNotNull())
                            {
                                if (det.Position.Lat < -90 || det.Position.Lat > 90)
                                {
                                    return detStr + " " + string.Format(strResources.stLogger2ItemMustBeInTheRange, strResources.stLogger2Lat, -90, 90);
                                }
                                if (det.Position.Lat.HasZeroToMaxFractionDigits(7) == false)
                                {
                                    return detStr + " " + string.Format(strResources.stLogger2ItemExceedsDecimalPlaceLimit, strResources.stLogger2Lat, 7);
                                }

                                if (det.Position.Long < -180 || det.Position.Long > 180)
                                {
                                    return detStr + " " + string.Format(strResources.stLogger2ItemMustBeInTheRange, strResources.stLogger2Long, -180, 180);
                                }

                                if (det.Position.Long.HasZeroToMaxFractionDigits(7) == false)
                                {
                                    return detStr + " " + string.Format(strResources.stLogger2ItemExceedsDecimalPlaceLimit, strResources.stLogger2Long, 7);
                                }
                            }
                            detIdx++;
                        }
                        holeIdx++;

                    }

                    // Good detonators are those with no Flags or with Missing set to Item0. A
                    // logger may hold at most 500 good and 700 total; 520 detonators with 30
                    // marked missing give 490 good and pass both limits.
                    var count = logger.Holes.Sum(d => d.Det.Count(x => x.Flags == null || x.Flags.Missing == rootPatternBlasterLoggerHoleDetFlagsMissing.Item0));
                    if (count > 500)
                    {
                        return loggerStr + " " + string.Format(strResources.stLogger2LoggerExceedsGoodDetonatorLimit, 500);
                    }

                    var dets = logger.Holes.Sum(d => d.Det.Count());
                    if (dets > 700)
                    {
                        return loggerStr + " " + string.Format(strResources.stLogger2LoggerExceedsTotalDetonatorLimit, 700);
                    }

                    loggerIndx++;
                }

                idx++;
            }

            // Here the fingerprint is required, while ReadXmlData treats it as optional. It must
            // be 8 hex digits; only its form is checked, not whether it matches the data.
            if (loggerIIData.Fingerprint.IsNull())
            {
                return string.Format(strResources.stLogger2ItemIsEmpty, strResources.stLoggerFingerprint);
            }

            if (loggerIIData.Fingerprint.Value.Length != 8)
            {
                return string.Format(strResources.stLogger2ItemMustBeExactNumberOfCharacters, strResources.stLoggerFingerprint, 8);
            }

            int fingerPrint;
            if (int.TryParse(loggerIIData.Fingerprint.Value, NumberStyles.HexNumber, null, out fingerPrint) == false)
            {
                return string.Format(strResources.stLogger2ItemIsNotAValidHexNumber, strResources.stLoggerFingerprint);
            }
            return string.Empty;
        }

        private void TransferLoggerIIData(root loggerIIData)
        {
            // The XML is serialised as UTF-8, gzipped and written to the file name plus ".gz".
            // That file is then moved to the same base name with a ".lgf" extension in the same
            // folder. Any existing .lgf is deleted first, because File.Move does not overwrite.
            // Example: shots\a.lgf is written as shots\a.lgf.gz and then renamed to shots\a.lgf.
            var gzFileName = _MC3Filename + ".gz";
            var lgfFileName = Path.Combine(Path.GetDirectoryName(_MC3Filename), Path.GetFileNameWithoutExtension(_MC3Filename) + ".lgf");

            File.WriteAllBytes(gzFileName, Utilities.GZipArray(Encoding.UTF8.GetBytes(loggerIIData.Serialise(Encoding.UTF8, false))));

            if (File.Exists(lgfFileName))
            {
                File.Delete(lgfFileName);
            }

            File.Move(gzFileName, lgfFileName);
        }

        /// <summary>
        /// Sends data to logger
        /// </summary>
        /// <param name="ikon522">Use 5.22+ programming method</param>
        public void SendData(bool ikon522)
        {
            AppUtils.LogSession(string.Format("Attempt to send data to logger on com {0} for logger {1} file {2} ikon2 mode {3}", PortName(), _logger.ID, _MC3Filename ?? "<null>", ikon522));

            
            // Holds whichever single reply byte is being compared, not a computed sum.
            byte checksum;

            // In serial mode the logger is first told to receive and must answer with the matching
            // byte: LOGGER_RECEIVE2 expects LOGGER_SEND2, and LOGGER_RECEIVE expects LOGGER_SEND.
            // File mode skips this handshake.
            if (_MC3Filename == null)
            {
                if (ikon522)
                {
                    if (!SendCommand(LOGGER_RECEIVE2, 1))
                    {
                        AppUtils.LogDebug("COM Time out sending command ABORTING" + _RecvBuffer);
                        throw new Exception(strResources.stLoggerTimeOut);
                    }

                    // SendCommand cleared the buffer before waiting, so this is the logger's reply
                    // byte.
                    checksum = _RecvBuffer.ReadByte();

                    AppUtils.LogDebug(string.Format("COM Response {0:x}", checksum));
                    
                    if (checksum != LOGGER_SEND2)
                    {
                        AppUtils.LogDebug("COM Invalid send command response ABORTING" + _RecvBuffer);
                        throw new Exception(strResources.stInvalidResponse);
                    }
                }
                else
                {
                    if (!SendCommand(LOGGER_RECEIVE, 1))
                    {
                        AppUtils.LogDebug("COM Time out sending command ABORTING" + _RecvBuffer);
                        throw new Exception(strResources.stLoggerTimeOut);
                    }

                    checksum = _RecvBuffer.ReadByte();

                    AppUtils.LogDebug(string.Format("COM Response {0:x}", checksum));

                    if (checksum != LOGGER_SEND)
                    {
                        AppUtils.LogDebug("COM Invalid send command response ABORTING" + _RecvBuffer);
                        throw new Exception(strResources.stInvalidResponse);
                    }

                }
            }

            //
            // Create blaster format 
            //
            int format = 1;

            // A file name takes precedence over ikon522, so file output always uses format 2
            // whatever the flag says.
            if (_MC3Filename != null)
            {
                format = 2;
            }
            else if (ikon522)
            {
                format = 3;
            }

            var bytes = _logger.GetDownLoadByteStream(format);

            //
            // Send and confirm
            //
            if (_MC3Filename != null)
            {
                // FileMode.Create replaces any existing file, so an earlier export at the same
                // path is overwritten.
                using (FileStream stream = new FileStream(_MC3Filename, FileMode.Create, FileAccess.ReadWrite, FileShare.None))
                {
                    stream.Write(bytes, 0, bytes.Length);
                    stream.Flush();
                    stream.Close();
                }

                AppUtils.LogSession(string.Format("Data written to file " + _MC3Filename));
            }
            else
            {
                AppUtils.LogDebug($"COM Sending data {bytes.Length} bytes and waiting for {CONF_DELAY}");

                // Bytes go out one at a time through SendByte. Then CONF_DELAY (5000 ms) passes
                // with messages pumped, before LOGGER_CONFIRM asks for the result.
                SendBytes(bytes);

                Wait(CONF_DELAY);

                if (!SendCommand(LOGGER_CONFIRM, 1))
                {
                    AppUtils.LogDebug("COM Time out sending command ABORTING" + _RecvBuffer);
                    throw new Exception(strResources.stConfLoggerTimeOut);
                }

                AppUtils.LogDebug("COM Response " + _RecvBuffer);

                // The confirm reply is one character: CONF_OK passes and each other known code
                // maps to its own message.
                checksum = _RecvBuffer.ReadByte();

                AppUtils.LogDebug(string.Format("COM Response {0:x}", checksum));

                if (checksum != CONF_OK)
                {
                    if (checksum == CONF_BADCRC)
                    {
                        throw new Exception(strResources.stBadCRC);
                    }
                    else if (checksum == CONF_BADHEADER)
                    {
                        throw new Exception(strResources.stBadHeader);
                    }
                    else if (checksum == CONF_TIMEOUT)
                    {
                        throw new Exception(strResources.stLoggerTimeOut);
                    }
                    else if (checksum == CONF_SIZEERR)
                    {
                        throw new Exception(strResources.stBadSize);
                    }
                    else if (checksum == CONF_RANGEERR)
                    {
                        throw new Exception(strResources.stBadrange);
                    }
                    else
                    {
                        throw new Exception(strResources.stBadResponse);
                    }
                }

                Application.DoEvents();
            }
        }

        /// <summary>
        /// let blaster3000 print shot log
        /// </summary>
        /// <returns>blast log listing</returns>
        public string ReadBlasterPrint()
        {
            AppUtils.LogSession(string.Format("Attempt to read printout from blaster on com {0}", PortName()));

            // No command is sent; the method only captures what the blaster prints.
            ClearBuffer();

            // Delay is the timeout for the Blaster3000 to reply, so needs to be long.
            WaitForBytes(50000, BLASTERPRINT_TIMEOUT);

            // The result of WaitForBytes is not checked. Capture normally ends once no byte has
            // arrived for 10000 ms, since every new chunk restarts that timer, or at 50000 bytes.
            // Whatever arrived is returned as text, and an empty buffer gives "".
            if (_RecvBuffer.Length > 0)
            {
                return _RecvBuffer.ReadString(_RecvBuffer.Length);
            }

            return "";
        }

        #endregion

        #region Private methods

        /// <summary>
        /// write a single byte to the com port
        /// </summary>
        /// <param name="b">a byte</param>
        private void SendByte(byte b)
        {
            // Each byte goes out in its own Write call, which can throw a TimeoutException after
            // PORT_TIMEOUT (500 ms) if the port cannot accept it.
            byte[] data = new byte[1];

            data[0] = b;

            _serialPort.Write(data, 0, 1);

            AppUtils.LogDebug(string.Format("COM port sent {0:x}", b));
        }

        /// <summary>
        /// Write multiple bytes to the com port
        /// </summary>
        /// <param name="bytes">Array of bytes to send</param>
        private void SendBytes(byte[] bytes)
        {
            // There is no batching: a download of n bytes makes n Write calls and n debug log
            // lines.
            foreach (var b in bytes)
            {
                SendByte(b);
            }
        }

        /// <summary>
        /// Send command character and wait for N bytes to be received
        /// </summary>
        /// <param name="commandByte">the command to be sent</param>
        /// <param name="requiredBytes">number of byte required</param>
        public bool SendCommand(byte commandByte, int requiredBytes)
        {
            // Sends LOGGER_ESC and then the command byte. It returns the result of WaitForBytes:
            // true when at least requiredBytes arrived without a 2000 ms gap in the data.
            AppUtils.LogDebug($"COM Send command {commandByte:x} waiting on {requiredBytes} bytes");
            
            SendByte(LOGGER_ESC);
            SendByte(commandByte);

            // Both the driver input buffer and _RecvBuffer are emptied after the command is
            // written, so only bytes arriving after this point count towards requiredBytes.
            _serialPort.DiscardInBuffer();

            _RecvBuffer.Clear();

            return WaitForBytes(requiredBytes, STANDARD_TIMEOUT);

        }

        /// <summary>
        /// Event handler for com port receive of character data
        /// </summary>
        private void port_DataReceived(object s, SerialDataReceivedEventArgs e)
        {
            // SerialPort raises this event on a secondary thread. Only character events are
            // handled: the available bytes are read here, and the append is posted to the main
            // form's thread with BeginInvoke. It takes effect when that thread pumps messages.
            if (e.EventType == SerialData.Chars)
            {
                byte[] buf = new byte[_serialPort.BytesToRead];

                _serialPort.Read(buf, 0, buf.Length);
                AppUtils.MainForm.BeginInvoke(new ReceiveDataDelegate(ReceiveData), buf);
            }
        }

        /// <summary>
        /// Save data received to buffer
        /// </summary>
        /// <param name="data">received data array</param>
        private void ReceiveData(byte[] data)
        {
            // Called through BeginInvoke from port_DataReceived; chunks are appended in the order
            // they were posted.
            _RecvBuffer.AppendBytes(data);
        }

        /// <summary>
        /// Clear recv buffer
        /// </summary>
        private void ClearBuffer()
        {
            // Used before a read begins, so replies from earlier exchanges are not parsed as part
            // of it.
            AppUtils.LogDebug($"COM Clear recv buffer ");
            _RecvBuffer.Clear();
        }

        /// <summary>
        /// Wait to receive count characters
        /// </summary>
        /// <param name="n">number required</param>
        /// <param name="timeoutDelay">delay in ms before giving up, if zero no timeout</param>
        private bool WaitForBytes(int n, int timeoutDelay)
        {
            AppUtils.LogDebug($"COM Enter wait loop for {n} bytes with timeout {timeoutDelay}");

            // n is compared with the total buffer length, not with bytes received since entry. The
            // timeout is an idle timeout: each pass that sees the length change moves the deadline
            // timeoutDelay further on. With timeoutDelay 0 the deadline is DateTime.MaxValue, and
            // the loop waits until n bytes are present.
            DateTime timeOut = DateTime.MaxValue;

            if (timeoutDelay != 0)
            {
                timeOut = DateTime.Now.AddMilliseconds(timeoutDelay);
            }

            // check for multi byte at a time receive
            int recvCount = 0;
            // recvCount starts at 0, so if the buffer already holds bytes on entry, the first pass
            // counts them as new data and restarts the deadline.
            int initialBytesReceivedCount = _RecvBuffer.Length;

            // Example: n = 356 with a 2000 ms timeout. Data arriving every second keeps the loop
            // running until 356 bytes are present, while any 2-second gap ends it with false.
            while (_RecvBuffer.Length < n && DateTime.Now < timeOut)
            {
                // Check to see if we are still receiving...
                if (timeoutDelay != 0 && recvCount != _RecvBuffer.Length)
                {
                    timeOut = DateTime.Now.AddMilliseconds(timeoutDelay);
                    recvCount = _RecvBuffer.Length;
                }

                // When this runs on the main form's thread, DoEvents is what lets the posted
                // ReceiveData calls append to the buffer during the loop.
                Application.DoEvents();
            }

            AppUtils.LogDebug($"COM Exit wait loop {_RecvBuffer.Length - initialBytesReceivedCount} bytes read");

            // True means n bytes were present before the deadline; false means the deadline passed
            // first.
            return DateTime.Now < timeOut;
        }

        /// <summary>
        /// Wait for time delay
        /// </summary>
        /// <param name="timeDelay">delay in ms</param>
        private void Wait(int timeDelay)
        {
            AppUtils.LogDebug($"COM Enter wait loop with delay {timeDelay}");

            // A fixed delay, not an idle one. Each pass pumps messages and sleeps
            // DET_HEADER_BYTE_COUNT1 (10) ms, so received data keeps being appended during the
            // pause.
            DateTime timeOut = DateTime.Now.AddMilliseconds(timeDelay);

            while (DateTime.Now < timeOut)
            {
                Application.DoEvents();
                Thread.Sleep(DET_HEADER_BYTE_COUNT1);
            }

            AppUtils.LogDebug($"COM Exit wait loop");
        }

        #endregion

        #region IDisposable Members

        /// <summary>
        /// Close down port
        /// </summary>
        public void Dispose()
        {
            // In file mode there is no port and nothing to release. In serial mode the handler is
            // detached before closing, so no further data events reach this object.
            if (_MC3Filename == null)
            {
                _serialPort.DataReceived -= port_DataReceived;

                if (_serialPort != null)
                {
                    _serialPort.Close();
                }
            }
        }

        #endregion

    }  // SPLogger
}

#pragma warning restore 419
