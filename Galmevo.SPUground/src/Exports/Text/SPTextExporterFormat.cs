using System;
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using Galmevo.SPUground.Exports.Text;

namespace Galmevo.SPUground.Exports.Text
{
    /// <summary>
    /// Stores settings for output.
    /// </summary>
    public class SPTextExporterFormat
    {
        private string _header;
        private SPTextExporterFieldType[] _fields;
        private string _delimiter;
        private SPTextExporterEuroFormat _euroFormat;
        /// <summary>
        /// Each instance holds its own converter. The field is readonly, and the XmlSerializer
        /// cannot see it because it is private, so it is never saved or loaded.
        /// </summary>
        private readonly SPTextExporterFieldConverter _FieldConverter;

        /// <summary>
        /// Copy constructor.
        /// </summary>
        /// <param name="header">File header.</param>
        /// <param name="fields">Collection of field types.</param>
        /// <param name="delimiter">Delimiter used.</param>
        /// <param name="euroFormat">Euro format.</param>
        public SPTextExporterFormat(string header, SPTextExporterFieldType[] fields,
            string delimiter, SPTextExporterEuroFormat euroFormat)
        {
            // The converter is created before any property is assigned, so it exists even though
            // the properties themselves never use it.
            _FieldConverter = new SPTextExporterFieldConverter();
            this.delimiter = delimiter;
            this.header = header;
            EuroFormat = euroFormat;
            // The array is stored by reference, so later changes the caller makes to it show up in
            // this format.
            this.fields = fields;
        }

        /// <summary>
        /// Default constructor.
        /// </summary>
        public SPTextExporterFormat()
        {
            // XmlSerializer needs this public parameterless constructor. Deserialised instances
            // get their converter here, before the public properties are filled from XML.
            _FieldConverter = new SPTextExporterFieldConverter();
        }

        /// <summary>
        /// File header.
        /// </summary>
        public string header
        {
            get => _header;
            set => _header = value;
        }

        /// <summary>
        /// List of fields in the file format.
        /// </summary>
        public SPTextExporterFieldType[] fields
        {
            get => _fields;
            set => _fields = value;
        }

        /// <summary>
        /// Delimiter used.
        /// </summary>
        public string delimiter
        {
            get => _delimiter;
            set => _delimiter = value;
        }

        /// <summary>
        /// Euro format.
        /// </summary>
        public SPTextExporterEuroFormat EuroFormat
        {
            get => _euroFormat;
            set => _euroFormat = value;
        }

        /// <summary>
        /// Loads a file with given stream.
        /// </summary>
        /// <param name="src">Stream storing the file format.</param>
        /// <returns>The format loaded.</returns>
        public static SPTextExporterFormat Load(Stream src)
        {
            var ser = new XmlSerializer(typeof(SPTextExporterFormat));
            // XmlResolver is set to null so the reader does not fetch external entities or DTDs
            // referenced by the loaded file. With Normalization off, whitespace and line breaks
            // inside attribute values are not normalised, so a header or delimiter containing them
            // keeps its original form.
            var rdr = new XmlTextReader(src) { Normalization = false, XmlResolver = null };
            // Deserialize throws InvalidOperationException on malformed XML or on an enum name it
            // does not recognise. A missing fields element leaves fields null.
            var fmt = (SPTextExporterFormat)ser.Deserialize(rdr);
            return fmt;
        }

        /// <summary>
        /// Saves the format into a file with given stream.
        /// </summary>
        /// <param name="target">Target stream.</param>
        public void Save(Stream target)
        {
            var ser = new XmlSerializer(typeof(SPTextExporterFormat));
            // Only the public read/write properties are written: header, fields, delimiter and
            // EuroFormat.
            ser.Serialize(target, this);
        }

        /// <summary>
        /// Returns the field title for given index.
        /// </summary>
        /// <param name="i">Index of filed.</param>
        /// <returns>Field caption displayed.</returns>
        public string DisplayField(int i)
        {
            // This throws if fields is null or i is out of range, since no guard is applied here
            // unlike in FindField. It returns null for a field type the converter does not know.
            return _FieldConverter.Display(_fields[i]);
        }

        /// <summary>
        /// Tries to find a field and returns the position. -1 on not found.
        /// </summary>
        /// <param name="field">Field type to search.</param>
        /// <returns>Index where it was found.</returns>
        public int FindField(SPTextExporterFieldType field)
        {
            // A format whose fields were never set, such as one loaded from XML without a fields
            // element, reports every field as absent instead of throwing.
            if (_fields != null)
                return Array.IndexOf(_fields, field);
            
            return -1;
        }

        /// <summary>
        /// Returns whether the current format has the given field.
        /// </summary>
        /// <param name="displayField">Field type to search.</param>
        /// <returns>true if the format has the field.</returns>
        public bool HasField(SPTextExporterFieldType displayField)
        {
            // When a field appears more than once, only its first position matters here, so
            // duplicates do not change the result.
            return FindField(displayField) != -1;
        }
    }
}
