/*
 * Draws one ring onto a print rectangle, in layers painted in order: a white background, an
 * optional red outline, an ID box at the top right and a scale bar. Then come blast entities
 * clipped to the view, and finally the ring's holes. While the holes draw, the owning blast's
 * ShowCurrentRingOnly and FocussedRing are cleared and then put back, so each hole draws
 * unaffected by the blast's focus settings. GetBestScaleDimensions picks a round bar length that
 * fits the page width.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Galmevo.EVLibrary;
using Galmevo.EVLibrary.Classes;
using Galmevo.EVLibrary.Entities;
using Galmevo.SPUground.Classes;
using Galmevo.SPUground.Entities;
using QuateLio;

namespace Galmevo.SPUground.Printing {
    public class RingPrintViewOwner : IScalePrint {
        /// <summary>
        /// Set once in the constructor; every draw step reads this ring and, through Owner, its
        /// blast.
        /// </summary>
        private readonly SPUGBasePlane _CurrentRing;
        
        public bool DrawRingExtents { get; set; } = false;
        public bool DrawAllEntities { get; set; } = false;
        public bool DrawBoosters { get; set; } = false;
        public bool DrawScale { get; set; } = false;
        public bool DrawRingID { get; set; } = true;

        public RingPrintViewOwner(SPUGBasePlane currentRing) { _CurrentRing = currentRing; }

        public void PrintRender(Graphics gr, Rectangle rect, IScalePrintViewport viewport, float screenPrint) {
            gr.FillRectangle(Brushes.White, rect);

            // The outline is drawn only when the polygon has points, since DrawPolygon cannot draw
            // an empty array.
            if(_CurrentRing.BoundingPolygon.Count > 0 && DrawRingExtents) {
                gr.DrawPolygon(Pens.Red, _CurrentRing.BoundingPolygon.Select(x => (PointF) viewport.WorldToRect(x, rect)).ToArray());
            }

            if(!string.IsNullOrEmpty(_CurrentRing.ID) && DrawRingID) {
                using (Font f = new Font("Tahoma", 14, FontStyle.Bold)) {
                    SizeF s = gr.MeasureString(_CurrentRing.ID, f);
                    // Right-aligned: the text's measured width is taken off rect.Right, and a box
                    // the size of the text is drawn around it.
                    PointF p = new PointF(rect.Right - s.Width, rect.Top);
                    gr.DrawRectangle(Pens.Black, Rectangle.Truncate(new RectangleF(p, s)));
                    gr.DrawString(_CurrentRing.ID, f, Brushes.Black, p);
                }
            }

            if(DrawScale) {
                // Moves the centre of mass into the ring's frame and steps one unit each side
                // along local X. Those points are mapped back to world and then to page pixels.
                // Half their pixel distance is the pixels per unit; for example, points 200 px
                // apart give w = 100.
                T3DTransform q = _CurrentRing.GetTransform();
                T3DVector centre = q.Transform(_CurrentRing.CentreOfMass);
                T3DVector r1 = q.Invert(centre - new T3DVector(1.0, 0, 0)),
                          r2 = q.Invert(centre + new T3DVector(1.0, 0, 0));
                Point p1 = viewport.WorldToRect(r1, rect),
                      p2 = viewport.WorldToRect(r2, rect);
                double w = Math.Sqrt(Math.Pow(p2.X - p1.X, 2) + Math.Pow(p2.Y - p1.Y, 2)) / 2.0;

                GetBestScaleDimensions(w, rect, out string lineLengthLabel, out int LINE_LENGTH);

                // The bar starts 50 px in from the left and 50 px up from the bottom.
                // scaleBarLength is the bar's end X coordinate, not a length.
                int vertLineX = rect.Left + 50,
                    scaleBar = rect.Bottom - 50,
                    scaleBarLength = vertLineX + LINE_LENGTH,
                    markupAmount = 5;
                // The label is centred on the bar's midpoint, and Far line alignment puts its
                // bottom on the bar so it sits above the line.
                using (Font f = new Font("Tahoma", 9.0f, FontStyle.Bold))
                    gr.DrawString($"Scale: {lineLengthLabel} {UnitsMgr.UnitStr(UnitType.Distance)}", f, Brushes.Black, (vertLineX + scaleBarLength) / 2, scaleBar, new StringFormat() { Alignment = StringAlignment.Center, LineAlignment = StringAlignment.Far });
                gr.DrawLine(Pens.Black, vertLineX, scaleBar, scaleBarLength, scaleBar);
                // End ticks reach markupAmount (5 px) above and below the bar.
                gr.DrawLine(Pens.Black, vertLineX, scaleBar - markupAmount, vertLineX, scaleBar + markupAmount);
                gr.DrawLine(Pens.Black, scaleBarLength, scaleBar - markupAmount, scaleBarLength, scaleBar + markupAmount);
            }

            if(_CurrentRing.Owner is SPUGBlast blast && DrawAllEntities) {
                T3DTransform xfm = _CurrentRing.GetTransform();
                if(Debugger.IsAttached) {
                    Clipboard.SetText(xfm.ToString());
                }
                // The clip planes come from the viewport's near and far values and are tested in
                // the ring's frame, so entity points are moved through xfm first.
                ZClippingPlanes zClippingPlanes = new ZClippingPlanes(viewport.NearClip, viewport.FarClip);
                foreach(BaseEntity ent in blast.Entities().OfType<BaseEntity>().Where(x => x.IsVisible())) {
                    // Fill-layer polygons are filled at alpha 32 only when every vertex lies
                    // within the Z range; one vertex outside skips the whole fill.
                    if(ent is PolylineClass pl && pl.Layer.InFillPolygons && pl.PolylineType == PolylineClassType.Polygon) {
                        if(zClippingPlanes.AllWithin(pl.CoordsList.Select(x => xfm.Transform(x)))) {
                            using (Brush brush = new SolidBrush(Color.FromArgb(32, ent.DrawingColor)))
                                gr.FillPolygon(brush, pl.CoordsList.Select(x => (PointF) viewport.WorldToRect(x, rect)).ToArray());
                        }
                    } else if(ent is EVConnectedMesh mesh) {
                        // Meshes are cut by the ring's plane, and the cut segments are drawn 5 px
                        // wide and clipped to the rectangle; a null result draws nothing.
                        List<SimpleLineSegment> lineSegs = mesh.GetPlaneIntercept(_CurrentRing.BoundingPlane);
                        if(lineSegs != null) {
                            using (Pen p = new Pen(ent.DrawingColor, 5f)) {
                                foreach(SimpleLineSegment seg in lineSegs) {
                                    Point p1 = viewport.WorldToRect(seg.Start, rect),
                                          p2 = viewport.WorldToRect(seg.End, rect);
                                    if(CohenSutherland.CohenSutherlandLineClip(rect, p1, p2, out PointF p3, out PointF p4, out CohenSutherland.Region r)) {
                                        gr.DrawLine(p, p3, p4);
                                    }
                                }
                            }
                        }
                    } else {
                        using (Pen p = new Pen(viewport.UseLayerColor ? ent.Layer.LayerColor : ent.DrawingColor)) {
                            foreach (SimpleLineSegment seg in ent.GetLineSegments()) {
                                // Other entities are clipped in Z in the ring's frame, moved back
                                // to world for mapping, and then clipped in 2D with
                                // Cohen–Sutherland, so only segments inside both are drawn.
                                if(zClippingPlanes.ClipLine(xfm.Transform(seg.Start), xfm.Transform(seg.End), out T3DVector xfmStart, out T3DVector xfmEnd)) {
                                    Point p1 = viewport.WorldToRect(xfm.Invert(xfmStart), rect),
                                          p2 = viewport.WorldToRect(xfm.Invert(xfmEnd), rect);
                                    if(CohenSutherland.CohenSutherlandLineClip(rect, p1, p2, out PointF p3, out PointF p4, out CohenSutherland.Region r)) {
                                        gr.DrawLine(p, p3, p4);
                                    }
                                }
                            }
                        }
                    }
                }
            }
            
            // Saves the blast's display state before clearing it for the hole pass; it is restored
            // after the loop.
            bool wasShownCurrentRingOnly = false;
            SPUGBasePlane wasFocussedRing = null;
            if(_CurrentRing.Owner is SPUGBlast b) {
                wasShownCurrentRingOnly = b.ShowCurrentRingOnly;
                b.ShowCurrentRingOnly = false;
                wasFocussedRing = b.FocussedRing;
                b.FocussedRing = null;
            }

            foreach(SPUGHole h in _CurrentRing.Holes) {
                h.PrintRender(gr, rect, viewport, screenPrint);
                // Boosters are drawn right after each hole, so they paint over that hole.
                if(DrawBoosters) {
                    h.PrintRenderBoosters(gr, rect, viewport, screenPrint);
                }
            }

            if(_CurrentRing.Owner is SPUGBlast b2) {
                b2.ShowCurrentRingOnly = wasShownCurrentRingOnly;
                b2.FocussedRing = wasFocussedRing;
            }
        }

        /// <summary>
        /// Starts at index 4 (1 m, or 5 ft) and steps the index so the bar ends up between
        /// rect.Width/10 and rect.Width/5 pixels. For example, with width 1000 and 50 px/m, 1 m
        /// gives 50 px, which is under 100, so it steps to 2 m: 100 px, label "2.0". If the index
        /// runs off either end, it returns the last values set. The loop stops after ten passes.
        /// </summary>
        private void GetBestScaleDimensions(double pixelsPerMetre, Rectangle rect, out string lineLengthLabel, out int LINE_LENGTH) {
            if(UnitsMgr.IsMetric) {
                double[] scaleDimArrayMetres = { 0.1, 0.2, 0.3, 0.5, 1, 2, 3, 5, 10, 20 };
                int ptr = 4, loops = 0;
                double dim = scaleDimArrayMetres[ptr];
                lineLengthLabel = dim.ToString("F1");
                LINE_LENGTH = (int) (pixelsPerMetre * dim);
                while(true) {
                    bool bGoodEnough = true;
                    if(LINE_LENGTH < rect.Width / 10) {
                        ptr++;
                        if(ptr > scaleDimArrayMetres.Length - 1)
                            return;
                        bGoodEnough = false;
                    }
                    if(LINE_LENGTH > rect.Width / 5) {
                        ptr--;
                        if(ptr < 0)
                            return;
                        bGoodEnough = false;
                    }
                    if(!bGoodEnough) {
                        dim = scaleDimArrayMetres[ptr];
                        lineLengthLabel = dim.ToString("F1");
                        LINE_LENGTH = (int) (pixelsPerMetre * dim);
                    }
                    loops++;
                    if(bGoodEnough || loops >= 10)
                        break;
                }
            } else {
                // American, so use feet instead...
                double[] scaleDimArrayFeet = { 0.5, 1, 2, 3, 5, 10, 20, 30, 50, 100, 200 };
                int ptr = 4, loops = 0;
                double dim = scaleDimArrayFeet[ptr];
                lineLengthLabel = dim.ToString("F1");
                // The feet branch scales the per-metre pixel rate through UnitsMgr.ConvertExternal
                // and then repeats the same search over feet steps.
                double pixelsPerFoot = UnitsMgr.ConvertExternal(pixelsPerMetre, UnitType.Distance);
                LINE_LENGTH = (int) (pixelsPerFoot * dim);
                while(true) {
                    bool bGoodEnough = true;
                    if(LINE_LENGTH < rect.Width / 10) {
                        ptr++;
                        if(ptr > scaleDimArrayFeet.Length - 1)
                            return;
                        bGoodEnough = false;
                    }
                    if(LINE_LENGTH > rect.Width / 5) {
                        ptr--;
                        if(ptr < 0)
                            return;
                        bGoodEnough = false;
                    }
                    if(!bGoodEnough) {
                        dim = scaleDimArrayFeet[ptr];
                        lineLengthLabel = dim.ToString("F1");
                        LINE_LENGTH = (int) (pixelsPerFoot * dim);
                    }
                    loops++;
                    if(bGoodEnough || loops >= 10)
                        break;
                }
            }
        }

    }
}
