/*
 * Ties a leadin entity on a node to a logger, keeping the logger's Leadins list in step with the
 * leadin's own logger reference, and draws it as a labelled box in printouts. Setting Logger
 * unlinks from the old logger first, remembering the list position, so a later Link can reinsert
 * the leadin at that same index. LeadinID derives a letter code from that list position, and the
 * print label joins the logger's name with it. HarnessNodes walks harness ties outward from the
 * node, and GetInitPoints gathers initiation points from the holes it reaches whose selector
 * IsEBS.
 */
using Newtonsoft.Json.Linq;
using Galmevo.CommonDesign;
using Galmevo.EVLibrary;
using Galmevo.RMLibrary;
using Galmevo.SPUground.Classes;
using Galmevo.SPUground.Properties;
using Galmevo.SPUground.ViewObjects;
using QuateLio;
using static QuateLio.UndoManager;
using static QuateLio.UndoOperation;
using System;
using Calnoza.Utils.IO;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Xml;

namespace Galmevo.SPUground.Entities
{
	/// <summary>
	/// Leadin
	/// Connecting points to logger
	/// </summary>	
	public class SPUGIkonLeadin : BaseLeadin
	{
		#region Constructors
		public SPUGIkonLeadin() : base() { }
		public SPUGIkonLeadin(BaseNode node) : base(node) { }
		#endregion
		#region Getters/Setters
		public SPUGLogger Logger
		{
			get => _Logger;
			set => SetLogger(value);
		}

		public string Name
		{
			get
			{
				// Only a hole with a ring gives a name, built from the ring's full name and the
				// hole ID; any other node falls back to the unknown resource string.
				if(Node != null && Node is SPUGHole hole && hole.Ring != null) {
					return $"{hole.Ring.Fullname}({hole.HoleID})";
				}
				return strResources.stUnknown;
			}
		}

		public string ID { get => _ID; set => _ID = value; }

		/// <summary>
		/// return a sequence letter for the leadin's position in its logger
		/// </summary>
		public string LeadinID
		{
			get
			{
				int index = LeadinIndex();
				if(index == -1) return "";
				// The letter cycles through a to z and is repeated once more per full cycle: index
				// 0 gives "a", 25 gives "z", 27 gives "bb" (27 % 26 = 1, 27 / 26 + 1 = 2). A
				// leadin with no logger, or one absent from its logger's list, gets an empty
				// string.
				return new string(Convert.ToChar(index % 26 + 'a'), index / 26 + 1);
			}
		}

		public int Count { get => _Count; set => _Count = value; }
		#endregion

		#region Data
		SPUGLogger _Logger;
		string _ID;
		int _Count;
		/// <summary>
		/// Position in the logger's Leadins list recorded by the last Unlink, so Link can restore
		/// the same order; -1 means no position is recorded.
		/// </summary>
		int _Index = -1;
		#endregion

		private int LeadinIndex()
		{
			if(_Logger == null) {
				return -1;
			}
			return _Logger.Leadins.IndexOf(this);
		}

		private void SetLogger(SPUGLogger logger)
		{
			// Unlink must run while _Logger still holds the old logger, so that the leadin is
			// removed from the old list before it is added to the new one.
			Unlink();
			_Logger = logger;
			Link();
		}

		#region Overriden Methods
		public override string ToString()
		{
			SPUGHole hole = Node as SPUGHole;
			return $"Leadin {hole?.FullHoleID ?? "not hole"} logger {_Logger?.ID ?? -1}";
		}

		public override bool IsVisible()
		{
			if(!base.IsVisible()) {
				return false;
			}
			return Node?.IsVisible() ?? false;
		}
		#endregion

		#region Base Entity Overrides
		public override void Link()
		{
			base.Link();
			// The Contains check keeps a repeated Link from adding a duplicate. A stored index
			// still inside the list puts the leadin back where it was; if the list has since
			// shrunk below that index, the leadin is appended instead.
			if(_Logger != null && !_Logger.Leadins.Contains(this)) {
				if(_Index > -1 && _Index < _Logger.Leadins.Count) {
					_Logger.Leadins.Insert(_Index, this);
				} else {
					_Logger.Leadins.Add(this);
				}
			}
		}

		public override void Unlink()
		{
			base.Unlink();
			if(_Logger != null) {
				// The index is stored even when it is -1, which makes the next Link append.
				_Index = _Logger.Leadins.IndexOf(this);
				if(_Index > -1) {
					_Logger.Leadins.RemoveAt(_Index);
				}
			}
		}

		public override IViewObject GetViewObject(IDataView viewer)
		{
			if(viewer is EVOpenGLControl) {
				return new SPUGIkonLeadinViewObj(this, viewer);
			}
			return null;
		}

		public override void AssignData(object anObj, AssignDataType assignType)
		{
			SPUGIkonLeadin leadin = anObj as SPUGIkonLeadin;
			if(leadin == null) {
				throw new ArgumentException("Attempted AssignData from non SPUGHole object");
			}
			base.AssignData(anObj, assignType);
			// A copy sets the field directly and leaves the logger's list alone, so this
			// assignment does not register the copy there; other assign types go through the
			// setter, which unlinks and then relinks.
			if(assignType == AssignDataType.AssignTypeCopy) {
				_Logger = leadin.Logger;
			} else {
				Logger = leadin.Logger;
			}
		}
		public override bool Edit(ToolManager manager, List<BaseEntity> group, IViewObject editViewObj, int grip)
		{
			return true;
		}
		public override object Clone()
		{
			SPUGIkonLeadin leadin = new SPUGIkonLeadin();
			leadin.AssignData(this, AssignDataType.AssignTypeCopy);
			return leadin;
		}
		#endregion

		#region Drawing Methods
		public override void PrintRender(Graphics gr, Rectangle rect, IScalePrintViewport viewport, float screenPrint)
		{
			PrintRender(gr, rect, viewport, Node.Coords, screenPrint);
		}

		/// <summary>
		/// PrintRender
		/// Works on our own screen coordinates so we don't need scalings.
		/// </summary>
		public void PrintRender(Graphics gr, Rectangle rect, IScalePrintViewport viewport, T3DVector coords, float screenPrint)
		{
			if(!IsVisible() || coords == null)
				return;

			Color clrText = Color.White;
			// With no logger the concatenation would be just the empty LeadinID, so the label is
			// replaced by "??".
			string tempStr = Logger?.Name + LeadinID;
			if(Logger == null) tempStr = "??";
			// Box sizes come from the print font: a quarter of the width of "L1" is the side
			// padding, half its height the gap under the anchor point, and two text lines the box
			// height. Half the width of "L10B7" sets the default half-width of the box.
			SizeF size = gr.MeasureString("L1", viewport.TextPrintFont);
			int gapHorz = Convert.ToInt32(size.Width) / 4;
			int height = Convert.ToInt32(size.Height);
			int gapVert = height / 2;
			int boxHeight = 2 * height;
			size = gr.MeasureString("L10B7", viewport.TextPrintFont);
			int boxWidth1 = Convert.ToInt32(size.Width) / 2;
			int boxWidth = boxWidth1 + gapHorz;

			size = gr.MeasureString(tempStr, viewport.TextPrintFont);
			int width1 = Convert.ToInt32(size.Width) / 2;

			int logCount = Logger?.Count ?? 0;
			int harCount = Logger?.HarnessLogCount ?? 0;
			string txtValue = logCount.ToString();
			// Harness loggers show the count and the harness count together, e.g. "4/12".
			if(Logger?.LoggerType == CDDefinitions.EBSLoggerType.Harness) {
				txtValue += "/" + harCount.ToString();
			}
			size = gr.MeasureString(txtValue, viewport.TextPrintFont);
			int width2 = Convert.ToInt32(size.Width) / 2;
			int boxWidth2 = width2 + gapHorz;

			size = gr.MeasureString(txtValue.ToString(), viewport.TextPrintFont);
			int width3 = Convert.ToInt32(size.Width) / 2;

			Point p = viewport.WorldToRect(coords, rect);

			// The box widens only for a harness logger whose count text is wider than the default
			// half-width; a long name alone does not widen it.
			boxWidth = (Logger?.LoggerType == CDDefinitions.EBSLoggerType.Harness && width2 > boxWidth1) ? boxWidth2 : boxWidth;
			using(GraphicsPath path = new GraphicsPath()) {
				// Upward-pointing pentagon: its apex sits on the node's screen point and the
				// rectangular body hangs below it, holding the name on the first text line and the
				// counts on the second.
				path.AddPolygon(new PointF[]
				{
					p,
					new Point(p.X+boxWidth, p.Y+gapVert),
					new Point(p.X+boxWidth, p.Y+gapVert+boxHeight),
					new Point(p.X-boxWidth, p.Y+gapVert+boxHeight),
					new Point(p.X-boxWidth, p.Y+gapVert)
				});

				Color colour = (viewport.BlackAndWhite) ? Color.Black : Color.Blue;
				using(Pen pen = new Pen(colour)) {
					using(Brush brush = new SolidBrush(colour)) {
						gr.DrawPath(pen, path);
						gr.FillPath(brush, path);
					}
				}
			}
			// Each line is centred on the anchor by offsetting it by half its measured width.
			gr.DrawString(tempStr, viewport.TextPrintFont, Brushes.White, new PointF(p.X - width1, p.Y + gapVert));
			gr.DrawString(txtValue.ToString(), viewport.TextPrintFont, Brushes.White, new PointF(p.X - width3, p.Y + gapVert + height));
		}
		#endregion

		#region HarnessNodes
		/// <summary>
		/// HarnessNodes
		/// </summary>
		/// <returns></returns>
		public IEnumerable<BaseNode> HarnessNodes()
		{
			var n = Node;
			Stack<BaseNode> startNodes = new Stack<BaseNode>();
			startNodes.Push(n);
			var visited = new HashSet<BaseNode>();
			// Depth-first walk along harness ties from this leadin's node. The 2000 cap on pending
			// nodes ends the walk if the ties fan out too far. A node already visited is skipped,
			// so each node is yielded once even if the ties form a loop.
			while(startNodes.Count != 0 && startNodes.Count < 2000) {
				n = startNodes.Pop();
				if(!visited.Add(n)) continue;
				// Only forward ties whose selector type is Harness are followed, and each tie's
				// second node is pushed as the next node to visit.
				foreach(var tie in n.ForwardTies.OfType<SPTie>()) {
					if(tie.Selector.ItemType == RMLibrary.SelectorType.Harness) {
						startNodes.Push(tie.Node2);
					}
				}
				// As an iterator, the walk advances only as far as the caller enumerates.
				yield return n;
			}
		}

		public List<InitiationPoint> GetInitPoints()
		{
			// The start node is included when it is a BaseHole; nodes that are not holes still
			// carry the walk on, but they add no points.
			var nodes = HarnessNodes().OfType<BaseHole>().ToList();
			var result = new List<InitiationPoint>();
			foreach(var node in nodes) {
				foreach(var init in node.Loading.InitPoints) {
					if(init.Selector.IsEBS()) {
						result.Add(init);
					}
				}
			}
			return result;
		}
		#endregion

		#region Database Methods
		public override void ReadXml(XmlReader reader)
		{
			base.ReadXml(reader);
			var r = reader as XmlExtendedReader;
			// Only the field is set here, without Link, so the logger's Leadins list is not
			// touched while reading.
			_Logger = (SPUGLogger)r.ReadObjectValue("Logger");
		}
		public override void WriteXml(XmlWriter writer)
		{
			base.WriteXml(writer);
			var w = writer as XmlExtendedWriter;
			w.WriteValue("Logger", _Logger);
		}
		#endregion

		#region Static Methods
		public static bool AddToNode(SPUGBlast blast, BaseNode node)
		{
			// A node holds at most one leadin; the method returns false without changes when the
			// node already has one.
			if(node.Leadin != null)
				return false;

			// A transaction is opened and committed only when the caller has none open, so a call
			// made inside a larger undo step joins that step.
			var tranStarted = !blast.UndoManager.InTransaction();
			if(tranStarted)
				blast.UndoManager.BeginTransaction(strResources.stUndoAddEBSLeadin);

			SPUGIkonLeadin leadin = new SPUGIkonLeadin() { Node = node };
			// No logger is set yet, so Link does only the base linking.
			leadin.Link();
			leadin.Layer = blast.LayerManager.LayerByID(13);
			blast.AddEntity(leadin);
			leadin.Invalidate(UndoOperationType.DataAdded);
			blast.UndoManager.MarkForAddUndo(leadin);
			if(tranStarted)
				blast.UndoManager.CommitTransaction();
			return true;
		}
		#endregion
	}
}
