/*
 * Drives the project's exports end to end: each test builds holes through a shared BlastJobTests
 * helper, writes them through a dialog or a static export call, and reads the output back to
 * compare with the holes. Dialog tests run on an STA thread, and the answer to each form is queued
 * before the call that shows it modally, so the callback runs once the form appears. Inside those
 * callbacks, file dialogs are answered by a timer that reaches the dialog through its private
 * fields. Each instance owns a temporary folder that the constructor creates and Dispose deletes
 * with everything in it, after disposing the job helper.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using Galmevo.CommonDesign;
using Galmevo.EVLibrary;
using Galmevo.SPUground;
using Galmevo.SPUground.Classes;
using Galmevo.SPUground.Entities;
using Galmevo.SPUground.Exports;
using Galmevo.SPUground.Exports.Excel;
using Galmevo.SPUground.Exports.Text;
using Galmevo.SPUground.Forms;
using Galmevo.SPUground.WebGen;
using NPOI.XSSF.UserModel;
using QuateLio;
using Tests.WinForms;
using Xunit;

namespace Tests.SPUground
{
    /// <summary>
    /// The exports of a project as the program starts them: hole fields to text through the export dialog and its
    /// .spx templates, holes to a Surpac string file, quantities to a workbook, and an encoder's .lgf file.
    /// </summary>
    [Collection("BaseBlastContext")]
    public class ExportJobTests : IDisposable
    {
        /// <summary>
        /// Supplies the project (Blast) and the methods that add holes, rings, rules and products;
        /// it is disposed with this instance.
        /// </summary>
        readonly BlastJobTests _Job = new BlastJobTests();
        /// <summary>
        /// A fresh GUID in the name keeps repeated or parallel runs from sharing files; templates
        /// and outputs of every test go here.
        /// </summary>
        readonly string _Folder = Path.Combine(Path.GetTempPath(), "export009-" + Guid.NewGuid().ToString("N"));
        SPUGBlast Blast => _Job.Blast;

        /// <summary>
        /// The folder must exist before any test saves a template or an export into it.
        /// </summary>
        public ExportJobTests()
        {
            Directory.CreateDirectory(_Folder);
        }

        /// <summary>
        /// The job goes first, then the folder; if the recursive delete throws because a file is
        /// still held open, the job is already released.
        /// </summary>
        public void Dispose()
        {
            _Job.Dispose();
            Directory.Delete(_Folder, true);
        }

        /// <summary>
        /// Searches every descendant, not only direct children, and casts the first match; a
        /// missing name throws from First, and a control of another type fails the cast.
        /// </summary>
        static T Find<T>(Control parent, string name) where T : Control =>
            (T)parent.Controls.Find(name, true).First();

        /// <summary>
        /// Answers the next file dialog with path. Mono's dialog is its own form; it is given a moment to list its
        /// folder (stopping its thumbnail thread early locks it) and then accepted as if typed and confirmed.
        /// </summary>
        static void AnswerFileDialog(string path)
        {
            // Both the dialog form's owner field and the FileDialog members used below are private
            // instance members, reached by reflection.
            const BindingFlags Hidden = BindingFlags.NonPublic | BindingFlags.Instance;
            // A WinForms timer ticks on the UI thread, so it keeps running while the modal dialog
            // pumps messages; arm it just before the click that opens the dialog.
            var timer = new Timer { Interval = 100 };
            // Holds when a matching form was first seen, so the one-second wait counts from the
            // dialog's appearance, not from the timer's start.
            DateTime? seen = null;
            timer.Tick += (s, e) =>
            {
                // Takes the last visible open form whose private owner field holds a FileDialog;
                // forms without that field give null through ?. and are passed over.
                Form form = Application.OpenForms.Cast<Form>().LastOrDefault(f => f.Visible && f.GetType().GetField("owner", Hidden)?.GetValue(f) is FileDialog);
                if (form == null)
                    return;
                // Only the first sighting is kept; later ticks leave the time as it is.
                seen = seen ?? DateTime.Now;
                // With 100 ms ticks, a form first seen at time t is answered at the first tick one
                // second or more later, about ten ticks on.
                if (DateTime.Now - seen.Value < TimeSpan.FromSeconds(1))
                    return;
                // Stopped before acting, so each timer answers exactly one dialog; a second dialog
                // needs a second call.
                timer.Stop();
                var dialog = (FileDialog)form.GetType().GetField("owner", Hidden).GetValue(form);
                ((ComboBox)typeof(FileDialog).GetField("fileNameComboBox", Hidden).GetValue(dialog)).Text = path;
                // With the path in the file-name box, the open/save button handler runs with a
                // null sender, as if the user had pressed it.
                typeof(FileDialog).GetMethod("OnClickOpenSaveButton", Hidden).Invoke(dialog, new object[] { null, EventArgs.Empty });
            };
            timer.Start();
        }

        /// <summary>Three holes of a ring, the project titled, and a template of their ID, ring, collar and length.</summary>
        SPUGHole[] HolesAndTemplate(string delimiter, out string template)
        {
            // MakeRing puts the holes in a ring so the Ring ID column has a value.
            SPUGHole[] holes = _Job.AddFan(0, 3);
            _Job.MakeRing(holes);
            // The template's title line is "[Title]", which the export fills from this header
            // title; the tests expect it as the first line.
            Blast.FileHeader.Title = "Stope 7";
            template = Path.Combine(_Folder, "holes.spx");
            // Six columns in this order; the tests read index 0 as ID, 1 as ring, 2 to 4 as X, Y,
            // Z and 5 as length.
            var fields = new[] { SPTextExporterFieldType.ID, SPTextExporterFieldType.RingID, SPTextExporterFieldType.X,
                SPTextExporterFieldType.Y, SPTextExporterFieldType.Z, SPTextExporterFieldType.Length };
            using (var stream = File.Create(template))
                new SPTextExporterFormat("[Title]", fields, delimiter, SPTextExporterEuroFormat.None).Save(stream);
            return holes;
        }

        /// <summary>
        /// All holes with headings to a tab-delimited file: title line, heading line, then one row
        /// per hole, so three holes give five lines.
        /// </summary>
        [Fact]
        public void HoleFieldsAreExportedToTextThroughATemplate()
        {
            SPUGHole[] holes = HolesAndTemplate("\t", out string template);
            string file = Path.Combine(_Folder, "holes.txt");
            bool exported = false;
            WinFormsTestUtil.RunSta(() =>
            {
                // Queued before Execute, because Execute shows the dialog modally and only returns
                // once it closes.
                WinFormsTestUtil.Answer<frmTextExportDialog>(dlg =>
                {
                    AnswerFileDialog(template);
                    Find<SimpleButton>(dlg, "btnLoadTemplate").PerformClick();
                    Find<CheckEdit>(dlg, "checkIncludeHeadings").Checked = true;
                    Find<CheckEdit>(dlg, "checkSelectedOnly").Checked = false;
                    // A second answer, armed after the template is loaded, gives the output path
                    // for the export button.
                    AnswerFileDialog(file);
                    Find<SimpleButton>(dlg, "btnExport").PerformClick();
                });
                exported = frmTextExportDialog.Execute(null, Blast);
            });

            Assert.True(exported);
            string[] lines = File.ReadAllLines(file);
            Assert.Equal("Stope 7", lines[0]);
            Assert.Equal("ID\tRing ID\tX\tY\tZ\tLength", lines[1]);
            Assert.Equal(2 + holes.Length, lines.Length);
            foreach (SPUGHole hole in holes)
            {
                // Rows are picked by their ID prefix, because the test does not fix their order.
                string[] row = lines.Single(x => x.StartsWith(hole.HoleID + "\t")).Split('\t');
                Assert.Equal(hole.Ring.ID, row[1]);
                // Coordinates are compared as four-decimal strings formatted in the current
                // culture, as the export writes them.
                Assert.Equal(new[] { hole.Coords.X, hole.Coords.Y, hole.Coords.Z }.Select(v => v.ToString("F4")), row.Skip(2).Take(3));
                Assert.Equal(hole.Length, double.Parse(row[5]), 2);
            }
        }

        /// <summary>
        /// One export dialog, previewed under several settings: the delimiter chosen, a value holding the delimiter
        /// quoted, the selected holes only, and lengths in the units shown.
        /// </summary>
        [Fact]
        public void TextExportFollowsDelimiterSelectionAndUnits()
        {
            SPUGHole[] holes = HolesAndTemplate(",", out string template);
            // An ID holding the comma delimiter, so the first preview must quote it.
            holes[0].HoleID = "7,A";
            Blast.SelectNone();
            Blast.SelectRange(holes.Take(2));
            var previews = new System.Collections.Generic.List<string>();
            WinFormsTestUtil.RunSta(() =>
            {
                WinFormsTestUtil.Answer<frmTextExportDialog>(dlg =>
                {
                    AnswerFileDialog(template);
                    Find<SimpleButton>(dlg, "btnLoadTemplate").PerformClick();
                    Find<CheckEdit>(dlg, "checkIncludeHeadings").Checked = false;
                    void preview()
                    {
                        // The memo answer is queued before each preview click; it records the text
                        // and closes the memo so the dialog regains control.
                        WinFormsTestUtil.Answer<frmMemoOutput>(memo => { previews.Add(memo.Content); memo.Close(); });
                        Find<SimpleButton>(dlg, "btnPreview").PerformClick();
                    }
                    preview();
                    // Index 2 picks the delimiter the later previews are split on, '|'.
                    Find<ComboBoxEdit>(dlg, "cbDelimiter").SelectedIndex = 2;
                    Find<CheckEdit>(dlg, "checkSelectedOnly").Checked = true;
                    preview();
                    // Switches the shown units so lengths and coordinates come out divided by
                    // 0.3048, as the asserts read them; finally restores the setting for other
                    // tests even if the preview throws.
                    UnitsMgr.SetUnits(false);
                    try { preview(); }
                    finally { UnitsMgr.SetUnits(true); }
                    // Closing the dialog ends Execute without an export; only the previews are
                    // checked.
                    dlg.Close();
                });
                frmTextExportDialog.Execute(null, Blast);
            });

            string[][] rows(string text, char delimiter) => text.Split(new[] { Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries)
                .Select(x => x.Split(delimiter)).ToArray();
            string[] comma = previews[0].Split(new[] { Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries);
            Assert.Equal(3, comma.Length);
            // The quoted "7,A" is followed by the ring ID and a comma, so quoting applies to the
            // field holding the delimiter only.
            Assert.Contains(comma, x => x.StartsWith("\"7,A\"," + holes[0].Ring.ID + ","));

            string[][] pipe = rows(previews[1], '|');
            // With '|' the ID "7,A" appears bare, and only the two selected holes are listed,
            // compared without regard to order.
            Assert.Equal(new[] { "7,A", holes[1].HoleID }.OrderBy(x => x), pipe.Select(x => x[0]).OrderBy(x => x));
            Assert.All(pipe, x => Assert.Equal(6, x.Length));

            string[][] feet = rows(previews[2], '|');
            // Column 3 is Y; a Y of 3.048 m should read 10 ft, checked to three decimals, and the
            // length in column 5 to one.
            Assert.Equal(holes[1].Coords.Y / 0.3048, double.Parse(feet.Single(x => x[0] == holes[1].HoleID)[3]), 3);
            Assert.Equal(holes[1].Length / 0.3048, double.Parse(feet.Single(x => x[0] == holes[1].HoleID)[5]), 1);
        }

        /// <summary>Fields double-clicked in the export dialog's tree, a group among them landing at the end: the header keeps the order picked.</summary>
        [Fact]
        public void TextExportHeaderFollowsTheOrderTheFieldsWerePicked()
        {
            HolesAndTemplate(",", out _);
            string preview = null;
            WinFormsTestUtil.RunSta(() =>
            {
                WinFormsTestUtil.Answer<frmTextExportDialog>(dlg =>
                {
                    var tree = Find<DevExpress.XtraTreeList.TreeList>(dlg, "treeviewFields");
                    foreach (string field in new[] { "Length", "Coordinates", "Hole type" })
                    {
                        // Scans the tree's rows at x = 60 for the node whose first column shows
                        // the field's name; First throws if that node is not within the visible
                        // height.
                        int y = Enumerable.Range(0, tree.Height).First(i => tree.CalcHitInfo(new System.Drawing.Point(60, i)).Node?.GetDisplayText(0) == field);
                        // The private double-click handler is invoked directly with a two-click
                        // left-button event at the found point, as the tree would raise it.
                        typeof(frmTextExportDialog).GetMethod("treeviewFields_MouseDoubleClick", BindingFlags.NonPublic | BindingFlags.Instance)
                            .Invoke(dlg, new object[] { tree, new MouseEventArgs(MouseButtons.Left, 2, 60, y, 0) });
                    }
                    Find<CheckEdit>(dlg, "checkIncludeHeadings").Checked = true;
                    WinFormsTestUtil.Answer<frmMemoOutput>(memo => { preview = memo.Content; memo.Close(); });
                    Find<SimpleButton>(dlg, "btnPreview").PerformClick();
                    dlg.Close();
                });
                frmTextExportDialog.Execute(null, Blast);
            });
            // Coordinates expands into X, Y and Z at the place it was picked, between Length and
            // Hole type.
            Assert.Equal("Length,X,Y,Z,Hole type", preview.Split(new[] { Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries)[0]);
        }

        /// <summary>A hole charged with 20 cartridges under its stemming: the deck quantity columns, bottom deck first, read 20 and 0.</summary>
        [Fact]
        public void DeckQuantitiesAreExportedToText()
        {
            SPUGHole hole = _Job.AddFan(0, 1)[0];
            // The helper's rule, applied to the project, gives the hole its decks; the three out
            // results are not needed here.
            _Job.AddRule();
            Blast.ApplyRules(true, out _, out _, out _, false);
            // Deck index 1 is the one given the packaged product and 20 items.
            HoleLoadingDeck charge = hole.Loading.Decks[1];
            charge.Explosive = _Job.Product("Packaged emulsion");
            charge.NItems = 20;
            string template = Path.Combine(_Folder, "decks.spx");
            var fields = new[] { SPTextExporterFieldType.ID, SPTextExporterFieldType.DesignDeckQty1, SPTextExporterFieldType.DesignDeckQty2 };
            // An empty title leaves one line in the preview, which Single requires.
            using (var stream = File.Create(template))
                new SPTextExporterFormat("", fields, ",", SPTextExporterEuroFormat.None).Save(stream);
            string preview = null;
            WinFormsTestUtil.RunSta(() =>
            {
                WinFormsTestUtil.Answer<frmTextExportDialog>(dlg =>
                {
                    AnswerFileDialog(template);
                    Find<SimpleButton>(dlg, "btnLoadTemplate").PerformClick();
                    Find<CheckEdit>(dlg, "checkIncludeHeadings").Checked = false;
                    Find<CheckEdit>(dlg, "checkSelectedOnly").Checked = false;
                    WinFormsTestUtil.Answer<frmMemoOutput>(memo => { preview = memo.Content; memo.Close(); });
                    Find<SimpleButton>(dlg, "btnPreview").PerformClick();
                    dlg.Close();
                });
                frmTextExportDialog.Execute(null, Blast);
            });

            Assert.Equal(hole.HoleID + ",20,0", preview.Split(new[] { Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries).Single());
        }

        [Fact]
        public void SelectedHolesAreExportedToASurpacStringFile()
        {
            SPUGHole[] holes = _Job.AddFan(0, 3);
            Blast.FileHeader.Title = "Stope 7";
            Blast.SelectNone();
            Blast.SelectRange(holes.Take(2));
            string file = Path.Combine(_Folder, "holes.str");
            WinFormsTestUtil.RunSta(() =>
            {
                WinFormsTestUtil.Answer<frmExportSurpacDlg>(dlg =>
                {
                    // The format radio group must open on its first entry; the layout asserted
                    // below is that format's.
                    Assert.Equal(0, Find<RadioGroup>(dlg, "radioFormat").SelectedIndex);
                    // Index 0 of the item choice exports only the two selected holes, as the
                    // six-line count shows.
                    Find<RadioGroup>(dlg, "rgpItems").SelectedIndex = 0;
                    AnswerFileDialog(file);
                    Find<SimpleButton>(dlg, "btnOK").PerformClick();
                });
                Assert.True(frmExportSurpacDlg.Execute(null, Blast));
            });

            string[] lines = File.ReadAllLines(file);
            Assert.StartsWith("Stope 7,", lines[0]);
            Assert.StartsWith("0,", lines[1]);
            lines = lines.Skip(2).ToArray();
            // Three lines per hole, collar, toe and a 0,0,0,0 terminator, so two holes give six.
            Assert.Equal(6, lines.Length);
            for (int i = 0; i < 2; i++)
            {
                SPUGHole hole = holes[i];
                string[] collar = lines[3 * i].Split(',');
                // The collar line starts with 1, then Y before X, then Z and the hole ID, all at
                // three decimals in the invariant culture.
                Assert.Equal(new[] { "1", hole.Coords.Y.ToString("F3", CultureInfo.InvariantCulture), hole.Coords.X.ToString("F3", CultureInfo.InvariantCulture),
                    hole.Coords.Z.ToString("F3", CultureInfo.InvariantCulture), hole.HoleID }, collar.Take(5));
                Assert.Equal(hole.Length, double.Parse(collar[5], CultureInfo.InvariantCulture), 3);
                // The angle is written in degrees less 90: an angle of π/2 radians reads 0.
                Assert.Equal(hole.Angle * 180 / Math.PI - 90, double.Parse(collar[6], CultureInfo.InvariantCulture), 3);
                // The toe line's second field holds the toe's Y.
                Assert.Equal(hole.ToePt.Y, double.Parse(lines[3 * i + 1].Split(',')[1], CultureInfo.InvariantCulture), 3);
                Assert.Equal("0,0,0,0", lines[3 * i + 2]);
            }

            // Read back (columns Y, X, Z, hole ID), the file gives the same holes again.
            var before = Blast.Nodes.OfType<SPUGHole>().ToList();
            // Reading back with the column map given must return 0.
            Assert.Equal(0, ImportJobTests.ImportSurpac(Blast, file, new[] { 2, 1, 3, -1, 4, -1 }));
            // The holes added by the import are compared with the exported two by ID, collar and
            // toe.
            Assert.Equal(holes.Take(2).Select(h => $"{h.HoleID} {h.Coords} {h.ToePt}"),
                Blast.Nodes.OfType<SPUGHole>().Except(before).Select(h => $"{h.HoleID} {h.Coords} {h.ToePt}"));
        }

        [Fact]
        public void QuantitiesAreExportedToAWorkbookOrCsv()
        {
            // Two rings of three and two holes, so the hole-count sheet reads 5.
            SPUGBasePlane first = _Job.MakeRing(_Job.AddFan(0, 3));
            SPUGBasePlane second = _Job.MakeRing(_Job.AddFan(3, 2));
            _Job.AddRule();
            Blast.ApplyRules(true, out _, out _, out _, false);
            // Quantities are invalidated and the views refreshed so they are recalculated before
            // the export reads them.
            Blast.Invalidate(SPInvalidationSet.INVLD_QUANTITIES);
            Blast.RefreshViews();

            string file = Path.Combine(_Folder, "quantities.xls");
            // The file is named .xls, but this format is read back from the same name with .xlsx.
            ExcelExport.ExportQuantities(file, Blast, ItemSelection.All, ExcelExportFormat.MicrosoftExcel2007);
            XSSFWorkbook book;
            using (var stream = File.OpenRead(Path.ChangeExtension(file, ".xlsx")))
                book = new XSSFWorkbook(stream);
            // Sheets come in this order: project totals, one per ring by ID, then hole counts.
            Assert.Equal(new[] { "Project", first.ID, second.ID, "HoleCount" }, Enumerable.Range(0, book.NumberOfSheets).Select(i => book.GetSheetName(i)));
            // Joins every cell of a sheet with '|', skipping rows that are null.
            string cells(NPOI.SS.UserModel.ISheet sheet) => string.Join("|", Enumerable.Range(0, sheet.LastRowNum + 1).Select(sheet.GetRow)
                .Where(r => r != null).SelectMany(r => r.Cells).Select(c => c.ToString()));
            Assert.Contains("Emulsion", cells(book.GetSheet("Project")));
            Assert.Contains("Emulsion", cells(book.GetSheet(second.ID)));
            Assert.Equal(5, book.GetSheet("HoleCount").GetRow(1).GetCell(1).NumericCellValue);

            // The CSV output must equal the project's quantities list text exactly.
            ExcelExport.ExportQuantities(file, Blast, ItemSelection.All, ExcelExportFormat.CommaDelimitedText);
            Assert.Equal(Blast.ExportQuantitiesList(ItemSelection.All), File.ReadAllText(Path.ChangeExtension(file, ".csv")));
        }

        /// <summary>An encoder with two holes on its harness, written encrypted as the firing summary does, and read back.</summary>
        [Fact]
        public void EncoderFileIsWrittenAndReadBack()
        {
            SPUGHole[] holes = _Job.AddFan(0, 3);
            _Job.MakeRing(holes);
            SPUGLogger encoder = Blast.Loggers[0];
            for (int i = 0; i < 2; i++)
            {
                // Each of the first two holes gets a lead-in wired to the encoder; the third stays
                // off its harness, so it must not be written.
                Assert.True(SPUGIkonLeadin.AddToNode(Blast, holes[i]));
                ((SPUGIkonLeadin)holes[i].Leadin).Logger = encoder;
                // Delays 25.4 and 26 for the first hole, 125.4 and 126 for the second; the second
                // reads back as 125 and 126.
                encoder.DetData.Add(new SPIkonDetUpData { HoleGuid = holes[i].Guid, DetNum = 1, Delay = 25.4 + i * 100 });
                encoder.DetData.Add(new SPIkonDetUpData { HoleGuid = holes[i].Guid, DetNum = 2, Delay = 26 + i * 100 });
            }
            Blast.FileHeader.Title = "Stope 7";
            string file = Path.Combine(_Folder, "SP_stope_E01" + WebGenFileInterface.outerExtension);

            // Written encrypted, as the true argument asks; reading reports both the encryption
            // and whether the fingerprint matches.
            WebGenFileInterface.WriteFile(file, new WirelessDto(Blast, encoder.ID), true);
            WirelessDto read = WebGenFileInterface.ReadFile(file, out bool encrypted, out bool goodFingerprint);

            Assert.True(encrypted);
            Assert.True(goodFingerprint);
            Assert.Equal(Blast.BlastHeader.Guid, read.Pattern.Uuid);
            Assert.Equal("Stope 7", read.Pattern.Info.Title);
            Assert.Equal(holes.Take(2).Select(x => x.HoleID).OrderBy(x => x), read.Pattern.Blaster.Encoder.Holes.Select(x => x.Name).OrderBy(x => x));
            Hole second = read.Pattern.Blaster.Encoder.Holes.Single(x => x.Name == holes[1].HoleID);
            Assert.Equal(new[] { 125.0, 126.0 }, second.Primers.Select(x => x.DelaySp));
            Assert.Equal(holes[1].RingID, second.Ring);

            // A pattern changed after its fingerprint was taken is found out; a plain (unencrypted) file reads as such.
            read.Pattern.Info.Title = "Stope 8";
            // Rewritten unencrypted after the title change, so both flags must read false while
            // the new title still comes through.
            WebGenFileInterface.WriteFile(file, read, false);
            read = WebGenFileInterface.ReadFile(file, out encrypted, out goodFingerprint);
            Assert.Equal((false, false, "Stope 8"), (encrypted, goodFingerprint, read.Pattern.Info.Title));
        }

        /// <summary>
        /// An encoder file imported through the firing summary for a logger that is no encoder is refused with a message,
        /// and leaves no undo transaction open to take in the next change.
        /// </summary>
        [Fact]
        public void EncoderFileRefusedForALoggerThatIsNoEncoderLeavesNoUndoOpen()
        {
            SPUGHole[] holes = _Job.AddFan(0, 2);
            _Job.MakeRing(holes);
            SPUGLogger logger = Blast.Loggers[0];
            Assert.True(SPUGIkonLeadin.AddToNode(Blast, holes[0]));
            ((SPUGIkonLeadin)holes[0].Leadin).Logger = logger;
            string file = Path.Combine(_Folder, "SP_stope_E01" + WebGenFileInterface.outerExtension);
            // The file is written while the logger is still of its encoder type; only afterwards
            // is it changed to a Logger II, so the import sees a logger that is no encoder.
            WebGenFileInterface.WriteFile(file, new WirelessDto(Blast, logger.ID), true);
            logger.LoggerType = CDDefinitions.EBSLoggerType.IKON_LOGGER_II;
            bool refused = false;
            WinFormsTestUtil.RunSta(() =>
            {
                // The summary control needs the project as its data owner before the import can
                // reach the logger.
                var summary = new ucEBSFiringSummary { DataOwner = Blast };
                AnswerFileDialog(file);
                // The refusal message is answered by noting it and closing the box.
                WinFormsTestUtil.Answer<Calnoza.WinForms.frmMsgBox>(box => { refused = true; box.Close(); });
                // The private import method runs with the logger's ID, the file number, the
                // extension and the info name; the armed file dialog answers with the file written
                // above.
                typeof(ucEBSFiringSummary).GetMethod("ImportFromEncoder", BindingFlags.NonPublic | BindingFlags.Instance)
                    .Invoke(summary, new object[] { logger.ID, "01", WebGenFileInterface.outerExtension, "webgen_info" });
                summary.Dispose();
            });
            Assert.True(refused);
            // No undo transaction may stay open after the refused import.
            Assert.False(Blast.UndoManager.InTransaction());
        }
    }
}
