// Part of the netDxf stand-in: writes a DxfDocument as an ASCII DXF file of AutoCAD 2000 (AC1015):
// the header, the symbol tables a reader expects (viewport, line types, layers, text style, view, UCS,
// application, dimension style, block records), the model and paper space blocks, the entities and
// the root dictionary. Text beyond ASCII is written as \U+XXXX.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using netDxf.Entities;
using netDxf.Tables;

namespace netDxf.IO
{
    class DxfWriter
    {
        readonly StringBuilder _Out = new StringBuilder();
        int _NextHandle = 1;

        public static void Write(DxfDocument doc, string file)
        {
            var body = new DxfWriter();
            body.Body(doc);
            var head = new DxfWriter();
            head.Pair(0, "SECTION").Pair(2, "HEADER");
            // The version is fixed at AC1015 in this stub, whereas netDxf writes the version set
            // on the document being saved.
            head.Pair(9, "$ACADVER").Pair(1, "AC1015");
            head.Pair(9, "$DWGCODEPAGE").Pair(3, "ANSI_1252");
            head.Pair(9, "$HANDSEED").Pair(5, body._NextHandle.ToString("X"));
            head.Pair(0, "ENDSEC");
            // Only ASCII DXF is written here, and there is no option for anything else; netDxf's
            // save can also write binary DXF.
            File.WriteAllText(file, head._Out.ToString() + body._Out, Encoding.ASCII);
        }

        DxfWriter Pair(int code, string value)
        {
            _Out.Append(code.ToString(CultureInfo.InvariantCulture).PadLeft(3)).Append("\r\n").Append(value).Append("\r\n");
            return this;
        }

        DxfWriter Pair(int code, double value) => Pair(code, value.ToString("R", CultureInfo.InvariantCulture));

        DxfWriter Pair(int code, int value) => Pair(code, value.ToString(CultureInfo.InvariantCulture));

        DxfWriter Point(int code, Vector3 p) => Pair(code, p.X).Pair(code + 10, p.Y).Pair(code + 20, p.Z);

        string Handle() => (_NextHandle++).ToString("X");

        /// <summary>Starts a record: its type, handle and owner.</summary>
        string Start(string type, string owner, int handleCode = 5)
        {
            string handle = Handle();
            Pair(0, type).Pair(handleCode, handle).Pair(330, owner);
            return handle;
        }

        string Table(string name, int count)
        {
            string handle = Handle();
            Pair(0, "TABLE").Pair(2, name).Pair(5, handle).Pair(330, "0");
            Pair(100, "AcDbSymbolTable").Pair(70, count);
            return handle;
        }

        void Entry(string type, string table, string subclass, string name, int handleCode = 5)
        {
            Start(type, table, handleCode);
            Pair(100, "AcDbSymbolTableRecord").Pair(100, subclass).Pair(2, name).Pair(70, 0);
        }

        void Body(DxfDocument doc)
        {
            var layers = doc.Layers.Concat(doc.Entities.Select(e => e.Layer))
                                   .GroupBy(l => l.Name, StringComparer.OrdinalIgnoreCase).Select(g => g.First()).ToList();

            Pair(0, "SECTION").Pair(2, "CLASSES").Pair(0, "ENDSEC");
            Pair(0, "SECTION").Pair(2, "TABLES");

            string table = Table("VPORT", 1);
            Entry("VPORT", table, "AcDbViewportTableRecord", "*Active");
            Pair(10, 0.0).Pair(20, 0.0).Pair(11, 1.0).Pair(21, 1.0).Pair(12, 0.0).Pair(22, 0.0)
                .Pair(40, 100.0).Pair(41, 1.5).Pair(42, 50.0).Pair(71, 0).Pair(72, 100);
            Pair(0, "ENDTAB");

            var linetypes = new[] { "ByBlock", "ByLayer", Linetype.Continuous.Name }
                .Concat(layers.Select(l => l.Linetype.Name)).Distinct(StringComparer.OrdinalIgnoreCase).ToList();
            table = Table("LTYPE", linetypes.Count);
            foreach (string name in linetypes)
            {
                Entry("LTYPE", table, "AcDbLinetypeTableRecord", name);
                // Each line type is written with a pattern length of 0 and no segments, unlike
                // netDxf, which writes the dash segments of each line type.
                Pair(3, "").Pair(72, 65).Pair(73, 0).Pair(40, 0.0);
            }
            Pair(0, "ENDTAB");

            table = Table("LAYER", layers.Count);
            foreach (Layer layer in layers)
            {
                Entry("LAYER", table, "AcDbLayerTableRecord", layer.Name);
                // Every layer is written with line weight -3 (default) in this stub, while netDxf
                // writes each layer's own line weight.
                Pair(62, layer.Color.Index).Pair(6, layer.Linetype.Name).Pair(370, -3);
            }
            Pair(0, "ENDTAB");

            table = Table("STYLE", 1);
            // Only the Standard text style is written, and every TEXT names it; netDxf writes each
            // text style the document's entities use.
            Entry("STYLE", table, "AcDbTextStyleTableRecord", "Standard");
            Pair(40, 0.0).Pair(41, 1.0).Pair(50, 0.0).Pair(71, 0).Pair(42, 2.5).Pair(3, "txt").Pair(4, "");
            Pair(0, "ENDTAB");

            Table("VIEW", 0);
            Pair(0, "ENDTAB");
            Table("UCS", 0);
            Pair(0, "ENDTAB");

            table = Table("APPID", 1);
            Entry("APPID", table, "AcDbRegAppTableRecord", "ACAD");
            Pair(0, "ENDTAB");

            table = Table("DIMSTYLE", 1);
            Pair(100, "AcDbDimStyleTable").Pair(71, 0);
            Entry("DIMSTYLE", table, "AcDbDimStyleTableRecord", "Standard", 105);
            Pair(0, "ENDTAB");

            table = Table("BLOCK_RECORD", 2);
            string modelSpace = _NextHandle.ToString("X");
            Entry("BLOCK_RECORD", table, "AcDbBlockTableRecord", "*Model_Space");
            string paperSpace = _NextHandle.ToString("X");
            Entry("BLOCK_RECORD", table, "AcDbBlockTableRecord", "*Paper_Space");
            Pair(0, "ENDTAB");
            Pair(0, "ENDSEC");

            Pair(0, "SECTION").Pair(2, "BLOCKS");
            foreach (var (name, owner) in new[] { ("*Model_Space", modelSpace), ("*Paper_Space", paperSpace) })
            {
                Start("BLOCK", owner);
                Pair(100, "AcDbEntity").Pair(8, "0").Pair(100, "AcDbBlockBegin").Pair(2, name).Pair(70, 0)
                    .Point(10, new Vector3(0, 0, 0)).Pair(3, name).Pair(1, "");
                Start("ENDBLK", owner);
                Pair(100, "AcDbEntity").Pair(8, "0").Pair(100, "AcDbBlockEnd");
            }
            Pair(0, "ENDSEC");

            Pair(0, "SECTION").Pair(2, "ENTITIES");
            foreach (EntityObject entity in doc.Entities)
                WriteEntity(entity, modelSpace);
            Pair(0, "ENDSEC");

            Pair(0, "SECTION").Pair(2, "OBJECTS");
            string root = Start("DICTIONARY", "0");
            string groups = _NextHandle.ToString("X");
            Pair(100, "AcDbDictionary").Pair(281, 1).Pair(3, "ACAD_GROUP").Pair(350, groups);
            Start("DICTIONARY", root);
            Pair(100, "AcDbDictionary").Pair(281, 1);
            Pair(0, "ENDSEC");
            Pair(0, "EOF");
        }

        string EntityStart(string type, EntityObject entity, string owner)
        {
            string handle = Start(type, owner);
            Pair(100, "AcDbEntity").Pair(8, entity.Layer.Name);
            if (entity.Color.Index != AciColor.ByLayerIndex)
                Pair(62, entity.Color.Index);
            if (entity.Lineweight != Lineweight.ByLayer)
                Pair(370, (int)entity.Lineweight);
            return handle;
        }

        /// <summary>Writes the entity types the parts save; the others a document may hold are not written.</summary>
        void WriteEntity(EntityObject entity, string owner)
        {
            switch (entity)
            {
                case Point p:
                    EntityStart("POINT", p, owner);
                    Pair(100, "AcDbPoint").Point(10, p.Position);
                    break;
                case Line l:
                    EntityStart("LINE", l, owner);
                    Pair(100, "AcDbLine").Point(10, l.StartPoint).Point(11, l.EndPoint);
                    break;
                case Circle c:
                    EntityStart("CIRCLE", c, owner);
                    Pair(100, "AcDbCircle").Point(10, Ocs.FromWorld(c.Center, c.Normal)).Pair(40, c.Radius).Point(210, c.Normal);
                    break;
                case Arc a:
                    EntityStart("ARC", a, owner);
                    Pair(100, "AcDbCircle").Point(10, Ocs.FromWorld(a.Center, a.Normal)).Pair(40, a.Radius).Point(210, a.Normal);
                    Pair(100, "AcDbArc").Pair(50, a.StartAngle).Pair(51, a.EndAngle);
                    break;
                case Text t:
                {
                    EntityStart("TEXT", t, owner);
                    Vector3 position = Ocs.FromWorld(t.Position, t.Normal);
                    bool centred = t.Alignment == TextAlignment.BottomCenter;
                    Pair(100, "AcDbText").Point(10, position).Pair(40, t.Height).Pair(1, EncodeText(t.Value))
                        .Pair(50, t.Rotation).Pair(7, "Standard");
                    if (centred)
                        Pair(72, 1).Point(11, position);
                    Point(210, t.Normal).Pair(100, "AcDbText");
                    if (centred)
                        Pair(73, 1);
                    break;
                }
                case Polyline pl:
                {
                    string handle = EntityStart("POLYLINE", pl, owner);
                    Pair(100, "AcDb3dPolyline").Pair(66, 1).Point(10, new Vector3(0, 0, 0)).Pair(70, 8 | (pl.IsClosed ? 1 : 0));
                    foreach (var v in pl.Vertexes)
                    {
                        EntityStart("VERTEX", pl, handle);
                        Pair(100, "AcDbVertex").Pair(100, "AcDb3dPolylineVertex").Point(10, v.Position).Pair(70, 32);
                    }
                    EntityStart("SEQEND", pl, handle);
                    break;
                }
                case PolyfaceMesh mesh:
                {
                    string handle = EntityStart("POLYLINE", mesh, owner);
                    Pair(100, "AcDbPolyFaceMesh").Pair(66, 1).Point(10, new Vector3(0, 0, 0)).Pair(70, 64)
                        .Pair(71, mesh.Vertexes.Count).Pair(72, mesh.Faces.Count);
                    foreach (var v in mesh.Vertexes)
                    {
                        EntityStart("VERTEX", mesh, handle);
                        Pair(100, "AcDbVertex").Pair(100, "AcDbPolyFaceMeshVertex").Point(10, v.Location).Pair(70, 192);
                    }
                    foreach (var f in mesh.Faces)
                    {
                        EntityStart("VERTEX", mesh, handle);
                        Pair(100, "AcDbFaceRecord").Point(10, new Vector3(0, 0, 0)).Pair(70, 128);
                        for (int k = 0; k < f.VertexIndexes.Length && k < 4; k++)
                            Pair(71 + k, f.VertexIndexes[k]);
                    }
                    EntityStart("SEQEND", mesh, handle);
                    break;
                }
                case Face3d f:
                    EntityStart("3DFACE", f, owner);
                    Pair(100, "AcDbFace").Point(10, f.FirstVertex).Point(11, f.SecondVertex).Point(12, f.ThirdVertex).Point(13, f.FourthVertex).Pair(70, 0);
                    break;
            }
        }

        static string EncodeText(string text)
        {
            var sb = new StringBuilder();
            foreach (char c in text)
            {
                if (c < 32 || c > 126)
                    sb.Append("\\U+").Append(((int)c).ToString("X4"));
                else
                    sb.Append(c);
            }
            return sb.ToString();
        }
    }
}
