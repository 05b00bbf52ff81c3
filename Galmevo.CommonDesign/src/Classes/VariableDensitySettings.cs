using System;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;
using Calnoza.Utils.IO;
using static Calnoza.WinForms.AppUtils;

namespace Galmevo.CommonDesign.Classes
{
    /// <summary>
    /// Whether compressible (gassed) bulk products are weighed with their density varying down the
    /// column (DensityFunctionWrapper) instead of their nominal density. A design's setting, in its
    /// default values; a new design starts from the user's preference.
    /// </summary>
    [XSerializable]
    public class VariableDensitySettings : IXmlSerializable, ICloneable
    {
        public static string PREF_NODENAME = "VariableDensity";
        public static string PREF_EnableVariableDensity = "EnableVariableDensity";
        public const bool DEF_EnableVariableDensity = false;

        public bool EnableVariableDensity { get; set; }

        public VariableDensitySettings()
        {
            EnableVariableDensity = ProgramEnableVariableDensity;
        }

        /// <summary>The user's preference, which new designs start from.</summary>
        public static bool ProgramEnableVariableDensity
        {
            get { return UserData.asBool(PREF_NODENAME + "/" + PREF_EnableVariableDensity, DEF_EnableVariableDensity); }
            set { UserData.SetValue(PREF_NODENAME + "/" + PREF_EnableVariableDensity, value); }
        }

        public object Clone()
        {
            return MemberwiseClone();
        }

        public XmlSchema GetSchema()
        {
            return null;
        }

        public void ReadXml(XmlReader reader)
        {
            EnableVariableDensity = (reader as XmlExtendedReader).ReadBool("EnableVariableDensity", EnableVariableDensity);
        }

        public void WriteXml(XmlWriter writer)
        {
            (writer as XmlExtendedWriter).WriteValue("EnableVariableDensity", EnableVariableDensity);
        }
    }
}
