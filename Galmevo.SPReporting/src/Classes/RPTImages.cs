using Calnoza.Utils;
using System.Drawing;

namespace Galmevo.SPReporting.Classes
{
    [ReportDataSet()]
    public class RPTImages : BaseReportItem
    {
        /// <summary>
        /// Gets or sets the main window.
        /// </summary>
        /// <value>The main window.</value>
        public Image MainWindow { get; set; }
        /// <summary>
        /// Gets or sets the initialize system window.
        /// </summary>
        /// <value>The initialize system window.</value>
        public Image InitSysWindow { get; set; }

        public RPTImages() : base()
        {

        }

        /// <summary>
        /// InitSysWindow is left null by this constructor.
        /// </summary>
        public RPTImages(Image mainWindow) : base()
        {
            MainWindow = mainWindow;
        }

        public override void SamplePopulate(int seq)
        {
            // The logo is loaded from a Reports folder beside the executable, and it throws if the
            // file is absent. A Bitmap built from a file keeps that file open until the Bitmap is
            // disposed.
            MainWindow = new Bitmap(System.IO.Path.GetDirectoryName(System.Windows.Forms.Application.ExecutablePath) + @"\Reports\Oricalogo.jpg");
        }

        public override int SampleSize()
        {
            return 1;
        }
    }
}
