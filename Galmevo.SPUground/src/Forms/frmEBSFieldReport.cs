/*
 * Hosts the field report view in a floating window that hides, rather than closes, when the user
 * closes it. The first Shown remembers the layout, refreshes the view, sets _ShownOnce and
 * registers for notifications. Afterwards VisibleChanged and preference notifications refresh the
 * view, but only after that first showing. ForceClose is the way to a real close, which
 * unregisters the observer.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using Calnoza.WinForms;
using Galmevo.EVLibrary;

namespace Galmevo.SPUground.Forms
{
    public partial class frmEBSFieldReport : DevExpress.XtraEditors.XtraForm, IFloatingWindow, INotifyObserver, IFormTranslationCheck
    {
        private UserInterfacePrefsMgr _UIPrefs;
        /// <summary>
        /// Lets ForceClose get past the hide-on-close handling.
        /// </summary>
        private bool _ForcedClose = false;
        /// <summary>
        /// Stays false until the first Shown, so visibility changes before then do not refresh the
        /// view.
        /// </summary>
        private bool _ShownOnce;
        private bool _TransCheck = false;
     
        public frmEBSFieldReport()
        {
            InitializeComponent();
            _UIPrefs = new UserInterfacePrefsMgr(this);
        }
            
        [Browsable(false)]
        public IDataView Viewer { get { return ucEBSFieldReport1; } }

        /// <summary>
        /// Preferences are saved on every close attempt, hides included. A user close without
        /// ForceClose is cancelled: the window hides, focus returns to its owner, and it stays
        /// registered. Any other close unregisters it.
        /// </summary>
        private void frmEBSFieldReport_FormClosing(object sender, FormClosingEventArgs e)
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

        private void frmEBSFieldReport_Shown(object sender, EventArgs e)
        {
            if (_TransCheck)
            {
                return;
            }

            SHOTPlus.Services.AnalyticsService.Instance.TrackFormView(this);
            _UIPrefs.RememberForm(UIPrefsFormResize.ElementsOnly);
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

        private void frmEBSFieldReport_VisibleChanged(object sender, EventArgs e)
        {
            if (Visible && _ShownOnce)
            {
                Viewer.RefreshView();
            }
        }

        /// <summary>
        /// While hidden the view is still invalidated with INVLD_ALL, but it is refreshed only when
        /// visible; VisibleChanged refreshes it on the next showing.
        /// </summary>
        public void Notification(NotificationMessage anObject)
        {
            if (anObject is NotifyPreferencesUpdated)
            {
                Viewer.Update(SPInvalidationSet.INVLD_ALL);
                if (Visible && _ShownOnce)
                {
                    Viewer.RefreshView();
                }
            }
        }

        private void ucEBSFieldReport1_Load(object sender, EventArgs e)
        {

        }

        #region Translation Check and Form Settings Code Start...
        public int GetNumTranslationViews() { return 1; }
        /// <summary>
        /// With the flag set, Shown never registers or sets _ShownOnce, so this view neither
        /// refreshes nor receives notifications.
        /// </summary>
        public void ShowTranslationView(int view)
        {
            _TransCheck = true;
            Show();
        }
        #endregion
    }
}
