/*
 * Reads a comma-separated string file line by line and turns each run of points between all-zero
 * separator records into blast entities. A single point becomes a marker on a layer named after
 * its string number, and a longer run becomes a polyline or a closed polygon. A run flagged
 * "drillblast" that has a hole ID and a nonzero diameter becomes a hole from its first point to
 * its last. ImportSurpacStrFile settles the hole design data first, then feeds each line after the
 * header to ParseLine inside one undo transaction. ParseLine keeps its state in fields between
 * calls (pending points, current string number, drill flag, hole ID and counts), so lines must
 * arrive in file order.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Globalization;
using System.Windows.Forms;
using System.Drawing;

using Galmevo.EVLibrary;
using Galmevo.EVLibrary.Entities;

using QuateLio;

using Galmevo.CommonDesign;

using Galmevo.SPUground.Classes;
using Galmevo.SPUground.Entities;
using Galmevo.SPUground.Forms;
using DevExpress.XtraEditors;

namespace Galmevo.SPUground.Imports
{
    public class SPImportSurpacSTR
    {
        /// <summary>
        /// Target of every entity created; set by ImportSurpacStrFile before any ParseLine call.
        /// </summary>
        private SPUGBlast _Blast;
        /// <summary>
        /// One design data object passed to every AddHole call; when ImportDiam is set, its
        /// Diameter is overwritten from the first point of each drillblast run.
        /// </summary>
        private SPUGHoleDesignData _HoleData;


        /// <summary>
        /// Both set from the first point of a run and read when the run's separator arrives;
        /// _HoleID is cleared after a hole is built.
        /// </summary>
        private bool _DrillBlast;
        private string _HoleID = "";
        /// <summary>
        /// Last nonzero string number seen; separator records carry 0, so they keep the run's
        /// number for layer naming and hole typing.
        /// </summary>
        private int _id;

        /// <summary>
        /// These counts grow across calls and are copied to the out parameters when the import
        /// finishes.
        /// </summary>
        private int _nHoles;
        private int _nPoints;
        private int _nLines;
        private int _nPolygons;

        private CultureInfo ci = CultureInfo.InvariantCulture;

        /// <summary>
        /// String numbers from One to Max map to hole types 0 to MAX_HOLE_TYPES - 1.
        /// </summary>
        private int _IDStringOfHoleTypeOne = 1; //1-based index
        private int _IDStringOfHoleTypeMax = 8;

        /// <summary>
        /// When true, diameters come from the file, and a drillblast run without a parsed nonzero
        /// diameter becomes a polyline instead of a hole.
        /// </summary>
        public bool ImportDiam { get; set; } = true;

        /// <summary>
        /// Only consulted when ImportDiam is false; it takes the default diameter instead of asking
        /// through the dialog.
        /// </summary>
        public bool DefaultHoleData { get; set; }

        public bool ImportIDStringsAsHoleTypes { get; set; }
        public int IDStringOfHoleTypeOne
        {
            set
            {
                // Values below 1 are clamped to 1, and the upper bound is recomputed; for example,
                // 3 gives the range 3 to 3 + MAX_HOLE_TYPES - 1.
                _IDStringOfHoleTypeOne = Math.Max(1, value);
                _IDStringOfHoleTypeMax = _IDStringOfHoleTypeOne + CDDefinitions.MAX_HOLE_TYPES - 1;
            }
            get { return _IDStringOfHoleTypeOne; }
        }

        public SPImportSurpacSTR()
        {
        }


        public SPImportSurpacSTR(bool importDiam, bool importIDStringsAsHoleTypes, int idStringOfHoleTypeOne)
        {
            ImportDiam = importDiam;
            ImportIDStringsAsHoleTypes = importIDStringsAsHoleTypes;
            // Same clamp and range computation as the IDStringOfHoleTypeOne setter.
            _IDStringOfHoleTypeOne = Math.Max(1, idStringOfHoleTypeOne);
            _IDStringOfHoleTypeMax = _IDStringOfHoleTypeOne + CDDefinitions.MAX_HOLE_TYPES - 1;
        }

        /// <summary>
        /// Diameter starts at 0 when importing from the file, so only runs that supply a diameter
        /// can become holes. Otherwise the dialog's result decides whether the import goes ahead at
        /// all.
        /// </summary>
        private bool SetHoleData()
        {
            if (ImportDiam || DefaultHoleData)
            {
                _HoleData = new SPUGHoleDesignData();
                _HoleData.Diameter = ImportDiam ? 0 : SPUGHole.DEFAULT_HOLE_DIAMETER;
                return true;
            }
            else
            {
                return frmDefaultSPUGHoleProps.Execute(Calnoza.WinForms.AppUtils.MainForm, out _HoleData);
            }
        }


        /// <summary>
        /// If hole data cannot be settled, all counts are returned as 0 and the file is never
        /// opened.
        /// </summary>
        public void ImportSurpacStrFile(SPUGBlast owner, string filename, out int nHoles, out int nPoints, out int nLines, out int nPolygons)
        {
            _Blast = owner;

            if (!SetHoleData())
            {
                nHoles = 0;
                nPoints = 0;
                nLines = 0;
                nPolygons = 0;
                return;
            }

            using (TextReader tr = new StreamReader(filename))
            {
                // Buffer for the points of the current run, shared with ParseLine until a
                // separator record flushes it.
                List<T3DVector> pointCol = new List<T3DVector>();

                BlastContext.Context.UndoManager.BeginTransaction(Properties.strResources.stImportSurpacFile);

                // The first line is treated as a header and is never parsed.
                tr.ReadLine(); // Skip first line

                bool eof = false;
                string aLine = null;
                do
                {
                    aLine = tr.ReadLine();
                    if (aLine != null)
                    {
                        // A line that fails to parse stops the loop after a message; entities
                        // already added stay in the transaction, which is still committed below.
                        if (!ParseLine(aLine, pointCol, out eof))
                        {
                            XtraMessageBox.Show(Properties.strResources.stImportSurpacError);
                            eof = true;
                        }
                    }
                } while (!eof && aLine != null);
                tr.Close();
            }

            BlastContext.Context.UndoManager.CommitTransaction();

            owner.Invalidate(SPInvalidationSet.INVLD_ALL);
            owner.RefreshViews();

            owner.LayerManager.LayerByID(2).Visible = true;


            nHoles = _nHoles;
            nPoints = _nPoints;
            nLines = _nLines;
            nPolygons = _nPolygons;
        }

        /// <summary>
        /// Eight colours, picked by a group's Count modulo 8, so layer colours wrap after the
        /// eighth.
        /// </summary>
        public static Color[] LAYER_COLORS = { Color.Black, Color.Red, Color.Blue, Color.Lime, Color.Fuchsia, Color.Teal, Color.Maroon, Color.Purple };

        /// <summary>
        /// Returns false for a line that cannot be parsed; eof is true only on the END record.
        /// </summary>
        private bool ParseLine(string aLine, List<T3DVector> pointCol, out bool eof)
        {
            char[] separators = { ',' };
            var split = aLine.Split(separators);

            if (split.Length == 0)
            {
                throw new Exception(Galmevo.SPUground.Properties.strResources.stInvalidStrFile);
            }

            // A non-numeric string number is a parse failure, not a skipped line.
            if (!int.TryParse(split[0], out int lineID))
            {
                eof = false;
                return false;
            }


            // The second field is read as y and the third as x, so the order is y, x, z.
            if (!double.TryParse(split[2], NumberStyles.Float, ci, out double x)
                || !double.TryParse(split[1], NumberStyles.Float, ci, out double y)
                || !double.TryParse(split[3], NumberStyles.Float, ci, out double z))
            {
                eof = false;
                return false;
            }

            // The end-of-file record is an all-zero point with "END" in the fifth field. The fifth
            // field is only indexed when the coordinates are all zero and the field is present.
            eof = (lineID == 0 && x == 0 && y == 0 && z == 0 && split.Length >= 5 && split[4].Trim().ToUpper() == "END");

            // Zero string numbers do not overwrite _id, so a separator still refers to the run
            // before it.
            if (lineID != 0)
            {
                _id = lineID;
            }

            // The END record adds nothing and leaves any pending points unflushed.
            if (eof)
            {
                return true;
            }

            x = UnitsMgr.ConvertExternal(x, UnitType.Length);
            y = UnitsMgr.ConvertExternal(y, UnitType.Length);
            z = UnitsMgr.ConvertExternal(z, UnitType.Length);

            // A zero string number with all-zero coordinates closes the current run and decides
            // what to build from it.
            if (lineID == 0 && x == 0 && y == 0 && z == 0)
            {
                switch (pointCol.Count)
                {
                    // Nothing pending, for example two separators in a row.
                    case 0:
                        // previous "END"
                        break;


                    // A lone point becomes a marker; its layer is looked up by string number and
                    // created once under group 101.
                    case 1:
                        {
                            ILayer aLayer = _Blast.LayerManager.LayerByName(_id.ToString());
                            if (aLayer == null)
                            {
                                bool fGroupExists = _Blast.LayerManager.GroupByID(101) != null;
                                var aGroup = _Blast.LayerManager.EnsureGroupExists(101,
                                    Properties.strResources.stImportLayerGroupName,
                                    800);

                                aLayer = aGroup.CreateLayer(0, _id.ToString());
                                aLayer.PointStyle = BaseLayer.LayerPointStyle.Marker;
                                aLayer.ShowLabels = false;
                                // The colour follows the group's Count after the new layer is
                                // added, for example a Count of 9 gives LAYER_COLORS[1], red.
                                aLayer.LayerColor = LAYER_COLORS[aGroup.Count % LAYER_COLORS.Length];
                                aLayer.Visible = true;

                                if (!fGroupExists)
                                    aLayer.Group.Visible = true;
                            }
                            PointClass spPoint = new PointClass(pointCol[0], aLayer);
                            _Blast.AddEntity(spPoint, false);
                            _Blast.UndoManager.MarkForAddUndo(spPoint);
                            _nPoints++;
                        }
                        break;
                    default:
                        // A hole needs all of these: a drillblast run, a nonzero diameter and a
                        // hole ID; missing any one of them makes the run a polyline.
                        if (pointCol.Count > 1 && _DrillBlast && _HoleData.Diameter != 0 && _HoleID != "")
                        {
                            BaseHole hole = _Blast.AddHole(pointCol[0], pointCol[pointCol.Count - 1], _HoleData, Guid.NewGuid());
                            hole.HoleID = _HoleID;
                            _nHoles++;
                            if (ImportIDStringsAsHoleTypes &&
                                _id >= _IDStringOfHoleTypeOne &&
                                _id <= _IDStringOfHoleTypeMax)
                            {
                                // Example: with IDStringOfHoleTypeOne = 3, string 5 gives hole
                                // type 2; strings outside the range keep the hole's default type.
                                hole.HoleType = _id - _IDStringOfHoleTypeOne; //Convert to 0-Based Index
                            }
                            _HoleID = "";
                        }
                        else
                        {
                            PolylineClass spLine = new PolylineClass(PolylineClassType.Verification);
                            ILayer aLayer = _Blast.LayerManager.LayerByName(_id.ToString());
                            if (aLayer == null)
                            {
                                bool fGroupExists = _Blast.LayerManager.GroupByID(101) != null;
                                var aGroup = _Blast.LayerManager.EnsureGroupExists(101, 
                                    Properties.strResources.stImportLayerGroupName,
                                    800);

                                aLayer = aGroup.CreateLayer(0, _id.ToString());
                                aLayer.PointStyle = BaseLayer.LayerPointStyle.Marker;
                                aLayer.ShowLabels = false;
                                aLayer.LayerColor = LAYER_COLORS[aGroup.Count % LAYER_COLORS.Length];
                                aLayer.Visible = true;
                                
                                if (!fGroupExists)
                                    aLayer.Group.Visible = true;
                            }
                            spLine.Layer = aLayer;
                            spLine.DisplayText = _id.ToString();
                            spLine.CoordsList.AddRange(pointCol);
                            _Blast.AddEntity(spLine, false);
                            _Blast.UndoManager.MarkForAddUndo(spLine);
                            // A run of more than two points whose first and last points match
                            // within 0.001 is closed. For example, five points where the last
                            // repeats the first become a four-vertex polygon.
                            if (pointCol.Count > 2 && pointCol[0].Equals(pointCol[pointCol.Count - 1], 0.001))
                            {
                                spLine.PolylineType = PolylineClassType.Polygon;
                                spLine.CoordsList.RemoveAt(spLine.CoordsList.Count - 1);
                                _nPolygons++;
                            }
                            else
                            {
                                _nLines++;
                            }
                        }
                        break;
                }
                // Emptied after every separator so the next run starts fresh, which is what makes
                // the first-point checks below fire.
                pointCol.Clear();
            }
            else
            {
                // x != 0 || y != 0 || z != 0
                if (pointCol.Count == 0)
                {
                    // Handle Holes Names here - assume that if the 5th attribute field contains the 
                    // word "drillblast" it is a drillhole.

                    _DrillBlast = false;

                    // Only the first point of a run is examined for the "drillblast" tag
                    // (case-insensitive), the diameter and the hole ID; later points are just
                    // appended.
                    if (split.Length >= 5 && split[4].ToLower().Contains("drillblast"))
                    {
                        _DrillBlast = true;
                        if (ImportDiam && split.Length >= 9)
                        {
                            if (double.TryParse(split[8], NumberStyles.Float, ci, out double d))
                            {
                                // The ninth field is multiplied by 1000 and converted as
                                // millimetres, for example 0.089 becomes 89 before conversion.
                                _HoleData.Diameter = UnitsMgr.ConvertExternal(d * 1000, UnitType.Millimeter);
                            }
                            else
                            {
                                // An unreadable diameter fails the whole line, which ends the
                                // import.
                                return false;
                            }
                        }

                        if (split.Length >= 7)
                        {
                            // The seventh field is the hole ID; with fewer fields the ID is empty
                            // and the run cannot become a hole.
                            _HoleID = split[6];
                        }
                        else
                        {
                            _HoleID = "";
                        }
                    }
                }
                // Stored after unit conversion, so entities receive converted coordinates.
                pointCol.Add(new T3DVector(x, y, z));
            }
            return true;
        }
    }

}
