/*
 * Holds the five optional colors a user can set for the custom theme, each as its own XML element
 * and null when absent. It is the only theme colors type here with Background, which
 * GetUserBackgroundColor reads for the custom theme alone. The copy constructor clones each color
 * separately, so the copy shares no color instances with other.
 */
using Zaldaren.Runtime.Serialization;
using System;
using System.Xml.Serialization;

namespace Zaldaren.Design.Publish.Player
{
    [Serializable]
    public class PlayerCustomThemeUserColors 
    {

        [XmlElement("accessibilityFocus")]
        public PlayerColorSchemeColor AccessibilityFocus { get; set; }

        [XmlElement("accessibilityFocusSecondary")]
        public PlayerColorSchemeColor AccessibilityFocusSecondary { get; set; }

        [XmlElement("accent")]
        public PlayerColorSchemeColor Accent { get; set; } 

        [XmlElement("background")]
        public PlayerColorSchemeColor Background { get; set; }

        [XmlElement("pageBackground")]
        public PlayerColorSchemeColor PageBackground { get; set; } 

        public PlayerCustomThemeUserColors()
        {
            
        }
        public PlayerCustomThemeUserColors(PlayerCustomThemeUserColors other, CopyOptions copyOptions)
        {
            AccessibilityFocus = other.AccessibilityFocus.CloneMember(copyOptions);
            AccessibilityFocusSecondary = other.AccessibilityFocusSecondary.CloneMember(copyOptions);
            Accent = other.Accent.CloneMember(copyOptions);
            Background = other.Background.CloneMember(copyOptions);
            PageBackground = other.PageBackground.CloneMember(copyOptions);
        }
    }
}
