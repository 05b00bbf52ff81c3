/*
 * Holds the exchanged hole list and a transform, and applies imported holes to a blast.
 * ProcessImport first looks for ID clashes and asks whether to overwrite. If the user agrees, only
 * matching existing holes are moved. Otherwise every hole is added as new with its diameter and
 * type and grouped by ring ID. The groups are attached to matching rings at the end. ReadXml and
 * WriteXml serialize the list and the transform, and the caller wraps ProcessImport in an undo
 * transaction.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;
using Calnoza.Utils.IO;
using Calnoza.WinForms;
using DevExpress.XtraEditors;
using Galmevo.CommonDesign;
using Galmevo.EVLibrary;
using Galmevo.RMLibrary;
using Galmevo.SPUground.Entities;
using Galmevo.SPUground.Properties;

namespace Galmevo.SPUground.Classes
{
    [XSerializable()]
    public class Spu2SptOwner : IXmlSerializable
    {
        /// <summary>
        /// Filled either by the constructor or by ReadList during deserialization.
        /// </summary>
        public List<Spu2SptHole> Holes = new List<Spu2SptHole>();
        /// <summary>
        /// Serialized under the element name "Transform"; when nothing sets it, a
        /// default-constructed instance is written.
        /// </summary>
        public T3DTransform _Transform = new T3DTransform();
        public Spu2SptOwner()
        {

        }
        public Spu2SptOwner(IEnumerable<Spu2SptHole> holes)
        {
            Holes.AddRange(holes);
        }

        /// <summary>
        /// Creates holes in the SPUBlast from the SPT data.
        /// </summary>
        /// <param name="blast"></param>
        public void ProcessImport(SPUGBlast blast)
        {
            Boolean overwrite = false;

            // Compares every imported ID with the full IDs of the blast's holes. The prompt
            // appears only when at least one ID matches, so overwrite stays false when there are
            // no clashes.
            if (Holes.Any(x => blast.Holes().Any(y => y.FullHoleID == x.HoleID)))
            {
                overwrite = (XtraMessageBox.Show(AppUtils.MainForm,
                    strResources.stSptInterfaceOverwrite, strResources.stConfirmation,
                    System.Windows.Forms.MessageBoxButtons.YesNo, System.Windows.Forms.MessageBoxIcon.Warning))
                    == DialogResult.Yes;
            }

            // A single design-data object is reused for every added hole; only its two diameter
            // values change per hole.
            SPUGHoleDesignData designData = new SPUGHoleDesignData();

            var picklist = BlastContext.Context.PickLists.GetPickList(RMPickListMgr.GetEBS
                + RMPickListMgr.GetNoPackages + RMPickListMgr.GetInhole, false, false);
            // Takes the first picklist item whose name contains "i-kon". RMIS is null when no item
            // matches.
            var ikonItem = picklist.Items.FirstOrDefault(x => x.Name.Contains("i-kon"));
            var RMIS = ikonItem == null ? null : BlastContext.Context.Resources.GetSelector(ikonItem.XRID, true) as RMISSelector;

            var assignments = new Dictionary<String, List<SPUGHole>>();
            foreach (Spu2SptHole hole in Holes)
            {
                // In overwrite mode, an imported hole with no matching ID is skipped rather than
                // added. A matching hole is marked for undo before its collar and toe are moved.
                if (overwrite)
                {
                    SPUGHole spughole = blast.Holes().OfType<SPUGHole>().Where(x => x.FullHoleID == hole.HoleID).FirstOrDefault();
                    if (spughole != null)
                    {
                        blast.UndoManager.MarkForEditUndo(spughole);
                        spughole.SetHoleCoordinates(hole.Coords, hole.ToePt);
                    }
                }
                else
                {
                    // Reached when the user answered No or when nothing clashed. Every hole is
                    // then added as new, including holes whose IDs already exist in the blast.
                    designData.Diameter = hole.Diameter;
                    designData.Loading.Diameter = hole.Diameter;
                    SPUGHole normal = blast.AddHole(hole.Coords, hole.ToePt, designData, Guid.NewGuid()) as SPUGHole;

                    string ringid, holeid;
                    // Only the hole part of the split ID becomes HoleID. The ring part decides
                    // which ring group the new hole joins.
                    SPUGHole.SplitHoleID(hole.HoleID, out ringid, out holeid);
                    normal.HoleID = holeid;
                    normal.HoleType = hole.HoleType;

                    // A hole whose ID has no ring part is added to no ring.
                    if (ringid != String.Empty)
                    {
                        if (!assignments.ContainsKey(ringid)) assignments.Add(ringid, new List<SPUGHole>());
                        assignments[ringid].Add(normal);
                    }

                    // Set dirty so the blast regenerates auto data upon a save
                    normal.InvalidateCalculations();
                    normal.InvalidateDisplay();
                }
            }

            // Ring assignment waits until all holes are created, so each ring receives its holes
            // in one AddHoles call and one hull update. A ring ID with no matching ring leaves
            // those holes unassigned.
            foreach (var a in assignments)
            {
                var ring = blast.Rings.Where(x => x.ID == a.Key).FirstOrDefault();
                if (ring != null)
                {
                    ring.AddHoles(a.Value);
                    ring.UpdateBoundingPolygon();   // Update the convex hull
                }
            }
        }

        /// <summary>
        /// Converts each hole with Spu2SptHole.FromSpugHole and keeps the input order.
        /// </summary>
        public static Spu2SptOwner FromSpugHoles(IEnumerable<SPUGHole> holes)
        {
            return new Spu2SptOwner(holes.Select(x => Spu2SptHole.FromSpugHole(x)));
        }
        public XmlSchema GetSchema()
        {
            return null;
        }

        public void ReadXml(XmlReader reader)
        {
            XmlExtendedReader r = (XmlExtendedReader)reader;
            // The element names and order match WriteXml: the Holes list first, then Transform.
            r.ReadList("Holes", Holes);
            _Transform = (T3DTransform)r.ReadObjectValue("Transform");
        }

        public void WriteXml(XmlWriter writer)
        {
            XmlExtendedWriter w = (XmlExtendedWriter)writer;
            w.WriteList("Holes", Holes);
            w.WriteValue("Transform", _Transform);
        }        
    }
}
