/*
 * Holds the user's color overrides for the dark, light and custom themes, each serialized as its
 * own element. Each starts as an empty instance rather than null.
 */
using Zaldaren.Runtime.Serialization;
using System;
using System.Xml.Serialization;

namespace Zaldaren.Design.Publish.Player
{
    [Serializable]
    public class PlayerCustomColors
    {
        [XmlElement("dark")]
        public PlayerBuiltInThemeUserColors Dark { get; set; } = new PlayerBuiltInThemeUserColors();

        [XmlElement("light")]
        public PlayerBuiltInThemeUserColors Light { get; set; } = new PlayerBuiltInThemeUserColors();

        [XmlElement("custom")]
        public PlayerCustomThemeUserColors Custom { get; set; } = new PlayerCustomThemeUserColors();

        public PlayerCustomColors()
        {
            
        }
        /// <summary>
        /// Each of the three is cloned through CloneMember, which is also passed a fresh empty
        /// instance of the same type.
        /// </summary>
        public PlayerCustomColors(PlayerCustomColors other, CopyOptions copyOptions)
        {
            Dark = other.Dark.CloneMember(copyOptions, new PlayerBuiltInThemeUserColors());
            Light = other.Light.CloneMember(copyOptions, new PlayerBuiltInThemeUserColors());
            Custom = other.Custom.CloneMember(copyOptions, new PlayerCustomThemeUserColors());
        }
    }
}
