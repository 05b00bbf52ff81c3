/*
 * Checks view work beyond drawing. This covers a print preview of the view's picture and a scaled
 * print of lines, points and text. It also covers a textured mesh on screen and through copy and
 * paste, label blocks printed beside a point, and centring the eye on a far point. Show builds the
 * owner and view on a shown form, puts each entity on the default layer, zooms to all of them and
 * pumps messages so the view has drawn before pixels are read. Colours are judged with a tolerance
 * or by which channel dominates.
 */
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraPrinting;
using Galmevo.EVLibrary;
using Galmevo.EVLibrary.Classes;
using Galmevo.EVLibrary.Entities;
using Galmevo.SPUground.Classes;
using OpenTK;
using Xunit;

namespace Tests.EVLibrary
{
	/// <summary>
	/// What a window's view does beyond drawing and picking: printing itself, textured meshes,
	/// label blocks and centring on a point.
	/// </summary>
	[Collection("WinForms")]
	public class ViewJobTests
	{
		static BaseEntityOwner Show(Form form, out EVOpenGLControl view, params BaseEntity[] entities) => Show<BaseEntityOwner>(form, out view, entities);

		static T Show<T>(Form form, out EVOpenGLControl view, params BaseEntity[] entities) where T : BaseEntityOwner, new()
		{
			T owner = new T();
			view = new EVOpenGLControl { Dock = DockStyle.Fill };
			form.Controls.Add(view);
			owner.AttachView(view);
			form.Show();
			foreach (BaseEntity entity in entities)
			{
				// Entities here are built with a null layer, so each gets the default layer before
				// it is added.
				entity.Layer = owner.LayerManager.DefaultLayer;
				owner.AddEntity(entity);
			}
			owner.SelectNone();
			owner.Invalidate(SPInvalidationSet.INVLD_ALL);
			owner.RefreshViews();
			view.ZoomAll();
			for (int i = 0; i < 5; i++)
				Application.DoEvents();
			return owner;
		}

		/// <summary>
		/// The top eight rows take one colour and the bottom eight another, so a texture's
		/// orientation shows on screen.
		/// </summary>
		static Bitmap Solid(Color top, Color bottom)
		{
			Bitmap bitmap = new Bitmap(16, 16);
			using (Graphics g = Graphics.FromImage(bitmap))
			{
				g.Clear(bottom);
				g.FillRectangle(new SolidBrush(top), 0, 0, 16, 8);
			}
			return bitmap;
		}

		/// <summary>
		/// Uses the sum of channel differences: (255,0,0) against (230,10,5) gives 25 + 10 + 5 =
		/// 40, under 60, so it passes.
		/// </summary>
		static bool Near(Color expected, Color actual) => System.Math.Abs(expected.R - actual.R) + System.Math.Abs(expected.G - actual.G) + System.Math.Abs(expected.B - actual.B) < 60;

		[Fact]
		public void PrintPreviewPagesThePictureOfTheView()
		{
			ImageClass picture = new ImageClass(new T3DVector(0, 0, 0), new T3DVector(0, 0, 1), new T3DVector(0, 1, 0), null) { Image = Solid(Color.Red, Color.Red), PixelSize = 1 };
			using (Form form = new Form { ClientSize = new Size(400, 300) })
			{
				Show(form, out EVOpenGLControl view, picture, new PointClass(new T3DVector(-20, -20, 0), null), new PointClass(new T3DVector(40, 40, 0), null));
				PrintingSystem printing = new PrintingSystem();
				// The preview form is closed from a timer after 300 ms so that PrintPreviewBitmap
				// returns.
				Timer close = new Timer { Interval = 300 };
				close.Tick += (s, e) => { close.Dispose(); printing.PreviewFormEx.Close(); };
				close.Start();
				view.PrintPreviewBitmap(printing, form);

				// The page must hold exactly one image brick, the view's picture at the view's own
				// size.
				Bitmap page = (Bitmap)printing.Pages.Single().Bricks.Select(b => b.Brick).OfType<ImageBrick>().Single().Image;
				Assert.Equal(view.Size, page.Size);
				// (8,8) is the middle of the 16 x 16 red picture at pixel size 1, and screen pixel
				// (5,5) lies at the top left, away from it.
				Point centre = view.WorldToScreen(new T3DVector(8, 8, 0));
				Assert.True(Near(Color.Red, page.GetPixel(centre.X, centre.Y)), page.GetPixel(centre.X, centre.Y).ToString());
				Assert.False(Near(Color.Red, page.GetPixel(5, 5)));
			}
		}

		[Fact]
		public void ScalePrintOfABlastDrawsItsLinesGroupedOrNotPointsAndText()
		{
			PolylineClass polyline = new PolylineClass(PolylineClassType.Polyline, null);
			polyline.CoordsList.AddRange(new[] { new T3DVector(0, 0, 0), new T3DVector(100, 0, 0) });
			using (Form form = new Form { ClientSize = new Size(400, 300) })
			using (Bitmap paper = new Bitmap(400, 300))
			using (Graphics gr = Graphics.FromImage(paper))
			{
				SPUGBlast blast = Show<SPUGBlast>(form, out EVOpenGLControl view, polyline, new SimpleLineClass(new T3DVector(0, 50, 0), new T3DVector(100, 50, 0), null),
					new PointClass(new T3DVector(20, 25, 0), null), new TextClass(new T3DVector(60, 35, 0), null) { Text = "WWW", TextSize = 8 });
				try
				{
					// Only the simple line is grouped, so the print covers both a grouped and an
					// ungrouped line.
					blast.SelectRange(blast.Entities().OfType<SimpleLineClass>().ToArray());
					blast.Group();
					gr.Clear(Color.White);
					Rectangle rect = new Rectangle(0, 0, 400, 300);
					// Maps the view's client area onto the 400 x 300 paper at scale 1 before
					// rendering.
					view.SetPrintRegion(view.ClientRectangle, rect, 1);
					blast.PrintRender(gr, rect, view, 1f);

					// The lines, the point's cross and the text hanging from its point are on the paper.
					foreach (T3DVector mark in new[] { new T3DVector(50, 0, 0), new T3DVector(50, 50, 0), new T3DVector(20, 25, 0), new T3DVector(61, 31, 0) })
					{
						Point p = view.WorldToRect(mark, rect);
						// A dark pixel within two pixels across or down of a mark counts as drawn,
						// allowing for line width and rounding.
						Assert.True(Enumerable.Range(-2, 5).Any(d => paper.GetPixel(p.X + d, p.Y).GetBrightness() < 0.5f || paper.GetPixel(p.X, p.Y + d).GetBrightness() < 0.5f), mark.ToString());
					}
					// World Y 39 is four units above the text's point at Y 35 and must stay light,
					// while Y 31, four below, was checked for ink.
					Assert.True(paper.GetPixel(view.WorldToRect(new T3DVector(61, 39, 0), rect).X, view.WorldToRect(new T3DVector(61, 39, 0), rect).Y).GetBrightness() > 0.5f, "text above its point");
				}
				finally
				{
					// A new blast registers its settings with the program's settings manager.
					foreach (object module in new object[] { blast.SPDefaultValues, blast.SPDesignData, blast.OldLoadingRules, blast.UserSettings })
						Calnoza.WinForms.AppSettingsMgr.DeRegisterModule((Calnoza.WinForms.IModuleAppSettings)module);
					// Clears the shared blast context so later tests do not see this blast.
					Galmevo.CommonDesign.BlastContext.Context = null;
				}
			}
		}

		[Fact]
		public void ObjectMeshIsDrawnWithItsTextureTopUpAndPastedWithIt()
		{
			EVObjectMesh mesh = new EVObjectMesh();
			// Texture coordinates are the position divided by 20, so the square's corners map to
			// texture coordinates 0 and 1.
			ObjVertex Vertex(float x, float y) => new ObjVertex { Vertex = new Vector3(x, y, 0), Normal = Vector3.UnitZ, TexCoord = new Vector2(x / 20, y / 20) };
			mesh.Vertices = new[] { Vertex(0, 0), Vertex(20, 0), Vertex(20, 20), Vertex(0, 20) };
			mesh.Triangles = new[] { new ObjTriangle(0, 1, 2), new ObjTriangle(0, 2, 3) };
			mesh.TextureImages.Add(Solid(Color.Red, Color.Blue));
			mesh.TextureOffsets.Add(0);
			// The translation moves the 20 x 20 mesh to span (100,50) to (120,70), which the
			// screen and extents checks below rely on.
			EVObjectMeshClass entity = new EVObjectMeshClass(mesh) { ManualTranslate = new T3DVector(100, 50, 0) };
			using (Form form = new Form { ClientSize = new Size(400, 300) })
			{
				BaseEntityOwner owner = Show(form, out EVOpenGLControl view, entity);
				using (Bitmap screen = view.GetScreenBitmap())
				{
					// (110,65) lies in the upper half and (110,55) in the lower, so red above blue
					// shows the texture is drawn top up.
					Point top = view.WorldToScreen(new T3DVector(110, 65, 0)), bottom = view.WorldToScreen(new T3DVector(110, 55, 0));
					Assert.True(screen.GetPixel(top.X, top.Y).R > 2 * screen.GetPixel(top.X, top.Y).B, screen.GetPixel(top.X, top.Y).ToString());
					Assert.True(screen.GetPixel(bottom.X, bottom.Y).B > 2 * screen.GetPixel(bottom.X, bottom.Y).R, screen.GetPixel(bottom.X, bottom.Y).ToString());
				}
				T3DRectPrism extents = new T3DRectPrism();
				entity.GetExtents(extents);
				Assert.Equal(120, extents.MaxX, 3);

				owner.SelectRange(new IEntity[] { entity });
				owner.Copy();
				owner.Paste();
				EVObjectMeshClass copy = owner.Entities().OfType<EVObjectMeshClass>().Single(x => x != entity);
				Assert.Equal(mesh.Vertices, copy.ObjectMesh.Vertices);
				Assert.Equal(mesh.Triangles, copy.ObjectMesh.Triangles);
				// Pixel (3,12) lies in the texture's blue bottom half, so the copy carries the
				// texture image itself.
				Assert.Equal(Color.Blue.ToArgb(), copy.ObjectMesh.TextureImages.Single().GetPixel(3, 12).ToArgb());
				Assert.Equal(100, copy.ManualTranslate.X);
			}
		}

		[Fact]
		public void LabelBlocksSitEitherSideOfTheirPointInPrint()
		{
			using (Form form = new Form { ClientSize = new Size(400, 300) })
			using (Bitmap paper = new Bitmap(400, 200))
			using (Graphics gr = Graphics.FromImage(paper))
			{
				Show(form, out EVOpenGLControl view);
				gr.Clear(Color.White);
				TextBlock left = TextBlock.CreateLeftBlock(), right = TextBlock.CreateRightBlock();
				left.Add("12.5kg", Color.Red, Color.White);
				left.Add("250ms", Color.Red, Color.White);
				right.Add("H1", Color.Blue, Color.White);
				left.PrintRender(gr, view, new Point(200, 100), 5, 0);
				right.PrintRender(gr, view, new Point(200, 100), -5, 0);

				var pixels = Enumerable.Range(0, 400).SelectMany(x => Enumerable.Range(0, 200).Select(y => new { x, y, c = paper.GetPixel(x, y) })).ToList();
				var reds = pixels.Where(p => p.c.R > 150 && p.c.G < 100 && p.c.B < 100).ToList();
				var blues = pixels.Where(p => p.c.B > 150 && p.c.R < 100 && p.c.G < 100).ToList();
				// The red left block must end 5 to 20 pixels left of x 200, and the blue right
				// block must start 5 to 20 pixels right of it.
				Assert.InRange(reds.Max(p => p.x), 180, 195);
				Assert.InRange(blues.Min(p => p.x), 205, 220);
				// The two red lines straddle y 100, while the single blue line reaches no lower
				// than y 115.
				Assert.True(reds.Min(p => p.y) < 100 && reds.Max(p => p.y) > 100, "two lines centred on the point");
				Assert.InRange(blues.Max(p => p.y), 100, 115);
			}
		}

		[Fact]
		public void CentringOnAPointLooksAlongTheLevelledNormalFarFromTheOrigin()
		{
			using (Form form = new Form { ClientSize = new Size(400, 300) })
			{
				Show(form, out EVOpenGLControl view, new PointClass(new T3DVector(5000, 8000, 100), null), new PointClass(new T3DVector(5100, 8050, 120), null));
				// The normal (0,3,4) rises steeply, yet the eye line must have no X or Z part and
				// point along +Y, so the normal is levelled before use.
				view.SetCentreView(new T3DVector(5050, 8020, 110), new T3DVector(0, 3, 4));
				Assert.Equal(0, view.Viewport.EyeLine.X, 4);
				Assert.Equal(1, view.Viewport.EyeLine.Y / view.Viewport.EyeLine.Length, 4);
				Assert.Equal(0, view.Viewport.EyeLine.Z, 4);
			}
		}
	}
}
