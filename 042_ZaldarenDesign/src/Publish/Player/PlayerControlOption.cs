/*
 * Describes a player control option that can hold nested options and named properties, both
 * serialized as XML lists. Value falls back to Default while its own field is empty. GetOption,
 * GetOrAddOption and GetOrAddProperty lock on the option itself. The get-or-add methods create
 * missing lists and entries, so callers always receive an entry with the requested name.
 */
using System.Linq;
using Zaldaren.Runtime.Serialization;
using System.Xml.Serialization;
using System;
using System.Collections.Generic;

namespace Zaldaren.Design.Publish.Player;

[Serializable]
[XmlRoot("option")]
public sealed class PlayerControlOption : PlayerControlOptionItem
{
    private string _value = string.Empty;

    public PlayerControlOption()
    {
    }

    /// <summary>
    /// Value is read through its getter, so an option showing its default has that default fixed as
    /// its own value in the copy. Nested options and properties are cloned through ObjectCloner.
    /// </summary>
    public PlayerControlOption(PlayerControlOption other, CopyOptions copyOptions) : base(other, copyOptions)
    {
        Description = other.Description;
        Default = other.Default;
        Value = other.Value;
        Options = ObjectCloner.CloneMember<List<PlayerControlOption>>(other.Options, copyOptions, null);
        Properties = ObjectCloner.CloneMember<List<PlayerControlCustomListItemProperty>>(other.Properties, copyOptions, null);
    }

    [XmlAttribute("description")]
    public string Description { get; set; }

    [XmlAttribute("default")]
    public string Default { get; set; }

    [XmlAttribute("value")]
    public string Value
    {
        // Follows the same fallback rule as the list item: only an empty field yields Default.
        get => _value == string.Empty ? Default : _value;
        set => _value = value;
    }

    [XmlArray("options")]
    [XmlArrayItem(typeof(PlayerControlOption), ElementName = "option")]
    public List<PlayerControlOption> Options { get; set; }

    [XmlArray("properties")]
    [XmlArrayItem(typeof(PlayerControlCustomListItemProperty), ElementName = "property")]
    public List<PlayerControlCustomListItemProperty> Properties { get; set; }

    /// <summary>
    /// Gets a player control option of a player skin.
    /// </summary>
    public PlayerControlOption? GetOption(string optionName)
    {
        lock (this)
        {
            // Matching is ordinal and case-sensitive. A null Options list gives null, and with
            // duplicate names the first match wins.
            return Options?.Find(option => string.Equals(option.Name, optionName, StringComparison.Ordinal));
        }
    }

    public PlayerControlOption GetOrAddOption(string optionName)
    {
        lock (this)
        {
            // GetOption takes the same lock again, which works because a C# lock is re-entrant for
            // the thread that holds it.
            PlayerControlOption? playerCopyOption = GetOption(optionName);

            if (playerCopyOption == null)
            {
                Options ??= [];
                Options.Add(new PlayerControlOption { Name = optionName });
                // The new option is found again by name and returned, so the caller gets the
                // instance now stored in Options.
                playerCopyOption = GetOption(optionName);
            }

            return playerCopyOption!;
        }
    }

    /// <summary>
    /// Follows the same get-or-add pattern for properties, creating Properties on first use before
    /// adding one entry with the given name.
    /// </summary>
    public PlayerControlCustomListItemProperty GetOrAddProperty(string propertyName)
    {
        lock (this)
        {
            PlayerControlCustomListItemProperty? property = GetProperty(propertyName);

            if (property == null)
            {
                Properties ??= [];
                Properties.Add(new PlayerControlCustomListItemProperty { Name = propertyName });

                property = GetProperty(propertyName);
            }

            return property!;
        }
    }

    public PlayerControlCustomListItemProperty? GetProperty(string propertyName)
    {
        // Returns the first property whose name matches ordinally, or null when Properties is null
        // or nothing matches.
        return Properties?.FirstOrDefault(property => string.Equals(property.Name, propertyName, StringComparison.Ordinal));
    }

}
