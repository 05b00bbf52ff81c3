/*
 * Models an underground blast hole that may belong to a ring, and turns its collar, toe, uncharged
 * collar and loading into on-screen labels, printed drawings, info text, DXF output and report
 * rows. Ring membership goes through SetRing, Unlink and Link, which keep the ring's Holes list
 * and bounding polygon in step with the hole and put it back at its old list position when it is
 * relinked. Collar and toe edits go through SetHoleCoordinates, which derives Length, Angle and
 * Bearing from the two end points and then calls DrillHole; Move and ReverseCoordinates take the
 * same path, as does the AddHole overload that is given a toe. Most display, label and report
 * members read the owning SPUGBlast's visibility manager, settings or resources, so they expect
 * Owner to be a SPUGBlast. The class also holds static hole-name checks and the code that splices
 * the hole into or out of a chain of surface ties.
 */
namespace Galmevo.SPUground.Entities
{
	using System;
	using System.IO;
	using System.Xml;
	using System.Text;
	using System.Linq;
	using System.Drawing;
	using System.Collections;
	using System.Collections.Generic;
	using System.Drawing.Drawing2D;
	using System.Windows.Forms;

	using Calnoza.Utils;
	using Calnoza.Utils.IO;
	using Calnoza.WinForms;
	using static QuateLio.UndoManager;
	using QuateLio;
	using static QuateLio.UndoOperation;

	using Galmevo.EVLibrary;
	using Galmevo.EVLibrary.Classes;
	using Galmevo.CommonDesign;
	using Galmevo.CommonDesign.Classes;
	using Galmevo.CommonDesign.Controls;
	using Galmevo.RMLibrary;
	using Galmevo.SPReporting.Classes;
	using Galmevo.WinForms;
	using Galmevo.SPUground.Classes;
	using Galmevo.SPUground.Properties;
	using Galmevo.SPUground.Forms;
	using Galmevo.SPUground.ViewObjects;
	using System.Xml.Linq;
	using DevExpress.XtraPrinting;

	/// <summary>
	/// Represents a Blast hole with no concept of loading.
	/// Includes ring information
	/// </summary>
	[XSerializable()]
	public class SPUGHole : BaseHole, ILoadingRulesHoleData, IBlastHoleData, IHoleLoading
    {
		/// <summary>
		/// The ring this hole belongs to, or null for an unassigned hole. Setting Ring runs
		/// SetRing, which keeps the ring's Holes list in step. Writing this field directly, as
		/// AssignData does for copies, leaves that list untouched.
		/// </summary>
		internal SPUGBasePlane _Ring;
		// The hole's place in its ring, kept by Unlink so that Link puts it back there
		int _Index = -1;
        /// <summary>
        /// Copied into the report row by MakeReportItem; it stays -1 until something assigns it.
        /// </summary>
        public int ReportSequence { get; set; } = -1;

		/// <summary>
		/// Static and writable, so changing it affects every later reader of the default.
		/// </summary>
		public static double DEFAULT_HOLE_DIAMETER = 89.0;
		private const string UNKNOWN_VALUE = "";		//	needed for sequence where not backsighted
		private const string UNASSIGNED_TIME = "-";
		private const string UNPROGRAMMED_DET = "";		// used to show 'unknown' det delay where EBS enabled and no timing assigned (when undoing delete for example)

		private const string TEXT_SEPARATOR = ",";
		private const string TEXT_SEPARATOR2 = "/";

		/// <summary>
		/// Depth along the hole from the collar, or null when no value is set. Dragging the third
		/// grip clamps it to 0..Length, and a null value removes that grip (see GripCount).
		/// </summary>
		private double? _UnchargedCollar;

		/// <summary>
		/// The setter unlinks the hole from its current ring and links it into the new one; see
		/// SetRing.
		/// </summary>
		public SPUGBasePlane Ring
		{
			get { return _Ring; }
			set { SetRing(value); }
		}
		
		public double? UnchargedCollar 
		{ 
			get { return _UnchargedCollar; } 
			set { SetUnchargedCollar(value); } 
		}

		// General information

		public string RingID
		{
			// Gives an empty string rather than null when there is no ring, so callers such as
			// IsValidHoleName can read its Length directly.
			get { return _Ring?.ID ?? string.Empty; }
		}

		/// <summary>
		/// Null unless the ring is a SPUGRingClass, so unassigned holes and other SPUGBasePlane
		/// types have no dip. The ring works the value out from the collar-to-toe vector.
		/// </summary>
		public double? Dip
		{
			get
			{
				SPUGRingClass ring = _Ring as SPUGRingClass;
				if (ring != null)
				{
					return ring.HoleDip(ToePt - Coords);
				}
				return null;
			}
		}

		/// <summary>
		/// Same rule as Dip: only a SPUGRingClass ring can give a dump value, which it works out
		/// from the collar-to-toe vector.
		/// </summary>
		public double? Dump
		{
			get
			{
				SPUGRingClass ring = _Ring as SPUGRingClass;
				if (ring != null)
				{
					return ring.HoleDump(ToePt - Coords);
				}
				return null;
			}
		}

		/// <summary>
		/// Moves only the toe. The ring supplies a direction for the given dip and dump, which is
		/// scaled by the current Length and added to the collar, so the collar and the length stay
		/// fixed. Nothing happens when the hole has no SPUGRingClass ring or when either value is
		/// null, so dip and dump cannot be set one at a time.
		/// </summary>
		public void SetDipDump(double? dip, double? dump)
		{
			SPUGRingClass ring = _Ring as SPUGRingClass;
			if ((ring != null) && (dip != null) && (dump != null))
			{
				SetToePoint(Coords + (Length * ring.GetDipDumpEndPoint((double)dip, (double)dump)));
			}
		}

		

		#region Constructors

		/// <summary>
		/// Parameterless form, used by Clone before AssignData fills in the fields; the hole starts
		/// with no ring.
		/// </summary>
		public SPUGHole()
		{
			_Ring = null;
		}

		/// <summary>
		/// Builds a hole from collar coordinates and design data. The ring stays unset, so no ring
		/// list is touched until a ring is assigned.
		/// </summary>
		public SPUGHole(T3DVector coords, SPUGHoleDesignData data)
		{
			_Ring = null;

			InternalCreate(coords, data);
		}

		/// <summary>
		/// Runs the design-data constructor first, then replaces the identity with the given Guid.
		/// </summary>
		public SPUGHole(T3DVector coords, SPUGHoleDesignData data, Guid guid)
			: this(coords, data)
		{
			_Guid = guid;
		}

		/// <summary>
		/// Copies the design values in, including a loading template bound to this hole. SliceDir
		/// starts equal to the bearing, as it does wherever this class recomputes the bearing.
		/// </summary>
		private void InternalCreate(T3DVector coords, SPUGHoleDesignData data)
		{
			_Coords.AssignData(coords);
			Length = data.Length;
			Angle = data.Angle;
			Diameter = data.Diameter;
			Loading.AssignTemplate(data.Loading, this, 0.001);
			Loading.LoadingFactor = data.LoadingFactor;
			Bearing = data.Bearing;
      SliceDir = data.Bearing;
			HoleType = data.HoleType;
			DrillMethod = data.DrillMethod;
		}

		#endregion ructors

		#region Setting or ith Ring


		/// <summary>
		/// Unlink runs first: the hole leaves the old ring's Holes list and records its index
		/// there. Link then adds it to the new ring using that same index, so the hole lands at the
		/// same position when the new list is long enough and at the end otherwise. Passing null
		/// only detaches the hole.
		/// </summary>
		public void SetRing(SPUGBasePlane ring)
		{
			Unlink();
			_Ring = ring;
			Link();
		}

		#endregion

		#region Setting of UnchargedCollar

		/// <summary>
		/// The value is stored before the loading is updated. In-hole timing is then recalculated
		/// and the display invalidated, so the change reaches both the drawing and the labels.
		/// </summary>
		public void SetUnchargedCollar(double? value)
		{
			_UnchargedCollar = value;
			Loading.ApplyUnchargedCollar(value);

			// Keeps the marked safety hole at its latest position.
			CalcInholeTiming();			
			InvalidateDisplay();
		}

		/// <summary>
		/// Reads the uncharged collar back from the loading without reapplying it. An empty
		/// loading, or one that reports no value, leaves the current field as it is rather than
		/// clearing it.
		/// </summary>
		public void InitialiseUnchargedCollar()
		{
			if (Loading.IsEmpty == false)
			{
				double? collarValue = Loading.GetUnchargedCollar();
				if (collarValue != null)
				{
					_UnchargedCollar = collarValue;
				}
			}
		}

		#endregion

		#region Hole Geometry from eleation help

		/// <summary>
		/// Finds where the hole crosses the horizontal plane at the given elevation, using the
		/// actual toe or the design-track toe. Elevations beyond either end clamp to the collar or
		/// the toe. A flat hole, with end heights within 0.01 of each other, only answers when the
		/// elevation is within 0.1 of the collar, and gives null otherwise.
		/// </summary>
		public override T3DVector CalculatePointAtElevation(double elevation, bool useActual)
		{
			T3DVector toe = (useActual) ? ToePt : DesignTrackToe();
			bool isFlat = (Math.Abs(_Coords.Z - toe.Z) < 0.01);
			if (isFlat)
			{
				if (Math.Abs(elevation - _Coords.Z) < 0.1)
				{
					return new T3DVector(_Coords);
				}
				else
				{
					return null;
				}
			}

			// There are two branches because the hole can run down (collar above toe) or up. Each
			// branch clamps elevations outside its span to the nearer end.
			if (_Coords.Z > toe.Z)
			{
				if (elevation > _Coords.Z)
				{
					return new T3DVector(_Coords);
				}
				else if (elevation < toe.Z)
				{
					return new T3DVector(toe);
				}
			}
			else
			{
				if (elevation < _Coords.Z)
				{
					return new T3DVector(_Coords);
				}
				else if (elevation > toe.Z)
				{
					return new T3DVector(toe);
				}
			}

			// Linear interpolation by height. Collar Z 100, toe Z 90 and elevation 95 give
			// (100-95)/(100-90) = 0.5, the point halfway along the hole. The flat check above
			// keeps the divisor away from zero.
			return T3DVector.FindIntermediate(_Coords, toe, (_Coords.Z - elevation) / (_Coords.Z - toe.Z));
		}

		#endregion

		// Overridden Methods

		#region Overridden Methods

		/*
		 * grip values:-
		 *		-1
		 *		 0		Hole Collar
		 *		 1		Hole Toe
		 *		 2		Hole uncharged collar
		 *		 3		Charge boundary %age of maxindex
		 */
		public override void Move(T3DVector offset, int grip)
		{
			// Grip -1 shifts collar and toe together, 0 moves only the collar, 1 only the toe, and
			// 2 drags the uncharged collar; any other grip changes nothing. StartMove and
			// AfterMove bracket every case, so the ring bounds are rebuilt even for grips with no
			// effect.
			StartMove();
			if (grip == -1)
			{
				SetHoleCoordinates(_Coords + offset, ToePt + offset);
			}
			else if (grip == 0)
			{
				SetHoleCoords(_Coords + offset);
			}
			else if (grip == 1)
			{
				SetToePoint(ToePt + offset);
			}
			else if (grip == 2)
			{
				// move the uncharged collar.  The whole point of this one is the user can set the uncharged
				// collar on a particular zone, achieve desired gassing, then set the carried forward uncharged
				// collar on all holes in one step.  If we just use the move range, we will get inconsistencies
				// due to rounding errors.
				//
				T3DVector ucDir = ToePt.Sub(Coords);
				// The dragged point is projected onto the unit collar-to-toe direction to get the
				// new depth, so motion across the hole is ignored.
				ucDir.Normalize();
				T3DVector ucPt = GetPointDownHole(_UnchargedCollar ?? 0d);
				T3DVector dest = ucPt.Add(offset).Sub(Coords);
				double newUCDepth = ucDir.DotProduct(dest);
				// The depth is clamped to the hole and then rounded to 0.1. A projected depth of
				// 3.46 becomes Math.Round(34.6)/10 = 3.5, and -0.4 clamps to 0. Assigning through
				// the property runs SetUnchargedCollar, which updates the loading and the timing.
				if (newUCDepth < 0) { newUCDepth = 0; }
				if (newUCDepth > Length) { newUCDepth = Length; }
				UnchargedCollar = Math.Round(newUCDepth * 10d) / 10d;
			}

			AfterMove();
		}

		/// <summary>
		/// After the base handling, the ring's bounding polygon is rebuilt so that it follows the
		/// moved collar or toe.
		/// </summary>
		public override void AfterMove()
		{
      base.AfterMove();

			// Update Ring Boundaries
			if (_Ring != null)
			{
				_Ring.UpdateBoundingPolygon();
			}
		}

		public override string ToString()
		{
			return GetFullHoleID();
		}

		/// <summary>
		/// Gives the ring-qualified ID: ring R3 and hole 12 give R3/12. A hole with no ring, or
		/// whose ring ID is null, gives only the hole ID. SplitHoleID undoes this format.
		/// </summary>
		protected override string GetFullHoleID()
		{
			string ringId = _Ring?.ID;
			if (ringId != null)
			{
				return ringId + "/" + HoleID;
			}
			return HoleID;
		}

		/// <summary>
		/// Two entities match only when both are SPUGHole and they share the same ring instance; no
		/// other entity type ever matches.
		/// </summary>
		public override bool IsExact(IEntity testEntity)
		{
			SPUGHole testHole = testEntity as SPUGHole;
			if (testHole == null)
			{
				return false;
			}
			return (Ring == testHole.Ring);
		}

		/// <summary>
		/// checks is a particular hole is visible
		/// </summary>
		/// <returns></returns>
		public override bool IsVisible()
		{
			// Inside a SPUGBlast a hole is shown only when all of these pass: the base check, the
			// hole-type filter, the ring's visibility (the blast's unassigned ring for a hole with
			// none), the current-ring filter and the EBS logger filter. Other owners fall back to
			// the base check.
			SPUGBlast blast = Owner as SPUGBlast;
			if (blast != null)
			{
				if (base.IsVisible() && blast.HoleVisibilityMgr.IsHoleVisible(HoleType))
				{
					if (_Ring?.Visible ?? blast.RingManager.UnassignedRing.Visible)
					{
						// With a focussed ring and ShowCurrentRingOnly set, only holes of that
						// ring pass; in every other case every hole passes this step.
						if ((blast.FocussedRing == null) || !blast.ShowCurrentRingOnly || (this != null && Ring == blast.FocussedRing))
						{
							return blast.HoleVisibilityMgr.EbsLoggerVisible(this);
						}
					}
				}
				return false;
			}
			return base.IsVisible();
		}

		/// <summary>
		/// With no focussed ring every hole counts as focussed. With one, only that ring's holes
		/// do, so unassigned holes are unfocussed while a ring has focus.
		/// </summary>
		public override bool IsFocussed()
		{
			SPUGBlast blast = Owner as SPUGBlast;
			if (blast != null)
			{
				if (blast.FocussedRing != null)
				{
					return (_Ring == blast.FocussedRing);
				}
				return true;
			}
			return base.IsFocussed();
		}

		/// <summary>
		/// Only the OpenGL view gets a timing view object. The data argument must be the set of
		/// visibility types to draw, since it is cast to that type.
		/// </summary>
		public override IViewObject GetTimingViewObject(IDataView viewer, object data)
		{
			if (!(viewer is EVOpenGLControl))
			{
				return null;
			}

			return new SPTimingHoleViewObj(this, viewer, (Set<SPHoleVisibilityType>)data);
		}

		/// <summary>
		/// Prints a yellow, black-outlined circle at the depth of each initiation point in the
		/// loading. The marker radius is 2 mm in display units, enlarged 2.5 times when screenPrint
		/// is 0.
		/// </summary>
		public void PrintRenderBoosters(Graphics gr, Rectangle rect, IScalePrintViewport viewport, float screenPrint)
		{
			if (Owner == null)
				return;
			if (IsVisible() == false)
				return;

			float boostSize = GraphicsUnitConverter.Convert(2, GraphicsUnit.Millimeter, GraphicsUnit.Display);
			if (screenPrint == 0)
				boostSize *= 2.5f;

			foreach (InitiationPoint iPt in Loading.InitPoints)
			{
				Point boostPt = viewport.WorldToRect(GetPointDownHole(iPt.Depth), rect);
				gr.FillEllipse(Brushes.Yellow, boostPt.X - boostSize, boostPt.Y - boostSize, (2 * boostSize) + 1, (2 * boostSize) + 1);
				gr.DrawEllipse(Pens.Black, boostPt.X - boostSize, boostPt.Y - boostSize, (2 * boostSize) + 1, (2 * boostSize) + 1);
			}
		}

		/// <summary>
		/// Printing draws in layers: the exception triangles and the collar circle, then the dashed
		/// design track, then coloured charge lines over it, then labels and in-hole times. Nothing
		/// is drawn for a hole with no owner or a hole that is hidden.
		/// </summary>
		public override void PrintRender(Graphics gr, Rectangle rect, IScalePrintViewport viewport, float screenPrint)
		{
			if (Owner == null)
				return;
			if (IsVisible() == false)
				return;

			float lineWidth = 6;
			float circleSize = GraphicsUnitConverter.Convert(1, GraphicsUnit.Millimeter, GraphicsUnit.Display);
			if (screenPrint == 0)
				circleSize *= 2.5f;
			float[] stemDashPattern = { 2.0F, 4.0F };
			float[] deckDashPattern = { 4.0F, 2.0F };

			// Every visibility check below goes through this cast, so the owner must implement
			// IHoleVisibilityOwner.
			IHoleVisibilityOwner ownerObject = Owner as IHoleVisibilityOwner;
			if (ownerObject.HoleVisibilityMgr.IsVisible(SPHoleVisibilityType.HoleCollar))
			{
				PrintRenderHoleColourCircle(gr, rect, viewport);

				//	we must first create a dotted line for the design, then overlay that with a Red solid line for the explosives

				Color clr = viewport.CheckPrintColor(base._Layer.LayerColor);
				Color crclr = Color.White;
				// The collar fill shows the loading state: aqua when the hole is loaded, white
				// otherwise. Both colours pass through CheckPrintColor, so print settings can
				// change them.
				if (Loading.IsHoleLoaded()) crclr = Color.Aqua;
				crclr = viewport.CheckPrintColor(crclr);
				using (Pen circlePen = new Pen(clr))
				using (Brush circleBrush = new SolidBrush(crclr))
				{
					Point nPt = viewport.WorldToRect(_Coords, rect);
					gr.FillEllipse(circleBrush, nPt.X - circleSize, nPt.Y - circleSize, (2 * circleSize) + 1, (2 * circleSize) + 1);
					gr.DrawEllipse(circlePen, nPt.X - circleSize, nPt.Y - circleSize, (2 * circleSize) + 1, (2 * circleSize) + 1);
				}
			}

			// Hole Design Tracks					
			if (ownerObject.HoleVisibilityMgr.IsVisible(SPHoleVisibilityType.HoleDesignTrack))
			{
				using (Pen stemPen = new Pen(viewport.CheckPrintColor(Color.Black), lineWidth))
				using (Pen deckPen = new Pen(viewport.CheckPrintColor(Color.Black), lineWidth))
				{
					stemPen.DashStyle = DashStyle.Custom;
					stemPen.DashPattern = stemDashPattern;
					deckPen.DashStyle = DashStyle.Custom;
					deckPen.DashPattern = deckDashPattern;
					// Only stemming decks are drawn as design track. Air stemming uses the
					// short-dash pen and other stemming uses the long-dash pen.
					foreach (var item in Loading.Decks)
					{
						if (item.Explosive.Stemming == true)
						{
							T3DVector stemStart = GetPointDownHole(item.DeckStart);
							T3DVector stemEnd = GetPointDownHole(item.DeckEnd);
							gr.DrawLine(item.Explosive.IsAir() ? stemPen : deckPen, viewport.WorldToRect(stemStart, rect), viewport.WorldToRect(stemEnd, rect));
						}
					}

					// Loading

					if (Charges.Length != 0 && ownerObject.HoleVisibilityMgr.IsVisible(SPHoleVisibilityType.Charges))
					{
						// Every deck is then drawn as a solid line in its lookup colour over the
						// dashed track, with the second GetPointDownHole argument set. This runs
						// only when the hole has charges and the Charges view is on.
						using (Pen loadPen = new Pen(viewport.CheckPrintColor(Color.Red), lineWidth))
						{
							foreach (var item in Loading.Decks)
							{
								loadPen.Color = viewport.CheckPrintColor(LoadingColourLookup.GetDeckColor(item));
								T3DVector deckStart = GetPointDownHole(item.DeckStart, true);
								T3DVector deckEnd = GetPointDownHole(item.DeckEnd, true);
								gr.DrawLine(loadPen, viewport.WorldToRect(deckStart, rect), viewport.WorldToRect(deckEnd, rect));
							}
						}
					}
				}
			}
			// Label

			if (_Layer.ShowLabels)
			{
				if (ownerObject.HoleVisibilityMgr.IsVisible(SPHoleVisibilityType.HoleLabels))
				{
					Color clrText = viewport.CheckPrintColor(Color.Blue);
					TextBlock lblLeft = GetLeftTextBlock(clrText, Color.White);
					TextBlock lblRight = GetRightTextBlock(clrText, Color.White);

					Point pt;
					// Labels hang from the collar or from the toe, depending on the blast's
					// HoleIdsAtCollar setting. Owners that are not blasts use the collar.
					if (Owner is SPUGBlast blast)
					{
						pt = blast.UserSettings.HoleIdsAtCollar ? viewport.WorldToRect(Coords, rect) : viewport.WorldToRect(ToePt, rect);
					}
					else
					{
						pt = viewport.WorldToRect(Coords, rect);
					}
					
					SizeF extents = gr.MeasureString("A", viewport.TextPrintFont);
					// Offsets are measured in character cells: the width or height of A in the
					// print font times half the configured offset. An A 10 units wide with
					// TextXOffset 3 gives 15. The right block gets the negated x offset, so the
					// two blocks sit on either side of the anchor.
					int xOffset = Convert.ToInt32(extents.Width * (Convert.ToSingle(ownerObject.HoleVisibilityMgr.TextXOffset) / 2));
					int yOffset = Convert.ToInt32(extents.Height * (Convert.ToSingle(ownerObject.HoleVisibilityMgr.TextYOffset) / 2));

					lblLeft.PrintRender(gr, viewport, pt, xOffset, yOffset, ownerObject.HoleVisibilityMgr.TextAngle);
					lblRight.PrintRender(gr, viewport, pt, -xOffset, yOffset, ownerObject.HoleVisibilityMgr.TextAngle);
				}

				if (ownerObject.HoleVisibilityMgr.IsVisible(SPHoleVisibilityType.InholeNominal) && IsFocussed())
				{
					// With ShowFirstTimeOnly, each charge's mean time is printed at the charge's
					// end depth; otherwise each initiation point's time is printed at its own
					// depth.
					if (BlastContext.Context.SPDesignData.ShowFirstTimeOnly)
					{
						foreach (var ci in Charges)
						{
							double holeTime = ci.MeanTime;
							Color displayColor = Color.Blue;
							string sTime;
							// An undefined EBS time prints ?, a time at or above the firing limit
							// prints -, and any other time prints as whole milliseconds.
							if (holeTime == ISResource.EBS_UNDEF_TIME)
							{
								sTime = " ?";
							}
							else if (holeTime >= BaseNode.MAX_FIRING_TIME)
							{
								sTime = " -";
							}
							else
							{
								sTime = string.Format(" {0:F0}ms", holeTime);
							}

							T3DVector downHole = GetPointDownHole(ci.EndDepth);
							using (Brush b = new SolidBrush(viewport.CheckPrintColor(displayColor)))
								gr.DrawString(sTime, viewport.TextPrintFont, b, viewport.WorldToRect(downHole, rect));
						}
					}
					else
					{
						foreach (var inPt in InitPoints)
						{
							// Only EBS points carry a programmed time here. Non-EBS points keep
							// the undefined value and therefore print ?.
							double holeTime = ISResource.EBS_UNDEF_TIME;
							Color displayColor = Color.Blue;
							if (inPt.EBS)
							{
								holeTime = inPt.InitPt.ProgramTime;
							}
							string sTime;
							if (holeTime == ISResource.EBS_UNDEF_TIME)
							{
								sTime = " ?";
							}
							else if (holeTime >= BaseNode.MAX_FIRING_TIME)
							{
								sTime = " -";
							}
							else
							{
								sTime = string.Format(" {0:F0}ms", holeTime);
								// A safety point turns purple only when its time is valid.
								if (inPt.Safety) { displayColor = Color.Purple; }
							}

							if (ownerObject.HoleVisibilityMgr.IsVisible(SPHoleVisibilityType.InitiatorDepth))
							{
								sTime += "@" + UnitsMgr.DisplayStrWithUnits(inPt.Depth, UnitType.Distance, "F1");
							}
							T3DVector downHole = GetPointDownHole(inPt.Depth);
							using (Brush b = new SolidBrush(viewport.CheckPrintColor(displayColor)))
								gr.DrawString(sTime, viewport.TextPrintFont, b, viewport.WorldToRect(downHole, rect));
						}
					}
				}
			}
		}

		/// <summary>
		/// Shows coloured bubbles on the hole collar, ala Wenco display
		/// </summary>
		/// <param name="gr"></param>
		/// <param name="rect"></param>
		/// <param name="viewport"></param>
		private void PrintRenderHoleColourCircle(Graphics gr, Rectangle rect, IScalePrintViewport viewport)
		{
			// The triangle size scales with the print scale. The anchor follows the same
			// collar-or-toe choice as the labels.
			float ballSize = (float)(viewport.PrintScale * 30);
			Point nPt = ((SPUGBlast)Owner).UserSettings.HoleIdsAtCollar ? viewport.WorldToRect(_Coords, rect) : viewport.WorldToRect(ToePt, rect);

			SPUGBlast blast = Owner as SPUGBlast;
			// Create triangle path.
			PointF[] pathPoints ={
				new PointF(0.0f, (-ballSize) + 0.0f),
				new PointF((ballSize * 0.87f) + 0.0f, (ballSize * 0.5f) + 0.0f),
				new PointF((-ballSize * 0.87f) + 0.0f, (ballSize * 0.5f) + 0.0f)};

			// The path points form an equilateral triangle centred on the origin, with vertices
			// 120 degrees apart (0.87 and 0.5 are the sine and cosine of 60 and 30 degrees).
			// Graphics.Transform returns a copy of the matrix, so this saved value can restore the
			// caller's transform before each triangle and in the finally block.
			var spin = gr.Transform;
			using (GraphicsPath drawPath = new GraphicsPath())
			{
				try
				{
					drawPath.AddPolygon(pathPoints);

					// Each logging-exception view type tests its own bit of LoggingException. Each
					// bit that is set draws the triangle in its own colour, rotated by 0, 20, 40
					// and so on up to 120 degrees, so several exceptions on one hole fan out
					// instead of overlapping.
					if (blast.HoleVisibilityMgr.IsVisible(SPHoleVisibilityType.LogExBlockedHole))
					{
						if ((LoggingException & 0x08) != 0)
						{
							gr.TranslateTransform(nPt.X, nPt.Y);
							gr.FillPolygon(Brushes.Purple, pathPoints);
						}
					}

					if (blast.HoleVisibilityMgr.IsVisible(SPHoleVisibilityType.LogExExtraDet))
					{
						if ((LoggingException & 0x02) != 0)
						{
							// The transform is reset before translating; otherwise this
							// translation and rotation would stack on top of the previous
							// triangle's.
							gr.Transform = spin;

							gr.TranslateTransform(nPt.X, nPt.Y);
							gr.RotateTransform(20, MatrixOrder.Prepend);
							gr.FillPolygon(Brushes.Green, pathPoints);
						}
					}

					if (blast.HoleVisibilityMgr.IsVisible(SPHoleVisibilityType.LogExExtraHole))
					{
						if ((LoggingException & 0x01) != 0)
						{
							gr.Transform = spin;

							gr.TranslateTransform(nPt.X, nPt.Y);
							gr.RotateTransform(40, MatrixOrder.Prepend);
							gr.FillPolygon(Brushes.DarkGreen, pathPoints);
						}
					}

					if (blast.HoleVisibilityMgr.IsVisible(SPHoleVisibilityType.LogExMissingDet))
					{
						if ((LoggingException & 0x04) != 0)
						{
							gr.Transform = spin;

							gr.TranslateTransform(nPt.X, nPt.Y);
							gr.RotateTransform(60, MatrixOrder.Prepend);
							gr.FillPolygon(Brushes.Orange, pathPoints);
						}
					}

					if (blast.HoleVisibilityMgr.IsVisible(SPHoleVisibilityType.LogExNoLog))
					{
						if ((LoggingException & 0x20) != 0)
						{
							gr.Transform = spin;

							gr.TranslateTransform(nPt.X, nPt.Y);
							gr.RotateTransform(80, MatrixOrder.Prepend);
							gr.FillPolygon(Brushes.Red, pathPoints);
						}
					}

					if (blast.HoleVisibilityMgr.IsVisible(SPHoleVisibilityType.LogExNotDrilled))
					{
						if ((LoggingException & 0x10) != 0)
						{
							gr.Transform = spin;

							gr.TranslateTransform(nPt.X, nPt.Y);
							gr.RotateTransform(100, MatrixOrder.Prepend);
							gr.FillPolygon(Brushes.Blue, pathPoints);
						}
					}

					if (blast.HoleVisibilityMgr.IsVisible(SPHoleVisibilityType.LogExDeleted))
					{
						if ((LoggingException & 0x40) != 0)
						{
							gr.Transform = spin;

							gr.TranslateTransform(nPt.X, nPt.Y);
							gr.RotateTransform(120, MatrixOrder.Prepend);
							gr.FillPolygon(Brushes.Red, pathPoints);
						}
					}
				}
				finally
				{
					// Restores the caller's transform even if drawing throws.
					gr.Transform = spin;
				}
			}
		}

		/// <summary>
		/// An index out of range, including any index on a hole with no decks, gives 0 instead of
		/// throwing.
		/// </summary>
		public double UngassedDeckLength(int iDeck)
		{
			if ((iDeck < 0) || (iDeck > Loading.NumDecks - 1))
			{
				return 0;
			}
			return Loading.Decks[iDeck].UngassedLength;
		}

		//	reports

		protected override void MakeReportItem()
		{
			// Builds the report row. Decks and initiation points come from FinalLoading, while
			// ExplosiveEnergy and the initiator load-order count read Loading.
			RPTHole item = new RPTHole();
			HoleLoading holeLoad = FinalLoading;

			item.HoleID = this.HoleID;
			item.Sequence = ReportSequence;
			if (Ring != null)
			{
				item.RingID = Ring.ID;
			}

			item.Diameter = Diameter;
			item.DrillName = "Drill " + UnitsMgr.DisplayStrWithUnits(Diameter, UnitType.holeDiameter);
			// just collapse the uncharged collar property into the stemming since we are ust writing the length
			if (holeLoad.Decks[0].Explosive.Stemming == true)
			{
				item.Stemming = UnitsMgr.Convert(holeLoad.Decks[0].Length, UnitType.Distance);
			}
			else
			{
				item.Stemming = 0d;
			}
			// Stemming holds the first deck's length only when that deck is stemming, and 0
			// otherwise. The uncharged collar falls back to that stemming value when it is null.
			item.UnchargedCollar = UnchargedCollar ?? item.Stemming;

			item.Depth = UnitsMgr.Convert(Length, UnitType.Length);
			item.DrillAngle = UnitsMgr.Convert(Angle, UnitType.HoleAngle);
			item.DrillBearing = UnitsMgr.Convert(Bearing, UnitType.Azimuth);
			item.Water = UnitsMgr.Convert(AmtWater, UnitType.Distance);
			item.WetSides = UnitsMgr.Convert(WetSides, UnitType.Distance);
			item.DesignDepth = UnitsMgr.Convert(DesignLength, UnitType.Distance);
			item.HoleType = BlastContext.Context.SPDesignData.HoleDefaults[HoleType].Name;
			// Report codes are 1-based, so HoleType 0 is reported as 1.
			item.HoleTypeCode = HoleType + 1;

			item.Comments = this.Comment;
			item.XCoord = UnitsMgr.Convert(Coords.X, UnitType.Distance);
			item.YCoord = UnitsMgr.Convert(Coords.Y, UnitType.Distance);
			item.ZCoord = UnitsMgr.Convert(Coords.Z, UnitType.Distance);
			item.DrillAngle = UnitsMgr.Convert(Angle, UnitType.HoleAngle);
			item.DrillBearing = UnitsMgr.Convert(Bearing, UnitType.Azimuth);
			item.ExplosiveEnergy = Loading.ExplosiveEnergy;
			// The loading-chart preferences come from the owner, so it must be a SPUGBlast. The
			// diagram is requested at height 1200 and width 800.
			item.HoleDiagram = GetHoleDiagram(1200, 800, (Owner as SPUGBlast).SPDefaultValues.LoadingChartPrefs);

			//	populate the initiators for the bottom 3

			List<InitiationPoint> points = holeLoad.InitPoints.OrderBy(x => x.Depth).ToList();
			// The points are sorted by ascending depth, so slot 1 holds the initiation point
			// nearest the collar. Up to four slots are filled; any further points appear only in
			// the Initiators list built below.
			if (points.Count > 0)
			{
				item.FiringTime1 = points[0].ProgramTime;
				item.Detonator1 = points[0].Selector.Abbreviation;
				item.DetDepth1 = points[0].Depth;
			}
			if (points.Count > 1)
			{
				item.FiringTime2 = points[1].ProgramTime;
				item.Detonator2 = points[1].Selector.Abbreviation;
				item.DetDepth2 = points[1].Depth;
			}
			if (points.Count > 2)
			{
				item.FiringTime3 = points[2].ProgramTime;
				item.Detonator3 = points[2].Selector.Abbreviation;
				item.DetDepth3 = points[2].Depth;
			}
			if (points.Count > 3)
			{
				item.FiringTime4 = points[3].ProgramTime;
				item.Detonator4 = points[3].Selector.Abbreviation;
				item.DetDepth4 = points[3].Depth;
			}

			//	boosters - all should be initialised to empty strings
			item.Booster1 = UNKNOWN_VALUE;
			item.Booster2 = UNKNOWN_VALUE;
			item.Booster3 = UNKNOWN_VALUE;
			item.Booster4 = UNKNOWN_VALUE;
			// Boosters fill the four slots in depth order, one slot per primer: points with 2 and
			// 3 primers give A, A, B, B. iCount still reaches 5, because it counts every primer
			// and not only those that found a slot.
			int iCount = 0;

			foreach (InitiationPoint detPt in points)
			{
				if (detPt.Primer != null)
				{
					iCount += detPt.PrimerCount;
					for (int j = 0; j < detPt.PrimerCount; j++)
					{
						// A slot counts as free while it still holds UNKNOWN_VALUE.
						if (item.Booster1 == UNKNOWN_VALUE)
						{
							item.Booster1 = detPt.Primer.Abbrev;
						}
						else if (item.Booster2 == UNKNOWN_VALUE)
						{
							item.Booster2 = detPt.Primer.Abbrev;
						}
						else if (item.Booster3 == UNKNOWN_VALUE)
						{
							item.Booster3 = detPt.Primer.Abbrev;
						}
						else if (item.Booster4 == UNKNOWN_VALUE)
						{
							item.Booster4 = detPt.Primer.Abbrev;
						}
					}
				}
			}
			item.NumBoosters = iCount;

			//	always run this on its own since this causes the loading to update meaning we can access the decks directly and get
			//	the final Report Data in one step - AND we don't have to change the report data structure/Format - we just add hard-coded decks for the top deck info

			//	I realize that this is encapsulating two separate jobs, but its so convoluted and only 8 decks , its just plainer to write  out as is

			int c = 0;
			/*	this code is used to handle all charge items AND all initiation points on those charges.  These values set for the charges
			 *	and we can use this for all our needs, we don't have to mess with the descriptions since the Report is handling all of that
			 */
			for (int i = 0; i < 8; i++)
			{
				string deckDesc = "";		//	needs this to get textBlockDescription - cant set value there
				string deckName = "";
				string amountStr = "";
				double amount = 0;
				double altAmount = 0;
				double length = 0;
				double deckLen = 0;
				string abbrev = "";
				bool isPillow = false;
				bool isPackaged = false;
				bool isStemming = false;

				//	we may need to add blanks

				//	real deck string - lets populate a decString for easy addition
				if (i < holeLoad.NumDecks)
				{
					// i runs from the end of the deck list back to Decks[0]: with 3 decks, i = 0,
					// 1, 2 read Decks[2], Decks[1], Decks[0]. When i is past the deck count, the
					// blank defaults set above go through the switch instead.
					HoleLoadingDeck deck = holeLoad.Decks[(holeLoad.NumDecks - i) - 1];

					//	if the hole (including gas) is shorter than 8 decks, we still display the top sections filled with air

					//	SO - We must first examine whether the Top deck is not empty.  If not we continue on as below.  If it is empty
					//	we simply skip this entire block - doesn't matter - they will all be empty

					if (i == holeLoad.NumDecks - 1 && deck.IsStemming && deck.DeckType != HoleDeckType.Water && !deck.IsEmpty)
					{
						// The last deck read is Decks[0]. When it is non-empty stemming and not
						// water, its length replaces item.Stemming and it fills no deck slot.
						item.Stemming = UnitsMgr.Convert(deck.Length, UnitType.Distance);
						continue;
					}
					else if ((i == holeLoad.NumDecks - 1) && (deck.IsEmpty))
					{
						// An empty Decks[0] is skipped as well. continue bypasses c++, so c counts
						// only the iterations that reach the switch.
						continue;
					}


					deckName = (deck.Explosive.Packaged) ? deck.Explosive.PackName : deck.Explosive.Abbrev;
					abbrev = deck.Explosive.Abbrev;

					// The amount depends on the kind of deck: length for stemming, item count for
					// packaged product and weight otherwise. The alternative amount is weight in
					// every case.
					if (deck.Explosive.Stemming)
					{
						amountStr = UnitsMgr.UnitStr(UnitType.Length);
						amount = UnitsMgr.Convert(deck.Length, UnitType.Length);
						altAmount = UnitsMgr.Convert(deck.Weight, UnitType.Weight);
						deckDesc = UnitsMgr.UnitStr(UnitType.Weight);
					}
					else if (deck.Explosive.Packaged)
					{
						amountStr = UnitsMgr.UnitStr(UnitType.ItemCount);
						amount = deck.NItems;
						deckDesc = UnitsMgr.UnitStr(UnitType.Weight);
						altAmount = UnitsMgr.Convert(deck.Weight, UnitType.Weight);
					}
					else
					{
						amountStr = UnitsMgr.UnitStr(UnitType.Weight);
						amount = UnitsMgr.Convert(deck.Weight, UnitType.Weight);
						deckDesc = UnitsMgr.UnitStr(UnitType.Weight);
						altAmount = UnitsMgr.Convert(deck.Weight, UnitType.Weight);
					}

					deckLen = UnitsMgr.Convert(deck.Length, UnitType.Length);				//	FIRST deck length is to collar
					length = UnitsMgr.Convert(deck.DeckStart, UnitType.Length);
					isPillow = deck.IsPillow;
					isPackaged = deck.Explosive.Packaged;
					isStemming = deck.Explosive.Stemming;

				}
				//	now branch to create the report data
				switch (c)
				{
					// c chooses whether the values go into the Deck1 fields or the Deck2 fields of
					// the row.
					case 0:

						item.Deck1Product = deckName;
						item.Deck1Amount = amount;
						item.Deck1AmountUnit = amountStr;
						item.Deck1Abbrv = abbrev;
						item.Deck1AltAmount = altAmount;
						item.Deck1AltAmountUnit = deckDesc;
						item.Deck1IsPackage = isPackaged;
						item.Deck1IsPillow = isPillow;
						item.Deck1IsStemming = isStemming;
						item.Deck1Length = deckLen;
						item.Deck1Horizon = length;
						break;
					case 1:
						item.Deck2Product = deckName;
						item.Deck2Amount = amount;
						item.Deck2AmountUnit = amountStr;
						item.Deck2Abbrv = abbrev;
						item.Deck2AltAmount = altAmount;
						item.Deck2AltAmountUnit = deckDesc;
						item.Deck2IsPackage = isPackaged;
						item.Deck2IsPillow = isPillow;
						item.Deck2IsStemming = isStemming;
						item.Deck2Length = deckLen;
						item.Deck2Horizon = length;
						break;
				}
				c++;
			}

			//	All decks are now added to the report data in a loop
			for (int i = 0; i < holeLoad.NumDecks; i++)
			{
				// Every deck is also added to item.Decks. DeckNumber counts from the end of the
				// list, so with 3 decks Decks[0] is number 3 and Decks[2] is number 1.
				HoleLoadingDeck deck = holeLoad.Decks[i];
				// UngassedCollar is the deck end less its ungassed length: end 12.0 and ungassed
				// 2.5 give 9.5.
				RPTHoleDeck rptDeck = new RPTHoleDeck()
				{
					DeckNumber = (holeLoad.NumDecks - i),
					ProductName = (deck.Explosive.Packaged) ? deck.Explosive.PackName : deck.Explosive.Abbrev,
					IsPackaged = deck.Explosive.Packaged,
					IsStemming = deck.Explosive.Stemming,
					Length = UnitsMgr.Convert(deck.Length, UnitType.Distance),
					Tolerance = deck.Tolerance,
					Density = deck.Explosive.Density,
					UngassedLength = deck.UngassedLength,
					UngassedCollar = deck.DeckEnd - deck.UngassedLength
				};

				if (deck.Explosive.Stemming)
				{
					rptDeck.Amount = UnitsMgr.Convert(deck.Length, UnitType.Distance);
					rptDeck.AmountUnit = UnitsMgr.UnitStr(UnitType.Distance);
					rptDeck.AltAmount = UnitsMgr.Convert(deck.Weight, UnitType.Weight);
					rptDeck.AltAmountUnit = UnitsMgr.UnitStr(UnitType.Weight);
				}
				else if (deck.Explosive.Packaged)
				{
					rptDeck.Amount = deck.NItems;
					rptDeck.AmountUnit = UnitsMgr.UnitStr(UnitType.ItemCount);
					rptDeck.AltAmount = UnitsMgr.Convert(deck.Weight, UnitType.Weight);
					rptDeck.AltAmountUnit = UnitsMgr.UnitStr(UnitType.Weight);
				}
				else
				{
					rptDeck.Amount = UnitsMgr.Convert(deck.Weight, UnitType.Weight);
					rptDeck.AmountUnit = UnitsMgr.UnitStr(UnitType.Weight);
					rptDeck.AltAmount = UnitsMgr.Convert(deck.Weight, UnitType.Weight);
					rptDeck.AltAmountUnit = UnitsMgr.UnitStr(UnitType.Weight);
				}

				// Initiation points are matched to this deck by DeckInx. Up to four of their
				// depths are kept, in FinalLoading order, while NumBoosters holds the full count.
				List<InitiationPoint> initPoints = holeLoad.InitPoints.Where(x => x.DeckInx == i).ToList();
				rptDeck.NumBoosters = initPoints.Count;

				if (rptDeck.NumBoosters > 0)
				{
					rptDeck.DetDepth1 = initPoints[0].Depth;
				}

				if (rptDeck.NumBoosters > 1)
				{
					rptDeck.DetDepth2 = initPoints[1].Depth;
				}

				if (rptDeck.NumBoosters > 2)
				{
					rptDeck.DetDepth3 = initPoints[2].Depth;
				}

				if (rptDeck.NumBoosters > 3)
				{
					rptDeck.DetDepth4 = initPoints[3].Depth;
				}

				item.Decks.Add(rptDeck);
			}

			//	Now create a new list of Initiators add them to the rpt list
			int j2 = 0;
			// LoadOrder counts down from Loading.NumInitPoints. With 3 points sorted shallowest
			// first, they get 3, 2 and 1, so the deepest gets 1. The primer text is the count, x,
			// then the abbreviation.
			foreach (InitiationPoint detPt in points)
			{
				RPTInitiator rptI = new RPTInitiator()
				{
					LoadOrder = Loading.NumInitPoints - j2,
					ProductName = detPt.Selector.Abbreviation,
					Depth = detPt.Depth,
					Primer = (detPt.Primer != null) ? string.Format("{0}x{1}", detPt.PrimerCount, detPt.Primer.Abbrev) : UNKNOWN_VALUE
				};

				item.Initiators.Add(rptI);
				j2++;
			}
			// The row is assigned only once it is complete, so ReportData never holds a
			// half-filled item.
			ReportData = item;
		}

		/// <summary>
		/// After the base reassignment, the design loading and any actual loading are rebound to
		/// the new owner's resources. newOwner is read as a SPUGBlast for this.
		/// </summary>
		public override void SetNewManager(IEntityOwner newOwner)
		{
			base.SetNewManager(newOwner);
			SPUGBlast bl = newOwner as SPUGBlast;
			Loading.SetNewManager(bl.Resources);
			if (ActualLoading != null)
			{
				ActualLoading.SetNewManager(bl.Resources);
			}
		}

		/// <summary>
		/// Adds the hole back to its ring's Holes list unless it is already there. It uses the
		/// index Unlink recorded while that index still fits, and the end of the list otherwise. A
		/// hole removed from index 3 of 5 goes back to index 3 of the remaining 4; if the ring has
		/// since dropped to 2 holes, it is appended. The bounding polygon is rebuilt either way.
		/// </summary>
		public override void Link()
		{
			base.Link();

			if (_Ring != null)
			{
				if (_Ring.Holes.Contains(this) == false)
				{
					if ((_Index > -1) && (_Index < _Ring.Holes.Count))
					{
						_Ring.Holes.Insert(_Index, this);
					}
					else
					{
						_Ring.Holes.Add(this);
					}
				}
			}

			if (_Ring != null)
			{
				_Ring.UpdateBoundingPolygon();
			}
		}

		public override void Unlink()
		{
			if (_Ring != null)
			{
				// The index is recorded even when it is -1, so a hole that was not found in the
				// list is later appended by Link.
				_Index = _Ring.Holes.IndexOf(this);
				if (_Index > -1)
				{
					_Ring.Holes.RemoveAt(_Index);
				}
			}

			// The hole leaves the ring before the base unlink runs, which is the reverse of Link's
			// order.
			base.Unlink();
		}

		/// <summary>
		/// Clearing the Guid lets AfterPaste give the pasted entity a fresh identity.
		/// </summary>
		public override void BeforePaste()
		{
			base.BeforePaste();

			// Clear the Guid
			_Guid = Guid.Empty;
		}

		/// <summary>
		/// Only an empty Guid is replaced; a Guid that is set by this point is kept.
		/// </summary>
		public override void AfterPaste()
		{
			base.AfterPaste();

			// Generate a new Guid
			if (_Guid == Guid.Empty)
			{
				_Guid = Guid.NewGuid();
			}
		}

		/// <summary>
		/// Writes three DXF entities on the hole's layer: a TEXT with the hole ID, a POINT at the
		/// collar and a two-vertex POLYLINE from collar to toe. Group 0 starts an entity, group 8
		/// names the layer, and groups 10, 20 and 30 carry X, Y and Z, each converted to display
		/// distance units.
		/// </summary>
		public override bool WriteDXF(StringBuilder sb, int bestColor)
		{
			// Write a Text entity at this hole
			EVDxfHelper.WriteGroup(sb, 0, "TEXT");
			// The label sits 0.3 from the collar in X, in model units before conversion, with text
			// height 1.
			EVDxfHelper.WriteGroup(sb, 8, EVDxfHelper.ValidDxfLayerName(Layer.Name));
			EVDxfHelper.WriteGroup(sb, 10, XmlConvert.ToString(UnitsMgr.Convert(Coords.X + 0.3, UnitType.Distance)));
			EVDxfHelper.WriteGroup(sb, 20, XmlConvert.ToString(UnitsMgr.Convert(Coords.Y, UnitType.Distance)));
			EVDxfHelper.WriteGroup(sb, 30, XmlConvert.ToString(UnitsMgr.Convert(Coords.Z, UnitType.Distance)));
			EVDxfHelper.WriteGroup(sb, 1, HoleID);
			EVDxfHelper.WriteGroup(sb, 40, 1);

			// Write a Point entity at this hole
			EVDxfHelper.WriteGroup(sb, 0, "POINT");
			EVDxfHelper.WriteGroup(sb, 8, EVDxfHelper.ValidDxfLayerName(Layer.Name));
			EVDxfHelper.WriteGroup(sb, 10, XmlConvert.ToString(UnitsMgr.Convert(Coords.X, UnitType.Distance)));
			EVDxfHelper.WriteGroup(sb, 20, XmlConvert.ToString(UnitsMgr.Convert(Coords.Y, UnitType.Distance)));
			EVDxfHelper.WriteGroup(sb, 30, XmlConvert.ToString(UnitsMgr.Convert(Coords.Z, UnitType.Distance)));

			// Write a Polyline entity between the collar and toe
			EVDxfHelper.WriteGroup(sb, 0, "POLYLINE");
			EVDxfHelper.WriteGroup(sb, 8, EVDxfHelper.ValidDxfLayerName(Layer.Name));
			// Polyline flag 8 marks a 3D polyline and group 66 says that vertices follow. Each
			// VERTEX carries flag 32 for a 3D polyline vertex, and SEQEND closes the vertex list.
			EVDxfHelper.WriteGroup(sb, 70, 8);
			EVDxfHelper.WriteGroup(sb, 66, 1);

			EVDxfHelper.WriteGroup(sb, 0, "VERTEX");
			EVDxfHelper.WriteGroup(sb, 8, EVDxfHelper.ValidDxfLayerName(Layer.Name));
			EVDxfHelper.WriteGroup(sb, 10, XmlConvert.ToString(UnitsMgr.Convert(Coords.X, UnitType.Distance)));
			EVDxfHelper.WriteGroup(sb, 20, XmlConvert.ToString(UnitsMgr.Convert(Coords.Y, UnitType.Distance)));
			EVDxfHelper.WriteGroup(sb, 30, XmlConvert.ToString(UnitsMgr.Convert(Coords.Z, UnitType.Distance)));
			EVDxfHelper.WriteGroup(sb, 70, 32);

			EVDxfHelper.WriteGroup(sb, 0, "VERTEX");
			EVDxfHelper.WriteGroup(sb, 8, EVDxfHelper.ValidDxfLayerName(Layer.Name));
			EVDxfHelper.WriteGroup(sb, 10, XmlConvert.ToString(UnitsMgr.Convert(ToePt.X, UnitType.Distance)));
			EVDxfHelper.WriteGroup(sb, 20, XmlConvert.ToString(UnitsMgr.Convert(ToePt.Y, UnitType.Distance)));
			EVDxfHelper.WriteGroup(sb, 30, XmlConvert.ToString(UnitsMgr.Convert(ToePt.Z, UnitType.Distance)));
			EVDxfHelper.WriteGroup(sb, 70, 32);

			EVDxfHelper.WriteGroup(sb, 0, "SEQEND");

			return true;
		}

		/// <summary>
		/// Both powder factors are given as zero, and the call reports success.
		/// </summary>
		public override bool CalcPowderFactor(out double PF, out double excPF)
		{
			PF = 0d;
			excPF = 0d;
			return true;
		}

        public override void SetHoleException(int exceptionType)
        {
            throw new NotImplementedException();
        }

        public override IViewObject GetExceptionViewObject(IDataView viewer, int exceptionType,bool showLabels)
        {
            throw new NotImplementedException();
        }

        public override Color ExceptionColour(int exceptionMode)
        {
            throw new NotImplementedException();
        }

        public override TextBlock GetExceptionLegendText(Color foreColor, Color backColor, int mode)
        {
            throw new NotImplementedException();
        }

        #endregion

        #region Accessors

        /// <summary>
        /// The static USE_METAFILE_DIAGRAMS flag on SPUGBasePlane chooses between metafile bytes
        /// and the JPEG stream. The parameters come in the order height, then width.
        /// </summary>
        public byte[] GetHoleDiagram(int height, int width, LoadingChartPrefs chartPrefs)
		{
			if (SPUGBasePlane.USE_METAFILE_DIAGRAMS)
			{
				return GetHoleDiagramMetafile(height, width, chartPrefs);
			}
			else
			{
				return GetHoleDiaJpegStream(height, width, chartPrefs);
			}
		}

		/// <summary>
		/// Get a Bitmap version of the hole Diagram
		/// </summary>
		/// <returns></returns>
		public override Bitmap GetHoleDiagramBitmapStream(int aheight, int awidth, LoadingChartPrefs prefs)
		{
			// LoadingChart takes width before height, the reverse of this method's parameter
			// order.
			return LoadingChart.GetImage(this, prefs, awidth, aheight);
		}

		/// <summary>
		/// //	Also a method to get the hole diagram
		/// </summary>
		/// <returns></returns>
		private byte[] GetHoleDiagramMetafile(int height, int width, LoadingChartPrefs chartPrefs)
		{
			return LoadingChart.GetMetafileArray(this, chartPrefs, width, height);
		}
        /// <summary>
        /// Builds the info-panel lines in a fixed order: ID and type name, full ID, coordinates,
        /// geometry and then the loading summary, with empty strings as spacers.
        /// </summary>
        public override void AddInformation(List<string> info, int grip)
		{
			// The delay format starts as the plain delay format and is replaced by the
			// sub-millisecond or the EBS format when the loading contains EBS.
			string delayStr = UIEditControlsMgr.UINumberFormat("DELAY_TIME"); //"F0"
			if (Loading.ContainsEBS())
			{
				if (Galmevo.CommonDesign.BlastContext.Context.SPDesignData.AllowSubMSTiming)
				{
					delayStr = UIEditControlsMgr.UINumberFormat("EBSDELAY_TIME_SUBMILLISECOND");
				}
				else
				{
					delayStr = UIEditControlsMgr.UINumberFormat("EBSDELAY_TIME"); //"F1"
				}
			}

			info.Add(string.Format(strResources.stHoleInfo0, HoleID, Galmevo.CommonDesign.BlastContext.Context.SPDesignData.HoleDefaults[HoleType].Name));
			info.Add(string.Format(strResources.stHoleInfo20, FullHoleID));
			info.Add(UIEditControlsMgr.ShowCoords(null, Coords.X, Coords.Y, Coords.Z));
			info.Add(string.Empty);
			info.Add(string.Format(strResources.stHoleInfo1,
				UIEditControlsMgr.DecimalFormatStr("HOLE_LENGTH", Length, UnitType.Distance),
				UIEditControlsMgr.DecimalFormatStr("HOLE_ANGLE", Angle, UnitType.HoleAngle),
				UIEditControlsMgr.DecimalFormatStr("BEARING", Bearing, UnitType.Bearing),
				UIEditControlsMgr.DecimalFormatStr("DIAMETER", Diameter, UnitType.holeDiameter)));
			info.Add(string.Empty);
			if (Loading.IsEmpty == true)
			{
				info.Add(strResources.stHoleInfo10);
			}
			else
			{
				// When the loading has no template name, the summary leaves the name out.
				if (Loading.TemplateName == "")
				{
					info.Add(string.Format(strResources.stHoleInfo11, Loading.NumDecks, Loading.NumInitPoints, Loading.NumberOfCharges()));
				}
				else
				{
					info.Add(string.Format(strResources.stHoleInfo12, Loading.TemplateName, Loading.NumDecks, Loading.NumInitPoints, Loading.NumberOfCharges()));
				}
				string weightsStr = strResources.stHoleInfo13 + Environment.NewLine;
				string timesStr = strResources.stHoleInfo14 + Environment.NewLine;
				string sequenceStr = strResources.stHoleInfo17 + Environment.NewLine;
				// Three comma-separated lists are built side by side over Charges: weight with the
				// sequence in brackets ([?] for -1), nominal time, and mean time followed by the
				// standard deviation in brackets. A charge at or beyond MAX_FIRING_TIME shows - or
				// -(-).
				for (int i = 0; i < Charges.Length; i++)
				{
					if (i != 0)
					{
						weightsStr += TEXT_SEPARATOR;
					}
					weightsStr += " " + UIEditControlsMgr.DecimalFormatStr("DECK_WEIGHT", Charges[i].ExplWeight, UnitType.Weight) + "[" + ((Charges[i].Sequence == -1) ? "?" : Charges[i].Sequence.ToString()) + "]";
					if (i != 0)
					{
						timesStr += TEXT_SEPARATOR;
					}
					if (Charges[i].NomTime < MAX_FIRING_TIME)
					{
						timesStr += string.Format(" {0:" + delayStr + "}", Charges[i].NomTime, Charges[i].MeanTime);
					}
					else
					{
						timesStr += " - ";
					}
					if (i != 0)
					{
						sequenceStr += TEXT_SEPARATOR;
					}
					if (Charges[i].NomTime < MAX_FIRING_TIME)
					{
						// The standard deviation is the square root of the variance: mean 25 and
						// variance 4 give 25.0(2.0)ms.
						sequenceStr += string.Format(" {0:F1}({1:F1})ms", Charges[i].MeanTime, Math.Sqrt(Charges[i].VarianceTime));
					}
					else
					{
						sequenceStr += " -(-)";
					}
				}
				info.Add(weightsStr);
				info.Add(timesStr);
				info.Add(sequenceStr);
			}
			info.Add(string.Empty);
		}

		/// <summary>
		/// HoleType is shown 1-based, as in the report.
		/// </summary>
		public override string GetStatusString()
        {
            return string.Format(strResources.stHoleStatus, HoleID,
				HoleType + 1,
                UnitsMgr.Convert(Length, UnitType.Distance),
                UnitsMgr.UnitStr(UnitType.Distance),
                UnitsMgr.Convert(Diameter, UnitType.holeDiameter),
                UnitsMgr.Convert(Angle, UnitType.HoleAngle),
                UnitsMgr.Convert(Bearing, UnitType.Bearing));
        }

        /// <param name="viewer">EVOpenGLControl</param>
        /// <returns></returns>
        public override IViewObject GetViewObject(IDataView viewer)
        {
            if (viewer is EVOpenGLControl)
            {
                return new SPUGHoleViewObj(this, viewer);
            }

            return null;
        }

		/// <summary>
		/// Any source that is not a SPUGHole is rejected before the base copy runs. ForCopy shares
		/// the source's ring without linking, so the copy is not added to the ring's Holes list.
		/// Other assign types go through Ring, which unlinks and relinks the hole.
		/// </summary>
		public override void AssignData(object anObj, AssignDataType assignType)
		{
			SPUGHole tsHole = anObj as SPUGHole;
			if (tsHole == null)
			{
				throw new ArgumentException("Attempted AssignData from non SPUGHole object");
			}

			base.AssignData(anObj, assignType);
			if (assignType == AssignDataType.ForCopy)
			{
				// Copying we don't allow the manager to be reassigned.
				_Ring = tsHole.Ring;
			}
			else
			{
				Ring = tsHole.Ring;
			}
			// The raw field is copied, so SetUnchargedCollar does not adjust the loading here.
			_UnchargedCollar = tsHole._UnchargedCollar;
		}

		/// <summary>
		/// edit hole properties
		/// </summary>
		/// <param name="manager"></param>
		/// <param name="group"></param>
		/// <param name="editViewObj"></param>
		/// <param name="grip"></param>
		/// <returns></returns>
		public override bool Edit(ToolManager manager, List<BaseEntity> group, IViewObject editViewObj, int grip)
		{
			// One dialog edits the whole selected group; the view object and grip arguments are
			// not used.
			return frmEditHoleDlg.Execute(AppUtils.MainForm, Owner, group);
		}

		/// <summary>
		/// The extents cover only the collar and the toe.
		/// </summary>
		public override void GetExtents(T3DRectPrism extents)
		{
			extents.Include(Coords);
			extents.Include(ToePt);
		}

		/// <summary>
		/// The uncharged-collar grip exists only while a value is set.
		/// </summary>
		public override int GripCount()
		{
			if (_UnchargedCollar == null)
			{
				return 2;
			}
			return 3;
		}

		/// <summary>
		/// Only grip 2, the uncharged collar, reports itself as active; the collar and toe grips do
		/// not.
		/// </summary>
		public override bool GripActive(int grip)
		{
			if (grip == 2)
			{
				return true;
			}
			return false;
		}

		public override T3DVector GetGrip(int grip)
		{
			if (grip == 0) { return _Coords; }
			if (grip == 1) { return ToePt; }
			// Any grip other than 0 or 1 maps to the uncharged-collar point. With no value set,
			// that is depth 0, the collar.
			return GetPointDownHole(UnchargedCollar ?? 0);
		}

		/// <summary>
		/// Yields the same points as GetGrip in index order. The third point appears only while an
		/// uncharged collar is set, matching GripCount.
		/// </summary>
		public override IEnumerable<T3DVector> Grips()
		{
			yield return _Coords;
			yield return ToePt;

			if (_UnchargedCollar != null)
			{
				yield return GetPointDownHole(UnchargedCollar ?? 0);
			}
		}

		/// <summary>
		/// Calculate the toe points
		/// </summary>
		protected override void CalcToePoints()
		{
			// Angle is measured from straight down and Bearing from +Y towards +X. The horizontal
			// reach Length*sin(Angle) is split into X by sin(Bearing) and into Y by cos(Bearing).
			// Length 10 with Angle 0 puts the toe 10 below the collar; Angle pi/2 with Bearing 0
			// puts it 10 along +Y at collar height.
			double toeProjx2 = Length * Math.Sin(Angle);
			ToePt.X = Coords.X + (toeProjx2 * Math.Sin(Bearing));
			ToePt.Y = Coords.Y + (toeProjx2 * Math.Cos(Bearing));
			ToePt.Z = Coords.Z - (Length * Math.Cos(Angle));
		}

		/// <summary>
		/// The clone shares the ring reference but is not in the ring's list, because AssignData
		/// with ForCopy skips linking.
		/// </summary>
		public override object Clone()
		{
			SPUGHole newObj = new SPUGHole();
			newObj.AssignData(this, AssignDataType.ForCopy);
			return newObj;
		}


		/// <summary>
		/// The checks run in order, and the first one that finds a misfire returns at once: the EBS
		/// check, then the rule that a non-EBS hole with more than 0.01 explosive weight and no
		/// pyro surface is a misfire, then the loading's own check. For the lead-in test, a null
		/// lead-in does not count as a misfire.
		/// </summary>
		public override bool ContainsMisfire()
		{
			if (ContainsEBS())
			{
				// EBS Holes now have a EBS specific check, since EBS holes can be unprogrammed and/or skipped
				// If we have no leadin, its a 'manual' EBS hole and we are OK.  Otherwise we need to do the EBS check
				if (ContainsUnProgrammedEBS() || (OriginNode != null && OriginNode.Leadin != null && !(OriginNode.Leadin is SPUGIkonLeadin)))
				{
					// An EBS hole counts as a misfire when any detonator is unprogrammed, or when
					// its origin has a lead-in that is not of SPUGIkonLeadin type.
					return true;
				}
			}

			if (ContainsEBS() == false && Loading.ExplosiveWeight > 0.01)
			{
				// we aren't EBS, we have explosives, lets see if we have initiation (can't use initiating route since the root node may still be unfired)
				if (HasPyroSurface() == false)
				{
					return true;
				}
			}

			return Loading.ContainsMisfire();
		}

		#endregion

		#region ISubSelect Members

		/// <summary>
		/// Returns the charge indexes 0 to n-1 as boxed ints; a hole with no charges has no
		/// sub-selectors.
		/// </summary>
		public override object[] AllSubSelectors()
		{
			List<object> selects = new List<object>();
			if (Charges != null && Charges.Length > 0)	// Nothing for no explosives
			{
				for (int i = 0; i < Charges.Length; i++)
				{
					selects.Add(i);
				}
			}

			return selects.ToArray();
		}

		public override IEnumerable<SelectDataGrip> SubSelectors()
		{
			List<SelectDataGrip> selects = new List<SelectDataGrip>();
			if (Charges != null && Charges.Length > 0)	// Nothing for no explosives
			{
				for (int i = 0; i < Charges.Length; i++)
				{
					// Each grip sits at the charge's MidLocation, which is used as the fraction of
					// the way from collar to toe.
					selects.Add(new SelectDataGrip(this, i, T3DVector.FindIntermediate(Coords, ToePt, Charges[i].MidLocation)));
				}
			}
			return selects.ToArray();
		}

        #endregion

        #region static/pseduo-Static Methods

        /// <summary>
        /// Params form for a few nodes; it forwards to the enumerable form.
        /// </summary>
        public static bool ContinueAfterEBSLoggingCheck(params BaseNode[] nodes)
		{
			return ContinueAfterEBSLoggingCheck((IEnumerable<BaseNode>)nodes);
		}

        /// <summary>
        /// Returns true at once for a null list, or when no hole in the list has logged EBS.
        /// Otherwise it asks the user and continues only on Yes. Nodes that are not holes are
        /// ignored.
        /// </summary>
        public static bool ContinueAfterEBSLoggingCheck(IEnumerable<BaseNode> nodes)
        {
            if (nodes != null)
            {
                if (nodes.OfType<BaseHole>().Any(n => n.HasEBSLogged()))
                {
                    if (MessageBoxEnh.Show(strResources.stLoggedEBSWarning, strResources.stConfirmation, MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
                    {
                        return false;
                    }
                }
			}
			return true;
        }

        /// <summary>
        /// Comparison function to use a string logic comparer for Hole Id's
        /// </summary>
        /// <param name="p1"></param>
        /// <param name="p2"></param>
        /// <returns></returns>
        public static Comparison<SPUGHole> HoleIDComparison = (SPUGHole p1, SPUGHole p2) =>
        {
            return StringLogicalComparer.Compare(p1.HoleID, p2.HoleID);
        };

		/// <summary>
		/// Comparison function to use a string logic comparer for Hole Id's and RowID
		/// </summary>
		/// <param name="p1"></param>
		/// <param name="p2"></param>
		/// <returns></returns>
		public static Comparison<SPUGHole> HoleIDComparisonEx = (SPUGHole p1, SPUGHole p2) =>
		{
			// Orders by hole ID first and uses the ring ID only to break ties, so hole 3 of ring A
			// and hole 3 of ring B are ordered by their rings.
			int iCompare = StringLogicalComparer.Compare(p1.HoleID, p2.HoleID);
			if (iCompare == 0)
			{
				iCompare = StringLogicalComparer.Compare(p1.RingID, p2.RingID);
			}
			return iCompare;
		};

		/// <summary>
		/// The color scheme for the first 24 rings of an Ellipse Fire pattern
		/// </summary>
		public static Color[] COLLAR_COLOURS = {Color.FromArgb(128, 128, 0),
			Color.FromArgb(255, 255, 0), Color.FromArgb(0xff, 0, 0),
			Color.FromArgb(0, 128, 255), Color.FromArgb(255, 128, 0),
			Color.FromArgb(254, 239, 180), Color.FromArgb(202, 202, 36),
			Color.FromArgb(128, 255, 0), Color.FromArgb(190, 241, 171),
			Color.FromArgb(255, 128, 255),
			// we are doubling up from this point
			Color.FromArgb(128, 128, 0),
			Color.FromArgb(255, 255, 0), Color.FromArgb(0xff, 0, 0),
			Color.FromArgb(0, 128, 255), Color.FromArgb(255, 128, 0),
			Color.FromArgb(254, 239, 180), Color.FromArgb(202, 202, 36),
			Color.FromArgb(128, 255, 0), Color.FromArgb(190, 241, 171),
			Color.FromArgb(255, 128, 255),

			Color.FromArgb(202, 202, 36),
			Color.FromArgb(128, 255, 0), Color.FromArgb(190, 241, 171),
			Color.FromArgb(255, 128, 255)
		};
        #endregion

        /// <summary>
        /// Builds the label lines for one side of the hole. Lines are added in a fixed order, and
        /// only for the visibility types that are switched on, so the block's height changes with
        /// the settings. Owner must be a SPUGBlast.
        /// </summary>
        public TextBlock GetLeftTextBlock(Color foreColor, Color backColor)
		{
			SPUGBlast blast = Owner as SPUGBlast;
			TextBlock blk = TextBlock.CreateLeftBlock();

			// Weight precision comes from the user setting: 2 gives format F2.
			string weightFormat = "F" + SPUGUserSettings.User_ChargeWeightDecimalPlaces;

			if (blast.HoleVisibilityMgr.IsVisible(SPHoleVisibilityType.ExplosivesPerHole))
			{
				blk.Add(UnitsMgr.DisplayStr(ExplWeight, UnitType.Weight, weightFormat), foreColor, backColor);
			}

			if (blast.HoleVisibilityMgr.IsVisible(SPHoleVisibilityType.UnchargedCollar))
			{
				blk.Add(UIEditControlsMgr.DecimalFormatStr("HOLE_LENGTH", StemmingDepth(), UnitType.Distance), foreColor, backColor);
			}

			if (blast.HoleVisibilityMgr.IsVisible(SPHoleVisibilityType.Sequence))
			{
				// A firing sequence below 1 adds a blank line instead of the number, so the lines
				// after it keep their place.
				if (HoleFiringSequence < 1)
				{
					blk.Add(string.Empty, foreColor, backColor);
				}
				else
				{
					blk.Add(HoleFiringSequence.ToString(), foreColor, backColor);
				}
			}

			// The per-charge lists are joined with commas, for example weights 12.50,8.00. A
			// charge with a negative sequence contributes UNKNOWN_VALUE to the sequence list.
			string combinedCharge = string.Join(TEXT_SEPARATOR, Charges.Select(x => UnitsMgr.Convert(x.ExplWeight, UnitType.Weight).ToString(weightFormat)));
			string combinedSequence = string.Join(TEXT_SEPARATOR, Charges.Select(x => (x.Sequence >= 0) ? x.Sequence.ToString() : UNKNOWN_VALUE));
			string combinedTimes = HoleDelayNumStr();

			// With no charges all three strings are blanked, which also hides the - that
			// HoleDelayNumStr gives for a hole with no initiation points.
			if (Charges.Length == 0)
			{
				combinedCharge = string.Empty;
				combinedSequence = string.Empty;
				combinedTimes = string.Empty;
			}

			if (blast.HoleVisibilityMgr.IsVisible(SPHoleVisibilityType.ExplosivesPerDeck))
			{
				blk.Add(combinedCharge, foreColor, backColor);
			}

			if (blast.HoleVisibilityMgr.IsVisible(SPHoleVisibilityType.ChargeSequence))
			{
				blk.Add(combinedSequence, foreColor, backColor);
			}
			if (blast.HoleVisibilityMgr.IsVisible(SPHoleVisibilityType.InholeDelayNumbers))
			{
				blk.Add(combinedTimes, foreColor, backColor);
			}


			// The surface nominal time is drawn in red, and shows - at or past MAX_FIRING_TIME.
			if (blast.HoleVisibilityMgr.IsVisible(SPHoleVisibilityType.SurfaceNominal))
			{
				if (ProgramTime < MAX_FIRING_TIME)
				{
					blk.Add(string.Format("{0:F0}ms", ProgramTime), Color.Red, backColor);
				}
				else
				{
					blk.Add("-", Color.Red, backColor);
				}
			}

			// for the case of Track Plan and Loaded Holes, we don't display NOMINAL because we handle it differently with the tracks and charges
			bool needInholeTimesAtCollar = (!blast.SPDesignData.ShowInholeTimesAtCollar) &&
				(blast.HoleVisibilityMgr.IsVisible(SPHoleVisibilityType.HoleDesignTrack) || blast.HoleVisibilityMgr.IsVisible(SPHoleVisibilityType.Charges));
			// When ShowInholeTimesAtCollar is off and the design track or charges are shown, this
			// block skips the in-hole times and PrintRender writes them down the hole instead.
			if (blast.HoleVisibilityMgr.IsVisible(SPHoleVisibilityType.InholeNominal) && !needInholeTimesAtCollar)
			{
				if (BlastContext.Context.SPDesignData.ShowFirstTimeOnly)
				{
					// Finds the earliest non-negative charge time. The auto-time star is read from
					// InitPoints at the same index as that charge, and only from EBS points.
					double firstTime = BaseNode.MAX_FIRING_TIME;
					string isAutoTime = string.Empty;
					for (int j = 0; j < Charges.Length; j++)
					{
						if (Charges[j].NomTime >= 0 && Charges[j].NomTime < firstTime)
						{
							firstTime = Charges[j].NomTime;
							if (InitPoints[j].EBS)
							{
								isAutoTime = (InitPoints[j].AutoTime) ? "*" : string.Empty;
							}
						}
					}
					if (firstTime < MAX_FIRING_TIME)
					{
						blk.Add(string.Format("{0:F0}ms", firstTime) + isAutoTime, foreColor, backColor);
					}
					else
					{
						// When there is no usable time, EBS loadings get a blank line and others
						// get -.
						if (Loading.ContainsEBS())
						{
							// this is for message - "One or more ... holes failed... be assigned"
							blk.Add(string.Empty, foreColor, backColor);
						}
						else
						{
							blk.Add("-", foreColor, backColor);
						}
					}
				}
				else
				{
					// Each initiation point gets its own line. EBS points use the programmed time,
					// with * when auto-timed. Other points add their in-hole nominal time to the
					// hole's NominalTime, so 500 in the hole plus 25 at the hole gives 525ms. A
					// cord-initiated point whose mean time is undefined stays undefined and prints
					// a blank line.
					foreach (var inPt in InitPoints)
					{
						double t;
						Color c;

						string isAutoTime = string.Empty;

						if (inPt.EBS)
						{
							t = inPt.InitPt.ProgramTime;
							if (inPt.AutoTime)
							{
								isAutoTime = "*";
							}
						}
						else if (inPt.CordInit)
						{
							if (inPt.MeanTime == ISResource.EBS_UNDEF_TIME)
							{
								t = ISResource.EBS_UNDEF_TIME;
							}
							else
							{
								t = inPt.NomTime + NominalTime;
							}
						}
						else
						{
							t = inPt.NomTime + NominalTime;
						}

						if (inPt.Safety) { c = Color.Purple; }
						else { c = Color.Blue; }

						if (t == ISResource.EBS_UNDEF_TIME)
						{
							blk.Add(string.Empty, c, backColor);
						}
						else if (t >= BaseNode.MAX_FIRING_TIME)
						{
							blk.Add("-", c, backColor);
						}
						else
						{
							blk.Add(string.Format("{0:F0}ms", t) + isAutoTime, c, backColor);
						}
					}
				}
			}

			// Item counts are listed, comma-separated, only for packaged and packaged-stemming
			// decks; decks with no explosive are skipped.
			if (blast.HoleVisibilityMgr.IsVisible(SPHoleVisibilityType.ItemCount))
			{
				string count = string.Empty;
				foreach (var item in Loading.Decks)
				{
					if (item.Explosive == null)
						continue;

					if (item.ExplosiveType() == DeckExplosiveType.Packaged || item.ExplosiveType() == DeckExplosiveType.PackagedStem)
					{
						if (count == "")
							count = HoleLoading.ItemCountString(item.NItems);
						else
							count += TEXT_SEPARATOR + HoleLoading.ItemCountString(item.NItems);
					}
				}
				blk.Add(count, foreColor, backColor);
			}

			if (blast.HoleVisibilityMgr.IsVisible(SPHoleVisibilityType.NumberOfDets))
			{
				blk.Add(Loading.NumInitPoints.ToString(), Color.Red, backColor);
			}

			return blk;
		}

		/// <summary>
		/// Right-hand counterpart carrying identity and geometry lines; it also needs a SPUGBlast
		/// owner.
		/// </summary>
		public TextBlock GetRightTextBlock(Color foreColor, Color backColor)
		{
			SPUGBlast blast = Owner as SPUGBlast;
			TextBlock blk = TextBlock.CreateRightBlock();

			if (blast.HoleVisibilityMgr.IsVisible(SPHoleVisibilityType.Angle))
			{
				blk.Add(UIEditControlsMgr.DecimalFormatStr("HOLE_ANGLE", Angle, UnitType.HoleAngle), foreColor, backColor);
			}

			if (blast.HoleVisibilityMgr.IsVisible(SPHoleVisibilityType.HoleLabels))
			{
				blk.Add(HoleID, foreColor, backColor);
			}

			if (blast.HoleVisibilityMgr.IsVisible(SPHoleVisibilityType.HoleType))
			{
				blk.Add(blast.SPDesignData.HoleDefaults.HoleTypes[HoleType].Name, foreColor, backColor);
			}

			if (blast.HoleVisibilityMgr.IsVisible(SPHoleVisibilityType.Diameter))
			{
				blk.Add(UIEditControlsMgr.DecimalFormatStr("DIAMETER", Diameter, UnitType.holeDiameter), foreColor, backColor);
			}

			if (blast.HoleVisibilityMgr.IsVisible(SPHoleVisibilityType.Depth))
			{
				blk.Add(UIEditControlsMgr.DecimalFormatStr("HOLE_LENGTH", Length, UnitType.Distance), foreColor, backColor);
			}

			if (blast.HoleVisibilityMgr.IsVisible(SPHoleVisibilityType.Bearing))
			{
				blk.Add(UIEditControlsMgr.DecimalFormatStr("BEARING", Bearing, UnitType.Bearing), foreColor, backColor);
			}

			// Dip and dump print * when the hole has no SPUGRingClass ring.
			if (blast.HoleVisibilityMgr.IsVisible(SPHoleVisibilityType.HoleDip))
			{
				blk.Add((Dip == null) ? "*" : DipDumpConverter.DecimalFormatStr("HOLE_ANGLE", (double)Dip, DipDumpConverter.ConvertType.Dip), foreColor, backColor);
			}

			if (blast.HoleVisibilityMgr.IsVisible(SPHoleVisibilityType.HoleDump))
			{
				blk.Add((Dump == null) ? "*" : DipDumpConverter.DecimalFormatStr("HOLE_ANGLE", (double)Dump, DipDumpConverter.ConvertType.Dump), foreColor, backColor);
			}

			return blk;
		}

		/// <summary>
		/// Like the full hole ID, but with the ring's Fullname as the prefix.
		/// </summary>
		public string Fullname
		{
			get
			{
				string s = HoleID;
				if (_Ring != null)
				{
					s = _Ring.Fullname + "/" + s;
				}
				return s;
			}
		}

		/// <summary>
		/// Breaks the holeID into a separate rowID and holeID
		/// </summary>
		/// <param name="id"></param>
		/// <param name="rowID"></param>
		/// <param name="holeID"></param>
		public static void SplitHoleID(string id, out string rowID, out string holeID)
		{
			// Reverses the ring/hole format. Exactly two non-empty parts split into row and hole,
			// so R3/12 gives R3 and 12. Anything else keeps the whole string as the hole ID with
			// an empty row: 12 stays 12 and A/B/C stays A/B/C. Empty parts are dropped first, so
			// /12 leaves one part and is returned unchanged as the hole ID.
			string[] ids = id.Split(new char[] { '/' }, StringSplitOptions.RemoveEmptyEntries);
			if (ids.Length != 2)
			{
				rowID = string.Empty;
				holeID = id;
			}
			else
			{
				rowID = ids[0];
				holeID = ids[1];
			}
		}

        /// <summary>
        /// Lists each initiation point's selector, separated by /, as an abbreviation or a delay
        /// number depending on the InholeDelayAbbrev setting. A hole with no points gives -.
        /// </summary>
        public string HoleDelayNumStr()
        {
            if (Loading.NumInitPoints == 0)
            {
                return "-";
            }

            string delay = string.Empty;

            for (int i = 0; i < Loading.NumInitPoints; i++)
            {
                var initPoint = Loading.InitPoints[i];
                if (delay != "")
                {
                    delay += TEXT_SEPARATOR2;
                }

                if ((Owner as SPUGBlast).HoleVisibilityMgr.IsVisible(SPHoleVisibilityType.InholeDelayAbbrev))
                {
                    delay += initPoint.Selector.Abbreviation;
                }
                else
                {
                    delay += initPoint.Selector.DelayNumber;
                }
            }

            return delay;
        }

        public void SaveInitiators()
        {

        }
        public void RestoreInitiators()
        {

        }

        /// <summary>
        /// Removes any ebs holes timing from the selected holes, useful before returning each blast hole to an Ikon logger
        /// </summary>
        public void RemoveEbsTiming()
        {
            // Only the programmed times are reset; the points stay, and timing is recalculated
            // afterwards.
            foreach (var initPoint in Loading.InitPoints)
            {
                initPoint.ProgramTime = ISResource.EBS_UNDEF_TIME;
            }

            CalcInholeTiming();
            InvalidateDisplay();
        }

        public void RemoveInholeInitiation()
        {
            // Keeps deleting the first point until none remain, which depends on DeleteInitPt
            // lowering NumInitPoints each time.
            while (Loading.NumInitPoints > 0)
            {
                Loading.DeleteInitPt(Loading.InitPoints[0]);
            }

            CalcInholeTiming();
            InvalidateDisplay();
        }

        /// <summary>
        /// adds the hole to the appropriate ring from a file - called when reding from an Ellipse File.
        /// </summary>
        public void SetRingID(string id)
        {
            // Does nothing unless the hole is already owned by a SPUGBlast, so the hole must be
            // added to the blast first. A ring that is missing is created with the blast's ring
            // offset delay, added to the blast and recorded for undo before the hole joins it.
            SPUGBlast blast = Owner as SPUGBlast;
            if (blast != null)
            {
                SPUGBasePlane ring = blast.RingByID(id);
                if (ring == null)
                {
                    // no such ring, let's create one
                    ring = new SPUGRingClass(blast.UserSettings.RingOffsetDelay);
                    ring.ID = id;
                    ring.Layer = blast.LayerManager.LayerByID(69);
                    blast.AddEntity(ring);
                    blast.UndoManager.MarkForAddUndo(ring);
                }
                // now link the hole into this ring
                ring.AddHole(this);
                ring.UpdateBoundingPolygon();
            }
        }

        public void UpdateLoading()
        {
            Loading.UpdateLoading();
        }

        /// <summary>
        /// Adds an explosive deck at index 1 and sets its product and length through Decks[1], so
        /// the new deck must land at that index; it is then made the variable deck.
        /// </summary>
        public void SetSimpleLoading(ExplResource explosive, double chargeLength)
        {
            // Add a deck to this hole that aligns with the charge column
            HoleLoadingDeck charge = Loading.AddDeck(1, HoleDeckType.Explosive);

            // Set the explosive type
            Loading.Decks[1].Explosive = explosive;

            // Set the charge length
            Loading.Decks[1].Length = chargeLength;

            Loading.SetVariableDeck(charge); // the only deck left when the charge fills the hole
        }

        internal void CalcVolume(out double holeBlastedVolume, out double holeExcavatedVolume)
        {
            holeBlastedVolume = 0d;
            holeExcavatedVolume = 0d;
        }

        /// <summary>
        /// Reverse the coordinates so that the Zero Location becomes the Collar
        /// </summary>
        internal void ReverseCoordinates()
        {
            // Swaps the ends: the old toe becomes the collar, and the direction is recomputed with
            // the same formulas as SetHoleCoordinates. A hole running down from Z 100 to Z 90
            // comes out with Angle acos(-10/10) = pi, pointing straight up.
            T3DVector newCoords = new T3DVector(ToePt);
            T3DVector newToe = new T3DVector(Coords);
            Coords.AssignData(ToePt);
			DrillMethod = DrillingMethodType.forward;
            Length = T3DVector.Distance3D(newCoords, newToe);
            Angle = Math.Acos((newCoords.Z - newToe.Z) / Length);
            Bearing = (1.57079632679489661923 - Math.Atan2(newToe.Y - newCoords.Y, newToe.X - newCoords.X));
            SliceDir = Bearing;
            DrillHole();

            InvalidateDisplay();
        }

        /// <summary>
        /// Pass UnchargedCollar to LoadingManager. This will accurately collapse the uncharged collar into the top Deck.
        /// </summary>
        public void ApplyUnchargedCollar()
        {
            // Reapplies the stored value to the loading only. Unlike SetUnchargedCollar, it
            // neither recalculates timing nor invalidates the display.
            Loading.ApplyUnchargedCollar(_UnchargedCollar);
        }

		/// <summary>
		/// Applies only when variable density is enabled. The first bulk deck (not stemming,
		/// packaged or decoupled) that has critical densities decides the result; with no such deck
		/// the hole is not critical.
		/// </summary>
		public bool VariableDensityIsCritical()
		{
			if (Galmevo.CommonDesign.BlastContext.Context.SPDefaultValues.VariableDensitySettings.EnableVariableDensity)
			{
				HoleLoadingDeck deck = Loading.Decks.FirstOrDefault(x => !x.Explosive.Stemming && !x.Explosive.Packaged && !x.Explosive.Decoupled && x.Explosive?.CalculatedDensityData?.CriticalDensities?.Count > 0);
				if (deck == null)
				{
					return false;
				}
				return deck.VariableDensityCalcResult == DensityFunctionWrapper.VariableDensityCalcResult.MightBeCritical;
			}
			return false;
		}

		/// <summary>
		/// Selects the deck the same way as VariableDensityIsCritical and gives that deck's end
		/// depth less its ungassed length: end 12.0 and ungassed 2.5 give 9.5.
		/// </summary>
		public double? UngassedCollar()
        {
            if (Galmevo.CommonDesign.BlastContext.Context.SPDefaultValues.VariableDensitySettings.EnableVariableDensity)
            {
                var deck = Loading.Decks.FirstOrDefault(x => !x.Explosive.Stemming && !x.Explosive.Packaged && !x.Explosive.Decoupled && x.Explosive?.CalculatedDensityData?.CriticalDensities?.Count > 0);
                if (deck == null)
                {
                    return null;
                }
                return deck.DeckEnd - deck.UngassedLength;
            }
            return null;
        }

        public override void ReadXml(XmlReader reader)
        {
            base.ReadXml(reader);

            // This is fiddly but maintains backward compatibility
            XmlExtendedReader xr = reader as XmlExtendedReader;
            // This class's wrapper is read after the base data, in the same order WriteXml writes
            // it. A missing or negative Uncharged value means none, so the -1 written for null
            // reads back as null.
            xr.ReadWrapper();
            double dValue = xr.ReadDouble("Uncharged", -1d);
            if (dValue < 0)
            {
                _UnchargedCollar = null;
            }
            else
            {
                _UnchargedCollar = dValue;
            }

            // Added to cope with the best known way to convert from old ellipse prp files where the hole could only
            // be wet, to new SP for where it could be wet/Dry/CorrosiveDry.  This is not perfect but should be close.
            //
            bool bIsWet = xr.ReadBool("IsWet", false);
            // IsWet can only raise a Dry hole to Wet; any other wet state is left as read.
            if (WetState == WetStateType.Dry && bIsWet)
            {
                WetState = WetStateType.Wet;
            }

            xr.EndWrapper();
        }

        public override void WriteXml(XmlWriter writer)
        {
            base.WriteXml(writer);

            // supports getting the uncharged collar setting from old prp files
            XmlExtendedWriter xw = writer as XmlExtendedWriter;

            // Null is written as -1 so that ReadXml restores it as null. IsWet is always written
            // as false, so files written here never trigger the reader's Dry-to-Wet upgrade.
            xw.WriteWrapper("SPUGHOle");
            xw.WriteValue("Uncharged", _UnchargedCollar ?? -1);

			// for backward compatibility with older versions of SPUGround which do not support CorrosiveDry.
			xw.WriteValue("IsWet", false);	// was serializing IsWet - it's not used now but we have for backward compatibility

            xw.EndWrapper();
        }

		#region ILoadingRulesHoleData Members

		/// <summary>
		/// The explicit interface members forward to the hole's own properties.
		/// </summary>
		double ILoadingRulesHoleData.Length
		{
			get { return Length; }
		}

		double ILoadingRulesHoleData.Diameter
		{
			get { return Diameter; }
		}

		double ILoadingRulesHoleData.Angle
		{
			get { return Angle; }
		}

		double ILoadingRulesHoleData.Grade
		{
			get { return Grade; }
		}

		double ILoadingRulesHoleData.AmtWater
		{
			get { return AmtWater; }
		}

		double ILoadingRulesHoleData.WetSides
		{
			get { return WetSides; }
		}

		double ILoadingRulesHoleData.Backfill
		{
			get { return Backfill; }
		}

		bool ILoadingRulesHoleData.IsWet
		{
			get { return IsWet; }
		}

		int ILoadingRulesHoleData.HoleType
		{
			get { return HoleType; }
		}

		int ILoadingRulesHoleData.MaterialType
		{
			get { return MaterialType; }
		}

		string ILoadingRulesHoleData.HoleID
		{
			get { return HoleID; }
		}

		double ILoadingRulesHoleData.Temperature
		{
			get { return Temperature; }
		}

		double? ILoadingRulesHoleData.SpecificEnergy
		{
			get { return SpecificEnergy; }
		}

		/// <summary>
		/// Burden is fixed at 0, as are Spacing, HoleArea and HorizonArea below, and
		/// ProfileAvailable is false.
		/// </summary>
		public double Burden { get { return 0.0; } }

		public HoleDesignData GetDesignData()
		{
			return null;
		}

		public int GetFirstInterceptBelowCollar()
		{
			throw new NotImplementedException();
		}

		public double GetIntercept(int intercept)
		{
			return -1000;
		}

		/// <summary>
		/// Deck indexes count from the end of the list: with 3 decks, ideck 0 gives Decks[2] and
		/// ideck 2 gives Decks[0]. An index out of range gives -1.
		/// </summary>
		public double GetDeckLength(int ideck)
		{
			if (ideck > -1 && ideck < Loading.Decks.Count)
			{
				return Loading.Decks[Loading.Decks.Count - ideck - 1].Length;
			}

			return -1;
		}

		public double GetProfile(double depth)
		{
			throw new NotImplementedException();
		}

		public void GetProfileStats(out double max, out double min, out double average)
		{
			throw new NotImplementedException();
		}

		public double HoleArea { get { return 0.0; } }

		public double HorizonArea(double depth)
		{
			return 0.0;
		}

		public bool ProfileAvailable
		{
			get
			{
				return false;
			}
		}

		public int RevRowNum
		{
			get { throw new NotImplementedException(); }
		}

		public int RowNum
		{
			get { throw new NotImplementedException(); }
		}

		public double Spacing
		{
			get { return 0.0; }
		}

		#endregion

		#region IBlastHoleData

		public double CollarRL { get { return 0.0; } }

		public int NumIntercepts { get { return 0; } }

		HoleStateType IBlastHoleData.HoleState { get { return HoleState; } }
		string IBlastHoleData.HoleID { get { return HoleID; } }
		double IBlastHoleData.Length { get { return Length; } }
		double IBlastHoleData.Angle { get { return Angle; } }
		double IBlastHoleData.Bearing { get { return Bearing; } }
		double IBlastHoleData.Grade { get { return Grade; } }
		double IBlastHoleData.AmtWater { get { return AmtWater; } }
		double IBlastHoleData.WetSides { get { return WetSides; } }
		double IBlastHoleData.Temperature { get { return Temperature; } }

		#endregion

		#region HoleManagement
		// a convenient entry point

		public static SPUGHole AddHole(IEntityOwner owner, T3DVector location, T3DVector toeLocation, SPUGHoleDesignData holeData, Guid guid)
        {
            // The toe is used only to derive length, angle and bearing; the collar comes from
            // location.
            double oldHoleLength = T3DVector.Distance3D(location, toeLocation);
			SPUGHole newHole = new SPUGHole(location, holeData, guid);
            newHole.Layer = owner.LayerManager.LayerByID(2);
            newHole.HoleID = BlastContext.Context.SPDesignData.NextHoleID;
			newHole.DrillMethod = DrillingMethodType.forward;
			newHole.Length = oldHoleLength;
            // For collar (0,0,100) and toe (0,5,95), the length is 7.07, the angle is acos(5/7.07)
            // = 45 degrees and the bearing is pi/2 - atan2(5,0) = 0, which points along +Y.
            newHole.Angle = Math.Acos((location.Z - toeLocation.Z) / oldHoleLength);
            newHole.Bearing = (1.57079632679489661923 - Math.Atan2(toeLocation.Y - location.Y, toeLocation.X - location.X));
            newHole.SliceDir = newHole.Bearing;
			// The shared next hole ID is taken and advanced by one before the hole is added, so
			// consecutive calls get successive IDs.
			BlastContext.Context.SPDesignData.NextHoleID = BaseHole.ChangeHoleIDHole(BlastContext.Context.SPDesignData.NextHoleID, 1);
            // The order is: add to the owner, drill, invalidate as an added node, then record for
            // undo.
            owner.AddEntity(newHole);
            newHole.DrillHole();
            newHole.Invalidate(UndoOperationType.AddNode);
            owner.UndoManager.MarkForAddUndo(newHole);

            return newHole;
        }

        /// <summary>
        /// Same steps as the overload above, except that length, angle and bearing come straight
        /// from the design data instead of a toe point.
        /// </summary>
        public static SPUGHole AddHole(IEntityOwner owner, T3DVector location, SPUGHoleDesignData holeData, Guid guid)
        {
            SPUGHole newHole = new SPUGHole(location, holeData, guid);
            newHole.Layer = owner.LayerManager.LayerByID(2);
            newHole.HoleID = BlastContext.Context.SPDesignData.NextHoleID;
			newHole.DrillMethod = DrillingMethodType.forward;
			newHole.Length = holeData.Length;
            newHole.Angle = holeData.Angle;
            newHole.Bearing = holeData.Bearing;
            newHole.SliceDir = newHole.Bearing;
            BlastContext.Context.SPDesignData.NextHoleID = BaseHole.ChangeHoleIDHole(BlastContext.Context.SPDesignData.NextHoleID, 1);
            owner.AddEntity(newHole);
            newHole.DrillHole();
            newHole.Invalidate(UndoOperationType.AddNode);
            owner.UndoManager.MarkForAddUndo(newHole);

            return newHole;
        }

		public void GetProfileData(ProfileDataType aType, out List<XYPoint> series, out double minLimit, out double maxLimit)
		{
			throw new NotImplementedException();
		}

		public void SetHoleCoords(T3DVector coordLocation)
		{
			// A copy of the toe is passed, so the target stays a separate object from ToePt, whose
			// fields CalcToePoints overwrites.
			SetHoleCoordinates(coordLocation, new T3DVector(ToePt));
		}

		/// <summary>
		/// Keeps the collar and moves only the toe.
		/// </summary>
		public void SetToePoint(T3DVector toeLocation)
		{
			SetHoleCoordinates(_Coords, toeLocation);
		}

		/// <summary>
		/// Public surrogate for translating the coords of the collar.  This will re-calc the length, angle, and bearing
		/// without the use of the delta-z.
		/// </summary>
		/// <param name="coordLocation"></param>
		public void SetHoleCoordinates(T3DVector coords, T3DVector toeLocation)
		{
			// Length is the 3D distance, Angle is acos(dZ/Length) measured from straight down, and
			// Bearing is pi/2 minus atan2(dY, dX), measured from +Y towards +X. A collar and toe
			// at the same point give Length 0 and a NaN angle.
			_Coords.AssignData(coords);
			Length = T3DVector.Distance3D(coords, toeLocation);
			Angle = Math.Acos((coords.Z - toeLocation.Z) / Length);
			Bearing = (1.57079632679489661923 - Math.Atan2(toeLocation.Y - coords.Y, toeLocation.X - coords.X));
			SliceDir = Bearing;
			// DrillHole runs last, after all the geometry fields have been set.
			DrillHole();
		}

		/// <summary>
		/// Call for holes to check if their logger II names are valid.  If it is passed by reference the new hole name is formatted to the form:
		/// Rowname/holenum  This will still return true, but also acknowledge the hole name was not valid and requires a change.
		/// </summary>
		/// <param name="sHoleId"></param>
		/// <param name="sLIIRowId"></param>
		/// <param name="iLIIHoleId"></param>
		/// <returns></returns>
		public static bool IsValidLoggerIIHoleName(ref string baseHoleId, out string lIIRowId, out uint lIIHoleId, bool isLoggerII, bool formatLeadingZeros = false)
		{
			// Every rule is checked, and any failure clears formatSucces, while the outputs still
			// carry the best-effort row and hole values. The rules are: one slash; a row of 7
			// characters or fewer (a longer row is cut to 7); a numeric hole part of at most 8
			// digits with no leading zeros unless formatLeadingZeros is set; row plus hole of at
			// most 8 characters; and IsValidISO.
			bool formatSucces = true;
			lIIRowId = string.Empty;
			lIIHoleId = 0;

			// Various checks
			//
			// - The rowname/holenumber string should have 1 '/' char =  2 strings
			//
			string[] subStrings = baseHoleId.Split('/');
			if (subStrings.Length != 2)
			{
				formatSucces = false;
			}

			string sRowName = (subStrings.Length > 0) ? subStrings[0] : string.Empty;
			string sHoleNum = (subStrings.Length > 1) ? subStrings[1] : string.Empty;


			// RowName 7 chars or less
			//
			if (string.IsNullOrEmpty(sRowName) == false)
			{
				if (sRowName.Length > 7)
				{
					lIIRowId = sRowName.Substring(0, 7);
					formatSucces = false;
				}
				else
				{
					lIIRowId = sRowName;
				}
			}

			// HoleNumber is an integer
			//
			if (isLoggerII)	// supports iKon HoleIDs
			{
				// For isLoggerII the hole part is not parsed, and the number is 0.
				lIIHoleId = 0;
			}
			else if (UInt32.TryParse(sHoleNum, out lIIHoleId) == false)		// if not numeric, use 1
			{
				lIIHoleId = 1;
				formatSucces = false;
			}
			else if (sHoleNum.Length > 8)		// 8 digits or less
			{
				// We know this is a number but its too big for the logger
				lIIHoleId = Convert.ToUInt32(sHoleNum.Substring(0, 8));
				formatSucces = false;
			}
			else if (sHoleNum.Length != lIIHoleId.ToString().Length && !formatLeadingZeros)	// is a number and not of the form '001' or '0002', but handle formatting
			{
				// no leading zeros unless the string is not to be formatted
				formatSucces = false;
			}
			
			if ((sRowName + sHoleNum).Length > 8)
			{
				// The combined hole name was too long
				formatSucces = false;
			}

			// check general ISO hole name criteria
			if (!IsValidISO(baseHoleId))
			{
				formatSucces = false;
			}

			// On success the ref string is replaced by the hole number's text, so R1/12 becomes
			// 12. R1/0012 fails the leading-zero rule because 0012 and 12 differ in length, and
			// the string stays unchanged.
			if (formatSucces)
			{
				baseHoleId = lIIHoleId.ToString();
			}

            return formatSucces;
        }

		/// <summary>
		/// Returns true if parses the string (WebGen 2 sequence API), i.e. can extracts Row: and Hole: into separate strings
		/// </summary>
		/// <param name="aHoleId"></param>
		/// <param name="webGenRowId"></param>
		/// <param name="webGenHoleId"></param>
		/// <returns></returns>
		public static bool IsValidWebGenHoleName(string baseHoleId, out string lIIRowId, out string lIIHoleId)
		{
			// After the ISO check, the ID is split at the first slash, so R1/12 gives R1 and 12,
			// and A/B/C gives A and B/C. An ID with no slash fails.
			lIIRowId = string.Empty;
			lIIHoleId = string.Empty;

			// iso check
			if (!IsValidISO(baseHoleId))
			{
				return false;
			}

			int iSlash = baseHoleId.IndexOf('/');

			// combine into one string for the logger
			if (iSlash == -1)
			{ return false; }

			lIIRowId = baseHoleId.Substring(0, iSlash);
			lIIHoleId = baseHoleId.Substring(iSlash + 1);

			return true;
		}

		/// <summary>
		/// Ikon logger types use the logger rules, passing isLoggerII only for LoggerII. Other
		/// types need the third split part to parse as an integer no larger than 65536. They also
		/// reject ring IDs longer than 4 characters when EBS IDs and delays are applied from
		/// uploads.
		/// </summary>
		public bool IsValidHoleName(string holeName, CDDefinitions.EBSLoggerType loggerType)
		{
			string dummyStr;
			uint dummyUint = 0;

			// check logger hole id rules
			if (loggerType == CDDefinitions.EBSLoggerType.IkonLoggerII || loggerType == CDDefinitions.EBSLoggerType.IkonSeismograph)
			{
				return SPUGHole.IsValidLoggerIIHoleName(ref holeName, out dummyStr, out dummyUint, loggerType == CDDefinitions.EBSLoggerType.IkonLoggerII);
			}

			string dummyStr1;
			string dummyStr2;
			string dummyStr3;
			SplitHoleID(holeName, out dummyStr1, out dummyStr2, out dummyStr3);

			// workaround for a delay number that is too big
			int holeNum;
			if (!Int32.TryParse(dummyStr3, out holeNum))
			{
				return false;
			}

			if (holeNum > 65536)
			{
				return false;
			}
			if (RingID.Length > 4)
			{
				// Only IDS and Ellipse have a 4 char hole id
				if (BlastContext.Context.SPDesignData.EBSApplyIDsAndDelaysFromUploads == true)	// if these holes are inhole timed...
				{
					return false;
				}
			}
			return true;
		}

		/// <summary>
		/// Places this hole after node in the surface chain, using the first surface tie whose
		/// selector is a connector or in-hole timer. A forward tie is split into node-to-this and
		/// this-to-old-target ties. Failing that, a backward tie's selector is used to link node to
		/// this. Failing both, the first connector or timer selector in the blast's resources is
		/// used.
		/// </summary>
		public override void InsertInHarnessAfter(BaseHole node)
		{
			bool foundInhole = false;

			// Initially first look in Forward Connections
			foreach (SPTie tie in ((BaseNode)node).ForwardTies.OfType<SPTie>())
			{
				if (tie.TieType == BaseTie.InholeTieType.Surface && (tie.Selector.ItemType == SelectorType.Connector || tie.Selector.ItemType == SelectorType.InholeTimer))
				{
					SPTie.AddTie(node, this, tie.Selector, SPTie.BendType.AntiClockwise);
					SPTie.AddTie(this, tie.Node2, tie.Selector, tie.Bent);
					// The original forward tie is deleted only after both replacement ties exist.
					tie.Delete(true, false);
					foundInhole = true;
					break;
				}
			}

			// Look into Backwards Connections
			if (!foundInhole)
			{
				foreach (SPTie tie in ((BaseNode)node).BackwardTies.OfType<SPTie>())
				{
					if (tie.TieType == BaseTie.InholeTieType.Surface && (tie.Selector.ItemType == SelectorType.Connector || tie.Selector.ItemType == SelectorType.InholeTimer))
					{
						SPTie.AddTie(node, this, tie.Selector, SPTie.BendType.AntiClockwise);
						foundInhole = true;
						break;
					}
				}
			}

			// insert in hole timing

			if (!foundInhole && node.Owner != null)
            {
				SPUGBlast b = node.Owner as SPUGBlast;
				if (b != null)
				{
					foreach (var inholeDet in b.Resources.Selectors)
					{
						if (inholeDet.ItemType == SelectorType.Connector || inholeDet.ItemType == SelectorType.InholeTimer)
						{
							SPTie.AddTie(node, this, inholeDet, SPTie.BendType.AntiClockwise);
							foundInhole = true;
							break;
						}
					}
				}

            }
        }

		/// <summary>
		/// Reverses InsertInHarnessAfter. The first forward surface connector or timer tie is
		/// deleted and its target remembered; the first matching backward tie is then deleted, and
		/// its source is relinked to that target with the same selector and bend. With no forward
		/// tie, the last matching backward tie is deleted instead.
		/// </summary>
		public override void RemoveFromHarness()
		{
			// Remove in hole timing
			BaseNode spareNode = null;
			foreach (SPTie tie in ForwardTies.OfType<SPTie>())
			{
				if (tie.TieType == BaseTie.InholeTieType.Surface)
					if (tie.Selector.ItemType == SelectorType.Connector || tie.Selector.ItemType == SelectorType.InholeTimer)
					{
						spareNode = tie.Node2;
						tie.Delete(true, false);
						break;
					}
			}

			if (spareNode != null)
			{
				foreach (SPTie tie in BackwardTies.OfType<SPTie>())
				{
					if (tie.TieType == BaseTie.InholeTieType.Surface && (tie.Selector.ItemType == SelectorType.Connector || tie.Selector.ItemType == SelectorType.InholeTimer))
					{
						tie.Delete(true, false);
						// reconnect anything
						SPTie.AddTie(tie.Node1, spareNode, tie.Selector, tie.Bent);
                        return;
					}
				}
			}
			else
			{
				// the hole timer was the last component of a block, so delete it also
				for (int i = BackwardTies.Count - 1; i >= 0; i--)
                {
					// The scan runs from the end of BackwardTies and stops after the first
					// matching delete.
					SPTie tie = BackwardTies[i] as SPTie;
					if (tie != null && tie.TieType == BaseTie.InholeTieType.Surface)
					{
						if (tie.Selector.ItemType == SelectorType.Connector || tie.Selector.ItemType == SelectorType.InholeTimer)
						{
							tie.Delete(true, false);
                            return;
						}
					}
					
                }
            }

		}

		#endregion
	}
}
