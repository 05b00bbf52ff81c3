/*
 * Spreads each charge's explosive weight over a 2D grid laid across a ring, then smooths it by
 * repeated relaxation passes to give a powder-factor map. The constructor builds everything in a
 * fixed order. It makes a convex hull of the buffered charge segments, fits grid bounds around the
 * holes and the hull, creates the cells, sets per-charge weights already divided by cell area,
 * walks each charge through the cells it crosses, and then unlocks the cells inside the hull.
 * Callers then run RelaxedCalculation repeatedly and read snapshots through GetGridData. The
 * static helpers scale cell values or contour them through a Delaunay surface.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Galmevo.CommonDesign;
using Galmevo.EVLibrary;
using Galmevo.EVLibrary.Classes;
using Galmevo.SPUground.Classes;
using Galmevo.SPUground.Entities;
using QuateLio;
using static Galmevo.EVLibrary.T3DVector;
using Galmevo.EVLibrary.Clipper;

namespace Galmevo.SPUground.Calculations
{
    public class SPUPowderFactorCalcRelaxed
    {
        /// <summary>
        /// The buffer distance around each charge segment is this value times the hole's Diameter
        /// divided by 1000, so a Diameter of 89 gives 15 × 0.089 = 1.335.
        /// </summary>
        public static readonly double DIAMETER_MULTIPLIER = 15;

        private readonly SPUGRingClass _Ring;
        /// <summary>
        /// Holds one convex hull of all buffered charges; it widens the grid bounds and decides
        /// which cells are unlocked.
        /// </summary>
        private List<EVPolyline> _ChargeZonePolygons;

        /// <summary>
        /// Bounds of the grid in the ring's transformed frame; cell indices are measured from its
        /// MinX and MinY.
        /// </summary>
        private readonly T3DRectPrism _Extents = new T3DRectPrism();

        private readonly List<Charge> _Charges = new List<Charge>();

        /// <summary>
        /// Indexed [ix, iy] with ix along X and iy along Y; _xStep and _yStep are the cell sizes,
        /// and they must exist before any charge weight is computed.
        /// </summary>
        private Cell[,] _Cells;
        private double _xStep;
        private double _yStep;

        /// <summary>
        /// Number of cells along the longer side of the extents; the constructor always replaces
        /// the initializer with its argument.
        /// </summary>
        public readonly int _GridDimension = 100;

        /// <summary>
        /// The call order matters: SetRingExtents reads the hull made by GetChargeExtents,
        /// CreateCharges builds the cells whose steps ValueFunction divides by, AllocateCharges
        /// walks those cells, and LockCells needs both the cells and the hull.
        /// </summary>
        public SPUPowderFactorCalcRelaxed(SPUGRingClass ring, int gridDimension)
        {
            _Ring = ring;
            _GridDimension = gridDimension;

            GetChargeExtents();

            SetRingExtents();

            CreateCharges();
            AllocateCharges();

            LockCells();
        }

        public T3DRectPrism Extents => _Extents;

        /// <summary>
        /// Returns a copy of the cell values, so a caller can keep it while later passes go on
        /// changing the cells.
        /// </summary>
        public double[,] GetGridData()
        {
            var temp = new double[_Cells.GetLength(0), _Cells.GetLength(1)];
            for (var ix = 0; ix < _Cells.GetLength(0); ix++)
            {
                for (var iy = 0; iy < _Cells.GetLength(1); iy++)
                {
                    temp[ix, iy] = _Cells[ix, iy]._Value;
                }
            }

            return temp;
        }

        private void SetRingExtents()
        {
            _Extents.Clear();
            // The charge list is emptied here, before CreateCharges fills it.
            _Charges.Clear();

            if (_Ring == null)
            {
                return;
            }

            var t3DTransform = _Ring.GetTransform();
            _Extents.Include(_Ring.Holes.Select(x => t3DTransform.Transform(x.Coords)));
            _Extents.Include(_Ring.Holes.Select(x => t3DTransform.Transform(x.ToePt)));
            // The hull is included so that buffered charges reaching past the collars and toes
            // still fall inside the grid.
            _Extents.Include(_ChargeZonePolygons.SelectMany(x => x.CoordsList));
            var length = Math.Max(_Extents.XExtent, _Extents.YExtent);
            // An extent under 0.2 on one axis is widened using 40% of the longer one, so the grid
            // never collapses to a sliver; for extents of 30 by 0.1, InflateY is called with 30 ×
            // 0.4 = 12.
            if (_Extents.XExtent < 0.2)
            {
                _Extents.InflateX(length * 0.4);
            }
            if (_Extents.YExtent < 0.2)
            {
                _Extents.InflateY(length * 0.4);
            }

            // This final margin keeps every charge end inside the grid, so the cell walk in
            // AllocateCharges starts on a valid index.
            _Extents.Inflate(1.0);
        }

        private void GetChargeExtents()
        {
            var list = new List<EVPolyline>();
            var t3DTransform = _Ring.GetTransform();
            foreach (var item in _Ring.Holes)
            {
                foreach (ChargeInfo charge in item.Charges)
                {
                    // Both depths along the hole are mapped through the ring transform, giving the
                    // charge as a segment in the grid frame.
                    var pointDownHole = t3DTransform.Transform(item.GetPointDownHole(charge.StartDepth));
                    var pointDownHole2 = t3DTransform.Transform(item.GetPointDownHole(charge.EndDepth));
                    // Each segment is offset as an open polyline, giving a band around it whose
                    // distance comes from DIAMETER_MULTIPLIER and the hole diameter.
                    list.AddRange(Clipper2Interface.OffsetPolyline(new EVPolyline(closed: false, new[]
                    {
                        pointDownHole,
                        pointDownHole2
                    }.ToList()), DIAMETER_MULTIPLIER * item.Diameter / 1000.0));
                }
            }

            // All band points are merged into one 2D convex hull, so the gaps between separate
            // charges are inside the zone too.
            _ChargeZonePolygons = new List<EVPolyline>
            {
                EV2DConvexHull.Get2DConvexHull(list.SelectMany(x => x.CoordsList))
            };
        }

        private void CreateCharges()
        {
            // Cells come first because ValueFunction needs _xStep and _yStep.
            CreateCells(_GridDimension);

            var t3DTransform = _Ring.GetTransform();
            foreach (var item in _Ring.Holes)
            {
                foreach (ChargeInfo charge in item.Charges)
                {
                    // ExplWeight is stored as weight per cell area, not as raw weight.
                    _Charges.Add(new Charge
                    {
                        HoleID = item.HoleID,
                        Top = t3DTransform.Transform(item.GetPointDownHole(charge.StartDepth)),
                        Bottom = t3DTransform.Transform(item.GetPointDownHole(charge.EndDepth)),
                        ExplWeight = ValueFunction(charge.ExplWeight),
                        Diameter = item.Diameter,
                    });
                }
            }
        }

        /// <summary>
        /// Turns a weight into a density per cell; with 0.5 by 0.5 cells, a weight of 25 becomes 25
        /// / 0.25 = 100.
        /// </summary>
        private double ValueFunction(double weight)
        {
            return weight / (_xStep * _yStep);
        }

        private void CreateCells(int dimension)
        {
            int nix, niy;
            // The longer side gets dimension cells, and the shorter side is rounded up so the
            // steps stay near square. Extents of 50 by 21 with dimension 100 give 100 by ceil(42)
            // = 42 cells of 0.5 by 0.5. Equal extents take the else branch.
            if (_Extents.XExtent > _Extents.YExtent)
            {
                nix = dimension;
                niy = (int)Math.Ceiling(dimension * _Extents.YExtent / _Extents.XExtent);
            }
            else
            {
                nix = (int)Math.Ceiling(dimension * _Extents.XExtent / _Extents.YExtent);
                niy = dimension;
            }

            _xStep = _Extents.XExtent / nix;
            _yStep = _Extents.YExtent / niy;

            _Cells = new Cell[nix, niy];

            for (var ix = 0; ix < nix; ix++)
            {
                for (var iy = 0; iy < niy; iy++)
                {
                    _Cells[ix, iy] = CreateCell(ix, iy, _Extents, _xStep, _yStep);
                }
            }
        }

        /// <summary>
        /// Cell bounds are the extents' minimum plus index times step, so neighbouring cells share
        /// edges; the midpoint has Z 0, and every cell starts locked with value 0.
        /// </summary>
        private Cell CreateCell(int ix, int iy, T3DRectPrism _Extents, double xStep, double yStep)
        {
            var minX = _Extents.MinX + ix * xStep;
            var maxX = _Extents.MinX + (ix + 1) * xStep;
            var minY = _Extents.MinY + iy * yStep;
            var maxY = _Extents.MinY + (iy + 1) * yStep;
            return new Cell(new RectangleF((float)minX, (float)minY, (float)(maxX - minX), (float)(maxY - minY)),
                new T3DVector((minX + maxX) / 2.0, (minY + maxY) / 2.0, 0.0))
            {
                _Value = 0.0,
                _IsLocked = true
            };
        }

        private void AllocateCharges()
        {
            var blastHeader = (_Ring.Owner as SPUGBlast).BlastHeader;
            var p = default(PointF);
            var p2 = default(PointF);
            var out1 = default(CohenSutherland.Region);
            foreach (Charge charge in _Charges)
            {
                // The walk starts in the cell holding the charge top, found by flooring the offset
                // from the grid minimum divided by the step.
                var ix = (int)Math.Floor((charge.Top.X - _Extents.MinX) / _xStep);
                var iy = (int)Math.Floor((charge.Top.Y - _Extents.MinY) / _yStep);
                var point = new PointF((float)charge.Top.X, (float)charge.Top.Y);
                var point2 = new PointF((float)charge.Bottom.X, (float)charge.Bottom.Y);
                var walking = true;
                while (walking)
                {
                    // Each pass clips the remaining segment to the current cell, and the returned
                    // region picks the next cell to step into.
                    if (CohenSutherland.CohenSutherlandLineClip(_Cells[ix, iy].Rectangle, point, point2, out p,
                            out p2, out out1))
                    {
                        double clipLength;
                        switch (out1)
                        {
                            case CohenSutherland.Region.CENTER:
                                clipLength = Math.Sqrt(Math.Pow(p.X - p2.X, 2.0) + Math.Pow(p.Y - p2.Y, 2.0));
                                // Each cell gets the share of the charge density equal to its part
                                // of the 2D length; a clip of 1.0 on a charge of 4.0 adds a
                                // quarter.
                                _Cells[ix, iy]._Value += charge.ExplWeight * clipLength / charge.Length2D;
                                walking = false;
                                break;
                            case CohenSutherland.Region.LEFT:
                                clipLength = Math.Sqrt(Math.Pow(p.X - p2.X, 2.0) + Math.Pow(p.Y - p2.Y, 2.0));
                                _Cells[ix, iy]._Value += charge.ExplWeight * clipLength / charge.Length2D;
                                ix--;
                                break;
                            case CohenSutherland.Region.RIGHT:
                                clipLength = Math.Sqrt(Math.Pow(p.X - p2.X, 2.0) + Math.Pow(p.Y - p2.Y, 2.0));
                                _Cells[ix, iy]._Value += charge.ExplWeight * clipLength / charge.Length2D;
                                ix++;
                                break;
                            // BOTTOM steps to iy + 1 and TOP to iy - 1, matching RectangleF, whose
                            // Bottom is the larger-Y edge.
                            case CohenSutherland.Region.BOTTOM:
                                clipLength = Math.Sqrt(Math.Pow(p.X - p2.X, 2.0) + Math.Pow(p.Y - p2.Y, 2.0));
                                _Cells[ix, iy]._Value += charge.ExplWeight * clipLength / charge.Length2D;
                                iy++;
                                break;
                            case CohenSutherland.Region.TOP:
                                clipLength = Math.Sqrt(Math.Pow(p.X - p2.X, 2.0) + Math.Pow(p.Y - p2.Y, 2.0));
                                _Cells[ix, iy]._Value += charge.ExplWeight * clipLength / charge.Length2D;
                                iy--;
                                break;
                        }

                        point = p;
                        // Once the current cell holds the charge bottom, the piece from p2 to the
                        // bottom is credited and the walk ends.
                        if (_Cells[ix, iy].Rectangle.Contains(point2))
                        {
                            clipLength = Math.Sqrt(Math.Pow(p2.X - point2.X, 2.0) + Math.Pow(p2.Y - point2.Y, 2.0));
                            _Cells[ix, iy]._Value += charge.ExplWeight * clipLength / charge.Length2D;
                            walking = false;
                        }
                    }
                    else
                    {
                        // A clip that misses the current cell ends the walk for this charge.
                        walking = false;
                    }
                }
            }

            // ValueFunction has already divided by the cell area, so the values are not scaled
            // by the area again here.
        }

        /// <summary>
        /// Unlocks each cell whose midpoint lies inside the hull. Cells outside stay locked, so
        /// RelaxedCalculation never changes them and they keep any weight AllocateCharges gave
        /// them.
        /// </summary>
        private void LockCells()
        {
            var lastI = _Cells.GetUpperBound(0);
            var lastJ = _Cells.GetUpperBound(1);
            for (var i = _Cells.GetLowerBound(0); i <= lastI; i++)
            {
                for (var j = _Cells.GetLowerBound(1); j <= lastJ; j++)
                {
                    var cell = _Cells[i, j];
                    var midPt = cell.MidPt;
                    if (_ChargeZonePolygons.Any(x => EVGeometricAlgor.Is2DPtInside(x.CoordsList, midPt)))
                    {
                        cell._IsLocked = false;
                    }
                }
            }
        }


        /// <summary>
        /// One smoothing pass in which each unlocked cell passes value to its lower unlocked
        /// neighbours. All reads come from the cells and all writes go to temp, which is committed
        /// at the end, so the scan order does not change the result. maxDelta is the largest single
        /// transfer, which callers use to judge convergence.
        /// </summary>
        public void RelaxedCalculation(out double maxDelta)
        {
            var temp = new double[_Cells.GetLength(0), _Cells.GetLength(1)];
            for (var ix = 0; ix < _Cells.GetLength(0); ix++)
            {
                for (var iy = 0; iy < _Cells.GetLength(1); iy++)
                {
                    temp[ix, iy] = _Cells[ix, iy]._Value;
                }
            }

            maxDelta = 0;

            for (var ix = 0; ix < _Cells.GetLength(0); ix++)
            {
                for (var iy = 0; iy < _Cells.GetLength(1); iy++)
                {
                    if (!_Cells[ix, iy]._IsLocked)
                    {
                        var startValue = _Cells[ix, iy]._Value;

                        var below =
                            GetUnlockedNeighbours(_Cells, ix, iy)
                                .Count(x => startValue > x._Value);
                        // A cell that is a local minimum among its unlocked neighbours gives
                        // nothing away.
                        if (below == 0)
                        {
                            continue;
                        }

                        var nextValue = GetUnlockedNeighbours(_Cells, ix, iy)
                            .Where(x => startValue > x._Value)
                            .Max(x => x._Value);

                        // The transfer is 10% of the gap to the highest lower neighbour, and each
                        // lower neighbour gets that same amount. With value 10 and unlocked
                        // neighbours of 8, 6 and 12, delta is 0.2, so the cell loses 0.4 and the
                        // cells at 8 and 6 gain 0.2 each.
                        var delta = (startValue - nextValue) * 0.1;

                        maxDelta = Math.Max(maxDelta, delta);

                        for (var nix = ix - 1; nix <= ix + 1; nix++)
                        {
                            if (nix >= 0 && nix < _Cells.GetLength(0))
                            {
                                for (var niy = iy - 1; niy <= iy + 1; niy++)
                                {
                                    if (niy >= 0 && niy < _Cells.GetLength(1))
                                    {
                                        if ((nix == ix) && (niy == iy))
                                        {
                                            continue;
                                        }

                                        // This is the same test as the count above, so exactly the
                                        // counted neighbours are paid; each pay is -delta and
                                        // +delta, so the total over unlocked cells does not
                                        // change.
                                        if (!_Cells[nix, niy]._IsLocked &&
                                            _Cells[nix, niy]._Value < startValue)
                                        {
                                            temp[ix, iy] -= delta;
                                            temp[nix, niy] += delta;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }

            for (var ix = 0; ix < _Cells.GetLength(0); ix++)
            {
                for (var iy = 0; iy < _Cells.GetLength(1); iy++)
                {
                    _Cells[ix, iy]._Value = temp[ix, iy];
                }
            }
        }

        private IEnumerable<Cell> GetUnlockedNeighbours(Cell[,] cells, int ix, int iy)
        {
            var result = GetNeighbours(cells, ix, iy).Where(x => !x._IsLocked);
            return result;
        }

        /// <summary>
        /// Yields the up to eight in-bounds cells around (ix, iy), leaving out the centre; it is
        /// lazy, so each enumeration reads the current values.
        /// </summary>
        private IEnumerable<Cell> GetNeighbours(Cell[,] cells, int ix, int iy)
        {
            bool V(int ixx, int iyy) => ixx >= 0 && ixx < cells.GetLength(0) && iyy >= 0 && iyy < cells.GetLength(1);

            if (V(ix - 1, iy - 1))
            {
                yield return cells[ix - 1, iy - 1];
            }

            if (V(ix, iy - 1))
            {
                yield return cells[ix, iy - 1];
            }

            if (V(ix + 1, iy - 1))
            {
                yield return cells[ix + 1, iy - 1];
            }

            if (V(ix - 1, iy))
            {
                yield return cells[ix - 1, iy];
            }

            if (V(ix + 1, iy))
            {
                yield return cells[ix + 1, iy];
            }

            if (V(ix - 1, iy + 1))
            {
                yield return cells[ix - 1, iy + 1];
            }

            if (V(ix, iy + 1))
            {
                yield return cells[ix, iy + 1];
            }

            if (V(ix + 1, iy + 1))
            {
                yield return cells[ix + 1, iy + 1];
            }
        }

        /// <summary>
        /// Multiplies every cell, locked or not, by oldBurden / ringBurden, so burdens of 3 and 4
        /// give a factor of 0.75. A zero in either burden leaves the cells unchanged.
        /// </summary>
        internal static void ScalePowderFactor(Cell[,] cells, double oldBurden, double ringBurden)
        {
            if (oldBurden == 0 || ringBurden == 0)
            {
                return;
            }

            for (var ix = 0; ix < cells.GetLength(0); ix++)
            {
                for (var iy = 0; iy < cells.GetLength(1); iy++)
                {
                    cells[ix, iy]._Value = cells[ix, iy]._Value * (oldBurden / ringBurden);
                }
            }
        }

        /// <summary>
        /// Builds a surface with one vertex per cell at its midpoint and the cell value as Z, so
        /// contours of the surface follow the grid values.
        /// </summary>
        private static EVDelaunay GetDelaunay(Cell[,] cells)
        {
            var tList = new List<T3DVector>();
            for (var ix = 0; ix < cells.GetLength(0); ix++)
            {
                for (var iy = 0; iy < cells.GetLength(1); iy++)
                {
                    var cell = cells[ix, iy];

                    tList.Add(cell.GetMidPt(cell._Value));
                }
            }

            return new EVDelaunay(tList, true);
        }

        /// <summary>
        /// Scans the cells for the value range, lets Utilities.ScaleData derive a start, step and
        /// count of levels, and contours the Delaunay surface from start to start + count × step.
        /// </summary>
        private static List<ContourLevel> CalculateContours(Cell[,] cells, T3DTransform transform, double defaultZ)
        {
            var minValue = double.MaxValue;
            var maxValue = double.MinValue;
            for (var i = 0; i < cells.GetLength(0); i++)
            {
                for (var j = 0; j < cells.GetLength(1); j++)
                {
                    minValue = Math.Min(minValue, cells[i, j]._Value);
                    maxValue = Math.Max(maxValue, cells[i, j]._Value);
                }
            }

            Utilities.ScaleData(minValue, maxValue, 10, out var start, out var step, out var count, out _);
            var contours = GetDelaunay(cells);
            var list = contours.CalcContours(start, start + count * step, step, out _);
            foreach (var item in list)
            {
                foreach (var line in item._Lines)
                {
                    foreach (var coord in line.Line)
                    {
                        // Each contour point is set to defaultZ and then mapped through the
                        // inverse of transform, taking it out of the grid frame.
                        coord.Z = defaultZ;
                        transform.ApplyInversion(coord);
                    }
                }
            }

            return list;
        }

        /// <summary>
        /// Rectangle and midpoint are fixed when the cell is created; _Value and _IsLocked are
        /// public fields that the calculator reads and writes directly.
        /// </summary>
        internal class Cell
        {
            private readonly RectangleF _Rectangle;
            private readonly T3DVector _MidPt;
            public double _Value;
            public bool _IsLocked;

            public Cell(RectangleF rectangle, T3DVector midPt)
            {
                _Rectangle = rectangle;
                _MidPt = midPt;
            }

            public RectangleF Rectangle => _Rectangle;
            public T3DVector MidPt => _MidPt;
            public T3DVector GetMidPt(double z)
            {
                return new T3DVector(_MidPt.X, _MidPt.Y, z);
            }
        }

        /// <summary>
        /// Top and Bottom are already in the grid frame, and ExplWeight is a per-area density;
        /// Length2D ignores Z, so the weight is shared out by plan length.
        /// </summary>
        private class Charge
        {
            public string HoleID;
            public T3DVector Top;
            public T3DVector Bottom;
            public double ExplWeight;
            public double Diameter;
            public double Length2D => Distance2D(Top, Bottom);

            public T3DVector PointAlong(double disp)
            {
                return T3DVector.FindIntermediateAtStep(Top, Bottom, disp);
            }
        }
    }
}
