/*
 * Holds one named group of colors in a player color scheme, serialized as a color_group element
 * with its colors under group_colors. The same colors are exposed to player code and to color
 * menus as read-only snapshots, and groups sort by name.
 */
using System.Linq;
using Zaldaren.Runtime.Serialization;
using System.Xml.Serialization;
using Zaldaren.Design.UI.PlayerProperties;
using Zaldaren.Player;
using System;
using System.Collections.Generic;

namespace Zaldaren.Design.Publish.Player;

[Serializable]
[XmlRoot("color_group")]
public sealed class PlayerColorSchemeGroup : IPlayerColorSchemeGroup, IColorMenuColorGroup, IComparable<IColorMenuColorGroup>
{
    [XmlAttribute("name")]
    public string Name { get; set; }

    [XmlArray("group_colors")]
    [XmlArrayItem(typeof(PlayerColorSchemeColor), ElementName = "color")]
    public List<PlayerColorSchemeColor> Colors { get; set; }

    public PlayerColorSchemeGroup()
    {
    }

    /// <summary>
    /// Name is assigned directly, while the color list goes through ObjectCloner with the given
    /// options.
    /// </summary>
    public PlayerColorSchemeGroup(PlayerColorSchemeGroup other, CopyOptions copyOptions)
    {
        Name = other.Name;
        Colors = ObjectCloner.CloneMember<List<PlayerColorSchemeColor>>(other.Colors, copyOptions, null);
    }

    // IPlayer* interface implementations (explicit to avoid conflicting with concrete types)
    string IPlayerColorSchemeGroup.Name => Name;
    /// <summary>
    /// Each read builds a new list from the current colors and wraps it read-only. Callers cannot
    /// add through it, and later changes to Colors do not show up in a snapshot already taken.
    /// </summary>
    IList<IPlayerColorSchemeColor>? IPlayerColorSchemeGroup.Colors => Colors?.Cast<IPlayerColorSchemeColor>().ToArray().ToList().AsReadOnly();

    // IColorMenuColorGroup implementation
    public IEnumerable<IColorMenuColorItem>? ColorItems => Colors?.Cast<IColorMenuColorItem>().ToArray().ToList().AsReadOnly();

    /// <summary>
    /// Creates the list on first use, so a group built or deserialized without colors can still
    /// take one.
    /// </summary>
    public void AddColor(PlayerColorSchemeColor value)
    {
        if (Colors is null)
        {
            Colors = [];
        }
        Colors.Add(value);
    }

    /// <summary>
    /// The comparison is ordinal, so "Zeta" sorts before "alpha" because uppercase letters have
    /// lower code points.
    /// </summary>
    public int CompareTo(IColorMenuColorGroup other) =>
        string.Compare(Name, other.Name, StringComparison.Ordinal);
}
