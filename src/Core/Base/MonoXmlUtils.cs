/*
 * Parses XML with LINQ to XML and rebuilds it as a SecurityElement tree of local element names and
 * leaf text, dropping attributes and namespaces.
 */
using System.Security;
using System.Xml.Linq;

namespace Selrifen.Core.Base
{
    public static class MonoXmlUtils
    {
        public static SecurityElement GetRootNodeFromString(string xml) => ToElement(XElement.Parse(xml));

        public static SecurityElement GetRootNodeFromFile(string path) => ToElement(XElement.Load(path));

        private static SecurityElement ToElement(XElement node)
        {
            // Text is kept only on leaves and is escaped, since SecurityElement rejects a raw < or
            // &.
            SecurityElement element = new SecurityElement(node.Name.LocalName, node.HasElements ? null : SecurityElement.Escape(node.Value));
            foreach (XElement child in node.Elements())
                element.AddChild(ToElement(child));
            return element;
        }
    }
}
