using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using Galmevo.EVLibrary;
using Galmevo.EVLibrary.Forms;
using Galmevo.SPUground.Entities;
using Galmevo.SPUground.Properties;

namespace Galmevo.SPUground.Forms
{
    /// <summary>
    /// Edits surfaces: how they are drawn, how far their outline cuts in (concavity, 10 none to 1 most) and their
    /// layer. A value that differs between them is left as it is unless it is changed (the concavity shown is the
    /// first one's).
    /// </summary>
    public class frmEditSurfaceDlg : XtraForm
    {
        readonly ComboBoxEdit comboDisplay = new ComboBoxEdit { Left = 90, Top = 12, Width = 180 };
        readonly SpinEdit spinConcavity = new SpinEdit { Left = 90, Top = 44, Width = 180 };
        readonly ucLayerEdit ucLayerEdit1 = new ucLayerEdit { Left = 90, Top = 76, Width = 180 };
        List<SPSurfaceClass> _Surfaces;

        /// <summary>
        /// Returns false without showing the dialog when the list holds no surface.
        /// </summary>
        public static bool Execute(IWin32Window parent, IEntityOwner owner, List<BaseEntity> entities)
        {
            using (frmEditSurfaceDlg frm = new frmEditSurfaceDlg())
            {
                frm._Surfaces = entities.OfType<SPSurfaceClass>().ToList();
                if (frm._Surfaces.Count == 0)
                    return false;
                frm.ucLayerEdit1.LayerManager = owner.LayerManager as BaseLayerManager;
                SPSurfaceClass first = frm._Surfaces[0];
                // When the modes differ the combo stays empty. GetControls then writes no mode
                // unless the user picks one.
                if (frm._Surfaces.All(x => x.DisplayMode == first.DisplayMode))
                    frm.comboDisplay.EditValue = first.DisplayMode;
                // The spin edit accepts 1 to 10 (set in the constructor), so a stored concavity is
                // shown in that range.
                frm.spinConcavity.Value = first.Concavity;
                frm.ucLayerEdit1.Layer = first.Layer;
                frm.ucLayerEdit1.Mixed = frm._Surfaces.Any(x => x.Layer != first.Layer);
                if (frm.ShowDialog(parent) != DialogResult.OK)
                    return false;
                // The first surface is passed so GetControls can tell whether the concavity was
                // edited.
                frm.GetControls(first);
                return true;
            }
        }

        public frmEditSurfaceDlg()
        {
            Text = strResources.stSurfaceClass;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            MinimizeBox = MaximizeBox = false;
            ClientSize = new System.Drawing.Size(290, 150);
            // The items are the boxed enum values themselves, so EditValue can be matched back to
            // SPSurfaceDisplayMode.
            foreach (object mode in Enum.GetValues(typeof(SPSurfaceDisplayMode)))
                comboDisplay.Properties.Items.Add(mode);
            spinConcavity.Properties.MinValue = 1;
            spinConcavity.Properties.MaxValue = 10;
            SimpleButton btnOK = new SimpleButton { Text = strResources.stOK, DialogResult = DialogResult.OK, Left = 110, Top = 114, Width = 75 };
            SimpleButton btnCancel = new SimpleButton { Text = strResources.stCancel, DialogResult = DialogResult.Cancel, Left = 195, Top = 114, Width = 75 };
            Controls.AddRange(new Control[] {
                new LabelControl { Text = "Display", Left = 12, Top = 15 }, comboDisplay,
                new LabelControl { Text = "Concavity", Left = 12, Top = 47 }, spinConcavity,
                new LabelControl { Text = strResources.stLayer, Left = 12, Top = 79 }, ucLayerEdit1, btnOK, btnCancel });
            AcceptButton = btnOK;
            CancelButton = btnCancel;
        }

        void GetControls(SPSurfaceClass first)
        {
            // The edit counts as a change only against the first surface. For example, with
            // concavities 5 and 8, leaving the spin at 5 keeps both as they are, while setting it
            // to 7 makes both 7.
            bool concavityChanged = (int)spinConcavity.Value != first.Concavity;
            foreach (SPSurfaceClass surface in _Surfaces)
            {
                // An empty combo gives a null EditValue, which fails the pattern, so each surface
                // keeps its mode.
                if (comboDisplay.EditValue is SPSurfaceDisplayMode mode)
                    surface.DisplayMode = mode;
                if (concavityChanged)
                    surface.Concavity = (int)spinConcavity.Value;
                // Layer is written only when it is not mixed and one was picked.
                if (!ucLayerEdit1.Mixed && ucLayerEdit1.Layer != null)
                    surface.Layer = ucLayerEdit1.Layer;
                // Every surface is redrawn, even when no field changed.
                surface.InvalidateDisplay();
            }
        }
    }
}
