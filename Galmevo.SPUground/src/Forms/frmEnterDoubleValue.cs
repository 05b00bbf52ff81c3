/*
 * Prompts modally for a single number, using the caption, prompt, unit text and editor tag
 * supplied by the caller. The number comes back through an out parameter. On cancel, Execute
 * returns false and yields 0. Form preferences are remembered on load and saved on every close.
 */
using System;
using System.Windows.Forms;

using DevExpress.XtraEditors;

using Calnoza.WinForms;
using QuateLio;
using Galmevo.WinForms;


namespace Galmevo.SPUground.Forms
{
	public partial class frmEnterDoubleValue : XtraForm, IFormTranslationCheck
	{
		private UserInterfacePrefsMgr _UIPrefs;

		/// <summary>
		/// Passes startValue to the editor unconverted and returns the value exactly as entered.
		/// </summary>
		public static bool Execute(IWin32Window parent, string text, string prompt, string units, string editControlTag, double startValue, out double value)
		{
			using (frmEnterDoubleValue frmEnterDoubleValue = new frmEnterDoubleValue())
			{
				frmEnterDoubleValue.Text = text;
				frmEnterDoubleValue.labelControl1.Text = prompt;
				frmEnterDoubleValue.labelUnitStr.Text = units;
				frmEnterDoubleValue.spinEdit1.Tag = editControlTag;
				frmEnterDoubleValue.spinEdit1.EditValue = startValue;
				bool result;
				if (frmEnterDoubleValue.ShowDialog(parent) == DialogResult.OK)
				{
					value = Convert.ToDouble(frmEnterDoubleValue.spinEdit1.Value);
					result = true;
				}
				else
				{
					value = 0.0;
					result = false;
				}
				return result;
			}
		}

		/// <summary>
		/// Shows the start value in unitType's display units via UnitsMgr.Convert, and converts the
		/// entered value back with ConvertExternal. The caller's value therefore round-trips
		/// through the display units.
		/// </summary>
		public static bool Execute(IWin32Window parent, string text, string prompt, string units, string editControlTag, UnitType unitType, double startValue, out double value)
		{
			using (frmEnterDoubleValue frmEnterDoubleValue = new frmEnterDoubleValue())
			{
				frmEnterDoubleValue.Text = text;
				frmEnterDoubleValue.labelControl1.Text = prompt;
				frmEnterDoubleValue.labelUnitStr.Text = units;
				frmEnterDoubleValue.spinEdit1.Tag = editControlTag;
				frmEnterDoubleValue.spinEdit1.EditValue = UnitsMgr.Convert(startValue, unitType);
				bool result;
				if (frmEnterDoubleValue.ShowDialog(parent) == DialogResult.OK)
				{
					value = UnitsMgr.ConvertExternal(Convert.ToDouble(frmEnterDoubleValue.spinEdit1.Value), unitType);
					result = true;
				}
				else
				{
					value = 0.0;
					result = false;
				}
				return result;
			}
		}

		public frmEnterDoubleValue()
		{
			InitializeComponent();
			this._UIPrefs = new UserInterfacePrefsMgr(this);
		}

		private void frmEnterDoubleValue_Load(object sender, EventArgs e)
		{
			// Runs when ShowDialog opens the form, so the tag and start value set by Execute are
			// already in place when SetUIEditors configures the editors.
			this._UIPrefs.RememberForm(UIPrefsFormResize.WithSize);
			UIEditControlsMgr.SetUIEditors(this);
		}

		public int GetNumTranslationViews()
		{
			return 1;
		}

		public void ShowTranslationView(int view)
		{
			base.Show();
		}

		private void frmEnterDoubleValue_FormClosing(object sender, FormClosingEventArgs e)
		{
			this._UIPrefs.Save();
		}
	}
}
