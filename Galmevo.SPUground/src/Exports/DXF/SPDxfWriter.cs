/*
 * Serialises a list of entities to DXF text and writes it to a file. The public entry point sends
 * the legacy format to this class's own writer and every other format to SPnetDxfWriter. The
 * legacy path works in a fixed order. It grows one bounding box over all entities and collects
 * their distinct non-null layers. It then writes the HEADER and TABLES sections, hands each entity
 * to EVDxfHelper inside an ENTITIES section, and ends with EOF. Both file-writing methods show a
 * wait cursor and post start and completion notifications. They clear the cursor and post
 * completion in a finally block, so this also happens when writing throws.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Calnoza.WinForms;
using Galmevo.EVLibrary;
using QuateLio;
using Galmevo.EVLibrary.Classes;
using Galmevo.SPUground.Exports.DXF;
using static Calnoza.WinForms.AppUtils;

namespace Galmevo.SPUground.Exports.DXF
{
    public class SPDxfWriter
    {
        /// <summary>
        /// Selects the writer. Only SHOTPlusLegacy is handled in this class; every other value is
        /// forwarded unchanged to SPnetDxfWriter.
        /// </summary>
        public enum DxfExportFormat
        {
            SHOTPlusLegacy = 0,
            AutoCad2000 = 1,
            AutoCad2004 = 2,
            AutoCad2007 = 3,
            AutoCad2010 = 4,
            AutoCad2013 = 5,
            AutoCad2018 = 6


        }

        /// <summary>
        /// Only passed on to SPnetDxfWriter; the legacy path takes no surface mode and so ignores
        /// it.
        /// </summary>
        public enum SurfaceExportMode { 
            PolyfaceMesh = 0,
            Face3D = 1


        }

        /// <summary>
        /// numWritten is set by whichever writer runs, so callers get a count on both branches.
        /// </summary>
        public static void WriteDXF(string filename, List<BaseEntity> list, DxfExportFormat dxfExportFormat, SurfaceExportMode surfaceExportMode, out int numWritten)
        {
            if (dxfExportFormat == DxfExportFormat.SHOTPlusLegacy)
            {
                WriteDXF(filename, list, out numWritten);
                return;
            }

            SPnetDxfWriter.WriteDXF(filename, list, dxfExportFormat, surfaceExportMode, out numWritten);
        }

        /// <summary>
        /// EVDxfHelper.Initialise is called before any entity is written, because GetDxfString
        /// relies on EVDxfHelper for every entity and layer. The list is enumerated several times
        /// (extents, layers, count, entities), so it must yield the same entities on each pass.
        /// </summary>
        public static void WriteDXF(string filename, IEnumerable<BaseEntity> list, out int numWritten)
        {
            ////export to dxf via EntityVision
            EVDxfHelper.Initialise();
            NotificationMgr.PostNotification(new NotificationStatusProgress(-1, Properties.strResources.stDXFExport));
            System.Windows.Forms.Application.UseWaitCursor = true;
            try
            {
                // GetDxfString runs inside the using block, so the target file is already opened
                // and truncated before the text is built; an exception during building leaves it
                // empty or partial.
                using (System.IO.StreamWriter sw = new System.IO.StreamWriter(filename))
                {
                    sw.Write(GetDxfString(list, out numWritten));
                }
            }
            finally
            {
                System.Windows.Forms.Application.UseWaitCursor = false;
                NotificationMgr.PostNotification(new NotificationStatusProgress(-1, Properties.strResources.stDXFCompletedExport));
            }
        }

        /// <summary>
        /// Returns the complete DXF text without touching the file system. numWritten counts only
        /// the entities for which EVDxfHelper.WriteDXFEntity returned true, so it can be lower than
        /// the list length.
        /// </summary>
        public static string GetDxfString(IEnumerable<BaseEntity> list, out int numWritten)
        {
            // A single prism is passed to every entity's GetExtents, so after the loop it encloses
            // all entities and feeds the $EXTMIN/$EXTMax header values.
            T3DRectPrism extents = new T3DRectPrism();
            foreach (BaseEntity ent in list)
                ent.GetExtents(extents);

            numWritten = 0;
            StringBuilder sb = new StringBuilder();



            HashSet<ILayer> layers = new HashSet<ILayer>();
            foreach (BaseEntity be in list)
            {
                // A layer is added once no matter how many entities use it, because the layer
                // table must not repeat a name; as in WriteDxfCollection, a null layer is
                // filtered out here.
                if (be.Layer != null && !layers.Contains(be.Layer))
                    layers.Add(be.Layer);
            }

            // Passing a null code skips the coordinate-system comment in WriteHeader, so the zero
            // reference, latitude, longitude and bearing arguments have no effect here.
            WriteHeader(sb, layers, null, 0, 0, 0, 0, 0, extents);

            WriteGroup(sb, 0, "SECTION");
            WriteGroup(sb, 2, "ENTITIES");

            // Read once before the loop, so every entity in this export is written with the same
            // layer-colour setting.
            bool useLayerColors = UserData.asBool("General/UseLayerColors", false);
            int i = 0;
            int total = list.Count();
            foreach (BaseEntity ent in list)
            {
                if (EVDxfHelper.WriteDXFEntity(sb, ent, useLayerColors))
                {
                    ++numWritten;
                }
                // Each of the first 100 entities reports progress, and after that only every
                // 100th. With total 1000: i = 250 posts nothing, and i = 300 posts 30.0. Because i
                // is read before it is incremented, the last value posted is below 100. An empty
                // list never enters the loop, so total = 0 is never divided by.
                if (i < 100 || i % 100 == 0)
                {
                    double percent = (double)(i * 100.0) / (double)total;
                    NotificationMgr.PostNotification(new NotificationStatusProgress(percent, null));
                }
                ++i;
            }

            // The ENTITIES section must be closed before the EOF marker ends the file.
            WriteGroup(sb, 0, "ENDSEC");
            WriteGroup(sb, 0, "EOF");

            return sb.ToString();
        }

        /// <summary>
        /// Builds the same DXF text as GetDxfString but counts nothing. It opens the file only
        /// after the whole string is built, so a failure during building does not touch an existing
        /// file.
        /// </summary>
        public static void WriteDxfCollection(string filename, IEnumerable<BaseEntity> list, BaseLayerManager layerManager)
        {
            ////export to dxf via EntityVision
            EVDxfHelper.Initialise();
            NotificationMgr.PostNotification(new NotificationStatusProgress(-1, Properties.strResources.stDXFExport));
            System.Windows.Forms.Application.UseWaitCursor = true;
            try
            {
                T3DRectPrism extents = new T3DRectPrism();
                foreach (var ent in list)
                    ent.GetExtents(extents);

                StringBuilder sb = new StringBuilder();

                HashSet<ILayer> layers = new HashSet<ILayer>();
                foreach (var ent in list)
                {
                    if (ent.Layer != null && !layers.Contains(ent.Layer))
                        layers.Add(ent.Layer);
                }

                WriteHeader(sb, layers, null, 0, 0, 0, 0, 0, extents);

                WriteGroup(sb, 0, "SECTION");
                WriteGroup(sb, 2, "ENTITIES");

                bool useLayerColors = UserData.asBool("General/UseLayerColors", false);
                int i = 0;
                int total = list.Count();
                foreach (var ent in list)
                {
                    EVDxfHelper.WriteDXFEntity(sb, ent, useLayerColors);
                    if (i < 100 || i % 100 == 0)
                    {
                        double percent = (double)(i * 100.0) / (double)total;
                        NotificationMgr.PostNotification(new NotificationStatusProgress(percent, null));
                    }
                    ++i;
                }

                WriteGroup(sb, 0, "ENDSEC");
                WriteGroup(sb, 0, "EOF");


                // The StreamWriter(string) constructor replaces any existing file rather than
                // appending.
                using (System.IO.StreamWriter sw = new System.IO.StreamWriter(filename))
                {
                    sw.Write(sb.ToString());
                }
            }
            finally
            {
                System.Windows.Forms.Application.UseWaitCursor = false;
                NotificationMgr.PostNotification(new NotificationStatusProgress(-1, Properties.strResources.stDXFCompletedExport));
            }
        }




        /// <summary>
        /// Writes a 999 comment line, the HEADER section and the TABLES section (line types and
        /// layers). The caller then appends ENTITIES. When code is null no coordinate-system
        /// comment is written, and the reference and bearing values are unused.
        /// </summary>
        private static void WriteHeader(StringBuilder sb, HashSet<ILayer> layers, string code, double xref, double yref, double latitude, double longitude, double bearing, T3DRectPrism extents)
        {
            WriteGroup(sb, 999, "SHOTPlus v" + System.Windows.Forms.Application.ProductVersion);

            if (code != null)
            {
                // An empty code writes "custom" with the supplied reference point, bearing,
                // latitude and longitude. Any other code writes that code with all five values as
                // 0.
                if (code == String.Empty)
                {
                    //passing code as blank is considered as use custom so change this to 'custom'
                    WriteGroup(sb, 999, string.Format("CS: {0},{1},{2},{3},{4},{5},{6}", "custom",
                        UnitsMgr.Convert(1, UnitType.Default), xref, yref, bearing, latitude, longitude));
                }
                else
                {
                    WriteGroup(sb, 999, string.Format("CS: {0},{1},{2},{3},{4},{5},{6}", code, UnitsMgr.Convert(1, UnitType.Default), 0, 0, 0, 0, 0));
                }
            }

            WriteGroup(sb, 0, "SECTION");
            WriteGroup(sb, 2, "HEADER");

            WriteGroup(sb, 9, "$ACADVER");
            WriteGroup(sb, 1, "AC1006");

            WriteGroup(sb, 9, "$EXTNAMES");
            WriteGroup(sb, 290, "1");

            WriteGroup(sb, 9, "$ANGBASE");
            WriteGroup(sb, 50, "0");

            WriteGroup(sb, 9, "$ANGDIR");
            WriteGroup(sb, 70, "0");

            WriteGroup(sb, 9, "$DIMAUNIT");
            WriteGroup(sb, 70, "0");

            // XmlConvert.ToString formats doubles culture-invariantly, so a decimal point is used
            // whatever the machine's locale. When Z is not up, each Z bound is multiplied by
            // ZDirection and the bounds are swapped so the smaller value stays in $EXTMIN. With
            // MinZ = -5, MaxZ = 10 and ZDirection = -1, $EXTMIN Z becomes -10 and $EXTMax Z
            // becomes 5.
            if (extents != null)
            {
                if (UnitsMgr.IsZup)
                {
                    WriteGroup(sb, 9, "$EXTMIN");
                    WriteGroup(sb, 10, System.Xml.XmlConvert.ToString((UnitsMgr.Convert(extents.MinX))));
                    WriteGroup(sb, 20, System.Xml.XmlConvert.ToString((UnitsMgr.Convert(extents.MinY))));
                    WriteGroup(sb, 30, System.Xml.XmlConvert.ToString((UnitsMgr.Convert(extents.MinZ))));
                    WriteGroup(sb, 9, "$EXTMax");
                    WriteGroup(sb, 10, System.Xml.XmlConvert.ToString(UnitsMgr.Convert(extents.MaxX)));
                    WriteGroup(sb, 20, System.Xml.XmlConvert.ToString(UnitsMgr.Convert(extents.MaxY)));
                    WriteGroup(sb, 30, System.Xml.XmlConvert.ToString(UnitsMgr.Convert(extents.MaxZ)));
                }
                else
                {
                    WriteGroup(sb, 9, "$EXTMIN");
                    WriteGroup(sb, 10, System.Xml.XmlConvert.ToString((UnitsMgr.Convert(extents.MinX))));
                    WriteGroup(sb, 20, System.Xml.XmlConvert.ToString((UnitsMgr.Convert(extents.MinY))));
                    WriteGroup(sb, 30, System.Xml.XmlConvert.ToString((UnitsMgr.Convert(extents.MaxZ * UnitsMgr.ZDirection))));
                    WriteGroup(sb, 9, "$EXTMax");
                    WriteGroup(sb, 10, System.Xml.XmlConvert.ToString(UnitsMgr.Convert(extents.MaxX)));
                    WriteGroup(sb, 20, System.Xml.XmlConvert.ToString(UnitsMgr.Convert(extents.MaxY)));
                    WriteGroup(sb, 30, System.Xml.XmlConvert.ToString(UnitsMgr.Convert(extents.MinZ * UnitsMgr.ZDirection)));
                }
            }

            WriteGroup(sb, 0, "ENDSEC");

            WriteGroup(sb, 0, "SECTION");
            WriteGroup(sb, 2, "TABLES");

            // now for the drawing stuff
            WriteGroup(sb, 0, "TABLE");
            WriteGroup(sb, 2, "LTYPE");
            // The 70 group gives the number of entries that follow in this table: CONTINUOUS,
            // DOTTED, DASHED and DOTDASH.
            WriteGroup(sb, 70, "4");
            WriteGroup(sb, 0, "LTYPE");
            WriteGroup(sb, 2, "CONTINUOUS");
            WriteGroup(sb, 70, "64");
            WriteGroup(sb, 3, "Solid line");
            // Group 72 value 65 is the ASCII 'A' alignment code. Group 73 is the number of dash
            // elements, and group 40 is the total pattern length, which should equal the sum of
            // the absolute 49 values.
            WriteGroup(sb, 72, "65");
            WriteGroup(sb, 73, "0");
            WriteGroup(sb, 40, "0.0");
            WriteGroup(sb, 0, "LTYPE");
            WriteGroup(sb, 2, "DOTTED");
            WriteGroup(sb, 70, "64");
            WriteGroup(sb, 3, "Dotted line");
            WriteGroup(sb, 72, "65");
            WriteGroup(sb, 73, "2");
            // DOTTED is a 1.0 dash followed by a 2.0 gap (negative 49 values are gaps), so 1.0 +
            // 2.0 gives the 3.0 length.
            WriteGroup(sb, 40, "3.0");
            WriteGroup(sb, 49, "1.0");
            WriteGroup(sb, 49, "-2.0");
            WriteGroup(sb, 0, "LTYPE");
            WriteGroup(sb, 2, "DASHED");
            WriteGroup(sb, 70, "64");
            WriteGroup(sb, 3, "Dashed line");
            WriteGroup(sb, 72, "65");
            WriteGroup(sb, 73, "2");
            WriteGroup(sb, 40, "3.0");
            WriteGroup(sb, 49, "2.5");
            WriteGroup(sb, 49, "-0.5");
            WriteGroup(sb, 0, "LTYPE");
            WriteGroup(sb, 2, "DOTDASH");
            WriteGroup(sb, 70, "64");
            WriteGroup(sb, 3, "Dot dash line");
            WriteGroup(sb, 72, "65");
            WriteGroup(sb, 73, "4");
            // DOTDASH has four elements: 2.0 + 1.0 + 1.0 + 1.0 gives the 5.0 pattern length.
            WriteGroup(sb, 40, "5.0");
            WriteGroup(sb, 49, "2.0");
            WriteGroup(sb, 49, "-1.0");
            WriteGroup(sb, 49, "1.0");
            WriteGroup(sb, 49, "-1.0");
            WriteGroup(sb, 0, "ENDTAB");

            // layers
            WriteGroup(sb, 0, "TABLE");
            WriteGroup(sb, 2, "LAYER");
            // The count comes from the deduplicated set, so it matches the number of LAYER entries
            // written below.
            WriteGroup(sb, 70, layers.Count.ToString());
            foreach (var layer in layers)
            {
                WriteGroup(sb, 0, "LAYER");
                // The layer name passes through ValidDxfLayerName before it is written, so the
                // table holds the cleaned name.
                WriteGroup(sb, 2, EVDxfHelper.ValidDxfLayerName(layer.Name));

                //color could be calculated ourselves from LayerColor, if not for the potential drawing anomolies from differing monitor types
                //hence needing to use the requested Color (eg. for Graded decks) and setting to the best available in the autocad color index
                WriteGroup(sb, 62, EVDxfHelper.GetBestColor(layer.LayerColor).ToString());

                // Layer styles map to table names as Dashed to DOTTED, Dash_Dot to DOTDASH and
                // Dashed2 to DASHED. Any other style falls back to CONTINUOUS, so every layer
                // references a line type defined above.
                if (layer.LineStyle == BaseLayer.LayerLineStyle.Dashed)
                    WriteGroup(sb, 6, "DOTTED");
                else if (layer.LineStyle == BaseLayer.LayerLineStyle.Dash_Dot)
                    WriteGroup(sb, 6, "DOTDASH");
                else if (layer.LineStyle == BaseLayer.LayerLineStyle.Dashed2)
                    WriteGroup(sb, 6, "DASHED");
                else
                    WriteGroup(sb, 6, "CONTINUOUS");
                WriteGroup(sb, 70, "0");
            }
            WriteGroup(sb, 0, "ENDTAB");

            WriteGroup(sb, 0, "ENDSEC");
        }


        /// <summary>
        /// Every group code and value pair written by this class goes through
        /// EVDxfHelper.WriteGroup, so all of them share one output format.
        /// </summary>
        private static void WriteGroup(StringBuilder sb, int igroup, string value)
        {
            EVDxfHelper.WriteGroup(sb, igroup, value);
        }
    }

}
