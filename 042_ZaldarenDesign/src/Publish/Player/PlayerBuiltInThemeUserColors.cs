/*
 * Holds four user-chosen colours for a built-in player theme: accessibility focus, its secondary,
 * accent and page background. Each is written as an XML element. The copy constructor clones each
 * one through ObjectCloner.CloneMember with the given options.
 */
using System.Xml.Serialization;
using Zaldaren.Model;
using Zaldaren.Runtime.Serialization;
using System;

namespace Zaldaren.Design.Publish.Player;

[Serializable]
public class PlayerBuiltInThemeUserColors
{
    [XmlElement("accessibilityFocus")]
    public PlayerColorSchemeColor AccessibilityFocus { get; set; }

    [XmlElement("accessibilityFocusSecondary")]
    public PlayerColorSchemeColor AccessibilityFocusSecondary { get; set; }

    [XmlElement("accent")]
    public PlayerColorSchemeColor Accent { get; set; }

    [XmlElement("pageBackground")]
    public PlayerColorSchemeColor PageBackground { get; set; }

    /// <summary>
    /// Leaves all four colours null.
    /// </summary>
    public PlayerBuiltInThemeUserColors()
    {
    }

    public PlayerBuiltInThemeUserColors(
        PlayerBuiltInThemeUserColors other,
        CopyOptions copyOptions)
    {
        AccessibilityFocus = ObjectCloner.CloneMember(other.AccessibilityFocus, copyOptions);
        AccessibilityFocusSecondary = ObjectCloner.CloneMember(other.AccessibilityFocusSecondary, copyOptions);
        Accent = ObjectCloner.CloneMember(other.Accent, copyOptions);
        PageBackground = ObjectCloner.CloneMember(other.PageBackground, copyOptions);
    }
}
