using System;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;
using Calnoza.Utils.IO;
using Calnoza.WinForms;
using Galmevo.CommonDesign.Properties;
using static QuateLio.UndoManager;

namespace Galmevo.CommonDesign
{
    /// <summary>
    /// The design defaults of each hole type (MAX_HOLE_TYPES of them, indexed from 0): a new
    /// design takes each type's name from the user's preferences ("SPDesignData/HoleType" and
    /// the type's number, as ucHoleTypesPrefs saves it) and its values from the type's defaults.
    /// </summary>
    [XSerializable]
    public class HoleDesignDefaults : IXmlSerializable
    {
        private readonly List<HoleDesignData> _HoleTypes = new List<HoleDesignData>();

        public HoleDesignDefaults()
        {
            for (int i = 0; i < CDDefinitions.MAX_HOLE_TYPES; i++)
            {
                HoleDesignData data = new HoleDesignData();
                data.HoleType = i;
                data.LoadDefaults();
                data.Name = PreferenceMgr.UserData.asString("SPDesignData/HoleType" + (i + 1), StrResources.stHoleType + " " + (i + 1));
                _HoleTypes.Add(data);
            }
        }

        public List<HoleDesignData> HoleTypes => _HoleTypes;

        public HoleDesignData this[int holeType] => _HoleTypes[holeType];

        public void AssignData(HoleDesignDefaults other, AssignDataType assignType)
        {
            for (int i = 0; i < _HoleTypes.Count && i < other._HoleTypes.Count; i++)
                _HoleTypes[i].AssignData(other._HoleTypes[i], assignType);
        }

        public XmlSchema GetSchema()
        {
            return null;
        }

        /// <summary>Types missing from the file keep their defaults.</summary>
        public void ReadXml(XmlReader reader)
        {
            List<HoleDesignData> read = new List<HoleDesignData>();
            (reader as XmlExtendedReader).ReadList("HoleTypes", read);
            for (int i = 0; i < read.Count && i < _HoleTypes.Count; i++)
                if (read[i] != null)
                    _HoleTypes[i] = read[i];
        }

        public void WriteXml(XmlWriter writer)
        {
            (writer as XmlExtendedWriter).WriteList("HoleTypes", _HoleTypes);
        }
    }
}
