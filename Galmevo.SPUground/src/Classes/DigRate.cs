/*
 * Interpolates dig rates at target points from sampled dig rates. Source rows are grouped by blast
 * id into one Delaunay surface per blast, using the dig rate as the height, and each target row is
 * looked up on its own blast's surface. Two files are written next to the target file: summary.csv
 * with the point count per blast, and output.csv with one row per target point that carries either
 * the interpolated rate or 0 and a reason.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using Galmevo.EVLibrary;

namespace Galmevo.SPUground.Classes
{
    public class DigRate
    {
        public static void Interpolate(string sourceFilename, string targetFilename)
        {
            // Both files are read whole up front; a source row that fails to parse throws before
            // either output file is written.
            string[] dataFile = File.ReadAllLines(sourceFilename);
            string[] targetDataFile = File.ReadAllLines(targetFilename);

            List<SourceData> sourceData = new List<SourceData>();
            // The first line of each file is a header and is skipped.
            bool first = true;
            foreach (var line in dataFile) {
                if (first) {
                    first = false;
                }
                else {
                    var splits = line.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                    // Source columns are blast id, X, Y, Z and dig rate, in that order;
                    // double.Parse uses the current culture.
                    sourceData.Add(new SourceData() { blast_id = splits[0], X = double.Parse(splits[1]), Y = double.Parse(splits[2]), Z = double.Parse(splits[3]), dig_rate = double.Parse(splits[4]) });
                }
            }

            // Rows with an empty blast id are left out of every surface.
            var blasts = sourceData.Where(x => !string.IsNullOrEmpty(x.blast_id)).Select(x => x.blast_id).Distinct().ToArray();
            Dictionary<string, EVDelaunay> delauneys = new Dictionary<string, EVDelaunay>();

            foreach (var blastId in blasts) {
                // Each surface is built from (X, Y, dig_rate), so the elevation it returns is an
                // interpolated dig rate; the source Z is not used.
                delauneys.Add(blastId, new EVDelaunay(sourceData.Where(x => x.blast_id == blastId).Select(x => new T3DVector(x.X, x.Y, x.dig_rate))));
            }

            StringBuilder sb = new StringBuilder();
            foreach (var kvp in delauneys) {
                sb.AppendLine($"{kvp.Key}, {kvp.Value.NumPoints} points");
            }

            // Overwrites any existing summary.csv in the target file's folder.
            var download = Path.Combine(Path.GetDirectoryName(targetFilename), "summary.csv");
            File.WriteAllText(download, sb.ToString());

            sb.Clear();
            first = true;
            foreach (var line in targetDataFile) {
                if (first) {
                    first = false;
                }
                else {
                    // Unlike the source split, this one keeps empty fields, so an empty blast id
                    // stays at index 3 and is caught below. Target columns are X, Y, Z, blast id
                    // and hole id.
                    var splits = line.Split(new char[] { ',', }, StringSplitOptions.None);

                    var targetData = new DigRateData() { X = double.Parse(splits[0]), Y = double.Parse(splits[1]), Z = double.Parse(splits[2]), blast_id = splits[3], hole_id = splits[4] };
                    if (targetData.blast_id == "") {
                        sb.AppendLine($"{targetData.X}, {targetData.Y}, {targetData.Z}, {targetData.blast_id}, {targetData.hole_id}, 0,no blast id set");
                    }
                    else if (delauneys.ContainsKey(targetData.blast_id)) {
                        var del = delauneys[targetData.blast_id];
                        int face = -1;
                        // After a successful CalcElevation the code reads Z as the interpolated
                        // dig rate, so the original Z is saved here and put back afterwards.
                        double z = targetData.Z;
                        if (del.CalcElevation(targetData, ref face)) {
                            targetData.dig_rate = targetData.Z;
                            targetData.Z = z;
                            sb.AppendLine($"{targetData.X}, {targetData.Y}, {targetData.Z}, {targetData.blast_id}, {targetData.hole_id}, {targetData.dig_rate}");
                        }
                        else {
                            // Points outside the blast's triangulation get a rate of 0 and a
                            // reason column.
                            sb.AppendLine($"{targetData.X}, {targetData.Y}, {targetData.Z}, {targetData.blast_id}, {targetData.hole_id}, 0,point outside data set");
                        }
                    }
                    else {
                        // A blast id that appears in the targets but not in the source gets a rate
                        // of 0.
                        sb.AppendLine($"{targetData.X}, {targetData.Y}, {targetData.Z}, {targetData.blast_id}, {targetData.hole_id}, 0,blast has no data for surface");
                    }
                }
            }
            // output.csv is written without a header row.
            download = Path.Combine(Path.GetDirectoryName(targetFilename), "output.csv");
            File.WriteAllText(download, sb.ToString());
        }
    }

    /// <summary>
    /// A parsed source row; X, Y and Z come from the base vector.
    /// </summary>
    internal class SourceData : T3DVector
    {
        public string blast_id;
        public double dig_rate;
    }

    /// <summary>
    /// Because it is a T3DVector, a target row can be passed straight to CalcElevation.
    /// </summary>
    internal class DigRateData : T3DVector
    {
        public string blast_id;
        public string hole_id;
        public double dig_rate;
    }
}
