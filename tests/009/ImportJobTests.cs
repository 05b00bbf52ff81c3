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
using Galmevo.SPUground.Imports;
using Galmevo.SPUground.Imports.Text;
using Tests.WinForms;
using Xunit;
using F = Galmevo.SPUground.Imports.Text.SPTextImporterFieldType;

namespace Tests009
{
    /// <summary>
    /// The import jobs: holes, points and polylines from text, Surpac strings and DXF entities, each added to a project
    /// through the importers as the program calls them.
    /// </summary>
    [Collection("BaseBlastContext")]
    public class ImportJobTests : IDisposable
    {
        readonly SPUGBlast Blast;
        readonly string _Folder = Path.Combine(Path.GetTempPath(), "imp009-" + Guid.NewGuid().ToString("N"));

        public ImportJobTests()
        {
            Blast = new SPUGBlast();
            ((RMResourceMgr)Blast.Resources).AddTestResources();
            Directory.CreateDirectory(_Folder);
        }

        public void Dispose()
        {
            Calnoza.WinForms.AppSettingsMgr.DeRegisterModule(Blast.SPDefaultValues);
            Calnoza.WinForms.AppSettingsMgr.DeRegisterModule(Blast.SPDesignData);
            Calnoza.WinForms.AppSettingsMgr.DeRegisterModule(Blast.OldLoadingRules);
            Calnoza.WinForms.AppSettingsMgr.DeRegisterModule(Blast.UserSettings);
            BlastContext.Context = null;
            Directory.Delete(_Folder, true);
        }

        string Write(string name, params string[] lines)
        {
            string file = Path.Combine(_Folder, name);
            File.WriteAllLines(file, lines);
            return file;
        }

        static SPTextImporter Importer(SPUGBlast blast, string file, SPTextImporterFormat format)
        {
            using (Stream stream = File.OpenRead(file))
            {
                var importer = new SPTextImporter(blast, stream, new ExplosivesLookupMgr()) { DefaultHoleData = true };
                importer.Parse(format);
                return importer;
            }
        }

        [Fact]
        public void TextHolesAddedToTheProject()
        {
            string file = Write("holes.csv", "Ring,Hole,X,Y,Z,TX,TY,TZ,Dia",
                "R1,1,0,10,0,5,10,8,89",
                "R1,2,0,10,0,-5,10,8,89",
                "R2,1,0,13,0,0,13,10,102");
            var format = new SPTextImporterFormat(SPTextImporter.ImportType.blastholes, ",", ".", "", 1,
                new[] { F.RingID, F.ID, F.X, F.Y, F.Z, F.ToeX, F.ToeY, F.ToeZ, F.Diameter });
            SPTextImporter importer = Importer(Blast, file, format);
            Assert.True(importer.Validate(out string error), error);
            Assert.True(importer.Import(Blast, false, out string status), status);
            Assert.Equal(3, Blast.HoleCount);
            SPUGHole hole = Blast.FindHoleByID("R1/2");
            Assert.NotNull(hole);
            Assert.Equal(new T3DVector(-5, 10, 8).ToString(), hole.ToePt.ToString());
            Assert.Equal(102, Blast.FindHoleByID("R2/1").Diameter, 6);
        }

        static IEnumerable<Control> All(Control parent) => parent.Controls.Cast<Control>().SelectMany(c => new[] { c }.Concat(All(c)));

        static void Click(Control form, string name) => All(form).OfType<Button>().First(c => c.Name == name).PerformClick();

        /// <summary>Calls a private member of a form, as its own buttons and menus do.</summary>
        static object Call(object target, string method, params object[] args) =>
            target.GetType().GetMethod(method, System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).Invoke(target, args);

        [Fact]
        public void TextPointsReadThroughTheDialogWithASavedTemplate()
        {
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
                    Call(dlg, "ShowFormat", SPTextImporterFormat.FromFile(template));
                    Call(dlg, "ShowData");
                    WinFormsTestUtil.Answer<Calnoza.WinForms.frmMsgBox>(box => box.Close()); // the count of points read
                    Click(dlg, "btnImport");
                });
                ok = frmTextImportDialog.ExecuteFile(null, file, out points);
            });
            Assert.True(ok);
            Assert.Equal(new[] { "(1, 2, 3)", "(4, 5, 6)", "(7, 8, 9.5)" }, points.Select(p => $"({p.X}, {p.Y}, {p.Z})"));
        }
    }
}
