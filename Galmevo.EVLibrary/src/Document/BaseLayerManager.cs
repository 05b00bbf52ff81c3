/*
 * Owns an ordered list of layer groups and looks up layers across all of them, group by group and
 * then layer by layer. Its DataState collects invalidations: manager-level changes are added
 * directly, Update pulls in each layer's DataState, and Refresh clears all of them. So Update must
 * run before the state is read, and Refresh once the views have caught up. It also creates groups
 * and layers on demand, moves layers in from another manager, reports duplicate layer IDs, and
 * saves the default layer by ID.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;
using Calnoza.Utils.IO;

namespace Galmevo.EVLibrary
{
	/// <summary>
	/// The layer groups and layers of one owner, and the invalidation state gathered from them
	/// until the views have been refreshed.
	/// </summary>
	[XSerializable]
	public class BaseLayerManager : ILayerManager, IXmlSerializable
	{
		readonly ArrayList _Groups = new ArrayList();
		readonly SPInvalidationSet _DataState = new SPInvalidationSet();
		/// <summary>
		/// Null means no explicit default; DefaultLayer then falls back to the first layer.
		/// </summary>
		ILayer _DefaultLayer;
		/// <summary>
		/// Owner passed to the constructor; the parameterless constructor leaves it null.
		/// </summary>
		public IEntityOwner _Owner;

		public BaseLayerManager()
		{
		}

		public BaseLayerManager(IEntityOwner owner)
		{
			_Owner = owner;
		}

		public IList Groups => _Groups;
		public IInvalidationSet DataState => _DataState;
		public IEntityOwner Owner => _Owner;

		/// <summary>
		/// Evaluated afresh on each call, in group order and then in layer order.
		/// </summary>
		IEnumerable<BaseLayer> AllLayers()
		{
			foreach (BaseLayerGroup group in _Groups)
				foreach (BaseLayer layer in group.Layers)
					yield return layer;
		}

		public ILayer DefaultLayer
		{
			// With no explicit default, the first layer of the first group that has any layers is
			// used, or null when there are no layers.
			get { return _DefaultLayer ?? AllLayers().FirstOrDefault(); }
			set { _DefaultLayer = value; }
		}

		/// <summary>
		/// A new list on each call; later visibility changes do not affect it.
		/// </summary>
		public IList VisibleLayers => AllLayers().Where(x => x.Visible).ToList();

		public ILayer this[int id] => LayerByID(id);

		public ILayerGroup CreateGroup(int id, string groupName, int sortOrder)
		{
			BaseLayerGroup group = new BaseLayerGroup(this, id, groupName, sortOrder);
			Add(group);
			return group;
		}

		public void Add(ILayerGroup group)
		{
			((BaseLayerGroup)group).Manager = this;
			_Groups.Add(group);
			Invalidate(SPInvalidationSet.INVLD_LAYERS);
		}

		internal bool RemoveGroup(BaseLayerGroup group)
		{
			if (!_Groups.Contains(group))
				return false;
			_Groups.Remove(group);
			Invalidate(SPInvalidationSet.INVLD_LAYERS);
			return true;
		}

		public ILayer LayerByID(int id)
		{
			// If IDs are duplicated, the first match wins; Verify reports such duplicates.
			return AllLayers().FirstOrDefault(x => x.ID == id);
		}

		public ILayer LayerByName(string name)
		{
			// Exact, case-sensitive name match.
			return AllLayers().FirstOrDefault(x => x.Name == name);
		}

		public ILayerGroup GroupByID(int gid)
		{
			return _Groups.Cast<BaseLayerGroup>().FirstOrDefault(x => x.ID == gid);
		}

		public ILayerGroup EnsureGroupExists(int gid, string groupName, int sortOrder = 0)
		{
			// An existing group is returned unchanged; groupName and sortOrder only apply to a new
			// group.
			return GroupByID(gid) ?? CreateGroup(gid, groupName, sortOrder);
		}

		public ILayer EnsureLayerExists(int gid, int id, string layerName)
		{
			return EnsureLayerExists(gid, id, layerName, Color.Black, BaseLayer.LayerLineStyle.Solid, BaseLayer.LayerPointStyle.Cross, BaseLayer.LayerBrushStyle.Solid, false);
		}

		public ILayer EnsureLayerExists(int gid, int id, string layerName, Color aColor, BaseLayer.LayerLineStyle lineStyle, BaseLayer.LayerPointStyle pointStyle, BaseLayer.LayerBrushStyle brushStyle, bool inFillPolys)
		{
			return EnsureLayerExists(gid, id, layerName, aColor, lineStyle, pointStyle, brushStyle, inFillPolys, true);
		}

		public ILayer EnsureLayerExists(int gid, int id, string layerName, Color aColor, BaseLayer.LayerLineStyle lineStyle, BaseLayer.LayerPointStyle pointStyle, BaseLayer.LayerBrushStyle brushStyle, bool inFillPolys, bool showText)
		{
			return EnsureLayerExists(gid, id, layerName, aColor, lineStyle, pointStyle, brushStyle, inFillPolys, showText, null);
		}

		/// <summary>
		/// An existing layer keeps its settings; a new one is made in group gid (which must exist)
		/// with the given ones.
		/// </summary>
		public ILayer EnsureLayerExists(int gid, int id, string layerName, Color aColor, BaseLayer.LayerLineStyle lineStyle, BaseLayer.LayerPointStyle pointStyle, BaseLayer.LayerBrushStyle brushStyle, bool inFillPolys, bool showText, IInvalidationSet mask)
		{
			// The match is by ID in any group. The name, group and style arguments are ignored for
			// an existing layer.
			ILayer layer = LayerByID(id);
			if (layer != null)
				return layer;
			// Throws NullReferenceException if group gid does not exist.
			BaseLayer created = GroupByID(gid).CreateLayer(id, layerName);
			created.LayerColor = aColor;
			created.LineStyle = lineStyle;
			created.PointStyle = pointStyle;
			created.BrushStyle = brushStyle;
			created.InFillPolygons = inFillPolys;
			created.ShowLabels = showText;
			if (mask != null)
				created.UpdateMask.Union(mask);
			Invalidate(SPInvalidationSet.INVLD_LAYERS);
			return created;
		}

		public void Invalidate(IInvalidationSet mask)
		{
			// Only the manager's own state changes; the layers' DataState sets are left alone.
			_DataState.Union(mask);
		}

		/// <summary>
		/// Gathers the layers' own invalidations before the calculations and views update.
		/// </summary>
		public void Update()
		{
			foreach (BaseLayer layer in AllLayers())
				_DataState.Union(layer.DataState);
		}

		/// <summary>
		/// The views have caught up: every invalidation is cleared.
		/// </summary>
		public void Refresh()
		{
			_DataState.ClearAll();
			foreach (BaseLayer layer in AllLayers())
				layer.DataState.ClearAll();
		}

		public void ShowAll()
		{
			// Each layer that changes also invalidates itself through its Visible setter.
			foreach (BaseLayer layer in AllLayers())
				layer.Visible = true;
			Invalidate(SPInvalidationSet.INVLD_LAYERS);
		}

		public void HideAll()
		{
			foreach (BaseLayer layer in AllLayers())
				layer.Visible = false;
			Invalidate(SPInvalidationSet.INVLD_LAYERS);
		}

		public bool IsLayerVisible(int id)
		{
			// An unknown ID counts as hidden.
			return LayerByID(id)?.Visible ?? false;
		}

		/// <summary>
		/// A new custom layer, with the next free ID, in the first custom group (or the first group).
		/// </summary>
		public ILayer CreateNewLayer()
		{
			// With no groups at all, First throws InvalidOperationException.
			BaseLayerGroup group = _Groups.Cast<BaseLayerGroup>().FirstOrDefault(x => x.IsCustomGroup) ?? _Groups.Cast<BaseLayerGroup>().First();
			// One above the highest ID, so gaps are not reused. Example: IDs 1, 4 and 7 give 8; no
			// layers give 1.
			int id = AllLayers().Select(x => x.ID).DefaultIfEmpty(0).Max() + 1;
			BaseLayer layer = group.CreateLayer(id, string.Format("Layer {0}", id));
			layer.IsCustomLayer = true;
			Invalidate(SPInvalidationSet.INVLD_LAYERS);
			return layer;
		}

		public bool LayerValid(ILayer aLayer)
		{
			return aLayer != null && AllLayers().Contains(aLayer);
		}

		public ILayer GetVisibleLayer()
		{
			ILayer def = DefaultLayer;
			// A hidden default is skipped in favour of the first visible layer; the result is null
			// if none is visible.
			return def != null && def.Visible ? def : AllLayers().FirstOrDefault(x => x.Visible);
		}

		/// <summary>
		/// The entities of the visible layers.
		/// </summary>
		public IEnumerable<BaseEntity> EnumerateVisibleEntities()
		{
			// Takes snapshots of the layer list and of each layer's entities, so callers may add
			// or delete entities while enumerating. Each layer's visibility is checked only when
			// the enumeration reaches it.
			foreach (BaseLayer layer in AllLayers().ToList())
				if (layer.Visible)
					foreach (BaseEntity entity in layer._Entities.ToArray())
						yield return entity;
		}

		public void SetHasSelected()
		{
			foreach (BaseLayer layer in AllLayers())
				layer.SetHasSelected();
		}

		/// <summary>
		/// Adds the groups and layers of other that this manager lacks (matched by ID). With
		/// allLayers false only layers holding selected entities are taken.
		/// </summary>
		public void Merge(BaseLayerManager other, bool allLayers)
		{
			if (other == null)
				return;
			// Every group of other is ensured here, even one from which no layer is taken, so
			// empty groups can appear.
			foreach (BaseLayerGroup group in other._Groups.ToArray())
			{
				ILayerGroup mine = EnsureGroupExists(group.ID, group.Name, group.SortOrder);
				foreach (BaseLayer layer in group.Layers.Cast<BaseLayer>().ToArray())
				{
					// A layer whose ID already exists here stays in other.
					if ((allLayers || layer.HasSelected) && LayerByID(layer.ID) == null)
					{
						// The layer is moved, not copied: it leaves other's group without any
						// invalidation there.
						group.Layers.Remove(layer);
						((BaseLayerGroup)mine).AddLayer(layer);
					}
				}
			}
			Invalidate(SPInvalidationSet.INVLD_LAYERS);
		}

		public bool Verify(List<string> messages)
		{
			bool ok = true;
			// Example: layer IDs 1, 2, 2, 2 add "Layer ID 2 is used 3 times" and return false.
			foreach (var dup in AllLayers().GroupBy(x => x.ID).Where(x => x.Count() > 1))
			{
				messages.Add(string.Format("Layer ID {0} is used {1} times", dup.Key, dup.Count()));
				ok = false;
			}
			return ok;
		}

		public XmlSchema GetSchema()
		{
			return null;
		}

		public void ReadXml(XmlReader reader)
		{
			XmlExtendedReader x = (XmlExtendedReader)reader;
			x.ReadWrapper();
			x.ReadList("Groups", _Groups);
			foreach (BaseLayerGroup group in _Groups)
				group.Manager = this;
			// Resolved only after the groups are read, because the ID is looked up among the
			// loaded layers; -1 is written when there is no explicit default.
			int def = x.ReadInt("DefaultLayer", -1);
			_DefaultLayer = LayerByID(def);
			x.EndWrapper();
		}

		public void WriteXml(XmlWriter writer)
		{
			XmlExtendedWriter x = (XmlExtendedWriter)writer;
			x.WriteWrapper("LayerManager");
			x.WriteList("Groups", _Groups);
			x.WriteValue("DefaultLayer", _DefaultLayer?.ID ?? -1);
			x.EndWrapper();
		}
	}
}
