/*
 * Checks that UserInterfacePrefsMgr saves a form's bounds and chosen values and puts them back on
 * a new instance of the same form class. Each test builds a form, registers items, saves it and
 * disposes it, then builds a second form and only registers the same items. The values are already
 * in place right after RememberForm or RememberProperty, so restoring happens in those calls,
 * without Save and without showing the form.
 */
using System.Drawing;
using System.Windows.Forms;
using Calnoza.WinForms;
using Xunit;

namespace Tests.WinForms
{
    [Collection("WinForms")]
    public class UserInterfacePrefsMgrTests
    {
        // One form class a test, since what is saved is kept under the form's type name.
        private class SizedForm : Form { }
        private class FixedForm : Form { }

        private class FormWithChoices : Form
        {
            private string _LastFolder = "";
            public readonly CheckBox Check = new CheckBox { Name = "checkOption" };
            public string LastFolder { get => _LastFolder; set => _LastFolder = value; }
            public FormWithChoices() { Controls.Add(Check); }
        }

        [Fact]
        public void SavedSizeAndPosition_AreRestoredOnTheNextLoad()
        {
            // Forms are created on an STA thread, and RunSta rethrows any exception from that
            // thread on the test thread.
            WinFormsTestUtil.RunSta(() =>
            {
                using (var first = new SizedForm())
                {
                    var prefs = new UserInterfacePrefsMgr(first);
                    prefs.RememberForm(UIPrefsFormResize.SizeAndLocation);
                    // Bounds are set after RememberForm and before Save, so the values saved are
                    // the ones current at Save.
                    first.Bounds = new Rectangle(40, 50, 432, 321);
                    prefs.Save();
                }

                using (var next = new SizedForm())
                {
                    new UserInterfacePrefsMgr(next).RememberForm(UIPrefsFormResize.SizeAndLocation);
                    Assert.Equal(new Size(432, 321), next.Size);
                    Assert.Equal(new Point(40, 50), next.Location);
                    // With StartPosition set to Manual, WinForms keeps the restored Location when
                    // the form is shown instead of placing the form itself.
                    Assert.Equal(FormStartPosition.Manual, next.StartPosition);
                }
            });
        }

        [Fact]
        public void FixedSize_RestoresPositionOnly()
        {
            WinFormsTestUtil.RunSta(() =>
            {
                using (var first = new FixedForm())
                {
                    var prefs = new UserInterfacePrefsMgr(first);
                    prefs.RememberForm(UserInterfacePrefsMgr.FIXED_SIZE);
                    first.Bounds = new Rectangle(60, 70, 500, 400);
                    prefs.Save();
                }

                using (var next = new FixedForm())
                {
                    // Read before RememberForm, so the assertions show that the saved 500 x 400
                    // was not applied while the saved 60, 70 was.
                    Size designed = next.Size;
                    new UserInterfacePrefsMgr(next).RememberForm(UserInterfacePrefsMgr.FIXED_SIZE);
                    Assert.Equal(designed, next.Size);
                    Assert.Equal(new Point(60, 70), next.Location);
                }
            });
        }

        [Fact]
        public void RememberedFieldAndControlProperty_AreRestored()
        {
            WinFormsTestUtil.RunSta(() =>
            {
                using (var first = new FormWithChoices())
                {
                    var prefs = new UserInterfacePrefsMgr(first);
                    // A private field name is accepted here, as well as a control property such as
                    // Checked.
                    prefs.RememberProperty(first, "_LastFolder");
                    prefs.RememberProperty(first.Check, "Checked");
                    first.LastFolder = "/data/blasts";
                    first.Check.Checked = true;
                    prefs.Save();
                }

                using (var next = new FormWithChoices())
                {
                    var prefs = new UserInterfacePrefsMgr(next);
                    prefs.RememberProperty(next, "_LastFolder");
                    prefs.RememberProperty(next.Check, "Checked");
                    Assert.Equal("/data/blasts", next.LastFolder);
                    Assert.True(next.Check.Checked);
                }
            });
        }
    }
}
