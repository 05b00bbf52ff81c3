/*
 * Preferences set through one PreferenceMgr are read back by a second manager made on the same
 * path, as doubles, bools, enums and path checks. A default set for a key gives way to a value
 * stored for it, and a key never set falls back to the argument passed.
 */
using System.IO;
using Calnoza.Utils.IO;
using Xunit;

namespace Tests.UtilsIO
{
    public class PreferenceMgrTests
    {
        enum Mode { First, Second }

        [Fact]
        public void PreferenceWrittenIsReadBackAfterANewLoad()
        {
            // The random folder name puts the file in a new directory, which the test deletes
            // whole at the end.
            string file = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName(), "UserData.xml");
            PreferenceMgr prefs = new PreferenceMgr(file);
            prefs.SetValue("Node/Ratio", 2.5);
            prefs.SetValue("Node/Show", true);
            prefs.SetValue("Node/Mode", Mode.Second);

            PreferenceMgr loaded = new PreferenceMgr(file);

            Assert.Equal(2.5, loaded.asDouble("Node/Ratio", 0));
            Assert.True(loaded.asBool("Node/Show", false));
            Assert.Equal(Mode.Second, loaded.asEnum("Node/Mode", typeof(Mode), Mode.First));
            Assert.True(loaded.DoesPathExist("Node"));
            Assert.False(loaded.DoesPathExist("No"));
            Directory.Delete(Path.GetDirectoryName(file), true);
        }

        [Fact]
        public void DefaultGivesWayToAStoredValue()
        {
            string file = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".xml");
            PreferenceMgr prefs = new PreferenceMgr(file);
            prefs.SetDefault("A/Z", -1.0);
            // With only a default set, -1 comes back rather than the fallback argument 1.
            Assert.Equal(-1.0, prefs.asDouble("A/Z", 1));
            prefs.SetValue("A/Z", 1.0);
            // Setting the default again after a value is stored leaves the stored 1.0 in place.
            prefs.SetDefault("A/Z", -1.0);
            Assert.Equal(1.0, prefs.asDouble("A/Z", 0));
            Assert.Equal(7, prefs.asInteger("A/Missing", 7));
            File.Delete(file);
        }
    }
}
