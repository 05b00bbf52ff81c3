using Calnoza.Utils;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace Galmevo.SPReporting.Classes
{
    /// <summary>
    /// Class RPTRing.
    /// Implements the <see cref="BaseReportItem" />
    /// Implements the <see cref="IDisposable" />
    /// </summary>
    /// <seealso cref="BaseReportItem" />
    /// <seealso cref="IDisposable" />
    [ReportDataSet()]
    public class RPTRing : BaseReportItem, IDisposable
    {
        /// <summary>
        /// Gets the holes.
        /// </summary>
        /// <value>The holes.</value>
        public List<RPTHole> Holes { get; } = new List<RPTHole>();

        public string RingID { get; set; }
        public string GroupID { get; set; }
        public string FullGroupID { get; set; }
        public int Sequence { get; set; }
        public double Bearing { get; set; }
        public double Angle { get; set; }
        public int NumHoles { get; set; }
        public double TotalDrillLength { get; set; }
        public double TotalChargeLength { get; set; }
        public byte[] HoleDiagram { get; set; }
        public byte[] RingDiagramPortrait { get; set; }
        public byte[] RingDiagramLandscape { get; set; }
        public string CardinalDirection { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="RPTRing"/> class.
        /// </summary>
        public RPTRing() { }

        /// <summary>
        /// Populate contents with example data.
        /// </summary>
        /// <param name="seq">Serial number to use in generating sample data.</param>
        public override void SamplePopulate(int seq)
        {
            // seq picks the ring letter: 0 gives "A", 1 gives "B".
            Sequence = seq;
            RingID = char.ConvertFromUtf32(65 + Sequence);
            string path;

            for (int i = 0; i < 10; i++)
            {
                RPTHole hole = new RPTHole();
                // Hole seq is seq*10+i, so the hole's own ring letter from 65+seq/10 matches this
                // ring, and its HoleID becomes "H" plus i.
                hole.SamplePopulate(seq * 10 + i);
                // This runs after SamplePopulate because SamplePopulate overwrites Sequence with
                // its own argument. Ring 2, hole 3 ends with 203, not 23.
                hole.Sequence = seq * 100 + i;
                hole.RingID = RingID;
                Holes.Add(hole);
            }
            // The count is fixed to match the loop and is not computed from Holes.Count. Holes is
            // not cleared, so a second call leaves 20 holes.
            NumHoles = 10;
            // The hole depths run from 10.1 to 11.0, so the sum is 101 + 4.5 = 105.5.
            // TotalChargeLength is not set and stays 0.
            TotalDrillLength = Holes.Sum(x => x.Depth);
            path = System.IO.Path.Combine(System.IO.Path.GetDirectoryName(Application.ExecutablePath), "ReportImages", "Ring Image.jpg");
            // The same file is read three times, so each diagram holds its own array.
            HoleDiagram = System.IO.File.ReadAllBytes(path);
            RingDiagramPortrait = System.IO.File.ReadAllBytes(path);
            RingDiagramLandscape = System.IO.File.ReadAllBytes(path);
        }

        /// <summary>
        /// Report how many property values should be set after a sample populate.
        /// It is used in unit testing only.
        /// </summary>
        /// <returns>Number of propertis set by sample populate.</returns>
        public override int SampleSize()
        {
            return 4;
        }

        /// <summary>
        /// Finalizes an instance of the <see cref="RPTRing"/> class.
        /// </summary>
        ~RPTRing() { Dispose(false); }

        /// <summary>
        /// Releases unmanaged and - optionally - managed resources.
        /// </summary>
        /// <param name="disposing"><c>true</c> to release both managed and unmanaged resources; <c>false</c> to release only unmanaged resources.</param>
        public void Dispose(bool disposing)
        {
            // Holes are disposed whatever the disposing flag is, so this also runs when the
            // finalizer calls Dispose(false).
            foreach (RPTHole hole in Holes) hole.Dispose();
        }

        /// <summary>
        /// Performs application-defined tasks associated with freeing, releasing, or resetting unmanaged resources.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
