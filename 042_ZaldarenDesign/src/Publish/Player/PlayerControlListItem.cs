/*
 * Describes one list item of a player control through name, index, type and value attributes.
 * Value and Group fall back to Default and DefaultGroup while their own fields are empty.
 */
using System.Xml.Serialization;
using Zaldaren.Design.UI.PlayerProperties;
using System;

namespace Zaldaren.Design.Publish.Player;

[Serializable]
[XmlRoot("listitem")]
public class PlayerControlListItem
{
    /// <summary>
    /// Index reads -1 until a value is assigned or deserialized.
    /// </summary>
    private int index = -1;
    private string _value = string.Empty;
    private string group = string.Empty;

    public PlayerControlListItem()
    {
    }

    /// <summary>
    /// Value and Group are read through their getters, so a source that shows its default passes
    /// that default on as its own value. With Default "5" and no Value, the copy's Value field
    /// becomes "5" and no longer follows later changes to Default.
    /// </summary>
    public PlayerControlListItem(PlayerControlListItem other, CopyOptions copyOptions)
    {
        Name = other.Name;
        Index = other.Index;
        Description = other.Description;
        Type = other.Type;
        Default = other.Default;
        Value = other.Value;
        DefaultGroup = other.DefaultGroup;
        Group = other.Group;
        ValidGroups = other.ValidGroups;
    }

    [XmlAttribute("name")]
    public string Name { get; set; }

    [XmlAttribute("index")]
    public int Index
    {
        get => index;
        set => index = value;
    }

    [XmlAttribute("description")]
    public string Description { get; set; }

    [XmlAttribute("type")]
    public string Type { get; set; }

    [XmlAttribute("default")]
    public string Default { get; set; }

    [XmlAttribute("value")]
    public string Value
    {
        // Only the empty string triggers the fallback; assigning null stores null, and the getter
        // returns it as is.
        get => _value == string.Empty ? Default : _value;
        set => _value = value;
    }

    [XmlAttribute("defaultgroup")]
    public string DefaultGroup { get; set; }

    [XmlAttribute("group")]
    public string Group
    {
        get => group == string.Empty ? DefaultGroup : group;
        set => group = value;
    }

    [XmlAttribute("validgroups")]
    public string ValidGroups { get; set; }

    /// <summary>
    /// Uses Description as the item's text when it is shown as a string.
    /// </summary>
    public override string ToString() => Description;
}
