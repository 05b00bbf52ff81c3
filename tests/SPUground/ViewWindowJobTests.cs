/*
 * Drives the project's view windows through a real, shown main form, with the blast job built by a
 * fresh BlastJobTests for each test. Each test loads or selects holes on Blast, attaches a window
 * to it, shows that window owned by _Main and pumps the message loop so the window can draw and
 * handle events. Private controls and menu handlers are reached by reflection through Field and
 * Click. Dialogs are answered with WinFormsTestUtil.Answer, and each handler is registered before
 * the action that opens its dialog. Dispose force-closes the owned floating windows, then disposes
 * the main form and finally the job.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using Calnoza.Utils.IO;
using DevExpress.XtraBars;
using DevExpress.XtraPrinting;
using DevExpress.XtraPrinting.Preview;
using Galmevo.CommonDesign;
using Galmevo.CommonDesign.Controls;
using Galmevo.EVLibrary;
using Galmevo.SPUground.Classes;
using Galmevo.SPUground.Entities;
using Galmevo.SPUground.Forms;
using Galmevo.WinForms;
using Tests.WinForms;
using Xunit;

namespace Tests.SPUground
{
    /// <summary>
    /// The view windows of a project as the main window opens them: the 2D layout of chosen rings (its tools and its
    /// print), the timing playback, the single-hole loading diagram and the powder factor heat map.
    /// </summary>
    [Collection("BaseBlastContext")]
    public class ViewWindowJobTests : IDisposable
    {
        /// <summary>
        /// Field and Click look up members only with these flags, so a static or misspelt name
        /// yields null and then a NullReferenceException.
        /// </summary>
        const BindingFlags Hidden = BindingFlags.NonPublic | BindingFlags.Instance;
        readonly BlastJobTests _Job = new BlastJobTests();
        /// <summary>
        /// It is shown in the constructor so that every view window opened with Show(_Main) has a
        /// visible owner and appears in its OwnedForms.
        /// </summary>
        readonly Form _Main = new Form { Text = "Main window" };
        SPUGBlast Blast => _Job.Blast;

        public ViewWindowJobTests()
        {
            _Main.Show();
        }

        public void Dispose()
        {
            // Only owned forms that implement IFloatingWindow are force-closed here; the rest go
            // when _Main is disposed just after.
            foreach (IFloatingWindow window in _Main.OwnedForms.OfType<IFloatingWindow>().ToList())
                window.ForceClose();
            _Main.Dispose();
            // The job is disposed last, after every window that was attached to its blast has been
            // closed.
            _Job.Dispose();
        }

        /// <summary>
        /// Reads a private instance field and casts it, so asking for the wrong type throws
        /// InvalidCastException.
        /// </summary>
        static T Field<T>(object form, string name) => (T)form.GetType().GetField(name, Hidden).GetValue(form);

        /// <summary>
        /// Calls a private event handler with a null sender and null event args.
        /// </summary>
        static void Click(object form, string handler) => form.GetType().GetMethod(handler, Hidden).Invoke(form, new object[] { null, null });

        /// <summary>
        /// Each pass handles the pending messages and then sleeps 20 ms, so the default of five
        /// passes gives the windows about 100 ms for timers and repaints.
        /// </summary>
        static void Pump(int times = 5)
        {
            for (int i = 0; i < times; i++)
            {
                Application.DoEvents();
                System.Threading.Thread.Sleep(20);
            }
        }

        /// <summary>Two rings of loaded holes, the first one selected.</summary>
        (SPUGBasePlane first, SPUGBasePlane second) LoadedRings()
        {
            SPUGBasePlane first = _Job.MakeRing(_Job.AddFan(0, 5));
            SPUGBasePlane second = _Job.MakeRing(_Job.AddFan(3, 4));
            _Job.AddRule();
            // Rules are applied once both rings exist, so that both get loaded.
            Blast.ApplyRules(true, out _, out _, out _, false);
            // Clearing the selection first leaves the first ring as the only one selected, which
            // is what the layout's default mode shows.
            Blast.SelectNone();
            first.Selected = true;
            Blast.Invalidate(SPInvalidationSet.INVLD_ALL);
            Blast.RefreshViews();
            return (first, second);
        }

        frmLayoutViewWindow OpenLayout()
        {
            var window = new frmLayoutViewWindow { Blast = Blast, Palette = new ucISPalette() };
            // The window is attached before it is shown, and it is refreshed and pumped before it
            // is returned, so its view has drawn when the test reads it.
            Blast.AttachView(window);
            window.Show(_Main);
            Blast.RefreshViews();
            Pump();
            return window;
        }

        [Fact]
        public void LayoutViewShowsTheChosenRingsAndItsToolsChangeTheProject()
        {
            var (first, second) = LoadedRings();
            frmLayoutViewWindow window = OpenLayout();
            var view = (EVOpenGLControl)window.Viewer;

            // In the default selection mode only the selected first ring is shown; switching the
            // option to all visible rings adds the second ring's holes.
            Assert.Equal(first.Holes.Count, window.GetViewObjects(view).Count());
            Field<BarEditItem>(window, "mnuSelectionOption").EditValue = "All visible rings";
            Assert.Equal(first.Holes.Count + second.Holes.Count, window.GetViewObjects(view).Count());

            // The lead-in tool picks the hole whose collar is clicked in the layout, not in the 3D view.
            window.ToolManager.CurrentTool = window.ToolManager.ToolFromButton(Field<BarButtonItem>(window, "mnuEbsLeadinTool"));
            SPUGHole hole = second.Holes[2];
            // The hole's position is mapped into the layout's coordinates and then to a screen
            // pixel, and OnMouseDown is invoked on it directly, which stands for a left click with
            // no real mouse input.
            var collar = (T3DVector)window.GetType().GetMethod("CoordsTransform", Hidden).Invoke(window, new object[] { hole, true });
            Point p = view.WorldToScreen(collar);
            typeof(Control).GetMethod("OnMouseDown", Hidden).Invoke(view, new object[] { new MouseEventArgs(MouseButtons.Left, 1, p.X, p.Y, 0) });

            // The click gives the picked hole a lead-in, and the blast then holds exactly one.
            Assert.IsType<SPUGIkonLeadin>(hole.Leadin);
            Assert.Single(Blast.Leadins);
        }

        [Fact]
        public void LayoutViewPrintsThroughTheScalePrintingDialogToPdf()
        {
            LoadedRings();
            frmLayoutViewWindow window = OpenLayout();
            // A fresh file name for each run keeps separate runs from writing to the same file.
            string pdf = Path.Combine(Path.GetTempPath(), "layout009-" + Guid.NewGuid().ToString("N") + ".pdf");
            int printed = WinFormsTestUtil.PrintedPdfPages(() =>
            {
                // This handler is registered before the print menu click below opens the dialog.
                // It exports the PDF, prints from the preview and then cancels the dialog.
                WinFormsTestUtil.Answer<frmScalePrintingNewDlg>(dialog =>
                {
                    dialog.ExportDocument(pdf);
                    // A paper size, then Preview > Print... > OK: the page goes to the default printer.
                    Field<DevExpress.XtraEditors.ComboBoxEdit>(dialog, "comboPaperSize").SelectedIndex = 0;
                    // The nested answers are likewise registered before the button and the command
                    // that open the preview and its Print dialog.
                    WinFormsTestUtil.Answer<PrintPreviewFormEx>(preview =>
                    {
                        WinFormsTestUtil.Answer<Form>(print => print.DialogResult = DialogResult.OK, print => print.Text == "Print");
                        preview.PrintControl.ExecCommand(PrintingSystemCommand.Print);
                        preview.Close();
                    });
                    Field<DevExpress.XtraEditors.SimpleButton>(dialog, "btnPreview").PerformClick();
                    dialog.DialogResult = DialogResult.Cancel;
                });
                Click(window, "mnuMainPrint_ItemClick");
            });

            Assert.Equal(1, printed);
            // Only the ASCII header is checked, so it is enough to read the file as text.
            Assert.StartsWith("%PDF", File.ReadAllText(pdf).Substring(0, 4));
            File.Delete(pdf);
        }

        [Fact]
        public void LayoutViewPrintedAsTheDialogOpensCarriesTheReportTitle()
        {
            LoadedRings();
            frmLayoutViewWindow window = OpenLayout();
            // This controller renders the pages into images in memory and sends nothing to a
            // printer; it is put into the dialog's own PrintDocument before Printer settings is
            // clicked.
            var pages = new System.Drawing.Printing.PreviewPrintController();
            WinFormsTestUtil.Answer<frmScalePrintingNewDlg>(dialog =>
            {
                // Printer settings... > OK with nothing changed; the page is kept as an image.
                Field<System.Drawing.Printing.PrintDocument>(dialog, "_PrintDocument").PrintController = pages;
                WinFormsTestUtil.Answer<Form>(print => print.DialogResult = DialogResult.OK, print => print.Text == "Print");
                Field<DevExpress.XtraEditors.SimpleButton>(dialog, "btnPrinterSettings").PerformClick();
                dialog.DialogResult = DialogResult.Cancel;
            });
            Click(window, "mnuMainPrint_ItemClick");

            // The title is centred in the top margin, above the frame drawn an inch (100) down.
            var page = (Bitmap)pages.GetPreviewPageInfo().Single().Image;
            // This scans the middle third of the width over the top 80 rows, which lie above the
            // frame, for any pixel whose red is below 128. On a page 900 pixels wide that covers
            // columns 300 to 599.
            Assert.Contains(Enumerable.Range(page.Width / 3, page.Width / 3).SelectMany(x => Enumerable.Range(0, 80).Select(y => page.GetPixel(x, y))), c => c.R < 128);
        }

        [Fact]
        public void LayoutViewPrintFitsTheLayoutToThePaper()
        {
            LoadedRings();
            frmLayoutViewWindow window = OpenLayout();
            var view = (EVOpenGLControl)window.Viewer;
            // A plan view turned off the four cardinal rotations.
            view.SetViewPlanSliceDir(0.3);
            var extents = Field<T3DRectPrism>(window, "_Extents");
            var viewport = new LayoutViewViewport(view, extents);
            var page = new Rectangle(0, 0, 1000, 700);

            // The 1000 by 700 page is passed so that the viewport is fitted to it before the
            // extents are mapped back onto the page.
            window.BeforePrintRender(null, page, viewport, 10, 0, false, 0);
            Point low = viewport.WorldToRect(extents.MinPt, page), high = viewport.WorldToRect(extents.MaxPt, page);
            // The layout's extents fill 80% of the page each way.
            Assert.InRange(high.X - low.X, 799, 801);
            // Screen y grows downward, so the minimum point maps lower than the maximum. 80% of
            // 700 is 560, and one pixel either way is allowed for rounding.
            Assert.InRange(low.Y - high.Y, 559, 561);
        }

        [Fact]
        public void FloatingWindowsLayoutIsReadBackOntoTheWindows()
        {
            LoadedRings();
            frmLayoutViewWindow window = OpenLayout();
            FloatingWindowManager.AddWindow(window);
            Rectangle original = window.Bounds;
            try
            {
                // These bounds differ from the original ones. The window is then moved and hidden
                // after saving, so reading back has to restore both its position and its
                // visibility.
                var saved = new Rectangle(40, 50, original.Width - 100, original.Height - 100);
                window.Bounds = saved;
                var stream = new MemoryStream();
                var writer = new XmlExtendedWriter(stream, Encoding.UTF8);
                writer.WriteRoot(FloatingWindowManager.Instance);
                writer.Flush();
                window.Bounds = new Rectangle(200, 220, 300, 250);
                window.Hide();

                // The stream is rewound to read back the XML that was just written. The manager's
                // assembly is registered so the reader can resolve its classes.
                stream.Position = 0;
                var reader = new XmlExtendedReader(stream);
                reader.AddAssemblyClasses(typeof(FloatingWindowManager).Assembly);
                reader.ReadRoot(FloatingWindowManager.Instance);
                Assert.Equal(saved, window.Bounds);
                Assert.True(window.Visible);
            }
            finally
            {
                // Removing the window keeps it out of the manager for later tests.
                FloatingWindowManager.Windows.Remove(window);
                // The window remembers its bounds when it closes.
                window.Bounds = original;
            }
        }

        [Fact]
        public void TimingPlaybackFiresTheHolesInTheirFiringOrder()
        {
            var (_, holes) = _Job.TieChain();
            _Job.AddRule();
            Blast.ApplyRules(true, out _, out _, out _, false);
            Blast.Invalidate(SPInvalidationSet.INVLD_ALL);
            Blast.RefreshViews();

            // The timing window is initialised, zoomed and pumped before Play is checked, because
            // the button has to be enabled before the test can start.
            var window = new frmVisualiseTiming { DataOwner = Blast };
            window.Show(_Main);
            window.InitialiseView();
            window.ZoomAll();
            window.InvalidateView();
            Pump();
            Assert.True(Field<BarButtonItem>(window, "mnuVCRPlay").Enabled);

            Click(window, "mnuVCRPlay_ItemClick");
            int[] firedAt = new int[holes.Length];
            // Zero in firedAt means the hole has not fired yet, so ticks count from 1. The loop
            // stops once every hole has fired or after 199 single pumps of about 20 ms each.
            for (int tick = 1; tick < 200 && firedAt.Contains(0); tick++)
            {
                Pump(1);
                for (int i = 0; i < holes.Length; i++)
                    if (firedAt[i] == 0 && holes[i].HoleFiringState != HoleFiringType.None)
                        firedAt[i] = tick;
            }

            Assert.DoesNotContain(0, firedAt);
            // The message lists every firing tick, which shows the whole order when the check
            // fails.
            Assert.True(firedAt[0] < firedAt[2], string.Join(",", firedAt));
            // Play is disabled by the time every hole has fired.
            Assert.False(Field<BarButtonItem>(window, "mnuVCRPlay").Enabled);
        }

        [Fact]
        public void SingleHoleViewShowsTheSelectedHolesLoadingStepsToTheNextAndPrints()
        {
            SPUGHole[] holes = _Job.AddFan(0, 3);
            _Job.MakeRing(holes);
            _Job.AddRule();
            Blast.ApplyRules(true, out _, out _, out _, false);
            Blast.SelectNone();
            holes[1].Selected = true;

            var window = new frmSingleHoleView();
            Blast.AttachView(window);
            window.Show(_Main);
            var chart = Field<LoadingChart>(window, "loadingChart1");
            // The chart shows the selected hole's loading as soon as the window is shown, with no
            // pump needed first.
            Assert.Same(holes[1].Loading, chart.Loading);
            Assert.Contains(holes[1].FullHoleID, window.Text);

            // Next moves the chart on to the following hole and makes that hole the only one
            // selected in the blast.
            Click(window, "mnuMainNext_ItemClick");
            Pump();
            Assert.Same(holes[2].Loading, chart.Loading);
            Assert.Equal(new[] { holes[2] }, Blast.Selected());

            // The preview is closed as soon as it opens. The window's printing system then holds
            // one page, and that page includes an image.
            WinFormsTestUtil.Answer<PrintPreviewFormEx>(preview => preview.Close());
            Click(window, "mnuMainPrint_ItemClick");
            Page page = Field<PrintingSystem>(window, "printingSystem1").Pages.Single();
            Assert.Contains(page.Bricks, b => b.Brick is ImageBrick);
        }

        [Fact]
        public void PowderFactorViewComputesAndDrawsTheFocussedRingsHeatMap()
        {
            var (first, _) = LoadedRings();
            // The ring is focused before the window opens, so the window has it when first shown.
            Blast.FocussedRing = first;

            var window = new frmPowderFactorView();
            Blast.AttachView(window);
            window.Show(_Main);
            var map = Field<HeatmapControl>(window, "heatmapControl1");
            // Data can still be null after Show, so the test waits up to 500 single pumps, about
            // ten seconds.
            for (int i = 0; i < 500 && map.Data == null; i++)
                Pump(1);

            double[,] data = map.Data;
            Assert.NotNull(data);
            double max = data.Cast<double>().Max();
            Assert.True(max > 0);
            // The grid corner at [0,0] has to hold less than a tenth of the peak value.
            Assert.True(data[0, 0] < max / 10, "a corner far from the charges gets little explosive");

            using (var bitmap = new Bitmap(map.Width, map.Height))
            {
                map.DrawToBitmap(bitmap, new Rectangle(Point.Empty, map.Size));
                PointF corner = map.LowerRightHandCorner;
                // The pixel halfway to the map's lower right corner has to differ from the back
                // colour, which shows the map was drawn there.
                Assert.NotEqual(map.BackColor.ToArgb(), bitmap.GetPixel((int)corner.X / 2, (int)corner.Y / 2).ToArgb());
            }
        }
    }
}
