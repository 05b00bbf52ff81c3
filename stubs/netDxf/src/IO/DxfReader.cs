// Part of the netDxf stand-in: reads an ASCII DXF file, its layer table and the entities of its
// ENTITIES section, into a DxfDocument. Blocks and objects are not read.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using netDxf.Entities;
using netDxf.Header;
using netDxf.Tables;

namespace netDxf.IO
{
    static class DxfReader
    {
        const string BinarySentinel = "AutoCAD Binary DXF";

        public static bool IsBinary(byte[] bytes)
        {
            return bytes.Length >= BinarySentinel.Length &&
                   Encoding.ASCII.GetString(bytes, 0, BinarySentinel.Length) == BinarySentinel;
        }

        public static DxfVersion ReadVersion(byte[] bytes)
        {
            var pairs = Pairs(bytes);
            if (pairs == null)
                return DxfVersion.Unknown;
            for (int i = 0; i + 1 < pairs.Count; i++)
            {
                if (pairs[i].Code == 9 && pairs[i].Value == "$ACADVER")
                {
                    string ver = pairs[i + 1].Value;
                    if (ver.StartsWith("AC", StringComparison.OrdinalIgnoreCase) && int.TryParse(ver.Substring(2), out int number))
                        return (DxfVersion)number;
                    break;
                }
                if (pairs[i].Code == 0 && pairs[i].Value == "ENDSEC")
                    break;
            }
            return DxfVersion.Unknown;
        }

        public static DxfDocument Read(string file)
        {
            byte[] bytes = File.ReadAllBytes(file);
            // A binary DXF gives null in this stub, unlike netDxf, which reads binary files as
            // well as ASCII ones.
            if (IsBinary(bytes))
                return null;
            var pairs = Pairs(bytes);
            if (pairs == null || pairs.Count == 0 || pairs[0].Code != 0 && pairs[0].Code != 999)
                return null;

            var doc = new DxfDocument(ReadVersion(bytes));
            var records = Records(pairs);
            string section = null;
            string table = null;
            for (int i = 0; i < records.Count; i++)
            {
                Record r = records[i];
                switch (r.Type)
                {
                    case "SECTION":
                        section = r.Str(2);
                        continue;
                    case "ENDSEC":
                        section = null;
                        continue;
                    case "TABLE":
                        table = r.Str(2);
                        continue;
                    case "ENDTAB":
                        table = null;
                        continue;
                    case "EOF":
                        return doc;
                }
                if (section == "TABLES" && table == "LAYER" && r.Type == "LAYER")
                {
                    Layer layer = doc.LayerNamed(r.Str(2) ?? "0");
                    layer.Color = new AciColor((short)Math.Abs(r.Int(62, 7)));
                    layer.Linetype = Linetype.FromName(r.Str(6) ?? Linetype.Continuous.Name);
                }
                else if (section == "ENTITIES")
                {
                    EntityObject entity = ReadEntity(records, ref i);
                    if (entity != null)
                    {
                        entity.Layer = doc.LayerNamed(r.Str(8) ?? "0");
                        entity.Color = new AciColor((short)r.Int(62, AciColor.ByLayerIndex));
                        entity.Lineweight = (Lineweight)r.Int(370, (int)Lineweight.ByLayer);
                        doc.AddEntity(entity);
                    }
                }
            }
            return doc;
        }

        /// <summary>Reads the entity at records[i]; a POLYLINE takes its VERTEX records and SEQEND, moving i past them.</summary>
        static EntityObject ReadEntity(List<Record> records, ref int i)
        {
            Record r = records[i];
            Vector3 normal = new Vector3(r.Dbl(210), r.Dbl(220), r.Dbl(230, 1));
            switch (r.Type)
            {
                case "POINT":
                    return new Point { Position = r.Vec(10) };
                case "LINE":
                    return new Line { StartPoint = r.Vec(10), EndPoint = r.Vec(11) };
                case "CIRCLE":
                    return new Circle { Center = Ocs.ToWorld(r.Vec(10), normal), Normal = normal, Radius = r.Dbl(40) };
                case "ARC":
                    return new Arc
                    {
                        Center = Ocs.ToWorld(r.Vec(10), normal), Normal = normal, Radius = r.Dbl(40),
                        StartAngle = r.Dbl(50), EndAngle = r.Dbl(51)
                    };
                case "TEXT":
                {
                    // Every justification but bottom-centre (72 = 1 with 73 = 1) becomes
                    // BaselineLeft here, while netDxf gives each horizontal and vertical
                    // combination its own TextAlignment value.
                    int h = r.Int(72, 0), v = r.Int(73, 0);
                    // Left on the baseline, aligned and fit place the text by its first point; the
                    // other justifications by the second.
                    bool bySecond = (h != 0 || v != 0) && h != 3 && h != 5 && r.Has(11);
                    return new Text
                    {
                        Position = Ocs.ToWorld(r.Vec(bySecond ? 11 : 10), normal), Normal = normal,
                        Value = DecodeText(r.Str(1) ?? string.Empty), Height = r.Dbl(40, 1), Rotation = r.Dbl(50),
                        Alignment = h == 1 && v == 1 ? TextAlignment.BottomCenter : TextAlignment.BaselineLeft
                    };
                }
                case "LWPOLYLINE":
                {
                    var pl = new LwPolyline { IsClosed = (r.Int(70, 0) & 1) != 0, Elevation = r.Dbl(38) };
                    // Only the vertex coordinates (codes 10 and 20) are read here; netDxf also
                    // keeps each vertex's bulge and start and end widths, which this stub drops.
                    foreach (var p in r.Pairs)
                    {
                        if (p.Code == 10)
                            pl.Vertexes.Add(new LwPolylineVertex(new Vector2(Number(p.Value), 0)));
                        else if (p.Code == 20 && pl.Vertexes.Count > 0)
                        {
                            var last = pl.Vertexes[pl.Vertexes.Count - 1];
                            last.Position = new Vector2(last.Position.X, Number(p.Value));
                        }
                    }
                    return pl;
                }
                case "POLYLINE":
                    return ReadPolyline(records, ref i);
                case "3DFACE":
                    return new Face3d { FirstVertex = r.Vec(10), SecondVertex = r.Vec(11), ThirdVertex = r.Vec(12), FourthVertex = r.Vec(13) };
                case "SOLID":
                    return new Solid
                    {
                        FirstVertex = new Vector2(r.Dbl(10), r.Dbl(20)), SecondVertex = new Vector2(r.Dbl(11), r.Dbl(21)),
                        ThirdVertex = new Vector2(r.Dbl(12), r.Dbl(22)), FourthVertex = new Vector2(r.Dbl(13), r.Dbl(23)),
                        Elevation = r.Dbl(30)
                    };
                case "MESH":
                    return ReadMesh(r);
                case "DIMENSION":
                    return new Dimension();
                case "ELLIPSE":
                    return new Ellipse();
                case "MLINE":
                    return new MLine();
                case "MTEXT":
                    return new MText();
                case "SHAPE":
                    return new Shape();
                case "SPLINE":
                    return new Spline();
            }
            return null;
        }

        /// <summary>
        /// A POLYLINE of flag 64 is a polyface mesh: vertex records (flags 64+128) then face records
        /// (flag 128, vertex numbers in 71-74, negative for a hidden edge). Polygon meshes (flag 16)
        /// are skipped; any other is a polyline, a 2D one at the elevation of its header.
        /// </summary>
        static EntityObject ReadPolyline(List<Record> records, ref int i)
        {
            Record head = records[i];
            int flags = head.Int(70, 0);
            var vertices = new List<Record>();
            while (i + 1 < records.Count && records[i + 1].Type == "VERTEX")
                vertices.Add(records[++i]);
            if (i + 1 < records.Count && records[i + 1].Type == "SEQEND")
                i++;

            if ((flags & 64) != 0)
            {
                var points = vertices.Where(v => (v.Int(70, 0) & 64) != 0).Select(v => new PolyfaceMeshVertex(v.Vec(10)));
                var faces = vertices.Where(v => (v.Int(70, 0) & 192) == 128)
                                    .Select(v => new PolyfaceMeshFace(new[] { 71, 72, 73, 74 }
                                        .Select(code => (short)Math.Abs(v.Int(code, 0))).Where(n => n != 0).ToArray()));
                return new PolyfaceMesh(points, faces);
            }
            if ((flags & 16) != 0)
                return null;

            var pl = new Polyline { IsClosed = (flags & 1) != 0 };
            double elevation = head.Dbl(30);
            foreach (var v in vertices.Where(v => (v.Int(70, 0) & 16) == 0))
                pl.Vertexes.Add(new PolylineVertex(new Vector3(v.Dbl(10), v.Dbl(20), v.Has(30) ? v.Dbl(30) : elevation)));
            return pl;
        }

        /// <summary>MESH: a vertex count (92) and the vertices, then the face list size (93) and that many 90 values, each face its size then its vertex numbers.</summary>
        static Mesh ReadMesh(Record r)
        {
            var mesh = new Mesh();
            var pairs = r.Pairs;
            int k = pairs.FindIndex(p => p.Code == 92);
            if (k < 0)
                return mesh;
            int count = (int)Number(pairs[k].Value);
            for (k++; k < pairs.Count && mesh.Vertexes.Count < count; k++)
            {
                if (pairs[k].Code == 10 && k + 2 < pairs.Count)
                {
                    mesh.Vertexes.Add(new Vector3(Number(pairs[k].Value), Number(pairs[k + 1].Value), Number(pairs[k + 2].Value)));
                    k += 2;
                }
            }
            k = pairs.FindIndex(k, p => p.Code == 93);
            if (k < 0)
                return mesh;
            var list = pairs.Skip(k + 1).Where(p => p.Code == 90).Take((int)Number(pairs[k].Value)).Select(p => (int)Number(p.Value)).ToList();
            for (int n = 0; n < list.Count; n += list[n] + 1)
                mesh.Faces.Add(list.Skip(n + 1).Take(list[n]).ToArray());
            return mesh;
        }

        static string DecodeText(string text)
        {
            return Regex.Replace(text, @"\\U\+([0-9A-Fa-f]{4})", m => ((char)Convert.ToInt32(m.Groups[1].Value, 16)).ToString());
        }

        internal static double Number(string value)
        {
            return double.Parse(value, NumberStyles.Float, CultureInfo.InvariantCulture);
        }

        struct Pair
        {
            public int Code;
            public string Value;
        }

        class Record
        {
            public string Type;
            public List<Pair> Pairs = new List<Pair>();

            public bool Has(int code) => Pairs.Any(p => p.Code == code);

            public string Str(int code)
            {
                foreach (var p in Pairs)
                    if (p.Code == code)
                        return p.Value;
                return null;
            }

            public double Dbl(int code, double missing = 0)
            {
                string s = Str(code);
                return s == null ? missing : Number(s);
            }

            public int Int(int code, int missing)
            {
                string s = Str(code);
                return s == null ? missing : (int)Number(s);
            }

            public Vector3 Vec(int code) => new Vector3(Dbl(code), Dbl(code + 10), Dbl(code + 20));
        }

        /// <summary>The group code and value pairs of the file; null when a code line is not a number.</summary>
        static List<Pair> Pairs(byte[] bytes)
        {
            string text;
            try
            {
                text = new UTF8Encoding(false, true).GetString(bytes);
            }
            catch (DecoderFallbackException)
            {
                text = Encoding.GetEncoding(28591).GetString(bytes);
            }
            string[] lines = text.Split('\n');
            var pairs = new List<Pair>();
            for (int i = 0; i + 1 < lines.Length; i += 2)
            {
                if (!int.TryParse(lines[i].Trim(), NumberStyles.Integer, CultureInfo.InvariantCulture, out int code))
                    return null;
                string value = lines[i + 1].TrimEnd('\r');
                pairs.Add(new Pair { Code = code, Value = code == 1 ? value : value.Trim() });
            }
            return pairs;
        }

        /// <summary>Groups the pairs into records, each from a code 0 up to the next; comments (999) are dropped.</summary>
        static List<Record> Records(List<Pair> pairs)
        {
            var records = new List<Record>();
            Record current = null;
            foreach (var p in pairs)
            {
                if (p.Code == 999)
                    continue;
                if (p.Code == 0)
                {
                    current = new Record { Type = p.Value };
                    records.Add(current);
                }
                else
                {
                    current?.Pairs.Add(p);
                }
            }
            return records;
        }
    }
}
