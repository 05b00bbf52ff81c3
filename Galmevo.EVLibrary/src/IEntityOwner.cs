/*
 * Declares the container that owns entities. It adds and removes entities, selects and sub-selects
 * them, runs clipboard and grouping commands, and attaches the views and calculations that use
 * them. It also exposes an undo manager, a layer manager and a dirty flag, and takes
 * IInvalidationSet masks for invalidation and update checks.
 */
using Calnoza.Utils;
using QuateLio;
using System;
using System.Collections.Generic;

namespace Galmevo.EVLibrary
{
    public interface IEntityOwner
    {
        /// <summary>
        /// silent defaults to false when omitted.
        /// </summary>
        void AddEntity(IEntity entity, bool silent=false);
        void RemoveEntity(IEntity entity, bool massive);
        IEnumerable<IEntity> Entities();
        int Count { get; }
        /// <summary>
        /// Contains and the sub-selection methods take BaseEntity rather than IEntity, so an entity
        /// held only as IEntity must be cast first.
        /// </summary>
        bool Contains(BaseEntity entity);
        IUndoManager UndoManager { get; }
        ILayerManager LayerManager { get; }
        bool IsDirty { get; set; }

        bool IsSelected(IEntity anEntity);
        void PerformSelectEntity(IEntity anEntity, bool selected);
        void SelectNone();
        void SelectAll();
        /// <summary>
        /// clearPreviousSelection defaults to true when omitted.
        /// </summary>
        void SelectRange(IEnumerable<IEntity> entities, bool clearPreviousSelection = true);
        void SelectLike();
        void SelectExact();
        void SelectInvert();
        void SubSelect(BaseEntity entity, object selection);
        bool IsSubSelected(BaseEntity entity, object selection);
        void SubUnSelect(BaseEntity entity, object selection);

        T3DVector MoveToSelected(int index);
        void HideSelectLayers();
        void LockSelectLayers();
        void UnLockSelectLayers();

        int SelectionCount { get; }
        IEnumerable<IEntity> Selected();
        void TransformCoordinates(T3DVector origin);
        /// <summary>
        /// The predicate is typed over BaseEntity, not IEntity.
        /// </summary>
        void CullSelection(Func<BaseEntity, bool> cullItem);

        void Cut();
        void Copy();
        void Paste();
        /// <summary>
        /// allowUndo defaults to true when omitted.
        /// </summary>
        void Delete(bool allowUndo = true);
        void Edit(ToolManager manager, IViewObject editViewObj, int grip);

        bool PasteAvailable();
        void Group();
        void UnGroup();

        /// <summary>
        /// Views and calculations each have an attach and a release method; ReleaseAll takes no
        /// argument.
        /// </summary>
        void AttachView(IDataView view);
        void ReleaseView(IDataView view);
        void AttachCalculation(ICalculation calculation);
        void ReleaseCalculation(ICalculation calculation);
        void ReleaseAll();

        void Invalidate(IInvalidationSet mask);
        void RefreshViews();

        IEnumerable<EVBaseViewObject> ViewObjects(IDataView view);
        bool NeedsUpdate(IInvalidationSet mask);
        T3DVector CoordinateOrigin();
    }
}
