/*
 * Defines the JSON shapes of a blast exchange document through Newtonsoft property names, plus
 * constructors that fill them from design objects. A Blaster is built from a blast and a logger
 * ID. It creates an Encoder from that logger, which groups the logger's detonator records by hole
 * into Hole objects, each holding Primers ordered by detonator number. Free-text fields truncate
 * on assignment, so their length limits apply whether values come from code or from
 * deserialization. The remaining types carry only their JSON mappings and empty-string defaults.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using Galmevo.CommonDesign;
using Galmevo.SPUground.Classes;
using Galmevo.SPUground.Entities;
using Galmevo.SPUground.Extensions;
using Galmevo.CommonDesign.Extensions;

namespace Galmevo.SPUground.WebGen
{
    public class Info
    {
        [JsonProperty("title")]
        public string Title
        {
            get => _title;
            // Values that IsNull accepts are stored as given; anything longer than 128 characters
            // keeps only its first 128, so a 200-character title is saved as characters 0 to 127.
            // Description and Author follow the same rule with limits of 512 and 128.
            set => _title = value.IsNull() || value.Length <= 128 ? value : value.Substring(0, 128);
        }

        [JsonProperty("description")]
        public string Description
        {
            get => _description;
            set => _description = value.IsNull() || value.Length <= 512 ? value : value.Substring(0, 512);
        }

        [JsonProperty("author")]
        public string Author
        {
            get => _author;
            set => _author = value.IsNull() || value.Length <= 128 ? value : value.Substring(0, 128);
        }

        private string _title = string.Empty;
        private string _description = string.Empty;
        private string _author = string.Empty;
        private enum InfoSource {SHOTPlusSurface, SHOTPlusUnderground, SHOTPlusTunnel}
        /// <summary>
        /// Newtonsoft serializes this private property because of its JsonProperty attribute, and
        /// writes the enum as its integer in declaration order (0, 1 or 2), so the default gives
        /// "source": 1. An incoming integer is cast to the enum without a range check.
        /// </summary>
        [JsonProperty("source")]
        // ReSharper disable once UnusedMember.Local
        private int Source
        {
            get { return (int)_infoSource; }
            set { _infoSource = (InfoSource)value; }
        }
        private InfoSource _infoSource = InfoSource.SHOTPlusUnderground;

        public Info()
        {

        }

        /// <summary>
        /// Copies the file header text through the truncating setters and leaves the source at its
        /// default.
        /// </summary>
        public Info(SPUGBlast blast)
        {
            Title = blast.FileHeader.Title;
            Description = blast.FileHeader.Description;
            Author = blast.FileHeader.Author;
        }
    }

    public class Encoder
    {
        /// <summary>
        /// Id starts at 1 and Codes at an empty list. SerialNo has no initializer and stays null,
        /// and the DateTime fields stay DateTime.MinValue unless they are set or read from JSON.
        /// </summary>
        [JsonProperty("id")] public int Id { get; set; } = 1;
        [JsonProperty("version")] public string Version { get; set; } = string.Empty;
        [JsonProperty("serialNo")] public string SerialNo { get; set; }
        [JsonProperty("state")] public string State { get; set; } = string.Empty;
        [JsonProperty("battLevel")] public int BattLevel { get; set; }
        [JsonProperty("timestamp")] public DateTime Timestamp { get; set; }
        [JsonProperty("validationKey")] public string ValidationKey { get; set; } = string.Empty;
        [JsonProperty("expiry")] public DateTime Expiry { get; set; }
        [JsonProperty("line1")] public string Line1 { get; set; } = string.Empty;
        [JsonProperty("line2")] public string Line2 { get; set; } = string.Empty;
        [JsonProperty("beaconID")] public string BeaconID { get; set; } = string.Empty;
        [JsonProperty("standoffSeconds")] public int StandoffSeconds { get; set; }
        [JsonProperty("armTime")] public DateTime ArmTime { get; set; }
        [JsonProperty("firingTime")] public DateTime FiringTime { get; set; }
        [JsonProperty("codes")] public List<Code> Codes { get; set; } = new List<Code>();

        /// <summary>
        /// In Newtonsoft, JsonIgnore takes precedence over JsonProperty, so this list is neither
        /// written to nor read from the JSON.
        /// </summary>
        [JsonProperty("availableUID")]
        [JsonIgnore]
        public List<string> AvailableUid { get; set; } = new List<string>();

        /// <summary>
        /// Has no default, so Holes is null after the parameterless constructor unless the JSON
        /// supplies it.
        /// </summary>
        [JsonProperty("holes")]
        public List<Hole> Holes { get; set; }

        public Encoder()
        {

        }

        public Encoder(SPUGLogger logger) : this()
        {
            {
                // Sub-millisecond delays are kept only when the logger is in sub-ms mode and the
                // design data also allows it; otherwise each Primer rounds its delay.
                var allowSubMs = logger.IsSubMSMode && BlastContext.Context.SPDesignData.AllowSubMSTiming;
                // ToDictionary throws ArgumentException if two harness holes share a Guid.
                var holes = logger.HarnessNodes().OfType<SPUGHole>().ToDictionary(x => x.Guid);

                // Detonator records without a hole are dropped, and the rest are grouped per hole
                // and sorted by DetNum, so records 3 and 1 on one hole become primers 1 then 3.
                var initiators = logger.DetData
                    .Where(x => x.HoleGuid != null)
                    .GroupBy(x => x.HoleGuid.Value)
                    .ToDictionary(x => x.Key, x => x.OrderBy(y => y.DetNum).ToList());

                // Every hole key from the detonator data must exist among the harness holes, or
                // the indexer throws KeyNotFoundException. Harness holes with no detonators get no
                // Hole entry.
                Holes = initiators.Keys.Select(x => new Hole(holes[x], initiators[x], allowSubMs)).ToList();
            }

            // Codes is still empty here after this(), so every encoder built this way ends up with
            // exactly one Code whose fields are empty strings.
            if (Codes.Count == 0)
            {
                Codes.Add(new Code());
            }
        }

    }

    public class Primer
    {
        [JsonProperty("detNumber")] public int DetNumber { get; set; }
        [JsonProperty("delaySp")] public double DelaySp { get; set; }
        /// <summary>
        /// The design-data constructor does not set DelayProgrammed, Timestamp, the position fields
        /// or the string fields, so they keep their defaults.
        /// </summary>
        [JsonProperty("delayProgrammed")] public double DelayProgrammed { get; set; }
        [JsonProperty("timestamp")] public DateTime Timestamp { get; set; }
        [JsonProperty("positionHmsl")] public double Hmsl { get; set; }
        [JsonProperty("positionLat")] public double Lat { get; set; }
        [JsonProperty("positionLong")] public double Long { get; set; }
        [JsonProperty("exceptionType")] public string ExceptionType { get; set; } = string.Empty;
        [JsonProperty("exceptionReason")] public string ExceptionReason { get; set; } = string.Empty;
        [JsonProperty("exceptionComment")] public string ExceptionComment { get; set; } = string.Empty;
        [JsonProperty("primerUID")] public string PrimerUid { get; set; } = string.Empty;
        [JsonProperty("detStatus")] public string DetStatus { get; set; } = string.Empty;
        [JsonProperty("detRimId")] public string DetRimId { get; set; } = string.Empty;
        [JsonProperty("DRXId")] public string DrxId { get; set; } = string.Empty;
        [JsonProperty("boosterId")] public string BoosterId { get; set; } = string.Empty;
        [JsonProperty("testResult")] public string TestResult { get; set; } = string.Empty;

        public Primer()
        {

        }

        public Primer(SPIkonDetUpData det, bool allowSubMs)
        {
            DetNumber = det.DetNum;

            // Math.Round rounds halves to even by default, so a delay of 12.5 becomes 12, 13.5
            // becomes 14 and 12.6 becomes 13.
            if (allowSubMs)
            {
                DelaySp = det.Delay;
            }
            else
            {
                DelaySp = Math.Round(det.Delay);
            }
        }
    }

    public class HoleTemplate
    {
        /// <summary>
        /// This JSON key contains a space, unlike the camel-case keys used elsewhere in this file.
        /// </summary>
        [JsonProperty("Hole Type")]
        public string HoleType { get; set; }

        public HoleTemplate()
        {

        }

        public HoleTemplate(string holeType)
        {
            HoleType = holeType;
        }
    }

    public class Hole
    {
        [JsonProperty("uuid")] public Guid? Uuid { get; set; }
        [JsonProperty("ring")] public string Ring { get; set; } = string.Empty;
        [JsonProperty("name")] public string Name { get; set; } = string.Empty;
        [JsonProperty("exceptionType")] public string ExceptionType { get; set; } = string.Empty;
        [JsonProperty("exceptionReason")] public string ExceptionReason { get; set; } = string.Empty;

        [JsonProperty("primers")]
        public List<Primer> Primers { get; set; }

        public Hole()
        {

        }

        public Hole(SPUGHole hole, List<SPIkonDetUpData> initiators, bool allowSubMs)
        {
            Name = hole.HoleID;
            Ring = hole.RingID;
            Uuid = hole.HoleGuid;
            // Primers keep the order of initiators, which the Encoder constructor has already
            // sorted by DetNum.
            Primers = initiators.Select(x => new Primer(x, allowSubMs)).ToList();
        }

    }

    public class Code
    {
        [JsonProperty("armCode")] public string ArmCode { get; set; } = string.Empty;
        [JsonProperty("fireCode")] public string FireCode { get; set; } = string.Empty;
        [JsonProperty("bid")] public string Bid { get; set; } = string.Empty;
    }

    public class Gid
    {
        [JsonProperty("id")] public int Id { get; set; }
        [JsonProperty("gid")] public string GidId { get; set; } = string.Empty;
    }

    public class EncodeParams
    {
        [JsonProperty("confirmation")] public int Confirmation { get; set; }
        [JsonProperty("index")] public int Index { get; set; }
        [JsonProperty("direction")] public string Direction { get; set; } = string.Empty;
    }

    public class GpsCoordinate
    {
        /// <summary>
        /// These keys are capitalized, unlike the lower-case positionLat, positionLong and
        /// positionHmsl keys on Primer.
        /// </summary>
        [JsonProperty("Lat")] public double Lat { get; set; }
        [JsonProperty("Long")] public double Long { get; set; }
        [JsonProperty("Hmsl")] public double Hmsl { get; set; }
    }

    public class BlasterW
    {
        [JsonProperty("blastNameDesc1")] public string BlastNameDesc1 { get; set; } = string.Empty;
        [JsonProperty("blastNameDesc2")] public string BlastNameDesc2 { get; set; } = string.Empty;
        [JsonProperty("blastNameDesc3")] public string BlastNameDesc3 { get; set; } = string.Empty;
        [JsonProperty("blastNameDesc4")] public string BlastNameDesc4 { get; set; } = string.Empty;
        [JsonProperty("blastNameDesc5")] public string BlastNameDesc5 { get; set; } = string.Empty;
        [JsonProperty("blastNameDesc6")] public string BlastNameDesc6 { get; set; } = string.Empty;
        [JsonProperty("blastNameDesc7")] public string BlastNameDesc7 { get; set; } = string.Empty;
        [JsonProperty("blastNameDesc8")] public string BlastNameDesc8 { get; set; } = string.Empty;
        [JsonProperty("serialNo")] public string SerialNo { get; set; } = string.Empty;
        [JsonProperty("version")] public string Version { get; set; } = string.Empty;
        [JsonProperty("battLevel")] public int BattLevel { get; set; }
        [JsonProperty("fileUUID")] public string FileUuid { get; set; } = string.Empty;
        [JsonProperty("pcUUID")] public string PcUuid { get; set; } = string.Empty;
    }

    public class Blaster
    {
        [JsonProperty("type")] public string Type { get; set; } = "BlasterW";
        [JsonProperty("blasterW")] public BlasterW BlasterW { get; set; }
        [JsonProperty("encoder")] public Encoder Encoder { get; set; }

        /// <summary>
        /// These text fields follow the same truncation rule as Info: Customer and Mine keep at
        /// most 128 characters, Location 256 and Comment 512.
        /// </summary>
        private string _customer = string.Empty;
        [JsonProperty("customer")]
        public string Customer
        {
            get => _customer;
            set => _customer = value.IsNull() || value.Length <= 128 ? value : value.Substring(0, 128);
        }

        private string _mine = string.Empty;
        [JsonProperty("mine")]
        public string Mine
        {
            get => _mine;
            set => _mine = value.IsNull() || value.Length <= 128 ? value : value.Substring(0, 128);
        }

        private string _location = string.Empty;
        [JsonProperty("location")]
        public string Location
        {
            get => _location;
            set => _location = value.IsNull() || value.Length <= 256 ? value : value.Substring(0, 256);
        }

        private string _comment = string.Empty;
        [JsonProperty("comment")]
        public string Comment
        {
            get => _comment;
            set => _comment = value.IsNull() || value.Length <= 512 ? value : value.Substring(0, 512);
        }

        public Blaster()
        {

        }

        public Blaster(SPUGBlast blast, int encoderId)
        {
            // When several loggers share the given ID, FirstOrDefault takes the first one.
            var logger = blast.Loggers.FirstOrDefault(x => x.ID == encoderId);

            if (logger == null)
            {
                // With no matching logger, the object is left with null BlasterW and Encoder and
                // empty text fields, and no exception is raised, so callers must check for this.
                return;
            }

            // BlasterW carries only its empty defaults here.
            BlasterW = new BlasterW();
            Encoder = new Encoder(logger);

            // The header text goes through the truncating setters above.
            Customer = blast.BlastHeader.Customer;
            Mine = blast.BlastHeader.Mine;
            Location = blast.BlastHeader.Location;
            Comment = blast.BlastHeader.Comment;
        }
    }
}
