namespace Galmevo.RMLibrary.Forms
{
    partial class frmCustomResource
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmCustomResource));
            this.lblName = new System.Windows.Forms.Label();
            this.txtName = new System.Windows.Forms.TextBox();
            this.lblAbbrev = new System.Windows.Forms.Label();
            this.txtAbbrev = new System.Windows.Forms.TextBox();
            this.lblType = new System.Windows.Forms.Label();
            this.cbxType = new System.Windows.Forms.ComboBox();
            this.lblSubType = new System.Windows.Forms.Label();
            this.cbxSubType = new System.Windows.Forms.ComboBox();
            this.lblGroup = new System.Windows.Forms.Label();
            this.txtGroup = new System.Windows.Forms.TextBox();
            this.lblCode = new System.Windows.Forms.Label();
            this.txtCode = new System.Windows.Forms.TextBox();
            this.lblCost = new System.Windows.Forms.Label();
            this.numCost = new System.Windows.Forms.NumericUpDown();
            this.lblDiameter = new System.Windows.Forms.Label();
            this.numDiameter = new System.Windows.Forms.NumericUpDown();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.numCost)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numDiameter)).BeginInit();
            this.SuspendLayout();
            // Labels on the left, fields on the right, a row every 28 pixels
            System.Windows.Forms.Control[][] rows =
            {
                new System.Windows.Forms.Control[] { this.lblName, this.txtName },
                new System.Windows.Forms.Control[] { this.lblAbbrev, this.txtAbbrev },
                new System.Windows.Forms.Control[] { this.lblType, this.cbxType },
                new System.Windows.Forms.Control[] { this.lblSubType, this.cbxSubType },
                new System.Windows.Forms.Control[] { this.lblGroup, this.txtGroup },
                new System.Windows.Forms.Control[] { this.lblCode, this.txtCode },
                new System.Windows.Forms.Control[] { this.lblCost, this.numCost },
                new System.Windows.Forms.Control[] { this.lblDiameter, this.numDiameter },
            };
            for (int i = 0; i < rows.Length; i++)
            {
                rows[i][0].Location = new System.Drawing.Point(12, 15 + i * 28);
                rows[i][0].Size = new System.Drawing.Size(110, 20);
                rows[i][1].Location = new System.Drawing.Point(128, 12 + i * 28);
                rows[i][1].Size = new System.Drawing.Size(220, 22);
                rows[i][1].TabIndex = i;
            }
            this.lblName.Name = "lblName";
            this.txtName.Name = "txtName";
            this.txtName.TextChanged += new System.EventHandler(this.txtName_TextChanged);
            this.lblAbbrev.Name = "lblAbbrev";
            this.txtAbbrev.Name = "txtAbbrev";
            this.lblType.Name = "lblType";
            this.cbxType.Name = "cbxType";
            this.cbxType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbxType.SelectedIndexChanged += new System.EventHandler(this.cbxType_SelectedIndexChanged);
            this.lblSubType.Name = "lblSubType";
            this.cbxSubType.Name = "cbxSubType";
            this.lblGroup.Name = "lblGroup";
            this.txtGroup.Name = "txtGroup";
            this.lblCode.Name = "lblCode";
            this.txtCode.Name = "txtCode";
            this.lblCost.Name = "lblCost";
            this.numCost.Name = "numCost";
            this.numCost.DecimalPlaces = 2;
            this.numCost.Maximum = new decimal(1000000);
            this.lblDiameter.Name = "lblDiameter";
            this.numDiameter.Name = "numDiameter";
            this.numDiameter.DecimalPlaces = 1;
            this.numDiameter.Minimum = new decimal(10);
            this.numDiameter.Maximum = new decimal(1000);
            this.numDiameter.Value = new decimal(89);
            // 
            // btnOK
            // 
            this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOK.Location = new System.Drawing.Point(192, 240);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(75, 25);
            this.btnOK.TabIndex = 8;
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(273, 240);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 25);
            this.btnCancel.TabIndex = 9;
            // 
            // frmCustomResource
            // 
            this.AcceptButton = this.btnOK;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(360, 277);
            foreach (System.Windows.Forms.Control[] row in rows)
                this.Controls.AddRange(row);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.btnCancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmCustomResource";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            foreach (System.Windows.Forms.Control control in this.Controls)
                resources.ApplyResources(control, control.Name);
            resources.ApplyResources(this, "$this");
            ((System.ComponentModel.ISupportInitialize)(this.numCost)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numDiameter)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion

        private System.Windows.Forms.Label lblName;
        private System.Windows.Forms.TextBox txtName;
        private System.Windows.Forms.Label lblAbbrev;
        private System.Windows.Forms.TextBox txtAbbrev;
        private System.Windows.Forms.Label lblType;
        private System.Windows.Forms.ComboBox cbxType;
        private System.Windows.Forms.Label lblSubType;
        private System.Windows.Forms.ComboBox cbxSubType;
        private System.Windows.Forms.Label lblGroup;
        private System.Windows.Forms.TextBox txtGroup;
        private System.Windows.Forms.Label lblCode;
        private System.Windows.Forms.TextBox txtCode;
        private System.Windows.Forms.Label lblCost;
        private System.Windows.Forms.NumericUpDown numCost;
        private System.Windows.Forms.Label lblDiameter;
        private System.Windows.Forms.NumericUpDown numDiameter;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.Button btnCancel;
    }
}
