/*
 * A modal dialog lets a user enter made-up hole parameters in spin editors, runs a set of loading
 * rules on them, and draws the resulting charge in a loading chart. The form is its own hole data
 * source: each interface property reads its editor when called and converts the display value with
 * UnitsMgr.ConvertExternal, so the rules and the chart always see live values. Execute builds the
 * form, stores the rules and preferred values, and shows it modally. On Shown, editor values are
 * registered for persistence, preferred values override remembered ones, feature flags hide and
 * reset fields, and then the setup guard clears. After that, each editor change reruns
 * DataUpdated, which refills the held HoleLoading, reapplies the rules and redraws the chart.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using Calnoza.WinForms;
using QuateLio;
using Galmevo.WinForms;
using Galmevo.CommonDesign.Controls;

namespace Galmevo.CommonDesign.Forms
{
	/// <summary>
	/// The form implements the hole-data interfaces itself, so DataUpdated can pass `this` both to
	/// ApplyRules and to the chart's Loading property instead of building a separate data object.
	/// </summary>
	public class frmTestRulesDlg : XtraForm, ILoadingRulesHoleData, IBlastHoleData, IHoleLoading, Calnoza.WinForms.IFormTranslationCheck
	{
		/// <summary>
		/// Remembers editor values and the form placement between sessions; they are written back
		/// only when the form closes.
		/// </summary>
		private Calnoza.WinForms.UserInterfacePrefsMgr _UIPrefs;
		/// <summary>
		/// Created in the constructor and reused for every recalculation; Loading and ActualLoading
		/// both return this same instance.
		/// </summary>
		private HoleLoading _Loading;
		/// <summary>
		/// Assigned only by Execute; when it is null, the Shown handler skips all setup, so _Setup
		/// stays true and no rules are ever applied.
		/// </summary>
		private OldHoleLoadingRules _Rules;
        /// <summary>
        /// Preferred values arrive in internal units and are converted for display in the Shown
        /// handler; zero or a negative value leaves the remembered editor value in place.
        /// </summary>
        private double _PreferedDiameter;
        private double _PreferedLength;
        private double _PreferedGrade;

		private System.ComponentModel.IContainer components;
		private DevExpress.XtraEditors.GroupControl groupControl1;
		private DevExpress.XtraEditors.SpinEdit editDiameter;
		private DevExpress.XtraEditors.LabelControl labelControl21;
		private DevExpress.XtraEditors.SpinEdit editLength;
		private DevExpress.XtraEditors.LabelControl labelControl20;
		private DevExpress.XtraEditors.SpinEdit editInterceptF;
		private DevExpress.XtraEditors.LabelControl labelControl19;
		private DevExpress.XtraEditors.SpinEdit editInterceptE;
		private DevExpress.XtraEditors.LabelControl labelControl18;
		private DevExpress.XtraEditors.SpinEdit editInterceptD;
		private DevExpress.XtraEditors.LabelControl labelControl17;
		private DevExpress.XtraEditors.SpinEdit editInterceptC;
		private DevExpress.XtraEditors.LabelControl labelControl16;
		private DevExpress.XtraEditors.SpinEdit editInterceptB;
		private DevExpress.XtraEditors.LabelControl labelControl15;
		private DevExpress.XtraEditors.SpinEdit editInterceptA;
		private DevExpress.XtraEditors.LabelControl labelControl14;
		private DevExpress.XtraEditors.SpinEdit editGrade;
		private DevExpress.XtraEditors.LabelControl labelControl13;
		private DevExpress.XtraEditors.SpinEdit editRevRow;
		private DevExpress.XtraEditors.LabelControl labelControl12;
		private DevExpress.XtraEditors.SpinEdit editRow;
		private DevExpress.XtraEditors.LabelControl labelControl11;
		private DevExpress.XtraEditors.SpinEdit editHoleType;
		private DevExpress.XtraEditors.LabelControl labelControl10;
		private DevExpress.XtraEditors.SpinEdit editMaterialType;
		private DevExpress.XtraEditors.LabelControl labelControl9;
		private DevExpress.XtraEditors.SpinEdit editWetSides;
		private DevExpress.XtraEditors.LabelControl labelControl8;
		private DevExpress.XtraEditors.SpinEdit editWater;
		private DevExpress.XtraEditors.LabelControl labelControl7;
		private DevExpress.XtraEditors.SpinEdit editArea;
		private DevExpress.XtraEditors.LabelControl labelControl6;
		private DevExpress.XtraEditors.SpinEdit editBackfill;
		private DevExpress.XtraEditors.LabelControl labelControl5;
		private DevExpress.XtraEditors.SpinEdit editSpacing;
		private DevExpress.XtraEditors.LabelControl labelControl4;
		private DevExpress.XtraEditors.SpinEdit editBurden;
		private DevExpress.XtraEditors.LabelControl labelControl3;
		private DevExpress.XtraEditors.SpinEdit editAngle;
		private DevExpress.XtraEditors.LabelControl labelControl2;
		private Galmevo.CommonDesign.Controls.LoadingChart loadingChart1;
		private DevExpress.XtraEditors.SimpleButton btnOK;
		private DevExpress.XtraEditors.LabelControl labRuleName;
		private DevExpress.XtraEditors.SpinEdit editInterceptJ;
		private DevExpress.XtraEditors.LabelControl labelControl24;
		private DevExpress.XtraEditors.SpinEdit editInterceptI;
		private DevExpress.XtraEditors.LabelControl labelControl23;
		private DevExpress.XtraEditors.SpinEdit editInterceptH;
		private DevExpress.XtraEditors.LabelControl labelControl22;
		private DevExpress.XtraEditors.SpinEdit editInterceptG;
		private DevExpress.XtraEditors.LabelControl labelControl1;
		private DevExpress.XtraEditors.SpinEdit editTemperature;
		private DevExpress.XtraEditors.LabelControl labelControl25;
		private DevExpress.XtraEditors.SpinEdit editLoadingFactor;
		private DevExpress.XtraEditors.LabelControl labelControl26;
		private DevExpress.XtraEditors.SpinEdit editInterceptL;
		private DevExpress.XtraEditors.LabelControl labelControl28;
		private DevExpress.XtraEditors.SpinEdit editInterceptK;
		private DevExpress.XtraEditors.LabelControl labelControl27;
		private DevExpress.XtraEditors.SpinEdit editAvProfile;
		private DevExpress.XtraEditors.LabelControl labelControl31;
		private DevExpress.XtraEditors.SpinEdit editMinProfile;
		private DevExpress.XtraEditors.LabelControl labelControl30;
		private DevExpress.XtraEditors.SpinEdit editMaxProfile;
		private DevExpress.XtraEditors.LabelControl labelControl29;
		private DevExpress.XtraEditors.SpinEdit editSpecificEnergy;
		private DevExpress.XtraEditors.LabelControl labelControl32;
		private DevExpress.XtraEditors.CheckEdit checkIsWet;

		/// <summary>
		/// Shows the dialog modally and disposes it when it closes; nothing the user entered is
		/// returned to the caller, so the dialog only previews how the rules load a hole.
		/// </summary>
		public static void Execute( IWin32Window owner, OldHoleLoadingRules rules, double preferedDia, double preferedLength, double preferedGrade)
		{
			using( frmTestRulesDlg frm = new frmTestRulesDlg() )
			{
				frm._Rules = rules;
                frm._PreferedDiameter = preferedDia;
                frm._PreferedLength = preferedLength;
                frm._PreferedGrade = preferedGrade;
                frm.ShowDialog( owner );
			}
		}

		#region ILoadingRulesHoelData Members
		/// <summary>
		/// Each value property reads its editor on every call and converts from display units to
		/// internal units, so the results always match what is on screen.
		/// </summary>
		public double Length
		{
			get { return UnitsMgr.ConvertExternal( Convert.ToDouble( editLength.Value ), UnitType.HoleLength ); }
		}

		public double Diameter
		{
            get { return UnitsMgr.ConvertExternal(Convert.ToDouble(editDiameter.Value), UnitType.HoleDiameter); }
		}

		public double Angle
		{
			get { return UnitsMgr.ConvertExternal( Convert.ToDouble( editAngle.Value ), UnitType.Angle ); }
		}

		public double Burden
		{
			get { return UnitsMgr.ConvertExternal( Convert.ToDouble( editBurden.Value ), UnitType.BurdenSpacing ); }
		}

		public double Spacing
		{
			get { return UnitsMgr.ConvertExternal( Convert.ToDouble( editSpacing.Value ), UnitType.BurdenSpacing ); }
		}

		public double HoleArea
		{
            get { return UnitsMgr.ConvertExternal(Convert.ToDouble(editArea.Value), UnitType.Area); 
			}
		}

		public double Grade
		{
			get { return UnitsMgr.ConvertExternal( Convert.ToDouble( editGrade.Value ), UnitType.HoleLength ); }
		}

		public double AmtWater
		{
			get { return UnitsMgr.ConvertExternal( Convert.ToDouble( editWater.Value ), UnitType.HoleLength ); }
		}

		public double WetSides
		{
			get { return UnitsMgr.ConvertExternal( Convert.ToDouble( editWetSides.Value ), UnitType.HoleLength ); }
		}

		public double Backfill
		{
			get { return UnitsMgr.ConvertExternal( Convert.ToDouble( editBackfill.Value ), UnitType.HoleLength ); }
		}

		public double LoadingFactor
		{
			get { return UnitsMgr.ConvertExternal( Convert.ToDouble( editLoadingFactor.Value ), UnitType.HoleLength ); }
		}

		/// <summary>
		/// Row numbers are passed through as integers without unit conversion; their editors are
		/// limited to 1 to 99.
		/// </summary>
		public int RowNum
		{
			get { return Convert.ToInt32( editRow.Value ); }
		}

		public int RevRowNum
		{
			get { return Convert.ToInt32( editRevRow.Value ); }
		}

		/// <summary>
		/// The editor shows a 1-based number in the range 1 to 8, and the property returns it
		/// 0-based, so an editor value of 1 gives hole type 0 and 8 gives 7.
		/// </summary>
		public int HoleType
		{
            get { return Convert.ToInt32(editHoleType.Value) - 1; }
		}

		/// <summary>
		/// Same 1-based to 0-based shift as HoleType: editor value 1 gives material type 0.
		/// </summary>
		public int MaterialType
		{
			get { return Convert.ToInt32( editMaterialType.Value ) - 1; }
		}

		public double Temperature
		{
			get { return UnitsMgr.ConvertExternal( Convert.ToDouble( editTemperature.Value ), UnitType.Temperature ); }
		}

		/// <summary>
		/// The editor allows null input, so clearing it makes this property return null instead of
		/// a converted number; any other value is converted with the Hardness unit type.
		/// </summary>
		public double? SpecificEnergy
		{
			get
			{
				if( editSpecificEnergy.EditValue != null )
				{
					return UnitsMgr.ConvertExternal( Convert.ToDouble( editSpecificEnergy.Value ), UnitType.Hardness );
				}
				return null;
			}
		}

		public bool IsWet
		{
			get { return checkIsWet.Checked; }
		}

		/// <summary>
		/// The depth argument is ignored; the area is always burden times spacing, so a burden of 3
		/// and a spacing of 4 give 12 at any depth.
		/// </summary>
		public double HorizonArea(double d)
		{
			return Burden * Spacing;
		}

		/// <summary>
		/// A test hole is always reported as designed, never as loaded or actual.
		/// </summary>
		public HoleStateType HoleState
		{
			get { return HoleStateType.Designed; }
		}

        /// <summary>
        /// Counts decks from the end of the list: with 3 decks, ideck 0 returns Decks[2] and ideck
        /// 2 returns Decks[0]. An index outside 0 to Count - 1 returns -1.
        /// </summary>
        public double GetDeckLength(int ideck)
        {
            if (ideck > -1 && ideck < _Loading.Decks.Count)
            {
                return _Loading.Decks[_Loading.Decks.Count - ideck - 1].Length;
            }
            return -1;
        }

        /// <summary>
        /// Unlike GetDeckLength, this indexes decks from the start and checks against NumDecks; an
        /// out-of-range index returns 0 rather than -1.
        /// </summary>
        public double UngassedDeckLength(int iDeck)
        {
            if (iDeck < 0 || iDeck > _Loading.NumDecks - 1)
            {
                return 0;
            }

            return _Loading.Decks[iDeck].UngassedLength;
        }

		/// <summary>
		/// Returns the running total of the first n intercept editors, so each editor holds a
		/// thickness added to the ones before it. With A = 2 and B = 3, intercept 1 is 2 and
		/// intercept 2 is 5. Any argument not in 1 to 11, including 0, negatives and 12 or more,
		/// takes the default branch and sums all twelve editors. Only editor A has a negative
		/// minimum (-1000); the others have no minimum set here.
		/// </summary>
		public double GetIntercept( int intercept ) 
		{
			switch( intercept )
			{
				case 1:	return UnitsMgr.ConvertExternal( Convert.ToDouble( editInterceptA.Value ), UnitType.BurdenSpacing );
				case 2: return ( UnitsMgr.ConvertExternal( Convert.ToDouble( editInterceptA.Value ), UnitType.BurdenSpacing ) +
						 UnitsMgr.ConvertExternal( Convert.ToDouble( editInterceptB.Value ), UnitType.BurdenSpacing ) );
				case 3: return ( UnitsMgr.ConvertExternal( Convert.ToDouble( editInterceptA.Value ), UnitType.BurdenSpacing ) +
						 UnitsMgr.ConvertExternal( Convert.ToDouble( editInterceptB.Value ), UnitType.BurdenSpacing ) +
						 UnitsMgr.ConvertExternal( Convert.ToDouble( editInterceptC.Value ), UnitType.BurdenSpacing ) );
				case 4: return ( UnitsMgr.ConvertExternal( Convert.ToDouble( editInterceptA.Value ), UnitType.BurdenSpacing ) +
						 UnitsMgr.ConvertExternal( Convert.ToDouble( editInterceptB.Value ), UnitType.BurdenSpacing ) +
						 UnitsMgr.ConvertExternal( Convert.ToDouble( editInterceptC.Value ), UnitType.BurdenSpacing ) + 
						 UnitsMgr.ConvertExternal( Convert.ToDouble( editInterceptD.Value ), UnitType.BurdenSpacing ) );
				case 5: return ( UnitsMgr.ConvertExternal( Convert.ToDouble( editInterceptA.Value ), UnitType.BurdenSpacing ) +
						 UnitsMgr.ConvertExternal( Convert.ToDouble( editInterceptB.Value ), UnitType.BurdenSpacing ) +
						 UnitsMgr.ConvertExternal( Convert.ToDouble( editInterceptC.Value ), UnitType.BurdenSpacing ) + 
						 UnitsMgr.ConvertExternal( Convert.ToDouble( editInterceptD.Value ), UnitType.BurdenSpacing ) +
						 UnitsMgr.ConvertExternal( Convert.ToDouble( editInterceptE.Value ), UnitType.BurdenSpacing ) );
				case 6: return ( UnitsMgr.ConvertExternal( Convert.ToDouble( editInterceptA.Value ), UnitType.BurdenSpacing ) +
						 UnitsMgr.ConvertExternal( Convert.ToDouble( editInterceptB.Value ), UnitType.BurdenSpacing ) +
						 UnitsMgr.ConvertExternal( Convert.ToDouble( editInterceptC.Value ), UnitType.BurdenSpacing ) + 
						 UnitsMgr.ConvertExternal( Convert.ToDouble( editInterceptD.Value ), UnitType.BurdenSpacing ) +
						 UnitsMgr.ConvertExternal( Convert.ToDouble( editInterceptE.Value ), UnitType.BurdenSpacing ) +
						 UnitsMgr.ConvertExternal( Convert.ToDouble( editInterceptF.Value ), UnitType.BurdenSpacing ) );
				case 7: return ( UnitsMgr.ConvertExternal( Convert.ToDouble( editInterceptA.Value ), UnitType.BurdenSpacing ) +
						 UnitsMgr.ConvertExternal( Convert.ToDouble( editInterceptB.Value ), UnitType.BurdenSpacing ) +
						 UnitsMgr.ConvertExternal( Convert.ToDouble( editInterceptC.Value ), UnitType.BurdenSpacing ) + 
						 UnitsMgr.ConvertExternal( Convert.ToDouble( editInterceptD.Value ), UnitType.BurdenSpacing ) +
						 UnitsMgr.ConvertExternal( Convert.ToDouble( editInterceptE.Value ), UnitType.BurdenSpacing ) +
						 UnitsMgr.ConvertExternal( Convert.ToDouble( editInterceptF.Value ), UnitType.BurdenSpacing ) +
						 UnitsMgr.ConvertExternal( Convert.ToDouble( editInterceptG.Value ), UnitType.BurdenSpacing ) );
				case 8: return ( UnitsMgr.ConvertExternal( Convert.ToDouble( editInterceptA.Value ), UnitType.BurdenSpacing ) +
						 UnitsMgr.ConvertExternal( Convert.ToDouble( editInterceptB.Value ), UnitType.BurdenSpacing ) +
						 UnitsMgr.ConvertExternal( Convert.ToDouble( editInterceptC.Value ), UnitType.BurdenSpacing ) + 
						 UnitsMgr.ConvertExternal( Convert.ToDouble( editInterceptD.Value ), UnitType.BurdenSpacing ) +
						 UnitsMgr.ConvertExternal( Convert.ToDouble( editInterceptE.Value ), UnitType.BurdenSpacing ) +
						 UnitsMgr.ConvertExternal( Convert.ToDouble( editInterceptF.Value ), UnitType.BurdenSpacing ) +
						 UnitsMgr.ConvertExternal( Convert.ToDouble( editInterceptG.Value ), UnitType.BurdenSpacing ) +
						 UnitsMgr.ConvertExternal( Convert.ToDouble( editInterceptH.Value ), UnitType.BurdenSpacing ) );
				case 9:	return ( UnitsMgr.ConvertExternal( Convert.ToDouble( editInterceptA.Value ), UnitType.BurdenSpacing ) +
						 UnitsMgr.ConvertExternal( Convert.ToDouble( editInterceptB.Value ), UnitType.BurdenSpacing ) +
						 UnitsMgr.ConvertExternal( Convert.ToDouble( editInterceptC.Value ), UnitType.BurdenSpacing ) + 
						 UnitsMgr.ConvertExternal( Convert.ToDouble( editInterceptD.Value ), UnitType.BurdenSpacing ) +
						 UnitsMgr.ConvertExternal( Convert.ToDouble( editInterceptE.Value ), UnitType.BurdenSpacing ) +
						 UnitsMgr.ConvertExternal( Convert.ToDouble( editInterceptF.Value ), UnitType.BurdenSpacing ) +
						 UnitsMgr.ConvertExternal( Convert.ToDouble( editInterceptG.Value ), UnitType.BurdenSpacing ) +
						 UnitsMgr.ConvertExternal( Convert.ToDouble( editInterceptH.Value ), UnitType.BurdenSpacing ) +
						 UnitsMgr.ConvertExternal( Convert.ToDouble( editInterceptI.Value ), UnitType.BurdenSpacing ) );
				case 10: return ( UnitsMgr.ConvertExternal( Convert.ToDouble( editInterceptA.Value ), UnitType.BurdenSpacing ) +
						 UnitsMgr.ConvertExternal( Convert.ToDouble( editInterceptB.Value ), UnitType.BurdenSpacing ) +
						 UnitsMgr.ConvertExternal( Convert.ToDouble( editInterceptC.Value ), UnitType.BurdenSpacing ) + 
						 UnitsMgr.ConvertExternal( Convert.ToDouble( editInterceptD.Value ), UnitType.BurdenSpacing ) +
						 UnitsMgr.ConvertExternal( Convert.ToDouble( editInterceptE.Value ), UnitType.BurdenSpacing ) +
						 UnitsMgr.ConvertExternal( Convert.ToDouble( editInterceptF.Value ), UnitType.BurdenSpacing ) +
						 UnitsMgr.ConvertExternal( Convert.ToDouble( editInterceptG.Value ), UnitType.BurdenSpacing ) +
						 UnitsMgr.ConvertExternal( Convert.ToDouble( editInterceptH.Value ), UnitType.BurdenSpacing ) +
						 UnitsMgr.ConvertExternal( Convert.ToDouble( editInterceptI.Value ), UnitType.BurdenSpacing ) +
						 UnitsMgr.ConvertExternal( Convert.ToDouble( editInterceptJ.Value ), UnitType.BurdenSpacing ) );
				case 11:	return ( UnitsMgr.ConvertExternal( Convert.ToDouble( editInterceptA.Value ), UnitType.BurdenSpacing ) +
						 UnitsMgr.ConvertExternal( Convert.ToDouble( editInterceptB.Value ), UnitType.BurdenSpacing ) +
						 UnitsMgr.ConvertExternal( Convert.ToDouble( editInterceptC.Value ), UnitType.BurdenSpacing ) + 
						 UnitsMgr.ConvertExternal( Convert.ToDouble( editInterceptD.Value ), UnitType.BurdenSpacing ) +
						 UnitsMgr.ConvertExternal( Convert.ToDouble( editInterceptE.Value ), UnitType.BurdenSpacing ) +
						 UnitsMgr.ConvertExternal( Convert.ToDouble( editInterceptF.Value ), UnitType.BurdenSpacing ) +
						 UnitsMgr.ConvertExternal( Convert.ToDouble( editInterceptG.Value ), UnitType.BurdenSpacing ) +
						 UnitsMgr.ConvertExternal( Convert.ToDouble( editInterceptH.Value ), UnitType.BurdenSpacing ) +
						 UnitsMgr.ConvertExternal( Convert.ToDouble( editInterceptI.Value ), UnitType.BurdenSpacing ) +
						 UnitsMgr.ConvertExternal( Convert.ToDouble( editInterceptJ.Value ), UnitType.BurdenSpacing ) +
						 UnitsMgr.ConvertExternal( Convert.ToDouble( editInterceptK.Value ), UnitType.BurdenSpacing ) );
				default: return ( UnitsMgr.ConvertExternal( Convert.ToDouble( editInterceptA.Value ), UnitType.BurdenSpacing ) +
						 UnitsMgr.ConvertExternal( Convert.ToDouble( editInterceptB.Value ), UnitType.BurdenSpacing ) +
						 UnitsMgr.ConvertExternal( Convert.ToDouble( editInterceptC.Value ), UnitType.BurdenSpacing ) + 
						 UnitsMgr.ConvertExternal( Convert.ToDouble( editInterceptD.Value ), UnitType.BurdenSpacing ) +
						 UnitsMgr.ConvertExternal( Convert.ToDouble( editInterceptE.Value ), UnitType.BurdenSpacing ) +
						 UnitsMgr.ConvertExternal( Convert.ToDouble( editInterceptF.Value ), UnitType.BurdenSpacing ) +
						 UnitsMgr.ConvertExternal( Convert.ToDouble( editInterceptG.Value ), UnitType.BurdenSpacing ) +
						 UnitsMgr.ConvertExternal( Convert.ToDouble( editInterceptH.Value ), UnitType.BurdenSpacing ) +
						 UnitsMgr.ConvertExternal( Convert.ToDouble( editInterceptI.Value ), UnitType.BurdenSpacing ) +
						 UnitsMgr.ConvertExternal( Convert.ToDouble( editInterceptJ.Value ), UnitType.BurdenSpacing ) +
						 UnitsMgr.ConvertExternal( Convert.ToDouble( editInterceptK.Value ), UnitType.BurdenSpacing ) +
						 UnitsMgr.ConvertExternal( Convert.ToDouble( editInterceptL.Value ), UnitType.BurdenSpacing ) );
			}
		}

		/// <summary>
		/// Scans the cumulative intercepts in order and returns the 1-based number of the first one
		/// that is zero or more. With A = -2 and B = 3, intercept 1 is -2 and intercept 2 is 1, so
		/// the result is 2. It returns -1 when none is found within MAX_INTERCEPTS; numbers above
		/// 11 all give the full twelve-editor sum.
		/// </summary>
		public int GetFirstInterceptBelowCollar() 
		{
			for( int i = 0; i < CDDefinitions.MAX_INTERCEPTS; ++i )
			{
				if( GetIntercept( i + 1 ) >= 0 )
				{
					return i + 1;
				}
			}

			return -1;
		}

		/// <summary>
		/// The test hole has no depth profile: ProfileAvailable is false and GetProfile returns -1
		/// for any depth.
		/// </summary>
		public bool ProfileAvailable
		{
			get { return false; }
		}

		public double GetProfile( double depth )
		{
			return -1;
		}
				/// <summary>
				/// The test hole never has actual charging or loading records, whatever the
				/// createdBy filter is.
				/// </summary>
				public bool HasActualChargingData( string createdBy=null )
		{
			return false;
		}
		
		public bool HasActualLoadingData( string createdBy=null )
		{
			return false;
		}

		/// <summary>
		/// No uncharged collar is defined, so rules that read this value see null.
		/// </summary>
		public double? UnchargedCollar
		{
			get { return null; }
		}
		#endregion

		#region IHoleData Members
		/// <summary>
		/// Profile statistics come directly from the three profile editors, each converted with the
		/// BurdenSpacing unit type, instead of being computed from profile data.
		/// </summary>
		public void GetProfileStats( out double max, out double min, out double average )
		{
            max = UnitsMgr.ConvertExternal(Convert.ToDouble(editMaxProfile.Value), UnitType.BurdenSpacing);
            min = UnitsMgr.ConvertExternal(Convert.ToDouble(editMinProfile.Value), UnitType.BurdenSpacing);
            average = UnitsMgr.ConvertExternal(Convert.ToDouble(editAvProfile.Value), UnitType.BurdenSpacing);
		}

        /// <summary>
        /// Product swapping has no effect on the test hole.
        /// </summary>
        public void SwapProducts(string fromRID, string toRID)
        {
        }
        #endregion

		/// <summary>
		/// InitializeComponent runs first, so the editors exist before the prefs manager is given
		/// the form. Editor change events raised during designer setup reach DataUpdated while
		/// _Setup is still true, so they do nothing even though _Rules is not yet set.
		/// </summary>
		public frmTestRulesDlg()
		{
			InitializeComponent();

			_Loading = new HoleLoading();

			_UIPrefs = new Calnoza.WinForms.UserInterfacePrefsMgr( this );
		}

		protected override void Dispose( bool disposing )
		{
			if( disposing && components != null )
			{
				components.Dispose();
			}
			base.Dispose( disposing );
		}

		/// <summary>
		/// Starts true and blocks DataUpdated until the Shown handler finishes. Without it, each
		/// restored or reset editor value would trigger a rules run, many of them on
		/// half-initialised values.
		/// </summary>
		private bool _Setup = true;
		/// <summary>
		/// Shared handler for every editor's change event. The loading is emptied first so the
		/// rules start from a blank hole each time, and only length, diameter, grade and loading
		/// factor are copied in; the rules read every other input back from this form through the
		/// interfaces.
		/// </summary>
		private void DataUpdated(object sender, System.EventArgs e)
		{
			if( !_Setup )
			{
				_Loading.EmptyHole();

				_Loading.Length = Length;
				_Loading.Diameter= Diameter;
				_Loading.Grade = Grade;
				_Loading.LoadingFactor = LoadingFactor;

				_Rules.ApplyRules( _Loading, this );
				// The chart takes the form itself as its data source and reads the loading through
				// the Loading property.
				loadingChart1.Loading = this;
				loadingChart1.Refresh();
				// Shows the template name that ApplyRules left on the loading, so the user can see
				// which rule matched the current inputs.
				labRuleName.Text = _Loading.TemplateName;
			}
		}

		#region ILoadingRulesHoelData Members
		/// <summary>
		/// Fixed identity values for the test hole: an empty ID, bearing 0 and collar RL 100.
		/// </summary>
		public string HoleID { get { return ""; } }
		public double Bearing { get { return 0; } }
		public double CollarRL { get { return 100; } }

		/// <summary>
		/// Always reports the full intercept count, even when some intercept editors are hidden;
		/// hidden ones are zeroed in Shown, so they add nothing to the cumulative sums.
		/// </summary>
		public int NumIntercepts 
		{
			get { return CDDefinitions.MAX_INTERCEPTS; }
		}

		/// <summary>
		/// No profile series exist for the test hole, so an empty list and zero limits are returned
		/// for every profile type.
		/// </summary>
		public void GetProfileData( ProfileDataType aType, out List<XYPoint> series, out double minLimit, out double maxLimit )
		{
			series = new List<XYPoint>();
			minLimit = 0;
			maxLimit = 0;
		}

		/// <summary>
		/// The test hole has no design data, so callers get null.
		/// </summary>
		public HoleDesignData GetDesignData()
		{
			return null;
		}

		/// <summary>
		/// The setter replaces the held loading; the next DataUpdated empties and refills the
		/// replacement rather than the original object.
		/// </summary>
		public HoleLoading Loading
		{
			get { return _Loading; }
			set { _Loading = value; }
		}

        /// <summary>
        /// Returns the same object as Loading, so designed and actual loading are identical in this
        /// dialog.
        /// </summary>
        public HoleLoading ActualLoading
        {
            get { return _Loading; }
        }
		#endregion

		/// <summary>
		/// Saves the remembered editor values, including any changes made in this session, for the
		/// next time the dialog opens.
		/// </summary>
		private void frmTestRulesDlg_FormClosing(object sender, System.Windows.Forms.FormClosingEventArgs e)
		{
			_UIPrefs.Save();
		}

		/// <summary>
		/// Analytics tracking runs even when no rules were supplied; all later setup depends on
		/// _Rules being set.
		/// </summary>
		private void frmTestRulesDlg_Shown(object sender, System.EventArgs e)
		{
            SHOTPlus.Services.AnalyticsService.Instance.TrackFormView(this);

			if (_Rules != null)
			{
				_UIPrefs.RememberForm( Calnoza.WinForms.UserInterfacePrefsMgr.FIXED_SIZE );

				// RememberProperty is called before the preferred value is applied, so a positive
				// preferred length replaces the remembered one; otherwise the remembered value
				// stays.
				_UIPrefs.RememberProperty( this.editLength, "Value" );
				if( _PreferedLength > 0 )
				{
					editLength.Value = Convert.ToDecimal( UnitsMgr.Convert( _PreferedLength, UnitType.BurdenSpacing ) );
				}
				
                _UIPrefs.RememberProperty( this.editWater, "Value" );
				_UIPrefs.RememberProperty( this.editDiameter, "Value" );
				if( _PreferedDiameter > 0 )
				{
					editDiameter.Value = Convert.ToDecimal( UnitsMgr.Convert( _PreferedDiameter, UnitType.HoleDiameter ) );
				}
				
                _UIPrefs.RememberProperty( this.editAngle, "Value" );
				_UIPrefs.RememberProperty( this.editBurden, "Value" );
				
                _UIPrefs.RememberProperty( this.editMaxProfile, "Value" );
				_UIPrefs.RememberProperty( this.editMinProfile, "Value" );
				_UIPrefs.RememberProperty( this.editAvProfile, "Value" );
				_UIPrefs.RememberProperty( this.editSpacing, "Value" );
				_UIPrefs.RememberProperty( this.editGrade, "Value" );
				if( _PreferedGrade > 0 )
				{
					editGrade.Value = Convert.ToDecimal( UnitsMgr.Convert( _PreferedGrade, UnitType.BurdenSpacing ) );
				}

				_UIPrefs.RememberProperty( this.editBackfill, "Value" );
				_UIPrefs.RememberProperty( this.editArea, "Value" );
				_UIPrefs.RememberProperty( this.editWetSides, "Value" );
				_UIPrefs.RememberProperty( this.editInterceptA, "Value" );
				_UIPrefs.RememberProperty( this.editInterceptB, "Value" );
				_UIPrefs.RememberProperty( this.editInterceptC, "Value" );
				_UIPrefs.RememberProperty( this.editInterceptD, "Value" );
				_UIPrefs.RememberProperty( this.editInterceptE, "Value" );
				_UIPrefs.RememberProperty( this.editInterceptF, "Value" );
				_UIPrefs.RememberProperty( this.editInterceptG, "Value" );
				_UIPrefs.RememberProperty( this.editInterceptH, "Value" );
				_UIPrefs.RememberProperty( this.editInterceptI, "Value" );
				_UIPrefs.RememberProperty( this.editInterceptJ, "Value" );
				_UIPrefs.RememberProperty( this.editInterceptK, "Value" );
				_UIPrefs.RememberProperty( this.editInterceptL, "Value" );
				_UIPrefs.RememberProperty( this.editHoleType, "Value" );
				_UIPrefs.RememberProperty( this.editMaterialType, "Value" );
				_UIPrefs.RememberProperty( this.editRow, "Value" );
				_UIPrefs.RememberProperty( this.editRevRow, "Value" );
				_UIPrefs.RememberProperty( this.editTemperature, "Value" );
				_UIPrefs.RememberProperty( this.editSpecificEnergy, "Value" );
				_UIPrefs.RememberProperty( this.editLoadingFactor, "Value" );
				_UIPrefs.RememberProperty( this.checkIsWet, "Checked" );

				// Runs after all values are restored and preferred values applied, so it works on
				// the editors as they will first be seen.
				UIEditControlsMgr.SetUIEditors( this );

                // The chart takes its display options from the shared default values before the
                // first draw.
                this.loadingChart1.SetOptions(BlastContext.Context.SPDefaultValues.LoadingChartPrefs);

                // Without horizons, the horizon-related inputs are hidden and set to neutral
                // values: grade and intercept A become 1000, so every cumulative intercept is 1000
                // because B to L are 0. The loading factor becomes 1.0, and material type 1 maps
                // to 0. These assignments fire change events, but _Setup is still true, so no
                // rules run until the end.
                if (!SPFeatures.UseHorizons)
                {
                    editArea.Visible = false;
                    editBackfill.Visible = false; editBackfill.Value = 0;
                    editBurden.Visible = false; editBurden.Value = 0;
                    editGrade.Visible = false; editGrade.Value = 1000;
                    editInterceptA.Visible = false; editInterceptA.Value = 1000;
                    editInterceptB.Visible = false; editInterceptB.Value = 0;
                    editInterceptC.Visible = false; editInterceptC.Value = 0;
                    editInterceptD.Visible = false; editInterceptD.Value = 0;
                    editInterceptE.Visible = false; editInterceptE.Value = 0;
                    editInterceptF.Visible = false; editInterceptF.Value = 0;
                    editInterceptG.Visible = false; editInterceptG.Value = 0;
                    editInterceptH.Visible = false; editInterceptH.Value = 0;
                    editInterceptI.Visible = false; editInterceptI.Value = 0;
                    editInterceptJ.Visible = false; editInterceptJ.Value = 0;
                    editInterceptK.Visible = false; editInterceptK.Value = 0;
                    editInterceptL.Visible = false; editInterceptL.Value = 0;
                    editLoadingFactor.Visible = false; editLoadingFactor.Value = (decimal)1.0;
                    editMaterialType.Visible = false; editMaterialType.Value = 1;
                    editRevRow.Visible = false; editRevRow.Value = 0;
                    editRow.Visible = false; editRow.Value = 0;
                    editSpacing.Visible = false; editSpacing.Value = 0;
                    editTemperature.Visible = false; editTemperature.Value = 0;
                    editSpecificEnergy.Value = 0;
                    editWater.Value = 0; editWater.Visible = false;
                    editWetSides.Value = 0; editWetSides.Visible = false;
                    labelControl1.Visible = false;
                    labelControl3.Visible = false;
                    labelControl4.Visible = false;
                    labelControl5.Visible = false;
                    labelControl6.Visible = false;
                    labelControl7.Visible = false;
                    labelControl8.Visible = false;
                    labelControl9.Visible = false;
                    labelControl11.Visible = false;
                    labelControl12.Visible = false;
                    labelControl13.Visible = false;
                    labelControl14.Visible = false;
                    labelControl15.Visible = false;
                    labelControl16.Visible = false;
                    labelControl17.Visible = false;
                    labelControl18.Visible = false;
                    labelControl19.Visible = false;
                    labelControl22.Visible = false;
                    labelControl23.Visible = false;
                    labelControl24.Visible = false;
                    labelControl25.Visible = false;
                    labelControl26.Visible = false;
                    labelControl27.Visible = false;
                    labelControl28.Visible = false;
                    loadingChart1.ShowWater = false;
                }

                // With only six intercepts allowed, G to L are hidden and zeroed, so cumulative
                // intercepts 7 to 12 equal the sum through F.
                if (!SPFeatures.Allow12Intercepts)
                {
                    editInterceptG.Visible = false; editInterceptG.Value = 0;
                    editInterceptH.Visible = false; editInterceptH.Value = 0;
                    editInterceptI.Visible = false; editInterceptI.Value = 0;
                    editInterceptJ.Visible = false; editInterceptJ.Value = 0;
                    editInterceptK.Visible = false; editInterceptK.Value = 0;
                    editInterceptL.Visible = false; editInterceptL.Value = 0;
                    labelControl1.Visible = false;
                    labelControl22.Visible = false;
                    labelControl23.Visible = false;
                    labelControl24.Visible = false;
                    labelControl27.Visible = false;
                    labelControl28.Visible = false;
                }

                // Without MWD, the profile and specific energy editors are hidden but keep their
                // values, so GetProfileStats and SpecificEnergy still read them.
                if( !SPFeatures.UseMWD )
                {
                    editMaxProfile.Visible = false;
                    editMinProfile.Visible = false;
                    editAvProfile.Visible = false;
                    labelControl32.Visible = false;
                    editSpecificEnergy.Visible = false;
                }

				// The wet checkbox is always hidden, so IsWet keeps whatever value was restored or
				// designed.
				checkIsWet.Visible = false;

				// The guard is cleared before the manual call, so this single call does the first
				// rules run and chart draw with all values final.
				_Setup = false;
				DataUpdated( sender, e );
			}
		}

        #region IFormTranslationCheck
        /// <summary>
        /// Translation checking sees one view; showing, hiding, closing and moving are forwarded to
        /// the form itself.
        /// </summary>
        public int GetNumTranslationViews() { return( 1 ); }
        public void ShowTranslationView( int view ) { this.Show(); }
		void IFormTranslationCheck.Hide() { this.Hide(); }
		void IFormTranslationCheck.Close() { this.Close(); }
		Point IFormTranslationCheck.Location
		{
			get { return base.Location; }
			set { base.Location = value; }
		}
        #endregion

		#region Windows Form Designer generated code
		/// <summary>
		/// Designer-generated layout. Every spin editor's ValueChanged and the checkbox's
		/// CheckedChanged are wired to DataUpdated. Ranges set here bound the interface values, for
		/// example hole and material type 1 to 8, rows 1 to 99, angle 0 to 90 and intercept A -1000
		/// to 1000.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmTestRulesDlg));
			this.groupControl1 = new DevExpress.XtraEditors.GroupControl();
			this.checkIsWet = new DevExpress.XtraEditors.CheckEdit();
			this.editSpecificEnergy = new DevExpress.XtraEditors.SpinEdit();
			this.labelControl32 = new DevExpress.XtraEditors.LabelControl();
			this.editAvProfile = new DevExpress.XtraEditors.SpinEdit();
			this.labelControl31 = new DevExpress.XtraEditors.LabelControl();
			this.editMinProfile = new DevExpress.XtraEditors.SpinEdit();
			this.labelControl30 = new DevExpress.XtraEditors.LabelControl();
			this.editMaxProfile = new DevExpress.XtraEditors.SpinEdit();
			this.labelControl29 = new DevExpress.XtraEditors.LabelControl();
			this.editInterceptL = new DevExpress.XtraEditors.SpinEdit();
			this.labelControl28 = new DevExpress.XtraEditors.LabelControl();
			this.editInterceptK = new DevExpress.XtraEditors.SpinEdit();
			this.labelControl27 = new DevExpress.XtraEditors.LabelControl();
			this.editLoadingFactor = new DevExpress.XtraEditors.SpinEdit();
			this.labelControl26 = new DevExpress.XtraEditors.LabelControl();
			this.editTemperature = new DevExpress.XtraEditors.SpinEdit();
			this.labelControl25 = new DevExpress.XtraEditors.LabelControl();
			this.editInterceptJ = new DevExpress.XtraEditors.SpinEdit();
			this.labelControl24 = new DevExpress.XtraEditors.LabelControl();
			this.editInterceptI = new DevExpress.XtraEditors.SpinEdit();
			this.labelControl23 = new DevExpress.XtraEditors.LabelControl();
			this.editInterceptH = new DevExpress.XtraEditors.SpinEdit();
			this.labelControl22 = new DevExpress.XtraEditors.LabelControl();
			this.editInterceptG = new DevExpress.XtraEditors.SpinEdit();
			this.labelControl1 = new DevExpress.XtraEditors.LabelControl();
			this.editDiameter = new DevExpress.XtraEditors.SpinEdit();
			this.labelControl21 = new DevExpress.XtraEditors.LabelControl();
			this.editLength = new DevExpress.XtraEditors.SpinEdit();
			this.labelControl20 = new DevExpress.XtraEditors.LabelControl();
			this.editInterceptF = new DevExpress.XtraEditors.SpinEdit();
			this.labelControl19 = new DevExpress.XtraEditors.LabelControl();
			this.editInterceptE = new DevExpress.XtraEditors.SpinEdit();
			this.labelControl18 = new DevExpress.XtraEditors.LabelControl();
			this.editInterceptD = new DevExpress.XtraEditors.SpinEdit();
			this.labelControl17 = new DevExpress.XtraEditors.LabelControl();
			this.editInterceptC = new DevExpress.XtraEditors.SpinEdit();
			this.labelControl16 = new DevExpress.XtraEditors.LabelControl();
			this.editInterceptB = new DevExpress.XtraEditors.SpinEdit();
			this.labelControl15 = new DevExpress.XtraEditors.LabelControl();
			this.editInterceptA = new DevExpress.XtraEditors.SpinEdit();
			this.labelControl14 = new DevExpress.XtraEditors.LabelControl();
			this.editGrade = new DevExpress.XtraEditors.SpinEdit();
			this.labelControl13 = new DevExpress.XtraEditors.LabelControl();
			this.editRevRow = new DevExpress.XtraEditors.SpinEdit();
			this.labelControl12 = new DevExpress.XtraEditors.LabelControl();
			this.editRow = new DevExpress.XtraEditors.SpinEdit();
			this.labelControl11 = new DevExpress.XtraEditors.LabelControl();
			this.editHoleType = new DevExpress.XtraEditors.SpinEdit();
			this.labelControl10 = new DevExpress.XtraEditors.LabelControl();
			this.editMaterialType = new DevExpress.XtraEditors.SpinEdit();
			this.labelControl9 = new DevExpress.XtraEditors.LabelControl();
			this.editWetSides = new DevExpress.XtraEditors.SpinEdit();
			this.labelControl8 = new DevExpress.XtraEditors.LabelControl();
			this.editWater = new DevExpress.XtraEditors.SpinEdit();
			this.labelControl7 = new DevExpress.XtraEditors.LabelControl();
			this.editArea = new DevExpress.XtraEditors.SpinEdit();
			this.labelControl6 = new DevExpress.XtraEditors.LabelControl();
			this.editBackfill = new DevExpress.XtraEditors.SpinEdit();
			this.labelControl5 = new DevExpress.XtraEditors.LabelControl();
			this.editSpacing = new DevExpress.XtraEditors.SpinEdit();
			this.labelControl4 = new DevExpress.XtraEditors.LabelControl();
			this.editBurden = new DevExpress.XtraEditors.SpinEdit();
			this.labelControl3 = new DevExpress.XtraEditors.LabelControl();
			this.editAngle = new DevExpress.XtraEditors.SpinEdit();
			this.labelControl2 = new DevExpress.XtraEditors.LabelControl();
			this.btnOK = new DevExpress.XtraEditors.SimpleButton();
			this.labRuleName = new DevExpress.XtraEditors.LabelControl();
			this.loadingChart1 = new Galmevo.CommonDesign.Controls.LoadingChart(this.components);
			((System.ComponentModel.ISupportInitialize)(this.groupControl1)).BeginInit();
			this.groupControl1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.checkIsWet.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.editSpecificEnergy.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.editAvProfile.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.editMinProfile.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.editMaxProfile.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.editInterceptL.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.editInterceptK.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.editLoadingFactor.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.editTemperature.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.editInterceptJ.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.editInterceptI.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.editInterceptH.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.editInterceptG.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.editDiameter.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.editLength.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.editInterceptF.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.editInterceptE.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.editInterceptD.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.editInterceptC.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.editInterceptB.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.editInterceptA.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.editGrade.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.editRevRow.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.editRow.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.editHoleType.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.editMaterialType.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.editWetSides.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.editWater.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.editArea.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.editBackfill.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.editSpacing.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.editBurden.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.editAngle.Properties)).BeginInit();
			this.SuspendLayout();
			// 
			// groupControl1
			// 
			this.groupControl1.Controls.Add(this.checkIsWet);
			this.groupControl1.Controls.Add(this.editSpecificEnergy);
			this.groupControl1.Controls.Add(this.labelControl32);
			this.groupControl1.Controls.Add(this.editAvProfile);
			this.groupControl1.Controls.Add(this.labelControl31);
			this.groupControl1.Controls.Add(this.editMinProfile);
			this.groupControl1.Controls.Add(this.labelControl30);
			this.groupControl1.Controls.Add(this.editMaxProfile);
			this.groupControl1.Controls.Add(this.labelControl29);
			this.groupControl1.Controls.Add(this.editInterceptL);
			this.groupControl1.Controls.Add(this.labelControl28);
			this.groupControl1.Controls.Add(this.editInterceptK);
			this.groupControl1.Controls.Add(this.labelControl27);
			this.groupControl1.Controls.Add(this.editLoadingFactor);
			this.groupControl1.Controls.Add(this.labelControl26);
			this.groupControl1.Controls.Add(this.editTemperature);
			this.groupControl1.Controls.Add(this.labelControl25);
			this.groupControl1.Controls.Add(this.editInterceptJ);
			this.groupControl1.Controls.Add(this.labelControl24);
			this.groupControl1.Controls.Add(this.editInterceptI);
			this.groupControl1.Controls.Add(this.labelControl23);
			this.groupControl1.Controls.Add(this.editInterceptH);
			this.groupControl1.Controls.Add(this.labelControl22);
			this.groupControl1.Controls.Add(this.editInterceptG);
			this.groupControl1.Controls.Add(this.labelControl1);
			this.groupControl1.Controls.Add(this.editDiameter);
			this.groupControl1.Controls.Add(this.labelControl21);
			this.groupControl1.Controls.Add(this.editLength);
			this.groupControl1.Controls.Add(this.labelControl20);
			this.groupControl1.Controls.Add(this.editInterceptF);
			this.groupControl1.Controls.Add(this.labelControl19);
			this.groupControl1.Controls.Add(this.editInterceptE);
			this.groupControl1.Controls.Add(this.labelControl18);
			this.groupControl1.Controls.Add(this.editInterceptD);
			this.groupControl1.Controls.Add(this.labelControl17);
			this.groupControl1.Controls.Add(this.editInterceptC);
			this.groupControl1.Controls.Add(this.labelControl16);
			this.groupControl1.Controls.Add(this.editInterceptB);
			this.groupControl1.Controls.Add(this.labelControl15);
			this.groupControl1.Controls.Add(this.editInterceptA);
			this.groupControl1.Controls.Add(this.labelControl14);
			this.groupControl1.Controls.Add(this.editGrade);
			this.groupControl1.Controls.Add(this.labelControl13);
			this.groupControl1.Controls.Add(this.editRevRow);
			this.groupControl1.Controls.Add(this.labelControl12);
			this.groupControl1.Controls.Add(this.editRow);
			this.groupControl1.Controls.Add(this.labelControl11);
			this.groupControl1.Controls.Add(this.editHoleType);
			this.groupControl1.Controls.Add(this.labelControl10);
			this.groupControl1.Controls.Add(this.editMaterialType);
			this.groupControl1.Controls.Add(this.labelControl9);
			this.groupControl1.Controls.Add(this.editWetSides);
			this.groupControl1.Controls.Add(this.labelControl8);
			this.groupControl1.Controls.Add(this.editWater);
			this.groupControl1.Controls.Add(this.labelControl7);
			this.groupControl1.Controls.Add(this.editArea);
			this.groupControl1.Controls.Add(this.labelControl6);
			this.groupControl1.Controls.Add(this.editBackfill);
			this.groupControl1.Controls.Add(this.labelControl5);
			this.groupControl1.Controls.Add(this.editSpacing);
			this.groupControl1.Controls.Add(this.labelControl4);
			this.groupControl1.Controls.Add(this.editBurden);
			this.groupControl1.Controls.Add(this.labelControl3);
			this.groupControl1.Controls.Add(this.editAngle);
			this.groupControl1.Controls.Add(this.labelControl2);
			resources.ApplyResources(this.groupControl1, "groupControl1");
			this.groupControl1.Name = "groupControl1";
			this.groupControl1.ShowCaption = false;
			// 
			// checkIsWet
			// 
			resources.ApplyResources(this.checkIsWet, "checkIsWet");
			this.checkIsWet.Name = "checkIsWet";
			this.checkIsWet.Properties.Caption = resources.GetString("checkIsWet.Properties.Caption");
			this.checkIsWet.Properties.CheckedChanged += new System.EventHandler(this.DataUpdated);
			// 
			// editSpecificEnergy
			// 
			resources.ApplyResources(this.editSpecificEnergy, "editSpecificEnergy");
			this.editSpecificEnergy.Name = "editSpecificEnergy";
			this.editSpecificEnergy.Properties.AllowNullInput = DevExpress.Utils.DefaultBoolean.True;
			this.editSpecificEnergy.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
			new DevExpress.XtraEditors.Controls.EditorButton()});
			this.editSpecificEnergy.Properties.IsFloatValue = false;
			this.editSpecificEnergy.Properties.Mask.EditMask = resources.GetString("editSpecificEnergy.Properties.Mask.EditMask");
			this.editSpecificEnergy.Properties.MaxValue = new decimal(new int[] { 8, 0, 0, 0 });
			this.editSpecificEnergy.Properties.MinValue = new decimal(new int[] { 1, 0, 0, 0 });
			this.editSpecificEnergy.Properties.ValueChanged += new System.EventHandler(this.DataUpdated);
			this.editSpecificEnergy.Tag = "ROCK_INDEX";
			// 
			// labelControl32
			// 
			resources.ApplyResources(this.labelControl32, "labelControl32");
			this.labelControl32.Name = "labelControl32";
			// 
			// editAvProfile
			// 
			resources.ApplyResources(this.editAvProfile, "editAvProfile");
			this.editAvProfile.Name = "editAvProfile";
			this.editAvProfile.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
			new DevExpress.XtraEditors.Controls.EditorButton()});
			this.editAvProfile.Properties.Increment = new decimal(new int[] { 5, 0, 0, 65536 });
			this.editAvProfile.Properties.MaxValue = new decimal(new int[] { 100, 0, 0, 0 });
			this.editAvProfile.Properties.ValueChanged += new System.EventHandler(this.DataUpdated);
			this.editAvProfile.Tag = "MEASURE";
			// 
			// labelControl31
			// 
			resources.ApplyResources(this.labelControl31, "labelControl31");
			this.labelControl31.Name = "labelControl31";
			// 
			// editMinProfile
			// 
			resources.ApplyResources(this.editMinProfile, "editMinProfile");
			this.editMinProfile.Name = "editMinProfile";
			this.editMinProfile.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
			new DevExpress.XtraEditors.Controls.EditorButton()});
			this.editMinProfile.Properties.Increment = new decimal(new int[] { 5, 0, 0, 65536 });
			this.editMinProfile.Properties.MaxValue = new decimal(new int[] { 100, 0, 0, 0 });
			this.editMinProfile.Properties.ValueChanged += new System.EventHandler(this.DataUpdated);
			this.editMinProfile.Tag = "MEASURE";
			// 
			// labelControl30
			// 
			resources.ApplyResources(this.labelControl30, "labelControl30");
			this.labelControl30.Name = "labelControl30";
			// 
			// editMaxProfile
			// 
			resources.ApplyResources(this.editMaxProfile, "editMaxProfile");
			this.editMaxProfile.Name = "editMaxProfile";
			this.editMaxProfile.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
			new DevExpress.XtraEditors.Controls.EditorButton()});
			this.editMaxProfile.Properties.Increment = new decimal(new int[] { 5, 0, 0, 65536 });
			this.editMaxProfile.Properties.MaxValue = new decimal(new int[] { 100, 0, 0, 0 });
			this.editMaxProfile.Properties.ValueChanged += new System.EventHandler(this.DataUpdated);
			this.editMaxProfile.Tag = "MEASURE";
			// 
			// labelControl29
			// 
			resources.ApplyResources(this.labelControl29, "labelControl29");
			this.labelControl29.Name = "labelControl29";
			// 
			// editInterceptL
			// 
			resources.ApplyResources(this.editInterceptL, "editInterceptL");
			this.editInterceptL.Name = "editInterceptL";
			this.editInterceptL.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
			new DevExpress.XtraEditors.Controls.EditorButton()});
			this.editInterceptL.Properties.Increment = new decimal(new int[] { 5, 0, 0, 65536 });
			this.editInterceptL.Properties.MaxValue = new decimal(new int[] { 1000, 0, 0, 0 });
			this.editInterceptL.Properties.ValueChanged += new System.EventHandler(this.DataUpdated);
			this.editInterceptL.Tag = "MEASURE";
			// 
			// labelControl28
			// 
			resources.ApplyResources(this.labelControl28, "labelControl28");
			this.labelControl28.Name = "labelControl28";
			// 
			// editInterceptK
			// 
			resources.ApplyResources(this.editInterceptK, "editInterceptK");
			this.editInterceptK.Name = "editInterceptK";
			this.editInterceptK.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
			new DevExpress.XtraEditors.Controls.EditorButton()});
			this.editInterceptK.Properties.Increment = new decimal(new int[] { 5, 0, 0, 65536 });
			this.editInterceptK.Properties.MaxValue = new decimal(new int[] { 1000, 0, 0, 0 });
			this.editInterceptK.Properties.ValueChanged += new System.EventHandler(this.DataUpdated);
			this.editInterceptK.Tag = "MEASURE";
			// 
			// labelControl27
			// 
			resources.ApplyResources(this.labelControl27, "labelControl27");
			this.labelControl27.Name = "labelControl27";
			// 
			// editLoadingFactor
			// 
			resources.ApplyResources(this.editLoadingFactor, "editLoadingFactor");
			this.editLoadingFactor.Name = "editLoadingFactor";
			this.editLoadingFactor.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
			new DevExpress.XtraEditors.Controls.EditorButton()});
			this.editLoadingFactor.Properties.DisplayFormat.FormatString = "F2";
			this.editLoadingFactor.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
			this.editLoadingFactor.Properties.EditFormat.FormatString = "F2";
			this.editLoadingFactor.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
			this.editLoadingFactor.Properties.Increment = new decimal(new int[] { 1, 0, 0, 65536 });
			this.editLoadingFactor.Properties.MaxValue = new decimal(new int[] { 100, 0, 0, 0 });
			this.editLoadingFactor.Properties.MinValue = new decimal(new int[] { 1, 0, 0, 131072 });
			this.editLoadingFactor.Properties.ValueChanged += new System.EventHandler(this.DataUpdated);
			this.editLoadingFactor.Tag = "LOADING_FACTOR";
			// 
			// labelControl26
			// 
			resources.ApplyResources(this.labelControl26, "labelControl26");
			this.labelControl26.Name = "labelControl26";
			// 
			// editTemperature
			// 
			resources.ApplyResources(this.editTemperature, "editTemperature");
			this.editTemperature.Name = "editTemperature";
			this.editTemperature.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
			new DevExpress.XtraEditors.Controls.EditorButton()});
			this.editTemperature.Properties.IsFloatValue = false;
			this.editTemperature.Properties.Mask.EditMask = resources.GetString("editTemperature.Properties.Mask.EditMask");
			this.editTemperature.Properties.MaxValue = new decimal(new int[] { 8, 0, 0, 0 });
			this.editTemperature.Properties.MinValue = new decimal(new int[] { 1, 0, 0, 0 });
			this.editTemperature.Properties.ValueChanged += new System.EventHandler(this.DataUpdated);
			this.editTemperature.Tag = "TEMPERATURE";
			// 
			// labelControl25
			// 
			resources.ApplyResources(this.labelControl25, "labelControl25");
			this.labelControl25.Name = "labelControl25";
			// 
			// editInterceptJ
			// 
			resources.ApplyResources(this.editInterceptJ, "editInterceptJ");
			this.editInterceptJ.Name = "editInterceptJ";
			this.editInterceptJ.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
			new DevExpress.XtraEditors.Controls.EditorButton()});
			this.editInterceptJ.Properties.Increment = new decimal(new int[] { 5, 0, 0, 65536 });
			this.editInterceptJ.Properties.MaxValue = new decimal(new int[] { 1000, 0, 0, 0 });
			this.editInterceptJ.Properties.ValueChanged += new System.EventHandler(this.DataUpdated);
			this.editInterceptJ.Tag = "MEASURE";
			// 
			// labelControl24
			// 
			resources.ApplyResources(this.labelControl24, "labelControl24");
			this.labelControl24.Name = "labelControl24";
			// 
			// editInterceptI
			// 
			resources.ApplyResources(this.editInterceptI, "editInterceptI");
			this.editInterceptI.Name = "editInterceptI";
			this.editInterceptI.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
			new DevExpress.XtraEditors.Controls.EditorButton()});
			this.editInterceptI.Properties.Increment = new decimal(new int[] { 5, 0, 0, 65536 });
			this.editInterceptI.Properties.MaxValue = new decimal(new int[] { 1000, 0, 0, 0 });
			this.editInterceptI.Properties.ValueChanged += new System.EventHandler(this.DataUpdated);
			this.editInterceptI.Tag = "MEASURE";
			// 
			// labelControl23
			// 
			resources.ApplyResources(this.labelControl23, "labelControl23");
			this.labelControl23.Name = "labelControl23";
			// 
			// editInterceptH
			// 
			resources.ApplyResources(this.editInterceptH, "editInterceptH");
			this.editInterceptH.Name = "editInterceptH";
			this.editInterceptH.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
			new DevExpress.XtraEditors.Controls.EditorButton()});
			this.editInterceptH.Properties.Increment = new decimal(new int[] { 5, 0, 0, 65536 });
			this.editInterceptH.Properties.MaxValue = new decimal(new int[] { 1000, 0, 0, 0 });
			this.editInterceptH.Properties.ValueChanged += new System.EventHandler(this.DataUpdated);
			this.editInterceptH.Tag = "MEASURE";
			// 
			// labelControl22
			// 
			resources.ApplyResources(this.labelControl22, "labelControl22");
			this.labelControl22.Name = "labelControl22";
			// 
			// editInterceptG
			// 
			resources.ApplyResources(this.editInterceptG, "editInterceptG");
			this.editInterceptG.Name = "editInterceptG";
			this.editInterceptG.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
			new DevExpress.XtraEditors.Controls.EditorButton()});
			this.editInterceptG.Properties.Increment = new decimal(new int[] { 5, 0, 0, 65536 });
			this.editInterceptG.Properties.MaxValue = new decimal(new int[] { 1000, 0, 0, 0 });
			this.editInterceptG.Properties.ValueChanged += new System.EventHandler(this.DataUpdated);
			this.editInterceptG.Tag = "MEASURE";
			// 
			// labelControl1
			// 
			resources.ApplyResources(this.labelControl1, "labelControl1");
			this.labelControl1.Name = "labelControl1";
			// 
			// editDiameter
			// 
			resources.ApplyResources(this.editDiameter, "editDiameter");
			this.editDiameter.Name = "editDiameter";
			this.editDiameter.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
			new DevExpress.XtraEditors.Controls.EditorButton()});
			this.editDiameter.Properties.MaxValue = new decimal(new int[] { 1000, 0, 0, 0 });
			this.editDiameter.Properties.ValueChanged += new System.EventHandler(this.DataUpdated);
			this.editDiameter.Tag = "DIAMETER";
			// 
			// labelControl21
			// 
			resources.ApplyResources(this.labelControl21, "labelControl21");
			this.labelControl21.Name = "labelControl21";
			// 
			// editLength
			// 
			resources.ApplyResources(this.editLength, "editLength");
			this.editLength.Name = "editLength";
			this.editLength.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
			new DevExpress.XtraEditors.Controls.EditorButton()});
			this.editLength.Properties.Increment = new decimal(new int[] { 5, 0, 0, 65536 });
			this.editLength.Properties.MaxValue = new decimal(new int[] { 1000, 0, 0, 0 });
			this.editLength.Properties.ValueChanged += new System.EventHandler(this.DataUpdated);
			this.editLength.Tag = "HOLE_LENGTH";
			// 
			// labelControl20
			// 
			resources.ApplyResources(this.labelControl20, "labelControl20");
			this.labelControl20.Name = "labelControl20";
			// 
			// editInterceptF
			// 
			resources.ApplyResources(this.editInterceptF, "editInterceptF");
			this.editInterceptF.Name = "editInterceptF";
			this.editInterceptF.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
			new DevExpress.XtraEditors.Controls.EditorButton()});
			this.editInterceptF.Properties.Increment = new decimal(new int[] { 5, 0, 0, 65536 });
			this.editInterceptF.Properties.MaxValue = new decimal(new int[] { 1000, 0, 0, 0 });
			this.editInterceptF.Properties.ValueChanged += new System.EventHandler(this.DataUpdated);
			this.editInterceptF.Tag = "MEASURE";
			// 
			// labelControl19
			// 
			resources.ApplyResources(this.labelControl19, "labelControl19");
			this.labelControl19.Name = "labelControl19";
			// 
			// editInterceptE
			// 
			resources.ApplyResources(this.editInterceptE, "editInterceptE");
			this.editInterceptE.Name = "editInterceptE";
			this.editInterceptE.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
			new DevExpress.XtraEditors.Controls.EditorButton()});
			this.editInterceptE.Properties.Increment = new decimal(new int[] { 5, 0, 0, 65536 });
			this.editInterceptE.Properties.MaxValue = new decimal(new int[] { 1000, 0, 0, 0 });
			this.editInterceptE.Properties.ValueChanged += new System.EventHandler(this.DataUpdated);
			this.editInterceptE.Tag = "MEASURE";
			// 
			// labelControl18
			// 
			resources.ApplyResources(this.labelControl18, "labelControl18");
			this.labelControl18.Name = "labelControl18";
			// 
			// editInterceptD
			// 
			resources.ApplyResources(this.editInterceptD, "editInterceptD");
			this.editInterceptD.Name = "editInterceptD";
			this.editInterceptD.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
			new DevExpress.XtraEditors.Controls.EditorButton()});
			this.editInterceptD.Properties.Increment = new decimal(new int[] { 5, 0, 0, 65536 });
			this.editInterceptD.Properties.MaxValue = new decimal(new int[] { 1000, 0, 0, 0 });
			this.editInterceptD.Properties.ValueChanged += new System.EventHandler(this.DataUpdated);
			this.editInterceptD.Tag = "MEASURE";
			// 
			// labelControl17
			// 
			resources.ApplyResources(this.labelControl17, "labelControl17");
			this.labelControl17.Name = "labelControl17";
			// 
			// editInterceptC
			// 
			resources.ApplyResources(this.editInterceptC, "editInterceptC");
			this.editInterceptC.Name = "editInterceptC";
			this.editInterceptC.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
			new DevExpress.XtraEditors.Controls.EditorButton()});
			this.editInterceptC.Properties.Increment = new decimal(new int[] { 5, 0, 0, 65536 });
			this.editInterceptC.Properties.MaxValue = new decimal(new int[] { 1000, 0, 0, 0 });
			this.editInterceptC.Properties.ValueChanged += new System.EventHandler(this.DataUpdated);
			this.editInterceptC.Tag = "MEASURE";
			// 
			// labelControl16
			// 
			resources.ApplyResources(this.labelControl16, "labelControl16");
			this.labelControl16.Name = "labelControl16";
			// 
			// editInterceptB
			// 
			resources.ApplyResources(this.editInterceptB, "editInterceptB");
			this.editInterceptB.Name = "editInterceptB";
			this.editInterceptB.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
			new DevExpress.XtraEditors.Controls.EditorButton()});
			this.editInterceptB.Properties.Increment = new decimal(new int[] { 5, 0, 0, 65536 });
			this.editInterceptB.Properties.MaxValue = new decimal(new int[] { 1000, 0, 0, 0 });
			this.editInterceptB.Properties.ValueChanged += new System.EventHandler(this.DataUpdated);
			this.editInterceptB.Tag = "MEASURE";
			// 
			// labelControl15
			// 
			resources.ApplyResources(this.labelControl15, "labelControl15");
			this.labelControl15.Name = "labelControl15";
			// 
			// editInterceptA
			// 
			resources.ApplyResources(this.editInterceptA, "editInterceptA");
			this.editInterceptA.Name = "editInterceptA";
			this.editInterceptA.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
			new DevExpress.XtraEditors.Controls.EditorButton()});
			this.editInterceptA.Properties.Increment = new decimal(new int[] { 5, 0, 0, 65536 });
			this.editInterceptA.Properties.MaxValue = new decimal(new int[] { 1000, 0, 0, 0 });
			this.editInterceptA.Properties.MinValue = new decimal(new int[] { 1000, 0, 0, -2147483648 });
			this.editInterceptA.Properties.ValueChanged += new System.EventHandler(this.DataUpdated);
			this.editInterceptA.Tag = "INTERCEPT";
			// 
			// labelControl14
			// 
			resources.ApplyResources(this.labelControl14, "labelControl14");
			this.labelControl14.Name = "labelControl14";
			// 
			// editGrade
			// 
			resources.ApplyResources(this.editGrade, "editGrade");
			this.editGrade.Name = "editGrade";
			this.editGrade.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
			new DevExpress.XtraEditors.Controls.EditorButton()});
			this.editGrade.Properties.Increment = new decimal(new int[] { 5, 0, 0, 65536 });
			this.editGrade.Properties.ValueChanged += new System.EventHandler(this.DataUpdated);
			this.editGrade.Tag = "INTERCEPT";
			// 
			// labelControl13
			// 
			resources.ApplyResources(this.labelControl13, "labelControl13");
			this.labelControl13.Name = "labelControl13";
			// 
			// editRevRow
			// 
			resources.ApplyResources(this.editRevRow, "editRevRow");
			this.editRevRow.Name = "editRevRow";
			this.editRevRow.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
			new DevExpress.XtraEditors.Controls.EditorButton()});
			this.editRevRow.Properties.IsFloatValue = false;
			this.editRevRow.Properties.Mask.EditMask = resources.GetString("editRevRow.Properties.Mask.EditMask");
			this.editRevRow.Properties.MaxValue = new decimal(new int[] { 99, 0, 0, 0 });
			this.editRevRow.Properties.MinValue = new decimal(new int[] { 1, 0, 0, 0 });
			this.editRevRow.Properties.ValueChanged += new System.EventHandler(this.DataUpdated);
			this.editRevRow.Tag = "NUMBER";
			// 
			// labelControl12
			// 
			resources.ApplyResources(this.labelControl12, "labelControl12");
			this.labelControl12.Name = "labelControl12";
			// 
			// editRow
			// 
			resources.ApplyResources(this.editRow, "editRow");
			this.editRow.Name = "editRow";
			this.editRow.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
			new DevExpress.XtraEditors.Controls.EditorButton()});
			this.editRow.Properties.IsFloatValue = false;
			this.editRow.Properties.Mask.EditMask = resources.GetString("editRow.Properties.Mask.EditMask");
			this.editRow.Properties.MaxValue = new decimal(new int[] { 99, 0, 0, 0 });
			this.editRow.Properties.MinValue = new decimal(new int[] { 1, 0, 0, 0 });
			this.editRow.Properties.ValueChanged += new System.EventHandler(this.DataUpdated);
			this.editRow.Tag = "NUMBER";
			// 
			// labelControl11
			// 
			resources.ApplyResources(this.labelControl11, "labelControl11");
			this.labelControl11.Name = "labelControl11";
			// 
			// editHoleType
			// 
			resources.ApplyResources(this.editHoleType, "editHoleType");
			this.editHoleType.Name = "editHoleType";
			this.editHoleType.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
			new DevExpress.XtraEditors.Controls.EditorButton()});
			this.editHoleType.Properties.IsFloatValue = false;
			this.editHoleType.Properties.Mask.EditMask = resources.GetString("editHoleType.Properties.Mask.EditMask");
			this.editHoleType.Properties.MaxValue = new decimal(new int[] { 8, 0, 0, 0 });
			this.editHoleType.Properties.MinValue = new decimal(new int[] { 1, 0, 0, 0 });
			this.editHoleType.Properties.ValueChanged += new System.EventHandler(this.DataUpdated);
			this.editHoleType.Tag = "HOLE_TYPE_NUM";
			// 
			// labelControl10
			// 
			resources.ApplyResources(this.labelControl10, "labelControl10");
			this.labelControl10.Name = "labelControl10";
			// 
			// editMaterialType
			// 
			resources.ApplyResources(this.editMaterialType, "editMaterialType");
			this.editMaterialType.Name = "editMaterialType";
			this.editMaterialType.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
			new DevExpress.XtraEditors.Controls.EditorButton()});
			this.editMaterialType.Properties.IsFloatValue = false;
			this.editMaterialType.Properties.Mask.EditMask = resources.GetString("editMaterialType.Properties.Mask.EditMask");
			this.editMaterialType.Properties.MaxValue = new decimal(new int[] { 8, 0, 0, 0 });
			this.editMaterialType.Properties.MinValue = new decimal(new int[] { 1, 0, 0, 0 });
			this.editMaterialType.Properties.ValueChanged += new System.EventHandler(this.DataUpdated);
			this.editMaterialType.Tag = "MAT_TYPE_NUM";
			// 
			// labelControl9
			// 
			resources.ApplyResources(this.labelControl9, "labelControl9");
			this.labelControl9.Name = "labelControl9";
			// 
			// editWetSides
			// 
			resources.ApplyResources(this.editWetSides, "editWetSides");
			this.editWetSides.Name = "editWetSides";
			this.editWetSides.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
			new DevExpress.XtraEditors.Controls.EditorButton()});
			this.editWetSides.Properties.Increment = new decimal(new int[] { 5, 0, 0, 65536 });
			this.editWetSides.Properties.MaxValue = new decimal(new int[] { 1000, 0, 0, 0 });
			this.editWetSides.Properties.ValueChanged += new System.EventHandler(this.DataUpdated);
			this.editWetSides.Tag = "HOLE_LENGTH";
			// 
			// labelControl8
			// 
			resources.ApplyResources(this.labelControl8, "labelControl8");
			this.labelControl8.Name = "labelControl8";
			// 
			// editWater
			// 
			resources.ApplyResources(this.editWater, "editWater");
			this.editWater.Name = "editWater";
			this.editWater.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
			new DevExpress.XtraEditors.Controls.EditorButton()});
			this.editWater.Properties.Increment = new decimal(new int[] { 5, 0, 0, 65536 });
			this.editWater.Properties.MaxValue = new decimal(new int[] { 1000, 0, 0, 0 });
			this.editWater.Properties.ValueChanged += new System.EventHandler(this.DataUpdated);
			this.editWater.Tag = "HOLE_LENGTH";
			// 
			// labelControl7
			// 
			resources.ApplyResources(this.labelControl7, "labelControl7");
			this.labelControl7.Name = "labelControl7";
			// 
			// editArea
			// 
			resources.ApplyResources(this.editArea, "editArea");
			this.editArea.Name = "editArea";
			this.editArea.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
			new DevExpress.XtraEditors.Controls.EditorButton()});
			this.editArea.Properties.Increment = new decimal(new int[] { 5, 0, 0, 65536 });
			this.editArea.Properties.MaxValue = new decimal(new int[] { 1000000, 0, 0, 0 });
			this.editArea.Properties.ValueChanged += new System.EventHandler(this.DataUpdated);
			this.editArea.Tag = "MEASURE";
			// 
			// labelControl6
			// 
			resources.ApplyResources(this.labelControl6, "labelControl6");
			this.labelControl6.Name = "labelControl6";
			// 
			// editBackfill
			// 
			resources.ApplyResources(this.editBackfill, "editBackfill");
			this.editBackfill.Name = "editBackfill";
			this.editBackfill.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
			new DevExpress.XtraEditors.Controls.EditorButton()});
			this.editBackfill.Properties.Increment = new decimal(new int[] { 5, 0, 0, 65536 });
			this.editBackfill.Properties.MaxValue = new decimal(new int[] { 1000, 0, 0, 0 });
			this.editBackfill.Properties.ValueChanged += new System.EventHandler(this.DataUpdated);
			this.editBackfill.Tag = "HOLE_LENGTH";
			// 
			// labelControl5
			// 
			resources.ApplyResources(this.labelControl5, "labelControl5");
			this.labelControl5.Name = "labelControl5";
			// 
			// editSpacing
			// 
			resources.ApplyResources(this.editSpacing, "editSpacing");
			this.editSpacing.Name = "editSpacing";
			this.editSpacing.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
			new DevExpress.XtraEditors.Controls.EditorButton()});
			this.editSpacing.Properties.Increment = new decimal(new int[] { 5, 0, 0, 65536 });
			this.editSpacing.Properties.MaxValue = new decimal(new int[] { 100, 0, 0, 0 });
			this.editSpacing.Properties.ValueChanged += new System.EventHandler(this.DataUpdated);
			this.editSpacing.Tag = "MEASURE";
			// 
			// labelControl4
			// 
			resources.ApplyResources(this.labelControl4, "labelControl4");
			this.labelControl4.Name = "labelControl4";
			// 
			// editBurden
			// 
			resources.ApplyResources(this.editBurden, "editBurden");
			this.editBurden.Name = "editBurden";
			this.editBurden.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
			new DevExpress.XtraEditors.Controls.EditorButton()});
			this.editBurden.Properties.Increment = new decimal(new int[] { 5, 0, 0, 65536 });
			this.editBurden.Properties.MaxValue = new decimal(new int[] { 100, 0, 0, 0 });
			this.editBurden.Properties.ValueChanged += new System.EventHandler(this.DataUpdated);
			this.editBurden.Tag = "MEASURE";
			// 
			// labelControl3
			// 
			resources.ApplyResources(this.labelControl3, "labelControl3");
			this.labelControl3.Name = "labelControl3";
			// 
			// editAngle
			// 
			resources.ApplyResources(this.editAngle, "editAngle");
			this.editAngle.Name = "editAngle";
			this.editAngle.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
			new DevExpress.XtraEditors.Controls.EditorButton()});
			this.editAngle.Properties.Increment = new decimal(new int[] { 5, 0, 0, 0 });
			this.editAngle.Properties.MaxValue = new decimal(new int[] { 90, 0, 0, 0 });
			this.editAngle.Properties.ValueChanged += new System.EventHandler(this.DataUpdated);
			this.editAngle.Tag = "HOLE_ANGLE";
			// 
			// labelControl2
			// 
			resources.ApplyResources(this.labelControl2, "labelControl2");
			this.labelControl2.Name = "labelControl2";
			// 
			// btnOK
			// 
			this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			resources.ApplyResources(this.btnOK, "btnOK");
			this.btnOK.Name = "btnOK";
			// 
			// labRuleName
			// 
			resources.ApplyResources(this.labRuleName, "labRuleName");
			this.labRuleName.Name = "labRuleName";
			// 
			// loadingChart1
			// 
			this.loadingChart1.DepthPosition = Galmevo.CommonDesign.Controls.LoadDiaShowPosition.ShowOnLeft;
			this.loadingChart1.ExplDataPosition = Galmevo.CommonDesign.Controls.LoadDiaShowPosition.ShowOnRight;
			this.loadingChart1.HoleID = null;
			this.loadingChart1.ISDataPosition = Galmevo.CommonDesign.Controls.LoadDiaShowPosition.ShowOnLeft;
			this.loadingChart1.Loading = null;
			resources.ApplyResources(this.loadingChart1, "loadingChart1");
			this.loadingChart1.Name = "loadingChart1";
			this.loadingChart1.Printing = false;
			this.loadingChart1.Reporting = false;
			this.loadingChart1.ShowDiameter = true;
			this.loadingChart1.ShowExpl = true;
			this.loadingChart1.ShowHoleID = true;
			this.loadingChart1.ShowIS = true;
			this.loadingChart1.ShowInitiatorDepth = true;
			this.loadingChart1.ShowWater = true;
			this.loadingChart1.WaterAmt = 0D;
			// 
			// frmTestRulesDlg
			// 
			this.AcceptButton = this.btnOK;
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ControlBox = false;
			this.Controls.Add(this.labRuleName);
			this.Controls.Add(this.btnOK);
			this.Controls.Add(this.loadingChart1);
			this.Controls.Add(this.groupControl1);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Name = "frmTestRulesDlg";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.frmTestRulesDlg_FormClosing);
			this.Shown += new System.EventHandler(this.frmTestRulesDlg_Shown);
			((System.ComponentModel.ISupportInitialize)(this.groupControl1)).EndInit();
			this.groupControl1.ResumeLayout(false);
			this.groupControl1.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.checkIsWet.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.editSpecificEnergy.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.editAvProfile.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.editMinProfile.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.editMaxProfile.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.editInterceptL.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.editInterceptK.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.editLoadingFactor.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.editTemperature.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.editInterceptJ.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.editInterceptI.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.editInterceptH.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.editInterceptG.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.editDiameter.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.editLength.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.editInterceptF.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.editInterceptE.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.editInterceptD.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.editInterceptC.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.editInterceptB.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.editInterceptA.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.editGrade.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.editRevRow.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.editRow.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.editHoleType.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.editMaterialType.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.editWetSides.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.editWater.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.editArea.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.editBackfill.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.editSpacing.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.editBurden.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.editAngle.Properties)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();
		}
		#endregion
	}
}
