using System;
using System.Drawing;
using System.Windows.Forms;
using Calnoza.WinForms;
using DevExpress.XtraBars;
using Galmevo.EVLibrary;
using Galmevo.SPUground.Forms;
using Galmevo.SPUground.Properties;

namespace Galmevo.SPUground.Tools
{
    /// <summary>
    /// Prints the part of the view that the user frames: a drag draws the print area with the paper's aspect ratio,
    /// and the workbox (frmPrintMgrToolBox) chooses printer, paper, scale and titles, then prints, previews or exports
    /// it. The project is drawn by the render delegates: the view's grid, then the project's entities.
    /// </summary>
    public class SPPrintMgrTool : BaseTool
    {
        public delegate void AfterPrintDelegate(Graphics gr, RectangleF rect, IScalePrintViewport viewport, float textSize, int logoHeight, bool screenPrint, int startY);
        public delegate void PrintDelegate(Graphics gr, Rectangle marginBounds, IScalePrintViewport viewport, IEntityOwner entityOwner, float pixelPerM);

        private frmPrintMgrToolBox _Workbox;
        private Point _TopLeft, _BotRight;
        private bool _Dragging;

        public SPPrintMgrTool() : this(null) { }

        public SPPrintMgrTool(BarItem button) : base(button)
        {
            _ToolType = ToolMode.WorkMode;
            _ToolName = strResources.stPrintMgrTool;
            _ToolHint = strResources.stPrintMgrToolHint;
            BeforePrintRender = PrintGrid;
            PrintRender = PrintEntities;
        }

        public AfterPrintDelegate BeforePrintRender { get; set; }
        public PrintDelegate PrintRender { get; set; }
        public AfterPrintDelegate AfterPrintRender { get; set; }

        /// <summary>The line printed above the drawing on a printer's page.</summary>
        public string Title => strResources.stShotplusPlan;

        /// <summary>The framed part of the view in screen pixels; empty until the user drags one (the whole view prints).</summary>
        public Rectangle ScreenRectangle =>
            Rectangle.FromLTRB(Math.Min(_TopLeft.X, _BotRight.X), Math.Min(_TopLeft.Y, _BotRight.Y), Math.Max(_TopLeft.X, _BotRight.X), Math.Max(_TopLeft.Y, _BotRight.Y));

        public frmPrintMgrToolBox Workbox => _Workbox;

        /// <summary>
        /// The scale of the framed area printed on paperHeight (hundredths of an inch): metres of the view per metre of
        /// paper, e.g. 1000 for 1:1000. The whole view's height is used while nothing is framed.
        /// </summary>
        public float FreeScale(float paperHeight)
        {
            if (_Manager?.EditView == null || paperHeight <= 0)
                return 0;
            int height = ScreenRectangle.Height > 0 ? ScreenRectangle.Height : ((Control)_Manager.EditView).Height;
            return (float)(height / _Manager.EditView.PixelsPerMetre() * 1000 / (paperHeight / 100.0 * 25.4));
        }

        /// <summary>The paper or its orientation changed: the frame keeps its width and takes the paper's shape.</summary>
        public void ControlPanelItemChanged()
        {
            if (_Workbox == null)
                return;
            if (!ScreenRectangle.IsEmpty)
                _BotRight.Y = _TopLeft.Y + Math.Sign(_BotRight.Y - _TopLeft.Y + 0.5) * (int)(Math.Abs(_BotRight.X - _TopLeft.X) * _Workbox.AspectRatio);
            _Workbox.UpdateScale();
            _Manager?.EditView?.RefreshView();
        }

        public override void OnClick()
        {
            if (_Workbox == null || _Workbox.IsDisposed)
                _Workbox = new frmPrintMgrToolBox(_Manager.EntityOwner, this);
            _Workbox.Show(AppUtils.MainForm);
        }

        public override void Closing()
        {
            _Workbox?.Hide();
            _TopLeft = _BotRight = Point.Empty;
            _Manager?.EditView?.RefreshView();
        }

        public override void MouseDown(MouseEventArgs e)
        {
            if (e.Button != MouseButtons.Left)
                return;
            _Dragging = true;
            _TopLeft = _BotRight = e.Location;
        }

        public override void MouseMove(MouseEventArgs e)
        {
            if (!_Dragging)
                return;
            float aspect = _Workbox?.AspectRatio ?? 0.70707f;
            _BotRight = new Point(e.X, _TopLeft.Y + Math.Sign(e.Y - _TopLeft.Y + 0.5) * (int)(Math.Abs(e.X - _TopLeft.X) * aspect));
            _Manager.EditView.RefreshView();
        }

        public override void MouseUp(MouseEventArgs e)
        {
            if (!_Dragging)
                return;
            MouseMove(e);
            _Dragging = false;
            _Workbox?.UpdateScale();
        }

        public override void AfterRender(EVOpenGLControl glControl)
        {
            if (!ScreenRectangle.IsEmpty)
                glControl.DrawPrintPreview(ScreenRectangle, new Rectangle[0], null);
        }

        private void PrintGrid(Graphics gr, RectangleF rect, IScalePrintViewport viewport, float textSize, int logoHeight, bool screenPrint, int startY)
        {
            (_Manager?.EditView as EVOpenGLControl)?.PrintGrid(gr, rect, viewport);
        }

        private static void PrintEntities(Graphics gr, Rectangle marginBounds, IScalePrintViewport viewport, IEntityOwner entityOwner, float pixelPerM)
        {
            (entityOwner as IScalePrint)?.PrintRender(gr, marginBounds, viewport, pixelPerM);
        }
    }
}
