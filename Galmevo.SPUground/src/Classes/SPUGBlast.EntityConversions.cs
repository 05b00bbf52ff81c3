/*
 * Runs undoable edits on a blast's entities: emptying holes, selecting holes that pass a test, and
 * converting selected geometry between points, point groups, polylines, polygons, circles,
 * composite polylines, holes and dummy connection points. Most operations first copy the matching
 * selected entities into a list, then open an UndoManager transaction. They add replacements
 * through AddEntity with MarkForAddUndo, remove the originals, and commit, or abort when nothing
 * new was made. Originals are often removed by reselecting them and calling Delete(true), so
 * SelectNone is called around that step to keep other entities out of the deletion. Holes are
 * reached through _Nodes, other entities through Selected().
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Galmevo.CommonDesign;
using Galmevo.EVLibrary;
using Galmevo.EVLibrary.Entities;
using C5;
using System.Xml;
using DevExpress.Utils;
using DevExpress.XtraBars;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using Galmevo.SPUground.Properties;
using Galmevo.SPUground.Entities;
using OpenTK;
using QuateLio;
using Galmevo.WinForms;
using Galmevo.RMLibrary;
using Calnoza.WinForms;

namespace Galmevo.SPUground.Classes
{
    /// <summary>
    /// Represents a blast (which is equivalent to a design) within the
    /// Survey Blast (Player) system.
    /// </summary>
    public partial class SPUGBlast : BaseEntityOwner, INodeOwner, IHoleOwner, IScalePrint, IResourceOwner, IBlastContext, IBaseBlastContext, IHoleVisibilityOwner, IModuleAppSettings, System.Xml.Serialization.IXmlSerializable, Galmevo.SPReporting.IReportDataGenerator, Galmevo.SPUground.Entities.IUGGroupOwner, IRingOwner
    {
        #region Extra editing stuff

        /// <summary>
        /// Empties every hole when allHoles is true, otherwise only selected holes; force is handed
        /// to each hole's EmptyHole call. The EBS logging check can cancel the whole operation
        /// before any undo transaction is opened.
        /// </summary>
        public void EmptyHoles(bool allHoles, bool force)
        {
            // This set is only given to the logging check; the loop below walks _Nodes again and
            // repeats the same hole and selection test.
            IEnumerable<BaseNode> SelectedNodes = allHoles? _Nodes : _Nodes.Where(n => n.Selected);

            //check if will really empty using logging interface
            if (!ContinueAfterEBSLoggingCheck(SelectedNodes))
                return;

            UndoManager.BeginTransaction(strResources.stEmptyHoles);
            foreach (BaseNode node in _Nodes)
            {
                // Nodes that are not BaseHole, such as connection points, are skipped even when
                // selected.
                if (node is BaseHole && (allHoles || node.Selected))
                {
                    BaseHole h = node as BaseHole;
                    // ignore already emptied holes
                    if (h.HoleState != HoleStateType.Empty)
                    {
                        // Already empty holes never reach this point, so they are not recorded for
                        // undo. The edit mark must come before EmptyHole so that undo restores the
                        // charged state.
                        UndoManager.MarkForEditUndo(node);
                        h.EmptyHole(true, force);

                        // In-hole timing is recalculated after emptying because the hole's
                        // charges, and the timing that depends on them, have changed.
                        h.CalcInholeTiming();
                        h.InvalidateDisplay();
                    }
                }
            }

            // The transaction is committed even when every hole was already empty and nothing was
            // changed.
            UndoManager.CommitTransaction();

            // Both hole data and timing are invalidated for the whole blast, not only for the
            // holes that changed.
            Invalidate(SPInvalidationSet.INVLD_HOLEDATA);
            Invalidate(SPInvalidationSet.INVLD_TIMING);
            IsDirty = true;
        }

        /// <summary>
        /// Replaces the current selection with the empty holes and returns how many were found. A
        /// result of 0 leaves nothing selected.
        /// </summary>
        public int FindAllEmptyHoles(bool visibleOnly = false)
        {
            SelectNone();
            List<BaseHole> hs = FindEmptyHoles(visibleOnly: visibleOnly);
            SelectRange(hs, true);
            return hs.Count;
        }

        /// <summary>
        /// Same select-and-count pattern as FindAllEmptyHoles, using FindHolesWithChargingData as
        /// the test.
        /// </summary>
        public int FindAllHolesWithChargingData(bool visibleOnly = false)
        {
            SelectNone();
            List<BaseHole> hs = FindHolesWithChargingData(visibleOnly: visibleOnly);
            SelectRange(hs, true);
            return hs.Count;
        }
        

        
        /// <summary>
        /// Same select-and-count pattern, using the misfire test; the previous selection is always
        /// cleared first.
        /// </summary>
        public int FindAllMisfiredHoles(bool visibleOnly = false)
        {
            SelectNone();
            var matchingHoles = FindMisfiredHoles(visibleOnly: visibleOnly);
            SelectRange(matchingHoles, true);
            return matchingHoles.Count;
        }

        /// <summary>
        /// Same select-and-count pattern, using the unprogrammed EBS initiation test below.
        /// </summary>
        public int FindAllHolesWithUnprogrammedEBSInits(bool visibleOnly = false)
        {
            SelectNone();
            var matchingHoles = FindHolesWithUnprogrammedEBSInits(visibleOnly: visibleOnly);
            SelectRange(matchingHoles, true);
            return matchingHoles.Count;
        }

        private List<BaseHole> FindHolesWithUnprogrammedEBSInits(IEnumerable<BaseHole> restrictedSet = null, bool visibleOnly = false)
        {
            // A hole matches when at least one of its init points is flagged EBS and still has
            // ProgramTime equal to ISResource.EBS_UNDEF_TIME. restrictedSet and visibleOnly are
            // passed straight on to FindMatchingHoles.
            var matchingHoles = FindMatchingHoles(x => x.InitPoints.Where(y => y.EBS).Where(y => y.InitPt.ProgramTime == ISResource.EBS_UNDEF_TIME).Any(), restrictedSet, visibleOnly);
            return matchingHoles;
        }

        /// <summary>
        /// Creates a PointClass on the source entity's layer for each selected single-coordinate
        /// entity, and one point per vertex for each coordinate-list entity. ICoordinate is tested
        /// first, so an entity that implements both interfaces yields a single point.
        /// </summary>
        public void ConvertToPoints(bool deleteOld)
        {
            if (SelectionCount == 0)
            {
                XtraMessageBox.Show(strResources.stNoneSelected);
                return;
            }
            List<BaseEntity> newEntities = new List<BaseEntity>();

            UndoManager.BeginTransaction(strResources.stUngroupEntities);

            List<BaseEntity> selectedList = new List<BaseEntity>();
            List<BaseEntity> convertedList = new List<BaseEntity>();

            // The selection is copied before any entity is added, so the loop below works on a
            // fixed list.
            foreach (BaseEntity bse in Selected())
            {
                selectedList.Add(bse);
            }

            foreach (BaseEntity bse in selectedList)
            {                
                // handle single points

                if (bse is ICoordinate)
                {
                    convertedList.Add(bse);

                    // get vector from point and create new point
                    PointClass point = new PointClass((bse as ICoordinate).Coords, bse.Layer);
                    AddEntity(point, false);
                    point.InvalidateDisplay();
                    newEntities.Add(point);
                    UndoManager.MarkForAddUndo(point);
                }
                // handle many polyline points
                else if (bse is ICoordinateList)
                {
                    convertedList.Add(bse);
                    // Example: a selected polyline with 4 vertices adds 4 new points, each
                    // recorded for undo on its own.
                    foreach (T3DVector p in (bse as ICoordinateList).CoordsList)
                    {

                        PointClass point = new PointClass(p, bse.Layer);
                        AddEntity(point, false);
                        point.InvalidateDisplay();
                        newEntities.Add(point);
                        UndoManager.MarkForAddUndo(point);
                    }
                }
            }

            // Clearing the selection here means that the Delete(true) below removes only the
            // converted originals, which are reselected just before it.
            SelectNone();

            // remove old ones if requested
            if (deleteOld && convertedList.Count > 0)
            {
                foreach (IEntity s in convertedList)
                {
                    s.Selected = true;
                }
                Delete(true);
            }

            SelectNone();

            // The commit depends on new points having been made. Otherwise the transaction is
            // aborted; this happens, for example, when the selection held no coordinate entities.
            if (newEntities.Count > 0)
            {
                UndoManager.CommitTransaction();
                // The new points become the selection only after the commit.
                foreach (IEntity s in newEntities)
                {
                    s.Selected = true;
                }
            }
            else
            {
                UndoManager.AbortTransaction();
            }
        }



        /// <summary>
        /// Merges the coordinates of all selected coordinate entities, in Selected() order, into
        /// one point-type polyline. Unlike ConvertToPoints, ICoordinateList is tested before
        /// ICoordinate here.
        /// </summary>
        public void GroupPoints(bool deleteOld)
        {
            if (SelectionCount == 0)
            {
                XtraMessageBox.Show(strResources.stNoneSelected);
                return;
            }

            UndoManager.BeginTransaction(strResources.stGroupEntities);

            bool gotOne = false;

            List<BaseEntity> oldEntities = new List<BaseEntity>();

            PolylineClass l = new PolylineClass(PolylineClassType.Point);

            bool IsFirstPoint = true;

            // The layer is taken from the first selected entity, even when that entity holds no
            // coordinates and contributes nothing.
            foreach (BaseEntity bse in Selected())
            {
                if (IsFirstPoint)
                {
                    l.Layer = bse.Layer;
                    IsFirstPoint = false;
                }

                // handle many polyline points
                if (bse is ICoordinateList)
                {
                    oldEntities.Add(bse);
                    foreach (T3DVector p in (bse as ICoordinateList).CoordsList)
                    {
                        // Each vertex is copied into a new T3DVector, so the grouped polyline does
                        // not share vector objects with originals that may be deleted below.
                        T3DVector point = new T3DVector(p);
                        l.CoordsList.Add(point);
                        gotOne = true;
                    }
                }
                // handle single points
                else if (bse is ICoordinate)
                {
                    oldEntities.Add(bse);
                    T3DVector point = new T3DVector((bse as ICoordinate).Coords);
                    l.CoordsList.Add(point);
                    gotOne = true;
                }
            }
            SelectNone();

            if (deleteOld && oldEntities.Count > 0)
            {
                foreach (IEntity s in oldEntities)
                {
                    s.Selected = true;
                }
                Delete(true);
            }

            SelectNone();

            // gotOne is true only if at least one coordinate was collected. Example: a selection
            // holding only holes that are not coordinate entities aborts the transaction and adds
            // nothing.
            if (gotOne)
            {
                AddEntity(l, false);
                l.InvalidateDisplay();
                l.Selected = true;
                UndoManager.MarkForAddUndo(l);
                UndoManager.CommitTransaction();
            }
            else
            {
                UndoManager.AbortTransaction();
            }
        }

        /// <summary>
        /// Makes a polyline out of selected lines/points
        /// </summary>
        /// <param name="lineType">Type of line to be created</param>
        public void FormPolyline(PolylineClassType lineType, bool deleteOld)
        {
            // Joins selected lines and points into one polyline of lineType. It starts from the
            // first line and then, again and again, attaches the remaining piece whose end lies
            // nearest to either end of the growing line, reversing that piece when needed.
            List<BaseEntity> linesToBeFormed = new List<BaseEntity>();
            List<BaseEntity> pointsToBeFormed = new List<BaseEntity>();

            foreach (BaseEntity bse in Selected())
            {
                // handle many polyline points
                if (bse is ICoordinateList)
                {
                    linesToBeFormed.Add(bse);
                }
                else if (bse is ICoordinate)
                {
                    pointsToBeFormed.Add(bse);
                }
            }

            PolylineClass joinedPoints = null;  //this is to keep points in order in joined polyline

            if (pointsToBeFormed.Count > 0)
            {
                // Selected points are first collected into a temporary point polyline in selection
                // order. It is then treated as one more line and, being added last, is the last
                // piece in the list.
                joinedPoints = new PolylineClass(PolylineClassType.Point);
                foreach (BaseEntity bse in pointsToBeFormed)
                {
                    joinedPoints.CoordsList.Add(new T3DVector((bse as ICoordinate).Coords));
                }
                linesToBeFormed.Add(joinedPoints); //put joined points in like a poly line
            }
            if (linesToBeFormed.Count == 0)
            {
                // This return happens before any transaction is opened, so nothing needs to be
                // aborted.
                XtraMessageBox.Show(strResources.stNoneSelected);
                return;
            }

            UndoManager.BeginTransaction(strResources.stGroupEntities);

            //delete any points
            foreach (BaseEntity bse in pointsToBeFormed)
            {
                // Source points are deleted inside the transaction; their coordinates are already
                // copied into joinedPoints.
                bse.Delete();
            }

            //create new polyline
            PolylineClass newLine = new PolylineClass(lineType, linesToBeFormed[linesToBeFormed.Count - 1].Layer);
            // The layer comes from the last piece in the list. When points were selected, that
            // piece is joinedPoints, which was built without a layer argument; a null layer falls
            // back to the default layer.
            if (newLine.Layer == null)
            {
                newLine.Layer = LayerManager.DefaultLayer;
            }
            //  joint of first polyline
            BaseEntity next = linesToBeFormed[0];
            // The first piece seeds the new line with copies of its vertices, in their own order.
            for (int j = 0; j < (next as ICoordinateList).CoordsList.Count; j++)
            {
                newLine.CoordsList.Add(new T3DVector((next as ICoordinateList).CoordsList[j]));
            }
            // joinedPoints was never added as an entity, so only real source lines are deleted.
            if (next != joinedPoints)
            {
                next.Delete();
            }
            linesToBeFormed.RemoveAt(0);

            // Each pass attaches exactly one remaining piece and removes it from the list, so the
            // loop ends after as many passes as there are pieces left.
            while (linesToBeFormed.Count > 0)
            {
                List<T3DVector> newpts;
                int bestindex = 0;
                // 1e308 serves as a starting distance that any real distance will be smaller than.
                double bestdistance = 1e308;
                int startPick = 0;
                int end = 0;

                //  find closest
                for (int j = 0; j < linesToBeFormed.Count; j++)
                {
                    // Every piece is tried at four end pairings. startPick records which end of
                    // the piece touches the line, and end is the insertion index: 0 prepends,
                    // CoordsList.Count appends. The comparison is strict, so on equal distances
                    // the earlier pairing and the earlier piece are kept.
                    next = linesToBeFormed[j];
                    newpts = (next as ICoordinateList).CoordsList;

                    // Pieces with no vertices are never chosen over others. If all remaining
                    // pieces are empty, bestindex stays 0 and that piece is removed with nothing
                    // inserted.
                    if (newpts.Count != 0)
                    {
                        // pick start from start
                        double d0 = newLine.CoordsList[0].MagnOfDifference(newpts[0]);
                        if (d0 < bestdistance)
                        {
                            bestdistance = d0;
                            bestindex = j;
                            startPick = 0;
                            end = 0;
                        }

                        // pick start from end
                        double d1 = newLine.CoordsList[0].MagnOfDifference(newpts[newpts.Count - 1]);
                        if (d1 < bestdistance)
                        {
                            bestdistance = d1;
                            bestindex = j;
                            startPick = newpts.Count - 1;
                            end = 0;
                        }

                        // end from end
                        double d2 = newLine.CoordsList[newLine.CoordsList.Count - 1].MagnOfDifference(newpts[newpts.Count - 1]);
                        if (d2 < bestdistance)
                        {
                            bestdistance = d2;
                            bestindex = j;
                            startPick = newpts.Count - 1;
                            end = newLine.CoordsList.Count;
                        }

                        // end from start
                        double d3 = newLine.CoordsList[newLine.CoordsList.Count - 1].MagnOfDifference(newpts[0]);
                        if (d3 < bestdistance)
                        {
                            bestdistance = d3;
                            bestindex = j;
                            startPick = 0;
                            end = newLine.CoordsList.Count;
                        }
                    }
                }

                next = linesToBeFormed[bestindex];
                // get point list
                newpts = (next as ICoordinateList).CoordsList;

                // fix points if necessary
                if (((startPick != 0) ^ (end == 0)) == true)
                {
                    // Inserting one vertex after another at a fixed index reverses their order, so
                    // this forward loop adds the piece reversed and the loop below adds it in
                    // order. Example: line [A,B] and piece [C,D] nearest by B to C gives startPick
                    // 0 and end 2, so the test is false and the reverse loop yields [A,B,C,D].
                    // With D nearest to A, startPick is 1 and end is 0, which also gives
                    // [C,D,A,B].
                    for (int i = 0; i < newpts.Count; i++)
                    {
                        newLine.CoordsList.Insert(end, new T3DVector(newpts[i]));
                    }
                }

                else
                {
                    for (int i = newpts.Count - 1; i >= 0; i--)
                    {
                        newLine.CoordsList.Insert(end, new T3DVector(newpts[i]));
                    }
                }

                // delete side polyline from entity base and remove from list
                if (linesToBeFormed[bestindex] != joinedPoints)
                {
                    // As with the first piece, the temporary joinedPoints is only taken out of the
                    // list and never deleted as an entity.
                    linesToBeFormed[bestindex].Delete(); 
                }
                linesToBeFormed.RemoveAt(bestindex);
            }

            // polygon needs 3 points
            if (newLine.CoordsList.Count < 3)
            {
                // A polygon with fewer than 3 vertices is downgraded to a line. Because the check
                // below runs second, a single vertex ends up as a point; for example, 2 vertices
                // requested as a polygon become a line.
                newLine.PolylineType = PolylineClassType.Line;
            }

            // line needs two
            if (newLine.CoordsList.Count < 2)
            {
                // A result with 0 or 1 vertices becomes a point-type polyline.
                newLine.PolylineType = PolylineClassType.Point;
            }

            // The new line is added only after all sources have been deleted, and then it is left
            // as the only selected entity.
            AddEntity(newLine, false);
            newLine.InvalidateDisplay();
            SelectNone();
            newLine.Selected = true;
            UndoManager.MarkForAddUndo(newLine);

            UndoManager.CommitTransaction();
        }

        /// <summary>
        /// Converts any selected circles into polygons
        /// </summary>
        /// <param name="deleteOld">True if to delete the circle</param>
        public void ConvertCirclesToPolygons(bool deleteOld)
        {
            // Polylines are layered
            ILayer Layer = LayerManager.LayerByID(20);

            // The new polygons go onto the layer with ID 20, whatever layer each circle was on,
            // and that layer is made visible at the end.
            List<CircleClass> circleList = new List<CircleClass>();

            foreach (BaseEntity bse in Selected())
            {
                if (bse is CircleClass)
                {
                    circleList.Add(bse as CircleClass);
                }
            }

            if (circleList.Count == 0)
            {
                XtraMessageBox.Show(strResources.stNoneSelected);
                return;
            }
            List<BaseEntity> oldEntities = new List<BaseEntity>();
            List<PolylineClass> newPolygons = new List<PolylineClass>();
            UndoManager.BeginTransaction(strResources.stConvertCircles);

            foreach (CircleClass c in circleList)
            {
                oldEntities.Add(c);

                PolylineClass p = new PolylineClass(PolylineClassType.Polygon, Layer);

                // The polygon gets a copy of each vertex in the circle's CoordsList, so it has
                // exactly as many vertices as that list.
                foreach (T3DVector tp in c.CoordsList)
                {
                    p.CoordsList.Add(new T3DVector(tp));
                }
                AddEntity(p, false);
                UndoManager.MarkForAddUndo(p);
                // New polygons are deselected so the Delete(true) below removes only the circles.
                p.Selected = false;
                p.InvalidateDisplay();
                newPolygons.Add(p);
            }

            SelectNone();

            if (deleteOld && oldEntities.Count > 0)
            {
                foreach (IEntity s in oldEntities)
                {
                    s.Selected = true;
                }
                Delete(true);
            }
            SelectNone();
            Layer.Visible = true;

            // The polygons are selected only after the commit, replacing the circles in the
            // selection.
            UndoManager.CommitTransaction();

            foreach (PolylineClass p in newPolygons)
            {
                p.Selected = true;
            }
        }

        /// <summary>
        /// Replaces the selected holes with the points selected
        /// </summary>
        public void MoveSelectedHolesToPoints()
        {
            // The transaction is opened before checking for points, so the no-points case must
            // abort it before it shows its message.
            UndoManager.BeginTransaction(strResources.stUndoMoveHoles);

            List<PointClass> pointlist = new List<PointClass>();
            foreach (BaseEntity bse in Selected())
            {
                if (bse is PointClass)
                {
                    pointlist.Add(bse as PointClass);
                }
            }
            if (pointlist.Count == 0)
            {
                UndoManager.AbortTransaction();
                XtraMessageBox.Show(strResources.stErrNoPointsToMove);
                return;
            }
            // Each selected hole, taken in _Nodes order, is moved to the nearest remaining
            // selected point by 3D distance. That point is then removed, so each point is used at
            // most once. Example: with 3 selected holes and 2 points, the third hole in _Nodes
            // order stays where it is.
            foreach (BaseNode node in _Nodes)
            {
                if (node.Selected && node is BaseHole)
                {
                    PointClass closestpoint = pointlist[0];
                    double closestdistance = T3DVector.Distance3D(pointlist[0].Coords, node.Coords);
                    for (int i = 1; i < pointlist.Count; i++)
                    {
                        double newdist = T3DVector.Distance3D(pointlist[i].Coords, node.Coords);
                        // The comparison is strict, so when two points are equally near, the one
                        // earlier in the list is kept.
                        if (newdist < closestdistance)
                        {
                            closestdistance = newdist;
                            closestpoint = pointlist[i];
                        }
                    }
                    UndoManager.MarkForEditUndo(node);
                    // AssignData overwrites the hole's collar in place after the undo mark.
                    // DrillHole then rebuilds the hole from the new collar, and AfterMove runs the
                    // move follow-up.
                    node.Coords.AssignData(closestpoint.Coords);
                    (node as BaseHole).DrillHole();
                    node.AfterMove();
                    pointlist.Remove(closestpoint);
                    if (pointlist.Count == 0)
                    {
                        break;
                    }
                }
            }
            UndoManager.CommitTransaction();
        }

        /// <summary>
        /// Converts holes into polylines
        /// </summary>
        public void ConvertSelectedHolesToPolylines()
        {
            UndoManager.BeginTransaction(strResources.stUndoConvertToPolylines);
            // Only selected SPUGHole nodes are converted. Each gives a two-point line from collar
            // to toe on the default layer, and the holes themselves are kept. With none selected,
            // an empty transaction is committed.
            foreach (SPUGHole node in this._Nodes.OfType<SPUGHole>().Where(x => x.Selected))
            {
                PolylineClass p = new PolylineClass(PolylineClassType.Line, LayerManager.DefaultLayer);
                p.CoordsList.AddRange(new T3DVector[] { new T3DVector(node.Coords), new T3DVector(node.ToePt) });
                AddEntity(p, false);
                UndoManager.MarkForAddUndo(p);
            }
            UndoManager.CommitTransaction();
        }

        /// <summary>
        /// Converts all the selected items to dummy holes
        /// </summary>
        public int ConvertToDummy()
        {
            // Replaces each selected hole with an SPConnectionPoint at the same collar and moves
            // the hole's ties and leadin onto it. It returns the number of holes replaced, or 0
            // after showing a message when nothing suitable is selected.
            int changecount = 0;

            if (SelectionCount == 0)
            {
                XtraMessageBox.Show(strResources.stNoneSelected);
                return 0;
            }

            List<BaseHole> bhList = new List<BaseHole>();
            foreach (BaseEntity bse in Selected())
            {
                if (bse is BaseHole)
                {
                    bhList.Add(bse as BaseHole);
                }
            }

            if (bhList.Count == 0)
            {
                XtraMessageBox.Show(strResources.stNoneSelected);
                return 0;
            }

            // The selection is cleared before the dummies are made, so only the new connection
            // points end up selected.
            SelectNone();

            UndoManager.BeginTransaction(strResources.stConvertToDummy);

            foreach (BaseHole bh in bhList)
            {
                SPConnectionPoint cp = new SPConnectionPoint();
                cp.Coords.AssignData(bh.Coords);          // Overlay of old and new hole
                // Dummies are placed on the layer with ID 2, and they take over the hole's place
                // in its row when it has one.
                cp.Layer = LayerManager.LayerByID(2);
                AddEntity(cp, false);
                UndoManager.MarkForAddUndo(cp);
                cp.InvalidateDisplay();
                cp.Selected = true;
                if (bh.Row != null)
                {
                    cp.SetPlaceInRow(bh.Row, bh.RowIndex);
                }

                // Move ties and leadins the old hole owns to the dummy hole
                while (bh.ForwardTies.Count > 0)
                {
                    // The last tie is cloned and the original deleted, so the loop only ends if
                    // t.Delete() takes the tie out of bh.ForwardTies. Ties of type
                    // InholeCrossBased are dropped; any other tie is re-created starting from the
                    // dummy.
                    BaseTie t = bh.ForwardTies[bh.ForwardTies.Count - 1];
                    SPTie st = (SPTie)t.Clone();
                    t.Delete();
                    if (st.TieType != BaseTie.InholeTieType.InholeCrossBased)
                    {
                        st.Node1 = cp;
                        st.Link();
                        AddEntity(st, false);
                        UndoManager.MarkForAddUndo(st);
                        st.UpdatePosition();
                        st.InvalidateDisplay();
                    }
                }
                while (bh.BackwardTies.Count > 0)
                {
                    BaseTie t = bh.BackwardTies[bh.BackwardTies.Count - 1];
                    SPTie st = (SPTie)t.Clone();
                    t.Delete();
                    // Backward ties are handled the same way, with the dummy set as Node2. Ties of
                    // type InholeReverseCrossBased are dropped rather than re-created.
                    if (st.TieType != BaseTie.InholeTieType.InholeReverseCrossBased)
                    {
                        st.Node2 = cp;
                        st.Link();
                        AddEntity(st, false);
                        UndoManager.MarkForAddUndo(st);
                        st.UpdatePosition();
                        st.InvalidateDisplay();
                    }
                }
                if (bh.Leadin != null)
                {
                    // A clone of the leadin is attached to the dummy, and the hole is then
                    // deleted.
                    BaseLeadin l = (BaseLeadin)bh.Leadin.Clone();
                    l.Node = cp;
                    l.Link();
                    AddEntity(l, false);
                    UndoManager.MarkForAddUndo(l);
                    l.InvalidateDisplay();
                }

                bh.Delete();

                changecount++;
            }

            if (changecount > 0)
            {
                UndoManager.CommitTransaction();
            }
            else
            {
                UndoManager.AbortTransaction();
            }
            return changecount;
        }

        /// <summary>
        /// Changes selected polygons to lines in place, without creating entities, and each one is
        /// marked for edit undo first. If no polygons are selected, nothing happens and no message
        /// is shown.
        /// </summary>
        public void ConvertPolygonsToPolylines()
        {
            List<PolylineClass> PolygonList = new List<PolylineClass>();

            foreach (BaseEntity bse in Selected())
            {
                if (bse is PolylineClass && (bse as PolylineClass).PolylineType == PolylineClassType.Polygon)
                {
                    PolygonList.Add(bse as PolylineClass);
                }
            }

            if (PolygonList.Count > 0)
            {
                UndoManager.BeginTransaction(strResources.stUndoConvertToPolylines);

                foreach (PolylineClass p in PolygonList)
                {
                    UndoManager.MarkForEditUndo(p);
                    p.PolylineType = PolylineClassType.Line;
                    p.Invalidate(UndoOperation.UndoOperationType.Edit);
                }

                UndoManager.CommitTransaction();
            }
        }

        /// <summary>
        /// The reverse of ConvertPolygonsToPolylines: only line-type polylines are changed, and
        /// each becomes a polygon in place.
        /// </summary>
        public void ConvertPolylinesToPolygons()
        {
            List<PolylineClass> PolylineList = new List<PolylineClass>();

            foreach (BaseEntity bse in Selected())
            {
                if (bse is PolylineClass && (bse as PolylineClass).PolylineType == PolylineClassType.Line)
                {
                    PolylineList.Add(bse as PolylineClass);
                }
            }

            if (PolylineList.Count > 0)
            {
                UndoManager.BeginTransaction(strResources.stUndoConvertToPolygons);

                foreach (PolylineClass p in PolylineList)
                {
                    UndoManager.MarkForEditUndo(p);
                    p.PolylineType = PolylineClassType.Polygon;
                    p.Invalidate(UndoOperation.UndoOperationType.Edit);
                }

                UndoManager.CommitTransaction();
            }
        }

        /// <summary>
        /// Convert any selected composite polylines to individual polylines
        /// </summary>
        public void ConvertCompositeToPolylines()
        {
            //decompose composite polylines into constituent polylines
            List<CompositePolyline> cplist = Selected().OfType<CompositePolyline>().ToList();
            // The method returns before any transaction is opened when no composite polyline is
            // selected.
            if (cplist.Count == 0)
                return;
            UndoManager.BeginTransaction(strResources.stUndoConvertCompositeToPolylines);
            foreach (CompositePolyline c in cplist)
            {
                foreach (EVPolyline pline in c.Lines)
                {
                    // Each constituent EVPolyline becomes its own PolylineClass on the composite's
                    // layer.
                    PolylineClass pc = new PolylineClass(c.Layer, pline);
                    AddEntity(pc, false);
                    UndoManager.MarkForAddUndo(pc);
                }
            }
            // The composites are already part of the selection; Delete(true) then removes the
            // current selection inside the same transaction.
            SelectRange(cplist, true);
            Delete(true);
            UndoManager.CommitTransaction();
        }


        #endregion
    }
}
