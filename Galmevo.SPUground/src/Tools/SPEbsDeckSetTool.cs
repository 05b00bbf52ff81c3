/*
 * Sets EBS firing times on individual hole decks, using the time held in the ucEBSToolBar. A left
 * click finds the deck nearest the pointer on screen. With Shift held, that deck's first EBS time
 * is copied into the toolbar; otherwise the toolbar time is written to the deck inside an undo
 * transaction, timing is recalculated and the blast is invalidated. Mouse moves post hover
 * notifications for the nearest hole. OnClick shows the toolbar panel, and Closing saves the
 * toolbar defaults and hides it.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraBars;
using DevExpress.XtraBars.Docking;
using Calnoza.WinForms;
using Galmevo.EVLibrary;
using Galmevo.SPUground.Forms;
using Galmevo.SPUground.Classes;
using Galmevo.CommonDesign;
using Galmevo.SPUground.Entities;
using Galmevo.SPUground.Properties;
using QuateLio;

namespace Galmevo.SPUground.Tools
{
    public class SPEbsDeckSetTool : EVBaseSelectTool
    {
        /// <summary>
        /// Set only by the two-argument constructor; OnClick, MouseDown and Closing all use it, so
        /// the tool needs that constructor.
        /// </summary>
        private readonly ucEBSToolBar _ToolBar;
        /// <summary>
        /// When set, WorldToScreen projects the position this delegate returns instead of the
        /// node's own coordinates.
        /// </summary>
        public CoordsTransformDelegate _CoordsTransformDelegate = null;

        /// <summary>
        /// When set, this delegate replaces the local search in FindNearestHole, so another
        /// viewport can answer the hole lookup.
        /// </summary>
        public FindNearestHoleDelegate _FindNearestHoleDelegate { get; set; } = null;

        public CheckToesSelection CheckToesFromVisibility { get; set; } = CheckToesSelection.UseVisibility;

        public SPEbsDeckSetTool()
            : base()
        {
            _ToolType = ToolMode.SelectionTool;

            _ToolName = strResources.stEbsDeckSetTool;
            _ToolHint = strResources.stEbsDeckSetToolHint;
        }

        public SPEbsDeckSetTool(BarButtonItem button, ucEBSToolBar toolbar)
            : base(button)
        {
            _ToolType = ToolMode.SelectionTool;

            _ToolName = strResources.stEbsDeckSetTool;
            _ToolHint = strResources.stEbsDeckSetToolHint;

            _ToolBar = toolbar;
        }

        public override Cursor Cursor
        {
            get
            {
                System.IO.Stream stream = new System.IO.MemoryStream(Properties.Resources.SPEBSSetTool);
                return new Cursor(stream);
            }
        }

        private void mnuEBSOptions_Click(object sender, EventArgs e)
        {
            AppSettingsMgr.EditData("EBS");   // go back to the EBS page of the options
        }

        public override void OnClick()
        {
            base.OnClick();
            // Expects the toolbar to sit two parent levels inside a DockPanel.
            _ToolBar.UseDecks = true;
            _ToolBar.Sync();
            (_ToolBar.Parent.Parent as DockPanel).Visibility = DockVisibility.Visible;

            (_Manager.EntityOwner as IHoleVisibilityOwner).HoleVisibilityMgr.SetVisible(SPHoleVisibilityType.InholeNominal, true);

            (_ToolBar.Parent.Parent as DockPanel).Visibility = DockVisibility.Visible;
            EnsureLayerVisible(2, true);
            NotificationMgr.PostNotification(new NotifyEBSToolState(_ToolBar.DisplayHoleView));
        }

        public override void MouseDown(MouseEventArgs e)
        {
            BaseHole selectedHole = FindNearestHole(e.Location, out int deckIndex);
            // A click that finds no deck does nothing.
            if (selectedHole == null)
                return;

            if (e.Button == MouseButtons.Left && selectedHole != null && selectedHole != null)
            {
                if (IsShiftDown())
                {   // change the time of the tool to that of the selected deck
                    double time = selectedHole.FirstEBSTime(deckIndex);
                    // The MAX_FIRING_TIME sentinel and negative values are excluded, so only a
                    // real time reaches the toolbar.
                    if (time != BaseNode.MAX_FIRING_TIME
                        && time >= 0)
                    {
                        _ToolBar.SetTime(time);
                    }
                }
                else
                {
                    // change the deck time
                    SPUGBasePlane ring = (selectedHole as SPUGHole)?.Ring;
                    _Manager.EntityOwner.UndoManager.BeginTransaction(strResources.stUndoEBSSet);
                    // A ring under automatic timing must be switched off before a deck time is set
                    // by hand. Choosing Cancel aborts the open transaction, so nothing is
                    // recorded. The ring is marked for undo before AutoTiming changes, so an undo
                    // restores it.
                    if (ring != null && ring.AutoTiming)
                    {
                        if (MessageBoxEnh.Show(strResources.stAutoEBSWarning, strResources.stAutoEBSWarnCaption,
                            MessageBoxButtons.OKCancel, MessageBoxIcon.Exclamation) == DialogResult.Cancel)
                        {
                            _Manager.EntityOwner.UndoManager.AbortTransaction();
                            return;
                        }
                        _Manager.EntityOwner.UndoManager.MarkForEditUndo(ring);
                        ring.AutoTiming = false;
                    }
                    // Marked before SetDeckTime, so an undo restores the old deck time.
                    _Manager.EntityOwner.UndoManager.MarkForEditUndo(selectedHole);
                    double delay = _ToolBar.Time;
                    // The toolbar moves to its next time only when SetDeckTime reports success, so
                    // successive clicks step the time forward.
                    if (selectedHole.SetDeckTime(delay, deckIndex))
                        _ToolBar.GetNextTime();   // get the next time and update the workbox - autoincrement
                    selectedHole.CalcInholeTiming();
                    selectedHole.Invalidate(UndoOperation.UndoOperationType.EditEntity);
                    // Hole data, time sequence and timing are all invalidated before the commit,
                    // so everything that depends on them is recomputed.
                    _Manager.EntityOwner.Invalidate(SPInvalidationSet.INVLD_HOLEDATA);
                    _Manager.EntityOwner.Invalidate(SPInvalidationSet.INVLD_TIMESEQUENCE);
                    _Manager.EntityOwner.Invalidate(SPInvalidationSet.INVLD_TIMING);
                    _Manager.EntityOwner.UndoManager.CommitTransaction();
                    selectedHole.Owner.RefreshViews();
                    NotificationMgr.PostNotification(new NotifyMouseOverHole(selectedHole));
                }
            }
        }

        public override void MouseMove(MouseEventArgs e)
        {
            base.MouseMove(e);

            // Hover notifications are posted only when the owner manages hole visibility.
            if (!(_Manager.EntityOwner is IHoleVisibilityOwner iHoleVisibilityOwner))
                return;

            BaseNode mouseOverNode = FindNearestNode(_Manager.EntityOwner as INodeOwner, _Manager.EditView, e.Location.X, e.Location.Y, out int deckIndex);

            if (mouseOverNode != null && mouseOverNode is BaseHole)
            {
                NotificationMgr.PostNotification(new NotifyMouseOverHole(mouseOverNode as BaseHole));
            }

            // Posting null when no hole is near clears the hover display.
            if (mouseOverNode == null)
                NotificationMgr.PostNotification(new NotifyMouseOverHole(null));
        }


        public override void Closing()
        {
            base.Closing();
            // The toolbar defaults are saved before its panel is hidden.
            _ToolBar.SaveDefaults();
            (_ToolBar.Parent.Parent as DockPanel).Visibility = DockVisibility.Hidden;
            NotificationMgr.PostNotification(new NotifyEBSToolState(false));
        }

        private BaseHole FindNearestHole(Point pt, out int deckIndex)
        {
            bool FindToes;
            // UseVisibility, and any value not listed, treat toes as findable only when grade
            // points are shown and collars are hidden.
            switch (CheckToesFromVisibility)
            {
                case CheckToesSelection.Always:
                    FindToes = true;
                    break;

                case CheckToesSelection.Never:
                    FindToes = false;
                    break;

                case CheckToesSelection.UseVisibility:
                default:
                    FindToes = (_Manager.EntityOwner as SPUGBlast).HoleVisibilityMgr.IsVisible(SPHoleVisibilityType.GradePoint)
                        && !(_Manager.EntityOwner as SPUGBlast).HoleVisibilityMgr.IsVisible(SPHoleVisibilityType.HoleCollar);
                    break;
            }


            // Allows querying of the tool from a different viewport window
            if (_FindNearestHoleDelegate != null)
                return _FindNearestHoleDelegate(pt, out deckIndex);

            // actually have to get the decks, change into screen coords....
            return FindNearestNode(_Manager.EntityOwner as INodeOwner, _Manager.EditView, pt.X, pt.Y, out deckIndex);
        }

        /// <summary>
        /// Writes into x and y only when a position is available. Without a transform delegate,
        /// node.Coords is projected directly; with one, a null result leaves x and y as the caller
        /// passed them.
        /// </summary>
        public void WorldToScreen(BaseNode node, ref int x, ref int y)
        {
            if (_CoordsTransformDelegate == null)
            {
                Point pt = _Manager.EditView.WorldToScreen(node.Coords);
                x = pt.X;
                y = pt.Y;
                return;
            }

            T3DVector posn = _CoordsTransformDelegate(node, true);  // gets the surface coords of the hole for the OpenGL windows
            if (posn != null)
            {
                Point pt = _Manager.EditView.WorldToScreen(posn);
                x = pt.X;
                y = pt.Y;
            }
        }

        /// <summary>
        /// Searches every deck in screen space. Each deck's start and end depths are turned into
        /// down-hole positions and projected, and the pointer's distance to the resulting segment
        /// is compared. Holes that are hidden, unselectable or not focussed are skipped, as are
        /// decks where either end fails to project. Returns null with deckIndex -1 when no deck
        /// qualifies.
        /// </summary>
        private BaseHole FindNearestNode(INodeOwner entityOwner, IEditView editView, int x, int y, out int deckIndex)
        {
            double minDistance = double.MaxValue;
            BaseHole retrunNode = null;
            int deckMin = -1;
            foreach (BaseHole node in entityOwner.Nodes().OfType<BaseHole>())
            {
                if (node.IsVisible()
                    && !node.UnSelectable
                    && node.IsFocussed())  // only process those not in undo or redo state
                {
                    for (int i = 0; i < node.Loading.NumDecks; i++)
                    {
                        if (editView.WorldToScreen(node.GetPositionDownHole(node.Loading.Decks[i].DeckStart), out float x1, out float y1)
                            && editView.WorldToScreen(node.GetPositionDownHole(node.Loading.Decks[i].DeckEnd), out float x2, out float y2))
                        {
                            float px = 0, py = 0;
                            double distance = EVGeometricAlgor.FindClosestApproachSegment(x, y, x1, y1, x2, y2, ref px, ref py);
                            // Strict less-than keeps the first of several equal distances.
                            // Example: a pointer at (100,100) and a deck from (100,90) to
                            // (100,120) give a distance of 0, which beats a deck at distance 5
                            // found earlier.
                            if (distance < minDistance)
                            {
                                minDistance = distance;
                                retrunNode = node;
                                deckMin = i;
                            }
                        }
                    }
                }
            }

            deckIndex = deckMin;
            return retrunNode;
        }
    }
}
