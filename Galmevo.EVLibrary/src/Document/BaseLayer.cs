/*
 * Defines a layer, which holds its entities and drawing style, and a layer group, which holds
 * layers and presents their shared flags as one value. A change to a layer is recorded in the
 * layer's own DataState and forwarded through its group to the manager's Invalidate; a group
 * forwards changes straight to the manager. Only library code adds and removes entities. Both
 * classes save their settings as named XML values, and each read passes a fallback that matches
 * the property's initial default.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;
using Calnoza.Utils.IO;

namespace Galmevo.EVLibrary
{
	/// <summary>
	/// A layer: the entities placed on it and how they draw (colour, line, point and fill style).
	/// </summary>
	[XSerializable]
	public class BaseLayer : ILayer, IXmlSerializable
	{
		/// <summary>
		/// Line styles. Solid, Dashed, Dotted and DotDash are drawn; the other names stand for one
		/// of them as their callers name it.
		/// </summary>
		public enum LayerLineStyle
		{
			Solid = 0,
			Dashed = 1,
			Dotted = 2,
			DotDash = 3,
			/// <summary>
			/// From here on every name is an alias: Dash equals Dashed, for example, and ToString
			/// on a value that has several names may return any of them.
			/// </summary>
			Normal = Solid,
			SOLIDLINE = Solid,
			lineSolid = Solid,
			psSolid = Solid,
			LtTypeCont = Solid,
			BlastHole = Solid,
			Dash = Dashed,
			Dashed2 = Dashed,
			DASHEDLINE = Dashed,
			HiddenDashed = Dashed,
			lineDash = Dashed,
			lineGap = Dashed,
			psDash = Dashed,
			lineDot = Dotted,
			Dash_Dot = DotDash
		}

		public enum LayerPointStyle
		{
			Cross = 0,
			Dot = 1,
			Square = 2,
			Triangle = 3,
			Marker = 4,
			Icon = 5,
			lpsNone = 6,
			/// <summary>
			/// Alias of Cross, sharing the value 0.
			/// </summary>
			psCross = Cross
		}

		public enum LayerBrushStyle
		{
			Solid = 0,
			Hatched = 1,
			None = 2
		}

		/// <summary>
		/// Internal so that BaseLayerManager can take snapshots of it directly; other code reads it
		/// through Entities.
		/// </summary>
		internal readonly List<BaseEntity> _Entities = new List<BaseEntity>();
		/// <summary>
		/// Flags this layer has raised since the last BaseLayerManager.Refresh.
		/// BaseLayerManager.Update merges them into the manager's state.
		/// </summary>
		readonly SPInvalidationSet _DataState = new SPInvalidationSet();
		/// <summary>
		/// Filled from the mask that BaseLayerManager.EnsureLayerExists receives when it creates
		/// the layer.
		/// </summary>
		readonly SPInvalidationSet _UpdateMask = new SPInvalidationSet();

		public BaseLayer()
		{
		}

		public BaseLayer(int id, string name)
		{
			ID = id;
			Name = name;
		}

		public IInvalidationSet DataState => _DataState;
		public IInvalidationSet UpdateMask => _UpdateMask;
		public string Name { get; set; }
		public bool HasSelected { get; set; }
		bool _Visible = true;

		/// <summary>
		/// Showing or hiding the layer has the views rebuild their objects from the visible layers.
		/// </summary>
		public bool Visible
		{
			get { return _Visible; }
			set
			{
				// Setting the current value again raises no invalidation.
				if (_Visible == value)
					return;
				_Visible = value;
				Invalidate(SPInvalidationSet.INVLD_LAYERS);
			}
		}
		public bool Locked { get; set; }
		public bool Frozen { get; set; }
		public bool ShowLabels { get; set; } = true;
		public Color LayerColor { get; set; } = Color.Black;
		public int LineWeight { get; set; } = 1;
		public LayerLineStyle LineStyle { get; set; }
		public LayerPointStyle PointStyle { get; set; }
		public LayerBrushStyle BrushStyle { get; set; }
		public bool InFillPolygons { get; set; }
		/// <summary>
		/// How solid filled polygons and surfaces are drawn, 0 to 100 (percent).
		/// </summary>
		public double Opacity { get; set; } = 100;
		public int ID { get; set; }
		public bool IsCustomLayer { get; set; }
		public int Count => _Entities.Count;
		public ILayerGroup Group { get; set; }
		/// <summary>
		/// Null until the layer is placed in a group that has a manager; until then Invalidate only
		/// records in DataState.
		/// </summary>
		public ILayerManager Manager => Group?.Manager;
		public IEnumerable<BaseEntity> Entities => _Entities;

		internal void AddEntity(BaseEntity entity)
		{
			// Adding an entity that is already on the layer does not add it twice, but it still
			// invalidates.
			if (!_Entities.Contains(entity))
				_Entities.Add(entity);
			Invalidate(SPInvalidationSet.INVLD_LAYERS);
		}

		internal void RemoveEntity(BaseEntity entity)
		{
			// Only an actual removal invalidates.
			if (_Entities.Remove(entity))
				Invalidate(SPInvalidationSet.INVLD_LAYERS);
		}

		public bool Delete(bool withUndo)
		{
			// The entities are deleted first. The result is false if the layer has no
			// BaseLayerGroup or is not in it, even though its entities are already gone by then.
			DeleteEntities(withUndo);
			return (Group as BaseLayerGroup)?.RemoveLayer(this) ?? false;
		}

		public void Invalidate(IInvalidationSet mask)
		{
			// Records in the layer's own state as well as the manager's, so the flag survives a
			// manager Refresh only until the next Update.
			_DataState.Union(mask);
			Manager?.Invalidate(mask);
		}

		public void SelectEntities()
		{
			// Loops over a snapshot, so changes to _Entities made while an entity's Selected is
			// being set cannot break the loop.
			foreach (BaseEntity entity in _Entities.ToArray())
				if (!entity.UnSelectable)
					entity.Selected = true;
		}

		public void DeSelectEntities()
		{
			foreach (BaseEntity entity in _Entities.ToArray())
				entity.Selected = false;
		}

		public void DeleteEntities(bool provideUndo)
		{
			// Loops over a snapshot, so entity deletions that change _Entities do not break the
			// loop. The false argument is passed to every delete.
			foreach (BaseEntity entity in _Entities.ToArray())
				entity.Delete(provideUndo, false);
		}

		/// <summary>
		/// An entity of the layer changed: the views rebuild the layer's view objects.
		/// </summary>
		public void UpdatedEntity()
		{
			// Two separate calls, so each flag reaches the manager through Invalidate.
			Invalidate(SPInvalidationSet.INVLD_COORDS);
			Invalidate(SPInvalidationSet.INVLD_LAYERS);
		}

		public void SetHasSelected()
		{
			// Recomputed from scratch each time; an empty layer gives false.
			HasSelected = _Entities.Exists(x => x.Selected);
		}

		public XmlSchema GetSchema()
		{
			return null;
		}

		public void ReadXml(XmlReader reader)
		{
			XmlExtendedReader x = (XmlExtendedReader)reader;
			x.ReadWrapper();
			ID = x.ReadInt("ID");
			Name = x.ReadString("Name");
			// Reading a hidden layer runs the Visible setter, which records INVLD_LAYERS in
			// DataState. When BaseLayerGroup.ReadXml does the reading, Group is not yet set, so
			// nothing reaches a manager.
			Visible = x.ReadBool("Visible", true);
			Locked = x.ReadBool("Locked", false);
			Frozen = x.ReadBool("Frozen", false);
			ShowLabels = x.ReadBool("ShowLabels", true);
			// Stored as the ARGB int written by WriteXml; black if the value is absent.
			LayerColor = Color.FromArgb(x.ReadInt("Color", Color.Black.ToArgb()));
			LineWeight = x.ReadInt("LineWeight", 1);
			// The stored int is cast without a range check, so any number becomes an enum value.
			LineStyle = (LayerLineStyle)x.ReadInt("LineStyle", 0);
			PointStyle = (LayerPointStyle)x.ReadInt("PointStyle", 0);
			BrushStyle = (LayerBrushStyle)x.ReadInt("BrushStyle", 0);
			InFillPolygons = x.ReadBool("InFill", false);
			Opacity = x.ReadDouble("Opacity", 100);
			// The saved flag is restored as it was. SetHasSelected recomputes it from the
			// entities.
			HasSelected = x.ReadBool("HasSelected", false);
			x.EndWrapper();
		}

		public void WriteXml(XmlWriter writer)
		{
			XmlExtendedWriter x = (XmlExtendedWriter)writer;
			x.WriteWrapper("Layer");
			x.WriteValue("ID", ID);
			x.WriteValue("Name", Name);
			x.WriteValue("Visible", Visible);
			x.WriteValue("Locked", Locked);
			x.WriteValue("Frozen", Frozen);
			x.WriteValue("ShowLabels", ShowLabels);
			x.WriteValue("Color", LayerColor.ToArgb());
			x.WriteValue("LineWeight", LineWeight);
			x.WriteValue("LineStyle", (int)LineStyle);
			x.WriteValue("PointStyle", (int)PointStyle);
			x.WriteValue("BrushStyle", (int)BrushStyle);
			x.WriteValue("InFill", InFillPolygons);
			x.WriteValue("Opacity", Opacity);
			x.WriteValue("HasSelected", HasSelected);
			x.EndWrapper();
		}
	}

	/// <summary>
	/// A named group of layers, shown in the layer list in SortOrder. A null state means its
	/// layers differ.
	/// </summary>
	[XSerializable]
	public class BaseLayerGroup : ILayerGroup, IXmlSerializable
	{
		/// <summary>
		/// Untyped list; every loop in this class casts its items to BaseLayer.
		/// </summary>
		readonly ArrayList _Layers = new ArrayList();

		public BaseLayerGroup()
		{
		}

		public BaseLayerGroup(BaseLayerManager manager, int id, string name, int sortOrder)
		{
			Manager = manager;
			ID = id;
			Name = name;
			SortOrder = sortOrder;
		}

		public int ID { get; set; }
		public bool IsCustomGroup { get; set; }
		public string Name { get; set; }
		public int SortOrder { get; set; }
		public ILayerManager Manager { get; internal set; }
		public IList Layers => _Layers;
		public int Count => _Layers.Count;

		/// <summary>
		/// Example: layers with Visible true and true give true, true and false give null. An empty
		/// group also gives null.
		/// </summary>
		bool? Common(Func<BaseLayer, bool> get)
		{
			bool? result = null;
			foreach (BaseLayer layer in _Layers)
			{
				if (result == null)
					result = get(layer);
				else if (result != get(layer))
					return null;
			}
			return result;
		}

		void SetAll(bool? value, Action<BaseLayer, bool> set)
		{
			// A null value leaves every layer as it is.
			if (value.HasValue)
				foreach (BaseLayer layer in _Layers)
					set(layer, value.Value);
		}

		/// <summary>
		/// Each layer's own setter does any invalidation; Visible, for example, only invalidates
		/// layers that actually change.
		/// </summary>
		public bool? Visible { get { return Common(x => x.Visible); } set { SetAll(value, (x, v) => x.Visible = v); } }
		public bool? Locked { get { return Common(x => x.Locked); } set { SetAll(value, (x, v) => x.Locked = v); } }
		public bool? Frozen { get { return Common(x => x.Frozen); } set { SetAll(value, (x, v) => x.Frozen = v); } }
		public bool? ShowLabels { get { return Common(x => x.ShowLabels); } set { SetAll(value, (x, v) => x.ShowLabels = v); } }

		public BaseLayer CreateLayer(int id, string name)
		{
			// CreateLayer neither invalidates nor checks IDs; EnsureLayerExists and CreateNewLayer
			// invalidate after calling it.
			BaseLayer layer = new BaseLayer(id, name) { Group = this };
			_Layers.Add(layer);
			return layer;
		}

		internal void AddLayer(BaseLayer layer)
		{
			// The layer is not taken out of its previous group here; Merge removes it there first.
			layer.Group = this;
			_Layers.Add(layer);
		}

		internal bool RemoveLayer(BaseLayer layer)
		{
			if (!_Layers.Contains(layer))
				return false;
			_Layers.Remove(layer);
			Invalidate(SPInvalidationSet.INVLD_LAYERS);
			return true;
		}

		public bool Delete(bool withUndo)
		{
			// The entities of every layer are deleted and the list emptied. The result is false if
			// there is no BaseLayerManager or the group is not in it.
			foreach (BaseLayer layer in _Layers.ToArray())
				layer.DeleteEntities(withUndo);
			_Layers.Clear();
			return (Manager as BaseLayerManager)?.RemoveGroup(this) ?? false;
		}

		public void Invalidate(IInvalidationSet mask)
		{
			// A group keeps no invalidation state of its own.
			Manager?.Invalidate(mask);
		}

		public void Show()
		{
			Visible = true;
			// Invalidates even when no layer changed, so the manager always sees INVLD_LAYERS.
			Invalidate(SPInvalidationSet.INVLD_LAYERS);
		}

		public void Hide()
		{
			Visible = false;
			Invalidate(SPInvalidationSet.INVLD_LAYERS);
		}

		public XmlSchema GetSchema()
		{
			return null;
		}

		public void ReadXml(XmlReader reader)
		{
			XmlExtendedReader x = (XmlExtendedReader)reader;
			x.ReadWrapper();
			ID = x.ReadInt("ID");
			Name = x.ReadString("Name");
			SortOrder = x.ReadInt("SortOrder", 0);
			x.ReadList("Layers", _Layers);
			// Layers read from XML carry no group, so the back-reference is set here.
			foreach (BaseLayer layer in _Layers)
				layer.Group = this;
			x.EndWrapper();
		}

		public void WriteXml(XmlWriter writer)
		{
			XmlExtendedWriter x = (XmlExtendedWriter)writer;
			x.WriteWrapper("Group");
			x.WriteValue("ID", ID);
			x.WriteValue("Name", Name);
			x.WriteValue("SortOrder", SortOrder);
			x.WriteList("Layers", _Layers);
			x.EndWrapper();
		}
	}
}
