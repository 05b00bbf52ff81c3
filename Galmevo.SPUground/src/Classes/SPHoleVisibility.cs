using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Text;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;
using DevExpress.XtraBars;
using DevExpress.XtraEditors;
using Calnoza.Utils.IO;
using Calnoza.WinForms;
using Galmevo.CommonDesign;
using Galmevo.SPUground.Entities;
using Galmevo.SPUground.Properties;

namespace Galmevo.SPUground.Classes
{
	/// <summary>
	/// SPHoleVisibility is a class containing a dictionary of visibilities keyed by 
	/// SPHoleVisibilityType. The values can only be true or false. The object hierarchy
	/// is a bit awkward - clicking the menu items cause events on the attached menu item
	/// the event is then handled here to toggle the value. The dictionary stores for each
	/// SPHoleVisibilityType a data object holding the visibility and the attached controls.
	/// </summary>
	[XSerializable]
	public class SPHoleVisibility : IXmlSerializable
	{
		private int _TextXOffset;
		private int _TextYOffset;
		private double _TextAngle;
		/// <summary>
		/// Zero means no logger list has been supplied, and EbsLoggerVisible then treats every hole
		/// as visible.
		/// </summary>
		private int _NumLoggers = 0;
		/// <summary>
		/// Keyed by visibility type. Every type added by EnsureAllExist is present after
		/// construction and after ReadXml, so lookups by those keys do not throw.
		/// </summary>
		private Dictionary<SPHoleVisibilityType, SPHoleVisibilityData> _List =
			new Dictionary<SPHoleVisibilityType, SPHoleVisibilityData>();

		// setting colors for flagshots doesnt seem to fit right
		// but we will use it for now
		public Dictionary<SPHoleVisibilityType, Color> HoleColors = new Dictionary<SPHoleVisibilityType, Color>();

		/// <summary>
		/// Starts empty rather than null so the length comparison in EbsLoggerVisible works before
		/// SetVisibleLoggers is called.
		/// </summary>
		private ListBoxLeadin[] _VisibleLoggers = new ListBoxLeadin[] { };

		/// <summary>
		/// Constructor. Make sure we have all the visibilities captured.
		/// </summary>
		public SPHoleVisibility()
		{
			// populate our list
			EnsureAllExist();
            // The alpha of 128 makes the flag colours half transparent over whatever is drawn
            // beneath them.
            HoleColors.Add(SPHoleVisibilityType.FlagBlue, Color.FromArgb(128, Color.Blue));
            HoleColors.Add(SPHoleVisibilityType.FlagGreen, Color.FromArgb(128, Color.Green));
            HoleColors.Add(SPHoleVisibilityType.FlagOrange, Color.FromArgb(128, Color.Orange));
            HoleColors.Add(SPHoleVisibilityType.FlagRed, Color.FromArgb(128, Color.Red));
		}

		/// <summary>
		/// Horizontal offset of the hole text.
		/// </summary>
		public int TextXOffset
		{
			get
			{
				return _TextXOffset;
			}
			set
			{
				_TextXOffset = value;
			}
		}

		/// <summary>
		/// Vertical offset of the hole text.
		/// </summary>
		public int TextYOffset
		{
			get
			{
				return _TextYOffset;
			}
			set
			{
				_TextYOffset = value;
			}
		}

		/// <summary>
		/// Angle of the hole text.
		/// </summary>
		public double TextAngle
		{
			get
			{
				return _TextAngle;
			}
			set
			{
				_TextAngle = value;
			}
		}

		/// <summary>
		/// Returns true if the specified instance is visible.
		/// </summary>
		/// <param name="instance">the visibility type to check</param>
		/// <returns>true if visible</returns>
		public bool IsVisible(SPHoleVisibilityType instance)
		{
			// Throws KeyNotFoundException for a type that was never added to the dictionary.
			return _List[instance].IsVisible;
		}

		/// <summary>
		/// Array of data, keyed by the SPHoleVisibilityType enumeration.
		/// ie valid keys are enumerations of SPHoleVisibilityType.
		/// </summary>
		public SPHoleVisibilityData this[SPHoleVisibilityType id]
		{
			get
			{
				return _List[id];
			}
		}

		/// <summary>
		/// Used for drop-down lists that allow the users to pick certain Loggers
		/// Use this method to determine if a hole should be considered visible
		/// 
		/// The hole will not be visible if it contains EBS, not all loggers are
		/// selected and the logger of the hole is not among the selected ones.
		/// </summary>
		/// <param name="hole">the hole to check</param>
		/// <returns>true if the hole is visible</returns>
		public bool EbsLoggerVisible(BaseHole hole)
		{
			// first check if all the loggers are visible, this is the most common case
			// so we can skip further processing and return true.
			if (this._NumLoggers == 0 || !hole.ContainsEBS())
			{
				// Holes without EBS are never filtered by logger, and neither is anything while no
				// logger count has been set.
				return true;
			}
			// also if we have all visible, we are done
			else if (this._VisibleLoggers.Length == this._NumLoggers)
			{
				// When every logger is selected no per-hole lookup is needed. With 3 loggers and 3
				// selected, every EBS hole is shown.
				return true;
			}
			else
			{
				//now see if the logger for this hole is visible

				// only ikon type loggers have leadin connectors
				SPUGLogger hol_layer = (hole?.OriginNode?.Leadin as SPUGIkonLeadin)?.Logger;

				// now look through the visible loggers
				foreach (ListBoxLeadin li in _VisibleLoggers)
				{
					if (li.leadin == hol_layer)
						return true;
				}
			}
			return false;
		}

		/// <summary>
		/// -1 is taken to be a dummy hole. Any value that matches no case, including unknown hole
		/// types, counts as visible.
		/// </summary>
		public bool IsHoleVisible(int holeType)
		{
			switch (holeType)
			{
				case -1:
					{
						if (_List[SPHoleVisibilityType.DummyHole].IsVisible == false) return false;
						break;
					}
				case (int)CDDefinitions.HoleTypes.HoleType1:
					{
						if (_List[SPHoleVisibilityType.HoleType1].IsVisible == false) return false;
						break;
					}
				case (int)CDDefinitions.HoleTypes.HoleType2:
					{
						if (_List[SPHoleVisibilityType.HoleType2].IsVisible == false) return false;
						break;
					}
				case (int)CDDefinitions.HoleTypes.HoleType3:
					{
						if (_List[SPHoleVisibilityType.HoleType3].IsVisible == false) return false;
						break;
					}
				case (int)CDDefinitions.HoleTypes.HoleType4:
					{
						if (_List[SPHoleVisibilityType.HoleType4].IsVisible == false) return false;
						break;
					}
				case (int)CDDefinitions.HoleTypes.HoleType5:
					{
						if (_List[SPHoleVisibilityType.HoleType5].IsVisible == false) return false;
						break;
					}
				case (int)CDDefinitions.HoleTypes.HoleType6:
					{
						if (_List[SPHoleVisibilityType.HoleType6].IsVisible == false) return false;
						break; 
					}
				case (int)CDDefinitions.HoleTypes.HoleType7:
					{
						if (_List[SPHoleVisibilityType.HoleType7].IsVisible == false) return false;
						break;
					}
				case (int)CDDefinitions.HoleTypes.HoleType8:
					{
						if (_List[SPHoleVisibilityType.HoleType8].IsVisible == false) return false;
						break;
					}
				case (int)CDDefinitions.HoleTypes.HoleType9:
					{
						if (_List[SPHoleVisibilityType.HoleType9].IsVisible == false) return false;
						break;
					}
				case (int)CDDefinitions.HoleTypes.HoleType10:
					{
						if (_List[SPHoleVisibilityType.HoleType10].IsVisible == false) return false;
						break;
					}
				case (int)CDDefinitions.HoleTypes.HoleType11:
					{
						if (_List[SPHoleVisibilityType.HoleType11].IsVisible == false) return false;
						break;
					}
				case (int)CDDefinitions.HoleTypes.HoleType12:
					{
						if (_List[SPHoleVisibilityType.HoleType12].IsVisible == false) return false;
						break;
					}
				case (int)CDDefinitions.HoleTypes.HoleType13:
					{
						if (_List[SPHoleVisibilityType.HoleType13].IsVisible == false) return false;
						break;
					}
				case (int)CDDefinitions.HoleTypes.HoleType14:
					{
						if (_List[SPHoleVisibilityType.HoleType14].IsVisible == false) return false;
						break;
					}
				case (int)CDDefinitions.HoleTypes.HoleType15:
					{
						if (_List[SPHoleVisibilityType.HoleType15].IsVisible == false) return false;
						break;
					}
				case (int)CDDefinitions.HoleTypes.HoleType16:
					{
						if (_List[SPHoleVisibilityType.HoleType16].IsVisible == false) return false;
						break;
					}
				case (int)CDDefinitions.HoleTypes.HoleType17:
					{
						if (_List[SPHoleVisibilityType.HoleType17].IsVisible == false) return false;
						break;
					}
				case (int)CDDefinitions.HoleTypes.HoleType18:
					{
						if (_List[SPHoleVisibilityType.HoleType18].IsVisible == false) return false;
						break;
					}
				case (int)CDDefinitions.HoleTypes.HoleType19:
					{
						if (_List[SPHoleVisibilityType.HoleType19].IsVisible == false) return false;
						break;
					}
				case (int)CDDefinitions.HoleTypes.HoleType20:
					{
						if (_List[SPHoleVisibilityType.HoleType20].IsVisible == false) return false;
						break;
					}
				case (int)CDDefinitions.HoleTypes.HoleType21:
					{
						if (_List[SPHoleVisibilityType.HoleType21].IsVisible == false) return false;
						break;
					}
				case (int)CDDefinitions.HoleTypes.HoleType22:
					{
						if (_List[SPHoleVisibilityType.HoleType22].IsVisible == false) return false;
						break;
					}
				case (int)CDDefinitions.HoleTypes.HoleType23:
					{
						if (_List[SPHoleVisibilityType.HoleType23].IsVisible == false) return false;
						break;
					}
				case (int)CDDefinitions.HoleTypes.HoleType24:
					{
						if (_List[SPHoleVisibilityType.HoleType24].IsVisible == false) return false;
						break;
					}
				default:
					break;
			}
			return true;
		}

		/// <summary>
		/// Holds on to the caller's array rather than copying it, so later changes to that array
		/// affect filtering. A notification is posted so the drawing redraws with the new filter.
		/// </summary>
		internal void SetVisibleLoggers(ListBoxLeadin[] visible, int numLoggers)
		{
			_VisibleLoggers = visible;
			_NumLoggers = numLoggers;
			NotificationMgr.PostNotification(new NotifyHoleVisibilityChanged());
		}

		public void ResetText()
		{
			_TextXOffset = 0;
			_TextYOffset = 0;
			_TextAngle = 0;
		}

		/// <summary>
		/// The offsets step by one unit and the angle by 5 per call. These do not post a change
		/// notification, so the caller must trigger any redraw.
		/// </summary>
		public void IncXoffset() { _TextXOffset++; }
		public void DecXoffset() { _TextXOffset--; }

		public void IncYoffset() { _TextYOffset++; }
		public void DecYoffset() { _TextYOffset--; }

		public void IncAngle() { _TextAngle += 5f; }
		public void DecAngle() { _TextAngle -= 5f; }



		#region Methods to allow visibilities and menu items to be synchronised
		/// <summary>
		/// Unknown types are silently ignored. Attaching the same item twice subscribes the handler
		/// twice, and DetachProject removes only one subscription per entry.
		/// </summary>
		public void AttachMenuItem(SPHoleVisibilityType atype, BarCheckItem barCheckItem)
		{
			if (_List.ContainsKey(atype))
			{
				_List[atype].MenuItem = barCheckItem;
				barCheckItem.CheckedChanged += new DevExpress.XtraBars.ItemClickEventHandler(mnuItem_CheckedChanged);
			}
		}

		public void AttachCheckEdit(SPHoleVisibilityType atype, CheckEdit checkEdit)
		{
			if (_List.ContainsKey(atype))
			{
				_List[atype].CheckEdit = checkEdit;
				// The control's state is set before the handler is subscribed, so this initial
				// sync does not post a change notification.
				checkEdit.Checked = _List[atype].IsVisible;

				checkEdit.CheckedChanged += check_item_CheckedChanged;
			}
		}

		/// <summary>
		/// Unsubscribes the handlers but keeps the control references, so a later SetAllMenuItems
		/// still writes to the old controls.
		/// </summary>
		public void DetachProject()
		{
			foreach (var aPair in _List)
			{
				if (aPair.Value.MenuItem != null)
					aPair.Value.MenuItem.CheckedChanged -= new DevExpress.XtraBars.ItemClickEventHandler(mnuItem_CheckedChanged);

				if (aPair.Value.CheckEdit != null)
					aPair.Value.CheckEdit.CheckedChanged -= check_item_CheckedChanged;
			}
		}

		/// <summary>
		/// Called after all the menu items have been dropped onto the menu. This method
		/// makes sure the menu item's checked property reflects the visibility setting.
		/// </summary>
		public void SetAllMenuItems()
		{
			foreach (var aPair in _List)
			{
				aPair.Value.SetMenuItem();
			}
		}

		/// <summary>
		/// Setting Checked on controls whose handlers are still attached raises CheckedChanged,
		/// which posts a notification for each changed control.
		/// </summary>
		public void SetAllCheckItems()
		{
			foreach (var aPair in _List)
			{
				aPair.Value.SetCheckEdit();
			}
		}

		/// <summary>
		/// public function to ease manipulation of the HoleVisibilities
		/// </summary>
		/// <param name="aType">type of value</param>
		/// <param name="isVisible">true or false</param>
		public void SetVisible(SPHoleVisibilityType aType, bool isVisible)
		{
			if (_List.ContainsKey(aType))
			{
				_List[aType].IsVisible = isVisible;
			}
			// Posted even when the type is not in the dictionary. A bulk call such as
			// ClearAllHoleData therefore posts one notification per type.
			NotificationMgr.PostNotification(new NotifyHoleVisibilityChanged(isVisible, false));

		}

		/// <summary>
		/// ensures all types are set to false except the necessary ones
		/// </summary>
		public void ClearAllHoleData()
		{
			SetVisible(SPHoleVisibilityType.HoleLabels, false);
			SetVisible(SPHoleVisibilityType.HoleType, false);
			SetVisible(SPHoleVisibilityType.RingID, false);
			SetVisible(SPHoleVisibilityType.RingExtents, false);
			SetVisible(SPHoleVisibilityType.DippedTrack, false);
			SetVisible(SPHoleVisibilityType.SurfaceNominal, false);
			SetVisible(SPHoleVisibilityType.InholeNominal, false);
			SetVisible(SPHoleVisibilityType.InholeDelayNumbers, false);
			SetVisible(SPHoleVisibilityType.InholeDelayNumbersSub, false);
			SetVisible(SPHoleVisibilityType.Sequence, false);
			SetVisible(SPHoleVisibilityType.ChargeSequence, false);
			SetVisible(SPHoleVisibilityType.Angle, false);
			SetVisible(SPHoleVisibilityType.Bearing, false);
			SetVisible(SPHoleVisibilityType.Diameter, false);
			SetVisible(SPHoleVisibilityType.Depth, false);
			SetVisible(SPHoleVisibilityType.Elevation, false);
			SetVisible(SPHoleVisibilityType.ExplosivesPerHole, false);
			SetVisible(SPHoleVisibilityType.ExplosivesPerDeck, false);
			SetVisible(SPHoleVisibilityType.HoleDesignTrack, false);
			SetVisible(SPHoleVisibilityType.Charges, false);
			SetVisible(SPHoleVisibilityType.ActualChargeTrack, false);
			SetVisible(SPHoleVisibilityType.Temperature, false);
			SetVisible(SPHoleVisibilityType.GradePoint, false);
			SetVisible(SPHoleVisibilityType.HoleDeviation, false);
			SetVisible(SPHoleVisibilityType.HoleProfile, false);
			SetVisible(SPHoleVisibilityType.BurdenMarker, false);
			SetVisible(SPHoleVisibilityType.IkonDetonatorIds, false);
			SetVisible(SPHoleVisibilityType.ItemCount, false);
			SetVisible(SPHoleVisibilityType.FragmentationPrediction, false);
			SetVisible(SPHoleVisibilityType.HoleDip, false);
			SetVisible(SPHoleVisibilityType.HoleDump, false);
			SetVisible(SPHoleVisibilityType.RingDrillDirection, false);
			SetVisible(SPHoleVisibilityType.DeckProduct, false);
			SetVisible(SPHoleVisibilityType.NumberOfDets, false);
		}

		/// <summary>
		/// Also hides manual intercepts, and does not change material types.
		/// </summary>
		public void ShowAllHoles()
		{
			SetVisible(SPHoleVisibilityType.ManualIntercepts, false);
			SetVisible(SPHoleVisibilityType.DummyHole, true);
			for (int i = 1; i <= CDDefinitions.MAX_HOLE_TYPES; i++)
			{
				SPHoleVisibilityType holetype;
				// Hole type numbers with no matching enum member are skipped, so MAX_HOLE_TYPES
				// may be larger than the number of enum members.
				if (Enum.TryParse($"HoleType{i}", out holetype))
				{
					SetVisible(holetype,true);
				}
			}
		}

		/// <summary>
		/// Copies only visibility flags and text placement. The attached controls on this instance
		/// are kept and are not refreshed, so the caller must call SetAllMenuItems or
		/// SetAllCheckItems. Types missing here are ignored.
		/// </summary>
		public void AssignData(object anObj)
		{
			SPHoleVisibility aHVis = anObj as SPHoleVisibility;
			if (aHVis == null)
			{
				throw new ArgumentException("Attempted AssignData from non SPHoleVisibility object");
			}

			foreach (var aVis in aHVis._List)
			{
				if (_List.ContainsKey(aVis.Key))
				{
					_List[aVis.Key].IsVisible = aVis.Value.IsVisible;
				}
			}

			this._TextXOffset = aHVis._TextXOffset;
			this._TextYOffset = aHVis._TextYOffset;
			this._TextAngle = aHVis._TextAngle;
		}
		#endregion Methods to allow visibilities and menu items to be synchronised

		#region Utility Methods
		/// <summary>
		/// Ensures that a hole visibility is in the list with default value
		/// </summary>
		private void EnsureItExists(SPHoleVisibilityType atype)
		{
			if (!_List.ContainsKey(atype))
				_List.Add(atype, new SPHoleVisibilityData(atype,false));
		}
		/// <summary>
		/// Ensures that a hole visibility is in the list with a specified default value
		/// </summary>
		private void EnsureItExists(SPHoleVisibilityType atype, bool startVisible)
		{
			if (!_List.ContainsKey(atype))
				_List.Add(atype, new SPHoleVisibilityData(atype,startVisible));
		}

		/// <summary>
		/// Make sure we have all the HoleVisibilities in our dictionary.
		/// </summary>
		private void EnsureAllExist()
		{
			// The second argument is the default visibility for a new project. Entries already
			// present, such as those loaded from a file, keep their stored value.
			EnsureItExists(SPHoleVisibilityType.Grid, true);
			EnsureItExists(SPHoleVisibilityType.Axes, true);
			EnsureItExists(SPHoleVisibilityType.HoleLegend, true);
			EnsureItExists(SPHoleVisibilityType.HoleColorLegend, false);
			EnsureItExists(SPHoleVisibilityType.ExplColorLegend, false);
			EnsureItExists(SPHoleVisibilityType.ShowActiveHoleTypes, false);
			EnsureItExists(SPHoleVisibilityType.HoleStateLegend, false);
			EnsureItExists(SPHoleVisibilityType.TieLegend, false);
			EnsureItExists(SPHoleVisibilityType.HoleLabels, true);
			EnsureItExists(SPHoleVisibilityType.HoleType, false);
			EnsureItExists(SPHoleVisibilityType.RingID, true);
			EnsureItExists(SPHoleVisibilityType.RingExtents, true);
			EnsureItExists(SPHoleVisibilityType.DippedTrack, false);
			EnsureItExists(SPHoleVisibilityType.SurfaceNominal, false);
			EnsureItExists(SPHoleVisibilityType.InholeNominal, false);
			EnsureItExists(SPHoleVisibilityType.InholeDelayAbbrev, false);
			EnsureItExists(SPHoleVisibilityType.InholeDelayNumbers, false);
			EnsureItExists(SPHoleVisibilityType.InholeDelayNumbersSub, false);
			EnsureItExists(SPHoleVisibilityType.InitiatorDepth, false);
			EnsureItExists(SPHoleVisibilityType.Sequence, false);
			EnsureItExists(SPHoleVisibilityType.ChargeSequence, false);
			EnsureItExists(SPHoleVisibilityType.IkonDetonatorIds, false);
			EnsureItExists(SPHoleVisibilityType.Angle, false);
			EnsureItExists(SPHoleVisibilityType.Bearing, false);
			EnsureItExists(SPHoleVisibilityType.Diameter, false);
			EnsureItExists(SPHoleVisibilityType.Depth, false);
			EnsureItExists(SPHoleVisibilityType.Elevation, false);
			EnsureItExists(SPHoleVisibilityType.ExplosivesPerHole, false);
			EnsureItExists(SPHoleVisibilityType.ExplosivesPerDeck, false);
			EnsureItExists(SPHoleVisibilityType.HoleDesignTrack, true);
			EnsureItExists(SPHoleVisibilityType.BurdenMarker, false);
			EnsureItExists(SPHoleVisibilityType.Charges, true);
			EnsureItExists(SPHoleVisibilityType.ActualChargeTrack, false);
			EnsureItExists(SPHoleVisibilityType.Temperature, false);
			EnsureItExists(SPHoleVisibilityType.SpecificEnergy, false);
			EnsureItExists(SPHoleVisibilityType.HoleCollar, true);
			EnsureItExists(SPHoleVisibilityType.GradePoint, true);
			EnsureItExists(SPHoleVisibilityType.HoleDeviation, false);
			EnsureItExists(SPHoleVisibilityType.HoleProfile, false);
			EnsureItExists(SPHoleVisibilityType.FragmentationPrediction, false);
			// This repeats an earlier call and has no effect, because an existing key is left
			// unchanged.
			EnsureItExists(SPHoleVisibilityType.RingID, true);
			EnsureItExists(SPHoleVisibilityType.RingExtents, true);
			EnsureItExists(SPHoleVisibilityType.UnchargedCollar, false);
			EnsureItExists(SPHoleVisibilityType.UnchargedMarker, false);
			EnsureItExists(SPHoleVisibilityType.DummyHole, true);
			EnsureItExists(SPHoleVisibilityType.ManualIntercepts, false);
			EnsureItExists(SPHoleVisibilityType.HoleStateDesigned, true);
			EnsureItExists(SPHoleVisibilityType.HoleStateDipped, true);
			EnsureItExists(SPHoleVisibilityType.HoleStateReleased, true);
			EnsureItExists(SPHoleVisibilityType.HoleStateLoaded, true);
			EnsureItExists(SPHoleVisibilityType.DrillSurfA, true);
			EnsureItExists(SPHoleVisibilityType.DrillSurfB, true);
			EnsureItExists(SPHoleVisibilityType.DrillSurfC, true);
			EnsureItExists(SPHoleVisibilityType.DrillSurfD, true);
			EnsureItExists(SPHoleVisibilityType.FlagBlue, false);
			EnsureItExists(SPHoleVisibilityType.FlagGreen, false);
			EnsureItExists(SPHoleVisibilityType.FlagOrange, false);
			EnsureItExists(SPHoleVisibilityType.FlagRed, false);
			EnsureItExists(SPHoleVisibilityType.LogExBlockedHole, false);
			EnsureItExists(SPHoleVisibilityType.LogExExtraDet, false);
			EnsureItExists(SPHoleVisibilityType.LogExExtraHole, false);
			EnsureItExists(SPHoleVisibilityType.LogExMissingDet, false);
			EnsureItExists(SPHoleVisibilityType.LogExNoLog, false);
			EnsureItExists(SPHoleVisibilityType.LogExNotDrilled, false);
			EnsureItExists(SPHoleVisibilityType.LogExDeleted, false);
			EnsureItExists(SPHoleVisibilityType.ItemCount, false);
			EnsureItExists(SPHoleVisibilityType.HoleDip, false);
			EnsureItExists(SPHoleVisibilityType.HoleDump, false);
			EnsureItExists(SPHoleVisibilityType.RingDrillDirection, false);
			EnsureItExists(SPHoleVisibilityType.DeckProduct, false);
			EnsureItExists(SPHoleVisibilityType.NumberOfDets, false);


			// now ensure all hole types exist
			for (int i = 1; i <= CDDefinitions.MAX_HOLE_TYPES; i++)
			{
				SPHoleVisibilityType holetype;
				if (Enum.TryParse($"HoleType{i}", out holetype))
				{
					EnsureItExists(holetype, true);
				}
			}
			// now ensure all material types exist
			for (int i = 1; i <= CDDefinitions.MAX_MATERIAL_TYPES; i++)
			{
				SPHoleVisibilityType mattype;
				if (Enum.TryParse($"MatType{i}", out mattype))
				{
					EnsureItExists(mattype, true);
				}
			}
		}

		/// <summary>
		/// Updates the visibility attached to a menu item when it is checked or unchecked.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void mnuItem_CheckedChanged(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{
			// If the sender is not attached, aType stays HoleCollar, so TurnOnCollars still
			// returns true.
			SPHoleVisibilityType aType = SPHoleVisibilityType.HoleCollar;
			foreach (var aPair in _List)
			{
				if (aPair.Value.MenuItem == e.Item)
				{
					// e.Item is assumed to be a BarCheckItem. Any other item type makes this cast
					// null and throws.
					aPair.Value.IsVisible = (e.Item as BarCheckItem).Checked;
					aType = aPair.Key;
					break;
				}
			}
			NotificationMgr.PostNotification(new NotifyHoleVisibilityChanged((e.Item as BarCheckItem).Checked, TurnOnCollars(aType)));
		}

		/// <summary>
		/// Updates the visibility attached to a check edit when it is checked or unchecked.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void check_item_CheckedChanged(object sender, EventArgs e)
		{
			SPHoleVisibilityType aType = SPHoleVisibilityType.HoleCollar;
			foreach (var aPair in _List)
			{
				if (aPair.Value.CheckEdit == (sender as CheckEdit))
				{
					aPair.Value.IsVisible = (sender as CheckEdit).Checked;
					aType = aPair.Key;
					break;
				}
			}
			NotificationMgr.PostNotification(new NotifyHoleVisibilityChanged((sender as CheckEdit).Checked, TurnOnCollars(aType)));
		}

		/// <summary>
		/// Changes to grid, axes and drill surfaces do not ask for collars to be shown. Every other
		/// type does.
		/// </summary>
		private bool TurnOnCollars(SPHoleVisibilityType visType)
		{
			if (visType == SPHoleVisibilityType.Grid || visType == SPHoleVisibilityType.Axes
				|| visType == SPHoleVisibilityType.DrillSurfA || visType == SPHoleVisibilityType.DrillSurfB
				|| visType == SPHoleVisibilityType.DrillSurfC || visType == SPHoleVisibilityType.DrillSurfD)
				return false;
			return true;
		}

		#endregion Utility Methods

		#region XMLSerializable

		public XmlSchema GetSchema()
		{
			return null;
		}

		/// <summary>
		/// Reads the XML which represents the specified object.
		/// </summary>
		/// <param name="reader">Source XML reader.</param>
		public void ReadXml(XmlReader reader)
		{
			XmlExtendedReader attr = reader as XmlExtendedReader;
			List<SPHoleVisibilityData> anList = new List<SPHoleVisibilityData>();
			// The reader is assumed to be an XmlExtendedReader, since attr is not null-checked.
			attr.ReadList("List", anList);
			// Rebuilding the dictionary drops attached controls and discards types absent from the
			// file. EnsureAllExist then re-adds any missing types with their defaults. A duplicate
			// VisType in the file makes Add throw.
			_List.Clear();
			foreach (SPHoleVisibilityData aVis in anList)
			{
				_List.Add(aVis.VisType, aVis);
			}
			EnsureAllExist();
			// The current value is passed as the fallback when the element is absent.
			_TextXOffset = attr.ReadInt("TextXOffset", _TextXOffset);
			_TextYOffset = attr.ReadInt("TextYOffset", _TextYOffset);
			_TextAngle = attr.ReadDouble("TextAngle", _TextAngle);
		}
		/// <summary>
		/// Writes the XML which represents the specified object.
		/// </summary>
		/// <param name="writer">Target XML writer.</param>
		public void WriteXml(XmlWriter writer)
		{
			XmlExtendedWriter attr = writer as XmlExtendedWriter;
			List<SPHoleVisibilityData> anList = new List<SPHoleVisibilityData>();
			foreach (var aVis in _List)
			{
				anList.Add(aVis.Value);
			}
			attr.WriteList("List", anList);
			attr.WriteValue("TextXOffset", _TextXOffset);
			attr.WriteValue("TextYOffset", _TextYOffset);
			attr.WriteValue("TextAngle", _TextAngle);
		}
		#endregion XMLSerializable
	}
}
