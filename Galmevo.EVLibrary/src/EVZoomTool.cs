/*
 * Rubber-band zoom: a left press starts a drag, each move resizes a screen rectangle from the
 * press point and repaints, AfterRender draws that rectangle while the drag lasts, and the release
 * normalises it and zooms the edit view to it. The three fields carry the drag between these mouse
 * events, and Closing ends any drag so nothing more is drawn once the tool is put away. The
 * context menu combines a close entry with shared zoom and view items looked up by key in the bar
 * manager.
 */
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using DevExpress.XtraBars;
using Galmevo.EVLibrary.Properties;
using Galmevo.WinForms;

namespace Galmevo.EVLibrary
{
    public class EVZoomTool : BaseTool
    {
        bool _Dragging;
        Point _MouseStart;
        Rectangle _DragRect;

        public EVZoomTool()
        {
            _ToolType = ToolMode.View;
            _ToolName = strResources.stEVZoomTool;
            _ToolHint = strResources.stEVZoomToolHint;
        }

        public EVZoomTool(BarButtonItem button) : base(button)
        {
            _ToolType = ToolMode.View;
            _ToolName = strResources.stEVZoomTool;
            _ToolHint = strResources.stEVZoomToolHint;
        }

        /// <summary>
        /// A new cursor is built from the embedded resource on every read.
        /// </summary>
        public override Cursor Cursor
        {
            get
            {
                Stream stream = new MemoryStream(Properties.Resources.Zoom);
                return new Cursor(stream);
            }
        }

        public override void PopulatePopupMenu(PopupMenu popup)
        {
            popup.ClearLinks();

            BarItem tmpItem = new BarButtonItem(_Manager._BarManager, strResources.stCloseTool);
            tmpItem.ItemClick += mnuClose_Click;
            popup.AddItem(tmpItem);
            popup.AddItem(_Manager._BarManager.Items["mnuZoomAllTool"]);
            popup.AddItem(_Manager._BarManager.Items["mnuZoomInTool"]);
            popup.AddItem(_Manager._BarManager.Items["mnuZoomOutTool"]);
            popup.AddItem(_Manager._BarManager.Items["mnuUndoZoomTool"]);
            popup.AddItem(_Manager._BarManager.Items["mnuViewPlanView"]);
            SafeAddPopupItem(popup, "mnuViewResetBlastOrientation");
        }

        public override void MouseDown(MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                _Dragging = true;
                _MouseStart = e.Location;
                _DragRect.Location = e.Location;
            }
        }

        public override void MouseMove(MouseEventArgs e)
        {
            if (_Dragging)
            {
                // Width and height stay signed here, negative when dragging up or left of the
                // press point; MouseUp turns them positive before zooming.
                _DragRect.Width = e.Location.X - _MouseStart.X;
                _DragRect.Height = e.Location.Y - _MouseStart.Y;
                _Manager.EditView.RefreshViewImmediate();
            }
        }

        public override void MouseUp(MouseEventArgs e)
        {
            _Dragging = false;
            NormaliseRect(ref _DragRect);
            _Manager.EditView.ZoomToRect(_DragRect);
            // Reset to an empty rectangle so the next drag does not start with the old size.
            _DragRect = new Rectangle();
            _Manager.EditView.RefreshViewImmediate();
        }

        public override void Closing()
        {
            _Dragging = false;
        }

        public override void AfterRender(EVOpenGLControl glControl)
        {
            if (_Dragging)
                _Manager.EditView.DrawSelectRectangle(_DragRect);
        }

        void NormaliseRect(ref Rectangle r)
        {
            if ((r.X == -1) && (r.Y == -1))
                return;

            // Example: press at (100, 50), release at (40, 80) gives Width -60, so Width becomes
            // 60 and X becomes 100 - 60 = 40; Height 30 is kept as is.
            if (r.Width < 0)
            {
                r.Width = -r.Width;
                r.X = r.Left - r.Width;
            }
            if (r.Height < 0)
            {
                r.Height = -r.Height;
                r.Y = r.Top - r.Height;
            }
        }                                                                          
    }
}
