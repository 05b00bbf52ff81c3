using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows.Forms;

namespace Tests.WinForms
{
    /// <summary>
    /// Runs a test on its own UI thread, and answers a modal dialog from a timer once it shows.
    /// </summary>
    internal static class WinFormsTestUtil
    {
        public static void RunSta(Action action)
        {
            Exception error = null;
            var thread = new Thread(() => { try { action(); } catch (Exception ex) { error = ex; } });
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
            thread.Join();
            if (error != null)
                throw new Exception("UI thread failed", error);
        }

        /// <summary>
        /// Calls answer with the first visible form of type T (that which accepts, if given), once, while a
        /// modal call runs. Where none shows within 30 s, the open forms are closed so that the test fails
        /// instead of hanging.
        /// </summary>
        public static void Answer<T>(Action<T> answer, Func<T, bool> which = null) where T : Form
        {
            var timer = new System.Windows.Forms.Timer { Interval = 50 };
            DateTime deadline = DateTime.Now.AddSeconds(30);
            timer.Tick += (s, e) =>
            {
                T found = Application.OpenForms.OfType<T>().FirstOrDefault(f => f.Visible && (which == null || which(f)));
                if (found == null && DateTime.Now < deadline)
                    return;
                timer.Stop();
                if (found != null)
                    answer(found);
                else
                    foreach (Form open in Application.OpenForms.Cast<Form>().Where(f => f.Modal).ToList())
                        open.Close();
            };
            timer.Start();
        }

        /// <summary>
        /// Runs print and returns the page count of the PDF that the default printer (CUPS-PDF) writes for it into ~/PDF,
        /// which it does after the job is handed over: waits for the file up to 60 s, then deletes it.
        /// </summary>
        public static int PrintedPdfPages(Action print)
        {
            string folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), "PDF");
            Directory.CreateDirectory(folder);
            string[] before = Directory.GetFiles(folder);
            print();
            for (DateTime deadline = DateTime.Now.AddSeconds(60); DateTime.Now < deadline; Thread.Sleep(200))
                foreach (string file in Directory.GetFiles(folder).Except(before))
                {
                    string pdf = File.ReadAllText(file, Encoding.GetEncoding("ISO-8859-1"));
                    if (!pdf.TrimEnd().EndsWith("%%EOF"))
                        continue;
                    File.Delete(file);
                    return Regex.Matches(pdf, @"/Type\s*/Page\b").Count;
                }
            throw new TimeoutException("No PDF was printed into " + folder);
        }
    }
}
