/*
 * Edits one loading rule, made of a parameter, a condition and a value, in a modal DevExpress
 * dialog, and hands the result back through ref arguments. Execute creates the form and fills the
 * value editors from the caller's stored string, converting numbers from stored units to display
 * units, then shows the dialog. Load builds the parameter list from feature flags, and
 * UpdateCondition picks the condition list and the single value editor to show. The _Setup flag
 * silences both selection handlers while code changes the combos. FormClosing validates the input
 * before OK is allowed, and Execute then converts the edited value back into stored form.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Xml;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using Calnoza.WinForms;
using Calnoza.Utils;
using QuateLio;
using Galmevo.CommonDesign.Properties;

namespace Galmevo.CommonDesign.Forms
{
    /// <summary>
    /// CommonUI dialog to manage a single loading or decking decision rule.
    /// </summary>
    public class frmEditLoadingDecisionDlg : XtraForm, IFormTranslationCheck
    {
        /// <summary>
        /// Rule parameter currently chosen. Execute seeds it before ShowDialog, the parameter
        /// change handler keeps it in step with cbxParameter, and Execute reads it back after OK.
        /// </summary>
        RuleDataValue _Param;
        /// <summary>
        /// Rule condition currently chosen. UpdateCondition may remap it to one that is valid for
        /// the parameter, and cbxCondition_SelectedIndexChanged derives it from the list index.
        /// </summary>
        RuleCondition _Condition;
        /// <summary>
        /// True while code is changing combo selections, so the selection handlers return early
        /// instead of treating those changes as user edits.
        /// </summary>
        bool _Setup = false;
        /// <summary>
        /// Keeps the form size between sessions. It is applied in Load and saved only when
        /// FormClosing accepts the input.
        /// </summary>
        private UserInterfacePrefsMgr _UIPrefs;

        /// <summary>
        /// Static function to execute the dialogue.
        /// </summary>
        /// <param name="parent">Parent window.</param>
        /// <param name="description">Rule description, which the user may edit.</param>
        /// <param name="param">Rule parameter type, which the user may edit.</param>
        /// <param name="condition">Rule condition type, which the user may edit.</param>
        /// <param name="value">Rule external value, which the user may edit. Values are converted to external
        /// format using this function.</param>
        /// <param name="showDescription">If true, the description field should be shown.</param>
        public static bool Execute(IWin32Window parent, ref string description, ref RuleDataValue param, ref RuleCondition condition, ref string value, bool showDescription)
        {
            // Returns true only when the user closes with OK. On cancel the ref arguments keep the
            // caller's values, except for the condition rule applied after the using block.
            bool accepted = false;
            // The using block disposes the form once ShowDialog returns, so every result must be
            // copied out of its controls inside the block.
            using (var dlg = new frmEditLoadingDecisionDlg())
            {
                if (showDescription)
                    dlg.editDescription.Text = description;
                else
                {
                    // A hidden description is blanked, so on OK the caller receives an empty
                    // description rather than the old text.
                    dlg.editDescription.Text = "";
                    dlg.editDescription.Visible = false;
                    // Hides the caption that belongs to the description box together with the box.
                    dlg.labelControl4.Visible = false;
                }
                // Hole types and material types
                if (BlastContext.Context != null && BlastContext.Context.SPDesignData != null && BlastContext.Context.SPDefaultValues != null)
                {
                    // The hole and material type combos are filled only when all three context
                    // objects exist. Otherwise they stay empty, and UpdateCondition shows the
                    // plain text box for those parameters instead.
                    foreach (string s in BlastContext.Context.HoleTypeNames)
                        dlg.cbxHoleTypeValue.Properties.Items.Add(s);
                    foreach (string m in BlastContext.Context.SPDefaultValues.MaterialTypes)
                        dlg.cbxMaterialTypeValue.Properties.Items.Add(m);
                    // Selects the first entry so that a new rule has a value. The HoleType and
                    // MaterialType cases below replace it with the stored index.
                    dlg.cbxHoleTypeValue.SelectedIndex = 0;
                    dlg.cbxMaterialTypeValue.SelectedIndex = 0;
                }

                // Is In Water special case
                dlg.cbxBoolValue.Properties.Items.Clear();
                // Index 0 means true and index 1 means false. The IsWet load and save code both
                // rely on this order.
                dlg.cbxBoolValue.Properties.Items.Add(StrResources.stTrue);
                dlg.cbxBoolValue.Properties.Items.Add(StrResources.stFalse);
                dlg.cbxBoolValue.SelectedIndex = 0;

                // These must be set before ShowDialog, because the Load handler runs inside
                // ShowDialog and uses _Param to select the parameter and build the condition list.
                dlg._Param = param;
                dlg._Condition = condition;
                double val;
                // Only the numeric cases below use val. Row numbers, hole IDs, the first intercept
                // and IsWet work from the raw string instead.
                CalnozaUtils.TryParseDoubleAU(value, out val);
                switch (param)
                {
                    // Row numbers and hole IDs are shown exactly as stored, with no unit
                    // conversion.
                    case RuleDataValue.RowNumber:
                    case RuleDataValue.RevRowNumber:
                    case RuleDataValue.HoleID:
                        dlg.editValue.Text = value;
                        break;
                    case RuleDataValue.FirstIntercept:
                        // Index 0 of the intercept list stands for an empty stored value, and a
                        // number n selects index n, so stored "3" selects the fourth item. If
                        // int.TryParse fails, interceptNumber is 0 and the empty entry is
                        // selected.
                        if (value == "")
                            dlg.cbxIntercept.SelectedIndex = 0;
                        else
                        {
                            int interceptNumber;
                            int.TryParse(value, out interceptNumber);
                            dlg.cbxIntercept.SelectedIndex = interceptNumber;
                        }
                        break;
                    case RuleDataValue.Temperature:
                        // Converts the stored value into the user's display units and shows two
                        // decimals. The matching ConvertExternal call after OK converts it back.
                        val = UnitsMgr.Convert(val, UnitType.Temperature);
                        dlg.editValue.Text = val.ToString("F2");
                        break;
                    case RuleDataValue.SpecificEnergy:
                        // Specific energy is shown with one decimal rather than two.
                        val = UnitsMgr.Convert(val, UnitType.SpecificEnergy);
                        dlg.editValue.Text = val.ToString("F1");
                        break;
                    case RuleDataValue.HoleAngle:
                        // Stored angles are in degrees and are turned into radians before
                        // UnitsMgr.Convert. For example, stored 30 becomes about 0.5236 rad before
                        // it is converted to the display unit.
                        dlg.editValue.Text = UnitsMgr.Convert(val * Math.PI / 180.0, UnitType.Angle).ToString("F2");
                        break;
                    case RuleDataValue.HoleArea:
                        // Hole area is converted with the LeaderArea unit type.
                        val = UnitsMgr.Convert(val, UnitType.LeaderArea);
                        dlg.editValue.Text = val.ToString("F2");
                        break;
                    case RuleDataValue.HoleDiameter:
                        val = UnitsMgr.Convert(val, UnitType.HoleDiameter);
                        dlg.editValue.Text = val.ToString("F2");
                        break;
                    case RuleDataValue.HoleType:
                        // Stored type indices are zero-based, and the combo uses the index
                        // directly when its list was filled.
                        if (BlastContext.Context != null && BlastContext.Context.SPDesignData != null)
                            dlg.cbxHoleTypeValue.SelectedIndex = Convert.ToInt32(val);
                        // The text box shows the one-based number, so stored 2 appears as 3. The
                        // user edits this number when the combo list is empty, and FormClosing
                        // then checks it against the range 1 to 8.
                        dlg.editValue.Text = Convert.ToInt32(val + 1.0).ToString();
                        break;
                    case RuleDataValue.MaterialType:
                        if (BlastContext.Context != null && BlastContext.Context.SPDefaultValues != null)
                            dlg.cbxMaterialTypeValue.SelectedIndex = Convert.ToInt32(val);
                        dlg.editValue.Text = Convert.ToInt32(val + 1.0).ToString();
                        break;
                    case RuleDataValue.IsWet:
                        // Defaults to true. Only a string that Boolean.TryParse accepts can change
                        // it, and false selects index 1.
                        dlg.cbxBoolValue.SelectedIndex = 0;
                        bool b;
                        if (Boolean.TryParse(value, out b))
                        {
                            dlg.cbxBoolValue.SelectedIndex = b ? 0 : 1;
                        }
                        break;
                    default:
                        // Every parameter not listed above, such as hole length or a deck length,
                        // is treated as a distance.
                        val = UnitsMgr.Convert(val, UnitType.Distance);
                        dlg.editValue.Text = val.ToString("F2");
                        break;
                }

                // Results are copied back only on OK. FormClosing has already kept the dialog open
                // until the input passed validation.
                if (dlg.ShowDialog(parent) == DialogResult.OK)
                {
                    accepted = true;
                    description = dlg.editDescription.Text;
                    param = dlg._Param;
                    condition = dlg._Condition;
                    val = 0.0;
                    // Double.TryParse sets val to 0 when the text does not parse. For the numeric
                    // parameters, FormClosing has already required the text to parse.
                    Double.TryParse(dlg.editValue.Text, out val);
                    switch (param)
                    {
                        case RuleDataValue.HoleType:
                            // With a filled list, the combo index is stored directly. Otherwise
                            // the typed one-based number is shifted back, so typed 3 is stored as
                            // "2".
                            if (BlastContext.Context != null && BlastContext.Context.SPDesignData != null)
                                value = dlg.cbxHoleTypeValue.SelectedIndex.ToString();
                            else
                                value = Convert.ToInt32(val - 1.0).ToString();
                            break;
                        case RuleDataValue.MaterialType:
                            if (BlastContext.Context != null && BlastContext.Context.SPDefaultValues != null)
                                value = dlg.cbxMaterialTypeValue.SelectedIndex.ToString();
                            else
                                value = Convert.ToInt32(val-1.0).ToString();
                            break;
                        case RuleDataValue.HoleAngle:
                            // Mirrors the load step: ConvertExternal turns the display value back
                            // into radians, and the factor 180/π turns radians into degrees.
                            val = UnitsMgr.ConvertExternal(val, UnitType.Angle) * 180.0 / Math.PI; // Angle is a special case
                            // XmlConvert writes the number culture-invariantly, with a dot as the
                            // decimal separator.
                            value = XmlConvert.ToString(val);
                            break;
                        case RuleDataValue.RowNumber:
                        case RuleDataValue.RevRowNumber:
                        case RuleDataValue.HoleID:
                            // Row numbers and hole IDs are stored as the raw text, without
                            // parsing.
                            value = dlg.editValue.Text;
                            break;
                        case RuleDataValue.FirstIntercept:
                            // Index 0 maps back to the empty string. Any other index stores the
                            // item's text, which matches the load step when the text of item n is
                            // the number n.
                            if (dlg.cbxIntercept.SelectedIndex == 0)
                                value = "";
                            else
                                value = dlg.cbxIntercept.Text;
                            break;
                        case RuleDataValue.Temperature:
                            val = UnitsMgr.ConvertExternal(val, UnitType.Temperature);
                            value = XmlConvert.ToString(val);
                            break;
                        case RuleDataValue.SpecificEnergy:
                            val = UnitsMgr.ConvertExternal(val, UnitType.SpecificEnergy);
                            value = XmlConvert.ToString(val);
                            break;
                        case RuleDataValue.HoleArea:
                            val = UnitsMgr.ConvertExternal(val, UnitType.LeaderArea);
                            value = XmlConvert.ToString(val);
                            break;
                        case RuleDataValue.HoleDiameter:
                            val = UnitsMgr.ConvertExternal(val, UnitType.HoleDiameter);
                            value = XmlConvert.ToString(val);
                            break;
                        case RuleDataValue.IsWet:
                            // Stores "true" for index 0 and "false" for index 1. Boolean.TryParse
                            // reads these back on the next load.
                            value = XmlConvert.ToString(dlg.cbxBoolValue.SelectedIndex == 0);
                            break;
                        default:
                            // Uses the distance conversion for every parameter not named above,
                            // matching the default load case.
                            val = UnitsMgr.ConvertExternal(val, UnitType.Distance);
                            value = XmlConvert.ToString(val);
                            break;
                    }
                }
            }
            // Runs even after cancel, so HoleType, MaterialType and IsWet rules always come back
            // with rcEqual, whatever the list index produced.
            if (param == RuleDataValue.HoleType || param == RuleDataValue.MaterialType || param == RuleDataValue.IsWet)
                condition = RuleCondition.rcEqual;
            return accepted;
        }

        /// <summary>
        /// Create new dialog.
        /// </summary>
        public frmEditLoadingDecisionDlg()
        {
            // The prefs manager is created once the controls exist. Load uses it to restore the
            // size, and FormClosing uses it to save.
            InitializeComponent();
            _UIPrefs = new UserInterfacePrefsMgr(this);
        }
                
        /// <summary>
        /// Form closing event handler. Check the form for validity at this point.
        /// </summary>
        private void frmEditLoadingDecisionDlg_FormClosing(object sender, FormClosingEventArgs e)
        {
            // The Cancel button and Escape leave DialogResult as Cancel, so these exits skip
            // validation and never save preferences.
            if (DialogResult == DialogResult.Cancel) return;

            // Both combos need a selection before any value is checked. Setting e.Cancel keeps the
            // dialog open for correction.
            if (cbxCondition.SelectedIndex < 0 || cbxParameter.SelectedIndex < 0)
            {
                MessageBoxEnh.Show(StrResources.stSelectParamCondition, StrResources.stInvalidData, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                e.Cancel = true;
                return;
            }

            double val;
            // The branch is chosen from the payload of the selected parameter item, not from
            // _Param, so the check follows what the list currently shows.
            if (((cbxParameter.SelectedItem as ListItemHelper<int>).Payload == (int)RuleDataValue.HoleType))
            {
                // Hole type.
                if (cbxHoleTypeValue.Properties.Items.Count == 0)
                {
                    // Re-entering an existing dialog with a modified hole type list. Just accept a number.
                    if (!double.TryParse(editValue.Text, out val) || (val > 8 || val < 1))
                    {
                        // Reached when the typed one-based type number does not parse or lies
                        // outside 1 to 8, for example 0 or 9. Focus moves to the combo and closing
                        // is cancelled.
                        MessageBoxEnh.Show(String.Format(StrResources.stValueNotValid, editValue.Text, StrResources.stInvalidData, MessageBoxButtons.OK, MessageBoxIcon.Warning));
                        cbxHoleTypeValue.Focus();
                        e.Cancel = true;
                        return;
                    }
                }
                else
                    // Empty selection.
                    if (cbxHoleTypeValue.SelectedIndex < 0)
                    {
                        // With a filled list, only a missing selection is refused; any listed hole
                        // type is accepted.
                        MessageBoxEnh.Show(String.Format(StrResources.stValueNotValid, editValue.Text, StrResources.stInvalidData, MessageBoxButtons.OK, MessageBoxIcon.Warning));
                        cbxHoleTypeValue.Focus();
                        e.Cancel = true;
                        return;
                    }
            }
            else if ((cbxParameter.SelectedItem as ListItemHelper<int>).Payload == (int)RuleDataValue.MaterialType)
            {
                // Material type.
                if (cbxMaterialTypeValue.Properties.Items.Count == 0)
                {
                    // Re-entering an existing dialog with a modified material type list. Just accept a number.
                    if (!double.TryParse(editValue.Text, out val) || (val > 8 || val < 1))
                    {
                        // Applies the same 1 to 8 range as for hole types when the material list
                        // is empty.
                        MessageBoxEnh.Show(String.Format(StrResources.stValueNotValid, editValue.Text, StrResources.stInvalidData, MessageBoxButtons.OK, MessageBoxIcon.Warning));
                        cbxMaterialTypeValue.Focus();
                        e.Cancel = true;
                        return;
                    }
                }
                else
                    // Empty selection.
                    if (cbxMaterialTypeValue.SelectedIndex < 0)
                    {
                        // With a filled material list, only a missing selection is refused.
                        MessageBoxEnh.Show(String.Format(StrResources.stValueNotValid, editValue.Text, StrResources.stInvalidData, MessageBoxButtons.OK, MessageBoxIcon.Warning));
                        cbxMaterialTypeValue.Focus();
                        e.Cancel = true;
                        return;
                    }
            }
            else if ((cbxParameter.SelectedItem as ListItemHelper<int>).Payload == (int)RuleDataValue.FirstIntercept)
            {
                // First intercept- empty string or number.
                if (cbxIntercept.SelectedIndex < 0)
                {
                    // Index 0 is a valid choice meaning no intercept, so only a missing selection
                    // is refused.
                    MessageBoxEnh.Show(String.Format(StrResources.stValueNotValid, cbxIntercept.Text, StrResources.stInvalidData, MessageBoxButtons.OK, MessageBoxIcon.Warning));
                    cbxIntercept.Focus();
                    e.Cancel = true;
                    return;
                }
            }
            else if ((cbxParameter.SelectedItem as ListItemHelper<int>).Payload == (int)RuleDataValue.HoleID)
            {
                // Hole IDs are free text. Input made only of whitespace counts as empty and is
                // refused.
                if (editValue.Text.Trim() == "")
                {
                    MessageBoxEnh.Show(String.Format(StrResources.stValueNotValid, editValue.Text, StrResources.stInvalidData, MessageBoxButtons.OK, MessageBoxIcon.Warning));
                    editValue.Focus();
                    e.Cancel = true;
                    return;
                }
            }
            else if ((cbxParameter.SelectedItem as ListItemHelper<int>).Payload == (int)RuleDataValue.IsWet)
            {
                // Either true or false is accepted; only a missing selection is refused.
                if (cbxBoolValue.SelectedIndex == -1)
                {
                    MessageBoxEnh.Show(String.Format(StrResources.stValueNotValid, cbxBoolValue.Text, StrResources.stInvalidData, MessageBoxButtons.OK, MessageBoxIcon.Warning));
                    cbxBoolValue.Focus();
                    e.Cancel = true;
                    return;
                }
            }
            else if (!double.TryParse(editValue.Text, out val))
            {
                // Every remaining parameter is numeric, so its text must parse as a double in the
                // current culture. The range is not checked here.
                MessageBoxEnh.Show(String.Format(StrResources.stValueNotValid, editValue.Text, StrResources.stInvalidData, MessageBoxButtons.OK, MessageBoxIcon.Warning));
                editValue.Focus();
                e.Cancel = true;
                return;
            }

            // Preferences are saved only after all checks pass, so a refused OK does not store
            // them.
            _UIPrefs.Save();
        }

        /// <summary>
        /// Form load event handler. Setup form.
        /// </summary>
        private void frmEditLoadingDecisionDlg_Load(object sender, EventArgs e)
        {
            // Asks the prefs manager to restore and track only the form's size.
            _UIPrefs.RememberForm(UIPrefsFormResize.SizeOnly);

            // Decisions rule parameters
            cbxParameter.Properties.Items.Clear();

            // Each item carries its RuleDataValue as an int payload. The handlers and FindInList
            // rely on that payload, not on the item's position, so feature flags can leave gaps in
            // the list.
            cbxParameter.Properties.Items.Add(new ListItemHelper<int>(StrResources.stHoleLength, (int)RuleDataValue.HoleLength));
            cbxParameter.Properties.Items.Add(new ListItemHelper<int>(StrResources.stDiameter, (int)RuleDataValue.HoleDiameter));
            cbxParameter.Properties.Items.Add(new ListItemHelper<int>(StrResources.stHoleAngle, (int)RuleDataValue.HoleAngle));
            cbxParameter.Properties.Items.Add(new ListItemHelper<int>(StrResources.stDeckLen1, (int)RuleDataValue.DeckLen1));
            cbxParameter.Properties.Items.Add(new ListItemHelper<int>(StrResources.stDeckLen2, (int)RuleDataValue.DeckLen2));
            cbxParameter.Properties.Items.Add(new ListItemHelper<int>(StrResources.stDeckLen3, (int)RuleDataValue.DeckLen3));
            cbxParameter.Properties.Items.Add(new ListItemHelper<int>(StrResources.stDeckLen4, (int)RuleDataValue.DeckLen4));
            cbxParameter.Properties.Items.Add(new ListItemHelper<int>(StrResources.stDeckLen5, (int)RuleDataValue.DeckLen5));
            cbxParameter.Properties.Items.Add(new ListItemHelper<int>(StrResources.stDeckLen6, (int)RuleDataValue.DeckLen6));
            cbxParameter.Properties.Items.Add(new ListItemHelper<int>(StrResources.stDeckLen7, (int)RuleDataValue.DeckLen7));
            cbxParameter.Properties.Items.Add(new ListItemHelper<int>(StrResources.stDeckLen8, (int)RuleDataValue.DeckLen8));
            // Hole type is offered in every variant except SPQuarry.
            if (SPFeatures.Variant != SPFeatures.SPVariant.SPQuarry)
            {
                cbxParameter.Properties.Items.Add(new ListItemHelper<int>(StrResources.stHoleType, (int)RuleDataValue.HoleType));
            }
            if (SPFeatures.UseMaterialType)
            {
                cbxParameter.Properties.Items.Add(new ListItemHelper<int>(StrResources.stMaterialType, (int)RuleDataValue.MaterialType));
            }
            // Each further group of parameters appears only when its feature flag is on. A stored
            // rule that uses a hidden parameter is reset further down in this method.
            if (SPFeatures.AdvLoadingRules)
            {
                cbxParameter.Properties.Items.Add(new ListItemHelper<int>(StrResources.stWater, (int)RuleDataValue.TotalWater));
                cbxParameter.Properties.Items.Add(new ListItemHelper<int>(StrResources.stHoleId, (int)RuleDataValue.HoleID));
                cbxParameter.Properties.Items.Add(new ListItemHelper<int>(StrResources.stBackFill, (int)RuleDataValue.BackFill));
                cbxParameter.Properties.Items.Add(new ListItemHelper<int>(StrResources.stHoleArea, (int)RuleDataValue.HoleArea));
                cbxParameter.Properties.Items.Add(new ListItemHelper<int>(StrResources.stWetSides, (int)RuleDataValue.WetSides));
                cbxParameter.Properties.Items.Add(new ListItemHelper<int>(StrResources.stTemperature, (int)RuleDataValue.Temperature));
                cbxParameter.Properties.Items.Add(new ListItemHelper<int>(StrResources.stSpecificEnergy, (int)RuleDataValue.SpecificEnergy));
            }
            if (SPFeatures.AdvDrilling)
            {
                cbxParameter.Properties.Items.Add(new ListItemHelper<int>(StrResources.stBenchHeight, (int)RuleDataValue.BenchHeight));
            }
            if (SPFeatures.AdvHoleLayout)
            {
                cbxParameter.Properties.Items.Add(new ListItemHelper<int>(StrResources.stBurden, (int)RuleDataValue.Burden));
                cbxParameter.Properties.Items.Add(new ListItemHelper<int>(StrResources.stSpacing, (int)RuleDataValue.Spacing));
                cbxParameter.Properties.Items.Add(new ListItemHelper<int>(StrResources.stRowNum, (int)RuleDataValue.RowNumber));
                cbxParameter.Properties.Items.Add(new ListItemHelper<int>(StrResources.stBackRowNum, (int)RuleDataValue.RevRowNumber));
            }
            if (SPFeatures.UseHorizons)
            {
                cbxParameter.Properties.Items.Add(new ListItemHelper<int>(StrResources.stSegLength1, (int)RuleDataValue.SegLength1));
                cbxParameter.Properties.Items.Add(new ListItemHelper<int>(StrResources.stSegLength2, (int)RuleDataValue.SegLength2));
                cbxParameter.Properties.Items.Add(new ListItemHelper<int>(StrResources.stSegLength3, (int)RuleDataValue.SegLength3));
                cbxParameter.Properties.Items.Add(new ListItemHelper<int>(StrResources.stSegLength4, (int)RuleDataValue.SegLength4));
                cbxParameter.Properties.Items.Add(new ListItemHelper<int>(StrResources.stSegLength5, (int)RuleDataValue.SegLength5));
                cbxParameter.Properties.Items.Add(new ListItemHelper<int>(StrResources.stSegLength6, (int)RuleDataValue.SegLength6));
                cbxParameter.Properties.Items.Add(new ListItemHelper<int>(StrResources.stSegLength7, (int)RuleDataValue.SegLength7));
                // Segment lengths 8 to 13, intercepts G to L and their toe variants are added only
                // when Allow12Intercepts is set.
                if (SPFeatures.Allow12Intercepts)
                {
                    cbxParameter.Properties.Items.Add(new ListItemHelper<int>(StrResources.stSegLength8, (int)RuleDataValue.SegLength8));
                    cbxParameter.Properties.Items.Add(new ListItemHelper<int>(StrResources.stSegLength9, (int)RuleDataValue.SegLength9));
                    cbxParameter.Properties.Items.Add(new ListItemHelper<int>(StrResources.stSegLength10, (int)RuleDataValue.SegLength10));
                    cbxParameter.Properties.Items.Add(new ListItemHelper<int>(StrResources.stSegLength11, (int)RuleDataValue.SegLength11));
                    cbxParameter.Properties.Items.Add(new ListItemHelper<int>(StrResources.stSegLength12, (int)RuleDataValue.SegLength12));
                    cbxParameter.Properties.Items.Add(new ListItemHelper<int>(StrResources.stSegLength13, (int)RuleDataValue.SegLength13));
                }
                cbxParameter.Properties.Items.Add(new ListItemHelper<int>(StrResources.stInterceptA, (int)RuleDataValue.InterceptA));
                cbxParameter.Properties.Items.Add(new ListItemHelper<int>(StrResources.stInterceptB, (int)RuleDataValue.InterceptB));
                cbxParameter.Properties.Items.Add(new ListItemHelper<int>(StrResources.stInterceptC, (int)RuleDataValue.InterceptC));
                cbxParameter.Properties.Items.Add(new ListItemHelper<int>(StrResources.stInterceptD, (int)RuleDataValue.InterceptD));
                cbxParameter.Properties.Items.Add(new ListItemHelper<int>(StrResources.stInterceptE, (int)RuleDataValue.InterceptE));
                cbxParameter.Properties.Items.Add(new ListItemHelper<int>(StrResources.stInterceptF, (int)RuleDataValue.InterceptF));
                if (SPFeatures.Allow12Intercepts)
                {
                    cbxParameter.Properties.Items.Add(new ListItemHelper<int>(StrResources.stInterceptG, (int)RuleDataValue.InterceptG));
                    cbxParameter.Properties.Items.Add(new ListItemHelper<int>(StrResources.stInterceptH, (int)RuleDataValue.InterceptH));
                    cbxParameter.Properties.Items.Add(new ListItemHelper<int>(StrResources.stInterceptI, (int)RuleDataValue.InterceptI));
                    cbxParameter.Properties.Items.Add(new ListItemHelper<int>(StrResources.stInterceptJ, (int)RuleDataValue.InterceptJ));
                    cbxParameter.Properties.Items.Add(new ListItemHelper<int>(StrResources.stInterceptK, (int)RuleDataValue.InterceptK));
                    cbxParameter.Properties.Items.Add(new ListItemHelper<int>(StrResources.stInterceptL, (int)RuleDataValue.InterceptL));
                }
                cbxParameter.Properties.Items.Add(new ListItemHelper<int>(StrResources.stInterceptAToe, (int)RuleDataValue.InterceptAToe));
                cbxParameter.Properties.Items.Add(new ListItemHelper<int>(StrResources.stInterceptBToe, (int)RuleDataValue.InterceptBToe));
                cbxParameter.Properties.Items.Add(new ListItemHelper<int>(StrResources.stInterceptCToe, (int)RuleDataValue.InterceptCToe));
                cbxParameter.Properties.Items.Add(new ListItemHelper<int>(StrResources.stInterceptDToe, (int)RuleDataValue.InterceptDToe));
                cbxParameter.Properties.Items.Add(new ListItemHelper<int>(StrResources.stInterceptEToe, (int)RuleDataValue.InterceptEToe));
                cbxParameter.Properties.Items.Add(new ListItemHelper<int>(StrResources.stInterceptFToe, (int)RuleDataValue.InterceptFToe));
                if (SPFeatures.Allow12Intercepts)
                {                
                    cbxParameter.Properties.Items.Add(new ListItemHelper<int>(StrResources.stInterceptGToe, (int)RuleDataValue.InterceptGToe));
                    cbxParameter.Properties.Items.Add(new ListItemHelper<int>(StrResources.stInterceptHToe, (int)RuleDataValue.InterceptHToe));
                    cbxParameter.Properties.Items.Add(new ListItemHelper<int>(StrResources.stInterceptIToe, (int)RuleDataValue.InterceptIToe));
                    cbxParameter.Properties.Items.Add(new ListItemHelper<int>(StrResources.stInterceptJToe, (int)RuleDataValue.InterceptJToe));
                    cbxParameter.Properties.Items.Add(new ListItemHelper<int>(StrResources.stInterceptKToe, (int)RuleDataValue.InterceptKToe));
                    cbxParameter.Properties.Items.Add(new ListItemHelper<int>(StrResources.stInterceptLToe, (int)RuleDataValue.InterceptLToe));
                }
                cbxParameter.Properties.Items.Add(new ListItemHelper<int>(StrResources.stFirstIntercept, (int)RuleDataValue.FirstIntercept));
                if (SPFeatures.UseMWD)
                {
                    // The three log-data items take their label from the configured log source. If
                    // none applies, they use the generic hole log data text.
                    string mwdType = StrResources.stHoleLogData;
                    int logDataSource;
                    if (BlastContext.Context != null && BlastContext.Context.SPDefaultValues != null)
                    {
                        logDataSource = BlastContext.Context.SPDefaultValues.HoleLogDataSource;
                        // HoleLogDataSource is one-based, so 2 selects LogDataNames[1]. A value of
                        // 0, or one beyond the number of names, keeps the default label.
                        if (logDataSource > 0 && logDataSource <= BlastContext.Context.SPDefaultValues.LogDataNames.Count)
                            mwdType = BlastContext.Context.SPDefaultValues.LogDataNames[logDataSource - 1];
                    }
                    cbxParameter.Properties.Items.Add(new ListItemHelper<int>(StrResources.stMax + " " + mwdType, (int)RuleDataValue.MaxLogData));
                    cbxParameter.Properties.Items.Add(new ListItemHelper<int>(StrResources.stMin + " " + mwdType, (int)RuleDataValue.MinLogData));
                    cbxParameter.Properties.Items.Add(new ListItemHelper<int>(StrResources.stAverage + " " + mwdType, (int)RuleDataValue.AverageLogData));
                }
            }
            // IsWet and UnchargedCollar are offered whatever the feature flags are.
            cbxParameter.Properties.Items.Add(new ListItemHelper<int>(StrResources.stIsWet, (int)RuleDataValue.IsWet));
            cbxParameter.Properties.Items.Add(new ListItemHelper<int>(StrResources.stUnchargedCollar, (int)RuleDataValue.UnchargedCollar));

            _Setup = true; // Don;t want events yet!
            // Looks up the incoming parameter by its payload. A parameter hidden by the feature
            // flags gives -1.
            cbxParameter.SelectedIndex = ListItemHelperBase<string, int>.FindInList(cbxParameter.Properties.Items, (int) _Param);
            if (cbxParameter.SelectedIndex == -1)
            {
                cbxParameter.SelectedIndex = 0;
                // _Param is reset to the first item's payload, so the value returned on OK matches
                // what the user saw. The message tells the user that the rule's parameter changed.
                _Param = (RuleDataValue)(cbxParameter.SelectedItem as ListItemHelper<int>).Payload;
                MessageBoxEnh.Show(StrResources.stParamReset);
            }

            // Called while _Setup is still true from above. UpdateCondition sets it to false
            // itself on exit.
            UpdateCondition();

            // The angle legend is shown only for the HoleAngle parameter and only when
            // UnitsMgr.DrillZeroDown is false. The parameter change handler repeats this check.
            labHoleAngleLegend.Visible = !UnitsMgr.DrillZeroDown && _Param == RuleDataValue.HoleAngle;
            
            _Setup = false; // Get ready for events on user changes

        }

        void frmEditLoadingDecisionDlg_Shown(object sender, EventArgs e)
        {
            // Reports a view of this form to the analytics service each time it is shown.
            SHOTPlus.Services.AnalyticsService.Instance.TrackFormView(this);
        }

        /// <summary>
        /// Update the conditions list based on the current parameter.
        /// </summary>
        private void UpdateCondition()
        {
            // Guards the Items.Clear and SelectedIndex calls below, which raise cbxCondition's
            // change event. Without the guard, the handler would overwrite the remapped
            // _Condition.
            _Setup = true;
            // A type combo is shown only when it has entries; otherwise the text box takes over.
            // Exactly one value editor is visible at a time.
            cbxHoleTypeValue.Visible = _Param == RuleDataValue.HoleType && cbxHoleTypeValue.Properties.Items.Count > 0;
            cbxMaterialTypeValue.Visible = _Param == RuleDataValue.MaterialType && cbxMaterialTypeValue.Properties.Items.Count > 0;
            cbxIntercept.Visible = _Param == RuleDataValue.FirstIntercept;
            cbxBoolValue.Visible = _Param == RuleDataValue.IsWet;
            editValue.Visible = !cbxHoleTypeValue.Visible && !cbxMaterialTypeValue.Visible && !cbxIntercept.Visible && !cbxBoolValue.Visible;
            cbxCondition.Properties.Items.Clear();
            switch (_Param)
            {
                case RuleDataValue.HoleID:
                    cbxCondition.Properties.Items.Add(StrResources.stIncludes);
                    cbxCondition.Properties.Items.Add(StrResources.stMatches);
                    // The HoleID list offers only Includes and Matches. Equal therefore becomes
                    // Matches, and less-than or greater-than become Includes, before the index is
                    // computed.
                    if (_Condition == RuleCondition.rcEqual)
                        _Condition = RuleCondition.rcMatches;
                    else if (_Condition == RuleCondition.rcLessThan || _Condition == RuleCondition.rcGreaterThan)
                        _Condition = RuleCondition.rcIncludes;
                    // The list index is the enum value minus 3, the inverse of the +3 in
                    // cbxCondition_SelectedIndexChanged. A condition below that range gives a
                    // negative index, and the first item is selected instead.
                    cbxCondition.SelectedIndex = (int)_Condition - 3;
                    if (cbxCondition.SelectedIndex < 0)
                        cbxCondition.SelectedIndex = 0;
                    break;
                case RuleDataValue.HoleType:
                case RuleDataValue.MaterialType:
                case RuleDataValue.IsWet:
                    // A single Equal entry. _Condition is not changed here; Execute forces rcEqual
                    // afterwards.
                    cbxCondition.Properties.Items.Add(StrResources.stEqual);
                    cbxCondition.SelectedIndex = 0;
                    break;
                case RuleDataValue.HoleAngle:
                    // Uses the same three positions as the default case, with inclination wording
                    // for angles.
                    cbxCondition.Properties.Items.Add(StrResources.stInclindedLess);
                    cbxCondition.Properties.Items.Add(StrResources.stEqual);
                    cbxCondition.Properties.Items.Add(StrResources.stInclindedMore);
                    // Text-only conditions are mapped onto the numeric ones: Matches becomes equal
                    // and Includes becomes less-than.
                    if (_Condition == RuleCondition.rcMatches)
                        _Condition = RuleCondition.rcEqual;
                    else if (_Condition == RuleCondition.rcIncludes)
                        _Condition = RuleCondition.rcLessThan;
                    // The list index equals the enum value directly, matching the default case in
                    // cbxCondition_SelectedIndexChanged.
                    cbxCondition.SelectedIndex = (int)_Condition;
                    if (cbxCondition.SelectedIndex < 0)
                        cbxCondition.SelectedIndex = 0;
                    break;
                default:
                    cbxCondition.Properties.Items.Add(StrResources.stLessThanOrEqual);
                    cbxCondition.Properties.Items.Add(StrResources.stEqual);
                    cbxCondition.Properties.Items.Add(StrResources.stGreaterThan);
                    if (_Condition == RuleCondition.rcMatches)
                        _Condition = RuleCondition.rcEqual;
                    else if (_Condition == RuleCondition.rcIncludes)
                        _Condition = RuleCondition.rcLessThan;
                    // Uses the same direct mapping of index to enum value as the hole angle case.
                    cbxCondition.SelectedIndex = (int)_Condition;
                    if (cbxCondition.SelectedIndex < 0)
                        cbxCondition.SelectedIndex = 0;
                    break;
            }
            // Clears the guard unconditionally, so a caller that set _Setup earlier, such as Load,
            // finds it false afterwards.
            _Setup = false;
        }
        
        /// <summary>
        /// Parameter has been changed, update condition list.
        /// </summary>
        private void cbxParameter_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Ignores selection changes that code makes during setup.
            if (_Setup) return;
            // Reads the new parameter from the item's payload, then rebuilds the conditions and
            // editors. The old condition is remapped for the new parameter rather than reset.
            _Param = (RuleDataValue)(cbxParameter.SelectedItem as ListItemHelper<int>).Payload;
            UpdateCondition();

            labHoleAngleLegend.Visible = !UnitsMgr.DrillZeroDown && _Param == RuleDataValue.HoleAngle;
        }

        /// <summary>
        /// Condition has been changed, update record.
        /// </summary>
        private void cbxCondition_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Skips the changes caused by UpdateCondition rebuilding the list.
            if (_Setup) return;
            switch (_Param)
            {
                case RuleDataValue.HoleID:
                    // Index 0 (Includes) gives enum value 3, and index 1 (Matches) gives 4.
                    _Condition = (RuleCondition)cbxCondition.SelectedIndex + 3;
                    break;
                case RuleDataValue.HoleType:
                case RuleDataValue.MaterialType:
                case RuleDataValue.IsWet:
                    // The list has only index 0, which gives enum value 1.
                    _Condition = (RuleCondition)cbxCondition.SelectedIndex + 1;
                    break;
                default:
                    // For the three-entry lists, the index equals the enum value.
                    _Condition = (RuleCondition)cbxCondition.SelectedIndex;
                    break;
            }
            }

        // Implementation of IFormTranslationCheck
        #region IFormTranslationCheck Members

        public int GetNumTranslationViews()
        {
            // The dialog offers a single translation view.
            return 1;
        }

        /// <summary>
        /// The explicit interface members forward to the form's own Hide, Close and Location.
        /// </summary>
        void IFormTranslationCheck.Hide()
        {
            Hide();
        }

        void IFormTranslationCheck.Close()
        {
            Close();
        }

        public void ShowTranslationView(int view)
        {
            // Shows the form modelessly. The view number is ignored because there is only one
            // view.
            Show();
        }

        Point IFormTranslationCheck.Location
        {
            get { return Location; }
            set 
            { 
                Location = value; 
            }
        }

        #endregion

        #region Windows Form Designer generated code

        /// <summary>
        /// Holds the designer components, which Dispose releases.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private SimpleButton btnCancel;
        private SimpleButton btnOk;
        private ComboBoxEdit cbxParameter;
        private LabelControl labelControl1;
        private LabelControl labelControl2;
        private ComboBoxEdit cbxCondition;
        private LabelControl labelControl3;
        /// <summary>
        /// Free-text value editor. It is used for numeric values, row numbers and hole IDs, and for
        /// type numbers when a type list is empty.
        /// </summary>
        private TextEdit editValue;
        private TextEdit editDescription;
        private LabelControl labelControl4;
        /// <summary>
        /// Value combos. Only one of these, or editValue, is visible at a time, as set by
        /// UpdateCondition.
        /// </summary>
        private ComboBoxEdit cbxHoleTypeValue;
        private ComboBoxEdit cbxMaterialTypeValue;
        /// <summary>
        /// Intercept combo. Its thirteen items come from resources, and index 0 stands for no
        /// value.
        /// </summary>
        private ComboBoxEdit cbxIntercept;
        private LabelControl labHoleAngleLegend;
        private ComboBoxEdit cbxBoolValue;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Releases the designer components only when called with disposing true, that is from
            // Dispose and not from a finalizer.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the controls from resources and wires Load, Shown, FormClosing and both selection
        /// handlers. btnOk and btnCancel set the DialogResult that FormClosing checks, and
        /// AcceptButton and CancelButton map Enter and Escape to them.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmEditLoadingDecisionDlg));
            this.btnCancel = new SimpleButton();
            this.btnOk = new SimpleButton();
            this.cbxParameter = new ComboBoxEdit();
            this.labelControl1 = new LabelControl();
            this.labelControl2 = new LabelControl();
            this.cbxCondition = new ComboBoxEdit();
            this.labelControl3 = new LabelControl();
            this.editValue = new TextEdit();
            this.editDescription = new TextEdit();
            this.labelControl4 = new LabelControl();
            this.cbxHoleTypeValue = new ComboBoxEdit();
            this.cbxMaterialTypeValue = new ComboBoxEdit();
            this.cbxIntercept = new ComboBoxEdit();
            this.labHoleAngleLegend = new LabelControl();
            this.cbxBoolValue = new ComboBoxEdit();
            ((System.ComponentModel.ISupportInitialize)(this.cbxParameter.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cbxCondition.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.editValue.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.editDescription.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cbxHoleTypeValue.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cbxMaterialTypeValue.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cbxIntercept.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cbxBoolValue.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // btnCancel
            // 
            resources.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.DialogResult = DialogResult.Cancel;
            this.btnCancel.Name = "btnCancel";
            // 
            // btnOk
            // 
            resources.ApplyResources(this.btnOk, "btnOk");
            this.btnOk.DialogResult = DialogResult.OK;
            this.btnOk.Name = "btnOk";
            // 
            // cbxParameter
            // 
            resources.ApplyResources(this.cbxParameter, "cbxParameter");
            this.cbxParameter.Name = "cbxParameter";
            this.cbxParameter.Properties.Buttons.AddRange(new EditorButton[] {
            new EditorButton(((ButtonPredefines)(resources.GetObject("cbxParameter.Properties.Buttons"))))});
            this.cbxParameter.Properties.TextEditStyle = TextEditStyles.DisableTextEditor;
            this.cbxParameter.SelectedIndexChanged += new EventHandler(this.cbxParameter_SelectedIndexChanged);
            // 
            // labelControl1
            // 
            this.labelControl1.Appearance.Options.UseTextOptions = true;
            this.labelControl1.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            resources.ApplyResources(this.labelControl1, "labelControl1");
            this.labelControl1.Name = "labelControl1";
            // 
            // labelControl2
            // 
            this.labelControl2.Appearance.Options.UseTextOptions = true;
            this.labelControl2.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            resources.ApplyResources(this.labelControl2, "labelControl2");
            this.labelControl2.Name = "labelControl2";
            // 
            // cbxCondition
            // 
            resources.ApplyResources(this.cbxCondition, "cbxCondition");
            this.cbxCondition.Name = "cbxCondition";
            this.cbxCondition.Properties.Buttons.AddRange(new EditorButton[] {
            new EditorButton(((ButtonPredefines)(resources.GetObject("cbxCondition.Properties.Buttons"))))});
            this.cbxCondition.Properties.TextEditStyle = TextEditStyles.DisableTextEditor;
            this.cbxCondition.SelectedIndexChanged += new EventHandler(this.cbxCondition_SelectedIndexChanged);
            // 
            // labelControl3
            // 
            this.labelControl3.Appearance.Options.UseTextOptions = true;
            this.labelControl3.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            resources.ApplyResources(this.labelControl3, "labelControl3");
            this.labelControl3.Name = "labelControl3";
            // 
            // editValue
            // 
            resources.ApplyResources(this.editValue, "editValue");
            this.editValue.Name = "editValue";
            // 
            // editDescription
            // 
            resources.ApplyResources(this.editDescription, "editDescription");
            this.editDescription.Name = "editDescription";
            // 
            // labelControl4
            // 
            this.labelControl4.Appearance.Options.UseTextOptions = true;
            this.labelControl4.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            resources.ApplyResources(this.labelControl4, "labelControl4");
            this.labelControl4.Name = "labelControl4";
            // 
            // cbxHoleTypeValue
            // 
            resources.ApplyResources(this.cbxHoleTypeValue, "cbxHoleTypeValue");
            this.cbxHoleTypeValue.Name = "cbxHoleTypeValue";
            this.cbxHoleTypeValue.Properties.Buttons.AddRange(new EditorButton[] {
            new EditorButton(((ButtonPredefines)(resources.GetObject("cbxHoleTypeValue.Properties.Buttons"))))});
            this.cbxHoleTypeValue.Properties.TextEditStyle = TextEditStyles.DisableTextEditor;
            // 
            // cbxMaterialTypeValue
            // 
            resources.ApplyResources(this.cbxMaterialTypeValue, "cbxMaterialTypeValue");
            this.cbxMaterialTypeValue.Name = "cbxMaterialTypeValue";
            this.cbxMaterialTypeValue.Properties.Buttons.AddRange(new EditorButton[] {
            new EditorButton(((ButtonPredefines)(resources.GetObject("cbxMaterialTypeValue.Properties.Buttons"))))});
            this.cbxMaterialTypeValue.Properties.TextEditStyle = TextEditStyles.DisableTextEditor;
            // 
            // cbxIntercept
            // 
            resources.ApplyResources(this.cbxIntercept, "cbxIntercept");
            this.cbxIntercept.Name = "cbxIntercept";
            this.cbxIntercept.Properties.Buttons.AddRange(new EditorButton[] {
            new EditorButton(((ButtonPredefines)(resources.GetObject("cbxIntercept.Properties.Buttons"))))});
            this.cbxIntercept.Properties.Items.AddRange(new object[] {
            resources.GetString("cbxIntercept.Properties.Items"),
            resources.GetString("cbxIntercept.Properties.Items1"),
            resources.GetString("cbxIntercept.Properties.Items2"),
            resources.GetString("cbxIntercept.Properties.Items3"),
            resources.GetString("cbxIntercept.Properties.Items4"),
            resources.GetString("cbxIntercept.Properties.Items5"),
            resources.GetString("cbxIntercept.Properties.Items6"),
            resources.GetString("cbxIntercept.Properties.Items7"),
            resources.GetString("cbxIntercept.Properties.Items8"),
            resources.GetString("cbxIntercept.Properties.Items9"),
            resources.GetString("cbxIntercept.Properties.Items10"),
            resources.GetString("cbxIntercept.Properties.Items11"),
            resources.GetString("cbxIntercept.Properties.Items12")});
            this.cbxIntercept.Properties.TextEditStyle = TextEditStyles.DisableTextEditor;
            // 
            // labHoleAngleLegend
            // 
            this.labHoleAngleLegend.Appearance.ForeColor = ((Color)(resources.GetObject("labHoleAngleLegend.Appearance.ForeColor")));
            this.labHoleAngleLegend.Appearance.Options.UseForeColor = true;
            resources.ApplyResources(this.labHoleAngleLegend, "labHoleAngleLegend");
            this.labHoleAngleLegend.Name = "labHoleAngleLegend";
            // 
            // cbxBoolValue
            // 
            resources.ApplyResources(this.cbxBoolValue, "cbxBoolValue");
            this.cbxBoolValue.Name = "cbxBoolValue";
            this.cbxBoolValue.Properties.Buttons.AddRange(new EditorButton[] {
            new EditorButton(((ButtonPredefines)(resources.GetObject("cbxBoolValue.Properties.Buttons"))))});
            this.cbxBoolValue.Properties.TextEditStyle = TextEditStyles.DisableTextEditor;
            // 
            // frmEditLoadingDecisionDlg
            // 
            this.AcceptButton = this.btnOk;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.Controls.Add(this.cbxBoolValue);
            this.Controls.Add(this.labHoleAngleLegend);
            this.Controls.Add(this.editDescription);
            this.Controls.Add(this.labelControl4);
            this.Controls.Add(this.editValue);
            this.Controls.Add(this.labelControl3);
            this.Controls.Add(this.labelControl2);
            this.Controls.Add(this.cbxCondition);
            this.Controls.Add(this.labelControl1);
            this.Controls.Add(this.cbxParameter);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOk);
            this.Controls.Add(this.cbxMaterialTypeValue);
            this.Controls.Add(this.cbxHoleTypeValue);
            this.Controls.Add(this.cbxIntercept);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmEditLoadingDecisionDlg";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.FormClosing += new FormClosingEventHandler(this.frmEditLoadingDecisionDlg_FormClosing);
            this.Load += new EventHandler(this.frmEditLoadingDecisionDlg_Load);
            this.Shown += new EventHandler(this.frmEditLoadingDecisionDlg_Shown);
            ((System.ComponentModel.ISupportInitialize)(this.cbxParameter.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cbxCondition.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.editValue.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.editDescription.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cbxHoleTypeValue.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cbxMaterialTypeValue.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cbxIntercept.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cbxBoolValue.Properties)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
