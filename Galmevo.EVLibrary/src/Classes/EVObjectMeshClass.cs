/*
 * Wraps an EVObjectMesh as an immobile entity placed at a manual translation, with an angle and an
 * image-inversion flag carried alongside it. Drawing depends on the OpenGL viewport: GetViewObject
 * builds a mesh view object only for an EVOpenGLControl, and PrintRender copies that control's
 * screen bitmap into the print rectangle. Grips and extents offset the mesh vertices by the
 * translation but ignore the angle. Clone makes a fresh instance and fills it through AssignData,
 * which clones the mesh, and the XML read and write steps run after the base data in the same
 * order.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Xml;
using System.Xml.Serialization;
using Galmevo.EVLibrary.ViewObjects;
using Calnoza.Utils.IO;

namespace Galmevo.EVLibrary.Classes
{
	[XSerializable()]
	public class EVObjectMeshClass : BaseEntity, IXmlSerializable, ICloneable
	{
		protected EVObjectMesh _ObjectMesh = null;
		T3DVector _ManualTranslate = new T3DVector();
		double _ManualAngle = 0;
		bool _InvertImages = false;

		public EVObjectMeshClass()
		{
			// The other constructors chain to this one, so every instance starts with these two
			// flags set.
			UseOwnStates = true;
			Immobile = true;
		}

		public EVObjectMeshClass(EVObjectMesh objectMesh)
			: this()
		{
			// The mesh reference is stored as given, so changes to that mesh object show through
			// this entity.
			_ObjectMesh = objectMesh;
		}

		public EVObjectMeshClass(ILayer alayer)
			: this()
		{
			// The `as` cast leaves Layer null for a layer that is not a BaseLayer.
			Layer = alayer as BaseLayer;
		}

		public EVObjectMesh ObjectMesh
		{
			get { return _ObjectMesh; }
		}

		public T3DVector ManualTranslate
		{
			get { return _ManualTranslate; }
			// The setter hands the value to AssignData on the existing field object instead of
			// replacing the field reference.
			set { _ManualTranslate.AssignData(value); }
		}

		public double ManualAngle
		{
			get { return _ManualAngle; }
			set { _ManualAngle = value; }
		}

		public bool InvertImages
		{
			get { return _InvertImages; }
			set { _InvertImages = value; }
		}

		public override void PrintRender(Graphics gr, Rectangle rect, IScalePrintViewport viewport, float screenPrint)
		{
			if (viewport is EVOpenGLControl)
			{
				// Maps the control's corners (0,0) and (Width-1, Height-1) into rect and stretches
				// the bitmap between them; other viewports print nothing.
				System.Drawing.Point p1 = (viewport as EVOpenGLControl).ScreenToRect(new System.Drawing.Point(0, 0), rect);
				System.Drawing.Point p2 = (viewport as EVOpenGLControl).ScreenToRect(new Point((viewport as EVOpenGLControl).Width - 1, (viewport as EVOpenGLControl).Height - 1), rect);
				gr.DrawImage((viewport as EVOpenGLControl).GetScreenBitmap(this), new Rectangle(p1, new Size(p2.X-p1.X, p2.Y-p1.Y)));
			}
		}

		public override IViewObject GetViewObject(IDataView viewer)
		{
			if (viewer is EVOpenGLControl)
				return new EVMeshViewObject(this, viewer);
			else
				return null;
		}

		public override T3DVector GetOrigin()
		{
			return new T3DVector(_ManualTranslate);
		}

		public override IEnumerable<T3DVector> Grips()
		{
			// Gives at most one grip, the first vertex shifted by the translation: vertex (1,2,3)
			// with translation (10,0,0) yields (11,2,3); an empty vertex array yields none.
			if (_ObjectMesh.Vertices.Length > 0)
			{
				ObjVertex o = _ObjectMesh.Vertices[0];
				yield return new T3DVector(o.Vertex.X + _ManualTranslate.X, o.Vertex.Y + _ManualTranslate.Y, o.Vertex.Z + _ManualTranslate.Z);
			}
		}

		public override void GetExtents(T3DRectPrism rect)
		{
			foreach (var v in _ObjectMesh.Vertices)
			   rect.Include(new T3DVector(v.Vertex.X + _ManualTranslate.X, v.Vertex.Y + _ManualTranslate.Y, v.Vertex.Z + _ManualTranslate.Z));
		}

		#region ICloneable implementation

		public override void AssignData(object anObj, QuateLio.UndoManager.AssignDataType assignType)
		{
			EVObjectMeshClass that = anObj as EVObjectMeshClass;
			// Throws before base.AssignData, so a wrong type leaves this object untouched.
			if (that == null)
				throw new ArgumentException("Attempted AssignData from non EVObjectMeshClass object");
			base.AssignData(anObj, assignType);
			// Cloning gives each entity its own mesh, so editing one after an undo copy does not
			// alter the other.
			_ObjectMesh = (EVObjectMesh)that._ObjectMesh.Clone();
			_ManualTranslate.AssignData(that._ManualTranslate);
			_ManualAngle = that._ManualAngle;
			_InvertImages = that._InvertImages;
		}
		#endregion
		#region IXmlSerializable Members

		public override void ReadXml(XmlReader reader)
		{
			base.ReadXml(reader);
			XmlExtendedReader xr = reader as XmlExtendedReader;
			_ObjectMesh = (EVObjectMesh)xr.ReadObjectValue("Mesh");
			// Unlike the property setter, this replaces the field with the object that was read.
			_ManualTranslate = (T3DVector)xr.ReadObjectValue("ManualTranslate");
			_ManualAngle = xr.ReadDouble("ManualAngle");
			// The current value, false on a new instance, is passed as the default.
			_InvertImages = xr.ReadBool("InvertImages", _InvertImages);
		}

		public override void WriteXml(XmlWriter writer)
		{
			base.WriteXml(writer);
			XmlExtendedWriter xw = writer as XmlExtendedWriter;
			xw.WriteValue("Mesh", _ObjectMesh);
			xw.WriteValue("ManualTranslate", _ManualTranslate);
			xw.WriteValue("ManualAngle", _ManualAngle);
			xw.WriteValue("InvertImages", _InvertImages);
		}

		#endregion

		public override object Clone()
		{
			EVObjectMeshClass result = new EVObjectMeshClass();
			result.AssignData(this);
			return result;
		}
	}
}
