/*
 * Custom-draws cells of the form's grid so that invalid entries in three columns (absolute indexes
 * 1, 6 and 7) stand out, and releases the form's components on disposal. Each grid row is mapped
 * to its data-source index to find the matching item in _Loading.InitPoints. A flagged cell gets a
 * faint red background, its normal text, and a bold red "X" just after the text.
 */
using DevExpress.XtraEditors;
using Calnoza.WinForms;

namespace Galmevo.CommonDesign.Forms
{
    public partial class frmEditLoadingDlg : XtraForm, IFormTranslationCheck
    {
        /// <summary>
        /// Releases the components container only when disposing is true, meaning Dispose() was
        /// called rather than a finalizer; the base then releases the form's own resources.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Each column test is independent, and the row handle is converted to a data-source index
        /// so that sorting or filtering the view still reads the right InitPoints item.
        /// </summary>
        private void gridISView_CustomDrawCell(object sender, DevExpress.XtraGrid.Views.Base.RowCellCustomDrawEventArgs e)
        {
            if (e.Column.AbsoluteIndex == 1)	// Selector column
            {
                // A selector is flagged only when both checks fail, so passing either one leaves
                // the cell drawn normally.
                if (!_Loading.InitPoints[gridISView.GetDataSourceRowIndex(e.RowHandle)].Selector.IsValidCosmos()
                 && !_Loading.InitPoints[gridISView.GetDataSourceRowIndex(e.RowHandle)].Selector.IsCordInit())
                {
                    // Alpha 31 out of 255 gives a light red tint that keeps the text readable.
                    System.Drawing.Brush bgGrid = new System.Drawing.SolidBrush(System.Drawing.Color.FromArgb(31, 255,   0,   0));
                    e.Graphics.FillRectangle(bgGrid, e.Bounds);
                    e.Graphics.DrawString(e.DisplayText, Font, System.Drawing.Brushes.Black, new System.Drawing.RectangleF(e.Bounds.X, e.Bounds.Y, e.Bounds.Width, e.Bounds.Height));
                    // The X starts 1 pixel past the measured width of the display text, at the
                    // cell's top edge.
                    e.Graphics.DrawString("X", new System.Drawing.Font(Font, System.Drawing.FontStyle.Bold), System.Drawing.Brushes.Red, (e.Bounds.X + e.Graphics.MeasureString(e.DisplayText, Font).Width + 1), e.Bounds.Y);
                    // Marking the event handled stops the grid from drawing its default content
                    // over this drawing; unflagged cells fall through to default drawing.
                    e.Handled = true;
                }
            }
            if (e.Column.AbsoluteIndex == 7)    // Primer
            {
                // A null Primer is not flagged, and the && stops before its property is read.
                if (_Loading.InitPoints[gridISView.GetDataSourceRowIndex(e.RowHandle)].Primer != null
                 && !_Loading.InitPoints[gridISView.GetDataSourceRowIndex(e.RowHandle)].Primer.IsValidCosmos)
                {
                    System.Drawing.Brush bgGrid = new System.Drawing.SolidBrush(System.Drawing.Color.FromArgb(31, 255, 0, 0));
                    e.Graphics.FillRectangle(bgGrid, e.Bounds);
                    e.Graphics.DrawString(e.DisplayText, Font, System.Drawing.Brushes.Black, new System.Drawing.RectangleF(e.Bounds.X, e.Bounds.Y, e.Bounds.Width, e.Bounds.Height));
                    e.Graphics.DrawString("X", new System.Drawing.Font(Font, System.Drawing.FontStyle.Bold), System.Drawing.Brushes.Red, (e.Bounds.X + e.Graphics.MeasureString(e.DisplayText, Font).Width + 1), e.Bounds.Y);
                    e.Handled = true;
                }
            }
            // Column 6 follows the same rule, applied to Drx.
            if (e.Column.AbsoluteIndex == 6)
            {
                if (_Loading.InitPoints[gridISView.GetDataSourceRowIndex(e.RowHandle)].Drx != null
                 && !_Loading.InitPoints[gridISView.GetDataSourceRowIndex(e.RowHandle)].Drx.IsValidCosmos)
                {
                    System.Drawing.Brush bgGrid = new System.Drawing.SolidBrush(System.Drawing.Color.FromArgb(31, 255, 0, 0));
                    e.Graphics.FillRectangle(bgGrid, e.Bounds);
                    e.Graphics.DrawString(e.DisplayText, Font, System.Drawing.Brushes.Black, new System.Drawing.RectangleF(e.Bounds.X, e.Bounds.Y, e.Bounds.Width, e.Bounds.Height));
                    e.Graphics.DrawString("X", new System.Drawing.Font(Font, System.Drawing.FontStyle.Bold), System.Drawing.Brushes.Red, (e.Bounds.X + e.Graphics.MeasureString(e.DisplayText, Font).Width + 1), e.Bounds.Y);
                    e.Handled = true;
                }
            }
        }
    }
}
