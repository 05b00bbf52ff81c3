using System.IO;
using System.Linq;
using Galmevo.SPReporting;
using Xunit;

namespace Tests.Reporting
{
    [Collection("WinForms")]
    public class ReportCacheTests
    {
        // As the report dialog lists them: the current culture's templates (a neutral one serves its
        // specific cultures), all of them for "", each found again by its Name.Culture.
        [Fact]
        public void Reports_AreThoseOfTheCulture_AndFoundByNameAndCulture()
        {
            using (var t = new ReportTemplates())
            {
                t.Write("Holes.en", "<Band DataSource=\"RPTHole\" />");
                t.Write("Holes.de", "<Band DataSource=\"RPTHole\" />");

                var english = new ReportCache("en-AU");
                var all = new ReportCache("");

                Assert.Equal(new[] { "en" }, english.Reports.Where(r => r.Name == t.Prefix + "Holes").Select(r => r.Culture));
                Assert.Equal(new[] { "de", "en" }, all.Reports.Where(r => r.Name == t.Prefix + "Holes").Select(r => r.Culture).OrderBy(c => c));
                var german = all.Reports[all.IndexOfItem(t.Prefix + "Holes.de")];
                Assert.Equal("de", german.Culture);
                Assert.True(german.User);
                Assert.Equal(-1, english.IndexOfItem(t.Prefix + "Holes.de"));
            }
        }

        // The sources fetched for a report: its top bands' and those named as [Source.Field]; a
        // nested band's name is a list of its row, not a source.
        [Fact]
        public void DataSources_AreTopBandsAndNamedSources_NotNestedBands()
        {
            using (var t = new ReportTemplates())
            {
                t.Write("Rings.en", "<Band><Text>[RPTHeader.Title] [NumHoles]</Text></Band>"
                    + "<Band DataSource=\"RPTRing\"><Text>[RingID] [Depth:0.0]</Text><Band DataSource=\"Holes\"><Text>[Holes.HoleID]</Text></Band></Band>");

                var item = new ReportCache("").Reports.Single(r => r.Name == t.Prefix + "Rings");

                Assert.Equal(new[] { "RPTRing", "RPTHeader" }, item.DataSources);
            }
        }

        // The dialog's file watcher calls Update: the bound list stays the same object, keeps its
        // items, drops deleted templates and adds new ones; a changed file is read again.
        [Fact]
        public void Update_KeepsTheList_AndFollowsTheFiles()
        {
            using (var t = new ReportTemplates())
            {
                string first = t.Write("A.en", "<Band DataSource=\"RPTHole\" />");
                var cache = new ReportCache("en");
                var list = cache.Reports;
                var kept = cache.Reports[cache.IndexOfItem(t.Prefix + "A.en")];

                string second = t.Write("B.en", "<Band DataSource=\"RPTRing\" />");
                File.WriteAllText(first, "<Report Description=\"Changed\"><Band DataSource=\"RPTRing\" /></Report>");
                File.SetLastWriteTimeUtc(first, File.GetLastWriteTimeUtc(first).AddMinutes(1));
                cache.Update();
                Assert.Same(list, cache.Reports);
                Assert.Equal("Changed", cache.Reports[cache.IndexOfItem(t.Prefix + "A.en")].Description);
                Assert.NotSame(kept, cache.Reports[cache.IndexOfItem(t.Prefix + "A.en")]);

                File.Delete(second);
                cache.Update();
                Assert.Equal(-1, cache.IndexOfItem(t.Prefix + "B.en"));
            }
        }

        // A template half written when the watcher fires is left out until its next change.
        [Fact]
        public void UnreadableTemplate_IsLeftOut()
        {
            using (var t = new ReportTemplates())
            {
                File.WriteAllText(t.Write("Broken.en", ""), "<Report Description=");

                Assert.Equal(-1, new ReportCache("").IndexOfItem(t.Prefix + "Broken.en"));
            }
        }
    }
}
