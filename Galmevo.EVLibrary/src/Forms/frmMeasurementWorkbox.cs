/*
 * Shows the measurement between two points as lines of text in a tool window bound to a
 * MeasurementTool. Each SetCoordinates call rebuilds all of the text from the two points through
 * plan and height differences, and keeps nothing else. A close by the user is turned into a hide,
 * so the same instance can be shown again.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Galmevo.WinForms;
using QuateLio;

namespace Galmevo.EVLibrary.Forms
{
    /// <summary>
    /// The measurement tool's box: the start and end of the tape, its 3D and plan lengths, the
    /// height difference, bearing and dip. Closing it only hides it; the tool shows it again.
    /// </summary>
    public class frmMeasurementWorkbox : Form
    {
        readonly MeasurementTool _Tool;
        readonly Label _Values = new Label { Dock = DockStyle.Fill, Padding = new Padding(6) };

        public frmMeasurementWorkbox(MeasurementTool tool)
        {
            _Tool = tool;
            FormBorderStyle = FormBorderStyle.SizableToolWindow;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.Manual;
            ClientSize = new Size(320, 130);
            Controls.Add(_Values);
        }

        public void SetCoordinates(T3DVector start, T3DVector end)
        {
            string f = UIEditControlsMgr.UINumberFormat("MEASURE");
            // Differences are end minus start, so the height is positive when the end is higher.
            double dx = end.X - start.X, dy = end.Y - start.Y, dz = end.Z - start.Z;
            // Plan length uses only X and Y, and the length line combines it with dz: dx 3, dy 4,
            // dz 12 give a plan length of 5 and a length of 13.
            double plan = Math.Sqrt(dx * dx + dy * dy);
            // The bearing Atan2(dx, dy) is clockwise from north but is not moved into 0 to 2 pi
            // here; the dip is minus Atan2(dz, plan), so it is positive when the end is lower.
            _Values.Text = string.Join(Environment.NewLine,
                "From: " + UIEditControlsMgr.ShowCoords(null, start.X, start.Y, start.Z),
                "To: " + UIEditControlsMgr.ShowCoords(null, end.X, end.Y, end.Z),
                "Length: " + UnitsMgr.DisplayStrWithUnits(Math.Sqrt(plan * plan + dz * dz), UnitType.Length, f),
                "Plan length: " + UnitsMgr.DisplayStrWithUnits(plan, UnitType.Length, f) + "   Height: " + UnitsMgr.DisplayStrWithUnits(dz, UnitType.Length, f),
                UIEditControlsMgr.ShowVector("Bearing: {1}   Dip: {2}", 0, Math.Atan2(dx, dy), -Math.Atan2(dz, plan)));
        }

        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            // Only user closes become a hide; closes for other reasons go through as usual.
            if (e.CloseReason == CloseReason.UserClosing)
            {
                e.Cancel = true;
                Hide();
            }
            base.OnFormClosing(e);
        }
    }
}
