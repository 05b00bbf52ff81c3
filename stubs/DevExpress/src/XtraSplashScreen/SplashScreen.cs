// Stand-in for DevExpress.XtraSplashScreen (the splash screen manager) and DevExpress.XtraWaitForm (the
// wait form it shows). The wait form shows on the caller's UI thread, above its parent form.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors;

namespace DevExpress.XtraWaitForm
{
    /// <summary>A small form with a caption, a description and a running progress bar.</summary>
    public partial class WaitForm : XtraForm
    {
        private readonly Label _caption = new Label { Dock = DockStyle.Top, Height = 22, Font = new Font(Control.DefaultFont, FontStyle.Bold), Text = "Please wait" };
        private readonly Label _description = new Label { Dock = DockStyle.Top, Height = 20, Text = "Loading ..." };

        public WaitForm()
        {
            FormBorderStyle = FormBorderStyle.FixedSingle;
            ControlBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new Size(260, 76);
            Padding = new Padding(10, 8, 10, 8);
            Controls.Add(new ProgressBar { Dock = DockStyle.Top, Height = 14, Style = ProgressBarStyle.Marquee });
            Controls.Add(_description);
            Controls.Add(_caption);
        }

        public virtual void SetCaption(string caption) => _caption.Text = caption;
        public virtual void SetDescription(string description) => _description.Text = description;
    }
}

namespace DevExpress.XtraSplashScreen
{
    public enum SplashFormStartPosition { Default, Manual, CenterScreen }
    public enum ParentFormState { Unlocked, Locked }

    /// <summary>
    /// Shows and closes a wait form of the given type (a WaitForm sets its caption and description); the
    /// static methods use one manager, Default.
    /// </summary>
    public partial class SplashScreenManager : Component
    {
        private readonly Form _parent;
        private readonly Type _formType;
        private Form _form;
        private bool _lockedParent;

        /// <summary>
        /// This stub ignores useFadeIn and useFadeOut, so the form appears and closes at once,
        /// whereas DevExpress fades the form in and out when they are true.
        /// </summary>
        public SplashScreenManager(Form parentForm, Type splashFormType, bool useFadeIn, bool useFadeOut)
        {
            _parent = parentForm;
            _formType = splashFormType;
        }

        public static SplashScreenManager Default { get; private set; }
        /// <summary>
        /// This stub stores ClosingDelay but never reads it, so closing does not wait, whereas
        /// DevExpress waits that many milliseconds before closing the form.
        /// </summary>
        public int ClosingDelay { get; set; }
        public bool IsSplashFormVisible => _form != null && !_form.IsDisposed && _form.Visible;

        /// <summary>
        /// This stub ignores pendingTime and shows the form at once, whereas DevExpress holds the
        /// form back for that many milliseconds.
        /// </summary>
        public static void ShowForm(Form parentForm, Type formType, bool useFadeIn, bool useFadeOut, bool throwExceptionIfAlreadyOpened,
            SplashFormStartPosition startPos, Point location, int pendingTime, ParentFormState parentState)
        {
            if (Default != null && Default.IsSplashFormVisible)
            {
                if (throwExceptionIfAlreadyOpened) throw new InvalidOperationException("A splash form is already shown.");
                return;
            }
            Default = new SplashScreenManager(parentForm, formType, useFadeIn, useFadeOut);
            Default.Show(startPos == SplashFormStartPosition.Manual ? location : (Point?)null, parentState == ParentFormState.Locked);
        }

        public static void CloseForm()
        {
            Default?.CloseWaitForm();
            Default = null;
        }

        public void ShowWaitForm()
        {
            Default = this;
            Show(null, false);
        }

        public void CloseWaitForm()
        {
            if (_form == null) return;
            if (_lockedParent && _parent != null && !_parent.IsDisposed) _parent.Enabled = true;
            _lockedParent = false;
            _form.Close();
            _form.Dispose();
            _form = null;
        }

        public void SetWaitFormCaption(string caption) { (_form as XtraWaitForm.WaitForm)?.SetCaption(caption); _form?.Refresh(); }
        public void SetWaitFormDescription(string description) { (_form as XtraWaitForm.WaitForm)?.SetDescription(description); _form?.Refresh(); }
        public void Invalidate() => _form?.Refresh();

        /// <summary>Waits until the form has closed (it closes on this thread, so it is closed already).</summary>
        public void WaitForSplashFormClose() { }

        private void Show(Point? location, bool lockParent)
        {
            if (IsSplashFormVisible) return;
            _form = (Form)Activator.CreateInstance(_formType);
            if (location.HasValue) { _form.StartPosition = FormStartPosition.Manual; _form.Location = location.Value; }
            else if (_parent != null)
            {
                _form.StartPosition = FormStartPosition.Manual;
                var b = _parent.Bounds;
                _form.Location = new Point(b.X + (b.Width - _form.Width) / 2, b.Y + (b.Height - _form.Height) / 2);
            }
            else _form.StartPosition = FormStartPosition.CenterScreen;
            if (lockParent && _parent != null) { _parent.Enabled = false; _lockedParent = true; }
            _form.TopMost = true;
            _form.Show(_parent);
            _form.Refresh();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing) CloseWaitForm();
            base.Dispose(disposing);
        }
    }
}
