/*
 * Loads one part of a package as an XML document and keeps its root element together with a
 * namespace manager built on the same name table, so callers can run prefixed XPath queries
 * against the part as soon as it is constructed. The part is read once, in the constructor, and
 * its stream is closed before the constructor returns.
 */
using System.IO;
using System.Xml;

namespace ElbeLia.Import.PowerPoint.OpenXml
{
    internal sealed class OpenXmlPackagePart
    {
        public Zaldaren.Package.IPersistedPackage Package => PackagePart.Package;
        public Zaldaren.Package.IPackagePart PackagePart { get; private set; }
        public XmlElement DocumentElement { get; private set; }
        public XmlNamespaceManager NamespaceManager { get; private set; }

        public OpenXmlPackagePart(Zaldaren.Package.IPersistedPackage parentPackage, System.Uri partUri)
        {
            PackagePart = parentPackage.GetPart(partUri);
            var xmlDocument = new XmlDocument();
            using (System.IO.Stream stream = PackagePart.GetStream())
                xmlDocument.Load(stream);

            NamespaceManager = CreateNamespaceManager(xmlDocument.NameTable);
            DocumentElement = xmlDocument.DocumentElement;
        }

        private XmlNamespaceManager CreateNamespaceManager(XmlNameTable nameTable)
        {
            var namespaceManager = new XmlNamespaceManager(nameTable);
            // XPath expressions must use the prefixes registered here, not whatever prefixes the
            // part's own XML declares. An expression with any other prefix raises an
            // XPathException when it is evaluated.
            namespaceManager.AddNamespace("a", "http://schemas.openxmlformats.org/drawingml/2006/main");
            namespaceManager.AddNamespace("r", "http://schemas.openxmlformats.org/officeDocument/2006/relationships");
            namespaceManager.AddNamespace("p", "http://schemas.openxmlformats.org/presentationml/2006/main");
            namespaceManager.AddNamespace("asvg", "http://schemas.microsoft.com/office/drawing/2016/SVG/main");
            return namespaceManager;
        }
    }
}
