/*
 * Two test classes and one helper. DocumentTests drives BaseEntityOwner as the tools do: AddPoint
 * adds a point inside an undo transaction, so one Undo removes it again, and DefaultLayer reaches
 * the owner's default layer as a BaseLayer. MeshTests checks EVConnectedMesh on a square made of
 * two triangles. PointExtensions.Coords casts a BaseEntity to PointClass to read its coordinates,
 * and throws InvalidCastException for any other kind of entity.
 */
using System.Linq;
using Galmevo.EVLibrary;
using Galmevo.EVLibrary.Entities;
using Xunit;

namespace Tests.EVLibrary
{
	/// <summary>
	/// The entity owner's rules: adding and deleting through undo transactions, selection, moves,
	/// groups and extents, as the tools drive them.
	/// </summary>
	public class DocumentTests
	{
		/// <summary>
		/// The point is added between BeginTransaction and CommitTransaction and marked for
		/// add-undo, so the add becomes one undo step. The tests show that the new point ends up
		/// selected and the owner dirty.
		/// </summary>
		static PointClass AddPoint(BaseEntityOwner owner, double x, double y, double z)
		{
			PointClass point = new PointClass(new T3DVector(x, y, z), owner.LayerManager.DefaultLayer);
			owner.UndoManager.BeginTransaction("add");
			owner.AddEntity(point, false);
			owner.UndoManager.MarkForAddUndo(point);
			owner.UndoManager.CommitTransaction();
			return point;
		}

		static BaseLayer DefaultLayer(BaseEntityOwner owner) => (BaseLayer)owner.LayerManager.DefaultLayer;

		[Fact]
		public void AddedEntityIsRemovedByUndoAndBackOnRedo()
		{
			BaseEntityOwner owner = new BaseEntityOwner();
			PointClass point = AddPoint(owner, 1, 2, 3);
			Assert.True(owner.Contains(point));
			Assert.True(point.Selected);
			Assert.Contains(point, DefaultLayer(owner).Entities);
			Assert.True(owner.IsDirty);

			Assert.True(owner.UndoManager.Undo());
			Assert.False(owner.Contains(point));
			Assert.Empty(DefaultLayer(owner).Entities);
			Assert.Equal(0, owner.SelectionCount);
			// Undoing the only change clears the dirty flag again.
			Assert.False(owner.IsDirty);

			Assert.True(owner.UndoManager.Redo());
			Assert.True(owner.Contains(point));
			Assert.Contains(point, DefaultLayer(owner).Entities);
		}

		[Fact]
		public void DeleteRemovesTheSelectionInOneUndoStep()
		{
			BaseEntityOwner owner = new BaseEntityOwner();
			PointClass a = AddPoint(owner, 0, 0, 0);
			PointClass b = AddPoint(owner, 1, 0, 0);
			PointClass c = AddPoint(owner, 2, 0, 0);
			// Each AddPoint leaves its point selected, yet Delete is expected to remove only a and
			// c. So SelectRange replaces the selection rather than adding to it.
			owner.SelectRange(new IEntity[] { a, c });

			owner.Delete();
			Assert.Equal(new IEntity[] { b }, owner.Entities().ToArray());
			Assert.Equal(0, owner.SelectionCount);

			// A single Undo brings back both deleted points.
			owner.UndoManager.Undo();
			Assert.Equal(3, owner.Count);
			Assert.True(owner.Contains(a) && owner.Contains(c));
		}

		[Fact]
		public void SelectionRulesFollowVisibilityAndInversion()
		{
			BaseEntityOwner owner = new BaseEntityOwner();
			PointClass a = AddPoint(owner, 0, 0, 0);
			PointClass b = AddPoint(owner, 1, 0, 0);
			Assert.Equal(2, owner.SelectionCount);

			owner.SelectNone();
			owner.PerformSelectEntity(a, true);
			owner.SelectInvert();
			Assert.Equal(new IEntity[] { b }, owner.Selected().ToArray());

			// b was selected before, but SelectAll is expected to leave it unselected once it is
			// UnSelectable.
			b.UnSelectable = true;
			owner.SelectAll();
			Assert.Equal(new IEntity[] { a }, owner.Selected().ToArray());

			// With its layer hidden, a is not selected by SelectAll, and the selection ends empty.
			DefaultLayer(owner).Visible = false;
			owner.SelectAll();
			Assert.Equal(0, owner.SelectionCount);
		}

		[Fact]
		public void MoveOfAGripIsUndoneAndMoveOfTheWholeLineShiftsBothEnds()
		{
			BaseEntityOwner owner = new BaseEntityOwner();
			SimpleLineClass line = new SimpleLineClass(new T3DVector(0, 0, 0), new T3DVector(10, 0, 0), owner.LayerManager.DefaultLayer);
			owner.AddEntity(line);

			owner.UndoManager.BeginTransaction("stretch");
			line.Move(new T3DVector(0, 5, 0), 1);
			owner.UndoManager.CommitTransaction();
			Assert.Equal(5, line.EndCoords.Y);
			Assert.Equal(0, line.StartCoords.Y);

			owner.UndoManager.Undo();
			Assert.Equal(0, line.EndCoords.Y);

			owner.UndoManager.BeginTransaction("move");
			line.Move(new T3DVector(1, 1, 1), -1);
			owner.UndoManager.CommitTransaction();
			Assert.Equal(1, line.StartCoords.X);
			Assert.Equal(11, line.EndCoords.X);
		}

		[Fact]
		public void GroupTakesTheSelectionOutOfTheOwnerAndUngroupGivesItBack()
		{
			BaseEntityOwner owner = new BaseEntityOwner();
			PointClass a = AddPoint(owner, 0, 0, 0);
			PointClass b = AddPoint(owner, 5, 5, 0);
			owner.SelectAll();

			owner.Group();
			BaseGroupEntity group = Assert.IsType<BaseGroupEntity>(owner.Entities().Single());
			Assert.Equal(new BaseEntity[] { a, b }, group.SubEntities.OrderBy(x => x.Coords().X).ToArray());
			Assert.Same(group, a.Group);

			owner.UndoManager.BeginTransaction("move");
			// Moving the group by −1 moves its members, so b's X goes from 5 to 6.
			group.Move(new T3DVector(1, 0, 0), -1);
			owner.UndoManager.CommitTransaction();
			Assert.Equal(6, b.Coords.X);

			owner.SelectRange(new IEntity[] { group });
			owner.UnGroup();
			Assert.Equal(2, owner.Count);
			Assert.Null(a.Group);
			Assert.False(owner.Contains(group));

			// The first Undo reverses UnGroup. The next two reverse the move and then the
			// grouping, which leaves the two points back in the owner. The undo steps from the
			// AddPoint calls are still below these on the stack.
			owner.UndoManager.Undo();
			Assert.True(owner.Contains(group));
			Assert.False(owner.Contains(a));

			owner.UndoManager.Undo();
			owner.UndoManager.Undo();
			Assert.Equal(2, owner.Count);
			Assert.True(owner.Contains(a) && owner.Contains(b));
		}

		[Fact]
		public void ExtentsCoverEveryVertexAndTheWholeArc()
		{
			PolylineClass polyline = new PolylineClass(PolylineClassType.Polygon);
			polyline.CoordsList.AddRange(new[] { new T3DVector(-1, 2, 0), new T3DVector(4, -3, 1), new T3DVector(0, 0, 7) });
			T3DRectPrism box = new T3DRectPrism();
			// The box spans every vertex: x from −1 to 4, y down to −3, z up to 7.
			polyline.GetExtents(box);
			Assert.Equal(-1, box.MinX);
			Assert.Equal(4, box.MaxX);
			Assert.Equal(-3, box.MinY);
			Assert.Equal(7, box.MaxZ);

			// For a circle of radius 2 about (10,10) with its normal along Z, the box spans 8 to
			// 12, so it covers the whole arc and not just the centre.
			CircleClass circle = new CircleClass(new T3DVector(10, 10, 0), T3DVector.ZUnitVector, 2, null);
			box = new T3DRectPrism();
			circle.GetExtents(box);
			Assert.Equal(8, box.MinX, 6);
			Assert.Equal(12, box.MaxY, 6);
		}
	}

	public class MeshTests
	{
		static EVConnectedMesh Square()
		{
			// The square is split along its diagonal from vertex 0 to vertex 2.
			var vertices = new System.Collections.Generic.List<T3DVector> { new T3DVector(0, 0, 0), new T3DVector(10, 0, 0), new T3DVector(10, 10, 0), new T3DVector(0, 10, 0) };
			var faces = new System.Collections.Generic.List<EVMeshTriRef> { new EVMeshTriRef(0, 1, 2), new EVMeshTriRef(0, 2, 3) };
			return new EVConnectedMesh(vertices, faces, false);
		}

		[Fact]
		public void MeshBoundaryNeighboursAndPlaneCut()
		{
			EVConnectedMesh mesh = Square();
			Assert.Equal(4, mesh.GetBoundary().Count);

			// Face 0 (0,1,2) has edges 0–1 and 1–2 on the square's border, which give −1. The edge
			// 2–0 is the diagonal shared with face 1.
			mesh.GetEdges(0, out int a1, out int a2, out int a3);
			Assert.Equal(new[] { -1, -1, 1 }, new[] { a1, a2, a3 });

			// The plane x = 5 crosses both triangles.
			var cut = mesh.GetPlaneIntercept(new Galmevo.EVLibrary.Classes.SimplePlane(T3DVector.XUnitVector, new T3DVector(5, 0, 0)));
			Assert.Equal(2, cut.Count);
			Assert.All(cut, seg => { Assert.Equal(5, seg.Start.X, 9); Assert.Equal(5, seg.End.X, 9); });
		}
	}

	static class PointExtensions
	{
		/// <summary>
		/// Group members are reached as BaseEntity, so this casts them back to points.
		/// </summary>
		public static T3DVector Coords(this BaseEntity entity) => ((PointClass)entity).Coords;
	}
}
