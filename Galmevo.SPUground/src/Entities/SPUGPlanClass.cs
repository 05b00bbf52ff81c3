/*
 * Models a flat plan: a rectangle in X and Y held at one elevation, carrying section lines, that
 * can be drawn, gripped, stretched, saved and shown in a top-down view. The extents prism is the
 * source of the four-corner BoundingPolygon used for drawing, grips, origin, extents and view
 * fitting. Grips 0 to 3 stretch corners through GetStretchedPrism, which keeps each side at least
 * MIN_SIZE long; higher grips move section ends, and every Move ends with AfterMove, which pins
 * sections to the elevation and grows the extents to cover them. GetViewport looks along Z,
 * flipped by ToggleViewDirection, and GetDefaultView scales that view to fit.
 */
using System;
using Calnoza.Utils.IO;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Xml;
using System.Xml.Serialization;
using Galmevo.EVLibrary;
using Galmevo.SPUground.Classes;
using Galmevo.SPUground.Forms;
using Galmevo.SPUground.ViewObjects;
using QuateLio;
using static QuateLio.UndoManager;
using static QuateLio.UndoOperation;

using Calnoza.WinForms;

namespace Galmevo.SPUground.Entities
{
	[XSerializable]
	public class SPUGPlanClass : BaseEntity, IXmlSerializable, ICloneable, IRingViewable
	{

		/// <summary>
		/// Smallest side length a corner stretch may leave, and also the floor for the ortho scale
		/// in GetDefaultView.
		/// </summary>
		private const double MIN_SIZE = 5.0; // in m

		private string _ID;
		private double _Elevation;
		/// <summary>
		/// BoundingPolygon uses only the X and Y of this prism; its Z values are replaced by the
		/// elevation.
		/// </summary>
		private T3DRectPrism _Extents = new T3DRectPrism();
		private List<SectionClass> _Sections = new List<SectionClass>();

		/// <summary>
		/// Flips the eye direction in GetViewport; it is neither written by WriteXml nor copied by
		/// AssignData.
		/// </summary>
		private bool _ReverseView = false;

		#region Constructors

		public SPUGPlanClass()
		{
		}

		public SPUGPlanClass(ILayer layer, double elevation, string id)
		{
			Layer = layer;
			_ID = id;
			_Elevation = elevation;
		}

		#endregion

		#region Properties

		public string ID
		{
			get => _ID;
			set
			{
				_ID = value;
			}
		}

		public double Elevation
		{
			get => _Elevation;
			set
			{
				// Setting the elevation also moves every section's end points to it.
				SetElevation(value);
			}
		}

		public T3DRectPrism Extents => _Extents;

		/// <summary>
		/// Returns the polygon defining the Plan at its elevation.
		/// </summary>
		public IEnumerable<T3DVector> BoundingPolygon => GetBoundingPolygon(_Extents, _Elevation);

		public List<SectionClass> Sections => _Sections;

		#endregion

		#region Overriden Methods

		public override IViewObject GetViewObject(IDataView viewer)
		{
			if(viewer is EVOpenGLControl) {
				return new SPUGPlanViewViewObj(this, viewer);
			}
			return null;
		}

		public override bool Edit(ToolManager manager, List<BaseEntity> group, IViewObject editViewObj, int grip)
		{
			return frmEditPlanClass.Execute(AppUtils.MainForm, Owner, group);
		}

		protected override int GetRank()
		{
			return 91;
		}

		public override void AddInformation(List<string> info, int grip)
		{
			// Status Bar
			info.Add("Plan at elevation " + UnitsMgr.DisplayStrWithUnits(_Elevation, UnitType.Length, "F2"));
			base.AddInformation(info, grip);
		}

		public override T3DVector GetOrigin()
		{
			// The first corner is the one at min X and min Y, at the plan's elevation.
			return BoundingPolygon.First();
		}

		public override void GetExtents(T3DRectPrism rect)
		{
			foreach(T3DVector bp in BoundingPolygon) {
				rect.Include(bp);
			}
		}

		public override IEnumerable<T3DVector> Grips()
		{
			// The corners come first, as in GetGrip, followed by each section's grips.
			return BoundingPolygon.Concat(_Sections.SelectMany(x => x.Grips()));
		}

		// Four corner grips for stretching the extents then grip for each end of SectionClass
		public override int GripCount()
		{
			return 4 + (2 * _Sections.Count);
		}

		public override T3DVector GetGrip(int grip)
		{
			if(grip < 4) {
				return BoundingPolygon.ElementAt(grip);
			}
			// Grips 4 and 5 are the start and end of section 0, grips 6 and 7 those of section 1;
			// e.g. grip 7 gives (7 - 4) / 2 = 1 and, being odd, the end point.
			SectionClass section = _Sections[(grip - 4) / 2];
			return grip % 2 == 0 ? section.StartPt : section.EndPt;
		}

		public override string ToString()
		{
			return "Plan " + ID + " at elevation " + UnitsMgr.DisplayStrWithUnits(_Elevation, UnitType.Length, "F2");
		}

		public override void Move(T3DVector offset, int grip)
		{
			base.Move(offset, grip);
			// Moving the whole plan with no subselection shifts the extents and every section;
			// with an int subselection only that section moves, and the extents are left for
			// AfterMove to widen.
			if(grip == -1) {
				// Grip -1 indicates we need to move whole entity
				if(SubSelection == null) {
					_Extents = GetStretchedPrism(offset, grip);
					_Sections.ForEach(x => x.Move(offset));
				} else if(SubSelection is int subIndex) {
					var sections = _Sections[subIndex];
					sections.Move(offset);
				}
			} else if(grip < 4) {
				// Stretch the extents
				_Extents = GetStretchedPrism(offset, grip);
			} else {
				// Move the ends of the sections
				var section = _Sections[(grip - 4) / 2];
				if(grip % 2 == 0) {
					section.StartPt += offset;
				} else {
					section.EndPt += offset;
				}
			}
			AfterMove();
		}

		///
		/// After a move grip make sure the polygon points and the various
		/// extents are at the same invariant elevation.
		///
		public override void AfterMove()
		{
			base.AfterMove();
			// Moved section ends may carry a Z offset, so they are reset to the elevation before
			// the extents are widened. The extents only grow here: a section dragged outward
			// widens the plan, but dragging it back does not shrink it.
			SetElevation(_Elevation);
			foreach(var section in _Sections) {
				_Extents.Include(new T3DVector(section.StartPt.X, section.StartPt.Y, _Elevation));
				_Extents.Include(new T3DVector(section.EndPt.X, section.EndPt.Y, _Elevation));
			}
		}

		public override void PrintRender(Graphics gr, Rectangle rect, IScalePrintViewport viewport, float screenPrint)
		{
			SPUGBlast blast = Owner as SPUGBlast;
			if(!IsVisible()) {
				return;
			}

			Color clr = viewport.CheckPrintColor(_Layer.LayerColor);
			using(Pen p = EVOpenGLControl.CustomDashPen(clr, _Layer.LineWeight, BaseLayer.LayerLineStyle.Solid)) {
				using(var gp = new GraphicsPath()) {
					// Only the four corners are outlined here; the sections are not drawn by this
					// method.
					gp.AddPolygon(BoundingPolygon.Select(x => (PointF)viewport.WorldToRect(x, rect)).ToArray());
					gr.DrawPath(p, gp);
				}
			}

			// Draw the name label at the first corner
			if(_Layer.ShowLabels && _ID != "") {
				var block = TextBlock.CreateRightBlock();
				block.Add(_ID, Color.Blue, Color.White);
				block.PrintRender(gr, viewport, viewport.WorldToRect(BoundingPolygon.ElementAt(0), rect), 0, 0);
			}
		}

		///
		/// Allow SubSelection to be an int index into Sections[].
		///
		public override object[] AllSubSelectors()
		{
			// The subselectors are the section indices 0 to count - 1, which Move reads back as an
			// int.
			return Enumerable.Range(0, _Sections.Count).Select(x => (object)x).ToArray();
		}

		#endregion

		#region Various Resources

		public void SetExtentsElevation()
		{
			// Set Extents to match elevation
			_Extents.MinPt.Z = _Elevation;
			_Extents.MaxPt.Z = _Elevation;
		}

		public void AddSection(SectionClass section)
		{
			// Set its owner
			section.SetOwner(this);
			_Sections.Add(section);
			// The extents grow to cover the new section, while RemoveSection never shrinks them.
			_Extents.Include(new T3DVector(section.StartPt.X, section.StartPt.Y, _Elevation));
			_Extents.Include(new T3DVector(section.EndPt.X, section.EndPt.Y, _Elevation));
		}

		public void RemoveSection(SectionClass section)
		{
			_Sections.Remove(section);
		}

		public IEnumerable<T3DVector> GetStretchedBoundingPolygon(T3DVector offset, int grip)
		{
			return GetBoundingPolygon(GetStretchedPrism(offset, grip), _Elevation);
		}

		/// <summary>
		/// Returns the polygon defining a flat plane at the given elevation
		/// covering the given prism's X and Y extents.
		/// </summary>
		public static IEnumerable<T3DVector> GetBoundingPolygon(T3DRectPrism extents, double elevation)
		{
			return new[] {
				new T3DVector(extents.MinX, extents.MinY, elevation),
				new T3DVector(extents.MaxX, extents.MinY, elevation),
				new T3DVector(extents.MaxX, extents.MaxY, elevation),
				new T3DVector(extents.MinX, extents.MaxY, elevation)
			};
		}

		public T3DRectPrism GetStretchedPrism(T3DVector offset, int grip)
		{
			return GetStretchedPrism(_Extents, offset, grip);
		}

		public static T3DRectPrism GetStretchedPrism(T3DRectPrism original, T3DVector offset, int grip)
		{
			// The clone is changed and returned, so the plan's own extents change only when the
			// caller assigns the result; an unknown grip returns the original instance itself, not
			// a copy.
			var rect = (T3DRectPrism)original.Clone();
			// Grip -1 indicates we need to move whole entity
			if(grip == -1) {
				rect.Add(offset);
			} else if(grip == 0) {
				// Grips 0 to 3 follow the polygon's corner order: 0 is min X and min Y, 1 is max X
				// and min Y, 2 is max X and max Y, 3 is min X and max Y; each grip moves only the
				// two coordinates of its own corner.
				rect.MinPt.X += offset.X;
				rect.MinPt.Y += offset.Y;
				// The clamp keeps the moved corner at least MIN_SIZE from the opposite side: with
				// MaxPt.X at 20, a drag that would put MinPt.X at 18 leaves it at 15.
				rect.MinPt.X = Math.Min(rect.MinPt.X, rect.MaxPt.X - MIN_SIZE);
				rect.MinPt.Y = Math.Min(rect.MinPt.Y, rect.MaxPt.Y - MIN_SIZE);
			} else if(grip == 1) {
				rect.MaxPt.X += offset.X;
				rect.MinPt.Y += offset.Y;
				rect.MaxPt.X = Math.Max(rect.MaxPt.X, rect.MinPt.X + MIN_SIZE);
				rect.MinPt.Y = Math.Min(rect.MinPt.Y, rect.MaxPt.Y - MIN_SIZE);
			} else if(grip == 2) {
				rect.MaxPt.X += offset.X;
				rect.MaxPt.Y += offset.Y;
				rect.MaxPt.X = Math.Max(rect.MaxPt.X, rect.MinPt.X + MIN_SIZE);
				rect.MaxPt.Y = Math.Max(rect.MaxPt.Y, rect.MinPt.Y + MIN_SIZE);
			} else if(grip == 3) {
				rect.MinPt.X += offset.X;
				rect.MaxPt.Y += offset.Y;
				rect.MinPt.X = Math.Min(rect.MinPt.X, rect.MaxPt.X - MIN_SIZE);
				rect.MaxPt.Y = Math.Max(rect.MaxPt.Y, rect.MinPt.Y + MIN_SIZE);
			} else {
				return original;
			}
			return rect;
		}

		/// <summary>
		/// The transform of the plan's viewport.
		/// </summary>
		public T3DTransform GetTransform()
		{
			// Built from GetViewport on each call, so it follows the current extents and view
			// direction.
			EVOpenGLControlState viewport = GetViewport();
			return viewport.GetTransform();
		}

		private void SetElevation(double elev)
		{
			_Elevation = elev;
			foreach(var section in _Sections) {
				section.StartPt.Z = elev;
				section.EndPt.Z = elev;
			}
		}
		#endregion

		#region Database methods

		public override void ReadXml(XmlReader reader)
		{
			base.ReadXml(reader);
			var r = reader as XmlExtendedReader;
			_ID = r.ReadString("ID", _ID);
			_Elevation = r.ReadDouble("Elevation", _Elevation);
			_Extents = (T3DRectPrism)r.ReadObjectValue("Extents");
			r.ReadList("Sections", _Sections);
			// Owners are set after reading, so each loaded section points back to this plan.
			foreach(var section in _Sections) {
				section.SetOwner(this);
			}
		}
		public override void WriteXml(XmlWriter writer)
		{
			base.WriteXml(writer);
			var w = writer as XmlExtendedWriter;
			w.WriteValue("ID", _ID);
			w.WriteValue("Elevation", _Elevation);
			w.WriteValue("Extents", _Extents);
			w.WriteList("Sections", _Sections);
		}

		#endregion

		#region Cloneable/IUndoDataObject Interface

		public override object Clone()
		{
			var copy = new SPUGPlanClass();
			copy.AssignData(this);
			return copy;
		}

		public override void AssignData(object anObj, AssignDataType assignType)
		{
			SPUGPlanClass plan = anObj as SPUGPlanClass;
			if(plan == null) {
				throw new ArgumentException("Attempted AssignData from non SPUGPlanClass object");
			}

			_ID = plan.ID;
			_Elevation = plan._Elevation;
			_Extents.AssignData(plan._Extents);
			// The sections are cloned and given this plan as owner, so the copy shares no section
			// objects with the source.
			_Sections = new List<SectionClass>(plan._Sections.Select(x => (SectionClass)x.Clone()));
			foreach(var section in _Sections) {
				section.SetOwner(this);
			}
		}

		#endregion

		#region IRingViewable

		public void ToggleViewDirection(EVOpenGLControlState viewport)
		{
			_ReverseView = !_ReverseView;
			// Turning the eye line half a turn about the up vector, then placing the eye at the
			// centre plus that line, moves the camera to the opposite side of the same centre.
			var eyeLine = T3DVector.FromVector3(viewport.EyeLine);
			var upwards = T3DVector.FromVector3(viewport.EyeUpVector);
			var centre = T3DVector.FromVector3(viewport.CentreView);
			eyeLine.Rotate(upwards, Math.PI);
			viewport.EyePoint = centre.Add(eyeLine).ToVector3();
		}

		public EVOpenGLControlState GetRingView(System.Drawing.SizeF size, int mode = 0)
		{
			return GetDefaultView(size);
		}

		public EVOpenGLControlState GetDefaultView(System.Drawing.SizeF size)
		{
			var ringViewport = GetViewport();
			var transform = ringViewport.GetTransform();
			var bounds = new T3DRectPrism();

			// Calculate screen bounding volume using the polygon representing the plan.
			foreach(var p in BoundingPolygon) {
				bounds.Include(transform.Transform(p));
			}

			// Set viewport ortho scale
			double scale, orthoScale = scale = MIN_SIZE;
			if(!size.IsEmpty) {
				if(size.Width > size.Height) {
					// The axis with more extent per pixel limits the fit, with a 10% margin. E.g.
					// 200 by 50 bounds in an 800 by 400 view: 200 / 800 = 0.25 is greater than 50
					// / 400 = 0.125, so orthoScale = 200 * 1.1 * 400 / 800 = 110.
					if((bounds.XExtent / size.Width) > (bounds.YExtent / size.Height)) {
						orthoScale = bounds.XExtent * 1.1 * size.Height / size.Width;
					} else {
						orthoScale = bounds.YExtent * 1.1;
					}
				} else {
					if((bounds.XExtent / size.Width) > (bounds.YExtent / size.Height)) {
						orthoScale = bounds.XExtent * 1.1;
					} else {
						orthoScale = bounds.YExtent * 1.1 * size.Width / size.Height;
					}
				}
			}
			ringViewport.OrthoScale = Math.Max(orthoScale, scale);
			return ringViewport;
		}

		public EVOpenGLControlState GetViewport()
		{
			// Looks down the Z axis by default; reversing flips the eye line so the plan is seen
			// from the other side.
			var eyeLine = new T3DVector(0, 0, 1);
			var upwards = new T3DVector(0, 1, 0);  // With upwards towards global +Y

			if(_ReverseView) {
				eyeLine.Scale(-1);
			}

			// The view is centred on the middle of the extents.
			return EVOpenGLControlState.SetFromWorldCentre(_Extents.Centre(), eyeLine, upwards, 5000);
		}

		#endregion
	}
}
