/*
 * Holds a document's entities together with its layer manager, undo manager, attached views and
 * calculations, and the current selection, and routes edits through them. Most commands (delete,
 * cut, paste, group, ungroup, edit, transform) read the selection set, open an undo transaction,
 * change entities and then commit, or abort when the work fails. RefreshViews pushes the layer
 * manager's data state through calculations first and then views. Clipboard copy and paste, and
 * XML save and load, share one layout: layers first, then the entity list. ReadXml replaces the
 * layer manager and so must rebind it to this owner.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using System.Text;

using Calnoza.WinForms;
using Calnoza.Utils;
using Calnoza.Utils.IO;

using QuateLio;

using Galmevo.EVLibrary.Forms;

using System.Xml.Schema;
using System.Xml;
using System.Xml.Serialization;

namespace Galmevo.EVLibrary
{
  [XSerializable()]
  public partial class BaseEntityOwner : IEntityOwner, IUndoOwnerState, IXmlSerializable, INotifyObserver
  {
    private BaseLayerManager _LayerManager;
    private UndoManager _UndoManager;
    List<IDataView> _AttachedViews;
    List<ICalculation> _AttachedCalcs;

    bool _IsDirty;
    /// <summary>
    /// Last handle issued; GetNextHandle pre-increments it, so after construction the first handle
    /// is 1, and ReadXml restores it so loaded documents keep counting from their saved value.
    /// </summary>
    int _NextHandle;

    /// <summary>
    /// Current selection as a hash set, so membership tests are cheap and its enumeration order is
    /// not selection order.
    /// </summary>
    C5.HashSet<BaseEntity> _SelectedEntities;
    /// <summary>
    /// Per-entity lists of selected sub-objects; an entity has a key here only while its list is
    /// non-empty.
    /// </summary>
    Dictionary<BaseEntity, List<object>> _SubSelections;

    public HashSetCollection SurveyEntities
    {
      get
      {
        return _Entities;
      }
    }

    /// <summary>
    /// Master entity collection; GetCount, Entities, Contains and GetCollection all read from it,
    /// and ReadXml fills it directly.
    /// </summary>
    HashSetCollection _Entities = new HashSetCollection();



    public BaseEntityOwner()
    {
      _LayerManager = new BaseLayerManager(this);
      _UndoManager = new UndoManager(this);
      _AttachedCalcs = new List<ICalculation>();
      _AttachedViews = new List<IDataView>();
      _SelectedEntities = new C5.HashSet<BaseEntity>();
      _SubSelections = new Dictionary<BaseEntity, List<object>>();
      _NextHandle = 0;
      _IsDirty = false;

      // Runs last so the virtual default-layer setup sees a fully built layer manager.
      MakeDefaultLayers();
    }


    public IEnumerable<IDataView> Views()
    {
      foreach (IDataView view in _AttachedViews)
        yield return view;
    }


    protected virtual void MakeDefaultLayers()
    {
      // Guarantees group 1 and its layer 1 exist; ReadXml calls this again on the freshly loaded
      // manager so older files without them still get the defaults.
      _LayerManager.EnsureGroupExists(1, Properties.strResources.stSurveyGroupName, 30);
      _LayerManager.EnsureLayerExists(1, 1, Properties.strResources.stSurveyLayerName);
    }

    internal int GetNextHandle()
    {
      _NextHandle++;
      return _NextHandle;
    }

    public virtual int GetCount()
    {
      return _Entities.Count;
    }

    public virtual bool CheckAssemblyForLoad(Assembly asm)
    {
      return true;
    }

    public virtual void AddEntity(IEntity entity, bool silent = false)
    {
      // The layer is checked before anything else, so a rejected entity is left with no owner set
      // and is never added to a layer.
      if (entity.Layer == null)
        throw new ArgumentNullException("Added entity has null layer");
      entity.Owner = this;
      // Any IEntity that is not a BaseEntity makes this cast throw InvalidCastException.
      BaseEntity baseEnt = (BaseEntity)entity;
      baseEnt.AddToLayer();
      baseEnt.Selected = true;
      baseEnt.InvalidateCalculations();
      baseEnt.InvalidateDisplay();
      // Bulk callers pass silent = true to suppress the per-entity add notification.
      if (!silent)
        NotificationMgr.PostNotification(new NotificationAddDeleteEntity(entity as BaseEntity));
    }

    public virtual void RemoveEntity(IEntity entity, bool massive)
    {
      // With massive set nothing happens here, not even removal from the selection; DeleteRange
      // posts one mass notification afterwards instead.
      if (massive)
        return;
      if (_SelectedEntities.Contains(entity as BaseEntity))
        _SelectedEntities.Remove(entity as BaseEntity);
      NotificationMgr.PostNotification(new NotificationAddDeleteEntity(entity as BaseEntity));
    }

    public virtual void ForceDispose()
    {
      // Entities are disposed but stay in the collection.
      foreach (BaseEntity ent in Entities())
      {
        if (ent is IDisposable)
          (ent as IDisposable).Dispose();
      }
    }

    #region Properties
    public int Count
    {
      get
      {
        return GetCount();
      }
    }

    public IUndoManager UndoManager
    {
      get { return _UndoManager; }
    }
    public ILayerManager LayerManager
    {
      get { return _LayerManager; }
    }
    public bool IsDirty
    {
      get { return _IsDirty; }
      set { _IsDirty = value; }
    }
    #endregion


    public void SetModified()
    {
      IsDirty = true;
    }

    public void Invalidate(IInvalidationSet mask)
    {
      _LayerManager.Invalidate(mask);
    }

    public virtual void RefreshViews()
    {
      // Order matters: the layer manager updates first so calculations see current data, all
      // calculations run before any view updates, and every view is updated before any view
      // redraws.
      _LayerManager.Update();

      // One error list is shared by all calculations, and its messages are posted only after the
      // refresh notification.
      List<string> errorList = new List<string>();
      foreach (ICalculation calc in _AttachedCalcs)
        calc.Update(_LayerManager.DataState, errorList);

      foreach (IDataView view in _AttachedViews)
        view.Update(_LayerManager.DataState);

      foreach (IDataView view in _AttachedViews)
        view.RefreshView();

      _LayerManager.Refresh();

      // Post a message that the owner refreshed
      NotificationMgr.SendNotification(new NotifyOwnerRefreshed(this));

      if (errorList.Count > 0)
      {
        foreach (string messageError in errorList)
          NotificationMgr.PostNotification(new NotificationInformError(messageError));
      }
    }

    public virtual void AttachView(IDataView view)
    {
      // The duplicate check keeps a view from being updated twice per refresh.
      if (!_AttachedViews.Contains(view))
      {
        _AttachedViews.Add(view);
        view.DataOwner = this;
      }
    }


    public virtual void ReleaseView(IDataView view)
    {
      _AttachedViews.Remove(view);
    }

    public virtual void AttachCalculation(ICalculation calculation)
    {
      if (!_AttachedCalcs.Contains(calculation))
      {
        _AttachedCalcs.Add(calculation);
        calculation.Owner = this;
      }
    }

    public virtual void ReleaseCalculation(ICalculation calculation)
    {
      _AttachedCalcs.Remove(calculation);
    }

    #region Entity Selection

    /// <summary>
    /// The cast throws for a non-BaseEntity argument.
    /// </summary>
    public bool IsSelected(IEntity anEntity)
    {
      return _SelectedEntities.Contains((BaseEntity)anEntity);
    }

    public virtual void PerformSelectEntity(IEntity anEntity, bool selected)
    {
      if (selected)
      {
        if (!IsSelected(anEntity))
          _SelectedEntities.Add((BaseEntity)anEntity);
      }
      else
      {
        if (IsSelected(anEntity))
          _SelectedEntities.Remove((BaseEntity)anEntity);
      }
    }

    public void SelectNone()
    {
      _SelectedEntities.Clear();
      _SubSelections.Clear();
      // Every bulk selection change ends with a selection invalidation so displays redraw the
      // highlight.
      LayerManager.Invalidate(SPInvalidationSet.INVLD_SELECTION);
    }

    public void SelectAll()
    {
      _SelectedEntities.Clear();
      _SubSelections.Clear();
      // Only visible, selectable entities are taken; hidden ones stay unselected even if they were
      // selected before.
      foreach (BaseEntity ent in _LayerManager.EnumerateVisibleEntities())
      {
        if (!ent.UnSelectable)
          _SelectedEntities.Add(ent);
      }
      LayerManager.Invalidate(SPInvalidationSet.INVLD_SELECTION);
    }

    public void SelectRange(System.Collections.Generic.IEnumerable<IEntity> entities, bool clearPreviousSelection = true)
    {
      // Tracks whether the selection may have changed, so the invalidation is skipped when nothing
      // was cleared and nothing was added.
      bool somethingSelected = false;
      if (clearPreviousSelection)
      {
        _SelectedEntities.Clear();
        _SubSelections.Clear();
        somethingSelected = true;
      }
      // Candidates are narrowed to BaseEntity items that are visible and selectable; a null
      // sequence gives null here, which the next test treats as empty.
      var items = entities?.OfType<BaseEntity>().Intersect(_LayerManager.EnumerateVisibleEntities()).Where(x => !x.UnSelectable).ToList();
      if (items?.Any() == true)
      {
        somethingSelected = true;
        foreach (var item in items)
          _SelectedEntities.Add(item);
      }
      if (somethingSelected)
        LayerManager.Invalidate(SPInvalidationSet.INVLD_SELECTION);
    }

    public void DeselectRange(System.Collections.Generic.IEnumerable<IEntity> entities)
    {
      // No visibility filter here, so hidden entities can be deselected too; sub-selections are
      // left as they are.
      var items = entities?.OfType<BaseEntity>().ToList();
      if (items?.Any() == true)
      {
        _SelectedEntities.RemoveAll(items);
        LayerManager.Invalidate(SPInvalidationSet.INVLD_SELECTION);
      }
    }

    //Sub-object selection
    public void SubSelect(BaseEntity entity, Object selection)
    {
      if (entity == null)
        return;
      // A null selection means select every sub-selector the entity offers; each recursive call
      // adds one item and invalidates the entity.
      if (selection == null)
      {
        foreach (Object item in entity.AllSubSelectors())
          SubSelect(entity, item);
        return;
      }
      if (_SubSelections.ContainsKey(entity))
      {
        List<Object> selects = _SubSelections[entity];
        // Duplicates are ignored, so each sub-object appears at most once per entity.
        if (!selects.Contains(selection))
          selects.Add(selection);
      }
      else
      {
        List<Object> selects = new List<Object>();
        selects.Add(selection);
        _SubSelections.Add(entity, selects);
      }
      entity.Invalidate(UndoOperation.UndoOperationType.Change);
    }

    public void SubUnSelect(BaseEntity entity, Object selection)
    {
      if (entity == null)
        return;
      if (_SubSelections.ContainsKey(entity))
      {
        // Removing the whole entry returns without invalidating the entity, unlike the single-item
        // path below.
        if (selection == null) //In other words remove all
        {
          _SubSelections.Remove(entity);
          return;
        }

        List<Object> selects = _SubSelections[entity];
        if (selects.Contains(selection))
          selects.Remove(selection);

        // Dropping empty lists keeps ContainsKey equal to whether anything is sub-selected.
        if (selects.Count == 0)
          _SubSelections.Remove(entity);

        entity.Invalidate(UndoOperation.UndoOperationType.Change);
      }
    }

    public bool IsSubSelected(BaseEntity entity, Object selection)
    {
      if (_SubSelections.ContainsKey(entity))
      {
        List<Object> selects = _SubSelections[entity];
        return selects.Contains(selection);
      }
      return false;
    }

    /// <summary>
    /// Indexes the hash set's enumeration order, not selection order; an index outside 0 to Count -
    /// 1 gives null, for example index 2 with two selected entities.
    /// </summary>
    public T3DVector MoveToSelected(int index)
    {
      if (index < 0 || index >= _SelectedEntities.Count)
        return null;
      // ToArray builds a fresh array on each call, so stepping through all n entities costs O(n)
      // per step.
      BaseEntity entity = _SelectedEntities.ToArray()[index];
      return entity.GetOrigin();
    }

    public void SelectInvert()
    {
      // Visible entities not currently selected and not unselectable become the new selection;
      // selected entities that are hidden drop out of it.
      List<BaseEntity> newSelection = _LayerManager.EnumerateVisibleEntities().Except(_SelectedEntities).Where(x=>!x.UnSelectable).ToList();
      _SelectedEntities.Clear();
      foreach (BaseEntity entity in newSelection)
        _SelectedEntities.Add(entity);
      LayerManager.Invalidate(SPInvalidationSet.INVLD_SELECTION);
    }

    public void SelectLike()
    {
      // Each visible, unselected, selectable entity joins the selection if it is like any selected
      // entity.
      foreach (BaseEntity entity in _LayerManager.EnumerateVisibleEntities())
      {
        if (!entity.Selected && !entity.UnSelectable)
        {
          BaseEntity match = null;
          foreach (BaseEntity sel in _SelectedEntities)
          {
            if (entity.IsLike(sel))
            {
              // The match is the candidate itself, not the selected entity it matched.
              match = entity;
              break;
            }
          }
          if (match != null)
            _SelectedEntities.Add(match);
        }
      }
      LayerManager.Invalidate(SPInvalidationSet.INVLD_SELECTION);
    }

    public void SelectExact()
    {
      // Same scan as SelectLike, but it uses IsExact, so only exact matches with selected entities
      // are added.
      foreach (BaseEntity entity in _LayerManager.EnumerateVisibleEntities())
      {
        if (!entity.Selected && !entity.UnSelectable)
        {
          BaseEntity match = null;
          foreach (BaseEntity sel in _SelectedEntities)
          {
            if (entity.IsExact(sel))
            {
              match = entity;
              break;
            }
          }
          if (match != null)
            _SelectedEntities.Add(match);
        }
      }
      LayerManager.Invalidate(SPInvalidationSet.INVLD_SELECTION);
    }

    public void HideSelectLayers()
    {
      // The dictionary serves as a set of distinct layers, so each layer is hidden once even when
      // it holds many selected entities.
      Dictionary<ILayer, bool> layers = new Dictionary<ILayer, bool>();
      foreach (BaseEntity entity in _SelectedEntities)
      {
        if (!layers.ContainsKey(entity.Layer))
          layers.Add(entity.Layer, true);
      }

      foreach (KeyValuePair<ILayer, bool> kv in layers)
        kv.Key.Visible = false;
    }

    public void LockSelectLayers()
    {
      // Distinct layers of the selection, each locked once.
      Dictionary<ILayer, bool> layers = new Dictionary<ILayer, bool>();
      foreach (BaseEntity entity in _SelectedEntities)
      {
        if (!layers.ContainsKey(entity.Layer))
          layers.Add(entity.Layer, true);
      }

      foreach (KeyValuePair<ILayer, bool> kv in layers)
        kv.Key.Locked = true;
    }

    public void UnLockSelectLayers()
    {
      // Distinct layers of the selection, each unlocked once.
      Dictionary<ILayer, bool> layers = new Dictionary<ILayer, bool>();
      foreach (BaseEntity entity in _SelectedEntities)
      {
        if (!layers.ContainsKey(entity.Layer))
          layers.Add(entity.Layer, true);
      }

      foreach (KeyValuePair<ILayer, bool> kv in layers)
        kv.Key.Locked = false;
    }

    #endregion

    #region Cut copy paste etc

    public void Cut()
    {
      // Copy and delete sit inside one named transaction, so the removal is recorded under the cut
      // label.
      _UndoManager.BeginTransaction(Properties.strResources.stCutSelection);
      Copy();
      Delete(true);
      _UndoManager.CommitTransaction();
    }

    public void CopyToClipboard()
    {
      DataObject data = new DataObject() ;
      MemoryStream stream = new MemoryStream();
      XmlExtendedWriter writer = new XmlExtendedWriter(stream, System.Text.Encoding.UTF8);
      // Copy writes only the selection, so references to unselected entities are written as null
      // instead of failing.
      writer.NullMissingReferences = true;
      writer.XmlRootName = "EntityClipStream";
      writer.Description = "EVLibrary clipboard stream data";

      writer.BeginDoc();
      // Layers are written before entities, which is the same order Paste reads them in.
      CopyXml(writer);

      List<BaseEntity> sortList = new List<BaseEntity>(_SelectedEntities.Count);
      foreach (BaseEntity entity in _SelectedEntities)
        sortList.Add(entity);
      // Entities are written highest Rank first.
      sortList.Sort(new DynamicComparer<BaseEntity>("Rank DESC"));
      writer.WriteList("Entities", sortList);

      writer.EndDoc();
      writer.Flush();
      // The stream is rewound so the clipboard consumer reads from the start rather than from the
      // end.
      stream.Position = 0;
      data.SetData("EntityStream", stream);

      //Copy text to clipboard
      StringBuilder sb = new StringBuilder();
      foreach (BaseEntity entity in _SelectedEntities)
      {
        string text = entity.CopyText();
        if (!String.IsNullOrEmpty(text))
          sb.AppendLine(text);
      }
      // Plain text is offered only when at least one selected entity gives non-empty text.
      if(sb.Length > 0)
        data.SetData(DataFormats.Text, true, sb.ToString());

      try
      {
        //Clipboard.SetDataObject may throw a external exception with error HRESULT E_FAIL occasionally.
        if (data != null)
          Clipboard.SetDataObject(data, true, 3, 1500);
      }
      catch (System.Runtime.InteropServices.ExternalException)
      {
          MessageBoxEnh.Show(
            Properties.strResources.stCantUseClipboard,
            Properties.strResources.stClipboardError,
            MessageBoxButtons.OK,
            MessageBoxIcon.Error);
      }
    }

    public virtual bool PasteAvailable()
    {
      try
      {
        // Any clipboard access failure is reported as no paste available rather than as an error.
        bool result = Clipboard.ContainsData("EntityStream");
        return result;
      }
      catch
      {
        return false;
      }
    }

    public void Copy()
    {
      // Clears first so older formats from a previous copy do not stay alongside the new data.
      Clipboard.Clear();
      CopyToClipboard();
    }

    public virtual void CopyXml(System.Xml.XmlWriter writer)
    {
      XmlExtendedWriter xwriter = writer as XmlExtendedWriter;
      // Prepares the layer manager before it is written, so the clipboard copy carries layer state
      // for the selection.
      _LayerManager.SetHasSelected();
      xwriter.WriteValue("Layers", _LayerManager);
    }

    public virtual void PasteXml(System.Xml.XmlReader reader)
    {
      // Expects an XmlExtendedReader; any other reader makes this cast give null and the next call
      // fail.
      XmlExtendedReader xreader = reader as XmlExtendedReader;

      BaseLayerManager layerMgr = (BaseLayerManager)xreader.ReadObjectValue("Layers");
      // The second argument is false here, whereas Merge passes true when combining whole owners.
      _LayerManager.Merge(layerMgr, false);
    }

    /// <summary>
    /// May throw EVDataException
    /// </summary>
    public virtual void Paste()
    {
      if (Clipboard.ContainsData("EntityStream"))
      {
        //Clear selection
        SelectNone();

        _UndoManager.BeginTransaction(Properties.strResources.stPasteSelection);
        try
        {

        MemoryStream stream = (MemoryStream)Clipboard.GetData("EntityStream") ;
        XmlExtendedReader reader = new XmlExtendedReader(stream);
        // Types named in the stream are resolved only from assemblies that CheckAssemblyForLoad
        // accepts; the base version accepts every assembly.
        reader.AddDefaultClasses(new OnCheckAssemblyDelegate(CheckAssemblyForLoad));
        reader.XmlRootName = "EntityClipStream";

        reader.BeginDoc();
        PasteXml(reader);

        List<BaseEntity> pasteEntities = new List<BaseEntity>();
        reader.ReadList("Entities", pasteEntities);


        //before add hook
        foreach (BaseEntity entity in pasteEntities)
        {
          entity.BeforePaste();
          AddEntity(entity);
          entity.SetNewManager(this);
          UndoManager.MarkForAddUndo(entity);
          entity.InvalidateCalculations();
          entity.InvalidateDisplay();
          entity.Selected = true;
        }
        //after layers etc have loaded
        foreach (BaseEntity ent in pasteEntities)
          ent.AfterLoad();

        //after add hook ready tp go
        foreach (BaseEntity entity in pasteEntities)
          entity.AfterPaste();


        reader.EndDoc();
        }
        catch
        {
          // Any failure rolls back the partial paste and rethrows, so the undo stack never keeps a
          // half-finished paste.
          _UndoManager.AbortTransaction();
          throw;
        }
        _UndoManager.CommitTransaction();
      }
    }

    public virtual void Group()
    {
      //Top level group should be default layer
      ILayer topLayer = _LayerManager.DefaultLayer;

      //Create new group
      BaseGroupEntity newGroup = new BaseGroupEntity();
      _UndoManager.BeginTransaction(Properties.strResources.stGroup);
      // A snapshot of the selection, because each Delete below changes the live selection set.
      BaseEntity[] sel = _SelectedEntities.ToArray();
      foreach (var ent in sel)
      {
        if (!ent.CanGroup())
          continue;
        // Overwritten on every groupable entity, so the group ends on the layer of the last
        // groupable entity in snapshot order.
        topLayer = ent.Layer; //top level layer for new group is on topmost otherwise undefined layer selection occurs in Delete single entity

        // Each member leaves the owner with undo recorded and is then held only by the group.
        ent.Delete(true, false);
        newGroup.AddEntity(ent);
        ent.Group = newGroup;
      }
      newGroup.Layer = topLayer;
      // If nothing was groupable, an empty group is still added.
      AddEntity(newGroup, false);
      _UndoManager.MarkForAddUndo(newGroup);
      _UndoManager.CommitTransaction();
    }

    public virtual void UnGroup()
    {
      _UndoManager.BeginTransaction(Properties.strResources.stUnGroup);

      // Non-group selections are ignored; each selected group is deleted and its members added
      // back individually.
      BaseEntity [] sel = _SelectedEntities.ToArray();
      foreach (var ent in sel)
      {
        if (ent is BaseGroupEntity)
        {
          ent.Delete(true, false);
          foreach (var sub in (ent as BaseGroupEntity).SubEntities)
          {
            sub.Group = null;
            //Should keep layers also legacy
            if (!_LayerManager.LayerValid(sub.Layer))
              sub.Layer = ent.Layer;

            //Add to owner add with undo
            AddEntity(sub,false);
            _UndoManager.MarkForAddUndo(sub);
          }
        }
      }

      _UndoManager.CommitTransaction();
    }

    public virtual void Merge(BaseEntityOwner mergeOwner)
    {
      SelectNone();

      // Layers merge first so incoming entities find their layers when they are added.
      _LayerManager.Merge(mergeOwner._LayerManager, true);

      // Each incoming entity is rebound to this owner, recorded for add-undo and selected; the
      // merge itself opens no transaction.
      foreach (BaseEntity entity in mergeOwner.Entities())
      {
        AddEntity(entity);
        entity.SetNewManager(this);
        UndoManager.MarkForAddUndo(entity);
        entity.Selected = true;
      }
    }

    #endregion

    /// <summary>
    /// Deletes the selected entities (one undo step when allowUndo).
    /// </summary>
    public void Delete(bool allowUndo = true)
    {
      // Snapshot taken because deleting entities removes them from the selection set during the
      // loop.
      DeleteRange(_SelectedEntities.ToArray(), allowUndo);
    }

    protected void DeleteRange(IEnumerable<BaseEntity> entities, bool allowUndo = true, Action afterDelete = null)
    {
      if (entities?.Any() == true)
      {
        List<BaseEntity> items = new List<BaseEntity>();
        foreach (var item in entities)
        {
          if (item != null)
          {
            // Flags are reset first, so a flag set by an earlier operation cannot make an entity
            // be skipped now.
            item.DeletedFlag = false;
            items.Add(item);
          }
        }
        // Sorted by ascending Rank and walked from the end, so the highest-ranked entities are
        // deleted first.
        items.Sort(new DynamicComparer<BaseEntity>("Rank ASC"));
        // Above 1000 entities the per-entity work runs with massive set, for example 1001
        // entities, and one mass notification plus an add/delete invalidation follow instead.
        bool massive = (items.Count > 1000);
        if (allowUndo == true)
          _UndoManager.BeginTransaction(Properties.strResources.stDeleteSelection);
        for (int i = items.Count - 1; i >= 0; i--)
        {
          BaseEntity item = items[i];
          // Skips entities whose flag became true while a higher-ranked entity was being deleted
          // earlier in this pass.
          if (!item.DeletedFlag) //since we processed in rank order, items may have been marked deleted already
          {
            item.Delete(allowUndo, massive);
            item.DeletedFlag = true;
          }
        }
        if (allowUndo == true)
          _UndoManager.CommitTransaction();
        // Runs after the commit but before the mass notification.
        afterDelete?.Invoke();
        if (massive)
        {
          NotificationMgr.PostNotification(new NotificationMassAddDelete());
          Invalidate(SPInvalidationSet.INVLD_ADDDELETE);
        }
      }
    }

    #region Entities
    public virtual IEnumerable<IEntity> Entities()
    {
      foreach (IEntity entity in _Entities)
        yield return entity;
    }

    public virtual bool Contains(BaseEntity entity)
    {
      return _Entities.Contains(entity);
    }

    /// <summary>
    /// Yields lazily from the live set, so changing the selection while enumerating throws.
    /// </summary>
    public IEnumerable<IEntity> Selected()
    {
      foreach (IEntity entity in _SelectedEntities)
        yield return entity;
    }

    
    /// <summary>
    /// Returns whichever element the hash set enumerates first, or null when nothing is selected.
    /// </summary>
    public BaseEntity GetFirstSelected()
    {
      BaseEntity entity = null;
      foreach (BaseEntity ent in _SelectedEntities)
      {
        entity = ent;
        break;
      }
      return entity;
    }
    #endregion

    public void TransformCoordinates(T3DVector origin)
    {
      // Keeps the starting origin, since the dialog receives origin and may change it.
      var oldOrigin = new T3DVector(origin);
      if (frmTransformCoordsDlg.Execute(AppUtils.MainForm, origin, oldOrigin, out double rotation, out double scale))
      {
        _UndoManager.BeginTransaction("Transform coordinates");
        //Sort entities as we may move items independently
        List<BaseEntity> sortList = new List<BaseEntity>(_SelectedEntities.Count);
        foreach (BaseEntity entity in _SelectedEntities)
        {
          // Clearing MovedFlag lets the loop below skip entities already moved during this
          // command.
          entity.MovedFlag = false;
          sortList.Add(entity);
        }
        // Higher-ranked entities are moved first; any that move lower-ranked ones set their flag
        // so they are not moved twice.
        sortList.Sort(new DynamicComparer<BaseEntity>("Rank DESC"));



        T3DTransform transform = new T3DTransform();
        // Steps are added in this order: shift the chosen origin to zero, rotate about Z, shift to
        // the old origin, then scale uniformly.
        transform.Translate(-origin.X, -origin.Y, -origin.Z);
        transform.RotateAboutZ(rotation);
        transform.Translate(oldOrigin.X, oldOrigin.Y, oldOrigin.Z);
        transform.Scale(scale, scale, scale);
        transform.ReadyToUse();

        // Rotation alone with no translation, handed to entities for direction-type values.
        T3DTransform delta = new T3DTransform();
        delta.RotateAboutZ(rotation);
        delta.ReadyToUse();

        foreach (var entity in sortList)
        {
          if (!entity.MovedFlag)
            entity.TransformMove(transform, scale, rotation, delta, true);
          entity.InvalidateDisplay();
          entity.InvalidateCalculations();
        }
        _UndoManager.CommitTransaction();
      }
    }

    public int SelectionCount
    {
      get
      {
        return _SelectedEntities.Count;
      }
    }

    public void Edit(ToolManager manager, IViewObject editViewObj, int grip)
    {
      if (_SelectedEntities.Count == 0)
        return;

      List<BaseEntity> sortList = new List<BaseEntity>();
      foreach (BaseEntity entity in _SelectedEntities)
        sortList.Add(entity);

      //Sort entities by class name and rank (so that we do groups first allow for when we edit groups)
      sortList.Sort(new DynamicComparer<BaseEntity>("Rank DESC, ClassName"));
      //go thru same types building a list

      int bStart = 0;
      List<BaseEntity> list = new List<BaseEntity>();
      // Holds the result of the last Edit call, which decides whether that run's transaction is
      // committed or aborted.
      bool committed = true;
      for (int i = 0; i < sortList.Count; i++)
      {
        //Find last of this class
        if (i == sortList.Count - 1 || sortList[i + 1].ClassName != sortList[bStart].ClassName)
        {
          list.Clear();
          for (int j = bStart; j <= i; j++)
            list.Add(sortList[j]);

          // A single entity and a batch get different undo labels; each run has its own
          // transaction.
          if (list.Count == 1)
            _UndoManager.BeginTransaction(Properties.strResources.stEditSelected);
          else
            _UndoManager.BeginTransaction(Properties.strResources.stEditSelectedGroup);

          foreach (BaseEntity ent in list)
            _UndoManager.MarkForEditUndo(ent);

          // The grip is passed on only when the clicked view object belongs to this run's class;
          // other runs edit with no grip.
          if (editViewObj != null && editViewObj.Entity.ClassName == list[0].ClassName)
            committed = list[0].Edit(manager, list, editViewObj, grip);
          else
            committed = list[0].Edit(manager, list, null, -1);

          foreach (var ent in list)
            ent.Invalidate(UndoOperation.UndoOperationType.Change);

          bStart = i + 1;

          if (committed)
            _UndoManager.CommitTransaction();
          else
            _UndoManager.AbortTransaction();
        }
      }
    }

    #region ISerializable Members

    public virtual void ReleaseAll()
    {
      // Views and calculations are unbound before the lists are cleared, so none keeps pointing at
      // this owner.
      foreach (IDataView view in _AttachedViews)
        view.DataOwner = null;
      foreach (ICalculation calc in _AttachedCalcs)
        calc.Owner = null;
      _AttachedCalcs.Clear();
      _AttachedViews.Clear();
    }

    public virtual bool Verify(List<string> messages)
    {
      bool success = true;
      // The non-short-circuit &= runs both checks, so every message is collected even after a
      // failure.
      success &= _LayerManager.Verify(messages);
      success &= _UndoManager.Verify(messages);
      return success;
    }

    public virtual void VerifyIntegrity()
    {
      List<string> messages = new List<string>();
      Verify(messages);

      if (messages.Count > 0)
      {
        string details = "Data integrity error (This is part of the BETA testing and should always be reported. This error does not occur in production)" + Environment.NewLine;
        for (int i = 0; i < messages.Count; i++)
          details = details + messages[i] + Environment.NewLine;
        // Every collected message goes into the exception text on its own line.
        throw new DataVerifyException(details);
      }
    }

    public virtual IEnumerable<EVBaseViewObject> ViewObjects(IDataView view)
    {
      foreach (BaseEntity entity in _LayerManager.EnumerateVisibleEntities())
        yield return (EVBaseViewObject)entity.GetViewObject(view);
    }

    public bool NeedsUpdate(IInvalidationSet mask)
    {
      // A layer invalidation always needs an update; a layer-property invalidation counts only
      // when at least one layer is visible.
      if (mask.IsInvalid(SPInvalidationSet.INVLD_LAYERS))
        return true;
      foreach (ILayer layer in _LayerManager.VisibleLayers)
      {
        if (mask.IsInvalid(SPInvalidationSet.INVLD_LAYERPROPS))
          return true;
      }
      return false;
    }

    public virtual T3DVector CoordinateOrigin()
    {
      T3DVector origin = null;
      // Takes the origin of the first entity that has one, and otherwise a new T3DVector.
      foreach (BaseEntity ent in Entities())
      {
        if (origin == null && ent.GetOrigin() is not null)
        {
          origin = ent.GetOrigin();
          break;
        }
      }
      if (origin == null)
        origin = new T3DVector(); //zero origin
      return origin;
    }
    #endregion

    #region IUndoOwnerState Members

    /// <summary>
    /// Undo snapshot holding only the owner's dirty flag.
    /// </summary>
    class ProjectState : UndoOwnerState
    {
      public bool Modified { get; set; }
      public ProjectState(bool isDirty)
      {
        Modified = isDirty;
      }
    }

    public UndoOwnerState GetSystemState()
    {
      return new ProjectState(_IsDirty);
    }

    public void SetSystemState(UndoOwnerState state)
    {
      // The cast requires a state object made by GetSystemState; any other type throws.
      _IsDirty = ((ProjectState)state).Modified;
    }

    public void UpdateUndoState(bool wasCommit)
    {
      // A commit marks the document changed, while an abort leaves the flag as it is.
      if (wasCommit)
        _IsDirty = true;
    }

    #endregion

    #region IXmlSerializable Members

    public XmlSchema GetSchema()
    {
      return null;
    }

    public virtual void ReadXml(XmlReader reader)
    {
      XmlExtendedReader xreader = reader as XmlExtendedReader;

      // Undo history and selection from the previous document are discarded before loading.
      _UndoManager.Clear();
      _SelectedEntities.Clear();

      xreader.ReadWrapper();
      // Replaces the constructor's layer manager, so the new one must be pointed back at this
      // owner below.
      _LayerManager = (BaseLayerManager)xreader.ReadObjectValue("Layers");
      MakeDefaultLayers();
      // Entities are read into the existing collection; the order Layers, Entities, NextHandle
      // must match WriteXml.
      xreader.ReadList("Entities", _Entities);
      _NextHandle = xreader.ReadInt("NextHandle");
      xreader.EndWrapper();

      // The deserialized manager was not built with this owner, so its back-reference is set here.
      _LayerManager._Owner = this;
      //make sure layers know about invalids, just in case we love back to 3d before any re-calc or draw
      _LayerManager.Invalidate(SPInvalidationSet.INVLD_ALL);

      //ensure all entities have a valid layer (otherwise error occurs when expanding survey surface nodes from 'loaded from file')
      foreach(BaseEntity entity in _Entities)
      {
        // Entities with no layer get the default layer, since AddEntity and other code reject a
        // null layer.
        if (entity.Layer == null)
          entity.Layer = LayerManager.DefaultLayer;
      }

    }

    public virtual void WriteXml(XmlWriter writer)
    {
      XmlExtendedWriter xwriter = writer as XmlExtendedWriter;
      xwriter.WriteWrapper("BaseEntityOwner");
      xwriter.WriteValue("Layers", _LayerManager);
      if (xwriter.ShortFormat)
        xwriter.WriteList("Entities", new List<BaseEntity>());
      else
        xwriter.WriteList("Entities", _Entities);
      xwriter.WriteValue("NextHandle", _NextHandle);
      xwriter.EndWrapper();

    }

    #endregion

    #region INotifyObserver Members

    public virtual void Notification(NotificationMessage anObject)
    {
      // Only preferences updates are handled; every other message is ignored.
      if (anObject is NotifyPreferencesUpdated)
        PreferencesUpdated();
    }

    protected virtual void PreferencesUpdated()
    {
    }


    #endregion

    public virtual System.Collections.IList GetCollection(BaseEntity entity)
    {
      // Every entity maps to the one master collection; subclasses may override to use separate
      // collections.
      return _Entities;
    }

    public void BulkDelete( IEnumerable<BaseEntity> entities)
    {
      // Deletes with undo and massive set, so the caller's transaction groups them; unlike
      // DeleteRange, this posts no mass notification.
      if( !UndoManager.InTransaction() )
        throw new ArgumentException("You must be inside an undo transaction to use this method");

      var entArr = entities.ToArray();
      // Iterates from the end, so callers passing Rank-ascending lists delete the highest ranks
      // first.
      for( int i =  entArr.Length - 1; i >= 0; --i )
      {
        BaseEntity item = entArr[i];
        item.Delete(true, true);
      }
    }

    public void CullSelection(Func<BaseEntity, bool> cullItem)
    {
      // Works on a snapshot so entities can be removed from the set during the loop;
      // sub-selections and invalidation are left to the caller.
      var tmp = _SelectedEntities.ToArray();
      foreach( var ent in tmp )
      {
        if(cullItem(ent))
          _SelectedEntities.Remove(ent);
      }
    }
  }
}
