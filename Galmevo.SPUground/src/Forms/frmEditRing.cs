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
    /// Edits rings and planes: the ID of a single one and the layer of all (a layer that differs between them is left
    /// as it is unless one is picked).
    /// </summary>
    public class frmEditRing : XtraForm
    {
        /// <summary>
        /// The form has no designer file, so controls are positioned by hand here.
        /// </summary>
        readonly TextEdit textID = new TextEdit { Left = 90, Top = 12, Width = 180 };
        readonly ucLayerEdit ucLayerEdit1 = new ucLayerEdit { Left = 90, Top = 44, Width = 180 };
        List<BaseEntity> _Entities;

        /// <summary>
        /// Returns true only on OK. Nothing is written to the entities unless the dialog closes
        /// with OK.
        /// </summary>
        public static bool Execute(IWin32Window parent, IEntityOwner owner, List<BaseEntity> entities)
        {
            using (frmEditRing frm = new frmEditRing())
            {
                frm._Entities = entities;
                frm.ucLayerEdit1.LayerManager = owner.LayerManager as BaseLayerManager;
                // Filled before ShowDialog so the controls already hold the first ring's values
                // when shown.
                frm.SetControls();
                if (frm.ShowDialog(parent) != DialogResult.OK)
                    return false;
                frm.GetControls();
                return true;
            }
        }

        public frmEditRing()
        {
            Text = strResources.stEditGroupRings;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            MinimizeBox = MaximizeBox = false;
            ClientSize = new System.Drawing.Size(290, 120);
            SimpleButton btnOK = new SimpleButton { Text = strResources.stOK, DialogResult = DialogResult.OK, Left = 110, Top = 82, Width = 75 };
            SimpleButton btnCancel = new SimpleButton { Text = strResources.stCancel, DialogResult = DialogResult.Cancel, Left = 195, Top = 82, Width = 75 };
            Controls.AddRange(new Control[] {
                new LabelControl { Text = strResources.stID, Left = 12, Top = 15 }, textID,
                new LabelControl { Text = strResources.stLayer, Left = 12, Top = 47 }, ucLayerEdit1, btnOK, btnCancel });
            AcceptButton = btnOK;
            CancelButton = btnCancel;
        }

        void SetControls()
        {
            SPUGBasePlane first = _Entities.OfType<SPUGBasePlane>().FirstOrDefault();
            // With no plane in the list the controls keep their defaults, and GetControls writes
            // nothing.
            if (first == null)
                return;
            textID.Text = first.ID;
            // Count includes non-plane entities, so one plane selected with another entity still
            // disables the ID.
            textID.Enabled = _Entities.Count == 1;
            ucLayerEdit1.Layer = first.Layer;
            // Compares the layers of every entity in the list, not only of planes.
            ucLayerEdit1.Mixed = _Entities.Any(x => x.Layer != first.Layer);
        }

        void GetControls()
        {
            foreach (SPUGBasePlane ring in _Entities.OfType<SPUGBasePlane>())
            {
                // Matches the Enabled rule above: the ID is written only for a single selected
                // entity.
                if (_Entities.Count == 1)
                    ring.ID = textID.Text;
                // A null layer means none was picked, so each ring keeps its own.
                if (!ucLayerEdit1.Mixed && ucLayerEdit1.Layer != null)
                    ring.Layer = ucLayerEdit1.Layer;
                ring.InvalidateDisplay();
            }
        }
    }
}
