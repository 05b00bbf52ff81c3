using System;

namespace Galmevo.CommonDesign
{
    /// <summary>
    /// Options of the loading dialog (frmEditLoadingDlg's options) that the hole dialogs of 009 combine.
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
