/*
 * Runs the reporting facade on WinForms: templates written through ReportTemplates are previewed
 * or printed on data built by Data. Each test runs the UI on an STA thread. Before the call, it
 * registers a handler for the form the call shows, which captures what the asserts need and closes
 * the form. Data also sets NumHoles on the shared Reporting instance, beside the named lists.
 */
using System.Collections.Generic;
using System.Drawing.Printing;
using System.Linq;
using System.Windows.Forms;
using Calnoza.Utils;
using Calnoza.WinForms;
using DevExpress.XtraPrinting;
using DevExpress.XtraPrinting.Preview;
using Galmevo.SPReporting.Classes;
using Tests.WinForms;
using Xunit;
using Reports = Galmevo.SPReporting.Reporting;

namespace Tests.Reporting
{
    [Collection("WinForms")]
    public class ReportingTests
    {
        /// <summary>
        /// A header band reading RPTHeader fields and NumHoles, a ring band on RPTRing, and a
        /// nested Holes band over each ring's holes, with Depth formatted 0.00.
        /// </summary>
        private const string HoleReport =
            "<Band Height=\"10\"><Text>[RPTHeader.Title]: [NumHoles] holes, [RPTHeader.Comment]</Text></Band>"
            + "<Band DataSource=\"RPTRing\" Height=\"8\"><Text>Ring [RingID]</Text>"
            + "<Band DataSource=\"Holes\" Height=\"5\"><Text>[RingID]-[HoleID] [Depth:0.00] [RPTHeader.LengthUnit]</Text></Band></Band>";

        // Report data as the program's data generator hands it in: named lists of report items.
        private static List<ReportDataCollection> Data(int holesPerRing)
        {
            // Rings A and B get holesPerRing holes each. Depth 10 + i / 4.0 gives 10.25 and 10.5,
            // shown as 10.25 and 10.50.
            var rings = new List<RPTRing>();
            foreach (string id in new[] { "A", "B" })
            {
                var ring = new RPTRing { RingID = id };
                for (int i = 1; i <= holesPerRing; i++)
                    ring.Holes.Add(new RPTHole { RingID = id, HoleID = "H" + i, Depth = 10 + i / 4.0 });
                rings.Add(ring);
            }
            // The total over both rings: 4 for Data(2).
            Reports.Instance["NumHoles"] = 2 * holesPerRing;
            return new List<ReportDataCollection>
            {
                new ReportDataCollection("RPTHeader", new List<RPTHeader> { new RPTHeader { Title = "Stope 7", Comment = "Wet rings", LengthUnit = "m" } }),
                new ReportDataCollection("RPTRing", rings)
            };
        }

        /// <summary>
        /// Text of each text brick on a page, in brick order.
        /// </summary>
        private static List<string> Texts(Page page) => page.Bricks.Select(b => b.Brick).OfType<TextBrick>().Select(b => b.Text).ToList();

        // Preview: the chosen reports laid out on the data in one preview, each from its own page
        // and in its own orientation; rows of nested bands follow their row, values are formatted.
        [Fact]
        public void PreviewReports_ShowsEachReportOnItsData()
        {
            using (var t = new ReportTemplates())
            {
                t.Write("Holes.en", HoleReport);
                t.Write("Title.en", "<Band><Text>[RPTHeader.Title]</Text></Band>", "Landscape=\"true\"");
                List<Page> pages = null;
                WinFormsTestUtil.RunSta(() =>
                {
                    // The handler copies the preview's pages and closes the form; the asserts run
                    // on that copy after RunSta returns.
                    WinFormsTestUtil.Answer<PrintPreviewFormEx>(preview =>
                    {
                        pages = preview.PrintControl.PrintingSystem.Pages.ToList();
                        preview.Close();
                    });
                    Reports.Instance.PreviewReports(Data(2), new List<string> { t.Prefix + "Holes.en", t.Prefix + "Title.en" });
                });

                // Holes fits one portrait page with both rings. Title starts its own page,
                // landscape from its attribute.
                Assert.Equal(2, pages.Count);
                Assert.Equal(new[] { "Stope 7: 4 holes, Wet rings", "Ring A", "A-H1 10.25 m", "A-H2 10.50 m", "Ring B", "B-H1 10.25 m", "B-H2 10.50 m" },
                    Texts(pages[0]));
                Assert.False(pages[0].Landscape);
                Assert.Equal(new[] { "Stope 7" }, Texts(pages[1]));
                Assert.True(pages[1].Landscape);
            }
        }


        // Print: the user picks the printer and the pages go to it (the default printer writes them into a PDF).
        [Fact]
        public void PrintReports_SendsThePagesToTheChosenPrinter()
        {
            using (var t = new ReportTemplates())
            {
                t.Write("Holes.en", HoleReport);
                string shown = null;
                bool asked = false;
                // PrintedPdfPages counts the pages the default printer wrote. The handler notes
                // whether the dialog is titled Print, registers a handler that records the labels
                // of any message box, and accepts with OK.
                int pages = WinFormsTestUtil.PrintedPdfPages(() => WinFormsTestUtil.RunSta(() =>
                {
                    WinFormsTestUtil.Answer<Form>(dialog =>
                    {
                        asked = dialog.Text == "Print";
                        WinFormsTestUtil.Answer<frmMsgBox>(box => { shown = Labels(box); box.Close(); });
                        dialog.DialogResult = DialogResult.OK;
                    });
                    Reports.Instance.PrintReports(Data(2), new List<string> { t.Prefix + "Holes.en" });
                }));

                Assert.True(asked);
                // No message box appeared, and the report printed on one page.
                Assert.Null(shown);
                Assert.Equal(1, pages);
            }
        }

        /// <summary>
        /// Joins label texts from the control tree depth first. A non-label control without
        /// children adds an empty string.
        /// </summary>
        private static string Labels(Control parent) =>
            string.Join(" ", parent.Controls.Cast<Control>().Select(c => c is Label ? c.Text : Labels(c)));
    }
}
