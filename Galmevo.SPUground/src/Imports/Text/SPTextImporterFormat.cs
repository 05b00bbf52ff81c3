/*
 * Describes one text import layout: the separators, the header line count, and which field type
 * sits in each column position, stored as XML. FromFile and Load build a format by XML
 * deserialization, which goes through the parameterless constructor, and Save writes it back. The
 * query methods scan Fields by position. Each instance holds a field converter that turns a
 * column's field type into its display title.
 */
using System.Collections.Generic;
using System.IO;
using System.Xml;
using System.Xml.Serialization;

namespace Galmevo.SPUground.Imports.Text
{
    public class SPTextImporterFormat
    {
        /// <summary>
        /// The initializer is what a deserialized instance relies on, since the XmlSerializer goes
        /// through the empty constructor; the other constructor replaces it with a fresh converter.
        /// </summary>
        private SPTextImporterFieldConverter _FieldConverter = new SPTextImporterFieldConverter();
        private string _StreamableExplosivesLookup = string.Empty;

        /// <summary>
        /// These defaults stay in place when the XML leaves the element out: comma delimiter, no
        /// grouping character and a dot as the decimal mark.
        /// </summary>
        public string Delimiter { get; set; } = ",";

        public string GroupingChar { get; set; } = "";

        public string DecimalPlace { get; set; } = ".";

        public SPTextImporterFormat(SPTextImporter.ImportType type, string delimiter, string decimalPlace, string groupingChar, int headerLines, SPTextImporterFieldType[] fields)
        {
            this._FieldConverter = new SPTextImporterFieldConverter();
            this.ImportType = type;
            this.Delimiter = delimiter;
            this.GroupingChar = groupingChar;
            this.DecimalPlace = decimalPlace;
            this.HeaderLines = headerLines;
            this.Fields = fields;
        }

        public SPTextImporterFormat()
        {

        }

        public static SPTextImporterFormat FromFile(string filename)
        {
            SPTextImporterFormat fmt = null;
            using (FileStream fs = File.OpenRead(filename))
            {
                fmt = SPTextImporterFormat.Load(fs);
                fs.Close();
            }
            return fmt;
        }

        /// <summary>
        /// The resolver is set to null so the reader fetches no external entities or DTDs, and
        /// Normalization is off so attribute values are taken as written. The stream is left open;
        /// FromFile closes its own.
        /// </summary>
        public static SPTextImporterFormat Load(Stream src)
        {
            XmlSerializer ser = new XmlSerializer(typeof(SPTextImporterFormat));
            XmlTextReader rdr = new XmlTextReader(src);
            rdr.Normalization = false;
            rdr.XmlResolver = null;
            return (SPTextImporterFormat)ser.Deserialize(rdr);
        }

        public SPTextImporter.ImportType ImportType { get; set; }
        public int HeaderLines { get; set; }
        public SPTextImporterFieldType[] Fields { get; set; }

        public string StreamableExplosivesLookup
        {
            get { return this._StreamableExplosivesLookup; }
            set { this._StreamableExplosivesLookup = value; }
        }

        /// <summary>
        /// Throws when Fields is null, whereas FindField returns -1 in that case.
        /// </summary>
        public int FieldCount { get { return this.Fields.Length; } }

        public void Save(Stream target)
        {
            XmlSerializer ser = new XmlSerializer(typeof(SPTextImporterFormat));
            ser.Serialize(target, this);
        }

        /// <summary>
        /// Returns the first matching column, so when a field is listed twice its later column is
        /// never found.
        /// </summary>
        public int FindField(SPTextImporterFieldType field)
        {
            if (this.Fields == null)
                return -1;

            for (int i = 0; i < this.Fields.Length; i++)
                if (this.Fields[i] == field)
                    return i;

            return -1;
        }

        /// <summary>
        /// True when the field is present and every column after it is None. Example: with Fields
        /// {X, Y, Z, None}, LastDefined(Z) finds position 2, sees only None at 3 and returns true;
        /// LastDefined(Y) meets Z and returns false.
        /// </summary>
        public bool LastDefined(SPTextImporterFieldType field)
        {
            int pos = this.FindField(field);
            if (pos < 0)
                return false;
            if (pos == this.FieldCount - 1)
                return true;
            if (pos < this.FieldCount - 1)
            {
                for (int i = pos + 1; i < this.FieldCount; i++)
                    if (this.Fields[i] != SPTextImporterFieldType.None)
                        return false;
                return true;
            }
            return false;
        }

        public bool HasField(SPTextImporterFieldType field)
        {
            return this.FindField(field) != -1;
        }

        public bool HasAllFields(IEnumerable<SPTextImporterFieldType> fields)
        {
            foreach (SPTextImporterFieldType field in fields)
                if (this.FindField(field) == -1)
                    return false;
            return true;
        }

        public bool HasAnyField(IEnumerable<SPTextImporterFieldType> fields)
        {
            foreach (SPTextImporterFieldType field in fields)
                if (this.FindField(field) != -1)
                    return true;
            return false;
        }

        /// <summary>
        /// pos must be a valid column index; an out-of-range value throws from the array access.
        /// </summary>
        public string DisplayField(int pos)
        {
            return this._FieldConverter.Display(this.Fields[pos]);
        }

        /// <summary>
        /// Compares columns in order, then the import type, separators and header count.
        /// StreamableExplosivesLookup is not part of the comparison, and a null Fields on either
        /// side throws.
        /// </summary>
        public override bool Equals(object obj)
        {
            SPTextImporterFormat format = obj as SPTextImporterFormat;
            if (format == null) return false;
            if (this.Fields.Length != format.Fields.Length)
                return false;
            for (int i = 0; i < this.Fields.Length; i++)
                if (this.Fields[i] != format.Fields[i])
                    return false;
            return (this.ImportType == format.ImportType &&
                this.GroupingChar == format.GroupingChar &&
                this.Delimiter == format.Delimiter &&
                this.DecimalPlace == format.DecimalPlace &&
                this.HeaderLines == format.HeaderLines);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
