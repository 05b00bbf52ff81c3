using System.Drawing;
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
		static void Pump()
		{
			for (int i = 0; i < 5; i++)
			{
				Application.DoEvents();
				System.Threading.Thread.Sleep(20);
			}
		}

		[Fact]
		public void ViewDrawsZoomsToAllAndPicksTheEntityUnderTheMouse()
		{
			BaseEntityOwner owner = new BaseEntityOwner();
			using (Form form = new Form { ClientSize = new Size(400, 300) })
			{
				EVOpenGLControl view = new EVOpenGLControl { Dock = DockStyle.Fill };
				form.Controls.Add(view);
				owner.AttachView(view);
				form.Show();
				Pump();

				PolylineClass line = new PolylineClass(PolylineClassType.Polyline, owner.LayerManager.DefaultLayer);
				line.CoordsList.AddRange(new[] { new T3DVector(1000, 2000, 50), new T3DVector(1100, 2050, 50) });
				owner.AddEntity(line);
				PointClass point = new PointClass(new T3DVector(1020, 2040, 50), owner.LayerManager.DefaultLayer);
				owner.AddEntity(point);
				owner.SelectNone();
				owner.Invalidate(SPInvalidationSet.INVLD_ALL);
				owner.RefreshViews();
				view.ZoomAll();
				Pump();

				Point p = view.WorldToScreen(point.Coords);
				Assert.True(view.ClientRectangle.Contains(p), p.ToString());
				Point end = view.WorldToScreen(new T3DVector(1100, 2050, 50));
				Assert.True(end.X > p.X && end.Y < p.Y + 5, end.ToString());

				Assert.True(view.TestPickObject(p.X, p.Y, out object picked, out object data, false));
				Assert.Same(point, ((EVBaseViewObject)picked).Entity);
				Assert.False(view.TestPickObject(5, 5, out picked, out data, false));

				T3DVector back = view.ScreenToWorld(p);
				Assert.Equal(1020, back.X, 0);
				Assert.Equal(2040, back.Y, 0);
			}
		}
	}
}
