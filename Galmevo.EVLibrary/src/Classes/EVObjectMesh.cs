/*
 * Holds a textured mesh and copies, disposes and serializes it. AssignData, which Clone uses,
 * copies the three arrays and the offsets and gives the copy new Bitmaps after disposing the
 * images it held. WriteXml stores each array as one space-separated text of numbers, then an image
 * count and that many base64 PNG values. ReadXml reads the same names in the same order to rebuild
 * the arrays, so the two must change together.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;
using Calnoza.Utils.IO;

namespace Galmevo.EVLibrary.Classes
{
    /// <summary>
    /// A textured object mesh: vertices laid out for OpenGL's T2F_N3F_V3F arrays, triangles and
    /// quads indexing them, and the texture images. The triangles from TextureOffsets[i] up to the
    /// next offset are drawn with TextureImages[i]; an image may be null (missing file).
    /// </summary>
    [XSerializable()]
    public class EVObjectMesh : IXmlSerializable, ICloneable, IDisposable
    {
        public ObjVertex[] Vertices { get; set; } = new ObjVertex[0];
        public ObjTriangle[] Triangles { get; set; } = new ObjTriangle[0];
        public ObjQuad[] Quads { get; set; } = new ObjQuad[0];
        public List<Bitmap> TextureImages { get; } = new List<Bitmap>();
        public List<int> TextureOffsets { get; } = new List<int>();

        /// <summary>
        /// The texture images that are there (not null).
        /// </summary>
        public int ValidImageCount => TextureImages.Count(i => i != null);

        public void AssignData(EVObjectMesh that)
        {
            Vertices = (ObjVertex[])that.Vertices.Clone();
            Triangles = (ObjTriangle[])that.Triangles.Clone();
            Quads = (ObjQuad[])that.Quads.Clone();
            DisposeImages();
            // Each mesh owns (and disposes) its images, so the copy gets its own.
            TextureImages.AddRange(that.TextureImages.Select(i => i == null ? null : new Bitmap(i)));
            // Offsets are plain ints, so copying the values is enough.
            TextureOffsets.Clear();
            TextureOffsets.AddRange(that.TextureOffsets);
        }

        public object Clone()
        {
            EVObjectMesh result = new EVObjectMesh();
            result.AssignData(this);
            return result;
        }

        /// <summary>
        /// Only the images are released; the arrays are left as they are.
        /// </summary>
        public void Dispose()
        {
            DisposeImages();
        }

        private void DisposeImages()
        {
            foreach (Bitmap image in TextureImages)
                image?.Dispose();
            TextureImages.Clear();
        }

        #region IXmlSerializable Members

        public XmlSchema GetSchema() => null;

        /// <summary>
        /// Arrays are written as one text of numbers each (8 per vertex: texture u v, normal,
        /// position; 3 per triangle; 4 per quad), images as PNG in base64 ("" for a missing one).
        /// </summary>
        public void WriteXml(XmlWriter writer)
        {
            // Needs the extended writer; any other XmlWriter throws InvalidCastException at this
            // cast.
            XmlExtendedWriter xw = (XmlExtendedWriter)writer;
            // Two vertices give 16 numbers, and ReadXml takes them back in groups starting at
            // index i*8.
            xw.WriteValue("Vertices", Join(Vertices.SelectMany(v => new[] { v.TexCoord.X, v.TexCoord.Y, v.Normal.X, v.Normal.Y, v.Normal.Z, v.Vertex.X, v.Vertex.Y, v.Vertex.Z })));
            xw.WriteValue("Triangles", Join(Triangles.SelectMany(t => new float[] { t.Vertex0, t.Vertex1, t.Vertex2 })));
            xw.WriteValue("Quads", Join(Quads.SelectMany(q => new float[] { q.Index0, q.Index1, q.Index2, q.Index3 })));
            xw.WriteValue("TextureOffsets", Join(TextureOffsets.Select(o => (float)o)));
            // The count goes first so ReadXml knows how many Image values follow.
            xw.WriteValue("ImageCount", TextureImages.Count);
            foreach (Bitmap image in TextureImages)
            {
                // A null image still writes an empty value, so image i stays paired with
                // TextureOffsets[i] after reading.
                string png = "";
                if (image != null)
                    using (MemoryStream stream = new MemoryStream())
                    {
                        image.Save(stream, ImageFormat.Png);
                        png = Convert.ToBase64String(stream.ToArray());
                    }
                xw.WriteValue("Image", png);
            }
        }

        public void ReadXml(XmlReader reader)
        {
            XmlExtendedReader xr = (XmlExtendedReader)reader;
            float[] v = Split(xr.ReadString("Vertices", ""));
            // Integer division drops an incomplete last group: 17 numbers make 2 vertices and the
            // 17th is ignored.
            Vertices = new ObjVertex[v.Length / 8];
            for (int i = 0; i < Vertices.Length; i++)
            {
                int j = i * 8;
                Vertices[i].TexCoord = new OpenTK.Vector2(v[j], v[j + 1]);
                Vertices[i].Normal = new OpenTK.Vector3(v[j + 2], v[j + 3], v[j + 4]);
                Vertices[i].Vertex = new OpenTK.Vector3(v[j + 5], v[j + 6], v[j + 7]);
            }
            float[] t = Split(xr.ReadString("Triangles", ""));
            Triangles = new ObjTriangle[t.Length / 3];
            for (int i = 0; i < Triangles.Length; i++)
                Triangles[i] = new ObjTriangle((int)t[i * 3], (int)t[i * 3 + 1], (int)t[i * 3 + 2]);
            float[] q = Split(xr.ReadString("Quads", ""));
            Quads = new ObjQuad[q.Length / 4];
            for (int i = 0; i < Quads.Length; i++)
                Quads[i] = new ObjQuad { Index0 = (int)q[i * 4], Index1 = (int)q[i * 4 + 1], Index2 = (int)q[i * 4 + 2], Index3 = (int)q[i * 4 + 3] };
            TextureOffsets.Clear();
            // The list is get-only, so it is cleared first; without that, the read offsets would
            // be appended after the old ones.
            TextureOffsets.AddRange(Split(xr.ReadString("TextureOffsets", "")).Select(o => (int)o));
            // Old images are disposed before the read ones are added.
            DisposeImages();
            // Reads exactly ImageCount Image values in order; a missing count gives 0 and no
            // images.
            for (int i = xr.ReadInt("ImageCount", 0); i > 0; i--)
            {
                string png = xr.ReadString("Image", "");
                // An empty value becomes a null entry, which keeps later images at their indexes.
                TextureImages.Add(string.IsNullOrEmpty(png) ? null : new Bitmap(new MemoryStream(Convert.FromBase64String(png))));
            }
        }

        private static string Join(IEnumerable<float> values)
        {
            // The "R" format with the invariant culture writes each float in round-trip form, so
            // Split parses the same text whatever the machine's decimal separator.
            return string.Join(" ", values.Select(f => f.ToString("R", CultureInfo.InvariantCulture)));
        }

        private static float[] Split(string text)
        {
            // RemoveEmptyEntries turns empty text into an empty array, so a missing element yields
            // empty arrays; a token that is not a number makes float.Parse throw.
            return text.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries).Select(s => float.Parse(s, CultureInfo.InvariantCulture)).ToArray();
        }

        #endregion
    }
}
