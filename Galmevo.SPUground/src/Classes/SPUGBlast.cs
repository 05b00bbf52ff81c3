/*
 * Serves one blast document: it answers entity, ring and hole queries for printing and reports,
 * reads the file and blast headers from the zip-based data file, and writes the document through a
 * DataFileMgr as four named XML streams. Editing commands on holes, rings and selected entities
 * share the collections _Nodes and _Rings, the UndoManager and BlastContext's NextHoleID counter.
 * Most commands follow one order: open an undo transaction, mark each entity for undo before
 * changing it, commit, then set IsDirty, invalidate the affected calculation sets and refresh the
 * views. Single-hole rings take their plane's normal from another ring, so multi-hole rings are
 * refreshed before them.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Xml.Serialization;
using Calnoza.Utils;
using Calnoza.Utils.IO;
using Calnoza.WinForms;
using Galmevo.CommonDesign;
using Galmevo.CommonDesign.Forms;
using Galmevo.EVLibrary;
using Galmevo.EVLibrary.Classes;
using Galmevo.EVLibrary.Entities;
using Galmevo.RMLibrary;
using Galmevo.SPReporting;
using Galmevo.SPUground.Calculations;
using Galmevo.SPUground.Entities;
using Galmevo.SPUground.Forms;
using Galmevo.SPUground.Properties;
using QuateLio;

namespace Galmevo.SPUground.Classes
{
  public partial class SPUGBlast : BaseEntityOwner, INodeOwner, IHoleOwner, IScalePrint, IResourceOwner, IBlastContext, IBaseBlastContext, IHoleVisibilityOwner,
    IModuleAppSettings, IXmlSerializable, IReportDataGenerator, IUGGroupOwner, IRingOwner
  {
    #region IScalePrint
    /// <summary>
    /// Filters the blast's entities by the requested selection; any ItemSelection value other than
    /// Selected or Visible returns every BaseEntity, and the result is lazy, so it reflects the
    /// entities at enumeration time.
    /// </summary>
    public IEnumerable<BaseEntity> EntitiesOfType(ItemSelection itemSelection)
    {
      switch (itemSelection)
      {
        case ItemSelection.Selected:
          return Entities().OfType<BaseEntity>().Where(n => n.Selected);
        case ItemSelection.Visible:
          return Entities().OfType<BaseEntity>().Where(n => n.IsVisible());
        default:
          return Entities().OfType<BaseEntity>();
      }
    }

    /// <summary>
    /// Ring and hole report lists come straight from RingManager; ordering and filtering by
    /// ReportSelection happen there.
    /// </summary>
    public List<IPrintingRings> GetPrintingRingList(ReportSelection selection)
    {
      return RingManager.GetPrintingRingList(selection);
    }

    public IEnumerable<SPUGHole> GetOrderedHoleList(ReportSelection selection = ReportSelection.All)
    {
      return RingManager.GetOrderedHoleList(selection);
    }

    public IEnumerable<SPUGBasePlane> GetOrderedRingList(ReportSelection selection)
    {
      return RingManager.GetOrderedRingList(selection);
    }

    #endregion
    public List<ExplResource> GetExplosiveTypes()
    {
      // Uses the last consumption calculation result: resources with a positive quantity are kept,
      // and OfType drops any that are not explosives.
      return _ConsumptionCalc.Result.Consumption.Values.Where(x => x.Quantity > 0).Select(x => x.Resource).OfType<ExplResource>().ToList();
    }

    public IEnumerable<SPUGIkonLeadin> UnassignedLeadins()
    {
      // Lazy query over _Leadins that yields only SPUGIkonLeadin items with no Logger assigned, so
      // it reflects assignments made after it was created.
      return _Leadins.OfType<SPUGIkonLeadin>().Where(x => x.Logger == null);
    }

    #region File/Template I/O Operations
    
    /// <summary>
    /// Returns null when the header entry is absent or anything fails, since every exception is
    /// swallowed. The file is opened read-only, so a missing path or a non-zip file fails and
    /// returns null.
    /// </summary>
    public static FileHeader ReadFileHeader(string filename)
    {
      try
      {
        using (FileStream f = new FileStream(filename, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
        {
          using (ZipArchive archive = new ZipArchive(f, ZipArchiveMode.Read))
          {
            ZipArchiveEntry fileHeaderEntry = archive.GetEntry("FileHeader.Xml");
            if (fileHeaderEntry == null)
            {
              return null;
            }

            using (MemoryStream ms = new MemoryStream())
            {
              // The entry stream is copied into memory and rewound so the XML reader starts from
              // the first byte of a seekable stream.
              Stream stream = fileHeaderEntry.Open();
              stream.CopyTo(ms);
              ms.Position = 0;
              XmlExtendedReader reader = new XmlExtendedReader(ms);
              // Registers the classes of FileHeader's assembly so ReadRoot can build the root
              // object, which is then cast to FileHeader.
              reader.AddAssemblyClasses(typeof(FileHeader).Assembly);
              FileHeader header = (FileHeader) reader.ReadRoot();
              reader.Close();
              return header;
            }
          }
        }
      }
      catch
      {
      }

      return null;
    }
    /// <summary>
    /// Same steps as ReadFileHeader for the BlastHeader.Xml entry: null when the entry is absent,
    /// and null on any exception because the catch swallows it.
    /// </summary>
    public static BlastHeader ReadBlastHeader(string filename)
    {
      try
      {
        using (FileStream f = new FileStream(filename, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
        {
          using (ZipArchive archive = new ZipArchive(f, ZipArchiveMode.Read))
          {
            ZipArchiveEntry blastHeaderEntry = archive.GetEntry("BlastHeader.Xml");
            if (blastHeaderEntry == null)
            {
              return null;
            }

            using (MemoryStream ms = new MemoryStream())
            {
              Stream stream = blastHeaderEntry.Open();
              stream.CopyTo(ms);
              ms.Position = 0;
              XmlExtendedReader reader = new XmlExtendedReader(ms);
              reader.AddAssemblyClasses(typeof(BlastHeader).Assembly);
              BlastHeader header = (BlastHeader) reader.ReadRoot();
              reader.Close();
              return header;
            }
          }
        }
      }
      catch
      {
      }
      return null;
    }
    
    /// <summary>
    /// Returns false and writes nothing only on a recovery save of an unchanged document; otherwise
    /// it replaces the FileHeader.Xml, BlastHeader.Xml, ProjectData.Xml and UIDefaults.Xml streams
    /// in that order and returns true.
    /// </summary>
    protected bool DataFileSave(DataFileMgr mgr, bool recovery)
    {
      if (!IsDirty && mgr.RecoverySave) 
        return false;
      
      // store file & blast headers in a separate XML stream - these need to be updated
      // even if we have no other data to write.
      using (MemoryStream ms = new MemoryStream())
      {
        using (XmlExtendedWriter writer = new XmlExtendedWriter(ms, System.Text.Encoding.UTF8))
        {
          writer.WriteRoot(_FileHeader);
          writer.Flush();
          // Rewinds after writing so UpdateStream reads the serialized header from the start
          // rather than from the end.
          ms.Position = 0;
          mgr.UpdateStream("FileHeader.Xml", ms);
        }
      }
      
      using (MemoryStream ms = new MemoryStream())
      {
        using (XmlExtendedWriter writer = new XmlExtendedWriter(ms, System.Text.Encoding.UTF8))
        {
          writer.WriteRoot(_BlastHeader);
          writer.Flush();
          ms.Position = 0;
          mgr.UpdateStream("BlastHeader.Xml", ms);
        }
      }

      // and the main data...
      string filename = Path.GetTempFileName();

      using (XmlExtendedWriter writer = new XmlExtendedWriter(filename, System.Text.Encoding.UTF8))
      {
        writer.WriteRoot(this);
        writer.Flush();
      }
      
      using (FileStream f = new FileStream(filename, FileMode.Open))
      {        
        mgr.UpdateStream("ProjectData.Xml", f);
      }
      File.Delete(filename);
      
      // and the user defaults...
      using (MemoryStream ms = new MemoryStream())
      {
        using (XmlExtendedWriter writer = new XmlExtendedWriter(ms, System.Text.Encoding.UTF8))
        {
          writer.WriteRoot(UIDefaults);
          writer.Flush();
          ms.Position = 0;
          mgr.UpdateStream("UIDefaults.Xml", ms);
        }
      }

      return true; // all OK!
    }

    #endregion

    #region Public Methods
    
    #region Rings

    /// <summary>
    /// Reverses the view of every ring except the one passed; the comparison is by reference, so
    /// the passed item keeps its current view.
    /// </summary>
    public void ReverseRingViews(IRingViewable ringViewItem)
    {
      foreach (var item in _Rings.Where(x => x != ringViewItem))
      {
        item.ReverseRingView();
      }
    }
    
    #endregion

    #region Save/Read

    public void SaveFile()
    {
      _DataFileMgr.SaveFile(false);
    }

    /// <summary>
    /// Points the manager at the template path only for this save; the finally block restores the
    /// old filename even when saving throws, so the open document stays tied to its own file.
    /// </summary>
    public void SaveTemplate(string filename)
    {
      string oldfilename = _DataFileMgr.Filename;
      try
      {
        _DataFileMgr.Filename = filename;
        _DataFileMgr.SaveFile(true);
      }
      finally
      {
        _DataFileMgr.Filename = oldfilename;
      }
    }
    
    #endregion
    /// <summary>
    /// Strips the selector from every node, then marks quantities, timing and hookup for
    /// recalculation.
    /// </summary>
    public void DeleteSelector(RMISSelector selector)
    {
      foreach (BaseNode item in _Nodes)
        item.DeleteSelector(selector);
      Invalidate(SPInvalidationSet.INVLD_QUANTITIES);
      Invalidate(SPInvalidationSet.INVLD_TIMING);
      Invalidate(SPInvalidationSet.INVLD_HOOKUP);
    }

    public void UpdateSelector()
    {
      foreach (BaseNode item in _Nodes)
        item.UpdateProductLength();
      // Besides recomputing product lengths, the layer with ID 8 gets its layer properties
      // invalidated.
      LayerManager.LayerByID(8).Invalidate(SPInvalidationSet.INVLD_LAYERPROPS);
      Invalidate(SPInvalidationSet.INVLD_QUANTITIES);
      Invalidate(SPInvalidationSet.INVLD_TIMING);
      Invalidate(SPInvalidationSet.INVLD_HOOKUP);
    }

    public void MoveCopyEntities(T3DVector offset, bool keepOriginals)
    {
      UndoManager.BeginTransaction(strResources.stMoveCopyEntities);

      // Copies the selection into a list before any clone is added, so the loop runs over a fixed
      // set and the new clones are not moved themselves.
      List<BaseEntity> selectedItems = new List<BaseEntity>();

      foreach (BaseEntity item in Selected())
      {
        selectedItems.Add(item);
      }

      foreach (BaseEntity item in selectedItems)
      {
        // When copying, the clone stays at the old position, deselected and recorded as an add for
        // undo, while the original item is the one that moves by the offset.
        if (keepOriginals)
        {
          // make a copy, and add it to the blast
          BaseEntity newEntity = (BaseEntity)item.Clone();
          AddEntity(newEntity, false);
          UndoManager.MarkForAddUndo(newEntity);
          newEntity.Selected = false;
          newEntity.InvalidateDisplay();
        }
        // Marked for edit before Move so undo restores the pre-move position.
        UndoManager.MarkForEditUndo(item);
        item.Move(offset, -1);
        item.InvalidateDisplay();
      }
      UndoManager.CommitTransaction();
      RefreshViews();
      IsDirty = true;
    }

    #region Invalidation

    public override void Notification(NotificationMessage anObject)
    {
      if (anObject is NotifyHoleVisibilityChanged)
      {
        if ((anObject as NotifyHoleVisibilityChanged).TurnOnCollars)
        {
          // Layer ID 2 holds the holes; it is switched on only when the notification asks for
          // collars and the layer is found and hidden.
          ILayer hband = LayerManager.LayerByID(2); // holes
          if (hband != null && !hband.Visible)
            hband.Visible = true;
        }
        Invalidate(SPInvalidationSet.INVLD_LAYERPROPS);
        RefreshViews();
      }
      else if (anObject is NotifyProductLengthsUpdate)
      {
        // Update the explosive lengths in each of the nodes in this blast... 
        foreach (BaseNode item in _Nodes)
          item.UpdateProductLength();
        IsDirty = true;
        Invalidate(SPInvalidationSet.INVLD_QUANTITIES);
        RefreshViews();
      }
      else if (anObject is Notify_SelectorChg)
      {
        UpdateSelector();
        RefreshViews();
      }
      else if (anObject is NotifyEBSPrefsChanged && SetupLoggers())
        RefreshViews();
    }

    #endregion

    #region Misc

    /// <summary>
    /// Loads a template's project data into this blast, then clears the manager's filename, gives
    /// the plan a new Guid and sets the revision to 0, so the result is an unsaved new plan rather
    /// than the template file.
    /// </summary>
    public void ReadTemplate(string filename)
    {
      _DataFileMgr.Filename = filename;
      _DataFileMgr.BeginRead();
      MemoryStream ms = _DataFileMgr.GetStream("ProjectData.Xml");
      XmlExtendedReader reader = new XmlExtendedReader(ms);
      reader.AddDefaultClasses(CheckAssemblyForLoad);
      reader.ReadRoot(this);
      reader.Close();
      ms.Close();
      _DataFileMgr.EndRead();
      _DataFileMgr.Filename = "";
      // Update so it looks like a NEW plan
      _BlastHeader.Guid = Guid.NewGuid();
      _FileHeader.Revision = 0;
      AfterLoading(true);
    }

    #endregion

    #region Holes and Rings

    /// <summary>
    /// Linear search that returns the first ring whose ID matches exactly, or null.
    /// </summary>
    public SPUGBasePlane RingByID(string id)
    {
      foreach (SPUGBasePlane item in _Rings)
      {
        if (item.ID == id)
          return item;
      }
      return null;
    }

    public SPUGBasePlane RingByGuid(Guid id)
    {
      foreach (SPUGBasePlane item in _Rings)
      {
        if (item.GlobalId == id)
          return item;
      }
      return null;
    }

    /// <summary>
    /// Builds a ring, or a plane when makePlane is set, on layer 69 with the user's ring offset
    /// delay, but does not add it to the blast. NextRingID only scans _Rings, so two rings made
    /// before either is added get the same ID. Returns null for an empty hole list.
    /// </summary>
    public SPUGBasePlane MakeRing(IEnumerable<SPUGHole> holes, bool makePlane)
    {
      if ( holes.Count() == 0 )
        return null;
      SPUGBasePlane ring;

      if (!makePlane)
      {
        ring = new SPUGRingClass(_UserSettings.RingOffsetDelay)
        {
          Layer = LayerManager.LayerByID(69),
          ID = NextRingID()
        };
      }
      else
      {
        ring = new SPUGPlaneClass(_UserSettings.RingOffsetDelay)
        {
          Layer = LayerManager.LayerByID(69),
          ID = NextRingID()
        };
      }

      ring.AddHoles(holes);
      return ring;
    }

    public SPUGBasePlane MakeRingFromSelected(out string errorMessage, bool makePlane)
    {
      int n = Selected().Where(x => x is SPUGHole).Count();
      if (n == 0)
      {
        errorMessage = strResources.stNoHolesToAdd;
        return null;
      }

      UndoManager.BeginTransaction(strResources.stMakeRingFromSelected);
      SPUGBasePlane ring = MakeRing(Selected().OfType<SPUGHole>().ToList(), makePlane);
      if (ring != null)
      {
        ring.UpdateBoundingPolygon();
        // If the ring's own polygon comes out empty, a SPUGRingClass falls back to
        // UpdateRingPolygon, which builds it from another ring's plane when the ring has at most
        // one hole.
        if (ring.BoundingPolygon.Count == 0 && ring is SPUGRingClass)
          UpdateRingPolygon(ring as SPUGRingClass);
        AddEntity(ring, false);
        UndoManager.MarkForAddUndo(ring);
        UndoManager.CommitTransaction();
        IsDirty = true;
        Invalidate(SPInvalidationSet.INVLD_ADDDELETE);
        RefreshViews();
      }
      errorMessage = "";
      return ring;
    }

    /// <summary>
    /// Needs at least one selected hole and exactly one selected ring or plane; any other selection
    /// returns false with a message and leaves the undo history untouched.
    /// </summary>
    public bool AddHolesToRing(out string errorMessage)
    {
      List<SPUGHole> selectedHoles = Selected().OfType<SPUGHole>().ToList();
      if (selectedHoles.Count == 0)
      {
        errorMessage = strResources.stNoHolesToAdd;
        return false;
      }

      List<SPUGBasePlane> selectedRings = Selected().OfType<SPUGBasePlane>().ToList();
      if (selectedRings.Count != 1)
      {
        errorMessage = strResources.stYouMustSelectASingleRingToAddTo;
        return false;
      }

      UndoManager.BeginTransaction(strResources.stAddHolesToRing);
      UndoManager.MarkForEditUndo(selectedRings[0]);
      selectedRings[0].AddHoles(selectedHoles);
      UndoManager.CommitTransaction();
      IsDirty = true;
      Invalidate(SPInvalidationSet.INVLD_ADDDELETE);
      RefreshViews();
      errorMessage = "";
      return true;
    }

    public void ConvertLinesToHoles(IEnumerable<PolylineClass> polys, SPUGHoleDesignData holeData)
    {
      foreach (var poly in polys)
      {
        // Lines whose two points are 0.1 apart or less are skipped; longer ones become holes
        // through AddHole with the points in list order and a fresh Guid.
        if (T3DVector.Distance3D(poly.CoordsList[0], poly.CoordsList[1]) > 0.1)
          AddHole(poly.CoordsList[0], poly.CoordsList[1], holeData, Guid.NewGuid());
      }
    }
    
    public void ConvertLinesToHoles()
    {
      // Show dialog to specify hole properties for created holes
      if (!frmDefaultSPUGHoleProps.Execute(AppUtils.MainForm, out SPUGHoleDesignData holeData))
        return;

      // Only two-point lines are converted. Every selected line is deleted in the same
      // transaction, including the short ones that produced no hole. Cancelling the dialog returns
      // before any transaction is opened.
      List<PolylineClass> selectedLines = Selected().OfType<PolylineClass>().Where(entity => entity.PolylineType == PolylineClassType.Line && entity.CoordsList.Count == 2).ToList();
      UndoManager.BeginTransaction(strResources.stConvertLinesToHoles);
      ConvertLinesToHoles(selectedLines, holeData);
      BulkDelete(selectedLines);
      UndoManager.CommitTransaction();
      IsDirty = true;
      Invalidate(SPInvalidationSet.INVLD_ADDDELETE);
      RefreshViews();
    }

    /// <summary>
    /// Opens no undo transaction itself; the caller must have one open so the edit marks are
    /// recorded.
    /// </summary>
    public void ReverseHoles(IEnumerable<SPUGHole> holes)
    {
      foreach (SPUGHole item in holes)
      {
        UndoManager.MarkForEditUndo(item);
        item.ReverseCoordinates();
      }
    }

    public void ReverseHoles()
    {
      int n = Selected().Where(x => x is SPUGHole).Count();
      if (n == 0)
        return;

      UndoManager.BeginTransaction(strResources.stReverseHoles);
      ReverseHoles(Selected().OfType<SPUGHole>());
      UndoManager.CommitTransaction();
      IsDirty = true;
      Invalidate(SPInvalidationSet.INVLD_COORDS);
      RefreshViews();
    }

    /// <summary>
    /// Numeric IDs win over letter IDs. For example, rings "1", "5" and "A" give "6", while rings
    /// "A" and "C" give "D" because 'C' is 67 and 68 is 'D'. Only the first character of a
    /// non-numeric ID counts, so "AB" counts as 'A'.
    /// </summary>
    public string NextRingID()
    {
      // Do a scan on existing rings first, to work out what the next ID should be.
      int lastAlphaID = int.MinValue;
      int lastNumericID = int.MinValue;
      foreach (SPUGBasePlane ring in _Rings)
      {
        if (!string.IsNullOrEmpty(ring.ID))
        {
          if (int.TryParse(ring.ID, out int numericId))
            lastNumericID = Math.Max(lastNumericID, numericId);
          else
            lastAlphaID = Math.Max(lastAlphaID, (byte)ring.ID[0]);
        }
      }
      if (lastNumericID != int.MinValue)
        return (lastNumericID + 1).ToString();
      if (lastAlphaID != int.MinValue)
        return ((char)(lastAlphaID + 1)).ToString();

      // Must be the first one!
      return "1";
    }

    /// <summary>
    /// Derives geometry from collar and toe: Angle is measured from straight down, so collar Z 10
    /// and toe Z 0 with length 10 give acos(1) = 0. Bearing turns the counter-clockwise-from-X
    /// atan2 angle into clockwise-from-Y; a toe due +Y gives π/2 − π/2 = 0, and a toe due +X gives
    /// π/2.
    /// </summary>
    public SPUGHole CreateHole(T3DVector location, T3DVector toeLocation, SPUGHoleDesignData designData)
    {
      Guid key = Guid.NewGuid();

      double length = T3DVector.Distance3D(location, toeLocation);

      SPUGHole hole = new SPUGHole(location, designData, key)
      {
        Layer = LayerManager.LayerByID(2)
      };

      hole.HoleID = BlastContext.Context.SPDesignData.NextHoleID;
      hole.DrillMethod = DrillingMethodType.Holding;
      hole.Length = length;
      hole.Angle = Math.Acos((location.Z - toeLocation.Z) / length);
      hole.Bearing = Math.PI/2 - Math.Atan2(toeLocation.Y - location.Y, toeLocation.X - location.X);
      hole.SliceDir = hole.Bearing;

      // Each created hole takes the shared NextHoleID and advances it by one step through
      // ChangeHoleIDHole, so the next hole gets the following ID.
      BlastContext.Context.SPDesignData.NextHoleID = BaseHole.ChangeHoleIDHole(BlastContext.Context.SPDesignData.NextHoleID, 1);

      AddEntity(hole, false);
      hole.DrillHole();
      // No undo transaction is opened here; the hole is only invalidated as an add after being
      // added to the blast and drilled.
      hole.Invalidate(UndoOperation.UndoOperationType.Add);

      return hole;
    }
    
    /// <summary>
    /// Same as the collar/toe overload, except that length, angle and bearing are copied from the
    /// design data rather than derived from two points.
    /// </summary>
    public SPUGHole CreateHole(T3DVector location, SPUGHoleDesignData holeData)
    {
      Guid key = Guid.NewGuid();

      SPUGHole hole = new SPUGHole(location, holeData, key)
      {
        Layer = LayerManager.LayerByID(2)
      };

      hole.HoleID = BlastContext.Context.SPDesignData.NextHoleID;
      hole.DrillMethod = DrillingMethodType.Holding;
      hole.Length = holeData.Length;
      hole.Angle = holeData.Angle;
      hole.Bearing = holeData.Bearing;
      hole.SliceDir = hole.Bearing;

      BlastContext.Context.SPDesignData.NextHoleID = BaseHole.ChangeHoleIDHole(BlastContext.Context.SPDesignData.NextHoleID, 1);

      hole.Layer = LayerManager.LayerByID(2);
      AddEntity(hole, false);
      hole.DrillHole();
      hole.Invalidate(UndoOperation.UndoOperationType.Add);

      return hole;
    }
    
    /// <summary>
    /// Multi-hole rings are refreshed first because single-hole rings copy the bounding plane
    /// normal of the ring returned by GetClosestValidRing, so those planes must be current before
    /// the second loop runs.
    /// </summary>
    public void UpdateAllRingPolygons()
    {
      foreach( SPUGBasePlane saRing in _Rings.Where(x => x.Count > 1))
        UpdateRingPolygon(saRing);

      foreach (SPUGBasePlane saRing in _Rings.Where(x => x.Count == 1))
        UpdateRingPolygon(saRing);
    }
    
    /// <summary>
    /// Only rings with no Normal are recomputed; existing normals are left as they are.
    /// </summary>
    public void SetMissingRingNormals()
    {
      foreach (SPUGBasePlane ring in _Rings)
      {
        if (ring.Normal == null)
          ring.UpdateBoundingPolygon();
      }
    }

    /// <summary>
    /// Rings with more than one hole build their own polygon. Rings with one or zero holes use a
    /// plane through their own centre of mass with the other ring's normal, or null when no such
    /// ring or plane exists.
    /// </summary>
    public void UpdateRingPolygon(SPUGBasePlane ring)
    {
      if (ring.Holes.Count > 1)
      {
        ring.UpdateBoundingPolygon();
        return;
      }

      var other = GetClosestValidRing(ring);
      var plane = other?.BoundingPlane;
      if (plane == null)
      {
        ring.UpdateBoundingPolygonSingleHole(null);  
        return;
      }

      ring.UpdateBoundingPolygonSingleHole(new SimplePlane(plane.Normal, ring.CentreOfMass));
    }

    /// <summary>
    /// Unlike UpdateRingPolygon, this acts only on rings with exactly one hole and leaves the
    /// polygon unchanged when no other ring or plane is found.
    /// </summary>
    public void SetSingleHoleRingPolygon(SPUGBasePlane ring)
    {
      if (ring.Holes.Count != 1)
        return;

      var other = GetClosestValidRing(ring);
      if (other == null)
        return;

      var plane = other.BoundingPlane;
      if (plane == null)
        return;

      ring.UpdateBoundingPolygonSingleHole(new SimplePlane(plane.Normal, ring.CentreOfMass));
    }
    
    #endregion
    #endregion

    #region ITreeNodeOwner Members

    /// <summary>
    /// Lazy filter over _Nodes; with selectedOnly it keeps only selected nodes of type T.
    /// </summary>
    public IEnumerable<T> NodesOfType<T>(bool selectedOnly = false) where T : BaseNode
    {
      IEnumerable<T> nodes = _Nodes.OfType<T>();
      if (selectedOnly)
        nodes = nodes.Where(n => n.Selected);
      return nodes;
    }
    
    #region Resources

    /// <summary>
    /// Returns the consumption result's resource codes sorted by their key order.
    /// </summary>
    public string[] ResourceUsage()
    {
      // sort by resource code!!!! Yuk - but it's a 1x1 resource collection....
      return _ConsumptionCalc.Result.Consumption.Keys.OrderBy(x => x).ToArray();
    }

    #endregion

    #region EBS

    /// <summary>
    /// Acts on every hole or only the selected ones. The invalidations are raised inside the
    /// transaction, before the commit, and SetModified then flags the document.
    /// </summary>
    public void RemoveEbsTiming(bool allHoles)
    {
      UndoManager.BeginTransaction(strResources.stRemoveTiming);
      foreach (var node in Nodes)
      {
        if (node is SPUGHole hole)
        {
          if (allHoles || node.Selected)
          {
            UndoManager.MarkForEditUndo(hole);
            hole.RemoveEbsTiming();
          }
        }
      }
      Invalidate(SPInvalidationSet.INVLD_TIMING);
      Invalidate(SPInvalidationSet.INVLD_QUANTITIES);
      UndoManager.CommitTransaction();
      SetModified();
    }
    
    /// <summary>
    /// Same steps as RemoveEbsTiming, but clears in-hole initiation and uses the same undo label.
    /// </summary>
    public void RemoveInholeInitiation(bool allHoles)
    {
      UndoManager.BeginTransaction(strResources.stRemoveTiming);
      foreach (var node in Nodes.OfType<SPUGHole>())
      {
        if (allHoles || node.Selected)
        {
          UndoManager.MarkForEditUndo(node);
          node.RemoveInholeInitiation();
        }
      }
      Invalidate(SPInvalidationSet.INVLD_TIMING);
      Invalidate(SPInvalidationSet.INVLD_QUANTITIES);
      UndoManager.CommitTransaction();
      SetModified();
    }

    #endregion
    
    #endregion
  }
}
