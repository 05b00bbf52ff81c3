namespace Galmevo.RMLibrary.Forms
{
    partial class frmEditProductSubstitutionsDlg
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
                components.Dispose();
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmEditProductSubstitutionsDlg));
            this.listProducts = new System.Windows.Forms.ListView();
            this.colProduct = new System.Windows.Forms.ColumnHeader();
            this.colKind = new System.Windows.Forms.ColumnHeader();
            this.colReplacement = new System.Windows.Forms.ColumnHeader();
            this.lblReplacement = new System.Windows.Forms.Label();
            this.cbxReplacement = new System.Windows.Forms.ComboBox();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // listProducts
            // 
            this.listProducts.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.listProducts.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] { this.colProduct, this.colKind, this.colReplacement });
            this.listProducts.FullRowSelect = true;
            this.listProducts.HideSelection = false;
            this.listProducts.Location = new System.Drawing.Point(12, 12);
            this.listProducts.MultiSelect = false;
            this.listProducts.Name = "listProducts";
            this.listProducts.Size = new System.Drawing.Size(560, 260);
            this.listProducts.TabIndex = 0;
            this.listProducts.View = System.Windows.Forms.View.Details;
            this.listProducts.SelectedIndexChanged += new System.EventHandler(this.listProducts_SelectedIndexChanged);
            this.colProduct.Width = 220;
            this.colKind.Width = 110;
            this.colReplacement.Width = 220;
            // 
            // lblReplacement
            // 
            this.lblReplacement.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
            this.lblReplacement.Location = new System.Drawing.Point(12, 285);
            this.lblReplacement.Name = "lblReplacement";
            this.lblReplacement.Size = new System.Drawing.Size(100, 20);
            // 
            // cbxReplacement
            // 
            this.cbxReplacement.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.cbxReplacement.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbxReplacement.Location = new System.Drawing.Point(118, 282);
            this.cbxReplacement.Name = "cbxReplacement";
            this.cbxReplacement.Size = new System.Drawing.Size(454, 22);
            this.cbxReplacement.TabIndex = 1;
            this.cbxReplacement.SelectedIndexChanged += new System.EventHandler(this.cbxReplacement_SelectedIndexChanged);
            // 
            // btnOK
            // 
            this.btnOK.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
            this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOK.Location = new System.Drawing.Point(416, 316);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(75, 25);
            this.btnOK.TabIndex = 2;
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(497, 316);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 25);
            this.btnCancel.TabIndex = 3;
            // 
            // frmEditProductSubstitutionsDlg
            // 
            this.AcceptButton = this.btnOK;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(584, 353);
            this.Controls.Add(this.listProducts);
            this.Controls.Add(this.lblReplacement);
            this.Controls.Add(this.cbxReplacement);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.btnCancel);
            this.MinimizeBox = false;
            this.Name = "frmEditProductSubstitutionsDlg";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            foreach (System.Windows.Forms.Control control in this.Controls)
                resources.ApplyResources(control, control.Name);
            resources.ApplyResources(this.colProduct, "colProduct");
            resources.ApplyResources(this.colKind, "colKind");
            resources.ApplyResources(this.colReplacement, "colReplacement");
            resources.ApplyResources(this, "$this");
            this.ResumeLayout(false);
        }
        #endregion

        private System.Windows.Forms.ListView listProducts;
        private System.Windows.Forms.ColumnHeader colProduct;
        private System.Windows.Forms.ColumnHeader colKind;
        private System.Windows.Forms.ColumnHeader colReplacement;
        private System.Windows.Forms.Label lblReplacement;
        private System.Windows.Forms.ComboBox cbxReplacement;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.Button btnCancel;
    }
}
