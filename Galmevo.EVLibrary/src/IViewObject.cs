/*
 * Declares a drawable view of an entity. It covers normal, picking and selection drawing, drag and
 * stretch outlines, extents, and the viewer and group it belongs to.
 */
namespace Galmevo.EVLibrary
{
    public interface IViewObject
    {
        void Draw(Calnoza.Utils.Set<ViewObjectMode> mode);
        void DrawForPicking();
        void ShowSelection();
        void DrawStretchOutline(int gripIndex, T3DVector offset);
        void DrawDragOutline(T3DVector offset);
        IDataView Viewer { get; set; }
        /// <summary>
        /// This method returns void, so the extents can only come back through the T3DRectPrism
        /// passed in.
        /// </summary>
        void GetExtents(T3DRectPrism rect);
        BaseEntity Entity { get; }
        EVBaseGroupViewObj Group { get; set; }
    }
}
