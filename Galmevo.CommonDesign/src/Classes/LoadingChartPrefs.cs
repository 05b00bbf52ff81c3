/*
 * Holds a loading chart's display choices: which labels it shows, where the initiation, explosive
 * and ungassed-collar labels go, the font size, whether up-holes are drawn inverted, and whether
 * depths are measured from the collar. The constructor seeds every value from the user's
 * preferences, under keys of the form "LoadingChart/<name>", and falls back to the matching DEF_
 * constant when a preference is absent. ReadXml then overwrites each value only when the saved
 * element is present. WriteXml saves the values under element names of its own, with enums written
 * as ints and the font size written as a double.
 */
using System;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;
using Calnoza.Utils.IO;
using Galmevo.CommonDesign.Controls;
using static Calnoza.WinForms.AppUtils;

namespace Galmevo.CommonDesign.Classes
{
    /// <summary>
    /// What a loading chart shows and where: a design's settings (in its default values, edited on
    /// the ucLoadingChartPrefs page). A new one starts from the user's preferences under
    /// PREF_NODENAME, each falling back to its DEF_ value.
    /// </summary>
    [XSerializable]
    public class LoadingChartPrefs : IXmlSerializable, ICloneable
    {
        public static string OPTION_PAGE_SETTINGS = "LoadingChartPrefs";
        /// <summary>
        /// Every preference key joins this node name and a PREF_ name with "/", for example
        /// "LoadingChart/ShowDiameter".
        /// </summary>
        public static string PREF_NODENAME = "LoadingChart";
        public static string PREF_ShowDiameter = "ShowDiameter";
        public static string PREF_ShowHoleID = "ShowHoleID";
        public static string PREF_ShowInitiatorDepth = "ShowInitiatorDepth";
        public static string PREF_ShowWater = "ShowWater";
        public static string PREF_InitSysPosition = "InitSysPosition";
        public static string PREF_ExplPosition = "ExplPosition";
        public static string PREF_UngassedCollarPosition = "UngassedCollarPosition";
        public static string PREF_FONTSIZE = "FontSize";
        public static string PREF_DrawUpholesInverted = "DrawUpholesInverted";
        public static string PREF_DepthsFromCollar = "DepthsFromCollar";
        public static string PREF_ShowDetNumber = "ShowDetNumber";

        public const bool DEF_ShowDiameter = true;
        public const bool DEF_ShowHoleId = true;
        public const bool DEF_ShowInitiatorDepth = true;
        public const bool DEF_ShowWater = true;
        public const LoadDiaShowPosition DEF_InitSys = LoadDiaShowPosition.ShowOnLeft;
        public const LoadDiaShowPosition DEF_Explos = LoadDiaShowPosition.ShowOnRight;
        public const LoadDiaShowPosition DEF_UngassedCollar = LoadDiaShowPosition.ShowOnLeft;
        /// <summary>
        /// Preferences and the XML hold the font size as a double, and it is narrowed to float when
        /// read.
        /// </summary>
        public const float DEF_FONTSIZE = 8f;
        public const bool DEF_DrawUpholesInverted = false;
        public const bool DEF_DepthsFromCollar = true;
        public const bool DEF_ShowDetNumber = false;

        public bool ShowDiameter { get; set; }
        public bool ShowHoleId { get; set; }
        public bool ShowInitiatorDepth { get; set; }
        public bool ShowWater { get; set; }
        public LoadDiaShowPosition InitSys { get; set; }
        public LoadDiaShowPosition Explos { get; set; }
        public LoadDiaShowPosition UngassedCollarPosition { get; set; }
        public float FontSize { get; set; }
        public bool DrawUpholesInverted { get; set; }
        public bool DepthsFromCollar { get; set; }
        public bool ShowDetNumber { get; set; }

        public LoadingChartPrefs()
        {
            ShowDiameter = UserData.asBool(PREF_NODENAME + "/" + PREF_ShowDiameter, DEF_ShowDiameter);
            ShowHoleId = UserData.asBool(PREF_NODENAME + "/" + PREF_ShowHoleID, DEF_ShowHoleId);
            ShowInitiatorDepth = UserData.asBool(PREF_NODENAME + "/" + PREF_ShowInitiatorDepth, DEF_ShowInitiatorDepth);
            ShowWater = UserData.asBool(PREF_NODENAME + "/" + PREF_ShowWater, DEF_ShowWater);
            // asEnum is given the enum type and the DEF_ value as its default, and its result is
            // cast back to LoadDiaShowPosition.
            InitSys = (LoadDiaShowPosition)UserData.asEnum(PREF_NODENAME + "/" + PREF_InitSysPosition, typeof(LoadDiaShowPosition), DEF_InitSys);
            Explos = (LoadDiaShowPosition)UserData.asEnum(PREF_NODENAME + "/" + PREF_ExplPosition, typeof(LoadDiaShowPosition), DEF_Explos);
            UngassedCollarPosition = (LoadDiaShowPosition)UserData.asEnum(PREF_NODENAME + "/" + PREF_UngassedCollarPosition, typeof(LoadDiaShowPosition), DEF_UngassedCollar);
            FontSize = (float)UserData.asDouble(PREF_NODENAME + "/" + PREF_FONTSIZE, DEF_FONTSIZE);
            DrawUpholesInverted = UserData.asBool(PREF_NODENAME + "/" + PREF_DrawUpholesInverted, DEF_DrawUpholesInverted);
            DepthsFromCollar = UserData.asBool(PREF_NODENAME + "/" + PREF_DepthsFromCollar, DEF_DepthsFromCollar);
            ShowDetNumber = UserData.asBool(PREF_NODENAME + "/" + PREF_ShowDetNumber, DEF_ShowDetNumber);
        }

        public object Clone()
        {
            // A shallow copy is enough here, because every property is a bool, an enum or a float.
            return MemberwiseClone();
        }

        public XmlSchema GetSchema()
        {
            // Returning null from GetSchema follows the IXmlSerializable convention.
            return null;
        }

        public void ReadXml(XmlReader reader)
        {
            // The reader must be an XmlExtendedReader; otherwise r is null and the first read
            // throws.
            XmlExtendedReader r = reader as XmlExtendedReader;
            // Each read passes the current value as its default. For example, a file with no
            // ShowWater element keeps the value taken from "LoadingChart/ShowWater", or true when
            // that preference is absent.
            ShowDiameter = r.ReadBool("ShowDiameter", ShowDiameter);
            ShowHoleId = r.ReadBool("ShowHoleId", ShowHoleId);
            ShowInitiatorDepth = r.ReadBool("ShowInitiatorDepth", ShowInitiatorDepth);
            ShowWater = r.ReadBool("ShowWater", ShowWater);
            // The enum is read back as an int, and the cast accepts any int value.
            InitSys = (LoadDiaShowPosition)r.ReadInt("InitSys", (int)InitSys);
            Explos = (LoadDiaShowPosition)r.ReadInt("Explos", (int)Explos);
            // The element name "UngassedCollar" matches neither the property name nor the
            // preference key, so it must stay in step with WriteXml.
            UngassedCollarPosition = (LoadDiaShowPosition)r.ReadInt("UngassedCollar", (int)UngassedCollarPosition);
            FontSize = (float)r.ReadDouble("FontSize", FontSize);
            DrawUpholesInverted = r.ReadBool("DrawUpholesInverted", DrawUpholesInverted);
            DepthsFromCollar = r.ReadBool("DepthsFromCollar", DepthsFromCollar);
            ShowDetNumber = r.ReadBool("ShowDetNumber", ShowDetNumber);
        }

        public void WriteXml(XmlWriter writer)
        {
            // The writer must be an XmlExtendedWriter; otherwise w is null and the first write
            // throws.
            XmlExtendedWriter w = writer as XmlExtendedWriter;
            w.WriteValue("ShowDiameter", ShowDiameter);
            w.WriteValue("ShowHoleId", ShowHoleId);
            w.WriteValue("ShowInitiatorDepth", ShowInitiatorDepth);
            w.WriteValue("ShowWater", ShowWater);
            // The enums are written as ints so that the ReadInt calls in ReadXml read them back.
            w.WriteValue("InitSys", (int)InitSys);
            w.WriteValue("Explos", (int)Explos);
            w.WriteValue("UngassedCollar", (int)UngassedCollarPosition);
            // The font size is widened to double to pair with ReadDouble in ReadXml.
            w.WriteValue("FontSize", (double)FontSize);
            w.WriteValue("DrawUpholesInverted", DrawUpholesInverted);
            w.WriteValue("DepthsFromCollar", DepthsFromCollar);
            w.WriteValue("ShowDetNumber", ShowDetNumber);
        }
    }
}
