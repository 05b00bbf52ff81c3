/*
 * Keeps a blast's rings in a group hierarchy and makes sure an UnassignedRing is present whenever
 * the root group is built, replaced or read from XML. Ring lists come from a depth-first walk of
 * the groups, and NextRing/PrevRing wrap around that order. Ring lists hold only SPUGBasePlane
 * items, so the UnassignedRing is skipped, while printing lists hold any IPrintingRings and
 * include it. UnassignedRing stands for the blast's independent holes. It remembers its index in
 * its group so Unlink and Link can put it back in the same position, and it builds its report item
 * lazily from those holes.
 */
using System;
using System.Collections.Generic;
using System.Drawing.Design;
using System.Linq;
using System.Xml.Schema;
using System.Xml.Serialization;
using System.Windows.Forms;

using Calnoza.Utils;
using Calnoza.Utils.IO;
using Calnoza.WinForms;

using Galmevo.EVLibrary;
using Galmevo.SPReporting;
using Galmevo.SPReporting.Classes;
using QuateLio;
using static QuateLio.UndoManager;
using Galmevo.SPUground.Classes;
using Galmevo.SPUground.Forms;
using Galmevo.SPUground.Properties;
using Galmevo.SPUground.ViewObjects;

using DevExpress.Data.Helpers;

namespace Galmevo.SPUground.Entities
{
    [XSerializable]
    public class SPUGRingManager : IXmlSerializable
    {
        private SPUGGroup       _RootGroup;
        private IUGGroupOwner   _Owner;
        private UnassignedRing  _UnassignedRing;

        /// <summary>
        /// Null whenever the owner is not an SPUGBlast.
        /// </summary>
        private SPUGBlast       Blast               => _Owner as SPUGBlast;

        /// <summary>
        /// Leaves every field null; ReadXml then supplies the root group and the unassigned ring.
        /// </summary>
        public SPUGRingManager() { }

        /// <summary> Constructor sets up the overall group etc. </summary>
        /// <remarks>
        /// The group holds the rings
        /// The unassigned ring must always be present.  
        /// It is always the last ring in the Rings collection 
        /// and is at the top level of the hierarchy.
        /// </remarks>
        public SPUGRingManager(IUGGroupOwner owner)
        {
            _Owner = owner;
            _RootGroup = new SPUGGroup(true, owner);
            _UnassignedRing = new UnassignedRing(Blast);
            _RootGroup.AddItem(_UnassignedRing, false);
        }

        /// <summary> The rings collection in a group hierarchy </summary>
        public SPUGGroup RootGroup
        {
            get => _RootGroup;
            set
            {
                _RootGroup = value;
                // A replacement group keeps any unassigned ring it already holds. Only a group
                // without one gets a new unassigned ring appended.
                _UnassignedRing = FindUnassignedRing();
                if (_UnassignedRing is null)
                {
                    _UnassignedRing = new UnassignedRing(Blast);
                    _RootGroup.AddItem(_UnassignedRing, false);
                }

            }
        }

        public IUGGroupOwner Owner
        {
            // The getter reads the root group's owner. The setter pushes the value to _Owner, the
            // root group and the unassigned ring's Blast.
            get => _RootGroup.Owner;
            set 
            { 
                _Owner = value;
                _RootGroup.Owner = value;
                if (_UnassignedRing != null) _UnassignedRing.Blast = Owner as SPUGBlast;
            }
        }

        public UnassignedRing UnassignedRing => _UnassignedRing;

        /// <summary>
        /// Returns null when the ring is not in the list. From the last ring it wraps to the first:
        /// with three rings, index 2 gives (2+1)%3 = 0.
        /// </summary>
        public SPUGBasePlane NextRing(SPUGBasePlane ring)
        {
            var list = GetOrderedRingList();
            var ix = list.IndexOf(ring);
            if (ix != -1) return list[(ix + 1) % list.Count];
            return null;
        }
        public SPUGBasePlane PrevRing(SPUGBasePlane ring)
        {
            var list = GetOrderedRingList();
            var ix = list.IndexOf(ring);
            // Count is added so index 0 wraps instead of going negative: with three rings,
            // (0-1+3)%3 = 2.
            if (ix != -1) return list[(ix - 1 + list.Count) % list.Count];
            return null;
        }

        /// <summary>
        /// "Selected" also keeps rings that are not selected themselves but contain a selected
        /// hole.
        /// </summary>
        public List<IPrintingRings> GetPrintingRingList(ReportSelection selection)
        {
            return selection switch
            {
                ReportSelection.Visible => GetPrintingRingList().Where(x => x.Visible).ToList(),
                ReportSelection.Selected => GetPrintingRingList().Where(x => x.Selected || x.HasSelected()).ToList(),
                _ => GetPrintingRingList(),
            };
        }

        public List<IPrintingRings> GetPrintingRingList()
        {
            var result = new List<IPrintingRings>();
            GetGroupPrintingRings(_RootGroup, result);
            return result;
        }

        /// <summary>
        /// The UnassignedRing is not an SPUGBasePlane, so neither this list nor NextRing/PrevRing
        /// ever returns it.
        /// </summary>
        public List<SPUGBasePlane> GetOrderedRingList()
        {
            var result = new List<SPUGBasePlane>();
            GetGroupRings(_RootGroup, result);
            return result;
        }
        /// <summary>
        /// Starts from the printing list and keeps only SPUGBasePlane items, so the unassigned ring
        /// is dropped here too. The result is evaluated lazily.
        /// </summary>
        public IEnumerable<SPUGBasePlane> GetOrderedRingList(ReportSelection selection)
        {
            return selection switch
            {
                ReportSelection.Visible => GetPrintingRingList().OfType<SPUGBasePlane>().Where(x => x.Visible),
                ReportSelection.Selected => GetPrintingRingList().OfType<SPUGBasePlane>().Where(x => x.Selected || x.HasSelected()),
                _ => GetPrintingRingList().OfType<SPUGBasePlane>(),
            };
        }

        /// <summary>
        /// Holes are yielded ring by ring in printing order, including the unassigned ring's holes,
        /// and each ring applies the same selection to its holes.
        /// </summary>
        public IEnumerable<SPUGHole> GetOrderedHoleList(ReportSelection selection)
        {
            foreach(var r in GetPrintingRingList(selection))
            {
                foreach (var h in r.OrderedHoles(selection))
                    yield return h;
            }
        }

        /// <summary>
        /// Works on the root level only. Removing and re-adding puts the unassigned ring last among
        /// the root children.
        /// </summary>
        public void MoveUnassignedToEnd()
        {
            _RootGroup.GroupChildren.Remove(_UnassignedRing);
            _RootGroup.GroupChildren.Add(_UnassignedRing);
        }

        /// <summary>
        /// Depth-first: a subgroup's rings are added at the point where the subgroup sits, before
        /// its later siblings.
        /// </summary>
        private void GetGroupRings(SPUGGroup group, List<SPUGBasePlane> result)
        {
            foreach (var item in group)
            {
                if (item is SPUGGroup grp)
                {
                    GetGroupRings(grp, result);
                    continue;
                }
                if (item is SPUGBasePlane ring) result.Add(ring);
            }
        }

        private void GetGroupPrintingRings(SPUGGroup group, List<IPrintingRings> result)
        {
            foreach (var item in group)
            {
                if (item is SPUGGroup grp)
                {
                    GetGroupPrintingRings(grp, result);
                    continue;
                }
                if (item is IPrintingRings ring) result.Add(ring);
            }
        }
        /// <summary>
        /// If the hierarchy holds more than one UnassignedRing, the last one met in the depth-first
        /// walk is returned, because each match overwrites the result. Returns null when there is
        /// none.
        /// </summary>
        private UnassignedRing FindUnassignedRing()
        {
            UnassignedRing reult = null;
            GetGroupRings(_RootGroup, ref reult);
            return reult;
        }
        private void GetGroupRings(SPUGGroup group, ref UnassignedRing result)
        {
            foreach (var item in group)
            {
                if (item is SPUGGroup grp)
                {
                    GetGroupRings(grp, ref result);
                    continue;
                }
                if (item is UnassignedRing r) result = r;
            }
        }
        #region IXmlSerializable

        public XmlSchema GetSchema() { return null; }

        /// <summary>
        /// After the root group is read, an existing unassigned ring is reused, otherwise one is
        /// created. Blast comes from _Owner, which is null on a manager built by the parameterless
        /// constructor; the Owner setter then assigns the ring's Blast later.
        /// </summary>
        public void ReadXml(System.Xml.XmlReader reader)
        {
            var xR = reader as XmlExtendedReader;
            _RootGroup = (SPUGGroup)xR.ReadObjectValue("RootGroup");
            _UnassignedRing = FindUnassignedRing();
            if (_UnassignedRing is null)
            {
                _UnassignedRing = new UnassignedRing(Blast);
                _RootGroup.AddItem(_UnassignedRing, false);
            }
        }

        /// <summary>
        /// Only the root group is written; the unassigned ring is saved as one of its items.
        /// </summary>
        public void WriteXml(System.Xml.XmlWriter writer)
        {
            var xW = writer as XmlExtendedWriter;
            xW.WriteValue("RootGroup", _RootGroup);
        }

        #endregion
    }

    /// <summary>
    /// Pseudo-ring for holes that belong to no ring. It takes its holes from the blast's
    /// independent holes and cannot be deleted or selected itself.
    /// </summary>
    [XSerializable]
    public class UnassignedRing : IUGGroupItem, IUndoDataObject, IXmlSerializable, IPrintingRings
    {
        private SPUGBlast _Blast;
        private IUGElementGroup _UGroup;
        /// <summary>
        /// Built on first read of ReportData and replaced by each MakeReportItem call.
        /// </summary>
        private BaseReportItem _ReportData = null;
        public bool Visible { get; set; } = true;

        private int _ReportSequence;

        /// <summary>
        /// Position to reinsert at on the next Link; -1, or any out-of-range value, means append.
        /// </summary>
        private int _UIndex = -1;

        public UnassignedRing() { }
        public UnassignedRing(SPUGBlast blast) => _Blast = blast;
        public SPUGBlast Blast
        {
            get => _Blast;
            set => _Blast = value;
        }
        public IUGElementGroup ElementGroup
        {
            get => _UGroup;
            set => SetElementGroup(value);
        }
        /// <summary>
        /// The pseudo-ring has no collection of its own, so this always returns null.
        /// </summary>
        public System.Collections.IList Collection => null;

        public int ReportSequence
        {
            get => _ReportSequence;
            set => _ReportSequence = value;
        }

        /// <summary>
        /// Always false; selection is judged through its holes by HasSelected instead.
        /// </summary>
        public bool Selected => false;

        /// <summary>
        /// Unlink records the index in the old group before the new group is stored, and Link
        /// reuses that index in the new group. For example, index 2 in a new group of one child
        /// falls out of range, so the ring is appended.
        /// </summary>
        private void SetElementGroup(IUGElementGroup newGroup)
        {
            Unlink();
            _UGroup = newGroup;
            Link();
        }

        /// <summary>
        /// Copies visibility, group and index but not Blast, report sequence or report data. The
        /// group is stored directly, so no linking happens here.
        /// </summary>
        public void AssignData(object anObj, AssignDataType assignType)
        {
            var u = anObj as UnassignedRing;
            if (u == null) throw new Exception("UnassignedRing.AssignData anObj is not a UnassignedRing");
            Visible = u.Visible;
            _UGroup = u._UGroup;
            _UIndex = u._UIndex;
        }

        public object Clone()
        {
            // The clone shares this ring's Blast.
            var r = new UnassignedRing(_Blast);
            r.AssignData(this, AssignDataType.Undo);
            return r;
        }

        public string GetDescription() => strResources.stUnassignedRingDescription;

        public string GetDisplayName() => strResources.stUnassigned;

        /// <summary> Attempt to move the geometry down one</summary>
        public void MoveDown()
        {
            // Only moves the remembered index; the effect appears on the next Link.
            _UIndex++;
        }

        /// <summary> Register this geometry with its fetures - eg a TraceGroup </summary>
        public void Link()
        {
            // Links only into an SPUGGroup that does not already contain this ring, so repeated
            // calls add it once.
            var g = ElementGroup as SPUGGroup;
            if (g != null && !g.GroupChildren.Contains(this))
            {
                if (_UIndex < 0 || _UIndex >= g.GroupChildren.Count)
                {
                    g.GroupChildren.Add(this);
                }
                else
                {
                    g.GroupChildren.Insert(_UIndex, this);
                }
            }
        }

        /// <summary> Deregister this geometry with its fetures </summary>
        public void Unlink()
        {
            var g = ElementGroup as SPUGGroup;
            if (g != null)
            {
                // The index is taken before removal so Link can restore the position. If the ring
                // was absent, IndexOf gives -1 and Link later appends.
                _UIndex = g.GroupChildren.IndexOf(this);
                g.GroupChildren.Remove(this);
            }
        }

        /// <summary> Perform any undo delete actions </summary>
        public bool Delete(bool withUndo, bool massive) => false;

        /// <summary> Attempt to make an index position suitable for MoveDown</summary>
        public void MarkEdit()
        {
            // Records the current position so a following MoveDown works from it.
            if (ElementGroup != null) _UIndex = ElementGroup.IndexOf(this);
        }

        /// <summary>
        /// Intentionally empty: the pseudo-ring holds no cached geometry to refresh on undo.
        /// </summary>
        public void Invalidate(UndoOperation.UndoOperationType utype)
        {
        }

        /// <summary>Approx calculation of the size of the undo record.</summary>
        /// <returns></returns>
        public int UndoSize() => 0;

        /// <summary>Test if some item in the group is selected</summary>
        /// <returns>true or false</returns>
        public bool HasSelected() => OrderedHoles(ReportSelection.All).Where(x => x.Selected).Any();

        #region IPrintingRings Implementation

        public BaseReportItem ReportData 
        { 
            get
            {
                // The first read builds the item with all holes; selection-specific builds later
                // replace it through the setter.
                if(_ReportData is null) MakeReportItem();
                return _ReportData; 
            }
            set => _ReportData = value;
        }

        public string ID => GetDisplayName();

        public void MakeReportItem() => MakeReportItem(ReportSelection.All);
        
        public void MakeReportItem(ReportSelection selection)
        {
            var r = new RPTRing()
            {
                RingID = strResources.stUnassigned,
                Sequence = _ReportSequence,
            };

            // Each hole's report data is cast with "as", so report data that is not an RPTHole
            // adds a null entry.
            r.Holes.AddRange(OrderedHoles(selection).Select(x => x.ReportData as RPTHole));
            ReportData = r;
        }
        public IEnumerable<SPUGHole> OrderedHoles(ReportSelection selection)
        {
            // Needs Blast to be set; the holes are the blast's independent holes, ordered by the
            // blast's own static ordering.
            return SPUGBlast.OrderedHoles(_Blast.IndependentHoles(selection));
        }
        #endregion
        #region IXmlSerializable
        
        public XmlSchema GetSchema() { return null; }

        /// <summary>
        /// Only visibility is stored; Blast is assigned by the owning manager.
        /// </summary>
        public void ReadXml(System.Xml.XmlReader reader)
        {
            var xR = reader as XmlExtendedReader;
            Visible     = xR.ReadBool("Visible");
        }

        public void WriteXml(System.Xml.XmlWriter writer)
        {
            var xW = writer as XmlExtendedWriter;
            xW.WriteValue("Visible", Visible);
        }

        #endregion
    }
}
