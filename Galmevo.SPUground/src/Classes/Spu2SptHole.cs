/*
 * A serializable snapshot of one blast hole: its full ID, collar and toe coordinates, diameter,
 * type and first firing time. FromSpugHole copies these from a hole for export. ReadXml and
 * WriteXml move the same six values through the extended XML reader and writer, using the same
 * element names in the same order.
 */
using System;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;
using Calnoza.Utils.IO;
using Galmevo.EVLibrary;
using Galmevo.SPUground.Entities;

namespace Galmevo.SPUground.Classes
{
    [XSerializable()]
    public class Spu2SptHole : IXmlSerializable
    {
        //---[ PROPERTIES ]-----------------------------------------------------
        public String HoleID { get; set; }
        public T3DVector Coords { get; set; }
        public T3DVector ToePt { get; set; }
        public Double Diameter { get; set; }
        public Int32 HoleType { get; set; }
        public Double DelayTime { get; set; }
        //---[ CONSTRUCTORS ]---------------------------------------------------

        public static Spu2SptHole FromSpugHole(SPUGHole hole)
        {
            // HoleID receives the hole's full ID, which ProcessImport later splits into ring and
            // hole parts. DelayTime receives the hole's first firing time.
            return new Spu2SptHole()
            {
                HoleID = hole.FullHoleID,
                Coords = hole.Coords,
                ToePt = hole.ToePt,
                Diameter = hole.Diameter,
                HoleType = hole.HoleType,
                DelayTime = hole.FirstFiringTime,
            };
        }

        public XmlSchema GetSchema()
        {
            return null;
        }

        public void ReadXml(XmlReader reader)
        {
            // The cast throws for any reader that is not an XmlExtendedReader, so this type only
            // round-trips through the extended reader and writer.
            XmlExtendedReader r = (XmlExtendedReader)reader;
            HoleID = r.ReadString("HoleID");
            Coords = (T3DVector)r.ReadObjectValue("Coords");
            ToePt = (T3DVector)r.ReadObjectValue("ToePt");
            // The current property value is passed as the default argument to these numeric reads;
            // on a freshly constructed instance that value is 0.
            Diameter = r.ReadDouble("Diameter", Diameter);
            HoleType = r.ReadInt("HoleType", HoleType);
            DelayTime = r.ReadDouble("DelayTime", DelayTime);
        }

        public void WriteXml(XmlWriter writer)
        {
            XmlExtendedWriter w = (XmlExtendedWriter)writer;
            w.WriteValue("HoleID", HoleID);
            w.WriteValue("Coords", Coords);
            w.WriteValue("ToePt", ToePt);
            w.WriteValue("Diameter", Diameter);
            w.WriteValue("HoleType", HoleType);
            w.WriteValue("DelayTime", DelayTime);
        }
    }
}
