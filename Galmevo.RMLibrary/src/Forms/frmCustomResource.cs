/*
 * Shows a dialog for the hand-entered fields of a custom resource or a drill. The static Execute
 * methods make the form, and Setup copies the resource's values into the controls. On OK, Apply
 * copies them back; the New variants then pass the new resource to the manager's AddResource.
 * Type, subtype and code are editable only for a CustomResource, and the diameter shows only for a
 * DrillResource.
 */
using System;
using System.Windows.Forms;
using Galmevo.RMLibrary.Properties;

namespace Galmevo.RMLibrary.Forms
{
    /// <summary>
    /// Enters or edits a product described by hand (a custom or extra resource), or a drill.
    /// </summary>
    public partial class frmCustomResource : Form
    {
        /// <summary>Resource types offered, in the order of the type list</summary>
        private static readonly string[] ResTypes = { "EXPL", "IS", "OTHER" };
        /// <summary>
        /// Parallel to ResTypes: row i gives the subtypes offered for type-list index i, and the
        /// last type has none.
        /// </summary>
        private static readonly string[][] SubTypes =
        {
            new[] { "BULK", "PACKAGED", "PRIMER", "DEVICE" },
            new[] { "CORD", "WIRE", "SURF", "INHOLE", "DELAY2" },
            new string[0]
        };

        public frmCustomResource()
        {
            InitializeComponent();
            // Added in ResTypes order, because the type list's SelectedIndex is used directly as
            // an index into ResTypes and SubTypes.
            cbxType.Items.AddRange(new object[] { StrResources.stExplosive, StrResources.stInitiatingSystem, StrResources.stOther });
        }

        /// <summary>
        /// Asks for a new custom product and adds it to the resources; false when cancelled.
        /// </summary>
        public static bool ExecuteNew(IWin32Window owner, RMResourceMgr mgr, out BaseResource resource)
        {
            // Starts with the last type, so the type list opens at index 2. When the user cancels,
            // nothing is added and resource stays null.
            CustomResource res = new CustomResource { ResType = "OTHER" };
            resource = null;
            if (!Execute(owner, mgr, res))
                return false;
            resource = mgr.AddResource(res);
            return true;
        }

        /// <summary>
        /// Asks for a new drill and adds it to the resources; false when cancelled.
        /// </summary>
        public static bool ExecuteNewDrill(IWin32Window owner, RMResourceMgr mgr, out BaseResource resource)
        {
            DrillResource drill = new DrillResource { IsCosmosProduct = false };
            resource = null;
            if (!Execute(owner, mgr, drill))
                return false;
            resource = mgr.AddResource(drill);
            return true;
        }

        /// <summary>
        /// Edits a custom, extra or drill resource; its fields change only on OK.
        /// </summary>
        public static bool Execute(IWin32Window owner, RMResourceMgr mgr, BaseResource resource)
        {
            using (frmCustomResource dlg = new frmCustomResource())
            {
                dlg.Setup(resource);
                if (dlg.ShowDialog(owner) != DialogResult.OK)
                    return false;
                dlg.Apply(resource);
                return true;
            }
        }

        private void Setup(BaseResource resource)
        {
            CustomResource custom = resource as CustomResource;
            DrillResource drill = resource as DrillResource;
            txtName.Text = resource.Name ?? "";
            txtAbbrev.Text = resource.Abbrev ?? "";
            txtGroup.Text = resource.Group ?? "";
            // A negative cost is shown as 0, since a NumericUpDown rejects values below its
            // minimum.
            numCost.Value = (decimal)Math.Max(0, resource.Cost);
            cbxType.Enabled = cbxSubType.Enabled = txtCode.Enabled = custom != null;
            if (custom != null)
            {
                // A ResType not found in ResTypes gives -1 from IndexOf and falls to index 0.
                // Setting SelectedIndex fills the subtype list before the subtype text is written.
                cbxType.SelectedIndex = Math.Max(0, Array.IndexOf(ResTypes, custom.ResType));
                cbxSubType.Text = custom.SubType ?? "";
                txtCode.Text = custom.ICICode ?? "";
            }
            lblDiameter.Visible = numDiameter.Visible = drill != null;
            if (drill != null)
                numDiameter.Value = (decimal)Math.Max((double)numDiameter.Minimum, Math.Min((double)numDiameter.Maximum, drill.Diameter));
            UpdateEnableState();
        }

        private void Apply(BaseResource resource)
        {
            resource.Name = txtName.Text.Trim();
            // A blank abbreviation falls back to the trimmed name; for example, name "Pump" with
            // an empty abbreviation stores "Pump" for both.
            resource.Abbrev = txtAbbrev.Text.Trim().Length > 0 ? txtAbbrev.Text.Trim() : resource.Name;
            resource.Group = txtGroup.Text.Trim();
            resource.Cost = (double)numCost.Value;
            if (resource is CustomResource custom)
            {
                custom.ResType = ResTypes[Math.Max(0, cbxType.SelectedIndex)];
                // Stored upper case; for example, "bulk" is saved as "BULK".
                custom.SubType = cbxSubType.Text.Trim().ToUpperInvariant();
                custom.ICICode = txtCode.Text.Trim();
            }
            if (resource is DrillResource drill)
                drill.Diameter = (double)numDiameter.Value;
        }

        private void UpdateEnableState()
        {
            // OK stays disabled until the name has non-blank text.
            btnOK.Enabled = txtName.Text.Trim().Length > 0;
        }

        private void txtName_TextChanged(object sender, EventArgs e)
        {
            UpdateEnableState();
        }

        private void cbxType_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The subtype text is saved and restored because clearing the items can wipe it, which
            // would lose a typed or loaded value.
            string current = cbxSubType.Text;
            cbxSubType.Items.Clear();
            if (cbxType.SelectedIndex >= 0)
                cbxSubType.Items.AddRange(SubTypes[cbxType.SelectedIndex]);
            cbxSubType.Text = current;
        }
    }
}
