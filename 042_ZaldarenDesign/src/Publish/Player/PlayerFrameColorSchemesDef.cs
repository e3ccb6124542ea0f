namespace Zaldaren.Design.Publish.Player
{
    using System;
    using System.Collections.Generic;
    using System.Xml;
    using System.Xml.Schema;
    using System.Xml.Serialization;

    /// <summary>
    /// The list of colour schemes, with the name of the default scheme kept as an attribute. The
    /// serializer reads and writes only the items of a collection class, so the list reads and
    /// writes itself.
    /// </summary>
    [Serializable]
    public sealed class PlayerFrameColorSchemesDef : List<PlayerFrameColorSchemeDefinition>, IPlayerFrameColorSchemesDef, IXmlSerializable
    {
        [XmlAttribute("default")]
        public string Default { get; set; }

        XmlSchema IXmlSerializable.GetSchema() => null;

        void IXmlSerializable.ReadXml(XmlReader reader)
        {
            Default = reader.GetAttribute("default");
            if (reader.IsEmptyElement)
            {
                reader.Read();
                return;
            }

            reader.Read();
            var schemeSerializer = new XmlSerializer(typeof(PlayerFrameColorSchemeDefinition), new XmlRootAttribute("colorscheme"));
            // Other elements are skipped, as the serializer skips them in a list.
            while (reader.MoveToContent() == XmlNodeType.Element)
            {
                if (reader.LocalName == "colorscheme")
                    Add((PlayerFrameColorSchemeDefinition)schemeSerializer.Deserialize(reader));
                else
                    reader.Skip();
            }

            reader.ReadEndElement();
        }

        void IXmlSerializable.WriteXml(XmlWriter writer)
        {
            if (Default != null)
                writer.WriteAttributeString("default", Default);

            var schemeSerializer = new XmlSerializer(typeof(PlayerFrameColorSchemeDefinition), new XmlRootAttribute("colorscheme"));
            foreach (var scheme in this)
            {
                schemeSerializer.Serialize(writer, scheme);
            }
        }

        internal void LoadFromFolder(string folder)
        {
            // Loads each scheme's colours from its file in the given folder.
            foreach (var playerScheme in this)
            {
                playerScheme.LoadFromFolder(folder);
            }
        }
    }
}
