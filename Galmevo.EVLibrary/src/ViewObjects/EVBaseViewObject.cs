using System;
using Calnoza.Utils;

namespace Galmevo.EVLibrary
{
    /// <summary>
    /// Draws one entity in one view (an EVOpenGLControl): the entity itself, its picking image,
    /// its selection grips and its drag and stretch outlines. A view object inside a group has
    /// that group's view object as its Group.
    /// </summary>
    public abstract class EVBaseViewObject : IViewObject, IDisposable
    {
        public BaseEntity Entity { get; protected set; }
        public IDataView Viewer { get; set; }
        public EVBaseGroupViewObj Group { get; set; }

        protected EVOpenGLControl glControl => Viewer as EVOpenGLControl;
        protected ILayer Layer => Entity.Layer;

        public int NumGrips => Entity.GripCount();

        public abstract void Draw(Set<ViewObjectMode> mode);
        public abstract void DrawForPicking();

        /// <summary>
        /// Draws a grip at each of the entity's grips.
        /// </summary>
        public virtual void ShowSelection()
        {
            foreach (T3DVector grip in Entity.Grips())
                if (grip != null)
                    glControl.DrawGrip(grip, Layer.Locked);
        }

        public virtual void DrawStretchOutline(int gripIndex, T3DVector offset)
        {
        }

        public virtual void DrawDragOutline(T3DVector offset)
        {
        }

        public virtual void GetExtents(T3DRectPrism rect)
        {
            Entity.GetExtents(rect);
        }

        /// <summary>
        /// The index of the grip under the mouse, or -1.
        /// </summary>
        public virtual int CheckGrips(int mouseX, int mouseY)
        {
            int index = 0;
            foreach (T3DVector grip in Entity.Grips())
            {
                if (grip != null && glControl.WorldToScreen(grip, out float sx, out float sy)
                    && Math.Abs(sx - mouseX) <= EVOpenGLControl.GRIP_HALF_SIZE
                    && Math.Abs(sy - mouseY) <= EVOpenGLControl.GRIP_HALF_SIZE)
                    return index;
                index++;
            }
            return -1;
        }

        /// <summary>
        /// Whether a point (or the grip of movingObject) may be joined onto this object's grip, or
        /// onto its body when grip is -1.
        /// </summary>
        public virtual bool CanJoin(int grip, EVBaseViewObject movingObject)
        {
            return false;
        }

        /// <summary>
        /// Moves coords onto this object at the mouse (grip -1) or onto the target grip; true when
        /// it joined.
        /// </summary>
        public virtual bool Join(int mouseX, int mouseY, int targetGrip, ref T3DVector coords)
        {
            if (targetGrip < 0)
                return false;
            coords = new T3DVector(Entity.GetGrip(targetGrip));
            return true;
        }

        /// <summary>
        /// The status bar text while a grip is stretched; null for the standard text.
        /// </summary>
        public virtual string StretchStatusText(int gripIndex, T3DVector offset)
        {
            return null;
        }

        /// <summary>
        /// Objects that draw in batches (one glBegin for many objects of a layer) return true and
        /// implement DrawFast and CloseDrawFast.
        /// </summary>
        public virtual bool AccelerateDraw()
        {
            return false;
        }

        public virtual void DrawFast(Set<ViewObjectMode> mode, ref int batchSize)
        {
            Draw(mode);
        }

        public virtual void CloseDrawFast(ref int batchSize)
        {
        }

        /// <summary>
        /// Frees the display lists, textures and buffers the object made in the view's context.
        /// </summary>
        public virtual void FreeGlResources()
        {
        }

        public virtual void Dispose()
        {
            FreeGlResources();
        }
    }
}
