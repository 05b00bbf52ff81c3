using System.Drawing.Printing;
using System.Windows.Forms;

namespace Galmevo.EVLibrary
{
    /// <summary>
    /// Prints a document at a paper scale: the scale printing dialog hands it its options (title, greys, text size,
    /// paper, scale), then asks for a preview or a PDF.
    /// </summary>
    public abstract class BaseScalePrintManager
    {
        /// <summary>What each page shows of the project: the title block, a footer with the file name, or neither.</summary>
        public enum TitleOptions { TitleBlock = 0, FileName = 1, None = 2 }

        public abstract TitleOptions TitleDisplayOptions { get; set; }
        public abstract bool BlackAndWhite { get; set; }
        public abstract double TextSize { get; set; }
        public abstract PaperSize PaperSize { get; set; }
        public abstract string ExportFilename { get; }

        /// <summary>One paper unit for printScale world units; 0 fits the drawing to the page.</summary>
        public abstract void SetPrintScale(double printScale);
        public abstract void ShowPreview(IWin32Window parent);
        public abstract void ExportDocument(string filename);
    }
}
