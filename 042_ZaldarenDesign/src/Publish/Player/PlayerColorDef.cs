/*
 * Describes one player colour loaded from XML by name and resource key. Description is looked up
 * in the design resources under ResourceName for CultureInfo.CurrentCulture.
 */
using System.Globalization;
using System.Xml.Serialization;
using Zaldaren.Design.Properties;
using System;

namespace Zaldaren.Design.Publish.Player;

[Serializable]
public sealed class PlayerColorDef : IPlayerColorDef
{
    [XmlAttribute("name")] public string Name { get; set; }

    [XmlIgnore]
    public string Description => Properties.Resources.ResourceManager.GetString(ResourceName, CultureInfo.CurrentCulture);

    [XmlAttribute("resourcename")] public string ResourceName { get; set; }

    string IPlayerColorDef.Name
    {
        get => Name;
        set => Name = value;
    }

    string IPlayerColorDef.Description => Description;

    string IPlayerColorDef.ResourceName
    {
        get => ResourceName;
        set => ResourceName = value;
    }
}
