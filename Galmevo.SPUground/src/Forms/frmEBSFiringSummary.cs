/*
 * Hosts the firing summary view in a floating window that hides, rather than closes, on a user
 * close and refreshes the view when shown or when preferences change. The constructor starts
 * remembering the control's RecentFolder. The first Shown remembers the layout, applies editors,
 * refreshes, sets _ShownOnce and registers for notifications. Preference updates reapply editors
 * and invalidate the view. An EBS preference change only reapplies the control's UI classes.
 * ForceClose is the way to a real close, which unregisters the observer.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using Calnoza.WinForms;
using Galmevo.EVLibrary;
using Galmevo.WinForms;

namespace Galmevo.SPUground.Forms
{
    public partial class frmEBSFiringSummary : DevExpress.XtraEditors.XtraForm, IFloatingWindow, INotifyObserver, IFormTranslationCheck
    {
        private UserInterfacePrefsMgr _UIPrefs;
        private bool _ForcedClose = false;
        /// <summary>
        /// Set by the first Shown; until then VisibleChanged and preference updates skip the
        /// refresh.
        /// </summary>
        public bool _ShownOnce;
        private bool _TransCheck = false;
     
        public frmEBSFiringSummary()
        {
            InitializeComponent();

            _UIPrefs = new UserInterfacePrefsMgr(this);
            // Registered in the constructor, so RecentFolder is remembered even when Shown never
            // runs, as in the translation view.
            _UIPrefs.RememberProperty(ucEBSFiringSummary1, "RecentFolder");
            
        }
            
        [Browsable(false)]
        public IDataView Viewer => ucEBSFiringSummary1;

        /// <summary>
        /// Saves preferences on every attempt. A user close without ForceClose only hides the
        /// window and keeps it registered; other closes unregister it.
        /// </summary>
        private void frmEBSFiringSummary_FormClosing(object sender, FormClosingEventArgs e)
        {
            _UIPrefs.Save();
            if (e.CloseReason == CloseReason.UserClosing && _ForcedClose == false)
            {
                e.Cancel = true;
                Hide();
                Owner.Focus();
            }
            else
            {
                NotificationMgr.UnRegisterObserver(this);
            }
        }

        private void frmEBSFiringSummary_Shown(object sender, EventArgs e)
        {
            if (_TransCheck)
            {
                return;
            }

            SHOTPlus.Services.AnalyticsService.Instance.TrackFormView(this);
            _UIPrefs.RememberForm(UIPrefsFormResize.ElementsOnly);

            // Editor classes are applied to every control before the first refresh.
            UIEditControlsMgr.SetUIEditors(this);

            Viewer.RefreshView();

            _ShownOnce = true;
            NotificationMgr.RegisterObserver(this);
        }

        public string Caption
        {
            get { return Text; }
            set { Text = value; }
        }

        public string SubCaption { get { return ""; } }

        public Bitmap SmallImage
        {
            get { return Properties.Resources.FieldReport16; }
        }

        public Bitmap LargeImage
        {
            get { return Properties.Resources.FieldReport32; }
        }

        public void ForceClose()
        {
            _ForcedClose = true;
            Close();
        }

        /// <summary>
        /// Preference updates reapply editors and invalidate everything, refreshing only when
        /// visible after the first showing. An EBS preference change reapplies only the summary
        /// control's UI classes, with no invalidation or refresh.
        /// </summary>
        public void Notification(NotificationMessage anObject)
        {
            if (anObject is NotifyPreferencesUpdated)
            {
                UIEditControlsMgr.SetUIEditors(this);
                Viewer.Update(SPInvalidationSet.INVLD_ALL);
                if (Visible && _ShownOnce)
                {
                    Viewer.RefreshView();
                }
            }
            else if (anObject is Galmevo.CommonDesign.Forms.NotifyEBSPrefsChanged)
            {
                ucEBSFiringSummary1.ApplyUIClasses();
            }
        }

        private void frmEBSFiringSummary_VisibleChanged(object sender, EventArgs e)
        {
            if (Visible && _ShownOnce)
            {
                Viewer.RefreshView();
            }
        }

        /// Translation Check and Form Settings Code Start...
        public int GetNumTranslationViews() { return 1; }
        /// <summary>
        /// With the flag set, Shown skips registration and editors, so this view never refreshes or
        /// observes notifications.
        /// </summary>
        public void ShowTranslationView(int view)
        {
            _TransCheck = true;
            Show();
        }
    }
}
