// Stand-in for DevExpress.Printing (+ .Native): PDF export of a printing system's pages, handed on to PDFsharp.
using System;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using DevExpress.XtraPrinting;
using DevExpress.XtraPrinting.Native;
using PdfSharp.Drawing;
using PdfSharp.Fonts;
using PdfSharp.Pdf;

namespace DevExpress.Printing
{
    /// <summary>
    /// Finds font files for PDFsharp: Windows' own fonts under Windows, elsewhere the file fontconfig matches to the
    /// family (so a missing family falls back to a similar installed one).
    /// </summary>
    public partial class FontFiles : IFontResolver
    {
        public static void Install()
        {
            if (Environment.OSVersion.Platform == PlatformID.Win32NT)
                GlobalFontSettings.UseWindowsFontsUnderWindows = true;
            else if (GlobalFontSettings.FontResolver == null)
                GlobalFontSettings.FontResolver = new FontFiles();
        }

        public FontResolverInfo ResolveTypeface(string familyName, bool bold, bool italic)
        {
            string file = Match(familyName + (bold ? ":bold" : "") + (italic ? ":italic" : ""));
            return string.IsNullOrEmpty(file) ? null : new FontResolverInfo(file);
        }

        public byte[] GetFont(string faceName) => File.ReadAllBytes(faceName);

        private static string Match(string pattern)
        {
            var psi = new ProcessStartInfo("fc-match", "-f %{file} \"" + pattern.Replace("\"", "") + "\"")
                { RedirectStandardOutput = true, UseShellExecute = false, CreateNoWindow = true };
            try
            {
                using (var p = Process.Start(psi))
                {
                    string file = p.StandardOutput.ReadToEnd().Trim();
                    p.WaitForExit();
                    return File.Exists(file) ? file : null;
                }
            }
            catch (System.ComponentModel.Win32Exception)
            {
                // No fontconfig: PDFsharp then reports that the font cannot be found.
                return null;
            }
        }
    }
}

namespace DevExpress.Printing.Native
{
    public partial class PdfExport
    {
        /// <summary>Writes each page with its bricks as PDF text, lines and images, with the export options of the printing system.</summary>
        public static void Write(PrintingSystemBase ps, string filePath)
        {
            FontFiles.Install();
            var options = ps.ExportOptions.Pdf;
            using (var doc = new PdfDocument())
            {
                doc.Info.Author = options.DocumentOptions.Author;
                doc.Info.Creator = options.DocumentOptions.Application;
                doc.Info.Subject = options.DocumentOptions.Subject;
                doc.Info.Title = options.DocumentOptions.Title;
                doc.Options.CompressContentStreams = options.Compressed;
                doc.Options.NoCompression = !options.Compressed;
                foreach (var page in ps.Pages)
                {
                    var pdfPage = doc.AddPage();
                    pdfPage.Width = XUnit.FromPoint(page.Size.Width * 72 / 300);
                    pdfPage.Height = XUnit.FromPoint(page.Size.Height * 72 / 300);
                    using (var gfx = XGraphics.FromPdfPage(pdfPage))
                    {
                        // Bricks are in document units (1/300 inch); PDF pages are in points.
                        gfx.ScaleTransform(72.0 / 300.0);
                        page.Draw(new PdfBrickCanvas(gfx, options));
                    }
                }
                doc.Save(filePath);
            }
        }
    }

    public partial class PdfBrickCanvas : IBrickCanvas
    {
        private readonly XGraphics _Graphics;
        private readonly PdfExportOptions _Options;

        public PdfBrickCanvas(XGraphics graphics, PdfExportOptions options) { _Graphics = graphics; _Options = options; }

        private static XColor ToXColor(Color c) => XColor.FromArgb(c.A, c.R, c.G, c.B);

        public void FillRectangle(Color color, RectangleF rect) => _Graphics.DrawRectangle(new XSolidBrush(ToXColor(color)), rect.X, rect.Y, rect.Width, rect.Height);

        public void DrawLine(Color color, float width, PointF from, PointF to) => _Graphics.DrawLine(new XPen(ToXColor(color), width), from.X, from.Y, to.X, to.Y);

        public void DrawImage(Image image, RectangleF rect)
        {
            using (var stream = new MemoryStream())
            {
                if (_Options.ConvertImagesToJpeg)
                {
                    var codec = ImageCodecInfo.GetImageEncoders().First(c => c.FormatID == ImageFormat.Jpeg.Guid);
                    using (var parameters = new EncoderParameters(1))
                    {
                        parameters.Param[0] = new EncoderParameter(System.Drawing.Imaging.Encoder.Quality, (long)_Options.ImageQuality);
                        image.Save(stream, codec, parameters);
                    }
                }
                else
                    image.Save(stream, ImageFormat.Png);
                stream.Position = 0;
                using (var ximage = XImage.FromStream(stream))
                    _Graphics.DrawImage(ximage, rect.X, rect.Y, rect.Width, rect.Height);
            }
        }

        public void DrawString(string text, Font font, Color color, RectangleF rect, BrickAlignment horz, BrickAlignment vert)
        {
            var style = (font.Bold ? XFontStyleEx.Bold : XFontStyleEx.Regular) | (font.Italic ? XFontStyleEx.Italic : XFontStyleEx.Regular);
            // The font size goes in document units, the unit the page is drawn in.
            var xfont = new XFont(font.FontFamily.Name, font.SizeInPoints * 300 / 72, style);
            var format = new XStringFormat { Alignment = (XStringAlignment)GdiBrickCanvas.ToStringAlignment(horz), LineAlignment = (XLineAlignment)GdiBrickCanvas.ToStringAlignment(vert) };
            _Graphics.DrawString(text, xfont, new XSolidBrush(ToXColor(color)), new XRect(rect.X, rect.Y, rect.Width, rect.Height), format);
        }
    }
}
