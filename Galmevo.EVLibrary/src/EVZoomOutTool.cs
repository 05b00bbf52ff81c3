/*
 * A toolbar action whose click calls ZoomOut on the manager's current edit view and keeps no state
 * between clicks. The two constructors set the same mode, name and hint, the bar-button one
 * handing its button to the base class, and the popup menu ends up with no entries.
 */
using System;
using System.Windows.Forms;
using DevExpress.XtraBars;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid;
using Galmevo.EVLibrary.Properties;
using QuateLio;
using Galmevo.WinForms;
using DevExpress.XtraBars.Docking;
using DevExpress.XtraBars.Helpers;

namespace Galmevo.EVLibrary
{
    public class EVZoomOutTool : BaseTool
    {
        public EVZoomOutTool()
        {
            _ToolType = ToolMode.Action;
            _ToolName = strResources.stEVZoomOutTool;
            _ToolHint = strResources.stEVZoomOutToolHint;
        }

        public EVZoomOutTool(BarButtonItem button) : base(button)
        {
            _ToolType = ToolMode.Action;
            _ToolName = strResources.stEVZoomOutTool;
            _ToolHint = strResources.stEVZoomOutToolHint;
        }

        public override void PopulatePopupMenu(PopupMenu popup)
        {
            popup.ClearLinks();
        }

        public override void OnClick()
        {
            _Manager.EditView.ZoomOut();
        }
    }
}
