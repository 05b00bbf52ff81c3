/*
 * Places one picture in the model per activation. OnClick asks for an image file; on OK the bitmap
 * is loaded into _Bitmap and the layer with ID 42 is made visible, otherwise the tool closes. The
 * next left press turns the pointer into a grid-snapped world point, adds an image entity there
 * inside one undo transaction, and closes the tool again.
 */
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using DevExpress.XtraBars;
using Galmevo.EVLibrary.Entities;
using Galmevo.EVLibrary.Properties;
using QuateLio;

namespace Galmevo.EVLibrary
{
    public class ImageTool : BaseTool
    {
        /// <summary>
        /// Set by OnClick and attached to the entity MouseDown creates; null after a cancelled
        /// dialog.
        /// </summary>
        Bitmap _Bitmap;

        public ImageTool()
        {
            _ToolType = ToolMode.Design;
            _ToolName = strResources.stImageTool;
            _ToolHint = strResources.stImageToolHint;
        }

        public ImageTool(BarButtonItem button) : base(button)
        {
            _ToolType = ToolMode.Design;
            _ToolName = strResources.stImageTool;
            _ToolHint = strResources.stImageToolHint;
        }

        public override Cursor Cursor
        {
            get
            {
                Stream stream = new MemoryStream(Properties.Resources.ImageTool);
                return new Cursor(stream);
            }
        }

        public override void PopulatePopupMenu(PopupMenu popup)
        {
            popup.ClearLinks();

            BarItem tmpItem = new BarButtonItem(_Manager._BarManager, strResources.stCloseTool);
            tmpItem.ItemClick += mnuClose_Click;
            popup.AddItem(tmpItem);
        }

        public override void OnClick()
        {
            using(OpenFileDialog dlg = new OpenFileDialog())
            {
                dlg.DefaultExt = "JPG";
                // Only JPEG, BMP and PNG files are listed.
                dlg.Filter = Utilities.BuildFilter(strResources.stImageFiles, new string[] {"*.jpg", "*.jpeg", "*.bmp", "*.png"});

                if(dlg.ShowDialog() == DialogResult.OK)
                {
                    _Bitmap = new Bitmap(dlg.FileName);
                    EnsureLayerVisible(42, true);
                }
                else
                {
                    _Bitmap = null;
                    // Cancelling drops any earlier bitmap and closes the tool.
                    _Manager.CloseTool(this);
                }
            }
        }

        public override void MouseDown(MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                T3DVector coord = new T3DVector();
                _Manager.EditView.ScreenToWorld(e.Location.X, e.Location.Y, coord);
                _Manager.EditView.SnapPointToGrid(coord);

                // The entity takes the view's screen normal and up vector along with the snapped
                // point, and is put on the layer with ID 42.
                ImageClass image = new ImageClass(coord, _Manager.EditView.ScreenNormal, _Manager.EditView.UpVector, _Manager.EntityOwner.LayerManager.LayerByID(42));
                image.Layer.Visible = true;
                image.Image = _Bitmap;
                // Adding and marking the image between begin and commit makes it a single undoable
                // step.
                _Manager.EntityOwner.UndoManager.BeginTransaction(strResources.stAddImageUndo);
                _Manager.EntityOwner.AddEntity(image, false);
                _Manager.EntityOwner.UndoManager.MarkForAddUndo(image);
                _Manager.EntityOwner.UndoManager.CommitTransaction();
                _Manager.EntityOwner.RefreshViews();
                // Closing here ends the tool after one image.
                _Manager.CloseTool(this);
            }
        }
    }
}
