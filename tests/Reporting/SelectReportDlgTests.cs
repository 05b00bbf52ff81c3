/*
 * Builds a three-hole ring in a fresh project, writes a one-off report template, then drives the
 * report dialog on an STA thread. The dialog's answer clicks the copy-comment button, registers an
 * answer for the preview window and then clicks preview. The preview's pages are copied out before
 * the preview closes. The test checks their text and image bricks only after the project's
 * settings modules and the shared context have been released.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraPrinting;
using DevExpress.XtraPrinting.Preview;
using Galmevo.CommonDesign;
using Galmevo.EVLibrary;
using Galmevo.RMLibrary;
using Galmevo.SPReporting.Forms;
using Galmevo.SPUground.Classes;
using Tests.WinForms;
using Xunit;

namespace Tests.Reporting
{
    /// <summary>
    /// xUnit runs the tests of one collection one at a time, which these tests need because
    /// BlastContext.Context is shared.
    /// </summary>
    [Collection("BaseBlastContext")]
    public class SelectReportDlgTests
    {
        // The report dialog on a project: the chosen report is previewed on the project's data,
        // its rings with their diagrams, and the comment copied from the project's header.
        [Fact]
        public void ChosenReport_IsPreviewedOnTheProjectsData()
        {
            var blast = new SPUGBlast();
            blast.Resources.AddTestResources();
            // i runs −1, 0, 1, so the holes lie at −0.8, 0 and 0.8 rad from the Z axis in the
            // plane Y = 0; for i = 0 the collar is (0, 0, 0.5) and the toe (0, 0, 10).
            var holes = Enumerable.Range(-1, 3).Select(i => blast.CreateHole(new T3DVector(Math.Sin(i * 0.8) * 0.5, 0, Math.Cos(i * 0.8) * 0.5),
                new T3DVector(Math.Sin(i * 0.8) * 10, 0, Math.Cos(i * 0.8) * 10), new SPUGHoleDesignData { Diameter = 89 })).ToList();
            blast.SelectRange(holes);
            blast.MakeRingFromSelected(out _, false);
            blast.BlastHeader.Comment = "Wet rings";
            List<Page> pages = null;
            using (var t = new ReportTemplates())
            {
                // The first band prints the header's comment once; the second is bound to the
                // RPTRing source and prints a line and the ring's portrait diagram for each ring.
                t.Write("Rings.en", "<Band Height=\"10\"><Text>[RPTHeader.Comment]</Text></Band>"
                    + "<Band DataSource=\"RPTRing\" Height=\"70\"><Text>Ring [RingID]: [NumHoles] holes</Text><Picture Top=\"10\" Width=\"40\" Height=\"60\">[RingDiagramPortrait]</Picture></Band>");
                WinFormsTestUtil.RunSta(() =>
                {
                    WinFormsTestUtil.Answer<frmSelectReportDlg>(dlg =>
                    {
                        Func<string, Control> find = name => dlg.Controls.Find(name, true).Single();
                        ((DevExpress.XtraEditors.SimpleButton)find("btnCopyComment")).PerformClick();
                        // The preview's answer is registered before btnPreview is clicked, since
                        // that click is what opens the preview.
                        WinFormsTestUtil.Answer<PrintPreviewFormEx>(preview =>
                        {
                            pages = preview.PrintControl.PrintingSystem.Pages.ToList();
                            preview.Close();
                        });
                        ((DevExpress.XtraEditors.SimpleButton)find("btnPreview")).PerformClick();
                        dlg.Close();
                    });
                    frmSelectReportDlg.Execute(null, blast, t.Prefix + "Rings");
                });
            }
            // Clean-up comes before the asserts, so a failing assert does not leave the modules
            // registered or the context set for the next test.
            Calnoza.WinForms.AppSettingsMgr.DeRegisterModule(blast.SPDefaultValues);
            Calnoza.WinForms.AppSettingsMgr.DeRegisterModule(blast.SPDesignData);
            Calnoza.WinForms.AppSettingsMgr.DeRegisterModule(blast.OldLoadingRules);
            Calnoza.WinForms.AppSettingsMgr.DeRegisterModule(blast.UserSettings);
            BlastContext.Context = null;

            var bricks = pages.SelectMany(p => p.Bricks.Select(b => b.Brick)).ToList();
            var texts = bricks.OfType<TextBrick>().Select(b => b.Text).ToList();
            // texts[0] is the first text brick of the first page, which the header band puts
            // there.
            Assert.Equal("Wet rings", texts[0]);
            Assert.Contains("Ring 1: 3 holes", texts);
            Assert.NotEmpty(bricks.OfType<ImageBrick>());
        }
    }
}
