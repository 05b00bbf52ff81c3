using Galmevo.EVLibrary.Classes;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;
using Calnoza.Utils.IO;
using QuateLio;

namespace Galmevo.EVLibrary
{
	/// <summary>
	/// The base of every drawable entity: its owner, layer, selection and group, its grips, and
	/// the undo hooks. An entity is linked while it sits on its layer and in its owner's
	/// collection; Delete and undo unlink it, redo links it back.
	/// </summary>
	[Serializable]
	public abstract class BaseEntity : IEntity, IUndoDataObject, IXmlSerializable, ICloneable
	{
		IEntityOwner _Owner;
		protected ILayer _Layer;
		int _Handle;
		int _Version;
		bool _Linked;

		public bool DeletedFlag;
		public bool MovedFlag;

		public IEntityOwner Owner
		{
			get { return _Owner; }
			set
			{
				_Owner = value;
				if (_Handle == 0 && value is BaseEntityOwner owner)
					_Handle = owner.GetNextHandle();
			}
		}

		/// <summary>
		/// Changing the layer of a linked entity moves it to the new layer's list.
		/// </summary>
		public ILayer Layer
		{
			get { return _Layer; }
			set
			{
				if (_Layer == value)
					return;
				if (_Linked)
					(_Layer as BaseLayer)?.RemoveEntity(this);
				_Layer = value;
				if (_Linked)
					(_Layer as BaseLayer)?.AddEntity(this);
			}
		}

		public bool Selected
		{
			get { return _Owner != null && _Owner.IsSelected(this); }
			set { _Owner?.PerformSelectEntity(this, value); }
		}

		public bool Immobile { get; set; }
		/// <summary>
		/// Set by entities that keep their own highlight and freeze states rather than their layer's.
		/// </summary>
		public bool UseOwnStates { get; set; }
		public bool UnSelectable { get; set; }
		public int Handle => _Handle;
		public int Version => _Version;
		public int Rank => GetRank();
		public BaseGroupEntity Group { get; set; }
		/// <summary>
		/// The part of the entity (e.g. a deck index) the last pick in a view hit; null for the
		/// whole entity.
		/// </summary>
		public object SubSelection { get; set; }
		public string ClassName => GetType().Name;

		/// <summary>
		/// The colour the entity draws in: its layer's colour.
		/// </summary>
		public virtual Color DrawingColor
		{
			get { return _Layer?.LayerColor ?? Color.Black; }
			set { }
		}

		/// <summary>
		/// The colour to draw in: black for black and white output, otherwise the layer's colour
		/// or (useLayerColor false) the entity's own.
		/// </summary>
		public virtual Color GetColor(bool blackAndWhite, bool useLayerColor)
		{
			if (blackAndWhite)
				return Color.Black;
			return useLayerColor && _Layer != null ? _Layer.LayerColor : DrawingColor;
		}

		protected virtual int GetRank()
		{
			return 0;
		}

		public virtual bool IsLike(IEntity testEntity)
		{
			return testEntity != null && testEntity.GetType() == GetType() && testEntity.Layer == Layer;
		}

		public virtual bool IsExact(IEntity testEntity)
		{
			return IsLike(testEntity);
		}

		public virtual bool IsVisible()
		{
			return _Layer == null || _Layer.Visible;
		}

		/// <summary>
		/// Puts the entity on its layer and into its owner's collection.
		/// </summary>
		public void AddToLayer()
		{
			// A layer read from another document (a paste) is swapped for the owner's layer of
			// the same ID.
			ILayerManager layers = _Owner?.LayerManager;
			if (_Layer != null && layers != null && !layers.LayerValid(_Layer))
				_Layer = layers.LayerByID(_Layer.ID) ?? layers.DefaultLayer;
			_Linked = true;
			(_Layer as BaseLayer)?.AddEntity(this);
			IList collection = Collection;
			if (collection != null && !collection.Contains(this))
				collection.Add(this);
		}

		public virtual bool Delete(bool withUndo = true, bool massive = false)
		{
			if (_Owner == null)
				return false;
			if (withUndo)
				_Owner.UndoManager.MarkForDeleteUndo(this);
			Selected = false;
			Unlink();
			Collection?.Remove(this);
			_Owner.RemoveEntity(this, massive);
			InvalidateCalculations();
			InvalidateDisplay();
			return true;
		}

		public virtual void Move(T3DVector offset, int grip)
		{
		}

		/// <summary>
		/// Moves the entity by a transform; rotate carries only the rotation, for directions.
		/// </summary>
		public virtual void TransformMove(T3DTransform aMoveTrans, double scale, double angle, T3DTransform rotate, bool provUndo)
		{
			if (provUndo)
				_Owner?.UndoManager.MarkForEditUndo(this);
			MovedFlag = true;
		}

		public virtual void AfterMove()
		{
		}

		public void Invalidate(IInvalidationSet mask)
		{
			_Owner?.Invalidate(mask);
		}

		public virtual void InvalidateDisplay()
		{
			_Version++;
			Invalidate(SPInvalidationSet.INVLD_COORDS);
			_Layer?.UpdatedEntity();
		}

		public virtual void InvalidateCalculations()
		{
			Invalidate(SPInvalidationSet.INVLD_ADDDELETE);
		}

		public virtual void SetNewManager(IEntityOwner newOwner)
		{
			Owner = newOwner;
		}

		public virtual T3DVector GetGrip(int grip)
		{
			return null;
		}

		public virtual int GripCount()
		{
			return 0;
		}

		public virtual IEnumerable<T3DVector> Grips()
		{
			for (int i = 0; i < GripCount(); i++)
				yield return GetGrip(i);
		}

		public virtual IViewObject GetViewObject(IDataView viewer)
		{
			return null;
		}

		/// <summary>
		/// The straight pieces the entity is drawn with, for printing; none by default.
		/// </summary>
		public virtual IEnumerable<SimpleLineSegment> GetLineSegments()
		{
			yield break;
		}

		public virtual T3DVector GetOrigin()
		{
			return GetGrip(0);
		}

		public virtual void GetExtents(T3DRectPrism rect)
		{
			foreach (T3DVector p in Grips())
				rect.Include(p);
		}

		/// <summary>
		/// Whether the entity may be drawn in the given view; all may by default.
		/// </summary>
		public virtual bool CheckForViewCulling(IEditView editor)
		{
			return true;
		}

		public virtual string GetStatusString()
		{
			T3DVector origin = GetOrigin();
			return origin == null ? ClassName : string.Format("{0}: {1}", ClassName, origin);
		}

		public virtual string CopyText()
		{
			return GetStatusString();
		}

		public virtual void AddInformation(List<string> info, int grip)
		{
			if (_Layer != null)
				info.Add(_Layer.Name);
		}

		/// <summary>Writes the entity's DXF entities (colour index bestColor); false when it has none.</summary>
		public virtual bool WriteDXF(System.Text.StringBuilder sb, int bestColor)
		{
			return false;
		}

		public virtual bool Verify(List<string> messages)
		{
			if (_Layer != null)
				return true;
			messages.Add(string.Format("{0} {1} has no layer", ClassName, _Handle));
			return false;
		}

		public virtual string GetID()
		{
			return _Handle.ToString();
		}

		/// <summary>
		/// Whether the grip may be dragged even though the entity is immobile.
		/// </summary>
		public virtual bool GripActive(int grip)
		{
			return false;
		}

		/// <summary>
		/// The parts of the entity that a selection polygon can select on their own.
		/// </summary>
		public virtual IEnumerable<SelectDataGrip> SubSelectors()
		{
			yield break;
		}

		public virtual object[] AllSubSelectors()
		{
			return new object[0];
		}

		public virtual bool CanGroup()
		{
			return true;
		}

		/// <summary>
		/// Edits the entities of one class together; true when a change was committed.
		/// </summary>
		public virtual bool Edit(ToolManager manager, List<BaseEntity> group, IViewObject editViewObj, int grip)
		{
			return false;
		}

		/// <summary>
		/// Prints the entity's line segments in its colour, as the view draws them.
		/// </summary>
		public virtual void PrintRender(Graphics gr, Rectangle rect, IScalePrintViewport viewport, float screenPrint)
		{
			using (Pen pen = EVOpenGLControl.CustomDashPen(viewport.CheckPrintColor(GetColor(false, viewport.UseLayerColor)), _Layer?.LineWeight ?? 1, _Layer?.LineStyle ?? BaseLayer.LayerLineStyle.Solid))
				foreach (SimpleLineSegment segment in GetLineSegments())
					gr.DrawLine(pen, viewport.WorldToRect(segment.Start, rect), viewport.WorldToRect(segment.End, rect));
		}

		public virtual void AfterLoad()
		{
		}

		Calnoza.Utils.BaseReportItem _ReportData;

		/// <summary>
		/// The entity's item in a report, made on first read; a reporting session sets it back to null.
		/// </summary>
		public Calnoza.Utils.BaseReportItem ReportData
		{
			get
			{
				if (_ReportData == null)
					MakeReportItem();
				return _ReportData;
			}
			set { _ReportData = value; }
		}

		/// <summary>
		/// Entities that appear in reports set ReportData here.
		/// </summary>
		protected virtual void MakeReportItem()
		{
		}

		public virtual void BeforePaste()
		{
		}

		public virtual void AfterPaste()
		{
		}

		#region IUndoDataObject

		public IList Collection => (_Owner as BaseEntityOwner)?.GetCollection(this);

		public virtual void AssignData(object anObj, UndoManager.AssignDataType assignType)
		{
			BaseEntity other = (BaseEntity)anObj;
			Layer = other._Layer;
			Immobile = other.Immobile;
			UnSelectable = other.UnSelectable;
		}

		/// <summary>
		/// Copies another entity's data, as a clone does.
		/// </summary>
		public void AssignData(object anObj)
		{
			AssignData(anObj, UndoManager.AssignDataType.Clone);
		}

		public virtual object Clone()
		{
			BaseEntity result = (BaseEntity)MemberwiseClone();
			result._Linked = false;
			result._Handle = 0;
			result.Group = null;
			return result;
		}

		public virtual void Link()
		{
			AddToLayer();
		}

		/// <summary>
		/// Takes the entity off its layer (undo of an add, redo of a delete; with Link, a move to
		/// another ring or group).
		/// </summary>
		public virtual void Unlink()
		{
			_Linked = false;
			(_Layer as BaseLayer)?.RemoveEntity(this);
		}

		/// <summary>
		/// Called by the undo manager just before it records an edit of this entity.
		/// </summary>
		public virtual void MarkEdit()
		{
		}

		public virtual void Invalidate(UndoOperation.UndoOperationType uType)
		{
			// An entity that undo or redo took out of the project leaves the selection
			if (uType == UndoOperation.UndoOperationType.Delete && !_Linked && _Owner != null && _Owner.IsSelected(this))
				_Owner.PerformSelectEntity(this, false);
			InvalidateCalculations();
			InvalidateDisplay();
		}

		public virtual int UndoSize()
		{
			return 64;
		}

		#endregion

		#region IXmlSerializable

		public XmlSchema GetSchema()
		{
			return null;
		}

		public virtual void ReadXml(XmlReader reader)
		{
			XmlExtendedReader xreader = (XmlExtendedReader)reader;
			_Handle = xreader.ReadInt("Handle", 0);
			_Layer = xreader.ReadObjectValue("Layer") as ILayer;
			Immobile = xreader.ReadBool("Immobile", false);
			UnSelectable = xreader.ReadBool("UnSelectable", false);
		}

		public virtual void WriteXml(XmlWriter writer)
		{
			XmlExtendedWriter xwriter = (XmlExtendedWriter)writer;
			xwriter.WriteValue("Handle", _Handle);
			xwriter.WriteObjectRef("Layer", _Layer);
			xwriter.WriteValue("Immobile", Immobile);
			xwriter.WriteValue("UnSelectable", UnSelectable);
		}

		#endregion
	}
}
