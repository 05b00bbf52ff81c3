using Galmevo.SPUground.Classes;

namespace Galmevo.SPUground.Forms
{
    using System.Collections.Generic;

    using Calnoza.Utils;
    using System.Drawing;

    using Galmevo.EVLibrary;
    using Galmevo.SPUground.Properties;

    using Galmevo.SPUground.Entities;
    using Galmevo.EVLibrary.Entities;
    using Galmevo.SPUground.ViewObjects;

    /// <summary>
    /// Owns the entities of a plan view, sorts unlayered entities into fixed default layers and
    /// builds the drawable objects for drill holes.
    /// </summary>
    public class PlanViewWindowEntityOwner : BaseEntityOwner
    {
        /// <summary>
        /// Def Layer Main Group
        /// </summary>
        private static int MAIN_LAYER_GROUP = 1;

        /// <summary>
        /// Def Layer Line Data
        /// </summary>
        public static int LAYER_LINES_DATA = 1;

        /// <summary>
        /// DefLayer HoleData
        /// </summary>
        public static int LAYER_HOLETRACK_DATA = 2;

        /// <summary>
        /// Def Layer Text Data
        /// </summary>
        public static int LAYER_TEXT_DATA = 3;

        /// <summary>
        /// Def Layer Polyline Data
        /// </summary>
        public static int LAYER_POLYLINE_DATA = 4;

        /// <summary>
        /// Def Layer Default
        /// </summary>
        public static int LAYER_DEFAULT = 5;

        /// <summary>
        /// Def Layer For Baseline Data
        /// </summary>
        public static int LAYER_BASELINE = 6;

        /// <summary>
        /// Defenition Layer Data For Front Face
        /// </summary>
        public static int LAYER_FRONT_FACE = 7;

        /// <summary>
        /// List Of Hole Visibility
        /// </summary>
        private Set<SPHoleVisibilityType> _HoleVisibility;

        /// <summary>
        /// By default, collars, grade points, design tracks, depth, charges, actual charge tracks
        /// and deviation are all visible.
        /// </summary>
        public PlanViewWindowEntityOwner()
        {           
            _HoleVisibility = new Set<SPHoleVisibilityType>();

            _HoleVisibility.Add(SPHoleVisibilityType.HoleCollar);
            _HoleVisibility.Add(SPHoleVisibilityType.GradePoint);
            _HoleVisibility.Add(SPHoleVisibilityType.HoleDesignTrack);
            _HoleVisibility.Add(SPHoleVisibilityType.Depth);
            _HoleVisibility.Add(SPHoleVisibilityType.Charges);
            _HoleVisibility.Add(SPHoleVisibilityType.ActualChargeTrack);
            _HoleVisibility.Add(SPHoleVisibilityType.HoleDeviation);
        }

        protected override void MakeDefaultLayers()
        {
            // make main layer group
            LayerManager.Groups.Clear();

            LayerManager.EnsureGroupExists(MAIN_LAYER_GROUP, strResources.stFrontRowLayerGroup);

            // make baseline layer
            LayerManager.DefaultLayer = CreateOneLayer(MAIN_LAYER_GROUP, LAYER_BASELINE, strResources.stFrontRowLayerBaseline, Color.Red, true, true, BaseLayer.LayerLineStyle.psDash);

            // make line data layer
            CreateOneLayer(MAIN_LAYER_GROUP, LAYER_LINES_DATA, strResources.stFrontRowLayerLines, Color.Blue, true, true, BaseLayer.LayerLineStyle.psSolid);

            // make hole track layer
            CreateOneLayer(MAIN_LAYER_GROUP, LAYER_HOLETRACK_DATA, strResources.stFrontRowLayerHoles, Color.Maroon, true, true, BaseLayer.LayerLineStyle.psSolid);

            // make text data layer
            CreateOneLayer(MAIN_LAYER_GROUP, LAYER_TEXT_DATA, strResources.stFrontRowLayerText, Color.Red, false, false, BaseLayer.LayerLineStyle.psSolid);

            // make polyline layer
            CreateOneLayer(MAIN_LAYER_GROUP, LAYER_POLYLINE_DATA, strResources.stFrontRowLayerPolylines, Color.Green, false, false, BaseLayer.LayerLineStyle.psSolid);

            // make default layer
            CreateOneLayer(MAIN_LAYER_GROUP, LAYER_DEFAULT, strResources.stFrontRowLayerDefault, Color.Black, false, false, BaseLayer.LayerLineStyle.psSolid);

        }

        private ILayer CreateOneLayer(int groupID, int layerID, string layerName, Color color, bool frozen, bool locked, BaseLayer.LayerLineStyle style)
        {
            // Every layer uses cross point markers and shows labels; only colour, line style,
            // frozen and locked differ between layers.
            var result = LayerManager.EnsureLayerExists(groupID, layerID, layerName, color, style, BaseLayer.LayerPointStyle.psCross, BaseLayer.LayerBrushStyle.Solid, false);
            result.Frozen = frozen;
            result.Locked = locked;
            result.ShowLabels = true;

            return result;
        }

        public override int GetCount()
        {
            return SurveyEntities.Count;
        }

        /// <summary>
        /// Called externally to add entites to this list and the database; override this method to add it to other lists
        /// </summary>
        /// <param name="entity"></param>
        public override void AddEntity(IEntity entity, bool silent = false)
        {
            // A layer that is already set is kept; only entities with no layer are assigned one by
            // type, and anything neither text nor polyline falls to LAYER_DEFAULT.
            if (entity.Layer == null)
            {
                if (entity is TextClass)
                    entity.Layer = LayerManager.LayerByID(LAYER_TEXT_DATA);
                else if (entity is PolylineClass)
                    entity.Layer = LayerManager.LayerByID(LAYER_POLYLINE_DATA);
                else
                    entity.Layer = LayerManager.LayerByID(LAYER_DEFAULT);
            }

            // The silent flag is not passed on, so the base call always runs with its default.
            // Selection is cleared only after the entity has been added.
            base.AddEntity(entity);
            SurveyEntities.Add(entity);
            entity.Selected = false;
        }

        public override void RemoveEntity(IEntity entity, bool massive)
        {
            // BaseEntity.Delete has already unlinked the entity; the base class drops it from the
            // selection and posts the delete notification.
            base.RemoveEntity(entity, massive);
            SurveyEntities.Remove(entity);
        }

        /// <summary>
        /// Remove entities from list and unlink them
        /// </summary>
        public void ClearEntities()
        {
            // Each entity is unlinked before the list is cleared, and the selection is reset
            // afterwards.
            foreach (var entity in SurveyEntities)
            {
                entity.Unlink();
            }
            SurveyEntities.Clear();
            SelectNone();
        }

        public override IEnumerable<EVBaseViewObject> ViewObjects(IDataView view)
        {
            // Only entities on visible layers are drawn.
            foreach (var entity in (LayerManager as BaseLayerManager).EnumerateVisibleEntities())
            {
                if (entity is SPUGHole)
                {
                    // Holes get a dedicated view object instead of the entity's own one.
                    yield return new SPUGHoleViewObj(entity as SPUGHole, view);
                }
                else
                {
                    yield return entity.GetViewObject(view) as EVBaseViewObject;
                }
            }
        }
    }
}
