using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.IO.Compression;
using System.Linq;

namespace QuateLio
{
    /// <summary>
    /// File dialog filters, axis scaling, image and compression helpers.
    /// </summary>
    public static class Utilities
    {
        /// <summary>
        /// The preference node of this library's own settings.
        /// </summary>
        public const string PREF_NODENAME = "QuateLio";

        /// <summary>
        /// A file dialog filter such as "Images (*.jpg;*.png)|*.jpg;*.png".
        /// </summary>
        public static string BuildFilter(string description, params string[] patterns)
        {
            string list = string.Join(";", patterns);
            return string.Format("{0} ({1})|{1}", description, list);
        }

        /// <summary>
        /// As BuildFilter, followed by a choice of all files.
        /// </summary>
        public static string BuildFilterAllFiles(string description, params string[] patterns)
        {
            return BuildFilter(description, patterns) + "|All files (*.*)|*.*";
        }

        /// <summary>
        /// Picks a round step (1, 2 or 5 times a power of ten) that divides the range min to max
        /// into about steps parts. Gives the first multiple of the step at or below min, the
        /// number of steps from there to reach max, and the decimal places the step needs.
        /// </summary>
        public static void ScaleData(double min, double max, int steps, out double start, out double step, out int count, out int decimals)
        {
            double range = max - min;
            if (range <= 0)
                range = min != 0 ? Math.Abs(min) : 1;
            double rough = range / steps;
            double magnitude = Math.Pow(10, Math.Floor(Math.Log10(rough)));
            double normal = rough / magnitude;
            step = (normal <= 1 ? 1 : normal <= 2 ? 2 : normal <= 5 ? 5 : 10) * magnitude;
            start = Math.Floor(min / step) * step;
            count = Math.Max(1, (int)Math.Ceiling((max - start) / step - 1e-9));
            decimals = Math.Max(0, -(int)Math.Floor(Math.Log10(step)));
        }

        /// <summary>
        /// The image as a JPEG of the given quality (0 to 100).
        /// </summary>
        public static MemoryStream SaveJpeg(Image image, long quality)
        {
            ImageCodecInfo codec = ImageCodecInfo.GetImageEncoders().First(c => c.FormatID == ImageFormat.Jpeg.Guid);
            EncoderParameters parameters = new EncoderParameters(1);
            parameters.Param[0] = new EncoderParameter(Encoder.Quality, quality);
            MemoryStream stream = new MemoryStream();
            image.Save(stream, codec, parameters);
            return stream;
        }

        public static byte[] GZipArray(byte[] data)
        {
            using (MemoryStream output = new MemoryStream())
            {
                using (GZipStream zip = new GZipStream(output, CompressionMode.Compress))
                    zip.Write(data, 0, data.Length);
                return output.ToArray();
            }
        }

        public static byte[] GUnzipStream(Stream input)
        {
            using (GZipStream zip = new GZipStream(input, CompressionMode.Decompress))
            using (MemoryStream output = new MemoryStream())
            {
                zip.CopyTo(output);
                return output.ToArray();
            }
        }

        /// <summary>
        /// The grey of the same brightness, keeping the colour's transparency.
        /// </summary>
        public static Color ColorToGray(this Color color)
        {
            int grey = (int)Math.Round(0.299 * color.R + 0.587 * color.G + 0.114 * color.B);
            return Color.FromArgb(color.A, grey, grey, grey);
        }
    }
}
