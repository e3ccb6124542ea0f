/*
 * Adds a serialized list of named properties to a list item; the copy constructor copies the base
 * item's fields and clones the property list through ObjectCloner.
 */
using Zaldaren.Runtime.Serialization;
using System.Xml.Serialization;
using System;
using System.Collections.Generic;

namespace Zaldaren.Design.Publish.Player;

[Serializable]
[XmlRoot("customlistitem")]
public sealed class PlayerControlCustomListItem : PlayerControlListItem
{
    [XmlArray("properties")]
    [XmlArrayItem(typeof(PlayerControlCustomListItemProperty), ElementName = "property")]
    public List<PlayerControlCustomListItemProperty> Properties { get; set; }

    public PlayerControlCustomListItem()
    {
    }

    public PlayerControlCustomListItem(PlayerControlCustomListItem other, CopyOptions copyOptions) : base(other, copyOptions)
    {
        Properties = ObjectCloner.CloneMember<List<PlayerControlCustomListItemProperty>>(other.Properties, copyOptions, null);
    }
}
