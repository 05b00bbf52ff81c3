/*
 * Drives an EVOpenGLControl filling a 400 × 300 form, attached as a view of a BaseEntityOwner, and
 * checks what it renders and how it picks. Each test shows and pumps the form first, then adds
 * entities, invalidates and refreshes the owner, zooms all and pumps again before reading the
 * screen bitmap or picking. Screen points come from WorldToScreen, so the checks do not depend on
 * the zoom chosen. The tests share the xUnit collection "WinForms", so they do not run in parallel
 * with the others in it.
 */
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Galmevo.EVLibrary;
using Galmevo.EVLibrary.Entities;
using Xunit;

namespace Tests.EVLibrary
{
	/// <summary>
	/// The 3D view as a window shows it: entities drawn from their owner, zoom all and picking
	/// the object under the mouse.
	/// </summary>
	[Collection("WinForms")]
	public class ViewTests
	{
		/// <summary>
		/// Five rounds of DoEvents with 20 ms sleeps, about 100 ms, let paint and resize messages
		/// run before pixels are read.
		/// </summary>
		static void Pump()
		{
			for (int i = 0; i < 5; i++)
			{
				Application.DoEvents();
				System.Threading.Thread.Sleep(20);
			}
		}

		/// <summary>
		/// Counts pixels with brightness below 0.3 in the rectangle from..to, both ends inclusive.
		/// from must be the top-left corner; otherwise the loops never run and the count is 0.
		/// </summary>
		static int Dark(Bitmap screen, Point from, Point to)
		{
			int count = 0;
			for (int x = from.X; x <= to.X; x++)
				for (int y = from.Y; y <= to.Y; y++)
					if (screen.GetPixel(x, y).GetBrightness() < 0.3f)
						count++;
			return count;
		}

		[Fact]
		public void ViewDrawsItsEntitiesTextAndGridZoomsToAllAndPicksTheEntityUnderTheMouse()
		{
			BaseEntityOwner owner = new BaseEntityOwner();
			using (Form form = new Form { ClientSize = new Size(400, 300) })
			{
				EVOpenGLControl view = new EVOpenGLControl { Dock = DockStyle.Fill };
				form.Controls.Add(view);
				owner.AttachView(view);
				// The form is shown and pumped before any entity is added, so the control is on
				// screen and sized first.
				form.Show();
				Pump();

				PolylineClass line = new PolylineClass(PolylineClassType.Polyline, owner.LayerManager.DefaultLayer);
				line.CoordsList.AddRange(new[] { new T3DVector(1000, 2000, 50), new T3DVector(1100, 2050, 50) });
				owner.AddEntity(line);
				PointClass point = new PointClass(new T3DVector(1020, 2040, 50), owner.LayerManager.DefaultLayer);
				owner.AddEntity(point);
				owner.AddEntity(new TextClass(new T3DVector(1060, 2000, 50), owner.LayerManager.DefaultLayer) { Text = "WWW", TextSize = 8 });
				owner.SelectNone();
				// Invalidate and RefreshViews rebuild the view's objects from the owner, and
				// ZoomAll then fits the view to their extents.
				owner.Invalidate(SPInvalidationSet.INVLD_ALL);
				owner.RefreshViews();
				view.ZoomAll();
				Pump();

				// The text hangs below and right of its point; the grid is drawn only when shown.
				using (Bitmap screen = view.GetScreenBitmap())
					Assert.True(Dark(screen, view.WorldToScreen(new T3DVector(1062, 1999, 50)), view.WorldToScreen(new T3DVector(1075, 1993, 50))) > 10);
				// Counts mid-grey pixels (red between 61 and 199, red and blue within 10) in the
				// top 40 rows. None should appear with the grid hidden, and some once it is shown.
				System.Func<int> grey = () =>
				{
					using (Bitmap screen = view.GetScreenBitmap())
						return Enumerable.Range(0, screen.Width * 40).Select(i => screen.GetPixel(i % screen.Width, i / screen.Width))
							.Count(c => c.R > 60 && c.R < 200 && System.Math.Abs(c.R - c.B) < 10);
				};
				view.ShowGrid = false;
				Assert.Equal(0, grey());
				view.ShowGrid = true;
				Assert.True(grey() > 0);

				Point p = view.WorldToScreen(point.Coords);
				Assert.True(view.ClientRectangle.Contains(p), p.ToString());
				Point end = view.WorldToScreen(new T3DVector(1100, 2050, 50));
				// The line's far end lies east and north of the point, so on screen it must be to
				// the right and not lower; screen Y grows downward, and 5 pixels are allowed as
				// slack.
				Assert.True(end.X > p.X && end.Y < p.Y + 5, end.ToString());

				// Picking at the point's pixel returns the view object drawn for it, whose Entity
				// is the point. The corner (5,5) has nothing under it.
				Assert.True(view.TestPickObject(p.X, p.Y, out object picked, out object data, false));
				Assert.Same(point, ((EVBaseViewObject)picked).Entity);
				Assert.False(view.TestPickObject(5, 5, out picked, out data, false));

				T3DVector back = view.ScreenToWorld(p);
				// Precision 0 rounds to whole units, so the screen-to-world round trip only has to
				// land within about half a unit.
				Assert.Equal(1020, back.X, 0);
				Assert.Equal(2040, back.Y, 0);
			}
		}

		[Fact]
		public void SelectModePickingTakesTheNearestOfTheObjectsUnderTheMouse()
		{
			BaseEntityOwner owner = new BaseEntityOwner();
			using (Form form = new Form { ClientSize = new Size(400, 300) })
			{
				EVOpenGLControl view = new EVOpenGLControl { Dock = DockStyle.Fill };
				form.Controls.Add(view);
				owner.AttachView(view);
				form.Show();
				Pump();

				// Two lines cross at (50, 40), one above the other; the plan view looks down on them.
				SimpleLineClass a = new SimpleLineClass(new T3DVector(10, 40, 60), new T3DVector(90, 40, 60), owner.LayerManager.DefaultLayer);
				SimpleLineClass b = new SimpleLineClass(new T3DVector(50, 0, 50), new T3DVector(50, 80, 50), owner.LayerManager.DefaultLayer);
				owner.AddEntity(a);
				owner.AddEntity(b);
				owner.SelectNone();
				owner.Invalidate(SPInvalidationSet.INVLD_ALL);
				owner.RefreshViews();
				view.ZoomAll();
				Pump();

				// Each colour pick is made on a part of one line only, so the two ids must differ.
				int idA = view.SelectAtColorPicking(view.WorldToScreen(new T3DVector(20, 40, 60)), false);
				int idB = view.SelectAtColorPicking(view.WorldToScreen(new T3DVector(50, 70, 50)), false);
				Assert.NotEqual(idA, idB);
				Point cross = view.WorldToScreen(new T3DVector(50, 40, 60));
				// The rectangle's Y is counted from the bottom of the view, hence Height minus the
				// screen Y. At the crossing, the higher line a is the one chosen.
				Assert.Equal(idA, view.SelectAt(new Rectangle(cross.X, view.Height - cross.Y, 5, 5), false));

				// Lowered below b, a is no longer the one picked.
				a.Move(new T3DVector(0, 0, -20), -1);
				owner.Invalidate(SPInvalidationSet.INVLD_ALL);
				owner.RefreshViews();
				Pump();
				Assert.Equal(idB, view.SelectAt(new Rectangle(cross.X, view.Height - cross.Y, 5, 5), false));
			}
		}

		[Fact]
		public void ZoomAllInPerspectiveOnAnEmptyViewKeepsThePerspectiveView()
		{
			BaseEntityOwner owner = new BaseEntityOwner();
			using (Form form = new Form { ClientSize = new Size(400, 300) })
			{
				EVOpenGLControl view = new EVOpenGLControl { Dock = DockStyle.Fill };
				form.Controls.Add(view);
				owner.AttachView(view);
				form.Show();
				Pump();
				// Perspective is set before ZoomAll on a view with no entities, and it must still
				// be on afterwards.
				view.Perspective = true;
				view.ZoomAll();
				Pump();
				Assert.True(view.Perspective);
			}
		}
	}
}
