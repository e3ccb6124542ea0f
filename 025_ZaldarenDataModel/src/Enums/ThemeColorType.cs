/*
 * Lists the color slots of a theme with their XML tokens. None is 0, and the rest count up
 * implicitly from Dark1 as 1 to Incorrect as 17. Inserting a slot renumbers all later slots but
 * leaves their tokens unchanged.
 */
using System.Xml.Serialization;


using Zaldaren.Attributes;

namespace Zaldaren.DataModel.Enums
{
    [LocalizableDescription(typeof(ThemeColorTypeInfo))]
    public enum ThemeColorType
    {
        [XmlEnum("none")]
        None = 0,
        [XmlEnum("dk1")]
        Dark1,
        [XmlEnum("lt1")]
        Light1,
        [XmlEnum("dk2")]
        Dark2,
        [XmlEnum("lt2")]
        Light2,
        [XmlEnum("accent1")]
        Accent1,
        [XmlEnum("accent2")]
        Accent2,
        [XmlEnum("accent3")]
        Accent3,
        [XmlEnum("accent4")]
        Accent4,
        [XmlEnum("accent5")]
        Accent5,
        [XmlEnum("accent6")]
        Accent6,
        [XmlEnum("hlink")]
        Hyperlink,
        /// <summary>
        /// This token is mixed case. XmlSerializer matches enum tokens case-sensitively, so a value
        /// written as "folhlink" would not read back.
        /// </summary>
        [XmlEnum("folHlink")]
        FollowedHyperlink,
        [XmlEnum("control1")]
        Control1,
        [XmlEnum("custom1")]
        Custom1,
        [XmlEnum("custom2")]
        Custom2,
        [XmlEnum("correct")]
        Correct,
        [XmlEnum("incorrect")]
        Incorrect,
    }
}
