/*
 * Places a SimpleText wherever the user left-clicks. The click is turned into a grid-snapped world
 * point, and a dialog opens at the click's screen position to take the text. An accepted,
 * non-empty text is added to the entity owner on the layer with ID 7, inside one undo transaction.
 * The tool keeps no state between clicks, and its popup menu offers only closing the tool.
 */
using System.Windows.Forms;
using System.IO;

using DevExpress.XtraBars;

using Galmevo.EVLibrary.Entities;
using Galmevo.EVLibrary.Forms;

namespace Galmevo.EVLibrary
{
    /// <summary>
    /// Tool for placing a simple text entity.
    /// </summary>
    public class SimpleTextTool : BaseTool
    {
        /// <summary>
        /// Default constructor
        /// </summary>
        public SimpleTextTool(
            )
        {
            // Marks this as a design-mode tool and takes its name and hint from the string
            // resources.
            _ToolType = ToolMode.Design;
            _ToolName = EVLibrary.Properties.strResources.stTextTool;
            _ToolHint = EVLibrary.Properties.strResources.stTextToolHint;
        }

        /// <summary>
        /// Constructor with bar button link
        /// </summary>
        /// <param name="button"></param>
        public SimpleTextTool(
            BarButtonItem button
            )
            : base(button)
        {
            _ToolType = ToolMode.Design;
            _ToolName = EVLibrary.Properties.strResources.stTextTool;
            _ToolHint = EVLibrary.Properties.strResources.stTextToolHint;
        }

        /// <summary>
        /// Override for the Cursor property to make the corsor anything we like
        /// </summary>
        public override Cursor Cursor
        {
            get
            {
                Stream stream =
                    new MemoryStream(Galmevo.EVLibrary.Properties.Resources.TextTool);

                Cursor cursor =
                    new Cursor(stream);

                return cursor;
            }
        }

        /// <summary>
        /// Create a popup menu for this tool replacing the default one
        /// </summary>
        /// <param name="popup"></param>
        public override void PopulatePopupMenu(
            PopupMenu popup
            )
        {
            // Drops the existing links and leaves a single close-tool item.
            popup.ClearLinks();

            BarItem menuItem =
                new BarButtonItem(
                    _Manager._BarManager,
                    EVLibrary.Properties.strResources.stCloseTool
                    );
            menuItem.ItemClick +=
                new ItemClickEventHandler(
                    this.mnuClose_Click
                    );
            popup.AddItem(menuItem);
        }

        /// <summary>
        /// Detect left mouse button click
        /// </summary>
        /// <param name="e"></param>
        public override void MouseDown(
            MouseEventArgs e
            )
        {
            // Only left clicks place text.
            if (e.Button == MouseButtons.Left)
            {
                T3DVector coords = new T3DVector();

                int x, y;
                x = e.X;
                y = e.Y;

                _Manager.EditView.ScreenToWorld(x, y, coords);
                // Only the grid snap is applied here; no object snap is tried.
                _Manager.EditView.SnapPointToGrid(coords);

                // Built before the dialog so the dialog can fill it in; it is discarded unless
                // accepted with text.
                SimpleText text =
                   new SimpleText(coords, null);

                // The dialog is positioned by converting the click from view to screen
                // coordinates, which needs EditView to be an EVOpenGLControl. A false return
                // discards the text.
                if (frmEnterSimpleTextDlg.EnterNewText(text, ((Control)(_Manager.EditView as EVOpenGLControl)).PointToScreen(e.Location)))
                {
                    // An accepted but empty text adds nothing.
                    if (text.Text != "")
                    {
                        // The text goes on the layer with ID 7, which is made visible so the new
                        // text shows.
                        text.Layer =
                            _Manager.EntityOwner.LayerManager.LayerByID(
                                7
                                );
                        text.Layer.Visible = true;

                        // The add and its undo record stay within one transaction.
                        _Manager.EntityOwner.UndoManager.BeginTransaction(
                            EVLibrary.Properties.strResources.stAddText);

                        _Manager.EntityOwner.AddEntity(
                            text, false);
                        _Manager.EntityOwner.UndoManager.MarkForAddUndo(text);

                        _Manager.EntityOwner.UndoManager.CommitTransaction();
                        _Manager.EntityOwner.RefreshViews();
                    }
                }
            }
        }
    }
}
