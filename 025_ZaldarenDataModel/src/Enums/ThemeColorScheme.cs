/*
 * Lists theme color schemes with explicit values 0 to 2 and short XML tokens.
 */
using System.Xml.Serialization;


namespace Zaldaren.DataModel.Enums
{
    public enum ThemeColorScheme
    {
        [XmlEnum("def")]
        Default = 0,
        [XmlEnum("lt")]
        Light = 1,
        [XmlEnum("dk")]
        Dark = 2
    }
}
