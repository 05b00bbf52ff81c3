/*
 * Holds a list of member entities and passes to each of them the moves, transforms, printing,
 * owner changes, extents, verification and copy text applied to the group. Its rank is one above
 * the highest member rank. Clone and AssignData give the group a new list that holds the same
 * member objects. ReadXml rebuilds the list from XML, and AfterLoad must then run to point each
 * member's Group back at this group.
 */
using System.Collections.Generic;
using System.Xml;
using Calnoza.Utils.IO;
using QuateLio;

namespace Galmevo.EVLibrary
{
    /// <summary>
    /// A group of entities made by IEntityOwner.Group: its members leave the owner's collection and
    /// are drawn, picked, moved and copied through the group; UnGroup hands them back.
    /// </summary>
    [XSerializable]
    public class BaseGroupEntity : BaseEntity
    {
        /// <summary>
        /// Members in the order they were added; AddEntity appends without checking for null or
        /// duplicates.
        /// </summary>
        List<BaseEntity> _SubEntities = new List<BaseEntity>();

        public List<BaseEntity> SubEntities => _SubEntities;

        public void AddEntity(BaseEntity entity)
        {
            _SubEntities.Add(entity);
        }

        protected override int GetRank()
        {
            // Groups come before their members' classes (see BaseEntityOwner.Edit).
            int rank = 0;
            // Example: members of rank 0 and 2 give rank 3. With no members the rank stays 0.
            foreach (BaseEntity sub in _SubEntities)
                if (sub.Rank + 1 > rank)
                    rank = sub.Rank + 1;
            return rank;
        }

        public override void Move(T3DVector offset, int grip)
        {
            // Every member moves by the whole offset with grip -1, whatever grip the group
            // received. The group's own display is invalidated once, after all members have moved.
            foreach (BaseEntity sub in _SubEntities)
                sub.Move(offset, -1);
            InvalidateDisplay();
        }

        public override void TransformMove(T3DTransform aMoveTrans, double scale, double angle, T3DTransform rotate, bool provUndo)
        {
            foreach (BaseEntity sub in _SubEntities)
                sub.TransformMove(aMoveTrans, scale, angle, rotate, provUndo);
            // Unlike Move, this sets MovedFlag and does not invalidate the display.
            MovedFlag = true;
        }

        public override void PrintRender(System.Drawing.Graphics gr, System.Drawing.Rectangle rect, IScalePrintViewport viewport, float screenPrint)
        {
            foreach (BaseEntity sub in _SubEntities)
                sub.PrintRender(gr, rect, viewport, screenPrint);
        }

        public override void SetNewManager(IEntityOwner newOwner)
        {
            // The group's own owner is set first, so the group and its members end up under the
            // same new owner.
            base.SetNewManager(newOwner);
            foreach (BaseEntity sub in _SubEntities)
                sub.SetNewManager(newOwner);
        }

        public override T3DVector GetOrigin()
        {
            // An empty group has a null origin, so callers must handle null.
            return _SubEntities.Count > 0 ? _SubEntities[0].GetOrigin() : null;
        }

        public override void GetExtents(T3DRectPrism rect)
        {
            // Every member writes into the same rect, so the extents build up over all members. An
            // empty group leaves rect as it was passed in.
            foreach (BaseEntity sub in _SubEntities)
                sub.GetExtents(rect);
        }

        public override IViewObject GetViewObject(IDataView viewer)
        {
            return new EVBaseGroupViewObj(this, viewer);
        }

        public override bool Verify(List<string> messages)
        {
            bool ok = base.Verify(messages);
            // &= is used instead of &&, so every member is verified and adds its messages even
            // after an earlier failure.
            foreach (BaseEntity sub in _SubEntities)
                ok &= sub.Verify(messages);
            return ok;
        }

        public override string CopyText()
        {
            List<string> lines = new List<string>();
            foreach (BaseEntity sub in _SubEntities)
                lines.Add(sub.CopyText());
            // One line per member, joined with the platform newline; an empty group gives an empty
            // string.
            return string.Join(System.Environment.NewLine, lines);
        }

        public override void AfterLoad()
        {
            foreach (BaseEntity sub in _SubEntities)
            {
                // ReadXml does not set the members' Group, so the back-reference is restored here,
                // before each member's own AfterLoad runs.
                sub.Group = this;
                sub.AfterLoad();
            }
        }

        public override void AssignData(object anObj, UndoManager.AssignDataType assignType)
        {
            base.AssignData(anObj, assignType);
            // A new list with the same member objects, so adding or removing members in one group
            // later does not change the other.
            _SubEntities = new List<BaseEntity>(((BaseGroupEntity)anObj)._SubEntities);
        }

        public override object Clone()
        {
            BaseGroupEntity result = (BaseGroupEntity)base.Clone();
            // The clone gets its own list so that its membership can change on its own; the member
            // entities themselves stay shared.
            result._SubEntities = new List<BaseEntity>(_SubEntities);
            return result;
        }

        public override void ReadXml(XmlReader reader)
        {
            base.ReadXml(reader);
            // Existing members are dropped before the list is read.
            _SubEntities = new List<BaseEntity>();
            ((XmlExtendedReader)reader).ReadList("SubEntities", _SubEntities);
        }

        public override void WriteXml(XmlWriter writer)
        {
            base.WriteXml(writer);
            ((XmlExtendedWriter)writer).WriteList("SubEntities", _SubEntities);
        }
    }
}
