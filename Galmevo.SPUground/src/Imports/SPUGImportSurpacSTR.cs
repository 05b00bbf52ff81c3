/*
 * Reads a comma-separated Surpac string file and adds its contents to an owner as points, blast
 * holes, polylines or polygons. ImportSurpacStrFile first picks the hole design data, from
 * defaults or a dialog, then opens one undo transaction and feeds each line after the first to
 * ParseLine. ParseLine collects coordinate records into pointCol until a record with ID 0 and zero
 * coordinates closes the section, and then builds one entity from the collected points. Column
 * positions come from the SurpacTemplate given to the constructor. The section's hole ID, ring ID
 * and diameter are held in fields between ParseLine calls, and so is the last nonzero string
 * number used to name layers.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Globalization;
using Galmevo.SPUground.Entities;
using Galmevo.SPUground.Classes;
using Galmevo.EVLibrary.Entities;
using Galmevo.EVLibrary;
using DevExpress.XtraEditors;
using System.Drawing;
using Galmevo.SPUground.Forms;
using System.Windows.Forms;

namespace Galmevo.SPUground.Imports
{
	public class SPUGImportSurpacSTR
	{
		/// <summary>
		/// Owner set by each import call; every created entity and layer is added to it.
		/// </summary>
		private BaseEntityOwner _Blast;
		private SPUGHoleDesignData _HoleData;

		/// <summary>
		/// The counters are incremented by ParseLine and copied to the out parameters at the end of
		/// the import; _id keeps the last nonzero string number seen.
		/// </summary>
		private int _nHoles, _nPoints, _nLines, _nPolygons, _id;
		/// <summary>
		/// Taken from the first record of a section; _HoleID is cleared once a hole is built from
		/// it.
		/// </summary>
		private string _HoleID = "", _RingID = "";
		private SurpacTemplate _Template;
		/// <summary>
		/// Diameter read from the current section's first record, already converted to internal
		/// units.
		/// </summary>
		private double _HoleDiameter;
		private readonly CultureInfo ci = CultureInfo.InvariantCulture;

		public bool AutoCreateRings { get; set; } = true;
        /// <summary>
        /// When true, the second point of a two-point section becomes the hole start and the first
        /// point becomes its end.
        /// </summary>
        public bool ReverseHoleCoordinates { get; set; } = true;

        public SPUGImportSurpacSTR() { }
		public SPUGImportSurpacSTR(SurpacTemplate template)
		{
			_Template = template;
		}

		/// <summary>
		/// When true, the dialog is skipped and holes use the default diameter.
		/// </summary>
		public bool DefaultHoleData { get; set; }

		/// <summary>
		/// Two-point sections become holes only when this is set and the section carries a hole ID.
		/// </summary>
		public bool ImportLinesAsHoles { get; set; }

		/// <summary>
		/// If the dialog is cancelled, all counts are zero and neither the file nor the undo
		/// manager is touched.
		/// </summary>
		public void ImportSurpacStrFile(BaseEntityOwner owner, string filename, out int nHoles,
			out int nPoints, out int nLines, out int nPolygons)
		{
			_Blast = owner;
			if (DefaultHoleData)
				_HoleData = new SPUGHoleDesignData()
				{
					Diameter = SPUGHole.DEFAULT_HOLE_DIAMETER
				};
			else if (!frmDefaultSPUGHoleProps.Execute(Calnoza.WinForms.AppUtils.MainForm, out _HoleData))
			{
				nHoles = nPoints = nLines = nPolygons = 0;
				return;
			}
			List<T3DVector> pointCol = new List<T3DVector>();
			// Entities created before a parse error stay, because the loop only stops and the
			// transaction is still committed.
			owner.UndoManager.BeginTransaction(Properties.strResources.stImportSurpacFile);
			using (TextReader sr = new StreamReader(filename))
			{
				// Read & discard the first line
				sr.ReadLine();
				bool eof = false;
				string line = null;
				do
				{
					line = sr.ReadLine();
					// A failed parse shows the error and ends the loop; a null line means end of
					// file.
					if ((line != null) && (!ParseLine(line, pointCol, out eof, out string error)))
					{
						XtraMessageBox.Show(Properties.strResources.stImportSurpacError + Environment.NewLine + error);
						eof = true;
					}
				} while (!(eof || (line == null)));

				sr.Close();
			}
			owner.UndoManager.CommitTransaction();
			owner.Invalidate(SPInvalidationSet.INVLD_ALL);
			owner.RefreshViews();
			owner.LayerManager.LayerByID(2).Visible = true;
			nHoles = _nHoles;
			nPoints = _nPoints;
			nLines = _nLines;
			nPolygons = _nPolygons;
		}

		/// <summary>
		/// Parses one record and returns false with an error message when the string number, X, Y,
		/// Z or diameter cannot be read. It sets eof on an end marker: with X, Y and Z in columns 1
		/// to 3, "0, 0.000, 0.000, 0.000, END" has five fields, all zero, and "END" in the fifth,
		/// so eof is true.
		/// </summary>
		private bool ParseLine(string aLine, List<T3DVector> pointCol, out bool eof, out string error)
		{
			error = "";
			char[] chars = new char[] { ',' };
			string[] strSplit = aLine.Split(chars);
			if (strSplit.Length == 0)
				throw new Exception(Properties.strResources.stInvalidStrFile);

			if (!int.TryParse(strSplit[0], out int id)
				|| !double.TryParse(strSplit[_Template.X], NumberStyles.Float, ci, out double x)
                || !double.TryParse(strSplit[_Template.Y], NumberStyles.Float, ci, out double y)
                || !double.TryParse(strSplit[_Template.Z], NumberStyles.Float, ci, out double z))
			{
				eof = false;
				error = Properties.strResources.stSurpacUnableParseIDXYZ;
				return false;
			}
			eof = (id == 0) && (x == 0.0) && (y == 0.0) && (z == 0.0) && (strSplit.Length == 5) 
				&& (strSplit[4].Trim().ToUpper() == "END");
			// Separator records carry ID 0, so keeping the last nonzero ID lets the closing record
			// still name the section's layer.
			if (id != 0)
				_id = id;

			if (eof)
				return true;

			// Get the values in external coordinates
			x = QuateLio.UnitsMgr.ConvertExternal(x, QuateLio.UnitType.PositionXY);
			y = QuateLio.UnitsMgr.ConvertExternal(y, QuateLio.UnitType.PositionXY);
			// Z is multiplied by the Z direction before conversion.
			z = QuateLio.UnitsMgr.ConvertExternal(z * QuateLio.UnitsMgr.ZDirection, QuateLio.UnitType.PositionXY);
			// The test uses the converted values, so the section is closed only when all three
			// converted coordinates are zero.
			if ((id == 0) && (x == 0) && (y == 0) && (z == 0)) // Its the end of this section
			{
				if (pointCol.Count == 0)
					return true; // Do nothing, probably just a blank line
				else if (pointCol.Count == 1) // Create a point object
				{
					// A one-point section becomes a point on the layer named after the string
					// number.
					PointClass point = new PointClass(pointCol[0], EnsureLayerExists(_id.ToString()));
					_Blast.AddEntity(point, false);
					_Blast.UndoManager.MarkForAddUndo(point);
					_nPoints++;
				}
				else if ((pointCol.Count == 2) && (_HoleID != "") && ImportLinesAsHoles)
				{
                    T3DVector start = ReverseHoleCoordinates ? pointCol[1] : pointCol[0];
                    T3DVector end = ReverseHoleCoordinates ? pointCol[0] : pointCol[1];
                    SPUGHole newHole = SPUGHole.AddHole(_Blast, start, end, _HoleData, Guid.NewGuid());
					newHole.HoleID = _HoleID;
					if (AutoCreateRings)
						newHole.SetRingID(_RingID);
					// The file diameter overrides the design data only when the template maps a
					// diameter column.
					if ((_Template.Diam != -1) && (newHole.Diameter != _HoleDiameter)) 
						newHole.Diameter = _HoleDiameter;
					// Cleared so the next section needs its own hole ID before it can become a
					// hole.
					_HoleID = "";
					_nHoles++;
				}
				else // Create a polyline object (or polygon)
				{

					PolylineClass polyline = new PolylineClass(PolylineClassType.Polyline);
					polyline.Layer = EnsureLayerExists(_id.ToString());
					polyline.DisplayText = _id.ToString();
					polyline.CoordsList.AddRange(pointCol);
					_Blast.AddEntity(polyline, false);
					_Blast.UndoManager.MarkForAddUndo(polyline);
					// A section with more than two points becomes a polygon when its first and
					// last points match within 0.001. The duplicate closing vertex is then
					// dropped, so A,B,C,A is stored as A,B,C.
					if ((pointCol.Count > 2) && pointCol[0].Equals(pointCol[pointCol.Count - 1], 0.001))
					{
						polyline.PolylineType = PolylineClassType.Polygon;
						polyline.CoordsList.RemoveAt(polyline.CoordsList.Count - 1);
						_nPolygons++;
					}
					else
						_nLines++;
				}
				// Cleared so the next section starts with no points.
				pointCol.Clear();
			}
			else
			{
				// Only the first record of a section supplies the diameter, hole ID and ring ID.
				if (pointCol.Count == 0)
				{
					if ((_Template.Diam != -1) && (strSplit.Length > _Template.Diam)) // Get the hole diameter
					{
						if (double.TryParse(strSplit[_Template.Diam], NumberStyles.Float, ci, out double diameter))
						{
							// The value is scaled by 1000 before conversion as a small distance,
							// so 0.089 in the file passes 89 to ConvertExternal.
							_HoleDiameter = QuateLio.UnitsMgr.ConvertExternal(diameter * 1000.0, QuateLio.UnitType.SmallDistance);
						}
						else
						{
							error = Properties.strResources.stSurpacUnableParseDiameter;
							return false;
						}
					}
					// A missing or unmapped column gives an empty hole ID, which stops the section
					// from becoming a hole.
					if ((_Template.HoleID != -1) && (strSplit.Length > _Template.HoleID)) // Get the hole ID
						_HoleID = strSplit[_Template.HoleID];
					else
						_HoleID = "";
					if ((_Template.RingID != -1) && (strSplit.Length > _Template.RingID)) // Get the ring ID
						_RingID = strSplit[_Template.RingID];
					else
						_RingID = "";
				}
				pointCol.Add(new T3DVector(x, y, z));
			}
			return true;
		}

		/// <summary>
		/// Layer colours, picked by the import group's layer count modulo eight.
		/// </summary>
		public static Color[] LAYER_COLORS =
		{ Color.Black, Color.Red, Color.Blue, Color.Lime, Color.Fuchsia, Color.Teal, Color.Maroon, Color.Purple };

		/// <summary>
		/// Returns the layer with the given name, or creates one in group 101 with icon points, no
		/// labels and a cycled colour.
		/// </summary>
		private ILayer EnsureLayerExists(string id)
		{
			ILayer layer = _Blast.LayerManager.LayerByName(id);
			if (layer == null)
			{
				// Checked before EnsureGroupExists, so the group is made visible only when this
				// call creates it.
				bool groupExited = _Blast.LayerManager.GroupByID(101) != null;
				ILayerGroup imports = _Blast.LayerManager.EnsureGroupExists(101, Properties.strResources.stImportLayerGroupName, 800);
				layer = imports.CreateLayer(0, id);
				layer.PointStyle = BaseLayer.LayerPointStyle.Icon;
				layer.ShowLabels = false;
				layer.LayerColor = LAYER_COLORS[imports.Count % LAYER_COLORS.Length];
				layer.Visible = true;
				if (!groupExited) // Set to visible the first time we use it
					layer.Group.Visible = true;
			}
			return layer;
		}

	}
}
