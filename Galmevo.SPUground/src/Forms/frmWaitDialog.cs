using DevExpress.XtraWaitForm;

namespace Galmevo.SPUground.Forms
{
    /// <summary>
    /// The wait form the splash screen manager shows while the program waits for the cloud service;
    /// the manager sets its caption and description.
    /// </summary>
    public partial class frmWaitDialog : WaitForm
    {
    }
}
