/*
 * Applies uploaded detonator records from a logger to the holes of the blast. Each record is
 * matched to a hole and a detonator, logger data is written onto that detonator, and a note is
 * written back into the record's Notes. ProcessDataForImportIkonData handles the general case.
 * Four flag handlers each act only when the record's Flag equals their value and return whether it
 * did. Records in format 3 with HoleID 0 are matched by DetID, or else get an extra hole or
 * detonator from AddExtraIkonHole. The nextra and currentHole values are passed by ref between
 * calls. AddExtraIkonHole fills the shared NewHoleType field on its first use and reuses it
 * afterwards.
 */
using System;
using System.Collections.Generic;
using Galmevo.CommonDesign;
using Galmevo.SPUground.Entities;
using Galmevo.EVLibrary;
using Galmevo.RMLibrary;
using DevExpress.LookAndFeel;
using System.Xml.Serialization;
using System.Windows.Forms;
using DevExpress.XtraPrinting;
using Galmevo.SPReporting;
using QuateLio;
using Calnoza.Utils.IO;
using Calnoza.WinForms;
using C5;
using Galmevo.SPUground.Forms;
using Galmevo.SPUground.Properties;
using Galmevo.SPUground.Extensions;
using Galmevo.CommonDesign.Extensions;

namespace Galmevo.SPUground.Classes
{
    public partial class SPUGBlast : BaseEntityOwner, INodeOwner, IHoleOwner, IScalePrint, IResourceOwner, IBlastContext, IBaseBlastContext, IHoleVisibilityOwner, IModuleAppSettings, IXmlSerializable, IReportDataGenerator, IUGGroupOwner, IRingOwner
    {
        #region Ikon import

        /// <summary>
        /// Matches one uploaded record to a detonator in the given hole and updates it. The lookup
        /// is first by detonator ID, then by position number. When a hole is given, currentHole is
        /// set to it whether or not a detonator was found.
        /// </summary>
        private void ProcessDataForImportIkonData(SPUGLogger logger, bool copyTimes,
            ref SPIkonDetUpData detData, ref BaseHole currentHole, ref BaseHole hole, ref int nextra, int idet)
        {
            // With no hole, only the note is written and currentHole keeps its previous value,
            // because the method returns before the final assignment.
            if (hole == null)
            {
                detData.Notes = string.Format(strResources.stNoHoleMatchingDet, detData.HoleString);
                return;
            }
            // search for detonator
            InitiationPoint det = hole.ContainsDetId(detData.DetID);
            
            // No detonator carries the record's DetID, so the code falls back to the detonator's
            // position number. For a WirelessS2R2 logger, DetNum is used as it stands.
            if (det == null)
            {
                if (logger.LoggerType == CDDefinitions.EBSLoggerType.WirelessS2R2)
                    det = hole.IsNotNull()? hole.Loading.ContainsIkonDet(detData.DetNum): null;
                else
                {
                    // nextra counts earlier records for the same hole whose DetNum is 0. It walks
                    // back from idet-1 and stops at the first record with a different HoleString.
                    // Example: the previous records have DetNums 0, 0, 1 going backwards and the
                    // current DetNum is 2. Then nextra is 2 and detonator 4 is looked up. nextra
                    // is passed by ref, so later handlers reuse this offset.
                    nextra = 0;
                    for (int i = idet - 1; i >= 0 && detData.HoleString == logger.UploadedData[i].HoleString; i--)
                        if (logger.UploadedData[i].DetNum == 0) nextra++;
                    det = hole.Loading.ContainsIkonDet(detData.DetNum + nextra);
                }
            }

            if (det != null)
            {
                // IkonFlag is copied even when the record has an undefined ID, in which case no
                // other logger data is written.
                det.IkonFlag = detData.Flag;
                // Logger data and the update note are written only for a record with a defined ID.
                // For an undefined ID the note keeps whatever value it had.
                if (detData.DetID != ISResource.EBS_UNDEF_ID)
                {
                    det.SetIkonData(detData.DetID, detData.DetStatus, detData.DetStatus2, logger.Programmed, 
                        logger.Format, detData.Flag, logger.LoggerType, detData.IsPartOfExtraHole, detData?.LoggerIIDetStatus,
                        detData?.LoggerIIDetFlags, detData?.LoggerIIDetTestResult, detData?.LoggerIIDetExtraHole,
                        detData?.LoggerIIDetDeletedHole, detData?.BoosterID, detData?.DrxID,
                        detData?.WgExceptionComment, detData?.WgExceptionReason, detData?.WgExceptionType);

                    // The delay is copied only when copyTimes is set and it differs from the
                    // current time. AutoTime is saved around the assignment and restored, so
                    // writing ProgramTime leaves that flag as it was.
                    if (copyTimes && det.ProgramTime != detData.Delay)
                    {
                        detData.Notes = string.Format(strResources.stUpdatedDet, hole.FullHoleID);
                        bool auto = det.AutoTime;
                        det.ProgramTime = detData.Delay;
                        det.AutoTime = auto;

                    }
                    else
                        detData.Notes = string.Format(strResources.stUpdatedDetStatus, hole.FullHoleID);
                }
                // In-hole timing is recalculated after any change to a found detonator, including
                // an IkonFlag-only change.
                hole.CalcInholeTiming();
            }
            else
                detData.Notes = string.Format(strResources.stNoDetInHole, hole.FullHoleID);

            currentHole = hole;
        }

        /// <summary>
        /// Wireless check based on the global default blaster model: true only for the two
        /// BunchFire XT models.
        /// </summary>
        public bool IsWireless()
        {
            return SPDefaultValues.EBSBlasterModel == CDDefinitions.EBSBlasterType.BunchFireXT30 ||
                   SPDefaultValues.EBSBlasterModel == CDDefinitions.EBSBlasterType.BunchFireXT120;

        }

        /// <summary>
        /// Wireless check based on the logger type: true only for WirelessR2 or WirelessS2. A null
        /// logger gives false, because the null-conditional comparison yields false. WirelessS2R2
        /// is not among these types.
        /// </summary>
        public bool IsWireless(SPUGLogger logger)
        {
            return logger?.LoggerType == CDDefinitions.EBSLoggerType.WirelessR2 ||
                   logger?.LoggerType == CDDefinitions.EBSLoggerType.WirelessS2;
        }

        /// <summary>
        /// Returns the hole that should hold detonator number detNum and passes that detonator out
        /// through initPt. With dontAddHole, it reuses lastHole and adds a detonator if needed.
        /// Otherwise it builds a new hole, either tied to the logger's first leadin when there is
        /// no lastHole, or placed after lastHole. It returns null when the hole-type dialog is
        /// cancelled, when no lastHole or leadin is available, or in dontAddHole mode when no EBS
        /// selector exists.
        /// </summary>
        private BaseHole AddExtraIkonHole(IWin32Window owner
            , int detNum, BaseHole lastHole, string newId,
            out InitiationPoint initPt, bool dontAddHole,
            Guid uuid, bool generateHoleGuid = false,
            SPUGLogger logger = null)
        {
            // initPt is cleared first, so every early return leaves the out value null.
            initPt = null;
            // NewHoleType is shared state, filled only once. Without a lastHole the user is asked
            // for a design, and cancelling clears it and returns null. Otherwise the angle,
            // bearing and length are copied from lastHole.
            if (NewHoleType == null && !dontAddHole)
            {
                if (lastHole == null)
                    {
                    if (!frmDefaultSPUGHoleProps.Execute(AppUtils.MainForm, out NewHoleType))
                    {
                        NewHoleType = null;
                        return null;
                    }
                }
                else
                    NewHoleType = new SPUGHoleDesignData()
                    {
                        Angle = lastHole.Angle,
                        Bearing = lastHole.Bearing,
                        Length = lastHole.Length
                    };
            }
            if (NewHoleType == null && !dontAddHole)
                return null;

            BaseHole hole;
            // This branch adds no hole. It only makes sure lastHole holds detonator detNum.
            if (dontAddHole)
            {
                if (lastHole == null)
                    return null;
                initPt = lastHole.Loading.GetIkonDetByNum(detNum);
                if (initPt == null)
                {
                    // Searches downwards for the nearest lower-numbered detonator, checking
                    // numbers above 0 only. For detNum 3 it tries 2, then 1. The new detonator
                    // takes that detonator's selector, or the first EBS selector when none is
                    // found.
                    int i = detNum - 1;
                    InitiationPoint detLast = null;
                    for (; i > 0 && detLast == null; i--)
                        detLast = lastHole.Loading.GetIkonDetByNum(i);
                    if (detLast == null)
                    {
                        // Takes the first selector for which IsEBS is true. Without one, no
                        // detonator can be created and null is returned.
                        RMISSelector ebsSel = null;
                        foreach (RMISSelector sel in Resources.Selectors)
                            if (sel.IsEBS())
                            {
                                ebsSel = sel;
                                break;
                            }
                        if (ebsSel == null)
                            return null;
                        initPt = new InitiationPoint(ebsSel, lastHole.Length - 0.01);
                    }
                    else
                        initPt = new InitiationPoint(detLast.Selector, detLast.Depth - 0.01);

                    // After AddInitPt the depth is set again: clamped to 0 if negative, otherwise
                    // recomputed as 0.01 above the lower detonator or short of the hole length.
                    // Example: a lower detonator at depth 5.0 gives 4.99.
                    lastHole.Loading.AddInitPt(initPt, 0);

                    if (initPt.Depth < 0)
                        initPt.Depth = 0;
                    else
                    {

                        initPt.Depth = (detLast != null ? detLast.Depth : lastHole.Length) - 0.01;
                        
                    }
                }
                hole = lastHole;
            }
            else
            {
                // holes holds only the new hole, so ApplyLoadingRules is applied to it alone. The
                // three counts it returns are not used.
                var holes = new List<BaseHole>();
                int numInvalidRH, numEbsRH, numProgGapsRH;
                // With no previous hole, a logger with at least one leadin lets a hole be built
                // next to the leadin's node, which is cast to BaseHole.
                if (lastHole == null)
                {
                    if (logger != null)
                    {
                        if (logger.Leadins.Count > 0)
                        {
                            SPUGHole newHigh = null;
                            BaseHole lowHole = (BaseHole)logger.Leadins[0].Node;
                            // For a non-wireless logger, the new hole is placed 2.5 units along Y
                            // from the leadin hole, takes newId, and goes on layer ID 2.
                            if (!IsWireless(logger))
                            {
                                newHigh = new SPUGHole(lowHole.Coords.Add(new T3DVector(0, 2.5, 0)), NewHoleType);
                                newHigh.HoleID = newId;
                                newHigh.Layer = LayerManager.LayerByID(2);
                                newHigh.DrillHole();
                                AddEntity(newHigh);
                                newHigh.Invalidate(UndoOperation.UndoOperationType.EntityOnly);
                            }
                            else
                            {
                                // For a wireless logger, the hole is added to a ring with fresh
                                // default design data rather than NewHoleType. An empty ID becomes
                                // "XXX" plus the node count, e.g. "XXX17" when 17 nodes exist.
                                SPUGHoleDesignData param = new SPUGHoleDesignData();
                                newHigh = (SPUGHole)AddExtraHoleToBestRing(newId, param, uuid);
                                if (generateHoleGuid)
                                    newHigh.HoleGuid = Guid.NewGuid();
                                if (string.IsNullOrEmpty(newHigh.HoleID))
                                    newHigh.HoleID = "XXX" + Nodes.Count;
                                newHigh.Layer = LayerManager.LayerByID(2);
                                newHigh.DrillHole();
                                AddEntity(newHigh);

                                newHigh.Invalidate(UndoOperation.UndoOperationType.EntityOnly);
                                // The low hole is marked for edit undo before its Leadin is
                                // cleared, so that change can be undone.
                                UndoManager.MarkForEditUndo(lowHole); 

                                // The leadin moves from the low hole to the new hole, and its node
                                // and position are updated to match.
                                newHigh.Leadin = logger.Leadins[0];
                                lowHole.Leadin = null;
                                logger.Leadins[0].Node = newHigh;
                                logger.Leadins[0].UpdatePosition();

                                // The new hole is tied to the low hole using the first
                                // extension-tie or field-tie selector. When neither exists, no tie
                                // is made.
                                foreach (RMISSelector selext in Resources.Selectors)
                                    if (selext.ItemType == SelectorType.ExtensionTie ||
                                        selext.ItemType == SelectorType.FieldTie)
                                    {
                                        SPTie.AddTie(newHigh, lowHole, selext, SPTie.BendType.AntiClockwise);
                                        break;
                                    }
                            }

                            // Loading rules run before the undo add is recorded, so the new hole's
                            // loading is set when the lookup for detNum follows.
                            holes.Add(newHigh);
                            ApplyLoadingRules(holes, out numInvalidRH, out numEbsRH, out numProgGapsRH, false);
                            UndoManager.MarkForAddUndo(newHigh);
                            hole = newHigh;

                            // If the loading rules produced no detonator with this number, an EBS
                            // detonator is added 0.2 short of the hole length, with negative
                            // depths clamped to 0.
                            initPt = newHigh.Loading.GetIkonDetByNum(detNum);
                            if (initPt == null)
                            {
                                RMISSelector ebsSel = null;
                                foreach (RMISSelector sel in Resources.Selectors)
                                    if (sel.IsEBS())
                                    {
                                        ebsSel = sel;
                                        break;
                                    }

                                if (ebsSel != null)
                                {
                                    initPt = new InitiationPoint(ebsSel, newHigh.Length - 0.2);
                                    newHigh.Loading.AddInitPt(initPt, 0);
                                    if (initPt.Depth < 0)
                                        initPt.Depth = 0;
                                    else
                                        initPt.Depth = initPt.Depth;
                                }
                            }

                            // This path returns early, so InsertInHarnessAfter is never called,
                            // because there is no lastHole to follow.
                            return hole;
                        }
                    }
                }
                // Reached with no lastHole only when no logger or no leadin was available.
                if (lastHole == null) return null;
                BaseHole newHole;
                // A null logger counts as non-wireless here, so the hole is created 2.5 units
                // along Y from lastHole.
                if (!IsWireless(logger))
                {
                    newHole = CreateHole(lastHole.Coords.Add(new T3DVector(0, 2.5, 0)), NewHoleType);
                    newHole.HoleID = newId;
                }
                else
                {
                    newHole = AddExtraHoleToBestRing(newId, NewHoleType, uuid);
                }

                // A fresh GUID is assigned only on request. An empty HoleID gets the same "XXX"
                // plus node count fallback.
                if (generateHoleGuid)
                    newHole.HoleGuid = Guid.NewGuid();
                if (string.IsNullOrEmpty(newHole.HoleID))
                    newHole.HoleID = "XXX" + Nodes.Count;

                newHole.Layer = LayerManager.LayerByID(2);
                newHole.DrillHole();
                AddEntity(newHole);
                newHole.Invalidate(UndoOperation.UndoOperationType.EntityOnly);

                holes.Add(newHole);
                ApplyLoadingRules(holes, out numProgGapsRH, out numEbsRH, out numInvalidRH, false);

                UndoManager.MarkForAddUndo(newHole);

                // Puts the new hole directly after lastHole in the harness.
                newHole.InsertInHarnessAfter(lastHole);
                hole = newHole;
                // Same fallback as the leadin path: an EBS detonator 0.2 short of the hole length
                // when none with this number exists.
                initPt = newHole.Loading.GetIkonDetByNum(detNum);
                if (initPt == null)
                {
                    RMISSelector ebsSel = null;
                    foreach (RMISSelector sel in Resources.Selectors)
                        if (sel.IsEBS())
                        {
                            ebsSel = sel;
                            break;
                        }

                    if (ebsSel != null)
                    {
                        initPt = new InitiationPoint(ebsSel, newHole.Length - 0.2);
                        newHole.Loading.AddInitPt(initPt, 0);
                        if (initPt.Depth < 0)
                            initPt.Depth = 0;
                        else
                            initPt.Depth = initPt.Depth;
                    }
                }
            }
            return hole;
        }

        /// <summary>
        /// Adds one extra detonator next to an existing one. Position 0 means below the
        /// highest-numbered detonator, position 1 next to detonator 1, and any other position next
        /// to detonator position-1. It returns null when the hole has no EBS loading or no
        /// initiation points, or when the reference detonator is missing.
        /// </summary>
        private InitiationPoint AddExtraIkonDet(BaseHole hole, int position)
        {
            if (!hole.Loading.ContainsEBS()) return null;
            // Depth ordering is enforced before the lookups by number below.
            hole.Loading.EnforceDepthOrdering();
            InitiationPoint init;
            double depth = hole.Length - 0.2;
            if (depth < 0) depth = 0;
            if (hole.Loading.NumInitPoints == 0) return null;
            // Position 0 uses the detonator numbered GetNumberIkon and sits 0.005 above it.
            if (position == 0)
            {
                init = hole.Loading.GetIkonDetByNum(hole.Loading.GetNumberIkon());
                if (init == null) return null;
                depth = init.Depth - 0.005;
            }
            else
                if (position == 1)
            {
                // Position 1 sits 0.005 below detonator 1.
                init = hole.Loading.GetIkonDetByNum(position);
                if (init == null) return null;
                depth = init.Depth + 0.005;
            }
            else
            {
                // Any other position sits 0.005 above detonator position-1. Example: position 3
                // with detonator 2 at depth 6.0 gives 5.995.
                init = hole.Loading.GetIkonDetByNum(position - 1);
                if (init == null) return null;
                depth = init.Depth - 0.005;
            }
            // The new detonator reuses the reference detonator's selector. Its depth is assigned
            // only after AddInitPt, and IsExtraDet marks it as added.
            InitiationPoint newDetonator = new InitiationPoint(init.Selector, 0.0);
            hole.Loading.AddInitPt(newDetonator, 0);
            newDetonator.Depth = depth;
            newDetonator.IsExtraDet = true;
            hole.Invalidate(UndoOperation.UndoOperationType.EntityOnly);
            return newDetonator;
        }

        /// <summary>
        /// Removes one detonator by number, or every initiation point when detNum is -1. It returns
        /// false for a null hole or a number that is not found.
        /// </summary>
        private bool RemoveIkonDet(BaseHole hole, int detNum)
        {
            if (hole == null) return false;
            if (detNum == -1)
            {
                // Deletes from the end, so removing an item does not shift the indices still to be
                // visited.
                for (int i = hole.Loading.InitPoints.Count - 1; i >= 0; i--)
                    hole.Loading.DeleteInitPt(hole.Loading.InitPoints[i]);
                hole.Invalidate(UndoOperation.UndoOperationType.EntityOnly);
                hole.UpdateLoggingExceptions();
            }

            else
            {
                InitiationPoint det = hole.Loading.GetIkonDetByNum(detNum);
                if (det == null) return false;
                // The Ikon ID is cleared before the detonator is deleted.
                det.IkonID = ISResource.EBS_UNDEF_ID;
                hole.Loading.DeleteInitPt(det);
                hole.Invalidate(UndoOperation.UndoOperationType.EntityOnly);
                hole.UpdateLoggingExceptions();
            }
            return true;
        }
        /// <summary>
        /// Process hole that has detonator flagged as deleted
        /// </summary>
        private bool ProcessDeletedDetForImportIkonData(IWin32Window owner, SPUGLogger leadin, bool copyTimes,
            ref SPIkonDetUpData detData, ref BaseHole currentHole, ref BaseHole lastHole, ref BaseHole hole,
            bool firstInhole, ref int nextra, ref BaseHole detAnyHole)
        {
            // Runs only for Flag 20. It returns true for every such record, even when nothing
            // could be updated, and returns false without changes for any other flag.
            if (detData.Flag == 20)
            {
                // A format-3 record with HoleID 0 is not tied to a hole. A DetID of 0 only gets
                // the invalid-ID note.
                if (detData.Format == 3 && detData.HoleID == 0)
                {
                    if (detData.DetID == 0)
                        detData.Notes = strResources.stInvlDetId;
                    else
                    {
                        // Without detAnyHole, AddExtraIkonHole is used. Passing !firstInhole makes
                        // it add a detonator to lastHole instead of creating a hole.
                        if (detAnyHole == null)
                        {
                            BaseHole extraHole = AddExtraIkonHole(owner, detData.DetNum, lastHole,
                        "", out InitiationPoint newDetonator, !firstInhole,
                       Guid.Empty);
                            // A failed add writes a note and still counts as handled.
                            if (extraHole == null)
                            {
                                detData.Notes = strResources.stCantAddExtraHole;
                                return true;
                            }
                            if (newDetonator != null)
                            {
                                newDetonator.SetIkonData(
                                detData.DetID, detData.DetStatus, detData.DetStatus2, leadin.Programmed,
                                leadin.Format, 20, leadin.LoggerType, detData.IsPartOfExtraHole, detData?.LoggerIIDetStatus,
                                detData?.LoggerIIDetFlags, detData?.LoggerIIDetTestResult, detData?.LoggerIIDetExtraHole,
                                detData?.LoggerIIDetDeletedHole, detData?.BoosterID, detData?.DrxID,
                                detData?.WgExceptionComment, detData?.WgExceptionReason, detData?.WgExceptionType);

                                // With copyTimes, the record's delay is used. Otherwise horizons
                                // are set first and the hole's first Ikon time at the detonator's
                                // horizon is used, but only when it is below MAX_FIRING_TIME.
                                // AutoTime is set in both cases.
                                if (copyTimes)
                                {
                                    newDetonator.ProgramTime = detData.Delay;
                                    newDetonator.AutoTime = true;
                                }
                                else
                                {
                                    extraHole.SetInitPointHorizons();
                                    if (extraHole.FirstIkonTime(newDetonator.Horizon) < BaseNode.MAX_FIRING_TIME)
                                    newDetonator.ProgramTime = extraHole.FirstIkonTime(newDetonator.Horizon);
                                    newDetonator.AutoTime = true;
                                }
                                extraHole.CalcInholeTiming();
                            }
                            // The note differs for DetNum 1, an added hole, and any other DetNum,
                            // an added detonator.
                            if (detData.DetNum == 1)
                                detData.Notes = string.Format(strResources.stAddedExtraHole, extraHole.FullHoleID);
                            else
                                detData.Notes = string.Format(strResources.stExtraDetAdded, extraHole.FullHoleID);
                            // Bits 1 and 64 are ORed into LoggingException, keeping any bits
                            // already set.
                            extraHole.LoggingException |= 1;
                            extraHole.LoggingException |= 64;
                            currentHole = extraHole;
                        }
                        else
                        {
                            // find the detonator with the id and flag it as deleted.
                            InitiationPoint det = detAnyHole.Loading.GetIkonDetById(detData.DetID);
                            // A detonator found by DetID gets the flag, the note and bit 64.
                            // Timing is recalculated even when none is found, and currentHole is
                            // left unchanged.
                            if (det != null)
                            {
                                det.SetIkonData(
                                detData.DetID, detData.DetStatus, detData.DetStatus2, leadin.Programmed,
                                leadin.Format, 20, leadin.LoggerType, detData.IsPartOfExtraHole, detData?.LoggerIIDetStatus,
                                detData?.LoggerIIDetFlags, detData?.LoggerIIDetTestResult, detData?.LoggerIIDetExtraHole,
                                detData?.LoggerIIDetDeletedHole, detData?.BoosterID, detData?.DrxID,
                                detData?.WgExceptionComment, detData?.WgExceptionReason, detData?.WgExceptionType);

                                detData.Notes = strResources.stFlaggedDeleted;
                                detAnyHole.LoggingException |= 64;
                            }
                            detAnyHole.CalcInholeTiming();
                        }
                    }
                }
                else
                {
                    // For other formats with a matched hole and no detAnyHole, the slot is DetNum
                    // plus nextra. When the slot is empty, or holds an ID in a non-format-3
                    // record, an extra detonator is added at that position. Example: DetNum 2 with
                    // nextra 1 gives slot 3.
                    if (detAnyHole == null && hole != null)
                    {
                        InitiationPoint det = hole.Loading.GetIkonDetByNum(detData.DetNum + nextra);
                        if (det == null || det.IkonID != 0 && detData.Format != 3)
                            det = AddExtraIkonDet(hole, detData.DetNum + nextra);
                        if (det != null)
                        {
                            det.SetIkonData(
                                detData.DetID, detData.DetStatus, detData.DetStatus2, leadin.Programmed,
                                leadin.Format, 20, leadin.LoggerType, detData.IsPartOfExtraHole, detData?.LoggerIIDetStatus,
                                detData?.LoggerIIDetFlags, detData?.LoggerIIDetTestResult, detData?.LoggerIIDetExtraHole,
                                detData?.LoggerIIDetDeletedHole, detData?.BoosterID, detData?.DrxID,
                                detData?.WgExceptionComment, detData?.WgExceptionReason, detData?.WgExceptionType);
                            detData.Notes = strResources.stFlaggedDeleted;
                        }
                        // Timing and bit 64 are applied even when no detonator could be found or
                        // added. currentHole is not updated in this branch.
                        hole.CalcInholeTiming();
                        hole.LoggingException |= 64;
                    }
                    else
                        if (hole == null)
                        detData.Notes = string.Format(strResources.stNoHoleMatchingDet, detData.HoleString);
                    else
                    {
                        // Here a hole is matched and detAnyHole is set. Only an existing detonator
                        // at DetNum plus nextra is updated. Otherwise the note reports that it
                        // could not be flagged.
                        InitiationPoint det = hole.Loading.GetIkonDetByNum(detData.DetNum + nextra);
                        if (det != null)
                        {
                            det.SetIkonData(
                                detData.DetID, detData.DetStatus, detData.DetStatus2, leadin.Programmed,
                                leadin.Format, 20, leadin.LoggerType, detData.IsPartOfExtraHole, detData?.LoggerIIDetStatus,
                                detData?.LoggerIIDetFlags, detData?.LoggerIIDetTestResult, detData?.LoggerIIDetExtraHole,
                                detData?.LoggerIIDetDeletedHole, detData?.BoosterID, detData?.DrxID,
                                detData?.WgExceptionComment, detData?.WgExceptionReason, detData?.WgExceptionType);
                            detData.Notes = strResources.stFlaggedDeleted;
                            hole.LoggingException |= 64;

                        }
                        else
                            detData.Notes = strResources.stCantFlagDeleted;
                        hole.CalcInholeTiming();
                        currentHole = hole;
                    }
                }

                return true;
            }
            return false;
        }
        /// <summary>
        /// Process hole that has detonator flagged as not logged
        /// </summary>
        private bool ProcessNotLoggedDetForImportIkonData(IWin32Window owner, SPUGLogger leadin, bool copyTimes,
            ref SPIkonDetUpData detData, ref BaseHole currentHole, ref BaseHole lastHole, ref BaseHole hole,
            bool firstInhole, ref int nextra, ref BaseHole detAnyHole)
        {
            // Runs only for Flag 255, with the same structure as the Flag 20 handler, but it
            // writes flag 255 and sets bit 32 where that handler sets 64.
            if (detData.Flag == 255)
            {
                if (detData.Format == 3 && detData.HoleID == 0)
                {
                    if (detData.DetID == 0)
                        detData.Notes = strResources.stInvlDetId;
                    else
                    {
                        if (detAnyHole == null)
                        {
                            BaseHole extraHole = AddExtraIkonHole(owner, detData.DetNum, lastHole,
                        "", out var newDetonator, !firstInhole,
                        Guid.Empty);
                            if (extraHole == null)
                            {
                                detData.Notes = strResources.stCantAddExtraHole;
                                return true;
                            }
                            if (newDetonator != null)
                            {
                                newDetonator.SetIkonData(
                                detData.DetID, detData.DetStatus, detData.DetStatus2, leadin.Programmed,
                                leadin.Format, 255, leadin.LoggerType, detData.IsPartOfExtraHole, detData?.LoggerIIDetStatus,
                                detData?.LoggerIIDetFlags, detData?.LoggerIIDetTestResult, detData?.LoggerIIDetExtraHole,
                                detData?.LoggerIIDetDeletedHole, detData?.BoosterID, detData?.DrxID,
                                detData?.WgExceptionComment, detData?.WgExceptionReason, detData?.WgExceptionType);

                                if (copyTimes)
                                {
                                    newDetonator.ProgramTime = detData.Delay;
                                    newDetonator.AutoTime = true;
                                }
                                else
                                {
                                    extraHole.SetInitPointHorizons();
                                    if (extraHole.FirstIkonTime(newDetonator.Horizon) < BaseNode.MAX_FIRING_TIME)
                                        newDetonator.ProgramTime = extraHole.FirstIkonTime(newDetonator.Horizon);
                                    newDetonator.AutoTime = true;
                                }
                                extraHole.CalcInholeTiming();
                            }
                            if (detData.DetNum == 1)
                                detData.Notes = string.Format(strResources.stAddedExtraHole, extraHole.FullHoleID);
                            else
                                detData.Notes = string.Format(strResources.stExtraDetAdded, extraHole.FullHoleID);
                            // The extra hole gets bits 1 and 32.
                            extraHole.LoggingException |= 1;
                            extraHole.LoggingException |= 32;
                            currentHole = extraHole;
                        }
                        else
                        {
                            // find the detonator with the id and flag it as not logged.
                            InitiationPoint det = detAnyHole.Loading.GetIkonDetById(detData.DetID);
                            if (det != null)
                            {
                                det.SetIkonData(
                                detData.DetID, detData.DetStatus, detData.DetStatus2, leadin.Programmed,
                                leadin.Format, 255, leadin.LoggerType, detData.IsPartOfExtraHole, detData?.LoggerIIDetStatus,
                                detData?.LoggerIIDetFlags, detData?.LoggerIIDetTestResult, detData?.LoggerIIDetExtraHole,
                                detData?.LoggerIIDetDeletedHole, detData?.BoosterID, detData?.DrxID,
                                detData?.WgExceptionComment, detData?.WgExceptionReason, detData?.WgExceptionType);
                                // A detonator found by DetID gets the flag and bit 32, and its
                                // hole's ID is named in the note.
                                detData.Notes = string.Format(strResources.stUpdatedDetStatus, detAnyHole.FullHoleID);
                                detAnyHole.LoggingException |= 32;
                            }
                            detAnyHole.CalcInholeTiming();
                        }
                    }
                }
                else
                    if (hole == null)
                    detData.Notes = string.Format(strResources.stNoHoleMatchingDet, detData.HoleString);
                else
                {
                    // Outside format 3, only a lookup is made. A found detonator clears the note
                    // to an empty string and nothing is written onto it.
                    InitiationPoint det = hole.Loading.ContainsIkonDet(detData.DetNum + nextra);
                    if (det != null)
                        detData.Notes = "";
                    currentHole = hole;
                }
                return true;
            }
            return false;
        }
        /// <summary>
        /// Process hole that has missing detonator
        /// </summary>
        private bool ProcessMissingDetFlagForImportIkonData(IWin32Window owner, SPUGLogger leadin, bool copyTimes,
            ref SPIkonDetUpData detData, ref BaseHole currentHole, ref BaseHole lastHole, ref BaseHole Hole,
            bool firstInhole, ref int nextra, ref BaseHole DetAnyHole)
        {
            // Runs only for Flag 18. The format-3 branch mirrors the other handlers, and an extra
            // hole gets bits 1 and 4.
            if (detData.Flag == 18)
            {
                if (detData.Format == 3 && detData.HoleID == 0)
                {
                    if (detData.DetID == 0)
                        detData.Notes = strResources.stInvlDetId;
                    else
                    {
                        if (DetAnyHole == null)
                        {
                            BaseHole extraHole = AddExtraIkonHole(owner, detData.DetNum, lastHole, "", out var newDetonator,
                            firstInhole == false, Guid.Empty);
                            if (extraHole == null)
                            {
                                detData.Notes = strResources.stCantAddExtraHole;
                                return true;
                            }
                            if (newDetonator != null)
                            {
                                newDetonator.SetIkonData(
                                detData.DetID, detData.DetStatus, detData.DetStatus2, leadin.Programmed,
                                leadin.Format, 20, leadin.LoggerType, detData.IsPartOfExtraHole, detData?.LoggerIIDetStatus,
                                detData?.LoggerIIDetFlags, detData?.LoggerIIDetTestResult, detData?.LoggerIIDetExtraHole,
                                detData?.LoggerIIDetDeletedHole, detData?.BoosterID, detData?.DrxID,
                                detData?.WgExceptionComment, detData?.WgExceptionReason, detData?.WgExceptionType);

                                if (copyTimes)
                                {
                                    newDetonator.ProgramTime = detData.Delay;
                                    newDetonator.AutoTime = true;
                                }
                                else
                                {
                                    extraHole.SetInitPointHorizons();
                                    if (extraHole.FirstIkonTime(newDetonator.Horizon) < BaseNode.MAX_FIRING_TIME)
                                        newDetonator.ProgramTime = extraHole.FirstIkonTime(newDetonator.Horizon);
                                    newDetonator.AutoTime = true;
                                }
                                extraHole.CalcInholeTiming();
                            }
                            if (detData.DetNum == 1)
                                detData.Notes = string.Format(strResources.stAddedExtraHole, extraHole.FullHoleID);
                            else
                                detData.Notes = string.Format(strResources.stExtraDetAdded, extraHole.FullHoleID);
                            extraHole.LoggingException |= 1;
                            extraHole.LoggingException |= 4;
                            currentHole = extraHole;
                        }
                        else
                        {
                            // find the detonator with the id and flag it as deleted.
                            InitiationPoint det = DetAnyHole.Loading.GetIkonDetById(detData.DetID);
                            if (det != null)
                            {
                                det.SetIkonData(
                                detData.DetID, detData.DetStatus, detData.DetStatus2, leadin.Programmed,
                                leadin.Format, 20, leadin.LoggerType, detData.IsPartOfExtraHole, detData?.LoggerIIDetStatus,
                                detData?.LoggerIIDetFlags, detData?.LoggerIIDetTestResult, detData?.LoggerIIDetExtraHole,
                                detData?.LoggerIIDetDeletedHole, detData?.BoosterID, detData?.DrxID,
                                detData?.WgExceptionComment, detData?.WgExceptionReason, detData?.WgExceptionType);
                                detData.Notes = strResources.stFlaggedDeleted;
                                DetAnyHole.LoggingException |= 64;
                            }
                            DetAnyHole.CalcInholeTiming();
                        }
                    }
                }
                else
                    if (Hole == null)
                    detData.Notes = string.Format(strResources.stNoHoleMatchingDet, detData.HoleString);
                else
                {
                    // A detonator at DetNum plus nextra loses its Ikon ID and gets flag 18. Its
                    // logger fields are copied directly instead of through SetIkonData.
                    InitiationPoint det = Hole.Loading.ContainsIkonDet(detData.DetNum + nextra);
                    if (det != null)
                    {
                        // record missing det
                        det.IkonID = ISResource.EBS_UNDEF_ID;
                        det.IkonFlag = 18;
                        det.IsPartOfExtraHole = detData.IsPartOfExtraHole;
                        det.LoggerType = detData.LoggerType;
                        det.LoggerIIDetStatus = detData.LoggerIIDetStatus;
                        det.LoggerIIDetFlags = detData.LoggerIIDetFlags;
                        det.LoggerIIDetTestResult = detData.LoggerIIDetTestResult;
                        det.LoggerIIDetExtraHole = detData.LoggerIIDetExtraHole;
                        det.LoggerIIDetDeletedHole = detData.LoggerIIDetDeletedHole;
                        
                        detData.Notes = string.Format(strResources.stUpdatedDetStatus, Hole.FullHoleID);
                    }
                    // Bit 4 is set and currentHole updated even when no detonator was found.
                    Hole.LoggingException |= 4;
                    currentHole = Hole;
                }
                return true;
            }
            return false;
        }
        /// <summary>
        /// Process upload data that contains NoLog flag, usually status is not recorded in this hole.
        /// </summary>
        private bool ProcessNoLogDetForImportIkonData(ref SPIkonDetUpData detData, ref BaseHole currentHole, ref BaseHole hole,
             ref int nextra)
        {
            // Runs only for Flag 19. It has no format-3 branch and always needs a matched hole.
            if (detData.Flag == 19)
            {
                if (hole == null)
                {
                    detData.Notes = string.Format(strResources.stNoHoleMatchingDet, detData.HoleString);
                }
                else
                {
                    // A found detonator loses its Ikon ID and gets flag 19 and the record's logger
                    // fields. Unlike the other handlers, no timing is recalculated.
                    InitiationPoint det = hole.Loading.ContainsIkonDet(detData.DetNum + nextra);
                    if (det != null)
                    {
                        // record missing det
                        det.IkonID = ISResource.EBS_UNDEF_ID;
                        det.IkonFlag = 19;
                        det.IsPartOfExtraHole = detData.IsPartOfExtraHole;
                        det.LoggerType = detData.LoggerType;
                        det.LoggerIIDetStatus = detData.LoggerIIDetStatus;
                        det.LoggerIIDetFlags = detData.LoggerIIDetFlags;
                        det.LoggerIIDetTestResult = detData.LoggerIIDetTestResult;
                        det.LoggerIIDetExtraHole = detData.LoggerIIDetExtraHole;
                        det.LoggerIIDetDeletedHole = detData.LoggerIIDetDeletedHole;
                        detData.Notes = string.Format(strResources.stUpdatedDetStatus, hole.FullHoleID);
                    }
                    // Bit 32 is set on the hole whether or not a detonator was found.
                    hole.LoggingException |= 32;
                    currentHole = hole;
                }
                return true;
            }
            return false;
        }
        #endregion
    }
}
