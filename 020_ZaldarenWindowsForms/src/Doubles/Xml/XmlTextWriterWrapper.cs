using System.IO;
using System.Xml;

namespace Zaldaren.Doubles.Xml
{
    /// <summary>
    /// An <see cref="XmlTextWriter"/> seen through <see cref="IXmlTextWriter"/>.
    /// </summary>
    public class XmlTextWriterWrapper : XmlTextWriter, IXmlTextWriter
    {
        public XmlTextWriterWrapper(TextWriter writer) : base(writer)
        {
        }
    }
}
