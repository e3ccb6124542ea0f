/*
 * Reads and writes LocalizedString XML by calling its explicit IXmlSerializable ReadXml and
 * WriteXml.
 */
using System.Xml;
using System.Xml.Serialization;
using Zaldaren.Design.Localization.Properties;

namespace Zaldaren.Design.Publish.Player;

internal sealed class PlayerLocalizedStringXmlSerializer
{
    public static LocalizedString Deserialize(XmlReader reader)
    {
        var localizedString = new LocalizedString();
        ((IXmlSerializable)localizedString).ReadXml(reader);

        return localizedString;
    }

    public static void Serialize(XmlWriter writer, LocalizedString localizedString, string name)
    {
        // A null string writes nothing, so the named element is omitted entirely instead of
        // written empty.
        if (localizedString == null)
        {
            return;
        }

        writer.WriteStartElement(name);
        ((IXmlSerializable)localizedString).WriteXml(writer);
        writer.WriteEndElement();
    }
}
