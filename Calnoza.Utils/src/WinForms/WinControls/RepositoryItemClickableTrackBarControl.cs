using System;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Repository;

namespace Calnoza.WinForms.WinControls {
    /// <summary>
    /// A track bar item (for bars and grids) whose editor moves straight to the point clicked,
    /// rather than a page towards it.
    /// </summary>
    public class RepositoryItemClickableTrackBarControl : RepositoryItemTrackBar {
        public override BaseEdit CreateEditor () => Attach (new ClickableTrackBarControl ());
    }

    /// <summary>
    /// The editor of RepositoryItemClickableTrackBarControl.
    /// </summary>
    public class ClickableTrackBarControl : TrackBarControl {
        // Distance from each end of the control to the ends of the track the thumb runs on.
        private const int TRACK_INSET = 13;

        protected override RepositoryItem CreateProperties () => new RepositoryItemClickableTrackBarControl ();

        protected override void OnMouseDown (MouseEventArgs e) {
            base.OnMouseDown (e);
            int track = Width - 2 * TRACK_INSET;
            if (e.Button != MouseButtons.Left || Properties.ReadOnly || track <= 0)
                return;
            double fraction = Math.Max (0.0, Math.Min (1.0, (e.X - TRACK_INSET) / (double)track));
            Value = Properties.Minimum + (int)Math.Round (fraction * (Properties.Maximum - Properties.Minimum));
        }
    }
}
