#region Using directives

using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.ComponentModel;
using System.Xml;
using System.Xml.Serialization;
using static Galmevo.CommonDesign.CDDefinitions;
using System.Windows.Forms;
using C5;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using DevExpress.XtraBars;
using Calnoza.WinForms;
using Calnoza.Utils;
using Calnoza.Utils.IO;
using QuateLio;
using Galmevo.EVLibrary;
using Galmevo.CommonDesign;
using Galmevo.CommonDesign.Properties;
using Galmevo.SPUground.Entities;
using Galmevo.SPUground.Properties;
using Galmevo.SPUground.Forms;
using Galmevo.RMLibrary;
using Galmevo.SPReporting;
using Galmevo.SPUground.Extensions;
using Galmevo.CommonDesign.Extensions;

#endregion

namespace Galmevo.SPUground.Classes
{
	public partial class SPUGBlast : BaseEntityOwner, INodeOwner, IHoleOwner, IScalePrint, IResourceOwner, 
	                         IBlastContext,IBaseBlastContext, IHoleVisibilityOwner, IModuleAppSettings, IXmlSerializable, IReportDataGenerator, IUGGroupOwner, IRingOwner
	{


		// ReSharper restore InconsistentNaming
		#region Private Methods

		private bool ProcessExtraDetForImportIkonData(SPUGLogger leadin, bool copyTimes, ref SPIkonDetUpData detData, ref BaseHole currentHole, int idet, bool firstInhole, ref BaseHole Hole, ref int nextra, BaseHole Dethole, int lastPos)
		{
			// if extra det flag exists
			if ((detData.Flag == (byte)LoggerInitType.CreateExtraHole) || (detData.ExtraFlag == (byte)LoggerExtraBits.CreateHole)) // create extra hole
			{
				// if we have an extra dentator create from a non finalised logger
				// and we've already created the hole then we keep track of it to
				// finalise later
				// if were used within this transaction then undone, we lose track
				// of the hole to determine if it has actually been used
				nextra++;

				if (Hole != null)
				{
					// if extra det numbers
					InitiationPoint nextraDet = Hole.Loading.GetIkonDetById(detData.DetID);

					// extra dets don't exist on the harness so we need to do some more work
					if (nextraDet == null && detData.ExtraFlag == (byte)LoggerExtraBits.CreateHole &&
					    DetCountInList(leadin.UploadedData, idet) == Hole.Loading.InitPoints.Count)
						nextraDet = Hole.Loading.ContainsIkonDet(detData.DetNum);

					/////////////////
					// set the data
					/////////////////
					if (nextraDet != null)
					{
						if (detData.DetID != ISResource.EBS_UNDEF_ID)
						{
							// The null-conditional reads on detData are redundant because detData
							// was already dereferenced above; the values are passed through
							// unchanged.
							nextraDet.SetIkonData(detData.DetID, detData.DetStatus, detData.DetStatus2, leadin.Programmed, leadin.Format, detData.Flag, leadin.LoggerType, detData.IsPartOfExtraHole, detData?.LoggerIIDetStatus, detData?.LoggerIIDetFlags, detData?.LoggerIIDetTestResult, detData?.LoggerIIDetExtraHole, detData?.LoggerIIDetDeletedHole, detData?.BoosterID, detData?.DrxID, detData?.WgExceptionComment, detData?.WgExceptionReason, detData?.WgExceptionType);

							if (copyTimes && nextraDet.ProgramTime != detData.Delay)
							{
								// A det already on the plan only has its time overwritten when
								// copying times and the logged delay differs; otherwise only its
								// status was refreshed.
								detData.Notes = string.Format(strResources.stUpdatedDet, Hole.FullHoleID);
								// AutoTime is saved and restored around the ProgramTime assignment
								// so that setting the time by hand does not switch the det out of
								// auto timing.
								bool autot = nextraDet.AutoTime;
								nextraDet.ProgramTime = detData.Delay;
								nextraDet.AutoTime = autot; // so it doesn't cause problems with autotiming, also ignores copy timings
							}
							else
							{
								detData.Notes = string.Format(strResources.stUpdatedDetStatus, Hole.FullHoleID);
							}
						}

						// Any matched extra det marks the hole for missing deactivations
						// regardless of the det's flag, before the flag specific exceptions below
						// are added.
						Hole.LoggingException |= LoggingException.MissingDeactivations;

						if (detData.Flag == (byte)LoggerInitType.NotDrilled)
						{
							Hole.LoggingException |= LoggingException.DetTooHigh;
						}

						if (detData.Flag == (byte)LoggerInitType.NoLog)
						{
							Hole.LoggingException |= LoggingException.DelayedDet;
						}

						if (detData.Flag == (byte)LoggerInitType.Blocked)
						{
							Hole.LoggingException |= LoggingException.DelayedDet;
						}

						Hole.CalcInholeTiming();
						currentHole = Hole;
					}
					// if det matches possible extra hole
					else if (detData.DetID == 0 && detData.ExtraFlag != (byte)LoggerExtraBits.CreateHole)
					{
						// invalid detonator
						detData.Notes = strResources.stInvlDetId;
					}
					// if the det is not already on plan
					else if (Dethole == null)
					{
						// Hole is known to be non-null inside this branch, so this fallback to the
						// current hole never takes effect here.
						if (Hole == null && detData.HoleID == 0 && currentHole != null)
							Hole = currentHole;

						if (Hole == null)
						{
							detData.Notes = string.Format(strResources.stNoHoleMatchingDet, detData.HoleString);
						}
						else
						{
							// inhole we attempt to auto number dets
							int detno = detData.DetNum;

							// txbsdf20181
							if (detData.DetNum == 0)
							{
								// get an auto number
								if (firstInhole)
									detno = 1;
								else
									detno = lastPos + 1;

								// update the logger so it's written back
								detData.DetNum = detno;
							}

							// create the new detonator
							InitiationPoint ikonDet = AddExtraIkonDet(Hole, detno);

							if (ikonDet == null)
							{
								detData.Notes = strResources.stCantAddExtraDet;
							}
							else
							{
								ikonDet.SetIkonData(detData.DetID, detData.DetStatus, detData.DetStatus2, leadin.Programmed, leadin.Format, detData.Flag, leadin.LoggerType, detData.IsPartOfExtraHole, detData?.LoggerIIDetStatus, detData?.LoggerIIDetFlags, detData?.LoggerIIDetTestResult, detData?.LoggerIIDetExtraHole, detData?.LoggerIIDetDeletedHole, detData?.BoosterID, detData?.DrxID, detData?.WgExceptionComment, detData?.WgExceptionReason, detData?.WgExceptionType);

								// When copying times the logged delay is used as is; otherwise the
								// new det takes the earliest time already on its horizon so it
								// fires with its neighbours.
								if (copyTimes)
								{
									ikonDet.ProgramTime = detData.Delay;
									ikonDet.AutoTime = true;
								}
								else
								{
									// Horizons must be assigned before FirstIkonTime is queried,
									// since the lookup is keyed by the new det's horizon.
									Hole.SetInitPointHorizons();

									// FirstIkonTime returning MAX_FIRING_TIME or more means no
									// usable time on that horizon, so the det keeps its default
									// time.
									if (Hole.FirstIkonTime(ikonDet.Horizon) < BaseNode.MAX_FIRING_TIME)
										ikonDet.ProgramTime = Hole.FirstIkonTime(ikonDet.Horizon);

									ikonDet.AutoTime = true;
								}

								Hole.CalcInholeTiming();

								Hole.LoggingException |= LoggingException.MissingDeactivations;
								detData.Notes = string.Format(strResources.stAddedExtraDet, Hole.FullHoleID);
							}

							if (detData.Flag == (byte)LoggerInitType.HoleMismatch)
							{
								Hole.LoggingException |= LoggingException.HoleMismatch;
							}

							if (detData.Flag == (byte)LoggerInitType.NotDrilled)
							{
								Hole.LoggingException |= LoggingException.DetTooHigh;
							}

							if (detData.Flag == (byte)LoggerInitType.NoLog)
							{
								Hole.LoggingException |= LoggingException.DelayedDet;
							}

							if (detData.Flag == (byte)LoggerInitType.Blocked)
							{
								Hole.LoggingException |= LoggingException.DelayedDet;
							}
						}
					}
					else
					{
						detData.Notes = string.Format(strResources.stAlreadyOnPlan, Dethole.FullHoleID);
					}
				}

				// Returns true for every create-extra-hole record, even when no hole was found, so
				// the caller's chain of other det handlers is skipped for it.
				return true;
			}

			return false;
		}

		#endregion

		/// <summary>
		/// Applies every uploaded det record of the logger to the plan inside one undo transaction,
		/// so a single undo reverses the whole import.
		/// </summary>
		public void ImportIkonData(IWin32Window owner, SPUGLogger leadin, bool copyTimes, string undoCaption = null)
		{
			BaseHole currentHole = null;
			BaseHole currentHoleNoWalkup = null;

			// Temporarily disable hole type automatic assignment while data is being imported.
			this.NewHoleType = null;

			List<BaseHole> extraHoles = new List<BaseHole>();//3110
			List<string> originalId = new List<string>();//3086

			int lastPos = 0;

			BaseHole existsExtraHole = null;
			string previousHoleId = "";

			int nextra = 0;

			//now go through data and apply data to actual harness nodes
			UndoManager.BeginTransaction(undoCaption ?? strResources.stUndoImportDetData);
			// On any exception the transaction is aborted and the exception rethrown; the finally
			// block then only commits if a transaction is still open, so an aborted import is
			// never committed.
			try
			{
				// we must mark all nodes that are being importance upon edit otherwise the 
				// logging exceptions will not undo properly
				MarkHarnessedNodesForEditUndo(leadin);

				// this must be before the markedforedit below as iterating uploaded data list 
				// marks it for edit so further dets added will not be included in undo/redo operation
				MarkUploadedDataForEditUndo(leadin);

				// A for loop with an index is used because the handlers may edit the uploaded
				// collection and also need idet for counting dets in the list.
				for (int idet = 0; idet < leadin.UploadedData.Count; ++idet)
				{
					// this captures if it already existed as an extra hole
					// especially for extraholeifying and unextraholeifying
					// looking for extra hole data in a logger that already
					// contains extra holes will~ not return a hole. Use HoleExtraID
					// flag on det data.
					// Also btw det exists on plan will be false because extra hole
					bool firstInhole = false;

					SPIkonDetUpData detData = leadin.UploadedData[idet];

					ProcessPreviousExtraHole(ref currentHole, currentHoleNoWalkup, lastPos, ref existsExtraHole, ref firstInhole, ref previousHoleId, ref nextra, detData);

					// A det number of zero means the logger gave no position, so lastPos keeps the
					// previous position for auto numbering the next det.
					if (detData.DetNum != 0)
					{
						lastPos = detData.DetNum;
					}

					// check for data with invalid det id, this should mean no log data
					// hole guids are used to hold invalid data
					if (detData.DetID == 0 && detData.Flag == 0)
					{
						currentHoleNoWalkup = FindHoleByGuid(detData.HoleGuid);
					}
					else
					{
						// validate the hole
						BaseHole Hole = FindHole(leadin.LoggerType, detData);
						BaseHole Dethole = FindHoleByDetID(detData.DetID);
						BaseHole DethadHole = FindHoleByDetIDIncDeleted(detData.DetID);
						if (leadin.LoggerType == EBSLoggerType.LoggerII)
						{
							// For either logger type, a true return means the record was fully
							// handled as an extra hole and the remaining handlers must not see it.
							if (ProcessLoggerIIExtraHoleForImportIkonData(owner, leadin, copyTimes, ref detData, ref existsExtraHole, ref currentHoleNoWalkup, ref currentHole, idet, firstInhole, ref extraHoles, ref originalId)) continue;

							// txbsdf2016 found by running the contols
							// if the logger is in extra hole transfer mode then the first det will
							// fail to find a hole, this is there we use the foundHole
							if (Hole.IsNull() && existsExtraHole.IsNotNull())
								Hole = existsExtraHole;
						}
						else
						{
							if (ProcessExtraHoleForImportIkonData(owner, leadin, copyTimes, ref detData, ref existsExtraHole, ref currentHoleNoWalkup, ref currentHole, idet, firstInhole, ref extraHoles, ref originalId)) continue;

							// txbsdf2016 found by running the contols
							// if the logger is in extra hole transfer mode then the first det will
							// fail to find a hole, this is there we use the foundHole
							if (Hole.IsNull() && existsExtraHole.IsNotNull())
								Hole = existsExtraHole;
						}

						// would be using foreach
						// however we are using a for
						// because we are editing the collection
						if (ProcessExtraDetForImportIkonData(leadin, copyTimes, ref detData, ref currentHoleNoWalkup, idet, firstInhole, ref Hole, ref nextra, Dethole, lastPos))
						{
						}
						// if we didn't find a match we highlight the problem
						//had to add backup
						else if (ProcessLoggerIIMissingDetFlagForImportIkonData(leadin, ref detData, ref currentHoleNoWalkup, ref Hole))
						{
						}
						else if (ProcessBlockedDetForImportIkonData(ref detData, ref currentHoleNoWalkup, ref Hole, ref nextra))
						{
						}
						else if (ProcessNotDrilledDetForImportIkonData(ref detData, ref currentHoleNoWalkup, ref Hole, ref nextra))
						{
						}
						// txbsdf2019 now handle no log events the same as blocked
						else if (ProcessNoLogDetForImportIkonData(ref detData, ref currentHoleNoWalkup, ref Hole, ref nextra))
						{
						}
						else if (ProcessMissingDetFlagForImportIkonData(owner, leadin, copyTimes, ref detData, ref currentHoleNoWalkup, ref currentHole, ref Hole, firstInhole, ref nextra, ref DethadHole))
						{
						}
						else if (ProcessNotLoggedDetForImportIkonData(owner, leadin, copyTimes, ref detData, ref currentHoleNoWalkup, ref currentHole, ref Hole, firstInhole, ref nextra, ref DethadHole))
						{
						}
						else if (ProcessDeletedDetForImportIkonData(owner, leadin, copyTimes, ref detData, ref currentHoleNoWalkup, ref currentHole, ref Hole, firstInhole, ref nextra, ref DethadHole))
						{
						}
						else
						{
							// Reached only when no specialised handler claimed the record; the
							// handlers are tried in this order, so moving one changes which flag
							// wins.
							ProcessDataForImportIkonData(leadin, copyTimes, ref detData, ref currentHoleNoWalkup, ref Hole, ref nextra, idet);
						}// loop for each uploaded det data
					}
				}

				// refresh nodes
				ReconcileExtraHolesForImportIkonData(leadin, ref extraHoles, ref originalId);
				// Logging exceptions are recomputed for every hole after reconciliation so that
				// holes whose dets were deleted show the right state.
				RefreshNodesForImportIkonData();
			}
			catch
			{
				// roll back any changes in the model

				UndoManager.AbortTransaction();

				throw;
			}
			finally
			{
				if (UndoManager.InTransaction())
				{
					UndoManager.CommitTransaction();
				}
			}
			// Views are refreshed after the transaction closes, whether or not it committed; an
			// exception rethrown above skips this call.
			RefreshViews();
		}

		private void RefreshNodesForImportIkonData()
		{
			//3086 action.
			//wasn't catching initpoint expanded. didn't convert to base entity.
			foreach (var node in Nodes)
			{
				if (node is BaseHole)
				{
					var bnode = (node as BaseHole);

					bnode.UpdateLoggingExceptions();
					bnode.InvalidateDisplay();
				}
			}


		}

		/// <summary>
		/// Asks the user, hole by hole, whether extra holes and extra dets that are on the plan but
		/// no longer in the upload should be removed. Each Yes is applied straight away inside the
		/// open import transaction.
		/// </summary>
		private void ReconcileExtraHolesForImportIkonData(SPUGLogger leadin, ref List<BaseHole> extraHoles, ref List<string> originalId)
		{
			List<BaseHole> extraHolesToDelete = new List<BaseHole>();

			var harnessNodes = leadin.HarnessNodes().OfType<BaseHole>().ToList();

			foreach (var node in harnessNodes)
			{
				List<InitiationPoint> initPointsToDelete = new List<InitiationPoint>();

				// is there any extra holes?
				bool existsAllDets = false;
				// existsAllDets is set true as soon as any one extra det of the hole is found in
				// the upload, so the whole hole is only offered for deletion when none of its dets
				// were uploaded.
				bool extraHoleToBeDeleted = false;

				// do any of the extra holes not exist in the logger.
				if ((node.LoggingException & LoggingException.ExtraHolesCreated) != 0)
				{
					foreach (var initPoint in node.Loading.InitPoints)
					{
						// please note this doesn't work for none EBS devices like Shotlink
						// because the dets are never transferred to the device
						if (initPoint.Selector.IsEBS())
						{
							//TXBSDF2020
							if (initPoint.IkonID != ISResource.EBS_UNDEF_ID && (initPoint.IkonFlag == (byte)LoggerInitType.CorrectedExtraHole || initPoint.IsPartOfExtraHole))
							{
								foreach (var det in leadin.UploadedData)
								{
									if (det.Flag == (byte)LoggerInitType.CorrectedExtraHole || det.IsPartOfExtraHole)
									{
										if (det.DetID == initPoint.IkonID)
										{
											existsAllDets = true;
											break;
										}

									}

								}



							}
						}
					}

					// Holes flagged DetTooHigh are never offered for deletion, and the default
					// button is No so an accidental Enter keeps the hole.
					if (!existsAllDets && !extraHolesToDelete.Contains(node) &&
					    (node.LoggingException & LoggingException.DetTooHigh) == 0)
					{
						if (MessageBox.Show(string.Format(strResources.stDelHarnessExtraHole, node.FullHoleID),
							    strResources.stDelHarnessExtraCaption, MessageBoxButtons.YesNo, MessageBoxIcon.Question,
							    MessageBoxDefaultButton.Button2) == DialogResult.Yes)
						{
							extraHoleToBeDeleted = true;
							extraHolesToDelete.Add(node);
						}
					}
				}

				if (!extraHoleToBeDeleted)
				{
					foreach (var initPoint in node.Loading.InitPoints)
					{
						// please note this doesn't work for none EBS devices like Shotlink
						// because the dets are never transferred to the device
						if (initPoint.Selector.IsEBS())
						{
							if (initPoint.IkonID != ISResource.EBS_UNDEF_ID &&
							    (initPoint.IkonFlag == (byte)LoggerInitType.CreateExtraHole ||
							     initPoint.IkonFlag == (byte)LoggerInitType.CorrectedExtraHole))
							{
								// need to now go through uploadedDetData and compare like the previous for loop to see if each initpoint extra holes det exist there, or are those hole made a fake hole which starts at 5000
								if ((initPoint.IkonFlag == (byte)LoggerInitType.CreateExtraHole ||
								     initPoint.IkonFlag == (byte)LoggerInitType.CorrectedExtraHole)) // create extra hole
								{
									// Reset for each det, since in this loop every extra det is
									// checked on its own.
									existsAllDets = false;
									foreach (var det in leadin.UploadedData)
									{
										if (det.Flag == (byte)LoggerInitType.CreateExtraHole ||
										    det.Flag == (byte)LoggerInitType.CorrectedExtraHole)
										{
											if (det.DetID == initPoint.IkonID)
											{
												existsAllDets = true;
												break;
											}
										}
									}

									if (!existsAllDets && MessageBox.Show(
											    string.Format(strResources.stDelHarnessExtra, node.FullHoleID,
												    initPoint.IkonID), strResources.stDelHarnessExtraCaption,
											    MessageBoxButtons.YesNo, MessageBoxIcon.Question,
											    MessageBoxDefaultButton.Button2) == DialogResult.Yes)
									{
										initPointsToDelete.Add(initPoint);
									}
								}
							}
						}
					}
				}

				// Dets are deleted after the scan so the InitPoints collection is not modified
				// while it is being enumerated.
				foreach (var initPoint in initPointsToDelete)
				{
					node.Loading.DeleteInitPt(initPoint);
					node.Invalidate(UndoOperation.UndoOperationType.Recreate);
				}

				initPointsToDelete.Clear();
			}

			foreach (var node in extraHolesToDelete)
			{
				// The hole is removed from the harness before being deleted.
				node.RemoveFromHarness();
				node.Delete(true, false);

				// restore original id
				var index = originalId.IndexOf(node.HoleID);

				if (index > -1)
				{
					// IndexOf returns -1 when the deleted hole was not renamed during this import,
					// so nothing is restored.
					extraHoles[index].HoleID = originalId[index];
				}
			}
		}

		public IEnumerable<SPUGHole> IndependentHoles(ReportSelection selection)
		{
			foreach (var hole in this.Holes(selection).OfType<SPUGHole>().Where(x => x._Ring == null))
			{
				yield return hole;
			}
		}

		/// <summary>
		/// Finds a ring to pair with the given one: first the next ring, in ring manager order,
		/// with more than one hole whose normal is not near perpendicular to the first hole's
		/// collar to toe vector; failing that, the nearest ring by centre of mass. Returns null for
		/// an empty ring or when the manager gives no next ring.
		/// </summary>
		private SPUGBasePlane GetClosestValidRing(SPUGBasePlane ring)
		{
			if (ring.Count == 0) return null;

			var refVector = ring.Holes[0].Coords - ring.Holes[0].ToePt;
			var closeRing = this._RingManager.NextRing(ring);
			if (closeRing == null) return null;

			do
			{
				// A dot product above 0.1 in magnitude means the ring plane is not nearly parallel
				// to the hole direction; for unit vectors this is an angle away from 90 degrees by
				// more than about 5.7 degrees.
				if (closeRing != null && closeRing.Count > 1 &&
				    Math.Abs(T3DVector.DotProduct(refVector, closeRing.Normal)) > 0.1)
				{
					return closeRing;
				}

				closeRing = this._RingManager.NextRing(closeRing);
				if (closeRing == null) return null;

			} while (closeRing != ring);

			//couldn't find on with a sensible condition, attempting closest ring by centroid.
			var centroid = ring.CentreOfMass;
			if (centroid == null) return null;
			double minDistance = double.MaxValue;
			SPUGBasePlane bestRing = null;

			foreach (var otherRing in this._Rings)
			{
				if (otherRing != ring)
				{
					// Rings without a bounding polygon or with a single hole are skipped, matching
					// the more than one hole rule above.
					if (otherRing.BoundingPolygon.Count == 0 || otherRing.Holes.Count == 1) continue;
					var distcheck = T3DVector.Distance3D(otherRing.CentreOfMass, centroid);

					if (distcheck < minDistance)
					{
						minDistance = distcheck;
						bestRing = otherRing;
					}
				}
			}

			return bestRing;

		}

		// This is being used but not prepared for the new SP nodes so have left the code alone
		public List<InitiationPoint> GetSelectedDets(out List<SPUGBasePlane> ringWarnings, out List<SPUGHole> holesAdjusted)
		{
			// This function returns a list of all the det points that are currently selected
			ringWarnings = new List<SPUGBasePlane>();
			holesAdjusted = new List<SPUGHole>();
			List<InitiationPoint> ret = new List<InitiationPoint>();

			foreach (var hole in this.Nodes.OfType<SPUGHole>().Where(x => x.Charges.Length != 0))
			{
				List<ChargeInfo> charges = new List<ChargeInfo>();

				foreach (var deck in hole.Loading.Decks.Where(x => IsSubSelected(hole, x.DeckInx)))
				{
					ChargeInfo chInfo = hole.FindChargeAtDeckIndex(deck.DeckInx);
					if (!charges.Contains(chInfo))
					{
						charges.Add(chInfo);

						// The sorted list is indexed with the charge's init point range, so that
						// range is assumed to be given in sorted order, while the EBS test reads
						// the unsorted InitPoints list at the same index.
						IList<InitiationPoint> sortedIks = hole.Loading.GetSortedInitPoints(true);
						InitiationPoint firstIk = null;
						double minIk = double.MaxValue;

						if (chInfo.FirstInitPt > -1)
						{
							for (int i = chInfo.FirstInitPt; i <= chInfo.LastInitPt; i++)
							{
								if (hole.InitPoints[i].EBS)
								{
									// keep track of any new ring timings around the brd ns holes
									if (firstIk == null || sortedIks[i].ProgramTime < minIk)
									{
										firstIk = sortedIks[i];
										minIk = firstIk.ProgramTime;
									}

									ret.Add(sortedIks[i]);

									if (!holesAdjusted.Contains(hole))
										holesAdjusted.Add(hole);
								}
							}
						}

						// A ring is warned about when auto timing is on and its start time equals,
						// within 0.01, the earliest selected det time in the charge, because
						// adjusting that det would move the ring's timing.
						if (firstIk != null && hole.Ring != null && hole.Ring.AutoTiming &&
						    Math.Abs(hole.Ring.StartTime - minIk) < 0.01 && !ringWarnings.Contains(hole.Ring))
							ringWarnings.Add(hole.Ring);
					}
				}
			}

			return ret;
		}

		public IModuleAppSettingsPage CreateSettingsPage(string name)
		{
			if (name == OPTION_PAGE_HEADER)
			{
				return new ucProjectHeader();
			}
			else
				return null;
		}

		public ModuleAppSettingsItem[] GetSettingPageNames()
		{
			ModuleAppSettingsItem[] names = new ModuleAppSettingsItem[1];
			// ModuleAppSettingsItem must be a struct here, since the array element is assigned
			// without being constructed.
			names[0].PageName = OPTION_PAGE_HEADER;
			names[0].DataContainer = this;

			return names;
		}

		#region XML I/O
		public override void ReadXml(XmlReader reader)
		{
			XmlExtendedReader xmlEx = reader as XmlExtendedReader;

			// The cast to XmlExtendedReader is not null checked; any other reader type fails on
			// the first read.
			_FileHeader = (FileHeader) xmlEx.ReadObjectValue("FileHeader");
			_FileAttachments = (Attachments) xmlEx.ReadObjectValue("Attachments");
			_BlastHeader = (BlastHeader) xmlEx.ReadObjectValue("BlastHeader");

			_RMSelectorMgr = (RMSelectorMgr) xmlEx.ReadObjectValue("ResourceMgr");

			// The pick list manager is built from the resource manager just read, so it must
			// follow that read.
			CheckForSiteResources = _RMSelectorMgr.ContainsSiteProductGRID;
			_PickListMgr = new RMPickListMgr(_RMSelectorMgr);

			// In 3034 this was changed to rebuild the laoding rule directory on open.
			// It was only used in SP to support the old loading rules format. It's now
			// just used to pass in the OldLoadingRules directory on creating a new file so
			// the rules dialog can find the old file format.
			AppSettingsMgr.DeRegisterModule(_Defaults);
			// Each settings module is deregistered before its field is replaced by the loaded
			// object, so the settings manager does not keep the old instance.
			_Defaults = (DefaultValues) xmlEx.ReadObjectValue("Defaults");

			AppSettingsMgr.DeRegisterModule(_DesignData);
			AppSettingsMgr.DeRegisterModule(OldLoadingRules);
			_DesignData = (DesignData) xmlEx.ReadObjectValue("Design");


			// Base data must be read after Design and before the node lists, in the same order
			// WriteXml writes them.
			base.ReadXml(reader);

			// validate the default layer
			if (LayerManager.DefaultLayer == null || !LayerManager.LayerValid(LayerManager.DefaultLayer))
				LayerManager.DefaultLayer = LayerManager.LayerByID(1);

			xmlEx.ReadList("Nodes", this._Nodes);
			xmlEx.ReadList("Ties", this._Ties);
			xmlEx.ReadList("Leadins", this._Leadins);
			xmlEx.ReadList("Rings", this._Rings);

			// Owners are set only after all entity lists are read, so every loaded entity points
			// back to this blast.
			foreach (BaseEntity entity in Entities()) entity.Owner = this;


			// Values missing from older files load as null and are replaced by new defaults.
			_HoleVisibilityMgr = (SPHoleVisibility) xmlEx.ReadObjectValue("HoleVisibilityMgr") ?? new SPHoleVisibility();


			_EBSFieldReport = (SPEBSFieldReport) xmlEx.ReadObjectValue("EBSFieldReport") ?? new SPEBSFieldReport();

			_HorizonCalculationMask = xmlEx.ReadInt("HorizonMask", ALL_HORIZONS_MASK);

			// register the module with the application settings manager
			AppSettingsMgr.DeRegisterModule(_UserSettings);
			_UserSettings = (SPUGUserSettings) xmlEx.ReadObjectValue("UserSettings") ?? new SPUGUserSettings();


			_BlastOutcomes = (SPUGBlastOutcomes) xmlEx.ReadObjectValue("BlastOutcomes") ?? new SPUGBlastOutcomes();

			//owner
			xmlEx.ReadList("Groups", this._Groups);
			SPUGGroup rgrp = (SPUGGroup) xmlEx.ReadObjectValue("RootGroup");

			// loggers
			xmlEx.ReadList("Loggers", this._Loggers);
			SetupLoggers();

			// RootGroup is always written as null, so a file saved by WriteXml always takes the
			// RingManager branch; a non-null root group is put onto the existing ring manager
			// instead.
			if (rgrp == null)
			{
				this._RingManager = (SPUGRingManager) xmlEx.ReadObjectValue("RingManager");
			}
			else
			{
				this._RingManager.RootGroup = rgrp;
			}

			this._RingManager.Owner = this;


			// read in the plans list
			xmlEx.ReadList("Plans", this._Plans);

			// read in the drill direction arrows
			xmlEx.ReadList("DrillDirectionArrows", this._DrillDirectionArrows);

			// read blast orientation
			this._BlastOrientation = (EVOpenGLControlState) xmlEx.ReadObjectValue("BlastOrientation");
		}

		public override void WriteXml(XmlWriter writer)
		{
			XmlExtendedWriter xmlEx = writer as XmlExtendedWriter;

			xmlEx.WriteValue("FileHeader", _FileHeader);
			xmlEx.WriteValue("Attachments", _FileAttachments);

			xmlEx.WriteValue("BlastHeader", _BlastHeader);

			xmlEx.WriteValue("ResourceMgr", _RMSelectorMgr);

			xmlEx.WriteValue("Defaults", _Defaults);
			xmlEx.WriteValue("Design", _DesignData);


			base.WriteXml(writer);

			xmlEx.WriteList("Nodes", this._Nodes);
			xmlEx.WriteList("Ties", this._Ties);
			xmlEx.WriteList("Leadins", this._Leadins);
			xmlEx.WriteList("Rings", this._Rings);

			xmlEx.WriteValue("HoleVisibilityMgr", _HoleVisibilityMgr);

			xmlEx.WriteValue("EBSFieldReport", _EBSFieldReport);

			xmlEx.WriteValue("HorizonMask", _HorizonCalculationMask);

			xmlEx.WriteValue("UserSettings", _UserSettings);

			xmlEx.WriteValue("BlastOutcomes", _BlastOutcomes);

			xmlEx.WriteList("Groups", this._Groups);
			// A null placeholder keeps the RootGroup element in the same position that ReadXml
			// reads it.
			xmlEx.WriteValue("RootGroup", null);

			xmlEx.WriteList("Loggers", this._Loggers);

			xmlEx.WriteValue("RingManager", this._RingManager);

			xmlEx.WriteList("Plans", this._Plans);
			xmlEx.WriteList("DrillDirectionArrows", this._DrillDirectionArrows);

			xmlEx.WriteValue("BlastOrientation", this._BlastOrientation);
		}

		/// <summary>
		/// Copy adds the resource manager so pasted entities can bring their products; paste merges
		/// them into the current resources rather than replacing them.
		/// </summary>
		public override void CopyXml(XmlWriter writer)
		{
			base.CopyXml(writer);
			XmlExtendedWriter xmlEx = writer as XmlExtendedWriter;

			xmlEx.WriteValue("Resources", _RMSelectorMgr);
		}

		public override void PasteXml(XmlReader reader)
		{
			base.PasteXml(reader);
			XmlExtendedReader xmlEx = reader as XmlExtendedReader;

			RMSelectorMgr inMgr = (RMSelectorMgr) xmlEx.ReadObjectValue("Resources");
			_RMSelectorMgr.MergeResources(inMgr);
		}
		#endregion

		#region IResourceOwner Members

		public RMSelectorMgr Resources
		{
			get { return this._RMSelectorMgr; }
			set { this._RMSelectorMgr = value; }
		}

		public RMPickListMgr PickLists
		{
			get { return this._PickListMgr; }
			set { this._PickListMgr = value; }
		}

		#endregion

		#region IBlastContext Members
		public virtual ISurfaceMgr SurfaceMgr
		{
			get { return null; }
		}
		
		public string FileName
		{
			get { return _DataFileMgr.Filename; }
		}

		public bool Readonly
		{
			get { return _DataFileMgr.ReadOnly; }
		}

		#endregion

		#region Loggers


		// look at all loggers to find the most recent
		public int GetLastEBSLeadinID()
		{
			int ret = -1;

			foreach (SPUGLogger log in this._Loggers)
			{
				if (log.ID > ret && log.Leadins.Count > 0)
				{
					ret = log.ID;
				}

			}

			return ret;
		}

		/// <summary>
		/// Despite its name this checks only whether a logger with that ID exists, whether or not
		/// it has leadins.
		/// </summary>
		public bool IsEBSLeadinInUse(int id)
		{
			foreach (SPUGLogger log in this._Loggers)
			{
				if (log.ID == id)
				{
					return true;
				}
			}

			return false;
		}

		public bool IsEBSLIILeadinInUse()
		{
			foreach (SPUGLogger log in this._Loggers)
			{
				if (log.LoggerType == EBSLoggerType.LoggerII)
				{
					return true;
				}
			}

			return false;
		}

		public bool IsEBSNoneLIILeadinInUse()
		{
			foreach (SPUGLogger log in this._Loggers)
			{
				if (log.LoggerType != EBSLoggerType.LoggerII)
				{
					return true;
				}
			}

			return false;
		}

		public bool DoSubMSLIILoggersExist()
		{
			foreach (SPUGLogger currentLogger in this._Loggers)
				if (currentLogger.LoggerType == EBSLoggerType.LoggerII && currentLogger.IsSubMSMode)
					return true;

			return false;
		}

		/// <summary>
		/// Clears sub ms mode on every logger whatever its type, not only LoggerII loggers.
		/// </summary>
		public void RemoveSubMSModeForAllLIILoggers()
		{
			foreach (SPUGLogger currentLogger in this._Loggers)
				if (currentLogger.IsSubMSMode)
					currentLogger.IsSubMSMode = false;
		}
		#endregion

		#region IBaseBlastContext Members
		/// <summary>
		/// This blast has a single horizon context, so the value is always 0 and setting it has no
		/// effect.
		/// </summary>
		public int ActiveHorizon
		{
			get { return 0; }
			set
			{
				// do nothing
			}
		}

		#endregion

		#region INodeOwner Members

		public int NodeCount
		{
			get { return this._Nodes.Count; }
		}

		IEnumerable<BaseNode> INodeOwner.Nodes()
		{
			foreach (BaseNode node in this._Nodes)
				yield return node;
		}

		#endregion

		#region IHoleOwner Members

		public int HoleCount
		{
			get
			{
				int cnt = 0;
				foreach (BaseNode o in this._Nodes)
				{
					if (o is BaseHole)
						cnt++;
				}

				return cnt;
			}
		}


		public IEnumerable<BaseHole> Holes()
		{
			foreach (BaseNode o in this._Nodes)
			{
				if (o is BaseHole)
					yield return o as BaseHole;
			}
		}

		/// <summary>
		/// Holes are returned in node order; Selected and Visible filter on the node's selection
		/// and visibility, and any other selection value returns no holes.
		/// </summary>
		public IEnumerable<BaseHole> Holes(ReportSelection selection)
		{
			foreach (BaseNode n in this._Nodes)
			{
				BaseHole h = n as BaseHole;

				if (h != null)
				{
					if (selection == ReportSelection.All ||
					    (selection == ReportSelection.Selected && n.Selected) ||
					    (selection == ReportSelection.Visible && h.IsVisible()))
					{
						yield return h;
					}
				}
			}
		}
		#endregion
	}

}
