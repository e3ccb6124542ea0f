/*
 * Describes a named group of player colours read from XML, with its colours listed under
 * group_colors. Its display Description comes from the resources under ResourceName. Groups order
 * by that localized text.
 */
using System.Linq;
using System.Globalization;
using System.Xml.Serialization;
using Zaldaren.Design.Properties;
using Zaldaren.Design.UI.PlayerProperties;
using System;
using System.Collections.Generic;

namespace Zaldaren.Design.Publish.Player;

[Serializable]
[XmlRoot(ElementName = "color_group")]
public sealed class PlayerColorGroupDef : IPlayerColorGroupDef, IComparable
{
    [XmlAttribute("name")] public string Name { get; set; }

    [XmlIgnore]
    public string Description =>
        Properties.Resources.ResourceManager.GetString(ResourceName, CultureInfo.CurrentCulture);

    [XmlAttribute("resourcename")] public string ResourceName { get; set; }

    [XmlArray("group_colors")]
    [XmlArrayItem(typeof(PlayerColorDef), ElementName = "color")]
    public List<PlayerColorDef> Colors { get; set; }

    string IPlayerColorGroupDef.Name
    {
        get => Name;
        set => Name = value;
    }

    string IPlayerColorGroupDef.Description => Description;

    /// <summary>
    /// Builds a new list on each read, so changes to it do not reach Colors. If Colors is null,
    /// Cast throws.
    /// </summary>
    IList<IPlayerColorDef> IPlayerColorGroupDef.Colors => Colors.Cast<IPlayerColorDef>().ToList();

    /// <summary>
    /// Any object that is not an IPlayerColorGroupDef, including null, returns 1, so this group
    /// sorts after it.
    /// </summary>
    public int CompareTo(object obj)
    {
        if (obj is not IPlayerColorGroupDef def)
        {
            return 1;
        }

        // Compares the resource descriptions ignoring case in the current culture, so "accent" and
        // "Accent" are equal.
        return string.Compare(Description, def.Description, StringComparison.CurrentCultureIgnoreCase);
    }

    IColorMenuColorGroup IPlayerColorGroupDef.Group { get; set; }
}
