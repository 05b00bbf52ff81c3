/*
 * Node and Box<T> write and read their fields through the extended writer and reader, cast from
 * the XmlWriter and XmlReader they are handed. The tests send an object graph through a memory
 * stream and back: shared nodes, a cycle, a list, a dictionary, a generic box, and a reference to
 * an object outside the graph.
 */
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;
using Calnoza.Utils.IO;
using Xunit;

namespace Tests.UtilsIO
{
    [XSerializable]
    public class Node : IXmlSerializable
    {
        public string Name;
        public double Weight;
        public Node Partner;
        public List<Node> Children = new List<Node>();
        public Dictionary<string, int> Counts = new Dictionary<string, int>();
        public Box<int> Boxed;

        public XmlSchema GetSchema() => null;

        public void WriteXml(XmlWriter writer)
        {
            // The cast works only when the writer is an XmlExtendedWriter, as in RoundTrip; any
            // other XmlWriter throws InvalidCastException.
            XmlExtendedWriter w = (XmlExtendedWriter)writer;
            w.WriteValue("Name", Name);
            w.WriteValue("Weight", Weight);
            // Written as an object reference, so a node reached twice, or by a cycle, reads back
            // as one instance.
            w.WriteObjectRef("Partner", Partner);
            w.WriteList("Children", Children);
            w.WriteDictionary("Counts", Counts);
            w.WriteValue("Boxed", Boxed);
        }

        public void ReadXml(XmlReader reader)
        {
            // Reads use the same names and order that WriteXml writes.
            XmlExtendedReader r = (XmlExtendedReader)reader;
            Name = r.ReadString("Name");
            Weight = r.ReadDouble("Weight");
            Partner = (Node)r.ReadObjectValue("Partner");
            r.ReadList("Children", Children);
            r.ReadDictionary("Counts", Counts);
            Boxed = (Box<int>)r.ReadObjectValue("Boxed");
        }
    }

    [XSerializable]
    public class Box<T> : IXmlSerializable
    {
        public T Item;

        public XmlSchema GetSchema() => null;
        public void WriteXml(XmlWriter writer) => ((XmlExtendedWriter)writer).WriteValue("Item", Item);
        /// <summary>
        /// The generic argument gives the type the item is read as.
        /// </summary>
        public void ReadXml(XmlReader reader) => Item = ((XmlExtendedReader)reader).ReadValue<T>("Item");
    }

    public class XmlExtendedWriterTests
    {
        static T RoundTrip<T>(object root)
        {
            MemoryStream stream = new MemoryStream();
            XmlExtendedWriter writer = new XmlExtendedWriter(stream, Encoding.UTF8);
            writer.WriteRoot(root);
            // Flushed before the stream is rewound, so the reader sees the whole document.
            writer.Flush();
            stream.Position = 0;
            XmlExtendedReader reader = new XmlExtendedReader(stream);
            // Registers the classes of this test assembly with the reader, so ReadRoot can make
            // Node and Box<int> again.
            reader.AddAssemblyClasses(typeof(Node).Assembly);
            return (T)reader.ReadRoot();
        }

        [Fact]
        public void GraphWithSharedObjectsListDictionaryAndSubtypeReadsBackEqual()
        {
            Node a = new Node { Name = "A", Weight = 1.25, Boxed = new Box<int> { Item = 42 } };
            Node b = new Node { Name = "B", Weight = -3e-7 };
            // A null name and a NaN weight test values that need special handling in text.
            Node c = new Node { Name = null, Weight = double.NaN };
            a.Children.Add(b);
            a.Children.Add(c);
            b.Partner = c;   // c is first written here, before the list reaches it
            c.Partner = a;   // a cycle back to the root
            a.Counts["x"] = 1;
            a.Counts["y"] = -2;

            Node back = RoundTrip<Node>(a);

            Assert.Equal("A", back.Name);
            Assert.Equal(1.25, back.Weight);
            Assert.Equal(new[] { "B", null }, new[] { back.Children[0].Name, back.Children[1].Name });
            Assert.Equal(-3e-7, back.Children[0].Weight);
            Assert.True(double.IsNaN(back.Children[1].Weight));
            Assert.Same(back.Children[1], back.Children[0].Partner);
            Assert.Same(back, back.Children[1].Partner);
            // The root's own Partner was never set, and it stays null.
            Assert.Null(back.Partner);
            Assert.Equal(a.Counts, back.Counts);
            Assert.Equal(42, back.Boxed.Item);
        }

        [Fact]
        public void MissingReferencesAreWrittenAsNullWhenAsked()
        {
            // The partner is reachable only through the Partner reference and is never written as
            // a member of a list.
            Node a = new Node { Name = "A", Partner = new Node { Name = "elsewhere" } };
            MemoryStream stream = new MemoryStream();
            XmlExtendedWriter writer = new XmlExtendedWriter(stream, Encoding.UTF8) { NullMissingReferences = true };
            writer.WriteRoot(a);
            writer.Flush();
            stream.Position = 0;
            XmlExtendedReader reader = new XmlExtendedReader(stream);
            reader.AddAssemblyClasses(typeof(Node).Assembly);

            // With NullMissingReferences set, that reference reads back as null.
            Assert.Null(((Node)reader.ReadRoot()).Partner);
        }
    }
}
