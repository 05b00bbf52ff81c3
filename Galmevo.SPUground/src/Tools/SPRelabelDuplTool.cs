using DevExpress.XtraBars;
using Calnoza.WinForms;
using Galmevo.EVLibrary;
using Galmevo.SPUground.Forms;
using Galmevo.SPUground.Classes;
using Galmevo.SPUground.Properties;

namespace Galmevo.SPUground.Tools
{
    /// <summary>
    /// Keeps the relabel duplicates window open beside the view: the duplicates it lists are selected, each
    /// refresh of the blast lists them again, and closing the window closes the tool (and the other way round).
    /// </summary>
    public class SPRelabelDuplTool : SelectTool, INotifyObserver
    {
        private frmRelabelDuplsDlg _Workbox = null;

        public SPRelabelDuplTool()
        {
            _ToolType = ToolMode.SelectionTool;
            _ToolName = strResources.stRelabelDuplTool;
            _ToolHint = strResources.stRelabelDuplToolHint;
        }

        public SPRelabelDuplTool(BarButtonItem button)
            : base(button)
        {
            _ToolType = ToolMode.SelectionTool;
            _ToolName = strResources.stRelabelDuplTool;
            _ToolHint = strResources.stRelabelDuplToolHint;
        }

        public override void OnClick()
        {
            _Workbox = new frmRelabelDuplsDlg(_Manager.EntityOwner as SPUGBlast, this);
            NotificationMgr.RegisterObserver(this);
            _Workbox.Show(AppUtils.MainForm);
        }

        public override void Closing()
        {
            NotificationMgr.UnRegisterObserver(this);
            if (_Workbox != null)
            {
                _Workbox.Close();
                _Workbox = null;
            }
            base.Closing();
        }

        public void Notification(NotificationMessage anObject)
        {
            if (anObject is NotifyOwnerRefreshed && _Workbox != null)
                _Workbox.OwnerRefreshed();
        }
    }
}
