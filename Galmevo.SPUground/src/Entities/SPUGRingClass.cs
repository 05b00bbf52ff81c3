/*
 * Models one ring of boreholes as a plane that also has a drill direction and a burden. The drill
 * direction decides which way the plane normal points, because the SetNormal override flips the
 * normal to agree with it. Hole vectors are converted to and from dip/dump relative to that normal
 * through DipDumpConverter. The bounding polygon is fitted through hole collars and toes, or
 * handed to the owning blast when there are fewer than two holes. Serialization, AssignData and
 * Clone all add drill direction and burden to the base plane data.
 */
using System;
using System.Collections.Generic;
using System.Drawing.Design;
using System.Linq;
using System.Xml.Serialization;

using Calnoza.Utils;
using Calnoza.Utils.IO;
using Calnoza.WinForms;

using DevExpress.Utils.Menu;

using Galmevo.EVLibrary;
using Galmevo.SPReporting.Classes;
using Galmevo.SPUground.Classes;
using Galmevo.SPUground.Forms;
using Galmevo.SPUground.ViewObjects;
using static QuateLio.UndoManager;

namespace Galmevo.SPUground.Entities
{
    /// <summary>Class derived from BasePlane, designed to hold a single horizontal/inclinded plane of boreholes
    /// </summary>
    [XSerializable]
    public class SPUGRingClass : SPUGBasePlane, IXmlSerializable, ICloneable
    {
        /// <summary>
        /// Defaults to the X axis. SetNormal and AssignData both use it, which is why ReadXml
        /// replaces a missing value with a default derived from the normal.
        /// </summary>
        private T3DVector _DrillDirection = T3DVector.XUnitVector;
        private double    _RingBurden = 2.0;

        public SPUGRingClass() : base() { }
        /// <summary>
        /// The offset is stored in ProgOffsetDelay; nothing else differs from the default
        /// constructor.
        /// </summary>
        public SPUGRingClass(double ringoffset) : this() 
        {
            ProgOffsetDelay = ringoffset; 
        } 
        /// <summary>
        /// Takes the holes over from another plane; this ring's own drill direction and burden keep
        /// their defaults.
        /// </summary>
        public SPUGRingClass(SPUGBasePlane copyFrom) : this()
        {
            // The list is copied first because copyFrom.Holes is cleared on the next line.
            var holes = new List<SPUGHole>(copyFrom.Holes);
            copyFrom.Holes.Clear();
            copyFrom.AssignData(copyFrom, AssignDataType.Undo);
            foreach (var h in holes)
            {
                _Holes.Add(h);
                // Each moved hole's back-reference is repointed so it reports this ring as its
                // owner.
                h._Ring = this;
            }
        }

        public T3DVector DrillDirection => _DrillDirection;

        /// <summary>Burden</summary>
        public double RingBurden
        {
            get => _RingBurden;
            set
            {
                _RingBurden = value;
            }
        }

        /// <summary>
        /// Result is in radians from Math.Asin: a normal of (1,0,0) gives 0, and a normal with Z =
        /// -0.5 gives asin(0.5) ≈ 0.5236.
        /// </summary>
        public double RingDump => Math.Asin(-_Normal.Z);

        /// <summary>Drillling direction of the ring</summary>
        public CardinalDirections.CardinalDirection DrillCardionalDirection
        {
            get => CardinalDirections.CardinalDirectionFromVector(_DrillDirection);
            set
            {
                _DrillDirection = CardinalDirections.VectorFromCardinalDirection(value);
                // The current normal is passed back through SetNormal so it flips, if needed, to
                // agree with the new drill direction.
                SetNormal(_Normal);
            }
        }
        /// <summary>Drillling direction of the ring</summary>
        public string DrillCardinalDirectionString => CardinalDirections.DirectionStringFromVector(_DrillDirection);

        /// <summary>Drillling direction of the ring</summary>
        public string DrillCardinalDirectionShortString => CardinalDirections.ShortDirectionStringFromVector(_DrillDirection);

        /// <summary>Covert a nominal hole direction to RINGDUMP</summary>
        /// <param name="holeVector">The Hole vector</param>
        /// <returns></returns>
        public double HoleDump(T3DVector holeVector) => HoleDump(_Normal, holeVector);

        /// <summary>Covert a nominal hole direction to RINGDUMP (ie, relative to the plane of the Nonmal)</summary>
        /// <param name="normal">The Plane's normal</param>
        /// <param name="holeVector">The Hole Vector</param>
        /// <returns>The Derived RingDump Value</returns>
        public static double HoleDump(T3DVector normal, T3DVector holeVector)
        {
            // Both the dip and dump overloads call the same converter and keep only one of its two
            // outputs.
            DipDumpConverter.ToDipDump(normal, holeVector, out var dump, out var dip);
            return dump;
        }

        /// <summary>Covert a nominal hole direction to dip</summary>
        /// <param name="holeVector">The Hole vector</param>
        /// <returns></returns>
        public double HoleDip(T3DVector holeVector) => HoleDip(_Normal, holeVector);

        /// <summary>Covert a nominal hole direction to dip (ie, relative to the plane of the Nonmal)</summary>
        /// <param name="normal">The Plane's normal</param>
        /// <param name="holeVector">The Hole Vector</param>
        /// <returns>The Derived Dip Value</returns>
        public static double HoleDip(T3DVector normal, T3DVector holeVector)
        {
            DipDumpConverter.ToDipDump(normal, holeVector, out var dump, out var dip);
            return dip;
        }

        public T3DVector GetDipDumpEndPoint(double dip, double dump) => GetDipDumpEndPoint(_Normal, dip, dump);

        /// <summary>
        /// The converter takes dump before dip, the reverse of this method's parameter order.
        /// </summary>
        public static T3DVector GetDipDumpEndPoint(T3DVector normal, double dip, double dump)
        {
            return DipDumpConverter.FromDipDump(normal, dump, dip);
        }

        /// <summary>Set the normal of the plane</summary>
        /// <param name="normal">The new normal of the plane</param>
        protected override void SetNormal(T3DVector normal)
        {
            // The normal is kept so its dot product with the drill direction is positive. With
            // drill (1,0,0), normal (-1,0,0) gives -1 and is stored as (1,0,0). A perpendicular
            // normal such as (0,1,0) gives 0 and is also reversed, to (0,-1,0).
            if (T3DVector.DotProduct(normal, _DrillDirection) > 0 ) base.SetNormal(normal);
            else base.SetNormal(normal.Reverse());
        }

        public override T3DVector GetCentreOfMass()
        {
            // Falls back in order: bounding polygon centroid, then null when there are no holes,
            // then the centre of all collars and toes together.
            if (BoundingPolygon.Count > 0) return EVGeometricAlgor.CentreOfMass(BoundingPolygon);
            if (_Holes.Count == 0) return null;
            return EVGeometricAlgor.CentreOfMass(_Holes.Select(x => x.Coords).Concat(_Holes.Select(x => x.ToePt)));
        }

        public override void UpdateBoundingPolygon()
        {
            BoundingPolygon.Clear();
            // With zero or one hole a plane cannot be fitted. The polygon stays empty unless the
            // owner is an SPUGBlast that fills it.
            if(_Holes.Count < 2)
            {
                (Owner as SPUGBlast)?.SetSingleHoleRingPolygon(this);
                return;
            }

            var allPts = new List<T3DVector>();
            foreach (var h in _Holes)
            {
                allPts.Add(h.Coords);
                allPts.Add(h.GetToePoint());
            }
            // Collars and toes together give two points per hole, so at least four points reach
            // the fit. A null output leaves the polygon empty.
            PlaneOfBestFit(allPts, out List<T3DVector> bpoly);

            if(bpoly != null) BoundingPolygon.AddRange(bpoly);
        }

        public override string GetDisplayName() => Fullname;
        public override string GetDescription() =>
            string.Format(Properties.strResources.stRingDescription, Fullname, _Holes.Count);

        /// <summary>
        /// Only OpenGL viewers get a view object; every other viewer gets null.
        /// </summary>
        public override IViewObject GetViewObject(IDataView viewer) =>
            (viewer is EVOpenGLControl) ? new SPUGRingViewObj(this, viewer) : (IViewObject)null;

        public override bool Edit(ToolManager manager, List<BaseEntity> group, IViewObject editViewObj, int grip)
        {
            // The view object and grip are not used; the edit form works on the owner and the
            // selected group.
            return frmEditRing.Execute(AppUtils.MainForm, Owner, group);
        }

        public override void AddInformation(List<String> info, int grip)
        {
            info.Add($"Ring {Fullname} holding {Holes.Count} holes");
            base.AddInformation(info, grip);
        }

        /// <summary>
        /// Changes the drill direction only when the drawn arrow crosses an edge of the bounding
        /// polygon in screen space. A polygon under four points, or an arrow crossing no edge,
        /// leaves the ring unchanged.
        /// </summary>
        public void ApplyDrillDirectionArrow(T3DVector start, T3DVector end, IEditView editView)
        {
            if (BoundingPolygon == null
             || BoundingPolygon.Count < 4) return;
            var screenPts = BoundingPolygon.Select(x => editView.WorldToScreen(x)).ToList();
            var hitStart = editView.WorldToScreen(start);
            var hitEnd = editView.WorldToScreen(end);
            var success = false;
            for(var i = 0; i < screenPts.Count; ++i)
            {
                var a = screenPts[i];
                // The modulo closes the polygon: with four points, i = 3 pairs point 3 with point
                // 0.
                var b = screenPts[(i + 1) % screenPts.Count];
                if(EVGeometricAlgor.LineSegmentIntercept(a, b, hitStart, hitEnd, out var o))
                {
                    success = true;
                    break;
                }
            }
            if (!success) return;

            // The arrow's world direction becomes the drill direction, and the normal is then
            // re-oriented to match.
            _DrillDirection = (end - start).Normalized();
            SetNormal(_Normal);
        }

        /// <summary>
        /// A missing normal gives the X axis. A normal within 0.001 of vertical gives the Z axis.
        /// Any other normal is flattened onto the horizontal, e.g. (0.6,0,0.8) has Z dot 0.8, so it
        /// becomes (0.6,0,0) normalized to (1,0,0).
        /// </summary>
        private void SetDefaultDrillDirection()
        {
            if (_Normal is null)
            {
                _DrillDirection = T3DVector.XUnitVector;
                return;
            }
            if (Math.Abs(Math.Abs(T3DVector.DotProduct(T3DVector.ZUnitVector, _Normal)) - 1.0) < 0.001)
                _DrillDirection = T3DVector.ZUnitVector;
            else
                _DrillDirection = new T3DVector(_Normal.X, _Normal.Y, 0.0).Normalized();
        }

        /// <summary>
        /// Base data is read first so the normal is available when a missing drill direction must
        /// be derived from it. The read order matches WriteXml.
        /// </summary>
        public override void ReadXml(System.Xml.XmlReader reader)
        {
            base.ReadXml(reader);
            var xR = reader as XmlExtendedReader;
            _DrillDirection = (T3DVector)xR.ReadObjectValue("DrillDirection");
            if (_DrillDirection is null) SetDefaultDrillDirection();
            // When the value is absent, the current burden is kept, which is 2.0 on a freshly
            // constructed ring.
            _RingBurden = xR.ReadDouble("RingBurden", _RingBurden);

        }
        public override void WriteXml(System.Xml.XmlWriter writer)
        {
            base.WriteXml(writer);
            var xW = writer as XmlExtendedWriter;
            xW.WriteValue("DrillDirection", _DrillDirection);
            xW.WriteValue("RingBurden", _RingBurden);
        }

        /// <summary>
        /// The type check throws before any state changes. The drill direction is filled into this
        /// ring's existing vector rather than replaced.
        /// </summary>
        public override void AssignData(object anObj, AssignDataType assignType)
        {
            var r = anObj as SPUGRingClass;
            if (r == null) throw new ArgumentException("Attempted AssignData from non SPUGRingClass object");
            base.AssignData(anObj, assignType);
            _DrillDirection.AssignData(r._DrillDirection);
            _RingBurden = r._RingBurden;
        }
        public override object Clone()
        {
            // The copy is made through AssignData on a new empty ring, so the clone carries
            // whatever AssignData transfers.
            var r = new SPUGRingClass();
            r.AssignData(this);
            return r;
        }
    }
}
