/*
 * Runs the clip-polylines-to-polygon feature as a selection tool whose work is done in a dialog.
 * The dialog is created on the first OnClick, bound to this tool and to the current blast. Closing
 * hides it, and ClearProject discards it so that the next activation binds a new dialog to the new
 * project's blast.
 */
using DevExpress.XtraBars;
using DevExpress.XtraBars.Docking;
using DevExpress.XtraEditors;
using Calnoza.WinForms;
using Galmevo.EVLibrary;
using Galmevo.SPUground.Forms;
using Galmevo.SPUground.Classes;
using Galmevo.SPUground.Properties;

namespace Galmevo.SPUground.Tools
{
    public class SPClipPolylineToPolygonTool : SelectTool
    {
        /// <summary>
        /// A single dialog instance, reused across activations until ClearProject clears it.
        /// </summary>
        private System.Windows.Forms.Form _Workbox = null;
        public SPClipPolylineToPolygonTool()
        {
            _ToolType = ToolMode.SelectionTool;

            _ToolName = strResources.stClipPolylinesToPolygonTool;
            _ToolHint = strResources.stClipPolylinesToPolygonToolHint;
        }

        public SPClipPolylineToPolygonTool(BarButtonItem button)
            : base(button)
        {
            _ToolType = ToolMode.SelectionTool;

            _ToolName = strResources.stClipPolylinesToPolygonTool;
            _ToolHint = strResources.stClipPolylinesToPolygonToolHint;
        }

        /// <summary>
        /// The only initialisation is to show the toolbox.  The toolbox wrapper will already be created
        /// </summary>
        public override void OnClick()
        {
            if (_Workbox == null)
                _Workbox = new frmClipPolylinesToPolygonDlg() { Owner = AppUtils.MainForm, Tool = this, Blast = (_Manager.EntityOwner as SPUGBlast) };

            _Workbox.Show();
        }

        public override void Closing()
        {
            // The dialog is hidden rather than closed, so the next OnClick shows the same instance
            // again.
            if (_Workbox != null)
                _Workbox.Hide();
        }

        public override void ClearProject()
        {
            _Workbox = null;
        }
    }
}
