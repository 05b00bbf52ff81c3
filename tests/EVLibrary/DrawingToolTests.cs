using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using DevExpress.XtraBars;
using Galmevo.EVLibrary;
using Galmevo.EVLibrary.Entities;
using Xunit;

namespace Tests.EVLibrary
{
	/// <summary>
	/// The rest of the drawing tools, the zoom tools and the select tool's menu, as a window
	/// joins them (the program's layers 7 for texts and 42 for pictures, its bar manager and
	/// popup menu); the dialogs the tools open are answered as a user would.
	/// </summary>
	public partial class ToolTests
	{
		static IEnumerable<Control> All(Control c) => c.Controls.Cast<Control>().SelectMany(x => new[] { x }.Concat(All(x)));

		/// <summary>
		/// Types text into the next modal dialog's edit box and presses its OK (or Open), after a
		/// while: Mono's file dialog hangs when closed while it still makes the pictures of its folder.
		/// </summary>
		static void Answer(string text)
		{
			Timer timer = new Timer { Interval = 1000 };
			timer.Tick += (s, e) =>
			{
				Form dialog = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Modal && f.Visible);
				if (dialog == null)
					return;
				timer.Dispose();
				All(dialog).First(c => c is TextBox || (c.GetType() == typeof(ComboBox) && ((ComboBox)c).DropDownStyle == ComboBoxStyle.DropDown)).Text = text;
				All(dialog).OfType<Button>().First(b => b.Text.Replace("&", "") == "OK" || b.Text.Replace("&", "") == "Open").PerformClick();
			};
			timer.Start();
		}

		static T AddWith<T>(Bench bench, BaseTool tool, params T3DVector[] clicks)
		{
			bench.Tools.AddTool(tool);
			bench.Tools.CurrentTool = tool;
			foreach (T3DVector click in clicks)
				bench.Click(click);
			return bench.Owner.Entities().OfType<T>().Single();
		}

		[Fact]
		public void LineToolJoinsItsTwoClicks()
		{
			using (Bench bench = new Bench())
			{
				SimpleLineClass line = AddWith<SimpleLineClass>(bench, new SimpleLineTool(), new T3DVector(10, 20, 0), new T3DVector(40, 60, 0));
				Near(new T3DVector(10, 20, 0), line.StartCoords);
				Near(new T3DVector(40, 60, 0), line.EndCoords);
			}
		}

		[Fact]
		public void ArrowToolPointsFromTheFirstClickToTheSecond()
		{
			using (Bench bench = new Bench())
			{
				ArrowClass arrow = AddWith<ArrowClass>(bench, new ArrowTool(), new T3DVector(60, 10, 0), new T3DVector(20, 50, 0));
				Near(new T3DVector(60, 10, 0), arrow.StartCoords);
				Near(new T3DVector(20, 50, 0), arrow.EndCoords);
			}
		}

		[Fact]
		public void DrawingToolsJoinThePointTheyAreClickedOnWhileSnappingToTheGrid()
		{
			// The free click takes the 3 m grid; the click on the point at (100, 80), off the
			// grid, lands on it (the circle's centre is its first click, the rest end at their last).
			T3DVector free = new T3DVector(61.4, 10.4, 0), target = new T3DVector(100, 80, 0);
			foreach (BaseTool tool in new BaseTool[] { new ArrowTool(), new SimpleLineTool(), new PolylineTool(), new CircleTool(), new PointTool() })
				using (Bench bench = new Bench())
				{
					bench.View.ShowGrid = true;
					bench.View.GridMode = EVGridMode.Planar;
					bench.View.SnapToGrid = true;
					bench.View.SimpleGridSpacing = 3;
					bench.Tools.AddTool(tool);
					bench.Tools.CurrentTool = tool;
					bool circle = tool is CircleTool;
					bench.Click(circle ? target : free);
					bench.Click(circle ? free : target);
					bench.DoubleClick();
					IEntity added = bench.Owner.Entities().Last();
					Near(target, added.GetGrip(circle || tool is PointTool ? 0 : 1));
					if (!circle)
						Near(new T3DVector(60, 9, 0), bench.Owner.Entities().Reverse().Skip(tool is PointTool ? 1 : 0).First().GetGrip(0));
				}
		}

		[Fact]
		public void CircleToolCentresOnTheFirstClickThroughTheSecond()
		{
			using (Bench bench = new Bench())
			{
				CircleClass circle = AddWith<CircleClass>(bench, new CircleTool(), new T3DVector(50, 40, 0), new T3DVector(50, 60, 0));
				Near(new T3DVector(50, 40, 0), circle.Coords);
				Assert.Equal(20, circle.Radius, 0);
			}
		}

		[Fact]
		public void DimensionToolMeasuresBetweenItsClicks()
		{
			using (Bench bench = new Bench())
			{
				bench.Tools._ParentForm = bench.Form;
				EVDimensionClass dimension = AddWith<EVDimensionClass>(bench, new MeasurementTool(null, true), new T3DVector(20, 30, 0), new T3DVector(80, 30, 0));
				Assert.Equal(60, dimension.Length, 0);
			}
		}

		[Fact]
		public void TextToolAddsTheTextTypedInItsDialogOnTheTextLayer()
		{
			using (Bench bench = new Bench())
			{
				ILayer texts = ((BaseLayerManager)bench.Owner.LayerManager).EnsureLayerExists(1, 7, "Text");
				Answer("Face 12");
				TextClass text = AddWith<TextClass>(bench, new TextTool(), new T3DVector(30, 40, 0));
				Assert.Equal("Face 12", text.Text);
				Assert.Same(texts, text.Layer);
				Near(new T3DVector(30, 40, 0), text.Coords);
			}
		}

		[Fact]
		public void ImageToolPlacesThePictureChosenInItsFileDialog()
		{
			// A folder of its own, gone afterwards: Mono's file dialogs open next time where this one
			// was picked, and hang when closed while making the pictures of a folder's images.
			string folder = System.IO.Directory.CreateDirectory(System.IO.Path.Combine(System.IO.Path.GetTempPath(), "ImageToolTest" + Guid.NewGuid().ToString("N"))).FullName;
			string file = System.IO.Path.Combine(folder, "picture.png");
			using (Bitmap picture = new Bitmap(8, 6))
				picture.Save(file);
			using (Bench bench = new Bench())
			try
			{
				((BaseLayerManager)bench.Owner.LayerManager).EnsureLayerExists(1, 42, "Pictures");
				Answer(file);
				ImageClass image = AddWith<ImageClass>(bench, new ImageTool(), new T3DVector(30, 40, 0));
				Assert.Equal(new Size(8, 6), image.Image.Size);
				Near(new T3DVector(30, 40, 0), image.Coords);
				Assert.IsType<NullTool>(bench.Tools.CurrentTool);
			}
			finally
			{
				System.IO.Directory.Delete(folder, true);
			}
		}

		[Fact]
		public void ZoomInAndOutToolsScaleTheViewAboutItsCentre()
		{
			using (Bench bench = new Bench())
			{
				T3DVector centre = new T3DVector(), corner = new T3DVector();
				bench.View.ScreenToWorld(bench.View.Width / 2, bench.View.Height / 2, centre);
				Func<double> span = () => { bench.View.ScreenToWorld(0, 0, corner); return Math.Abs(corner.X - centre.X); };
				double before = span();
				bench.Tools.AddTool(new EVZoomInTool());
				bench.Tools.CurrentTool = bench.Tools.Tools.OfType<EVZoomInTool>().Single();
				double zoomedIn = span();
				bench.Tools.CurrentTool = bench.Tools.DefaultTool;
				bench.Tools.AddTool(new EVZoomOutTool());
				bench.Tools.CurrentTool = bench.Tools.Tools.OfType<EVZoomOutTool>().Single();
				Assert.Equal(before * 0.8, zoomedIn, 1);
				Assert.Equal(zoomedIn * 1.2, span(), 1);
			}
		}

		/// <summary>
		/// The select tool as a window gives it, its bar manager and popup menu, with a circle
		/// on the default layer clicked and so selected.
		/// </summary>
		static CircleClass SelectCircle(Bench bench)
		{
			bench.Tools._BarManager = new BarManager { Form = bench.Form };
			bench.Tools.ContextMenu = new PopupMenu { Manager = bench.Tools._BarManager };
			CircleClass circle = new CircleClass(new T3DVector(50, 40, 0), new T3DVector(0, 0, 1), 10, bench.Owner.LayerManager.DefaultLayer);
			bench.Owner.AddEntity(circle);
			bench.Owner.SelectNone();
			bench.Owner.RefreshViews();
			bench.Tools.AddTool(new SelectTool());
			bench.Tools.CurrentTool = bench.Tools.Tools.OfType<SelectTool>().Single();
			bench.Click(new T3DVector(60, 40, 0));
			return circle;
		}

		/// <summary>
		/// Right-clicks the view and picks the entry of the menu that opens.
		/// </summary>
		static void PickFromMenu(Bench bench, string entry)
		{
			bench.Click(new T3DVector(60, 40, 0), button: MouseButtons.Right);
			ContextMenuStrip menu = (ContextMenuStrip)typeof(PopupMenu).GetField("menu", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(bench.Tools.ContextMenu);
			ToolStripItem item = menu.Items.Cast<ToolStripItem>().Single(i => i.Text == entry);
			menu.Close();
			item.PerformClick();
		}

		[Fact]
		public void SelectToolMenuDeletesTheSelectionAndUndoBringsItBack()
		{
			using (Bench bench = new Bench())
			{
				CircleClass circle = SelectCircle(bench);
				PickFromMenu(bench, "Delete");
				Assert.False(bench.Owner.Contains(circle));
				bench.Owner.UndoManager.Undo();
				Assert.True(bench.Owner.Contains(circle));
			}
		}

		[Fact]
		public void SelectToolMenuHidesTheLayerOfTheSelectionFromTheView()
		{
			using (Bench bench = new Bench())
			{
				ILayer other = ((BaseLayerManager)bench.Owner.LayerManager).EnsureLayerExists(1, 3, "Other");
				bench.Owner.AddEntity(new SimpleLineClass(new T3DVector(20, 70, 0), new T3DVector(40, 70, 0), other));
				SelectCircle(bench);
				PickFromMenu(bench, "Hide layers");

				Point circle = bench.View.WorldToScreen(new T3DVector(60, 40, 0)), line = bench.View.WorldToScreen(new T3DVector(30, 70, 0));
				Assert.False(bench.View.TestPickObject(circle.X, circle.Y, out object picked, out object data, false));
				Assert.True(bench.View.TestPickObject(line.X, line.Y, out picked, out data, false));
			}
		}
	}
}
