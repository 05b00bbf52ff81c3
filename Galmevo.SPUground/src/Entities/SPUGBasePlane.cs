/*
 * Models an underground ring of drill holes that lie near one plane: its identity, its unit normal
 * and its four-corner bounding polygon, its firing times, its place in a group and in a
 * parent/child timing chain, and the printing of its diagram and report. The plane is fitted from
 * hole points by PlaneOfBestFit or UpdateBoundingPolygonSingleHole, and GetBoundingBox turns it
 * into the polygon that drives drawing, grips, extents and the default camera. Bearing and Angle
 * are derived from the normal, and GetViewport uses them to face the ring. Link and Unlink keep
 * group membership, timing neighbours and the holes' back-references consistent, and every setter
 * of ElementGroup or ParentTiming goes through the pair. The ring's firing start time and span
 * come from the program times of its holes' electronic initiation points.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO;
using System.IO.Compression;
using System.Xml;
using System.Xml.Serialization;

using OpenTK;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Drawing2D;

using Calnoza.Utils;
using Calnoza.Utils.IO;
using Calnoza.WinForms;

using QuateLio;
using Galmevo.EVLibrary;
using Galmevo.EVLibrary.Classes;
using Galmevo.SPReporting;
using Galmevo.SPReporting.Classes;
using Galmevo.SPUground.Printing;
using Galmevo.SPUground.Classes;

using Galmevo.CommonDesign;
using Galmevo.RMLibrary;


#endregion

namespace Galmevo.SPUground.Entities
{
    #region Class Definition

    [XSerializable]
    public abstract class SPUGBasePlane : BaseEntity, IXmlSerializable, IUGGroupItem, IPrintingRings, IRingViewable
    {
        #region Members
        //--- private data 

        protected Guid _Guid = System.Guid.NewGuid();
        /// <summary>
        /// Sequence number copied into the report item; it is -1 until some caller sets it.
        /// </summary>
        protected int _ReportSequence = -1;

        protected string _ID;
        /// <summary>
        /// Unit normal of the ring plane, starting as the X axis; Bearing, Angle and the default
        /// view are all derived from it.
        /// </summary>
        protected T3DVector _Normal = T3DVector.XUnitVector;

        /// <summary>
        /// How the ring's timing relates to other rings; it is saved and copied but not used by any
        /// logic in this class.
        /// </summary>
        protected RingTimingMode _SequenceMode;
        /// <summary>
        /// When set, UpdateAutoTimes shifts hole program times so the earliest one matches
        /// _StartTime.
        /// </summary>
        protected bool _AutoTimes;

        protected double _ProgStartTime;
        protected double _ProgOffsetDelay;
        /// <summary>
        /// Span between the earliest and latest defined initiation times, filled in by
        /// UpdateInterval.
        /// </summary>
        protected double _TimeSpan;
        protected double _StartTime;
        protected double _InholeIncDelay;
        protected bool _Visible;

        /// <summary>
        /// Saved position of this ring in its group's child list; Link reinserts at it, and -1 or
        /// an out-of-range value means append.
        /// </summary>
        protected int _UIndex;
        protected bool _ReverseView;

        protected List<SPUGHole> _Holes;
        protected T3DRectPrism _BoundaryLimits;
        protected IUGElementGroup _UGroup;

        /// <summary>
        /// Neighbours in a doubly linked timing chain; Link and Unlink keep both directions in
        /// step.
        /// </summary>
        protected SPUGBasePlane _ParentTiming;
        protected SPUGBasePlane _ChildTiming;

        /// <summary>
        /// Camera states for the ring view: mode 0 is the last view used, modes 1 and 2 are memory
        /// slots, matching the mode argument of SaveRingView and GetRingView.
        /// </summary>
        protected EVOpenGLControlState _LastView;
        protected EVOpenGLControlState _Memory1View;
        protected EVOpenGLControlState _Memory2View;

        /// <summary>
        /// The list object is never replaced, only cleared and refilled, so a reference taken
        /// through BoundingPolygon stays current.
        /// </summary>
        readonly List<T3DVector> _BoundingPolygon = new List<T3DVector>();

        #endregion

        #region Constructors

        /// <summary>
        /// Starts visible, with no holes, empty limits, offset-from-last timing and no saved group
        /// position.
        /// </summary>
        public SPUGBasePlane()
        {
            Visible = true;
            _Holes = new List<SPUGHole>();
            _BoundaryLimits = new T3DRectPrism();
            _SequenceMode = RingTimingMode.OffsetFromLast;
            _UIndex = -1;
        }

        public Guid GlobalId
        {
            get { return _Guid; }
            set { _Guid = value; }
        }


        #endregion

        #region Public Methods

        #region Properties

        public string ID
        {
            get { return _ID; }
            set => _ID = value;
        }

        /// <summary>
        /// Order of this ring in reports, written into RPTRing.Sequence by MakeReportItem.
        /// </summary>
        public int ReportSequence
        {
            get { return _ReportSequence; }
            set { _ReportSequence = value; }
        }

        public T3DVector Normal => _Normal;

        public RingTimingMode SequenceMode
        {
            get { return _SequenceMode; }
            set => _SequenceMode = value;
        }

        public bool AutoTiming
        {
            get { return _AutoTimes; }
            set => _AutoTimes = value;
        }

        public double StartTime
        {
            get { return _StartTime; }
            set { _StartTime = value; }
        }

        public double ProgStartTime
        {
            get { return _ProgStartTime; }
            set { _ProgStartTime = value; }
        }

        public double ProgOffsetDelay
        {
            get { return _ProgOffsetDelay; }
            set { _ProgOffsetDelay = value; }
        }

        public double TimeSpan
        {
            get { return _TimeSpan; }
            set { _TimeSpan = value; }
        }

        public double InholeIncDelay
        {
            get { return _InholeIncDelay; }
            set => _InholeIncDelay = value;
        }

        public bool Visible
        {
            get { return _Visible; }
            set => _Visible = value;
        }




        public abstract void UpdateBoundingPolygon();

        public T3DVector CentreOfMass => GetCentreOfMass();


        public abstract T3DVector GetCentreOfMass();

        public List<T3DVector> BoundingPolygon => _BoundingPolygon;

        public List<SPUGHole> Holes => _Holes;

        /// <summary>
        /// Maximum limits of points in ring, used for dynamic printing 
        /// </summary>
        public T3DRectPrism BoundaryLimits => _BoundaryLimits;

        /// <summary>
        /// Number of holes in the ring.
        /// </summary>
        public int Count => _Holes.Count;

        public IUGElementGroup ElementGroup
        {
            get { return _UGroup; }
            set => SetElementGroup(value);
        }

        /// <summary>
        /// Setting goes through SetParentTiming, which unlinks and relinks the whole entity, so
        /// neighbours are updated as well.
        /// </summary>
        public SPUGBasePlane ParentTiming
        {
            get { return _ParentTiming; }
            set => SetParentTiming(value);
        }

        /// <summary>
        /// Setting here touches only this field; the other side of the link is not updated.
        /// </summary>
        public SPUGBasePlane ChildTiming
        {
            get { return _ChildTiming; }
            set => _ChildTiming = value;
        }

        public bool ReverseView
        {
            get { return _ReverseView; }
            set => _ReverseView = value;
        }

        /// <summary>
        /// Compass-style bearing of the normal, measured from +Y toward +X: a normal of (0,1,0)
        /// gives 0 and (1,0,0) gives π/2.
        /// </summary>
        public double Bearing => Math.PI / 2 - Math.Atan2(_Normal.Y, _Normal.X);

        /// <summary>
        /// Elevation of the normal above the XY plane: (0,0,1) gives π/2 and a horizontal normal
        /// gives 0.
        /// </summary>
        public double Angle => Math.Asin(_Normal.Z / _Normal.Magnitude());

        /// <summary>
        /// Prefixes each enclosing group's display name, innermost first, so a ring "R1" in group
        /// "B" inside group "A" reads "A/B/R1"; a leading slash left by an empty outer name is
        /// removed.
        /// </summary>
        public string Fullname
        {
            get
            {
                var result = ID;
                for (var g = ElementGroup; g != null; g = g.ElementGroup)
                {
                    result = g.GetDisplayName() + "/" + result;
                }

                if (result.StartsWith("/")) result = result.Remove(0, 1);

                return result;
            }
        }

        public string GroupName => _UGroup != null ? _UGroup.GetDisplayName() : "";

        /// <summary>
        /// Builds the group path only, e.g. "A/B/", and trims the slashes at both ends to give
        /// "A/B".
        /// </summary>
        public string FullGroupName
        {
            get
            {
                var result = "";
                for (var g = ElementGroup; g != null; g = g.ElementGroup)
                {
                    result = g.GetDisplayName() + "/" + result;
                }
                return result.Trim(new[] { '/' });
            }
        }

        /// <summary>
        /// All and any other selection value take every hole; ordering is done by
        /// SPUGBlast.OrderedHoles in every case.
        /// </summary>
        public IEnumerable<SPUGHole> OrderedHoles(ReportSelection selection)
        {
            switch (selection)
            {
                default:
                    return SPUGBlast.OrderedHoles(Holes);
                case ReportSelection.Selected:
                    return SPUGBlast.OrderedHoles(Holes.Where(x => x.Selected));
                case ReportSelection.Visible:
                    return SPUGBlast.OrderedHoles(Holes.Where(x => x.IsVisible()));
            }
        }
        #endregion

        /// <summary>
        /// Stores a normalized copy, so _Normal has unit length and Angle's division by the
        /// magnitude stays well defined.
        /// </summary>
        protected virtual void SetNormal(T3DVector normal)
        {
            _Normal = new T3DVector(normal.Normalized());
        }

        /// <summary>
        /// Adds each hole's consumption into the given accumulator.
        /// </summary>
        public void UpdateConsumption(RMConsumption consumption)
        {
            foreach (var i in _Holes)
            {
                i.UpdateConsumption(consumption);
            }
        }

        /// <summary>
        /// Unlink first detaches this ring from the old parent, and Link then attaches it to the
        /// new one, so the old chain is spliced closed.
        /// </summary>
        private void SetParentTiming(SPUGBasePlane newParent)
        {
            Unlink();
            _ParentTiming = newParent;
            Link();
        }

        /// <summary>
        /// Same unlink/relink pattern as SetParentTiming, so the ring leaves the old group's child
        /// list and joins the new one near its saved index.
        /// </summary>
        private void SetElementGroup(IUGElementGroup newGroup)
        {
            Unlink();
            _UGroup = newGroup;
            Link();
        }

        /// <summary>
        /// Sets the hole's Ring back-reference to this ring; this method does not add the hole to
        /// _Holes.
        /// </summary>
        public virtual void AddHole(SPUGHole hole)
        {
            hole.Ring = this;
        }

        public virtual void AddHoles(IEnumerable<SPUGHole> holes)
        {
            foreach (var h in holes)
            {
                AddHole(h);
            }
        }

        /// <summary>
        /// Plane through the first three polygon corners, or null while the polygon has fewer than
        /// three points.
        /// </summary>
        public SimplePlane BoundingPlane
        {
            get
            {
                if (_BoundingPolygon.Count >= 3) return new SimplePlane(_BoundingPolygon[0], _BoundingPolygon[1], _BoundingPolygon[2]);
                return null;
            }
        }

        public bool HasSelected()
        {
            return _Holes.Any(x => x.Selected);
        }

        public void MakeReportItem(ReportSelection selection)
        {
            // Font size for ring diagram text: the user setting (16 when unset) times 2.5, so 40
            // by default.
            var textSize = AppUtils.UserData.asDouble("TextPrintFontSize", 16.0) * 2.5;

            var item = new RPTRing
            {
                RingID = ID,
                GroupID = GroupName,
                FullGroupID = FullGroupName,
                Sequence = _ReportSequence,
                Bearing = UnitsMgr.Convert(Bearing, UnitType.Angle),
                Angle = UnitsMgr.Convert(Angle, UnitType.Angle),
                NumHoles = _Holes.Count,

                TotalDrillLength = _Holes.Sum(x => x.Length),
                TotalChargeLength = _Holes.Sum(x => x.Loading.ChargeLength),

                HoleDiagram = GetRingDiaJpegStream(PrintOptions.OpenGlControlSize, new Size(1200, 1200), textSize, false),
                RingDiagramPortrait = GetRingDiaJpegStream(PrintOptions.OpenGlControlSize, new Size(800, 1200), textSize, false),
                RingDiagramLandscape = GetRingDiaJpegStream(PrintOptions.OpenGlControlSize, new Size(1200, 800), textSize, false),

                CardinalDirection = _ReverseView ? CardinalDirections.DirectionStringFromVectorCardinalOnly(_Normal) : CardinalDirections.DirectionStringFromVectorCardinalOnly(_Normal.Reverse())
            };
            // Holes are added in report order for the selection; a hole whose ReportData is not an
            // RPTHole gives a null entry.
            item.Holes.AddRange(OrderedHoles(selection).Select(x => (x.ReportData as RPTHole)));
            // Stores the finished item as this entity's report data, which
            // IPrintingRings.ReportData exposes.
            ReportData = item;
        }

        // Method to find the best fitting plane through the given points.
        public double PlaneOfBestFit(List<T3DVector> pts, out List<T3DVector> bounds)
        {
            // On failure bounds stays null and the normal is left as the X axis.
            bounds = null;
            _Normal = T3DVector.XUnitVector;
            T3DVector ctr;
            T3DVector direct;
            // Points are shifted so pts[0] is the origin before fitting; ctr comes back as the
            // plane normal and direct as a point on the plane.
            var min = EVGeometricAlgor.OrthogonalPlaneFit(pts.Select(x => x - pts[0]).ToList(), out ctr, out direct);

            // A near-zero normal means no plane could be fitted, so -1 is returned.
            if (ctr.Magnitude() < .000001) return -1;

            SetNormal(ctr);
            // Moves the fitted point back from pts[0]-relative to world coordinates before the
            // plane is built.
            direct += pts[0];

            bounds = GetBoundingBox(pts, new SimplePlane(ctr, direct));

            // Returns the value given back by OrthogonalPlaneFit.
            return min;
        }

        /// <summary>
        /// Maps the points into the plane's own frame, takes their 2D extent, pads it by
        /// RING_BOX_MARGIN on every side and maps the corners back. Points spanning x 0..10 and y
        /// 0..4 in plane coordinates give corners (-1,5), (11,5), (11,-1), (-1,-1) in that order.
        /// </summary>
        public static List<T3DVector> GetBoundingBox(List<T3DVector> pts, SimplePlane plane)
        {
            var t = plane.MakeTransform();
            var prism = new T3DRectPrism();
            foreach (var p in pts) prism.Include(t.Transform(p));
            prism.Inflate(RING_BOX_MARGIN);
            return new List<T3DVector>
            {
                t.Invert(new T3DVector(prism.MinX, prism.MaxY, 0)),
                t.Invert(new T3DVector(prism.MaxX, prism.MaxY, 0)),
                t.Invert(new T3DVector(prism.MaxX, prism.MinY, 0)),
                t.Invert(new T3DVector(prism.MinX, prism.MinY, 0))
            };
        }

        /// <summary>
        /// Sets both links directly, without updating the neighbours' own links.
        /// </summary>
        public void SetTimingLinks(SPUGBasePlane parent, SPUGBasePlane child)
        {
            _ParentTiming = parent;
            _ChildTiming = child;
        }

        /// <summary>
        /// Stores a clone rather than the caller's state object; a mode other than 0, 1 or 2 stores
        /// nothing.
        /// </summary>
        public void SaveRingView(EVOpenGLControlState state, int mode = 0)
        {
            if (mode == 0) _LastView = (EVOpenGLControlState)state.Clone();
            else if (mode == 1) _Memory1View = (EVOpenGLControlState)state.Clone();
            else if (mode == 2) _Memory2View = (EVOpenGLControlState)state.Clone();
        }

        /// <summary>
        /// Flips the reverse flag and moves the eye to the opposite side of the view centre by
        /// turning the eye line half a turn about the up vector.
        /// </summary>
        public void ToggleViewDirection(EVOpenGLControlState viewport)
        {
            _ReverseView = !_ReverseView;

            var eyeLine = T3DVector.FromVector3(viewport.EyeLine);
            var eyeUp = T3DVector.FromVector3(viewport.EyeUpVector);
            var centre = T3DVector.FromVector3(viewport.CentreView);
            eyeLine.Rotate(eyeUp, Math.PI);
            viewport.EyePoint = centre.Add(eyeLine).ToVector3();
        }

        /// <summary>
        /// Same half-turn as ToggleViewDirection, applied to the saved last view if there is one.
        /// </summary>
        public void ReverseRingView()
        {
            _ReverseView = !_ReverseView;
            if (_LastView != null)
            {
                var eyeLine = T3DVector.FromVector3(_LastView.EyeLine);
                var eyeUp = T3DVector.FromVector3(_LastView.EyeUpVector);
                var centre = T3DVector.FromVector3(_LastView.CentreView);
                eyeLine.Rotate(eyeUp, Math.PI);
                _LastView.EyePoint = centre.Add(eyeLine).ToVector3();
            }
        }

        public void ResetRingView()
        {
            _LastView = null;
        }

        /// <summary>
        /// Mode 0 falls back to the default view when nothing was saved; modes 1 and 2 return their
        /// slot even when it is null; any other mode gives the default view.
        /// </summary>
        public EVOpenGLControlState GetRingView(SizeF size, int mode = 0)
        {
            if (mode == 0 && _LastView != null) return _LastView;
            if (mode == 1) return _Memory1View;
            if (mode == 2) return _Memory2View;

            return GetDefaultRingView(size);
        }

        /// <summary>
        /// Fits the bounding polygon into a viewport of the given aspect ratio, enlarged by
        /// JPEG_OVERSIZE. For a 1200×800 size and extents 30×10, 30/1200 exceeds 10/800, so the
        /// scale is 30 × 1.15 × 800/1200 = 23.
        /// </summary>
        public EVOpenGLControlState GetDefaultRingView(SizeF size)
        {
            var viewport = GetViewport();
            var t = viewport.GetTransform();
            var prism = new T3DRectPrism();
            // Polygon corners are measured in view coordinates, so the extents are width and
            // height as seen on screen.
            foreach (var it in _BoundingPolygon) prism.Include(t.Transform(it));

            // An empty size keeps the minimum zoom.
            var maxscale = MINIMUM_ZOOM_SIZE;
            if (!size.IsEmpty)
            {
                if (size.Width > size.Height)
                {
                    if (prism.XExtent / size.Width > prism.YExtent / size.Height)
                        maxscale = prism.XExtent * JPEG_OVERSIZE * size.Height / size.Width;
                    else
                        maxscale = prism.YExtent * JPEG_OVERSIZE;
                }
                else
                {
                    if (prism.XExtent / size.Width > prism.YExtent / size.Height)
                        maxscale = prism.XExtent * JPEG_OVERSIZE;
                    else
                        maxscale = prism.YExtent * JPEG_OVERSIZE * size.Width / size.Height;
                }
            }

            // The result is never smaller than MINIMUM_ZOOM_SIZE, so a tiny or single-point
            // polygon still gives a usable view.
            viewport.OrthoScale = Math.Max(maxscale, MINIMUM_ZOOM_SIZE);
            return viewport;
        }

        /// <summary>
        /// Builds the eye line from the Y axis turned by Angle about X and by -Bearing about Z,
        /// uses the up vector of a plane normal to it as the width direction, and centres on the
        /// ring's centre of mass at distance 5000.
        /// </summary>
        public EVOpenGLControlState GetViewport()
        {
            var vec = new T3DVector(T3DVector.YUnitVector);
            vec.Rotate(T3DVector.XUnitVector, Angle); // eyeline
            vec.Rotate(T3DVector.ZUnitVector, -Bearing);

            var plane = new SimplePlane(vec, new T3DVector());
            var width = plane.UpVector;

            // Reversing flips only the eye line, after the width direction has been taken.
            if (_ReverseView)
                vec.Scale(-1.0);


            return EVOpenGLControlState.SetFromWorldCentre(CentreOfMass, vec, width, 5000);
        }

        public T3DTransform GetTransform()
        {
            var vp = GetViewport();
            return vp.GetTransform();
        }

        /// <summary>
        /// Example: with StartTime 100 and an earliest defined electronic time of 80, every defined
        /// electronic time gets +20 and each hole's in-hole timing is recalculated. Undefined times
        /// are left untouched, and shifts of 0.001 or less are skipped.
        /// </summary>
        public virtual void UpdateAutoTimes()
        {
            if (_AutoTimes && _Holes.Count > 0)
            {
                var minTime = double.MaxValue; //last hole first time

                foreach (var hole in _Holes)
                {
                    foreach (var point in hole.Loading.InitPoints)

                        if (point.Selector.IsEBS() && point.ProgramTime != ISResource.EBS_UNDEF_TIME && point.ProgramTime < minTime) 
                        { 
                            minTime = point.ProgramTime; 
                        }
                }

                if (minTime != double.MaxValue)
                {
                    var diff = _StartTime - minTime;
                    if (Math.Abs(diff) > 0.001)
                    {
                        foreach (var hole in _Holes)
                        {
                            foreach (var point in hole.Loading.InitPoints)
                                if (point.Selector.IsEBS() && point.ProgramTime != ISResource.EBS_UNDEF_TIME) point.ProgramTime += diff;
                            hole.CalcInholeTiming();
                        }
                    }
                }
                else
                {
                    minTime = 0;
                }
            }
        }

        /// <summary>
        /// Span is the latest minus the earliest defined electronic time; for times 20, 50 and 35
        /// it is 30. When AutoTiming is off StartTime follows the earliest time, 20 here, or 0 when
        /// no times are defined.
        /// </summary>
        public virtual void UpdateInterval()
        {
            if (_Holes.Count > 0)
            {
                var minTime = double.MaxValue; //first hole last time
                var maxTime = -1.0; //last hole last time

                foreach (var hole in _Holes)
                {
                    foreach (var point in hole.Loading.InitPoints)
                    {
                        if (!point.Selector.IsEBS()) continue;
                        // maxTime starts at -1, so only times above -1 can become the latest.
                        if (point.ProgramTime != ISResource.EBS_UNDEF_TIME && point.ProgramTime > maxTime)
                            maxTime = point.ProgramTime;

                        if (point.ProgramTime != ISResource.EBS_UNDEF_TIME && point.ProgramTime < minTime)
                            minTime = point.ProgramTime;
                    }
                }

                if (maxTime > -1)
                    _TimeSpan = maxTime - minTime;
                else
                    _TimeSpan = 0;

                if (!AutoTiming && minTime == double.MaxValue) _StartTime = 0;
                else if (!AutoTiming && minTime > ISResource.EBS_UNDEF_TIME) _StartTime = minTime;
            }
        }

        /// <summary>
        /// Null when the ring has fewer than two holes or does not hold this hole; otherwise the
        /// smallest 3D toe-to-toe distance to any other hole.
        /// </summary>
        public double? ToeSpacing(SPUGHole hole)
        {
            if (_Holes.Count < 2 || _Holes.IndexOf(hole) == -1) return null;

            var minimum = double.MaxValue;

            foreach (var x in _Holes)
            {
                if (x != hole)
                    minimum = Math.Min(minimum, T3DVector.Distance3D(x.ToePt, hole.ToePt));
            }

            if (minimum != double.MaxValue)
                return minimum;
            return null;
        }

        /// <summary>
        /// Each hole is scored by the projection of its collar-to-toe midpoint, taken from the
        /// polygon's centre of mass, onto the given direction. The highest score wins, and on ties
        /// the first hole found is kept.
        /// </summary>
        public SPUGHole FurthestHoleFromCentre(T3DVector inDirectionOf)
        {
            if (_Holes.Count == 0) return null;

            var cm = EVGeometricAlgor.CentreOfMass(BoundingPolygon);
            SPUGHole retVal = null;
            var max = double.MinValue;

            foreach (var hole in _Holes)
            {
                var center = T3DVector.FindIntermediate(hole.Coords, hole.ToePt, 0.5);
                var distance = T3DVector.DotProduct(center - cm, inDirectionOf);

                if (distance > max)
                {
                    max = distance;
                    retVal = hole;
                }
            }

            return retVal;
        }

        #endregion Public Methods

        #region EVEntity Implement

        /// <summary>
        /// Requires the base visibility, the ring's own flag, and the owning blast's setting for
        /// ring extents; Owner is cast to SPUGBlast.
        /// </summary>
        public override bool IsVisible()
        {
            return base.IsVisible() && _Visible && ((SPUGBlast)Owner).HoleVisibilityMgr.IsVisible(SPHoleVisibilityType.RingExtents);
        }

        /// <summary>
        /// Draws the bounding polygon outline in the layer colour and line weight, then, when ring
        /// IDs are switched on and the ID is not empty, a label at the first corner.
        /// </summary>
        public override void PrintRender(Graphics gr, Rectangle rect, IScalePrintViewport viewport, float screenPrint)
        {
            var blast = (Owner as SPUGBlast);
            
            if (!IsVisible() || BoundingPolygon.Count == 0) return;

            var footprintClr = viewport.CheckPrintColor(_Layer.LayerColor);
            using (var pen = EVOpenGLControl.CustomDashPen(footprintClr, (float)_Layer.LineWeight, BaseLayer.LayerLineStyle.LtTypeCont))
            {
                using (var emmbossPath = new GraphicsPath())
                {
                    emmbossPath.AddPolygon(BoundingPolygon.Select(x => (PointF)viewport.WorldToRect(x, rect)).ToArray());
                    gr.DrawPath(pen, emmbossPath);
                }
            }

            // draw ring id only
            if (blast.HoleVisibilityMgr.IsVisible(SPHoleVisibilityType.RingID) && ID != "")
            {
                var text = TextBlock.CreateRightBlock();
                text.Add(_ID, Color.Blue,Color.White);
                text.PrintRender(gr, viewport, viewport.WorldToRect(BoundingPolygon[0], rect), 0, 0, 0);
            }

        }

        /// <summary>
        /// The base report hook always reports all holes.
        /// </summary>
        protected override void MakeReportItem()
        {
            MakeReportItem(ReportSelection.All);
        }

        /// <summary>
        /// Reinserts this ring at its saved index in the group, or appends it when the index is out
        /// of range, unless it is already there. It then restores both timing neighbours' links and
        /// makes every hole point back here.
        /// </summary>
        public override void Link()
        {
            base.Link();

            if (_UGroup is SPUGGroup g && !g.GroupChildren.Contains(this))
            {
                if (_UIndex < 0 || _UIndex >= g.GroupChildren.Count)
                    g.GroupChildren.Add(this);
                else
                    g.GroupChildren.Insert(_UIndex, this);
            }

            if (_ParentTiming != null) _ParentTiming._ChildTiming = this;
            if (_ChildTiming != null) _ChildTiming._ParentTiming = this;

            foreach (var it in _Holes)
            {
                it._Ring = this;
            }
        }

        /// <summary>
        /// Saves the ring's index in the group, then removes it so Link can put it back in the same
        /// place. The ring's neighbours are joined to each other, closing the chain around it,
        /// while its own link fields are kept for Link.
        /// </summary>
        public override void Unlink()
        {
            if (ElementGroup is SPUGGroup g)
            {
                _UIndex = g.GroupChildren.IndexOf(this);
                g.GroupChildren.Remove(this);
            }

            if (_ParentTiming != null) _ParentTiming._ChildTiming = _ChildTiming;
            if (_ChildTiming != null) _ChildTiming._ParentTiming = _ParentTiming;

            foreach (var it in _Holes)
            {
                it._Ring = null;
            }
            
            base.Unlink();
        }

        /// <summary>
        /// Deletes each hole's forward and backward ties and its lead-in, walking the tie lists
        /// from the end, then clears each hole's ring reference. It then marks the owner's hookup
        /// and timing for recalculation.
        /// </summary>
        public override bool Delete(bool withUndo, bool massive)
        {
            foreach (var hole in _Holes)
            {
                for (var i = hole.ForwardTies.Count - 1; i >= 0; i--) hole.ForwardTies[i].Delete(withUndo, massive);
                for (var i = hole.BackwardTies.Count - 1; i >= 0; i--) hole.BackwardTies[i].Delete(withUndo, massive);
                if (hole.Leadin != null) hole.Leadin.Delete(withUndo, massive);
                hole._Ring = null;
            }

            if (Owner != null)
            {
                Owner.Invalidate(SPInvalidationSet.INVLD_HOOKUP);
                Owner.Invalidate(SPInvalidationSet.INVLD_TIMING);
            }

            return base.Delete(withUndo, massive);
        }

        /// <summary>
        /// Records the current group position before an edit so a later Link can restore it.
        /// </summary>
        public override void MarkEdit()
        {
            base.MarkEdit();
            if (ElementGroup != null)
            {
                _UIndex = ElementGroup.IndexOf(this);
            }
        }

        /// <summary>
        /// Returns a copy of the first hole's collar, or the zero vector when the ring has no
        /// holes.
        /// </summary>
        public override T3DVector GetOrigin()
        {
            return _Holes.Count > 0 ? new T3DVector(_Holes[0].Coords) : new T3DVector();
        }

        /// <summary>
        /// Grows the given box to cover every hole and every polygon corner.
        /// </summary>
        public override void GetExtents(T3DRectPrism rect)
        {
            foreach (var hole in _Holes)
            {
                hole.GetExtents(rect);
            }

            foreach (var pol in BoundingPolygon)
            {
                rect.Include(pol);
            }
        }

        public override IEnumerable<T3DVector> Grips()
        {
            return _BoundingPolygon;
        }

        /// <summary>
        /// Always reports four grips, the corners built by GetBoundingBox.
        /// </summary>
        public override int GripCount()
        {
            return 4;
        }

        /// <summary>
        /// Returns a corner only when the polygon has exactly four points, otherwise null.
        /// </summary>
        public override T3DVector GetGrip(int grip)
        {
            if (_BoundingPolygon.Count == 4) return _BoundingPolygon[grip];
            return null;
        }

        public override string ToString()
        {
            return string.Format("BasePlane {0} with {1} holes", ID, Holes.Count);
        }

        /// <summary>
        /// Any undoable change also marks the owner's time sequence and timing for recalculation.
        /// </summary>
        public override void Invalidate(UndoOperation.UndoOperationType uType)
        {
            base.Invalidate(uType);
            Owner.Invalidate(SPInvalidationSet.INVLD_TIMESEQUENCE);
            Owner.Invalidate(SPInvalidationSet.INVLD_TIMING);
        }

        public override void InvalidateCalculations()
        {
            base.InvalidateCalculations();
            if (Owner != null)
            {
                Owner.Invalidate(SPInvalidationSet.INVLD_TIMESEQUENCE);
                Owner.Invalidate(SPInvalidationSet.INVLD_TIMING);
            }
        }
        #endregion //EVEntity Implement

        #region IXmlSerializable Members

        /// <summary>
        /// Bearing and Angle are read and discarded, because both are derived from Normal. A
        /// missing or empty Guid is replaced with a new one. Null hole entries are removed, walking
        /// backward so RemoveAt does not skip items, and each remaining hole is pointed back at
        /// this ring.
        /// </summary>
        public override void ReadXml(XmlReader reader)
        {
            base.ReadXml(reader);

            var xrdr = (XmlExtendedReader)reader;

            _ID = xrdr.ReadString("ID", _ID);
            _SequenceMode = (RingTimingMode)xrdr.ReadEnum("SequenceMode", typeof(RingTimingMode));
            _AutoTimes = xrdr.ReadBool("AutoTimes", _AutoTimes);
            _StartTime = xrdr.ReadDouble("StartTime", _StartTime);
            _TimeSpan = xrdr.ReadDouble("TimeSpan", _TimeSpan);
            _ProgOffsetDelay = xrdr.ReadDouble("ProgOffsetDelay", _ProgOffsetDelay);
            _ProgStartTime = xrdr.ReadDouble("ProgStartTime", _ProgStartTime);
            _InholeIncDelay = xrdr.ReadDouble("InholeIncDelay", _InholeIncDelay);
            _BoundaryLimits = (T3DRectPrism)xrdr.ReadObjectValue("BoundaryLimits");
            _Visible = xrdr.ReadBool("Visible");


            xrdr.ReadDouble("Bearing");
            xrdr.ReadDouble("Angle");

            xrdr.ReadList("Holes",_Holes);
            xrdr.ReadList("Poly", _BoundingPolygon);
            // Only the parent link is stored; AfterLoad rebuilds the parent's child link.
            _ParentTiming = (SPUGBasePlane)xrdr.ReadObjectValue("ParentTiming");

            _ReverseView = xrdr.ReadBool("ReverseView", _ReverseView);

            _Guid = xrdr.ReadGuid("Guid");
            if(_Guid == Guid.Empty) _Guid = System.Guid.NewGuid();

            _Memory1View = (EVOpenGLControlState)xrdr.ReadObjectValue("MemView1");
            _Memory2View = (EVOpenGLControlState)xrdr.ReadObjectValue("MemView2");
            _Normal = (T3DVector)xrdr.ReadObjectValue("Normal");

            for (var i = _Holes.Count - 1; i >= 0; i--)
            {
                var hole = _Holes[i];
                if (hole == null)
                {
                    _Holes.RemoveAt(i);
                }
                else
                {
                    hole.Ring = this;
                }
            }

        }

        /// <summary>
        /// Writes the same fields that ReadXml reads, in the same order; Bearing and Angle are
        /// written as 0 placeholders.
        /// </summary>
        public override void WriteXml(XmlWriter writer)
        {
            base.WriteXml(writer);

            var xwtr = (XmlExtendedWriter)writer;

            xwtr.WriteValue("ID", _ID);
            xwtr.WriteValue("SequenceMode", _SequenceMode);
            xwtr.WriteValue("AutoTimes", _AutoTimes);
            xwtr.WriteValue("StartTime", _StartTime);
            xwtr.WriteValue("TimeSpan", _TimeSpan);
            xwtr.WriteValue("ProgOffsetDelay", _ProgOffsetDelay);
            xwtr.WriteValue("ProgStartTime", _ProgStartTime);
            xwtr.WriteValue("InholeIncDelay", _InholeIncDelay);
            xwtr.WriteValue("BoundaryLimits", _BoundaryLimits);
            xwtr.WriteValue("Visible", _Visible);

            xwtr.WriteValue("Bearing",0);
            xwtr.WriteValue("Angle",0);

            xwtr.WriteList("Holes", _Holes);
            xwtr.WriteList("Poly", _BoundingPolygon);

            xwtr.WriteValue("ParentTiming", _ParentTiming);

            
            xwtr.WriteValue("ReverseView", _ReverseView);

            xwtr.WriteValue("Guid", _Guid);

            xwtr.WriteValue("MemView1", _Memory1View);
            xwtr.WriteValue("MemView2", _Memory2View);
            xwtr.WriteValue("Normal", _Normal);
        }

        /// <summary>
        /// Restores the child side of the timing link, which WriteXml does not store.
        /// </summary>
        public override void AfterLoad()
        {
            base.AfterLoad();
            if (_ParentTiming != null) _ParentTiming._ChildTiming = this;
        }

        public override void BeforePaste()
        {
            base.BeforePaste();
        }

        /// <summary>
        /// Drops any hole the owner does not contain, or every hole when there is no owner, walking
        /// backward so removal keeps the indices valid.
        /// </summary>
        public override void AfterPaste()
        {
            for (var i = _Holes.Count - 1; i >= 0; i--)
            {
                if (Owner == null || !Owner.Contains(_Holes[i]))
                {
                    _Holes.RemoveAt(i);
                }
            }
        }

        /// <summary>
        /// Returns false, meaning the ring should be drawn, as soon as one polygon corner is inside
        /// the clip box; an empty polygon gives true.
        /// </summary>
        public override bool CheckForViewCulling(IEditView editor)
        {
            foreach (var it in BoundingPolygon)
            {
                if (editor.CheckPointInClipBox(it)) return false;
            }
            return true;
        }

        /// <summary>
        /// Builds the polygon from every hole's collar and toe. With no plane given, it uses a
        /// plane through the first hole's collar that contains that hole's axis and a horizontal
        /// perpendicular to it. A vertical hole, collar minus toe (0,0,10), takes the Y axis, and
        /// (0,0,10)×(0,1,0) gives the normal (-1,0,0).
        /// </summary>
        public void UpdateBoundingPolygonSingleHole(SimplePlane plane)
        {
            BoundingPolygon.Clear();
            if (_Holes.Count == 0) return;

            var pts = new List<T3DVector>();
            foreach (var it in _Holes)
            {
                pts.Add(it.Coords);
                pts.Add(it.GetToePoint());
            }

            if (plane == null)
            {
                var diff = _Holes[0].Coords - _Holes[0].GetToePoint();
                var p1 = diff.Magnitude2D() < .01 ? new T3DVector(0, 1, 0) : new T3DVector(-diff.Y, diff.X, 0).Normalized();
                var norm = T3DVector.CrossProduct(diff, p1).Normalized();

                plane = new SimplePlane(norm, _Holes[0].Coords);
            }

            BoundingPolygon.AddRange(GetBoundingBox(pts, plane));
            SetNormal(plane.Normal);
        }


        #endregion

        #region Default Ring Diagram Printing
        /// <summary>
        /// Padding added on each side of the bounding box, the floor for the view's ortho scale,
        /// and the enlargement factor applied to the fitted extents.
        /// </summary>
        public static double RING_BOX_MARGIN = 1;
        public static double MINIMUM_ZOOM_SIZE = 3;
        public static double JPEG_OVERSIZE = 1.15;

        /// <summary>
        /// Returns metafile bytes instead of a JPEG when metafile diagrams are enabled; otherwise a
        /// JPEG at quality 95, or null for a ring with no holes.
        /// </summary>
        protected byte[] GetRingDiaJpegStream(Size glControlSize, Size destSize, double textSize, bool blackAndWhite)
        {
           
            if (USE_METAFILE_DIAGRAMS) return GetRingDiagramMetafileStream(glControlSize, destSize, textSize, blackAndWhite);

            var bmp = GetRingDiagramBitmapStream(glControlSize, destSize, textSize, blackAndWhite);
            if (bmp != null)
            {
                var mem = Utilities.SaveJpeg(bmp, 95);
                return mem.ToArray();
            }
            return null;
        }

        /// <summary>
        /// Renders the ring and all entities, without ring ID or extents, into a bitmap of
        /// destSize. The view is fitted to the control size, and the clip range of 4 units near the
        /// 5000 eye distance set in GetViewport limits the drawing depth.
        /// </summary>
        public Bitmap GetRingDiagramBitmapStream(Size glControlSize, Size destSize, double textSize, bool blackAndWhite)
        {
            if (_Holes.Count == 0) return null;

            var renderer = new RingPrintViewOwner(this)
            {
                DrawRingID = false,
                DrawRingExtents = false,
                DrawAllEntities = true
            };
            var viewport = GetDefaultRingView(glControlSize);

            var printVp = new RingPrintScaleViewport(glControlSize, viewport, viewport.OrthoScale, textSize, blackAndWhite);
            printVp.SetPrintScale(0, destSize);

            viewport.NearClipOrtho = -4998;
            viewport.FarClipOrtho = -5002;

            var bmp = new Bitmap(destSize.Width, destSize.Height);
            renderer.PrintRender(Graphics.FromImage(bmp), new Rectangle(new Point(), destSize), printVp, 1f);
            return bmp;
        }

        /// <summary>
        /// Unlike the bitmap path, the view is fitted to the destination size and boosters and a
        /// scale are drawn. GDI+ records the drawing into a metafile stream, using a bitmap's
        /// device context as the reference.
        /// </summary>
        public byte[] GetRingDiagramMetafileStream(Size glControlSize, Size destSize, double textSize, bool blackAndWhite)
        {
            if (_Holes.Count == 0) return null;

            var renderer = new RingPrintViewOwner(this)
            {
                DrawRingID = false,
                DrawRingExtents = false,
                DrawAllEntities = true,
                DrawBoosters = true,
                DrawScale = true
            };

            var viewport = GetDefaultRingView(destSize);
            var printVp = new RingPrintScaleViewport(glControlSize, viewport, viewport.OrthoScale, textSize, blackAndWhite);
            
            
            printVp.SetPrintScale(0, destSize);
            viewport.NearClipOrtho = -4998;
            viewport.FarClipOrtho = -5002;

            using (var mem = new MemoryStream())
            {
                var rect = new Rectangle(0, 0, destSize.Width, destSize.Height);
                using (var bmp = new Bitmap(destSize.Width, destSize.Height))
                using (var gf = Graphics.FromImage(bmp))
                {
                    var h = gf.GetHdc();
                    using (var mf = new Metafile(mem, h))
                    {
                        // The reference HDC is released before a Graphics is opened on the
                        // metafile.
                        gf.ReleaseHdc();

                        using (var gr = Graphics.FromImage(mf))
                        {
                            renderer.PrintRender(gr, rect, printVp, 1f);
                        }
                    }
                }

                // Bytes are read after the metafile is disposed, when its recording has been
                // closed.
                return mem.ToArray();
            }
        }

        #endregion Default Ring Diagram Printing

        #region Reversal
        // Under Mono a metafile records nothing (its stream stays empty): the diagrams are pictures there.
        public static bool USE_METAFILE_DIAGRAMS = Type.GetType("Mono.Runtime") == null;
        #endregion

        #region IPrintingRings member

        /// <summary>
        /// Exposes the report item built by MakeReportItem through the interface.
        /// </summary>
        BaseReportItem IPrintingRings.ReportData => ReportData;

        #endregion

        #region IUGGroupItem member

        /// <summary>
        /// Copies the state of another plane into this one and throws if the object is not a
        /// SPUGBasePlane. Limits and normal are cloned, while group and timing neighbours are
        /// shared references. Visibility, reverse view, saved views and bounding polygon are not
        /// copied.
        /// </summary>
        public override void AssignData(object anObj, UndoManager.AssignDataType assignType)
        {
            base.AssignData(anObj, assignType);
            
            if (!(anObj is SPUGBasePlane other)) throw new ArgumentException("Attempted AssignData from non SPUGBaseUGPlane object");

            _Guid = other._Guid;
            _ID = other._ID;
            _UGroup = other._UGroup;
            _UIndex = other._UIndex;
            _SequenceMode = other._SequenceMode;
            _AutoTimes = other._AutoTimes;
            _TimeSpan = other._TimeSpan;
            _StartTime = other._StartTime;
            _ProgOffsetDelay = other._ProgOffsetDelay;
            _ProgStartTime = other._ProgStartTime;
            _InholeIncDelay = other._InholeIncDelay;
            _BoundaryLimits = (T3DRectPrism)other._BoundaryLimits?.Clone();
           _Normal = (T3DVector)other._Normal.Clone();
            _ParentTiming = other._ParentTiming;
            _ChildTiming = other._ChildTiming;

            Calnoza.Utils.CalnozaUtils.CopyList(_Holes, other.Holes);
        }

        public virtual string GetDisplayName()
        {
            return _ID;
        }

        public virtual string GetDescription()
        {
            return "";
        }

        /// <summary>
        /// Only moves the saved group index; the ring is repositioned the next time Link reinserts
        /// it.
        /// </summary>
        public void MoveDown()
        {
            _UIndex++;
        }
        #endregion

    }
}
#endregion Class Definition
