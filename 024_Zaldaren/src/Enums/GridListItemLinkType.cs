using System;
using System.Xml.Serialization;

namespace Zaldaren.Enums
{
    /// <summary>
    /// How a grid list item links to the next slide
    /// </summary>
    [Flags]
    public enum GridListItemLinkType
    {

        /// <summary>
        /// None
        /// </summary>
        [XmlEnum("none")]
        none = 0,

        /// <summary>
        /// select next slide "above"
        /// </summary>
        [XmlEnum("abv")]
        above = 0x2,

        /// <summary>
        /// select next slide "below"
        /// </summary>
        [XmlEnum("blw")]
        below = 0x4,

        /// <summary>
        /// select next slide "anchored"
        /// </summary>
        [XmlEnum("anch")]
        anchored = 0x8,

        /// <summary>
        /// the first slide of a group of slides
        /// </summary>
        FirstSlideInGroup = 0x10,

        /// <summary>
        /// the group's other slides are shown under its first slide
        /// </summary>
        ShowChildren = 0x20
    }
}
