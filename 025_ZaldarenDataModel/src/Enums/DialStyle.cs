/*
 * Dial style presets, Default plus Style1 to Style3, stored as "def" or "styleN", with each value
 * matching its style number.
 */
namespace Zaldaren.DataModel.Enums
{
    public enum DialStyle
    {
        [System.Xml.Serialization.XmlEnum("def")]
        Default = 0,
        [System.Xml.Serialization.XmlEnum("style1")]
        Style1 = 1,
        [System.Xml.Serialization.XmlEnum("style2")]
        Style2 = 2,
        [System.Xml.Serialization.XmlEnum("style3")]
        Style3 = 3,
    }
}
