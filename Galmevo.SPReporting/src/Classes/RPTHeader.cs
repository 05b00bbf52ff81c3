/*
 * Holds the header values a report prints once per blast: descriptive text, unit labels, times and
 * three logo images. SamplePopulate fills a single sample header, deriving the printed date and
 * time from the firing time, and Dispose releases the logos, which go with the header.
 */
using System;
using System.Drawing;
using Calnoza.Utils;

namespace Galmevo.SPReporting.Classes
{
    /// <summary>
    /// The project and blast header of a report: file details, blast details, the names of the
    /// units the report's values are in, and the logos. A report data source holds one of these.
    /// </summary>
    [ReportDataSet()]
    public class RPTHeader : BaseReportItem, IDisposable
    {
        public string Title { get; set; }
        public string Author { get; set; }
        public string Description { get; set; }
        public string Filename { get; set; }
        public string FileVersion { get; set; }
        public string AppName { get; set; }
        public int Revision { get; set; }

        public string MineName { get; set; }
        public string Location { get; set; }
        public string Customer { get; set; }
        /// <summary>The blast comment; the report dialog replaces it with its own comment when printing.</summary>
        public string Comment { get; set; }
        public string ProfileComment { get; set; }
        public string Shotfirer { get; set; }
        public string Surveyor { get; set; }
        public string Boretracker { get; set; }
        public string BlastType { get; set; }
        public string RockType { get; set; }
        public string OrderNumber { get; set; }
        public string Descriptor1 { get; set; }
        public string Descriptor2 { get; set; }

        /// <summary>
        /// Unit labels are plain strings naming the units the report's values are in; nothing here
        /// converts values.
        /// </summary>
        public string LengthUnit { get; set; }
        public string DepthUnit { get; set; }
        public string DiameterUnit { get; set; }
        public string DeckWeightUnit { get; set; }
        public string ProductWeightUnit { get; set; }
        public string TemperatureUnit { get; set; }
        public string AreaUnit { get; set; }
        public string VolumeUnit { get; set; }
        public string BulkWeightUnit { get; set; }
        public string PPVUnit { get; set; }
        public string AirblastUnit { get; set; }

        /// <summary>
        /// Nullable, so a blast with no recorded firing, survey or tracking time can leave them
        /// null, unlike BlastDate and BlastTime, which are text.
        /// </summary>
        public DateTime? FiringTime { get; set; }
        public DateTime? SurveyTime { get; set; }
        public DateTime? BoretrakTime { get; set; }
        public string BlastDate { get; set; }
        public string BlastTime { get; set; }
        public double RockDensity { get; set; }

        public Image MainLogo { get; set; }
        public Image SubLogo { get; set; }
        public Image ProgramLogo { get; set; }

        public override void SamplePopulate(int seq)
        {
            Title = "Sample blast " + seq;
            Author = "Engineer";
            Description = "Sample ring blast";
            Filename = "Sample.spu";
            MineName = "Sample mine";
            Location = "Level 12";
            Customer = "Customer";
            Comment = "Blast comment";
            Shotfirer = "Shotfirer";
            FiringTime = new DateTime(2020, 1, 1, 12, 0, 0);
            // FiringTime is set on the line above, so Value cannot throw here. The "d" and "t"
            // formats give the current culture's short date and short time, so the text differs
            // between machines.
            BlastDate = FiringTime.Value.ToString("d");
            BlastTime = FiringTime.Value.ToString("t");
            // The chained assignment gives both labels "m". The temperature, area, volume, PPV and
            // airblast units and the logos are not set here and stay null.
            LengthUnit = DepthUnit = "m";
            DiameterUnit = "mm";
            DeckWeightUnit = ProductWeightUnit = BulkWeightUnit = "kg";
        }

        public override int SampleSize()
        {
            return 1;
        }

        /// <summary>
        /// The logos are made for the report, so they go with it.
        /// </summary>
        public void Dispose()
        {
            // Null-conditional calls skip logos that were never set, as in a sample header. The
            // properties still point at the disposed images afterwards, so they must not be drawn
            // again.
            MainLogo?.Dispose();
            SubLogo?.Dispose();
            ProgramLogo?.Dispose();
        }
    }
}
