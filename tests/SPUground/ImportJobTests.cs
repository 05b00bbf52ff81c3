/*
 * Tests the project's import paths end to end: delimited text files of holes or points, Surpac
 * string files and DXF drawings, each written to a per-test temporary folder and read back into a
 * fresh blast. Most tests build an SPTextImporterFormat, parse the file with the Importer helper
 * and then call Import. Where the program would open a dialog, the test queues a
 * WinFormsTestUtil.Answer handler for that form and then runs the call on an STA thread with
 * RunSta. The handlers press buttons by name or call private members through reflection. Units and
 * Z direction are global, so tests that switch to feet restore metres in a finally block.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Galmevo.CommonDesign;
using Galmevo.EVLibrary;
using Galmevo.RMLibrary;
using Galmevo.SPUground;
using Galmevo.SPUground.Classes;
using Galmevo.SPUground.Entities;
using Galmevo.SPUground.Forms;
using Galmevo.EVLibrary.Entities;
using Galmevo.SPUground.Exports.DXF;
using Galmevo.SPUground.Imports;
using Galmevo.SPUground.Imports.DXF;
using Galmevo.SPUground.Imports.Text;
using Tests.WinForms;
using Xunit;
using F = Galmevo.SPUground.Imports.Text.SPTextImporterFieldType;

namespace Tests.SPUground
{
    /// <summary>
    /// The import jobs: holes, points and polylines from text, Surpac strings and DXF entities, each added to a project
    /// through the importers as the program calls them.
    /// </summary>
    [Collection("BaseBlastContext")]
    public class ImportJobTests : IDisposable
    {
        /// <summary>
        /// A new blast for each test, since xUnit builds a new instance of the class per test; its
        /// hole IDs take the form ring/hole, as in "R1/2".
        /// </summary>
        readonly SPUGBlast Blast;
        /// <summary>
        /// Unique per instance, so tests never read each other's files; Dispose deletes it with
        /// everything in it.
        /// </summary>
        readonly string _Folder = Path.Combine(Path.GetTempPath(), "imp009-" + Guid.NewGuid().ToString("N"));

        /// <summary>
        /// The class is in the "BaseBlastContext" collection, so xUnit runs these tests one at a
        /// time, never alongside others that share the global units and blast context set here.
        /// </summary>
        public ImportJobTests()
        {
            Blast = new SPUGBlast();
            // Puts the test products into the blast; tests below look up "Emulsion" and the
            // backfill and stemming IDs among them.
            Blast.Resources.AddTestResources();
            Directory.CreateDirectory(_Folder);
            global::QuateLio.UnitsMgr.SetUnits(true); // the files are in metres, Z up
            global::QuateLio.UnitsMgr.SetZDirection(true);
        }

        public void Dispose()
        {
            // Undoes the settings registrations made for this blast and clears the global context,
            // so the next test's blast starts clean.
            Calnoza.WinForms.AppSettingsMgr.DeRegisterModule(Blast.SPDefaultValues);
            Calnoza.WinForms.AppSettingsMgr.DeRegisterModule(Blast.SPDesignData);
            Calnoza.WinForms.AppSettingsMgr.DeRegisterModule(Blast.OldLoadingRules);
            Calnoza.WinForms.AppSettingsMgr.DeRegisterModule(Blast.UserSettings);
            BlastContext.Context = null;
            Directory.Delete(_Folder, true);
        }

        /// <summary>
        /// Writes each string as one line and returns the full path; calling it twice with one name
        /// overwrites the file.
        /// </summary>
        string Write(string name, params string[] lines)
        {
            string file = Path.Combine(_Folder, name);
            File.WriteAllLines(file, lines);
            return file;
        }

        /// <summary>
        /// A null lookup is replaced by an empty one, which is enough for files without product
        /// columns.
        /// </summary>
        static SPTextImporter Importer(SPUGBlast blast, string file, SPTextImporterFormat format, ExplosivesLookupMgr lookup = null)
        {
            // The stream is closed when this method returns, so Parse must read everything it
            // needs here; Validate and Import later work only from what was parsed.
            using (Stream stream = File.OpenRead(file))
            {
                // DefaultHoleData is set on every importer built here; the deck test below expects
                // an 89 mm diameter on holes whose file has no diameter column.
                var importer = new SPTextImporter(blast, stream, lookup ?? new ExplosivesLookupMgr()) { DefaultHoleData = true };
                importer.Parse(format);
                return importer;
            }
        }

        /// <summary>
        /// Checks that the ring and hole columns combine into IDs such as "R1/2", that toe columns
        /// give the toe point directly, and that the diameter column reaches the hole (102 for
        /// R2/1).
        /// </summary>
        [Fact]
        public void TextHolesAddedToTheProject()
        {
            string file = Write("holes.csv", "Ring,Hole,X,Y,Z,TX,TY,TZ,Dia",
                "R1,1,0,10,0,5,10,8,89",
                "R1,2,0,10,0,-5,10,8,89",
                "R2,1,0,13,0,0,13,10,102");
            // The arguments are the import type, delimiter, decimal separator, thousands separator
            // (none here), heading lines skipped, and the column fields in file order.
            var format = new SPTextImporterFormat(SPTextImporter.ImportType.blastholes, ",", ".", "", 1,
                new[] { F.RingID, F.ID, F.X, F.Y, F.Z, F.ToeX, F.ToeY, F.ToeZ, F.Diameter });
            SPTextImporter importer = Importer(Blast, file, format);
            // Validate comes first; its error text is used as the assert message if it fails.
            Assert.True(importer.Validate(out string error), error);
            Assert.True(importer.Import(Blast, false, out string status), status);
            Assert.Equal(3, Blast.HoleCount);
            SPUGHole hole = Blast.FindHoleByID("R1/2");
            Assert.NotNull(hole);
            Assert.Equal(new T3DVector(-5, 10, 8).ToString(), hole.ToePt.ToString());
            Assert.Equal(102, Blast.FindHoleByID("R2/1").Diameter, 6);
        }

        /// <summary>A blank hole or material type cell reads as 0, as other blank numbers do: the first type.</summary>
        [Fact]
        public void TextHolesWithABlankTypeCellAreImported()
        {
            string file = Write("types.csv", "Ring,Hole,X,Y,Z,TX,TY,TZ,Type,Material,Dia",
                "R1,1,0,10,0,5,10,8,,,89", "R1,2,0,10,0,-5,10,8,3,2,89");
            var format = new SPTextImporterFormat(SPTextImporter.ImportType.blastholes, ",", ".", "", 1,
                new[] { F.RingID, F.ID, F.X, F.Y, F.Z, F.ToeX, F.ToeY, F.ToeZ, F.HoleType, F.MaterialType, F.Diameter });
            Assert.True(Importer(Blast, file, format).Import(Blast, false, out string status), status);
            // Row R1/1 leaves both type cells empty; the test expects them stored as 0, the same
            // as a blank number.
            Assert.Equal((0, 0), (Blast.FindHoleByID("R1/1").HoleType, Blast.FindHoleByID("R1/1").MaterialType));
            Assert.Equal((2, 2), (Blast.FindHoleByID("R1/2").HoleType, Blast.FindHoleByID("R1/2").MaterialType));
        }

        /// <summary>Updating a hole from a file that moves its collar keeps the file's toe: the hole runs from the new collar.</summary>
        [Fact]
        public void TextHolesUpdatedWithAMovedCollarKeepTheirToe()
        {
            // Both passes rewrite the same file name, and the hole keeps the ID R1/1, so the
            // second pass has to update the hole rather than add one.
            var format = new SPTextImporterFormat(SPTextImporter.ImportType.blastholes, ",", ".", "", 1,
                new[] { F.RingID, F.ID, F.X, F.Y, F.Z, F.ToeX, F.ToeY, F.ToeZ });
            foreach (string row in new[] { "R1,1,0,10,0,5,10,8", "R1,1,1,10,0,5,10,8" })
            {
                SPTextImporter importer = Importer(Blast, Write("moved.csv", "Ring,Hole,X,Y,Z,TX,TY,TZ", row), format);
                // Without AllowUpdate the second pass would meet an existing R1/1; the test needs
                // it on to reach a single moved hole.
                importer.AllowUpdate = true;
                Assert.True(importer.Import(Blast, false, out string status), status);
            }
            SPUGHole hole = Blast.FindHoleByID("R1/1");
            Assert.Equal(1, Blast.HoleCount);
            Assert.Equal(new T3DVector(1, 10, 0).ToString(), hole.Coords.ToString());
            Assert.Equal(new T3DVector(5, 10, 8).ToString(), hole.ToePt.ToString());
            // The collar moves from (0,10,0) to (1,10,0) and the toe stays (5,10,8), so the length
            // is sqrt(4² + 0² + 8²) = sqrt(80), about 8.944.
            Assert.Equal(Math.Sqrt(80), hole.Length, 6);
        }

        /// <summary>The file's explosive names are looked up to products in the lookup dialog; each hole is charged with its product.</summary>
        [Fact]
        public void TextHolesChargedThroughTheExplosivesLookup()
        {
            string file = Write("charged.csv", "Ring,Hole,X,Y,Z,TX,TY,TZ,Expl,Charge",
                "R1,1,0,10,0,5,10,8,Emul,6", "R1,2,0,10,0,-5,10,8,Emul,5.5");
            var format = new SPTextImporterFormat(SPTextImporter.ImportType.blastholes, ",", ".", "", 1,
                new[] { F.RingID, F.ID, F.X, F.Y, F.Z, F.ToeX, F.ToeY, F.ToeZ, F.Explosive, F.ChargeLength });
            var lookup = new ExplosivesLookupMgr();
            SPTextImporter importer = Importer(Blast, file, format, lookup);
            // The lookup dialog is modal, so its answer is queued before EditLookups opens it, all
            // on an STA thread.
            WinFormsTestUtil.RunSta(() =>
            {
                WinFormsTestUtil.Answer<ExplosivesLookupDlg>(dlg =>
                {
                    var combo = Find<DevExpress.XtraEditors.ComboBoxEdit>(dlg, "comboExplosive");
                    // Chooses the first product whose text contains "Emulsion", then presses
                    // select and OK, mapping the file's "Emul" to it.
                    combo.SelectedIndex = combo.Properties.Items.Cast<object>().ToList().FindIndex(x => x.ToString().Contains("Emulsion"));
                    Click(dlg, "btnSelectExplosive");
                    Click(dlg, "btnOK");
                });
                // ImportExplosives gives the names found in the Explosive column; EditLookups
                // returns true once the dialog is closed with OK.
                Assert.True(lookup.EditLookups(null, importer.ImportExplosives()));
            });
            Assert.True(importer.Import(Blast, false, out string status), status);
            SPUGHole hole = Blast.FindHoleByID("R1/2");
            // Deck 1 is where the charge lands in this loading; the charge length 5.5 comes from
            // the second row.
            Assert.Equal("Emulsion", hole.Loading.Decks[1].Explosive.Name);
            Assert.Equal(5.5, hole.Loading.Decks[1].Length, 6);
        }

        /// <summary>A charge length in a file of decimal commas, in feet, is read with the file's separators and converted, as the hole's other lengths are.</summary>
        [Fact]
        public void TextChargeLengthsReadWithTheFilesDecimalsAndUnits()
        {
            // The toe is 30 up, so the 5.5 charge fits in the hole in either unit.
            string file = Write("charged.txt", "Ring;Hole;X;Y;Z;TX;TY;TZ;Expl;Charge", "R1;1;0;10;0;0;10;30;Emul;5,5");
            var format = new SPTextImporterFormat(SPTextImporter.ImportType.blastholes, ";", ",", "", 1,
                new[] { F.RingID, F.ID, F.X, F.Y, F.Z, F.ToeX, F.ToeY, F.ToeZ, F.Explosive, F.ChargeLength });
            var lookup = new ExplosivesLookupMgr();
            // Maps the file's "Emul" to the Emulsion product directly, so no lookup dialog is
            // needed.
            lookup.AddLookup("Emul", Blast.Resources.OfType<ExplResource>().First(x => x.Name == "Emulsion").GetRID());
            // Feet are set only around the import and metres restored in finally, so a failed
            // assert cannot leave feet for later tests.
            global::QuateLio.UnitsMgr.SetUnits(false);
            try { Assert.True(Importer(Blast, file, format, lookup).Import(Blast, false, out string status), status); }
            finally { global::QuateLio.UnitsMgr.SetUnits(true); }
            // "5,5" is 5.5 with a decimal comma; 5.5 ft × 0.3048 = 1.6764 m, the deck length the
            // test expects.
            Assert.Equal(5.5 * 0.3048, Blast.FindHoleByID("R1/1").Loading.Decks[1].Length, 6);
        }

        /// <summary>Primer depths, delays and EBS hole times in a file of decimal commas are read with the file's separators.</summary>
        [Fact]
        public void TextPrimerDepthsAndDelaysReadWithTheFilesDecimals()
        {
            // An electronic detonator pack is added to the resources before the import, which
            // reads primer and delay columns.
            Blast.Resources.AddResource(new ISResource { Name = "Electronic detonator", Abbrev = "EDD", PackName = "Electronic detonator 10m",
                Source = "TEST", TieType = ISShockTube.TieTypeExternal, UnitLength = 10, IsCosmosProduct = false });
            string file = Write("primed.txt", "Ring;Hole;X;Y;Z;TX;TY;TZ;Primer;Delay;Time",
                "R1;1;0;10;0;0;10;12;1,5;25,5;", "R1;2;0;10;0;0;10;12;1,5;;12,5");
            var format = new SPTextImporterFormat(SPTextImporter.ImportType.blastholes, ";", ",", "", 1,
                new[] { F.RingID, F.ID, F.X, F.Y, F.Z, F.ToeX, F.ToeY, F.ToeZ, F.Primer1Depth, F.Delay1, F.EbsHoleTime });
            SPTextImporter importer = Importer(Blast, file, format);
            WinFormsTestUtil.RunSta(() =>
            {
                // The primer devices dialog opens during Import, so its answer is queued first and
                // pressed with true.
                DialogJobTests.Answer<frmPrimerDevicesDlg>(f => DialogJobTests.Press(f, true));
                Assert.True(importer.Import(Blast, false, out string status), status);
            });
            InitiationPoint point = Blast.FindHoleByID("R1/1").Loading.InitPoints[0];
            // Shows R1/1's delay 25.5 stored as its initiation point's program time, while R1/2's
            // 12.5 hole time lands on the hole itself.
            Assert.Equal((1.5, 25.5, 12.5), (point.Depth, point.ProgramTime, Blast.FindHoleByID("R1/2").ProgramTime));
        }

        /// <summary>The import dialog's explosives lookup lists the Explosive column's names; the holes come in charged.</summary>
        [Fact]
        public void TextImportDialogLooksUpTheExplosiveColumn()
        {
            string file = Write("charged.csv", "Ring,Hole,X,Y,Z,TX,TY,TZ,Expl,Charge", "R1,1,0,10,0,5,10,8,Emul,6");
            var format = new SPTextImporterFormat(SPTextImporter.ImportType.blastholes, ",", ".", "", 1,
                new[] { F.RingID, F.ID, F.X, F.Y, F.Z, F.ToeX, F.ToeY, F.ToeZ, F.Explosive, F.ChargeLength });
            WinFormsTestUtil.RunSta(() =>
            {
                WinFormsTestUtil.Answer<frmTextImportDialog>(dlg =>
                {
                    // The file as its file name button opens it, then the template's fields
                    System.Reflection.FieldInfo hidden(string name) => typeof(frmTextImportDialog).GetField(name, System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
                    using (Stream stream = File.OpenRead(file))
                        hidden("_Importer").SetValue(dlg, new SPTextImporter(Blast, stream, (ExplosivesLookupMgr)hidden("_ExplosivesLookupMgr").GetValue(dlg)));
                    // Shows the template's fields and then the parsed rows, as loading a template
                    // in the dialog would.
                    Call(dlg, "ShowFormat", format);
                    Call(dlg, "ShowData");
                    // Queued before the lookup button is clicked, because the click opens this
                    // dialog modally.
                    WinFormsTestUtil.Answer<ExplosivesLookupDlg>(lookup =>
                    {
                        var combo = Find<DevExpress.XtraEditors.ComboBoxEdit>(lookup, "comboExplosive");
                        combo.SelectedIndex = combo.Properties.Items.Cast<object>().ToList().FindIndex(x => x.ToString().Contains("Emulsion"));
                        Click(lookup, "btnSelectExplosive");
                        Click(lookup, "btnOK");
                    });
                    Find<Control>(dlg, "editFilename").Text = file;
                    // After the file name is filled in, the enable state is refreshed so the
                    // lookup and import buttons can be pressed.
                    Call(dlg, "UpdateEnableState");
                    Click(dlg, "btnExplosivesLookup");
                    // The default hole properties form opens on Import; inside it, the count of
                    // imported holes is closed before OK is pressed.
                    WinFormsTestUtil.Answer<frmDefaultSPUGHoleProps>(props =>
                    {
                        WinFormsTestUtil.Answer<Calnoza.WinForms.frmMsgBox>(box => box.Close()); // the count of holes imported
                        Click(props, "btnOK");
                    });
                    Click(dlg, "btnImport");
                });
                // Opens the text import dialog, which runs the handler queued above; the import
                // happens before it returns.
                frmTextImportDialog.Execute(null, Blast);
            });
            Assert.Equal("Emulsion", Blast.FindHoleByID("R1/1").Loading.Decks[1].Explosive.Name);
        }

        /// <summary>
        /// Design-deck columns load each hole with its decks, the file's first at the toe and what they leave of the hole
        /// at the collar, though a deck be longer than that rest; importing again updates the holes alike (the dialog's
        /// "Update existing holes" is checked at first); the quantities hold the decks' volumes.
        /// </summary>
        [Fact]
        public void TextHolesLoadedWithTheirDesignDecks()
        {
            string file = Write("decks.csv", "Ring,Hole,X,Y,Z,TX,TY,TZ,Deck1,Len1,Deck2,Len2",
                "R1,1,0,10,0,0,10,12,Backfill,3,Stemming,2", "R1,2,0,10,0,0,10,15.5,Backfill,4,Stemming,10");
            var format = new SPTextImporterFormat(SPTextImporter.ImportType.blastholes, ",", ".", "", 1, new[] { F.RingID, F.ID, F.X, F.Y, F.Z,
                F.ToeX, F.ToeY, F.ToeZ, F.DesignDeckProduct1, F.DesignDeckLength1, F.DesignDeckProduct2, F.DesignDeckLength2 });
            var lookup = new ExplosivesLookupMgr();
            // Maps the file's product names straight to the built-in backfill and stemming IDs, so
            // no dialog appears.
            lookup.AddLookup("Backfill", ExplResource.GRID_BACKFILL);
            lookup.AddLookup("Stemming", ExplResource.GRID_STEMMING);
            foreach (bool update in new[] { false, true })
            {
                SPTextImporter importer = Importer(Blast, file, format, lookup);
                importer.AllowUpdate = update;
                // Passing true here loads the design decks; the first pass adds the holes, the
                // second updates them.
                Assert.True(importer.Import(Blast, true, out string status), status);
            }
            string decks(string id) => string.Join(" | ", Blast.FindHoleByID(id).Loading.Decks.Select(d => d.Explosive.Name + " " + d.Length));
            // R1/1 is 12 long: backfill 3 at the toe, stemming 2 above it and 12 − 5 = 7 of air at
            // the collar. R1/2 is 15.5 long: 4 + 10 leaves 1.5 of air.
            Assert.Equal(new[] { "Air 7 | Stemming 2 | Backfill 3", "Air 1.5 | Stemming 10 | Backfill 4" }, new[] { decks("R1/1"), decks("R1/2") });
            // Quantities are invalidated and the views refreshed so Consumption is worked out
            // again from the new decks.
            Blast.Invalidate(SPInvalidationSet.INVLD_QUANTITIES);
            Blast.RefreshViews();
            // Picks the single consumption entry measured in cubic metres for the named product;
            // Single throws if there is none or more than one.
            double volume(string name) => Blast.Consumption.Consumption.Values.Single(x => x.Resource.Name == name && x.RawUnits == "m³").Quantity;
            // Cross-section of an 89 mm hole in m²; stemming is 2 + 10 = 12 m and backfill 3 + 4 =
            // 7 m over the two holes.
            double area = Math.PI / 4 * 0.089 * 0.089;
            Assert.Equal(area * 12, volume("Stemming"), 6);
            Assert.Equal(area * 7, volume("Backfill"), 6);
        }

        /// <summary>
        /// Flattens a control tree depth first, each control followed by all its descendants, so
        /// nested buttons and labels are found.
        /// </summary>
        static IEnumerable<Control> All(Control parent) => parent.Controls.Cast<Control>().SelectMany(c => new[] { c }.Concat(All(c)));

        /// <summary>
        /// Presses the first button with that name anywhere in the form; First throws if there is
        /// none.
        /// </summary>
        static void Click(Control form, string name) => All(form).OfType<Button>().First(c => c.Name == name).PerformClick();

        /// <summary>Calls a private member of a form, as its own buttons and menus do.</summary>
        static object Call(object target, string method, params object[] args) =>
            target.GetType().GetMethod(method, System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).Invoke(target, args);

        [Fact]
        public void TextPointsReadThroughTheDialogWithASavedTemplate()
        {
            // Two heading lines come before the data, and "X Y  Z" has a doubled space.
            string file = Write("points.txt", "Survey points", "X Y  Z", "1 2  3", "4 5  6", "7 8  9.5");
            string template = Path.Combine(_Folder, "points.spm");
            using (Stream stream = File.Create(template))
                new SPTextImporterFormat(SPTextImporter.ImportType.points, " ", ".", "", 2, new[] { F.X, F.Y, F.Z }).Save(stream);

            List<T3DVector> points = null;
            bool ok = false;
            WinFormsTestUtil.RunSta(() =>
            {
                WinFormsTestUtil.Answer<frmTextImportDialog>(dlg =>
                {
                    // Loads the saved template the way the dialog's template button would, then
                    // shows the data it parses.
                    Call(dlg, "ShowFormat", SPTextImporterFormat.FromFile(template));
                    Call(dlg, "ShowData");
                    WinFormsTestUtil.Answer<Calnoza.WinForms.frmMsgBox>(box => box.Close()); // the count of points read
                    Click(dlg, "btnImport");
                });
                // Returns true with the points read; for a points import nothing is added to the
                // blast.
                ok = frmTextImportDialog.ExecuteFile(null, file, out points);
            });
            Assert.True(ok);
            Assert.Equal(new[] { "(1, 2, 3)", "(4, 5, 6)", "(7, 8, 9.5)" }, points.Select(p => $"({p.X}, {p.Y}, {p.Z})"));
        }

        /// <summary>
        /// The parsing rules: a semicolon delimiter with a decimal comma and a thousands point, coordinates in feet, a
        /// row whose X is no number reported and skipped (the hole import lists it, the point import asks on its row).
        /// </summary>
        [Fact]
        public void TextFieldsAreConvertedAndABadRowReported()
        {
            // With "." for thousands and "," for decimals, "1.000,5" reads as 1000.5; row 2 has
            // "x" for X.
            string file = Write("feet.txt", "Ring;Hole;X;Y;Z;TX;TY;TZ", "R1;1;1.000,5;10;0;1.005,5;10;8", "R1;2;x;10;0;0;10;8", "R1;3;0;10;0;-5;10;8");
            var fields = new[] { F.RingID, F.ID, F.X, F.Y, F.Z, F.ToeX, F.ToeY, F.ToeZ };
            var shown = new List<string>();
            global::QuateLio.UnitsMgr.SetUnits(false);
            try
            {
                WinFormsTestUtil.RunSta(() =>
                {
                    // The hole import's error appears in a plain MessageBoxForm; its private text
                    // field is recorded and OK is pressed.
                    WinFormsTestUtil.Answer<Form>(box =>
                    {
                        shown.Add((string)box.GetType().GetField("msgbox_text", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(box));
                        All(box).OfType<Button>().First(b => b.Text == "OK").PerformClick();
                    }, box => box.GetType().Name == "MessageBoxForm");
                    // The hole import still returns true: the bad row is reported and skipped, the
                    // others come in.
                    Assert.True(Importer(Blast, file, new SPTextImporterFormat(SPTextImporter.ImportType.blastholes, ";", ",", ".", 1, fields)).Import(Blast, false, out _));

                    SPTextImporter points = Importer(Blast, file, new SPTextImporterFormat(SPTextImporter.ImportType.points, ";", ",", ".", 1, fields));
                    // The point import asks about the bad row in a frmMsgBox; the nested handler
                    // records the status box that follows, told apart from the question box
                    // itself.
                    WinFormsTestUtil.Answer<Calnoza.WinForms.frmMsgBox>(box =>
                    {
                        shown.Add(string.Join(" ", All(box).OfType<Label>().Select(l => l.Text)));
                        WinFormsTestUtil.Answer<Calnoza.WinForms.frmMsgBox>(status => { shown.Add(string.Join(" ", All(status).OfType<Label>().Select(l => l.Text))); status.Close(); }, other => other != box);
                        // Answering Yes goes on past the bad row, so two of the three rows become
                        // points.
                        All(box).OfType<Button>().First(b => b.Text == "Yes").PerformClick();
                    });
                    Assert.Equal(2, points.ImportPoints(false).Count);
                });
            }
            finally { global::QuateLio.UnitsMgr.SetUnits(true); }
            Assert.Equal(2, Blast.HoleCount);
            // 1000.5 ft × 0.3048 = 304.95240 m for the collar X, and 1005.5 ft gives the toe X the
            // same way.
            Assert.Equal(1000.5 * 0.3048, Blast.FindHoleByID("R1/1").Coords.X, 6);
            Assert.Equal(1005.5 * 0.3048, Blast.FindHoleByID("R1/1").ToePt.X, 6);
            Assert.Null(Blast.FindHoleByID("R1/2"));
            // In order: the hole import's error, the point import's row question, then the points
            // count.
            Assert.Equal(3, shown.Count);
            Assert.Contains("The field X is missing or is not a number.", shown[0]);
            Assert.Contains("Row 2: The field X is missing or is not a number.", shown[1]);
            Assert.Contains("2 points imported.", shown[2]);
        }

        /// <summary>
        /// Searches all descendants by name and casts to T; it throws if no control has that name
        /// or its type differs.
        /// </summary>
        static T Find<T>(Control form, string name) where T : Control => (T)form.Controls.Find(name, true).First();

        /// <summary>
        /// Runs the Surpac import dialog on file with a user template (.SRT) of the given columns (X, Y, Z, ring ID,
        /// hole ID, diameter), rings made when the template has a ring ID, answering the hole properties asked for and
        /// the result shown; returns how many plain message boxes (errors) showed.
        /// </summary>
        internal static int ImportSurpac(SPUGBlast blast, string file, int[] columns)
        {
            // The unique name keeps the template from clashing with any other in the dialog's
            // template folder; it is deleted in finally.
            var template = new SurpacTemplate("imp009 " + Guid.NewGuid().ToString("N"), columns);
            string templateFile = frmSurpacImportDialog.GetTemplateFullFilename(template.Name);
            template.SaveToFile(templateFile);
            int shown = 0;
            try
            {
                WinFormsTestUtil.RunSta(() =>
                {
                    WinFormsTestUtil.Answer<frmSurpacImportDialog>(dlg =>
                    {
                        Find<DevExpress.XtraEditors.ButtonEdit>(dlg, "editFilename").Text = file;
                        var list = Find<DevExpress.XtraEditors.ListBoxControl>(dlg, "listboxTemplates");
                        list.SelectedIndex = list.Items.IndexOf(template.Name);
                        // Coordinates are read as the template maps them, not reversed; rings are
                        // made only when the template has a ring ID column (RingID ≥ 0).
                        Find<DevExpress.XtraEditors.CheckEdit>(dlg, "checkReverseHoleCoordinates").Checked = false;
                        Find<DevExpress.XtraEditors.CheckEdit>(dlg, "checkAutoCreateRings").Checked = template.RingID >= 0;
                        WinFormsTestUtil.Answer<frmDefaultSPUGHoleProps>(props =>
                        {
                            // Each plain error box raised while the properties form is open is
                            // counted, then closed.
                            WinFormsTestUtil.Answer<Form>(box => { shown++; box.Close(); }, box => box.GetType().Name == "MessageBoxForm");
                            WinFormsTestUtil.Answer<Calnoza.WinForms.frmMsgBox>(box => box.Close()); // the counts read
                            Click(props, "btnOK");
                        });
                        Click(dlg, "btnImport");
                    });
                    // Opens the Surpac dialog, which runs the queued handler, and expects it to
                    // report success.
                    Assert.True(frmSurpacImportDialog.ExecuteBlastHoles(null, blast, out _));
                });
            }
            finally { File.Delete(templateFile); }
            return shown;
        }

        [Fact]
        public void SurpacHolesAndStringsImportedThroughTheDialog()
        {
            // String 1 pairs a collar record (ring and hole ID in the last two fields) with a toe
            // record. String 7 holds a closed square, then a string whose "x" cannot be read.
            string file = Write("stope.str", "Stope 7,13-Dec-26,,", "0,0.000,0.000,0.000,0.000,0.000,0.000",
                "1,10.000,0.000,0.000,1,R1", "1,10.000,5.000,8.000", "0,0,0,0",
                "1,10.000,0.000,0.000,2,R1", "1,10.000,-5.000,8.000", "0,0,0,0",
                "7,20,0,0", "7,20,4,0", "7,24,4,0", "7,20,0,0", "0,0,0,0",
                "7,30,0,0", "7,30,4,x", "0,0,0,0", "0,0,0,0,END");
            // With columns {2, 1, 3, 5, 4, -1}, the record "1,10.000,0.000,0.000,2,R1" gives X =
            // 0, Y = 10, Z = 0, hole "2" in ring "R1", and no diameter.
            Assert.Equal(1, ImportSurpac(Blast, file, new[] { 2, 1, 3, 5, 4, -1 })); // the bad record reported; what came before it is kept
            Assert.Equal(2, Blast.HoleCount);
            SPUGHole hole = Blast.FindHoleByID("R1/2");
            Assert.NotNull(hole);
            Assert.Equal(new T3DVector(0, 10, 0).ToString(), hole.Coords.ToString());
            Assert.Equal(new T3DVector(-5, 10, 8).ToString(), hole.ToePt.ToString());
            var polygon = Blast.Entities().OfType<PolylineClass>().Single();
            Assert.Equal(PolylineClassType.Polygon, polygon.PolylineType);
            // The string returns to its first point (20,0,0), so it becomes a polygon with that
            // repeat dropped, leaving three corners; the unreadable string adds no polyline.
            Assert.Equal(3, polygon.CoordsList.Count);
        }

        /// <summary>
        /// Holes and a polyline exported to DXF in an AutoCAD format and in the program's own (legacy) one, both read
        /// back into the project: each hole comes back as its ID, collar point and collar-to-toe line, the polyline whole.
        /// </summary>
        [Fact]
        public void DxfExportedAndReadBack()
        {
            // Two holes share a collar and fan to toes at X = 5 and X = −5.
            SPUGHole[] holes = { Blast.CreateHole(new T3DVector(0, 10, 0), new T3DVector(5, 10, 8), new SPUGHoleDesignData { Diameter = 89 }),
                Blast.CreateHole(new T3DVector(0, 10, 0), new T3DVector(-5, 10, 8), new SPUGHoleDesignData { Diameter = 89 }) };
            var drive = new PolylineClass(PolylineClassType.LineSegment) { Layer = holes[0].Layer };
            drive.CoordsList.AddRange(new[] { new T3DVector(0, 0, 0), new T3DVector(0, 20, 0), new T3DVector(4, 20, 1) });
            Blast.AddEntity(drive);
            var survey = new PointClass(new T3DVector(2, 3, 4), holes[0].Layer);
            var label = new TextClass(new T3DVector(1, 2, 3), holes[0].Layer) { Text = "Stope 7" };
            var list = new List<BaseEntity>(holes) { drive, survey, label };

            string legacy = Path.Combine(_Folder, "legacy.dxf"), file = Path.Combine(_Folder, "stope.dxf");
            // The legacy format is written with a polyface mesh and the AutoCAD one with 3D faces;
            // each reports all five entities of the list written.
            SPDxfWriter.WriteDXF(legacy, list, SPDxfWriter.DxfExportFormat.SHOTPlusLegacy, SPDxfWriter.SurfaceExportMode.PolyfaceMesh, out int written);
            Assert.Equal(5, written);
            string text = File.ReadAllText(legacy);
            Assert.Contains(holes[1].HoleID, text);
            Assert.EndsWith("EOF", text.TrimEnd());
            SPDxfWriter.WriteDXF(file, list, SPDxfWriter.DxfExportFormat.AutoCad2013, SPDxfWriter.SurfaceExportMode.Face3D, out written);
            Assert.Equal(5, written);

            // Entities already in the blast, including the originals, are kept aside so only those
            // read from the file are compared.
            var before = new HashSet<IEntity>(Blast.Entities());
            SPnetDxfReader.ReadDXF(file, Blast, false, false, SPDxfReader.DxfPointFilter.None, out int entities, out int points, out _, out string missing);
            Assert.Equal("", missing);
            // Texts are described by their string and position, points by coordinates, and
            // everything else by its coordinate list.
            string describe(IEntity e) => e is TextClass t ? t.Text + " at " + t.Coords : e is PointClass p ? p.Coords.ToString() : string.Join("; ", ((ICoordinateList)e).CoordsList);
            // Each hole comes back as two collar points, its collar-to-toe line, and its ID as
            // text placed 0.3 along X from the collar.
            string[] holeEntities = { "0.000, 10.000, 0.000", "0.000, 10.000, 0.000", "0.000, 10.000, 0.000; -5.000, 10.000, 8.000",
                "0.000, 10.000, 0.000; 5.000, 10.000, 8.000", holes[0].HoleID + " at 0.300, 10.000, 0.000", holes[1].HoleID + " at 0.300, 10.000, 0.000" };
            // Sorting both sides with an ordinal comparer makes the check independent of the order
            // the reader adds entities.
            IEnumerable<string> added(HashSet<IEntity> old) => Blast.Entities().Where(e => !old.Contains(e)).Select(describe).OrderBy(x => x, StringComparer.Ordinal);
            var all = new[] { "0.000, 0.000, 0.000; 0.000, 20.000, 0.000; 4.000, 20.000, 1.000", "2.000, 3.000, 4.000" }.Concat(holeEntities)
                .Append("Stope 7 at 1.000, 2.000, 3.000").OrderBy(x => x, StringComparer.Ordinal);
            Assert.Equal(all, added(before));

            before = new HashSet<IEntity>(Blast.Entities());
            // The legacy file must give back the same nine entities as the AutoCAD one.
            SPnetDxfReader.ReadDXF(legacy, Blast, false, false, SPDxfReader.DxfPointFilter.None, out entities, out points, out _, out missing);
            Assert.Equal(all, added(before));
        }
    }
}
