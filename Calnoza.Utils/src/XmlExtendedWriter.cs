using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace Calnoza.Utils.IO {
    /// <summary>
    /// Writes what XmlExtendedReader reads. A simple value is an element holding the value
    /// (enums as their number); null is an element with xsi:nil. An object is an element named
    /// after its class (its XmlRoot name, or the class name without the generic arity) with an id,
    /// holding what its IXmlSerializable.WriteXml writes; a generic class lists its argument types
    /// in a subtype attribute. An object already written is written again only as an idref to
    /// that id, so shared objects and cycles read back as the same instance.
    /// </summary>
    public class XmlExtendedWriter : XmlTextWriter {
        private readonly Dictionary<object, int> _ObjectIds = new Dictionary<object, int> (new ReferenceComparer ());

        public string XmlRootName { get; set; } = "root";
        public string Description { get; set; } = "";
        /// <summary>
        /// WriteObjectRef writes null for an object that has not been written before.
        /// </summary>
        public bool NullMissingReferences { get; set; }
        /// <summary>
        /// Tells WriteXml methods to leave out bulky data.
        /// </summary>
        public bool ShortFormat { get; set; }

        public XmlExtendedWriter (string filename, Encoding encoding) : base (filename, encoding) => Formatting = Formatting.Indented;

        public XmlExtendedWriter (Stream output, Encoding encoding) : base (output, encoding) => Formatting = Formatting.Indented;

        /// <summary>
        /// Writes the declaration, the description as a comment and opens the root element.
        /// </summary>
        public void BeginDoc () {
            WriteStartDocument ();
            if (!string.IsNullOrEmpty (Description))
                WriteComment (Description);
            WriteStartElement (XmlRootName);
            WriteAttributeString ("xmlns", "xsi", "http://www.w3.org/2000/xmlns/", XmlSchema.InstanceNamespace);
        }

        public void EndDoc () {
            WriteEndElement ();
            WriteEndDocument ();
        }

        /// <summary>
        /// A whole document holding one object, as XmlExtendedReader.ReadRoot reads it.
        /// </summary>
        public void WriteRoot (object obj) {
            BeginDoc ();
            WriteObject (obj);
            EndDoc ();
        }

        public void WriteWrapper (string name) => WriteStartElement (name);

        public void EndWrapper () => WriteEndElement ();

        public void WriteValue (string name, string value) {
            if (value == null)
                WriteNil (name);
            else
                WriteElementString (name, value);
        }

        public void WriteValue (string name, int value) => WriteElementString (name, XmlConvert.ToString (value));
        public void WriteValue (string name, uint value) => WriteElementString (name, XmlConvert.ToString (value));
        public void WriteValue (string name, byte value) => WriteElementString (name, XmlConvert.ToString (value));
        public void WriteValue (string name, double value) => WriteElementString (name, XmlConvert.ToString (value));
        public void WriteValue (string name, bool value) => WriteElementString (name, XmlConvert.ToString (value));
        public void WriteValue (string name, DateTime value) => WriteElementString (name, XmlConvert.ToString (value, XmlDateTimeSerializationMode.RoundtripKind));
        public void WriteValue (string name, Guid value) => WriteElementString (name, XmlConvert.ToString (value));

        /// <summary>
        /// An object, wrapped in the named element as ReadObjectValue reads it, or any other value
        /// (an enum, a nullable value) written in place, enums as their number.
        /// </summary>
        public void WriteValue (string name, object value) {
            if (value == null)
                WriteNil (name);
            else if (!(value is IXmlSerializable))
                WriteSimple (name, value);
            else if (_ObjectIds.TryGetValue (value, out int id)) {
                WriteStartElement (name);
                WriteAttributeString ("idref", XmlConvert.ToString (id));
                WriteEndElement ();
            } else {
                WriteStartElement (name);
                WriteObject (value);
                WriteEndElement ();
            }
        }

        /// <summary>
        /// A reference to an object that is normally written elsewhere in the document. With
        /// NullMissingReferences an object not written yet becomes null; otherwise it is written here.
        /// </summary>
        public void WriteObjectRef (string name, object obj) {
            if (obj == null || (NullMissingReferences && !_ObjectIds.ContainsKey (obj)))
                WriteNil (name);
            else
                WriteValue (name, obj);
        }

        public void WriteList (string name, IEnumerable list) {
            if (list == null) {
                WriteNil (name);
                return;
            }
            WriteStartElement (name);
            foreach (object item in list)
                WriteItem (item);
            WriteEndElement ();
        }

        public void WriteArray (string name, Array array) => WriteList (name, array);

        /// <summary>
        /// Each pair is a KVP element holding Key and Val, as ReadDictionary reads them.
        /// </summary>
        public void WriteDictionary<TKey, TVal> (string name, IDictionary<TKey, TVal> dict) {
            WriteStartElement (name);
            foreach (KeyValuePair<TKey, TVal> pair in dict) {
                WriteStartElement ("KVP");
                WriteEntry ("Key", typeof (TKey), pair.Key);
                WriteEntry ("Val", typeof (TVal), pair.Value);
                WriteEndElement ();
            }
            WriteEndElement ();
        }

        // An entry of declared type object is read by ReadObjectValue, so a simple value is wrapped too
        private void WriteEntry (string name, Type declared, object value) {
            if (declared == typeof (object) && value != null && IsSimple (value)) {
                WriteStartElement (name);
                WriteItem (value);
                WriteEndElement ();
            } else
                WriteValue (name, value);
        }

        /// <summary>
        /// An item of a list: a simple value in an element named after its type (an enum after its
        /// enum type, as ReadArray reads it), null as a nil element, or an object.
        /// </summary>
        private void WriteItem (object item) {
            if (item == null)
                WriteNil ("Object");
            else if (IsSimple (item))
                WriteSimple (item.GetType ().Name, item);
            else
                WriteObject (item);
        }

        private void WriteObject (object obj) {
            Type type = obj.GetType ();
            string element = ElementName (type);
            if (_ObjectIds.TryGetValue (obj, out int id)) {
                WriteStartElement (element);
                WriteAttributeString ("idref", XmlConvert.ToString (id));
                WriteEndElement ();
                return;
            }
            if (!(obj is IXmlSerializable serializable))
                throw new InvldXSerialXmlException (string.Format ("Objects of class {0} cannot be written: it is not IXmlSerializable", type.FullName));
            id = _ObjectIds.Count + 1;
            // Registered before its content is written, so that children referring back to it write an idref
            _ObjectIds.Add (obj, id);
            WriteStartElement (element);
            WriteAttributeString ("id", XmlConvert.ToString (id));
            if (type.IsGenericType)
                WriteAttributeString ("subtype", string.Join (",", type.GetGenericArguments ().Select (SubTypeName)));
            serializable.WriteXml (this);
            WriteEndElement ();
        }

        private void WriteSimple (string name, object value) {
            switch (value) {
            case Enum e: WriteElementString (name, XmlConvert.ToString (Convert.ToInt64 (e))); break;
            case string s: WriteValue (name, s); break;
            case bool b: WriteValue (name, b); break;
            case double d: WriteValue (name, d); break;
            case DateTime t: WriteValue (name, t); break;
            case Guid g: WriteValue (name, g); break;
            case IConvertible c: WriteElementString (name, c.ToString (System.Globalization.CultureInfo.InvariantCulture)); break;
            default: throw new InvldXSerialXmlException (string.Format ("Values of class {0} cannot be written: it is not IXmlSerializable", value.GetType ().FullName));
            }
        }

        // The simple types XmlExtendedReader reads back by their element name
        private static bool IsSimple (object value) =>
            value is Enum || value is string || value is bool || value is int || value is uint || value is short || value is ushort
            || value is double || value is DateTime || value is Guid;

        private void WriteNil (string name) {
            WriteStartElement (name);
            WriteAttributeString ("xsi", "nil", XmlSchema.InstanceNamespace, "true");
            WriteEndElement ();
        }

        private static string ElementName (Type type) {
            if (type.GetCustomAttributes (typeof (XmlRootAttribute), false).FirstOrDefault () is XmlRootAttribute root)
                return root.ElementName;
            int arity = type.Name.IndexOf ('`');
            return arity < 0 ? type.Name : type.Name.Substring (0, arity);
        }

        // Framework types by full name, the program's own by their registered element name
        private static string SubTypeName (Type type) {
            return type.Assembly == typeof (object).Assembly ? type.FullName : ElementName (type);
        }

        private class ReferenceComparer : IEqualityComparer<object> {
            public new bool Equals (object x, object y) => ReferenceEquals (x, y);
            public int GetHashCode (object obj) => RuntimeHelpers.GetHashCode (obj);
        }
    }
}
