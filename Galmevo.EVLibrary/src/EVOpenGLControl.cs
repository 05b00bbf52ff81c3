/*
 * Implements an OpenTK GL control that draws a view of entities and edits them through an owner
 * object. OnLoad attaches mouse and key handlers, starts a one-shot timer that triggers the first
 * repaint, sets up a flash timer, compiles a fixed block of display lists and queries driver
 * capabilities, all through this control's GL context. Screen-space markers are drawn by placing
 * Raw draw calls between the 2D prepare and end lists, whose matrix pushes and pops must pair. The
 * mouse handlers share drag state to pan, rotate or zoom, and picking maps a mouse position to a
 * view object or to one of its grips.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Timers;
using System.Drawing;
using System.Windows.Forms;
using System.Diagnostics;

using Calnoza;
using Calnoza.Utils;
using Calnoza.WinForms;
using QuateLio;

using OpenTK;
using OpenTK.Graphics.OpenGL;

using DevExpress.XtraPrinting;

using Galmevo.EVLibrary.TextPrinter.Graphics;
using Galmevo.EVLibrary.Properties;

namespace Galmevo.EVLibrary
{
	public partial class EVOpenGLControl : GLControl, IEditView, IDataView, IScalePrintViewport, IPrintable
	{
		#region Class Constants
		private const double DATA_EXCEEDANCE = 10000;

		#endregion|Class Constants

		#region Constructors

		/// <summary>
		/// Passes the custom graphics mode to the GLControl base, so the context is created with
		/// these buffer formats instead of the defaults.
		/// </summary>
		public EVOpenGLControl() : base(CreateGraphicsMode())
		{
		}

		static OpenTK.Graphics.GraphicsMode CreateGraphicsMode()
		{
			// Requests 32-bit colour, a 24-bit depth buffer and an 8-bit stencil buffer.
			return new OpenTK.Graphics.GraphicsMode(new OpenTK.Graphics.ColorFormat(32), 24, 8);
		}

		/// <summary>
		/// Sets designer defaults: a white background and a 382 by 317 starting size, and resumes
		/// layout without forcing a layout pass.
		/// </summary>
		private void InitializeComponent()
		{
			this.SuspendLayout();
			// 
			// EVOpenGLControl
			// 
			this.AutoScaleDimensions = new SizeF(6f, 13f);
			this.BackColor = Color.White;
			this.Name = "EVOpenGLControl";
			this.Size = new Size(382, 317);
			this.ResumeLayout(false);
		}

		#endregion|Constructors

		#region GLControl Event Handlers

		/// <summary>
		/// 
		/// </summary>
		/// <param name="e"></param>
		protected override void OnLoad(EventArgs e)
		{
			// At design time none of the GL setup or event wiring below runs.
			if (DesignMode)
			{
				return;
			}

			OpenGLPolygonStipple.Initialize();
			// Created before base.OnLoad raises the Load event, so handlers of that event already
			// see a viewport state.
			_Viewport = new EVOpenGLControlState();
			base.OnLoad(e);

			// Handlers are attached after the design-mode check, so they never run in the
			// designer.
			MouseWheel += EVOpenGLControl_MouseWheel;
			MouseDown += EVOpenGLControl_MouseDown;
			MouseMove += EVOpenGLControl_MouseMove;
			MouseUp += EVOpenGLControl_MouseUp;
			MouseClick += EVOpenGLControl_MouseClick;
			DoubleClick += EVOpenGLControl_DoubleClick;
			KeyDown += EVOpenGLControl_KeyDown;

			// Defer the first call to Invalidate() for a bit
			_Timer.Tick += _StartupInvalidate;
			// One-shot: _StartupInvalidate stops the timer on its first tick, so the first repaint
			// comes about 50 ms after load.
			_Timer.Interval = 50;
			_Timer.Start();

			_FlashTimer.Elapsed += OnFlashTimer;
			// AutoReset false makes each Start produce a single Elapsed, and SynchronizingObject
			// marshals that call onto the control's UI thread.
			_FlashTimer.AutoReset = false;
			_FlashTimer.SynchronizingObject = this;

			// Both issue GL calls against this control's context, and the list names allocated
			// here are stored in fields that every later marker draw uses.
			MakeStandardDisplayLists();

			CheckOpenGLExtensions();
		}

		// Wait for a quiet time (50ms) and stop timer and call Invalidate()
		private void _StartupInvalidate(Object sender, EventArgs e)
		{
			// Stopping first keeps the 50 ms timer from repeating the invalidate.
			_Timer.Stop();
			Invalidate();
		}

		private void CheckOpenGLExtensions()
		{
			if (DesignMode)
			{
				return;
			}

			// Builds a lookup of the space-separated extension names, so the non-power-of-two
			// check tests for an exact name instead of searching the string for text that a longer
			// name might also contain.
			System.Collections.Hashtable extensions = new System.Collections.Hashtable();
			string[] lstAtomicExtensions = GL.GetString(StringName.Extensions).Split(new char[] { ' ' }, System.StringSplitOptions.RemoveEmptyEntries);
			foreach (string item in lstAtomicExtensions)
			{
				extensions.Add(item, item);
			}
			_SupportsNonPowerOfTwo = extensions.Contains("GL_ARB_texture_non_power_of_two");
			// The driver's largest texture dimension is cached in _MaxTextureSize alongside the
			// extension flag.
			GL.GetInteger(GetPName.MaxTextureSize, out _MaxTextureSize);
		}

		/// <summary>
		/// Parses the leading version number from the GL version string and needs a current
		/// context, like the other static queries.
		/// </summary>
		public static Version GetGLVersion()
		{
			String version = GL.GetString(StringName.Version);
			// Matches major.minor with an optional third part: "4.6.0 build text" gives the match
			// "4.6.0", and "3.3 text" gives "3.3".
			System.Text.RegularExpressions.Regex r = new System.Text.RegularExpressions.Regex(@"(\d+)\.(\d+)\.*(\d*)");
			System.Text.RegularExpressions.Match mtc = r.Match(version);
			if (mtc.Success && mtc.Groups.Count >= 3)
			{
				// Group 0 is the whole match, so Version receives the full dotted text; a
				// successful match always has more than three groups because the pattern has three
				// capture groups.
				return new Version(mtc.Groups[0].Value);
			}

			// Falls back to 1.0 when the string holds no dotted number.
			return new Version(1, 0);	
		}

		/// <summary>
		/// Repeats the extension check from CheckOpenGLExtensions for callers that have no control
		/// instance.
		/// </summary>
		public static bool GetSupportsNonPowerOfTwo()
		{
			System.Collections.Hashtable extensions = new System.Collections.Hashtable();
			string[] lstAtomicExtensions = GL.GetString(StringName.Extensions).Split(new char[] { ' ' }, System.StringSplitOptions.RemoveEmptyEntries);
			foreach (string item in lstAtomicExtensions)
			{
				extensions.Add(item, item);
			}
			return extensions.Contains("GL_ARB_texture_non_power_of_two");
		}

		/// <summary>
		/// Returns the driver's maximum texture dimension for the current context without caching
		/// it.
		/// </summary>
		public static int GetMaxTextureSize()
		{
			int maxTextSize;
			GL.GetInteger(GetPName.MaxTextureSize, out maxTextSize);
			return maxTextSize;
		}

		#endregion|GLControl Event Handlers

		#region Display Lists

		/// <summary>
		/// Allocates one contiguous block of _NumberDisplayLists names and compiles the fixed
		/// marker, axes and grip shapes into it.
		/// </summary>
		private void MakeStandardDisplayLists()
		{
			if (DesignMode)
			{
				return;
			}

			CheckError("begin MakeStandardDisplayLists");

			// GenLists returns the first name of a consecutive range, so the ten names below are
			// offsets from it; _NumberDisplayLists must stay at least 10 for base + 9 to be valid.
			_DisplayListBase = GL.GenLists(_NumberDisplayLists);
			// Only the name is reserved here: MakeViewportDisplayList compiles this list later
			// because it depends on the control's size.
			PREPARE_2D_GRAPHICS_LIST	= _DisplayListBase;
			END_2D_GRAPHICS_LIST		= _DisplayListBase + 1;
			CROSS_DISPLAY_LIST			= _DisplayListBase + 2;
			SQUARE_DISPLAY_LIST			= _DisplayListBase + 3;
			DOT_DISPLAY_LIST			= _DisplayListBase + 4;
			TRIANGLE_DISPLAY_LIST		= _DisplayListBase + 5;
			AXES_DISPLAY_LIST			= _DisplayListBase + 6;
			HOLLOW_GRIP_DISPLAY_LIST	= _DisplayListBase + 7;
			SOLID_GRIP_DISPLAY_LIST		= _DisplayListBase + 8;
			INVERTED_AXES_DISPLAY_LIST	= _DisplayListBase + 9;

			// Undoes the two pushes of the prepare list in reverse order, modelview first and then
			// projection, and leaves projection as the current matrix mode.
			GL.NewList(END_2D_GRAPHICS_LIST, ListMode.Compile);
			GL.MatrixMode(MatrixMode.Modelview);
			GL.PopMatrix();
			GL.MatrixMode(MatrixMode.Projection);
			GL.PopMatrix();
			GL.EndList();

			// Marker shapes are in pixel units around the origin; the cross reaches
			// POINT_HALF_SIZE (3) pixels each way, so it is 6 pixels across.
			GL.NewList(CROSS_DISPLAY_LIST, ListMode.Compile);
			GL.Begin(PrimitiveType.Lines);

				GL.Vertex2(-POINT_HALF_SIZE, 0);
				GL.Vertex2(POINT_HALF_SIZE, 0);

				GL.Vertex2(0, -POINT_HALF_SIZE);
				GL.Vertex2(0, POINT_HALF_SIZE);

			GL.End();
			GL.EndList();

			GL.NewList(SQUARE_DISPLAY_LIST, ListMode.Compile);
			GL.Begin(PrimitiveType.LineLoop);

				// The square is fixed at plus or minus 2 pixels and does not follow
				// POINT_HALF_SIZE.
				GL.Vertex2(-2, -2);
				GL.Vertex2(2, -2);
				GL.Vertex2(2, 2);
				GL.Vertex2(-2, 2);

			GL.End();
			GL.EndList();

			GL.NewList(DOT_DISPLAY_LIST, ListMode.Compile);
			// PointSize is recorded in the list, so it stays in effect after the list is called.
			GL.PointSize(2);
			GL.Begin(PrimitiveType.Points);

				GL.Vertex2(0, 0);

			GL.End();
			GL.EndList();

			GL.NewList(TRIANGLE_DISPLAY_LIST, ListMode.Compile);
			GL.Begin(PrimitiveType.LineLoop);

				GL.Vertex2( -POINT_HALF_SIZE, -POINT_HALF_SIZE);
				GL.Vertex2(0, POINT_HALF_SIZE);
				GL.Vertex2(POINT_HALF_SIZE, -POINT_HALF_SIZE);

			GL.End();
			GL.EndList();

			// Unit-length X, Y and Z axes in red, green and blue; the line width, disabled stipple
			// and last colour set inside the list stay in effect after it runs.
			GL.NewList(AXES_DISPLAY_LIST, ListMode.Compile);
			Vector3 VecOrigin = new Vector3(0, 0, 0);

			GL.LineWidth(2f);
			GL.Disable(EnableCap.LineStipple);
			GL.Begin(PrimitiveType.Lines);

				GL.Color3(Color.Red);
				GL.Vertex3(VecOrigin);
				GL.Vertex3(Vector3.UnitX);

				GL.Color3(Color.Green);
				GL.Vertex3(VecOrigin);
				GL.Vertex3(Vector3.UnitY);

				GL.Color3(Color.Blue);
				GL.Vertex3(VecOrigin);
				GL.Vertex3(Vector3.UnitZ);
			GL.End();

			GL.EndList();

			//
			// Display list for inverted axes (Z axis points the other way)
			//
			GL.NewList(INVERTED_AXES_DISPLAY_LIST, ListMode.Compile);
			Vector3 OrderedPairOrigin = new Vector3(0, 0, 0);
			GL.LineWidth(2f);
			GL.Disable(EnableCap.LineStipple);
			GL.Begin(PrimitiveType.Lines);
			GL.Color3(Color.Red);
			GL.Vertex3(OrderedPairOrigin);
			GL.Vertex3(Vector3.UnitX);
			GL.Color3(Color.Green);
			GL.Vertex3(OrderedPairOrigin);
			GL.Vertex3(Vector3.UnitY);
			GL.Color3(Color.Blue);
			GL.Vertex3(OrderedPairOrigin);
			Vector3 negZ = Vector3.Multiply(Vector3.UnitZ, -1);
			GL.Vertex3(negZ);
			GL.End();
			GL.EndList();

			GL.NewList(SOLID_GRIP_DISPLAY_LIST, ListMode.Compile);
			// Fill mode is compiled into the list and persists, so later polygons are filled until
			// another PolygonMode call.
			GL.PolygonMode(MaterialFace.FrontAndBack, PolygonMode.Fill);
			GL.Begin(PrimitiveType.Polygon);

				// With GRIP_HALF_SIZE 6, the square spans -5.5 to 6.5 about the translated point,
				// 12 pixels wide; the 0.5 shift matches the half-pixel offset used when markers
				// are translated.
				GL.Vertex2(-GRIP_HALF_SIZE + 0.5, -GRIP_HALF_SIZE + 0.5);
				GL.Vertex2(GRIP_HALF_SIZE + 0.5, -GRIP_HALF_SIZE + 0.5);
				GL.Vertex2(GRIP_HALF_SIZE + 0.5, GRIP_HALF_SIZE + 0.5);
				GL.Vertex2(-GRIP_HALF_SIZE + 0.5, GRIP_HALF_SIZE + 0.5);

			GL.End();
			GL.EndList();

			GL.NewList(HOLLOW_GRIP_DISPLAY_LIST, ListMode.Compile);

			// Same corners as the solid grip, outlined with 2-pixel lines.
			GL.LineWidth(2);
			GL.Begin(PrimitiveType.LineLoop);

				GL.Vertex2(-GRIP_HALF_SIZE + 0.5, -GRIP_HALF_SIZE + 0.5);
				GL.Vertex2(GRIP_HALF_SIZE + 0.5, -GRIP_HALF_SIZE + 0.5);
				GL.Vertex2(GRIP_HALF_SIZE + 0.5, GRIP_HALF_SIZE + 0.5);
				GL.Vertex2(-GRIP_HALF_SIZE + 0.5, GRIP_HALF_SIZE + 0.5);

			GL.End();
			GL.EndList();

			CheckError("end MakeStandardDisplayLists");
		}

		/// <summary>
		/// Recompiles the prepare list for a width by height window: it pushes projection and
		/// modelview, then loads a pixel orthographic projection and an identity modelview. Each
		/// call of this list must be paired with the end list so that both stacks are popped.
		/// </summary>
		private void MakeViewportDisplayList(int width, int height)
		{
			GL.NewList(PREPARE_2D_GRAPHICS_LIST, ListMode.Compile);
			GL.MatrixMode(MatrixMode.Projection);
			GL.PushMatrix();							// Push Projection
			GL.LoadIdentity();							// Load Identity Projection
			// For a 382 by 317 control, x runs from 0 to 382 and y from 0 to 317, with y
			// increasing upward, unlike WinForms coordinates.
			GL.Ortho(0, width, 0, height, -1, 1);
			GL.MatrixMode(MatrixMode.Modelview);
			GL.PushMatrix();							// Push Modelview
			GL.LoadIdentity();							// Load Identity Modelview
			GL.EndList();
		}

		/// <summary>
		/// Draws the cross at the projected screen point only when WorldToGLScreen reports success.
		/// The non-Raw form supplies the 2D prepare and end steps; calling Raw directly lets
		/// several markers share one prepare and end pair.
		/// </summary>
		public void DrawStandardCrossRaw(T3DVector p)
		{
			float X, Y;
			if (WorldToGLScreen(p.X, p.Y, p.Z, out X, out Y))
			{
				// Resetting the modelview makes each marker position absolute, so successive Raw
				// calls do not add up translations; the half-pixel offset centres the shape on a
				// pixel.
				GL.LoadIdentity();
				GL.Translate(X + 0.5f, Y + 0.5f, 0f);
				GL.CallList(CROSS_DISPLAY_LIST);
			}

		}

		/// <summary>
		/// Wraps a single Raw call in the 2D prepare and end steps.
		/// </summary>
		public void DrawStandardCross(T3DVector p)
		{
			Prepare2DGraphics();
			DrawStandardCrossRaw(p);
			End2DGraphics();

		}

		/// <summary>
		/// Same pattern as the cross, using the square list.
		/// </summary>
		public void DrawStandardSquareRaw(T3DVector p)
		{
			float X, Y;
			if (WorldToGLScreen(p.X, p.Y, p.Z, out X, out Y))
			{
				GL.LoadIdentity();
				GL.Translate(X + 0.5f, Y + 0.5f, 0f);
				GL.CallList(SQUARE_DISPLAY_LIST);
			}

		}

		public void DrawStandardSquare(T3DVector p)
		{
			Prepare2DGraphics();
			DrawStandardSquareRaw(p);
			End2DGraphics();

		}

		/// <summary>
		/// Same pattern, using the dot list with its 2-pixel point size.
		/// </summary>
		public void DrawStandardPointRaw(T3DVector p)
		{
			float X, Y;
			if (WorldToGLScreen(p.X, p.Y, p.Z, out X, out Y))
			{
				GL.LoadIdentity();
				GL.Translate(X + 0.5f, Y + 0.5f, 0f);
				GL.CallList(DOT_DISPLAY_LIST);
			}

		}


		public void DrawStandardPoint(T3DVector p)
		{
			Prepare2DGraphics();
			DrawStandardPointRaw(p);
			End2DGraphics();

		}

		/// <summary>
		/// Same pattern, using the triangle list.
		/// </summary>
		public void DrawStandardTriangleRaw(T3DVector p)
		{
			float X, Y;
			if (WorldToGLScreen(p.X, p.Y, p.Z, out X, out Y))
			{
				GL.LoadIdentity();
				GL.Translate(X + 0.5f, Y + 0.5f, 0f);
				GL.CallList(TRIANGLE_DISPLAY_LIST);
			}

		}

		public void DrawStandardTriangle(T3DVector p)
		{
			Prepare2DGraphics();
			DrawStandardTriangleRaw(p);
			End2DGraphics();

		}
		#endregion|Display Lists

		#region Utility Methods

		/// <summary>
		/// Returns the top of the viewport stack without removing it, or null when the stack is
		/// empty instead of letting Peek throw.
		/// </summary>
		public EVOpenGLControlState LastViewState
		{
			get
			{
				if (_ViewportStack.Count == 0)
				{
					return null;
				}
				return _ViewportStack.Peek();
			}
		}

		#endregion|Utility Methods

		#region Event Handlers

		/// <summary>
		/// Delete asks the owner to delete and refreshes all views; Tab moves through the owner's
		/// selection and zooms to the point it returns. Nothing happens without an owner.
		/// </summary>
		public void EVOpenGLControl_KeyDown(object sender, KeyEventArgs e)
		{
			if (_Owner == null)
			{
				return;
			}

			if (e.KeyCode == Keys.Delete)
			{
				_Owner.Delete(true);
				_Owner.RefreshViews();
				// Marking the key handled keeps Delete from being processed further.
				e.Handled = true;
				return;
			}

			if (e.KeyCode == Keys.Tab)
			{
				// Tab through selected objects - position them in view and as the
				// center and render points at centre of mass for purposes of axes
				// selection in popup

				if (_Owner.SelectionCount > 0)
				{
					// Wraps to zero past the last selected item: with three selected, index 2
					// becomes 3 and then 0. The field starts at 0, so the first Tab goes to index
					// 1 when more than one item is selected.
					_LastSelectedIndex++;
					if (_LastSelectedIndex >= _Owner.SelectionCount)
					{
						_LastSelectedIndex = 0;
					}

					T3DVector com = _Owner.MoveToSelected(_LastSelectedIndex);

					// ZoomTo is skipped when the owner returns no point for that index.
					if (com != null)
					{
						ZoomTo(com);
					}
				}
			}
		}

		/// <summary>
		/// Tab normally moves focus between controls; reporting it as an input key only when
		/// AllowTabSelected is true lets KeyDown receive it for selection cycling.
		/// </summary>
		protected override bool IsInputKey(Keys keyData)
		{
			if ((keyData == Keys.Tab) && _TabSelected)
			{
				return true;
			}
			return base.IsInputKey(keyData);
		}

		bool IsShiftDown()
		{
			return (ModifierKeys & Keys.Shift) != 0;
		}

		private void EVOpenGLControl_DoubleClick(object sender, EventArgs e)
		{
		}

		private void EVOpenGLControl_MouseClick(object sender, MouseEventArgs e)
		{
		}

		/// <summary>
		/// Shared drag state: set on a middle-button press, read by MouseMove and cleared by
		/// MouseUp. _MouseStart holds the last processed mouse position, not the drag origin.
		/// </summary>
		bool _Dragging;
		Point _MouseStart;
		private void EVOpenGLControl_MouseDown(object sender, MouseEventArgs e)
		{
			// Only the middle button starts a drag, and only in Zoom or RestrictedRotate mode;
			// Shift in Zoom mode picks the rotate cursor, otherwise the pan cursor, both loaded
			// from embedded resources.
			if (e.Button == MouseButtons.Middle)
			{
				if (_Zoomable == ZoomMode.Zoom || _Zoomable == ZoomMode.RestrictedRotate)
				{
					_Dragging = true;
					_MouseStart = e.Location;
					Stream cur;

					if ((IsShiftDown()) && (_Zoomable == ZoomMode.Zoom))
					{
						cur = new MemoryStream(Galmevo.EVLibrary.Properties.Resources.Rotate);
					}
					else
					{
						cur = new MemoryStream(Galmevo.EVLibrary.Properties.Resources.Pan);
					}
					Cursor = new Cursor(cur);
				}
			}
		}

		private void EVOpenGLControl_MouseMove(object sender, MouseEventArgs e)
		{
			if (!_Dragging)
			{
				return;
			}

			// Shift is checked on every move, so pressing or releasing it mid-drag switches
			// between rotate and pan, though the cursor chosen at the press stays.
			if ((IsShiftDown()) && (_Zoomable == ZoomMode.Zoom))
			{
				Rotate(e.X - _MouseStart.X, e.Y - _MouseStart.Y);
			}
			else
			{
				Pan(e.X - _MouseStart.X, e.Y - _MouseStart.Y);
			}
			// Moving the start point after each move gives Rotate and Pan incremental deltas:
			// moves to x 105 and then 110 after a press at 100 send 5 and 5, not 5 and 10.
			_MouseStart = e.Location;
		}

		private void EVOpenGLControl_MouseUp(object sender, MouseEventArgs e)
		{
			// Releasing any button ends a drag, not only the middle one; the cursor goes back to
			// the current tool's cursor, or to the default when there is no tool manager.
			if (_Dragging)
			{
				_Dragging = false;
				this.Cursor = (_ToolManager == null ? Cursors.Default : _ToolManager.CurrentCursor);
			}
		}

		private void EVOpenGLControl_MouseWheel(object sender, MouseEventArgs e)
		{
			// Wheel zoom is off in ZoomMode.None, and wheel events outside the client area are
			// ignored.
			if (_Zoomable == ZoomMode.None)
			{
				return;
			}

			if (!ClientRectangle.Contains(e.Location))
			{
				return;
			}

			double Factor;

			// A negative delta gives 0.9 and a positive one 1.1 unless the application setting
			// swaps them; Zoom receives the mouse location along with the factor.
			if (AppUtils.ReverseMouseWheelZoom)
			{
				Factor = e.Delta < 0 ? 1.1 : 0.9;
			}
			else
			{
				Factor = e.Delta < 0 ? 0.9 : 1.1;
			}
			Zoom(Factor, e.Location);

			// Requests a repaint so the new zoom is drawn.
			Invalidate();
		}

		#endregion|Event Handlers

		#region Object Methods

		/// <summary>
		/// Tests a pick of an object based on position.
		/// </summary>
		/// <param name="mouseX">Mouse x </param>
		/// <param name="mouseY">Mouse y</param>
		/// <param name="selectedObj">Picked view object</param>
		/// <param name="data">Pick specific data</param>
		/// <returns>true if an object was picked</returns>
		public bool TestPickObject(int mouseX, int mouseY, out object selectedObj, out object data, bool selectedOnly)
		{
			// Colour picking works against this control's GL context, so it is made current first.
			MakeCurrent();

			selectedObj = null;
			data = null;

			// Use slower color picking to determine best object
			int index = SelectAtColorPicking(new Point(mouseX, mouseY), selectedOnly);

			// A negative index means nothing was hit, and an index past the end of _SelectionData
			// is also a miss; both outputs stay null.
			if (index < 0 || index > _SelectionData.Count - 1)
				return false;

			selectedObj = _SelectionData[index].Entity;
			data = _SelectionData[index].Data;

			// View objects are reported as their outermost group, found by following Group until
			// it is null, so picking a member selects the whole group; other entity types are
			// returned as picked.
			EVBaseViewObject viewObj = selectedObj as EVBaseViewObject;
			if (viewObj != null)
			{
				while (viewObj.Group != null)
					viewObj = viewObj.Group;

				selectedObj = viewObj;
				return true;
			}

			return true;
		}

		public bool TestGripObject(int mouseX, int mouseY, out object selectedObj, out int selectedGrip)
		{
			// Searches the list in the current draw order, and the first grip within
			// GRIP_HALF_SIZE pixels wins.
			if (_RevDrawOrder)
			{
				foreach (EVBaseViewObject viewObj in _RevViewObjects)
				{
					if (viewObj.Entity.UnSelectable)
						continue;

					// The counter advances for every grip, including null ones and those outside
					// the clip box, so selectedGrip is the grip's position in the Grips()
					// sequence.
					int count = 0;
					foreach (T3DVector p in viewObj.Entity.Grips())
					{
						if ((p != null) && CheckPointInClipBox(p))
						{
							Point cursorPoint = WorldToScreen(p);
							// A square hit box: with GRIP_HALF_SIZE 6, a grip at screen (100, 50)
							// is hit at (106, 44) but missed at (107, 50).
							if (Math.Abs(mouseX - cursorPoint.X) <= GRIP_HALF_SIZE
									&& Math.Abs(mouseY - cursorPoint.Y) <= GRIP_HALF_SIZE)
							{
								selectedObj = viewObj;
								selectedGrip = count;
								return true;
							}
						}
						count++;
					}
				}
			}
			else
			{
				foreach (EVBaseViewObject viewObj in _ViewObjects)
				{
					if (viewObj.Entity.UnSelectable)
						continue;
					int count = 0;
					foreach (T3DVector p in viewObj.Entity.Grips())
					{
						if ((p != null)&& CheckPointInClipBox(p))
						{
							Point cursorPoint = WorldToScreen(p);
							if (Math.Abs(mouseX - cursorPoint.X) <= GRIP_HALF_SIZE
									&& Math.Abs(mouseY - cursorPoint.Y) <= GRIP_HALF_SIZE)
							{
								selectedObj = viewObj;
								selectedGrip = count;
								return true;
							}
						}
						count++;
					}
				}
			}
			// When no grip is hit, the outputs are reset to null and -1.
			selectedObj = null;
			selectedGrip = -1;
			return false;
		}
		#endregion|Object Methods

        #region IEditView - Colours

        [System.ComponentModel.DefaultValue(false)]
        public bool BlackBackground
        {
            get
            {
                return _BlackBackground;
            }
            set
            {
                _BlackBackground = value;
                // Turning the option off restores white through BACKGROUND_COLOR.
                BackColor = _BlackBackground ? Color.Black : BACKGROUND_COLOR;
            }
        }

        #endregion

        #region IEditView - Member Variables for Editing

        /// <summary>
        /// TestPickObject looks up entries found by colour picking here by index.
        /// </summary>
        private readonly List<SelectData> _SelectionData = new List<SelectData>();
        /// <summary>
        /// Grip hit-testing walks _RevViewObjects instead of this list when _RevDrawOrder is set.
        /// </summary>
        private readonly List<EVBaseViewObject> _ViewObjects = new List<EVBaseViewObject>();
		private readonly List<EVBaseViewObject> _RevViewObjects = new List<EVBaseViewObject>();  // New Editor Code
		private bool _UseLayerColor = true;
		private int _NumberDisplayLists = 10;
		private readonly Color BACKGROUND_COLOR = Color.White;

		#region Viewport Data
		private EVOpenGLControlState _Viewport;
		public int[] _ViewportMatrix = new int[4];
		public Matrix4 _ProjectionMatrix, _ModelViewMatrix;

		/// <summary>
		/// Saved viewport states; LastViewState peeks at the top one.
		/// </summary>
		private Stack<EVOpenGLControlState> _ViewportStack = new Stack<EVOpenGLControlState>();
        #endregion

        #region Coordinate Points
        // _reference Point, refers to the point selected as the reference point where insertion (new) or 
        // movement take place.
        T3DVector _ReferencePoint = new T3DVector();
        #endregion

        #region Coordinate Origin
        T3DVector _CoordinateOrigin = new T3DVector();
        #endregion

        #region IEditView - Grip Colours
        //this is the color of entity grips for selected objects
        public Color GRIP_COLOR = Color.Black;
        // color of entity grips for objects positioned at a locked grid point.
        public Color GRIP_LOCKED_COLOR = Color.DarkOrange;
        #endregion

        #region IEditView - 
        private readonly float DRAW_GRIP_Z_OFFSET = 1f;
        #endregion

        #endregion

        #region IScalePrintViewPort Members

        public double OrthoScale
        {
            get { return _Viewport.OrthoScale; }
        }
        #endregion

        #region IOpenGLXViewCAD Members -Highlighting and other fields

        bool _RevDrawOrder;
        public ViewportChangedDelegate _ViewportChanged;
        AfterRenderDelegate _BeforeRender;
        AfterRenderDelegate _AfterRender;
        GetViewObjectsDelegate _GetViewObjects;
        UpdateExtentsDelegate _UpdateExtents;
		CoordinateOriginDelegate _GetCoordinateOrigin;

        bool _BlackBackground;
		bool _BlackAndWhite;
        bool _2DMode;

        bool _Update;
        bool _ReDraw;
        int _FlashState;
        readonly Stopwatch _Stopwatch = new Stopwatch();
        /// <summary>
        /// 100 ms interval; OnLoad makes it one-shot and synchronises it with the UI thread.
        /// </summary>
        readonly System.Timers.Timer _FlashTimer = new System.Timers.Timer(100);
        // Object to Flash with the FlashTimer
        readonly T3DVector _FlashCoords = new T3DVector();
        readonly T3DRectPrism _DataExtents = new T3DRectPrism();

        const int BUF_SIZE = 20000;
        readonly int[] _SelectBuffer = new int[BUF_SIZE];

        readonly Dictionary<Point, int> _GripOverlap = new Dictionary<Point, int>();

        int _DisplayListBase;
        int PREPARE_2D_GRAPHICS_LIST;
        int END_2D_GRAPHICS_LIST;
        int CROSS_DISPLAY_LIST;
        int SQUARE_DISPLAY_LIST;
        int DOT_DISPLAY_LIST;
        int TRIANGLE_DISPLAY_LIST;
        int AXES_DISPLAY_LIST;
        int INVERTED_AXES_DISPLAY_LIST;		// New Editor code fudges the Axes to view from below.

        int HOLLOW_GRIP_DISPLAY_LIST;
        int SOLID_GRIP_DISPLAY_LIST;

        /// <summary>
        /// Half size in pixels shared by grip drawing and grip hit-testing, so changing it changes
        /// both.
        /// </summary>
        public const int GRIP_HALF_SIZE = 6;
        /// <summary>
        /// Half size in pixels of the cross and triangle markers.
        /// </summary>
        public const int POINT_HALF_SIZE = 3;

        public const ushort STIPPLE_DOT = 0xAAAA;
        public const ushort STIPPLE_DASH = 0xCCCC;
        public const ushort STIPPLE_LONG_DASH = 0xF0F0;
        public const ushort STIPPLE_DOT_DASH = 0x4F4F;
        #endregion

        #region Tool Management
        ToolManager _ToolManager;
        #endregion

        #region Pick Driving Code
        int _LastSelectedIndex;
        public object FocussedObject;
        #endregion

        #region Red code 2D/3D Toggle Code
        private bool _NoDataToDisplay;
        #endregion

        #region View State
        private EVGradeLineObject _GradeLineObject;
        private ZoomMode _Zoomable;
        private IEntityOwner _Owner;
        private bool _SupportsNonPowerOfTwo;
        private int _MaxTextureSize;
        private ITextureProvider _TextureProvider;
        private Vector3 _LightPosition;
        #endregion

        #region IOpenGLDataCAD Members
        private string _UniqueID = "";

        [System.ComponentModel.Browsable(false)]
        [System.ComponentModel.DefaultValue("")]
        public string UniqueID
        {
            get
            {
                return _UniqueID;
            }
            set
            {
                _UniqueID = value;
            }
        }
        #endregion

        #region IOpenGLView Members

        private bool _ShowAxes = true;

        [System.ComponentModel.Browsable(false)]
        [System.ComponentModel.DefaultValue(false)]
        public bool ShowAxes
        {
            get
            {
                return _ShowAxes;
            }
            set
            {
                _ShowAxes = value;
            }
        }

        readonly EVGridObject _GridObject = new EVGridObject();
        [System.ComponentModel.Browsable(false)]
        [System.ComponentModel.DefaultValue(false)]
        public bool ShowGrid
        {
            get
            {
                return _GridObject.ShowGrid;
            }
            set
            {
                _GridObject.ShowGrid = value;
            }
        }

        private Set<ViewObjectMode> _ViewMode = new Set<ViewObjectMode>(ViewObjectMode.Full);

        /// <summary>
        /// e.g. Block View has limited focus for viewing, not on top of blocks.  Despite
        /// what say about Zoom-To, this is the desired behaviour
        /// </summary>
        private float _MinimumZoomSize = 10;
        #endregion

        #region IViewPort Members
        /// <summary>
        /// World coords of screen corners (orthogonal view assumption).
        /// </summary>
        [NonSerialized]
        [System.ComponentModel.Browsable(false)]
        public T3DVector[] ViewExtents;
        #endregion

        #region IPrintEmfPreView

        private Rectangle _PrinterScreenRect;
        #endregion

        #region IPrintToolsEvent
        protected PerformanceCounter ramCounter;
        #endregion

		private bool _TabSelected = false;
		/// <summary>
		/// If true, the tab key cycles through selected objects and centres them in the window
		/// </summary>
		[System.ComponentModel.Browsable(true)]
		[System.ComponentModel.Description("Make the tab key cycle through selected objects and centre them in window")]
		public bool AllowTabSelected
		{
			get
			{
				return _TabSelected;
			}
			set
			{
				_TabSelected = value;
			}
		}

		public ViewType[] RotateViewsOrder =
		{
			ViewType.Top,
			ViewType.YAxisPlus,
			ViewType.XAxisPlus,
			ViewType.YAxisMinus,
			ViewType.XAxisMinus
		};
         
        #region IPrintable Members

        [System.ComponentModel.Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        private IPrintingSystem _PrintingSystem;

        [System.ComponentModel.Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        private IBrickGraphics _BrickGraph;

        [System.ComponentModel.Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        private ILink _PrintableComponentLink;

        #endregion

		#region Text Printing

		private Font _SaveTextPrintFont;
		public TextPrinterOptions _TextPrinterOptions;

		/// <summary>
		/// Image text font
		/// </summary>
		public Font _TextPrintFont = new Font("Verdana", 7);

		// for Printing
		Font _PrinterFont = new Font("Verdana", 6);
		readonly TextPrinter.Graphics.TextPrinter _TextPrinter = new TextPrinter.Graphics.TextPrinter(TextPrinter.Graphics.TextQuality.Default);

		// Scale is user adjustable and includes any adjustment required at startup
		double _PrintScale = DEFAULT_PRINT_SCALE;
		/// <summary>
		/// Starts at the same DEFAULT_PRINT_SCALE as _PrintScale.
		/// </summary>
		double _UserScale = DEFAULT_PRINT_SCALE;
		#endregion

		// Timer used to defer the first invalidate after loading
		private System.Windows.Forms.Timer _Timer = new System.Windows.Forms.Timer();

        #region private member data
		/// <summary>
		/// Each row is an (x, y) pair, and SmoothCircleData below has 19 rows in the same layout.
		/// </summary>
		float[,] CircleData = new float[9, 2]
		{
			{0,1},
			{0.6428f,0.7660f},
			{0.9848f,0.1736f},
			{0.8660f,-0.5f},
			{0.3420f,-0.9397f},
			{-0.3420f,-0.9397f},
			{-0.866f,-0.5f},
			{-0.9848f,0.1736f},
			{-0.6428f,0.7660f}
		};

		float[,] SmoothCircleData = new float[19, 2]
		{
			{0,1},
			{0.3247f,0.9458f},
			{0.6142f,0.7891f},
			{0.8372f,0.5469f},
			{0.9694f,0.2455f},
			{0.9966f,-0.0826f},
			{0.9158f,-0.4017f},
			{0.7357f,-0.6773f},
			{0.4759f,-0.8795f},
			{0.1646f,-0.9864f},
			{-0.1646f,-0.9864f},
			{-0.4759f,-0.8795f},
			{-0.7357f,-0.6773f},
			{-0.9158f,-0.4017f},
			{-0.9966f,-0.0826f},
			{-0.9694f,0.2455f},
			{-0.8372f,0.5469f},
			{-0.6142f,0.7891f},
			{-0.3247f,0.9458f},
		};

		#endregion
	}
}
