/*
 * Reads objects back from XML through an XmlTextReader subclass, choosing each value's type from
 * its element name. Before reading, the whole document is scanned once to note each element's
 * siblings, so a search can give up without moving the reader. A class table filled from loaded
 * assemblies maps element names to types. ReadRoot positions the reader inside the document
 * element, then ReadObject creates each object and hands the reader to its
 * IXmlSerializable.ReadXml, which calls back into the typed Read methods for its fields. Instances
 * are remembered by their id attribute so later idref elements resolve to the same object.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Xml;

namespace Calnoza.Utils.IO {
    /// <summary>
    /// The typed read methods search forward only among the siblings of the current position,
    /// consume the element they find and leave the reader just past it.
    /// </summary>
    public class XmlExtendedReader : XmlTextReader {
        /// <summary>
        /// Objects already read, keyed by their id attribute and shared across the whole document;
        /// an idref naming an id not yet read makes the dictionary lookup throw
        /// KeyNotFoundException.
        /// </summary>
        private Dictionary<string, object> _ObjectInstances = new Dictionary<string, object> ();
        /// <summary>
        /// Name the document element must have for BeginDoc to succeed; set XmlRootName before
        /// reading when the document uses another name.
        /// </summary>
        private string _XmlRootName = "root";
        /// <summary>
        /// Cleared by most read methods before their search and set once the element is found, so a
        /// caller can tell a default returned for a missing element from a value actually stored.
        /// </summary>
        private bool _Found;
        /// <summary>
        /// Text of the last comment met before the first element, quoted in the message when the
        /// document element is missing.
        /// </summary>
        private string _Description;
        /// <summary>
        /// One entry per ReadWrapper call, popped by EndWrapper or SkipWrapper.
        /// </summary>
        private Stack<string> _WrapStack = new Stack<string> ();
        // For each element, keyed by where its start tag stands, the names of its parent's
        // children and its place among them, so a search knows beforehand whether the element it
        // looks for follows
        private Dictionary<long, KeyValuePair<List<string>, int>> _Siblings = new Dictionary<long, KeyValuePair<List<string>, int>> ();

        /// <summary>
        /// Filled by AddDefaultClasses or AddAssemblyClasses, which must run before any object
        /// element is created, or CreateObject finds no class.
        /// </summary>
        private XSerialClassTable _ClassTable;
        /// <summary>
        /// Filter applied by the parameterless AddDefaultClasses; null lets every loaded assembly
        /// through.
        /// </summary>
        private OnCheckAssemblyDelegate _CheckAssemblyForLoad;

        public string XmlRootName { get => _XmlRootName; set => _XmlRootName = value; }
        public bool Found => _Found;
        public string Description => _Description;

        public XSerialClassTable ClassTable { get => _ClassTable; set => _ClassTable = value; }
        public OnCheckAssemblyDelegate DoCheckAssemblyLoad { get => _CheckAssemblyForLoad; set => _CheckAssemblyForLoad = value; }

        /// <summary>
        /// The file is opened a second time by a separate reader that only builds the sibling
        /// lists, so this reader's own position stays at the start.
        /// </summary>
        public XmlExtendedReader (string filename) : base (filename) {
            _ClassTable = new XSerialClassTable ();
            using (XmlTextReader r = new XmlTextReader (filename))
                ListSiblings (r);
        }

        /// <summary>
        /// A stream can be read only once, so it is first copied into memory; the copy then serves
        /// both this reader and the sibling scan.
        /// </summary>
        public XmlExtendedReader (Stream input) : this (Copy (input)) {
        }

        /// <summary>
        /// The scan reads a second, read-only stream over the same buffer, bounded by the copied
        /// length rather than the buffer's capacity, so the base reader's stream position is
        /// untouched.
        /// </summary>
        private XmlExtendedReader (MemoryStream input) : base (input) {
            _ClassTable = new XSerialClassTable ();
            using (XmlTextReader r = new XmlTextReader (new MemoryStream (input.GetBuffer (), 0, (int)input.Length, false)))
                ListSiblings (r);
        }

        /// <summary>
        /// Position is reset to 0 so the base reader starts at the first byte of the copy.
        /// </summary>
        private static MemoryStream Copy (Stream input) {
            MemoryStream copy = new MemoryStream ();
            input.CopyTo (copy);
            copy.Position = 0;
            return copy;
        }

        private static long Key (IXmlLineInfo at) => ((long)at.LineNumber << 32) | (uint)at.LinePosition;

        // A document that does not parse is listed as far as it goes; the reading reports it
        private void ListSiblings (XmlTextReader r) {
            // Each stack entry holds the child names of one open element; the bottom list collects
            // the top-level elements.
            Stack<List<string>> open = new Stack<List<string>> ();
            open.Push (new List<string> ());
            try {
                while (r.Read ())
                    if (r.NodeType == XmlNodeType.Element) {
                        // Records the shared list and the element's index before adding its own
                        // name, so the index is its place among siblings; for <a><b/><c/></a>, c
                        // maps to index 1 of the list that ends as [b, c].
                        _Siblings[Key (r)] = new KeyValuePair<List<string>, int> (open.Peek (), open.Peek ().Count);
                        open.Peek ().Add (r.LocalName);
                        // Empty elements produce no EndElement node, so a child list is pushed
                        // only for elements that will be closed.
                        if (!r.IsEmptyElement)
                            open.Push (new List<string> ());
                    } else if (r.NodeType == XmlNodeType.EndElement)
                        open.Pop ();
            } catch (XmlException) {
            }
        }

        /// <summary>
        /// ReadRoot calls this first; it leaves the reader on the first content node inside the
        /// document element.
        /// </summary>
        public void BeginDoc () {

            _Description = "";

            Read ();

            // Steps past the declaration and other prologue nodes to the first element, keeping
            // the latest comment as the description.
            while (NodeType != XmlNodeType.Element) {
                Read ();
                if (NodeType == XmlNodeType.Comment)
                    _Description = Value;
            }

            // The search runs at the depth of the first element, so the document element itself
            // must carry the expected name; otherwise DocRootNotFoundException is thrown.
            if (!FindNextElement (_XmlRootName))
                throw new DocRootNotFoundException (string.Format ("Specified document root node ({0}) not found. File description {1}", _XmlRootName, _Description));

            // Steps into the document element, so the following read sees its first child rather
            // than the document element itself.
            Read ();
            MoveToContent ();

            _Found = true;
        }

        /// <summary>
        /// Registers marked types from the assemblies already loaded into the current AppDomain;
        /// assemblies loaded later are not seen unless this is called again.
        /// </summary>
        public void AddDefaultClasses () {
            LogFile.Add (LogLevel.Debug, "AddDefaultClasses");
            foreach (Assembly A in AppDomain.CurrentDomain.GetAssemblies ())
                if ((_CheckAssemblyForLoad == null) || _CheckAssemblyForLoad (A))
                    AddAssemblyClasses (A);
        }

        /// <summary>
        /// The filter stays stored, so later parameterless calls apply it too.
        /// </summary>
        public void AddDefaultClasses (OnCheckAssemblyDelegate CheckAssembly) {
            _CheckAssemblyForLoad = CheckAssembly;
            AddDefaultClasses ();
        }


        /// <summary>
        /// matchingNames is a comma-separated list of prefixes tested against each assembly's full
        /// name; "Calnoza,Demo" selects any assembly whose name starts with either. Prefixes are
        /// not trimmed, so a space after a comma becomes part of the next prefix.
        /// </summary>
        public void AddDefaultClasses (string matchingNames) {
            LogFile.Add (LogLevel.Debug, "AddDefaultClasses");
            string[] NameSections = matchingNames.Split (',');
            foreach (Assembly A in AppDomain.CurrentDomain.GetAssemblies ())
                foreach (string Name in NameSections)
                    if (A.FullName.StartsWith (Name)) {
                        AddAssemblyClasses (A);
                        // Stops at the first matching prefix so an assembly is registered once per
                        // call.
                        break;
                    }
        }

        public void AddDefaultClasses (Assembly asm) {
            AddAssemblyClasses (asm);
        }

        // Adds specific assemblies
        public void AddAssemblyClasses (Assembly asm) {
            LogFile.Add (LogLevel.Debug, asm.FullName);
            // Assembly.GetTypes throws ReflectionTypeLoadException when some of the assembly's
            // types cannot be loaded, which ends this registration.
            foreach (Type T in asm.GetTypes ()) {
                if (T.GetCustomAttributes (typeof (XSerializableAttribute), true).Length > 0) {
                    // The element name defaults to the type's simple name, which for a generic
                    // definition carries the backtick and parameter count, such as List`1;
                    // CreateObject looks generic types up in that form.
                    string RootName = T.Name;

                    // An XmlRootAttribute declared on the type itself replaces that name.
                    object[] XmlRootAttribs = T.GetCustomAttributes (typeof (System.Xml.Serialization.XmlRootAttribute), false);
                    if (XmlRootAttribs.Length > 0) {
                        System.Xml.Serialization.XmlRootAttribute Root = XmlRootAttribs[0] as System.Xml.Serialization.XmlRootAttribute;
                        RootName = Root.ElementName;
                    }
                    // Two classes with the same element name make the table throw
                    // ArgumentException; a class already present is skipped.
                    _ClassTable.Add (asm.FullName, T.FullName, RootName);
                }
            }
        }


        public void EndDoc () {

        }

        public void ReadList (string aname, IList aList) {
            ReadList (aname, aList, null);
        }

        // If items read implement IParentLinked and Owner is not null, then owner is set to Owner
        public void ReadList (string aname, IList aList, object owner) {
            _Found = false;
            if (!FindNextElement (aname))
                return;
            _Found = true;
            // The list is cleared only when the element exists, so a missing element leaves its
            // previous contents.
            aList.Clear ();

            // A nil element leaves the list empty.
            if (IsNull ())
                return;

            if (!IsEmptyElement) {
                Read ();
                MoveToContent ();

                // Each child's own name selects its type in ReadObject, which consumes the child,
                // so the loop ends on this list's closing tag.
                while ((NodeType != XmlNodeType.EndElement) || (LocalName != aname)) {
                    object Obj = ReadObject (LocalName, null);
                    aList.Add (Obj);

                    if ((Obj is IParentLinked) && (owner != null))
                        (Obj as IParentLinked).Owner = owner;
                }
            }
            // Moves past the closing tag, or past the element itself when it was empty.
            Read ();
            MoveToContent ();
        }

        /// <summary>
        /// Array counterpart of ReadList: a nil element sets the array to null, while an empty
        /// element leaves the passed array as it was.
        /// </summary>
        public void ReadArray<T> (string aname, ref T[] aList) {
            _Found = false;
            if (!FindNextElement (aname))
                return;
            _Found = true;
            if (IsNull ()) {
                aList = null;
                return;
            }

            List<T> Items = new List<T> ();

            if (!IsEmptyElement) {
                Read ();
                MoveToContent ();

                while ((NodeType != XmlNodeType.EndElement) || (LocalName != aname)) {
                    object Obj;
                    // Enum and ushort items are stored as integers under elements named after the
                    // type, such as UInt16; Convert.ToUInt16 throws OverflowException outside 0 to
                    // 65535.
                    if (typeof (T).IsEnum) {
                        int x = ReadInt (typeof (T).Name);
                        Obj = Enum.ToObject (typeof (T), x);
                    } else if (typeof (T) == typeof (ushort)) {
                        int x = ReadInt (typeof (T).Name);
                        Obj = Convert.ToUInt16 (x);
                    } else
                        Obj = ReadObject (LocalName, null);
                    Items.Add ((T)Obj);
                    // Skips whitespace between items so the loop condition sees the next element
                    // or the closing tag.
                    MoveToContent ();
                }
                aList = new T[Items.Count];
                int cnt = 0;
                foreach (T Item in Items) {
                    aList[cnt] = Item;
                    cnt++;
                }
            }
            Read ();
            MoveToContent ();
        }

        /// <summary>
        /// The first two children named Int32 give the upper bounds of the two dimensions; every
        /// later child is an item, filled row by row.
        /// </summary>
        public void ReadArray2<T> (string aname, ref T[,] aList) {
            _Found = false;
            if (!FindNextElement (aname))
                return;
            _Found = true;

            List<T> Items = new List<T> ();

            if (!IsEmptyElement) {
                Read ();
                MoveToContent ();
                int[] dim = new int[2];
                int ndim = 0;

                while ((NodeType != XmlNodeType.EndElement) || (LocalName != aname)) {
                    string et = LocalName;

                    object Obj = ReadObject (LocalName, null);
                    // Once both bounds are read, Int32 children count as items, so an int array
                    // still works; a bound that never appears stays 0.
                    if ((et == "Int32") && (ndim < 2)) {
                        dim[ndim] = (int)Obj;
                        ndim++;
                    }
                    else
                        Items.Add ((T)Obj);
                }

                // Bounds are inclusive, hence the +1; bounds 1 and 2 give a 2 by 3 array whose
                // items fill [0,0], [0,1], [0,2], then [1,0].
                aList = new T[dim[0] + 1, dim[1] + 1];
                int x = 0;
                int y = 0;
                foreach (T Item in Items) {
                    aList[y, x] = Item;
                    x++;
                    // Wraps to the next row once the column index passes the second bound; more
                    // items than the array holds make the indexer throw IndexOutOfRangeException.
                    if (x > dim[1]) {
                        y++;
                        x = 0;
                    }
                }
            }
            Read ();
            MoveToContent ();
        }

        /// <summary>
        /// Expects
        /// &lt;aname&gt;&lt;KVP&gt;&lt;Key&gt;…&lt;/Key&gt;&lt;Val&gt;…&lt;/Val&gt;&lt;/KVP&gt;…&lt;/aname&gt;;
        /// Key and Val are read by their declared type, or as a wrapped typed element when that
        /// type is object.
        /// </summary>
        public void ReadDictionary<TKey, TVal> (string aname, Dictionary<TKey, TVal> aDict) {
            _Found = false;
            if (!FindNextElement (aname))
                return;
            _Found = true;
            aDict.Clear ();

            if (!IsEmptyElement) {
                // The inner loop reads every KVP child; when FindNextElement then meets this
                // element's closing tag it returns false, and that tag also ends the outer loop.
                int StartDepth = Depth;
                while ((NodeType != XmlNodeType.EndElement) || (LocalName != aname) || (Depth < StartDepth)) {
                    Read ();
                    MoveToContent ();

                    while (FindNextElement ("KVP")) {
                        Read ();
                        MoveToContent ();
                        object key;
                        // Key must precede Val, since each search only moves forward.
                        if (typeof (TKey) == typeof (object))
                            key = ReadObjectValue ("Key");
                        else
                            key = GetValue<TKey> ("Key");
                        object val;
                        if (typeof (TVal) == typeof (object))
                            val = ReadObjectValue ("Val");
                        else
                            val = GetValue<TVal> ("Val");
                        // Dictionary.Add throws ArgumentException on a repeated key.
                        aDict.Add ((TKey)key, (TVal)val);

                        // Skips anything left inside the pair before stepping past its closing
                        // tag.
                        FindEndElement ("KVP");
                        Read ();
                        MoveToContent ();
                    }
                }
            }

            Read ();
            MoveToContent ();
        }

        /// <summary>
        /// Reads a wrapper element named aname holding one typed element, as in
        /// &lt;Owner&gt;&lt;Person id="1"&gt;…&lt;/Person&gt;&lt;/Owner&gt;; an idref or xsi:nil on
        /// the wrapper stands in for the inner element. Returns false only when the wrapper is
        /// absent.
        /// </summary>
        public bool ReadObjectValue (string aname, ref object value) {
            _Found = false;
            if (!FindNextElement (aname))
                return false;

            if (IsNull ()) {
                value = null;
                return true;
            }

            string idref = GetAttribute ("idref");
            if (idref != null) {
                Read ();
                MoveToContent ();
                value = _ObjectInstances[idref];
                return true;
            }

            Read ();
            MoveToContent ();

            // Only an element carrying id or idref, or named after one of these simple types, may
            // sit inside a wrapper; any other throws InvldXSerialXmlException.
            if (!IsClass () && LocalName != typeof (bool).Name && LocalName != typeof (int).Name && LocalName != typeof (double).Name && LocalName != typeof (DateTime).Name && LocalName != typeof (Guid).Name && LocalName != typeof (String).Name)
                throw new InvldXSerialXmlException (string.Format ("Xml element does not represent a class. Element name {0} at line {1}:{2}", LocalName, LineNumber, LinePosition));

            // ReadObject consumes the inner element; the Read below then steps over the wrapper's
            // closing tag.
            value = ReadObject (LocalName, null);

            Read ();
            MoveToContent ();
            return true;
        }

        /// <summary>
        /// Same wrapper format, returning the value; a missing wrapper and xsi:nil both give null,
        /// which Found tells apart.
        /// </summary>
        public object ReadObjectValue (string aname) {
            _Found = false;
            if (!FindNextElement (aname))
                return null;

            _Found = true;

            // A nil wrapper is stepped over, so the next read starts after it.
            if (IsNull ()) {
                Read ();
                MoveToContent ();
                return null;
            }

            object value = null;
            string idref = GetAttribute ("idref");

            if (idref != null) {
                Read ();
                MoveToContent ();
                return _ObjectInstances[idref];
            }

            Read ();
            MoveToContent ();

            // Same check as the overload above.
            if (!IsClass () && LocalName != typeof (bool).Name && LocalName != typeof (int).Name && LocalName != typeof (double).Name && LocalName != typeof (DateTime).Name && LocalName != typeof (Guid).Name && LocalName != typeof (String).Name)
                throw new InvldXSerialXmlException (string.Format ("Xml element does not represent a class. Element name {0} at line {1}:{2}", LocalName, LineNumber, LinePosition));

            value = ReadObject (LocalName, null);

            Read ();
            MoveToContent ();
            return value;
        }

        /// <summary>
        /// Consumes the whole element, children included, without reading it; returns false when
        /// absent.
        /// </summary>
        public bool SkipValue (string aname) {
            _Found = false;
            if (!FindNextElement (aname))
                return false;
            _Found = true;
            FindEndElement (aname);

            Read ();
            MoveToContent ();

            return true;
        }

        /// <summary>
        /// The simple readers share one shape: a missing element returns the default without
        /// moving, an element carrying id or idref throws, and otherwise the text is parsed and the
        /// reader moves past the element.
        /// </summary>
        public int ReadInt (string aname) {
            _Found = false;
            if (!FindNextElement (aname))
                return 0;

            _Found = true;

            if (IsClass ())
                throw new InvldXSerialXmlException (string.Format ("Xml element is not a simple value. Element name {0} at line {1}:{2}", LocalName, LineNumber, LinePosition));

            // ReadElementContentAsInt throws when the text is not a valid integer.
            return ReadElementContentAsInt ();
        }

        public int ReadInt (string aname, int defInt) {
            _Found = false;
            if (!FindNextElement (aname))
                return defInt;

            _Found = true;

            if (IsClass ())
                throw new InvldXSerialXmlException (string.Format ("Xml element is not a simple value. Element name {0} at line {1}:{2}", LocalName, LineNumber, LinePosition));

            return ReadElementContentAsInt ();
        }

        /// <summary>
        /// Convert.ToByte throws OverflowException for values outside 0 to 255.
        /// </summary>
        public byte ReadByte (string aname) {
            _Found = false;
            if (!FindNextElement (aname))
                return 0;

            _Found = true;

            if (IsClass ())
                throw new InvldXSerialXmlException (string.Format ("Xml element is not a simple value. Element name {0} at line {1}:{2}", LocalName, LineNumber, LinePosition));

            return Convert.ToByte (ReadElementContentAsInt ());
        }

        public byte ReadByte (string aname, byte defInt) {
            _Found = false;
            if (!FindNextElement (aname))
                return defInt;

            _Found = true;

            if (IsClass ())
                throw new InvldXSerialXmlException (string.Format ("Xml element is not a simple value. Element name {0} at line {1}:{2}", LocalName, LineNumber, LinePosition));

            return Convert.ToByte (ReadElementContentAsInt ());
        }
        /// <summary>
        /// Read as a long so values above Int32.MaxValue parse; Convert.ToUInt32 then throws
        /// OverflowException for negatives or values above UInt32.MaxValue.
        /// </summary>
        public uint ReadUInt32 (string aname) {
            _Found = false;
            if (!FindNextElement (aname))
                return 0;

            _Found = true;

            if (IsClass ())
                throw new InvldXSerialXmlException (string.Format ("Xml element is not a simple value. Element name {0} at line {1}:{2}", LocalName, LineNumber, LinePosition));

            return Convert.ToUInt32 (ReadElementContentAsLong ());
        }

        /// <summary>
        /// The nullable readers return null both for a missing element and for xsi:nil; Found
        /// separates the two.
        /// </summary>
        public int? ReadNullableInt (string aname) {
            _Found = false;
            if (!FindNextElement (aname))
                return null;
            _Found = true;

            if (IsNull ())
                return null;

            // ReadInt repeats the search, which succeeds at once because the reader already stands
            // on the element and the sibling check starts at its own index.
            return ReadInt (aname);
        }

        public double ReadDouble (string aname) {
            _Found = false;
            if (!FindNextElement (aname))
                return 0;

            _Found = true;

            if (IsClass ())
                throw new InvldXSerialXmlException (string.Format ("Xml element is not a simple value. Element name {0} at line {1}:{2}", LocalName, LineNumber, LinePosition));

            return ReadElementContentAsDouble ();
        }

        public double ReadDouble (string aname, double defDouble) {
            _Found = false;
            if (!FindNextElement (aname))
                return defDouble;

            _Found = true;

            if (IsClass ())
                throw new InvldXSerialXmlException (string.Format ("Xml element is not a simple value. Element name {0} at line {1}:{2}", LocalName, LineNumber, LinePosition));

            return ReadElementContentAsDouble ();
        }

        public double? ReadNullableDouble (string aname) {
            _Found = false;
            if (!FindNextElement (aname))
                return null;
            _Found = true;

            if (IsNull ())
                return null;

            return ReadDouble (aname);
        }

        /// <summary>
        /// Parses xs:boolean text, so true, false, 1 and 0 are accepted.
        /// </summary>
        public bool ReadBool (string aname) {
            _Found = false;
            if (!FindNextElement (aname))
                return false;

            _Found = true;

            if (IsClass ())
                throw new InvldXSerialXmlException (string.Format ("Xml element is not a simple value. Element name {0} at line {1}:{2}", LocalName, LineNumber, LinePosition));

            return ReadElementContentAsBoolean ();
        }

        public bool ReadBool (string aname, bool defBool) {
            _Found = false;
            if (!FindNextElement (aname))
                return defBool;

            _Found = true;

            if (IsClass ())
                throw new InvldXSerialXmlException (string.Format ("Xml element is not a simple value. Element name {0} at line {1}:{2}", LocalName, LineNumber, LinePosition));

            return ReadElementContentAsBoolean ();
        }

        public bool? ReadNullableBool (string aname) {
            _Found = false;
            if (!FindNextElement (aname))
                return null;
            _Found = true;

            if (IsNull ())
                return null;

            return ReadBool (aname);
        }

        /// <summary>
        /// A missing element returns DateTime.MinValue.
        /// </summary>
        public DateTime ReadDateTime (string aname) {
            _Found = false;
            if (!FindNextElement (aname))
                return DateTime.MinValue;

            _Found = true;

            if (IsClass ())
                throw new InvldXSerialXmlException (string.Format ("Xml element is not a simple value. Element name {0} at line {1}:{2}", LocalName, LineNumber, LinePosition));

            return ReadElementContentAsDateTime ();
        }

        public DateTime ReadDateTime (string aname, DateTime defDateTime) {
            _Found = false;
            if (!FindNextElement (aname))
                return defDateTime;
            _Found = true;

            if (IsClass ())
                throw new InvldXSerialXmlException (string.Format ("Xml element is not a simple value. Element name {0} at line {1}:{2}", LocalName, LineNumber, LinePosition));

            return ReadElementContentAsDateTime ();
        }

        public DateTime? ReadNullableDateTime (string aname) {
            _Found = false;
            if (!FindNextElement (aname))
                return null;

            _Found = true;

            if (IsNull ())
                return null;

            return ReadDateTime (aname);
        }

        /// <summary>
        /// A missing element yields an empty string but a nil element yields null, so the two stay
        /// distinguishable.
        /// </summary>
        public string ReadString (string aname) {
            _Found = false;
            if (!FindNextElement (aname))
                return "";

            _Found = true;

            if (IsNull ())
                return null;

            return ReadElementContentAsString ();
        }

        /// <summary>
        /// Nil yields null even when a default is given.
        /// </summary>
        public string ReadString (string aname, string defString) {
            _Found = false;
            if (!FindNextElement (aname))
                return defString;

            _Found = true;

            if (IsNull ())
                return null;

            return ReadElementContentAsString ();
        }

        /// <summary>
        /// No nil or id check here: the text must be a GUID, or XmlConvert.ToGuid throws
        /// FormatException.
        /// </summary>
        public Guid ReadGuid (string aname) {
            _Found = false;
            if (!FindNextElement (aname))
                return Guid.Empty;

            _Found = true;

            return XmlConvert.ToGuid (ReadElementContentAsString ());
        }

        /// <summary>
        /// Unlike ReadGuid, checks xsi:nil before parsing.
        /// </summary>
        public Guid? ReadNullableGuid (string aname) {
            _Found = false;
            if (!FindNextElement (aname))
                return null;
            _Found = true;

            if (IsNull ())
                return null;

            return XmlConvert.ToGuid (ReadElementContentAsString ());
        }

        // returns the value of data element
        public T ReadValue<T> (string aname) {
            // GetValue picks the reader from T, so T must be a type it handles directly or an
            // object stored in wrapper form.
            return (T)GetValue<T> (aname);
        }
        // returns the value of data element
        public object ReadEnum (string aname, Type enumType) {
            // Enum values are stored as their integer; a missing element yields the enum's zero
            // value.
            _Found = false;
            if (!FindNextElement (aname))
                return Enum.ToObject (enumType, 0);

            _Found = true;
            int val = ReadElementContentAsInt ();
            // If the conversion throws, the zero value is returned instead.
            try {
                return Enum.ToObject (enumType, val);
            } catch {
                return Enum.ToObject (enumType, 0);
            }
        }

        // returns the value of data element
        private object ReadObject (string aname, object reference) {
            // aname is both the element searched for and the key that selects the type, so passing
            // the current element's own LocalName reads that element whatever it is.
            _Found = false;
            if (!FindNextElement (aname))
                return null;

            _Found = true;

            // Nil elements are stepped over and give null.
            if (IsNull ()) {
                Read ();
                MoveToContent ();
                return null; // value == null
            }

            // An element without id or idref is a simple value when named after a supported type;
            // UInt32, Int16 and UInt16 come back boxed as int.
            if (!IsClass ()) {
                object val = null;
                if (aname == typeof (bool).Name)
                    val = ReadBool (aname);
                else if ((aname == typeof (int).Name) || (aname == typeof (UInt32).Name) || (aname == typeof (Int16).Name) || (aname == typeof (UInt16).Name))
                    val = ReadInt (aname);
                else if (aname == typeof (double).Name)
                    val = ReadDouble (aname);
                else if (aname == typeof (DateTime).Name)
                    val = ReadDateTime (aname);
                else if (aname == typeof (Guid).Name)
                    val = ReadGuid (aname);
                else if (aname == typeof (string).Name)
                    val = ReadString (aname);
                else if (IsEmptyElement) {
                    // An empty element of any other name becomes a new default instance, or the
                    // given reference, without calling ReadXml.
                    val = reference;
                    if (val == null)
                        val = CreateObject (aname, null);
                    Read ();
                } else
                    throw new InvldXSerialXmlException (string.Format ("Xml element does not represent a class. Element name {0} at line {1}:{2}", LocalName, LineNumber, LinePosition));
                MoveToContent ();
                return val;
            }

            // Element is an object

            string refid = GetAttribute ("idref");
            // idref returns the instance already read under that id, so shared and cyclic
            // references keep their identity.
            if (refid != null) {
                Read ();
                MoveToContent ();
                return _ObjectInstances[refid];
            }

            // subtype lists the generic type arguments, separated by commas.
            string subType = GetAttribute ("subtype");
            object obj = reference;
            if (obj == null)
                obj = CreateObject (aname, subType);
            string aid = GetAttribute ("id");
            // Reached only when idref is absent, so IsClass guarantees id is present; registering
            // before ReadXml lets children that refer back to this object by idref resolve to it.
            _ObjectInstances[aid] = obj;

            // The object's ReadXml reads its fields through this reader's methods, starting on its
            // first child.
            if (!IsEmptyElement) {
                Read ();
                MoveToContent ();

                (obj as System.Xml.Serialization.IXmlSerializable).ReadXml (this);
                // Skips whatever ReadXml left unread, so the following reads start after this
                // element.
                FindEndElement (aname);
            }

            // Steps past the closing tag, or past an empty element.
            Read ();
            MoveToContent ();

            return obj;
        }

        // Private methods
        private object GetValue<TVal> (string name) {
            // Chooses a typed reader by TVal; any other type falls through to the wrapper form
            // read by ReadObjectValue.
            if (typeof (TVal) == typeof (string))
                return ReadString (name);
            if (typeof (TVal) == typeof (double))
                return ReadDouble (name);
            if (typeof (TVal) == typeof (int))
                return ReadInt (name);
            if (typeof (TVal) == typeof (Guid))
                return ReadGuid (name);
            if (typeof (TVal) == typeof (bool))
                return ReadBool (name);
            if (typeof (TVal) == typeof (DateTime))
                return ReadDateTime (name);
            if (typeof (TVal).IsEnum)
                return Enum.ToObject (typeof (TVal), ReadInt (name));

            return ReadObjectValue (name);
        }

        /// <summary>
        /// Returns true only with the reader on a start tag named aname at the depth the search
        /// began at.
        /// </summary>
        private bool FindElement (string aname) {
            int StartDepth = Depth;

            // Scans siblings at the starting depth, so an element is found only after the current
            // position, never before it; one that does not follow leaves the reader where it was.
            if (IsStartElement () && _Siblings.TryGetValue (Key (this), out var at) && at.Key.IndexOf (aname, at.Value) < 0)
                return false;
            // Descends through children, which are deeper, and stops on a match, when the depth
            // drops below the start because the parent has closed, or at end of file.
            while (!(IsStartElement () && (LocalName == aname) && (Depth == StartDepth)) && ((Depth >= StartDepth) && !EOF)) {
                Read ();
                MoveToContent ();
            }

            return (LocalName == aname) && IsStartElement () && (Depth == StartDepth);
        }

        // Positions the reader on start element or end element of the one to close
        private bool FindNextElement (string aname) {
            // Whitespace and comments are skipped first; standing on a closing tag means the
            // enclosing element has no more children, so nothing is searched.
            MoveToContent ();
            if (NodeType == XmlNodeType.EndElement)
                return false;

            return FindElement (aname);
        }

        // positions the reader on the end of the element
        public void FindEndElement (string aname) {
            // An empty element is its own end, so the reader stays on it and the caller's
            // following Read moves past it.
            if (IsEmptyElement && (LocalName == aname))
                return;
            int StartDepth = Depth;

            // Stops on a closing tag named aname at the starting depth or shallower, so a
            // same-named descendant does not end the search; from the outer start tag of
            // <a><a></a></a>, the inner closing tag is deeper and is skipped.
            while ((NodeType != XmlNodeType.EndElement) || (Depth > StartDepth) || (LocalName != aname)) {
                Read ();
                MoveToContent ();
            }
        }

        /// <summary>
        /// Enters an optional wrapper element around a group of reads; each call needs a matching
        /// EndWrapper or SkipWrapper.
        /// </summary>
        public void ReadWrapper () {
            MoveToContent ();
            if (IsStartElement ()) {
                // A null entry is pushed when no wrapper element is present, or it is empty,
                // so that each EndWrapper pops exactly one entry.
                _WrapStack.Push (IsEmptyElement ? null : LocalName);
                // Moves onto the wrapper's first child, or past the wrapper when it is empty.
                Read ();
            } else
                _WrapStack.Push (null);
        }

        /// <summary>
        /// Same as SkipWrapper: anything unread inside the wrapper is passed over.
        /// </summary>
        public void EndWrapper () {
            SkipWrapper ();
        }

        /// <summary>
        /// Skips to the recorded wrapper's closing tag and past it; an empty stack is ignored.
        /// </summary>
        public void SkipWrapper () {
            if (_WrapStack.Count > 0) {
                string wrap = _WrapStack.Pop ();
                if (wrap != null) {
                    FindEndElement (wrap);
                    Read ();
                }
            }
        }

        // positions the reader on root element 
        // returns the root object obje
        public object ReadRoot () {

            // After BeginDoc the reader stands on the document element's first child, and that
            // child, not the document element, becomes the root object.
            BeginDoc ();
            object obj = ReadObject (LocalName, null); // reads asociated with root
            EndDoc ();
            return obj;
        }

        /// <summary>
        /// Fills the given object instead of creating one; it is still registered under its id and
        /// read by its ReadXml.
        /// </summary>
        public object ReadRoot (object reference) {
            BeginDoc ();
            object obj = ReadObject (LocalName, reference); // reads asociated with root has the object already
            EndDoc ();
            return obj;
        }

        /// <summary>
        /// Element names are resolved through the class table, loading the assembly by its recorded
        /// full name and creating the type through Activator, which needs a parameterless
        /// constructor.
        /// </summary>
        private object CreateObject (string aname, string subType) {
            // create an object
            object returnObj = null;

            // Splitting on commas means an argument cannot be an assembly-qualified type name.
            if (subType != null) {
                // there's a subtype, the type is generic
                string[] subTypeNames = subType.Split (',');

                // get the parameter types for the type
                Type[] argTypes = new Type[subTypeNames.Length];
                for (int p = 0; p < subTypeNames.Length; p++) {
                    // Type.GetType finds a name such as System.Int32 without an assembly; a type
                    // of a kind IsSubTypeArgument rejects is dropped and looked up as an element
                    // name instead.
                    argTypes[p] = Type.GetType (subTypeNames[p]);
                    if ((argTypes[p] != null) && !IsSubTypeArgument (argTypes[p]))
                        argTypes[p] = null;

                    // if not available inn type .Net type system, search in table
                    if (argTypes[p] == null) {
                        XSerialClassTable.ClassTableEntry found = ClassTable.GetClassInfo (subTypeNames[p]);
                        if (found != null)
                            argTypes[p] = Assembly.Load (found.AssemblyName).GetType (found.ClassFullName);
                    }
                    if (argTypes[p] == null)
                        throw new InvldXSerialXmlException (string.Format ("Can not find object class {0} in the Xserialize class table. Have all assemblies been registered? Line {1}:{2}", subTypeNames[p], LineNumber, LinePosition));
                }

                // get the generic type
                XSerialClassTable.ClassTableEntry ct = ClassTable.GetClassInfo (aname + "`" + argTypes.Length.ToString ());
                // The generic definition is found under aname plus a backtick and the argument
                // count; subtype="System.Int32,Item" on a Pair element looks up Pair`2, the name
                // AddAssemblyClasses gives a two-parameter generic type without XmlRoot.
                if (ct == null)
                    throw new InvldXSerialXmlException (string.Format ("Can not find object class {0} in the Xserialize class table. Have all assemblies been registered? Line {1}:{2}", aname, LineNumber, LinePosition));

                Type generic = Assembly.Load (ct.AssemblyName).GetType (ct.ClassFullName);
                // MakeGenericType throws ArgumentException when an argument breaks the
                // definition's constraints.
                Type constructedType = generic.MakeGenericType (argTypes);

                // Create an instance of the type
                returnObj = Activator.CreateInstance (constructedType);
            } else {
                XSerialClassTable.ClassTableEntry ct = ClassTable.GetClassInfo (aname);
                if (ct == null)
                    throw new InvldXSerialXmlException (string.Format ("Can not find object class {0} in the Xserialize class table. Have all assemblies been registered? Line {1}:{2}", aname, LineNumber, LinePosition));

                Type objType = Assembly.Load (ct.AssemblyName).GetType (ct.ClassFullName);
                returnObj = Activator.CreateInstance (objType);
            }
            if (returnObj == null)
                throw new InvldXSerialXmlException (string.Format ("Unable to create object instance of class {0} from class table. Line {1}:{2}", aname, LineNumber, LinePosition));

            return returnObj;
        }

        /// <summary>
        /// A type found by name outside these kinds is discarded, so the class-table entry with
        /// that element name is used instead.
        /// </summary>
        private static bool IsSubTypeArgument (Type t) {
            return t.IsPrimitive || t.IsEnum || (t == typeof (string)) || (t == typeof (object)) || (t == typeof (decimal))
                || (t == typeof (DateTime)) || (t == typeof (Guid))
                || (t.GetCustomAttributes (typeof (XSerializableAttribute), true).Length > 0);
        }

        /// <summary>
        /// Matches the attribute by its written prefix and only the exact text true; xsi:nil="1" or
        /// another prefix counts as not nil.
        /// </summary>
        private bool IsNull () {
            return GetAttribute ("xsi:nil") == "true";
        }

        /// <summary>
        /// An element counts as an object only when it carries id or idref; a plain element is a
        /// simple value even if it has children.
        /// </summary>
        private bool IsClass () {
            return IsStartElement () && ((GetAttribute ("id") != null) || (GetAttribute ("idref") != null));

        }
    }
}
