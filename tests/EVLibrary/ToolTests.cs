/*
 * Drives the drawing, selection and view tools through the same mouse and key handlers a window
 * uses, by invoking the view control's protected event methods on a shown form. Each test builds a
 * Bench, which joins an entity owner, a GL view and a tool manager. It seeds two points so the
 * view zooms to a known area, and it returns to the default tool when disposed. Clicks are given
 * in world coordinates and turned into screen pixels through the view. As a result, positions are
 * compared to whole units.
 */
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Galmevo.EVLibrary;
using Galmevo.EVLibrary.Entities;
using Xunit;

namespace Tests.EVLibrary
{
	/// <summary>
	/// The drawing tools driven by the view's own mouse and key events through the tool manager,
	/// as a window joins them, and the zooms of the view.
	/// </summary>
	[Collection("WinForms")]
	public partial class ToolTests
	{
		sealed class Bench : System.IDisposable
		{
			public readonly BaseEntityOwner Owner = new BaseEntityOwner();
			public readonly Form Form = new Form { ClientSize = new Size(400, 300) };
			public readonly EVOpenGLControl View = new EVOpenGLControl { Dock = DockStyle.Fill };
			public readonly ToolManager Tools = new ToolManager();

			public Bench()
			{
				Form.Controls.Add(View);
				// Routes Paint and Load to the view's own drawing and viewport setup, as a hosting
				// window would.
				View.Paint += (s, e) => View.DoPaint();
				View.Load += (s, e) => View.SetupViewport();
				Owner.AttachView(View);
				Form.Show();
				Tools.EntityOwner = Owner;
				Tools.EditView = View;
				// NullTool is both the default and a registered tool, and Escape and Dispose fall
				// back to it.
				Tools.DefaultTool = new NullTool();
				Tools.AddTool(Tools.DefaultTool);
				// Two far points give the view its extents.
				Owner.AddEntity(new PointClass(new T3DVector(0, 0, 0), Owner.LayerManager.DefaultLayer));
				// With points at (0,0) and (100,80), ZoomAll frames that area, which every click
				// in these tests lies within; the owner's entity count also starts at two.
				Owner.AddEntity(new PointClass(new T3DVector(100, 80, 0), Owner.LayerManager.DefaultLayer));
				Owner.SelectNone();
				Owner.Invalidate(SPInvalidationSet.INVLD_ALL);
				Owner.RefreshViews();
				View.ZoomAll();
				Pump();
			}

			public void Pump()
			{
				for (int i = 0; i < 3; i++)
					Application.DoEvents();
			}

			void Raise(string method, System.EventArgs e)
			{
				// OnMouseDown and the other handlers are protected on Control, so each is found by
				// name and argument type and invoked on the view, running what a real mouse would.
				typeof(Control).GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance, null, new[] { e.GetType() }, null).Invoke(View, new object[] { e });
			}

			public void Click(T3DVector world, int clicks = 1, MouseButtons button = MouseButtons.Left)
			{
				Point p = View.WorldToScreen(world);
				Raise("OnMouseDown", new MouseEventArgs(button, clicks, p.X, p.Y, 0));
				Raise("OnMouseUp", new MouseEventArgs(button, clicks, p.X, p.Y, 0));
			}

			public void Drag(T3DVector from, T3DVector to)
			{
				Point a = View.WorldToScreen(from), b = View.WorldToScreen(to);
				Raise("OnMouseDown", new MouseEventArgs(MouseButtons.Left, 1, a.X, a.Y, 0));
				// A midway move gives the tool at least one intermediate drag step; the division
				// is integer, so a drag from (10,20) to (31,40) passes through (20,30).
				Raise("OnMouseMove", new MouseEventArgs(MouseButtons.Left, 0, (a.X + b.X) / 2, (a.Y + b.Y) / 2, 0));
				Raise("OnMouseMove", new MouseEventArgs(MouseButtons.Left, 0, b.X, b.Y, 0));
				Raise("OnMouseUp", new MouseEventArgs(MouseButtons.Left, 1, b.X, b.Y, 0));
			}

			public void DoubleClick() => Raise("OnDoubleClick", System.EventArgs.Empty);
			public void Key(Keys key) => Raise("OnKeyDown", new KeyEventArgs(key));

			public void Dispose()
			{
				// Closing the tool hides the windows it opened (the measurement workbox).
				Tools.CurrentTool = Tools.DefaultTool;
				// Disposing the form also disposes the view it contains.
				Form.Dispose();
			}
		}

		/// <summary>
		/// Compares X and Y only, each rounded to whole units, because clicks pass through integer
		/// screen pixels.
		/// </summary>
		static void Near(T3DVector expected, T3DVector actual)
		{
			Assert.Equal(expected.X, actual.X, 0);
			Assert.Equal(expected.Y, actual.Y, 0);
		}

		[Fact]
		public void PointToolAddsAPointAtTheClickAndUndoRemovesIt()
		{
			using (Bench bench = new Bench())
			{
				bench.Tools.AddTool(new PointTool());
				bench.Tools.CurrentTool = bench.Tools.Tools.OfType<PointTool>().Single();
				bench.Click(new T3DVector(40, 30, 0));

				PointClass added = bench.Owner.Entities().OfType<PointClass>().Last();
				Near(new T3DVector(40, 30, 0), added.Coords);
				// Three: the Bench's two seed points plus the new one.
				Assert.Equal(3, bench.Owner.Count);

				bench.Owner.UndoManager.Undo();
				Assert.False(bench.Owner.Contains(added));

				// Escape ends the tool and the default tool takes over.
				bench.Key(Keys.Escape);
				Assert.Same(bench.Tools.DefaultTool, bench.Tools.CurrentTool);
			}
		}

		[Fact]
		public void PolylineToolMakesOnePolylineOfTheClicksInOneUndoStep()
		{
			using (Bench bench = new Bench())
			{
				PolylineTool tool = new PolylineTool();
				bench.Tools.AddTool(tool);
				bench.Tools.CurrentTool = tool;
				bench.Click(new T3DVector(20, 20, 0));
				bench.Click(new T3DVector(60, 20, 0));
				bench.Click(new T3DVector(60, 50, 0));
				bench.DoubleClick();

				PolylineClass line = bench.Owner.Entities().OfType<PolylineClass>().Single();
				// Three clicks give three vertices, and the double-click ends the line without
				// adding a fourth.
				Assert.Equal(3, line.Count);
				Near(new T3DVector(60, 50, 0), line.CoordsList[2]);

				bench.Owner.UndoManager.Undo();
				// A single Undo removes the whole polyline, so all its clicks form one undo step.
				Assert.Empty(bench.Owner.Entities().OfType<PolylineClass>());
			}
		}

		[Fact]
		public void SelectToolSelectsByClickMovesByDragAndTheOwnerCopiesAndPastes()
		{
			using (Bench bench = new Bench())
			{
				SimpleLineClass line = new SimpleLineClass(new T3DVector(20, 20, 0), new T3DVector(60, 40, 0), bench.Owner.LayerManager.DefaultLayer);
				bench.Owner.AddEntity(line);
				bench.Owner.SelectNone();
				bench.Owner.Invalidate(SPInvalidationSet.INVLD_ALL);
				bench.Owner.RefreshViews();
				SelectTool tool = new SelectTool();
				bench.Tools.AddTool(tool);
				bench.Tools.CurrentTool = tool;

				// (40,30) is the midpoint of the line from (20,20) to (60,40), so the click hits
				// it.
				bench.Click(new T3DVector(40, 30, 0));
				Assert.Equal(new IEntity[] { line }, bench.Owner.Selected().ToArray());

				bench.Drag(new T3DVector(40, 30, 0), new T3DVector(50, 30, 0));
				// A drag of 10 units in X moves the start from (20,20) to (30,20).
				Assert.Equal(30, line.StartCoords.X, 0);
				Assert.Equal(20, line.StartCoords.Y, 0);
				bench.Owner.UndoManager.Undo();
				Assert.Equal(20, line.StartCoords.X, 0);

				bench.Owner.Copy();
				bench.Owner.Paste();
				SimpleLineClass copy = bench.Owner.Entities().OfType<SimpleLineClass>().Single(x => x != line);
				Assert.Equal(line.EndCoords.X, copy.EndCoords.X);
				Assert.Equal(new IEntity[] { copy }, bench.Owner.Selected().ToArray());
				bench.Owner.UndoManager.Undo();
				Assert.False(bench.Owner.Contains(copy));
			}
		}

		[Fact]
		public void EscapeWhileStretchingOntoATargetCancelsTheStretch()
		{
			using (Bench bench = new Bench())
			{
				SimpleLineClass line = new SimpleLineClass(new T3DVector(20, 20, 0), new T3DVector(60, 40, 0), bench.Owner.LayerManager.DefaultLayer);
				bench.Owner.AddEntity(line);
				bench.Owner.SelectNone();
				bench.Owner.Invalidate(SPInvalidationSet.INVLD_ALL);
				bench.Owner.RefreshViews();
				SelectTool tool = new SelectTool();
				bench.Tools.AddTool(tool);
				bench.Tools.CurrentTool = tool;
				bench.Click(new T3DVector(40, 30, 0));

				// The end grip is pulled over the point at (100, 80), the mouse rests there, and
				// Escape is pressed before the button is released.
				Point grip = bench.View.WorldToScreen(line.EndCoords), target = bench.View.WorldToScreen(new T3DVector(100, 80, 0));
				// The tool's own handlers are called directly so that MouseStill, which a resting
				// mouse raises, comes in order before Escape.
				tool.MouseDown(new MouseEventArgs(MouseButtons.Left, 1, grip.X, grip.Y, 0));
				tool.MouseMove(new MouseEventArgs(MouseButtons.Left, 0, target.X, target.Y, 0));
				tool.MouseStill(new MouseEventArgs(MouseButtons.None, 0, target.X, target.Y, 0));
				bench.Key(Keys.Escape);
				tool.MouseUp(new MouseEventArgs(MouseButtons.Left, 1, target.X, target.Y, 0));

				// The end stays at (60,40): Escape cancelled the stretch even though the button
				// was then released over the target.
				Assert.Equal(60, line.EndCoords.X, 3);
				Assert.Equal(40, line.EndCoords.Y, 3);
			}
		}

		[Fact]
		public void PanToolKeepsTheDraggedPointUnderTheMouseAndRotateToolTurnsTheView()
		{
			using (Bench bench = new Bench())
			{
				bench.Tools.AddTool(new EVPanTool());
				bench.Tools.CurrentTool = bench.Tools.Tools.OfType<EVPanTool>().Single();
				Point target = bench.View.WorldToScreen(new T3DVector(60, 40, 0));
				// After the pan, the world point the drag began on must sit within two pixels of
				// where the drag ended.
				bench.Drag(new T3DVector(40, 30, 0), new T3DVector(60, 40, 0));
				Point moved = bench.View.WorldToScreen(new T3DVector(40, 30, 0));
				Assert.InRange(moved.X, target.X - 2, target.X + 2);
				Assert.InRange(moved.Y, target.Y - 2, target.Y + 2);

				bench.Tools.AddTool(new EVRotate3DTool());
				bench.Tools.CurrentTool = bench.Tools.Tools.OfType<EVRotate3DTool>().Single();
				double bearing = 0, before = 0, after = 0;
				bench.View.GetEyeAngles(ref before, ref bearing);
				bench.Drag(new T3DVector(40, 30, 0), new T3DVector(40, 10, 0));
				bench.View.GetEyeAngles(ref after, ref bearing);
				Assert.True(after < before - 0.1, before + " " + after);
			}
		}

		[Fact]
		public void RotateViewsToolStepsFromPlanThroughTheFourElevationsBackToPlan()
		{
			using (Bench bench = new Bench())
			{
				EVRotateViewsTool tool = new EVRotateViewsTool();
				bench.Tools.AddTool(tool);
				var seen = new System.Collections.Generic.List<EVOpenGLControl.ViewType>();
				// Each pass selects the tool and then returns at once to the default. Selecting
				// the tool steps the view, so five passes turn from plan through four sides and
				// back to top.
				for (int i = 0; i < 5; i++)
				{
					bench.Tools.CurrentTool = tool;
					bench.Tools.CurrentTool = bench.Tools.DefaultTool;
					seen.Add(bench.View.GetCurrentViewType());
				}
				Assert.Equal(new[] { EVOpenGLControl.ViewType.YAxisPlus, EVOpenGLControl.ViewType.XAxisPlus, EVOpenGLControl.ViewType.YAxisMinus, EVOpenGLControl.ViewType.XAxisMinus, EVOpenGLControl.ViewType.Top }, seen.ToArray());
			}
		}

		[Fact]
		public void ZoomToARectangleShowsItAndUndoZoomGoesBack()
		{
			using (Bench bench = new Bench())
			{
				EVOpenGLControl view = bench.View;
				Point before = view.WorldToScreen(new T3DVector(50, 40, 0));
				Point a = view.WorldToScreen(new T3DVector(40, 30, 0));
				Point b = view.WorldToScreen(new T3DVector(60, 50, 0));
				// b's screen Y is the top because b lies higher in world Y (50 against 30) and
				// screen Y grows downward.
				view.ZoomToRect(Rectangle.FromLTRB(a.X, b.Y, b.X, a.Y));

				Point centre = view.WorldToScreen(new T3DVector(50, 40, 0));
				Assert.InRange(centre.X, view.Width / 2 - 3, view.Width / 2 + 3);
				Assert.InRange(centre.Y, view.Height / 2 - 3, view.Height / 2 + 3);
				Point corner = view.WorldToScreen(new T3DVector(60, 50, 0));
				// Before the zoom the corner lay half the rectangle's screen width from the
				// centre; now it must be more than three times that.
				Assert.True(corner.X - centre.X > (b.X - a.X) / 2 * 3, "zoomed in");

				view.ZoomOut();
				Assert.True(view.WorldToScreen(new T3DVector(60, 50, 0)).X < corner.X);

				// Two undos step back through ZoomOut and then ZoomToRect, restoring the view
				// pixel for pixel.
				view.UndoZoom();
				view.UndoZoom();
				Point again = view.WorldToScreen(new T3DVector(50, 40, 0));
				Assert.Equal(before, again);
			}
		}
	}
}
