/*
 * Entity owner that splits its entities into three stores: SPUGBasePlane rings, nodes (holes and
 * connection points), and everything else in the base SurveyEntities. AddEntity, RemoveEntity,
 * GetCount and GetCollection all use that same split, and the INodeOwner and IHoleOwner members
 * read the node store, filtering for holes where needed. A SPUGRingManager created with this owner
 * supplies the root group, which also starts the group list. ReadXml and WriteXml persist the
 * stores, groups and ring manager in a fixed order after the base data.
 */
using Calnoza.Utils.IO;
using C5;
using Galmevo.CommonDesign;
using Galmevo.EVLibrary;
using Galmevo.SPUground.Entities;
using Galmevo.SPUground.Properties;
using Galmevo.SPUground.Tools;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace Galmevo.SPUground.Classes
{
    public class MinimalOwner : BaseEntityOwner, IUGGroupOwner, IRingOwner, INodeOwner, IHoleOwner
    {
        SPUGRingManager _RingManager;
        List<SPUGGroup> _Groups;
        /// <summary>
        /// C5 list with a hash index, so Contains and Remove are fast and an entity already present
        /// is not added twice.
        /// </summary>
        HashedArrayList<SPUGBasePlane> _Rings = new HashedArrayList<SPUGBasePlane>();
        // HOLES and CONNECTION POINTS
        HashedArrayList<BaseNode> _Nodes = new HashedArrayList<BaseNode>();

        public MinimalOwner()
        {
            _RingManager = new SPUGRingManager(this);
            _Groups = new List<SPUGGroup>();
            // The root group starts as the only entry, so a new owner has one group before
            // anything is loaded.
            _Groups.Add(_RingManager.RootGroup);
        }

        #region Properties

        public SPUGGroup RootGroup
        {
            get { return _RingManager.RootGroup; }
        }

        public HashedArrayList<SPUGBasePlane> Rings
        {
            get { return _Rings; }
        }

        public IList<SPUGGroup> GroupCollection
        {
            get { return _Groups; }
        }

        #endregion Properties

        #region Public Methods

        public override void AddEntity(IEntity entity, bool silent = false)
        {
            base.AddEntity(entity, false);
            // SPUGBasePlane is tested before BaseNode, so each entity goes to exactly one store;
            // anything deriving from BaseNode lands in _Nodes.
            if (entity is SPUGBasePlane)
            {
                // A ring without a group is placed in the ring manager's root group before being
                // stored, so every ring added here has a group.
                if ((entity as SPUGBasePlane).ElementGroup == null)
                    (entity as SPUGBasePlane).ElementGroup = _RingManager.RootGroup;
                _Rings.Add((SPUGBasePlane)entity);
            }
            else if (entity is BaseNode)
                _Nodes.Add((BaseNode)entity);
            // HOLES STORED "AS A HOLE"
            else SurveyEntities.Add(entity);
        }

        public override void RemoveEntity(IEntity entity, bool massive)
        {
            // Removal mirrors AddEntity's type tests, so the entity leaves the same store it
            // joined.
            base.RemoveEntity(entity, massive);
            if (entity is SPUGBasePlane)
                _Rings.Remove((SPUGBasePlane)entity);
            else if (entity is BaseNode)
                _Nodes.Remove((BaseNode)entity);
            // HOLES STORED "AS A HOLE"
            else SurveyEntities.Remove(entity);
        }

        /// <summary>
        /// Counts across all three stores; for example, 5 survey entities, 2 rings and 10 nodes
        /// give 17.
        /// </summary>
        public override int GetCount()
        {
            // HOLES STORED "AS A HOLE"
            return SurveyEntities.Count + _Rings.Count + _Nodes.Count;
        }

        /// <summary>
        /// Returns the store for a given entity type: rings, holes and connection points map to
        /// their own lists, and all other types to SurveyEntities.
        /// </summary>
        public override IList GetCollection(BaseEntity entity)
        {
            if (entity is SPUGBasePlane)
                return _Rings;
            // HOLES STORED IN _Nodes
            else if (entity is SPUGHole)
                return _Nodes;
            else if (entity is SPConnectionPoint)
                return _Nodes;
            else return SurveyEntities;
        }

        /// <summary>
        /// Runs each loaded ring's AfterLoad step; nodes and groups get no such pass here.
        /// </summary>
        public void AfterLoading()
        {
            foreach (SPUGBasePlane ring in _Rings)
                ring.AfterLoad();
        }

        public override bool Contains(BaseEntity entity)
        {
            // Rings are checked here first; every other entity is left to the base check.
            if (_Rings.Contains(entity))
                return true;
            if (base.Contains(entity))
                return true;
            return false;
        }

        #endregion Public Methods

        #region Protected Methods

        protected override void MakeDefaultLayers()
        {
            LayerManager.EnsureGroupExists(1, strResources.stSurveyGroupName, 30); // Holes collection
            LayerManager.EnsureLayerExists(1, 1, strResources.stSurveyLayerName, Color.Black, BaseLayer.LayerLineStyle.Solid, BaseLayer.LayerPointStyle.Cross, BaseLayer.LayerBrushStyle.Solid, false);
            LayerManager.EnsureLayerExists(1, 2, strResources.stCollarLayerName, Color.Blue, BaseLayer.LayerLineStyle.Solid, BaseLayer.LayerPointStyle.Cross, BaseLayer.LayerBrushStyle.Solid, false); // Holes and Collars - HOLES AS HOLE POINT LAYER
        }

        #endregion Protected Methods

        #region IXmlSerializable Members

        public override void ReadXml(XmlReader reader)
        {
            // Base data is read first, and the sections follow in the exact order WriteXml writes
            // them: Rings, Holes, Groups, Root, RingManager.
            base.ReadXml(reader);
            XmlExtendedReader eReader = reader as XmlExtendedReader;
            eReader.ReadList("Rings", _Rings);
            // HOLES AND CONNECTION POINTS ARE STORED IN _Nodes
            eReader.ReadList("Holes", _Nodes);
            eReader.ReadList("Groups", _Groups);
            // WriteXml always stores Root as null, so files it writes take the RingManager branch.
            // A non-null Root only replaces the root group of the manager built in the
            // constructor.
            SPUGGroup rootGroup = eReader.ReadValue<SPUGGroup>("Root");
            if (rootGroup == null)
                _RingManager = (SPUGRingManager)eReader.ReadObjectValue("RingManager"); // backward compatible
            else _RingManager.RootGroup = rootGroup;
            // Set on both branches, so a ring manager read from XML points back at this object
            // just like the one the constructor made.
            _RingManager.Owner = this;
        }

        public override void WriteXml(XmlWriter writer)
        {
            base.WriteXml(writer);
            XmlExtendedWriter eWriter = writer as XmlExtendedWriter;
            eWriter.WriteList("Rings", _Rings);
            // HOLES AND CONNECTION POINTS ARE STORED IN _Nodes
            eWriter.WriteList("Holes", _Nodes);
            eWriter.WriteList("Groups", _Groups);
            // Root is written as null, which steers ReadXml to the RingManager entry written next.
            eWriter.WriteValue("Root", null);
            eWriter.WriteValue("RingManager", _RingManager);
        }

        #endregion IXmlSerializable Members

        #region INodeOwner Members

        /// <summary>
        /// Counts holes and connection points together, whereas HoleCount counts holes only.
        /// </summary>
        public int NodeCount { get { return _Nodes.Count; } }

        public IEnumerable<BaseNode> Nodes()
        {
            // HOLES AND CONNECTION POINTS ARE STORED IN _Nodes
            return _Nodes;
        }

        #endregion INodeOwner Members

        #region IHoleOwner Members

        /// <summary>
        /// The nearest node may be a connection point, and the as cast then yields null rather than
        /// a hole.
        /// </summary>
        public BaseHole FindNearestHole(IEditView EditView, int x, int y)
        {
            // HOLES AND CONNECTION POINTS ARE STORED IN _Nodes
            return SPUGEbsLeadinTool.FindNearestNode(this, EditView, x, y, true, false) as BaseHole;
        }

        /// <summary>
        /// Walks the whole node list on each read, counting only BaseHole entries.
        /// </summary>
        public int HoleCount
        {
            // HOLES AND CONNECTION POINTS ARE STORED IN _Nodes
            get { return _Nodes.OfType<BaseHole>().Count(); }
        }

        public IEnumerable<BaseHole> Holes()
        {
            // HOLES AND CONNECTION POINTS ARE STORED IN _Nodes
            return _Nodes.OfType<BaseHole>();
        }

        #endregion IHoleOwner Members
    }
}
