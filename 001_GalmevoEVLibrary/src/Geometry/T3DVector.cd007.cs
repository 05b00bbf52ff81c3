using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;
using Calnoza.Utils.IO;

namespace Galmevo.EVLibrary
{
	/// <summary>
	/// A vector is written with the entities that hold it (a hole's collar, design collar, ...)
	/// as its three coordinates.
	/// </summary>
	[XSerializable]
	public partial class T3DVector : IXmlSerializable
	{
		public XmlSchema GetSchema()
		{
			return null;
		}

		public void ReadXml(XmlReader reader)
		{
			XmlExtendedReader r = (XmlExtendedReader)reader;
			_X = r.ReadDouble("X", 0);
			_Y = r.ReadDouble("Y", 0);
			_Z = r.ReadDouble("Z", 0);
		}

		public void WriteXml(XmlWriter writer)
		{
			XmlExtendedWriter w = (XmlExtendedWriter)writer;
			w.WriteValue("X", _X);
			w.WriteValue("Y", _Y);
			w.WriteValue("Z", _Z);
		}
	}
}
