using System.Xml;

namespace Zaldaren.Doubles.Xml
{
    /// <summary>
    /// The XML text writer that publish targets write their state through.
    /// </summary>
    public interface IXmlTextWriter
    {
        Formatting Formatting { get; set; }
        int Indentation { get; set; }
        char IndentChar { get; set; }
        void WriteStartDocument();
        void WriteEndDocument();
        void WriteStartElement(string localName);
        void WriteEndElement();
        void WriteAttributeString(string localName, string value);
        void WriteAttributeString(string localName, string ns, string value);
        void WriteAttributeString(string prefix, string localName, string ns, string value);
        void WriteString(string text);
        void WriteRaw(string data);
        void Flush();
        void Close();
    }
}
