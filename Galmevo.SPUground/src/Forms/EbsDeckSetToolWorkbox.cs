/*
 * A modeless tool window that changes the program times of the selected detonator initiation
 * points. It can set them to the spinner value, add that value, or subtract it with a floor of
 * zero, and it can also load the spinner from a picked deck's charge. Apply wraps every plane,
 * hole and time edit in one undo transaction, then invalidates hole data, timing and time sequence
 * and refreshes the views. Closing the window while its tool is still active closes the tool and
 * hides the window instead. A translation-check view skips preference handling, observer
 * registration and tool handling.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using Galmevo.SPUground.Classes;
using Galmevo.EVLibrary;
using Galmevo.SPUground.Entities;
using Galmevo.SPUground.Tools;
using Galmevo.CommonDesign;
using Galmevo.SPUground.Properties;
using Calnoza.WinForms;

namespace Galmevo.SPUground.Forms {
    /// <summary>
    /// Summary description for EbsDeckSetToolWorkbox.
    /// </summary>
    public class EbsDeckSetToolWorkbox : DevExpress.XtraEditors.XtraForm, INotifyObserver, IFormTranslationCheck {
        /// <summary>
        /// Blast whose selected detonators, planes and holes Apply edits. It stays null with the
        /// parameterless constructor, but Apply then returns early because _Tool is also null.
        /// </summary>
        private SPUGBlast _Blast;
        /// <summary>
        /// Tool that owns this window. FormClosing routes a user close through it, and Apply does
        /// nothing once it reports IsClosing.
        /// </summary>
        private BaseTool  _Tool;
        private UserInterfacePrefsMgr _UIPrefs;
        /// <summary>
        /// Set by ShowTranslationView. Load and FormClosing then return at once, so no preferences
        /// are touched and no observer is registered.
        /// </summary>
        private bool _TransCheck;
        private DevExpress.XtraEditors.GroupControl grpTime;
        private DevExpress.XtraEditors.LabelControl labelControl1;
        private DevExpress.XtraEditors.SpinEdit editTime;
        private DevExpress.XtraEditors.GroupControl groupControl1;
        private DevExpress.XtraEditors.RadioGroup rgActionType;
        private DevExpress.XtraEditors.SimpleButton btnClose;
        private DevExpress.XtraEditors.SimpleButton btnApply;

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// Leaves _Blast and _Tool null, so FormClosing lets the form close without saving
        /// preferences and Apply never runs.
        /// </summary>
        public EbsDeckSetToolWorkbox() {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();
            _UIPrefs = new UserInterfacePrefsMgr(this);
        }

        public EbsDeckSetToolWorkbox(SPUGBlast blast, BaseTool tool) {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();
            _Blast = blast;
            _Tool = tool;
            _UIPrefs = new UserInterfacePrefsMgr(this);
        }

        private void EbsDeckSetToolWorkbox_Load(object sender, System.EventArgs e) {
            // A translation-check display only shows the layout, so size memory and notification
            // registration are skipped.
            if( _TransCheck )
                return;
            _UIPrefs.RememberForm(UIPrefsFormResize.siz);
            Calnoza.WinForms.NotificationMgr.RegisterObserver(this);
        }

        private void EbsDeckSetToolWorkbox_FormClosing(object sender, System.Windows.Forms.FormClosingEventArgs e) {
            // With no tool, or in translation-check mode, the close goes ahead untouched.
            if( _Tool == null || _TransCheck )
                return;
            _UIPrefs.Save();
            // A close requested while the tool is still active is turned into a tool close. The
            // form is kept alive by cancelling and hiding it, and focus returns to the main form.
            // A later close that arrives while the tool reports IsClosing goes through and
            // unregisters the observer.
            if( !_Tool.IsClosing ) {
                _Tool.Close();
                e.Cancel = true;
                Hide();
                AppUtils.MainForm.Focus();
            }
            else {
                Calnoza.WinForms.NotificationMgr.UnRegisterObserver(this);
            }
        }

        public int GetNumTranslationViews() {
            return 1;
        }

        public void ShowTranslationView(int view) {
            _TransCheck = true;
            Show();
        }

        /// <summary>
        /// Notifications are received but ignored.
        /// </summary>
        public void Notification(NotificationMessage anObject) {
        }

        /// <summary>
        /// Yields null when _Tool is some other tool type.
        /// </summary>
        private SPEbsDeckAddSubTool Tool {
            get {
                return _Tool as SPEbsDeckAddSubTool;
            }
        }

        private void btnClose_Click(object sender, System.EventArgs e) {
            Close();
        }

        private void btnApply_Click(object sender, System.EventArgs e) {
            if( _Tool == null || _Tool.IsClosing )
                return;
            // The transaction opens before any edit. Each path out of this method either aborts it
            // (user cancel) or commits it, so all changes undo as one step.
            _Blast.UndoManager.BeginTransaction(strResources.stUndoDeckTimeAdjust);
            List<SPUGBasePlane> planes;
            List<SPUGHole> holes;
            // Returns the selected initiation points and fills the planes and holes lists through
            // the out parameters.
            List<InitiationPoint> init = _Blast.GetSelectedDets(out planes, out holes);

            // now need to turn off auto timing on any of the deck to ensure the
				// assigned ending time times do get transfered down to the hole.
            if( planes.Count > 0) {
                // Cancelling aborts the transaction before any plane has been marked or changed,
                // so nothing is left half-applied.
                if( Calnoza.WinForms.MessageBoxEnh.Show(strResources.stAutoDeckChange, strResources.stApplyDeckTimes, 
                    MessageBoxButtons.OKCancel, MessageBoxIcon.Question) == DialogResult.OK ) {
                    foreach( SPUGBasePlane plane in planes ) {
                        _Blast.UndoManager.MarkForEditUndo(plane);
                        plane.AutoTiming = false;
                    }
                }
                else {
                    _Blast.UndoManager.AbortTransaction();
                    return;
                }
            }

            // Each hole is recorded for undo and its display invalidated before any initiation
            // point time changes.
            foreach( SPUGHole hole in holes ) {
                _Blast.UndoManager.MarkForEditUndo(hole);
                ((BaseEntity)hole).InvalidateDisplay();
            }

            foreach( InitiationPoint initpt in init ) {
                // Index 0 sets the time, 1 adds, 2 subtracts; any other index leaves the time
                // unchanged. Example: a time of 5 with spinner 8 and index 2 gives -3, which is
                // clamped to 0.
                switch( rgActionType.SelectedIndex ) {
                case 0:
                    initpt.ProgramTime = (double)editTime.Value;
                    break;
                case 1:
                    initpt.ProgramTime += (double)editTime.Value;
                    break;
                case 2:
                    initpt.ProgramTime -= (double)editTime.Value;
                    if( initpt.ProgramTime < 0 )
                        initpt.ProgramTime = 0;
                    break;
                }
            }
            _Blast.UndoManager.CommitTransaction();
            // Hole data, timing and time sequence are all invalidated before the single refresh,
            // so views redraw with the new times.
            _Blast.Invalidate(SPInvalidationSet.INVLD_HOLEDATA);
            _Blast.Invalidate(SPInvalidationSet.INVLD_TIMING);
            _Blast.Invalidate(SPInvalidationSet.INVLD_TIMESEQUENCE);
            _Blast.RefreshViews();
        }

        /// <summary>
        /// Fills the spinner with the earliest program time among the EBS initiation points of the
        /// charge at the picked deck. subSelect must be a boxed int deck index, because the cast
        /// throws otherwise. A missing hole, selection or charge, or a charge with no EBS points,
        /// leaves the spinner unchanged.
        /// </summary>
        public void TimePickup(SPUGHole hole, object subSelect) {
            if( hole == null || subSelect == null )
                return;
            int   deckIndex = (int)subSelect;
            ChargeInfo chargeInfo = hole.FindChargeAtDeckIndex(deckIndex);
            if( chargeInfo == null )
                return;

            // now find the earliest EBS initiation point for the charge
            InitiationPoint initPt = null;
            double time = double.MaxValue;
            // A FirstInitPt of -1 marks a charge with no initiation points. Otherwise the
            // inclusive range FirstInitPt..LastInitPt is scanned.
            if( chargeInfo.FirstInitPt > -1 ) {
                for( int i = chargeInfo.FirstInitPt; i <= chargeInfo.LastInitPt; ++i ) {
                    if( hole.InitPoints[i].EBS ) {
                        // The EBS flag is read from hole.InitPoints, while the time and point come
                        // from hole.Loading.InitPoints at the same index. Strict < keeps the first
                        // of equal times. Example: EBS points at 2 and 4 with times 30 and 10 give
                        // 10.
                        if( initPt == null || hole.Loading.InitPoints[i].ProgramTime < time ) {
                            initPt = hole.Loading.InitPoints[i];
                            time = initPt.ProgramTime;
                        }
                    }
                }
            }
            if( initPt != null )
                editTime.Value = (decimal)time;
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing ) {
            if( disposing ) {
                if(components != null) {
                    components.Dispose();
                }
            }
            base.Dispose( disposing );
        }
        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(EbsDeckSetToolWorkbox));
            this.grpTime = new DevExpress.XtraEditors.GroupControl();
            this.labelControl1 = new DevExpress.XtraEditors.LabelControl();
            this.editTime = new DevExpress.XtraEditors.SpinEdit();
            this.groupControl1 = new DevExpress.XtraEditors.GroupControl();
            this.rgActionType = new DevExpress.XtraEditors.RadioGroup();
            this.btnClose = new DevExpress.XtraEditors.SimpleButton();
            this.btnApply = new DevExpress.XtraEditors.SimpleButton();
            ((System.ComponentModel.ISupportInitialize)(this.grpTime)).BeginInit();
            this.grpTime.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.editTime.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.groupControl1)).BeginInit();
            this.groupControl1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.rgActionType.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // grpTime
            // 
            resources.ApplyResources(this.grpTime, "grpTime");
            this.grpTime.Controls.Add(this.labelControl1);
            this.grpTime.Controls.Add(this.editTime);
            this.grpTime.Name = "grpTime";
            // 
            // labelControl1
            // 
            this.labelControl1.Appearance.Font = ((System.Drawing.Font)(resources.GetObject("labelControl1.Appearance.Font")));
            this.labelControl1.Appearance.Options.UseFont = true;
            resources.ApplyResources(this.labelControl1, "labelControl1");
            this.labelControl1.Name = "labelControl1";
            // 
            // editTime
            // 
            resources.ApplyResources(this.editTime, "editTime");
            this.editTime.Name = "editTime";
            this.editTime.Properties.Appearance.Font = ((System.Drawing.Font)(resources.GetObject("editTime.Properties.Appearance.Font")));
            this.editTime.Properties.Appearance.Options.UseFont = true;
            this.editTime.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.editTime.Tag = "EBSDELAY_TIME";
            // 
            // groupControl1
            // 
            resources.ApplyResources(this.groupControl1, "groupControl1");
            this.groupControl1.Controls.Add(this.rgActionType);
            this.groupControl1.Name = "groupControl1";
            // 
            // rgActionType
            // 
            resources.ApplyResources(this.rgActionType, "rgActionType");
            this.rgActionType.Name = "rgActionType";
            this.rgActionType.Properties.Appearance.BackColor = ((System.Drawing.Color)(resources.GetObject("radioGroup1.Properties.Appearance.BackColor")));
            this.rgActionType.Properties.Appearance.Options.UseBackColor = true;
            this.rgActionType.Properties.Items.AddRange(new DevExpress.XtraEditors.Controls.RadioGroupItem[] {
            new DevExpress.XtraEditors.Controls.RadioGroupItem(resources.GetObject("radioGroup1.Properties.Items"), resources.GetString("radioGroup1.Properties.Items1")),
            new DevExpress.XtraEditors.Controls.RadioGroupItem(resources.GetObject("radioGroup1.Properties.Items2"), resources.GetString("radioGroup1.Properties.Items3")),
            new DevExpress.XtraEditors.Controls.RadioGroupItem(resources.GetObject("radioGroup1.Properties.Items4"), resources.GetString("radioGroup1.Properties.Items5"))});
            // 
            // btnClose
            // 
            resources.ApplyResources(this.btnClose, "btnClose");
            this.btnClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnClose.Name = "btnClose";
            this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
            // 
            // btnApply
            // 
            resources.ApplyResources(this.btnApply, "btnApply");
            this.btnApply.Name = "btnApply";
            this.btnApply.Click += new System.EventHandler(this.btnApply_Click);
            // 
            // EbsDeckSetToolWorkbox
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.grpTime);
            this.Controls.Add(this.groupControl1);
            this.Controls.Add(this.btnClose);
            this.Controls.Add(this.btnApply);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "EbsDeckSetToolWorkbox";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.EbsDeckSetToolWorkbox_FormClosing);
            this.Load += new System.EventHandler(this.EbsDeckSetToolWorkbox_Load);
            ((System.ComponentModel.ISupportInitialize)(this.grpTime)).EndInit();
            this.grpTime.ResumeLayout(false);
            this.grpTime.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.editTime.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.groupControl1)).EndInit();
            this.groupControl1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.rgActionType.Properties)).EndInit();
            this.ResumeLayout(false);
        }
        #endregion

        #region IFormTranslationCheck Members

        /// <summary>
        /// Explicit interface members forward to the Form's own Hide, Close and Location.
        /// </summary>
        void Calnoza.WinForms.IFormTranslationCheck.Hide() {
            Hide();
        }

        void Calnoza.WinForms.IFormTranslationCheck.Close() {
            Close();
        }

        Point Calnoza.WinForms.IFormTranslationCheck.Location {
            get {
                return Location;
            }
            set {
                Location = value;
            }
        }
        #endregion

    }
}
