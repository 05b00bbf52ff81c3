/*
 * Declares the layer model: a manager holds groups, and groups hold layers. Each layer carries
 * display settings such as colour, line weight, line, point and brush styles, visibility, locking
 * and freezing. Each of the three interfaces accepts an IInvalidationSet mask through Invalidate,
 * and the layer and the manager also expose a DataState set.
 */
using System.Collections;
using System.Drawing;

namespace Galmevo.EVLibrary
{
    /// <summary>
    /// This interface is for the layer classes derive from BaseLayer.<BR></BR>
    /// BaseLayer can't be 
    /// renamed to ILayer because there already is a custom
    /// composite layer object called DELayer.cs in the EV NmineMasterControl
    /// project that has to implement this interface
    /// </summary>
    public interface ILayer
    {
        /// <summary>
        /// Both sets are getter-only, so callers act on the returned IInvalidationSet object
        /// itself.
        /// </summary>
        IInvalidationSet DataState{ get;}
        IInvalidationSet UpdateMask{ get;}
        string Name { get; set; }
        bool HasSelected { get; set; }
        bool Visible { get; set; }
        bool Locked { get; set; }
        bool Frozen { get; set; }
        bool ShowLabels { get; set; }
        Color LayerColor { get; set; }
        int LineWeight { get; set; }
        /// <summary>
        /// The style enums are nested in BaseLayer, so this interface depends on that class.
        /// </summary>
        BaseLayer.LayerLineStyle LineStyle { get; set; }
        BaseLayer.LayerPointStyle PointStyle { get; set; }
        BaseLayer.LayerBrushStyle BrushStyle { get; set; }
        bool InFillPolygons { get; set; }
        int ID { get; }
        bool IsCustomLayer { get; }
        int Count { get; }

        ILayerGroup Group { get; set; }
            
        ILayerManager Manager { get; }

        bool Delete(bool withUndo);
        
        
        void Invalidate(IInvalidationSet mask);

        void SelectEntities();
 
        void DeSelectEntities();

        void DeleteEntities(bool provideUndo);

        void UpdatedEntity();

        void SetHasSelected();
    }

    /// <summary>
    /// This interface is the underlying interface for the class
    /// LayerGroup in the assembly EV.NMM.BLL.
    /// </summary>
    public interface ILayerGroup
    {
        int ID { get;}
        bool IsCustomGroup { get;}
        string Name { get; set; }
        int SortOrder { get; set; }
        ILayerManager Manager { get;}
        /// <summary>
        /// These nullable bools let a group report null as well as true or false.
        /// </summary>
        bool? Visible { get; set; }
        bool? Locked { get; set; }
        bool? Frozen { get; set; }
        bool? ShowLabels { get; set; }
        /// <summary>
        /// Layers is a non-generic IList, so its items come back as object and need a cast.
        /// </summary>
        IList Layers { get; }
        /// <summary>
        /// CreateLayer returns the concrete BaseLayer rather than ILayer.
        /// </summary>
        BaseLayer CreateLayer(int id, string name);
        bool Delete(bool withUndo);
        void Invalidate(IInvalidationSet mask);
        void Show();
        void Hide();
        int Count { get; }
    }

    public interface ILayerManager
    {
        /// <summary>
        /// Groups is also a non-generic IList.
        /// </summary>
        IList Groups { get; }
        IInvalidationSet DataState { get;}
        ILayerGroup CreateGroup(int id, string groupName, int sortOrder);
        ILayer LayerByID(int id);
        ILayer LayerByName(string name);
        ILayerGroup GroupByID(int gid);
        /// <summary>
        /// sortOrder defaults to 0 when omitted.
        /// </summary>
        ILayerGroup EnsureGroupExists(int gid, string groupName, int sortOrder = 0);
        /// <summary>
        /// The three overloads add showText and then an IInvalidationSet mask in turn; each returns
        /// ILayer.
        /// </summary>
        ILayer EnsureLayerExists(int gid, int id, string layerName, Color aColor, BaseLayer.LayerLineStyle lineStyle, BaseLayer.LayerPointStyle pointStyle, BaseLayer.LayerBrushStyle brushStyle, bool inFillPolys);
        ILayer EnsureLayerExists(int gid, int id, string layerName, Color aColor, BaseLayer.LayerLineStyle lineStyle, BaseLayer.LayerPointStyle pointStyle, BaseLayer.LayerBrushStyle brushStyle, bool inFillPolys, bool showText);
        ILayer EnsureLayerExists(int gid, int id, string layerName, Color aColor, BaseLayer.LayerLineStyle lineStyle, BaseLayer.LayerPointStyle pointStyle, BaseLayer.LayerBrushStyle brushStyle, bool inFillPolys, bool showText, IInvalidationSet mask);
        ILayer DefaultLayer { get; set; }
        IEntityOwner Owner { get; }

        IList VisibleLayers { get; }
        /// <summary>
        /// The indexer takes an integer id, the same key that LayerByID takes.
        /// </summary>
        ILayer this[int id] { get; }

        void Invalidate(IInvalidationSet mask);

        void Update();
        void Refresh();
        void ShowAll();
        void HideAll();
        void Add(ILayerGroup group);

        bool IsLayerVisible(int id);
        ILayer CreateNewLayer();
        bool LayerValid(ILayer aLayer);
        ILayer GetVisibleLayer();
    }
}
