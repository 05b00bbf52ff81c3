/*
 * Models a stack of rock layers at a dip angle and keeps three values for each layer consistent:
 * vertical thickness, cumulative vertical position and along-dip depth. A GeologyLayer holds a
 * back-reference to its GeologyStrata, and every thickness or depth edit on a layer calls back
 * into the strata. The strata then recomputes all layers in list order: UpdateDepths derives
 * positions and depths from thicknesses, and UpdateThicknesses derives thicknesses from depths.
 * Dip, offset, insert, delete and move edits also end in UpdateDepths. Depth is never written to
 * XML and is rebuilt after loading, and both types copy their state for undo through AssignData.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using System.Xml.Serialization;
using Calnoza.Utils;
using Calnoza.Utils.IO;
using System.IO;
using System.Xml;
using System.Xml.Schema;
using QuateLio;
using Galmevo.RMLibrary;
using Galmevo.EVLibrary;
using Galmevo.WinForms;
using Calnoza.WinForms;

namespace Galmevo.CommonDesign
{
  /// <summary>
  /// One layer of a strata. Its thickness and depth setters need _Strata to be set, so a layer
  /// built with the parameterless constructor must get an Owner before Thickness or Depth is
  /// assigned.
  /// </summary>
  [XSerializable]
  public class GeologyLayer : IXmlSerializable, ICloneable, IComparable, IUndoDataObject, IParentLinked
  {
    private RMRockClass _Rock;
    private bool _DMCUseBonds;
    /// <summary>
    /// Vertical thickness, clamped to at least 0 by SetThickness and by UpdateThicknesses.
    /// </summary>
    internal double _Thickness;
    /// <summary>
    /// Along-dip depth, computed as Position divided by cos(dip); null when cos(dip) is below
    /// 0.001.
    /// </summary>
    internal double? _Depth;
    /// <summary>
    /// Cumulative vertical position where this layer ends, counted from minus the strata's
    /// GeologyOffset; only the strata's recompute writes it.
    /// </summary>
    internal double _Position;
    private GeologyStrata _Strata;
    /// <summary>
    /// 1-based index in the strata list, rewritten on every recompute.
    /// </summary>
    private int _LayerNum;
    private bool _ExcludeFromCast;

    #region Properties
    public RMRockClass Rock
    {
      get { return _Rock; }
      set { _Rock = value; }
    }

    public bool DMCUseBonds
    {
      get { return _DMCUseBonds; }
      set { _DMCUseBonds = value; }
    }

    public double Thickness
    {
      get { return _Thickness; }
      set { this.SetThickness(value); }
    }

    public double? Depth
    {
      get { return _Depth; }
      // The cast throws on null, so callers must pass a value; DisplayDepth's setter skips null
      // instead.
      set { this.SetDepth((double)value); }
    }

    public double Position
    {
      get { return _Position; }
    }

    public int LayerNum
    {
      get { return _LayerNum; }
      set { _LayerNum = value; }
    }

    public bool ExcludeFromCast
    {
      get { return _ExcludeFromCast; }
      set { _ExcludeFromCast = value; }
    }
    #endregion

    #region UI properties
    public double DisplayThickness
    {
      get { return UnitsMgr.Convert(_Thickness, UnitType.Length); }
      set { this.Thickness = UnitsMgr.ConvertExternal(value, UnitType.Length); }
    }
    #endregion

    #region UI properties (ET)
    /// <summary>
    /// Shows thickness divided by cos(dip), with cos floored at 0.001 so a vertical dip does not
    /// divide by zero. For example, thickness 2 at dip π/3 (cos 0.5) shows as 4 before unit
    /// conversion. The setter multiplies back by cos(dip) without the floor.
    /// </summary>
    public double DisplayThickness2
    {
      get { return UnitsMgr.Convert(_Thickness / Math.Max(Math.Cos(_Strata.DipAngle), 0.001), UnitType.Length); }
      set { this.Thickness = UnitsMgr.ConvertExternal(value, UnitType.Length) * Math.Cos(_Strata.DipAngle); }
    }
    #endregion

  #region UI properties
    public double? DisplayDepth
    {
      get
      {
        if (_Depth!=null)
          return UnitsMgr.Convert((double)_Depth, UnitType.Length);
        return null;
      }
      set
      {
        if (value != null)
          Depth = UnitsMgr.ConvertExternal((double)value, UnitType.Length);
      }
    }

    public string DisplayRock
    {
      get
      {
        if (_Rock != null)
          return _Rock.Name;
        else
          return "";
      }
    }
    #endregion

    #region CONSTRUCTOR
    public GeologyLayer()
    {
      _Rock = null;
    }

    public GeologyLayer(GeologyStrata strata): this()
    {
      _Strata = strata;
    }
    #endregion

    #region ToString extension
    public override string ToString()
    {
      // A null depth formats as an empty string.
      return string.Format("{0:f1}(m) {1}", _Depth, _Rock == null ? "?" : _Rock.Name);
    }

    /// <summary>
    /// Works in a 2D plane where X stays X and Z becomes Y. Returns 1000 when the layer has no
    /// depth and 0 when the two lines do not intersect.
    /// </summary>
    public double Calc2DIntersection(T3DVector refPoint, double dip, T3DVector Collar, double holeAngle)
    {
      if (_Depth == null)
        return 1000;

      T3DVector p = new T3DVector();
      p.X = refPoint.X;
      p.Y = refPoint.Z;
      p.Z = 0;

      Line3D normal = new Line3D(p, 1, 0, -1, 0);
      // FindIntermediate with _Depth gives the anchor point of the layer's boundary line, which is
      // laid at angle -dip - π/2.
      T3DVector refPoint2 = normal.FindIntermediate((double)_Depth);

      Line3D dipLine = new Line3D(refPoint2, -dip - Math.PI * 0.5, 0);

      p.X = Collar.X;
      p.Y = Collar.Z;
      p.Z = 0;
      // The hole line starts at the collar, mapped into the plane the same way, at angle π +
      // holeAngle.
      Line3D holeLine = new Line3D(p, Math.PI + holeAngle, 0);

      double thePointX;
      double thePointY;
      if (Line3D.Intersection2D(holeLine, dipLine, out thePointX, out thePointY))
      {
        // Only the X coordinate of the crossing is returned.
        return thePointX;
      }
      return 0;
    }
    #endregion

    private void SetThickness(double value)
    {
      _Thickness = value;
      if (_Thickness < 0)
        _Thickness = 0;
      // Rebuilds Position, Depth and LayerNum for all layers, so changing one thickness shifts
      // every later layer.
      _Strata.UpdateDepths();
    }

    /// <summary>
    /// After the negative clamp, UpdateThicknesses runs and derives the thicknesses from the depths,
    /// then recomputes Depth from Position and the dip.
    /// </summary>
    private void SetDepth(double value)
    {
      _Depth = value;
      if (_Depth < 0)
        _Depth = 0;
      _Strata.UpdateThicknesses();
    }

    // *************************************
    #region XML-serialization

    #region IXmlSerializable Members

    public XmlSchema GetSchema()
    {
      return null;
    }



    public void ReadXml(XmlReader reader)
    {
      XmlExtendedReader r = reader as XmlExtendedReader;
      this._Strata = (GeologyStrata)r.ReadObjectValue("Strata");
      RockResource rockResource = (RockResource)r.ReadObjectValue("Rock");
      // A Rock resource, if present, takes precedence; otherwise the RockClass value is read at
      // the end.
      if (rockResource != null)
        this._Rock = RMRockClass.FromResource(rockResource);
      this._DMCUseBonds = r.ReadBool("DMCUseBonds");
      // Depth is not stored; GeologyStrata.ReadXml rebuilds it through UpdateDepths.
      this._Thickness = r.ReadDouble("Thickness");
      this._Position = r.ReadDouble("Position");
      // If the element is missing, the current field value is kept as the default.
      this._ExcludeFromCast = r.ReadBool("ExcludeFromCast", _ExcludeFromCast);
      if (rockResource==null)
        this._Rock = (RMRockClass)r.ReadObjectValue("RockClass");
    }

    public void WriteXml(XmlWriter writer)
    {
      XmlExtendedWriter w = writer as XmlExtendedWriter;
      w.WriteValue("Strata", this._Strata);
      // Rock is always written as null, so ReadXml falls through to the RockClass value.
      w.WriteValue("Rock", null);
      w.WriteValue("DMCUseBonds", this._DMCUseBonds);
      w.WriteValue("Thickness", this._Thickness);
      w.WriteValue("Position", this._Position);
      w.WriteValue("ExcludeFromCast", this._ExcludeFromCast);
      w.WriteValue("RockClass", this._Rock);
    }

    #endregion

    #endregion
    #region ICloneable Members

    public object Clone()
    {
      // Shallow copy: the clone shares the same Rock and owning strata objects.
      return this.MemberwiseClone();
    }

    #endregion
    #region IComparable Members

    public int CompareTo(object obj)
    {
      GeologyLayer layer = obj as GeologyLayer;
      // Returns 1 for null or a non-layer, so this layer sorts after it.
      if (layer == null)
        return 1;
      return _Position.CompareTo(layer._Position);
    }

    #endregion
    #region IUndoDataObject Members

    public IList Collection
    {
      // Exposes the owning strata's list as the undo collection; assignments are ignored.
      get { return _Strata._Layers; }
      set { }
    }

    public void AssignData(object anObj, UndoManager.AssignDataType assignType)
    {
      // Copies every field except _Strata and _LayerNum, and runs no recompute, so other layers
      // are not adjusted here.
      GeologyLayer layer = anObj as GeologyLayer;
      if (layer != null)
      {
        _DMCUseBonds = layer._DMCUseBonds;
        _Thickness = layer._Thickness;
        _Depth = layer._Depth;
        _Position = layer._Position;
        _ExcludeFromCast = layer._ExcludeFromCast;
        _Rock = layer._Rock;
      }
    }

    #endregion

    #region IParentLinked Members
    public void Link()
    {
    }

    public void Unlink()
    {
    }

    public void MarkEdit()
    {
    }

    public void Invalidate(UndoOperation.UndoOperationType uType)
    {

    }

    public int UndoSize()
    {
      return 1;
    }


    public object Owner
    {
      get { return this._Strata; }
      // Any value that is not a GeologyStrata clears the owner.
      set { this._Strata = value as GeologyStrata; }
    }
    #endregion
  }

  /// <summary>
  /// Ordered layer list plus a dip angle in radians and GeologyOffset, which sets the starting
  /// point of the position accumulation.
  /// </summary>
  [XSerializable]
  public class GeologyStrata : IXmlSerializable, ICloneable, IUndoDataObject
  {
    internal List<GeologyLayer> _Layers;
    private double _DipAngle;
    private double _GeologyOffset;

    #region Properties
    public double DipAngle
    {
      get { return _DipAngle; }
      set { this.SetDipAngle(value); }
    }

    public double GeologyOffset
    {
      get { return _GeologyOffset; }
      set { this.SetStartingDepth(value); }
    }

    public int Count
    {
      get { return _Layers.Count; }
    }

    /// <summary>
    /// Returns the live list; edits made through it skip the recompute, so a method that runs
    /// UpdateDepths must follow.
    /// </summary>
    public List<GeologyLayer> Layers
    {
      get { return _Layers; }
    }

    public GeologyLayer this[int i]
    {
      get { return _Layers[i]; }
    }
    #endregion

    public GeologyStrata()
    {
      _Layers = new List<GeologyLayer>();
      _DipAngle = 0;
    }

    #region Methods
    /// <summary>
    /// Sum of vertical thicknesses; for example, layers of 2 and 3 give 5.
    /// </summary>
    public double GeologyHeight()
    {
      double res = 0;
      foreach (GeologyLayer layer in this._Layers)
        res = res + layer.Thickness;

      return res;
    }

    public bool InsideGeology(T3DVector testPoint, T3DVector crestPt)
    {
      // Offset of the test point from the crest in the X-Z plane; Y is ignored.
      T3DVector p = new T3DVector(testPoint.X - crestPt.X, 0, testPoint.Z - crestPt.Z);        
      // Unit normal to the dipping layers; at dip 0 it is (0,0,1).
      T3DVector n = new T3DVector(-Math.Sin(_DipAngle), 0, Math.Cos(_DipAngle));
      // Distance from the crest measured along the normal; at dip 0, a point 2 below the crest in
      // Z gives 2.
      double length = -n.DotProduct(p);

      // Inside when the distance lies between -offset and height minus offset, with a 0.01
      // tolerance at the far end only. For example, offset 0 and layers totalling 5 accept 0
      // through 5.01.
      return length >= -this._GeologyOffset && length <= this.GeologyHeight() - this._GeologyOffset + 0.01;
    }

    #endregion

    #region UI print/display code
    public override string ToString()
    {
      return base.ToString();
    }
    #endregion

    public GeologyLayer AddLayer(int index, RMRockClass rock, double thickness)
    {
      GeologyLayer res = null;
      // The index may equal Count to append. The MAX_STRATA check bounds the index, not the layer
      // count. Invalid input returns null instead of throwing.
      if ((index < 0) || (index > _Layers.Count) || (index > CDDefinitions.MAX_STRATA))
        return null;

      if ((rock == null) || (thickness < 0))
        return null;

      res = new GeologyLayer(this);
      res.Rock = rock;
      _Layers.Insert(index, res);
      // The field is set directly after insertion, so a single UpdateDepths covers the new layer
      // and all following ones.
      res._Thickness = thickness;
      this.UpdateDepths();

      return res;
    }

    public void DeleteLayer(int index)
    {
      // An out-of-range index throws from List.RemoveAt.
      _Layers.RemoveAt(index);
      this.UpdateDepths();
    }

    public void DeleteLayer(GeologyLayer layer)
    {
      // Removing a layer that is not in the list changes nothing, but depths are still recomputed.
      _Layers.Remove(layer);
      this.UpdateDepths();
    }


    private void SetDipAngle(double dipAngle)
    {
      this._DipAngle = dipAngle;
      // Thicknesses are kept; only positions and depths follow the new dip.
      this.UpdateDepths();
    }

    private void SetStartingDepth(double start)
    {
      this._GeologyOffset = start;
      this.UpdateDepths();
    }

    /// <summary>
    /// Vertical thicknesses are derived from the along-dip depths, clamped at 0, and then numbers and
    /// positions are rebuilt. A layer without a depth keeps its thickness, as do all layers when the
    /// dip is near vertical: there the along-dip depth is undefined and is set to null.
    /// </summary>
    internal void UpdateThicknesses() 
    {
      for (int i = 0; i < _Layers.Count; i++)
        _Layers[i].LayerNum = i + 1;
      double previousDepth = -this._GeologyOffset;
      foreach (GeologyLayer layer in this._Layers)
      {
        //Thickness is always the vertical thickness
        if (layer._Depth != null && Math.Cos(this._DipAngle) >= 0.001)
          layer._Thickness = Math.Max((double)layer._Depth * Math.Cos(this._DipAngle) - previousDepth, 0);
        // Uses the thickness just updated. With offset 0 and dip 0, depths 2 then 5 give
        // thicknesses 2 and 3; depths 2 then 1 give 0 for the second layer, whose depth is
        // rewritten to 2.
        previousDepth = previousDepth + layer.Thickness;
        layer._Position = previousDepth;
        if (Math.Cos(this._DipAngle) < 0.001)
          layer._Depth = null;
        else
          layer._Depth = layer.Position/Math.Cos(this._DipAngle);
      }
    }

    /// <summary>
    /// Derives positions and depths from thicknesses. With offset 1, thicknesses 2 and 3 give
    /// positions 1 and 4; at dip π/3 (cos 0.5) the depths become 2 and 8.
    /// </summary>
    internal void UpdateDepths()
    {
      //position is also the vertical
      double previousDepth = -this._GeologyOffset;
      int layerNum = 1;
      foreach (GeologyLayer layer in this._Layers)
      {
        previousDepth = previousDepth + layer.Thickness;
        layer._Position = previousDepth;
        if (Math.Cos(this._DipAngle) < 0.001)
          layer._Depth = null;
        else
          layer._Depth = layer.Position / Math.Cos(this._DipAngle);
        layer.LayerNum = layerNum;
        layerNum++;
      }

    }

    public void MoveUp(int inx)
    {
      // The first layer cannot move up; an index at or beyond Count throws.
      if (inx < 1)
        return;

      GeologyLayer layer = this._Layers[inx];
      this._Layers[inx] = this._Layers[inx-1];
      this._Layers[inx-1] = layer;
      UpdateDepths();
    }

    public void MoveDown(int inx)
    {
      // The last layer cannot move down; a negative index throws.
      if (inx > this._Layers.Count - 2)
        return;
      
      GeologyLayer layer = this._Layers[inx];
      this._Layers[inx] = this._Layers[inx+1];
      this._Layers[inx+1] = layer;
      UpdateDepths();
    }
    #region Persistency

    public void SaveToFile(string fileName, RMSelectorMgr mgr)
    {
      try
      {
        using (Stream s = new FileStream(fileName, FileMode.Create))
        {
          SaveToStream(s, mgr);
          s.Close();
        }
      }
      catch (Exception ex)
      {
        // Any failure, including one from serialization, is handed to IOExceptionCheck; nothing is
        // rethrown here.
        IOExceptionCheck.CheckWritingException(ex, fileName);
        return;
      }
    }

    public void SaveToStream(Stream s, RMSelectorMgr mgr) 
    {
      // The stream is flushed but not closed; the caller owns it.
      XmlExtendedWriter w = new XmlExtendedWriter(s, System.Text.Encoding.UTF8);
      w.XmlRootName = "GeologyStrata";
      w.Description = "A collection of geology layers, mostly used by BDA";
      w.BeginDoc();
      w.WriteValue("Strata", this);
      w.EndDoc();
      w.Flush();    
    }

    public void LoadFromStream(Stream s, RMSelectorMgr mgr) 
    {
      XmlExtendedReader r = new XmlExtendedReader(s);
      // Registers classes from this assembly and from the resource library's assembly so the
      // reader can resolve serialized types from both.
      r.AddDefaultClasses(this.GetType().Assembly);
      r.AddDefaultClasses(typeof(RMResourceMgr).Assembly);

      r.XmlRootName = "GeologyStrata";
      r.BeginDoc();      
      GeologyStrata strata = (GeologyStrata)r.ReadObjectValue("Strata");
      r.EndDoc();
      // Loaded data is copied into this instance rather than replacing it, so references held to
      // this strata stay valid.
      this.AssignData(strata, UndoManager.AssignDataType.User);
    }

    public void LoadFromFile(string fileName, RMSelectorMgr mgr)
    {
      try
      {
        // Opened read-only with shared read access.
        using (Stream s = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.Read))
        {
          LoadFromStream(s, mgr);
          s.Close();
        }
      }
      catch (Exception ex)
      {
        IOExceptionCheck.CheckReadingException(ex, fileName);
        return;
      }
    }

    #endregion
    #region XML-serialization

    #region IXmlSerializable Members

    public XmlSchema GetSchema()
    {
      return null;
    }

    public void ReadXml(XmlReader reader)
    {
      XmlExtendedReader r = reader as XmlExtendedReader;
      r.ReadList("Layers", _Layers);
      // Dip and offset default to 0 when absent.
      this._DipAngle = r.ReadDouble("Dip", 0);
      this._GeologyOffset = r.ReadDouble("GeologyOffset", 0);
      // Depth and LayerNum are not stored, and stored positions are overwritten from thickness,
      // dip and offset.
      UpdateDepths();
    }

    public void WriteXml(XmlWriter writer)
    {
      XmlExtendedWriter w = writer as XmlExtendedWriter;
      w.WriteList("Layers", this._Layers);
      w.WriteValue("Dip", this._DipAngle);
      w.WriteValue("GeologyOffset", this._GeologyOffset);

    }

    #endregion

    #endregion
    #region ICloneable Members

    public object Clone()
    {
      // Deep copy through AssignData, unlike GeologyLayer.Clone.
      GeologyStrata layers = new GeologyStrata();
      layers.AssignData(this, UndoManager.AssignDataType.User);
      return layers;
    }

    #endregion
    #region IUndoDataObject
    public IList Collection
    {
      get { return null; }
      set { }
    }

    public void AssignData(object anObj, UndoManager.AssignDataType assignType)
    {
      GeologyStrata layers = anObj as GeologyStrata;
      if (anObj != null)
      {
        // Clearing first makes the copy replace the layers rather than append to them.
        _Layers.Clear();
        _DipAngle = layers._DipAngle;
        _GeologyOffset = layers._GeologyOffset;
        // Layers are copied from the source list, with this strata passed to the copy.
        CalnozaUtils.DeepCopyList<GeologyLayer>(_Layers, layers._Layers, this);
        // Recomputes depths and positions with the copied dip and offset.
        UpdateDepths();
      }
    }


    public void Link()
    {
    }

    public void Unlink()
    {
    }

    public void MarkEdit()
    {
    }

    public void Invalidate(UndoOperation.UndoOperationType uType)
    {

    }

    public int UndoSize()
    {
      return 1;
    }

    #endregion


  }
}
