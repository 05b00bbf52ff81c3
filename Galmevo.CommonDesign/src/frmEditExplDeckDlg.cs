// ----------------------------------------------------------------------------
//
// CommonDesign.frmEditExplDeckDlg.cs
//
// A form to edit a loading deck.
// ----------------------------------------------------------------------------

using System;
using System.Windows.Forms;

using Calnoza.WinForms;

using Galmevo.RMLibrary;
using QuateLio;
using Galmevo.WinForms;

namespace Galmevo.CommonDesign
{
    /// <summary>
    /// Explosive data form.
    /// </summary>
    public partial class frmEditExplDeckDlg : DevExpress.XtraEditors.XtraForm, IFormTranslationCheck
    {
        #region Attributes ...................................................

        private UserInterfacePrefsMgr _UIPrefs;            // Remember size and position.

        /// <summary>
        /// The deck being edited, set by Execute before the dialog shows. Each change handler
        /// writes straight into this object, so edits take effect on the caller's deck as they are
        /// made, and nothing in this form restores them when the dialog is cancelled.
        /// </summary>
        private HoleLoadingDeck _Deck = null;
        /// <summary>
        /// Explosives pick list, loaded in Load; its items fill cbxExplosive and carry the XRID
        /// used to look up the chosen resource.
        /// </summary>
        private PickList _ExplPicklist = null;

        /// <summary>
        /// UpdateWeights calls Refresh on this after every change, so Execute must be given an
        /// editor whenever Load gets far enough to call UpdateWeights.
        /// </summary>
        private ucLoadingEditor _Editor = null; // So can update chart.

        #endregion Attributes ...............................................

        private DevExpress.XtraEditors.SimpleButton btnCancel;
        private DevExpress.XtraEditors.SimpleButton btnOK;
        private DevExpress.XtraEditors.CheckEdit chkDecoupled;
        private DevExpress.XtraEditors.LabelControl labelControl3;
        private DevExpress.XtraEditors.LabelControl labUnits1;
        private DevExpress.XtraEditors.LabelControl labelControl1;
        private DevExpress.XtraEditors.SpinEdit editLength;
        private DevExpress.XtraEditors.CheckEdit chkPillow;
        private DevExpress.XtraEditors.ComboBoxEdit cbxExplosive;
        private DevExpress.XtraEditors.LabelControl labelControl4;
        private DevExpress.XtraEditors.LabelControl labUnits3;
        private DevExpress.XtraEditors.SpinEdit editWeight;
        private DevExpress.XtraEditors.LabelControl labelControl6;
        private DevExpress.XtraEditors.SpinEdit editItems;
        private DevExpress.XtraEditors.LabelControl labelControl8;
        private DevExpress.XtraEditors.LabelControl labUnits2;
        private DevExpress.XtraEditors.SpinEdit editTol;
        private DevExpress.XtraEditors.CheckEdit chkVariable;
        private DevExpress.XtraEditors.LabelControl labelControl2;
        private DevExpress.XtraEditors.SpinEdit editLoadingFactor;

        /// <summary>
        /// Show the dialog to edit the specified loading deck.
        /// </summary>
        public static bool Execute(IWin32Window owner, HoleLoadingDeck deck, ucLoadingEditor editor)
        {
            // The fields are set before ShowDialog because Load reads them; the using block
            // disposes the form once ShowDialog returns.
            using (frmEditExplDeckDlg dlg = new frmEditExplDeckDlg())
            {
                dlg._Deck = deck;
                dlg._Editor = editor;
                // The result is true only for an OK close. FormClosing can cancel an OK close when
                // the length is too short, which keeps the dialog open instead of returning.
                return dlg.ShowDialog(owner) == DialogResult.OK;
            }
        }

        public frmEditExplDeckDlg()
        {
            InitializeComponent();

            // Built after InitializeComponent because the manager takes the form itself.
            // RememberForm is called in Load and Save in FormClosing.
            _UIPrefs = new UserInterfacePrefsMgr(this);
        }

        // ...................................................................

        private void frmEditExplDeckDlg_Load(object sender, EventArgs e)
        {
            // Without a context or a deck, Load returns before filling any control, so the form
            // opens with its designer defaults.
            if (BlastContext.Context == null)
                return;
            if (_Deck == null)
                return;

            _UIPrefs.RememberForm(UIPrefsFormResize.TYPE_Resize);

            UIEditControlsMgr.SetUIEditors(this);

            _ExplPicklist = BlastContext.Context.PickLists.GetPickList(RMPickListMgr.GetExplosives, false, false);
            _ExplPicklist.FillList(cbxExplosive.Properties.Items);
            // Selects the pick-list entry whose id matches the deck's current explosive. Changing
            // the index can raise SelectedIndexChanged, so that handler may run here, before the
            // check boxes and tolerance are loaded.
            cbxExplosive.SelectedIndex = PickListItem.SearchPickList(cbxExplosive.Properties.Items, _Deck.Explosive.GetRID());

            // Fixup units for various uom.
            if (!UnitsMgr.IsMetric)
            {
                // In metric mode the unit labels keep their resource text; otherwise they show the
                // current length and weight unit strings.
                labUnits1.Text = "(" + UnitsMgr.UnitStr(UnitType.LENGTH) + ")";
                labUnits2.Text = "(" + UnitsMgr.UnitStr(UnitType.LENGTH) + ")";
                labUnits3.Text = "(" + UnitsMgr.UnitStr(UnitType.EDIT_WEIGHT) + ")";
            }

            // Setting Checked can raise the check boxes' EditValueChanged handlers, which write
            // the same value back to the deck and call UpdateWeights.
            chkPillow.Checked = _Deck.IsPillow;
            chkVariable.Checked = _Deck.Variable;

            editTol.Value = Convert.ToDecimal(_Deck.Tolerance);

            UpdateWeights();
        }

        // . . . . . . . . . . . . . . . . . . . . . . . . . . . . . . . . . .

        private void frmEditExplDeckDlg_Shown(object sender, EventArgs e)
        {
            SHOTPlus.Services.AnalyticsService.Instance.TrackFormView(this);
        }

        // ...................................................................

        private void UpdateWeights()
        {
            // Reads all four values back from the deck, so anything the deck derives from one
            // edited value appears in the other boxes. Weight and length are converted to display
            // units; item count and loading factor are shown as stored. Setting Value can raise
            // the edit handlers again, which write back and call this method, so the cycle settles
            // only once a written value matches the one shown.
            editWeight.Value = Convert.ToDecimal(UnitsMgr.Convert(_Deck.Weight, UnitType.EDIT_WEIGHT));
            editLength.Value = Convert.ToDecimal(UnitsMgr.Convert(_Deck.Length, UnitType.LENGTH));
            editItems.Value = Convert.ToDecimal(_Deck.NItems);
            editLoadingFactor.Value = Convert.ToDecimal(_Deck.LoadingFactor);

            // The item count is editable only for a packaged explosive in a non-variable deck.
            // Length and weight are locked whenever the deck is variable.
            editItems.Enabled = _Deck.Explosive.Packaged && !_Deck.Variable;
            editLength.Enabled = !_Deck.Variable;
            editWeight.Enabled = !_Deck.Variable;

            chkDecoupled.Checked = _Deck.Explosive.Decoupled;

            _Editor.Refresh();
        }

        // . . . . . . . . . . . . . . . . . . . . . . . . . . . . . . . . . .

        private void frmEditExplDeckDlg_FormClosing(object sender, FormClosingEventArgs e)
        {
            // A cancelled close skips both validation and saving the form's size and position.
            if (BlastContext.Context == null)
                return;
            if (this.DialogResult == DialogResult.Cancel)
                return;

            // Validate the form.
            if ((double)editLength.Value < 0.1)
            {
                // editLength holds the converted display value, so the 0.1 minimum applies in
                // whatever length unit is shown, for example 0.1 of a displayed unit rather than
                // of the internal unit.
                e.Cancel = true;
                MessageBoxEnh.Show(CommonDesign.Properties.StrResources.stInvldDeckLength);
            }

            // Runs even when the check above has cancelled the close, so the size and position are
            // saved on each OK attempt.
            _UIPrefs.Save();
        }

        // ...................................................................
        // IFormTranslationCheck interface.

        public int GetNumTranslationViews()
        {
            return 1;
        }

        /// <summary>
        /// Show the specified view of the dialog.
        /// </summary>
        public void ShowTranslationView(int view)
        {
            // Shows the form non-modally; the view number is ignored because only one view exists.
            base.Show();
        }

        // ...................................................................

        private void editLength_EditValueChanged(object sender, EventArgs e)
        {
            // ConvertExternal turns the displayed length back into the deck's unit, reversing the
            // Convert call in UpdateWeights.
            _Deck.Length = UnitsMgr.ConvertExternal(Convert.ToDouble(editLength.Value), UnitType.LENGTH);

            UpdateWeights();
        }

        // . . . . . . . . . . . . . . . . . . . . . . . . . . . . . . . . . .

        private void editWeight_EditValueChanged(object sender, EventArgs e)
        {
            _Deck.Weight = UnitsMgr.ConvertExternal(Convert.ToDouble(editWeight.Value), UnitType.EDIT_WEIGHT);

            UpdateWeights();
        }

        // . . . . . . . . . . . . . . . . . . . . . . . . . . . . . . . . . .

        private void editItems_EditValueChanged(object sender, EventArgs e)
        {
            // The designer caps this box at 10000 and formats it as "0.##", so a fractional item
            // count can reach the deck.
            _Deck.NItems = Convert.ToDouble(editItems.Value);

            UpdateWeights();
        }

        // . . . . . . . . . . . . . . . . . . . . . . . . . . . . . . . . . .

        private void editLoadingFactor_EditValueChanged(object sender, EventArgs e)
        {
            // The designer limits this box to a range of 0.01 to 100; the minimum is a decimal of
            // 1 with scale 2.
            _Deck.LoadingFactor = Convert.ToDouble(editLoadingFactor.Value);

            UpdateWeights();
        }

        // . . . . . . . . . . . . . . . . . . . . . . . . . . . . . . . . . .

        private void chkDecoupled_EditValueChanged(object sender, EventArgs e)
        {
            // The flag is set on the explosive first, so the self-assignment below runs its setter
            // with the new flag already in place.
            _Deck.Explosive.Decoupled = chkDecoupled.Checked;
            _Deck.LoadingFactor = _Deck.LoadingFactor;      // Force update.

            UpdateWeights();
        }

        // . . . . . . . . . . . . . . . . . . . . . . . . . . . . . . . . . .

        private void chkPillow_EditValueChanged(object sender, EventArgs e)
        {
            _Deck.IsPillow = chkPillow.Checked;

            UpdateWeights();
        }

        // . . . . . . . . . . . . . . . . . . . . . . . . . . . . . . . . . .

        private void chkVariable_EditValueChanged(object sender, EventArgs e)
        {
            // Unchecking goes through NotVariable instead of assigning false. UpdateWeights then
            // re-enables length and weight, and the item count if the explosive is packaged.
            if (chkVariable.Checked)
                _Deck.Variable = true;
            else
                _Deck.NotVariable();

            UpdateWeights();
        }

        // . . . . . . . . . . . . . . . . . . . . . . . . . . . . . . . . . .

        private void cbxExplosive_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (BlastContext.Context == null)
                return;

            // Replaces the deck's explosive with the resource looked up by the chosen item's XRID.
            // UpdateWeights then resets the decoupled box and the item-count enable state from the
            // new explosive.
            _Deck.Explosive = (ExplResource)BlastContext.Context.Resources
                .GetResource((cbxExplosive.SelectedItem as PickListItem).XRID);

            UpdateWeights();
        }
    }
}
