/*
 * Builds a plan-view powder factor map for one ring of holes. Assigning Ring rebuilds the extents,
 * the sample grid and a list of charge segments in the ring's transformed frame, and DoCalculation
 * or UpdateCalculation then fills values in one of three modes. Relaxed mode spreads charge weight
 * into the cells each plan trace crosses, then keeps moving value from higher cells to lower
 * neighbours. Fixed and Adaptive modes evaluate a distance-weighted sum per point. Values feed the
 * shared _MinZ/_MaxZ range that sets contour levels, and Fixed mode reads points built by SetRing,
 * so choose the mode before assigning the ring.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Galmevo.SPUground.Entities;
using Galmevo.EVLibrary;
using Galmevo.EVLibrary.Classes;
using QuateLio;

namespace Galmevo.SPUground.Calculations
{
    public class SPUPowderFactorCalculator
    {
        /// <summary>
        /// Plan-view bounding box of all collars and toes in the ring frame; it also sets the cell
        /// and point grids.
        /// </summary>
        private readonly T3DRectPrism _Extents = new T3DRectPrism();
        private SPUGRingClass _Ring;
        private readonly List<Charge> _Charges = new List<Charge>();
        /// <summary>
        /// Relaxed is the starting mode, so SetRing builds cells rather than fixed points until the
        /// mode is changed.
        /// </summary>
        private CalculationStyle _CalculationMode = CalculationStyle.Relaxed;
        private AdaptiveGrid _Mesh;
        private bool _CalcContours = false;
        private List<ContourLevel> _Contours = new List<ContourLevel>();
        /// <summary>
        /// Number of cells or points along the shorter side of the extents; the longer side gets
        /// proportionally more.
        /// </summary>
        private int GRID_DIMENSION = 60;

        private Cell[,] _Cells;
        private T3DVector[,] _FixedPoints;
        private double _xStep;
        private double _yStep;
        /// <summary>
        /// Running range of every value produced by GetValue, GetValueBruteForce,
        /// RelaxedCalculation or ScalePowderFactor; CalculateContours takes its levels from this
        /// range.
        /// </summary>
        private double _MinZ = double.MaxValue, _MaxZ = double.MinValue;
        /// <summary>
        /// Used as a divisor of the extents' range in Adaptive mode, so a larger value gives a
        /// smaller point spacing.
        /// </summary>
        private double _MinimumDistance = 10;

        /// <summary>
        /// Optional callback raised during Relaxed runs so a view can redraw partial results.
        /// </summary>
        private readonly EventHandler _ScreenRefresh;

        /// <summary>
        /// Sampling step and capture radius used only by GetValueBruteForce.
        /// </summary>
        private readonly double step_along_charge = 0.1;
        private readonly double plateau_radius = 1.5;
        /// <summary>
        /// Exponent applied to the closest-approach distance in GetValue; larger values make the
        /// field fall off faster.
        /// </summary>
        public double attenuation_parameter = 0.2;

        /// <summary>
        /// One rectangular grid cell with its bounds and accumulated value.
        /// </summary>
        private class Cell : ICloneable
        {
            public double _xMin;
            public double _xMax;
            public double _yMin;
            public double _yMax;
            public double _Value;

            /// <summary>
            /// Float rectangle handed to the line clipper and to the end-point containment test in
            /// AllocateCharges.
            /// </summary>
            public RectangleF Rectangle
            {
                get
                {
                    return new RectangleF((float)_xMin, (float)_yMin, (float)(_xMax - _xMin), (float)(_yMax - _yMin));
                }
            }

            /// <summary>
            /// Copies bounds and value so RelaxedCalculation can write into a snapshot while still
            /// reading the old grid.
            /// </summary>
            public object Clone()
            {
                return new Cell() { _xMin = _xMin, _xMax = _xMax, _yMin = _yMin, _yMax = _yMax, _Value = _Value };
            }
        }

        /// <summary>
        /// One explosive column between two points in the ring frame; ExplWeight has already been
        /// passed through ValueFunction.
        /// </summary>
        private class Charge
        {
            public string HoleID;
            public T3DVector Top;
            public T3DVector Bottom;
            public double ExplWeight;

            /// <summary>
            /// Plan length only, so a charge whose top and bottom share X and Y has zero length.
            /// </summary>
            public double Length2D
            {
                get
                {
                    return T3DVector.Distance2D(Top, Bottom);
                }
            }

            /// <summary>
            /// Point along the charge at the given step from Top, as used by GetValueBruteForce.
            /// </summary>
            public T3DVector PointAlong(double disp)
            {
                return T3DVector.FindIntermediateAtStep(Top, Bottom, disp);
            }
        }

        /// <summary>
        /// The mesh evaluates points through GetValue, so it only produces useful values once
        /// charges exist.
        /// </summary>
        public SPUPowderFactorCalculator(EventHandler screenRefresh = null)
        {
            _ScreenRefresh = screenRefresh;
            if (_CalculationMode == CalculationStyle.Adaptive)
            {
                _Mesh = new AdaptiveGrid(GetValue);
            }
        }

        /// <summary>
        /// Setting the ring rebuilds extents, grid and charges through SetRing.
        /// </summary>
        public SPUGRingClass Ring
        {
            get { return _Ring; }
            set { SetRing(value); }
        }

        public List<ContourLevel> Contours
        {
            get { return _Contours; }
        }

        public double MinimumDistance
        {
            get { return _MinimumDistance; }
            set { _MinimumDistance = value; }
        }

        public CalculationStyle CalculationMode
        {
            get { return _CalculationMode; }
            set { SetCalculationMode(value); }
        }

        public bool CalcContours
        {
            get { return _CalcContours; }
            set { SetCalcContours(value); }
        }

        /// <summary>
        /// Returns the live instance; SetRing clears and refills it in place.
        /// </summary>
        public T3DRectPrism Extents
        {
            get
            {
                return _Extents;
            }
        }

        public enum CalculationStyle
        {
            Adaptive, Fixed, Relaxed
        }

        /// <summary>
        /// Only Adaptive uses dimension; Fixed and Relaxed return arrays sized by their own grids.
        /// </summary>
        public double[,] GetGridData(int dimension)
        {
            switch (_CalculationMode)
            {
                case CalculationStyle.Adaptive:
                    return GetGridDataAdaptive(dimension);
                case CalculationStyle.Fixed:
                    return GetGridDataFixed();
                case CalculationStyle.Relaxed:
                default:
                    return GetGridDataRelaxed();
            }
        }

        /// <summary>
        /// Contours are computed after the mode's calculation so they see its final values and
        /// range.
        /// </summary>
        public void DoCalculation()
        {
            switch (_CalculationMode)
            {
                case CalculationStyle.Adaptive:
                    DoCalculationAdaptive();
                    break;
                case CalculationStyle.Fixed:
                    DoCalculationFixed();
                    break;
                case CalculationStyle.Relaxed:
                    DoCalculationRelaxed();
                    break;
            }

            if (_CalcContours)
            {
                CalculateContours();
            }
        }

        /// <summary>
        /// Fixed has no incremental step, so there this call only refreshes contours when they are
        /// enabled.
        /// </summary>
        public void UpdateCalculation(double minDist)
        {
            switch (_CalculationMode)
            {
                case CalculationStyle.Adaptive:
                    UpdateCalculationAdaptive(minDist);
                    break;
                case CalculationStyle.Fixed:
                    UpdateCalculationFixed();
                    break;
                case CalculationStyle.Relaxed:
                    UpdateCalculationRelaxed(minDist);
                    break;
            }

            if (_CalcContours)
            {
                CalculateContours();
            }
        }

        /// <summary>
        /// Nothing is computed without a ring, holes or valid extents, leaving any earlier grid
        /// untouched.
        /// </summary>
        private void DoCalculationRelaxed()
        {
            if (_Ring == null || _Ring.Holes.Count == 0 || !_Extents.Valid)
            {
                return;
            }

            // Recreating cells resets every value to zero before the charges are spread again.
            CreateCells(GRID_DIMENSION);
            AllocateCharges();
            _ScreenRefresh?.Invoke(this, new EventArgs());

            int outer = 0;
            // Each pass returns true while some cell still moves more than 0.05, and the view is
            // refreshed every 50 passes.
            while (RelaxedCalculation())
            {
                outer++;
                if (outer % 50 == 0)
                {
                    _ScreenRefresh?.Invoke(this, new EventArgs());
                }
            }
        }

        /// <summary>
        /// Seeds the mesh with a coarse grid and keeps adding points until AddPoint refuses.
        /// </summary>
        private void DoCalculationAdaptive()
        {
            if (_Ring == null || _Ring.Holes.Count == 0 || !_Extents.Valid)
            {
                return;
            }

            // With the default divisor of 10, the minimum spacing is one tenth of the extents'
            // range.
            double minDist = _Extents.Range() / _MinimumDistance;
            _Mesh.Initialise(BaseGrid());

            do
            { }
            while (_Mesh.AddPoint(minDist));

            // Only when a debugger is attached, the mesh data is written next to the blast file
            // with a csv extension.
            if (System.Diagnostics.Debugger.IsAttached)
            {
                var blast = _Ring.Owner as Classes.SPUGBlast;
                if (blast != null && blast.FileName != string.Empty && System.IO.Directory.Exists(System.IO.Path.GetDirectoryName(blast.FileName)))
                {
                    System.IO.File.WriteAllText(System.IO.Path.ChangeExtension(blast.FileName, "csv"), _Mesh.DumpData());
                }
            }
        }

        /// <summary>
        /// Evaluates GetValue at every fixed point and stores the result as that point's Z.
        /// </summary>
        private void DoCalculationFixed()
        {
            if (_Ring == null || _Ring.Holes.Count == 0 || !_Extents.Valid)
            {
                return;
            }

            for (int ix = 0; ix < _FixedPoints.GetLength(0); ix++)
            {
                for (int iy = 0; iy < _FixedPoints.GetLength(1); iy++)
                {
                    T3DVector pt = _FixedPoints[ix, iy];
                    _FixedPoints[ix, iy].Z = GetValue(pt.X, pt.Y);
                }
            }
        }

        private void UpdateCalculationFixed()
        {
        }

        /// <summary>
        /// Runs one more smoothing pass; minDist plays no part in Relaxed mode.
        /// </summary>
        private void UpdateCalculationRelaxed(double minDist)
        {
            RelaxedCalculation();
        }

        private void UpdateCalculationAdaptive(double minDist)
        {
            do  // keep going until we can't place any more points
            { }
            while (_Mesh.AddPoint(minDist));
        }

        /// <summary>
        /// Switching to Adaptive replaces the mesh, discarding any points it held.
        /// </summary>
        private void SetCalculationMode(CalculationStyle value)
        {
            _CalculationMode = value;
            if (_CalculationMode == CalculationStyle.Adaptive)
            {
                _Mesh = new AdaptiveGrid(GetValue);
            }
        }

        private void SetCalcContours(bool value)
        {
            _CalcContours = value;
        }

        /// <summary>
        /// Copies cell values into a plain array with the same indexing as _Cells.
        /// </summary>
        private double[,] GetGridDataRelaxed()
        {
            double[,] values = new double[_Cells.GetLength(0), _Cells.GetLength(1)];

            for (int ix = 0; ix < _Cells.GetLength(0); ix++)
            {
                for (int iy = 0; iy < _Cells.GetLength(1); iy++)
                {
                    values[ix, iy] = _Cells[ix, iy]._Value;
                }
            }
            return values;
        }

        private double[,] GetGridDataFixed()
        {
            double[,] values = new double[_FixedPoints.GetLength(0), _FixedPoints.GetLength(1)];

            for (int ix = 0; ix < _FixedPoints.GetLength(0); ix++)
            {
                for (int iy = 0; iy < _FixedPoints.GetLength(1); iy++)
                {
                    values[ix, iy] = _FixedPoints[ix, iy].Z;
                }
            }

            return values;
        }

        /// <summary>
        /// Samples the mesh on a grid scaled like CreateCells, but the long side is truncated, not
        /// rounded up.
        /// </summary>
        private double[,] GetGridDataAdaptive(int dimension)
        {
            int xDimension = dimension;
            int yDimension = dimension;

            // Example: dimension 60, XExtent 120, YExtent 40 gives 180 by 60 samples, each step
            // about 0.667.
            if (_Extents.XExtent > _Extents.YExtent)
            {
                xDimension = (int)(yDimension * _Extents.XExtent / _Extents.YExtent);
            }
            else
            {
                yDimension = (int)(yDimension * _Extents.YExtent / _Extents.XExtent);
            }

            // Samples start at the minimum corner and stop one step short of the maximum.
            double xStep = _Extents.XExtent / xDimension;
            double yStep = _Extents.YExtent / yDimension;

            var result = new double[xDimension, yDimension];

            for (int ix = 0; ix < xDimension; ix++)
            {
                for (int iy = 0; iy < yDimension; iy++)
                {
                    result[ix, iy] = _Mesh.GetGridData(_Extents.MinX + ix * xStep, _Extents.MinY + iy * yStep);
                }
            }
            return result;
        }

        /// <summary>
        /// Builds the triangulation that contours are traced on, from whichever point set the
        /// current mode fills.
        /// </summary>
        private EVDelaunay GetDelaunay()
        {
            switch (_CalculationMode)
            {
                case CalculationStyle.Adaptive:
                    return _Mesh._Delaunay;
                case CalculationStyle.Fixed:
                    return new EVDelaunay(_FixedPoints.Cast<T3DVector>());
                case CalculationStyle.Relaxed:
                default:
                    return GetDelaunayRelaxed();
            }
        }

        /// <summary>
        /// Uses each cell's centre as X and Y and its value as Z.
        /// </summary>
        private EVDelaunay GetDelaunayRelaxed()
        {
            List<T3DVector> pts = new List<T3DVector>();
            for (int ix = 0; ix < _Cells.GetLength(0); ix++)
            {
                for (int iy = 0; iy < _Cells.GetLength(1); iy++)
                {
                    Cell cell = _Cells[ix, iy];
                    pts.Add(new T3DVector((cell._xMin + cell._xMax) / 2, (cell._yMin + cell._yMax) / 2, cell._Value));
                }
            }
            return new EVDelaunay(pts, true);
        }

        /// <summary>
        /// Clears extents, charges, mesh and value range first, so a null ring leaves an empty
        /// calculator.
        /// </summary>
        private void SetRing(SPUGRingClass ring)
        {
            _Ring = ring;
            _Extents.Clear();
            _Charges.Clear();
            _Mesh?.Clear();

            _MinZ = double.MaxValue;
            _MaxZ = double.MinValue;

            if (_Ring == null)
            {
                return;
            }

            var ringTrans = _Ring.GetTransform();

            // Collars and toes are both included so every charge's plan trace falls inside the
            // box.
            _Extents.Include(_Ring.Holes.Select(x => ringTrans.Transform(x.Coords)));
            _Extents.Include(_Ring.Holes.Select(x => ringTrans.Transform(x.ToePt)));
            // Grows the box so points on the edge still sit inside a cell.
            _Extents.Inflate(1.0);

            // The grid must exist before charges are built, because ValueFunction divides by the
            // steps it sets.
            if (_CalculationMode == CalculationStyle.Relaxed)
            {
                CreateCells(GRID_DIMENSION);
            }
            else
            {
                CreateFixed(GRID_DIMENSION);
            }

            foreach (SPUGHole hole in _Ring.Holes)
            {
                foreach (Galmevo.CommonDesign.ChargeInfo chg in hole.Charges)
                {
                    // One Charge per charge interval of each hole, with the ends taken down the
                    // hole at the interval depths.
                    _Charges.Add(new Charge()
                    {
                        HoleID = hole.HoleID,
                        Top = ringTrans.Transform(hole.GetPointDownHole(chg.StartDepth, false)),
                        Bottom = ringTrans.Transform(hole.GetPointDownHole(chg.EndDepth, false)),
                        ExplWeight = ValueFunction(chg.ExplWeight)
                    });
                }
            }
        }

        /// <summary>
        /// Example: weight 100 with 0.5 by 0.5 steps and a burden of 2 gives 100 / 0.5 = 200.
        /// </summary>
        private double ValueFunction(double weight)
        {
            // This divides by the cell size, so SetRing must set _xStep and _yStep through
            // CreateCells or CreateFixed before building the charges. Adaptive mode uses the steps
            // set by CreateFixed.
            return weight / (_xStep * _yStep * _Ring.RingBurden);
        }

        /// <summary>
        /// Coarse seed for the adaptive mesh: steps of one tenth of each extent, normally 11 by 11
        /// points.
        /// </summary>
        private IEnumerable<T3DVector> BaseGrid()
        {
            return BaseGrid(_Extents.MinX, _Extents.MaxX, _Extents.XExtent / 10, _Extents.MinY, _Extents.MaxY, _Extents.YExtent / 10);
        }

        /// <summary>
        /// Same as the coarse seed but with dimension + 1 points along each axis.
        /// </summary>
        private IEnumerable<T3DVector> BaseGrid(int dimension)
        {
            return BaseGrid(_Extents.MinX, _Extents.MaxX, _Extents.XExtent / dimension, _Extents.MinY, _Extents.MaxY, _Extents.YExtent / dimension);
        }

        /// <summary>
        /// The 0.1 tolerance lets the last row and column be kept when accumulated steps land
        /// slightly past the maximum.
        /// </summary>
        private IEnumerable<T3DVector> BaseGrid(double xMin, double xMax, double xStep, double yMin, double yMax, double yStep)
        {
            for (double x = xMin; x <= xMax + 0.1; x += xStep)
            {
                for (double y = yMin; y <= yMax + 0.1; y += yStep)
                {
                    yield return new T3DVector(x, y, GetValue(x, y));
                }
            }
        }

        /// <summary>
        /// Sums a contribution from every charge at the plan point (x, y); the result also widens
        /// _MinZ/_MaxZ.
        /// </summary>
        private double GetValue(double x, double y)
        {
            // linear distance weighted...
            double Result = 0;
            T3DVector pt;

            pt = new T3DVector(x, y, 0);

            foreach (Charge chg in _Charges)
            {
                // Weight per unit plan length, scaled by the constant and divided by the blast's
                // rock density.
                double linCol = 0.000238070605 * 100000.0 * chg.ExplWeight / chg.Length2D / (_Ring.Owner as Classes.SPUGBlast).BlastHeader.RockDensity;   // not strictly correct - doesn't account for a tapered charge...

                double dTop = T3DVector.Distance2D(pt, chg.Top);
                double dBot = T3DVector.Distance2D(pt, chg.Bottom);

                // Points on or next to a charge end are skipped so dTop or dBot cannot be zero in
                // the division below.
                if (dTop < 0.01 || dBot < 0.01)
                {
                    continue;
                }

                double d = double.NaN;
                T3DVector ptResult = new T3DVector();
                // The test point is lifted to the charge top's height, so d measures from that
                // height to the charge line.
                pt.Z = chg.Top.Z;

                // find closest approach of the charge
                d = EVGeometricAlgor.FindClosestApproach3D(pt, chg.Top, chg.Bottom, ptResult, out double _);

                // Skipping charges closer than 0.20 keeps the distance term from growing without
                // bound near the charge.
                if (d < 0.20)
                {
                    continue;
                }

                // intermediate
                double dInt1 = -T3DVector.Distance2D(chg.Top, ptResult);
                // dInt1 is negated above, so both end ratios add; each lies between 0 and 1 when
                // the closest point is between the ends.
                double dInt2 = T3DVector.Distance2D(chg.Bottom, ptResult);

                // Example, flat charge from (0,0) to (0,10), point (3,5): d = 3, ends 5.831 away,
                // ratios 0.857 + 0.857 = 1.715, divided by 3^0.2 = 1.246 gives 1.377 × linCol.
                Result += linCol * (dInt2 / dBot - dInt1 / dTop) / Math.Pow(d, attenuation_parameter);
            }

            _MinZ = Math.Min(_MinZ, Result);
            _MaxZ = Math.Max(_MaxZ, Result);

            return Result;
        }

        /// <summary>
        /// Walks each charge in steps of step_along_charge and adds a share for every step within
        /// plateau_radius in plan.
        /// </summary>
        private double GetValueBruteForce(double x, double y)
        {
            // step along each charge in say 0.1m steps
            double flyrock_height = 3;
            double Result = 0;
            T3DVector pt = new T3DVector(x, y, 0);

            foreach (Charge chg in _Charges)
            {
                // Share of the weight per step; 10 m of plan length at 0.1 m steps gives 100
                // shares.
                double per10cm = chg.ExplWeight * step_along_charge / chg.Length2D;
                double cur = 0;

                while (cur < chg.Length2D)
                {
                    double dist2D = EVGeometricAlgor.Distance2D(pt, chg.PointAlong(cur));
                    if (dist2D < plateau_radius)
                    {
                        // Weight falls linearly with distance: 0.5 m away keeps 1 - 0.5/3 = 0.833
                        // of a share; the radius cap stops it below 0.5.
                        Result += per10cm * (1 - dist2D / flyrock_height);
                    }
                    cur += step_along_charge;
                }
            }

            _MinZ = Math.Min(_MinZ, Result);
            _MaxZ = Math.Max(_MaxZ, Result);

            return Result;
        }

        /// <summary>
        /// With no ring or no charges the contour list is emptied rather than left stale.
        /// </summary>
        private void CalculateContours()
        {
            // take a snapshot of the target calculation method, rather than walking the
            // entire array of cells or fixed points 11 times...
            if (_Ring == null || _Charges.Count == 0)
            {
                _Contours.Clear();
                return;
            }

            // Generate levels of 1/10th the range of values
            QuateLio.Utilities.ScaleData(_MinZ, _MaxZ, 10, out double Init, out double Step, out int Count, out int _);

            // Levels run from Init through Init + Count × Step, on the current mode's
            // triangulation.
            _Contours = GetDelaunay().CalcContours(Init, Init + Count * Step, Step, out bool _);

            var ringTrans = _Ring.GetTransform();
            // Every contour is flattened to the mean top height of the charges, then moved out of
            // the ring frame with the inverse ring transform.
            double height = _Charges.Average(x => x.Top.Z);
            foreach (ContourLevel level in _Contours)
            {
                foreach (ContourPolyline line in level._Lines)
                {
                    foreach (T3DVector pt in line.Line)
                    {
                        pt.Z = height;
                        ringTrans.ApplyInversion(pt);
                    }
                }
            }
        }

        /// <summary>
        /// Tiles the extents exactly with cells of equal size, zeroing every value.
        /// </summary>
        private void CreateCells(int dimension)
        {
            int xDimension = dimension;
            int yDimension = dimension;

            // Example: dimension 60, XExtent 100, YExtent 35 gives 172 by 60 cells of about 0.581
            // by 0.583.
            if (_Extents.XExtent > _Extents.YExtent)
            {
                xDimension = (int)Math.Ceiling(yDimension * _Extents.XExtent / _Extents.YExtent);
            }
            else
            {
                yDimension = (int)Math.Ceiling(yDimension * _Extents.YExtent / _Extents.XExtent);
            }

            // These steps are also the cell size used by ValueFunction and AllocateCharges.
            _xStep = _Extents.XExtent / xDimension;
            _yStep = _Extents.YExtent / yDimension;
            _Cells = new Cell[xDimension, yDimension];

            for (int ix = 0; ix < xDimension; ix++)
            {
                for (int iy = 0; iy < yDimension; iy++)
                {
                    _Cells[ix, iy] = new Cell()
                    {
                        _xMin = _Extents.MinX + ix * _xStep,
                        _xMax = _Extents.MinX + (ix + 1) * _xStep,
                        _yMin = _Extents.MinY + iy * _yStep,
                        _yMax = _Extents.MinY + (iy + 1) * _yStep,
                        _Value = 0
                    };
                }
            }
        }

        /// <summary>
        /// Places one point at each cell's minimum corner, so the last row and column sit one step
        /// short of the maximum.
        /// </summary>
        private void CreateFixed(int dimension)
        {
            int xDimension = dimension;
            int yDimension = dimension;

            if (_Extents.XExtent > _Extents.YExtent)
            {
                xDimension = (int)Math.Ceiling(yDimension * _Extents.XExtent / _Extents.YExtent);
            }
            else
            {
                yDimension = (int)Math.Ceiling(yDimension * _Extents.YExtent / _Extents.XExtent);
            }

            _xStep = _Extents.XExtent / xDimension;
            _yStep = _Extents.YExtent / yDimension;
            _FixedPoints = new T3DVector[xDimension, yDimension];

            for (int ix = 0; ix < xDimension; ix++)
            {
                double x = _Extents.MinX + ix * _xStep;
                for (int iy = 0; iy < yDimension; iy++)
                {
                    double y = _Extents.MinY + iy * _yStep;
                    _FixedPoints[ix, iy] = new T3DVector(x, y, 0);
                }
            }
        }

        /// <summary>
        /// Walks each charge's plan trace from the cell holding its top, crediting each cell with
        /// the weight share of the trace length inside it, then converts totals to powder factor.
        /// </summary>
        public void AllocateCharges()
        {
            // view each charge in turn, and add any columns ... remainder column weight ... to cells as appropriate
            foreach (Charge chg in _Charges)
            {
                // The starting cell is found from the charge top, so the top must lie inside the
                // extents.
                int curIX = (int)Math.Floor((chg.Top.X - _Extents.MinX) / _xStep);
                int curIY = (int)Math.Floor((chg.Top.Y - _Extents.MinY) / _yStep);
                PointF linePtStart = new PointF((float)chg.Top.X, (float)chg.Top.Y);
                PointF linePtEnd = new PointF((float)chg.Bottom.X, (float)chg.Bottom.Y);
                bool recalc = true;

                while (recalc)
                {
                    // When the clip succeeds, the length between ptOut1 and ptOut2 is credited to
                    // the current cell and the region says which way to step next.
                    if (CohenSutherland.CohenSutherlandLineClip(_Cells[curIX, curIY].Rectangle, linePtStart, linePtEnd, out var ptOut1, out var ptOut2, out var lsc))
                    {
                        switch (lsc)
                        {
                            case CohenSutherland.Region.INSIDE:
                                double di = Math.Sqrt(Math.Pow(ptOut1.X - ptOut2.X, 2) + Math.Pow(ptOut1.Y - ptOut2.Y, 2));
                                // Share of weight by plan length: a 1 m piece of a 4 m trace adds
                                // a quarter of ExplWeight.
                                _Cells[curIX, curIY]._Value += chg.ExplWeight * di / chg.Length2D;
                                recalc = false;
                                break;

                            case CohenSutherland.Region.LEFT:
                                di = Math.Sqrt(Math.Pow(ptOut1.X - ptOut2.X, 2) + Math.Pow(ptOut1.Y - ptOut2.Y, 2));
                                _Cells[curIX, curIY]._Value += chg.ExplWeight * di / chg.Length2D;
                                curIX--;
                                break;

                            case CohenSutherland.Region.RIGHT:
                                di = Math.Sqrt(Math.Pow(ptOut1.X - ptOut2.X, 2) + Math.Pow(ptOut1.Y - ptOut2.Y, 2));
                                _Cells[curIX, curIY]._Value += chg.ExplWeight * di / chg.Length2D;
                                curIX++;
                                break;

                            case CohenSutherland.Region.TOP:
                                di = Math.Sqrt(Math.Pow(ptOut1.X - ptOut2.X, 2) + Math.Pow(ptOut1.Y - ptOut2.Y, 2));
                                _Cells[curIX, curIY]._Value += chg.ExplWeight * di / chg.Length2D;
                                curIY--;
                                break;

                            case CohenSutherland.Region.BOTTOM:
                                di = Math.Sqrt(Math.Pow(ptOut1.X - ptOut2.X, 2) + Math.Pow(ptOut1.Y - ptOut2.Y, 2));
                                _Cells[curIX, curIY]._Value += chg.ExplWeight * di / chg.Length2D;
                                curIY++;
                                break;
                        }

                        // The next clip starts from ptOut1, and the end point is checked against
                        // the cell the index has just moved to.
                        linePtStart = ptOut1;

                        // have we exhausted the charge column, or does it fit in the last(ish) cell?
                        if (_Cells[curIX, curIY].Rectangle.Contains(linePtEnd))
                        {
                            // Credits the last piece, from ptOut2 to the charge end, and stops the
                            // walk for this charge.
                            double dist = Math.Sqrt(Math.Pow(ptOut2.X - linePtEnd.X, 2) + Math.Pow(ptOut2.Y - linePtEnd.Y, 2));
                            _Cells[curIX, curIY]._Value += chg.ExplWeight * dist / chg.Length2D;
                            recalc = false;
                        }
                    }
                    else
                    {
                        recalc = false;
                    }
                }
            }

            Galmevo.CommonDesign.BlastHeader bhead = ((_Ring.Owner as Classes.SPUGBlast).BlastHeader as Galmevo.CommonDesign.BlastHeader);
            // Cell volume is plan area times ring burden; per-tonne output also divides by rock
            // density.
            double area = _xStep * _yStep;
            double volume = area * _Ring.RingBurden;

            // now kg/t
            double mult = bhead.PowderFactorAsPerTonne ? (1 / (bhead.RockDensity * volume)) : (1 / volume);

            // Example: 0.5 by 0.5 cells, burden 2 and density 2.7 give mult = 1 / (2.7 × 0.5) =
            // 0.741.
            for (int ix = 0; ix < _Cells.GetLength(0); ix++)
            {
                for (int iy = 0; iy < _Cells.GetLength(1); iy++)
                {
                    _Cells[ix, iy]._Value *= mult;
                }
            }
        }

        /// <summary>
        /// One smoothing pass: reads from _Cells, writes every move into a cloned snapshot, then
        /// copies the snapshot back, so moves within a pass do not affect each other.
        /// </summary>
        public bool RelaxedCalculation()
        {
            Cell[,] Snapshot = new Cell[_Cells.GetLength(0), _Cells.GetLength(1)];
            for (int ix = 0; ix < _Cells.GetLength(0); ix++)
            {
                for (int iy = 0; iy < _Cells.GetLength(1); iy++)
                {
                    Snapshot[ix, iy] = (Cell)(_Cells[ix, iy].Clone());
                }
            }

            bool recalc = false;
            double maxDisp = 0;

            for (int ix = 0; ix < _Cells.GetLength(0); ix++)
            {
                for (int iy = 0; iy < _Cells.GetLength(1); iy++)
                {
                    double startValue = _Cells[ix, iy]._Value;
                    // Only the four edge neighbours decide whether a cell gives anything away.
                    int lowerCount = (from x in GetNeighbours(_Cells, ix, iy) where startValue > x._Value select 1).Count();

                    if (lowerCount > 0)
                    {
                        // reduce removal if we can, at 10%
                        double biggestGap = (from x in GetNeighbours(_Cells, ix, iy) where startValue > x._Value select x._Value).Max();
                        // Moves 10% of the gap to the highest lower neighbour: value 5 with edge
                        // neighbours 4, 3, 6, 7 gives (5 - 4) × 0.1 = 0.1.
                        double displaced = (startValue - biggestGap) * 0.1;
                        maxDisp = Math.Max(maxDisp, displaced);

                        // The amount goes to every lower cell in the 3 by 3 block, diagonals
                        // included; the cell itself is never lower than itself, so it is skipped.
                        for (int x = ix - 1; x <= ix + 1; x++)
                        {
                            if (x >= 0 && x < _Cells.GetLength(0))
                            {
                                for (int y = iy - 1; y <= iy + 1; y++)
                                {
                                    if (y >= 0 && y < _Cells.GetLength(1) && _Cells[x, y]._Value < startValue)
                                    {
                                        // Each move subtracts and adds the same amount, so the
                                        // grid's total is unchanged.
                                        Snapshot[ix, iy]._Value -= displaced;
                                        Snapshot[x, y]._Value += displaced;
                                    }
                                }
                            }
                        }
                    }
                }
            }

            // Another pass is wanted while any single move exceeds 0.05, that is while some gap to
            // the highest lower edge neighbour is over 0.5.
            recalc = maxDisp > 0.05;

            // The range is rebuilt from the new values so contours follow the smoothed grid.
            _MinZ = double.MaxValue;
            _MaxZ = double.MinValue;
            for (int ix = 0; ix < _Cells.GetLength(0); ix++)
            {
                for (int iy = 0; iy < _Cells.GetLength(1); iy++)
                {
                    _Cells[ix, iy]._Value = Snapshot[ix, iy]._Value;
                    _MinZ = Math.Min(_MinZ, Snapshot[ix, iy]._Value);
                    _MaxZ = Math.Max(_MaxZ, Snapshot[ix, iy]._Value);
                }
            }

            return recalc;
        }

        /// <summary>
        /// Edge neighbours only; corner cells yield two and border cells three.
        /// </summary>
        private IEnumerable<Cell> GetNeighbours(Cell[,] cells, int ix, int iy)
        {
            if (ix > 0) yield return cells[ix - 1, iy];
            if (iy > 0) yield return cells[ix, iy - 1];
            if (ix < cells.GetLength(0) - 1) yield return cells[ix + 1, iy];
            if (iy < cells.GetLength(1) - 1) yield return cells[ix, iy + 1];
        }

        /// <summary>
        /// Values are per unit volume and volume is proportional to burden, so they scale by old
        /// over new burden.
        /// </summary>
        internal void ScalePowderFactor(double oldBurden, double ringBurden)
        {
            if (oldBurden == 0.0 || ringBurden == 0)
            { return; }

            _MinZ = double.MaxValue;
            _MaxZ = double.MinValue;
            for (int ix = 0; ix < _Cells.GetLength(0); ix++)
            {
                for (int iy = 0; iy < _Cells.GetLength(1); iy++)
                {
                    // Example: burden changing from 2 to 2.5 multiplies every cell by 0.8.
                    _Cells[ix, iy]._Value *= oldBurden / ringBurden;
                    _MinZ = Math.Min(_MinZ, _Cells[ix, iy]._Value);
                    _MaxZ = Math.Max(_MaxZ, _Cells[ix, iy]._Value);
                }
            }
        }
    }
}
