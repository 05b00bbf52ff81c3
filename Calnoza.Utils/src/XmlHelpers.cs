using System.Globalization;
using System.Xml;

namespace Calnoza.Utils.IO {
    /// <summary>
    /// XML namespaces that elements are created in; the only one used, NONE, is no namespace.
    /// </summary>
    public enum Namespaces { NONE }

    /// <summary>
    /// Small helpers for building and reading XmlDocument trees.
    /// </summary>
    public static class XmlHelpers {
        public static XmlNodeList GetList (XmlElement parent, string name) => parent.SelectNodes (name);

        public static XmlElement CreateElement (XmlDocument doc, string name, Namespaces ns) => doc.CreateElement (name);

        public static XmlElement CreateElementWithText (XmlDocument doc, string name, Namespaces ns, double value, string format) {
            XmlElement el = CreateElement (doc, name, ns);
            el.InnerText = value.ToString (format, CultureInfo.InvariantCulture);
            return el;
        }
    }
}
