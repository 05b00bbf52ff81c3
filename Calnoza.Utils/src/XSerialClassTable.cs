/*
 * Keeps a two-way registry between serializable classes and the XML element names that stand for
 * them, so one side can look up the element name for a class and the other can find the assembly
 * and class to create from an element name.
 */
using System;
using System.Collections.Generic;

namespace Calnoza.Utils.IO {
    public class XSerialClassTable {
        public class ClassTableEntry {
            public string AssemblyName { get; set; }
            public string ClassFullName { get; set; }
            public string XmlRootName { get; set; }

            public ClassTableEntry (string assemblyName, string classFullName, string xmlRootname) {
                AssemblyName = assemblyName;
                ClassFullName = classFullName;
                XmlRootName = xmlRootname;
            }
        }

        /// <summary>
        /// Keyed by full class name, with the element name index below sharing the same entries.
        /// </summary>
        private Dictionary<string, ClassTableEntry> _ClassTable = new Dictionary<string, ClassTableEntry> ();
        private Dictionary<string, ClassTableEntry> _XmlRootTable = new Dictionary<string, ClassTableEntry> ();

        /// <summary>
        /// A class already registered is ignored, even with another element name; a new class whose
        /// element name is taken throws ArgumentException, since each element name must lead to one
        /// class.
        /// </summary>
        public void Add (string assemblyName, string classFullName, string xmlRootName) {
            ClassTableEntry Entry = new ClassTableEntry (assemblyName, classFullName, xmlRootName);
            // Do not add it twice
            if (_ClassTable.ContainsKey (classFullName))
                return;
            _ClassTable.Add (classFullName, Entry);
            if (_XmlRootTable.ContainsKey (xmlRootName))
                throw new ArgumentException (string.Format ("Attempt to register duplicate XSerialize classes with same Xml local names {0}", xmlRootName));
            _XmlRootTable.Add (xmlRootName, Entry);
        }

        public string GetXmlRootName (string aClassName) {
            if (_ClassTable.TryGetValue (aClassName, out ClassTableEntry Entry))
                return Entry.XmlRootName;
            return null;
        }

        /// <summary>
        /// Returns null for an unknown element name, which callers must turn into their own error.
        /// </summary>
        public ClassTableEntry GetClassInfo (string aXmlRootName) {
            if (_XmlRootTable.TryGetValue (aXmlRootName, out ClassTableEntry Entry))
                return Entry;
            return null;
        }
    }
}
