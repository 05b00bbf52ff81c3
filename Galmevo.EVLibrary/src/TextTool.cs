/*
 * Places a TextClass at a left click. The click becomes a grid-snapped world point, and the text
 * is created with the edit view's ScreenNormal and UpVector on the layer with ID 7. A dialog
 * opened at the click's screen position then fills it in. Only an accepted, non-empty text is
 * added, wrapped in one undo transaction. Each click stands alone, and OnCancelEntry closes the
 * tool only for an esc request.
 */
using System.Windows.Forms;
using System.IO;

using DevExpress.XtraBars;

using Galmevo.EVLibrary.Entities;
using Galmevo.EVLibrary.Forms;

namespace Galmevo.EVLibrary
{
    /// <summary>
    /// Summary description for TextTool.
    /// </summary>
    public class TextTool : BaseTool
    {
        /// <summary>
        /// Default constructor
        /// </summary>
        public TextTool(
            )
        {
            // Marks this as a design-mode tool and takes its name and hint from the string
            // resources; both constructors set the same values.
            _ToolType = ToolMode.Design;
            _ToolName = EVLibrary.Properties.strResources.stTextTool;
            _ToolHint = EVLibrary.Properties.strResources.stTextToolHint;
        }

        /// <summary>
        /// Constructor with bar button link
        /// </summary>
        /// <param name="button"></param>
        public TextTool(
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

                // The layer is looked up before the dialog, unlike in SimpleTextTool, because the
                // TextClass constructor takes it.
                ILayer layer =
                    _Manager.EntityOwner.LayerManager.LayerByID(
                        7
                        );

                // Uses the view's current ScreenNormal and UpVector, so the text's orientation
                // depends on how the view is turned at the moment of the click.
                TextClass text =
                    new TextClass(
                        coords,
                        _Manager.EditView.ScreenNormal,
                        _Manager.EditView.UpVector,
                        layer
                        );

                // The dialog also receives the entity owner. Its position comes from the click
                // converted to screen coordinates, which needs EditView to be an EVOpenGLControl.
                // A false return discards the text.
                if (frmEnterTextDlg.EnterNewText(_Manager.EntityOwner, text, ((Control)(_Manager.EditView as EVOpenGLControl)).PointToScreen(e.Location)))
                {
                    // An accepted but empty text adds nothing.
                    if (text.Text != "")
                    {
                        // Makes the layer visible so the new text shows even if the layer was
                        // hidden.
                        text.Layer.Visible = true;

                        // The add and its undo record stay within one named transaction; keep
                        // MarkForAddUndo before CommitTransaction.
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

        /// <summary>
        /// No entry is ever pending, so cancel only matters for esc, which closes the tool; a
        /// cancel with esc false does nothing.
        /// </summary>
        public override void OnCancelEntry(bool esc)
        {
            if (esc)
            {
                _Manager.CloseTool(this);
                _Manager.EditView.RefreshViewImmediate();
            }
        }
    }
}
