/*
 * Checks that an edit made on a module's settings page reaches its data only when the settings
 * dialog is confirmed. TestSettings offers one page whose data container is itself. The dialog
 * opened by AppSettingsMgr.EditData asks it for that page, which copies Value into its TextBox and
 * writes the TextBox back on AcceptChanges. EditAndPress types into the page and then presses OK
 * or Cancel from a timer while the modal call runs.
 */
using System.Windows.Forms;
using Calnoza.WinForms;
using Xunit;

namespace Tests.WinForms
{
    [Collection("WinForms")]
    public class AppSettingsMgrTests
    {
        private class TestSettings : IModuleAppSettings
        {
            public string Value = "old";
            public TestPage LastPage;

            public ModuleAppSettingsItem[] GetSettingPageNames() =>
                new[] { new ModuleAppSettingsItem { PageName = "TestPage", DataContainer = this } };

            /// <summary>
            /// Keeps the page it creates in LastPage so the test can reach its TextBox; any other
            /// name gets null.
            /// </summary>
            public IModuleAppSettingsPage CreateSettingsPage(string name) => name == "TestPage" ? LastPage = new TestPage() : null;
        }

        private class TestPage : UserControl, IModuleAppSettingsPage
        {
            private TestSettings _Settings;
            public readonly TextBox Edit = new TextBox();

            public TestPage() { Controls.Add(Edit); }
            public string GetSettingsCaption() => "Test";
            public void SetDataContainer(object dataContainer) { _Settings = (TestSettings)dataContainer; Edit.Text = _Settings.Value; }
            public bool AcceptChanges(ref bool restartRequired) { _Settings.Value = Edit.Text; return true; }
            public bool ProgramOnly() => true;
            public void CopyFromProgramSettings() { }
        }

        private static bool EditAndPress(TestSettings settings, bool ok)
        {
            bool result = false;
            // Answer only starts a timer, so it must be armed before EditData, which blocks until
            // the dialog closes; the timer ticks inside that modal loop.
            WinFormsTestUtil.RunSta(() =>
            {
                WinFormsTestUtil.Answer<frmAppSettings>(dlg =>
                {
                    settings.LastPage.Edit.Text = "new";
                    (ok ? dlg.AcceptButton : dlg.CancelButton).PerformClick();
                });
                result = AppSettingsMgr.EditData("TestPage");
            });
            return result;
        }

        [Fact]
        public void PageChange_IsAppliedOnOK_AndDroppedOnCancel()
        {
            var settings = new TestSettings();
            AppSettingsMgr.RegisterModule(settings);
            try
            {
                Assert.False(EditAndPress(settings, false));
                Assert.Equal("old", settings.Value);

                Assert.True(EditAndPress(settings, true));
                Assert.Equal("new", settings.Value);
            }
            finally
            {
                // The module registry is static, so the test module is removed and does not reach
                // later tests.
                AppSettingsMgr.DeRegisterModule(settings);
            }
        }
    }
}
