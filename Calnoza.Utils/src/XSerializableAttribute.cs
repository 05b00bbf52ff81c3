using System;
using System.Reflection;

namespace Calnoza.Utils.IO {
    /// <summary>
    /// Marks a class that XmlExtendedReader may create from its element name (see AddAssemblyClasses).
    /// On an enum member the text is the name shown for that value.
    /// </summary>
    [AttributeUsage (AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Enum | AttributeTargets.Field)]
    public class XSerializableAttribute : Attribute {
        public string Description { get; }

        public XSerializableAttribute () : this ("") { }

        public XSerializableAttribute (string description) => Description = description;
    }

    /// <summary>
    /// Says whether the classes of an assembly are registered by XmlExtendedReader.AddDefaultClasses.
    /// </summary>
    public delegate bool OnCheckAssemblyDelegate (Assembly assembly);

    /// <summary>
    /// An item read into a list gets the list's owner through Owner (see XmlExtendedReader.ReadList).
    /// </summary>
    public interface IParentLinked {
        object Owner { get; set; }
    }

    /// <summary>
    /// The document does not hold what the reader expects at this point.
    /// </summary>
    public class InvldXSerialXmlException : Exception {
        public InvldXSerialXmlException (string message) : base (message) { }
    }

    /// <summary>
    /// The document's root element is not the one asked for.
    /// </summary>
    public class DocRootNotFoundException : Exception {
        public DocRootNotFoundException (string message) : base (message) { }
    }
}
