/*
 * Keeps a lead-in tied to one node. The node reference is set by the constructor, copied by
 * AssignData and Clone, and written as an object reference that ReadXml resolves again. Link and
 * ReadXml point the node's Leadin back at this object, and Unlink clears that link only while the
 * node still points here. The lead-in's origin and extents come from the node's coordinates, and
 * invalidating it also invalidates the owner's timing and hookup.
 */
using System.Xml;
using Calnoza.Utils.IO;
using Galmevo.EVLibrary;
using static QuateLio.UndoManager;

namespace Galmevo.CommonDesign
{
    /// <summary>
    /// A lead-in: the wire from a node (a hole or connection point) to a logger of the electronic initiation.
    /// The node keeps it as its Leadin while it is linked.
    /// </summary>
    [XSerializable]
    public class BaseLeadin : BaseEntity
    {
        private BaseNode _Node;

        public BaseLeadin()
        {
        }

        public BaseLeadin(BaseNode node)
        {
            _Node = node;
            // A null node leaves Owner null as well.
            Owner = node?.Owner;
        }

        public BaseNode Node
        {
            get { return _Node; }
            // Setting the node does not change the node's Leadin; that back link is made by Link
            // or ReadXml.
            set { _Node = value; }
        }

        /// <summary>The node moved: the lead-in is drawn again.</summary>
        public void UpdatePosition()
        {
            MovedFlag = true;
            InvalidateDisplay();
        }

        public override void Link()
        {
            base.Link();
            if (_Node != null)
                _Node.Leadin = this;
        }

        public override void Unlink()
        {
            base.Unlink();
            // The check keeps an old lead-in from detaching a newer one that has since become the
            // node's Leadin.
            if (_Node != null && _Node.Leadin == this)
                _Node.Leadin = null;
        }

        public override void AssignData(object anObj, AssignDataType assignType)
        {
            base.AssignData(anObj, assignType);
            // anObj must be a BaseLeadin, or the cast throws. The node reference is shared, so a
            // clone points at the same node but does not become its Leadin until it is linked.
            _Node = ((BaseLeadin)anObj)._Node;
        }

        public override object Clone()
        {
            BaseLeadin leadin = new BaseLeadin();
            leadin.AssignData(this, AssignDataType.Clone);
            return leadin;
        }

        public override void InvalidateCalculations()
        {
            base.InvalidateCalculations();
            // Without an owner, only the base invalidation runs.
            Owner?.Invalidate(SPInvalidationSet.INVLD_TIMING);
            Owner?.Invalidate(SPInvalidationSet.INVLD_HOOKUP);
        }

        public override T3DVector GetOrigin()
        {
            // Without a node, a new vector is returned on each call.
            return _Node?.Coords ?? new T3DVector();
        }

        public override void GetExtents(T3DRectPrism extents)
        {
            // Without a node, the extents are left unchanged.
            if (_Node != null)
                extents.Include(_Node.Coords);
        }

        public override void ReadXml(XmlReader reader)
        {
            base.ReadXml(reader);
            XmlExtendedReader extReader = (XmlExtendedReader)reader;
            extReader.ReadWrapper();
            // A missing reference, or one to an object that is not a BaseNode, leaves the lead-in
            // without a node.
            _Node = extReader.ReadObjectValue("Node") as BaseNode;
            extReader.EndWrapper();
            // After reading, this restores the node's back link without calling Link.
            if (_Node != null)
                _Node.Leadin = this;
        }

        public override void WriteXml(XmlWriter writer)
        {
            base.WriteXml(writer);
            XmlExtendedWriter extWriter = (XmlExtendedWriter)writer;
            extWriter.WriteWrapper("BaseLeadin");
            extWriter.WriteObjectRef("Node", _Node);
            extWriter.EndWrapper();
        }
    }
}
