using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Serialization;
using Galmevo.EVLibrary;
using Galmevo.RMLibrary;
using Galmevo.SPReporting;
using CD = Galmevo.CommonDesign.CDDefinitions;
using Galmevo.SPUground.Properties;
using System.IO.Ports;
using Calnoza.Utils;
using Calnoza.WinForms;
using Newtonsoft.Json;
using Galmevo.SPUground;
using System.Windows;
using Galmevo.CommonDesign;
using DevExpress.XtraCharts;
using Galmevo.SPUground.Classes;
using Galmevo.SPUground.Entities;
using Galmevo.SPUground.Extensions;
using Galmevo.CommonDesign.Extensions;

namespace Galmevo.SPUground.Classes
{
	using DevExpress.XtraPrinting;
	using UGH = Entities.SPUGHole;
	using UGP = Entities.SPUGBasePlane;

	using DevExpress.XtraEditors;
	using C5;
	using Galmevo.SPUground.Entities;

	public partial class SPUGBlast : BaseEntityOwner, INodeOwner, IHoleOwner, IScalePrint, IResourceOwner, IBlastContext, IBaseBlastContext, IHoleVisibilityOwner, IModuleAppSettings, IXmlSerializable, IReportDataGenerator, Galmevo.SPUground.Entities.IUGGroupOwner,IRingOwner
	{
		private bool ProcessNotDrilledDetForImportIkonData(ref SPIkonDetUpData detData, ref BaseHole currentHole,ref BaseHole hole, ref int nextra)
		{
			// find the hole for det programer with flag 17 (hole not drilled)
			if (detData.Flag == 17)
			{
				if (hole == null)
				{
					detData.Notes = string.Format(strResources.stNoHoleMatchingDet, detData.HoleString);
				}
				else
				{
					// nextra shifts the uploaded number to match detonator numbering in the hole
					// once extra detonators have been counted.
					var detonator = hole.Loading.ContainsIkonDet(detData.DetNum + nextra);
					if (detonator != null)
					{ 
						// A flagged detonator is given the undefined ID, so it no longer matches
						// any uploaded detonator by ID.
						detonator.IkonID = ISResource.EBS_UNDEF_ID;
						detonator.IkonFlag = 17;
						detonator.IsPartOfExtraHole = detData.IsPartOfExtraHole;

						detonator.LoggerType = detData.LoggerType;
						detonator.LoggerIIDetStatus = detData.LoggerIIDetStatus;
						detonator.LoggerIIDetFlags = detData.LoggerIIDetFlags;
						detonator.LoggerIIDetTestResult = detData.LoggerIIDetTestResult;
						detonator.LoggerIIDetExtraHole = detData.LoggerIIDetExtraHole;
						detonator.LoggerIIDetDeletedHole = detData.LoggerIIDetDeletedHole;

						detData.Notes = string.Format(strResources.stUpdatedDetStatus, hole.FullHoleID);
					}
					// The exception is set even when no detonator matched, so the hole is still
					// reported.
					hole.LoggingException |= BaseHole.LoggingExceptionErrors.FlaggedDetEarly;
					currentHole = hole;
				}
				// True means this record is handled and the caller must not pass it to other
				// handlers. This also applies when no hole matched and only a note was written.
				return true;
			}
			return false;
		}

		private bool ProcessBlockedDetForImportIkonData(ref SPIkonDetUpData detData, ref BaseHole currentHole, ref BaseHole hole, ref int nextra)
		{
			// find the hole for det programer with flag 16 (defective detonator)
			if (detData.Flag == BaseNode.IED_DEFECTIVE)
			{
				if (hole == null)
				{
					detData.Notes = string.Format(strResources.stNoHoleMatchingDet, detData.HoleString?.Trim());
				}
				else
				{
					var detonator = hole.Loading.ContainsIkonDet(detData.DetNum + nextra);
					if (detonator != null)
					{
						detonator.IkonID = ISResource.EBS_UNDEF_ID;
						detonator.IkonFlag = BaseNode.IED_DEFECTIVE;
						detonator.IsPartOfExtraHole = detData.IsPartOfExtraHole;

						detonator.LoggerType = detData.LoggerType;
						detonator.LoggerIIDetStatus = detData.LoggerIIDetStatus;
						detonator.LoggerIIDetFlags = detData.LoggerIIDetFlags;
						detonator.LoggerIIDetTestResult = detData.LoggerIIDetTestResult;
						detonator.LoggerIIDetExtraHole = detData.LoggerIIDetExtraHole;
						detonator.LoggerIIDetDeletedHole = detData.LoggerIIDetDeletedHole;

						detData.Notes = string.Format(strResources.stUpdatedDetStatus, hole.FullHoleID);
					}
					// A defective-detonator flag marks the hole as Blocked, whether or not a
					// detonator in it matched.
					hole.LoggingException |= BaseHole.LoggingExceptionErrors.Blocked;
					currentHole = hole;
				}
				return true;
			}
			return false;
		}

		private static void SetMissingDetData(SPIkonDetUpData detData, BaseHole Hole)
		{
			// The lookup falls back from detonator number to logger DetID, so a detonator whose
			// number changed can still be matched.
			var detonator = Hole.Loading.ContainsIkonDet(detData.DetNum);
			if (detonator.IsNull())
			{
				detonator = Hole.Loading.GetIkonDetById(detData.DetID);
			}

			// A deleted hole that was marked as an extra still updates the detonator, but the note
			// reports that no detonator is in the hole.
			bool extraDeleted = detData.LoggerIIDetFlags.IsNotNull() && detData.Flag == BaseNode.IED_DHOLE && detData.LoggerIIDetFlags.Extra;

			if (detonator != null)
			{
				detonator.IkonID = detData.DetID;
				detonator.IkonFlag = (int)detData.Flag;
				detonator.IsPartOfExtraHole = detData.IsPartOfExtraHole;
				
				detonator.LoggerType = detData.LoggerType;
				detonator.LoggerIIDetStatus = detData.LoggerIIDetStatus;
				detonator.LoggerIIDetFlags = detData.LoggerIIDetFlags;
				detonator.LoggerIIDetTestResult = detData.LoggerIIDetTestResult;
				detonator.LoggerIIDetExtraHole = detData.LoggerIIDetExtraHole;
				detonator.LoggerIIDetDeletedHole = detData.LoggerIIDetDeletedHole;
									
				detData.Notes = !extraDeleted ? string.Format(strResources.stUpdatedDetStatus, Hole.FullHoleID) : string.Format(strResources.stNoDetInHole, Hole.FullHoleID);
				return;
			}
			// Reached only when neither lookup finds the detonator. The hole is left unchanged and
			// only the note is set.
			detData.Notes = String.Format(strResources.stNoDetInHole, Hole.FullHoleID);
		}

		private UGH AddExtraHoleToBestRing(string newId, object data, Guid uuid)
		{
			string ringid,holeid;
			UGH.SplitHoleID(newId, out ringid, out holeid);

			T3DVector xunit, yunit;
			UGH extraHole,holeToCopy;
			// The ring is chosen by the ring part of newId. When that ring is missing or empty,
			// the ring of the last ordered hole that has a ring is used instead.
			var targetRing = Rings.FirstOrDefault(x => x.ID == ringid);

			if (targetRing != null && targetRing.Holes.Count>0)
			{
				targetRing.BoundingPlane.FindTwoOrthogonalVectors(out xunit, out yunit);
				holeToCopy = targetRing.FurthestHoleFromCentre(xunit);
				// The new hole copies the furthest hole from the centre, shifted one unit along
				// the plane's x axis, so it sits just outside the ring.
				extraHole = (UGH)AddHole(holeToCopy.Coords + xunit, holeToCopy.ToePt + xunit, data, uuid);
			}
			else
			{
				holeToCopy = GetOrderedHoleList(ReportSelection.All).LastOrDefault(x=>x.Ring!=null);
				if (holeToCopy != null)
				{
					targetRing = holeToCopy.Ring;
					targetRing.BoundingPlane.FindTwoOrthogonalVectors(out xunit, out yunit);
					holeToCopy = targetRing.FurthestHoleFromCentre(xunit);
					extraHole = (UGH)AddHole(holeToCopy.Coords + xunit, holeToCopy.ToePt + xunit, data, uuid);
				}
				else
				{
					// With no ring anywhere, the hole is placed at the origin, 10 units long,
					// pointing straight down, and is not attached to a ring.
					extraHole = (UGH)AddHole(new T3DVector(0, 0, 0), new T3DVector(0, 0, -10), data, uuid);
					targetRing = null;
				}
			}
			extraHole.HoleID = newId;
            if (targetRing!=null)
            {
				// The bounding polygon is rebuilt after the hole is added, so it includes the new
				// position.
				targetRing.AddHole(extraHole);
				targetRing.UpdateBoundingPolygon();
			}
			
			return extraHole;
		}

		private static void AddLoggingIIException(SPIkonDetUpData detData, BaseHole Hole)
		{
			switch (detData.Flag)
			{
				case BaseNode.IED_HOLE_NOT_DRILLED:
					Hole.LoggingException |= BaseHole.LoggingExceptionErrors.MissedHole;
					break;
				case BaseNode.IED_DEFECTIVE:
					Hole.LoggingException |= BaseHole.LoggingExceptionErrors.Blocked;
					break;
				case 48:
					Hole.LoggingException |= BaseHole.LoggingExceptionErrors.FlaggedDetEarly;
					break;
				case 49:
					Hole.LoggingException |= BaseHole.LoggingExceptionErrors.FlaggedMISF;
					break;
				case BaseNode.IED_DHOLE:
					Hole.LoggingException |= BaseHole.LoggingExceptionErrors.Programmed;
					break;
				case 255:
					Hole.LoggingException |= BaseHole.LoggingExceptionErrors.FlaggedMISF;
					break;
				default:
					// Only flags accepted by ProcessLoggerIIMissingDetFlagForImportIkonData reach
					// this switch. Any other value stops the import with an exception.
					throw new Exception("No valid logger II missing detonator flag found");
			}
		}

		private bool ProcessLoggerIIMissingDetFlagForImportIkonData(SPUGLogger leadin, ref SPIkonDetUpData detData, ref BaseHole currentHole, ref BaseHole hole)
		{
			if (leadin.LoggerType == CD.EBSLoggerType.LoggerII)
			{
				// This set of flags must match the cases in AddLoggingIIException, which throws
				// for any other flag.
				if (detData.Flag == BaseNode.IED_HOLE_NOT_DRILLED ||
					detData.Flag == BaseNode.IED_DEFECTIVE ||
					detData.Flag == 48 ||
					detData.Flag == 49 ||
					detData.Flag == BaseNode.IED_DHOLE ||
					detData.Flag == 255 )
				{
					if (hole == null)
					{
						detData.Notes = string.Format(strResources.stNoHoleMatchingDet, detData.HoleString);
					}
					else
					{
						SetMissingDetData(detData, hole);
						AddLoggingIIException(detData, hole);
						currentHole = hole;
						// Timing is recalculated after SetMissingDetData has written the logger
						// data into the hole's detonator.
						hole.CalcInholeTiming();
					}
					return true;
				}
			}
			return false;
		}

		private bool ProcessLoggerIIExtraHoleForImportIkonData(IWin32Window owner,SPUGLogger leadin,bool copyTimes, ref SPIkonDetUpData detData, 
															   ref BaseHole extraHole, ref BaseHole currentHole, ref BaseHole lastHole, int idet, bool firstInhole,
															   ref List<BaseHole> ExtraHoles, ref List<string> OriginalId)
		{
			// Normal logger II:
			// flag 33 Extra detonator for the hole. 
			// Extra detonator for next hole. Corresponds with flag 16 in the previous detonator. ExtraFlag 16. ImportFlag 1
			// Bogus detonator for next 2 (or more for small holes) holes. Corresponds with the flag 20 in the previous detonator ExtraFlag 16.
			/*
			 * After electronic connections are made, the lower blockhole is located and the extrahole tube drilled. The extras are then
			 * exposed and cut off with the tube knife but no excess wire is removed at this stage to give some slack for final
			 * connections on the surface. After separating the extras, the more desirable of the two will be chosen. One of them will
			 * be previously labelled as the 'Master' by H.Q. so that it may be counted carefully, when head wired, in order to find the holes
			 * with MED markings. The original hole tiedown 'backs' are not removed but left intact so that a possible faulty logger can
			 * be programmed via the extra detonator tubes of its 'spare' hole extra. These two faulty holes are then SPUDIKONED using
			 * their faulty logger signal. In the unlikely event that neither logger program clears, the detonators that are fired on the 
			 * surface are cut off at the connectors (to be reclaimed) leaving two Bogus holes. These details are also given to H.Q. 
			 */
			// NP-1000 detonator file can't te have have the loggerII extra hole detonator detonators
			// but will have an extra flag of 16
			if (detData.Flag == CD.LOGGER_II_DETONATOR || detData.ExtraFlag==16|| detData.IsPartOfExtraHole)
			{
				// Deleted-hole detonators count here only when ExtraFlag is 16. Otherwise the
				// record is consumed with a note and no hole is created.
				if (detData.Flag == BaseNode.IED_DHOLE && detData.ExtraFlag != 16) // skip dholes that are not deleted extra holes
				{
					detData.Notes = strResources.stExtraDeletedDetSkipped;
					return true;
				}
				extraHole = ExtraHoleExistsForLoggerII(leadin.UploadedData, idet);
				string CurrentHoleID = currentHole?.HoleGuid?.ToString() ?? string.Empty;
				// With no current hole, or no hole GUID, the string is empty, so a detonator
				// matches the current hole only when its UniqueHoleId equals that GUID's text.
				if (extraHole == null && detData.UniqueHoleId == CurrentHoleID)
				{
					extraHole = currentHole;
				}
				if (extraHole == null)
				{
					string ID = "";
					if (!string.IsNullOrWhiteSpace(detData.HoleString)) // holeA holeB old format without year and station
					{ ID = detData.HoleString; }
					
					Galmevo.CommonDesign.InitiationPoint newDetonator;
					// detData.HoleGuid.Value throws when HoleGuid is null. !firstInhole is passed
					// so the new detonator is placed according to whether it is the first in its
					// hole.
					extraHole = AddExtraIkonHole(owner, detData.DetNum, lastHole, ID, out newDetonator, !firstInhole, detData.HoleGuid.Value,generateHoleGuid:false,logger:leadin);
					if(extraHole!=null)
					{
						// The new hole takes the GUID of the uploaded entry, so later detonators
						// of the same hole can find it through FindHole.
						if(leadin.UploadedData[idet].HoleGuid != null)
                        {
							extraHole.Guid = leadin.UploadedData[idet].HoleGuid.Value;
                        }

					}
					if (extraHole == null)
					{
						detData.Notes = strResources.stCantAddExtraHole;
					}
					else
					{
						if (newDetonator != null)
						{
							newDetonator.SetIkonData(detData.DetID, detData.DetStatus, detData.DetStatus2, leadin.Programmed, leadin.Format, (int)detData.Flag, leadin.LoggerType, detData.IsPartOfExtraHole,
													 detData?.LoggerIIDetStatus, detData?.LoggerIIDetFlags, detData?.LoggerIIDetTestResult, detData?.LoggerIIDetExtraHole, detData?.LoggerIIDetDeletedHole, detData?.BoosterID, detData.DrxID, detData.WgExceptionComment, detData.WgExceptionReason, detData.WgExceptionType);
						
							// Need to deal with "Firing Times", etc
							if (copyTimes)
							{
								newDetonator.ProgramTime = detData.Delay;
								newDetonator.AutoTime = true;
							}
							else
							{
								extraHole.SetInitPointHorizons();
								// The first timing in the hole is copied only when it is below
								// MAX_FIRING_TIME. Otherwise ProgramTime keeps the value it
								// already had.
								if (extraHole.FirstIkonTime(newDetonator.Horizon) < BaseNode.MAX_FIRING_TIME)
								{
									newDetonator.ProgramTime = extraHole.FirstIkonTime(newDetonator.Horizon);
								}
								newDetonator.AutoTime = true;
							}
							extraHole.CalcInholeTiming();
						}

						if (detData.DetNum == 1)
						{
							detData.Notes = string.Format(strResources.stAddedExtraHole, extraHole.FullHoleID);
						}
						else
						{
							detData.Notes = string.Format(strResources.stExtraDetAdded, extraHole.FullHoleID);
						}

						// Flags below are combined with OR and never cleared, so a hole keeps
						// every exception raised by any of its detonators.
						extraHole.LoggingException |= BaseHole.LoggingExceptionErrors.NotScanned;

						if (detData.Flag == BaseNode.IED_HOLE_NOT_DRILLED)
						{
							extraHole.LoggingException |= BaseHole.LoggingExceptionErrors.MissedHole;
						}

						if (detData.Flag == BaseNode.IED_INPUT_INVALID)
						{
							extraHole.LoggingException |= BaseHole.LoggingExceptionErrors.FlaggedMISF;
						}

						if (detData.Flag == BaseNode.IED_LOGGER_II_UNUSED_DET)
						{
							extraHole.LoggingException |= BaseHole.LoggingExceptionErrors.FlaggedMISF;
						}

						if (detData.Flag == BaseNode.IED_DHOLE)
						{
							extraHole.LoggingException |= BaseHole.LoggingExceptionErrors.Programmed;
						}

						currentHole = extraHole;
						extraHole.CalcInholeTiming();
					}
					return true;
				}
				{
					var newDetonator = extraHole.Loading.GetIkonDetById(detData.DetID);
					if (newDetonator != null)
					{
						newDetonator.SetIkonData(detData.DetID, detData.DetStatus, detData.DetStatus2, leadin.Programmed, leadin.Format, (int)detData.Flag, leadin.LoggerType, detData.IsPartOfExtraHole,
													detData?.LoggerIIDetStatus, detData?.LoggerIIDetFlags, detData?.LoggerIIDetTestResult, detData?.LoggerIIDetExtraHole, detData?.LoggerIIDetDeletedHole, detData?.BoosterID, detData.DrxID, detData.WgExceptionComment, detData.WgExceptionReason, detData.WgExceptionType);
						if (copyTimes)
						{
							newDetonator.ProgramTime = detData.Delay;
							newDetonator.AutoTime = true;
						}
						extraHole.CalcInholeTiming();

						if (detData.DetNum == 1)
						{
							detData.Notes = string.Format(strResources.stAddedExtraHole, extraHole.FullHoleID);
						}
						else
						{
							detData.Notes = string.Format(strResources.stExtraDetAdded, extraHole.FullHoleID);
						}

						extraHole.LoggingException |= BaseHole.LoggingExceptionErrors.NotScanned;

						if (detData.Flag == BaseNode.IED_HOLE_NOT_DRILLED)
						{
							extraHole.LoggingException |= BaseHole.LoggingExceptionErrors.MissedHole;
						}

						if (detData.Flag == BaseNode.IED_INPUT_INVALID)
						{
							extraHole.LoggingException |= BaseHole.LoggingExceptionErrors.FlaggedMISF;
						}

						if (detData.Flag == BaseNode.IED_LOGGER_II_UNUSED_DET)
						{
							extraHole.LoggingException |= BaseHole.LoggingExceptionErrors.FlaggedMISF;
						}

						if (detData.Flag == BaseNode.IED_DHOLE)
						{
							extraHole.LoggingException |= BaseHole.LoggingExceptionErrors.Programmed;
						}
					}
					else
					{
						// The matched extra hole does not contain this DetID, so another extra
						// hole is added after it, and it is passed as the previous hole.
						extraHole = AddExtraIkonHole(owner, detData.DetNum,extraHole , "", out newDetonator, true, detData.HoleGuid.Value,generateHoleGuid:false);
						if (extraHole != null)
						{
							if (newDetonator != null)
							{
								newDetonator.SetIkonData(detData.DetID, detData.DetStatus, detData.DetStatus2, leadin.Programmed, leadin.Format, (int)detData.Flag, leadin.LoggerType, detData.IsPartOfExtraHole,
													 detData?.LoggerIIDetStatus, detData.LoggerIIDetFlags, detData.LoggerIIDetTestResult, detData.LoggerIIDetExtraHole, detData.LoggerIIDetDeletedHole, detData?.BoosterID, detData.DrxID, detData.WgExceptionComment, detData.WgExceptionReason, detData.WgExceptionType);

								
								// Need to deal with "Firing Times", etc
								if (copyTimes)
								{
									newDetonator.ProgramTime = detData.Delay;
									newDetonator.AutoTime = true;
								}
								else
								{
									extraHole.SetInitPointHorizons();
									if (extraHole.FirstIkonTime(newDetonator.Horizon) < BaseNode.MAX_FIRING_TIME)
									{
										newDetonator.ProgramTime = extraHole.FirstIkonTime(newDetonator.Horizon);
									}
									newDetonator.AutoTime = true;
								}
								extraHole.CalcInholeTiming();
							}

							if (detData.DetNum == 1)
							{
								detData.Notes = string.Format(strResources.stAddedExtraHole, extraHole.FullHoleID);
							}
							else
							{
								detData.Notes = string.Format(strResources.stExtraDetAdded, extraHole.FullHoleID);
							}

							extraHole.LoggingException |= BaseHole.LoggingExceptionErrors.NotScanned;

							if (detData.Flag == BaseNode.IED_HOLE_NOT_DRILLED)
							{
								extraHole.LoggingException |= BaseHole.LoggingExceptionErrors.MissedHole;
							}

							if (detData.Flag == BaseNode.IED_INPUT_INVALID)
							{
								extraHole.LoggingException |= BaseHole.LoggingExceptionErrors.FlaggedMISF;
							}

							if (detData.Flag == BaseNode.IED_LOGGER_II_UNUSED_DET)
							{
								extraHole.LoggingException |= BaseHole.LoggingExceptionErrors.FlaggedMISF;
							}
						}
					}
					if (extraHole == null)
					{
						detData.Notes = strResources.stCantAddExtraHole;
						return true;
					}
					currentHole = extraHole;
					// Timing is recalculated once more after every path that found or added a
					// hole.
					extraHole.CalcInholeTiming();
					return true;

				}
			}
			return false;
		}

		private BaseHole ExtraHoleExistsForLoggerII(List<SPIkonDetUpData> uploadedData,int idet)
		{
			if (uploadedData[idet].IsPartOfExtraHole)
            {
				return FindHole(CD.EBSLoggerType.LoggerII, uploadedData[idet]);
			}
			return null;
		}

		private string HoleIdWithoutVersion(string id)
		{	
			// For "R1_H2_3" this returns "R1_H2". An ID with no underscore is returned unchanged.
			int pos = id.LastIndexOf('_');
			if (pos>-1)
			{
				return id.Substring(0,pos);
			}
			else
			{
				return id;
			}
		}

		private BaseHole ExtraHoleExists(List<SPIkonDetUpData> data, int idet)
		{
			// Get top of hole
			int currentDetNum = data[idet].DetNum;
			// A hole's detonators appear in the upload as a run of rising DetNum values. Step back
			// to the first entry of the run that contains idet. For example, with DetNums
			// 1,2,3,1,2 and idet = 4, this stops at index 3.
			while (idet >0 && data[idet-1].DetNum<currentDetNum)
			{
				idet--;
				currentDetNum = data[idet].DetNum;
			}
			// Go down the hole list
			while (idet < data.Count-1 && data[idet + 1].DetNum > currentDetNum)
			{
				List<BaseHole> HoleList = FindHoleListByDetID(data[idet].DetID);
				foreach (var hole in HoleList)
				{
					// Only holes flagged NotScanned qualify, which are the holes added earlier for
					// unmatched detonators. A DetID of zero or less never matches.
					if (data[idet].DetID > 0 && hole != null && (hole.LoggingException & BaseHole.LoggingExceptionErrors.NotScanned)!=0)
					{ return hole; }
				}
				idet++;
				currentDetNum = data[idet].DetNum;
			}

			// Process the last detonator - we don't want to increment idet
			List<BaseHole> holeList2 = FindHoleListByDetID(data[idet].DetID);
			foreach (var hole in holeList2)
			{
				if (data[idet].DetID > 0 && hole != null && (hole.LoggingException & BaseHole.LoggingExceptionErrors.NotScanned) != 0) // Only look for extra holes added because of detonators not found
				{ return hole; }
			}
			return null;
		}
		
		private bool ProcessExtraHoleForImportIkonData(IWin32Window owner,SPUGLogger leadin, bool copyTimes, ref SPIkonDetUpData detData, 
												ref BaseHole  extraHole, ref BaseHole currentHole, ref BaseHole lastHole, int idet, bool firstInhole,
												ref List<BaseHole> ExtraHoles, ref List<string> OriginalId)
		{
			// Normal logger II:
			// flag 33 Extra detonator for the hole. 
			// Extra detonator for next hole. Corresponds with flag 16 in the previous detonator. ExtraFlag 16.
			// Bogus detonator for next 2 (or more for small holes) holes. Corresponds with the flag 20 in the previous detonator ExtraFlag 16.
			/*
			 * After electronic connections are made, the lower blockhole is located and the extrahole tube drilled. The extras are then
			 * exposed and cut off with the tube knife but no excess wire is removed at this stage to give some slack for final
			 * connections on the surface. After separating the extras, the more desirable of the two will be chosen. One of them will
			 * be previously labelled as the 'Master' by H.Q. so that it may be counted carefully, when head wired, in order to find the holes
			 * with MED markings. The original hole tiedown 'backs' are not removed but left intact so that a possible faulty logger can
			 * be programmed via the extra detonator tubes of its 'spare' hole extra. These two faulty holes are then SPUDIKONED using
			 * their faulty logger signal. In the unlikely event that neither logger program clears, the detonators that are fired on the 
			 * surface are cut off at the connectors (to be reclaimed) leaving two Bogus holes. These details are also given to H.Q. 
			 */
			// NP-1000 detonator file can't te have have the loggerII extra hole detonator detonators
			// but will have an extra flag of 16
			if (detData.Flag == CD.LOGGER_II_DETONATOR || detData.ExtraFlag==16 || detData.IsPartOfExtraHole )
			{

				// Same rule as the Logger II handler: a deleted-hole detonator without ExtraFlag
				// 16 is consumed and skipped.
				if (detData.Flag == BaseNode.IED_DHOLE && detData.ExtraFlag != 16) // skip dholes that are not deleted extra holes
				{
					detData.Notes = strResources.stExtraDeletedDetSkipped;
					return true;
				}

				extraHole = ExtraHoleExists(leadin.UploadedData, idet);
				// With no current hole yet, the ID is null and no detonator matches it.
				int id = currentHole?.FullHoleID.LastIndexOf("_") ?? -1;
				string CurrentHoleID = currentHole?.FullHoleID;
				// Only a suffix after a non-leading underscore is stripped. For "R1_H2_3" the
				// comparison uses "R1_H2"; an ID that starts with "_" is compared whole.
				if(id>0)
                {
					CurrentHoleID = currentHole.FullHoleID.Substring(0, id);
				}
				
				// If no flagged extra hole is found but the detonator names the current hole, add
				// it to that hole rather than creating a new one.
				if (extraHole == null && detData.HoleString == CurrentHoleID)
				{
					extraHole = currentHole;
				}
				if (extraHole == null)
				{
					string id2 = null;
					string ID = "";
					if (!string.IsNullOrWhiteSpace(detData.HoleString) && !detData.UniqueHoleId.StartsWith("@") && detData.Format==2) // new format with holeAholeB<year>_<station> is used
					{ 
						ID = IkonHoleId(detData.HoleString);
						id2 = ID;
						// Find first free version
						while(FindHoleByIDIkon1(ID)!=null)
                        {
							id = ID.LastIndexOf("_");
							if(id==-1)
                            {
								ID += "_1";
							}
							else
                            {
								string Version = ID.Substring(id + 1);
								int Result;
								if(int.TryParse(Version,out Result))
                                {
									ID = ID.Substring(0, id + 1) + (Result+1).ToString();
								}
								else
                                {
									// A suffix that is not a number cannot be incremented. The
									// record is consumed with a note and no hole is added.
									detData.Notes = strResources.stCantAddExtraHoleBadId;
									return true;
								}
                            }
                        }
					}

					// For Logger II and III types the raw HoleString replaces the versioned ID.
					// id2 still holds the versioned form, so it is the value recorded in
					// OriginalId.
					if (!string.IsNullOrWhiteSpace(detData.HoleString)) // holeA holeB old format without year and station
					{ if (leadin.LoggerType == CD.EBSLoggerType.LoggerII || leadin.LoggerType == CD.EBSLoggerType.LoggerIII || leadin.LoggerType == CD.EBSLoggerType.LoggerIII_Guardian) { ID = detData.HoleString; } }

					Galmevo.CommonDesign.InitiationPoint newDetonator;
					extraHole = AddExtraIkonHole(owner, detData.DetNum, lastHole, ID, out newDetonator, !firstInhole,detData.HoleGuid ?? Guid.Empty,generateHoleGuid:false,logger:leadin);
					if (extraHole == null)
					{
						detData.Notes = strResources.stCantAddExtraHole;
					}
					else
					{
						// OriginalId and ExtraHoles are added to together, so entries at the same
						// index belong together. Only new-format versioned IDs are recorded.
						if(!string.IsNullOrEmpty(id2))
						{	
							OriginalId.Add(id2);
							ExtraHoles.Add(extraHole);
						}
						if (newDetonator != null)
						{
							newDetonator.SetIkonData(detData.DetID, detData.DetStatus, detData.DetStatus2, leadin.Programmed, leadin.Format, (int)detData.Flag, leadin.LoggerType, detData.IsPartOfExtraHole,
													 detData?.LoggerIIDetStatus, detData?.LoggerIIDetFlags, detData?.LoggerIIDetTestResult, detData?.LoggerIIDetExtraHole, detData?.LoggerIIDetDeletedHole, detData?.BoosterID, detData.DrxID, detData.WgExceptionComment, detData.WgExceptionReason, detData.WgExceptionType);
							
							// Need to deal with "Firing Times", etc
							if (copyTimes)
							{
								newDetonator.ProgramTime = detData.Delay;
								newDetonator.AutoTime = true;
							}
							else
							{
								extraHole.SetInitPointHorizons();
								if (extraHole.FirstIkonTime(newDetonator.Horizon) < BaseNode.MAX_FIRING_TIME)
								{
									newDetonator.ProgramTime = extraHole.FirstIkonTime(newDetonator.Horizon);
								}
								newDetonator.AutoTime = true;
							}
							extraHole.CalcInholeTiming();
						}

						if (detData.DetNum == 1)
						{
							detData.Notes = string.Format(strResources.stAddedExtraHole, extraHole.FullHoleID);
						}
						else
						{
							detData.Notes = string.Format(strResources.stExtraDetAdded, extraHole.FullHoleID);
						}

						// NotScanned is the marker ExtraHoleExists searches for. Later detonators
						// of the same run are attached to this hole only while it keeps the flag.
						extraHole.LoggingException |= BaseHole.LoggingExceptionErrors.NotScanned;

						if (detData.Flag == BaseNode.IED_HOLE_NOT_DRILLED)
						{
							extraHole.LoggingException |= BaseHole.LoggingExceptionErrors.MissedHole;
						}

						if (detData.Flag == BaseNode.IED_INPUT_INVALID)
						{
							extraHole.LoggingException |= BaseHole.LoggingExceptionErrors.FlaggedMISF;
						}

						if (detData.Flag == BaseNode.IED_LOGGER_II_UNUSED_DET)
						{
							extraHole.LoggingException |= BaseHole.LoggingExceptionErrors.FlaggedMISF;
						}

						if (detData.Flag == BaseNode.IED_DHOLE)
						{
							extraHole.LoggingException |= BaseHole.LoggingExceptionErrors.Programmed;
						}
						
						currentHole = extraHole;
						extraHole.CalcInholeTiming();
					}
					return true;
				}
				{
					if (!string.IsNullOrWhiteSpace(detData.HoleString) && !detData.HoleString.StartsWith("@") && detData.Format == 2) // new format with holeAholeB<year>_<station> is used
					{
						// Versions are ignored when comparing. The matched hole is renamed to the
						// next free version only when the base IDs differ.
						string ID = HoleIdWithoutVersion(IkonHoleId(detData.HoleString));
						string ID2 = HoleIdWithoutVersion(extraHole.FullHoleID);
						if (ID != ID2)
						{
							while (FindHoleByIDIkon1(ID) != null)
							{
								id = ID.LastIndexOf("_");
								if (id == -1)
								{
									ID += "_1";
								}
								else
								{
									string Version = ID.Substring(id + 1);
									int Result;
									if (int.TryParse(Version, out Result))
									{
										ID = ID.Substring(0, id + 1) + (Result + 1).ToString();
									}
									else
									{
										// As for a new hole above, a suffix that is not a number cannot be
										// incremented. The record is consumed with a note.
										detData.Notes = strResources.stCantAddExtraHoleBadId;
										return true;
									}
								}
							}
							extraHole.HoleID = ID;
						}
					}
					var newDetonator = extraHole.Loading.GetIkonDetById(detData.DetID);
					if (newDetonator != null)
					{
						newDetonator.SetIkonData(detData.DetID, detData.DetStatus, detData.DetStatus2, leadin.Programmed, leadin.Format, (int)detData.Flag, leadin.LoggerType, detData.IsPartOfExtraHole,
													detData?.LoggerIIDetStatus, detData?.LoggerIIDetFlags, detData?.LoggerIIDetTestResult, detData?.LoggerIIDetExtraHole, detData?.LoggerIIDetDeletedHole, detData?.BoosterID, detData.DrxID, detData.WgExceptionComment, detData.WgExceptionReason, detData.WgExceptionType);
						if (copyTimes)
						{
							newDetonator.ProgramTime = detData.Delay;
							newDetonator.AutoTime = true;
						}
						extraHole.CalcInholeTiming();

						if (detData.DetNum == 1)
						{
							detData.Notes = string.Format(strResources.stAddedExtraHole, extraHole.FullHoleID);
						}
						else
						{
							detData.Notes = string.Format(strResources.stExtraDetAdded, extraHole.FullHoleID);
						}

						extraHole.LoggingException |= BaseHole.LoggingExceptionErrors.NotScanned;

						if (detData.Flag == BaseNode.IED_HOLE_NOT_DRILLED)
						{
							extraHole.LoggingException |= BaseHole.LoggingExceptionErrors.MissedHole;
						}

						if (detData.Flag == BaseNode.IED_INPUT_INVALID)
						{
							extraHole.LoggingException |= BaseHole.LoggingExceptionErrors.FlaggedMISF;
						}

						if (detData.Flag == BaseNode.IED_LOGGER_II_UNUSED_DET)
						{
							extraHole.LoggingException |= BaseHole.LoggingExceptionErrors.FlaggedMISF;
						}

						if (detData.Flag == BaseNode.IED_DHOLE)
						{
							extraHole.LoggingException |= BaseHole.LoggingExceptionErrors.Programmed;
						}
					}
					else
					{
						extraHole = AddExtraIkonHole(owner,detData.DetNum, extraHole, "", out newDetonator, true, detData.HoleGuid ?? Guid.Empty,generateHoleGuid:false);
						if (extraHole != null)
						{
							if (newDetonator != null)
							{
								newDetonator.SetIkonData(detData.DetID, detData.DetStatus, detData.DetStatus2, leadin.Programmed, leadin.Format, (int)detData.Flag, leadin.LoggerType, detData.IsPartOfExtraHole,
															 detData?.LoggerIIDetStatus, detData?.LoggerIIDetFlags, detData?.LoggerIIDetTestResult, detData?.LoggerIIDetExtraHole, detData?.LoggerIIDetDeletedHole, null, null, "", "", "");

								// Need to deal with "Firing Times", etc
								if (copyTimes)
								{
									newDetonator.ProgramTime = detData.Delay;
									newDetonator.AutoTime = true;
								}
								else
								{
									extraHole.SetInitPointHorizons();
									if (extraHole.FirstIkonTime(newDetonator.Horizon) < BaseNode.MAX_FIRING_TIME)
									{
										newDetonator.ProgramTime = extraHole.FirstIkonTime(newDetonator.Horizon);
									}
									newDetonator.AutoTime = true;
								}
								extraHole.CalcInholeTiming();
							}

							if (detData.DetNum == 1)
							{
								detData.Notes = string.Format(strResources.stAddedExtraHole, extraHole.FullHoleID);
							}
							else
							{
								detData.Notes = string.Format(strResources.stExtraDetAdded, extraHole.FullHoleID);
							}

							extraHole.LoggingException |= BaseHole.LoggingExceptionErrors.NotScanned;

							if (detData.Flag == BaseNode.IED_HOLE_NOT_DRILLED)
							{
								extraHole.LoggingException |= BaseHole.LoggingExceptionErrors.MissedHole;
							}

							if (detData.Flag == BaseNode.IED_INPUT_INVALID)
							{
								extraHole.LoggingException |= BaseHole.LoggingExceptionErrors.FlaggedMISF;
							}

							if (detData.Flag == BaseNode.IED_LOGGER_II_UNUSED_DET)
							{
								extraHole.LoggingException |= BaseHole.LoggingExceptionErrors.FlaggedMISF;
							}
						}
					}
					if (extraHole == null)
					{
						detData.Notes = strResources.stCantAddExtraHole;
						return true;
					}
					currentHole = extraHole;
					extraHole.CalcInholeTiming();
					return true;
				}
			}
			return false;
		}

		private int DetCountInList(List<SPIkonDetUpData> data, int idet)
		{
			int total = 1;
			// Get top of hole
			int currentDetNum = data[idet].DetNum;
			// Same walk as in ExtraHoleExists: step back to the first detonator of the run. For
			// DetNums 1,2,3,1,2 and idet = 4 the run starts at index 3 and the method returns 2;
			// with idet = 1 it returns 3.
			while (idet > 0 && data[idet - 1].DetNum < currentDetNum)
			{
				idet--;
				currentDetNum = data[idet].DetNum;
			}
			// Go down the hole list
			while (idet < data.Count - 1 && data[idet + 1].DetNum > currentDetNum)
			{
				total++;
				idet++;
				currentDetNum = data[idet].DetNum;
			}
			return total;
		}
	}
}
