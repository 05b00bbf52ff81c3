/*
 * Edits one or more plan entities in a modal dialog. Execute shows the form, the Load handler
 * fills the controls from the first entity and flags each field Mixed where the other entities
 * differ, and only after OK does GetControls write the values back. The ID is written only when a
 * single entity is edited, and a field still flagged Mixed is written to no entity. Window size is
 * remembered through the preferences manager, which saves on closing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using Galmevo.EVLibrary;
using Galmevo.SPUground.Entities;
using Galmevo.WinForms;
using Calnoza.WinForms;

namespace Galmevo.SPUground.Forms
{
    public partial class frmEditPlanClass : XtraForm, IFormTranslationCheck
    {
        private List<Galmevo.EVLibrary.BaseEntity> _Entities;
        private UserInterfacePrefsMgr _UIPrefs;
        private bool _TransCheck = false;

        /// <summary>
        /// GetControls runs after ShowDialog returns but before the using block disposes the form,
        /// so the control values are still readable; on Cancel the entities are left untouched.
        /// </summary>
        public static bool Execute(IWin32Window parent, Galmevo.EVLibrary.IEntityOwner owner, List<Galmevo.EVLibrary.BaseEntity> entities)
        {
            using (frmEditPlanClass frm = new frmEditPlanClass())
            {
                frm._Entities = entities;
                frm.ucLayerEdit1.LayerManager = owner.LayerManager as BaseLayerManager;
                if (frm.ShowDialog(parent) == DialogResult.OK)
                {
                    frm.GetControls();
                    return true;
                }
                else return false;
            }
        }

        public frmEditPlanClass()
        {
            InitializeComponent();
            _UIPrefs = new Calnoza.WinForms.UserInterfacePrefsMgr(this);
        }

        private void frmEditPlanClass_Load(object sender, EventArgs e)
        {
            // In translation check mode the preference, editor and value setup is skipped
            // entirely.
            if (_TransCheck) return;   // Translation check mode
            _UIPrefs.RememberForm(UIPrefsFormResize.SizeOnly);
            UIEditControlsMgr.SetUIEditors(this);
            SetControls();
            UpdateEnableState(); 
        }

        private void frmEditPlanClass_FormClosing(object sender, FormClosingEventArgs e)
        {
            _UIPrefs.Save();
        }

        private void UpdateEnableState()
        {
        }

        private void SetControls()
        {
            if (_Entities == null) return;
            // With several entities only the title changes to the group wording; the controls
            // still show the first entity's values.
            if (_Entities.Count > 1) // Mixed
            {
                Text = Properties.strResources.stEditGroupPlans;
            }

            if (_Entities.Count > 0)
            {
                // The first entity is the reference; if it is not a SPUGPlanClass the controls
                // keep their designer defaults.
                SPUGPlanClass plan = _Entities[0] as SPUGPlanClass;
                if (plan != null)
                {
                    
                    ucLayerEdit1.Layer = plan.Layer;
                    textID.Text = plan.ID;
                    spinElevation.Value = plan.Elevation;

                    // Use layer colors option
                    if (AppUtils.UserData.asBool("General/UseLayerColors", false))
                    {
                        labelControl3.Enabled = false;
                        ucColorEdit1.Enabled = false;
                    }
                    ucColorEdit1.Value = plan.DrawingColor;


                    foreach (var p in _Entities.Skip(1).OfType<SPUGPlanClass>())
                    {
                        if (p.Layer != plan.Layer) ucLayerEdit1.Mixed = true;

                        if (p.DrawingColor != plan.DrawingColor)
                            ucColorEdit1.Mixed = true;

                        // Elevations within 0.1 of the first count as equal: 10.0 and 10.05 leave
                        // the field unmixed, while 10.0 and 10.2 set Mixed.
                        if (Math.Abs(p.Elevation - plan.Elevation) > 0.1)
                            spinElevation.Mixed = true;
                    }
                }
            }

        }

        private void GetControls()
        {            
            // A group edit leaves every ID as it was.
            if (_Entities.Count == 1) // Single edit
            {
                (_Entities[0] as SPUGPlanClass).ID = textID.Text;
            }

            // A field still flagged Mixed is skipped, so the differing values across the group are
            // kept; otherwise the shown value overwrites every entity.
            foreach (SPUGPlanClass plan in _Entities)
            {
                if (!ucLayerEdit1.Mixed)
                    plan.Layer = ucLayerEdit1.Layer;

                if (!ucColorEdit1.Mixed)                   
                    plan.DrawingColor = ucColorEdit1.Value;

                if (!spinElevation.Mixed)
                    plan.Elevation = spinElevation.Value;
               
            }
        }        

        #region ================== Implementation of IFormTranslationCheck

		/// <summary>
		/// Translation check uses a single view, the form itself shown modelessly.
		/// </summary>
		public int GetNumTranslationViews()
        {
            return 1;
        }
        public void ShowTranslationView(int view)
        {
            Show();
        }

		#endregion
    }
}
