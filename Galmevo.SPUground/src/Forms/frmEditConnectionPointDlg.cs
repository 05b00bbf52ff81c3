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
    /// Edits connection points: the elevation of a single one and the layer of all (a layer that differs between them
    /// is left as it is unless one is picked).
    /// </summary>
    public class frmEditConnectionPointDlg : XtraForm
    {
        readonly SpinEdit spinElevation = new SpinEdit { Left = 90, Top = 12, Width = 180 };
        readonly ucLayerEdit ucLayerEdit1 = new ucLayerEdit { Left = 90, Top = 44, Width = 180 };
        List<BaseEntity> _Entities;

        public static bool Execute(IWin32Window parent, IEntityOwner owner, List<BaseEntity> entities)
        {
            using (frmEditConnectionPointDlg frm = new frmEditConnectionPointDlg())
            {
                frm._Entities = entities;
                frm.ucLayerEdit1.LayerManager = owner.LayerManager as BaseLayerManager;
                // SetControls needs the entities and the layer manager, so it runs after both are
                // assigned and before the form is shown.
                frm.SetControls();
                if (frm.ShowDialog(parent) != DialogResult.OK)
                    return false;
                frm.GetControls();
                return true;
            }
        }

        public frmEditConnectionPointDlg()
        {
            Text = strResources.stEditGroupConnPoints;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            MinimizeBox = MaximizeBox = false;
            ClientSize = new System.Drawing.Size(290, 120);
            SimpleButton btnOK = new SimpleButton { Text = strResources.stOK, DialogResult = DialogResult.OK, Left = 110, Top = 82, Width = 75 };
            SimpleButton btnCancel = new SimpleButton { Text = strResources.stCancel, DialogResult = DialogResult.Cancel, Left = 195, Top = 82, Width = 75 };
            Controls.AddRange(new Control[] {
                new LabelControl { Text = strResources.stElevation, Left = 12, Top = 15 }, spinElevation,
                new LabelControl { Text = strResources.stLayer, Left = 12, Top = 47 }, ucLayerEdit1, btnOK, btnCancel });
            AcceptButton = btnOK;
            CancelButton = btnCancel;
        }

        void SetControls()
        {
            // Entities that are not connection points are ignored. If there are none, the controls
            // keep their defaults and OK changes nothing.
            SPConnectionPoint first = _Entities.OfType<SPConnectionPoint>().FirstOrDefault();
            if (first == null)
                return;
            spinElevation.Value = (decimal)first.Coords.Z;
            // Count covers every passed entity, not only connection points, so the elevation is
            // editable only when exactly one entity was passed.
            spinElevation.Enabled = _Entities.Count == 1;
            ucLayerEdit1.Layer = first.Layer;
            // Mixed is computed over all passed entities, so one differing layer leaves every
            // layer unchanged unless the user picks one.
            ucLayerEdit1.Mixed = _Entities.Any(x => x.Layer != first.Layer);
        }

        void GetControls()
        {
            foreach (SPConnectionPoint point in _Entities.OfType<SPConnectionPoint>())
            {
                // Z is written and ties are updated only for a single entity whose elevation
                // actually changed.
                if (_Entities.Count == 1 && (double)spinElevation.Value != point.Coords.Z)
                {
                    point.Coords.Z = (double)spinElevation.Value;
                    point.UpdateTies();
                }
                // The layer is applied only when one is picked and the editor is no longer mixed.
                if (!ucLayerEdit1.Mixed && ucLayerEdit1.Layer != null)
                    point.Layer = ucLayerEdit1.Layer;
                // Every connection point is invalidated, whether or not anything changed.
                point.InvalidateDisplay();
            }
        }
    }
}
