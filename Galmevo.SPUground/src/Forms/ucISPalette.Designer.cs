#nullable disable
namespace Galmevo.SPUground.Forms
{
	partial class ucISPalette
	{
		private System.ComponentModel.IContainer components = null;

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Component Designer generated code

		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ucISPalette));
			this.contextMenuStrip1 = new System.Windows.Forms.ContextMenuStrip(this.components);
			this.toolStripMenuSelectProduct = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripMenuClearProduct = new System.Windows.Forms.ToolStripMenuItem();
			this.rgpBend = new DevExpress.XtraEditors.RadioGroup();
			this.pictureBox1 = new System.Windows.Forms.PictureBox();
			this.btnDummyHole = new DevExpress.XtraEditors.CheckButton();
			this.checkButton10 = new DevExpress.XtraEditors.CheckButton();
			this.btnAddProduct = new DevExpress.XtraEditors.SimpleButton();
			this.checkButton1 = new DevExpress.XtraEditors.CheckButton();
			this.checkButton2 = new DevExpress.XtraEditors.CheckButton();
			this.checkButton3 = new DevExpress.XtraEditors.CheckButton();
			this.checkButton4 = new DevExpress.XtraEditors.CheckButton();
			this.checkButton5 = new DevExpress.XtraEditors.CheckButton();
			this.checkButton6 = new DevExpress.XtraEditors.CheckButton();
			this.checkButton7 = new DevExpress.XtraEditors.CheckButton();
			this.checkButton8 = new DevExpress.XtraEditors.CheckButton();
			this.checkButton9 = new DevExpress.XtraEditors.CheckButton();
			this.checkButton11 = new DevExpress.XtraEditors.CheckButton();
			this.checkButton12 = new DevExpress.XtraEditors.CheckButton();
			this.panelBendy = new DevExpress.XtraEditors.PanelControl();
			this.panelOptions = new DevExpress.XtraEditors.PanelControl();
			this.chkMuliple = new DevExpress.XtraEditors.CheckEdit();
			this.chkAutoConnect = new DevExpress.XtraEditors.CheckEdit();
			this.contextMenuStrip1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.rgpBend.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.panelBendy)).BeginInit();
			this.panelBendy.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.panelOptions)).BeginInit();
			this.panelOptions.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.chkMuliple.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.chkAutoConnect.Properties)).BeginInit();
			this.SuspendLayout();
			// 
			// contextMenuStrip1
			// 
			this.contextMenuStrip1.ImageScalingSize = new System.Drawing.Size(20, 20);
			this.contextMenuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this.toolStripMenuSelectProduct,
			this.toolStripMenuClearProduct});
			this.contextMenuStrip1.Name = "contextMenuStrip1";
			resources.ApplyResources(this.contextMenuStrip1, "contextMenuStrip1");
			// 
			// toolStripMenuSelectProduct
			// 
			this.toolStripMenuSelectProduct.Name = "toolStripMenuSelectProduct";
			resources.ApplyResources(this.toolStripMenuSelectProduct, "toolStripMenuSelectProduct");
			this.toolStripMenuSelectProduct.Click += new System.EventHandler(this.toolStripMenuSelectProduct_Click);
			// 
			// toolStripMenuClearProduct
			// 
			this.toolStripMenuClearProduct.Name = "toolStripMenuClearProduct";
			resources.ApplyResources(this.toolStripMenuClearProduct, "toolStripMenuClearProduct");
			this.toolStripMenuClearProduct.Click += new System.EventHandler(this.toolStripMenuClearProduct_Click);
			// 
			// rgpBend
			// 
			resources.ApplyResources(this.rgpBend, "rgpBend");
			this.rgpBend.Name = "rgpBend";
			this.rgpBend.Properties.Appearance.Options.UseFont = true;
			this.rgpBend.Properties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
			this.rgpBend.Properties.Columns = 1;
			this.rgpBend.Properties.Items.AddRange(new DevExpress.XtraEditors.Controls.RadioGroupItem[] {
			new DevExpress.XtraEditors.Controls.RadioGroupItem(),
			new DevExpress.XtraEditors.Controls.RadioGroupItem(),
			new DevExpress.XtraEditors.Controls.RadioGroupItem()});
			this.rgpBend.TabStop = false;
			// 
			// pictureBox1
			// 
			resources.ApplyResources(this.pictureBox1, "pictureBox1");
			this.pictureBox1.Image = global::Galmevo.SPUground.Properties.Resources.Bends;
			this.pictureBox1.Name = "pictureBox1";
			this.pictureBox1.TabStop = false;
			this.pictureBox1.MouseDown += new System.Windows.Forms.MouseEventHandler(this.pictureBox1_MouseDown);
			// 
			// btnDummyHole
			// 
			this.btnDummyHole.GroupIndex = 4;
			this.btnDummyHole.ImageOptions.Image = global::Galmevo.SPUground.Properties.Resources.OR2746_icons_Dummypoint_tool;
			this.btnDummyHole.ImageOptions.Location = DevExpress.XtraEditors.ImageLocation.MiddleCenter;
			resources.ApplyResources(this.btnDummyHole, "btnDummyHole");
			this.btnDummyHole.Name = "btnDummyHole";
			this.btnDummyHole.TabStop = false;
			this.btnDummyHole.Tag = "100";
			this.btnDummyHole.Click += new System.EventHandler(this.checkButton1_CheckedChanged);
			// 
			// checkButton10
			// 
			this.checkButton10.ContextMenuStrip = this.contextMenuStrip1;
			this.checkButton10.GroupIndex = 4;
			this.checkButton10.ImageOptions.Image = ((System.Drawing.Image)(resources.GetObject("checkButton10.ImageOptions.Image")));
			this.checkButton10.ImageOptions.Location = DevExpress.XtraEditors.ImageLocation.MiddleCenter;
			resources.ApplyResources(this.checkButton10, "checkButton10");
			this.checkButton10.Name = "checkButton10";
			this.checkButton10.TabStop = false;
			this.checkButton10.Tag = "-1";
			this.checkButton10.Click += new System.EventHandler(this.checkButton1_CheckedChanged);
			this.checkButton10.MouseDown += new System.Windows.Forms.MouseEventHandler(this.checkButton1_MouseMove);
			// 
			// btnAddProduct
			// 
			this.btnAddProduct.ImageOptions.Image = global::Galmevo.SPUground.Properties.Resources.OR2746_Icons_Addproduct;
			this.btnAddProduct.ImageOptions.Location = DevExpress.XtraEditors.ImageLocation.MiddleCenter;
			resources.ApplyResources(this.btnAddProduct, "btnAddProduct");
			this.btnAddProduct.Name = "btnAddProduct";
			this.btnAddProduct.Click += new System.EventHandler(this.btnAddProduct_Click);
			// 
			// checkButton1
			// 
			this.checkButton1.Checked = true;
			this.checkButton1.ContextMenuStrip = this.contextMenuStrip1;
			this.checkButton1.GroupIndex = 4;
			this.checkButton1.ImageOptions.Image = ((System.Drawing.Image)(resources.GetObject("checkButton1.ImageOptions.Image")));
			this.checkButton1.ImageOptions.Location = DevExpress.XtraEditors.ImageLocation.MiddleCenter;
			resources.ApplyResources(this.checkButton1, "checkButton1");
			this.checkButton1.Name = "checkButton1";
			this.checkButton1.Tag = "-1";
			this.checkButton1.Click += new System.EventHandler(this.checkButton1_CheckedChanged);
			this.checkButton1.MouseDown += new System.Windows.Forms.MouseEventHandler(this.checkButton1_MouseMove);
			// 
			// checkButton2
			// 
			this.checkButton2.ContextMenuStrip = this.contextMenuStrip1;
			this.checkButton2.GroupIndex = 4;
			this.checkButton2.ImageOptions.Image = ((System.Drawing.Image)(resources.GetObject("checkButton2.ImageOptions.Image")));
			this.checkButton2.ImageOptions.Location = DevExpress.XtraEditors.ImageLocation.MiddleCenter;
			resources.ApplyResources(this.checkButton2, "checkButton2");
			this.checkButton2.Name = "checkButton2";
			this.checkButton2.TabStop = false;
			this.checkButton2.Tag = "-1";
			this.checkButton2.Click += new System.EventHandler(this.checkButton1_CheckedChanged);
			this.checkButton2.MouseDown += new System.Windows.Forms.MouseEventHandler(this.checkButton1_MouseMove);
			// 
			// checkButton3
			// 
			this.checkButton3.ContextMenuStrip = this.contextMenuStrip1;
			this.checkButton3.GroupIndex = 4;
			this.checkButton3.ImageOptions.Image = ((System.Drawing.Image)(resources.GetObject("checkButton3.ImageOptions.Image")));
			this.checkButton3.ImageOptions.Location = DevExpress.XtraEditors.ImageLocation.MiddleCenter;
			resources.ApplyResources(this.checkButton3, "checkButton3");
			this.checkButton3.Name = "checkButton3";
			this.checkButton3.TabStop = false;
			this.checkButton3.Tag = "-1";
			this.checkButton3.Click += new System.EventHandler(this.checkButton1_CheckedChanged);
			this.checkButton3.MouseDown += new System.Windows.Forms.MouseEventHandler(this.checkButton1_MouseMove);
			// 
			// checkButton4
			// 
			this.checkButton4.ContextMenuStrip = this.contextMenuStrip1;
			this.checkButton4.GroupIndex = 4;
			this.checkButton4.ImageOptions.Image = ((System.Drawing.Image)(resources.GetObject("checkButton4.ImageOptions.Image")));
			this.checkButton4.ImageOptions.Location = DevExpress.XtraEditors.ImageLocation.MiddleCenter;
			resources.ApplyResources(this.checkButton4, "checkButton4");
			this.checkButton4.Name = "checkButton4";
			this.checkButton4.TabStop = false;
			this.checkButton4.Tag = "-1";
			this.checkButton4.Click += new System.EventHandler(this.checkButton1_CheckedChanged);
			this.checkButton4.MouseDown += new System.Windows.Forms.MouseEventHandler(this.checkButton1_MouseMove);
			// 
			// checkButton5
			// 
			this.checkButton5.ContextMenuStrip = this.contextMenuStrip1;
			this.checkButton5.GroupIndex = 4;
			this.checkButton5.ImageOptions.Image = ((System.Drawing.Image)(resources.GetObject("checkButton5.ImageOptions.Image")));
			this.checkButton5.ImageOptions.Location = DevExpress.XtraEditors.ImageLocation.MiddleCenter;
			resources.ApplyResources(this.checkButton5, "checkButton5");
			this.checkButton5.Name = "checkButton5";
			this.checkButton5.TabStop = false;
			this.checkButton5.Tag = "-1";
			this.checkButton5.Click += new System.EventHandler(this.checkButton1_CheckedChanged);
			this.checkButton5.MouseDown += new System.Windows.Forms.MouseEventHandler(this.checkButton1_MouseMove);
			// 
			// checkButton6
			// 
			this.checkButton6.ContextMenuStrip = this.contextMenuStrip1;
			this.checkButton6.GroupIndex = 4;
			this.checkButton6.ImageOptions.Image = ((System.Drawing.Image)(resources.GetObject("checkButton6.ImageOptions.Image")));
			this.checkButton6.ImageOptions.Location = DevExpress.XtraEditors.ImageLocation.MiddleCenter;
			resources.ApplyResources(this.checkButton6, "checkButton6");
			this.checkButton6.Name = "checkButton6";
			this.checkButton6.TabStop = false;
			this.checkButton6.Tag = "-1";
			this.checkButton6.Click += new System.EventHandler(this.checkButton1_CheckedChanged);
			this.checkButton6.MouseDown += new System.Windows.Forms.MouseEventHandler(this.checkButton1_MouseMove);
			// 
			// checkButton7
			// 
			this.checkButton7.ContextMenuStrip = this.contextMenuStrip1;
			this.checkButton7.GroupIndex = 4;
			this.checkButton7.ImageOptions.Image = ((System.Drawing.Image)(resources.GetObject("checkButton7.ImageOptions.Image")));
			this.checkButton7.ImageOptions.Location = DevExpress.XtraEditors.ImageLocation.MiddleCenter;
			resources.ApplyResources(this.checkButton7, "checkButton7");
			this.checkButton7.Name = "checkButton7";
			this.checkButton7.TabStop = false;
			this.checkButton7.Tag = "-1";
			this.checkButton7.Click += new System.EventHandler(this.checkButton1_CheckedChanged);
			this.checkButton7.MouseDown += new System.Windows.Forms.MouseEventHandler(this.checkButton1_MouseMove);
			// 
			// checkButton8
			// 
			this.checkButton8.ContextMenuStrip = this.contextMenuStrip1;
			this.checkButton8.GroupIndex = 4;
			this.checkButton8.ImageOptions.Image = ((System.Drawing.Image)(resources.GetObject("checkButton8.ImageOptions.Image")));
			this.checkButton8.ImageOptions.Location = DevExpress.XtraEditors.ImageLocation.MiddleCenter;
			resources.ApplyResources(this.checkButton8, "checkButton8");
			this.checkButton8.Name = "checkButton8";
			this.checkButton8.TabStop = false;
			this.checkButton8.Tag = "-1";
			this.checkButton8.Click += new System.EventHandler(this.checkButton1_CheckedChanged);
			this.checkButton8.MouseDown += new System.Windows.Forms.MouseEventHandler(this.checkButton1_MouseMove);
			// 
			// checkButton9
			// 
			this.checkButton9.ContextMenuStrip = this.contextMenuStrip1;
			this.checkButton9.GroupIndex = 4;
			this.checkButton9.ImageOptions.Image = ((System.Drawing.Image)(resources.GetObject("checkButton9.ImageOptions.Image")));
			this.checkButton9.ImageOptions.Location = DevExpress.XtraEditors.ImageLocation.MiddleCenter;
			resources.ApplyResources(this.checkButton9, "checkButton9");
			this.checkButton9.Name = "checkButton9";
			this.checkButton9.TabStop = false;
			this.checkButton9.Tag = "-1";
			this.checkButton9.Click += new System.EventHandler(this.checkButton1_CheckedChanged);
			this.checkButton9.MouseDown += new System.Windows.Forms.MouseEventHandler(this.checkButton1_MouseMove);
			// 
			// checkButton11
			// 
			this.checkButton11.ContextMenuStrip = this.contextMenuStrip1;
			this.checkButton11.GroupIndex = 4;
			this.checkButton11.ImageOptions.Image = ((System.Drawing.Image)(resources.GetObject("checkButton11.ImageOptions.Image")));
			this.checkButton11.ImageOptions.Location = DevExpress.XtraEditors.ImageLocation.MiddleCenter;
			resources.ApplyResources(this.checkButton11, "checkButton11");
			this.checkButton11.Name = "checkButton11";
			this.checkButton11.TabStop = false;
			this.checkButton11.Tag = "-1";
			this.checkButton11.Click += new System.EventHandler(this.checkButton1_CheckedChanged);
			this.checkButton11.MouseDown += new System.Windows.Forms.MouseEventHandler(this.checkButton1_MouseMove);
			// 
			// checkButton12
			// 
			this.checkButton12.ContextMenuStrip = this.contextMenuStrip1;
			this.checkButton12.GroupIndex = 4;
			this.checkButton12.ImageOptions.Image = ((System.Drawing.Image)(resources.GetObject("checkButton12.ImageOptions.Image")));
			this.checkButton12.ImageOptions.Location = DevExpress.XtraEditors.ImageLocation.MiddleCenter;
			resources.ApplyResources(this.checkButton12, "checkButton12");
			this.checkButton12.Name = "checkButton12";
			this.checkButton12.TabStop = false;
			this.checkButton12.Tag = "-1";
			this.checkButton12.Click += new System.EventHandler(this.checkButton1_CheckedChanged);
			this.checkButton12.MouseDown += new System.Windows.Forms.MouseEventHandler(this.checkButton1_MouseMove);
			// 
			// panelBendy
			// 
			this.panelBendy.Appearance.BackColor = ((System.Drawing.Color)(resources.GetObject("panelBendy.Appearance.BackColor")));
			this.panelBendy.Appearance.Options.UseBackColor = true;
			this.panelBendy.Controls.Add(this.pictureBox1);
			this.panelBendy.Controls.Add(this.rgpBend);
			resources.ApplyResources(this.panelBendy, "panelBendy");
			this.panelBendy.Name = "panelBendy";
			// 
			// panelOptions
			// 
			this.panelOptions.Appearance.BackColor = ((System.Drawing.Color)(resources.GetObject("panelOptions.Appearance.BackColor")));
			this.panelOptions.Appearance.Options.UseBackColor = true;
			this.panelOptions.Controls.Add(this.chkMuliple);
			this.panelOptions.Controls.Add(this.chkAutoConnect);
			resources.ApplyResources(this.panelOptions, "panelOptions");
			this.panelOptions.Name = "panelOptions";
			// 
			// chkMuliple
			// 
			resources.ApplyResources(this.chkMuliple, "chkMuliple");
			this.chkMuliple.Name = "chkMuliple";
			this.chkMuliple.Properties.Caption = resources.GetString("chkMuliple.Properties.Caption");
			this.chkMuliple.CheckedChanged += new System.EventHandler(this.chkAutoConnect_CheckedChanged);
			// 
			// chkAutoConnect
			// 
			resources.ApplyResources(this.chkAutoConnect, "chkAutoConnect");
			this.chkAutoConnect.Name = "chkAutoConnect";
			this.chkAutoConnect.Properties.Caption = resources.GetString("chkAutoConnect.Properties.Caption");
			this.chkAutoConnect.CheckedChanged += new System.EventHandler(this.chkAutoConnect_CheckedChanged);
			// 
			// ucISPalette
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.panelOptions);
			this.Controls.Add(this.checkButton10);
			this.Controls.Add(this.checkButton11);
			this.Controls.Add(this.checkButton7);
			this.Controls.Add(this.panelBendy);
			this.Controls.Add(this.checkButton12);
			this.Controls.Add(this.checkButton8);
			this.Controls.Add(this.checkButton4);
			this.Controls.Add(this.checkButton9);
			this.Controls.Add(this.checkButton5);
			this.Controls.Add(this.checkButton3);
			this.Controls.Add(this.checkButton1);
			this.Controls.Add(this.checkButton6);
			this.Controls.Add(this.checkButton2);
			this.Controls.Add(this.btnDummyHole);
			this.Controls.Add(this.btnAddProduct);
			this.Name = "ucISPalette";
			this.Load += new System.EventHandler(this.ucISPalette_Load);
			this.contextMenuStrip1.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.rgpBend.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.panelBendy)).EndInit();
			this.panelBendy.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.panelOptions)).EndInit();
			this.panelOptions.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.chkMuliple.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.chkAutoConnect.Properties)).EndInit();
			this.ResumeLayout(false);

		}

		#endregion

		public DevExpress.XtraEditors.SimpleButton btnAddProduct;
		private DevExpress.XtraEditors.CheckButton checkButton1;
		private DevExpress.XtraEditors.CheckButton checkButton2;
		private DevExpress.XtraEditors.CheckButton checkButton3;
		private DevExpress.XtraEditors.CheckButton checkButton4;
		private DevExpress.XtraEditors.CheckButton checkButton5;
		private DevExpress.XtraEditors.CheckButton checkButton6;
		private DevExpress.XtraEditors.CheckButton checkButton7;
		private DevExpress.XtraEditors.CheckButton checkButton8;
		private DevExpress.XtraEditors.CheckButton checkButton9;
		private DevExpress.XtraEditors.CheckButton checkButton10;
		private DevExpress.XtraEditors.CheckButton checkButton11;
		private DevExpress.XtraEditors.CheckButton checkButton12;
		private System.Windows.Forms.ContextMenuStrip contextMenuStrip1;
		private System.Windows.Forms.ToolStripMenuItem toolStripMenuSelectProduct;
		private System.Windows.Forms.ToolStripMenuItem toolStripMenuClearProduct;
		private DevExpress.XtraEditors.CheckButton btnDummyHole;
		private DevExpress.XtraEditors.RadioGroup rgpBend;
		private System.Windows.Forms.PictureBox pictureBox1;
		private DevExpress.XtraEditors.PanelControl panelBendy;
		private DevExpress.XtraEditors.PanelControl panelOptions;
		private DevExpress.XtraEditors.CheckEdit chkMuliple;
		private DevExpress.XtraEditors.CheckEdit chkAutoConnect;
	}
}
