using System;

namespace Galmevo.CommonDesign
{
    /// <summary>
    /// Options of the loading dialog (frmEditLoadingDlg's options) that the hole dialogs of 009 combine; written by
    /// blast009 until 007 holds it.
    /// </summary>
    [Flags]
    public enum LoadingRulesFlags
    {
        WorkWithAllLoadingRules = 32,
        IgnorePerimeter = 64,
        ShowProfileOptions = 128,
        ShowTargetingOptions = 256
    }
}
