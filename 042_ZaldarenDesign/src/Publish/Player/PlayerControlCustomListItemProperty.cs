/*
 * Holds one entry for a custom list item or option, made of a name, description, type and value,
 * each stored as a string XML attribute; the copy constructor copies all four strings.
 */
using System.Xml.Serialization;
using System;

namespace Zaldaren.Design.Publish.Player;

[Serializable]
[XmlRoot("property")]
public sealed class PlayerControlCustomListItemProperty
{
    [XmlAttribute("name")]
    public string Name { get; set; }

    [XmlAttribute("description")]
    public string Description { get; set; }

    [XmlAttribute("type")]
    public string Type { get; set; }

    [XmlAttribute("value")]
    public string Value { get; set; }

    public PlayerControlCustomListItemProperty()
    {
    }

    public PlayerControlCustomListItemProperty(PlayerControlCustomListItemProperty other, CopyOptions copyOptions)
    {
        Name = other.Name;
        Description = other.Description;
        Type = other.Type;
        Value = other.Value;
    }
}
