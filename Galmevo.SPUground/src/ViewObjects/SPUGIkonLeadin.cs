/*
 * Draws and picks four kinds of entities in an OpenGL view: a SPUGIkonLeadin label, a plane, a
 * plan with sections, and a ring. Each view object stores its entity in the inherited Entity
 * property, casts it again on every access, and reads the owning SPUGBlast from Entity.Owner. Draw
 * renders shapes and labels through the inherited glControl, DrawForPicking emits matching
 * geometry under a select name so a click can be resolved back to the object, and GetExtents grows
 * a bounding prism. The plan object also draws stretch and drag previews chosen by grip index or
 * sub-selection.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using OpenTK.Graphics.OpenGL;
using Calnoza.Utils;
using Galmevo.EVLibrary;
using Galmevo.EVLibrary.Classes;
using Galmevo.SPUground.Tools;
using Galmevo.SPUground.Entities;
using Galmevo.SPUground.Classes;
using Galmevo.CommonDesign;
using QuateLio;
using EBSLoggerType = Galmevo.CommonDesign.CDDefinitions.EBSLoggerType;

namespace Galmevo.SPUground.ViewObjects
{
	/// <summary>
	/// View Object of SPUGIkonLeadin.
	/// </summary>
	public class SPUGIkonLeadinViewObj : EVBaseViewObject, IViewObject
	{
		/// <summary>
		/// Cast with as, so this is null when Entity holds some other type.
		/// </summary>
		private SPUGIkonLeadin _Leadin => Entity as SPUGIkonLeadin;
		/// <summary>
		/// When the owner is not a SPUGBlast this is null, and both Draw and DrawForPicking then
		/// return without drawing.
		/// </summary>
		private SPUGBlast Blast => Entity.Owner as SPUGBlast;

		/// <summary>
		/// Optional mapping from a node to world coordinates; when null, the node's own Coords are
		/// used unchanged. It is shared by WorldToScreen, GetExtents and PrintRender.
		/// </summary>
		private readonly CoordsTransformDelegate _CoordsTransformDelegate = null;

		private const int HOLE_RADIUS = 3;
		/// <summary>
		/// Fallback text for a logger that exists but has no Name; when the logger itself is null,
		/// Draw replaces the whole label instead.
		/// </summary>
		private const string UNKNOWN_VALUE = "";
		private const string UNASSIGNED_TIME = "-";
		private const string UNPROGRAMMED_DET = "";
		private const string TEXT_SEPARATOR = ",";
		private const string TEXT_SEPARATOR2 = "/";

		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="entity">The entity associated with this view object</param>
		/// <param name="viewer">The viewer displaying this view object</param>
		public SPUGIkonLeadinViewObj(SPUGIkonLeadin entity, IDataView viewer, CoordsTransformDelegate coordsTransformDelegate=null)
		{
			Entity = entity;
			Viewer = viewer;
			// May be null; every method that places the node checks for that before calling it.
			_CoordsTransformDelegate = coordsTransformDelegate;
		}

		/// <summary>
		/// Draws object for picking
		/// </summary>
		public override void DrawForPicking()
		{
			// Hidden nodes get no pick geometry, so they cannot be clicked.
			if (Blast == null || _Leadin.Node == null || !_Leadin.Node.IsVisible()) return;

			Point pt;

			// A frozen layer or a node that maps to no screen point produces no selection
			// rectangle.
			if (!_Leadin.Layer.Frozen && WorldToScreen(_Leadin.Node, true, out pt))
			{
				// Sizes are derived from the font by measuring fixed sample strings, using the
				// same steps as Draw, so the pick area lines up with the drawn box.
				RectangleF size = glControl.MeasureString("L1");
				int innerPadding = Convert.ToInt32(size.Width) / 4;
				int pointerSize = Convert.ToInt32(size.Height);
				int pointerOffset = pointerSize / 2;
				int labelHeight = 2 * pointerSize;
				size = glControl.MeasureString("L10B7");
				int halfWidth = Convert.ToInt32(size.Width) / 2;
				int boxHalfWidth = halfWidth + innerPadding;
				glControl.AddSelectName(this, null);
				// The rectangle spans the standard box width and sits labelHeight tall, offset
				// pointerOffset from the node point. It does not include the wider harness box
				// that Draw can choose.
				Rectangle rect = new Rectangle(pt.X - boxHalfWidth, pt.Y - pointerOffset - labelHeight, boxHalfWidth * 2, labelHeight);
				glControl.DrawSelectionRectangle(rect);
			}
		}

		/// <summary>
		/// Draws the label as a pointer box: a five-point polygon whose tip is at the node's screen
		/// point, outlined and then filled with two text rows. Nothing is drawn in black-and-white
		/// render mode.
		/// </summary>
		public override void Draw(Set<ViewObjectMode> mode)
		{
			if (Blast == null ||
				_Leadin.Node == null ||
				mode.Contains(ViewObjectMode.RenderBlackAndWhite) ||
				!_Leadin.Node.IsVisible()) return;

			Color ptColor = glControl.GetColor(Color.Blue);
			// Selected lead-ins switch from blue to the grip-locked colour.
			if (_Leadin.Selected)
				ptColor = glControl.GetColor(glControl.GRIP_LOCKED_COLOR);
			Color textColor = glControl.GetColor(Color.White);
			// IsNonprintable is true for an empty ID too, because All over no characters is true,
			// so an empty ID also shows as ???.
			string leadinID = IsNonprintable(_Leadin.LeadinID) ? "???" : _Leadin.LeadinID;
			// Join receives a single value, so the result is the logger name directly followed by
			// the ID. For example, name L3 and ID 7 give L37.
			var strArray = string.Join(TEXT_SEPARATOR, (_Leadin?.Logger?.Name ?? UNKNOWN_VALUE) + leadinID);
			if (_Leadin.Logger == null)
				strArray = "??";

			//calculate string width of "L1"
			RectangleF size = glControl.MeasureString("L1");
			// Example: if "L1" measures 16 by 12, then innerPadding is 4, pointerSize is 12,
			// pointerOffset is 6 and labelHeight is 24.
			int innerPadding = Convert.ToInt32(size.Width) / 4;
			int pointerSize = Convert.ToInt32(size.Height);
			int pointerOffset = pointerSize / 2;
			int labelHeight = 2 * pointerSize;
			//Compare string width of "L1"  with string width  of "L10B7"
			//Expandable pointer box
			size = glControl.MeasureString("L10B7");
			int halfWidth = Convert.ToInt32(size.Width) / 2;
			// Continuing the example: if "L10B7" is 40 wide, then halfWidth is 20 and boxHalfWidth
			// is 24, so the box is 48 pixels wide.
			int boxHalfWidth = halfWidth + innerPadding;
			size = glControl.MeasureString(strArray);
			int ptHalfWidth = Convert.ToInt32(size.Width) / 2;

			// Falls back to 0 when there is no logger, so the count text still formats.
			var count = _Leadin?.Logger?.Count ?? 0;
			var harnessLogCount = _Leadin?.Logger?.HarnessLogCount ?? 0;
			// The lower row reads "lead-in count:logger count". For example, 3 and 10 give 3:10.
			var lowerHeaderText = string.Format(
				"{0}:{1}",
				_Leadin.Count,
				count);
			size = glControl.MeasureString(lowerHeaderText);
			int halfWidthCount = Convert.ToInt32(size.Width) / 2;
			int boxHalfWidthCount = halfWidthCount + innerPadding;
			size = glControl.MeasureString(lowerHeaderText.ToString());
			int halfWidthBRT = Convert.ToInt32(size.Width) / 2;
			Point pt;

			// All GL output sits between Prepare2DGraphics and End2DGraphics, and only runs when
			// the node maps to a screen point.
			if (WorldToScreen(_Leadin.Node, true, out pt))
			{
				GL.Color3(ptColor);
				GL.LineWidth(1.0f);
				glControl.Prepare2DGraphics();
				GL.PolygonMode(MaterialFace.FrontAndBack, PolygonMode.Fill);
				GL.Begin(PrimitiveType.Polygon);
				GL.Vertex2(pt.X, pt.Y);
				//decide the box size

				boxHalfWidth = (_Leadin?.Logger?.LoggerType == EBSLoggerType.Harness) && (halfWidthCount > halfWidth) ? boxHalfWidthCount : boxHalfWidth;

				// Corners run from the tip's right side round to its left side, so the polygon
				// closes back to the tip.
				GL.Vertex2(pt.X + boxHalfWidth, pt.Y - pointerOffset);
				GL.Vertex2(pt.X + boxHalfWidth, pt.Y - pointerOffset - labelHeight - 1);
				GL.Vertex2(pt.X - boxHalfWidth, pt.Y - pointerOffset - labelHeight - 1);
				GL.Vertex2(pt.X - boxHalfWidth, pt.Y - pointerOffset);
				GL.End();
				// Repeats the same five vertices as an outline in the same colour.
				GL.Begin(PrimitiveType.LineLoop);
				GL.Vertex2(pt.X, pt.Y);
				GL.Vertex2(pt.X + boxHalfWidth, pt.Y - pointerOffset);
				GL.Vertex2(pt.X + boxHalfWidth, pt.Y - pointerOffset - labelHeight - 1);
				GL.Vertex2(pt.X - boxHalfWidth, pt.Y - pointerOffset - labelHeight - 1);
				GL.Vertex2(pt.X - boxHalfWidth, pt.Y - pointerOffset);
				GL.End();
				// Both strings are centred horizontally on the tip. The lower row sits one text
				// height further from the tip than the upper row.
				glControl.DrawString(strArray, new Point(pt.X - ptHalfWidth - 1, pt.Y - pointerOffset), textColor);
				glControl.DrawString(lowerHeaderText, new Point(pt.X - halfWidthBRT - 1, pt.Y - pointerOffset - pointerSize), textColor);
				glControl.End2DGraphics();
			}
		}

		/// <summary>
		/// Returns true when every character is whitespace or a control character, and also for an
		/// empty string.
		/// </summary>
		private bool IsNonprintable(string leadinId)
		{
			return leadinId.All(c => char.IsWhiteSpace(c) || char.IsControl(c));
		}

		public override void ShowSelection()
		{
		}

		public override void DrawStretchOutline(int gripIndex, T3DVector offset)
		{
		}

		public override void DrawDragOutline(T3DVector offset)
		{
		}

		/// <summary>
		/// Adds only the node position, through the transform when one is set. A null node, or a
		/// null transform result, leaves the prism unchanged.
		/// </summary>
		public override void GetExtents(T3DRectPrism rect)
		{
			if (_Leadin.Node == null) return;
			if (_CoordsTransformDelegate == null)
			{
				rect.Include(_Leadin.Node.Coords);
			}
			else
			{
				T3DVector coords = _CoordsTransformDelegate(_Leadin.Node, true);
				if (coords != null)
					rect.Include(coords);
			}
		}

		/// <summary>
		/// Reports success without changing coords.
		/// </summary>
		public override bool Join(int mouseX, int mouseY, int targetGrip, ref T3DVector coords)
		{
			return true;
		}

		/// <summary>
		/// Refuses every join, whatever grip or moving object is passed.
		/// </summary>
		public override bool CanJoin(int grip, EVBaseViewObject movingObject)
		{
			return false;
		}

		/// <summary>
		/// Returns false with Point.Empty when the transform gives no coordinates, so callers skip
		/// drawing. The isCollar flag is passed straight to the transform.
		/// </summary>
		private bool WorldToScreen(BaseNode node, bool isCollar, out Point pt)
		{
			if (_CoordsTransformDelegate == null)
				return glControl.WorldToGLScreen(node.Coords, out pt);
			T3DVector coords = _CoordsTransformDelegate(node, isCollar);
			if (coords == null)
			{
				pt = Point.Empty;
				return false;
			}
			return glControl.WorldToGLScreen(coords, out pt);
		}

		/// <summary>
		/// Uses the entity's own placement when there is no transform; otherwise it passes the
		/// transformed node coordinates to the other PrintRender overload.
		/// </summary>
		internal void PrintRender(Graphics gr, Rectangle rect, IScalePrintViewport viewport, float screenPrint)
		{
			if (_CoordsTransformDelegate == null)
			{
				_Leadin.PrintRender(gr, rect, viewport, screenPrint);
			}
			else
			{
				_Leadin.PrintRender(gr, rect, viewport, _CoordsTransformDelegate(_Leadin.Node, true), screenPrint);
			}
		}
	}
}

namespace Galmevo.SPUground.ViewObjects
{
	/// <summary>
	/// View Object of SPUGPlane.
	/// </summary>
	public class SPUGPlaneViewObj : EVBaseViewObject, IViewObject
	{

		/// <summary>
		/// Null-propagating, so a missing Entity gives a null Blast rather than an exception.
		/// </summary>
		private SPUGBlast Blast { get { return Entity?.Owner as SPUGBlast; } }
		private SPUGPlaneClass _Plane { get { return (SPUGPlaneClass)Entity; } }

		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="ring">The entity associated with this view object</param>
		/// <param name="viewer">The viewer displaying this view object</param>
		public SPUGPlaneViewObj(SPUGPlaneClass ring, IDataView viewer)
		{
			Entity = ring;
			Viewer = viewer;
		}

		/// <summary>
		/// Draws object for picking
		/// </summary>
		public override void DrawForPicking()
		{
			// Picking uses the same visibility conditions as Draw, so hidden rings cannot be
			// selected. Blast is null-checked here, as in Draw.
			if (Blast != null && !_Plane.Layer.Frozen && _Plane.Visible && _Plane.BoundingPolygon.Count > 0 && Blast.HoleVisibilityMgr.IsVisible(SPHoleVisibilityType.RingExtents))
			{
				GL.LineWidth(1.0f);
				glControl.AddSelectName(this, null);
				GL.Begin(PrimitiveType.LineLoop);
				foreach (T3DVector vector in _Plane.BoundingPolygon)
					GL.Vertex3(glControl.WorldToVector3(vector));
				GL.End();
			}
		}

		/// <summary>
		/// Unlike DrawForPicking, this path does not test Layer.Frozen, so a frozen plane is still
		/// drawn.
		/// </summary>
		public override void Draw(Set<ViewObjectMode> mode)
		{
			if (Blast == null)
				return;
			GL.LineWidth(1.0f);
			if (_Plane.Visible && _Plane.BoundingPolygon.Count > 0 && Blast.HoleVisibilityMgr.IsVisible(SPHoleVisibilityType.RingExtents))
			{
				GL.Color3(glControl.GetColor(Entity.GetColor(glControl.BlackAndWhite, glControl.UseLayerColor)));
				// The layer line style applies only to the outline and is reset to Solid straight
				// afterwards, so the style does not carry over to later drawing.
				glControl.SetLineStyle(_Plane.Layer.LineStyle);
				GL.Begin(PrimitiveType.LineLoop);
				foreach (T3DVector vector in _Plane.BoundingPolygon)
					GL.Vertex3(glControl.WorldToVector3(vector));
				GL.End();
				glControl.SetLineStyle(BaseLayer.LayerLineStyle.Solid);

				Point p;

				// Draw ID at someplace on Ring
				if (Blast.HoleVisibilityMgr.IsVisible(SPHoleVisibilityType.RingID) &&
					_Plane.ID != "")
				{
					TextBlock text = TextBlock.CreateRightBlock();
					Color color = glControl.GetColor(Color.Blue);
					text.Add(_Plane.ID, color, glControl.BackColor);
					// The ID is anchored at the first polygon vertex, which exists because Count >
					// 0 was checked above.
					if (glControl.WorldToGLScreen(_Plane.BoundingPolygon[0], out p))
					{
						text.Draw(glControl, new Point(p.X, p.Y));
					}
				}

			}
		}

		public override void GetExtents(T3DRectPrism rect)
		{
			// An empty polygon leaves the prism unchanged.
			foreach (T3DVector vector in _Plane.BoundingPolygon)
				rect.Include(vector);
		}

		public override void ShowSelection()
		{
			// One grip per polygon vertex, drawn in the layer's locked state.
			foreach (T3DVector vector in _Plane.BoundingPolygon)
				glControl.DrawGrip(vector, Layer.Locked);
		}
	}
}

namespace Galmevo.SPUground.ViewObjects
{
    public class SPUGPlanViewViewObj : EVBaseViewObject, IViewObject
    {
        private SPUGBlast Blast { get { return Entity?.Owner as SPUGBlast; } }
        private SPUGPlanClass _Plan { get { return (SPUGPlanClass)Entity; } }

        /// <summary>
        /// Stores the entity and viewer; all later drawing reads the plan through Entity.
        /// </summary>
        public SPUGPlanViewViewObj(SPUGPlanClass entity, IDataView viewer)
        {
            Entity = entity;
            Viewer = viewer;
        }
        
        /// <summary>
        /// Draws surface hole for picking.
        /// </summary>
        public override void DrawForPicking()
        {
            // The outline is picked with a null name object, and each section line with its index.
            if (!_Plan.Layer.Frozen)
            {
                glControl.AddSelectName(this, null);
                GL.Begin(PrimitiveType.LineLoop);
                foreach (T3DVector vector in _Plan.BoundingPolygon)
                    GL.Vertex3(glControl.WorldToVector3(vector));
                GL.End();

                GL.Begin(PrimitiveType.Lines);
                int j = 0;
                foreach (var section in _Plan.Sections)
                {
                    // The boxed index j identifies which section was hit. It is the same int form
                    // that DrawDragOutline reads from SubSelection.
                    glControl.AddSelectName(this, (object)j);
                    GL.Vertex3(glControl.WorldToVector3(section.StartPt));
                    GL.Vertex3(glControl.WorldToVector3(section.EndPt));
                    j++;
                }
                GL.End();
            }
        }

        public override void Draw(Set<ViewObjectMode> mode)
        {
            // Apart from the Blast check, no visibility or frozen test is applied here.
            if (Blast == null)
                return;
            GL.LineWidth(1.0f);

            //draw polygon
            GL.Color3(glControl.GetColor(Entity.GetColor(glControl.BlackAndWhite, glControl.UseLayerColor)));
            glControl.SetLineStyle(_Plan.Layer.LineStyle);
            GL.Begin(PrimitiveType.LineLoop);
            foreach (T3DVector vector in _Plan.BoundingPolygon)
                GL.Vertex3(glControl.WorldToVector3(vector));
            GL.End();
            glControl.SetLineStyle(_Plan.Layer.LineStyle);

            //draw section
           
            GL.LineWidth(1.0f);
            GL.Color3(glControl.GetColor(Color.Green));
            GL.Begin(PrimitiveType.Lines);
            int i = 0;
                // Each section adds two vertices, giving one independent line segment per section.
                foreach (var section in _Plan.Sections)
                {
                    GL.Vertex3(glControl.WorldToVector3(section.StartPt));
                    GL.Vertex3(glControl.WorldToVector3(section.EndPt));
                    i++;
                }
            GL.End();

            //show section id
           glControl.SetLineStyle(BaseLayer.LayerLineStyle.Solid);

                Point p;
                int j = 0;
                foreach (var section in _Plan.Sections)
                {
                    TextBlock id = TextBlock.CreateRightBlock();
                    var color2 = (glControl.BlackBackground)?Color.White :glControl.GetColor(Color.Green);
                    // Sections are lettered by index through character code 65 onward, so index 0
                    // shows A, 1 shows B, and so on. Each letter is placed at the section's start
                    // point.
                    id.Add(((char)(j + 65)).ToString(), color2, glControl.BackColor);
                    if (glControl.WorldToGLScreen(section.StartPt, out p))
                    {
                        id.Draw(glControl, new Point(p.X, p.Y));
                    }
                    j++;

                }
            
                

            // Draw ID at someplace on Ring
            if (_Plan.Layer.ShowLabels &&
                _Plan.ID != "")
            {
                TextBlock text = TextBlock.CreateRightBlock();
                var color = (glControl.BlackBackground) ? Color.White : glControl.GetColor(Color.Blue);
                text.Add(_Plan.ID, color, glControl.BackColor);
                // First needs at least one polygon vertex whenever labels are shown and the ID is
                // not empty.
                if (glControl.WorldToGLScreen(_Plan.BoundingPolygon.First(), out p))
                {
                    text.Draw(glControl, new Point(p.X, p.Y));
                }
            }

        }

        public override void GetExtents(T3DRectPrism rect)
        {
            foreach (T3DVector vector in _Plan.BoundingPolygon)
                rect.Include(vector);
        }

        /// <summary>
        /// Grip numbering comes from the plan's GripCount and GetGrip. The stretch methods below
        /// treat indices below 4 as polygon grips and those from 4 up as section ends.
        /// </summary>
        public override void ShowSelection()
        {
            //show control points
            for (int i = 0; i < _Plan.GripCount(); i++)
            {
                T3DVector coords = _Plan.GetGrip(i);
                glControl.DrawGrip(coords, Layer.Locked);
            }
        }

        public override void DrawStretchOutline(int gripIndex, T3DVector offset)
        {
            GL.Color3(glControl.GetColor(Layer.LayerColor));
            GL.LineWidth(1.0f);
            // Grips 0 to 3 use the plan's own stretched polygon; other grips preview only the
            // affected section.
            if (gripIndex < 4)
            {
             GL.Begin(PrimitiveType.LineLoop);
              
                foreach (T3DVector vector in _Plan.GetStretchedBoundingPolygon(offset, gripIndex))
                    GL.Vertex3(glControl.WorldToVector3(vector));
                GL.End();
            }
            else // section supergrip
            {
                // Two grips per section: even grips move the start and odd grips move the end. For
                // example, grip 7 gives section (7-4)/2 = 1 and moves its end.
                int sectionID = (gripIndex -4)/ 2;
                SectionClass section = _Plan.Sections[sectionID];

                T3DVector sectionStart = new T3DVector(section.StartPt);
                T3DVector sectionEnd = new T3DVector(section.EndPt);
                if (gripIndex % 2 == 0)
                {
                    sectionStart = sectionStart + offset;
                    // The moved point is flattened onto the plan elevation, so offsets never lift
                    // a section off the plan.
                    sectionStart.Z = _Plan.Elevation;
                }
                else
                {
                    sectionEnd = sectionEnd + offset;
                    sectionEnd.Z = _Plan.Elevation;
                }

                GL.Begin(PrimitiveType.Lines);
                GL.Vertex3(glControl.WorldToVector3(sectionStart));
                GL.Vertex3(glControl.WorldToVector3(sectionEnd));
                GL.End();
            }
        }
        public override string StretchStatusText(int gripIndex, T3DVector offset)
        {

            if (gripIndex < 4)
            {
                // Polygon grips use the base status text.
                return base.StretchStatusText(gripIndex, offset);
            }
            else //section start or end grip
            {
                int sectionID = (gripIndex- 4) / 2;
                SectionClass section = _Plan.Sections[sectionID];

                T3DVector sectionStart = new T3DVector(section.StartPt);
                T3DVector sectionEnd = new T3DVector(section.EndPt);
                if (gripIndex % 2 == 0)
                {
                    sectionStart = sectionStart + offset;
                    sectionStart.Z = _Plan.Elevation;
                }
                else
                {
                    sectionEnd = sectionEnd + offset;
                    sectionEnd.Z = _Plan.Elevation;
                }
                // Uses the same grip-to-section mapping as DrawStretchOutline. It reports the
                // stretched segment's length, and its horizontal angle formatted with no decimals.
                var diff = sectionEnd - sectionStart;
                var distTxt = UnitsMgr.DisplayStrWithUnits(diff.Magnitude());
                var bearingTxt = UnitsMgr.DisplayStrWithUnits(diff.HorzAngle(), UnitType.Areal, "F0");
                return "Section: length=" + distTxt + ", bearing=" + bearingTxt;
            }
        }

        /// <summary>
        /// Previews a move: the whole polygon when nothing is sub-selected, otherwise one section
        /// shifted at both ends. Every point is flattened to the plan elevation.
        /// </summary>
        public override void DrawDragOutline(T3DVector offset)
        {
            GL.Color3(glControl.GetColor(Layer.LayerColor));
            GL.LineWidth(1.0f);
            //if subselection =null then entity selected
            if (_Plan.SubSelection == null)
            {
                GL.Begin(PrimitiveType.LineLoop);
                foreach (T3DVector vector in _Plan.BoundingPolygon)
                {
                    T3DVector offvec = vector + offset;
                    offvec.Z = _Plan.Elevation;
                    GL.Vertex3(glControl.WorldToVector3(offvec));
                }
                GL.End();

            }
            else //section is select
            {
                var sectionID = _Plan.SubSelection;
                // A SubSelection that is not an int draws nothing.
                if (sectionID is int intSectionID)
                {
                    var section = (SectionClass)_Plan.Sections[intSectionID];
                    var sectionStart = section.StartPt + offset;
                    var sectionEnd = section.EndPt + offset;
                    sectionStart.Z = _Plan.Elevation;
                    sectionEnd.Z = _Plan.Elevation;
                    GL.Begin(PrimitiveType.Lines);
                    GL.Vertex3(glControl.WorldToVector3(sectionStart));
                    GL.Vertex3(glControl.WorldToVector3(sectionEnd));
                    GL.End();
                }
            }

        }
    }
}

namespace Galmevo.SPUground.ViewObjects
{
	/// <summary>
	/// View Object of SPUGRing.
	/// </summary>
	public class SPUGRingViewObj : EVBaseViewObject, IViewObject
	{
		private SPUGBlast Blast { get { return Entity?.Owner as SPUGBlast; } }
		private SPUGRingClass _Ring { get { return Entity as SPUGRingClass; } }

		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="ring">The entity associated with this view object</param>
		/// <param name="viewer">The viewer displaying this view object</param>
		public SPUGRingViewObj(SPUGRingClass ring, IDataView viewer)
		{
			Entity = ring;
			Viewer = viewer;
		}

		/// <summary>
		/// Accepts every join, whatever grip or moving object is passed.
		/// </summary>
		public override bool CanJoin(int grip, EVBaseViewObject movingObject)
		{
			return true;
		}

		/// <summary>
		/// Draws ring for picking
		/// </summary>
		public override void DrawForPicking()
		{
			// Same visibility rules as Draw's outline, plus a frozen-layer check, so hidden rings
			// cannot be picked.
			if (Blast != null && !_Ring.Layer.Frozen && _Ring.Visible && _Ring.BoundingPolygon.Count > 0 && Blast.HoleVisibilityMgr.IsVisible(SPHoleVisibilityType.RingExtents))
			{
				glControl.AddSelectName(this, null);
				GL.Begin(PrimitiveType.LineLoop);
				foreach (T3DVector vector in _Ring.BoundingPolygon)
					GL.Vertex3(glControl.WorldToVector3(vector));
				GL.End();
			}
		}

		/// <summary>
		/// Scales each RGB channel by amt, and the alpha becomes opaque. For example, (200,100,50)
		/// at 0.4 gives (80,40,20).
		/// </summary>
		private Color Dim(Color color, double amt)
		{
			return Color.FromArgb(
					(int)(color.R * amt),
					(int)(color.G * amt),
					(int)(color.B * amt));
		}

		public override void Draw(Set<ViewObjectMode> mode)
		{
			if (Blast == null)
				return;
			GL.LineWidth(1.0f);

            if (_Ring.Visible && _Ring.BoundingPolygon.Count > 0 && Blast.HoleVisibilityMgr.IsVisible(SPHoleVisibilityType.RingExtents))
			{
				// When the blast shows only the current ring, every other ring is skipped.
				if (!Blast.ShowCurrentRingOnly || _Ring == Blast.FocussedRing)
				{
					GL.Color3(glControl.GetColor(Entity.GetColor(glControl.BlackAndWhite, glControl.UseLayerColor)));

					var focussedObject = glControl.FocussedObject as SPUGBasePlane;
					// Another SPUGBasePlane holding focus dims this ring to 40% brightness.
					if (focussedObject != null && focussedObject != _Ring)
					{
						GL.Color3(this.Dim(glControl.GetColor(Entity.GetColor(glControl.BlackAndWhite, glControl.UseLayerColor)),0.4));
					}

					glControl.SetLineStyle(_Ring.Layer.LineStyle);
					GL.Begin(PrimitiveType.LineLoop);
					foreach (T3DVector vector in _Ring.BoundingPolygon)
						GL.Vertex3(glControl.WorldToVector3(vector));
					GL.End();
					glControl.SetLineStyle(BaseLayer.LayerLineStyle.Solid);

					Point p;

					// Find most N+Z point for ID and Drill Direction

					T3DVector topRightVertex = _Ring.BoundingPolygon.Aggregate((i1, i2) => ((i1.X + i1.Z) > (i2.X + i2.Z) ? i1 : i2));

					// Draw ID at someplace on Ring

					if (Blast.HoleVisibilityMgr.IsVisible(SPHoleVisibilityType.RingID) && _Ring.ID != "")
					{
						TextBlock text = TextBlock.CreateRightBlock();
						Color color = glControl.BlackBackground ? Color.White : glControl.GetColor(Color.Blue);
						text.Add(_Ring.ID, color, glControl.BackColor);
						if (glControl.WorldToGLScreen(topRightVertex, out p))
						{
							text.Draw(glControl, new Point(p.X, p.Y));
						}

					}

					// Draw drill direction arrow
					if (Blast.HoleVisibilityMgr.IsVisible(SPHoleVisibilityType.RingDrillDirection))
					{
						// The shaft is one world unit along the ring normal. The arrowhead base
						// sits at 0.8 of that length, with barbs offset 0.1 either way along two
						// vectors perpendicular to the normal.
						double arrowLength = 1.0;
						double arrowheadLengthFraction = 0.8;
						double arrowHeadHalfBaseLength = 0.1;
						T3DVector arrowStart = topRightVertex;
						T3DVector arrowEnd = arrowStart + (arrowLength * _Ring.Normal);
						T3DVector arrowheadStart = arrowStart + (arrowheadLengthFraction * arrowLength * _Ring.Normal);
						SimplePlane normalPlane = new SimplePlane(_Ring.Normal, arrowStart);
						T3DVector orthoVector1;
						T3DVector orthoVector2;
						normalPlane.FindTwoOrthogonalVectors(out orthoVector1, out orthoVector2);

						// Ten vertices form five segments: the shaft, then four barbs from the tip
						// back to the base points.
						GL.Begin(PrimitiveType.Lines);
						GL.Vertex3(glControl.WorldToVector3(arrowStart));
						GL.Vertex3(glControl.WorldToVector3(arrowEnd));
						GL.Vertex3(glControl.WorldToVector3(arrowEnd));
						GL.Vertex3(glControl.WorldToVector3(arrowheadStart + (arrowHeadHalfBaseLength * orthoVector1)));
						GL.Vertex3(glControl.WorldToVector3(arrowEnd));
						GL.Vertex3(glControl.WorldToVector3(arrowheadStart + (-arrowHeadHalfBaseLength * orthoVector1)));
						GL.Vertex3(glControl.WorldToVector3(arrowEnd));
						GL.Vertex3(glControl.WorldToVector3(arrowheadStart + (arrowHeadHalfBaseLength * orthoVector2)));
						GL.Vertex3(glControl.WorldToVector3(arrowEnd));
						GL.Vertex3(glControl.WorldToVector3(arrowheadStart + (-arrowHeadHalfBaseLength * orthoVector2)));

						GL.End();
					}
				}
			}
		}

		public override void GetExtents(T3DRectPrism rect)
		{
			// An empty polygon leaves the prism unchanged.
			foreach (T3DVector vector in _Ring.BoundingPolygon)
				rect.Include(vector);
		}

		public override void ShowSelection()
		{
			foreach (T3DVector vector in _Ring.BoundingPolygon)
				glControl.DrawGrip(vector, Layer.Locked);
		}

	}
}
