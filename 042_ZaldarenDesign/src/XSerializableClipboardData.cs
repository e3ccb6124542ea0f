using System.Xml.Linq;
using Zaldaren.Design.Document;
using Zaldaren.Runtime.Serialization;

namespace Zaldaren.Design;

/// <summary>
/// Clipboard data that travels as XML text: GenerateXmlData writes it, and the constructor that
/// takes the text reads it back through ReadXElement.
/// </summary>
public abstract class XSerializableClipboardData : IXSerializable
{
    protected XSerializableClipboardData()
    {
    }

    protected XSerializableClipboardData(string xml)
    {
        using var context = new EmptyStreamingContext(false);
        ReadXElement(XElement.Parse(xml), context);
    }

    public abstract XElement CreateXElement(IXWriter writer, XName name = null);

    public virtual void ReadXElement(XElement element, IXContext context)
    {
    }

    public string GenerateXmlData()
    {
        using var writer = new EmptyWriter(false);
        return CreateXElement(writer).ToString(SaveOptions.DisableFormatting);
    }
}
