using System;
using System.IO;
using System.IO.Ports;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using Calnoza.Utils.IO;
using Calnoza.WinForms;
using DevExpress.XtraEditors;
using Galmevo.CommonDesign;
using Galmevo.EVLibrary;
using Galmevo.RMLibrary;
using Galmevo.SPUground;
using Galmevo.SPUground.Classes;
using Galmevo.SPUground.Entities;
using Galmevo.SPUground.Forms;
using Galmevo.SPUground.Properties;
using Tests.WinForms;
using Xunit;
using static Galmevo.CommonDesign.CDDefinitions;
using static Tests.SPUground.DialogJobTests;

namespace Tests.SPUground
{
    /// <summary>
    /// The blast-wide EBS commands as the main window calls them (SPEBSUtils), and the logger files they lead to.
    /// </summary>
    [Collection("BaseBlastContext")]
    public class EbsJobTests : IDisposable
    {
        readonly DialogJobTests _Dlg = new DialogJobTests();
        SPUGBlast Blast => _Dlg.Blast;

        public void Dispose() => _Dlg.Dispose();

        static double[] Times(SPUGHole hole) => hole.Loading.InitPoints.Select(p => p.ProgramTime).ToArray();

        [Fact]
        public void DeprogrammingClearsTheSelectedHolesTimes()
        {
            SPUGHole[] holes = _Dlg.EbsHoles(3);
            Blast.SelectNone();
            Blast.SelectRange(new[] { holes[1] });
            WinFormsTestUtil.RunSta(() =>
            {
                Answer<frmDeprogramEBSDlg>(f => { Field<RadioGroup>(f, "rgpItems").SelectedIndex = 2; Press(f, true); });
                new SPEBSUtils(Blast).DeProgramEBS2(null);
            });
            Assert.Equal(new[] { ISResource.EBS_UNDEF_TIME }, Times(holes[1]));
            Assert.Equal(new[] { 100.0 }, Times(holes[0]));
        }

        /// <summary>Time added to the selected holes; what is taken off stops at 0; on Cancel the times stay.</summary>
        [Fact]
        public void TimeIsAddedToOrTakenFromTheSelectedHoles()
        {
            SPUGHole[] holes = _Dlg.EbsHoles(3);
            Blast.SelectNone();
            Blast.SelectRange(new[] { holes[0] });
            void AddSub(double time, int option, bool ok) => WinFormsTestUtil.RunSta(() =>
            {
                Answer<frmEBSAddSubTimeDlg>(f =>
                {
                    Field<SpinEdit>(f, "editTime").Value = (decimal)time;
                    Field<RadioGroup>(f, "rbgOption").SelectedIndex = option;
                    Press(f, ok);
                });
                new SPEBSUtils(Blast).AddSubtractTime(null);
            });

            AddSub(25, 0, true);
            Assert.Equal(new[] { 125.0 }, Times(holes[0]));
            Assert.Equal(new[] { 100.0 }, Times(holes[1]));
            AddSub(300, 1, true);
            Assert.Equal(new[] { 0.0 }, Times(holes[0]));
            AddSub(40, 2, false);
            Assert.Equal(new[] { 0.0 }, Times(holes[0]));
        }

        [Fact]
        public void EbsDetonatorsAreAddedToTheHolesWithoutOne()
        {
            SPUGHole[] holes = _Dlg.EbsHoles(2);
            SPUGHole[] plain = _Dlg.Job.AddFan(3, 2);
            Assert.False(plain[0].ContainsEBS());
            int before = holes[0].Loading.InitPoints.Count;
            WinFormsTestUtil.RunSta(() =>
            {
                Answer<frmEBSPickDeviceDlg>(f => Press(f, true));
                new SPEBSUtils(Blast).AddEbsToHoles(null);
            });
            Assert.True(plain[0].ContainsEBS());
            Assert.Equal(ISResource.EBS_UNDEF_TIME, plain[0].Loading.InitPoints.Single().ProgramTime);
            Assert.Equal(before, holes[0].Loading.InitPoints.Count);
        }

        [Fact]
        public void AHoleIsFoundByItsDetonatorsID()
        {
            SPUGHole[] holes = _Dlg.EbsHoles(3);
            holes[2].Loading.InitPoints[0].IkonID = 0x1A2F;
            WinFormsTestUtil.RunSta(() =>
            {
                WinFormsTestUtil.Answer<frmMsgBox>(box =>
                {
                    All(box).OfType<TextBox>().Single().Text = "1A2F";
                    box.AcceptButton.PerformClick();
                });
                new SPEBSUtils(Blast).FindID(null);
            });
            Assert.Equal(new[] { holes[2] }, Blast.Selected().ToArray());
        }

        /// <summary>Programmed holes off any lead-in (manual EBS holes) are no misfires, nor are those on a logger's lead-in; an unprogrammed one is.</summary>
        [Fact]
        public void OnlyUnprogrammedEbsHolesAreMisfires()
        {
            SPUGHole[] manual = _Dlg.EbsHoles(2);
            manual[1].Loading.InitPoints[0].ProgramTime = ISResource.EBS_UNDEF_TIME;
            Blast.Invalidate(SPInvalidationSet.INVLD_ALL);
            Blast.RefreshViews();
            Assert.False(manual[0].ContainsMisfire());
            Assert.True(manual[1].ContainsMisfire());

            SPUGHole[] logged = _Dlg.LoggedHoles(2);
            Assert.All(logged, h => Assert.False(h.ContainsMisfire()));
        }

        static System.Collections.Generic.IEnumerable<Control> All(Control c) =>
            c.Controls.Cast<Control>().SelectMany(x => new[] { x }.Concat(All(x)));

        /// <summary>Holes firing at one time are spread so that each fires the interval after the one before.</summary>
        [Fact]
        public void IntervalsAreWidenedToTheLeastInterval()
        {
            SPUGHole[] holes = _Dlg.EbsHoles(3);
            WinFormsTestUtil.RunSta(() =>
            {
                Answer<frmEBSIntervalAdjDlg>(f => { Field<SpinEdit>(f, "spinInterval").Value = 9; Press(f, true); });
                new SPEBSUtils(Blast).AdjustIntervals(null);
            });
            double[] times = holes.SelectMany(Times).OrderBy(t => t).ToArray();
            Assert.Equal(new[] { 100.0, 109, 118 }, times);
        }

        /// <summary>
        /// A logger's detonators, reached from its lead-in along the harness wire, written to a Logger II transfer file as
        /// the firing summary writes it, and read back as the firing summary reads an upload.
        /// </summary>
        [Fact]
        public void LoggerFilesWrittenAreReadBack()
        {
            _Dlg.LoggedHoles(3);
            SPUGLogger logger = Blast.Loggers[0];
            logger.LogID = logger.ID; // as the firing summary numbers it on a one-blaster model
            Assert.Equal(new long[] { 0xA0, 0xA1, 0xA2 }, logger.DetData.Select(d => (long)d.DetID));

            string folder = Path.Combine(Path.GetTempPath(), "logger009-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            try
            {
                string lgf = Path.Combine(folder, "SP5_Stope_1.xml");
                using (var writer = new SPLogger(Handshake.None, lgf) { _logger = logger })
                {
                    writer.SendData(EBSLoggerType.LoggerII, out string message);
                    Assert.True(message == "", message);
                }
                using (var reader = new SPLogger(Handshake.None, Path.ChangeExtension(lgf, ".lgf")) { _logger = new SPUGLogger() })
                {
                    reader.ReadXmlData();
                    Assert.Equal(logger.DetData.Select(d => (d.DetID, d.Delay)), reader._logger.UploadedData.Select(d => (d.DetID, d.Delay)));
                }
            }
            finally
            {
                Directory.Delete(folder, true);
            }
        }

        /// <summary>A logger of the given type uploads these records, and they are imported into the project.</summary>
        void Import(EBSLoggerType type, params SPIkonDetUpData[] records)
        {
            var logger = new SPUGLogger(Blast) { LoggerType = type };
            foreach (SPIkonDetUpData record in records)
            {
                record.LoggerType = type;
                logger.UploadedData.Add(record);
            }
            Blast.ImportIkonData(null, logger, false);
        }

        /// <summary>
        /// An extra hole of an earlier upload comes first in an MC3 file (format 2), with the detonator it holds and one more
        /// after it: the first is updated, the second added to the hole.
        /// </summary>
        [Fact]
        public void AnExtraHoleFirstInAnUploadTakesItsDetonators()
        {
            SPUGHole hole = _Dlg.EbsHoles(1)[0];
            hole.Loading.InitPoints[0].IkonID = 0xC1;
            hole.LoggingException |= BaseHole.LoggingExceptionErrors.NotScanned;
            var first = new SPIkonDetUpData { Format = 2, ExtraFlag = 16, HoleString = hole.HoleID, DetNum = 1, DetID = 0xC1 };
            var second = new SPIkonDetUpData { Format = 2, ExtraFlag = 16, HoleString = hole.HoleID, DetNum = 2, DetID = 0xC2 };
            Import(EBSLoggerType.Ikon, first, second);
            Assert.Equal(string.Format(strResources.stAddedExtraHole, hole.FullHoleID), first.Notes);
            Assert.Equal(string.Format(strResources.stExtraDetAdded, hole.FullHoleID), second.Notes);
            Assert.Equal(new long[] { 0xC1, 0xC2 }, hole.Loading.InitPoints.Select(p => (long)p.IkonID).OrderBy(id => id));
        }

        /// <summary>
        /// An MC3 extra hole named as a version of a hole whose ID ends in a word (H_A): no version of it can be numbered, so
        /// the record is noted and the import ends.
        /// </summary>
        [Fact]
        public void AnExtraHoleNamedAfterAHoleEndingInAWordIsNoted()
        {
            SPUGHole[] holes = _Dlg.EbsHoles(2);
            holes[0].HoleID = "H_A";
            holes[1].Loading.InitPoints[0].IkonID = 0xC1;
            holes[1].LoggingException |= BaseHole.LoggingExceptionErrors.NotScanned;
            var extra = new SPIkonDetUpData { Format = 2, ExtraFlag = 16, HoleString = "R1/H_A_2", DetNum = 1, DetID = 0xC1 };
            Assert.True(Task.Run(() => Import(EBSLoggerType.Ikon, extra)).Wait(30000), "the import hangs");
            Assert.Equal(strResources.stCantAddExtraHoleBadId, extra.Notes);
            Assert.Equal("H_A", holes[0].HoleID);
        }

        /// <summary>
        /// A Logger II and a Logger III extra detonator for a hole with no electronic detonator, in a project with none to
        /// add: the record is noted as not added and the import goes on.
        /// </summary>
        [Fact]
        public void AnExtraDetonatorThatCannotBeAddedIsNoted()
        {
            SPUGHole hole = _Dlg.Job.AddFan(0, 1)[0];
            foreach (EBSLoggerType type in new[] { EBSLoggerType.LoggerII, EBSLoggerType.LoggerIII })
            {
                var extra = new SPIkonDetUpData { Format = 4, HoleString = hole.HoleID, HoleGuid = hole.Guid, DetNum = 2, DetID = 0xD1, LoggerIIDetExtraHole = true };
                Import(type, new SPIkonDetUpData { Format = 4, HoleString = hole.HoleID, HoleGuid = hole.Guid, DetNum = 1, DetID = 0xD0 }, extra);
                Assert.Equal(strResources.stCantAddExtraHole, extra.Notes);
            }
        }

        /// <summary>A detonator on the plan that the logger has in no hole and flags not logged is flagged not logged, not deleted.</summary>
        [Fact]
        public void ADetonatorNotLoggedIsNotFlaggedDeleted()
        {
            SPUGHole[] holes = _Dlg.EbsHoles(2);
            holes[1].Loading.InitPoints[0].IkonID = 0xA1;
            var record = new SPIkonDetUpData { Flag = 255, Format = 3, RowID = "", DetNum = 1, DetID = 0xA1 };
            Import(EBSLoggerType.Ikon, record);
            Assert.Equal(255, holes[1].Loading.InitPoints[0].IkonFlag);
            Assert.Equal(string.Format(strResources.stUpdatedDetStatus, holes[1].FullHoleID), record.Notes);
            Assert.Equal(0, holes[1].LoggingException & 64);
        }

        /// <summary>
        /// A site south and west of the origin: the MC3 (format 2) file sent to a logger carries the negative latitude and
        /// longitude, and an MC3 record uploaded reads them back negative.
        /// </summary>
        [Fact]
        public void Mc3RecordsKeepNegativeCoordinates()
        {
            _Dlg.LoggedHoles(1);
            SPUGLogger logger = Blast.Loggers[0];
            logger.DetData[0].Latitude = -33.8688;
            logger.DetData[0].Longitude = -70.6483;
            byte[] file = logger.GetDownLoadByteStream(2);
            int record = file.Length - 4 - 64; // the one 64-byte record, before the CRC
            Assert.Equal(new[] { -338688000, -706483000 }, new[] { BitConverter.ToInt32(file, record + 52), BitConverter.ToInt32(file, record + 56) });

            var upload = new byte[76];
            BitConverter.GetBytes(-338688000).CopyTo(upload, 64);
            BitConverter.GetBytes(-706483000).CopyTo(upload, 68);
            var stream = new ByteArrayStream();
            stream.AppendBytes(upload);
            var read = new SPIkonDetUpData();
            read.ReadByteStream(stream, 2, 0);
            Assert.Equal(new[] { -33.8688, -70.6483 }, new[] { read.Latitude, read.Longitude });
        }
    }
}
