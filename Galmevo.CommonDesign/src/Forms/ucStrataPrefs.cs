/*
 * Lets the user edit display names for 13 horizons and 12 intercepts, working in one of two modes
 * chosen by SetDataContainer. When `_Settings` is null, the fields are read from and written back
 * to the program-wide user preferences under "DefaultValues/HorizonN" and
 * "DefaultValues/InterceptN" keys. When `_Settings` holds a DefaultValues object, the fields are
 * loaded from and saved to its HorizonNames and InterceptNames arrays, but only while
 * BlastContext.Context is non-null. AcceptChanges rejects any blank field, then calls
 * GetControlValues to copy the trimmed text to the active store, and posts NotifyHorizonsUpdated
 * when a horizon name changed. SetDataContainer must run before AcceptChanges, since `_Settings`
 * decides where values are saved.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.DXErrorProvider;
using Calnoza.Utils;
using Calnoza.Utils.IO;
using Calnoza.WinForms;
using QuateLio;
using Galmevo.CommonDesign.Properties;

namespace Galmevo.CommonDesign.Forms
{
	public class ucStrataPrefs : XtraUserControl, IModuleAppSettingsPage, IucTranslationCheck
	{
		/// <summary>
		/// A null value selects the preference-store mode; SetDataContainer sets it to null
		/// whenever its argument is not a DefaultValues.
		/// </summary>
		private DefaultValues				_Settings;				// Values being updated.
		/// <summary>
		/// Written only by GetControlValues and read right after it by AcceptChanges to decide
		/// whether to post a notification.
		/// </summary>
		private bool						_HorizonNamesChanged;

		/// <summary>
		/// Holds designer-created non-control components; Dispose releases it.
		/// </summary>
		private System.ComponentModel.IContainer components;
		private DevExpress.XtraEditors.LabelControl labelHeading;
		private DevExpress.XtraEditors.LabelControl labelControl2;
		/// <summary>
		/// The edit fields map by position: editHorizon1..13 go to keys Horizon1..13 and array
		/// indexes 0..12, and editInterceptA..L go to keys Intercept1..12 and indexes 0..11.
		/// </summary>
		private DevExpress.XtraEditors.TextEdit editHorizon2;
		private DevExpress.XtraEditors.TextEdit editInterceptA;
		private System.Windows.Forms.Panel panel1;
		private DevExpress.XtraEditors.LabelControl labelControl1;
		private DevExpress.XtraEditors.TextEdit editHorizon1;
		private DevExpress.XtraEditors.TextEdit editInterceptB;
		private DevExpress.XtraEditors.LabelControl labelControl3;
		private DevExpress.XtraEditors.LabelControl labelControl4;
		private DevExpress.XtraEditors.LabelControl labelControl5;
		private DevExpress.XtraEditors.LabelControl labelControl6;
		private DevExpress.XtraEditors.LabelControl labelControl7;
		private DevExpress.XtraEditors.TextEdit editInterceptD;
		private DevExpress.XtraEditors.TextEdit editHorizon4;
		private DevExpress.XtraEditors.LabelControl labelControl8;
		private DevExpress.XtraEditors.TextEdit editHorizon3;
		private DevExpress.XtraEditors.TextEdit editInterceptC;
		private System.Windows.Forms.Panel panel2;
		private DevExpress.XtraEditors.LabelControl labelControl9;
		private DevExpress.XtraEditors.LabelControl labelControl10;
		private DevExpress.XtraEditors.LabelControl labelControl11;
		private DevExpress.XtraEditors.TextEdit editInterceptF;
		private DevExpress.XtraEditors.TextEdit editHorizon6;
		private DevExpress.XtraEditors.LabelControl labelControl12;
		private DevExpress.XtraEditors.TextEdit editHorizon5;
		private DevExpress.XtraEditors.TextEdit editInterceptE;
		private System.Windows.Forms.Panel panel3;
		private DevExpress.XtraEditors.LabelControl labelControl13;
		private DevExpress.XtraEditors.LabelControl labelControl14;
		private DevExpress.XtraEditors.LabelControl labelControl15;
		private DevExpress.XtraEditors.TextEdit editInterceptH;
		private DevExpress.XtraEditors.TextEdit editHorizon8;
		private DevExpress.XtraEditors.LabelControl labelControl16;
		private DevExpress.XtraEditors.TextEdit editHorizon7;
		private DevExpress.XtraEditors.TextEdit editInterceptG;
		private System.Windows.Forms.Panel panel4;
		private DevExpress.XtraEditors.LabelControl labelControl17;
		private DevExpress.XtraEditors.LabelControl labelControl18;
		private DevExpress.XtraEditors.LabelControl labelControl19;
		private DevExpress.XtraEditors.TextEdit editInterceptJ;
		private DevExpress.XtraEditors.TextEdit editHorizon10;
		private DevExpress.XtraEditors.LabelControl labelControl20;
		private DevExpress.XtraEditors.TextEdit editHorizon9;
		private DevExpress.XtraEditors.TextEdit editInterceptI;
		private System.Windows.Forms.Panel panel5;
		private DevExpress.XtraEditors.LabelControl labelControl21;
		private DevExpress.XtraEditors.LabelControl labelControl22;
		private DevExpress.XtraEditors.LabelControl labelControl23;
		private DevExpress.XtraEditors.TextEdit editInterceptL;
		private DevExpress.XtraEditors.TextEdit editHorizon12;
		private DevExpress.XtraEditors.LabelControl labelControl24;
		private DevExpress.XtraEditors.TextEdit editHorizon11;
		private DevExpress.XtraEditors.TextEdit editInterceptK;
		private System.Windows.Forms.Panel panel6;
		private DevExpress.XtraEditors.LabelControl labelControl25;
		private DevExpress.XtraEditors.TextEdit editHorizon13;
		#region Constructor, Destructor

		public ucStrataPrefs()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();

			// A single feature flag drives the visibility of both the upper horizon rows and
			// intercepts G to L.
			bool	Is13Horizons = SPFeatures.Allow12Intercepts;

			// When the flag is false, horizons 8 to 13, intercepts G to L, their labels and panels
			// 4 to 6 are hidden, while horizons 1 to 7 and intercepts A to F stay visible. Hidden
			// fields are still loaded, checked by AcceptChanges and saved, so they keep whatever
			// text they were given.
			editHorizon8.Visible = Is13Horizons;
			editHorizon9.Visible = Is13Horizons;
			editHorizon10.Visible = Is13Horizons;
			editHorizon11.Visible = Is13Horizons;
			editHorizon12.Visible = Is13Horizons;
			editHorizon13.Visible = Is13Horizons;
			editInterceptG.Visible = Is13Horizons;
			editInterceptH.Visible = Is13Horizons;
			editInterceptI.Visible = Is13Horizons;
			editInterceptJ.Visible = Is13Horizons;
			editInterceptK.Visible = Is13Horizons;
			editInterceptL.Visible = Is13Horizons;
			labelControl13.Visible = Is13Horizons;
			labelControl14.Visible = Is13Horizons;
			labelControl15.Visible = Is13Horizons;
			labelControl15.Visible = Is13Horizons;
			labelControl17.Visible = Is13Horizons;
			labelControl18.Visible = Is13Horizons;
			labelControl19.Visible = Is13Horizons;
			labelControl20.Visible = Is13Horizons;
			labelControl21.Visible = Is13Horizons;
			labelControl22.Visible = Is13Horizons;
			labelControl23.Visible = Is13Horizons;
			labelControl24.Visible = Is13Horizons;
			labelControl25.Visible = Is13Horizons;

			// Panels 1 to 3 stay visible in both cases.
			panel4.Visible  = Is13Horizons;
			panel5.Visible  = Is13Horizons;
			panel6.Visible  = Is13Horizons;

		}


		#endregion

		#region Set/get control state/value
		/// <summary>
		/// Initialize control state.
		/// </summary>
		private void SetControlValues()
		{
			// Preference mode. Each key is read with a fallback built from the localized word plus
			// the row number, so with no stored "DefaultValues/Horizon5" the field shows stHorizon
			// followed by " 5".
			if (_Settings == null)      // Controlling program default
			{
				editHorizon1.Text = PreferenceMgr.UserData.asString("DefaultValues/Horizon1", StrResources.stHorizon + " 1");
				editHorizon2.Text = PreferenceMgr.UserData.asString("DefaultValues/Horizon2", StrResources.stHorizon + " 2");
				editHorizon3.Text = PreferenceMgr.UserData.asString("DefaultValues/Horizon3", StrResources.stHorizon + " 3");
				editHorizon4.Text = PreferenceMgr.UserData.asString("DefaultValues/Horizon4", StrResources.stHorizon + " 4");
				editHorizon5.Text = PreferenceMgr.UserData.asString("DefaultValues/Horizon5", StrResources.stHorizon + " 5");
				editHorizon6.Text = PreferenceMgr.UserData.asString("DefaultValues/Horizon6", StrResources.stHorizon + " 6");
				editHorizon7.Text = PreferenceMgr.UserData.asString("DefaultValues/Horizon7", StrResources.stHorizon + " 7");
				editHorizon8.Text = PreferenceMgr.UserData.asString("DefaultValues/Horizon8", StrResources.stHorizon + " 8");
				editHorizon9.Text = PreferenceMgr.UserData.asString("DefaultValues/Horizon9", StrResources.stHorizon + " 9");
				editHorizon10.Text = PreferenceMgr.UserData.asString("DefaultValues/Horizon10", StrResources.stHorizon + " 10");
				editHorizon11.Text = PreferenceMgr.UserData.asString("DefaultValues/Horizon11", StrResources.stHorizon + " 11");
				editHorizon12.Text = PreferenceMgr.UserData.asString("DefaultValues/Horizon12", StrResources.stHorizon + " 12");
				editHorizon13.Text = PreferenceMgr.UserData.asString("DefaultValues/Horizon13", StrResources.stHorizon + " 13");

				// Intercept fallbacks use the letter, while the keys use the 1-based number. For
				// example, editInterceptC reads "DefaultValues/Intercept3" and falls back to
				// stIntercept + " C".
				editInterceptA.Text = PreferenceMgr.UserData.asString("DefaultValues/Intercept1", StrResources.stIntercept + " A");
				editInterceptB.Text = PreferenceMgr.UserData.asString("DefaultValues/Intercept2", StrResources.stIntercept + " B");
				editInterceptC.Text = PreferenceMgr.UserData.asString("DefaultValues/Intercept3", StrResources.stIntercept + " C");
				editInterceptD.Text = PreferenceMgr.UserData.asString("DefaultValues/Intercept4", StrResources.stIntercept + " D");
				editInterceptE.Text = PreferenceMgr.UserData.asString("DefaultValues/Intercept5", StrResources.stIntercept + " E");
				editInterceptF.Text = PreferenceMgr.UserData.asString("DefaultValues/Intercept6", StrResources.stIntercept + " F");
				editInterceptG.Text = PreferenceMgr.UserData.asString("DefaultValues/Intercept7", StrResources.stIntercept + " G");
				editInterceptH.Text = PreferenceMgr.UserData.asString("DefaultValues/Intercept8", StrResources.stIntercept + " H");
				editInterceptI.Text = PreferenceMgr.UserData.asString("DefaultValues/Intercept9", StrResources.stIntercept + " I");
				editInterceptJ.Text = PreferenceMgr.UserData.asString("DefaultValues/Intercept10", StrResources.stIntercept + " J");
				editInterceptK.Text = PreferenceMgr.UserData.asString("DefaultValues/Intercept11", StrResources.stIntercept + " K");
				editInterceptL.Text = PreferenceMgr.UserData.asString("DefaultValues/Intercept12", StrResources.stIntercept + " L");
			}
			else if (BlastContext.Context != null)
			{
				// Requires HorizonNames to hold at least 13 entries and InterceptNames at least
				// 12; a shorter array throws IndexOutOfRangeException. When `_Settings` is set but
				// BlastContext.Context is null, neither branch runs and the fields keep their
				// current text.
				editHorizon1.Text = _Settings.HorizonNames[0];
				editHorizon2.Text = _Settings.HorizonNames[1];
				editHorizon3.Text = _Settings.HorizonNames[2];
				editHorizon4.Text = _Settings.HorizonNames[3];
				editHorizon5.Text = _Settings.HorizonNames[4];
				editHorizon6.Text = _Settings.HorizonNames[5];
				editHorizon7.Text = _Settings.HorizonNames[6];
				editHorizon8.Text = _Settings.HorizonNames[7];
				editHorizon9.Text = _Settings.HorizonNames[8];
				editHorizon10.Text = _Settings.HorizonNames[9];
				editHorizon11.Text = _Settings.HorizonNames[10];
				editHorizon12.Text = _Settings.HorizonNames[11];
				editHorizon13.Text = _Settings.HorizonNames[12];

				editInterceptA.Text = _Settings.InterceptNames[0];
				editInterceptB.Text = _Settings.InterceptNames[1];
				editInterceptC.Text = _Settings.InterceptNames[2];
				editInterceptD.Text = _Settings.InterceptNames[3];
				editInterceptE.Text = _Settings.InterceptNames[4];
				editInterceptF.Text = _Settings.InterceptNames[5];
				editInterceptG.Text = _Settings.InterceptNames[6];
				editInterceptH.Text = _Settings.InterceptNames[7];
				editInterceptI.Text = _Settings.InterceptNames[8];
				editInterceptJ.Text = _Settings.InterceptNames[9];
				editInterceptK.Text = _Settings.InterceptNames[10];
				editInterceptL.Text = _Settings.InterceptNames[11];
			}

			UpdateControlState();
		}

		private void UpdateControlState()
		{
			// Check state of objects on the form
		}

		/// <summary>
		/// Writes the trimmed field text back to the same store SetControlValues read from.
		/// AcceptChanges calls it only after every field has passed the blank check.
		/// </summary>
		private void GetControlValues()
		{
			// Cleared first so a result from an earlier call never carries over. It stays false in
			// preference mode and when BlastContext.Context is null.
			_HorizonNamesChanged = false;
			if (_Settings == null)
			{
				// Values are stored trimmed, so "  Cap  " is saved as "Cap", and the next load
				// shows the trimmed form.
				PreferenceMgr.UserData.SetValue("DefaultValues/Horizon1", editHorizon1.Text.Trim() );
				PreferenceMgr.UserData.SetValue("DefaultValues/Horizon2", editHorizon2.Text.Trim());
				PreferenceMgr.UserData.SetValue("DefaultValues/Horizon3", editHorizon3.Text.Trim());
				PreferenceMgr.UserData.SetValue("DefaultValues/Horizon4", editHorizon4.Text.Trim());
				PreferenceMgr.UserData.SetValue("DefaultValues/Horizon5", editHorizon5.Text.Trim());
				PreferenceMgr.UserData.SetValue("DefaultValues/Horizon6", editHorizon6.Text.Trim());
				PreferenceMgr.UserData.SetValue("DefaultValues/Horizon7", editHorizon7.Text.Trim());
				PreferenceMgr.UserData.SetValue("DefaultValues/Horizon8", editHorizon8.Text.Trim());
				PreferenceMgr.UserData.SetValue("DefaultValues/Horizon9", editHorizon9.Text.Trim());
				PreferenceMgr.UserData.SetValue("DefaultValues/Horizon10", editHorizon10.Text.Trim());
				PreferenceMgr.UserData.SetValue("DefaultValues/Horizon11", editHorizon11.Text.Trim());
				PreferenceMgr.UserData.SetValue("DefaultValues/Horizon12", editHorizon12.Text.Trim());
				PreferenceMgr.UserData.SetValue("DefaultValues/Horizon13", editHorizon13.Text.Trim());

				PreferenceMgr.UserData.SetValue("DefaultValues/Intercept1", editInterceptA.Text.Trim());
				PreferenceMgr.UserData.SetValue("DefaultValues/Intercept2", editInterceptB.Text.Trim());
				PreferenceMgr.UserData.SetValue("DefaultValues/Intercept3", editInterceptC.Text.Trim());
				PreferenceMgr.UserData.SetValue("DefaultValues/Intercept4", editInterceptD.Text.Trim());
				PreferenceMgr.UserData.SetValue("DefaultValues/Intercept5", editInterceptE.Text.Trim());
				PreferenceMgr.UserData.SetValue("DefaultValues/Intercept6", editInterceptF.Text.Trim());
				PreferenceMgr.UserData.SetValue("DefaultValues/Intercept7", editInterceptG.Text.Trim());
				PreferenceMgr.UserData.SetValue("DefaultValues/Intercept8", editInterceptH.Text.Trim());
				PreferenceMgr.UserData.SetValue("DefaultValues/Intercept9", editInterceptI.Text.Trim());
				PreferenceMgr.UserData.SetValue("DefaultValues/Intercept10", editInterceptJ.Text.Trim());
				PreferenceMgr.UserData.SetValue("DefaultValues/Intercept11", editInterceptK.Text.Trim());
				PreferenceMgr.UserData.SetValue("DefaultValues/Intercept12", editInterceptL.Text.Trim());
			}
			else if (BlastContext.Context != null)
			{
				// Computed before the arrays are overwritten below; moving it after the
				// assignments would always yield false. The comparison uses ordinal string
				// inequality against trimmed text, so a stored "Horizon 2" against a field holding
				// "Horizon 2 " counts as unchanged. Intercept names are not compared, so editing
				// only intercepts never sets the flag.
				_HorizonNamesChanged = 
					_Settings.HorizonNames[0] != editHorizon1.Text.Trim() ||
					_Settings.HorizonNames[1] != editHorizon2.Text.Trim() ||
					_Settings.HorizonNames[2] != editHorizon3.Text.Trim() ||
					_Settings.HorizonNames[3] != editHorizon4.Text.Trim() ||
					_Settings.HorizonNames[4] != editHorizon5.Text.Trim() ||
					_Settings.HorizonNames[5] != editHorizon6.Text.Trim() ||
					_Settings.HorizonNames[6] != editHorizon7.Text.Trim() ||
					_Settings.HorizonNames[7] != editHorizon8.Text.Trim() ||
					_Settings.HorizonNames[8] != editHorizon9.Text.Trim() ||
					_Settings.HorizonNames[9] != editHorizon10.Text.Trim() ||
					_Settings.HorizonNames[10] != editHorizon11.Text.Trim() ||
					_Settings.HorizonNames[11] != editHorizon12.Text.Trim() ||
					_Settings.HorizonNames[12] != editHorizon13.Text.Trim();

				// Overwrites the array entries in place on the object passed to SetDataContainer,
				// so the caller sees the new names without any further copy.
				_Settings.HorizonNames[0] = editHorizon1.Text.Trim();
				_Settings.HorizonNames[1] = editHorizon2.Text.Trim();
				_Settings.HorizonNames[2] = editHorizon3.Text.Trim();
				_Settings.HorizonNames[3] = editHorizon4.Text.Trim();
				_Settings.HorizonNames[4] = editHorizon5.Text.Trim();
				_Settings.HorizonNames[5] = editHorizon6.Text.Trim();
				_Settings.HorizonNames[6] = editHorizon7.Text.Trim();
				_Settings.HorizonNames[7] = editHorizon8.Text.Trim();
				_Settings.HorizonNames[8] = editHorizon9.Text.Trim();
				_Settings.HorizonNames[9] = editHorizon10.Text.Trim();
				_Settings.HorizonNames[10] = editHorizon11.Text.Trim();
				_Settings.HorizonNames[11] = editHorizon12.Text.Trim();
				_Settings.HorizonNames[12] = editHorizon13.Text.Trim();

				_Settings.InterceptNames[0] = editInterceptA.Text.Trim();
				_Settings.InterceptNames[1] = editInterceptB.Text.Trim();
				_Settings.InterceptNames[2] = editInterceptC.Text.Trim();
				_Settings.InterceptNames[3] = editInterceptD.Text.Trim();
				_Settings.InterceptNames[4] = editInterceptE.Text.Trim();
				_Settings.InterceptNames[5] = editInterceptF.Text.Trim();
				_Settings.InterceptNames[6] = editInterceptG.Text.Trim();
				_Settings.InterceptNames[7] = editInterceptH.Text.Trim();
				_Settings.InterceptNames[8] = editInterceptI.Text.Trim();
				_Settings.InterceptNames[9] = editInterceptJ.Text.Trim();
				_Settings.InterceptNames[10] = editInterceptK.Text.Trim();
				_Settings.InterceptNames[11] = editInterceptL.Text.Trim();
			}
		}
		#endregion

		// Tab Page Captions
		public string GetSettingsCaption()									{ return StrResources.stStrataDefinitions; }

		/// <summary>
		/// Indicate whether control values are acceptable. Copy values to underlying
		/// object fields.
		/// </summary>
		/// <returns>false if any values are not displayable or acceptacle to user. True
		/// if all values are ok.</returns>
		public bool AcceptChanges(ref bool restartRequired)
		{
			// Validate all controls
			if (editHorizon1.Text.Trim().Length == 0) { MessageBoxEnh.Show(string.Format(StrResources.stBadHorizonName, 1)); return false; }
			// Each check, like the one for horizon 1 above, stops at the first blank field, shows
			// one message and returns false before anything is saved. Horizons are reported by
			// 1-based number, so a blank editHorizon3 formats stBadHorizonName with 3.
			if (editHorizon2.Text.Trim().Length == 0) { MessageBoxEnh.Show(string.Format(StrResources.stBadHorizonName, 2)); return false; }
			if (editHorizon3.Text.Trim().Length == 0) { MessageBoxEnh.Show(string.Format(StrResources.stBadHorizonName, 3)); return false; }
			if (editHorizon4.Text.Trim().Length == 0) { MessageBoxEnh.Show(string.Format(StrResources.stBadHorizonName, 4)); return false; }
			if (editHorizon5.Text.Trim().Length == 0) { MessageBoxEnh.Show(string.Format(StrResources.stBadHorizonName, 5)); return false; }
			if (editHorizon6.Text.Trim().Length == 0) { MessageBoxEnh.Show(string.Format(StrResources.stBadHorizonName, 6)); return false; }
			if (editHorizon7.Text.Trim().Length == 0) { MessageBoxEnh.Show(string.Format(StrResources.stBadHorizonName, 7)); return false; }
			if (editHorizon8.Text.Trim().Length == 0) { MessageBoxEnh.Show(string.Format(StrResources.stBadHorizonName, 8)); return false; }
			if (editHorizon9.Text.Trim().Length == 0) { MessageBoxEnh.Show(string.Format(StrResources.stBadHorizonName, 9)); return false; }
			if (editHorizon10.Text.Trim().Length == 0) { MessageBoxEnh.Show(string.Format(StrResources.stBadHorizonName, 10)); return false; }
			if (editHorizon11.Text.Trim().Length == 0) { MessageBoxEnh.Show(string.Format(StrResources.stBadHorizonName, 11)); return false; }
			if (editHorizon12.Text.Trim().Length == 0) { MessageBoxEnh.Show(string.Format(StrResources.stBadHorizonName, 12)); return false; }
			if (editHorizon13.Text.Trim().Length == 0) { MessageBoxEnh.Show(string.Format(StrResources.stBadHorizonName, 13)); return false; }

			// Intercepts are checked only after all 13 horizon fields pass, and are reported by
			// letter rather than by number.
			if (editInterceptA.Text.Trim().Length == 0) { MessageBoxEnh.Show(string.Format(StrResources.stBadInterceptName, "A")); return false; }
			if (editInterceptB.Text.Trim().Length == 0) { MessageBoxEnh.Show(string.Format(StrResources.stBadInterceptName, "B")); return false; }
			if (editInterceptC.Text.Trim().Length == 0) { MessageBoxEnh.Show(string.Format(StrResources.stBadInterceptName, "C")); return false; }
			if (editInterceptD.Text.Trim().Length == 0) { MessageBoxEnh.Show(string.Format(StrResources.stBadInterceptName, "D")); return false; }
			if (editInterceptE.Text.Trim().Length == 0) { MessageBoxEnh.Show(string.Format(StrResources.stBadInterceptName, "E")); return false; }
			if (editInterceptF.Text.Trim().Length == 0) { MessageBoxEnh.Show(string.Format(StrResources.stBadInterceptName, "F")); return false; }
			if (editInterceptG.Text.Trim().Length == 0) { MessageBoxEnh.Show(string.Format(StrResources.stBadInterceptName, "G")); return false; }
			if (editInterceptH.Text.Trim().Length == 0) { MessageBoxEnh.Show(string.Format(StrResources.stBadInterceptName, "H")); return false; }
			if (editInterceptI.Text.Trim().Length == 0) { MessageBoxEnh.Show(string.Format(StrResources.stBadInterceptName, "I")); return false; }
			if (editInterceptJ.Text.Trim().Length == 0) { MessageBoxEnh.Show(string.Format(StrResources.stBadInterceptName, "J")); return false; }
			if (editInterceptK.Text.Trim().Length == 0) { MessageBoxEnh.Show(string.Format(StrResources.stBadInterceptName, "K")); return false; }
			if (editInterceptL.Text.Trim().Length == 0) { MessageBoxEnh.Show(string.Format(StrResources.stBadInterceptName, "L")); return false; }

			// Reached only when all 25 fields hold non-blank text. restartRequired is never
			// assigned, so the caller's value passes through unchanged.
			GetControlValues();

			// Tell listeners that the horizon names have changed.
			if (_HorizonNamesChanged)
				NotificationMgr.PostNotification(new NotifyHorizonsUpdated());

			// Changes are saved and the page reports success; notification is the only side effect
			// beyond the saved values.
			return true;
		}

		/// <summary>
		/// Set the current data used by controls in the form.
		/// </summary>
		public void SetDataContainer(object dataContainer)
		{
			// The `as` cast turns null or any other type into null, which switches the page to
			// preference mode. SetControlValues then refreshes every field from the chosen source.
			_Settings = dataContainer as DefaultValues;
			// Any text the user typed before this call is replaced.
			SetControlValues();
		}

		/// <summary>
		/// Indicate whether this user interface panel must only be
		/// for program preference or both. If false, then app preference
		/// may be updated but the program preference must also be updated.
		/// </summary>
		/// <returns></returns>
		public bool ProgramOnly()
		{
			// Constant, so the host may show this page for per-blast settings as well as for
			// program preferences.
			return false;
		}

		/// <summary>
		/// If the user interface has values that defaults from the program
		/// preferences, this method can be used to copy the default values
		/// to the new settings the user is modifying.
		/// </summary>
		public void CopyFromProgramSettings()
		{
			// Uses the same keys and fallbacks as the preference branch of SetControlValues, but
			// regardless of `_Settings`. Only the fields change here; the copied names reach
			// `_Settings` or the store only when AcceptChanges succeeds.
			editHorizon1.Text = PreferenceMgr.UserData.asString("DefaultValues/Horizon1", StrResources.stHorizon + " 1");
			editHorizon2.Text = PreferenceMgr.UserData.asString("DefaultValues/Horizon2", StrResources.stHorizon + " 2");
			editHorizon3.Text = PreferenceMgr.UserData.asString("DefaultValues/Horizon3", StrResources.stHorizon + " 3");
			editHorizon4.Text = PreferenceMgr.UserData.asString("DefaultValues/Horizon4", StrResources.stHorizon + " 4");
			editHorizon5.Text = PreferenceMgr.UserData.asString("DefaultValues/Horizon5", StrResources.stHorizon + " 5");
			editHorizon6.Text = PreferenceMgr.UserData.asString("DefaultValues/Horizon6", StrResources.stHorizon + " 6");
			editHorizon7.Text = PreferenceMgr.UserData.asString("DefaultValues/Horizon7", StrResources.stHorizon + " 7");
			editHorizon8.Text = PreferenceMgr.UserData.asString("DefaultValues/Horizon8", StrResources.stHorizon + " 8");
			editHorizon9.Text = PreferenceMgr.UserData.asString("DefaultValues/Horizon9", StrResources.stHorizon + " 9");
			editHorizon10.Text = PreferenceMgr.UserData.asString("DefaultValues/Horizon10", StrResources.stHorizon + " 10");
			editHorizon11.Text = PreferenceMgr.UserData.asString("DefaultValues/Horizon11", StrResources.stHorizon + " 11");
			editHorizon12.Text = PreferenceMgr.UserData.asString("DefaultValues/Horizon12", StrResources.stHorizon + " 12");
			editHorizon13.Text = PreferenceMgr.UserData.asString("DefaultValues/Horizon13", StrResources.stHorizon + " 13");

			editInterceptA.Text = PreferenceMgr.UserData.asString("DefaultValues/Intercept1", StrResources.stIntercept + " A");
			editInterceptB.Text = PreferenceMgr.UserData.asString("DefaultValues/Intercept2", StrResources.stIntercept + " B");
			editInterceptC.Text = PreferenceMgr.UserData.asString("DefaultValues/Intercept3", StrResources.stIntercept + " C");
			editInterceptD.Text = PreferenceMgr.UserData.asString("DefaultValues/Intercept4", StrResources.stIntercept + " D");
			editInterceptE.Text = PreferenceMgr.UserData.asString("DefaultValues/Intercept5", StrResources.stIntercept + " E");
			editInterceptF.Text = PreferenceMgr.UserData.asString("DefaultValues/Intercept6", StrResources.stIntercept + " F");
			editInterceptG.Text = PreferenceMgr.UserData.asString("DefaultValues/Intercept7", StrResources.stIntercept + " G");
			editInterceptH.Text = PreferenceMgr.UserData.asString("DefaultValues/Intercept8", StrResources.stIntercept + " H");
			editInterceptI.Text = PreferenceMgr.UserData.asString("DefaultValues/Intercept9", StrResources.stIntercept + " I");
			editInterceptJ.Text = PreferenceMgr.UserData.asString("DefaultValues/Intercept10", StrResources.stIntercept + " J");
			editInterceptK.Text = PreferenceMgr.UserData.asString("DefaultValues/Intercept11", StrResources.stIntercept + " K");
			editInterceptL.Text = PreferenceMgr.UserData.asString("DefaultValues/Intercept12", StrResources.stIntercept + " L");
		}

		/// <summary>
		/// Obtain the number of translation views that this panel has.
		/// </summary>
		/// <returns>The number of translation views. Zero if the user interface 
		/// does not have any translations</returns>
		public int GetNumTranslationViews()
		{
			// Constant single view; ShowTranslationView ignores its argument.
			return 1;
		}

		/// <summary>
		/// Show the specified translation view. In the designer, the translation
		/// should be in Invariant.
		/// </summary>
		/// <param name="view"></param>
		public void ShowTranslationView(int view)
		{
			// view is unused. There is only one view.
			// no implementation.
		}

		/// <summary>
		/// Wired to Load in InitializeComponent. The heading suffix depends on `_Settings` as it
		/// stands when Load fires, so the container should be set before the control is first
		/// shown.
		/// </summary>
		private void ucStrataPrefs_Load(object sender, EventArgs e)
		{
			// Appends to the resource-supplied heading text rather than replacing it; in per-blast
			// mode the heading stays as loaded from resources.
			if (_Settings == null)
				labelHeading.Text += " " + StrResources.stForNewBlasts;
		}

		/// <summary>
		/// Follows the standard dispose pattern, with managed resources released only when
		/// `disposing` is true.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					// Releases the designer components; the child controls themselves are disposed
					// through the base class.
					components.Dispose();
				}
			}
			// Always called, so base cleanup runs on both the explicit and the finalizer path.
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ucStrataPrefs));
			this.labelHeading = new DevExpress.XtraEditors.LabelControl();
			this.editHorizon2 = new DevExpress.XtraEditors.TextEdit();
			this.labelControl2 = new DevExpress.XtraEditors.LabelControl();
			this.editInterceptA = new DevExpress.XtraEditors.TextEdit();
			this.panel1 = new System.Windows.Forms.Panel();
			this.labelControl1 = new DevExpress.XtraEditors.LabelControl();
			this.editHorizon1 = new DevExpress.XtraEditors.TextEdit();
			this.editInterceptB = new DevExpress.XtraEditors.TextEdit();
			this.labelControl3 = new DevExpress.XtraEditors.LabelControl();
			this.labelControl4 = new DevExpress.XtraEditors.LabelControl();
			this.labelControl5 = new DevExpress.XtraEditors.LabelControl();
			this.labelControl6 = new DevExpress.XtraEditors.LabelControl();
			this.labelControl7 = new DevExpress.XtraEditors.LabelControl();
			this.editInterceptD = new DevExpress.XtraEditors.TextEdit();
			this.editHorizon4 = new DevExpress.XtraEditors.TextEdit();
			this.labelControl8 = new DevExpress.XtraEditors.LabelControl();
			this.editHorizon3 = new DevExpress.XtraEditors.TextEdit();
			this.editInterceptC = new DevExpress.XtraEditors.TextEdit();
			this.panel2 = new System.Windows.Forms.Panel();
			this.labelControl9 = new DevExpress.XtraEditors.LabelControl();
			this.labelControl10 = new DevExpress.XtraEditors.LabelControl();
			this.labelControl11 = new DevExpress.XtraEditors.LabelControl();
			this.editInterceptF = new DevExpress.XtraEditors.TextEdit();
			this.editHorizon6 = new DevExpress.XtraEditors.TextEdit();
			this.labelControl12 = new DevExpress.XtraEditors.LabelControl();
			this.editHorizon5 = new DevExpress.XtraEditors.TextEdit();
			this.editInterceptE = new DevExpress.XtraEditors.TextEdit();
			this.panel3 = new System.Windows.Forms.Panel();
			this.labelControl13 = new DevExpress.XtraEditors.LabelControl();
			this.labelControl14 = new DevExpress.XtraEditors.LabelControl();
			this.labelControl15 = new DevExpress.XtraEditors.LabelControl();
			this.editInterceptH = new DevExpress.XtraEditors.TextEdit();
			this.editHorizon8 = new DevExpress.XtraEditors.TextEdit();
			this.labelControl16 = new DevExpress.XtraEditors.LabelControl();
			this.editHorizon7 = new DevExpress.XtraEditors.TextEdit();
			this.editInterceptG = new DevExpress.XtraEditors.TextEdit();
			this.panel4 = new System.Windows.Forms.Panel();
			this.labelControl17 = new DevExpress.XtraEditors.LabelControl();
			this.labelControl18 = new DevExpress.XtraEditors.LabelControl();
			this.labelControl19 = new DevExpress.XtraEditors.LabelControl();
			this.editInterceptJ = new DevExpress.XtraEditors.TextEdit();
			this.editHorizon10 = new DevExpress.XtraEditors.TextEdit();
			this.labelControl20 = new DevExpress.XtraEditors.LabelControl();
			this.editHorizon9 = new DevExpress.XtraEditors.TextEdit();
			this.editInterceptI = new DevExpress.XtraEditors.TextEdit();
			this.panel5 = new System.Windows.Forms.Panel();
			this.labelControl21 = new DevExpress.XtraEditors.LabelControl();
			this.labelControl22 = new DevExpress.XtraEditors.LabelControl();
			this.labelControl23 = new DevExpress.XtraEditors.LabelControl();
			this.editInterceptL = new DevExpress.XtraEditors.TextEdit();
			this.editHorizon12 = new DevExpress.XtraEditors.TextEdit();
			this.labelControl24 = new DevExpress.XtraEditors.LabelControl();
			this.editHorizon11 = new DevExpress.XtraEditors.TextEdit();
			this.editInterceptK = new DevExpress.XtraEditors.TextEdit();
			this.panel6 = new System.Windows.Forms.Panel();
			this.labelControl25 = new DevExpress.XtraEditors.LabelControl();
			this.editHorizon13 = new DevExpress.XtraEditors.TextEdit();
			((System.ComponentModel.ISupportInitialize)(this.editHorizon2.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.editInterceptA.Properties)).BeginInit();
			this.panel1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.editHorizon1.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.editInterceptB.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.editInterceptD.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.editHorizon4.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.editHorizon3.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.editInterceptC.Properties)).BeginInit();
			this.panel2.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.editInterceptF.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.editHorizon6.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.editHorizon5.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.editInterceptE.Properties)).BeginInit();
			this.panel3.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.editInterceptH.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.editHorizon8.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.editHorizon7.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.editInterceptG.Properties)).BeginInit();
			this.panel4.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.editInterceptJ.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.editHorizon10.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.editHorizon9.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.editInterceptI.Properties)).BeginInit();
			this.panel5.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.editInterceptL.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.editHorizon12.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.editHorizon11.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.editInterceptK.Properties)).BeginInit();
			this.panel6.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.editHorizon13.Properties)).BeginInit();
			this.SuspendLayout();
			// 
			// labelHeading
			// 
			this.labelHeading.Appearance.Font = ((System.Drawing.Font)(resources.GetObject("labelHeading.Appearance.Font")));
			resources.ApplyResources(this.labelHeading, "labelHeading");
			this.labelHeading.Name = "labelHeading";
			// 
			// editHorizon2
			// 
			resources.ApplyResources(this.editHorizon2, "editHorizon2");
			this.editHorizon2.Name = "editHorizon2";
			// 
			// labelControl2
			// 
			this.labelControl2.Appearance.BackColor = ((System.Drawing.Color)(resources.GetObject("labelControl2.Appearance.BackColor")));
			this.labelControl2.Appearance.ForeColor = ((System.Drawing.Color)(resources.GetObject("labelControl2.Appearance.ForeColor")));
			this.labelControl2.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
			resources.ApplyResources(this.labelControl2, "labelControl2");
			this.labelControl2.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
			this.labelControl2.Name = "labelControl2";
			// 
			// editInterceptA
			// 
			resources.ApplyResources(this.editInterceptA, "editInterceptA");
			this.editInterceptA.Name = "editInterceptA";
			// 
			// panel1
			// 
			this.panel1.BackColor = System.Drawing.Color.Gray;
			this.panel1.Controls.Add(this.labelControl2);
			resources.ApplyResources(this.panel1, "panel1");
			this.panel1.Name = "panel1";
			// 
			// labelControl1
			// 
			this.labelControl1.Appearance.BackColor = ((System.Drawing.Color)(resources.GetObject("labelControl1.Appearance.BackColor")));
			this.labelControl1.Appearance.ForeColor = ((System.Drawing.Color)(resources.GetObject("labelControl1.Appearance.ForeColor")));
			this.labelControl1.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
			resources.ApplyResources(this.labelControl1, "labelControl1");
			this.labelControl1.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
			this.labelControl1.Name = "labelControl1";
			// 
			// editHorizon1
			// 
			resources.ApplyResources(this.editHorizon1, "editHorizon1");
			this.editHorizon1.Name = "editHorizon1";
			// 
			// editInterceptB
			// 
			resources.ApplyResources(this.editInterceptB, "editInterceptB");
			this.editInterceptB.Name = "editInterceptB";
			// 
			// labelControl3
			// 
			this.labelControl3.Appearance.BackColor = ((System.Drawing.Color)(resources.GetObject("labelControl3.Appearance.BackColor")));
			this.labelControl3.Appearance.ForeColor = ((System.Drawing.Color)(resources.GetObject("labelControl3.Appearance.ForeColor")));
			this.labelControl3.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
			resources.ApplyResources(this.labelControl3, "labelControl3");
			this.labelControl3.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
			this.labelControl3.Name = "labelControl3";
			// 
			// labelControl4
			// 
			this.labelControl4.Appearance.BackColor = ((System.Drawing.Color)(resources.GetObject("labelControl4.Appearance.BackColor")));
			this.labelControl4.Appearance.ForeColor = ((System.Drawing.Color)(resources.GetObject("labelControl4.Appearance.ForeColor")));
			this.labelControl4.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
			resources.ApplyResources(this.labelControl4, "labelControl4");
			this.labelControl4.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
			this.labelControl4.Name = "labelControl4";
			// 
			// labelControl5
			// 
			this.labelControl5.Appearance.BackColor = ((System.Drawing.Color)(resources.GetObject("labelControl5.Appearance.BackColor")));
			this.labelControl5.Appearance.ForeColor = ((System.Drawing.Color)(resources.GetObject("labelControl5.Appearance.ForeColor")));
			this.labelControl5.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
			resources.ApplyResources(this.labelControl5, "labelControl5");
			this.labelControl5.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
			this.labelControl5.Name = "labelControl5";
			// 
			// labelControl6
			// 
			this.labelControl6.Appearance.BackColor = ((System.Drawing.Color)(resources.GetObject("labelControl6.Appearance.BackColor")));
			this.labelControl6.Appearance.ForeColor = ((System.Drawing.Color)(resources.GetObject("labelControl6.Appearance.ForeColor")));
			this.labelControl6.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
			resources.ApplyResources(this.labelControl6, "labelControl6");
			this.labelControl6.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
			this.labelControl6.Name = "labelControl6";
			// 
			// labelControl7
			// 
			this.labelControl7.Appearance.BackColor = ((System.Drawing.Color)(resources.GetObject("labelControl7.Appearance.BackColor")));
			this.labelControl7.Appearance.ForeColor = ((System.Drawing.Color)(resources.GetObject("labelControl7.Appearance.ForeColor")));
			this.labelControl7.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
			resources.ApplyResources(this.labelControl7, "labelControl7");
			this.labelControl7.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
			this.labelControl7.Name = "labelControl7";
			// 
			// editInterceptD
			// 
			resources.ApplyResources(this.editInterceptD, "editInterceptD");
			this.editInterceptD.Name = "editInterceptD";
			// 
			// editHorizon4
			// 
			resources.ApplyResources(this.editHorizon4, "editHorizon4");
			this.editHorizon4.Name = "editHorizon4";
			// 
			// labelControl8
			// 
			this.labelControl8.Appearance.BackColor = ((System.Drawing.Color)(resources.GetObject("labelControl8.Appearance.BackColor")));
			this.labelControl8.Appearance.ForeColor = ((System.Drawing.Color)(resources.GetObject("labelControl8.Appearance.ForeColor")));
			this.labelControl8.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
			resources.ApplyResources(this.labelControl8, "labelControl8");
			this.labelControl8.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
			this.labelControl8.Name = "labelControl8";
			// 
			// editHorizon3
			// 
			resources.ApplyResources(this.editHorizon3, "editHorizon3");
			this.editHorizon3.Name = "editHorizon3";
			// 
			// editInterceptC
			// 
			resources.ApplyResources(this.editInterceptC, "editInterceptC");
			this.editInterceptC.Name = "editInterceptC";
			// 
			// panel2
			// 
			this.panel2.BackColor = System.Drawing.Color.Gray;
			this.panel2.Controls.Add(this.labelControl6);
			resources.ApplyResources(this.panel2, "panel2");
			this.panel2.Name = "panel2";
			// 
			// labelControl9
			// 
			this.labelControl9.Appearance.BackColor = ((System.Drawing.Color)(resources.GetObject("labelControl9.Appearance.BackColor")));
			this.labelControl9.Appearance.ForeColor = ((System.Drawing.Color)(resources.GetObject("labelControl9.Appearance.ForeColor")));
			this.labelControl9.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
			resources.ApplyResources(this.labelControl9, "labelControl9");
			this.labelControl9.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
			this.labelControl9.Name = "labelControl9";
			// 
			// labelControl10
			// 
			this.labelControl10.Appearance.BackColor = ((System.Drawing.Color)(resources.GetObject("labelControl10.Appearance.BackColor")));
			this.labelControl10.Appearance.ForeColor = ((System.Drawing.Color)(resources.GetObject("labelControl10.Appearance.ForeColor")));
			this.labelControl10.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
			resources.ApplyResources(this.labelControl10, "labelControl10");
			this.labelControl10.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
			this.labelControl10.Name = "labelControl10";
			// 
			// labelControl11
			// 
			this.labelControl11.Appearance.BackColor = ((System.Drawing.Color)(resources.GetObject("labelControl11.Appearance.BackColor")));
			this.labelControl11.Appearance.ForeColor = ((System.Drawing.Color)(resources.GetObject("labelControl11.Appearance.ForeColor")));
			this.labelControl11.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
			resources.ApplyResources(this.labelControl11, "labelControl11");
			this.labelControl11.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
			this.labelControl11.Name = "labelControl11";
			// 
			// editInterceptF
			// 
			resources.ApplyResources(this.editInterceptF, "editInterceptF");
			this.editInterceptF.Name = "editInterceptF";
			// 
			// editHorizon6
			// 
			resources.ApplyResources(this.editHorizon6, "editHorizon6");
			this.editHorizon6.Name = "editHorizon6";
			// 
			// labelControl12
			// 
			this.labelControl12.Appearance.BackColor = ((System.Drawing.Color)(resources.GetObject("labelControl12.Appearance.BackColor")));
			this.labelControl12.Appearance.ForeColor = ((System.Drawing.Color)(resources.GetObject("labelControl12.Appearance.ForeColor")));
			this.labelControl12.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
			resources.ApplyResources(this.labelControl12, "labelControl12");
			this.labelControl12.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
			this.labelControl12.Name = "labelControl12";
			// 
			// editHorizon5
			// 
			resources.ApplyResources(this.editHorizon5, "editHorizon5");
			this.editHorizon5.Name = "editHorizon5";
			// 
			// editInterceptE
			// 
			resources.ApplyResources(this.editInterceptE, "editInterceptE");
			this.editInterceptE.Name = "editInterceptE";
			// 
			// panel3
			// 
			this.panel3.BackColor = System.Drawing.Color.Gray;
			this.panel3.Controls.Add(this.labelControl10);
			resources.ApplyResources(this.panel3, "panel3");
			this.panel3.Name = "panel3";
			// 
			// labelControl13
			// 
			this.labelControl13.Appearance.BackColor = ((System.Drawing.Color)(resources.GetObject("labelControl13.Appearance.BackColor")));
			this.labelControl13.Appearance.ForeColor = ((System.Drawing.Color)(resources.GetObject("labelControl13.Appearance.ForeColor")));
			this.labelControl13.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
			resources.ApplyResources(this.labelControl13, "labelControl13");
			this.labelControl13.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
			this.labelControl13.Name = "labelControl13";
			// 
			// labelControl14
			// 
			this.labelControl14.Appearance.BackColor = ((System.Drawing.Color)(resources.GetObject("labelControl14.Appearance.BackColor")));
			this.labelControl14.Appearance.ForeColor = ((System.Drawing.Color)(resources.GetObject("labelControl14.Appearance.ForeColor")));
			this.labelControl14.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
			resources.ApplyResources(this.labelControl14, "labelControl14");
			this.labelControl14.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
			this.labelControl14.Name = "labelControl14";
			// 
			// labelControl15
			// 
			this.labelControl15.Appearance.BackColor = ((System.Drawing.Color)(resources.GetObject("labelControl15.Appearance.BackColor")));
			this.labelControl15.Appearance.ForeColor = ((System.Drawing.Color)(resources.GetObject("labelControl15.Appearance.ForeColor")));
			this.labelControl15.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
			resources.ApplyResources(this.labelControl15, "labelControl15");
			this.labelControl15.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
			this.labelControl15.Name = "labelControl15";
			// 
			// editInterceptH
			// 
			resources.ApplyResources(this.editInterceptH, "editInterceptH");
			this.editInterceptH.Name = "editInterceptH";
			// 
			// editHorizon8
			// 
			resources.ApplyResources(this.editHorizon8, "editHorizon8");
			this.editHorizon8.Name = "editHorizon8";
			// 
			// labelControl16
			// 
			this.labelControl16.Appearance.BackColor = ((System.Drawing.Color)(resources.GetObject("labelControl16.Appearance.BackColor")));
			this.labelControl16.Appearance.ForeColor = ((System.Drawing.Color)(resources.GetObject("labelControl16.Appearance.ForeColor")));
			this.labelControl16.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
			resources.ApplyResources(this.labelControl16, "labelControl16");
			this.labelControl16.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
			this.labelControl16.Name = "labelControl16";
			// 
			// editHorizon7
			// 
			resources.ApplyResources(this.editHorizon7, "editHorizon7");
			this.editHorizon7.Name = "editHorizon7";
			// 
			// editInterceptG
			// 
			resources.ApplyResources(this.editInterceptG, "editInterceptG");
			this.editInterceptG.Name = "editInterceptG";
			// 
			// panel4
			// 
			this.panel4.BackColor = System.Drawing.Color.Gray;
			this.panel4.Controls.Add(this.labelControl14);
			resources.ApplyResources(this.panel4, "panel4");
			this.panel4.Name = "panel4";
			// 
			// labelControl17
			// 
			this.labelControl17.Appearance.BackColor = ((System.Drawing.Color)(resources.GetObject("labelControl17.Appearance.BackColor")));
			this.labelControl17.Appearance.ForeColor = ((System.Drawing.Color)(resources.GetObject("labelControl17.Appearance.ForeColor")));
			this.labelControl17.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
			resources.ApplyResources(this.labelControl17, "labelControl17");
			this.labelControl17.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
			this.labelControl17.Name = "labelControl17";
			// 
			// labelControl18
			// 
			this.labelControl18.Appearance.BackColor = ((System.Drawing.Color)(resources.GetObject("labelControl18.Appearance.BackColor")));
			this.labelControl18.Appearance.ForeColor = ((System.Drawing.Color)(resources.GetObject("labelControl18.Appearance.ForeColor")));
			this.labelControl18.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
			resources.ApplyResources(this.labelControl18, "labelControl18");
			this.labelControl18.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
			this.labelControl18.Name = "labelControl18";
			// 
			// labelControl19
			// 
			this.labelControl19.Appearance.BackColor = ((System.Drawing.Color)(resources.GetObject("labelControl19.Appearance.BackColor")));
			this.labelControl19.Appearance.ForeColor = ((System.Drawing.Color)(resources.GetObject("labelControl19.Appearance.ForeColor")));
			this.labelControl19.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
			resources.ApplyResources(this.labelControl19, "labelControl19");
			this.labelControl19.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
			this.labelControl19.Name = "labelControl19";
			// 
			// editInterceptJ
			// 
			resources.ApplyResources(this.editInterceptJ, "editInterceptJ");
			this.editInterceptJ.Name = "editInterceptJ";
			// 
			// editHorizon10
			// 
			resources.ApplyResources(this.editHorizon10, "editHorizon10");
			this.editHorizon10.Name = "editHorizon10";
			// 
			// labelControl20
			// 
			this.labelControl20.Appearance.BackColor = ((System.Drawing.Color)(resources.GetObject("labelControl20.Appearance.BackColor")));
			this.labelControl20.Appearance.ForeColor = ((System.Drawing.Color)(resources.GetObject("labelControl20.Appearance.ForeColor")));
			this.labelControl20.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
			resources.ApplyResources(this.labelControl20, "labelControl20");
			this.labelControl20.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
			this.labelControl20.Name = "labelControl20";
			// 
			// editHorizon9
			// 
			resources.ApplyResources(this.editHorizon9, "editHorizon9");
			this.editHorizon9.Name = "editHorizon9";
			// 
			// editInterceptI
			// 
			resources.ApplyResources(this.editInterceptI, "editInterceptI");
			this.editInterceptI.Name = "editInterceptI";
			// 
			// panel5
			// 
			this.panel5.BackColor = System.Drawing.Color.Gray;
			this.panel5.Controls.Add(this.labelControl18);
			resources.ApplyResources(this.panel5, "panel5");
			this.panel5.Name = "panel5";
			// 
			// labelControl21
			// 
			this.labelControl21.Appearance.BackColor = ((System.Drawing.Color)(resources.GetObject("labelControl21.Appearance.BackColor")));
			this.labelControl21.Appearance.ForeColor = ((System.Drawing.Color)(resources.GetObject("labelControl21.Appearance.ForeColor")));
			this.labelControl21.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
			resources.ApplyResources(this.labelControl21, "labelControl21");
			this.labelControl21.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
			this.labelControl21.Name = "labelControl21";
			// 
			// labelControl22
			// 
			this.labelControl22.Appearance.BackColor = ((System.Drawing.Color)(resources.GetObject("labelControl22.Appearance.BackColor")));
			this.labelControl22.Appearance.ForeColor = ((System.Drawing.Color)(resources.GetObject("labelControl22.Appearance.ForeColor")));
			this.labelControl22.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
			resources.ApplyResources(this.labelControl22, "labelControl22");
			this.labelControl22.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
			this.labelControl22.Name = "labelControl22";
			// 
			// labelControl23
			// 
			this.labelControl23.Appearance.BackColor = ((System.Drawing.Color)(resources.GetObject("labelControl23.Appearance.BackColor")));
			this.labelControl23.Appearance.ForeColor = ((System.Drawing.Color)(resources.GetObject("labelControl23.Appearance.ForeColor")));
			this.labelControl23.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
			resources.ApplyResources(this.labelControl23, "labelControl23");
			this.labelControl23.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
			this.labelControl23.Name = "labelControl23";
			// 
			// editInterceptL
			// 
			resources.ApplyResources(this.editInterceptL, "editInterceptL");
			this.editInterceptL.Name = "editInterceptL";
			// 
			// editHorizon12
			// 
			resources.ApplyResources(this.editHorizon12, "editHorizon12");
			this.editHorizon12.Name = "editHorizon12";
			// 
			// labelControl24
			// 
			this.labelControl24.Appearance.BackColor = ((System.Drawing.Color)(resources.GetObject("labelControl24.Appearance.BackColor")));
			this.labelControl24.Appearance.ForeColor = ((System.Drawing.Color)(resources.GetObject("labelControl24.Appearance.ForeColor")));
			this.labelControl24.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
			resources.ApplyResources(this.labelControl24, "labelControl24");
			this.labelControl24.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
			this.labelControl24.Name = "labelControl24";
			// 
			// editHorizon11
			// 
			resources.ApplyResources(this.editHorizon11, "editHorizon11");
			this.editHorizon11.Name = "editHorizon11";
			// 
			// editInterceptK
			// 
			resources.ApplyResources(this.editInterceptK, "editInterceptK");
			this.editInterceptK.Name = "editInterceptK";
			// 
			// panel6
			// 
			this.panel6.BackColor = System.Drawing.Color.Gray;
			this.panel6.Controls.Add(this.labelControl22);
			resources.ApplyResources(this.panel6, "panel6");
			this.panel6.Name = "panel6";
			// 
			// labelControl25
			// 
			this.labelControl25.Appearance.BackColor = ((System.Drawing.Color)(resources.GetObject("labelControl25.Appearance.BackColor")));
			this.labelControl25.Appearance.ForeColor = ((System.Drawing.Color)(resources.GetObject("labelControl25.Appearance.ForeColor")));
			this.labelControl25.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
			resources.ApplyResources(this.labelControl25, "labelControl25");
			this.labelControl25.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
			this.labelControl25.Name = "labelControl25";
			// 
			// editHorizon13
			// 
			resources.ApplyResources(this.editHorizon13, "editHorizon13");
			this.editHorizon13.Name = "editHorizon13";
			// 
			// ucStrataPrefs
			// 
			this.Appearance.BackColor = ((System.Drawing.Color)(resources.GetObject("ucStrataPrefs.Appearance.BackColor")));
			this.Appearance.Options.UseBackColor = true;
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.editHorizon12);
			this.Controls.Add(this.editHorizon10);
			this.Controls.Add(this.editHorizon8);
			this.Controls.Add(this.editHorizon6);
			this.Controls.Add(this.editHorizon4);
			this.Controls.Add(this.editHorizon2);
			this.Controls.Add(this.labelControl25);
			this.Controls.Add(this.editHorizon13);
			this.Controls.Add(this.labelControl21);
			this.Controls.Add(this.labelControl23);
			this.Controls.Add(this.editInterceptL);
			this.Controls.Add(this.labelControl24);
			this.Controls.Add(this.editHorizon11);
			this.Controls.Add(this.editInterceptK);
			this.Controls.Add(this.panel6);
			this.Controls.Add(this.labelControl17);
			this.Controls.Add(this.labelControl19);
			this.Controls.Add(this.editInterceptJ);
			this.Controls.Add(this.labelControl20);
			this.Controls.Add(this.editHorizon9);
			this.Controls.Add(this.editInterceptI);
			this.Controls.Add(this.panel5);
			this.Controls.Add(this.labelControl13);
			this.Controls.Add(this.labelControl15);
			this.Controls.Add(this.editInterceptH);
			this.Controls.Add(this.labelControl16);
			this.Controls.Add(this.editHorizon7);
			this.Controls.Add(this.editInterceptG);
			this.Controls.Add(this.panel4);
			this.Controls.Add(this.labelControl9);
			this.Controls.Add(this.labelControl11);
			this.Controls.Add(this.editInterceptF);
			this.Controls.Add(this.labelControl12);
			this.Controls.Add(this.editHorizon5);
			this.Controls.Add(this.editInterceptE);
			this.Controls.Add(this.panel3);
			this.Controls.Add(this.labelControl5);
			this.Controls.Add(this.labelControl7);
			this.Controls.Add(this.editInterceptD);
			this.Controls.Add(this.labelControl8);
			this.Controls.Add(this.editHorizon3);
			this.Controls.Add(this.editInterceptC);
			this.Controls.Add(this.panel2);
			this.Controls.Add(this.labelControl4);
			this.Controls.Add(this.labelControl3);
			this.Controls.Add(this.editInterceptB);
			this.Controls.Add(this.labelControl1);
			this.Controls.Add(this.editHorizon1);
			this.Controls.Add(this.editInterceptA);
			this.Controls.Add(this.labelHeading);
			this.Controls.Add(this.panel1);
			this.Name = "ucStrataPrefs";
			this.Load += new System.EventHandler(this.ucStrataPrefs_Load);
			((System.ComponentModel.ISupportInitialize)(this.editHorizon2.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.editInterceptA.Properties)).EndInit();
			this.panel1.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.editHorizon1.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.editInterceptB.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.editInterceptD.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.editHorizon4.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.editHorizon3.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.editInterceptC.Properties)).EndInit();
			this.panel2.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.editInterceptF.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.editHorizon6.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.editHorizon5.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.editInterceptE.Properties)).EndInit();
			this.panel3.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.editInterceptH.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.editHorizon8.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.editHorizon7.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.editInterceptG.Properties)).EndInit();
			this.panel4.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.editInterceptJ.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.editHorizon10.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.editHorizon9.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.editInterceptI.Properties)).EndInit();
			this.panel5.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.editInterceptL.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.editHorizon12.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.editHorizon11.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.editInterceptK.Properties)).EndInit();
			this.panel6.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.editHorizon13.Properties)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion
	}
}
