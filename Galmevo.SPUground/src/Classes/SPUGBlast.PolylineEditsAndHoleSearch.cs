using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections;
using System.Text.RegularExpressions;
using System.IO.Compression;
using System.Drawing.Imaging;
using System.Windows.Forms;
using System.Xml.Serialization;

using OpenTK;

using Calnoza.Utils;
using Calnoza.Utils.IO;
using Calnoza.WinForms;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

using Galmevo.EVLibrary;
using Galmevo.EVLibrary.Entities;
using Galmevo.EVLibrary.Clipper;
using Galmevo.CommonDesign;
using Galmevo.RMLibrary;
using Galmevo.SPReporting;
using QuateLio;


using DevExpress.XtraEditors;
using DevExpress.XtraPrinting;
using DevExpress.XtraCharts;
using DevExpress.XtraBars;

using Galmevo.SPUground.Entities;
using Galmevo.SPUground.Properties;
using Galmevo.SPUground.Extensions;

namespace Galmevo.SPUground.Classes {
	public partial class SPUGBlast : BaseEntityOwner, INodeOwner, IHoleOwner, IScalePrint, IResourceOwner, IBlastContext,
	IBaseBlastContext, IHoleVisibilityOwner, IModuleAppSettings, IXmlSerializable, IReportDataGenerator, IUGGroupOwner, IRingOwner {

		#region Public Methods
		public void ConvertPolylinesToComposite( ) {
			// Only polylines in the selection are merged; other selected entities are ignored.
			List<PolylineClass> selectedPolylines = Selected().OfType<PolylineClass>().ToList();
			if(selectedPolylines.Count == 0) {
				return;
			}

			// The composite takes the layer of the first selected polyline.
			ILayer layer = selectedPolylines[0].Layer;

			UndoManager.BeginTransaction(strResources.stUndoConvertPolylinesToComposite);

			CompositePolyline compPolyline = new CompositePolyline(layer, selectedPolylines.Select(x => new EVPolyline((x.PolylineType == PolylineClassType.Polygon),
			x.CoordsList)));
			AddEntity(compPolyline);
			UndoManager.MarkForAddUndo(compPolyline);

			// The originals are deleted inside the same transaction, so one undo restores them and
			// removes the composite.
			SelectRange(selectedPolylines);
			Delete(true);

			UndoManager.CommitTransaction();
		}

		/// <summary>
		/// Clips the non-polygon polylines in the selection against the single selected polygon;
		/// all edits go into one undo step.
		/// </summary>
		public void ClipPolylinesToPolygon(T3DTransform transform) {
			//Using the selected polygon, clip the other selected polylines to that polygon. This function will clip all "open" polylines,
			//and polylines in the middle of a selection.
			//Step 1: Assert that only one polygon is selected, with any number of other polylines.
			List<PolylineClass> allPolylines = Selected().OfType<PolylineClass>().ToList();
			IEnumerable<PolylineClass> eligiblePolygons = allPolylines.Where(x => x.PolylineType == PolylineClassType.Polygon);

			PolylineClass polygon = eligiblePolygons.FirstOrDefault();
			// Exactly one polygon is required; two or more polygons are refused the same way as
			// none, because the clip boundary would be ambiguous.
			if((polygon == null) || (eligiblePolygons.Count() > 1)) {
				XtraMessageBox.Show(strResources.stSelectOnePolygon);
				return;
			}

			// Polygons are excluded here, so the switch below only ever sees closed and open
			// polylines.
			List<PolylineClass> eligiblePolylines = Selected().OfType<PolylineClass>().Where(x => (x.PolylineType != PolylineClassType.Polygon) &&
			(x != polygon)).ToList();

			if(eligiblePolylines.Count == 0) {
				return;
			}

			UndoManager.BeginTransaction(strResources.stUndoClipPolylines);

			// Clipping works in transformed space, so the boundary is transformed once here and
			// each polyline is transformed inside the clip routines.
			List<T3DVector> transPolygon = polygon.CoordsList.Select(x => transform.Transform(x)).ToList();

			//Note: The eligible polylines are none of type polygon
			foreach(PolylineClass eligiblePoly in eligiblePolylines) {
				switch(eligiblePoly.PolylineType) {
					case PolylineClassType.ClosedPolyline: {
							// Clips a copy so the polyline keeps its old points until
							// MarkForEditUndo below has recorded them.
							List<T3DVector> newCoordList = CalnozaUtils.DeepCloneList(eligiblePoly.CoordsList);
							EVGeometricAlgor.ClipPointsToPolygon(transPolygon, newCoordList, transform);

							// A closed polyline lying wholly outside the polygon clips to no
							// points and is deleted rather than left empty.
							if(newCoordList.Count == 0) {
								//Delete the polyline
								UndoManager.MarkForDeleteUndo(eligiblePoly);
								eligiblePoly.Delete(false, false);
							} else {
								//Replace the current points
								UndoManager.MarkForEditUndo(eligiblePoly);
								eligiblePoly.CoordsList = CalnozaUtils.DeepCloneList(newCoordList);
								eligiblePoly.InvalidateDisplay();
							}
						}
						break;
					case PolylineClassType.OpenPolyline: {
							// An open polyline can split into several pieces, so new entities are
							// added and the original is removed.
							ClipPolyLineToPolygon(eligiblePoly, transPolygon, transform, eligiblePoly.Layer);
							UndoManager.MarkForDeleteUndo(eligiblePoly);
							eligiblePoly.Delete(false, false);
						}
						break;
				}
			}

			UndoManager.CommitTransaction();
			RefreshViews( );
		}

		/// <summary>
		/// Opens no undo transaction of its own, so the caller must wrap it in one. With
		/// retainOriginal set, the source polylines stay and only the clipped pieces are added.
		/// </summary>
		public void ClipPolylinesToPolygon(PolylineClass polygon, List<PolylineClass> polylines, T3DTransform transform, ILayer layer, bool clipInside = true, bool retainOriginal = false) {
			List<T3DVector> transPolygon = polygon.CoordsList.Select(x => transform.Transform(x)).ToList();

			foreach(PolylineClass eligiblePoly in polylines) {
				ClipPolyLineToPolygon(eligiblePoly, transPolygon, transform, layer, clipInside);
				if(!retainOriginal) {
					UndoManager.MarkForDeleteUndo(eligiblePoly);
					eligiblePoly.Delete(false,false);
				}
			}
		}

		public void AddCentreOfGravity(bool all) {
			UndoManager.BeginTransaction(strResources.stUndoCreateCentreOfGravity);
			// Every centroid point goes on layer 1, whatever the layer of its source polyline.
			ILayer layer = LayerManager.LayerByID(1);//set layer to default layer

			//Find selected items
			List<PointClass> cofgPoints = new List<PointClass>();
			foreach(BaseEntity entity in Entities()) {
				if(entity is PolylineClass) {
					if(all || entity.Selected) {
						//Add center of gravity for this item
						T3DVector cenPoint = EVGeometricAlgor.Get2DPolygonCentroid((entity as PolylineClass).CoordsList);
						cofgPoints.Add(new PointClass(cenPoint, layer));
					}
				}
			}

			// If no polyline qualified, the transaction is aborted so no empty step lands in the
			// undo list.
			if(cofgPoints.Count > 0) {
				//Found items to add, add them in with proper undo
				foreach(PointClass cofgPoint in cofgPoints) {
					this.AddEntity(cofgPoint, false);
					UndoManager.MarkForAddUndo(cofgPoint);
					cofgPoint.InvalidateDisplay();
				}

				UndoManager.CommitTransaction();
				RefreshViews();
			} else
				UndoManager.AbortTransaction();
		}

		#region Expand Polygon

		/// <summary>
		/// This version clips a single polyline to the polygon and adds the resulting pieces as open polylines.
		/// </summary>
		/// <param name="aPolyLine"></param>
		/// <param name="transPolygon"></param>
		/// <param name="trans"></param>
		/// <param name="layer"></param>
		/// <param name="clipInside"></param>
		private void ClipPolyLineToPolygon(PolylineClass aPolyLine, List<T3DVector> transPolygon, T3DTransform trans,
		ILayer layer, bool clipInside = true) {
			// Clipper results come back in transformed space and are inverted per point below, so
			// the new entities are stored in model coordinates.
			List<T3DVector> transPolyline = aPolyLine.CoordsList.Select(x => trans.Transform(x)).ToList();
			//Clip and create new objects
			List<List<T3DVector>> newGeomPoints = clipInside ? ClipperInterface.IntersectPolygonPolyline(transPolygon,
					transPolyline, aPolyLine.PolylineType == PolylineClassType.Polygon)
					: ClipperInterface.DifferencePolygonPolyline(transPolygon, transPolyline, aPolyLine.PolylineType == PolylineClassType.Polygon);

			foreach(List<T3DVector> newPoints in newGeomPoints) {
				// Every piece becomes an open polyline, even when clipping a polygon or a closed
				// polyline.
				PolylineClass newPolyline = new PolylineClass(PolylineClassType.OpenPolyline, layer);
				foreach(T3DVector p in newPoints) {
					newPolyline.CoordsList.Add(trans.Invert(p));
				}

				AddEntity(newPolyline);
				UndoManager.MarkForAddUndo(newPolyline);
				newPolyline.InvalidateDisplay();
			}
		}

		private void ExpandPolygon_FixElevations(List<T3DVector> oldPolygon, List<T3DVector> points, bool isHorizontal) {
			//If horizontal set elevation by closest point; otherwise do a least-square fit
			if(isHorizontal) {
				for(int n = 0; n < points.Count; n++) {
					//Find the closest vector in the old one
					double distance = EVGeometricAlgor.Distance2D(points[n], oldPolygon[0]);
					T3DVector closestVector = oldPolygon[0];
					for(int i = 1; i < oldPolygon.Count; i++) {
						if(EVGeometricAlgor.Distance2D(points[n], oldPolygon[i]) < distance) {
							distance = EVGeometricAlgor.Distance2D(points[n], oldPolygon[i]);
							closestVector = oldPolygon[i];
						}
					}

					//Set to the new one
					points[n].Z = closestVector.Z;
				}
			} else {
				// Z is taken from the fitted plane Z = A + B*X + C*Y. For example, A=100, B=0.5,
				// C=0, X=10 gives Z=105.
				double A, B, C;
				EVGeometricAlgor.CalcLeastSquaresPlane(oldPolygon, out A, out B, out C);

				for(int i = 0; i < points.Count; i++) {
					points[i].Z = A + B * points[i].X + C * points[i].Y;
				}
			}
		}

		public void ExpandPolygon(double distance, int expansionType, bool keepOriginal) {
			PolylineClass anEntity = null;

			foreach(BaseEntity entity in Selected( )) {
				if(entity is PolylineClass && ((entity as PolylineClass).PolylineType == PolylineClassType.Polygon)) {
					anEntity = entity as PolylineClass;
					break;
				}
			}

			if(anEntity == null) {
				XtraMessageBox.Show(Galmevo.SPUground.Properties.strResources.stSelectOnePolygon1);
				return;
			}

			UndoManager.BeginTransaction(strResources.stUndoExpandPolygon);

			PolylineClass poly;
			if(keepOriginal) {
				poly = (PolylineClass)anEntity.Clone();
				this.AddEntity(poly);
				UndoManager.MarkForAddUndo(poly);
			} else {
				poly = anEntity;
				UndoManager.MarkForEditUndo(poly);
			}

			List<T3DVector> newPoints = new List<T3DVector>();
			// The offset routine takes a negative distance to grow outward, so a positive
			// expansion distance is negated here.
			EVGeometricAlgor.FindPolygonByOffset(poly.CoordsList, newPoints, -distance);

			// Fewer than three points cannot form a polygon, so the polygon's points are left as
			// they were.
			if(newPoints.Count < 3) {
				UndoManager.AbortTransaction();
				return;
			}

			//Fix elevations
			ExpandPolygon_FixElevations(poly.CoordsList, newPoints, expansionType == 0);

			// The point list is refilled in place rather than replaced, so the polygon keeps the
			// same list object.
			poly.CoordsList.Clear();
			foreach(T3DVector p in newPoints) {
				poly.CoordsList.Add(p);
			}

			poly.InvalidateDisplay();

			UndoManager.CommitTransaction();

			RefreshViews( );
			this.IsDirty = true;
		}
		#endregion Expand Polygon

		#region Deleting and running Tie-Ups
		//Deletes selected tieups
		public void DeleteTieUp(bool allTies) {
			UndoManager.BeginTransaction(strResources.stDeleteTieUp);

			// Walks backwards so indices stay valid if Delete removes the tie from _Ties during
			// the loop. Lead-ins below follow the same pattern.
			for(int i = _Ties.Count - 1; i >= 0; i--) {
				BaseTie aTie = _Ties[i];
				if(allTies || aTie.Selected) {
					aTie.Delete(true);
				}
			}

			for(int i = _Leadins.Count - 1; i >= 0; i--) {
				BaseLeadin aLeadin = _Leadins[i];
				if(allTies || aLeadin.Selected) {
					aLeadin.Delete(true);
				}
			}

			UndoManager.CommitTransaction();

			// Removing ties changes firing times and layer contents, so both views are invalidated
			// after the commit.
			Invalidate(SPInvalidationSet.INVLD_TIMING);
			Invalidate(SPInvalidationSet.INVLD_LAYERS);
		}

		//flips all selected tie direction
		public void FlipSelectedTies() {
			UndoManager.BeginTransaction(strResources.stFlipSelectedTies);

			// Only selected ties are flipped; lead-ins are left unchanged.
			foreach(BaseTie i in _Ties) {
				if(i.Selected) {
					i.Flip();
				}
			}

			IsDirty = true;
			Invalidate(SPInvalidationSet.INVLD_TIMING);
			UndoManager.CommitTransaction();
		}
		#endregion Deleting and running Tie-Ups
		#endregion Public Methods

		#region Static Methods
		/// <summary>
		/// Returns the first run of digits in an ID, or 0 when there is none. For example, "AB12C3"
		/// gives 12, and "R" gives 0. A run too long for an int fails TryParse and also gives 0.
		/// </summary>
		public static int GetNumericPartOfHoleID(string holeID) {
			//  if it's 0 length, or has no digits at all, pass back 0
			if(holeID.Length == 0)
				return 0;
			int i;
			if(int.TryParse(holeID, out i))
				return i;

			int ptr = 0;
			while(ptr < holeID.Length && !char.IsDigit(holeID[ptr])) {
				ptr++;
			}
			if(ptr == holeID.Length)
				return 0;

			string numPart = "";
			while(ptr < holeID.Length) {
				if(!char.IsDigit(holeID[ptr]))
					break;
				numPart += holeID[ptr];
				ptr++;
			}
			if(int.TryParse(numPart, out i))
				return i;
			else
				return 0;
		}

		public static IEnumerable<SPUGHole> OrderedHoles(IEnumerable<SPUGHole> holes) {
			//If all the holes have numeric IDs, sort them that way
			if(holes.All(hole => int.TryParse(hole.HoleID, out int n)))
				return holes.OrderBy(x => Convert.ToInt32(x.HoleID));

			//If the holes have IDs like [letter]#, sort by the numeric part only
			Regex r = new Regex("^[A-Za-z]*[0-9]+[A-Za-z_]*$", RegexOptions.IgnoreCase);
			// Matches IDs like "R12" or "A7b_", meaning optional letters, one digit run, then
			// optional letters or underscores. "1A2" does not match and falls through to the alpha
			// sort. Holes with equal numbers keep their input order, because OrderBy is stable.
			if(holes.All(hole => r.IsMatch(hole.HoleID)))
				return holes.OrderBy(x => GetNumericPartOfHoleID(x.HoleID));

			//Otherwise, use alpha sort
			return holes.OrderBy(x => x.HoleID);
		}

		public int FindAllMatchingHolesByID(string holeID, bool allowWildcards = false, bool visibleOnly = false) {
			// Clears the selection first, so afterwards only the matches are selected, even when
			// there are none.
			SelectNone();
			List<BaseHole> selectThese = FindMatchingHolesByID(holeID, allowWildcards, visibleOnly: visibleOnly);
			SelectRange(selectThese);
			return selectThese.Count;
		}

		public int FindAllMatchingHolesByEBSInitID(string id, bool allowWildcards = false, bool visibleOnly = false, FindHoleMode findType = FindHoleMode.ByEBSInitID) {
			SelectNone();
			List<BaseHole> selectThese;
			switch(findType) {
				case FindHoleMode.ByEBSInitID:
					selectThese = FindMatchingHolesByEBSInitID(id, allowWildcards, visibleOnly: visibleOnly);
					break;
				case FindHoleMode.FindWirelessBoosterID:
					selectThese = FindMatchingHolesByWirelessBoosterID(id, allowWildcards, visibleOnly: visibleOnly);
					break;
				case FindHoleMode.FindWirelessDrxID:
					selectThese = FindMatchingHolesByWirelessDrxID(id, allowWildcards, visibleOnly: visibleOnly);
					break;
				// An unknown mode leaves the selection cleared and reports no matches.
				default:
					return 0;
			}
			SelectRange(selectThese);
			return selectThese.Count;
		}



		private List<BaseHole> FindMatchingHolesByID(string holeID, bool allowWildcards = false,
		IEnumerable<BaseHole> restrictedSet = null, bool visibleOnly = false) {
			// Surrounding spaces typed into the search box are ignored.
			if(holeID != null)
				holeID = holeID.Trim();
			Func<BaseHole, bool> testFunc;
			//Create a regular expression based on the search string, using the following rules:
			//Asterisks (*) are wildcards for any length of any character
			//Question marks (?) are wildcards for any single character
			//alphabetical characters (a-z) must match in a string with alphabetical characters (a-z)
			//numerical characters (0-9) must match in a string with numerical characters (0-9)
			if(allowWildcards && holeID.ContainsAny("@", "%", "*", "?")) {
				// Each search character maps to a regex fragment and the whole pattern is
				// anchored. For example, "R%" becomes ^R\d+$, and "A*1" becomes ^A.*?1$. With
				// IgnoreCase, '@' also matches upper-case letters. Every other character is
				// escaped, so regex symbols match literally.
				Regex rgx = new Regex("^" + String.Join(String.Empty, holeID.Select(x => {
					return x switch {
						'@' => "[a-z]+",
						'%' => "\\d+",
						'*' => ".*?",
						'?' => ".",
						_ => Regex.Escape(x.ToString())
					};
				})) + "$", RegexOptions.IgnoreCase);

				testFunc = x => rgx.IsMatch(x.HoleID);
			} else
				testFunc = x => String.Equals(x.HoleID, holeID, StringComparison.OrdinalIgnoreCase);

			var selectThese = FindMatchingHoles(testFunc, restrictedSet, visibleOnly);
			return selectThese;
		}

		private List<BaseHole> FindMatchingHolesByEBSInitID(string ebsInitID, bool allowWildcards = false,
		IEnumerable<BaseHole> restrictedSet = null, bool visibleOnly = false, FindHoleMode findType = FindHoleMode.ByEBSInitID) {
			if(ebsInitID != null)
				ebsInitID = ebsInitID.Trim();
			Func<BaseHole, bool> testFunc;
			//Create a regular expression based on the search string, using the following rules:
			//Asterisks (*) are wildcards for any length of any character
			//Question marks (?) are wildcards for any single character
			//alphabetical characters (a-z) must match in a string with alphabetical characters (a-z)
			//numerical characters (0-9) must match in a string with numerical characters (0-9)
			if(allowWildcards && ebsInitID.ContainsAny("@", "%", "*", "?")) {
				Regex rgx = new Regex("^" + String.Join(String.Empty, ebsInitID.Select(x => {
					return x switch {
						'@' => "[a-z]+",
						'%' => "\\d+",
						'*' => ".*?",
						'?' => ".",
						_ => Regex.Escape(x.ToString())
					};
				})) + "$", RegexOptions.IgnoreCase);

				// The public caller does not pass a mode, so the default ByEBSInitID applies and
				// only initiator IDs are searched through this path.
				switch(findType) {
					case FindHoleMode.ByEBSInitID:
						// A hole matches if any one of its IDs matches, since a hole can carry
						// several.
						testFunc = x => GetIkonIDs(x).Any(y => rgx.IsMatch(y));
						break;
					case FindHoleMode.FindWirelessBoosterID:
						testFunc = x => GetBoosterIDs(x).Any(y => rgx.IsMatch(y));
						break;
					case FindHoleMode.FindWirelessDrxID:
						testFunc = x => GetDrxIDs(x).Any(y => rgx.IsMatch(y));
						break;
					default:
						return new List<BaseHole>();
				}
			} else {
				switch(findType) {
					case FindHoleMode.ByEBSInitID:
						testFunc = x => GetIkonIDs(x).Any(y => string.Equals(y, ebsInitID, StringComparison.OrdinalIgnoreCase));
						break;
					case FindHoleMode.FindWirelessBoosterID:
						testFunc = x => GetBoosterIDs(x).Any(y => string.Equals(y, ebsInitID, StringComparison.OrdinalIgnoreCase));
						break;
					case FindHoleMode.FindWirelessDrxID:
						testFunc = x => GetDrxIDs(x).Any(y => string.Equals(y, ebsInitID, StringComparison.OrdinalIgnoreCase));
						break;
					default:
						return new List<BaseHole>();
				}
			}

			var selectThese = FindMatchingHoles(testFunc, restrictedSet, visibleOnly);
			return selectThese;
		}

		private List<BaseHole> FindMatchingHolesByWirelessDrxID(string id, bool allowWildcards = false,
		IEnumerable<BaseHole> restrictedSet = null, bool visibleOnly = false) {
			if(id != null) 
				id = id.Trim();
			Func<BaseHole, bool> testFunc;
			//Create a regular expression based on the search string, using the following rules:
			//Asterisks (*) are wildcards for any length of any character
			//Question marks (?) are wildcards for any single character
			//alphabetical characters (a-z) must match in a string with alphabetical characters (a-z)
			//numerical characters (0-9) must match in a string with numerical characters (0-9)
			if(allowWildcards && id.ContainsAny("@", "%", "*", "?")) {
				Regex rgx = new Regex("^" + String.Join(String.Empty, id.Select(x => {
					return x switch {
						'@' => "[a-z]+",
						'%' => "\\d+",
						'*' => ".*?",
						'?' => ".",
						_ => Regex.Escape(x.ToString())
					};
				})) + "$", RegexOptions.IgnoreCase);

				testFunc = x => GetDrxIDs(x).Any(y => rgx.IsMatch(y));
			} else
				testFunc = x => GetDrxIDs(x).Any(y => string.Equals(y, id, StringComparison.OrdinalIgnoreCase));

			var selectThese = FindMatchingHoles(testFunc, restrictedSet, visibleOnly);
			return selectThese;
		}

		private List<BaseHole> FindMatchingHolesByWirelessBoosterID(string id, bool allowWildcards = false,
		IEnumerable<BaseHole> restrictedSet = null, bool visibleOnly = false) {
			if(id != null)
				id = id.Trim();
			Func<BaseHole, bool> testFunc;
			//Create a regular expression based on the search string, using the following rules:
			//Asterisks (*) are wildcards for any length of any character
			//Question marks (?) are wildcards for any single character
			//alphabetical characters (a-z) must match in a string with alphabetical characters (a-z)
			//numerical characters (0-9) must match in a string with numerical characters (0-9)
			if(allowWildcards && id.ContainsAny("@", "%", "*", "?")) {
				Regex rgx = new Regex("^" + String.Join(String.Empty, id.Select(x => {
					return x switch {
						'@' => "[a-z]+",
						'%' => "\\d+",
						'*' => ".*?",
						'?' => ".",
						_ => Regex.Escape(x.ToString())
					};
				})) + "$", RegexOptions.IgnoreCase);

				testFunc = x => GetBoosterIDs(x).Any(y => rgx.IsMatch(y));
			} else
				testFunc = x => GetBoosterIDs(x).Any(y => string.Equals(y, id, StringComparison.OrdinalIgnoreCase));

			var selectThese = FindMatchingHoles(testFunc, restrictedSet, visibleOnly);
			return selectThese;
		}

		#endregion Static Methods

	}
}
