/*
 * Feeds a ring drawing into a DevExpress print link. For the "Detail" area only, it draws the ring
 * through the caller's callback onto a bitmap the size of the client page, then puts that bitmap
 * on the page. The other areas and the Initialize and Finalize hooks add nothing.
 */
using System;
using System.Drawing;
using DevExpress.Drawing;
using DevExpress.XtraPrinting;
using Galmevo.SPUground.Entities;

namespace Galmevo.SPUground.Printing {
    public class RingViewComponentLink : IBasePrintable {
        public delegate void CreateRingDetailCallback(Graphics gr, RectangleF rect, SPUGBasePlane ring);

        private readonly SPUGBasePlane _Ring;
        private readonly CreateRingDetailCallback _CreateDetail;

        public RingViewComponentLink(CreateRingDetailCallback createDetail, SPUGBasePlane ring) { 
            _CreateDetail = createDetail;
            _Ring = ring;
        }
        #region IBasePrintable Members

        public bool CreatesIntersectedBricks { get { return false; } }

        public void CreateArea(string areaName, BrickGraphics brickGraphics) {
            if(areaName == "Detail")
                CreateDetail(brickGraphics);
        }

        public void Finalize(PrintingSystemBase ps, LinkBase link) { }

        public void Initialize(PrintingSystemBase ps, LinkBase link) { }

        #endregion
        void CreateDetail(BrickGraphics gr) {
            // Pixel units make ClientPageSize a pixel count, so the bitmap matches the page area
            // one to one.
            gr.PageUnit = DXGraphicsUnit.Pixel;
            RectangleF rect = new RectangleF(new PointF(), gr.ClientPageSize);
            Bitmap b = new Bitmap(Convert.ToInt32(gr.ClientPageSize.Width), Convert.ToInt32(gr.ClientPageSize.Height));
            using (Graphics g = Graphics.FromImage(b)) {
                g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
                g.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAlias;
                // With no callback set, the empty bitmap is still drawn over a white background.
                _CreateDetail?.Invoke(g, rect, _Ring);
            }
            gr.DrawImage(b, rect, BorderSide.None, Color.White);
        }
    }
}
