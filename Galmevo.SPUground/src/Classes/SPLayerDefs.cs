/*
 * Makes sure a layer manager has the two layer groups and eight layers an underground blast needs.
 * Each layer is requested with its group, ID, localized name and colour, and all of them share one
 * set of styles. If no default layer is set, one is chosen.
 */
using System.Drawing;
using Galmevo.EVLibrary;
using Galmevo.SPUground.Properties;

namespace Galmevo.SPUground.Classes
{
    /// <summary>
    /// The layers every underground blast has, by the IDs its entities are put on: survey (1), hole collars (2),
    /// ties (8), lead-ins (13), polygons (20), clipped lines (33), rings (69) and plans (72).
    /// </summary>
    public static class SPLayerDefs
    {
        public const int SURVEY_GROUP = 1;
        public const int DESIGN_GROUP = 2;

        public static void EnsureSPUGLayersPresent(ILayerManager layers)
        {
            // The groups are ensured first because each layer below names one of them as its
            // group.
            layers.EnsureGroupExists(SURVEY_GROUP, strResources.stSurveyGroupName, 30);
            layers.EnsureGroupExists(DESIGN_GROUP, strResources.stDesignGroupName, 10);
            Ensure(layers, SURVEY_GROUP, 1, strResources.stSurveyLayerName, Color.Black);
            Ensure(layers, SURVEY_GROUP, 20, strResources.stPolygonLayerName, Color.DarkGreen);
            Ensure(layers, SURVEY_GROUP, 33, strResources.stClipLayerName, Color.DarkOrange);
            Ensure(layers, DESIGN_GROUP, 2, strResources.stCollarLayerName, Color.Blue);
            Ensure(layers, DESIGN_GROUP, 8, strResources.stTieLayerName, Color.Red);
            Ensure(layers, DESIGN_GROUP, 13, strResources.stLeadinLayerName, Color.Magenta);
            Ensure(layers, DESIGN_GROUP, 69, strResources.stRingLayerName, Color.Gray);
            Ensure(layers, DESIGN_GROUP, 72, strResources.stPlanLayerName, Color.DarkCyan);
            // Only a manager with no default layer gets one, the survey layer with ID 1. An
            // existing choice is left alone.
            if (layers.DefaultLayer == null)
                layers.DefaultLayer = layers.LayerByID(1);
        }

        static void Ensure(ILayerManager layers, int group, int id, string name, Color color)
        {
            // Every layer gets solid lines, cross points and a solid brush, so only the group, ID,
            // name and colour differ.
            layers.EnsureLayerExists(group, id, name, color, BaseLayer.LayerLineStyle.Solid, BaseLayer.LayerPointStyle.Cross,
                                     BaseLayer.LayerBrushStyle.Solid, false);
        }
    }
}
