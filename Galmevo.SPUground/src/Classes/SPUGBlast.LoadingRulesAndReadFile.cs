using System;
using System.Linq;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using System.Windows.Forms;
using System.Reflection;
using DevExpress.XtraEditors;
using DevExpress.XtraPrinting;
using Galmevo.SPUground.Entities;
using Galmevo.SPUground.Tools;
using Galmevo.SPUground.Forms;
using Galmevo.SPUground.Calculations;
using Galmevo.CommonDesign;
using static Galmevo.CommonDesign.CDDefinitions;
using Galmevo.CommonDesign.Forms;
using Galmevo.SPUground.Properties;
using Calnoza;
using Calnoza.Utils;
using Calnoza.WinForms;
using Calnoza.Utils.IO;
using Galmevo.EVLibrary;
using Galmevo.RMLibrary;
using Galmevo.SPReporting;
using QuateLio;
using C5;
using OpenTK.Graphics.OpenGL;

namespace Galmevo.SPUground.Classes
{
    ///-------------------------------------------------------------------- 
    /// <summary>
    /// Main entity holder for SPUG design.
    /// </summary>
    /// <summary>
    /// This is the main entry class for SPUG design file.
    /// </summary>
    public partial class SPUGBlast : BaseEntityOwner, INodeOwner, IHoleOwner, IScalePrint, IResourceOwner, IBlastContext, IBaseBlastContext, IHoleVisibilityOwner, IModuleAppSettings, IXmlSerializable, IReportDataGenerator, IUGGroupOwner, IRingOwner
    {
        #region CONSUMPTION METHODS

        /// <summary>
        /// Update all nodes, products in this blast with current generated consumption values.
        /// </summary>
        /// <param name="consumption">Total consumption summation results </param>
        public void UpdateConsumption(RMConsumption consumption)
        {
            foreach (BaseNode node in _Nodes)   // apply all node (holes and dummy) consumptions.
            {
                node.UpdateConsumption(consumption);
            }
            foreach (ResourceUsage rsrcUsage in _BlastOutcomes.Resources)   // apply all rsrc usage consumptions.
            {
                rsrcUsage.UpdateConsumption(consumption);
            }
        }

        #endregion

        #region EVLibrary implementations

        public void PrintRender(Graphics gr, Rectangle rect, IScalePrintViewport viewport, float screenPrint)
        {
            foreach (BaseEntity entity in Entities())
            {
                if (entity.Layer.Visible)
                {
                    entity.PrintRender(gr, rect, viewport, screenPrint);
                }
            }
        }
        #endregion

        /// <summary>
        /// Gets one holedata structure from outside system.
        /// (ie. request hole properties form user)
        /// </summary>
        /// <param name="holeDataObject">output holde data object instance</param>
        /// <returns>True if succesful, False otherwise</returns>
        public bool GetHoleDesignData(out IHoleDesignData holeDataObject)
        {
            SPUGHoleDesignData holedata;
            if (frmDefaultSPUGHoleProps.Execute(AppUtils.MainForm, out holedata))
            {
                holeDataObject = holedata;
                return true;
            }
            else
            {
                holeDataObject = null;
                return false;
            }
        }

        /// <summary>
        /// Make holes at give point, and return hole entity.
        /// </summary>
        /// <param name="p">Coordinates of the drill point.</param>
        /// <param name="holeData">Hole design properties that the hole is made in base with.</param>
        /// <returns>The made hole.</returns>
        protected BaseHole MakeHoleAtPoint(T3DVector p, object holeData)
        {
            SPUGHole hole = new SPUGHole(p, holeData as SPUGHoleDesignData);
            return hole;
        }

        /// <summary>
        /// Returns the nearest hole at the screen coordinate (x,y).
        /// </summary>
        /// <param name="EditView">Editview context</param>
        /// <param name="x">Screen X coordinate</param>
        /// <param name="y">Screen Y coordinate</param>
        /// <returns>Hole that is nearest cursor on drawing (null if none)</returns>
        public BaseHole FindNearestHole(IEditView EditView, int x, int y)
        {
            INodeOwner owner = this;
            return SPUGEbsLeadinTool.FindNearestNode(owner, EditView, x, y, false, false) as BaseHole;
        }

        /// <summary>
        /// Turns the selected connection points into drilled holes, all as one undo transaction.
        /// Returns the number of holes made, and 0 if nothing suitable was selected.
        /// </summary>
        public int ConvertToHole()
        {
            // convert the holes
            int holesMade = 0;

            // test for selected nodes
            if (SelectionCount == 0)
            {
                XtraMessageBox.Show(strResources.stNoneSelected);
                return 0;
            }

            // get dummies
            List<SPConnectionPoint> dummies = new List<SPConnectionPoint>();
            foreach (BaseEntity be in Selected())
            {
                if (be is SPConnectionPoint) dummies.Add((SPConnectionPoint)be);
            }
            // The selection is cleared before anything is converted, so at the end only the new
            // holes are selected.
            SelectNone();
            if (dummies.Count == 0)
            {
                XtraMessageBox.Show(strResources.stNoneSelected);
                return 0;
            }

            // get a default setting
            SPUGHoleDesignData holeDesignData;
            // Nothing is converted if the dialog is cancelled.
            if (!frmDefaultSPUGHoleProps.Execute(AppUtils.MainForm, out holeDesignData))
                return 0;

            // convert the dummy points
            UndoManager.BeginTransaction(strResources.stConvertDummyHoles);
            foreach (SPConnectionPoint dum in dummies)
            {
                SPUGHole h = new SPUGHole(dum.Coords, holeDesignData);
                // The hole's collar Z is taken from the design RL, not from the point's own Z.
                h.Coords.Z = holeDesignData.RL;
                // Each new hole takes the next hole ID, and the counter is then stepped by 1 for
                // the following hole.
                h.HoleID = Galmevo.CommonDesign.BlastContext.Context.SPDesignData.NextHoleID;
                BlastContext.Context.SPDesignData.NextHoleID = BaseHole.ChangeHoleIDHole(h.HoleID, 1);
                // Layer 2 is used as it stands. Its meaning is not shown here.
                h.Layer = LayerManager.LayerByID(2);
                AddEntity(h, false);
                h.DrillHole();
                h.Invalidate(UndoOperation.UndoOperationType.HoleRedraw);
                UndoManager.MarkForAddUndo(h);
                h.Selected = true;
                //add the dummy point info to the hole (in-row, ties and leadin)
                if (dum.Row != null) h.SetPlaceInRow(dum.Row, dum.RowIndex);
                // Forward ties are cloned and re-anchored at the new hole, except toe-puck ties,
                // which are left out.
                foreach (BaseTie tie in dum.ForwardTies)
                {
                    SPTie t = (SPTie)tie.Clone();
                    if (t.TieType != BaseTie.InholeTieType.ToePuck)
                    {
                        t.Node1 = h;
                        t.Link();
                        AddEntity(t, false);
                        UndoManager.MarkForAddUndo(t);
                        t.UpdatePosition();
                        t.InvalidateDisplay();
                    }
                }
                // Backward ties are cloned with the new hole as Node2, except primer ties, which
                // are left out.
                foreach (BaseTie tie in dum.BackwardTies)
                {
                    SPTie t = (SPTie)tie.Clone();
                    if (t.TieType != BaseTie.InholeTieType.Primer)
                    {
                        t.Node2 = h;
                        t.Link();
                        AddEntity(t, false);
                        UndoManager.MarkForAddUndo(t);
                        t.UpdatePosition();
                        t.InvalidateDisplay();
                    }
                }
                if (dum.Leadin != null)
                {
                    BaseLeadin leadin = (BaseLeadin)dum.Leadin.Clone();
                    leadin.Node = h;
                    leadin.Link();
                    AddEntity(leadin, false);
                    UndoManager.MarkForAddUndo(leadin);
                    leadin.InvalidateDisplay();
                }
                // remove the dummy
                dum.Delete(true, false);
                holesMade++;
            }
            // The transaction is committed only if at least one hole was made. Otherwise it is
            // aborted.
            if (holesMade > 0)
                UndoManager.CommitTransaction();
            else
                UndoManager.AbortTransaction();
            return holesMade;
        }

        /// <summary>
        /// Applies loading rules only to SPUGHoles without actual charging data. A null or empty
        /// input leaves both counts at 0. This overload adds no undo marks of its own.
        /// </summary>
        public void ApplyLoadingRules(IEnumerable<BaseHole> holes, out int holeCount, out int successCount, bool provUndo)
        {
            holeCount = 0;
            successCount = 0;
            IEnumerable<SPUGHole> enumerable = holes != null ? holes.OfType<SPUGHole>() : null;
            if (enumerable != null && enumerable.Any())
            {
                // holeCount counts every SPUGHole looked at. successCount counts only those where
                // the rules applied.
                foreach (SPUGHole h in enumerable)
                {
                    if (h.HasActualChargingData() == false &&
                        OldLoadingRules.ApplyRules(h.Loading, h))
                    {
                        // After the rules apply, the order matters: validate the loading, trim
                        // excess backfill, set the uncharged collar, restore the initiator times,
                        // and only then rebuild the actual loading.
                        h.CheckForValidLoadingElseClear(provUndo);
                        if (h.UseBackfill) h.Loading.RemoveExcessBackfill(BlastContext.Context.SPDesignData.GetBackfillTolerance(h.HoleType));
                        if (h.UnchargedCollar != null) h.ApplyUnchargedCollar();
                        else h.InitialiseUnchargedCollar();
                        h.RestoreInitiatorTimes();
                        h.RebuildActualLoading(true, true);     // we want EBS init in non EBS mode
                        h.Invalidate(UndoOperation.UndoOperationType.HoleRedraw);

                        successCount++;
                    }
                    holeCount++;
                }
                if (successCount > 0) IsDirty = true;
            }
        }

        public void ClearRules()
        {
            // Clearing the rules is undoable and marks the blast dirty only if the user answers
            // Yes.
            if (MessageBoxEnh.Show(strResources.stAreYouSure, strResources.stClearRules, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
            {
                IsDirty = true;
                UndoManager.BeginTransaction(strResources.stUndoClearRules);
                UndoManager.MarkForEditUndo(OldLoadingRules);
                OldLoadingRules.Clear();
                UndoManager.CommitTransaction();
            }
        }
        /// <summary>
        /// Open dialog to edit rules.
        /// </summary>
        public virtual void EditRules()
        {
            if (frmEditOldLoadingRules.Execute(AppUtils.MainForm, OldLoadingRules, UndoManager, false))
            {
                IsDirty = true;
            }
        }
        /// <summary>
        /// Apply rules. Interactive, puts up up the interface
        /// and asks questions (does not provide any undo)
        /// </summary>
        public virtual void ApplyRules()
        {
            bool allHoles, selectedHolesOnly;
            // The whole batch becomes one undo step. The verification warning is shown after the
            // result message.
            if (frmAllOrSelectedDlg.Execute(AppUtils.MainForm, out allHoles, out selectedHolesOnly, strResources.stLoadAllHoles,
                strResources.stHoles, strResources.stApplyToManualAndNotEmpty))
            {
                UndoManager.BeginTransaction(strResources.stUndoApplyRules);
                int holeCount;
                int applyCount;
                ApplyRules(allHoles, out holeCount, out applyCount, true, selectedHolesOnly);
                UndoManager.CommitTransaction();
                RefreshViews();
                MessageBoxEnh.Show(string.Format(strResources.stApplyRulesResult, holeCount, applyCount));

                // Moving to new verification method setup in loggerinfo that wont always load,
                // Users have expressed wish to preload and test now.
                VerifyLoading();
            }
        }

        /// <summary>
        /// Skips holes that already have loading, were edited by hand, or are already charged. It
        /// also counts EBS initiators that have no program time after the rules apply.
        /// </summary>
        public void ApplyRules(bool allHoles, out int holeCount, out int successCount, out int unprogrammedEBSInitCount, bool provUndo)
        {
            holeCount = 0;
            successCount = 0;
            unprogrammedEBSInitCount = 0;

            // When allHoles is false, only the selected holes are visited. holeCount counts every
            // visited hole, whether or not it was loaded.
            IEnumerable<SPUGHole> enumerable = NodesOfType<SPUGHole>(!allHoles);
            foreach (SPUGHole h in enumerable)
            {
               
                if (h.Loading.IsEmpty && !h.Loading.ManuallyEditted && h.HoleState != HoleStateType.Charged)
                {
                    // The hole is marked for undo before the rules run, so it is marked even when
                    // the rules end up not applying.
                    if (provUndo)
                    {
                        UndoManager.MarkForEditUndo(h);
                    }
                    if (OldLoadingRules.ApplyRules(h.Loading, h))
                    {
                        h.CheckForValidLoadingElseClear(provUndo);
                        if (h.UseBackfill) h.Loading.RemoveExcessBackfill(BlastContext.Context.SPDesignData.GetBackfillTolerance(h.HoleType));
                        if (h.UnchargedCollar != null) h.ApplyUnchargedCollar();
                        else h.InitialiseUnchargedCollar();
                        h.RestoreInitiatorTimes();
                        h.RebuildActualLoading(true, true);   // we want EBS init in non EBS mode
                        h.Invalidate(UndoOperation.UndoOperationType.HoleRedraw);
                        successCount++;

                        // Example: a hole with 2 EBS initiators, one of them still at
                        // EBS_UNDEF_TIME, adds 1 to unprogrammedEBSInitCount.
                        if (h.HasSavedInitatorTimes)
                        {
                            unprogrammedEBSInitCount += h.InitPoints
                                .Where(x => x.EBS == true)
                                .Where(x => x.InitPt.ProgramTime == ISResource.EBS_UNDEF_TIME).Count();
                        }
                    }
                }
                holeCount++;
            }
            if (successCount > 0) IsDirty = true;
        }

        /// <summary>
        /// Same as the other ApplyLoadingRules overload, but it also counts EBS initiators that
        /// still have no program time.
        /// </summary>
        public void ApplyLoadingRules(IEnumerable<BaseHole> holes, out int holeCount, out int successCount, out int unprogrammedEBSInitCount, bool provUndo)
        {
            holeCount = 0;
            successCount = 0;
            unprogrammedEBSInitCount = 0;
            IEnumerable<SPUGHole> enumerable = holes != null ? holes.OfType<SPUGHole>() : null;
            if (enumerable != null && enumerable.Any())
            {
                foreach (SPUGHole h in enumerable)
                {
                    if (h.HasActualChargingData() == false &&
                        OldLoadingRules.ApplyRules(h.Loading, h))
                    {
                        h.CheckForValidLoadingElseClear(provUndo);
                        if (h.UseBackfill) h.Loading.RemoveExcessBackfill(BlastContext.Context.SPDesignData.GetBackfillTolerance(h.HoleType));
                        if (h.UnchargedCollar.HasValue) h.ApplyUnchargedCollar();
                        else h.InitialiseUnchargedCollar();
                        h.RestoreInitiatorTimes();
                        h.RebuildActualLoading(true, true);   // we want EBS init in non EBS mode
                        h.Invalidate(UndoOperation.UndoOperationType.HoleRedraw);

                        successCount++;

                        if (h.HasSavedInitatorTimes)
                        {
                            unprogrammedEBSInitCount += h.InitPoints
                                .Where(x => x.EBS == true)
                                .Where(x => x.InitPt.ProgramTime == ISResource.EBS_UNDEF_TIME).Count();
                        }
                    }
                    holeCount++;
                }
                if (successCount > 0) IsDirty = true;
            }
        }

        /// <summary>
        /// Checks every hole's loading. Only the first three failures are listed, followed by the
        /// total count. Returns false if any hole fails.
        /// </summary>
        public bool VerifyLoading()
        {
            int num = 0;
            string msg = "";
            string verifyMessage;

            foreach (BaseNode node in _Nodes)
            {
                if (node is BaseHole hole)
                {
                    if (!hole.VerifyLoading(out verifyMessage))
                    {
                        num++;
                        if (num < 4) // Only list out the first few
                        {
                            msg += $"{string.Format(strResources.stHoleLoadError, hole.FullHoleID, verifyMessage)}{Environment.NewLine}";
                        }
                    }
                }
            }
            if (num > 0)
            {
                msg += Environment.NewLine;
                msg += string.Format(strResources.stTotalLoadWarns, num);
                MessageBoxEnh.Show(AppUtils.MainForm, msg, strResources.stWarning, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);

                return false;
            }
            return true;
        }

        /// <summary>
        /// Apply all old loading rules to all blast (or required)
        /// holes.
        /// </summary>
        /// <param name="allHoles">true iff applies to all holes or false if to selected holes only</param>
        /// <param name="holeCount">Output number of holes effected</param>
        /// <param name="successCount">Output number of holes that opened the loading box</param>
        /// <param name="provUndo">Ignore undo if false, assume already done</param>
        /// <param name="forceLoad">Ignore existing loading, and force to re-load</param>
        public void ApplyRules(bool allHoles, out int holeCount, out int successCount, bool provUndo, bool forceLoad = false)
        {
            // forceLoad reloads holes even if they already have loading or were edited by hand.
            // Unlike the overload above, this one does not skip charged holes.
            holeCount = 0;
            successCount = 0;
            IEnumerable<SPUGHole> enumerable = NodesOfType<SPUGHole>(!allHoles);
            foreach (SPUGHole hole in enumerable)
            {
                if (forceLoad || (hole.Loading.IsEmpty && !hole.Loading.ManuallyEditted))
                {
                    // Initiator times are saved before the rules overwrite the loading, so
                    // RestoreInitiatorTimes can put them back afterwards.
                    hole.SaveInitiatorTimes();
                    if (provUndo)
                    {
                        UndoManager.MarkForEditUndo(hole);
                    }
                    if (OldLoadingRules.ApplyRules(hole.Loading, hole))
                    {
                        hole.CheckForValidLoadingElseClear(provUndo);
                        if (hole.UseBackfill) hole.Loading.RemoveExcessBackfill(BlastContext.Context.SPDesignData.GetBackfillTolerance(hole.HoleType));
                        if (hole.UnchargedCollar.HasValue) hole.ApplyUnchargedCollar();
                        else hole.InitialiseUnchargedCollar();
                        hole.RestoreInitiatorTimes();

                        hole.RebuildActualLoading(true, true);   // we want EBS init in non EBS mode

                        hole.Invalidate(UndoOperation.UndoOperationType.HoleRedraw);
                        successCount++;
                    }
                }
                holeCount++;
            }
            if (successCount > 0) IsDirty = true;
        }
        /// <summary>
        /// Blast volume and excavated volume are not
        /// calculated here; both are returned as zero.
        /// </summary>
        public void CalculateBlastVolume(out double blastVolume, out double excavatedVolume)
        {
            blastVolume = 0.0f;
            excavatedVolume = 0.0f;
        }

        /// <summary>
        /// Create all the layers in the DefaultLayerDefs.
        /// </summary>
        protected override void MakeDefaultLayers()
        {
            SPLayerDefs.EnsureSPUGLayersPresent(LayerManager);
        }

        /// <summary>
        /// Assembly names that we can load files from within read file.
        /// </summary>
        /// <param name="asm">Assembly info.</param>
        /// <returns>True iff asm is an assembly that we want to load from.</returns>
        public override bool CheckAssemblyForLoad(Assembly asm)
        { 
            // The simple assembly name is the text before the first comma of FullName. Example:
            // "SPUGround, Version=..." gives "spuground".
            string[] parts = asm.FullName.Split(',');
            string name = parts[0].ToLower();
            return name.Contains("shotplus") || name.Contains("calnoza") || name.Contains("galmevo") ||
                name == "rmlibrary" || name == "evlibrary" || name == "commondesign" || name == "spuground";
        }

        /// <summary>
        /// Read the file from the file file manager given.
        /// </summary>
        /// <param name="attach">1 iff on construction</param>
        public void ReadFile(bool attach)
        {
            // Only files with the default extension or .tmp are read. Any other extension leaves
            // the blast untouched and skips AfterLoading.
            if (Path.GetExtension(_DataFileMgr.Filename).ToLower() == DEFAULT_EXTENSION_WITHDOT ||
                Path.GetExtension(_DataFileMgr.Filename).ToLower() == ".tmp")
            {
                try
                {
                    _DataFileMgr.BeginRead();

                    // A missing stream is skipped, so a file without project data or UI defaults
                    // still loads.
                    using (FileStream projectStream = _DataFileMgr.GetFileStream("ProjectData.Xml"))
                    {
                        if (projectStream != null)
                        {
                            XmlExtendedReader reader = new XmlExtendedReader(projectStream);
                            reader.AddDefaultClasses(CheckAssemblyForLoad);
                            reader.ReadRoot(this);
                            reader.Close();
                            projectStream.Close();
                        }
                    }

                    using (Stream uiDefaultsStream = _DataFileMgr.GetStream("UIDefaults.Xml"))
                    {
                        if (uiDefaultsStream != null)
                        {
                            XmlExtendedReader reader = new XmlExtendedReader(uiDefaultsStream);
                            reader.AddDefaultClasses(CheckAssemblyForLoad);
                            reader.ReadRoot(UIDefaults);
                            reader.Close();
                            uiDefaultsStream.Close();
                        }
                    }
                }
                finally
                {
                    // EndRead runs even if parsing throws. In that case AfterLoading is not
                    // reached.
                    _DataFileMgr.EndRead();
                }

                AfterLoading(attach);
            }
        }

        /// <summary>
        /// Finish the process of loading.
        /// </summary>
        /// <param name="attach">1 iff on construction</param>
        public void AfterLoading(bool attach)
        {
            // Entities read from a file go onto their layers, where selection and picking find them.
            foreach (BaseEntity entity in Entities().ToList()) entity.AddToLayer();
            // Every node, tie and lead-in runs AfterLoad before the repair passes below, so their
            // links are resolved by the time those passes test them.
            foreach (BaseNode hole in _Nodes)
            {
                hole.AfterLoad();
            }
            foreach (BaseTie tie in _Ties)
            {
                tie.AfterLoad();
            }
            foreach (BaseLeadin lead in _Leadins)
            {
                lead.AfterLoad();
            }

            // check ties for placement and remove any bad ones.
            // Any in backwards order, and remove wrong ones.
            for (int t = _Ties.Count - 1; t >= 0; t--)
            {
                // A tie is dropped if it is an SPTie with an empty selector, or if either end
                // points at a node that is not in this blast. A null end does not by itself cause
                // removal.
                bool remove = false;
                // remove all empty SPTies (ties from existing blast parsed as SP ties)
                if (_Ties[t] is SPTie && (_Ties[t] as SPTie).Selector.IsEmpty())
                {
                    remove = true;
                }
                // or any tie with a node that doesnt belong
                if (_Ties[t].Node1 != null && !_Nodes.Contains(_Ties[t].Node1))
                {
                    remove = true;
                }
                if (_Ties[t].Node2 != null && !_Nodes.Contains(_Ties[t].Node2))
                {
                    remove = true;
                }
                if (remove)
                {
                    _Ties[t].Delete(false, false);
                }
            }

            // check leadins for placement and remove any bad ones
            for (int tl = _Leadins.Count - 1; tl >= 0; tl--)
            {
                if (_Leadins[tl].Node != null && !_Nodes.Contains(_Leadins[tl].Node))
                {
                    _Leadins[tl].Delete(false, false);
                }
            }

            // check rings for placement and remove any bad ones
            foreach(SPUGBasePlane ring in _Rings)
            {
                // Go backwards so RemoveAt does not skip the hole that slides into the freed slot.
                // Ring holes are only unlinked here, never deleted.
                for(int hIndex = ring.Holes.Count-1; hIndex >= 0; hIndex--)
                {
                    if (!_Nodes.Contains(ring.Holes[hIndex]))
                    {
                        ring.Holes.RemoveAt(hIndex);
                    }
                }
            }

            // remove ties from NEW blast files that have no node info
            // this repaires the missing tie info from versions of SPUG before Mk4
            for (int n = 0; n < _Nodes.Count; n++)   // go forwards in case we delete ties
            {
                // Go backwards through ForwardTies because deleting a tie can take it out of this
                // list. A null Node1 or Node2 fails the Contains test, so here a tie with a
                // missing end is deleted, which the _Ties pass above did not do.
                for (int t = _Nodes[n].ForwardTies.Count - 1; t >= 0; t--)   // backwards in case we delete ties
                {
                    if (!_Nodes.Contains(_Nodes[n].ForwardTies[t].Node1) || !_Nodes.Contains(_Nodes[n].ForwardTies[t].Node2))
                    {
                        _Nodes[n].ForwardTies[t].Delete(false, false);
                    }
                }
            }

            // Trim resources (we do NOT clear the selection)
            _RMSelectorMgr.Pack();

            // Modules are registered with the settings manager only when attach is true. This
            // happens on construction, not on a plain reload.
            if (attach)
            {
                // Register the modules
                AppSettingsMgr.RegisterModule(_Defaults);
                AppSettingsMgr.RegisterModule(_DesignData);
                AppSettingsMgr.RegisterModule(OldLoadingRules);
                AppSettingsMgr.RegisterModule(_UserSettings);
            }

            // load other country resoures if we need to.
            if (_RMSelectorMgr.UseCountryResources)
            {
                LoadCountryResources(null, false);
            }

            // Product lengths and hole loading are refreshed only after country resources may have
            // been loaded, so they see the final resource set.
            UpdateAfterLoadingResources();

            //Reset TargetPoint pattern
            HoleTargetRadius = 0;

            QuateLio.UnitsMgr.SetHoleAngleConvention(UserSettings.HoleAngleConvention);
            // Each logger is pointed back at this blast before SetupLoggers runs below.
            foreach (SPUGLogger logger in _Loggers)
            {
                logger.Blast = this;
            }
           
            UpdateAllRingPolygons();
            SetMissingRingNormals();

            _Defaults.LoadingVisualisationPrefs.AfterLoad();

            // Once product names changed in defaults file, 
            // Check if EBSLogType is IKON or IKonPlus
            if (SPDefaultValues.EBSBlasterModel == EBSBlasterType.EBSMode_Blaster9000) 
            {
                if (SPDefaultValues.EBSLoggerModel != EBSLoggerType.Ikon
                    && SPDefaultValues.EBSLoggerModel != EBSLoggerType.IkonPlus)
                {
                    SPDefaultValues.EBSLoggerModel = EBSLoggerType.Ikon;
                }
                // Check if leadins use IKon and IkonPlus
                // IF IKon or IKonPlus Change Logger type, call SetupLoggers()
                foreach (SPUGIkonLeadin ikon in _Leadins.OfType<SPUGIkonLeadin>())
                {
                    if (ikon.Logger != null &&
                        ikon.Logger.LoggerType != EBSLoggerType.Ikon &&
                        ikon.Logger.LoggerType != EBSLoggerType.IkonPlus)
                    {
                        ikon.Logger.LoggerType = EBSLoggerType.Ikon;
                    }
                }
                SetupLoggers();
            }


        }

        public void UpdateAfterLoadingResources()
        {
            //update firing productlengths (will update leadin, ties, etc as needed)
            UpdateProductLengths();
            //update (and potentially warn of invalid) hole loading (adjust primer placement if ave velocity changes)
            foreach (SPUGHole hole in Holes())
            {
                hole.UpdateLoading();
            }
        }

        /// <summary>
        /// Add a new hole at the given location.
        /// </summary>
        /// <param name="location">Current location of the drill rig.</param>
        /// <param name="toeLocation">Location to either side of the toe.</param>
        /// <param name="holeData">Hole design properties that this blast was last made in.</param>
        /// <param name="guid"></param>
        /// <returns>The new hole or null if creation FAILED.</returns>
        public BaseHole AddHole(T3DVector location, T3DVector toeLocation, object holeData, System.Guid guid)
        {
            return SPUGHole.AddHole(this, location, toeLocation, holeData as SPUGHoleDesignData, guid);
        }

        /// <summary>
        /// Add a new hole at the given location.
        /// </summary>
        /// <param name="location">Current location of the drill rig.</param>
        /// <param name="holeData">Hole design properties that this blast was last made in.</param>
        /// <param name="guid"></param>
        /// <returns>The new hole or null if creation FAILED.</returns>
        public BaseHole AddHole(T3DVector location, object holeData, System.Guid guid)
        {
            return SPUGHole.AddHole(this, location, holeData as SPUGHoleDesignData, guid);
        }

        /// <summary>
        /// Determine extents of the blast (all holes).
        /// </summary>
        /// <returns></returns>
        public T3DRectPrism BlastExtents()
        {
            // The extent includes both the collar and the toe of every hole. Connection points and
            // other non-hole nodes are ignored.
            T3DRectPrism rp = new T3DRectPrism();
            foreach (BaseNode hole in _Nodes)
            {
                if (hole is BaseHole)
                {
                    rp.Include((hole as BaseHole).Coords);
                    rp.Include((hole as BaseHole).ToePt);
                }
            }
            return rp;
        }

        public void ClearFiringNodes()
        {
            foreach (BaseNode node in _Nodes)
            {
                if (node is BaseHole)
                {
                    (node as BaseHole).HoleFiringState = HoleFiringType.None;
                }
            }
        }

        public void ClearFiringOverlap()
        {
            foreach (BaseHole hole in Holes())
            {
                hole.HoleFiringOverlap = false;
                hole.HoleFiringDeckOverlap = 0;
            }
        }

        /// <summary>
        /// Each timing error is shown in its own message box, one after another.
        /// </summary>
        public void ValidateEBS()
        {
            var errs = new List<string>();
            _TimingCalc.DoCalculation(errs);
            foreach (string err in errs)
            {
                MessageBoxEnh.Show(AppUtils.MainForm, err, strResources.stWarning, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }
        }

        /// <summary>
        /// Static inferface for dialog telling user that editing a node is about to remove logged data.
        /// (with the assumption that the node is not "blasting" not when the app is in blast mode)
        /// </summary>
        /// <param name="nodes"></param>
        public static bool ContinueAfterEBSLoggingCheck(params BaseNode[] nodes)
        {
            return ContinueAfterEBSLoggingCheck((IEnumerable<BaseNode>)nodes);
        }

        /// <summary>
        /// Static inferface for dialog telling user that editing a node is about to remove logged data.
        /// (with the assumption that the node is not "blasting" not when the app is in blast mode)
        /// </summary>
        /// <param name="nodes"></param>
        public static bool ContinueAfterEBSLoggingCheck(IEnumerable<BaseNode> nodes)
        {
            // A null or empty set continues without asking. The prompt appears only if some hole
            // has logged EBS data, and anything other than Yes cancels the edit.
            if (nodes?.Any() ?? false)
            {
                if (nodes.OfType<BaseHole>().Any(n => n.HasEBSLogged()) &&
                    MessageBoxEnh.Show(strResources.stLoggedEBSWarning, strResources.stConfirmation,
                        MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
                {
                    return false;
                }
            }

            return true;
        }
    }

}
