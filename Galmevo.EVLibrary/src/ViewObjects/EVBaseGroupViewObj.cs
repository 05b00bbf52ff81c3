/*
 * Stands in for a group entity in one view. It forwards drawing, picking, selection, drag
 * outlines, extents and GL cleanup to the view objects of its sub-entities, in their order. The
 * member list is filled only in the constructor, so sub-entities added to the group later aren't
 * drawn until a new group object is built.
 */
using System.Collections.Generic;
using Calnoza.Utils;

namespace Galmevo.EVLibrary
{
    /// <summary>
    /// Draws a BaseGroupEntity through the view objects of its members; a picked member stands
    /// for the group (each member's Group is this object).
    /// </summary>
    public class EVBaseGroupViewObj : EVBaseViewObject
    {
        readonly List<EVBaseViewObject> _Members = new List<EVBaseViewObject>();

        public EVBaseGroupViewObj(BaseGroupEntity group, IDataView viewer)
        {
            Entity = group;
            Viewer = viewer;
            foreach (BaseEntity sub in group.SubEntities)
            {
                // Sub-entities whose view object isn't an EVBaseViewObject are skipped, so this
                // object draws nothing for them.
                if (sub.GetViewObject(viewer) is EVBaseViewObject member)
                {
                    member.Group = this;
                    _Members.Add(member);
                }
            }
        }

        public IEnumerable<EVBaseViewObject> Members => _Members;

        public override void Draw(Set<ViewObjectMode> mode)
        {
            foreach (EVBaseViewObject member in _Members)
                member.Draw(mode);
        }

        public override void DrawForPicking()
        {
            foreach (EVBaseViewObject member in _Members)
                member.DrawForPicking();
        }

        public override void ShowSelection()
        {
            foreach (EVBaseViewObject member in _Members)
                member.ShowSelection();
        }

        public override void DrawDragOutline(T3DVector offset)
        {
            foreach (EVBaseViewObject member in _Members)
                member.DrawDragOutline(offset);
        }

        public override void GetExtents(T3DRectPrism rect)
        {
            // Every member grows the same prism, so rect ends up enclosing all of them.
            foreach (EVBaseViewObject member in _Members)
                member.GetExtents(rect);
        }

        public override int CheckGrips(int mouseX, int mouseY)
        {
            // The group has no grips of its own for the mouse to hit.
            return -1;
        }

        public override void FreeGlResources()
        {
            foreach (EVBaseViewObject member in _Members)
                member.FreeGlResources();
        }
    }
}
