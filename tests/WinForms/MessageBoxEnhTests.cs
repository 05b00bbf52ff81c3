/*
 * Checks that an extra button passed to MessageBoxEnh.Show takes the place of the standard button
 * with the same result value, and that pressing it returns that value. The box is answered from a
 * timer while the modal call runs, and the captions of all its buttons are recorded.
 */
using System.Linq;
using System.Windows.Forms;
using Calnoza.WinForms;
using Xunit;

namespace Tests.WinForms
{
    [Collection("WinForms")]
    public class MessageBoxEnhTests
    {
        // As the tie tool asks: a given button with No's value takes No's place and is returned.
        [Fact]
        public void GivenButton_ReplacesStandardButtonOfSameValue_AndItsValueIsReturned()
        {
            string[] shown = null;
            int result = 0;
            WinFormsTestUtil.RunSta(() =>
            {
                WinFormsTestUtil.Answer<frmMsgBox>(box =>
                {
                    var buttons = Controls(box).OfType<Button>().ToList();
                    // Sorted so that the comparison does not depend on the layout order of the
                    // buttons.
                    shown = buttons.Select(b => b.Text).OrderBy(t => t).ToArray();
                    buttons.Single(b => b.Text == "All").PerformClick();
                });
                result = MessageBoxEnh.Show("Adjust?", "Check", MessageBoxButtons.YesNo, MessageBoxIcon.Question,
                    new[] { new MessageBoxEnhButton("All", (int)DialogResult.No, "Adjust all", true, false) });
            });

            Assert.Equal(new[] { "All", "Yes" }, shown);
            Assert.Equal((int)DialogResult.No, result);
        }

        /// <summary>
        /// Walks the control tree depth first, each parent before its children, so that buttons
        /// inside nested containers are found too.
        /// </summary>
        private static System.Collections.Generic.IEnumerable<Control> Controls(Control parent) =>
            parent.Controls.Cast<Control>().SelectMany(c => new[] { c }.Concat(Controls(c)));
    }
}
