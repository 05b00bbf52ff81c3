/*
 * One vibration measurement at a location: PPV, airblast, distance and a no-trigger flag. Values
 * are stored in internal units, and the public properties convert them on the way in and out
 * through UnitsMgr. The constructor, the XML methods and Clone move the stored values unchanged,
 * so a saved file does not depend on the current display units.
 */
using System;
using System.Xml;
using System.Xml.Serialization;
using System.Xml.Schema;
using Calnoza.Utils.IO;

using QuateLio;

namespace Galmevo.SPUground.Classes
{
    [Calnoza.Utils.IO.XSerializable]
    public class OutcomesVibrationRecord : IXmlSerializable, ICloneable
    {
        public string Location { get; set; }
        /// <summary>
        /// Wrapper for _PPV allowing for conversions
        /// </summary>
        public double PPV
        {
            // The getter converts the stored value with the Kinematic unit type, and the setter
            // converts incoming values back to the stored form.
            get { return UnitsMgr.Convert(_PPV, UnitType.Kinematic); }
            set { _PPV = UnitsMgr.ConvertExternal(value, UnitType.Kinematic); }
        }
        /// <summary>
        /// Wrapper for _Airblast allowing for conversions
        /// </summary>
        public double Airblast
        {
            get { return UnitsMgr.Convert(_Airblast, UnitType.PressureDecibel); }
            set { _Airblast = UnitsMgr.ConvertExternal(value, UnitType.PressureDecibel); }
        }
        /// <summary>
        /// Wrapper for _Distance allowing for conversions
        /// </summary>
        public double Distance
        {
            get { return UnitsMgr.Convert(_Distance, UnitType.Default); }
            set { _Distance = UnitsMgr.ConvertExternal(value, UnitType.Default); }
        }
        public bool NoTrigger { get; set; }

        double _PPV;
        double _Airblast;
        double _Distance;
        
        #region Constructors
        public OutcomesVibrationRecord()
        {
        }
        
        /// <summary>
        /// Takes values already in internal units and stores them as given; going through the
        /// properties instead would convert them.
        /// </summary>
        public OutcomesVibrationRecord(string location, double ppv, double airblast, double distance, bool noTrigger)
        {
            Location = location;
            _PPV = ppv;
            _Airblast = airblast;
            _Distance = distance;
            NoTrigger = noTrigger;
        }
        #endregion
        
        #region IXmlSerializable Methods

        public XmlSchema GetSchema()
        {
            return null;
        }

        public void ReadXml(XmlReader reader)
        {
            XmlExtendedReader eReader = reader as XmlExtendedReader;
            // Each read falls back to the current value, so an element missing from the file
            // leaves that field as it was.
            Location = eReader.ReadString("Location", Location);
            _PPV = eReader.ReadDouble("PPV", _PPV);
            _Airblast = eReader.ReadDouble("Airblast", _Airblast);
            _Distance = eReader.ReadDouble("Distance", _Distance);
            NoTrigger = eReader.ReadBool("NoTrigger", NoTrigger);
        }

        public void WriteXml(XmlWriter writer)
        {
            XmlExtendedWriter eWriter = writer as XmlExtendedWriter;
            eWriter.WriteValue("Location", Location);
            eWriter.WriteValue("PPV", _PPV);
            eWriter.WriteValue("Airblast", _Airblast);
            eWriter.WriteValue("Distance", _Distance);
            eWriter.WriteValue("NoTrigger", NoTrigger);
        }
        #endregion
        public object Clone()
        {
            // Passes the raw fields, which the constructor stores unconverted, so the copy matches
            // exactly instead of being converted twice.
            return new OutcomesVibrationRecord(Location, _PPV, _Airblast, _Distance, NoTrigger);
        }
    }
}
