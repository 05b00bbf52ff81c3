using System;
using Calnoza.Utils.IO;
using System.Collections.Generic;
using Galmevo.SPUground.Classes;
using Galmevo.EVLibrary;
using Galmevo.CommonDesign;
using static QuateLio.UndoManager;
using System.Xml;
using System.Xml.Serialization;
using System.Linq;
using Galmevo.SPUground.Forms;
using Galmevo.SPUground.ViewObjects;
using Calnoza.WinForms;

namespace Galmevo.SPUground.Entities
{
	[XSerializable]
	public class SPUGPlaneClass : SPUGBasePlane, IXmlSerializable, ICloneable
	{
		#region Constructors
		public SPUGPlaneClass()
		{
		}
		public SPUGPlaneClass(double ringoffset)
		{
			ProgOffsetDelay = ringoffset;
		}
		public SPUGPlaneClass(SPUGBasePlane copyFrom)
		{
			// Moves the source plane's holes to this plane and gives each hole this plane as its ring.
			// The AssignData call is made on copyFrom with itself as the source.
			var holes = new List<SPUGHole>(copyFrom.Holes);
			copyFrom.Holes.Clear();
			copyFrom.AssignData(copyFrom, AssignDataType.AssignTypeCopy);
			foreach(SPUGHole hole in holes) {
				_Holes.Add(hole);
				hole._Ring = this;
			}
		}
		#endregion
		#region Overriden Methods
		public override T3DVector GetCentreOfMass()
		{
			// Prefers the fitted polygon. It falls back to the hole collars, and gives null when
			// there are no holes.
			if(BoundingPolygon.Count > 0) {
				return EVGeometricAlgor.CentreOfMass(BoundingPolygon);
			}
			if(_Holes.Count == 0) {
				return null;
			}
			var coords = _Holes.Select(x => x.Coords);
			return EVGeometricAlgor.CentreOfMass(coords);
		}
		public override void UpdateBoundingPolygon()
		{
			// Cleared first so an empty plane or a failed fit leaves no stale polygon.
			BoundingPolygon.Clear();
			if(_Holes.Count == 0) {
				return;
			}
			List<T3DVector> boundPoly;
			List<T3DVector> coords = new List<T3DVector>();
			foreach(SPUGHole h in _Holes) {
				coords.Add(h.Coords);
			}
			PlaneOfBestFit(coords, out boundPoly);
			if(boundPoly != null) {
				BoundingPolygon.AddRange(boundPoly);
			}
		}

		/// <summary>
		/// Returns the display name of the Plane.
		/// </summary>
		public override string GetDisplayName()
		{
			return String.Format("{0}", String.Format(Properties.strResources.stPlaneName, Fullname));
		}

		/// <summary>
		/// Returns a string description of the current Plane.
		/// </summary>
		public override string GetDescription()
		{
			return String.Format(Properties.strResources.stPlaneDescription, Fullname, _Holes.Count);
		}

		public override IViewObject GetViewObject(IDataView viewer)
		{
			if(viewer is EVOpenGLControl) {
				return new SPUGPlaneViewObj(this, viewer);
			}
			return null;
		}

		public override bool Edit(ToolManager manager, List<BaseEntity> group, IViewObject editViewObj, int grip)
		{
			return frmEditRing.Execute(AppUtils.MainForm, Owner, group);
		}

		protected override int GetRank()
		{
			return 90;
		}

		/// <summary>
		/// Add HUD information for display in the status bar.
		/// </summary>
		/// <param name="info">List to add information to. Each item added on a seperate row.</param>
		/// <param name="grip">The item grip that is currently being drawn.</param>
		public override void AddInformation(List<string> info, int grip)
		{
			// Status Bar
			info.Add(String.Format("Plan {0} holding {1} holes", Fullname, Holes.Count));
			base.AddInformation(info, grip);
		}
		#endregion

		#region Database Methods

		public override void ReadXml(XmlReader reader)
		{
			base.ReadXml(reader);
		}
		public override void WriteXml(XmlWriter writer)
		{
			base.WriteXml(writer);
		}

		#endregion

		#region Cloneable/IUndoDataObject Interface

		///
		/// Override AssignData so you can copy properties from one instance to another.
		///
		public override void AssignData(Object anObj, AssignDataType assignType)
		{
			SPUGPlaneClass ring = anObj as SPUGPlaneClass;
			if(ring == null) {
				throw new ArgumentException("Attempted AssignData from non SPUGPlaneClass object");
			}
			base.AssignData(anObj, assignType);
		}

		///
		/// Override clone so you can create a new instance and copy all proprties over to
		/// the new instance.  The object returned should be a copy of this instance.
		///
		public override Object Clone()
		{
			var copy = new SPUGPlaneClass();
			copy.AssignData(this);
			return copy;
		}
		#endregion
	}
}
