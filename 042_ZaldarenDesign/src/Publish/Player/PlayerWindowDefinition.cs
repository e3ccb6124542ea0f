/*
 * Describes one window element in XML, with an id, four margins and a slide scale read as
 * attributes by XmlSerializer.
 */
using System.Xml.Serialization;
using System;

namespace Zaldaren.Design.Publish.Player;

[XmlRoot("window")]
[Serializable]
public sealed class PlayerWindowDefinition
{
    public PlayerWindowDefinition()
    {
    }

    [XmlAttribute("id")]
    public string Id { get; set; }

    [XmlAttribute("marginleft")]
    public int MarginLeft { get; set; }

    [XmlAttribute("marginright")]
    public int MarginRight { get; set; }

    [XmlAttribute("margintop")]
    public int MarginTop { get; set; }

    /// <summary>
    /// The attribute name is spelled marginbotton, so serialized data must use that exact spelling.
    /// </summary>
    [XmlAttribute("marginbotton")]
    public int MarginBotton { get; set; }

    [XmlAttribute("slidescale")]
    public float SlideScale { get; set; }
}
