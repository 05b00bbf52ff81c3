/*
 * Checks two compiled resources: the selection-count string takes the count as format argument
 * zero, and the point tool's cursor bytes load as a 32 x 32 cursor.
 */
using System.IO;
using System.Windows.Forms;
using Galmevo.EVLibrary.Properties;
using Xunit;

namespace Tests.EVLibrary
{
    [Collection("WinForms")]
    public class ResourceTests
    {
        [Fact]
        public void StatusStringTakesTheSelectionCount()
        {
            Assert.Equal("3 objects selected", string.Format(strResources.stGroupSelected, 3));
        }

        [Fact]
        public void ToolCursorLoadsFromTheResources()
        {
            // The resource property is non-public and static, so it is read by reflection; it
            // yields the raw cursor bytes.
            var bytes = (byte[])typeof(strResources).Assembly
                .GetType("Galmevo.EVLibrary.Properties.Resources")
                .GetProperty("PointTool", System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.NonPublic)
                .GetValue(null);
            using (var cursor = new Cursor(new MemoryStream(bytes)))
                Assert.Equal(new System.Drawing.Size(32, 32), cursor.Size);
        }
    }
}
