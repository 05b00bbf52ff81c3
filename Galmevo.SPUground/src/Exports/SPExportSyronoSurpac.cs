/*
 * Writes the holes of a blast to a Surpac string file chosen through a save dialog. The text is
 * built in memory first, so nothing is written if the dialog is cancelled, and the chosen file is
 * created or overwritten in a single write at the end. Each exported hole gives three records:
 * collar, toe, then a zero separator. Numbers use the invariant culture with three decimals.
 */
using System;
using System.Windows.Forms;
using System.IO;
using Galmevo.SPUground.Classes;
using Galmevo.EVLibrary;
using Galmevo.CommonDesign;
using Galmevo.SPUground.Properties;
using QuateLio;
using System.Text;

#pragma warning disable IDE1006

namespace Galmevo.SPUground.Exports
{
    public class SPExportSyronoSurpac
    {
        public static void Execute(IWin32Window mainForm, SPUGBlast blast, bool allHoles)
        {

            using (SaveFileDialog dlg = new SaveFileDialog())
            {
                dlg.DefaultExt = "str";
                dlg.Filter = Utilities.BuildFilterAllFiles(strResources.stSurpacExportFiles, "*.str");
                if (dlg.ShowDialog(mainForm) != DialogResult.OK)
                {
                    return;
                }

                var surpacLines = new StringBuilder();
                // A string file opens with its header line (name, date) and the axis record;
                // readers skip the first line.
                surpacLines.AppendLine(FormattableString.Invariant($"{blast.FileHeader.Title},{DateTime.Now:dd-MMM-yy},,"));
                surpacLines.AppendLine("0,0.000,0.000,0.000,0.000,0.000,0.000");

                foreach (BaseNode node in blast.Nodes)
                {
                    // Nodes that are not holes are skipped, and when allHoles is false only holes
                    // with Selected set are written.
                    if (node is BaseHole)
                    {
                        if (allHoles || node.Selected)
                        {
                            BaseHole hole = node as BaseHole;

                            // Y is written before X in both records. Angle and Bearing are
                            // converted from radians to degrees, and the angle is shifted by -90,
                            // so an Angle of π/2 gives 0.000 and an Angle of 0 gives -90.000.
                            surpacLines.AppendLine(FormattableString.Invariant($"{1},{hole.Coords.Y:F3},{(hole.Coords.X):F3},{hole.Coords.Z:F3},{hole.HoleID},{hole.Length:F3},{(-90.0 + hole.Angle * 180.0 / Math.PI):F3},{(hole.Bearing * 180.0 / Math.PI):F3}"));
                            surpacLines.AppendLine(FormattableString.Invariant($"{1},{hole.ToePt.Y:F3},{hole.ToePt.X:F3},{hole.ToePt.Z:F3}"));
                            surpacLines.AppendLine("0,0,0,0");

                        }
                    }
                }

                using (StreamWriter Fout = new StreamWriter((dlg.FileName)))
                {
                    Fout.Write(surpacLines.ToString());
                    Fout.Flush();
                    Fout.Close();
                }
            }
        }
    }
}
